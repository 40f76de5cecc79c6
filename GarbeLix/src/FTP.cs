/*
 * Runs FTP transfers against one device, whose address is kept in co.HostIP, always on port 1273,
 * with every piece of state held in static fields. Command unmarshals an FTP_CMD_INFO from a
 * pointer, maps its code onto request bits in co.state, starts a worker thread if needed and
 * signals that worker's event. fRmpbProc handles list, clip, delete and probe requests. fSysProc
 * handles firmware upload and log downloads. Both call DnloadFile, UpLoadFile or DelRootFile,
 * which block until an async callback or a watchdog timer wakes them, then report results through
 * the EventHandler given at thread start, wrapped in fEventArgs.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;

namespace GarbeLix
{
    /// <summary>
    /// Holds only static members. All callers share one connection state, one current request and
    /// one set of timers.
    /// </summary>
    public class FTP
    {
        /// <summary>
        /// Carries one FTP_CMD_INFO to the handler that the workers invoke. Every invocation in
        /// this class passes null as the sender.
        /// </summary>
        public class fEventArgs : EventArgs
        {
            public FTP_CMD_INFO Info
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Flag values kept in co.state, where several requests can be pending at once. Tests use
        /// (state &amp; X) == X. Clears use ^=, which toggles, so each clear follows a test that
        /// found the bit set. The same values also serve as single result codes returned by the
        /// transfer methods and sent in FTP_CMD_INFO.code.
        /// </summary>
        public enum Status : ulong
        {
            /// <summary>
            /// DnloadFile returns this when the remote name contains none of the keywords it
            /// classifies by, and rmCheckDir24 uses it to mean "nothing to report".
            /// </summary>
            idle = 0x0u,
            Initialize = 0x00000001,
            DnRotFile = 0x00000002,
            DnSubRot = 0x00000004,
            DnAviFile = 0x00000008,
            ReDnRotFile = 0x00000010,
            RstFTP = 0x00000020,
            Dn2Fld = 0x00000040,
            UpFwFile = 0x00000080,
            SyInit = 0x00000100,
            DnEvtLog = 0x00000200,
            Initialize2 = 0x00000400,
            FldChk = 0x00000800,

            /// <summary>
            /// Set when the event log is fetched during Initialize, by Initialize2, or when FldChk
            /// settles on device type 2. Command requires it before it accepts UpFwFile or Dn2Fld
            /// and before it starts fSysProc, and fSysProc reports it on every wake where no upload
            /// is pending.
            /// </summary>
            cbModeFTP = 0x00001000,
            SetFwVer = 0x00002000,

            /// <summary>
            /// Success and failure results. DnloadFile picks one by keyword in the remote name,
            /// UpLoadFile returns cbUpFSCS or cbUpFFAL, and DelRootFile returns cbDelRotSCS or
            /// cbDelRotFAL.
            /// </summary>
            cbUpFSCS = 0x00004000,
            cbRotSCS = 0x00008000,
            cbFldSCS = 0x00010000,
            cbAviSCS = 0x00020000,
            cbLogSCS = 0x00040000,
            cbEvtSCS = 0x00080000,

            cbRotFAL = 0x00100000,
            cbFldFAL = 0x00200000,
            cbAviFAL = 0x00400000,
            cbLogFAL = 0x00800000,
            cbEvtFAL = 0x01000000,
            cbUpFFAL = 0x02000000,
            /// <summary>
            /// Set by _TimerDnAvi_Elapsed when a clip download runs past its limit. It stops the
            /// copy loop in EndGetResponseCallback, and DnloadFile turns it into its own result
            /// code and clears it.
            /// </summary>
            cbAviLckEvt = 0x04000000,

            cbDelFldFile = 0x08000000,
            cbDelRotSCS = 0x10000000,
            cbDelRotFAL = 0x20000000,

            DelRotFile = 0x40000000,
            /// <summary>
            /// Setting this ends both worker loops at their next check. Command sets co.state to
            /// this value alone.
            /// </summary>
            appExit = 0x80000000,
            // The names UiRemote uses: aliases of the codes above where UiRemote's handling matches them,
            // and the newer operations and results above bit 31.
            RmFtpOK = cbFldSCS,
            WantFile = cbRotSCS,
            NextAviWant = cbAviSCS,
            AviFail = cbAviFAL,
            cbAviLck = cbAviLckEvt,
            ChgRooting = cbDelFldFile,
            showTryFtpMD = FldChk,
            RootWantAvi = DnAviFile,
            INIT_FREE = appExit,
            rmAviGet_Abort = RstFTP,
            /// <summary>
            /// Codes at bit 32 and above fit only because the enum's base type is ulong, for
            /// example 1UL &lt;&lt; 32 = 4294967296. Command maps most of them onto the lower
            /// request bits before dispatching them.
            /// </summary>
            Inform01 = 1UL << 32,
            ListRoot = 1UL << 33,
            Download = 1UL << 34,
            DOWN = 1UL << 35,
            EXT = 1UL << 36,
            DOWNLOAD_FILE = 1UL << 37,
            _dnfile = 1UL << 38,
            _ux_DnFile = 1UL << 39,
            ws_reDn = 1UL << 40,
            ws_lstDn = 1UL << 41,
            rmCheckDir24 = 1UL << 42,
            rmCheckDir25 = 1UL << 43,
            rmSlowTick = 1UL << 44,
            rmAviGet_Start = 1UL << 45,
            cbInform01 = 1UL << 46,
            NewRoot = 1UL << 47,
            NewRTLst = 1UL << 48,
            RmFtpOnError = 1UL << 49,
            wordList_Null = 1UL << 50,
        }

        /// <summary>
        /// Shared connection record. Because co is a static field, statements such as co.state |= X
        /// change the stored field in place and not a copy.
        /// </summary>
        protected internal struct CoreInfo
        {
            /// <summary>
            /// Worker thread running fRmpbProc. It is null until Command starts it for Initialize,
            /// Initialize2 or FldChk, and is set back to null on appExit.
            /// </summary>
            public Thread hRpbProc;
            /// <summary>
            /// Worker thread running fSysProc. Command starts it only while cbModeFTP is set.
            /// </summary>
            public Thread hSysProc;

            /// <summary>
            /// Device address, set from ftpcmd.data by Initialize, Initialize2, rmCheckDir24 and
            /// FldChk.
            /// </summary>
            public String HostIP;
            /// <summary>
            /// Argument of the current request: a subfolder for list requests, a clip name for
            /// DnAviFile, or a local path for UpFwFile. It is overwritten by each such command.
            /// </summary>
            public String data;
            public Status state;
        }

        protected internal static CoreInfo co = new CoreInfo();

        public static event EventHandler RmpbPushInfo;
        public static event EventHandler SysPushInfo;

        /// <summary>
        /// Chooses the remote path prefix. FldChk sets it from which probe succeeds. Type 2 takes
        /// other paths or none.
        /// </summary>
        public static byte deviceType = 0;          // "0": FenvaTor   "1": Lookout   "2": SC2_IP
        /// <summary>
        /// Stored from the data of a SetFwVer command.
        /// </summary>
        protected internal static String sFwVer = null;
        /// <summary>
        /// The top root.lst that rmCheckDir24 saw last.
        /// </summary>
        protected internal static String sChkRoot = null;

        /// <summary>
        /// Points at the current DnloadFile's OperationComplete event, so the timer handlers can
        /// wake a blocked download. Between downloads it is null. The timers' Set call then throws
        /// NullReferenceException, which their catch blocks absorb.
        /// </summary>
        protected internal static ManualResetEvent waitDnObj = new ManualResetEvent(true);
        /// <summary>
        /// Wakes fRmpbProc. The loop waits on it and then resets it, so each Set buys at most one
        /// more pass.
        /// </summary>
        protected internal static ManualResetEvent RpbProcEvtDone = new ManualResetEvent(true);
        /// <summary>
        /// Wakes fSysProc in the same way.
        /// </summary>
        protected internal static ManualResetEvent SysProcEvtDone = new ManualResetEvent(true);

        /// <summary>
        /// Limits a clip download to 6800 ms, or 9500 ms after a previous cut. It is created by
        /// DnloadFile and stopped when the download returns.
        /// </summary>
        protected internal static System.Timers.Timer TmDnAvi = null;
        /// <summary>
        /// Repeats every 2500 ms from a Dn2Fld command until fRmpbProc stops it after a folder-list
        /// result, and re-arms Dn2Fld on each tick.
        /// </summary>
        protected internal static System.Timers.Timer TmDnFld = null;
        /// <summary>
        /// Repeats every 2500 ms from an Initialize command until fRmpbProc finishes an Initialize
        /// pass, and re-arms Initialize on each tick.
        /// </summary>
        protected internal static System.Timers.Timer TmDnEvt = null;
        /// <summary>
        /// Stopped and cleared by _TimerDelEvt_Elapsed on its first tick.
        /// </summary>
        protected internal static System.Timers.Timer TmDelEvt = null;
        /// <summary>
        /// Working buffer, output file and counters of EndGetResponseCallback. frAvicount totals
        /// the bytes written for the current download.
        /// </summary>
        protected internal static byte[] DnBuffer = null;
        protected internal static FileStream frAvi = null;
        protected internal static int frAvicount = 0;
        protected internal static int frAviReadBytes = 0;

        /// <summary>
        /// Request of the download or delete in progress. The DnAviFile branch waits while it is
        /// non-null, and the timers and RstFTP abort it.
        /// </summary>
        protected internal static FtpWebRequest FtpWeb;
        /// <summary>
        /// Completion record of the current download. EndGetResponseCallback fills in
        /// OperationException and sets OperationComplete, and RstFTP can signal and dispose it from
        /// outside.
        /// </summary>
        protected internal static FtpState ftpState;
        protected internal struct tCount
        {
            /// <summary>
            /// Set to 1 when a clip download ends because of the lock timer, and to 0 when a clip
            /// completes. While it is 1, the next clip gets the longer limit.
            /// </summary>
            public Byte DnAviLckOnce;
        }

        protected internal static tCount cnt = new tCount();

        /// <summary>
        /// Unmanaged layout read by Command. The code is marshalled as an 8-byte unsigned value,
        /// and data as an inline buffer of 64 characters whose width follows CharSet.Auto. One slot
        /// of that buffer goes to the terminator, leaving at most 63 characters.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct FTP_CMD_INFO
        {
            [MarshalAs(UnmanagedType.U8)]
            public Status code;                 // 0.
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string data;                 // 4.
        };

        /// <summary>
        /// Read only by _TimerDnAvi_Elapsed, where a value of 1 lets a clip that was cut before
        /// skip one timer tick.
        /// </summary>
        public static byte rmpbType = 0;

        public static byte testCnt = 0;
        public static String strTestDnfName = null;
        /// <summary>
        /// Set by EndGetResponseCallback to the local file of a failed download.
        /// _TimerDelEvt_Elapsed deletes that file.
        /// </summary>
        public static String strDelFName = null;

        /// <summary>
        /// Sends the line, with a fixed tag in front and CRLF after, to Debugger.Log at level 0
        /// with no category.
        /// </summary>
        protected internal static void OutLG(string str)
        {
            System.Diagnostics.Debugger.Log(0, null, "#### [===FTP===]   " + str + "\r\n");
            return;
        }

        /// <summary>
        /// Accepts a local name only if its full path lies under the current directory, compared
        /// case-insensitively. For example, with cwd C:\app, "clip.avi" becomes C:\app\clip.avi and
        /// is accepted, while "..\clip.avi" becomes C:\clip.avi and is rejected. Appending the
        /// separator keeps C:\app2\x from matching C:\app. A name that GetFullPath cannot resolve
        /// throws and gives false.
        /// </summary>
        private static bool IsInWorkDir(string localFile)
        {
            string baseDir = Path.GetFullPath(Directory.GetCurrentDirectory()).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath;
            try
            {
                fullPath = Path.GetFullPath(localFile);
            }
            catch (Exception)
            {
                return false;
            }
            return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Watchdog for the Initialize sequence, running every 2500 ms. It aborts the request in
        /// progress, so the callback's EndGetResponse fails, and wakes the blocked DnloadFile. It
        /// then sets Initialize again and wakes fRmpbProc, so that the sequence is retried from the
        /// slog download until a pass completes and stops this timer.
        /// </summary>
        protected internal static void _TimerDnEvt_Elapsed(Object sender, ElapsedEventArgs e)
        {

            if (FtpWeb != null)
            {
                try
                {
                    FtpWeb.Abort();
                    FtpWeb = null;
                }
                catch
                {
                    OutLG(" _TimerDnEvt_Elapsed func... FtpWeb");
                }
            }
            try
            {
                waitDnObj.Set();
            }
            catch
            {
                OutLG(" _TimerDnEvt_Elapsed func... TmDnAvi stop");
            }
            // Initialize may already be cleared by the running pass, so it is ORed back in here
            // and that pass's result is followed by a retry.
            co.state |= FTP.Status.Initialize;
            co.data = co.HostIP;
            RpbProcEvtDone.Set();
        }


        /// <summary>
        /// Watchdog for a folder-list reload. Like _TimerDnEvt_Elapsed, it cancels and wakes the
        /// current download, but it re-arms Dn2Fld, so the Dn2Fld branch runs again on the next
        /// pass.
        /// </summary>
        protected internal static void _TimerDnFld_Elapsed(Object sender, ElapsedEventArgs e)
        {

            if (FtpWeb != null)
            {
                try
                {
                    FtpWeb.Abort();
                    FtpWeb = null;
                }
                catch
                {
                    OutLG(" _TimerDnFld_Elapsed func... FtpWeb");
                }
            }
            try
            {
                waitDnObj.Set();
            }
            catch
            {
                OutLG(" _TimerDnFld_Elapsed func... TmDnAvi stop");
            }
            co.state |= FTP.Status.Dn2Fld;
            co.data = co.HostIP;
            RpbProcEvtDone.Set();
        }


        /// <summary>
        /// Deletes the file named by strDelFName if it exists, then stops and drops its own timer
        /// so it acts only once. File.Exists returns false for a null name, so nothing is deleted
        /// before a download has failed.
        /// </summary>
        protected internal static void _TimerDelEvt_Elapsed(Object sender, ElapsedEventArgs e)
        {
            try
            {
                if (File.Exists(strDelFName))
                {
                    File.Delete(strDelFName);
                }
                if (TmDelEvt != null)
                {
                    TmDelEvt.Stop();
                    TmDelEvt = null;
                }
            }
            catch (Exception exc)
            {
                OutLG("File.Delete error: " + exc.ToString());
            }
        }

        /// <summary>
        /// Cuts a clip download that has run too long. In rmpbType 1, a tick that arrives while
        /// DnAviLckOnce is 1 only clears the flag and returns. The timer repeats, so the cut lands
        /// on the next tick, for example at 19000 ms with the 9500 ms interval.
        /// </summary>
        protected internal static void _TimerDnAvi_Elapsed(Object sender, ElapsedEventArgs e)
        {
            if (TmDnAvi != null)
            {
                if ((rmpbType == 1) && (cnt.DnAviLckOnce == 1))
                {
                    cnt.DnAviLckOnce = 0;
                    return;
                }
                // Set before the abort, so that both the copy loop and DnloadFile read the cut as
                // a lock event and not as a plain failure.
                co.state |= FTP.Status.cbAviLckEvt;
                if (FtpWeb != null)
                {
                    try
                    {
                        FtpWeb.Abort();
                        FtpWeb = null;
                    }
                    catch
                    {
                        OutLG(" _TimerDnAvi_Elapsed func... FtpWeb");
                    }
                }
                try
                {
                    // Wakes DnloadFile even if the callback never runs after the abort.
                    waitDnObj.Set();
                    if (TmDnAvi != null)
                    {
                        TmDnAvi.Stop();
                        TmDnAvi = null;
                    }
                }
                catch
                {
                    OutLG(" _TimerDnAvi_Elapsed func... TmDnAvi stop ");
                }
            }
        }

        /// <summary>
        /// Completion of the async download, run on a pool thread. It copies the response into
        /// state.FileName in 1024-byte reads and stops when Read returns 0 or when cbAviLckEvt
        /// appears. A loop stopped by the lock bit leaves a partial file and no exception, and
        /// DnloadFile then reports that case as cbAviLckEvt. Every path ends by setting
        /// OperationComplete, which is what releases the blocked DnloadFile.
        /// </summary>
        protected internal static void EndGetResponseCallback(IAsyncResult ar)
        {
            FtpState state = (FtpState)ar.AsyncState;
            Stream ftpStreamResponse = null;
            try
            {
                // Throws when the server refuses the file or when the request was aborted by a
                // timer or RstFTP, which sends control to the catch below.
                ftpStreamResponse = state.Request.EndGetResponse(ar).GetResponseStream();
                DnBuffer = new byte[1024];
                frAvicount = 0;
                frAviReadBytes = 0;
                // FileMode.Create truncates an existing file of the same name, so a failed
                // download can leave an empty or partial file. strDelFName records such files.
                frAvi = new FileStream(state.FileName, FileMode.Create, FileAccess.Write);

                do
                {
                    frAviReadBytes = ftpStreamResponse.Read(DnBuffer, 0, DnBuffer.Length);
                    if (frAviReadBytes != 0)
                    {
                        frAvi.Write(DnBuffer, 0, frAviReadBytes);
                        frAvicount += frAviReadBytes;
                    }

                } while ((frAviReadBytes != 0) && ((co.state & FTP.Status.cbAviLckEvt) != FTP.Status.cbAviLckEvt));

                ftpStreamResponse.Flush();
                ftpStreamResponse.Close();
                ftpStreamResponse = null;

                frAvi.Flush();
                frAvi.Close();
                frAvi = null;

                // Signalled only after both streams are closed, so DnloadFile never sees a
                // half-written file as complete.
                state.OperationComplete.Set();
                DnBuffer = null;
            }
            catch (Exception e)
            {
                // Recorded on every failure, including log files, so a later TmDelEvt tick can
                // remove the leftover.
                strDelFName = state.FileName;
                // Streams are closed here only for names without "slog".
                if ((!String.IsNullOrEmpty(state.FileName))&&(!state.FileName.Contains("slog")))
                {
                    OutLG("EndGetStreamCallback Could not get the request stream..." + Path.GetFileName(state.FileName));
                    if (ftpStreamResponse != null)
                    {
                        ftpStreamResponse.Flush();
                        ftpStreamResponse.Close();
                        ftpStreamResponse = null;
                    }
                    if (frAvi != null)
                    {
                        frAvi.Flush();
                        frAvi.Close();
                        frAvi = null;
                    }
                }
                // Set is guarded because RstFTP may already have disposed this event, and Set on a
                // disposed handle throws ObjectDisposedException.
                try
                {
                    state.OperationException = e;
                    state.OperationComplete.Set();
                }
                catch (Exception)
                {
                }

            }
        }

        /// <summary>
        /// Blocking download of remoteFile into localFile. It waits on the callback's event with no
        /// timeout of its own, so only the clip, Initialize and Dn2Fld timers can cut a stalled
        /// transfer. The result is chosen by keyword in remoteFile, tested in the order avi,
        /// folder, root, event, log. For example, "sd0p1\seventlog.txt" contains "event" before
        /// "log" is tried and gives cbEvtSCS, while a name with none of these gives idle.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        protected internal static FTP.Status DnloadFile(String Host, int Port, String remoteFile, String localFile)
        {
            FTP.Status result = FTP.Status.idle;

            // Contains is case-sensitive, so only lower-case "avi" anywhere in the path starts the
            // clip timer. A timer that is still running is reused rather than restarted.
            if (remoteFile.Contains("avi") && (TmDnAvi == null))
            {
                TmDnAvi = new System.Timers.Timer();

                if (cnt.DnAviLckOnce == 1)
                {
                    TmDnAvi.Interval = 9500;
                }
                else
                {
                    TmDnAvi.Interval = 6800;
                }
                TmDnAvi.Elapsed += new ElapsedEventHandler(_TimerDnAvi_Elapsed);

                TmDnAvi.Start();

            }

            try
            {
                // The remote path is appended as given, backslashes included, after "/".
                FtpWeb = (FtpWebRequest)WebRequest.Create("ftp://" + Host + ":" + Port + "/" + remoteFile);
                FtpWeb.UseBinary = true;
                FtpWeb.UsePassive = true;
                FtpWeb.KeepAlive = false;
                FtpWeb.Timeout = 2200;
                FtpWeb.Proxy = null;

                FtpWeb.ReadWriteTimeout = 3000;
                FtpWeb.EnableSsl = false;

                FtpWeb.Method = WebRequestMethods.Ftp.DownloadFile;

                ftpState = new FtpState();
                FtpWeb.Credentials = new NetworkCredential("", "");

                ftpState.Request = FtpWeb;
                ftpState.FileName = localFile;
                // Shares the event with the timer handlers through the static field, so they can
                // release the WaitOne below.
                waitDnObj = ftpState.OperationComplete;

                try
                {
                    // If this call throws, the callback never runs, and WaitOne returns only when
                    // a timer or RstFTP sets the event.
                    FtpWeb.BeginGetResponse(new AsyncCallback(EndGetResponseCallback), ftpState);
                }
                catch (Exception e)
                {
                    OutLG("DnloadFile func... FtpWeb.BeginGetResponse Exception: " + e.ToString());
                }

                waitDnObj.WaitOne();
                // Stopped here so that the clip timer cannot fire into the next download.
                if (TmDnAvi != null)
                {
                    try
                    {
                        TmDnAvi.Stop();
                        TmDnAvi = null;
                    }
                    catch
                    {

                    }
                }

                if (ftpState != null)
                {
                    if (ftpState.OperationException != null)
                    {
                        if (!remoteFile.Contains("log"))
                        {
                            OutLG(" DnLoadFile The operation fail - ");
                        }

                        // The lock check comes first, because an aborted clip fails with an
                        // exception but must still be reported as a lock. It records the cut in
                        // DnAviLckOnce, so that the next clip gets 9500 ms, and clears the bit.
                        if (remoteFile.Contains("avi") && ((co.state & FTP.Status.cbAviLckEvt) == FTP.Status.cbAviLckEvt))
                        {
                            cnt.DnAviLckOnce = 1;
                            co.state ^= FTP.Status.cbAviLckEvt;
                            result = FTP.Status.cbAviLckEvt;
                        }
                        else if (remoteFile.Contains("avi"))
                        {
                            result = FTP.Status.cbAviFAL;
                        }
                        else if (remoteFile.Contains("folder"))
                        {
                            result = FTP.Status.cbFldFAL;
                        }
                        else if (remoteFile.Contains("root"))
                        {
                            result = FTP.Status.cbRotFAL;
                        }
                        else if (remoteFile.Contains("event"))
                        {
                            result = FTP.Status.cbEvtFAL;
                        }
                        else if (remoteFile.Contains("log"))
                        {
                            result = FTP.Status.cbLogFAL;
                        }
                    }
                    else
                    {
                        // Needed on the success path too, since a copy loop stopped by the lock
                        // bit finishes without an exception.
                        if (remoteFile.Contains("avi") && ((co.state & FTP.Status.cbAviLckEvt) == FTP.Status.cbAviLckEvt))
                        {
                            cnt.DnAviLckOnce = 1;
                            co.state ^= FTP.Status.cbAviLckEvt;
                            result = FTP.Status.cbAviLckEvt;
                        }
                        else if (remoteFile.Contains("avi"))
                        {
                            // A clip that completes resets the cut record, so the next clip is
                            // back on the 6800 ms limit.
                            cnt.DnAviLckOnce = 0;
                            result = FTP.Status.cbAviSCS;
                        }
                        else if (remoteFile.Contains("folder"))
                        {
                            result = FTP.Status.cbFldSCS;
                        }
                        else if (remoteFile.Contains("root"))
                        {
                            result = FTP.Status.cbRotSCS;
                        }
                        else if (remoteFile.Contains("event"))
                        {
                            result = FTP.Status.cbEvtSCS;
                        }
                        else if (remoteFile.Contains("log"))
                        {
                            result = FTP.Status.cbLogSCS;
                        }
                    }
                }

                // Clearing FtpWeb here is what releases a DnAviFile request waiting in fRmpbProc.
                if (FtpWeb != null)
                {
                    try
                    {
                        FtpWeb.Abort();
                        FtpWeb = null;
                    }
                    catch
                    {

                    }
                }
                if (ftpState != null)
                {
                    try
                    {
                        ftpState.FileName = null;
                        ftpState.OperationComplete.Dispose();
                        ftpState.OperationComplete.Close();
                        try
                        {
                            ftpState.Request.Abort();
                            ftpState.Request = null;
                        }
                        catch
                        {

                        }
                        ftpState = null;
                    }
                    catch
                    {

                    }
                }
                // Nulled so that later timer ticks fail harmlessly inside their catch blocks,
                // instead of signalling an event of a finished download.
                waitDnObj.Close();
                waitDnObj = null;
            }
            catch (WebException e)
            {
                OutLG("FTP download System.Net.WebException: " + e.ToString());
                if (e.Status == WebExceptionStatus.ProtocolError)
                {
                    // ProtocolError means the server answered, so Response holds an FtpWebResponse
                    // with the FTP status.
                    OutLG("Status Code: " + ((FtpWebResponse)e.Response).StatusCode);
                    OutLG("Status Description: " + ((FtpWebResponse)e.Response).StatusDescription);
                }

                if (!remoteFile.Contains("log"))
                {
                    OutLG(" DnLoadFile The operation fail - ");
                }

                if (remoteFile.Contains("avi") && ((co.state & FTP.Status.cbAviLckEvt) == FTP.Status.cbAviLckEvt))
                {
                    cnt.DnAviLckOnce = 1;
                    co.state ^= FTP.Status.cbAviLckEvt;
                    result = FTP.Status.cbAviLckEvt;
                }
                else if (remoteFile.Contains("avi"))
                {
                    result = FTP.Status.cbAviFAL;
                }
                else if (remoteFile.Contains("folder"))
                {
                    result = FTP.Status.cbFldFAL;
                }
                else if (remoteFile.Contains("root"))
                {
                    result = FTP.Status.cbRotFAL;
                }
                else if (remoteFile.Contains("event"))
                {
                    result = FTP.Status.cbEvtFAL;
                }
                else if (remoteFile.Contains("log"))
                {
                    result = FTP.Status.cbLogFAL;
                }

            }
            catch (Exception e)
            {
                OutLG("FTP download Exception: "+e.ToString());

                if (!remoteFile.Contains("log"))
                {
                    OutLG(" DnLoadFile The operation fail - ");
                }
                if (remoteFile.Contains("avi") && ((co.state & FTP.Status.cbAviLckEvt) == FTP.Status.cbAviLckEvt))
                {
                    cnt.DnAviLckOnce = 1; 
                    co.state ^= FTP.Status.cbAviLckEvt;
                    result = FTP.Status.cbAviLckEvt;
                }
                else if (remoteFile.Contains("avi"))
                {
                    result = FTP.Status.cbAviFAL;
                }
                else if (remoteFile.Contains("folder"))
                {
                    result = FTP.Status.cbFldFAL;
                }
                else if (remoteFile.Contains("root"))
                {
                    result = FTP.Status.cbRotFAL;
                }
                else if (remoteFile.Contains("event"))
                {
                    result = FTP.Status.cbEvtFAL;
                }
                else if (remoteFile.Contains("log"))
                {
                    result = FTP.Status.cbLogFAL;
                }
            }
            return result;
        }

        /// <summary>
        /// Sends a synchronous DELE for remoteFile and logs the server's status text. Only
        /// WebException is turned into cbDelRotFAL. Any other exception passes to the caller, and
        /// the finally block still clears FtpWeb.
        /// </summary>
        protected internal static FTP.Status DelRootFile(String Host, int Port, String remoteFile)
        {
            try
            {

                FtpWeb = (FtpWebRequest)WebRequest.Create("ftp://" + Host + ":" + Port + "/" + remoteFile);
                FtpWeb.UseBinary = true;
                FtpWeb.UsePassive = true;
                FtpWeb.KeepAlive = false;
                FtpWeb.Timeout = 2200;
                FtpWeb.Proxy = null;

                FtpWeb.ReadWriteTimeout = 3000;
                FtpWeb.EnableSsl = false;

                FtpWeb.Method = WebRequestMethods.Ftp.DeleteFile;

                FtpWeb.Credentials = new NetworkCredential("", "");

                using (FtpWebResponse response = (FtpWebResponse)FtpWeb.GetResponse())
                {
                    OutLG( "刪除檔案狀態: "+ response.StatusDescription);
                }

                return FTP.Status.cbDelRotSCS;
            }
            catch (WebException)
            {
                return FTP.Status.cbDelRotFAL;
            }
            finally
            {
                FtpWeb = null;
            }
        }

        /// <summary>
        /// First stage of an upload. It opens the request stream, copies the local file in
        /// 2048-byte chunks, and closes the stream to finish sending the data. It then chains to
        /// EndUpGetResponseCallback for the server's reply. On success, OperationComplete is left
        /// for that second callback to set, and only failures signal it here.
        /// </summary>
        protected internal static void EndUpGetStreamCallback(IAsyncResult ar)
        {
            FtpState state = (FtpState)ar.AsyncState;
            Stream requestStream = null;
            try
            {
                requestStream = state.Request.EndGetRequestStream(ar);
                const int bufferSize = 2048;
                byte[] buffer = new byte[bufferSize];
                int count = 0;
                int readBytes = 0;
                FileStream stream = File.OpenRead(state.FileName);
                OutLG("EndGetStreamCallback Writing stream ready... ");
                do
                {
                    // The final read returns 0, and writing 0 bytes is a no-op, so the loop needs
                    // no check before Write.
                    readBytes = stream.Read(buffer, 0, bufferSize);
                    requestStream.Write(buffer, 0, readBytes);
                    count += readBytes;
                }
                while (readBytes != 0);

                OutLG("EndGetStreamCallback Writing " + count.ToString() + " bytes to the stream... ");
                requestStream.Flush();
                requestStream.Close();
                state.Request.BeginGetResponse(new AsyncCallback(EndUpGetResponseCallback), state);
            }
            catch (Exception e)
            {
                OutLG("EndGetStreamCallback Could not get the request stream...");
                state.OperationException = e;
                state.OperationComplete.Set();
            }
        }

        /// <summary>
        /// Second stage of an upload. It records the server's status text for UpLoadFile's log and
        /// signals completion. Any failure is stored in OperationException instead.
        /// </summary>
        protected internal static void EndUpGetResponseCallback(IAsyncResult ar)
        {
            FtpState state = (FtpState)ar.AsyncState;
            FtpWebResponse response = null;
            try
            {
                response = (FtpWebResponse)state.Request.EndGetResponse(ar);
                response.Close();
                state.StatusDescription = response.StatusDescription;
                
                state.OperationComplete.Set();
            }
            catch (Exception e)
            {
                OutLG(" EndGetResponseCallback Error getting response... ");
                state.OperationException = e;
                state.OperationComplete.Set();
            }

        }

        /// <summary>
        /// Blocking upload with no watchdog timer. It waits until one of the two callbacks signals,
        /// then maps a stored exception to cbUpFFAL and anything else to cbUpFSCS. Unlike
        /// DnloadFile, it keeps its request and state in locals, so RstFTP and the timers do not
        /// reach it.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        protected internal static FTP.Status UpLoadFile(string Host, int Port, string remoteFile, string localFile)
        {
            FTP.Status result = FTP.Status.idle;
            FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create("ftp://" + Host + ":" + Port + "/" + remoteFile);

            // Use binary, to ensure that the bytes are not changed before or after transfer.
            ftpRequest.UseBinary = true;
            ftpRequest.UsePassive = true;
            ftpRequest.KeepAlive = true;

            // Set the FTP command to use for the request.
            ftpRequest.Method = WebRequestMethods.Ftp.UploadFile;

            FtpState state = new FtpState();

            ftpRequest.Timeout = 2000;
            ftpRequest.Proxy = null;
            ftpRequest.EnableSsl = false;

            ftpRequest.Credentials = new NetworkCredential("", "");
            state.Request = ftpRequest;
            state.FileName = localFile;
            ManualResetEvent waitObject = state.OperationComplete;
            ftpRequest.BeginGetRequestStream(new AsyncCallback(EndUpGetStreamCallback), state);
            waitObject.WaitOne();
            if (state.OperationException != null)
            {
                OutLG(" UpLoad file fail! - " + state.OperationException.ToString().Replace("\r", "").Replace("\n", ""));
                result = FTP.Status.cbUpFFAL;
            }
            else
            {
                OutLG(" UpLoad file completed - " + state.StatusDescription.Replace("\r", "").Replace("\n", ""));
                result = FTP.Status.cbUpFSCS;
            }

            ftpRequest.Abort();
            ftpRequest = null;

            return result;
        }

        /// <summary>
        /// Body of the playback worker. sender is the EventHandler passed to Thread.Start. Each
        /// pass handles at most one pending request, in this priority order: Initialize,
        /// Initialize2, DelRotFile, list download, clip, folder reload, FldChk, rmCheckDir24. Then
        /// it blocks until RpbProcEvtDone is set again, so any other pending bit waits for the next
        /// Set. ftpcmd is reused across passes, so its data keeps the last value unless a branch
        /// sets it.
        /// </summary>
        protected internal static void fRmpbProc(Object sender)
        {
            FTP_CMD_INFO ftpcmd = new FTP_CMD_INFO();
            EventHandler StatusInvoker = (EventHandler)sender;

            while ((co.state & FTP.Status.appExit) != FTP.Status.appExit)
            {
                FTP.Status Result;
                // Initialize fetches slog.txt, then the event log as event.txt. Only if the event
                // log succeeds does it set cbModeFTP and fetch folder.lst, from the type 1 folder
                // or else the type 0 folder. The report carries the last result, which is the
                // folder result when the event log succeeded and the event result otherwise.
                if ((co.state & FTP.Status.Initialize) == FTP.Status.Initialize)
                {
                    co.state ^= FTP.Status.Initialize;
                    Result = DnloadFile(co.HostIP, 1273, "sd0p1\\slog.txt", "slog.txt");
                    if (Result != FTP.Status.idle)
                    {
                        Result = DnloadFile(co.HostIP, 1273, "sd0p1\\seventlog.txt", "event.txt");
                        if (Result == FTP.Status.cbEvtSCS)
                        {
                            co.state |= FTP.Status.cbModeFTP;

                            if (deviceType == 1)
                            {
                                Result = DnloadFile(co.HostIP, 1273, "sd0p1\\Lookout\\folder.lst", "folder.lst");

                            }
                            else
                            {
                                Result = DnloadFile(co.HostIP, 1273, "sd0p1\\FenvaTor\\folder.lst", "folder.lst");
                            }

                        }

                        // Finishing a pass stops the Initialize watchdog. While the timer is still
                        // running, the pass is retried every 2500 ms.
                        if (TmDnEvt != null)
                        {
                            try
                            {
                                TmDnEvt.Stop();
                                TmDnEvt = null;
                            }
                            catch
                            {
                            }

                        }
                        ftpcmd.code = Result;
                        StatusInvoker(null, new fEventArgs { Info = ftpcmd });
                    }
                    OutLG("FTP Initialize: " + Result.ToString());
                }
                else if ((co.state & FTP.Status.Initialize2) == FTP.Status.Initialize2)
                {
                    co.state ^= FTP.Status.Initialize2;
                    co.state |= FTP.Status.cbModeFTP;

                    Result = DnloadFile(co.HostIP, 1273, "sd0p1\\Lookout\\folder.lst", "folder.lst");

                    if (TmDnEvt != null)
                    {
                        try
                        {
                            TmDnEvt.Stop();
                            TmDnEvt = null;
                        }
                        catch
                        {
                        }

                    }
                    ftpcmd.code = Result;
                    StatusInvoker(null, new fEventArgs { Info = ftpcmd });
                    OutLG("FTP Initialize2: " + Result.ToString());
                }
                else if ((co.state & FTP.Status.DelRotFile) == FTP.Status.DelRotFile)
                {
                    // Starts as a failure, so device type 2, which deletes nothing, reports
                    // cbDelRotFAL.
                    Result = FTP.Status.cbDelRotFAL;

                    // Empty data means the top root.lst. Otherwise the list inside the co.data
                    // subfolder is deleted, for example "A1" gives sd0p1\<prefix>\A1\root.lst.
                    if (String.IsNullOrEmpty(co.data))
                    {
                        if (deviceType == 1)
                        {
                            Result = DelRootFile(co.HostIP, 1273, "sd0p1\\Lookout\\root.lst");
                        }
                        else if (deviceType == 0)
                        {
                            Result = DelRootFile(co.HostIP, 1273, "sd0p1\\FenvaTor\\root.lst");
                        }
                    }
                    else
                    {
                        string sRemoteFile = null;

                        if (deviceType == 1)
                        {
                            sRemoteFile = "sd0p1\\Lookout\\" + co.data + "\\root.lst";
                        }
                        else if (deviceType == 0)
                        {
                            sRemoteFile = "sd0p1\\FenvaTor\\" + co.data + "\\root.lst";
                        }
                        if (deviceType != 2)
                        {
                            Result = DelRootFile(co.HostIP, 1273, sRemoteFile);
                        }

                    }
                    co.state ^= FTP.Status.DelRotFile;
                    ftpcmd.code = Result;
                    // Set after the call, so both this report and the NewRTLst report below name
                    // "root.lst".
                    ftpcmd.data = "root.lst";
                    StatusInvoker(null, new fEventArgs { Info = ftpcmd });
                    // A list that UiRemote could not read (wordList_Null) is deleted so that the device
                    // writes it anew, and the page is told so with NewRTLst.
                    if ((co.state & FTP.Status.wordList_Null) == FTP.Status.wordList_Null)
                    {
                        co.state ^= FTP.Status.wordList_Null;
                        if (Result == FTP.Status.cbDelRotSCS)
                        {
                            ftpcmd.code = FTP.Status.NewRTLst;
                            StatusInvoker(null, new fEventArgs { Info = ftpcmd });
                        }
                    }
                }
                else if ((co.state & FTP.Status.DnRotFile) == FTP.Status.DnRotFile || (co.state & FTP.Status.ReDnRotFile) == FTP.Status.ReDnRotFile)
                {
                    Result = FTP.Status.cbRotFAL;

                    // Inform01 is acknowledged before its list is fetched.
                    if ((co.state & FTP.Status.Inform01) == FTP.Status.Inform01)
                    {
                        co.state ^= FTP.Status.Inform01;
                        ftpcmd.code = FTP.Status.cbInform01;
                        StatusInvoker(null, new fEventArgs { Info = ftpcmd });
                    }

                    // Type 2 downloads nothing here and reports cbRotFAL.
                    if (String.IsNullOrEmpty(co.data))
                    {
                        if (deviceType == 1)
                        {
                            Result = DnloadFile(co.HostIP, 1273, "sd0p1\\Lookout\\root.lst", "root.lst");
                        }
                        else if (deviceType == 0)
                        {
                            Result = DnloadFile(co.HostIP, 1273, "sd0p1\\FenvaTor\\root.lst", "root.lst");
                        }
                        ftpcmd.data = "root.lst";
                    }
                    else
                    {
                        string sRemoteFile = null;

                        if (deviceType == 1)
                        {
                            sRemoteFile = "sd0p1\\Lookout\\" + co.data + "\\root.lst";
                        }
                        else if (deviceType == 0)
                        {
                            sRemoteFile = "sd0p1\\FenvaTor\\" + co.data + "\\root.lst";
                        }

                        // No separator is added, so data "A1" is saved locally as "A1root.lst". A
                        // name that would resolve outside the working directory is not downloaded
                        // and is reported as a failure.
                        string sLocalFile = co.data + "root.lst";
                        if ((deviceType != 2) && IsInWorkDir(sLocalFile))
                        {
                            Result = DnloadFile(co.HostIP, 1273, sRemoteFile, sLocalFile);
                        }
                        ftpcmd.data = sLocalFile;
                    }

                    //2020.11.19...Just one time, after that auto dn all root of received COD from LAN
                    if ((co.state & FTP.Status.DnRotFile) == FTP.Status.DnRotFile)
                    {
                        co.state ^= FTP.Status.DnRotFile;
                    }
                    else if ((co.state & FTP.Status.ReDnRotFile) == FTP.Status.ReDnRotFile)
                    {
                        co.state ^= FTP.Status.ReDnRotFile;
                    }
                    ftpcmd.code = Result;
                    StatusInvoker(null, new fEventArgs { Info = ftpcmd });
                }
                else if ((co.state & FTP.Status.DnAviFile) == FTP.Status.DnAviFile)
                {
                    // A download is still in progress, so the branch waits up to 300 ms and
                    // retries. continue skips the blocking wait at the end of the loop.
                    if (FtpWeb != null)
                    {
                        RpbProcEvtDone.WaitOne(300);
                        continue;
                    }

                    Result = FTP.Status.cbAviFAL;

                    //2020.10.04...Androi UI download avi by no date...
                    //2021.02.26...root path is complex with subfolder...
                    if (co.data.Contains("*"))
                    {
                        string sRemoteFile = null;

                        if (deviceType == 1)
                        {
                            sRemoteFile = "sd0p1\\Lookout\\" + co.data.Substring(2) + ".avi";
                        }
                        else
                        {
                            sRemoteFile = "sd0p1\\FenvaTor\\" + co.data.Substring(2) + ".avi";
                        }

                        string sLocalFile = co.data.Substring(2) + ".avi";
                        if (IsInWorkDir(sLocalFile))
                        {
                            Result = DnloadFile(co.HostIP, 1273, sRemoteFile, sLocalFile);
                        }
                        ftpcmd.data = sLocalFile;

                    }
                    else
                    {
                        string sRemoteFile = null;
                        //2021.09.16,  Yes... we got # dir and file path...
                        if (deviceType == 1)
                        {
                            sRemoteFile = "sd0p1\\Lookout\\" + co.data.Substring(0, 2) + "\\" + co.data.Substring(2) + ".avi";
                        }
                        else
                        {
                            sRemoteFile = "sd0p1\\FenvaTor\\" + co.data.Substring(0, 2) + "\\" + co.data.Substring(2) + ".avi";
                        }

                        string sLocalFile = co.data.Substring(2) + ".avi";
                        if (IsInWorkDir(sLocalFile))
                        {
                            Result = DnloadFile(co.HostIP, 1273, sRemoteFile, sLocalFile);
                        }
                        ftpcmd.data = sLocalFile;
                    }

                    // Failure and lock reports carry the clip name without ".avi" instead of the
                    // local file name.
                    if ((Result == FTP.Status.cbAviFAL) || (Result == FTP.Status.cbAviLckEvt))
                    {
                        ftpcmd.data = co.data.Substring(2);
                    }

                    co.state ^= FTP.Status.DnAviFile;
                    ftpcmd.code = Result;
                    StatusInvoker(null, new fEventArgs { Info = ftpcmd });

                    if (Result == FTP.Status.cbAviLckEvt)
                    {
                        //2020.10.08...為了...已知cb_avi_lock時下一個avi會因路徑太長出錯
                        //              所以...先dn這檔..讓框架認知兩個點後...下完再下selete的avi
                        DnloadFile(co.HostIP, 1273, "3x3x", "33x3x");
                    }
                }
                else if ((co.state & FTP.Status.Dn2Fld) == FTP.Status.Dn2Fld)
                {
                    // Type 2 reports cbFldFAL without contacting the device.
                    if (deviceType == 1)
                    {
                        Result = DnloadFile(co.HostIP, 1273, "sd0p1\\Lookout\\folder.lst", "folder.lst");
                    }
                    else if (deviceType == 0)
                    {
                        Result = DnloadFile(co.HostIP, 1273, "sd0p1\\FenvaTor\\folder.lst", "folder.lst");
                    }
                    else
                    {
                        Result = FTP.Status.cbFldFAL;
                    }

                    // Both folder results stop the Dn2Fld watchdog, since DnloadFile maps any
                    // folder.lst outcome to one of them. Unlike the other branches, the request
                    // bit is cleared only after the report.
                    if ((Result == FTP.Status.cbFldSCS) || (Result == FTP.Status.cbFldFAL))
                    {
                        if (TmDnFld != null)
                        {
                            try
                            {
                                TmDnFld.Stop();
                                TmDnFld = null;
                            }
                            catch
                            {
                            }

                        }
                    }
                    ftpcmd.code = Result;
                    StatusInvoker(null, new fEventArgs { Info = ftpcmd });
                    co.state ^= FTP.Status.Dn2Fld;
                }
                else if ((co.state & FTP.Status.FldChk) == FTP.Status.FldChk)
                {
                    // Probes the device type by which folder.lst can be fetched: type 1 first,
                    // then type 0, and type 2 if neither works. Each probe overwrites the local
                    // folder.lst. The report carries cbDelFldFile with data "0" for the first two
                    // types and "1" for type 2, and only type 2 also turns on cbModeFTP.
                    co.state ^= FTP.Status.FldChk;
                    Result = DnloadFile(co.HostIP, 1273, "sd0p1\\Lookout\\folder.lst", "folder.lst");

                    if (Result == FTP.Status.cbFldSCS)
                    {
                        OutLG("  FldChk-Event HostIP: " + co.HostIP + " , mode: Lookout machine");
                        deviceType = 1;
                        ftpcmd.code = FTP.Status.cbDelFldFile;
                        ftpcmd.data = "0";
                        StatusInvoker(null, new fEventArgs { Info = ftpcmd });
                    }
                    else
                    {

                        Result = DnloadFile(co.HostIP, 1273, "sd0p1\\FenvaTor\\folder.lst", "folder.lst");

                        if (Result == FTP.Status.cbFldSCS)
                        {
                            OutLG("  FldChk-Event HostIP: " + co.HostIP + " , mode: FenvaTor machine");
                            deviceType = 0;
                            ftpcmd.code = FTP.Status.cbDelFldFile;
                            ftpcmd.data = "0";
                            StatusInvoker(null, new fEventArgs { Info = ftpcmd });
                        }
                        else
                        {

                            deviceType = 2;
                            co.state |= FTP.Status.cbModeFTP;

                            OutLG("  FldChk-Event HostIP: " + co.HostIP + " , mode: SC2-IP machine");
                            ftpcmd.code = FTP.Status.cbDelFldFile;
                            ftpcmd.data = "1";
                            StatusInvoker(null, new fEventArgs { Info = ftpcmd });

                        }


                    }
                }
                else if ((co.state & FTP.Status.rmCheckDir24) == FTP.Status.rmCheckDir24)
                {
                    // Fetches the top root.lst as chkroot.lst. A failure reports RmFtpOnError, and a
                    // list that differs from the one seen last reports NewRoot.
                    co.state ^= FTP.Status.rmCheckDir24;
                    // Type 1 uses its own folder, and every other type uses the type 0 folder.
                    Result = DnloadFile(co.HostIP, 1273, (deviceType == 1 ? "sd0p1\\Lookout\\" : "sd0p1\\FenvaTor\\") + "root.lst", "chkroot.lst");
                    // idle marks an unchanged list, and the check below then sends no report at
                    // all.
                    ftpcmd.code = (Result == FTP.Status.cbRotSCS) ? FTP.Status.idle : FTP.Status.RmFtpOnError;
                    if ((Result == FTP.Status.cbRotSCS) && (File.ReadAllText("chkroot.lst") != sChkRoot))
                    {
                        sChkRoot = File.ReadAllText("chkroot.lst");
                        ftpcmd.code = FTP.Status.NewRoot;
                    }
                    if (ftpcmd.code != FTP.Status.idle)
                    {
                        StatusInvoker(null, new fEventArgs { Info = ftpcmd });
                    }
                }

                // After every pass, a full collection runs and waits for finalizers before the
                // thread blocks again.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                // Waits with no timeout. Reset comes after the wake, so a Set made while a pass
                // was running is consumed by this wait.
                RpbProcEvtDone.WaitOne(-1);
                RpbProcEvtDone.Reset();
            }
        }

        /// <summary>
        /// Body of the system worker, woken through SysProcEvtDone. An upload request takes
        /// priority. Otherwise, while cbModeFTP is set, every wake reports cbModeFTP and then
        /// handles a pending log request.
        /// </summary>
        protected internal static void fSysProc(Object sender)
        {
            FTP_CMD_INFO ftpcmd = new FTP_CMD_INFO();
            EventHandler StatusInvoker = (EventHandler)sender;

            FTP.Status Result = FTP.Status.idle;

            while ((co.state & FTP.Status.appExit) != FTP.Status.appExit)
            {
                OutLG("fSysProc ===> " + co.state.ToString());
                if ((co.state & FTP.Status.UpFwFile) == FTP.Status.UpFwFile)
                {
                    co.state ^= FTP.Status.UpFwFile;
                    // Type 2 takes the bare file name at the server root, and the other types put
                    // it under sd0p1.
                    if (deviceType != 2)
                    {
                        Result = UpLoadFile(co.HostIP, 1273, "sd0p1\\" + Path.GetFileName(co.data), co.data);
                    }
                    else if (deviceType == 2)
                    {
                        Result = UpLoadFile(co.HostIP, 1273, Path.GetFileName(co.data), co.data);
                    }
                    else
                    {
                        Result = UpLoadFile(co.HostIP, 1273, "sd0p1\\" + Path.GetFileName(co.data), co.data);
                    }

                    ftpcmd.code = Result;
                    StatusInvoker(null, new fEventArgs { Info = ftpcmd });
                }
                else if ((co.state & FTP.Status.cbModeFTP) == FTP.Status.cbModeFTP)
                {
                    ftpcmd.code = FTP.Status.cbModeFTP;
                    StatusInvoker(null, new fEventArgs { Info = ftpcmd });

                    // Type 2 skips slog.txt and reads its event log from "feventlog.txt". The
                    // report carries the DnEvtLog code, and the download results are only logged.
                    if ((co.state & FTP.Status.DnEvtLog) == FTP.Status.DnEvtLog)
                    {
                        co.state ^= FTP.Status.DnEvtLog;
                        if (deviceType != 2)
                        {
                            Result = DnloadFile(co.HostIP, 1273, "sd0p1\\slog.txt", "slog.txt");
                        }
                        else if (deviceType == 2)
                        {
                            Result = FTP.Status.cbLogFAL;
                        }
                        else
                        {
                            Result = DnloadFile(co.HostIP, 1273, "sd0p1\\slog.txt", "slog.txt");
                        }
                        OutLG("FTP DnEvtLog(1): " + Result.ToString());
                        if (Result != FTP.Status.idle)
                        {
                            if (deviceType != 2)
                            {
                                Result = DnloadFile(co.HostIP, 1273, "sd0p1\\seventlog.txt", "event.txt");
                            }
                            else if (deviceType == 2)
                            {
                                Result = DnloadFile(co.HostIP, 1273, "feventlog.txt", "event.txt");
                            }
                            else
                            {
                                Result = DnloadFile(co.HostIP, 1273, "sd0p1\\seventlog.txt", "event.txt");
                            }

                        }
                        OutLG("FTP DnEvtLog(2): " + Result.ToString());

                        ftpcmd.code = FTP.Status.DnEvtLog;
                        StatusInvoker(null, new fEventArgs { Info = ftpcmd });
                    }

                }

                GC.Collect();
                GC.WaitForPendingFinalizers();
                // Same blocking wait and reset as in fRmpbProc.
                SysProcEvtDone.WaitOne(-1);
                SysProcEvtDone.Reset();
            }
        }

        /// <summary>
        /// Entry point for commands from unmanaged callers. It copies the struct from ptr, ignores
        /// a struct equal to the default value, maps request names onto the bits the workers know,
        /// and dispatches. Most branches only set bits in co.state and co.data, then signal a
        /// worker, so the transfer runs later on that worker and this call returns at once.
        /// </summary>
        public static void Command(IntPtr ptr)
        {
            FTP_CMD_INFO ftpcmd = (FTP_CMD_INFO)Marshal.PtrToStructure(ptr, typeof(FTP_CMD_INFO));
            if (ftpcmd.Equals(new FTP_CMD_INFO()))
            {
                return;
            }

            // The names UiRemote sends run the transfers below: clips as DnAviFile, folder reloads as
            // Dn2Fld, list fetches as ReDnRotFile and the slow start as Initialize. Inform01 and
            // wordList_Null keep their own bit beside the request, and the worker adds their answer.
            switch (ftpcmd.code)
            {
                case FTP.Status.Download: case FTP.Status.EXT: case FTP.Status.DOWNLOAD_FILE:
                case FTP.Status._dnfile: case FTP.Status.rmAviGet_Start:
                    ftpcmd.code = FTP.Status.DnAviFile;
                    break;
                case FTP.Status.DOWN: case FTP.Status.ws_reDn: case FTP.Status.ListRoot: case FTP.Status._ux_DnFile:
                    ftpcmd.code = FTP.Status.Dn2Fld;
                    break;
                case FTP.Status.Inform01:
                    co.state |= FTP.Status.Inform01;
                    ftpcmd.code = FTP.Status.ReDnRotFile;
                    break;
                case FTP.Status.ws_lstDn: case FTP.Status.rmCheckDir25:
                    ftpcmd.code = FTP.Status.ReDnRotFile;
                    break;
                case FTP.Status.wordList_Null:
                    co.state |= FTP.Status.wordList_Null;
                    ftpcmd.code = FTP.Status.DelRotFile;
                    break;
                case FTP.Status.rmSlowTick:
                    ftpcmd.code = FTP.Status.Initialize;
                    break;
            }

            // Initialize and Initialize2 replace the whole co.state with their own code. This
            // drops every pending request and cbModeFTP, which the new sequence sets again. Both
            // start the 2500 ms TmDnEvt watchdog, whose tick always re-arms Initialize.
            if ((ftpcmd.code == FTP.Status.Initialize) || (ftpcmd.code == FTP.Status.Initialize2))
            {
                co.HostIP = ftpcmd.data;
                co.state = ftpcmd.code;
                if (co.hRpbProc == null)
                {
                    co.hRpbProc = new Thread(new ParameterizedThreadStart(fRmpbProc));

                    co.hRpbProc.Priority = ThreadPriority.Lowest;
                    co.hRpbProc.IsBackground = true;

                    co.hRpbProc.Start(RmpbPushInfo);
                }
                if (TmDnEvt == null)
                {
                    TmDnEvt = new System.Timers.Timer();
                    TmDnEvt.Interval = 2500;

                    TmDnEvt.Elapsed += new ElapsedEventHandler(_TimerDnEvt_Elapsed);
                    TmDnEvt.Start();
                }

                RpbProcEvtDone.Set();

            }
            else if (ftpcmd.code == FTP.Status.DnRotFile)
            {
                // A list request also starts fSysProc, but only when cbModeFTP is already set and
                // no system worker exists.
                if (((co.state & FTP.Status.cbModeFTP) == FTP.Status.cbModeFTP) && (co.hSysProc == null))
                {
                    co.hSysProc = new Thread(new ParameterizedThreadStart(fSysProc));

                    co.hSysProc.Priority = ThreadPriority.Lowest;
                    co.hSysProc.IsBackground = true;

                    co.hSysProc.Start(SysPushInfo);
                }
                co.state |= ftpcmd.code;
                co.data = ftpcmd.data;
                RpbProcEvtDone.Set();
            }
            else if (ftpcmd.code == FTP.Status.rmCheckDir24)
            {
                // Here data carries the device address, not a folder name.
                co.HostIP = ftpcmd.data;
                co.state |= ftpcmd.code;
                RpbProcEvtDone.Set();
            }
            else if (ftpcmd.code == FTP.Status.DnAviFile)
            {
                co.state |= ftpcmd.code;
                co.data = ftpcmd.data;
                RpbProcEvtDone.Set();
            }
            else if (ftpcmd.code == FTP.Status.ReDnRotFile)
            {
                co.state |= ftpcmd.code;
                co.data = ftpcmd.data;
                RpbProcEvtDone.Set();
             
            }
            else if (ftpcmd.code == FTP.Status.RstFTP)
            {
                // Cancels the current download, without changing co.state or waking a worker.
                // Setting OperationComplete before disposing it releases the DnloadFile blocked in
                // WaitOne. The callback then finds the event disposed and ignores the error.
                if (FtpWeb != null)
                {
                    try
                    {
                        FtpWeb.Abort();
                        FtpWeb = null;
                    }
                    catch
                    {
                    }
                }
                if (ftpState != null)
                {
                    try
                    {
                        ftpState.FileName = null;
                        ftpState.OperationComplete.Set();
                        ftpState.OperationComplete.Dispose();
                        ftpState.OperationComplete.Close();
                        try
                        {
                            ftpState.Request.Abort();
                            ftpState.Request = null;
                        }
                        catch
                        {
                        }

                        ftpState = null;
                    }
                    catch
                    {
                    }
                }
            }
            else if (ftpcmd.code == FTP.Status.appExit)
            {
                // Overwriting co.state with appExit alone makes both loops leave at their next
                // condition check, after the Set and the Sleep have let fRmpbProc wake.
                co.state = FTP.Status.appExit;

                RpbProcEvtDone.Set();
                Thread.Sleep(20);
                try
                {
                    if (co.hRpbProc != null)
                    {
                        co.hRpbProc.Abort();
                    }
                }
                catch (ThreadAbortException)
                {
                    Thread.ResetAbort();
                }
                catch (Exception)
                {
                    Thread.ResetAbort();
                }
                co.hRpbProc = null;
                if (TmDnAvi != null)
                {
                    try
                    {
                        TmDnAvi.Stop();
                        TmDnAvi = null;
                    }
                    catch
                    {
                    }
                }
                if (co.hSysProc != null)
                {
                    SysProcEvtDone.Set();
                    Thread.Sleep(20);
                    try
                    {
                        co.hSysProc.Abort();
                    }
                    catch (ThreadAbortException)
                    {
                        Thread.ResetAbort();
                    }
                    catch (Exception)
                    {
                        Thread.ResetAbort();
                    }
                    co.hSysProc = null;
                }
            }
            else if (ftpcmd.code == FTP.Status.UpFwFile)
            {
                // An upload is ignored unless cbModeFTP is set. The path in data is used as the
                // local file, and its file name becomes the remote name.
                if ((co.state & FTP.Status.cbModeFTP) == FTP.Status.cbModeFTP)
                {
                    if (co.hSysProc == null)
                    {
                        co.hSysProc = new Thread(new ParameterizedThreadStart(fSysProc));

                        co.hSysProc.Priority = ThreadPriority.Lowest;
                        co.hSysProc.IsBackground = true;

                        co.hSysProc.Start(SysPushInfo);
                    }
                    co.state |= ftpcmd.code;
                    co.data = ftpcmd.data;
                    SysProcEvtDone.Set();
                }
            }
            else if (ftpcmd.code == FTP.Status.Dn2Fld)
            {
                if ((co.state & FTP.Status.cbModeFTP) == FTP.Status.cbModeFTP)
                {
                    // The folder watchdog is created only once and runs until fRmpbProc stops it
                    // after a folder result.
                    if (TmDnFld == null)
                    {
                        TmDnFld = new System.Timers.Timer();
                        TmDnFld.Interval = 2500;

                        TmDnFld.Elapsed += new ElapsedEventHandler(_TimerDnFld_Elapsed);
                        TmDnFld.Start();
                    }

                    co.state |= ftpcmd.code;
                    co.data = ftpcmd.data;

                    RpbProcEvtDone.Set();
                }
            }
            else if (ftpcmd.code == FTP.Status.DnEvtLog)
            {
                if (((co.state & FTP.Status.cbModeFTP) == FTP.Status.cbModeFTP) && (co.hSysProc == null))
                {
                    co.hSysProc = new Thread(new ParameterizedThreadStart(fSysProc));

                    co.hSysProc.Priority = ThreadPriority.Lowest;
                    co.hSysProc.IsBackground = true;

                    co.hSysProc.Start(SysPushInfo);
                }
                // The bit is set even without cbModeFTP, but fSysProc acts on it only inside its
                // cbModeFTP branch.
                co.state |= ftpcmd.code;
                co.data = "";

                SysProcEvtDone.Set();
            }
            else if (ftpcmd.code == FTP.Status.DelRotFile)
            {
                co.state |= FTP.Status.DelRotFile;
                co.data = ftpcmd.data;
                RpbProcEvtDone.Set();
            }
            else if (ftpcmd.code == FTP.Status.FldChk)
            {
                // The playback worker is started here only if none exists yet.
                if (co.hRpbProc == null)
                {
                    co.hRpbProc = new Thread(new ParameterizedThreadStart(fRmpbProc));
                    co.hRpbProc.Priority = ThreadPriority.Lowest;
                    co.hRpbProc.IsBackground = true;
                    co.hRpbProc.Start(RmpbPushInfo);
                }

                co.state |= ftpcmd.code;
                co.HostIP = ftpcmd.data;

                RpbProcEvtDone.Set();
            }
            else
            {
                // SetFwVer only stores data. Any other unmatched code is ignored.
                if (ftpcmd.code == FTP.Status.SetFwVer)
                {
                    sFwVer = ftpcmd.data;
                }
            }
        }
    }
}
