/*
 * Handles clicks on the day cells of a month grid and the hour and minute combo boxes. These build
 * a chosen date and time step by step and send it as a WM_COPYDATA message. A click on a day cell
 * (weeks 3 to 6 here) clears the old highlight through ResetDayBKG, colours the cell, passes a
 * "yy-MM-dd_" prefix to CalculateHour and stores the date in dtYMD. Choosing an hour rebuilds the
 * minute list through CalculateMinute and stores dtYMDH, and choosing a minute fills
 * strSrhDateTime and enables CalendarConfirm. Confirm_Click marshals that string into a
 * COPYDATASTRUCT, sends it to iObj.MainHandle through Win.SendMessage and hides the control, so
 * the order day, hour, minute matters because each step reads the field the previous one set.
 */
using System;
using PrilaVia;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Globalization;
using System.Text;
using System.Runtime.InteropServices;

namespace EvsaVan 
{
    public partial class RmSdCalendar : UserControl
    {
        #region 일자 TextBlock Click
        /// <summary>
        /// Sender must be a TextBox, and a non-empty one must have a SolidColorBrush Foreground,
        /// because the as-casts yield null otherwise and the member access throws. Every WeekNDayM
        /// handler below repeats this body and differs only in the cell it highlights and reads.
        /// </summary>
        private void Week3Day7_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // An empty cell has no day number to build a date from, so the click is ignored.
            if ((sender as TextBox).Text.Length < 1)
                return;

            if ( ((sender as TextBox).Foreground as SolidColorBrush).Color.Equals(colorGray.Color)) // 이전, 다음 달 Day 라면 Return
                return;
            
