// ==========================================================================================
// 
// 	MediaModule.timerCnt : clip file module of the local player (BravoLor)
// 
// Class initialize steps (same as TalveNia's ftpTL and timerCnt).
// 1. Constructor: use new keyword to instance timerCnt object.
// 2. Event: use timerCnt.DataPushOut hook the command result call back (raised on the module's thread).
// 3. Initialize: call Initialize(appData) before Command(); decrypted copies go to <appData>\AVI\<name>.
// 
// Commands (FCMD_INFO marshalled to an IntPtr) and the results pushed out:
//   brwFormat  cmd=password     the password joins the pool (clips with it play without asking).
//   mOpenFile  cmd=clip         plain clip                   -> mOpenFile|mmAVIPlay,  cmd=clip
//                               password in pool, decrypted  -> mOpenFile|brwOpen,    cmd=clip
//                               password needed              -> AesDecVerifyCcom,     cmd=clip
//   DecTask_Cmp cmd=password    right: joins the pool, clip decrypted -> mOpenFile|brwOpen (brwFolder if the clip
//                               was reached by brwRew/brwFow/mmAVImt), cmd=clip;  wrong -> AesDecVerifyCcom
//   brwRew / brwFow             previous / next .avi of the clip's folder (by name; the current one again at the
//                               first / last) -> DecTask_success (previous) / DecTask_fail (next), cmd=clip,
//                               with brwFolder when decrypted, AesDecVerifyCcom when the password is needed.
//   mmAVImt                     media ended: as brwFow, but nothing after the last clip or after mmAVIPt.
//   mmAVIPt                     paused/stopped: no auto-advance until the next open or step.
//   touchEnd   cmd=percent      play position; nothing to do.
//   mTcServiceDown              -> mTcServiceDown, cmd=current clip (the host restarts the player with it).
//   mmLibTerm                   the module's thread ends.
// 
// ==========================================================================================

