/*
 * Checks that DorvoRo writes each kind of entry to its own log file, makes its log folder again
 * when it is missing, and appends to existing files. The static constructor sets the working
 * directory once for the whole class, before DorvoRo's first use, so both tests share one folder
 * and one set of files.
 */
using System;
using System.IO;
using IxreTix;
using Xunit;

namespace IxreTix.Tests
{
    public class DorvoRoTests
    {
        static DorvoRoTests()
        {
            // DorvoRo reads the working directory once, at its first use, so the folder is set
            // before that; on Linux its backslash paths land beside that folder, so it is one
            // level down in a temporary folder.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "work");
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
        }

        [Fact]
        public void EachKindGoesToItsOwnLog()
        {
            DorvoRo.LogNorm("Test", "process entry");
            DorvoRo.LogError("Test", "error entry");
            DorvoRo.LogIpPingError("Test", "ping entry");
            DorvoRo.LogException("Test", "exception entry");

            Assert.Contains(": process entry", File.ReadAllText(DorvoRo.MeldeFenProcessLogFile));
            Assert.Contains(": error entry", File.ReadAllText(DorvoRo.MeldeFenErrorLogFile));
            Assert.Contains(": ping entry", File.ReadAllText(DorvoRo.MeldeFenIsDeviceLogFile));
            Assert.Contains(": exception entry", File.ReadAllText(DorvoRo.MeldeFenExceptionLogFile));
            // Ping and exception entries must not also land in the error log.
            Assert.DoesNotContain("ping entry", File.ReadAllText(DorvoRo.MeldeFenErrorLogFile));
            Assert.DoesNotContain("exception entry", File.ReadAllText(DorvoRo.MeldeFenErrorLogFile));
        }

        [Fact]
        public void TheLogFolderIsMadeAgainAndEarlierEntriesAreKept()
        {
            // The folder is deleted first so that the next write has to make it again.
            if (Directory.Exists(DorvoRo.logDirectory))
                Directory.Delete(DorvoRo.logDirectory, true);

            DorvoRo.LogError("Test", "first");
            Assert.True(Directory.Exists(DorvoRo.logDirectory));
            int before = File.ReadAllLines(DorvoRo.MeldeFenErrorLogFile).Length;
            DorvoRo.LogError("Test", "second");

            string[] lines = File.ReadAllLines(DorvoRo.MeldeFenErrorLogFile);
            // The folder was emptied, so the file held only one entry when before was read. Each
            // entry adds two lines, so before is 2 here: first is at lines[0] and second at
            // lines[2].
            Assert.Equal(before + 2, lines.Length);
            Assert.EndsWith(": first", lines[before - 2]);
            Assert.EndsWith(": second", lines[before]);
        }
    }
}
