/*
 * Shows one of three prompt pages picked by bit flags in the caller's State, filling two labels
 * from English or Japanese resources and choosing which buttons appear. The rebooting page
 * animates Txt1 with a 500 ms DispatcherTimer that HideDialog stops. The confirm and reboot
 * buttons send a UTF-16 command string to the host window through WM_COPYDATA, using the handle
 * stored by ShowDialog, so ShowDialog must run before any click.
 */
using System;
using PrilaVia;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.Windows.Threading;

namespace EvsaVan
{
    /// <summary>
    /// SetFALPrompt.xaml の相互作用ロジック
    /// </summary>
    public partial class SetFALPrompt : System.Windows.Controls.UserControl
    {
        protected internal SET_FAL_OBJ sObj = new SET_FAL_OBJ();
        /// <summary>
        /// ShowDialog tests these in the order 1, 4, 2 and the first set bit in that order wins:
        /// State 3 shows the page-1 notice and State 6 the rebooting page.
        /// </summary>
        protected internal enum Status : uint
        {
            RebootSystemPage1 = 1,
            AlreadyOverWrite = 2,
            RebootSystemPage2 = 4
        }
        /// <summary>
        /// Exists only while the rebooting page animates; HideDialog stops and clears it, and
        /// ShowDialog checks for null so a repeated show never starts a second timer.
        /// </summary>
        protected internal DispatcherTimer Clock500MS = null;
        protected internal int cnt = 0;
        protected internal string Txt1MSG = null;


        public SetFALPrompt()
        {
            InitializeComponent();
            sObj.dict = new ResourceDictionary();
        }

        /// <summary>
        /// Trims up to three trailing characters of Txt1MSG and pads with spaces so the label keeps
        /// its length; for a 10-character message the four steps show 7, 8, 9 and then all 10
        /// characters. Txt1MSG needs at least 3 characters, since Length - 3 is the shortest
        /// substring length.
        /// </summary>
        private void _500msTimer_Tick(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(Txt1MSG))
            {
                switch (cnt % 4)
                {
                    case 0:
                        Txt1.Content = Txt1MSG.Substring(0, Txt1MSG.Length - 3 + (cnt % 4)) + "   ";
                        break;
                    case 1:
                        Txt1.Content = Txt1MSG.Substring(0, Txt1MSG.Length - 3 + (cnt % 4)) + "  ";
                        break;
                    case 2:
                        Txt1.Content = Txt1MSG.Substring(0, Txt1MSG.Length - 3 + (cnt % 4)) + " ";
                        break;
                    case 3:
                        Txt1.Content = Txt1MSG.Substring(0, Txt1MSG.Length - 3 + (cnt % 4));
                        break;
                }
            }
            // The modulo keeps cnt below int.MaxValue, so the increment never overflows; cnt is
            // not reset on show, so the animation resumes at its current step.
            cnt = (cnt + 1) % int.MaxValue;
        }

        /// <summary>
        /// Clearing the field lets the next rebooting page create and start a fresh timer.
        /// </summary>
        public void HideDialog()
        {
            if (Clock500MS != null)
            {
                Clock500MS.Stop();
                Clock500MS = null;
            }
            Visibility = System.Windows.Visibility.Hidden;
        }

