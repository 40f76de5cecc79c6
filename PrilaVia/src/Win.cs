using System;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Diagnostics;
using System.Security;
using System.Security.AccessControl; 
using System.Security.Policy;

namespace PrilaVia {
    /// <summary>
    /// Mirrors the Win32 COPYDATASTRUCT used with WM_COPYDATA; cbData is the byte count at lpData.
    /// </summary>
    public struct COPYDATASTRUCT {
        public IntPtr dwData;
        public int cbData;
        public IntPtr lpData;
    }
    //是指將「資料配置於一起，連續放置」的資料形態。 也就是資料會以標頭到標尾連續的方式配置在一起
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct LiMSG {
        [MarshalAs(UnmanagedType.U4)]
        public uint code;
        [MarshalAs(UnmanagedType.U2)]
        public ushort status;//--1=init_end,2,3,4---
        /// <summary>
        /// 0x1B0 is 432 chars. With CharSet.Unicode that is 864 bytes, which holds at most 431
        /// chars plus the terminator, so the fields total 4 + 2 + 864 = 870 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 0x1B0)]
        public string cmd;

        /// <summary>Message codes; 002 sends "Talnono_SetCMD:01:m:..." to begin a transfer with 0x40002000.</summary>
        public enum CODE : uint {
            CMD_BEGIN_TARNSPED = 0x40002000,
        }
    }

    [ComVisible(true), SuppressUnmanagedCodeSecurity]
    public class Win {
        public const int IMG_SIZE = 0x80000; //---0.5MB---
        public const int GWL_STYLE = -16; //最原來於User32.dll中的SetWindowLong函數，第二個參數為GWL_STYLE
        public const int GWL_EXSTYLE = -20;
        public const int SC_MINIMIZE = 0xF020;
        public const int SC_RESTORE = 0xF120;
        public const int SC_MAXIMIZE = 0xF030;
        public const int SC_CLOSE = 0xF060;
        public const int WM_CREATE = 0x0001;
        public const int WM_MOVE = 0x0003;
        public const int WM_ACTIVATE = 0x0006;
        public const int WM_CLOSE = 0x0010;
        public const int WM_COPYDATA = 0x004A;
        public const int WM_NCHITTEST = 0x0084;
        public const int WM_KEYUP = 0x0101;
        public const int WM_SYSCOMMAND = 0x0112;
        public const int WM_LBUTTONDOWN = 0x0201;  //按下滑鼠左鍵 
        public const int WM_LBUTTONUP = 0x0202;  //鬆開滑鼠左鍵
        public const int WM_LBUTTONDBLCLK = 0x0203;
        public const int WM_RBUTTONDOWN = 0x0204;  //按下滑鼠右鍵
        /// <summary>
        /// Same bits as WS_THICKFRAME, so use WS_EX_ values only with GWL_EXSTYLE and WS_ values
        /// only with GWL_STYLE.
        /// </summary>
        public const uint WS_EX_APPWINDOW = 0x00040000; //強制顯示在工作列
        public const uint WS_EX_WINDOWEDGE = 0x00000100; //註：該視窗的上方邊框用較亮的線畫出，下方則用較暗的線畫出
        public const uint WS_EX_DLGMODALFRAME = 0x00000001; //[規範用]雙邊框的視窗
        public const uint WS_EX_LAYERED = 0x00080000;
        public const uint LWA_ALPHA = 0x02;
        public const uint WS_POPUP = 0x80000000;
        public const uint WS_THICKFRAME = 0x00040000; //具照片框效果
        public const uint WS_BORDER = 0x00800000; //具單線框效果
        public const uint WS_CAPTION = 0X00C00000; //label-title 
        public const uint WS_CAPTION_2 = 0x000C0000; //label-title 

