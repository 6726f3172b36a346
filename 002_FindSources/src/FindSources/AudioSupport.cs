/*
 * Turns raw audio bytes into float samples and back, mixes float buffers by addition, and appends
 * debug dumps of samples to files in the working directory. The 24-bit path reads each sample with
 * getLeS24, which sign-extends by hand, then divides by divisor so full-scale values land in [-1,
 * 1). The mixing helpers add source into destination in place and keep no state. Each file writer
 * opens, appends to and closes its own stream, except the byte-array WriteToFile, which closes the
 * stream it is handed.
 */
using System;
using System.IO;
using System.Text;
using NAudio.Wave;
namespace FindSources
{
    public static class AudioSupport
    {
        /// <summary>
        /// 2^23 is the magnitude of the most negative signed 24-bit value, so -8388608 maps to -1.0
        /// and 8388607 to just under 1.0. It is a public static field that is not readonly, so
        /// changing it rescales every later conversion.
        /// </summary>
        public static float divisor = 8388608f;

        /// <summary>
        /// Reads packed 24-bit little-endian samples and writes them planar: the first sample of
        /// each frame goes to floatData[frame] and the second to floatData[frame + numAudioFrames]. A frame is
        /// 6 bytes here, so 1024 frames of 6144 bytes give 1024 first-channel values followed by
        /// 1024 second-channel values.
        /// </summary>
        public static unsafe float[] convertAudioToInterleavedFloatData(int numAudioFrames, int m_numBytesPerAudioFrame, byte[] data, int NumChannels, ushort m_volume)
        {
            // Sized for one float per three input bytes, which fits two 24-bit samples per 6-byte
            // frame; the two halves of the array hold the two sample streams one after the other.
            float[] floatData = new float[data.Length / 3];
            try
            {
                int frame = 0;

                // Each pass reads two samples and steps i by m_numBytesPerAudioFrame / NumChannels
                // after each; with 6-byte frames and 2 channels the step is 3 bytes, so one pass
                // consumes one frame.
                for (int i = 0; i < numAudioFrames * m_numBytesPerAudioFrame;)
                {
                    fixed (byte* ptrByte = &data[i])
                    {
                        int valueInt = AudioSupport.getLeS24(ptrByte);
                        // m_volume acts only as a mute, not a gain: any nonzero value scales by 1
                        // and zero silences the sample.
                        floatData[frame] = valueInt / AudioSupport.divisor * ((m_volume != 0) ? 1 : 0);
                        i += m_numBytesPerAudioFrame / NumChannels;
                    }


                    fixed (byte* ptrByte2 = &data[i])
                    {
                        int valueInt = AudioSupport.getLeS24(ptrByte2);

                        // The second sample goes into the upper half, offset by numAudioFrames,
                        // which gives the planar layout.
                        floatData[frame + numAudioFrames] = valueInt / AudioSupport.divisor * ((m_volume != 0) ? 1 : 0);
                        i += m_numBytesPerAudioFrame / NumChannels;

                        frame++;
                    }
                }

                return floatData;
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                // Returns null instead of a partial buffer on any exception, for example when
                // numAudioFrames * m_numBytesPerAudioFrame exceeds data.Length, so callers must
                // check for null.
                return null;
            }
        }

        /// <summary>
        /// Assembles three bytes little-endian into the low 24 bits, then sign-extends by hand:
        /// when bit 23 is set, the ulong mask keeps every bit except bit 23 and 8388608 is
        /// subtracted. Example: bytes FF FF FF give 16777215, clearing bit 23 gives 8388607, and
        /// subtracting gives -1; bytes 00 00 80 give 8388608, then 0, then -8388608.
        /// </summary>
        private static unsafe int getLeS24(byte* ptrByte)
        {
            byte[] array = new byte[3];
            for (int i = 0; i < 3; i++)
            {
                array[i] = ptrByte[i];
            }
            int iValue = array[2];
            iValue <<= 8;
            iValue |= array[1];
            iValue <<= 8;
            iValue |= array[0];

            ulong Value = ulong.Parse(iValue.ToString());
            int result = iValue & (1 << 23);
            int Base = 8388608;
            if (Convert.ToBoolean(result))
            {
                Value &= 18446744073701163007uL;
                iValue = Convert.ToInt32(Value) - Base;
            }
            return iValue;
        }
        /// <summary>
        /// Same conversion as getLeS24, but it builds the 24-bit value with Math.Pow in doubles
        /// instead of shifts; the result is the same for every three-byte input.
        /// </summary>
        private static unsafe int art24(byte* ptrByte)
        {
            byte[] array = new byte[3];
            for (int i = 0; i < 3; i++)
            {
                array[i] = ptrByte[i];
            }
            int iValue = Convert.ToInt32(array[0] + array[1] * Math.Pow(2.0, 8.0) + array[2] * Math.Pow(2.0, 16.0));
            ulong Value = ulong.Parse(iValue.ToString());
            int result = iValue & (1 << 23);
            int Base = 8388608;
            if (Convert.ToBoolean(result))
            {
                Value &= 18446744073701163007uL;
                iValue = Convert.ToInt32(Value) - Base;
            }
            return iValue;
        }

        /// <summary>
        /// Adds source into destination in place over the shorter of the two given sizes, so
        /// neither array is touched past that count; with sizes 512 and 256 only 256 samples are
        /// summed.
        /// </summary>
        public static void sumViewsMixer(float[] destBuffer, int destSize, float[] sourceBuffer, int sourceSize)
        {
            int count = (sourceSize <= destSize) ? sourceSize : destSize;
            for (int i = 0; i < count; i++)
            {
                destBuffer[i] += sourceBuffer[i];
            }
        }

