/*
 * Provides a settings panel whose inputs are turned into a key=value text file written to a folder
 * the user picks. InitializeScale must run before the panel is shown: it restores the full layout,
 * loads localized label text, fills each choice list once, sizes fonts to the application width
 * and preselects today's date. GenConfirm_Click turns the selections into text, encrypts the
 * password with CfEncrypted and writes the file. It then swaps the form for a one-line result
 * message and starts a timer. _FadeOut_Tick uses that timer to dim the border over a few ticks and
 * then hide the panel. The timer field also blocks InitializeScale while the fade runs, and the
 * date and text-box handlers keep the day list and the name fields consistent as the user edits.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Security.Cryptography;

using static PrilaVia.UI;

namespace UiSystem
{
    /* ####################  StConfigure SLOT class  ####################  */
    public partial class StConfigure : UserControl
    {
        /* #### Fields ####  */
        protected internal ResourceDictionary rsdict;
        /// <summary>
        /// Exists only from a confirm until the last fade tick. While it is non-null,
        /// InitializeScale returns at once and a second confirm starts no second timer.
        /// </summary>
        protected internal DispatcherTimer FadeClock;
        /// <summary>
        /// Counts fade ticks from 1 to 7. _FadeOut_Tick sets it back to 0 on the last tick, so the
        /// next fade starts again at the first opacity step.
        /// </summary>
        protected internal UInt16 ExtCnt;

        /* #### Methods ####  */
        protected internal static void OutLog(String str)
        {
            // Sends the text to an attached debugger's log, level 0 and no category. Each entry is
            // prefixed with the class tag and ended with CRLF so entries stay on separate lines.
            System.Diagnostics.Debugger.Log(0, null, "#### [StConfig] " + str + "\r\n");
        }

        /* ################ Start Configure ################ */
        public StConfigure()
        {
            // Builds the controls declared in markup. The two handlers below are attached after
            // this call because the combo boxes only exist once it has run.
            InitializeComponent();
            // Year and month share one handler, so a change to either rebuilds the day list for
            // the new year/month pair.
            YrCB.SelectionChanged += DateCB_SelectionChanged;
            MnthCB.SelectionChanged += DateCB_SelectionChanged;
        }

        /// <summary>
        /// Keeps DtCB holding exactly the days of the selected month. It is also called directly
        /// with null arguments from InitializeScale, so it must not read sender or e.
        /// </summary>
        private void DateCB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Until both a year and a month are chosen the day count is unknown, so the list is
            // left as it is. This happens during startup, when the year is set before the month.
            if (YrCB.SelectedIndex < 0 || MnthCB.SelectedIndex < 0) return;
            // Turns the indices back into a calendar date: year index 0 is 1970 and month index 0
            // is January. For example, indices 54 and 1 give February 2024, which has 29 days.
            int days = DateTime.DaysInMonth(1970 + YrCB.SelectedIndex, MnthCB.SelectedIndex + 1);
            // Skips the rebuild when the list already has the right length, so switching between
            // two 31-day months keeps the current selection untouched.
            if (DtCB.Items.Count == days) return;
            // Saves the day index before Clear resets it, so it can be restored afterwards.
            int sel = DtCB.SelectedIndex;
            DtCB.Items.Clear();
            for (int i = 1; i <= days; i++)
            {
                // Day labels are zero-padded to two digits ("01" to "31"), and item i sits at
                // index i-1. GenConfirm_Click relies on that when it writes the day as index+1.
                DtCB.Items.Add(String.Format("{0}", i.ToString().PadLeft(2, '0')));
            }
            // Clamps the earlier day into the new month. Day 31 (index 30) moved to April becomes
            // index 29, the 30th. If no day was selected, Math.Min keeps -1, so nothing is
            // selected.
            DtCB.SelectedIndex = Math.Min(sel, days - 1);
        }


        /// <summary>
        /// Prepares the panel each time it is opened: it shows every field, localizes labels, fills
        /// lists, scales fonts to GvObj.app.width, resets several choices to fixed defaults and
        /// selects today's date. Lists are filled only when empty, so repeat calls do not add
        /// duplicate items.
        /// </summary>
        public void InitializeScale(Var GvObj)
        {
            // While the post-confirm fade is still running, the panel is left alone, so reopening
            // it cannot interrupt the timer that will hide it.
            if (FadeClock != null) return;

            // NaN lets WPF size the control to its content again, undoing the fixed 400x240 or
            // 520x240 size that the confirm step sets for its message box.
            this.Width = Double.NaN;
            this.Height = Double.NaN;

            // Resets the opacity that the fade-out lowered step by step to 0.8. Without this, a
            // reopened panel would keep the dimmed look.
            StBoder.Opacity = 0.95;
            TitleHead.Visibility = System.Windows.Visibility.Visible;
            StLine.Visibility = System.Windows.Visibility.Visible;
            SSidLab.Visibility = System.Windows.Visibility.Visible;
            SSIDText.Visibility = System.Windows.Visibility.Visible;
            SSidIgnLab.Visibility = System.Windows.Visibility.Visible;
            SSIDHiddenCB.Visibility = System.Windows.Visibility.Visible;
            WiFreqLab.Visibility = System.Windows.Visibility.Visible;
            FreqBandCB.Visibility = System.Windows.Visibility.Visible;
            CNLab.Visibility = System.Windows.Visibility.Visible;
            CNTxB.Visibility = System.Windows.Visibility.Visible;
            SNLab.Visibility = System.Windows.Visibility.Visible;
            SNTxB.Visibility = System.Windows.Visibility.Visible;
            FrameRateLab.Visibility = System.Windows.Visibility.Visible;
            FrameRateCB.Visibility = System.Windows.Visibility.Visible;
            QualityLab.Visibility = System.Windows.Visibility.Visible;
            QualityCB.Visibility = System.Windows.Visibility.Visible;
            ResLab.Visibility = System.Windows.Visibility.Visible;
            ResolutionCB.Visibility = System.Windows.Visibility.Visible;
            DatiFmtLab.Visibility = System.Windows.Visibility.Visible;
            DateTimeFmtCB.Visibility = System.Windows.Visibility.Visible;
            DtLab.Visibility = System.Windows.Visibility.Visible;
            YrCB.Visibility = System.Windows.Visibility.Visible;
            StYMDash.Visibility = System.Windows.Visibility.Visible;
            MnthCB.Visibility = System.Windows.Visibility.Visible;
            StMDDash.Visibility = System.Windows.Visibility.Visible;
            DtCB.Visibility = System.Windows.Visibility.Visible;
            VideoPwdLab.Visibility = System.Windows.Visibility.Visible;
            VideoFilePwdText.Visibility = System.Windows.Visibility.Visible;
            WiarLab.Visibility = System.Windows.Visibility.Visible;
            WiagRCB.Visibility = System.Windows.Visibility.Visible;
            WirtLab.Visibility = System.Windows.Visibility.Visible;
            WirgTCB.Visibility = System.Windows.Visibility.Visible;
            SysarLab.Visibility = System.Windows.Visibility.Visible;
            SyagRCB.Visibility = System.Windows.Visibility.Visible;
            SysrtLab.Visibility = System.Windows.Visibility.Visible;
            SyrgTCB.Visibility = System.Windows.Visibility.Visible;
            GpsLab.Visibility = System.Windows.Visibility.Visible;
            GpsgCB.Visibility = System.Windows.Visibility.Visible;
            GpsZoneLab.Visibility = System.Windows.Visibility.Visible;
            TimegZCB.Visibility = System.Windows.Visibility.Visible;
            RecModeLab.Visibility = System.Windows.Visibility.Visible;
            StoragegCB.Visibility = System.Windows.Visibility.Visible;
            BuzzLab.Visibility = System.Windows.Visibility.Visible;
            BuzzergCB.Visibility = System.Windows.Visibility.Visible;
            GenConfirm.Visibility = System.Windows.Visibility.Visible;
            GenCancel.Visibility = System.Windows.Visibility.Visible;
            // The message area is hidden here and shown only by the confirm step, which hides
            // every field above in turn.
            MsgPrompt.Visibility = System.Windows.Visibility.Hidden;


            // Every call builds and merges a new dictionary. The lookups below read this instance
            // directly rather than going through Resources.
            rsdict = new ResourceDictionary();

            // String.Compare is case-sensitive here. Only the exact value "US" selects the English
            // dictionary, and any other value, including null, falls to the Japanese one.
            if (String.Compare(GvObj.language, "US") == 0)
            {
                rsdict.Source = new Uri(@"/UiSystem;component/Lan/En.xaml", UriKind.Relative);
            }
            else
            {
                rsdict.Source = new Uri(@"/UiSystem;component/Lan/Jp.xaml", UriKind.Relative);
            }
            
            // Merging makes the dictionary's keys reachable from markup resource lookups on this
            // control, in addition to the direct reads through rsdict below.
            Resources.MergedDictionaries.Add(rsdict);

            // The panel becomes visible before the lists are filled. All the work below runs
            // synchronously on the UI thread, so nothing is drawn half-filled.
            this.Visibility = System.Windows.Visibility.Visible;

            /* #### Configure page (SLOT) ####  */
            TitleHead.Content = rsdict["ConfigContent"].ToString();
            SSidLab.Content = rsdict["CfSsidContent"].ToString();
            SSidIgnLab.Content = rsdict["CfSsidVisibleContent"].ToString();
            WiFreqLab.Content = rsdict["CfWiFreqContent"].ToString();
            CNLab.Content = rsdict["CfCamNameContent"].ToString();
            SNLab.Content = rsdict["CfSiteNumContent"].ToString();
            FrameRateLab.Content = rsdict["CfFrContent"].ToString();
            QualityLab.Content = rsdict["CfQltContent"].ToString();
            ResLab.Content = rsdict["CfResContent"].ToString();
            DtLab.Content = rsdict["CfDtContent"].ToString();
            VideoPwdLab.Content = rsdict["CfVPwdContent"].ToString();
            WiarLab.Content = rsdict["CfWiarContent"].ToString();
            // The Wi-Fi reboot-time label reads the same key, CfrtContent, as the system
            // reboot-time label two lines below, so both show the same text.
            WirtLab.Content = rsdict["CfrtContent"].ToString();
            SysarLab.Content = rsdict["CfarContent"].ToString();
            SysrtLab.Content = rsdict["CfrtContent"].ToString();
            GpsLab.Content = rsdict["CfGpsContent"].ToString();
            // The two languages get different numbers of leading spaces (seven for English, four
            // otherwise), which moves the zone label's text to the right inside the same control.
            if (String.Compare(GvObj.language, "US") == 0)
            {
                // A missing key in rsdict would make the indexer return null, and ToString would
                // then throw here. The same holds for every label assignment in this block.
                GpsZoneLab.Content = "       " + rsdict["CfGpsZoneContent"].ToString();
            }
            else
            {
                GpsZoneLab.Content = "    " + rsdict["CfGpsZoneContent"].ToString();
            }
            RecModeLab.Content = rsdict["CfRecModeContent"].ToString();
            BuzzLab.Content = rsdict["CfBuzzerContent"].ToString();

            // Only the index is written out for this list, as ignore_broadcast_ssid: "No" is 0 and
            // "Yes" is 1. The item order is therefore part of the file format.
            if(SSIDHiddenCB.Items.Count == 0)
            {
                SSIDHiddenCB.Items.Add("No");
                SSIDHiddenCB.Items.Add("Yes");
            }

            if(FreqBandCB.Items.Count == 0)
            {
                // Index 0 (2.4 GHz) is written as hw_mode=g and any other index as hw_mode=a, so
                // the order of these two items matters.
                FreqBandCB.Items.Add("2.4 GHz");
                FreqBandCB.Items.Add("5 GHz");
            }

            if(FrameRateCB.Items.Count == 0)
            {
                // These ten items line up one-to-one with the switch in GenConfirm_Click, which
                // writes the number without the leading zero. Index 6, "10 fps", becomes
                // fps_CH1=10.
                FrameRateCB.Items.Add("01 fps");
                FrameRateCB.Items.Add("02 fps");
                FrameRateCB.Items.Add("03 fps");
                FrameRateCB.Items.Add("04 fps");
                FrameRateCB.Items.Add("05 fps");
                FrameRateCB.Items.Add("06 fps");
                FrameRateCB.Items.Add("10 fps");
                FrameRateCB.Items.Add("15 fps");
                FrameRateCB.Items.Add("20 fps");
                FrameRateCB.Items.Add("30 fps");
            }

            if(QualityCB.Items.Count == 0)
            {
                // Index order must match the quality switch in GenConfirm_Click, which wraps the
                // label in parentheses. Index 3, "3M", is written as quality_CH1=(3M).
                QualityCB.Items.Add("0.7M");
                QualityCB.Items.Add("1.0M");
                QualityCB.Items.Add("1.5M");
                QualityCB.Items.Add("3M");
                QualityCB.Items.Add("4M");
                QualityCB.Items.Add("6M");
            }

            if(ResolutionCB.Items.Count == 0)
            {
                // The three resolution items are written back unchanged by index in
                // GenConfirm_Click, so adding an item here needs a matching case there.
                ResolutionCB.Items.Add("D1");
                ResolutionCB.Items.Add("720P");
                ResolutionCB.Items.Add("1080P");
            }

            if (DateTimeFmtCB.Items.Count == 0)
            {
                // The date-format names are written as date_form exactly as listed here. The
                // format does not change how this panel itself displays the date.
                DateTimeFmtCB.Items.Add("Y/M/D");
                DateTimeFmtCB.Items.Add("D/M/Y");
                DateTimeFmtCB.Items.Add("M/D/Y");
            }

            if (WiagRCB.Items.Count == 0)
            {
                // For both auto-reboot switches, index 0 is written as OFF and any other index as
                // ON.
                WiagRCB.Items.Add("OFF");
                WiagRCB.Items.Add("ON");
            }

            if (SyagRCB.Items.Count == 0)
            {
                SyagRCB.Items.Add("OFF");
                SyagRCB.Items.Add("ON");
            }

            if (WirgTCB.Items.Count == 0)
            {
                // Twenty-four hourly slots from midnight (index 0) to 11 PM (index 23). The switch
                // in GenConfirm_Click repeats the same texts by index, and the system reboot list
                // below uses the identical layout.
                WirgTCB.Items.Add("12:00AM");
                WirgTCB.Items.Add("01:00AM");
                WirgTCB.Items.Add("02:00AM");
                WirgTCB.Items.Add("03:00AM");
                WirgTCB.Items.Add("04:00AM");
                WirgTCB.Items.Add("05:00AM");
                WirgTCB.Items.Add("06:00AM");
                WirgTCB.Items.Add("07:00AM");
                WirgTCB.Items.Add("08:00AM");
                WirgTCB.Items.Add("09:00AM");
                WirgTCB.Items.Add("10:00AM");
                WirgTCB.Items.Add("11:00AM");
                WirgTCB.Items.Add("12:00PM");
                WirgTCB.Items.Add("01:00PM");
                WirgTCB.Items.Add("02:00PM");
                WirgTCB.Items.Add("03:00PM");
                WirgTCB.Items.Add("04:00PM");
                WirgTCB.Items.Add("05:00PM");
                WirgTCB.Items.Add("06:00PM");
                WirgTCB.Items.Add("07:00PM");
                WirgTCB.Items.Add("08:00PM");
                WirgTCB.Items.Add("09:00PM");
                WirgTCB.Items.Add("10:00PM");
                WirgTCB.Items.Add("11:00PM");
            }

            if (SyrgTCB.Items.Count == 0)
            {
                SyrgTCB.Items.Add("12:00AM");
                SyrgTCB.Items.Add("01:00AM");
                SyrgTCB.Items.Add("02:00AM");
                SyrgTCB.Items.Add("03:00AM");
                SyrgTCB.Items.Add("04:00AM");
                SyrgTCB.Items.Add("05:00AM");
                SyrgTCB.Items.Add("06:00AM");
                SyrgTCB.Items.Add("07:00AM");
                SyrgTCB.Items.Add("08:00AM");
                SyrgTCB.Items.Add("09:00AM");
                SyrgTCB.Items.Add("10:00AM");
                SyrgTCB.Items.Add("11:00AM");
                SyrgTCB.Items.Add("12:00PM");
                SyrgTCB.Items.Add("01:00PM");
                SyrgTCB.Items.Add("02:00PM");
                SyrgTCB.Items.Add("03:00PM");
                SyrgTCB.Items.Add("04:00PM");
                SyrgTCB.Items.Add("05:00PM");
                SyrgTCB.Items.Add("06:00PM");
                SyrgTCB.Items.Add("07:00PM");
                SyrgTCB.Items.Add("08:00PM");
                SyrgTCB.Items.Add("09:00PM");
                SyrgTCB.Items.Add("10:00PM");
                SyrgTCB.Items.Add("11:00PM");
            }

            // The GPS, storage and buzzer lists are the only ones whose selection is forced to a
            // default on every open. The other lists keep whatever was picked last time.
            if (GpsgCB.Items.Count == 0)
            {
                GpsgCB.Items.Add("OFF");
                GpsgCB.Items.Add("ON");
            }
            // Index 1 is "ON", so time_sync=ON unless the user changes it.
            GpsgCB.SelectedIndex = 1;

            // Thirty zones in ascending UTC offset order. The switch in GenConfirm_Click maps each
            // index to its bare offset string, so the two lists must be kept in step.
            if (TimegZCB.Items.Count == 0)
            {
                TimegZCB.Items.Add("(UTC -11:00) APIA, PAGO PAGO");
                TimegZCB.Items.Add("(UTC -10:00) HONOLULU, PAPEETE");
                TimegZCB.Items.Add("(UTC -09:00) ANCHORAGE, JUNEAU");
                TimegZCB.Items.Add("(UTC -08:00) LOS ANGELES, SAN FRANCISCO, VANCOUVER");
                TimegZCB.Items.Add("(UTC -07:00) CALGARY, DENVER");
                TimegZCB.Items.Add("(UTC -06:00) CHICAGO, MEXICO CITY");
                TimegZCB.Items.Add("(UTC -05:00) TORONTO, NEW YORK CITY, HAVANA");
                TimegZCB.Items.Add("(UTC -04:30) CARACAS");
                TimegZCB.Items.Add("(UTC -04:00) ASUNCION, HALIFAX, SANTIAGO");
                TimegZCB.Items.Add("(UTC -03:00) BUENOS AIRES, MONTEVIDEO, ST. PAUL");
                TimegZCB.Items.Add("(UTC -02:00) FERNANDO DE NORONHA, SGSSI");
                TimegZCB.Items.Add("(UTC -01:00) AZORES, CAPE VERDE");
                TimegZCB.Items.Add("(UTC +00:00) LONDON, LISBON, TENERIFE");
                TimegZCB.Items.Add("(UTC +01:00) ALGIERS, BERLIN, PARIS, ROME");
                TimegZCB.Items.Add("(UTC +02:00) ATHENS, CAIRO, HELSINKI, JERUSALEM");
                TimegZCB.Items.Add("(UTC +03:00) BAGHDAD, MOSCOW, SAINT PETERSBURG");
                TimegZCB.Items.Add("(UTC +03:30) TEHRAN");
                TimegZCB.Items.Add("(UTC +04:00) DUBAI, MAURITIUS, SAMARA, TBILISI");
                TimegZCB.Items.Add("(UTC +05:00) KARACHI, MALDIVES, YEKATERINBURG");
                TimegZCB.Items.Add("(UTC +05:30) COLOMBO, DELHI, MUMBAI");
                TimegZCB.Items.Add("(UTC +05:45) KATHMANDU");
                TimegZCB.Items.Add("(UTC +06:00) ALMATY, DHAKA, OMSK");
                TimegZCB.Items.Add("(UTC +06:30) COCOS ISLANDS, YANGON");
                TimegZCB.Items.Add("(UTC +07:00) BANGKOK, JAKARTA, HANOI");
                TimegZCB.Items.Add("(UTC +08:00) BEIJING, TAIPEI");
                TimegZCB.Items.Add("(UTC +09:00) PYONGYANG, SEOUL, TOKYO, YAKUTSK");
                TimegZCB.Items.Add("(UTC +09:30) ADELAIDE, DARWIN");
                TimegZCB.Items.Add("(UTC +10:00) MELBOURNE, SYDNEY, VLADIVOSTOK");
                TimegZCB.Items.Add("(UTC +11:00) MAGADAN, NOUMEA");
                TimegZCB.Items.Add("(UTC +12:00) AUCKLAND, PETROPAVLOVSK-KAMCHATSKY");
            }
            // Index 25 is the "(UTC +09:00)" entry, which the confirm step writes as zone=+09:00.
            TimegZCB.SelectedIndex = 25;

            if (StoragegCB.Items.Count == 0)
            {
                StoragegCB.Items.Add("Full stop");
                StoragegCB.Items.Add("Overwrite");
            }
            // Index 1 is "Overwrite", which becomes rec_mode=Overwrite. Index 0 is written as
            // "Full Stop", with a capital S unlike the label.
            StoragegCB.SelectedIndex = 1;

            if (BuzzergCB.Items.Count == 0)
            {
                BuzzergCB.Items.Add("OFF");
                BuzzergCB.Items.Add("ON");
            }
            // Index 1 is "ON", so buzzer_state=ON by default.
            BuzzergCB.SelectedIndex = 1;

            // Month index i stands for month i+1, both in DateCB_SelectionChanged and in the
            // osd_date line written on confirm.
            if (MnthCB.Items.Count == 0)
            {
                MnthCB.Items.Add("Jan");
                MnthCB.Items.Add("Feb");
                MnthCB.Items.Add("Mar");
                MnthCB.Items.Add("Apr");
                MnthCB.Items.Add("May");
                MnthCB.Items.Add("Jun");
                MnthCB.Items.Add("Jul");
                MnthCB.Items.Add("Aug");
                MnthCB.Items.Add("Sep");
                MnthCB.Items.Add("Oct");
                MnthCB.Items.Add("Nov");
                MnthCB.Items.Add("Dec");
            }

            // Five width bands choose the font sizes and control heights: above 1200, 1101-1200,
            // 1001-1100, 901-1000 and 900 or less. Bands are tested from widest down, so a width
            // of 1050 lands in the third, giving size 17 labels, 25-high inputs and 26-high option
            // combos.
            if (GvObj.app.width > 1200)
            {
                TitleHead.FontSize = 24;
                minTagLab.FontSize = 16;
                SSidLab.FontSize = 18;
                SSidIgnLab.FontSize = 18;
                WiFreqLab.FontSize = 18;
                CNLab.FontSize = 18;
                SNLab.FontSize = 18;
                FrameRateLab.FontSize = 18;
                QualityLab.FontSize = 18;
                ResLab.FontSize = 18;
                DatiFmtLab.FontSize = 18;
                DtLab.FontSize = 18;
                StYMDash.FontSize = 18;
                StMDDash.FontSize = 18;
                VideoPwdLab.FontSize = 18;
                SysarLab.FontSize = 18;
                GpsLab.FontSize = 18;
                GpsZoneLab.FontSize = 18;
                RecModeLab.FontSize = 18;
                BuzzLab.FontSize = 18;
                MsgPrompt.FontSize = 32;
                SSIDText.FontSize = 18; SSIDText.Height = 28;
                SSIDHiddenCB.FontSize = 18; SSIDHiddenCB.Height = 26;
                FreqBandCB.FontSize = 18; FreqBandCB.Height = 26;
                CNTxB.FontSize = 18; CNTxB.Height = 26;
                SNTxB.FontSize = 18; SNTxB.Height = 26;
                FrameRateCB.FontSize = 18; FrameRateCB.Height = 26;
                QualityCB.FontSize = 18; QualityCB.Height = 26;
                ResolutionCB.FontSize = 18; ResolutionCB.Height = 26;
                DateTimeFmtCB.FontSize = 18; DateTimeFmtCB.Height = 26;
                YrCB.FontSize = 18; YrCB.Height = 26;
                MnthCB.FontSize = 18; MnthCB.Height = 26;
                DtCB.FontSize = 18; DtCB.Height = 26;
                VideoFilePwdText.FontSize = 18; VideoFilePwdText.Height = 26;
                WiarLab.FontSize = 18;
                WirtLab.FontSize = 18;
                WiagRCB.FontSize = 18; WiagRCB.Height = 28;
                WirgTCB.FontSize = 18; WirgTCB.Height = 28;
                SysarLab.FontSize = 18;
                SysrtLab.FontSize = 18;
                SyagRCB.FontSize = 18; SyagRCB.Height = 28;
                SyrgTCB.FontSize = 18; SyrgTCB.Height = 28;
                GpsgCB.FontSize = 18; GpsgCB.Height = 28;
                TimegZCB.FontSize = 18; TimegZCB.Height = 28;
                StoragegCB.FontSize = 18; StoragegCB.Height = 28;
                BuzzergCB.FontSize = 18; BuzzergCB.Height = 28;
            }
            else if (GvObj.app.width <= 1200 && GvObj.app.width > 1100)
            {
                // Same as the widest band except for a 23-point title, a 30-point message and
                // 27-high option combos.
                TitleHead.FontSize = 23;
                minTagLab.FontSize = 16;
                SSidLab.FontSize = 18;
                SSidIgnLab.FontSize = 18;
                WiFreqLab.FontSize = 18;
                CNLab.FontSize = 18;
                SNLab.FontSize = 18;
                FrameRateLab.FontSize = 18;
                QualityLab.FontSize = 18;
                ResLab.FontSize = 18;
                DatiFmtLab.FontSize = 18;
                DtLab.FontSize = 18;
                StYMDash.FontSize = 18;
                StMDDash.FontSize = 18;
                VideoPwdLab.FontSize = 18;
                GpsLab.FontSize = 18;
                GpsZoneLab.FontSize = 18;
                RecModeLab.FontSize = 18;
                BuzzLab.FontSize = 18;
                MsgPrompt.FontSize = 30;
                SSIDText.FontSize = 18; SSIDText.Height = 27;
                SSIDHiddenCB.FontSize = 18; SSIDHiddenCB.Height = 26;
                FreqBandCB.FontSize = 18; FreqBandCB.Height = 26;
                CNTxB.FontSize = 18; CNTxB.Height = 26;
                SNTxB.FontSize = 18; SNTxB.Height = 26;
                FrameRateCB.FontSize = 18; FrameRateCB.Height = 26;
                QualityCB.FontSize = 18; QualityCB.Height = 26;
                ResolutionCB.FontSize = 18; ResolutionCB.Height = 26;
                DateTimeFmtCB.FontSize = 18; DateTimeFmtCB.Height = 26;
                YrCB.FontSize = 18; YrCB.Height = 26;
                MnthCB.FontSize = 18; MnthCB.Height = 26;
                DtCB.FontSize = 18; DtCB.Height = 26;
                VideoFilePwdText.FontSize = 18; VideoFilePwdText.Height = 26;
                WiarLab.FontSize = 18;
                WirtLab.FontSize = 18;
                WiagRCB.FontSize = 18; WiagRCB.Height = 27;
                WirgTCB.FontSize = 18; WirgTCB.Height = 27;
                SysarLab.FontSize = 18;
                SysrtLab.FontSize = 18;
                SyagRCB.FontSize = 18; SyagRCB.Height = 27;
                SyrgTCB.FontSize = 18; SyrgTCB.Height = 27;
                GpsgCB.FontSize = 18; GpsgCB.Height = 27;
                TimegZCB.FontSize = 18; TimegZCB.Height = 27;
                StoragegCB.FontSize = 18; StoragegCB.Height = 27;
                BuzzergCB.FontSize = 18; BuzzergCB.Height = 27;
            }
            else if (GvObj.app.width <= 1100 && GvObj.app.width > 1000)
            {
                // The first band where labels and inputs shrink to 17 points. The title drops to
                // 22 and the message to 28.
                TitleHead.FontSize = 22;
                minTagLab.FontSize = 16;
                SSidLab.FontSize = 17;
                SSidIgnLab.FontSize = 17;
                WiFreqLab.FontSize = 17;
                CNLab.FontSize = 17;
                SNLab.FontSize = 17;
                FrameRateLab.FontSize = 17;
                QualityLab.FontSize = 17;
                ResLab.FontSize = 17;
                DatiFmtLab.FontSize = 17;
                DtLab.FontSize = 17;
                StYMDash.FontSize = 17;
                StMDDash.FontSize = 17;
                VideoPwdLab.FontSize = 17;
                GpsLab.FontSize = 17;
                GpsZoneLab.FontSize = 17;
                RecModeLab.FontSize = 17;
                BuzzLab.FontSize = 17;
                MsgPrompt.FontSize = 28;
                SSIDText.FontSize = 17; SSIDText.Height = 26;
                SSIDHiddenCB.FontSize = 17; SSIDHiddenCB.Height = 25;
                FreqBandCB.FontSize = 17; FreqBandCB.Height = 25;
                CNTxB.FontSize = 17; CNTxB.Height = 25;
                SNTxB.FontSize = 17; SNTxB.Height = 25;
                FrameRateCB.FontSize = 17; FrameRateCB.Height = 25;
                QualityCB.FontSize = 17; QualityCB.Height = 25;
                ResolutionCB.FontSize = 17; ResolutionCB.Height = 25;
                DateTimeFmtCB.FontSize = 17; DateTimeFmtCB.Height = 25;
                YrCB.FontSize = 17; YrCB.Height = 25;
                MnthCB.FontSize = 17; MnthCB.Height = 25;
                DtCB.FontSize = 17; DtCB.Height = 25;
                VideoFilePwdText.FontSize = 17; VideoFilePwdText.Height = 25;
                WiarLab.FontSize = 17;
                WirtLab.FontSize = 17;
                WiagRCB.FontSize = 17; WiagRCB.Height = 26;
                WirgTCB.FontSize = 17; WirgTCB.Height = 26;
                SysarLab.FontSize = 17;
                SysrtLab.FontSize = 17;
                SyagRCB.FontSize = 17; SyagRCB.Height = 26;
                SyrgTCB.FontSize = 17; SyrgTCB.Height = 26;
                GpsgCB.FontSize = 17; GpsgCB.Height = 26;
                TimegZCB.FontSize = 17; TimegZCB.Height = 26;
                StoragegCB.FontSize = 17; StoragegCB.Height = 26;
                BuzzergCB.FontSize = 17; BuzzergCB.Height = 26;
            }
            else if (GvObj.app.width <= 1000 && GvObj.app.width > 900)
            {
                // The small tag label drops to 15 here, and input heights fall to 23 to fit
                // 16-point text.
                TitleHead.FontSize = 20;
                minTagLab.FontSize = 15;
                SSidLab.FontSize = 16;
                SSidIgnLab.FontSize = 16;
                WiFreqLab.FontSize = 16;
                CNLab.FontSize = 16;
                SNLab.FontSize = 16;
                FrameRateLab.FontSize = 16;
                QualityLab.FontSize = 16;
                ResLab.FontSize = 16;
                DatiFmtLab.FontSize = 16;
                DtLab.FontSize = 16;
                StYMDash.FontSize = 16;
                StMDDash.FontSize = 16;
                VideoPwdLab.FontSize = 16;
                GpsLab.FontSize = 16;
                GpsZoneLab.FontSize = 16;
                RecModeLab.FontSize = 16;
                BuzzLab.FontSize = 16;
                MsgPrompt.FontSize = 26;
                SSIDText.FontSize = 16; SSIDText.Height = 25;
                SSIDHiddenCB.FontSize = 16; SSIDHiddenCB.Height = 23;
                FreqBandCB.FontSize = 16; FreqBandCB.Height = 23;
                CNTxB.FontSize = 16; CNTxB.Height = 23;
                SNTxB.FontSize = 16; SNTxB.Height = 23;
                FrameRateCB.FontSize = 16; FrameRateCB.Height = 23;
                QualityCB.FontSize = 16; QualityCB.Height = 23;
                ResolutionCB.FontSize = 16; ResolutionCB.Height = 23;
                DateTimeFmtCB.FontSize = 16; DateTimeFmtCB.Height = 23;
                YrCB.FontSize = 16; YrCB.Height = 23;
                MnthCB.FontSize = 16; MnthCB.Height = 23;
                DtCB.FontSize = 16; DtCB.Height = 23;
                VideoFilePwdText.FontSize = 16; VideoFilePwdText.Height = 23;
                WiarLab.FontSize = 16;
                WirtLab.FontSize = 16;
                WiagRCB.FontSize = 16; WiagRCB.Height = 25;
                WirgTCB.FontSize = 16; WirgTCB.Height = 25;
                SysarLab.FontSize = 16;
                SysrtLab.FontSize = 16;
                SyagRCB.FontSize = 16; SyagRCB.Height = 25;
                SyrgTCB.FontSize = 16; SyrgTCB.Height = 25;
                GpsgCB.FontSize = 16; GpsgCB.Height = 25;
                TimegZCB.FontSize = 16; TimegZCB.Height = 25;
                StoragegCB.FontSize = 16; StoragegCB.Height = 25;
                BuzzergCB.FontSize = 16; BuzzergCB.Height = 25;
            }
            else if (GvObj.app.width <= 900)
            {
                // The narrowest band covers every width of 900 or less, with no lower limit, so
                // very small windows all get 15-point text and 22/24-high controls.
                TitleHead.FontSize = 19;
                minTagLab.FontSize = 14;
                SSidLab.FontSize = 15;
                SSidIgnLab.FontSize = 15;
                WiFreqLab.FontSize = 15;
                CNLab.FontSize = 15;
                SNLab.FontSize = 15;
                FrameRateLab.FontSize = 15;
                QualityLab.FontSize = 15;
                ResLab.FontSize = 15;
                DatiFmtLab.FontSize = 15;
                DtLab.FontSize = 15;
                StYMDash.FontSize = 15;
                StMDDash.FontSize = 15;
                VideoPwdLab.FontSize = 15;
                GpsLab.FontSize = 15;
                GpsZoneLab.FontSize = 15;
                RecModeLab.FontSize = 15;
                BuzzLab.FontSize = 15;
                MsgPrompt.FontSize = 24;
                SSIDText.FontSize = 15; SSIDText.Height = 24;
                SSIDHiddenCB.FontSize = 15; SSIDHiddenCB.Height = 22;
                FreqBandCB.FontSize = 15; FreqBandCB.Height = 22;
                CNTxB.FontSize = 15; CNTxB.Height = 22;
                SNTxB.FontSize = 15; SNTxB.Height = 22;
                FrameRateCB.FontSize = 15; FrameRateCB.Height = 22;
                QualityCB.FontSize = 15; QualityCB.Height = 22;
                ResolutionCB.FontSize = 15; ResolutionCB.Height = 22;
                DateTimeFmtCB.FontSize = 15; DateTimeFmtCB.Height = 22;
                YrCB.FontSize = 15; YrCB.Height = 22;
                MnthCB.FontSize = 15; MnthCB.Height = 22;
                DtCB.FontSize = 15; DtCB.Height = 22;
                VideoFilePwdText.FontSize = 15; VideoFilePwdText.Height = 22;
                WiarLab.FontSize = 15;
                WirtLab.FontSize = 15;
                WiagRCB.FontSize = 15; WiagRCB.Height = 24;
                WirgTCB.FontSize = 15; WirgTCB.Height = 24;
                SysarLab.FontSize = 15;
                SysrtLab.FontSize = 15;
                SyagRCB.FontSize = 15; SyagRCB.Height = 24;
                SyrgTCB.FontSize = 15; SyrgTCB.Height = 24;
                GpsgCB.FontSize = 15; GpsgCB.Height = 24;
                TimegZCB.FontSize = 15; TimegZCB.Height = 24;
                StoragegCB.FontSize = 15; StoragegCB.Height = 24;
                BuzzergCB.FontSize = 15; BuzzergCB.Height = 24;
            }

            // Reads the clock once, so year, month and day all come from the same moment even if
            // midnight passes during setup.
            DateTime DT0 = DateTime.Now;

            /* #### Date Year ####  */
            if (YrCB.Items.Count == 0)
            {
                // Creates 67 years, 1970 through 2036. The year's index is its offset from 1970,
                // which both this method and the confirm step depend on.
                for (int i = 1970; i < 2037; i++)
                {
                    YrCB.Items.Add(String.Format("{0}", i.ToString().PadLeft(4, '0')));
                }
            }
            // The index is the year's offset from 1970, e.g. 2024 gives 54. At this point the
            // month may still be unset, so the day handler fired by this change returns early.
            YrCB.SelectedIndex = DT0.Year - 1970;

            /* #### Date Month ####  */
            MnthCB.SelectedIndex = DT0.Month - 1;

            /* #### Date ####  */
            DateCB_SelectionChanged(null, null);
            // The handler was called directly on the line above so the day list is sure to match
            // the current month even when setting the month raised no change event. "dd" gives the
            // two-digit day, so the 7th becomes index 6.
            DtCB.SelectedIndex = Convert.ToInt32(DT0.Date.ToString("dd")) - 1;


            // Removes every "11", "13", "." and ":" from the localized title, wherever they occur.
            // For example, "Config:" becomes "Config".
            String Str = TitleHead.Content.ToString().Replace("11", "").Replace("13", "").Replace(".", "").Replace(":", "");
            TitleHead.Content = Str;

            // Reapplies the control's default style after the many property changes above.
            UpdateDefaultStyle();
        }

        /// <summary>
        /// Encrypts the given bytes with AES in ECB mode with no padding. Each 16-byte block is
        /// encrypted on its own, and the input must already be a multiple of 16 bytes long.
        /// </summary>
        protected internal static byte[] CfEncryptAES128(byte[] plainText, byte[] Key, byte[] IV)
        {
            // An empty array is rejected the same way as null, with ArgumentNullException, for all
            // three inputs.
            if (plainText == null || plainText.Length <= 0)
            {
                throw new ArgumentNullException("plainText");
            }

            if (Key == null || Key.Length <= 0)
            {
                throw new ArgumentNullException("Key");
            }

            if (IV == null || IV.Length <= 0)
            {
                throw new ArgumentNullException("IV");
            }

            byte[] encrypted;
            // Aes.Create returns the platform's default AES implementation. It is disposed at the
            // end of the using block, after the encryptor has been used.
            using (Aes aesAlg = Aes.Create())
            {
                aesAlg.Key = Key;
                aesAlg.IV = IV;
                // In ECB mode the IV is not used by the cipher, so its value does not change the
                // output. It must still be a length that the IV setter accepts.
                aesAlg.Mode = CipherMode.ECB;
                // With no padding, the ciphertext is exactly as long as the input, and an input
                // that is not a whole number of 16-byte blocks cannot be processed.
                aesAlg.Padding = PaddingMode.None;

                // The key set on aesAlg must be 16, 24 or 32 bytes. The Key setter above throws
                // for any other length before this line is reached.
                ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        // Passes all the plaintext through the CryptoStream, which encrypts it
                        // into msEncrypt.
                        csEncrypt.Write(plainText, 0, plainText.Length);
                        encrypted = msEncrypt.ToArray();
                    }
                }
            }
            // The result is whatever msEncrypt held when it was read inside the CryptoStream's
            // using block.
            return encrypted;
        }

        /// <summary>
        /// Turns the numeric video password into an uppercase hexadecimal string for the
        /// avi_password line. The password is padded, encoded with Encoding.Default, passed through
        /// CfEncryptAES128 with the key and IV below, and the result written as hex.
        /// </summary>
        protected internal static String CfEncrypted(String strPassword)
        {
            byte[] encrypted;
            byte[] key = new byte[16]; // device key placeholder
            byte[] iv = new byte[16];

            // The Aes object here only holds the key and IV that are handed to CfEncryptAES128,
            // which makes and disposes its own instance.
            using (Aes aesAlg = Aes.Create())
            {
                Int32 length = strPassword.Length;
                aesAlg.IV = iv;
                aesAlg.Key = key;
                // Pads the password with '#' up to at least 16 characters, e.g. "1234" becomes
                // "1234############", so the input fills one AES block. Longer passwords are not
                // shortened.
                strPassword = strPassword.PadRight(16, '#');
                // Encoding.Default is the system's default text encoding. Since the password box
                // accepts only digits, each character normally becomes one byte.
                encrypted = CfEncryptAES128(Encoding.Default.GetBytes(strPassword), aesAlg.Key, aesAlg.IV);
            }
            // Drops the local references to the key and IV buffers once encryption is done.
            key = null;
            iv = null;

            // Two hex digits per byte, so the builder's starting capacity matches the output
            // length.
            StringBuilder str = new StringBuilder(encrypted.Length * 2);
            foreach (Byte by in encrypted)
            {
                // "X2" writes each byte as two uppercase hex digits with a leading zero, e.g. 10
                // becomes "0A", so every byte takes the same width.
                str.AppendFormat("{0:X2}", by);
            }

            String param = str.ToString();
            encrypted = null;
            str = null;
            return param;
        }

        /* ################  Confirm routines ################ */
        private void GenCancel_Click(object sender, RoutedEventArgs e)
        {
            // Only hides the panel. Nothing typed is cleared, so reopening with InitializeScale
            // shows the earlier entries in the text boxes.
            this.Visibility = System.Windows.Visibility.Hidden;
        }

        /* ################ GenConfirm_Click ################ */
        private void GenConfirm_Click(object sender, RoutedEventArgs e)
        {
            // The four text fields are required. If any is empty, the click does nothing: no
            // dialog and no message.
            if (SSIDText.Text.Length == 0) return;
            if (CNTxB.Text.Length == 0) return;
            if (SNTxB.Text.Length == 0) return;
            if (String.IsNullOrEmpty(VideoFilePwdText.Text)) return;

            // A Windows Forms folder dialog is used from this WPF control to pick the drive or
            // folder that will receive Configuration.txt.
            System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
            fbd.Description = "Select SD-Card Disk";
            // The dialog starts at the root of the drive holding the system directory, e.g. "C:\".
            fbd.SelectedPath = System.IO.Path.GetPathRoot(System.Environment.SystemDirectory);

            String fileContent = null;
            // The DialogResult is compared by its name, so only an OK result writes a file. Cancel
            // leaves the panel open and unchanged.
            if (fbd.ShowDialog().ToString() == "OK")
            {

                String strCountryCode = null;
                // Index 0 (2.4 GHz) becomes "g" and anything else "a", so even no selection (-1)
                // is written as "a".
                if (FreqBandCB.SelectedIndex == 0)
                {
                    strCountryCode = "g";
                }
                else
                {
                    strCountryCode = "a";
                }

                String strFPS = null;
                // An index outside 0-9, such as -1 when nothing is selected, leaves strFPS null.
                // String concatenation then writes "fps_CH1=" with nothing after it. The same
                // applies to every switch below.
                switch (FrameRateCB.SelectedIndex)
                {
                    case 0: strFPS = "1"; break;
                    case 1: strFPS = "2"; break;
                    case 2: strFPS = "3"; break;
                    case 3: strFPS = "4"; break;
                    case 4: strFPS = "5"; break;
                    case 5: strFPS = "6"; break;
                    case 6: strFPS = "10"; break;
                    case 7: strFPS = "15"; break;
                    case 8: strFPS = "20"; break;
                    case 9: strFPS = "30"; break;
                }

                String strQualityCH1 = null;
                switch (QualityCB.SelectedIndex)
                {
                    case 0: strQualityCH1 = "(0.7M)"; break;
                    case 1: strQualityCH1 = "(1.0M)"; break;
                    case 2: strQualityCH1 = "(1.5M)"; break;
                    case 3: strQualityCH1 = "(3M)"; break;
                    case 4: strQualityCH1 = "(4M)"; break;
                    case 5: strQualityCH1 = "(6M)"; break;
                }

                String strResolutionCH1 = null;
                switch (ResolutionCB.SelectedIndex)
                {
                    case 0: strResolutionCH1 = "D1"; break;
                    case 1: strResolutionCH1 = "720P"; break;
                    case 2: strResolutionCH1 = "1080P"; break;
                }

                String strDateFmt = null;
                switch (DateTimeFmtCB.SelectedIndex)
                {
                    case 0: strDateFmt = "Y/M/D"; break;
                    case 1: strDateFmt = "D/M/Y"; break;
                    case 2: strDateFmt = "M/D/Y"; break;
                }

                // The system reboot switch, like the other two-item lists below, treats only index
                // 0 as OFF and every other index, -1 included, as ON.
                String strSysRebootEnable = null;
                if (SyagRCB.SelectedIndex == 0)
                {
                    strSysRebootEnable = "OFF";
                }
                else
                {
                    strSysRebootEnable = "ON";
                }

                String strWifiRebootEnable = null;
                if (WiagRCB.SelectedIndex == 0)
                {
                    strWifiRebootEnable = "OFF";
                }
                else
                {
                    strWifiRebootEnable = "ON";
                }

                String strSysRebootTime = null;
                switch (SyrgTCB.SelectedIndex)
                {
                    case 0: strSysRebootTime = "12:00AM"; break;
                    case 1: strSysRebootTime = "01:00AM"; break;
                    case 2: strSysRebootTime = "02:00AM"; break;
                    case 3: strSysRebootTime = "03:00AM"; break;
                    case 4: strSysRebootTime = "04:00AM"; break;
                    case 5: strSysRebootTime = "05:00AM"; break;
                    case 6: strSysRebootTime = "06:00AM"; break;
                    case 7: strSysRebootTime = "07:00AM"; break;
                    case 8: strSysRebootTime = "08:00AM"; break;
                    case 9: strSysRebootTime = "09:00AM"; break;
                    case 10: strSysRebootTime = "10:00AM"; break;
                    case 11: strSysRebootTime = "11:00AM"; break;
                    case 12: strSysRebootTime = "12:00PM"; break;
                    case 13: strSysRebootTime = "01:00PM"; break;
                    case 14: strSysRebootTime = "02:00PM"; break;
                    case 15: strSysRebootTime = "03:00PM"; break;
                    case 16: strSysRebootTime = "04:00PM"; break;
                    case 17: strSysRebootTime = "05:00PM"; break;
                    case 18: strSysRebootTime = "06:00PM"; break;
                    case 19: strSysRebootTime = "07:00PM"; break;
                    case 20: strSysRebootTime = "08:00PM"; break;
                    case 21: strSysRebootTime = "09:00PM"; break;
                    case 22: strSysRebootTime = "10:00PM"; break;
                    case 23: strSysRebootTime = "11:00PM"; break;
                }

                // Index i is hour i of the day in 12-hour form, matching the list built in
                // InitializeScale.
                String strWifiRebootTime = null; ;
                switch (WirgTCB.SelectedIndex)
                {
                    case 0: strWifiRebootTime = "12:00AM"; break;
                    case 1: strWifiRebootTime = "01:00AM"; break;
                    case 2: strWifiRebootTime = "02:00AM"; break;
                    case 3: strWifiRebootTime = "03:00AM"; break;
                    case 4: strWifiRebootTime = "04:00AM"; break;
                    case 5: strWifiRebootTime = "05:00AM"; break;
                    case 6: strWifiRebootTime = "06:00AM"; break;
                    case 7: strWifiRebootTime = "07:00AM"; break;
                    case 8: strWifiRebootTime = "08:00AM"; break;
                    case 9: strWifiRebootTime = "09:00AM"; break;
                    case 10: strWifiRebootTime = "10:00AM"; break;
                    case 11: strWifiRebootTime = "11:00AM"; break;
                    case 12: strWifiRebootTime = "12:00PM"; break;
                    case 13: strWifiRebootTime = "01:00PM"; break;
                    case 14: strWifiRebootTime = "02:00PM"; break;
                    case 15: strWifiRebootTime = "03:00PM"; break;
                    case 16: strWifiRebootTime = "04:00PM"; break;
                    case 17: strWifiRebootTime = "05:00PM"; break;
                    case 18: strWifiRebootTime = "06:00PM"; break;
                    case 19: strWifiRebootTime = "07:00PM"; break;
                    case 20: strWifiRebootTime = "08:00PM"; break;
                    case 21: strWifiRebootTime = "09:00PM"; break;
                    case 22: strWifiRebootTime = "10:00PM"; break;
                    case 23: strWifiRebootTime = "11:00PM"; break;
                }

                // "ON" is written whenever the GPS list is not on index 0, including the forced
                // default of index 1.
                String strTimeSync = null;
                if (GpsgCB.SelectedIndex == 0)
                {
                    strTimeSync = "OFF";
                }
                else
                {
                    strTimeSync = "ON";
                }

                // Maps each zone list index to its bare offset, keeping half- and
                // three-quarter-hour zones such as "+05:45" at index 20.
                String strZone = null;
                switch (TimegZCB.SelectedIndex)
                {
                    case 0: strZone = "-11:00"; break;
                    case 1: strZone = "-10:00"; break;
                    case 2: strZone = "-09:00"; break;
                    case 3: strZone = "-08:00"; break;
                    case 4: strZone = "-07:00"; break;
                    case 5: strZone = "-06:00"; break;
                    case 6: strZone = "-05:00"; break;
                    case 7: strZone = "-04:30"; break;
                    case 8: strZone = "-04:00"; break;
                    case 9: strZone = "-03:00"; break;
                    case 10: strZone = "-02:00"; break;
                    case 11: strZone = "-01:00"; break;
                    case 12: strZone = "+00:00"; break;
                    case 13: strZone = "+01:00"; break;
                    case 14: strZone = "+02:00"; break;
                    case 15: strZone = "+03:00"; break;
                    case 16: strZone = "+03:30"; break;
                    case 17: strZone = "+04:00"; break;
                    case 18: strZone = "+05:00"; break;
                    case 19: strZone = "+05:30"; break;
                    case 20: strZone = "+05:45"; break;
                    case 21: strZone = "+06:00"; break;
                    case 22: strZone = "+06:30"; break;
                    case 23: strZone = "+07:00"; break;
                    case 24: strZone = "+08:00"; break;
                    case 25: strZone = "+09:00"; break;
                    case 26: strZone = "+09:30"; break;
                    case 27: strZone = "+10:00"; break;
                    case 28: strZone = "+11:00"; break;
                    case 29: strZone = "+12:00"; break;
                }

                // The saved text is "Full Stop" rather than the list's "Full stop", so the file
                // does not echo the label.
                String strRecMode = null;
                if (StoragegCB.SelectedIndex == 0)
                {
                    strRecMode = "Full Stop";
                }
                else
                {
                    strRecMode = "Overwrite";
                }

                String strBuzzerState = null;
                if (BuzzergCB.SelectedIndex == 0)
                {
                    strBuzzerState = "OFF";
                }
                else
                {
                    strBuzzerState = "ON";
                }

                // Builds the file as key=value lines joined with "\n" only, with a trailing "\n".
                // osd_date is rebuilt from indices: year 54, month 1, day 28 give "2024-02-29".
                // The password goes through CfEncrypted, so only its hex form is written.
                fileContent = "ssid=" + SSIDText.Text +
                    "\nignore_broadcast_ssid=" + SSIDHiddenCB.SelectedIndex +
                   "\nhw_mode=" + strCountryCode +
                   "\ncamera_name=" + CNTxB.Text +
                   "\nsite_number=" + SNTxB.Text +
                   "\nfps_CH1=" + strFPS +
                   "\nquality_CH1=" + strQualityCH1 +
                   "\nresolution_CH1=" + strResolutionCH1 +
                   "\ndate_form=" + strDateFmt +
                   "\nosd_date=" + (YrCB.SelectedIndex + 1970) + "-" + String.Format("{0}", (MnthCB.SelectedIndex + 1)).PadLeft(2, '0') + "-" + String.Format("{0}", (DtCB.SelectedIndex + 1)).PadLeft(2, '0') +
                   "\navi_password=" + CfEncrypted(VideoFilePwdText.Text) +
                   "\nwifi_auto_reboot=" + strWifiRebootEnable +
                   "\nwifi_reboot_time=" + strWifiRebootTime +
                   "\nsystem_auto_reboot=" + strSysRebootEnable +
                   "\nsystem_reboot_time=" + strSysRebootTime +
                   "\ntime_sync=" + strTimeSync +
                   "\nzone=" + strZone +
                   "\nrec_mode=" + strRecMode +
                   "\nbuzzer_state=" + strBuzzerState + "\n";

                String Path1 = null;
                // A drive root such as "E:\" is three characters and already ends with a
                // backslash. Dropping that last character before adding "\Configuration.txt"
                // avoids a doubled separator and gives "E:\Configuration.txt".
                if (fbd.SelectedPath.Length < 4)
                {
                    Path1 = fbd.SelectedPath.Substring(0, fbd.SelectedPath.Length - 1) + "\\Configuration.txt";
                }
                else
                {
                    Path1 = fbd.SelectedPath + "\\Configuration.txt";
                }

                // Any existing Configuration.txt is deleted first, so the file below is always
                // created fresh rather than merged with old content.
                if (System.IO.File.Exists(Path1))
                {
                    System.IO.File.Delete(Path1);
                }

                // 1 means the file was created. The catch blocks set -1 for an I/O error and -2
                // for any other error, and only a positive value lets the content be written.
                Int32 flagCfExport = 1;

                // Shrinks the panel to a fixed message-box size. InitializeScale later restores
                // auto-sizing by setting NaN.
                this.Width = 400;
                this.Height = 240;

                try
                {
                    /* #### AP Configure Export ####  */
                    if (!System.IO.File.Exists(Path1))
                    {
                        // CreateText opens a writer that is closed at once, leaving an empty file.
                        // The content is written in the finally block below.
                        System.IO.File.CreateText(Path1).Close(); // Create File
                    }
                }
                catch (System.IO.IOException excpt)
                {
                    // The error text goes into the message prompt, and the panel is widened to 520
                    // so a longer message fits.
                    MsgPrompt.Content = "Error: " + excpt.Message.ToString();
                    this.Width = 520;
                    flagCfExport = -1;
                }
                catch (Exception excpt)
                {
                    // Any other exception is shown the same way but is told apart by the flag
                    // value -2.
                    MsgPrompt.Content = "Error: " + excpt.Message.ToString();
                    this.Width = 520;
                    flagCfExport = -2;
                }
                finally
                {
                    // The finally block runs on success and on failure alike. Every input is
                    // hidden so only the message prompt is left on the panel.
                    TitleHead.Visibility = System.Windows.Visibility.Hidden;
                    StLine.Visibility = System.Windows.Visibility.Hidden;
                    SSidLab.Visibility = System.Windows.Visibility.Hidden;
                    SSIDText.Visibility = System.Windows.Visibility.Hidden;
                    SSidIgnLab.Visibility = System.Windows.Visibility.Hidden;
                    SSIDHiddenCB.Visibility = System.Windows.Visibility.Hidden;
                    WiFreqLab.Visibility = System.Windows.Visibility.Hidden;
                    FreqBandCB.Visibility = System.Windows.Visibility.Hidden;
                    CNLab.Visibility = System.Windows.Visibility.Hidden;
                    CNTxB.Visibility = System.Windows.Visibility.Hidden;
                    SNLab.Visibility = System.Windows.Visibility.Hidden;
                    SNTxB.Visibility = System.Windows.Visibility.Hidden;
                    FrameRateLab.Visibility = System.Windows.Visibility.Hidden;
                    FrameRateCB.Visibility = System.Windows.Visibility.Hidden;
                    QualityLab.Visibility = System.Windows.Visibility.Hidden;
                    QualityCB.Visibility = System.Windows.Visibility.Hidden;
                    ResLab.Visibility = System.Windows.Visibility.Hidden;
                    ResolutionCB.Visibility = System.Windows.Visibility.Hidden;
                    DatiFmtLab.Visibility = System.Windows.Visibility.Hidden;
                    DateTimeFmtCB.Visibility = System.Windows.Visibility.Hidden;
                    DtLab.Visibility = System.Windows.Visibility.Hidden;
                    YrCB.Visibility = System.Windows.Visibility.Hidden;
                    StYMDash.Visibility = System.Windows.Visibility.Hidden;
                    MnthCB.Visibility = System.Windows.Visibility.Hidden;
                    StMDDash.Visibility = System.Windows.Visibility.Hidden;
                    DtCB.Visibility = System.Windows.Visibility.Hidden;
                    VideoPwdLab.Visibility = System.Windows.Visibility.Hidden;
                    VideoFilePwdText.Visibility = System.Windows.Visibility.Hidden;
                    WiarLab.Visibility = System.Windows.Visibility.Hidden;
                    WiagRCB.Visibility = System.Windows.Visibility.Hidden;
                    WirtLab.Visibility = System.Windows.Visibility.Hidden;
                    WirgTCB.Visibility = System.Windows.Visibility.Hidden;
                    SysarLab.Visibility = System.Windows.Visibility.Hidden;
                    SyagRCB.Visibility = System.Windows.Visibility.Hidden;
                    SysrtLab.Visibility = System.Windows.Visibility.Hidden;
                    SyrgTCB.Visibility = System.Windows.Visibility.Hidden;
                    GpsLab.Visibility = System.Windows.Visibility.Hidden;
                    GpsgCB.Visibility = System.Windows.Visibility.Hidden;
                    GpsZoneLab.Visibility = System.Windows.Visibility.Hidden;
                    TimegZCB.Visibility = System.Windows.Visibility.Hidden;
                    RecModeLab.Visibility = System.Windows.Visibility.Hidden;
                    StoragegCB.Visibility = System.Windows.Visibility.Hidden;
                    BuzzLab.Visibility = System.Windows.Visibility.Hidden;
                    BuzzergCB.Visibility = System.Windows.Visibility.Hidden;
                    GenConfirm.Visibility = System.Windows.Visibility.Hidden;
                    GenCancel.Visibility = System.Windows.Visibility.Hidden;
                    // MsgPrompt shows either the error text set in a catch block or, after a
                    // successful write, the "Done!" text set below.
                    MsgPrompt.Visibility = System.Windows.Visibility.Visible;

                    // Only a successful create leads here. A new UTF8Encoding(false) writes
                    // without a byte-order mark, and append=false replaces the empty file's
                    // content.
                    if (flagCfExport > 0)
                    {
                        /* #### create file and write context ####  */
                        System.IO.StreamWriter SR1 = new System.IO.StreamWriter(Path1, false, new UTF8Encoding(false));
                        // Flush and Close are called in order, so all the text is on disk before
                        // the success message is set.
                        SR1.Write(fileContent);
                        SR1.Flush();
                        SR1.Close();

                        MsgPrompt.Content = "   Done!   ";
                    }

                    // Sets the starting opacity for the fade. Each tick then lowers it by 0.02.
                    StBoder.Opacity = 0.92;
                    if (FadeClock == null)
                    {
                        // A new timer is created only if none is running. Its existence is what
                        // makes InitializeScale refuse to run until the fade has finished.
                        FadeClock = new DispatcherTimer();
                        // At 350 ms per tick, the seven ticks mean the panel hides about 2.45 s
                        // after the timer starts.
                        FadeClock.Interval = TimeSpan.FromMilliseconds(350);
                        FadeClock.Tick += _FadeOut_Tick;
                        FadeClock.Start();
                    }
                }
            }

        }

        /* ################  _FadeOut_Tick ################ */
        protected internal void _FadeOut_Tick(Object sender, EventArgs e)
        {
            // The tick number selects the opacity step: ticks 1 to 6 go from 0.9 down to 0.8, and
            // tick 7 closes the panel.
            ExtCnt++;
            if (ExtCnt == 1)
            {
                StBoder.Opacity = 0.9;
            }
            else if (ExtCnt == 2)
            {
                StBoder.Opacity = 0.88;
            }
            else if (ExtCnt == 3)
            {
                StBoder.Opacity = 0.86;
            }
            else if (ExtCnt == 4)
            {
                StBoder.Opacity = 0.84;
            }
            else if (ExtCnt == 5)
            {
                StBoder.Opacity = 0.82;
            }
            else if (ExtCnt == 6)
            {
                StBoder.Opacity = 0.8;
            }
            else if (ExtCnt == 7)
            {
                // Resets the counter so the next fade begins at the first step again.
                ExtCnt = 0;

                // Hides the panel. Stopping and then nulling the timer lets InitializeScale run on
                // the next open, and lets a later confirm create a new timer.
                this.Visibility = System.Windows.Visibility.Hidden;
                FadeClock.Stop();
                FadeClock = null;
            }
        }

        /* ################ PasswordText Events ################ */
        private void VideoFilePwdText_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // Rejects any typed text that contains a character other than 0-9, so only digits
            // reach the password box when typing.
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("[^0-9]");
            e.Handled = reg.IsMatch(e.Text);
        }


        /* ################ CameraName TextBox Events ################ */
        private void CNTxB_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // Typed text is rejected if it has any character other than an ASCII letter, digit,
            // underscore, space or hyphen.
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("[^a-zA-Z0-9_\\ \\-]+");
            e.Handled = reg.IsMatch(e.Text);
        }

        /* ################ SiteNumber TextBox Events ################ */
        private void SNTxB_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // Uses the same pattern as the camera name box, so both fields accept the same typed
            // characters.
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("[^a-zA-Z0-9_\\ \\-]+");
            e.Handled = reg.IsMatch(e.Text);
        }

        /// <summary>
        /// Strips everything except ASCII letters and digits from the edited part of the camera
        /// name, then puts the caret back after the inserted text. The underscore, space and hyphen
        /// that the preview filter lets through are also removed here, unless they are typed at
        /// position 0.
        /// </summary>
        private void CNTxB_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            // Copies the change list into an array so its first entry can be read. Only that first
            // change's offset and added length are used.
            TextChange[] change = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(change, 0);

            int start = change[0].Offset;
            int added = change[0].AddedLength;

            // Filtering runs only for insertions that do not start at position 0. Deletions and
            // text entered at the very beginning are left as they are.
            if (added > 0 && start > 0)
            {
                // chArr keeps the text as it was before filtering, so the checks below always see
                // the original character at each index.
                char[] chArr = new char[textbox.Text.Length];

                textbox.Text.CopyTo(0, chArr, 0, chArr.Length);
                StringBuilder filtered = new StringBuilder(new string(chArr));

                // Walks from the end back to the insertion point. Removing from the right leaves
                // the lower indices in filtered still lined up with chArr. For example, "Cam" plus
                // "-" at offset 3 loses the "-" and becomes "Cam".
                for (int i = (filtered.Length - 1); i >= start; i--)
                {
                    if (!((chArr[i] >= '0' && chArr[i] <= '9') || (chArr[i] >= 'A' && chArr[i] <= 'Z') || ((chArr[i] >= 'a' && chArr[i] <= 'z'))))
                        filtered = filtered.Remove(i, 1);
                }

                // Writes the filtered text back, which replaces the box's content and resets its
                // caret.
                textbox.Text = filtered.ToString();

                // If the insertion point is now the end of the text, the caret goes to the end.
                // Otherwise it goes just past the inserted text: "Cam1" with "x" at offset 1 puts
                // it at 2.
                if (start != textbox.Text.Length)
                    textbox.Select(start + added, 0);
                else
                    textbox.Select(textbox.Text.Length, 0);

                // Gives keyboard focus back to the box after its text has been replaced in code.
                textbox.Focus();
            }

            // Refreshes the default style of the text box and of the panel after an edit.
            CNTxB.UpdateDefaultStyle();
            UpdateDefaultStyle();
        }

        /// <summary>
        /// Same filter and caret handling as CNTxB_TextChanged, applied to the site number box.
        /// </summary>
        private void SNTxB_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            TextChange[] change = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(change, 0);

            int start = change[0].Offset;
            int added = change[0].AddedLength;

            // As with the camera name, only insertions after position 0 are filtered.
            if (added > 0 && start > 0)
            {
                char[] chArr = new char[textbox.Text.Length];

                textbox.Text.CopyTo(0, chArr, 0, chArr.Length);
                StringBuilder filtered = new StringBuilder(new string(chArr));

                for (int i = (filtered.Length - 1); i >= start; i--)
                {
                    // Keeps only 0-9, A-Z and a-z. Any other character from the insertion point
                    // onward is removed from filtered.
                    if (!((chArr[i] >= '0' && chArr[i] <= '9') || (chArr[i] >= 'A' && chArr[i] <= 'Z') || ((chArr[i] >= 'a' && chArr[i] <= 'z'))))
                        filtered = filtered.Remove(i, 1);
                }

                textbox.Text = filtered.ToString();

                if (start != textbox.Text.Length)
                    textbox.Select(start + added, 0);
                else
                    textbox.Select(textbox.Text.Length, 0);

                textbox.Focus();
            }

            // Refreshes the text box and panel styles after each site number edit, the same way
            // the camera name handler does.
            SNTxB.UpdateDefaultStyle();
            UpdateDefaultStyle();
        }

    }

}
