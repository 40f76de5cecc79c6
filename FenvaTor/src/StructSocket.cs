/*
 * Defines the field widths, command codes and fixed-size marshaling layouts for messages exchanged
 * over the camera socket. A message is laid out as a 6-byte header of three 16-bit fields followed
 * by the _SOCKET_DATA union. Every union member starts at offset 0, so one buffer is read as
 * whichever payload the command selects. Most string fields size their buffer as a constant plus
 * one, leaving room for the terminating null. S_MSG and S_HAD are static, so every caller shares
 * one message and one header.
 */
using System.Runtime.InteropServices;

namespace FenvaTor
{
    class StructSocket
    {
        #region define the value of camera state

        #region Camera socket server info
        //Settings for Camera IP list socket
        public const int SRV_PORT = 5168;       // Port  //SOCKETD用的是5168
        public const int SITE_NAME_SIZE = 10;
        public const int CAMERA_NAME_SIZE = 8;
        public const int SSID_LEN = 32;
        public const int SSID_PW_LEN = 63;
        public const int UID_LEN = 24;
        public const int IP_LEN = 46;
        public const int MAC_LIST_SIZE = 1024;
        public const int WIFI_VER_SIZE = 4;

        #region StructSocket command
        //These 2 commands are not defined in protocol
        public const int SKCMD_S_SUCCESS = 0x0;    //SKCMD_[COMMAND_TYPE]_SUCCESS
        public const int SKCMD_S_FAILURE = 0x1;    //SKCMD_[COMMAND_TYPE]_FAIL
        /// <summary>
        /// Same value as SKCMD_S_SUCCESS, so a comparison against 0 cannot tell these two apart.
        /// </summary>
        public const int SKCMD_BASE = 0x0;

        /// <summary>
        /// Read commands are numbered from 0x1, while the register and write commands below start
        /// at 0xc8 (200), so the two ranges never overlap.
        /// </summary>
        public const int SKCMD_GET_REG_INFO = 0x1;
        public const int SKCMD_GET_MAC_INFO = 0x2;
        public const int SKCMD_GET_SSID_INFO = 0x3;
        public const int SKCMD_GET_WIFI_INFO = 0x4;

        public const int SKCMD_REGISTER = 0xc8;
        public const int SKCMD_SET_SITE_INFO = 0xc9;
        public const int SKCMD_SET_SSID = 0xca;
        public const int SKCMD_SET_SSIDPW = 0xcb;
        public const int SKCMD_SET_MAC = 0xcc;
        public const int SKCMD_SET_ENABLE_TFTP = 0xcd;
        public const int SKCMD_SET_UPDATE_FW = 0xce;

        public const int SKCMD_SET_WIFICONF = 0xcf;
        #endregion

