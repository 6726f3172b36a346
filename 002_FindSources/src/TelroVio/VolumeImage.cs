/*
 * Image that mutes or unmutes the comms NDI receive view and remembers the mute state.
 * volumeEnabled sets comms audio to the given selection and clears the mute flag. volumeDisabled
 * turns comms audio off and sets the flag. Switch reapplies a new selection only while unmuted.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using NewTek;
using NewTek.NDI.WPF;

namespace TelroVio
{
    class VolumeImage : Image
    {
        ReceiveView m_ndiReceiveViewer;
        bool _isMute = false;

        // ndi view for comms
        private ReceiveView comms_ndiReceiver;

        // constructor
        public VolumeImage(ReceiveView ndiReceiveViewer, ReceiveView comms_Receiver)
        {

            m_ndiReceiveViewer = ndiReceiveViewer;
            this.comms_ndiReceiver = comms_Receiver;
        }

        public void volumeEnabled( bool IsCommsSelected)
        {

            comms_ndiReceiver.IsAudioEnabled = IsCommsSelected;
            _isMute = false;
            tally();
        }

        /// <summary>
        /// While muted, a selection change is ignored, so comms stays silent until volumeEnabled is
        /// called again.
        /// </summary>
        public void Switch(bool IsCommsSelected)
        {
            if (!_isMute)
                volumeEnabled(IsCommsSelected);
        }

        public void volumeDisabled()
        {
            comms_ndiReceiver.IsAudioEnabled = false;
            _isMute = true;
            tally();
        }

        private void tally()
        {
            NewTek.NDIlib.tally_t tally_state = new NewTek.NDIlib.tally_t();
            bool onProgram = NewTek.NDIlib.send_get_tally(IntPtr.Zero, ref tally_state, 0);
        }
        
    }
}
