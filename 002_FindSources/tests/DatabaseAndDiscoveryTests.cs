/*
 * Exercises the database, the two source finders and a comms line together. Each test runs in a
 * fresh working directory made by Folder.Enter, with the tables already created. AddSource writes
 * PublicSources rows directly, discovery reads the source list named by NDI_SOURCES, and the comms
 * test writes per-source .ndi sample files and reads back comms_return.ndi. Background work is
 * awaited by polling with WaitFor.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading;
using FindSources;
using WindowsMicAudio;
using Xunit;

namespace TelroVio.Tests
{
    /// <summary>
    /// The database, discovery and comms lines as the main window joins them at start.
    /// </summary>
    public class DatabaseAndDiscoveryTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the folder and the tables are new every
        /// time.
        /// </summary>
        readonly DbCreator db;

        public DatabaseAndDiscoveryTests()
        {
            Folder.Enter();
            db = new DbCreator();
            db.createDbFile();
            db.createDbConnection();
            db.createTables();
        }

        static void AddSource(string commsSN, string videoSN, string flagColumn, string flag)
        {
            using (var connection = new SQLiteConnection("Data Source=" + Environment.CurrentDirectory + "\\DB\\CommsPro.db;"))
            {
                connection.Open();
                // Every row starts with all six slot flags 'False', both ends enabled, and a
                // return name made of the comms name plus '_return'; the UPDATE then sets one flag
                // column.
                var command = new SQLiteCommand("INSERT INTO PublicSources(CommsSN, CommsIP, CommsEN, VideoSN, VideoIP, VideoEN, GrpID_0, GrpID_1, GrpID_2, GrpID_3, GrpID_4, GrpID_5, CommsRN, CommsRS) " +
                    "VALUES (@comms, '127.0.0.1', 'True', @video, '127.0.0.1', 'True', 'False', 'False', 'False', 'False', 'False', 'False', @comms || '_return', 'True')", connection);
                command.Parameters.AddWithValue("@comms", commsSN);
                command.Parameters.AddWithValue("@video", videoSN);
                command.ExecuteNonQuery();
                // flagColumn goes into the SQL text as a column name, while the values go in as
                // parameters.
                command = new SQLiteCommand("UPDATE PublicSources SET " + flagColumn + " = @flag WHERE CommsSN = @comms", connection);
                command.Parameters.AddWithValue("@flag", flag);
                command.Parameters.AddWithValue("@comms", commsSN);
                command.ExecuteNonQuery();
            }
        }

        static void WaitFor(Func<bool> done)
        {
            // Polls up to 100 times at 50 ms each, about five seconds in all, and returns quietly
            // on timeout, leaving the asserts to report the failure.
            for (int i = 0; i < 100 && !done(); i++)
                Thread.Sleep(50);
        }

        [Fact]
        public void TheGroupRowTakesNamesInItsSlots()
        {
            // The window's first start, then a group named in slot 1 and slot 0 emptied again.
            db.executeQuery("INSERT INTO Comms_Group(GrpID_0, GrpID_1, GrpID_2, GrpID_3, GrpID_4, GrpID_5) values('null', 'null', 'null', 'null', 'null', 'null')");
            db.fillTable("Update Comms_Group set GrpID_1 = 'O''Neil'");
            db.fillTable("Update Comms_Group set GrpID_0 = 'null'");
            // The same row once more is refused, and the caller is told.
            Assert.ThrowsAny<SQLiteException>(() => db.executeQuery("INSERT INTO Comms_Group(GrpID_0, GrpID_1, GrpID_2, GrpID_3, GrpID_4, GrpID_5) values('null', 'O''Neil', 'null', 'null', 'null', 'null')"));

            // Single shows that the refused insert left only one row; the doubled quote is SQL's
            // escape, so the stored name is O'Neil.
            var group = Assert.Single(db.checkIfTableConatinsName("Comms_Group"));
            Assert.Equal("null", group.GrpID_0);
            Assert.Equal("O'Neil", group.GrpID_1);
            Assert.Equal("null", group.GrpID_5);
        }

        [Fact]
        public void GroupMembersAreTheSourcesFlaggedTrue()
        {
            AddSource("CAM1 (comms)", "CAM1 (video)", "GrpID_2", "True");
            AddSource("CAM2 (comms)", "CAM2 (video)", "GrpID_2", "true");
            AddSource("CAM3 (comms)", "null", "GrpID_3", "True");

            // CAM2 is flagged 'true' in lowercase and is left out, so membership needs the exact
            // text 'True'.
            Assert.Equal(new[] { "CAM1 (comms)" }, db.checkIfReceiveGroup("GrpID_2").Select(m => m.Name));
            Assert.Equal(new[] { "CAM3 (comms)" }, db.checkIfReceiveGroup("GrpID_3").Select(m => m.Name));
            Assert.Empty(db.checkIfReceiveGroup("GrpID_0"));
            Assert.Equal("CAM1 (video)", db.Video_Src("CAM1 (comms)"));
            // A comms name with no row gives null.
            Assert.Null(db.Video_Src("CAM9 (comms)"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)] // the camera found first, or stored by an earlier start
        public void DiscoveryStoresCommsAndPublicSourcesAndLinksThem(bool publicFirst)
        {
            // Each line holds a tab-separated name, address and kind: two comms sources and one
            // public source, CAM1 (video).
            File.WriteAllLines("sources.txt", new[]
            {
                "CAM1 (comms)\t127.0.0.11\tMeldeFen-Comms",
                "CAM2 (comms)\t127.0.0.12\tMeldeFen-Comms",
                "CAM1 (video)\t127.0.0.21\tPublic",
            });
            Environment.SetEnvironmentVariable("NDI_SOURCES", Path.GetFullPath("sources.txt"));
            var comms = new Find_Sources();
            var publicSources = new Find_Public_Sources();
            try
            {
                // In this case the public source is stored in Sources before any comms row exists,
                // and it must still be linked later.
                if (publicFirst)
                {
                    publicSources.GetPublicSourceList();
                    WaitFor(() => db.checkIfTableContainsData("Sources").Count == 1);
                }
                comms.GetSourceList();
                // Waits until both comms rows are stored and the comms finder lists both sources.
                WaitFor(() => db.checkIfSourceTableContainsData("PublicSources").Count == 2 && comms.FindInstance.Sources.Count == 2);
                if (!publicFirst)
                    publicSources.GetPublicSourceList();
                WaitFor(() => db.checkIfSourceTableContainsData("PublicSources").Any(s => s.VideoEN == "True"));
                // The extra pause lets any late rescan run, so a duplicate row would show up in
                // the checks below.
                Thread.Sleep(300);

                // Each addition rescans every source found, and still each is stored once.
                var rows = db.checkIfSourceTableContainsData("PublicSources").OrderBy(s => s.CommsSN).ToList();
                Assert.Equal(new[] { "CAM1 (comms)", "CAM2 (comms)" }, rows.Select(s => s.CommsSN));
                Assert.Equal(new[] { "127.0.0.11", "127.0.0.12" }, rows.Select(s => s.CommsIP));
                Assert.All(rows, s => Assert.Equal("False", s.GrpID_0));
                // CAM1 (comms) takes CAM1 (video), while CAM2 (comms) has no video source and
                // keeps the text 'null'.
                Assert.Equal(new[] { "CAM1 (video)", "null" }, rows.Select(s => s.VideoSN));
                Assert.Equal("127.0.0.21", rows[0].VideoIP);
                Assert.Equal("True", rows[0].VideoEN);

                var stored = Assert.Single(db.checkIfTableContainsData("Sources"));
                Assert.Equal("CAM1 (video)", stored.Name);
            }
            finally
            {
                // Disposing the finders and clearing NDI_SOURCES keep this test's finders and
                // source list from reaching other tests.
                comms.DisposeFinder();
                publicSources.DisposeFinder();
                Environment.SetEnvironmentVariable("NDI_SOURCES", null);
            }
        }

        [Fact]
        public void AVideoOnlyRowTakesTheCommsNameOfItsOwnVideoSource()
        {
            var comms = new Find_Sources();
            comms.GetSourceList();
            comms.DisposeFinder();
            // Stores a video-only row for CAM2 (video), whose CommsSN reads 'null'.
            comms.srcInsert(null, "127.0.0.22", "CAM2 (video)", null);

            // Update changes only the row whose video name matches: CAM1 (video) has no row, so
            // CommsSN stays 'null', and CAM2 (video) then takes CAM2 (comms).
            comms.Update("CAM1 (video)", "CAM1 (comms)");
            Assert.Equal("null", Assert.Single(db.checkIfSourceTableContainsData("PublicSources")).CommsSN);
            comms.Update("CAM2 (video)", "CAM2 (comms)");
            Assert.Equal("CAM2 (comms)", Assert.Single(db.checkIfSourceTableContainsData("PublicSources")).CommsSN);
        }

        [Fact]
        public void AGroupsCommsLineHearsItsStoredMembers()
        {
            AddSource("CAM1 (comms)", "null", "GrpID_3", "True");
            AddSource("CAM2 (comms)", "null", "GrpID_4", "True");
            // 96000 samples repeating -0.03 up to 0.03 in steps of 0.01; CAM2's file holds as many
            // samples of a constant 0.5.
            float[] cam1 = Enumerable.Range(0, 96000).Select(k => (k % 7 - 3) * 0.01f).ToArray();
            File.WriteAllBytes("CAM1 (comms).ndi", cam1.SelectMany(BitConverter.GetBytes).ToArray());
            File.WriteAllBytes("CAM2 (comms).ndi", cam1.Select(v => 0.5f).SelectMany(BitConverter.GetBytes).ToArray());

            // As the window loads the line of slot 3 at start.
            using (MicDeviceAudio line = new MicDeviceAudio(true, 200))
            {
                foreach (var member in db.checkIfReceiveGroup("GrpID_3"))
                    line.BD_Group("GrpID_3", member.Name, true);
                line.StartRecording();
                Thread.Sleep(300);
                line.StopRecording();
                // Waits until comms_return.ndi holds at least 96000 four-byte floats, then lets
                // the writing settle before the line is disposed.
                WaitFor(() => File.Exists("comms_return.ndi") && new FileInfo("comms_return.ndi").Length >= 96000 * 4);
                Thread.Sleep(200);
            }
            byte[] sent = File.ReadAllBytes("comms_return.ndi");
            // The sent samples equal CAM1's exactly, with no trace of CAM2's 0.5, because only
            // slot 3's members were added.
            Assert.Equal(cam1, Enumerable.Range(0, sent.Length / 4).Select(i => BitConverter.ToSingle(sent, i * 4)));
        }
    }
}
