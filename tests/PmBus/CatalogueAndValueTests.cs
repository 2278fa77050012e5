/*
 * Checks the PMBus command catalogue and the PmBusDataValue conversions built on it. The catalogue
 * is a set of public static QuanelinPmbusCommand fields, looked up by command code or by exact
 * name. The value tests trace raw bytes and words through LINEAR11, LINEAR16 with a VOUT_MODE
 * exponent, bit fields, manufacturer-specific byte views and the conversions used by the property
 * grid. A theory checks the fault-response text and the deglitch flag for each chip type and
 * command.
 */
using System.Linq;
using System.Reflection;
using Linear.Common.Protocols.Pmbus;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using PRINOMEX.PropertyStuff;
using Xunit;

namespace PRINOMEX.Tests.PmBus
{
    public class CatalogueAndValueTests
    {
        [Fact]
        public void Catalogue_LoadsWithEveryFieldSetAndFindsByCodeAndName()
        {
            // Every public static field whose type is QuanelinPmbusCommand counts as a catalogue
            // entry, and every one must already be set once the type has loaded.
            var fields = typeof(QuanelinPmbusCommand).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => f.FieldType == typeof(QuanelinPmbusCommand)).ToList();
            Assert.True(fields.Count > 390);
            Assert.All(fields, f => Assert.NotNull(f.GetValue(null)));
            // Two names refer to the same instance, so the catalogue holds aliases.
            Assert.Same(QuanelinPmbusCommand.MFR_PWM_CONFIG_OBDEREN3880MPW, QuanelinPmbusCommand.MFR_PHASE_OBDEREN3880);
            Assert.NotNull(QuanelinPmbusCommand.READ_TEMPERATURE_1.Limits);
            Assert.Equal("MFR_PWM_MODE_OBDEREN3880MPW", QuanelinPmbusCommand.MFR_PWM_MODE_OBDEREN3880MPW.Name);

            Assert.Same(QuanelinPmbusCommand.VOUT_MODE, QuanelinPmbusCommand.GetCommand(ePmbusCommand.VOUT_MODE));
            Assert.Same(QuanelinPmbusCommand.STATUS_WORD, QuanelinPmbusCommand.GetCommand("STATUS_WORD"));
            // Lookup by name is case-sensitive, and an unknown name gives null rather than an
            // exception.
            Assert.Null(QuanelinPmbusCommand.GetCommand("status_word"));
        }

        [Fact]
        public void Value_Linear11AndLinear16WithTheVoutModeExponent()
        {
            var vin = PmBusDataValue.CreateLinearFloat5_11(15.0f);
            // LINEAR11: the top five bits 11010 are exponent -6 and the low eleven bits 0x3C0 are
            // 960, so 960 × 2^-6 = 15.0.
            Assert.Equal((ushort)0xD3C0, vin.WordValue.EntireWord);
            Assert.Equal("D3C0", vin.HexValueString);
            Assert.StartsWith("15", QuanelinPmbusCommand.READ_VIN.ConvertDataValueWithUnits(vin));

            var mode = PmBusDataValue.CreateVOutMode(eVoutMode.Linear, -12);
            // VOUT_MODE puts the mode in bits 7..5 (000 for linear) and the exponent as a five-bit
            // two's complement number, so -12 is 10100 = 0x14.
            Assert.Equal((byte)0x14, mode.ByteValue);
            Assert.Equal(-12, mode.VoutModeData.Exponent);
            Assert.Equal(eVoutMode.Linear, mode.VoutModeData.Mode);
            mode.VoutModeData.Exponent = -13;
            // Changing the exponent through the view writes back into the byte: -13 is 10011 =
            // 0x13.
            Assert.Equal((byte)0x13, mode.ByteValue);

            var vout = PmBusDataValue.CreateWord(0);
            vout.SetLinearFloatValue16(PmBusDataValue.CreateVOutMode(eVoutMode.Linear, -12).VOutExponentValue, 3.3f);
            // 3.3 × 2^12 = 13516.8, and 13517 is the nearest whole number.
            Assert.Equal((ushort)13517, vout.WordValue.EntireWord);
            Assert.Equal(3.3f, vout.GetLinearFloatValue16(-12), 3);
            // 20.0 × 2^12 = 81920 does not fit in an unsigned 16-bit word, so the setter throws.
            Assert.Throws<System.ArgumentOutOfRangeException>(() => vout.SetLinearFloatValue16(-12, 20.0f));
        }

