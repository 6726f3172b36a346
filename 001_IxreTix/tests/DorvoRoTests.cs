/*
 * Checks that DorvoRo sends plain entries to the process log and error, ping and exception entries
 * to the error log, and that appending keeps what was written before. xUnit builds a new instance
 * for each test, so every test starts in a fresh working directory that already has its Log
 * folder.
 */
using System;
using System.IO;
using IxreTix;
using Xunit;

namespace IxreTix.Tests
{
    public class DorvoRoTests
    {
        public DorvoRoTests()
        {
            // The class writes relative to the working directory; on Linux it also touches a path
            // beside that folder, so the folder is one level down in a temporary folder.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "work");
            Directory.CreateDirectory(Path.Combine(dir, "Log"));
            Directory.SetCurrentDirectory(dir);
        }

        [Fact]
        public void LogWritesTheProcessLogAndTheOthersTheErrorLog()
        {
            DorvoRo.Log("Test", "process entry");
            DorvoRo.LogError("Test", "error entry");
            DorvoRo.LogIpPingError("Test", "ping entry");
            DorvoRo.LogException("Test", "exception entry");

            string process = File.ReadAllText(DorvoRo.MeldeFenProcessLogFile);
            string errors = File.ReadAllText(DorvoRo.MeldeFenErrorLogFile);
            Assert.Contains(": process entry", process);
            Assert.DoesNotContain("error entry", process);
            Assert.Contains(": error entry", errors);
            Assert.Contains(": ping entry", errors);
            Assert.Contains(": exception entry", errors);
            Assert.DoesNotContain("process entry", errors);
            // Neither the device log nor the exception log file may exist after these four calls.
            Assert.False(File.Exists(DorvoRo.MeldeFenIsDeviceLogFile));
            Assert.False(File.Exists(DorvoRo.MeldeFenExceptionLogFile));
        }

        [Fact]
        public void EarlierEntriesAreKept()
        {
            DorvoRo.Log("Test", "first");
            DorvoRo.Log("Test", "second");

            string[] lines = File.ReadAllLines(DorvoRo.MeldeFenProcessLogFile);
            // Each entry takes two lines, its text and then a blank line, so two entries give four
            // lines: lines[0] is first, lines[1] is empty and lines[2] is second.
            Assert.Equal(4, lines.Length);
            Assert.EndsWith(": first", lines[0]);
            Assert.Equal("", lines[1]);
            Assert.EndsWith(": second", lines[2]);
        }
    }
}
