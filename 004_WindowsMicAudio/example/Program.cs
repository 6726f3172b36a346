using System;
using System.IO;
using System.Linq;
using System.Threading;
using WindowsMicAudio;

namespace WindowsMicAudioExample
{
    /// <summary>
    /// Starts one group's comms line with one received source and the microphone on, stops it,
    /// and prints what was sent.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            string source = args.Length > 0 ? args[0] : "CAMERA1 (comms)";
            using (MicDeviceAudio line = new MicDeviceAudio(true, 200))
            {
                line.BD_Group("GrpID_0", source, true);
                line.mic_play = true;
                line.StartRecording();
                Thread.Sleep(500);
                // The device hands its recorded buffers back when it is stopped.
                line.StopRecording();
                Thread.Sleep(2000);
            }
            byte[] sent = File.ReadAllBytes("comms_return.ndi");
            float[] samples = Enumerable.Range(0, sent.Length / 4).Select(i => BitConverter.ToSingle(sent, i * 4)).ToArray();
            Console.WriteLine("Received source: " + source);
            Console.WriteLine("Sent to comms_return.ndi: " + samples.Length + " samples, peak " + samples.Select(Math.Abs).DefaultIfEmpty().Max());
            Console.WriteLine("First samples: " + string.Join(" ", samples.Take(8)));
        }
    }
}
