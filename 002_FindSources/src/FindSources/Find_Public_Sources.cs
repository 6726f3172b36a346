/*
 * Watches NDI sources in the "Public" group and mirrors them into the local SQLite database.
 * GetPublicSourceList prepares the database file, the connection and the tables, then starts a
 * Finder and subscribes to its Sources collection. On every change, SourceChange reloads the
 * PublicSources rows and inserts each visible source into Sources. It also fills the video fields
 * of any PublicSources row whose trimmed CommsSN is contained in a source's trimmed NDI name.
 */
using TelroVio;
using FindSources.Models;
using NewTek;
using NewTek.NDI;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data.SQLite;
using System.Linq;
using System.Windows;

namespace FindSources
{
    class Find_Public_Sources
    {
        DbCreator db = new DbCreator();
        ObservableCollection<Grp_Src> grps = new ObservableCollection<Grp_Src>();
        Finder _findInstance;
        public Finder FindInstance
        {
            get { return _findInstance; }
        }
        static string[] groups = { "Public" };
        public Finder GetPublicSourceList()
        {
            db.createDbFile();
            db.createDbConnection();
            db.createTables();

            // The database is set up before the finder starts because the change handler writes to
            // it on every change.
            _findInstance = new Finder(true, groups, null);

            _findInstance.Sources.CollectionChanged += SourceChange;

            return _findInstance;
        }

        /// <summary>
        /// True once GetPublicSourceList has run. DisposeFinder does not clear the field, so this
        /// stays true after disposal.
        /// </summary>
        public bool IsAlive() { return _findInstance != null; }


        public void DisposeFinder()
        {
            // GetPublicSourceList must have run first; until then _findInstance is null.
            _findInstance.Dispose();
        }

        private static string SqlText(string value)
        {
            // Doubles single quotes so a value containing ' stays inside its quoted SQL literal:
            // src'1 becomes src''1.
            return value == null ? null : value.Replace("'", "''");
        }

        private void SourceChange(object sender, NotifyCollectionChangedEventArgs e)
        {


            grps = db.checkIfSourceTableContainsData("PublicSources");

            string Insert;
            // Every source in the list is processed on each change, not only the added ones, so
            // sources already stored are inserted again.
            for (int i = 0; i < _findInstance.Sources.Count; i++)
            {
                string COMPUTER_NAME = _findInstance.Sources[i].ComputerName;   // This the computer name
                string IP_ADDRESS = _findInstance.Sources[i].IpAddress; // the IP address of the NDI source
                string NDI_NAME = _findInstance.Sources[i].Name;   //This the name assosiated to the NDI source name (COMPUTER_NAME(SOURCE_NAME));.
                string SOURCE_NAME = _findInstance.Sources[i].SourceName;    // This is the specific source name, can be null.
                try
                {
                    // Sources has unique(Host_name), so inserting a known source throws; the empty
                    // catch absorbs that and any other database error.
                    Insert = "INSERT into Sources(Host_name,ip_address) values('" + SqlText(NDI_NAME) + "','" + SqlText(IP_ADDRESS) + "')";
                    db.fillTable(Insert);
                }
                catch
                {

                }

                if (grps.Count != 0)
                {
                    for (int j = 0; j < grps.Count; j++)
                    {
                        try
                        {
                            // A match needs only the trimmed CommsSN to be a substring of the
                            // trimmed NDI name, so one source can update several rows.
                            if (Helper.trimNdiSourceName(NDI_NAME).Contains(Helper.trimNdiSourceName(grps[j].CommsSN)))
                            {
                                Insert = "Update PublicSources set VideoSN = '" + SqlText(NDI_NAME) + "' , VideoIP = '" + SqlText(IP_ADDRESS) + "' , VideoEN = 'True' where CommsSN =   '" + SqlText(grps[j].CommsSN) + "'";
                                db.fillTable(Insert);
                            }

                        }
                        catch
                        {

                        }
                    }
                }

            }

        }

        private delegate void AddVideoSourceDelegate(string srcName, string ipAddress, string name, string computerName);


    }

}
