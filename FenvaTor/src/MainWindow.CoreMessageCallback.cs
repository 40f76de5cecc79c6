/*
 * Routes each C2CMSG from the core to the main window by its numeric code. One group of codes
 * raises or hides the FAL prompts. Another turns Talnono_GetCMD replies into control values and
 * the live-view recording display. A third walks Talnono_SetCMD replies through chains of
 * follow-up requests, and the remaining codes drive remote playback, file-end bookkeeping and
 * socket reconnection. Progress is carried between replies in the bit flags of RmpbObj.State and
 * syObj.State, the counters in CntObj and the shared outgoing buffers siObj.m and siObj.f, so a
 * flag set by one reply decides what a later reply does; control updates queued with
 * Dispatcher.BeginInvoke run after the callback returns, while flag changes outside those lambdas
 * take effect at once.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Media.Imaging;
using FenvaTor.Properties;
using TalveNia;

namespace FenvaTor
{
    public partial class MainWindow : Window {
        /// <summary>
        /// Entry point for every message the core hands back: m.code picks the branch and m.cmd
        /// carries the text. Comparisons use string.Compare with a length, so only the first
        /// characters of m.cmd are tested and anything after them is ignored, while a cmd shorter
        /// than the tested prefix never matches. Outgoing requests reuse siObj.m and siObj.f, and
        /// each branch overwrites their code and cmd before calling SetMSGToCore or ProcessFtpLIB.
        /// </summary>
        protected internal void C2CMSG_CallBack(C2CMSG m)
        {
            // Code 0x18000000 carries three plain commands. Two of them open a FAL prompt with a
            // different falObj.State, and the third closes both prompts after asking for
            // registration info over the socket. A cmd matching none of the three prefixes is
            // ignored.
            if (m.code == 0x18000000u)
            {
                // Checked before string.Compare, so a null or empty cmd leaves falObj and both
                // prompts untouched.
                if (string.IsNullOrEmpty(m.cmd))
                    return;
                // Sixteen characters are compared, exactly the length of "AlreadyOverWrite", so
                // any text after it still matches.
                if (string.Compare("AlreadyOverWrite", 0, m.cmd, 0, 16) == 0)
                {
                    // State and Language are set on the calling thread before the prompt is
                    // queued, so the queued lambda hands over a falObj already marked 2;
                    // RebootSystem below uses 1 and SKCMD_GET_REG_INFO resets it to 0.
                    falObj.State = 2u;
                    falObj.Language = Settings.Default.LanguageDict;
                    // MainHandle is read inside the queued lambda, on the window's thread, just
                    // before the prompt receives falObj.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        falObj.MainHandle = wndHelper.Handle;
                        // Only the prompt of the selected tab is shown. With any other tab
                        // selected the lambda does nothing, but falObj keeps the state set above.
                        if (this.LiveTab.IsSelected)
                        {
                            OutputDebugString(" AlreadyOverWrite LiSetFALPrompt show! ");
                            // The width is widened in steps until it reaches 515: 90/204 of the
                            // window width, then 100, 110, 120 and finally 132 over 204. For a
                            // 1000-wide window, 441.2 and 490.2 are too small and 539.2 ends the
                            // ladder; for a 700-wide window every step stays below 515 and the
                            // last one, 452.9, is kept.
                            this.LiSetFALPrompt.Width = 90d * this.Width / 204d;
                            if (this.LiSetFALPrompt.Width < 515)
                                this.LiSetFALPrompt.Width = 100d * this.Width / 204d;
                            if (this.LiSetFALPrompt.Width < 515)
                                this.LiSetFALPrompt.Width = 110d * this.Width / 204d;
                            if (this.LiSetFALPrompt.Width < 515)
                                this.LiSetFALPrompt.Width = 120d * this.Width / 204d;
                            if (this.LiSetFALPrompt.Width < 515)
                                this.LiSetFALPrompt.Width = 132d * this.Width / 204d;
                            // ShowDialog receives the same falObj whose State, Language and
                            // MainHandle were just filled in.
                            LiSetFALPrompt.ShowDialog(falObj);
                        }
                        else if (this.RPTab.IsSelected)
                        {
                            OutputDebugString(" AlreadyOverWrite RmSetFALPrompt show! ");
                            // On the remote-playback tab RmFlashDraw is hidden before the prompt
                            // appears; the RebootSystem case leaves it as it is.
                            this.RmFlashDraw.Visibility = Visibility.Hidden;
                            // Same five-step ladder as on the live tab, with the same 515 floor.
                            this.RmSetFALPrompt.Width = 90d * this.Width / 204d;
                            if (this.RmSetFALPrompt.Width < 515)
                                this.RmSetFALPrompt.Width = 100d * this.Width / 204d;
                            if (this.RmSetFALPrompt.Width < 515)
                                this.RmSetFALPrompt.Width = 110d * this.Width / 204d;
                            if (this.RmSetFALPrompt.Width < 515)
                                this.RmSetFALPrompt.Width = 120d * this.Width / 204d;
                            if (this.RmSetFALPrompt.Width < 515)
                                this.RmSetFALPrompt.Width = 132d * this.Width / 204d;
                            RmSetFALPrompt.ShowDialog(falObj);
                        }
                    }));
                }
                else if (string.Compare("RebootSystem", 0, m.cmd, 0, 12) == 0)
                {
                    // State 1 marks the RebootSystem prompt, as opposed to 2 for AlreadyOverWrite;
                    // both cases share the Language setting and the queued MainHandle assignment.
                    falObj.State = 1u;
                    falObj.Language = Settings.Default.LanguageDict;
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        falObj.MainHandle = wndHelper.Handle;
                        if (this.LiveTab.IsSelected)
                        {
                            OutputDebugString(" RebootSystem LiSetFALPrompt show! ");
                            // This ladder stops at 450 instead of 515. A 1000-wide window gives
                            // 441.2 at the first step, still below 450, and 490.2 at the second,
                            // which is kept.
                            this.LiSetFALPrompt.Width = 90d * this.Width / 204d;
                            if (this.LiSetFALPrompt.Width < 450)
                                this.LiSetFALPrompt.Width = 100d * this.Width / 204d;
                            if (this.LiSetFALPrompt.Width < 450)
                                this.LiSetFALPrompt.Width = 110d * this.Width / 204d;
                            if (this.LiSetFALPrompt.Width < 450)
                                this.LiSetFALPrompt.Width = 120d * this.Width / 204d;
                            if (this.LiSetFALPrompt.Width < 450)
                                this.LiSetFALPrompt.Width = 132d * this.Width / 204d;
                            LiSetFALPrompt.ShowDialog(falObj);
                        }
                        else if (this.RPTab.IsSelected)
                        {
                            OutputDebugString(" RebootSystem RmSetFALPrompt show! ");
                            // Same 450 ladder for the remote-playback prompt; unlike
                            // AlreadyOverWrite, RmFlashDraw is not hidden first.
                            this.RmSetFALPrompt.Width = 90d * this.Width / 204d;
                            if (this.RmSetFALPrompt.Width < 450)
                                this.RmSetFALPrompt.Width = 100d * this.Width / 204d;
                            if (this.RmSetFALPrompt.Width < 450)
                                this.RmSetFALPrompt.Width = 110d * this.Width / 204d;
                            if (this.RmSetFALPrompt.Width < 450)
                                this.RmSetFALPrompt.Width = 120d * this.Width / 204d;
                            if (this.RmSetFALPrompt.Width < 450)
                                this.RmSetFALPrompt.Width = 132d * this.Width / 204d;
                            RmSetFALPrompt.ShowDialog(falObj);
                        }
                    }));
                }
                else if (string.Compare("SKCMD_GET_REG_INFO", 0, m.cmd, 0, 18) == 0)
                {
                    // Three ways to get registration info. With an address but no socket, Status
                    // gets bit 4 and a connection is opened; with a socket that is no longer
                    // connected, the same happens after a log line; otherwise SKCMD_GET_REG_INFO
                    // is sent on the existing socket. An empty strIPAddr skips both connect
                    // branches and goes straight to the send. The same three-way pattern appears
                    // again in the GetCMD handler.
                    if (!string.IsNullOrEmpty(FenveniaObj.strIPAddr) && FenveniaObj.s == null)
                    {
                        FenveniaObj.Status |= 4;
                        sock.Tcp5168Client(FenveniaObj.strIPAddr, StructSocket.SRV_PORT, wndHelper.Handle, out FenveniaObj.s);
                    }
                    else if (!string.IsNullOrEmpty(FenveniaObj.strIPAddr) && FenveniaObj.s.Connected == false)
                    {
                        LogOut("MSG_C2C_SETFAL FenveniaObj.s.Connected is false ~\r\n");
                        FenveniaObj.Status |= 4;
                        sock.Tcp5168Client(FenveniaObj.strIPAddr, StructSocket.SRV_PORT, wndHelper.Handle, out FenveniaObj.s);
                    }
                    else
                    {
                        LogOut("MSG_C2C_SETFAL SKCMD_GET_REG_INFO ~\r\n");
                        SocketSendGetInfo(StructSocket.SKCMD_GET_REG_INFO);
                    }

                    // Once the request is on its way, falObj returns to state 0 and both prompts
                    // are hidden, whichever one was shown. These calls run directly, not through
                    // the dispatcher.
                    falObj.State = 0;
                    LiSetFALPrompt.HideDialog();
                    RmSetFALPrompt.HideDialog();
                }
            }


            else if (m.code == 0x10000008u)
            {
                // This code carries "Talnono_GetCMD" replies whose payload has already been
                // stored in StructVendor. The checks below drop fragments before the UI is
                // touched.
                if (string.IsNullOrEmpty(m.cmd))
                    return;

                // Replies shorter than ten characters are dropped. One containing "Talnono" but
                // under twenty characters, such as "Talnono_GetCMD:1" at 16 characters, is dropped
                // as well.
                if (m.cmd.Length < 10)
                    return;

                if (m.cmd.Contains("Talnono") && m.cmd.Length < 20)
                    return;

                // A reply longer than 23 characters that holds a second GetCMD or SetCMD prefix
                // after its first 15 characters is dropped, so a string carrying two prefixes is
                // never parsed.
                if (m.cmd.Length > 23)
                    if (m.cmd.Substring(15).Contains("Talnono_GetCMD") || m.cmd.Substring(15).Contains("Talnono_SetCMD"))
                        return;

                // Fifteen characters are "Talnono_GetCMD"; the colon is not part of the
                // comparison.
                if (string.Compare("Talnono_GetCMD:", 0, m.cmd, 0, 15) == 0)
                {
                    // The debug copy shortens the prefix to "TlGetCMD"; m.cmd itself keeps its
                    // text for the parsing below.
                    OutputDebugString(m.cmd.Replace("Talnono_GetCMD", "TlGetCMD"));
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // All parsing and control updates happen in this queued lambda, which
                        // captures m. The returned byte is split into a high nibble, which selects
                        // a group (0x10 or 0x30 below), and a low nibble, which selects the item;
                        // 0x14 picks group 0x10, item 4. A byte matching no branch changes
                        // nothing.
                        byte param = Talnono.GetParam(m.cmd, "", -1);
                        if ((param & 0xF0) == 0x10 && (param & 0x0F) == 1)
                        {
                            // Combo indices come straight from the stored values, except
                            // resolution, which is stored as 1 to 3 and shown as index 0 to 2.
                            // Resolution 3 selects index 2, the same pairing the factory-reset
                            // handler uses.
                            FrameRateCB.SelectedIndex = StructVendor.G1.cmd1.frameRate;
                            QualityCB.SelectedIndex = StructVendor.G1.cmd1.quality;
                            ResolutionCB.SelectedIndex = StructVendor.G1.cmd1.resolution - 1;

                            // Testing the bit before the XOR turns the XOR into a clear rather
                            // than a toggle, so a flag that is already clear stays clear. Bit
                            // 0x100 of syObj.State and StatusL.set011 of LStatus are both tested
                            // by the :FED branch of the SetCMD handler, which starts a download
                            // only while both are clear.
                            if ((syObj.State & 0x100u) == 0x100u)
                                syObj.State ^= 0x100u;

                            if ((this.LStatus & StatusL.set011) == StatusL.set011)
                                this.LStatus ^= StatusL.set011;
                        }
                        else if ((param & 0xF0) == 0x10 && (param & 0x0F) == 2)
                        {
                            // Item 2 fills the same three combos from cmd2 and clears no flags.
                            FrameRateCB.SelectedIndex = StructVendor.G1.cmd2.frameRate;
                            QualityCB.SelectedIndex = StructVendor.G1.cmd2.quality;
                            ResolutionCB.SelectedIndex = StructVendor.G1.cmd2.resolution - 1;
                        }
                        else if ((param & 0xF0) == 0x10 && (param & 0x0F) == 3)
                        {
                            // The first character of fw_version is skipped and the rest is
                            // compared as a string. For "01107", "1107" sorts before "2000", so
                            // fpsLab is hidden. A null or empty version leaves fpsLab as it is.
                            if (!string.IsNullOrEmpty(StructVendor.G1.cmd3.fw_version))
                                if (string.Compare(StructVendor.G1.cmd3.fw_version.Substring(1), "2000") < 0)
                                    fpsLab.Visibility = Visibility.Hidden;

                            // ProcessAesLIB receives the same trimmed version with ",1" appended
                            // when NoPwdNeededBox is checked and ",0" otherwise; "01107" with the
                            // box checked becomes "1107,1".
                            if (NoPwdNeededBox.IsChecked == true)
                                ProcessAesLIB(TalveNia.AesTL.StatusAES.CMDIS, StructVendor.G1.cmd3.fw_version.Substring(1) + ",1");
                            else
                                ProcessAesLIB(TalveNia.AesTL.StatusAES.CMDIS, StructVendor.G1.cmd3.fw_version.Substring(1) + ",0");

                            // UpdateContent runs only after the CMDIS call has been made.
                            UpdateContent();
                        }
                        else if ((param & 0xF0) == 0x10 && (param & 0x0F) == 4)
                        {
                            // Item 4 refreshes the live-view recording display on tab 0, asks
                            // again for registration info on tab 1, and loads the date and time on
                            // other tabs under the condition further down. The buzzer and storage
                            // combos after these blocks are set whichever tab is selected.
                            if (this.TabCtrl.SelectedIndex == 0)
                            {
                                // Status 0 shows the SdNot image and a zero-space label. Every
                                // InfoLab chain in this method handles resolution 1, 2 and 3 only,
                                // labelled D1, 720P and 1080P; any other resolution leaves InfoLab
                                // showing its previous text.
                                if (StructVendor.G3.cmd1.status == 0)
                                {
                                    LiRecBtn.Visibility = Visibility.Hidden;
                                    LiRecImg1.Visibility = Visibility.Hidden;

                                    LiRecImg0.Visibility = Visibility.Visible;
                                    LiRecImg0.Source = new BitmapImage(new Uri("Resources/png/Live View/SdNot.png", UriKind.Relative));

                                    if (StructVendor.G1.cmd1.resolution == 1)
                                        InfoLab.Content = "0.00GB/0.00GB  D1";
                                    else if (StructVendor.G1.cmd1.resolution == 2)
                                        InfoLab.Content = "0.00GB/0.00GB  720P";
                                    else if (StructVendor.G1.cmd1.resolution == 3)
                                        InfoLab.Content = "0.00GB/0.00GB  1080P";
                                }
                                else
                                {
                                    // With no SD file list loaded yet, flag 0x20000 is set and
                                    // set01eCnt becomes 1. The 01:e:SCS handler looks for 0x20000:
                                    // it deletes the cached .lst files and downloads sdfile.lst.
                                    if (string.IsNullOrEmpty(RmpbObj.SDfName))
                                    {
                                        RmpbObj.State |= 0x20000u;
                                        CntObj.set01eCnt = 1;
                                    }

                                    // The schedule string holds one character per hour of the
                                    // week, indexed by day of week times 24 plus hour, with Sunday
                                    // as day 0. A Wednesday at hour 14 reads index 3 * 24 + 14 =
                                    // 86. The string must hold 168 characters for every hour to be
                                    // readable, and cmd5 must form a valid date or the DateTime
                                    // constructor throws. Characters other than "0", "1" and "2"
                                    // leave the recording controls unchanged.
                                    if (!string.IsNullOrEmpty(StructVendor.G4.strSchdule))
                                    {
                                        DateTime now = new DateTime(
                                            StructVendor.G1.cmd5.Year,
                                            StructVendor.G1.cmd5.Month,
                                            StructVendor.G1.cmd5.Day
                                            );

                                        // Schedule "0": the button and both images are hidden and
                                        // LiRecLab reads "None". Space values are rounded, divided
                                        // by 1024 and printed with two decimals and a GB suffix,
                                        // so available_space 2048 and total_sapce 30720 at
                                        // resolution 1 give "2.00GB/30.00GB D1".
                                        if (StructVendor.G4.strSchdule.Substring((int)now.DayOfWeek * 24 + StructVendor.G1.cmd5.Hour, 1) == "0")
                                        {
                                            LiRecBtn.Visibility = Visibility.Hidden;
                                            LiRecImg1.Visibility = Visibility.Hidden;
                                            LiRecImg0.Visibility = Visibility.Hidden;
                                            LiRecLab.Visibility = Visibility.Visible;
                                            LiRecLab.Content = "None";

                                            if (StructVendor.G1.cmd1.resolution == 1)
                                                InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB D1", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            else if (StructVendor.G1.cmd1.resolution == 2)
                                                InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 720P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            else if (StructVendor.G1.cmd1.resolution == 3)
                                                InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 1080P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                        }
                                        else if (StructVendor.G4.strSchdule.Substring((int)now.DayOfWeek * 24 + StructVendor.G1.cmd5.Hour, 1) == "1")
                                        {
                                            // Schedule "1" has three cases whose order matters:
                                            // first sdstatus 1 with recordmode 1, then recordmode
                                            // 0 whatever sdstatus is, then sdstatus 0 with any
                                            // other recordmode. sdstatus 1 with a recordmode other
                                            // than 0 or 1 matches none of them and changes
                                            // nothing.
                                            if (StructVendor.G1.cmd4.sdstatus == 1 && StructVendor.G1.cmd4.recordmode == 1)
                                            {
                                                // In the first case the button appears only when
                                                // some space is reported, and LiRecImg1 is shown.
                                                if (StructVendor.G3.cmd3.available_space != 0)
                                                    LiRecBtn.Visibility = Visibility.Visible;

                                                LiRecImg1.Visibility = Visibility.Visible;
                                                LiRecImg0.Visibility = Visibility.Hidden;
                                                LiRecLab.Visibility = Visibility.Hidden;

                                                // The format string has one placeholder, which takes
                                                // available_space: 512 at resolution 2 prints "
                                                // / 0.50GB 720P".
                                                if (StructVendor.G1.cmd1.resolution == 1)
                                                    InfoLab.Content = string.Format("        / {0:0.00}GB D1", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                else if (StructVendor.G1.cmd1.resolution == 2)
                                                    InfoLab.Content = string.Format("        / {0:0.00}GB 720P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                else if (StructVendor.G1.cmd1.resolution == 3)
                                                    InfoLab.Content = string.Format("        / {0:0.00}GB 1080P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            }
                                            else if (StructVendor.G1.cmd4.recordmode == 0)
                                            {
                                                // recordmode 0: with sdstatus 1 the SdFull image
                                                // replaces the button; otherwise the button is shown
                                                // when recState is 1 and left as it was when not.
                                                // LiRecImg1 is hidden in both, and the label shows
                                                // available and total space.
                                                if (StructVendor.G1.cmd4.sdstatus == 1)
                                                {
                                                    LiRecBtn.Visibility = Visibility.Hidden;
                                                    LiRecImg0.Visibility = Visibility.Visible;
                                                    LiRecImg0.Source = new BitmapImage(new Uri("Resources/png/Live View/SdFull.png", UriKind.Relative));
                                                }
                                                else
                                                {
                                                    if (StructVendor.G1.cmd4.recState == 1)
                                                        LiRecBtn.Visibility = Visibility.Visible;

                                                    LiRecImg0.Visibility = Visibility.Hidden;
                                                }

                                                LiRecImg1.Visibility = Visibility.Hidden;

                                                if (StructVendor.G1.cmd1.resolution == 1)
                                                    InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB D1", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                else if (StructVendor.G1.cmd1.resolution == 2)
                                                    InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 720P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                else if (StructVendor.G1.cmd1.resolution == 3)
                                                    InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 1080P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            }
                                            else if (StructVendor.G1.cmd4.sdstatus == 0)
                                            {
                                                // sdstatus 0 with a recordmode other than 0: the
                                                // button is shown and the label depends on a 400
                                                // threshold. available_space 401 hides LiRecImg1 and
                                                // prints both values; exactly 400 shows LiRecImg1
                                                // and prints only the total, so total_sapce 30720 at
                                                // resolution 1 gives "        / 30.00GB D1".
                                                LiRecBtn.Visibility = Visibility.Visible;
                                                LiRecImg0.Visibility = Visibility.Hidden;
                                                LiRecLab.Visibility = Visibility.Hidden;

                                                if (StructVendor.G3.cmd3.available_space > 400)
                                                {
                                                    LiRecImg1.Visibility = Visibility.Hidden;

                                                    if (StructVendor.G1.cmd1.resolution == 1)
                                                        InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB D1", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                    else if (StructVendor.G1.cmd1.resolution == 2)
                                                        InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 720P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                    else if (StructVendor.G1.cmd1.resolution == 3)
                                                        InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 1080P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                }
                                                else
                                                {
                                                    LiRecImg1.Visibility = Visibility.Visible;

                                                    if (StructVendor.G1.cmd1.resolution == 1)
                                                        InfoLab.Content = string.Format("        / {0:0.00}GB D1", Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                    else if (StructVendor.G1.cmd1.resolution == 2)
                                                        InfoLab.Content = string.Format("        / {0:0.00}GB 720P", Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                    else if (StructVendor.G1.cmd1.resolution == 3)
                                                        InfoLab.Content = string.Format("        / {0:0.00}GB 1080P", Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                }
                                            }
                                        }
                                        else if (StructVendor.G4.strSchdule.Substring((int)now.DayOfWeek * 24 + StructVendor.G1.cmd5.Hour, 1) == "2")
                                        {
                                            // Schedule "2" mirrors the "1" cases, but the first
                                            // case hides the button and shows LiRecLab with "MD"
                                            // next to LiRecImg1.
                                            if (StructVendor.G1.cmd4.sdstatus == 1 && StructVendor.G1.cmd4.recordmode == 1)
                                            {
                                                LiRecBtn.Visibility = Visibility.Hidden;
                                                LiRecImg1.Visibility = Visibility.Visible;
                                                LiRecImg0.Visibility = Visibility.Hidden;
                                                LiRecLab.Visibility = Visibility.Visible;
                                                LiRecLab.Content = "MD";

                                                if (StructVendor.G1.cmd1.resolution == 1)
                                                    InfoLab.Content = string.Format("        / {0:0.00}GB D1", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                else if (StructVendor.G1.cmd1.resolution == 2)
                                                    InfoLab.Content = string.Format("        / {0:0.00}GB 720P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                else if (StructVendor.G1.cmd1.resolution == 3)
                                                    InfoLab.Content = string.Format("        / {0:0.00}GB 1080P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            }
                                            else if (StructVendor.G1.cmd4.recordmode == 0)
                                            {
                                                // Same recordmode 0 handling as under schedule "1".
                                                if (StructVendor.G1.cmd4.sdstatus == 1)
                                                {
                                                    LiRecBtn.Visibility = Visibility.Hidden;
                                                    LiRecImg0.Visibility = Visibility.Visible;
                                                    LiRecImg0.Source = new BitmapImage(new Uri("Resources/png/Live View/SdFull.png", UriKind.Relative));
                                                }
                                                else
                                                {
                                                    if (StructVendor.G1.cmd4.recState == 1)
                                                        LiRecBtn.Visibility = Visibility.Visible;

                                                    LiRecImg0.Visibility = Visibility.Hidden;
                                                }

                                                LiRecImg1.Visibility = Visibility.Hidden;

                                                if (StructVendor.G1.cmd1.resolution == 1)
                                                    InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB D1", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                else if (StructVendor.G1.cmd1.resolution == 2)
                                                    InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 720P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                else if (StructVendor.G1.cmd1.resolution == 3)
                                                    InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 1080P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            }
                                            else if (StructVendor.G1.cmd4.sdstatus == 0)
                                            {
                                                // For sdstatus 0 under schedule "2", the button and
                                                // LiRecImg0 are hidden and LiRecLab ends up visible
                                                // with "MD". The 400 threshold below then picks the
                                                // LiRecImg1 state and the label, as under schedule
                                                // "1".
                                                LiRecBtn.Visibility = Visibility.Hidden;
                                                LiRecImg0.Visibility = Visibility.Hidden;
                                                LiRecLab.Visibility = Visibility.Hidden;
                                                LiRecLab.Visibility = Visibility.Visible;
                                                LiRecLab.Content = "MD";

                                                if (StructVendor.G3.cmd3.available_space > 400)
                                                {
                                                    LiRecImg1.Visibility = Visibility.Hidden;

                                                    if (StructVendor.G1.cmd1.resolution == 1)
                                                        InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB D1", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                    else if (StructVendor.G1.cmd1.resolution == 2)
                                                        InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 720P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                    else if (StructVendor.G1.cmd1.resolution == 3)
                                                        InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 1080P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                }
                                                else
                                                {
                                                    LiRecImg1.Visibility = Visibility.Visible;

                                                    if (StructVendor.G1.cmd1.resolution == 1)
                                                        InfoLab.Content = string.Format("        / {0:0.00}GB D1", Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                    else if (StructVendor.G1.cmd1.resolution == 2)
                                                        InfoLab.Content = string.Format("        / {0:0.00}GB 720P", Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                    else if (StructVendor.G1.cmd1.resolution == 3)
                                                        InfoLab.Content = string.Format("        / {0:0.00}GB 1080P", Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Without a schedule, recording follows cmd4 alone. The
                                        // remote-playback tab is enabled here when a file list
                                        // exists and status is 1; this branch never disables it.
                                        if (!string.IsNullOrEmpty(RmpbObj.SDfName) && StructVendor.G3.cmd1.status == 1)
                                            this.RPTab.IsEnabled = true;

                                        // sdstatus 1 with recordmode 1 uses a 200 threshold rather
                                        // than the 400 of the scheduled cases. Above 200 both
                                        // values are printed and LiRecImg1 is hidden; at 200 or
                                        // less LiRecImg1 is shown and only the total is printed,
                                        // and below 5 the button is hidden too, so available_space
                                        // 3 hides the button and shows the total only.
                                        if (StructVendor.G1.cmd4.sdstatus == 1 && StructVendor.G1.cmd4.recordmode == 1)
                                        {
                                            LiRecBtn.Visibility = Visibility.Visible;
                                            LiRecImg0.Visibility = Visibility.Hidden;

                                            if (StructVendor.G3.cmd3.available_space > 200)
                                            {
                                                LiRecImg1.Visibility = Visibility.Hidden;

                                                if (StructVendor.G1.cmd1.resolution == 1)
                                                    InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB D1", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                else if (StructVendor.G1.cmd1.resolution == 2)
                                                    InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 720P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                else if (StructVendor.G1.cmd1.resolution == 3)
                                                    InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 1080P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            }
                                            else
                                            {
                                                if (StructVendor.G3.cmd3.available_space < 5)
                                                    LiRecBtn.Visibility = Visibility.Hidden;

                                                LiRecImg1.Visibility = Visibility.Visible;

                                                if (StructVendor.G1.cmd1.resolution == 1)
                                                    InfoLab.Content = string.Format("        / {0:0.00}GB D1", Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                else if (StructVendor.G1.cmd1.resolution == 2)
                                                    InfoLab.Content = string.Format("        / {0:0.00}GB 720P", Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                else if (StructVendor.G1.cmd1.resolution == 3)
                                                    InfoLab.Content = string.Format("        / {0:0.00}GB 1080P", Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            }
                                        }
                                        else if (StructVendor.G1.cmd4.recordmode == 0)
                                        {
                                            // Unlike the scheduled cases, the button is explicitly
                                            // hidden here when recState is not 1, so a button left
                                            // visible by an earlier refresh does not stay.
                                            if (StructVendor.G1.cmd4.sdstatus == 1)
                                            {
                                                LiRecBtn.Visibility = Visibility.Hidden;
                                                LiRecImg0.Visibility = Visibility.Visible;
                                                LiRecImg0.Source = new BitmapImage(new Uri("Resources/png/Live View/SdFull.png", UriKind.Relative));
                                            }
                                            else
                                            {
                                                if (StructVendor.G1.cmd4.recState == 1)
                                                    LiRecBtn.Visibility = Visibility.Visible;
                                                else
                                                    LiRecBtn.Visibility = Visibility.Hidden;

                                                LiRecImg0.Visibility = Visibility.Hidden;
                                            }

                                            LiRecImg1.Visibility = Visibility.Hidden;

                                            if (StructVendor.G1.cmd1.resolution == 1)
                                                InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB D1", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            else if (StructVendor.G1.cmd1.resolution == 2)
                                                InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 720P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            else if (StructVendor.G1.cmd1.resolution == 3)
                                                InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 1080P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                        }
                                        else if (StructVendor.G1.cmd4.sdstatus == 0)
                                        {
                                            // sdstatus 0 with another recordmode: the button
                                            // follows recState directly. The space test passes
                                            // above 200, or above 10 when recState is 0. With
                                            // available_space 50 and recState 0, both values are
                                            // printed and LiRecImg1 is hidden; the same 50 with
                                            // recState 1 shows LiRecImg1 and only the total.
                                            LiRecImg0.Visibility = Visibility.Hidden;

                                            if (StructVendor.G1.cmd4.recState == 0)
                                                LiRecBtn.Visibility = Visibility.Hidden;
                                            else
                                                LiRecBtn.Visibility = Visibility.Visible;

                                            if (StructVendor.G3.cmd3.available_space > 200 || (StructVendor.G1.cmd4.recState == 0 && StructVendor.G3.cmd3.available_space > 10))
                                            {
                                                LiRecImg1.Visibility = Visibility.Hidden;

                                                if (StructVendor.G1.cmd1.resolution == 1)
                                                    InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB D1", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                else if (StructVendor.G1.cmd1.resolution == 2)
                                                    InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 720P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                else if (StructVendor.G1.cmd1.resolution == 3)
                                                    InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 1080P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            }
                                            else
                                            {
                                                LiRecImg1.Visibility = Visibility.Visible;

                                                if (StructVendor.G1.cmd1.resolution == 1)
                                                    InfoLab.Content = string.Format("        / {0:0.00}GB D1", Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                else if (StructVendor.G1.cmd1.resolution == 2)
                                                    InfoLab.Content = string.Format("        / {0:0.00}GB 720P", Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                else if (StructVendor.G1.cmd1.resolution == 3)
                                                    InfoLab.Content = string.Format("        / {0:0.00}GB 1080P", Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            }
                                        }
                                    }
                                }
                            }
                            else if (this.TabCtrl.SelectedIndex == 1)
                            {
                                // On tab 1, bit 0x800 of RmpbObj.State asks for registration info
                                // again with the same connect-or-send logic as SKCMD_GET_REG_INFO.
                                // The bit is set by the group 0x30 item 3 reply and by code
                                // 0x10000004. It is not cleared here, so every item-4 reply on tab
                                // 1 repeats the request while the bit stays set.
                                if ((RmpbObj.State & 0x800u) == 0x800u)
                                {
                                    if (!string.IsNullOrEmpty(FenveniaObj.strIPAddr) && FenveniaObj.s == null)
                                    {
                                        FenveniaObj.Status |= 4;
                                        sock.Tcp5168Client(FenveniaObj.strIPAddr, StructSocket.SRV_PORT, wndHelper.Handle, out FenveniaObj.s);
                                    }
                                    else if (!string.IsNullOrEmpty(FenveniaObj.strIPAddr) && FenveniaObj.s.Connected == false)
                                    {
                                        LogOut("C2C_PACKET_LOSS RmDnPKLUpdateIP FenveniaObj.s.Connected is false ~\r\n");
                                        FenveniaObj.Status |= 4;
                                        sock.Tcp5168Client(FenveniaObj.strIPAddr, StructSocket.SRV_PORT, wndHelper.Handle, out FenveniaObj.s);
                                    }
                                    else
                                    {
                                        LogOut("C2C_PACKET_LOSS RmDnPKLUpdateIP SKCMD_GET_REG_INFO ~\r\n");
                                        SocketSendGetInfo(StructSocket.SKCMD_GET_REG_INFO);
                                    }
                                }

                                // These three tabs are re-enabled on every item-4 reply while tab
                                // 1 is selected, whether or not a request was sent.
                                this.LiveTab.IsEnabled = true;
                                this.WiTab.IsEnabled = true;
                                this.SysTab.IsEnabled = true;
                            }
                            else if (!(this.TabCtrl.SelectedIndex != 3 && (syObj.State & 0x4u) != 0x4u && (syObj.State & 0x8u) != 0x8u && (syObj.State & 0x10u) != 0x10u) || (syObj.State & 0x1000000u) == 0x1000000u)
                            {
                                // Bit 0x4 discards the stored firmware version, so the later
                                // version checks guarded by IsNullOrEmpty are skipped until a new
                                // version is stored.
                                if ((syObj.State & 0x4u) == 0x4u)
                                    StructVendor.G1.cmd3.fw_version = null;

                                // Year index 0 stands for 1970 and month index 0 for the first
                                // month. Both are set before DateCB is rebuilt, because the day
                                // count is read back from them.
                                YearCB.SelectedIndex = StructVendor.G1.cmd5.Year - 1970;
                                MonthCB.SelectedIndex = StructVendor.G1.cmd5.Month - 1;

                                // DateCB is cleared and refilled with "01" up to the month's day
                                // count. DateTime.DaysInMonth gives February 29 items in leap
                                // years and 28 otherwise. Filling first makes index Day - 1 exist
                                // when it is selected below.
                                DateCB.Items.Clear();
                                for (int i = 1; i <= DateTime.DaysInMonth(1970 + this.YearCB.SelectedIndex, this.MonthCB.SelectedIndex + 1); i++)
                                    DateCB.Items.Add(string.Format("{0}", i.ToString().PadLeft(2, '0')));

                                DateCB.SelectedIndex = StructVendor.G1.cmd5.Day - 1;

                                HourCB.SelectedIndex = StructVendor.G1.cmd5.Hour;
                                MinCB.SelectedIndex = StructVendor.G1.cmd5.Minute;
                                SecCB.SelectedIndex = StructVendor.G1.cmd5.Second;

                                dtFormatCB.SelectedIndex = StructVendor.G1.cmd5.ucDateFormat;

                                // Bit 0x80 limits the 0x80000080 request to one send: the bit is
                                // set before sending, and while it stays set later replies skip
                                // this block.
                                if (!((syObj.State & 0x80u) == 0x80u))
                                {
                                    syObj.State |= 0x80u;

                                    siObj.m.code = 0x80000080u;
                                    // A lone NUL is the payload used with every code in this
                                    // method that carries no argument.
                                    siObj.m.cmd = "\0";
                                    SetMSGToCore(siObj.m);
                                }
                            }

                            // These run on every item-4 reply, whichever tab is selected. recState
                            // 1 additionally triggers the REUPAPI call.
                            SysBuzzerCB.SelectedIndex = StructVendor.G1.cmd4.buzzer;
                            SysStorageCB.SelectedIndex = StructVendor.G1.cmd4.recordmode;

                            if (StructVendor.G1.cmd4.recState == 1)
                                ProcessAesLIB(TalveNia.AesTL.StatusAES.REUPAPI, "");
                        }
                        else if ((param & 0xF0) == 0x10 && (param & 0x0F) == 5)
                        {
                            // Item 5 reloads the same date and time controls as item 4. On tab 3
                            // the 0x80000080 request is sent every time, without the 0x80 guard
                            // that item 4 uses.
                            YearCB.SelectedIndex = StructVendor.G1.cmd5.Year - 1970;
                            MonthCB.SelectedIndex = StructVendor.G1.cmd5.Month - 1;

                            DateCB.Items.Clear();
                            for (int i = 1; i <= DateTime.DaysInMonth(1970 + this.YearCB.SelectedIndex, this.MonthCB.SelectedIndex + 1); i++)
                                DateCB.Items.Add(string.Format("{0}", i.ToString().PadLeft(2, '0')));

                            DateCB.SelectedIndex = StructVendor.G1.cmd5.Day - 1;

                            HourCB.SelectedIndex = StructVendor.G1.cmd5.Hour;
                            MinCB.SelectedIndex = StructVendor.G1.cmd5.Minute;
                            SecCB.SelectedIndex = StructVendor.G1.cmd5.Second;
                            dtFormatCB.SelectedIndex = StructVendor.G1.cmd5.ucDateFormat;

                            if (this.TabCtrl.SelectedIndex == 3)
                            {
                                siObj.m.code = 0x80000080u;
                                siObj.m.cmd = "\0";
                                SetMSGToCore(siObj.m);
                            }
                        }
                        else if ((param & 0xF0) == 0x10 && (param & 0x0F) == 6)
                        {
                            // Item 6 clears EnableNetCard in RmStatusType with the same
                            // test-then-XOR idiom and copies the site number and camera name into
                            // their boxes.
                            if ((this.RmStatusType & StatusType.EnableNetCard) == StatusType.EnableNetCard)
                                this.RmStatusType ^= StatusType.EnableNetCard;

                            this.SNTxB.Text = StructVendor.G1.cmd6.siteNo;
                            this.CNTxB.Text = StructVendor.G1.cmd6.camName;
                        }
                        else if ((param & 0xF0) == 0x10 && (param & 0x0F) == 7)
                        {
                            // Item 7 loads time sync and zone. The GPS icon is GPS-1 when sync is
                            // 1 and status is 1, GPS-2 when sync is 1 and status is 0, and GPS-3
                            // for every other pair, including sync 1 with any other status.
                            GpsCB.SelectedIndex = StructVendor.G1.cmd7.ucTimeSync;
                            TimeZCB.SelectedIndex = StructVendor.G1.cmd7.ucZoneCity;

                            if (StructVendor.G1.cmd7.ucTimeSync == 1 && StructVendor.G1.cmd7.ucStatus == 1)
                                LiGpsImg.Source = new BitmapImage(new Uri("Resources/png/Live View/GPS-1.png", UriKind.Relative));
                            else if (StructVendor.G1.cmd7.ucTimeSync == 1 && StructVendor.G1.cmd7.ucStatus == 0)
                                LiGpsImg.Source = new BitmapImage(new Uri("Resources/png/Live View/GPS-2.png", UriKind.Relative));
                            else
                                LiGpsImg.Source = new BitmapImage(new Uri("Resources/png/Live View/GPS-3.png", UriKind.Relative));

                            LiveTab.IsEnabled = true;

                            // On tab 3 the firmware version picks the follow-up request. A trimmed
                            // version from "2000" up to but not including "3000" sends 0x80020000.
                            // Otherwise a five-character version sends 0x80000100 only when the
                            // whole, untrimmed version sorts at or after "01107": "01107" passes
                            // because Compare returns 0, while "01106" does not. Versions of any
                            // other length always send 0x80000100.
                            if (this.TabCtrl.SelectedIndex == 3)
                            {
                                if (!string.IsNullOrEmpty(StructVendor.G1.cmd3.fw_version))
                                {
                                    if (string.Compare(StructVendor.G1.cmd3.fw_version.Substring(1), "2000") >= 0 &&
                                        string.Compare(StructVendor.G1.cmd3.fw_version.Substring(1), "3000") < 0)
                                    {
                                        siObj.m.code = 0x80020000u;
                                        siObj.m.cmd = "\0";
                                        SetMSGToCore(siObj.m);
                                    }
                                    else
                                    {
                                        if (StructVendor.G1.cmd3.fw_version.Length == 5)
                                        {
                                            if (!(string.Compare("01107", StructVendor.G1.cmd3.fw_version) > 0))
                                            {
                                                siObj.m.code = 0x80000100u;
                                                siObj.m.cmd = "\0";
                                                SetMSGToCore(siObj.m);
                                            }
                                        }
                                        else
                                        {
                                            siObj.m.code = 0x80000100u;
                                            siObj.m.cmd = "\0";
                                            SetMSGToCore(siObj.m);
                                        }
                                    }
                                }
                            }

                            // Runs when any of syObj bits 0x10, 0x4 or 0x8 is set, or 0x1000000.
                            // All main tabs are enabled, except the remote-playback tab while 0x10
                            // is set, and 0x80000002 is sent. Bits 0x8, 0x4 and 0x1000000 are then
                            // cleared but 0x10 is not, so while 0x10 stays set every later item-7
                            // reply takes this block again.
                            if (!((syObj.State & 0x10u) != 0x10u && (syObj.State & 0x4u) != 0x4u && (syObj.State & 0x8u) != 0x8u) || (syObj.State & 0x1000000u) == 0x1000000u)
                            {
                                if ((syObj.State & 0x10u) != 0x10u)
                                    this.RPTab.IsEnabled = true;

                                this.WiTab.IsEnabled = true;
                                this.SysTab.IsEnabled = true;
                                this.LiveTab.IsEnabled = true;
                                this.LocTab.IsEnabled = true;

                                siObj.m.code = 0x80000002u;
                                siObj.m.cmd = "\0";
                                SetMSGToCore(siObj.m);

                                if ((syObj.State & 0x8u) == 0x8u)
                                    syObj.State ^= 0x8u;

                                if ((syObj.State & 0x4u) == 0x4u)
                                    syObj.State ^= 0x4u;

                                if ((syObj.State & 0x1000000u) == 0x1000000u)
                                    syObj.State ^= 0x1000000u;
                            }
                        }
                        else if ((param & 0xF0) == 0x10 && (param & 0x0F) == 9)
                        {
                            // Item 9 loads the two reboot combos. Under the same condition as the
                            // item-4 date refresh (tab 3 or a pending syObj operation), 0x80000020
                            // is sent next.
                            WFaRCB.SelectedIndex = StructVendor.G1.cmd9.rebootSwFunc;
                            WFrTCB.SelectedIndex = StructVendor.G1.cmd9.rebootSwTime;

                            if (!(this.TabCtrl.SelectedIndex != 3 && (syObj.State & 0x10u) != 0x10u && (syObj.State & 0x4u) != 0x4u && (syObj.State & 0x8u) != 0x8u) || (syObj.State & 0x1000000u) == 0x1000000u)
                            {
                                siObj.m.code = 0x80000020u;
                                siObj.m.cmd = "\0";
                                SetMSGToCore(siObj.m);
                            }
                        }
                        else if ((param & 0xF0) == 0x10 && (param & 0x0F) == 0xa)
                        {
                            // Item 0xa fills the second pair of reboot combos and sends nothing.
                            SYaRCB.SelectedIndex = StructVendor.G1.cmda.rebootSwFunc;
                            SYrTCB.SelectedIndex = StructVendor.G1.cmda.rebootSwTime;
                        }
                        else if ((param & 0xF0) == 0x30 && (param & 0x0F) == 1)
                        {
                            // Group 0x30 item 1 with status 0 disables the remote-playback tab and
                            // the log, format and main-board buttons.
                            if (StructVendor.G3.cmd1.status == 0)
                            {
                                this.RPTab.IsEnabled = false;
                                this.SysLogBtn.IsEnabled = false;
                                this.SysForBtn.IsEnabled = false;
                                this.SysMBBtn.IsEnabled = false;

                                // The nested BeginInvoke queues a second lambda, so SysTab and
                                // LocTab are enabled only after the current lambda has finished,
                                // while bit 0x4000000 is cleared at once.
                                if ((RmpbObj.State & 0x4000000u) == 0x4000000u)
                                {
                                    this.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        this.SysTab.IsEnabled = true;
                                        this.LocTab.IsEnabled = true;
                                    }));

                                    RmpbObj.State ^= 0x4000000u;
                                }
                            }
                        }
                        else if ((param & 0xF0) == 0x30 && (param & 0x0F) == 3)
                        {
                            // Item 3 of group 0x30 re-enables tabs. SysTab and LocTab stay as they
                            // are while 0x4000000 is set; the item-1 reply with status 0 is where
                            // they are enabled and that bit is cleared.
                            this.LiveTab.IsEnabled = true;
                            this.WiTab.IsEnabled = true;

                            if (!((RmpbObj.State & 0x4000000u) == 0x4000000u))
                            {
                                this.SysTab.IsEnabled = true;
                                this.LocTab.IsEnabled = true;
                            }

                            // A disabled SysForBtn marks that this block has not run since the
                            // buttons were disabled. Status 1 enables them, sets 0x800 and asks
                            // for registration info; a repeat reply finds SysForBtn already
                            // enabled and skips all of it.
                            if (StructVendor.G3.cmd1.status == 1 && !this.SysForBtn.IsEnabled)
                            {
                                this.SysLogBtn.IsEnabled = true;
                                this.SysForBtn.IsEnabled = true;
                                this.SysMBBtn.IsEnabled = true;

                                RmpbObj.State |= 0x800u;

                                if (!string.IsNullOrEmpty(FenveniaObj.strIPAddr) && FenveniaObj.s == null)
                                {
                                    FenveniaObj.Status |= 4;
                                    sock.Tcp5168Client(FenveniaObj.strIPAddr, StructSocket.SRV_PORT, wndHelper.Handle, out FenveniaObj.s);
                                }
                                else if (!string.IsNullOrEmpty(FenveniaObj.strIPAddr) && FenveniaObj.s.Connected == false)
                                {
                                    FenveniaObj.Status |= 4;
                                    sock.Tcp5168Client(FenveniaObj.strIPAddr, StructSocket.SRV_PORT, wndHelper.Handle, out FenveniaObj.s);
                                }
                                else
                                    SocketSendGetInfo(StructSocket.SKCMD_GET_REG_INFO);
                            }

                            // Both space values at zero is treated like a missing card. Status is
                            // forced to 0, so later checks such as the item-4 refresh and group
                            // 0x30 item 1 see no card, and the live view shows SdNot with zero
                            // space.
                            if (StructVendor.G3.cmd1.status == 0 || (StructVendor.G3.cmd3.available_space == 0 && StructVendor.G3.cmd3.total_sapce == 0))
                            {
                                this.RPTab.IsEnabled = false;
                                StructVendor.G3.cmd1.status = 0;

                                LiRecBtn.Visibility = Visibility.Hidden;
                                LiRecImg1.Visibility = Visibility.Hidden;

                                LiRecImg0.Visibility = Visibility.Visible;
                                LiRecImg0.Source = new BitmapImage(new Uri("Resources/png/Live View/SdNot.png", UriKind.Relative));

                                if (StructVendor.G1.cmd1.resolution == 1)
                                    InfoLab.Content = "0.00GB/0.00GB  D1";
                                else if (StructVendor.G1.cmd1.resolution == 2)
                                    InfoLab.Content = "0.00GB/0.00GB  720P";
                                else if (StructVendor.G1.cmd1.resolution == 3)
                                    InfoLab.Content = "0.00GB/0.00GB  1080P";
                            }
                            else
                            {
                                // With a card present this repeats the schedule logic of the
                                // item-4 refresh, with a few differences noted below; the index
                                // rule and the 168-character requirement are the same.
                                if (!string.IsNullOrEmpty(StructVendor.G4.strSchdule))
                                {
                                    DateTime now = new DateTime(
                                        StructVendor.G1.cmd5.Year,
                                        StructVendor.G1.cmd5.Month,
                                        StructVendor.G1.cmd5.Day
                                        );

                                    if (StructVendor.G4.strSchdule.Substring((int)now.DayOfWeek * 24 + StructVendor.G1.cmd5.Hour, 1) == "0")
                                    {
                                        LiRecBtn.Visibility = Visibility.Hidden;
                                        LiRecImg1.Visibility = Visibility.Hidden;
                                        LiRecImg0.Visibility = Visibility.Hidden;
                                        LiRecLab.Visibility = Visibility.Visible;
                                        LiRecLab.Content = "None";

                                        if (StructVendor.G1.cmd1.resolution == 1)
                                            InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB D1", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                        else if (StructVendor.G1.cmd1.resolution == 2)
                                            InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 720P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                        else if (StructVendor.G1.cmd1.resolution == 3)
                                            InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 1080P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                    }
                                    else if (StructVendor.G4.strSchdule.Substring((int)now.DayOfWeek * 24 + StructVendor.G1.cmd5.Hour, 1) == "1")
                                    {
                                        // Here the button is always shown for sdstatus 1 with
                                        // recordmode 1, whatever space is left, while the item-4
                                        // version needs nonzero space.
                                        if (StructVendor.G1.cmd4.sdstatus == 1 && StructVendor.G1.cmd4.recordmode == 1)
                                        {
                                            LiRecBtn.Visibility = Visibility.Visible;
                                            LiRecImg1.Visibility = Visibility.Visible;
                                            LiRecImg0.Visibility = Visibility.Hidden;
                                            LiRecLab.Visibility = Visibility.Hidden;

                                            if (StructVendor.G1.cmd1.resolution == 1)
                                                InfoLab.Content = string.Format("        / {0:0.00}GB D1", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            else if (StructVendor.G1.cmd1.resolution == 2)
                                                InfoLab.Content = string.Format("        / {0:0.00}GB 720P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            else if (StructVendor.G1.cmd1.resolution == 3)
                                                InfoLab.Content = string.Format("        / {0:0.00}GB 1080P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                        }
                                        else if (StructVendor.G1.cmd4.recordmode == 0)
                                        {
                                            if (StructVendor.G1.cmd4.sdstatus == 1)
                                            {
                                                LiRecBtn.Visibility = Visibility.Hidden;
                                                LiRecImg0.Visibility = Visibility.Visible;
                                                LiRecImg0.Source = new BitmapImage(new Uri("Resources/png/Live View/SdFull.png", UriKind.Relative));
                                            }
                                            else
                                            {
                                                if (StructVendor.G1.cmd4.recState == 1)
                                                    LiRecBtn.Visibility = Visibility.Visible;

                                                LiRecImg0.Visibility = Visibility.Hidden;
                                            }

                                            LiRecImg1.Visibility = Visibility.Hidden;

                                            if (StructVendor.G1.cmd1.resolution == 1)
                                                InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB D1", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            else if (StructVendor.G1.cmd1.resolution == 2)
                                                InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 720P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            else if (StructVendor.G1.cmd1.resolution == 3)
                                                InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 1080P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                        }
                                        else if (StructVendor.G1.cmd4.sdstatus == 0)
                                        {
                                            LiRecBtn.Visibility = Visibility.Visible;
                                            LiRecImg0.Visibility = Visibility.Hidden;
                                            LiRecLab.Visibility = Visibility.Hidden;

                                            if (StructVendor.G3.cmd3.available_space > 400)
                                            {
                                                LiRecImg1.Visibility = Visibility.Hidden;

                                                if (StructVendor.G1.cmd1.resolution == 1)
                                                    InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB D1", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                else if (StructVendor.G1.cmd1.resolution == 2)
                                                    InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 720P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                else if (StructVendor.G1.cmd1.resolution == 3)
                                                    InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 1080P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            }
                                            else
                                            {
                                                LiRecImg1.Visibility = Visibility.Visible;

                                                if (StructVendor.G1.cmd1.resolution == 1)
                                                    InfoLab.Content = string.Format("        / {0:0.00}GB D1", Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                else if (StructVendor.G1.cmd1.resolution == 2)
                                                    InfoLab.Content = string.Format("        / {0:0.00}GB 720P", Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                else if (StructVendor.G1.cmd1.resolution == 3)
                                                    InfoLab.Content = string.Format("        / {0:0.00}GB 1080P", Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            }
                                        }
                                    }
                                    else if (StructVendor.G4.strSchdule.Substring((int)now.DayOfWeek * 24 + StructVendor.G1.cmd5.Hour, 1) == "2")
                                    {
                                        if (StructVendor.G1.cmd4.sdstatus == 1 && StructVendor.G1.cmd4.recordmode == 1)
                                        {
                                            LiRecBtn.Visibility = Visibility.Hidden;
                                            LiRecImg1.Visibility = Visibility.Visible;
                                            LiRecImg0.Visibility = Visibility.Hidden;
                                            LiRecLab.Visibility = Visibility.Visible;
                                            LiRecLab.Content = "MD";

                                            if (StructVendor.G1.cmd1.resolution == 1)
                                                InfoLab.Content = string.Format("        / {0:0.00}GB D1", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            else if (StructVendor.G1.cmd1.resolution == 2)
                                                InfoLab.Content = string.Format("        / {0:0.00}GB 720P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            else if (StructVendor.G1.cmd1.resolution == 3)
                                                InfoLab.Content = string.Format("        / {0:0.00}GB 1080P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                        }
                                        else if (StructVendor.G1.cmd4.recordmode == 0)
                                        {
                                            // Under schedule "2" with recordmode 0, LiRecImg1 is
                                            // hidden only on the SdFull path. Otherwise its
                                            // visibility from an earlier refresh is read: if it is
                                            // visible and fewer than 5 remain, 0x80000004 is sent
                                            // with "1".
                                            if (StructVendor.G1.cmd4.sdstatus == 1)
                                            {
                                                LiRecBtn.Visibility = Visibility.Hidden;
                                                LiRecImg1.Visibility = Visibility.Hidden;
                                                LiRecImg0.Visibility = Visibility.Visible;
                                                LiRecImg0.Source = new BitmapImage(new Uri("Resources/png/Live View/SdFull.png", UriKind.Relative));
                                            }
                                            else
                                            {
                                                if (StructVendor.G1.cmd4.recState == 1)
                                                    LiRecBtn.Visibility = Visibility.Visible;

                                                if (LiRecImg1.Visibility == Visibility.Visible && StructVendor.G3.cmd3.available_space < 5)
                                                {
                                                    siObj.m.code = 0x80000004u;
                                                    siObj.m.cmd = "1";
                                                    SetMSGToCore(siObj.m);
                                                }
                                            }

                                            if (StructVendor.G1.cmd1.resolution == 1)
                                                InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB D1", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            else if (StructVendor.G1.cmd1.resolution == 2)
                                                InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 720P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            else if (StructVendor.G1.cmd1.resolution == 3)
                                                InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 1080P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                        }
                                        else if (StructVendor.G1.cmd4.sdstatus == 0)
                                        {
                                            LiRecBtn.Visibility = Visibility.Hidden;
                                            LiRecImg0.Visibility = Visibility.Hidden;
                                            LiRecLab.Visibility = Visibility.Hidden;
                                            LiRecLab.Visibility = Visibility.Visible;
                                            LiRecLab.Content = "MD";

                                            if (StructVendor.G3.cmd3.available_space > 400)
                                            {
                                                LiRecImg1.Visibility = Visibility.Hidden;

                                                if (StructVendor.G1.cmd1.resolution == 1)
                                                    InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB D1", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                else if (StructVendor.G1.cmd1.resolution == 2)
                                                    InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 720P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                else if (StructVendor.G1.cmd1.resolution == 3)
                                                    InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 1080P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            }
                                            else
                                            {
                                                LiRecImg1.Visibility = Visibility.Visible;

                                                if (StructVendor.G1.cmd1.resolution == 1)
                                                    InfoLab.Content = string.Format("        / {0:0.00}GB D1", Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                else if (StructVendor.G1.cmd1.resolution == 2)
                                                    InfoLab.Content = string.Format("        / {0:0.00}GB 720P", Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                                else if (StructVendor.G1.cmd1.resolution == 3)
                                                    InfoLab.Content = string.Format("        / {0:0.00}GB 1080P", Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Without a schedule this matches the item-4 version: the
                                    // button appears only with nonzero space, and a 200 threshold
                                    // sets LiRecImg1, but there is no below-5 hiding of the button
                                    // here.
                                    if (StructVendor.G1.cmd4.sdstatus == 1 && StructVendor.G1.cmd4.recordmode == 1)
                                    {
                                        if (StructVendor.G3.cmd3.available_space != 0)
                                            LiRecBtn.Visibility = Visibility.Visible;

                                        LiRecImg0.Visibility = Visibility.Hidden;

                                        if (StructVendor.G3.cmd3.available_space > 200)
                                        {
                                            LiRecImg1.Visibility = Visibility.Hidden;

                                            if (StructVendor.G1.cmd1.resolution == 1)
                                                InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB D1", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            else if (StructVendor.G1.cmd1.resolution == 2)
                                                InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 720P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            else if (StructVendor.G1.cmd1.resolution == 3)
                                                InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 1080P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                        }
                                        else
                                        {
                                            LiRecImg1.Visibility = Visibility.Visible;

                                            if (StructVendor.G1.cmd1.resolution == 1)
                                                InfoLab.Content = string.Format("        / {0:0.00}GB D1", Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            else if (StructVendor.G1.cmd1.resolution == 2)
                                                InfoLab.Content = string.Format("        / {0:0.00}GB 720P", Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            else if (StructVendor.G1.cmd1.resolution == 3)
                                                InfoLab.Content = string.Format("        / {0:0.00}GB 1080P", Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                        }
                                    }
                                    else if (StructVendor.G1.cmd4.recordmode == 0)
                                    {
                                        if (StructVendor.G1.cmd4.sdstatus == 1)
                                        {
                                            LiRecBtn.Visibility = Visibility.Hidden;
                                            LiRecImg0.Visibility = Visibility.Visible;
                                            LiRecImg0.Source = new BitmapImage(new Uri("Resources/png/Live View/SdFull.png", UriKind.Relative));
                                        }
                                        else
                                        {
                                            if (StructVendor.G1.cmd4.recState == 1)
                                                LiRecBtn.Visibility = Visibility.Visible;

                                            LiRecImg0.Visibility = Visibility.Hidden;
                                        }

                                        LiRecImg1.Visibility = Visibility.Hidden;

                                        if (StructVendor.G1.cmd1.resolution == 1)
                                            InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB D1", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                        else if (StructVendor.G1.cmd1.resolution == 2)
                                            InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 720P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                        else if (StructVendor.G1.cmd1.resolution == 3)
                                            InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 1080P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                    }
                                    else if (StructVendor.G1.cmd4.sdstatus == 0)
                                    {
                                        if (StructVendor.G1.cmd4.recState == 0)
                                            LiRecBtn.Visibility = Visibility.Hidden;
                                        else
                                            LiRecBtn.Visibility = Visibility.Visible;

                                        LiRecImg0.Visibility = Visibility.Hidden;

                                        if (StructVendor.G3.cmd3.available_space > 200 || (StructVendor.G1.cmd4.recState == 0 && StructVendor.G3.cmd3.available_space > 10))
                                        {
                                            LiRecImg1.Visibility = Visibility.Hidden;

                                            if (StructVendor.G1.cmd1.resolution == 1)
                                                InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB D1", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            else if (StructVendor.G1.cmd1.resolution == 2)
                                                InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 720P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            else if (StructVendor.G1.cmd1.resolution == 3)
                                                InfoLab.Content = string.Format("{0:0.00}GB/{1:0.00}GB 1080P", Math.Round((double)StructVendor.G3.cmd3.available_space) / 1024, Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                        }
                                        else
                                        {
                                            LiRecImg1.Visibility = Visibility.Visible;

                                            if (StructVendor.G1.cmd1.resolution == 1)
                                                InfoLab.Content = string.Format("        / {0:0.00}GB D1", Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            else if (StructVendor.G1.cmd1.resolution == 2)
                                                InfoLab.Content = string.Format("        / {0:0.00}GB 720P", Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                            else if (StructVendor.G1.cmd1.resolution == 3)
                                                InfoLab.Content = string.Format("        / {0:0.00}GB 1080P", Math.Round((double)StructVendor.G3.cmd3.total_sapce) / 1024);
                                        }
                                    }
                                }
                            }
                        }
                    }));
                }
            }

            else if (m.code == 0x10000040u)
            {
                // This code carries "Talnono_SetCMD" replies, which report success (SCS), failure
                // (FAL) and progress for commands the tool sent.
                if (string.IsNullOrEmpty(m.cmd))
                    return;

                // Same length filters as the GetCMD handler: a reply under ten characters, or one
                // containing "Talnono" and under twenty, is dropped.
                if (m.cmd.Length < 10)
                    return;

                if (m.cmd.Contains("Talnono") && m.cmd.Length < 20)
                    return;

                // A plain 01:h:SCS is dropped before any logging; 01:h: replies carrying FED, FAL,
                // ZRO or BSY are handled further down.
                if (string.Compare("Talnono_SetCMD:01:h:SCS", 0, m.cmd, 0, 23) == 0)
                {
                    return;
                }

                // As for GetCMD, a second GetCMD or SetCMD prefix after the first 15 characters
                // drops the reply.
                if (m.cmd.Length > 23)
                    if (m.cmd.Substring(15).Contains("Talnono_GetCMD") || m.cmd.Substring(15).Contains("Talnono_SetCMD"))
                        return;

                // Replies holding "01:e:SCSSCS" are dropped too, so only a single 01:e:SCS reaches
                // the 01:e handler.
                if (m.cmd.Length > 23)
                    if (m.cmd.Contains("01:e:SCSSCS"))
                        return;

                // The debug copy drops the SetCMD prefix and the SD-card path; m.cmd keeps its
                // full text for the comparisons below.
                OutputDebugString(m.cmd.Replace("Talnono_SetCMD", "TlSetCMD").Replace("/mnt/sdcard/FenvaTor/", ""));

                // 03:5:SCS clears recState and sdstatus and hides the button on the window's
                // thread, but RmpbObj gets bit 0x1 and loses 0x10 right away, before that lambda
                // runs.
                if (string.Compare("Talnono_SetCMD:03:5:SCS", 0, m.cmd, 0, 23) == 0)
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        StructVendor.G1.cmd4.recState = 0;
                        StructVendor.G1.cmd4.sdstatus = 0;

                        LiRecBtn.Visibility = Visibility.Hidden;
                    }));

                    RmpbObj.State |= 0x1u;
                    if ((RmpbObj.State & 0x10u) == 0x10u)
                        RmpbObj.State ^= 0x10u;
                }
                else if (string.Compare("Talnono_SetCMD:01:m:SCS", 0, m.cmd, 0, 23) == 0)
                {
                    // 01:m success only resets its retry counter.
                    CntObj.set01mCnt = 0;
                }
                else if (string.Compare("Talnono_SetCMD:01:1:SCS", 0, m.cmd, 0, 23) == 0 ||
                         string.Compare("Talnono_SetCMD:01:2:SCS", 0, m.cmd, 0, 23) == 0 ||
                         string.Compare("Talnono_SetCMD:01:3:SCS", 0, m.cmd, 0, 23) == 0)
                {
                    // Success for 01:1, 01:2 or 01:3 sets 0x1 and clears 0x10, as 03:5 does,
                    // without touching any controls.
                    RmpbObj.State |= 0x1u;
                    if ((RmpbObj.State & 0x10u) == 0x10u)
                        RmpbObj.State ^= 0x10u;
                }
                else if (string.Compare("Talnono_SetCMD:01:h:", 0, m.cmd, 0, 20) == 0)
                {
                    if (m.cmd.Contains(":FED"))
                    {
                        CntObj.set01hCnt = 0;

                        // Bit 0x40 of RmpbObj.State is cleared with the test-then-XOR idiom.
                        if ((RmpbObj.State & 0x40u) == 0x40u)
                            RmpbObj.State ^= 0x40u;

                        if ((syObj.State & 0x100u) != 0x100u && !((this.LStatus & StatusL.set011) == StatusL.set011))
                        {
                            // The bare name is kept in strWantToMovefName, which the :FAL and :ZRO
                            // branches read later.
                            // "Talnono_SetCMD:01:h:/mnt/sdcard/FenvaTor/abc.avi:FED" yields
                            // "abc.avi", and the request becomes "DnFile;abc.avi;1" when 0x400000
                            // is set, or ends in ";0" otherwise.
                            strWantToMovefName = m.cmd.Replace("Talnono_SetCMD:01:h:", "").Replace("/mnt/sdcard/FenvaTor/", "").Replace(":FED", "");

                            if ((RmpbObj.State & 0x400000u) == 0x400000u)
                                Main2NetCopyData("DnFile;" + strWantToMovefName + ";1");
                            else
                                Main2NetCopyData("DnFile;" + strWantToMovefName + ";0");
                        }
                    }
                    else if (m.cmd.Contains(":FAL"))
                    {
                        CntObj.set01hCnt = 0;
                        // Without flag 0x400000, a failure either ends a pending retry (0x200000
                        // becomes 0x1) or starts a file list refresh through MSG_C2C_SET01E.
                        if ((RmpbObj.State & 0x400000u) != 0x400000u)
                        {
                            if ((RmpbObj.State & 0x200000u) == 0x200000u)
                            {
                                RmpbObj.State |= 0x1u;
                                RmpbObj.State ^= 0x200000u;
                            }
                            else
                            {
                                // With no retry pending, 0x10 is cleared and 0x10000 is set before
                                // MSG_C2C_SET01E goes out. The 01:e:SCS handler then takes its
                                // 0x10000 branch, provided no flag it checks earlier is set.
                                if ((RmpbObj.State & 0x10u) == 0x10u)
                                    RmpbObj.State ^= 0x10u;

                                RmpbObj.State |= 0x10000u;
                                CntObj.set01eCnt = 1;
                                siObj.m.code = C2CMSG.MSG_C2C_SET01E;
                                siObj.m.cmd = "1";
                                SetMSGToCore(siObj.m);
                            }
                        }
                        else
                        {
                            // With 0x400000 set, the failed file is dropped from the list only
                            // when syObj bit 0x10 and RmpbObj bits 0x200 and 0x400 are all clear.
                            if (!((syObj.State & 0x10u) == 0x10u))
                            {
                                if (!((RmpbObj.State & 0x200u) == 0x200u))
                                {
                                    if (!((RmpbObj.State & 0x400u) == 0x400u))
                                    {
                                        if ((RmpbObj.State & 0x400000u) == 0x400000u)
                                        {
                                            OutputDebugString("01hFAL => MovefName: " + strWantToMovefName);
                                            // The name is looked up without ".avi". The text
                                            // removed is 26 characters plus nAffixesPos characters
                                            // in front of the match, so with nAffixesPos 0 and a
                                            // match at 52, characters 52 to 77 go, and Replace
                                            // removes every other occurrence of that text too. The
                                            // shortened list is sent to the FTP side with SHFLST.
                                            int nIdx = RmpbObj.SDfName.IndexOf(strWantToMovefName.Replace(".avi", ""));
                                            if (nIdx >= 0)
                                            {
                                                string del = RmpbObj.SDfName.Substring(
                                                    nIdx - RmpbObj.nAffixesPos,
                                                    26 + RmpbObj.nAffixesPos
                                                    );

                                                RmpbObj.SDfName = RmpbObj.SDfName.Replace(del, "");

                                                siObj.f.code = ftpTL.mode.SHFLST;
                                                siObj.f.cmd = RmpbObj.SDfName;
                                                ProcessFtpLIB(siObj.f);
                                            }

                                            // While DnWant01e0Cnt is above zero, bit 0x400 is set
                                            // and another 01E request is sent. Its 01:e:SCS reply
                                            // reaches the 0x400 branch, which sends SHFZRO with an
                                            // empty name.
                                            if (CntObj.DnWant01e0Cnt > 0)
                                            {
                                                RmpbObj.State |= 0x400u;
                                                CntObj.set01eCnt = 1;
                                                siObj.m.code = C2CMSG.MSG_C2C_SET01E;
                                                siObj.m.cmd = "1";
                                                SetMSGToCore(siObj.m);
                                            }

                                            // The guard keeps the start index inside the shortened
                                            // list; the 26 characters read come from the list as
                                            // it stands after the removal.
                                            if (nIdx >= 0 && nIdx < RmpbObj.SDfName.Length)
                                                Main2NetCopyData("DeleteFile;" + strWantToMovefName.Replace(".avi", "") + ";" + RmpbObj.SDfName.Substring(nIdx, 26));
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (m.cmd.Contains(":ZRO"))
                    {
                        // ZRO strips the prefix, every colon, the SD-card path and ".avi", so
                        // "Talnono_SetCMD:01:h:ZRO:/mnt/sdcard/FenvaTor/abc.avi" becomes "abc".
                        // Colons inside the file name are removed as well. The DeleteFile request
                        // carries that name twice, the second copy with every "?" removed.
                        CntObj.set01hCnt = 0;

                        Main2NetCopyData("DeleteFile;" +
                            m.cmd.Replace("Talnono_SetCMD:01:h:ZRO", "").Replace(":", "").Replace("/mnt/sdcard/FenvaTor/", "").Replace(".avi", "")
                            + ";" +
                            m.cmd.Replace("Talnono_SetCMD:01:h:ZRO", "").Replace(":", "").Replace("/mnt/sdcard/FenvaTor/", "").Replace(".avi", "").Replace("?", ""));

                        string zro_name = m.cmd.Replace("Talnono_SetCMD:01:h:ZRO", "").Replace(":", "").Replace("/mnt/sdcard/FenvaTor/", "").Replace(".avi", "");

                        // Every occurrence of the name is removed from SDfName, and the shortened
                        // list goes to the FTP side with SHFLST.
                        RmpbObj.SDfName = RmpbObj.SDfName.Replace(zro_name, "");
                        siObj.f.code = ftpTL.mode.SHFLST;
                        siObj.f.cmd = RmpbObj.SDfName;
                        ProcessFtpLIB(siObj.f);

                        // With 0x400000 set, the name stored by the last :FED is also removed from
                        // the list and sent with SHFZRO; otherwise playback resumes through PLAY
                        // with an empty cmd.
                        if ((RmpbObj.State & 0x400000u) == 0x400000u)
                        {
                            if (!string.IsNullOrEmpty(strWantToMovefName))
                            {
                                OutputDebugString(strWantToMovefName);

                                RmpbObj.SDfName = RmpbObj.SDfName.Replace(strWantToMovefName.Replace(".avi", ""), "");
                                siObj.f.code = ftpTL.mode.SHFZRO;
                                siObj.f.cmd = strWantToMovefName.Replace(".avi", "");
                                ProcessFtpLIB(siObj.f);
                            }
                        }
                        else
                        {
                            OutputDebugString("ZRO file ====> " + m.cmd.Replace("Talnono_SetCMD:01:h:ZRO", "").Replace(":", "").Replace("/mnt/sdcard/FenvaTor/", "").Replace(".avi", ""));
                            siObj.f.code = ftpTL.mode.PLAY;
                            siObj.f.cmd = "";
                            ProcessFtpLIB(siObj.f);
                        }
                    }
                    else if (m.cmd.Contains(":BSY"))
                    {
                        // BSY only resets the retry counter and changes no flag.
                        CntObj.set01hCnt = 0;
                    }
                }
                else if (string.Compare("Talnono_SetCMD:01:j:SCS", 0, m.cmd, 0, 20) == 0)
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // The date format is stored first. The date and time are written back and
                        // sent as 0x10020000 only when some combo differs from cmd5. Every field
                        // after the year is padded to two digits, so month index 0, day index 4,
                        // hour 9, minute 5 and second 0 give ":01:05:09:05:00\0" after the year.
                        StructVendor.G1.cmd5.ucDateFormat = Convert.ToByte(dtFormatCB.SelectedIndex);

                        if (!(StructVendor.G1.cmd5.Year == (YearCB.SelectedIndex + 1970) &&
                            StructVendor.G1.cmd5.Month == (MonthCB.SelectedIndex + 1) &&
                            StructVendor.G1.cmd5.Day == (DateCB.SelectedIndex + 1) &&
                            StructVendor.G1.cmd5.Hour == HourCB.SelectedIndex &&
                            StructVendor.G1.cmd5.Minute == MinCB.SelectedIndex &&
                            StructVendor.G1.cmd5.Second == SecCB.SelectedIndex))
                        {
                            StructVendor.G1.cmd5.Year = (short)(YearCB.SelectedIndex + 1970);
                            StructVendor.G1.cmd5.Month = (byte)(MonthCB.SelectedIndex + 1);
                            StructVendor.G1.cmd5.Day = (byte)(DateCB.SelectedIndex + 1);
                            StructVendor.G1.cmd5.Hour = (byte)HourCB.SelectedIndex;
                            StructVendor.G1.cmd5.Minute = (byte)MinCB.SelectedIndex;
                            StructVendor.G1.cmd5.Second = (byte)SecCB.SelectedIndex;

                            siObj.m.code = 0x10020000u;
                            siObj.m.cmd = string.Format("{0}:{1}:{2}:{3}:{4}:{5}\0", YearCB.SelectedIndex + 1970, (MonthCB.SelectedIndex + 1).ToString().PadLeft(2, '0'), (DateCB.SelectedIndex + 1).ToString().PadLeft(2, '0'), HourCB.SelectedIndex.ToString().PadLeft(2, '0'), MinCB.SelectedIndex.ToString().PadLeft(2, '0'), SecCB.SelectedIndex.ToString().PadLeft(2, '0'));

                            SetMSGToCore(siObj.m);
                        }
                    }));
                }
                else if (string.Compare("Talnono_SetCMD:01:e:SCS", 0, m.cmd, 0, 23) == 0)
                {
                    // 01:e:SCS resets set01eCnt and then serves the first pending flag in a fixed
                    // order: syObj 0x20, syObj 0x1000000, RmpbObj 0x20000, syObj 0x1, syObj 0x2,
                    // syObj 0x10, then RmpbObj 0x10000, 0x8000, 0x40000, 0x200 and 0x400. One flag
                    // is served per reply. Most branches clear their flag, so the next reply moves
                    // down the list; the syObj 0x1000000 and 0x10 branches leave theirs set.
                    CntObj.set01eCnt = 0;

                    if ((syObj.State & 0x20u) == 0x20u)
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            FwUpgradePromptMSG.CreateFTPProcess();
                        }));

                        // Bit 0x20 is cleared at once; the FTP process is created later, when the
                        // queued lambda runs.
                        syObj.State ^= 0x20u;
                    }
                    else if ((syObj.State & 0x1000000u) == 0x1000000u)
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // With an address and no socket, Status gets bit 16 and a connection
                            // is opened. With a socket, the packet is built and sent only while
                            // bit 16 is clear.
                            if (!string.IsNullOrEmpty(FenveniaObj.strIPAddr) && FenveniaObj.s == null)
                            {
                                FenveniaObj.Status |= 16;
                                sock.Tcp5168Client(FenveniaObj.strIPAddr, StructSocket.SRV_PORT, wndHelper.Handle, out FenveniaObj.s);
                            }
                            else
                            {
                                if ((FenveniaObj.Status & 16) != 16)
                                {
                                    StructSocket.S_MSG.cmd = StructSocket.SKCMD_SET_WIFICONF;
                                    // The buffer is the size of _SRV_WIFICONF_DATA plus six bytes.
                                    // The first six bytes are copied from the marshalled S_MSG
                                    // header and the rest is filled by hand: byte 6 holds the
                                    // hidden-SSID flag, byte 8 the policy index, bytes 7 and 9
                                    // zero, the SSID starts at 10, the password at 43 and the MAC
                                    // list at 107 (10 + 33 + 64).
                                    int vs_array_bytes = (short)Marshal.SizeOf(new StructSocket._SRV_WIFICONF_DATA()) + 6;
                                    IntPtr vs_pointer_array = Marshal.AllocHGlobal(vs_array_bytes);
                                    Marshal.StructureToPtr(StructSocket.S_MSG, vs_pointer_array, true);
                                    byte[] arr = new byte[vs_array_bytes];
                                    Marshal.Copy(vs_pointer_array, arr, 0, 6);

                                    arr[6] = Convert.ToByte(this.SSIDHiddenBox.IsChecked);
                                    arr[7] = 0x00;
                                    arr[8] = Convert.ToByte(PolicyCB.SelectedIndex);
                                    arr[9] = 0x00;

                                    // Each space in the SSID becomes "' '" before ASCII encoding.
                                    // At most 33 bytes are copied, so a longer name is cut at 33.
                                    string cgiSsid = this.SSIDText.Text.Replace(" ", "' '");
                                    Array.Copy(Encoding.ASCII.GetBytes(cgiSsid), 0, arr, 10, Math.Min(Encoding.ASCII.GetBytes(cgiSsid).Length, 33));
                                    Array.Copy(Encoding.ASCII.GetBytes(SSIDPWDText1.Password.ToString()), 0, arr, 10 + 33, Encoding.ASCII.GetBytes(SSIDPWDText1.Password.ToString()).Length);

                                    // MacAdd_Click is called with null sender and arguments to
                                    // refresh macArray. When the array has entries, the joined
                                    // text loses its last "';'" (three characters); an empty or
                                    // null array is sent as "''".
                                    this.MacAdd_Click(null, null);
                                    string cgiMac = null;
                                    if (macArray != null && macArray.Length > 0)
                                    {
                                        cgiMac = StringArrConvertToString(macArray);
                                        cgiMac = cgiMac.Remove(cgiMac.LastIndexOf("';'"), 3);
                                    }
                                    else
                                    {
                                        cgiMac = "''";
                                    }

                                    Array.Copy(Encoding.ASCII.GetBytes(cgiMac), 0, arr, 10 + 33 + 64, Encoding.ASCII.GetBytes(cgiMac).Length);
                                    OutputDebugString("2.    " + cgiMac);

                                    // After the send, the SSID text goes to ProcessAesLIB and the
                                    // main tabs are disabled.
                                    sock.Send(FenveniaObj.s, arr);

                                    ProcessAesLIB(TalveNia.AesTL.StatusAES.SSID, this.SSIDText.Text);

                                    this.LiveTab.IsEnabled = false;
                                    this.RPTab.IsEnabled = false;
                                    this.SysTab.IsEnabled = false;
                                    this.LocTab.IsEnabled = false;
                                }
                            }
                        }));
                    }
                    else if ((RmpbObj.State & 0x20000u) == 0x20000u)
                    {
                        // Bit 0x20000 clears 0x1 and removes cached list files. GetFiles also
                        // searches subfolders, but each path deleted is built from strAppData and
                        // the bare file name; "_sd_file.lst" is kept and names of two characters
                        // or fewer are skipped. An IOException or any other exception is logged
                        // and the loop goes on.
                        if ((RmpbObj.State & 0x1u) == 0x1u)
                            RmpbObj.State ^= 0x1u;

                        DirectoryInfo Di = new DirectoryInfo(Talnono.strAppData);
                        foreach (System.IO.FileInfo file in Di.GetFiles("*.lst", System.IO.SearchOption.AllDirectories))
                        {
                            if (file.Name.Length > 2)
                            {
                                try
                                {
                                    if (File.Exists(string.Format("{0}\\{1}", Talnono.strAppData, file.Name)) && string.Compare(file.Name, "_sd_file.lst") != 0)
                                        File.Delete(string.Format("{0}\\{1}", Talnono.strAppData, file.Name));
                                }
                                catch (System.IO.IOException)
                                {
                                    OutputDebugString("  => " + file.Name + " <=  File.Delete (IOException error!)  ");
                                }
                                catch (Exception)
                                {
                                    OutputDebugString("  => " + file.Name + " <=  File.Delete (Exception error!)  ");
                                }
                            }
                        }

                        // DnTotalH264 restarts from a 26-character placeholder in the same shape
                        // as the timestamp sent below.
                        RmpbObj.DnTotalH264 = "01-01-01_00-00-00_0000-000";
                        RmpbObj.State ^= 0x20000u;

                        CntObj.Dn01e1lstCnt = 0;
                        // The timestamp is "yy-MM-dd_HH-mm-ss" built from cmd5. Substring(2) keeps
                        // the last two digits of a four-digit year, so 1970 gives "70".
                        Main2NetCopyData("DnFile;sdfile.lst;"
                            + StructVendor.G1.cmd5.Year.ToString().Substring(2) + "-" + StructVendor.G1.cmd5.Month.ToString().PadLeft(2, '0') + "-" + StructVendor.G1.cmd5.Day.ToString().PadLeft(2, '0') + "_"
                            + StructVendor.G1.cmd5.Hour.ToString().PadLeft(2, '0') + "-" + StructVendor.G1.cmd5.Minute.ToString().PadLeft(2, '0') + "-" + StructVendor.G1.cmd5.Second.ToString().PadLeft(2, '0'));
                    }
                    else if ((syObj.State & 0x1u) == 0x1u)
                    {
                        // syObj 0x1 requests log.txt; 0x2 below starts the firmware upgrade on the
                        // FTP side.
                        syObj.State ^= 0x1u;
                        Main2NetCopyData("DnFile;log.txt");
                    }
                    else if ((syObj.State & 0x2u) == 0x2u)
                    {
                        syObj.State ^= 0x2u;
                        siObj.f.code = ftpTL.mode.FWUPGRADE;
                        ProcessFtpLIB(siObj.f);
                    }
                    else if ((syObj.State & 0x10u) == 0x10u)
                    {
                        // syObj 0x10 clears RmpbObj 0x10 and 0x10000 and sends 0x20000001, while
                        // bit 0x10 of syObj.State stays set.
                        if ((RmpbObj.State & 0x10u) == 0x10u)
                            RmpbObj.State ^= 0x10u;

                        if ((RmpbObj.State & 0x10000u) == 0x10000u)
                            RmpbObj.State ^= 0x10000u;

                        siObj.m.code = 0x20000001u;
                        siObj.m.cmd = "\0";
                        SetMSGToCore(siObj.m);
                    }
                    else if ((RmpbObj.State & 0x10000u) == 0x10000u)
                    {
                        RmpbObj.State ^= 0x10000u;

                        // If a main-board firmware upgrade (0x8) is going on, nothing here runs, although flag 0x10000 has
                        // already been cleared.
                        if ((syObj.State & 0x8u) == 0x8u)
                            return;

                        // Playback goes on only while 0x400000 and 0x20000000 are both clear. The
                        // last 26 characters of WantPlayfName give the local base name, looked up
                        // in strAppData first with ".avi" and then with ".h264"; WantPlayfName
                        // must hold at least 26 characters.
                        if ((RmpbObj.State & 0x400000u) != 0x400000u && !((RmpbObj.State & 0x20000000u) == 0x20000000u))
                        {
                            OutputDebugString("88 01eSCS Rmpb01e1PreFileByTime ==> " + RmpbObj.WantPlayfName);

                            if (!string.IsNullOrEmpty(RmpbObj.WantPlayfName))
                            {
                                // Without the local .avi, 0x1 is cleared, set01hCnt becomes 1 when
                                // a list exists, and MSG_C2C_SET01H asks for the file. A name
                                // containing "/" gets the SD-card folder in front; a name without
                                // one gets only ".avi" and the NUL.
                                if (!File.Exists(Talnono.strAppData + "\\" + RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length - 26, 26) + ".avi"))
                                {
                                    if ((RmpbObj.State & 0x1u) == 0x1u)
                                        RmpbObj.State ^= 0x1u;

                                    if (!string.IsNullOrEmpty(RmpbObj.SDfName))
                                        CntObj.set01hCnt = 1;

                                    siObj.m.code = C2CMSG.MSG_C2C_SET01H;
                                    if (RmpbObj.WantPlayfName.Contains("/"))
                                        siObj.m.cmd = "/mnt/sdcard/FenvaTor/" + RmpbObj.WantPlayfName + ".avi\0";
                                    else
                                        siObj.m.cmd = RmpbObj.WantPlayfName + ".avi\0";
                                    SetMSGToCore(siObj.m);
                                }
                                else
                                {
                                    // With the .avi present but no .h264, 0x40000010 is sent, the
                                    // code whose arrival this method answers by disabling the play
                                    // controls; then 0x20 is cleared and the method returns.
                                    if (!File.Exists(Talnono.strAppData + "\\" + RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length - 26, 26) + ".h264"))
                                    {
                                        siObj.m.code = 0x40000010u;
                                        siObj.m.cmd = "\0";
                                        SetMSGToCore(siObj.m);

                                        if ((RmpbObj.State & 0x20u) == 0x20u)
                                            RmpbObj.State ^= 0x20u;

                                        return;
                                    }

                                    if (!string.IsNullOrEmpty(RmpbObj.WantPlayfName))
                                    {
                                        OutputDebugString("@@@@ 222222 => " + RmpbObj.WantPlayfName);

                                        // With both files present, RemotePlay(0) runs, the
                                        // 26-character name is appended to DnTotalH264 and PLAY is
                                        // sent to the FTP side.
                                        RemotePlay(0);
                                    }

                                    RmpbObj.DnTotalH264 += RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length - 26, 26);
                                    siObj.f.code = ftpTL.mode.PLAY;
                                    ProcessFtpLIB(siObj.f);
                                }
                            }
                        }
                    }
                    else if ((RmpbObj.State & 0x8000u) == 0x8000u)
                    {
                        // Bit 0x8000 resumes PLAY unless 0x400000 is set, and is cleared either
                        // way.
                        if (!((RmpbObj.State & 0x400000u) == 0x400000u))
                        {
                            siObj.f.code = ftpTL.mode.PLAY;
                            ProcessFtpLIB(siObj.f);
                        }

                        RmpbObj.State ^= 0x8000u;
                    }
                    else if ((RmpbObj.State & 0x40000u) == 0x40000u)
                    {
                        // Bit 0x40000 is set by code 0x40002000. Serving it forgets WantPlayfName,
                        // shows the password entry in place of RmDnload when 0x100 or 0x80 is set,
                        // clears 0x20000000 and 0x10, and sends PLAYSTOP.
                        RmpbObj.State ^= 0x40000u;

                        RmpbObj.WantPlayfName = null;

                        if ((RmpbObj.State & 0x100u) == 0x100u ||
                            (RmpbObj.State & 0x80u) == 0x80u)
                        {
                            this.RmKeyInViedoPwd.Visibility = Visibility.Visible;
                            this.RmDnload.Visibility = Visibility.Hidden;
                        }

                        if ((RmpbObj.State & 0x20000000u) == 0x20000000u)
                            RmpbObj.State ^= 0x20000000u;

                        if ((RmpbObj.State & 0x10u) == 0x10u)
                            RmpbObj.State ^= 0x10u;

                        siObj.f.code = ftpTL.mode.PLAYSTOP;
                        ProcessFtpLIB(siObj.f);
                    }
                    else if ((RmpbObj.State & 0x200u) == 0x200u)
                    {
                        // Bit 0x200, set by code 0x40008000, is swapped for 0x400 and another 01E
                        // request goes out. Its 01:e:SCS reply then lands in the 0x400 branch
                        // below, which sends SHFZRO with an empty name, making a two-reply chain.
                        RmpbObj.State ^= 0x200u;
                        RmpbObj.State |= 0x400u;

                        siObj.m.code = C2CMSG.MSG_C2C_SET01E;
                        CntObj.set01eCnt = 1;
                        siObj.m.cmd = "1";
                        SetMSGToCore(siObj.m);
                    }
                    else if ((RmpbObj.State & 0x400u) == 0x400u)
                    {
                        RmpbObj.State ^= 0x400u;

                        siObj.f.code = ftpTL.mode.SHFZRO;
                        siObj.f.cmd = "";
                        ProcessFtpLIB(siObj.f);
                    }
                }
                else if (string.Compare("Talnono_SetCMD:01:c:SCS", 0, m.cmd, 0, 23) == 0)
                {
                    // 01:c:SCS starts a chain of settings writes. The buzzer is stored, then the
                    // first group whose combos differ from the stored values is sent: the cmd9
                    // reboot pair, then cmd7 time sync and zone, then storage mode, then the cmda
                    // reboot pair; with no differences 0x20000080 is sent. The 01:l, 01:i, 01:6
                    // and 01:N/n handlers each store the step just confirmed and continue from the
                    // next, so one setting is written per reply.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        StructVendor.G1.cmd4.buzzer = Convert.ToByte(SysBuzzerCB.SelectedIndex);

                        if (WFaRCB.SelectedIndex != StructVendor.G1.cmd9.rebootSwFunc || WFrTCB.SelectedIndex != StructVendor.G1.cmd9.rebootSwTime)
                        {
                            siObj.m.code = 0x11000000u;
                            // Reboot pairs are sent as "function:time\0" with the time padded to
                            // two digits, so indices 1 and 3 give "1:03\0".
                            siObj.m.cmd = string.Format("{0}:{1}\0", WFaRCB.SelectedIndex, WFrTCB.SelectedIndex.ToString().PadLeft(2, '0'));
                            SetMSGToCore(siObj.m);
                        }
                        else
                        {
                            if (GpsCB.SelectedIndex != StructVendor.G1.cmd7.ucTimeSync || TimeZCB.SelectedIndex != StructVendor.G1.cmd7.ucZoneCity)
                            {
                                siObj.m.code = 0x10200000u;
                                // Time sync and zone are sent unpadded, so 1 and 25 give "1:25\0".
                                siObj.m.cmd = string.Format("{0}:{1}\0", GpsCB.SelectedIndex, TimeZCB.SelectedIndex);
                                SetMSGToCore(siObj.m);
                            }
                            else
                            {
                                if (SysStorageCB.SelectedIndex != StructVendor.G1.cmd4.recordmode)
                                {
                                    siObj.m.code = 0x10010000u;
                                    // The storage mode is sent as its index digits with no
                                    // trailing NUL.
                                    siObj.m.cmd = SysStorageCB.SelectedIndex.ToString();
                                    SetMSGToCore(siObj.m);
                                }
                                else
                                {
                                    if (SYaRCB.SelectedIndex != StructVendor.G1.cmda.rebootSwFunc || SYrTCB.SelectedIndex != StructVendor.G1.cmda.rebootSwTime)
                                    {
                                        siObj.m.code = 0x14000000u;
                                        siObj.m.cmd = string.Format("{0}:{1}\0", SYaRCB.SelectedIndex, SYrTCB.SelectedIndex.ToString().PadLeft(2, '0'));
                                        SetMSGToCore(siObj.m);
                                    }
                                    else
                                    {
                                        siObj.m.code = 0x20000080u;
                                        SetMSGToCore(siObj.m);
                                    }
                                }
                            }
                        }
                    }));
                }
                else if (string.Compare("Talnono_SetCMD:01:l:SCS", 0, m.cmd, 0, 23) == 0)
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // 01:l stores the reboot pair that was just written and continues the
                        // chain from the time-sync step.
                        StructVendor.G1.cmd9.rebootSwFunc = Convert.ToByte(WFaRCB.SelectedIndex);
                        StructVendor.G1.cmd9.rebootSwTime = Convert.ToByte(WFrTCB.SelectedIndex);
                        if (GpsCB.SelectedIndex != StructVendor.G1.cmd7.ucTimeSync || TimeZCB.SelectedIndex != StructVendor.G1.cmd7.ucZoneCity)
                        {
                            siObj.m.code = 0x10200000u;
                            siObj.m.cmd = string.Format("{0}:{1}\0", GpsCB.SelectedIndex, TimeZCB.SelectedIndex);
                            SetMSGToCore(siObj.m);
                        }
                        else
                        {
                            if (SysStorageCB.SelectedIndex != StructVendor.G1.cmd4.recordmode)
                            {
                                siObj.m.code = 0x10010000u;
                                siObj.m.cmd = SysStorageCB.SelectedIndex.ToString();
                                SetMSGToCore(siObj.m);
                            }
                            else
                            {
                                if (SYaRCB.SelectedIndex != StructVendor.G1.cmda.rebootSwFunc || SYrTCB.SelectedIndex != StructVendor.G1.cmda.rebootSwTime)
                                {
                                    siObj.m.code = 0x14000000u;
                                    siObj.m.cmd = string.Format("{0}:{1}\0", SYaRCB.SelectedIndex, SYrTCB.SelectedIndex.ToString().PadLeft(2, '0'));
                                    SetMSGToCore(siObj.m);
                                }
                                else
                                {
                                    siObj.m.code = 0x20000080u;
                                    SetMSGToCore(siObj.m);
                                }
                            }
                        }
                    }));
                }
                else if (string.Compare("Talnono_SetCMD:01:i:SCS", 0, m.cmd, 0, 23) == 0)
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // 01:i stores time sync and zone and redraws the GPS icon: with sync 1 it
                        // is GPS-1 for status 1 and GPS-2 for any other status, and with sync off
                        // it is GPS-3.
                        StructVendor.G1.cmd7.ucTimeSync = Convert.ToByte(GpsCB.SelectedIndex);
                        StructVendor.G1.cmd7.ucZoneCity = Convert.ToByte(TimeZCB.SelectedIndex);

                        if (StructVendor.G1.cmd7.ucTimeSync == 1)
                        {
                            if (StructVendor.G1.cmd7.ucStatus == 1)
                                LiGpsImg.Source = new BitmapImage(new Uri("Resources/png/Live View/GPS-1.png", UriKind.Relative));
                            else
                                LiGpsImg.Source = new BitmapImage(new Uri("Resources/png/Live View/GPS-2.png", UriKind.Relative));
                        }
                        else
                            LiGpsImg.Source = new BitmapImage(new Uri("Resources/png/Live View/GPS-3.png", UriKind.Relative));

                        // The chain then continues from the storage step.
                        if (SysStorageCB.SelectedIndex != StructVendor.G1.cmd4.recordmode)
                        {
                            siObj.m.code = 0x10010000u;
                            siObj.m.cmd = SysStorageCB.SelectedIndex.ToString();
                            SetMSGToCore(siObj.m);
                        }
                        else if (SYaRCB.SelectedIndex != StructVendor.G1.cmda.rebootSwFunc || SYrTCB.SelectedIndex != StructVendor.G1.cmda.rebootSwTime)
                        {
                            siObj.m.code = 0x14000000u;
                            siObj.m.cmd = string.Format("{0}:{1}\0", SYaRCB.SelectedIndex, SYrTCB.SelectedIndex.ToString().PadLeft(2, '0'));
                            SetMSGToCore(siObj.m);
                        }
                        else
                        {
                            siObj.m.code = 0x20000080u;
                            SetMSGToCore(siObj.m);
                        }
                    }));
                }
                else if (string.Compare("Talnono_SetCMD:01:6:SCS", 0, m.cmd, 0, 23) == 0)
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // 01:6 disables LiveTab until an 01:o or 01:O reply enables it again, and
                        // stores the SysStorageCB index into cmd4.recState before going on to the
                        // cmda step.
                        this.LiveTab.IsEnabled = false;
                        StructVendor.G1.cmd4.recState = Convert.ToByte(SysStorageCB.SelectedIndex);

                        if (SYaRCB.SelectedIndex != StructVendor.G1.cmda.rebootSwFunc || SYrTCB.SelectedIndex != StructVendor.G1.cmda.rebootSwTime)
                        {
                            siObj.m.code = 0x14000000u;
                            siObj.m.cmd = string.Format("{0}:{1}\0", SYaRCB.SelectedIndex, SYrTCB.SelectedIndex.ToString().PadLeft(2, '0'));
                            SetMSGToCore(siObj.m);
                        }
                        else
                        {
                            siObj.m.code = 0x20000080u;
                            SetMSGToCore(siObj.m);
                        }
                    }));
                }
                else if ((string.Compare("Talnono_SetCMD:03:1:PGO", 0, m.cmd, 0, 23) == 0 && (syObj.State & 0x10u) == 0x10u) ||
                         (string.Compare("Talnono_SetCMD:03:4:PGO", 0, m.cmd, 0, 23) == 0 && (syObj.State & 0x8u) == 0x8u))
                {
                    siObj.m.code = 0x10000080u;
                    siObj.m.cmd = "2";
                    SetMSGToCore(siObj.m);
                }
                else if ((string.Compare("Talnono_SetCMD:03:1:PED", 0, m.cmd, 0, 23) == 0 && (syObj.State & 0x10u) == 0x10u) ||
                         (string.Compare("Talnono_SetCMD:03:4:PED", 0, m.cmd, 0, 23) == 0 && (syObj.State & 0x8u) == 0x8u))
                {
                    siObj.m.code = 0x10000080u;
                    siObj.m.cmd = "4";
                    SetMSGToCore(siObj.m);

                    // PED is told apart again inside the lambda: 03:1 shows FormatPromptMSG, and
                    // 03:4 shows the end message of FwUpgradePromptMSG.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (string.Compare("Talnono_SetCMD:03:1:PED", 0, m.cmd, 0, 23) == 0)
                            FormatPromptMSG.Show031PED();
                        else
                            FwUpgradePromptMSG.ShowMbFwEnd();
                    }));
                }
                else if (string.Compare("Talnono_SetCMD:03:1:FAL", 0, m.cmd, 0, 23) == 0)
                {
                    // A 03:1 failure is reported with "3" and shows the failure text on
                    // FormatPromptMSG, without checking syObj bit 0x10.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        siObj.m.code = 0x10000080u;
                        siObj.m.cmd = "3";
                        SetMSGToCore(siObj.m);

                        FormatPromptMSG.Visibility = Visibility.Visible;
                        FormatPromptMSG.Show031FAL();
                    }));
                }
                else if (string.Compare("Talnono_SetCMD:03:2:SCS", 0, m.cmd, 0, 23) == 0)
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // 03:2 success loads fixed values into both the controls and StructVendor:
                        // frame rate 6, quality 5, resolution 3 shown as index 2, the site number
                        // and camera name below, date format 0, buzzer 1, zone 25, record mode 1
                        // and time sync 1 with the GPS-2 icon. UpdateLayout after each control
                        // refreshes its layout straight away.
                        FrameRateCB.SelectedIndex = 6;
                        StructVendor.G1.cmd1.frameRate = 6;
                        StructVendor.G1.cmd2.frameRate = 6;
                        FrameRateCB.UpdateLayout();

                        QualityCB.SelectedIndex = 5;
                        StructVendor.G1.cmd1.quality = 5;
                        StructVendor.G1.cmd2.quality = 5;
                        QualityCB.UpdateLayout();

                        ResolutionCB.SelectedIndex = 2;
                        StructVendor.G1.cmd1.resolution = 3;
                        StructVendor.G1.cmd2.resolution = 3;
                        ResolutionCB.UpdateLayout();

                        // The chained assignment sets the text box first and then stores the same
                        // text in cmd6.siteNo; camName below works the same way.
                        StructVendor.G1.cmd6.siteNo =
                        this.SNTxB.Text = "1234567890";
                        SNTxB.UpdateLayout();

                        StructVendor.G1.cmd6.camName =
                        this.CNTxB.Text = "FenvaTor";
                        CNTxB.UpdateLayout();

                        StructVendor.G1.cmd5.ucDateFormat = 0;
                        dtFormatCB.SelectedIndex = StructVendor.G1.cmd5.ucDateFormat;

                        StructVendor.G1.cmd4.buzzer = 1;
                        GpsCB.SelectedIndex = StructVendor.G1.cmd4.buzzer;

                        StructVendor.G1.cmd7.ucZoneCity = 25;
                        TimeZCB.SelectedIndex = StructVendor.G1.cmd7.ucZoneCity;

                        StructVendor.G1.cmd4.recordmode = 1;
                        SysStorageCB.SelectedIndex = StructVendor.G1.cmd4.recordmode;

                        // With a card present (status 1), the recording fields become sdstatus 0
                        // and recState 1.
                        if (StructVendor.G3.cmd1.status == 1)
                        {
                            StructVendor.G1.cmd4.sdstatus = 0;
                            StructVendor.G1.cmd4.recState = 1;
                        }

                        LiveTab.IsEnabled = true;

                        StructVendor.G1.cmd7.ucTimeSync = 1;
                        LiGpsImg.Source = new BitmapImage(new Uri("Resources/png/Live View/GPS-2.png", UriKind.Relative));

                        // ShowError receives the window handle and the language dictionary.
                        ResetCbPromptMSG.Visibility = Visibility.Visible;
                        ResetCbPromptMSG.ShowError(wndHelper.Handle, Settings.Default.LanguageDict);
                    }));
                }
                else if (string.Compare("Talnono_SetCMD:01:N:SCS", 0, m.cmd, 0, 23) == 0 ||
                         string.Compare("Talnono_SetCMD:01:n:SCS", 0, m.cmd, 0, 23) == 0)
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // 01:N or 01:n ends the chain: the cmda pair is stored and 0x20000080 is
                        // sent.
                        StructVendor.G1.cmda.rebootSwFunc = Convert.ToByte(SYaRCB.SelectedIndex);
                        StructVendor.G1.cmda.rebootSwTime = Convert.ToByte(SYrTCB.SelectedIndex);

                        siObj.m.code = 0x20000080u;
                        SetMSGToCore(siObj.m);
                    }));
                }
                else if (string.Compare("Talnono_SetCMD:01:o:SCS", 0, m.cmd, 0, 23) == 0
                      || string.Compare("Talnono_SetCMD:01:O:SCS", 0, m.cmd, 0, 23) == 0)
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // 01:o or 01:O re-enables LiveTab, which the 01:6 handler disabled.
                        this.LiveTab.IsEnabled = true;
                    }));
                }

            }
            else if (m.code == 0x40000001u)
            {
                // Code 0x40000001 only triggers the ACSKS call.
                ProcessAesLIB(TalveNia.AesTL.StatusAES.ACSKS, "");
            }
            else if (m.code == 0x40002000u)
            {
                // 0x10000 and 0x8000 are cleared before 0x40000 is set. The 01:e:SCS handler tests
                // those two bits ahead of 0x40000, so clearing them lets the next success reach
                // the 0x40000 branch and send PLAYSTOP.
                if ((RmpbObj.State & 0x10000u) == 0x10000u)
                    RmpbObj.State ^= 0x10000u;

                if ((RmpbObj.State & 0x8000u) == 0x8000u)
                    RmpbObj.State ^= 0x8000u;

                RmpbObj.State |= 0x40000u;
            }
            else if (m.code == 0x40000200u)
            {
                // Clears 0x80000, which code 0x40000010 sets, hides RmFlashDraw and re-enables the
                // play controls with play checked.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if ((RmpbObj.State & 0x80000u) == 0x80000u)
                        RmpbObj.State ^= 0x80000u;

                    RmFlashDraw.Visibility = Visibility.Hidden;
                    rpPlayPause.IsEnabled = true;
                    rpPlayPause.IsChecked = true;
                    rpStopBtn.IsEnabled = true;
                }));
            }

            // A new if chain starts here, so these codes are tested even after the first chain has
            // run; only that chain's early returns skip them. FILEEND lowers DnfileCnt without
            // going below zero and records the finished name, stripped of folder and ".h264", in
            // lstRemovefName.
            if (m.code == 0x40000100u) // FILEEND
            {
                if (RmpbObj.DnfileCnt != 0)
                    RmpbObj.DnfileCnt--;

                this.lstRemovefName.Add(Path.GetFileName(m.cmd).Replace(".h264", ""));
                RmpbObj.DnTotalH264.Replace(Path.GetFileName(m.cmd).Replace(".h264", ""), "");

                // A count still above 6 after the decrement triggers the FLEND call.
                if (RmpbObj.DnfileCnt > 6)
                {
                    ProcessAesLIB(TalveNia.AesTL.StatusAES.FLEND, null);
                }

                // An index below SDfName.Length - 26 means the file is not the last 26-character
                // entry. With a 78-character list the last entry starts at 52: a name found at 26
                // sends FILEEND with "list;name" to the FTP side, while one found at 52 stops
                // playback with 0x40000010 and forgets WantPlayfName. A name missing from the list
                // gives -1 and takes the FILEEND path.
                if (RmpbObj.SDfName.IndexOf(Path.GetFileName(m.cmd).Replace(".h264", "")) < RmpbObj.SDfName.Length - 26)
                {
                    OutputDebugString("  1.MSG_RMPB_FILEEND  " + Path.GetFileName(m.cmd).Replace(".h264", ""));
                    siObj.f.code = ftpTL.mode.FILEEND;
                    siObj.f.cmd = RmpbObj.SDfName + ";" + Path.GetFileName(m.cmd).Replace(".h264", "");
                    ProcessFtpLIB(siObj.f);
                }
                else
                {
                    OutputDebugString("  2.MSG_RMPB_FILEEND  " + Path.GetFileName(m.cmd).Replace(".h264", ""));
                    siObj.m.code = 0x40000010u;
                    siObj.m.cmd = "\0";
                    SetMSGToCore(siObj.m);

                    RmpbObj.WantPlayfName = null;
                }
            }
            else if (m.code == 0x40001000u)
            {
                // The name of a file that could not be opened is kept without its folder or
                // ".avi".
                RmpbObj.NotOpenfName = Path.GetFileName(m.cmd).Replace(".avi", "");
            }

            // A third chain: 0x40000010 sets 0x80000, which code 0x40000200 clears, disables the
            // play controls and puts the background image back on the video.
            if (m.code == 0x40000010u)
            {
                RmpbObj.State |= 0x80000u;

                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    rpPlayPause.IsEnabled = false;
                    rpPlayPause.IsChecked = false;
                    rpStopBtn.IsEnabled = false;

                    RmVideoDraw.Source = new BitmapImage(new Uri("Resources/background.png", UriKind.Relative));
                }));
            }
            else if (m.code == 0x10000004u)
            {
                // Code 0x10000004 resets all three retry counters.
                OutputDebugString(m.cmd);

                CntObj.set01eCnt = 0;
                CntObj.set01hCnt = 0;
                CntObj.set01mCnt = 0;

                // In the queued lambda, 0x400000 disables the live, WiTab and system tabs and sets
                // 0x800, and an enabled stop button also sets 0x800; the item-4 refresh on tab 1
                // reads that bit to ask for registration info.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if ((RmpbObj.State & 0x400000u) == 0x400000u)
                    {
                        LiveTab.IsEnabled = false;
                        WiTab.IsEnabled = false;
                        SysTab.IsEnabled = false;

                        RmpbObj.State |= 0x800u;
                    }

                    if (rpStopBtn.IsEnabled)
                        RmpbObj.State |= 0x800u;
                }));

                // Outside the lambda and at once, a pending 0x10 is turned into 0x1.
                if ((RmpbObj.State & 0x10u) == 0x10u)
                {
                    RmpbObj.State ^= 0x10u;
                    RmpbObj.State |= 0x1u;
                }
            }
            else if (m.code == 0x40008000u)
            {
                // Bit 0x200 is served by the next 01:e:SCS reply, which turns it into 0x400 and
                // requests 01E again.
                RmpbObj.State |= 0x200u;
            }
            else if (m.code == 0x40010000u)
            {
                // The SD unplug dialog appears only while tab 1 is selected; on other tabs the
                // message changes nothing.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (TabCtrl.SelectedIndex == 1)
                        RmSdUnPlugMSG.ShowDialog(RmpbObj);
                }));
            }
        }
    }
}
