/*
 * Image subclass holding two NDI receive views, a main one and a comms one, plus a flag that
 * chooses which of them counts as the selected audio. The two-argument constructor enables audio
 * on the main view and disables it on the comms view. The switch methods only flip the flag and
 * leave both views' audio as it is.
 */
using System;
using System.Windows.Controls;

namespace TelroVio
{
    using System;
    using System.Windows.Controls;

    using NewTek;
    using NewTek.NDI.WPF;

    class AudioChannel : Image
    {
        ReceiveView bd_ndiReceiveViewer;
        ReceiveView bd_commsReceiveViewer;
        /// <summary>
        /// True when comms is selected; false by default, so GetSelectedAudio returns the main view
        /// until audioToMeldeFenComms is called.
        /// </summary>
        bool _playComms = false;

        public AudioChannel()
        {
            _playComms = false;
        }

        public AudioChannel(ReceiveView bdReceiveViewer, ReceiveView bdCommsView)
        {
            bd_ndiReceiveViewer = bdReceiveViewer;
            bd_commsReceiveViewer = bdCommsView;
            bd_ndiReceiveViewer.IsAudioEnabled = true;
            bd_commsReceiveViewer.IsAudioEnabled = false;
        }

        public void audioToMeldeFenComms()
        {
            _playComms = true;
        }

        public bool IsCommsSelected() {
            return _playComms;
        }

        public ReceiveView GetSelectedAudio()
        {
           return IsCommsSelected() ? bd_commsReceiveViewer : bd_ndiReceiveViewer;
        }

        public ReceiveView GetComms() {
            return this.bd_commsReceiveViewer;
        }

        private void tally()
        {
            NewTek.NDIlib.tally_t tally_state = new NewTek.NDIlib.tally_t();
            bool onProgram = NewTek.NDIlib.send_get_tally(IntPtr.Zero, ref tally_state, 0);
        }

        public void audioToMeldeFenAudio()
        {
            _playComms = false;
            
        }
       
    }
}
