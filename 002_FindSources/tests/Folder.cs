using System.IO;

namespace TelroVio.Tests
{
    static class Folder
    {
        /// <summary>
        /// A new working directory, one level down in a new temporary folder: the program's
        /// backslash paths land beside it on Linux.
        /// </summary>
        public static string Enter()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "work");
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
            return dir;
        }
    }
}
