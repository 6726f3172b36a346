/*
 * Checks that the licence gate refuses in the test environment, and pins down how Helper splits
 * and classifies source names and reads flag strings.
 */
using System;
using HelloWorld;
using Xunit;

namespace TelroVio.Tests
{
    public class LicenceAndHelperTests
    {
        [Fact]
        public void TheLicenceGateRefuses()
        {
            // Neither activated nor on trial, so the main window ends the program at its gate.
            Assert.NotEqual(0, HWorld.DNA_ProtectionOK_API());
        }

        [Fact]
        public void SourceNamesSplitIntoHostAndSource()
        {
            Assert.Equal("CAM1", Helper.trimNdiSourceName("CAM1 (video)"));
            Assert.Equal("CAM1", Helper.trimNdiSourceName("CAM1"));
            // A name with nothing before the bracket, or with no bracket at all, comes back whole.
            Assert.Equal("(video)", Helper.trimNdiSourceName("(video)"));
            Assert.Equal("CAM1", Helper.GetHostName(" CAM1 (video)"));
            // GetHostName trims the leading space and throws when the name has no bracketed part.
            Assert.Throws<ArgumentOutOfRangeException>(() => Helper.GetHostName("CAM1"));
            // GetCommsSource replaces the bracketed part with (COMMS).
            Assert.Equal("CAM1 (COMMS)", Helper.GetCommsSource("CAM1 (video)"));
            // IsSameHost compares hosts without regard to case.
            Assert.True(Helper.IsSameHost("cam1 (video)", "CAM1 (meldefen comms)"));
            Assert.False(Helper.IsSameHost("CAM1 (video)", "CAM2 (video)"));
        }

        [Fact]
        public void SourceKindsAndTallyFlags()
        {
            Assert.True(Helper.IsMeldeFenComms("HOST (MeldeFen Comms)"));
            Assert.False(Helper.IsMeldeFenComms("HOST (MeldeFen)"));
            Assert.True(Helper.IsMeldeFen("HOST (Camera)"));
            Assert.True(Helper.IsMeldeFen("HOST (SDI 1)"));
            Assert.False(Helper.IsMeldeFen("HOST (Studio)"));
            Assert.True(Helper.convertFromBooleanString("true"));
            // Only lowercase "true" converts to true; "True" and null both give false.
            Assert.False(Helper.convertFromBooleanString("True"));
            Assert.False(Helper.convertFromBooleanString(null));
        }
    }
}
