/*
 * Runs a local playback panel that plays AVI recordings from a folder the user picks. It drives
 * three components: the GarbeLix.AES library, the GarbeLix.timerCnt library and the native
 * PlayerSDK.dll. Commands go out either as structs marshalled to unmanaged memory (ProcessAesLIB,
 * ProcessTimeLIB) or as LoMSG messages through SetMSG. Results come back through the libraries'
 * DataPushOut events, the child pages' cbDataOut events and the cbMSGFunc callback, and handlers
 * that touch controls switch to the UI thread with Dispatcher.BeginInvoke. State is shared through
 * the LoStatus bits in state, the static GarbeLix.AES.lstfiles list of per-file entries, and the
 * temporary .avi and .h264 files under the AppData AVI folder and its x1 subfolder. UiUpdate loads
 * the native library, registers the callback and stores LoGv; until it has run, no player messages
 * come back and LoGv is unset.
 */
using PrilaVia;
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using GarbeLix;
using Microsoft.WindowsAPICodePack.Shell;
using State = PrilaVia.State;

namespace UiLocal
{
    public partial class Main : UserControl
    {
        /// <summary>
        /// Message codes shared with PlayerSDK.dll. Each one is carried in LoMSG.code, either sent
        /// through SetMSG or compared against in cbMSGFunc, so each value must match the native
        /// side exactly.
        /// </summary>
        private const uint MSG_PLAYER_POSITION = 2147516417u;
        private const uint MSG_OPEN_H264FILE = 2147516418u;
        private const uint MSG_CLOSE_H264FILE = 2147516420u;
        private const uint CLOSE_PLAYER = 2147516424u;
        private const uint MSG_FILE_NP_RESET = 2147516432u;
        private const uint MSG_SET_PLAYER_PROC = 2147516448u;
        private const uint MSG_PB_NEXT = 2147516480u;
        private const uint MSG_PB_PREV = 2147516544u;
        private const uint MSG_RESET_PLAYER_BACKGROUND = 2147516672u;
        private const uint MSG_PLAYER_INFO = 2147516928u;
        private const uint MSG_SET_POSITION = 2147517440u;
        private const uint MSG_CHECK_TABSEL = 2147518464u;
        private const uint MSG_PLAYER_SDL_OK = 2147581952u;
        private const uint MSG_SET_PLAYER_PROGRESS = 2147647488u;
        private const uint MSG_CAP_PLEND_LIB = 2147778560u;
        private const uint MSG_PB_FW_2XSPEED = 2148040704u;
        private const uint MSG_CAP_END_GO_AES = 2148564992u;
        private const uint MSG_APP_HIDE = 2149613568u;
        private const uint MSG_PB_POSTPROCESS_DONE = 2151710720u;

        /// <summary>
        /// Size threshold in bytes: a source AVI in the browse folder that is shorter than this is
        /// dropped from the file list in the cbNonePwd branch.
        /// </summary>
        private const long HEADERSIZE = 6300604L;
        /// <summary>
        /// Tab id of the playback tab. The first segment of a newly verified file is only opened
        /// when the app's current tab equals this id, and leaving this tab while loading aborts the
        /// load.
        /// </summary>
        private const int TAB_PLAYBACK = 4;
        private const int TAB_SUBMISSION = 7;

        /// <summary>
        /// Each of these entry points resolves against PlayerSDK.dll. UiUpdate loads that DLL
        /// explicitly from the app's bin path before the first call to InitPlayerSDK.
        /// </summary>
        [DllImport("PlayerSDK.dll")]
        protected internal static extern void InitPlayerSDK();

        /// <summary>
        /// Callback signature the native player uses to push LoMSG messages back; stdcall must
        /// match the native declaration or the stack is corrupted on every call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        protected internal delegate void LoMESSAGE(LoMSG m);

        /// <summary>
        /// Registers the managed callback with the native player. The delegate passed must stay
        /// referenced for as long as the native side may call it, which is why UiUpdate stores it
        /// in the cbMSG field.
        /// </summary>
        [DllImport("PlayerSDK.dll", CallingConvention = CallingConvention.StdCall)]
        protected internal static extern void CbMSG([MarshalAs(UnmanagedType.FunctionPtr)] LoMESSAGE cbMSG);

