/*
 * A password prompt that collects a password for a downloaded file and sends it to the window
 * handle that ShowDialog stores, using WM_COPYDATA with one shared code. Typed input is limited to
 * letters, digits, underscore, space and hyphen. Confirm and Enter send the typed password, and
 * Cancel sends "=". Each of them hides the control first and frees the string buffer after
 * SendMessage returns.
 */
using System;
using PrilaVia;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Runtime.InteropServices;

namespace EvsaVan
{
    /// <summary>
    /// RmDnFilePwd.xaml の相互作用ロジック
    /// </summary>
    public partial class RmDnFilePwd : UserControl
    {
        private const uint WM_COPYDATA = 0x004A;

        private RMPB_OBJ gObj = new RMPB_OBJ();

        public RmDnFilePwd()
        {
            this.InitializeComponent();
            gObj.dict = new ResourceDictionary();
        }

        /// <summary>
        /// Modal display processing.
        /// </summary>
        public void ShowDialog(RMPB_OBJ i)
        {
            // The control becomes visible before its title and the input box are set up.
            this.Visibility = Visibility.Visible;

            gObj.MainHandle = i.MainHandle;
            gObj.Language = i.Language;
            if (String.Compare(gObj.Language, "US") == 0)
                gObj.dict.Source = new Uri(@"/EvsaVan;component/StringRes.xaml", UriKind.Relative);
            else
                gObj.dict.Source = new Uri(@"/EvsaVan;component/StringRes.ja.xaml", UriKind.Relative);
            this.Resources.MergedDictionaries.Add(gObj.dict);

            // Reads the title after Source is set, so the text matches the chosen language.
            TitleHead.Content = gObj.dict["RmPwdDnFileContent"].ToString();
            // Clears any password left from an earlier prompt before focusing the box.
            RmDnFilePwdBox.Password = "";
            RmDnFilePwdBox.Focus();
        }

        /// <summary>
        /// RmDnFilePwdBox input event.
        /// </summary>
        private void RmPasswordValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            // The pattern matches any character outside letters, digits, underscore, space and
            // hyphen; setting Handled to true blocks that typed text.
            var regex = new System.Text.RegularExpressions.Regex(@"[^a-zA-Z0-9_\ \-]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        /// <summary>
        /// RmDnFilePwdConfirmBtn Click event.
        /// </summary>
        private void RmDnFilePwdConfirmBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;

            COPYDATASTRUCT cds = new COPYDATASTRUCT();

            byte[] tmpBytes = System.Text.Encoding.Unicode.GetBytes(RmDnFilePwdBox.Password);

            cds.dwData = IntPtr.Zero;
            cds.lpData = Marshal.StringToCoTaskMemUni(System.Text.Encoding.Unicode.GetString(tmpBytes));
            // Size is the bytes of the UTF-16 password plus the two-byte terminator;
            // an empty password gives 2.
            cds.cbData = tmpBytes.Length + 2;

            Win.SendMessage(gObj.MainHandle, WM_COPYDATA, 0x0F800100u, ref cds);

            Marshal.FreeCoTaskMem(cds.lpData);
        }

        /// <summary>
        /// RmDnFilePwdCancelBtn Click event.
        /// </summary>
        private void RmDnFilePwdCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;

            COPYDATASTRUCT cds = new COPYDATASTRUCT();

            // "=" marks a cancel; the input filter blocks typing "=", so a typed password cannot
            // equal it.
            byte[] tmpBytes = System.Text.Encoding.Unicode.GetBytes("=");

            cds.dwData = IntPtr.Zero;
            cds.lpData = Marshal.StringToCoTaskMemUni(System.Text.Encoding.Unicode.GetString(tmpBytes));
            cds.cbData = tmpBytes.Length + 2;

            Win.SendMessage(gObj.MainHandle, WM_COPYDATA, 0x0F800100u, ref cds);

            Marshal.FreeCoTaskMem(cds.lpData);
        }

        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            // Releasing Return anywhere in the control does the same as the confirm button.
            if (e.Key == Key.Return)
            {
                this.Visibility = Visibility.Hidden;

                COPYDATASTRUCT cds = new COPYDATASTRUCT();

                byte[] tmpBytes = System.Text.Encoding.Unicode.GetBytes(RmDnFilePwdBox.Password);

                cds.dwData = IntPtr.Zero;
                cds.lpData = Marshal.StringToCoTaskMemUni(System.Text.Encoding.Unicode.GetString(tmpBytes));
                cds.cbData = tmpBytes.Length + 2;

                Win.SendMessage(gObj.MainHandle, WM_COPYDATA, 0x0F800100u, ref cds);

                Marshal.FreeCoTaskMem(cds.lpData);
            }
        }
    }
}