        /// <summary>
        /// Custom codes come in groups that share a high prefix, and each code mostly sets one
        /// distinct bit. A code must stay unique among all the windows that exchange them.
        /// </summary>
        public const uint WM_ZOOM_RESTORE = 0x0F10F961; //---[Zoom][Restore]---
        public const uint WM_CAMLV_DOUBLECLK = 0x0F100002; //---[cam][dbclk]--- 直播器收到Cam 雙擊事件---
        public const uint WM_CAMLV_HISTORY = 0x0F100004; //---[cam]--- 直播器修改當天時間---
        public const uint WM_CAMADD_ONLINE = 0x0F100010; //---[cam]--- 應用程式透過Windows Message 告知上層視窗[新增攝影機]---
        public const uint WM_CAMEDT_ONLINE = 0x0F100020; //---[cam]--- 應用程式透過Windows Message 告知上層視窗[編輯攝影機]---
        public const uint MSG_LIVE_READY = 0x0F700002; //CS 通知 Li-forR 之 msg(resizd)
        public const uint MSG_CS_MAPVISIBLE = 0x0F700004;  //CS 通知 Li-forR 之 msg(resizd)
        public const uint MSG_CS_MAPDIMENSION = 0x0F700008;   //CS 通知 Li-forR 之 msg(resizd)
        public const uint MSG_CS_MAPEXIT = 0x0F700010;//CS 通知 Li-forR 之 msg(resizd)
        public const uint MSG_CS_MAPHIDDEN = 0x0F700020;//CS 通知 Li-forR 之 msg(resizd)
        public const uint MSG_CS_MAPMINIMIZE = 0x0F700040;//CS 通知 Li-forR 之 msg(resizd)
        public const uint MSG_CS_MAPGPSDATA = 0x0F700080;//CS 通知 Li-forR 之 msg(resizd)
        public const uint MSG_CS_MAPGPSRESET = 0x0F700100;//CS 通知 Li-forR 之 msg(resizd)
        public const uint MSG_CS_MAPRESET = 0x0F700200;//CS 通知 Li-forR 之 msg(resizd)
        public const uint MSG_CS_LOGMAPLOADED = 0x0F700800;//CS 通知 搜尋器[log事件]已就緒(resizd)
        public const uint MSG_CS_LiMAPHWND = 0x0F701000;//CS 通知 直播器【Map視窗已開啟】
        public const uint MSG_CS_LiWEBEND = 0x0F702000;//CS 通知 直播器[Web產生el視窗]已就緒(resizd)
        public const uint MSG_CS_LiINITEND = 0x0F704000;//CS 通知 直播器[js初始化]已完成(resizd) 

        public const uint MSG_LOPB_UPDATEPOS = 0x80008001; //SRCH   通知 ProgressBar 更新位置 
        public const uint MSG_LOBTN_STOP = 0x80008008;  //SRCH 通知 搜尋器按下rspf[stop]按鍵
        public const uint END_LOBTN_STOP = 0x80008010; //SRCH 通知 搜尋器完成rspf[stop]動作(Html)
        public const uint MSG_LOBTN_PLAY = 0x80008020;  //SRCH 通知 搜尋器按下rspf[play]按鍵(resizd)
        public const uint MSG_LOBTN_NEXT = 0x80008040;  //SRCH 通知 搜尋器按下rspf[next]按鍵
        public const uint MSG_LOBTN_PREV = 0x80008080;  //SRCH 通知 搜尋器按下rspf[prev]按鍵
        public const uint FILE_NP_RESET = 0x80008100;//SRCH 通知 搜尋器的RM檔名路徑有變
        public const uint MSG_LOPB_RESIZE = 0x80008200;  //SCH 收到CS 視窗改變(resizd)
        public const uint MSG_LOPB_MOSPRESS = 0x80008400;  //SCH 通知 頁框live的ctrl[M]是否有被按下(resizd)
        public const uint MSG_LOPB_CTRLTABID = 0x80008800;  //SRCH => LIVE
        public const uint MSG_LOPB_SPEED = 0x80088000;  //SRCH 通知 搜尋器[設定速度](resizd)

        public const uint MSG_LIVE_CALLER = 0x0B000B01; //LIVE 直播視窗,請LOG視窗帶時間與播放列表
        public const uint MSG_LIVE_TLGETCMD = 0x0B000B02;
        public const uint MSG_LIVE_TLSETCMD = 0x0B000B04;
        public const uint MSG_LIVE_UPDATEPOS = 0x0B000B08; //LIVE 直播器重定義目標百分比(resizd)
        public const uint MSG_LIVE_RESIZE = 0x0B000B10; //CS 通知 視窗改變尺寸(resizd)
        public const uint MSG_LIVE_CTRLTABID = 0x0B000B40; //LIVE 通知 LOG 被操作的tabId(resizd)
        public const uint MSG_LIVE_SET011SCS = 0x0B000B80; //LIVE 通知 LOG 給定011工作日[SCS](Work)
        public const uint MSG_LIVE_SETTABID = 0x0B001B00; //LIVE 初始化 ctrlId(resizd)
        public const uint MSG_LIVE_STOP = 0x0B002B00; //LIVE 通知 直播器 按下停止按鍵(resizd)
        public const uint MSG_LIVE_TERMINAL = 0x0B004B00; //LIVE 通知 直播器 結束直播(resizd)
        public const uint MSG_LIVE_MODE = 0x0B010B00; //CS 通知 直播器 live||history
        public const uint MSG_LIVE_CANCEL = 0x0B020B00; //CS 通知 直播器 設定取消(resizd) || CS 移動鼠標更新時間(resizd)
        public const uint MSG_LIVE_HOLD033TM = 0x0B040B00; //CS 通知 直播器 [033]hold時開Alert
        public const uint MSG_LIVE_SNAPSHOT = 0x0BB00010; //CS 通知 直播器 截圖
        public const uint MSG_LIVE_STARTRECORD = 0x0BB00020; //CS 通知 直播器 錄影
        public const uint MSG_LIVE_STOPRECORD = 0x0BB00040; //CS 通知 直播器 停止錄影
        public const uint MSG_LIVE_SNAPEND = 0x0BB00080; //CS 通知 直播器 截圖摸檔完成(resizd)
        public const uint MSG_LIVE_GETSIZE = 0x0BB01000; //CS 通知 直播器 Get Video Size(resizd)
        public const uint MSG_LIVE_HIDEDLG = 0x0BB02000;  //CS 通知 直播器 隱藏視窗

