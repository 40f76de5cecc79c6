// ==========================================================================================
// 
// 	AES clip decryption and password Provider
// 
// Class initialize steps (same as ftpTL and timerCnt).
// 1. Constructor: use new keyword to instance AesTL object.
// 2. Event: use AesTL.DataPushOut hook the command result call back.
// 3. Initialize: call Initialize() before Command(). Like ftpTL and timerCnt, the worker captures
//    DataPushOut when it starts, so subscribe first. Results are pushed on the worker thread.
// 
// Files: a clip "<key>.avi" in the app-data folder (%AppData%\FenvaTor) is decrypted to "<key>.h264"
// beside it (the name FenvaTor looks for), a plain clip is copied there.
// 
// Clip file format (encrypted clip):
//   [ body ][ trailer, 84 bytes ]
//   body    = AES-128-ECB, PKCS7 padding, of the plain clip.
//             key = ASCII password, right padded with '#' to 16 bytes (as stconfigure.CfEncrypted pads).
//   trailer = 84 bytes, zero except: the password digits (up to 12) at offsets
//             33, 47, 42, 37, 32, 36, 45, 34, 39, 38, 43, 41 (1st..12th digit, a non-digit ends it),
//             and 55 AA AA 55 in the last 4 bytes.
//   A file without the 55 AA AA 55 end is a plain clip.
// 
// ==========================================================================================

namespace TalveNia
{
    using System;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Diagnostics;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;

    public class AesTL
    {
        // Commands from the main program, and results (REMn, one set of values with FenvaTor's C2CMSG.MSG_C2C_REMn).
        public enum StatusAES : uint
        {
            idle = 0x00,
            AesDecrypt = 0x01,                  // the video password typed by the user
            ReqDecrypt = 0x02,                  // ask again for a password a clip waits for
            ecbDecrypt = 0x03,                  // "<key>": decrypt <appData>\<key>.avi
            ok = 0x04,                          // "<key>": the clip to play; REM1 if decrypted and not yet told
            ChgPwdCalcAes = 0x05,               // new video password: REM6 with its cipher text
            ChgPwdForceAES = 0x06,              // "fw,1": the password is forced to the firmware default
            CMDIS = 0x07,                       // "fw,1" / "fw,0": password-free or not
            SSID = 0x08,                        // Wi-Fi settings sent: the camera reboots its Wi-Fi
            WIFI_SSID_TAG = 0x09,
            ACSKS = 0x0A,                       // the core is connected again
            REUPAPI = 0x0B,                     // recording: retry waiting clips with the known passwords
            FLEND = 0x0C,                       // files ended: forget clips whose files are gone
            Exit = 0x0D,
            MsgRmpbAllfileDelete = 0x0E,        // "<name>": forget every clip but name
            MsgRmpbDateOldfileDelete = 0x0F,    // "<name>": delete clips dated before name
            CTL_UPGRADE_FW_END_SYS_LIVE = 0x10,
            STOP_LIVE = 0x11,

            cbH264End = 0x0A000001,             // REM1  "<key>": <key>.h264 is ready
            // 0x0A000002 is REM2, not sent by AesTL.
            cbPwdRetry = 0x0A000003,            // REM3  the password is wrong
            cbPwdNeed = 0x0A000004,             // REM4  a password is needed
            cbPwdOK = 0x0A000005,               // REM5  the password is right
            cbAesText = 0x0A000006,             // REM6  cipher text of the new password
            cbWifiReboot = 0x0A000007,          // REM7  "wifi-reboot-ING" / "-END" / "-FAL"
            cbStopLive = 0x0A000008,            // REM8  live is not allowed
            cbLive = 0x0A000009,                // REM9  live
            cbFileBroken = 0x0A00000A,          // REM10 "<key>": the clip can't be decrypted
            cbSysLive = 0x0A00000B,             // REM11 back to live after the upgrade
        };

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct AES_CMD_INFO
        {
            [MarshalAs(UnmanagedType.U4)]
            public StatusAES code;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string strWord;
        }

        public class AesEventArgs : EventArgs
        {
            public AES_CMD_INFO Data { get; set; }
        }

        public event EventHandler DataPushOut;