        public void ShowDialog(SET_FAL_OBJ i)
        {
            Visibility = System.Windows.Visibility.Visible;
            this.sObj.MainHandle = i.MainHandle;
            this.sObj.Language = i.Language;
            if (String.Compare(this.sObj.Language, "US") == 0)
                this.sObj.dict.Source = new Uri(@"/EvsaVan;component/StringRes.xaml", UriKind.Relative);
            else
                this.sObj.dict.Source = new Uri(@"/EvsaVan;component/StringRes.ja.xaml", UriKind.Relative);
            this.Resources.MergedDictionaries.Add(this.sObj.dict);
            if ((i.State & (uint)Status.RebootSystemPage1) == (uint)Status.RebootSystemPage1)
            {
                Txt1.Content = sObj.dict["SetFALTxt01Content"].ToString();
                Txt2.Content = sObj.dict["SetFALTxt02Content"].ToString();
                ConfirmBtn.Visibility = System.Windows.Visibility.Hidden;
                CancelBtn.Visibility = System.Windows.Visibility.Hidden;
                RebootBtn.Visibility = System.Windows.Visibility.Visible;
                // The font check looks for "JP" while the resource choice looks for "US", so a
                // third value such as "EN" gets Japanese text at the 18-point size.
                if (String.Compare(sObj.Language, "JP") == 0)
                {
                    Txt1.FontSize = 16;
                    Txt2.FontSize = 16;
                }
                else
                {
                    Txt1.FontSize = 18;
                    Txt2.FontSize = 18;
                }
            }
            else if ((i.State & (uint)Status.RebootSystemPage2) == (uint)Status.RebootSystemPage2)
            {
                // This branch does not touch ConfirmBtn or CancelBtn, so they keep whatever
                // visibility an earlier call gave them.
                RebootBtn.Visibility = System.Windows.Visibility.Hidden;
                Txt1.Content = sObj.dict["SetFALTxt11Content"].ToString();
                Txt1MSG = sObj.dict["SetFALTxt11Content"].ToString();
                Txt2.Content = sObj.dict["SetFALTxt12Content"].ToString();
                if (String.Compare(sObj.Language, "JP") == 0)
                {
                    Txt1.FontSize = 16;
                    Txt2.FontSize = 16;
                }
                else
                {
                    Txt1.FontSize = 18;
                    Txt2.FontSize = 18;
                }

                if (Clock500MS == null)
                {
                    Clock500MS = new DispatcherTimer();
                    Clock500MS.Interval = TimeSpan.FromMilliseconds(500);
                    Clock500MS.Tick += new EventHandler(_500msTimer_Tick);
                    Clock500MS.Start();
                }
            }
            else if ((i.State & (uint)Status.AlreadyOverWrite) == (uint)Status.AlreadyOverWrite)
            {
                Txt1.Content = sObj.dict["SetFALTxt21Content"].ToString();
                Txt2.Content = sObj.dict["SetFALTxt22Content"].ToString();
                ConfirmBtn.Visibility = System.Windows.Visibility.Visible;
                CancelBtn.Visibility = System.Windows.Visibility.Visible;
                RebootBtn.Visibility = System.Windows.Visibility.Hidden;
                if (String.Compare(sObj.Language, "JP") == 0)
                {
                    Txt1.FontSize = 15;
                    Txt2.FontSize = 15;
                }
                else
                {
                    Txt1.FontSize = 18;
                    Txt2.FontSize = 18;
                }
            }
        }

        public void Dispose()
        {
            GC.Collect();
            GC.SuppressFinalize(this);
        }

        private void ConfirmBtn_Click(object sender, RoutedEventArgs e)
        {
            COPYDATASTRUCT cd = new COPYDATASTRUCT();
            cd.dwData = IntPtr.Zero;
            // "StreeExit" has 9 characters, so cbData is (9 + 1) * 2 = 20 bytes including the
            // UTF-16 terminator.
            cd.lpData = Marshal.StringToCoTaskMemUni("StreeExit");
            cd.cbData = ("StreeExit".Length + 1) * 2;     // size + null-terminated + unicode
            // SendMessage returns only after the main window has handled it,
            // so the buffer can be freed on the next line.
            Win.SendMessage(sObj.MainHandle, Win.WM_COPYDATA, 0x0F800200u, ref cd);
            Marshal.FreeCoTaskMem(cd.lpData);
            Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Only hides the panel: nothing is sent to the host and the animation timer is left as it
        /// is.
        /// </summary>
        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Sends the same wParam as the confirm button, so the host tells the two apart only by the
        /// string; "RebootSTCAM" gives (11 + 1) * 2 = 24 bytes, freed once SendMessage returns.
        /// </summary>
        private void RebootBtn_Click(object sender, RoutedEventArgs e)
        {
            Visibility = System.Windows.Visibility.Hidden;
            COPYDATASTRUCT cd = new COPYDATASTRUCT();
            cd.dwData = IntPtr.Zero;
            cd.lpData = Marshal.StringToCoTaskMemUni("RebootSTCAM");
            cd.cbData = ("RebootSTCAM".Length + 1) * 2;     // size + null-terminated + unicode
            Win.SendMessage(sObj.MainHandle, Win.WM_COPYDATA, 0x0F800200u, ref cd);
            Marshal.FreeCoTaskMem(cd.lpData);
        }
    }
}