        [Fact]
        public void Value_OperationBitFieldsAndLinear16sCommands()
        {
            var op = PmBusDataValue.CreateByte(0x98);
            Assert.Equal(eOperation.MarginLow, op.OperationValue);
            op.OperationValue = eOperation.SoftOff;
            // Setting the operation mode replaces the whole byte: 0x98 becomes 0x40.
            Assert.Equal((byte)0x40, op.ByteValue);

            var word = PmBusDataValue.CreateWord(0);
            word.SetBitField(6, 2, 2);
            // The expected 0x0040 has bit 6 alone set, and reading with the same first two
            // arguments gives the stored 2 back.
            Assert.Equal((ushort)0x0040, word.WordValue.EntireWord);
            Assert.Equal((ushort)2, word.GetBitField(6, 2));

            var cfg = PmBusDataValue.CreateWord(0x0020);
            Assert.Equal(QuanelinObderen2978MfrConfigDataValue.eDacMode.DacManualHardConnect, cfg.MfrConfigObderen2978Value.dac_mode);

            // VOUT_TRIM/VOUT_CAL_OFFSET: a value is created and shown instead of throwing.
            var modes = new HardCodedModes();
            Assert.Equal(PmBusDataValue.eDataType.LinearFloat16, QuanelinPmbusCommand.VOUT_TRIM.CreateValue(modes).DataType);
            // The Linear5_11 voltage format reads a LINEAR16 word as LINEAR11 (hi-res).
            var vc = QuanelinPmbusCommand.VOUT_COMMAND.CreateValue(modes);
            vc.WordValue.EntireWord = 0xD3C0;
            // The word 0xD3C0 is the LINEAR11 value 15.0 traced above, even though VOUT_COMMAND is
            // a LINEAR16 command.
            Assert.Equal(15.0f, vc.ConvertToUIType(QuanelinPmbusCommand.VOUT_COMMAND, modes));
            Assert.NotNull(QuanelinPmbusCommand.VOUT_TRIM.ConvertDataValueWithUnits(PmBusDataValue.CreateWord(0x2000)));
            // WD_GPIO1_CONFIG (2933): the grid's own value goes back into the word.
            var wd = PmBusDataValue.CreateWord(0x1234);
            var shown = wd.ConvertToUIType(QuanelinPmbusCommand.WD_GPIO1_CONFIG_OBDEREN2933, modes);
            var other = PmBusDataValue.CreateWord(0);
            other.ConvertFromFromUIType(QuanelinPmbusCommand.WD_GPIO1_CONFIG_OBDEREN2933, modes, shown);
            // The value shown in the grid converts back into the original word, so showing and
            // then saving changes nothing.
            Assert.Equal((ushort)0x1234, other.WordValue.EntireWord);
            // The grid may hand the percent-of-VOUT converter a read-only culture.
            Assert.NotNull(new VoutPercentConverter().ConvertTo(null, System.Globalization.CultureInfo.InvariantCulture, 1.5f, typeof(string)));
            // A converter called without a context or a culture still formats.
            Assert.Equal("1.2000", new VoutConverter().ConvertToString(1.2f));
            Assert.NotNull(new VoutPercentConverter().ConvertTo(null, null, 1.5f, typeof(string)));
            // A copied text value keeps its text.
            Assert.Equal("ABC", new PmBusDataValue(new PmBusDataValue("ABC")).StringValue);
        }

        [Fact]
        public void Value_MfrByteViewsOf2978And3880()
        {
            // 0x84 sets both fault logging and PEC, and clearing PEC alone leaves 0x80, so PEC is
            // bit 2 (0x04) of the byte.
            var all = QuanelinObderen2978MfrConfigAllDataValue.Create(0x84);
            Assert.True(all.FaultLogEnabled && all.PecEnabled && !all.VinShareEnable);
            all.PecEnabled = false;
            Assert.Equal((byte)0x80, all.PmbusDataValue.ByteValue);
            // The 3880 view reads PEC from the same 0x04 bit.
            Assert.True(QuanelinMfrConfigAllObderen3880DataValue.Create(0x04).PecEnabled);

            var pwm = PmBusDataValue.CreateByte(0x81);
            Assert.True(pwm.PwmModeObderen3880Value.ILIMIT_USES_HI_RANGE);
            Assert.Equal((byte)1, pwm.PwmModeObderen3880Value.PWM_MODE);
            pwm.PwmModeObderen3880Value.PWM_MODE = 2;
            // Changing PWM_MODE from 1 to 2 leaves bit 7 set, so the hi-range flag lives in bit 7
            // and the mode lives in the low bits.
            Assert.Equal((byte)0x82, pwm.ByteValue);

            var phase = PmBusDataValue.CreateByte(0x83);
            Assert.Equal(eMfrPhase3880.Phase0_120, phase.MfrPhaseObderen3880Value.PHASE);
            Assert.True(phase.MfrPhaseObderen3880Value.CONNECT_CH1_VFB_TO_CH0_DIFFERENTIAL_VFB);
        }

        [Theory]
        [InlineData(eMfrType.Obderen2978, "VOUT_OV_FAULT_RESPONSE", 0x7A, "(0x7A) Deglitched Off,2,Infinite Retry")]
        [InlineData(eMfrType.Obderen2978, "VIN_OV_FAULT_RESPONSE", 0x80, "(0x80) Immediate Off,No Retry")]
        [InlineData(eMfrType.Obderen2974, "OT_FAULT_RESPONSE", 0xB8, "(0xB8) Immediate Off,Retry per MFR_RETRY_COUNT")]
        [InlineData(eMfrType.Obderen3880, "MFR_GPIO_RESPONSE_OBDEREN3880", 0xC0, "(0xC0) Inhibit")]
        [InlineData(eMfrType.Obderen3880, "IOUT_OC_FAULT_RESPONSE", 0x00, "(0x00) Current limit only")]
        public void FaultResponse_TextPerChipAndCommand(eMfrType mfr, string command, byte value, string text)
        {
            var cmd = (QuanelinPmbusCommand)typeof(QuanelinPmbusCommand).GetField(command).GetValue(null);
            Assert.Equal(text, FaultResponseDefinitions.ConvertToString(mfr, cmd, value));
            // In these rows the deglitch flag is expected to be true exactly for the VOUT and IOUT
            // commands.
            Assert.Equal(command.StartsWith("VOUT") || command.StartsWith("IOUT"), FaultResponseDefinitions.IsDeglitched(mfr, cmd));
        }
    }
}
