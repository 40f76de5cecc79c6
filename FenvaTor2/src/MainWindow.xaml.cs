using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using PrilaVia;
using GarbeLix;
using FenvaTor2.Properties;

namespace FenvaTor2
{
    /// <summary>
    /// The host of the pages UiLive to UiWiFi: fills UI.Var, pushes it into the pages and acts on what
    /// they report through cbDataOut.
    /// </summary>
    public partial class MainWindow : Window
    {
        protected internal UI.Var Gv = new UI.Var();
        protected internal UiRemote.Main RemotePage;
        /// <summary>Set once the pages have had their first UiUpdate and LiveSDK its queries.</summary>
        protected internal bool started = false;

        protected internal static void OutLog(string str)
        {
            Debugger.Log(0, null, "####[FenvaTor2] " + str + "\r\n");
        }

        public MainWindow()
        {
            InitializeComponent();

            Gv.language = Settings.Default.LanguageDict;
            Gv.Path.AppBin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\');
            Gv.Path.AppData = Environment.ExpandEnvironmentVariables("%AppData%") + "\\FenvaTor";
            Gv.Path.VideoSave = Environment.ExpandEnvironmentVariables(Settings.Default.VideoSavePath);
            Gv.Path.LoBrwVideoPath = Settings.Default.LoBrwVideoPath;
            Gv.pwd.VideoPwdChk = Settings.Default.NoPwdNeeded;
            Gv.pwd.DnFilePwdChk = Settings.Default.NoPwdNeededDnFile;
            Gv.pwd.WiPagePwdChk = Settings.Default.NoPwdNeededTag;
            Gv.pwd.DnFilePwd = Settings.Default.DnVideoFilePwd;
            Gv.pwd.WiPagePwd = Settings.Default.WiSysTagPwd;

            // The device is the gateway of the wireless adapter that is up, as FenvaTor and
            // StRunExe find it; the PC's MAC is that adapter's. The last IPv4 gateway wins.
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (ni.NetworkInterfaceType != NetworkInterfaceType.Wireless80211 || ni.OperationalStatus != OperationalStatus.Up) continue;
                foreach (GatewayIPAddressInformation gw in ni.GetIPProperties().GatewayAddresses)
                {
                    if (gw.Address.AddressFamily != AddressFamily.InterNetwork) continue;
                    Gv.ip = gw.Address.ToString();
                    Gv.mac = ni.GetPhysicalAddress().ToString();
                }
            }

            RmAES.AppData = Gv.Path.AppData;

            // The System tab's buttons take their titles from UiSystem's dictionary.
            ResourceDictionary dict = new ResourceDictionary();
            if (String.Compare(Gv.language, "US") == 0) dict.Source = new Uri("/UiSystem;component/Lan/En.xaml", UriKind.Relative);
            else dict.Source = new Uri("/UiSystem;component/Lan/Jp.xaml", UriKind.Relative);
            Resources.MergedDictionaries.Add(dict);

            // Every page raises cbDataOut without a null check, and the FTP workers take the
            // SysPushInfo handler when they start, so all are heard before anything runs.
            LivePage.cbDataOut += new EventHandler(ReceivedLivePage);
            LocalPage.cbDataOut += new EventHandler(ReceivedLocalPage);
            FwPmt.cbDataOut += new EventHandler(ReceivedSysPage);
            FormatPmt.cbDataOut += new EventHandler(ReceivedSysPage);
            ResetPmt.cbDataOut += new EventHandler(ReceivedSysPage);
            FTP.SysPushInfo += new EventHandler(ReceivedFtpSysData);

            RemotePage = new UiRemote.Main(Gv);
            RemotePage.cbDataOut += new EventHandler(ReceivedRemotePage);
            RemoteTab.Content = RemotePage;
        }

