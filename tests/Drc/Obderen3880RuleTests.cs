/*
 * Runs the project check over two simulated 3880 chips to show that the TOFF_MAX_WARN rule lists
 * only the page whose limit is broken, as a warning carrying its message.
 */
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using PRINOMEX.Domain;
using PRINOMEX.Tests.Bags;
using Xunit;

namespace PRINOMEX.Tests.Drc
{
    public class Obderen3880RuleTests
    {
        [Fact]
        public void PagedRuleBaseReportsOnlyTheFailingPage()
        {
            using (var sim = new SimulatedChips(eMfrType.Obderen3880, 2))
            {
                // The TOFF_MAX_WARN rule fills its result on a pass too; only failures are listed.
                Assert.DoesNotContain(DesignRuleCheckRunner.CheckProject(), f => f.Value.Summary.StartsWith("TOFF"));

                sim.Bag(1, 1).GetFieldValue(QuanelinPmbusCommand.TOFF_MAX_WARN_LIMIT.Name).CurrentValue.RawUShortVal =
                    PmBusDataValue.CreateLinearFloat5_11(50f).RawUShortVal;

                // The predicate form of Assert.Single requires exactly one TOFF failure among all
                // results, here on chip 1 page 1.
                var failure = Assert.Single(DesignRuleCheckRunner.CheckProject(), f => f.Value.Summary.StartsWith("TOFF"));
                Assert.Equal(sim.Chips[1].DevicePages[1].PageRef, failure.Key);
                Assert.Equal(eDesignRuleType.Warning, failure.Value.DesignRuleType);
                Assert.Equal("TOFF_MAX_WARN_LIMIT should be 0 or >= 120ms.", failure.Value.Message);
            }
        }
    }
}