namespace MediaModule
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Diagnostics;
    using System.Collections.Generic;
    using System.Collections.Concurrent;
    using System.Runtime.InteropServices;
    using TalveNia;

    public class timerCnt
    {
        [Flags]
        public enum mode : uint
        {
            touchEnd = 0x00000001,
            mOpenFile = 0x00000002,
            brwOpen = 0x00000004,
            brwFolder = 0x00000008,
            brwFormat = 0x00000010,
            brwRew = 0x00000020,
            brwFow = 0x00000040,
            mmAVIPlay = 0x00000080,
            mmAVImt = 0x00000100,
            mmAVIPt = 0x00000200,
            DecTask_success = 0x00000400,
            DecTask_fail = 0x00000800,
            DecTask_Cmp = 0x00001000,
            AesDecVerifyCcom = 0x00002000,
            mTcServiceDown = 0x00004000,
            mmLibTerm = 0x00008000,
        };

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct FCMD_INFO
        {
            public mode code;           // type new request
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string cmd;
        };

        public class FileEventArgs : EventArgs
        {
            public FCMD_INFO Data { get; set; }
        }

        public event EventHandler DataPushOut;       // data send to main ap

        /* Private variable */
        private BlockingCollection<FCMD_INFO> cmdQueue = new BlockingCollection<FCMD_INFO>();
        private List<string> listPoolPassword = new List<string>();
        private string strAviDir;
        private string strCurFile;                  // clip in focus (original path)
        private mode curBrw = mode.brwOpen;         // how it was reached: brwOpen or brwFolder
        private bool bHold = false;                 // mmAVIPt: no auto-advance

        protected internal static void OutputDebugString(string str)
        {
            Debugger.Log(0, null, "#### [===MediaModule===]   " + str + "\r\n");
        }

        public void Initialize(string appData)
        {
            strAviDir = Path.Combine(appData, "AVI");
            Directory.CreateDirectory(strAviDir);

            Thread t = new Thread(CommandProc);
            t.IsBackground = true;
            t.Start();
        }

        public void Command(IntPtr ptr)
        {
            FCMD_INFO f = (FCMD_INFO)Marshal.PtrToStructure(ptr, typeof(FCMD_INFO));
            if (cmdQueue.IsAddingCompleted)
                return;
            cmdQueue.Add(f);
            if (f.code == mode.mmLibTerm)
                cmdQueue.CompleteAdding();      // the thread ends after the commands before it
        }

        protected internal void CommandProc()
        {
            foreach (FCMD_INFO f in cmdQueue.GetConsumingEnumerable())
            {
                try
                {
                    switch (f.code)
                    {
                        case mode.brwFormat:
                            if (!listPoolPassword.Contains(f.cmd)) listPoolPassword.Add(f.cmd);
                            break;
                        case mode.mOpenFile:
                            strCurFile = f.cmd;
                            curBrw = mode.brwOpen;
                            bHold = false;
                            mode m = PrepareClip(strCurFile);
                            Push((m == mode.AesDecVerifyCcom) ? m : (mode.mOpenFile | ((m == 0) ? mode.mmAVIPlay : m)), strCurFile);
                            break;
                        case mode.DecTask_Cmp:
                            if (AesTL.DecryptClip(strCurFile, Path.Combine(strAviDir, Path.GetFileName(strCurFile)), f.cmd))
                            {
                                if (!listPoolPassword.Contains(f.cmd)) listPoolPassword.Add(f.cmd);
                                Push(mode.mOpenFile | curBrw, strCurFile);
                            }
                            else
                                Push(mode.AesDecVerifyCcom, strCurFile);
                            break;
                        case mode.brwRew:
                        case mode.brwFow:
                        case mode.mmAVImt:
                            if (String.IsNullOrEmpty(strCurFile) || (f.code == mode.mmAVImt && bHold)) break;
                            string sFile = StepClip(f.code == mode.brwRew);
                            if (sFile == null && f.code == mode.mmAVImt) break;
                            if (sFile != null) strCurFile = sFile;
                            curBrw = mode.brwFolder;
                            bHold = false;
                            Push(((f.code == mode.brwRew) ? mode.DecTask_success : mode.DecTask_fail) | PrepareClip(strCurFile), strCurFile);
                            break;
                        case mode.mmAVIPt:
                            bHold = true;
                            break;
                        case mode.mTcServiceDown:
                            Push(mode.mTcServiceDown, strCurFile);
                            break;
                        default:    // touchEnd, mmLibTerm
                            break;
                    }
                }
                catch (Exception e)
                {
                    OutputDebugString("Command " + f.code.ToString() + " Exception: " + e.ToString());
                }
            }
        }

        // 0 = plain clip, brwFolder/brwOpen (curBrw) = decrypted to <appData>\AVI\, AesDecVerifyCcom = password needed
        protected internal mode PrepareClip(string file)
        {
            string VPwd = AesTL.ReadClipPassword(file);
            if (VPwd == null)
                return 0;
            if (listPoolPassword.Contains(VPwd) &&
                AesTL.DecryptClip(file, Path.Combine(strAviDir, Path.GetFileName(file)), VPwd))
                return curBrw;
            return mode.AesDecVerifyCcom;
        }

        // previous / next .avi of the current clip's folder by name, null when there is none
        protected internal string StepClip(bool bRew)
        {
            string sName = Path.GetFileName(strCurFile);
            var files = Directory.GetFiles(Path.GetDirectoryName(strCurFile))
                        .Where(x => String.Compare(Path.GetExtension(x), ".avi", StringComparison.OrdinalIgnoreCase) == 0);
            if (bRew)
                return files.Where(x => String.Compare(Path.GetFileName(x), sName, StringComparison.OrdinalIgnoreCase) < 0)
                            .OrderBy(x => Path.GetFileName(x), StringComparer.OrdinalIgnoreCase).LastOrDefault();
            return files.Where(x => String.Compare(Path.GetFileName(x), sName, StringComparison.OrdinalIgnoreCase) > 0)
                        .OrderBy(x => Path.GetFileName(x), StringComparer.OrdinalIgnoreCase).FirstOrDefault();
        }

        protected internal void Push(mode code, string cmd)
        {
            FCMD_INFO ev = new FCMD_INFO() { code = code, cmd = cmd };
            EventHandler _datahandler = DataPushOut;
            if (_datahandler != null)
                _datahandler(this, new FileEventArgs() { Data = ev });
        }
    }
}
