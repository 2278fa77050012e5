/*
 * Decodes hand-built fault log blocks for the 2978, 2974 and 3880 types through their result
 * classes, then checks the text report, the loop or event objects and the time table. A further
 * test drives a simulated 2978 into an over-voltage shutdown and reads the log it keeps.
 * SimulatedChip changes the supported type in AppPreferences before it creates a chip, so the
 * constructor saves the old type and Dispose restores it. The AppPreferences collection keeps
 * these tests from running alongside others that change it. Block and Word build the raw logs,
 * with multi-byte values stored high byte first.
 */
using System;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using PRINOMEX.PropertyStuff;
using Xunit;
using SystemFactory = OBDEREN.PRINOMEX.Domain.Protocols.PmBus.QuanelinPmbusSystemFactory;

namespace PRINOMEX.Tests.FaultLog
{
    /// <summary>
    /// Fault logs of the three device types decoded into their reports, and the fault log a
    /// simulated chip keeps.
    /// </summary>
    [Collection("AppPreferences")]
    public class FaultLogTests : IDisposable
    {
        private readonly eMfrType _oldType = AppPreferences.Instance.SingleSupportedMfrType;

        public void Dispose()
        {
            AppPreferences.Instance.SingleSupportedMfrType = _oldType;
        }

        static IChip SimulatedChip(eMfrType type)
        {
            AppPreferences.Instance.SingleSupportedMfrType = type;
            // Creates a single-device system at address 0xB0, page 0, and keeps its first chip.
            return SystemFactory.CreateSingleDeviceSystem(new PmBusAddress(0xB0, 0), true, false, true, 1)[0];
        }

        /// <summary>Position byte, then 100000 ticks of 200us (20 s) high byte first.</summary>
        static byte[] Block(int size, byte position)
        {
            // Other bytes stay zero, so only the fields a test sets hold values. Bytes 4-6 hold
            // 0x0186A0 = 100000.
            byte[] b = new byte[size];
            b[0] = position;
            b[4] = 0x01; b[5] = 0x86; b[6] = 0xA0;
            return b;
        }

        static void Word(byte[] b, int at, ushort w)
        {
            // Example: Word(b, 9, 0x4800) stores 0x48 in b[9] and 0x00 in b[10].
            b[at] = (byte)(w >> 8);
            b[at + 1] = (byte)w;
        }

        [Fact]
        public void SimulatedChipKeepsTheLogOfAnOverVoltageShutdown()
        {
            IChip chip = SimulatedChip(eMfrType.Obderen2978);
            IDevicePage page = chip.DevicePages[0];
            // A fresh simulated chip has no over-voltage entry in its log.
            Assert.DoesNotContain("VOUT_OV_FAULT", page.MFR_FAULT_LOG_READ().ToString());

            page.VOUT_COMMAND = 1.8f;
            page.VOUT_OV_FAULT_LIMIT = 2.0f;
            page.VOUT_OV_WARN_LIMIT = 2.4f;
            chip.Transport.WriteCommandValue(page.Address, QuanelinPmbusCommand.VOUT_OV_FAULT_RESPONSE, PmBusDataValue.CreateByte(0x80));
            chip.Transport.WriteCommandValue(page.Address, QuanelinPmbusCommand.OPERATION, new PmBusDataValue((byte)0x80));
            chip.Wait(0.001);
            // The waits advance simulated time. Once VOUT_COMMAND moves to 2.2 V, past the 2.0 V
            // fault limit, the output is found off.
            page.VOUT_COMMAND = 2.2f;
            chip.Wait(0);
            chip.Wait(1);
            Assert.False(page.IsOutputEnabled());

            // The log is read through page 1 yet records the shutdown of page 0, with Position
            // Last 0 pointing at VOUT0.
            var log = (IMfrFaultLogReadResultObderen2978)chip.DevicePages[1].MFR_FAULT_LOG_READ();
            string report = log.ToString();
            Assert.Equal(0, log.PositionLast);
            Assert.Contains("Position Last: 0 (0x00), VOUT0 STATUS_MFR", report);
            Assert.Contains("STATUS_VOUT: \\cf1 (0x80) VOUT_OV_FAULT", report);
            Assert.Contains("MFR_VOUT_PEAK (PAGE 0): 2.", report);     // the ramp crossed 2.0 V
            Assert.Contains("READ_VOUT: \\cf1 (0x", report);
            // The stopped loop holds page 0 only.
            Assert.Equal("VOUT0", log.Loops[0].GetValidObject("VOUT0").Name);
            Assert.Null(log.Loops[0].GetValidObject("VOUT1"));
            Assert.True(log.TimeStamp.SharedTime200us > 0);
        }

