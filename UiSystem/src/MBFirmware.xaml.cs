/*
 * Drives a WPF firmware upgrade page: the user picks a .gz package, which is decompressed and
 * accepted only if it holds an update script, then a timed progress bar runs until the upgrade
 * ends. InitializeScale must run first, because it loads the English or Japanese resources into
 * rsdict and sets strLang, and the browse, cancel and message code read both. The run handler
 * raises cbMbUpgrade with the path and starts a 500 ms DispatcherTimer whose ticks advance cnt and
 * paint cells Gd01 to Gd12. UpdateMSGContent moves cnt and upgradeType so that a tick raises
 * cbMbFwPED with a done message, and a later tick hides the page and raises cbMbFwEND.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Collections.Generic;

using System.Runtime.InteropServices;
using System.IO;

using System.Text;

using static PrilaVia.UI;
using GarbeLix;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using System.Security.Cryptography;

namespace UiSystem
{
    /// <summary>	
    /// Firmware upgrade page
    /// </summary>
    public partial class MBFirmware : UserControl
    {
        /// <value>resource file</value>
        protected internal ResourceDictionary rsdict;
        /// <value>Internal use only.</value>
        protected DispatcherTimer Clock500MS;
        /// <summary>
        /// cnt counts 500 ms ticks and drives both the bar and the end of the run. upgradeType stays 0 until
        /// UpdateMSGContent reports type 0 (upgradeType 1) or type 1 (upgradeType 2).
        /// </summary>
        protected ushort cnt;           // sequence state
        /// <summary>
        /// upgradeType 1 finishes on the tick where cnt is 100 and upgradeType 2 on the tick where
        /// cnt is 126. With 0, neither done branch fires and the run only ends when cnt passes 200.
        /// </summary>
        protected byte upgradeType;              // upgrade type mode.
        /// <summary>
        /// Caption redrawn by each tick. Every value assigned to it ends in " ...", which the tick
        /// relies on when it trims the last three characters.
        /// </summary>
        protected string MessageTextShow;

        /// <summary>
        /// Copied from the language in InitializeScale and read by ShowFormatError and the done
        /// message. It is null before that call, which selects the Japanese text.
        /// </summary>
        protected string strLang;       // language

        /// <summary>
        /// Page command output
        /// </summary>
        public event EventHandler cbDataOut;

        /// <summary>
        /// Writes through System.Diagnostics.Debugger.Log, so the line only appears when a debugger
        /// is attached and listening.
        /// </summary>
        protected internal static void OutLog(string str) {
            System.Diagnostics.Debugger.Log(0, null, "#### [MBFirmware] " + str + "\r\n" );
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MBFirmware()
        {
            // Only builds the XAML tree. InitializeScale must be called before the browse or
            // cancel buttons are used, because they index rsdict.
            InitializeComponent();
        }

        /// <summary>
        /// The reject path: OK disabled, Cancel back in column 10, and the format message.
        /// </summary>
        private void ShowFormatError()
        {
            // Only IsEnabled is cleared, so a run button made visible by an earlier valid pick
            // stays visible but greyed out.
            UpgradeRunBtn.IsEnabled = false;
            Grid.SetColumn(UpgradeCancelBtn, 10);
            T1.Visibility = Visibility.Visible;
            // Any strLang other than exactly "US", including null before InitializeScale has run,
            // gives the Japanese message.
            if (0 == string.Compare(strLang, "US")) {
                T1.Content = "Abnormal file format";
            }
            else {
                T1.Content = "異常なファイル形式";
            }
        }

        /// <summary>
        /// Control overflow of cnt
        /// </summary>
        public void ChkPercentValue() {
            // 18 is the first count in the Gd03 band (18 / 9 = 2). Any cnt from 22 upward,
            // including counts past a done point such as 183, is pulled back there, and the tick
            // sequence resumes from that cell.
            if (cnt > 21) {
                cnt = (byte)18;
            }
        }

        /// <summary>
        /// Timer process
        /// </summary>
        /// <param name="sender">obj</param>
        /// <param name="e">event</param>
        protected internal void _500msTimer_Tick(object sender, EventArgs e)
        {
            // Animates the trailing dots: Length - 3 + cnt % 4 keeps 0, 1, 2 or 3 of them. For
            // example, cnt 6 gives 6 % 4 = 2 and shows two dots. The string must hold at least
            // three characters.
            if (!string.IsNullOrEmpty( MessageTextShow )) {
                Text.Content = MessageTextShow.Substring(0, MessageTextShow.Length - 3 + (cnt%4));
            }
            OutLog(" upgradeType: " + upgradeType.ToString() + ", cnt: " + cnt.ToString());

            // Nine ticks fill one cell: cnt / 9 picks the cell, so cnt 0–8 paints Gd01, 9–17
            // paints Gd02, and only cnt 99 reaches Gd12. This class never resets a cell's
            // background, so cells stay coloured when UpdateMSGContent or ChkPercentValue moves
            // cnt back.
            if (cnt < 100) {
                switch (cnt / 9)
                {
                    case 0:
                        Gd01.Background = new SolidColorBrush(Color.FromArgb(255, 242, 182, 34));
                        break;
                    case 1:
                        Gd02.Background = new SolidColorBrush(Color.FromArgb(255, 242, 182, 34));
                        break;
                    case 2:
                        Gd03.Background = new SolidColorBrush(Color.FromArgb(255, 242, 182, 34));
                        break;
                    case 3:
                        Gd04.Background = new SolidColorBrush(Color.FromArgb(255, 242, 182, 34));
                        break;
                    case 4:
                        Gd05.Background = new SolidColorBrush(Color.FromArgb(255, 242, 182, 34));
                        break;
                    case 5:
                        Gd06.Background = new SolidColorBrush(Color.FromArgb(255, 242, 182, 34));
                        break;
                    case 6:
                        Gd07.Background = new SolidColorBrush(Color.FromArgb(255, 242, 182, 34));
                        break;
                    case 7:
                        Gd08.Background = new SolidColorBrush(Color.FromArgb(255, 242, 182, 34));
                        break;
                    case 8:
                        Gd09.Background = new SolidColorBrush(Color.FromArgb(255, 242, 182, 34));
                        break;
                    case 9:
                        Gd10.Background = new SolidColorBrush(Color.FromArgb(255, 242, 182, 34));
                        break;
                    case 10:
                        Gd11.Background = new SolidColorBrush(Color.FromArgb(255, 242, 182, 34));
                        break;
                    case 11:
                        Gd12.Background = new SolidColorBrush(Color.FromArgb(255, 242, 182, 34));
                        break;
                    default:
                        break;
                 }
            }
            else if (1 == upgradeType && 100 == cnt) {    //   indivisual version
                Gd01.Visibility = Visibility.Hidden;
                Gd02.Visibility = Visibility.Hidden;
                Gd03.Visibility = Visibility.Hidden;
                Gd04.Visibility = Visibility.Hidden;
                Gd05.Visibility = Visibility.Hidden;
                Gd06.Visibility = Visibility.Hidden;
                Gd07.Visibility = Visibility.Hidden;
                Gd08.Visibility = Visibility.Hidden;
                Gd09.Visibility = Visibility.Hidden;
                Gd10.Visibility = Visibility.Hidden;
                Gd11.Visibility = Visibility.Hidden;
                Gd12.Visibility = Visibility.Hidden;

                Text.Visibility = Visibility.Hidden;

                // display  "Firmware upgrade is done !" massage.
                PAGE_CMD_INFO cmd = new PAGE_CMD_INFO();
                cmd.code = State.cbMbFwPED;     //   reboot ready.
                cmd.data = "";
                // Raised with a null sender, an empty data string and no null check, so a handler
                // must already be attached. The page stays visible showing the done message while
                // the counter keeps running.
                cbDataOut(null, new SyPageEventArgs { PageInfo = cmd });

                // display message.
                if (0 == string.Compare(strLang, "US"))
                {
                    T1.Content = "Firmware upgrade is done.";
                }
                else{
                    T1.Content = "ファームウェアのアップグレードが完了しました。";
                }
                T1.Visibility = Visibility.Visible;
                T2.Visibility = Visibility.Visible;
                T3.Visibility = Visibility.Visible;
                T4.Visibility = Visibility.Visible;
            }
            else if (2 == upgradeType && 126 == cnt) {   // dist's version
                Gd01.Visibility = Visibility.Hidden;
                Gd02.Visibility = Visibility.Hidden;
                Gd03.Visibility = Visibility.Hidden;
                Gd04.Visibility = Visibility.Hidden;
                Gd05.Visibility = Visibility.Hidden;
                Gd06.Visibility = Visibility.Hidden;
                Gd07.Visibility = Visibility.Hidden;
                Gd08.Visibility = Visibility.Hidden;
                Gd09.Visibility = Visibility.Hidden;
                Gd10.Visibility = Visibility.Hidden;
                Gd11.Visibility = Visibility.Hidden;
                Gd12.Visibility = Visibility.Hidden;

                Text.Visibility = Visibility.Hidden;

                // display  "Firmware upgrade is done !" massage.
                PAGE_CMD_INFO cmd = new PAGE_CMD_INFO();
                cmd.code = State.cbMbFwPED;     //   reboot ready.
                cmd.data = "";
                cbDataOut(null, new SyPageEventArgs { PageInfo = cmd });

                // display message.
                if (0 == string.Compare(strLang, "US")) {
                    T1.Content = "Firmware upgrade is done.";
                }
                else {
                    T1.Content = "ファームウェアのアップグレードが完了しました。";
                }
                T1.Visibility = Visibility.Visible;
                T2.Visibility = Visibility.Visible;
                T3.Visibility = Visibility.Visible;
                T4.Visibility = Visibility.Visible;

                // Jumps ahead so the end comes sooner. After the increment below cnt is 183, and
                // the tick that sees 201 comes 19 ticks later, about 9.5 s, instead of the roughly
                // 50 s the type 1 path waits.
                cnt = (byte)182;
            }
            else if (cnt > 200) {
                this.Visibility = Visibility.Hidden;
                T1.Visibility = Visibility.Hidden;
                T2.Visibility = Visibility.Hidden;
                T3.Visibility = Visibility.Hidden;
                T4.Visibility = Visibility.Hidden;
                T5.Visibility = Visibility.Hidden;
                if (null != Clock500MS)
                {
                    Clock500MS.Stop();
                    Clock500MS = null;
                }

                // upgrade end.
                PAGE_CMD_INFO cmd = new PAGE_CMD_INFO();
                cmd.code = State.cbMbFwEND;
                cmd.data = "";
                cbDataOut(null, new SyPageEventArgs { PageInfo = cmd });

                // The increment below then leaves cnt at 1, which no longer matters because the
                // timer has stopped.
                cnt = 0;
                upgradeType = 0;
            }
            cnt = (ushort)((cnt + 1) % 65535);
        }

        /// <summary>
        /// Scale of display area
        /// </summary>
        /// <param name="GvObj">obj.</param>
        public void InitializeScale(Var GvObj)
        {
            // Each call adds another merged dictionary to Resources. rsdict refers to the newest
            // one, and the keyed lookups in this class read only that one.
            rsdict = new ResourceDictionary();
            // Exactly "US" selects English; any other language value selects the Japanese
            // resources.
            if (0 == string.Compare(GvObj.language, "US"))
            {
                rsdict.Source =new Uri("/UiSystem;component/Lan/En.xaml", UriKind.Relative);
            }
            else{
                rsdict.Source =new Uri("/UiSystem;component/Lan/Jp.xaml", UriKind.Relative);
            }
            Resources.MergedDictionaries.Add(rsdict);

            this.Visibility = Visibility.Visible;
            // The run handler also clears cnt, but only when no timer exists yet.
            cnt = 0;

            TitleText.Content = rsdict["UpgradeTitleContent"].ToString();

            // Restores the pre-run caption layout, which the run handler widens to 28 columns and
            // centres.
            Grid.SetColumnSpan(Text, 4);
            Text.HorizontalAlignment = HorizontalAlignment.Right;
            Text.HorizontalContentAlignment = HorizontalAlignment.Right;
            Text.Content = rsdict["FwfPathContent"].ToString();

            // Four font tiers by window width. For example, a width of 1024 is above 1000 but not
            // above 1100, giving a title size of 23 and text size 15. The last test is reached
            // only at 900 or less.
            if (GvObj.app.width > 1100)
            {
                TitleText.FontSize = 24;
                Text.FontSize = 16;
                T1.FontSize = 16;
                T2.FontSize = 16;
                T3.FontSize = 16;
                T4.FontSize = 16;
                T5.FontSize = 16;
            }
            else if (GvObj.app.width > 1000)
            {
                TitleText.FontSize = 23;
                Text.FontSize = 15;
                T1.FontSize = 15;
                T2.FontSize = 15;
                T3.FontSize = 15;
                T4.FontSize = 15;
                T5.FontSize = 15;
            }
            else if (GvObj.app.width > 900)
            {
                TitleText.FontSize = 22;
                Text.FontSize = 14;
                T1.FontSize = 14;
                T2.FontSize = 14;
                T3.FontSize = 14;
                T4.FontSize = 14;
                T5.FontSize = 14;
            }
            else if (GvObj.app.width <= 900)
            {
                TitleText.FontSize = 21;
                Text.FontSize = 13;
                T1.FontSize = 13;
                T2.FontSize = 13;
                T3.FontSize = 13;
                T4.FontSize = 13;
                T5.FontSize = 13;
            }
            this.UpdateDefaultStyle();
            strLang = GvObj.language;
        }

        /// <summary>
        /// Xaml content redraw
        /// </summary>
        /// <param name="Lan">Japanese/English etc.</param>
        /// <param name="type">Single/Multi.</param>
        public void UpdateMSGContent(string Lan, byte type) {
            // Rebuilds the tick's caption from the picked file name. Doubling each underscore
            // stops an access-key-aware content control, such as a WPF Label, from treating it as
            // a mnemonic marker. Both endings keep the " ..." that the tick trims.
            if (0 == string.Compare(Lan, "US"))
            {
                MessageTextShow = Path.GetFileName(fPathShow.Text).Replace("_", "__") + "  firmware update ...";
            }
            else{
                MessageTextShow = Path.GetFileName(fPathShow.Text).Replace("_", "__") + "  ファームウェアの更新 ...";
            }
            // Type 0 applies only while upgradeType is below 2, so once type 1 has set upgradeType to 2 a later type
            // 0 cannot switch it back. cnt 17 is the last tick on Gd02. Type 1 restarts the bar at
            // Gd01 with cnt 3.
            if (0 == type && upgradeType < 2) {
                upgradeType = 1;
                cnt = 17;
            }
            else if (1 == type)
            {
                upgradeType = 2;
                cnt = 3;
            }
        }

        /// <summary>
        /// Verify whether the file is in gzip format
        /// </summary>
        /// <param name="filePath">the path of file</param>
        /// <returns>true=gzip false=not gzip</returns>
        private bool IsGZipFile(string filePath)
        {
            // Compares the first two bytes with the gzip magic 0x1F 0x8B. A file shorter than two
            // bytes leaves the zero-filled buffer in place, which gives false.
            byte[] buffer = new byte[2];
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                fs.Read(buffer, 0, 2);
            }
            return (buffer[0] == 0x1F && buffer[1] == 0x8B);
        }

        /// <summary>
        /// Decompress .gz file
        /// </summary>
        /// <param name="gzFilePath">the path of .gz file</param>
        /// <returns>decompressed file path</returns>
        private string DecompressGZip(string gzFilePath)
        {

            // Returns null for a missing or non-gzip file. Read and decompression errors are not
            // caught here and reach the caller.
            if (!File.Exists(gzFilePath))
            {
                return null;
            }

            if (!IsGZipFile(gzFilePath))
            {
                return null;
            }

            // Drops only the last extension and keeps the folder, so "fw.tar.gz" becomes "fw.tar"
            // and "fw.gz" becomes "fw". The browse handler chooses its check from this result.
            string outputPath = Path.ChangeExtension(gzFilePath,null);

            using (FileStream inStream = File.OpenRead(gzFilePath))
            {
                // File.Create replaces any existing file of that name next to the package.
                using (FileStream outStream = File.Create(outputPath))
                {
                    using (GZipInputStream gzipStream = new GZipInputStream(inStream))
                    {
                        gzipStream.CopyTo(outStream);
                    }
                }
            }

            return outputPath;
        }

        /// <summary>
        /// Check if the target file exists in the tar file
        /// </summary>
        /// <param name="tarFilePath">tar file path</param>
        /// <param name="targetFileName">target file name</param>
        /// <returns>true=exist false=no exist</returns>
        private bool CheckFileInTar(string tarFilePath, string targetFileName)
        {
            // Walks the entries until the first whose full name matches case-insensitively. Tar
            // entry names include any folder path, so "dir/do_sngl_update.sh" would not match
            // "do_sngl_update.sh".
            using (FileStream fileStream = File.OpenRead(tarFilePath))
            {
                using (TarInputStream tarStream = new TarInputStream(fileStream, Encoding.UTF8))
                { 
                    TarEntry entry;
                    while ((entry = tarStream.GetNextEntry()) != null)
                    {
                        if (entry.Name.Equals(targetFileName, StringComparison.OrdinalIgnoreCase))
                        {
                            return true;  
                        }
                    }
                }
            }
            return false; 
        }

        /// <summary>
        /// File selection message processing
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">Event</param>
        private void UpgradefBrwBtn_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the path first means a cancelled dialog leaves the box empty while the
            // buttons keep their previous state.
            fPathShow.Text = "";
            Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();

            ofd.InitialDirectory = Environment.CurrentDirectory;

            // フィルタを設定すると、ファイルの種類を限定できる
            ofd.Filter = "Zip Files (*.gz; *.GZ)|*.gz; *.gz" + "|All Files (*.*)|*.*";
            ofd.Title = rsdict["ofdOpenTitle"].ToString();

            ofd.Multiselect = false;

            //ダイアログを表示して、戻り値が[OK]の場合は、選択したファイルを表示する
            if (ofd.ShowDialog()==true)
            {
                fPathShow.Text = ofd.FileName;
                // Column 17 is the Cancel position while a file is selected; ShowFormatError and
                // Cancel put it back at 10.
                Grid.SetColumn(UpgradeCancelBtn, 17);
                // The "All Files" filter lets any file through, so anything without a .gz
                // extension is rejected here.
                if (Path.GetExtension(ofd.FileName).Equals(".gz", StringComparison.OrdinalIgnoreCase))
                {
                    string tarPath = null;
                    try {
                        // A decompression exception is logged and leaves tarPath null, as does a
                        // file that is not gzip inside. Both fall through to the format error
                        // below.
                        tarPath = DecompressGZip(ofd.FileName);
                    }
                    catch (Exception ex) {
                        OutLog("gz file: decompress fail ! " + ex.Message);
                    }
                    if (tarPath != null)
                    {
                        // The decompressed name decides the check. "x.tar.gz" yields a .tar whose
                        // entries are searched for do_sngl_update.sh; anything else is read as
                        // text for the do_sngl_update substring.
                        if (Path.GetExtension(tarPath).Equals(".tar", StringComparison.OrdinalIgnoreCase))
                        {
                            bool inTar = false;
                            try {
                                // A tar read failure is logged and counts as the script being
                                // absent.
                                inTar = CheckFileInTar(tarPath, "do_sngl_update.sh");
                            }
                            catch (Exception ex) {
                                OutLog("tar file: read fail ! " + ex.Message);
                            }
                            if (inTar)
                            {
                               OutLog("tar file: (with) do_sngl_update... ");

                               T1.Visibility = Visibility.Hidden;
                               UpgradeRunBtn.Visibility = Visibility.Visible;
                               UpgradeRunBtn.IsEnabled = true;
                            }
                            else
                            {
                               OutLog("tar file: (no) do_sngl_update ...");
                               ShowFormatError();
                               return;
                            }
                        }
                        else
                        {
                            // Rebuilds the same path DecompressGZip returned, since
                            // ChangeExtension keeps the package's folder. The StreamReader is
                            // outside any try, so a read error here leaves the click handler.
                            string extractedFileName = Path.GetFileName(tarPath);
                            Boolean existFlg = false;
                            using (StreamReader rs = new StreamReader(Path.GetDirectoryName(ofd.FileName) + @"\" + extractedFileName))
                            {
                                string strval;
                                // Stops at the first line containing the substring; any such line
                                // counts, for example one that calls do_sngl_update.sh.
                                while ((strval = rs.ReadLine()) != null) {
                                    if (strval.Contains("do_sngl_update")) {
                                        existFlg = true;
                                        break;
                                    }
                                }
                            }
                            // The extracted file is deleted after OK is shown, and a failed delete
                            // is only logged and does not block the upgrade.
                            if (existFlg) {
                                OutLog("gz file: (with) do_sngl_update... ");

                                T1.Visibility = Visibility.Hidden;
                                UpgradeRunBtn.Visibility = Visibility.Visible;
                                UpgradeRunBtn.IsEnabled = true;
                                try {
                                    File.Delete(Path.GetDirectoryName(ofd.FileName) + @"\" + extractedFileName);
                                }
                                catch {
                                   OutLog("file del: extractedFileName fail ! ");
                                }
                            }
                            else {
                                ShowFormatError();
                            }
                        }
                    }
                    else
                    {
                        ShowFormatError();
                    }
                }
                else
                { 
                    ShowFormatError();
                }
            }
        }

        /// <summary>
        /// Returns the page to its pre-selection layout and hides it without raising cbDataOut.
        /// Stopping and clearing the timer makes the next run click reset cnt and upgradeType.
        /// </summary>
        private void UpgradeCancelBtn_Click(object sender, RoutedEventArgs e) {
            this.Visibility = Visibility.Hidden;

            Grid.SetColumn(UpgradeCancelBtn, 10);
            UpgradeRunBtn.Visibility = Visibility.Hidden;       // if file selected ,visible.

            T1.Content = "";
            T1.Visibility = Visibility.Hidden;
            
            Text.HorizontalAlignment = HorizontalAlignment.Right;
            Text.HorizontalContentAlignment = HorizontalAlignment.Right;
            // Needs the rsdict loaded by InitializeScale.
            Text.Content = rsdict["FwfPathContent"].ToString();

            if (null != Clock500MS)
            {
                Clock500MS.Stop();
                Clock500MS = null;
            }
            fPathShow.Text = "";
        }

        /// <summary>
        /// Send upgrade insturuction
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">Event</param>
        private void UpgradeRunBtn_Click(object sender, RoutedEventArgs e)
        {
            // send command to StreeGear
            PAGE_CMD_INFO cmd = new PAGE_CMD_INFO();
            // cbMbUpgrade is the only command here that carries data, the selected path. cbDataOut
            // is raised with a null sender and needs a handler attached.
            cmd.code = State.cbMbUpgrade;
            cmd.data = fPathShow.Text;
            cbDataOut(null, new SyPageEventArgs { PageInfo = cmd });

            // Move to next page.
            UpgradeRunBtn.Visibility = Visibility.Hidden;

            // Cancel is hidden for the whole run, so the run can only end through the timer.
            Grid.SetColumn(UpgradeCancelBtn, 10);
            UpgradeCancelBtn.Visibility = Visibility.Hidden;

            UpgradefBrwBtn.Visibility = Visibility.Hidden;

            Grid.SetColumnSpan(Text, 28);
            Text.HorizontalAlignment = HorizontalAlignment.Center;
            Text.HorizontalContentAlignment = HorizontalAlignment.Center;
            // Text stays blank until the first tick fills it from MessageTextShow.
            Text.Content = null;

            // Shown until UpdateMSGContent replaces it, and it ends in " ..." like the other
            // captions.
            MessageTextShow = Path.GetFileName(fPathShow.Text).Replace("_", "__") + " Uploading ...";

            fPathShow.Visibility = Visibility.Hidden;
            Gd01.Visibility = Visibility.Visible;
            Gd02.Visibility = Visibility.Visible;
            Gd03.Visibility = Visibility.Visible;
            Gd04.Visibility = Visibility.Visible;
            Gd05.Visibility = Visibility.Visible;
            Gd06.Visibility = Visibility.Visible;
            Gd07.Visibility = Visibility.Visible;
            Gd08.Visibility = Visibility.Visible;
            Gd09.Visibility = Visibility.Visible;
            Gd10.Visibility = Visibility.Visible;
            Gd11.Visibility = Visibility.Visible;
            Gd12.Visibility = Visibility.Visible;

            // A timer left running from an earlier start is reused, and cnt and upgradeType then keep their
            // current values instead of being reset.
            if (null == Clock500MS) {
                cnt = 0;            // sequence state
                upgradeType = 0;       //  display timer startup
                Clock500MS = new DispatcherTimer();
                Clock500MS.Interval = TimeSpan.FromMilliseconds(500);
                Clock500MS.Tick += new EventHandler(_500msTimer_Tick);
                Clock500MS.Start();
            }
        }
    }
}
