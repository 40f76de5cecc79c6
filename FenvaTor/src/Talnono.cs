/*
 * Parses a text reply into group and command fields, copies the checked values into the matching
 * StructVendor record (G1, G3 or G4), and returns a code whose high nibble is the group and low
 * nibble the command, or 0 when the reply is rejected. GetParam works in stages: it strips status
 * words from the reply, splits it into fields, and branches on the first two fields. Each branch
 * validates the fields before storing them, and any rejection returns 0. KillProcess ends every
 * running process with a given name. The nested structs and byte constants hold connection state,
 * marshalled settings, counters, and the group and command codes GetParam returns.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Drawing;
using System.Windows;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Diagnostics;
using System.Text.RegularExpressions;
namespace FenvaTor
{
    class Talnono
    {
        /// <summary>
        /// Pairs a Socket with its IP and MAC address strings and a status byte; STATUS.PING_5168
        /// has the value 0x04, a single bit that fits in that byte.
        /// </summary>
        public struct _SOCKET_STREE_OBJECT
        {
            // bit 4: once connected, ask for the registration info (as SFLAGS.SF4)
            public enum STATUS { PING_5168 = 4 }
            public Socket s;
            public byte Status;
            public string strIPAddr;
            public string strNetworkMac;
        }
        /// <summary>
        /// Holds one image buffer together with a byte-sized frame draw counter.
        /// </summary>
        public struct _LIVE_OBJ
        {
            public byte[] ImgBuf;
            public byte FrameDrawCnt;
        }
        /// <summary>
        /// When marshalled, each ByValTStr string is copied inline as a fixed-length character
        /// array of SizeConst characters (32, 16, 8 and 63). Longer text is cut so a terminator
        /// fits, which leaves at most SizeConst - 1 usable characters.
        /// </summary>
        public struct _WIFICONF_DATA
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string ssid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string AuthMode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            public string EncrypType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 63)]
            public string password;

        };
        /// <summary>
        /// Byte-sized event counters, each marked to marshal as one unsigned byte.
        /// </summary>
        public struct _COUNTER_OBJECT
        {
            [MarshalAs(UnmanagedType.U1)]
            public byte uc0e0Cnt;                         // SDカード取り外し時カウントアップ
            [MarshalAs(UnmanagedType.U1)]
            public byte uc0e1Cnt;                         // SDカードリースト取得完了時カウントアップ
            [MarshalAs(UnmanagedType.U1)]
            public byte ucRmResetValue;					// リマインダ　リセットボタン押下時　＝　1
            [MarshalAs(UnmanagedType.U1)]
            public byte ucSdListInitCnt;                  // Filelist Class の初期化回数カウント
            [MarshalAs(UnmanagedType.U1)]
            public byte ucH264CutCnt;					// h264切り抜き(1秒単位)カウント
            [MarshalAs(UnmanagedType.U1)]
            public byte ucDownloadCnt;					// ダウンロード/プレイヤー画像取得画面でonのカウント
            [MarshalAs(UnmanagedType.U1)]
            public byte SdPlugReConnCnt;                  // 接続成功メッセージを受け取った回数
            [MarshalAs(UnmanagedType.U1)]
            public byte DnWant01e0Cnt;                    // ダウンロードのSDカードリストが欲しいので取得する
            [MarshalAs(UnmanagedType.U1)]
            public byte MsgTopCnt;
            [MarshalAs(UnmanagedType.U1)]
            public UInt32 DnSDFileCnt;                    // SDのファイルが新規にあることを通知
            [MarshalAs(UnmanagedType.U1)]
            public byte WiFUpdateFailCnt;                  // WiFi更新失敗の回数
            [MarshalAs(UnmanagedType.U1)]
            public byte set01hCnt;                        // 取得カウント回数
            [MarshalAs(UnmanagedType.U1)]
            public byte set01eCnt;                        // 取得カウント回数
            [MarshalAs(UnmanagedType.U1)]
            public byte set01mCnt;                        // 取得カウント回数
            [MarshalAs(UnmanagedType.U1)]
            public byte netChgCnt;                        // ネットワーク切替完了した回数
            [MarshalAs(UnmanagedType.U1)]
            public byte WiReConnEndCnt;                   // WiFi接続完了回数 diconnの再設定完了した回数
            [MarshalAs(UnmanagedType.U1)]
            public byte GetRegINFOCnt;                    // 取得カウント回数
            [MarshalAs(UnmanagedType.U1)]
            public byte GetMacINFOCnt;                    // 取得カウント回数
            [MarshalAs(UnmanagedType.U1)]
            public byte Dn01e1lstCnt;                     // ファイル一覧再取得
            [MarshalAs(UnmanagedType.U1)]
            public byte PlayNexfileIdCnt;                 // 再生準備の際に取得した次のIdを更新
            [MarshalAs(UnmanagedType.U1)]
            public byte formatEventCnt;                   // フォーマット失敗のカウント
        };

        public const byte SnapshotTrigger = 0x02;
        /* GROUP	*/
        public const byte GRP1 = (0x01 << 4);
        /// <summary>
        /// Groups occupy the high nibble (GRP1 = 0x10 through GRP4 = 0x40) and commands the low
        /// nibble. That is why GetParam can return GRP3 | CMD4 = 0x34 and a caller can split it
        /// back into group 3 and command 4.
        /// </summary>
        public const byte GRP2 = (0x02 << 4);
        public const byte GRP3 = (0x03 << 4);
        public const byte GRP4 = (0x04 << 4);
        /* COMMAND	*/
        public const byte CMD1 = 0x01;                        /* Camera Command	*/
        public const byte CMD2 = 0x02;                        /* Image Snapshot	*/
        public const byte CMD3 = 0x03;                        /* Version		*/
        public const byte CMD4 = 0x04;                        /* Video Recording Status	*/
        public const byte CMD5 = 0x05;                        /* Calender		*/
        public const byte CMD6 = 0x06;                        /* Site numver / Each Camera name	*/
        public const byte CMD7 = 0x07;                        /* GPS mode settings */
        public const byte CMD8 = 0x08;                        /* SD function settings */
        public const byte CMD9 = 0x09;                        /* Re boot switch */
        /// <summary>
        /// CMD9 and CMDA carry the same note, but GetParam parses them into separate records,
        /// G1.cmd9 and G1.cmda.
        /// </summary>
        public const byte CMDA = 0x0a;                        /* Re boot switch  */

        public static string strAppData;
        public static string strAviAllFile;
        public static string strH264AllFile;
        /// <summary>
        /// Anchored at both ends, so a name matches only when it is exactly four digits, hyphen,
        /// two digits, hyphen, two digits, underscore, then three two-digit groups joined by
        /// hyphens, with no extension.
        /// </summary>
        public const string strAviFormat = @"^\d{4}-\d{2}-\d{2}_\d{2}-\d{2}-\d{2}$";


        //コマンドから各パラメータを抜き出す
        public static byte GetParam(string cmd, string cam, int line)
        {
            // ret stays 0 on every rejection path, so a return of 0 means nothing was recognised;
            // each accepted branch sets it to its GRP | CMD code.
            byte ret = 0;

            // A reply needs more than the 15-character prefix that is cut below, plus at least two
            // payload characters.
            if (cmd.Length < 17)
                return ret;

            // Only the last four characters are stripped here. For example, a reply ending in
            // "4SCS" keeps just "4" as its tail before the text is rejoined.
            string strsum = cmd.Substring(cmd.Length - 4, 4).Replace("SCS", "").Replace("BSY", "").Replace("FAL", "").Replace("NSP", "").Replace("PGO", "").Replace("PED", "").Replace("ZRO", "");
            string strtmp = cmd.Substring(0, cmd.Length - 4) + strsum;
            // Only the first 15 characters of the stripped copy are dropped; status words
            // anywhere in the rest are removed as well. A reply shorter than 17
            // characters is ignored, so at least two characters of payload remain.
            strtmp = strtmp.Substring(15, strtmp.Length - 15).Replace("SCS", "").Replace("BSY", "").Replace("FAL", "").Replace("NSP", "").Replace("PGO", "").Replace("PED", "").Replace("ZRO", "");
            // Colons and newlines both end a field.
            string[] stringSeparators = new string[] { ":", "\n" };
            // RemoveEmptyEntries drops the empty strings between repeated separators, so "01::1"
            // splits into ["01", "1"]. A missing field therefore shifts the later fields left
            // rather than leaving a gap.
            string[] itemCollection = strtmp.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);

            // A payload with fewer than two fields, or an empty command field, returns 0.
            if (itemCollection.Length < 2 || string.IsNullOrEmpty(itemCollection[1]))
                return ret;
            // Any command field that sorts after "9" other than A or a is rejected here, for
            // example "B".
            if (string.Compare(itemCollection[1], "9") > 0 && itemCollection[1] != "A" && itemCollection[1] != "a")
                return ret;

            // Trace: a payload of "01:1:3:2:4" gives fields ["01","1","3","2","4"], which sets
            // frameRate 3, resolution 2 and quality 4 and returns 0x11.
            if (itemCollection[0] == "01" && itemCollection[1] == "1")
            {
                // The payload, without its colons, must be all digits. In .NET, $ also matches
                // before a final newline, so a single trailing newline still passes.
                if (!Regex.IsMatch(strtmp.Replace(":", ""), @"^[0-9]*$"))
                    return ret;

                // imgProperty is set as soon as the digit check passes, even if none of the
                // optional fields below are present or in range.
                StructVendor.G1.cmd1.imgProperty = 1;

                // Each optional field is stored only if it is a single digit under its limit:
                // frame rate 0–9, resolution 0–3, quality 0–5. A field that fails its check leaves
                // the previous value in place.
                if (itemCollection.Length > 2)
                    if (itemCollection[2].Length == 1 && Convert.ToInt32(itemCollection[2]) < 10)
                        StructVendor.G1.cmd1.frameRate = System.Convert.ToByte(itemCollection[2]);
                if (itemCollection.Length > 3)
                    if (itemCollection[3].Length == 1 && Convert.ToInt32(itemCollection[3]) < 4)
                        StructVendor.G1.cmd1.resolution = System.Convert.ToByte(itemCollection[3]);
                if (itemCollection.Length > 4)
                    if (itemCollection[4].Length == 1 && Convert.ToInt32(itemCollection[4]) < 6)
                        StructVendor.G1.cmd1.quality = System.Convert.ToByte(itemCollection[4]);

                ret = GRP1 | CMD1;
            }
            else if (itemCollection[0] == "01" && itemCollection[1] == "2")
            {
                if (!Regex.IsMatch(strtmp.Replace(":", ""), @"^[0-9]*$"))
                    return ret;

                // Command 2 carries no values; a payload of digits and colons is enough to return
                // 0x12.
                ret = GRP1 | CMD2;
            }
            else if (itemCollection[0] == "01" && itemCollection[1] == "3")
            {
                if (itemCollection.Length > 3)
                {
                    // A version field starting with "B" is allowed one letter: field 2 and the
                    // rest of field 3 must be digits. Without the B, the whole payload must be
                    // digits.
                    if (string.Compare(itemCollection[3].Substring(0, 1), "B") == 0)
                    {
                        if (!Regex.IsMatch(itemCollection[2], @"^[0-9]*$") || !Regex.IsMatch(itemCollection[3].Substring(1), @"^[0-9]*$"))
                            return ret;
                    }
                    else
                    {
                        if (!Regex.IsMatch(strtmp.Replace(":", ""), @"^[0-9]*$"))
                            return ret;
                    }
                }
                else
                {
                    if (!Regex.IsMatch(strtmp.Replace(":", ""), @"^[0-9]*$"))
                        return ret;
                }

                if (itemCollection.Length > 2)
                    StructVendor.G1.cmd3.cmd_group = itemCollection[2];
                // fw_version is replaced only by a five-character field, such as "B" followed by
                // four digits, while cmd_group takes field 2 at any length.
                if (itemCollection.Length > 3)
                    if (itemCollection[3].Length == 5)
                        StructVendor.G1.cmd3.fw_version = itemCollection[3];

                ret = GRP1 | CMD3;
            }
            else if (itemCollection[0] == "01" && itemCollection[1] == "4")
            {
                if (!Regex.IsMatch(strtmp.Replace(":", ""), @"^[0-9]*$"))
                    return ret;

                // Fields 2, 3 and 6 are not read; posttime (0–3) and buzzer (0–1) need at least
                // six fields, recordmode needs eight and sdstatus nine.
                if (itemCollection.Length > 5)
                {
                    if (Convert.ToInt32(itemCollection[4]) < 4)
                        StructVendor.G1.cmd4.posttime = System.Convert.ToByte(itemCollection[4]);
                    if (Convert.ToInt32(itemCollection[5]) < 2)
                        StructVendor.G1.cmd4.buzzer = System.Convert.ToByte(itemCollection[5]);
                }
                if (itemCollection.Length > 7)
                {
                    if (Convert.ToInt32(itemCollection[7]) < 2)
                        StructVendor.G1.cmd4.recordmode = System.Convert.ToByte(itemCollection[7]);
                }
                if (itemCollection.Length > 8)
                {
                    if (Convert.ToInt32(itemCollection[8]) < 2)
                        StructVendor.G1.cmd4.sdstatus = System.Convert.ToByte(itemCollection[8]);
                }
                // recState comes from the last field, not a fixed index, and only when there are
                // at least ten fields and that last field is a single 0 or 1.
                if (itemCollection.Length >= 10)
                {
                    if (itemCollection[itemCollection.Length - 1].Length < 2)
                    {
                        if (Convert.ToInt32(itemCollection[itemCollection.Length - 1]) < 2)
                            StructVendor.G1.cmd4.recState = System.Convert.ToByte(itemCollection[itemCollection.Length - 1]);
                    }
                }
                ret = GRP1 | CMD4;
            }
            else if (itemCollection[0] == "01" && itemCollection[1] == "5")
            {
                if (!Regex.IsMatch(strtmp.Replace(":", ""), @"^[0-9]*$"))
                    return ret;

                // Range checks here compare text, so fields are expected zero-padded: "2024" lies
                // strictly between "1970" and "2037" and is kept, while anything outside that
                // range resets Year to 1970.
                if (itemCollection.Length > 2)
                    if (String.Compare("2037", itemCollection[2]) > 0 && String.Compare("1970",  itemCollection[2]) < 0)
                        StructVendor.G1.cmd5.Year = System.Convert.ToInt16(itemCollection[2]);
                    else
                        StructVendor.G1.cmd5.Year = 1970;
                // Because the comparison is textual, "05" is accepted but an unpadded "5" sorts
                // after "13" and falls back to month 1.
                if (itemCollection.Length > 3)
                    if (string.Compare("13", itemCollection[3]) > 0 && string.Compare("00", itemCollection[3]) < 0)
                        StructVendor.G1.cmd5.Month = System.Convert.ToByte(itemCollection[3]);
                    else
                        StructVendor.G1.cmd5.Month = 1;
                if (itemCollection.Length > 4)
                    if (string.Compare("32", itemCollection[4]) > 0 && string.Compare("00", itemCollection[4]) < 0)
                        StructVendor.G1.cmd5.Day = System.Convert.ToByte(itemCollection[4]);
                    else
                        StructVendor.G1.cmd5.Day = 1;
                // Hour, minute and second accept "00" (the lower bound is inclusive) and fall back
                // to 0, whereas month and day exclude "00" and fall back to 1.
                if (itemCollection.Length > 5)
                    if (string.Compare("24", itemCollection[5]) > 0 && string.Compare("00", itemCollection[5]) <= 0)
                        StructVendor.G1.cmd5.Hour = System.Convert.ToByte(itemCollection[5]);
                    else
                        StructVendor.G1.cmd5.Hour = 0;
                if (itemCollection.Length > 6)
                    if (string.Compare("60", itemCollection[6]) > 0 && string.Compare("00", itemCollection[6]) <= 0)
                        StructVendor.G1.cmd5.Minute = System.Convert.ToByte(itemCollection[6]);
                    else
                        StructVendor.G1.cmd5.Minute = 0;
                if (itemCollection.Length > 7)
                    if (string.Compare("60", itemCollection[7]) > 0 && string.Compare("00", itemCollection[7]) <= 0)
                        StructVendor.G1.cmd5.Second = System.Convert.ToByte(itemCollection[7]);
                    else
                        StructVendor.G1.cmd5.Second = 0;
                // A single character from 0 to 2 is stored, and a longer field contributes only
                // its first character. A single character of 3 or more leaves ucDateFormat
                // unchanged.
                if (itemCollection.Length > 8)
                    if (string.Compare("3", itemCollection[8]) > 0 && string.Compare("0", itemCollection[8]) <= 0 && itemCollection[8].Length == 1)
                        StructVendor.G1.cmd5.ucDateFormat = System.Convert.ToByte(itemCollection[8]);
                    else if(itemCollection[8].Length > 1)
                        StructVendor.G1.cmd5.ucDateFormat = System.Convert.ToByte(itemCollection[8].Substring(0, 1));
                ret = GRP1 | CMD5;
            }
            else if (itemCollection[0] == "01" && itemCollection[1] == "6")
            {
                // This pattern is not anchored, so it only requires a letter, digit, underscore,
                // space or hyphen somewhere before a colon. Names are not otherwise restricted.
                if (!Regex.IsMatch(strtmp, @"[A-Za-z0-9_\ \-][:]+"))
                    return ret;

                // A site number longer than 10 characters, or a camera name longer than 8, is
                // skipped and the previous value kept.
                if (itemCollection.Length > 2)
                    if (itemCollection[2].Length <= 10)
                        StructVendor.G1.cmd6.siteNo = itemCollection[2];
                if (itemCollection.Length > 3)
                    if (itemCollection[3].Length <= 8)
                        StructVendor.G1.cmd6.camName = itemCollection[3];

                ret = GRP1 | CMD6;
            }
            else if (itemCollection[0] == "01" && itemCollection[1] == "7")
            {
                if (!Regex.IsMatch(strtmp.Replace(":", ""), @"^[0-9]*$"))
                    return ret;

                // ucTimeSync accepts 0 or 1 from a single character, and ucZoneCity accepts 0–29
                // from up to two characters.
                if (itemCollection.Length > 2)
                {
                    if (itemCollection[2].Length < 2)
                    {
                        byte i = Convert.ToByte(itemCollection[2]);
                        if (i >= 0 && i < 2)
                            StructVendor.G1.cmd7.ucTimeSync = i;
                    }
                }
                if (itemCollection.Length > 3)
                {
                    if (itemCollection[3].Length < 3)
                    {
                        byte i = Convert.ToByte(itemCollection[3]);
                        if (i >= 0 && i < 30)
                            StructVendor.G1.cmd7.ucZoneCity = i;
                    }
                }
                // The test reads ucTimeSync after the update above, so a reply that turns sync off
                // also forces ucStatus to 0, as does a reply with too few fields.
                if (itemCollection.Length > 4 && StructVendor.G1.cmd7.ucTimeSync == 0x01)
                {
                    if (itemCollection[4].Length < 2)
                    {
                        // A single digit of 2 or more is logged and clears ucStatus to 0 rather
                        // than being stored.
                        byte i1 = Convert.ToByte(itemCollection[4]);
                        if (i1 >= 0 && i1 < 2)
                            StructVendor.G1.cmd7.ucStatus = i1;
                        else
                        {
                            Debugger.Log(0, null, "######  Gps status value error: " + i1.ToString() + "######\n");
                            StructVendor.G1.cmd7.ucStatus = 0;
                        }
                    }
                }
                else
                {
                    StructVendor.G1.cmd7.ucStatus = 0;
                }
                ret = GRP1 | CMD7;
            }
            // RreBoot Reservation commands and answers
            else if (itemCollection[0] == "01" && itemCollection[1] == "9")
            {
                if (!Regex.IsMatch(strtmp.Replace(":", ""), @"^[0-9]*$"))
                    return ret;

                // rebootSwFunc accepts 0 or 1; rebootSwTime accepts 1–23 from up to two digits,
                // and 0 or anything larger keeps the old value.
                if (itemCollection.Length > 2)
                {
                    if (itemCollection[2].Length < 2)
                    {
                        byte i2 = Convert.ToByte(itemCollection[2]);
                        if (i2 >= 0 && i2 < 2)
                            StructVendor.G1.cmd9.rebootSwFunc = i2;
                    }
                }
                if (itemCollection.Length > 3)
                {
                    if (itemCollection[3].Length <= 2)
                    {
                        byte i2 = Convert.ToByte(itemCollection[3]);
                        if (i2 >= 1 && i2 < 24)
                            StructVendor.G1.cmd9.rebootSwTime = i2;
                    }
                }
                ret = GRP1 | CMD9;
            }
            else if (itemCollection[0] == "01" && (itemCollection[1] == "A" || itemCollection[1] == "a"))
            {
                // Trace: a payload of "01:A:1:05" becomes "01A105" without colons. It passes the
                // letter check, and its text from index 3, "105", passes the digit check, so only
                // the command letter may be non-numeric.
                if (!Regex.IsMatch(strtmp.Replace(":", ""), @"^[aA0-9]*$"))
                    return ret;
                if (!Regex.IsMatch(strtmp.Replace(":", "").Substring(3), @"^[0-9]*$"))
                    return ret;

                if (itemCollection.Length > 2)
                {
                    if (itemCollection[2].Length < 2)
                    {
                        byte i = Convert.ToByte(itemCollection[2]);
                        if (i >= 0 && i < 2)
                            StructVendor.G1.cmda.rebootSwFunc = i;
                    }
                }
                if (itemCollection.Length > 3)
                {
                    if (itemCollection[3].Length <= 2)
                    {
                        byte i = Convert.ToByte(itemCollection[3]);
                        if (i >= 1 && i < 24)
                            StructVendor.G1.cmda.rebootSwTime = i;
                    }
                }
                ret = GRP1 | CMDA;
            }

            else if (itemCollection[0] == "03" && itemCollection[1] == "1")
            {
                // No digit check is made in this branch; the status is taken from a
                // single-character field or from the first character of a longer one.
                if (itemCollection.Length > 2)
                {
                    if (itemCollection[2].Length == 1)
                        StructVendor.G3.cmd1.status = System.Convert.ToByte(itemCollection[2]);
                    else if (itemCollection[2].Length > 1)
                        StructVendor.G3.cmd1.status = System.Convert.ToByte(itemCollection[2].Substring(0, 1));
                }
                ret = GRP3 | CMD1;
            }
            else if (itemCollection[0] == "03" && itemCollection[1] == "3")
            {
                // Group 3 only needs a digit followed by a colon somewhere in the payload.
                if (!Regex.IsMatch(strtmp, @"[0-9][:]+"))
                    return ret;

                // Both space values are read as unsigned 32-bit numbers, so each must be a
                // non-negative integer.
                if (itemCollection.Length > 2)
                    StructVendor.G3.cmd3.total_sapce = Convert.ToUInt32(itemCollection[2]);
                if (itemCollection.Length > 3)
                    StructVendor.G3.cmd3.available_space = Convert.ToUInt32(itemCollection[3]);

                ret = GRP3 | CMD3;
            }
            else if (itemCollection[0] == "03" && itemCollection[1] == "4")
            {
                if (!Regex.IsMatch(strtmp, @"[0-9][:]+"))
                    return ret;

                if (itemCollection.Length > 2)
                {
                    // The status is stored only when field 2 is exactly one character; a longer
                    // field is ignored.
                    if (itemCollection[2].Length == 1)
                        StructVendor.G3.cmd4.status = System.Convert.ToByte(itemCollection[2]);
                }
                ret = GRP3 | CMD4;
            }
            else if (itemCollection[0] == "03" && itemCollection[1] == "5")
            {
                if (!Regex.IsMatch(strtmp, @"[0-9][:]+"))
                    return ret;

                if (itemCollection.Length > 2)
                    StructVendor.G3.cmd5.status = System.Convert.ToByte(itemCollection[2]);

                ret = GRP3 | CMD5;
            }
            else if (itemCollection[0] == "04" && itemCollection[1] == "1")
            {
                // The schedule reply must contain a digit 0–4 before a colon and have at least one
                // field after the group and command.
                if (!Regex.IsMatch(strtmp, @"[0-4][:]+"))
                {
                    Debugger.Log(0, null, "####[Talnono] " + strtmp + " , format error!\r\n");
                    return ret;
                }

                if (itemCollection.Length < 3)
                {
                    Debugger.Log(0, null, "####[Talnono] " + strtmp + " , format error!\r\n");
                    return ret;
                }

                byte type = 0;
                // The schedule is rebuilt from null on each call. C# treats null as empty in +=,
                // so the first field starts the text.
                StructVendor.G4.strSchdule = null;
                for (int i = 2; i < itemCollection.Length; i++)
                {
                    if (Regex.IsMatch(strtmp, @"[0-2]+"))
                        StructVendor.G4.strSchdule += itemCollection[i];
                    else
                    {
                        Debugger.Log(0, null, "####[Talnono] " + strtmp + " , format '0-2' error!\r\n");
                        type = 1;
                    }
                }
                if (type == 1)
                    return ret;

                // The joined fields must total exactly 168 (7 × 24) characters. On a mismatch, the
                // concatenated text stays in strSchdule even though 0 is returned.
                if (StructVendor.G4.strSchdule.Length != 7 * 24)
                {
                    Debugger.Log(0, null, "####[Talnono] " + strtmp + " , length error!\r\n");
                    return ret;
                }
                ret = GRP4 | CMD1;
            }

            // Pairs with no branch, such as group "01" with command "8", or group "02", reach here
            // and return 0.
            return ret;
        }
        public static void KillProcess(string strProcName)
        {
            // GetProcessesByName matches the process name without its ".exe" extension and may
            // return several processes or none.
            Process[] ps = Process.GetProcessesByName(strProcName);
            foreach (Process p in ps)
            {
                // Each Kill is tried separately, so one process that cannot be ended is logged and
                // the rest are still killed.
                try
                {
                    p.Kill();
                }
                catch (Exception ex)
                {
                    Debugger.Log(0, null, "####[Main]-KillProcess \t\t\t " + ex.Message + "\r\n");
                }
            }
        }
    }
}
