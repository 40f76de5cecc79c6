using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using TalveNia;

namespace GarbeLix
{
    /// <summary>
    /// Local clip decrypt and verify for UiLocal. The clip format, password check and
    /// decryption are TalveNia.AesTL's; AES adds the file list, the verify flow, lengths and parts.
    ///
    /// Commands (data) and results, all pushed on AES's worker thread:
    ///   cbFileList ""         starts the worker; cbFileListExit "" stops it.
    ///   cbVerifyFile name[*]  the source BrwFolderPath\name.avi ('*' is stripped):
    ///                         parts already written -> cbH264End "stripped_0000";
    ///                         under 6,300,604 bytes or no password trailer -> cbNonePwd name;
    ///                         a password met before -> decrypt -> cbDecryptAviEnd name;
    ///                         else cbPwdRequest (held while another tab than playback is shown).
    ///   cbPwdConfirm pwd      right -> decrypt -> cbDecryptAviEnd name; wrong -> cbRetry.
    ///   cbPwdCancel ""/"1"    drops the waiting commands and the file waiting for a password;
    ///                         "1" also forgets the parts of every file.
    ///   cbLength name         (plain clip) / cbDecryptH264 name (decrypted clip): once the caller
    ///                         has put fps and duration in lstfiles, the clip's video frames are
    ///                         cut into x1\stripped_NNNN.h264, one per 32 s (duration/320 parts, at
    ///                         least 1), lst264 filled -> cbH264End "stripped_0000".
    ///   cbchkH264 name        cuts again when a listed part is missing.
    ///   cbTabIndex id         the shown tab.
    ///   Failure (source gone, broken clip, no frames) -> cbFixerlor "stripped_0000".
    /// Files: the decrypted clip is appDataPath\stripped_0000.avi; stripped = name without '-' and '_'.
    /// </summary>
    public static class AES
    {
        public enum state : uint
        {
            idle = 0,
            cbFileList,
            cbVerifyFile,
            cbPwdConfirm,
            cbPwdCancel,
            cbLength,
            cbDecryptH264,
            cbchkH264,
            cbTabIndex,
            cbFileListExit,
            cbPwdRequest,
            cbRetry,
            cbNonePwd,
            cbDecryptAviEnd,
            cbH264End,
            cbFixerlor,
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct AES_CMD_INFO
        {
            [MarshalAs(UnmanagedType.U4)]
            public state code;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string data;
        }

        public class AesEventArgs : EventArgs
        {
            public AES_CMD_INFO info;
        }

        /// <summary>The folders and the browsed file the page works on.</summary>
        public struct PATH_OBJECT
        {
            public string appDataPath;
            public string BrwFolderPath;
            public string BrwfName;
            public string appStartUpPath;
        }

        /// <summary>A browsed clip: duration in tenths of a second, and its .h264 parts.</summary>
        public struct FILE_OBJECT
        {
            public string VerifyfileName;
            public ushort duration;
            public double fps;
            public List<string> lst264;
        }

        public static PATH_OBJECT poobj;
        public static List<FILE_OBJECT> lstfiles = new List<FILE_OBJECT>();
        public static int ratio = 1;

        public static event EventHandler DataPushOut;

        /// <summary>Sources shorter than this are not verified (UiLocal's HEADERSIZE).</summary>
        const long HEADERSIZE = 6300604L;
        const int TAB_PLAYBACK = 4;
        const int PartSeconds = 32;

        static readonly Queue<AES_CMD_INFO> cmdQueue = new Queue<AES_CMD_INFO>();
        static Thread hAesThread;
        static bool bExit;
        // Worker-only state.
        static readonly List<string> listPoolPassword = new List<string>();    // passwords that opened a clip
        static string strPending;                                               // the file waiting for a password
        static bool bPwdOwed;                                                   // cbPwdRequest held back by the tab
        static int tabIndex = TAB_PLAYBACK;

        static void OutputDebugString(string str)
        {
            Debugger.Log(0, null, "#### [===AES===]   " + str + "\r\n");
        }

