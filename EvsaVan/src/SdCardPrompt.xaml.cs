/*
 * Shows a caution panel whose title and two labels come from the English or Japanese string
 * resources. When its button is clicked, it hides itself and notifies the host window through
 * WM_COPYDATA. ShowDialog must run before any click, because the click handler sends to the window
 * handle that ShowDialog copies from the caller.
 */
using System;
using PrilaVia;
using System.Windows;
using System.Windows.Controls;

//debug用

namespace EvsaVan
{
    /// <summary>
    /// RmSdCardPrompt.xaml の相互作用ロジック
    /// </summary>
    public partial class SdCardPrompt : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Holds the host window handle and language copied in ShowDialog; its dictionary is
        /// created once here and only has its Source replaced on each show.
        /// </summary>
        RMPB_OBJ iObj = new RMPB_OBJ();
        public SdCardPrompt()
        {
            InitializeComponent();

            this.iObj.dict = new ResourceDictionary();
        }

        public void Dispose()
        {
            GC.Collect();
            GC.SuppressFinalize(this);
        }

        public void ShowDialog(RMPB_OBJ i)
        {
            Visibility = System.Windows.Visibility.Visible;
            iObj.MainHandle = i.MainHandle;
            iObj.Language = i.Language;
            // Only the exact string "US" selects English; any other value, null included, loads
            // the Japanese resources.
            if (String.Compare(iObj.Language, "US") == 0)
                iObj.dict.Source = new Uri(@"/EvsaVan;component/StringRes.xaml", UriKind.Relative);
            else
                iObj.dict.Source = new Uri(@"/EvsaVan;component/StringRes.ja.xaml", UriKind.Relative);
            this.Resources.MergedDictionaries.Add(iObj.dict);
            TitleHead.Content = iObj.dict["CautionContent"].ToString();
            Text1.Content = iObj.dict["RmSdText1Content"].ToString();
            Text2.Content = iObj.dict["RmSdText2Content"].ToString();
        }

        private void SdUnPlug_Click(object sender, RoutedEventArgs e)
        {
            Visibility = System.Windows.Visibility.Hidden;
            COPYDATASTRUCT cd = new COPYDATASTRUCT();
            // The code travels in wParam and the zeroed structure carries no
            // payload; SendMessage blocks until the main window has handled it.
            Win.SendMessage(iObj.MainHandle, Win.WM_COPYDATA, 0x0F800008u, ref cd);
        }
    }
}