        const int WifiRebootSeconds = 90;
        static readonly byte[] pwdCkSum = { 0x55, 0xAA, 0xAA, 0x55 };
        static readonly int[] pwdPos = { 33, 47, 42, 37, 32, 36, 45, 34, 39, 38, 43, 41 };

        string strAppData;
        Thread hAesThread;
        bool bExit;
        DateTime wifiDeadline = DateTime.MinValue;
        readonly Queue<AES_CMD_INFO> cmdQueue = new Queue<AES_CMD_INFO>();
        readonly AutoResetEvent aesEvtDone = new AutoResetEvent(false);
        readonly List<string> listPoolPassword = new List<string>();    // passwords known to be the user's
        readonly List<string> listPending = new List<string>();         // keys waiting for a password
        readonly List<string> listTold = new List<string>();            // keys sent with REM1

        protected internal static void OutputDebugString(string str)
        {
            Debugger.Log(0, null, "#### [===AesTL===]   " + str + "\r\n");
        }

        // strAppData defaults to %AppData%\FenvaTor, the folder FenvaTor keeps its clips in.
        public void Initialize(string strAppData = null)
        {
            this.strAppData = strAppData ?? Environment.ExpandEnvironmentVariables("%AppData%") + "\\FenvaTor";
            if (hAesThread != null) return;
            bExit = false;
            hAesThread = new Thread(AesProc);
            hAesThread.IsBackground = true;
            hAesThread.Start(DataPushOut);
        }

        // The caller frees ptr when this returns, so the command is copied here.
        public void Command(IntPtr ptr)
        {
            AES_CMD_INFO data = (AES_CMD_INFO)Marshal.PtrToStructure(ptr, typeof(AES_CMD_INFO));
            lock (cmdQueue) cmdQueue.Enqueue(data);
            aesEvtDone.Set();
        }

        protected internal void AesProc(object sender)
        {
            EventHandler pushData = (EventHandler)sender;
            Action<StatusAES, string> push = (c, w) =>
                pushData(null, new AesEventArgs { Data = new AES_CMD_INFO { code = c, strWord = w } });

            while (!bExit)
            {
                aesEvtDone.WaitOne(1000);
                if (wifiDeadline != DateTime.MinValue && DateTime.Now > wifiDeadline)
                {
                    wifiDeadline = DateTime.MinValue;
                    push(StatusAES.cbWifiReboot, "wifi-reboot-FAL");
                }
                while (!bExit)
                {
                    AES_CMD_INFO data;
                    lock (cmdQueue)
                    {
                        if (cmdQueue.Count == 0) break;
                        data = cmdQueue.Dequeue();
                    }
                    try { Run(data, push); }
                    catch (Exception e) { OutputDebugString(data.code + " : " + e.Message); }
                }
            }
            hAesThread = null;
        }

