using System.Runtime.InteropServices;

namespace UiSystem {
    /// <summary>
    /// Codes the System pieces raise through cbDataOut. Values are implicit and consecutive from
    /// zero, as in UiLive.State and UiRemote.State.
    /// </summary>
    public enum State : ushort {
        idle,
        cbFormat,
        cbExit,
        cbReset,
        cbMbUpgrade,
        cbMbFwPED,
        cbMbFwEND,
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct PAGE_CMD_INFO {
        [MarshalAs(UnmanagedType.U2)] //16bit
        public State code;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string data;
    }
}
