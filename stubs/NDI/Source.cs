// Stand-in for the NDI wrapper's Source: a source name of the form "COMPUTER (SOURCE)".
using System.IO;

namespace NewTek.NDI
{
    public class Source
    {
        public Source(string name) : this(name, null)
        {
        }

        public Source(string name, string ipAddress)
        {
            Name = name;
            IpAddress = ipAddress;
            int open = name.IndexOf('(');
            int close = name.LastIndexOf(')');
            ComputerName = (open < 0 ? name : name.Substring(0, open)).Trim();
            SourceName = open < 0 || close < open ? null : name.Substring(open + 1, close - open - 1);
        }

        public string Name { get; }
        public string ComputerName { get; }
        public string SourceName { get; }
        public string IpAddress { get; }

        /// <summary>
        /// The file in the working directory that carries this source's audio.
        /// </summary>
        internal static string AudioFile(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');
            return name + ".ndi";
        }
    }
}
