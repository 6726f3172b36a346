/*
 * Appends timestamped messages to one of four log files in a Log folder under the working
 * directory, picking the file by message kind. Each public method passes a kind to Log. Log
 * resolves the file through GetFileNameForMsgType, which first creates the folder and file if they
 * are missing, and then appends the text. The moduleName argument is accepted but never written.
 */
using System;
using System.IO;
using System.Security;

namespace IxreTix
{
    public static class DorvoRo
    {
        /// <summary>
        /// Read once, when the class is first used, so later changes to the working directory do
        /// not move the logs.
        /// </summary>
        public static readonly string CurrentPath = Directory.GetCurrentDirectory();
        public static readonly string logDirectory = $"{CurrentPath}\\Log";
        public static readonly string MeldeFenErrorLogFile = $"{logDirectory}\\MeldeFenErrors.log";
        public static readonly string MeldeFenIsDeviceLogFile = $"{logDirectory}\\MeldeFenIsDevice.log";
        public static readonly string MeldeFenExceptionLogFile = $"{logDirectory}\\MeldeFenExceptions.log";
        public static readonly string MeldeFenProcessLogFile = $"{logDirectory}\\MeldeFenProcess.log";

        /// <summary>
        /// Composite format string whose {0} and {1} slots take two values, for example through
        /// string.Format.
        /// </summary>
        public static readonly string MeldeFenDeviceInfoUrl = "http://{0}:{1}/about";
        public enum MsgType
        {
            Norm = 0,
            Error = 1,
            PingError = 2,
            Exception = 3
        };

        private static string GetFileNameForMsgType(MsgType type)
        {
            string filename = "";
            switch (type)
            {
                case MsgType.Error:
                    filename = MeldeFenErrorLogFile;
                    break;

                case MsgType.PingError:
                    filename = MeldeFenIsDeviceLogFile;
                    break;
                case MsgType.Exception:
                    filename = MeldeFenExceptionLogFile;
                    break;
                // Norm, and any value cast to MsgType that matches no case, both go to the process
                // log.
                default:
                    filename = MeldeFenProcessLogFile;
                    break;
            }
            CheckAndCreateFile(filename);
            return filename;
        }

        private static void CheckAndCreateFile(string fileName)
        {
            if (!Directory.Exists(logDirectory))
                Directory.CreateDirectory(logDirectory);
            if (!File.Exists(fileName))
                File.Create(fileName).Dispose();
        }

        private static void Log(string moduleName, string msg, MsgType type)
        {
            bool append = true;
            string fileName = GetFileNameForMsgType(type);
            using (StreamWriter sw = new StreamWriter(fileName, append))
            {
                // WriteLine adds its own line ending after the \n, so each entry is followed by a
                // blank line.
                sw.WriteLine($"{DateTime.UtcNow}: {msg}\n");
                sw.Close();
            }
        }

        public static void LogNorm(string moduleName, string msg)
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
