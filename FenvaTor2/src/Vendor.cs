/*
 * Declares fixed-size value types, nested under Vendor, that marshal to byte layouts for exchange
 * with the camera. Fields marshal in declaration order. Strings become fixed-length inline
 * character buffers, and byte fields marshal as one unsigned byte each, so each struct's native
 * size follows from its field list.
 */
using System;
using System.Runtime.InteropServices;

namespace FenvaTor2
{
    /// <summary>
    /// Vendor class - Contains the device data structures exchanged with the camera.
    /// </summary>
    public class Vendor
    {
        #region Structures

        /// <summary>
        /// Unicode makes each ByValTStr character two bytes, so this marshals to (8 + 12 + 12) × 2
        /// = 64 bytes; each buffer keeps a null terminator, so at most SizeConst − 1 characters go
        /// out.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct ACCPWD
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string CamID;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string ViewerAcc;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
            public string ViewerPwd;
        }

        /// <summary>
        /// Without StructLayout, C# defaults apply: sequential layout and the Ansi charset, one
        /// byte per character, giving 4 + 4 + 8 + 10 = 26 bytes.
        /// </summary>
        public struct VER
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string MB_fwVer;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string WI_fwVer;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string Cam_Name;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
            public string Site_Num;
        }

        public struct GPS
        {
            [MarshalAs(UnmanagedType.U1)]
            public byte timeSync;

            [MarshalAs(UnmanagedType.U1)]
            public byte zoneCity;

            [MarshalAs(UnmanagedType.U1)]
            public byte status;

            [MarshalAs(UnmanagedType.U1)]
            public byte syncTime;
        }

        public struct GENERAL
        {
            [MarshalAs(UnmanagedType.U1)]
            public byte moPostrecordTime;

            [MarshalAs(UnmanagedType.U1)]
            public byte storageMode;

            [MarshalAs(UnmanagedType.U1)]
            public byte buzzer;

            [MarshalAs(UnmanagedType.U1)]
            public byte led;

            [MarshalAs(UnmanagedType.U1)]
            public byte power_delay;

            [MarshalAs(UnmanagedType.U1)]
            public byte triggerMode;

            [MarshalAs(UnmanagedType.U1)]
            public byte relayOut;

            [MarshalAs(UnmanagedType.U1)]
            public byte relayType;

            [MarshalAs(UnmanagedType.U1)]
            public byte signOutMode;

            [MarshalAs(UnmanagedType.U1)]
            public byte timeDuration;

            [MarshalAs(UnmanagedType.U1)]
            public byte timeOut;
        }

        public struct IMG
        {
            [MarshalAs(UnmanagedType.U1)]
            public byte frameRate;

            [MarshalAs(UnmanagedType.U1)]
            public byte resolution;

            [MarshalAs(UnmanagedType.U1)]
            public byte quality;
        }

        public struct SCHEDULE
        {
            /// <summary>
            /// Holds 24 × 7 = 168 Ansi characters inline, one byte each.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24 * 7)]
            public string data;
        }

        /// <summary>
        /// Inside Vendor this name hides System.DateTime, so code here needing the framework type
        /// must qualify it. Year marshals as two unsigned bytes, then five single bytes; sequential
        /// layout pads these 7 bytes to 8 for the short's alignment.
        /// </summary>
        public struct DateTime
        {
            [MarshalAs(UnmanagedType.U2)]
            public short Year;

            [MarshalAs(UnmanagedType.U1)]
            public byte Month;

            [MarshalAs(UnmanagedType.U1)]
            public byte Day;

            [MarshalAs(UnmanagedType.U1)]
            public byte Hour;

            [MarshalAs(UnmanagedType.U1)]
            public byte Minute;

            [MarshalAs(UnmanagedType.U1)]
            public byte Second;
        }

        #endregion
    }
}
