/*
 * Processes a freshly received root listing of remote clip names in rds.AllFile and turns it into
 * the list the page works from. It sorts the names, checks that the remembered anchor file aFile0
 * is still present, and prunes short runs of entries cut off by time breaks. When space is low in
 * overwrite mode, it trims the list and resets the clip selection. It then reports the connection,
 * rebuilds the slider or starts the scale timer, and schedules the rotation wait timer. Every step
 * reads and writes shared state on pageRef.page, mainly bState flags and gcd fields.
 */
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
        private sealed partial class RootListPass
        {
            /// <summary>
            /// Expects rds.AllFile to already hold the new listing; each entry is a two-character
            /// prefix, a yyMMddHHmmss stamp at offset 2 and at least four more characters from
            /// offset 14.
            /// </summary>
            internal void Run()
            {
                // While the list prompt is visible the pass does nothing, so AllFile keeps the raw
                // listing and no timers start.
                if (pageRef.page.LstPmt.Visibility == Visibility.Visible) return;
                pageRef.page.rds.app = pageRef.page.RmGv.app;
                List<string> sorted = new List<string>();
                // The four characters after the stamp are the first key and the stamp is the
                // second, both descending, so sorted[0] is the latest stamp within the highest
                // suffix, not always the latest stamp overall.
                sorted = pageRef.page.rds.AllFile
                    .OrderByDescending(x => x.Substring(14, 4))
                    .ThenByDescending(y => y.Substring(2, 12))
                    .ToList();
                // With zero or one entry there is no anchor check and no pruning, but AllFile is
                // still replaced by sorted below.
                if (sorted.Count > 1)
                {
                    // [Root list must still hold the first file]
                    if (!string.IsNullOrEmpty(pageRef.page.gcd.aFile0))
                    {
                        // The anchor must match a whole entry exactly.
                        int firstIndex = sorted.FindIndex(w => w == pageRef.page.gcd.aFile0);
                        // A missing anchor marks the listing as incomplete. The pass reports
                        // DnFolder "2", restores the previous root list and requests ListRoot
                        // again, then returns before any timer is touched. aFile0 stays set, so
                        // the next listing is checked again.
                        if (firstIndex < 0)
                        {
                            OutLog(" <<<<  ~ gcd.aFile0: " + pageRef.page.gcd.aFile0 + " isn't found ~  >>>>");
                            RMPB_INFO lostInfo = default(RMPB_INFO);
                            lostInfo.code = PrilaVia.State.DnFolder;
                            lostInfo.data = "2";
                            pageRef.page.cbDataOut.Invoke(null, new MainPageEventArgs() { rpbInfo = lostInfo });
                            if (pageRef.page.oldRtLst.Count > 0)
                            {
                                pageRef.page.rds.AllFile.Clear();
                                // From here AllFile refers to the oldRtLst list object itself.
                                pageRef.page.rds.AllFile = pageRef.page.oldRtLst;
                                pageRef.page.state = pageRef.page.state | bState.rmClrAFiles;
                            }
                            pageRef.page.state = pageRef.page.state | bState.rmDn2Fld;
                            pageRef.page.ProcessFtpLIB(GarbeLix.FTP.Status.ListRoot, pageRef.page.RmGv.ip);
                            return;
                        }
                    }
                    // [Drop files split off by time gaps]
                    string previous = null;
                    // index is the position of current within sorted; lastGap is the index of the
                    // last break found, or -1 before any.
                    int index = 0;
                    int lastGap = -1;
                    foreach (string current in sorted)
                    {
                        // The first element only seeds previous; no comparison is possible yet.
                        if (string.IsNullOrEmpty(previous))
                        {
                            previous = current;
                            index++;
                            continue;
                        }
                        // A drop of more than 11 minutes from previous to current counts as a
                        // break at index. For example, 15:40:00 followed by 15:28:00 is 12
                        // minutes, which is a break.
                        if ((DateTime.ParseExact(previous.Substring(2, 12), "yyMMddHHmmss", CultureInfo.CurrentCulture)
                            - DateTime.ParseExact(current.Substring(2, 12), "yyMMddHHmmss", CultureInfo.CurrentCulture)).TotalMinutes > 11d)
                        {
                            // These branches read indices from sorted. They queue the single entry
                            // after the last break, or the tail entry when the break is at the end.
                            if (lastGap >= 0 && lastGap + 1 == index) DelmyLst.Add(sorted[lastGap]);
                            else if (pageRef.page.rds.AllFile.Count - 1 == index) DelmyLst.Add(sorted[index]);
                            else
                            {
                                // When the break falls just before the final two entries, both are
                                // queued and index moves on by two. The continue skips the shared
                                // increment and the update of previous at the end of the loop.
                                if (pageRef.page.rds.AllFile.Count - 2 == index)
                                {
                                    DelmyLst.Add(sorted[index]);
                                    index++;
                                    DelmyLst.Add(sorted[index]);
                                    previous = sorted[index];
                                    index++;
                                    continue;
                                }
                                // A break right after the first or second entry queues those
                                // leading entries. For example, with 5 entries and a break at
                                // index 1, Count-1 is 4 and Count-2 is 3, so sorted[0] is queued
                                // and lastGap becomes 1.
                                if (index == 1) DelmyLst.Add(sorted[0]);
                                else if (index == 2)
                                {
                                    DelmyLst.Add(sorted[0]);
                                    DelmyLst.Add(sorted[1]);
                                }
                            }
                            // Recording the break lets the next break see how few entries lie
                            // between the two.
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
                            else if (pageRef.page.rds.AllFile.Count - 1 == index) DelmyLst.Add(sorted[index]);
                            else if (index == 1) DelmyLst.Add(sorted[0]);
                            lastGap = index;
                        }
                        // For every element except the first and the two-entry case, index tracks
                        // current and previous follows it.
                        index++;
                        previous = current;
                    }
                }
                // Each queued name removes only its first match from sorted; names already removed
                // are skipped. DelmyLst is emptied so the next pass starts with no queue.
                pageRef.page.rds.AllFile.Clear();
                if (DelmyLst.Count > 0)
                {
                    foreach (string removed in DelmyLst)
                    {
                        int removeIndex = sorted.FindIndex(x => x == removed);
                        if (removeIndex >= 0) sorted.RemoveAt(removeIndex);
                    }
                    DelmyLst.Clear();
                }
                // AllFile now refers to the pruned sorted list.
                pageRef.page.rds.AllFile = sorted;

                // [Storage low while overwriting]
                bool trimList = false;
                // Trimming needs a status-bar update request or an available size of at most 20,
                // and also overwrite mode with the download button checked.
                if ((pageRef.page.state & bState.rmSBarUpdate) == bState.rmSBarUpdate || pageRef.page.card.avialable_size >= 0u && pageRef.page.card.avialable_size <= 20u)
                {
                    if ((pageRef.page.state & bState.rmOwMode) == bState.rmOwMode)
                        trimList = pageRef.page.DownloadBtn.IsChecked == true;
                }
                if (trimList)
                {
                    // The test-then-XOR pattern used throughout clears a flag only when it is set;
                    // XOR alone would set a clear flag.
                    if ((pageRef.page.state & bState.rmSBarUpdate) == bState.rmSBarUpdate) pageRef.page.state = pageRef.page.state ^ bState.rmSBarUpdate;
                    int trimFrom;
                    // Removing from trimFrom to the end drops the oldest 963 entries, or 234
                    // entries on cards with total space of 100000 or less. For example, 1000
                    // entries become 37. A shorter list keeps its newest entry.
                    if (pageRef.page.card.totalsapce > 100000u) trimFrom = Math.Max(1, pageRef.page.rds.AllFile.Count - 963);
                    else trimFrom = Math.Max(1, pageRef.page.rds.AllFile.Count - 234);
                    while (trimFrom < pageRef.page.rds.AllFile.Count) pageRef.page.rds.AllFile.RemoveAt(trimFrom);
                    // Set to 1 when the clip selection below is reset, so the slider's temporary
                    // values are refreshed at the end of the trim.
                    byte rotUpdate = 0;
                    if (pageRef.page.ClipStartBtn.IsChecked == false)
                    {
                        // CutSFile stripped of dashes, underscores and ".avi" gives its first 16
                        // characters: the stamp plus four suffix characters. These are compared
                        // with Substring(2, 16) of each entry.
                        int startIndex = pageRef.page.rds.AllFile.FindIndex(a1 => a1.Substring(2, 16) == TL.CutSFile.Replace("-", "").Replace("_", "").Replace(".avi", "").Substring(0, 16));
                        // The start clip fell out of the trimmed list, so the clip selection is
                        // cleared and all three buttons are checked.
                        if (startIndex < 0)
                        {
                            rotUpdate = 1;
                            pageRef.page.DownloadBtn.IsChecked = true;
                            pageRef.page.ClipEndBtn.IsChecked = true;
                            pageRef.page.ClipStartBtn.IsChecked = true;
                            pageRef.page.ProcessRmAesLIB(GarbeLix.RmAES.Status.ClearClip, "");
                            pageRef.page.Slide.CutS = -1;
                            pageRef.page.Slide.CutE = -1;
                            int endIndex;
                            string cutFile;
                            // The new start clip is the old end clip if it is still listed;
                            // otherwise it is the last, oldest entry.
                            if (!string.IsNullOrEmpty(TL.CutEFile))
                            {
                                endIndex = pageRef.page.rds.AllFile.FindIndex(a1 => a1.Substring(2, 16) == TL.CutEFile.Replace("-", "").Replace("_", "").Replace(".avi", "").Substring(0, 16));
                                if (endIndex >= 0)
                                {
                                    pageRef.page.gcd.tmpCutSF = cutFile = TL.CutEFile;
                                    pageRef.page.gcd.CurWantPFile = TL.CutSFile = cutFile;
                                    pageRef.page.Slide.SetCursorPos(endIndex, 0);
                                }
                                else
                                {
                                    // The Insert chain yields the prefix, then yy-MM-dd_HH-mm-ss_,
                                    // four characters and a dash. Substring(2) drops the prefix,
                                    // so stripping separators again gives the same 16 characters
                                    // used in lookups.
                                    string lastName = pageRef.page.rds.AllFile[pageRef.page.rds.AllFile.Count - 1].Insert(4, "-").Insert(7, "-").Insert(10, "_").Insert(13, "-").Insert(16, "-").Insert(19, "_").Insert(24, "-");
                                    pageRef.page.gcd.tmpCutSF = cutFile = lastName.Substring(2);
                                    pageRef.page.gcd.CurWantPFile = TL.CutSFile = cutFile;
                                    // This lookup finds the last index, because the name was built
                                    // from that entry.
                                    endIndex = pageRef.page.rds.AllFile.FindIndex(a1 => a1.Substring(2, 16) == pageRef.page.gcd.CurWantPFile.Replace("-", "").Replace("_", "").Replace(".avi", "").Substring(0, 16));
                                    pageRef.page.Slide.SetCursorPos(endIndex, 0);
                                }
                            }
                            else
                            {
                                string lastName = pageRef.page.rds.AllFile[pageRef.page.rds.AllFile.Count - 1].Insert(4, "-").Insert(7, "-").Insert(10, "_").Insert(13, "-").Insert(16, "-").Insert(19, "_").Insert(24, "-");
                                pageRef.page.gcd.tmpCutSF = cutFile = lastName.Substring(2);
                                pageRef.page.gcd.CurWantPFile = TL.CutSFile = cutFile;
                            }
                            // The preview is loaded for the new start clip before the markers are
                            // hidden and the slider style is reset.
                            pageRef.page.ProcessRmAesLIB(GarbeLix.RmAES.Status.LoadPreview, pageRef.page.gcd.CurWantPFile);
                            pageRef.page.Slide.EndShears.Visibility = Visibility.Hidden;
                            pageRef.page.Slide.EndMarker.Visibility = Visibility.Hidden;
                            pageRef.page.Slide.StartShears.Visibility = Visibility.Hidden;
                            pageRef.page.Slide.StartMarker.Visibility = Visibility.Hidden;
                            pageRef.page.Slide.ShearsMaskRange.Visibility = Visibility.Hidden;
                            pageRef.page.Slide.UpdateDefaultStyle();
                            if ((pageRef.page.state & bState.rmDnPwdEvt) == bState.rmDnPwdEvt) pageRef.page.state = pageRef.page.state ^ bState.rmDnPwdEvt;
                            // Pending edit and end-clip state are cleared so no old end point
                            // survives the reset.
                            pageRef.page.gcd.DnEdtfName = "";
                            pageRef.page.gcd.tmpCurWantPF = null;
                            pageRef.page.gcd.tmpCutNFId = 0;
                            pageRef.page.gcd.tmpCutEF = cutFile = "";
                            TL.CutEFile = cutFile;
                            // Sends the download message with cmd "0" through SetMSG, clears
                            // lfiles, turns auto-rotate on and sends TL stop through SetCMD, in
                            // that order.
                            pageRef.page.mRe.code = Win.MSG_RMPB_DNLOAD;  //COLSE Thread
                            pageRef.page.mRe.cmd = "0";
                            SetMSG(pageRef.page.mRe);
                            if (pageRef.page.lfiles.Count > 0)
                            {
                                pageRef.page.lfiles.Clear();
                                OutLog("lfiles clear[2]");
                            }
                            pageRef.page.ProcessRmAesLIB(GarbeLix.RmAES.Status.AutoRotate, "1");
                            pageRef.page.mRp.code = TL.MSG_TL_STOP;
                            SetCMD(pageRef.page.mRp);
                        }
                    }
                    if (rotUpdate == 1) pageRef.page.Slide.RotUpdateVarTemp();
                }
                // Logs the last, oldest entry as sf and the first entry as ef, without the prefix.
                if (pageRef.page.rds.AllFile.Count > 1)
                    OutLog(" >>>>>>>>>> aFile.Count: " + pageRef.page.rds.AllFile.Count.ToString()
                        + ", sf: " + pageRef.page.rds.AllFile[pageRef.page.rds.AllFile.Count - 1].Substring(2)
                        + ", ef: " + pageRef.page.rds.AllFile[0].Substring(2));
                // An empty list returns here, so no timer is scheduled and rlsIssue is left
                // unchanged.
                if (pageRef.page.rds.AllFile.Count != 0)
                {
                    RMPB_INFO ftpInfo = default(RMPB_INFO);
                    ftpInfo.code = PrilaVia.State.Connect;
                    ftpInfo.data = "FTP";
                    pageRef.page.cbDataOut.Invoke(null, new MainPageEventArgs() { rpbInfo = ftpInfo });
                    // aFile0 is cleared only after a listing that kept entries, which disables the
                    // anchor check until it is set again.
                    pageRef.page.gcd.aFile0 = null;
                    if ((pageRef.page.state & bState.rmWait5MinDnFld) == bState.rmWait5MinDnFld) pageRef.page.state = pageRef.page.state ^ bState.rmWait5MinDnFld;
                    // rmDn2Fld marks a pending folder refresh; the missing-anchor path sets it.
                    if ((pageRef.page.state & bState.rmDn2Fld) == bState.rmDn2Fld)
                    {
                        if ((pageRef.page.Slide.state & RmSlider.rState.ReNewFldING) == RmSlider.rState.ReNewFldING) pageRef.page.Slide.state ^= RmSlider.rState.ReNewFldING;
                        // The slider is rebuilt from the new list before any index is applied to
                        // it.
                        pageRef.page.Slide.ReInialize(pageRef.page.rds);
                        if (!string.IsNullOrEmpty(pageRef.page.gcd.strPlaySIdxFN) && !string.IsNullOrEmpty(pageRef.page.gcd.CurWantPFile))
                        {
                            // Unlike the trim lookups, ".avi" is not stripped here; only dashes
                            // and underscores are removed before taking 16 characters.
                            int wantIndex = pageRef.page.rds.AllFile.FindIndex(x => x.Substring(2, 16) == pageRef.page.gcd.CurWantPFile.Replace("-", "").Replace("_", "").Substring(0, 16));
                            pageRef.page.gcd.v.PlayStartIndex = pageRef.page.rds.AllFile.FindIndex(x => x.Substring(2, 16) == pageRef.page.gcd.strPlaySIdxFN.Substring(0, 16));
                            OutLog("<<< 2. gcd.v.PlayStartIndex : " + pageRef.page.gcd.v.PlayStartIndex.ToString() + " >>> gcd.CurWantPFile: " + pageRef.page.gcd.CurWantPFile);
                            // An unknown play start falls back to the oldest entry, and its name
                            // without the prefix is stored.
                            if (pageRef.page.gcd.v.PlayStartIndex < 0)
                            {
                                pageRef.page.gcd.v.PlayStartIndex = pageRef.page.rds.AllFile.Count - 1;
                                pageRef.page.gcd.strPlaySIdxFN = pageRef.page.rds.AllFile[pageRef.page.gcd.v.PlayStartIndex].Substring(2);
                            }
                            // With auto-play requested or the wanted file gone, a one-second
                            // AutoPlayClock is created only when none exists, so repeated passes
                            // add no second handler.
                            if ((pageRef.page.state & bState.rmDn2FldAutoPlay) == bState.rmDn2FldAutoPlay || wantIndex < 0)
                            {
                                if ((pageRef.page.state & bState.rmDn2FldAutoPlay) == bState.rmDn2FldAutoPlay) pageRef.page.state = pageRef.page.state ^ bState.rmDn2FldAutoPlay;
                                if (pageRef.page.AutoPlayClock == null)
                                {
                                    pageRef.page.AutoPlayClock = new DispatcherTimer();
                                    pageRef.page.AutoPlayClock.Interval = TimeSpan.FromSeconds(1);
                                    pageRef.page.AutoPlayClock.Tick += pageRef.page._AutoPlay_Tick;
                                    pageRef.page.AutoPlayClock.Start();
                                }
                            }
                            else if (wantIndex >= 0)
                            {
                                // The cursor moves to the wanted file only when clip start is
                                // checked; the track from PlayStartIndex to wantIndex is skipped
                                // on the first run.
                                if (pageRef.page.ClipStartBtn.IsChecked == true) pageRef.page.Slide.SetCursorPos(wantIndex, 0);
                                if ((pageRef.page.state & bState.rmfirstTime) != bState.rmfirstTime) pageRef.page.Slide.SetCursorTrack(pageRef.page.gcd.v.PlayStartIndex, wantIndex);
                                // A queued download starts only while the download prompt is
                                // hidden, and is then cleared so it runs once.
                                if (!string.IsNullOrEmpty(pageRef.page.gcd.LastWantDnAvi) && pageRef.page.DnPmt.Visibility == Visibility.Hidden)
                                {
                                    pageRef.page.ProcessFtpLIB(GarbeLix.FTP.Status.Download, pageRef.page.gcd.LastWantDnAvi);
                                    pageRef.page.gcd.LastWantDnAvi = null;
                                }
                            }
                        }
                        else if ((pageRef.page.state & bState.rmDn2FldAutoPlay) == bState.rmDn2FldAutoPlay)
                        {
                            pageRef.page.state = pageRef.page.state ^ bState.rmDn2FldAutoPlay;
                            if (pageRef.page.AutoPlayClock == null)
                            {
                                pageRef.page.AutoPlayClock = new DispatcherTimer();
                                pageRef.page.AutoPlayClock.Interval = TimeSpan.FromSeconds(1);
                                pageRef.page.AutoPlayClock.Tick += pageRef.page._AutoPlay_Tick;
                                pageRef.page.AutoPlayClock.Start();
                            }
                        }
                        RMPB_INFO folderInfo = default(RMPB_INFO);
                        folderInfo.code = PrilaVia.State.DnFolder;
                        folderInfo.data = "3";
                        pageRef.page.cbDataOut.Invoke(null, new MainPageEventArgs() { rpbInfo = folderInfo });
                        // rmDn2Fld is known to be set inside this branch, so the XOR clears it.
                        pageRef.page.state = pageRef.page.state ^ bState.rmDn2Fld;
                    }
                    else
                    {
                        pageRef.page.InitScaleClock = new DispatcherTimer();
                        // A 40 ms tick drives _InitScale_Tick when no folder download is pending.
                        pageRef.page.InitScaleClock.Interval = TimeSpan.FromMilliseconds(40);
                        pageRef.page.InitScaleClock.Tick += pageRef.page._InitScale_Tick;
                        pageRef.page.InitScaleClock.Start();
                    }
                }
                else
                {
                    return;
                }
                sorted = null;
                // On the first run a queued download is started here, whether or not a folder
                // refresh was pending.
                if ((pageRef.page.state & bState.rmfirstTime) == bState.rmfirstTime && !string.IsNullOrEmpty(pageRef.page.gcd.LastWantDnAvi))
                {
                    pageRef.page.ProcessFtpLIB(GarbeLix.FTP.Status.Download, pageRef.page.gcd.LastWantDnAvi);
                    pageRef.page.gcd.LastWantDnAvi = null;
                }
                if ((pageRef.page.state & bState.rmUiDnEnd) == bState.rmUiDnEnd)
                {
                    pageRef.page.state = pageRef.page.state ^ bState.rmUiDnEnd;
                    if (!string.IsNullOrEmpty(pageRef.page.gcd.CurWantPFile))
                    {
                        // Matches 14 characters: the stamp plus the first two suffix characters.
                        int cursorIndex = pageRef.page.rds.AllFile.FindIndex(x => x.Substring(2, 14) == pageRef.page.gcd.CurWantPFile.Replace("_", "").Replace("-", "").Substring(0, 14));
                        if (cursorIndex >= 0) pageRef.page.Slide.SetCursorPos(cursorIndex, 0);
                    }
                }
                if ((pageRef.page.state & bState.rmTagClkSafeRot) == bState.rmTagClkSafeRot) pageRef.page.state = pageRef.page.state ^ bState.rmTagClkSafeRot;
                if ((pageRef.page.state & bState.rmDnRotFAL) == bState.rmDnRotFAL) pageRef.page.state = pageRef.page.state ^ bState.rmDnRotFAL;
                // The rotation wait is scheduled only while no RotWaitClock exists. TmTargetValue
                // receives the wait in seconds, narrowed to ushort.
                if (pageRef.page.RotWaitClock == null)
                {
                    // The stamp of the first entry is parsed with the current culture; a non-digit
                    // stamp throws here.
                    DateTime newest = DateTime.ParseExact(pageRef.page.rds.AllFile[0].Substring(2, 12), "yyMMddHHmmss", CultureInfo.CurrentCulture);
                    // Waits until the next five-minute boundary after the newest clip, plus twice
                    // the number in the three digits after its stamp (FTP entries end in the
                    // letter code). For example, minute 12 second 40 with 005 gives
                    // 2*60 + 20 + 10 = 150 seconds.
                    int waitSeconds = (4 - newest.Minute % 5) * 60 + (60 - newest.Second)
                        + Convert.ToInt32(pageRef.page.rds.AllFile[0].Substring(14, 3)) * 2;
                    // With set01m, a wait under 15 seconds is raised to 18; for example, 10
                    // becomes 18.
                    if ((pageRef.page.state & bState.set01m) == bState.set01m && waitSeconds < 15) waitSeconds = 18;
                    OutLog("        >>>>>>>>1 [ _RotWait_(" + waitSeconds.ToString() + ")SecTick ]");
                    pageRef.page.TmTargetValue = (ushort)waitSeconds;
                    pageRef.page.RotWaitClock = new DispatcherTimer();
                    pageRef.page.RotWaitClock.Interval = TimeSpan.FromSeconds(1);
                    pageRef.page.RotWaitClock.Tick += pageRef.page._RotWait_5MinTick;
                    pageRef.page.RotWaitClock.Start();
                    if ((pageRef.page.state & bState.rmDn2Fld) == bState.rmDn2Fld) pageRef.page.state = pageRef.page.state ^ bState.rmDn2Fld;
                }
                // rlsIssue is reset only by a pass that reaches the end with a non-empty list.
                pageRef.page.cnt.rlsIssue = 0;
                OutLog(" <<<<  FTP ROOTEND!   >>>>");
            }
        }
    }
}
