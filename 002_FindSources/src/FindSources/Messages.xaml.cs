/*
 * A plain dialog whose Message control callers fill before ShowDialog; its ok handler closes it.
 */
using System.Windows;
using System.Windows.Controls;

namespace FindSources
{
    /// <summary>
    /// Messages.xaml Interaction Logic
    /// </summary>
    public partial class Messages : Window
    {
        public Messages()
        {
            InitializeComponent();
        }

        private void ok(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

    }
}
