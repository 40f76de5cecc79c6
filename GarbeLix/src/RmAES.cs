using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using TalveNia;

namespace GarbeLix
{
    /// <summary>
    /// Decrypt and cut of the clips UiRemote downloads. Decryption hands on to TalveNia.AesTL.
    /// A downloaded clip AppData\<name>.avi is decrypted to AppData\AVI\<name>.avi, and the video
    /// frames of that AVI are written to AppData\AVI\<name>.h264. A cut joins the .h264 of its clips
    /// into AppData\rmpb\<first>.h264, which UiRemote hands to ffmpeg.
    /// Every command runs in order on sys.hFileProc; results come back through DataPushOut.
    /// </summary>
    public static class RmAES
    {
        public enum Status : ulong
        {
            idle = 0,
            AES_CNN, AES_DNE, AES_DNEEDIT, AES_DNLINE, AES_DNSCS, AES_DNSEDIT, AES_DNSRT, AES_DNSTC2,
            AES_EDN, AES_ENC, AES_END, AES_KPPWD, AES_PLAY, AES_PMT, AES_SRT, AES_STP, AES_TKF,
            AutoRotate, CLEAR_FILE, ClearClip, CutStart, DECRYPT_FILE, INIT_FREE, LoadPreview,
            _lx_Rep_file, _lx_Rep_mj, _lx_Stamp, _lx_Stamp_one, dnMp3, rmCutRun_v2, rmFileNameChg,
            rmMasking2AES, rmRePlayAvi, rmSTF_IsExist, rmTurn2Local,
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct AES_CMD_INFO
        {
            [MarshalAs(UnmanagedType.U8)]
            public Status code;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string data;
        }

        public class RmAesEventArgs : EventArgs
        {
            public AES_CMD_INFO info;
        }

        public struct SYS_OBJECT
        {
            public Thread hFileProc;
        }

        public static SYS_OBJECT sys;
        public static string StfName;

        public static event EventHandler DataPushOut;

        /// <summary>
        /// The folder UiRemote calls RmGv.Path.AppData; the host sets it (FenvaTor2 keeps its clips in
        /// %AppData%\FenvaTor, as UiLocal's AES paths show).
        /// </summary>
        public static string AppData = Environment.ExpandEnvironmentVariables("%AppData%") + "\\FenvaTor";

        static readonly object qLock = new object();
        static readonly Queue<AES_CMD_INFO> cmdQueue = new Queue<AES_CMD_INFO>();
        static readonly AutoResetEvent fileEvtDone = new AutoResetEvent(false);
        static long nSent, nTaken;
        static bool bExit;

        static readonly List<string> listPoolPassword = new List<string>();  // video passwords the user gave
        static readonly List<string> listPending = new List<string>();       // clips waiting for a password
        static bool bAllPass;                                                 // "all-pass": each clip's own password
        static string sLastEnd;                                               // last clip decrypted
        static string sCutName, sCutLast;                                     // the open cut: its file and last clip
        static int nCutFps;

        static void OutputDebugString(string str)
        {
            Debugger.Log(0, null, "#### [===RmAES===]   " + str + "\r\n");
        }

        /// <summary>
        /// Takes one command. The caller frees pInfo on return, so it is copied here. UiRemote polls
        /// sys.hFileProc after CLEAR_FILE, rmFileNameChg and dnMp3 while it runs, so for these
        /// Command returns only once the worker has taken the command.
        /// </summary>
        public static void Command(IntPtr pInfo)
        {
            AES_CMD_INFO info = (AES_CMD_INFO)Marshal.PtrToStructure(pInfo, typeof(AES_CMD_INFO));
            long n;
            lock (qLock)
            {
                cmdQueue.Enqueue(info);
                n = ++nSent;
                if (sys.hFileProc == null || bExit)
                {
                    bExit = false;
                    sys.hFileProc = new Thread(FileProc);
                    sys.hFileProc.IsBackground = true;
                    sys.hFileProc.Start();
                }
            }
            fileEvtDone.Set();
            if (info.code == Status.CLEAR_FILE || info.code == Status.rmFileNameChg || info.code == Status.dnMp3)
                while (Interlocked.Read(ref nTaken) < n) Thread.Sleep(1);
        }

        static void FileProc()
        {
            do
            {
                while (true)
                {
                    AES_CMD_INFO info;
                    lock (qLock)
                    {
                        if (cmdQueue.Count == 0) break;
                        info = cmdQueue.Dequeue();
                        Interlocked.Increment(ref nTaken);
                        if (info.code == Status.INIT_FREE)
                        {
                            // The worker ends on a clean state; a command already queued keeps it.
                            listPoolPassword.Clear();
                            listPending.Clear();
                            bAllPass = false;
                            sLastEnd = sCutName = sCutLast = StfName = null;
                            if (cmdQueue.Count > 0) continue;
                            bExit = true;
                            return;
                        }
                    }
                    try { Run(info.code, info.data ?? ""); }
                    catch (Exception e) { OutputDebugString(info.code + " : " + e.Message); }
                }
            } while (fileEvtDone.WaitOne());
        }

