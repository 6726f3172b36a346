/*
 * Runs a whole MicDeviceAudio line against the stub Receiver and Sender and checks the exact
 * floats it sends. The static constructor makes a fresh temporary working directory, writes a
 * 24-bit microphone file that MIC_INPUT points to, and writes a float file for the received
 * source. It also keeps the floats each file should yield. Capture records briefly, waits for the
 * sender's file to fill, and reads it back as floats. The working directory and the environment
 * variables are process-wide, so a test that changes them restores them.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using WindowsMicAudio;
using Xunit;

namespace WindowsMicAudio.Tests
{
    /// <summary>
    /// One group's comms line as the program joins it: the microphone stand-in plays the file
    /// that MIC_INPUT names, the received source plays its own file, and what the line sends is
    /// read back from the sender's file.
    /// </summary>
    public class MicDeviceAudioTests
    {
        const string SourceName = "SRC (comms)";
        // Ten 100 ms buffers of 48 kHz 24-bit stereo, handed back when recording stops.
        const int Samples = 96000;
        static readonly float[] Mic;
        static readonly float[] Received;

        static MicDeviceAudioTests()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
            // k*7919 % 200001 - 100000 spans -100000 to 100000, and times 40 it stays within
            // ±4,000,000, inside the 24-bit range. For example, k=1 gives (7919-100000)*40 =
            // -3,683,240.
            int[] mic = Enumerable.Range(0, Samples).Select(k => (k * 7919 % 200001 - 100000) * 40).ToArray();
            // Keeps the low three bytes of each little-endian int, which is the 24-bit
            // two's-complement sample because the value fits.
            File.WriteAllBytes("mic.raw", mic.SelectMany(v => BitConverter.GetBytes(v).Take(3)).ToArray());
            Environment.SetEnvironmentVariable("MIC_INPUT", Path.Combine(dir, "mic.raw"));
            // Divides by 2^23, the same scale the conversion uses.
            Mic = mic.Select(v => v / 8388608f).ToArray();
            // Values from -0.05 to 0.05, repeating every 11 samples.
            Received = Enumerable.Range(0, Samples).Select(k => (k % 11 - 5) * 0.01f).ToArray();
            // Float32 bytes in the file the stub receiver opens for this source name.
            File.WriteAllBytes(SourceName + ".ndi", Received.SelectMany(BitConverter.GetBytes).ToArray());
        }

        static float[] Capture(Action<MicDeviceAudio> setUp)
        {
            // The stub sender appends, so a file left by an earlier capture would add to this one.
            File.Delete("comms_return.ndi");
            using (MicDeviceAudio line = new MicDeviceAudio(true, 200))
            {
                setUp(line);
                line.StartRecording();
                Thread.Sleep(300);
                line.StopRecording();
                // Polls for up to 10 s until the file holds all 96000 floats, 4 bytes each.
                for (int i = 0; i < 100 && !(File.Exists("comms_return.ndi") && new FileInfo("comms_return.ndi").Length >= Samples * 4); i++)
                    Thread.Sleep(100);
                // Lets frames past the expected count land too, so an output that is too long
                // fails the equality.
                Thread.Sleep(200);
            }
            byte[] sent = File.ReadAllBytes("comms_return.ndi");
            return Enumerable.Range(0, sent.Length / 4).Select(i => BitConverter.ToSingle(sent, i * 4)).ToArray();
        }

        /// <summary>
        /// Zip stops at the shorter array.
        /// </summary>
        static float[] Sum(float[] a, float[] b) => a.Zip(b, (x, y) => x + y).ToArray();

        [Fact]
        public void SendsTheMicrophoneMixedWithTheReceivedSource()
        {
            float[] sent = Capture(line =>
            {
                line.BD_Group("GrpID_0", SourceName, true);
                line.mic_play = true;
            });
            // Exact equality shows that mixing is plain addition at the receiver's default volume
            // of 1.
            Assert.Equal(Sum(Mic, Received), sent);
        }

        [Fact]
        public void MutedMicrophoneMutedSourceAndRemovedSourceEachLeaveTheMix()
        {
            // Without mic_play, only the joined source is on the line.
            Assert.Equal(Received, Capture(line => line.BD_Group("GrpID_0", SourceName, true)));
            Assert.Equal(Mic, Capture(line =>
            {
                line.BD_Group("GrpID_0", SourceName, true);
                line.mic_play = true;
                line.Mute_Source(SourceName);
            }));
            Assert.Equal(Mic, Capture(line =>
            {
                line.BD_Group("GrpID_0", SourceName, true);
                // Passing false removes the source that was just joined.
                line.BD_Group("GrpID_0", SourceName, false);
                line.mic_play = true;
            }));
        }

        [Fact]
        public void OpenTalkbackPutsTheMicrophoneOnTheLineUntilItCloses()
        {
            // An open talkback sends the microphone even though mic_play is not set.
            Assert.Equal(Mic, Capture(line => line.UnMute_BD("CAM1")));
            float[] closed = Capture(line =>
            {
                line.UnMute_BD("CAM1");
                line.UnMute_BD("CAM2");
                line.Mute_BD("CAM1");
                line.Mute_BD("CAM2");
            });
            // With both talkbacks opened and then closed, and no source joined, every sample is
            // zero.
            Assert.All(closed, s => Assert.Equal(0f, s));
        }

        [Fact]
        public void MonoMicrophoneIsSentOnBothChannels()
        {
            // Samples/2*3 bytes are 48000 mono 24-bit samples.
            File.WriteAllBytes("mono.raw", File.ReadAllBytes("mic.raw").Take(Samples / 2 * 3).ToArray());
            Environment.SetEnvironmentVariable("MIC_INPUT", Path.GetFullPath("mono.raw"));
            Environment.SetEnvironmentVariable("MIC_CHANNELS", "1");
            try
            {
                // Each mono sample is repeated on left and right, which gives the 96000 floats
                // that Capture waits for.
                Assert.Equal(Mic.Take(Samples / 2).SelectMany(v => new[] { v, v }), Capture(line => line.mic_play = true));
            }
            finally
            {
                // Restored in finally because later captures read these process-wide variables.
                Environment.SetEnvironmentVariable("MIC_INPUT", Path.GetFullPath("mic.raw"));
                Environment.SetEnvironmentVariable("MIC_CHANNELS", null);
            }
        }

        [Fact]
        public void UsingWaveFileConvertsTheRecordedFile()
        {
            // One whole block of 4800 stereo frames and a shorter remainder, which is skipped.
            byte[] recorded = File.ReadAllBytes("mic.raw").Take(4800 * 6 + 100).ToArray();
            File.WriteAllBytes("AudioSenderBin_toConvert.bin", recorded);
            // Removes any earlier output so that a stale file cannot pass.
            File.Delete("AudioSenderFloat.bin");
            using (MicDeviceAudio line = new MicDeviceAudio(true, 200))
                line.UsingWaveFile();

            byte[] converted = File.ReadAllBytes("AudioSenderFloat.bin");
            float[] floats = Enumerable.Range(0, converted.Length / 4).Select(i => BitConverter.ToSingle(converted, i * 4)).ToArray();
            // Only the whole block is converted, 4800 frames × 2 channels = 9600 floats, and the
            // trailing 100 bytes are dropped.
            Assert.Equal(Mic.Take(9600), floats);
        }
    }
}
