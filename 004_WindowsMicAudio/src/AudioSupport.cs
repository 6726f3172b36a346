/*
 * Converts packed little-endian 24-bit PCM into float samples, sums float buffers in place, and
 * dumps raw bytes and floats to files for inspection. convertAudioToInterleavedFloatData walks a
 * byte block two samples at a time. It decodes each 3-byte sample with getLeS24 and scales it by
 * divisor into the range -1 to just under 1. The sum helpers add one float array into another,
 * using offsets and counts given by the caller.
 */
using System;
using System.IO;
using System.Text;

namespace WindowsMicAudio
{
    public static class AudioSupport
    {
        //helper variable: If you're using 8 bit signed short values, just arbitrarily set this value to 128
        public static float divisor = 8388608; //24bit = 8388608

        /// <summary>
        /// Reads three bytes at ptrByte, least significant first, and returns the signed sample, so
        /// the caller must supply three readable bytes. Example: bytes 0x00, 0x00, 0x40 give
        /// 0x400000 = 4194304, which has bit 23 clear and is returned unchanged.
        /// </summary>
        private static unsafe int getLeS24(byte* ptrByte)
        {
            byte[] array = new byte[3];
            //union conversion
            for (int i = 0; i < 3; i++) array[i] = ptrByte[i];
            int iValue = array[2];
            iValue = (iValue <<= 8) | array[1];
            iValue = (iValue <<= 8) | array[0];
            //END union conversion

            int Bit24Rec;
            ulong Value;
            // Bit 23 is the sign bit of a 24-bit sample. When it is set, the masked value minus
            // 8388608 is returned as the negative result.
            Bit24Rec = 1 << 23;
            Value = ulong.Parse(iValue.ToString());
            int result = iValue & Bit24Rec;
            int Base = 8388608;
            if (Convert.ToBoolean(result))  // negative 
            {
                Value = Value & 18446744073701163007;
                int iValue2 = Convert.ToInt32(Value) - Base;
                return iValue2;
            }
            else
            {
                return iValue;
            }
        }
        /// <summary>
        /// Gives the same result as getLeS24, but builds the value with powers of two instead of
        /// shifts.
        /// </summary>
        private static unsafe int art24(byte* ptrByte)
        {
            byte[] array = new byte[3];
            for (int i = 0; i < 3; i++) array[i] = ptrByte[i];
            int iValue = Convert.ToInt32(array[0] + ((array[1]) * Math.Pow(2, 8) + (array[2]) * Math.Pow(2, 16)));

            int Bit24Rec;
            ulong Value;
            Bit24Rec = 1 << 23;
            Value = ulong.Parse(iValue.ToString());
            int result = iValue & Bit24Rec;
            int Base = 8388608;
            if (Convert.ToBoolean(result))  // negative 
            {
                Value = Value & 18446744073701163007;
                int iValue2 = Convert.ToInt32(Value) - Base;
                return iValue2;
            }
            else
            {
                return iValue;
            }
        }
        /// <summary>
        /// Returns one float per 3-byte sample for numAudioFrames frames, or null if any step
        /// throws. Each loop pass decodes two samples and steps m_numBytesPerAudioFrame /
        /// NumChannels bytes after each one. With 480 frames, 6 bytes per frame and 2 channels, it
        /// reads 2880 bytes and fills 960 floats, keeping their interleaved order.
        /// </summary>
        public static unsafe float[] convertAudioToInterleavedFloatData(int numAudioFrames, int m_numBytesPerAudioFrame, byte[] data, int NumChannels, ushort m_volume)
        {
            // Sized by data.Length / 3, so data should hold exactly the bytes of numAudioFrames
            // frames. Any extra bytes leave zero entries at the end.
            float[] floatData = new float[data.Length / 3];
            try
            {
                int ii = 0;
                int i = 0;
                while (i < numAudioFrames * m_numBytesPerAudioFrame)
                {
                    fixed (byte* ptrByte = &data[i])
                    {
                        int valueInt = getLeS24(ptrByte);
                        // m_volume only gates the signal: zero silences the sample, and any other
                        // value passes it unscaled.
                        floatData[ii++] = (valueInt / divisor) * (m_volume == 0 ? 0 : 1);
                        i += m_numBytesPerAudioFrame / NumChannels;
                    }
                    fixed (byte* ptrByte = &data[i])
                    {
                        int valueInt = getLeS24(ptrByte);
                        floatData[ii++] = (valueInt / divisor) * (m_volume == 0 ? 0 : 1);
                        i += m_numBytesPerAudioFrame / NumChannels;
                    }
                }
                return floatData;
            }
            catch (Exception ex)
            {
                string message = ex.Message;
            }
            return null;
        }
        /// <summary>
        /// Adds the first min(sourceSize, destSize) elements of sourceBuffer into destBuffer in
        /// place. For example, sizes 960 and 480 add 480 values.
        /// </summary>
        public static void sumViewsMixer(float[] destBuffer, int destSize, float[] sourceBuffer, int sourceSize)
        {
            int count = sourceSize <= destSize ? sourceSize : destSize;

            for (var i = 0; i < count; i++)
            {
                destBuffer[i] += sourceBuffer[i];
            }
        }
        /// <summary>
        /// Adds count values from sourceBuffer, starting at fsPos, into destBuffer, starting at
        /// fdPos. Both ranges must lie inside their arrays, or the loop throws after some writes
        /// have already happened. sumForMixer below does the same thing.
        /// </summary>
        public static void sumViewToMic(float[] destBuffer, int fdPos, float[] sourceBuffer, int fsPos, int count)
        {
            for (var i = 0; i < count; i++)
            {
                destBuffer[i + fdPos] += sourceBuffer[i + fsPos];
            }
        }
        public static void sumForMixer(float[] destBuffer, int fdPos, float[] sourceBuffer, int fsPos, int count)
        {
            for (var i = 0; i < count; i++)
            {   
                destBuffer[i + fdPos] += sourceBuffer[i + fsPos];
            }
        }
        /// <summary>
        /// Reads consecutive 4-byte groups as floats, returning bBuffSize / 4 of them; any 1 to 3
        /// trailing bytes are ignored.
        /// </summary>
        public static float[] ByteToFloat(byte[] bBuff, int bBuffSize)
        {
            float[] fBuff = new float[bBuffSize/4];
            for (var i = 0; i < bBuffSize/4; i++)
            {
                int x = i * 4;
                fBuff[i] = AudioSupport.bytesToFloat(bBuff[x], bBuff[(x) + 1], bBuff[(x) + 2], bBuff[(x) + 3]);
            }
            return fBuff;
        }

