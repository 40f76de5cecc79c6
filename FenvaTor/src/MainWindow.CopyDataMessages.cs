/*
 * Reacts to Win32 copy-data messages. The wParam code picks an action, and the COPYDATASTRUCT
 * carries a Unicode string payload in lpData and, for some keywords, a window handle in dwData.
 * Most actions change the shared bit masks syObj.State and RmpbObj.State, fill the single reused
 * siObj.m or siObj.f object and pass it to SetMSGToCore or ProcessFtpLIB, so every field must be
 * set before that call. Playback and download revolve around RmpbObj.SDfName, a string of
 * fixed-width entries of 26 + nAffixesPos characters that is rebuilt from sd_file.lst and
 * addressed by entry index. After the wParam branch, any code not matched by the first chain of
 * checks also has a non-empty payload split into a keyword and arguments, and that keyword is run
 * through further checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net.Cache;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Diagnostics;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using System.Windows.Threading;
using System.Globalization;
using System.Windows.Shell;
using Microsoft.WindowsAPICodePack.Shell;
using Microsoft.WindowsAPICodePack.Shell.PropertySystem;
using TalveNia;

namespace FenvaTor
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Single entry point for copy-data messages. The first else-if chain handles core and
        /// system codes and leaves without reading the payload. The final else handles the remote
        /// playback and download codes, then always falls through to the keyword parsing at its
        /// end.
        /// </summary>
        private void ParserCopyData(uint wParam, PrilaVia.COPYDATASTRUCT cs)
        {
            ///////// STCORE 複製到 STSCAM Process ///////////////////////
            if (wParam == 0x0BB00001u)  // Core 文字訊息回覆
            {
                // Sets bit 0x100 of the system state and zeroes set01hCnt, then replies to the
                // core with code 0x20000002. Its cmd is "1" only when sdstatus equals 1 and "0"
                // for any other value, including unset ones.
                syObj.State |= 0x100u;
                CntObj.set01hCnt = 0;
                siObj.m.code = 0x20000002u;
                if (StructVendor.G1.cmd4.sdstatus == 1)
                {
                    siObj.m.cmd = "1";
                }
                else
                {
                    siObj.m.cmd = "0";
                }
                SetMSGToCore(siObj.m);

                // Puts the settings combo boxes back to fixed item indices. ucDateFormat is
                // cleared together with dtFormatCB so the stored format and the visible selection
                // agree.
                StructVendor.G1.cmd5.ucDateFormat = 0; dtFormatCB.SelectedIndex = 0;
                SysBuzzerCB.SelectedIndex = 1;
                GpsCB.SelectedIndex = 1;
                TimeZCB.SelectedIndex = 25;
                SysStorageCB.SelectedIndex = 1;
                WFaRCB.SelectedIndex = 1;
                WFrTCB.SelectedIndex = 1;
                SYaRCB.SelectedIndex = 1;
                SYrTCB.SelectedIndex = 1;

                // Live view stays disabled until the SD insert code enables it again.
                LiveTab.IsEnabled = false;
            }
            else if (wParam == 0x0BB00002u)  // ACC ON 顯示文字訊息
            {
                return;
            }
            else if (wParam == 0x0BB00004u)  // ACC OFF
            {
                // Bit 0x10 is set further down in this branch, so a second ACC OFF returns here
                // without resetting the socket or sending SET01E again.
                if ((syObj.State & 0x10u) == 0x10u) { return; }

                // The socket is reset only when one exists, but the reference is always cleared,
                // so the WiFi upgrade branch sees null and opens a new connection.
                if (StreeObj.s != null) { sock.ManualResetFunc(StreeObj.s); } StreeObj.s = null;
                LiveTab.IsEnabled = false; RPTab.IsEnabled = false;
                WiTab.IsEnabled = false; LocTab.IsEnabled = false;

                // The SET01H counter is zeroed before the SET01E "0" request goes out.
                CntObj.set01hCnt = 0;

                syObj.State |= 0x10u;

                siObj.m.code = C2CMSG.MSG_C2C_SET01E;
                siObj.m.cmd = "0";
                SetMSGToCore(siObj.m);
            }
            else if (wParam == 0x0BB00010u)  // WiFi Upgrade
            {
                syObj.State |= (uint)EN_SYS_STATUS.en_SYS_USB_UPDATE_IS_START;  // link loss then shows ShowWiFwEnd
                // Three cases. An existing but disconnected socket is reopened. A connected socket
                // with a known IP gets the TFTP enable command. With no socket, a connection is
                // opened only when an IP is known; otherwise only a debug line is written.
                if (StreeObj.s != null)
                {
                    if (StreeObj.s.Connected == false)
                    {
                        // Status bit 32 and a zero S_MSG.cmd are prepared before Tcp5168Client,
                        // which writes the new socket back into StreeObj.s through its out
                        // parameter.
                        StreeObj.Status |= 32;
                        StructSocket.S_MSG.cmd = 0;
                        sock.Tcp5168Client(StreeObj.strIPAddr, StructSocket.SRV_PORT, wndHelper.Handle, out StreeObj.s);
                        OutputDebugString("WiFi Upgrade socket connected is false!");
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(StreeObj.strIPAddr))
                        {
                            SocketSendUpgradeWiFi(StructSocket.SKCMD_SET_ENABLE_TFTP);
                            OutputDebugString("WiFi Upgrade socket connected is true & IP addr is normal!");
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(StreeObj.strIPAddr))
                    {
                        StreeObj.Status |= 32;
                        StructSocket.S_MSG.cmd = 0;
                        sock.Tcp5168Client(StreeObj.strIPAddr, StructSocket.SRV_PORT, wndHelper.Handle, out StreeObj.s);
                        OutputDebugString("WiFi Upgrade socket is null & IP addr is normal!");
                    }
                    else
                    {
                        OutputDebugString("WiFi Upgrade socket & IP addr is null!");
                    }
                }
            }
            else if (wParam == 0x0BB00020u)  // WiFi Reboot
            {
                // Sends the firmware update command through the same helper used for TFTP enable.
                // No connection check is made in this branch.
                SocketSendUpgradeWiFi(StructSocket.SKCMD_SET_UPDATE_FW);
            }
            else if (wParam == 0x0BB00080u)  // PowerOFF
            {
                // cmd carries only a terminating NUL character, the form used here for requests
                // with no argument.
                siObj.m.code = 0x20000008u; siObj.m.cmd = "\0";
                SetMSGToCore(siObj.m);
            }
            else if (wParam == 0x0BB00008u)   // 顯示版本訊息
            {
                // Asks the core for version information with argument "2".
                siObj.m.code = 0x10000080u;
                siObj.m.cmd = "2";
                SetMSGToCore(siObj.m);
            }
            else if (wParam == 0x0BB00040u)  // 拍照
            {
                // Sets bit 0x20 and the maFwUpgrade bit, then sends SET01E with "1". As in every
                // other branch that sends SET01E "1", set01eCnt is set to 1 alongside it.
                syObj.State |= 0x20u;
                syObj.State |= (uint)SyStatus.maFwUpgrade;  // main-board firmware (FwUpgrade OK): 03:4 PGO/PED
                siObj.m.code = C2CMSG.MSG_C2C_SET01E;
                CntObj.set01eCnt = 1;
                siObj.m.cmd = "1";
                SetMSGToCore(siObj.m);
            }
            else if (wParam == 0x0BB00100u)  // SD Insert OK
            {
                // Clears bits 0x4 and 0x8. The test-then-XOR pattern used throughout is a clear:
                // XOR on its own would set a bit that was off.
                if ((syObj.State & 0x4u) == 0x4u) { syObj.State ^= 0x4u; }
                if ((syObj.State & 0x8u) == 0x8u) { syObj.State ^= 0x8u; }

                // The replay tab is enabled only when G3.cmd1.status is 1. The other four tabs are
                // enabled whatever its value.
                if (StructVendor.G3.cmd1.status == 1) { RPTab.IsEnabled = true; }

                WiTab.IsEnabled = true; SysTab.IsEnabled = true; LiveTab.IsEnabled = true; LocTab.IsEnabled = true;
            }
            else if (wParam == 0x0BB00200u)  // TagPassword 
            {
                // Copies the payload into strTagPassword. PtrToStringUni reads up to the first
                // NUL, not cbData bytes.
                strTagPassword = Marshal.PtrToStringUni(cs.lpData);
            }
            else if (wParam == 0x0BB00400u)  // StreeLive
            {
                // The tab index is mirrored into nTabSelectIdx so the two stay equal.
                TabCtrl.SelectedIndex = 0; nTabSelectIdx = TabCtrl.SelectedIndex;
            }
            else if (wParam == 0x0BB00800u)  // StreeRePlay
            {
                TabCtrl.SelectedIndex = 1; nTabSelectIdx = TabCtrl.SelectedIndex;
            }
            else
            {
                // Remaining codes drive remote playback and downloads. After any of them, and for
                // codes matched nowhere, the payload is also parsed at the end when cbData is not
                // zero.
                if (wParam == 0x0BB01000u)
                {
                    // Payload "0" sets bit 0x100 and hides RmFlashDraw. Any other payload is given
                    // to the AES library to decrypt, and RmFlashDraw is shown only while bit
                    // 0x400000, the flag set when a download starts, is off.
                    if (string.Compare(Marshal.PtrToStringUni(cs.lpData), "0") == 0)
                    {
                        RmpbObj.State |= 0x100u;
                        RmFlashDraw.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        ProcessAesLIB(TalveNia.AesTL.StatusAES.AesDecrypt, Marshal.PtrToStringUni(cs.lpData));

                        if ((RmpbObj.State & 0x400000u) != 0x400000u)
                            RmFlashDraw.Visibility = Visibility.Visible;
                    }
                }
                else if (wParam == 0x0BB02000u)  // RM 輸入Password 訊息
                {
                    // The payload names the dialog to open. CancelPwd only hides RmFlashDraw and
                    // sets 0x100, and only outside a download. Unknown names do nothing in this
                    // branch.
                    if (string.Compare(Marshal.PtrToStringUni(cs.lpData), "VideoPwd") == 0)
                    {
                        RmKeyInViedoPwd.ShowDialog(RmpbObj); RmFlashDraw.Visibility = Visibility.Hidden;
                    }
                    else if (string.Compare(Marshal.PtrToStringUni(cs.lpData), "DnFilePwd") == 0)
                    {
                        RmDnFilePwd.ShowDialog(RmpbObj);
                    }
                    else if (string.Compare(Marshal.PtrToStringUni(cs.lpData), "CancelPwd") == 0)
                    {
                        if ((RmpbObj.State & 0x400000u) != 0x400000u)
                        {
                            RmFlashDraw.Visibility = Visibility.Hidden;
                            RmpbObj.State |= 0x100u;
                        }
                    }
                }
                else if (wParam == 0x0BB04000u)  // RM Set Start CURSORPOINT
                {
                    // Runs only outside a download and with no end mark. It sends 0x40000010 to
                    // the core, clears 0x20, then requests a CmdPlySrh whose cmd is the whole
                    // list, a semicolon and the cursor payload.
                    if ( ( (RmpbObj.State & 0x400000u) != 0x400000u) && string.IsNullOrEmpty(RmpbObj.DnEndfName) )
                    {
                        siObj.m.code = 0x40000010u; siObj.m.cmd = "\0";
                        SetMSGToCore(siObj.m);

                        if ((RmpbObj.State & 0x20u) == 0x20u)
                        {
                            RmpbObj.State ^= 0x20u;
                        }

                        OutputDebugString("CURSORPOINT : " + Marshal.PtrToStringUni(cs.lpData));
                        siObj.f.code = ftpTL.mode.CmdPlySrh;
                        siObj.f.cmd = RmpbObj.SDfName + ";" + Marshal.PtrToStringUni(cs.lpData);
                        ProcessFtpLIB(siObj.f);

                        // frameCnt restarts at 0 for the new position. On the replay tab (index
                        // 1), bit 0x100 is cleared and a decrypt request follows.
                        RmpbObj.frameCnt = 0; RmFlashDraw.Visibility = Visibility.Visible;

                        if (TabCtrl.SelectedIndex == 1)
                        {
                            if ((RmpbObj.State & 0x100u) == 0x100u)
                            {
                                RmpbObj.State ^= 0x100u;
                            }
                            ProcessAesLIB(AesTL.StatusAES.ReqDecrypt, "");
                        }
                    }
                }
                else if (wParam == 0x0BB08000u)  // RmStatus.RmpbImgBtn1
                {
                    // Start mark. Payload "1" with a current file takes the last 26 characters of
                    // WantPlayfName, the name without its affix prefix, as DnStartfName and sends
                    // StopPly for it. For example, with nAffixesPos 2 a 28-character entry loses
                    // its first 2 characters.
                    if (string.Compare(Marshal.PtrToStringUni(cs.lpData), "1") == 0)     
                    {
                        if (!string.IsNullOrEmpty(RmpbObj.WantPlayfName))
                        {
                            RmpbObj.DnStartfName = RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length - 26, 26);

                            siObj.f.code = ftpTL.mode.StopPly;
                            siObj.f.cmd = RmpbObj.SDfName + ";" + RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length - 26, 26);
                            ProcessFtpLIB(siObj.f);

                            vSlider.SetON_StartShears(RmpbObj);
                        }
                        else
                        {
                            // With no current file the start mark is dropped and the button state
                            // is restored. Any payload other than "1" also clears the mark.
                            RmpbObj.DnStartfName = null;

                            vSlider.SetOFF_StartShears();

                            /////////// Reack State  ////////////////////////////////////////
                            Rm1Ctrl.BtnRecovery();
                        }
                    }
                    else
                    {
                        RmpbObj.DnStartfName = null;
                        vSlider.SetOFF_StartShears();
                    }
                }
                else if (wParam == 0x0BB10000u)  // RmStatus.RmpbImgBtn2 
                {
                    ////// Need 伸出SlideThumb diagram//////////

                    if (string.Compare(Marshal.PtrToStringUni(cs.lpData), "1") == 0)    
                    {
                        // End mark, built the same way but sent with CmdDnd2Srh. If WantPlayfName
                        // is null or shorter than 26 characters, Substring throws before the
                        // assignment; the empty catch then leaves DnEndfName unchanged and sends
                        // nothing.
                        try
                        {
                            RmpbObj.DnEndfName = RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length - 26, 26);

                            siObj.f.code = ftpTL.mode.CmdDnd2Srh;
                            siObj.f.cmd = RmpbObj.SDfName + ";" + RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length - 26, 26);
                            ProcessFtpLIB(siObj.f);

                            vSlider.SetON_EndShears(RmpbObj);
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        // Clearing the end mark also resets DnEndPos to 0. The progress check in
                        // cbH264wFile treats 0 as no end.
                        RmpbObj.DnEndPos = 0;
                        RmpbObj.DnEndfName = null;
                        vSlider.SetOFF_EndShears(RmpbObj);
                        vSlider.SetOFF_ShearsMaskRange();
                    }
                }
                else if (wParam == 0x0BB20000u)  // RmStatus.RmpbImgBtn4,  RM Open  DnLoad  StreeVideoFile
                {
                    if (string.Compare(Marshal.PtrToStringUni(cs.lpData), "1") == 0)    
                    {
                        // Download request. Clears bits 0x20 and 0x1, sets 0x400000, which later
                        // branches test as download in progress, stops replay through
                        // rpStopBtn_Click with null arguments and requests decryption.
                        if ((RmpbObj.State & 0x20u) == 0x20u)
                            RmpbObj.State ^= 0x20u;

                        if ((RmpbObj.State & 0x1u) == 0x1u)
                            RmpbObj.State ^= 0x1u;

                        RmpbObj.State |= 0x400000u;

                        rpStopBtn_Click(null, null);

                        RmFlashDraw.Visibility = Visibility.Hidden;

                        ProcessAesLIB(TalveNia.AesTL.StatusAES.ReqDecrypt, "");

                        // Skips the password dialog when NoPwdNeededBoxDnload is checked, or when
                        // the firmware version after its first character compares from "2000" up
                        // to but not including "3000". For example, "x2105" gives "2105", which is
                        // in range; "x3000" is not.
                        if ( (NoPwdNeededBoxDnload.IsChecked == true) || 
                            ( (string.Compare(StructVendor.G1.cmd3.fw_version.Substring(1), "2000") >= 0) &&
                               (string.Compare(StructVendor.G1.cmd3.fw_version.Substring(1), "3000") < 0)
                             )
                        )
                        {
                            RmpbObj.State |= 0x20000000u;

                            siObj.m.code = 0x40002000u;
                            // Builds the download command from two 17-character timestamps in
                            // SDfName at the start and end indices, then the MAC with colons
                            // turned into hyphens, ending in NUL. Entry i begins at (26 +
                            // nAffixesPos) * i, and adding nAffixesPos skips its affix. For
                            // example, nAffixesPos 2 and DnStartPos 3 give offset 28 * 3 + 2 = 86.
                            siObj.m.cmd = "Talnono_SetCMD:01:m:2:" + 
                                RmpbObj.SDfName.Substring((26 + RmpbObj.nAffixesPos) * (int)RmpbObj.DnStartPos + RmpbObj.nAffixesPos, 17) + ":" + 
                                RmpbObj.SDfName.Substring((26 + RmpbObj.nAffixesPos) * (int)RmpbObj.DnEndPos + RmpbObj.nAffixesPos, 17) + ":" + 
                                StreeObj.strNetworkMac.Replace(":","-") + "\0";                          
                            SetMSGToCore(siObj.m);

                            // After ShowDialog returns, State is read again: if 0x80 or 0x100 is
                            // set, the download dialog is hidden.
                            RmDnload.ShowDialog(RmpbObj);

                            vSlider.UpdateCursor(RmpbObj, 1);

                            if (((RmpbObj.State & 0x80u) == 0x80u) ||
                                ((RmpbObj.State & 0x100u) == 0x100u))
                            {
                                RmDnload.Visibility = Visibility.Hidden; 
                            }
                        }
                        else
                        {
                            // Without the no-password condition, the download waits for the file
                            // password dialog instead.
                            RmDnFilePwd.ShowDialog(RmpbObj);
                        }
                    }
                    else
                    {
                        // Any payload other than "1" leaves download mode by clearing 0x400000 and
                        // 0x10.
                        if ((RmpbObj.State & 0x400000u) == 0x400000u)
                            RmpbObj.State ^= 0x400000u;

                        if ((RmpbObj.State & 0x10u) == 0x10u)
                            RmpbObj.State ^= 0x10u;
                    }
                }
                else if (wParam == 0x0BB80000u)  // RmStatus.RmpbImgButtonReConnect,  Stop DnLoad  StreeVideoFile
                {
                    // Stop download. Clears 0x400000, 0x10000 and 0x10, sets 0x1, sends
                    // 0x40004000, then wipes every mark, name and position so the slider and
                    // buttons start over.
                    if ((RmpbObj.State & 0x400000u) == 0x400000u)
                        RmpbObj.State ^= 0x400000u;

                    if ((RmpbObj.State & 0x10000u) == 0x10000u)
                        RmpbObj.State ^= 0x10000u;

                    if ((RmpbObj.State & 0x10u) == 0x10u)
                        RmpbObj.State ^= 0x10u;

                    RmpbObj.State |= 0x1u;

                    siObj.m.code = 0x40004000u;
                    siObj.m.cmd = "\0";
                    SetMSGToCore(siObj.m);

                    RmpbObj.DnEndfName = null; RmpbObj.DnStartfName = null; RmpbObj.WantPlayfName = null;
                    vSlider.SetOFF_StartShears(); vSlider.SetOFF_EndShears(RmpbObj); vSlider.SetOFF_ShearsMaskRange();
                    Rm1Ctrl.BtnRecovery();
                    RmpbObj.DnEndPos = 0; RmpbObj.DnStartPos = 0; RmpbObj.DnNowPos = 0;

                    if (File.Exists(Talnono.strAppData + "\\sd_file.lst") == true)
                    {
                        // Normalises the listing. It drops the directory prefix and line breaks,
                        // turns .avi and .jpg into ; separators, removes .AVI and any remaining
                        // dots, and passes the result to SortSdList with the saved affix. For
                        // example, "/mnt/sdcard/FenvaTor/ab.avi\r\ncd.jpg" becomes "ab;cd;".
                        RmpbObj.SDfName = SortSdList(File.ReadAllText(Talnono.strAppData + "\\sd_file.lst").
                            Replace("/mnt/sdcard/FenvaTor/", "").Replace("\r", "").Replace("\n", "").Replace(".avi", ";").Replace(".jpg", ";").
                            Replace(".AVI", "").Replace(".", ""), strAffiexTmp);

                        // ReloadFileSrh receives the rebuilt list, so searches use the fresh
                        // entries.
                        siObj.f.code = ftpTL.mode.ReloadFileSrh; siObj.f.cmd = RmpbObj.SDfName;
                        ProcessFtpLIB(siObj.f);
                    }
                }
                else if (wParam == 0x0BB00000u)  // RmStatus.RmpbImgBtn3  RM STOP-PLAY
                {
                    // Stop play resets marks and positions like stop download, but sends nothing
                    // to the core and keeps WantPlayfName.
                    if ((RmpbObj.State & 0x400000u) == 0x400000u)
                        RmpbObj.State ^= 0x400000u;
                    
                    RmpbObj.DnStartfName = null; RmpbObj.DnEndfName = null;  RmpbObj.State |= 0x1u;
                    vSlider.SetOFF_StartShears(); vSlider.SetOFF_EndShears(RmpbObj); vSlider.SetOFF_ShearsMaskRange();
                    Rm1Ctrl.BtnRecovery();
                    RmpbObj.DnEndPos = 0; RmpbObj.DnStartPos = 0; RmpbObj.DnNowPos = 0;
                }
                else if (wParam == 0x0F800100u)  // M2S_CMD_CODE.CmdMainStreeVideoPwdCmp
                {
                    // Payload "=" leaves download mode. It clears 0x400000 and 0x100000, sets 0x1
                    // and sends 0x40004000.
                    if (string.Compare(Marshal.PtrToStringUni(cs.lpData), "=") == 0)
                    {
                        if ((RmpbObj.State & 0x400000u) == 0x400000u)
                            RmpbObj.State ^= 0x400000u;

                        if ((RmpbObj.State & 0x100000u) == 0x100000u)
                        {
                            RmpbObj.State ^= 0x100000u;
                        }

                        RmpbObj.State |= 0x1u;

                        siObj.m.code = 0x40004000u;
                        siObj.m.cmd =  "\0";
                        SetMSGToCore(siObj.m);

                        RmpbObj.DnEndfName = null; RmpbObj.DnStartfName = null;  
                        // WantPlayfName becomes the full-width entry at DnEndPos, affix included,
                        // because the offset adds no nAffixesPos.
                        RmpbObj.WantPlayfName = RmpbObj.SDfName.Substring((26 + RmpbObj.nAffixesPos) * (int)RmpbObj.DnEndPos, (26 + RmpbObj.nAffixesPos));
                        vSlider.SetOFF_StartShears(); vSlider.SetOFF_EndShears(RmpbObj); vSlider.SetOFF_ShearsMaskRange();

                        Rm1Ctrl.BtnRecovery();
                    }
                    else
                    {
                        // Otherwise the payload is compared with the saved DnVideoFilePwd setting.
                        // A match clears 0x100000 and 0x40 and starts the same download as the
                        // no-password path. A mismatch sets 0x100000 and opens the retry dialog.
                        if (string.Compare(Marshal.PtrToStringUni(cs.lpData), FenvaTor.Properties.Settings.Default.DnVideoFilePwd) == 0)
                        {
                            if ((RmpbObj.State & 0x100000u) == 0x100000u) 
                                RmpbObj.State ^= 0x100000u;

                            if ((RmpbObj.State & 0x40u) == 0x40u) 
                                RmpbObj.State ^= 0x40u;

                            RmpbObj.State |= 0x20000000u;

                            siObj.m.code = 0x40002000u;
                            siObj.m.cmd = "Talnono_SetCMD:01:m:2:" +
                                RmpbObj.SDfName.Substring((26 + RmpbObj.nAffixesPos) * (int)RmpbObj.DnStartPos + RmpbObj.nAffixesPos, 17) + ":" +
                                RmpbObj.SDfName.Substring((26 + RmpbObj.nAffixesPos) * (int)RmpbObj.DnEndPos + RmpbObj.nAffixesPos, 17) + ":" +
                                StreeObj.strNetworkMac.Replace(":", "-") + "\0";
                            SetMSGToCore(siObj.m);

                            RmDnload.ShowDialog(RmpbObj);

                            vSlider.UpdateCursor(RmpbObj, 1);

                            if (((RmpbObj.State & 0x80u) == 0x80u) ||
                                ((RmpbObj.State & 0x100u) == 0x100u))
                            {
                                RmDnload.Visibility = Visibility.Hidden;
                            }
                        }
                        else
                        {
                            RmpbObj.State |= 0x100000u;

                            RmRetryVideoPwd.ShowDialog(RmpbObj);
                        }
                    }
                }
                else if (wParam == 0x0BB40000u)  // RmStatus.RmpbImgBtn0  RM PLAY  PAUSE-ING
                {
                    // Bit 0x800000 is set only while the play/pause button is enabled.
                    if ( rpPlayPause.IsEnabled == true )
                    {
                        RmpbObj.State |= 0x800000u;
                    }
                }
                else if (wParam == 0x0F800000u)  // Move Ahead 1 day
                {
                    // Move ahead one day, skipped during a download. Sets 0x4000, sends 0x40000010
                    // to the core and clears 0x20.
                    if ((RmpbObj.State & 0x400000u) != 0x400000u)
                    {
                        RmpbObj.State |= 0x4000u;

                        siObj.m.code = 0x40000010u; siObj.m.cmd = "\0";
                        SetMSGToCore(siObj.m);

                        if ((RmpbObj.State & 0x20u) == 0x20u)
                        {
                            RmpbObj.State ^= 0x20u;
                        }

                        siObj.f.code = ftpTL.mode.CmdUpSrh;

                        // Parses the first 17 of the last 26 characters of WantPlayfName as
                        // yy-MM-dd_HH-mm-ss and adds 1440 minutes, which is 24 hours; DateTime
                        // handles month and year rollover. ParseExact throws when the name does
                        // not match the format.
                        DateTime dt = DateTime.ParseExact(RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length - 26, 17), "yy-MM-dd_HH-mm-ss",
                             CultureInfo.InvariantCulture);
                        dt = dt.AddMinutes(1440);

                        // The shifted timestamp gets the original 9-character tail back, so the
                        // search name keeps the 26-character layout (17 + 9).
                        siObj.f.cmd = RmpbObj.SDfName + ";" + dt.ToString("yy-MM-dd_HH-mm-ss") + RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length - 9);
                        ProcessFtpLIB(siObj.f);

                        RmFlashDraw.Visibility = Visibility.Visible;

                        // When 0x80 is set, RmFlashDraw is hidden again at once and a decrypt
                        // request is issued after 0x100 is cleared.
                        if ((RmpbObj.State & 0x80u) == 0x80u)
                        {
                            if ((RmpbObj.State & 0x100u) == 0x100u)
                            {
                                RmpbObj.State ^= 0x100u;
                            }
                            RmFlashDraw.Visibility = Visibility.Hidden;
                            ProcessAesLIB(AesTL.StatusAES.ReqDecrypt, "");
                        }
                    }
                }
                else if (wParam == 0x0F800001u)  // RmStatus.RmpbImgBtnRetreat   Move behind 1 day
                {
                    // Mirror of the branch above. It subtracts 1440 minutes, sets 0x2000 instead
                    // of 0x4000 and searches with CmdPlySrh instead of CmdUpSrh.
                    if ((RmpbObj.State & 0x400000u) != 0x400000u)
                    {
                        RmpbObj.State |= 0x2000u;

                        siObj.m.code = 0x40000010u; siObj.m.cmd = "\0";
                        SetMSGToCore(siObj.m);

                        if ((RmpbObj.State & 0x20u) == 0x20u)
                        {
                            RmpbObj.State ^= 0x20u;
                        }

                        siObj.f.code = ftpTL.mode.CmdPlySrh;

                        DateTime dt = DateTime.ParseExact(RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length - 26, 17), "yy-MM-dd_HH-mm-ss",
                             CultureInfo.InvariantCulture);
                        dt = dt.AddMinutes(-1440);

                        siObj.f.cmd = RmpbObj.SDfName + ";" + dt.ToString("yy-MM-dd_HH-mm-ss") + RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length - 9);
                        ProcessFtpLIB(siObj.f);

                        RmFlashDraw.Visibility = Visibility.Visible;

                        if ((RmpbObj.State & 0x80u) == 0x80u)
                        {
                            if ((RmpbObj.State & 0x100u) == 0x100u)
                            {
                                RmpbObj.State ^= 0x100u;
                            }
                            RmFlashDraw.Visibility = Visibility.Hidden;
                            ProcessAesLIB(AesTL.StatusAES.ReqDecrypt, "");
                        }
                    }
                }
                else if (wParam == 0x0F800008u)
                {
                    // Sends 0x40000020 with an empty cmd, which unlike most requests has no NUL.
                    // It then returns to tab 0 and disables the replay tab.
                    siObj.m.code = 0x40000020u; siObj.m.cmd = "";
                    SetMSGToCore(siObj.m);

                    nTabSelectIdx = 0; TabCtrl.SelectedIndex = 0; RPTab.IsEnabled = false;
                }
                else if (wParam == 0x0F800010u)
                {
                    // Any payload other than "1" clears the end mark as the end-mark button does,
                    // and also restores the end clip button.
                    if (string.Compare(Marshal.PtrToStringUni(cs.lpData), "1") != 0)
                    {
                        RmpbObj.DnEndPos = 0;
                        RmpbObj.DnEndfName = null;
                        vSlider.SetOFF_EndShears(RmpbObj);
                        vSlider.SetOFF_ShearsMaskRange();
                        Rm1Ctrl.EndClipBtnRecovery();
                    }
                }
                else if (wParam == 0x0F800020u)
                {
                    // The calendar opens only when a list is loaded and no download is active.
                    if (!string.IsNullOrEmpty(RmpbObj.SDfName))
                    {
                        if ((RmpbObj.State & 0x400000u) != 0x400000u)
                            RmSdCalendar.ShowDialog(RmpbObj);
                    }
                }
                else if (wParam == 0x0F800040u)
                {
                    if ((RmpbObj.State & 0x400000u) != 0x400000u)
                    {
                        if ((RmpbObj.State & 0x20u) == 0x20u)
                            RmpbObj.State ^= 0x20u;

                        siObj.m.code = 0x40000010u; siObj.m.cmd = "\0";
                        SetMSGToCore(siObj.m);

                        // Event search, where the payload is a timestamp. With no current file,
                        // the search goes backward (CmdPlySrh, 0x2000) from the event time alone.
                        string strEvtTime = Marshal.PtrToStringUni(cs.lpData);

                        if (string.IsNullOrEmpty(RmpbObj.WantPlayfName))
                        {
                            RmpbObj.State |= 0x2000u;
                            siObj.f.code = ftpTL.mode.CmdPlySrh;
                            siObj.f.cmd = RmpbObj.SDfName + ";" + strEvtTime;
                            OutputDebugString("   ==>   1.(RmStatus.RmpbDownSrhEvt) " + strEvtTime);
                        }
                        else if (string.Compare(RmpbObj.WantPlayfName.Substring(RmpbObj.nAffixesPos, 17), strEvtTime) >= 0)
                        {
                            RmpbObj.State |= 0x2000u;
                            siObj.f.code = ftpTL.mode.CmdPlySrh;
                            siObj.f.cmd = RmpbObj.SDfName + ";" + strEvtTime + RmpbObj.WantPlayfName.Substring(RmpbObj.nAffixesPos, 17);

                            if ((RmpbObj.State & 0x100u) == 0x100u)
                                RmpbObj.State ^= 0x100u;
                            ProcessAesLIB(AesTL.StatusAES.ReqDecrypt, "");

                            OutputDebugString("   ==>   2.(RmStatus.RmpbDownSrhEvt) " + strEvtTime + ", " + RmpbObj.WantPlayfName.Substring(RmpbObj.nAffixesPos, 17));
                        }
                        else
                        {
                            RmpbObj.State |= 0x4000u;
                            siObj.f.code = ftpTL.mode.CmdUpSrh;
                            siObj.f.cmd = RmpbObj.SDfName + ";" + strEvtTime + RmpbObj.WantPlayfName.Substring(RmpbObj.nAffixesPos, 17);

                            if ((RmpbObj.State & 0x100u) == 0x100u)
                                RmpbObj.State ^= 0x100u;
                            ProcessAesLIB(AesTL.StatusAES.ReqDecrypt, "");

                            OutputDebugString("   ==>   3.(RmStatus.RmpbUpSrhEvt) " + strEvtTime + ", " + RmpbObj.WantPlayfName.Substring(RmpbObj.nAffixesPos, 17));
                        }
                        // One ProcessFtpLIB call serves all three cases, after siObj.f has been
                        // filled.
                        ProcessFtpLIB(siObj.f);

                        RmFlashDraw.Visibility = Visibility.Visible;
                    }
                }
                else if (wParam == 0x0F800080u)
                {
                    // Forwards a bare 0x10000001 request to the core.
                    siObj.m.code = 0x10000001u; siObj.m.cmd = "\0";
                    SetMSGToCore(siObj.m);
                }
                else if (wParam == 0x0F800200u)
                {
                    // StreeExit shuts down in a fixed order: reset the socket, send SET01E "0",
                    // end AES, free timers, ask the media process to exit if its window is known,
                    // free the core, delete files, wait 200 ms, kill ffmpeg, unload the core
                    // module, end the thread, then kill this process.
                    if (string.Compare("StreeExit", Marshal.PtrToStringUni(cs.lpData)) == 0)
                    {
                        if (StreeObj.s != null)
                        {
                            sock.ManualResetFunc(StreeObj.s);
                            StreeObj.s = null;
                        }

                        siObj.m.code = C2CMSG.MSG_C2C_SET01E; siObj.m.cmd = "0";
                        SetMSGToCore(siObj.m);

                        ProcessAesLIB(AesTL.StatusAES.Exit, null);

                        if (timeLIB != null) timeLIB.FreeTimerCnt();

                        if (ptrMediaHwnd != IntPtr.Zero)
                        {
                            ST2MediaProcess("mExit,");
                            // This handler runs only if the window unloads before the process kill
                            // further down ends everything.
                            this.Unloaded += (s, x) => { MediaCtrl.Dispose(); };
                        }

                        FreeCoreFunc();
                        AllFileDelete("None", "exit app");
                        Thread.Sleep(200);
                        Talnono.KillProcess("ffmpeg");
                        NativeMethods.FreeLibrary(nhCoreModule);
                        hTerminalThread();
                        Process.GetCurrentProcess().Kill();
                    }
                    else if (string.Compare("RebootSTCAM", Marshal.PtrToStringUni(cs.lpData)) == 0)
                    {
                        ///////// Core 失去SD-Card 連線 ////////////////////////////////
                        siObj.m.code = 0x20000004u; siObj.m.cmd = "\0";
                        // RebootSTCAM sends 0x20000004, zeroes both counters, empties the SD list
                        // and current name, selects the Live tab and disables replay before
                        // showing the prompt with state 4.
                        SetMSGToCore(siObj.m);

                        CntObj.set01eCnt = 0; CntObj.set01hCnt = 0; LiveTab.IsSelected = true; RPTab.IsEnabled = false;
                        RmpbObj.SDfName = ""; RmpbObj.WantPlayfName = "";

                        falObj.State = 4u;
                        falObj.Language = FenvaTor.Properties.Settings.Default.LanguageDict;
                        falObj.MainHandle = wndHelper.Handle;
                        // Widens the prompt in steps of 90, 100, 110, 120 and 132 parts of 204 of
                        // the window width until it reaches 450. For example, width 816 gives 360,
                        // 400, 440, then 480 and stops. Width 680 ends at 440 after the last step.
                        LiSetFALPrompt.Width = 90 * Width / 204.0; if (LiSetFALPrompt.Width < 450) LiSetFALPrompt.Width = 100 * Width / 204.0; if (LiSetFALPrompt.Width < 450) LiSetFALPrompt.Width = 110 * Width / 204.0;
                        if (LiSetFALPrompt.Width < 450) LiSetFALPrompt.Width = 120 * Width / 204.0; if (LiSetFALPrompt.Width < 450) LiSetFALPrompt.Width = 132 * Width / 204.0;
                        LiSetFALPrompt.ShowDialog(falObj);
                    }
                }

                // Payload parsing for every code that reaches here. The keyword chains below are
                // separate ifs, so data[0] is tested against each chain in turn.
                if (cs.cbData != 0)
                {
                    // Splits on }, comma and ;, dropping empty parts, so data[0] is the keyword.
                    // For example, "cbDnAviSCS;ab.avi" gives ["cbDnAviSCS", "ab.avi"].
                    string[] data = Marshal.PtrToStringUni(cs.lpData).
                        Split(new string[] { "}", ",", ";" }, StringSplitOptions.RemoveEmptyEntries);

                    if (data.Length == 0) { return; }

                    if (string.Compare("Mp2MainHwnd", data[0]) == 0) {               
                        // For Mp2MainHwnd, dwData carries the media window handle. It is stored
                        // and later tested against IntPtr.Zero before ST2MediaProcess is used on
                        // exit.
                        ptrMediaHwnd = cs.dwData;

                        // Sends mInitialParam with fields joined by }: save path, password,
                        // language and NoPwdNeeded. The saved VideoPwd is used when set, otherwise
                        // a fixed string. A trailing }00 is added when a browse file is pending.
                        if (string.IsNullOrEmpty(syObj.VideoPwd))
                        {
                            if (!string.IsNullOrEmpty(strBrwFile))
                                ST2MediaProcess("mInitialParam}" + FenvaTor.Properties.Settings.Default.VideoSavePath + "}123456}" +
                                    FenvaTor.Properties.Settings.Default.LanguageDict + "}" + FenvaTor.Properties.Settings.Default.NoPwdNeeded.ToString() + "}00");
                            else
                                ST2MediaProcess("mInitialParam}" + FenvaTor.Properties.Settings.Default.VideoSavePath + "}123456}" +
                                    FenvaTor.Properties.Settings.Default.LanguageDict + "}" + FenvaTor.Properties.Settings.Default.NoPwdNeeded.ToString());

                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(strBrwFile))
                                ST2MediaProcess("mInitialParam}" + FenvaTor.Properties.Settings.Default.VideoSavePath + "}" + syObj.VideoPwd + "}" +
                                    FenvaTor.Properties.Settings.Default.LanguageDict + "}" + FenvaTor.Properties.Settings.Default.NoPwdNeeded.ToString() + "}00");
                            else
                                ST2MediaProcess("mInitialParam}" + FenvaTor.Properties.Settings.Default.VideoSavePath + "}" + syObj.VideoPwd + "}" +
                                    FenvaTor.Properties.Settings.Default.LanguageDict + "}" + FenvaTor.Properties.Settings.Default.NoPwdNeeded.ToString());
                        }
                        if (!string.IsNullOrEmpty(strBrwFile))
                        {
                            // strBrwFile holds the whole Mp2MainDelete payload, so removing
                            // "Mp2MainDelete," leaves the file part. For example,
                            // "Mp2MainDelete,x.avi" is sent as "mReBrwFile,x.avi". It is cleared
                            // so it is sent once.
                            ST2MediaProcess("mReBrwFile," + strBrwFile.Replace("Mp2MainDelete,", ""));
                            strBrwFile = null;
                        }

                    }
                    else if (string.Compare("Net2MainWeb80211", data[0]) == 0) {
                        OutputDebugString("ssid password received");
                        // Uses an empty password when no second field arrived.
                        SSIDPWDText.Password = SSIDPWDText1.Password = (data.Length > 1) ? data[1] : "";
                    }
                    else if (string.Compare("Mp2MainDelete", data[0]) == 0){   // Teriminal EXIT
                        OutputDebugString(Marshal.PtrToStringUni(cs.lpData));

                        // Mp2MainDelete marks the media process as gone. The handle is cleared and
                        // the Locate tab enabled.
                        this.Unloaded += (s, x) => { MediaCtrl.Dispose(); };

                        ptrMediaHwnd = IntPtr.Zero;

                        LocTab.IsEnabled = true;

                        if (data.Length > 1)
                        {
                            // A second field means a file to reopen. The whole payload is kept in
                            // strBrwFile for the next Mp2MainHwnd, the child process is killed,
                            // MediaCtrl is marked not running and LStatus gets the reboot flag.
                            if (!string.IsNullOrEmpty(data[1]))
                            {
                                strBrwFile = Marshal.PtrToStringUni(cs.lpData);                          
                                MediaCtrl._iscreated = false; MediaCtrl._childp.Kill();
                                MediaCtrl._appWin = IntPtr.Zero; MediaCtrl._running = false; LStatus |= StatusL.reboot;
                            }
                        }
                    }

                    // Moves this window to follow the media window, but only while MediaCtrl
                    // reports running. The coordinates arrive as decimal strings and are offset by
                    // wpfFrame and the Locate tab height.
                    if (string.Compare("Mp2StMouseLeftBtn", data[0]) == 0 && data.Length > 2) {             
                        if (MediaCtrl._running) {
                            Left = Convert.ToDouble(data[1]) - wpfFrame;
                            Top = Convert.ToDouble(data[2]) - wpfFrame - (int)LocTab.Height;
                        }
                    }
                    else if (string.Compare("Mp2StTopMost", data[0]) == 0 && data.Length > 2) {             
                        if (MediaCtrl._running) {
                            // Turning Topmost on and then off raises the window above the others
                            // without leaving it pinned.
                            Topmost = true;
                            Left = Convert.ToDouble(data[1]) - wpfFrame;
                            Top = Convert.ToDouble(data[2]) - wpfFrame - (int)LocTab.Height;
                            Topmost = false;
                        }
                    }
                    else if (string.Compare("StreeSnapShot", data[0]) == 0 && data.Length > 2) {
                        // StreeSnapShot forwards the raw payload, not the split fields, to the
                        // core as 0x48000000.
                        siObj.m.code = 0x48000000u;
                        siObj.m.cmd = Marshal.PtrToStringUni(cs.lpData);
                        OutputDebugString("<< siObj.m.cmd: >> " + siObj.m.cmd);
                        SetMSGToCore(siObj.m);
                    }

                    if (string.Compare("cbNetHwnd", data[0]) == 0) {

                        // With a zero handle, STNet is killed and started again. With a non-zero
                        // handle, it is stored in ptrNetHwnd and RunNetAdapter runs.
                        if (cs.dwData == IntPtr.Zero) {
                            Talnono.KillProcess("STNet");
                            RunSTNetProcess();
                        }
                        else {
                            ptrNetHwnd = cs.dwData; RunNetAdapter();
                        }
                    }
                    else if (string.Compare("cbNetSsidPwd", data[0]) == 0)
                    {
                        // The password update is queued through the Dispatcher, and the lambda
                        // captures data.
                        this.Dispatcher.BeginInvoke((Action)(() => {
                            OutputDebugString("ssid-pwd received");
                            SSIDPWDText.Password = SSIDPWDText1.Password = data[1];
                        }));
                    }
                    else if (string.Compare("cbDnAviSCS", data[0]) == 0) //Success to copy avi file from STNet
                    {
                        // A downloaded file whose text is under 7168 characters, counted after
                        // decoding rather than as raw bytes, is dropped. STNet is asked to delete
                        // it, its entry is cut out of SDfName and the file search restarts on the
                        // shorter list. Larger files are decrypted by name.
                        if (File.Exists(Talnono.strAppData + "\\" + data[1]) == true)
                        {
                            if (File.ReadAllText(Talnono.strAppData + "\\" + data[1]).Length < 7168)
                            {
                                int nfIndex = RmpbObj.SDfName.IndexOf(data[1].Replace(".avi", ""));

                                if (nfIndex >= 0)
                                {
                                    Main2NetCopyData("DeleteFile;" + data[1].Replace(".avi", "") + ";" + RmpbObj.SDfName.Substring(nfIndex, 26));

                                    // nfIndex points at the name, so the entry with its affix
                                    // starts nAffixesPos earlier. For example, with nAffixesPos 2
                                    // and the name found at 30, 28 characters starting at 28 are
                                    // removed.
                                    string strSrhFileTmp = RmpbObj.SDfName.Substring(nfIndex - RmpbObj.nAffixesPos, 26 + RmpbObj.nAffixesPos);
                                    RmpbObj.SDfName = RmpbObj.SDfName.Replace(strSrhFileTmp, "");
                                }
                                siObj.f.code = ftpTL.mode.CmdFileSrh; siObj.f.cmd = RmpbObj.SDfName;
                                ProcessFtpLIB(siObj.f);
                            }
                            else
                            {
                                ProcessAesLIB(AesTL.StatusAES.ecbDecrypt, data[1].Replace(".avi", ""));
                            }
                        }

                        // Counts checks. Calls 1 to 15 request another CheckFileSrh; the 16th
                        // resets the counter to 0 and sends 0x40020000 to the core.
                        CntObj.DnWant01e0Cnt++;

                        if (CntObj.DnWant01e0Cnt <= 15)
                        {
                            siObj.f.code = ftpTL.mode.CheckFileSrh; ProcessFtpLIB(siObj.f);
                        }
                        else
                        {
                            CntObj.DnWant01e0Cnt = 0;
                            siObj.m.code = 0x40020000u; siObj.m.cmd = "\0";
                            SetMSGToCore(siObj.m);
                        }

                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                    }
                    else if (string.Compare("cbPlayAviSCS", data[0]) == 0) //Success to copy avi-file to play from STNet
                    {
                        if (File.Exists(Talnono.strAppData + "\\" + data[1]) == true)
                        {
                            try
                            {
                                // Same small-file handling as cbDnAviSCS, with DnfileCnt stepped
                                // back but never below 0.
                                if (File.ReadAllText(Talnono.strAppData + "\\" + data[1]).Length < 7168)
                                {
                                    if (RmpbObj.DnfileCnt != 0) RmpbObj.DnfileCnt--;

                                    OutputDebugString(" < 8KB, (0)" + data[1]);

                                    int nfIndex = RmpbObj.SDfName.IndexOf(data[1].Replace(".avi", ""));

                                    if (nfIndex >= 0)
                                    {
                                        Main2NetCopyData("DeleteFile;" + data[1].Replace(".avi", "") + ";" + RmpbObj.SDfName.Substring(nfIndex, 26));

                                        string strSrhFileTmp = RmpbObj.SDfName.Substring(nfIndex - RmpbObj.nAffixesPos, 26 + RmpbObj.nAffixesPos);
                                        RmpbObj.SDfName = RmpbObj.SDfName.Replace(strSrhFileTmp, "");
                                    }
                                    siObj.f.code = ftpTL.mode.CmdFileSrh; siObj.f.cmd = RmpbObj.SDfName;
                                    ProcessFtpLIB(siObj.f);

                                    // If the dropped file was the wanted one, WantPlayfName moves
                                    // to the entry now at the same index, which after the removal
                                    // is the next file.
                                    if (string.IsNullOrEmpty(RmpbObj.WantPlayfName) == false)
                                    {
                                        if (string.Compare(RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length - 26, 26), data[1].Replace(".avi", "")) == 0)
                                        {
                                            RmpbObj.WantPlayfName = RmpbObj.SDfName.Substring(nfIndex - RmpbObj.nAffixesPos, 26 + RmpbObj.nAffixesPos);

                                            OutputDebugString(" < 8KB, (2)" + RmpbObj.WantPlayfName);
                                        }
                                    }
                                }
                                else
                                {
                                    // For a larger file, decrypt it, and report ok for it when it
                                    // is the wanted file. Exceptions from any of these steps are
                                    // discarded by the empty catch.
                                    ProcessAesLIB(AesTL.StatusAES.ecbDecrypt, data[1].Replace(".avi", ""));

                                    if (string.Compare(data[1].Replace(".avi", ""), RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length - 26, 26)) == 0)
                                        ProcessAesLIB(AesTL.StatusAES.ok, RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length - 26, 26));
                                }
                            }
                            catch
                            {
                            }
                        }

                        // During a download only bits 0x40 and 0x10 are cleared.
                        if ((RmpbObj.State & 0x400000u) == 0x400000u)
                        {
                            OutputDebugString("cbPlayAviSCS : RmStatus.DnLoadING");
                            if ((RmpbObj.State & 0x40u) == 0x40u)
                                RmpbObj.State ^= 0x40u;

                            if ((RmpbObj.State & 0x10u) == 0x10u)
                                RmpbObj.State ^= 0x10u;
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(RmpbObj.WantPlayfName) == false)
                            {
                                // If the wanted file is not yet present locally, the core is sent
                                // SET01H with its .avi name, prefixed with the SD directory when
                                // the name contains a slash, and 0x10 is set.
                                if (File.Exists(Talnono.strAppData + "\\" + RmpbObj.WantPlayfName.Substring
                                    (RmpbObj.WantPlayfName.Length - 26, 26) + ".avi") == false)
                                {
                                    OutputDebugString("cbPlayAviSCS : avi-file isn't Contains " + RmpbObj.WantPlayfName);

                                    if ((RmpbObj.State & 0x40u) == 0x40u)
                                        RmpbObj.State ^= 0x40u;
                                    if (string.IsNullOrEmpty(RmpbObj.SDfName) == false) CntObj.set01hCnt = 1;

                                    siObj.m.code = C2CMSG.MSG_C2C_SET01H; 
                                    if (RmpbObj.WantPlayfName.Contains("/"))
                                        siObj.m.cmd = "/mnt/sdcard/FenvaTor/" + RmpbObj.WantPlayfName + ".avi\0";
                                    else
                                        siObj.m.cmd = RmpbObj.WantPlayfName + ".avi\0";
                                    SetMSGToCore(siObj.m);

                                    RmpbObj.State |= 0x10u;
                                }
                                else
                                {
                                    // Post-increment: values 0 to 9 pass, so starting from 0 there
                                    // are ten PlayFileSrh rounds. The eleventh call clears 0x10,
                                    // sets 0x1 and sends SET01E "0".
                                    if ((RmpbObj.DnfileCnt++) <= 9)
                                    {
                                        siObj.f.code = ftpTL.mode.PlayFileSrh; ProcessFtpLIB(siObj.f);

                                        if ((RmpbObj.State & 0x1u) == 0x1u)
                                            RmpbObj.State ^= 0x1u;
                                    }
                                    else
                                    {
                                        if ((RmpbObj.State & 0x10u) == 0x10u)
                                            RmpbObj.State ^= 0x10u;

                                        OutputDebugString("cbPlayAviSCS : RmpbObj.DnfileCnt > 9");
                                        RmpbObj.State |= 0x1u;

                                        siObj.m.code = C2CMSG.MSG_C2C_SET01E; siObj.m.cmd = "0";
                                        SetMSGToCore(siObj.m);
                                    }
                                }
                            }
                            else
                            {
                                OutputDebugString("cbPlayAviSCS  , RmpbObj.WantPlayfName is null ");
                            }                      
                        }
                    }
                    else if (string.Compare("cbDnlstSCS", data[0]) == 0) //Success to copy List-file from STNet
                    {
                        // Handled only for the first list, while SDfName is empty. It requests
                        // event.txt and keeps the affix text after "cbDnlstSCS;" for later
                        // rebuilds of SDfName.
                        if (string.IsNullOrEmpty(RmpbObj.SDfName))
                        {
                            CntObj.set01mCnt = 1; Main2NetCopyData("DnFile;event.txt");
                            strAffiexTmp = (Marshal.PtrToStringUni(cs.lpData)).Replace("cbDnlstSCS;", "");
                            RmpbObj.SDfName = SortSdList(File.ReadAllText(Talnono.strAppData + "\\sd_file.lst").
                                Replace("/mnt/sdcard/FenvaTor/", "").Replace("\r", "").Replace("\n", "").Replace(".avi", ";").Replace(".jpg", ";").
                                Replace(".AVI", "").Replace(".", ""), strAffiexTmp);

                            // For firmware outside the "2000" to "3000" range, a CmdPlySrh starts
                            // from the last entry's timestamp, passed through StringToDateTime
                            // with -120, provided the list is not empty.
                            if (string.IsNullOrEmpty(StructVendor.G1.cmd3.fw_version))
                                MessageBox.Show("MainBoard firmware version is null...");
                            else if ((string.Compare(StructVendor.G1.cmd3.fw_version.Substring(1), "2000") < 0) ||
                                (string.Compare(StructVendor.G1.cmd3.fw_version.Substring(1), "3000") >= 0)) {
                                if (!string.IsNullOrEmpty(RmpbObj.SDfName)) {
                                    RmpbObj.State |= 0x2000000u;
                                    siObj.f.code = ftpTL.mode.CmdPlySrh;
                                    siObj.f.cmd = RmpbObj.SDfName + ";" + StringToDateTime(RmpbObj.SDfName.Substring(RmpbObj.SDfName.Length - 26, 17), -120).ToString("yy-MM-dd_HH-mm-ss");
                                    ProcessFtpLIB(siObj.f);
                                }
                            }

                            // Bit 0x4000000, if set, re-enables the System and Locate tabs through
                            // the Dispatcher and is cleared at once.
                            if ((RmpbObj.State & 0x4000000u) == 0x4000000u)
                            {
                                this.Dispatcher.BeginInvoke((Action)(() => {
                                    SysTab.IsEnabled = true; LocTab.IsEnabled = true;
                                }));
                                RmpbObj.State ^= 0x4000000u;
                            }
                        }
                    }
                    else if (string.Compare("cbDnlstFAL", data[0]) == 0)
                    {
                        // A failed list download disables the replay tab.
                        this.Dispatcher.BeginInvoke((Action)(() => {
                            RPTab.IsEnabled = false;
                        }));
                    }
                    else if (string.Compare("cbDnevtSCS", data[0]) == 0)
                    {
                        // Reads event.txt with line breaks removed and looks for the last "Time
                        // sync. " marker (11 characters) after position 0. The text up to the next
                        // * is split on _, ', space and ;.
                        string strDetialInfo = File.ReadAllText(Talnono.strAppData + "\\event.txt").Replace("\r", "").Replace("\n", "");

                        if (strDetialInfo.LastIndexOf("Time sync. ") > 0)
                        {
                            int nIdx = strDetialInfo.LastIndexOf("Time sync. ") + 11;
                            int nLen = strDetialInfo.Substring(nIdx).IndexOf("*");
                            string[] words = strDetialInfo.Substring(nIdx, nLen).
                            Split(new string[] { "_", "'", " ", ";" }, StringSplitOptions.RemoveEmptyEntries);

                            if (words.Length > 5)
                            {
                                // Six or more words give two coordinate lines with the hemisphere
                                // letter first. For example, 24 30 15N 120 45 10E becomes
                                // N24°30'15'' and E120°45'10''.
                                RmpbObj.GpsInfo =
                                    words[2].Substring(words[2].Length - 1, 1) + words[0] + "°" + words[1] + "'" + words[2].Substring(0, words[2].Length - 1) + "''\r\n" +
                                    words[5].Substring(words[5].Length - 1, 1) + words[3] + "°" + words[4] + "'" + words[5].Substring(0, words[5].Length - 1) + "''";
                            }
                            else
                            {
                                // With too few words, the text is cut before this marker and the
                                // previous marker is tried, up to two earlier ones. nIdx > 10
                                // means a marker was found, since a miss gives -1 + 11 = 10.
                                strDetialInfo = strDetialInfo.Substring(0, nIdx - 11);

                                nIdx = strDetialInfo.LastIndexOf("Time sync. ") + 11;
                                nLen = (nIdx > 10) ? strDetialInfo.Substring(nIdx).IndexOf("*") : 0;
                                words = (nIdx > 10) ? strDetialInfo.Substring(nIdx, nLen).
                                Split(new string[] { "_", "'", " ", ";" }, StringSplitOptions.RemoveEmptyEntries) : new string[0];

                                if (words.Length > 5)
                                {
                                    RmpbObj.GpsInfo =
                                        words[2].Substring(words[2].Length - 1, 1) + words[0] + "°" + words[1] + "'" + words[2].Substring(0, words[2].Length - 1) + "''\r\n" +
                                        words[5].Substring(words[5].Length - 1, 1) + words[3] + "°" + words[4] + "'" + words[5].Substring(0, words[5].Length - 1) + "''";
                                }
                                else
                                {
                                    strDetialInfo = strDetialInfo.Substring(0, Math.Max(nIdx - 11, 0));

                                    nIdx = strDetialInfo.LastIndexOf("Time sync. ") + 11;
                                    nLen = (nIdx > 10) ? strDetialInfo.Substring(nIdx).IndexOf("*") : 0;
                                    words = (nIdx > 10) ? strDetialInfo.Substring(nIdx, nLen).
                                    Split(new string[] { "_", "'", " ", ";" }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
                                    if (words.Length > 5)
                                    {
                                        RmpbObj.GpsInfo =
                                            words[2].Substring(words[2].Length - 1, 1) + words[0] + "°" + words[1] + "'" + words[2].Substring(0, words[2].Length - 1) + "''\r\n" +
                                            words[5].Substring(words[5].Length - 1, 1) + words[3] + "°" + words[4] + "'" + words[5].Substring(0, words[5].Length - 1) + "''";
                                    }
                                }
                            }
                        }

                        // The event file goes to strVideoSavePath\siteNo_camName\event.txt. The
                        // folder is created only when siteNo is set. An old file is deleted first
                        // because File.Move does not overwrite, and failures are only logged.
                        if (string.IsNullOrEmpty(StructVendor.G1.cmd6.siteNo) == false)
                        {
                            if (Directory.Exists(strVideoSavePath + "\\" + StructVendor.G1.cmd6.siteNo + "_" +
                                StructVendor.G1.cmd6.camName) == false)
                                Directory.CreateDirectory(strVideoSavePath + "\\" + StructVendor.G1.cmd6.siteNo + "_" +
                                    StructVendor.G1.cmd6.camName);
                        }
                        if (File.Exists(strVideoSavePath + "\\" + StructVendor.G1.cmd6.siteNo + "_" +
                            StructVendor.G1.cmd6.camName + "\\event.txt") == true)
                        {
                            try
                            {
                                File.Delete(strVideoSavePath + "\\" + StructVendor.G1.cmd6.siteNo + "_" +
                                    StructVendor.G1.cmd6.camName + "\\event.txt");
                            }
                            catch
                            {
                                OutputDebugString("#### event file delete error! \r\n");
                            }
                        }
                        try
                        {
                            File.Move(Talnono.strAppData + "\\event.txt",
                                strVideoSavePath + "\\" + StructVendor.G1.cmd6.siteNo + "_" + StructVendor.G1.cmd6.camName + "\\event.txt");
                        }
                        catch
                        {
                            OutputDebugString("#### event file move error! \r\n");
                        }
                    }

                    // Shows the DnLogPromptMSG prompt, then moves log.txt to the same folder the
                    // same way, replacing an old copy. Errors are discarded.
                    if (string.Compare("cbDnlogSCS", data[0]) == 0)
                    {
                        DnLogPromptMSG.ShowError(FenvaTor.Properties.Settings.Default.LanguageDict);
                        try
                        {
                            if (File.Exists(strVideoSavePath + "\\" + StructVendor.G1.cmd6.siteNo + "_" +
                                StructVendor.G1.cmd6.camName + "\\log.txt") == true)
                                File.Delete(strVideoSavePath + "\\" + StructVendor.G1.cmd6.siteNo + "_" +
                                StructVendor.G1.cmd6.camName + "\\log.txt");
                            File.Move(Talnono.strAppData + "\\log.txt",
                                strVideoSavePath + "\\" + StructVendor.G1.cmd6.siteNo + "_" +
                                StructVendor.G1.cmd6.camName + "\\log.txt");
                        }
                        catch
                        {
                        }
                    }
                    else if (string.Compare("cbDnlogFAL", data[0]) == 0) ////// Teriminal STFTP-FQDN EXIT
                    {
                        // A failed log download sets syObj bit 0x1 and a failed event download
                        // sets 0x2. Each then sends SET01E "1".
                        syObj.State |= 0x1u;
                        siObj.m.code = C2CMSG.MSG_C2C_SET01E;
                        CntObj.set01eCnt = 1;
                        siObj.m.cmd = "1";
                        SetMSGToCore(siObj.m);
                    }
                    else if (string.Compare("cbDnevtFAL", data[0]) == 0) ///// Teriminal STFTP-FQDN EXIT
                    {
                        syObj.State |= 0x2u;
                        siObj.m.code = C2CMSG.MSG_C2C_SET01E;
                        CntObj.set01eCnt = 1;
                        siObj.m.cmd = "1";
                        SetMSGToCore(siObj.m);
                    }
                    else if (string.Compare("cbDnAviFAL", data[0]) == 0)
                    {
                        // The first failure of a name during a download stores it in strDnFailTmp,
                        // sets 0x400 and sends SET01E "1". A second failure of the same name
                        // removes its entry as for small files and clears strDnFailTmp. Outside a
                        // download, a first failure changes nothing.
                        if (string.Compare(strDnFailTmp, data[1].Replace(".avi", "")) == 0)
                        {
                            int nfIndex = RmpbObj.SDfName.IndexOf(data[1].Replace(".avi", ""));

                            if (nfIndex >= 0)
                            {
                                Main2NetCopyData("DeleteFile;" + data[1].Replace(".avi", "") + ";" + RmpbObj.SDfName.Substring(nfIndex, 26));

                                string strSrhFileTmp = RmpbObj.SDfName.Substring(nfIndex - RmpbObj.nAffixesPos, 26 + RmpbObj.nAffixesPos);
                                RmpbObj.SDfName = RmpbObj.SDfName.Replace(strSrhFileTmp, "");

                                siObj.f.code = ftpTL.mode.CmdFileSrh; siObj.f.cmd = RmpbObj.SDfName; ProcessFtpLIB(siObj.f);

                                strDnFailTmp = null;
                            }
                        }
                        else
                        {
                            if ((RmpbObj.State & 0x400000u) == 0x400000u)
                            {
                                strDnFailTmp = data[1].Replace(".avi", "");
                                RmpbObj.State |= 0x400u;

                                siObj.m.code = C2CMSG.MSG_C2C_SET01E;
                                CntObj.set01eCnt = 1;
                                siObj.m.cmd = "1";
                                SetMSGToCore(siObj.m);
                            }
                        }
                    }
                    else if (string.Compare("cbH264wFile", data[0]) == 0)
                    {
                        // Progress: data[1] is the index of the entry being written, parsed as
                        // unsigned decimal. The percentage updates only while DnNowPos lies
                        // strictly between DnStartPos and DnEndPos - 2 and an end is set. The
                        // 26-character name at that index, without its affix, is queued in
                        // lstRemovefName.
                        RmpbObj.wH264NowPos = Convert.ToUInt32(data[1]);

                        if (RmpbObj.DnNowPos > RmpbObj.DnStartPos && RmpbObj.DnNowPos < RmpbObj.DnEndPos - 2 && RmpbObj.DnEndPos != 0)
                            RmDnload.UiPercentageUpdate(RmpbObj);
                        lstRemovefName.Add(RmpbObj.SDfName.Substring((26 + RmpbObj.nAffixesPos) * (int)RmpbObj.wH264NowPos + RmpbObj.nAffixesPos, 26));
                    }
                    else if (string.Compare("cbH264wEnd", data[0]) == 0)
                    {
                        // End of write. Leaves download mode as stop download does, records the
                        // final index, clears the marks, refreshes the percentage once more and
                        // forgets WantPlayfName.
                        if ((RmpbObj.State & 0x10000u) == 0x10000u) RmpbObj.State ^= 0x10000u;

                        if ((RmpbObj.State & 0x400000u) == 0x400000u) RmpbObj.State ^= 0x400000u;
                        if ((RmpbObj.State & 0x10u) == 0x10u) RmpbObj.State ^= 0x10u;

                        siObj.m.code = 0x40004000u; siObj.m.cmd = "\0";
                        SetMSGToCore(siObj.m);

                        RmpbObj.State |= 0x1u; RmpbObj.wH264NowPos = Convert.ToUInt32(data[1]);
                        vSlider.SetOFF_StartShears(); vSlider.SetOFF_EndShears(RmpbObj); Rm1Ctrl.BtnRecovery();
                        RmpbObj.DnStartfName = null;

                        if (RmpbObj.DnNowPos > RmpbObj.DnStartPos) RmDnload.UiPercentageUpdate(RmpbObj);

                        RmpbObj.WantPlayfName = null;

                        // The list is rebuilt from sd_file.lst and reloaded only when that file
                        // exists.
                        if (File.Exists(Talnono.strAppData + "\\sd_file.lst") == true)
                        {
                            RmpbObj.SDfName = SortSdList(File.ReadAllText(Talnono.strAppData + "\\sd_file.lst").
                                Replace("/mnt/sdcard/FenvaTor/", "").Replace("\r", "").Replace("\n", "").Replace(".avi", ";").Replace(".jpg", ";").
                                Replace(".AVI", "").Replace(".", ""), strAffiexTmp);

                            siObj.f.code = ftpTL.mode.ReloadFileSrh; siObj.f.cmd = RmpbObj.SDfName;
                            ProcessFtpLIB(siObj.f);
                        }                    
                    }

                    // AesCiphertext forwards data[1] to the core as a DTM message.
                    if (string.Compare("AesCiphertext", data[0]) == 0)
                    {
                        siObj.m.code = C2CMSG.MSG_C2C_DTM; siObj.m.cmd = data[1]; SetMSGToCore(siObj.m);
                        OutputDebugString("AesEncrytText: " + data[1] + " \r\n");
                    }
                }
            }
        }
    }
}
