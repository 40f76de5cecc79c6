using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

using PrilaVia;

namespace UiRemote
{
    public partial class Main
    {
        private sealed partial class aj
        {
            internal void ii()
            {
                // Nothing is processed while LstPmt is visible.
                if (ie.gs.LstPmt.Visibility == Visibility.Visible) return;
                ie.gs.rds.app = ie.gs.RmGv.app;
                List<string> sorted = new List<string>();
                // Newest first. Entries are grouped by the four characters at 14..17, newest group
                // first, and then by the yyMMddHHmmss stamp at 2..13. The gap checks below rely on
                // this order.
                sorted = ie.gs.rds.AllFile
                    .OrderByDescending(x => x.Substring(14, 4))
                    .ThenByDescending(y => y.Substring(2, 12))
                    .ToList();
                if (sorted.Count > 1)
                {
                    // [Root list must still hold the first file]
                    if (!string.IsNullOrEmpty(ie.gs.gcd.aFile0))
                    {
                        int firstIndex = sorted.FindIndex(w => w == ie.gs.gcd.aFile0);
                        // If the expected first file is missing, the root listing is treated as
                        // incomplete. The previous root list is restored and a new root listing is
                        // requested. The rest of the method is skipped.
                        if (firstIndex < 0)
                        {
                            OutLog(" <<<<  ~ gcd.aFile0: " + ie.gs.gcd.aFile0 + " isn't found ~  >>>>");
                            RMPB_INFO lostInfo = default(RMPB_INFO);
                            lostInfo.code = PrilaVia.State.DnFolder;
                            lostInfo.data = "2";
                            ie.gs.cbDataOut.Invoke(null, new MainPageEventArgs() { rpbInfo = lostInfo });
                            if (ie.gs.oldRtLst.Count > 0)
                            {
                                ie.gs.rds.AllFile.Clear();
                                ie.gs.rds.AllFile = ie.gs.oldRtLst;
                                ie.gs.state = ie.gs.state | bState.rmClrAFiles;
                            }
                            ie.gs.state = ie.gs.state | bState.rmDn2Fld;
                            ie.gs.ProcessFtpLIB(GarbeLix.FTP.Status.ListRoot, ie.gs.RmGv.ip);
                            return;
                        }
                    }
                    // [Drop files split off by time gaps]
                    string previous = null;
                    int index = 0;
                    int lastGap = -1;
                    foreach (string current in sorted)
                    {
                        if (string.IsNullOrEmpty(previous))
                        {
                            previous = current;
                            index++;
                            continue;
                        }
                        // The list runs newest first, so previous minus current is the gap back in
                        // time. More than 11 minutes marks a break, and the short run on one side
                        // of it is queued for removal.
                        if ((DateTime.ParseExact(previous.Substring(2, 12), "yyMMddHHmmss", CultureInfo.CurrentCulture)
                            - DateTime.ParseExact(current.Substring(2, 12), "yyMMddHHmmss", CultureInfo.CurrentCulture)).TotalMinutes > 11d)
                        {
                            // These branches read indices from sorted. They queue the single entry
                            // after the last break, or the tail entry when the break is at the end.
                            if (lastGap >= 0 && lastGap + 1 == index) DelmyLst.Add(sorted[lastGap]);
                            else if (ie.gs.rds.AllFile.Count - 1 == index) DelmyLst.Add(sorted[index]);
                            else
                            {
                                // A break two from the end queues both tail entries and skips past
                                // them. The 11-minute test therefore never runs against the entry
                                // being removed.
                                if (ie.gs.rds.AllFile.Count - 2 == index)
                                {
                                    DelmyLst.Add(sorted[index]);
                                    index++;
                                    DelmyLst.Add(sorted[index]);
                                    previous = sorted[index];
                                    index++;
                                    continue;
                                }
                                if (index == 1) DelmyLst.Add(sorted[0]);
                                else if (index == 2)
                                {
                                    DelmyLst.Add(sorted[0]);
                                    DelmyLst.Add(sorted[1]);
                                }
                            }
                            // lastGap stores the position of the latest break. The next break uses
                            // it to measure how short the run between them was.
                            lastGap = index;
                        }
                        else if ((DateTime.ParseExact(current.Substring(2, 12), "yyMMddHHmmss", CultureInfo.CurrentCulture)
                            - DateTime.ParseExact(previous.Substring(2, 12), "yyMMddHHmmss", CultureInfo.CurrentCulture)).TotalMinutes > 240d)
                        {
                            if (lastGap >= 0 && lastGap + 1 == index) DelmyLst.Add(sorted[lastGap]);
                            else if (lastGap >= 0 && lastGap + 2 == index)
                            {
                                DelmyLst.Add(sorted[lastGap]);
                                if (sorted.Count > lastGap + 1) DelmyLst.Add(sorted[lastGap + 1]);
                            }
                            else if (lastGap >= 0 && lastGap + 3 == index)
                            {
                                DelmyLst.Add(sorted[lastGap]);
                                if (sorted.Count > lastGap + 1) DelmyLst.Add(sorted[lastGap + 1]);
                                if (sorted.Count > lastGap + 2) DelmyLst.Add(sorted[lastGap + 2]);
                            }
                            else if (ie.gs.rds.AllFile.Count - 1 == index) DelmyLst.Add(sorted[index]);
                            else if (index == 1) DelmyLst.Add(sorted[0]);
                            lastGap = index;
                        }
                        index++;
                        previous = current;
                    }
                }
                // AllFile is cleared before sorted replaces it, so both branches leave AllFile
                // holding the filtered, sorted list.
                ie.gs.rds.AllFile.Clear();
                if (DelmyLst.Count > 0)
                {
                    foreach (string removed in DelmyLst)
                    {
                        // Removal is by value and takes the first match only. A duplicate name
                        // left in sorted keeps its other copies.
                        int removeIndex = sorted.FindIndex(x => x == removed);
                        if (removeIndex >= 0) sorted.RemoveAt(removeIndex);
                    }
                    DelmyLst.Clear();
                }
                ie.gs.rds.AllFile = sorted;

                // [Storage low while overwriting]
                bool trimList = false;
                // Trimming is considered when a storage-bar update is pending or available size is
                // between 0 and 20. It happens only in overwrite mode with DownloadBtn checked.
                if ((ie.gs.state & bState.rmSBarUpdate) == bState.rmSBarUpdate || ie.gs.card.avialable_size >= 0u && ie.gs.card.avialable_size <= 20u)
                {
                    if ((ie.gs.state & bState.rmOwMode) == bState.rmOwMode)
                        trimList = ie.gs.DownloadBtn.IsChecked == true;
                }
                if (trimList)
                {
                    // XOR clears the flag only because it was just tested as set. Every flag
                    // toggle below follows the same pattern.
                    if ((ie.gs.state & bState.rmSBarUpdate) == bState.rmSBarUpdate) ie.gs.state = ie.gs.state ^ bState.rmSBarUpdate;
                    int trimFrom;
                    // Removing from trimFrom to the end drops the oldest 963 entries, or 234
                    // entries on cards with total space of 100000 or less. For example, 1000
                    // entries become 37. A shorter list keeps its newest entry.
                    if (ie.gs.card.totalsapce > 100000u) trimFrom = Math.Max(1, ie.gs.rds.AllFile.Count - 963);
                    else trimFrom = Math.Max(1, ie.gs.rds.AllFile.Count - 234);
                    while (trimFrom < ie.gs.rds.AllFile.Count) ie.gs.rds.AllFile.RemoveAt(trimFrom);
                    byte rotUpdate = 0;
                    if (ie.gs.ClipStartBtn.IsChecked == false)
                    {
                        // Names are compared on 16 characters after '-', '_' and ".avi" are
                        // removed: the 12-digit stamp plus the four group characters.
                        int startIndex = ie.gs.rds.AllFile.FindIndex(a1 => a1.Substring(2, 16) == TL.CutSFile.Replace("-", "").Replace("_", "").Replace(".avi", "").Substring(0, 16));
                        // The clip start file was trimmed away. The clip selection is cleared and
                        // the cursor moves to the clip end file, or to the oldest remaining entry.
                        if (startIndex < 0)
                        {
                            rotUpdate = 1;
                            ie.gs.DownloadBtn.IsChecked = true;
                            ie.gs.ClipEndBtn.IsChecked = true;
                            ie.gs.ClipStartBtn.IsChecked = true;
                            ie.gs.ProcessRmAesLIB(GarbeLix.RmAES.Status.ClearClip, "");
                            ie.gs.Slide.CutS = -1;
                            ie.gs.Slide.CutE = -1;
                            int endIndex;
                            string cutFile;
                            if (!string.IsNullOrEmpty(TL.CutEFile))
                            {
                                endIndex = ie.gs.rds.AllFile.FindIndex(a1 => a1.Substring(2, 16) == TL.CutEFile.Replace("-", "").Replace("_", "").Replace(".avi", "").Substring(0, 16));
                                if (endIndex >= 0)
                                {
                                    ie.gs.gcd.tmpCutSF = cutFile = TL.CutEFile;
                                    ie.gs.gcd.CurWantPFile = TL.CutSFile = cutFile;
                                    ie.gs.Slide.SetCursorPos(endIndex, 0);
                                }
                                else
                                {
                                    // The separators rebuild the dashed file-name form. For
                                    // example, "ab240102153045WXYZ..." becomes
                                    // "24-01-02_15-30-45_WXYZ-..." once Substring(2) drops the
                                    // first two characters.
                                    string lastName = ie.gs.rds.AllFile[ie.gs.rds.AllFile.Count - 1].Insert(4, "-").Insert(7, "-").Insert(10, "_").Insert(13, "-").Insert(16, "-").Insert(19, "_").Insert(24, "-");
                                    ie.gs.gcd.tmpCutSF = cutFile = lastName.Substring(2);
                                    ie.gs.gcd.CurWantPFile = TL.CutSFile = cutFile;
                                    endIndex = ie.gs.rds.AllFile.FindIndex(a1 => a1.Substring(2, 16) == ie.gs.gcd.CurWantPFile.Replace("-", "").Replace("_", "").Replace(".avi", "").Substring(0, 16));
                                    ie.gs.Slide.SetCursorPos(endIndex, 0);
                                }
                            }
                            else
                            {
                                string lastName = ie.gs.rds.AllFile[ie.gs.rds.AllFile.Count - 1].Insert(4, "-").Insert(7, "-").Insert(10, "_").Insert(13, "-").Insert(16, "-").Insert(19, "_").Insert(24, "-");
                                ie.gs.gcd.tmpCutSF = cutFile = lastName.Substring(2);
                                ie.gs.gcd.CurWantPFile = TL.CutSFile = cutFile;
                            }
                            ie.gs.ProcessRmAesLIB(GarbeLix.RmAES.Status.LoadPreview, ie.gs.gcd.CurWantPFile);
                            ie.gs.Slide.EndShears.Visibility = Visibility.Hidden;
                            ie.gs.Slide.EndMarker.Visibility = Visibility.Hidden;
                            ie.gs.Slide.StartShears.Visibility = Visibility.Hidden;
                            ie.gs.Slide.StartMarker.Visibility = Visibility.Hidden;
                            ie.gs.Slide.ShearsMaskRange.Visibility = Visibility.Hidden;
                            ie.gs.Slide.UpdateDefaultStyle();
                            if ((ie.gs.state & bState.rmDnPwdEvt) == bState.rmDnPwdEvt) ie.gs.state = ie.gs.state ^ bState.rmDnPwdEvt;
                            ie.gs.gcd.DnEdtfName = "";
                            ie.gs.gcd.tmpCurWantPF = null;
                            ie.gs.gcd.tmpCutNFId = 0;
                            // The same empty string clears both tmpCutEF and TL.CutEFile.
                            ie.gs.gcd.tmpCutEF = cutFile = "";
                            TL.CutEFile = cutFile;
                            ie.gs.mRe.code = 723517440u;  //COLSE Thread
                            ie.gs.mRe.cmd = "0";
                            SetMSG(ie.gs.mRe);
                            if (ie.gs.lfiles.Count > 0)
                            {
                                ie.gs.lfiles.Clear();
                                OutLog("lfiles clear[2]");
                            }
                            ie.gs.ProcessRmAesLIB(GarbeLix.RmAES.Status.AutoRotate, "1");
                            ie.gs.mRp.code = 553648130u;
                            SetCMD(ie.gs.mRp);
                        }
                    }
                    // Runs after all buttons and markers are reset, so the slider reads the
                    // cleared state.
                    if (rotUpdate == 1) ie.gs.Slide.RotUpdateVarTemp();
                }
                if (ie.gs.rds.AllFile.Count > 1)
                    OutLog(" >>>>>>>>>> aFile.Count: " + ie.gs.rds.AllFile.Count.ToString()
                        + ", sf: " + ie.gs.rds.AllFile[ie.gs.rds.AllFile.Count - 1].Substring(2)
                        + ", ef: " + ie.gs.rds.AllFile[0].Substring(2));
                if (ie.gs.rds.AllFile.Count != 0)
                {
                    RMPB_INFO ftpInfo = default(RMPB_INFO);
                    ftpInfo.code = PrilaVia.State.Connect;
                    ftpInfo.data = "FTP";
                    ie.gs.cbDataOut.Invoke(null, new MainPageEventArgs() { rpbInfo = ftpInfo });
                    ie.gs.gcd.aFile0 = null;
                    if ((ie.gs.state & bState.rmWait5MinDnFld) == bState.rmWait5MinDnFld) ie.gs.state = ie.gs.state ^ bState.rmWait5MinDnFld;
                    if ((ie.gs.state & bState.rmDn2Fld) == bState.rmDn2Fld)
                    {
                        if ((ie.gs.Slide.state & RmSlider.rState.ReNewFldING) == RmSlider.rState.ReNewFldING) ie.gs.Slide.state ^= RmSlider.rState.ReNewFldING;
                        // The slider is rebuilt from the new list before any cursor index is
                        // applied, because indices from the old list would no longer match.
                        ie.gs.Slide.ReInialize(ie.gs.rds);
                        if (!string.IsNullOrEmpty(ie.gs.gcd.strPlaySIdxFN) && !string.IsNullOrEmpty(ie.gs.gcd.CurWantPFile))
                        {
                            int wantIndex = ie.gs.rds.AllFile.FindIndex(x => x.Substring(2, 16) == ie.gs.gcd.CurWantPFile.Replace("-", "").Replace("_", "").Substring(0, 16));
                            ie.gs.gcd.v.PlayStartIndex = ie.gs.rds.AllFile.FindIndex(x => x.Substring(2, 16) == ie.gs.gcd.strPlaySIdxFN.Substring(0, 16));
                            OutLog("<<< 2. gcd.v.PlayStartIndex : " + ie.gs.gcd.v.PlayStartIndex.ToString() + " >>> gcd.CurWantPFile: " + ie.gs.gcd.CurWantPFile);
                            if (ie.gs.gcd.v.PlayStartIndex < 0)
                            {
                                // If the play-start file is gone, playback starts from the oldest
                                // entry, and its name is stored without the two-character prefix.
                                ie.gs.gcd.v.PlayStartIndex = ie.gs.rds.AllFile.Count - 1;
                                ie.gs.gcd.strPlaySIdxFN = ie.gs.rds.AllFile[ie.gs.gcd.v.PlayStartIndex].Substring(2);
                            }
                            // Auto-play starts when it was requested or when the wanted file no
                            // longer exists. The null check prevents a second timer.
                            if ((ie.gs.state & bState.rmDn2FldAutoPlay) == bState.rmDn2FldAutoPlay || wantIndex < 0)
                            {
                                if ((ie.gs.state & bState.rmDn2FldAutoPlay) == bState.rmDn2FldAutoPlay) ie.gs.state = ie.gs.state ^ bState.rmDn2FldAutoPlay;
                                if (ie.gs.AutoPlayClock == null)
                                {
                                    ie.gs.AutoPlayClock = new DispatcherTimer();
                                    ie.gs.AutoPlayClock.Interval = TimeSpan.FromSeconds(1);
                                    ie.gs.AutoPlayClock.Tick += ie.gs._AutoPlay_Tick;
                                    ie.gs.AutoPlayClock.Start();
                                }
                            }
                            else if (wantIndex >= 0)
                            {
                                if (ie.gs.ClipStartBtn.IsChecked == true) ie.gs.Slide.SetCursorPos(wantIndex, 0);
                                // The cursor track is set only after the first pass.
                                if ((ie.gs.state & bState.rmfirstTime) != bState.rmfirstTime) ie.gs.Slide.SetCursorTrack(ie.gs.gcd.v.PlayStartIndex, wantIndex);
                                if (!string.IsNullOrEmpty(ie.gs.gcd.LastWantDnAvi) && ie.gs.DnPmt.Visibility == Visibility.Hidden)
                                {
                                    ie.gs.ProcessFtpLIB(GarbeLix.FTP.Status.Download, ie.gs.gcd.LastWantDnAvi);
                                    ie.gs.gcd.LastWantDnAvi = null;
                                }
                            }
                        }
                        else if ((ie.gs.state & bState.rmDn2FldAutoPlay) == bState.rmDn2FldAutoPlay)
                        {
                            ie.gs.state = ie.gs.state ^ bState.rmDn2FldAutoPlay;
                            if (ie.gs.AutoPlayClock == null)
                            {
                                ie.gs.AutoPlayClock = new DispatcherTimer();
                                ie.gs.AutoPlayClock.Interval = TimeSpan.FromSeconds(1);
                                ie.gs.AutoPlayClock.Tick += ie.gs._AutoPlay_Tick;
                                ie.gs.AutoPlayClock.Start();
                            }
                        }
                        RMPB_INFO folderInfo = default(RMPB_INFO);
                        folderInfo.code = PrilaVia.State.DnFolder;
                        folderInfo.data = "3";
                        ie.gs.cbDataOut.Invoke(null, new MainPageEventArgs() { rpbInfo = folderInfo });
                        // rmDn2Fld is known to be set in this branch, so XOR clears it.
                        ie.gs.state = ie.gs.state ^ bState.rmDn2Fld;
                    }
                    else
                    {
                        ie.gs.TickClock = new DispatcherTimer();
                        // A 40 ms tick drives _5S_Tick when no folder download is pending.
                        ie.gs.TickClock.Interval = TimeSpan.FromMilliseconds(40);
                        ie.gs.TickClock.Tick += ie.gs._5S_Tick;
                        ie.gs.TickClock.Start();
                    }
                }
                else
                {
                    // With an empty list the rotation timer is not scheduled. Line 302 depends on
                    // at least one entry.
                    return;
                }
                sorted = null;
                if ((ie.gs.state & bState.rmfirstTime) == bState.rmfirstTime && !string.IsNullOrEmpty(ie.gs.gcd.LastWantDnAvi))
                {
                    ie.gs.ProcessFtpLIB(GarbeLix.FTP.Status.Download, ie.gs.gcd.LastWantDnAvi);
                    ie.gs.gcd.LastWantDnAvi = null;
                }
                if ((ie.gs.state & bState.rmUiDnEnd) == bState.rmUiDnEnd)
                {
                    ie.gs.state = ie.gs.state ^ bState.rmUiDnEnd;
                    if (!string.IsNullOrEmpty(ie.gs.gcd.CurWantPFile))
                    {
                        // Matches on 14 characters, while line 224 uses 16.
                        int cursorIndex = ie.gs.rds.AllFile.FindIndex(x => x.Substring(2, 14) == ie.gs.gcd.CurWantPFile.Replace("_", "").Replace("-", "").Substring(0, 14));
                        if (cursorIndex >= 0) ie.gs.Slide.SetCursorPos(cursorIndex, 0);
                    }
                }
                if ((ie.gs.state & bState.rmTagClkSafeRot) == bState.rmTagClkSafeRot) ie.gs.state = ie.gs.state ^ bState.rmTagClkSafeRot;
                if ((ie.gs.state & bState.rmDnRotFAL) == bState.rmDnRotFAL) ie.gs.state = ie.gs.state ^ bState.rmDnRotFAL;
                if (ie.gs.RotWaitClock == null)
                {
                    DateTime newest = DateTime.ParseExact(ie.gs.rds.AllFile[0].Substring(2, 12), "yyMMddHHmmss", CultureInfo.CurrentCulture);
                    // Waits until the next five-minute boundary after the newest clip, plus twice
                    // the number in the three digits after its stamp (FTP entries end in the
                    // letter code). For example, minute 12 second 40 with 005 gives
                    // 2*60 + 20 + 10 = 150 seconds.
                    int waitSeconds = (4 - newest.Minute % 5) * 60 + (60 - newest.Second)
                        + Convert.ToInt32(ie.gs.rds.AllFile[0].Substring(14, 3)) * 2;
                    // With set01m, waits under 15 seconds are raised to 18.
                    if ((ie.gs.state & bState.set01m) == bState.set01m && waitSeconds < 15) waitSeconds = 18;
                    OutLog("        >>>>>>>>1 [ _RotWait_(" + waitSeconds.ToString() + ")SecTick ]");
                    // The value is cast to ushort.
                    ie.gs.TmTargetValue = (ushort)waitSeconds;
                    ie.gs.RotWaitClock = new DispatcherTimer();
                    ie.gs.RotWaitClock.Interval = TimeSpan.FromSeconds(1);
                    ie.gs.RotWaitClock.Tick += ie.gs._RotWait_5MinTick;
                    ie.gs.RotWaitClock.Start();
                    if ((ie.gs.state & bState.rmDn2Fld) == bState.rmDn2Fld) ie.gs.state = ie.gs.state ^ bState.rmDn2Fld;
                }
                // Cleared only on the paths that reach the end of the method; the early returns
                // above skip it.
                ie.gs.cnt.rlsIssue = 0;
                OutLog(" <<<<  FTP ROOTEND!   >>>>");
            }
        }
    }
}
