/*
 * Image that turns audio on or off for the one NDI receive view given at construction; enabling
 * also reads the NDI send tally state into a local value that is not returned.
 */
using System;
using NewTek;
using System.Windows.Controls;
using NewTek.NDI.WPF;

namespace TelroVio
{
    class MainViewerVolumeImage : Image
    {
        ReceiveView m_ndiReceiveViewer;
        public MainViewerVolumeImage(ReceiveView ndiReceiveViewer)
        {

            m_ndiReceiveViewer = ndiReceiveViewer;

        }

        public void volumeEnabled()
        {
            m_ndiReceiveViewer.IsAudioEnabled = true;
            NewTek.NDIlib.tally_t tally_state = new NewTek.NDIlib.tally_t();
            bool onProgram = NewTek.NDIlib.send_get_tally(IntPtr.Zero, ref tally_state, 0);

        }

        public void volumeDisabled()
        {
            m_ndiReceiveViewer.IsAudioEnabled = false;
        }
    }
}
