using FindSources;
using Xunit;

namespace TelroVio.Tests
{
    public class AudioSupportTests
    {
        [Fact]
        public void ConvertsToOneChannelAfterTheOther()
        {
            // Two stereo frames: (0x400000, 0xFFFFFF) and (0x800000, 0x000001).
            byte[] data = { 0x00, 0x00, 0x40, 0xFF, 0xFF, 0xFF, 0x00, 0x00, 0x80, 0x01, 0x00, 0x00 };

            Assert.Equal(new[] { 0.5f, -1f, -1 / 8388608f, 1 / 8388608f }, AudioSupport.convertAudioToInterleavedFloatData(2, 6, data, 2, 1));
            Assert.Equal(new float[4], AudioSupport.convertAudioToInterleavedFloatData(2, 6, data, 2, 0));
            Assert.Null(AudioSupport.convertAudioToInterleavedFloatData(3, 6, data, 2, 1));
        }

        [Fact]
        public void SumsAddInPlaceOverTheirRanges()
        {
            float[] dest = { 1, 1, 1, 1 };
            AudioSupport.sumViewsMixer(dest, 2, new float[] { 1, 2, 3 }, 3);
            Assert.Equal(new float[] { 2, 3, 1, 1 }, dest);

            AudioSupport.sumViewToMic(dest, 1, new float[] { 10, 20, 30 }, 1, 2);
            Assert.Equal(new float[] { 2, 23, 31, 1 }, dest);
        }
    }
}