        /// <summary>
        /// Sends one LoMSG to the native player; used for opening segments, seeking, tab changes,
        /// closing and sizing.
        /// </summary>
        [DllImport("PlayerSDK.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        protected internal static extern void SetMSG(LoMSG m);

        [DllImport("PlayerSDK.dll")]
        protected internal static extern void FreePlayerSDK();

        protected internal System.Windows.ResourceDictionary rcdict;

        /// <summary>
        /// Timer that runs for a few ticks after each Forward press; non-null means such a cycle is
        /// in progress. It is created in Forward_Click and cleared both by _fw_Tick and by
        /// MSG_PB_POSTPROCESS_DONE.
        /// </summary>
        protected internal DispatcherTimer fwClock;
        /// <summary>
        /// Length of the currently opened file in whole seconds (the list entry's duration, which
        /// is in tenths, divided by 10). It is the divisor for the slider position.
        /// </summary>
        protected internal ushort fduration;
        /// <summary>
        /// Frames per second of the currently opened file, used to turn the frame number in
        /// progress messages into elapsed seconds.
        /// </summary>
        protected internal double ffps;
        protected internal UI.Var LoGv;
        /// <summary>
        /// Kept in a field so the delegate handed to native code is not garbage collected while the
        /// player can still call it; it is created and registered only once.
        /// </summary>
        protected internal LoMESSAGE cbMSG;
        /// <summary>
        /// Counters shared by the handlers: speed (playback multiplier, reset to 1), fwOver (timer
        /// ticks since a Forward press) and next_prev_file (how many further files to pre-verify
        /// after a Next/Prev).
        /// </summary>
        protected internal COUNTER_OBJECT cntObj;
        /// <summary>
        /// Reusable message instance for simple sends. Each use overwrites code and cmd before
        /// SetMSG, so a stale cmd is carried along when only code is set (as in AppHide).
        /// </summary>
        protected internal LoMSG mLo;
        /// <summary>
        /// Bit set of LoStatus flags. Flags are raised with |= and lowered with ^= only after a
        /// test shows them set, because ^= on a clear bit would raise it instead.
        /// </summary>
        protected internal LoStatus state;
        /// <summary>
        /// Module handle of PlayerSDK.dll; IntPtr.Zero until UiUpdate loads it. Tab and position
        /// messages are suppressed while it is zero.
        /// </summary>
        protected internal IntPtr hPlayer;
        /// <summary>
        /// strSnapDate holds the timestamp string for the pending snapshot, strNowBrwfName the
        /// stripped name of the file now playing (its first 12 characters are parsed as a
        /// yyMMddHHmmss date), and strFlstMusLefCkfName the file single-clicked in the list, null
        /// when none is pending.
        /// </summary>
        protected internal string strSnapDate, strNowBrwfName, strFlstMusLefCkfName;

        /// <summary>
        /// Raised toward the host with a MainPageEventArgs for two codes: cbLocalBrwPath when a
        /// folder is chosen and cbLocalSnapData when a snapshot completes.
        /// </summary>
        public event EventHandler cbDataOut;

        /// <summary>
        /// Writes a tagged line to an attached debugger's output; it has no effect on behaviour.
        /// </summary>
        protected internal static void OutDebugLOG(string str) => System.Diagnostics.Debugger.Log(0, null, "#### [UiLocal] " + str + "\r\n");

        /// <summary>
        /// Sends one command to the AES library: the struct is copied into a freshly allocated
        /// unmanaged block and its address passed to Command. Any exception is swallowed, so
        /// callers get no failure signal, and the finally block still runs after the catch's
        /// return, so the block is freed on every path.
        /// </summary>
        protected internal void ProcessAesLIB(GarbeLix.AES.state code, string data)
        {
            GarbeLix.AES.AES_CMD_INFO info = new GarbeLix.AES.AES_CMD_INFO
            {
                code = code,
                data = data
            };
            // The buffer is sized from the marshalled layout of the struct, not its managed size,
            // so the string field gets the room its marshalled form needs.
            IntPtr unmanagedAddr = Marshal.AllocHGlobal(Marshal.SizeOf(info));
            try
            {
                Marshal.StructureToPtr(info, unmanagedAddr, false);
                GarbeLix.AES.Command(unmanagedAddr);
            }
            catch
            {
                return;
            }
            finally
            {
                // Freed here rather than after Command because the finally covers both the normal
                // and the exception path; the forced collection then runs on every command,
                // including the frequent ones.
                Marshal.FreeHGlobal(unmanagedAddr);
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Same marshal-call-free pattern as ProcessAesLIB, for the timer library; the string goes
        /// in the cmd field, and failures are likewise swallowed.
        /// </summary>
        protected internal void ProcessTimeLIB(GarbeLix.timerCnt.Status code, string data)
        {
            GarbeLix.timerCnt.TIME_CMD_INFO info = new GarbeLix.timerCnt.TIME_CMD_INFO
            {
                code = code,
                cmd = data,
            };
            IntPtr unmanagedAddr = Marshal.AllocHGlobal(Marshal.SizeOf(info));
            try
            {
                Marshal.StructureToPtr(info, unmanagedAddr, false);
                GarbeLix.timerCnt.Command(unmanagedAddr);
            }
            catch
            {
                return;
            }
            finally
            {
                Marshal.FreeHGlobal(unmanagedAddr);
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Handles events from the AES library. Every branch touches controls or the shared list,
        /// so each queues its work on the UI thread; none waits for that work to finish. The
        /// branches chain by issuing further AES commands, for example verify, then cbNonePwd or
        /// cbDecryptAviEnd, then cbDecryptH264, then cbH264End.
        /// </summary>
        protected internal void ReceivedAesData(object sender, EventArgs e)
        {
            var Args = e as GarbeLix.AES.AesEventArgs;
            if (Args.info.code == GarbeLix.AES.state.cbPwdRequest)
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    // An enabled PlayPause means a file is open, so playback is suspended while
                    // the password page is up. SuspendThread records that the "9" message was
                    // sent, so the matching "8" is sent exactly once, either in cbDecryptAviEnd or
                    // in a cancel path.
                    if (this.PlayPause.IsEnabled)
                    {
                        state |= LoStatus.SuspendThread;
                        mLo.code = MSG_CHECK_TABSEL;
                        mLo.cmd = "9";
                        SetMSG(mLo);
                    }
                    // Marks that the next finished h264 should be opened as the first file, which
                    // is what cbH264End checks.
                    state |= LoStatus.Brw1stFile;
                    PwdPage.ParameterInit(LoGv);
                    PwdPage.Visibility = Visibility.Visible;
                }), null);
            }
            else if (Args.info.code == GarbeLix.AES.state.cbRetry)
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    RtyPage.ParameterInit(LoGv);
                    RtyPage.Visibility = Visibility.Visible;
                }), null);
            }
            else if (Args.info.code == GarbeLix.AES.state.cbNonePwd)
            {
                // The file needs no password. In list mode the decrypted temporaries are cleared;
                // in play mode the source file's duration and frame rate are read and stored, and
                // cbLength is requested.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        FileInfo MuAvi = new FileInfo(GarbeLix.AES.poobj.BrwFolderPath + "\\" + Args.info.data + ".avi");
                        // Sources shorter than HEADERSIZE bytes are removed from the list, and
                        // verification moves on to the entry at the same index, wrapping to 0.
                        if (MuAvi.Length < HEADERSIZE)
                        {
                            int y = GarbeLix.AES.lstfiles.FindIndex(v1 => v1.VerifyfileName == Args.info.data);

                            GarbeLix.AES.lstfiles.RemoveAt(y);
                            // Index wrap example: with 4 entries, removing index 3 leaves 3
                            // entries and 3 % 3 gives 0, so verification restarts at the head;
                            // removing index 1 keeps y at 1, which is now the following file.
                            y %= GarbeLix.AES.lstfiles.Count;
                            OutDebugLOG("fName: " + GarbeLix.AES.lstfiles[y].VerifyfileName);
                            ProcessAesLIB(GarbeLix.AES.state.cbVerifyFile, GarbeLix.AES.lstfiles[y].VerifyfileName);
                        }
                        else
                        {
                            // While the file list page is open, any finished decryption is
                            // discarded. Every .avi and .h264 in x1 is deleted, plus top-folder
                            // .avi files whose names are 3 to 26 characters long; other files are
                            // kept.
                            if (FilesListPage.Visibility == Visibility.Visible)
                            {
                                var folderProcess = new DirectoryInfo(GarbeLix.AES.poobj.appDataPath + "\\x1");
                                foreach (FileInfo file in folderProcess.GetFiles("*.avi", SearchOption.AllDirectories))
                                {
                                    if (file.Name.Length > 2)
                                    {
                                        try
                                        {
                                            File.Delete(string.Format(@"{0}\x1\{1}", GarbeLix.AES.poobj.appDataPath, file.Name));
                                        }
                                        catch { OutDebugLOG(" state.cbNonePwd folder => appDataPath\x01, avi file delete: " + file.Name + " error!"); }
                                    }
                                }
                                foreach (FileInfo file in folderProcess.GetFiles("*.h264", SearchOption.AllDirectories))
                                {
                                    if (file.Name.Length > 2)
                                    {
                                        try
                                        {
                                            File.Delete(string.Format(@"{0}\x1\{1}", GarbeLix.AES.poobj.appDataPath, file.Name));
                                        }
                                        catch { OutDebugLOG(" state.cbNonePwd folder => appDataPath\x01, h264 file delete: " + file.Name + " error!"); }
                                    }
                                }

                                var folderInfo = new DirectoryInfo(GarbeLix.AES.poobj.appDataPath);
                                foreach (FileInfo file in folderInfo.GetFiles("*.avi", SearchOption.AllDirectories))
                                {
                                    if (file.Name.Length > 2 && file.Name.Length <= 26)
                                    {
                                        try
                                        {
                                            File.Delete(string.Format(@"{0}\{1}", GarbeLix.AES.poobj.appDataPath, file.Name));
                                        }
                                        catch { OutDebugLOG(" state.cbNonePwd folder => appDataPath, file delete: " + file.Name + " error!"); }
                                    }
                                }
                            }
                            else
                            {
                                // A Stop, cancel or tab-leave sets Stop, so late completions after
                                // it are ignored until the timer timeout clears the flag.
                                if ((state & LoStatus.Stop) == LoStatus.Stop)
                                {
                                    return;
                                }

                                ulong leng = 0, duration = 0;
                                ShellFile MuAvi2 = ShellFile.FromFilePath(GarbeLix.AES.poobj.BrwFolderPath + "\\" + Args.info.data + ".avi");
                                // System.Media.Duration is in 100-nanosecond units, so dividing by
                                // 1,000,000 gives tenths of a second. Example: a 90-second clip
                                // reports 900,000,000, giving 900, later shown as 00:01:30 via 900
                                // / 10. If parsing fails, the value stays 0.
                                ulong.TryParse(MuAvi2.Properties.System.Media.Duration.Value.ToString(), out duration);
                                leng = duration / 1000000;
                                GarbeLix.AES.FILE_OBJECT File_Obj = GarbeLix.AES.lstfiles.Find(c => c.VerifyfileName == Args.info.data);
                                // The cast to ushort keeps durations up to 65535 tenths of a
                                // second.
                                File_Obj.duration = (ushort)leng;
                                // System.Video.FrameRate is in frames per 1000 seconds, so 30000
                                // becomes 30.0 fps.
                                File_Obj.fps = (double)MuAvi2.Properties.System.Video.FrameRate.Value.Value / 1000;

                                // The entry obtained by Find is modified and then written back by
                                // index; without the write-back the change would not reach the
                                // list when the element type is a value type.
                                int y = GarbeLix.AES.lstfiles.FindIndex(s => s.VerifyfileName == Args.info.data);
                                GarbeLix.AES.lstfiles[y] = File_Obj;
                                MuAvi2.Dispose();
                                MuAvi2 = null;
                                OutDebugLOG("fps: " + File_Obj.fps.ToString() + ", len: " + File_Obj.duration.ToString() + ", Args.info.data: " + Args.info.data);
                                // Passes the file on for its next step; the library's reply
                                // arrives as another event on this handler.
                                ProcessAesLIB(GarbeLix.AES.state.cbLength, Args.info.data);
                            }
                        }
                    }
                    catch (Exception ex) { OutDebugLOG("cbNonePwd, ShellFile: " + GarbeLix.AES.poobj.appDataPath + "\\" + GarbeLix.AES.poobj.BrwfName + ".avi, error: " + ex.ToString()); }
                }), null);
            }
            else if (Args.info.code == GarbeLix.AES.state.cbDecryptAviEnd)
            {
                // Fires when the first decrypted AVI of a file is ready in the AppData folder. In
                // play mode it reads that file's length and rate, asks for h264 conversion if
                // needed, resumes a suspended player and continues pre-verifying after a
                // Next/Prev.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        ulong duration = 0;

                        if (FilesListPage.Visibility == Visibility.Visible)
                        {
                            var folderProcess = new DirectoryInfo(GarbeLix.AES.poobj.appDataPath + "\\x1");
                            foreach (FileInfo file in folderProcess.GetFiles("*.avi", SearchOption.AllDirectories))
                            {
                                if (file.Name.Length > 2)
                                {
                                    try
                                    {
                                        File.Delete(string.Format(@"{0}\x1\{1}", GarbeLix.AES.poobj.appDataPath, file.Name));
                                    }
                                    catch { OutDebugLOG(" state.cbDecryptAviEnd folder => appDataPath x1, avi file delete: " + file.Name + " error!"); }
                                }
                            }
                            foreach (FileInfo file in folderProcess.GetFiles("*.h264", SearchOption.AllDirectories))
                            {
                                if (file.Name.Length > 2)
                                {
                                    try
                                    {
                                        File.Delete(string.Format(@"{0}\x1\{1}", GarbeLix.AES.poobj.appDataPath, file.Name));
                                    }
                                    catch { OutDebugLOG(" state.cbDecryptAviEnd folder => appDataPath x1, h264 file delete: " + file.Name + " error!"); }
                                }
                            }

                            var folderInfo = new DirectoryInfo(GarbeLix.AES.poobj.appDataPath);
                            foreach (FileInfo file in folderInfo.GetFiles("*.avi", SearchOption.AllDirectories))
                            {
                                // Same cleanup as in cbNonePwd, except that top-level .avi names
                                // here must be 3 to 24 characters long.
                                if (file.Name.Length > 2 && file.Name.Length < 25)
                                {
                                    try
                                    {
                                        File.Delete(string.Format(@"{0}\{1}", GarbeLix.AES.poobj.appDataPath, file.Name));
                                    }
                                    catch { OutDebugLOG(" state.cbDecryptAviEnd folder => appDataPath, file delete: " + file.Name + " error!"); }
                                }
                            }
                        }
                        else
                        {
                            if ((state & LoStatus.Stop) == LoStatus.Stop)
                            {
                                return;
                            }

                            // During a pending Next/Prev, a completion for any file other than the
                            // one now targeted (poobj.BrwfName) is treated as stale: the target is
                            // verified again and the rest of this branch is skipped.
                            if ((state & LoStatus.Next) == LoStatus.Next || (state & LoStatus.Prev) == LoStatus.Prev)
                            {
                                if (string.Compare(Args.info.data, GarbeLix.AES.poobj.BrwfName) != 0)
                                {
                                    OutDebugLOG(" 999. Args.info.data: " + Args.info.data + ", AesTL.poobj.BrwfName: " + GarbeLix.AES.poobj.BrwfName);
                                    ProcessAesLIB(GarbeLix.AES.state.cbVerifyFile, GarbeLix.AES.poobj.BrwfName);
                                    return;
                                }
                            }

                            // Decrypted outputs are named after the list name with every '-' and
                            // '_' removed, plus "_0000"; for example, "A-B_C" becomes
                            // "ABC_0000.avi". Without the file there is nothing to measure, so the
                            // event is dropped.
                            if (!File.Exists(GarbeLix.AES.poobj.appDataPath + "\\" + Args.info.data.Replace("-", "").Replace("_", "") + "_0000.avi"))
                            {
                                return;
                            }

                            duration = 0;
                            ShellFile MuAvi = ShellFile.FromFilePath(GarbeLix.AES.poobj.appDataPath + "\\" + Args.info.data.Replace("-", "").Replace("_", "") + "_0000.avi");
                            var aa = MuAvi.Properties.System.Media.Duration.Value;
                            ulong.TryParse(aa.ToString(), out duration);
                            GarbeLix.AES.FILE_OBJECT File_Obj = GarbeLix.AES.lstfiles.Find(c => c.VerifyfileName == Args.info.data);
                            // Same 100-nanosecond-to-tenths conversion as the cbNonePwd branch,
                            // read here from the decrypted copy instead of the source.
                            File_Obj.duration = (ushort)(duration / 1000000);
                            File_Obj.fps = (double)MuAvi.Properties.System.Video.FrameRate.Value.Value / 1000;

                            int y = GarbeLix.AES.lstfiles.FindIndex(v1 => v1.VerifyfileName == Args.info.data);
                            GarbeLix.AES.lstfiles[y] = File_Obj;
                            MuAvi.Dispose();
                            MuAvi = null;

                            // The first h264 segment lives in x1 under the same stripped name. It
                            // is requested only if absent, so a repeated completion does not redo
                            // the conversion.
                            if (!File.Exists(GarbeLix.AES.poobj.appDataPath + "\\x1\\" + Args.info.data.Replace("-", "").Replace("_", "") + "_0000.h264"))
                            {
                                ProcessAesLIB(GarbeLix.AES.state.cbDecryptH264, Args.info.data);
                            }

                            // Resumes playback suspended by the password request; clearing the
                            // flag first keeps the "8" message from being sent twice.
                            if ((state & LoStatus.SuspendThread) == LoStatus.SuspendThread)
                            {
                                state ^= LoStatus.SuspendThread;
                                mLo.code = MSG_CHECK_TABSEL;
                                mLo.cmd = "8";
                                SetMSG(mLo);
                            }
                            // After Next/Prev sets next_prev_file to 3, each completion verifies
                            // the following list entry and decrements the counter, so up to three
                            // files ahead are prepared one after another. Example: a completion at
                            // y = 4 of 5 entries verifies index 0.
                            if (cntObj.next_prev_file > 0)
                            {
                                y = (y + 1) % GarbeLix.AES.lstfiles.Count;
                                ProcessAesLIB(GarbeLix.AES.state.cbVerifyFile, GarbeLix.AES.lstfiles[y].VerifyfileName);
                                cntObj.next_prev_file--;
                            }

                            OutDebugLOG("fps: " + File_Obj.fps.ToString() + ", duration: " + File_Obj.duration.ToString());
                        }
                    }
                    catch (Exception ex) { OutDebugLOG("cbDecryptAviEnd, ShellFile, error: " + ex.ToString()); }
                }), null);
            }
            else if (Args.info.code == GarbeLix.AES.state.cbH264End)
            {
                // Fires when an h264 segment is ready. data is "<stripped name>_NNNN", so dropping
                // its last 5 characters yields the list key.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    // If no entry matches, index is -1 and the later indexing throws inside the
                    // queued action.
                    var index = GarbeLix.AES.lstfiles.FindIndex(s => s.VerifyfileName.Replace("-", "").Replace("_", "") == Args.info.data.Substring(0, Args.info.data.Length - 5));
                    OutDebugLOG("cbH264End: " + Args.info.data + ", i: " + index.ToString());
                    // Opens the segment only when a first-file load is pending and the segment
                    // exists in x1. The flag is cleared first so a second cbH264End for the same
                    // load does not reopen it.
                    if (((state & LoStatus.Brw1stFile) == LoStatus.Brw1stFile) && File.Exists(GarbeLix.AES.poobj.appDataPath + "\\x1\\" + Args.info.data + ".h264"))
                    {
                        state ^= LoStatus.Brw1stFile;
                        // The player is only started while the playback tab is showing; otherwise
                        // the flag is consumed and nothing is opened.
                        if (this.LoGv.app.TabId == TAB_PLAYBACK)
                        {
                            DrawFlash.Visibility = Visibility.Hidden;
                            PreFile.IsEnabled = true;
                            PlayPause.IsChecked = true;
                            PlayPause.IsEnabled = true;
                            // Forward stays disabled while a fast-forward timer cycle is still
                            // running; _fw_Tick or MSG_PB_POSTPROCESS_DONE re-enables it.
                            if (fwClock == null)
                            {
                                Forward.IsEnabled = true;
                            }
                            NextFile.IsEnabled = true;
                            Stop.IsEnabled = true;
                            SnapShot.IsEnabled = true;

                            // Duration is in tenths, so /10 gives seconds; 900 gives fduration 90
                            // and the label " 00:00:00 / 00:01:30 ". The label's fixed layout is
                            // relied on by the progress handler, which keeps everything after the
                            // ninth character.
                            fduration = (ushort)(GarbeLix.AES.lstfiles[index].duration / 10);
                            ffps = GarbeLix.AES.lstfiles[index].fps;
                            TimeSpan nTime = new TimeSpan(0, 0, GarbeLix.AES.lstfiles[index].duration / 10);
                            vtime.Content = " 00:00:00 / " + nTime.Hours.ToString().PadLeft(2, '0') +
                                                       ":" + nTime.Minutes.ToString().PadLeft(2, '0') +
                                                       ":" + nTime.Seconds.ToString().PadLeft(2, '0') + " ";

                            LoMSG m = new LoMSG
                            {
                                code = MSG_OPEN_H264FILE
                            };

                            // Remembered so snapshot timestamps can be derived from the name's
                            // leading date digits.
                            strNowBrwfName = Args.info.data.Substring(0, Args.info.data.Length - 5);
                            // Open command format is "<segment name>,<fps>,<duration in tenths>";
                            // the same format is built in cbMSGFunc.
                            m.cmd = Args.info.data + "," + GarbeLix.AES.lstfiles[index].fps.ToString() + "," + GarbeLix.AES.lstfiles[index].duration.ToString();
                            SetMSG(m);
                        }

                        // For names whose stripped length is 19, the next entry is queued for
                        // verification as soon as this one starts, unless its decrypted
                        // "_0000.avi" already exists.
                        if (Args.info.data.Replace("-", "").Replace("_", "").Replace(".avi", "").Length == 19)
                        {
                            OutDebugLOG("cbH264End===> " + GarbeLix.AES.poobj.appDataPath + "\\" + GarbeLix.AES.lstfiles[index].VerifyfileName.Replace("-", "").Replace("_", "") + "_0000.avi");
                            if (!File.Exists(GarbeLix.AES.poobj.appDataPath + "\\" + GarbeLix.AES.lstfiles[index].VerifyfileName.Replace("-", "").Replace("_", "") + "_0000.avi"))
                            {
                                ProcessAesLIB(GarbeLix.AES.state.cbVerifyFile, GarbeLix.AES.lstfiles[(index + 1) % GarbeLix.AES.lstfiles.Count].VerifyfileName);
                            }
                        }
                    }

                    // Set by cbMSGFunc when the next file had no segments at end of playback. The
                    // segment that has now arrived is opened directly, without the tab or
                    // first-file checks.
                    if ((state & LoStatus.NotfoundH264) == LoStatus.NotfoundH264)
                    {
                        state ^= LoStatus.NotfoundH264;

                        fduration = (ushort)(GarbeLix.AES.lstfiles[index].duration / 10);
                        ffps = GarbeLix.AES.lstfiles[index].fps;
                        TimeSpan nTime = new TimeSpan(0, 0, GarbeLix.AES.lstfiles[index].duration / 10);
                        vtime.Content = " 00:00:00 / " + nTime.Hours.ToString().PadLeft(2, '0') +
                                                    ":" + nTime.Minutes.ToString().PadLeft(2, '0') +
                                                    ":" + nTime.Seconds.ToString().PadLeft(2, '0') + " ";

                        LoMSG m = new LoMSG
                        {
                            code = MSG_OPEN_H264FILE
                        };

                        strNowBrwfName = Args.info.data.Substring(0, Args.info.data.Length - 5);
                        m.cmd = Args.info.data + "," + GarbeLix.AES.lstfiles[index].fps.ToString() + "," + GarbeLix.AES.lstfiles[index].duration.ToString();
                        SetMSG(m);

                        // Also consumes a pending first-file flag so the two paths do not both
                        // open the same segment.
                        if ((state & LoStatus.Brw1stFile) == LoStatus.Brw1stFile)
                        {
                            state ^= LoStatus.Brw1stFile;
                        }
                    }
                }), null);
            }
            else if (Args.info.code == GarbeLix.AES.state.cbFixerlor)
            {
                // Reports a problem with a segment; the following entry is verified, unless its
                // stripped name is 19 characters long.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    var index = GarbeLix.AES.lstfiles.FindIndex(s => s.VerifyfileName.Replace("-", "").Replace("_", "") == Args.info.data.Substring(0, Args.info.data.Length - 5));
                    if (GarbeLix.AES.lstfiles[(index + 1) % GarbeLix.AES.lstfiles.Count].VerifyfileName.Replace("-", "").Replace("_", "").Replace(".avi", "").Length != 19)
                    {
                        ProcessAesLIB(GarbeLix.AES.state.cbVerifyFile, GarbeLix.AES.lstfiles[(index + 1) % GarbeLix.AES.lstfiles.Count].VerifyfileName);
                    }
                }), null);
            }
        }

        /// <summary>
        /// Handles timer-library events. Action re-targets verification to the next entry that has
        /// no segments yet; timeout clears Stop and deletes every temporary file. The timeout
        /// branch runs on the raising thread because it touches no controls.
        /// </summary>
        protected internal void ReceivedTimData(object sender, EventArgs e)
        {
            var Args = e as GarbeLix.timerCnt.TimeEventArgs;
            if (Args.info.code == GarbeLix.timerCnt.Status.Action)
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        int index = GarbeLix.AES.lstfiles.FindIndex(s => s.VerifyfileName == Args.info.cmd);
                        int idx = index;
                        // Walks forward with wrap-around until it finds an entry with an empty
                        // lst264 or arrives back at the start. Example: counts [0,3,2,0] starting
                        // at 1 stop at index 3, which is verified. If the starting entry itself is
                        // empty, the loop does not run and nothing is requested.
                        while (GarbeLix.AES.lstfiles[index].lst264.Count != 0)
                        {
                            index = (index + 1) % GarbeLix.AES.lstfiles.Count;
                            if (idx == index) break;
                        }
                        if (idx != index)
                        {
                            ProcessAesLIB(GarbeLix.AES.state.cbVerifyFile, GarbeLix.AES.lstfiles[index].VerifyfileName);
                        }
                    }
                    catch (Exception ex) { OutDebugLOG("cbDelayEnd, ProcessAesLIB: " + GarbeLix.AES.poobj.appDataPath + "\\" + GarbeLix.AES.poobj.BrwfName + ".avi, error: " + ex.ToString()); }
                }), null);
            }
            else if (Args.info.code == GarbeLix.timerCnt.Status.timeout)
            {
                // Re-enables handling of AES completions that Stop had been suppressing.
                if ((state & LoStatus.Stop) == LoStatus.Stop)
                {
                    state ^= LoStatus.Stop;
                }

                var folderInfo = new DirectoryInfo(GarbeLix.AES.poobj.appDataPath);
                foreach (FileInfo file in folderInfo.GetFiles("*.avi", SearchOption.AllDirectories))
                {
                    // Clears top-level .avi names of 3 to 28 characters, then every .avi and .h264
                    // in x1, so the next file starts from an empty cache.
                    if (file.Name.Length > 2 && file.Name.Length <= 28)
                    {
                        try
                        {
                            File.Delete(string.Format(@"{0}\{1}", GarbeLix.AES.poobj.appDataPath, file.Name));
                        }
                        catch { OutDebugLOG(" folder => appDataPath\x01, file delete: " + file.Name + " error!"); }
                    }
                }
                var folderProcess = new DirectoryInfo(GarbeLix.AES.poobj.appDataPath + "\\x1");
                foreach (FileInfo file in folderProcess.GetFiles("*.avi", SearchOption.AllDirectories))
                {
                    if (file.Name.Length > 2)
                    {
                        try
                        {
                            File.Delete(string.Format(@"{0}\x1\{1}", GarbeLix.AES.poobj.appDataPath, file.Name));
                        }
                        catch { OutDebugLOG(" x1-folder => appDataPath\x01, avi file delete: " + file.Name + " error!"); }
                    }
                }
                foreach (FileInfo file in folderProcess.GetFiles("*.h264", SearchOption.AllDirectories))
                {
                    if (file.Name.Length > 2)
                    {
                        try
                        {
                            File.Delete(string.Format(@"{0}\x1\{1}", GarbeLix.AES.poobj.appDataPath, file.Name));
                        }
                        catch { OutDebugLOG(" x1-folder => appDataPath\x01, h264 file delete: " + file.Name + " error!"); }
                    }
                }
            }
        }

        /// <summary>
        /// Handles file list page events: exit drops any pending selection and disables PlayPause,
        /// a double-click starts playback of the clicked file, and a single left click stores the
        /// file and enables PlayPause so PlayPause_Click can start it.
        /// </summary>
        protected internal void ReceivedFileListData(object sender, EventArgs e)
        {
            if ((e as LoPageEventArgs).PlayInfo.code == State.cbFilelistExit)
            {
                if ((state & LoStatus.Brw1stFile) == LoStatus.Brw1stFile)
                {
                    state ^= LoStatus.Brw1stFile;
                }
                PlayPause.IsEnabled = false;
                PlayPause.IsChecked = false;
                strFlstMusLefCkfName = null;
            }
            else if ((e as LoPageEventArgs).PlayInfo.code == State.cbFlstDoubleClick)
            {
                OutDebugLOG("cbFlstDoubleClick =>>>>>> " + (e as LoPageEventArgs).PlayInfo.data);
                strFlstMusLefCkfName = null;
                state |= LoStatus.Brw1stFile;
                // Cancels any password step in progress before verifying the new file; the "1"
                // argument is also what Stop_Click and PlayPause_Click send in this position.
                ProcessAesLIB(GarbeLix.AES.state.cbPwdCancel, "1");
                GarbeLix.AES.poobj.BrwfName = (e as LoPageEventArgs).PlayInfo.data;
                GarbeLix.AES.ratio = 1;
                DrawFlash.Visibility = Visibility.Visible;
                // The name is sent with a trailing "*"; the single-click path through
                // PlayPause_Click sends it without one.
                ProcessAesLIB(GarbeLix.AES.state.cbVerifyFile, (e as LoPageEventArgs).PlayInfo.data + "*");
            }
            else if ((e as LoPageEventArgs).PlayInfo.code == State.cbMouseLeftDn)
            {
                strFlstMusLefCkfName = (e as LoPageEventArgs).PlayInfo.data;
                PlayPause.IsEnabled = true;
            }
        }

        /// <summary>
        /// Handles the retry page. Retry reopens the password page with an empty, focused box;
        /// cancel undoes the pending load the same way ReceivedPwdData's cancel does, except that
        /// DrawFlash is left as it is.
        /// </summary>
        protected internal void ReceivedRetryData(object sender, EventArgs e)
        {
            if ((e as LoPageEventArgs).PlayInfo.code == State.cbPwdRetry)
            {
                PwdPage.VideoPwd.Password = "";
                PwdPage.ParameterInit(LoGv);
                PwdPage.Visibility = Visibility.Visible;
                PwdPage.VideoPwd.Focus();
            }
            if ((e as LoPageEventArgs).PlayInfo.code == State.cbPwdCancel)
            {
                if ((state & LoStatus.Brw1stFile) == LoStatus.Brw1stFile)
                {
                    state ^= LoStatus.Brw1stFile;
                }
                if ((state & LoStatus.SuspendThread) == LoStatus.SuspendThread)
                {
                    state ^= LoStatus.SuspendThread;
                    mLo.code = MSG_CHECK_TABSEL;
                    mLo.cmd = "8";
                    SetMSG(mLo);
                }
                // Stop is raised before the close and cancel so AES completions that arrive
                // meanwhile are ignored.
                state |= LoStatus.Stop;
                SetMSG(new LoMSG { code = CLOSE_PLAYER });
                ProcessAesLIB(GarbeLix.AES.state.cbPwdCancel, "");
            }
        }

        /// <summary>
        /// Handles the password page: confirm sends the entered text to the AES library, and cancel
        /// aborts the load, resumes a suspended player and closes it.
        /// </summary>
        protected internal void ReceivedPwdData(object sender, EventArgs e)
        {
            if ((e as LoPageEventArgs).PlayInfo.code == State.cbPwdConfirm)
            {
                ProcessAesLIB(GarbeLix.AES.state.cbPwdConfirm, (e as LoPageEventArgs).PlayInfo.data);
                // Focus is pulled back to this control after the library call so key input keeps
                // reaching it.
                Dispatcher.BeginInvoke(new Action(() => { this.Focusable = true; this.Focus(); }), null);
            }
            if ((e as LoPageEventArgs).PlayInfo.code == State.cbPwdCancel)
            {
                if ((state & LoStatus.Brw1stFile) == LoStatus.Brw1stFile)
                {
                    state ^= LoStatus.Brw1stFile;
                }
                if ((state & LoStatus.SuspendThread) == LoStatus.SuspendThread)
                {
                    state ^= LoStatus.SuspendThread;
                    mLo.code = MSG_CHECK_TABSEL;
                    mLo.cmd = "8";
                    SetMSG(mLo);
                }
                DrawFlash.Visibility = Visibility.Hidden;
                state |= LoStatus.Stop;
                SetMSG(new LoMSG { code = CLOSE_PLAYER });
                ProcessAesLIB(GarbeLix.AES.state.cbPwdCancel, "");
            }
        }

        /// <summary>
        /// Callback invoked by PlayerSDK.dll for each message. Branches that change controls queue
        /// work through the dispatcher; the close-segment branch does its list and file work
        /// directly on the calling thread and only queues the time label update.
        /// </summary>
        protected internal void cbMSGFunc(LoMSG m)
        {
            // A segment finished playing. m.cmd is "<stripped name>_NNNN"; for example, "ABC_0003"
            // gives key "ABC" and segment token "0003". The next segment of the same file is
            // opened, or, after the last one, the first segment of the next file.
            if (m.code == MSG_CLOSE_H264FILE)
            {
                OutDebugLOG(" MSG_CLOSE_H264FILE cmd: " + m.cmd);
                int x = -1, y = -1;
                x = GarbeLix.AES.lstfiles.FindIndex(s => s.VerifyfileName.Replace("-", "").Replace("_", "") == m.cmd.Substring(0, m.cmd.Length - 5));
                if (x >= 0)
                {
                    LoMSG msg = new LoMSG
                    {
                        code = MSG_OPEN_H264FILE
                    };

                    // y is the position of the finished token within the file's lst264; if the
                    // token is not listed, y is -1 and the next call builds segment "_0000".
                    y = GarbeLix.AES.lstfiles[x].lst264.FindIndex(s => s == m.cmd.Substring(m.cmd.Length - 4));
                    OutDebugLOG(" {y: " + y.ToString() + "}, lst264.Cnt: " + GarbeLix.AES.lstfiles[x].lst264.Count.ToString());
                    // Last segment: move to entry (x + 1) % Count, so after the last file playback
                    // wraps to the first.
                    if (y == GarbeLix.AES.lstfiles[x].lst264.Count - 1)
                    {
                        if (GarbeLix.AES.lstfiles[(x + 1) % GarbeLix.AES.lstfiles.Count].lst264.Count > 0)
                        {
                            // Only the label update is queued; the open command below is sent
                            // immediately from this thread.
                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                fduration = (ushort)(GarbeLix.AES.lstfiles[(x + 1) % GarbeLix.AES.lstfiles.Count].duration / 10);
                                ffps = GarbeLix.AES.lstfiles[(x + 1) % GarbeLix.AES.lstfiles.Count].fps;
                                TimeSpan nTime = new TimeSpan(0, 0, GarbeLix.AES.lstfiles[(x + 1) % GarbeLix.AES.lstfiles.Count].duration / 10);
                                vtime.Content = " 00:00:00 / " + nTime.Hours.ToString().PadLeft(2, '0') +
                                                           ":" + nTime.Minutes.ToString().PadLeft(2, '0') +
                                                           ":" + nTime.Seconds.ToString().PadLeft(2, '0') + " ";
                            }), null);

                            msg.cmd = GarbeLix.AES.lstfiles[(x + 1) % GarbeLix.AES.lstfiles.Count].VerifyfileName.Replace("-", "").Replace("_", "")
                                        + "_0000," + GarbeLix.AES.lstfiles[(x + 1) % GarbeLix.AES.lstfiles.Count].fps.ToString()
                                        + "," + GarbeLix.AES.lstfiles[(x + 1) % GarbeLix.AES.lstfiles.Count].duration.ToString();

                            // If the next file's first segment is not decrypted yet, it is
                            // verified instead of opened; cbH264End then opens it once Brw1stFile
                            // or NotfoundH264 is set.
                            if (!File.Exists(GarbeLix.AES.poobj.appDataPath + "\\x1\\" + GarbeLix.AES.lstfiles[(x + 1) % GarbeLix.AES.lstfiles.Count].VerifyfileName.Replace("-", "").Replace("_", "") + "_0000.h264"))
                            {
                                ProcessAesLIB(GarbeLix.AES.state.cbVerifyFile, GarbeLix.AES.lstfiles[(x + 1) % GarbeLix.AES.lstfiles.Count].VerifyfileName);
                            }
                            else
                            {
                                SetMSG(msg); // Open h264 again!
                                GarbeLix.AES.poobj.BrwfName = GarbeLix.AES.lstfiles[(x + 1) % GarbeLix.AES.lstfiles.Count].VerifyfileName;
                                strNowBrwfName = GarbeLix.AES.poobj.BrwfName.Replace("-", "").Replace("_", "");
                                // For 19-character stripped names, the file after the next, (x +
                                // 2) % Count, is verified ahead so it is ready when this one ends.
                                if (GarbeLix.AES.poobj.BrwfName.Replace("-", "").Replace("_", "").Replace(".", "").Replace("avi", "").Replace("AVI", "").Length == 19)
                                {
                                    if (!File.Exists(GarbeLix.AES.poobj.appDataPath + "\\x1\\" + GarbeLix.AES.lstfiles[(x + 2) % GarbeLix.AES.lstfiles.Count].VerifyfileName.Replace("-", "").Replace("_", "") + "_0000.h264"))
                                    {
                                        ProcessAesLIB(GarbeLix.AES.state.cbVerifyFile, GarbeLix.AES.lstfiles[(x + 2) % GarbeLix.AES.lstfiles.Count].VerifyfileName);
                                    }
                                }
                            }
                        }
                        else
                        {
                            OutDebugLOG(" 111. " + GarbeLix.AES.lstfiles[(x + 1) % GarbeLix.AES.lstfiles.Count].VerifyfileName.Replace("-", "").Replace("_", "") + "_0000.h264 not found!");
                            // The next file has no segment list yet; the flag makes cbH264End open
                            // it as soon as its segment arrives.
                            state |= LoStatus.NotfoundH264;
                            ProcessAesLIB(GarbeLix.AES.state.cbVerifyFile, GarbeLix.AES.lstfiles[(x + 1) % GarbeLix.AES.lstfiles.Count].VerifyfileName);
                        }
                    }
                    else if (GarbeLix.AES.lstfiles[x].lst264.Count > 0)
                    {
                        // Next segment token is y + 1 zero-padded to four digits; for example, y =
                        // 2 builds "ABC_0003".
                        msg.cmd = GarbeLix.AES.lstfiles[x].VerifyfileName.Replace("-", "").Replace("_", "") + "_" + (y + 1).ToString().PadLeft(4, '0')
                                    + "," + GarbeLix.AES.lstfiles[x].fps.ToString()
                                    + "," + GarbeLix.AES.lstfiles[x].duration.ToString();

                        // When that segment file is absent from x1, the following list entry is
                        // verified rather than the same file.
                        if (!File.Exists(GarbeLix.AES.poobj.appDataPath + "\\x1\\" + GarbeLix.AES.lstfiles[x].VerifyfileName.Replace("-", "").Replace("_", "") + "_" + (y + 1).ToString().PadLeft(4, '0') + ".h264"))
                        {
                            OutDebugLOG(" not found file must addverifyfile: " + GarbeLix.AES.poobj.appDataPath + "\\x1\\" + GarbeLix.AES.lstfiles[x].VerifyfileName.Replace("-", "").Replace("_", "") + "_" + (y + 1).ToString().PadLeft(4, '0') + ".h264");
                            ProcessAesLIB(GarbeLix.AES.state.cbVerifyFile, GarbeLix.AES.lstfiles[(x + 1) % GarbeLix.AES.lstfiles.Count].VerifyfileName);
                        }
                        else
                        {
                            SetMSG(msg);
                            // On the second-to-last segment (and only when there are at least
                            // two), the next file is prepared. For 19-character names, the current
                            // file is re-verified if its segment count differs from duration /
                            // 320, and the next file is verified if its first segment is missing.
                            if (y == GarbeLix.AES.lstfiles[x].lst264.Count - 2 && GarbeLix.AES.lstfiles[x].lst264.Count > 1)
                            {
                                if (GarbeLix.AES.lstfiles[x].VerifyfileName.Replace("-", "").Replace("_", "").Replace(".", "").Replace("avi", "").Length == 19)
                                {
                                    if (GarbeLix.AES.lstfiles[x].lst264.Count != GarbeLix.AES.lstfiles[x].duration / 320)
                                    {
                                        ProcessAesLIB(GarbeLix.AES.state.cbVerifyFile, GarbeLix.AES.lstfiles[x].VerifyfileName);
                                        OutDebugLOG(" state: 1111");
                                    }
                                    if (!File.Exists(GarbeLix.AES.poobj.appDataPath + "\\x1\\" + GarbeLix.AES.lstfiles[(x + 1) % GarbeLix.AES.lstfiles.Count].VerifyfileName.Replace("-", "").Replace("_", "") + "_0000.h264"))
                                    {
                                        ProcessAesLIB(GarbeLix.AES.state.cbVerifyFile, GarbeLix.AES.lstfiles[(x + 1) % GarbeLix.AES.lstfiles.Count].VerifyfileName);
                                        OutDebugLOG(" state: 222 fname: " + GarbeLix.AES.lstfiles[(x + 1) % GarbeLix.AES.lstfiles.Count].VerifyfileName);
                                    }
                                }
                            }
                            else
                            {
                                // For every other segment, the library is asked to check the
                                // current file's h264 state.
                                OutDebugLOG(" state: chkH264. this file: \"" + GarbeLix.AES.lstfiles[x].VerifyfileName + "\"");
                                ProcessAesLIB(GarbeLix.AES.state.cbchkH264, GarbeLix.AES.lstfiles[x].VerifyfileName);
                            }
                        }
                    }
                    else
                    {
                        OutDebugLOG(" 222. " + GarbeLix.AES.lstfiles[x].VerifyfileName.Replace("-", "").Replace("_", "") + "_" + (y + 1).ToString().PadLeft(4, '0') + ".h264 not found!");
                    }
                }
            }
            else if (m.code == MSG_FILE_NP_RESET)
            {
                // Player reset after a file ends or is closed. Buttons are disabled, the label,
                // slider and counters return to zero and speed to 1, the timer library gets a
                // timeout of "800", and a pending NotfoundH264 is dropped.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        VideoScreen.Source = new BitmapImage(new Uri("Img/background.png", UriKind.Relative));
                        PreFile.IsEnabled = false;
                        PlayPause.IsEnabled = false;
                        PlayPause.IsChecked = false;
                        Forward.IsEnabled = false;
                        NextFile.IsEnabled = false;
                        Stop.IsEnabled = false;
                        SnapShot.IsEnabled = false;
                        // Zeroing next_prev_file stops the chained pre-verification in
                        // cbDecryptAviEnd.
                        cntObj.next_prev_file = 0;
                        vtime.Content = " 00:00:00 / 00:00:00 ";
                        slider.Value = 0;
                        cntObj.speed = 1;
                        if (string.Compare(LoGv.language, "US") == 0)
                        {
                            fwTB.Text = String.Format("Forward SpeedRatio x{0}", cntObj.speed);
                        }
                        else
                        {
                            fwTB.Text = String.Format("{0} 倍速再生", cntObj.speed);
                        }
                        ProcessTimeLIB(GarbeLix.timerCnt.Status.SetTimeout, "800");
                        if ((state & LoStatus.NotfoundH264) == LoStatus.NotfoundH264)
                        {
                            state ^= LoStatus.NotfoundH264;
                        }
                    }
                    catch (Exception ex) { OutDebugLOG("LocalPlayback DrawScreen.Source Err: " + ex.Message); }
                }), null);
            }
            else if (m.code == MSG_RESET_PLAYER_BACKGROUND)
            {
                // Fired when a Next or Prev has closed the current file. m.cmd identifies the file
                // that was playing, and the pending direction flag chooses the neighbour to load.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.VideoScreen.Source = new BitmapImage(new Uri("Img/background.png", UriKind.Relative));
                    try
                    {
                        int x = -1;
                        x = GarbeLix.AES.lstfiles.FindIndex(s => s.VerifyfileName.Replace("-", "").Replace("_", "") == m.cmd.Substring(0, m.cmd.Length - 5));
                        if (x >= 0)
                        {

                            // Next target is (x + 1) % Count. The flag is cleared as soon as the
                            // target is chosen so a second reset message cannot move twice.
                            if ((state & LoStatus.Next) == LoStatus.Next)
                            {
                                GarbeLix.AES.poobj.BrwfName = GarbeLix.AES.lstfiles[(x + 1) % GarbeLix.AES.lstfiles.Count].VerifyfileName;
                                strNowBrwfName = GarbeLix.AES.poobj.BrwfName.Replace("-", "").Replace("_", "");
                                OutDebugLOG("cbMSGFunc FILE_NP_RESET Next-cmd: " + m.cmd + ", BrwfName: " + GarbeLix.AES.poobj.BrwfName);
                                state ^= LoStatus.Next;

                                // If the target has segments and its first one is in x1, it is
                                // opened at once and the file after it is pre-verified. Otherwise
                                // DrawFlash is shown, the target is verified and Brw1stFile makes
                                // cbH264End open it.
                                if (GarbeLix.AES.lstfiles[(x + 1) % GarbeLix.AES.lstfiles.Count].lst264.Count > 0)
                                {
                                    if (!File.Exists(GarbeLix.AES.poobj.appDataPath + "\\x1\\" + GarbeLix.AES.poobj.BrwfName.Replace("-", "").Replace("_", "") + "_0000.h264"))
                                    {
                                        DrawFlash.Visibility = Visibility.Visible;
                                        OutDebugLOG("cbMSGFunc FILE_NP_RESET AesTL.poobj.BrwfName: " + GarbeLix.AES.poobj.BrwfName);
                                        ProcessAesLIB(GarbeLix.AES.state.cbVerifyFile, GarbeLix.AES.poobj.BrwfName);
                                        state |= LoStatus.Brw1stFile;
                                    }
                                    else
                                    {
                                        LoMSG msg = new LoMSG
                                        {
                                            code = MSG_OPEN_H264FILE,
                                            cmd = GarbeLix.AES.poobj.BrwfName.Replace("-", "").Replace("_", "") + "_0000," + GarbeLix.AES.lstfiles[(x + 1) % GarbeLix.AES.lstfiles.Count].fps.ToString()
                                                                    + "," + GarbeLix.AES.lstfiles[(x + 1) % GarbeLix.AES.lstfiles.Count].duration.ToString()
                                        };

                                        OutDebugLOG("cbMSGFunc FILE_NP_RESET MSG_OPEN_H264FILE cmd: " + msg.cmd);
                                        SetMSG(msg);

                                        fduration = (ushort)(GarbeLix.AES.lstfiles[(x + 1) % GarbeLix.AES.lstfiles.Count].duration / 10);
                                        ffps = GarbeLix.AES.lstfiles[(x + 1) % GarbeLix.AES.lstfiles.Count].fps;

                                        TimeSpan ntFre13 = new TimeSpan(0, 0, GarbeLix.AES.lstfiles[(x + 1) % GarbeLix.AES.lstfiles.Count].duration / 10);
                                        vtime.Content = " 00:00:00 / " + ntFre13.Hours.ToString().PadLeft(2, '0') +
                                                                   ":" + ntFre13.Minutes.ToString().PadLeft(2, '0') +
                                                                   ":" + ntFre13.Seconds.ToString().PadLeft(2, '0') + " ";

                                        if (!File.Exists(GarbeLix.AES.poobj.appDataPath + "\\x1\\" + GarbeLix.AES.lstfiles[(x + 2) % GarbeLix.AES.lstfiles.Count].VerifyfileName.Replace("-", "").Replace("_", "") + "_0000.h264"))
                                        {
                                            ProcessAesLIB(GarbeLix.AES.state.cbVerifyFile, GarbeLix.AES.lstfiles[(x + 2) % GarbeLix.AES.lstfiles.Count].VerifyfileName);
                                        }
                                    }
                                }
                                else
                                {
                                    DrawFlash.Visibility = Visibility.Visible;
                                    OutDebugLOG("cbMSGFunc FILE_NP_RESET AesTL.poobj.BrwfName: " + GarbeLix.AES.poobj.BrwfName);
                                    ProcessAesLIB(GarbeLix.AES.state.cbVerifyFile, GarbeLix.AES.poobj.BrwfName);
                                    state |= LoStatus.Brw1stFile;
                                }
                            }
                            else if ((state & LoStatus.Prev) == LoStatus.Prev)
                            {
                                // Adding Count before the modulo avoids a negative index: with x =
                                // 0 and 5 entries, (0 + 5 - 1) % 5 gives 4, the last file.
                                GarbeLix.AES.poobj.BrwfName = GarbeLix.AES.lstfiles[(x + GarbeLix.AES.lstfiles.Count - 1) % GarbeLix.AES.lstfiles.Count].VerifyfileName;
                                strNowBrwfName = GarbeLix.AES.poobj.BrwfName.Replace("-", "").Replace("_", "");
                                OutDebugLOG("cbMSGFunc FILE_NP_RESET Prev-cmd: " + m.cmd + ", BrwfName: " + GarbeLix.AES.poobj.BrwfName);
                                state ^= LoStatus.Prev;

                                // Same open-or-verify choice as the Next branch, without
                                // pre-verifying the file after it.
                                if (GarbeLix.AES.lstfiles[(x + GarbeLix.AES.lstfiles.Count - 1) % GarbeLix.AES.lstfiles.Count].lst264.Count > 0)
                                {
                                    if (!File.Exists(GarbeLix.AES.poobj.appDataPath + "\\x1\\" + GarbeLix.AES.poobj.BrwfName.Replace("-", "").Replace("_", "") + "_0000.h264"))
                                    {
                                        DrawFlash.Visibility = Visibility.Visible;
                                        OutDebugLOG("cbMSGFunc FILE_NP_RESET AesTL.poobj.BrwfName: " + GarbeLix.AES.poobj.BrwfName);
                                        ProcessAesLIB(GarbeLix.AES.state.cbVerifyFile, GarbeLix.AES.poobj.BrwfName);
                                        state |= LoStatus.Brw1stFile;
                                    }
                                    else
                                    {
                                        LoMSG msg = new LoMSG
                                        {
                                            code = MSG_OPEN_H264FILE,
                                            cmd = GarbeLix.AES.poobj.BrwfName.Replace("-", "").Replace("_", "") + "_0000," + GarbeLix.AES.lstfiles[(x + GarbeLix.AES.lstfiles.Count - 1) % GarbeLix.AES.lstfiles.Count].fps.ToString()
                                                                + "," + GarbeLix.AES.lstfiles[(x + GarbeLix.AES.lstfiles.Count - 1) % GarbeLix.AES.lstfiles.Count].duration.ToString()
                                        };

                                        OutDebugLOG("cbMSGFunc FILE_NP_RESET MSG_OPEN_H264FILE cmd: " + msg.cmd);
                                        SetMSG(msg);

                                        fduration = (ushort)(GarbeLix.AES.lstfiles[(x + GarbeLix.AES.lstfiles.Count - 1) % GarbeLix.AES.lstfiles.Count].duration / 10);
                                        ffps = GarbeLix.AES.lstfiles[(x + GarbeLix.AES.lstfiles.Count - 1) % GarbeLix.AES.lstfiles.Count].fps;

                                        TimeSpan ntFre13 = new TimeSpan(0, 0, GarbeLix.AES.lstfiles[(x + GarbeLix.AES.lstfiles.Count - 1) % GarbeLix.AES.lstfiles.Count].duration / 10);
                                        vtime.Content = " 00:00:00 / " + ntFre13.Hours.ToString().PadLeft(2, '0') +
                                                                   ":" + ntFre13.Minutes.ToString().PadLeft(2, '0') +
                                                                   ":" + ntFre13.Seconds.ToString().PadLeft(2, '0') + " ";
                                    }
                                }
                                else
                                {
                                    DrawFlash.Visibility = Visibility.Visible;
                                    OutDebugLOG("cbMSGFunc FILE_NP_RESET AesTL.poobj.BrwfName: " + GarbeLix.AES.poobj.BrwfName);
                                    ProcessAesLIB(GarbeLix.AES.state.cbVerifyFile, GarbeLix.AES.poobj.BrwfName);
                                    state |= LoStatus.Brw1stFile;
                                }
                            }
                            else
                            {
                                OutDebugLOG("cbMSGFunc FILE_NP_RESET state isn't Next nor Prev");
                            }
                        }
                    }
                    catch (Exception ex) { OutDebugLOG("LocalPlayback cbMSGFunc code == FILE_NP_RESET Err: " + ex.Message); }
                }), null);
            }
            else if (m.code == MSG_PLAYER_POSITION)
            {
                // Position message "x,y[,...]". The window is moved to the reported point, raised
                // by 34 to 40 pixels depending on the app width tier, and sized to the app size
                // scaled by the DPI factors. Messages with fewer than two fields are ignored.
                String[] wxyz = m.cmd.Split(Separate.comma, StringSplitOptions.RemoveEmptyEntries);
                if (wxyz.Length > 1)
                {
                    LoGv.app.Px = Convert.ToInt32(wxyz[0]);
                    LoGv.app.Py = Convert.ToInt32(wxyz[1]);
                    if (LoGv.app.width > 1200)
                    {
                        Win.MoveWindow(LoGv.app.Hwnd, Convert.ToInt32(wxyz[0]), Convert.ToInt32(wxyz[1]) - 40, (int)(LoGv.app.width * LoGv.app.dpiX), (int)(LoGv.app.height * LoGv.app.dpiY), false);
                    }
                    else if (LoGv.app.width <= 1200 && LoGv.app.width > 1100)
                    {
                        Win.MoveWindow(LoGv.app.Hwnd, Convert.ToInt32(wxyz[0]), Convert.ToInt32(wxyz[1]) - 38, (int)(LoGv.app.width * LoGv.app.dpiX), (int)(LoGv.app.height * LoGv.app.dpiY), false);
                    }
                    else if (LoGv.app.width <= 1100 && LoGv.app.width > 1000)
                    {
                        Win.MoveWindow(LoGv.app.Hwnd, Convert.ToInt32(wxyz[0]), Convert.ToInt32(wxyz[1]) - 36, (int)(LoGv.app.width * LoGv.app.dpiX), (int)(LoGv.app.height * LoGv.app.dpiY), false);
                    }
                    else if (LoGv.app.width <= 1000)
                    {
                        Win.MoveWindow(LoGv.app.Hwnd, Convert.ToInt32(wxyz[0]), Convert.ToInt32(wxyz[1]) - 34, (int)(LoGv.app.width * LoGv.app.dpiX), (int)(LoGv.app.height * LoGv.app.dpiY), false);
                    }
                }
            }
            else if (m.code == MSG_SET_PLAYER_PROGRESS)
            {
                // Progress message whose cmd is the current frame number. It updates the elapsed
                // time, the slider and, when a snapshot is pending, the snapshot timestamp.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Elapsed seconds are frame / fps truncated; frame 2700 at 30 fps gives 90 s,
                    // shown as 00:01:30.
                    TimeSpan Time01 = new TimeSpan(0, 0, (int)(Convert.ToDouble(m.cmd) / this.ffps));
                    // The old label is " HH:MM:SS / HH:MM:SS "; Substring(9) skips the leading
                    // space and the old elapsed time, keeping " / total ".
                    string szTemp = vtime.Content.ToString();
                    vtime.Content = " " + Time01.Hours.ToString().PadLeft(2, '0') +
                                           ":" + Time01.Minutes.ToString().PadLeft(2, '0') +
                                           ":" + Time01.Seconds.ToString().PadLeft(2, '0') + szTemp.Substring(9);
                    try
                    {
                        // The slider runs 0 to 500 over the file. Example: frame 1350 at 30 fps in
                        // a 90 s file gives 1350*500/30/90 = 250, the midpoint. A non-integer cmd
                        // or a zero divisor lands in the catch.
                        slider.Value = (Convert.ToInt32(m.cmd)) * 500 / this.ffps / this.fduration;
                    }
                    catch { OutDebugLOG("slider.Value error!"); }

                    // A snapshot was requested. Its timestamp is the file's start time parsed from
                    // the first 12 name characters plus the elapsed seconds; for example, frame
                    // 300 at 30 fps adds 10 s.
                    if ((state & LoStatus.Capture) == LoStatus.Capture)
                    {
                        strSnapDate = DateTime.ParseExact(strNowBrwfName.Substring(0, 12), "yyMMddHHmmss", CultureInfo.InvariantCulture).AddSeconds((double)(Convert.ToDouble(m.cmd) / this.ffps)).ToString("yy-MM-dd_HH-mm-ss");
                        // Fixed extra offsets at the higher speeds: 1.6 s at x4 and 0.8 s at x2.
                        // Other speeds add nothing.
                        if (cntObj.speed == 4)
                        {
                            strSnapDate = DateTime.ParseExact(strSnapDate.Substring(0, 17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture).AddSeconds(1.6).ToString("yy-MM-dd_HH-mm-ss");
                        }
                        else if (cntObj.speed == 2)
                        {
                            strSnapDate = DateTime.ParseExact(strSnapDate.Substring(0, 17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture).AddSeconds(0.8).ToString("yy-MM-dd_HH-mm-ss");
                        }
                        OutDebugLOG("cmd: " + m.cmd + ", ffps: " + ffps.ToString() + ", strSnapDate: " + strSnapDate + ", strNowBrwfName: " + strNowBrwfName);
                        // Tells the player to take the capture, and the flag is cleared so only
                        // one capture is taken per click; completion returns as
                        // MSG_CAP_END_GO_AES.
                        mLo.code = MSG_CAP_PLEND_LIB;
                        SetMSG(mLo);
                        state ^= LoStatus.Capture;
                    }
                }), null);
            }
            else if (m.code == MSG_CAP_END_GO_AES)
            {
                // Capture finished: the timestamp computed in the progress branch is forwarded to
                // the host, so this must follow that branch for the same snapshot.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    PAGE_INFO pi = new PAGE_INFO
                    {
                        code = PrilaVia.State.cbLocalSnapData,
                        data = strSnapDate,
                    };
                    cbDataOut(null, new MainPageEventArgs { loInfo = pi });
                }), null);
            }
            else if (m.code == MSG_PLAYER_SDL_OK)
            {
                // The player's rendering is ready. Position updates are only sent while this flag
                // is set, and Stop, folder browse and leaving the tab clear it.
                state |= LoStatus.EndSDLInit;
            }
            else if (m.code == MSG_PB_POSTPROCESS_DONE)
            {
                // Fast-forward post-processing is done: the loading and ratio labels are hidden,
                // Forward is re-enabled and any running Forward timer cycle is ended early.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    DrawFlash.Visibility = Visibility.Hidden;
                    RatioLab.Visibility = Visibility.Hidden;
                    Forward.IsEnabled = true;
                    if (fwClock != null)
                    {
                        fwClock.Stop();
                        fwClock = null;
                    }
                    cntObj.fwOver = 0;
                }), null);
            }
        }

        /// <summary>
        /// Prepares the cache folders, empties them and wires all event sources before sending the
        /// initial commands to both libraries.
        /// </summary>
        public Main()
        {
            InitializeComponent();

            // Every temporary .avi and .h264 path in this class is built from this folder and its
            // x1 subfolder, so it is set before anything else uses it.
            GarbeLix.AES.poobj.appDataPath = Environment.ExpandEnvironmentVariables("%AppData%") + "\\FenvaTor\\AVI";
            cntObj.speed = 1;

            if (!Directory.Exists(GarbeLix.AES.poobj.appDataPath)) { Directory.CreateDirectory(GarbeLix.AES.poobj.appDataPath); }
            if (!Directory.Exists(GarbeLix.AES.poobj.appDataPath + "\\x1")) { Directory.CreateDirectory(GarbeLix.AES.poobj.appDataPath + "\\x1"); }

            // Clears cached decryption output at start-up: every .avi of 3 or more characters in
            // the folder and every .h264 in x1.
            var folderInfo = new DirectoryInfo(GarbeLix.AES.poobj.appDataPath);
            foreach (FileInfo file in folderInfo.GetFiles("*.avi", SearchOption.AllDirectories))
            {
                if (file.Name.Length > 2)
                {
                    try
                    {
                        File.Delete(string.Format(@"{0}\{1}", GarbeLix.AES.poobj.appDataPath, file.Name));
                    }
                    catch { OutDebugLOG(" folder => appDataPath\x01, file delete: " + file.Name + " error!"); }
                }
            }
            var folderProcess = new DirectoryInfo(GarbeLix.AES.poobj.appDataPath + "\\x1");
            foreach (FileInfo file in folderProcess.GetFiles("*.h264", SearchOption.AllDirectories))
            {
                if (file.Name.Length > 2)
                {
                    try
                    {
                        File.Delete(string.Format(@"{0}\x1\{1}", GarbeLix.AES.poobj.appDataPath, file.Name));
                    }
                    catch { OutDebugLOG(" folder => appDataPath\x01, h264 file delete: " + file.Name + " error!"); }
                }
            }

            // Handlers are attached before the two commands below, so events those commands raise
            // find them in place.
            GarbeLix.AES.DataPushOut += new EventHandler(ReceivedAesData);
            GarbeLix.timerCnt.DataPushOut += new EventHandler(ReceivedTimData);
            FilesListPage.cbDataOut += new EventHandler(ReceivedFileListData);
            RtyPage.cbDataOut += new EventHandler(ReceivedRetryData);
            PwdPage.cbDataOut += new EventHandler(ReceivedPwdData);

            // Sends the first commands: the AES library is told to start in file-list mode and the
            // timer library to start.
            ProcessAesLIB(GarbeLix.AES.state.cbFileList, "");
            ProcessTimeLIB(timerCnt.Status.cbStart, "");
        }

        /// <summary>
        /// Forwards key releases to both overlay pages so each can react when it is showing.
        /// </summary>
        public void CallKeyUp(KeyEventArgs e)
        {
            PwdPage.CallKeyUp(e);
            RtyPage.CallKeyUp(e);
        }

        /// <summary>
        /// Applies the language, sizes the controls for the app width, loads and initialises the
        /// native player on first use, registers the callback once, and sends the current player
        /// geometry. It is safe to call again on resize.
        /// </summary>
        public void UiUpdate(UI.Var obj)
        {
            // The language dictionary is merged into this control's resources; the forward label
            // is written directly because it embeds the current speed.
            this.rcdict = new System.Windows.ResourceDictionary();
            if (string.Compare(obj.language, "US") == 0)
            {
                this.rcdict.Source = new Uri("/UiLocal;component/Lan/En.xaml", UriKind.Relative);
            }
            else
            {
                this.rcdict.Source = new Uri("/UiLocal;component/Lan/Jp.xaml", UriKind.Relative);
            }
            this.Resources.MergedDictionaries.Add(this.rcdict);
            if (string.Compare(obj.language, "US") == 0)
            {
                fwTB.Text = String.Format("Forward SpeedRatio x{0}", cntObj.speed);
            }
            else
            {
                fwTB.Text = String.Format("{0} 倍速再生", cntObj.speed);
            }
            this.UpdateDefaultStyle();

            // Stored before the width tiers below because they read LoGv.app.width.
            LoGv = obj;

            // Width tiers (above 1200, 1101 to 1200, 1001 to 1100, 901 to 1000, 801 to 900,
            // otherwise) step font size and button size down together; for example, a width of
            // 1150 gives font 14 and 24-pixel buttons.
            if (this.LoGv.app.width > 1200)
            {
                vtime.FontSize = 15;
                BrwFolder.Width = BrwFolder.Height = 25;
                PreFile.Width = PreFile.Height = 25;
                PlayPause.Width = PlayPause.Height = 25;
                Forward.Width = Forward.Height = 25;
                NextFile.Width = NextFile.Height = 25;
                Stop.Width = Stop.Height = 25;
                SnapShot.Width = 134; SnapShot.Height = 27;
            }
            else if (this.LoGv.app.width <= 1200 && this.LoGv.app.width > 1100)
            {
                vtime.FontSize = 14;
                BrwFolder.Width = BrwFolder.Height = 24;
                PreFile.Width = PreFile.Height = 24;
                PlayPause.Width = PlayPause.Height = 24;
                Forward.Width = Forward.Height = 24;
                NextFile.Width = NextFile.Height = 24;
                Stop.Width = Stop.Height = 24;
                SnapShot.Width = 126; SnapShot.Height = 26;
            }
            else if (this.LoGv.app.width <= 1100 && this.LoGv.app.width > 1000)
            {
                vtime.FontSize = 13;
                BrwFolder.Width = BrwFolder.Height = 23;
                PreFile.Width = PreFile.Height = 23;
                PlayPause.Width = PlayPause.Height = 23;
                Forward.Width = Forward.Height = 23;
                NextFile.Width = NextFile.Height = 23;
                Stop.Width = Stop.Height = 23;
                SnapShot.Width = 118; SnapShot.Height = 25;
            }
            else if (this.LoGv.app.width <= 1000 && this.LoGv.app.width > 900)
            {
                vtime.FontSize = 12;
                BrwFolder.Width = BrwFolder.Height = 22;
                PreFile.Width = PreFile.Height = 22;
                PlayPause.Width = PlayPause.Height = 22;
                Forward.Width = Forward.Height = 22;
                NextFile.Width = NextFile.Height = 22;
                Stop.Width = Stop.Height = 22;
                SnapShot.Width = 110; SnapShot.Height = 24;
            }
            else if (this.LoGv.app.width <= 900 && this.LoGv.app.width > 800)
            {
                vtime.FontSize = 11;
                BrwFolder.Width = BrwFolder.Height = 20;
                PreFile.Width = PreFile.Height = 20;
                PlayPause.Width = PlayPause.Height = 20;
                Forward.Width = Forward.Height = 20;
                NextFile.Width = NextFile.Height = 20;
                Stop.Width = Stop.Height = 20;
                SnapShot.Width = 102; SnapShot.Height = 22;
            }
            else
            {
                vtime.FontSize = 10;
                BrwFolder.Width = BrwFolder.Height = 18;
                PreFile.Width = PreFile.Height = 18;
                PlayPause.Width = PlayPause.Height = 18;
                Forward.Width = Forward.Height = 18;
                NextFile.Width = NextFile.Height = 18;
                Stop.Width = Stop.Height = 18;
                SnapShot.Width = 90; SnapShot.Height = 20;
            }

            // The library is loaded only once. InitPlayerSDK sits in finally, so it runs even when
            // loading throws.
            if (hPlayer == IntPtr.Zero)
            {
                GarbeLix.AES.poobj.appStartUpPath = obj.Path.AppBin;
                try
                {
                    string moPath = GarbeLix.AES.poobj.appStartUpPath + "\\PlayerSDK.dll";
                    hPlayer = Win.LoadLibrary(moPath);
                    IntPtr fh = Win.GetProcAddress(hPlayer, "DllRegisterServer");
                }
                catch (Exception ex)
                {
                    OutDebugLOG(ex.Message);
                }
                finally
                {
                    InitPlayerSDK();
                }
            }

            // The callback is registered only on the first call, so repeated UiUpdate calls do not
            // replace the delegate the native side holds.
            if (cbMSG == null)
            {
                cbMSG = new LoMESSAGE(cbMSGFunc);
                CbMSG(cbMSG);
            }

            // Player geometry is "width,height,x,y" in pixels. Height drops 38 and keeps 87/98 of
            // the rest; for example, a height of 700 at DPI factor 1 gives (700 - 38) * 87 / 98 =
            // 587.7, rounded to 588.
            mLo.code = MSG_PLAYER_INFO;
            mLo.cmd = Convert.ToInt32(obj.app.width * obj.app.dpiX).ToString() + "," +
                      Convert.ToInt32((obj.app.height * obj.app.dpiY - 38) * 87 / 98).ToString() + "," +
                      Convert.ToInt32(obj.app.Px).ToString() + "," + Convert.ToInt32(obj.app.Py).ToString();
            SetMSG(mLo);

            // If a file is loaded but shown as paused, the button is set to playing and snapshots
            // are enabled.
            if (PlayPause.IsChecked == false && PlayPause.IsEnabled)
            {
                PlayPause.IsChecked = true;
                SnapShot.IsEnabled = true;
            }
        }

        /// <summary>
        /// Records the new window position and, once the player is loaded and ready, sends it with
        /// a third field of 1 when playing and 0 when paused.
        /// </summary>
        public void UpdatePositoin(double x, double y)
        {
            LoGv.app.Px = x;
            LoGv.app.Py = y;

            // Before EndSDLInit the position is only stored; UiUpdate's geometry message carries
            // it later.
            if (hPlayer == IntPtr.Zero || (state & LoStatus.EndSDLInit) != LoStatus.EndSDLInit)
            {
                return;
            }

            Dispatcher.BeginInvoke(new Action(() =>
            {
                mLo.code = MSG_SET_POSITION;
                if (PlayPause.IsChecked == false)
                {
                    mLo.cmd = Convert.ToInt32(x).ToString() + "," + Convert.ToInt32(y).ToString() + ",0";
                }
                else
                {
                    mLo.cmd = Convert.ToInt32(x).ToString() + "," + Convert.ToInt32(y).ToString() + ",1";
                }

                if (mLo.cmd.Contains(",")) { SetMSG(mLo); }
            }), null);
        }

        /// <summary>
        /// Replaces the shared settings without resizing or messaging the player.
        /// </summary>
        public void GvUpdate(UI.Var obj)
        {
            LoGv = obj;
        }

        /// <summary>
        /// Reports tab changes to the player and the AES library, but only after the player is
        /// loaded and never for the submission tab.
        /// </summary>
        public void CheckTabSelected(int id)
        {
            if (hPlayer != IntPtr.Zero && id != TAB_SUBMISSION)
            {
                LoGv.app.TabId = id;

                mLo.code = MSG_CHECK_TABSEL;
                mLo.cmd = id.ToString();
                SetMSG(mLo);

                ProcessAesLIB(GarbeLix.AES.state.cbTabIndex, id.ToString());
                // Leaving playback while a file is still loading (DrawFlash visible) aborts that
                // load exactly as Stop_Click does, also hiding the loading indicator.
                if (id != TAB_PLAYBACK && DrawFlash.Visibility == Visibility.Visible)
                {
                    if ((state & LoStatus.SuspendThread) == LoStatus.SuspendThread)
                    {
                        state ^= LoStatus.SuspendThread;
                    }
                    if ((state & LoStatus.EndSDLInit) == LoStatus.EndSDLInit)
                    {
                        state ^= LoStatus.EndSDLInit;
                    }
                    PwdPage.Visibility = Visibility.Hidden;
                    RtyPage.Visibility = Visibility.Hidden;
                    DrawFlash.Visibility = Visibility.Hidden;
                    state |= LoStatus.Stop;
                    SetMSG(new LoMSG { code = CLOSE_PLAYER });
                    ProcessAesLIB(GarbeLix.AES.state.cbPwdCancel, "");
                }
            }
        }

        /// <summary>
        /// Reuses mLo, so the cmd of the previous simple message is sent along unchanged.
        /// </summary>
        public void AppHide()
        {
            mLo.code = MSG_APP_HIDE;
            SetMSG(mLo);
        }

        /// <summary>
        /// Shutdown order: cancel any password step, stop the timer library, leave list mode, then
        /// free the native player if it was loaded.
        /// </summary>
        public void appFree()
        {
            ProcessAesLIB(GarbeLix.AES.state.cbPwdCancel, "");
            ProcessTimeLIB(GarbeLix.timerCnt.Status.SetStop, "");
            ProcessAesLIB(GarbeLix.AES.state.cbFileListExit, "");

            if (this.hPlayer != IntPtr.Zero)
            {
                FreePlayerSDK();
            }
        }

        /// <summary>
        /// Lets the user pick a video folder, closes the current player, reports the path to the
        /// host, loads the folder into the file list page and rebuilds GarbeLix.AES.lstfiles from
        /// it.
        /// </summary>
        private void BrwFolder_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog FilePath = null;

            if (string.IsNullOrEmpty(LoGv.Path.LoBrwVideoPath))
            {
                FilePath = new System.Windows.Forms.FolderBrowserDialog
                {
                    RootFolder = System.Environment.SpecialFolder.MyComputer,
                    Description = "Select *.AVI Folder",
                    ShowNewFolderButton = false
                };
            }
            else
            {
                FilePath = new System.Windows.Forms.FolderBrowserDialog
                {
                    Description = "Select *.AVI Folder",
                    SelectedPath = LoGv.Path.LoBrwVideoPath,
                    ShowNewFolderButton = false
                };

                // If the stored path ends in a folder whose last 11 characters parse as
                // yy-MM-dd_HH, the dialog opens at its parent so the user can pick a sibling
                // folder.
                string[] dateFormats = { "yy-MM-dd_HH" };
                DateTime dateValue;
                if (FilePath.SelectedPath.Length > 11 && DateTime.TryParseExact(FilePath.SelectedPath.Substring(FilePath.SelectedPath.Length - 11), dateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateValue))
                {
                    FilePath.SelectedPath = System.IO.Path.GetDirectoryName(LoGv.Path.LoBrwVideoPath);
                }
            }

            if (FilePath.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The current player is closed before the new list replaces the entries its
                // messages refer to.
                SetMSG(new LoMSG { code = CLOSE_PLAYER });

                if ((state & LoStatus.EndSDLInit) == LoStatus.EndSDLInit)
                {
                    state ^= LoStatus.EndSDLInit;
                }
                System.Collections.Generic.List<string> alstFiles = new System.Collections.Generic.List<string>();

                LoGv.Path.LoBrwVideoPath = FilePath.SelectedPath;
                PAGE_INFO pi = new PAGE_INFO
                {
                    code = PrilaVia.State.cbLocalBrwPath,
                    data = LoGv.Path.LoBrwVideoPath
                };
                cbDataOut(null, new MainPageEventArgs { loInfo = pi });

                GarbeLix.AES.poobj.BrwFolderPath = FilePath.SelectedPath;
                this.FilesListPage.Visibility = Visibility.Visible;
                this.FilesListPage.loadfiles(FilePath.SelectedPath, LoGv.app.Hwnd, out alstFiles);
                // The page's list is reversed before use, so lstfiles holds the files in the
                // opposite order to the one loadfiles returns.
                if (alstFiles.Count > 1)
                {
                    alstFiles.Reverse();
                }

                // Entries start with zero fps and duration and an empty segment list; verification
                // fills them in. An empty folder leaves the previous lstfiles unchanged.
                if (alstFiles.Count > 0)
                {
                    GarbeLix.AES.lstfiles.Clear();
                    foreach (var x in alstFiles)
                    {
                        GarbeLix.AES.lstfiles.Add(new GarbeLix.AES.FILE_OBJECT
                        {
                            fps = 0,
                            duration = 0,
                            VerifyfileName = x,
                            lst264 = new System.Collections.Generic.List<string>()
                        });
                    }
                }
            }
            // The dialog is released on both the OK and cancel paths.
            FilePath.Reset();
            FilePath.Dispose();
            FilePath = null;
        }

        /// <summary>
        /// Steps to the previous file. Ignored above x4 speed, it arms three follow-on
        /// pre-verifications and a timer-library delay, and marks Prev so
        /// MSG_RESET_PLAYER_BACKGROUND loads the previous entry.
        /// </summary>
        private void PreFile_Click(object sender, RoutedEventArgs e)
        {
            if (cntObj.speed > 4) { return; }
            OutDebugLOG(" ( PreFile_Click func in... ) ");
            cntObj.next_prev_file = 3;
            ProcessTimeLIB(GarbeLix.timerCnt.Status.SetDelay, "");
            state |= LoStatus.Prev;
            SetMSG(new LoMSG { code = MSG_PB_PREV });
        }

        /// <summary>
        /// With no pending single-clicked file, the button simply plays or pauses the player and
        /// enables snapshots only while playing. With one pending, checking the button loads that
        /// file instead.
        /// </summary>
        private void PlayPause_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(strFlstMusLefCkfName))
            {
                LoMSG msg = new LoMSG
                {
                    code = MSG_SET_PLAYER_PROC
                };
                if (PlayPause.IsChecked == true)
                {
                    msg.cmd = "1";
                    SnapShot.IsEnabled = true;
                }
                else
                {
                    msg.cmd = "0";
                    SnapShot.IsEnabled = false;
                }
                SetMSG(msg);
            }
            else
            {
                // Unchecking with a pending selection does nothing. Checking hides the list and
                // starts the same load sequence as a double-click, then drops the pending name.
                if (PlayPause.IsChecked == true)
                {
                    this.FilesListPage.Visibility = Visibility.Hidden;
                    state |= LoStatus.Brw1stFile;
                    ProcessAesLIB(GarbeLix.AES.state.cbPwdCancel, "1");
                    GarbeLix.AES.poobj.BrwfName = strFlstMusLefCkfName;
                    GarbeLix.AES.ratio = 1;
                    DrawFlash.Visibility = Visibility.Visible;
                    ProcessAesLIB(GarbeLix.AES.state.cbVerifyFile, strFlstMusLefCkfName);
                    strFlstMusLefCkfName = null;
                }
            }
        }

        /// <summary>
        /// Doubles the playback speed on each press, wrapping back to 1, and tells the player.
        /// Ignored while a load or a high-speed cycle shows DrawFlash.
        /// </summary>
        private void Forward_Click(object sender, RoutedEventArgs e)
        {
            if (DrawFlash.Visibility == Visibility.Visible) { return; }

            LoMSG msg = new LoMSG
            {
                code = MSG_PB_FW_2XSPEED
            };
            // 19-character stripped names wrap at 64: 1, 2, 4, 8, 16, 32, then 64 % 64 = 0 becomes
            // 1. Other names wrap at 32, so their top speed is 16.
            if (strNowBrwfName.Replace("-", "").Replace("_", "").Replace(".", "").Replace("avi", "").Replace("AVI", "").Length == 19)
            {
                cntObj.speed *= 2;
                cntObj.speed = (byte)(cntObj.speed % 64);
            }
            else
            {
                cntObj.speed *= 2;
                cntObj.speed = (byte)(cntObj.speed % 32);
            }
            if (cntObj.speed == 0) { cntObj.speed = 1; }
            if (string.Compare(LoGv.language, "US") == 0)
            {
                fwTB.Text = String.Format("Forward SpeedRatio x{0}", cntObj.speed);
            }
            else
            {
                fwTB.Text = String.Format("{0} 倍速再生", cntObj.speed);
            }
            msg.cmd = String.Format("{0}", cntObj.speed);
            SetMSG(msg);

            OutDebugLOG(" ( Forward_Click func in... " + fwTB.Text + " ), strNowBrwfName: " + strNowBrwfName.Replace("-", "").Replace("_", "").Replace(".", "").Replace("avi", "").Replace("AVI", ""));
            RatioLab.Content = "x" + cntObj.speed;
            RatioLab.Visibility = Visibility.Visible;

            // Above x4, file stepping and snapshots are disabled; the handlers for those buttons
            // also check the speed themselves.
            if (cntObj.speed > 4)
            {
                PreFile.IsEnabled = false;
                NextFile.IsEnabled = false;
                SnapShot.IsEnabled = false;
            }
            else
            {
                PreFile.IsEnabled = true;
                NextFile.IsEnabled = true;
                SnapShot.IsEnabled = true;
            }

            // A new timer cycle starts only if none is running, and its interval is fixed at
            // creation: 1000 ms at x32, otherwise 700 ms.
            if (this.fwClock == null)
            {
                cntObj.fwOver = 0;
                fwClock = new DispatcherTimer(DispatcherPriority.Background);
                if (cntObj.speed == 32)
                {
                    fwClock.Interval = TimeSpan.FromMilliseconds(1000);
                }
                else
                {
                    fwClock.Interval = TimeSpan.FromMilliseconds(700);
                }
                fwClock.Tick += _fw_Tick;
                fwClock.Start();
            }

            // Above x4, Forward stays disabled and DrawFlash stays visible until the fourth tick
            // (below x8) or MSG_PB_POSTPROCESS_DONE.
            if (cntObj.speed > 4)
            {
                DrawFlash.Visibility = Visibility.Visible;
                Forward.IsEnabled = false;
            }
        }

        /// <summary>
        /// Steps to the next file, but only when the current file's first segment is already in x1;
        /// otherwise the press does nothing. Like PreFile_Click, it is ignored above x4.
        /// </summary>
        private void NextFile_Click(object sender, RoutedEventArgs e)
        {
            if (cntObj.speed > 4) { return; }
            OutDebugLOG(" ( NextFile_Click func in... )");

            if (File.Exists(GarbeLix.AES.poobj.appDataPath + "\\x1\\" + GarbeLix.AES.poobj.BrwfName.Replace("-", "").Replace("_", "") + "_0000.h264"))
            {
                cntObj.next_prev_file = 3;
                ProcessTimeLIB(GarbeLix.timerCnt.Status.SetDelay, "");
                state |= LoStatus.Next;
                SetMSG(new LoMSG { code = MSG_PB_NEXT });
            }
        }

        /// <summary>
        /// Stops playback: clears the suspend and ready flags, hides the password pages, sets Stop
        /// so late AES completions are ignored, closes the player and cancels the AES step with
        /// "1".
        /// </summary>
        private void Stop_Click(object sender, RoutedEventArgs e)
        {
            if ((state & LoStatus.SuspendThread) == LoStatus.SuspendThread)
            {
                state ^= LoStatus.SuspendThread;
            }
            if ((state & LoStatus.EndSDLInit) == LoStatus.EndSDLInit)
            {
                state ^= LoStatus.EndSDLInit;
            }
            PwdPage.Visibility = Visibility.Hidden;
            RtyPage.Visibility = Visibility.Hidden;
            state |= LoStatus.Stop;
            SetMSG(new LoMSG { code = CLOSE_PLAYER });
            ProcessAesLIB(GarbeLix.AES.state.cbPwdCancel, "1");
        }

        /// <summary>
        /// Only marks the request; the next progress message takes the capture.
        /// </summary>
        private void SnapShot_Click(object sender, RoutedEventArgs e)
        {
            if (cntObj.speed > 4) { return; }
            state |= LoStatus.Capture;
        }

        /// <summary>
        /// Counts ticks after a Forward press. At 700 ms, the ratio label hides at the third tick
        /// (about 2.1 s), and the fourth (about 2.8 s) ends the cycle and re-enables Forward.
        /// </summary>
        protected internal void _fw_Tick(object sender, EventArgs e)
        {
            cntObj.fwOver++;

            if (cntObj.fwOver >= 3)
            {
                RatioLab.Visibility = Visibility.Hidden;
            }
            if (cntObj.fwOver == 4)
            {
                // From x8 upward, DrawFlash is left visible for MSG_PB_POSTPROCESS_DONE to hide.
                if (cntObj.speed < 8)
                {
                    DrawFlash.Visibility = Visibility.Hidden;
                }
                fwClock.Stop();
                fwClock = null;
                cntObj.fwOver = 0;
                Forward.IsEnabled = true;
            }
        }
    }
}
