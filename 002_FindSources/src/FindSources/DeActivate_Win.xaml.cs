/*
 * Window that deactivates the product key held by HWorld using the password typed in, or asks for
 * a password to be sent for the stored activation code.
 */
using HelloWorld;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace FindSources
{
    /// <summary>
    /// Interaction logic for DeActivate_Win.xaml
    /// </summary>
    public partial class DeActivate_Win : Window
    {
        string activationCode;
        public DeActivate_Win(string ActivationCode)
        {
            InitializeComponent();
            activationCode = ActivationCode;
        }

        private void DeActive(object sender, RoutedEventArgs e)
        {
            int result = softworkz.DNA.DNA_Deactivate(HWorld.ProductKey, Password.Text);

            // A zero result means deactivation succeeded, and the process is then killed at once
            // without a normal shutdown; any other value is reported as an invalid password.
            if (result == 0)
            {
                Process.GetCurrentProcess().Kill();
            }
            else
            {
                Messages Error = new Messages();
                Error.Message.Content = "Invalid Password!";
                Error.ShowDialog();
            }
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Forgot_Password(object sender, RoutedEventArgs e)
        {
            // The returned code is not checked: the "Password Sent" dialog appears whatever the
            // call returns.
            int result = softworkz.DNA.DNA_SendPassword(HWorld.ProductKey, activationCode);
            Messages send = new Messages();
            send.Message.Content = "Password Sent";
            send.ShowDialog();

        }
    }
}
