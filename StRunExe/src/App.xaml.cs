using System.Windows;

namespace StRunExe
{
    /// <summary>
    /// App.xaml 的互動邏輯
    /// </summary>
    public partial class App : Application
    {
        private void App_Startup(object sender, StartupEventArgs e)
        {
            var mainWin = new MainWindow();
            mainWin.Title = "FenvaTor";
            mainWin.Show();
        }

    }
}
