/*
 * Checks how PMBus status registers are decoded: the text a status command shows in the grid,
 * fault and warning classification with channel flags for each status type, and the status word's
 * summary. Commands are looked up by name among the static fields of QuanelinPmbusCommand.
 */
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.Domain.Protocols.SmBus;
using Xunit;

namespace PRINOMEX.Tests.PmBus
{
    public class StatusDecodingTests
    {
        /// <summary>
        /// Each text is the raw value in hex followed by the names of its set bits. Zero prints as
        /// 0x0 with "No Faults", and STATUS_VOUT and the manufacturer register repeat the value
        /// inside the parentheses.
        /// </summary>
        [Theory]
        [InlineData("STATUS_BYTE", 0x41, "0x41 (NONE_OF_THE_ABOVE, OFF)")]
        [InlineData("STATUS_WORD", 0x8040, "0x8040 (OFF, VOUT_FAULTS_OR_WARNINGS)")]
        [InlineData("STATUS_WORD", 0x0000, "0x0 (No Faults)")]
        [InlineData("STATUS_VOUT", 0x90, "0x90 ((0x90) VOUT_OV_FAULT, VOUT_UV_FAULT)")]
        [InlineData("STATUS_CML", 0x20, "0x20 (CML_PEC_FAILED)")]
        [InlineData("STATUS_MFR_SPECIFIC_OBDEREN2978", 0x81, "0x81 ((0x81) WATCHDOG_FAULT, DISCHARGE_FAULT)")]
        public void StatusCommand_TextInTheGrid(string command, int word, string text)
        {
            // GetValue(null) reads the field because it is static.
            var cmd = (QuanelinPmbusCommand)typeof(QuanelinPmbusCommand).GetField(command).GetValue(null);
            Assert.Equal(text, cmd.ConvertDataValueWithUnits(PmBusDataValue.CreateWord((ushort)word)));
        }

        [Fact]
        public void Status_FaultsWarnsAndChannelFlags()
        {
            // The OFF bit alone (0x40) counts as a warning, not a fault. Adding bit 0 (0x41) makes
            // it a fault.
            Assert.True(StatusByte.Create(0x40).AnyWarns && !StatusByte.Create(0x40).AnyFaults);
            Assert.True(StatusByte.Create(0x41).AnyFaults);

            var vout = StatusVOut.Create(0x40);
            Assert.True(vout.AnyWarns && !vout.AnyFaults);
            Assert.Equal(eChannelFaults.VOUT_OV_WARN, vout.GetChannelFaults());

            // 0xC0 sets bits 7 and 6, which give an over-temperature fault and warning together.
            var temp = StatusTemperature.Create(0xC0);
            Assert.True(temp.AnyFaults && temp.AnyWarns);
            Assert.Equal(eChannelFaults.OT_FAULT | eChannelFaults.OT_WARN, temp.GetChannelFaults());
            Assert.True(StatusInput.Create(0x10).AnyFaults && StatusInput.Create(0x20).AnyWarns);
            Assert.True(StatusIOut.Create(0x80).AnyFaults && StatusIOut.Create(0x20).AnyWarns && !StatusIOut.Create(0x20).AnyFaults);
            // 0xA0 sets bit 5, which the text case shows as CML_PEC_FAILED, plus bit 7, which maps
            // to the invalid-command flag.
            Assert.Equal(eChannelFaults.CML_PEC_FAILED | eChannelFaults.CML_INVALID_COMMAND, StatusCml.Create(0xA0).GetChannelFaults());
            Assert.True(StatusMfrSpecificObderen2978.Create(0x01).GetChannelFaults().HasFlag(eChannelFaults.WATCHDOG_FAULT));
            Assert.NotEqual("", StatusMfrSpecificObderen3880.Create(0x01).ToString());
        }

        [Fact]
        public void StatusWord_OffAloneIsNoFaultButStillListed()
        {
            var offOnly = new QuanelinPmbusStatusWord(new SmBusWord(0x0040));
            // 0x0040 holds only OFF: it is not counted as a fault, yet the summary still names it.
            // 0x8000 alone summarises as "No Faults", while 0x8020 adds bit 5 and counts as a
            // fault.
            Assert.False(offOnly.AnyFaultBesidesOutputDisabled);
            Assert.Equal("OFF", offOnly.FaultSummary);
            var vout = new QuanelinPmbusStatusWord(new SmBusWord(0x8020));
            Assert.True(vout.AnyFaultBesidesOutputDisabled && vout.VOUT_FAULTS_OR_WARNINGS);
            Assert.Equal("No Faults", new QuanelinPmbusStatusWord(new SmBusWord(0x8000)).FaultSummary);
        }
    }
}
