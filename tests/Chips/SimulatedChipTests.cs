/*
 * Runs simulated 2978 chips built by the system factory through their bus transport and page
 * properties: register writes and read-back, store and restore, PEC errors, output ramps,
 * over-voltage faults with and without retry, the on-delay after CLEAR_FAULTS, and several chips
 * at consecutive addresses. Simulated time moves only when chip.Wait is called, so each step that
 * should take effect is followed by a Wait. The preferences' chip type is changed to build chips
 * and put back after each test.
 */
using System.Collections.Generic;
using System.Linq;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using PRINOMEX.PropertyStuff;
using Xunit;
using SystemFactory = OBDEREN.PRINOMEX.Domain.Protocols.PmBus.QuanelinPmbusSystemFactory;

namespace PRINOMEX.Tests.Chips
{
    /// <summary>
    /// The program's simulated chips, built as "--simulate" builds them.
    /// </summary>
    [Collection("AppPreferences")]
    public class SimulatedChipTests : System.IDisposable
    {
        // The preferences are the program's one instance: the chip type is put back after each test.
        private readonly eMfrType _type = AppPreferences.Instance.SingleSupportedMfrType;
        /// <summary>
        /// xUnit makes a new instance per test, so the field holds the type from before that test
        /// and Dispose restores it.
        /// </summary>
        public void Dispose() { AppPreferences.Instance.SingleSupportedMfrType = _type; }

        /// <summary>
        /// The preferences' chip type must be set before the factory runs, since it builds chips of
        /// that type.
        /// </summary>
        static List<IChip> Simulate(byte address8, int numChips)
        {
            AppPreferences.Instance.SingleSupportedMfrType = eMfrType.Obderen2978;
            return SystemFactory.CreateSingleDeviceSystem(new PmBusAddress(address8, 0), true, false, true, numChips);
        }

        static PmBusDataValue Linear16(float v, int exponent)
        {
            // Starts from a zero word and lets SetLinearFloatValue16 encode v for the given
            // exponent.
            var value = new PmBusDataValue((ushort)0, PmBusDataValue.eDataType.LinearFloat16);
            value.SetLinearFloatValue16(exponent, v);
            return value;
        }

        static float ReadVout(IChip chip, IDevicePage page)
        {
            // Read over the bus and decoded with the page's own exponent, so it shows what the
            // chip reports, not the page's cached setting.
            return chip.Transport.ReadCommandValue(page.Address, QuanelinPmbusCommand.READ_VOUT).GetLinearFloatValue16(page.Linear16Exponent);
        }

        /// <summary>An 1.8 V page with OV fault at 2.0 V and no on-delay, turned on; the OV response byte is given.</summary>
        static IDevicePage TurnOn(IChip chip, byte ovResponse)
        {
            // The OV warn limit of 2.4 V is above the 2.0 V fault limit, so only the fault limit
            // acts when VOUT is raised to 2.2 V.
            IDevicePage page = chip.DevicePages[0];
            page.VOUT_COMMAND = 1.8f;
            page.VOUT_OV_FAULT_LIMIT = 2.0f;
            page.VOUT_OV_WARN_LIMIT = 2.4f;
            // 2000 gives the 2 s retry delay relied on in the retry test.
            page.MfrRetryInterval = 2000;
            // No on-delay, so the output starts right after the OPERATION write.
            page.TON_DELAY = 0;
            chip.Transport.WriteCommandValue(page.Address, QuanelinPmbusCommand.VOUT_OV_FAULT_RESPONSE, PmBusDataValue.CreateByte(ovResponse));
            chip.Transport.WriteCommandValue(page.Address, QuanelinPmbusCommand.OPERATION, new PmBusDataValue((byte)0x80));
            // A short wait lets the simulation act on the OPERATION write.
            chip.Wait(0.001);
            return page;
        }

