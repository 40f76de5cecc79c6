/*
 * Handles the callbacks raised by the calendar, password, download, speed and slow-download prompt
 * pages, and the ticks of several timers that drive folder checks and re-downloads. Most page
 * handlers queue their work on the WPF dispatcher with BeginInvoke, so it runs after the handler
 * returns and on the UI thread. Handlers coordinate through the bit flags in this.state and
 * through shared fields: gcd, TL.CutSFile and TL.CutEFile, rds.AllFile and lfiles. Work goes out
 * through SetCMD, SetMSG, cbDataOut, ProcessFtpLIB and ProcessRmAesLIB. A flag is cleared by
 * testing it and then XOR-ing it, because XOR alone would set a flag that was already clear.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using Microsoft.WindowsAPICodePack.Shell;
using PrilaVia;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using GarbeLix;

namespace UiRemote
{
	public partial class Main : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
	{
		/// <summary>
		/// Handles the calendar page. On confirm it finds the file whose time matches the chosen
		/// entry, jumps playback and the slider to it, and resets the play state. On exit it tells
		/// the remote side the calendar closed. It expects e to be an RmPageEventArgs.
		/// </summary>
		protected internal void ReceivedCalendarPage(object sender, EventArgs e)
		{
			RmPageEventArgs rmPageEventArgs = e as RmPageEventArgs;
			if (rmPageEventArgs.CalendarInfo.code == State.cbCalendarConfirm)
			{
				if ((this.state & bState.rmUiDnEnd) == bState.rmUiDnEnd)
				{
					this.state ^= bState.rmUiDnEnd;
				}
				this.state |= bState.rmSelectFilesEvt;
				byte rotStopped = 0;
				// Stops the rotation wait only while playback has a start index. rotStopped
				// records that, so the five-minute folder-wait flag cleared below is set again at
				// the end.
				if (this.RotWaitClock != null && this.gcd.v.PlayStartIndex > 0)
				{
					OutLog(" 2.state: cbCursorPoint in... {RotWaitClock.Stop}");
					this.RotWaitClock.Stop();
					this.RotWaitClock = null;
					this.cnt.gRotTm = 0;
					rotStopped = 1;
				}
				if ((this.state & bState.rmWait5MinDnFld) == bState.rmWait5MinDnFld)
				{
					this.state ^= bState.rmWait5MinDnFld;
				}
				byte waitCnt = 0;
				// Blocks the calling thread for up to 9 × 100 ms while a folder download is
				// flagged. It carries on after that even if the flag is still set.
				while ((this.state & bState.rmDn2Fld) == bState.rmDn2Fld && waitCnt < 9)
				{
					Thread.Sleep(100);
					waitCnt += 1;
				}
				// Matches characters 2–11 of each stored name against the first 10 characters of
				// the calendar data and takes the last match. A result of -1 means no file
				// matches, and nothing is queued.
				int indexFileInFileSet = this.rds.AllFile.FindLastIndex((string x) => x.Substring(2, 10) == rmPageEventArgs.CalendarInfo.data.Substring(0, 10));
				if (indexFileInFileSet >= 0)
				{
					if ((this.state & bState.rmPwdCancelEvt) == bState.rmPwdCancelEvt)
					{
						this.state ^= bState.rmPwdCancelEvt;
					}
					base.Dispatcher.BeginInvoke(new Action(delegate()
					{
						if ((this.state & bState.inOwRangRunDnAvi) == bState.inOwRangRunDnAvi)
						{
							this.state ^= bState.inOwRangRunDnAvi;
						}
						this.mRp.code = TL.MSG_TL_RESTFILE;
						this.mRp.cmd = "";
						SetCMD(this.mRp);
						this.state |= bState.rmClickChk;
						// Loops until a 50 ms wait on hRmEvt times out, that is, until the event
						// is no longer signalled. Each signalled pass adds another 50 ms sleep.
						while (Main.WaitForSingleObject(this.gcd.hRmEvt, 50U) != WAIT_TIMEOUT)
						{
							Thread.Sleep(50);
						}
						// Builds the separated name from the compact one. "abcdefghijklmnopqrstuv"
						// becomes "abcd-ef-gh_ij-kl-mn_opqr-stuv": six two-character groups, then
						// one four-character group, each followed by a separator.
						string aviNamePath = this.rds.AllFile[indexFileInFileSet].Insert(4, "-").Insert(7, "-").Insert(10, "_").Insert(13, "-").Insert(16, "-").Insert(19, "_").Insert(24, "-");
						// Outside FTP mode the request goes out as a message carrying the name. In
						// FTP mode it waits up to six passes on hLiEvt and then starts the FTP
						// fetch directly.
						if ((this.state & bState.rmFtpMode) != bState.rmFtpMode)
						{
							this.mRe.code = 200279040U;
							this.mRe.cmd = aviNamePath;
							SetMSG(this.mRe);
						}
						else
						{
							this.gcd.LastWantDnAvi = null;
							byte waitCnt = 0;
							while (Main.WaitForSingleObject(this.gcd.hLiEvt, 60U) != WAIT_TIMEOUT && waitCnt < 6)
							{
								Thread.Sleep(60);
								waitCnt += 1;
							}
							this.ProcessFtpLIB(FTP.Status.rmAviGet_Start, aviNamePath);
						}
						string text;
						// The cut start, the current wanted file and TL.CutSFile all take the name
						// without its first two characters. The cut end is emptied, so no range is
						// selected.
						this.gcd.tmpCutSF = (text = aviNamePath.Substring(2));
						this.gcd.CurWantPFile = (TL.CutSFile = text);
						string text2;
						this.gcd.tmpCutEF = (text2 = "");
						TL.CutEFile = text2;
						OutLog("ReceivedRmSlider cbCalendarConfirm: " + aviNamePath);
						this.DrawFlash.Visibility = Visibility.Visible;
						// Characters 2–13 of the compact name hold a yyMMddHHmmss stamp.
						// ParseExact throws if they do not.
						this.DateScrollText(DateTime.ParseExact(this.rds.AllFile[indexFileInFileSet].Substring(2, 12), "yyMMddHHmmss", CultureInfo.CurrentCulture));
						this.Slide.SetCursorPos(indexFileInFileSet, 1);
						this.ProcessRmAesLIB(RmAES.Status.rmFileNameChg, this.gcd.CurWantPFile);
						// Waits while the file thread's state equals exactly Background. A
						// combined value such as a sleeping background thread also ends the wait.
						while (RmAES.sys.hFileProc.ThreadState == System.Threading.ThreadState.Background)
						{
							Thread.Sleep(30);
						}
						OutLog("\tclear: hFileProc ThreadState: " + RmAES.sys.hFileProc.ThreadState.ToString());
						this.RtyPwd.Visibility = Visibility.Hidden;
						this.Password.Visibility = Visibility.Hidden;
						RMPB_INFO rpbInfo = default(RMPB_INFO);
						rpbInfo.code = PrilaVia.State.rmGoToDefault;
						rpbInfo.data = "";
						this.cbDataOut(null, new MainPageEventArgs
						{
							rpbInfo = rpbInfo
						});
						if (this.lfiles.Count > 0)
						{
							this.lfiles.Clear();
							OutLog("lfiles clear[6]");
						}
						this.Slide.SetCursorTrack(0, 1073741823);
						// Clearing the start index makes the next _RotWait_5MinTick take the
						// PlayStartIndex == 0 path.
						this.gcd.v.PlayStartIndex = 0;
						this.gcd.strPlaySIdxFN = null;
						this.state |= bState.rmfirstTime;
						// Clears the flag set when confirm began, so rmSelectFilesEvt spans the
						// whole queued switch.
						if ((this.state & bState.rmSelectFilesEvt) == bState.rmSelectFilesEvt)
						{
							this.state ^= bState.rmSelectFilesEvt;
							return;
						}
					}), new object[0]);
					// The queued work runs later on the dispatcher. The five-minute folder wait is
					// re-armed only when this call stopped RotWaitClock (rotStopped == 1).
					if (rotStopped != 1)
					{
						return;
					}
					this.state |= bState.rmWait5MinDnFld;
				}
			}
			else if (rmPageEventArgs.CalendarInfo.code == State.cbCalendarExit && !string.IsNullOrEmpty(this.gcd.CurWantPFile))
			{
				this.mRp.code = TL.MSG_CALENDAR;
				this.mRp.cmd = "0";
				SetCMD(this.mRp);
			}
		}

		/// <summary>
		/// Handles the password, retry and prompt pages. The checks are separate ifs, so several
		/// can act on one event. PwdInfo.data carries "value,mode" on confirm and a mode or number
		/// on cancel and retry.
		/// </summary>
		protected internal void ReceviedPasswordPage(object sender, EventArgs e)
		{
			RmPageEventArgs cb = e as RmPageEventArgs;
			if (cb.PwdInfo.code == State.cbPwdConfirm)
			{
				this.state |= bState.rmfirstTime;
				string[] separator = new string[]
				{
					","
				};
				// Confirm needs at least two non-empty comma-separated parts. For example, "abc,1"
				// gives words {"abc","1"}, and fewer parts makes words[1] throw.
				string[] words = cb.PwdInfo.data.Split(separator, StringSplitOptions.RemoveEmptyEntries);
				// Mode "0" passes words[0] to the AES masking step. Mode "1" checks the download
				// password.
				if (string.Compare(words[1], "0") == 0)
				{
					base.Dispatcher.BeginInvoke(new Action(delegate()
					{
						// Marks the start file as still needing work when its .avi is in AppData
						// and no .h264 exists under AVI for its first 17 characters. The prompt
						// text must contain "00" but not "100", and a cut start must be set.
						if (File.Exists(this.RmGv.Path.AppData + "\\" + TL.CutSFile + ".avi") && !File.Exists(this.RmGv.Path.AppData + "\\AVI\\" + TL.CutSFile.Substring(0, 17) + ".h264") && !this.DnPmt.Txt1.Content.ToString().Contains("100") && this.DnPmt.Txt1.Content.ToString().Contains("00") && this.Slide.CutS >= 0)
						{
							this.state |= bState.rmDnSEdtNothFile;
						}
						this.ProcessRmAesLIB(RmAES.Status.rmMasking2AES, words[0]);
						this.Password.Visibility = Visibility.Hidden;
					}), new object[0]);
				}
				else if (string.Compare(words[1], "1") == 0)
				{
					// On a match, DnFilePwdPass runs on the dispatcher. On a mismatch, the retry
					// page appears only while the calendar is hidden.
					if (string.Compare(words[0], this.RmGv.pwd.DnFilePwd) == 0)
					{
						base.Dispatcher.BeginInvoke(new Action(this.DnFilePwdPass), new object[0]);
					}
					else if (this.Calendar.Visibility == Visibility.Hidden)
					{
						this.RtyPwd.ParameterInit(this.RmGv, 1);
						this.RtyPwd.Visibility = Visibility.Visible;
					}
				}
			}
			if (cb.PwdInfo.code == State.cbPwdCancel)
			{
				base.Dispatcher.BeginInvoke(new Action(delegate()
				{
					// Data "0" only drops back to local playback and clears the cut markers. Any
					// other value runs the full download teardown below.
					if (string.Compare(cb.PwdInfo.data, "0") == 0)
					{
						this.state |= bState.rmPwdCancelEvt;
						this.DrawFlash.Visibility = Visibility.Hidden;
						this.ProcessRmAesLIB(RmAES.Status.rmTurn2Local, "");
						if ((this.state & bState.rmDnPwdEvt) == bState.rmDnPwdEvt)
						{
							this.state ^= bState.rmDnPwdEvt;
						}
						Thread.Sleep(50);
						this.DownloadBtn.IsChecked = new bool?(true);
						this.ClipEndBtn.IsChecked = new bool?(true);
						this.ClipStartBtn.IsChecked = new bool?(true);
						TL.CutEFile = "";
						this.Slide.CutS = -1;
						this.Slide.CutE = -1;
						this.Slide.EndShears.Visibility = Visibility.Hidden;
						this.Slide.EndMarker.Visibility = Visibility.Hidden;
						this.Slide.StartShears.Visibility = Visibility.Hidden;
						this.Slide.StartMarker.Visibility = Visibility.Hidden;
						this.Slide.ShearsMaskRange.Visibility = Visibility.Hidden;
						this.Slide.UpdateDefaultStyle();
						this.DnPmt.Visibility = Visibility.Hidden;
						return;
					}
					this.DownloadBtn.IsChecked = new bool?(true);
					this.ClipEndBtn.IsChecked = new bool?(true);
					this.ClipStartBtn.IsChecked = new bool?(true);
					this.ProcessRmAesLIB(RmAES.Status.rmTurn2Local, "");
					Thread.Sleep(50);
					// When a cut end was chosen, it becomes the new current file before the name
					// change is sent.
					if (!string.IsNullOrEmpty(TL.CutEFile))
					{
						string text;
						this.gcd.tmpCutSF = (text = TL.CutEFile);
						this.gcd.CurWantPFile = (TL.CutSFile = text);
					}
					this.ProcessRmAesLIB(RmAES.Status.rmFileNameChg, this.gcd.CurWantPFile);
					this.Slide.CutS = -1;
					this.Slide.CutE = -1;
					this.Slide.EndShears.Visibility = Visibility.Hidden;
					this.Slide.EndMarker.Visibility = Visibility.Hidden;
					this.Slide.StartShears.Visibility = Visibility.Hidden;
					this.Slide.StartMarker.Visibility = Visibility.Hidden;
					this.Slide.ShearsMaskRange.Visibility = Visibility.Hidden;
					this.Slide.UpdateDefaultStyle();
					if ((this.state & bState.rmDnPwdEvt) == bState.rmDnPwdEvt)
					{
						this.state ^= bState.rmDnPwdEvt;
					}
					this.DnPmt.Visibility = Visibility.Hidden;
					this.gcd.DnEdtfName = "";
					this.gcd.tmpCurWantPF = null;
					this.gcd.tmpCutNFId = 0;
					this.state |= bState.rmUiDnEnd;
					this.gcd.tmpCutEF = (TL.CutEFile = "");
					// Tells the remote side that the download ended. mRe is a shared field, so
					// code and cmd are set right before each send.
					this.mRe.code = Win.MSG_RMPB_DNLOAD;
					this.mRe.cmd = "0";
					SetMSG(this.mRe);
					if (this.lfiles.Count > 0)
					{
						this.lfiles.Clear();
						OutLog("lfiles clear[7]");
					}
					this.ProcessRmAesLIB(RmAES.Status.rmSTF_IsExist, "1");
					// Inside the range, playback stops and a set command is sent instead of
					// starting the rotation download timer.
					if ((this.state & bState.inOwRang) == bState.inOwRang)
					{
						this.state ^= bState.inOwRang;
						RMPB_INFO rpbInfo = default(RMPB_INFO);
						rpbInfo.code = PrilaVia.State.rmStop;
						rpbInfo.data = "1";
						this.cbDataOut(null, new MainPageEventArgs
						{
							rpbInfo = rpbInfo
						});
						this.state |= bState.rmS016Dn2Fld;
						this.mRe.code = Win.MSG_LIVE_TLSETCMD;
						this.mRe.cmd = "Talnono_SetCMD:01:6:1\0";
						SetMSG(this.mRe);
						return;
					}
					// Starts the 1230 ms rotation download timer only when none is running, so
					// repeated cancels do not stack timers.
					if (this.DnRotClk == null)
					{
						this.state |= bState.rmDn2Fld;
						this.DnRotClk = new DispatcherTimer();
						this.DnRotClk.Interval = TimeSpan.FromMilliseconds(1230.0);
						this.DnRotClk.Tick += new EventHandler(this._DnRot_Tick);
						this.DnRotClk.Start();
					}
				}), new object[0]);
			}
			if (cb.PwdInfo.code == State.cbPwdRetry)
			{
				base.Dispatcher.BeginInvoke(new Action(delegate()
				{
					this.Password.Visibility = Visibility.Visible;
					// The retry count comes from the data text, and Convert.ToInt32 throws on
					// non-numeric text.
					this.Password.ParameterInit(this.RmGv, Convert.ToInt32(cb.PwdInfo.data));
				}), new object[0]);
			}
			if (cb.LstInfo.code == State.cbPmtOkay)
			{
				base.Dispatcher.BeginInvoke(new Action(delegate()
				{
					// Only the prompt answer "0" resets playback.
					if (cb.LstInfo.data != "0")
					{
						return;
					}
					RMPB_INFO rpbInfo = default(RMPB_INFO);
					rpbInfo.code = PrilaVia.State.rmReset;
					this.cbDataOut(null, new MainPageEventArgs
					{
						rpbInfo = rpbInfo
					});
				}), new object[0]);
			}
		}

		// A right download password, or none when RmGv.pwd.DnFilePwdChk is set: the download
		// prompt starts and the cut start is fetched, decrypted or cut, whichever comes next.
		protected internal void DnFilePwdPass()
		{
			// In FTP mode, picks the first missing stage for the cut start. Stage 1: fetch the
			// .avi. Stage 2: the .avi exists but has no copy under AVI. Stage 3: an .h264 exists
			// with no stream-file name, so cut it. Stage 4: the .h264 is missing. Stage 5: a
			// deferred fetch is pending. Each stage logs its number.
			if ((this.state & bState.rmPwdCancelEvt) == bState.rmPwdCancelEvt)
			{
				this.state ^= bState.rmPwdCancelEvt;
			}
			this.state |= bState.rmDnPwdEvt;
			this.DnPmt.ParameterInit(this.RmGv);
			this.gcd.tmpCurWantPF = TL.CutSFile;
			this.gcd.CurWantPFile = TL.CutSFile;
			if ((this.state & bState.rmFtpMode) == bState.rmFtpMode)
			{
				// Slide.CutS is used as an index into rds.AllFile, so the fetched file is the one
				// under the start marker.
				if (!File.Exists(this.RmGv.Path.AppData + "\\" + TL.CutSFile + ".avi") && this.Slide.CutS >= 0)
				{
					OutLog(" <<<< {ReceviedPasswordPage func} State.cbPwdConfirm in... >>>  ~~~~ (1) ~~~~~");
					this.state |= bState.rmDnSEdtNothFile;
					this.ProcessFtpLIB(FTP.Status.rmAviGet_Start, this.rds.AllFile[this.Slide.CutS].Insert(4, "-").Insert(7, "-").Insert(10, "_").Insert(13, "-").Insert(16, "-").Insert(19, "_").Insert(24, "-"));
					return;
				}
				if (File.Exists(this.RmGv.Path.AppData + "\\" + TL.CutSFile + ".avi") && !File.Exists(this.RmGv.Path.AppData + "\\AVI\\" + TL.CutSFile + ".avi"))
				{
					OutLog(" <<<< {ReceviedPasswordPage func} State.cbPwdConfirm in... >>>  ~~~~ (2) ~~~~~");
					this.Password.Visibility = Visibility.Visible;
					this.Password.ParameterInit(this.RmGv, 0);
					this.state |= bState.rmDnSEdtNothFile;
					// A fetch deferred in LastWantDnAvi is sent only after hLiEvt stops signalling
					// (at most 6 passes) and the folder-download flag clears (at most 9 passes).
					// It is then forgotten.
					if (!string.IsNullOrEmpty(this.gcd.LastWantDnAvi))
					{
						byte waitCnt = 0;
						while (Main.WaitForSingleObject(this.gcd.hLiEvt, 50U) != WAIT_TIMEOUT && waitCnt < 6)
						{
							Thread.Sleep(50);
							waitCnt += 1;
						}
						waitCnt = 0;
						while ((this.state & bState.rmDn2Fld) == bState.rmDn2Fld && waitCnt < 9)
						{
							Thread.Sleep(100);
							waitCnt += 1;
						}
						this.ProcessFtpLIB(FTP.Status.rmAviGet_Start, this.gcd.LastWantDnAvi);
						this.gcd.LastWantDnAvi = null;
					}
					return;
				}
				else if (File.Exists(this.RmGv.Path.AppData + "\\AVI\\" + TL.CutSFile + ".h264") && string.IsNullOrEmpty(RmAES.StfName))
				{
					// Stage 3 requires RmAES.StfName to be empty.
					OutLog(" <<<< {ReceviedPasswordPage func} State.cbPwdConfirm in... >>>  ~~~~ (3) ~~~~~");
					this.ProcessRmAesLIB(RmAES.Status.rmCutRun_v2, TL.CutSFile);
					return;
				}
				else
				{
					// Stage 4 only marks the file as still needing work and waits for a later
					// event.
					if (!File.Exists(this.RmGv.Path.AppData + "\\AVI\\" + TL.CutSFile + ".h264"))
					{
						this.state |= bState.rmDnSEdtNothFile;
						OutLog(" <<<< {ReceviedPasswordPage func} State.cbPwdConfirm in... >>>  ~~~~ (4) ~~~~~");
						return;
					}
					if (!string.IsNullOrEmpty(this.gcd.LastWantDnAvi))
					{
						OutLog(" <<<< {ReceviedPasswordPage func} State.cbPwdConfirm in... >>>  ~~~~ (5) ~~~~~");
						byte waitCnt = 0;
						while (Main.WaitForSingleObject(this.gcd.hLiEvt, 50U) != WAIT_TIMEOUT && waitCnt < 6)
						{
							Thread.Sleep(50);
							waitCnt += 1;
						}
						waitCnt = 0;
						while ((this.state & bState.rmDn2Fld) == bState.rmDn2Fld && waitCnt < 9)
						{
							Thread.Sleep(100);
							waitCnt += 1;
						}
						this.ProcessFtpLIB(FTP.Status.rmAviGet_Start, this.gcd.LastWantDnAvi);
						this.gcd.LastWantDnAvi = null;
						return;
					}
				}
				// Reached when the .h264 exists but a stream-file name is already set and no fetch
				// is pending.
				OutLog(" <<<< {ReceviedPasswordPage func} State.cbPwdConfirm in... >>>  ~~~~ (6) ~~~~~");
				return;
			}
		}

		/// <summary>
		/// Handles the download prompt. OK and cancel both restore the controls and clear the cut.
		/// Cancel also drops the ffmpeg queue and restarts the folder download.
		/// </summary>
		protected internal void ReceviedDnPmtPage(object sender, EventArgs e)
		{
			RmPageEventArgs rmPageEventArgs = e as RmPageEventArgs;
			if (rmPageEventArgs.DnInfo.code == State.cbDnOkay)
			{
				base.Dispatcher.BeginInvoke(new Action(delegate()
				{
					this.DownloadBtn.IsChecked = new bool?(true);
					this.ClipEndBtn.IsChecked = new bool?(true);
					this.ClipStartBtn.IsChecked = new bool?(true);
					if (!string.IsNullOrEmpty(TL.CutEFile))
					{
						string text;
						this.gcd.tmpCutSF = (text = TL.CutEFile);
						this.gcd.CurWantPFile = (TL.CutSFile = text);
					}
					this.gcd.tmpCutNFId = 0;
					this.Slide.CutS = -1;
					this.Slide.CutE = -1;
					this.Slide.EndShears.Visibility = Visibility.Hidden;
					this.Slide.EndMarker.Visibility = Visibility.Hidden;
					this.Slide.StartShears.Visibility = Visibility.Hidden;
					this.Slide.StartMarker.Visibility = Visibility.Hidden;
					this.Slide.ShearsMaskRange.Visibility = Visibility.Hidden;
					this.Slide.UpdateDefaultStyle();
					// Only OK refreshes the slider's temporary values.
					this.Slide.RotUpdateVarTemp();
					this.gcd.DnEdtfName = "";
					this.gcd.tmpCurWantPF = null;
					this.state |= bState.rmUiDnEnd;
					this.gcd.tmpCutEF = (TL.CutEFile = "");
					this.mRe.code = Win.MSG_RMPB_DNLOAD;
					this.mRe.cmd = "0";
					SetMSG(this.mRe);
					if (this.lfiles.Count > 0)
					{
						this.lfiles.Clear();
						OutLog("lfiles clear[8]");
					}
					// OK passes "" to the existence check, and both cancel paths pass "1".
					this.ProcessRmAesLIB(RmAES.Status.rmSTF_IsExist, "");
					this.ProcessRmAesLIB(RmAES.Status.rmTurn2Local, "");
				}), new object[0]);
			}
			if (rmPageEventArgs.DnInfo.code == State.cbDnCancel)
			{
				base.Dispatcher.BeginInvoke(new Action(delegate()
				{
					this.DownloadBtn.IsChecked = new bool?(true);
					this.ClipEndBtn.IsChecked = new bool?(true);
					this.ClipStartBtn.IsChecked = new bool?(true);
					this.ProcessRmAesLIB(RmAES.Status.rmTurn2Local, "");
					if (!string.IsNullOrEmpty(TL.CutEFile))
					{
						string text;
						this.gcd.tmpCutSF = (text = TL.CutEFile);
						this.gcd.CurWantPFile = (TL.CutSFile = text);
					}
					this.ProcessRmAesLIB(RmAES.Status.rmFileNameChg, this.gcd.CurWantPFile);
					this.Slide.CutS = -1;
					this.Slide.CutE = -1;
					this.Slide.EndShears.Visibility = Visibility.Hidden;
					this.Slide.EndMarker.Visibility = Visibility.Hidden;
					this.Slide.StartShears.Visibility = Visibility.Hidden;
					this.Slide.StartMarker.Visibility = Visibility.Hidden;
					this.Slide.ShearsMaskRange.Visibility = Visibility.Hidden;
					this.Slide.UpdateDefaultStyle();
					if ((this.state & bState.rmDnPwdEvt) == bState.rmDnPwdEvt)
					{
						this.state ^= bState.rmDnPwdEvt;
					}
					this.gcd.DnEdtfName = "";
					this.gcd.tmpCurWantPF = null;
					this.gcd.tmpCutNFId = 0;
					this.state |= bState.rmUiDnEnd;
					this.gcd.tmpCutEF = (TL.CutEFile = "");
					this.mRe.code = Win.MSG_RMPB_DNLOAD;
					this.mRe.cmd = "0";
					SetMSG(this.mRe);
					// Cancel also stops the ffmpeg check timer and empties the pending command
					// list, so no queued conversion runs after the download is abandoned.
					if (this.ChkFFmgClock != null)
					{
						this.ChkFFmgClock.Stop();
						this.ChkFFmgClock = null;
					}
					if (this.gcd.lsCmd.Count > 0)
					{
						this.gcd.lsCmd.Clear();
					}
					if ((this.state & bState.ffmgProc) == bState.ffmgProc)
					{
						this.state ^= bState.ffmgProc;
					}
					if (this.lfiles.Count > 0)
					{
						this.lfiles.Clear();
						OutLog("lfiles clear[9]");
					}
					this.ProcessRmAesLIB(RmAES.Status.rmSTF_IsExist, "1");
					if ((this.state & bState.inOwRang) == bState.inOwRang)
					{
						this.state ^= bState.inOwRang;
						RMPB_INFO rpbInfo = default(RMPB_INFO);
						rpbInfo.code = PrilaVia.State.rmStop;
						rpbInfo.data = "1";
						this.cbDataOut(null, new MainPageEventArgs
						{
							rpbInfo = rpbInfo
						});
						this.state |= bState.rmS016Dn2Fld;
						this.mRe.code = Win.MSG_LIVE_TLSETCMD;
						this.mRe.cmd = "Talnono_SetCMD:01:6:1\0";
						SetMSG(this.mRe);
						return;
					}
					if (this.DnRotClk == null)
					{
						this.state |= bState.rmDn2Fld;
						this.DnRotClk = new DispatcherTimer();
						this.DnRotClk.Interval = TimeSpan.FromMilliseconds(1230.0);
						this.DnRotClk.Tick += new EventHandler(this._DnRot_Tick);
						this.DnRotClk.Start();
					}
				}), new object[0]);
			}
		}

		/// <summary>
		/// The speed prompt's answer "1" deletes the locked file's local .avi and, on tab 1,
		/// fetches it again.
		/// </summary>
		protected internal void ReceviedSpdPmtPage(object sender, EventArgs e)
		{
			RmPageEventArgs cb = e as RmPageEventArgs;
			if (cb.LstInfo.code == State.cbPmtOkay)
			{
				base.Dispatcher.BeginInvoke(new Action(delegate()
				{
					if (cb.LstInfo.data != "1")
					{
						return;
					}
					if (!string.IsNullOrEmpty(this.gcd.LckAvi))
					{
						// Takes the first entry whose text after its first two characters contains
						// gcd.LckAvi.
						int index = this.rds.AllFile.FindIndex((string a) => a.Substring(2).Contains(this.gcd.LckAvi));
						string aviName = this.rds.AllFile[index].Insert(4, "-").Insert(7, "-").Insert(10, "_").Insert(13, "-").Insert(16, "-").Insert(19, "_").Insert(24, "-");
						try
						{
							// A failed delete is only logged, and the refetch still goes ahead.
							File.Delete(this.RmGv.Path.AppBin + "\\" + aviName.Substring(2) + ".avi");
						}
						catch (Exception ex)
						{
							OutLog("File.Delete error: " + ex.ToString());
						}
						OutLog("=================> SS1: " + aviName + " <=====================================");
						if (this.RmGv.app.TabId == 1)
						{
							this.ProcessFtpLIB(FTP.Status.rmAviGet_Start, aviName);
						}
					}
					// LckAvi is cleared on every answer "1", whether or not it was set.
					this.gcd.LckAvi = null;
				}), new object[0]);
			}
		}

		/// <summary>
		/// Hides the download prompt when the slow-download page answers no.
		/// </summary>
		protected internal void ReceviedDnSlwPmtPage(object sender, EventArgs e)
		{
			RmPageEventArgs rmPageEventArgs = e as RmPageEventArgs;
			if (rmPageEventArgs.LstInfo.code == State.cbDnPmtNo)
			{
				base.Dispatcher.BeginInvoke(new Action(delegate()
				{
					this.DnPmt.HideDLG();
				}), new object[0]);
			}
		}

		protected internal void _25Fld_Tick(object sender, EventArgs e)
		{
		}

		protected internal void _25Rots_Tick(object sender, EventArgs e)
		{
			// A null or empty subfolder is sent as "", so ProcessFtpLIB never receives null here.
			if (string.IsNullOrEmpty(this.gcd.tmpRotSub))
			{
				this.ProcessFtpLIB(FTP.Status.rmCheckDir25, "");
				return;
			}
			this.ProcessFtpLIB(FTP.Status.rmCheckDir25, this.gcd.tmpRotSub);
		}

		/// <summary>
		/// Each tick asks for a folder check against the device address.
		/// </summary>
		protected internal void _3S_Tick(object sender, EventArgs e)
		{
			this.ProcessFtpLIB(FTP.Status.rmCheckDir24, this.RmGv.ip);
		}

		/// <summary>
		/// Runs a monitor cycle on RotMonitorCnt. At 6 it sends a set command, at 10 it aborts the
		/// .avi fetch, and at 11 it resets to 0 and requests the last list again. The reset is
		/// followed by the increment, so later cycles run 1 to 11, which is 11 ticks each.
		/// </summary>
		protected internal void _Rot_Tick(object sender, EventArgs e)
		{
			if (this.gcd.RotMonitorCnt == 6)
			{
				this.mRe.code = Win.MSG_LIVE_TLSETCMD;
				this.mRe.cmd = "Talnono_SetCMD:01:e:1\0";
				SetMSG(this.mRe);
			}
			else if (this.gcd.RotMonitorCnt == 10)
			{
				this.ProcessFtpLIB(FTP.Status.rmAviGet_Abort, "");
			}
			else if (this.gcd.RotMonitorCnt == 11)
			{
				OutLog("ReDnRotFile RUNNING... LastWantDnLst: " + this.gcd.LastWantDnLst);
				this.gcd.RotMonitorCnt = 0;
				this.ProcessFtpLIB(FTP.Status.ws_lstDn, this.gcd.LastWantDnLst);
			}
			this.gcd.RotMonitorCnt += 1;
		}

		protected internal void _Fld_Tick(object sender, EventArgs e)
		{
			// One-shot once the address is known. Until then the timer keeps ticking and does
			// nothing.
			if (!string.IsNullOrEmpty(this.RmGv.ip))
			{
				this.ProcessFtpLIB(FTP.Status.rmSlowTick, this.RmGv.ip);
				this.FldClock.Stop();
				this.FldClock = null;
			}
		}

		/// <summary>
		/// One-shot: the timer stops before the scale is built. Any exception from the scale or the
		/// refresh callback is swallowed without logging.
		/// </summary>
		protected internal void _InitScale_Tick(object sender, EventArgs e)
		{
			try
			{
				this.InitScaleClock.Stop();
				this.InitScaleClock = null;
				this.Slide.InitializeScale(this.rds);
				RMPB_INFO rpbInfo = default(RMPB_INFO);
				rpbInfo.code = PrilaVia.State.rmInitFrash;
				rpbInfo.data = "START";
				this.cbDataOut(null, new MainPageEventArgs
				{
					rpbInfo = rpbInfo
				});
			}
			catch
			{
			}
		}

		/// <summary>
		/// Only stops and releases TabClick30sNotDnRotlst, so the field is null one interval after
		/// it starts.
		/// </summary>
		protected internal void _TabClick_Tick(object sender, EventArgs e)
		{
			try
			{
				this.TabClick30sNotDnRotlst.Stop();
				this.TabClick30sNotDnRotlst = null;
			}
			catch
			{
			}
		}

		/// <summary>
		/// gRotTm counts ticks until it equals TmTargetValue. Every branch after that re-downloads
		/// the folder or sets the five-minute wait flag, then stops and releases RotWaitClock and
		/// zeroes the count.
		/// </summary>
		protected internal void _RotWait_5MinTick(object sender, EventArgs e)
		{
			if (this.cnt.gRotTm == this.TmTargetValue)
			{
				bool? isChecked;
				// First load: on tab 0, with the download button checked, a target of 2 and no
				// file list yet, the folder is downloaded.
				bool firstReload = this.RmGv.app.TabId == 0 && this.DownloadBtn.IsChecked.GetValueOrDefault() && this.TmTargetValue == 2U && this.rds.AllFile == null;
				if (firstReload)
				{
					OutLog("     (#00) (RmGv.app.TabId == 0) && (TmTargetValue == 2)");
					this.state |= bState.rmDn2Fld;
					this.ProcessFtpLIB(FTP.Status.ws_reDn, this.RmGv.ip);
					this.RotWaitClock.Stop();
					this.RotWaitClock = null;
					this.cnt.gRotTm = 0;
				}
				else if (this.TmTargetValue == 1U)
				{
					// A target of 1 also reloads, and raises the target to 100 for the next count.
					OutLog("     (#02) (TmTargetValue == 1) ");
					this.TmTargetValue = 100;
					this.state |= bState.rmDn2Fld;
					this.ProcessFtpLIB(FTP.Status.ws_reDn, this.RmGv.ip);
					this.RotWaitClock.Stop();
					this.RotWaitClock = null;
					this.cnt.gRotTm = 0;
				}
				else
				{
					bool stopWait;
					// Outside tab 1 the wait always ends. On tab 1 it ends only when the button is
					// explicitly unchecked, since null counts as not stopping.
					if (this.RmGv.app.TabId == 1)
					{
						isChecked = this.DownloadBtn.IsChecked;
						bool value = false;
						stopWait = (isChecked.GetValueOrDefault() == value & isChecked != null);
					}
					else
					{
						stopWait = true;
					}
					if (stopWait)
					{
						// Stopping still reloads once when this is the first pass and the target
						// is 2.
						if ((this.state & bState.rmfirstTime) == bState.rmfirstTime && this.TmTargetValue == 2U)
						{
							OutLog("     (#01) (bState.rmfirstTime) && (TmTargetValue == 2)");
							this.state |= bState.rmDn2Fld;
							this.ProcessFtpLIB(FTP.Status.ws_reDn, this.RmGv.ip);
						}
						else
						{
							OutLog("     (#0) _RotWait_5MinTick in.... stop");
						}
						this.RotWaitClock.Stop();
						this.RotWaitClock = null;
						this.cnt.gRotTm = 0;
					}
					else
					{
						// While playing with a fetch pending and more than two listed files,
						// reloads only when the play index is 4–7 entries past the wanted file.
						// For example, PlayStartIndex 10 with a match at 5 reloads, and a match at
						// 8 only waits. With no match (-1), an index of 4 gives 5 and reloads.
						if (this.gcd.v.PlayStartIndex > 0 && !string.IsNullOrEmpty(this.gcd.LastWantDnAvi) && this.lfiles.Count > 2)
						{
							// Separators are removed from LastWantDnAvi before comparing it with
							// characters 2–17 of each stored name.
							int lastWantIdx = this.rds.AllFile.FindIndex((string y) => y.Substring(2, 16) == this.gcd.LastWantDnAvi.Replace("-", "").Replace("_", ""));
							if (this.gcd.v.PlayStartIndex - lastWantIdx > 3 && this.gcd.v.PlayStartIndex - lastWantIdx < 8)
							{
								if ((this.state & bState.rmWait5MinDnFld) == bState.rmWait5MinDnFld)
								{
									this.state ^= bState.rmWait5MinDnFld;
								}
								OutLog("     (#1) _RotWait_5MinTick in.... state |= bState.rmDn2Fld");
								this.Slide.state |= RmSlider.rState.ReNewFldING;
								this.mRe.code = 184814336U;
								this.mRe.cmd = "3";
								SetMSG(this.mRe);
								RMPB_INFO rpbInfo = default(RMPB_INFO);
								rpbInfo.code = PrilaVia.State.rmStop;
								rpbInfo.data = "2";
								this.cbDataOut(null, new MainPageEventArgs
								{
									rpbInfo = rpbInfo
								});
								// aFile0 keeps the first listed name from before the reload.
								if (this.rds.AllFile.Count > 0)
								{
									this.gcd.aFile0 = this.rds.AllFile[0];
								}
								this.state |= bState.rmDn2Fld;
								this.ProcessFtpLIB(FTP.Status.ws_reDn, this.RmGv.ip);
							}
							else
							{
								OutLog("     (#2) _RotWait_5MinTick in....  state |= bState.rmWait5MinDnFld");
								this.state |= bState.rmWait5MinDnFld;
							}
						}
						else if (this.gcd.v.PlayStartIndex > 0 && string.IsNullOrEmpty(this.gcd.LastWantDnAvi))
						{
							// Playing with nothing pending only arms the five-minute wait.
							OutLog("      (#3) _RotWait_5MinTick in.... state |= bState.rmWait5MinDnFld");
							this.state |= bState.rmWait5MinDnFld;
						}
						else
						{
							// When idle with a list and no flash shown, the list is always
							// reloaded. aFile0 moves to the current first entry when it is unset
							// or sorts at or before it.
							if (this.gcd.v.PlayStartIndex == 0 && this.rds.AllFile != null && this.DrawFlash.Visibility == Visibility.Hidden)
							{
								if (!string.IsNullOrEmpty(this.gcd.aFile0))
								{
									if (this.rds.AllFile.Count > 0 && string.Compare(this.gcd.aFile0, this.rds.AllFile[0]) <= 0)
									{
										this.gcd.aFile0 = this.rds.AllFile[0];
									}
								}
								else if (this.rds.AllFile.Count > 0)
								{
									this.gcd.aFile0 = this.rds.AllFile[0];
								}
								this.state |= bState.rmDn2Fld;
								this.ProcessFtpLIB(FTP.Status.ws_reDn, this.RmGv.ip);
							}
							else
							{
								// With rmTagClkSafeRot set, the same stop and reload as above
								// runs. Otherwise only the wait flag is set.
								if ((this.state & bState.rmTagClkSafeRot) == bState.rmTagClkSafeRot)
								{
									if ((this.state & bState.rmWait5MinDnFld) == bState.rmWait5MinDnFld)
									{
										this.state ^= bState.rmWait5MinDnFld;
									}
									OutLog("     (#7) _RotWait_5MinTick in.... state |= bState.rmDn2Fld");
									this.Slide.state |= RmSlider.rState.ReNewFldING;
									this.mRe.code = 184814336U;
									this.mRe.cmd = "3";
									SetMSG(this.mRe);
									RMPB_INFO rpbInfo = default(RMPB_INFO);
									rpbInfo.code = PrilaVia.State.rmStop;
									rpbInfo.data = "2";
									this.cbDataOut(null, new MainPageEventArgs
									{
										rpbInfo = rpbInfo
									});
									if (this.rds.AllFile.Count > 0)
									{
										this.gcd.aFile0 = this.rds.AllFile[0];
									}
									this.state |= bState.rmDn2Fld;
									this.ProcessFtpLIB(FTP.Status.ws_reDn, this.RmGv.ip);
								}
								else
								{
									OutLog("      (#4) _RotWait_5MinTick in.... state |= bState.rmDn2Fld");
									this.state |= bState.rmWait5MinDnFld;
								}
							}
						}
						this.RotWaitClock.Stop();
						this.RotWaitClock = null;
						this.cnt.gRotTm = 0;
					}
				}
			}
			else
			{
				// Below the target each tick only counts. For example, a target of 2 acts on the
				// third tick after the count was zeroed.
				this.cnt.gRotTm += 1;
			}
		}
	}
}
