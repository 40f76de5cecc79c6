/*
 * Builds the main window when the application starts, sets its title and displays it.
 */
using System.Windows;

namespace FenvaTor
{

    public partial class App : Application
    {
        private void App_Startup(object sender, StartupEventArgs e)
        {
            MainWindow win = new MainWindow();
            win.Title = "FenvaTor";

            
            // Show returns immediately instead of blocking as ShowDialog would.
            win.Show();
        }        
    }
}
