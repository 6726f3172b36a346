/*
 * Handles the activation window. The Activate click asks the DNA library to query the typed code
 * against the product key, then opens a validation window or a reactivation window depending on
 * the returned value, passing along the main window and itself. A blank code shows a modal message
 * instead.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using HelloWorld;
using TelroVio;
using TelroVio.Models;


namespace FindSources
{
    /// <summary>
    /// Interaction logic for Activation.xaml
    /// </summary>
    public partial class Activation : Window
    {
        /// <summary>
        /// Main window received at construction and handed on to whichever follow-up window
        /// Activate opens.
        /// </summary>
        MainWindow m_mainWindow;

        public Activation(MainWindow mainWindow)
        {
            InitializeComponent();
            m_mainWindow = mainWindow;

         }

        private void Activate(object sender, RoutedEventArgs e)
        {

            int result = 0;
            // The result picks the next window: 8 opens Validate_Activation and 9 opens
            // ReActivate; any other value opens nothing and shows no message.
            result = softworkz.DNA.DNA_Query(HWorld.ProductKey, ActivationCode.Text);

            if (!String.IsNullOrEmpty(ActivationCode.Text))
            {
                if (result == 8)
                {
                    Validate_Activation valForm = new Validate_Activation(ActivationCode.Text, m_mainWindow, null, this);
                 
                    valForm.Show();
                }
                if (result == 9) // reactivation
                {
                    ReActivate ract = new ReActivate(ActivationCode.Text, m_mainWindow, null, this);
                    ract.Show();
                }

            }
            else
            {
                Messages messages = new Messages();
                messages.Message.Content = "Activation Code Cannot be Blank!";
                messages.ShowDialog();
            }


        }

        private void Close(object sender, RoutedEventArgs e)
        {
            Close();
        }


    }
}
