/*
 * Runs a confirm-then-wait prompt for a format operation. ShowError resets the controls, loads the
 * string table for the language and shows Run and Cancel. Run sends a request to the stored window
 * handle and animates a waiting text on a 500 ms timer. Show031PED or Show031FAL then shows the
 * result and drops the timer, and a later left click hides the prompt.
 */
using System;
using PrilaVia;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Input;
using System.Runtime.CompilerServices;

namespace EvsaVan
{
    public partial class FormatPrompt :UserControl, IDisposable
    {
        /// <summary>
        /// Shared by all methods: holds the target window handle, the language and the string
        /// dictionary, which ShowError must load before any other method reads it.
        /// </summary>
        private SYS_OBJ mObj = new SYS_OBJ();
        /// <summary>
        /// Null means no run is animating; the mouse handler depends on this.
        /// </summary>
        private DispatcherTimer Clock500MS = null;
        /// <summary>
        /// Null until Run is clicked and reset by ShowError, so it tells whether a run has started.
        /// </summary>
        private string MessageTextShow = null;
        int cnt=0;

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Closes only after a finished run: before Run the text is null, and during the
                // run the timer is not null, so stray clicks neither skip the confirmation nor
                // hide the progress.
                if (!string.IsNullOrEmpty(MessageTextShow) && (Clock500MS == null)) {
                    this.Visibility = Visibility.Hidden;
                }
            }
        }

        public FormatPrompt()
        {
            InitializeComponent();
            mObj.dict = new ResourceDictionary();
        }

        //----MyTimerClock-----------
        private void _500msTimer_Tick(object sender, EventArgs e)
        {
            // Cycles the visible length from three short of full up to full, e.g. a 13-character
            // text shows 10, 11, 12, 13 characters; the text needs at least 3 characters.
            if (!string.IsNullOrEmpty(MessageTextShow)) Text2.Content = MessageTextShow.Substring(0, MessageTextShow.Length - 3 + cnt % 4);
            // The modulo stops cnt below int.MaxValue, so cnt + 1 never overflows and cnt % 4
            // never goes negative.
            cnt = (cnt + 1) % int.MaxValue;
        }

        public void Dispose()
        {
            GC.Collect();
            System.GC.SuppressFinalize(this);
        }
        
        public void ShowError(IntPtr hWnd,string strLanguage)
        {
            MessageTextShow = null;
            this.Visibility = Visibility.Visible;
            mObj.MainHandle = hWnd;
            mObj.strLanguage = strLanguage;
            FormatRunBtn.Visibility = Visibility.Visible;
            FormatCancel.Visibility = Visibility.Visible;
            Text1.Visibility = Visibility.Visible;
            // A finished run's texts from Show031PED or Show031FAL go with it.
            Text1.Content = null;
            Text2.Content = null;
            if (string.Compare(strLanguage, "US") == 0)
            {
               mObj.dict.Source = new Uri("/EvsaVan;component/StringRes.xaml", UriKind.Relative);
            }
            else
            {
                mObj.dict.Source = new Uri("/EvsaVan;component/StringRes.ja.xaml", UriKind.Relative);
            }
            this.Resources.MergedDictionaries.Add(mObj.dict);

            TitleHead.Content= mObj.dict["CautionContent"].ToString();
           
        }
        //031PED
        public void Show031PED()
        {
            Text1.Visibility = Visibility.Visible;
            TitleHead.Content = mObj.dict["DoneTitleContent"].ToString();
            Text1.Content = mObj.dict["Format3Text1Content"].ToString();
            Text2.Content = mObj.dict["Format3Text2Content"].ToString();
            if (Clock500MS != null) Clock500MS.Stop();
            Clock500MS = null;
        }

        //031FAL
        public void Show031FAL()
        {
            Text1.Visibility = Visibility.Hidden;
            Text2.Visibility = Visibility.Visible;
            TitleHead.Content = mObj.dict["FailTitle"].ToString();
            Text2.Content = mObj.dict["Format4TextContent"].ToString();
            if (Clock500MS != null) Clock500MS.Stop();
            Clock500MS = null;
        }

        private void FormatCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
        }

        private void FormatRunBtn_Click(object sender, RoutedEventArgs e)
        {
            FormatRunBtn.Visibility = Visibility.Hidden;
            FormatCancel.Visibility = Visibility.Hidden;
            Text1.Visibility = Visibility.Hidden;                        
            Text2.Content = mObj.dict["Format2TextContent"].ToString();
            MessageTextShow = mObj.dict["Format2TextContent"].ToString();
            // Builds the timer only once; the result methods stop it and set it back to null.
            if (Clock500MS == null) {
                Clock500MS = new DispatcherTimer();
                Clock500MS.Interval = TimeSpan.FromMilliseconds(500);
                Clock500MS.Tick += _500msTimer_Tick;
                Clock500MS.Start();
            }

            COPYDATASTRUCT csti;
            csti = new COPYDATASTRUCT();
            // The request is carried by the wParam code alone, with an empty data structure, and
            // this method handles no reply.
            Win.SendMessage(mObj.MainHandle, Win.WM_COPYDATA, 0x0BB00004u, ref csti);
        }
    }
}
