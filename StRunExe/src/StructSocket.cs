using System;

namespace StRunExe
{
    class StructSocket
    {
        // 輪詢報到封包
        public static StructSocket._SOCKET_MSG S_MSG;
        public static StructSocket._SOCKET_HEAD S_HAD;

        // define
        public const int SRV_PORT = 5168;
        public const int SITE_NAME_SIZE = 10;
        public const int CAMERA_NAME_SIZE = 8;
        public const int SSID_LEN = 32;
        public const int SSID_PW_LEN = 63;
        public const int UID_LEN = 24;
        public const int IP_LEN = 46;
        public const int MAC_LIST_SIZE = 1024;
        public const int WIFI_VER_SIZE = 4;

        // type result
        public const int SKCMD_S_SUCCESS = 0;
        public const int SKCMD_S_FAILURE = 1;

        // command
        public const int SKCMD_BASE = 0;
        public const int SKCMD_GET_REG_INFO = SKCMD_BASE + 1;
        public const int SKCMD_GET_MAC_INFO = SKCMD_BASE + 2;
        public const int SKCMD_GET_SSID_INFO = SKCMD_BASE + 3;
        public const int SKCMD_GET_WIFI_INFO = SKCMD_BASE + 4;
        public const int SKCMD_REGISTER = SKCMD_BASE + 200;
        public const int SKCMD_SET_SITE_INFO = SKCMD_BASE + 201;

        public const int SKCMD_SET_SSID = SKCMD_BASE + 202;
        public const int SKCMD_SET_SSIDPW = SKCMD_BASE + 203;

        public const int SKCMD_SET_MAC = SKCMD_BASE + 204;
        public const int SKCMD_SET_ENABLE_TFTP = SKCMD_BASE + 205;
        public const int SKCMD_SET_UPDATE_FW = SKCMD_BASE + 206;
        public const int SKCMD_SET_WIFICONF = SKCMD_BASE + 207;

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode, Pack = 1)]
        public struct _GM_REG_DATA
        {
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = UID_LEN + 1)]
            public String uid;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            public _GM_SITE_INFO siteInfo;
        }


        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode, Pack = 1)]
        public struct _GM_SITE_DATA
        {
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            public _GM_SITE_INFO siteInfo;
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode, Pack = 1)]
        public struct _GM_SITE_INFO
        {
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = IP_LEN + 1)]
            public String ip;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = SITE_NAME_SIZE + 1)]
            public String siteName;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = CAMERA_NAME_SIZE + 1)]
            public String cameraName;
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
        public struct _SOCKET_DATA
        {
            [System.Runtime.InteropServices.FieldOffset(0)]
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            public _GM_REG_DATA gm_regData;

            [System.Runtime.InteropServices.FieldOffset(0)]
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            public _SRV_REG_DATA srv_regData;

            [System.Runtime.InteropServices.FieldOffset(0)]
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            public _GM_SITE_DATA siteData;

            [System.Runtime.InteropServices.FieldOffset(0)]
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            public _SRV_SSID_DATA ssidData;

            [System.Runtime.InteropServices.FieldOffset(0)]
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            public _SRV_SSIDPW_DATA ssidpwData;
        }
        public struct _SOCKET_HEAD
        {
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)]
            public UInt16 cmdType;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)]
            public UInt16 cmd;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)]
            public UInt16 status;
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode, Pack = 1)]
        public struct _SOCKET_MSG
        {
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I2)]
            public Int16 cmdType;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I2)]
            public Int16 cmd;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I2)]
            public Int16 status;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            public _SOCKET_DATA skData;
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode, Pack = 1)]
        public struct _SRV_MAC_DATA
        {
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I2)]
            public Int16 bMacFunc;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = MAC_LIST_SIZE)]
            public Byte[] macData;

        }
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode, Pack = 1)]
        public struct _SRV_REG_DATA
        {
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = SSID_LEN + 1)]
            public String ssid;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = UID_LEN + 1)]
            public String uid;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            public _GM_SITE_INFO siteInfo;
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode, Pack = 1)]
        public struct _SRV_SSIDPW_DATA
        {
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = SSID_PW_LEN + 1)]
            public String ssidpassword;
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode, Pack = 1)]
        public struct _SRV_SSID_DATA
        {
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 2)]
            public String bSSIDHidden;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = SSID_LEN + 1)]
            public String ssid;
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode, Pack = 1)]
        public struct _SRV_WIFICONF_DATA
        {
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I2)]
            public Int16 bHidden;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I2)]
            public Int16 bMacFunc;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = SSID_LEN + 1)]
            public Byte[] ssid;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = SSID_PW_LEN)]
            public Byte[] ssidpassword;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = MAC_LIST_SIZE)]
            public Byte[] macData;
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode, Pack = 1)]
        public struct _SRV_WIFI_DATA
        {
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I2)]
            public Int16 state;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = WIFI_VER_SIZE + 1)]
            public Byte[] version;
        }
    }
}