        /// <summary>
        /// Adds count samples from sourceBuffer starting at fsPos into destBuffer starting at
        /// fdPos. Only the arrays' own bounds checks apply, so an out-of-range window throws
        /// IndexOutOfRangeException. sumForMixer has the same body.
        /// </summary>
        public static void sumViewToMic(float[] destBuffer, int fdPos, float[] sourceBuffer, int fsPos, int count)
        {
            for (int i = 0; i < count; i++)
            {
                destBuffer[i + fdPos] += sourceBuffer[i + fsPos];
            }
        }

        public static void sumForMixer(float[] destBuffer, int fdPos, float[] sourceBuffer, int fsPos, int count)
        {
            for (int i = 0; i < count; i++)
            {
                destBuffer[i + fdPos] += sourceBuffer[i + fsPos];
            }
        }

        public static float[] ByteToFloat(byte[] bBuff, int bBuffSize)
        {
            // Trailing bytes beyond a multiple of four are ignored: 10 bytes give 2 floats.
            float[] fBuff = new float[bBuffSize / 4];
            for (int i = 0; i < bBuffSize / 4; i++)
            {
                int x = i * 4;
                fBuff[i] = AudioSupport.bytesToFloat(bBuff[x], bBuff[x + 1], bBuff[x + 2], bBuff[x + 3]);
            }
            return fBuff;
        }

        /// <summary>
        /// Copies the four bytes into the float's memory with b1 at the lowest address, so they are
        /// read in machine byte order, which is little-endian on x86 and x64.
        /// </summary>
        public static unsafe float bytesToFloat(byte b1, byte b2, byte b3, byte b4)
        {
            float result = 0f;
            byte* ptr = (byte*)(&result);
            ptr[3] = b4;
            ptr[2] = b3;
            ptr[1] = b2;
            ptr[0] = b1;
            return result;
        }
        public static void WriteToFile(byte[] data, string fileName, FileStream fs)
        {
            // The using block disposes fs, which is the caller's stream, so the caller cannot
            // write to it again after this returns.
            using (fs)
            {

                for (int i = 0; i < data.Length; i++)
                {
                    // Each byte is written as decimal text followed by a tab, and one newline
                    // follows all the bytes.
                    byte[] title = new UTF8Encoding(true).GetBytes(data[i].ToString() + "\t");
                    fs.Write(title, 0, title.Length);
                }
                byte[] newLine = new UTF8Encoding(true).GetBytes("\n");
                fs.Write(newLine, 0, newLine.Length);
            }
        }

        public static unsafe void WriteToFile(byte* ptrByte, int artOutput, float value)
        {
            // Appends one record per call to BothDataAndFloat.txt in the working directory: a
            // newline, then the three raw bytes as tab-separated decimals, then artOutput and
            // value.
            using (FileStream fs = new FileStream("BothDataAndFloat.txt", FileMode.Append))
            {

                if (fs.CanWrite)
                {
                    byte[] title = new UTF8Encoding(true).GetBytes("\n");
                    fs.Write(title, 0, title.Length);

                    byte[] dataBefore = new byte[3];
                    for (int i = 0; i < 3; i++)
                    {
                        dataBefore[i] = ptrByte[i];
                        title = new UTF8Encoding(true).GetBytes(dataBefore[i].ToString() + "\t");
                        fs.Write(title, 0, title.Length);
                    }

                    title = new UTF8Encoding(true).GetBytes(artOutput.ToString() + "\t");
                    fs.Write(title, 0, title.Length);

                    title = new UTF8Encoding(true).GetBytes(value.ToString());
                    fs.Write(title, 0, title.Length);

                }
            }
        }
        public static void WriteFloatAsBinary(float value)
        {
            using (FileStream fs = new FileStream("Float.bin", FileMode.Append))
            {

                if (fs.CanWrite)
                {
                    // Appends the sign/exponent/mantissa text from FloatToBinary, one line per
                    // value.
                    byte[] title = new UTF8Encoding(true).GetBytes(FloatToBinary(value) + "\n");
                    fs.Write(title, 0, title.Length);
                }
            }
        }
        public static void WriteFloat(float value)
        {
            // Appends the float's four raw bytes as BinaryWriter writes them, little-endian, with
            // no separator between values.
            using (FileStream fs = new FileStream("FloatData.bin", FileMode.Append))
            using (BinaryWriter writer = new BinaryWriter(fs))
            {
                if(writer.BaseStream.CanWrite)
                {
                    writer.Write(value);
                }
            }
        }
        public static string FloatToBinary(float value)
        {
            StringBuilder sb = new StringBuilder();
            byte[] bytes = BitConverter.GetBytes(value);
            foreach (byte b in bytes)
            {
                // Each byte's bits are prepended lowest first, and later bytes end up in front, so
                // on a little-endian machine the string reads the float's 32 bits from most
                // significant down.
                for (int i = 0; i < 8; i++)
                {
                    sb.Insert(0, (b >> i & 1) == 1 ? "1" : "0");
                }
            }
            string newStr = sb.ToString();
            // Splits the string into sign (1 bit), exponent (8 bits) and mantissa (23 bits); 1.0f
            // gives "0 01111111 00000000000000000000000".
            string FloatString = newStr.Substring(0, 1) + " " +
                newStr.Substring(1, 8) + " " + newStr.Substring(9);
            return FloatString;
        }
    }
}
