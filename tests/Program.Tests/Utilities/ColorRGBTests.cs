/*
 * Checks ColorRGB conversion from hue, saturation and lightness, each given from 0 to 1.
 */
using System;
using EltaTo.Utilities.ColorUtilities;
using Xunit;

namespace Program.Tests.Utilities
{
    public class ColorRGBTests
    {
        [Fact]
        public void FromHslGivesTheColourWhoseHslReadsBack()
        {
            ColorRGB cyan = ColorRGB.FromHSL(0.5, 1.0, 0.5);

            Assert.Equal(new byte[] { 0, 255, 255, 255 }, new[] { cyan.R, cyan.G, cyan.B, cyan.A });
            Assert.Equal(0.5f, cyan.H, 3);
            Assert.Equal(1.0f, cyan.S, 3);
            Assert.Equal(0.5f, cyan.L, 3);
        }

        [Fact]
        public void HueOneIsRedLikeHueZero()
        {
            // Hue wraps, so 1.0 lands on the same red as 0.0.
            ColorRGB red = ColorRGB.FromHSL(1.0, 1.0, 0.5);

            Assert.Equal(new byte[] { 255, 0, 0, 255 }, new[] { red.R, red.G, red.B, red.A });
        }

        [Fact]
        public void GreyForNoSaturationAlphaClampedFromAboveOutOfRangeThrows()
        {
            ColorRGB grey = ColorRGB.FromHSLA(0.3, 0.0, 0.5, 2.0);

            // With zero saturation every channel is lightness times 255, which is 127.5, taken as
            // 128. Alpha 2.0 becomes 255, while a negative alpha throws.
            Assert.Equal(new byte[] { 128, 128, 128, 255 }, new[] { grey.R, grey.G, grey.B, grey.A });
            Assert.Throws<OverflowException>(() => ColorRGB.FromHSLA(0.0, 1.0, 0.5, -1.0));
        }
    }
}