        public const uint MSG_ARDT_DNEND = 0x0BF00004; //ARDT 下載結束(resizd)
        public const uint MSG_ARDT_UPEND = 0x0BF00008; //ARDT 上傳結束(resizd)
        public const uint MSG_ARDT_DNAVI = 0x0BF00020; //ARDT 下載導航
        public const uint MSG_ARDT_CPEND = 0x0BF00040; //ARDT 下載變異複製結束(resizd)
        public const uint MSG_ARDT_ROOTEND = 0x0BF00100; //ARDT 找文件夾結束(resizd)
        public const uint MSG_ARDT_DNCUR = 0x0BF00400; //ARDT 下載件數
        public const uint MSG_ARDT_UPING = 0x0BF02000; //ARDT 上傳件數

        public const uint MSG_RMPB_PLAYED = 0x0BF04000;//CS  通知播放RM[Done]
        public const uint SYS_SETSCHEDULE = 0x1F400000; //CS 通知e=SET_SCH
        public const uint SYS_SETGEN_PARAM = 0x1F400001;//CS 通知e=SET_GEN
        public const uint SYS_SET_WIFI = 0x1F400002;//CS 通知e=SET_WI_G
        public const uint SYS_SETWIFI_REBOOT = 0x1F400004;//CS 通知e=SET_WI_R
        public const uint SYS_SET_GPS = 0x1F400008;//CS 通知e=SET_GPS
        public const uint SYS_SET_ACCOUNT = 0x1F400010; //CS 通知e=SET_ACT
        public const uint SYS_SET_FORMAT = 0x1F400020;//CS 通知e=SET_FMT
        public const uint SYS_SET_RESET = 0x1F400040;//CS 通知e=SET_RST
        public const uint SYS_SET_DATETIME = 0x1F400080;//CS 通知e=SET_TME
        public const uint SYS_SET_DAYLIGHT = 0x1F400100;//CS 通知e=SET_DLX
        public const uint SYS_GRID_UPDATE = 0x1F400200;//CS 
        public const uint MSG_RMPB_DNLOAD = 0x2B200000;//CS   通知下載RM[Cutting]


        public const uint MSG_SYSM_MBFWUPLOAD = 0x4B000000;//ARD  通知Mbox[FW升級]

