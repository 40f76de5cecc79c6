/*
 * Receives native window messages, parses replies and status strings from a socket layer and
 * notifications from a schedule window, and updates shared state and UI from them. WindowProc
 * dispatches custom messages to ParserSockData, ParserSockCmd or ParserMsgData, then frees the
 * unmanaged buffer passed in wParam. ParserSockData reads data replies according to the command
 * last recorded in StructSocket.S_MSG.cmd, fills structs and controls, and chains follow-up
 * requests. ParserSockCmd reacts to connection outcomes, then runs at most one pending action
 * chosen from bits in FenveniaObj.Status and RmStatusType, or evaluates the reply to a set
 * command. The socket handle FenveniaObj.s, these bitfields and S_MSG.cmd are shared by all paths.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Text;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Markup;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using System.Linq;
using System.Timers;



namespace FenvaTor
{
	public partial class MainWindow : Window, IComponentConnector, IStyleConnector
	{
		#region ParserSockData
		#region ParserSockData_Function
		/// <summary>
		/// wParam points to k characters of reply text and lParam holds k; WindowProc frees the
		/// buffer afterwards, so nothing here may keep the pointer. Replies of six characters or
		/// fewer are ignored. The case is chosen by StructSocket.S_MSG.cmd, the command last sent,
		/// not by any field in the reply itself.
		/// </summary>
		protected internal void ParserSockData(IntPtr wParam, IntPtr lParam)
		{
			int k = lParam.ToInt32();
			string strRcvdData = Marshal.PtrToStringAuto(wParam, k);

			if (strRcvdData.Length > 6)
			{
				// Only the first header character is used, as a 0/1 flag by the SSID and MAC
				// cases.
				char[] cDataHead = strRcvdData.Substring(0, 2).ToCharArray();

				switch (StructSocket.S_MSG.cmd)
				{
					case StructSocket.SKCMD_GET_REG_INFO:
						// Testing before the XOR makes it clear bit 4 instead of toggling it; the
						// same test-then-XOR pattern is used for every flag cleared in this file.
						if ((FenveniaObj.Status & 4) == 4) FenveniaObj.Status ^= 4;
						CntObj.GetRegINFOCnt = 0;				
						StructSocket.S_MSG.cmd = 0x00;

						// Replies outside 126 to 135 characters leave _srd unchanged, although the
						// counter and pending command above are already reset.
						if (strRcvdData.Length >= 126 && strRcvdData.Length <= 135)
						{
							_srd = ConvertToStruct<StructSocket._SRV_REG_DATA>(strRcvdData);

							// Because an empty uid is replaced with a default here, the
							// first-session branch below depends only on bLive.
							if (string.IsNullOrEmpty(_srd.uid)) { LogOut("UID is null ~\r\n"); _srd.uid = "20000020"; }
							if (string.IsNullOrEmpty(_srd.ssid)) LogOut("SSID is null ~\r\n");
							if (string.IsNullOrEmpty(_srd.siteInfo.ip)) LogOut("siteInfo ip is null ~\r\n");
							OutputDebugString("        SKCMD_GET_REG_INFO => uid: " + _srd.uid + ", ip: " + _srd.siteInfo.ip + "(len: " + strRcvdData.Length + ")");
							if (!string.IsNullOrEmpty(_srd.siteInfo.ip)) Main2NetCopyData("fedMainBoardIP;" + _srd.siteInfo.ip);
							
							if ((RmpbObj.State & 0x800u) == 0x800u) RmpbObj.State ^= 0x800u;

							// The first accepted reply while bLive is false starts the session: it
							// sets password-related state bits, requests WiFi info, initializes
							// ftpLIB and notifies the core. The socket stays open on this branch;
							// later replies go to the else branch, which closes it.
							if (!string.IsNullOrEmpty(_srd.uid) && !bLive)
							{
								bLive = true;
								if (FenvaTor.Properties.Settings.Default.NoPwdNeeded)
								{
									if ((RmpbObj.State & 0x100u) == 0x100u) RmpbObj.State ^= 0x100u;
								}
								else RmpbObj.State |= 0x80u;
								
								SocketSendGetInfo(StructSocket.SKCMD_GET_WIFI_INFO);
								// A missing sd_file.lst in the app data folder sets a state bit
								// and disables the system and location tabs.
								if(!File.Exists(Talnono.strAppData + @"\sd_file.lst")) { RmpbObj.State |= 0x4000000u; SysTab.IsEnabled = false; LocTab.IsEnabled = false; }
								ftpLIB.Initialize(Talnono.strAppData);
								
								siObj.m.code = C2CMSG.MSG_C2C_MSM;
								SetMSGToCore(siObj.m);
							}
							else
							{
								if (StructVendor.G1.cmd5.Year < 2000)
								{
									siObj.m.code = 0x80000008;
									siObj.m.cmd = "\0";
									SetMSGToCore(siObj.m);
								}
								if (FenveniaObj.s != null) { sock.ManualResetFunc(FenveniaObj.s); FenveniaObj.s = null; }
							}
						}
						break;
					case StructSocket.SKCMD_GET_WIFI_INFO:
						// Only 14 to 16 character replies are decoded. The characters are
						// ASCII-encoded, copied into unmanaged memory sized to _SRV_WIFI_DATA and
						// marshaled back as that struct.
						if (strRcvdData.Length >= 14 && strRcvdData.Length <= 16)
						{
							IntPtr structPtr = Marshal.AllocHGlobal(Marshal.SizeOf(_WiFiConfigData));
							Marshal.Copy(Encoding.ASCII.GetBytes(strRcvdData), 0, structPtr, Marshal.SizeOf(_WiFiConfigData));
							_WiFiConfigData = (StructSocket._SRV_WIFI_DATA)Marshal.PtrToStructure(structPtr, typeof(StructSocket._SRV_WIFI_DATA));
							OutputDebugString("        SKCMD_GET_WIFI_INFO => wifi-version: " + Encoding.Default.GetString(_WiFiConfigData.version) + ", len: " + strRcvdData.Length);
							Marshal.FreeHGlobal(structPtr);
						}
						// Runs whether or not the length check passed, so the flag is cleared and
						// the socket closed after any WiFi-info reply.
						if ((syObj.State & 0x40u) == 0x40u) syObj.State ^= 0x40u;
						if (FenveniaObj.s != null) { sock.ManualResetFunc(FenveniaObj.s); FenveniaObj.s = null; }
						break;
					case StructSocket.SKCMD_GET_SSID_INFO:
						StructSocket.S_MSG.cmd = 0x00;
						// The first character is the hidden flag (1 hidden, 0 visible). The text
						// after the two header characters is split on newlines and NULs. Example:
						// a 40-character reply starting with char 1, one more header char, then
						// "HomeNet\n" and NUL padding checks the box and shows "HomeNet".
						if (cDataHead[0] == 0x01 || cDataHead[0] == 0x00)
						{
							string[] stringSeparators = new string[] { "\n", "\0" };
							string[] ssidData = strRcvdData.Substring(2).Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);

							if (strRcvdData.Length > 30 && strRcvdData.Length <= 64)
							{
								if (cDataHead[0] == 0x01) SSIDHiddenBox.IsChecked = true;
								else if (cDataHead[0] == 0x00) SSIDHiddenBox.IsChecked = false;								
								if (ssidData.Length == 0) SSIDText.Text = "";
								else if (ssidData[0].Length <= 32) SSIDText.Text = ssidData[0];
								OutputDebugString("        SKCMD_GET_SSID_INFO => _SRV_SSID_DATA ssid: " + (ssidData.Length > 0 ? ssidData[0] : "") + ", strCmd: " + strRcvdData.Substring(2) + "(len: " + strRcvdData.Length + ")");
								if (FenveniaObj.s != null) { sock.ManualResetFunc(FenveniaObj.s); FenveniaObj.s = null; }
							}
						}
						break;
					case StructSocket.SKCMD_GET_MAC_INFO:
						StructSocket.S_MSG.cmd = 0x00;
						CntObj.GetMacINFOCnt = 0;
						// The first character (0 or 1) is used directly as the PolicyCB index.
						if (cDataHead[0] == 0x01 || cDataHead[0] == 0x00)
						{
							PolicyCB.SelectedIndex = cDataHead[0];
							string[] stringSeparators = new string[] { ";", "\n" };
							// NULs and apostrophes are stripped before splitting on ';' and
							// newlines.
							strRcvdData = strRcvdData.Replace("\0", "").Replace("'", "");

							int idxMac = strRcvdData.IndexOf(":");
							// Starting two characters before the first colon drops leading header
							// text while keeping the first octet of the first address.
							if (idxMac >= 0) macArray = strRcvdData.Substring(idxMac - 2).Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);
							else macArray = strRcvdData.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);

							MacListView.Items.Clear();
							MacListView.Items.Refresh();
							// Only 17-character entries, the length of a colon-separated six-octet
							// address, are listed. macArray is reused by ParserSockCmd when
							// building the WiFi configuration packet.
							foreach (string item in macArray) { if (item.Length == 17) MacListView.Items.Add(new MacItem() { MacAddr = item }); }
						}
						// The SSID request is sent after every MAC reply, so the MAC list and then
						// the SSID view are filled in that order.
						SocketSendGetInfo(StructSocket.SKCMD_GET_SSID_INFO);

						OutputDebugString("        SKCMD_GET_MAC_INFO => _SRV_MAC_DATA policy: " + PolicyCB.SelectedIndex + "(len: " + strRcvdData.Length + ")");
						break;
				}
			}
		}
		#endregion
		#endregion

		#region ParserSockCmd
		#region ParserSockCmd_Function
		//####################################################################
		protected internal void ParserSockCmd(IntPtr wParam, IntPtr lParam)
		{
			// strCmd is a status or reply text from the socket layer. "FenveniaConnectCBFail"
			// closes the socket. ",FAL" closes it too, and if a registration request (bit 4) or
			// WiTagClick is pending and a site IP is known, it reconnects and returns so the
			// pending action runs on the next status message. Otherwise Status is cleared to 0.
			int k = lParam.ToInt32();
			string strCmd = Marshal.PtrToStringAuto(wParam, k);			

			if (!string.IsNullOrEmpty(strCmd))
			{
				if (strCmd.Contains("FenveniaConnectCBFail"))
				{
					if (FenveniaObj.s != null) { sock.ManualResetFunc(FenveniaObj.s); FenveniaObj.s = null; }
				}
				if (strCmd.Contains(",FAL"))
				{
					if (FenveniaObj.s != null) { sock.ManualResetFunc(FenveniaObj.s); FenveniaObj.s = null; }
					OutputDebugString("Fenvenia-Status : " + FenveniaObj.Status);
					if ((FenveniaObj.Status & 4) == 4 && !string.IsNullOrEmpty(_srd.siteInfo.ip))
					{
						sock.Tcp5168Client(FenveniaObj.strIPAddr, StructSocket.SRV_PORT, wndHelper.Handle, out FenveniaObj.s); return;
					}
					else if ((RmStatusType & StatusType.WiTagClick) == StatusType.WiTagClick && !string.IsNullOrEmpty(_srd.siteInfo.ip))
					{
						sock.Tcp5168Client(FenveniaObj.strIPAddr, StructSocket.SRV_PORT, wndHelper.Handle, out FenveniaObj.s); return;
					}
					else
					{
						FenveniaObj.Status = 0;
					}
				}
			}

			// At most one branch runs, in priority order: send WiFi config (bit 16), firmware
			// update (64), enable TFTP (32), registration info (4), WiFi info (1), MAC info
			// (WiTagClick), then replies to set commands by S_MSG.cmd. Only the bit 1 branch also
			// runs on a connect-fail message.
			if ((FenveniaObj.Status & 16) == 16 && !strCmd.Contains("FenveniaConnectCBFail"))
			{
				FenveniaObj.Status ^= 16;				
				string strMac = null;
				
                StructSocket.S_MSG.cmd = StructSocket.SKCMD_SET_WIFICONF;
				// The packet is the 6-byte socket header followed by the _SRV_WIFICONF_DATA
				// payload.
				int structLen = (short)Marshal.SizeOf(new StructSocket._SRV_WIFICONF_DATA()) + 6;

				IntPtr structPtr = Marshal.AllocHGlobal(structLen);
				Marshal.StructureToPtr(StructSocket.S_MSG, structPtr, true);

				byte[] structByte = new Byte[structLen];
				// Only the first 6 marshaled bytes of S_MSG are used, with cmd already set to
				// SKCMD_SET_WIFICONF above.
				Marshal.Copy(structPtr, structByte, 0, 6);
				Marshal.FreeHGlobal(structPtr);

				// Payload layout: byte 6 hidden flag, byte 8 policy index, bytes 10 to 42 SSID (at
				// most 33 bytes), bytes 43 onward password, bytes 107 onward MAC list.
				structByte[6] = Convert.ToByte(SSIDHiddenBox.IsChecked);
				structByte[7] = (byte)0x00;

				structByte[8] = Convert.ToByte(PolicyCB.SelectedIndex);
				structByte[9] = (byte)0x00;

				// Each space in the SSID is sent as "' '".
				string strStrSSIDText = SSIDText.Text.Replace(" ", "' '");
				Array.Copy(Encoding.ASCII.GetBytes(strStrSSIDText), 0, structByte, 10, Math.Min(Encoding.ASCII.GetBytes(strStrSSIDText).Length, 43 - 10));

				Array.Copy(Encoding.ASCII.GetBytes(SSIDPWDText1.Password.ToString()), 0, structByte, 43, Encoding.ASCII.GetBytes(SSIDPWDText1.Password.ToString()).Length);
				MacAdd_Click(null, null);
				if (macArray != null && macArray.Length > 0)
				{ strMac = StringArrConvertToString(macArray); strMac = strMac.Remove(strMac.LastIndexOf("';'"), 3); }
				else { strMac = "''"; }
				byte[] macBytes = Encoding.ASCII.GetBytes(strMac);
				// The MAC text is cut to the bytes remaining after offset 107, so a long list is
				// truncated rather than overrunning the packet.
				Array.Copy(macBytes, 0, structByte, 107, Math.Min(macBytes.Length, Math.Max(0, structByte.Length - 107)));

				OutputDebugString("1.    " + strMac);
				sock.Send(FenveniaObj.s, structByte);
				
				ProcessAesLIB(TalveNia.AesTL.StatusAES.WIFI_SSID_TAG, SSIDText.Text);

				// These tabs stay disabled while the configuration request is in flight.
				LiveTab.IsEnabled = false;
				RPTab.IsEnabled = false;
				
				SysTab.IsEnabled = false;
				LocTab.IsEnabled = false;
			}
			else if ((FenveniaObj.Status & 64) == 64 && !strCmd.Contains("FenveniaConnectCBFail"))
			{				
				SocketSendUpgradeWiFi(StructSocket.SKCMD_SET_UPDATE_FW);
				FenveniaObj.Status ^= 64;
			}
			else if ((FenveniaObj.Status & 32) == 32 && !strCmd.Contains("FenveniaConnectCBFail"))
			{
				SocketSendUpgradeWiFi(StructSocket.SKCMD_SET_ENABLE_TFTP);
				FenveniaObj.Status ^= 32;
			}
			else if ((FenveniaObj.Status & 4) == 4 && !strCmd.Contains("FenveniaConnectCBFail"))
			{
				FenveniaObj.Status ^= 4;
				// Convert.ToInt32(true) is 1, so the counter is set to 1; the registration reply
				// in ParserSockData resets it to 0.
				CntObj.GetRegINFOCnt = (byte)Convert.ToInt32(true);
				SocketSendGetInfo(StructSocket.SKCMD_GET_REG_INFO);
			}
			else if ((FenveniaObj.Status & 1) == 1)
			{
				FenveniaObj.Status ^= 1;
				SocketSendGetInfo(StructSocket.SKCMD_GET_WIFI_INFO);

			}			
			else if ((RmStatusType & StatusType.WiTagClick) == StatusType.WiTagClick && !strCmd.Contains("FenveniaConnectCBFail"))
			{
				RmStatusType ^= StatusType.WiTagClick;
				// Set to 1 here and reset to 0 when the MAC reply is parsed.
				CntObj.GetMacINFOCnt = (byte)Convert.ToInt32(true);
				SocketSendGetInfo(StructSocket.SKCMD_GET_MAC_INFO);
			}
			
			else if (StructSocket.S_MSG.cmd == StructSocket.SKCMD_SET_WIFICONF && !strCmd.Contains("FenveniaConnectCBFail"))
			{
				string[] stringSeparators = new string[] { ";", "," };
				// The last token after splitting on ';' and ',' is the result. Example: "a,b;SCS"
				// ends in "SCS" and shows the done prompt; anything else shows the failure prompt.
				string[] stringMac = strCmd.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);
				int idMac = stringMac.Length - 1;
				if (string.Compare("SCS", stringMac[idMac]) == 0)
					WiFiConfigurePromptMSG.ShowMacConfirmDone(FenvaTor.Properties.Settings.Default.LanguageDict);
				else WiFiConfigurePromptMSG.ShowSocketFail(FenvaTor.Properties.Settings.Default.LanguageDict);				
				StructSocket.S_MSG.cmd = 0x00;
			}
			else if (StructSocket.S_MSG.cmd == StructSocket.SKCMD_SET_ENABLE_TFTP && !strCmd.Contains("FenveniaConnectCBFail"))
			{				
				// The reply text is converted to a socket header; only a matching cmd with a
				// success or failure status is acted on, and other statuses leave state unchanged.
				StructSocket.S_HAD = ConvertToStruct<StructSocket._SOCKET_HEAD>(strCmd);
				OutputDebugString(StructSocket.S_MSG.cmd + ", S_HAD status: " + StructSocket.S_HAD.status);
				if (StructSocket.S_HAD.cmd == StructSocket.SKCMD_SET_ENABLE_TFTP && StructSocket.S_HAD.status == StructSocket.SKCMD_S_SUCCESS)
				{
					siObj.m.code = 0x10000001;
					siObj.m.cmd = "1"; SetMSGToCore(siObj.m);

					// Success resets the retry count, starts the TFTP thread, notifies the core
					// and disables tabs during the transfer.
					CntObj.WiFUpdateFailCnt = 0;
					FwUpgradePromptMSG.CreaterTFTPThread();

					LiveTab.IsEnabled = false;
					WiTab.IsEnabled = false;

					SysTab.IsEnabled = false;
					// The 0x800 bit is set only when the 0x400000 bit is already set.
					if ((RmpbObj.State & 0x400000u) == 0x400000u) RmpbObj.State |= 0x800u;
					if ((RmpbObj.State & 0x10u) == 0x10u) RmpbObj.State ^= 0x10u;
					if ((FenveniaObj.Status & 32) == 32) FenveniaObj.Status ^= 32;
				}
				else if (StructSocket.S_HAD.cmd == StructSocket.SKCMD_SET_ENABLE_TFTP && StructSocket.S_HAD.status == StructSocket.SKCMD_S_FAILURE)
				{
					CntObj.WiFUpdateFailCnt++;
					if (FenveniaObj.s != null) { sock.ManualResetFunc(FenveniaObj.s); FenveniaObj.s = null; }
					// Failure re-arms bit 32 and reconnects, so the next status message resends
					// the TFTP request. Counts 1 and 2 retry; the third failure shows the prompt
					// and resets the count to 0.
					if (CntObj.WiFUpdateFailCnt < 3)
					{
						FenveniaObj.Status |= 32; StructSocket.S_MSG.cmd = 0x00;
						sock.Tcp5168Client(FenveniaObj.strIPAddr, StructSocket.SRV_PORT, wndHelper.Handle, out FenveniaObj.s);
					}
					else
					{
						FwUpgradePromptMSG.ShowWiFSocketFail();
						CntObj.WiFUpdateFailCnt = 0;
					}
				}

			}
			else if (StructSocket.S_MSG.cmd == StructSocket.SKCMD_SET_UPDATE_FW)
			{
				// Same success/failure and three-attempt retry scheme as the TFTP reply above,
				// using bit 64 and SKCMD_SET_UPDATE_FW.
				StructSocket.S_HAD = ConvertToStruct<StructSocket._SOCKET_HEAD>(strCmd);
				OutputDebugString(StructSocket.S_MSG.cmd + ", S_HAD status: " + StructSocket.S_HAD.status);
				if (StructSocket.S_HAD.cmd == StructSocket.SKCMD_SET_UPDATE_FW && StructSocket.S_HAD.status == StructSocket.SKCMD_S_SUCCESS)
				{
					StructSocket.S_MSG.cmd = 0x00;
					if((FenveniaObj.Status & 64) == 64) FenveniaObj.Status ^= 64;
					siObj.m.code = 0x10000001;
					siObj.m.cmd = "1";
					SetMSGToCore(siObj.m);
				}
				else if (StructSocket.S_HAD.cmd == StructSocket.SKCMD_SET_UPDATE_FW && StructSocket.S_HAD.status == StructSocket.SKCMD_S_FAILURE)
				{
					OutputDebugString("SKCMD_SET_UPDATE_FW => Fail !");
					CntObj.WiFUpdateFailCnt++;
					if (FenveniaObj.s != null) { sock.ManualResetFunc(FenveniaObj.s); FenveniaObj.s = null; }
					if (CntObj.WiFUpdateFailCnt < 3)
					{
						FenveniaObj.Status |= 64; StructSocket.S_MSG.cmd = 0x00;
						sock.Tcp5168Client(FenveniaObj.strIPAddr, StructSocket.SRV_PORT, wndHelper.Handle, out FenveniaObj.s);
					}
					else
					{
						FwUpgradePromptMSG.ShowWiFSocketFail();
						CntObj.WiFUpdateFailCnt = 0;
					}
				}
			}
		}
		
		#endregion
		#endregion

		#region ParserMsgData
		#region ParserMsgData_Function
		//####################################################################
		protected internal void ParserMsgData(IntPtr wParam, IntPtr lParam)
		{
			// wParam points to a MSGDATASTRUCT; an all-default struct is ignored. Data is matched
			// by exact string or by a fixed-length prefix.
			NativeMethods.MSGDATASTRUCT data = (NativeMethods.MSGDATASTRUCT)Marshal.PtrToStructure(wParam, typeof(NativeMethods.MSGDATASTRUCT));
			if (data.Equals(default(NativeMethods.MSGDATASTRUCT))) return;

			if (string.Compare("YesBtn", data.Data) == 0)
			{
				OutputDebugString("YesBtn RemotePlayING clear...");
			}

			else if (string.Compare("OkayBtn", data.Data) == 0) { }
			else if (string.Compare("CancelBtn", data.Data) == 0) { }
			else if (string.Compare("RetryBtn", data.Data) == 0) { }


			else if (string.Compare("SchConfirmBtn", 0, data.Data, 0, 13) == 0)
			{
				// Index 14 holds a one-digit value and the text from index 15 is a schedule.
				// Example: "SchConfirmBtn:208:00" forwards "2", then sends "08:00" and stores
				// "0800".
				OutputDebugString("qqqqq "+ data.Data.Substring(14, 1));
				// Shd = null is outside the if and runs whether or not Shd was set.
				if (Shd != null) Shd.Close(); Shd = null;
				ptrSchdHwnd = System.IntPtr.Zero;
				
				if (Convert.ToByte(data.Data.Substring(14, 1)) < 4)
				{
					siObj.m.code = 0x10008000;
					siObj.m.cmd = data.Data.Substring(14, 1);
					SetMSGToCore(siObj.m);
				}
				
				// The stored schedule has its colons removed, so it is compared without colons;
				// only a change is sent to the core.
				if (string.Compare(StructVendor.G4.strSchdule, data.Data.Substring(15).Replace(":", "")) != 0)
				{
					siObj.m.code = 0x20000020;
					siObj.m.cmd = data.Data.Substring(15);
					SetMSGToCore(siObj.m);
					StructVendor.G4.strSchdule = data.Data.Substring(15).Replace(":", "");
				}
				

				// Re-enables the system buttons; three of them return only when
				// StructVendor.G3.cmd1.status is 1.
				DateConfirmBtn.IsEnabled = true; PwdConfirmBtn.IsEnabled = true;
				SysConfirmBtn.IsEnabled = true; SysSchedBtn.IsEnabled = true; SysResetBtn.IsEnabled = true;
				if (StructVendor.G3.cmd1.status == 1)
				{
					SysForBtn.IsEnabled = true; SysLogBtn.IsEnabled = true; SysMBBtn.IsEnabled = true;
				}
				SysWFBtn.IsEnabled = true;
			}
			else if (string.Compare("SchCloseBtn", 0, data.Data, 0, 11) == 0)//关闭Schedule
			{
				if (Shd != null) Shd.Close(); Shd = null;
				ptrSchdHwnd = System.IntPtr.Zero;
				DateConfirmBtn.IsEnabled = true; PwdConfirmBtn.IsEnabled = true;
				SysConfirmBtn.IsEnabled = true; SysSchedBtn.IsEnabled = true; SysResetBtn.IsEnabled = true;
				if (StructVendor.G3.cmd1.status == 1)
				{
					SysForBtn.IsEnabled = true; SysLogBtn.IsEnabled = true; SysMBBtn.IsEnabled = true;
				}
				SysWFBtn.IsEnabled = true;
			}
			else if (string.Compare("SchPosition:", 0, data.Data, 0, 12) == 0)
			{
				String[] stringSeparators = new string[] { ":" };
				// Expects "SchPosition:x:y" and centres this window on that point relative to a
				// 660x430 reference. Example: x 500 and Width 1000 give Left 500 - 170 = 330.
				string[] schdPos = data.Data.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);
				if (schdPos.Length > 2)
				{
					this.Left = Convert.ToDouble(schdPos[1]) - (this.Width - 660) / 2;
					this.Top = Convert.ToDouble(schdPos[2]) - (this.Height - 430) / 2;
				}
			}
			else if (string.Compare("SchHandleWindow:", 0, data.Data, 0, 16) == 0)
			{
				// lParam carries the schedule window's handle, which is kept for replies.
				ptrSchdHwnd = lParam;
				// Schedule centres itself on this window from "X:width:height:left:top" (integers).
				string strPos = "SchPosition:" + (int)Width + ":" + (int)Height + ":" + (int)Left + ":" + (int)Top;
				PrilaVia.COPYDATASTRUCT copyData = new PrilaVia.COPYDATASTRUCT();
				// cbData counts UTF-16 bytes including the terminating NUL.
				copyData.cbData = (strPos.Length + 1) * 2;
				copyData.lpData = Marshal.StringToCoTaskMemUni(strPos);
				NativeMethods.SendMessage(ptrSchdHwnd, NativeMethods.WM_COPYDATA, (UIntPtr)0, ref copyData);
				// SendMessage is synchronous, so the receiver has finished with the buffer before
				// it is freed.
				Marshal.FreeCoTaskMem(copyData.lpData);
			}

		}
		#endregion
		#endregion
		
			#region WindowProc
			/// <summary>
			/// handled is always left false and zero returned, so default processing continues for
			/// every message.
			/// </summary>
			protected internal IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
			{
				handled = false;
				// An lParam of 0xFFF8 triggers a relayout whatever the message is.
				if (lParam == (IntPtr)0xFFF8)
				{
					Dimension();
					// Equals Width / 130. Example: Width 1300 gives a frame of 10.
					wpfFrame = (int)((Width - (double)(1920 * Width / 1950)) / 2);					
				    UiTabLayoutUpdate();
					vSlider.ZoomInOut(RmpbObj);

					if (System.Windows.SystemParameters.PrimaryScreenWidth < 1024 || System.Windows.SystemParameters.PrimaryScreenHeight < 720) WiTab.FontSize = 14;
                    ZoomTab.IsSelected = false;	
					if (nTabSelectIdx == 0) LiveTab.IsSelected = true;
					else if (nTabSelectIdx == 1) RPTab.IsSelected = true;
					else if (nTabSelectIdx == 2) WiTab.IsSelected = true;
					else if (nTabSelectIdx == 3) SysTab.IsSelected = true;
					else if (nTabSelectIdx == 4)
					{
						LocTab.IsSelected = true;
						// Content height keeps a 1248:790 ratio. Example: TabCtrl.Width 1268 and
						// frame 10 give 1248 wide and 790 high.
						TabCtrl.Height = Height = (int)LocTab.Height + 2 * wpfFrame + (TabCtrl.Width - 2 * wpfFrame) * 790 / 1248;
						// Fields are separated by '}' and the two sizes use two decimals.
						string stringSizeAdjust = "SizeAdj}" + string.Format("{0:0.00}", (TabCtrl.Width - 2 * wpfFrame)) + "}" + string.Format("{0:0.00}", (TabCtrl.Width - 2 * wpfFrame) * 790 / 1248) + "}" + wpfFrame + "}" + (LocTab.Height + wpfFrame);
						ST2MediaProcess(stringSizeAdjust);
						LocTab.UpdateLayout();
					}
				}
				if (msg == NativeMethods.WM_SYSCOMMAND && wParam == (IntPtr)NativeMethods.SC_CLOSE)
				{
				}
				else if (msg == NativeMethods.WM_SYSCOMMAND && wParam == (IntPtr)NativeMethods.SC_RESTORE)
				{
					Visibility = System.Windows.Visibility.Visible;
				}
				else if (msg == NativeMethods.WM_SYSCOMMAND && wParam == (IntPtr)0xFFF9)
				{
					MiniTab.IsSelected = false; MiniTab.UpdateLayout();
					if (nTabSelectIdx == 0) LiveTab.IsSelected = true;
					else if (nTabSelectIdx == 1) RPTab.IsSelected = true;
					else if (nTabSelectIdx == 2) WiTab.IsSelected = true;
					else if (nTabSelectIdx == 3) SysTab.IsSelected = true;
					else if (nTabSelectIdx == 4) LocTab.IsSelected = true;
					
					WindowState = System.Windows.WindowState.Minimized;		
					OutputDebugString("SC_MINIMIZE => "+ nTabSelectIdx);

				}
				else if (msg == NativeMethods.WM_ACTIVATE)
				{
					// A wParam of 1 is WA_ACTIVE in Win32. Otherwise a pending 0x8000000 state bit
					// is cleared and the media map reset to 2x2 at the origin, then reloaded.
					if ((int)wParam == 1 && nTabSelectIdx == 4)
						ST2MediaProcess("mSnapEvent");
					else if ((RmpbObj.State & 0x8000000u) == 0x8000000u)
                    {
						RmpbObj.State ^= 0x8000000u;
						MediaCtrl.PosY = 0; MediaCtrl.PosX = 0; MediaCtrl.MapWidth = 2; MediaCtrl.MapHeight = 2;
						MediaCtrl.MainLoaded("1");
                    }
				}

				if (msg == SOCK_DATA)
				{
					// The parser reads the buffer before it is freed, so senders must allocate
					// with AllocHGlobal and hand ownership to this window.
					ParserSockData(wParam, lParam); Marshal.FreeHGlobal(wParam);
				}
				else if (msg == SOCK_CMD)
				{
					ParserSockCmd(wParam, lParam); Marshal.FreeHGlobal(wParam);
				}
				else if (msg == MSG_DATA)
				{
					ParserMsgData(wParam, lParam); Marshal.FreeHGlobal(wParam);
				}
				else if (msg == MSGSCH_DATA)
				{
					// Schedule messages share ParserMsgData with MSG_DATA.
					ParserMsgData(wParam, lParam); Marshal.FreeHGlobal(wParam);
				}

				if (msg == NativeMethods.WM_COPYDATA)
				{						
					try
					{
						// For WM_COPYDATA wParam is the sender's window handle and lParam points
						// to the COPYDATASTRUCT. Only ArgumentOutOfRangeException is caught and
						// logged.
						ParserCopyData((uint)(int)wParam,
						(PrilaVia.COPYDATASTRUCT)Marshal.PtrToStructure(lParam, typeof(PrilaVia.COPYDATASTRUCT)));
					}
					catch (ArgumentOutOfRangeException e)
					{
						OutputDebugString(e.Message);
					}
				}

				return IntPtr.Zero;
			}
			#endregion

			#region Member
			#region Use_Function
			protected internal void TimeScaleMaskFunc(DateTime dtSK, object s)
			{
			}

			protected internal void TimeHourScale(DateTime dtEK)
			{
			}
			protected internal void TimeScaleListFileUpdate(DateTime dtSK, DateTime dtEK, DateTime dtN)
			{
			}

			private void RunRemotePlayerFunc()
			{
			}
			#endregion
			#endregion
	}
}
