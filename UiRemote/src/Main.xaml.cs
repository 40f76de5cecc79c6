/*
 * Reacts to status events from the RmAES library, one branch per status code, and turns each into
 * UI changes, follow-up requests or queued ffmpeg command lines. Most branches hand their work to
 * the WPF Dispatcher. The AES_EDN and AES_TKF branches run on the thread that raised the event,
 * and AES_STP, AES_CNN and AES_SRT do their lookups there first. Branches share the `state` bit
 * flags, the `lfiles` list of decoded clips, the `rds.AllFile` name list and the `gcd`, `TL` and
 * `cnt` fields. Follow-up work goes out through ProcessRmAesLIB, ProcessFtpLIB, SetCMD, SetMSG and
 * cbDataOut.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Win32;
using Path = System.IO.Path;
using System.Windows.Media.Animation;
using PrilaVia;
using System.Security.Cryptography;
using System.Windows.Controls.Primitives;
using WinForms = System.Windows.Forms;
using System.Windows.Media.Effects;
using GarbeLix;
using System.Windows.Markup;

namespace UiRemote
{
    /// <summary>
    /// Interaction logic for Main.xaml
    /// </summary>
    public partial class Main : UserControl, IComponentConnector
    {
        /// <summary>
        /// Handler for RmAES events; `e` must be an RmAesEventArgs or the cast throws.
        /// `Args.info.code` picks the branch and `Args.info.data` carries a file name or a comma
        /// list for it. Several branches rebuild a dashed name from an `rds.AllFile` entry with the
        /// same six Insert calls. Entries must be at least 18 characters long, because the last
        /// Insert needs a 24-character string after the five earlier inserts.
        /// </summary>
        protected internal void ReceivedRmAesData(object sender, EventArgs e)
        {
            var Args = (RmAES.RmAesEventArgs)e;
            if (Args.info.code == RmAES.Status.AES_ENC)
            {
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    // Acts only when neither password panel is shown and the cancel flag is clear,
                    // so a second AES_ENC while a prompt is open does nothing.
                    if ((this.Password.Visibility == Visibility.Hidden) && (RtyPwd.Visibility == Visibility.Hidden) && !((state & bState.rmPwdCancelEvt) == bState.rmPwdCancelEvt))
                    {
                        // With VideoPwdChk set, the prompt is skipped and the library gets
                        // "all-pass" instead of waiting for input.
                        if (RmGv.pwd.VideoPwdChk == true)
                        {
                            ProcessRmAesLIB(RmAES.Status.AES_KPPWD, "all-pass");
                        }
                        else
                        {
                            // The password panel is not shown while the calendar is open.
                            if (Calendar.Visibility == Visibility.Hidden)
                            {
                                this.Password.Visibility = Visibility.Visible;
                                this.Password.ParameterInit(RmGv, 0);
                            }
                        }
                    }
                    // This is checked outside the password test, so the first-time request is sent
                    // whether or not a prompt was just opened.
                    if ((state & bState.rmfirstTime) == bState.rmfirstTime)
                        ProcessRmAesLIB(RmAES.Status.AES_DNSRT, "14");
                }), null);
            }
            else if (Args.info.code == RmAES.Status.AES_PMT)
            {
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    // The retry panel is initialised before it becomes visible and stays hidden
                    // while the calendar is shown.
                    if (Calendar.Visibility == Visibility.Hidden)
                    {
                        RtyPwd.ParameterInit(RmGv,0);
                        RtyPwd.Visibility = Visibility.Visible;
                    }
                }), null);
            }
            else if (Args.info.code==RmAES.Status.AES_EDN && !((state & bState.rmUiDnEnd) == bState.rmUiDnEnd))
                {
                    // An empty name is only logged (the log shows empty parentheses) and no entry
                    // is added to lfiles.
                    if (String.IsNullOrEmpty(Args.info.data))
                        {
                            OutLog("    ====>  cbDecryptAviEnd: (" + Args.info.data + ")");
                            return;
                        }
                    // FILE_OBJECT is filled field by field without `new`, so it is a struct value;
                    // it is copied into lfiles by Add.
                    FILE_OBJECT tmpF;
                    tmpF.AvifName = Args.info.data;
                    try
                    {
                        // Reads shell metadata of the decoded clip at AppData\AVI\<name>.avi; any
                        // failure here or below is logged by the catches, and the clip is then not
                        // added to lfiles.
                        var sf = Microsoft.WindowsAPICodePack.Shell.ShellFile.FromFilePath(RmGv.Path.AppData + @"\AVI\" + Args.info.data + ".avi");
                        // The frame-rate property is scaled down by 1000, so a raw 25000 gives
                        // 25.0. An absent value makes `.Value` throw, which the general catch
                        // logs.
                        tmpF.fps = sf.Properties.System.Video.FrameRate.Value.Value/1000.0;
                        double ds = 0.0;
                        Double.TryParse(sf.Properties.System.Media.Duration.Value.ToString(),out ds);
                        // Worked example: a raw duration of 600,000,000 gives 600,000,000 × 0.0001
                        // = 60,000, then /100 = 600 stored in the ushort.
                        tmpF.duration = (ushort)((ds * 0.0001) / 100);
                        // hfile 0 marks the entry as not yet seen by the AES_END branch, which
                        // sets it to 1.
                        tmpF.hfile=0;
                        tmpF.Resolution = sf.Properties.System.Video.FrameWidth.Value.ToString() + "x" + sf.Properties.System.Video.FrameHeight.Value.ToString();
                        lfiles.Add(tmpF);
                        OutLog ("            cbDecryptAviEnd => (" + Args.info.data + ".avi"+"),  duratoin: "+tmpF.duration+",  fps: "+tmpF.fps);
                        // Playback is requested only when the new clip is the one currently wanted
                        // or, failing that, the cut start clip; AES_DNSCS is sent in every
                        // successful case.
                        if (!String.IsNullOrEmpty(gcd.CurWantPFile))
                        {
                            if (gcd.CurWantPFile == Args.info.data)
                                ProcessRmAesLIB(RmAES.Status.AES_PLAY, Args.info.data);
                            else if (!String.IsNullOrEmpty(TL.CutSFile))
                            {
                                if (TL.CutSFile == Args.info.data)
                                    ProcessRmAesLIB(RmAES.Status.AES_PLAY, Args.info.data);
                            }
                        }
                        ProcessRmAesLIB(RmAES.Status.AES_DNSCS, Args.info.data);
                        // Dispose is reached only on the success path, after the library requests.
                        sf.Dispose();
                    }
                    catch (System.IO.IOException e1)
                    {
                        OutLog("    ===>  cbDecryptAviEnd: " + Args.info.data + ", Exception e1: " + e1.Message.ToString());
                    }
                    catch (System.Exception e2)
                    {
                        OutLog("    ===>  cbDecryptAviEnd: " + Args.info.data + ", Exception e2: " + e2.Message.ToString());
                    }

                }
                else if (Args.info.code == RmAES.Status.AES_STP)
                {
                    if (String.IsNullOrEmpty(Args.info.data))
                        return;
                    // Matches the first 10 characters after the 2-character prefix of each entry
                    // against the event name with "_" and "-" removed. The name must strip to at
                    // least 10 characters, or Substring throws on this thread.
                    int nPos = rds.AllFile.FindIndex(x => x.Substring(2, 10) == Args.info.data.Replace("_", "").Replace("-", "").Substring(0, 10));
                    if (nPos < 0)
                        return;
                    // The name building and the gcd updates run on the UI thread because
                    // DownloadBtn is read there.
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        // Takes the entry before the match, wrapping to the last one: with Count
                        // 5, nPos 0 gives 4 and nPos 3 gives 2. Worked example:
                        // "ABCDEFGHIJKLMNOPQRSTUVWXYZ" becomes
                        // "ABCD-EF-GH_IJ-KL-MN_OPQR-STUVWXYZ". Substring(2) gives
                        // "CD-EF-GH_IJ-KL-MN_OPQR-STUVWXYZ", and stripping "-" and "_" from that
                        // gives back the entry minus its prefix.
                        var SS1 = rds.AllFile[(nPos + rds.AllFile.Count - 1) % rds.AllFile.Count].Insert(4, "-").Insert(7, "-").Insert(10, "_").Insert(13, "-").Insert(16, "-").Insert(19, "_").Insert(24, "-");
                        if ((state & bState.rmfirstTime) == bState.rmfirstTime)
                        {
                            // CurWantPFile holds the name without the 2-character prefix, while
                            // LastWantDnAvi keeps the full dashed string.
                            gcd.CurWantPFile = SS1.Substring(2);
                            if (DownloadBtn.IsChecked == true)
                                gcd.LastWantDnAvi = SS1;
                        }

                    }), null);
                }
                else if (Args.info.code == RmAES.Status.AES_END && !((state & bState.rmUiDnEnd) == bState.rmUiDnEnd))
                {
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        if (String.IsNullOrEmpty(Args.info.data))
                        {
                            return;
                        }
                        // k1 is used only in the download-checked path further down; -1 means the
                        // clip was never added by AES_EDN.
                        var k1 = lfiles.FindIndex(s => s.AvifName == Args.info.data);
                        if (DownloadBtn.IsChecked == false)
                        {
                            // This flag means an edit start was waiting for the cut start's .h264
                            // file. Once that file exists the flag is cleared and AES_DNSEDIT is
                            // sent; otherwise nothing happens until a later AES_END.
                            if ((state & bState.rmDnSEdtNothFile) == bState.rmDnSEdtNothFile)
                            {
                                if (File.Exists(RmGv.Path.AppData + @"\AVI\" + TL.CutSFile + ".h264"))
                                {
                                    // Flags are cleared with XOR, so each such line here sits
                                    // under a test that the flag is set; an unguarded XOR would
                                    // set the flag instead.
                                    state ^= bState.rmDnSEdtNothFile;
                                    ProcessRmAesLIB(RmAES.Status.AES_DNSEDIT, TL.CutSFile);
                                }
                            }
                            else
                            {
                                // A deferred password request is served now, in mode 1 rather than
                                // the mode 0 used for AES_ENC.
                                if ((state & bState.rmDnPwdEvt2) == bState.rmDnPwdEvt2)
                                {
                                    state ^= bState.rmDnPwdEvt2;
                                    this.Password.Visibility = Visibility.Visible;
                                    this.Password.ParameterInit(RmGv,1);
                                }
                                // DnEdtfName names a clip whose edit step is still pending,
                                // recorded by the AES_SRT branch.
                                if (!String.IsNullOrEmpty(gcd.DnEdtfName))
                                {
                                    int nPos;
                                    cnt.edt = 0;
                                    // When the finished clip is both the cut end and the pending
                                    // clip, the end edit is sent at that clip's own frame rate.
                                    // DnEdtfName is not cleared on this path.
                                    if ((String.Compare(TL.CutEFile,Args.info.data) == 0) && (String.Compare(TL.CutEFile, gcd.DnEdtfName) == 0))
                                    {
                                        nPos = lfiles.FindIndex(s => s.AvifName == gcd.DnEdtfName);
                                        if (nPos >= 0)
                                        {
                                            ProcessRmAesLIB(RmAES.Status.AES_DNEEDIT, TL.CutEFile + "," + lfiles[nPos].fps.ToString());
                                            DnPmt.RmDnCancelBtn.Visibility = Visibility.Hidden;
                                            gcd.tmpCutNFId = 0;
                                            gcd.CurWantPFile = TL.CutEFile;
                                        }
                                    }
                                    else
                                    {
                                        try
                                        {
                                            nPos = lfiles.FindIndex(s => s.AvifName == gcd.DnEdtfName);
                                            // Finds the pending clip's entry by 19 characters and
                                            // its predecessor, as in AES_STP. A name that strips
                                            // to fewer than 19 characters, or an empty list,
                                            // throws and is logged by the catch below.
                                            var tp = rds.AllFile.FindIndex(x => x.Substring(2, 19) == gcd.DnEdtfName.Replace("_", "").Replace("-", "").Substring(0, 19));
                                            var SS1 = rds.AllFile[(tp + rds.AllFile.Count - 1) % rds.AllFile.Count].Insert(4, "-").Insert(7, "-").Insert(10, "_").Insert(13, "-").Insert(16, "-").Insert(19, "_").Insert(24, "-");
                                            var k2 = lfiles.FindIndex(s => s.AvifName == SS1.Substring(2));
                                            // The pending name is cleared only when both clips
                                            // have lfiles entries; otherwise it is kept for a
                                            // later event and the indexes are logged.
                                            if ((nPos >= 0) && (k2 >= 0))
                                            {
                                                gcd.DnEdtfName = null;
                                                OutLog(" <<H<< k1: (" + nPos + "), fps: " + lfiles[nPos].fps + ", resolution: " + lfiles[nPos].Resolution + ", k2: (" + k2 + "), fps: " + lfiles[k2].fps + ", resolution: " + lfiles[k2].Resolution + "  >>H>>");
                                                // Same decision as in AES_SRT. Clips that differ by
                                                // more than 3 fps (for example 25 against 30) or in
                                                // resolution start a new edit at the previous clip.
                                                // If the cut end is that previous clip, the end edit
                                                // is sent instead.
                                                if ((Math.Abs(lfiles[nPos].fps - lfiles[k2].fps) > 3) || (String.Compare(lfiles[nPos].Resolution, lfiles[k2].Resolution) != 0))
                                                {
                                                    if (String.Compare(TL.CutEFile, SS1.Substring(2)) == 0)
                                                    {
                                                        gcd.LastWantDnAvi = null;
                                                        ProcessRmAesLIB(RmAES.Status.AES_DNEEDIT, TL.CutEFile + "," + lfiles[k2].fps);
                                                        gcd.CurWantPFile = TL.CutEFile;
                                                    }
                                                    else
                                                    {
                                                        ProcessRmAesLIB(RmAES.Status.AES_DNSEDIT, lfiles[k2].AvifName + "," + lfiles[k2].fps);
                                                    }
                                                }
                                                else if ((lfiles[k2].fps < 10) && (Math.Abs(lfiles[nPos].fps - lfiles[k2].fps) > 1))
                                                {
                                                    if (String.Compare(TL.CutEFile, SS1.Substring(2)) == 0)
                                                    {
                                                        gcd.DnEdtfName = null;
                                                        gcd.LastWantDnAvi = null;
                                                        ProcessRmAesLIB(RmAES.Status.AES_DNEEDIT, TL.CutEFile + "," + lfiles[k2].fps);
                                                        gcd.CurWantPFile = TL.CutEFile;
                                                    }
                                                    else
                                                    {
                                                        ProcessRmAesLIB(RmAES.Status.AES_DNSEDIT, lfiles[k2].AvifName + "," + lfiles[k2].fps);
                                                    }
                                                }
                                                else
                                                {
                                                    // With matching clips, the choice depends on
                                                    // RmAES.StfName. If it is empty, or the previous
                                                    // clip is more than 1800 seconds later than it, a
                                                    // new edit starts; otherwise the clip continues the
                                                    // current one via AES_DNSTC2.
                                                    if (String.IsNullOrEmpty(RmAES.StfName))
                                                    {
                                                        ProcessRmAesLIB(RmAES.Status.AES_DNSEDIT, SS1.Substring(2) + "," + lfiles[nPos].fps);
                                                    }
                                                    else
                                                    {
                                                        if ((StringToDateTime(SS1.Substring(2, 17)) - StringToDateTime(RmAES.StfName)).TotalSeconds > 1800)
                                                        {
                                                            ProcessRmAesLIB(RmAES.Status.AES_DNSEDIT, SS1.Substring(2) + "," + lfiles[nPos].fps);
                                                        }
                                                        else
                                                        {
                                                            if (String.Compare(TL.CutEFile, SS1.Substring(2)) == 0)
                                                            {
                                                                gcd.LastWantDnAvi = null;
                                                                ProcessRmAesLIB(RmAES.Status.AES_DNEEDIT, TL.CutEFile + "," + lfiles[k2].fps);
                                                                gcd.CurWantPFile = TL.CutEFile;
                                                            }
                                                            else
                                                            {
                                                                ProcessRmAesLIB(RmAES.Status.AES_DNSTC2, SS1.Substring(2) + "," + lfiles[k2].fps);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                OutLog(" <<H<< k1: (" + nPos.ToString() + "), k2: (" + k2.ToString() + ")   SS1: " + SS1 + "  >>H>>");
                                            }
                                        }
                                        catch
                                        {
                                            OutLog(" << H   << k1 ,k2 search error, RmAES.StfName: " + RmAES.StfName + " >>  H   >>");
                                        }
                                    }
                                }
                                else
                                {
                                    // With no pending name, the third such event in a row (cnt.edt
                                    // above 2) restores the name saved in sTmpEdt and resets the
                                    // count. The return skips the stop and progress handling
                                    // below.
                                    cnt.edt++;
                                    if (cnt.edt > 2)
                                    {
                                        cnt.edt = 0;
                                        gcd.DnEdtfName = sTmpEdt;
                                    }
                                    return;
                                }
                                // Finishing the cut start clip, with either extension removed,
                                // stops the timeline.
                                if (String.Compare(Args.info.data.Replace(".avi", "").Replace(".h264", ""), TL.CutSFile) == 0)
                                {
                                    mRp.code = TL.MSG_TL_STOP;
                                    SetCMD(mRp);
                                }
                                // Progress is updated only while the download prompt is open and
                                // its OK button is still hidden.
                                if (DnPmt.RmDnOkayBtn.Visibility == Visibility.Hidden && DnPmt.Visibility==Visibility.Visible)
                                {
                                    // Matches 16 characters of the finished name, with ".avi" and
                                    // separators removed; a name that does not match ends the
                                    // handler here.
                                    int nPos_End = rds.AllFile.FindIndex(x => x.Substring(2, 16) == Args.info.data.Replace("-", "").Replace("_", "").Replace(".avi", "").Substring(0, 16));
                                    if (nPos_End < 0)
                                        return;
                                    gcd.tmpCutNFId = nPos_End;
                                    OutLog("nStartId: " + TL.nStartId + ", nPos: " + nPos_End+ ", nEndID: "+TL.nEndID +", nf: "+rds.AllFile[nPos_End]);
                                    // The range runs downward from nStartId to nEndID, so indexes
                                    // fall as clips finish.
                                    if (nPos_End <= TL.nStartId && nPos_End >= TL.nEndID)
                                    {
                                        if (RotWaitClock != null)
                                        {
                                            RotWaitClock.Stop();
                                            RotWaitClock = null;
                                            cnt.gRotTm = 0;
                                        }
                                        // A finished clip in range cancels any pending wait: the
                                        // rotating clock is stopped and the wait flag cleared.
                                        if ((state & bState.rmWait5MinDnFld) == bState.rmWait5MinDnFld)
                                            state ^= bState.rmWait5MinDnFld;
                                        var str= DnPmt.Txt1.Content.ToString();
                                        // The last 4 characters of the label (such as "50 %") are
                                        // replaced with a new percentage. Example: nStartId 20,
                                        // nEndID 10, nPos_End 15 gives 5 × 100 / 10 = 50, shown as
                                        // "50 %"; a 5 would be padded to "05". Math.Max keeps the
                                        // divisor at least 1 when the range is a single clip.
                                        DnPmt.Txt1.Content = str.Substring(0, str.Length - 4) + ((TL.nStartId - nPos_End) * 100 / Math.Max(1, TL.nStartId - TL.nEndID)).ToString().PadLeft(2, '0') + " %";
                                        OutLog(str);
                                        var str2 = DnPmt.Txt2.Content.ToString();
                                        DnPmt.Txt2.Content = str2.Substring(0, str2.Length - 4) + ((TL.nStartId - nPos_End) * 100 / Math.Max(1, TL.nStartId - TL.nEndID)).ToString().PadLeft(2, '0') + " %";
                                        // The first clip below the start hides the timeline; later
                                        // clips may trigger line requests instead.
                                        if (TL.nStartId - nPos_End == 1)
                                        {
                                            mRp.code = TL.MSG_TL_HIDE;
                                            SetCMD(mRp);
                                        }
                                        else
                                        {
                                            if ((state & bState.inOwRang) == bState.inOwRang)
                                            {
                                                // Inside the range flag, line request "1" is sent 22
                                                // clips after the start on tab 1, and "15" when the
                                                // clip is 3 above the end.
                                                if (TL.nStartId - nPos_End == 22 && RmGv.app.TabId == 1)
                                                    ProcessRmAesLIB(RmAES.Status.AES_DNLINE, "1");
                                                else if (nPos_End - TL.nEndID == 3)
                                                    ProcessRmAesLIB(RmAES.Status.AES_DNLINE, "15");
                                            }
                                        }
                                        // Reaching the end index hides Cancel and resets the cut
                                        // position.
                                        if (nPos_End == TL.nEndID)
                                        {
                                            DnPmt.RmDnCancelBtn.Visibility = Visibility.Hidden;
                                            gcd.tmpCutNFId = 0;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (k1 >= 0)
                            {
                                // lfiles holds structs, so the indexer returns a copy; the
                                // modified copy must be stored back for hfile = 1 to stick.
                                var mTmp = lfiles[k1];
                                mTmp.hfile =1;
                                lfiles[k1] = mTmp;
                                OutLog("    ===>  cbH264End => " + Args.info.data + ".avi ,lfiles.count: "+lfiles.Count);
                                OutLog("    ===>  gcd.LastWantDnAvi => " + gcd.LastWantDnAvi + ".rmWait5MinDnFld: " + ((state & bState.rmWait5MinDnFld) == bState.rmWait5MinDnFld) + ", rmDontDn2Fld: " + ((state & bState.rmDontDn2Fld) == bState.rmDontDn2Fld) + ", rmDn2Fld: " + ((state & bState.rmDn2Fld) == bState.rmDn2Fld));
                                if ((state & bState.rmfirstTime) == bState.rmfirstTime)
                                {
                                    // On the first run, only the wanted clip opens the timeline.
                                    // It opens only with downloads on and on tab 1; otherwise the
                                    // handler returns and the first-time flag stays set.
                                    if (lfiles[k1].AvifName.Contains(gcd.CurWantPFile))
                                    {
                                        if (DownloadBtn.IsChecked == false || RmGv.app.TabId!=1)
                                            return;
                                        if (this.Password.Visibility == Visibility.Visible)
                                            this.Password.Visibility = Visibility.Hidden;
                                        if (DnPmt.Visibility == Visibility.Visible)
                                            DnPmt.Visibility = Visibility.Hidden;
                                        OutLog("    ===>  cbH264End =>  case: bState.rmfirstTime ");
                                        // Setting rmDontDn2Fld here blocks the folder refresh in
                                        // the branch below for the rest of the session unless
                                        // cleared elsewhere.
                                        state |= bState.rmDontDn2Fld;
                                        state ^= bState.rmfirstTime;
                                        mRp.code = TL.MSG_TL_OPENFILE;
                                        if (RmGv.app.TabId == 1)
                                            mRp.cmd = lfiles[k1].AvifName + "," + lfiles[k1].fps + ",99";
                                        else
                                            mRp.cmd = lfiles[k1].AvifName + "," + lfiles[k1].fps + ",1";
                                        SetCMD(mRp);
                                        gcd.v.ffps = lfiles[k1].fps;
                                        // Locates the clip in rds.AllFile by 10 stripped
                                        // characters to place the slider.
                                        var nPos = rds.AllFile.FindIndex(x => x.Substring(2, 10) == lfiles[k1].AvifName.Replace("_", "").Replace("-", "").Substring(0, 10));
                                        if (nPos >= 0)
                                        {
                                            this.Dispatcher.BeginInvoke((Action)(()=>{
                                                // Only SetCursorPos depends on ClipStartBtn;
                                                // PlayStartIndex and strPlaySIdxFN are set in all
                                                // cases.
                                                if (ClipStartBtn.IsChecked == true) Slide.SetCursorPos(nPos, 0); gcd.v.PlayStartIndex = nPos;
                                                gcd.strPlaySIdxFN = rds.AllFile[nPos].Substring(2);
                                            }),null);
                                        }
                                    }
                                    else
                                    {
                                        OutLog("    ===>  cbH264End =>  lfiles fName not found  CurWantPFile: " + gcd.CurWantPFile + " --- lfiles.count: " + lfiles.Count);
                                        if (lfiles.Count > 0)
                                        {
                                            foreach (var item in lfiles)
                                            {
                                                OutLog("AvifName: " + item.AvifName + ", hfile: " + item.hfile );
                                            }
                                        }
                                        // When the wanted clip is not in lfiles, LastWantDnAvi is
                                        // emptied first, so this extraction request is made once
                                        // per wanted clip. The request uses the dashed name of the
                                        // entry matching 12 characters of CurWantPFile.
                                        if (!String.IsNullOrEmpty(gcd.LastWantDnAvi))
                                        {
                                            gcd.LastWantDnAvi = "";
                                            if (!String.IsNullOrEmpty(gcd.CurWantPFile)) {
                                                int nPos = rds.AllFile.FindIndex(x => x.Substring(2, 12) == gcd.CurWantPFile.Replace("_", "").Replace("-", "").Substring(0, 12));
                                                if (nPos >= 0)
                                                {
                                                    var DnAvifName = rds.AllFile[nPos].Insert(4, "-").Insert(7, "-").Insert(10, "_").Insert(13, "-").Insert(16, "-").Insert(19, "_").Insert(24, "-");
                                                    OutLog("DnAvifName: " + DnAvifName);
                                                    ProcessFtpLIB(FTP.Status.EXT, DnAvifName);
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // A folder refresh needs all of these: a wanted clip, the wait
                                    // flag, tab 1, rmDontDn2Fld clear, more than 4 decoded clips
                                    // and no refresh already running.
                                    if (!String.IsNullOrEmpty(gcd.LastWantDnAvi) && (state & bState.rmWait5MinDnFld) == bState.rmWait5MinDnFld && RmGv.app.TabId==1 && (state & bState.rmDontDn2Fld) != bState.rmDontDn2Fld && lfiles.Count > 4 && (state & bState.rmDn2Fld) != bState.rmDn2Fld)
                                    {
                                        state ^= bState.rmWait5MinDnFld;
                                        // The slider is marked as renewing before the FTP request,
                                        // and rmDn2Fld is set before it so a second refresh is not
                                        // started.
                                        Slide.state |= RmSlider.rState.ReNewFldING;
                                        mRe.code = 184814336;
                                        mRe.cmd = "3";
                                        SetMSG(mRe);
                                        if (RotWaitClock != null)
                                        {
                                            RotWaitClock.Stop();
                                            RotWaitClock = null;
                                        }
                                        var tmp = new RMPB_INFO();
                                        tmp.code = PrilaVia.State.DOWNLOADING_END;
                                        tmp.data = "2";
                                        cbDataOut?.Invoke(null, new MainPageEventArgs { rpbInfo = tmp });
                                        if (rds.AllFile.Count > 0)
                                            gcd.aFile0 = rds.AllFile[0];
                                        state |= bState.rmDn2Fld;
                                        ProcessFtpLIB(FTP.Status.DOWN, RmGv.ip);
                                    }
                                    else
                                    {
                                        // Waiting for the next .h264 file: polls up to 220 times,
                                        // 16 ms apart (about 3.5 seconds). This runs on the
                                        // dispatcher thread, so the UI does not respond meanwhile.
                                        // The file is opened with suffix 9 whether or not it
                                        // appeared.
                                        if ((state & bState.rmWaitNxtH264) == bState.rmWaitNxtH264)
                                        {
                                            for (byte i = 0; i < 220; i++)
                                            {
                                                if (File.Exists(RmGv.Path.AppData + @"\AVI\" + lfiles[k1].AvifName + ".h264"))
                                                { break; }
                                                Thread.Sleep(16);
                                            }
                                            mRp.code = TL.MSG_TL_OPENFILE;
                                            mRp.cmd = lfiles[k1].AvifName + "," + lfiles[k1].fps + ",9";
                                            SetCMD(mRp);
                                            gcd.v.ffps = lfiles[k1].fps;
                                            gcd.CurWantPFile = lfiles[k1].AvifName;
                                            state ^= bState.rmWaitNxtH264;
                                            var nPos = rds.AllFile.FindIndex(x => x.Substring(2, 10) == lfiles[k1].AvifName.Replace("_", "").Replace("-", "").Substring(0, 10));
                                            if (nPos >= 0)
                                            {
                                                this.Dispatcher.BeginInvoke((Action)(() =>
                                                {
                                                    if (ClipStartBtn.IsChecked == true) Slide.SetCursorPos(nPos, 0);
                                                    // A start index past the end is clamped to the last
                                                    // entry: with 50 entries, 52 becomes 49, and its
                                                    // file name is refreshed before the track is drawn.
                                                    if (gcd.v.PlayStartIndex >= rds.AllFile.Count)
                                                    {
                                                        gcd.v.PlayStartIndex = rds.AllFile.Count - 1;
                                                        gcd.strPlaySIdxFN = rds.AllFile[gcd.v.PlayStartIndex].Substring(2);
                                                        Slide.SetCursorTrack(gcd.v.PlayStartIndex, nPos);
                                                    }
                                                    else
                                                    {
                                                        Slide.SetCursorTrack(gcd.v.PlayStartIndex, nPos);
                                                    }
                                                }), null);
                                            }
                                        }
                                    }
                                }
                            }

                        }

                    }), null);
                }
                else if (Args.info.code == RmAES.Status.AES_CNN)
                {
                    if (String.IsNullOrEmpty(Args.info.data))
                        return;
                    // Same lookup and predecessor rule as AES_STP, but CurWantPFile is set at once
                    // on the event thread and regardless of the first-time flag.
                    int nPos = rds.AllFile.FindIndex(x => x.Substring(2, 10) == Args.info.data.Replace("_", "").Replace("-", "").Substring(0, 10));
                    if (nPos < 0)
                        return;
                    var SS1 = rds.AllFile[(nPos + rds.AllFile.Count - 1) % rds.AllFile.Count].Insert(4, "-").Insert(7, "-").Insert(10, "_").Insert(13, "-").Insert(16, "-").Insert(19, "_").Insert(24, "-");
                    gcd.CurWantPFile = SS1.Substring(2);
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        if (DownloadBtn.IsChecked == true)
                            gcd.LastWantDnAvi = SS1;
                    }), null);
                }
                else if (Args.info.code == RmAES.Status.AES_DNE)
                {
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        // The data is a comma list: name, frame rate and, optionally, a third
                        // field compared with CurWantPFile. A third field containing "&" skips the
                        // completion block.
                        string[] words = Args.info.data.Split(Separate.comma, StringSplitOptions.RemoveEmptyEntries);
                        if (words.Length > 2)
                        {
                            if (!words[2].Contains("&"))
                            {
                                if (DnPmt.Visibility == Visibility.Visible)
                                {
                                    var str = DnPmt.Txt1.Content.ToString();
                                    // The last 5 characters of each label are replaced with "
                                    // 100%", unlike the 4 characters used for partial progress.
                                    DnPmt.Txt1.Content = str.Substring(0, str.Length - 5) + " 100%";
                                    var str2 = DnPmt.Txt2.Content.ToString();
                                    DnPmt.Txt2.Content = str2.Substring(0, str2.Length - 5) + " 100%";
                                    {
                                        gcd.CurWantPFile = TL.CutEFile;
                                        // Leaving the range reports DOWNLOADING_END with "1" and
                                        // sends the SetCMD text; otherwise the wait state is
                                        // cleared and a folder refresh starts unless one is
                                        // already flagged.
                                        if ((state & bState.inOwRang) == bState.inOwRang)
                                        {
                                            state ^= bState.inOwRang;
                                            var tmp = new RMPB_INFO();
                                            tmp.code = PrilaVia.State.DOWNLOADING_END;
                                            tmp.data = "1";
                                            cbDataOut?.Invoke(null, new MainPageEventArgs { rpbInfo = tmp });
                                            state |= bState.rmS016Dn2Fld;
                                            mRe.code = Win.MSG_LIVE_TLSETCMD;
                                            mRe.cmd = "Talnono_SetCMD:01:6:1\0";
                                            SetMSG(mRe);
                                        }
                                        else
                                        {
                                            if ((state & bState.rmWait5MinDnFld) == bState.rmWait5MinDnFld)
                                                state ^= bState.rmWait5MinDnFld;
                                            if (RotWaitClock != null)
                                            {
                                                RotWaitClock.Stop();
                                                RotWaitClock = null;
                                                cnt.gRotTm = 0;
                                            }
                                            if ((state & bState.rmDn2Fld) != bState.rmDn2Fld && (state & bState.rmS016Dn2Fld) != bState.rmS016Dn2Fld)
                                            {
                                                if (rds.AllFile.Count > 0)
                                                {
                                                    if (!String.IsNullOrEmpty(gcd.aFile0))
                                                    {
                                                        // String.Compare here is culture-sensitive; aFile0
                                                        // takes the current first entry when it sorts at or
                                                        // after the stored value.
                                                        if (String.Compare(gcd.aFile0, rds.AllFile[0]) <=0)
                                                            gcd.aFile0 = rds.AllFile[0];
                                                    }
                                                    else
                                                        gcd.aFile0 = rds.AllFile[0];
                                                }
                                                Slide.state |= RmSlider.rState.ReNewFldING;
                                                state |= bState.rmDn2Fld;
                                                ProcessFtpLIB(FTP.Status.DOWN, RmGv.ip);
                                            }
                                        }
                                    }
                                }
                                // These run for every such completion, even with the prompt
                                // hidden. The cut end becomes the new cut start and the end
                                // markers are reset to "" and -1.
                                DnPmt.RmDnCancelBtn.Visibility = Visibility.Hidden;
                                DnPmt.RmDnOkayBtn.Visibility = Visibility.Visible;
                                if (!String.IsNullOrEmpty(TL.CutEFile))
                                    gcd.CurWantPFile = TL.CutSFile = gcd.tmpCutSF = TL.CutEFile;
                                TL.CutEFile = "";
                                if (Slide.CutE >= 0)
                                    Slide.CutS = Slide.CutE;
                                Slide.CutE = -1;
                            }
                        }
                        // A frame rate of "-1" means no conversion is queued.
                        if (words.Length > 1)
                            if (words[1] == "-1")
                                return;

                        // Both fields are placed inside the command line below, so each must be a
                        // single plain file-name segment.
                        if (words.Length < 2 || !IsPlainCommandArg(words[0]) || !IsPlainCommandArg(words[1]))
                        {
                            OutLog("Args.info.data: " + Args.info.data);
                            return;
                        }

                        // A queued command that already contains this name blocks a duplicate.
                        if (gcd.lsCmd.Count>0 && words.Length != 0)
                        {
                            if (gcd.lsCmd.FindIndex(ux => ux.Contains(words[0]))> -1)
                            {
                                OutLog("Args.info.data: " + Args.info.data);
                                return;
                            }
                        }

                        string Commandline;
                        if (RmGv.Path.SubFolder != null && RmGv.Path.SubFolder != "")
                        {
                            if (!Directory.Exists(RmGv.Path.VideoSave + "\\" + RmGv.Path.SubFolder))
                                Directory.CreateDirectory(RmGv.Path.VideoSave + "\\" + RmGv.Path.SubFolder);
                            // ffmpeg copies the raw .h264 from AppData\rmpb into an .avi there at
                            // the given rate (-vcodec copy, -an drops audio, -y overwrites). The
                            // text after ";" is the final destination inside VideoSave, with
                            // SubFolder when one is set. Only the part before ";" is ever written
                            // to the process stream.
                            Commandline = string.Format("ffmpeg.exe -threads 3 -r \"{0}.00\" -i \"{1}\\rmpb\\{2}.h264\" -vcodec copy -an -y \"{3}\\rmpb\\{4}.avi\";{5}\\{6}\\{7}.avi", words[1], RmGv.Path.AppData, words[0], RmGv.Path.AppData, words[0], RmGv.Path.VideoSave, RmGv.Path.SubFolder, words[0]);
                        }
                        else
                        {
                            if (!Directory.Exists(RmGv.Path.VideoSave))
                                Directory.CreateDirectory(RmGv.Path.VideoSave);
                            Commandline = string.Format("ffmpeg.exe -threads 3 -r \"{0}.00\" -i \"{1}\\rmpb\\{2}.h264\" -vcodec copy -an -y \"{3}\\rmpb\\{4}.avi\";{5}\\{6}.avi", words[1], RmGv.Path.AppData, words[0], RmGv.Path.AppData, words[0], RmGv.Path.VideoSave, words[0]);
                        }
                        OutLog("  ===\"RmGv.Path.SubFolder: " + RmGv.Path.SubFolder +" - words[0]: " + words[0] + " - words[1]: " + words[1] + " - words[2]: "+(words.Length > 2 ? words[2] : "") +"\" ===  ");
                        OutLog("  ===\"gcd.CurWantPFile: " + gcd.CurWantPFile + "\" ===  ");
                        gcd.lsCmd.Add(Commandline + "\r\n");
                        // The first queued command is written only for the wanted clip, when no
                        // ffmpeg run is flagged and StfName is empty. Setting ffmgProc then keeps
                        // later events from writing another while it runs.
                        if (words.Length > 2 && String.Compare(gcd.CurWantPFile, words[2]) == 0 && !((state & bState.ffmgProc) == bState.ffmgProc))
                        {
                            ProcessRmAesLIB(RmAES.Status.AES_DNEEDIT, "15");
                            if (gcd.lsCmd.Count > 0 && String.IsNullOrEmpty(RmAES.StfName))
                            {
                                state |= bState.ffmgProc;
                                string[] words1 = gcd.lsCmd[0].Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                                gcd.sw.Write(words1[0] + " \r\n");
                                gcd.sw.Flush();
                            }
                        }
                    }), null);
                }
                else if (Args.info.code == RmAES.Status.AES_SRT && !((state & bState.rmUiDnEnd) == bState.rmUiDnEnd))
                {
                    if (String.IsNullOrEmpty(Args.info.data))
                        return;
                    // Matches 19 stripped characters; k1 is this clip in lfiles and k2 its
                    // predecessor from rds.AllFile.
                    int nPos = rds.AllFile.FindIndex(x => x.Substring(2, 19) == Args.info.data.Replace("_", "").Replace("-", "").Substring(0, 19));
                    OutLog(Args.info.code.ToString()+"   (" + Args.info.data+") i: "+nPos);
                    if (nPos < 0)
                        return;
                    var k1 = lfiles.FindIndex(s => s.AvifName == Args.info.data);
                    var SS1 = rds.AllFile[(nPos + rds.AllFile.Count - 1) % rds.AllFile.Count].Insert(4, "-").Insert(7, "-").Insert(10, "_").Insert(13, "-").Insert(16, "-").Insert(19, "_").Insert(24, "-");

                    var k2 = lfiles.FindIndex(s => s.AvifName == SS1.Substring(2));
                    // When this clip is the cut end itself, nothing is pending.
                    if (String.Compare(Args.info.data, TL.CutEFile) == 0)
                        gcd.DnEdtfName = null;
                    else if (String.Compare(Args.info.data, TL.CutEFile) != 0)
                    {
                        // When the predecessor is the cut end, the end edit is sent at once if its
                        // metadata is known. In either case the name is saved in DnEdtfName and
                        // sTmpEdt so AES_END can resume it.
                        if (String.Compare(SS1.Substring(2), TL.CutEFile) == 0)
                        {
                            if (k2 >= 0)
                            {
                                OutLog("k1: (" + k1 + ") ,k2: (" + k2 + ") SS1==CutEFile(End) ");
                                ProcessRmAesLIB(RmAES.Status.AES_DNEEDIT, TL.CutEFile + "," + lfiles[k2].fps);
                                gcd.DnEdtfName = Args.info.data;
                                sTmpEdt = Args.info.data;
                                cnt.edt = 0;
                            }
                            else
                            {
                                OutLog("k2 < 0, cbEndEdit264 not send DnEdEdit264 to ProcessRmAesLIB func.");
                                gcd.DnEdtfName = Args.info.data;
                                sTmpEdt = Args.info.data;
                                cnt.edt = 0;
                            }
                        }
                        else if ((k1 >= 0) && (k2 >= 0))
                        {
                            cnt.edt = 0;
                            OutLog(" <<cbEdit<< k1: (" + k1 + "), fps: " +lfiles[k1].fps + ", resolution: " + lfiles[k1].Resolution + ", k2: (" + k2 + "), fps: " +lfiles[k2].fps + ", resolution: " + lfiles[k2].Resolution + "  >>cbEdit>>");
                            // Same fps, resolution and 1800-second rules as the pending path in
                            // AES_END, applied as soon as both clips are known.
                            if ((Math.Abs(lfiles[k1].fps - lfiles[k2].fps) > 3) || (String.Compare(lfiles[k1].Resolution,lfiles[k2].Resolution) != 0))
                            {
                                ProcessRmAesLIB(RmAES.Status.AES_DNSEDIT, lfiles[k2].AvifName + "," + lfiles[k2].fps);
                            }
                            else if ((lfiles[k2].fps < 10) && (Math.Abs(lfiles[k1].fps - lfiles[k2].fps) > 1))
                            {
                                ProcessRmAesLIB(RmAES.Status.AES_DNSEDIT, lfiles[k2].AvifName + "," + lfiles[k2].fps);
                            }
                            else
                            {
                                if (String.IsNullOrEmpty(RmAES.StfName))
                                {
                                    ProcessRmAesLIB(RmAES.Status.AES_DNSEDIT, SS1.Substring(2) + "," + lfiles[k1].fps);
                                }
                                else
                                {
                                    if ((StringToDateTime(SS1.Substring(2, 17)) - StringToDateTime(RmAES.StfName)).TotalSeconds > 1800)
                                    {
                                        ProcessRmAesLIB(RmAES.Status.AES_DNSEDIT, SS1.Substring(2) + "," + lfiles[k1].fps);
                                    }
                                    else
                                    {
                                        ProcessRmAesLIB(RmAES.Status.AES_DNSTC2, SS1.Substring(2) + "," + lfiles[k2].fps);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With either clip still missing from lfiles, the decision is deferred
                            // to AES_END through DnEdtfName.
                            OutLog("k1: (" + k1.ToString() + ") ,k2: (" + k2.ToString() + ") gcd.DnEdtfName: " + Args.info.data);
                            gcd.DnEdtfName = Args.info.data;
                            sTmpEdt = Args.info.data;
                            cnt.edt = 0;
                        }
                    }
                    // Starting the cut start clip stops the timeline, but only when downloads are
                    // off.
                    if (String.Compare(Args.info.data, TL.CutSFile) == 0)
                    {
                        this.Dispatcher.BeginInvoke((Action)(()=>{
                            if (DownloadBtn.IsChecked == false)
                            {
                                cnt.edt = 0;
                                mRp.code = TL.MSG_TL_STOP;
                                SetCMD(mRp);
                            }
                        }), null);
                    }
                }
                else if (Args.info.code == RmAES.Status.AES_TKF)
                {
                    // Clears the password-pending flag and forwards the current file name to
                    // listeners as CUR_DN_AVIFILENAME.
                    if ((state & bState.rmDnPwdEvt) == bState.rmDnPwdEvt)
                        state ^= bState.rmDnPwdEvt;
                    var tmp = new RMPB_INFO();
                    tmp.code = PrilaVia.State.CUR_DN_AVIFILENAME;
                    tmp.data = Args.info.data;
                    cbDataOut?.Invoke(null, new MainPageEventArgs { rpbInfo = tmp });
                }
        }

        /// <summary>
        /// Accepts a non-empty string with no character from Path.GetInvalidFileNameChars and no
        /// '%'. The AES_DNE branch uses it before placing its values into the ffmpeg command line.
        /// </summary>
        private static bool IsPlainCommandArg(string s)
        {
            return !String.IsNullOrEmpty(s) && s.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && s.IndexOf('%') < 0;
        }
    }
}
