using System;
using System.Text.RegularExpressions;
using PrilaVia;

namespace UiWiFi
{
    /// <summary>
    /// Group 05 replies the Wi-Fi page reads. Each "Talnono_GetCMD:05:x:..." reply carries the
    /// fields in the order its set command sends them:
    /// 05:1:ssid:pass:hidden, 05:3:policy:macs, 05:5:band, 05:A:mode, 05:B:ip:gw:mask:dns1:dns2.
    /// </summary>
    public class Talnono
    {
        public const byte GRP5 = 0x50;
        public const byte CMD1 = 0x01;
        public const byte CMD3 = 0x03;
        public const byte CMD5 = 0x05;
        public const byte CMDA = 0x0a;
        public const byte CMDB = 0x0b;

        public struct _SSID
        {
            public string ssid;
            public string pass;
            public byte hidden;         // 0 shown, 1 hidden
        }

        public struct _MacFilter
        {
            public byte filter;         // PolicyCB index
            public string total_mac;    // runs of 12 hex digits, no separators
        }

        public struct _Band
        {
            public byte wifi_band;      // FreqBandCB index
        }

        public struct _IpMode
        {
            public byte ip_assignment;  // ipModeCB index, 0 = static
        }

        public struct _IpSet
        {
            public string ip;
            public string gw;
            public string mask;
            public string dns1;
            public string dns2;
        }

        public struct _GROUP5
        {
            public _SSID cmd1;
            public _MacFilter cmd3;
            public _Band cmd5;
            public _IpMode cmda;
            public _IpSet cmdb;
        }

        public static _GROUP5 G5;

        /// <summary>
        /// Parses one device reply into G5 and returns GRP5 | command (0x51, 0x53, 0x55, 0x5A,
        /// 0x5B), or 0 when the reply is not one of these or a field would break the page.
        /// </summary>
        public static byte GetParam(string cmd, string cam, int line)
        {
            byte ret = 0;

            if (cmd.Length < 17) return ret;

            string[] tmp = cmd.Substring(15).Split(Separate.colon, StringSplitOptions.RemoveEmptyEntries);
            if (tmp.Length < 3 || tmp[0] != "05") return ret;

            switch (tmp[1].ToUpper())
            {
                case "1":
                    if (tmp.Length < 5 || (tmp[4] != "0" && tmp[4] != "1")) return ret;
                    G5.cmd1.ssid = tmp[2];
                    G5.cmd1.pass = tmp[3];
                    G5.cmd1.hidden = Convert.ToByte(tmp[4]);
                    ret = GRP5 | CMD1;
                    break;
                case "3":
                    // The page cuts the list into 12-digit pieces, so any other length is refused.
                    string macs = tmp.Length > 3 ? tmp[3] : "";
                    if (!Regex.IsMatch(tmp[2], "^[01]$") || !Regex.IsMatch(macs, "^([0-9A-Fa-f]{12})*$")) return ret;
                    G5.cmd3.filter = Convert.ToByte(tmp[2]);
                    G5.cmd3.total_mac = macs;
                    ret = GRP5 | CMD3;
                    break;
                case "5":
                    if (!Regex.IsMatch(tmp[2], "^[0-9]$")) return ret;
                    G5.cmd5.wifi_band = Convert.ToByte(tmp[2]);
                    ret = GRP5 | CMD5;
                    break;
                case "A":
                    if (!Regex.IsMatch(tmp[2], "^[0-9]$")) return ret;
                    G5.cmda.ip_assignment = Convert.ToByte(tmp[2]);
                    ret = GRP5 | CMDA;
                    break;
                case "B":
                    // The page splits each address on '.' and reads four parts.
                    if (tmp.Length < 7) return ret;
                    for (int i = 2; i < 7; i++)
                        if (!Regex.IsMatch(tmp[i], @"^\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}$")) return ret;
                    G5.cmdb.ip = tmp[2];
                    G5.cmdb.gw = tmp[3];
                    G5.cmdb.mask = tmp[4];
                    G5.cmdb.dns1 = tmp[5];
                    G5.cmdb.dns2 = tmp[6];
                    ret = GRP5 | CMDB;
                    break;
            }

            return ret;
        }
    }
}
