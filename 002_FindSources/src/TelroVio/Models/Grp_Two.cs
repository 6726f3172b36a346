/*
 * Data holder with the same members and behaviour as Grp_One: a source name, its StackPanel, comms
 * and studio NDI receive views and a group label. The constructor assigns through the public
 * properties. Each property reads and writes its backing field with no checks, so any value,
 * including null, is stored as given.
 */
using System.Windows.Controls;
using NewTek.NDI.WPF;

namespace TelroVio.Models
{
    public class Grp_Two
    {
        private string source;
        private StackPanel stackPanel;
        private ReceiveView recComms;
        private ReceiveView recStudio;
        private string group;

        public Grp_Two(string source, StackPanel stackPanel, ReceiveView recComms, ReceiveView recStudio, string group)
        {
            Source = source;
            StackPanel = stackPanel;
            RecComms = recComms;
            RecStudio = recStudio;
            Group = group;
        }

        public string Source
        {
            get { return source; }
            set { source = value; }
        }

        public StackPanel StackPanel
        {
            get { return stackPanel; }
            set { stackPanel = value; }
        }

        public ReceiveView RecComms
        {
            get { return recComms; }
            set { recComms = value; }
        }

        public ReceiveView RecStudio
        {
            get { return recStudio; }
            set { recStudio = value; }
        }

        public string Group
        {
            get { return group; }
            set { group = value; }
        }
    }
}