        /// <summary>
        /// Window size, position (device pixels), dpi scale, handle and tab into Gv, then Gv into
        /// every page.
        /// </summary>
        protected internal void PushVar()
        {
            Matrix m = PresentationSource.FromVisual(this).CompositionTarget.TransformToDevice;
            Gv.app.width = ActualWidth;
            Gv.app.height = ActualHeight;
            Gv.app.dpiX = m.M11;
            Gv.app.dpiY = m.M22;
            Gv.app.Px = Left * m.M11;
            Gv.app.Py = Top * m.M22;
            Gv.app.Hwnd = new WindowInteropHelper(this).Handle;
            Gv.app.TabId = TabCtrl.SelectedIndex;

            LivePage.UiUpdate(Gv);
            LocalPage.UiUpdate(Gv);
            WiFiPage.UiUpdate(Gv);
            RemotePage.GvUpdate(Gv);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            PushVar();

            // The first UiUpdate has registered UiLive's LiveSDK callback; the host's goes in
            // front of it and hands every message on, so the page hears all it heard before.
            UiLive.Main.LiMESSAGE live = LivePage.cbLiMSG;
            LivePage.cbLiMSG = m => { CbSysMSG(m); live(m); };
            UiLive.Main.CbMessage(LivePage.cbLiMSG);

            // Replies the live and Wi-Fi pages parse but never ask for.
            foreach (string q in new string[] { "01:1", "01:6", "05:1", "05:3", "05:5", "05:A", "05:B" })
                UiLive.Main.SetMSG(new LiMSG { code = Win.MSG_LIVE_TLGETCMD, cmd = "Talnono_GetCMD:" + q + "\0" });

            started = true;
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (started) PushVar();
        }

        private void Window_LocationChanged(object sender, EventArgs e)
        {
            if (!started) return;
            Gv.app.Px = Left * Gv.app.dpiX;
            Gv.app.Py = Top * Gv.app.dpiY;
            LocalPage.UpdatePositoin(Gv.app.Px, Gv.app.Py);
        }

        private void Window_StateChanged(object sender, EventArgs e)
        {
            if (WindowState == WindowState.Minimized) LocalPage.AppHide();
        }

        private void TabCtrl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The pages' combo boxes raise SelectionChanged through the TabControl too.
            if (e.Source != TabCtrl || !started) return;