        static void Push(Status code, string data)
        {
            DataPushOut?.Invoke(null, new RmAesEventArgs { info = new AES_CMD_INFO { code = code, data = data } });
        }

        static void Run(Status code, string data)
        {
            string[] w = data.Split(',');
            switch (code)
            {
                // A download ended: AppData\<file> (FTP gives "…AVI", the recorder ".avi").
                case Status.DECRYPT_FILE:
                case Status.CutStart:
                    string name = Path.GetFileNameWithoutExtension(data);
                    if (name.Length > 26) name = name.Substring(name.Length - 26);
                    string src = Path.Combine(AppData, data);
                    if (!File.Exists(src)) break;
                    string pwd = AesTL.ReadClipPassword(src);
                    if (pwd == null || bAllPass || listPoolPassword.Contains(pwd)) Decrypt(name, src, pwd);
                    else if (!listPending.Exists(p => Path.GetFileNameWithoutExtension(p).EndsWith(name)))
                    {
                        listPending.Add(data);
                        if (listPending.Count == 1) Push(Status.AES_ENC, name);
                    }
                    break;
                // The password typed in UiRemote's prompt, or "all-pass" when the user keeps no prompt.
                case Status.AES_KPPWD:
                case Status.rmMasking2AES:
                    if (data == "all-pass") bAllPass = true;
                    else if (listPending.Count == 0 || listPending.Exists(p => AesTL.ReadClipPassword(Path.Combine(AppData, p)) == data))
                    {
                        if (!String.IsNullOrEmpty(data) && !listPoolPassword.Contains(data)) listPoolPassword.Add(data);
                    }
                    else
                    {
                        Push(Status.AES_PMT, "");
                        break;
                    }
                    foreach (string p in listPending.ToArray())
                    {
                        string f = Path.Combine(AppData, p);
                        string k = AesTL.ReadClipPassword(f);
                        if (bAllPass || k == null || listPoolPassword.Contains(k))
                        {
                            listPending.Remove(p);
                            string n = Path.GetFileNameWithoutExtension(p);
                            Decrypt(n.Length > 26 ? n.Substring(n.Length - 26) : n, f, k);
                        }
                    }
                    break;
                // UiRemote has the clip in its list: its .h264 is there to play or cut.
                case Status.AES_DNSCS:
                    if (File.Exists(H264Path(data))) Push(Status.AES_END, data);
                    break;
                case Status.rmRePlayAvi:
                    if (sLastEnd != null && File.Exists(H264Path(sLastEnd))) Push(Status.AES_END, sLastEnd);
                    break;
                // The cut with the download password: the start clip is taken and the cut opened.
                case Status.rmCutRun_v2:
                    if (!File.Exists(H264Path(data))) break;
                    Push(Status.AES_TKF, data);
                    CutOpen(data, -1);
                    break;
                // "<name>[,fps]": a new part of the cut starts at name; an open part ends there.
                case Status.AES_DNSEDIT:
                    if (!File.Exists(H264Path(w[0]))) break;
                    if (sCutName != null) CutClose(sCutLast + "&");
                    CutOpen(w[0], Fps(w));
                    break;
                // "<name>,fps": name goes on the open part.
                case Status.AES_DNSTC2:
                    if (!File.Exists(H264Path(w[0]))) break;
                    if (sCutName == null) CutOpen(w[0], Fps(w));
                    else
                    {
                        CutAdd(w[0]);
                        Push(Status.AES_SRT, w[0]);
                    }
                    break;
                // "<end>,fps": the end clip closes the cut.
                case Status.AES_DNEEDIT:
                    if (!File.Exists(H264Path(w[0]))) break;
                    if (sCutName == null) CutBegin(w[0], Fps(w));
                    else if (w[0] != sCutLast) CutAdd(w[0]);
                    CutClose(w[0]);
                    break;
                // Back to local play (prompt or download cancelled): the clips waiting for a
                // password stop, and so does the cut.
                case Status.rmTurn2Local:
                    if (listPending.Count > 0)
                    {
                        string p = Path.GetFileNameWithoutExtension(listPending[0]);
                        listPending.Clear();
                        Push(Status.AES_STP, p.Length > 26 ? p.Substring(p.Length - 26) : p);
                    }
                    CutDrop();
                    break;
                // A new file to play: what waited for the old one is dropped. CLEAR_FILE also
                // deletes the decrypted clips but that one.
                case Status.CLEAR_FILE:
                case Status.rmFileNameChg:
                case Status.dnMp3:
                case Status.LoadPreview:
                case Status._lx_Rep_file:
                    listPending.RemoveAll(p => !p.Contains(data) || data == "");
                    CutDrop();
                    string avi = Path.Combine(AppData, "AVI");
                    if (code == Status.CLEAR_FILE && Directory.Exists(avi))
                        foreach (string f in Directory.GetFiles(avi))
                            if (data == "" || !Path.GetFileName(f).StartsWith(data))
                                try { File.Delete(f); } catch (IOException) { }
                    break;
                // The cut marks were cleared by UiRemote.
                case Status.ClearClip:
                case Status._lx_Rep_mj:
                case Status.AutoRotate:
                case Status._lx_Stamp:
                case Status.rmSTF_IsExist:
                    CutDrop();
                    break;
                // AES_PLAY, AES_DNSRT, AES_DNLINE, _lx_Stamp_one: nothing of RmAES's own changes
                // (the play goes through RmPlaySDK on AES_END).
            }
        }

