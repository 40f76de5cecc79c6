using System;
using PrilaVia;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace EvsaVan
{
    /// <summary>
    /// Firmware upgrade prompt of FenvaTor. The main board: pick the .gz, OK sends 0x0BB00040, the
    /// 01:e:SCS reply calls CreateFTPProcess (FTP upload), the 03:4:PED reply ShowMbFwEnd. The Wi-Fi
    /// module: pick the file, OK sends 0x0BB00010, socket command 205 accepted calls
    /// CreaterTFTPThread (TFTP upload, then 0x0BB00020 for command 206), the lost link ShowWiFwEnd.
    /// </summary>
    public partial class FwUpgrade : System.Windows.Controls.UserControl
    {
        private SYS_OBJ mObj = new SYS_OBJ();
        private DispatcherTimer Clock500MS = null;
        private string MessageTextShow = null;
        private int cnt = 0;
        private bool bWiFi = false;
        private string strHostIP = null;
        private string strFwFile = null;

        public FwUpgrade()
        {
            InitializeComponent();
            mObj.dict = new ResourceDictionary();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // A result closes with a click; the transfer and the update can't be left.
            if (e.LeftButton == MouseButtonState.Pressed && !string.IsNullOrEmpty(MessageTextShow) && Clock500MS == null)
                this.Visibility = Visibility.Hidden;
        }

        private void _500msTimer_Tick(object sender, EventArgs e)
        {
            // The text ends in "...": 0 to 3 dots in turn.
            if (!string.IsNullOrEmpty(MessageTextShow)) Text2.Content = MessageTextShow.Substring(0, MessageTextShow.Length - 3 + cnt % 4);
            cnt = (cnt + 1) % int.MaxValue;
        }

        /// <summary>Main-board upgrade; strHostIP is the camera's FTP host.</summary>
        public void ShowMbUpgrade(IntPtr hWnd, string strLanguage, string strHostIP)
        {
            ShowDialog(hWnd, strLanguage, strHostIP, false);
        }

        /// <summary>Wi-Fi module upgrade; strHostIP is the module's address (the gateway).</summary>
        public void ShowWiFUpgrade(IntPtr hWnd, string strLanguage, string strHostIP)
        {
            ShowDialog(hWnd, strLanguage, strHostIP, true);
        }

        private void ShowDialog(IntPtr hWnd, string strLanguage, string strHostIP, bool bWiFi)
        {
            this.Visibility = Visibility.Visible;
            mObj.MainHandle = hWnd;
            mObj.strLanguage = strLanguage;
            this.strHostIP = strHostIP;
            this.bWiFi = bWiFi;
            if (string.Compare(strLanguage, "US") == 0)
                mObj.dict.Source = new Uri("/EvsaVan;component/StringRes.xaml", UriKind.Relative);
            else
                mObj.dict.Source = new Uri("/EvsaVan;component/StringRes.ja.xaml", UriKind.Relative);
            this.Resources.MergedDictionaries.Add(mObj.dict);

            StopTimer();
            MessageTextShow = null;
            strFwFile = null;
            fPathShow.Text = "";
            TitleText.Content = mObj.dict[bWiFi ? "FwWiFTitleContent" : "FwMbTitleContent"].ToString();
            Text1.Content = mObj.dict["FwfPathContent"].ToString();
            Text2.Content = "";
            Text1.Visibility = Visibility.Visible;
            fPathShow.Visibility = Visibility.Visible;
            UpgradefBrwBtn.Visibility = Visibility.Visible;
            UpgradeCancelBtn.Visibility = Visibility.Visible;
            UpgradeRunBtn.Visibility = Visibility.Hidden;
        }

        private void UpgradefBrwBtn_Click(object sender, RoutedEventArgs e)
        {
            fPathShow.Text = "";
            strFwFile = null;
            UpgradeRunBtn.Visibility = Visibility.Hidden;
            Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
            ofd.InitialDirectory = Environment.CurrentDirectory;
            ofd.Filter = bWiFi ? "Firmware (*.bin)|*.bin|All Files (*.*)|*.*" : "Zip Files (*.gz)|*.gz|All Files (*.*)|*.*";
            ofd.Title = mObj.dict["FwOpenTitle"].ToString();
            ofd.Multiselect = false;
            if (ofd.ShowDialog() != true) return;

            fPathShow.Text = ofd.FileName;
            if (bWiFi || FwTransfer.IsFirmwareFile(ofd.FileName))
            {
                strFwFile = ofd.FileName;
                Text2.Content = "";
                UpgradeRunBtn.Visibility = Visibility.Visible;
            }
            else
                Text2.Content = mObj.dict["FwFormatErrContent"].ToString();
        }

        private void UpgradeCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            StopTimer();
            this.Visibility = Visibility.Hidden;
        }

        private void UpgradeRunBtn_Click(object sender, RoutedEventArgs e)
        {
            UpgradeRunBtn.Visibility = Visibility.Hidden;
            UpgradeCancelBtn.Visibility = Visibility.Hidden;
            UpgradefBrwBtn.Visibility = Visibility.Hidden;
            ShowProgress(mObj.dict["FwUploadContent"].ToString());

            // 0x0BB00040: main board (01:e, then CreateFTPProcess); 0x0BB00010: Wi-Fi (command 205).
            SendToMain(bWiFi ? 0x0BB00010u : 0x0BB00040u);
        }

        /// <summary>
        /// Uploads the chosen main-board firmware to the camera's FTP on a worker thread.
        /// </summary>
        public void CreateFTPProcess()
        {
            string host = strHostIP, file = strFwFile;
            Thread t = new Thread(() =>
            {
                bool ok = !string.IsNullOrEmpty(file) && FwTransfer.FtpUpload(host, FwTransfer.FtpPort, file);
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (ok) ShowProgress(mObj.dict["FwUpdatingContent"].ToString());
                    else ShowResult("FailTitle", "FwSendFailContent");
                }));
            });
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>
        /// Sends the chosen Wi-Fi firmware to the module's TFTP on a worker thread; when it is
        /// through, 0x0BB00020 has FenvaTor send command 206 (write the firmware and reboot).
        /// </summary>
        public void CreaterTFTPThread()
        {
            string host = strHostIP, file = strFwFile;
            Thread t = new Thread(() =>
            {
                bool ok = !string.IsNullOrEmpty(file) && FwTransfer.TftpPut(host, FwTransfer.TftpPort, file);
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (ok)
                    {
                        ShowProgress(mObj.dict["FwUpdatingContent"].ToString());
                        SendToMain(0x0BB00020u);
                    }
                    else ShowResult("FailTitle", "FwSendFailContent");
                }));
            });
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>Command 205/206 failed three times.</summary>
        public void ShowWiFSocketFail()
        {
            Dispatcher.BeginInvoke(new Action(() => ShowResult("FailTitle", "FwSocketFailContent")));
        }

        /// <summary>03:4:PED: the main board has taken the firmware.</summary>
        public void ShowMbFwEnd()
        {
            Dispatcher.BeginInvoke(new Action(() => ShowResult("DoneTitleContent", "FwMbEndContent")));
        }

        /// <summary>The Wi-Fi link dropped while the module rebooted with the new firmware.</summary>
        public void ShowWiFwEnd()
        {
            Dispatcher.BeginInvoke(new Action(() => ShowResult("DoneTitleContent", "FwWiFEndContent")));
        }

        private void ShowProgress(string text)
        {
            Text1.Visibility = Visibility.Hidden;
            fPathShow.Visibility = Visibility.Hidden;
            MessageTextShow = text;
            Text2.Content = text;
            if (Clock500MS == null)
            {
                Clock500MS = new DispatcherTimer();
                Clock500MS.Interval = TimeSpan.FromMilliseconds(500);
                Clock500MS.Tick += _500msTimer_Tick;
                Clock500MS.Start();
            }
        }

        private void ShowResult(string titleKey, string textKey)
        {
            StopTimer();
            this.Visibility = Visibility.Visible;
            Text1.Visibility = Visibility.Hidden;
            fPathShow.Visibility = Visibility.Hidden;
            UpgradefBrwBtn.Visibility = Visibility.Hidden;
            UpgradeRunBtn.Visibility = Visibility.Hidden;
            UpgradeCancelBtn.Visibility = Visibility.Hidden;
            TitleText.Content = mObj.dict[titleKey].ToString();
            MessageTextShow = mObj.dict[textKey].ToString();
            Text2.Content = MessageTextShow;
        }

        private void StopTimer()
        {
            if (Clock500MS != null) Clock500MS.Stop();
            Clock500MS = null;
        }

        private void SendToMain(uint code)
        {
            COPYDATASTRUCT cd = new COPYDATASTRUCT();
            Win.SendMessage(mObj.MainHandle, Win.WM_COPYDATA, code, ref cd);
        }
    }
}