        [Fact]
        public void WrittenRegistersReadBackThroughTheBus()
        {
            // Page 3 is used so the PAGE read-back below tells it from the default page.
            IChip chip = Simulate(0xB0, 1)[0];
            IDevicePage page = chip.DevicePages[3];
            chip.Transport.WriteCommandValue(page.Address, QuanelinPmbusCommand.VOUT_COMMAND, Linear16(1.25f, page.Linear16Exponent));
            Assert.Equal(1.25f, page.VOUT_COMMAND, 2);
            Assert.Equal(1.25f, chip.Transport.ReadCommandValue(page.Address, QuanelinPmbusCommand.VOUT_COMMAND).GetLinearFloatValue16(page.Linear16Exponent), 2);

            // A register the simulation keeps no field for: queued float write, flushed, read back.
            page.TON_RISE = 3.5f;
            page.FlushWrites();
            Assert.Equal(3.5f, page.TON_RISE, 2);
            // PAGE reads 3 because the last page write selected page 3, and page 2 keeps its own
            // TON_RISE.
            Assert.Equal((byte)3, page.PAGE);
            Assert.NotEqual(3.5f, chip.DevicePages[2].TON_RISE);

            // STORE_USER_ALL keeps the settings, RESTORE_USER_ALL brings them back.
            chip.Transport.StoreUserAll(page.Address);
            // Changed after STORE_USER_ALL so the restore has something to undo.
            page.VOUT_COMMAND = 2.0f;
            chip.Transport.RestoreUserAll(page.Address);
            Assert.Equal(1.25f, page.VOUT_COMMAND, 2);

            // With PEC on, a write sent with a bad PEC is refused by the chip (a NACK).
            chip.Transport.UsePec = true;
            chip.Transport.TransmitBadPEC = true;
            chip.Transport.FailOnNack = true;
            Assert.ThrowsAny<System.Exception>(() => chip.Transport.WriteCommandValue(page.Address, QuanelinPmbusCommand.VOUT_COMMAND, Linear16(1.5f, page.Linear16Exponent)));
            // The refused write leaves VOUT_COMMAND at its stored 1.25 V.
            Assert.Equal(1.25f, page.VOUT_COMMAND, 2);
        }

        [Fact]
        public void OutputRampsToANewVoutCommandAndReadVoutFollows()
        {
            IChip chip = Simulate(0xB0, 1)[0];
            // A fresh chip's output is off, so READ_VOUT starts at zero.
            Assert.Equal(0f, ReadVout(chip, chip.DevicePages[0]), 3);
            IDevicePage page = TurnOn(chip, 0x00);
            Assert.True(page.IsOutputEnabled());
            Assert.Equal(1.8f, ReadVout(chip, page), 1);

            page.VOUT_COMMAND = 1.9f;
            // Wait(0) lets the chip take the new command before time passes; the later waits then
            // advance the ramp.
            chip.Wait(0);
            chip.Wait(0.2);                     // 0.3 V/s margin slew: 1.86 V after 0.2 s
            Assert.InRange(ReadVout(chip, page), 1.84f, 1.88f);
            // The remaining 0.04 V at 0.3 V/s takes about 0.13 s, so after one more second the
            // output is at 1.9 V.
            chip.Wait(1);
            Assert.Equal(1.9f, ReadVout(chip, page), 2);

            chip.Transport.WriteCommandValue(page.Address, QuanelinPmbusCommand.OPERATION, new PmBusDataValue((byte)0x00));
            chip.Wait(0);
            // OPERATION 0x00 turns the output off; 60 s is enough for READ_VOUT to fall to zero.
            chip.Wait(60);
            Assert.False(page.IsOutputEnabled());
            Assert.Equal(0f, ReadVout(chip, page), 2);
        }

