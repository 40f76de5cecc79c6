/*
 * Declares the marshaling layouts for the video-server and Wi-Fi command payloads: small
 * byte-field settings records, fixed-width strings, and the group structs G1, G3 and G4 that
 * bundle them. Unlike StructSocket, these structs set no StructLayout, so C#'s default sequential
 * layout, default packing and ANSI character set apply. That gives one byte per ByValTStr
 * character, and padding can appear between members of different alignment. The static group
 * fields are shared process-wide and, being structs, are copied whenever read into a local or
 * passed by value.
 */
using System.Runtime.InteropServices;

namespace FenvaTor
{
    class StructVendor
    {
        #region VIDEO server socket command
        /// <summary>
        /// Single process-wide store for the group-1 settings; assign through G1.cmdN directly,
        /// because changes made to a copied value never reach this field.
        /// </summary>
        public static _GROUP1 G1;

        /// <summary>
        /// With default packing, cmd5 (_DateTime, which contains a short) is aligned to 2 bytes, so
        /// padding can come before it and marshaled offsets need not equal the running sum of the
        /// per-struct byte counts.
        /// </summary>
        public struct _GROUP1//IdxParam
        {
            [MarshalAs(UnmanagedType.Struct)]
            public _DVR_PARAM cmd1;

            [MarshalAs(UnmanagedType.Struct)]
            public _DVR_PARAM cmd2;

            [MarshalAs(UnmanagedType.Struct)]
            public _FW_INFO cmd3;

            [MarshalAs(UnmanagedType.Struct)]
            public _GENERAL_INFO cmd4;

            [MarshalAs(UnmanagedType.Struct)]
            public _DateTime cmd5;

            [MarshalAs(UnmanagedType.Struct)]
            public _SiteNo cmd6;

            [MarshalAs(UnmanagedType.Struct)]
            public _GpsInfo cmd7;

            [MarshalAs(UnmanagedType.Struct)]
            public _WFRBInfo cmd9;

            [MarshalAs(UnmanagedType.Struct)]
            public _SYRBInfo cmda;
        }

        // Group 4
        public struct _DVR_PARAM
        {
            [MarshalAs(UnmanagedType.U1)]
            public byte imgProperty;
            [MarshalAs(UnmanagedType.U1)]
            public byte frameRate;
            [MarshalAs(UnmanagedType.U1)]
            public byte resolution;
            [MarshalAs(UnmanagedType.U1)]
            public byte quality;
            [MarshalAs(UnmanagedType.U1)]
            public byte flip;
            [MarshalAs(UnmanagedType.U1)]
            public byte graymode;
        }//6bytes

        // Group 6
        public struct _DateTime
        {
            /// <summary>
            /// Year takes two bytes on the wire, and the managed short covers only 0 to 32767 of
            /// that unsigned range.
            /// </summary>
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
            [MarshalAs(UnmanagedType.U1)]
            public byte ucDateFormat;
        }//8bytes

        // Group 1
        public struct _FW_INFO
        {
            /// <summary>
            /// Under the default ANSI character set each string takes SizeConst bytes, the last
            /// kept for the null, so cmd_group holds 1 character and fw_version and customer_no
            /// hold 3 each, 10 bytes in all.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string cmd_group;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string fw_version;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public string customer_no;
        }

        // Group 5
        public struct _GENERAL_INFO
        {
            [MarshalAs(UnmanagedType.U1)]
            public byte liveIdx;
            [MarshalAs(UnmanagedType.U1)]
            public byte battery;
            [MarshalAs(UnmanagedType.U1)]
            public byte posttime;
            [MarshalAs(UnmanagedType.U1)]
            public byte buzzer;
            [MarshalAs(UnmanagedType.U1)]
            public byte audio;
            [MarshalAs(UnmanagedType.U1)]
            public byte recordmode;
            [MarshalAs(UnmanagedType.U1)]
            public byte sdstatus;
            /// <summary>
            /// strUid takes 8 bytes for up to 7 characters, making the whole record 7 + 8 + 1 = 16
            /// bytes.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string strUid;
            [MarshalAs(UnmanagedType.U1)]
            public byte recState;
        }
        #endregion

        #region Wi-Fi server socket command

        public struct _GROUP2
        {
            [MarshalAs(UnmanagedType.Struct)]
            public _ScanRouter cmd1;

            [MarshalAs(UnmanagedType.Struct)]
            public _ConnectedRouter cmd2;

            [MarshalAs(UnmanagedType.Struct)]
            public _GetIP cmd3;
        }

