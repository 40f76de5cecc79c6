using System;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;
using PrilaVia;
using GarbeLix;
using System.Linq;

namespace UiRemote
{
	/// <summary>
	/// Interaction logic for Main.xaml
	/// </summary>
	public partial class Main : UserControl, IComponentConnector
	{
        // 接收 App.xaml Defined 的傳出值
        protected internal ResourceDictionary rsdict;

        protected internal string DnPmtT1;
        protected internal string DnPmtT2;
        protected internal string sTmpEdt;

        // The controls (DrawFlash, Slide ... SnapShotBtn, BrdInfo) are declared by Main.xaml.

        // win32 kernel32
        #region[ kernel32 functions ]
        protected internal const UInt32 WAIT_TIMEOUT = 0x00000102;

        [DllImport("kernel32.dll", SetLastError = true)]
        protected internal static extern UInt32 WaitForSingleObject(IntPtr hHandle, UInt32 dwMilliseconds);
        #endregion[ kernel32 functions ]

        // recorder Client Proxy DLL
        #region[ LiveSDK.dll recorder functions ]
        [DllImport(@"LiveSDK.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "CBRemoMSG")]
        protected internal static extern void CBRemoMSG([MarshalAs(UnmanagedType.FunctionPtr)] RmpbLivSDK cbReMSG);

        [DllImport(@"LiveSDK.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "CbLivEvtH")]
        protected internal static extern void CbLivEvtH([MarshalAs(UnmanagedType.FunctionPtr)] LiEvtCB cbLiEvtH);

        [DllImport(@"LiveSDK.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "SetMSG", CharSet = CharSet.Unicode)]
        protected internal static extern void SetMSG(LiMSG m);
        #endregion[ LiveSDK.dll recorder functions ]
        
        // RmPlay Client Proxy DLL
        #region[ RmPlaySDK.dll rmPlayer functions ]
        [DllImport(@"RmPlaySDK.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "InitRmPlaySDK")]
        protected internal static extern void InitRmPlaySDK();

        [DllImport(@"RmPlaySDK.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "SetCMD", CharSet = CharSet.Unicode)]
        protected internal static extern void SetCMD(RmMSG m);

        [DllImport(@"RmPlaySDK.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "CabMSG")]
        protected internal static extern void CabMSG([MarshalAs(UnmanagedType.FunctionPtr)] cbMSG cbRmFunc);

        [DllImport(@"RmPlaySDK.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "CabEvtH")]
        protected internal static extern void CabEvtH([MarshalAs(UnmanagedType.FunctionPtr)] RmEvtCB cbRmEvtH);

        [DllImport(@"RmPlaySDK.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "FreeRmPlaySDK")]
        protected internal static extern void FreeRmPlaySDK();
        #endregion[ RmPlaySDK.dll rmPlayer functions ]

        public event EventHandler cbDataOut;


        protected internal static void OutLog(string str)
        {
            // Messages go to an attached debugger with the "[UiRemo]" tag.
            Debugger.Log(0, null, "#### [UiRemo] " + str + "\r\n");
        }

        /// <summary>
        /// Dispose App every thing.
        /// </summary>
        public void appFree()
        {
            if (ChkFFmgClock != null)
            {
                ChkFFmgClock.Stop();
                ChkFFmgClock = null;
            }

            // Only while the inOwRang flag is set is this command sent to the recorder. The 500 ms
            // pause gives it time to go out before the libraries below are freed.
            if ((state & bState.inOwRang) == bState.inOwRang)
            {
                mRe.code = (UInt32)LiMSG.CODE.CMD_BEGIN_TARNSPED;
                mRe.cmd  = "Talnono_SetCMD:01:6:1\0";
                SetMSG(mRe);

                Thread.Sleep(500);
            }

            if (InitScaleClock != null)
            {
                InitScaleClock.Stop();
                InitScaleClock = null;
            }

            try
            {
                // Abort on the command thread is wrapped so that an abort or any other exception
                // cannot escape appFree. The handle is cleared in every case.
                try
                {
                    if (gcd.hCmdProc != null)
                        gcd.hCmdProc.Abort();
                }
                catch (System.Threading.ThreadAbortException) //捕捉ThreadAbort Exception，不需做任何事。
                {
                    Thread.ResetAbort();
                }
                catch (Exception) //一般可能例外則記錄一下。
                {
                    Thread.ResetAbort();
                }
            }
            finally
            {
                gcd.hCmdProc = null;
            }

            // FTP and AES are shut down before the player SDK. FreeRmPlaySDK runs before
            // FreeLibrary so the SDK is released while its module is still loaded.
            ProcessFtpLIB(FTP.Status.INIT_FREE, "");
            ProcessRmAesLIB(RmAES.Status.INIT_FREE, "");

            FreeRmPlaySDK();
            if (gcd.hRmPlaySDK != IntPtr.Zero)
                Win.FreeLibrary(gcd.hRmPlaySDK);
        }

        /// <summary>
        /// 將 Keyboard send key Event 送給SubFrom進行處理
        /// </summary>
        /// <param name="e">KeyEventArgs</param>
        public void CallKeyUp(KeyEventArgs e)
        {
            // Both password panels receive every key-up, whether or not they are visible.
            Password.CallKeyUp(e);
            RtyPwd.CallKeyUp(e);
        }

        /// <summary>
        /// Date Label Scroll.
        /// </summary>
        protected internal void DateScrollText(DateTime dt)
        {
            DateUpText.Inlines.Clear();
            switch(dt.Month)
            {
                case 1:
                    DateUpText.Inlines.Add(new Run(rsdict["Month_Jan"].ToString()));
                    break;
                case 2:
                    DateUpText.Inlines.Add(new Run(rsdict["Month_Feb"].ToString()));
                    break;
                case 3:
                    DateUpText.Inlines.Add(new Run(rsdict["Month_Mar"].ToString()));
                    break;
                case 4:
                    DateUpText.Inlines.Add(new Run(rsdict["Month_Apr"].ToString()));
                    break;
                case 5:
                    DateUpText.Inlines.Add(new Run(rsdict["Month_May"].ToString()));
                    break;
                case 6:
                    DateUpText.Inlines.Add(new Run(rsdict["Month_Jun"].ToString()));
                    break;
                case 7:
                    DateUpText.Inlines.Add(new Run(rsdict["Month_Jul"].ToString()));
                    break;
                case 8:
                    DateUpText.Inlines.Add(new Run(rsdict["Month_Aug"].ToString()));
                    break;
                case 9:
                    DateUpText.Inlines.Add(new Run(rsdict["Month_Sep"].ToString()));
                    break;
                case 10:
                    DateUpText.Inlines.Add(new Run(rsdict["Month_Oct"].ToString()));
                    break;
                case 11:
                    DateUpText.Inlines.Add(new Run(rsdict["Month_Nov"].ToString()));
                    break;
                case 12:
                    DateUpText.Inlines.Add(new Run(rsdict["Month_Dec"].ToString()));
                    break;
            }

            DateDnText.Inlines.Clear();
            DateDnText.Inlines.Add(new Run(dt.ToString("dd")));

            // The month comes from the resource dictionary and the day and 24-hour time from the
            // date. A missing month key throws.
            TimeLab.Content = dt.ToString("HH:mm:ss");
        }

        /// <summary>
        /// 字串 DateTime 轉換 DateTime型式輸出
        /// </summary>
        /// <param name="strTime">"19-01-11_15-16-27"</param>
        /// <returns>wDateTime</returns>
        protected internal static DateTime StringToDateTime(string strTime)
        {
            // "19-01-11_15-16-27" parses to 2019-01-11 15:16:27. The two-digit year follows the
            // invariant culture rule, and any other layout throws FormatException.
            return DateTime.ParseExact(strTime, "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 傳送命令給 RmAES Library
        /// </summary>
        protected internal void ProcessRmAesLIB(RmAES.Status code, string data)
        {
            RmAES.AES_CMD_INFO info;
            info.code = code;
            info.data = data;

            // The command struct is marshalled into unmanaged memory for the call. Exceptions from
            // the library are swallowed, and the buffer is always freed in finally.
            IntPtr pInfo = Marshal.AllocHGlobal(Marshal.SizeOf(info));
            try
            {
                try
                {
                    Marshal.StructureToPtr(info, pInfo, false);
                    RmAES.Command(pInfo);
                }
                catch
                {
                }
            }
            finally
            {
                Marshal.FreeHGlobal(pInfo);
                // Forces a full collection and waits for finalizers after every command, so each
                // call also costs a GC.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// 傳送命令給 FTP Library
        /// </summary>
        protected internal void ProcessFtpLIB(FTP.Status code, string data)
        {
            FTP.FTP_CMD_INFO info;
            info.code = code;
            info.data = data;

            IntPtr pInfo = Marshal.AllocHGlobal(Marshal.SizeOf(info));
            try
            {
                try
                {
                    Marshal.StructureToPtr(info, pInfo, false);
                    FTP.Command(pInfo);
                }
                catch
                {
                }
            }
            finally
            {
                Marshal.FreeHGlobal(pInfo);
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// 傳送命令給 TcpSock Library
        /// </summary>
        protected internal void ProcessSockLIB(TcpSock.Status code, string data)
        {
            TcpSock.SOCK_CMD_INFO info;
            info.code = code;
            info.data = data;

            IntPtr pInfo = Marshal.AllocHGlobal(Marshal.SizeOf(info));
            try
            {
                try
                {
                    Marshal.StructureToPtr(info, pInfo, false);
                    TcpSock.Command(pInfo);
                }
                catch
                {
                }
            }
            finally
            {
                Marshal.FreeHGlobal(pInfo);
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Recorder 檔案複製完成: 解析 lst 清單或處理下載完成的 AVI
        /// </summary>
        public void CpFileEND(LiMSG m)
        {
            // Every other message code is ignored.
            if (m.code != Win.MSG_ARDT_CPEND)
                return;

            if (m.cmd.Contains("root.lst"))
            {
                // The split keys cover only these two spellings of the extension.
                string[] aviExt = new string[] { ".AVI", ".avi" };
                string prefix = m.cmd.Replace("root.lst", "");
                string Num1Fmt = @"^\d{12}$";
                string Num2Fmt = @"^\d{3}$";
                string lstPath = RmGv.Path.AppData + "\\" + m.cmd;

                // Polls up to 240 times at 16 ms, about 3.84 s in all, for the list file to
                // appear. If it is still missing after that, ReadAllText below throws.
                for (byte retry = 0; retry < 240; retry++)
                {
                    if (File.Exists(lstPath))
                        break;
                    Thread.Sleep(16);
                }

                // Line breaks, '-' and '_' are stripped first, so each recording name collapses to
                // one run of characters, and the text is then cut at every ".avi" or ".AVI".
                string[] items = File.ReadAllText(lstPath)
                                     .Replace("\r", "").Replace("\n", "").Replace("-", "").Replace("_", "")
                                     .Split(aviExt, StringSplitOptions.RemoveEmptyEntries);

                // Keeps only 19-character entries: 12 digits of yyMMddHHmmss, a 4-character code,
                // then 3 digits. For example "19-01-11_15-16-27_ABCD-001" becomes
                // "190111151627ABCD001".
                List<string> names = items.Where(s => s.Length == 19)
                                          .Where(s => Regex.IsMatch(s.Substring(0, 12), Num1Fmt) &&
                                                      Regex.IsMatch(s.Substring(s.Length - 3, 3), Num2Fmt))
                                          .ToList();

                if (rds.AllFile == null)
                    rds.AllFile = new List<string>();

                List<string> found = new List<string>();
                foreach (string name in names)
                {
                    // A ZZZ1 code is only logged, and the name is still kept.
                    if (name.Substring(12, 4) == "ZZZ1")
                        OutLog("lst file 4Code => ZZZ1, must renew lst String! ");

                    // Every stored name carries a 2-character prefix, "xx" when the list name has
                    // none. The Substring offsets below and in Auto_RePlayEndFile rely on that
                    // fixed width.
                    if (string.IsNullOrEmpty(prefix))
                        found.Add("xx" + name);
                    else
                        found.Add(prefix + name);
                }

                // Sorts descending by the 4-character code (offset 14) first, then by the 12-digit
                // timestamp (offset 2).
                names = found.OrderByDescending(x => x.Substring(14, 4))
                             .ThenByDescending(y => y.Substring(2, 12))
                             .ToList();

                // An empty list either starts the 1 s rotation wait timer, when TmTargetValue is
                // above 2, or shows the list prompt and still reports LIST_LOADED. Either way it
                // returns before rds.AllFile is touched.
                if (names.Count == 0)
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (TmTargetValue > 2)
                        {
                            cnt.gRotTm = 0;
                            TmTargetValue = 1;
                            RotWaitClock = new DispatcherTimer();
                            RotWaitClock.Interval = TimeSpan.FromSeconds(1);
                            RotWaitClock.Tick += _RotWait_5MinTick;
                            RotWaitClock.Start();
                        }
                        else
                        {
                            LstPmt.ParameterInit(RmGv, m.cmd);

                            RMPB_INFO info = new RMPB_INFO();
                            info.code = PrilaVia.State.LIST_LOADED;
                            cbDataOut(null, new MainPageEventArgs() { rpbInfo = info });
                        }
                    }));
                    return;
                }

                if (rds.AllFile.Count == 0)
                    rds.AllFile = names;
                else
                    rds.AllFile = rds.AllFile.Concat(names).ToList();

                // Only a list whose name starts with "root.lst" rebuilds the slider. Names from
                // other lists are appended to rds.AllFile and shown with the next root list.
                if (string.Compare(m.cmd, 0, "root.lst", 0, 8) == 0)
                {
                    rds.app = RmGv.app;
                    if (rds.AllFile.Count != 0)
                    {
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            Slide.InitializeScale(rds);

                            RMPB_INFO info = new RMPB_INFO();
                            info.code = PrilaVia.State.LIST_LOADED;
                            cbDataOut(null, new MainPageEventArgs() { rpbInfo = info });
                        }));
                    }
                }
            }
            else if (m.cmd.Contains(".avi") || m.cmd.Contains(".AVI"))
            {
                // The first AVI only records the tick count. Later ones log the seconds since the
                // previous AVI, so 4500 ticks is logged as 4.5.
                if (gcd.lastAviTick == 0)
                {
                    gcd.lastAviTick = Environment.TickCount;
                }
                else
                {
                    OutLog(m.cmd + ", AVI下載與上筆檔案時間差: " + ((Environment.TickCount - gcd.lastAviTick) / 1000d).ToString() + " 秒");
                    gcd.lastAviTick = Environment.TickCount;
                }

                // A finished AVI download is handed straight to AES decryption.
                ProcessRmAesLIB(RmAES.Status.DECRYPT_FILE, m.cmd);
            }
        }

        /// <summary>
        /// 背景 Command 視窗, 監看輸出以啟動 FFmpeg 檢查計時器
        /// </summary>
        protected internal void ThreadCmdProc()
        {
            // Starts a hidden command shell in the app bin folder with stdin kept open. Other code
            // writes commands through gcd.sw, and AutoFlush sends each write at once.
            Process proc = new Process();
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            proc.StartInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");
            proc.StartInfo.Arguments = string.Format("/k cd /d \"{0}\"", RmGv.Path.AppBin);
            proc.StartInfo.RedirectStandardInput = true;
            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.UseShellExecute = false;
            proc.Start();

            StreamReader output = proc.StandardOutput;
            gcd.sw = proc.StandardInput;
            gcd.sw.AutoFlush = true;

            string line;
            while (true)
            {
                line = output.ReadLine();
                // Output is ignored when it is empty or when no commands are queued in gcd.lsCmd.
                if (string.IsNullOrEmpty(line) || gcd.lsCmd.Count <= 0)
                    continue;

                // Any output line longer than 80 characters starts the 750 ms FFmpeg check timer.
                // The null check ensures only one timer exists.
                if (line.Length > 80)
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (ChkFFmgClock == null)
                        {
                            ChkFFmgClock = new DispatcherTimer();
                            ChkFFmgClock.Interval = TimeSpan.FromMilliseconds(750);
                            ChkFFmgClock.Tick += _Chk_FFmgProc;
                            ChkFFmgClock.Start();
                        }
                    }));
                }
            }
        }

        /// <summary>
        /// 自動重新播放清單最後一個檔案
        /// </summary>
        protected internal void Auto_RePlayEndFile()
        {
            // Rebuilds the separators stripped while parsing. "xx190111151627ABCD001" becomes
            // "xx19-01-11_15-16-27_ABCD-001". Each Insert offset already counts the characters
            // added by the earlier ones, so their order matters.
            string lastFile = rds.AllFile[rds.AllFile.Count - 1]
                                .Insert(4, "-").Insert(7, "-").Insert(10, "_")
                                .Insert(13, "-").Insert(16, "-").Insert(19, "_").Insert(24, "-");

            if (Slide.StartShears.Visibility == Visibility.Visible)
                OutLog("---------------- Auto_RePlayEndFile in... Slide StartShears Visible! -------------");

            // Replay only proceeds while clip start is checked and the start shears are hidden.
            if (ClipStartBtn.IsChecked != true || Slide.StartShears.Visibility != Visibility.Hidden)
                return;

            // Clears the password cancel and download end flags only if they are set, because ^=
            // would set them otherwise.
            if ((state & bState.rmPwdCancelEvt) == bState.rmPwdCancelEvt)
                state ^= bState.rmPwdCancelEvt;

            if ((state & bState.rmUiDnEnd) == bState.rmUiDnEnd)
                state ^= bState.rmUiDnEnd;

            if (RotClock != null)
            {
                gcd.RotMonitorCnt = 0;
                RotClock.Stop();
                RotClock = null;
            }

            mRp.code = TL.MSG_TL_RESTFILE;
            mRp.cmd = "";
            SetCMD(mRp);
            state |= bState.rmClickChk;

            // Loops while the player event is still signalled and continues once a 50 ms wait
            // times out.
            while (WaitForSingleObject(gcd.hRmEvt, 50) != WAIT_TIMEOUT)
                Thread.Sleep(50);

            if ((state & bState.rmFtpMode) != bState.rmFtpMode)
            {
                mRe.code = 200279040u;
                mRe.cmd = lastFile;
                SetMSG(mRe);
            }
            else
            {
                gcd.LastWantDnAvi = null;

                int tries = 0;
                // Waits at most 6 rounds, roughly 720 ms, for the recorder event to stop being
                // signalled.
                while (WaitForSingleObject(gcd.hLiEvt, 60) != WAIT_TIMEOUT && tries < 6)
                {
                    Thread.Sleep(60);
                    tries++;
                }

                tries = 0;
                // Gives a pending download to folder at most 9 × 100 ms before the FTP request is
                // sent.
                while ((state & bState.rmDn2Fld) == bState.rmDn2Fld && tries < 9)
                {
                    Thread.Sleep(100);
                    tries++;
                }

                ProcessFtpLIB(FTP.Status.DOWNLOAD_FILE, lastFile);
            }

            OutLog("ReceivedRmSlider cbCursorPoint: " + lastFile);
            // Substring(2) drops the 2-character prefix, so the three fields hold the separated
            // name without it.
            gcd.CurWantPFile = TL.CutSFile = gcd.tmpCutSF = lastFile.Substring(2);

            ProcessRmAesLIB(RmAES.Status.CLEAR_FILE, gcd.CurWantPFile);
            // Blocks until the AES file thread leaves the Background state, so the clear finishes
            // before playback starts.
            while (RmAES.sys.hFileProc.ThreadState == System.Threading.ThreadState.Background)
                Thread.Sleep(30);
            OutLog("\tclear: hFileProc ThreadState: " + RmAES.sys.hFileProc.ThreadState.ToString());

            DrawFlash.Visibility = Visibility.Visible;
            RtyPwd.Visibility = Visibility.Hidden;
            Password.Visibility = Visibility.Hidden;

            RMPB_INFO info = new RMPB_INFO();
            info.code = PrilaVia.State.PLAY_START;
            info.data = "";
            cbDataOut(null, new MainPageEventArgs() { rpbInfo = info });

            // Local files are cleared so playback starts from the first index. rmfirstTime marks
            // the next play as the first.
            if (lfiles.Count > 0)
            {
                lfiles.Clear();
                OutLog("lfiles clear[0]");
            }

            // Resets the slider cursor to the full 0 to 0x3FFFFFFF span.
            Slide.SetCursorTrack(0, 0x3FFFFFFF);
            gcd.v.PlayStartIndex = 0;
            gcd.strPlaySIdxFN = null;
            state |= bState.rmfirstTime;
        }
    }
}
