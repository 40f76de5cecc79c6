/*
 * Parses a text reply whose fields follow a fixed 15-character prefix and are split by
 * Separate.colon, and stores the values it finds in the shared static G1 record. GetParam removes
 * status words such as SCS or BSY, splits what is left, and picks a handler by the first field
 * "01" and the command id in the second. Each handler range-checks its fields and writes only
 * those that pass, so G1 keeps earlier values for any field that is missing or rejected. The
 * return value is GRP1 plus the command id, which tells the caller which part of G1 was refreshed,
 * or 0 when nothing matched.
 */
using System;
using System.Windows;
using System.Diagnostics;
using System.Windows.Threading;
using System.Text.RegularExpressions;
using PrilaVia;

namespace UiSystem
{ 
    class Talnono
    {
        /// <summary>
        /// GRP1 is added to a command id to form the return code of GetParam. For example, GRP1 +
        /// CMD5 is 0x15, which is 21.
        /// </summary>
        public const byte    GRP1 = 0x10;
        public const byte    CMD3 = 3;
        public const byte    CMD4 = 4;
        public const byte    CMD5 = 5;
        public const byte    CMD7 = 7;
        public const byte    CMD9 = 9;
        public const byte    CMDA = 10;
        /// <summary>
        /// Matches a whole name made of four digits, two digits and two digits joined by dashes,
        /// then an underscore, then three two-digit groups joined by dashes.
        /// </summary>
        public const string  strAviFormat = @"^\d{4}-\d{2}-\d{2}_\d{2}-\d{2}-\d{2}$";

        /// <summary>
        /// Static state that persists across calls. Each successful parse overwrites only the
        /// fields it validates, and the rest keep values from earlier replies.
        /// </summary>
        public static StructVendor._GROUP1  G1;

