/*
 * Drives a live-view settings panel in WPF: three combo boxes choose frame rate, quality and
 * resolution, and two text boxes (SNTxB, CNTxB) hold Talnono.G1.cmd6.siteNo and camName. Outgoing
 * traffic goes to LiveSDK.dll through SetMSG, always reusing the single LiMSG in mLv. Incoming
 * traffic arrives in CBLiveMSG, which is registered through CbMessage on the first UiUpdate call.
 * Replies are parsed into the static Talnono.G1 values, most UI work is queued onto the
 * Dispatcher, and page changes are reported to the host by raising cbDataOut with a PAGE_INFO.
 * Confirm_Click and the LIVE_SET reply form a two-step exchange: new names are sent first, and the
 * frame/quality/resolution settings follow only after the names are acknowledged.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Automation.Peers;
using PrilaVia;
using System.Globalization;



namespace UiLive
{
    public partial class Main : UserControl
    {
        /// <summary>
        /// Kept so it can be taken out of MergedDictionaries before its Source is swapped, so only
        /// one language dictionary is ever merged.
        /// </summary>
        protected internal ResourceDictionary rcdict = null;
        /// <summary>
        /// The UI.Var from the last UiUpdate or GvUpdate call; CBLiveMSG reads its window handle,
        /// size, DPI and position when it moves the window or builds resize commands.
        /// </summary>
        protected internal UI.Var LiGv = new UI.Var();
        /// <summary>
        /// One message object is shared by every outgoing SetMSG; code and cmd are overwritten
        /// before each send, so a field not reset keeps its previous value.
        /// </summary>
        protected internal LiMSG mLv = new LiMSG();
        
        /// <summary>
        /// Written when a snapshot reply is parsed and read later, when MSG_LIVE2EVO arrives, as
        /// the data of the CONF_IMAGE_PAGE request.
        /// </summary>
        protected internal string strSnapDate;
        /// <summary>
        /// Holds the delegate handed to native code so the garbage collector cannot reclaim it
        /// while the function pointer is in use; it being non-null also marks that the callback has
        /// been registered.
        /// </summary>
        protected internal LiMESSAGE cbLiMSG = null;

        /// <summary>
        /// StdCall signature of the native callback; native code delivers every message to
        /// CBLiveMSG through it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        protected internal delegate void LiMESSAGE(LiMSG m);

        /// <summary>
        /// Registers the callback that receives native messages.
        /// </summary>
        [DllImport("LiveSDK.dll", EntryPoint = "CbMessage")]
        protected internal static extern void CbMessage([MarshalAs(UnmanagedType.FunctionPtr)] LiMESSAGE cbLiMSG);

        /// <summary>
        /// Sends one LiMSG (a numeric code plus a cmd string) to the native side.
        /// </summary>
        [DllImport("LiveSDK.dll", EntryPoint = "SetMSG", CharSet = CharSet.Unicode)]
        protected internal static extern void SetMSG(LiMSG m);
      
        /// <summary>
        /// Invoked directly without a null check, so a handler must be attached before any
        /// page-change path runs.
        /// </summary>
        public event EventHandler cbDataOut;

        /// <summary>
        /// Writes a prefixed line to an attached debugger's output; without a debugger nothing is
        /// shown.
        /// </summary>
        protected internal static void OutDBU(string str)
        {
            Debugger.Log(0, null, "####[UiLive] " + str + "\r\n");
        }


        /// <summary>
        /// Sets fixed 26-pixel heights until UiUpdate rescales the controls, subscribes to m1Pmt's
        /// results and fills the three combo boxes.
        /// </summary>
        public Main()
        {
            InitializeComponent();
            m1Pmt.cbDataOut += ReceviedPmtPage;

            FrameRateCB.Height = QualityCB.Height = ResolutionCB.Height = 26;
            SNTxB.Height = CNTxB.Height = 26;

            // The selected index, not the label, is stored in cmd1.frameRate and sent: "01 fps" is
            // 0 and "10 fps" is 6, so indexes don't match fps values past the sixth item.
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

            // Quality is sent as its index 0–5, so "3M" is 3.
            QualityCB.Items.Add("0.7M");
            QualityCB.Items.Add("1.0M");
            QualityCB.Items.Add("1.5M");
            QualityCB.Items.Add("3M");
            QualityCB.Items.Add("4M");
            QualityCB.Items.Add("6M");

            // Resolution is stored as SelectedIndex + 1, so D1 is 1, 720P is 2 and 1080P is 3;
            // Cancel_Click and the reply handler subtract 1 again.
            ResolutionCB.Items.Add("D1");
            ResolutionCB.Items.Add("720P");
            ResolutionCB.Items.Add("1080P");

        }


        /// <summary>
        /// Makes the m1Pmt child visible; its result comes back through ReceviedPmtPage.
        /// </summary>
        public void ShowPmt()
        {
            m1Pmt.Visibility = Visibility.Visible;
        }


        /// <summary>
        /// Applies a new UI.Var: swaps the language dictionary if needed, scales the controls to
        /// the app size, passes the values on to m1Pmt and stores them in LiGv. It then either
        /// registers the native callback (first call) or asks native code to resize.
        /// </summary>
        public void UiUpdate(UI.Var obj)
        {
                // Compared against the previous LiGv, because LiGv is only replaced further down.
                if (String.Compare(obj.language, LiGv.language) != 0)
                {
                    // The first call creates the dictionary; later calls remove it first so that
                    // re-adding it with the new Source takes effect. "US" selects En.xaml and any
                    // other value selects Jp.xaml.
                    if (rcdict == null) rcdict = new ResourceDictionary();
                    else this.Resources.MergedDictionaries.Remove(rcdict);

                    if (String.Compare(obj.language, "US") == 0) rcdict.Source = new Uri(@"/UiLive;component/Lan/En.xaml", UriKind.Relative);
                    else rcdict.Source = new Uri(@"/UiLive;component/Lan/Jp.xaml", UriKind.Relative);

                    this.Resources.MergedDictionaries.Add(rcdict);
                    UpdateDefaultStyle();
                }

                // Each combo box gets 24/283 of the app width; for example, a width of 1132 gives
                // 96.
                FrameRateCB.Width = obj.app.width * 24d / 283d;
                QualityCB.Width = obj.app.width * 24d / 283d;
                ResolutionCB.Width = obj.app.width * 24d / 283d;

                // Combo boxes take 2.8% of the app height and text boxes 3%; a height of 1000
                // gives 28 and 30.
                FrameRateCB.Height = QualityCB.Height = ResolutionCB.Height = obj.app.height * 28 / 1000d;
                SNTxB.Height = CNTxB.Height = obj.app.height * 3 / 100d;

                if (obj.app.dpiY > 1d) BorderThickness = new Thickness(0, 0, 0, 0);

                // Font size by app width: above 1200 it is 18, in (1100,1200] it is 17, in
                // (1000,1100] it is 16, and at 1000 or below it is 14. CBLiveMSG uses the same
                // bands for its y offsets.
                if (obj.app.width > 1200d)
                {
                    FrLab.FontSize = 18;
                    FrameRateCB.FontSize = 18;
                    QlLab.FontSize = 18;
                    QualityCB.FontSize = 18;
                    RlLab.FontSize = 18;
                    ResolutionCB.FontSize = 18;
                    SNLab.FontSize = 18;
                    SNTxB.FontSize = 18;
                    CNLab.FontSize = 18;
                    CNTxB.FontSize = 18;
                }
                else if (obj.app.width <= 1200d && obj.app.width > 1100d)
                {
                    FrLab.FontSize = 17;
                    FrameRateCB.FontSize = 17;
                    QlLab.FontSize = 17;
                    QualityCB.FontSize = 17;
                    RlLab.FontSize = 17;
                    ResolutionCB.FontSize = 17;
                    SNLab.FontSize = 17;
                    SNTxB.FontSize = 17;
                    CNLab.FontSize = 17;
                    CNTxB.FontSize = 17;
                }
                else if (obj.app.width <= 1100d && obj.app.width > 1000d)
                {
                    FrLab.FontSize = 16;
                    FrameRateCB.FontSize = 16;
                    QlLab.FontSize = 16;
                    QualityCB.FontSize = 16;
                    RlLab.FontSize = 16;
                    ResolutionCB.FontSize = 16;
                    SNLab.FontSize = 16;
                    SNTxB.FontSize = 16;
                    CNLab.FontSize = 16;
                    CNTxB.FontSize = 16;
                }
                else if (obj.app.width <= 1000d)
                {
                    FrLab.FontSize = 14;
                    FrameRateCB.FontSize = 14;
                    QlLab.FontSize = 14;
                    QualityCB.FontSize = 14;
                    RlLab.FontSize = 14;
                    ResolutionCB.FontSize = 14;
                    SNLab.FontSize = 14;
                    SNTxB.FontSize = 14;
                    CNLab.FontSize = 14;
                    CNTxB.FontSize = 14;
                }

                m1Pmt.ParameterInit(obj);


                LiGv = obj;

                // The first call only registers the callback and sends no resize.
                if (cbLiMSG == null)
                {
                    cbLiMSG = new LiMESSAGE(CBLiveMSG);                    

                    CbMessage(cbLiMSG);
                }                
                else
                {
                    // The cmd is "w,h,x,y" in device pixels: w = width·dpiX − 2 and h =
                    // (height·dpiY − 42)·73/92, each rounded by Convert.ToInt32. For example,
                    // width 1000, height 800, DPI 1 and position 10,20 give "998,601,10,20".
                    mLv.code = (UInt32)Live.MSG.LIVE_RESIZE;
                    mLv.cmd = (Convert.ToInt32(obj.app.width * obj.app.dpiX) - 2).ToString() + "," +
                              (Convert.ToInt32((obj.app.height * obj.app.dpiY - 42) * 73 / 92)).ToString() + "," +
                              (Convert.ToInt32(obj.app.Px)).ToString() + "," + (Convert.ToInt32(obj.app.Py)).ToString();
                    OutDBU("        MSG_LIVE_RESIZE ...   " + mLv.cmd);
                    SetMSG(mLv);
                }


                OutDBU("dpiX: " + obj.app.dpiX.ToString() + ", dpiY: " + obj.app.dpiY.ToString());
        }


        /// <summary>
        /// Replaces LiGv without touching layout or sending anything; later resize commands and
        /// window moves use these values.
        /// </summary>
        public void GvUpdate(UI.Var obj)
        {
            LiGv = obj;
        }

        
        /// <summary>
        /// Requests the snapshot; the reply comes back through CBLiveMSG's LIVE_GET branch. The
        /// trailing \0 is part of the sent string.
        /// </summary>
        private void SnapShot_Click(object sender, RoutedEventArgs e)
        {
            mLv.code = (UInt32)Talnono.CMD.LIVE_GET;
            mLv.cmd = "Talnono_GetCMD:01:5:live\0";
            SetMSG(mLv);
        }


        /// <summary>
        /// Frame rate and quality must be selected; resolution is not checked, and with nothing
        /// selected it would be sent as 0.
        /// </summary>
        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            if (FrameRateCB.SelectedIndex < 0) return;
            if (QualityCB.SelectedIndex < 0) return;

            UpdateDefaultStyle();

            OutDBU("SNTxB: " + SNTxB.Text + ", CNTxB: " + CNTxB.Text);
            // If either box is empty, both are reset to the stored cmd6 values and nothing is
            // sent, even when the combo boxes changed.
            if (String.IsNullOrEmpty(SNTxB.Text))
            {
                SNTxB.Text = Talnono.G1.cmd6.siteNo;
                SNTxB.UpdateDefaultStyle();
                CNTxB.Text = Talnono.G1.cmd6.camName;
                CNTxB.UpdateDefaultStyle();
                UpdateDefaultStyle();
            }
            else if (String.IsNullOrEmpty(CNTxB.Text))
            {
                SNTxB.Text = Talnono.G1.cmd6.siteNo;
                SNTxB.UpdateDefaultStyle();
                CNTxB.Text = Talnono.G1.cmd6.camName;
                CNTxB.UpdateDefaultStyle();
                UpdateDefaultStyle();
            }
            else
            {
                // rein becomes 1 if either box holds any character outside 0-9, A-Z and a-z.
                byte rein = 0; // Check 數字 字母

                string input = SNTxB.Text;
                char[] arr = input.ToCharArray();
                StringBuilder sb = new StringBuilder(new string(arr));
                for (int i = sb.Length - 1; i >= 0; i--)
                {
                    if ((arr[i] < '0' || arr[i] > '9') && (arr[i] < 'A' || arr[i] > 'Z') && (arr[i] < 'a' || arr[i] > 'z'))
                    {
                        rein = 1;
                        break;
                    }
                }

                input = CNTxB.Text;
                arr = input.ToCharArray();
                sb = new StringBuilder(new string(arr));
                for (int i = sb.Length - 1; i >= 0; i--)
                {
                    if ((arr[i] < '0' || arr[i] > '9') && (arr[i] < 'A' || arr[i] > 'Z') && (arr[i] < 'a' || arr[i] > 'z'))
                    {
                        rein = 1;
                        break;
                    }
                }

                // With invalid characters, the names are reverted to cmd6, but changed
                // frame/quality/resolution values are still sent. For example, "10 fps", 1080P and
                // "3M" give "Talnono_SetCMD:01:1:6:3:3".
                if (rein == 1)
                {
                    SNTxB.Text = Talnono.G1.cmd6.siteNo;
                    SNTxB.UpdateDefaultStyle();
                    CNTxB.Text = Talnono.G1.cmd6.camName;
                    CNTxB.UpdateDefaultStyle();
                    UpdateDefaultStyle();

                    if (Talnono.G1.cmd1.frameRate != Convert.ToByte(FrameRateCB.SelectedIndex) ||
                        Talnono.G1.cmd1.quality != Convert.ToByte(QualityCB.SelectedIndex) ||
                        Talnono.G1.cmd1.resolution != Convert.ToByte(ResolutionCB.SelectedIndex + 1))
                    {
                        // G1 is updated before the send, so if SetMSG throws the stored values
                        // already hold the new selection and the error is only logged.
                        Talnono.G1.cmd1.frameRate = Convert.ToByte(FrameRateCB.SelectedIndex);
                        Talnono.G1.cmd1.resolution = Convert.ToByte(ResolutionCB.SelectedIndex + 1);
                        Talnono.G1.cmd1.quality = Convert.ToByte(QualityCB.SelectedIndex);

                        try
                        {
                            mLv.code = (UInt32)Talnono.CMD.LIVE_SET;

                            mLv.cmd = String.Format("Talnono_SetCMD:01:1:{0}:{1}:{2}\0",
                                                    Talnono.G1.cmd1.frameRate,
                                                    Talnono.G1.cmd1.resolution,
                                                    Talnono.G1.cmd1.quality);

                            SetMSG(mLv);
                        }
                        catch (Exception er)
                        {
                            OutDBU("MSG_C2C_SET011 error => " + er.ToString());
                        }

                    }
                }
                else
                {
                    // When the names changed, only the names are sent (command 01:3). Any combo
                    // change waits until the "01:3:SCS" reply, where CBLiveMSG sends it or sends
                    // 01:1:END.
                    if (!String.Equals(SNTxB.Text, Talnono.G1.cmd6.siteNo) || !String.Equals(CNTxB.Text, Talnono.G1.cmd6.camName))
                    {
                        if (String.IsNullOrEmpty(SNTxB.Text)) return;
                        if (String.IsNullOrEmpty(CNTxB.Text)) return;

                        Talnono.G1.cmd6.siteNo = Talnono.RemoveNonAlphanumeric(SNTxB.Text);
                        Talnono.G1.cmd6.camName = Talnono.RemoveNonAlphanumeric(CNTxB.Text);

                        try
                        {
                            mLv.code = (UInt32)Talnono.CMD.LIVE_SET;
                            mLv.cmd = String.Format("Talnono_SetCMD:01:3:{0}:{1}\0",
                                                    Talnono.G1.cmd6.siteNo,
                                                    Talnono.G1.cmd6.camName);
                            SetMSG(mLv);
                        }
                        catch (Exception er)
                        {
                            OutDBU("MSG_C2C_SET013 error => " + er.ToString());
                        }

                    }
                    else
                    {
                        // With the names unchanged, settings are sent only if at least one of the
                        // three values differs from G1.
                        if (Talnono.G1.cmd1.frameRate != Convert.ToByte(FrameRateCB.SelectedIndex) ||
                            Talnono.G1.cmd1.quality != Convert.ToByte(QualityCB.SelectedIndex) ||
                            Talnono.G1.cmd1.resolution != Convert.ToByte(ResolutionCB.SelectedIndex + 1))
                        {
                            Talnono.G1.cmd1.frameRate = Convert.ToByte(FrameRateCB.SelectedIndex);
                            Talnono.G1.cmd1.resolution = Convert.ToByte(ResolutionCB.SelectedIndex + 1);
                            Talnono.G1.cmd1.quality = Convert.ToByte(QualityCB.SelectedIndex);

                            try
                            {
                                mLv.code = (UInt32)Talnono.CMD.LIVE_SET;
                                mLv.cmd = String.Format("Talnono_SetCMD:01:1:{0}:{1}:{2}\0",
                                                        Talnono.G1.cmd1.frameRate,
                                                        Talnono.G1.cmd1.resolution,
                                                        Talnono.G1.cmd1.quality);
                                SetMSG(mLv);
                            }
                            catch (Exception er)
                            {
                                OutDBU("MSG_C2C_SET011 error => " + er.ToString());
                            }

                        }
                    }
                }
            }
        }


        /// <summary>
        /// Throws away the edits by reloading every control from Talnono.G1; resolution subtracts
        /// the +1 used when storing.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            FrameRateCB.SelectedIndex = Talnono.G1.cmd1.frameRate;
            QualityCB.SelectedIndex = Talnono.G1.cmd1.quality;
            ResolutionCB.SelectedIndex = Talnono.G1.cmd1.resolution - 1;

            SNTxB.Text = Talnono.G1.cmd6.siteNo;
            CNTxB.Text = Talnono.G1.cmd6.camName;
            UpdateDefaultStyle();
        }


        /// <summary>
        /// Fires before typed text is applied; the TextChanged handlers also filter, and more
        /// strictly, dropping underscore, space and hyphen as well when the change is not at offset
        /// 0.
        /// </summary>
        private void CamNameSiteNumValidationTextBox(object sender, TextCompositionEventArgs e) //利用PreviewTextInput事件對不符合輸入進行驗證
        {
            //正則表示式，只允許輸入A-Z及數字
            Regex regex = new Regex("[^a-zA-Z0-9_\\ \\-]+");
            e.Handled = regex.IsMatch(e.Text);
        }


        /* ====================================================================================================== */
        /* ============================================ Native CLL Function ========================================= */
        /* ====================================================================================================== */
        protected internal void CBLiveMSG(LiMSG m)
        {
            // cmd carries at least "x,y"; the window moves to x and to y minus 40, 38, 36 or 34 by
            // width band, sized width·dpiX by height·dpiY, without repaint. For example, "100,200"
            // at width 1150 moves it to (100,162). This branch is not queued on the Dispatcher.
            if (m.code == (UInt32)Live.MSG.LIVE_RESIZE_OK)
            {
                if (LiGv.app.Hwnd == IntPtr.Zero) return;

                string[] pst = m.cmd.Split(Separate.comma, StringSplitOptions.RemoveEmptyEntries);

                if (pst.Length > 1)
                {
                    if (LiGv.app.width > 1200d) Win.MoveWindow(LiGv.app.Hwnd, Convert.ToInt32(pst[0]), Convert.ToInt32(pst[1]) - 40, (int)(LiGv.app.width * LiGv.app.dpiX), (int)(LiGv.app.height * LiGv.app.dpiY), false);
                    else if (LiGv.app.width <= 1200d && LiGv.app.width > 1100d) Win.MoveWindow(LiGv.app.Hwnd, Convert.ToInt32(pst[0]), Convert.ToInt32(pst[1]) - 38, (int)(LiGv.app.width * LiGv.app.dpiX), (int)(LiGv.app.height * LiGv.app.dpiY), false);
                    else if (LiGv.app.width <= 1100d && LiGv.app.width > 1000d) Win.MoveWindow(LiGv.app.Hwnd, Convert.ToInt32(pst[0]), Convert.ToInt32(pst[1]) - 36, (int)(LiGv.app.width * LiGv.app.dpiX), (int)(LiGv.app.height * LiGv.app.dpiY), false);
                    else if (LiGv.app.width <= 1000d) Win.MoveWindow(LiGv.app.Hwnd, Convert.ToInt32(pst[0]), Convert.ToInt32(pst[1]) - 34, (int)(LiGv.app.width * LiGv.app.dpiX), (int)(LiGv.app.height * LiGv.app.dpiY), false);
                }
            }
            else if (m.code == (UInt32)Live.MSG.LIVE_SET_PGSN)
            {
                // Asks the host, on the UI thread, for MAIN_SET_PAGE combined with MAIN_LIVE_PAGE.
                var uiWork = new Action(() =>
                {
                    PAGE_INFO info = new PAGE_INFO();

                    info.code = PrilaVia.State.MAIN_SET_PAGE;
                    info.code |= PrilaVia.State.MAIN_LIVE_PAGE;

                    cbDataOut(null, new MainPageEventArgs { liInfo = info });
                });
                Dispatcher.BeginInvoke(uiWork);
            }
            else if (m.code == (UInt32)Talnono.CMD.LIVE_GET) //從live點SnapShot後從收到LIVE_GET
            {
                if (String.IsNullOrEmpty(m.cmd)) return;
                // Short replies, or ones with a second Talnono_GetCMD/SetCMD after the first 15
                // characters (two messages run together), are dropped before parsing.
                if (m.cmd.Length < 10) return;
                // A reply mentioning "Talnono" that is shorter than 20 characters is treated as
                // incomplete.
                if (m.cmd.Contains("Talnono") && m.cmd.Length < 20) return;
                if (m.cmd.Length > 23)
                {
                    if (m.cmd.Substring(15).Contains("Talnono_GetCMD")) return;
                    else if (m.cmd.Substring(15).Contains("Talnono_SetCMD")) return;
                }

                // Only replies starting with "Talnono_GetCMD:" are acted on; any other LIVE_GET
                // text is ignored.
                if (String.Compare("Talnono_GetCMD:", 0, m.cmd, 0, 15) == 0)  //回應訊息
                {
                    var uiWork = new Action(() =>
                    {
                        // The high nibble is the group and the low nibble the command; the
                        // branches then read Talnono.G1 rather than m.cmd, so they depend on the
                        // values held there after this call.
                        byte gid = Talnono.GetParam(m.cmd, "", -1);

                        if ((gid & 0xF0) == Talnono.GRP1 && (gid & 0x0F) == Talnono.CMD1)  //FrameRate / Quality / Resolution
                        {
                            FrameRateCB.SelectedIndex = Talnono.G1.cmd1.frameRate;
                            QualityCB.SelectedIndex = Talnono.G1.cmd1.quality;
                            ResolutionCB.SelectedIndex = Talnono.G1.cmd1.resolution - 1;
                        }
                        else if ((gid & 0xF0) == Talnono.GRP1 && (gid & 0x0F) == Talnono.CMD5)  //snapShot
                        {
                            // Only code is replaced; cmd keeps the last string sent. cmd5 after
                            // its first two characters must match yy-MM-dd_HH-mm-ss, or ParseExact
                            // throws inside the dispatched action. Subtracting one second can roll
                            // back into the previous minute, hour or day.
                            mLv.code = (UInt32)Native.MSG.MSG_EVO2LIVE;

                            DateTime d = DateTime.ParseExact(Talnono.G1.cmd5.Substring(2), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture);

                            d = d.AddSeconds(-1);
                            strSnapDate = d.ToString("yy-MM-dd_HH-mm-ss");

                            SetMSG(mLv);
                        }
                        else if ((gid & 0xF0) == Talnono.GRP1 && (gid & 0x0F) == Talnono.CMD6)  //site & cam
                        {
                            // Setting Text raises the TextChanged handlers. The host is told to
                            // show MAIN_USER_PAGE only when neither value contains any of the
                            // listed punctuation; underscore and space are not in the list.
                            SNTxB.Text = Talnono.G1.cmd6.siteNo;
                            SNTxB.UpdateDefaultStyle();
                            CNTxB.Text = Talnono.G1.cmd6.camName;
                            CNTxB.UpdateDefaultStyle();
                            if (SNTxB.Text.Contains("!") || SNTxB.Text.Contains("#") || SNTxB.Text.Contains("$") ||
                                SNTxB.Text.Contains("%") || SNTxB.Text.Contains("^") || SNTxB.Text.Contains("&") ||
                                SNTxB.Text.Contains("*") || SNTxB.Text.Contains("(") || SNTxB.Text.Contains(")") ||
                                SNTxB.Text.Contains("+") || SNTxB.Text.Contains("=") || SNTxB.Text.Contains(".") ||
                                SNTxB.Text.Contains(",") || SNTxB.Text.Contains("?") || SNTxB.Text.Contains(@"\") || 
                                SNTxB.Text.Contains(@"/")|| SNTxB.Text.Contains("-"))
                            {

                            }
                            else
                            {
                                if (CNTxB.Text.Contains("!") || CNTxB.Text.Contains("#") || CNTxB.Text.Contains("$") ||
                                    CNTxB.Text.Contains("%") || CNTxB.Text.Contains("^") || CNTxB.Text.Contains("&") ||
                                    CNTxB.Text.Contains("*") || CNTxB.Text.Contains("(") || CNTxB.Text.Contains(")") ||
                                    CNTxB.Text.Contains("+") || CNTxB.Text.Contains("=") || CNTxB.Text.Contains(".") ||
                                    CNTxB.Text.Contains(",") || CNTxB.Text.Contains("?") || CNTxB.Text.Contains(@"\") ||
                                    CNTxB.Text.Contains(@"/") || CNTxB.Text.Contains("-"))
                                {

                                }
                                else
                                {
                                    PAGE_INFO info = new PAGE_INFO();
                                    info.code = PrilaVia.State.MAIN_USER_PAGE;
                                    info.data = Talnono.G1.cmd6.siteNo + "_" + Talnono.G1.cmd6.camName;

                                    cbDataOut(null, new MainPageEventArgs { liInfo = info });
                                }
                            }
                        }
                    });
                    Dispatcher.BeginInvoke(uiWork);
                }
            }
            else if (m.code == (UInt32)Talnono.CMD.LIVE_SET)
            {
                // Only the acknowledgement of a name change (01:3:SCS) triggers the follow-up;
                // every LIVE_SET reply is logged below.
                if (String.Compare("Talnono_SetCMD:01:3:SCS", 0, m.cmd, 0, 23) == 0)  //回應訊息
                {
                    var uiWork = new Action(() =>
                    {
                        // Second step of Confirm_Click: send the combo settings if they differ
                        // from G1, otherwise send 01:1:END.
                        if ((Talnono.G1.cmd1.frameRate) != Convert.ToByte(FrameRateCB.SelectedIndex) ||
                            (Talnono.G1.cmd1.quality) != Convert.ToByte(QualityCB.SelectedIndex) ||
                            (Talnono.G1.cmd1.resolution) != Convert.ToByte(ResolutionCB.SelectedIndex + 1))
                        {
                            Talnono.G1.cmd1.frameRate = Convert.ToByte(FrameRateCB.SelectedIndex);
                            Talnono.G1.cmd1.resolution = Convert.ToByte(ResolutionCB.SelectedIndex + 1);
                            Talnono.G1.cmd1.quality = Convert.ToByte(QualityCB.SelectedIndex);

                            try
                            {
                                mLv.code = (UInt32)Talnono.CMD.LIVE_SET;
                                mLv.cmd = String.Format("Talnono_SetCMD:01:1:{0}:{1}:{2}\0",
                                                        Talnono.G1.cmd1.frameRate,
                                                        Talnono.G1.cmd1.resolution,
                                                        Talnono.G1.cmd1.quality);
                                SetMSG(mLv);
                            }
                            catch (Exception er)
                            {
                                OutDBU("MSG_C2C_SET011 error => " + er.ToString());
                            }

                        }
                        else
                        {
                            mLv.code = (UInt32)Talnono.CMD.LIVE_SET;
                            mLv.cmd = String.Format("Talnono_SetCMD:01:1:END\0");
                            SetMSG(mLv);
                        }
                        // Clearing first makes the following assignment an insertion at offset 0,
                        // which the TextChanged filter, running only when offset > 0, leaves
                        // untouched.
                        SNTxB.Focus();
                        SNTxB.Text = "";
                        SNTxB.Text = Talnono.G1.cmd6.siteNo;
                        SNTxB.UpdateDefaultStyle();
                        CNTxB.Focus();
                        CNTxB.Text = "";
                        CNTxB.Text = Talnono.G1.cmd6.camName;
                        CNTxB.UpdateDefaultStyle();

                        // Tells the host to show MAIN_USER_PAGE with "siteNo_camName" as data.
                        PAGE_INFO info = new PAGE_INFO();
                        info.code = PrilaVia.State.MAIN_USER_PAGE;
                        info.data = Talnono.G1.cmd6.siteNo + "_" + Talnono.G1.cmd6.camName;

                        cbDataOut(null, new MainPageEventArgs { liInfo = info }); 
                    });
                    Dispatcher.BeginInvoke(uiWork);
                }

                 OutDBU(m.cmd);
            }
            else if (m.code == (UInt32)Native.MSG.MSG_LIVE2EVO) //收到即時截圖回應
            {
                // Pairs with the snapshot branch: the date saved there becomes the data of
                // CONF_IMAGE_PAGE.
                var uiWork = new Action(() =>
                {
                    PAGE_INFO info = new PAGE_INFO();

                    info.code = PrilaVia.State.CONF_IMAGE_PAGE;
                    info.data = strSnapDate;

                    cbDataOut(null, new MainPageEventArgs { liInfo = info });
                });
                Dispatcher.BeginInvoke(uiWork);
            }
            else if (m.code == (UInt32)Native.MSG.MSG_PRESETPOINT)
            {
                // Re-sends LIVE_RESIZE with the same "w,h,x,y" formula as UiUpdate, built from the
                // stored LiGv.
                var uiWork = new Action(() =>
                {
                    mLv.code = (UInt32)Live.MSG.LIVE_RESIZE;
                    mLv.cmd = (Convert.ToInt32(LiGv.app.width * LiGv.app.dpiX) - 2).ToString() + "," +
                              (Convert.ToInt32((LiGv.app.height * LiGv.app.dpiY - 42) * 73 / 92)).ToString() + "," +
                              (Convert.ToInt32(LiGv.app.Px)).ToString() + "," + (Convert.ToInt32(LiGv.app.Py)).ToString();
                    OutDBU("        MSG_LIVE_GETSIZE in...   " + mLv.cmd);
                    SetMSG(mLv);                        
                });
                Dispatcher.BeginInvoke(uiWork);
            }
        }




        /* ====================================================================================================== */
        /* ============================================ Delegate Function =========================================== */
        /* ====================================================================================================== */
        protected internal void ReceviedPmtPage(object sender, EventArgs e)
        {
            // Expects LiPageEventArgs; only cbPmtOkay is handled, by asking the host for RESTART
            // combined with MAIN_PAGE_SHOW.
            LiPageEventArgs ev = e as LiPageEventArgs;

            if (ev.PmtInfo.code == State.cbPmtOkay)
            {
                PAGE_INFO info = new PAGE_INFO();
                info.code = PrilaVia.State.RESTART;
                info.code |= PrilaVia.State.MAIN_PAGE_SHOW;
                info.data = "";

                cbDataOut(null, new MainPageEventArgs { liInfo = info });
            }
        }


        /// <summary>
        /// Only the first change is examined. When text is added after position 0, every
        /// non-alphanumeric character from that offset to the end is removed; text before the
        /// offset, and insertions at 0, are not filtered. For example, typing "-" after "AB" gives
        /// offset 2, "AB-" becomes "AB", and the caret goes to the end.
        /// </summary>
        private void SNTxB_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            OutDBU(tb.Text);

            //利用TextChanged事件對不符合輸入進行驗證
            var changes = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(changes, 0);

            var offset = changes[0].Offset;
            var totalCount = changes[0].AddedLength;

            if ((totalCount > 0) && (offset > 0))
            {
                char[] arr = tb.Text.ToCharArray();
                StringBuilder sb = new StringBuilder(new string(arr));
                for (int i = sb.Length - 1; i >= offset; i--)
                {
                    if ((arr[i] < '0' || arr[i] > '9') && (arr[i] < 'A' || arr[i] > 'Z') && (arr[i] < 'a' || arr[i] > 'z'))
                        sb = sb.Remove(i, 1);
                }
                tb.Text = sb.ToString();

                // The caret goes after the insertion, or to the end when the offset equals the
                // filtered length.
                if (offset != tb.Text.Length) tb.Select(offset + totalCount, 0);
                else tb.Select(tb.Text.Length, 0);
                tb.Focus();
            }

            SNTxB.UpdateDefaultStyle();
            UpdateDefaultStyle();
        }


        /// <summary>
        /// Same filtering and caret handling as SNTxB_TextChanged, applied to CNTxB; it logs the
        /// offset and added length instead of the text.
        /// </summary>
        private void CNTxB_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            

            //利用TextChanged事件對不符合輸入進行驗證
            var changes = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(changes, 0);

            var offset = changes[0].Offset;
            var totalCount = changes[0].AddedLength;

            OutDBU("offset: " + offset.ToString() + ", totalCount: " + totalCount.ToString());
            if ((totalCount > 0) && (offset > 0))
            {
                char[] arr = tb.Text.ToCharArray();
                StringBuilder sb = new StringBuilder(new string(arr));
                for (int i = sb.Length - 1; i >= offset; i--)
                {
                    if ((arr[i] < '0' || arr[i] > '9') && (arr[i] < 'A' || arr[i] > 'Z') && (arr[i] < 'a' || arr[i] > 'z'))
                        sb = sb.Remove(i, 1);
                }
                tb.Text = sb.ToString();

                if (offset != tb.Text.Length) tb.Select(offset + totalCount, 0);
                else tb.Select(tb.Text.Length, 0);
                tb.Focus();
            }

            CNTxB.UpdateDefaultStyle();
            UpdateDefaultStyle();
        }


    }

}