        #region socket struct
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct _GM_REG_DATA
        {
            /// <summary>
            /// With CharSet.Unicode each ByValTStr character takes 2 bytes, and the marshaler keeps
            /// at most SizeConst - 1 characters plus a null, so uid holds up to 24 characters in 50
            /// bytes.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = UID_LEN + 1)]
            public string uid;

            [MarshalAs(UnmanagedType.Struct)]
            public _GM_SITE_INFO siteInfo;
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct _GM_SITE_DATA
        {
            [MarshalAs(UnmanagedType.Struct)]
            public _GM_SITE_INFO siteInfo;
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct _GM_SITE_INFO
        {
            /// <summary>
            /// The three strings hold at most 46, 10 and 8 characters and marshal as (47 + 11 + 9)
            /// * 2 = 134 bytes.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = IP_LEN + 1)]
            public string ip;        //%s.%s.%s.%s

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = SITE_NAME_SIZE + 1)]
            public string siteName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CAMERA_NAME_SIZE + 1)]
            public string cameraName;
        };

        /// <summary>
        /// All members overlay offset 0, so writing one overwrites the others; the marshaled size
        /// is that of the largest member, srv_regData, at 33*2 + 25*2 + 134 = 250 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]//union
        public struct _SOCKET_DATA
        {
            [FieldOffset(0)]
            [MarshalAs(UnmanagedType.Struct)]
            public _GM_REG_DATA gm_regData;

            [FieldOffset(0)]
            [MarshalAs(UnmanagedType.Struct)]
            public _SRV_REG_DATA srv_regData;

            [FieldOffset(0)]
            [MarshalAs(UnmanagedType.Struct)]
            public _GM_SITE_DATA siteData;

            [FieldOffset(0)]
            [MarshalAs(UnmanagedType.Struct)]
            public _SRV_SSID_DATA ssidData;

            [FieldOffset(0)]
            [MarshalAs(UnmanagedType.Struct)]
            public _SRV_SSIDPW_DATA ssidpwData;

        };

        /// <summary>
        /// It has no StructLayout attribute, but its three ushorts give the same 6 bytes, in the
        /// same order, as the header fields of _SOCKET_MSG, read as unsigned values.
        /// </summary>
        public struct _SOCKET_HEAD
        {
            [MarshalAs(UnmanagedType.U2)]
            public ushort cmdType;
            [MarshalAs(UnmanagedType.U2)]
            public ushort cmd;
            [MarshalAs(UnmanagedType.U2)]
            public ushort status;
        };

        /// <summary>
        /// With Pack = 1 this marshals as the 6-byte header followed directly by the 250-byte
        /// union, 256 bytes in all.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct _SOCKET_MSG
        {
            [MarshalAs(UnmanagedType.I2)]
            public short cmdType;
            [MarshalAs(UnmanagedType.I2)]
            public short cmd;
            [MarshalAs(UnmanagedType.I2)]
            public short status;

            [MarshalAs(UnmanagedType.Struct)]
            public _SOCKET_DATA skData;
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct _SRV_MAC_DATA
        {
            [MarshalAs(UnmanagedType.I2)]
            public short bMacFunc;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAC_LIST_SIZE)]
            public byte[] macData;
        }; // 1026 Bytes

        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct _SRV_REG_DATA
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = SSID_LEN + 1)]
            public string ssid;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = UID_LEN + 1)]
            public string uid;

            [MarshalAs(UnmanagedType.Struct)]
            public _GM_SITE_INFO siteInfo;
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct _SRV_SSIDPW_DATA
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = SSID_PW_LEN + 1)]
            public string ssidpassword;
        };	// 64 Bytes

        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct _SRV_SSID_DATA
        {
            /// <summary>
            /// SizeConst = 2 leaves room for a single character and its null.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public string bSSIDHidden;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = SSID_LEN + 1)]
            public string ssid;
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct _SRV_WIFICONF_DATA
        {
            /// <summary>
            /// Unlike the string-based structs, the SSID, password and MAC list here are raw byte
            /// arrays, so the caller picks their encoding; the fixed sizes add up to 2 + 2 + 33 +
            /// 64 + 1024 = 1125 bytes.
            /// </summary>
            [MarshalAs(UnmanagedType.I2)]
            public short bHidden;
            [MarshalAs(UnmanagedType.I2)]
            public short bMacFunc;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = SSID_LEN + 1)]
            public byte[] ssid;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = SSID_PW_LEN + 1)]
            public byte[] ssidpassword;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAC_LIST_SIZE)]
            public byte[] macData;
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct _SRV_WIFI_DATA
        {
            [MarshalAs(UnmanagedType.I2)]
            public short state;
            /// <summary>
            /// Holds WIFI_VER_SIZE bytes plus one as a raw byte array rather than a string.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = WIFI_VER_SIZE + 1)]
            public byte[] version;
        };  //5+2=7
        #endregion

        #endregion

        #endregion

        // S_MSG.cmdType of the requests (MainWindow.SettingsButtons.cs writes the same 1)
        public enum EMSG_CMD_TYPE { USER_DOWN_LOAD_CMD = 1 }
        /// <summary>
        /// Static, so all code reading or filling the socket message uses this one shared instance;
        /// as a struct, copying it into a local gives a copy whose changes do not write back.
        /// </summary>
        public static _SOCKET_MSG S_MSG;
        public static _SOCKET_HEAD S_HAD;
    }
}//End of Namespace
