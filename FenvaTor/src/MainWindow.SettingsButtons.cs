/*
 * Handles the settings-page buttons of the main window: camera image and naming settings, the
 * access point and its MAC list, system options, date and time, passwords, reset, format, log
 * download, schedule, firmware prompts and the record folder. Most handlers return early while
 * certain bits of RmpbObj.State or syObj.State are set, or while no device address or firmware
 * version is known. Where the page's password gate applies, they may also stop at a password
 * prompt. Changes are found by comparing control selections with the cached device values in
 * StructVendor, and each change is sent as a code plus a colon-separated, NUL-terminated text in
 * the shared siObj.m message passed to SetMSGToCore. Because every send reuses siObj.m, its code
 * and cmd are set together right before each call. Local preferences go to the application
 * settings, and other components learn of changes through ST2MediaProcess, ProcessAesLIB and
 * Main2NetCopyData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Drawing.Text;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Media.Effects;
using System.Diagnostics.Eventing;
using System.Diagnostics.Eventing.Reader;
using System.Windows.Resources;
using System.Windows.Ink;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using System.Runtime.Remoting.Messaging;
using System.Security.Cryptography;

using System.Security.Cryptography.X509Certificates;

using System.Management;
using System.Resources;
using System.Windows.Shell;
using Microsoft.Win32;

using TalveNia;
using EvsaVan;


namespace FenvaTor
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {

        #region ===== Settings/Camera Controller      #格式設定值 =====

        /// <summary>
        /// Sends changed camera image settings and changed site and camera names to the device.
        /// Besides the state bit below, it returns without doing anything while the version label
        /// still contains "x.x.x.x" or while no firmware version has been received.
        /// </summary>
        private void LiConfirm_Click(object sender, RoutedEventArgs e)
        {
            // While bit 0x400000 of RmpbObj.State is set, this handler and most handlers below
            // return at once.
            if ((RmpbObj.State & 0x400000) == 0x400000)
            {
                return;
            }

            if (VerWLab.Content.ToString().Contains("x.x.x.x"))
            {
                return;
            }

            if (string.IsNullOrEmpty(StructVendor.G1.cmd3.fw_version))
            {
                return;
            }

            // Only one image profile is handled: cmd1 when its imgProperty is positive, otherwise
            // cmd2 when its imgProperty is positive. If neither is positive, no image message is
            // sent, but the name check below still runs.
            if (StructVendor.G1.cmd1.imgProperty > 0)
            {
                // The resolution combo is zero-based while the stored value starts at 1, so index
                // 2 is compared against resolution 3. Frame rate and quality indices are stored as
                // they are.
                if ((StructVendor.G1.cmd1.frameRate != Convert.ToByte(FrameRateCB.SelectedIndex)) || (StructVendor.G1.cmd1.quality != Convert.ToByte(QualityCB.SelectedIndex)) || (StructVendor.G1.cmd1.resolution) != (Convert.ToByte(ResolutionCB.SelectedIndex + 1)))
                {
                    // The cache is updated before sending. If the send throws, the error is only
                    // logged, and a later click with the same selections finds no difference and
                    // sends nothing.
                    StructVendor.G1.cmd1.frameRate = Convert.ToByte(FrameRateCB.SelectedIndex); //0~5
                    StructVendor.G1.cmd1.resolution = Convert.ToByte(ResolutionCB.SelectedIndex + 1);//1~5
                    StructVendor.G1.cmd1.quality = Convert.ToByte(QualityCB.SelectedIndex);//0~15

                    try
                    {
                        // Marks a pending set011 and resets its counter; the cmd2 branch below
                        // does not touch either.
                        LStatus |= StatusL.set011;
                        CntObj.set01hCnt = 0;
                        siObj.m.code = 0x10001000;
                        // The payload is "frameRate:resolution:quality" with a trailing NUL. For
                        // example, frame index 2, resolution index 1 and quality index 10 give
                        // "2:2:10\0".
                        siObj.m.cmd = string.Format("{0}:{1}:{2}" + '\0', StructVendor.G1.cmd1.frameRate, StructVendor.G1.cmd1.resolution, StructVendor.G1.cmd1.quality);
                        SetMSGToCore(siObj.m);
                    }
                    catch (Exception ex)
                    {
                        OutputDebugString("MSG_C2C_SET011 error => " + ex.ToString());
                    }
                }
            }
            else if (StructVendor.G1.cmd2.imgProperty > 0)
            {
                if ((StructVendor.G1.cmd2.frameRate != Convert.ToByte(FrameRateCB.SelectedIndex)) || (StructVendor.G1.cmd2.quality != Convert.ToByte(QualityCB.SelectedIndex)) || (StructVendor.G1.cmd2.resolution != Convert.ToByte(ResolutionCB.SelectedIndex + 1)))
                {
                    StructVendor.G1.cmd2.frameRate = Convert.ToByte(FrameRateCB.SelectedIndex);
                    StructVendor.G1.cmd2.quality = Convert.ToByte(QualityCB.SelectedIndex);
                    StructVendor.G1.cmd2.resolution = Convert.ToByte(ResolutionCB.SelectedIndex + 1);

                    try
                    {
                        // Same payload layout as the cmd1 branch, sent under code 0x10002000.
                        siObj.m.code = 0x10002000;
                        siObj.m.cmd = string.Format("{0}:{1}:{2}" + '\0', StructVendor.G1.cmd2.frameRate, StructVendor.G1.cmd2.resolution, StructVendor.G1.cmd2.quality);
                        SetMSGToCore(siObj.m);
                    }
                    catch (Exception et)
                    {
                        OutputDebugString("MSG_C2C_SET012 error => " + et.ToString());
                    }
                }
            }

            // A difference in either text box resends both names. string.Compare here is
            // case-sensitive, so a change of letter case alone counts as a change.
            if ((string.Compare(SNTxB.Text, StructVendor.G1.cmd6.siteNo) != 0) || (string.Compare(CNTxB.Text, StructVendor.G1.cmd6.camName) != 0))
            {
                StructVendor.G1.cmd6.siteNo = SNTxB.Text;
                StructVendor.G1.cmd6.camName = CNTxB.Text;
                try
                {
                    LStatus |= StatusL.set011;
                    CntObj.set01hCnt = 0;
                    siObj.m.code = 0x10004000;
                    // The payload is "siteNo:camName\0", for example "A01:Gate\0".
                    siObj.m.cmd = string.Format("{0}:{1}" + '\0', StructVendor.G1.cmd6.siteNo, StructVendor.G1.cmd6.camName);
                    SetMSGToCore(siObj.m);

                    // Makes sure the record folder for this site and camera exists under
                    // strVideoSavePath, named siteNo_camName (for example "A01_Gate"). A failure
                    // here is caught and logged together with the send.
                    if (!Directory.Exists(strVideoSavePath + @"\" + StructVendor.G1.cmd6.siteNo + "_" + StructVendor.G1.cmd6.camName))
                        Directory.CreateDirectory(strVideoSavePath + @"\" + StructVendor.G1.cmd6.siteNo + "_" + StructVendor.G1.cmd6.camName);
                }
                catch (Exception el)
                {
                    OutputDebugString("MSG_C2C_SET013 error => " + el.ToString());
                }
            }
        }

        /// <summary>
        /// Reverts the image and name controls to the cached device values, choosing cmd1 or cmd2
        /// the same way LiConfirm_Click does. When neither imgProperty is positive, nothing is
        /// reverted, not even the names.
        /// </summary>
        private void LiCancel_Click(object sender, RoutedEventArgs e)
        {
            if (StructVendor.G1.cmd1.imgProperty > 0)
            {
                FrameRateCB.SelectedIndex = Convert.ToInt32(StructVendor.G1.cmd1.frameRate);
                QualityCB.SelectedIndex = Convert.ToInt32(StructVendor.G1.cmd1.quality);
                // The stored resolution starts at 1, so subtracting 1 gives the combo index; a
                // stored 0 gives -1, which clears the selection.
                ResolutionCB.SelectedIndex = Convert.ToInt32(StructVendor.G1.cmd1.resolution - 1);

                SNTxB.Text = StructVendor.G1.cmd6.siteNo;
                CNTxB.Text = StructVendor.G1.cmd6.camName;
            }
            else if (StructVendor.G1.cmd2.imgProperty > 0)
            {
                FrameRateCB.SelectedIndex = Convert.ToInt32(StructVendor.G1.cmd2.frameRate);
                QualityCB.SelectedIndex = Convert.ToInt32(StructVendor.G1.cmd2.quality);
                ResolutionCB.SelectedIndex = Convert.ToInt32(StructVendor.G1.cmd2.resolution - 1);

                SNTxB.Text = StructVendor.G1.cmd6.siteNo;
                CNTxB.Text = StructVendor.G1.cmd6.camName;
            }
            // Forces an immediate layout pass so the reverted values are measured and shown before
            // the handler returns.
            FrameRateCB.UpdateLayout();
            QualityCB.UpdateLayout();
            ResolutionCB.UpdateLayout();
            SNTxB.UpdateLayout();
            CNTxB.UpdateLayout();
        }

        #endregion

        #region ==== Setting/Wireless AP Security ========== AP無線網路設定 ===============

        /// <summary>
        /// Applies the access point settings once the two password boxes match. It uses the same
        /// version guards as LiConfirm_Click but not the 0x400000 state check.
        /// </summary>
        private void SSIDNameConfirm_Click(object sender, RoutedEventArgs e)
        {
            if (VerWLab.Content.ToString().Contains("x.x.x.x"))
            {
                return;
            }

            if (string.IsNullOrEmpty(StructVendor.G1.cmd3.fw_version))
            {
                return;
            }

            // XOR only clears a bit when that bit is set, so each toggle is preceded by a test;
            // without the test, a clear bit would be turned on.
            if ((RmpbObj.State & 0x10) == 0x10)//是否在錄影預覽中
            {
                RmpbObj.State = RmpbObj.State ^ 0x10;
            }

            if ((RmpbObj.State & 0x10000) == 0x10000)
            {
                RmpbObj.State = RmpbObj.State ^ 0x10000;
            }
            
            // cmdType is set to 1 even when the password check below fails and the handler
            // returns.
            StructSocket.S_MSG.cmdType = 1;

            // Both password boxes must hold exactly the same text; otherwise a format error is
            // shown and nothing is sent.
            if (string.Compare(SSIDPWDText1.Password, SSIDPWDText.Password) != 0)
            {
                WiFiConfigurePromptMSG.ShowPwdFormatError(FenvaTor.Properties.Settings.Default.LanguageDict);
                return;
            }
            else
            {
                // The first message carries only a NUL as its text.
                siObj.m.code = 0x40000010;
                siObj.m.cmd = "\0";
                SetMSGToCore(siObj.m);

                if ((RmpbObj.State & 0x20) == 0x20)
                    RmpbObj.State = RmpbObj.State ^ 0x20;

                // Disables the four tabs and raises bit 0x1000000 of syObj.State and bit 1 of
                // RmpbObj.State before the final SET01E message, whose text is "0", is sent.
                LiveTab.IsEnabled = false;
                RPTab.IsEnabled = false;
                WiTab.IsEnabled = false;
                LocTab.IsEnabled = false;

                syObj.State |= 0x1000000;
                RmpbObj.State |= 1;

                siObj.m.code = C2CMSG.MSG_C2C_SET01E;
                siObj.m.cmd = "0";
                SetMSGToCore(siObj.m);
            }
        }

        /// <summary>
        /// Sends a command built from StructSocket.S_MSG directly over the socket, not through
        /// SetMSGToCore. The struct is marshalled into unmanaged memory, and its first 6 bytes are
        /// copied into a 10-byte buffer, so bytes 6 to 9 of what is sent are always zero. The
        /// struct must be at least 6 bytes in native size.
        /// </summary>
        protected void SocketSendUpgradeWiFi(short cmd)
        {
            StructSocket.S_MSG.cmdType = 1;
            StructSocket.S_MSG.cmd = cmd;
            int capicity = 10;
            byte[] read_data = new byte[capicity];
            //供传递参数的指针
            IntPtr pt = Marshal.AllocHGlobal(Marshal.SizeOf(StructSocket.S_MSG));
            try
            {
                Marshal.StructureToPtr(StructSocket.S_MSG, pt, false);
                Marshal.Copy(pt, read_data, 0, 6);
                // Any exception from marshalling or sending is swallowed, so the caller gets no
                // sign of failure.
                sock.Send(FenveniaObj.s, read_data);
            }
            catch { } finally
            { //释放指针
                // The unmanaged block is freed on every path. The handler then forces a full
                // collection and waits for finalizers, which blocks the calling thread.
                Marshal.FreeHGlobal(pt);
                //调用垃圾回收器，释放内存
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }
        
        /// <summary>
        /// Appends the three characters "';'" after every element, including the last; for example,
        /// {"a","b"} gives "a';'b';'". An empty array gives "", and a null array throws.
        /// </summary>
        private string StringArrConvertToString(string[] array)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string s in array)
            {
                sb.Append(s);
                sb.Append("';'");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Removes the clicked row's MAC from both the list view and macArray. Both must hold the
        /// same entries in the same order, because one row index is used for both.
        /// </summary>
        private void MacDelClick(object sender, RoutedEventArgs e)
        {
            if(macArray == null)
                return;

            // The row is located through its data item, which is the MacItem added for it.
            var item = (sender as FrameworkElement).DataContext;

            int index = MacListView.Items.IndexOf(item);

            List<string> macs = macArray.ToList<string>();

            // Under policy index 1, the entry equal to this computer's network MAC cannot be
            // deleted. The match is exact, so letter case must agree.
            if ((string.Compare(FenveniaObj.strNetworkMac, macs[index]) == 0) && (PolicyCB.SelectedIndex == 1))
                return;

            MacListView.Items.RemoveAt(index);
            MacListView.Items.Refresh();

            macs.RemoveAt(index);

            // macArray is replaced rather than edited, because arrays cannot shrink.
            macArray = macs.ToArray();
        }

        /// <summary>
        /// Adds a typed MAC to macArray, then rebuilds the whole list view from the sorted array.
        /// </summary>
        private void MacAdd_Click(object sender, RoutedEventArgs e)
        {
            string keyin = null;
            string newMac = null;
            int IsContain = -1;

            // Colons are removed first, so "00:1A:2B:3C:4D:5E" and "001A2B3C4D5E" are accepted
            // alike. Dashes or spaces are not removed and fail the check below.
            keyin = MacText.Text.Replace(":", ""); //去除分隔符號      

            // Exactly 12 hex digits are required, for example "001a2B3c4D5e"; any other input
            // shows the MAC format error.
            if (Regex.IsMatch(keyin, @"^[a-fA-F0-9]*$") && (keyin.Length == 12))
            {
                // Rebuilds the address with a colon after every two digits, giving 17 characters
                // and keeping the letter case typed; for example, "001a2B3c4D5e" becomes
                // "00:1a:2B:3c:4D:5e".
                newMac = keyin.Substring(0, 2) + ":" + keyin.Substring(2, 2) + ":" + keyin.Substring(4, 2) + ":" + keyin.Substring(6, 2) + ":" + keyin.Substring(8, 2) + ":" + keyin.Substring(10, 2);

                // The duplicate test uses exact string equality, so the same address typed in
                // different letter case counts as new.
                if (macArray != null)
                  IsContain = Array.IndexOf(macArray, newMac); //判斷mac是否已存在

                if (IsContain < 0)
                {
                    List<string> macList = new List<string>();
                    if (macArray != null)
                        macList = macArray.ToList<string>();

                    if (string.Compare("", newMac) == 0 && PolicyCB.SelectedIndex == 0)
                    {
                    }
                    else
                        macList.Add(newMac);

                    macArray = macList.ToArray();

                    // The array is sorted after each add, and the list view is refilled in that
                    // order, so MacDelClick's shared row index matches the array.
                    Array.Sort<string>(macArray);

                    MacListView.Items.Clear();
                    MacListView.Items.Refresh();

                    // Only 17-character entries get a row.
                    foreach (string item in macArray)
                        if (item.Length == 17)
                        {
                            MacListView.Items.Add(new MacItem() { MacAddr = item });
                        }
                }
            }
            else
            {
                WiFiConfigurePromptMSG.ShowMacFormatError(FenvaTor.Properties.Settings.Default.LanguageDict);
                return;
            }
        }
        #endregion
        
        #region  =====  Setting/System  #基本系統設定值  =====

        /// <summary>
        /// Sends at most one changed system option per click and then applies the chosen language.
        /// </summary>
        private void SysConfirmBtn_Click(object sender, RoutedEventArgs e)
        {
            // Returns at once while bit 0x400000 of RmpbObj.State, or bit 0x04 or 0x08 of
            // syObj.State, is set.
            if ((RmpbObj.State & 0x400000) == 0x400000) return;
            if ((syObj.State & (uint)0x04) == (uint)0x04) return;
            if ((syObj.State & (uint)0x08) == (uint)0x08) return;

            // This password gate is repeated in the other system handlers and applies only when
            // SysGridDnPass has height 3. The checkbox is copied into NoPwdNeededTag but not saved
            // here. The prompt is shown and the handler stops when all of these hold: the firmware
            // version is known, the box is unchecked, strTagPassword differs from the saved
            // WiSysTagPwd, and the version after its first character sorts before "2000" or at or
            // after "3000". For example, "01105" gives "1105" and prompts, while "02100" gives
            // "2100" and does not.
            if ((int)SysGridDnPass.Height.Value == 3)
            {
                FenvaTor.Properties.Settings.Default.NoPwdNeededTag = (bool)NoPwdNeededBoxWiSysTag.IsChecked;
                if (!string.IsNullOrEmpty(StructVendor.G1.cmd3.fw_version) && (bool)NoPwdNeededBoxWiSysTag.IsChecked == false)
                {
                    if (string.Compare(strTagPassword, FenvaTor.Properties.Settings.Default.WiSysTagPwd) != 0)
                    {
                        if ((FenvaTor.Properties.Settings.Default.NoPwdNeededTag == false) && ((string.Compare(StructVendor.G1.cmd3.fw_version.Substring(1), "2000") < 0) || (string.Compare(StructVendor.G1.cmd3.fw_version.Substring(1), "3000") >= 0)))
                        {
                            SysPagePwdPromptMSG.SystemTag(wndHelper.Handle, FenvaTor.Properties.Settings.Default.LanguageDict, FenvaTor.Properties.Settings.Default.WiSysTagPwd);
                            return;
                        }
                    }
                }
            }

            // In this else-if chain, only the first differing group is sent per click, in the
            // order buzzer, Wi-Fi reboot, time sync and zone, storage mode, then system reboot.
            // Each further change needs another click. The first four groups also need a known
            // device IP.
            if ((SysBuzzerCB.SelectedIndex != StructVendor.G1.cmd4.buzzer) && !string.IsNullOrEmpty(FenveniaObj.strIPAddr))
            {
                this.siObj.m.code = 0x10040000;
                this.siObj.m.cmd = SysBuzzerCB.SelectedIndex.ToString();
                SetMSGToCore(this.siObj.m);
            }
            else if ((WFaRCB.SelectedIndex != StructVendor.G1.cmd9.rebootSwFunc || WFrTCB.SelectedIndex != StructVendor.G1.cmd9.rebootSwTime) && !string.IsNullOrEmpty(FenveniaObj.strIPAddr))
            {
                this.siObj.m.code = 0x11000000;
                // The reboot payload pads the time index to two digits; for example, switch 1 and
                // time index 5 give "1:05\0".
                this.siObj.m.cmd = string.Format("{0}:{1}" + '\0', this.WFaRCB.SelectedIndex, this.WFrTCB.SelectedIndex.ToString().PadLeft(2, '0'));
                SetMSGToCore(this.siObj.m);
            }
            else if ((GpsCB.SelectedIndex != StructVendor.G1.cmd7.ucTimeSync || TimeZCB.SelectedIndex != StructVendor.G1.cmd7.ucZoneCity) && !string.IsNullOrEmpty(FenveniaObj.strIPAddr))
            {
                this.siObj.m.code = 0x10200000;
                this.siObj.m.cmd = string.Format("{0}:{1}" + '\0', GpsCB.SelectedIndex, TimeZCB.SelectedIndex);
                SetMSGToCore(this.siObj.m);
            }
            else if (SysStorageCB.SelectedIndex != StructVendor.G1.cmd4.recordmode && !string.IsNullOrEmpty(FenveniaObj.strIPAddr))
            {
                this.siObj.m.code = 0x10010000;
                this.siObj.m.cmd = SysStorageCB.SelectedIndex.ToString();
                SetMSGToCore(this.siObj.m);
            }
            else if ((SYaRCB.SelectedIndex != StructVendor.G1.cmda.rebootSwFunc || SYrTCB.SelectedIndex != StructVendor.G1.cmda.rebootSwTime))
            {
                this.siObj.m.code = 0x14000000;
                this.siObj.m.cmd = string.Format("{0}:{1}" + '\0', SYaRCB.SelectedIndex, SYrTCB.SelectedIndex.ToString().PadLeft(2, '0'));
                SetMSGToCore(this.siObj.m);
            }

            // Index 0 picks US and index 1 picks JP, each saved at once. Any other index leaves
            // both the language and the dictionary source unchanged.
            switch (SysLangCB.SelectedIndex)
            {
                case 0:
                    FenvaTor.Properties.Settings.Default.LanguageDict = "US";
                    FenvaTor.Properties.Settings.Default.Save();
                    this.siObj.rcdict.Source = new Uri(@"..\Resources\StringResources.xaml", UriKind.Relative);
                    break;

                case 1:
                    FenvaTor.Properties.Settings.Default.LanguageDict = "JP";
                    FenvaTor.Properties.Settings.Default.Save();
                    this.siObj.rcdict.Source = new Uri(@"..\Resources\StringResources.ja.xaml", UriKind.Relative);
                    break;
            }
            // The dictionary is appended to MergedDictionaries on every click, even when the
            // language is unchanged. In WPF, a later merged dictionary takes precedence in
            // resource lookups.
            this.Resources.MergedDictionaries.Add(this.siObj.rcdict);

            // The controls and the media process are then refreshed with the current language, for
            // example "mLanguageEvt,JP".
            RmpbObj.Language = FenvaTor.Properties.Settings.Default.LanguageDict;
            this.Rm1Ctrl.UiReLoaded(RmpbObj);
            this.UiWiFCheckBoxUpdate();
            this.UiSysCheckBoxUpdate();
            this.UpdateContent();
            this.ST2MediaProcess(string.Format("mLanguageEvt,{0}", RmpbObj.Language));
        }

        /// <summary>
        /// Sends either a date-format change or a new date and time, never both in one click.
        /// Unlike SysConfirmBtn_Click, it needs a device IP before the password gate.
        /// </summary>
        private void DateConfirmBtn_Click(object sender, RoutedEventArgs e)
        {
            if ((RmpbObj.State & 0x400000) == 0x400000) return;

            if (string.IsNullOrEmpty(FenveniaObj.strIPAddr)) return;

            if ((syObj.State & (uint)0x08) == (uint)0x08) return;
            if ((syObj.State & (uint)0x04) == (uint)0x04) return;

            // Same password gate as SysConfirmBtn_Click.
            if ((int)SysGridDnPass.Height.Value == 3)
            {
                FenvaTor.Properties.Settings.Default.NoPwdNeededTag = (bool)NoPwdNeededBoxWiSysTag.IsChecked;
                if (!string.IsNullOrEmpty(StructVendor.G1.cmd3.fw_version) && (bool)NoPwdNeededBoxWiSysTag.IsChecked == false)
                {                    
                        if (string.Compare(strTagPassword, FenvaTor.Properties.Settings.Default.WiSysTagPwd) != 0)
                        {
                        if ((FenvaTor.Properties.Settings.Default.NoPwdNeededTag == false) && ((string.Compare(StructVendor.G1.cmd3.fw_version.Substring(1), "2000") < 0) || (string.Compare(StructVendor.G1.cmd3.fw_version.Substring(1), "3000") >= 0)))
                        {
                            SysPagePwdPromptMSG.SystemTag(wndHelper.Handle, FenvaTor.Properties.Settings.Default.LanguageDict, FenvaTor.Properties.Settings.Default.WiSysTagPwd);
                            return;
                            }
                        }
                }
            }

            // The format is checked first, so changing both the format and the clock takes two
            // clicks.
            if (dtFormatCB.SelectedIndex != StructVendor.G1.cmd5.ucDateFormat)
            {
                siObj.m.code = 0x10400000;
                siObj.m.cmd = dtFormatCB.SelectedIndex.ToString();
                SetMSGToCore(siObj.m);
            }
            else if ((StructVendor.G1.cmd5.Year != YearCB.SelectedIndex + 1970) || (StructVendor.G1.cmd5.Month != MonthCB.SelectedIndex + 1) || (StructVendor.G1.cmd5.Day != DateCB.SelectedIndex + 1) || (StructVendor.G1.cmd5.Hour != HourCB.SelectedIndex) || (StructVendor.G1.cmd5.Minute != MinCB.SelectedIndex) || (StructVendor.G1.cmd5.Second != SecCB.SelectedIndex))
            {
                // Combo indices map to values as follows: year is index + 1970, month and day are
                // index + 1, and hour, minute and second are used as they are. For example, year
                // index 55 and month index 2 give 2025 and March. The cache is updated before
                // sending.
                StructVendor.G1.cmd5.Year = (short)(YearCB.SelectedIndex + 1970);
                StructVendor.G1.cmd5.Month = (byte)(MonthCB.SelectedIndex + 1);
                StructVendor.G1.cmd5.Day = (byte)(DateCB.SelectedIndex + 1);
                StructVendor.G1.cmd5.Hour = (byte)HourCB.SelectedIndex;
                StructVendor.G1.cmd5.Minute = (byte)MinCB.SelectedIndex;
                StructVendor.G1.cmd5.Second = (byte)SecCB.SelectedIndex;

                siObj.m.code = 0x10020000;
                // The payload is "YYYY:MM:DD:hh:mm:ss\0" with two-digit padding, for example
                // "2025:03:07:09:05:00\0".
                siObj.m.cmd = string.Format("{0}:{1}:{2}:{3}:{4}:{5}" + '\0', YearCB.SelectedIndex + 1970, (MonthCB.SelectedIndex + 1).ToString().PadLeft(2, '0'), (DateCB.SelectedIndex + 1).ToString().PadLeft(2, '0'), HourCB.SelectedIndex.ToString().PadLeft(2, '0'), MinCB.SelectedIndex.ToString().PadLeft(2, '0'), SecCB.SelectedIndex.ToString().PadLeft(2, '0'));
                SetMSGToCore(siObj.m);
            }
        }

        /// <summary>
        /// Saves the password options and then handles the video file password, after the same
        /// three state guards as the other system handlers.
        /// </summary>
        private void PwdConfirmBtn_Click(object sender, RoutedEventArgs e)
        {
            if ((RmpbObj.State & 0x400000) == 0x400000) return;
            if ((syObj.State & (uint)0x08) == (uint)0x08) return;
            if ((syObj.State & (uint)0x04) == (uint)0x04) return;

            // Inside the gate, each of the three checkboxes is saved only if it differs from its
            // setting. The two password texts are copied into settings but are persisted only by
            // one of the later Save calls.
            if ((int)SysGridDnPass.Height.Value == 3)
            {
                if (FenvaTor.Properties.Settings.Default.NoPwdNeeded != (bool)NoPwdNeededBox.IsChecked)
                {
                    FenvaTor.Properties.Settings.Default.NoPwdNeeded = (bool)NoPwdNeededBox.IsChecked;
                    FenvaTor.Properties.Settings.Default.Save();
                }
                
                if (FenvaTor.Properties.Settings.Default.NoPwdNeededDnFile != (bool)NoPwdNeededBoxDnload.IsChecked)
                {
                    FenvaTor.Properties.Settings.Default.NoPwdNeededDnFile = (bool)NoPwdNeededBoxDnload.IsChecked;
                    FenvaTor.Properties.Settings.Default.Save();
                }

                if (FenvaTor.Properties.Settings.Default.NoPwdNeededTag != (bool)NoPwdNeededBoxWiSysTag.IsChecked)
                {
                    FenvaTor.Properties.Settings.Default.NoPwdNeededTag = (bool)NoPwdNeededBoxWiSysTag.IsChecked;
                    FenvaTor.Properties.Settings.Default.Save();
                }

                FenvaTor.Properties.Settings.Default.WiSysTagPwd = WiSysTagPwdText.Password;
                FenvaTor.Properties.Settings.Default.DnVideoFilePwd = DnVideoPwdText.Password;


                // Unlike the other handlers, the tag password prompt here does not stop the
                // handler. The settings are saved first, so the new password is kept.
                if ((bool)NoPwdNeededBoxWiSysTag.IsChecked == false && !string.IsNullOrEmpty(StructVendor.G1.cmd3.fw_version))
                {
                    if (string.Compare(strTagPassword, FenvaTor.Properties.Settings.Default.WiSysTagPwd) != 0)
                    {
                        if ((FenvaTor.Properties.Settings.Default.NoPwdNeededTag == false) && ((string.Compare(StructVendor.G1.cmd3.fw_version.Substring(1), "2000") < 0) || (string.Compare(StructVendor.G1.cmd3.fw_version.Substring(1), "3000") >= 0)))
                        {
                            FenvaTor.Properties.Settings.Default.Save();
                            SysPagePwdPromptMSG.SystemTag(wndHelper.Handle, FenvaTor.Properties.Settings.Default.LanguageDict, FenvaTor.Properties.Settings.Default.WiSysTagPwd);
                        }
                    }
                }
                                
                // When a download password is required, it must be at least 8 characters; a
                // shorter one is saved, shows error 2, and ends the handler.
                if ((bool)NoPwdNeededBoxDnload.IsChecked == false)
                {
                    if (DnVideoPwdText.Password.Length < 8)
                    {
                        FenvaTor.Properties.Settings.Default.Save();
                        VideoPasswordMSG.ShowError(FenvaTor.Properties.Settings.Default.LanguageDict, 2);
                        return;
                    }
                }
            }

            // With NoPwdNeeded checked, the video file password is reset to a fixed default chosen
            // by firmware version. Versions from "01105" up to but not including "02000" get an
            // eight-character value, and versions sorting below "01105" get a six-character value;
            // an empty or null version sorts below "01105". Other versions leave the box
            // unchanged.
            if ((bool)NoPwdNeededBox.IsChecked == true)
            {
                FenvaTor.Properties.Settings.Default.Save();

                if (string.IsNullOrEmpty(FenveniaObj.strIPAddr)) return;

                if ((string.Compare(StructVendor.G1.cmd3.fw_version, "01105") >= 0) && (string.Compare(StructVendor.G1.cmd3.fw_version, "02000") < 0))
                {
                    VideoFilePwdText.Password = "12345678";
                    this.ST2MediaProcess("mNoPwdNeededUpdate,,12345678");
                }
                else if (string.Compare(StructVendor.G1.cmd3.fw_version, "01105") < 0)
                {
                    VideoFilePwdText.Password = "123456";
                    this.ST2MediaProcess("mNoPwdNeededUpdate,,123456");
                }

                // Nothing is sent while fw_version has not been loaded. The ",1" suffix is passed
                // along with the version.
                if (!string.IsNullOrEmpty(StructVendor.G1.cmd3.fw_version))
                    this.ProcessAesLIB(TalveNia.AesTL.StatusAES.ChgPwdForceAES, StructVendor.G1.cmd3.fw_version.Substring(1) + ",1");
            }

            // Length rules for the video file password: 1 to 5 characters shows error 1 and stops,
            // 6 to 12 is accepted, and 0 or more than 12 does nothing further.
            if (VideoFilePwdText.Password.Length > 0 && VideoFilePwdText.Password.Length < 6)
            {
                VideoPasswordMSG.Visibility = Visibility.Visible;
                VideoPasswordMSG.ShowError(FenvaTor.Properties.Settings.Default.LanguageDict, (byte)(1));
                return;
            }
            else if (VideoFilePwdText.Password.Length >= 6 && VideoFilePwdText.Password.Length <= 12)
            {
                // Only a changed password is forwarded to ProcessAesLIB. Without a device IP, it
                // is still stored in syObj.VideoPwd and only a debug line is written, so a later
                // click with the same text does not send it.
                if (string.Compare(syObj.VideoPwd, VideoFilePwdText.Password) != 0)
                {
                    syObj.VideoPwd = VideoFilePwdText.Password;
                    if (!string.IsNullOrEmpty(FenveniaObj.strIPAddr))
                        this.ProcessAesLIB(TalveNia.AesTL.StatusAES.ChgPwdCalcAes, VideoFilePwdText.Password);
                    else
                        OutputDebugString("StatusAES.ChgPwdCalcAes FenveniaObj strIPAddr is null... ");
                }
            }
        }

        /// <summary>
        /// After the state guards, the IP check and the password gate, this handler only shows the
        /// reset confirmation prompt and sends nothing itself.
        /// </summary>
        private void SysResetBtn_Click(object sender, RoutedEventArgs e)
        {
            if ((RmpbObj.State & 0x400000) == 0x400000) return;

            if (string.IsNullOrEmpty(FenveniaObj.strIPAddr)) return;

            if ((syObj.State & (uint)0x04) == (uint)0x04) return;
            if ((syObj.State & (uint)0x08) == (uint)0x08) return;

            if ((int)SysGridDnPass.Height.Value == 3)
            {
                FenvaTor.Properties.Settings.Default.NoPwdNeededTag = (bool)NoPwdNeededBoxWiSysTag.IsChecked;
                if (!string.IsNullOrEmpty(StructVendor.G1.cmd3.fw_version) && (bool)NoPwdNeededBoxWiSysTag.IsChecked == false)
                {                    
                        if (string.Compare(strTagPassword, FenvaTor.Properties.Settings.Default.WiSysTagPwd) != 0)
                        {
                        if ((FenvaTor.Properties.Settings.Default.NoPwdNeededTag == false) && ((string.Compare(StructVendor.G1.cmd3.fw_version.Substring(1), "2000") < 0) || (string.Compare(StructVendor.G1.cmd3.fw_version.Substring(1), "3000") >= 0)))
                        {
                            SysPagePwdPromptMSG.SystemTag(wndHelper.Handle, FenvaTor.Properties.Settings.Default.LanguageDict, FenvaTor.Properties.Settings.Default.WiSysTagPwd);
                            return;
                        }
                    }
                }
            }

            ResetPromptMSG.Visibility = System.Windows.Visibility.Visible;
            ResetPromptMSG.ShowError(wndHelper.Handle, FenvaTor.Properties.Settings.Default.LanguageDict);
        }

        /// <summary>
        /// Works like SysResetBtn_Click but for the format prompt, and it also zeroes set01hCnt
        /// once the prompt is shown.
        /// </summary>
        private void SysFormatBtn_Click(object sender, RoutedEventArgs e)
        {
            if ((RmpbObj.State & 0x400000) == 0x400000) return;
            if (string.IsNullOrEmpty(FenveniaObj.strIPAddr)) return;

            if ((syObj.State & (uint)0x04) == (uint)0x04) return;
            if ((syObj.State & (uint)0x08) == (uint)0x08) return;

            if ((int)SysGridDnPass.Height.Value == 3)
            {
                FenvaTor.Properties.Settings.Default.NoPwdNeededTag = (bool)NoPwdNeededBoxWiSysTag.IsChecked;
                if (!string.IsNullOrEmpty(StructVendor.G1.cmd3.fw_version) && (bool)NoPwdNeededBoxWiSysTag.IsChecked == false)
                {                    
                        if (string.Compare(strTagPassword, FenvaTor.Properties.Settings.Default.WiSysTagPwd) != 0)
                        {
                        if ((FenvaTor.Properties.Settings.Default.NoPwdNeededTag == false) && ((string.Compare(StructVendor.G1.cmd3.fw_version.Substring(1), "2000") < 0) || (string.Compare(StructVendor.G1.cmd3.fw_version.Substring(1), "3000") >= 0)))
                        {
                            SysPagePwdPromptMSG.SystemTag(wndHelper.Handle, FenvaTor.Properties.Settings.Default.LanguageDict, FenvaTor.Properties.Settings.Default.WiSysTagPwd);
                            return;
                        }
                    }
                }
            }

            FormatPromptMSG.Visibility = System.Windows.Visibility.Visible;
            FormatPromptMSG.ShowError(wndHelper.Handle, FenvaTor.Properties.Settings.Default.LanguageDict);
            CntObj.set01hCnt = 0;
        }

        /// <summary>
        /// Requests the device log file. Besides the usual guards, it needs the registration IP,
        /// the device IP and a non-zero G3.cmd1.status.
        /// </summary>
        private void SysLogBtn_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(_srd.siteInfo.ip) || string.IsNullOrEmpty(FenveniaObj.strIPAddr) || StructVendor.G3.cmd1.status == 0) return;
            if ((RmpbObj.State & 0x400000) == 0x400000) return;
            if ((syObj.State & (uint)0x08) == (uint)0x08) return;
            if ((syObj.State & (uint)0x04) == (uint)0x04) return;

            if ((int)SysGridDnPass.Height.Value == 3)
            {
                FenvaTor.Properties.Settings.Default.NoPwdNeededTag = (bool)NoPwdNeededBoxWiSysTag.IsChecked;
                if (!string.IsNullOrEmpty(StructVendor.G1.cmd3.fw_version) && (bool)NoPwdNeededBoxWiSysTag.IsChecked == false)
                {                    
                        if (string.Compare(strTagPassword, FenvaTor.Properties.Settings.Default.WiSysTagPwd) != 0)
                        {
                        if ((FenvaTor.Properties.Settings.Default.NoPwdNeededTag == false) && ((string.Compare(StructVendor.G1.cmd3.fw_version.Substring(1), "2000") < 0) || (string.Compare(StructVendor.G1.cmd3.fw_version.Substring(1), "3000") >= 0)))
                        {
                            SysPagePwdPromptMSG.SystemTag(wndHelper.Handle, FenvaTor.Properties.Settings.Default.LanguageDict, FenvaTor.Properties.Settings.Default.WiSysTagPwd);
                            return;
                        }
                    }
                }
            }
            // The request "DnFile;log.txt" goes out only when the network MAC is known.
            if (!string.IsNullOrEmpty(FenveniaObj.strNetworkMac))
            {
                Main2NetCopyData("DnFile;" + "log.txt");
            }
        }
        
        private void SysSchedBtn_Click(object sender, RoutedEventArgs e)
        {
            // The Schedule window reads one character per hour of the week (the 04:1 reply).
            if (string.IsNullOrEmpty(StructVendor.G4.strSchdule)) return;

            // Re-enabled when the window answers "SchConfirmBtn" or "SchCloseBtn" (ParserMsgData).
            DateConfirmBtn.IsEnabled = false; PwdConfirmBtn.IsEnabled = false;
            SysConfirmBtn.IsEnabled = false; SysSchedBtn.IsEnabled = false; SysResetBtn.IsEnabled = false;
            SysForBtn.IsEnabled = false; SysLogBtn.IsEnabled = false; SysMBBtn.IsEnabled = false; SysWFBtn.IsEnabled = false;

            // A new Schedule window is created on each allowed click; because SysSchedBtn is
            // disabled above, a second click cannot open another window while this one is pending.
            Shd = new Schedule();
            Shd.Show();
        }

        /// <summary>SysMBBtn and SysWFBtn: the firmware prompt; its OK sends 0x0BB00040 (main board) or 0x0BB00010 (Wi-Fi).</summary>
        private void SysFwBtn_Click(object sender, RoutedEventArgs e)
        {
            // Same state guards, IP check and password gate as the other system handlers.
            if ((RmpbObj.State & 0x400000) == 0x400000) return;
            if (string.IsNullOrEmpty(FenveniaObj.strIPAddr)) return;

            if ((syObj.State & (uint)0x04) == (uint)0x04) return;
            if ((syObj.State & (uint)0x08) == (uint)0x08) return;

            if ((int)SysGridDnPass.Height.Value == 3)
            {
                FenvaTor.Properties.Settings.Default.NoPwdNeededTag = (bool)NoPwdNeededBoxWiSysTag.IsChecked;
                if (!string.IsNullOrEmpty(StructVendor.G1.cmd3.fw_version) && (bool)NoPwdNeededBoxWiSysTag.IsChecked == false)
                {
                    if (string.Compare(strTagPassword, FenvaTor.Properties.Settings.Default.WiSysTagPwd) != 0)
                    {
                        if ((FenvaTor.Properties.Settings.Default.NoPwdNeededTag == false) && ((string.Compare(StructVendor.G1.cmd3.fw_version.Substring(1), "2000") < 0) || (string.Compare(StructVendor.G1.cmd3.fw_version.Substring(1), "3000") >= 0)))
                        {
                            SysPagePwdPromptMSG.SystemTag(wndHelper.Handle, FenvaTor.Properties.Settings.Default.LanguageDict, FenvaTor.Properties.Settings.Default.WiSysTagPwd);
                            return;
                        }
                    }
                }
            }

            // The Wi-Fi module is the gateway; the main board is the IP of the registration info
            // (as sent to STNet in "fedMainBoardIP"), else the gateway.
            if (sender == SysWFBtn)
                FwUpgradePromptMSG.ShowWiFUpgrade(wndHelper.Handle, FenvaTor.Properties.Settings.Default.LanguageDict, FenveniaObj.strIPAddr);
            else
                FwUpgradePromptMSG.ShowMbUpgrade(wndHelper.Handle, FenvaTor.Properties.Settings.Default.LanguageDict, string.IsNullOrEmpty(_srd.siteInfo.ip) ? FenveniaObj.strIPAddr : _srd.siteInfo.ip);
        }

        /// <summary>
        /// Lets the user pick the folder that recordings are saved under, persists it, and tells
        /// the media process.
        /// </summary>
        private void fPathBtn_Click(object sender, RoutedEventArgs e)
        {
            if ((RmpbObj.State & 0x400000) == 0x400000) return;

            System.Windows.Forms.FolderBrowserDialog dialogFolder = new System.Windows.Forms.FolderBrowserDialog();
            
            dialogFolder.Description = "Select Record Folder";
            dialogFolder.SelectedPath = strVideoSavePath;

            // ShowDialog returns a Windows Forms DialogResult whose name is compared, so only OK
            // proceeds.
            if (dialogFolder.ShowDialog().ToString() == "OK")
            {
                // The C:\ root itself is refused silently; other drive roots are accepted.
                if (dialogFolder.SelectedPath.Length == 3 && dialogFolder.SelectedPath == @"C:\")
                    return;

                OutputDebugString(dialogFolder.SelectedPath.ToString());

                // A trailing backslash is dropped so that paths built later with @"\" + name get a
                // single separator; for example, "D:\" becomes "D:".
                if ((dialogFolder.SelectedPath.Substring(dialogFolder.SelectedPath.Length - 1, 1)) == @"\")
                {
                    strVideoSavePath = dialogFolder.SelectedPath.Substring(0, dialogFolder.SelectedPath.Length - 1);
                    FenvaTor.Properties.Settings.Default.VideoSavePath = strVideoSavePath;
                    FenvaTor.Properties.Settings.Default.Save();
                }
                else
                {

                    strVideoSavePath = dialogFolder.SelectedPath;
                    FenvaTor.Properties.Settings.Default.VideoSavePath = strVideoSavePath;
                    FenvaTor.Properties.Settings.Default.Save();
                }

                this.ST2MediaProcess(string.Format("mSaveFolderEvt,{0}", strVideoSavePath));

                // Underscores are doubled because a WPF Label treats a single underscore as an
                // access-key marker and would hide it.
                SysFolderLab.Content = siObj.rcdict["fPathContent"].ToString() + "  " + strVideoSavePath.Replace("_", "__");
            }
        }
        #endregion
    }
}
