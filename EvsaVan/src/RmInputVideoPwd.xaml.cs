/*
 * Collects a numeric video password and passes it to the main window as a UTF-16 string inside a
 * WM_COPYDATA message. ShowDialog stores the window handle and language, loads the matching string
 * dictionary for the title, and clears and focuses the password box. Confirm and Enter send the
 * typed password with parameter 0x0BB01000; Cancel sends the string "0" with the same parameter.
 * Each send hides the control first and frees the unmanaged copy after SendMessage returns.
 */
using System;
using PrilaVia;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text;

namespace EvsaVan
{
    /// <summary>
    /// RmInputVideoPwd.xaml の相互作用ロジック
    /// </summary>
    public partial class RmInputVideoPwd : UserControl
    {
        RMPB_OBJ gObj = new RMPB_OBJ();
        
        public RmInputVideoPwd()
        {
            InitializeComponent();
            gObj.dict = new ResourceDictionary();
        }

        /// <summary>
        /// Forces a full garbage collection and suppresses finalization for this control; nothing
        /// else is released.
        /// </summary>
        public void Dispose()
        {
            GC.Collect();
            GC.SuppressFinalize(this);
        }

        public void ShowDialog(RMPB_OBJ i)
        {
            this.Visibility = Visibility.Visible;
            gObj.MainHandle = i.MainHandle;
            gObj.Language = i.Language;

            if (string.Compare(gObj.Language, "US") == 0)
                gObj.dict.Source = new Uri("/EvsaVan;component/StringRes.xaml", UriKind.Relative);
            else
                gObj.dict.Source = new Uri("/EvsaVan;component/StringRes.ja.xaml", UriKind.Relative);

            this.Resources.MergedDictionaries.Add(gObj.dict);

            TitleHead.Content = gObj.dict["RmInputVideoPwdTitleContent"].ToString();

            // Cleared on every show so an earlier entry is not sent again.
            RmVideoPassBox.Password = "";
            RmVideoPassBox.Focus();
        }

        private void RmPasswordValidationTextBox(object sender, System.Windows.Input.TextCompositionEventArgs e)
	    {
	        // Marks the input event handled whenever the typed text contains any character other
	        // than 0 to 9, so that text is rejected and only digits reach the box.
	        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9]");
            e.Handled = regex.IsMatch(e.Text);
	    }

        private void RmVideoPwdCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
            COPYDATASTRUCT pMsg = new COPYDATASTRUCT();
            // The string is copied into CoTaskMem with a terminating null, so cbData is the UTF-16
            // byte count plus 2. For "0" that is 2 + 2 = 4 bytes.
            byte[] bData = Encoding.Unicode.GetBytes("0");
            pMsg.dwData = IntPtr.Zero;
            pMsg.lpData = System.Runtime.InteropServices.Marshal.StringToCoTaskMemUni(Encoding.Unicode.GetString(bData));
            pMsg.cbData = bData.Length + 2;

            Win.SendMessage(gObj.MainHandle, Win.WM_COPYDATA, 0x0BB01000u, ref pMsg);
            System.Runtime.InteropServices.Marshal.FreeCoTaskMem(pMsg.lpData);
        }

        private void RmVideoPwdConfirmBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
            COPYDATASTRUCT pMsg = new COPYDATASTRUCT();
            // Same packing as Cancel but with the typed password; an empty password gives cbData
            // 2, just the terminator.
            byte[] bData = Encoding.Unicode.GetBytes(RmVideoPassBox.Password);
            pMsg.dwData = IntPtr.Zero;
            pMsg.lpData = System.Runtime.InteropServices.Marshal.StringToCoTaskMemUni(Encoding.Unicode.GetString(bData));
            pMsg.cbData = bData.Length + 2;

            Win.SendMessage(gObj.MainHandle, Win.WM_COPYDATA, 0x0BB01000u, ref pMsg);
            System.Runtime.InteropServices.Marshal.FreeCoTaskMem(pMsg.lpData);
        }

        private void UserControl_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter anywhere in the control sends the password exactly as Confirm does; other keys
            // are ignored.
            if (e.Key == Key.Return)
            {
                this.Visibility = Visibility.Hidden;
                COPYDATASTRUCT pMsg = new COPYDATASTRUCT();
                byte[] bData = Encoding.Unicode.GetBytes(RmVideoPassBox.Password);
                pMsg.dwData = System.IntPtr.Zero;
                pMsg.lpData = System.Runtime.InteropServices.Marshal.StringToCoTaskMemUni(Encoding.Unicode.GetString(bData));
                pMsg.cbData = bData.Length + 2;

                Win.SendMessage(gObj.MainHandle, Win.WM_COPYDATA, 0x0BB01000u, ref pMsg);
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(pMsg.lpData);
            }
        }
    };
}
