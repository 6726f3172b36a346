/*
 * Owns one SQLite database file, DB\CommsPro.db under the working directory, and the connection to
 * it. Callers must run createDbFile, createDbConnection and createTables in that order, because
 * each step sets up the path, connection or shared command that the later ones use. Writes go
 * through executeQuery, each in its own transaction. Reads reuse the shared command and refill a
 * list kept in a field, so each read method returns the same collection instance, which its next
 * call clears and refills.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.IO;
using FindSources.Models;
using System.Windows;

namespace FindSources
{
    class DbCreator
    {

        SQLiteConnection dbConnection;
        SQLiteCommand command;
        string sqlCommandSource;
        string sqlCommandPublicSource;
        string sqlCommandGroup;
        string dbFilePath;
        /// <summary>
        /// Taken from the current directory when the object is built, so a later change of
        /// directory does not move the database.
        /// </summary>
        string dbPath = Environment.CurrentDirectory + "\\DB";
        string op = Environment.CurrentDirectory;

        List<Sources> sources = new List<Sources>();
        ObservableCollection<Grp_Src> Grp_sources = new ObservableCollection<Grp_Src>();
        List<Comms_Grp> Grp_Names = new List<Comms_Grp>();
        List<Rec_Grp> Rec_Names = new List<Rec_Grp>();
        List<string> Grpone_max = new List<string>();

        public void createDbFile()
        {

            // Creates the DB folder only when it is absent; CreateDirectory also makes any missing
            // parent folders.
            if (!string.IsNullOrEmpty(dbPath) && !Directory.Exists(dbPath))
                Directory.CreateDirectory(dbPath);

            dbFilePath = dbPath + "\\CommsPro.db";

            // SQLiteConnection.CreateFile runs only when the file is absent, so an existing
            // database keeps its data.
            if (!File.Exists(dbFilePath))
            {
                SQLiteConnection.CreateFile(dbFilePath);

            }
        }

        /// <summary>
        /// Exposes the same collection that checkIfSourceTableContainsData clears and refills, so
        /// its contents change on each reload.
        /// </summary>
        public ObservableCollection<Grp_Src> GrpSources
        {
            get
            {
                return Grp_sources;
            }
        }
        /// <summary>
        /// Requires createDbFile first, since dbFilePath is null until then. Opens the connection
        /// and creates the shared command that all read methods use.
        /// </summary>
        public string createDbConnection()
        {


            string connectionString = string.Format("Data Source={0};", dbFilePath);
            dbConnection = new SQLiteConnection(connectionString);
            dbConnection.Open();
            command = dbConnection.CreateCommand();

            return connectionString;
        }

        /// <summary>
        /// CREATE TABLE IF NOT EXISTS lets this run again on an existing file. Sources rejects a
        /// repeated Host_name, PublicSources a repeated CommsSN, and Comms_Group a repeated
        /// combination of all six group names.
        /// </summary>
        public void createTables()
        {
            //Create Table Source
            sqlCommandSource = "CREATE TABLE IF NOT EXISTS Sources ( ID INTEGER PRIMARY KEY AUTOINCREMENT, Host_name TEXT NOT NULL, ip_address TEXT NOT NULL,  unique (Host_name)); ";

            //Create Table PublicSource
            sqlCommandPublicSource = "CREATE TABLE IF NOT EXISTS PublicSources ( ID INTEGER PRIMARY KEY AUTOINCREMENT, CommsSN TEXT NOT NULL, CommsIP TEXT NOT NULL, CommsEN BOOLEAN  NOT NULL, VideoSN TEXT NOT NULL, VideoIP TEXT NOT NULL, VideoEN BOOLEAN  NOT NULL, GrpID_0 BOOLEAN  NOT NULL, GrpID_1 BOOLEAN  NOT NULL, GrpID_2 BOOLEAN  NOT NULL, GrpID_3 BOOLEAN  NOT NULL, GrpID_4 BOOLEAN  NOT NULL, GrpID_5 BOOLEAN  NOT NULL, CommsRN TEXT NOT NULL, CommsRS TEXT NOT NULL, unique (CommsSN)); ";

            //Create Table Comms Groups
            sqlCommandGroup = "CREATE TABLE IF NOT EXISTS Comms_Group ( ID INTEGER PRIMARY KEY AUTOINCREMENT, GrpID_0 TEXT  NOT NULL, GrpID_1 TEXT  NOT NULL, GrpID_2 TEXT  NOT NULL, GrpID_3 TEXT  NOT NULL, GrpID_4 TEXT  NOT NULL, GrpID_5 TEXT  NOT NULL, unique (GrpID_0, GrpID_1, GrpID_2, GrpID_3, GrpID_4, GrpID_5)); ";

            executeQuery(sqlCommandSource);
            executeQuery(sqlCommandPublicSource);
            executeQuery(sqlCommandGroup);

        }
        /// <summary>
        /// Runs one statement on a fresh command bound to the shared connection and commits it.
        /// </summary>
        public void executeQuery(string sqlCommand)
        {
            using (var dbCommand = new SQLiteCommand(dbConnection))
            {
                // A statement that fails throws to the caller, and the transaction is rolled back
                // instead of committed.
                using (var transaction = dbConnection.BeginTransaction())
                {
                    dbCommand.CommandText = sqlCommand;
                    dbCommand.ExecuteNonQuery();
                    transaction.Commit();
                }
            }
        }

        public ObservableCollection<Grp_Src> checkIfSourceTableContainsData(string tableName)
        {
            Grp_sources.Clear();
            // The table name is placed into the SQL text as it is, not passed as a parameter.
            command.CommandText = "SELECT * FROM " + tableName;


            SQLiteDataReader reader = command.ExecuteReader();

            if (reader.HasRows)
            {
                while (reader.Read())
                {
                    // Reads columns 1 to 12 and skips the ID in column 0; in PublicSources these
                    // are CommsSN through GrpID_5, so CommsRN and CommsRS are not read. Each
                    // column is read as a string.
                    Grp_Src _sources = new Grp_Src(reader.GetString(1), reader.GetString(2), reader.GetString(3), reader.GetString(4), reader.GetString(5), reader.GetString(6), reader.GetString(7), reader.GetString(8), reader.GetString(9), reader.GetString(10), reader.GetString(11), reader.GetString(12));

                    Grp_sources.Add(_sources);


                }
            }
            reader.Close();
            reader.Dispose();



            return Grp_sources;
        }

        public List<Rec_Grp> checkIfReceiveGroup(string GrpID)
        {
            Rec_Names.Clear();
            // GrpID is a column name such as GrpID_0, placed into the SQL as it is.
            // true.ToString() is "True", so a row matches when that column holds the text True.
            command.CommandText = "Select CommsSN from PublicSources where " + GrpID + " = '" + true.ToString() + "'";
            SQLiteDataReader reader = command.ExecuteReader();

            if (reader.HasRows)
            {

                while (reader.Read())
                {
                    Rec_Grp _names = new Rec_Grp(reader.GetString(0));

                    Rec_Names.Add(_names);


                }
            }
            reader.Close();
            reader.Dispose();


            return Rec_Names;
        }
        public string Video_Src(string comms_src)
        {
            string Video = null;
            // This query uses a parameter, so the shared command's parameters are cleared before
            // and after to keep them out of the other methods' queries.
            command.CommandText = "Select VideoSN from PublicSources where CommsSN  = @commsSN";
            command.Parameters.Clear();
            command.Parameters.AddWithValue("@commsSN", comms_src);
            SQLiteDataReader reader = command.ExecuteReader();

            if (reader.HasRows)
            {

                // CommsSN is unique in PublicSources, so at most one row comes back; null is
                // returned when none does.
                while (reader.Read())
                {
                    Video = reader.GetString(0);

                }
            }
            reader.Close();
            reader.Dispose();
            command.Parameters.Clear();

            return Video;
        }

        public List<Sources> checkIfTableContainsData(string tableName)
        {
            sources.Clear();
            command.CommandText = "SELECT * FROM " + tableName;


            SQLiteDataReader reader = command.ExecuteReader();

            if (reader.HasRows)
            {
                while (reader.Read())
                {
                    // When reading Sources, columns 1 and 2 are Host_name and ip_address.
                    Sources _sources = new Sources(reader.GetString(1), reader.GetString(2));

                    sources.Add(_sources);


                }
            }
            reader.Close();
            reader.Dispose();



            return sources;
        }

        public List<Comms_Grp> checkIfTableConatinsName(string tableName)
        {
            Grp_Names.Clear();

            command.CommandText = "SELECT * FROM " + tableName;
            SQLiteDataReader reader = command.ExecuteReader();

            if (reader.HasRows)
            {
                while (reader.Read())
                {
                    // When reading Comms_Group, columns 1 to 6 are the six group names.
                    Comms_Grp _names = new Comms_Grp(reader.GetString(1), reader.GetString(2), reader.GetString(3), reader.GetString(4), reader.GetString(5), reader.GetString(6));

                    Grp_Names.Add(_names);


                }
            }
            reader.Close();
            reader.Dispose();


            return Grp_Names;

        }

        /// <summary>
        /// Executes the same query three times, each in its own transaction, and leaves it in all
        /// three command fields, so those fields no longer hold the CREATE statements. For an
        /// INSERT into Sources, the second run hits unique(Host_name) and throws after the first
        /// row has been committed.
        /// </summary>
        public void fillTable(string query)
        {
            sqlCommandGroup = query;
            executeQuery(sqlCommandGroup);

            sqlCommandSource = query;
            executeQuery(sqlCommandSource);

            sqlCommandPublicSource = query;
            executeQuery(sqlCommandPublicSource);


        }
        /// <summary>
        /// Runs the query once in its own transaction; fillPublic does the same.
        /// </summary>
        public void fillTableSources(string query)
        {

            sqlCommandSource = query;
            executeQuery(sqlCommandSource);


        }
        public void fillPublic(string query)
        {
            sqlCommandPublicSource = query;
            executeQuery(sqlCommandPublicSource);
        }
    }
}
