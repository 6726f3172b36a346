/*
 * Small window that keeps the activation code passed to its constructor. Its deactivate handler
 * closes this window and opens DeActivate_Win with the same code, and its mouse handler only
 * closes it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FindSources
{
    /// <summary>
    /// Interaction logic for DeActivate.xaml
    /// </summary>
    public partial class DeActivate : Window
    {
        string activationCode;
        public DeActivate(string ActivationCode)
        {
            InitializeComponent();
            activationCode = ActivationCode;
        }

        private void Close(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void DeActive(object sender, RoutedEventArgs e)
        {
            
            DeActivate_Win derr = new DeActivate_Win(activationCode);
            this.Close();
            derr.Show();

        }
    }
}