        [Fact]
        public void Obderen2978LogWithHiResChannelAndStoppedLoopDecodes()
        {
            IChip chip = SimulatedChip(eMfrType.Obderen2978);
            byte[] b = Block(237, 1);
            Word(b, 7 + 2, 0x4800);                 // VOUT peak page 1: 2.25 V (LINEAR16, 2^-13)
            // Loops are 35 bytes long and start at offset 27, so loop 5 starts at 27 + 5 * 35 =
            // 202 and its READ_VIN lands on bytes 235-236, the last two of the 237-byte block.
            int loop0 = 27, loop5 = 27 + 5 * 35;
            b[loop0 + 4] = 0x01;                    // VOUT1 STATUS_MFR: WATCHDOG_FAULT
            b[loop0 + 5] = 0x40;                    // VOUT1 STATUS_VOUT: OV warning
            Word(b, loop0 + 6, 0xBB00);             // VOUT1 READ_VOUT, hi-res: LINEAR11 1.5 V
            Word(b, loop5 + 32 + 1, 0xD300);        // oldest loop READ_VIN: 12 V

            // The report treats channel 1, named by e8ChannelBitMask.chan1, as hi-res, so its
            // READ_VOUT is read as Linear 5 11.
            var result = new FaultLogReadResultObderen2978(chip, FaultLogObderen2978.Create(b), true, true, e8ChannelBitMask.chan1, b);
            string report = result.ToString();
            // 20.0000s is the 100000 ticks from Block at 200 us each.
            Assert.Contains("Up-Time: 0000 Days, 00h : 00m : 20.0000s", report);
            Assert.Contains("Position Last: 1 (0x01), VOUT1 STATUS_MFR", report);
            Assert.Contains("MFR_VOUT_PEAK (PAGE 1): 2.25 V", report);
            Assert.Contains("STATUS_MFR: \\cf1 (0x01) WATCHDOG_FAULT", report);
            Assert.Contains("(0xBB00) 1.5 V (hi-res uses Linear 5 11 format)", report);
            Assert.Contains("\\cf1 Loop 0:", report);
            // Loop 0 stopped after VOUT1; the oldest loop keeps only VOUT2..VIN.
            Assert.Equal(6, result.Loops.Length);
            Assert.DoesNotContain("VOUT2", result.Loops[0].ToString());
            Assert.DoesNotContain("VOUT1", result.Loops[5].ToString());
            Assert.Contains("READ_VIN: \\cf2 12 V", result.Loops[5].ToString());

            string table = result.ToTimeTableString();
            // The time column counts back by loop: loop 0 is at 0 and the oldest loop, loop 5, at
            // -5.
            Assert.Contains("0\tVOUT1 READ_VOUT\t1.5\n", table);
            Assert.Contains("-5\tVIN READ_VIN\t12\n", table);
            Assert.StartsWith("{\\rtf1", result.ToRtfString());
        }