        static string H264Path(string name) { return Path.Combine(AppData, "AVI", name + ".h264"); }

        static int Fps(string[] w)
        {
            double d;
            return w.Length > 1 && Double.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)Math.Round(d) : -1;
        }

        // AppData\AVI\<name>.avi from the downloaded clip, then its frames to <name>.h264.
        static void Decrypt(string name, string src, string pwd)
        {
            string dir = Path.Combine(AppData, "AVI");
            Directory.CreateDirectory(dir);
            string avi = Path.Combine(dir, name + ".avi");
            bool done;
            if (pwd == null)
            {
                try { File.Copy(src, avi, true); done = true; }
                catch (IOException) { done = false; }
            }
            else done = AesTL.DecryptClip(src, avi, pwd);
            if (done)
                using (FileStream fo = new FileStream(H264Path(name), FileMode.Create, FileAccess.Write))
                    done = ReadAvi(File.ReadAllBytes(avi), 12, -1, fo) > 0;
            if (!done)
            {
                Push(Status.AES_CNN, name);
                return;
            }
            sLastEnd = name;
            Push(Status.AES_EDN, name);
        }

        /// <summary>
        /// Walks the RIFF chunks of an AVI from pos: the video frames (##dc, ##db) go to h264, the
        /// frame rate comes from avih. Returns the number of frames written, or with fo null the
        /// frame rate (-1 when unknown).
        /// </summary>
        static int ReadAvi(byte[] b, int pos, int end, Stream fo)
        {
            if (end < 0)
            {
                if (b.Length < 12 || System.Text.Encoding.ASCII.GetString(b, 0, 4) != "RIFF") return -1;
                end = b.Length;
            }
            int n = fo == null ? -1 : 0;
            while (pos + 8 <= end)
            {
                string id = System.Text.Encoding.ASCII.GetString(b, pos, 4);
                int size = BitConverter.ToInt32(b, pos + 4);
                if (size < 0 || pos + 8 + size > end) break;
                if (id == "LIST") { int r = ReadAvi(b, pos + 12, pos + 8 + size, fo); if (r > 0) n = fo == null ? r : n + r; }
                else if (fo == null && id == "avih" && size >= 4)
                {
                    int us = BitConverter.ToInt32(b, pos + 8);
                    if (us > 0) return (int)Math.Round(1000000.0 / us);
                }
                else if (fo != null && (id.EndsWith("dc") || id.EndsWith("db")) && Char.IsDigit(id[0]))
                {
                    fo.Write(b, pos + 8, size);
                    n++;
                }
                pos += 8 + size + (size & 1);
            }
            return n;
        }

        // A part of the cut starts with name; StfName holds its date, as UiRemote compares it.
        static void CutBegin(string name, int fps)
        {
            string dir = Path.Combine(AppData, "rmpb");
            Directory.CreateDirectory(dir);
            File.Copy(H264Path(name), Path.Combine(dir, name + ".h264"), true);
            sCutName = sCutLast = name;
            nCutFps = fps > 0 ? fps : ReadAvi(File.ReadAllBytes(Path.Combine(AppData, "AVI", name + ".avi")), 12, -1, null);
            StfName = name.Length >= 17 ? name.Substring(0, 17) : name;
        }

        static void CutOpen(string name, int fps)
        {
            CutBegin(name, fps);
            Push(Status.AES_SRT, name);
        }

        static void CutAdd(string name)
        {
            byte[] h = File.ReadAllBytes(H264Path(name));
            using (FileStream fo = new FileStream(Path.Combine(AppData, "rmpb", sCutName + ".h264"), FileMode.Append, FileAccess.Write))
                fo.Write(h, 0, h.Length);
            sCutLast = name;
        }

        // "<part>,<fps>,<last>": UiRemote runs ffmpeg on rmpb\<part>.h264; a last with '&' is a part
        // before the end.
        static void CutClose(string last)
        {
            string part = sCutName;
            sCutName = sCutLast = StfName = null;
            Push(Status.AES_DNE, part + "," + nCutFps + "," + last);
        }

        static void CutDrop()
        {
            if (sCutName != null)
                try { File.Delete(Path.Combine(AppData, "rmpb", sCutName + ".h264")); } catch (IOException) { }
            sCutName = sCutLast = StfName = null;
        }
    }
}