        void Run(AES_CMD_INFO data, Action<StatusAES, string> push)
        {
            string w = data.strWord ?? "";
            switch (data.code)
            {
                case StatusAES.AesDecrypt:
                    if (listPending.Count == 0)
                    {
                        AddPassword(w);
                        push(StatusAES.cbPwdOK, "");
                    }
                    else if (listPending.Exists(k => ReadClipPassword(AviPath(k)) == w))
                    {
                        AddPassword(w);
                        push(StatusAES.cbPwdOK, "");
                        DecryptPending(push);
                    }
                    else push(StatusAES.cbPwdRetry, "");
                    break;
                case StatusAES.ReqDecrypt:
                    if (listPending.Count > 0) push(StatusAES.cbPwdNeed, "");
                    else if (listPoolPassword.Count > 0) push(StatusAES.cbPwdOK, "");
                    break;
                case StatusAES.ecbDecrypt:
                    if (!File.Exists(AviPath(w))) break;
                    string clipPwd = ReadClipPassword(AviPath(w));
                    if (clipPwd == null || listPoolPassword.Contains(clipPwd)) Decrypt(w, clipPwd, push);
                    else if (!listPending.Contains(w))
                    {
                        listPending.Add(w);
                        if (listPending.Count == 1) push(listPoolPassword.Count == 0 ? StatusAES.cbPwdNeed : StatusAES.cbPwdRetry, "");
                    }
                    break;
                case StatusAES.ok:
                    if (File.Exists(H264Path(w)) && !listTold.Contains(w))
                    {
                        listTold.Add(w);
                        push(StatusAES.cbH264End, w);
                    }
                    break;
                case StatusAES.ChgPwdCalcAes:
                    AddPassword(w);
                    push(StatusAES.cbAesText, CfEncrypted(w));
                    DecryptPending(push);
                    break;
                case StatusAES.ChgPwdForceAES:
                case StatusAES.CMDIS:
                    // "fw,1": no password is asked; the clips use the firmware's default password
                    // (as FenvaTor sets it: below 1105 "123456", below 2000 "12345678").
                    string[] a = w.Split(',');
                    if (a.Length > 1 && a[1] == "1")
                    {
                        if (String.Compare(a[0], "1105") < 0) AddPassword("123456");
                        else if (String.Compare(a[0], "2000") < 0) AddPassword("12345678");
                        DecryptPending(push);
                    }
                    break;
                case StatusAES.SSID:
                case StatusAES.WIFI_SSID_TAG:
                    wifiDeadline = DateTime.Now.AddSeconds(WifiRebootSeconds);
                    push(StatusAES.cbWifiReboot, "wifi-reboot-ING");
                    break;
                case StatusAES.ACSKS:
                    if (wifiDeadline != DateTime.MinValue)
                    {
                        wifiDeadline = DateTime.MinValue;
                        push(StatusAES.cbWifiReboot, "wifi-reboot-END");
                    }
                    else push(StatusAES.cbLive, "");
                    break;
                case StatusAES.REUPAPI:
                    DecryptPending(push);
                    break;
                case StatusAES.FLEND:
                    listPending.RemoveAll(k => !File.Exists(AviPath(k)));
                    listTold.RemoveAll(k => !File.Exists(H264Path(k)));
                    break;
                case StatusAES.MsgRmpbAllfileDelete:
                    listPending.RemoveAll(k => !w.Contains(k));
                    listTold.RemoveAll(k => !w.Contains(k));
                    break;
                case StatusAES.MsgRmpbDateOldfileDelete:
                    // Keys start with their date "yy-MM-dd_HH-mm-ss"; name may carry an "xx/" prefix.
                    string date = w.Length >= 26 ? w.Substring(w.Length - 26, 17) : w;
                    foreach (string f in Directory.GetFiles(strAppData))
                    {
                        string k = Path.GetFileNameWithoutExtension(f);
                        string ext = Path.GetExtension(f);
                        if ((ext == ".avi" || ext == ".h264") && k.Length == 26 && String.Compare(k.Substring(0, 17), date) < 0)
                        {
                            try { File.Delete(f); } catch (IOException) { }
                            listPending.Remove(k);
                            listTold.Remove(k);
                        }
                    }
                    break;
                case StatusAES.CTL_UPGRADE_FW_END_SYS_LIVE:
                    push(StatusAES.cbSysLive, "");
                    break;
                case StatusAES.STOP_LIVE:
                    push(StatusAES.cbStopLive, "");
                    break;
                case StatusAES.Exit:
                    bExit = true;
                    break;
            }
        }

        void AddPassword(string pwd)
        {
            if (!String.IsNullOrEmpty(pwd) && !listPoolPassword.Contains(pwd)) listPoolPassword.Add(pwd);
        }

        // Decrypts the waiting clips whose password is now known.
        void DecryptPending(Action<StatusAES, string> push)
        {
            foreach (string k in listPending.ToArray())
            {
                string clipPwd = ReadClipPassword(AviPath(k));
                if (clipPwd == null || listPoolPassword.Contains(clipPwd))
                {
                    listPending.Remove(k);
                    Decrypt(k, clipPwd, push);
                }
            }
        }

        void Decrypt(string key, string clipPwd, Action<StatusAES, string> push)
        {
            bool done;
            if (clipPwd == null)
            {
                try { File.Copy(AviPath(key), H264Path(key), true); done = true; }
                catch (IOException) { done = false; }
            }
            else done = DecryptClip(AviPath(key), H264Path(key), clipPwd);

            if (!done) push(StatusAES.cbFileBroken, key);
            else
            {
                if (!listTold.Contains(key)) listTold.Add(key);
                push(StatusAES.cbH264End, key);
            }
        }

