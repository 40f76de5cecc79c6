using System.Windows;
using PrilaVia;

namespace FenvaTor2
{

    public partial class App : Application
    {
        /// <summary>
        /// Runs on Startup from App.xaml. The mutex "FenvaTor2" is the one StRunExe looks for; its
        /// handle stays open for the life of the process, so a second start finds it and leaves.
        /// </summary>
        private void App_Startup(object sender, StartupEventArgs e)
        {
            if (Win.IsMutexDataExist("FenvaTor2"))
            {
                Shutdown();
                return;
            }

            MainWindow win = new MainWindow();
            win.Show();
        }
    }
}
