/*
 * Declares fixed binary layouts for moving data to and from unmanaged memory through marshaling.
 * Small leaf structs of single bytes and fixed-width strings are nested, in declared order, inside
 * two aggregate structs. No struct sets a StructLayout, so C# uses sequential layout and the
 * marshaler reads the fields top to bottom. Reordering, adding or resizing any field shifts every
 * later offset in the aggregates.
 */
using System;
using System.Runtime.InteropServices;

namespace UiSystem
{
    class StructVendor
    {
        /// <summary>
        /// Marshals to eight bytes: the two-byte year first, then six single-byte fields, so the
        /// struct has two-byte alignment.
        /// </summary>
        public struct _DateTime
        {
            /// <summary>
            /// U2 makes the year an unsigned two-byte native field, even though the managed field
            /// is a signed Int16.
            /// </summary>
            [MarshalAs(UnmanagedType.U2)]
            public System.Int16 Year;
            [MarshalAs(UnmanagedType.U1)]
            public System.Byte Month;
            [MarshalAs(UnmanagedType.U1)]
            public System.Byte Day;
            [MarshalAs(UnmanagedType.U1)]
            public System.Byte Hour;
            [MarshalAs(UnmanagedType.U1)]
            public System.Byte Minute;
            [MarshalAs(UnmanagedType.U1)]
            public System.Byte Second;
            [MarshalAs(UnmanagedType.U1)]
            public System.Byte ucDateFormat;
        }

        public struct _SYRBInfo
        {
            [MarshalAs(UnmanagedType.U1)]
            public System.Byte rebootSwFunc;	//1：开启；2：关闭
            [MarshalAs(UnmanagedType.U1)]
            public System.Byte rebootSwTime;	//0：8点；1：9点；2：10点；.........23点
        }

        public struct _WFRBInfo
        {
            [MarshalAs(UnmanagedType.U1)]
            public System.Byte rebootSwFunc;	//1：开启；2：关闭
            [MarshalAs(UnmanagedType.U1)]
            public System.Byte rebootSwTime;	//30,45,60,75,90,105,120.....1230 （每15分钟一档）
        }

        public struct _GpsInfo
        {
            [MarshalAs(UnmanagedType.U1)]
            public System.Byte ucTimeSync;       //1-1分钟,2-5分钟,3-10分，4-30分，5-60分，
            [MarshalAs(UnmanagedType.U1)]
            public System.Byte ucZoneCity;       //城市列表
            [MarshalAs(UnmanagedType.U1)]
            public System.Byte ucStatus;         //1,表示成功，0，表示失败，其他，表示获取中。
        }

        /// <summary>
        /// Seven one-byte fields, then the 8-byte string, then one more byte, give a 16-byte block
        /// with no padding.
        /// </summary>
        public struct Cmd014
        {
            [MarshalAs(UnmanagedType.U1)]
            public System.Byte liveIdx;
            [MarshalAs(UnmanagedType.U1)]
            public System.Byte battery;
            [MarshalAs(UnmanagedType.U1)]
            public System.Byte posttime;
            [MarshalAs(UnmanagedType.U1)]
            public System.Byte buzzer;
            [MarshalAs(UnmanagedType.U1)]
            public System.Byte audio;
            [MarshalAs(UnmanagedType.U1)]
            public System.Byte recordmode;
            [MarshalAs(UnmanagedType.U1)]
            public System.Byte sdstatus;

            /// <summary>
            /// With the default ANSI character set this takes exactly 8 bytes inline. When writing
            /// from managed code the marshaler keeps room for a terminating null, so at most 7
            /// characters are written.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public System.String strUid;
            [MarshalAs(UnmanagedType.U1)]
            public System.Byte recState;
        };

        /// <summary>
        /// Three fixed ANSI strings of 2, 4 and 4 bytes make a 10-byte block. The 2-byte buffer
        /// holds only one character plus its null when written from managed code.
        /// </summary>
        public struct Cmd013
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
            public System.String cmd_group;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public System.String fw_version;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
            public System.String customer_no;
        };

        /// <summary>
        /// Two fixed strings of 10 and 8 bytes, 18 bytes in total.
        /// </summary>
        public struct Cmd016
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
            public System.String siteNo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public System.String camName;
        };

        /// <summary>
        /// Nested structs sit inline in field order: Cmd013 at offset 0, Cmd014 at 10, _DateTime at
        /// 26, Cmd016 at 34, _GpsInfo at 52, _WFRBInfo at 55 and _SYRBInfo at 57, ending at 59. The
        /// two-byte alignment from the year then rounds Marshal.SizeOf up to 60.
        /// </summary>
        public struct _GROUP1
        {
            [MarshalAs(UnmanagedType.Struct)]
            public StructVendor.Cmd013 cmd3;
            [MarshalAs(UnmanagedType.Struct)]
            public StructVendor.Cmd014 cmd4;
            [MarshalAs(UnmanagedType.Struct)]
            public StructVendor._DateTime cmd5;
            [MarshalAs(UnmanagedType.Struct)]
            public StructVendor.Cmd016 cmd6;
            [MarshalAs(UnmanagedType.Struct)]
            public StructVendor._GpsInfo cmd7;
            [MarshalAs(UnmanagedType.Struct)]
            public StructVendor._WFRBInfo cmd9;
            [MarshalAs(UnmanagedType.Struct)]
            public StructVendor._SYRBInfo cmdA;
        };

        /// <summary>
        /// _FormatDisk uses the same status code list as this struct, and both marshal to a single
        /// byte.
        /// </summary>
        public struct _SdCardStatus
        {
            [MarshalAs(UnmanagedType.U1)]
            public System.Byte status;	//0: 没有ＳＤ卡　1：格式化中　２：格式化失败　３：未知分区　４：　已经格式化　５：在录像  6：SD卡满  7：SD卡检测中
        }

        public struct _FormatDisk
        {
            [MarshalAs(UnmanagedType.U1)]
            public System.Byte status;	//0: 没有ＳＤ卡　1：格式化中　２：格式化失败　３：未知分区　４：　已经格式化　５：在录像  6：SD卡满  7：SD卡检测中
        }

        public struct _RemoteUpgrade
        {
            [MarshalAs(UnmanagedType.U1)]
            public System.Byte status;
        }

        /// <summary>
        /// Three one-byte structs packed back to back, 3 bytes in total, with the SD card status at
        /// offset 0.
        /// </summary>
        public struct _GROUP3
        {
            [MarshalAs(UnmanagedType.Struct)]
            public StructVendor._SdCardStatus cmd1;
            [MarshalAs(UnmanagedType.Struct)]
            public StructVendor._FormatDisk cmd4;
            [MarshalAs(UnmanagedType.Struct)]
            public StructVendor._RemoteUpgrade cmd5;
        };
    }
}
