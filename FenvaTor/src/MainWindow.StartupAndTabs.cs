/*
 * Starts the main window and handles its tabs. The constructor loads settings and the language
 * dictionary and stops leftover helper processes. It quits if either instance mutex is found, or
 * after launching a pending runtime setup. Otherwise it sizes the layout, loads the native core
 * module, registers its callbacks, starts the AES, timer and FTP helpers, and sends the screen
 * size to the core. Order matters: siObj.rcdict must exist before UiTabElement reads strings from
 * it, and Dimension must run before wpfFrame is derived from Width. Tab, key and layout handlers
 * follow, plus NetWork_RouteChange, which can re-add the default route with elevation when Wi-Fi
 * and Ethernet are both present.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Timers;
using System.Threading;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using System.Collections.Generic;
using Microsoft.Win32.SafeHandles;
using System.ComponentModel.Design;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows.Forms;
using System.Windows.Controls;


using TalveNia;
using EvsaVan;
using System.Diagnostics;

namespace FenvaTor
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    /// 
    public partial class MainWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector
    {
        private Schedule Shd = null;
        /// <summary>
        /// Handle returned by NativeMethods.LoadLibrary for C2CViewer.dll in the constructor; stays
        /// IntPtr.Zero until that call runs.
        /// </summary>
        private IntPtr nhCoreModule = IntPtr.Zero;
        private IntPtr ptrMediaHwnd = IntPtr.Zero;
        /// <summary>
        /// Holds rcdict, the language dictionary that every UI helper below reads strings from, and
        /// m, the message the constructor sends to the core with SetMSGToCore.
        /// </summary>
        protected internal SYS_INFO siObj = new SYS_INFO();
        /// <summary>
        /// Location of the executing assembly. Its folder is where C2CViewer.dll is loaded from and
        /// where the runtime setup command runs.
        /// </summary>
        private string fullAppPath = null;
        /// <summary>
        /// Resolved once in the constructor. It is USERPROFILE when the setting is the literal text
        /// "%USERPROFILE%" or names a folder that no longer exists, and the saved folder otherwise.
        /// </summary>
        private string strVideoSavePath = null;
        /// <summary>
        /// Compared with the WiSysTagPwd setting when the Wi-Fi tab is clicked; while it differs,
        /// the tag password prompt can be shown.
        /// </summary>
        private string strTagPassword = null;
        /// <summary>
        /// Horizontal inset derived from the window width. For Width 1950: (1950 -
        /// 1920*1950/1950)/2 = (1950 - 1920)/2 = 15. The int cast truncates any fraction.
        /// </summary>
        private int wpfFrame = 0;
        /// <summary>
        /// Last tab chosen with the mouse. The key handlers put the selection back to it, so the
        /// arrow keys never move between tabs.
        /// </summary>
        private int nTabSelectIdx = 0;
        /// <summary>
        /// Its State gets two flag bits ORed in the constructor, the second only after the core
        /// module, callbacks and helpers are set up.
        /// </summary>
        private RMPB_OBJ RmpbObj = new RMPB_OBJ();
        protected internal SYS_OBJ syObj = new SYS_OBJ();
        protected internal SET_FAL_OBJ falObj = new SET_FAL_OBJ();
        /// <summary>
        /// Log file path, FenvaTor00.log under Talnono.strAppData.
        /// </summary>
        protected internal string strFenvaTorLog = null;
        private string strBrwFile = null;
        private string strWantToMovefName = null;
        private string pwdVideo = null;
        private StatusL LStatus = StatusL.DEV_M_WAH;
        /// <summary>
        /// Flag set shared with other handlers: ZoomTab toggles DialogFull with XOR, and the Wi-Fi
        /// tab ORs in WiTagClick.
        /// </summary>
        protected StatusType RmStatusType = MainWindow.StatusType.ConReset;

        public MainWindow()
        {
            InitializeComponent();

            // Default date of 1 January 1970 in cmd5; 1970 is also the first year offered in
            // YearCB.
            StructVendor.G1.cmd5.Year = 1970;
            StructVendor.G1.cmd5.Month = 1;
            StructVendor.G1.cmd5.Day = 1;

            // Only when all three settings still hold their default-looking values (save path
            // literally "%USERPROFILE%", language "US", password required) are the settings
            // treated as unconfigured and Upgrade() called on them.
            if (String.Compare("%USERPROFILE%", Properties.Settings.Default.VideoSavePath) == 0
                && String.Compare("US", Properties.Settings.Default.LanguageDict) == 0
                && !Properties.Settings.Default.NoPwdNeeded)
                Properties.Settings.Default.Upgrade();

            // "US" selects the English resource file; every other value selects the .ja file. The
            // dictionary is merged into the window resources and also kept in siObj.rcdict for
            // direct lookups.
            siObj.rcdict = new ResourceDictionary();
            if (String.Compare(Properties.Settings.Default.LanguageDict, "US") == 0)
                siObj.rcdict.Source = new Uri("..\\Resources\\StringResources.xaml", UriKind.Relative);
            else
                siObj.rcdict.Source = new Uri("..\\Resources\\StringResources.ja.xaml", UriKind.Relative);
            this.Resources.MergedDictionaries.Add(siObj.rcdict);

            // Any BravoLor or ffmpeg process already running is stopped before this start creates
            // its own.
            Talnono.KillProcess("BravoLor");
            Talnono.KillProcess("ffmpeg");

            // If either mutex name exists, every process named FenvaTor is killed and this one
            // exits too, so no copy of the viewer survives that check.
            if (NativeMethods.IsMutexDataExist("StreetCam") || NativeMethods.IsMutexDataExist("FenvaTor"))
            {
                Talnono.KillProcess("FenvaTor");
                Environment.Exit(0);
            }

            // Dimension runs first because wpfFrame and every size set in UiTabElement are derived
            // from the window Width and Height.
            Dimension();
            wpfFrame = (int)((this.Width - 1920 * this.Width / 1950) / 2);
            UiTabElement();

            // Folder under roaming AppData that holds the log, the VcRedist.txt marker, the
            // temporary RD.vbs script and the FTP helper's data.
            Talnono.strAppData = Environment.ExpandEnvironmentVariables("%AppData%") + "\\FenvaTor";
            if (String.Compare("%USERPROFILE%", Properties.Settings.Default.VideoSavePath) == 0)
            {
                strVideoSavePath = String.Format("{0}", Environment.GetEnvironmentVariable("USERPROFILE"));
            }
            else if (!Directory.Exists(Properties.Settings.Default.VideoSavePath))
            {
                // Reset() restores every setting to its default, not only the save path, when the
                // saved folder is missing.
                Properties.Settings.Default.Reset();
                strVideoSavePath = String.Format("{0}", Environment.GetEnvironmentVariable("USERPROFILE"));
            }
            else
            {
                strVideoSavePath = String.Format("{0}", Properties.Settings.Default.VideoSavePath);
            }

            Assembly asm = Assembly.GetExecutingAssembly();
            fullAppPath = asm.Location;

            // NetWork_RouteChange returns 1 only when it re-added a route; the window then takes
            // focus. Topmost stays on until the callbacks are registered.
            if (NetWork_RouteChange() > 0) this.Focus();
            Topmost = true;

            strFenvaTorLog = String.Format("{0}\\FenvaTor00.log", Talnono.strAppData);

            // install the VC++ runtime requested by the installer, then quit
            string vcFile = Talnono.strAppData + "\\VcRedist.txt";
            // When the marker file exists, "x86" is checked first, so text naming both
            // architectures picks x86. If neither is named, nothing runs and the file is kept.
            if (File.Exists(vcFile))
            {
                string vcText = File.ReadAllText(vcFile);
                string vcSetup = null;
                if (vcText.Contains("x86")) vcSetup = "VC_redist.x86.exe \r\n";
                else if (vcText.Contains("x64")) vcSetup = "VC_redist.x64.exe \r\n";

                if (vcSetup != null)
                {
                    Process p = new Process();
                    p.StartInfo.CreateNoWindow = true;
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    p.StartInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");
                    // cmd /k starts in the application folder. The setup file name plus CRLF is
                    // then written to its redirected standard input, so cmd runs it from that
                    // folder.
                    p.StartInfo.Arguments = String.Format("/k cd /d \"{0}\"", Path.GetDirectoryName(fullAppPath));
                    p.StartInfo.RedirectStandardInput = true;
                    p.StartInfo.RedirectStandardOutput = true;
                    p.StartInfo.UseShellExecute = false;
                    p.Start();
                    StreamWriter sw = p.StandardInput;
                    sw.AutoFlush = true;
                    sw.Write(vcSetup);
                    sw.Flush();
                    // The marker is deleted so the next start does not launch the setup again. The
                    // process then exits without waiting for the setup to finish.
                    try
                    {
                        File.Delete(vcFile);
                    }
                    catch (Exception ex)
                    {
                        OutputDebugString(ex.Message.ToString());
                    }
                    Environment.Exit(0);
                }
            }

            // The tabs are disabled while start-up runs. Only LocTab is re-enabled at the end of
            // the constructor; WiTab and RPTab stay disabled here.
            WiTab.IsEnabled = false;
            RPTab.IsEnabled = false;
            LocTab.IsEnabled = false;
            RemoteElement();
            LocTab.BorderBrush = Brushes.Transparent;

            lstRemovefName = new List<string>();
            _srd = new StructSocket._SRV_REG_DATA();
            _WiFiConfigData = new StructSocket._SRV_WIFI_DATA();
            CntObj = new Talnono._COUNTER_OBJECT();
            CntObj.ucDownloadCnt = 45;
            StreeObj = new Talnono._SOCKET_STREE_OBJECT();

            // Playback and live image buffers get the same fixed size.
            RmpbObj.ImgBuf = new byte[786432];
            RmpbObj.DnTotalH264 = "01-01-01_00-00-00_0000-000";
            AllFileDelete("None", "Initialize app");

            LiObj = new Talnono._LIVE_OBJ();
            LiObj.ImgBuf = new byte[786432];
            RmpbObj.State |= 0x10000000;

            DateTime now = DateTime.Now;
            OutputDebugString("[" + now.ToString("yyyy/MM/dd HH:mm:ss") + "]\t");

            byte nWait = 0;
            // Waits at most 6 × 100 ms = 0.6 s for hCmdProc to become null, then continues either
            // way.
            while (hCmdProc != null && nWait < 6)
            {
                nWait++;
                Thread.Sleep(100);
            }

            // The network address handler and the Loaded handler are attached here, before the
            // core module is loaded.
            NetworkChange.NetworkAddressChanged += new NetworkAddressChangedEventHandler(AddressChangedCallback);
            this.Loaded += new RoutedEventHandler(WinProcApp_Loaded);

            Talnono.KillProcess("StCmd");
            Talnono.KillProcess("FenvaTor2");

            try
            {
                // A failure to load the core module is only logged. The finally block runs
                // InitCoreFunc whether or not the load threw, and the GetProcAddress result is
                // discarded.
                string corePath = Path.GetDirectoryName(fullAppPath) + "\\C2CViewer.dll";
                nhCoreModule = NativeMethods.LoadLibrary(corePath);
                NativeMethods.GetProcAddress(nhCoreModule, "DllRegisterServer");
            }
            catch (Exception ex)
            {
                LogOut(ex.Message);
            }
            finally
            {
                InitCoreFunc();
            }

            // The delegates are kept in members, so they stay reachable for as long as the native
            // side may call them. They are registered only after InitCoreFunc.
            cbFun = new MsgCALLBACK(C2CMSG_CallBack);
            cbRmp = new RmpCALLBACK(RmIMG_CallBack);
            cbLiv = new LivCALLBACK(LiIMG_CallBack);
            MSG_CallBack(cbFun);
            RmpIMG_CallBack(cbRmp);
            LivIMG_CallBack(cbLiv);

            Topmost = false;

            // Each helper gets its DataPushOut handler before Initialize is called, so no event
            // raised during Initialize is missed.
            aesLIB = new AesTL();
            aesLIB.DataPushOut += new EventHandler(ReceivedAesData);
            aesLIB.Initialize();

            timeLIB = new timerCnt();
            timeLIB.DataPushOut += new EventHandler(ReceivedTimeEvent);
            timeLIB.Initialize();

            ftpLIB = new ftpTL();
            ftpLIB.DataPushOut += new EventHandler(ReceivedFtpData);
            ftpLIB.Initialize(Talnono.strAppData);

            // The screen size is computed in double arithmetic, so the text can carry decimals.
            // With PrimaryScreenHeight 1080: 1080*1950/1458 = 1444.44…, *302/305 = 1430.23…, and
            // 1080*171/228 = 810, giving "1430.23…,810" followed by a NUL.
            siObj.m.code = 0x10000100;
            siObj.m.cmd = (SystemParameters.PrimaryScreenHeight * 1950 / 1458 * 302 / 305).ToString() + ","
                        + (SystemParameters.PrimaryScreenHeight * 171 / 228).ToString() + "\0";
            SetMSGToCore(siObj.m);

            RmpbObj.State |= 0x08000000;
            LocTab.IsEnabled = true;
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Arrow keys would otherwise change the TabControl selection; the last mouse-chosen
            // tab is restored on both key down and key up.
            if (e.Key == Key.Left || e.Key == Key.Right)
                TabCtrl.SelectedIndex = nTabSelectIdx;
        }

        private void FenvaTor_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Left || e.Key == Key.Right)
                TabCtrl.SelectedIndex = nTabSelectIdx;

            // Enter confirms whichever password prompt is visible; the Wi-Fi prompt is checked
            // first.
            if (e.Key == Key.Return)
            {
                if (WiFiPagePwdPromptMSG.Visibility == Visibility.Visible)
                    WiFiPagePwdPromptMSG.PwdConfirmBtn_Click(null, null);
                else if (SysPagePwdPromptMSG.Visibility == Visibility.Visible)
                    SysPagePwdPromptMSG.PwdConfirmBtn_Click(null, null);
            }
        }

        /// <summary>
        /// A tab clicked with the mouse becomes nTabSelectIdx (selections by the arrow keys or by
        /// code are left to the code above); the icon tabs minimize, zoom (WindowProc) or power off
        /// and exit (ParserCopyData).
        /// </summary>
        private void TabCtrl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged also bubbles up from inner selectors such as ComboBoxes.
            // OriginalSource keeps only the TabControl's own changes, and changes made without the
            // left mouse button are ignored.
            if (e.OriginalSource != TabCtrl || TabCtrl.SelectedIndex < 0 || Mouse.LeftButton != MouseButtonState.Pressed) return;

            if (MiniTab.IsSelected)
                NativeMethods.SendMessage(wndHelper.Handle, NativeMethods.WM_SYSCOMMAND, (IntPtr)0xFFF9, IntPtr.Zero);
            else if (ZoomTab.IsSelected)
            {
                // Zoom toggles full screen: Dimension() reads DialogFull, which nothing else sets.
                RmStatusType ^= StatusType.DialogFull;
                NativeMethods.SendMessage(wndHelper.Handle, NativeMethods.WM_SYSCOMMAND, (IntPtr)0xFFF8, (IntPtr)0xFFF8);
            }
            else if (PowerTab.IsSelected)
            {
                // Power sends two WM_COPYDATA messages: one with an empty structure, then one
                // carrying "StreeExit" as UTF-16. cbData includes the terminator: (9 + 1) * 2 = 20
                // bytes. The string is freed only after SendMessage has returned.
                PrilaVia.COPYDATASTRUCT cd = new PrilaVia.COPYDATASTRUCT();
                NativeMethods.SendMessage(wndHelper.Handle, NativeMethods.WM_COPYDATA, (UIntPtr)0x0BB00080u, ref cd);
                cd.lpData = Marshal.StringToCoTaskMemUni("StreeExit");
                cd.cbData = ("StreeExit".Length + 1) * 2;
                NativeMethods.SendMessage(wndHelper.Handle, NativeMethods.WM_COPYDATA, (UIntPtr)0x0F800200u, ref cd);
                Marshal.FreeCoTaskMem(cd.lpData);
            }
            else
            {
                // Only content tabs are remembered, so the key handlers never restore an icon tab.
                nTabSelectIdx = TabCtrl.SelectedIndex;
                // The local tab runs BravoLor in the tab, placed as after its restart (ReceivedTimeEvent).
                if (LocTab.IsSelected)
                {
                    MediaCtrl.Visibility = System.Windows.Visibility.Visible;
                    // The media control sits below the tab row, inset by wpfFrame, with a 1248:790
                    // aspect. For example, a MapWidth of 1248 gives a MapHeight of 790.
                    MediaCtrl.PosY = (int)LocTab.Height + wpfFrame; MediaCtrl.PosX = wpfFrame; MediaCtrl.MapWidth = (TabCtrl.Width - 2 * wpfFrame);
                    MediaCtrl.MapHeight = (MediaCtrl.MapWidth * 790) / 1248;
                    MediaCtrl.MainLoaded("0");
                }
                // The Wi-Fi tab, behind the tag password as the system buttons are, asks the
                // module for its MAC list and then its SSID (ParserSockCmd's WiTagClick branch).
                else if (WiTab.IsSelected && !string.IsNullOrEmpty(FenveniaObj.strIPAddr))
                {
                    // The prompt appears only if the entered tag password differs, the firmware
                    // version is known, and the tag password is required. The version text after
                    // its first character must also compare below "2000" or at or above "3000".
                    // This is a string comparison, so "?1500" and "?3100" prompt while "?2500"
                    // does not.
                    if (string.Compare(strTagPassword, FenvaTor.Properties.Settings.Default.WiSysTagPwd) != 0 && !string.IsNullOrEmpty(StructVendor.G1.cmd3.fw_version) && (FenvaTor.Properties.Settings.Default.NoPwdNeededTag == false) && ((string.Compare(StructVendor.G1.cmd3.fw_version.Substring(1), "2000") < 0) || (string.Compare(StructVendor.G1.cmd3.fw_version.Substring(1), "3000") >= 0)))
                        WiFiPagePwdPromptMSG.WiFiTag(wndHelper.Handle, FenvaTor.Properties.Settings.Default.LanguageDict, FenvaTor.Properties.Settings.Default.WiSysTagPwd);
                    RmStatusType |= StatusType.WiTagClick;
                    // Any open socket is reset and dropped before a new connection to SRV_PORT is
                    // opened. Replies are posted to the window handle.
                    if (FenveniaObj.s != null) { sock.ManualResetFunc(FenveniaObj.s); FenveniaObj.s = null; }
                    sock.Tcp5168Client(FenveniaObj.strIPAddr, StructSocket.SRV_PORT, wndHelper.Handle, out FenveniaObj.s);
                }
            }
        }

        /// <summary>
        /// NoPwdNeededBox, NoPwdNeededBoxDnload, NoPwdNeededBoxWiSysTag: a "no password" choice
        /// disables and greys its password box, as at start-up.
        /// </summary>
        private void NoPwdNeededBox_CheckedChanged(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.CheckBox box = (System.Windows.Controls.CheckBox)sender;
            // Any sender other than the first two boxes maps to WiSysTagPwdText.
            PasswordBox pwd = box == NoPwdNeededBox ? VideoFilePwdText : box == NoPwdNeededBoxDnload ? DnVideoPwdText : WiSysTagPwdText;
            pwd.IsEnabled = !box.IsChecked.Value;
            // Grey (238,238,239) marks a disabled password box, white an enabled one. These are
            // the same colours UiTabElement uses at start-up.
            if (box.IsChecked.Value) pwd.Background = new SolidColorBrush(Color.FromArgb(255, 238, 238, 239)); else pwd.Background = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
        }

#pragma warning disable
        /// <summary>
        /// Rebuilds the policy list from siObj.rcdict so its text follows the current dictionary,
        /// keeping the selected index. It also sizes MacListView to 55/198 of the height, while
        /// UiTabLayoutUpdate uses 53/198.
        /// </summary>
        protected internal void UiWiFCheckBoxUpdate()
        {
            int nIndex = -1;

            // On the first call the list is empty, so nIndex stays -1 and no selection is
            // restored.
            if (PolicyCB.Items.Count != 0)
            {
                nIndex = PolicyCB.SelectedIndex;
                PolicyCB.Items.Clear();
                PolicyCB.Items.Refresh();
            }

            PolicyCB.Items.Add(siObj.rcdict["PolicyItem0"].ToString());
            PolicyCB.Items.Add(siObj.rcdict["PolicyItem1"].ToString());

            if (nIndex >= 0)
                PolicyCB.SelectedIndex = nIndex;

            MacListView.Width = this.Width * 63 / 278;
            MacListView.Height = this.Height * 55 / 198;
        }
#pragma warning restore

        /// <summary>
        /// Same rebuild for the six quality items. UiTabElement fills QualityCB with these same
        /// keys directly rather than through this method.
        /// </summary>
        protected internal void UiLivCheckBoxUpdate()
        {
            int nIndex = -1;

            if (QualityCB.Items.Count != 0)
            {
                nIndex = QualityCB.SelectedIndex;
                QualityCB.Items.Clear();
                QualityCB.Items.Refresh();
            }

            QualityCB.Items.Add(siObj.rcdict["QuaItem0"].ToString());
            QualityCB.Items.Add(siObj.rcdict["QuaItem1"].ToString());
            QualityCB.Items.Add(siObj.rcdict["QuaItem2"].ToString());
            QualityCB.Items.Add(siObj.rcdict["QuaItem3"].ToString());
            QualityCB.Items.Add(siObj.rcdict["QuaItem4"].ToString());
            QualityCB.Items.Add(siObj.rcdict["QuaItem5"].ToString());

            if (nIndex >= 0)
                QualityCB.SelectedIndex = nIndex;
        }

        /// <summary>
        /// Repeats the sizing part of UiTabElement without filling any list or setting
        /// SysSecGrid.Height. Tabs are 56/1458 of the height and 354/1950 of the width: a 1950 ×
        /// 1458 window gives 354 × 56 tabs.
        /// </summary>
        protected internal void UiTabLayoutUpdate()
        {
            LiveTab.Height = RPTab.Height = WiTab.Height = SysTab.Height = LocTab.Height = this.Height * 56 / 1458;

            LiveTab.Width = RPTab.Width = WiTab.Width = SysTab.Width = LocTab.Width = this.Width * 354 / 1950;

            PowerTab.Height = PowerTab.Width = ZoomTab.Height = ZoomTab.Width = MiniTab.Height = MiniTab.Width = this.Height * 56 / 1458;

            // Text tabs are shifted toward the centre in steps of wpfFrame (left tabs right, right
            // tabs left, WiTab unshifted), and the icon tabs move left by one step.
            LiveTab.Margin = new System.Windows.Thickness(wpfFrame * 2, 0, -wpfFrame * 2, 0);
            RPTab.Margin = new System.Windows.Thickness(wpfFrame * 1, 0, -wpfFrame * 1, 0);
            WiTab.Margin = new System.Windows.Thickness(0, 0, 0, 0);
            SysTab.Margin = new System.Windows.Thickness(-wpfFrame * 1, 0, wpfFrame * 1, 0);
            LocTab.Margin = new System.Windows.Thickness(-wpfFrame * 2, 0, wpfFrame * 2, 0);

            MiniTab.Margin = new System.Windows.Thickness(-wpfFrame * 1, 0, wpfFrame * 1, 0);
            ZoomTab.Margin = new System.Windows.Thickness(-wpfFrame * 1, 0, wpfFrame * 1, 0);
            PowerTab.Margin = new System.Windows.Thickness(-wpfFrame * 1, 0, wpfFrame * 1, 0);

            // The system grid is 257/302 of the window width, and the date and time boxes take 8,
            // 7 or 5 parts of 108 of that grid.
            SysSecGrid.Width = 257 * this.Width / 302;
            YearCB.Width = SysSecGrid.Width * 8 / 108;
            MonthCB.Width = SysSecGrid.Width * 7 / 108;
            DateCB.Width = SysSecGrid.Width * 5 / 108;
            HourCB.Width = SysSecGrid.Width * 5 / 108;
            MinCB.Width = SysSecGrid.Width * 5 / 108;
            SecCB.Width = SysSecGrid.Width * 5 / 108;

            FrameRateCB.Width = this.Width * 21 / 283;
            QualityCB.Width = this.Width * 21 / 283;
            ResolutionCB.Width = this.Width * 21 / 283;

            MacListView.Width = this.Width * 63 / 278;
            MacListView.Height = this.Height * 53 / 198;
        }

        protected internal void UiTabElement()
        {
            LiveTab.Height = RPTab.Height = WiTab.Height = SysTab.Height = LocTab.Height = this.Height * 56 / 1458;

            LiveTab.Width = RPTab.Width = WiTab.Width = SysTab.Width = LocTab.Width = this.Width * 354 / 1950;

            PowerTab.Height = PowerTab.Width = ZoomTab.Height = ZoomTab.Width = MiniTab.Height = MiniTab.Width = this.Height * 56 / 1458;

            LiveTab.Margin = new System.Windows.Thickness(wpfFrame * 2, 0, -wpfFrame * 2, 0);
            RPTab.Margin = new System.Windows.Thickness(wpfFrame * 1, 0, -wpfFrame * 1, 0);
            WiTab.Margin = new System.Windows.Thickness(0, 0, 0, 0);
            SysTab.Margin = new System.Windows.Thickness(-wpfFrame * 1, 0, wpfFrame * 1, 0);
            LocTab.Margin = new System.Windows.Thickness(-wpfFrame * 2, 0, wpfFrame * 2, 0);

            MiniTab.Margin = new System.Windows.Thickness(-wpfFrame * 1, 0, wpfFrame * 1, 0);
            ZoomTab.Margin = new System.Windows.Thickness(-wpfFrame * 1, 0, wpfFrame * 1, 0);
            PowerTab.Margin = new System.Windows.Thickness(-wpfFrame * 1, 0, wpfFrame * 1, 0);

            SysSecGrid.Width = 257 * this.Width / 302;
            SysSecGrid.Height = 720;
            YearCB.Width = SysSecGrid.Width * 8 / 108;
            MonthCB.Width = SysSecGrid.Width * 7 / 108;
            DateCB.Width = SysSecGrid.Width * 5 / 108;
            HourCB.Width = SysSecGrid.Width * 5 / 108;
            MinCB.Width = SysSecGrid.Width * 5 / 108;
            SecCB.Width = SysSecGrid.Width * 5 / 108;

            FrameRateCB.Width = this.Width * 21 / 283;
            QualityCB.Width = this.Width * 21 / 283;
            ResolutionCB.Width = this.Width * 21 / 283;

            // On screens smaller than 1024 × 720, the tab text shrinks to 14 and the date and time
            // boxes align left.
            if (SystemParameters.PrimaryScreenWidth < 1024
                 || SystemParameters.PrimaryScreenHeight < 720)
            {
                LiveTab.FontSize = 14;
                RPTab.FontSize = 14;
                WiTab.FontSize = 14;
                SysTab.FontSize = 14;
                LocTab.FontSize = 14;

                YearCB.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                MonthCB.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                DateCB.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                HourCB.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                MinCB.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                SecCB.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            }

            // The four system rows start collapsed at a zero star height.
            SysGridSchd.Height = new GridLength(0, GridUnitType.Star);
            SysGridDnPass.Height = new GridLength(0, GridUnitType.Star);
            SysGridTagPass.Height = new GridLength(0, GridUnitType.Star);
            SysGridRBT.Height = new GridLength(0, GridUnitType.Star);

            PwdConfirmBtn.Margin = new System.Windows.Thickness(0, -10, 0, 0);

            // Each "no password" box and its password field are set from the saved settings. A
            // checked box disables the field and greys it, as NoPwdNeededBox_CheckedChanged does
            // later.
            NoPwdNeededBox.IsChecked = Properties.Settings.Default.NoPwdNeeded;
            VideoFilePwdText.IsEnabled = !NoPwdNeededBox.IsChecked.Value;
            if (Properties.Settings.Default.NoPwdNeeded) VideoFilePwdText.Background = new SolidColorBrush(Color.FromArgb(255, 238, 238, 239)); else VideoFilePwdText.Background = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));

            NoPwdNeededBoxDnload.IsChecked = Properties.Settings.Default.NoPwdNeededDnFile;
            DnVideoPwdText.Password = Properties.Settings.Default.DnVideoFilePwd;
            DnVideoPwdText.IsEnabled = !NoPwdNeededBoxDnload.IsChecked.Value;
            if (Properties.Settings.Default.NoPwdNeededDnFile) DnVideoPwdText.Background = new SolidColorBrush(Color.FromArgb(255, 238, 238, 239)); else DnVideoPwdText.Background = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));

            NoPwdNeededBoxWiSysTag.IsChecked = Properties.Settings.Default.NoPwdNeededTag;
            WiSysTagPwdText.Password = Properties.Settings.Default.WiSysTagPwd;
            WiSysTagPwdText.IsEnabled = !NoPwdNeededBoxWiSysTag.IsChecked.Value;
            if (Properties.Settings.Default.NoPwdNeededTag) WiSysTagPwdText.Background = new SolidColorBrush(Color.FromArgb(255, 238, 238, 239)); else WiSysTagPwdText.Background = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));

            UiWiFCheckBoxUpdate();
            UiSysCheckBoxUpdate();

            // Underscores are doubled because a WPF Label reads a single underscore as an access
            // key marker. The label shows the saved setting, which may be the literal
            // "%USERPROFILE%" text rather than strVideoSavePath.
            SysFolderLab.Content = siObj.rcdict["fPathContent"].ToString() + "  " + Properties.Settings.Default.VideoSavePath.Replace("_", "__");

            PolicyCB.SelectedIndex = 0;

            DateTime now = DateTime.Now;
            // Years 1970 to 2036 give 67 entries, so a year's index is year - 1970. The date list
            // length comes from the selected year and month.
            for (int i = 1970; i < 2037; ++i)
                YearCB.Items.Add(String.Format("{0}",i.ToString().PadLeft(4, '0')));
            YearCB.SelectedIndex = now.Year - 1970;
            MonthCB.SelectedIndex = now.Month - 1;
            for (int i = 1; i <= DateTime.DaysInMonth(1970 + YearCB.SelectedIndex, MonthCB.SelectedIndex + 1); ++i)
                DateCB.Items.Add(String.Format("{0}", i.ToString().PadLeft(2, '0')));
            // The "dd" text of today's date is parsed to the day number, and 1 is subtracted to
            // get the index.
            DateCB.SelectedIndex = Convert.ToInt32(now.Date.ToString("dd")) - 1;
            for (int i = 0; i < 24; ++i)
                HourCB.Items.Add(String.Format("{0}", i.ToString().PadLeft(2, '0')));
            HourCB.SelectedIndex = now.Hour;
            for (int i = 0; i < 60; ++i)
                MinCB.Items.Add(String.Format("{0}", i.ToString().PadLeft(2, '0')));
            MinCB.SelectedIndex = now.Minute;
            for (int i = 0; i < 60; ++i)
                SecCB.Items.Add(String.Format("{0}", i.ToString().PadLeft(2, '0')));
            SecCB.SelectedIndex = now.Second;

            // The frame rates are not contiguous (1–6, then 10, 15, 20, 30), so past index 5 the
            // index does not equal the rate minus one.
            FrameRateCB.Items.Add("01 fps");
            FrameRateCB.Items.Add("02 fps");
            FrameRateCB.Items.Add("03 fps");
            FrameRateCB.Items.Add("04 fps");
            FrameRateCB.Items.Add("05 fps");
            FrameRateCB.Items.Add("06 fps");
            FrameRateCB.Items.Add("10 fps");
            FrameRateCB.Items.Add("15 fps");
            FrameRateCB.Items.Add("20 fps");
            FrameRateCB.Items.Add("30 fps");

            QualityCB.Items.Add(siObj.rcdict["QuaItem0"].ToString());
            QualityCB.Items.Add(siObj.rcdict["QuaItem1"].ToString());
            QualityCB.Items.Add(siObj.rcdict["QuaItem2"].ToString());
            QualityCB.Items.Add(siObj.rcdict["QuaItem3"].ToString());
            QualityCB.Items.Add(siObj.rcdict["QuaItem4"].ToString());
            QualityCB.Items.Add(siObj.rcdict["QuaItem5"].ToString());

            ResolutionCB.Items.Add("D1");
            ResolutionCB.Items.Add("720P");
            ResolutionCB.Items.Add("1080P");
        }

        /// <summary>
        /// Returns 1 if at least one default route was re-added, otherwise 0. Adapters count as
        /// wireless or Ethernet when their name, type or description contains the English or
        /// Japanese word. The NetworkInterfaceType text Wireless80211 also matches.
        /// </summary>
        protected internal int NetWork_RouteChange()
        {
            int rtn = 0;
            bool blWifi = false, blEth = false;
            string gwAdr = null;
            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface n in adapters)
            {
                if (n.Name.Contains("Wireless")
                    || n.NetworkInterfaceType.ToString().Contains("Wireless")
                    || n.NetworkInterfaceType.ToString().Contains("wireless")
                    || n.Description.Contains("Wireless")
                    || n.Name.Contains("無線")
                    || n.NetworkInterfaceType.ToString().Contains("無線")
                    || n.Description.Contains("無線")
                    )
                {
                    foreach (GatewayIPAddressInformation d in n.GetIPProperties().GatewayAddresses)
                    {
                        // IPv6 gateways, which contain ':', are skipped. The last IPv4 gateway of
                        // the last wireless adapter wins, and blWifi is set even when an adapter
                        // has no gateway.
                        if (!d.Address.ToString().Contains(":"))
                        {
                            gwAdr = d.Address.ToString();
                        }
                    }
                    blWifi = true;
                }
                if (n.Name.Contains("Ethernet")
                    || n.NetworkInterfaceType.ToString().Contains("Ethernet")
                    || n.Description.Contains("Ethernet")
                    || n.Name.Contains("イーサネット")
                    || n.NetworkInterfaceType.ToString().Contains("イーサネット")
                    || n.Description.Contains("イーサネット")
                    ) blEth = true;

            }

            // The route table is examined only when both kinds of adapter exist and a Wi-Fi IPv4
            // gateway was found.
            if (blWifi && blEth && !String.IsNullOrEmpty(gwAdr))
            {
                string sResult = null;
                using (Process p = new Process())
                {
                    p.StartInfo.CreateNoWindow = true;
                    p.StartInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");
                    p.StartInfo.Arguments = "/c route print";
                    p.StartInfo.RedirectStandardOutput = true;
                    p.StartInfo.UseShellExecute = false;
                    p.Start();
                    // The route print output has its '=' rules and line breaks removed and is then
                    // split on tabs and spaces into tokens.
                    sResult = p.StandardOutput.ReadToEnd().Replace("=", "").Replace("\r", "").Replace("\n", "");
                }
                string gw = "0.0.0.0";
                string[] delimiters = new string[] { "\t", " " };
                string[] arrayVal = sResult.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                IPAddress gwIp;
                int idx = 0;
                int skip = 0;
                foreach (string s in arrayVal)
                {
                    if (skip > 0) { skip--; idx++; continue; }
                    if (String.Compare(s, gw) == 0 && sResult.Contains(gwAdr))
                    {
                        if (String.Compare(arrayVal[idx + 1], gw) == 0 && String.Compare(arrayVal[idx + 2], gwAdr) == 0)
                        {
                            return rtn;
                        }else if (String.Compare(arrayVal[idx + 1], gw) == 0 && String.Compare(arrayVal[idx + 2], gwAdr) != 0
                            && IPAddress.TryParse(arrayVal[idx + 2], out gwIp))
                        {
                            // For any other valid gateway G, a script is written that deletes the
                            // route and adds it back with the same destination, mask and gateway.
                            // It runs cmd elevated through ShellExecute with "runas".
                            string vbsPath = Talnono.strAppData + "\\RD.vbs";
                            // make a VBScript to get admin privilege
                            if (File.Exists(vbsPath)) File.Delete(vbsPath); // if previous file exists, delete it
                            // create a new file for runas admin
                            if (!File.Exists(vbsPath)) File.CreateText(vbsPath).Close();
                            // The file was just recreated empty, so the append writer starts it
                            // fresh. Encoding.Unicode writes UTF-16 with a byte-order mark.
                            StreamWriter sw = new System.IO.StreamWriter((vbsPath), true, System.Text.Encoding.Unicode);
                            sw.Write("Set oSh = CreateObject(\"Shell.Application\")" +
                                        "\r\noSh.ShellExecute \"cmd.exe\", " +
                                        "\"/c route delete " + arrayVal[idx] + " mask " + arrayVal[idx + 1] + " " + arrayVal[idx + 2] + " & route add " + arrayVal[idx] + " mask " + arrayVal[idx + 1] + " " + arrayVal[idx + 2] + "\" , vbhide, \"runas\", 1" +
                                        "\r\nSet oSh = Nothing");
                            sw.Flush();
                            sw.Close(); sw = null;

                            using (Process p = new Process())
                            {
                                p.StartInfo.CreateNoWindow = true;
                                p.StartInfo.FileName = "wscript.exe";
                                p.StartInfo.Arguments = "\"" + vbsPath + "\"";
                                p.StartInfo.UseShellExecute = false;
                                p.Start();
                                // WaitForExit waits only for wscript. ShellExecute returns without
                                // waiting, so the elevated route commands may still be running
                                // when the script is deleted.
                                p.WaitForExit();
                            }
                            OutputDebugString("route change: " + arrayVal[idx + 2]);
                            if (File.Exists(vbsPath)) File.Delete(vbsPath);
                            rtn = 1;
                            // The tokens just used are skipped. idx still advances once for each
                            // skipped token, so it keeps matching the position of s.
                            skip = 4;
                        }
                    }
                    idx++;
                }
            }
            return rtn;
        }
    }
}
#pragma warning restore
