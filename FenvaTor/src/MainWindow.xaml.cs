/*
 * Plays stored video files and shows frames that arrive in chunks. RemotePlay reads the frame rate
 * and width of a local AVI through the Windows shell property system, stores them on RmpbObj and
 * asks the core to start playback through SetMSGToCore. On an IOException it removes that name
 * from the pending lists and sends delete requests. SortSdList turns a raw listing into a play
 * list filtered by affix and by a one-month window ending at the clock in StructVendor.G1.cmd5.
 * The two image callbacks copy each chunk into a shared buffer at an 8192-byte stride. When a
 * chunk has Status 1 they decode the buffer, hand the frame to the UI thread, may save it as a
 * JPEG, clear the buffer, and then message the core after every chunk.
 */
using Microsoft.WindowsAPICodePack.Shell;
using EvsaVan;
using TalveNia;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace FenvaTor
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Starts playback of the file named by the last 26 characters of RmpbObj.WantPlayfName, so
        /// that name must be at least 26 characters long. When type is 1, the slider cursor is also
        /// moved once the UI update runs.
        /// </summary>
        private void RemotePlay(byte type)
        {
            // When bit 0x400000 is set, no file is opened. The stop handler runs on the UI thread
            // instead, with null sender and args, and the flash overlay is hidden.
            if ((RmpbObj.State & 0x400000u) == 0x400000u)
            {
                DispatcherPriority priority = DispatcherPriority.Normal;
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    rpStopBtn_Click(null, null);
                    RmFlashDraw.Visibility = Visibility.Hidden;
                }), priority, null);
                return;
            }

            try
            {
                // The local copy is expected at strAppData with the same 26-character name plus
                // ".avi". A missing or unreadable file surfaces as the IOException handled below.
                ShellFile shellFile = ShellFile.FromFilePath(Talnono.strAppData + "\\" + RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length - 26, 26) + ".avi");
                // The shell reports frame rate in frames per thousand seconds, so 29970 becomes 29
                // and 30000 becomes 30 after the integer divide. Without a value, 30 is assumed.
                if (((ShellObject)shellFile).Properties.System.Video.FrameRate.Value.HasValue)
                    RmpbObj.fps = (((ShellObject)shellFile).Properties.System.Video.FrameRate.Value / 1000u).Value;
                else
                    RmpbObj.fps = 30u;

                // Width maps to a resolution code: exactly 1920 gives 0, 1280 gives 1 (above 720),
                // and 720 or 640 gives 2. An unknown width falls back to 0, the same as 1920.
                if (((ShellObject)shellFile).Properties.System.Video.FrameWidth.Value.HasValue)
                {
                    if (((ShellObject)shellFile).Properties.System.Video.FrameWidth.Value.Value == 1920)
                        RmpbObj.Resolution = 0;
                    else if (((ShellObject)shellFile).Properties.System.Video.FrameWidth.Value.Value > 720)
                        RmpbObj.Resolution = 1;
                    else
                        RmpbObj.Resolution = 2;
                }
                else
                    RmpbObj.Resolution = 0;

                if (((ShellObject)shellFile).Properties.System.Video.FrameWidth.Value.HasValue)
                    OutputDebugString("  Remote-Play-File  " + RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length - 26, 26) + ", frameWidht: " + ((ShellObject)shellFile).Properties.System.Video.FrameWidth.Value.Value + ", type: " + type.ToString());
                else
                    OutputDebugString("+++++++++  Remote-Play-File  " + RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length - 26, 26) + ", frameWidht: null    +++++++++++++");

                // The core command text is "fps,name" with a trailing NUL, for example "30,"
                // followed by the 26-character name.
                siObj.m.code = 0x40000040u;
                siObj.m.cmd = RmpbObj.fps.ToString() + "," + RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length - 26, 26) + "\0";
                
                SetMSGToCore(siObj.m);

                // frameCnt is reset here because RmIMG_CallBack counts from it to hide the flash
                // overlay and to time snapshots. Bit 0x20 is then set on State.
                RmpbObj.frameCnt = 0u;
                RmpbObj.State |= 0x20u;
                ((ShellObject)shellFile).Dispose();
                // The date/time display and slider belong to the UI thread, so they are updated
                // through the dispatcher rather than from this caller.
                base.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Rm1Ctrl.UiDateTimeInstantDynamicDisplay(RmpbObj);
                    if (type == 1) vSlider.UpdateCursor(RmpbObj, 1);

                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }), DispatcherPriority.Normal, null);
            }
            catch (AccessViolationException)
            {
                OutputDebugString(" 8. RemotePlay System AccessViolationException error !");
                if (!string.IsNullOrEmpty(RmpbObj.WantPlayfName))
                    LogOut(RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length - 26, 26) + " system accessViolationException error! ");
            }
            catch (IOException)
            {
                // An I/O failure treats the file as unusable. Its name is erased from DnTotalH264
                // and SDfName, a "DeleteFile;name;name" request goes to the network side, and two
                // FTP library calls follow with the trimmed SDfName list.
                if (!string.IsNullOrEmpty(RmpbObj.WantPlayfName))
                {
                    LogOut(RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length - 26, 26) + " IOException error! ");
                    RmpbObj.DnTotalH264 = RmpbObj.DnTotalH264.Replace(RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length - 26, 26), "");
                    Main2NetCopyData("DeleteFile;" + RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length - 26, 26) + ";" + RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length - 26, 26));

                    RmpbObj.SDfName = RmpbObj.SDfName.Replace(RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length - 26, 26), "");
                    // The first call pairs ftpGet with Modsg_clear and passes the list without the
                    // bad name. The second pairs Modsg_clear with ReceiveFileClear and passes the
                    // list plus ";name".
                    siObj.f.code = ftpTL.mode.ftpGet | ftpTL.mode.Modsg_clear;
                    siObj.f.cmd = RmpbObj.SDfName;
                    ProcessFtpLIB(siObj.f);
                    siObj.f.code = ftpTL.mode.Modsg_clear | ftpTL.mode.ReceiveFileClear;
                    siObj.f.cmd = RmpbObj.SDfName + ";" + RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length - 26, 26);
                    ProcessFtpLIB(siObj.f);
                }
            }
        }
        /// <summary>
        /// 1.交集:SDCard中data目录+附加的文件。
        /// 2.从前交集结果中,取出月份在-1范围以内的待播列表。
        /// </summary>
        private string SortSdList(string strFileReader, string strAffiexsArray)
        {
            // The extensions "avi", "jpg", "png" and "AVI" act as separators alongside the
            // punctuation. Splitting therefore both cuts the listing into entries and strips those
            // extensions.
            string[] strAry = new string[] {
                "avi", ",", ";", ":", "|", "!", "@", "#", "$", "%", "^", "&", "*","jpg","png","AVI" };

            // A null or empty listing returns null. A listing with no matches returns an empty
            // string, so callers can tell the two cases apart.
            if (string.IsNullOrEmpty(strFileReader)) return null;
            
            string[] WantArr = strFileReader.Split(strAry, StringSplitOptions.RemoveEmptyEntries);//SD需求列表.
            if (WantArr.Length == 0) return null;
            else
            {
                int wLen = WantArr.Length;

                List<string> m_t = new List<string>();
                // The raw affix string is stored on siObj.f before filtering, so it is recorded
                // even when nothing matches.
                siObj.f.Affiexs = strAffiexsArray;
                string[] AffArr = strAffiexsArray.Split(strAry, StringSplitOptions.RemoveEmptyEntries);
                string[] Total = null;
                string[] temp = null;
                DateTime tDT;
                // The reference time is rebuilt from the fields in StructVendor.G1.cmd5, not from
                // the PC clock, in the same "yy-MM-dd_HH-mm-ss" form the entries use.
                string strNowDateTime = StructVendor.G1.cmd5.Year.ToString().Substring(2)
                   + "-" + StructVendor.G1.cmd5.Month.ToString().PadLeft(2, '0')
                   + "-" + StructVendor.G1.cmd5.Day.ToString().PadLeft(2, '0')
                   + "_" + StructVendor.G1.cmd5.Hour.ToString().PadLeft(2, '0')
                   + "-" + StructVendor.G1.cmd5.Minute.ToString().PadLeft(2, '0')
                   + "-" + StructVendor.G1.cmd5.Second.ToString().PadLeft(2, '0');

                // Only the first six entries are examined for a '/'. The first one found sets
                // nAffixesPos just past that slash, so later entries are assumed to carry a prefix
                // of the same length. With no slash, nAffixesPos keeps its previous value.
                for (int j = 0; j < WantArr.Length; j++)
                {
                    if (j > 5)
                    {
                        break;
                    }
                    else if (WantArr[j].Contains('/'))
                    {
                        this.RmpbObj.nAffixesPos = WantArr[j].IndexOf('/') + 1;
                        break;
                    }
                }
                // A negative leftover position is clamped to 0, meaning names start at the first
                // character.
                if (RmpbObj.nAffixesPos < 0) RmpbObj.nAffixesPos = 0;
                
                // Entries of 17 characters or fewer cannot hold a full timestamp and are dropped
                // before the per-affix pass.
                m_t = WantArr.Where(s => s.Length > 17).ToList();
                
                if (m_t == null) return null;
                
                WantArr = m_t.ToArray();
                m_t = null;
                
                for (int i = 0; i < AffArr.Length; i++)
                {
                    // An entry is kept for affix i when four tests pass: its 17 characters at
                    // nAffixesPos parse as a timestamp, its length is 26 or 29, the 4 characters
                    // at nAffixesPos+18 equal the affix, and it is no older than one month. For
                    // example, on 24-03-31 the cutoff is 24-02-29, so 24-02-28 entries drop and
                    // 24-03-01 entries stay.
                    m_t = WantArr.Where(s =>
                    ((DateTime.TryParseExact(s.Substring(RmpbObj.nAffixesPos, 17), "yy-MM-dd_HH-mm-ss", null, DateTimeStyles.None, out tDT) && (s.Length == 26 || s.Length == 29)) &&
                    (string.Compare(s.Substring(RmpbObj.nAffixesPos + 18, 4), AffArr[i]) == 0) &&
                    (DateTime.Compare(DateTime.ParseExact(strNowDateTime, "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture).AddMonths(-1),
                    DateTime.ParseExact(s.Substring(RmpbObj.nAffixesPos, 17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture)) <= 0)
                    )).ToList();

                    m_t.Sort();

                    if (m_t.Count > 0)
                    {
                        if (Total == null)
                        {
                            // The sort ignores the prefix and compares from nAffixesPos on, so
                            // entries order by timestamp. Total ends up grouped in affix order,
                            // each group sorted chronologically.
                            m_t.Sort((o1, o2) => o1.Substring(RmpbObj.nAffixesPos).CompareTo(o2.Substring(RmpbObj.nAffixesPos)));
                            Total = m_t.ToArray();
                            OutputDebugString("first TotalArray.Length: " + Total.Length + ", endfName: " + Total.Last());
                        }
                        else
                        {
                            // Later groups are appended after the existing ones by growing the
                            // array and copying into its tail.
                            int tLen = Total.Length;
                            Array.Resize(ref Total, tLen + m_t.Count);
                            m_t.Sort((o1, o2) => o1.Substring(RmpbObj.nAffixesPos).CompareTo(o2.Substring(RmpbObj.nAffixesPos)));
                            temp = m_t.ToArray();                            
                            Array.Copy(temp, 0, Total, tLen, m_t.Count);
                            OutputDebugString("TotalArray.Length: " + Total.Length + ", endfName: " + temp.Last());
                        }
                    }
                }
                
                m_t = null;                

                if (Total == null)
                    return "";
                else
                {
                    // wLen counts every entry from the first split. A smaller Total can come from
                    // short, old, wrongly-affixed or unparseable entries, but only the unparseable
                    // 26- or 29-character ones are logged.
                    if (Total.Length != wLen)
                    {
                        bool alarmOnce = false;
                        // Every bad entry is written to the log, while the message box appears at
                        // most once per call.
                        m_t = WantArr.Where(s => !DateTime.TryParseExact(s.Substring(RmpbObj.nAffixesPos, 17), "yy-MM-dd_HH-mm-ss", null, DateTimeStyles.None, out tDT) && 
                        (s.Length == 26 || s.Length == 29)).ToList();

                        foreach (string str in m_t)
                        {
                            LogOut(" The sd_file.lst content format is incorrect! => " + str + " \r\n");
                            if (!alarmOnce)
                            {
                                alarmOnce = true;
                                System.Windows.MessageBox.Show("sd_file.lst content format is incorrect!");
                            }
                        }
                    }

                    WantArr = null;
                    m_t = null ;
                    // Entries are joined with no separator, so the result is one continuous string
                    // of names.
                    return string.Join("", Total);
                }
            }
            
        }

        /// <summary>
        /// Checks that chunk Cnt fits into dest at offset 8192*Cnt. For example, Cnt 3 with nLen
        /// 4000 starts at 24576 and needs dest to be at least 28576 bytes. nLen may not exceed the
        /// source buffer, and null buffers fail the check.
        /// </summary>
        private static bool IsChunkInRange(C2CIMG img, byte[] dest)
        {
            if (img.buf == null || dest == null) return false;
            // The offset is computed as long, so a large Cnt cannot wrap before it is compared.
            long offset = 8192L * img.Cnt;
            long len = (long)img.nLen;
            return offset >= 0 && len >= 0 && len <= Buffer.ByteLength(img.buf) && offset + len <= dest.Length;
        }

        protected internal void LiIMG_CallBack(C2CIMG img)
        {
            bool chunkInRange = IsChunkInRange(img, LiObj.ImgBuf);
            // After the range check passes, offset+nLen is within LiObj.ImgBuf's length, so the
            // int product used by BlockCopy cannot overflow.
            if (chunkInRange)
                Buffer.BlockCopy(img.buf, 0, LiObj.ImgBuf, 8192 * img.Cnt, (int)img.nLen);
            else
                OutputDebugString("LiveView image chunk out of range");
            // Only a chunk with Status 1 triggers decoding. Earlier chunks are just copied in.
            if (chunkInRange && img.Status == 1)
            {
                try
                {
                    BitmapImage bImage = new BitmapImage();

                    bImage.BeginInit();
                    // OnLoad reads the whole stream during EndInit, so the bitmap does not depend
                    // on the buffer, which is cleared further down.
                    bImage.CacheOption = BitmapCacheOption.OnLoad;
                    bImage.CreateOptions = BitmapCreateOptions.None;
                    bImage.StreamSource = new MemoryStream(LiObj.ImgBuf);
                    bImage.EndInit();
                    // Freezing makes the bitmap usable from the UI thread, which the dispatcher
                    // call below requires.
                    bImage.Freeze();

                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            LiVideoDraw.Source = bImage;
                            LiObj.FrameDrawCnt++;
                        }
                        catch (Exception er) { OutputDebugString("LiveView draw image source error => " + er.Message); }
                    }), DispatcherPriority.Normal);

                    // A pending snapshot flag turns this completed frame into a JPEG file.
                    if ((LStatus & (StatusL.snapEvt)) == (StatusL.snapEvt))
                    {
                        // XOR clears the flag here because the test above has just shown it is
                        // set.
                        LStatus ^= (StatusL.snapEvt);
                        // The snapshot is named one second before the time in
                        // StructVendor.G1.cmd5, using a four-digit year, for example
                        // "2024-03-05_10-20-29.jpg".
                        DateTime ldTest = new DateTime((int)StructVendor.G1.cmd5.Year, (int)StructVendor.G1.cmd5.Month,
                            (int)StructVendor.G1.cmd5.Day, (int)StructVendor.G1.cmd5.Hour, (int)StructVendor.G1.cmd5.Minute,
                            (int)StructVendor.G1.cmd5.Second).AddSeconds(-1);
                        // The file is first written under strAppData with the full buffer length,
                        // then moved into the save folder.
                        string strwantFName = Talnono.strAppData + "\\" + ldTest.ToString("yyyy-MM-dd_HH-mm-ss") + ".jpg";

                        using (FileStream mFileStream = new FileStream(strwantFName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
                        {
                            mFileStream.Seek(0, SeekOrigin.Begin);
                            mFileStream.Write(LiObj.ImgBuf, 0, LiObj.ImgBuf.Length);
                            mFileStream.Flush();
                            mFileStream.Dispose();
                            mFileStream.Close();
                        }
                        string strLocate = null;
                        // With a siteNo, the file goes into a "siteNo_camName" subfolder of
                        // strVideoSavePath, created if missing. Without one, it goes directly into
                        // strVideoSavePath.
                        if (!Directory.Exists(strVideoSavePath)) Directory.CreateDirectory(strVideoSavePath);
                        if (!string.IsNullOrEmpty(StructVendor.G1.cmd6.siteNo))
                        {
                            if (!Directory.Exists(strVideoSavePath + "\\" + StructVendor.G1.cmd6.siteNo + "_" + StructVendor.G1.cmd6.camName))
                                Directory.CreateDirectory(strVideoSavePath + "\\" + StructVendor.G1.cmd6.siteNo + "_" + StructVendor.G1.cmd6.camName);
                            strLocate = strVideoSavePath + "\\" + StructVendor.G1.cmd6.siteNo + "_" + StructVendor.G1.cmd6.camName + "\\" + Path.GetFileName(strwantFName);
                        }
                        else
                            strLocate = strVideoSavePath + "\\" + Path.GetFileName(strwantFName);

                        // File.Move throws when the target exists, so an older file with the same
                        // name is deleted first.
                        if (File.Exists(strLocate)) File.Delete(strLocate);

                        try
                        {
                            File.Move(strwantFName, strLocate);
                        }
                        catch (Exception x)
                        {
                            OutputDebugString(" liveview snapshot JPG-file move error: " + x.Message);
                        }
                    }

                    // The buffer is zeroed after each full frame so that bytes from a longer
                    // earlier frame do not trail a shorter one.
                    Array.Clear(LiObj.ImgBuf, 0, LiObj.ImgBuf.Length);
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
                catch (Exception er)
                {
                    OutputDebugString("LiveView copy image memory error => " + er.Message);
                }
            }

            // This message is sent after every chunk, including chunks that failed the range check
            // or did not complete a frame. Its code is 0x40000008.
            siObj.m1.code = 1073741832u;
            siObj.m1.cmd = "\0";
            SetMSGToCore(siObj.m1);
        }

        /// <summary>
        /// Does the same chunk assembly as the live-view callback, but into RmpbObj.ImgBuf. Drawing
        /// and snapshots are governed by RmpbObj.State bits instead of LStatus.
        /// </summary>
        protected internal void RmIMG_CallBack(C2CIMG img)
        {
            bool chunkInRange = IsChunkInRange(img, RmpbObj.ImgBuf);
            if (chunkInRange)
                Buffer.BlockCopy(img.buf, 0, RmpbObj.ImgBuf, 8192 * img.Cnt, (int)img.nLen);
            else
                OutputDebugString("RmIMG image chunk out of range");
            if (chunkInRange && img.Status == 1)
            {
                try
                {
                    BitmapImage bImage = new BitmapImage();
                    bImage.BeginInit();
                    bImage.CacheOption = BitmapCacheOption.OnLoad;
                    bImage.CreateOptions = BitmapCreateOptions.None;
                    bImage.StreamSource = new MemoryStream(RmpbObj.ImgBuf);
                    bImage.EndInit();
                    bImage.Freeze();

                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            // While bit 0x80000 is set, decoded frames are not shown, but frames
                            // are still counted.
                            if (!((RmpbObj.State & (0x80000u)) == (0x80000u)))
                                RmVideoDraw.Source = bImage;                                                        
                            
                            // frameCnt is compared before it is incremented. Counting from the 0
                            // set by RemotePlay, the overlay hides on the 12th frame to reach the
                            // UI thread.
                            if (RmpbObj.frameCnt++ > 10) RmFlashDraw.Visibility = Visibility.Hidden;
                        }
                        catch (Exception er) { OutputDebugString("RmIMG draw image source error => " + er.Message); }
                    }), DispatcherPriority.Normal);

                    // Bit 0x800000 requests a snapshot of this frame.
                    if ((RmpbObj.State & (0x800000u)) == (0x800000u))     //snapshot event
                    {
                        // The snapshot time is the file's own timestamp read at nAffixesPos, not
                        // the clock. The name uses a two-digit year, unlike live-view snapshots.
                        DateTime ldTest = DateTime.ParseExact(RmpbObj.WantPlayfName.Substring(RmpbObj.nAffixesPos, 17), "yy-MM-dd_HH-mm-ss", System.Globalization.CultureInfo.InvariantCulture);
                        // frameCnt and fps are both unsigned, so this divides whole numbers: frame
                        // 95 at 30 fps adds 3 seconds.
                        ldTest = ldTest.AddSeconds(RmpbObj.frameCnt / RmpbObj.fps);
                        string strwantFName = Talnono.strAppData + "\\" + ldTest.ToString("yy-MM-dd_HH-mm-ss") + ".jpg";

                        using (FileStream mFileStream = new FileStream(strwantFName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
                        {
                            mFileStream.Seek(0, SeekOrigin.Begin);
                            mFileStream.Write(RmpbObj.ImgBuf, 0, RmpbObj.ImgBuf.Length);
                            mFileStream.Flush();
                            mFileStream.Dispose();
                            mFileStream.Close();
                        }

                        string strLocate = null;
                        if (!Directory.Exists(strVideoSavePath)) Directory.CreateDirectory(strVideoSavePath);
                        if (!string.IsNullOrEmpty(StructVendor.G1.cmd6.siteNo))
                        {
                            if (!Directory.Exists(strVideoSavePath + "\\" + StructVendor.G1.cmd6.siteNo + "_" + StructVendor.G1.cmd6.camName))
                                Directory.CreateDirectory(strVideoSavePath + "\\" + StructVendor.G1.cmd6.siteNo + "_" + StructVendor.G1.cmd6.camName);
                            strLocate = strVideoSavePath + "\\" + StructVendor.G1.cmd6.siteNo + "_" + StructVendor.G1.cmd6.camName + "\\" + Path.GetFileName(strwantFName);
                        }
                        else
                            strLocate = strVideoSavePath + "\\" + Path.GetFileName(strwantFName);

                        if (File.Exists(strLocate)) File.Delete(strLocate);

                        try
                        {
                            File.Move(strwantFName, strLocate);
                        }
                        catch (Exception x)
                        {
                            OutputDebugString(" file move error: " + x.Message);
                        }

                        // The flag is cleared only after the move attempt. If anything above
                        // throws, the outer catch leaves it set and the next completed frame tries
                        // again.
                        RmpbObj.State ^= (0x800000u);
                    }

                    Array.Clear(RmpbObj.ImgBuf, 0, RmpbObj.ImgBuf.Length);
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
                catch (Exception er)
                {
                    OutputDebugString("LiveView copy image memory error => " + er.Message);
                }
            }

            // This message is sent after every chunk, like the live-view callback, but with code
            // 0x40000080.
            siObj.m1.code = 1073741952u;
            siObj.m1.cmd = "\0";
            SetMSGToCore(siObj.m1);
        }
    }
}
