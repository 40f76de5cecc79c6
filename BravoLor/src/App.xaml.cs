using System.Globalization;
using System.Windows;

namespace BravoLor
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        // FenvaTor's MediaPlayer starts the player with its size, "<width> <height>"; a width of 60 or
        // less is the probe start, after which the player exits.
        private void App_Startup(object sender, StartupEventArgs e)
        {
            var mainWin = new MainWindow();
            if (e.Args.Length > 1)
            {
                mainWin.Width = double.Parse(e.Args[0], CultureInfo.InvariantCulture);
                mainWin.Height = double.Parse(e.Args[1], CultureInfo.InvariantCulture);
            }
            mainWin.Show();
        }
    }
}
