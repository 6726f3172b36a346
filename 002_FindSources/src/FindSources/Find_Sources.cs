/*
 * Watches the network for NDI sources in the MeldeFen-Comms group and writes each one into the
 * PublicSources table of the local SQLite database. GetSourceList must run first. It prepares the
 * database file, connection and tables, resets the in-memory pair lists and starts a Finder whose
 * Sources collection raises SourceChange on every change. SourceChange rereads the stored Sources
 * rows and, for each discovered source, inserts a comms row and links it to any stored video name
 * it contains. HandleListAddition and IsNewSource keep a separate in-memory pairing of MeldeFen
 * video and comms sources by host. srcInsert and Update write single rows on request.
 */
using FindSources.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using NewTek.NDI;
using System.Data.SQLite;
using System.Collections.Specialized;
using TelroVio;

namespace FindSources
{
    /// <summary>
    /// Discovers NDI sources, records them in the PublicSources table and pairs each MeldeFen video
    /// source with the MeldeFen-Comms source on the same host.
    /// </summary>
    class Find_Sources
    {
        /// <summary>
        /// Created by GetSourceList and null until then; DisposeFinder does not clear it.
        /// </summary>
        private Finder _findInstance;

        /// <summary>
        /// Shared database helper; GetSourceList sets up its file, connection and tables before any
        /// SQL runs.
        /// </summary>
        private DbCreator db = new DbCreator();


        public class NDISource
        {
            public string itemText { get; set; }
            public string value { get; set; }
        }

        public List<NDISource> myItemList { get; set; }

        private List<Grp_Src> sources = new List<Grp_Src>();

        /// <summary>
        /// Snapshot of stored Sources rows, reloaded at the start of every SourceChange and matched
        /// against each discovered name.
        /// </summary>
        private List<Sources> Pubsources = new List<Sources>();
        public class NdiVideoSource
        {
            public string sourceName;
        }

        /// <summary>
        /// Joins a MeldeFen video source and a MeldeFen-Comms source from one host.
        /// HandleListAddition creates a pair with one side set and fills the other side later, so
        /// either field may be null but not both.
        /// </summary>
        public class MeldeFenCommPair
        {
            public NdiVideoSource meldeFenSource;
            public NdiVideoSource meldeFenCommsSource;
        }
        /// <summary>
        /// The NDI groups the Finder looks in: the group that the comms senders join.
        /// </summary>
        private static string[] groups = new string[]
        {
            "MeldeFen-Comms"
        };
        /// <summary>
        /// Pairs built by HandleListAddition; each GetSourceList call replaces this with an empty
        /// list.
        /// </summary>
        private List<MeldeFenCommPair> _meldeFenCommPairs;

        private List<NdiVideoSource> mainView_ndiVideoSources;
        public Finder FindInstance
        {
            get { return _findInstance; }
        }
        private ObservableCollection<Grp_Src> grps = new ObservableCollection<Grp_Src>();


