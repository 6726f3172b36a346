/*
 * Starts the WPF application by running the base startup logic first and then creating a
 * MainWindow in code and showing it.
 */
using System.Runtime.InteropServices;
using System.Windows;
using System.Xml.Serialization;
using Color = System.Windows.Media.Color;

namespace FindSources
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {

        [DllImport("kernel32.dll")]
        static extern bool AllocConsole();

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            MainWindow window = new MainWindow();
            window.Show();
        }
    }
}
