using System.Windows;

namespace PLM.IXMEBEX.Utility
{
    /// <summary>
    /// The program's start: the window builds itself in code, so it is created and shown here
    /// rather than named by a StartupUri.
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            MainWindow mainWindow = new MainWindow();
            mainWindow.Show();
        }
    }
}
