using System;
using System.Runtime.InteropServices;

namespace UiLocal {
    /// <summary>
    /// Codes the file list and the password pages send to Main through their cbDataOut.
    /// </summary>
    public enum State : ushort {
        idle,
        cbFlstDoubleClick,
        cbMouseLeftDn,
        cbFilelistExit,
        cbPwdConfirm,
        cbPwdCancel,
        cbPwdRetry,
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct PAGE_CMD_INFO {
        [MarshalAs(UnmanagedType.U2)] //16bit
        public State code;
        /// <summary>
        /// At most 31 characters fit; one slot holds the null terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string data;
    }

    /// <summary>
    /// This carries one page command to Main. Whoever raises the event assigns PlayInfo.
    /// </summary>
    public class LoPageEventArgs : EventArgs {
        public PAGE_CMD_INFO PlayInfo { get; set; }
    }
}
