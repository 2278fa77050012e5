/*
 * Runs the design rule checker against two simulated chips in the shared project. Each test writes
 * raw register words into page fields, picks the 2978 revision through AppPreferences and runs the
 * checker over the property bags of every page of both chips. Failures come back as
 * page-reference/result pairs, which Found flattens to "page type summary" strings for comparison.
 * The chips, the hierarchy and AppPreferences are shared, so the tests share one xUnit collection
 * and Dispose undoes each test's changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using PRINOMEX.Domain;
using PRINOMEX.PropertyStuff;
using PRINOMEX.Tests.Project;
using Xunit;

namespace PRINOMEX.Tests.Drc
{
    /// <summary>
    /// Simulated 2978 chips carry the Rev 2.0 defaults, which pass every rule. The 2978 Rev 1.x
    /// set has the common rules and no failure filter; the Rev 2.0 set adds the channel rules and
    /// its filter.
    /// </summary>
    [Collection("Project singletons")]
    public class DesignRuleCheckTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from two freshly built
        /// chips at their defaults.
        /// </summary>
        readonly List<IChip> _chips = SimProject.Build(2);

        public void Dispose()
        {
            // Restores the three preferences the tests change, so later tests in the collection
            // see the defaults again.
            AppPreferences.Instance.SingleSupportedObderen2978Rev = eObderen2978Rev.Obderen2978Rev2_0;
            AppPreferences.Instance.IgnoreDRCRulesOnRailsNamed = "NA";
            AppPreferences.Instance.PerformDRCBeforeWriteAll = true;
            foreach (IChip chip in _chips)
                SimProject.Hierarchy.RemoveChip(chip);
        }

        /// <summary>
        /// Pages are picked by chip index and position, so Page(0, 3) is the fourth page of the
        /// first chip.
        /// </summary>
        IDevicePage Page(int chip, int page)
        {
            return _chips[chip].DevicePages.ElementAt(page);
        }

        void Set(int chip, int page, QuanelinPmbusCommand cmd, ushort raw)
        {
            SimProject.Field(Page(chip, page), cmd).CurrentValue.RawUShortVal = raw;
        }

        List<KeyValuePair<IPageRef, DRCResult>> Check(eObderen2978Rev rev)
        {
            // The revision preference decides which rule set and filter the runner applies, so it
            // is set before every run.
            AppPreferences.Instance.SingleSupportedObderen2978Rev = rev;
            return DesignRuleCheckRunner.Check(_chips.SelectMany(c => c.DevicePages).Select(SimProject.Bag));
        }

        static string[] Found(List<KeyValuePair<IPageRef, DRCResult>> failures)
        {
            // PageNum is the page within its own chip, so failures from different chips can print
            // the same number.
            return failures.Select(f => f.Key.PageNum + " " + f.Value.DesignRuleType + " " + f.Value.Summary).ToArray();
        }

        [Fact]
        public void PagedRuleFailsOnTheBrokenPageOnly()
        {
            Assert.Empty(Check(eObderen2978Rev.Obderen2978Rev1_0));

            Set(0, 3, QuanelinPmbusCommand.VOUT_COMMAND, 0x2400); // 1.125 V, above VOUT_OV_FAULT_LIMIT 1.1 V
            var failures = Check(eObderen2978Rev.Obderen2978Rev1_0);

            Assert.Contains("3 Error VOUT_OV_FAULT_LIMIT <= VOUT_COMMAND", Found(failures));
            // The paged rule is reported on no other page.
            Assert.All(failures, f => Assert.Equal(Page(0, 3).PageRef, f.Key));
        }

        [Fact]
        public void GlobalRuleComparesTheChipsOnceForTheProject()
        {
            // Only chip 1 gets a different base address, yet the single failure is keyed to the
            // first page of chip 0, not to each chip or page.
            Set(1, 0, QuanelinPmbusCommand.MFR_I2C_BASE_ADDRESS_OBDEREN2978, 0x5D);

            var failure = Assert.Single(Check(eObderen2978Rev.Obderen2978Rev1_0));

            Assert.Equal(Page(0, 0).PageRef, failure.Key);
            Assert.Equal("All chips in this project should have the same base address.", failure.Value.Message);
        }

        [Fact]
        public void SingleCommandRulesCheckAGlobalValueOnceAndARegisterFieldPerPage()
        {
            // The expected array fixes the order: the paged TON failure on chip 0 page 1 comes
            // first, then the UT failure, which is keyed to chip 1 page 0.
            Set(1, 0, QuanelinPmbusCommand.UT_FAULT_LIMIT, PmBusDataValue.CreateLinearFloat5_11(120f).RawUShortVal);
            Set(0, 1, QuanelinPmbusCommand.TON_MAX_FAULT_RESPONSE, 0x38); // bits 7:6 = 0: ignore

            var failures = Check(eObderen2978Rev.Obderen2978Rev1_0);

            Assert.Equal(new[] { "1 Warning TON_MAX_FAULT_RESPONSE should not be 'ignore'", "0 Warning UT_FAULT_LIMIT >= 100 degrees C" }, Found(failures));
            Assert.Equal(Page(1, 0).PageRef, failures[1].Key);
        }

        [Fact]
        public void ChannelSetAndRangeRulesCheckOnlyTheirPages()
        {
            // MFR_CONFIG bit 9 adc_hires (only on odd channels), bit 3 voen_wpu_en (only on 0-3).
            // The Rev 2.0 filter drops the paged failures of a page with adc_hires set (page 2 here).
            Set(0, 2, QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2978, 0x0280);
            // Worked case: 0x0280 sets bits 9 and 7, 0x0288 bits 9, 7 and 3, 0x0088 bits 7 and 3.
            // Page 3 is odd and within 0-3, so it passes; page 5 sets voen_wpu_en outside 0-3 and
            // gives the only failure.
            Set(0, 3, QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2978, 0x0288);
            Set(0, 5, QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2978, 0x0088);

            Assert.Equal(new[] { "5 Error Cannot set Mfr_config_voen_wpu_en=1 for channels 4-7" },
                Found(Check(eObderen2978Rev.Obderen2978Rev2_0)));

            // Clearing adc_hires on page 2 and setting it on odd page 5 without bit 3 leaves no
            // rule broken.
            Set(0, 2, QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2978, 0x0080);
            Set(0, 5, QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2978, 0x0280);
            Assert.Empty(Check(eObderen2978Rev.Obderen2978Rev2_0));
        }

        [Fact]
        public void FilterReturningFalseDropsTheFailure()
        {
            // Obderen2978Rev20Commands' filter returns false (drop, as ICustomCommands says) for
            // paged rules on pages with adc_hires, true (keep) otherwise.
            Set(0, 1, QuanelinPmbusCommand.VOUT_MARGIN_HIGH, 0x2666); // 1.2 V: +20 %, above both OV limits
            // Two pages get the same fault, so one can be filtered while the other still reports.
            Set(0, 3, QuanelinPmbusCommand.VOUT_MARGIN_HIGH, 0x2666);
            Set(1, 0, QuanelinPmbusCommand.OT_FAULT_LIMIT, PmBusDataValue.CreateLinearFloat5_11(-5f).RawUShortVal);
            Assert.Contains("3 Error VOUT_MARGIN_HIGH >= VOUT_OV_FAULT_LIMIT", Found(Check(eObderen2978Rev.Obderen2978Rev2_0)));

            // Setting adc_hires on page 3 makes the filter drop every failure keyed to that page,
            // while page 1 and the OT_FAULT failure from chip 1 remain.
            Set(0, 3, QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2978, 0x0280);
            var failures = Check(eObderen2978Rev.Obderen2978Rev2_0);
            Assert.DoesNotContain(failures, f => f.Key.Equals(Page(0, 3).PageRef));
            Assert.Contains("1 Error VOUT_MARGIN_HIGH >= VOUT_OV_FAULT_LIMIT", Found(failures));
            Assert.Contains(failures, f => f.Value.Summary.StartsWith("OT_FAULT"));
        }

        [Fact]
        public void PreferencesSkipPagedRulesOnANamedRailAndGateWriteAll()
        {
            Set(0, 3, QuanelinPmbusCommand.VOUT_COMMAND, 0x2400);
            List<KeyValuePair<IPageRef, DRCResult>> failures;
            // PassesBeforeWriteAll takes no revision, so the preference is set directly.
            AppPreferences.Instance.SingleSupportedObderen2978Rev = eObderen2978Rev.Obderen2978Rev1_0;
            Assert.False(DesignRuleCheckRunner.PassesBeforeWriteAll(out failures));
            Assert.Contains(failures, f => f.Key.Equals(Page(0, 3).PageRef) && f.Value.Summary == "VOUT_OV_FAULT_LIMIT <= VOUT_COMMAND");

            AppPreferences.Instance.PerformDRCBeforeWriteAll = false;
            Assert.True(DesignRuleCheckRunner.PassesBeforeWriteAll(out failures));
            Assert.Empty(failures);

            // A page whose name equals IgnoreDRCRulesOnRailsNamed has its paged rules skipped, so
            // the VOUT_COMMAND failure disappears.
            Page(0, 3).Name = "AUX";
            AppPreferences.Instance.IgnoreDRCRulesOnRailsNamed = "AUX";
            Assert.Empty(Check(eObderen2978Rev.Obderen2978Rev1_0));
        }
    }
}
