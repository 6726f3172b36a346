// Stand-in for the NDI wrapper's Finder: it finds the sources listed in the file that the
// NDI_SOURCES environment variable names, one a line: the source name, a tab, its IP address and,
// optionally, a tab and its groups separated by commas (else the group "public"). A finder finds
// the sources in its groups (else in "public").
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;

namespace NewTek.NDI
{
    public class Finder : IDisposable
    {
        private readonly Thread _thread;
        private volatile bool _stop;
        private readonly string[] _groups;

        public Finder(bool showLocalSources, string[] groups, string[] extraIps)
        {
            _groups = Groups(string.Join(",", groups ?? new[] { "public" }));
            // Sources arrive on a thread of their own, as they do from the network, so that the
            // caller can subscribe to Sources first.
            _thread = new Thread(Find) { IsBackground = true };
            _thread.Start();
        }

        public ObservableCollection<Source> Sources { get; } = new ObservableCollection<Source>();

        private void Find()
        {
            while (!_stop)
            {
                Thread.Sleep(100);
                string list = Environment.GetEnvironmentVariable("NDI_SOURCES");
                if (string.IsNullOrEmpty(list) || !File.Exists(list))
                    continue;
                foreach (string line in File.ReadAllLines(list))
                {
                    string[] fields = line.Split('\t');
                    if (_stop || fields[0].Length == 0 || Sources.Any(s => s.Name == fields[0])
                        || !Groups(fields.Length > 2 ? fields[2] : "public").Intersect(_groups).Any())
                        continue;
                    // One at a time, so that every addition raises CollectionChanged.
                    Sources.Add(new Source(fields[0], fields.Length > 1 ? fields[1] : null));
                }
            }
        }

        private static string[] Groups(string list)
        {
            return list.Split(',').Select(g => g.Trim().ToLowerInvariant()).ToArray();
        }

        public void Dispose()
        {
            _stop = true;
        }
    }
}
