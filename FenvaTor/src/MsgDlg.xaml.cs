/*
 * Implements a WPF message dialog whose parts sit on a Canvas, sized and placed as fixed fractions
 * of the window's width and height. The constructor picks an English or Japanese string resource
 * file from the LanguageDict setting and sets the window size. The layout methods read that
 * current Width and Height, so the size must be set before they run. MessageShow copies a native
 * structure from a pointer and splits its text into a title and a message. Each button click
 * copies its own reply name into unmanaged memory and sends it to the main window's handle under
 * the registered message ID.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace FenvaTor
{
	/// <summary>
	/// MsgDlg.xaml の相互作用ロジック
	/// </summary>
	public partial class MsgDlg : Window
	{
        /// <summary>
        /// Registering the same message name in the main window yields the same ID, and the main
        /// window uses it to recognise the dialog's button replies.
        /// </summary>
        static uint MSG_DATA = NativeMethods.RegisterWindowMessage("MsgCB Data");

        /// <summary>
        /// Lays out a downloader dialog. The title depends on the language, and the Cancel button
        /// and third message row start hidden. For a 530 by 600 dialog, the title top is 600 * 6 /
        /// 60 = 60 and the bar top is 600 * 15 / 60 = 150.
        /// </summary>
        void UiFileDnLoad(uint type)
        {
			// The English title is used only when the setting equals "US" exactly. Any other
			// value, including null, compares as non-zero and selects the Japanese title.
			if (string.Compare(Properties.Settings.Default.LanguageDict, "US") == 0)
                MsgTitle.Content = "File Downloader";
			else
                MsgTitle.Content = "ファイルﾀﾞｳﾝローダー";
            MsgTitle.Width = 240.0;
            // Centres the fixed 240-wide title, so a 530-wide dialog gives a left of 265 - 120 =
            // 145.
            Canvas.SetLeft(MsgTitle, this.Width / 2 - MsgTitle.Width / 2);

            // Both ends are shifted left by 40/106 of the width, so a 530-wide dialog gives X1 =
            // 20 and X2 = 310.
            BarLine.X1 = 44.0 * this.Width / 106.0 - 40.0 * this.Width / 106.0;
            BarLine.X2 = 102.0 * this.Width / 106.0 - 40.0 * this.Width / 106.0;

            Canvas.SetTop(MsgTitle, this.Height * 6.0 / 60.0);
            Canvas.SetTop(BarLine, this.Height * (50.0 - 35.0) / 60.0);

            // The first message row is 11/60 of the height and starts at 18/60. With a height of
            // 600 that is 110 high at top 180, so the second row starts at 290.
            Msg1Text.Height = this.Height * (41.0 - 30.0) / 60.0;
            Canvas.SetTop(Msg1Text, this.Height * (48.0 - 30.0) / 60.0);
            Msg2Text.Height = this.Height * 11.0 / 60.0;
            // Cancel is 35/106 of the width and 7/60 of the height. For 530 by 600 that is 175 by
            // 70, centred at left 177.5.
            CancelBtn.Width = 35.0 * this.Width / 106.0;
            CancelBtn.Height = 7.0 * this.Height / 60.0;
            CancelBtn.Visibility = Visibility.Hidden;
            Canvas.SetBottom(CancelBtn, this.Height * 6.0 / 60.0);
            Canvas.SetLeft(CancelBtn, this.Width / 2 - CancelBtn.Width / 2);

            // Both message rows span the full width, so their computed left is 0. Msg3Text keeps
            // whatever width it already has when centred.
            Msg1Text.Width = this.Width;
            Msg2Text.Width = this.Width;
            Canvas.SetLeft(Msg1Text, this.Width / 2 - Msg1Text.Width / 2);
            Canvas.SetLeft(Msg2Text, this.Width / 2 - Msg2Text.Width / 2);
            Canvas.SetLeft(Msg3Text, this.Width / 2 - Msg3Text.Width / 2);
            // Message rows are stacked: each one starts where the one above it ends. The heights
            // must be set before these tops are computed.
            Canvas.SetTop(Msg2Text, (Canvas.GetTop(Msg1Text) + Msg1Text.Height));
            Canvas.SetTop(Msg3Text, (Canvas.GetTop(Msg2Text) + Msg2Text.Height));
            Msg1Text.HorizontalContentAlignment = HorizontalAlignment.Center;
            Msg2Text.HorizontalContentAlignment = HorizontalAlignment.Center;
            Msg3Text.HorizontalContentAlignment = HorizontalAlignment.Center;
            Msg3Text.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Hides the Yes, No and second message parts. The title top divides by 85 but the bar top
        /// divides by 60, so at height 850 the title sits at 60 and the bar at 212.5.
        /// </summary>
        void UiSysVPss(uint type)
        {
            NoBtn.Visibility = Visibility.Hidden;
            YesBtn.Visibility = Visibility.Hidden;
            Msg2Text.Visibility = Visibility.Hidden;

            MsgTitle.Width = 240.0;
            Canvas.SetLeft(MsgTitle, this.Width / 2 - MsgTitle.Width / 2);
            Canvas.SetTop(MsgTitle, this.Height * (50.0 - 44.0) / 85.0);

            BarLine.X1 = 44.0 * this.Width / 106.0 - 40.0 * this.Width / 106.0;
            BarLine.X2 = 102.0 * this.Width / 106.0 - 40.0 * this.Width / 106.0;
            Canvas.SetTop(BarLine, this.Height * (50.0 - 35.0) / 60.0);
        }
        /// <summary>
        /// Like UiSysVPss, but it also hides Retry and enlarges the first message row into a
        /// centred 18-point block.
        /// </summary>
        void UiCofWiFi(uint type)
        {
            NoBtn.Visibility = Visibility.Hidden;
            YesBtn.Visibility = Visibility.Hidden;
            Msg2Text.Visibility = Visibility.Hidden;
            RetryBtn.Visibility = Visibility.Hidden;

            MsgTitle.Width = 240.0;
            Canvas.SetLeft(MsgTitle, this.Width / 2 - MsgTitle.Width / 2);
            // (50 - 44) is integer arithmetic giving 6 before it is multiplied by the double
            // height, so the result matches the other layouts.
            Canvas.SetTop(MsgTitle, this.Height * (50 - 44) / 85.0);

            BarLine.X1 = 44.0 * this.Width / 106.0 - 40.0 * this.Width / 106.0;
            BarLine.X2 = 102.0 * this.Width / 106.0 - 40.0 * this.Width / 106.0;
            Canvas.SetTop(BarLine, this.Height * (50.0 - 35.0) / 60.0);

            // The row is 38/85 of the height at top 30/85, so it ends at 68/85. At height 850 it
            // is 380 high starting at 300.
            Msg1Text.Height = this.Height * 38.0 / 85.0;
            Msg1Text.Width = this.Width;
            Canvas.SetTop(Msg1Text, this.Height * (50.0 - 20.0) / 85.0);
            Canvas.SetLeft(Msg1Text, this.Width / 2 - Msg1Text.Width / 2);
            Msg1Text.VerticalContentAlignment = VerticalAlignment.Center;
            Msg1Text.HorizontalContentAlignment = HorizontalAlignment.Center;
            Msg1Text.HorizontalAlignment = HorizontalAlignment.Center;
            Msg1Text.FontSize = 18.0;
        }
        public MsgDlg(int width, int height, uint type)
        {
            this.InitializeComponent();

            // The language dictionary is merged into this window's own resources after
            // InitializeComponent, with a path relative to the application.
            ResourceDictionary resource = new ResourceDictionary();
			if (string.Compare(Properties.Settings.Default.LanguageDict, "US") == 0)
                resource.Source = new Uri("..\\Resources\\StringResources.xaml", UriKind.Relative);
            else
                resource.Source = new Uri("..\\Resources\\StringResources.ja.xaml", UriKind.Relative);
            // Merge resource
            base.Resources.MergedDictionaries.Add(resource);
            this.Width = width;
            this.Height = height;
            // Setting Topmost on and straight off brings the window to the front without keeping
            // it above other windows.
            this.Topmost = true;
            this.Topmost = false;
        }

        /// <summary>
        /// Changes only the size and raises the window. Positions already set by a layout method
        /// keep their old values until a layout method runs again.
        /// </summary>
        public void UiReload(int width, int height, uint type)
        {
            this.Width = width;
            this.Height = height;
            this.Topmost = true;
            this.Topmost = false;
        }

        public void MessageShow(IntPtr ptr)
        {
            // ptr must point to memory laid out as MSGDATASTRUCT. PtrToStructure builds a managed
            // copy from it.
            NativeMethods.MSGDATASTRUCT msg = (NativeMethods.MSGDATASTRUCT)(Marshal.PtrToStructure(ptr, typeof(NativeMethods.MSGDATASTRUCT)));
            string[] dispDict = new string[] { ";" };
            // The data is expected as "title;message". Empty parts are removed, so fewer than two
            // non-empty parts make the index [1] throw.
            string[] dispMsg = msg.Data.Split(dispDict, StringSplitOptions.RemoveEmptyEntries);
            MsgTitle.Content = dispMsg[0];

            // Only the first message row gets the Calibri font. Parts after the second are
            // ignored, so "Error;Disk full;x" shows "Error" and "Disk full" and drops "x".
            Msg1Text.FontFamily = new FontFamily("Calibri");
            Msg1Text.Content = dispMsg[1];
        }

        /// <summary>
        /// Sends the reply "CancelBtn". DataLen holds the character count of the reply text.
        /// </summary>
        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            NativeMethods.MSGDATASTRUCT msg = new NativeMethods.MSGDATASTRUCT();
            msg.Data = "CancelBtn";
            msg.DataLen = msg.Data.Length;

            //Native structure must be convert to unmanage structure
            short datasize = (short)Marshal.SizeOf(msg);
            System.IntPtr CopyDataStructPtr = Marshal.AllocHGlobal(datasize);
            Marshal.StructureToPtr(msg, CopyDataStructPtr, false);
            // SendMessage blocks until the main window handles the message. The main window must
            // read the structure before this returns.
            NativeMethods.SendMessage(MainWindow.wndHelper.Handle, MSG_DATA, CopyDataStructPtr, System.IntPtr.Zero);
        }

        /// <summary>
        /// Sends the reply "YesBtn" by the same marshal-and-send steps as Cancel.
        /// </summary>
        private void YesBtn_Click(object sender, RoutedEventArgs e)
        {
            NativeMethods.MSGDATASTRUCT msg = new NativeMethods.MSGDATASTRUCT();
            msg.Data = "YesBtn";
            msg.DataLen = msg.Data.Length;

            //Native structure must be convert to unmanage structure
            short datasize = (short)Marshal.SizeOf(msg);
            System.IntPtr CopyDataStructPtr = Marshal.AllocHGlobal(datasize);
            Marshal.StructureToPtr(msg, CopyDataStructPtr, false);
            NativeMethods.SendMessage(MainWindow.wndHelper.Handle, MSG_DATA, CopyDataStructPtr, System.IntPtr.Zero);
        }

        /// <summary>
        /// Sends the reply "NoBtn" by the same steps.
        /// </summary>
        private void NoBtn_Click(object sender, RoutedEventArgs e)
        {
            NativeMethods.MSGDATASTRUCT msg = new NativeMethods.MSGDATASTRUCT();
            msg.Data = "NoBtn";
            msg.DataLen = msg.Data.Length;

            //Native structure must be convert to unmanage structure
            short datasize = (short)Marshal.SizeOf(msg);
            System.IntPtr CopyDataStructPtr = Marshal.AllocHGlobal(datasize);
            Marshal.StructureToPtr(msg, CopyDataStructPtr, false);
            NativeMethods.SendMessage(MainWindow.wndHelper.Handle, MSG_DATA, CopyDataStructPtr, System.IntPtr.Zero);
        }

        /// <summary>
        /// Sends the reply "RetryBtn" by the same steps.
        /// </summary>
        private void RetryBtn_Click(object sender, RoutedEventArgs e)
        {
            NativeMethods.MSGDATASTRUCT msg = new NativeMethods.MSGDATASTRUCT();
            msg.Data = "RetryBtn";
            msg.DataLen = msg.Data.Length;

            //Native structure must be convert to unmanage structure
            short datasize = (short)Marshal.SizeOf(msg);
            System.IntPtr CopyDataStructPtr = Marshal.AllocHGlobal(datasize);
            Marshal.StructureToPtr(msg, CopyDataStructPtr, false);
            NativeMethods.SendMessage(MainWindow.wndHelper.Handle, MSG_DATA, CopyDataStructPtr, System.IntPtr.Zero);
        }

        /// <summary>
        /// The reply text here is "OkayBtn", not the handler's name "OkBtn", so the main window
        /// must compare against "OkayBtn" to recognise it.
        /// </summary>
        private void OkBtn_Click(object sender, RoutedEventArgs e)
        {
            NativeMethods.MSGDATASTRUCT msg = new NativeMethods.MSGDATASTRUCT();
            msg.Data = "OkayBtn";
            msg.DataLen = msg.Data.Length;

            //Native structure must be convert to unmanage structure
            short datasize = (short)Marshal.SizeOf(msg);
            System.IntPtr CopyDataStructPtr = Marshal.AllocHGlobal(datasize);
            Marshal.StructureToPtr(msg, CopyDataStructPtr, false);
            NativeMethods.SendMessage(MainWindow.wndHelper.Handle, MSG_DATA, CopyDataStructPtr, System.IntPtr.Zero);
        }
    }
}
