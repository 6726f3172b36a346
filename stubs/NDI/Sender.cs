// Stand-in for the NDI wrapper's Sender: it appends the float samples of every frame it sends to
// a file named after it in the working directory.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace NewTek.NDI
{
    public class Sender : IDisposable
    {
        private readonly string _file;

        public Sender(string sourceName, bool clockVideo, bool clockAudio, string[] groups, string failoverName)
        {
            _file = Source.AudioFile(sourceName);
        }

        /// <summary>
        /// This is always the empty default tally, because send_get_tally here returns false
        /// without filling it. On an NDI network the tally reports which receivers show the source.
        /// </summary>
        public NDIlib.tally_t Tally
        {
            get
            {
                NDIlib.tally_t tally = new NDIlib.tally_t();
                NDIlib.send_get_tally(IntPtr.Zero, ref tally, 0);
                return tally;
            }
        }

        public void Send(AudioFrameInterLeave32 frame)
        {
            byte[] bytes = new byte[frame.NumSamples * frame.NumChannels * sizeof(float)];
            Marshal.Copy(frame.AudioBuffer, bytes, 0, bytes.Length);
            using (FileStream file = new FileStream(_file, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                file.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// An unmanaged buffer of NumSamples x NumChannels floats, freed on Dispose.
    /// </summary>
    public class AudioFrameInterLeave32 : IDisposable
    {
        public AudioFrameInterLeave32(int numSamples, int sampleRate, int numChannels)
        {
            NumSamples = numSamples;
            SampleRate = sampleRate;
            NumChannels = numChannels;
            int size = numSamples * numChannels * sizeof(float);
            AudioBuffer = Marshal.AllocHGlobal(size);
            Marshal.Copy(new byte[size], 0, AudioBuffer, size);
        }

        public int NumSamples { get; }
        public int SampleRate { get; }
        public int NumChannels { get; }
        public IntPtr AudioBuffer { get; private set; }
        public long TimeCode { get; set; }

        public void Dispose()
        {
            if (AudioBuffer != IntPtr.Zero)
                Marshal.FreeHGlobal(AudioBuffer);
            AudioBuffer = IntPtr.Zero;
        }
    }
}
