/*
 * Fills the window's system settings page with localized texts from siObj.rcdict, sizes the window
 * to the primary screen, and rebuilds the page's drop-down lists in the current language.
 * UpdateContent picks one of several layouts from the length and value of
 * StructVendor.G1.cmd3.fw_version, showing or collapsing grid rows and renumbering item labels to
 * match. It also formats the firmware and WiFi version strings and the save-folder path, then
 * loads stored passwords only if the password row ended up visible. Dimension keeps a 1950:1458
 * width-to-height ratio and copies the final size into RmpbObj. UiSysCheckBoxUpdate adds the two
 * language items whose positions UpdateContent selects by index.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Windows.Media.Animation;

using System.Runtime.InteropServices;
using System.Net.Sockets;


namespace FenvaTor
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Each label text from rcdict carries an item number such as "13.", and Replace rewrites
        /// every match of it, so each text must hold that number only once. A branch assigns only
        /// some labels, and any label it skips keeps the text left by XAML or by an earlier call.
        /// Worked case for an empty version: WiFi reboot 6→4, GPS 8→5, storage 9→6, buzzer 10→7,
        /// language 11→8, reset 13→9, format 14→10, log 15→11, version 16→12.
        /// </summary>
        private void UpdateContent()
        {                            
            // Null or empty version: four optional rows are collapsed and the firmware version
            // shows as the placeholder "x.x.x.x.x".
            if (String.IsNullOrEmpty(StructVendor.G1.cmd3.fw_version))
            {               
                WiFiRebootLab.Content = siObj.rcdict["WiFiRebootContent"].ToString().Replace("6.", "4.");
                GpsLab.Content = siObj.rcdict["GpsContent"].ToString().Replace("8.", "5.");                
                StorageModeLab.Content = siObj.rcdict["StorageModeContent"].ToString().Replace("9.", "6.");
                BuzzerLab.Content = siObj.rcdict["BuzzerContent"].ToString().Replace("10.", "7.");
                LanguageLab.Content = siObj.rcdict["LanguageContent"].ToString().Replace("11.", "8.");                
                SysResetLab.Content = siObj.rcdict["ResetContent"].ToString().Replace("13.", "9.");
                SysForLab.Content = siObj.rcdict["FormatContent"].ToString().Replace("14.", "10.");
                SysLogLab.Content = siObj.rcdict["DnLogContent"].ToString().Replace("15.", "11.");
                // US text gets five spaces before the version and other languages get two. The
                // same split recurs below with other padding widths.
                if (string.Compare(Properties.Settings.Default.LanguageDict, "US") == 0)
                    VerMLab.Content = siObj.rcdict["VerMBContent"].ToString().Replace("16.", "12.") + "     x.x.x.x.x";
                else
                    VerMLab.Content = siObj.rcdict["VerMBContent"].ToString().Replace("16.", "12.") + "  x.x.x.x.x";

                // A star height of 0 removes the row from the layout: the download password, tag
                // password, reboot timer and schedule rows.
                SysGridDnPass.Height = new GridLength(0, GridUnitType.Star);
                SysGridTagPass.Height = new GridLength(0, GridUnitType.Star);                
                SysGridRBT.Height = new GridLength(0, GridUnitType.Star);
                SysGridSchd.Height = new GridLength(0, GridUnitType.Star);
                // With the password rows collapsed, the -5 top offset used when they are visible
                // is dropped, and the 20 left inset is kept for the tag password box.
                DnVideoPwdText.Margin = new Thickness(0, 0, 0, 0);
                WiSysTagPwdText.Margin = new Thickness(20, 0, 0, 0);
            }
            else
            {
                // Five-character versions are sorted by their last four characters and then by the
                // full string. Any length other than 5 or 6 changes no row or label here.
                if (StructVendor.G1.cmd3.fw_version.Length == 5)
                {                    
                    // This uses string comparison, which orders digit strings of equal length
                    // numerically. The test is true when the last four characters fall outside
                    // "2000"–"2999". For example, "01107" gives "1107" < "2000", so this branch
                    // runs, while "12345" gives "2345" and goes to the else branch.
                    if (String.Compare(StructVendor.G1.cmd3.fw_version.Substring(1), "2000") < 0 || !(String.Compare(StructVendor.G1.cmd3.fw_version.Substring(1), "3000") < 0) )
                    {                    
                        // Star height 3 shows the two password rows, and the -5 top margins pull
                        // the password boxes up within those rows.
                        SysGridDnPass.Height = new GridLength(3, GridUnitType.Star);                      
                        SysGridTagPass.Height = new GridLength(3, GridUnitType.Star);                        
                        DnVideoPwdText.Margin = new Thickness(0, -5, 0, 0);
                        WiSysTagPwdText.Margin = new Thickness(20, -5, 0, 0);
                        // True for full versions at or above "01107". "01107" shows the reboot
                        // row, while "01106" hides it.
                        if (!(String.Compare(StructVendor.G1.cmd3.fw_version, "01107") < 0))
                        {                            
                            // The reboot row and both of its combo boxes (filled by
                            // UiSysCheckBoxUpdate) become visible. Only the labels after it are
                            // renumbered, each down by one: 13→12, 14→13, 15→14, 16→15.
                            SysGridRBT.Height = new GridLength(3, GridUnitType.Star);
                            SysRebootLab.Visibility = Visibility.Visible;
                            SYaRCB.Visibility = Visibility.Visible;
                            SYrTCB.Visibility = Visibility.Visible;
                            SysResetLab.Content = siObj.rcdict["ResetContent"].ToString().Replace("13.", "12.");                            
                            SysForLab.Content = siObj.rcdict["FormatContent"].ToString().Replace("14.", "13.");
                            SysLogLab.Content = siObj.rcdict["DnLogContent"].ToString().Replace("15.", "14.");
                            // Characters 0–3 each become one field, and everything from index 4
                            // forms the last field, so "01107" is shown as "0.1.1.0.7".
                            if (string.Compare(Properties.Settings.Default.LanguageDict, "US") == 0)
                                VerMLab.Content = siObj.rcdict["VerMBContent"].ToString().Replace("16.", "15.") + "     " + String.Format("{0}.{1}.{2}.{3}.{4}", StructVendor.G1.cmd3.fw_version.Substring(0, 1), StructVendor.G1.cmd3.fw_version.Substring(1, 1), StructVendor.G1.cmd3.fw_version.Substring(2, 1), StructVendor.G1.cmd3.fw_version.Substring(3, 1), StructVendor.G1.cmd3.fw_version.Substring(4));
                            else
                                VerMLab.Content = siObj.rcdict["VerMBContent"].ToString().Replace("16.", "15.") + "  " + String.Format("{0}.{1}.{2}.{3}.{4}", StructVendor.G1.cmd3.fw_version.Substring(0, 1), StructVendor.G1.cmd3.fw_version.Substring(1, 1), StructVendor.G1.cmd3.fw_version.Substring(2, 1), StructVendor.G1.cmd3.fw_version.Substring(3, 1), StructVendor.G1.cmd3.fw_version.Substring(4));
                        }
                        else
                        {                            
                            // With no reboot row, the items from GPS onward shift down by one more
                            // than in the branch above. For example, GPS becomes 8→7 and reset
                            // becomes 13→11.
                            SysGridSchd.Height = new GridLength(0, GridUnitType.Star);
                            SysRebootLab.Visibility = Visibility.Collapsed;
                            SYaRCB.Visibility = Visibility.Collapsed;
                            SYrTCB.Visibility = Visibility.Collapsed;
                            GpsLab.Content = siObj.rcdict["GpsContent"].ToString().Replace("8.", "7.");
                            StorageModeLab.Content = siObj.rcdict["StorageModeContent"].ToString().Replace("9.", "8.");                           
                            BuzzerLab.Content = siObj.rcdict["BuzzerContent"].ToString().Replace("10.", "9.");
                            LanguageLab.Content = siObj.rcdict["LanguageContent"].ToString().Replace("11.", "10.");                            
                            SysResetLab.Content = siObj.rcdict["ResetContent"].ToString().Replace("13.", "11.");
                            SysForLab.Content = siObj.rcdict["FormatContent"].ToString().Replace("14.", "12.");
                            SysLogLab.Content = siObj.rcdict["DnLogContent"].ToString().Replace("15.", "13.");
                            if (string.Compare(Properties.Settings.Default.LanguageDict, "US") == 0)
                                VerMLab.Content = siObj.rcdict["VerMBContent"].ToString().Replace("16.", "14.") + "     " + String.Format("{0}.{1}.{2}.{3}.{4}", StructVendor.G1.cmd3.fw_version.Substring(0, 1), StructVendor.G1.cmd3.fw_version.Substring(1, 1), StructVendor.G1.cmd3.fw_version.Substring(2, 1), StructVendor.G1.cmd3.fw_version.Substring(3, 1), StructVendor.G1.cmd3.fw_version.Substring(4));
                            else
                                VerMLab.Content = siObj.rcdict["VerMBContent"].ToString().Replace("16.", "14.") + "  " + String.Format("{0}.{1}.{2}.{3}.{4}", StructVendor.G1.cmd3.fw_version.Substring(0, 1), StructVendor.G1.cmd3.fw_version.Substring(1, 1), StructVendor.G1.cmd3.fw_version.Substring(2, 1), StructVendor.G1.cmd3.fw_version.Substring(3, 1), StructVendor.G1.cmd3.fw_version.Substring(4));
                        }
                    }
                    else
                    {
                        // Versions in the "2000"–"2999" band show the schedule row instead.
                        // Numbering starts at WiFi reboot 6→4 and system reboot 7→5 and runs
                        // through version 16→14. The password rows keep whatever height they
                        // already had.
                        WiFiRebootLab.Content = siObj.rcdict["WiFiRebootContent"].ToString().Replace("6.", "4.");
                        SysRebootLab.Content = siObj.rcdict["SysRebootContent"].ToString().Replace("7.", "5.");                        
                        GpsLab.Content = siObj.rcdict["GpsContent"].ToString().Replace("8.", "6.");                        
                        StorageModeLab.Content = siObj.rcdict["StorageModeContent"].ToString().Replace("9.", "7.");
                        BuzzerLab.Content = siObj.rcdict["BuzzerContent"].ToString().Replace("10.", "8.");
                        LanguageLab.Content = siObj.rcdict["LanguageContent"].ToString().Replace("11.", "9.");                                                
                        SysGridSchd.Height = new GridLength(3, GridUnitType.Star);                        
                        SchedLab.Content = siObj.rcdict["SchedContent"].ToString().Replace("12.", "10.");
                        SysResetLab.Content = siObj.rcdict["ResetContent"].ToString().Replace("13.", "11.");
                        SysForLab.Content = siObj.rcdict["FormatContent"].ToString().Replace("14.", "12.");
                        SysLogLab.Content = siObj.rcdict["DnLogContent"].ToString().Replace("15.", "13.");
                        if (string.Compare(Properties.Settings.Default.LanguageDict, "US") == 0)
                            VerMLab.Content = siObj.rcdict["VerMBContent"].ToString().Replace("16.", "14.") + "     " + String.Format("{0}.{1}.{2}.{3}.{4}", StructVendor.G1.cmd3.fw_version.Substring(0, 1), StructVendor.G1.cmd3.fw_version.Substring(1, 1), StructVendor.G1.cmd3.fw_version.Substring(2, 1), StructVendor.G1.cmd3.fw_version.Substring(3, 1), StructVendor.G1.cmd3.fw_version.Substring(4));
                        else                        
                            VerMLab.Content = siObj.rcdict["VerMBContent"].ToString().Replace("16.", "14.") + "  " + String.Format("{0}.{1}.{2}.{3}.{4}", StructVendor.G1.cmd3.fw_version.Substring(0, 1), StructVendor.G1.cmd3.fw_version.Substring(1, 1), StructVendor.G1.cmd3.fw_version.Substring(2, 1), StructVendor.G1.cmd3.fw_version.Substring(3, 1), StructVendor.G1.cmd3.fw_version.Substring(4));
                    }
                }
                else if (StructVendor.G1.cmd3.fw_version.Length == 6)
{
                    // Six-character versions get the same layout and numbering as a five-character
                    // version at or above "01107". The last version field takes two characters, so
                    // "011070" is shown as "0.1.1.0.70".
                    SysGridDnPass.Height = new GridLength(3, GridUnitType.Star);                    
                    SysGridTagPass.Height = new GridLength(3, GridUnitType.Star);                    
                    DnVideoPwdText.Margin = new Thickness(0, -5, 0, 0);
                    WiSysTagPwdText.Margin = new Thickness(20, -5, 0, 0);
                    SysGridRBT.Height = new GridLength(3, GridUnitType.Star);
                    SysRebootLab.Visibility = Visibility.Visible;
                    SYaRCB.Visibility = Visibility.Visible;
                    SYrTCB.Visibility = Visibility.Visible;
                    SysResetLab.Content = siObj.rcdict["ResetContent"].ToString().Replace("13.", "12.");
                    SysForLab.Content = siObj.rcdict["FormatContent"].ToString().Replace("14.", "13.");
                    SysLogLab.Content = siObj.rcdict["DnLogContent"].ToString().Replace("15.", "14.");
                    if (string.Compare(Properties.Settings.Default.LanguageDict, "US") == 0)
                        VerMLab.Content = siObj.rcdict["VerMBContent"].ToString().Replace("16.", "15.") + "     " + String.Format("{0}.{1}.{2}.{3}.{4}", StructVendor.G1.cmd3.fw_version.Substring(0, 1), StructVendor.G1.cmd3.fw_version.Substring(1, 1), StructVendor.G1.cmd3.fw_version.Substring(2, 1), StructVendor.G1.cmd3.fw_version.Substring(3, 1), StructVendor.G1.cmd3.fw_version.Substring(4));
                    else
                        VerMLab.Content = siObj.rcdict["VerMBContent"].ToString().Replace("16.", "15.") + "  " + String.Format("{0}.{1}.{2}.{3}.{4}", StructVendor.G1.cmd3.fw_version.Substring(0, 1), StructVendor.G1.cmd3.fw_version.Substring(1, 1), StructVendor.G1.cmd3.fw_version.Substring(2, 1), StructVendor.G1.cmd3.fw_version.Substring(3, 1), StructVendor.G1.cmd3.fw_version.Substring(4));
}
            }

            // A null WiFi version shows the placeholder with wide padding. An empty one, checked
            // next, uses two spaces whatever the language.
            if (_WiFiConfigData.version == null)
            {
                if (string.Compare(Properties.Settings.Default.LanguageDict, "US") == 0)
                    VerWLab.Content = siObj.rcdict["VerWBContent"].ToString() + "                  x.x.x.x";
                else
                    VerWLab.Content = siObj.rcdict["VerWBContent"].ToString() + "          x.x.x.x";
            }
            else
            {
                if (_WiFiConfigData.version.Length < 1)
                    VerWLab.Content = siObj.rcdict["VerWBContent"].ToString() + "  x.x.x.x";
                else
                {
                    // Each of the first four elements is converted to a character and the
                    // characters are joined with dots. A non-empty version therefore needs at
                    // least four elements.
                    if (string.Compare(Properties.Settings.Default.LanguageDict, "US") == 0)
                        VerWLab.Content = siObj.rcdict["VerWBContent"].ToString() + "                  " +
                        String.Format("{0}.{1}.{2}.{3}", Convert.ToChar(_WiFiConfigData.version[0]), Convert.ToChar(_WiFiConfigData.version[1]), Convert.ToChar(_WiFiConfigData.version[2]), Convert.ToChar(_WiFiConfigData.version[3]));
                    else
                        VerWLab.Content = siObj.rcdict["VerWBContent"].ToString() + "          " +
                        String.Format("{0}.{1}.{2}.{3}", Convert.ToChar(_WiFiConfigData.version[0]), Convert.ToChar(_WiFiConfigData.version[1]), Convert.ToChar(_WiFiConfigData.version[2]), Convert.ToChar(_WiFiConfigData.version[3]));
                }
            }

            // Index 0 and 1 match the LanguageItem0 and LanguageItem1 entries that
            // UiSysCheckBoxUpdate adds to SysLangCB.
            if (string.Compare(Properties.Settings.Default.LanguageDict, "US") == 0)
                SysLangCB.SelectedIndex = 0;
            else
                SysLangCB.SelectedIndex = 1;
            // The site and camera subfolder is appended only when a site number is known and the
            // ShowSavePathStauts flag is clear. A WPF Label treats a single underscore as an
            // access-key marker, so "_" is doubled to display literally. For example, "D:\rec_a"
            // is shown as "D:\rec_a" instead of "D:\reca", and the "__" between site and camera
            // appears as one underscore.
            if (!String.IsNullOrEmpty(StructVendor.G1.cmd6.siteNo) && !((RmStatusType & StatusType.ShowSavePathStauts) == StatusType.ShowSavePathStauts))
                SysFolderLab.Content = siObj.rcdict["fPathContent"].ToString() + "  " + strVideoSavePath.Replace("_", "__") + "\\" + StructVendor.G1.cmd6.siteNo + "__" + StructVendor.G1.cmd6.camName;
            else
                SysFolderLab.Content = siObj.rcdict["fPathContent"].ToString() + "  " + strVideoSavePath.Replace("_", "__");

            // The height read back here is the one set above or by an earlier call. A value of 3
            // means the password rows are visible, so the stored passwords are loaded into their
            // boxes only in that case.
            if ((int)SysGridDnPass.Height.Value == 3)
            {
                DnVideoPwdText.Password = Properties.Settings.Default.DnVideoFilePwd;
                WiSysTagPwdText.Password = Properties.Settings.Default.WiSysTagPwd;
            }
        }


        /// <summary>
        /// Without the DialogFull flag, the window takes 90% of the limiting screen side at a
        /// 1950:1458 ratio. On a 1920×1080 screen that gives height 972 and width 972×1950/1458 =
        /// 1300. With the flag set, the window fills the limiting side and is centred on the other
        /// one. This mode alone sets Top and Left.
        /// </summary>
        protected 
            void Dimension()
        {
            // Scratch value that lets each size be written to both TabCtrl and the window in one
            // chained assignment.
            double h;
            if (!((RmStatusType & StatusType.DialogFull) == StatusType.DialogFull))
            {
                // In portrait, width is the limit. For a 1080×1920 screen, width is 972 and height
                // is 972×1458/1950 ≈ 726.8.
                if (SystemParameters.PrimaryScreenWidth < SystemParameters.PrimaryScreenHeight)
                {
                    TabCtrl.Width = h = 0.9 * SystemParameters.PrimaryScreenWidth;
                    this.Width = h;
                    TabCtrl.Height = h = 0.9 * SystemParameters.PrimaryScreenWidth * (double)1458 / (double)1950;
                    this.Height = h;
                }
                else
                {
                    TabCtrl.Height = h = 0.9 * SystemParameters.PrimaryScreenHeight;
                    this.Height = h;
                    TabCtrl.Width = h = 0.9 * SystemParameters.PrimaryScreenHeight * (double)1950 / (double)1458;
                    this.Width = h;
                }
            }
            else
            {
                // Portrait full-screen fits the width and centres vertically. For 1080×1920,
                // height ≈ 807.5 and Top ≈ 556.2.
                if (SystemParameters.PrimaryScreenWidth < SystemParameters.PrimaryScreenHeight)
                {
                    TabCtrl.Width = h = SystemParameters.PrimaryScreenWidth;
                    this.Width = h;
                    TabCtrl.Height = h = SystemParameters.PrimaryScreenWidth * (double)1458 / (double)1950;
                    this.Height = h;
                    Top = (SystemParameters.PrimaryScreenHeight - this.Height) / 2;
                    Left = 0;
                }
                else
                {                    
                    // A landscape screen narrower than the 1950:1458 ratio is width-limited. For
                    // 1440×1080, the ratio width is ≈ 1444.4, so width becomes 1440, height ≈
                    // 1076.7 and Top ≈ 1.7. For 1920×1080, the else branch applies: height 1080,
                    // width ≈ 1444.4 and Left ≈ 237.8.
                    if (SystemParameters.PrimaryScreenWidth < SystemParameters.PrimaryScreenHeight * (double)1950 / (double)1458)
                    {
                        TabCtrl.Width = h = SystemParameters.PrimaryScreenWidth;
                        this.Width = h;
                        TabCtrl.Height = h = SystemParameters.PrimaryScreenWidth * (double)1458 / (double)1950;
                        this.Height = h;
                        Top = (SystemParameters.PrimaryScreenHeight - this.Height) / 2;
                        Left = 0;
                    }
                    else
                    {
                        TabCtrl.Height = h = SystemParameters.PrimaryScreenHeight;
                        this.Height = h;
                        TabCtrl.Width = h = SystemParameters.PrimaryScreenHeight * (double)1950 / (double)1458;
                        this.Width = h;
                        Left = (SystemParameters.PrimaryScreenWidth - this.Width) / 2;
                        Top = 0;
                    }
                }                
            }
            // The final window size is handed to RmpbObj for use by other code.
            RmpbObj.w = this.Width;
            RmpbObj.h = this.Height;
        }

        /// <summary>
        /// Empty body, so a call returns at once with no effect.
        /// </summary>
        private void RemoteElement()
        {           
        }

        /// <summary>
        /// Empty body, so a call returns at once with no effect.
        /// </summary>
        private void RemoteElementZoom()
        {
        }

        /// <summary>
        /// Every list follows the same steps: save the selected position, clear the list, add the
        /// texts for the current language from rcdict, then restore the position. Selection is kept
        /// by index, which relies on each list keeping the same item count and order in every
        /// language.
        /// </summary>
        protected internal 
            void UiSysCheckBoxUpdate()
        {            
            // A value of -1 means there is no selection to restore, for example on the first call
            // when every list is still empty.
            int dctIndex = -1;
            if (dtFormatCB.Items.Count != 0)
            {
                dctIndex = dtFormatCB.SelectedIndex;
                // Clearing a list resets its SelectedIndex to -1, which is why the index is saved
                // before this step.
                dtFormatCB.Items.Clear();
                dtFormatCB.Items.Refresh();
            }

            // Three date-time format choices, in the fixed order that the saved index refers to.
            dtFormatCB.Items.Add(siObj.rcdict["DateTimeFormatItem0"].ToString());
            dtFormatCB.Items.Add(siObj.rcdict["DateTimeFormatItem1"].ToString());
            dtFormatCB.Items.Add(siObj.rcdict["DateTimeFormatItem2"].ToString());

            if (dctIndex >= 0)
                dtFormatCB.SelectedIndex = dctIndex;

            if (MonthCB.Items.Count != 0)
            {
                dctIndex = MonthCB.SelectedIndex;
                MonthCB.Items.Clear();
                MonthCB.Items.Refresh();
            }

            // Twelve entries, keyed 0–9 then A and B.
            MonthCB.Items.Add(siObj.rcdict["MonCBItem0"].ToString());
            MonthCB.Items.Add(siObj.rcdict["MonCBItem1"].ToString());
            MonthCB.Items.Add(siObj.rcdict["MonCBItem2"].ToString());
            MonthCB.Items.Add(siObj.rcdict["MonCBItem3"].ToString());
            MonthCB.Items.Add(siObj.rcdict["MonCBItem4"].ToString());
            MonthCB.Items.Add(siObj.rcdict["MonCBItem5"].ToString());
            MonthCB.Items.Add(siObj.rcdict["MonCBItem6"].ToString());
            MonthCB.Items.Add(siObj.rcdict["MonCBItem7"].ToString());
            MonthCB.Items.Add(siObj.rcdict["MonCBItem8"].ToString());
            MonthCB.Items.Add(siObj.rcdict["MonCBItem9"].ToString());
            MonthCB.Items.Add(siObj.rcdict["MonCBItemA"].ToString());
            MonthCB.Items.Add(siObj.rcdict["MonCBItemB"].ToString());

            if (dctIndex >= 0)
                MonthCB.SelectedIndex = dctIndex;


            // WFaRCB reuses the two buzzer texts as its two options.
            if (WFaRCB.Items.Count != 0)
            {
                dctIndex = WFaRCB.SelectedIndex;
                WFaRCB.Items.Clear();
                WFaRCB.Items.Refresh();
            }

            WFaRCB.Items.Add(siObj.rcdict["BuzzerItem0"].ToString());
            WFaRCB.Items.Add(siObj.rcdict["BuzzerItem1"].ToString());

            if (dctIndex >= 0)
                WFaRCB.SelectedIndex = dctIndex;

            if (WFrTCB.Items.Count != 0)
            {
                dctIndex = WFrTCB.SelectedIndex;
                WFrTCB.Items.Clear();
                WFrTCB.Items.Refresh();
            }

            // Twenty-four entries, rbtItem00 through rbtItem23. SYrTCB below gets the same list.
            WFrTCB.Items.Add(siObj.rcdict["rbtItem00"].ToString());
            WFrTCB.Items.Add(siObj.rcdict["rbtItem01"].ToString());
            WFrTCB.Items.Add(siObj.rcdict["rbtItem02"].ToString());
            WFrTCB.Items.Add(siObj.rcdict["rbtItem03"].ToString());
            WFrTCB.Items.Add(siObj.rcdict["rbtItem04"].ToString());
            WFrTCB.Items.Add(siObj.rcdict["rbtItem05"].ToString());
            WFrTCB.Items.Add(siObj.rcdict["rbtItem06"].ToString());
            WFrTCB.Items.Add(siObj.rcdict["rbtItem07"].ToString());
            WFrTCB.Items.Add(siObj.rcdict["rbtItem08"].ToString());
            WFrTCB.Items.Add(siObj.rcdict["rbtItem09"].ToString());
            WFrTCB.Items.Add(siObj.rcdict["rbtItem10"].ToString());
            WFrTCB.Items.Add(siObj.rcdict["rbtItem11"].ToString());
            WFrTCB.Items.Add(siObj.rcdict["rbtItem12"].ToString());
            WFrTCB.Items.Add(siObj.rcdict["rbtItem13"].ToString());
            WFrTCB.Items.Add(siObj.rcdict["rbtItem14"].ToString());
            WFrTCB.Items.Add(siObj.rcdict["rbtItem15"].ToString());
            WFrTCB.Items.Add(siObj.rcdict["rbtItem16"].ToString());
            WFrTCB.Items.Add(siObj.rcdict["rbtItem17"].ToString());
            WFrTCB.Items.Add(siObj.rcdict["rbtItem18"].ToString());
            WFrTCB.Items.Add(siObj.rcdict["rbtItem19"].ToString());
            WFrTCB.Items.Add(siObj.rcdict["rbtItem20"].ToString());
            WFrTCB.Items.Add(siObj.rcdict["rbtItem21"].ToString());
            WFrTCB.Items.Add(siObj.rcdict["rbtItem22"].ToString());
            WFrTCB.Items.Add(siObj.rcdict["rbtItem23"].ToString());

            if (dctIndex >= 0)
                WFrTCB.SelectedIndex = dctIndex;

            // SYaRCB and SYrTCB, which UpdateContent shows or collapses with the reboot row,
            // mirror WFaRCB and WFrTCB and use the same texts.
            if (SYaRCB.Items.Count != 0)
            {
                dctIndex = SYaRCB.SelectedIndex;
                SYaRCB.Items.Clear();
                SYaRCB.Items.Refresh();
            }

            SYaRCB.Items.Add(siObj.rcdict["BuzzerItem0"].ToString());
            SYaRCB.Items.Add(siObj.rcdict["BuzzerItem1"].ToString());

            if (dctIndex >= 0)
                SYaRCB.SelectedIndex = dctIndex;

            if (SYrTCB.Items.Count != 0)
            {
                dctIndex = SYrTCB.SelectedIndex;
                SYrTCB.Items.Clear();
                SYrTCB.Items.Refresh();
            }

            SYrTCB.Items.Add(siObj.rcdict["rbtItem00"].ToString());
            SYrTCB.Items.Add(siObj.rcdict["rbtItem01"].ToString());
            SYrTCB.Items.Add(siObj.rcdict["rbtItem02"].ToString());
            SYrTCB.Items.Add(siObj.rcdict["rbtItem03"].ToString());
            SYrTCB.Items.Add(siObj.rcdict["rbtItem04"].ToString());
            SYrTCB.Items.Add(siObj.rcdict["rbtItem05"].ToString());
            SYrTCB.Items.Add(siObj.rcdict["rbtItem06"].ToString());
            SYrTCB.Items.Add(siObj.rcdict["rbtItem07"].ToString());
            SYrTCB.Items.Add(siObj.rcdict["rbtItem08"].ToString());
            SYrTCB.Items.Add(siObj.rcdict["rbtItem09"].ToString());
            SYrTCB.Items.Add(siObj.rcdict["rbtItem10"].ToString());
            SYrTCB.Items.Add(siObj.rcdict["rbtItem11"].ToString());
            SYrTCB.Items.Add(siObj.rcdict["rbtItem12"].ToString());
            SYrTCB.Items.Add(siObj.rcdict["rbtItem13"].ToString());
            SYrTCB.Items.Add(siObj.rcdict["rbtItem14"].ToString());
            SYrTCB.Items.Add(siObj.rcdict["rbtItem15"].ToString());
            SYrTCB.Items.Add(siObj.rcdict["rbtItem16"].ToString());
            SYrTCB.Items.Add(siObj.rcdict["rbtItem17"].ToString());
            SYrTCB.Items.Add(siObj.rcdict["rbtItem18"].ToString());
            SYrTCB.Items.Add(siObj.rcdict["rbtItem19"].ToString());
            SYrTCB.Items.Add(siObj.rcdict["rbtItem20"].ToString());
            SYrTCB.Items.Add(siObj.rcdict["rbtItem21"].ToString());
            SYrTCB.Items.Add(siObj.rcdict["rbtItem22"].ToString());
            SYrTCB.Items.Add(siObj.rcdict["rbtItem23"].ToString());

            if (dctIndex >= 0)
                SYrTCB.SelectedIndex = dctIndex;

            if (GpsCB.Items.Count != 0)
            {
                dctIndex = GpsCB.SelectedIndex;
                GpsCB.Items.Clear();
                GpsCB.Items.Refresh();
            }

            // Two GPS choices.
            GpsCB.Items.Add(siObj.rcdict["GpsItem0"].ToString());
            GpsCB.Items.Add(siObj.rcdict["GpsItem1"].ToString());

            if (dctIndex >= 0)
                GpsCB.SelectedIndex = dctIndex;

            if (SysStorageCB.Items.Count != 0)
            {
                dctIndex = SysStorageCB.SelectedIndex;
                SysStorageCB.Items.Clear();
                SysStorageCB.Items.Refresh();
            }
            // Two storage choices.
            SysStorageCB.Items.Add(siObj.rcdict["StorageItem0"].ToString());
            SysStorageCB.Items.Add(siObj.rcdict["StorageItem1"].ToString());

            if (dctIndex >= 0)
                SysStorageCB.SelectedIndex = dctIndex;

            if (SysBuzzerCB.Items.Count != 0)
            {
                dctIndex = SysBuzzerCB.SelectedIndex;
                SysBuzzerCB.Items.Clear();
                SysBuzzerCB.Items.Refresh();
            }

            // Two buzzer choices.
            SysBuzzerCB.Items.Add(siObj.rcdict["BuzzerItem0"].ToString());
            SysBuzzerCB.Items.Add(siObj.rcdict["BuzzerItem1"].ToString());

            if (dctIndex >= 0)
                SysBuzzerCB.SelectedIndex = dctIndex;

            if (SysLangCB.Items.Count != 0)
            {
                dctIndex = SysLangCB.SelectedIndex;
                SysLangCB.Items.Clear();
                SysLangCB.Items.Refresh();
            }

            // Position 0 here is the one UpdateContent selects for the US setting, and position 1
            // is selected for any other language.
            SysLangCB.Items.Add(siObj.rcdict["LanguageItem0"].ToString());
            SysLangCB.Items.Add(siObj.rcdict["LanguageItem1"].ToString());

            if (dctIndex >= 0)
                SysLangCB.SelectedIndex = dctIndex;

            if (TimeZCB.Items.Count != 0)
            {
                dctIndex = TimeZCB.SelectedIndex;
                TimeZCB.Items.Clear();
                TimeZCB.Items.Refresh();
            }

            // Thirty time-zone entries, keyed 0–9 then A–T. The restored index depends on this
            // order.
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItem0"].ToString());
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItem1"].ToString());
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItem2"].ToString());
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItem3"].ToString());
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItem4"].ToString());
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItem5"].ToString());
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItem6"].ToString());
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItem7"].ToString());
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItem8"].ToString());
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItem9"].ToString());
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItemA"].ToString());
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItemB"].ToString());
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItemC"].ToString());
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItemD"].ToString());
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItemE"].ToString());
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItemF"].ToString());
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItemG"].ToString());
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItemH"].ToString());
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItemI"].ToString());
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItemJ"].ToString());
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItemK"].ToString());
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItemL"].ToString());
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItemM"].ToString());
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItemN"].ToString());
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItemO"].ToString());
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItemP"].ToString());
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItemQ"].ToString());
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItemR"].ToString());
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItemS"].ToString());
            TimeZCB.Items.Add(siObj.rcdict["TimeZoneItemT"].ToString());

            if (dctIndex >= 0)
                TimeZCB.SelectedIndex = dctIndex;

            SoftVerLab.Content = siObj.rcdict["VerSwContent"].ToString() + "   v" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() + "__A1";
            // The composed label text is sent to OutputDebugString so the running version can be
            // seen in debug output.
            OutputDebugString("         Software version << " + SoftVerLab.Content?.ToString() + " >>");
        }
    }
}
