using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace GarbeLix
{
    /// <summary>
    /// Decrypt and cut of the clips UiRemote (012) downloads. Decryption hands on to TalveNia.AesTL.
    /// </summary>
    public static class RmAES
    {
        public enum Status : ulong
        {
            idle = 0,
            AES_CNN, AES_DNE, AES_DNEEDIT, AES_DNLINE, AES_DNSCS, AES_DNSEDIT, AES_DNSRT, AES_DNSTC2,
            AES_EDN, AES_ENC, AES_END, AES_KPPWD, AES_PLAY, AES_PMT, AES_SRT, AES_STP, AES_TKF,
            AutoRotate, CLEAR_FILE, ClearClip, CutStart, DECRYPT_FILE, INIT_FREE, LoadPreview,
            _lx_Rep_file, _lx_Rep_mj, _lx_Stamp, _lx_Stamp_one, dnMp3, rmCutRun_v2, rmFileNameChg,
            rmMasking2AES, rmRePlayAvi, rmSTF_IsExist, rmTurn2Local,
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct AES_CMD_INFO
        {
            [MarshalAs(UnmanagedType.U8)]
            public Status code;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string data;
        }

        public class RmAesEventArgs : EventArgs
        {
            public AES_CMD_INFO info;
        }

        public struct SYS_OBJECT
        {
            public Thread hFileProc;
        }

        public static SYS_OBJECT sys;
        public static string StfName;

        public static event EventHandler DataPushOut;

        public static void Command(IntPtr pInfo)
        {
            // Issue 16 fills this.
        }
    }
}
