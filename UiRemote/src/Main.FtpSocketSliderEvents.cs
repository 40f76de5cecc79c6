/*
 * Handles status events from the FTP library, connect results from the TCP socket library, and
 * cursor events from the timeline slider. A connect sets FTP mode. The FTP start status reads
 * folder.lst and requests the top-level list, then each sub-folder list in turn, and each list is
 * validated, sorted and appended to rds.AllFile. Arrived clips move from AppBin to AppData, go to
 * the AES library for playback and chain to the next entry. Slider clicks find the clicked time in
 * rds.AllFile and either request that clip or set a cut end. The handlers share the state bit
 * flags, gcd, rds and several DispatcherTimers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using PrilaVia;
using static PrilaVia.UI;
using GarbeLix;
using static GarbeLix.RmAES;
using static GarbeLix.TcpSock;

namespace UiRemote
{  public partial class Main : UserControl
{
   /// <summary>
   /// Dispatches on the status code of the FTP event, one branch per code; any other code does
   /// nothing. Files the FTP side writes into RmGv.Path.AppBin are moved into RmGv.Path.AppData
   /// before they are read. e must be a GarbeLix.FTP.fEventArgs, because the cast uses as and
   /// rs.Info is read at once.
   /// </summary>
   protected internal void ReceivedFtpData(object sender, EventArgs e)
   {
      GarbeLix.FTP.fEventArgs rs = e as GarbeLix.FTP.fEventArgs;

      // Every status code is logged before dispatch.
      OutLog(rs.Info.code.ToString());

      if (rs.Info.code == GarbeLix.FTP.Status.RmFtpOK) // 正常的 92.9-RmVid 不知 0x00010000(RmFtpOK) 執行後回傳
      {
         // FTP start succeeded, so the view enters FTP mode and rebuilds its list from folder.lst.
         // rmClrAFiles makes the next accepted list replace rds.AllFile instead of being appended.
         // oldRtLst is emptied first so that replacement can store the previous list in it.
         string fl1 = RmGv.Path.AppData + "\\event.txt";
         string fl2 = RmGv.Path.AppData + "\\folder.lst";

         if (oldRtLst.Count > 0) oldRtLst.Clear();

         state |= bState.rmFtpMode;
         state |= bState.rmClrAFiles;

         Dispatcher.BeginInvoke(new Action(() => { BrdInfo.Text = "Use FTP DVR Mode ..."; }));

         // send msg to do vdc.exe mode 
         mRe.code = Win.MSG_LIVE_MODE;
         // mRe is a shared message field, so its code and cmd are overwritten before each SetMSG.
         mRe.cmd = "FtpMode";
         SetMSG(mRe);

         // Any old folder.lst in AppData is deleted first, because File.Move fails on an existing
         // target. A failed delete or move is only logged, and the code goes on with whatever file
         // is there.
         if (File.Exists(RmGv.Path.AppData + "\\folder.lst"))
         {
            try
            {
               File.Delete(fl2);
            }
            catch
            {
               OutLog("File.Delete folder.lst Fail!");
            }
         }

         // move .lst to AppData folder

         if (File.Exists(RmGv.Path.AppBin + "\\folder.lst"))
         {
            try
            {
               File.Move(RmGv.Path.AppBin + "\\folder.lst", fl2);
            }
            catch
            {
               OutLog("File.Move folder.lst Fail!");
            }
         }

         // move event.txt to AppData folder

         if (File.Exists(RmGv.Path.AppBin + "\\event.txt"))
         {
            // event.txt is moved the same way but is not read in this method.
            try
            {
               File.Move(RmGv.Path.AppBin + "\\event.txt", fl1);
            }
            catch
            {
               OutLog("File.Move event.txt Fail!");
            }

         } // EEE  move event.txt to AppData folder
                  
         #region ※ 讀取 folder.lst 檔內容, 下傳初次 Fld 的 root.lst ××

         // read buf from folder.lst,  ReferOut to ProcessFtpLIB()

         string Buf = File.Exists(fl2) ? File.ReadAllText(fl2) : "";
         // folder.lst holds one folder name per line. Splitting on both CR and LF with
         // RemoveEmptyEntries turns CRLF endings into clean names.
         char[] chr = { '\r', '\n' };
         string[] words;

         // An empty or missing folder.lst skips all of this; no list request is sent and no timer is started.
         if (!string.IsNullOrEmpty(Buf))
         {
            // Resets the monitor counter before any list is requested.
            gcd.RotMonitorCnt = 0;

            // The list monitor (_Rot_Tick) runs from FTP mode on; a click on the timeline stops it.
            Dispatcher.BeginInvoke(new Action(() =>
            {
               // The timer is created on the dispatcher thread. The null check keeps repeated
               // RmFtpOK events from stacking a second 1-second timer.
               if (RotClock == null)
               {
                  RotClock = new DispatcherTimer();
                  RotClock.Interval = TimeSpan.FromSeconds(1);
                  RotClock.Tick += new EventHandler(_Rot_Tick);
                  RotClock.Start();
               }
            }));

            // set01m marks that no list was loaded yet. The first clip that arrives in NextAviWant
            // clears it, and while it is set a slider click leaves RotWaitClock running.
            if (rds.AllFile == null) state |= bState.set01m;

            // If the text NULL or null appears anywhere, there are no sub-folder names. Only the
            // top-level list is requested, with an empty name, and gcd.tmpRotSub is cleared.
            if (Buf.Contains("NULL") || Buf.Contains("null"))  // folder.lst 為空檔
            {  
               gcd.tmpRotSub = null;

               // IniRotClock ticks _25Rots_Tick every 2.5 s until a WantFile event stops and nulls
               // it. The null check prevents a second timer.
               if (IniRotClock == null)
               {
                  IniRotClock = new DispatcherTimer();  //new
                  IniRotClock.Interval = TimeSpan.FromMilliseconds(2500);   //2500
                  IniRotClock.Tick += new EventHandler(_25Rots_Tick);
                  IniRotClock.Start();
               }

               ProcessFtpLIB(GarbeLix.FTP.Status.Inform01, "");            // read dnRoot.lst 
            }
            else
            {  // 粹取資料夾檔名
               // Example: a folder.lst of A, B and C on three lines gives three words. A is
               // requested now; B and C go into gcd.lSublst and are requested one per finished
               // list in the WantFile branch.
               words = Buf.Split(chr, StringSplitOptions.RemoveEmptyEntries);
               OutLog(" >>>>>>>>>> words.Length : " + words.Length.ToString());

               if (words.Length > 0)
               {
                  for (int j = 0; j < words.Length; j++)
                  {
                     if (j == 0) // 首字串存於 gcd.tmpRotSub
                     {
                        // An existing gcd.lSublst is kept, so names already queued stay ahead of
                        // the new ones.
                        if (gcd.lSublst == null) gcd.lSublst = new List<string>();

                        gcd.LastWantDnLst = words[j];

                        int k = 0;

                        // Waits for gcd.hLiEvt to leave the signaled state before sending a
                        // request. The loop repeats only while the wait returns something other
                        // than WAIT_TIMEOUT. An unsignaled event costs one 100 ms wait; a signaled
                        // one costs at most ten rounds.
                        while (WaitForSingleObject(gcd.hLiEvt, 100) != WAIT_TIMEOUT && k < 10) // 10x100 = 1 sec. time-out
                        {
                           System.Threading.Thread.Sleep(100);
                           k++;
                        }

                        if (IniRotClock == null)
                        {
                           IniRotClock = new DispatcherTimer();  //new
                           IniRotClock.Interval = TimeSpan.FromMilliseconds(2500);   //2500
                           IniRotClock.Tick += new EventHandler(_25Rots_Tick);
                           IniRotClock.Start();
                        }

                        // gcd.tmpRotSub records which list is being fetched, and Inform01 asks the
                        // FTP library to download that folder's list.
                        gcd.tmpRotSub = words[j];
                        ProcessFtpLIB(GarbeLix.FTP.Status.Inform01, words[j]);      // dnRoot.lst  append one time
                     }
                     else // others -> sublst
                     {
                        gcd.lSublst.Add(words[j]);
                     }

                  } // FFF j-loop ....

               } // EEE words.Length > 0

            }  // EEE has no NULL text ....

         } // EEE  粹取資料夾檔名

         #endregion  EEE 讀取 folder.lst 檔內容...

      } // EEE rs.Info.code == GarbeLix.FTP.Status.RmFtpOK 

      else if (rs.Info.code == GarbeLix.FTP.Status.cbInform01) // --- no folder.lst, dnRoot.list create OK
      {
         // Only updates the status text; the list itself arrives later as a WantFile event.
         Dispatcher.BeginInvoke(new Action(() => { BrdInfo.Text = "Wait File list progress ..."; }));

      } // EEE - rs.Info.code == GarbeLix.FTP.Status.cbInform01

      else if (rs.Info.code == GarbeLix.FTP.Status.WantFile)
      {
         // WantFile means a requested file is ready in AppBin. A pending 2.5 s list timer is
         // stopped and released first, since the list it was waiting for has come.
         if (IniRotClock != null)
         {
            // cbWantFile
            IniRotClock.Stop();
            IniRotClock = null;
         }

         string fl;

         // rs.Info.data is a bare file name, such as root.lst or a folder-prefixed root.lst. The
         // old copy in AppData is deleted so the move can land.
         fl = RmGv.Path.AppData + "\\" + rs.Info.data;

         if (File.Exists(fl))
         {
            try
            {
               File.Delete(fl);
            }
            catch
            {
               OutLog("File.Delete root.lst Fail!");
            }
         }

         #region move .lst to AppData folder

         if (File.Exists(RmGv.Path.AppBin + "\\" + rs.Info.data))
         {
            try
            {
               File.Move(RmGv.Path.AppBin + "\\" + rs.Info.data, fl);
            }
            catch
            {
               OutLog("File.Move " + rs.Info.data + " Fail!");
            }
         }

         #endregion

         // Only list files are parsed; other names are just moved. Contains matches both the
         // top-level root.lst and any prefixed sub-folder list.
         if (rs.Info.data.Contains("root.lst")) // root.lst (include sub root.lst)......
         {
            string strPrefix;
            string Num1Fmt = "^\\d{12}$";             // 第一段格式
            string Num2Fmt = "^\\d{3}$";              // 第二段格式
            string[] tsm = { ".AVI", ".avi" };


            // The prefix is whatever stands in front of root.lst. Example: ABroot.lst gives AB,
            // and the top-level root.lst gives an empty prefix.
            strPrefix = rs.Info.data.Replace("root.lst", "");

            List<string> wordList = new List<string>();

            List<string> myNewList = new List<string>();

            List<string> DelmyLst = new List<string>();

            gcd.RotMonitorCnt = 0; // 避免在 ProcessFtpLIB 期間被 _25Rot_Tick frame代入

            byte ct = 0;

            // Polls up to 100 times at 40 ms, about 4 s in all, for the moved file to appear
            // before reading it.
            while (ct < 100) // 等待 .lst 檔出現 ~~ __ ~~
            {
               if (File.Exists(fl))
               {
                  break;
               }

               System.Threading.Thread.Sleep(40);
               ct++;
            }

            string[] words = File.ReadAllText(fl).Replace("\r", "").Replace("\t", "").Replace(" ", "").Replace("\n", "").Replace("-", "").Replace("_", "").Split(tsm, StringSplitOptions.RemoveEmptyEntries);

            // Tokens of any other length, such as stray text after the last extension, are dropped
            // without notice.
            wordList = words.Where(s => s.Length == 19).ToList<string>();   // 取得長度符合之檔案

            words = null;

            words = wordList.ToArray();

            wordList = null;

            // A 19-character token must be 12 digits, then 3 digits, then one of the four listed
            // codes. words keeps the length-filtered array so the count check below can tell
            // whether any token failed this test.
            wordList = words.Where(s => Regex.IsMatch(s.Substring(0, 12), Num1Fmt) && Regex.IsMatch(s.Substring(12, 3), Num2Fmt) && (s.Substring(15, 4) == "AZIN" || s.Substring(15, 4) == "AZST" || s.Substring(15, 4) == "NTRG" || s.Substring(15, 4) == "YNRG")).ToList<string>();

            OutLog("folder: " + strPrefix + ", words-len: " + words.Length.ToString() + ", wordList.count: " + wordList.Count.ToString());

            // One bad token rejects the whole list: wordList_Null is sent for this prefix and
            // nothing is added to rds.AllFile.
            if (words.Length != wordList.Count)
            {
               ProcessFtpLIB(GarbeLix.FTP.Status.wordList_Null, strPrefix);
            }
            else // ======================
            {
               if (rds.AllFile == null) rds.AllFile = new List<string>();

               foreach (string s2 in wordList)
               {
                  if (s2.Substring(12, 4) == "ZZZ1") OutLog("lst file 4Code => ZZZ1, must renew lst String! ");

                  // IsValidDateTimeFormat checks the 12-digit stamp. Accepted tokens get the
                  // folder prefix, or ** for the top-level list, so each top-level entry is 21
                  // characters long with the stamp at index 2.
                  if (IsValidDateTimeFormat(s2.Substring(0, 12)))
                  {
                     if (string.IsNullOrEmpty(strPrefix))
                        myNewList.Add("**" + s2);
                     else
                        myNewList.Add(strPrefix + s2);
                  }
               }

               // As above, a single invalid stamp rejects the whole list through wordList_Null.
               if (myNewList.Count != wordList.Count)
               {
                  OutLog("folder: " + strPrefix + ", myNewList.count: " + myNewList.Count.ToString() + ", wordList.count: " + wordList.Count.ToString());

                  ProcessFtpLIB(GarbeLix.FTP.Status.wordList_Null, strPrefix);

               }
               else
               {
                  // Sorts descending, first by the four characters at index 14, then by the
                  // 12-digit stamp. With a two-character prefix, index 14 holds the 3-digit number
                  // and the first code letter. Example: **190419150000002AZIN sorts before
                  // **190419160000001AZIN, because 002A is greater than 001A.
                  wordList = myNewList.OrderByDescending(x => x.Substring(14, 4)).ThenByDescending(y => y.Substring(2, 12)).ToList<string>();

                  // An empty accepted list ends processing through cbFilesOver on the UI thread,
                  // and this event requests no further sub-folder list.
                  if (wordList.Count == 0)
                  {
                     Dispatcher.BeginInvoke(new Action(() => { cbFilesOver(); }));
                  }
                  else
                  {
                     if (wordList.Count > 0) // New list
                     {
                        string[] TotList = null;
                        string[] AddList = null;

                           #region new substracted root.lst, rds.AllFile rebind
                           // 進入240 秒 clear rds.AllFile list 或 換PC succeed log 後 -- Rebind mode start --

                           if ((state & bState.rmClrAFiles) == bState.rmClrAFiles)
                           {
                              // The flag is known to be set here, so XOR clears it. For the first
                              // accepted list after rmClrAFiles is set, the previous rds.AllFile
                              // is copied to oldRtLst and emptied, so the new list replaces it.
                              state ^= bState.rmClrAFiles;

                              if (rds.AllFile.Count > 0)
                              {
                                 oldRtLst = new List<string>(rds.AllFile);

                                 rds.AllFile.Clear();
                              }
                           }

                           // An empty rds.AllFile takes the sorted list itself. Otherwise the new
                           // entries are appended after the old ones, so each folder's block stays
                           // sorted but the whole list is not resorted. Example: 5 old and 3 new
                           // entries give 8 elements, with the new ones at indices 5 to 7.
                           if (rds.AllFile.Count == 0)
                              rds.AllFile = wordList;
                           else
                           {
                              TotList = rds.AllFile.ToArray();  // 取得新、舊陣列

                              int oldLeng = TotList.Length;

                              Array.Resize(ref TotList, oldLeng + wordList.Count);

                              AddList = wordList.ToArray();

                              Array.Copy(AddList, 0, TotList, oldLeng, wordList.Count);

                              rds.AllFile = TotList.ToList<string>();
                           }

                           #endregion
                     } // EEE  New list

                        #region 理認 Sub root.lst 遞交下傳
                        // 認定有 Sub list 繼續
                        if (gcd.lSublst != null)
                        {
                           // Chains the sub-folder lists: each finished list requests the next
                           // name in gcd.lSublst and removes it, so lists arrive one at a time.
                           // Once the queue is empty it is set to null and clrRotWaitClock runs on
                           // the UI thread.
                           if (gcd.lSublst.Count > 0)
                           {
                              gcd.LastWantDnLst = gcd.lSublst[0];

                              int k = 0;

                              // Uses the same bounded wait on gcd.hLiEvt as the first list
                              // request.
                              while (WaitForSingleObject(gcd.hLiEvt, 100) != WAIT_TIMEOUT && k < 10) // 10x100 = 1 sec. time-out
                              {
                                 System.Threading.Thread.Sleep(100);
                                 k++;
                              }

                              if (IniRotClock == null)
                              {
                                 IniRotClock = new DispatcherTimer();
                                 IniRotClock.Interval = TimeSpan.FromMilliseconds(2500);
                                 IniRotClock.Tick += new EventHandler(_25Rots_Tick);
                                 IniRotClock.Start();
                              }

                              gcd.tmpRotSub = gcd.lSublst[0];
                              ProcessFtpLIB(GarbeLix.FTP.Status.Inform01, gcd.lSublst[0]);
                              gcd.lSublst.RemoveAt(0);

                           }
                           else
                           {
                              gcd.lSublst = null;
                              Dispatcher.BeginInvoke(new Action(() => { clrRotWaitClock(); }));
                           }
                        }
                        #endregion
                        #region 非 Sub root.lst act
                        // 非 Sub root.lst 初次或 Clock tick 時
                        if (string.Compare(rs.Info.data, 0, "root.lst", 0, 8) == 0)
                        {
                           // Comparing the first 8 characters with root.lst is true only for the
                           // top-level list, whose name has no prefix; a sub-folder list does not
                           // start playback. With at least one entry, cbInitAvi is posted and
                           // cnt.rlsIssue is reset.
                           rds.app = RmGv.app;

                           if (rds.AllFile.Count != 0) // Has File to download
                           {
                              Dispatcher.BeginInvoke(new Action(() => {
                                 // UI root-proc
                                 cbInitAvi();
                              }));
                              cnt.rlsIssue = 0;
                           }
                        }
                        #endregion

                  } // EEE wordList.Count == 0

               } // EEE ~ new.lst

            } // EEE  words.Length != wordList.Count  2020-10-26

         } // EEE root.lst (include sub root.lst)......
      }

      else if (rs.Info.code == GarbeLix.FTP.Status.NewRoot) // cbRotFlush
      {
         // NewRoot starts the folder clock through DoFldClock unless FldClock already exists. That
         // check runs on the UI thread.
         Dispatcher.BeginInvoke(new Action(() => { if (FldClock == null) DoFldClock(); }));
      }

      // 進入 as File Download Complete Process & Wave play to End & Slide Playing -----

      else if (rs.Info.code == GarbeLix.FTP.Status.NextAviWant && (state & bState.rmUiDnEnd) != bState.rmUiDnEnd) 
      { 
         // NextAviWant means a clip finished downloading; this branch is skipped while rmUiDnEnd
         // is set, and a slider click clears that flag. The file moves from AppBin to AppData
         // under the same name, and a failed move is only logged.
         string fl = RmGv.Path.AppData + "\\" + rs.Info.data;

         #region 把檔名同號存檔案

         if (File.Exists(RmGv.Path.AppBin + "\\" + rs.Info.data))
         {
            try
            {
               File.Move(RmGv.Path.AppBin + "\\" + rs.Info.data, fl);
            }
            catch (DirectoryNotFoundException  ex)
            {
               OutLog("cbAviSCS File.Move(DirectoryNotFoundException) " + ex.Message + " Error!");
            }
            catch (Exception ex)
            {
               OutLog("cbAviSCS File.Move(Exception) " + ex.Message + " Error!");
            }
         }

         #endregion

         // XOR runs only after the test, so this clears inOwRangDnAviFAL and never sets it.
         if ((state & bState.inOwRangDnAviFAL) == bState.inOwRangDnAviFAL) state ^= bState.inOwRangDnAviFAL;

         // gcd.lastAviTick holds Environment.TickCount of the previous arrival, with 0 meaning
         // none yet. The gap between arrivals is logged in seconds, so arrivals 1500 ms apart log
         // 1.5.
         if (gcd.lastAviTick == 0)
         {
            OutLog(rs.Info.data + ", lastAviTick is 0");
            gcd.lastAviTick = Environment.TickCount;
         }
         else
         {
            OutLog(rs.Info.data + ", AVI下載與上筆檔案時間差: " + (double)((Environment.TickCount - gcd.lastAviTick) / 1000.0000) + " 秒");
            gcd.lastAviTick = Environment.TickCount;
         }

         // 避免鎖定播放來源以及等待操作檔名重播 少用

         if ((state & bState.rmTabClkAviLck) == bState.rmTabClkAviLck && RmGv.app.TabId == 1)
         {
            // A pending tab-click lock on the first tab is cleared, and rmRePlayAvi asks the AES
            // side to replay with tab 1.
            state ^= bState.rmTabClkAviLck;
            ProcessRmAesLIB(GarbeLix.RmAES.Status.rmRePlayAvi, "1"); // this is 1st Tab
         }

         if ((state & bState.rmClickChk) == bState.rmClickChk) // 是否為操作播放引起的下載 dnY-.AVI
         {
            // rmClickChk is set by a slider click in ReceivedSliderPage and consumed by the first
            // clip that arrives after it.
            state ^= bState.rmClickChk; // Click event nothing to do  // --- next step <<

            if (!string.IsNullOrEmpty(gcd.CurWantPFile))
            {
               // Compares the first 26 characters of the wanted name and the arrived name. A
               // mismatch means some other clip arrived after the click.
               if (string.Compare(gcd.CurWantPFile, 0, rs.Info.data, 0, 26) != 0)  // dnY-20190419_150000.AVI
               {  // Click 下載結束到檔名不同時,刪除

                  try
                  {
                     File.Delete(fl);
                     
                     // EntryIndex gives the wanted file's position in rds.AllFile, or a negative
                     // value. The return skips the set01m clearing and next-clip steps below. A
                     // failed delete is only logged and falls through to those steps.
                     int i = EntryIndex(gcd.CurWantPFile);
                     
                     if (i >= 0)
                     {
                        var s = rds.AllFile[i];
                        
                        // The insertions rebuild the dashed name from a 21-character entry, and
                        // each index counts the characters already inserted. Example:
                        // **190419150000001AZIN becomes **19-04-19_15-00-00_001A-ZIN, which
                        // RootWantAvi requests again.
                        var n = s.Insert(4, "-").Insert(7, "-").Insert(10, "_").Insert(13, "-").Insert(16, "-").Insert(19, "_").Insert(24, "-");

                        // 補下載最後更改過的檔
                        ProcessFtpLIB(GarbeLix.FTP.Status.RootWantAvi, n);
                     }

                     return;
                  }
                  catch
                  {
                    OutLog(" Delete file: " + fl + " fail! ...");
                  }
               }
               else ProcessRmAesLIB(GarbeLix.RmAES.Status.CutStart, rs.Info.data); // dnY-20190419_150000.AVI
            }
            else ProcessRmAesLIB(GarbeLix.RmAES.Status.CutStart, rs.Info.data); // dnY-20190419_150000.AVI
         }

         #region ##### dnY-xxxxx.AVI SCS Tick , not click
         // 进入dn資料後,並非使用者下载結行播放
         else
         {
            // 剪接模式下的下載
            if ((state & bState.rmDnSEdtNotaFile) == bState.rmDnSEdtNotaFile)
            {
               // During cut editing a downloaded clip goes straight to CutStart and the method
               // returns, so no next clip is fetched.
               state ^= bState.rmDnSEdtNotaFile;

               ProcessRmAesLIB(GarbeLix.RmAES.Status.CutStart, rs.Info.data); // dnY-20190419_150000.AVI

               return;
            }

            // The file is checked at its AppData path, where the move above placed it.
            FileInfo fi = new FileInfo(RmGv.Path.AppData + "\\" + rs.Info.data);

            // A file with data is played and the threshold is lowered to 8. An empty or missing
            // file is not played, and the threshold is raised to 10.
            if (fi.Exists && fi.Length > 0)
            {
               ProcessRmAesLIB(GarbeLix.RmAES.Status.CutStart, rs.Info.data); // dnY-20190419_150000.AVI

               dnTholdValue = 8;
            }
            else
            {
               dnTholdValue = 10;
            }

            fi = null;

         } // EEE

         #endregion

         // The first clip that reaches this point clears set01m and the FTP status text.
         if ((state & bState.set01m) == bState.set01m)
         {
            state ^= bState.set01m;
            Dispatcher.BeginInvoke(new Action(() => { BrdInfo.Text = ""; })); // FTP Mode clear string ..
         }

         

         // The clip's name without its dashes and underscores is the entry after its 2-character
         // prefix (entries are 21 characters).
         int k = rds.AllFile.FindIndex(x => x.Substring(2) == Path.GetFileNameWithoutExtension(rs.Info.data).Replace("-", "").Replace("_", ""));

         // The arrived name is stripped and matched. Example: 19-04-19_15-00-00_001A-ZIN.AVI
         // becomes 190419150000001AZIN and matches **190419150000001AZIN. Only a match at index 1
         // or later fetches more; a match at index 0 or no match (-1) ends the chain.
         if (k > 0)
         {
            string SS1;
            int ke;
            int r1;

            ke = EntryIndex(gcd.CurWantPFile);

            r1 = -1;

            // r1 is the distance between the wanted entry and the arrived one; it is only logged.
            if (ke >= 0 && k >= 0) r1 = ke - k;

            OutLog("~~~~ ((( ke: " + ke.ToString() + ", k: " + k.ToString() + " ))) ~~~~ , CurWantPFile: " + gcd.CurWantPFile + ", r1: " + r1.ToString());

            // The next clip is the entry one place earlier in rds.AllFile, which inside one sorted
            // block has the later sort key. It is reformatted and passed with gcd.hRunEvt to
            // FetchNextClip on the UI thread.
            SS1 = rds.AllFile[k - 1].Insert(4, "-").Insert(7, "-").Insert(10, "_").Insert(13, "-").Insert(16, "-").Insert(19, "_").Insert(24, "-");

            Dispatcher.BeginInvoke(new Action(() => { FetchNextClip(SS1, gcd.hRunEvt); }));

         } // AAA  if (k > 0)
      }

      else if (rs.Info.code == GarbeLix.FTP.Status.AviFail)
      {
         // AviFail only logs and, for a name of 16 characters or more, shows it in the status
         // text; nothing is retried here.
         OutLog("   cbAviFAL, data: " + rs.Info.data);
         OutLog("   cbAviFAL, gcd.CurWantPFile: " + gcd.CurWantPFile);

         if (string.IsNullOrEmpty(rs.Info.data)) return; // dnY-20190419_150000.AVI
         if (rs.Info.data.Length < 16) return;

         Dispatcher.BeginInvoke(new Action(() => { BrdInfo.Text = "Faile Avi: " + rs.Info.data; })); // Display FAL-AVI name
      } 

      else if (rs.Info.code == GarbeLix.FTP.Status.cbAviLck) // cbHiLckClock
      {
         // ReCheckClock is posted only when AviLckClock is null at the time of the event.
         if (AviLckClock == null)
         {
            Dispatcher.BeginInvoke(new Action(() => { ReCheckClock(); }));
         }
      }

      else if (rs.Info.code == GarbeLix.FTP.Status.RmFtpOnError)
      {
         // An FTP error in FTP mode shows cbShowArdt only if no list was ever loaded. Outside FTP
         // mode, the ArdtMode message is sent instead.
         if ((state & bState.rmFtpMode) == bState.rmFtpMode)
         {
            if (rds.AllFile == null)
            {
               Dispatcher.BeginInvoke(new Action(() => { cbShowArdt(); }));
            }
         }
         else
         {
            mRe.code = Win.MSG_LIVE_MODE;
            mRe.cmd = "ArdtMode";
            SetMSG(mRe);
         }
      }

      else if (rs.Info.code == GarbeLix.FTP.Status.ChgRooting) 
      {
         // ChgRooting carries 0 or 1; any other value does nothing. For 0, a folder.lst left in
         // AppBin is deleted before Initialize, so the next RmFtpOK does not move an old one.
         if (string.Compare(rs.Info.data,"0") == 0)
         {
            if (File.Exists(RmGv.Path.AppBin + "\\folder.lst"))
            {
               try { File.Delete(RmGv.Path.AppBin + "\\folder.lst"); }
               catch { OutLog("File.Move folder.lst Fail!"); }
            }

            // The probe found the device's folder: the FTP start (logs, folder.lst, then RmFtpOK).
            ProcessFtpLIB(GarbeLix.FTP.Status.Initialize, RmGv.ip);
         }
         else if (string.Compare(rs.Info.data, "1") == 0)
         {
            // For 1, an SC2IP replay-process event goes to the page through cbDataOut.
            RMPB_INFO r1 = new RMPB_INFO();

            r1.code = PrilaVia.State.cbRplayProc;
            r1.data = "SC2IP";

            MainPageEventArgs GenUIEvt = new MainPageEventArgs();
            GenUIEvt.rpbInfo = r1;
            cbDataOut(null, GenUIEvt);
         }

      }

      else if (rs.Info.code == GarbeLix.FTP.Status.NewRTLst) // ⇐ 'd' 從 RMvid.exe core tcpsock 觸發...
      {
         // NewRTLst raises cbShowLibWaitTime with data 1 through cbDataOut.
         RMPB_INFO r1 = new RMPB_INFO();

         r1.code = PrilaVia.State.cbShowLibWaitTime;
         r1.data = "1"; // pass code

         MainPageEventArgs GenUIEvt = new MainPageEventArgs();
         GenUIEvt.rpbInfo = r1;
         cbDataOut(null, GenUIEvt);
      }
   }

   /// <summary>
   /// Handles the socket library's connect result; any code other than cbConnectOK and
   /// cbConnectFail is ignored. e must be an SEventArgs.
   /// </summary>
   protected internal void ReceivedSockData(object sender, EventArgs e)
   {
      SEventArgs cf = e as SEventArgs;

      switch (cf.Ifo.code)
      {

         case (GarbeLix.TcpSock.Status.cbConnectOK):

            OutLog("cbConnectOK");
            // A successful connect sets FTP mode, asks the socket side to show the mode, sends the
            // page an FTP replay-process event and sends the FtpMode message.
            state |= bState.rmFtpMode;

            ProcessSockLIB(GarbeLix.TcpSock.Status.rmShowMode, ""); // On ShowMode is DVRMODE ... - DxxX, DSTX, DATX

            RMPB_INFO r1 = new RMPB_INFO();

            r1.code = PrilaVia.State.cbRplayProc;
            r1.data = "FTP";
            
            MainPageEventArgs GenUIEvt = new MainPageEventArgs();
            GenUIEvt.rpbInfo = r1;
            cbDataOut(null, GenUIEvt);

            // send msg to do vdc.exe mode 
            mRe.code = Win.MSG_LIVE_MODE;
            mRe.cmd = "FtpMode";
            SetMSG(mRe);

            // Folder discovery starts only when FldClock is null. Without an address, an 800 ms
            // timer runs _Fld_Tick; with one, showTryFtpMD is sent to the FTP library with
            // RmGv.ip.
            if (FldClock == null)
            {
               if (string.IsNullOrEmpty(RmGv.ip))
               {
                  OutLog(" <<<<<<<<<<  RmGv.ip is ~null~ >>>>>>>>");
                  // setup 800ms timer Tick Allowe Fld 
                  FldClock = new DispatcherTimer();
                  FldClock.Interval = TimeSpan.FromMilliseconds(800);
                  FldClock.Tick += new EventHandler(_Fld_Tick);
                  FldClock.Start();
               }
               else
               {
                  ProcessFtpLIB(GarbeLix.FTP.Status.showTryFtpMD, RmGv.ip);

               }
            }
            break;


         case (GarbeLix.TcpSock.Status.cbConnectFail):

            // A failed connect still asks for the mode display and switches to ArdtMode; rmFtpMode
            // is not set here.
            OutLog("cbConnectFail");
            ProcessSockLIB(GarbeLix.TcpSock.Status.rmShowMode, ""); // Show is DVRMODE(pasive FTP) plese wait timeout to ArdtMode

            // send msg to do vdc.exe mode 
            mRe.code = Win.MSG_LIVE_MODE;
            mRe.cmd = "ArdtMode";
            SetMSG(mRe);

            break;
      }
   }

   /// <summary>
   /// Handles slider events. cbInitialize fills the date range text. cbCursorPoint either starts
   /// playback at the clicked time or sets a cut end, with a separate path once rmDn2Fld is set. e
   /// must be an RmPageEventArgs.
   /// </summary>
   protected internal void ReceivedSliderPage(object sender, EventArgs e)
   {
      RmPageEventArgs cb = e as RmPageEventArgs;

      if (cb.SliderInfo.code == State.cbInitialize)
      {
         SDText.Inlines.Clear();

         // Max and Min compare the 12-digit stamps at index 2 as text, which orders yyMMddHHmmss
         // correctly. rds.AllFile must hold at least one entry, since Max and Min throw on an
         // empty sequence.
         string MaxDate = rds.AllFile.Max(t => t.Substring(2, 12));
         string MinDate = rds.AllFile.Min(t => t.Substring(2, 12));

         // Only the date part is shown, with 20 put before the two-digit year, so the stamp
         // 190403000000 prints 2019-04-03.
         SDText.Inlines.Add(new Run("20" + MinDate.Substring(0, 2) + "-" + MinDate.Substring(2, 2) + "-" + MinDate.Substring(4, 2)
            + "\r\nto\r\n" + "20" + MaxDate.Substring(0, 2) + "-" + MaxDate.Substring(2, 2) + "-" + MaxDate.Substring(4, 2))); // set Run List Range >>> 20190403000000{12}

         // The slider data must start with a 12-digit yyMMddHHmmss stamp, or ParseExact throws.
         DateScrollText(DateTime.ParseExact(cb.SliderInfo.data.Substring(0, 12), "yyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture));
      }
      else if ((cb.SliderInfo.code == State.cbCursorPoint) && !((state & bState.rmDn2Fld) == bState.rmDn2Fld))
      {
         // rmSelectFilesEvt marks a click in progress and is cleared when the start or end path
         // finishes.
         state |= bState.rmSelectFilesEvt;

         byte Tint = 0;

         // A running RotWaitClock is stopped unless no list has loaded yet (set01m). Tint
         // remembers the stop, so rmWait5MinDnFld, cleared just below, is set again at the end of
         // the start path.
         if (RotWaitClock != null) // Run Wait frame
         {
            if ((state & bState.set01m) != bState.set01m)
            {
               OutLog(" 1.state: cbCursorPoint in... {RotWaitClock.Stop}");
               RotWaitClock.Stop();  // .Stop() accurately
               RotWaitClock = null;

               cnt.gRotTm = 0;
               Tint = 1;
            }
         }

         if ((state & bState.rmWait5MinDnFld) == bState.rmWait5MinDnFld) state ^= bState.rmWait5MinDnFld;

         // Entries match on the first 10 digits of the stamp (yyMMddHHmm), so the first entry in
         // list order within the clicked minute wins. Example: data starting 1904191503 matches
         // **190419150300001AZIN.
         int i = rds.AllFile.FindIndex(x => x.Substring(2, 10) == cb.SliderInfo.data.Substring(0, 10));

         if (i >= 0)
         {
            string SS = rds.AllFile[i].Insert(4, "-").Insert(7, "-").Insert(10, "_").Insert(13, "-").Insert(16, "-").Insert(19, "_").Insert(24, "-");

            if (Slide.StartShears.Visibility == Visibility.Visible) OutLog("Slide StartShears Visible!");

            //223 Added a pair of turn off button external effect ***
            if ((state & bState.inOwRangRunDnAvi) == bState.inOwRangRunDnAvi) state ^= bState.inOwRangRunDnAvi;

            // New file

            if (ClipStartBtn.IsChecked == true && Slide.StartShears.Visibility == Visibility.Hidden)
            {
               #region Slide Clip start trun-off....

               // Starting a new clip clears the password-cancel and download-end flags, so
               // NextAviWant events are handled again.
               if ((state & bState.rmPwdCancelEvt) == bState.rmPwdCancelEvt) state ^= bState.rmPwdCancelEvt; // bState.resetPwdRetry State fixed event

               if ((state & bState.rmUiDnEnd) == bState.rmUiDnEnd) state ^= bState.rmUiDnEnd;  // bState.rmDRepetition State fixed event

               // The 1-second list monitor is stopped at the click, and rmWait5MinDnFld is set.
               if (RotClock != null)
               {
                  gcd.RotMonitorCnt = 0; // _25Rot_Tick frame counter clear

                  RotClock.Stop();  // turn off when click Slider cursor

                  RotClock = null;

                  state |= bState.rmWait5MinDnFld;
               }

               // MSG_TL_RESTFILE goes out first; then rmClickChk is set so the next arrived clip
               // is checked against this click.
               mRp.code = TL.MSG_TL_RESTFILE;
               mRp.cmd = "";
               SetCMD(mRp);  // __ Core vdc: FileReady_Tick(); //  2019-06-20  return to Tick Timer

               state |= bState.rmClickChk;
          
               // Waits with no limit while gcd.hRmEvt is signaled, checking every 50 ms.
               while (WaitForSingleObject(gcd.hRmEvt, 50) != WAIT_TIMEOUT)
                  System.Threading.Thread.Sleep(50);

               // Outside FTP mode, the request goes out as a message carrying the dashed name. In
               // FTP mode, gcd.LastWantDnAvi is cleared, hLiEvt gets a bounded wait of up to six
               // 60 ms rounds, and RootWantAvi asks for the clip.
               if (!((state & bState.rmFtpMode) == bState.rmFtpMode))
               {
                  mRe.code = 0x0BF00400;
                  mRe.cmd = SS;
                  SetMSG(mRe);  // __ cbFTPcallBack
               }
               else
               {
                  gcd.LastWantDnAvi = null;

                  int k = 0;

                  while (WaitForSingleObject(gcd.hLiEvt, 60) != WAIT_TIMEOUT && k < 6)
                  {
                     System.Threading.Thread.Sleep(60);
                     k++;
                  }

                  ProcessFtpLIB(GarbeLix.FTP.Status.RootWantAvi, SS);
               }

               OutLog("ReceivedRmSlider cbCursorPoint: " + SS);

               // The name without its two-character prefix becomes the wanted file and the cut
               // start. The cut end is cleared, so each new click restarts the cut range.
               gcd.tmpCutSF = gcd.CurWantPFile = (TL.CutSFile = SS.Substring(2)); //  2020-07-29
               gcd.tmpCutEF = TL.CutEFile = "";   //  2020-07-29

               #endregion

               // dnMp3 is sent for the wanted file. The loop below then waits while the file
               // thread's state is exactly Background; a background thread that sleeps or blocks
               // reports more flags, which also ends the wait.
               ProcessRmAesLIB(GarbeLix.RmAES.Status.dnMp3, gcd.CurWantPFile);  // flush mp3

               while (GarbeLix.RmAES.sys.hFileProc.ThreadState == System.Threading.ThreadState.Background) System.Threading.Thread.Sleep(30);

               OutLog("\tclear: hFileProc ThreadState: " + GarbeLix.RmAES.sys.hFileProc.ThreadState.ToString());

               // The date scroller moves to the stamp of the matched entry, not to the raw click
               // data.
               DateScrollText(DateTime.ParseExact(rds.AllFile[i].Substring(2, 12), "yyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture));

               // The password controls are hidden and the drawing overlay is shown before
               // cbRplayStart goes to the page.
               DrawFlash.Visibility = Visibility.Visible;
               RtyPwd.Visibility = Visibility.Hidden;
               Password.Visibility = Visibility.Hidden;

               RMPB_INFO r1 = new RMPB_INFO();
               r1.code = PrilaVia.State.cbRplayStart;
               r1.data = ""; // pass code

               MainPageEventArgs GenUIEvt = new MainPageEventArgs();
               GenUIEvt.rpbInfo = r1;
               cbDataOut(null, GenUIEvt);

               // 대비 왓치 독 코드
               if (lfiles.Count > 0)
               {
                  // lfiles is trimmed to match the new wanted file. If its first item is that
                  // file, only that item is kept. If the file is elsewhere or absent, or no file
                  // is wanted, the whole list is cleared.
                  if (!string.IsNullOrEmpty(gcd.CurWantPFile))

                  {
                     int jlx = lfiles.FindIndex(u2 => u2.AvifName == gcd.CurWantPFile);
                     OutLog("ux: (" + jlx + ") gcd.CurWantPFile: " + gcd.CurWantPFile);

                     if (jlx == 0)
                     {
                        if (lfiles.Count > 1)
                        {
                           lfiles.RemoveRange(1, lfiles.Count - 1); // remove extra sub items
                        }
                     }
                     else // wd remove unsame type of one item, not All
                     {
                        if (lfiles.Count > 1)
                        {
                           OutLog("lfiles[0].AviName: " + lfiles[0].AvifName);
                           OutLog("lfiles[1].AviName: " + lfiles[1].AvifName);
                        }
                        else
                        {
                           OutLog("lfiles[0].AviName: " + lfiles[0].AvifName);
                           OutLog("gcd.CurWantPFile: " + gcd.CurWantPFile);
                        }

                        OutLog("lfiles clear[4]");
                        lfiles.Clear();
                     }

                  }
                  else
                  {
                     OutLog("lfiles clear[5]");
                     lfiles.Clear();
                  }
               }

               Slide.SetCursorTrack(0, 1073741823); // Cursor reset & Lock length = 0x3FFFFFFF -> reset and length

               // Playback restarts from index 0 with no start file, and rmfirstTime marks the
               // first clip of this play.
               gcd.v.PlayStartIndex = 0;
               gcd.strPlaySIdxFN = null;
               state |= bState.rmfirstTime;

               if (Tint == 1) state |= bState.rmWait5MinDnFld;

               if ((state & bState.rmSelectFilesEvt) == bState.rmSelectFilesEvt) state ^= bState.rmSelectFilesEvt;
            }
            else
            {
               // Clip end option...
               if (ClipStartBtn.IsChecked == false && ClipEndBtn.IsChecked == true)
               {  // Clip end selected ....

                  // With only the end button checked, the clicked entry becomes the cut end; the
                  // cut start from an earlier click is kept.
                  gcd.tmpCutEF = TL.CutEFile = (SS.Substring(2));

                  OutLog(" =========== TL.CutSFile: " + TL.CutSFile + " =====================");
                  OutLog(" =========== TL.CutEFile: " + TL.CutEFile + " =====================");

                  if ((state & bState.rmSelectFilesEvt) == bState.rmSelectFilesEvt) state ^= bState.rmSelectFilesEvt;

               }
            }
         }
         else OutLog(" i < 0, root.lst 內容不存在");

      } // EEE |= State.cbCursorPoint, but no options Not in timeline range -> bState.rmDn2Fld
      else if (cb.SliderInfo.code == State.cbCursorPoint && (state & bState.rmDn2Fld) == bState.rmDn2Fld)
      {  // 已經操作鑑錫 wave 播放時間軸
         // In the rmDn2Fld path, the cursor goes back to the current wanted file's entry when the
         // start button is checked. The match uses the first 10 digits after dashes and
         // underscores are removed; for example, 19-04-19_15-00-00_001A-ZIN gives 1904191500.
         OutLog(" State.cbCursorPoint && bState.rmDn2Fld ");

         if (!string.IsNullOrEmpty(gcd.CurWantPFile))
         {
            int i = rds.AllFile.FindIndex(x => x.Substring(2, 10) == gcd.CurWantPFile.Replace("_", "").Replace("-", "").Substring(0, 10));

            if (i >= 0)
            {
               string SS = rds.AllFile[i].Insert(4, "-").Insert(7, "-").Insert(10, "_").Insert(13, "-").Insert(16, "-").Insert(19, "_").Insert(24, "-");

               if (ClipStartBtn.IsChecked == true) Slide.SetCursorPos(i, 0);
            }

            // In end mode, the clicked entry sets TL.CutEFile and gcd.tmpCutEF without changing
            // the wanted file or starting a download.
            if (ClipStartBtn.IsChecked == false && ClipEndBtn.IsChecked == true)
            {
               int i2 = rds.AllFile.FindIndex(x => x.Substring(2, 10) == cb.SliderInfo.data.Substring(0, 10));

               if (i2 >= 0)
               {
                  string SE = rds.AllFile[i2].Insert(4, "-").Insert(7, "-").Insert(10, "_").Insert(13, "-").Insert(16, "-").Insert(19, "_").Insert(24, "-");
                  TL.CutEFile = SE.Substring(2);

                  OutLog(" =========== TL.CutSFile: " + TL.CutSFile + " =====================");
                  OutLog(" =========== TL.CutEFile: " + TL.CutEFile + " =====================");

                  gcd.tmpCutEF = TL.CutEFile;
               }
            }
         }

      } // EEE  |= State.cbCursorPoint, on bState.rmDn2Fld
   }
}
}
