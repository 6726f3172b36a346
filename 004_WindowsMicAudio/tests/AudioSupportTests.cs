/*
 * Checks the conversion and mixing helpers of AudioSupport by their outputs: 24-bit little-endian
 * samples become floats over 2^23, and sums add one float range into another in place.
 */
using WindowsMicAudio;
using Xunit;

namespace WindowsMicAudio.Tests
{
    public class AudioSupportTests
    {
        [Fact]
        public void ConvertsLittleEndian24BitSamplesGatedByVolume()
        {
            // 0x400000, 0xFFFFFF (-1), 0x800000 (the most negative), 0x000001
            byte[] data = { 0x00, 0x00, 0x40, 0xFF, 0xFF, 0xFF, 0x00, 0x00, 0x80, 0x01, 0x00, 0x00 };

            // Volume 50 leaves samples unscaled, so 0x400000 / 8388608 gives 0.5 and 0x800000
            // gives -1.
            Assert.Equal(new[] { 0.5f, -1 / 8388608f, -1f, 1 / 8388608f }, AudioSupport.convertAudioToInterleavedFloatData(2, 6, data, 2, 50));
            // Volume 0 gives zeros of full length, not null.
            Assert.Equal(new float[4], AudioSupport.convertAudioToInterleavedFloatData(2, 6, data, 2, 0));
            // More frames than the data holds: no partial result.
            Assert.Null(AudioSupport.convertAudioToInterleavedFloatData(3, 6, data, 2, 50));
        }

        [Fact]
        public void SumsAddInPlaceOverTheirRanges()
        {
            float[] dest = { 1, 1, 1, 1 };
            // Only the first three places change: 1+1, 1+2 and 1+3, while dest[3] stays 1.
            AudioSupport.sumViewsMixer(dest, 4, new float[] { 1, 2, 3 }, 3);
            Assert.Equal(new float[] { 2, 3, 4, 1 }, dest);

            // Adds source[1..2] at dest[2..3]: 4+20 gives 24 and 1+30 gives 31.
            AudioSupport.sumViewToMic(dest, 2, new float[] { 10, 20, 30 }, 1, 2);
            Assert.Equal(new float[] { 2, 3, 24, 31 }, dest);
        }
    }
}
