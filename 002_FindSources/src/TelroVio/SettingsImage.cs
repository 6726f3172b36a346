/*
 * Image that only carries the name of the source it belongs to.
 */
using System.Windows.Controls;

namespace TelroVio
{
    class SettingsImage : Image
    {
        public string SourceName { get; set; }

    }
}
