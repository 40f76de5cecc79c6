/*
 * Part of the main WPF window. It binds to a native viewer core in C2CViewer.dll and manages
 * video, list and image files under Talnono.strAppData. It finds the IPv4 gateway and MAC of an
 * active wireless adapter, opens a TCP client to that gateway, and reacts to address changes by
 * tearing down or re-arming that connection. It passes commands to helper windows through
 * WM_COPYDATA and to the AES and FTP library objects as marshalled structs. StreeObj (socket,
 * gateway IP, MAC, status flags) and the static StructSocket.S_MSG are shared by the network
 * methods. WinProcApp_Loaded must run first, because it creates wndHelper and starts the STNet
 * helper process.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Globalization;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Runtime.Serialization.Json;
using System.IO;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Diagnostics;
using System.Threading;
using System.Text.RegularExpressions;
using System.Text;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Runtime.CompilerServices;
using TalveNia;
using EvsaVan;
using StreeUserControl;

namespace FenvaTor {
    public partial class MainWindow : System.Windows.Window {
        /// <summary>
        /// Native core exports, bound by name on first call. The callback registrations marshal
        /// delegates as function pointers, so each delegate passed in must stay referenced for as
        /// long as the core may call it.
        /// </summary>
        [DllImport("C2CViewer.dll")]
        protected internal static extern void InitCoreFunc();
        [DllImport("C2CViewer.dll")]
        protected internal static extern void RmpIMG_CallBack([MarshalAs(UnmanagedType.FunctionPtr)] RmpCALLBACK cbFunc);
        [DllImport("C2CViewer.dll")]
        protected internal static extern void LivIMG_CallBack([MarshalAs(UnmanagedType.FunctionPtr)] LivCALLBACK cbFunc);
        [DllImport("C2CViewer.dll")]
        protected internal static extern void MSG_CallBack([MarshalAs(UnmanagedType.FunctionPtr)] MsgCALLBACK cbFunc);
        /// <summary>
        /// CharSet.Unicode makes string fields of C2CMSG marshal as UTF-16.
        /// </summary>
        [DllImport("C2CViewer.dll", CharSet = CharSet.Unicode)]
        protected internal static extern void SetMSGToCore(C2CMSG m);
        [DllImport("C2CViewer.dll")]
        protected internal static extern void FreeCoreFunc();
        [DllImport("user32.dll", SetLastError = false)]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Created in WinProcApp_Loaded; RunNetAdapter reads its Handle, so it must not run before
        /// the window has loaded.
        /// </summary>
        public static WindowInteropHelper wndHelper;
        private IntPtr ptrSchdHwnd = new IntPtr(0);
        protected internal AesTL aesLIB;
        protected internal timerCnt timeLIB;
        protected internal ftpTL ftpLIB;
        private string[] macArray = new string[14];
        /// <summary>
        /// Static registration data; hTerminalThread resets it to its default value.
        /// </summary>
        private static StructSocket._SRV_REG_DATA _srd = default(StructSocket._SRV_REG_DATA);
        private static StructSocket._SRV_WIFI_DATA _WiFiConfigData = default(StructSocket._SRV_WIFI_DATA);

        private static Talnono._LIVE_OBJ LiObj = default(Talnono._LIVE_OBJ);
        private static Talnono._COUNTER_OBJECT CntObj = default(Talnono._COUNTER_OBJECT);
        /// <summary>
        /// Holds the current socket (s), gateway IPv4 address, formatted adapter MAC and Status
        /// flags; RunNetAdapter and AddressChangedCallback both overwrite it.
        /// </summary>
        private Talnono._SOCKET_STREE_OBJECT StreeObj;
        private List<string> lstRemovefName = new List<string>();

        private void LogOut(string strOut) {
			string strLog = null;
			DateTime Dt = DateTime.Now;
			
			// Substring(2) drops the first two digits of the four-digit year, so the stamp reads
			// yy/MM/dd HH:mm:ss; "/" in a custom format is the current culture's date separator.
			strLog = "[" + Dt.ToString("yyyy/MM/dd HH:mm:ss").Substring(2) + "]\t" + strOut;
			// Neither branch appends a line break, so strOut must carry its own for entries to
			// land on separate lines.
			if (!File.Exists(strFenvaTorLog)) {
				File.CreateText(strFenvaTorLog).Close();
				File.WriteAllText(strFenvaTorLog, strLog);
			} else {
				File.AppendAllText(strFenvaTorLog, strLog);
			}
			
			// The debugger copy always ends in "\r\n", unlike the file copy.
			Debugger.Log(0, null, "####{FenvaTor LogOut} " + strLog + "\r\n");
		}
		
        /// <summary>
        /// This static method outputs given string to debugger console.
        /// </summary>
        /// <param name="str">String to output on debugger console.</param>
		protected internal static void OutputDebugString(string str) {
            // Debugger.Log only delivers the text when a debugger is attached and listening;
            // otherwise the call has no visible effect.
            Debugger.Log(0, null, "####[FenvaTor] " + str + "\r\n");
		}

		/// <summary>
		/// Delete video file expect given name.
		/// </summary>
        /// <param name="ExceptfName">Except file name without path and 'h264' and 'aac' suffix name.</param>
		/// <returns>0 : Success!, 1 : ExceptfName File exists!</returns>
        protected internal byte AllFileDelete(string ExceptfName, string Suffix) {
            // Stays 0 unless a protected .h264 file is found, in which case it becomes 1.
            byte res = 0;
            DirectoryInfo dirInfo = new DirectoryInfo(Talnono.strAppData);

            try {
                // Delete AVI file.
                foreach (FileInfo fileInf in dirInfo.GetFiles("*.avi", SearchOption.AllDirectories)) {
                    // The delete path is rebuilt from strAppData and the bare file name, so a
                    // match found in a subfolder by the recursive search acts on the same-named
                    // file at the top level, if there is one.
                    if (fileInf.Name.Length > 2) {
                        if (fileInf.Name.Contains(".avi")) {
                            try {
                                if (File.Exists(String.Format("{0}\\{1}", Talnono.strAppData, fileInf.Name))) {
                                    // Protection is a substring test on ExceptfName. With
                                    // ExceptfName "cam_01", the base name "cam_0" is contained in
                                    // it, so cam_0.avi is kept as well as cam_01.avi. Replace
                                    // strips every ".avi" in the name, not only the extension.
                                    if (!ExceptfName.Contains(fileInf.Name.Replace(".avi", ""))) File.Delete(String.Format("{0}\\{1}", Talnono.strAppData, fileInf.Name));
                                }
                            } catch (System.IO.IOException) {
                                OutputDebugString(Suffix + "  => " + fileInf.Name + " <=  File.Delete (IOException error!)  ");
                            } catch (Exception) {
                                OutputDebugString(Suffix + "  => " + fileInf.Name + " <=  File.Delete (Exception error!)  ");
                            }
                        }
                    }
                }

                // Delete H264 file.
                foreach (FileInfo fileInf in dirInfo.GetFiles("*.h264", SearchOption.AllDirectories)) {
                    if (fileInf.Name.Length > 2) {
                        if (fileInf.Name.Contains(".h264")) {
                            try {
                                if (File.Exists(String.Format("{0}\\{1}", Talnono.strAppData, fileInf.Name))) {
                                    // Same substring rule as for AVI; finding a protected .h264
                                    // sets the return value to 1, even though AVI files were
                                    // handled without affecting it.
                                    if (!ExceptfName.Contains(fileInf.Name.Replace(".h264", ""))) File.Delete(String.Format("{0}\\{1}", Talnono.strAppData, fileInf.Name));
                                    else if (ExceptfName.Contains(fileInf.Name.Replace(".h264", ""))) res = 1;
                                }
                            } catch (System.IO.IOException) {
                                OutputDebugString(Suffix + "  => " + fileInf.Name + " <=  File.Delete (IOException error!)  ");
                            } catch (Exception) {
                                OutputDebugString(Suffix + "  => " + fileInf.Name + " <=  File.Delete (Exception error!)  ");
                            }
                        }
                    }
                }

                // The exact, case-sensitive sentinel "None" widens the sweep to .lst (except
                // _sd_file.lst), .jpg and the AVI subfolder; any other value limits deletion to
                // .avi and .h264.
                if (String.Compare(ExceptfName, "None") == 0) {
                    // Delete LST file.
                    foreach (FileInfo fileInf in dirInfo.GetFiles("*.lst", SearchOption.AllDirectories)) {
                        if (fileInf.Name.Length > 2) {
                            try {
                                if (File.Exists(String.Format("{0}\\{1}", Talnono.strAppData, fileInf.Name))) {
                                    if (String.Compare(fileInf.Name, "_sd_file.lst") != 0) File.Delete(String.Format("{0}\\{1}", Talnono.strAppData, fileInf.Name));
                                }
                            } catch (System.IO.IOException) {
                                OutputDebugString(Suffix + "  => " + fileInf.Name + " <=  File.Delete (IOException error!)  ");
                            } catch (Exception) {
                                OutputDebugString(Suffix + "  => " + fileInf.Name + " <=  File.Delete (Exception error!)  ");
                            }
                        }
                    }

                    // Delete JPG file.
                    foreach (FileInfo fileInf in dirInfo.GetFiles("*.jpg", SearchOption.AllDirectories)) {
                        if (fileInf.Name.Length > 2) {
                            try {
                                if (File.Exists(String.Format("{0}\\{1}", Talnono.strAppData, fileInf.Name))) {
                                    File.Delete(String.Format("{0}\\{1}", Talnono.strAppData, fileInf.Name));
                                }
                            } catch (System.IO.IOException) {
                                OutputDebugString(Suffix + "  => " + fileInf.Name + " <=  File.Delete (IOException error!)  ");
                            } catch (Exception) {
                                OutputDebugString(Suffix + "  => " + fileInf.Name + " <=  File.Delete (Exception error!)  ");
                            }
                        }
                    }

                    // Delete AVI Temp file.
                    DirectoryInfo subdirInfo = new DirectoryInfo(Talnono.strAppData + "\\AVI");
                    foreach (FileInfo fileInf in subdirInfo.GetFiles("*.avi", SearchOption.AllDirectories)) {
                        if (fileInf.Name.Length > 2) {
                            try {
                                if (File.Exists(String.Format("{0}\\AVI\\{1}", Talnono.strAppData, fileInf.Name))) {
                                    File.Delete(String.Format("{0}\\AVI\\{1}", Talnono.strAppData, fileInf.Name));
                                }
                            } catch (System.IO.IOException) {
                                OutputDebugString(Suffix + "  => " + fileInf.Name + " <=  File.Delete (IOException error!)  ");
                            } catch (Exception) {
                                OutputDebugString(Suffix + "  => " + fileInf.Name + " <=  File.Delete (Exception error!)  ");
                            }   
                        }
                    }
                }
            } catch {
            }
            dirInfo = null;
            return res;
		}

		/// <summary>
		/// Delete video file of given name.
		/// </summary>
        /// <param name="fName">Delete file name without path and 'h264' and 'aac' suffix name.</param>
        protected internal void SingleFileDelete(string fName, string Suffix) {
            // Delete H264 file.
            try {
                // Each extension has its own try block, so a failure on the .h264 file does not
                // prevent the .avi delete; only top-level files in strAppData are touched.
                if (File.Exists(String.Format("{0}\\{1}.h264", Talnono.strAppData, fName))) File.Delete(String.Format("{0}\\{1}.h264", Talnono.strAppData, fName));
            } catch (System.IO.IOException) {
                OutputDebugString(Suffix + "  => " + fName + ".h264  <=  File.Delete (IOException error!)  ");
            } catch (Exception) {
                OutputDebugString(Suffix + "  => " + fName + ".h264  <=  File.Delete (Exception error!)  ");
            }

            // Delete AVI file.
            try {
                if (File.Exists(String.Format("{0}\\{1}.avi", Talnono.strAppData, fName))) File.Delete(String.Format("{0}\\{1}.avi", Talnono.strAppData, fName));
            } catch (System.IO.IOException) {
                OutputDebugString(Suffix + "  => " + fName + ".avi  <=  File.Delete (IOException error!)  ");
            } catch (Exception) {
                OutputDebugString(Suffix + "  => " + fName + ".avi  <=  File.Delete (Exception error!)  ");
            }
        }

        protected internal void hTerminalThread() {
            if (hCmdProc != null) {
                try {
                    try {
                        // Abort is requested on the worker thread; the finally block then waits
                        // 100 ms so it can unwind before the reference is dropped.
                        hCmdProc.Abort();
                    } catch (System.Threading.ThreadAbortException e) {
                        System.Console.WriteLine(e.ToString());
                        System.Threading.Thread.ResetAbort();
                    } catch (Exception e) {
                        System.Console.WriteLine(e.ToString());
                        System.Threading.Thread.ResetAbort();
                    }
                } finally { 
                    Thread.Sleep(100);
                }
                hCmdProc = null;
            }
            // Runs even when no worker thread exists, so the registration data is always reset on
            // exit.
            _srd = default(StructSocket._SRV_REG_DATA);
        }

        protected internal void RunNetAdapter() {
            NetworkInterface[] nets = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface rm in nets) {
                // An adapter qualifies only if it is Up and its name, description or type text
                // contains one of the wireless labels in either script; wired adapters are
                // ignored.
                if ((rm.Name.Contains("無線") || rm.NetworkInterfaceType.ToString().Contains("無線") || rm.Description.Contains("無線") || rm.Name.Contains("Wireless") || rm.Description.Contains("Wireless") || rm.NetworkInterfaceType.ToString().Contains("Wireless") || rm.NetworkInterfaceType.ToString().Contains("wireless")) && (rm.OperationalStatus == OperationalStatus.Up)) {
                    foreach (GatewayIPAddressInformation h in rm.GetIPProperties().GatewayAddresses) {
                        // A colon marks an IPv6 gateway, so only IPv4 gateways are used.
                        if (!h.Address.ToString().Contains(":")) {
                            StreeObj.strIPAddr = h.Address.ToString();
                            // Tells the STNet window the gateway before the TCP connect, as
                            // "DefaultGateWay;" followed by the address.
                            Main2NetCopyData("DefaultGateWay;" + StreeObj.strIPAddr);

                            StructSocket.S_MSG.cmd = (short)0;
                            // PING_5168 is OR-ed in, so other Status bits already set are kept.
                            StreeObj.Status |= (int)Talnono._SOCKET_STREE_OBJECT.STATUS.PING_5168;
                            sock.Tcp5168Client(h.Address.ToString(), StructSocket.SRV_PORT, wndHelper.Handle, out StreeObj.s);
                            // PhysicalAddress.ToString yields 12 hex digits without separators,
                            // e.g. "001A2B3C4D5E", which becomes "00:1A:2B:3C:4D:5E"; a shorter
                            // address would make Substring throw.
                            StreeObj.strNetworkMac = rm.GetPhysicalAddress().ToString().Substring(0, 2) + ":" + rm.GetPhysicalAddress().ToString().Substring(2, 2) + ":" + rm.GetPhysicalAddress().ToString().Substring(4, 2) + ":" + rm.GetPhysicalAddress().ToString().Substring(6, 2) + ":" + rm.GetPhysicalAddress().ToString().Substring(8, 2) + ":" + rm.GetPhysicalAddress().ToString().Substring(10, 2);
                            // Leaves only the gateway loop; later matching adapters are still
                            // examined and could connect again.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns default(DateTime) for null or empty input; otherwise it parses and then shifts
        /// by nMinute.
        /// </summary>
        private static DateTime StringToDateTime(string strTime, int nMinute) {
            if (string.IsNullOrEmpty(strTime)) return default(DateTime);

            // A 17-character stamp "yy-MM-dd_HH-mm-ss" gets "20" prefixed. A longer one with "_"
            // at index 17, such as "yy-MM-dd_HH-mm-ss_x", is cut to 17 characters first. Any other
            // shape goes to ParseExact as is and throws FormatException unless it already matches
            // the four-digit-year format.
            if (strTime.Length == 17) strTime = "20" + strTime;
            else if (strTime.Length > 17 && strTime.Substring(17, 1) == "_") strTime = "20" + strTime.Substring(0, 17);

            DateTime dt = DateTime.ParseExact(strTime, "yyyy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture);
            return dt.AddMinutes(nMinute);
        }

        /// <summary>
        /// Text-input filters: setting Handled to true rejects the typed text when it contains any
        /// character outside the allowed set. This one allows letters, digits, underscore, space
        /// and hyphen.
        /// </summary>
        private void CameraNameValidationTextBox(object sender, TextCompositionEventArgs e) {
            Regex regex = new Regex("[^a-zA-Z0-9_\\ \\-]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        private void PasswordValidationTextBox(object sender, TextCompositionEventArgs e) {
            // Allows only ASCII letters and digits.
            Regex regex = new Regex("[^a-zA-Z0-9]");
            e.Handled = regex.IsMatch(e.Text);
        }

        private void VideoFilePasswordValidationTextBox(object sender, TextCompositionEventArgs e) {
            // Allows digits only.
            Regex regex = new Regex("[^0-9]");
            e.Handled = regex.IsMatch(e.Text);
        }

        private void MacAddrValidationTextBox(object sender, TextCompositionEventArgs e) {
            // Allows hex digits and colons, matching the MAC format built in RunNetAdapter.
            Regex regex = new Regex("[^a-fA-F0-9:]");
            e.Handled = regex.IsMatch(e.Text);
        }

        protected internal static T ConvertToStruct<T>(string val) {
            // T's fields are read straight over the string's UTF-16 characters in the BSTR buffer.
            // PtrToStructure copies them into the result before the BSTR is freed, so the returned
            // value does not depend on that memory.
            IntPtr ptr = Marshal.StringToBSTR(val);
            T res = (T)Marshal.PtrToStructure(ptr, typeof(T));
            Marshal.FreeBSTR(ptr);
            return res;
        }

        /// <summary>
        /// Rescans adapters like RunNetAdapter but does not connect and does not break, so the last
        /// matching IPv4 gateway wins. It then either tears down the live connection, when no
        /// wireless gateway remains while bLive is set, or re-arms it when a gateway appears and
        /// none is recorded.
        /// </summary>
        protected internal void AddressChangedCallback(object sender, EventArgs e) {
            string newstrIPAddr = null;
            string newstrMac = null;
            NetworkInterface[] nets = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface rm in nets) {
                if ((rm.Name.Contains("無線") || rm.NetworkInterfaceType.ToString().Contains("無線") || rm.Description.Contains("無線") || rm.Name.Contains("Wireless") || rm.Description.Contains("Wireless") || rm.NetworkInterfaceType.ToString().Contains("Wireless") || rm.NetworkInterfaceType.ToString().Contains("wireless")) && (rm.OperationalStatus == OperationalStatus.Up)) {
                    foreach (GatewayIPAddressInformation h in rm.GetIPProperties().GatewayAddresses) {
                        if (!h.Address.ToString().Contains(":")) {
                            StreeObj.strIPAddr = h.Address.ToString();
                            newstrIPAddr = StreeObj.strIPAddr;
                            newstrMac = rm.GetPhysicalAddress().ToString().Substring(0, 2) + ":" + rm.GetPhysicalAddress().ToString().Substring(2, 2) + ":" + rm.GetPhysicalAddress().ToString().Substring(4, 2) + ":" + rm.GetPhysicalAddress().ToString().Substring(6, 2) + ":" + rm.GetPhysicalAddress().ToString().Substring(8, 2) + ":" + rm.GetPhysicalAddress().ToString().Substring(10, 2);
                            StreeObj.strNetworkMac = newstrMac;
                        }
                    }
                }
            }

            if (string.IsNullOrEmpty(newstrMac) && bLive) {
                // Controls belong to the window's thread, so UI state is read and changed through
                // the Dispatcher; BeginInvoke queues the work without waiting.
                Dispatcher.BeginInvoke(new Action(() => {
                    if (TabCtrl.SelectedIndex != 2) bLive = false;
                }));

                // During a USB firmware update, losing the network ends the upgrade: the prompt is
                // shown and the AES library gets the upgrade-end command with the current SSID
                // text.
                if ((syObj.State & (uint)EN_SYS_STATUS.en_SYS_USB_UPDATE_IS_START) == (uint)EN_SYS_STATUS.en_SYS_USB_UPDATE_IS_START) {
                    OutputDebugString("         1.[AddressChangedCallback2] : Disable network card ");
                    FwUpgradePromptMSG.ShowWiFwEnd();
                    Dispatcher.BeginInvoke(new Action(() => {
                        ProcessAesLIB(AesTL.StatusAES.CTL_UPGRADE_FW_END_SYS_LIVE, SSIDText.Text);
                    }));
                    siObj.m.cmd = "1";
                } else {
                    siObj.m.cmd = "0";
                    OutputDebugString("         2.[AddressChangedCallback2] : Disable network card ");
                    if (falObj.State == (uint)EN_FAL_STATUS.en_FNotAllow_Live) {
                        // Invoke blocks until the live stream is stopped and the tabs are
                        // disabled, so this happens before the core is notified below.
                        Dispatcher.Invoke(new Action(() => {
                            ProcessAesLIB(AesTL.StatusAES.STOP_LIVE, SSIDText.Text);
                            WiTab.IsEnabled = false;
                            SysTab.IsEnabled = false;
                            LocTab.IsEnabled = false;
                        }));
                    }
                }
                siObj.m.code = (uint)EN_MSG_CMD.en_MSG_DISABLE_NET_CARD;
                siObj.m.cmd = "\0";
                // Notifies the native core that the network card was disabled.
                SetMSGToCore(siObj.m);

                // The socket is reset and cleared so a later reconnect starts with a new one.
                if (StreeObj.s != null) sock.ManualResetFunc(StreeObj.s);
                StreeObj.s = null;

                Dispatcher.BeginInvoke(new Action(() => {
                    // Unless an update is running or tab 2 is selected, the window returns to the
                    // live tab and resets the hourly counter and tab height.
                    if ((syObj.State & (uint)EN_SYS_STATUS.en_SYS_USB_UPDATE_IS_START) != (uint)EN_SYS_STATUS.en_SYS_USB_UPDATE_IS_START && TabCtrl.SelectedIndex != 2) {
                        LiveTab.IsSelected = true;
                        nTabSelectIdx = 0;
                        CntObj.set01hCnt = 0;
                        TabCtrl.Height = Height;
                    }
                     
                    if (TabCtrl.SelectedIndex != 2) WiTab.IsEnabled = false;
                    RPTab.IsEnabled = false;
                }));

                // The check-then-XOR only ever clears EnableNetCard; it cannot set it.
                if ((RmStatusType & StatusType.EnableNetCard) == StatusType.EnableNetCard) RmStatusType ^= StatusType.EnableNetCard;
            } else {
                // Re-arms only when the socket layer has no gateway IP and EnableNetCard is not
                // already set, so repeated address-change events do not stack resets.
                if (String.IsNullOrEmpty(sock.strGatwayIP) && !((RmStatusType & StatusType.EnableNetCard) == StatusType.EnableNetCard)) {
                    OutputDebugString("        1.[AddressChangedCallback] : Enable network card ");
                    if (StreeObj.s != null) sock.ManualResetFunc(StreeObj.s);
                    StreeObj.s = null;
                    if (!((syObj.State & (uint)EN_SYS_STATUS.en_SYS_USB_UPDATE_IS_START) == (uint)EN_SYS_STATUS.en_SYS_USB_UPDATE_IS_START)) {
                        OutputDebugString("        2.[AddressChangedCallback] : Enable network card ");
                        // Outside a USB update, netChgCnt is set to 1 and EnableNetCard is set;
                        // both are left for other code to act on.
                        CntObj.netChgCnt = 1;
                        RmStatusType |= StatusType.EnableNetCard;
                    }
                }
            }
        }

        protected internal void ST2MediaProcess(string cmd) {
            // Only positive handle values are treated as a live media window; otherwise the
            // command is dropped silently.
            if ((int)ptrMediaHwnd > 0) {
                PrilaVia.COPYDATASTRUCT copyData;
                byte[] pBytes = Encoding.Unicode.GetBytes(cmd);

                copyData = new PrilaVia.COPYDATASTRUCT();
                copyData.dwData = IntPtr.Zero;
                // Byte count plus 2 for the UTF-16 terminator, e.g. "play" gives 8 + 2 = 10.
                // SendMessage returns only after the receiver handles WM_COPYDATA, so freeing the
                // buffer afterwards is in order.
                copyData.cbData = pBytes.Length + 2;
                copyData.lpData = Marshal.StringToCoTaskMemUni(Encoding.Unicode.GetString(pBytes));
                NativeMethods.SendMessage(ptrMediaHwnd, NativeMethods.WM_COPYDATA, (UIntPtr)0, ref copyData);
                Marshal.FreeCoTaskMem(copyData.lpData);
            }
        }

        protected internal void RunSTNetProcess() {
            // Any running STNet instances are killed first, so exactly one fresh copy is started
            // from the application's folder.
            Process[] localByName = Process.GetProcessesByName("STNet");
            if (localByName.Length > 0) {
                foreach (Process proc in localByName) proc.Kill();
            }

            // Disposing the Process object releases only the handle; the started STNet keeps
            // running.
            using (Process stNet = new Process()) {
                stNet.StartInfo.CreateNoWindow = true;
                stNet.StartInfo.FileName = System.IO.Path.GetDirectoryName(fullAppPath) + "\\STNet.exe";
                stNet.StartInfo.Arguments = "";
                stNet.StartInfo.UseShellExecute = false;
                stNet.Start();
            }
        }

        protected internal void ProcessAesLIB(AesTL.StatusAES s, string strCmd) {
            AesTL.AES_CMD_INFO aes;
            aes.code = s;
            aes.strWord = strCmd;
            // The struct is copied to unmanaged memory that is freed right after Command returns,
            // so the library must not keep the pointer. Exceptions are swallowed, and every call
            // ends with a full forced garbage collection.
            IntPtr aes_p = Marshal.AllocHGlobal(Marshal.SizeOf(aes));
            try {
                Marshal.StructureToPtr(aes, aes_p, false);
                aesLIB.Command(aes_p);
            } catch {
            } finally {
                Marshal.FreeHGlobal(aes_p);
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

		protected internal void ProcessFtpLIB(ftpTL.FTP_CMD_INFO ftp) {
			// Same marshal, call, free and collect sequence as ProcessAesLIB, applied to the FTP
			// library.
			IntPtr ftp_p = Marshal.AllocHGlobal(Marshal.SizeOf(ftp));
            try {
                Marshal.StructureToPtr(ftp, ftp_p, false);
                ftpLIB.Command(ftp_p);
            } catch {
            } finally {
                Marshal.FreeHGlobal(ftp_p);
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
		}

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e) {
            base.OnMouseLeftButtonDown(e);
            // Lets the window be dragged by a left press anywhere on it that does not handle the
            // click itself.
            if (e.LeftButton == MouseButtonState.Pressed) DragMove();
        }

        protected override void OnMouseMove(MouseEventArgs e) {
            var pos = e.GetPosition(this);

            if (TabCtrl.SelectedIndex == 1 && rpPlayPause.IsEnabled == true) {
                // The hotspot is proportional to the window size: x between 86/204 and 118/204 of
                // Width, y between 271/383 and 289/383 of Height. At 204x383 that is x 86 to 118
                // and y 271 to 289, with exclusive bounds. The stop and play/pause buttons show
                // only inside it, on tab 1 with play/pause enabled.
                if (pos.X > Width * (86.0 / 204.0) && pos.X < Width * (118.0 / 204.0) && pos.Y > Height * (271.0 / 383.0) && pos.Y < Height * (289.0 / 383.0)) {
                    rpStopBtn.Visibility = Visibility.Visible;
                    rpPlayPause.Visibility = Visibility.Visible;
                } else {
                    rpStopBtn.Visibility = Visibility.Hidden;
                    rpPlayPause.Visibility = Visibility.Hidden;
                }
            } else {
                rpStopBtn.Visibility = Visibility.Hidden;
                rpPlayPause.Visibility = Visibility.Hidden;
            }
            base.OnMouseMove(e);
        }

        private void SocketSendGetInfo(short cmd) {
            StructSocket.S_MSG.cmdType = (int)StructSocket.EMSG_CMD_TYPE.USER_DOWN_LOAD_CMD;
            StructSocket.S_MSG.cmd = cmd;

            // The buffer is the full marshalled size of S_MSG, but only its first 6 bytes are
            // copied into data. The rest stays zero, and the whole array is sent over StreeObj.s.
            short length = (short)Marshal.SizeOf(StructSocket.S_MSG);
            byte[] data = new byte[length];

            IntPtr buff = Marshal.AllocHGlobal(length);
            try {
                Marshal.StructureToPtr(StructSocket.S_MSG, buff, false);
                Marshal.Copy(buff, data, 0, 6);
                sock.Send(StreeObj.s, data);
            } catch {
            } finally {
                Marshal.FreeHGlobal(buff);
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
    	}
        #region --SendMessage--
        protected internal static void Main2NetCopyData(string cmd) {
            if ((int)ptrNetHwnd > 0) {
                PrilaVia.COPYDATASTRUCT copyData;
                copyData = new PrilaVia.COPYDATASTRUCT();
                copyData.dwData = IntPtr.Zero;
                // Includes the null terminator: a 16-character command gives (16 + 1) * 2 = 34
                // bytes.
                copyData.cbData = (cmd.Length + 1) * 2;
                copyData.lpData = Marshal.StringToCoTaskMemUni(cmd);
                NativeMethods.SendMessage(ptrNetHwnd, NativeMethods.WM_COPYDATA, (UIntPtr)0, ref copyData);
                Marshal.FreeCoTaskMem(copyData.lpData);
            } else {
                OutputDebugString("[ Main2NetCopyData ] => ptrNetHwnd is null !");
                // Without a valid STNet window handle, the command is lost and every STNet process
                // is killed.
                Talnono.KillProcess("STNet");
            }
        }
        #endregion SendMessage

        protected internal void WinProcApp_Loaded(object sender, RoutedEventArgs e) {
            // Must be created before anything reads wndHelper.Handle, including the socket connect
            // in RunNetAdapter.
            wndHelper = new WindowInteropHelper(this);
            uint intExdStyle = NativeMethods.GetWindowLong(wndHelper.Handle, NativeMethods.GWL_EXSTYLE);
            // The name lookup includes this process, so the window brought forward is whichever
            // FenvaTor instance the system lists first.
            Process[] localByName = Process.GetProcessesByName("FenvaTor");
            if (localByName.Length > 0) {
                SetForegroundWindow(localByName[0].MainWindowHandle);
            }
            // Removing WS_EX_APPWINDOW stops the window from being forced onto the taskbar, and
            // WS_POPUP is added to the normal style in the next step.
            intExdStyle &= ~(NativeMethods.WS_EX_APPWINDOW | NativeMethods.WS_EX_WINDOWEDGE);
            NativeMethods.SetWindowLong(wndHelper.Handle, NativeMethods.GWL_EXSTYLE, intExdStyle);
            intExdStyle = NativeMethods.GetWindowLong(wndHelper.Handle, NativeMethods.GWL_STYLE);
            intExdStyle |= NativeMethods.WS_POPUP;
            NativeMethods.SetWindowLong(wndHelper.Handle, NativeMethods.GWL_STYLE, intExdStyle);
            var source = HwndSource.FromHwnd(wndHelper.Handle);
            // Hooks WindowProc into the window's native message loop so it receives raw Win32
            // messages.
            source.AddHook(WindowProc);
            RmpbObj.MainHandle = wndHelper.Handle;
            RmpbObj.Language = Properties.Settings.Default.LanguageDict;
            Rm1Ctrl.ShowDialog(RmpbObj);
            // STNet is started last, after the style changes and the dialog call above.
            RunSTNetProcess();
        }
    }
}
