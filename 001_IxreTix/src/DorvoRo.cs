/*
 * Writes UTC-timestamped messages to text log files, picking the file by message kind. The public
 * Log, LogError, LogIpPingError and LogException methods each pass a MsgType to the private Log,
 * which gets a path from GetFileNameForMsgType, creating the file when the existence check fails,
 * then appends one entry. Apart from constant file paths, a URL template and a port number, the
 * class keeps no state.
 */
using System;
using System.IO;

namespace IxreTix
{
    public static class DorvoRo
    {
        // logging area
        public const string meldeFenHostStartName = "_meldefen";

        public static readonly string MeldeFenErrorLogFile = ".\\Log\\MeldeFenErrors.log";
        public static readonly string MeldeFenIsDeviceLogFile = ".\\Log\\MeldeFenIsDevice.log";
        public static readonly string MeldeFenExceptionLogFile = ".\\Log\\MeldeFenExceptions.log";
        public static readonly string MeldeFenProcessLogFile = ".\\Log\\MeldeFenProcess.log";

        // checking devices area
        public static readonly string MeldeFenDeviceInfoUrl = "http://{0}:{1}/about";
        public static readonly short portNum = 8080;

        public enum MsgType
        {
            Norm = 0,
            Error,
            PingError,
            Exception
        }

        static string GetFileNameForMsgType(MsgType type)
        {
            string file = "";

            // Error, PingError and Exception all select the error log; Norm and any other value
            // fall to the default and select the process log.
            switch (type)
            {
                case MsgType.Error:
                    file = DorvoRo.MeldeFenErrorLogFile;
                    break;
                case MsgType.PingError:
                    file = DorvoRo.MeldeFenErrorLogFile;
                    break;
                case MsgType.Exception:
                    file = DorvoRo.MeldeFenErrorLogFile;
                    break;
                default:
                    file = DorvoRo.MeldeFenProcessLogFile;
                    break;

            }

            // A new file's stream is disposed at once in CreateFile, so it does not stay open
            // while the writer in Log opens the file.
            if (!CheckFileExists(file))
                CreateFile(file);

            return file;

        }

        static bool CheckFileExists(string fileName)
        {
            return System.IO.File.Exists(Directory.GetCurrentDirectory() + fileName);
        }

        static void CreateFile(string fileName)
        {
            System.IO.File.Create(Directory.GetCurrentDirectory() + fileName).Dispose();

        }

        static void Log(string moduleName, string msg, MsgType type)
        {
            bool append = true;

            string fileName = GetFileNameForMsgType(type);

            // Appending keeps earlier entries, and the using block closes the file after each
            // entry, so every call opens it again.
            using (StreamWriter file = new StreamWriter(@fileName, append))
            {
                // The "\n" in the format plus WriteLine's own line ending leaves a blank line
                // after each entry.
                file.WriteLine(String.Format("{0}: {1}\n",
                        DateTime.UtcNow, msg));
            }
        }

        /// <summary>
        /// Norm messages go to the process log.
        /// </summary>
        public static void Log(string moduleName, string msg)
        {
            Log(moduleName, msg, MsgType.Norm);
        }

        public static void LogError(string moduleName, string msg)
        {
            Log(moduleName, msg, MsgType.Error);
        }

        public static void LogIpPingError(string moduleName, string msg)
        {
            Log(moduleName, msg, MsgType.PingError);
        }

        public static void LogException(string moduleName, string msg)
        {
            Log(moduleName, msg, MsgType.Exception);

        }
    }
}
