// Stand-in for the NDI wrapper's audio receiver: it hears the samples of the file named after its
// connected source (the format Sender writes), else silence.
using System;
using System.IO;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;

namespace NewTek.NDI.WPF
{
    public class Receiver : IDisposable
    {
        private readonly SourceStream _stream;

        public Receiver(int bandwidth)
        {
            _stream = new SourceStream(this);
            volumeSampleProvider = new VolumeSampleProvider(_stream.ToSampleProvider());
        }

        public string ReceiverName { get; set; }
        public Source ConnectedSource { get; set; }
        public bool IsAudioEnabled { get; set; }

        public float StreamVolume
        {
            get { return volumeSampleProvider.Volume; }
            set { volumeSampleProvider.Volume = value; }
        }

        public IWaveProvider mxWaveProvider => _stream;
        public VolumeSampleProvider volumeSampleProvider { get; }

        public Func<int, float[]> GetFloatBufferOut => ReadBuffer;

        /// <summary>
        /// The next count samples, after the stream volume.
        /// </summary>
        public float[] ReadBuffer(int count)
        {
            float[] buffer = new float[count];
            volumeSampleProvider.Read(buffer, 0, count);
            return buffer;
        }

        public void Dispose()
        {
            _stream.Dispose();
        }

        /// <summary>
        /// 48 kHz stereo float samples read on from the source's file; silence past its end, while
        /// audio is disabled or with no file, so that a mixer never drops it.
        /// </summary>
        private class SourceStream : IWaveProvider, IDisposable
        {
            private readonly Receiver _receiver;
            private FileStream _file;
            private string _fileName;

            public SourceStream(Receiver receiver)
            {
                _receiver = receiver;
            }

            public WaveFormat WaveFormat { get; } = WaveFormat.CreateIeeeFloatWaveFormat(48000, 2);

            public int Read(byte[] buffer, int offset, int count)
            {
                Array.Clear(buffer, offset, count);
                Source source = _receiver.ConnectedSource;
                if (source == null || !_receiver.IsAudioEnabled)
                    return count;
                string name = Source.AudioFile(source.Name);
                if (name != _fileName)
                {
                    Dispose();
                    _fileName = name;
                }
                if (_file == null && File.Exists(name))
                    _file = new FileStream(name, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
                if (_file != null)
                    _file.Read(buffer, offset, count);
                return count;
            }

            public void Dispose()
            {
                _file?.Dispose();
                _file = null;
            }
        }
    }
}