        string AviPath(string key) { return Path.Combine(strAppData, key + ".avi"); }
        string H264Path(string key) { return Path.Combine(strAppData, key + ".h264"); }

        // The new video password for the camera, as UiSystem's stconfigure.CfEncrypted makes it:
        // padded with '#' to 16 characters, AES-128-ECB, upper-case hex. The device key is not in
        // the tree; like stconfigure this uses a zero key placeholder.
        protected internal static string CfEncrypted(string strPassword)
        {
            byte[] key = new byte[16];
            byte[] plain = Encoding.Default.GetBytes(strPassword.PadRight(16, '#'));
            byte[] encrypted;
            using (Aes aesAlg = Aes.Create())
            {
                aesAlg.Mode = CipherMode.ECB;
                aesAlg.Padding = PaddingMode.None;
                aesAlg.Key = key;
                using (ICryptoTransform encryptor = aesAlg.CreateEncryptor())
                    encrypted = encryptor.TransformFinalBlock(plain, 0, plain.Length - plain.Length % 16);
            }
            StringBuilder str = new StringBuilder(encrypted.Length * 2);
            foreach (byte by in encrypted) str.AppendFormat("{0:X2}", by);
            return str.ToString();
        }

        public const int TrailerSize = 84;

        /// <summary>
        /// The video password kept in the trailer of an encrypted clip, or null when the file has no password trailer.
        /// </summary>
        public static string ReadClipPassword(string file)
        {
            byte[] srcFA = new byte[TrailerSize];
            try
            {
                using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
                {
                    if (fs.Length <= TrailerSize) return null;
                    fs.Seek(fs.Length - TrailerSize, SeekOrigin.Begin);
                    if (fs.Read(srcFA, 0, TrailerSize) != TrailerSize) return null;
                }
            }
            catch (Exception) { return null; }

            for (int k = 0; k < 4; k++)
                if (srcFA[TrailerSize - 4 + k] != pwdCkSum[k]) return null;

            StringBuilder VPwd = new StringBuilder();
            foreach (int p in pwdPos)
            {
                if (srcFA[p] < 0x30 || srcFA[p] > 0x39) break;
                VPwd.Append((char)srcFA[p]);
            }
            return VPwd.ToString();
        }

        /// <summary>
        /// Decrypts the encrypted clip src to dst. True when password is the clip's password and dst was written.
        /// </summary>
        public static bool DecryptClip(string src, string dst, string password)
        {
            string VPwd = ReadClipPassword(src);
            if (VPwd == null || password == null || String.Compare(VPwd, password) != 0) return false;

            string tmp = dst + ".tmp";
            try
            {
                using (Aes aesAlg = ClipAes(password))
                using (FileStream fs = new FileStream(src, FileMode.Open, FileAccess.Read))
                using (FileStream fo = new FileStream(tmp, FileMode.Create, FileAccess.Write))
                using (CryptoStream cs = new CryptoStream(fo, aesAlg.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    long left = fs.Length - TrailerSize;
                    byte[] buf = new byte[65536];
                    while (left > 0)
                    {
                        int n = fs.Read(buf, 0, (int)Math.Min(buf.Length, left));
                        if (n <= 0) break;
                        cs.Write(buf, 0, n);
                        left -= n;
                    }
                }
                if (File.Exists(dst)) File.Delete(dst);
                File.Move(tmp, dst);
                return true;
            }
            catch (Exception)
            {
                try { File.Delete(tmp); } catch (Exception) { }
                return false;
            }
        }

        // AES-128-ECB keyed by the password (see the file header).
        static Aes ClipAes(string password)
        {
            Aes aesAlg = Aes.Create();
            aesAlg.Mode = CipherMode.ECB;
            aesAlg.Padding = PaddingMode.PKCS7;
            aesAlg.Key = Encoding.ASCII.GetBytes(password.PadRight(16, '#').Substring(0, 16));
            return aesAlg;
        }
    }
}