        [Fact]
        public void OverVoltageFaultSetsStatusAndTheResponseTurnsTheOutputOff()
        {
            IChip chip = Simulate(0xB0, 1)[0];
            IDevicePage page = TurnOn(chip, 0x80);   // Immediate_Off, No_Retry
            Assert.Equal(0, chip.Transport.ReadStatusWord(page.Address).EntireWord);
            // Ramping up from 1.8 V at 0.3 V/s, the output crosses the 2.0 V fault limit after
            // about 0.67 s, within the 1 s wait.
            page.VOUT_COMMAND = 2.2f;
            chip.Wait(0);
            chip.Wait(1);

            Assert.Equal(0x8860, chip.Transport.ReadStatusWord(page.Address).EntireWord);   // VOUT, POWER_GOOD#, OFF, VOUT_OV
            Assert.True(page.ReadStatusVOut().vout_ov_fault);
            Assert.True(page.IsChannelFaulted(eChannelFaults.VOUT_OV_FAULT));
            Assert.False(page.IsOutputEnabled());
            // Lowering the command does not clear the fault; the output stays off until
            // CLEAR_FAULTS.
            page.VOUT_COMMAND = 1.8f;
            chip.Wait(60);
            Assert.False(page.IsOutputEnabled());    // no retry: stays off
            Assert.Equal(0f, ReadVout(chip, page), 2);

            // With TON_DELAY 0, CLEAR_FAULTS restarts the output within 0.01 s and clears the
            // status byte.
            chip.Transport.ClearFaults(page.Address);
            chip.Wait(0.01);
            Assert.True(page.IsOutputEnabled());
            Assert.Equal(0x00, chip.Transport.ReadStatusByte(page.Address));
            Assert.Equal(1.8f, ReadVout(chip, page), 1);
        }

        [Fact]
        public void AfterAnIgnoreFaultsMarginTheOverVoltageCheckComesBack()
        {
            IChip chip = Simulate(0xB0, 1)[0];
            IDevicePage page = TurnOn(chip, 0x80);   // Immediate_Off, No_Retry
            page.VOUT_MARGIN_HIGH = 1.9f;
            // Margin high with faults ignored, then back to On; the OV check must be active again
            // for the 2.2 V command below.
            chip.Transport.WriteCommandValue(page.Address, QuanelinPmbusCommand.OPERATION, new PmBusDataValue((byte)eOperation.MarginHighIgnoreFaults));
            chip.Wait(0);
            chip.Wait(1);
            chip.Transport.WriteCommandValue(page.Address, QuanelinPmbusCommand.OPERATION, new PmBusDataValue((byte)eOperation.On));
            chip.Wait(0);
            chip.Wait(1);
            page.VOUT_COMMAND = 2.2f;
            chip.Wait(0);
            // Two seconds is more than the 0.67 s needed to pass 2.0 V at 0.3 V/s.
            chip.Wait(2);
            Assert.True(page.IsChannelFaulted(eChannelFaults.VOUT_OV_FAULT));
            Assert.False(page.IsOutputEnabled());
        }

        [Fact]
        public void AfterClearFaultsTheOutputWaitsOutTheOnDelay()
        {
            IChip chip = Simulate(0xB0, 1)[0];
            IDevicePage page = TurnOn(chip, 0x80);   // Immediate_Off, No_Retry
            page.VOUT_COMMAND = 2.2f;
            chip.Wait(0);
            chip.Wait(1);
            Assert.False(page.IsOutputEnabled());
            page.VOUT_COMMAND = 1.8f;
            // The 500 on-delay applies to the restart after CLEAR_FAULTS: 0.01 s later the output
            // is still off, and after a further 0.6 s, past the 0.5 s delay, it is on.
            page.TON_DELAY = 500;
            chip.Wait(60);
            chip.Transport.ClearFaults(page.Address);
            chip.Wait(0.01);
            Assert.False(page.IsOutputEnabled());
            chip.Wait(0.6);
            Assert.True(page.IsOutputEnabled());
        }