        /// <summary>
        /// Returns 0 when the reply is too short, has fewer than two fields, or has an unknown
        /// command. Otherwise it returns GRP1 plus the command that filled G1.
        /// </summary>
        public static byte  GetParam(string cmd, string cam, int  line)
        {
            byte    ret = 0;

            if (cmd.Length < 17) return ret;

            // Only the last four characters are cleaned first, so a status word at the very end is
            // removed before the prefix is cut off.
            string strsum = cmd.Substring(cmd.Length - 4, 4);
            strsum = strsum.Replace("SCS", "");
            strsum = strsum.Replace("BSY", "");
            strsum = strsum.Replace("FAL", "");
            strsum = strsum.Replace("NSP", "");
            strsum = strsum.Replace("PGO", "");
            strsum = strsum.Replace("PED", "");
            strsum = strsum.Replace("ZRO", "");

            string s = cmd.Substring(0, cmd.Length - 4) + strsum;
            // Reads from s, so the status word stripped from the tail stays out. For example,
            // "x:5SCS\n" ends in "x:5\n".
            s = s.Substring(15, s.Length - 15);
            s = s.Replace("SCS", "");
            s = s.Replace("BSY", "");
            s = s.Replace("FAL", "");
            s = s.Replace("NSP", "");
            s = s.Replace("PGO", "");
            s = s.Replace("PED", "");
            s = s.Replace("ZRO", "");

            // After the split, tmp[0] is the group ("01") and tmp[1] is the command id. Empty
            // pieces are dropped, so doubled separators do not shift the field indexes.
            string[] tmp = s.Split(Separate.colon, StringSplitOptions.RemoveEmptyEntries);
            if (tmp.Length < 2) return ret;

            if (tmp[0] == "01")
            {
                if (tmp[1] == "A" || tmp[1] == "a")
                {//cmdA
                    // Without separators the text must be "01A" or "01a" followed only by digits.
                    // For example, "01:A:1:12" becomes "01A112", and "112" passes the second
                    // check.
                    if (!Regex.IsMatch(s.Replace(":", ""), "^[aA0-9]*$")) return ret;
                    if (!Regex.IsMatch(s.Replace(":", "").Substring(3), "^[0-9]*$")) return ret;

                    byte tmpByte;
                    if (tmp.Length > 2 && tmp[2].Length < 2)
                    {
                        tmpByte = Convert.ToByte(tmp[2]);
                        if (tmpByte >= 0 && tmpByte < 2) G1.cmdA.rebootSwFunc = tmpByte;
                    }
                    if (tmp.Length > 3 && tmp[3].Length <= 2)
                    {
                        tmpByte = Convert.ToByte(tmp[3]);
                        // Reboot time is kept only from 1 to 23. A value of 0 or 24 leaves the
                        // earlier value in place.
                        if (tmpByte >= 1 && tmpByte < 24) G1.cmdA.rebootSwTime = tmpByte;
                    }

                    // The result 0x1A is not returned here. Control reaches the check below, where
                    // "A" sorts after "9", so 26 is returned.
                    ret = GRP1 + CMDA;
                }
            }


            // Because this is a text comparison, "10" sorts before "9" and passes. It then parses
            // as 10, matches no branch, and gives 0.
            if (String.Compare(tmp[1], "9") > 0) return ret;
            byte cmdId;
            if (!byte.TryParse(tmp[1], out cmdId)) return ret;

            if (tmp[0] == "01" && Convert.ToByte(tmp[1]) == 3)
            {//cmd3
                // Requires at least one digit directly followed by a literal ':' in the cleaned
                // text.
                if (!Regex.IsMatch(s, @"[0-9][:]")) return ret;

                if (tmp.Length > 2) G1.cmd3.cmd_group = tmp[2];
                if (tmp.Length > 3 && tmp[3].Length == 5) G1.cmd3.fw_version = tmp[3];

                ret = GRP1 + CMD3;
            }
            else if (tmp[0] == "01" && Convert.ToByte(tmp[1]) == 4)
            {//cmd4
                if (!Regex.IsMatch(s, @"[0-9][:]")) return ret;

                if (tmp.Length > 5)
                {
                    // Fields 3 and 6 are not read. posttime accepts 0 to 3, and buzzer accepts 0
                    // or 1.
                    if (Convert.ToInt32(tmp[4]) < 4) G1.cmd4.posttime = Convert.ToByte(tmp[4]);
                    if (Convert.ToInt32(tmp[5]) < 2) G1.cmd4.buzzer = Convert.ToByte(tmp[5]);
                }
                if (tmp.Length > 7 && Convert.ToInt32(tmp[7]) < 2) G1.cmd4.recordmode = Convert.ToByte(tmp[7]);
                if (tmp.Length > 8 && Convert.ToInt32(tmp[8]) < 2) G1.cmd4.sdstatus = Convert.ToByte(tmp[8]);
                // recState always comes from the last field, and only when there are at least ten
                // fields and that last field is a single character.
                if (tmp.Length >= 10 && tmp[tmp.Length - 1].Length < 2 && Convert.ToInt32(tmp[tmp.Length - 1]) < 2) 
                    G1.cmd4.recState = Convert.ToByte(tmp[tmp.Length - 1]);

                ret = GRP1 + CMD4;
            }
            else if (tmp[0] == "01" && Convert.ToByte(tmp[1]) == 5)
            {
                if (!Regex.IsMatch(s, @"[0-9][:]")) return ret;

                if (tmp.Length > 2)
                {
                    // Year, month and day are checked by text order, so they need their full
                    // width. "05" is taken as a month, while "5" sorts after "13" and gives 1.
                    if (String.Compare("2037", tmp[2]) > 0 && String.Compare("1970", tmp[2]) < 0)
                        G1.cmd5.Year = Convert.ToInt16(tmp[2]);
                    else
                        G1.cmd5.Year = 1970;
                }
                if (tmp.Length > 3)
                {
                    if (String.Compare("13", tmp[3]) > 0 && String.Compare("00", tmp[3]) < 0)
                        G1.cmd5.Month = Convert.ToByte(tmp[3]);
                    else
                        G1.cmd5.Month = 1;
                }
                if (tmp.Length > 4)
                {
                    if (String.Compare("32", tmp[4]) > 0 && String.Compare("00", tmp[4]) < 0)
                        G1.cmd5.Day = Convert.ToByte(tmp[4]);
                    else
                        G1.cmd5.Day = 1;
                }
                if (tmp.Length > 5)
                {
                    // Hour accepts "00" to "23", and minute and second accept "00" to "59".
                    // Anything else resets the field to 0.
                    if (String.Compare("24", tmp[5]) > 0 && String.Compare("00", tmp[5]) <= 0)
                        G1.cmd5.Hour = Convert.ToByte(tmp[5]);
                    else
                        G1.cmd5.Hour = 0;
                }
                if (tmp.Length > 6)
                {
                    if (String.Compare("60", tmp[6]) > 0 && String.Compare("00", tmp[6]) <= 0)
                        G1.cmd5.Minute = Convert.ToByte(tmp[6]);
                    else
                        G1.cmd5.Minute = 0;
                }
                if (tmp.Length > 7)
                {
                    if (String.Compare("60", tmp[7]) > 0 && String.Compare("00", tmp[7]) <= 0)
                        G1.cmd5.Second = Convert.ToByte(tmp[7]);
                    else
                        G1.cmd5.Second = 0;
                }
                if(tmp.Length > 8)
                {
                    // A single character from "0" to "2" is stored as it is. A longer field stores
                    // only its first digit, and any other single character leaves the earlier
                    // value.
                    if (String.Compare("3", tmp[8]) > 0 && String.Compare("0", tmp[8]) <= 0 && tmp[8].Length == 1)
                        G1.cmd5.ucDateFormat = Convert.ToByte(tmp[8]);
                    else if(tmp[8].Length > 1)
                        G1.cmd5.ucDateFormat = Convert.ToByte(tmp[8].Substring(0, 1));
                }

                ret = GRP1 + CMD5;
            }
            else if (tmp[0] == "01" && Convert.ToByte(tmp[1]) == 7)
            {
                if (!Regex.IsMatch(s, @"[0-9][:]")) return ret;

                byte tmpByte;
                if (tmp.Length > 2 && tmp[2].Length < 2)
                {
                    tmpByte = Convert.ToByte(tmp[2]);
                    if (tmpByte >= 0 && tmpByte < 2) G1.cmd7.ucTimeSync = tmpByte;
                }
                if (tmp.Length > 3 && tmp[3].Length < 3)
                {
                    tmpByte = Convert.ToByte(tmp[3]);
                    if (tmpByte >= 0 && tmpByte < 30) G1.cmd7.ucZoneCity = tmpByte;
                }
                // ucTimeSync may still hold a value from an earlier reply if field 2 was absent or
                // rejected. When it is not 1, ucStatus is cleared.
                if (tmp.Length > 4 && G1.cmd7.ucTimeSync == 1)
                {
                    // A status field longer than one character leaves ucStatus unchanged.
                    if (tmp[4].Length < 2)
                    {
                        tmpByte = Convert.ToByte(tmp[4]);
                        if (tmpByte >= 0 && tmpByte < 2) 
                            G1.cmd7.ucStatus = tmpByte;
                        else
                        {
                            Debugger.Log(0, null, "######  Gps status value error: " + tmpByte + "######\n");
                            G1.cmd7.ucStatus = 0;
                        }
                            
                    }
                }
                else
                    G1.cmd7.ucStatus = 0;

                ret = GRP1 + CMD7;
            }
            else if (tmp[0] == "01" && Convert.ToByte(tmp[1]) == 9)
            {//cmd9
                if (!Regex.IsMatch(s, @"[0-9][:]")) return ret;

                byte tmpByte;
                // Parses the same two fields as the cmdA branch but writes them into cmd9 and
                // returns 0x19, which is 25.
                if (tmp.Length > 2 && tmp[2].Length < 2)
                {
                    tmpByte = Convert.ToByte(tmp[2]);
                    if (tmpByte >= 0 && tmpByte < 2) G1.cmd9.rebootSwFunc = tmpByte;
                }
                if (tmp.Length > 3 && tmp[3].Length <= 2)
                {
                    tmpByte = Convert.ToByte(tmp[3]);
                    if (tmpByte >= 1 && tmpByte < 24) G1.cmd9.rebootSwTime = tmpByte;
                }

                ret = GRP1 + CMD9;
            }

            return ret;
        } 


    }
}