        [Fact]
        public void Obderen2974LogDecodesPeaksLoopsAndTimeTable()
        {
            IChip chip = SimulatedChip(eMfrType.Obderen2974);
            // Position byte 4. The block holds 27 header bytes plus 12 loops of 19 bytes: 27 + 12
            // * 19 = 255.
            byte[] b = Block(255, 4);
            Word(b, 7 + 2 * 3, 0x3000);             // VOUT peak page 3: 1.5 V
            Word(b, 15 + 2 * 1, 0xF014);            // IOUT peak page 1: 5 A
            Word(b, 23, 0xD300);                    // VIN peak: 12 V
            Word(b, 25, 0x002D);                    // temperature peak: 45 C
            int loop1 = 27 + 19;
            b[loop1 + 12 + 1] = 0x10;               // loop 1 VOUT3 STATUS_VOUT: UV fault
            Word(b, loop1 + 12 + 2, 0x1000);        // loop 1 VOUT3 READ_VOUT: 0.5 V
            b[loop1 + 16] = 0x08;                   // loop 1 STATUS_INPUT: VIN UV fault

            // TimedOut is false because the block does not end in a long run of 0xFF bytes.
            var result = new FaultLogReadResultObderen2974(chip, FaultLogObderen2974.Create(b), true, false, b);
            string report = result.ToString();
            Assert.False(result.TimedOut);
            Assert.Contains("Position Last: 4 (0x04)", report);
            Assert.Contains("MFR_VOUT_PEAK (PAGE 3): 1.5 V", report);
            Assert.Contains("MFR_IOUT_PEAK (PAGE 1): 5 A", report);
            Assert.Contains("MFR_VIN_PEAK: 12 V", report);
            Assert.Contains("MFR_TEMPERATURE_PEAK: 45 \u00B0C", report);
            Assert.Equal(12, result.Loops.Length);
            Assert.Contains("STATUS_VOUT: \\cf1 (0x10) VOUT_UV_FAULT", result.Loops[1].ToString());
            // The report marks loop 1, which holds faults, with \cf1 and the loop 2 without faults
            // with \cf2.
            Assert.Contains("\\cf1 Loop 1:", report);
            Assert.Contains("\\cf2 Loop 2:", report);

            string table = result.ToTimeTableString();
            Assert.Contains(TimeTableRow.ColumnsString, table);
            Assert.Contains("-1\tVOUT3 READ_VOUT\t0.5\n", table);
            Assert.Contains("-1\tVIN STATUS_INPUT\t(0x08) ", table);
        }

        [Fact]
        public void Obderen3880LogDecodesEventsWithStatusText()
        {
            IChip chip = SimulatedChip(eMfrType.Obderen3880);
            // A 162-byte 3880 block with position 0; events start at offset 27.
            byte[] b = Block(162, 0);
            Word(b, 7, 0x1800);                     // MFR_VOUT_PEAK page 0: 1.5 V (2^-12)
            int ev = 27;
            b[ev + 10] = 0x80;                      // page 1 STATUS_VOUT: OV fault
            b[ev + 13] = 0x80;                      // page 1 STATUS_MFR_SPECIFIC: OT fault
            Word(b, ev + 14, 0x2000);               // page 1 READ_VOUT: 2 V
            Word(b, ev + 21, 0xD300);               // READ_VIN: 12 V

            var result = new FaultLogReadResultObderen3880(chip, FaultLogObderen3880.Create(b), true, b);
            string report = result.ToString();
            // Unlike the 2978, the 3880 report prints the up-time as a tick count, not as days and
            // seconds.
            Assert.Contains("Up-Time: 100,000 Ticks (200us each)", report);
            Assert.Contains("MFR_VOUT_PEAK (PAGE 0): 1.5 V", report);
            Assert.Contains("Event n:", report);
            Assert.Contains("Event n-4:", report);
            Assert.Contains("STATUS_VOUT (PAGE 1): \\cf1 (0x80) VOUT_OV_FAULT", report);
            Assert.Contains("STATUS_MFR_SPECIFIC (PAGE 1): \\cf1 (0x80) OT_FAULT", report);
            Assert.Contains("READ_VOUT (PAGE 1): \\cf1 2 V", report);
            Assert.Contains("READ_VIN: \\cf2 12 V", report);
        }

        [Fact]
        public void LogCutOffByTheChipTimingOutIsFlagged()
        {
            IChip chip = SimulatedChip(eMfrType.Obderen2974);
            byte[] b = Block(255, 0);
            // Bytes 244-254 are the last 11 bytes of the 255-byte block.
            for (int i = 244; i < 255; i++) b[i] = 0xFF;       // 11 trailing 0xFF bytes
            var result = new FaultLogReadResultObderen2974(chip, FaultLogObderen2974.Create(b), true, true, b);
            Assert.True(result.TimedOut);
            Assert.Contains("\\cf1 There are a large number of 0xFF bytes", result.ToString());
            Assert.Contains("MFR_CONFIG_ALL[longer_pmbus_timeout]", result.WarningMessage);

            // Clearing byte 244 leaves a run of 10 at the end, which is not flagged, so the
            // threshold lies between 10 and 11.
            b[244] = 0;                                         // 10 are not a time-out
            Assert.False(new FaultLogReadResultObderen2974(chip, FaultLogObderen2974.Create(b), true, true, b).TimedOut);
        }
    }
}
