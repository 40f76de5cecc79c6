/*
 * A WPF panel that shows the date range and current date and time of recorded files, and turns
 * clicks on its toggle buttons and date area into WM_COPYDATA messages sent to the window handle
 * that ShowDialog stores. ShowDialog must run first, because it supplies the handle, the language
 * dictionary and the scaled sizes. UiCalendarLoaded reads the file-name list to fill the range and
 * the month and day. UiDateTimeInstantDynamicDisplay then updates the clock on each frame and uses
 * dtTmp to notice a date change. The three toggles move in a fixed order: from all checked,
 * uncheck Start, then End, then Download, and recheck them in the reverse order.
 */
using System;
using PrilaVia;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Diagnostics;
using System.Globalization;

namespace EvsaVan
{
    /// <summary>
    /// Rm1CtrlPanel.xaml の相互作用ロジック
    /// </summary>
    public partial class Rm1CtrlPanel : UserControl
    {
        /// <summary>
        /// Win32 message identifier for WM_COPYDATA; each handler below tells its request apart by
        /// the constant it passes as the third argument.
        /// </summary>
        private const uint WM_COPYDATA = 0x004A;

        /// <summary>
        /// Holds the window handle, language, size and resource dictionary that later calls read;
        /// it is filled by ShowDialog, UiReLoaded and UiCalendarLoaded.
        /// </summary>
        private RMPB_OBJ gObj = new RMPB_OBJ();
        /// <summary>
        /// Time shown on the previous frame. It starts at the DateTime default (year 1), so the
        /// first frame with any real date counts as a date change.
        /// </summary>
        private DateTime dtTmp = new DateTime();

        public Rm1CtrlPanel()
        {
            this.InitializeComponent();
            // The toggles start in the idle state, all checked.
            BtnRecovery();

            // The dictionary stays empty until ShowDialog or UiReLoaded sets its Source, so
            // DateScrollText must not run before one of them.
            gObj.dict = new ResourceDictionary();
        }

        /// <summary>
        /// このインスタンスで使用しているすべてのリソースを解放します。
        /// </summary>
        public void Dispose()
        {
            // Forces a full collection and tells the runtime to skip this object's finalizer; no
            // other resource is released here.
            GC.Collect();
            GC.SuppressFinalize(this);
        }

        protected internal static void OutDebug(string str)
        {
            // Writes at level 0 with no category to an attached debugger, with a prefix that makes
            // these lines easy to filter.
            Debugger.Log(0, null, "####[Rm1Ctrl] " + str + "\r\n");
        }