        [Fact]
        public void AFreshChipHoldsItsPagesValuesAndShutsDownOnAnOverVoltageFault()
        {
            IChip chip = Simulate(0xB0, 1)[0];
            // A fresh chip's global and paged values must all match what it was built with.
            Assert.Empty(chip.VerifyGlobalValues());
            Assert.All(chip.DevicePages, p => Assert.Empty(p.VerifyPagedValues()));

            // Off, then turned on with its own values, it shows no fault; above its OV limit its
            // default response (Immediate_Off, No_Retry) shuts it down.
            IDevicePage page = chip.DevicePages[0];
            chip.Wait(0);
            Assert.Equal(0x0840, chip.Transport.ReadStatusWord(page.Address).EntireWord);   // OFF, POWER_GOOD#
            page.OPERATION = eOperation.On;
            chip.Wait(0);
            chip.Wait(1);
            Assert.True(page.IsOutputEnabled());
            Assert.Equal(0, chip.Transport.ReadStatusWord(page.Address).EntireWord);
            // Just 0.1 V above the page's own OV limit, so the test does not depend on what that
            // limit is.
            page.VOUT_COMMAND = page.VOUT_OV_FAULT_LIMIT + 0.1f;
            chip.Wait(0);
            chip.Wait(1);
            Assert.True(page.IsChannelFaulted(eChannelFaults.VOUT_OV_FAULT));
            Assert.False(page.IsOutputEnabled());
        }

        [Fact]
        public void WithRetryTheOutputComesBackAfterTheRetryDelay()
        {
            IChip chip = Simulate(0xB0, 1)[0];
            IDevicePage page = TurnOn(chip, 0xB8);   // Immediate_Off, Infinite_Retry
            page.VOUT_COMMAND = 2.2f;
            chip.Wait(0);
            chip.Wait(1);
            Assert.False(page.IsOutputEnabled());
            // After 1.9 s the output is below the OV limit, so clearing faults does not trip it
            // again.
            chip.Wait(0.9);                          // the output falls below the OV limit
            page.VOUT_COMMAND = 1.8f;
            chip.Transport.ClearFaults(page.Address);
            chip.Wait(0.5);
            // Only 1.5 s is waited after CLEAR_FAULTS in all, under the 2 s delay, so the delay is
            // counted from before the clear; by the last wait it has run out.
            Assert.False(page.IsOutputEnabled());    // still waiting out the 2 s retry delay
            chip.Wait(1);
            Assert.True(page.IsOutputEnabled());
            Assert.Equal(1.8f, ReadVout(chip, page), 1);
        }

        [Fact]
        public void ChipsAtConsecutiveAddressesHaveOwnPagesRefsAndBags()
        {
            List<IChip> chips = Simulate(0xB0, 3);
            // The 8-bit 0xB0 is seven-bit 0x58, and the three chips take 0x58, 0x59 and 0x5A.
            Assert.Equal(new byte[] { 0x58, 0x59, 0x5A }, chips.Select(c => c.Address.SevenBitAddress));
            IDevicePage[] pages = chips.SelectMany(c => c.DevicePages).ToArray();
            // Three chips of eight pages each give 24 pages, each with its own page reference and
            // bag.
            Assert.Equal(24, pages.Length);
            Assert.Equal(24, pages.Select(p => p.PageRef).Distinct().Count());
            IPagePropertyRegistry registry = StructureMap.ObjectFactory.GetInstance<IPagePropertyRegistry>();
            Assert.Equal(24, pages.Select(p => registry.GetPageBag(p.PageRef)).Distinct().Count());
            Assert.Equal(Enumerable.Range(0, 8), chips[1].DevicePages.Select(p => (int)p.Address.Page).OrderBy(n => n));

            // Writing the same page number on two chips checks that each chip keeps its own
            // registers.
            chips[1].DevicePages[2].VOUT_COMMAND = 1.1f;
            chips[2].DevicePages[2].VOUT_COMMAND = 1.3f;
            Assert.Equal(1.1f, chips[1].DevicePages[2].VOUT_COMMAND, 2);
            Assert.NotEqual(1.1f, chips[0].DevicePages[2].VOUT_COMMAND);
            // An address with no simulated chip NACKs.
            chips[0].Transport.FailOnNack = true;
            // 0x20 matches no simulated chip, and with FailOnNack set the missing answer throws.
            Assert.ThrowsAny<System.Exception>(() => chips[0].Transport.ReadCommandValue(new PmBusAddress(0x20, 0), QuanelinPmbusCommand.VOUT_COMMAND));
        }
    }
}
