/*
 * Settings panel for a device's wireless and network setup, sending "Talnono_SetCMD:" text
 * commands through LiveSDK.dll and reading back "Talnono_GetCMD:" replies in CBWifiMSG. UiUpdate
 * loads the language resources, sizes the controls, shows the IP section only when
 * WiGv.bSc2IpMachine is true, and registers the callback once. GetCMD replies copy Talnono.G5
 * values into the controls. Confirm_Click checks the password fields and sends the first changed
 * setting; each "SCS" reply then sends the next changed one, in the order password, SSID, MAC
 * filter, band, IP mode, addresses, then 05:4 and, if an IP step ran, the reboot command. The bit
 * flags in bSetWiFi record which kinds of step succeeded during one such chain and decide how it
 * ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Timers;
using System.Text.RegularExpressions;
using PrilaVia;

namespace UiWiFi
{
    /// <summary>
    /// Main.xaml の相互作用ロジック
    /// </summary>
    public partial class Main : UserControl
    {
        //DLL Export
        [DllImport("LiveSDK.dll", EntryPoint = "CBWifiMSG")]
        protected internal static extern void CBWifiMSG([MarshalAs(UnmanagedType.FunctionPtr)] WiMESSAGE cbWiMSG);
        /// <summary>
        /// Hands the filled-in message to the native library; every send in this class goes through
        /// here with the shared mWi instance.
        /// </summary>
        [DllImport("LiveSDK.dll", EntryPoint = "SetMSG", CharSet = CharSet.Unicode)]
        protected internal static extern void SetMSG(PrilaVia.LiMSG m);

        /// <summary>
        /// The native side calls back through this delegate type with the StdCall convention,
        /// passing one LiMSG per reply.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        protected internal delegate void WiMESSAGE(PrilaVia.LiMSG m);

        /// <summary>
        /// The language dictionary chosen by UiUpdate; the combo box item texts are looked up in it
        /// by key.
        /// </summary>
        ResourceDictionary rcdict = null;
        /// <summary>
        /// Replaced by the object passed to UiUpdate; its mac, bSc2IpMachine and the instance
        /// itself (for wiPr.InitializeScale) are read throughout.
        /// </summary>
        protected internal PrilaVia.UI.Var WiGv = new PrilaVia.UI.Var();
        protected internal LiMSG mWi = new LiMSG();
        /// <summary>
        /// Bit 0x01 is set by the "SCS" replies to 05:1, 05:2, 05:3 and 05:5; bit 0x02 by the
        /// replies to 05:A and 05:B. A chain ends with SetCMD054 when 0x01 is set, and SetCMD0330
        /// follows when 0x02 is set. Cleared to 0 once the chain finishes.
        /// </summary>
        protected internal byte bSetWiFi = 0;
        /// <summary>
        /// Sorted entries in the 17-character "AA:BB:CC:DD:EE:FF" form, kept in the same order as
        /// MacListView so list indexes match; null until a MAC reply arrives or Add_Click adds one.
        /// </summary>
        protected internal string[] macArray;
        /// <summary>
        /// Holding the delegate in a field keeps it from being garbage-collected while the native
        /// library keeps its function pointer.
        /// </summary>
        WiMESSAGE cbWiMSG = null;

        public Main()
        {
            InitializeComponent();
        }

        protected internal static void OutDebugLog(string str)
        {
            // Debugger.Log only shows text when a debugger is attached; every line gets the
            // "####[UiWiFi] " prefix and a CRLF.
            System.Diagnostics.Debugger.Log(0, null, "####[UiWiFi] " + str + "\r\n");
        }

        protected internal string StrArr2Str(string[] Stringarray)
        {
            // Joins with no separator, e.g. {"AA:BB:CC:DD:EE:FF","11:22:33:44:55:66"} gives
            // "AA:BB:CC:DD:EE:FF11:22:33:44:55:66". Callers then strip colons to get 24 hex
            // digits. string.Join throws on a null array, so each caller checks macArray first.
            string str = string.Join("", Stringarray);
            return str;
        }

        protected internal void SetCMD051()
        {
            // Every set command goes out with code MSG_LIVE_TLSETCMD and a NUL-terminated
            // "Talnono_SetCMD:" string. mWi is reused and overwritten on each send.
            mWi.code = Win.MSG_LIVE_TLSETCMD;
            // IsChecked is a nullable bool, so only an explicit false sends ":0"; an unchecked or
            // indeterminate (null) box both fall to the ":1" branch only when not false, so null
            // sends ":1".
            if(SSIDHiddenBox.IsChecked == false)
                mWi.cmd = "Talnono_SetCMD:05:1:" + SSIDText.Text + ":0\0";
            else
                mWi.cmd = "Talnono_SetCMD:05:1:" + SSIDText.Text + ":1\0";
            SetMSG(mWi);
        }

        protected internal void SetCMD053(string s)
        {
            mWi.code = Win.MSG_LIVE_TLSETCMD;
            // The MAC part is the caller's joined, colon-free list, e.g. policy index 1 with two
            // entries sends "Talnono_SetCMD:05:3:1:AABBCCDDEEFF112233445566"; with no list the
            // field after the policy is left empty.
            if (macArray != null)
                mWi.cmd = "Talnono_SetCMD:05:3:" + PolicyCB.SelectedIndex.ToString() + ":" + s + "\0";
            else
                mWi.cmd = "Talnono_SetCMD:05:3:" + PolicyCB.SelectedIndex.ToString() + ":\0";
            OutDebugLog(mWi.cmd);
            SetMSG(mWi);
        }

        protected internal void SetCMD055()
        {
            mWi.code = Win.MSG_LIVE_TLSETCMD;
            // The band is sent as the combo box's index in decimal text.
            mWi.cmd = "Talnono_SetCMD:05:5:" + FreqBandCB.SelectedIndex.ToString() + "\0";
            OutDebugLog(mWi.cmd);
            SetMSG(mWi);
        }

        protected internal void SetCMD054() //close corresponding UI
        {
            mWi.code = Win.MSG_LIVE_TLSETCMD;
            mWi.cmd = "Talnono_SetCMD:05:4\0";
            SetMSG(mWi);
        }

        protected internal void SetCMD0330() //reboot device
        {
            mWi.code = Win.MSG_LIVE_TLSETCMD;
            mWi.cmd = "Talnono_SetCMD:03:3:0\0";
            SetMSG(mWi);
        }

        protected internal void SetCMD05A()
        {
            mWi.code = Win.MSG_LIVE_TLSETCMD;
            // The IP mode is sent as the combo box's index in decimal text; index 0 is the mode
            // that enables the address fields.
            mWi.cmd = "Talnono_SetCMD:05:A:" + ipModeCB.SelectedIndex.ToString() + "\0";
            SetMSG(mWi);
        }

        protected internal void SetCMD05B()
        {
            if (string.IsNullOrEmpty(IpAddr.TbxIP1.Text))
                IpAddr.TbxIP1.Text = "0";
            if (string.IsNullOrEmpty(IpAddr.TbxIP2.Text))
                IpAddr.TbxIP2.Text = "0";
            if (string.IsNullOrEmpty(IpAddr.TbxIP3.Text))
                IpAddr.TbxIP3.Text = "0";
            if (string.IsNullOrEmpty(IpAddr.TbxIP4.Text))
                IpAddr.TbxIP4.Text = "0";

            if (string.IsNullOrEmpty(GwIP.TbxIP1.Text))
                GwIP.TbxIP1.Text = "0";
            if (string.IsNullOrEmpty(GwIP.TbxIP2.Text))
                GwIP.TbxIP2.Text = "0";
            if (string.IsNullOrEmpty(GwIP.TbxIP3.Text))
                GwIP.TbxIP3.Text = "0";
            if (string.IsNullOrEmpty(GwIP.TbxIP4.Text))
                GwIP.TbxIP4.Text = "0";

            if (string.IsNullOrEmpty(MaskIP.TbxIP1.Text))
                MaskIP.TbxIP1.Text = "0";
            if (string.IsNullOrEmpty(MaskIP.TbxIP2.Text))
                MaskIP.TbxIP2.Text = "0";
            if (string.IsNullOrEmpty(MaskIP.TbxIP3.Text))
                MaskIP.TbxIP3.Text = "0";
            if (string.IsNullOrEmpty(MaskIP.TbxIP4.Text))
                MaskIP.TbxIP4.Text = "0";

            if (string.IsNullOrEmpty(DnsIP1.TbxIP1.Text))
                DnsIP1.TbxIP1.Text = "0";
            if (string.IsNullOrEmpty(DnsIP1.TbxIP2.Text))
                DnsIP1.TbxIP2.Text = "0";
            if (string.IsNullOrEmpty(DnsIP1.TbxIP3.Text))
                DnsIP1.TbxIP3.Text = "0";
            if (string.IsNullOrEmpty(DnsIP1.TbxIP4.Text))
                DnsIP1.TbxIP4.Text = "0";

            if (string.IsNullOrEmpty(DnsIP2.TbxIP1.Text))
                DnsIP2.TbxIP1.Text = "0";
            if (string.IsNullOrEmpty(DnsIP2.TbxIP2.Text))
                DnsIP2.TbxIP2.Text = "0";
            if (string.IsNullOrEmpty(DnsIP2.TbxIP3.Text))
                DnsIP2.TbxIP3.Text = "0";
            if (string.IsNullOrEmpty(DnsIP2.TbxIP4.Text))
                DnsIP2.TbxIP4.Text = "0";
            string strIp = IpAddr.TbxIP1.Text + "." + IpAddr.TbxIP2.Text + "." + IpAddr.TbxIP3.Text + "." + IpAddr.TbxIP4.Text;
            string strGw = GwIP.TbxIP1.Text + "." + GwIP.TbxIP2.Text + "." + GwIP.TbxIP3.Text + "." + GwIP.TbxIP4.Text;
            string strMask = MaskIP.TbxIP1.Text + "." + MaskIP.TbxIP2.Text + "." + MaskIP.TbxIP3.Text + "." + MaskIP.TbxIP4.Text;
            string strDns1 = DnsIP1.TbxIP1.Text + "." + DnsIP1.TbxIP2.Text + "." + DnsIP1.TbxIP3.Text + "." + DnsIP1.TbxIP4.Text;
            string strDns2 = DnsIP2.TbxIP1.Text + "." + DnsIP2.TbxIP2.Text + "." + DnsIP2.TbxIP3.Text + "." + DnsIP2.TbxIP4.Text;
            // Sends 05:B only when at least one of the five dotted strings differs from the cached
            // Talnono.G5.cmdb values.
            if (!((string.Compare(strIp, Talnono.G5.cmdb.ip) == 0) && (string.Compare(strGw, Talnono.G5.cmdb.gw) == 0) && (string.Compare(strMask, Talnono.G5.cmdb.mask) == 0) && (string.Compare(strDns1, Talnono.G5.cmdb.dns1) == 0) && (string.Compare(strDns2, Talnono.G5.cmdb.dns2) == 0)))
            {
                mWi.code = Win.MSG_LIVE_TLSETCMD;
                mWi.cmd = "Talnono_SetCMD:05:B:" + strIp + ":" + strGw + ":" + strMask + ":" + strDns1 + ":" + strDns2 + "\0";
                SetMSG(mWi);
            }
            else
            {
                // With no address change the chain ends here: 05:4 if a wireless step succeeded
                // (bit 0x01), otherwise the reboot path if only an IP step succeeded (bit 0x02).
                // With neither bit set, as when Confirm_Click calls this directly, nothing is
                // sent.
                if ((bSetWiFi & 0x01) == 0x01)
                    SetCMD054();
                else if ((bSetWiFi & 0x02) == 0x02)
                {
                    // The same ending the 05:4 reply handler uses: wiPr placed at column 4, span
                    // 11, shown with mode 2, then the reboot command, then the flags cleared.
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        Grid.SetColumn(wiPr, 4);
                        Grid.SetColumnSpan(wiPr, 11);
                        wiPr.InitializeScale(WiGv, 2);
                        SetCMD0330();
                        // Clearing the flags makes the next Confirm_Click start a fresh chain.
                        bSetWiFi = 0;
                    }));
                }
            }
        }

        /// <summary>
        /// Called by the native library through cbWiMSG. The checks on m happen directly in the
        /// call, and all control access is queued with Dispatcher.BeginInvoke.
        /// </summary>
        protected internal void CBWifiMSG(PrilaVia.LiMSG m)
        {
            // Code MSG_LIVE_TLGETCMD carries "Talnono_GetCMD:" replies. Replies to set commands come back
            // with the same code, MSG_LIVE_TLSETCMD, that they were sent with.
            if (m.code == Win.MSG_LIVE_TLGETCMD)
            {
                // Only the first 15 characters, the "Talnono_GetCMD:" prefix, are compared.
                if (string.Compare("Talnono_GetCMD:", 0, m.cmd, 0, 15) == 0)
                {
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        // Runs on the dispatcher with m captured by the closure; the branches
                        // below use only the returned byte and then read the Talnono.G5 fields.
                        byte msg = Talnono.GetParam(m.cmd, "", -1);
                        // A high nibble of 5 marks group 05. The low nibble selects which
                        // Talnono.G5 group is copied into the controls: 1 SSID, 3 MAC filter, 5
                        // band, A IP mode, B addresses.
                        if (((msg & 0xf0) == Talnono.GRP5) && ((msg & 0x0f) == Talnono.CMD1))
                        {
                            SSIDText.Text = Talnono.G5.cmd1.ssid;
                            // Convert.ToBoolean turns any nonzero stored value into a checked box.
                            SSIDHiddenBox.IsChecked = Convert.ToBoolean(Talnono.G5.cmd1.hidden);
                            // Both password boxes get the stored password, so Confirm_Click finds
                            // them equal and unchanged unless the user edits them.
                            SSIDPWDText1.Password = SSIDPWDText.Password = Talnono.G5.cmd1.pass;
                        }
                        else if (((msg & 0xf0) == Talnono.GRP5) && ((msg & 0x0f) == Talnono.CMD3))
                        {
                            // The stored filter value is used directly as the PolicyCB index.
                            PolicyCB.SelectedIndex = Talnono.G5.cmd3.filter;
                            if (!string.IsNullOrEmpty(Talnono.G5.cmd3.total_mac))
                            {
                                {
                                    List<string> list = new List<string>();
                                    if (MacListView.Items.Count > 0)
                                        MacListView.Items.Clear();
                                    MacListView.Items.Refresh();
                                    // total_mac is parsed as back-to-back 12-digit entries; a
                                    // length that is not a multiple of 12 makes the last Substring
                                    // throw.
                                    for (int i = 0; i < Talnono.G5.cmd3.total_mac.Length; i += 12)
                                    {
                                        string strHex = Talnono.G5.cmd3.total_mac.Substring(i, 12);
                                        // Colon positions 2, 5, 8, 11 and 14 count the colons
                                        // already inserted, e.g. "AABBCCDDEEFF" becomes
                                        // "AA:BB:CC:DD:EE:FF".
                                        list.Add(strHex.Insert(2, ":").Insert(5, ":").Insert(8, ":").Insert(11, ":").Insert(14, ":"));
                                    }
                                    macArray = list.ToArray();
                                    // Sorting keeps macArray in the same order Add_Click uses, so
                                    // list rows and array indexes line up for MacDelClick.
                                    Array.Sort(macArray);
                                    foreach (string s in macArray)
                                        MacListView.Items.Add(new MacItem() { MacAddr = s });
                                }
                            }
                            // Prefills the add box with this machine's MAC, which UiUpdate already
                            // reduced to bare hex.
                            if (!string.IsNullOrEmpty(WiGv.mac))
                                MacText.Text = WiGv.mac.Insert(2, ":").Insert(5, ":").Insert(8, ":").Insert(11, ":").Insert(14, ":");
                        }
                        else if (((msg & 0xf0) == Talnono.GRP5) && ((msg & 0x0f) == Talnono.CMD5))
                        {
                            // Only values 0 and 1 are valid indexes for the two band items; other
                            // values leave the current selection.
                            if (Talnono.G5.cmd5.wifi_band < 2)
                                FreqBandCB.SelectedIndex = Talnono.G5.cmd5.wifi_band;
                        }
                        else if (((msg & 0xf0) == Talnono.GRP5) && ((msg & 0x0f) == Talnono.CMDA))
                        {
                            if (Talnono.G5.cmda.ip_assignment < 2)
                                ipModeCB.SelectedIndex = Talnono.G5.cmda.ip_assignment;
                            // When the index was already 0, setting it raises no SelectionChanged
                            // event, so this is what enables the address fields in that case.
                            if (WiGv.bSc2IpMachine)
                            {
                                if (ipModeCB.SelectedIndex == 0)
                                {
                                    ipAddrLab.IsEnabled = true;
                                    IpAddr.IsEnabled = true;
                                    GwIPLab.IsEnabled = true;
                                    GwIP.IsEnabled = true;
                                    MaskIPLab.IsEnabled = true;
                                    MaskIP.IsEnabled = true;
                                    DnsIP1Lab.IsEnabled = true;
                                    DnsIP1.IsEnabled = true;
                                    DnsIP2Lab.IsEnabled = true;
                                    DnsIP2.IsEnabled = true;
                                }
                            }
                        }
                        else if (((msg & 0xf0) == Talnono.GRP5) && ((msg & 0x0f) == Talnono.CMDB))
                        {
                            if (!string.IsNullOrEmpty(Talnono.G5.cmdb.ip))
                            {
                                // RemoveEmptyEntries drops empty parts, e.g. "192.168..1" yields
                                // three parts; fewer than four parts makes the indexing throw.
                                string[] ipAddr = Talnono.G5.cmdb.ip.Split(Separate.dot, StringSplitOptions.RemoveEmptyEntries);
                                IpAddr.TbxIP1.Text = ipAddr[0];
                                IpAddr.TbxIP2.Text = ipAddr[1];
                                IpAddr.TbxIP3.Text = ipAddr[2];
                                IpAddr.TbxIP4.Text = ipAddr[3];
                            }
                            if (!string.IsNullOrEmpty(Talnono.G5.cmdb.gw))
                            {
                                string[] gwAddr = Talnono.G5.cmdb.gw.Split(Separate.dot, StringSplitOptions.RemoveEmptyEntries);
                                GwIP.TbxIP1.Text = gwAddr[0];
                                GwIP.TbxIP2.Text = gwAddr[1];
                                GwIP.TbxIP3.Text = gwAddr[2];
                                GwIP.TbxIP4.Text = gwAddr[3];
                            }
                            if (!string.IsNullOrEmpty(Talnono.G5.cmdb.mask))
                            {
                                string[] maskAddr = Talnono.G5.cmdb.mask.Split(Separate.dot, StringSplitOptions.RemoveEmptyEntries);
                                MaskIP.TbxIP1.Text = maskAddr[0];
                                MaskIP.TbxIP2.Text = maskAddr[1];
                                MaskIP.TbxIP3.Text = maskAddr[2];
                                MaskIP.TbxIP4.Text = maskAddr[3];
                            }
                            if (!string.IsNullOrEmpty(Talnono.G5.cmdb.dns1))
                            {
                                string[] dns1Addr = Talnono.G5.cmdb.dns1.Split(Separate.dot, StringSplitOptions.RemoveEmptyEntries);
                                DnsIP1.TbxIP1.Text = dns1Addr[0];
                                DnsIP1.TbxIP2.Text = dns1Addr[1];
                                DnsIP1.TbxIP3.Text = dns1Addr[2];
                                DnsIP1.TbxIP4.Text = dns1Addr[3];
                            }
                            if (!string.IsNullOrEmpty(Talnono.G5.cmdb.dns2))
                            {
                                string[] dns2Addr = Talnono.G5.cmdb.dns2.Split(Separate.dot, StringSplitOptions.RemoveEmptyEntries);
                                DnsIP2.TbxIP1.Text = dns2Addr[0];
                                DnsIP2.TbxIP2.Text = dns2Addr[1];
                                DnsIP2.TbxIP3.Text = dns2Addr[2];
                                DnsIP2.TbxIP4.Text = dns2Addr[3];
                            }
                        }
                    }));
                }
            }
            else if (m.code == Win.MSG_LIVE_TLSETCMD)
            {
                // Only the first 23 characters are compared, so any text after "SCS" is ignored;
                // replies without "SCS" match no branch and the chain stops.
                if (string.Compare("Talnono_SetCMD:05:1:SCS", 0, m.cmd, 0, 23) == 0)
                {
                    OutDebugLog(m.cmd);
                    string strMac = "";
                    // strMac is built from macArray on the calling thread before the work is
                    // queued, in the same colon-free form SetCMD053 sends.
                    if (macArray != null)
                        strMac = StrArr2Str(macArray).Replace(":", "");
                    // Plain assignment, not OR: this clears any 0x02 bit left from earlier and
                    // marks that a wireless step succeeded.
                    bSetWiFi = 0x01;
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        // The cast turns an index of -1 into 255, which then differs from any
                        // stored filter value of 0 or 1.
                        if ((byte)PolicyCB.SelectedIndex != Talnono.G5.cmd3.filter)
                            SetCMD053(strMac);
                        else if (strMac != Talnono.G5.cmd3.total_mac)
                            SetCMD053(strMac);
                        else
                        {
                            // After the MAC filter steps come band, IP mode, addresses; if none
                            // differs, 05:4 ends the chain.
                            if (((byte)FreqBandCB.SelectedIndex != Talnono.G5.cmd5.wifi_band) && (Talnono.G5.cmd5.wifi_band < 2))
                                SetCMD055();
                            else if (((ipModeCB.SelectedIndex != Talnono.G5.cmda.ip_assignment) && WiGv.bSc2IpMachine))
                                SetCMD05A();
                            else if ((ipModeCB.SelectedIndex == 0) && WiGv.bSc2IpMachine)
                                SetCMD05B();
                            else
                                SetCMD054();
                        }
                    }));
                }
                else if (string.Compare("Talnono_SetCMD:05:2:SCS", 0, m.cmd, 0, 23) == 0)
                {
                    OutDebugLog(m.cmd);
                    string strMac = "";
                    if (macArray != null)
                        strMac = StrArr2Str(macArray).Replace(":", "");
                    bSetWiFi = 0x01;
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        // After the password succeeds, the SSID is checked next, then the same
                        // steps as after 05:1.
                        if ((SSIDText.Text != Talnono.G5.cmd1.ssid) || (SSIDHiddenBox.IsChecked != Convert.ToBoolean(Talnono.G5.cmd1.hidden)))
                            SetCMD051();
                        else if ((byte)PolicyCB.SelectedIndex != Talnono.G5.cmd3.filter)
                            SetCMD053(strMac);
                        else if (strMac != Talnono.G5.cmd3.total_mac)
                            SetCMD053(strMac);
                        else
                        {
                            if (((byte)FreqBandCB.SelectedIndex != Talnono.G5.cmd5.wifi_band) && (Talnono.G5.cmd5.wifi_band < 2))
                                SetCMD055();
                            else if (((ipModeCB.SelectedIndex != Talnono.G5.cmda.ip_assignment) && WiGv.bSc2IpMachine))
                                SetCMD05A();
                            else if ((ipModeCB.SelectedIndex == 0) && WiGv.bSc2IpMachine)
                                SetCMD05B();
                            else
                                SetCMD054();
                        }
                    }));
                }
                else if (string.Compare("Talnono_SetCMD:05:3:SCS", 0, m.cmd, 0, 23) == 0)
                {
                    OutDebugLog(m.cmd);
                    // OR keeps any bit already set; the remaining steps start at the band.
                    bSetWiFi |= 0x01;
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        if (((byte)FreqBandCB.SelectedIndex != Talnono.G5.cmd5.wifi_band) && (Talnono.G5.cmd5.wifi_band < 2))
                            SetCMD055();
                        else if (((ipModeCB.SelectedIndex != Talnono.G5.cmda.ip_assignment) && WiGv.bSc2IpMachine))
                            SetCMD05A();
                        else if ((ipModeCB.SelectedIndex == 0) && WiGv.bSc2IpMachine)
                            SetCMD05B();
                        else
                            SetCMD054();
                    }));
                }
                else if (string.Compare("Talnono_SetCMD:05:5:SCS", 0, m.cmd, 0, 23) == 0)
                {
                    OutDebugLog(m.cmd);
                    bSetWiFi |= 0x01;
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        // After the band only the IP steps are left, each needing bSc2IpMachine.
                        if (((ipModeCB.SelectedIndex != Talnono.G5.cmda.ip_assignment) && WiGv.bSc2IpMachine))
                            SetCMD05A();
                        else if ((ipModeCB.SelectedIndex == 0) && WiGv.bSc2IpMachine)
                            SetCMD05B();
                        else
                            SetCMD054();
                    }));
                }
                else if (string.Compare("Talnono_SetCMD:05:4:SCS", 0, m.cmd, 0, 23) == 0)
                {
                    OutDebugLog(m.cmd);
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        // End of the chain: wiPr is placed at column 4, span 11, shown with mode
                        // 2; SetCMD0330 is sent only if an IP step succeeded.
                        Grid.SetColumn(wiPr, 4);
                        Grid.SetColumnSpan(wiPr, 11);
                        wiPr.InitializeScale(WiGv, 2);
                        if ((bSetWiFi & 0x02) == 0x02)
                            SetCMD0330();
                        bSetWiFi = 0;
                    }));
                }
                else if (string.Compare("Talnono_SetCMD:05:A:SCS", 0, m.cmd, 0, 23) == 0)
                {
                    OutDebugLog(m.cmd);
                    // Marks that an IP step succeeded, which makes the chain end with SetCMD0330.
                    bSetWiFi |= 0x02;
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        // Caches the new mode locally, so the next comparison against the combo
                        // box sees it as current without another GetCMD reply.
                        Talnono.G5.cmda.ip_assignment = Convert.ToByte(ipModeCB.SelectedIndex);
                        // Mode 0 still needs its addresses sent; SetCMD05B itself ends the chain
                        // if they are unchanged.
                        if (Talnono.G5.cmda.ip_assignment == 0)
                            SetCMD05B();
                        else
                        {
                            // Bit 0x01 means wireless steps also ran, so 05:4 comes first and its
                            // reply sends the reboot; otherwise the reboot is sent right away.
                            if ((bSetWiFi & 0x01) == 0x01)
                                SetCMD054();
                            else
                            {
                                Grid.SetColumn(wiPr, 4);
                                Grid.SetColumnSpan(wiPr, 11);
                                wiPr.InitializeScale(WiGv, 2);
                                SetCMD0330();
                                bSetWiFi = 0;
                            }
                        }
                    }));
                }
                else if (string.Compare("Talnono_SetCMD:05:B:SCS", 0, m.cmd, 0, 23) == 0)
                {
                    OutDebugLog(m.cmd);
                    bSetWiFi |= 0x02;
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        // Caches the addresses from the boxes so SetCMD05B compares later edits
                        // against what was just sent.
                        Talnono.G5.cmdb.ip = IpAddr.TbxIP1.Text + "." + IpAddr.TbxIP2.Text + "." + IpAddr.TbxIP3.Text + "." + IpAddr.TbxIP4.Text;
                        Talnono.G5.cmdb.gw = GwIP.TbxIP1.Text + "." + GwIP.TbxIP2.Text + "." + GwIP.TbxIP3.Text + "." + GwIP.TbxIP4.Text;
                        Talnono.G5.cmdb.mask = MaskIP.TbxIP1.Text + "." + MaskIP.TbxIP2.Text + "." + MaskIP.TbxIP3.Text + "." + MaskIP.TbxIP4.Text;
                        Talnono.G5.cmdb.dns1 = DnsIP1.TbxIP1.Text + "." + DnsIP1.TbxIP2.Text + "." + DnsIP1.TbxIP3.Text + "." + DnsIP1.TbxIP4.Text;
                        Talnono.G5.cmdb.dns2 = DnsIP2.TbxIP1.Text + "." + DnsIP2.TbxIP2.Text + "." + DnsIP2.TbxIP3.Text + "." + DnsIP2.TbxIP4.Text;
                        // Same ending choice as after 05:A: 05:4 first when a wireless step also
                        // ran, otherwise the reboot at once.
                        if ((bSetWiFi & 0x01) == 0x01)
                            SetCMD054();
                        else
                        {
                            Grid.SetColumn(wiPr, 4);
                            Grid.SetColumnSpan(wiPr, 11);
                            wiPr.InitializeScale(WiGv, 2);
                            SetCMD0330();
                            bSetWiFi = 0;
                        }
                    }));
                }
            }
        }

        //PUBLIC Function for UI
        public void UiUpdate(PrilaVia.UI.Var obj)
        {
            rcdict = new ResourceDictionary();
            // "US" selects the English dictionary; any other value, including null, selects the
            // Japanese one.
            if (string.Compare(obj.language, "US") == 0)
                rcdict.Source = new Uri("/UiWiFi;component/Lan/En.xaml", UriKind.Relative);
            else
                rcdict.Source = new Uri("/UiWiFi;component/Lan/Jp.xaml", UriKind.Relative);
            // The dictionary is merged into this control's resources so XAML lookups and the
            // rcdict[...] lookups below use the chosen language.
            this.Resources.MergedDictionaries.Add(rcdict);

            if (obj.app.dpiY > 1.0)
                this.BorderThickness = new System.Windows.Thickness(0, 0, 0, 0);

            // Proportional sizing, e.g. width 1112 gives 1112*63/278 = 252 and height 1000 gives
            // 155.
            MacListView.Width = (obj.app.width * 63) / 278;
            MacListView.Height = (obj.app.height * 155) / 1000;

            // The items are rebuilt in the new language; the index is saved first and restored,
            // and on the first call nSel stays -1 so no selection is set.
            int nSel = -1;
            if (PolicyCB.Items.Count != 0)
            {
                nSel = PolicyCB.SelectedIndex;
                PolicyCB.Items.Clear();
                PolicyCB.Items.Refresh();
            }
            PolicyCB.Items.Add(rcdict["PolicyItem0"].ToString());
            PolicyCB.Items.Add(rcdict["PolicyItem1"].ToString());
            if (nSel >= 0)
                PolicyCB.SelectedIndex = nSel;
            nSel = -1;
            if (ipModeCB.Items.Count != 0)
            {
                nSel = ipModeCB.SelectedIndex;
                ipModeCB.Items.Clear();
                ipModeCB.Items.Refresh();
            }
            ipModeCB.Items.Add(rcdict["ipModeItem0"].ToString());
            ipModeCB.Items.Add(rcdict["ipModeItem1"].ToString());
            if (nSel >= 0)
                ipModeCB.SelectedIndex = nSel;
            if (!string.IsNullOrEmpty(obj.mac))
            {
                // Stores the MAC as bare hex, e.g. "AA-BB-CC-DD-EE-FF" becomes "AABBCCDDEEFF"; obj
                // becomes WiGv below, so other methods read this form and add colons themselves.
                obj.mac = (obj.mac.Replace(":", "")).Replace("-", "");
                MacText.Text = obj.mac.Insert(2, ":").Insert(5, ":").Insert(8, ":").Insert(11, ":").Insert(14, ":");
            }
            nSel = -1;
            if (FreqBandCB.Items.Count != 0)
            {
                nSel = FreqBandCB.SelectedIndex;
                FreqBandCB.Items.Clear();
                FreqBandCB.Items.Refresh();
            }
            FreqBandCB.Items.Add(rcdict["FreqBandItem0"].ToString());
            FreqBandCB.Items.Add(rcdict["FreqBandItem1"].ToString());
            if (nSel >= 0)
                FreqBandCB.SelectedIndex = nSel;
            // Six width tiers: above 1200 gives 18, then 17, 16, 15, 14, and 800 or less gives 13;
            // the list is always one point smaller and MacText two larger, e.g. width 1024 gives
            // 16, 15 and 18.
            if (obj.app.width > 1200)
            {
                SSIDText.FontSize = 18;
                SSIDPWDText.FontSize = 18;
                SSIDPWDText1.FontSize = 18;
                SsidLab.FontSize = 18;
                Pwd1Lab.FontSize = 18;
                Pwd2Lab.FontSize = 18;
                MacFtLab.FontSize = 18;
                MacAddLab.FontSize = 18;
                MacLstLab.FontSize = 18;
                FrqBandLab.FontSize = 18;
                ipModeLab.FontSize = 18;
                ipAddrLab.FontSize = 18;
                GwIPLab.FontSize = 18;
                MaskIPLab.FontSize = 18;
                DnsIP1Lab.FontSize = 18;
                DnsIP2Lab.FontSize = 18;
                PolicyCB.FontSize = 18;
                FreqBandCB.FontSize = 18;
                ipModeCB.FontSize = 18;
                MacListView.FontSize = 17;
                MacText.FontSize = 20;
            }
            else if ((obj.app.width <= 1200) && (obj.app.width > 1100))
            {
                SSIDText.FontSize = 17;
                SSIDPWDText.FontSize = 17;
                SSIDPWDText1.FontSize = 17;
                SsidLab.FontSize = 17;
                Pwd1Lab.FontSize = 17;
                Pwd2Lab.FontSize = 17;
                MacFtLab.FontSize = 17;
                MacAddLab.FontSize = 17;
                MacLstLab.FontSize = 17;
                FrqBandLab.FontSize = 17;
                ipModeLab.FontSize = 17;
                ipAddrLab.FontSize = 17;
                GwIPLab.FontSize = 17;
                MaskIPLab.FontSize = 17;
                DnsIP1Lab.FontSize = 17;
                DnsIP2Lab.FontSize = 17;
                PolicyCB.FontSize = 17;
                FreqBandCB.FontSize = 17;
                ipModeCB.FontSize = 17;
                MacListView.FontSize = 16;
                MacText.FontSize = 19;
            }
            else if ((obj.app.width <= 1100) && (obj.app.width > 1000))
            {
                SSIDText.FontSize = 16;
                SSIDPWDText.FontSize = 16;
                SSIDPWDText1.FontSize = 16;
                SsidLab.FontSize = 16;
                Pwd1Lab.FontSize = 16;
                Pwd2Lab.FontSize = 16;
                MacFtLab.FontSize = 16;
                MacAddLab.FontSize = 16;
                MacLstLab.FontSize = 16;
                FrqBandLab.FontSize = 16;
                ipModeLab.FontSize = 16;
                ipAddrLab.FontSize = 16;
                GwIPLab.FontSize = 16;
                MaskIPLab.FontSize = 16;
                DnsIP1Lab.FontSize = 16;
                DnsIP2Lab.FontSize = 16;
                PolicyCB.FontSize = 16;
                FreqBandCB.FontSize = 16;
                ipModeCB.FontSize = 16;
                MacListView.FontSize = 15;
                MacText.FontSize = 18;
            }
            else if ((obj.app.width <= 1000) && (obj.app.width > 900))
            {
                SSIDText.FontSize = 15;
                SSIDPWDText.FontSize = 15;
                SSIDPWDText1.FontSize = 15;
                SsidLab.FontSize = 15;
                Pwd1Lab.FontSize = 15;
                Pwd2Lab.FontSize = 15;
                MacFtLab.FontSize = 15;
                MacAddLab.FontSize = 15;
                MacLstLab.FontSize = 15;
                FrqBandLab.FontSize = 15;
                ipModeLab.FontSize = 15;
                ipAddrLab.FontSize = 15;
                GwIPLab.FontSize = 15;
                MaskIPLab.FontSize = 15;
                DnsIP1Lab.FontSize = 15;
                DnsIP2Lab.FontSize = 15;
                PolicyCB.FontSize = 15;
                FreqBandCB.FontSize = 15;
                ipModeCB.FontSize = 15;
                MacListView.FontSize = 14;
                MacText.FontSize = 17;
            }
            else if ((obj.app.width <= 900) && (obj.app.width > 800))
            {
                SSIDText.FontSize = 14;
                SSIDPWDText.FontSize = 14;
                SSIDPWDText1.FontSize = 14;
                SsidLab.FontSize = 14;
                Pwd1Lab.FontSize = 14;
                Pwd2Lab.FontSize = 14;
                MacFtLab.FontSize = 14;
                MacAddLab.FontSize = 14;
                MacLstLab.FontSize = 14;
                FrqBandLab.FontSize = 14;
                ipModeLab.FontSize = 14;
                ipAddrLab.FontSize = 14;
                GwIPLab.FontSize = 14;
                MaskIPLab.FontSize = 14;
                DnsIP1Lab.FontSize = 14;
                DnsIP2Lab.FontSize = 14;
                PolicyCB.FontSize = 14;
                FreqBandCB.FontSize = 14;
                ipModeCB.FontSize = 14;
                MacListView.FontSize = 13;
                MacText.FontSize = 16;
            }
            else
            {
                SSIDText.FontSize = 13;
                SSIDPWDText.FontSize = 13;
                SSIDPWDText1.FontSize = 13;
                SsidLab.FontSize = 13;
                Pwd1Lab.FontSize = 13;
                Pwd2Lab.FontSize = 13;
                MacFtLab.FontSize = 13;
                MacAddLab.FontSize = 13;
                MacLstLab.FontSize = 13;
                FrqBandLab.FontSize = 13;
                ipModeLab.FontSize = 13;
                ipAddrLab.FontSize = 13;
                GwIPLab.FontSize = 13;
                MaskIPLab.FontSize = 13;
                DnsIP1Lab.FontSize = 13;
                DnsIP2Lab.FontSize = 13;
                PolicyCB.FontSize = 13;
                FreqBandCB.FontSize = 13;
                ipModeCB.FontSize = 13;
                MacListView.FontSize = 12;
                MacText.FontSize = 15;
            }
            // Each address box sizes itself from the same width.
            IpAddr.UiUpdate(obj.app.width);
            GwIP.UiUpdate(obj.app.width);
            MaskIP.UiUpdate(obj.app.width);
            DnsIP1.UiUpdate(obj.app.width);
            DnsIP2.UiUpdate(obj.app.width);
            WiGv = obj;
            // The callback is registered only on the first call. Because the argument is a
            // WiMESSAGE, this resolves to the native CBWifiMSG, not the instance handler of the
            // same name.
            if (cbWiMSG == null)
            {
                cbWiMSG = new WiMESSAGE(CBWifiMSG);
                CBWifiMSG(cbWiMSG);
            }
            {
                // Hidden, unlike Collapsed, keeps the IP section's layout space when it is not
                // shown.
                if (WiGv.bSc2IpMachine)
                {
                    ipModeLab.IsEnabled = true;
                    ipModeCB.IsEnabled = true;
                    ipModeLab.Visibility = System.Windows.Visibility.Visible;
                    ipModeCB.Visibility = System.Windows.Visibility.Visible;
                    ipAddrLab.Visibility = System.Windows.Visibility.Visible;
                    IpAddr.Visibility = System.Windows.Visibility.Visible;
                    GwIPLab.Visibility = System.Windows.Visibility.Visible;
                    GwIP.Visibility = System.Windows.Visibility.Visible;
                    MaskIPLab.Visibility = System.Windows.Visibility.Visible;
                    MaskIP.Visibility = System.Windows.Visibility.Visible;
                    DnsIP1Lab.Visibility = System.Windows.Visibility.Visible;
                    DnsIP1.Visibility = System.Windows.Visibility.Visible;
                    DnsIP2Lab.Visibility = System.Windows.Visibility.Visible;
                    DnsIP2.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    ipModeLab.IsEnabled = false;
                    ipModeCB.IsEnabled = false;
                    ipModeLab.Visibility = System.Windows.Visibility.Hidden;
                    ipModeCB.Visibility = System.Windows.Visibility.Hidden;
                    ipAddrLab.Visibility = System.Windows.Visibility.Hidden;
                    IpAddr.Visibility = System.Windows.Visibility.Hidden;
                    GwIPLab.Visibility = System.Windows.Visibility.Hidden;
                    GwIP.Visibility = System.Windows.Visibility.Hidden;
                    MaskIPLab.Visibility = System.Windows.Visibility.Hidden;
                    MaskIP.Visibility = System.Windows.Visibility.Hidden;
                    DnsIP1Lab.Visibility = System.Windows.Visibility.Hidden;
                    DnsIP1.Visibility = System.Windows.Visibility.Hidden;
                    DnsIP2Lab.Visibility = System.Windows.Visibility.Hidden;
                    DnsIP2.Visibility = System.Windows.Visibility.Hidden;
                }
            }

            // Reapplies the default style after the resources and sizes above have changed.
            this.UpdateDefaultStyle();
        }

        private void MacAddrValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            // Setting e.Handled to true stops the typed text, so only hex digits and colons get
            // through this handler.
            Regex regex = new Regex("[^a-fA-F0-9:]+"); //regex that matches disallowed text
            e.Handled = regex.IsMatch(e.Text);
        }

        private void MacDelClick(object sender, RoutedEventArgs e)
        {
            if (macArray == null)
                return;
            // The clicked element's DataContext is the MacItem of its row; its list index is also
            // its macArray index because both are filled in the same sorted order.
            var tmp = (sender as FrameworkElement).DataContext;
            int index = MacListView.Items.IndexOf(tmp);
            List<string> list = macArray.ToList<string>();
            // With PolicyCB at index 1, this machine's own MAC (WiGv.mac with colons added) cannot
            // be removed from the list.
            if (!string.IsNullOrEmpty(WiGv.mac) && (string.Compare(WiGv.mac.Insert(2, ":").Insert(5, ":").Insert(8, ":").Insert(11, ":").Insert(14, ":"), list[index]) == 0) && (PolicyCB.SelectedIndex == 1))
                return;
            MacListView.Items.RemoveAt(index);
            MacListView.Items.Refresh();
            list.RemoveAt(index);
            macArray = list.ToArray();
        }

        /// <summary>
        /// Validates the password fields, then sends at most one command; the replies in CBWifiMSG
        /// carry the chain on from there.
        /// </summary>
        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            string strMac = "";
            if (macArray != null)
                strMac = StrArr2Str(macArray).Replace(":", "");
            if (!string.IsNullOrEmpty(strMac))
            {
                // Logs each 12-digit entry of the joined list on its own line.
                for (int i = 0; i < strMac.Length; i += 12)
                    OutDebugLog(strMac.Substring(i, 12));
            }
            // Empty passwords, an empty SSID, or a password shorter than 8 characters all show
            // wiPr with mode 0 at column 7, span 6; mismatched passwords show mode 1 at column 4,
            // span 11.
            if (string.IsNullOrEmpty(SSIDPWDText.Password) || string.IsNullOrEmpty(SSIDPWDText1.Password))
            {
                Grid.SetColumn(wiPr, 7);
                Grid.SetColumnSpan(wiPr, 6);
                wiPr.InitializeScale(WiGv, 0);
            }
            else if (string.IsNullOrEmpty(SSIDText.Text))
            {
                Grid.SetColumn(wiPr, 7);
                Grid.SetColumnSpan(wiPr, 6);
                wiPr.InitializeScale(WiGv, 0);
            }
            else if (SSIDPWDText.Password.Length < 8 || SSIDPWDText1.Password.Length < 8)
            {
                Grid.SetColumn(wiPr, 7);
                Grid.SetColumnSpan(wiPr, 6);
                wiPr.InitializeScale(WiGv, 0);
            }
            else if (string.Compare(SSIDPWDText1.Password, SSIDPWDText.Password) != 0)
            {
                Grid.SetColumn(wiPr, 4);
                Grid.SetColumnSpan(wiPr, 11);
                wiPr.InitializeScale(WiGv, 1);
            }
            else if (SSIDPWDText.Password != Talnono.G5.cmd1.pass)
            {
                mWi.code = Win.MSG_LIVE_TLSETCMD;
                mWi.cmd = "Talnono_SetCMD:05:2:" + SSIDPWDText.Password + "\0";
                SetMSG(mWi);
            }
            else
            {
                // Otherwise the first setting that differs starts the chain at that step. When
                // nothing differs and no IP step applies, nothing is sent and no 05:4 follows,
                // unlike the reply handlers.
                if ((SSIDText.Text != Talnono.G5.cmd1.ssid) || (SSIDHiddenBox.IsChecked != Convert.ToBoolean(Talnono.G5.cmd1.hidden)))
                    SetCMD051();
                else if ((byte)PolicyCB.SelectedIndex != Talnono.G5.cmd3.filter)
                    SetCMD053(strMac);
                else if (strMac != Talnono.G5.cmd3.total_mac)
                    SetCMD053(strMac);
                else if (((byte)FreqBandCB.SelectedIndex != Talnono.G5.cmd5.wifi_band) && (Talnono.G5.cmd5.wifi_band < 2))
                    SetCMD055();
                else if (((ipModeCB.SelectedIndex != Talnono.G5.cmda.ip_assignment) && WiGv.bSc2IpMachine))
                    SetCMD05A();
                else if ((ipModeCB.SelectedIndex == 0) && WiGv.bSc2IpMachine)
                    SetCMD05B();
            }
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            string strHex = null, str = null;
            int nID = -1;
            strHex = MacText.Text.Replace(":", "");
            // Accepts exactly 12 hex digits once colons are removed. The entry is stored with
            // colons in the 17-character form that MacListView shows.
            if (Regex.IsMatch(strHex, @"^[a-fA-F0-9]*$") && (strHex.Length == 12))
            {
                str = strHex.Insert(2, ":").Insert(5, ":").Insert(8, ":").Insert(11, ":").Insert(14, ":");
                if (!string.IsNullOrEmpty(str))
                {
                    {
                        // Duplicates are found by exact, case-sensitive match, so "aa:bb:..." and
                        // "AA:BB:..." count as different entries.
                        if (macArray != null)
                            nID = Array.IndexOf(macArray, str);
                    }
                }
                else
                    nID = 0;
                if (nID < 0)
                {
                    List<string> l = new List<string>();
                    if (macArray != null)
                    {
                        l = macArray.ToList<string>();
                        // Holding more than 31 entries means 32 are already present; wiPr then
                        // shows mode 6 at column 4, span 11 and nothing is added.
                        if (l.Count > 31)
                        {
                            Grid.SetColumn(wiPr, 4);
                            Grid.SetColumnSpan(wiPr, 11);
                            wiPr.InitializeScale(WiGv, 6);
                            return;
                        }
                    }
                    l.Add(str);
                    macArray = l.ToArray();
                    // The array is sorted again and the list rebuilt from it, keeping rows and
                    // array indexes aligned.
                    Array.Sort(macArray);
                    if (MacListView.Items.Count > 0)
                        MacListView.Items.Clear();
                    MacListView.Items.Refresh();
                    foreach (string s in macArray)
                    {
                        if (s.Length == 17)
                            MacListView.Items.Add(new MacItem() { MacAddr = s });
                    }
                }
            }
        }

        private void MacText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(MacText.Text))
                return;
            // Strips a fixed set of punctuation, including "-" and ".", but leaves colons and
            // letters; Add_Click does the final hex and length check.
            MacText.Text = MacText.Text.Replace("`", "").Replace("~", "").Replace("!", "").Replace("@", "").Replace("#", "").Replace(@"$", "").Replace(@"%", "").Replace("^", "").Replace("&", "").Replace("-", "").Replace("*", "").Replace("/", "").Replace(",", "").Replace(".", "").Replace("?", "").Replace("(", "").Replace(")", "").Replace("_", "").Replace(@"+", "").Replace("=", "").Replace("<", "").Replace(">", "");
        }
        private void wiPr_cbDataOut(object sender, EventArgs e)
        {
            var arg = e as WiPageEventArgs;
        }

        private void ipModeCB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Returns early while the list is empty or has no selection, as while UiUpdate clears
            // and refills the items.
            if ((sender as ComboBox).SelectedValue == null)
                return;
            int index = (sender as ComboBox).SelectedIndex;
            if (index == -1)
                return;
            {
                // Index 0 enables the five address boxes and their labels; any other index
                // disables them.
                if (index == 0)
                {
                    ipAddrLab.IsEnabled = true;
                    IpAddr.IsEnabled = true;
                    GwIPLab.IsEnabled = true;
                    GwIP.IsEnabled = true;
                    MaskIPLab.IsEnabled = true;
                    MaskIP.IsEnabled = true;
                    DnsIP1Lab.IsEnabled = true;
                    DnsIP1.IsEnabled = true;
                    DnsIP2Lab.IsEnabled = true;
                    DnsIP2.IsEnabled = true;
                }
                else
                {
                    ipAddrLab.IsEnabled = false;
                    IpAddr.IsEnabled = false;
                    GwIPLab.IsEnabled = false;
                    GwIP.IsEnabled = false;
                    MaskIPLab.IsEnabled = false;
                    MaskIP.IsEnabled = false;
                    DnsIP1Lab.IsEnabled = false;
                    DnsIP1.IsEnabled = false;
                    DnsIP2Lab.IsEnabled = false;
                    DnsIP2.IsEnabled = false;
                }
            }
        }
    }
}
