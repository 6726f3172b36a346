/*
 * Pops up a list of stored source names at a given screen point and hands the clicked name to the
 * main window. The constructor prepares the database, reads the Sources rows and adds each name
 * other than the text 'null' to the list box. Clicking an entry calls GroupNameFromAnyThread with
 * its text and closes the window.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using FindSources.Models;
using System.Data.SQLite;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

namespace FindSources
{
    /// <summary>
    /// PublicSources.xaml Interaction Logic
    /// </summary>
    public partial class PublicSources : Window
    {
        private MainWindow m_mainWindow;

        private Point m_mousePoint;
        private DbCreator db = new DbCreator();
        private List<FindSources.Models.Sources> grps = new List<FindSources.Models.Sources>();
        public List<NDISource> myItemList{get;set;}

        public PublicSources(MainWindow mainWindow, Point mousePoint)
        {
            InitializeComponent();
            m_mainWindow = mainWindow;
            m_mousePoint = mousePoint;
            Owner = m_mainWindow;

            db.createDbFile();
            db.createDbConnection();
            db.createTables();

            grps = db.checkIfTableContainsData("Sources");

            if (grps.Count ==0)
            {
                grps = db.checkIfTableContainsData("Sources");
            }
            else
            {
                foreach (FindSources.Models.Sources gr in grps)
                {
                    if(gr.Name != "null")
                    AddVideoSource(gr.Name);
                }
            }

        }

        public class NDISource
        {
            public string itemText { get; set; }
            public string value { get; set; }
        }

        private void SourcesListBox_Loaded(object sender, RoutedEventArgs e)
        {
            Point point = Mouse.GetPosition(System.Windows.Application.Current.MainWindow);
            // The position comes from the mousePoint the constructor received, applied once the
            // list box has loaded.
            Left = m_mousePoint.X;
            Top = m_mousePoint.Y;
        }

     
        public void AddVideoSource(string ndiSourceName)
        {
       
            // Each call builds a fresh one-item list and adds that list, not the NDISource, as one
            // ListBox item; myItemList ends up holding only the last one.
            myItemList = new List<NDISource>
           {
              new NDISource { itemText = ndiSourceName,value ="" }

           };

                 lst.Items.Add(myItemList);
    
        }

        private void TextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            
                TextBlock tb = sender as TextBlock;
                // The clicked TextBlock's text is the source name, which the main window receives
                // before this window closes.
                m_mainWindow.GroupNameFromAnyThread(tb.Text);
                Close();
            
        }
    }
}
