/*
 * Defines the nested data types and unmanaged callback delegates for the Main control, plus two
 * passes that act on the recording list in rds.AllFile. RootListPass.RunUnsorted removes entries
 * cut off by time gaps and trims the list when the card is low or a bar update is flagged. It then
 * resets the clip range if its start entry is gone and restarts the playback position and the
 * auto-play, scale and rotation timers. NextClipFetch.Run decides whether to download the next
 * file at once, download a clip boundary instead, or hold the request in gcd.LastWantDnAvi. Both
 * passes share state through the page's bState flags, its gcd CoreData and the static TL cut names
 * and indices, and they clear each one-shot flag they consume.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using Microsoft.WindowsAPICodePack.Taskbar;
using PrilaVia;
using GarbeLix;

namespace UiRemote
{
    public partial class Main : UserControl
    {
        /// <summary>
        /// Card capacity figures. RunUnsorted compares avialable_size with 20 to force a trim, and
        /// totalsapce with 20000 to choose how many entries the trim drops.
        /// </summary>
        protected internal struct StSdCard
        {
            public uint avialable_size;
            public uint totalsapce;
            public byte rec_mode;
        };

        /// <summary>
        /// Shared playback and download state, kept by the page as gcd. Because this is a struct,
        /// fields must be changed through the owning field, as in page.gcd.aFile0 = ...; a change
        /// made to a local copy is lost.
        /// </summary>
        protected internal struct CoreData
        {
            public VideoData v;
            public IntPtr hRmPlaySDK;
            /// <summary>
            /// Passed to WaitForSingleObject in NextClipFetch.Run, so it holds a waitable handle.
            /// </summary>
            public IntPtr hLiEvt;
            public IntPtr hRmEvt;
            public IntPtr hRunEvt;
            /// <summary>
            /// Holds a name separated by dashes and underscores. Lookups strip '-' and '_' and
            /// compare its first 16 (or 14) characters with a list entry from index 2, so it needs
            /// at least that many characters after stripping.
            /// </summary>
            public string CurWantPFile;
            public string tmpCurWantPF;
            public int tmpCutNFId;
            public string tmpCutSF;
            public string tmpCutEF;
            /// <summary>
            /// A list entry without its two-character prefix. RunUnsorted rebuilds v.PlayStartIndex
            /// from its first 16 characters.
            /// </summary>
            public string strPlaySIdxFN;
            public string strSnapDate;
            /// <summary>
            /// A download held for later. Each place that fetches it sets it back to null, and
            /// NextClipFetch drops it when an end cut is set.
            /// </summary>
            public string LastWantDnAvi;
            public string LastWantDnLst;
            public string DnEdtfName;
            /// <summary>
            /// When non-empty, RunUnsorted expects this exact name in the list; otherwise it
            /// requests a reload and stops. The pass empties the field afterwards.
            /// </summary>
            public string aFile0;
            public string LckAvi;
            public string tmpRotSub;
            public int lastAviTick;
            public int RotMonitorCnt;
            public List<string> lSublst;
            /// <summary>
            /// Queued command lines. NextClipFetch splits the first one on ';' and writes only its
            /// first piece to sw.
            /// </summary>
            public List<string> lsCmd;
            public System.Threading.Thread hCmdProc;
            public System.IO.StreamWriter sw;
        };

        protected internal struct VideoData
        {
            /// <summary>
            /// Index into rds.AllFile of the play start. RunUnsorted sets it to the last entry when
            /// the stored name is not found.
            /// </summary>
            public int PlayStartIndex;
            public double ffps;
        };

        protected internal struct tCount
        {
            public ushort gRotTm;
            public byte gEvtFal;
            public byte ffprc;
            public byte edt;
            public byte rlsIssue;
        };

        /// <summary>
        /// StdCall matches the convention the native side calls with. Native code can call an
        /// instance only while a managed reference keeps that delegate from being collected.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        protected internal delegate void LiEvtCB(IntPtr p);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        protected internal delegate void RmEvtCB(IntPtr p);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        protected internal delegate void RmpbLivSDK(PrilaVia.LiMSG m);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        protected internal delegate void cbMSG(RmMSG m);

        private sealed partial class RootListPass
        {
            /// <summary>
            /// Works on the page's file list, whose entries are a two-character prefix, then a
            /// yyMMddHHmmss timestamp, then more characters. The order of steps matters. Gap
            /// pruning comes before the trim, the trim before the clip check, and the slider is
            /// rebuilt only after all removals, so every index passed to SetCursorPos refers to the
            /// final list.
            /// </summary>
            internal void RunUnsorted()
            {
                string fileName;
                int delIdx;
                // A list of zero or one entries skips both the aFile0 check and the gap scan,
                // because neither has a pair to compare.
                if (this.pageRef.page.rds.AllFile.Count > 1)
                {
                    Main.OutLog(" >>>>>>>>>> root.lst aFile.Count: " + this.pageRef.page.rds.AllFile.Count.ToString() + ", sf: " + this.pageRef.page.rds.AllFile[this.pageRef.page.rds.AllFile.Count - 1].Substring(2) + ", ef: " + this.pageRef.page.rds.AllFile[0].Substring(2));
                    if (!string.IsNullOrEmpty(this.pageRef.page.gcd.aFile0))
                    {
                        // The predicate is built once and cached on pageRef. It reads gcd.aFile0
                        // each time it runs, so later values of that field still apply.
                        if (this.pageRef.isFile0 == null)
                            this.pageRef.isFile0 = w => w == this.pageRef.page.gcd.aFile0;
                        // A missing aFile0 means the list lacks the expected file. The pass
                        // reports list state "2" and puts back oldRtLst when it has entries. It
                        // then flags rmClrAFiles and rmDn2Fld, asks FTP to fetch again and returns
                        // before any pruning or timer work.
                        if (this.pageRef.page.rds.AllFile.FindIndex(this.pageRef.isFile0) < 0)
                        {
                            Main.OutLog(" <<<<  ~ gcd.aFile0: " + this.pageRef.page.gcd.aFile0 + " isn't found ~  >>>>");
                            PrilaVia.RMPB_INFO rmpb_info = new PrilaVia.RMPB_INFO();
                            rmpb_info.code = PrilaVia.State._rm_GET_FILELIST;
                            rmpb_info.data = "2";
                            this.pageRef.page.cbDataOut(null, new PrilaVia.MainPageEventArgs { rpbInfo = rmpb_info });
                            if (this.pageRef.page.oldRtLst.Count > 0)
                            {
                                this.pageRef.page.rds.AllFile.Clear();
                                this.pageRef.page.rds.AllFile = this.pageRef.page.oldRtLst;
                                this.pageRef.page.state = this.pageRef.page.state | bState.rmClrAFiles;
                            }
                            this.pageRef.page.state = this.pageRef.page.state | bState.rmDn2Fld;
                            this.pageRef.page.ProcessFtpLIB(FTP.Status._ux_DnFile, this.pageRef.page.RmGv.ip);
                            return;
                        }
                    }
                    // pos always holds the index of the entry being compared, and prevFile the
                    // entry just before it. gapPos is the pos of the last gap found, or -1 before
                    // the first one.
                    string prevFile = null;
                    int pos = 0;
                    int gapPos = -1;
                    foreach (string a_file in this.pageRef.page.rds.AllFile)
                    {
                        if (string.IsNullOrEmpty(prevFile))
                        {
                            prevFile = a_file;
                            ++pos;
                        }
                        else
                        {
                            // ParseExact throws FormatException if characters 2 to 13 are not a
                            // valid yyMMddHHmmss time. This branch fires when the current entry is
                            // more than 11 minutes older than the one before it, so timestamps are
                            // expected to fall along the list.
                            if ((DateTime.ParseExact(prevFile.Substring(2, 12), "yyMMddHHmmss", CultureInfo.CurrentCulture) - DateTime.ParseExact(a_file.Substring(2, 12), "yyMMddHHmmss", CultureInfo.CurrentCulture)).TotalMinutes > 11.0)
                            {
                                // Queues entries left stranded by gaps. For example, with gaps
                                // found at pos 2 and then at pos 3, gapPos + 1 == pos, so entry 2
                                // stands alone between them and is queued. A gap just before the
                                // last entry queues the last entry, and a gap at pos 1 or 2 queues
                                // the one or two newest entries.
                                if (gapPos >= 0 && gapPos + 1 == pos)
                                    this.DelmyLst.Add(this.pageRef.page.rds.AllFile[gapPos]);
                                else if (this.pageRef.page.rds.AllFile.Count - 1 == pos)
                                    this.DelmyLst.Add(this.pageRef.page.rds.AllFile[pos]);
                                else if (this.pageRef.page.rds.AllFile.Count - 2 == pos)
                                {
                                    // A gap before the second-to-last entry queues both final
                                    // entries; with 6 entries, a gap at pos 4 queues entries 4 and
                                    // 5. prevFile and pos are set by hand, and continue skips the
                                    // gapPos update below.
                                    this.DelmyLst.Add(this.pageRef.page.rds.AllFile[pos]);
                                    int index = pos + 1;
                                    this.DelmyLst.Add(this.pageRef.page.rds.AllFile[index]);
                                    prevFile = this.pageRef.page.rds.AllFile[index];
                                    pos = index + 1;
                                    continue;
                                }
                                else if (pos == 1)
                                    this.DelmyLst.Add(this.pageRef.page.rds.AllFile[0]);
                                else if (pos == 2)
                                {
                                    this.DelmyLst.Add(this.pageRef.page.rds.AllFile[0]);
                                    this.DelmyLst.Add(this.pageRef.page.rds.AllFile[1]);
                                }
                                // Recorded so that the next gap can tell how many entries lie
                                // between the two.
                                gapPos = pos;
                            }
                            else if ((DateTime.ParseExact(a_file.Substring(2, 12), "yyMMddHHmmss", CultureInfo.CurrentCulture) - DateTime.ParseExact(prevFile.Substring(2, 12), "yyMMddHHmmss", CultureInfo.CurrentCulture)).TotalMinutes > 240.0)
                            {
                                // This branch fires when the current entry is more than 240
                                // minutes newer than the one before it. A run of one, two or three
                                // entries since the previous gap is queued: gapPos 5 with pos 8
                                // queues entries 5, 6 and 7. The Count checks guard the extra
                                // indices.
                                if (gapPos >= 0 && gapPos + 1 == pos)
                                    this.DelmyLst.Add(this.pageRef.page.rds.AllFile[gapPos]);
                                else if (gapPos >= 0 && gapPos + 2 == pos)
                                {
                                    this.DelmyLst.Add(this.pageRef.page.rds.AllFile[gapPos]);
                                    if (this.pageRef.page.rds.AllFile.Count > gapPos + 1)
                                        this.DelmyLst.Add(this.pageRef.page.rds.AllFile[gapPos + 1]);
                                }
                                else if (gapPos >= 0 && gapPos + 3 == pos)
                                {
                                    this.DelmyLst.Add(this.pageRef.page.rds.AllFile[gapPos]);
                                    if (this.pageRef.page.rds.AllFile.Count > gapPos + 1)
                                        this.DelmyLst.Add(this.pageRef.page.rds.AllFile[gapPos + 1]);
                                    if (this.pageRef.page.rds.AllFile.Count > gapPos + 2)
                                        this.DelmyLst.Add(this.pageRef.page.rds.AllFile[gapPos + 2]);
                                }
                                else if (this.pageRef.page.rds.AllFile.Count - 1 == pos)
                                    this.DelmyLst.Add(this.pageRef.page.rds.AllFile[pos]);
                                else if (pos == 1)
                                    this.DelmyLst.Add(this.pageRef.page.rds.AllFile[0]);
                                gapPos = pos;
                            }
                            // Reached after every non-gap comparison and after either gap branch,
                            // so pos keeps matching the index of a_file.
                            ++pos;
                            prevFile = a_file;
                        }
                    }
                }
                // Removal waits until the scan ends because AllFile was being enumerated above.
                // Each queued name removes at most one matching entry, and a name no longer
                // present is skipped.
                if (this.DelmyLst.Count > 0)
                {
                    foreach (string s4 in this.DelmyLst)
                    {
                        delIdx = this.pageRef.page.rds.AllFile.FindIndex(x4 => x4 == s4);
                        if (delIdx >= 0)
                            this.pageRef.page.rds.AllFile.RemoveAt(delIdx);
                    }
                    this.DelmyLst.Clear();
                }
                bool? isChecked;
                int wantIdx;
                // The trim runs only in rmOwMode with the download button checked. It also needs
                // either a pending bar update or an available size of 20 or less on the card.
                if (((this.pageRef.page.state & bState.rmSBarUpdate) == bState.rmSBarUpdate || this.pageRef.page.card.avialable_size <= 20U) && (this.pageRef.page.state & bState.rmOwMode) == bState.rmOwMode && this.pageRef.page.DownloadBtn.IsChecked.GetValueOrDefault())
                {
                    // XOR toggles the bit, so it is applied only after the bit is confirmed set;
                    // without the guard it would set the flag instead of clearing it.
                    if ((this.pageRef.page.state & bState.rmSBarUpdate) == bState.rmSBarUpdate)
                        this.pageRef.page.state = this.pageRef.page.state ^ bState.rmSBarUpdate;
                    // Every entry from trimIdx to the end is removed, which drops the oldest 234
                    // entries on a card larger than 20000, otherwise the oldest 58. For example,
                    // 300 entries on a large card leave 66. A shorter list keeps its newest entry.
                    int trimIdx = Math.Max(1, this.pageRef.page.card.totalsapce > 20000U ? this.pageRef.page.rds.AllFile.Count - 234 : this.pageRef.page.rds.AllFile.Count - 58);
                    // Removing at the same index shifts the next entry into that slot, so the loop
                    // runs until Count equals trimIdx.
                    while (trimIdx < this.pageRef.page.rds.AllFile.Count)
                        this.pageRef.page.rds.AllFile.RemoveAt(trimIdx);
                    byte cutReset = 0;
                    bool? clipStart = this.pageRef.page.ClipStartBtn.IsChecked;
                    // IsChecked is nullable. Only an explicit false enters, and a null state skips
                    // the block just as true does.
                    if (clipStart == false)
                    {
                        // Finds the cut start by stripping '-', '_' and ".avi" from TL.CutSFile
                        // and comparing its first 16 characters with entry characters 2 to 17. The
                        // stripped name must keep at least 16 characters, or Substring throws.
                        int cutSIdx = this.pageRef.page.rds.AllFile.FindIndex(a1 => a1.Substring(2, 16) == TL.CutSFile.Replace("-", "").Replace("_", "").Replace(".avi", "").Substring(0, 16));
                        // With the cut start no longer listed, the clip range is dropped. All
                        // three buttons are checked, the native side is told through _lx_Rep_mj,
                        // and both slider cut indices become -1.
                        if (cutSIdx < 0)
                        {
                            cutReset = 1;
                            this.pageRef.page.DownloadBtn.IsChecked = true;
                            this.pageRef.page.ClipEndBtn.IsChecked = true;
                            this.pageRef.page.ClipStartBtn.IsChecked = true;
                            this.pageRef.page.ProcessRmAesLIB(RmAES.Status._lx_Rep_mj, "");
                            this.pageRef.page.Slide.CutS = -1;
                            this.pageRef.page.Slide.CutE = -1;
                            // The end cut, if still listed, becomes the new start and play
                            // position; otherwise the last entry in the list is used.
                            if (!string.IsNullOrEmpty(TL.CutEFile))
                            {
                                int index = this.pageRef.page.rds.AllFile.FindIndex(a1 => a1.Substring(2, 16) == TL.CutEFile.Replace("-", "").Replace("_", "").Replace(".avi", "").Substring(0, 16));
                                if (index >= 0)
                                {
                                    this.pageRef.page.gcd.tmpCutSF = fileName = TL.CutEFile;
                                    TL.CutSFile = fileName;
                                    this.pageRef.page.gcd.CurWantPFile = fileName;
                                    this.pageRef.page.gcd.strPlaySIdxFN = this.pageRef.page.rds.AllFile[index].Substring(2);
                                    this.pageRef.page.Slide.SetCursorPos(index, 0);
                                }
                                else
                                {
                                    // The Insert positions count characters already inserted, so
                                    // an entry PPyyMMddHHmmssabcd... becomes
                                    // PPyy-MM-dd_HH-mm-ss_abcd-..., and Substring(2) then drops
                                    // the prefix. The entry needs at least 18 characters for the
                                    // final Insert at 24.
                                    string dashName = this.pageRef.page.rds.AllFile[this.pageRef.page.rds.AllFile.Count - 1].Insert(4, "-").Insert(7, "-").Insert(10, "_").Insert(13, "-").Insert(16, "-").Insert(19, "_").Insert(24, "-");
                                    this.pageRef.page.gcd.strPlaySIdxFN = this.pageRef.page.rds.AllFile[this.pageRef.page.rds.AllFile.Count - 1].Substring(2);
                                    this.pageRef.page.gcd.tmpCutSF = fileName = dashName.Substring(2);
                                    TL.CutSFile = fileName;
                                    this.pageRef.page.gcd.CurWantPFile = fileName;
                                    int endIdx = this.pageRef.page.rds.AllFile.FindIndex(a1 => a1.Substring(2, 16) == TL.CutEFile.Replace("-", "").Replace("_", "").Replace(".avi", "").Substring(0, 16));
                                    this.pageRef.page.Slide.SetCursorPos(endIdx, 0);
                                }
                            }
                            else
                            {
                                string dashName = this.pageRef.page.rds.AllFile[this.pageRef.page.rds.AllFile.Count - 1].Insert(4, "-").Insert(7, "-").Insert(10, "_").Insert(13, "-").Insert(16, "-").Insert(19, "_").Insert(24, "-");
                                this.pageRef.page.gcd.tmpCutSF = fileName = dashName.Substring(2);
                                TL.CutSFile = fileName;
                                this.pageRef.page.gcd.CurWantPFile = fileName;
                            }
                            // With CurWantPFile settled, the native side is given the new file.
                            // Then every cut marker and the mask are hidden before the default
                            // slider style is restored.
                            this.pageRef.page.ProcessRmAesLIB(RmAES.Status._lx_Rep_file, this.pageRef.page.gcd.CurWantPFile);
                            this.pageRef.page.Slide.EndShears.Visibility = Visibility.Hidden;
                            this.pageRef.page.Slide.EndMarker.Visibility = Visibility.Hidden;
                            this.pageRef.page.Slide.StartShears.Visibility = Visibility.Hidden;
                            this.pageRef.page.Slide.StartMarker.Visibility = Visibility.Hidden;
                            this.pageRef.page.Slide.ShearsMaskRange.Visibility = Visibility.Hidden;
                            this.pageRef.page.Slide.UpdateDefaultStyle();
                            if ((this.pageRef.page.state & bState.rmDnPwdEvt) == bState.rmDnPwdEvt)
                                this.pageRef.page.state = this.pageRef.page.state ^ bState.rmDnPwdEvt;
                            // Pending edit and cut-end state is cleared. The chained assignment
                            // through fileName clears both tmpCutEF and TL.CutEFile.
                            this.pageRef.page.gcd.DnEdtfName = "";
                            this.pageRef.page.gcd.tmpCurWantPF = null;
                            this.pageRef.page.gcd.tmpCutNFId = 0;
                            this.pageRef.page.gcd.tmpCutEF = fileName = "";
                            TL.CutEFile = fileName;
                            // mRe is reused for every message, so code and cmd are written just
                            // before each SetMSG.
                            this.pageRef.page.mRe.code = Win.MSG_RMPB_DNLOAD;
                            this.pageRef.page.mRe.cmd = "0";
                            Main.SetMSG(this.pageRef.page.mRe);
                            if (this.pageRef.page.lfiles.Count > 0)
                            {
                                this.pageRef.page.lfiles.Clear();
                                Main.OutLog("lfiles clear[3]");
                            }
                            // _lx_Stamp "1" is sent, then TL.MSG_TL_STOP goes out through SetCMD,
                            // closing the reset.
                            this.pageRef.page.ProcessRmAesLIB(RmAES.Status._lx_Stamp, "1");
                            this.pageRef.page.mRp.code = TL.MSG_TL_STOP;
                            Main.SetCMD(this.pageRef.page.mRp);
                        }
                    }
                    // Slider variables are refreshed only after a reset, once the cut indices and
                    // the cursor are final.
                    if (cutReset == 1)
                        this.pageRef.page.Slide.RotUpdateVarTemp();
                }
                // Runs on every pass that did not return early, reporting the rate update as FTP.
                PrilaVia.RMPB_INFO rmpb_info1 = new PrilaVia.RMPB_INFO();
                rmpb_info1.code = PrilaVia.State._rm_UIUPDATE_RATE;
                rmpb_info1.data = "FTP";
                this.pageRef.page.cbDataOut(null, new PrilaVia.MainPageEventArgs { rpbInfo = rmpb_info1 });
                // Emptying aFile0 stops the next pass from checking for it unless it is set again.
                this.pageRef.page.gcd.aFile0 = "";
                if ((this.pageRef.page.state & bState.rmWait5MinDnFld) == bState.rmWait5MinDnFld)
                    this.pageRef.page.state = this.pageRef.page.state ^ bState.rmWait5MinDnFld;
                // With rmDn2Fld set, the slider is rebuilt from the pruned list before any index
                // is looked up, so the indices below match what it shows.
                if ((this.pageRef.page.state & bState.rmDn2Fld) == bState.rmDn2Fld)
                {
                    if ((this.pageRef.page.Slide.state & RmSlider.rState.ReNewFldING) == RmSlider.rState.ReNewFldING)
                        this.pageRef.page.Slide.state ^= RmSlider.rState.ReNewFldING;
                    this.pageRef.page.Slide.ReInialize(this.pageRef.page.rds);
                    // Both names are needed to place the play start and the wanted file. With
                    // either one empty, only a pending auto-play is honoured.
                    if (!string.IsNullOrEmpty(this.pageRef.page.gcd.strPlaySIdxFN) && !string.IsNullOrEmpty(this.pageRef.page.gcd.CurWantPFile))
                    {
                        // Cached like isFile0. It compares 16 characters of CurWantPFile with the
                        // separators removed, so that name needs at least 16 characters after
                        // stripping.
                        if (this.pageRef.isWantFile == null)
                            this.pageRef.isWantFile = x => x.Substring(2, 16) == this.pageRef.page.gcd.CurWantPFile.Replace("_", "").Replace("-", "").Substring(0, 16);
                        wantIdx = this.pageRef.page.rds.AllFile.FindIndex(this.pageRef.isWantFile);
                        if (this.pageRef.isPlayStart == null)
                            this.pageRef.isPlayStart = x => x.Substring(2, 16) == this.pageRef.page.gcd.strPlaySIdxFN.Substring(0, 16);
                        this.pageRef.page.gcd.v.PlayStartIndex = this.pageRef.page.rds.AllFile.FindIndex(this.pageRef.isPlayStart);
                        Main.OutLog("<<< 1. gcd.v.PlayStartIndex : " + this.pageRef.page.gcd.v.PlayStartIndex.ToString() + " >>> gcd.CurWantPFile : " + this.pageRef.page.gcd.CurWantPFile);
                        // If the play start is no longer listed, the last entry and its name take
                        // its place.
                        if (this.pageRef.page.gcd.v.PlayStartIndex < 0)
                        {
                            this.pageRef.page.gcd.v.PlayStartIndex = this.pageRef.page.rds.AllFile.Count - 1;
                            this.pageRef.page.gcd.strPlaySIdxFN = this.pageRef.page.rds.AllFile[this.pageRef.page.gcd.v.PlayStartIndex].Substring(2);
                        }
                        // Auto-play starts when it is flagged or when the wanted file is gone. The
                        // timer is created only when none exists, so repeated passes do not add a
                        // second Tick handler.
                        if ((this.pageRef.page.state & bState.rmDn2FldAutoPlay) == bState.rmDn2FldAutoPlay || wantIdx < 0)
                        {
                            if ((this.pageRef.page.state & bState.rmDn2FldAutoPlay) == bState.rmDn2FldAutoPlay)
                                this.pageRef.page.state = this.pageRef.page.state ^ bState.rmDn2FldAutoPlay;
                            if (this.pageRef.page.AutoPlayClock == null)
                            {
                                this.pageRef.page.AutoPlayClock = new DispatcherTimer();
                                this.pageRef.page.AutoPlayClock.Interval = TimeSpan.FromSeconds(1.0);
                                this.pageRef.page.AutoPlayClock.Tick += new EventHandler(this.pageRef.page._AutoPlay_Tick);
                                this.pageRef.page.AutoPlayClock.Start();
                            }
                        }
                        else if (wantIdx >= 0)
                        {
                            // The wanted file was found. The cursor moves to it when ClipStartBtn
                            // is checked, and the track from the play start is drawn unless
                            // rmfirstTime is set. A held download is sent if the DnPmt prompt is
                            // hidden.
                            isChecked = this.pageRef.page.ClipStartBtn.IsChecked;
                            if (isChecked.GetValueOrDefault())
                                this.pageRef.page.Slide.SetCursorPos(wantIdx, 0);
                            if ((this.pageRef.page.state & bState.rmfirstTime) != bState.rmfirstTime)
                                this.pageRef.page.Slide.SetCursorTrack(this.pageRef.page.gcd.v.PlayStartIndex, wantIdx);
                            if (!string.IsNullOrEmpty(this.pageRef.page.gcd.LastWantDnAvi) && this.pageRef.page.DnPmt.Visibility == Visibility.Hidden)
                            {
                                this.pageRef.page.ProcessFtpLIB(FTP.Status._dnfile, this.pageRef.page.gcd.LastWantDnAvi);
                                this.pageRef.page.gcd.LastWantDnAvi = null;
                            }
                        }
                    }
                    else if ((this.pageRef.page.state & bState.rmDn2FldAutoPlay) == bState.rmDn2FldAutoPlay)
                    {
                        this.pageRef.page.state = this.pageRef.page.state ^ bState.rmDn2FldAutoPlay;
                        if (this.pageRef.page.AutoPlayClock == null)
                        {
                            this.pageRef.page.AutoPlayClock = new DispatcherTimer();
                            this.pageRef.page.AutoPlayClock.Interval = TimeSpan.FromSeconds(1.0);
                            this.pageRef.page.AutoPlayClock.Tick += new EventHandler(this.pageRef.page._AutoPlay_Tick);
                            this.pageRef.page.AutoPlayClock.Start();
                        }
                    }
                    // List state "3" is reported, then XOR clears rmDn2Fld, which is known to be
                    // set inside this branch.
                    PrilaVia.RMPB_INFO rmpb_info2 = new PrilaVia.RMPB_INFO();
                    rmpb_info2.code = PrilaVia.State._rm_GET_FILELIST;
                    rmpb_info2.data = "3";
                    this.pageRef.page.cbDataOut(null, new PrilaVia.MainPageEventArgs { rpbInfo = rmpb_info2 });
                    this.pageRef.page.state = this.pageRef.page.state ^ bState.rmDn2Fld;
                }
                else
                {
                    // Without rmDn2Fld, a 40 ms timer drives _InitScale_Tick instead.
                    this.pageRef.page.InitScaleClock = new DispatcherTimer();
                    this.pageRef.page.InitScaleClock.Interval = TimeSpan.FromMilliseconds(40.0);
                    this.pageRef.page.InitScaleClock.Tick += new EventHandler(this.pageRef.page._InitScale_Tick);
                    this.pageRef.page.InitScaleClock.Start();
                }
                // On a first-time pass, a held download is sent whatever the prompt's visibility,
                // and is then dropped.
                if ((this.pageRef.page.state & bState.rmfirstTime) == bState.rmfirstTime && !string.IsNullOrEmpty(this.pageRef.page.gcd.LastWantDnAvi))
                {
                    this.pageRef.page.ProcessFtpLIB(FTP.Status._dnfile, this.pageRef.page.gcd.LastWantDnAvi);
                    this.pageRef.page.gcd.LastWantDnAvi = null;
                }
                if ((this.pageRef.page.state & bState.rmUiDnEnd) == bState.rmUiDnEnd)
                {
                    this.pageRef.page.state = this.pageRef.page.state ^ bState.rmUiDnEnd;
                    if (!string.IsNullOrEmpty(this.pageRef.page.gcd.CurWantPFile))
                    {
                        // Unlike isWantFile, this matches only 14 characters, so any entry that
                        // agrees on the timestamp and the next two characters is accepted. A miss
                        // leaves the cursor where it is.
                        if (this.pageRef.isWantMinute == null)
                            this.pageRef.isWantMinute = x => x.Substring(2, 14) == this.pageRef.page.gcd.CurWantPFile.Replace("_", "").Replace("-", "").Substring(0, 14);
                        int wantPos = this.pageRef.page.rds.AllFile.FindIndex(this.pageRef.isWantMinute);
                        if (wantPos >= 0)
                            this.pageRef.page.Slide.SetCursorPos(wantPos, 0);
                    }
                }
                if ((this.pageRef.page.state & bState.rmTagClkSafeRot) == bState.rmTagClkSafeRot)
                    this.pageRef.page.state = this.pageRef.page.state ^ bState.rmTagClkSafeRot;
                if ((this.pageRef.page.state & bState.rmDnRotFAL) == bState.rmDnRotFAL)
                    this.pageRef.page.state = this.pageRef.page.state ^ bState.rmDnRotFAL;
                // The rotation timer is armed only once, and later passes leave a running one
                // alone. AllFile[0] must exist here, or the index throws.
                if (this.pageRef.page.RotWaitClock == null)
                {
                    DateTime dateTime = DateTime.ParseExact(this.pageRef.page.rds.AllFile[0].Substring(2, 12), "yyMMddHHmmss", CultureInfo.CurrentCulture);
                    // waitSec counts to the next five-minute boundary after the newest entry's
                    // time, plus twice the integer in its last three characters. For minute 12,
                    // second 30 and ending 005: (4 − 12 % 5) × 60 = 120, plus 60 − 30 = 30, plus 5
                    // × 2 = 10, giving 160. Convert.ToInt32 throws if those characters are not a
                    // number.
                    int waitSec = (4 - dateTime.Minute % 5) * 60 + (60 - dateTime.Second) + Convert.ToInt32(this.pageRef.page.rds.AllFile[0].Substring(this.pageRef.page.rds.AllFile[0].Length - 3)) * 2;
                    // With set01m, a wait under 15 seconds is raised to 18; for example, minute
                    // 14, second 59 and ending 000 gives 1, which becomes 18.
                    if ((this.pageRef.page.state & bState.set01m) == bState.set01m && waitSec < 15)
                        waitSec = 18;
                    Main.OutLog("        >>>>>>>>2 [ _RotWait_(" + waitSec.ToString() + ")SecTick ]");
                    // With three digits the value is at most 240 + 60 + 999 × 2 = 2298, which fits
                    // in a ushort.
                    this.pageRef.page.TmTargetValue = (ushort)waitSec;
                    this.pageRef.page.RotWaitClock = new DispatcherTimer();
                    this.pageRef.page.RotWaitClock.Interval = TimeSpan.FromSeconds(1.0);
                    this.pageRef.page.RotWaitClock.Tick += new EventHandler(this.pageRef.page._RotWait_5MinTick);
                    this.pageRef.page.RotWaitClock.Start();
                    // rmDn2Fld is also cleared here, if still set, once the timer is running.
                    if ((this.pageRef.page.state & bState.rmDn2Fld) == bState.rmDn2Fld)
                        this.pageRef.page.state = this.pageRef.page.state ^ bState.rmDn2Fld;
                }
            }
        }

        /// <summary>
        /// Holds one string, and ik tests whether a candidate is equal to it, comparing ordinally.
        /// </summary>
        private sealed class ak
        {
            public string s4;

            internal bool ik(string x4) => x4 == this.s4;
        }

        /// <summary>
        /// Same shape as ak, with the test done through il.
        /// </summary>
        private sealed class al
        {
            public string s4;

            internal bool il(string x4) => x4 == this.s4;
        }

        /// <summary>
        /// Carries the index of the next clip and the page reference that NextClipFetch reads.
        /// nextIdx is compared with TL.nStartId and TL.nEndID.
        /// </summary>
        private sealed class NextClipPos
        {
            public int nextIdx;
            public Main.PageRef pageRef;
        }

        /// <summary>
        /// Holds one pending request. nextAvi is a prefixed, separated file name, and wantIdx is a
        /// list index that is skipped when negative. dnLead is measured against dnTholdValue.
        /// </summary>
        private sealed class NextClipFetch
        {
            public string nextAvi;
            public int wantIdx;
            public int dnLead;
            public Main.NextClipPos pos;

            /// <summary>
            /// The result depends on state. With the download button explicitly unchecked, the
            /// request is weighed against the clip range. With a lead in range and no password
            /// needed, it is fetched. Otherwise it is held in LastWantDnAvi with lastAviTick reset.
            /// Thread.Sleep in the waits blocks whichever thread calls Run.
            /// </summary>
            internal void Run()
            {
                bool? download = this.pos.pageRef.page.DownloadBtn.IsChecked;
                if (download == false)
                {
                    // DNLOAD "3" is sent first, then the wait below gives rmDn2Fld up to 9 × 100
                    // ms to clear before any decision.
                    this.pos.pageRef.page.mRe.code = Win.MSG_RMPB_DNLOAD;
                    this.pos.pageRef.page.mRe.cmd = "3";
                    Main.SetMSG(this.pos.pageRef.page.mRe);
                    for (int index = 0; (this.pos.pageRef.page.state & bState.rmDn2Fld) == bState.rmDn2Fld && index < 9; ++index)
                        Thread.Sleep(100);
                    // A held request is dropped when an end cut is set, and this call then decides
                    // which file to fetch.
                    if (!string.IsNullOrEmpty(this.pos.pageRef.page.gcd.LastWantDnAvi) && !string.IsNullOrEmpty(TL.CutEFile))
                        this.pos.pageRef.page.gcd.LastWantDnAvi = null;
                    // nextAvi is compared from index 2 to skip its prefix, over 17 characters. A file
                    // between the start and end cuts is downloaded directly.
                    if (string.Compare(this.nextAvi, 2, TL.CutEFile, 0, 17) <= 0 && string.Compare(this.nextAvi, 2, TL.CutSFile, 0, 17) >= 0)
                    {
                        Main.OutLog("~~~~ ((( SSSS1: " + this.nextAvi + " ))) ~~~~ ");
                        // mRe is overwritten between the two SetMSG calls, so each message goes
                        // out before its fields change: code 184814336 with "5", then DNLOAD with
                        // "2".
                        this.pos.pageRef.page.mRe.code = 184814336U;
                        this.pos.pageRef.page.mRe.cmd = "5";
                        Main.SetMSG(this.pos.pageRef.page.mRe);
                        this.pos.pageRef.page.mRe.code = Win.MSG_RMPB_DNLOAD;
                        this.pos.pageRef.page.mRe.cmd = "2";
                        Main.SetMSG(this.pos.pageRef.page.mRe);
                        this.pos.pageRef.page.ProcessFtpLIB(FTP.Status._dnfile, this.nextAvi);
                    }
                    else if (string.Compare(this.nextAvi, 2, TL.CutEFile, 0, 17) <= 0 && string.Compare(this.nextAvi, 2, TL.CutSFile, 0, 17) <= 0)
                    {
                        // The requested file is before the start cut. Index wantIdx is fetched if it is
                        // known, otherwise the start cut entry when nextIdx is past both cut indices.
                        // Otherwise the request is remembered.
                        if (this.wantIdx >= 0)
                        {
                            // The name keeps its prefix, matching the form of nextAvi.
                            string dnFile = this.pos.pageRef.page.rds.AllFile[this.wantIdx].Insert(4, "-").Insert(7, "-").Insert(10, "_").Insert(13, "-").Insert(16, "-").Insert(19, "_").Insert(24, "-");
                            Main.OutLog("~~~~[1] ((( ke: " + this.wantIdx.ToString() + " ))) ~~~~ , DnFile: " + dnFile);
                            this.pos.pageRef.page.mRe.code = 184814336U;
                            this.pos.pageRef.page.mRe.cmd = "5";
                            Main.SetMSG(this.pos.pageRef.page.mRe);
                            this.pos.pageRef.page.mRe.code = Win.MSG_RMPB_DNLOAD;
                            this.pos.pageRef.page.mRe.cmd = "2";
                            Main.SetMSG(this.pos.pageRef.page.mRe);
                            this.pos.pageRef.page.ProcessFtpLIB(FTP.Status._dnfile, dnFile);
                        }
                        else if (this.pos.nextIdx > TL.nStartId && this.pos.nextIdx > TL.nEndID)
                        {
                            // Past both cut indices, the cut start entry is fetched; TL.nStartId
                            // must be a valid index into AllFile.
                            string dnFile = this.pos.pageRef.page.rds.AllFile[TL.nStartId].Insert(4, "-").Insert(7, "-").Insert(10, "_").Insert(13, "-").Insert(16, "-").Insert(19, "_").Insert(24, "-");
                            Main.OutLog("~~~~[2] ((( ke: " + this.wantIdx.ToString() + " ))) ~~~~ , DnFile: " + dnFile);
                            this.pos.pageRef.page.mRe.code = Win.MSG_RMPB_DNLOAD;
                            this.pos.pageRef.page.mRe.cmd = "2";
                            Main.SetMSG(this.pos.pageRef.page.mRe);
                            this.pos.pageRef.page.ProcessFtpLIB(FTP.Status._dnfile, dnFile);
                        }
                        else
                        {
                            Main.OutLog("~~~~[3] ((( ke: " + this.wantIdx.ToString() + " ))) ~~~~ , LastWantDnAvi: " + this.nextAvi);
                            this.pos.pageRef.page.gcd.LastWantDnAvi = this.nextAvi;
                        }
                    }
                    else
                    {
                        // Here nextAvi compares after the end cut. If nextIdx is past both cut
                        // indices, the cut start entry is fetched.
                        if (this.pos.nextIdx > TL.nStartId && this.pos.nextIdx > TL.nEndID)
                        {
                            string dnFile = this.pos.pageRef.page.rds.AllFile[TL.nStartId].Insert(4, "-").Insert(7, "-").Insert(10, "_").Insert(13, "-").Insert(16, "-").Insert(19, "_").Insert(24, "-");
                            Main.OutLog("~~~~[4] ((( ke: " + this.wantIdx.ToString() + " ))) ~~~~ , DnFile: " + dnFile);
                            this.pos.pageRef.page.mRe.code = Win.MSG_RMPB_DNLOAD;
                            this.pos.pageRef.page.mRe.cmd = "2";
                            Main.SetMSG(this.pos.pageRef.page.mRe);
                            this.pos.pageRef.page.ProcessFtpLIB(FTP.Status._dnfile, dnFile);
                        }
                        else
                        {
                            Main.OutLog("~~~~[5] ((( ke: " + this.wantIdx.ToString() + " ))) ~~~~ , LastWantDnAvi: " + this.nextAvi);
                            // Otherwise DNLOAD "3" is sent and the request is held.
                            this.pos.pageRef.page.mRe.code = Win.MSG_RMPB_DNLOAD;
                            this.pos.pageRef.page.mRe.cmd = "3";
                            Main.SetMSG(this.pos.pageRef.page.mRe);
                            this.pos.pageRef.page.gcd.LastWantDnAvi = this.nextAvi;
                            // The cut start counts as missing when neither its .avi in AppData nor
                            // its .h264 under AVI exists, and the prompt text contains neither
                            // "100" nor "99". In that case, with a cut start index set,
                            // rmDnSEdtNothFile is flagged and that entry is fetched.
                            if (!File.Exists(this.pos.pageRef.page.RmGv.Path.AppData + "\\" + TL.CutSFile + ".avi") && !File.Exists(this.pos.pageRef.page.RmGv.Path.AppData + "\\AVI\\" + TL.CutSFile.Substring(0, 17) + ".h264") && !this.pos.pageRef.page.DnPmt.Txt1.Content.ToString().Contains("100") && !this.pos.pageRef.page.DnPmt.Txt1.Content.ToString().Contains("99"))
                            {
                                if (this.pos.pageRef.page.Slide.CutS >= 0)
                                {
                                    Main.OutLog("AppData folder isn't found CutSAviFile: " + TL.CutSFile);
                                    this.pos.pageRef.page.state = this.pos.pageRef.page.state | bState.rmDnSEdtNothFile;
                                    this.pos.pageRef.page.mRe.code = Win.MSG_RMPB_DNLOAD;
                                    this.pos.pageRef.page.mRe.cmd = "2";
                                    Main.SetMSG(this.pos.pageRef.page.mRe);
                                    this.pos.pageRef.page.ProcessFtpLIB(FTP.Status._dnfile, this.pos.pageRef.page.rds.AllFile[this.pos.pageRef.page.Slide.CutS].Insert(4, "-").Insert(7, "-").Insert(10, "_").Insert(13, "-").Insert(16, "-").Insert(19, "_").Insert(24, "-"));
                                }
                            }
                            else if (this.pos.pageRef.page.gcd.lsCmd.Count > 0 && (this.pos.pageRef.page.state & bState.ffmgProc) != bState.ffmgProc)
                            {
                                // With local files present and commands queued, ffmgProc is set
                                // first, and its check above stops a later call from writing while
                                // the flag stays set.
                                this.pos.pageRef.page.state = this.pos.pageRef.page.state | bState.ffmgProc;
                                this.pos.pageRef.page.ProcessRmAesLIB(RmAES.Status._lx_Stamp_one, "10");
                                string[] separator = new string[1]
                                {
                                    ";"
                                };
                                // RemoveEmptyEntries skips leading ';', so strArray[0] is the
                                // first non-empty piece. Each queued command must hold at least
                                // one such piece.
                                string[] strArray = this.pos.pageRef.page.gcd.lsCmd[0].Split(separator, StringSplitOptions.RemoveEmptyEntries);
                                // The line ends in " \r\n", and Flush pushes it to the underlying
                                // stream at once.
                                this.pos.pageRef.page.gcd.sw.Write(strArray[0] + " \r\n");
                                this.pos.pageRef.page.gcd.sw.Flush();
                            }
                        }
                    }
                    // The slow-download prompt is hidden on every path of this branch.
                    this.pos.pageRef.page.DnSlwPmt.HideDLG();
                }
                else if (this.dnLead < this.pos.pageRef.page.dnTholdValue && (this.pos.pageRef.page.state & bState.rmPwdNeedKeyIn) != bState.rmPwdNeedKeyIn && this.dnLead >= -5)
                {
                    // Only TabId 1 downloads at once; any other tab holds the request with
                    // lastAviTick reset.
                    if (this.pos.pageRef.page.RmGv.app.TabId == 1)
                    {
                        // WaitForSingleObject returns WAIT_TIMEOUT when hLiEvt stays unsignalled
                        // for 50 ms, which ends the loop. While it returns anything else, the loop
                        // sleeps 50 ms more, for at most six rounds.
                        for (int index = 0; Main.WaitForSingleObject(this.pos.pageRef.page.gcd.hLiEvt, 50U) != WAIT_TIMEOUT && index < 6; ++index)
                            Thread.Sleep(50);
                        // Then up to 0.9 s is allowed for rmDn2Fld to clear, as in the unchecked
                        // branch.
                        for (int index = 0; (this.pos.pageRef.page.state & bState.rmDn2Fld) == bState.rmDn2Fld && index < 9; ++index)
                            Thread.Sleep(100);
                        this.pos.pageRef.page.ProcessFtpLIB(FTP.Status._dnfile, this.nextAvi);
                    }
                    else
                    {
                        this.pos.pageRef.page.gcd.lastAviTick = 0;
                        this.pos.pageRef.page.gcd.LastWantDnAvi = this.nextAvi;
                    }
                }
                else
                {
                    // The lead is out of range or a password is still needed. The password flag is
                    // cleared, with a guard because XOR would otherwise set it, and the request is
                    // held with lastAviTick reset.
                    if ((this.pos.pageRef.page.state & bState.rmPwdNeedKeyIn) == bState.rmPwdNeedKeyIn)
                        this.pos.pageRef.page.state = this.pos.pageRef.page.state ^ bState.rmPwdNeedKeyIn;
                    this.pos.pageRef.page.gcd.lastAviTick = 0;
                    this.pos.pageRef.page.gcd.LastWantDnAvi = this.nextAvi;
                }
            }
        }
    }
}