        public struct _ConnectedRouter
        {
            /// <summary>
            /// LPStr marshals as a pointer to a separately allocated null-terminated ANSI string,
            /// so the struct holds an address rather than inline text, and the string has no fixed
            /// length.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string connectedWifirouter;
        }

        public struct _GetIP
        {
            /// <summary>
            /// 17 ANSI bytes hold up to 16 characters, which fits a dotted IPv4 address of at most
            /// 15 characters.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
            public string ip;
        }

        public struct _ScanRouter
        {
            [MarshalAs(UnmanagedType.LPStr)]
            public string routerWifi;
        }

        #endregion

        #region NewSocketMSG
        /// <summary>
        /// Shared store for the SD-card, recovery, disk-usage, format and upgrade records; all but
        /// cmd3 are a single status byte.
        /// </summary>
        public static _GROUP3 G3;

        /// <summary>
        /// With default packing, cmd3 holds 4-byte unsigned integers and is aligned to 4 bytes, so
        /// padding can follow the two 1-byte records before it.
        /// </summary>
        public struct _GROUP3//IdxParam
        {
            [MarshalAs(UnmanagedType.Struct)]
            public _SdCardStatus cmd1;

            [MarshalAs(UnmanagedType.Struct)]
            public _Recovering cmd2;

            [MarshalAs(UnmanagedType.Struct)]
            public _DiskUsage cmd3;

            [MarshalAs(UnmanagedType.Struct)]
            public _FormatDisk cmd4;

            [MarshalAs(UnmanagedType.Struct)]
            public _RemoteUpgrade cmd5;
        }

         public struct _DiskUsage
         {
            /// <summary>
            /// Both values are unsigned 32-bit, so each tops out at 4294967295 in whatever unit the
            /// device reports.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public uint total_sapce;
            [MarshalAs(UnmanagedType.U4)]
            public uint available_space;
        }//8bytes

        public struct _FormatDisk
        {
            [MarshalAs(UnmanagedType.U1)]
            public byte status;
        }//1bytes

        public struct _SdCardStatus
        {
            [MarshalAs(UnmanagedType.U1)]
            public byte status;
        }//1bytes

        public struct _RemoteUpgrade
        {
            [MarshalAs(UnmanagedType.U1)]
            public byte status;
        }//1bytes

        public struct _Recovering
        {
            [MarshalAs(UnmanagedType.U1)]
            public byte status;
        }//1bytes
        #endregion

        #region Custom(V3.0.0.29) new add function( GPS , DataAndTime Reboot Schedule)

        //1.3.1 Site No                                                        <<<<<<<<<<<<< 多一個結構
        // 0xAA 0x8F 0x06 0x00
        public struct _SiteNo
        {
            /// <summary>
            /// Holds at most 9 and 7 characters under ANSI marshaling, one fewer than the
            /// SITE_NAME_SIZE + 1 and CAMERA_NAME_SIZE + 1 buffers in StructSocket allow.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
            public string siteNo;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string camName;
        }

        //1.3.2 GPS
        // 0xAA 0x8F 0x07 0x00
        public struct _GpsInfo
        {
            [MarshalAs(UnmanagedType.U1)]
            public byte ucTimeSync;
            [MarshalAs(UnmanagedType.U1)]
            public byte ucZoneCity;
            [MarshalAs(UnmanagedType.U1)]
            public byte ucStatus;
        }//3byte

        //1.3.3 WIFI Reboot  <<<<<<<  只讀                                                       
        // 0xAA 0x8F 0x09 0x00
        public struct _WFRBInfo
        {
            [MarshalAs(UnmanagedType.U1)]
            public byte rebootSwFunc;
            [MarshalAs(UnmanagedType.U1)]
            public byte rebootSwTime;
        }//2bytes

        //1.3.4 System Reboot  <<<<<< 只寫
        // 0xAA 0x8F 0x0A 0x01
        public struct _SYRBInfo
        {
            /// <summary>
            /// Same two-byte shape as _WFRBInfo, kept as its own type.
            /// </summary>
            [MarshalAs(UnmanagedType.U1)]
            public byte rebootSwFunc;
            [MarshalAs(UnmanagedType.U1)]
            public byte rebootSwTime;
        }//2bytes

        #endregion

        #region Video Server CMD 0xB1

        /// <summary>
        /// Shared store for the schedule string, with the same copy-on-read struct behaviour as G1
        /// and G3.
        /// </summary>
        public static _GROUP4 G4;

        public struct _GROUP4
        {
            /// <summary>
            /// 256 ANSI bytes hold up to 255 characters plus the null; longer text is truncated
            /// when marshaled.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string strSchdule;
        }//256bytes

        #endregion
    }
}
