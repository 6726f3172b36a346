/*
 * Captures microphone device 0 with NAudio, mixes in audio received from NDI sources, and sends
 * the result as NDI audio frames. The constructor prepares the capture device, the sender and an
 * empty MixingSampleProvider. AddView and RemoveView attach and detach receivers as inputs to that
 * mixer. After StartRecording, each capture callback converts 24-bit stereo bytes to floats in
 * 480-frame blocks, adds the mixer output, and sends one frame per block. Mute, which is
 * recomputed from mic_play and the talkback set, silences only the microphone part.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using NewTek;
using NewTek.NDI;
using NewTek.NDI.WPF;

namespace WindowsMicAudio
{
    public class MicDeviceAudio : IDisposable
    {
        /// <summary>
        /// Size of one packed sample. The frame stride is this times the channel count, which is 6
        /// bytes for stereo.
        /// </summary>
        private static int bytesPerChannel = 3; // 24-bit audio
        private static string waveBin = "AudioWavBin.bin";
        private static string senderBin = "AudioSenderBin.bin";
        private static string senderFloat = "AudioSenderFloat.bin";
        private static string senderFloat2 = "AudioSenderFloat2.bin";
        /// <summary>
        /// Groups passed to the NDI sender when it is created.
        /// </summary>
        private static string[] groups = new string[] { "MeldeFen-Comms,Public" };
        private bool _mute = true;
        public bool IsMute => Mute;
        public bool IsStop => _stop;
        public int Volume => _volume;  

        private ushort _volume = 200;
        /// <summary>
        /// Frames in each NDI frame sent. At 48 kHz, 480 frames is 10 ms, and one stereo block of
        /// them is 2880 bytes of captured data.
        /// </summary>
        private int _numOfFramesPerSample = 480;
        private bool _stop = false;

        public bool Stop
        {
            get
            {
                return _stop;
            }
            set
            {
                _stop = value;
            }
        }
        public bool Mute
        {
            get
            {
                return _mute;
            }
            set
            {
                _mute = value;
            }
        }
        /// <summary>
        /// Opens each dump stream in append mode only when its field is null, so a repeat call
        /// reuses streams that are already open. Each BinaryWriter wraps the stream opened just
        /// before it, so the order of these steps matters.
        /// </summary>
        private static void InitFiles()
        {
            if(binFile == null)
                binFile = File.Open(waveBin, FileMode.Append);
            if (senderBinFileStream == null)
                senderBinFileStream = new FileStream(senderBin,  FileMode.Append);
            if (senderFloatFileStream == null)
                senderFloatFileStream = new FileStream(senderFloat,  FileMode.Append);
            if (senderFloatBinaryWriter == null)
                senderFloatBinaryWriter = new BinaryWriter(senderFloatFileStream);
            if (senderFloatFileStream2 == null)
                senderFloatFileStream2 = new FileStream(senderFloat2, FileMode.Append);
            if (senderFloatBinaryWriter2 == null)
                senderFloatBinaryWriter2 = new BinaryWriter(senderFloatFileStream2);
        }
        /// <summary>
        /// Closes only the streams that still report CanWrite; each BinaryWriter is closed after
        /// its stream.
        /// </summary>
        private static void CloseFiles()
        {
            if (binFile != null && binFile.CanWrite)
                binFile.Close();
            if (senderBinFileStream != null && senderBinFileStream.CanWrite)
                senderBinFileStream.Close();
            if (senderFloatFileStream != null && senderFloatFileStream.CanWrite)
            {
                senderFloatFileStream.Close();
                senderFloatBinaryWriter.Close();
            }

            if (senderFloatFileStream2 != null && senderFloatFileStream2.CanWrite)
            {
                senderFloatFileStream2.Close();
                senderFloatBinaryWriter2.Close();
            }
        }
        /// <summary>
        /// Appends each float as 4 bytes to the first float dump and flushes after every value.
        /// </summary>
        private static void WriteToFile(float[] fbuffer)
        {
            foreach (float value in fbuffer)
            {
                if (senderFloatBinaryWriter.BaseStream != null && senderFloatBinaryWriter != null && senderFloatBinaryWriter.BaseStream.CanWrite)
                {
                    senderFloatBinaryWriter.Write(value);
                    senderFloatBinaryWriter.Flush();
                }
            }
        }
        /// <summary>
        /// Same as WriteToFile, but for the second float dump.
        /// </summary>
        private static void WriteToFile2(float[] fbuffer)
        {
            foreach (float value in fbuffer)
            {
                if (senderFloatBinaryWriter2.BaseStream != null && senderFloatBinaryWriter2 != null && senderFloatBinaryWriter2.BaseStream.CanWrite)
                {
                    senderFloatBinaryWriter2.Write(value);
                    senderFloatBinaryWriter2.Flush();
                }
            }
        }
        /// <summary>
        /// The sender is created under the name comms_return with the groups above. It must exist
        /// before any capture callback calls Send.
        /// </summary>
        private void InitSenderAndFrame()
        {
            _failoverName = string.Format("{0} (COMMS MAIN APP)", Dns.GetHostName());
            _sendInstance = new NewTek.NDI.Sender("comms_return", true, true, groups, null);
        }
        /// <summary>
        /// Runs in this order: capture device, sender, then an empty receiver list and a 48 kHz
        /// stereo IEEE-float mixer. AddView needs both _views and mixerTemp. NAudio's
        /// MixingSampleProvider also checks that each input matches this sample rate and channel
        /// count.
        /// </summary>
        private void MicDeviceAudioInit()
        {
            SelectMicDevice();
            PrepareMic();
            InitSenderAndFrame();
            _views = new List<NewTek.NDI.WPF.Receiver>();
            WaveFormat mixerFormat = WaveFormat.CreateIeeeFloatWaveFormat(48000, 2);
            mixerTemp = new MixingSampleProvider(mixerFormat);            
        }

        /// <summary>
        /// Only vol is stored. The device, sender and mixer are ready when this returns, but
        /// capture begins only with StartRecording.
        /// </summary>
        public MicDeviceAudio(bool isSampleing4800, ushort vol)
        {
            _volume = vol;
            MicDeviceAudioInit();
        }
        public Sender Instance => this._sendInstance;
        private void SelectMicDevice()
        {
            var devices = new List<WaveInCapabilities>();
            for (int device = 0; device < NAudio.Wave.WaveIn.DeviceCount; device++)
            {
                devices.Add(NAudio.Wave.WaveIn.GetCapabilities(device));
            }
        }
        private void PrepareMic()
        {
            int deviceNumber = 0;
            this.waveInEvent = new NAudio.Wave.WaveInEvent();
            this.waveInEvent.DeviceNumber = deviceNumber;
            // 48 kHz, 24-bit stereo capture, whatever device 0's channel count: the send path
            // reads two channels, 3 bytes each.
            this.waveInEvent.WaveFormat = new NAudio.Wave.WaveFormat(48000, 24, 2);
            this.waveInEvent.NumberOfBuffers = 10;
            // Captured buffers arrive in MicStream_DataAvailable, and the stop notification
            // arrives in AudioSourceStream_Stopped.
            this.waveInEvent.DataAvailable += MicStream_DataAvailable;
            this.waveInEvent.RecordingStopped += AudioSourceStream_Stopped;
            waveInProvider = new NAudio.Wave.WaveInProvider(this.waveInEvent);
            // bwp uses the same format as the capture. With DiscardOnBufferOverflow set, samples
            // that do not fit are dropped instead of raising an exception.
            bwp = new NAudio.Wave.BufferedWaveProvider(waveInProvider.WaveFormat);
            bwp.DiscardOnBufferOverflow = true;
        }

        /// <summary>
        /// Connects a new receiver to sourceName and feeds its volume-controlled output into the
        /// mixer. The loops poll every 2 ms, so the calling thread blocks until the receiver has
        /// created volumeSampleProvider. Calling this twice for one source adds two receivers.
        /// </summary>
        public void AddView(string sourceName, string receiverName)
        {
            var receiver = new NewTek.NDI.WPF.Receiver(0);

            receiver.ReceiverName = receiverName;
            receiver.ConnectedSource = new Source(sourceName);
            receiver.IsAudioEnabled = true;

            _views.Add(receiver);
            // Runs only while mixerTemp is null, and builds the mixer in the receiver's own
            // format.
            while (mixerTemp == null)
            {
                if (receiver.mxWaveProvider != null)
                    mixerTemp = new MixingSampleProvider(receiver.mxWaveProvider.WaveFormat);
                else
                    Thread.Sleep(2);
            }
            bool created = false;
            while (!created)
            {
                if(receiver.volumeSampleProvider != null)
                {
                    // Starts the member at full volume; SetCommsVolume changes it later.
                    receiver.StreamVolume = 1.0F;
                    mixerTemp.AddMixerInput(receiver.volumeSampleProvider);
                    created = true;
                }
                else
                    Thread.Sleep(2);
            }
        }

        /// <summary>
        /// Takes the first receiver whose source name matches, ignoring case, removes it from the
        /// mixer and the list, and disposes it. An unknown name changes nothing.
        /// </summary>
        public void RemoveView(string sourceName)
        {
            if (this._views.Count > 0)
            {
                var views = this._views.Where(v => v.ConnectedSource.Name.ToLower().Equals(sourceName.ToLower())).ToList();

                if (views.Count > 0)
                {
                    var view = views.First();
                    mixerTemp.RemoveMixerInput(view.volumeSampleProvider);
                    this._views.Remove(view);
                    view.Dispose();
                }
            }
        }
        /// <summary>
        /// The operator's microphone is on this group's line; Mute is its opposite, unless a
        /// member's talkback is open.
        /// </summary>
        public bool mic_play
        {
            get { return _micPlay; }
            // Example: with _micPlay false and no talkback open, Mute is true. After UnMute_BD for
            // one member, Mute becomes false even though _micPlay stays false.
            set { _micPlay = value; Mute = !(_micPlay || _talkback.Count > 0); }
        }
        /// <summary>
        /// A member's comms source joins this group's line, or leaves it.
        /// </summary>
        public void BD_Group(string grpID, string name, bool isavail)
        {
            // grpID becomes the receiver name, while name is matched as the source name, so
            // removal does not depend on grpID.
            if (isavail)
                AddView(name, grpID);
            else
                RemoveView(name);
        }
        /// <summary>
        /// Setting volume 0 or 1 on the member's receiver keeps it in the mixer while silencing or
        /// restoring it.
        /// </summary>
        public void Mute_Source(string name) => SetCommsVolume(name, 0);
        public void UnMute_Source(string name) => SetCommsVolume(name, 1);
        /// <summary>
        /// Talkback to that member closes or opens; while any is open the microphone is on.
        /// </summary>
        public void Mute_BD(string name)
        {
            // The set ignores a duplicate add and a removal of a name it does not hold.
            // Reassigning mic_play re-evaluates Mute with the new count.
            _talkback.Remove(name);
            mic_play = _micPlay;
        }
        public void UnMute_BD(string name)
        {
            _talkback.Add(name);
            mic_play = _micPlay;
        }
        /// <summary>
        /// Sets the volume of a single receiver picked by a fixed source name, matched ignoring
        /// case.
        /// </summary>
        public void TempSetCommsVolume(float volume)
        {
            if (this._views.Count > 0)
            {
                string sourceName = "MELDEFEN-B6EEB (comms)";
                var views = this._views.Where(v => v.ConnectedSource.Name.ToLower().Equals(sourceName.ToLower())).ToList();

                if (views.Count > 0)
                {
                    var view = views.First();
                    view.StreamVolume = volume;
                }
            }
        }
        /// <summary>
        /// Changes only the first receiver whose source name matches, ignoring case; with no match,
        /// nothing changes.
        /// </summary>
        public void SetCommsVolume(string sourceName, float volume)
        {
            if (this._views.Count > 0)
            {
                var views = this._views.Where(v => v.ConnectedSource.Name.ToLower().Equals(sourceName.ToLower())).ToList();

                if (views != null && views.Count > 0)
                {
                    var view = views.First();
                    view.StreamVolume = volume;
                }
            }
        }
        /// <summary>
        /// Runs on NAudio's capture thread for each captured buffer. Every exception is caught
        /// here, so a failure ends this callback early and the rest of that buffer is not sent.
        /// </summary>
        private void MicStream_DataAvailable(object sender, NAudio.Wave.WaveInEventArgs e)
        {           
            try
            {
                bool disableMixer = false;
                bool mixerByPass = true;
                var cnt = _views.Count;
                if(disableMixer & _views.Count > 0)
                {
                    List<IWaveProvider> providersList = new List<IWaveProvider>();
                    providersList.Add(waveInProvider);                   
                    float[] viewsRawBuffer = null;
                    int framesByView = 0;
                    if (e.Buffer != null && e.Buffer.Length > 0 && !IsStop)
                    {
                        bwp.AddSamples(e.Buffer, 0, e.BytesRecorded);
                        byte[] micbuffer = new byte[e.BytesRecorded];
                        byte[] providerBuffer = new byte[e.BytesRecorded];
                        bwp.Read(micbuffer, 0, e.BytesRecorded);
                        int totalLen = micbuffer.Length; // length of chunk to convert => data block size
                        int channels = 2; // stereo
                        int PCM24BitStride = bytesPerChannel * channels;
                        int framesForSample = _numOfFramesPerSample;
                        int bytesForSampleFrame = framesForSample * PCM24BitStride;
                        int numBlocks = totalLen / bytesForSampleFrame;
                        int pos = 0;
                        for (int i = 0; i < numBlocks; i++)
                        {
                            byte[] data = new byte[bytesForSampleFrame];
                            Buffer.BlockCopy(micbuffer, pos, data, 0, bytesForSampleFrame);
                            bool mute = IsMute;
                            int volume = mute ? 0 : Volume;
                            float[] floatData = AudioSupport.convertAudioToInterleavedFloatData(framesForSample, PCM24BitStride, data, channels, (ushort)volume);
                                                                        
                            List<NewTek.NDI.WPF.Receiver> vList = _views.ToList();
                            if (vList != null && vList.Count > 0)
                            {                                
                                if(viewsRawBuffer == null)
                                {
                                    framesByView = _numOfFramesPerSample*2;
                                    viewsRawBuffer = new float[(framesByView)];
                                }
                                     
                                //not optimized solution
                                Array.Clear(viewsRawBuffer, 0, framesByView);
                                int cnt2 = 0;
                                foreach (var view in vList)
                                {
                                    if (view.GetFloatBufferOut != null)
                                    {
                                        float[] rawBuffer = view.ReadBuffer(framesByView);
                                        if (rawBuffer != null)
                                        {
                                            AudioSupport.sumViewsMixer(viewsRawBuffer, framesByView, rawBuffer, framesByView);
                                            if(cnt2 != 0)
                                                WriteToFile(viewsRawBuffer);
                                            cnt2++;
                                        }
                                    }
                                }
                                
                            }
                                
                           
                            using (AudioFrameInterLeave32 frame = new AudioFrameInterLeave32(_numOfFramesPerSample, 48000, channels))
                            {                                
                                int bytesPerSample = frame.NumSamples * 4;
                                int sizeNewBuffer = floatData.Length / frame.NumSamples / frame.NumChannels;                                
                              
                                int offsetbyChann = 0;
                                if (frame.AudioBuffer != System.IntPtr.Zero)
                                {
                                    for (int j = 0; j < frame.NumChannels; j++)
                                    {
                                        AudioSupport.sumViewToMic(floatData, j * frame.NumSamples, viewsRawBuffer, j * frame.NumSamples, frame.NumSamples);                                        
                                        IntPtr newIntPtr = new IntPtr(frame.AudioBuffer.ToInt64() + j * (bytesPerSample));
                                        System.Runtime.InteropServices.Marshal.Copy(floatData, offsetbyChann, newIntPtr, frame.NumSamples);
                                        frame.TimeCode = DateTime.Now.Ticks;
                                        offsetbyChann = offsetbyChann + frame.NumSamples;
                                    }
                                }
                                _sendInstance.Send(frame);                                
                            }
                            pos += bytesForSampleFrame;                            
                        }
                        if (!IsStop)
                        {
                            waveInProvider.Read(providerBuffer, 0, e.BytesRecorded);
                        }
                        var tally = _sendInstance.Tally;
                    }                    
                }
                else if(mixerByPass)
                {

                    // Needs the mixer to exist and Stop to be false; otherwise this buffer is
                    // skipped.
                    if (mixerTemp != null && e.Buffer != null && e.Buffer.Length > 0 && !IsStop)
                    {
                        // Pushes the captured bytes through bwp and reads the same count straight
                        // back into micbuffer.
                        bwp.AddSamples(e.Buffer, 0, e.BytesRecorded);
                        byte[] micbuffer = new byte[e.BytesRecorded];
                        byte[] providerBuffer = new byte[e.BytesRecorded];
                        bwp.Read(micbuffer, 0, e.BytesRecorded);
                        // Asks for one float per 3-byte sample. For example, 5760 captured bytes
                        // ask the mixer for 1920 floats, which matches what two converted blocks
                        // produce.
                        float[] readBuffer = new float[e.BytesRecorded/bytesPerChannel];
                        mixerTemp.Read(readBuffer, 0, e.BytesRecorded/bytesPerChannel);  

                        int totalLen = e.BytesRecorded; // length of chunk to convert => data block size
                        int channels = 2; // stereo
                        int PCM24BitStride = bytesPerChannel * channels;                       
                        int framesForSample = _numOfFramesPerSample;
                        int bytesForSampleFrame = framesForSample * PCM24BitStride;
                        // Only whole blocks are sent. For example, 5760 bytes make 2 blocks of
                        // 2880, and a remainder shorter than 2880 bytes is not sent.
                        int numBlocks = totalLen / bytesForSampleFrame;
                        int floatStride = bytesForSampleFrame / 4;
                        int micPos = 0;
                        int floatPos = 0;
                        if (micbuffer != null)
                        {
                            for (int i = 0; i < numBlocks; i++)
                            {
                                
                                byte[] data = new byte[bytesForSampleFrame];
                                Buffer.BlockCopy(micbuffer, micPos, data, 0, bytesForSampleFrame);
                                
                                bool mute = IsMute;
                                // Mute zeroes only the microphone samples; the mixer audio added
                                // below still reaches the frame.
                                int volume = mute ? 0 : Volume;
                                float[] floatData = AudioSupport.convertAudioToInterleavedFloatData(framesForSample, PCM24BitStride, data, channels, (ushort)volume);


                                // Each block becomes one frame of 480 frames at 48 kHz, written as
                                // one plane of NumSamples floats per channel.
                                using (AudioFrameInterLeave32 frame = new AudioFrameInterLeave32(_numOfFramesPerSample, 48000, channels))
                                {
                                    int bytesPerSample = frame.NumSamples * 4;
                                    int offsetbyChann = 0;
                                    if (frame.AudioBuffer != System.IntPtr.Zero)
                                    {                                        
                                        for (int j = 0; j < frame.NumChannels; j++)
                                        {
                                            if (readBuffer != null)
                                            {
                                                // Adds the next NumSamples mixer floats onto this
                                                // channel's 480 floats of floatData. floatPos
                                                // advances NumSamples per channel, so it moves 960
                                                // per block and ends at readBuffer's length after
                                                // the last block.
                                                AudioSupport.sumViewToMic(floatData, j * frame.NumSamples, readBuffer, floatPos, frame.NumSamples);
                                            }                                                                                        
                                            // Each channel plane starts j * NumSamples * 4 bytes
                                            // into the frame buffer. The first 480 floats of
                                            // floatData go to channel 0 and the next 480 go to
                                            // channel 1.
                                            IntPtr newIntPtr = new IntPtr(frame.AudioBuffer.ToInt64() + j * bytesPerSample);
                                            System.Runtime.InteropServices.Marshal.Copy(floatData, offsetbyChann, newIntPtr, frame.NumSamples);
                                            // Set once per channel, so the timestamp from the last
                                            // channel is the one sent.
                                            frame.TimeCode = DateTime.Now.Ticks;
                                            offsetbyChann = offsetbyChann + frame.NumSamples;
                                            floatPos += frame.NumSamples;
                                        }
                                        _sendInstance.Send(frame);
                                    }            
                                }
                                
                                micPos += bytesForSampleFrame;
                            }
                            // Reads the same byte count from waveInProvider into a scratch array,
                            // which is then discarded.
                            waveInProvider.Read(providerBuffer, 0, e.BytesRecorded);
                            var tally = _sendInstance.Tally;
                        }
                    }
                }
            }
            catch (ObjectDisposedException) { }
            catch (Exception ex)
            {
                string message = ex.Message;
            }
        }
        /// <summary>
        /// InitFiles runs first so the dump streams exist before callbacks begin. An exception in
        /// either step is swallowed, and recording is then not started.
        /// </summary>
        public void StartRecording()
        {
            try
            {
                InitFiles();
                this.waveInEvent.StartRecording();                
            }
            catch (Exception e)
            {
                string message = e.Message;
            }
        }
        /// <summary>
        /// Stopping raises RecordingStopped, which closes the wave writer and the dump files.
        /// </summary>
        public void StopRecording()
        {
            try {
                if (this.waveInEvent != null)
                    this.waveInEvent.StopRecording();
            }
            catch (Exception e)
            {
                string message = e.Message;
            }
        }
        /// <summary>
        /// A capture error reported through e is read but not rethrown. The writer and the dump
        /// files are closed on every stop.
        /// </summary>
        private void AudioSourceStream_Stopped(object sender, StoppedEventArgs e)
        {
            if (e.Exception != null)
            {
                string message = e.Exception.Message;
            }
            if (this.waveFileWriter != null)
            {
                this.waveFileWriter.Close();
            }
            CloseFiles();
        }
        private static FileStream binFile;
        private static FileStream senderBinFileStream;
        private static FileStream senderFloatFileStream;
        private static BinaryWriter senderFloatBinaryWriter;
        private static FileStream senderFloatFileStream2;
        private static BinaryWriter senderFloatBinaryWriter2;
        /// <summary>
        /// Converts a stored dump of 24-bit stereo bytes offline and writes the floats to the first
        /// float dump. The dump streams are opened before and closed after.
        /// </summary>
        public void UsingWaveFile()
        {
            InitFiles();
            var data = DataFromFile("AudioSenderBin_toConvert.bin");
            if (data != null)
            {
                int m_BlockLen = data.Length;
                WriteToFile(ConvertData(data));                
            }
            CloseFiles();
        }
        /// <summary>
        /// Reads the file one byte at a time until BinaryReader throws EndOfStreamException, which
        /// ends the loop. An empty file gives an empty array, and a missing file throws from
        /// File.Open.
        /// </summary>
        private byte[] DataFromFile(string filename)
        {
            byte[] fileData;
            List<byte> databin = new List<byte>();

            using (FileStream fs = File.Open(filename, FileMode.Open))
            {
                BinaryReader binReader = new BinaryReader(fs);
                try
                {                    
                    while (true)
                    {                        
                        var dataByte = binReader.ReadByte();
                        databin.Add(dataByte);
                    }
                }
                catch (EndOfStreamException)
                {
                    fileData = databin.ToArray();                    
                }
            }
            return fileData;
        }        
        /// <summary>
        /// Works in blocks of 4800 frames, or 28800 bytes, and drops a trailing partial block. The
        /// volume of 50 is non-zero, so samples pass unscaled. For example, 60000 bytes give two
        /// blocks and 19200 floats.
        /// </summary>
        private float[] ConvertData(byte[] readData)
        {
  
            int totalLen = readData.Length; // length of chunk to convert => data block size
            int channels = 2; // stereo
            int PCM24BitStride = bytesPerChannel*channels; // 24bit PCM
            int framesForSample = 4800;
            int bytesForSampleFrame = framesForSample * PCM24BitStride;
            int numBlocks = totalLen / bytesForSampleFrame;
            int pos = 0;
            List<float> floatDataCollection = new List<float>();
            for (int i = 0; i < numBlocks; i++)
            {
                byte[] data = new byte[bytesForSampleFrame];
                Buffer.BlockCopy(readData, pos, data, 0, bytesForSampleFrame);
                float[] floatData = AudioSupport.convertAudioToInterleavedFloatData(framesForSample, PCM24BitStride, data, channels, 50);
                if (floatData != null && floatData.Length > 0)
                {
                    floatDataCollection.AddRange(floatData.ToList());
                }                
                pos += bytesForSampleFrame;
            }
            return floatDataCollection.ToArray();
        }

        
        /// <summary>
        /// Static streams are set to null so that a later InitFiles reopens them. The received
        /// sources and the sender are released too.
        /// </summary>
        public void Dispose()
        {
            if(this.waveInEvent != null)
            {
                this.waveInEvent.Dispose();
                this.waveInEvent = null;
            }
            if (this.waveFileWriter != null)
            {
                this.waveFileWriter.Dispose();
                this.waveFileWriter = null;
            }
            if(senderBinFileStream != null)
            {
                senderBinFileStream.Dispose();
                senderBinFileStream = null;
            }
            if(senderFloatBinaryWriter != null)
            {
                senderFloatBinaryWriter.Dispose();
                senderFloatBinaryWriter = null;
            }
            if (senderFloatFileStream != null)
            {
                senderFloatFileStream.Dispose();
                senderFloatFileStream = null;
            }
            if (binFile != null)
            {
                binFile.Dispose();
                binFile = null;
            }
            if (senderFloatBinaryWriter2 != null)
            {
                senderFloatBinaryWriter2.Dispose();
                senderFloatBinaryWriter2 = null;
            }
            if (senderFloatFileStream2 != null)
            {
                senderFloatFileStream2.Dispose();
                senderFloatFileStream2 = null;
            }
            foreach (var view in this._views)
                view.Dispose();
            if (this._sendInstance != null)
            {
                this._sendInstance.Dispose();
                this._sendInstance = null;
            }
        }

        /// <summary>
        /// Captured bytes pass through this buffer before conversion.
        /// </summary>
        private NAudio.Wave.BufferedWaveProvider bwp;
        public NAudio.Wave.WaveFileWriter waveFileWriter = null;        
        private NAudio.Wave.WaveInEvent waveInEvent;
        private bool _sourceEnabled;
        private bool _micPlay;
        /// <summary>
        /// Members whose talkback is open. While the set is non-empty, Mute stays false.
        /// </summary>
        private HashSet<string> _talkback = new HashSet<string>();
        /// <summary>
        /// Receivers attached by AddView; lookups match their source names ignoring case.
        /// </summary>
        private List<NewTek.NDI.WPF.Receiver> _views;        
        public byte[] audioOutBuff;
        public int audioOutBuffLength;
        private WaveInProvider waveInProvider;

        private string _failoverName;
        private Sender _sendInstance;
        /// <summary>
        /// Sums the output of every attached receiver. It is read once per capture callback, one
        /// float per captured sample.
        /// </summary>
        private MixingSampleProvider mixerTemp;
    }
}
