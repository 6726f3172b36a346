using System;
using System.Windows;

namespace FindSources
{
    /// <summary>
    /// Asks for a new name for the selected group and hands it to the main window.
    /// </summary>
    public partial class Edit : Window
    {
        MainWindow m_mainWindow;

        public Edit(MainWindow mainWindow)
        {
            InitializeComponent();
            m_mainWindow = mainWindow;
            Owner = m_mainWindow;
        }

        private void Ok(object sender, RoutedEventArgs e)
        {
            if (!String.IsNullOrEmpty(GroupName.Text))
            {
                m_mainWindow.UpdateGroupNameFromAnyThread(GroupName.Text);
                Close();
            }
            else
            {
                Messages messages = new Messages();
                messages.Message.Content = "Group Name Cannot be Blank!";
                messages.ShowDialog();
            }
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
