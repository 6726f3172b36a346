/*
 * Border that carries program and preview tally flags, a source name and a group label; all are
 * set by the constructor, remain writable afterwards, and add no drawing or logic.
 */
using System.Windows.Controls;

using NewTek;
using NewTek.NDI.WPF;

namespace TelroVio
{
    class ReceiveViewBorder : Border
    {
        public ReceiveViewBorder(bool initTallyOnProgram, bool initTallyOnPreview, string source, string grp): base()
        {
            TallyOnProgram = initTallyOnProgram;
            TallyOnPreview = initTallyOnPreview;
            Source = source;
            Grp = grp;

        }

        public bool TallyOnProgram { get; set; }
     
        public bool TallyOnPreview { get; set; }

        public string Source { get; set; }

        public string Grp { get; set; }
        
  
    }
}
