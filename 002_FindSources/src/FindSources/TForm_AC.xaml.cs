using System;
using System.Windows;

using HelloWorld;

namespace FindSources
{
    /// <summary>
    /// The activation-code dialog shown at start while the product is neither activated nor on
    /// trial. ResponseText holds the code last entered; Validate_Activation and ReActivate close it
    /// once they have activated the product.
    /// </summary>
    public partial class TForm_AC : Window
    {
        MainWindow m_mainWindow;

        public object ResponseText { get; private set; }

        public TForm_AC(MainWindow mainWindow)
        {
            InitializeComponent();
            m_mainWindow = mainWindow;
        }

        private void Activate(object sender, RoutedEventArgs e)
        {
            if (!String.IsNullOrEmpty(ActivationCode.Text))
            {
                ResponseText = ActivationCode.Text;
                int result = softworkz.DNA.DNA_Query(HWorld.ProductKey, ActivationCode.Text);
                // Result 8 opens the validation window and 9 the reactivation window.
                if (result == 8)
                {
                    Validate_Activation valForm = new Validate_Activation(ActivationCode.Text, m_mainWindow, this, null);
                    valForm.Show();
                }
                if (result == 9)
                {
                    ReActivate ract = new ReActivate(ActivationCode.Text, m_mainWindow, this, null);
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