        /// <summary>
        /// Puts b1 at the lowest address of the float and b4 at the highest, so on a little-endian
        /// machine b1 is the least significant byte of the IEEE 754 value.
        /// </summary>
        public static unsafe float bytesToFloat(byte b1, byte b2, byte b3, byte b4)
        {
            float output = 0;

            byte* numPtr = (byte*)&output;
            *(numPtr + 3) = b4;
            *(numPtr + 2) = b3;
            *(numPtr + 1) = b2;
            *(numPtr + 0) = b1;

            return output;
        }
        /// <summary>
        /// Writes each byte as decimal text followed by a tab, then one newline. The using block
        /// disposes the stream passed in, so fs cannot be written to after this returns.
        /// </summary>
        public static void WriteToFile(byte[] data, string fileName, FileStream fs)
        {
            using (fs)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    Byte[] textByte = new UTF8Encoding(true).GetBytes(data[i].ToString() + "\t");
                    fs.Write(textByte, 0, textByte.Length);
                }
                Byte[] newline = new UTF8Encoding(true).GetBytes("\n");
                fs.Write(newline, 0, newline.Length);
            }
        }
        /// <summary>
        /// Appends to BothDataAndFloat.txt one record holding the three bytes at ptrByte, then
        /// artOutput, then value, separated by tabs. The newline is written first, so each record
        /// starts on a new line.
        /// </summary>
        public static unsafe void WriteToFile(byte *ptrByte, int artOutput, float value)
        {
            using (FileStream fs = new FileStream("BothDataAndFloat.txt", FileMode.Append))
            {
                if (fs.CanWrite)
                {
                    Byte[] newline = new UTF8Encoding(true).GetBytes("\n");
                    fs.Write(newline, 0, newline.Length);


                    byte[] array = new byte[3];
                    for (int i = 0; i < 3; i++)
                    {
                        array[i] = ptrByte[i];
                        Byte[] textByte = new UTF8Encoding(true).GetBytes(array[i].ToString() + "\t");
                        fs.Write(textByte, 0, textByte.Length);
                    }

                    Byte[] artByte = new UTF8Encoding(true).GetBytes(artOutput.ToString() + "\t");
                    fs.Write(artByte, 0, artByte.Length);

                    Byte[] valueByte = new UTF8Encoding(true).GetBytes(value.ToString());
                    fs.Write(valueByte, 0, valueByte.Length);
                }
            }
        }

        /// <summary>
        /// Appends the text bit pattern of value, one value per line.
        /// </summary>
        public static void WriteFloatAsBinary(float value)
        {
            using (FileStream fs = new FileStream("Float.bin", FileMode.Append))
            {
                if (fs.CanWrite)
                {
                    Byte[] valueByte = new UTF8Encoding(true).GetBytes(FloatToBinary(value) + "\n");
                    fs.Write(valueByte, 0, valueByte.Length);
                }
            }
        }

        /// <summary>
        /// Appends the raw 4-byte float rather than text, so the file can be read back as a float
        /// array.
        /// </summary>
        public static void WriteFloat(float value)
        {
            using (FileStream fs = new FileStream("FloatData.bin", FileMode.Append))
            using (BinaryWriter writer = new BinaryWriter(fs))
            {
                if (writer.BaseStream.CanWrite)
                {
                    writer.Write(value); // write the result

                }
                return;
            }
        }

        /// <summary>
        /// Inserting each bit at position 0 reverses both the byte order from BitConverter and the
        /// bit order within each byte. On a little-endian machine this gives the most significant
        /// bit first. The result is split into sign, 8 exponent bits and 23 mantissa bits; for
        /// example, 1.0f gives "0 01111111 00000000000000000000000".
        /// </summary>
        public static string FloatToBinary(float value)
        {
            // convert it to string
            StringBuilder result = new StringBuilder();
            foreach (var byt in BitConverter.GetBytes(value))
            {
                for (int i = 0; i < 8; i++)
                    result.Insert(0, ((byt >> i) & 1) == 1 ? "1" : "0");
            }
            string ret = result.ToString();
            return ret.Substring(0, 1) + " " + ret.Substring(1, 8) + " " + ret.Substring(9);
        }
    }
}