            if (Gv.app.TabId == 4) LocalPage.AppHide();
            Gv.app.TabId = TabCtrl.SelectedIndex;
            LocalPage.CheckTabSelected(Gv.app.TabId);
            RemotePage.CheckTabSelected(Gv.app.TabId);
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            LocalPage.CallKeyUp(e);
            RemotePage.CallKeyUp(e);
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            LocalPage.appFree();
            RemotePage.appFree();
        }

        /// <summary>
        /// LiveSDK messages ahead of UiLive: the format command's reply (03:1).
        /// </summary>
        protected internal void CbSysMSG(LiMSG m)
        {
            if (m.code != Win.MSG_LIVE_TLSETCMD) return;

            if (String.Compare("Talnono_SetCMD:03:1:PED", 0, m.cmd, 0, 23) == 0)
                Dispatcher.BeginInvoke(new Action(() => FormatPmt.Show031PED()));
            else if (String.Compare("Talnono_SetCMD:03:1:FAL", 0, m.cmd, 0, 23) == 0)
                Dispatcher.BeginInvoke(new Action(() => FormatPmt.Show031FAL()));
        }

        protected internal void ReceivedLivePage(object sender, EventArgs e)
        {
            PAGE_INFO info = (e as MainPageEventArgs).liInfo;

            // The live settings stand on UiLive's own page.
            if (info.code == (State.MAIN_SET_PAGE | State.MAIN_LIVE_PAGE))
            {
                TabCtrl.SelectedIndex = 0;
            }
            // "site_cam" is the camera's folder under VideoSave, where UiRemote saves its clips.
            else if (info.code == State.MAIN_USER_PAGE)
            {
                Gv.Path.SubFolder = info.data;
                RemotePage.GvUpdate(Gv);
            }
            else if (info.code == State.CONF_IMAGE_PAGE)
            {
                Title = "FenvaTor2  " + info.data;
            }
            // UiLive's restart prompt was confirmed. The mutex lives until this process ends, so
            // the new start waits in a hidden cmd.
            else if (info.code == (State.RESTART | State.MAIN_PAGE_SHOW))
            {
                Process p = new Process();
                p.StartInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");
                p.StartInfo.Arguments = "/c ping -n 3 127.0.0.1 >nul & start \"\" \"" + Gv.Path.AppBin + "\\FenvaTor2.exe\"";
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.UseShellExecute = false;
                p.Start();
                Close();
            }
        }

        protected internal void ReceivedLocalPage(object sender, EventArgs e)
        {
            PAGE_INFO info = (e as MainPageEventArgs).loInfo;

            if (info.code == State.cbLocalBrwPath)
            {
                Gv.Path.LoBrwVideoPath = info.data;
                Settings.Default.LoBrwVideoPath = info.data;
                Settings.Default.Save();
            }
            else if (info.code == State.cbLocalSnapData)
            {
                Title = "FenvaTor2  " + info.data;
            }
        }

        /// <summary>
        /// UiRemote reports its state; only the SC2 IP model's answer changes what another page
        /// shows (the Wi-Fi page's IP rows). It may come from an FTP worker thread.
        /// </summary>
        protected internal void ReceivedRemotePage(object sender, EventArgs e)
        {
            RMPB_INFO info = (e as MainPageEventArgs).rpbInfo;
            OutLog("rpbInfo: " + info.code.ToString() + " " + info.data);

            if (info.code == State.cbRplayProc && String.Compare(info.data, "SC2IP") == 0)
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    Gv.bSc2IpMachine = true;
                    WiFiPage.UiUpdate(Gv);
                }));
            }
        }

        protected internal void ReceivedSysPage(object sender, EventArgs e)
        {
            UiSystem.PAGE_CMD_INFO info = (e as UiSystem.SyPageEventArgs).PageInfo;

            if (info.code == UiSystem.State.cbMbUpgrade)
                ProcessFtpLIB(FTP.Status.UpFwFile, info.data);
            else if (info.code == UiSystem.State.cbFormat)
                UiLive.Main.SetMSG(new LiMSG { code = Win.MSG_LIVE_TLSETCMD, cmd = "Talnono_SetCMD:03:1\0" });
            else if (info.code == UiSystem.State.cbReset)
                UiLive.Main.SetMSG(new LiMSG { code = Win.MSG_LIVE_TLSETCMD, cmd = "Talnono_SetCMD:03:2\0" });
            else if (info.code == UiSystem.State.cbExit)
                FormatPmt.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// GarbeLix.FTP's firmware upload and log download results, from its worker thread.
        /// </summary>
        protected internal void ReceivedFtpSysData(object sender, EventArgs e)
        {
            FTP.FTP_CMD_INFO info = (e as FTP.fEventArgs).Info;

            Dispatcher.BeginInvoke(new Action(() =>
            {
                // MBFirmware accepts only single-board archives (do_sngl_update.sh): type 0.
                if (info.code == FTP.Status.cbUpFSCS)
                {
                    FwPmt.UpdateMSGContent(Gv.language, 0);
                }
                // The log lands in the working folder as slog.txt; it goes to the video folder.
                else if (info.code == FTP.Status.DnEvtLog)
                {
                    int k = File.Exists("slog.txt") ? 0 : 1;
                    DnLogPmt.InitializeScale(Gv, k);
                    if (k != 0) return;
                    try
                    {
                        string dir = Path.Combine(Gv.Path.VideoSave, Gv.Path.SubFolder ?? "");
                        Directory.CreateDirectory(dir);
                        File.Copy("slog.txt", Path.Combine(dir, "slog.txt"), true);
                        File.Delete("slog.txt");
                    }
                    catch (Exception er) { OutLog("slog.txt move error: " + er.Message); }
                }
            }));
        }

        private void ConfigBtn_Click(object sender, RoutedEventArgs e)
        {
            ConfigPmt.InitializeScale(Gv);
        }

        private void FwBtn_Click(object sender, RoutedEventArgs e)
        {
            FwPmt.InitializeScale(Gv);
        }

        private void FormatBtn_Click(object sender, RoutedEventArgs e)
        {
            FormatPmt.InitializeScale(Gv);
        }

        private void ResetBtn_Click(object sender, RoutedEventArgs e)
        {
            ResetPmt.InitializeScale(Gv);
        }

        private void DnLogBtn_Click(object sender, RoutedEventArgs e)
        {
            // A slog.txt left from the FTP start would read as this download's result.
            if (File.Exists("slog.txt")) File.Delete("slog.txt");
            ProcessFtpLIB(FTP.Status.DnEvtLog, "");
        }

        /// <summary>
        /// 傳送命令給 FTP Library
        /// </summary>
        protected internal static void ProcessFtpLIB(FTP.Status code, string data)
        {
            FTP.FTP_CMD_INFO info;
            info.code = code;
            info.data = data;

            IntPtr pInfo = Marshal.AllocHGlobal(Marshal.SizeOf(info));
            try
            {
                Marshal.StructureToPtr(info, pInfo, false);
                FTP.Command(pInfo);
            }
            finally
            {
                Marshal.FreeHGlobal(pInfo);
            }
        }
    }
}
