using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GarbeLix
{
    /// <summary>
    /// Local clip decrypt and verify for UiLocal (011). The clip format, password check and
    /// decryption are TalveNia.AesTL's; AES adds the file list, the verify flow, lengths and parts.
    /// </summary>
    public static class AES
    {
        public enum state : uint
        {
            idle = 0,
            cbFileList,
            cbVerifyFile,
            cbPwdConfirm,
            cbPwdCancel,
            cbLength,
            cbDecryptH264,
            cbchkH264,
            cbTabIndex,
            cbFileListExit,
            cbPwdRequest,
            cbRetry,
            cbNonePwd,
            cbDecryptAviEnd,
            cbH264End,
            cbFixerlor,
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct AES_CMD_INFO
        {
            [MarshalAs(UnmanagedType.U4)]
            public state code;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string data;
        }

        public class AesEventArgs : EventArgs
        {
            public AES_CMD_INFO info;
        }

        /// <summary>The folders and the browsed file the page works on.</summary>
        public struct PATH_OBJECT
        {
            public string appDataPath;
            public string BrwFolderPath;
            public string BrwfName;
            public string appStartUpPath;
        }

        /// <summary>A browsed clip: duration in tenths of a second, and its .h264 parts.</summary>
        public struct FILE_OBJECT
        {
            public string VerifyfileName;
            public ushort duration;
            public double fps;
            public List<string> lst264;
        }

        public static PATH_OBJECT poobj;
        public static List<FILE_OBJECT> lstfiles = new List<FILE_OBJECT>();
        public static int ratio = 1;

        public static event EventHandler DataPushOut;

        public static void Command(IntPtr pInfo)
        {
            // Issue 15 fills this.
        }
    }
}