        public const uint DOSV_MACHINE = 0X00000000;
        public const uint FENVENIA_MACHINE = 0X00000000;
        public const uint JIMMY_MACHINE = 0X00000001;

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Unicode)]
        public extern static IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// Overload for WM_COPYDATA, with the struct passed by reference. SendMessage blocks until
        /// the receiver returns, so lpData must stay valid until then and the receiver must copy it
        /// before returning.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Unicode)]
        public extern static IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, UInt32 wParam, ref COPYDATASTRUCT lParam);
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Unicode)]
        public extern static IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, UIntPtr wParam, ref COPYDATASTRUCT lParam);
        /// <summary>
        /// Text message between FenvaTor's own windows, passed by pointer; Data holds up to 255
        /// chars (the schedule message is 190).
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct MSGDATASTRUCT {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string Data;
            public int DataLen;
        }

        [DllImport("user32.dll", SetLastError = true)] //設定Windows視窗的位置大小 
        /// <summary>
        /// 設定Windows視窗的位置大小
        /// </summary>
        /// <param name="hwnd">handle of the window</param>
        /// <param name="x">設定左邊的位置</param>
        /// <param name="y">設定上邊的位置</param>
        /// <param name="cx">設定視窗的新寬度</param>
        /// <param name="cy">設定視窗的新高度</param>
        /// <param name="repaint"></param>
        /// <returns></returns>
        public static extern bool MoveWindow(IntPtr hwnd, int x, int y, int cx, int cy, bool repaint);
        /// <summary>
        /// No CharSet is given, so the strings marshal as ANSI. A null class name matches any
        /// class, and IntPtr.Zero means no window was found.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        /// <summary>
        /// Change styles by reading them with GetWindowLong, setting or clearing bits, then writing
        /// the result back with SetWindowLong; writing a constant alone drops the other bits.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        
        public static extern uint GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll")]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, uint dwNewLong);
        /// <summary>
        /// The same string returns the same message number in every process, in the range 0xC000 to
        /// 0xFFFF; 0 means failure.
        /// </summary>
        [DllImport("User32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern uint RegisterWindowMessage(string lpString);
        /// <summary>
        /// Each successful LoadLibrary needs one FreeLibrary, and addresses from GetProcAddress
        /// become invalid once the module is freed.
        /// </summary>
        [DllImport("kernel32.dll")]  //動態加入DLL
        public static extern IntPtr LoadLibrary(string lpFileName);
        [DllImport("kernel32.dll")] //獲取DLL的入口地址
        public static extern IntPtr GetProcAddress(IntPtr hModule, String strProcName);
        [DllImport("kernel32.dll")] //釋放DLL
        public static extern Boolean FreeLibrary(IntPtr hModule);
        /// <summary>
        /// Marshals name as ANSI. A handle comes back even when the mutex already exists, so only
        /// the last error, read before any other call, tells the two cases apart.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "CreateMutexA", SetLastError = true)]
        static extern IntPtr CreateMutex(
        IntPtr securityAttributes, Boolean initialOwner, String name);
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern IntPtr ReleaseMutex(IntPtr handle);

        #region SetLayeredWindowAttributes
        /// <summary>
        /// SetLayeredWindowAttributes
        /// Sets the opacity and transparency color key of a layered window
        /// [requires Windows XP or later]:
        /// </summary>
        /// <param name="handle">handle to the layered window</param>
        /// <param name="colorKey">specifies the color key</param>
        /// <param name="alpha">value for the blend function between 0 and 255. 0 is transparent and 255 is opaque</param>
        /// <param name="flags">action to take</param>
        /// <returns>returns true on success</returns>
        [DllImport("User32.dll")]
        public extern static bool SetLayeredWindowAttributes(IntPtr handle, uint colorKey, byte alpha, uint flags);
        #endregion
        
        [DllImport("User32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool InvalidateRect(
            IntPtr hwnd,
            IntPtr lprect,
            int bErase);
        /// <summary>
        /// True when a mutex of this name already exists. A null name makes an unnamed mutex, which
        /// is always new, so the result is then false.
        /// </summary>
        public static Boolean IsMutexDataExist(string name) {
            Boolean exist = false;
            ushort ERROR_ALREADY_EXISTS = 183;//已存在的檔案
            IntPtr mutex = CreateMutex(IntPtr.Zero, false, name);
            if (Marshal.GetLastWin32Error() == ERROR_ALREADY_EXISTS) {
                exist = true;
            }
            // The handle is never closed here, so the named mutex lives until this process exits,
            // which is what lets a later instance see it.
            ReleaseMutex(mutex);
            return exist;
        }

        /// <summary>
        /// ##---殺死Process---##
        /// </summary>
        /// <param name="strProcName"></param>
        public static void KillProcess(String strProcName) {
            // The name is matched without the .exe extension, and every match is killed, including
            // this process if its name is the same.
            foreach (Process currentProcess in Process.GetProcessesByName(strProcName)) {
                try {
                    // Kill does not wait for the process to exit. A failure, such as access denied
                    // or a process that has already exited, is logged and the loop goes on.
                    currentProcess.Kill();
                } catch (Exception e) {
                    Debugger.Log(0, null, "####[FenvaTor+]-KillProcess \t\t\t " + e.Message + "\r\n");
                }
            }
        }

        /// <summary>
        /// Reads the UTF-16 chars of val as the bytes of T, so val needs at least Marshal.SizeOf(T)
        /// bytes. For LiMSG that means its 870 bytes of fields, or 435 chars, plus any padding.
        /// Char 0 gives the low half and char 1 the high half of code, and char 2 gives status.
        /// </summary>
        public static T ConvertToStruct<T>(string val) {
            IntPtr iptr = Marshal.StringToBSTR(val);
            T s = (T)Marshal.PtrToStructure(iptr, typeof(T));
            // Freeing here is fine because PtrToStructure has already copied the data into s,
            // including cmd as a new managed string.
            Marshal.FreeBSTR(iptr);
            return s;
        }
    }
}
