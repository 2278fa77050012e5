/*
 * Checks the PMBus number conversions in QuanelinNumberTransforms: Linear11 words (5-bit signed
 * exponent, 11-bit signed mantissa), Linear16 with a fixed exponent, and the bit-field helpers.
 */
using Linear.Common.PmbusNumLib;
using Xunit;

namespace PRINOMEX.Tests.PmBus
{
    public class NumberTransformsTests
    {
        [Theory]
        [InlineData((ushort)0xD3C0, 15.0f)]
        [InlineData((ushort)0x03E8, 1000.0f)]
        [InlineData((ushort)0xF7FF, -0.25f)]
        public void Linear11_DecodesAndRoundTrips(ushort word, float value)
        {
            // 0xD3C0 has exponent 11010 = -6 and mantissa 0x3C0 = 960, so 960·2⁻⁶ = 15. 0xF7FF has
            // exponent -2 and mantissa -1, giving -0.25.
            Assert.Equal(value, QuanelinNumberTransforms.LinearFloatingPointValue(word));
            Assert.Equal(value, QuanelinNumberTransforms.LinearFloatingPointValue(QuanelinNumberTransforms.FloatingPointToLinearWord5_11(value)));
        }

        [Fact]
        public void Linear11_EncodeRules()
        {
            Assert.Equal((ushort)0xD3C0, QuanelinNumberTransforms.FloatingPointToLinearWord5_11(15.0f));
            Assert.Equal((ushort)0, QuanelinNumberTransforms.FloatingPointToLinearWord5_11(0.0f));
            // One mantissa step at exponent -6 is 2⁻⁶ = 0.015625 up or down from 15.
            Assert.Equal(15.015625f, QuanelinNumberTransforms.NextLinear5_11Value(0xD3C0, true));
            Assert.Equal(14.984375f, QuanelinNumberTransforms.NextLinear5_11Value(0xD3C0, false));
        }

        [Fact]
        public void Linear16_RoundsAndClamps()
        {
            // With exponent -12, 3.3·4096 = 13516.8, which rounds to 13517. 20·4096 = 81920 clamps
            // to 0xFFFF and a negative value clamps to 0.
            Assert.Equal((ushort)13517, QuanelinNumberTransforms.FloatingPointToLinearWord16(3.3f, -12));
            Assert.Equal((ushort)0xFFFF, QuanelinNumberTransforms.FloatingPointToLinearWord16(20.0f, -12));
            Assert.Equal((ushort)0, QuanelinNumberTransforms.FloatingPointToLinearWord16(-1.0f, -12));
        }

        [Fact]
        public void BitFields_CountFromTheTopBit()
        {
            // The arguments are the top bit and the width. Bits 6..5 of 0x0040 are 10, i.e. 2, and
            // clearing bits 5..4 of 0xFFFF leaves 0xFFCF.
            Assert.Equal((ushort)2, QuanelinNumberTransforms.GetBitField(0x0040, 6, 2));
            ushort w = 0xFFFF;
            QuanelinNumberTransforms.SetBitField(ref w, 5, 2, 0);
            Assert.Equal((ushort)0xFFCF, w);
            Assert.True(QuanelinNumberTransforms.BitSet(0x8000, QuanelinNumberTransforms.eBit.Bit15));
            Assert.False(QuanelinNumberTransforms.BitSet(0x8000, QuanelinNumberTransforms.eBit.Bit14));
            // Bits 4..0 of 0x14 are 10100 = 20, which as a 5-bit signed number is 20 - 32 = -12.
            Assert.Equal(-12, QuanelinNumberTransforms.BitsToSignedInt(0x14, 4, 5));
            Assert.Equal(3, QuanelinNumberTransforms.BitsToSignedInt(0xE3));
        }
    }
}
