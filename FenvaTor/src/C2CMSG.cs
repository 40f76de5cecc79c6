using System.Runtime.InteropServices;
using System.Windows;
using TalveNia;

namespace FenvaTor
{
    /// <summary>
    /// Message to and from the core C2CViewer.dll (SetMSGToCore, MSG_CallBack). Passed by value,
    /// Unicode; cmd is NUL-terminated and holds at most 431 chars (same size as PrilaVia.LiMSG).
    /// The core's codes are the device maker's; where the tree sends the same command under a
    /// literal, that value is used (SET01E, SET01H, DTM, MSGtoCore|set01q).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct C2CMSG
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint code;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 0x1B0)]
        public string cmd;

        public const uint MSGtoCore = 0x10000000;
        public const uint set01q = 0x00100000;                    // 01:q, play a clip: as 0x10100000
        public const uint init00e = 0x00080000;                   // with MSGtoCore: the 01:e list request again
        public const uint set01m = 0x10000020;                    // "0,<mac>"
        public const uint MSG_C2C_SET00 = 0x10000002;
        public const uint MSG_C2C_SET01E = 0x10080000;            // "1": SD file list
        public const uint MSG_C2C_SET01H = 0x10100000;            // "<clip>.avi": fetch a clip
        public const uint MSG_C2C_MOV = 0x10000010;               // "2" / "0": Wi-Fi reboot going on / failed
        public const uint MSG_C2C_DTM = 0x10800000;               // cipher text of the video password
        public const uint MSG_C2C_MSM = 0x20000040;               // live view
        /// <summary>Results of TalveNia.ftpTL (ftpEventArgs.Data.code).</summary>
        public const uint MSG_C2C_SFL = (uint)ftpTL.mode.cbAviFAL;
        public const uint MSG_C2C_SH5 = (uint)ftpTL.mode.DnCalcStartPos;
        public const uint MSG_C2C_CAL_END = (uint)ftpTL.mode.DnCalcEndPos;
        public const uint MSG_C2C_SSP = (uint)ftpTL.mode.DnLoadByfileID;
        /// <summary>Results of TalveNia.AesTL (AesEventArgs.Data.code); REM2 goes to the core.</summary>
        public const uint MSG_C2C_REM1 = (uint)AesTL.StatusAES.cbH264End;
        public const uint MSG_C2C_REM2 = 0x0A000002;
        public const uint MSG_C2C_REM3 = (uint)AesTL.StatusAES.cbPwdRetry;
        public const uint MSG_C2C_REM4 = (uint)AesTL.StatusAES.cbPwdNeed;
        public const uint MSG_C2C_REM5 = (uint)AesTL.StatusAES.cbPwdOK;
        public const uint MSG_C2C_REM6 = (uint)AesTL.StatusAES.cbAesText;
        public const uint MSG_C2C_REM7 = (uint)AesTL.StatusAES.cbWifiReboot;
        public const uint MSG_C2C_REM8 = (uint)AesTL.StatusAES.cbStopLive;
        public const uint MSG_C2C_REM9 = (uint)AesTL.StatusAES.cbLive;
        public const uint MSG_C2C_REM10 = (uint)AesTL.StatusAES.cbFileBroken;
        public const uint MSG_C2C_REM11 = (uint)AesTL.StatusAES.cbSysLive;
    }

    /// <summary>
    /// One chunk of a JPEG frame from the core (LivIMG_CallBack, RmpIMG_CallBack): buf holds nLen
    /// bytes that belong at 8192 * Cnt in the frame; Status 1 marks the last chunk.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct C2CIMG
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8192)]
        public byte[] buf;
        public int Cnt;
        public uint nLen;
        public int Status;
    }

    /// <summary>
    /// The window's working data: m and m1 for the core, f for ftpTL, rcdict the strings of the
    /// chosen language.
    /// </summary>
    public struct SYS_INFO
    {
        public C2CMSG m;
        public C2CMSG m1;
        public ftpTL.FTP_CMD_INFO f;
        public ResourceDictionary rcdict;
    }
}
