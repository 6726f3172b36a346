using System;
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
            DorvoRo.LogNorm("Example", "process entry");
            DorvoRo.LogError("Example", "error entry");
            DorvoRo.LogIpPingError("Example", "ping error entry");
            DorvoRo.LogException("Example", "exception entry");
            Console.WriteLine("LogNorm: " + DorvoRo.MeldeFenProcessLogFile);
            Console.WriteLine("LogError: " + DorvoRo.MeldeFenErrorLogFile);
            Console.WriteLine("LogIpPingError: " + DorvoRo.MeldeFenIsDeviceLogFile);
            Console.WriteLine("LogException: " + DorvoRo.MeldeFenExceptionLogFile);
        }
    }
}
