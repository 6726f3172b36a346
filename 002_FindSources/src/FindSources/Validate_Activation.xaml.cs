/*
 * Finishes an activation. Validate checks that the e-mail and password are given, that they match
 * HWorld's patterns, and that DNA_Validate accepts them for the stored code, and it shows a
 * message at the first step that fails. On success it refreshes the main window's licence banner,
 * closes itself and whichever opener was passed in, and shows the main window.
 */
using System.Text.RegularExpressions;
using System.Windows;

using HelloWorld;

namespace FindSources
{
    /// <summary>
    /// Completes a first activation (query result 8) with the user's e-mail and a password.
    /// </summary>
    public partial class Validate_Activation : Window
    {
        private string Activation_Code;
        private MainWindow m_mainWindow;
        private TForm_AC form;
        private Activation active;

        public Validate_Activation(string activation_Code, MainWindow mainWindow, TForm_AC Form, Activation Activated)
        {
            InitializeComponent();
            Activation_Code = activation_Code;
            m_mainWindow = mainWindow;
            form = Form;
            active = Activated;
        }

        private void Validate(object sender, RoutedEventArgs e)
        {
            // Blank fields are checked before the patterns, so an empty field shows the blank
            // message rather than the invalid one.
            if (string.IsNullOrEmpty(Email.Text) || string.IsNullOrEmpty(Password.Text))
            {
                Messages msg = new Messages();
                msg.Message.Content = "E-mail and password cannot be blank";
                msg.ShowDialog();
            }
            else if (!Regex.IsMatch(Email.Text, HWorld.regex_email_string) || !Regex.IsMatch(Password.Text, HWorld.regex_password_string))
            {
                Messages msg = new Messages();
                msg.Message.Content = "Invalid e-mail or password";
                msg.ShowDialog();
            }
            else if (softworkz.DNA.DNA_Validate(HWorld.ProductKey, Activation_Code, Email.Text, Password.Text) != 0)
            {
                Messages msg = new Messages();
                msg.Message.Content = "Activation refused";
                msg.ShowDialog();
            }
            else
            {
                m_mainWindow.ShowLicence();
                this.Close();
                // Only one of the two forms is open: the start-up dialog or the activation window.
                if (form != null)
                {
                    form.Close();
                }
                else
                {
                    active.Close();
                }
                m_mainWindow.Show();
            }
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