        /// <summary>
        /// String to DateTime.
        /// </summary>
        protected internal DateTime StringToDateTime(string strTime, int nMinute)
        {
            // Accepts a 17-character "yy-MM-dd_HH-mm-ss" stamp and prepends "20" to form a
            // four-digit year, so "18-01-10_12-30-00" becomes "2018-01-10_12-30-00". A longer
            // string with "_" at index 17 is cut to its first 17 characters first. Any other
            // longer string goes to ParseExact unchanged.
            if (strTime.Length == 17)
                strTime = "20" + strTime;
            else
                if (strTime.Substring(17, 1) == "_")
                    strTime = "20" + strTime.Substring(0, 17);

            if (string.IsNullOrEmpty(strTime))
                return new DateTime();
            else
            {
                // ParseExact with the invariant culture throws FormatException when the text does
                // not match the pattern exactly.
                DateTime dt = DateTime.ParseExact(strTime, "yyyy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture);
                // Shifts the parsed time by nMinute; -120 gives a time two hours earlier.
                return dt.AddMinutes(nMinute);
            }
        }

        public void UpdateUpBtn(int type)
        {
        }

        public void UpdateDownBtn(int type)
        {
        }

        /// <summary>
        /// Modal display processing.
        /// </summary>
        public void ShowDialog(RMPB_OBJ i)
        {
            // Keeps the caller's handle and size so that the button handlers and the sizing below
            // can use them.
            gObj.MainHandle = i.MainHandle;
            gObj.Language = i.Language;
            gObj.w = i.w;
            gObj.h = i.h;
            // Only the exact string "US" picks the English resources; any other value, null
            // included, picks the Japanese file.
            if (String.Compare(gObj.Language, "US") == 0)
                gObj.dict.Source = new Uri(@"/EvsaVan;component/StringRes.xaml", UriKind.Relative);
            else
                gObj.dict.Source = new Uri(@"/EvsaVan;component/StringRes.ja.xaml", UriKind.Relative);
            // Each call adds the same dictionary instance to the merged list again.
            this.Resources.MergedDictionaries.Add(gObj.dict);
            // Sizes scale from a 539 by 383 design; for example w = 1078 gives SDText a width of
            // 1078*40/539 = 80.
            SDText.Width = (double)(gObj.w * 40d) / 539d;
            SDText.Height = (double)(gObj.h * 29d) / 383d;
            DateDnText.Width = DateUpText.Width = (double)(gObj.w * 25d) / 539d;
            DateUpText.Height = (double)(gObj.h * 10d) / 383d;
            DateDnText.Height = (double)(gObj.h * 19d) / 383d;

            // These initial texts stay until UiCalendarLoaded or DateScrollText clears them and
            // writes new ones.
            SDText.Inlines.Add(new Run("2018-01-01\r\nto\r\n2018-01-10"));
            DateUpText.Inlines.Add(new Run("Jan"));
            DateDnText.Inlines.Add(new Run("01"));
            SDText.Margin = new Thickness(30.0, 0, -30.0, 0);
        }

        /// <summary>
        /// UI update notice (Checkbox System).
        /// </summary>
        public void UiReLoaded(RMPB_OBJ i)
        {
            // Unlike ShowDialog, this leaves the handle and the control sizes untouched and only
            // reloads the language; changing Source refreshes the dictionary's entries.
            gObj.Language = i.Language;
            gObj.w = i.w;
            gObj.h = i.h;
            if (String.Compare(gObj.Language, "US") == 0)
                gObj.dict.Source = new Uri(@"/EvsaVan;component/StringRes.xaml", UriKind.Relative);
            else
                gObj.dict.Source = new Uri(@"/EvsaVan;component/StringRes.ja.xaml", UriKind.Relative);
            this.Resources.MergedDictionaries.Add(gObj.dict);
        }

        /// <summary>
        /// Move the date.
        /// </summary>
        private void DateScrollText(DateTime dt)
        {

            // The month name comes from the "DateUp_" key for that month, so it follows the loaded
            // language. The day uses two digits, so day 5 shows "05".
            DateUpText.Inlines.Clear();
            switch (dt.Month)
            {
                case 1:
                    DateUpText.Inlines.Add(new Run(gObj.dict["DateUp_Jan"].ToString()));
                    break;
                case 2:
                    DateUpText.Inlines.Add(new Run(gObj.dict["DateUp_Feb"].ToString()));
                    break;
                case 3:
                    DateUpText.Inlines.Add(new Run(gObj.dict["DateUp_Mar"].ToString()));
                    break;
                case 4:
                    DateUpText.Inlines.Add(new Run(gObj.dict["DateUp_Apr"].ToString()));
                    break;
                case 5:
                    DateUpText.Inlines.Add(new Run(gObj.dict["DateUp_May"].ToString()));
                    break;
                case 6:
                    DateUpText.Inlines.Add(new Run(gObj.dict["DateUp_Jun"].ToString()));
                    break;
                case 7:
                    DateUpText.Inlines.Add(new Run(gObj.dict["DateUp_Jul"].ToString()));
                    break;
                case 8:
                    DateUpText.Inlines.Add(new Run(gObj.dict["DateUp_Aug"].ToString()));
                    break;
                case 9:
                    DateUpText.Inlines.Add(new Run(gObj.dict["DateUp_Sep"].ToString()));
                    break;
                case 10:
                    DateUpText.Inlines.Add(new Run(gObj.dict["DateUp_Oct"].ToString()));
                    break;
                case 11:
                    DateUpText.Inlines.Add(new Run(gObj.dict["DateUp_Nov"].ToString()));
                    break;
                case 12:
                    DateUpText.Inlines.Add(new Run(gObj.dict["DateUp_Dec"].ToString()));
                    break;
            }
            DateDnText.Inlines.Clear();
            DateDnText.Inlines.Add(new Run(dt.ToString("dd")));
        }

        /// <summary>
        /// UI update notice (Calendar System).
        /// </summary>
        public void UiCalendarLoaded(RMPB_OBJ i)
        {
            // SDfName is read as fixed-length records. Each has nAffixesPos characters, a
            // 17-character stamp, then 9 more characters, so a record is 26 + nAffixesPos long.
            // With nAffixesPos = 4, three records take 90 characters and their stamps start at 4,
            // 34 and 64.
            gObj.SDfName = i.SDfName;
            gObj.nAffixesPos = i.nAffixesPos;
            SDText.Inlines.Clear();
            // The stamp of the last record starts 26 characters before the end; at 90 - 26 = 64 in
            // the example. It is shown shifted back 120 minutes.
            DateScrollText(StringToDateTime(i.SDfName.Substring(i.SDfName.Length - (17 + 9), 17), -120));
            TimeLab.Content = StringToDateTime(i.SDfName.Substring(i.SDfName.Length - (17 + 9), 17), -120).ToString("HH:mm:ss");
            String nMin, nMax;

            // Finds the smallest and largest stamp by string comparison. The loop count is Length
            // divided by the record length, so a partial record at the tail is ignored.
            nMin = i.SDfName.Substring(i.nAffixesPos, 17);
            for (int j = 1; j < (i.SDfName.Length / (17 + 9 + i.nAffixesPos)); j++) {
                if (String.Compare(i.SDfName.Substring(((17 + 9 + i.nAffixesPos) * j) + i.nAffixesPos, 17), nMin) < 0)
                    nMin = i.SDfName.Substring(((17 + 9 + i.nAffixesPos) * j) + i.nAffixesPos, 17);
            }
            nMax = i.SDfName.Substring(i.nAffixesPos, 17);
            for (int j = 1; j < (i.SDfName.Length / (17 + 9 + i.nAffixesPos)); j++)
            {
                if (String.Compare(i.SDfName.Substring(((17 + 9 + i.nAffixesPos) * j) + i.nAffixesPos, 17), nMax) > 0)
                    nMax = i.SDfName.Substring(((17 + 9 + i.nAffixesPos) * j) + i.nAffixesPos, 17);
            }

            // The first 8 characters are the "yy-MM-dd" part, so "18-01-01" is shown as
            // "2018-01-01".
            SDText.Inlines.Add(new Run("20" + nMin.Substring(0, 8) + "\r\nto\r\n20" + nMax.Substring(0, 8)));
        }

        /// <summary>
        /// UI update notice (Time).
        /// </summary>
        public void UiCalendarUpdate(RMPB_OBJ i)
        {
            // A null or empty name leaves the month and day display as it is.
            if (!String.IsNullOrEmpty(i.WantPlayfName))
                DateScrollText(StringToDateTime(i.WantPlayfName.Substring(i.nAffixesPos, 17), 0));
        }

        /// <summary>
        /// Dynamic display of the date and time.
        /// </summary>
        public void UiDateTimeInstantDynamicDisplay(RMPB_OBJ i)
        {
            // With no file selected the clock shows zeros.
            if (String.IsNullOrEmpty(i.WantPlayfName))
                TimeLab.Content = "00:00:00";
            else
            {
                // An fps outside 1 to 32 returns without changing the display, and this check also
                // prevents a division by zero below.
                if ((i.fps <= 0) || (i.fps > 32)) return;

                DateTime tmpT = StringToDateTime(i.WantPlayfName.Substring(i.nAffixesPos, 17), 0);
                // Adds one second plus frameCnt divided by fps to the file's start stamp; 90
                // frames at 30 fps add 4 seconds.
                DateTime dt = tmpT.AddSeconds(1 + (i.frameCnt / i.fps));
                TimeLab.Content = dt.ToString("HH:mm:ss");
                // Redraws the month and day in the first two seconds after midnight or whenever
                // the date differs from the previous frame.
                if (((dt.Hour == 0) && (dt.Minute == 0) && (dt.Second < 2)) || (dtTmp.Date != dt.Date))
                    DateScrollText(dt);
                dtTmp = dt;
            }
        }

        /// <summary>
        /// Button status recovery.
        /// </summary>
        public void BtnRecovery()
        {
            // Setting IsChecked from code does not raise Click, so resetting the buttons here
            // sends no messages.
            StartClipBtn.IsChecked = true;
            EndClipBtn.IsChecked = true;
            DownloadBtn.IsChecked = true;
        }

        /// <summary>
        /// Button status recovery (End only).
        /// </summary>
        public void EndClipBtnRecovery()
        {
            EndClipBtn.IsChecked = true;
        }

        /// <summary>
        /// Click the Start button.
        /// </summary>
        private void StartClipBtn_Click(object sender, RoutedEventArgs e)
        {
            COPYDATASTRUCT cds = new COPYDATASTRUCT();

            // Start may change only while End is checked; otherwise it is forced back to unchecked
            // and nothing is sent.
            if (EndClipBtn.IsChecked == false)
            {
                // Prohibited setting of the Start button.
                StartClipBtn.IsChecked = false;
            }
            else
            {
                cds = new COPYDATASTRUCT();
                byte[] tmpBytes;

                // IsChecked has already toggled when Click fires: "1" is sent when the button has
                // just become unchecked and "0" when it has become checked.
                if (StartClipBtn.IsChecked == false)
                    tmpBytes = System.Text.Encoding.Unicode.GetBytes("1");
                else
                    tmpBytes = System.Text.Encoding.Unicode.GetBytes("0");

                cds.dwData = IntPtr.Zero;
                // The payload is copied as a UTF-16 string into COM task memory, and lpData points
                // to that copy.
                cds.lpData = System.Runtime.InteropServices.Marshal.StringToCoTaskMemUni(System.Text.Encoding.Unicode.GetString(tmpBytes));
                // cbData counts the payload bytes plus the two-byte terminator; for "1" that is 2 +
                // 2 = 4 bytes.
                cds.cbData = tmpBytes.Length + 2;
                Win.SendMessage(gObj.MainHandle, WM_COPYDATA, 0x0BB08000u, ref cds);
            }
        }

        /// <summary>
        /// Click the End button.
        /// </summary>
        private void EndClipBtn_Click(object sender, RoutedEventArgs e)
        {
            COPYDATASTRUCT cds = new COPYDATASTRUCT();

            // End may change only while Download is checked; otherwise it is forced back to
            // unchecked.
            if (DownloadBtn.IsChecked == false)
            {
                // Prohibited setting of the End button.
                EndClipBtn.IsChecked = false;
            }
            else
            {
                // While Start is still checked, End cannot be unchecked, so it is put back to
                // checked and no message is sent.
                if (StartClipBtn.IsChecked == true)
                {
                    EndClipBtn.IsChecked = true;
                }
                else
                {
                    OutDebug(" ======== EndClipBtn_Click ========== ");

                    cds = new COPYDATASTRUCT();
                    byte[] tmpBytes;

                    if (EndClipBtn.IsChecked == false)
                        tmpBytes = System.Text.Encoding.Unicode.GetBytes("1");
                    else
                        tmpBytes = System.Text.Encoding.Unicode.GetBytes("0");

                    cds.dwData = IntPtr.Zero;
                    cds.lpData = System.Runtime.InteropServices.Marshal.StringToCoTaskMemUni(System.Text.Encoding.Unicode.GetString(tmpBytes));
                    cds.cbData = tmpBytes.Length + 2;
                    Win.SendMessage(gObj.MainHandle, WM_COPYDATA, 0x0BB10000u, ref cds);
                }
            }
        }

        /// <summary>
        /// Click the Download button.
        /// </summary>
        private void DownloadBtn_Click(object sender, RoutedEventArgs e)
        {
            COPYDATASTRUCT cds = new COPYDATASTRUCT();

            // Download may change only when Start and End are both unchecked; otherwise it stays
            // checked.
            if ((EndClipBtn.IsChecked == true) || (StartClipBtn.IsChecked == true))
            {
                // Prohibited setting of the Download button.
                DownloadBtn.IsChecked = true;
            }
            else
            {
                cds = new COPYDATASTRUCT();
                byte[] tmpBytes;

                if (DownloadBtn.IsChecked == false)
                    tmpBytes = System.Text.Encoding.Unicode.GetBytes("1");
                else
                    tmpBytes = System.Text.Encoding.Unicode.GetBytes("0");

                cds.dwData = IntPtr.Zero;
                cds.lpData = System.Runtime.InteropServices.Marshal.StringToCoTaskMemUni(System.Text.Encoding.Unicode.GetString(tmpBytes));
                cds.cbData = tmpBytes.Length + 2;
                Win.SendMessage(gObj.MainHandle, WM_COPYDATA, 0x0BB20000u, ref cds);
            }
        }

        /// <summary>
        /// Click the SnapShot button.
        /// </summary>
        private void SnapShotBtn_Click(object sender, RoutedEventArgs e)
        {
            COPYDATASTRUCT cds = new COPYDATASTRUCT();
            // The snapshot request carries an empty structure with no payload.
            Win.SendMessage(gObj.MainHandle, WM_COPYDATA, 0x0BB40000u, ref cds);
        }

        /// <summary>
        /// SDText The mouse button down event.
        /// </summary>
        private void SDText_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            COPYDATASTRUCT cds = new COPYDATASTRUCT();
            // All three date-area elements send this same code, so a press anywhere on the dates
            // makes the same request.
            Win.SendMessage(gObj.MainHandle, WM_COPYDATA, 0x0F800020u, ref cds);
        }

        /// <summary>
        /// DateUpText Mouse button down event.
        /// </summary>
        private void DateUpText_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            COPYDATASTRUCT cds = new COPYDATASTRUCT();
            Win.SendMessage(gObj.MainHandle, WM_COPYDATA, 0x0F800020u, ref cds);
        }

        /// <summary>
        /// DateDnText Mouse button down event.
        /// </summary>
        private void DateDnText_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            COPYDATASTRUCT cds = new COPYDATASTRUCT();
            Win.SendMessage(gObj.MainHandle, WM_COPYDATA, 0x0F800020u, ref cds);
        }
    }
}