        /// <summary>
        /// Call before using the other members: the database must exist before SourceChange fires,
        /// and the lists must be non-null for IsNewSource and HandleListAddition.
        /// </summary>
        public Finder GetSourceList()
        {
            db.createDbFile();
            db.createDbConnection();
            db.createTables();

            _meldeFenCommPairs = new List<MeldeFenCommPair>();
            mainView_ndiVideoSources = new List<NdiVideoSource>();

            _findInstance = new Finder(true, groups, null);
            // The handler runs on every add or remove and rescans the whole Sources collection,
            // not only the changed items.
            _findInstance.Sources.CollectionChanged += SourceChange;

            return _findInstance;
        }
        /// <summary>
        /// True once GetSourceList has created a Finder, and still true after DisposeFinder, which
        /// leaves the field set.
        /// </summary>
        public bool IsAlive()
        {
            if (_findInstance != null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Throws NullReferenceException if GetSourceList has not run.
        /// </summary>
        public void DisposeFinder()
        {
            _findInstance.Dispose();
        }
        /// <summary>
        /// Matches the parameter list of srcInsert.
        /// </summary>
        private delegate void AddVideoSourceDelegate(string srcName, string ipAddress, string name, string computerName);

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal: it's becomes
        /// it''s. A null stays null, and concatenating it yields the empty literal ''.
        /// </summary>
        private static string Quote(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// For each discovered source the handler tries one insert, then visits every stored row.
        /// If the discovered name contains a stored name (both passed through
        /// Helper.trimNdiSourceName), that row's name and IP go into the comms row's video columns;
        /// any other stored row repeats the comms insert. Each statement's failure is swallowed on
        /// its own, so one bad row does not stop the rest.
        /// </summary>
        private void SourceChange(object sender, NotifyCollectionChangedEventArgs e)
        {
            String sqlInsert = "";

            // Read once per event; an empty result means no video columns are filled in this pass.
            Pubsources = db.checkIfTableContainsData("Sources");

            for (int i = 0; i < _findInstance.Sources.Count; i++)
            {
                string compName = _findInstance.Sources[i].ComputerName;
                string ip = _findInstance.Sources[i].IpAddress;
                string name = _findInstance.Sources[i].Name;
                string sourceName = _findInstance.Sources[i].SourceName;
                // Every source is inserted here as a comms-only row with empty video columns; the
                // unique CommsSN refuses it once stored (the refusal is ignored), and a matching
                // stored row below links it.
                try
                {
                    // Booleans concatenate as the text True or False, and the video columns get
                    // the literal text 'null' rather than SQL NULL. CommsRN is built in SQL with
                    // ||, so a source named X is stored with CommsRN X_return.
                    sqlInsert = "INSERT into PublicSources(" +
                        "CommsSN,CommsIP,CommsEN,VideoSN,VideoIP,VideoEN,GrpID_0,GrpID_1,GrpID_2,GrpID_3,GrpID_4,GrpID_5,CommsRN,CommsRS) " +
                                    "values(" + "'" + Quote(name) + "'" + "," +
                                        "'" + Quote(ip) + "'" + "," +
                                        "'" + true + "'" + "," +
                                        "'null'" + "," +
                                        "'null'" + "," +
                                        "'" + false + "'" + "," +
                                        "'" + false + "'" + "," +
                                        "'" + false + "'" + "," +
                                        "'" + false + "'" + "," +
                                        "'" + false + "'" + "," +
                                        "'" + false + "'" + "," +
                                        "'" + false + "'" + "," +
                                        "'" + Quote(name) + "'" + "||" + "'_return'" + "," +
                                        "'" + true + "'" + ")";
                        db.fillTable(sqlInsert);
                }
                catch
                {
                }
                int j = 0;
                while (j < Pubsources.Count)
                {
                    try
                    {
                        // This is containment, not equality, so several stored rows can match;
                        // each later UPDATE overwrites the video columns again, and the last match
                        // wins.
                        if (Helper.trimNdiSourceName(name).Contains(Helper.trimNdiSourceName(Pubsources[j].Name)))
                        {
                            sqlInsert = "Update PublicSources set VideoSN = " +
                                    "'" + Quote(Pubsources[j].Name) + "'" + ", VideoIP = " +
                                    "'" + Quote(Pubsources[j].IpAddress) + "'" + ", VideoEN = 'True' " +
                                    "where CommsSN =  " + "'" + Quote(name) + "'";
                            db.fillTable(sqlInsert);
                        }
                        else
                        {
                            sqlInsert = "INSERT into PublicSources(" +
                            "CommsSN,CommsIP,CommsEN,VideoSN,VideoIP,VideoEN,GrpID_0,GrpID_1,GrpID_2,GrpID_3,GrpID_4,GrpID_5,CommsRN,CommsRS) " +
                                            "values(" + "'" + Quote(name) + "'" + "," +
                                                "'" + Quote(ip) + "'" + "," +
                                                "'" + true + "'" + "," +
                                                "'null'" + "," +
                                                "'null'" + "," +
                                                "'" + false + "'" + "," +
                                                "'" + false + "'" + "," +
                                                "'" + false + "'" + "," +
                                                "'" + false + "'" + "," +
                                                "'" + false + "'" + "," +
                                                "'" + false + "'" + "," +
                                                "'" + false + "'" + "," +
                                                "'" + Quote(name) + "'" + "||" + "'_return'" + "," +
                                                "'" + true + "'" + ")";
                            db.fillTable(sqlInsert);
                        }
                    }
                    catch
                    {
                    }

                    j++;
                }
            }
        }


        /// <summary>
        /// The video-only row of meldeFenSource (its CommsSN holds the text 'null', which srcInsert
        /// writes for such rows) gets the comms name.
        /// </summary>
        public void Update(String meldeFenSource,String meldeFenCommsSource)
        {
            // Neither value can break out of its literal since both are quoted. There is no
            // try/catch here, so anything fillTable throws reaches the caller. If no row has
            // CommsSN 'null' with that VideoSN, nothing changes.
            String sqlInsert = "Update PublicSources set CommsSN = " +
                                    "'" + Quote(meldeFenCommsSource) + "'" +
                                    " where CommsSN = (" +
                                    "'null'" +
                                    ") and VideoSN = '" + Quote(meldeFenSource) + "'";
            db.fillTable(sqlInsert);
            }


        /// <summary>
        /// Writes a comms row for a MeldeFen-Comms name and a video-only row for any other name;
        /// the unused parameters are not stored. Errors are ignored.
        /// </summary>
        public void srcInsert(string srcName, string ipAddress, string name, string computerName)
        {
            string sqlInsert = "";
            try
            {

                // Helper.IsMeldeFenComms decides the row shape. A comms name fills the comms
                // columns and leaves the video columns 'null'; any other name is the reverse, with
                // CommsEN False and VideoEN True.
                if (Helper.IsMeldeFenComms(name))
                {
                    sqlInsert = "INSERT into PublicSources(" +
                        "CommsSN,CommsIP,CommsEN,VideoSN,VideoIP,VideoEN,GrpID_0,GrpID_1,GrpID_2,GrpID_3,GrpID_4,GrpID_5,CommsRN,CommsRS) " +
                        "values(" + "'" + Quote(name) + "'" + "," +
                            "'" + Quote(ipAddress) + "'" + "," +
                            "'" + true + "'" + "," +
                            "'null'" + "," +
                            "'null'" + "," +
                            "'" + false + "'" + "," +
                            "'" + false + "'" + "," +
                            "'" + false + "'" + "," +
                            "'" + false + "'" + "," +
                            "'" + false + "'" + "," +
                            "'" + false + "'" + "," +
                            "'" + false + "'" + "," +
                            "'" + Quote(name) + "'" + "||" + "'_return'" + "," +
                            "'" + true + "'" + ")";
                    
                }
                else
                {
                    sqlInsert = "INSERT into PublicSources(" +
                        "CommsSN,CommsIP,CommsEN,VideoSN,VideoIP,VideoEN,GrpID_0,GrpID_1,GrpID_2,GrpID_3,GrpID_4,GrpID_5,CommsRN,CommsRS) " +
                        "values(" + "'" + "null" + "'" + "," +
                            "'" + "null" + "'" + "," +
                            "'" + false + "'" + "," +
                            "'" + Quote(name) + "'" + "," +
                            "'" + Quote(ipAddress) + "'" + "," +
                            "'" + true + "'" + "," +
                            "'" + false + "'" + "," +
                            "'" + false + "'" + "," +
                            "'" + false + "'" + "," +
                            "'" + false + "'" + "," +
                            "'" + false + "'" + "," +
                            "'" + false + "'" + "," +
                            "'" + Quote(name) + "'" + "||" + "'_return'" + "," +
                            "'" + true + "'" + ")";
                }
                
                // Written through fillPublic, while the other statements in this class use
                // fillTable.
                db.fillPublic(sqlInsert);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Exact, case-sensitive comparison against both sides of every pair and against
        /// mainView_ndiVideoSources; true only when the name is found nowhere.
        /// </summary>
        private bool IsNewSource(string sourceName)
        {
            List<MeldeFenCommPair> pairMatches = _meldeFenCommPairs
                .Cast<MeldeFenCommPair>()
                .Where(pair => (pair.meldeFenSource != null && pair.meldeFenSource.sourceName.Equals(sourceName)) ||
                ( pair.meldeFenCommsSource != null && pair.meldeFenCommsSource.sourceName.Equals(sourceName)) )
                .ToList();

            List<NdiVideoSource> nonMatchedVideoSources = mainView_ndiVideoSources
                .Where(s => s.sourceName.Equals(sourceName))
                .ToList();

            return pairMatches.Count == 0 && nonMatchedVideoSources.Count == 0;
        }



        /// <summary>
        /// Returns the pair the name was placed in. Returns null when the name is neither MeldeFen
        /// kind, or when no stored pair on the same host has the matching side free.
        /// </summary>
        private MeldeFenCommPair HandleListAddition(string ndiSourceName)
        {
            var hostName = Helper.GetHostName(ndiSourceName).ToLower();

            var newSource = new NdiVideoSource
            {
                sourceName = ndiSourceName
            };


            // A loose, case-insensitive substring test on the host: host cam1 also matches a pair
            // whose name contains cam10. It only decides which branch runs; the loop below
            // rechecks with Helper.IsSameHost.
            var pair = _meldeFenCommPairs.Cast<MeldeFenCommPair>().Where(
                    candidate => (candidate.meldeFenSource != null && candidate.meldeFenSource.sourceName.ToLower().Contains(hostName)) || ( candidate.meldeFenCommsSource != null && candidate.meldeFenCommsSource.sourceName.ToLower().Contains(hostName))
                ).FirstOrDefault();


            if (pair != null)
            {
                // Scans every pair, not just the one found above; the first pair on the same host
                // with the matching side empty takes the new source.
                foreach (var storedPair in _meldeFenCommPairs)

                {
                    // When meldeFenSource is null the pair must hold a comms source, so
                    // meldeFenCommsSource can be read here.
                    if (storedPair.meldeFenSource == null && Helper.IsMeldeFen(ndiSourceName) && Helper.IsSameHost(ndiSourceName, storedPair.meldeFenCommsSource.sourceName))
                    {
                        storedPair.meldeFenSource = newSource;
                        pair = storedPair;

                        break;
                    }

                    // A null comms side means the pair was created from a video source, so
                    // meldeFenSource is non-null here.
                    if (storedPair.meldeFenCommsSource== null && Helper.IsMeldeFenComms(ndiSourceName) && Helper.IsSameHost(storedPair.meldeFenSource.sourceName, ndiSourceName))
                    {
                        storedPair.meldeFenCommsSource = newSource;
                        pair = storedPair;

                        
                        break;
                    }

                    // Cleared after each pair that does not take the source, so a scan with no
                    // taker returns null and the name is stored nowhere.
                    pair = null;
                }
            }
            else
            {
                // A name that is neither kind leaves pair null, and nothing is added to the list.
                if (Helper.IsMeldeFenComms(ndiSourceName))
                {
                    // Comms is tested first, so a name that passes both Helper checks starts a
                    // comms pair.
                    pair = new MeldeFenCommPair
                    {
                        meldeFenCommsSource = newSource
                    };
                }
                else
                if (Helper.IsMeldeFen(ndiSourceName))
                {
                    pair = new MeldeFenCommPair
                    {
                        meldeFenSource = newSource
                    };
                }

                if (pair != null)
                    _meldeFenCommPairs.Add(pair);
            }

            return pair;

        }
    }

}
