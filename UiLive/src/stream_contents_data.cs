/*
 * Defines a 16-bit state code and a sequential struct that pairs it with a fixed-size string for
 * native marshaling.
 */
using System.Runtime.InteropServices;

namespace UiLive {
    public enum State : ushort {
        idle,
        cbInitialize,
        cbPmtOkay,
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct PAGE_CMD_INFO {
        [MarshalAs(UnmanagedType.U2)] //16bit
        public State code;
        /// <summary>
        /// The string is marshaled as an inline 32-character buffer, and CharSet.Auto decides
        /// whether each character is one or two bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string data;
    }
}
