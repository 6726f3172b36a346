using System;
using System.IO;
using IxreTix;

namespace IxreTixExample
{
    /// <summary>
    /// Writes one entry of each kind through DorvoRo and prints the file each one went to.
    /// </summary>
    class Program
    {
        static void Main()
        {
            // This version does not create the Log folder itself.
            Directory.CreateDirectory("Log");
            DorvoRo.Log("Example", "process entry");
            DorvoRo.LogError("Example", "error entry");
            DorvoRo.LogIpPingError("Example", "ping error entry");
            DorvoRo.LogException("Example", "exception entry");
            Console.WriteLine("Log, LogError, LogIpPingError, LogException went to:");
            Console.WriteLine(Path.GetFullPath(DorvoRo.MeldeFenProcessLogFile));
            Console.WriteLine(Path.GetFullPath(DorvoRo.MeldeFenErrorLogFile));
        }
    }
}
