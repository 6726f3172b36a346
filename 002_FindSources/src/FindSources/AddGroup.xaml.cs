/*
 * A dialog that takes a group name and passes it to a callback bound to the main window. The
 * public constructor binds SelectMainSourceFromAnyThread, and subclasses pass their own callback
 * through the protected one. A blank name shows a message and leaves the dialog open.
 */
using System;
using System.Windows;

namespace FindSources
{
    /// <summary>
    /// Asks for the name of a new group and hands it to the main window.
    /// </summary>
    public partial class AddGroup : Window
    {
        MainWindow m_mainWindow;
        Action<string> m_handOn;

        public AddGroup(MainWindow mainWindow) : this(mainWindow, mainWindow.SelectMainSourceFromAnyThread)
        {
        }

        protected AddGroup(MainWindow mainWindow, Action<string> handOn)
        {
            InitializeComponent();
            m_mainWindow = mainWindow;
            m_handOn = handOn;
            Owner = m_mainWindow;
        }

        private void Ok(object sender, RoutedEventArgs e)
        {
            // Only null or empty text is refused; a name made only of spaces is still handed on.
            if (!String.IsNullOrEmpty(GroupName.Text))
            {
                m_handOn(GroupName.Text);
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
