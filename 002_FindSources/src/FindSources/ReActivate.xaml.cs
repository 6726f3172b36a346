/*
 * Handles reactivation of the licence through the softworkz.DNA library. The user enters the
 * current and a new password, and the dialog reports a bad or reused password or, on success,
 * updates the main window and shows it. After each action the state is read back with DNA_Param:
 * an EVAL_CODE of 1 means a trial, and a non-empty ACTIVATION_CODE means activated. Closing the
 * dialog while neither holds ends the whole process, and a forgotten password can be requested for
 * the stored activation code.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Security.Cryptography;


namespace FindSources
{
    /// <summary>
    /// ReActivate.xaml Interaction Logic
    /// </summary>
    public partial class ReActivate : Window
    {
        private string Activation_Code;
        private MainWindow m_mainWindow;
        /// <summary>
        /// On success form is closed when it is non-null, otherwise active, so a caller supplies at
        /// least one of the two.
        /// </summary>
        private TForm_AC form;
        private string statusMsg;
        private Activation active;

 

        public ReActivate(string activation_Code, MainWindow mainWindow, TForm_AC Form, Activation Activated)
        {
            InitializeComponent();
            Activation_Code = activation_Code;
            m_mainWindow = mainWindow;
            form = Form;
            active = Activated;
        }

        /// <summary>
        /// This overload takes event arguments, so the this.Close() calls inside reach
        /// Window.Close() and do not recurse.
        /// </summary>
        private void Close(object sender, RoutedEventArgs e)
        {
            
                statusMsg = softworkz.DNA.DNA_Param("ACTIVATION_CODE");
                if (softworkz.DNA.DNA_Param("EVAL_CODE") == "1")
                {
                    this.Close();
                }
                else if (statusMsg != "")
                {
                    this.Close();
                }
                else
                {
                    // With neither a trial nor an activation code, the process ends at once,
                    // without normal shutdown.
                    Process.GetCurrentProcess().Kill();
                }
            

        }

        private void Re_Activate(object sender, RoutedEventArgs e)
        {

            if ( string.IsNullOrEmpty(Current_Password.Text) || string.IsNullOrEmpty(New_Password.Text) )
            {
                Messages msg = new Messages();
                msg.Message.Content = "Current password and new password cannot be blank";
                msg.ShowDialog();
            }
            else
            {
                // The result is compared as an int against SERVER_RETURN members. Any value other
                // than the two password errors is taken as success, and the state is then read
                // back.
                int sr = (int)softworkz.DNA.DNA_Reactivate(HelloWorld.HWorld.ProductKey, Activation_Code, Current_Password.Text, New_Password.Text);

                if (sr == (int)softworkz.DNA.SERVER_RETURN.INVALID_PASSWORD)
                {
                    Messages msg = new Messages();
                    msg.Message.Content = "Invalid Password";
                    msg.ShowDialog();
                }
                else if (sr == (int)softworkz.DNA.SERVER_RETURN.USED_PASSWORD)
                {
                    Messages msg = new Messages();
                    msg.Message.Content = "This password has already been used";
                    msg.ShowDialog();
                }
                else
                {
                    statusMsg = softworkz.DNA.DNA_Param("ACTIVATION_CODE");
                    if (softworkz.DNA.DNA_Param("EVAL_CODE") == "1")
                    {
                        m_mainWindow.header.Visibility = System.Windows.Visibility.Visible;
                        m_mainWindow.act.Visibility = System.Windows.Visibility.Visible;

                        // ParseExact expects MM/dd/yyyy and throws FormatException on any other
                        // shape; the label shows day, full month name and year in the current
                        // culture.
                        DateTime date = DateTime.ParseExact(softworkz.DNA.DNA_Param("EXPIRY_DATE"), "MM/dd/yyyy", null);
                        m_mainWindow.trial.Content = "Free 14 day trial expires on " + date.Day +" "+ date.ToString("MMMM") +" "+ date.Year;
                        this.Close();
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
                    else if (statusMsg != "")
                    {
                        // Activated: the trial header and activate controls are hidden.
                        m_mainWindow.header.Visibility = System.Windows.Visibility.Collapsed;
                        m_mainWindow.act.Visibility = System.Windows.Visibility.Collapsed;

            
                        this.Close();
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
                    else
                    {

                    }
                }
            }
        }

        private void Forgot_Password(object sender, RoutedEventArgs e)
        {
        
                // The message below is shown whatever value this returns.
                int pr = (int)softworkz.DNA.DNA_SendPassword(HelloWorld.HWorld.ProductKey, Activation_Code);
  
          
                    Messages msg = new Messages();
                    msg.Message.Content = "Password sent";
                    msg.ShowDialog();
       
          
           
        }


   
    }
}
