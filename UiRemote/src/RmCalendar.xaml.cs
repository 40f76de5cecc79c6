using System;
using System.Windows;
using System.Windows.Controls;

namespace UiRemote
{
    /// <summary>
    /// Date and time pick, after EvsaVan.RmSdCalendar, answering through cbDataOut (CalendarInfo):
    /// cbCalendarConfirm with "yyMMddHHmm00", or cbCalendarExit.
    /// </summary>
    public partial class RmCalendar : UserControl
    {
        public event EventHandler cbDataOut;

        public RmCalendar()
        {
            InitializeComponent();
            for (int h = 0; h < 24; h++) HourCB.Items.Add(h.ToString("00"));
            for (int m = 0; m < 60; m++) MinuteCB.Items.Add(m.ToString("00"));
            HourCB.SelectedIndex = 0;
            MinuteCB.SelectedIndex = 0;
            DayPick.SelectedDate = DateTime.Today;
        }

        private void ConfirmBtn_Click(object sender, RoutedEventArgs e)
        {
            DateTime d = DayPick.SelectedDate ?? DateTime.Today;
            this.Visibility = Visibility.Hidden;
            PAGE_CMD_INFO info = new PAGE_CMD_INFO();
            info.code = State.cbCalendarConfirm;
            info.data = d.ToString("yyMMdd") + HourCB.SelectedItem + MinuteCB.SelectedItem + "00";
            cbDataOut?.Invoke(null, new RmPageEventArgs { CalendarInfo = info });
        }

        private void ExitBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
            PAGE_CMD_INFO info = new PAGE_CMD_INFO();
            info.code = State.cbCalendarExit;
            info.data = "";
            cbDataOut?.Invoke(null, new RmPageEventArgs { CalendarInfo = info });
        }
    }
}
