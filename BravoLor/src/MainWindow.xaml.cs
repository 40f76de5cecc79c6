/*
 * Runs a borderless WPF video player window beside a main application window, trading WM_COPYDATA
 * text commands with it and driving the MediaElement mPlayer. Button actions are packed into the
 * shared FCMD_INFO record and passed to the MediaModule.timerCnt library through ProcessTcLIB. The
 * library answers through its DataPushOut event into ReceivedMediaData, which posts UI work to the
 * Dispatcher and sets the player source, often to a same-named copy under the AppData AVI folder.
 * Static state is shared by all handlers: the Status flags, the PlayerObj record, Clock250MS for
 * forward playback and MediaClock for frame-by-frame backward stepping. Window_Loaded must run
 * first, because it installs the message hook, creates the password pool and the library instance,
 * and looks up the main window handle that Media2MainCopyData needs.
 */
using System;
using System.Linq;
using System.Management;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Shell;
using MediaModule;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls.Primitives;
using Path = System.IO.Path;

namespace BravoLor
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        // Window style change
        private const Int32 GWL_EXSTYLE = -20;
        /// <summary>
        /// Index for the basic style word in Get/SetWindowLong; Window_Loaded ORs WS_POPUP into the
        /// style read through it.
        /// </summary>
        private const Int32 GWL_STYLE = -0x00000010;
        private const UInt32 WS_CAPTION = 0x00C00000;
        private const UInt32 WS_THICKFRAME = 0x00040000;
        private const UInt32 WS_MINIMIZE = 0x20000000;
        private const UInt32 WS_POPUP = 0x80000000u;
        const uint WS_MAXIMIZE = 0x01000000;
        const uint WS_SYSMENU = 0x00080000;

        // Window message
        private const UInt32 WM_SYSCOMMAND = 0x0112;
        /// <summary>
        /// When WM_SYSCOMMAND carries this wParam, WindowProc kills the current process outright
        /// instead of letting WPF close the window.
        /// </summary>
        private const UInt32 SC_CLOSE = 0xF060;

        const uint WS_EX_TOOLWINDOW = 0x00000080;
        /// <summary>
        /// Window_Loaded clears this bit from the extended style.
        /// </summary>
        const uint WS_EX_APPWINDOW = 0x00040000;
        /// <summary>
        /// Used in both directions: Media2MainCopyData sends commands to the main window with it,
        /// and WindowProc parses the commands that arrive with it.
        /// </summary>
        private const UInt32 WM_COPYDATA = 0x004A;

        // Window message
        private const UInt32 WM_ACTIVATE = 0x0006;
        private const UInt32 WM_ACTIVATEAPP = 0x001C;
        private const UInt32 WM_MOUSEMOVE = 0x0200;
        private const UInt32 WM_LBUTTONDOWN = 0x0201;
        private const UInt32 WM_LBUTTONUP = 0x0202;
        private const UInt32 WM_WINDOWPOSCHANGING = 0x0046;

        /// <summary>
        /// 32-bit style accessors; Window_Loaded reads each style word, changes one bit and writes
        /// it back through these.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowLong", SetLastError = true)]
        private static extern UInt32 GetWindowLong(IntPtr hWnd, Int32 nIndex);

        /// <summary>
        /// Called with a null class name, so the match is made on the window title alone.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// lParam is declared as ref COPYDATASTRUCT so the struct is marshalled as a pointer.
        /// SendMessage returns only after the receiving window has handled the message.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Unicode)]
        private static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, UInt32 wParam, ref COPYDATASTRUCT lParam);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern Int32 SetWindowLong(IntPtr hWnd, Int32 nIndex, UInt32 dwNewLong);

        [DllImport("user32.dll", EntryPoint = "RegisterWindowMessage", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern UInt32 RegisterWindowMessage(string lpString);

        [DllImport("user32.dll", EntryPoint = "SetParent", SetLastError = true)]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        /// <summary>
        /// Result codes of the trailer password check. The values are distinct bits, but
        /// CheckAviWithEncrypt and VideoFile_VideoPwdBox_Compare each return a single one cast to
        /// byte, and VideoFile_VideoPwdBox_Compare returns 0 (None) on errors.
        /// </summary>
        protected internal enum AviFileFormat : byte
        {
            None = 0x00,
            NonePwd = 0x01,
            WithPwdFail = 0x02,
            WithPwdSuccessful = 0x04,
            WithPwdHadDecrypt = 0x10,
            FileSizeTooSmall = 0x20
        }

        /// <summary>
        /// Per-playback state kept in the static PlayerObj. Because it is a struct held in a static
        /// field, the code changes members in place through PlayerObj.member. The two List members
        /// carry no marshalling attribute.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct PlayerObject
        {

            /// <summary>
            /// Path of the current video as chosen or reported. Several handlers build the AppData
            /// AVI copy path from its file name alone.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string strBrwVideoFile;
            [MarshalAs(UnmanagedType.I4)]
            public int nVfID;
            /// <summary>
            /// The ratio last given to mPlayer.SpeedRatio: 0 after StopBtn_Click, 1 after any open,
            /// 1 to 4 while stepping forward, and 1/fps rounded to three places in backward mode.
            /// </summary>
            [MarshalAs(UnmanagedType.R8)]
            public double fSpeedRatio;
            /// <summary>
            /// Only compared with 0 and 1. While it is 1, the previous and next buttons do nothing,
            /// MediaEnded sends no mmAVImt, and the next Forward click resets it and the speed to
            /// 1.
            /// </summary>
            [MarshalAs(UnmanagedType.U1)]
            public byte bBackwardClick;
            [MarshalAs(UnmanagedType.U1)]
            public byte bRePlayEnd;
            [MarshalAs(UnmanagedType.R8)]
            public double VPosTmp;
            /// <summary>
            /// Filled by LoAviManagerProc. BackwardBtn_Click derives the backward speed and the
            /// MediaClock interval from it, and _Media_Tick derives the step size.
            /// </summary>
            [MarshalAs(UnmanagedType.R4)]
            public float VideoFps;
            /// <summary>
            /// Width and height, each zero-padded to four digits. Sent as the last field of the
            /// snapshot command.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string strResolution;
            /// <summary>
            /// Only read in this window: a count of exactly one makes the previous and next buttons
            /// return at once, while a null list does not block them.
            /// </summary>
            public List<string> listVideoFiles;
            /// <summary>
            /// Passwords already accepted. Created in Window_Loaded and filled by a matching
            /// comparison and by main-window commands. CheckAviWithEncrypt treats membership as
            /// proof that the password is known.
            /// </summary>
            public List<string> listPoolPassword;
        }

        /// <summary>
        /// Bit flags combined in the static Status field. Bits are set with |= and mostly cleared
        /// with ^= only after testing them, because ^= on a clear bit would set it instead.
        /// </summary>
        public enum StatusMedia : uint
        {
            SpeedRatio      = 0x00000001,
            /// <summary>
            /// Set while paused. Both timer handlers skip their work while it is on.
            /// </summary>
            PauseMode       = 0x00000002,
            SetSliderMode   = 0x00000004,
            TopMostDisable  = 0x00000008,
            /// <summary>
            /// Set by BackwardBtn_Click and cleared only in StopBtn_Click. While it is set,
            /// Forward, previous and next clicks return at once.
            /// </summary>
            BackwardMode    = 0x00000010,
            /// <summary>
            /// Held only during SnapBtn_Click. While it is set, WindowProc stops sending position
            /// messages to the main window.
            /// </summary>
            SnapShotMode    = 0x00000020,
            DecAESMode      = 0x00000040,
            /// <summary>
            /// Set once a password has been submitted. A following AesDecVerifyCcom report then
            /// shows the incorrect-password text with Retry instead of a fresh prompt.
            /// </summary>
            VideoVerify     = 0x00000080
        }

        /// <summary>
        /// Main window handle from FindWindow. While it is zero, Media2MainCopyData sends nothing.
        /// </summary>
        private IntPtr ptrMainWnd = IntPtr.Zero;
        private AviFileFormat fPwdStatus = AviFileFormat.None;
        /// <summary>
        /// Created in Window_Loaded. Its Handle goes into dwData of every outgoing WM_COPYDATA.
        /// </summary>
        private WindowInteropHelper wndHelper;
        private static StatusMedia Status;
        /// <summary>
        /// Static, and set to null whenever it is stopped, so null means the forward tick is off.
        /// BackwardBtn_Click and ForwardBtn_Click swap this timer with MediaClock.
        /// </summary>
        private static DispatcherTimer Clock250MS;
        /// <summary>
        /// Exists only in backward mode, ticking once per frame period.
        /// </summary>
        private static DispatcherTimer MediaClock;
        /// <summary>
        /// Tick counter of the 250 ms timer. Its value modulo 2 or 4 selects which ticks skip ahead
        /// or refresh the display.
        /// </summary>
        private uint nInitCnt = 0;
        /// <summary>
        /// Holds milliseconds, not seconds. It starts at the position where backward stepping began
        /// and drops on each MediaClock tick.
        /// </summary>
        private double nBackwardTotalSecs = 0f;
        private static string strVideoPreviousPath;
        /// <summary>
        /// Snapshot target folder and the open dialog's fallback start folder. Set by
        /// mInitialParam, with a fallback to the user profile.
        /// </summary>
        private static string strVideoSavePath;
        /// <summary>
        /// Roaming AppData plus one subfolder. Decrypted copies are looked up in its AVI subfolder,
        /// and the snapshot source pattern is built under it.
        /// </summary>
        private static string strAppData;
        private static string strWantToPlayFile;
        private bool bNoPwdNeeded = false;
        /// <summary>
        /// Set when MediaOpened finds the private working set above its threshold. From then on,
        /// previous, next and media-end send mTcServiceDown instead of switching files.
        /// </summary>
        private bool bReBoot = false;
        private static PlayerObject PlayerObj;

        /// <summary>
        /// A single command record reused by every caller. Each caller overwrites code, and cmd
        /// only where needed, so a cmd left by an earlier call travels with commands that do not
        /// set it.
        /// </summary>
        private MediaModule.timerCnt.FCMD_INFO fCmd;
        /// <summary>
        /// Created only in Window_Loaded, and only for windows wider than 60. ProcessTcLIB hands it
        /// every command.
        /// </summary>
        private MediaModule.timerCnt tcLIB = null;


        /// <summary>
        /// Mirrors the Win32 COPYDATASTRUCT layout: a pointer-sized tag, a byte count and a pointer
        /// to the payload.
        /// </summary>
        private struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }

        /// <summary>
        /// Merges the default string dictionary and sets strAppData before any handler can use it.
        /// Later language commands merge further dictionaries on top of this one.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            var dict = new ResourceDictionary();
            dict.Source = new Uri("..\\Resources\\StringResources.xaml", UriKind.Relative);

            this.Resources.MergedDictionaries.Add(dict);

            strAppData = Environment.ExpandEnvironmentVariables("%AppData%") + "\\FenvaTor";
        }

        /// <summary>
        /// Lets the borderless window be dragged by any left-button press that reaches the window
        /// itself.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            if (e.LeftButton == MouseButtonState.Pressed)
                this.DragMove();
        }

        /// <summary>
        /// Stops both static timers and sets them to null, so no further tick reaches the closed
        /// window.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            if (Clock250MS != null)
            {
                Clock250MS.Stop();
                Clock250MS = null;
            }

            if (MediaClock != null)
            {
                MediaClock.Stop();
                MediaClock = null;
            }
        }

        /// <summary>
        /// Writes a tagged line to an attached debugger through Debugger.Log, despite the name of
        /// the Win32 function.
        /// </summary>
        protected internal static void OutputDebugString(string str)
        {
            Debugger.Log(0, null,  "@@@@[MediaPlayer]" + str + " \r\n");
        }

        /// <summary>
        /// Looks at the first process with the given name. If its working set divided by 1024
        /// exceeds 640000, it clears the player and sends ReKillMedia with sFile to the main
        /// window. The performance counter it configures is never read.
        /// </summary>
        protected internal void UsingProcess(string pname, string sFile)
        {

            Process[] chromes = Process.GetProcessesByName(pname);

            using (Process chrome = chromes[0])
            {
                PerformanceCounter pc_cpu = new PerformanceCounter();
                pc_cpu.CategoryName = "Process";
                pc_cpu.CounterName = "% Processor Time";
                pc_cpu.InstanceName = chrome.ProcessName;
                pc_cpu.MachineName = ".";
                long vmsize = chrome.WorkingSet64;
                if (Convert.ToInt64(vmsize.ToString()) / 1024 > (640000))
                {
                    VideoMediaTB.Text = null;
                    mPlayer.Position = new TimeSpan(0, 0, 0);
                    mPlayer.Stop();
                    mPlayer.Source = null;
                    Media2MainCopyData("ReKillMedia," + sFile);
                }
                // Read again after the possible stop, so the logged figure reflects the current
                // working set.
                vmsize = chrome.WorkingSet64;
                OutputDebugString("UsingProcess RAM: " + (Convert.ToInt64(vmsize.ToString()) / 1024).ToString() + "\r\n");
            }
        }

        /// <summary>
        /// Takes CurrentClockSpeed of the first Win32_Processor instance from WMI and scales it by
        /// 0.001, e.g. 3400 gives 3.4. Returns 0 when WMI yields no instance.
        /// </summary>
        protected internal static double GetCpuSpeedInGHz()
        {
            double ret = 0.0;
            using (ManagementClass mc = new ManagementClass("Win32_Processor"))
            {
                // Only examine the first one.
                foreach (ManagementObject mo in mc.GetInstances())
                {
                    ret = 0.001 * (uint)mo.Properties["CurrentClockSpeed"].Value;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Sends cmd to the main window as a UTF-16 string in WM_COPYDATA, with this window's
        /// handle in dwData. Nothing is sent until ptrMainWnd is set.
        /// </summary>
        protected internal void Media2MainCopyData(string cmd)
        {
            if ((int)ptrMainWnd > 0)
            {
                // cbData counts the UTF-16 bytes plus two for the null that StringToCoTaskMemUni
                // appends, e.g. "Mp2MainHwnd," has 12 chars, so 24 + 2 = 26.
                var bytes = Encoding.Unicode.GetBytes(cmd);
                var data = new COPYDATASTRUCT()
                {
                    dwData = wndHelper.Handle,
                    lpData = Marshal.StringToCoTaskMemUni(Encoding.Unicode.GetString(bytes)),
                    cbData = bytes.Length + 2
                };

                // SendMessage blocks until the receiver has finished, so the unmanaged copy can be
                // freed straight after it.
                SendMessage(ptrMainWnd, WM_COPYDATA, 0, ref data);
                Marshal.FreeCoTaskMem(data.lpData);
            }
        }

        /// <summary>
        /// Copies the command struct into a fresh unmanaged buffer, passes the pointer to
        /// tcLIB.Command and frees the buffer, so the pointer is valid only during that call. Any
        /// exception from marshalling or from the library is swallowed, so a failed command gives
        /// no sign to the caller.
        /// </summary>
        protected internal void ProcessTcLIB(MediaModule.timerCnt.FCMD_INFO cmd)
        {
            IntPtr myBufA;
            int structSize;

            structSize = Marshal.SizeOf<MediaModule.timerCnt.FCMD_INFO>(cmd);
            myBufA = Marshal.AllocHGlobal(structSize);
            try
            {
                // fDeleteOld is false because the buffer is newly allocated and holds nothing to
                // release.
                Marshal.StructureToPtr(cmd, myBufA, false);
                tcLIB.Command(myBufA);
            }
            catch
            {
            }
            finally
            {
                Marshal.FreeHGlobal(myBufA);
                // Runs a full collection and waits for pending finalizers after every command,
                // including the one sent on each display tick of the 250 ms timer.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Marks a text input as handled, and so keeps it out of the box, when it contains any
        /// character other than an ASCII letter or digit.
        /// </summary>
        void PasswordValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^a-zA-Z0-9]");
            e.Handled = regex.IsMatch(e.Text);
        }

        /// <summary>
        /// Classifies a file by its trailer. If the last four bytes equal a fixed marker, it
        /// gathers a password from the last 84 bytes and looks it up in the pool. Otherwise the
        /// result stays NonePwd. The value is returned as an AviFileFormat byte.
        /// </summary>
        private byte CheckAviWithEncrypt(string VideoFileName)
        {
            byte[] srcFA = new byte[4], srcFB = new byte[12];
            byte[] pwdCkSum = { 0x55, 0xAA, 0xAA, 0x55 };
            FileInfo srcInfo = null;
            FileStream fs = null;
            // Default result. It is kept for read-only files, for any exception and for files
            // without the marker.
            Byte Header = (byte)AviFileFormat.NonePwd;
            int i = 0;

            try
            {
                srcInfo = new FileInfo(VideoFileName);
                // Read-only files are not opened at all and come back as NonePwd.
                if (!srcInfo.IsReadOnly)
                {
                    try
                    {
                        fs = new FileStream(VideoFileName, FileMode.Open, FileAccess.Read);
                        // For a file of four bytes or fewer nothing is read, the buffer stays all
                        // zero and the marker comparison fails.
                        if (fs.Length > 4)
                        {
                            fs.Seek(fs.Length - 4, SeekOrigin.Begin);
                            fs.Read(srcFA, 0, 4);
                        }

                        if (srcFA.SequenceEqual(pwdCkSum))
                        {
                            string VPwd = null;
                            // Resize keeps the four bytes just read and grows the buffer to hold
                            // the whole 84-byte tail, which the next read overwrites.
                            Array.Resize(ref srcFA, 84);

                            if (fs.Length > 84)
                            {
                                fs.Seek(fs.Length - 84, SeekOrigin.Begin);
                                fs.Read(srcFA, 0, 84);

                                // Twelve single bytes are taken from positions 32 to 47 of the
                                // tail in a fixed order to form the candidate password.
                                Array.Copy(srcFA, 33, srcFB, 0, 1);
                                Array.Copy(srcFA, 47, srcFB, 1, 1);
                                Array.Copy(srcFA, 42, srcFB, 2, 1);
                                Array.Copy(srcFA, 37, srcFB, 3, 1);
                                Array.Copy(srcFA, 32, srcFB, 4, 1);
                                Array.Copy(srcFA, 36, srcFB, 5, 1);
                                Array.Copy(srcFA, 45, srcFB, 6, 1);
                                Array.Copy(srcFA, 34, srcFB, 7, 1);
                                Array.Copy(srcFA, 39, srcFB, 8, 1);
                                Array.Copy(srcFA, 38, srcFB, 9, 1);
                                Array.Copy(srcFA, 43, srcFB, 10, 1);
                                Array.Copy(srcFA, 41, srcFB, 11, 1);

                                // The loop stops at the first byte outside ASCII '0' to '9', so i
                                // is the length of the leading digit run, e.g. bytes '1','2','3',0
                                // give i = 3 and the password "123".
                                for (i = 0; i < srcFB.Length; i++)
                                {
                                    if (srcFB[i] < 0x30 || srcFB[i] > 0x39) break;
                                }

                                // The stream is closed before the lookup and set to null, so the
                                // cleanup after the try does not close it again.
                                fs.Flush();
                                fs.Dispose();
                                fs.Close();
                                fs = null;

                                OutputDebugString(" FileWithPwd! => (" + VPwd + ")");
                                VPwd = Encoding.ASCII.GetString(srcFB).Substring(0, i);

                                // A password missing from the pool gives WithPwdFail. A pooled
                                // password gives WithPwdHadDecrypt if a same-named copy exists in
                                // the AppData AVI folder, otherwise WithPwdSuccessful.
                                if (!PlayerObj.listPoolPassword.Contains(VPwd))
                                {
                                    OutputDebugString(" FileWithPwdFail!");
                                    Header = (byte)AviFileFormat.WithPwdFail;
                                }
                                else
                                {
                                    if (!File.Exists(strAppData + "\\AVI\\" + Path.GetFileName(VideoFileName)))
                                    {
                                        Header = (byte)AviFileFormat.WithPwdSuccessful;
                                    }
                                    else
                                    {
                                        Header = (byte)AviFileFormat.WithPwdHadDecrypt;
                                        OutputDebugString(" WithPwdHadDecrypt PwdOK => " + Path.GetFileName(VideoFileName));
                                    }
                                }
                            }
                            else
                            {
                                // The marker is present, but the file is not longer than 84 bytes.
                                Header = (byte)AviFileFormat.FileSizeTooSmall;
                            }
                        }
                        else
                        {
                            Header = (byte)AviFileFormat.NonePwd;
                        }
                    }
                    catch (FileNotFoundException e)
                    {
                        OutputDebugString("AviEncrypt FileStream FileNotFoundException: " + e.ToString());
                    }
                    catch (Exception e)
                    {
                        OutputDebugString("AviEncrypt FileStream Exception: " + e.ToString());
                    }
                }
            }
            catch (UnauthorizedAccessException e)
            {
                OutputDebugString("AviEncrypt FileInfo UnauthorizedAccessException: " + e.ToString());
            }
            catch (Exception e)
            {
                OutputDebugString("AviEncrypt FileInfo Exception: " + e.ToString());
            }

            // Closes the stream when an exception left it open.
            if (fs != null)
            {
                fs.Flush();
                fs.Dispose();
                fs.Close();
                fs = null;
            }

            return Header;
        }

        /// <summary>
        /// Extracts the same digit password as CheckAviWithEncrypt and compares it with the typed
        /// text through String.Compare. On a match the password joins the pool, so later checks
        /// accept the file without asking. It does not test the trailer marker. It returns 0 for
        /// read-only files, for files of 84 bytes or fewer and on any exception.
        /// </summary>
        protected internal byte VideoFile_VideoPwdBox_Compare(string VideoFileName, string VideoBoxPwdContent)
        {
            Byte bRet = 0;
            FileStream fs = null;
            FileInfo srcInfo = null;
            byte[] srcFA; byte[] srcFB; byte[] pwdCkSum;
            int i = 0;

            try
            {
                srcInfo = new FileInfo(VideoFileName);
                if (!srcInfo.IsReadOnly)
                {
                    srcFA = new Byte[84]; srcFB = new Byte[12]; pwdCkSum = new byte[] { 0x55, 0xAA, 0xAA, 0x55 };
                    try
                    {
                        fs = new FileStream(VideoFileName, FileMode.Open, FileAccess.Read);
                        if (fs.Length > 84)
                        {
                            fs.Seek(fs.Length - 84, SeekOrigin.Begin);
                            fs.Read(srcFA, 0, 84);

                            srcFB = new Byte[12];
                            Array.Copy(srcFA, 33, srcFB, 0, 1);
                            Array.Copy(srcFA, 47, srcFB, 1, 1);
                            Array.Copy(srcFA, 42, srcFB, 2, 1);
                            Array.Copy(srcFA, 37, srcFB, 3, 1);
                            Array.Copy(srcFA, 32, srcFB, 4, 1);
                            Array.Copy(srcFA, 36, srcFB, 5, 1);
                            Array.Copy(srcFA, 45, srcFB, 6, 1);
                            Array.Copy(srcFA, 34, srcFB, 7, 1);
                            Array.Copy(srcFA, 39, srcFB, 8, 1);
                            Array.Copy(srcFA, 38, srcFB, 9, 1);
                            Array.Copy(srcFA, 43, srcFB, 10, 1);
                            Array.Copy(srcFA, 41, srcFB, 11, 1);

                            for (i = 0; i < srcFB.Length; i++)
                            {
                                if (srcFB[i] < 0x30 || srcFB[i] > 0x39) break;
                            }

                            fs.Flush();
                            fs.Dispose();
                            fs.Close();
                            fs = null;

                            string VPwd = Encoding.ASCII.GetString(srcFB).Substring(0, i);
                            if (String.Compare(VideoBoxPwdContent, VPwd) == 0)
                            {
                                // Adds the password to the pool only once, so repeated matches do
                                // not add duplicates.
                                if (!PlayerObj.listPoolPassword.Contains(VPwd))
                                    PlayerObj.listPoolPassword.Add(VPwd);

                                bRet = (byte)AviFileFormat.WithPwdSuccessful;
                            }
                            else
                            {
                                // Any difference, including an empty entry against a non-empty
                                // stored run, gives WithPwdFail.
                                bRet = (byte)AviFileFormat.WithPwdFail;
                            }
                        }
                    }
                    catch (FileNotFoundException e)
                    {
                        OutputDebugString("VideoFileVideoPwdBox FileStream FileNotFoundException: " + e.ToString());
                        bRet = 0;
                    }
                    catch (Exception e)
                    {
                        OutputDebugString("VideoFileVideoPwdBox FileStream Exception: " + e.ToString());
                        bRet = 0;
                    }
                }
            }
            catch (UnauthorizedAccessException e)
            {
                OutputDebugString("VideoFileVideoPwdBox FileInfo UnauthorizedAccessException: " + e.ToString());
                bRet = 0;
            }
            catch (Exception e)
            {
                OutputDebugString("VideoFileVideoPwdBox FileInfo Exception: " + e.ToString());
                bRet = 0;
            }

            if (fs != null)
            {
                fs.Flush();
                fs.Dispose();
                fs.Close();
                fs = null;
            }

            return bRet;
        }

        /// <summary>
        /// Reads frame size and frame rate through the shell property system into the static
        /// PlayerObj. Returns 0 on success and -1 if any step throws. Resolution is only replaced
        /// when both dimensions are present.
        /// </summary>
        protected internal static int LoAviManagerProc(string strFile)
        {
            int success = 0;

            try
            {
                ShellFile shellFile = ShellFile.FromFilePath(strFile);
                if (shellFile.Properties.System.Video.FrameWidth.Value != null &&
                    shellFile.Properties.System.Video.FrameHeight.Value != null)
                {
                    // Each side is padded to four digits, e.g. 640 by 480 gives "0640x0480".
                    PlayerObj.strResolution = (shellFile.Properties.System.Video.FrameWidth.Value.ToString()).PadLeft(4, '0') + "x" +
                                              (shellFile.Properties.System.Video.FrameHeight.Value.ToString()).PadLeft(4, '0');
                }
                // FrameRate is an unsigned integer, so this is integer division: 29970 becomes 29
                // and then 29.0f, dropping the fraction. A missing value makes the nullable cast
                // throw, which leads to -1.
                PlayerObj.VideoFps = (float)(shellFile.Properties.System.Video.FrameRate.Value / 1000);
                shellFile.Dispose();
                shellFile = null;
            }
            catch
            {
                // Logs PlayerObj.strBrwVideoFile, which differs from strFile whenever the caller
                // passed the AppData copy.
                OutputDebugString("LoAviManagerProc File error: " + PlayerObj.strBrwVideoFile);
                success = -1;
            }
            return success;
        }

        /// <summary>
        /// Returns the first of four exact layouts that the whole name parses under, in the order
        /// tried, or null for a null, empty or unmatched name. The invariant culture keeps parsing
        /// independent of locale, e.g. "12-30-05" fails the three date layouts and matches
        /// "HH-mm-ss".
        /// </summary>
        protected internal string CbTimeFormat(string strFile)
        {
            string fmt = null;

            if (string.IsNullOrEmpty(strFile))
                return fmt;

            string[] formatYYMMDD_HHmmss = { "yyyy-MM-dd_HH-mm-ss" };
            string[] formatyyMMDD_HHmmss = { "yy-MM-dd_HH-mm-ss" };
            string[] formatYYMMDDHHmmss = { "yyyyMMddHHmmss" };
            string[] formathhmmss = { "HH-mm-ss" };

            DateTime dtime;

            if (DateTime.TryParseExact(strFile, formatYYMMDD_HHmmss, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtime))
            {
                fmt = "yyyy-MM-dd_HH-mm-ss";
            }
            else if (DateTime.TryParseExact(strFile, formatyyMMDD_HHmmss, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtime))
            {
                fmt = "yy-MM-dd_HH-mm-ss";
            }
            else if (DateTime.TryParseExact(strFile, formatYYMMDDHHmmss, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtime))
            {
                fmt = "yyyyMMddHHmmss";
            }
            else if (DateTime.TryParseExact(strFile, formathhmmss, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtime))
            {
                fmt = "HH-mm-ss";
            }

            return fmt;
        }

        /// <summary>
        /// Runs four times a second unless paused. Above 1x it adds fast-forward skips by moving
        /// Position one whole second ahead: every tick above 3x, ticks 1 and 3 of each four above
        /// 2x, and tick 2 of each four above 1x. It then refreshes the time label and slider and
        /// reports the slider to the library as touchEnd.
        /// </summary>
        private void _250msTimer_Tick(object sender, EventArgs e)
        {
            if ((Status & StatusMedia.PauseMode) != StatusMedia.PauseMode)
            {
                if (mPlayer.SpeedRatio > 3f && mPlayer.NaturalDuration.HasTimeSpan)
                {
                    // Truncates to whole seconds before adding one, e.g. 10.8 s becomes 11 s.
                    mPlayer.Position = new TimeSpan(0, 0, 0, (int)mPlayer.Position.TotalSeconds + 1);
                }
                else if (mPlayer.SpeedRatio > 2f && mPlayer.NaturalDuration.HasTimeSpan && (((nInitCnt % 4) == 1) || ((nInitCnt % 4) == 3)))
                {
                    mPlayer.Position = new TimeSpan(0, 0, 0, (int)mPlayer.Position.TotalSeconds + 1);
                }
                else if (mPlayer.SpeedRatio > 1f && mPlayer.NaturalDuration.HasTimeSpan && (((nInitCnt % 4) == 2)))
                {
                    mPlayer.Position = new TimeSpan(0, 0, 0, (int)mPlayer.Position.TotalSeconds + 1);
                }

                // fSpeedRatio above 0.5 excludes both the stopped value 0 and the fractional
                // backward ratio. At normal speed the display refreshes on odd ticks only, every
                // 500 ms; when faster, it refreshes on every tick.
                if (PlayerObj.fSpeedRatio > 0.5f &&
                    ((mPlayer.SpeedRatio == 1f && ((nInitCnt % 2) == 1)) || mPlayer.SpeedRatio > 1f))
                {
                    if (mPlayer.NaturalDuration.HasTimeSpan)
                    {
                        TimeSpan totalTS = (mPlayer.NaturalDuration.HasTimeSpan) ?
                                             mPlayer.NaturalDuration.TimeSpan :
                                             TimeSpan.FromMilliseconds(0);

                        // The label is only rewritten while Position has not passed the duration.
                        if (TimeSpan.Compare(mPlayer.Position, TimeSpan.FromSeconds(mPlayer.NaturalDuration.TimeSpan.TotalSeconds)) <= 0)
                            vtime.Content = String.Format("{0:hh\\:mm\\:ss}/{1:hh\\:mm\\:ss}", mPlayer.Position, totalTS);

                        // The slider runs from 0 to 100 as a percentage of the duration, e.g. 30 s
                        // into a 120 s clip gives 25.
                        vSlider.Value = (mPlayer.Position.TotalSeconds * 100) / totalTS.TotalSeconds;
                        fCmd.code = MediaModule.timerCnt.mode.touchEnd;
                        fCmd.cmd = vSlider.Value.ToString();

                        ProcessTcLIB(fCmd);
                    }
                }
            }
            // Wraps to 0 just below the uint limit instead of overflowing.
            nInitCnt = ((nInitCnt + 1) % UInt32.MaxValue);
        }

        /// <summary>
        /// Moves playback backwards by lowering a target position about one frame per tick and
        /// seeking to it. When fewer than 150 ms remain, it stops through StopBtn_Click.
        /// </summary>
        protected void _Media_Tick(object sender, EventArgs e)
        {
            if (((Status & StatusMedia.PauseMode) == StatusMedia.PauseMode))
                return;

            // The value is in milliseconds. The null sender makes StopBtn_Click clear PauseMode
            // rather than send mmAVIPt.
            if (nBackwardTotalSecs < 150)
            {
                StopBtn_Click(null, null);
                return;
            }

            if (mPlayer.NaturalDuration.HasTimeSpan)
            {
                // The step is one frame period plus one millisecond, e.g. at 25 fps (1000 + 25) /
                // 25 = 41 ms.
                nBackwardTotalSecs -= ((1000f + PlayerObj.VideoFps) / PlayerObj.VideoFps);

                TimeSpan totalTS = (mPlayer.NaturalDuration.HasTimeSpan) ?
                                     mPlayer.NaturalDuration.TimeSpan :
                                     TimeSpan.FromMilliseconds(0);
                if (TimeSpan.Compare(mPlayer.Position, TimeSpan.FromSeconds(mPlayer.NaturalDuration.TimeSpan.TotalSeconds)) <= 0)
                    vtime.Content = String.Format("{0:hh\\:mm\\:ss}/{1:hh\\:mm\\:ss}", TimeSpan.FromMilliseconds(nBackwardTotalSecs), totalTS);

                // Same 0 to 100 scale as in the forward timer, here computed from milliseconds.
                vSlider.Value = (nBackwardTotalSecs * 100) / totalTS.TotalMilliseconds;

                try
                {
                    // The player runs forward slowly at the reduced ratio, so it seeks only once
                    // it is at least a second ahead of the target. Seeks therefore happen about
                    // once per second of accumulated difference, not on every tick.
                    if ((mPlayer.Position.TotalSeconds - (nBackwardTotalSecs / 1000f)) >= 1.0f)
                        mPlayer.Position = TimeSpan.FromMilliseconds(nBackwardTotalSecs);
                }
                catch (InvalidOperationException e2)
                {
                    // A failed seek is logged, and the next tick tries again from the lower
                    // target.
                    OutputDebugString("backward => " + e2.ToString());
                }
            }
        }

        /// <summary>
        /// Handles a library event whose code field is a bit set. The open-file,
        /// decryption-success, decryption-failure, password-report and service-down blocks are each
        /// tested separately, so one event can trigger several. UI work is posted with
        /// Dispatcher.BeginInvoke and runs on the window thread after this handler returns.
        /// </summary>
        private void ReceivedMediaData(object sender, EventArgs e)
        {
            MediaModule.timerCnt.FileEventArgs recvData = e as MediaModule.timerCnt.FileEventArgs;

            if ((recvData.Data.code & MediaModule.timerCnt.mode.mOpenFile) == MediaModule.timerCnt.mode.mOpenFile)
            {
                // BrwFile
                if (((recvData.Data.code & MediaModule.timerCnt.mode.brwOpen) == MediaModule.timerCnt.mode.brwOpen) ||
                    ((recvData.Data.code & MediaModule.timerCnt.mode.brwFolder) == MediaModule.timerCnt.mode.brwFolder))
                {
                    // Clears VideoVerify so that a later password report shows a fresh prompt
                    // rather than the error text.
                    if ((Status & StatusMedia.VideoVerify) == StatusMedia.VideoVerify)
                        Status ^= StatusMedia.VideoVerify;


                    this.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        mPlayer.Visibility = Visibility.Visible;
                        // An empty cmd replays the AppData copy of the file already recorded.
                        // Otherwise cmd becomes the recorded path and its AppData copy is played.
                        if (String.IsNullOrEmpty(recvData.Data.cmd))
                        {
                            mPlayer.Source = new Uri(strAppData + "\\AVI\\" + Path.GetFileName(PlayerObj.strBrwVideoFile));
                        }
                        else
                        {
                            PlayerObj.strBrwVideoFile = recvData.Data.cmd;
                            string sFile = String.Format(strAppData + "\\AVI\\" + Path.GetFileName(recvData.Data.cmd));
                            mPlayer.Source = new Uri(sFile);
                            OutputDebugString("  mode.brwFolder 1  ============= " + sFile);
                        }

                        mPlayer.Play();
                        // Every open resets the speed to 1x and rewrites the speed label.
                        PlayerObj.fSpeedRatio = 1.0f;
                        mPlayer.SpeedRatio = PlayerObj.fSpeedRatio;
                        // The speed label is built in code, in English for "US" and Japanese
                        // otherwise, so it does not come from the merged string dictionaries.
                        if (String.Compare(Properties.Settings.Default.LanguageDict, "US") == 0)
                            fwTB.Text = "Forward SpeedRatio x" + PlayerObj.fSpeedRatio.ToString();
                        else
                            fwTB.Text = PlayerObj.fSpeedRatio.ToString() + "倍速再生";

                        mPlayer.Position = new TimeSpan(0, 0, 0, 0);
                    }));

                }
                else // LFile, NFile
                {
                    // Plain files play from the given path, but only when they are larger than 7 *
                    // 1024 = 7168 bytes. Smaller files, or a path FileInfo cannot read, are
                    // ignored without any message.
                    if ((recvData.Data.code & MediaModule.timerCnt.mode.mmAVIPlay) == MediaModule.timerCnt.mode.mmAVIPlay)
                    {

                        try
                        {
                            var fileLength = new FileInfo(recvData.Data.cmd).Length;
                            if (fileLength > (7 * 1024))
                            {
                                this.Dispatcher.BeginInvoke(new System.Action(() =>
                                {
                                    mPlayer.Source = new Uri(recvData.Data.cmd);
                                    mPlayer.Play();
                                    PlayerObj.fSpeedRatio = 1.0f;
                                    mPlayer.SpeedRatio = PlayerObj.fSpeedRatio;
                                    if (String.Compare(Properties.Settings.Default.LanguageDict, "US") == 0)
                                        fwTB.Text = "Forward SpeedRatio x" + PlayerObj.fSpeedRatio.ToString();
                                    else
                                        fwTB.Text = PlayerObj.fSpeedRatio.ToString() + "倍速再生";

                                    mPlayer.Position = new TimeSpan(0, 0, 0, 0);
                                }));
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }

            if ((recvData.Data.code & MediaModule.timerCnt.mode.DecTask_success) == MediaModule.timerCnt.mode.DecTask_success)
            {
                // With AesDecVerifyCcom also set, playback stops and the password prompt appears.
                // Otherwise the AppData copy (browse modes) or the given path is played.
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    // Video with Pwd
                    if ((recvData.Data.code & MediaModule.timerCnt.mode.AesDecVerifyCcom) == MediaModule.timerCnt.mode.AesDecVerifyCcom)
                    {
                        StopBtn_Click(null, null);
                        MsgBG.Visibility = Visibility.Visible;
                        MsgHead.Visibility = Visibility.Visible;
                        if (String.Compare(Properties.Settings.Default.LanguageDict, "US") == 0)
                            MsgHead.Content = "Password for video playback";
                        else
                            MsgHead.Content = "ビデオ再生パスワード";

                        MsgLine.Visibility = Visibility.Visible;
                        VideoPassBox.Visibility = Visibility.Visible;
                        VideoPassBox.Focus();
                        MsgPassConfirmBtn.Visibility = Visibility.Visible;
                        MsgPassCancelBtn.Visibility = Visibility.Visible;
                        OutputDebugString("Fail(1)");
                    }
                    else
                    {
                        if (((recvData.Data.code & MediaModule.timerCnt.mode.brwOpen) == MediaModule.timerCnt.mode.brwOpen) ||
                            ((recvData.Data.code & MediaModule.timerCnt.mode.brwFolder) == MediaModule.timerCnt.mode.brwFolder))
                        {
                            mPlayer.Source = new Uri(strAppData + "\\AVI\\" + Path.GetFileName(recvData.Data.cmd));
                            // Keeps the folder of the recorded path and swaps in the reported file
                            // name, e.g. recorded "dir\a.avi" with cmd "b.avi" becomes
                            // "dir\b.avi". With nothing recorded yet, the AppData copy path is
                            // used.
                            if (String.IsNullOrEmpty(PlayerObj.strBrwVideoFile))
                                PlayerObj.strBrwVideoFile = strAppData + "\\AVI\\" + Path.GetFileName(recvData.Data.cmd);
                            else
                                PlayerObj.strBrwVideoFile = Path.GetDirectoryName(PlayerObj.strBrwVideoFile) + "\\" + Path.GetFileName(recvData.Data.cmd);
                        }
                        else
                        {
                            PlayerObj.strBrwVideoFile = recvData.Data.cmd;
                            mPlayer.Source = new Uri(recvData.Data.cmd);
                        }
                        // Success re-enables the previous-file button; the failure branch below
                        // enables the next-file button instead.
                        LFileBtn.IsEnabled = true;

                        mPlayer.Visibility = Visibility.Visible;
                        mPlayer.Play();
                        PlayerObj.fSpeedRatio = 1.0f;
                        mPlayer.SpeedRatio = PlayerObj.fSpeedRatio;
                        if (String.Compare(Properties.Settings.Default.LanguageDict, "US") == 0)
                            fwTB.Text = "Forward SpeedRatio x" + PlayerObj.fSpeedRatio.ToString();
                        else
                            fwTB.Text = PlayerObj.fSpeedRatio.ToString() + "倍速再生";

                        mPlayer.Position = new TimeSpan(0, 0, 0, 0);
                    }
                }));
            }

            if ((recvData.Data.code & MediaModule.timerCnt.mode.DecTask_fail) == MediaModule.timerCnt.mode.DecTask_fail)
            {
                // Mirrors the success block, but also empties the password box before prompting.
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    // Video with Pwd
                    if ((recvData.Data.code & MediaModule.timerCnt.mode.AesDecVerifyCcom) == MediaModule.timerCnt.mode.AesDecVerifyCcom)
                    {
                        StopBtn_Click(null, null);
                        MsgBG.Visibility = Visibility.Visible;
                        MsgHead.Visibility = Visibility.Visible;

                        if (String.Compare(Properties.Settings.Default.LanguageDict, "US") == 0)
                            MsgHead.Content = "Password for video playback";
                        else
                            MsgHead.Content = "ビデオ再生パスワード";
                        MsgLine.Visibility = Visibility.Visible;
                        VideoPassBox.Visibility = Visibility.Visible;
                        VideoPassBox.Password = "";
                        VideoPassBox.Focus();
                        MsgPassConfirmBtn.Visibility = Visibility.Visible;
                        MsgPassCancelBtn.Visibility = Visibility.Visible;
                        OutputDebugString("Fail(2)");
                    }
                    else
                    {
                        if (((recvData.Data.code & MediaModule.timerCnt.mode.brwOpen) == MediaModule.timerCnt.mode.brwOpen) ||
                            ((recvData.Data.code & MediaModule.timerCnt.mode.brwFolder) == MediaModule.timerCnt.mode.brwFolder))
                        {
                            mPlayer.Source = new Uri(strAppData + "\\AVI\\" + Path.GetFileName(recvData.Data.cmd));
                            if (String.IsNullOrEmpty(PlayerObj.strBrwVideoFile))
                                PlayerObj.strBrwVideoFile = strAppData + "\\AVI\\" + Path.GetFileName(recvData.Data.cmd);
                            else
                                PlayerObj.strBrwVideoFile = Path.GetDirectoryName(PlayerObj.strBrwVideoFile) + "\\" + Path.GetFileName(recvData.Data.cmd);
                        }
                        else
                        {
                            PlayerObj.strBrwVideoFile = recvData.Data.cmd;
                            mPlayer.Source = new Uri(recvData.Data.cmd);
                        }
                        NFileBtn.IsEnabled = true;

                        mPlayer.Visibility = Visibility.Visible;
                        mPlayer.Play();
                        PlayerObj.fSpeedRatio = 1.0f;
                        mPlayer.SpeedRatio = PlayerObj.fSpeedRatio;
                        if (String.Compare(Properties.Settings.Default.LanguageDict, "US") == 0)
                            fwTB.Text = "Forward SpeedRatio x" + PlayerObj.fSpeedRatio.ToString();
                        else
                            fwTB.Text = PlayerObj.fSpeedRatio.ToString() + "倍速再生";

                        mPlayer.Position = new TimeSpan(0, 0, 0, 0);
                    }
                }));
            }

            // Shows the dialog frame and Cancel. If a password was just submitted (VideoVerify
            // set), it shows the incorrect-password text with Retry. Otherwise it shows a fresh
            // prompt. BeginInvoke calls at the same priority run in order, so any success or
            // failure action queued above runs first.
            if ((recvData.Data.code & MediaModule.timerCnt.mode.AesDecVerifyCcom) == MediaModule.timerCnt.mode.AesDecVerifyCcom)
            {
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    MsgBG.Visibility = Visibility.Visible;
                    MsgHead.Visibility = Visibility.Visible;
                    MsgLine.Visibility = Visibility.Visible;
                    MsgPassCancelBtn.Visibility = Visibility.Visible;

                    if ((Status & StatusMedia.VideoVerify) == StatusMedia.VideoVerify)
                    {
                        VideoPassBox.Visibility = Visibility.Hidden;
                        MsgPassConfirmBtn.Visibility = Visibility.Hidden;
                        MsgPassRetryBtn.Visibility = Visibility.Visible;
                        MsgTxt.Visibility = Visibility.Visible;

                        if (String.Compare(Properties.Settings.Default.LanguageDict, "US") == 0)
                        {
                            MsgHead.Content = "Caution!";
                            MsgTxt.Content = "Password is incorrect.";
                        }
                        else
                        {
                            MsgHead.Content = "注意！";
                            MsgTxt.Content = "パスワードが間違っています。\r\n再試行してください。";
                        }
                    }
                    else
                    {
                        if (String.Compare(Properties.Settings.Default.LanguageDict, "US") == 0)
                            MsgHead.Content = "Password for video playback";
                        else
                            MsgHead.Content = "ビデオ再生パスワード";

                        VideoPassBox.Visibility = Visibility.Visible;
                        VideoPassBox.Focus();
                        MsgPassConfirmBtn.Visibility = Visibility.Visible;
                    }
                    OutputDebugString("Fail(3)");
                }));
            }

            // Service terminate
            if ((recvData.Data.code & MediaModule.timerCnt.mode.mTcServiceDown) == MediaModule.timerCnt.mode.mTcServiceDown)
            {
                // Sent synchronously now, before the shutdown below is queued, so the main window
                // receives the delete request before the process exits.
                Media2MainCopyData("Mp2MainDelete," + recvData.Data.cmd);
                this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    fCmd.code = MediaModule.timerCnt.mode.mmLibTerm;
                    ProcessTcLIB(fCmd);

                    if (Clock250MS != null)
                    {
                        Clock250MS.Stop();
                        Clock250MS = null;
                    }

                    if (MediaClock != null)
                    {
                        MediaClock.Stop();
                        MediaClock = null;
                    }
                    // Environment.Exit ends the process without the normal window close sequence.
                    Environment.Exit(0);
                }));
            }
        }

        /// <summary>
        /// Hook on the window's message loop, installed in Window_Loaded. It always leaves handled
        /// false, so WPF still processes every message. WM_COPYDATA text is split into words and
        /// dispatched by the first word. A system-menu close kills the process.
        /// </summary>
        private IntPtr WindowProc(
              IntPtr hwnd,
              int msg,
              IntPtr wParam,
              IntPtr lParam,
              ref bool handled)
        {
            handled = false;

            // Runs for every message the hook sees, not only mouse input, and each time performs a
            // blocking SendMessage of the window position. Skipped during snapshots and for
            // windows 50 or less wide.
            if (((Status & StatusMedia.SnapShotMode) != StatusMedia.SnapShotMode) &&
                 (ptrMainWnd != IntPtr.Zero) && (this.Width > 50))
            {
                Media2MainCopyData("Mp2StMouseLeftBtn," + Left.ToString() + "," + Top.ToString());
            }

            switch (msg)
            {
                case (int)WM_COPYDATA:
                    // Copies the struct out of lParam. The sender's lpData is only valid while
                    // this message is being handled.
                    COPYDATASTRUCT cds = (COPYDATASTRUCT)Marshal.PtrToStructure(lParam, typeof(COPYDATASTRUCT));
                    if (cds.cbData != 0)
                    {
                        string[] cmd_seps = { "}", "," };
                        // Splits on both '}' and ',' and drops empty pieces, e.g.
                        // "SizeAdj,800,600,10,20" gives five words, and a trailing comma adds
                        // none.
                        string[] words = Marshal.PtrToStringUni(cds.lpData).Split(cmd_seps, StringSplitOptions.RemoveEmptyEntries);

                        if (0 == String.Compare("SizeAdj", words[0]))
                        {
                            // Width, height, left and top, converted with the current culture's
                            // number rules.
                            this.Width = Convert.ToDouble(words[1]);
                            this.Height = Convert.ToDouble(words[2]);
                            Left = Convert.ToDouble(words[3]);
                            Top = Convert.ToDouble(words[4]);
                        }
                        else if (0 == String.Compare("mInitialParam", words[0]))
                        {
                            // Resumes a loaded but paused video and clears PauseMode.
                            if ((playBtn.IsEnabled) && (playBtn.IsChecked == false))
                            {
                                mPlayer.Play();
                                playBtn.IsChecked = true;
                                if ((Status & StatusMedia.PauseMode) == StatusMedia.PauseMode)
                                    Status ^= StatusMedia.PauseMode;
                            }

                            // words[1] is the save folder. The literal text %USERPROFILE%, or a
                            // folder that does not exist, both fall back to the USERPROFILE
                            // variable.
                            if (0 == String.Compare("%USERPROFILE%", words[1]))
                                strVideoSavePath = String.Format("{0}", Environment.GetEnvironmentVariable("USERPROFILE"));
                            else
                            {
                                if (!Directory.Exists(words[1]))
                                    strVideoSavePath = String.Format("{0}", Environment.GetEnvironmentVariable("USERPROFILE"));
                                else
                                    strVideoSavePath = String.Format("{0}", words[1]);
                            }

                            var dict = new ResourceDictionary();
                            // Exactly "US" selects the default dictionary, and anything else the
                            // Japanese one. The choice is saved to user settings, and the speed
                            // labels elsewhere read it back.
                            if (String.Compare(words[3], "US") == 0)
                                dict.Source = new Uri("..\\Resources\\StringResources.xaml", UriKind.Relative);
                            else
                                dict.Source = new Uri("..\\Resources\\StringResources.ja.xaml", UriKind.Relative);
                            Properties.Settings.Default.LanguageDict = words[3];
                            Properties.Settings.Default.Save();

                            // Adds another merged dictionary on each call. Later merged
                            // dictionaries take precedence on duplicate keys, so the newest
                            // language wins.
                            this.Resources.MergedDictionaries.Add(dict);

                            // Only "True" or "TRUE" match. Two fixed passwords then join the pool,
                            // and each newly added one is forwarded to the library with brwFormat.
                            if (String.Compare(words[4], "True") == 0 || String.Compare(words[4], "TRUE") == 0)
                            {
                                bNoPwdNeeded = true;

                                if (!PlayerObj.listPoolPassword.Contains("123456"))
                                {
                                    PlayerObj.listPoolPassword.Add("123456");
                                    fCmd.code = MediaModule.timerCnt.mode.brwFormat;
                                    fCmd.cmd = "123456";
                                    ProcessTcLIB(fCmd);
                                }

                                if (!PlayerObj.listPoolPassword.Contains("12345678"))
                                {
                                    PlayerObj.listPoolPassword.Add("12345678");
                                    fCmd.code = MediaModule.timerCnt.mode.brwFormat;
                                    fCmd.cmd = "12345678";
                                    ProcessTcLIB(fCmd);
                                }
                            }
                            else
                            {
                                bNoPwdNeeded = false;
                                // In the other case, words[2] joins the pool, but only when more
                                // than five words arrived.
                                if (words.Length > 5)
                                {
                                    OutputDebugString("mInitialParam pool password received");
                                    if (!PlayerObj.listPoolPassword.Contains(words[2]))
                                        PlayerObj.listPoolPassword.Add(words[2]);

                                }
                            }
                        }
                        else if (0 == String.Compare("mNoPwdNeededUpdate", words[0]))
                        {
                            // Adds words[1] to the pool and forwards it to the library with
                            // brwFormat, once per distinct value.
                            bNoPwdNeeded = true;
                            if (!PlayerObj.listPoolPassword.Contains(words[1]))
                            {
                                PlayerObj.listPoolPassword.Add(words[1]);
                                fCmd.code = MediaModule.timerCnt.mode.brwFormat;
                                fCmd.cmd = words[1];
                                ProcessTcLIB(fCmd);
                            }
                        }
                        else if (0 == String.Compare("mExit", words[0]))
                        {
                            // Stops playback and both timers, then ends the process.
                            mPlayer.Stop();

                            if (Clock250MS != null)
                                Clock250MS.Stop();
                            Clock250MS = null;

                            if (MediaClock != null)
                                MediaClock.Stop();
                            MediaClock = null;

                            Environment.Exit(0);
                        }
                        else if (0 == String.Compare("mHidden", words[0]))
                        {
                            // Hiding also pauses playing media and sets PauseMode, so both timers
                            // idle. mVisible shows the window again without resuming.
                            this.Visibility = Visibility.Hidden;
                            if ((playBtn.IsEnabled) && (playBtn.IsChecked == true))
                            {
                                mPlayer.Pause();
                                playBtn.IsChecked = false;
                                Status |= StatusMedia.PauseMode;
                            }
                        }
                        else if (0 == String.Compare("mVisible", words[0]))
                        {
                            this.Visibility = Visibility.Visible;
                        }
                        else if (0 == String.Compare("mSaveFolderEvt", words[0]))
                        {
                            // Only stored in settings; strVideoSavePath is not changed by this
                            // command.
                            Properties.Settings.Default.VideoSavePath = words[1];
                            Properties.Settings.Default.Save();
                        }
                        else if (0 == String.Compare("mLanguageEvt", words[0]))
                        {
                            var dict = new ResourceDictionary();
                            if (String.Compare(words[1], "US") == 0)
                                dict.Source = new Uri("..\\Resources\\StringResources.xaml", UriKind.Relative);
                            else
                                dict.Source = new Uri("..\\Resources\\StringResources.ja.xaml", UriKind.Relative);

                            this.Resources.MergedDictionaries.Add(dict);
                            Properties.Settings.Default.LanguageDict = words[1];
                            Properties.Settings.Default.Save();

                            // While a video is shown, the speed goes back to 1x so the rebuilt
                            // label matches the player.
                            if (mPlayer.Visibility == Visibility.Visible)
                            {
                                PlayerObj.fSpeedRatio = mPlayer.SpeedRatio = 1.0f;

                                if (String.Compare(Properties.Settings.Default.LanguageDict, "US") == 0)
                                    fwTB.Text = "Forward SpeedRatio x" + PlayerObj.fSpeedRatio.ToString();
                                else
                                    fwTB.Text = PlayerObj.fSpeedRatio.ToString() + "倍速再生";
                            }
                        }
                        else if (0 == String.Compare("mVolumeEvent", words[0]))
                        {
                            // Zero or negative volumes are ignored. Topmost is switched on and off
                            // to raise the window without leaving it topmost.
                            if (System.Convert.ToDouble(words[1]) > 0) mPlayer.Volume = System.Convert.ToDouble(words[1]);

                            Topmost = true;
                            Topmost = false;
                        }

                        // Checked with its own if after the chain. cmd gets the whole payload
                        // minus the prefix, so commas inside the path survive, while the recorded
                        // path takes only words[1], which stops at the first comma.
                        if (0 == String.Compare("mReBrwFile", words[0]))
                        {
                            fCmd.code = MediaModule.timerCnt.mode.mOpenFile;;
                            fCmd.cmd = Marshal.PtrToStringUni(cds.lpData).Replace("mReBrwFile,", "");
                            PlayerObj.strBrwVideoFile = words[1];
                            OutputDebugString("mReBrwFile: " + fCmd.cmd);
                            ProcessTcLIB(fCmd);
                        }
                    }
                    break;

                case (int)WM_SYSCOMMAND:
                    // Closing from the system menu kills the process at once, so OnClosed and the
                    // timer cleanup do not run.
                    if (wParam == (IntPtr)SC_CLOSE)
                    {
                        Process.GetCurrentProcess().Kill();
                    }
                    break;

                default:
                    break;
            }

            // On activation, outside snapshots and for windows wider than 50, the position is sent
            // with a separate command and the window is raised by toggling Topmost.
            if (msg == WM_ACTIVATE)
            {
                if (((Status & StatusMedia.SnapShotMode) != StatusMedia.SnapShotMode) && 
                     (ptrMainWnd != IntPtr.Zero) && (this.Width > 50))
                {
                    Media2MainCopyData("Mp2StTopMost," + Left.ToString() + "," + Top.ToString());
                    Topmost = true;
                    Topmost = false;
                }
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Enables the controls for the newly opened file and shows its recorded path. It then
        /// reads the process's private working set from a performance counter. Above the threshold,
        /// bReBoot diverts later navigation and media-end into a service shutdown.
        /// </summary>
        private void mPlayer_MediaOpened(object sender, RoutedEventArgs e)
        {
            PlayerObj.fSpeedRatio = 1.0f;
            vtime.Foreground = new SolidColorBrush(Color.FromArgb(255, 240, 208, 35));
            vSlider.IsEnabled = true;

            speakerBtn.IsEnabled = true;
            speakerBtn.IsChecked = true;
            aSlider.IsEnabled = true;
            // The volume slider is reset to 50 on every open.
            aSlider.Value = 50;
            LFileBtn.IsEnabled = true;

            BackwardBtn.IsEnabled = true;
            playBtn.IsEnabled = true;
            playBtn.IsChecked = true;
            ForwardBtn.IsEnabled = true;

            NFileBtn.IsEnabled = true;
            StopBtn.IsEnabled = true;
            SnapBtn.IsEnabled = true;

            VideoMediaTB.Text = PlayerObj.strBrwVideoFile;

            string processName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
            PerformanceCounter counter = new PerformanceCounter("Process", "Working Set - Private", processName);
            if ((counter.RawValue / 1024) > (480000))
                bReBoot = true;
        }

        /// <summary>
        /// With bReBoot set, it requests a service shutdown. Otherwise it clears PauseMode and,
        /// unless bBackwardClick is 1, sends mmAVImt to the library.
        /// </summary>
        private void mPlayer_MediaEnded(object sender, RoutedEventArgs e)
        {
            OutputDebugString("   mPlayer_MediaEnded  ! ");
            if (bReBoot)
            {
                fCmd.code = (MediaModule.timerCnt.mode.mTcServiceDown);
                ProcessTcLIB(fCmd);
            }
            else
            {
                if ((Status & StatusMedia.PauseMode) == StatusMedia.PauseMode) Status ^= StatusMedia.PauseMode;

                if (PlayerObj.bBackwardClick == 0)
                {
                    fCmd.code = MediaModule.timerCnt.mode.mmAVImt;
                    ProcessTcLIB(fCmd);
                }
            }
        }

        private void speakerBtn_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Shows the open dialog. On a choice, it stops current playback, makes sure the 250 ms
        /// timer runs, records the path and sends mOpenFile with the path followed by a null
        /// character and a comma. Cancelling changes nothing.
        /// </summary>
        private void OpenBtn_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openVideoClipFileDlg = new OpenFileDialog();

            // A new dialog starts with an empty InitialDirectory, so this picks
            // strVideoPreviousPath when it is set and the save folder otherwise.
            if (String.IsNullOrEmpty(openVideoClipFileDlg.InitialDirectory) && String.IsNullOrEmpty(strVideoPreviousPath))
                openVideoClipFileDlg.InitialDirectory = strVideoSavePath;
            else
                openVideoClipFileDlg.InitialDirectory = strVideoPreviousPath;

            openVideoClipFileDlg.Filter = "Avi Files (*.avi; *.AVI)|*.avi; *.AVI|All Files (*.*)|*.*";
            openVideoClipFileDlg.Title = "Open Multimedia Files";
            openVideoClipFileDlg.Multiselect = false;
            if (openVideoClipFileDlg.ShowDialog() == true)
            {
                // The null sender makes StopBtn_Click clear PauseMode instead of sending mmAVIPt.
                StopBtn_Click(null, null);

                PlayerObj.strBrwVideoFile = openVideoClipFileDlg.FileName;

                if (Clock250MS == null)
                {
                    Clock250MS = new DispatcherTimer();
                    Clock250MS.Interval = TimeSpan.FromMilliseconds(250);
                    Clock250MS.Tick += new EventHandler(this._250msTimer_Tick);
                    Clock250MS.Start();
                }

                fCmd.code = MediaModule.timerCnt.mode.mOpenFile;
                fCmd.cmd = openVideoClipFileDlg.FileName + "\0,";
                OutputDebugString("BrwVideoFile => " + PlayerObj.strBrwVideoFile);
                ProcessTcLIB(fCmd);
            }
        }

        /// <summary>
        /// Ignored in backward mode, with a one-file list, or when bBackwardClick is 1. Otherwise,
        /// unless bReBoot requests shutdown, it unloads the player, disables navigation until a
        /// later open enables it again, and sends brwRew to the library.
        /// </summary>
        private void LFileBtn_Click(object sender, RoutedEventArgs e)
        {
            if ((Status & StatusMedia.BackwardMode) == StatusMedia.BackwardMode)
                return;

            if (PlayerObj.listVideoFiles != null)
                if ((PlayerObj.listVideoFiles.Count == 1) || (PlayerObj.bBackwardClick == 1))
                    return;

            if (bReBoot)
            {
                fCmd.code = (MediaModule.timerCnt.mode.mTcServiceDown);
                ProcessTcLIB(fCmd);
            }
            else
            {
                if ((Status & StatusMedia.PauseMode) == StatusMedia.PauseMode) Status ^= StatusMedia.PauseMode;

                mPlayer.Stop();
                mPlayer.Close();
                mPlayer.Source = null;
                mPlayer.Visibility = Visibility.Hidden;
                vtime.Foreground = new SolidColorBrush(Color.FromArgb(255, 238, 238, 239));
                vtime.Content = "00:00:00/00:00:00";
                LFileBtn.IsEnabled = false;
                NFileBtn.IsEnabled = false;

                StopBtn.IsEnabled = false;
                ForwardBtn.IsEnabled = false;
                playBtn.IsEnabled = false;
                BackwardBtn.IsEnabled = false;

                fCmd.code = MediaModule.timerCnt.mode.brwRew;
                ProcessTcLIB(fCmd);
            }
        }

        /// <summary>
        /// Swaps the 250 ms timer for MediaClock. It pauses, sets BackwardMode, drops playback to
        /// 1/fps speed and starts a per-frame timer whose ticks move Position back. Frame data
        /// comes from the AppData copy when one exists, otherwise from the recorded path.
        /// MediaClock and the mmAVIPt command are only started when LoAviManagerProc returns 0.
        /// </summary>
        private void BackwardBtn_Click(object sender, RoutedEventArgs e)
        {
            if (Clock250MS != null)
            {
                Clock250MS.Stop();
                // Removing a newly built delegate still detaches the handler, because delegates
                // compare equal by target and method.
                Clock250MS.Tick -= new EventHandler(this._250msTimer_Tick);
                Clock250MS = null;
            }
            mPlayer.Pause();
            Status |= StatusMedia.BackwardMode;
            // Frame data is read only while no fps is known, so later backward clicks reuse the
            // stored value.
            if (PlayerObj.VideoFps <= 0)
                LoAviManagerProc(File.Exists(strAppData + "\\AVI\\" + Path.GetFileName(PlayerObj.strBrwVideoFile)) ?
                                 strAppData + "\\AVI\\" + Path.GetFileName(PlayerObj.strBrwVideoFile) : PlayerObj.strBrwVideoFile);
            if (PlayerObj.VideoFps > 0)
                PlayerObj.fSpeedRatio = Convert.ToDouble((1.0 / PlayerObj.VideoFps).ToString("f3"));
            mPlayer.SpeedRatio = PlayerObj.fSpeedRatio;

            // Backward stepping starts from the current position, in milliseconds.
            nBackwardTotalSecs = mPlayer.Position.TotalMilliseconds;
            if (MediaClock == null)
            {
                if (File.Exists(strAppData + "\\AVI\\" + Path.GetFileName(PlayerObj.strBrwVideoFile)))
                {
                    if (LoAviManagerProc(strAppData + "\\AVI\\" + Path.GetFileName(PlayerObj.strBrwVideoFile)) >= 0)
                    {
                        fCmd.code = MediaModule.timerCnt.mode.mmAVIPt;
                        ProcessTcLIB(fCmd);
                        MediaClock = new DispatcherTimer();
                        // One frame period rounded to two decimals, e.g. 1000 / 30 = 33.33 ms.
                        // Since LoAviManagerProc truncates fps, a 29.97 fps clip uses 29, giving
                        // 34.48 ms.
                        MediaClock.Interval = TimeSpan.FromMilliseconds(Convert.ToDouble((1000.0 / PlayerObj.VideoFps).ToString("f2")));
                        MediaClock.Tick += new EventHandler(this._Media_Tick);
                        MediaClock.Start();
                    }
                }
                else
                {
                    if (LoAviManagerProc(PlayerObj.strBrwVideoFile) >= 0)
                    {
                        fCmd.code = MediaModule.timerCnt.mode.mmAVIPt;
                        ProcessTcLIB(fCmd);
                        MediaClock = new DispatcherTimer();
                        MediaClock.Interval = TimeSpan.FromMilliseconds(Convert.ToDouble((1000.0 / PlayerObj.VideoFps).ToString("f2")));
                        MediaClock.Tick += new EventHandler(this._Media_Tick);
                        MediaClock.Start();
                    }
                }
            }
            mPlayer.Play();
        }

        /// <summary>
        /// Toggle button. Unchecked pauses and sets PauseMode, which also halts both timer
        /// handlers. Checked clears PauseMode and plays.
        /// </summary>
        private void playBtn_Click(object sender, RoutedEventArgs e)
        {
            if (playBtn.IsChecked == false)
            {
                mPlayer.Pause();
                Status |= StatusMedia.PauseMode;
            }
            else
            {
                if ((Status & StatusMedia.PauseMode) == StatusMedia.PauseMode) Status ^= StatusMedia.PauseMode;
                mPlayer.Play();
            }
        }

        /// <summary>
        /// Each click steps the speed 1, 2, 3, 4 and back to 1, or resets it to 1 after a backward
        /// click. It then returns from backward stepping to the 250 ms timer.
        /// </summary>
        private void ForwardBtn_Click(object sender, RoutedEventArgs e)
        {
            if ((Status & StatusMedia.BackwardMode) == StatusMedia.BackwardMode)
                return;

            if (PlayerObj.bBackwardClick == 1)
            {
                PlayerObj.bBackwardClick = 0;
                PlayerObj.fSpeedRatio = 1.0f;
            }
            else
            {
                // The post-increment compares the old value: 4 becomes 5 and is then reset to 1, 2
                // simply becomes 3, and the stopped value 0 becomes 1.
                if (PlayerObj.fSpeedRatio++ == (double)4.0f) PlayerObj.fSpeedRatio = (double)1.0f;
            }
            mPlayer.SpeedRatio = PlayerObj.fSpeedRatio;
            if (String.Compare(Properties.Settings.Default.LanguageDict, "US") == 0)
                fwTB.Text = "Forward SpeedRatio x" + PlayerObj.fSpeedRatio.ToString();
            else
                fwTB.Text = PlayerObj.fSpeedRatio.ToString() + "倍速再生";

            if (MediaClock != null)
            {
                MediaClock.Stop();
                MediaClock.Tick -= new EventHandler(_Media_Tick);
                MediaClock = null;
            }

            if (Clock250MS == null)
            {
                Clock250MS = new DispatcherTimer();
                Clock250MS.Interval = TimeSpan.FromMilliseconds(250);
                Clock250MS.Tick += new EventHandler(_250msTimer_Tick);
                Clock250MS.Start();
            }
        }

        /// <summary>
        /// Same guards and unloading as LFileBtn_Click, but sends brwFow.
        /// </summary>
        private void NFileBtn_Click(object sender, RoutedEventArgs e)
        {
            if ((Status & StatusMedia.BackwardMode) == StatusMedia.BackwardMode)
                return;

            if (PlayerObj.listVideoFiles != null)
                if ((PlayerObj.listVideoFiles.Count == 1) || (PlayerObj.bBackwardClick == 1))
                    return;

            if (bReBoot)
            {
                fCmd.code = (MediaModule.timerCnt.mode.mTcServiceDown);
                ProcessTcLIB(fCmd);
            }
            else
            {
                if ((Status & StatusMedia.PauseMode) == StatusMedia.PauseMode) Status ^= StatusMedia.PauseMode;

                mPlayer.Stop();
                mPlayer.Close();
                mPlayer.Source = null;
                mPlayer.Visibility = Visibility.Hidden;
                vtime.Foreground = new SolidColorBrush(Color.FromArgb(255, 238, 238, 239));
                vtime.Content = "00:00:00/00:00:00";
                LFileBtn.IsEnabled = false;
                NFileBtn.IsEnabled = false;

                StopBtn.IsEnabled = false;
                ForwardBtn.IsEnabled = false;
                playBtn.IsEnabled = false;
                BackwardBtn.IsEnabled = false;

                fCmd.code = MediaModule.timerCnt.mode.brwFow;
                ProcessTcLIB(fCmd);
            }
        }

        /// <summary>
        /// A real click (non-null sender) sends mmAVIPt, while internal calls pass null and clear
        /// PauseMode instead. Both paths unload the media, reset the time display and slider,
        /// disable the controls, zero the speed, report slider 0 as touchEnd, leave backward mode
        /// and stop MediaClock. The 250 ms timer keeps running, but zero speed suppresses its
        /// display updates.
        /// </summary>
        private void StopBtn_Click(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                fCmd.code = MediaModule.timerCnt.mode.mmAVIPt;
                ProcessTcLIB(fCmd);
            }
            else
            {
                if ((Status & StatusMedia.PauseMode) == StatusMedia.PauseMode) Status ^= StatusMedia.PauseMode;
            }

            VideoMediaTB.Text = null;
            mPlayer.Stop();
            mPlayer.Close();
            mPlayer.Source = null;
            mPlayer.Visibility = Visibility.Hidden;

            vtime.Foreground = new SolidColorBrush(Color.FromArgb(255, 238, 238, 239));
            vtime.Content = "00:00:00/00:00:00";
            vSlider.IsEnabled = false;
            vSlider.Value = 0;

            speakerBtn.IsEnabled = false;
            speakerBtn.IsChecked = false;
            LFileBtn.IsEnabled = false;

            BackwardBtn.IsEnabled = false;
            playBtn.IsEnabled = false;
            playBtn.IsChecked = false;
            ForwardBtn.IsEnabled = false;

            NFileBtn.IsEnabled = false;
            StopBtn.IsEnabled = false;
            SnapBtn.IsEnabled = false;

            // Zero puts fSpeedRatio below the 0.5 that the 250 ms timer needs for its display
            // work, and makes the next Forward click start at 1.
            PlayerObj.fSpeedRatio = (double)0;
            fCmd.code = MediaModule.timerCnt.mode.touchEnd;
            fCmd.cmd = vSlider.Value.ToString();
            ProcessTcLIB(fCmd);

            if ((Status & StatusMedia.BackwardMode) == StatusMedia.BackwardMode) 
                Status ^= StatusMedia.BackwardMode;

            if (MediaClock != null)
            {
                MediaClock.Stop();
                MediaClock.Tick -= new EventHandler(this._Media_Tick);
                MediaClock = null;
            }
            // The element is left visible with no source after being closed.
            mPlayer.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Derives a timestamp from the video's file name, adds the current whole-second position,
        /// and sends the main window a snapshot command whose fields are separated by '}'.
        /// SnapShotMode is held for the duration, so WindowProc sends no position messages
        /// meanwhile.
        /// </summary>
        private void SnapBtn_Click(object sender, RoutedEventArgs e)
        {
            Status |= StatusMedia.SnapShotMode;
            // Removes ".avi" in any letter case.
            string tsFile = Regex.Replace(Path.GetFileName(PlayerObj.strBrwVideoFile), "\\.avi", "", RegexOptions.IgnoreCase);
            // Trims a trailing '_' plus four characters, or '_' plus eight unless the name is 17
            // long. For example, a 17-character yy-MM-dd_HH-mm-ss name gives 17 - 8 = 9 and is
            // kept by the length test, while the same name with "_0001" gives 22 - 17 = 5 and
            // loses that suffix.
            if (tsFile.Length - tsFile.LastIndexOf("_") == 5)
                tsFile = tsFile.Substring(0, tsFile.Length - 5);
            else if (tsFile.Length - tsFile.LastIndexOf("_") == 9 && tsFile.Length != 17)
                tsFile = tsFile.Substring(0, tsFile.Length - 9);

            // With no recognised layout, no snapshot is requested.
            string timeFmt = CbTimeFormat(tsFile);
            OutputDebugString("  << ts Format: " + timeFmt + " >>");

            if (!String.IsNullOrEmpty(timeFmt))
            {
                OutputDebugString("mPos totalseconds: " + ((int)(mPlayer.Position.TotalSeconds)).ToString() + " secs.");
                // Fractional seconds are dropped from the position.
                TimeSpan stamp = new TimeSpan(0, 0, 0, (int)mPlayer.Position.TotalSeconds);

                DateTime currentAVItime = DateTime.ParseExact(tsFile, timeFmt, CultureInfo.InvariantCulture);
                string strSrcJpg = strAppData + "\\__%02d.jpg";
                // The destination name is the file's timestamp plus the playback offset, written
                // back in the same layout.
                string strDstJpg = strVideoSavePath + "\\" + currentAVItime.AddSeconds(stamp.TotalSeconds).ToString(timeFmt) + ".jpg";
                OutputDebugString("strDstJpg: " + Path.GetFileName(strDstJpg));

                string strVid = String.Format(@"{0}\AVI\{1}", strAppData, Path.GetFileName(PlayerObj.strBrwVideoFile));

                if (!Directory.Exists(strVideoSavePath))
                    Directory.CreateDirectory(strVideoSavePath);

                // Refreshes fps and resolution just before they are sent.
                if (File.Exists(strAppData + "\\AVI\\" + Path.GetFileName(PlayerObj.strBrwVideoFile)))
                    LoAviManagerProc(strAppData + "\\AVI\\" + Path.GetFileName(PlayerObj.strBrwVideoFile));
                else
                    LoAviManagerProc(PlayerObj.strBrwVideoFile);

                // Fields, in order: source pattern, destination file, AppData copy path, recorded
                // path, fps, position minus 0.35 s, and resolution.
                Media2MainCopyData("StreeSnapShot}" + strSrcJpg + "}" + strDstJpg + "}" + strVid + "}" + PlayerObj.strBrwVideoFile + "}" +
                                   PlayerObj.VideoFps.ToString() + "}" + String.Format("{0}", stamp.TotalSeconds - 0.35) + "}" + PlayerObj.strResolution);

            }
            // The bit was set at the start of this method, so ^= clears it.
            Status ^= StatusMedia.SnapShotMode;
        }

        /// <summary>
        /// Seeks to the slider percentage of the duration in whole seconds, e.g. 25 on a 120 s clip
        /// gives 3000 / 100 = 30 s. With no known duration it seeks to 0.
        /// </summary>
        private void vSlider_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TimeSpan totalTS = (mPlayer.NaturalDuration.HasTimeSpan) ?
                                 mPlayer.NaturalDuration.TimeSpan :
                                 TimeSpan.FromMilliseconds(0);

            mPlayer.Position = new TimeSpan(0, 0, 0, (int)((vSlider.Value * totalTS.TotalSeconds)) / 100);
        }

        private void aSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        /// <summary>
        /// Makes the window a popup, hooks WindowProc and creates the password pool. A window wider
        /// than 60 starts the 250 ms timer, creates and wires the library, sizes the password
        /// dialog and announces itself to the main window. A narrower one asks the main window to
        /// delete it and exits.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Change the extended window style to not show a window in the taskbar, and message intercepted
            wndHelper = new WindowInteropHelper(this);
            uint wnd_style, ws_ex;
            ws_ex = GetWindowLong(wndHelper.Handle, GWL_EXSTYLE);
            ws_ex = ws_ex & ~WS_EX_APPWINDOW;
            SetWindowLong(wndHelper.Handle, GWL_EXSTYLE, ws_ex);

            wnd_style = GetWindowLong(wndHelper.Handle, GWL_STYLE);
            wnd_style = wnd_style | WS_POPUP;
            SetWindowLong(wndHelper.Handle, GWL_STYLE, wnd_style);

            HwndSource source = HwndSource.FromHwnd(wndHelper.Handle);
            source.AddHook(new HwndSourceHook(WindowProc));
            // Created here, before WindowProc can handle any command, because both run on the
            // window thread.
            PlayerObj.listPoolPassword = new List<string>();

            if (this.Width > 60)
            {
                if (Clock250MS == null)
                {
                    Clock250MS = new DispatcherTimer();
                    Clock250MS.Interval = TimeSpan.FromMilliseconds(250);
                    Clock250MS.Tick += new EventHandler(this._250msTimer_Tick);
                    Clock250MS.Start();
                }

                if (tcLIB == null)
                {
                    tcLIB = new MediaModule.timerCnt();
                    tcLIB.DataPushOut += new EventHandler(this.ReceivedMediaData);
                    // The handler is attached first, so any DataPushOut raised inside Initialize
                    // is also received.
                    tcLIB.Initialize(strAppData);
                }

                // Dialog parts are fixed fractions of the window, e.g. a 2780-wide window gives a
                // 1055-wide dialog.
                MsgBG.Width = MsgHead.Width = (int)(this.Width * 1055 / 2780);
                // The dialog height uses eight ninths of the window height, then 560/1560 of that,
                // truncated, e.g. a height of 900 gives 800 * 560 / 1560 = 287.
                MsgBG.Height = (double)(int)((this.Height * 8 / 9) * 560 / 1560);
                MsgHead.Height = 32;

                MsgLine.X1 = 4 * MsgBG.Width / 106;
                MsgLine.X2 = 100 * MsgBG.Width / 106;

                VideoPassBox.Width = MsgBG.Width / 3;
                VideoPassBox.Height = MsgBG.Height * 13 / 85;

                MsgPassConfirmBtn.Width = MsgBG.Width * 35 / 127;
                MsgPassConfirmBtn.Height = MsgBG.Height * 10 / 59;
                MsgPassConfirmBtn.Visibility = Visibility.Hidden;

                MsgPassCancelBtn.Width = MsgBG.Width * 35 / 127;
                MsgPassCancelBtn.Height = MsgBG.Height * 10 / 59;

                MsgPassRetryBtn.Width = MsgBG.Width * 35 / 127;
                MsgPassRetryBtn.Height = MsgBG.Height * 10 / 59;

                // Found by exact title. If no window matches, ptrMainWnd stays zero and no message
                // to the main window is sent.
                ptrMainWnd = FindWindow(null, "FenvaTor");
                Media2MainCopyData("Mp2MainHwnd,");
            }
            else
            {
                ptrMainWnd = FindWindow(null, "FenvaTor");
                Media2MainCopyData("Mp2MainDelete,");
                // Sleeps 100 ms after the blocking send, then ends the process without showing the
                // window.
                System.Threading.Thread.Sleep(100);
                Environment.Exit(0);
            }

        }

        /// <summary>
        /// Sends the typed password to the library as DecTask_Cmp and sets VideoVerify, so the next
        /// AesDecVerifyCcom report is shown as an error. It then hides the dialog and clears the
        /// box. Window_KeyUp also calls it on Return.
        /// </summary>
        private void MsgPassConfirmBtn_Click(object sender, RoutedEventArgs e)
        {
            fCmd.code = MediaModule.timerCnt.mode.DecTask_Cmp;
            fCmd.cmd = VideoPassBox.Password;
            ProcessTcLIB(fCmd);

            Status |= StatusMedia.VideoVerify;

            MsgBG.Visibility = Visibility.Hidden;
            MsgHead.Visibility = Visibility.Hidden;
            MsgLine.Visibility = Visibility.Hidden;
            MsgTxt.Visibility = Visibility.Hidden;

            VideoPassBox.Visibility = Visibility.Hidden;

            MsgPassConfirmBtn.Visibility = Visibility.Hidden;
            MsgPassCancelBtn.Visibility = Visibility.Hidden;
            MsgPassRetryBtn.Visibility = Visibility.Hidden;
            VideoPassBox.Password = "";
        }

        /// <summary>
        /// Hides the dialog without sending anything and clears VideoVerify, so a later report
        /// prompts afresh.
        /// </summary>
        private void MsgPassCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            MsgBG.Visibility = Visibility.Hidden;
            MsgHead.Visibility = Visibility.Hidden;
            MsgLine.Visibility = Visibility.Hidden;
            MsgTxt.Visibility = Visibility.Hidden;

            VideoPassBox.Visibility = Visibility.Hidden;
            VideoPassBox.Password = "";

            MsgPassConfirmBtn.Visibility = Visibility.Hidden;
            MsgPassCancelBtn.Visibility = Visibility.Hidden;
            MsgPassRetryBtn.Visibility = Visibility.Hidden;

            fPwdStatus = AviFileFormat.None;

            if ((Status & StatusMedia.VideoVerify) == StatusMedia.VideoVerify)
                Status ^= StatusMedia.VideoVerify;
        }

        /// <summary>
        /// Switches the dialog from the error text back to an empty prompt. VideoVerify stays set,
        /// so another wrong entry shows the error again.
        /// </summary>
        private void MsgPassRetryBtn_Click(object sender, RoutedEventArgs e)
        {
            MsgPassRetryBtn.Visibility = Visibility.Hidden;
            MsgTxt.Visibility = Visibility.Hidden;

            if (String.Compare(Properties.Settings.Default.LanguageDict, "US") == 0)
                MsgHead.Content = "Password for video playback";
            else
                MsgHead.Content = "ビデオ再生パスワード";

            MsgPassConfirmBtn.Visibility = Visibility.Visible;

            VideoPassBox.Visibility = Visibility.Visible;
            VideoPassBox.Password = "";
            VideoPassBox.Focus();
        }

        private void MediaScreen_Drop(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Return acts as the confirm button whenever the dialog background is visible.
        /// </summary>
        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (MsgBG.Visibility == Visibility.Visible)
                    MsgPassConfirmBtn_Click(null, null);
            }
        }
    }
}
