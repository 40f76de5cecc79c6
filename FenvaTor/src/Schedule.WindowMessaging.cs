/*
 * Makes this schedule popup draggable and keeps it off the taskbar, and exchanges messages with
 * the main window. On load it hooks its own message loop and sends the main window its handle. The
 * main window can then answer with WM_COPYDATA carrying geometry, which WindowProc uses to centre
 * the popup. After each drag the new Left/Top is sent back the same way. ResetSch_DayHour shows
 * text on at most one of the hour/day labels at a time.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Runtime.InteropServices;

namespace FenvaTor
{
    /// <summary>
    /// Interaction logic for Schedule.xaml
    /// </summary>
    public partial class Schedule
    {
        /// <summary>
        /// 提示框Drag动作，给主窗体发送数据
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // DragMove runs only while the left button is held and returns once it is released, so
            // the position read below is where the drag ended.
            base.OnMouseLeftButtonDown(e);
            if (e.LeftButton == MouseButtonState.Pressed)
                this.DragMove();

            NativeMethods.MSGDATASTRUCT oMsgData = new NativeMethods.MSGDATASTRUCT();
            // Builds a colon-separated payload, e.g. Left 120 and Top 80 give
            // "SchPosition:120:80".
            oMsgData.Data = "SchPosition:" + Left.ToString() + ":" + Top.ToString();
            // The +1 counts a terminating character beyond the visible text.
            oMsgData.DataLen = oMsgData.Data.Length + 1;
            short lnDataSize = (short)Marshal.SizeOf(oMsgData);
            // The struct is copied into an unmanaged block so the main window can read it through
            // the pointer passed as wParam.
            IntPtr ptrWnd = Marshal.AllocHGlobal(lnDataSize);
            Marshal.StructureToPtr(oMsgData, ptrWnd, false);
            // SendMessage is synchronous, so the main window processes the payload before this
            // call returns.
            NativeMethods.SendMessage(MainWindow.wndHelper.Handle, MSGSCH_DATA, ptrWnd, IntPtr.Zero);
        }
        /// <summary>
        /// Taskbar不显示图标；
        /// 注册Hook; 给主窗体发送数据
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The handle exists only once the window has been loaded, which is why this setup
            // happens here and not in a constructor.
            wndHelper = new WindowInteropHelper(this);

            uint exStyle = NativeMethods.GetWindowLong(wndHelper.Handle, NativeMethods.GWL_EXSTYLE);
            // XOR with all ones gives the complement of WS_EX_APPWINDOW, so the AND clears just
            // that bit and keeps the other extended styles.
            exStyle &= 0xffffffff ^ (NativeMethods.WS_EX_APPWINDOW);
            NativeMethods.SetWindowLong(wndHelper.Handle, NativeMethods.GWL_EXSTYLE, exStyle);
            uint style = NativeMethods.GetWindowLong(wndHelper.Handle, NativeMethods.GWL_STYLE);
            style |= (NativeMethods.WS_POPUP);
            NativeMethods.SetWindowLong(wndHelper.Handle, NativeMethods.GWL_STYLE, style);

            // From here on, every message to this window also passes through WindowProc.
            HwndSource.FromHwnd(wndHelper.Handle).AddHook(new HwndSourceHook(WindowProc));
            

            NativeMethods.MSGDATASTRUCT oMsgData = new NativeMethods.MSGDATASTRUCT();
            oMsgData.Data = "SchHandleWindow:";
            oMsgData.DataLen = oMsgData.Data.Length + 1;
            short lnDataSize = (short)Marshal.SizeOf(oMsgData);
            IntPtr ptrWnd = Marshal.AllocHGlobal(lnDataSize);
            Marshal.StructureToPtr(oMsgData, ptrWnd, false);
            // Unlike the position message, this one passes this window's handle as lParam so the
            // main window knows where to send WM_COPYDATA replies.
            NativeMethods.SendMessage(MainWindow.wndHelper.Handle, MSGSCH_DATA, ptrWnd, wndHelper.Handle);
        }

        /// <summary>
        /// Acts only on WM_COPYDATA and leaves handled false, so every message still reaches
        /// default processing.
        /// </summary>
        protected internal IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                /**
                 * 处理主窗体的数据 传入值有效时 初始化
                 **/
                case NativeMethods.WM_COPYDATA:
                    PrilaVia.COPYDATASTRUCT sMyData = (PrilaVia.COPYDATASTRUCT)Marshal.PtrToStructure(lParam, typeof(PrilaVia.COPYDATASTRUCT));
                    // An empty payload is ignored and the window stays where it is.
                    if (sMyData.cbData != 0)
                    {
                        string[] sep = { ":" };
                        // RemoveEmptyEntries drops empty pieces, so doubled colons do not shift
                        // the indices read below.
                        string[] strArg = Marshal.PtrToStringUni(sMyData.lpData).Split(sep, StringSplitOptions.RemoveEmptyEntries);
                        // At least five fields are needed, because indices 1 to 4 are read. Index
                        // 0 is not used here.
                        if (strArg.Length > 4)
                        {
                            // Centres a 660x430 area inside the rectangle sent by the main window.
                            // For example, width 1000 and left 100 give (1000 - 660) / 2 = 170, so
                            // Left = 270. Integer division drops the half when the difference is
                            // odd.
                            Left = Convert.ToDouble(strArg[3]) + (Convert.ToInt32(strArg[1]) - 660) / 2;
                            Top = Convert.ToDouble(strArg[4]) + (Convert.ToInt32(strArg[2]) - 430) / 2;
                            // Keeps the repositioned popup above other windows.
                            Topmost = true;
                        }
                    }
                    break;
            }
            return IntPtr.Zero;
        }
        /// <summary>
        /// 设置Sch_DayHour
        /// </summary>
        protected void ResetSch_DayHour(string StrLabel, string StrContent)
        {
            // Clears all 32 labels first, so at most one shows text afterwards. A StrLabel that
            // matches no name below leaves them all empty.
            Sch00H.Content = Sch01H.Content = Sch02H.Content = Sch03H.Content = Sch04H.Content = Sch05H.Content = Sch06H.Content = Sch07H.Content = Sch08H.Content = Sch09H.Content = Sch10H.Content = Sch11H.Content = Sch12H.Content = Sch13H.Content = Sch14H.Content = Sch15H.Content = Sch16H.Content = Sch17H.Content = Sch18H.Content = Sch19H.Content = Sch20H.Content = Sch21H.Content = Sch22H.Content = Sch23H.Content = SchAll.Content = SchSUN.Content = SchMON.Content = SchTUE.Content = SchWED.Content = SchTHU.Content = SchFRI.Content = SchSAT.Content = "";
            // string.Compare is case-sensitive here, so "sch00h" matches nothing.
            if (string.Compare(StrLabel, "Sch00H") == 0) Sch00H.Content = StrContent;
            else if (string.Compare(StrLabel, "Sch01H") == 0) Sch01H.Content = StrContent;
            else if (string.Compare(StrLabel, "Sch02H") == 0) Sch02H.Content = StrContent;
            else if (string.Compare(StrLabel, "Sch03H") == 0) Sch03H.Content = StrContent;
            else if (string.Compare(StrLabel, "Sch04H") == 0) Sch04H.Content = StrContent;
            else if (string.Compare(StrLabel, "Sch05H") == 0) Sch05H.Content = StrContent;
            else if (string.Compare(StrLabel, "Sch06H") == 0) Sch06H.Content = StrContent;
            else if (string.Compare(StrLabel, "Sch07H") == 0) Sch07H.Content = StrContent;
            else if (string.Compare(StrLabel, "Sch08H") == 0) Sch08H.Content = StrContent;
            else if (string.Compare(StrLabel, "Sch09H") == 0) Sch09H.Content = StrContent;
            else if (string.Compare(StrLabel, "Sch10H") == 0) Sch10H.Content = StrContent;
            else if (string.Compare(StrLabel, "Sch11H") == 0) Sch11H.Content = StrContent;
            else if (string.Compare(StrLabel, "Sch12H") == 0) Sch12H.Content = StrContent;
            else if (string.Compare(StrLabel, "Sch13H") == 0) Sch13H.Content = StrContent;
            else if (string.Compare(StrLabel, "Sch14H") == 0) Sch14H.Content = StrContent;
            else if (string.Compare(StrLabel, "Sch15H") == 0) Sch15H.Content = StrContent;
            else if (string.Compare(StrLabel, "Sch16H") == 0) Sch16H.Content = StrContent;
            else if (string.Compare(StrLabel, "Sch17H") == 0) Sch17H.Content = StrContent;
            else if (string.Compare(StrLabel, "Sch18H") == 0) Sch18H.Content = StrContent;
            else if (string.Compare(StrLabel, "Sch19H") == 0) Sch19H.Content = StrContent;
            else if (string.Compare(StrLabel, "Sch20H") == 0) Sch20H.Content = StrContent;
            else if (string.Compare(StrLabel, "Sch21H") == 0) Sch21H.Content = StrContent;
            else if (string.Compare(StrLabel, "Sch22H") == 0) Sch22H.Content = StrContent;
            else if (string.Compare(StrLabel, "Sch23H") == 0) Sch23H.Content = StrContent;
            else if (string.Compare(StrLabel, "SchSUN") == 0) SchSUN.Content = StrContent;
            else if (string.Compare(StrLabel, "SchMON") == 0) SchMON.Content = StrContent;
            else if (string.Compare(StrLabel, "SchTUE") == 0) SchTUE.Content = StrContent;
            else if (string.Compare(StrLabel, "SchWED") == 0) SchWED.Content = StrContent;
            else if (string.Compare(StrLabel, "SchTHU") == 0) SchTHU.Content = StrContent;
            else if (string.Compare(StrLabel, "SchFRI") == 0) SchFRI.Content = StrContent;
            else if (string.Compare(StrLabel, "SchSAT") == 0) SchSAT.Content = StrContent;
            else if (string.Compare(StrLabel, "SchAll") == 0) SchAll.Content = StrContent;
        }
    }
}
