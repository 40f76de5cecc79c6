using System;
using System.Text.RegularExpressions;
using PrilaVia;

namespace UiLive
{
    /// <summary>
    /// Group 01 replies the live page reads: 01:1 picture settings, 01:5 device time (the
    /// snapshot stamp) and 01:6 site number / camera name, parsed as FenvaTor's Talnono does.
    /// </summary>
    public class Talnono
    {
        public enum CMD : uint
        {
            LIVE_GET = Win.MSG_LIVE_TLGETCMD,
            LIVE_SET = Win.MSG_LIVE_TLSETCMD,
        }

        public const byte GRP1 = 0x10;
        public const byte CMD1 = 1;
        public const byte CMD5 = 5;
        public const byte CMD6 = 6;

        public struct _DVR_PARAM
        {
            public byte frameRate;
            public byte resolution;     // 1-based: D1=1, 720P=2, 1080P=3
            public byte quality;
        }

        public struct _SiteNo
        {
            public string siteNo;
            public string camName;
        }

        public struct _GROUP1
        {
            public _DVR_PARAM cmd1;
            /// <summary>Device time as "yyyy-MM-dd_HH-mm-ss"; the page drops the first two digits.</summary>
            public string cmd5;
            public _SiteNo cmd6;
        }

        public static _GROUP1 G1;

        // 01:5 fields kept between replies, as FenvaTor keeps them in G1.cmd5.
        static short Year = 1970;
        static byte Month = 1, Day = 1, Hour, Minute, Second;

        /// <summary>
        /// Parses one device reply into G1 and returns GRP1 | command (0x11, 0x15, 0x16), or 0 when
        /// the reply is not one of these or fails its check.
        /// </summary>
        public static byte GetParam(string cmd, string cam, int line)
        {
            byte ret = 0;

            if (cmd.Length < 17)
                return ret;

            string strsum = cmd.Substring(cmd.Length - 4, 4).Replace("SCS", "").Replace("BSY", "").Replace("FAL", "").Replace("NSP", "").Replace("PGO", "").Replace("PED", "").Replace("ZRO", "");
            string strtmp = cmd.Substring(0, cmd.Length - 4) + strsum;
            strtmp = strtmp.Substring(15, strtmp.Length - 15).Replace("SCS", "").Replace("BSY", "").Replace("FAL", "").Replace("NSP", "").Replace("PGO", "").Replace("PED", "").Replace("ZRO", "");
            string[] stringSeparators = new string[] { ":", "\n" };
            string[] itemCollection = strtmp.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);

            if (itemCollection.Length < 2 || string.IsNullOrEmpty(itemCollection[1]))
                return ret;
            if (string.Compare(itemCollection[1], "9") > 0 && itemCollection[1] != "A" && itemCollection[1] != "a")
                return ret;

            if (itemCollection[0] == "01" && itemCollection[1] == "1")
            {
                if (!Regex.IsMatch(strtmp.Replace(":", ""), @"^[0-9]*$"))
                    return ret;

                if (itemCollection.Length > 2)
                    if (itemCollection[2].Length == 1 && Convert.ToInt32(itemCollection[2]) < 10)
                        G1.cmd1.frameRate = Convert.ToByte(itemCollection[2]);
                if (itemCollection.Length > 3)
                    if (itemCollection[3].Length == 1 && Convert.ToInt32(itemCollection[3]) < 4)
                        G1.cmd1.resolution = Convert.ToByte(itemCollection[3]);
                if (itemCollection.Length > 4)
                    if (itemCollection[4].Length == 1 && Convert.ToInt32(itemCollection[4]) < 6)
                        G1.cmd1.quality = Convert.ToByte(itemCollection[4]);

                ret = GRP1 | CMD1;
            }
            else if (itemCollection[0] == "01" && itemCollection[1] == "5")
            {
                if (!Regex.IsMatch(strtmp.Replace(":", ""), @"^[0-9]*$"))
                    return ret;

                if (itemCollection.Length > 2)
                    if (String.Compare("2037", itemCollection[2]) > 0 && String.Compare("1970", itemCollection[2]) < 0)
                        Year = Convert.ToInt16(itemCollection[2]);
                    else
                        Year = 1970;
                if (itemCollection.Length > 3)
                    if (string.Compare("13", itemCollection[3]) > 0 && string.Compare("00", itemCollection[3]) < 0)
                        Month = Convert.ToByte(itemCollection[3]);
                    else
                        Month = 1;
                if (itemCollection.Length > 4)
                    if (string.Compare("32", itemCollection[4]) > 0 && string.Compare("00", itemCollection[4]) < 0)
                        Day = Convert.ToByte(itemCollection[4]);
                    else
                        Day = 1;
                if (itemCollection.Length > 5)
                    if (string.Compare("24", itemCollection[5]) > 0 && string.Compare("00", itemCollection[5]) <= 0)
                        Hour = Convert.ToByte(itemCollection[5]);
                    else
                        Hour = 0;
                if (itemCollection.Length > 6)
                    if (string.Compare("60", itemCollection[6]) > 0 && string.Compare("00", itemCollection[6]) <= 0)
                        Minute = Convert.ToByte(itemCollection[6]);
                    else
                        Minute = 0;
                if (itemCollection.Length > 7)
                    if (string.Compare("60", itemCollection[7]) > 0 && string.Compare("00", itemCollection[7]) <= 0)
                        Second = Convert.ToByte(itemCollection[7]);
                    else
                        Second = 0;

                G1.cmd5 = String.Format("{0:D4}-{1:D2}-{2:D2}_{3:D2}-{4:D2}-{5:D2}", Year, Month, Day, Hour, Minute, Second);
                ret = GRP1 | CMD5;
            }
            else if (itemCollection[0] == "01" && itemCollection[1] == "6")
            {
                if (!Regex.IsMatch(strtmp, @"[A-Za-z0-9_\ \-][:]+"))
                    return ret;

                if (itemCollection.Length > 2)
                    if (itemCollection[2].Length <= 10)
                        G1.cmd6.siteNo = itemCollection[2];
                if (itemCollection.Length > 3)
                    if (itemCollection[3].Length <= 8)
                        G1.cmd6.camName = itemCollection[3];

                ret = GRP1 | CMD6;
            }

            return ret;
        }

        /// <summary>Keeps only ASCII letters and digits, the characters the name boxes accept.</summary>
        public static string RemoveNonAlphanumeric(string str)
        {
            return Regex.Replace(str, "[^A-Za-z0-9]", "");
        }
    }
}