        /// <summary>
        /// The caller frees pInfo when this returns, so the command is copied here. The worker
        /// runs the commands in order; cbPwdCancel drops the ones still waiting.
        /// </summary>
        public static void Command(IntPtr pInfo)
        {
            AES_CMD_INFO info = (AES_CMD_INFO)Marshal.PtrToStructure(pInfo, typeof(AES_CMD_INFO));
            lock (cmdQueue)
            {
                if (info.code == state.cbFileList)
                {
                    bExit = false;
                    if (hAesThread == null)
                    {
                        hAesThread = new Thread(AesProc);
                        hAesThread.IsBackground = true;
                        hAesThread.Start();
                    }
                }
                else if (info.code == state.cbFileListExit)
                {
                    bExit = true;
                    cmdQueue.Clear();
                }
                else
                {
                    if (info.code == state.cbPwdCancel) cmdQueue.Clear();
                    cmdQueue.Enqueue(info);
                }
                Monitor.PulseAll(cmdQueue);
            }
        }

        static void AesProc()
        {
            while (true)
            {
                AES_CMD_INFO info;
                lock (cmdQueue)
                {
                    while (cmdQueue.Count == 0 && !bExit) Monitor.Wait(cmdQueue);
                    if (bExit)
                    {
                        hAesThread = null;
                        return;
                    }
                    info = cmdQueue.Dequeue();
                }
                try { Run(info.code, info.data ?? ""); }
                catch (Exception e) { OutputDebugString(info.code + " " + info.data + " : " + e.Message); }
            }
        }

        static void Push(state code, string data)
        {
            DataPushOut?.Invoke(null, new AesEventArgs { info = new AES_CMD_INFO { code = code, data = data } });
        }

        static void Run(state code, string data)
        {
            switch (code)
            {
                case state.cbVerifyFile:
                    Verify(data.TrimEnd('*'));
                    break;
                case state.cbPwdConfirm:
                    if (strPending == null) break;
                    if (AesTL.ReadClipPassword(SourcePath(strPending)) == data)
                    {
                        if (!listPoolPassword.Contains(data)) listPoolPassword.Add(data);
                        string name = strPending;
                        strPending = null;
                        Decrypt(name, data);
                    }
                    else Push(state.cbRetry, "");
                    break;
                case state.cbPwdCancel:
                    strPending = null;
                    bPwdOwed = false;
                    if (data == "1")
                        foreach (FILE_OBJECT f in lstfiles.ToArray()) f.lst264?.Clear();
                    break;
                case state.cbLength:
                    Cut(data, SourcePath(data));
                    break;
                case state.cbDecryptH264:
                    Cut(data, AviPath(data));
                    break;
                case state.cbchkH264:
                    if (!PartsExist(data))
                        Cut(data, File.Exists(AviPath(data)) ? AviPath(data) : SourcePath(data));
                    break;
                case state.cbTabIndex:
                    int.TryParse(data, out tabIndex);
                    if (tabIndex == TAB_PLAYBACK && bPwdOwed)
                    {
                        bPwdOwed = false;
                        Push(state.cbPwdRequest, "");
                    }
                    break;
            }
        }

        static void Verify(string name)
        {
            if (PartsExist(name))
            {
                Push(state.cbH264End, Stripped(name) + "_0000");
                return;
            }
            FileInfo src = new FileInfo(SourcePath(name));
            if (!src.Exists)
            {
                Push(state.cbFixerlor, Stripped(name) + "_0000");
                return;
            }
            string clipPwd = src.Length < HEADERSIZE ? null : AesTL.ReadClipPassword(src.FullName);
            if (clipPwd == null) Push(state.cbNonePwd, name);
            else if (listPoolPassword.Contains(clipPwd)) Decrypt(name, clipPwd);
            else
            {
                strPending = name;
                if (tabIndex == TAB_PLAYBACK) Push(state.cbPwdRequest, "");
                else bPwdOwed = true;
            }
        }

