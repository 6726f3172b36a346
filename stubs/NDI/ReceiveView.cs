// Stand-in for the NDI wrapper's WPF receive view, a renderer: nothing is rendered or played
// here; it holds the settings that the program gives it.
using System;
using System.Windows.Controls;

namespace NewTek.NDI.WPF
{
    public class ReceiveView : UserControl, IDisposable
    {
        public delegate void MetaDataChangedEventHandler(object sender, MetaDataChangedEventArgs e);

        public class MetaDataChangedEventArgs : EventArgs
        {
            public MetaDataChangedEventArgs(string metaData)
            {
                MetaData = metaData;
            }

            public string MetaData { get; }
        }

        /// <summary>
        /// Raised with each metadata frame the source sends; there are none without a network.
        /// </summary>
#pragma warning disable CS0067
        public event MetaDataChangedEventHandler MetaDataChanged;
#pragma warning restore CS0067

        public string ReceiverName { get; set; }
        public Source ConnectedSource { get; set; }
        public bool IsAudioEnabled { get; set; }
        public float StreamVolume { get; set; } = 1.0F;

        public void Dispose()
        {
        }
    }
}
