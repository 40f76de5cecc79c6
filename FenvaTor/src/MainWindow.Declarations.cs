#pragma warning disable 1591

namespace FenvaTor
{
    using Microsoft.Win32;
    using EvsaVan;
    using System;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interop;
    using System.Windows.Threading;

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>The window handler for writing commands to device</summary>
        static IntPtr ptrNetHwnd = IntPtr.Zero;
        /// <summary>The older name of StreeObj</summary>
        private ref Talnono._SOCKET_STREE_OBJECT FenveniaObj => ref StreeObj;
        /// <summary>Stops remote playback: the core's stop, as where a new cursor point starts</summary>
        private void rpStopBtn_Click(object sender, RoutedEventArgs e)
        {
            siObj.m.code = 0x40000010u; siObj.m.cmd = "\0";
            SetMSGToCore(siObj.m);
            if ((RmpbObj.State & 0x20u) == 0x20u) RmpbObj.State ^= 0x20u;
        }
        /// <summary>
        /// rpPlayPause is checked while the core plays (0x40000200) and cleared at its stop
        /// (0x40000010). A click that clears it pauses (core 0x40000020); one that checks it plays
        /// the clip on with the play code and text RemotePlay sends (0x40000040, "fps,name").
        /// </summary>
        private void rpPlayPause_Click(object sender, RoutedEventArgs e)
        {
            if (rpPlayPause.IsChecked != true) { siObj.m.code = 0x40000020u; siObj.m.cmd = "\0"; }
            else if (!string.IsNullOrEmpty(RmpbObj.WantPlayfName)) { siObj.m.code = 0x40000040u; siObj.m.cmd = RmpbObj.fps.ToString() + "," + RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length - 26, 26) + "\0"; }
            else return;
            SetMSGToCore(siObj.m);
        }
        /// <summary>
        /// The live tab's snapshot: as the remote one (0x0BB40000) sets RmpbSnapshot while a clip
        /// plays, this sets snapEvt while the live view runs; LiIMG_CallBack saves the next frame.
        /// </summary>
        private void LiSnapBtn_Click(object sender, RoutedEventArgs e)
        {
            if (bLive) LStatus |= StatusL.snapEvt;
        }
        /// <summary>C# function pointer for receiving messages</summary>
        protected internal static MsgCALLBACK cbFun = null;
        /// <summary>C# function pointer for receiving remote playback video stream</summary>
        protected internal static RmpCALLBACK cbRmp = null;
        /// <summary>C# function pointer for receiving live preview video stream</summary>
        protected internal static LivCALLBACK cbLiv = null;
        /// <summary>Callback type for receiving live preview video stream</summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        protected internal delegate void LivCALLBACK(C2CIMG img);
        /// <summary>Callback type for receiving messages</summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        protected internal delegate void MsgCALLBACK(C2CMSG m);
        /// <summary>Callback type for receiving remote playback video stream</summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        protected internal delegate void RmpCALLBACK(C2CIMG img);
        /// <summary>C# status for current remote playback</summary>
        protected internal enum RmStatus : uint
        {
            /// <summary>
            /// Each member is a distinct power of two, so several playback states can be OR-ed into
            /// one value and tested on their own with a bitwise AND.
            /// </summary>
            RmpbOffFTP01e0 = 1,
            Dn01m2CB = 2,
            DnListEnd = 4,
            ShiftBtn = 8,
            RmpbDnfileING = 0x10,
            RmpbPlayING = 0x20,
            Rmpb01HPreFileByTime = 0x40,
            RmpbAesPwdVerifyFail = 0x80,
            RmpbAesPwdBtnCancel = 0x100,
            /// <summary>
            /// RmDn01e0None01hCB and RmDn01e1None01hCB sit on adjacent bits, so setting one never
            /// clears the other.
            /// </summary>
            RmDn01e0None01hCB = 0x200,
            RmDn01e1None01hCB = 0x400,
            RmDnPKLUpdateIP = 0x800,
            RmDn01hFAL = 0x1000,
            RmpbDownSrhEvt = 0x2000,
            RmpbUpSrhEvt = 0x4000,
            Rmpb01e1DnNextFileByTime = 0x8000,
            Rmpb01e1PreFileByTime = 0x10000,
            Rmpb01e1lst = 0x20000,
            RmDnLoad01e1Cont = 0x40000,
            RmpbStopped = 0x80000,
            RmdnFilePwd = 0x100000,
            RmpbDnFileFull = 0x200000,
            DnLoadING = 0x400000,
            RmpbSnapshot = 0x800000,
            RmHold = 0x1000000,
            RmpbInitialize = 0x2000000,
            SysTabDisable = 0x4000000,
            /// <summary>
            /// Values in this enum reach 0x20000000, which needs the uint base type; a signed int
            /// would not leave room to widen the set past bit 30.
            /// </summary>
            FenveniaInitialize = 0x8000000,
            FirstDeleteAllFile = 0x10000000,
            RmDnFileInitialize = 0x20000000,
            // Not in the tree; RepowerATtimeout is only set, the other three are never set (one bit).
            RepowerATtimeout = 0x40000000,
            DirectING = 0x80000000,
            prevERRORhandle = 0x80000000,
            SharedMemory_Upd = 0x80000000,
        }
        /// <summary>C# status for API layer</summary>
        protected internal enum StatusType : uint
        {
            /// <summary>
            /// The values start at 2, not 1, and 0x2000 and 0x400000 are not used, so a new flag
            /// must take one of those bits or a higher one that no member already holds.
            /// </summary>
            ConReset = 0,
            ShowSavePathStauts = 2,
            ReadyCopyAvi = 4,
            EnableNetCard = 8,
            gAesEnd = 0x10,
            gNoneAes = 0x20,
            sdListUpdate = 0x40,
            sdListInit = 0x80,
            NoFoundNextPos = 0x100,
            AviDnLoading = 0x200,
            Set011And013SCS = 0x400,
            ReNewLstFileEnd = 0x800,
            SdCardScan = 0x1000,
            RmDecodePlayNfoundH264 = 0x4000,
            RmDnPauseScan = 0x8000,
            HasDnAviFileEnd = 0x10000,
            PassRetryDnFile = 0x20000,
            DecodeNextFile = 0x40000,
            SdListSetM = 0x80000,
            sdListDnFail = 0x100000,
            DialogFull = 0x200000,
            MBFWUpgrade = 0x800000,
            Set01KSCS = 0x1000000,
            NtilOffLineWantToConn = 0x2000000,
            FwUPGRADEEND = 0x4000000,
            SetCMD031PED = 0x8000000,
            SysResetToDefault = 0x10000000,
            MoveAviFile = 0x20000000,
            WiTagClick = 0x40000000,
            /// <summary>
            /// SchdMoving uses the top bit, 0x80000000, which fits only because the base type is
            /// uint; under int it would be negative.
            /// </summary>
            SchdMoving = 0x80000000,
        }
        /// <summary>C# status for synchronization update thread</summary>
        protected internal enum StatusSock : byte
        {
            /// <summary>
            /// The byte base type holds eight flags at most; WiFUpdate at 0x40 leaves only 0x80 for
            /// one more.
            /// </summary>
            GetWiFiINFO = 0x1,
            GetSsidINFO = 0x2,
            GetRegINFO = 0x4,
            GetInit0301 = 0x8,
            SetWIFICONF = 0x10,
            WiTftpEnable = 0x20,
            WiFUpdate = 0x40,
        }
        /// <summary>C# status for live preview</summary>
        protected internal enum StatusL : uint
        {
            /// <summary>
            /// The value 0x10 skips 0x4 and 0x8, so those bits are free for new live preview flags.
            /// </summary>
            DEV_M_WAH = 0,
            reboot = 0x1,
            snapEvt = 0x2,
            set011 = 0x10,
        }
        /// <summary>C# status for MSG Selection</summary>
        protected internal enum SyStatus : uint
        {
            /// <summary>
            /// The low bits, up to 0x100, hold one group of flags, and wiConfigure sits much higher
            /// at 0x01000000. A new low flag must stay below that bit so the two never overlap.
            /// </summary>
            sys01e1log = 0x01,
            sys01e1evt = 0x02,
            wiFwUpgrade = 0x04,
            maFwUpgrade = 0x08,
            sdformat01e0 = 0x10,
            fwZipUpLoad01e1 = 0x20,
            onlyWifiInfo = 0x40,
            getOnceParam = 0x80,
            set032 = 0x100,

            wiConfigure = 0x01000000,
        }
        /// <summary>RmStatus bits under the names MainWindow.FtpAesEvents.cs uses</summary>
        protected internal enum StatusRMPB : uint
        {
            FileDnLoad = (uint)RmStatus.DnLoadING,
            RmpbPlayNow = (uint)RmStatus.RmpbPlayING,
            Rmpb01HPreFileByTime = (uint)RmStatus.Rmpb01HPreFileByTime,
            RmpbPasswd = (uint)RmStatus.RmpbAesPwdVerifyFail,
            StopPasswd = (uint)RmStatus.RmpbAesPwdBtnCancel,
            TurnERRSrhDTfile = (uint)RmStatus.RmDn01hFAL,
            UiLeftSliderBar = (uint)RmStatus.RmpbDownSrhEvt,
            RmpbUpSrhEvt = (uint)RmStatus.RmpbUpSrhEvt,
            FileDelete = (uint)RmStatus.Rmpb01e1DnNextFileByTime,
            CameraPlaySrhPrefile = (uint)RmStatus.Rmpb01e1PreFileByTime,
            PlaySrhPrefileByTime = (uint)RmStatus.Rmpb01e1lst,
            DiskIsWriteProtected = (uint)RmStatus.RmpbDnFileFull,
            DnLoadING = (uint)RmStatus.RmpbDnfileING,
            ItemDnLoad = (uint)RmStatus.RmHold,
            UiScheduleScaleInit = (uint)RmStatus.RmpbInitialize,
            CameraDnLoad = (uint)RmStatus.RmDnFileInitialize,
        }
        /// <summary>SyStatus bits under other names</summary>
        protected internal enum StatusSYS : uint
        {
            FtpFALing = 0x200,
        }
        protected internal enum SYS_STS : uint
        {
            FORMAT = (uint)SyStatus.sdformat01e0,
        }
        protected internal enum EN_SYS_STATUS : uint
        {
            en_SYS_USB_UPDATE_IS_START = (uint)SyStatus.wiFwUpgrade,
        }
        /// <summary>falObj.State: 1 RebootSystem, 2 AlreadyOverWrite, 4 RebootSTCAM</summary>
        protected internal enum EN_FAL_STATUS : uint
        {
            en_FNotAllow_Live = 2,
        }
        protected internal enum StatusSET_FAL : uint
        {
            SpngDnLoad = 4,
        }
        /// <summary>StreeObj.Status: bit 4 asks for the registration info once connected</summary>
        protected internal enum SFLAGS : byte
        {
            SF4 = 4,
        }
        protected internal enum EN_MSG_CMD : uint
        {
            en_MSG_DISABLE_NET_CARD = 0x20000010,
        }

        /// <summary>The window handler for updating MSG info on windows</summary>
        static uint SOCK_DATA = NativeMethods.RegisterWindowMessage("SockCB Data");
        /// <summary>The window handler for updating commends on windows</summary>
        static uint SOCK_CMD = NativeMethods.RegisterWindowMessage("SockCB Cmd");
        /// <summary>The window handler for updating MSG info on windows</summary>
        static uint MSG_DATA = NativeMethods.RegisterWindowMessage("MsgCB Data");
        /// <summary>The window handler for updating remote schedule msg</summary>
        static uint MSGSCH_DATA = NativeMethods.RegisterWindowMessage("MsgSchCB Data");
        /// <summary>The thread for updating MSG info for windows</summary>
        protected internal static Thread hCmdProc = null;
        /// <summary>Indicator for live preview with recording</summary>
        private static bool bLive = false;
        /// <summary>A temporary variable for recording failed remote files</summary>
        private static string strDnFailTmp = null;
        /// <summary>A temporary variable for recording avi format video going to be downloaded</summary>
        private static string strAffiexTmp = null;
    }
    /// <summary>
    /// One row in a list of device MAC addresses.
    /// </summary>
    public class MacItem
    {
        public string MacAddr { get; set; }
    }
    /// <summary>
    /// One row in a file list. ItembCHK holds the row's check state.
    /// </summary>
    public class FileItem
    {
        public string ItemfName { get; set; }
        public bool ItembCHK { get; set; }
    }
}
