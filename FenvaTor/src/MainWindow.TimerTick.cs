/*
 * Handles a periodic timer event and acts only when its status code is Time. Each such tick moves
 * a shared clock forward one second and steps counters and State bits on shared objects (RmpbObj,
 * CntObj, syObj) that other code arms. Work that touches WPF controls is queued on the window's
 * dispatcher with BeginInvoke. Counters, file deletion and messages to the core run directly on
 * the calling thread. Most branches work as small state machines: a counter or bit is set
 * elsewhere, this handler advances it once per tick, and at a threshold it fires an action or log,
 * then resets the counter or clears the bit with XOR.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Windows.Resources;
using System.Globalization;
using System.Windows.Threading;

using System.Net.NetworkInformation;
using TalveNia;
using EvsaVan;

namespace FenvaTor
{
    public partial class MainWindow : Window
    {
        protected internal void ReceivedTimeEvent(object sender, EventArgs e)
        {
            timerCnt.TimeEventArgs arg = e as timerCnt.TimeEventArgs;
            if (arg.Data.code == timerCnt.Status.Time)
            {
                #region ### CURRENT TIME
                // A year of 1970 or earlier means the clock is left untouched. Otherwise DateTime
                // handles every rollover, so 23:59:59 becomes 00:00:00 of the next day, and the
                // parts are written back through formatted strings.
                if (StructVendor.G1.cmd5.Year > 1970)
                {
                    DateTime t = new DateTime(StructVendor.G1.cmd5.Year, StructVendor.G1.cmd5.Month, StructVendor.G1.cmd5.Day, StructVendor.G1.cmd5.Hour, StructVendor.G1.cmd5.Minute, StructVendor.G1.cmd5.Second).AddSeconds(1);
                    StructVendor.G1.cmd5.Year = Convert.ToInt16(t.ToString("yyyy"));
                    StructVendor.G1.cmd5.Month = Convert.ToByte(t.ToString("MM"));
                    StructVendor.G1.cmd5.Day = Convert.ToByte(t.ToString("dd"));
                    StructVendor.G1.cmd5.Hour = Convert.ToByte(t.ToString("HH"));
                    StructVendor.G1.cmd5.Minute = Convert.ToByte(t.ToString("mm"));
                    StructVendor.G1.cmd5.Second = Convert.ToByte(t.ToString("ss"));
                }
                #endregion

                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    #region ### LIVE
                    // Shows the frames drawn since the last tick, then zeroes the counter, so the
                    // value is frames per tick interval. PadLeft makes 7 display as 07FPS.
                    fpsLab.Content = LiObj.FrameDrawCnt.ToString().PadLeft(2, '0') + "FPS";
                    LiObj.FrameDrawCnt = 0;

                    if (RmpbObj.frameCnt > 1) Rm1Ctrl.UiDateTimeInstantDynamicDisplay(RmpbObj);

                    if ((syObj.State & (uint)SYS_STS.FORMAT) == (uint)SYS_STS.FORMAT)
                    {
                        if (LiveTab.IsEnabled)
                        {
                            // The format flag clears itself after more than 90 ticks with the Live
                            // tab enabled. The count only grows while the tab is enabled.
                            CntObj.formatEventCnt++;
                            if (CntObj.formatEventCnt > 90)
                            {
                                // XOR clears FORMAT here because the enclosing test proved the bit
                                // is set. The same pattern is used for reboot, prevERRORhandle and
                                // SharedMemory_Upd below.
                                syObj.State ^= (uint)SYS_STS.FORMAT;
                                RPTab.IsEnabled = true;
                            }
                        }
                    }
                    #endregion

                    #region ### LOC
                    if ((LStatus & StatusL.reboot) == StatusL.reboot)
                    {
                        MediaCtrl.Visibility = System.Windows.Visibility.Visible;
                        MediaCtrl.PosY = (int)LocTab.Height + wpfFrame; MediaCtrl.PosX = wpfFrame; MediaCtrl.MapWidth = (TabCtrl.Width - 2 * wpfFrame);
                        // Keeps the map at a 1248:790 aspect ratio, so a width of 624 gives a
                        // height of 395.
                        MediaCtrl.MapHeight = (MediaCtrl.MapWidth * 790) / 1248;
                        MediaCtrl.MainLoaded("0");
                        LStatus ^= StatusL.reboot;
                    }
                    #endregion

                    #region ### F: PLAY(PREPLAY)
                    // Runs once every 150 frames, at frameCnt 149, 299, 449 and so on.
                    if ((RmpbObj.frameCnt % 150) == 149)
                    {
                        if (!string.IsNullOrEmpty(RmpbObj.WantPlayfName))
                        {
                            // Uses an ordinal-free string comparison of the three characters that
                            // sit 23 places past the affix position against "080". Only names
                            // above it move the slider cursor.
                            if (string.Compare(RmpbObj.WantPlayfName.Substring(23 + RmpbObj.nAffixesPos, 3), "080") > 0)
                            {
                                string pStr;
                                // The 17 characters after the affix position must parse exactly as
                                // yy-MM-dd_HH-mm-ss, or ParseExact throws. Adding frameCnt / fps
                                // seconds turns the file's start stamp into the current playback
                                // time; for example, 300 frames at 30 fps adds 10 seconds.
                                DateTime dt = DateTime.ParseExact(RmpbObj.WantPlayfName.Substring(0 + RmpbObj.nAffixesPos, 17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture);
                                dt = dt.AddSeconds(RmpbObj.frameCnt / RmpbObj.fps);
                                // Drops any prefix before the affix position and keeps everything
                                // after the 17-character stamp unchanged.
                                pStr = dt.ToString("yy-MM-dd_HH-mm-ss") + RmpbObj.WantPlayfName.Substring(RmpbObj.nAffixesPos + 17);
                                vSlider.PointCursor(pStr, 1);
                            }
                        }
                    }
                    #endregion
                }), null);

                #region ### ERR
                /* #PLAY */
                if (!string.IsNullOrEmpty(RmpbObj.NotOpenfName))
                {
                    // Starting from 0, the count passes 3 on the fifth tick that NotOpenfName is
                    // still set. At that point the failed file is reported through ProcessFtpLIB
                    // and the retry state is cleared.
                    if (RmpbObj.RePlayCnt > 3)
                    {
                        siObj.f.code = ftpTL.mode.fFileNot;
                        siObj.f.cmd = RmpbObj.SDfName + ";" + RmpbObj.NotOpenfName;
                        ProcessFtpLIB(siObj.f);

                        RmpbObj.RePlayCnt = 0;
                        RmpbObj.NotOpenfName = null;
                    }
                    // This still runs after the reset above and leaves the count at 1. Because
                    // NotOpenfName is now null, the branch is skipped until another name is set.
                    RmpbObj.RePlayCnt++;
                }

                /* #DIRECT + ERROR(MsgUpLimit, PulseNN) */
                if ((RmpbObj.State & (uint)RmStatus.prevERRORhandle) == (uint)RmStatus.prevERRORhandle && (RmpbObj.State & (uint)RmStatus.DirectING) == (uint)RmStatus.DirectING)
                {
                    // The set01q request goes out once, on the third tick of this state. The fifth
                    // tick clears prevERRORhandle, which ends the branch. The counter is not reset
                    // here.
                    RmpbObj.CHKDnfINGCnt++;
                    if (RmpbObj.CHKDnfINGCnt == 3)
                    {
                        // Arms the set01h timeout below, but only when there is an SD file name
                        // for it to watch.
                        if (!string.IsNullOrEmpty(RmpbObj.SDfName)) CntObj.set01hCnt = 1;
                        siObj.m.code = C2CMSG.MSGtoCore | C2CMSG.set01q;
                        // Names containing "/" get a fixed storage path prefix. Both forms end
                        // with ".avi" and a trailing NUL character.
                        if (RmpbObj.WantPlayfName.Contains("/")) siObj.m.cmd = "/mnt/sdcard/FenvaTor/" + RmpbObj.WantPlayfName + ".avi\0";
                        else siObj.m.cmd = RmpbObj.WantPlayfName + ".avi\0";
                        SetMSGToCore(siObj.m);
                    }
                    else if (RmpbObj.CHKDnfINGCnt > 4)
                    {
                        RmpbObj.State ^= (uint)RmStatus.prevERRORhandle;
                    }
                }

                /* #BAK */
                if (lstRemovefName.Count > 6 && (RmpbObj.State & (uint)RmStatus.DnLoadING) == (uint)RmStatus.DnLoadING)
                {
                    // While a download is running, up to six names are kept queued; otherwise at
                    // most one is. Each tick deletes at most one file, using the first 26
                    // characters of the oldest name, and removes that name's text from
                    // DnTotalH264.
                    SingleFileDelete(lstRemovefName[0].Substring(0, 26), "RmStatus.DnLoadING & lstRemovefName.Count > 6 ");
                    if (!string.IsNullOrEmpty(RmpbObj.DnTotalH264)) RmpbObj.DnTotalH264 = RmpbObj.DnTotalH264.Replace(lstRemovefName[0], "");
                    lstRemovefName.RemoveAt(0);
                }
                else if (lstRemovefName.Count > 1 && !((RmpbObj.State & (uint)RmStatus.DnLoadING) == (uint)RmStatus.DnLoadING))
                {
                    SingleFileDelete(lstRemovefName[0].Substring(0, 26), " !RmStatus.DnLoadING & lstRemovefName.Count > 0 ");
                    if (!string.IsNullOrEmpty(RmpbObj.DnTotalH264)) RmpbObj.DnTotalH264 = RmpbObj.DnTotalH264.Replace(lstRemovefName[0], "");
                    lstRemovefName.RemoveAt(0);
                }
                #endregion

                #region ### TIMEOUT
                /* #SET01E */
                if (CntObj.set01eCnt > 0)
                {
                    // Armed elsewhere at 1, the counter climbs by one per tick. On the tick it
                    // exceeds 9, it logs, sets RepowerATtimeout and returns to 0, which disarms
                    // it.
                    if (CntObj.set01eCnt > 9)
                    {
                        LogOut(" Don't receive a response to set01e1 for more than 10 seconds  ~\r\n");
                        RmpbObj.State |= (uint)RmStatus.RepowerATtimeout;
                        CntObj.set01eCnt = 0;
                    }
                    else CntObj.set01eCnt++;
                }

                /* #H TIMEOUT6 */
                if (CntObj.set01hCnt > 0 && !string.IsNullOrEmpty(RmpbObj.SDfName))
                {
                    // Works like the set01e timeout but with a lower threshold. It also pauses
                    // whenever SDfName is empty, because the outer test then fails.
                    if (CntObj.set01hCnt > 5)
                    {
                        LogOut(" Don't receive a response to set01h for more than 6 seconds  ~\r\n");
                        RmpbObj.State |= (uint)RmStatus.RepowerATtimeout;
                        CntObj.set01hCnt = 0;
                    }
                    else CntObj.set01hCnt++;
                }

                /* #M TIMEOUT10 */
                if (CntObj.set01mCnt > 0)
                {
                    // A value of 1 sends set01m with the MAC address written with hyphens instead
                    // of colons, then moves to 2 so it is sent only once. Past 9, the counter only
                    // logs and disarms, without setting a repower flag.
                    if (CntObj.set01mCnt == 1)
                    {
                        siObj.m.code = C2CMSG.set01m;
                        siObj.m.cmd = "0," + FenveniaObj.strNetworkMac.Replace(":", "-") + "\0";
                        SetMSGToCore(siObj.m);
                        CntObj.set01mCnt += 1;
                    }
                    else if (CntObj.set01mCnt > 9)
                    {
                        LogOut(" Don't receive a response to set01m for more than 10 seconds  ~\r\n");
                        CntObj.set01mCnt = 0;
                    }
                    else CntObj.set01mCnt += 1;
                }
                #endregion

                #region ### NET
                if (CntObj.WiReConnEndCnt > 0)
                {
                    CntObj.WiReConnEndCnt++;
                    // Armed at 1, the counter reaches 5 four ticks later. Then the route change,
                    // tab re-enabling and init00e message are queued on the dispatcher, and the
                    // counter is disarmed.
                    if (CntObj.WiReConnEndCnt == 5)
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            NetWork_RouteChange();
                            SysTab.IsEnabled = true; LocTab.IsEnabled = true;
                            siObj.m.code = C2CMSG.MSGtoCore | C2CMSG.init00e;
                            siObj.m.cmd = "1";
                            SetMSGToCore(siObj.m);
                        }), null);
                        CntObj.WiReConnEndCnt = 0;
                    }
                }

                if (CntObj.GetRegINFOCnt > 0)
                {
                    CntObj.GetRegINFOCnt++;
                    // Resets to 1 after each send, so the request repeats every second tick until
                    // other code sets the counter to 0. The MAC info request below works the same
                    // way.
                    if (CntObj.GetRegINFOCnt == 3)
                    {
                        CntObj.GetRegINFOCnt = 1;
                        SocketSendGetInfo(StructSocket.SKCMD_GET_REG_INFO);
                    }
                }

                if (CntObj.GetMacINFOCnt > 0)
                {
                    CntObj.GetMacINFOCnt++;
                    if (CntObj.GetMacINFOCnt == 3)
                    {
                        CntObj.GetMacINFOCnt = 1;
                        SocketSendGetInfo(StructSocket.SKCMD_GET_MAC_INFO);
                    }
                }
                #endregion

                #region ### RECEIVED SHARED MEMORY REFRESH ~
                if ((RmpbObj.State & (uint)RmStatus.SharedMemory_Upd) == (uint)RmStatus.SharedMemory_Upd) // Received a Video presentation
                {
                    // Clears the update bit first so the refresh runs once per update. The first
                    // process found with this name is then brought to the foreground.
                    RmpbObj.State ^= (uint)RmStatus.SharedMemory_Upd;
                    Process[] localByName = Process.GetProcessesByName("FenvaTor");
                    if (localByName.Length != 0) SetForegroundWindow(localByName[0].MainWindowHandle);
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        MediaCtrl.PosY = 0; MediaCtrl.PosX = 0; MediaCtrl.MapWidth = 2; MediaCtrl.MapHeight = 2; /* There must be */
                        MediaCtrl.MainLoaded("1");
                    }), null);
                }
                #endregion

                #region ### CHANGED NW ADAPTER ~
                if (CntObj.netChgCnt > 0)
                {
                    // Waits until the counter reaches 3, then runs a single route change and
                    // disarms the counter.
                    if (CntObj.netChgCnt == 3) { CntObj.netChgCnt = 0; NetWork_RouteChange(); }
                    else CntObj.netChgCnt++;
                }
                #endregion
            }
        }

    }
}