        static void Decrypt(string name, string pwd)
        {
            if (AesTL.DecryptClip(SourcePath(name), AviPath(name), pwd)) Push(state.cbDecryptAviEnd, name);
            else Push(state.cbFixerlor, Stripped(name) + "_0000");
        }

        /// <summary>
        /// Cuts the video frames ('##dc'/'##db' chunks) of the AVI into raw H.264 parts of 32 s at the
        /// fps the caller put in lstfiles; the last part takes the rest.
        /// </summary>
        static void Cut(string name, string avi)
        {
            int i = lstfiles.FindIndex(f => f.VerifyfileName == name);
            string stripped = Stripped(name);
            int perPart = i < 0 ? 0 : (int)Math.Round(lstfiles[i].fps * PartSeconds);
            if (perPart <= 0 || !File.Exists(avi))
            {
                Push(state.cbFixerlor, stripped + "_0000");
                return;
            }
            List<string> lst264 = lstfiles[i].lst264;
            int parts = Math.Max(1, lstfiles[i].duration / (PartSeconds * 10));
            lst264.Clear();
            int frame = 0, n = -1;
            FileStream part = null;
            bool done = true;
            try
            {
                using (FileStream fs = new FileStream(avi, FileMode.Open, FileAccess.Read))
                using (BinaryReader br = new BinaryReader(fs))
                {
                    byte[] buf = new byte[65536];
                    while (fs.Length - fs.Position >= 8)
                    {
                        string id = Encoding.ASCII.GetString(br.ReadBytes(4));
                        long size = br.ReadUInt32();
                        if (id == "RIFF" || id == "LIST")
                        {
                            string type = Encoding.ASCII.GetString(br.ReadBytes(4));
                            // Into the clip, its frame list and frame groups; over the headers and the rest.
                            if (type != "AVI " && type != "AVIX" && type != "movi" && type != "rec ")
                                fs.Seek(size - 4 + (size & 1), SeekOrigin.Current);
                            continue;
                        }
                        if (id.EndsWith("dc") || id.EndsWith("db"))
                        {
                            if (Math.Min(frame / perPart, parts - 1) != n)
                            {
                                if (part != null)
                                {
                                    part.Dispose();
                                    lst264.Add(n.ToString("D4"));
                                }
                                n++;
                                part = new FileStream(PartPath(stripped, n), FileMode.Create, FileAccess.Write);
                            }
                            for (long left = size; left > 0; )
                            {
                                int r = fs.Read(buf, 0, (int)Math.Min(buf.Length, left));
                                if (r <= 0) break;
                                part.Write(buf, 0, r);
                                left -= r;
                            }
                            frame++;
                            size = size & 1;
                        }
                        else size += size & 1;
                        fs.Seek(size, SeekOrigin.Current);
                    }
                }
            }
            catch (IOException) { done = false; }
            finally
            {
                if (part != null)
                {
                    part.Dispose();
                    lst264.Add(n.ToString("D4"));
                }
            }
            Push(done && n >= 0 ? state.cbH264End : state.cbFixerlor, stripped + "_0000");
        }

        static bool PartsExist(string name)
        {
            int i = lstfiles.FindIndex(f => f.VerifyfileName == name);
            if (i < 0 || lstfiles[i].lst264 == null || lstfiles[i].lst264.Count == 0) return false;
            return lstfiles[i].lst264.TrueForAll(p => File.Exists(PartPath(Stripped(name), int.Parse(p))));
        }

        static string Stripped(string name) { return name.Replace("-", "").Replace("_", ""); }
        static string SourcePath(string name) { return Path.Combine(poobj.BrwFolderPath, name + ".avi"); }
        static string AviPath(string name) { return Path.Combine(poobj.appDataPath, Stripped(name) + "_0000.avi"); }
        static string PartPath(string stripped, int n) { return Path.Combine(poobj.appDataPath, "x1", stripped + "_" + n.ToString("D4") + ".h264"); }
    }
}
