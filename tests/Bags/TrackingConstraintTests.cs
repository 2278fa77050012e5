/*
 * Checks how the tracking constraint preference carries a TON_RISE edit on page 0 of one simulated
 * chip over to page 1. Page 1's VOUT_COMMAND is set to 2 V first. With page 0 at 20, coincident
 * tracking gives page 1 twice the time (40), ratiometric gives the same time (20), and None leaves
 * page 1 at 10.
 */
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using PRINOMEX.PropertyStuff;
using Xunit;

namespace PRINOMEX.Tests.Bags
{
    public class TrackingConstraintTests
    {
        /// <summary>
        /// Page 0 ramps to 1 V, page 1 to 2 V. Coincident tracking keeps the ramp slope equal (so
        /// page 1 takes twice the time); ratiometric keeps the ramp time equal.
        /// </summary>
        [Theory]
        [InlineData(AppPreferences.eTrackingConstraint.Coincident, 40f)]
        [InlineData(AppPreferences.eTrackingConstraint.Ratiometric, 20f)]
        [InlineData(AppPreferences.eTrackingConstraint.None, 10f)]
        public void TonRiseEditedOnOnePageFollowsOnTheOthers(AppPreferences.eTrackingConstraint constraint, float page1TonRise)
        {
            using (var sim = new SimulatedChips(eMfrType.Obderen2978, 1))
            {
                SimulatedChips.Edit(sim.Bag(0, 1), "VOUT_COMMAND", 2.0f);
                // The voltage edit above runs before the constraint under test is switched on, so
                // only the TON_RISE edit runs under it.
                AppPreferences.Instance.TrackingConstraint = constraint;
                try
                {
                    SimulatedChips.Edit(sim.Bag(0, 0), "TON_RISE", 20f);
                }
                finally
                {
                    // The preferences are one shared instance, so the finally block puts the
                    // constraint back even if the edit throws.
                    AppPreferences.Instance.TrackingConstraint = AppPreferences.eTrackingConstraint.None;
                }
                // The values are decoded from the register, so they are compared to two decimal
                // places.
                Assert.Equal(page1TonRise, sim.Bag(0, 1).GetFieldValue("TON_RISE").CurrentValue.LinearFloatValue5_11, 2);
                Assert.Equal(20f, sim.Bag(0, 0).GetFieldValue("TON_RISE").CurrentValue.LinearFloatValue5_11, 2);
            }
        }
    }
}