            // ResetDayBKG runs before the new highlight is set, so the clicked cell's colour is
            // applied last.
            ResetDayBKG();
            Week3Day7.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));

            // CalculateHour gets the year, month and day plus an underscore; with dtYM in March
            // 2024 and cell text "15" it receives "24-03-15_".
            CalculateHour(dtYM.ToString("yy-MM") + "-" + this.Week3Day7.Text + "_");

            // dtYMD is set after CalculateHour and is what HourCBX_SelectionChanged later formats;
            // "24-03-15" parses with the invariant culture to 15 March 2024, while text that is
            // not a valid day of dtYM's month makes ParseExact throw.
            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week3Day7.Text, "yy-MM-dd", CultureInfo.InvariantCulture);
        }        
        /// <summary>
        /// Same steps as Week3Day7: empty and gray cells are skipped, then the cell is highlighted,
        /// CalculateHour gets the date prefix and dtYMD is stored.
        /// </summary>
        private void Week4Day1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1)
                return;

            // The gray test compares Color values, not brush instances, so any SolidColorBrush
            // carrying colorGray's colour counts as a day outside the shown month.
            if (((sender as TextBox).Foreground as SolidColorBrush).Color.Equals(colorGray.Color))
                return;
            
            ResetDayBKG();
            // Each click creates a new brush with the fixed ARGB 255,128,200,200, so the highlight
            // colour has to be changed in every handler to stay consistent.
            Week4Day1.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));

            CalculateHour(dtYM.ToString("yy-MM") + "-" + this.Week4Day1.Text + "_");

            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week4Day1.Text, "yy-MM-dd", CultureInfo.InvariantCulture);
        }
        private void Week4Day2_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1)
                return;

            if (((sender as TextBox).Foreground as SolidColorBrush).Color.Equals(colorGray.Color))
                return;
            
            ResetDayBKG();
            Week4Day2.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));

            CalculateHour(dtYM.ToString("yy-MM") + "-" + this.Week4Day2.Text + "_");

            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week4Day2.Text, "yy-MM-dd", CultureInfo.InvariantCulture);
        }
        private void Week4Day3_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1)
                return;

            if (((sender as TextBox).Foreground as SolidColorBrush).Color.Equals(colorGray.Color))
                return;
            
            ResetDayBKG();
            Week4Day3.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));

            CalculateHour(dtYM.ToString("yy-MM") + "-" + this.Week4Day3.Text + "_");

            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week4Day3.Text, "yy-MM-dd", CultureInfo.InvariantCulture);
        }
        private void Week4Day4_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1)
                return;

            if (((sender as TextBox).Foreground as SolidColorBrush).Color.Equals(colorGray.Color))
                return;
            
            ResetDayBKG();
            Week4Day4.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));

            CalculateHour(dtYM.ToString("yy-MM") + "-" + this.Week4Day4.Text + "_");

            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week4Day4.Text, "yy-MM-dd", CultureInfo.InvariantCulture);
        }
        private void Week4Day5_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1)
                return;

            if (((sender as TextBox).Foreground as SolidColorBrush).Color.Equals(colorGray.Color))
                return;
            
            ResetDayBKG();
            Week4Day5.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));

            CalculateHour(dtYM.ToString("yy-MM") + "-" + this.Week4Day5.Text + "_");

            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week4Day5.Text, "yy-MM-dd", CultureInfo.InvariantCulture);
        }
        private void Week4Day6_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1)
                return;

            if (((sender as TextBox).Foreground as SolidColorBrush).Color.Equals(colorGray.Color))
                return;
            
            ResetDayBKG();
            Week4Day6.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));

            CalculateHour(dtYM.ToString("yy-MM") + "-" + this.Week4Day6.Text + "_");

            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week4Day6.Text, "yy-MM-dd", CultureInfo.InvariantCulture);
        }
        private void Week4Day7_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1)
                return;

            if (((sender as TextBox).Foreground as SolidColorBrush).Color.Equals(colorGray.Color))
                return;
            
            ResetDayBKG();
            Week4Day7.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));

            CalculateHour(dtYM.ToString("yy-MM") + "-" + this.Week4Day7.Text + "_");

            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week4Day7.Text, "yy-MM-dd", CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// The guards read the cell through sender while the date is read through the Week5Day1
        /// field, so this handler must be attached to Week5Day1 itself for both to agree.
        /// </summary>
        private void Week5Day1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1)
                return;

            if (((sender as TextBox).Foreground as SolidColorBrush).Color.Equals(colorGray.Color))
                return;
            
            ResetDayBKG();
            Week5Day1.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));

            CalculateHour(dtYM.ToString("yy-MM") + "-" + this.Week5Day1.Text + "_");

            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week5Day1.Text, "yy-MM-dd", CultureInfo.InvariantCulture);
        }
        private void Week5Day2_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1)
                return;

            if (((sender as TextBox).Foreground as SolidColorBrush).Color.Equals(colorGray.Color))
                return;
            
            ResetDayBKG();
            Week5Day2.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));

            CalculateHour(dtYM.ToString("yy-MM") + "-" + this.Week5Day2.Text + "_");

            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week5Day2.Text, "yy-MM-dd", CultureInfo.InvariantCulture);
        }
        private void Week5Day3_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1)
                return;

            if (((sender as TextBox).Foreground as SolidColorBrush).Color.Equals(colorGray.Color))
                return;
            
            ResetDayBKG();
            Week5Day3.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));

            CalculateHour(dtYM.ToString("yy-MM") + "-" + this.Week5Day3.Text + "_");

            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week5Day3.Text, "yy-MM-dd", CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Like the others, this handler reads dtYM at click time, so the date it builds follows
        /// whatever month the grid shows at that moment.
        /// </summary>
        private void Week5Day4_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1)
                return;

            if (((sender as TextBox).Foreground as SolidColorBrush).Color.Equals(colorGray.Color))
                return;
            
            ResetDayBKG();
            Week5Day4.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));

            CalculateHour(dtYM.ToString("yy-MM") + "-" + this.Week5Day4.Text + "_");

            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week5Day4.Text, "yy-MM-dd", CultureInfo.InvariantCulture);
        }
        private void Week5Day5_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1)
                return;

            if (((sender as TextBox).Foreground as SolidColorBrush).Color.Equals(colorGray.Color))
                return;
            
            ResetDayBKG();
            Week5Day5.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));

            CalculateHour(dtYM.ToString("yy-MM") + "-" + this.Week5Day5.Text + "_");

            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week5Day5.Text, "yy-MM-dd", CultureInfo.InvariantCulture);
        }
        private void Week5Day6_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1)
                return;

            if (((sender as TextBox).Foreground as SolidColorBrush).Color.Equals(colorGray.Color))
                return;
            
            ResetDayBKG();
            Week5Day6.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));

            CalculateHour(dtYM.ToString("yy-MM") + "-" + this.Week5Day6.Text + "_");

            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week5Day6.Text, "yy-MM-dd", CultureInfo.InvariantCulture);
        }
        private void Week5Day7_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1)
                return;

            if (((sender as TextBox).Foreground as SolidColorBrush).Color.Equals(colorGray.Color))
                return;
            
            ResetDayBKG();
            Week5Day7.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));

            CalculateHour(dtYM.ToString("yy-MM") + "-" + this.Week5Day7.Text + "_");

            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week5Day7.Text, "yy-MM-dd", CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// An empty Week 6 cell is turned away by the length check before its Foreground is cast,
        /// so such a cell need not carry a SolidColorBrush.
        /// </summary>
        private void Week6Day1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1)
                return;

            if (((sender as TextBox).Foreground as SolidColorBrush).Color.Equals(colorGray.Color))
                return;
            
            ResetDayBKG();
            Week6Day1.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));

            CalculateHour(dtYM.ToString("yy-MM") + "-" + this.Week6Day1.Text + "_");

            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week6Day1.Text, "yy-MM-dd", CultureInfo.InvariantCulture);
        }
        private void Week6Day2_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1)
                return;

            if (((sender as TextBox).Foreground as SolidColorBrush).Color.Equals(colorGray.Color))
                return;
            
            ResetDayBKG();
            Week6Day2.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));

            CalculateHour(dtYM.ToString("yy-MM") + "-" + this.Week6Day2.Text + "_");

            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week6Day2.Text, "yy-MM-dd", CultureInfo.InvariantCulture);
        }
        private void Week6Day3_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1)
                return;

            if (((sender as TextBox).Foreground as SolidColorBrush).Color.Equals(colorGray.Color))
                return;
            
            ResetDayBKG();
            Week6Day3.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));

            CalculateHour(dtYM.ToString("yy-MM") + "-" + this.Week6Day3.Text + "_");

            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week6Day3.Text, "yy-MM-dd", CultureInfo.InvariantCulture);
        }
        private void Week6Day4_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1)
                return;

            if (((sender as TextBox).Foreground as SolidColorBrush).Color.Equals(colorGray.Color))
                return;
            
            ResetDayBKG();
            Week6Day4.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));

            CalculateHour(dtYM.ToString("yy-MM") + "-" + this.Week6Day4.Text + "_");

            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week6Day4.Text, "yy-MM-dd", CultureInfo.InvariantCulture);
        }
        private void Week6Day5_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1)
                return;

            if (((sender as TextBox).Foreground as SolidColorBrush).Color.Equals(colorGray.Color))
                return;
            
            ResetDayBKG();
            Week6Day5.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));

            CalculateHour(dtYM.ToString("yy-MM") + "-" + this.Week6Day5.Text + "_");

            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week6Day5.Text, "yy-MM-dd", CultureInfo.InvariantCulture);
        }
        private void Week6Day6_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1)
                return;

            if (((sender as TextBox).Foreground as SolidColorBrush).Color.Equals(colorGray.Color))
                return;
            
            ResetDayBKG();
            Week6Day6.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));

            CalculateHour(dtYM.ToString("yy-MM") + "-" + this.Week6Day6.Text + "_");

            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week6Day6.Text, "yy-MM-dd", CultureInfo.InvariantCulture);
        }
        private void Week6Day7_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1)
                return;

            if (((sender as TextBox).Foreground as SolidColorBrush).Color.Equals(colorGray.Color))
                return;
            
            ResetDayBKG();
            Week6Day7.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));

            // For this last cell, with dtYM in December 2023 and text "31", the prefix is
            // "23-12-31_" and dtYMD becomes 31 December 2023.
            CalculateHour(dtYM.ToString("yy-MM") + "-" + this.Week6Day7.Text + "_");

            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week6Day7.Text, "yy-MM-dd", CultureInfo.InvariantCulture);
        }
        #endregion

        #region CBX Selection Change 
        /// <summary>
        /// This is the second selection step. It turns the chosen hour into dtYMDH and rebuilds the
        /// minute list, or locks the later steps when the placeholder is chosen.
        /// </summary>
        private void HourCBX_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With no current selection, SelectedValue is null and nothing is done.
            if ((sender as ComboBox).SelectedValue == null)
                return;

            string strVal = (sender as ComboBox).SelectedValue.ToString();

            // Resetting the minute index first means a new hour does not keep a minute picked for
            // the previous hour. When the index actually changes and index 0 is the "MM"
            // placeholder added below, this also runs MinueCBX_SelectionChanged, which clears
            // strSrhDateTime.
            this.MinueCBX.SelectedIndex = 0; // Minute CBX Init

            // Any value containing "HH" is treated as the placeholder, so Confirm stays off until
            // a real hour and then a minute are chosen.
            if (strVal.Contains("HH") == true)
            {
                this.MinueCBX.IsEnabled = false;
                // Confirm is disabled here as well, since strSrhDateTime may still hold the string
                // built for an earlier hour.
                this.CalendarConfirm.IsEnabled = false;
            }
            else
            {
                this.MinueCBX.IsEnabled = true;
                               
                MinueCBX.Items.Clear(); // Clear 후 첫 항목(MM) 추가
                MinueCBX.Items.Add("MM");
                                
                // CalculateMinute gets the day, the hour and a trailing dash; with dtYMD at 15
                // March 2024 and strVal "09" it receives "24-03-15_09-".
                CalculateMinute(dtYMD.ToString("yy-MM-dd") + "_" + strVal + "-");
                
                // With the same values, "24-03-15_09" parses to 15 March 2024 09:00, which the
                // minute step formats back; an hour value that does not fit "HH" makes ParseExact
                // throw.
                dtYMDH = DateTime.ParseExact(dtYMD.ToString("yy-MM-dd") + "_" + strVal, "yy-MM-dd_HH", CultureInfo.InvariantCulture);
            }
        }    
        /// <summary>
        /// This is the last selection step. A real minute completes strSrhDateTime from dtYMDH and
        /// enables CalendarConfirm, while the "MM" placeholder clears the string and disables
        /// Confirm again.
        /// </summary>
        private void MinueCBX_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((sender as ComboBox).SelectedValue == null)
                return;

            string strVal = (sender as ComboBox).SelectedValue.ToString();

            if (strVal.Contains("MM") == true)
            {
                this.CalendarConfirm.IsEnabled = false;
                // Null marks an incomplete selection, and Confirm is disabled in the same step, so
                // Confirm_Click is not offered with it.
                strSrhDateTime = null;
            }
            else
            {
                this.CalendarConfirm.IsEnabled = true;
                // With dtYMDH at 15 March 2024 09:00 and minute "30", the result is
                // "24-03-15_09-30-00"; the seconds are always zero.
                strSrhDateTime = dtYMDH.ToString("yy-MM-dd_HH") + "-" + strVal + "-00";
            }
        }
        #endregion

        /// <summary>
        /// Sends strSrhDateTime to the window behind iObj.MainHandle and then hides the calendar,
        /// relying on the minute step having filled the string.
        /// </summary>
        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            COPYDATASTRUCT cds = new COPYDATASTRUCT(); // COPYDATASTRUCT Send

            // The UTF-16 byte array gives the payload size at two bytes per character, so
            // "24-03-15_09-30-00" (17 characters) gives 34 bytes.
            byte[] strDataTempBytes = Encoding.Unicode.GetBytes(strSrhDateTime);
            cds.dwData = IntPtr.Zero;
            // StringToCoTaskMemUni copies the text into unmanaged memory with a trailing two-byte
            // null, and that buffer is what the receiving window reads.
            cds.lpData = Marshal.StringToCoTaskMemUni(Encoding.Unicode.GetString(strDataTempBytes)); ;
            // The extra 2 counts that null terminator, so in the example cbData is 36.
            cds.cbData = strDataTempBytes.Length + 2;

            // WM_COPYDATA is delivered synchronously, so the call returns only after the receiver
            // has handled the data; the third argument is passed through unchanged.
            Win.SendMessage(iObj.MainHandle, (uint)Win.WM_COPYDATA, 260046912u, ref cds);
            // The buffer is freed only after the send returns, so it is not leaked and is not
            // released while the receiver reads it.
            Marshal.FreeCoTaskMem(cds.lpData);
                             
            // Hiding rather than closing keeps the control and its dtYM, dtYMD and dtYMDH values
            // for the next time it is shown.
            this.Visibility = Visibility.Hidden;
        }
    }
}
