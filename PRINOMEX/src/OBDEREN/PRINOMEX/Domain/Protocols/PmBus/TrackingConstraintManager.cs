/*
 * Keeps the turn-on and turn-off ramps of all pages in step. The singleton subscribes to every
 * field change through BindingRuleManager. When TON_RISE, VOUT_COMMAND or TOFF_FALL changes on one
 * page, it reads that page's timing and output voltage. It then writes adjusted TON_RISE,
 * TOFF_FALL and TOFF_DELAY values into every other page's bag. The AppPreferences tracking mode
 * decides whether ramp slopes or raw times are copied, and a flag keeps nested change events from
 * re-entering the handler.
 */
using System;
using StructureMap;
using PRINOMEX.PropertyStuff;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class TrackingConstraintManager
    {
        /// <summary>
        /// The static instance subscribes when it is created; any further instance would add a
        /// second global subscription.
        /// </summary>
        public TrackingConstraintManager()
        {
            BindingRuleManager.Instance.RegisterAnyFieldChangedListener(handleAnyFieldChanged);
        }
        private void handleAnyFieldChanged(FieldValuePair fvp)
        {
            // Early Kickouts...
            if (!AppPreferences.Instance.IsStandardPmbusDevice)
                return;
            if (AppPreferences.Instance.TrackingConstraint == AppPreferences.eTrackingConstraint.None) 
                return; // No Constraint
            if (_handlingChange) // Looping my itself or recursion...
                return;

            // Set before any destination page is written, so a change event raised during the loop
            // returns at once; the finally block clears the flag even if a write throws.
            _handlingChange = true;
            try
            {


            if (fvp.PmbusCommand.Equals(QuanelinPmbusCommand.TON_RISE) ||
                 fvp.PmbusCommand.Equals(QuanelinPmbusCommand.VOUT_COMMAND) ||
                fvp.PmbusCommand.Equals(QuanelinPmbusCommand.TOFF_FALL))
            {
                // Track what's changing...
                IProjectHierarchy projh = ObjectFactory.GetInstance<IProjectHierarchy>();
                global::PRINOMEX.PropertyStuff.IPagePropertyRegistry pregistry = ObjectFactory.GetInstance<global::PRINOMEX.PropertyStuff.IPagePropertyRegistry>();

                PRINOMEX.PropertyStuff.PagePropertyBag pb = fvp.WorkingModes as PRINOMEX.PropertyStuff.PagePropertyBag;
                // -1 means not read. It stays -1 when the source page has no TOFF_FALL, which
                // later skips the turn-off adjustment.
                float toffFallReg = -1;
                float tonReg = pb.GetFieldValue((int)QuanelinPmbusCommand.TON_RISE.CommandCode).CurrentValue.LinearFloatValue5_11;
                float vout = fvp.WorkingModes.VoutValue;
                // Source slope: output voltage per unit of rise time. Example: vout 3.3 with
                // TON_RISE 3.3 gives 1, so a destination at 1.2 gets TON_RISE 1.2 and ramps with
                // the same slope.
                float tonRef = vout / tonReg;

                float toffRef = -1;
                float toffDelayReg = -1;
                // TOFF_DELAY is read only when TOFF_FALL exists, so both turn-off values are set
                // together or neither is.
                if (pb.HasFieldValue(QuanelinPmbusCommand.TOFF_FALL.Command))
                {
                    toffDelayReg = pb.GetFieldValue((int)QuanelinPmbusCommand.TOFF_DELAY.CommandCode).CurrentValue.LinearFloatValue5_11;
                    toffFallReg = pb.GetFieldValue((int)QuanelinPmbusCommand.TOFF_FALL.CommandCode).CurrentValue.LinearFloatValue5_11;
                    toffRef = vout / toffFallReg;
                }

                foreach (IChip destChip in projh.AllChips)
                {
                    foreach (IDevicePage destPage in destChip.DevicePages)
                    {
                        // Skips the page whose change triggered the handler, compared by PageRef.
                        if (!destPage.PageRef.Equals(fvp.WorkingModes.PageRef))
                        {
                            PRINOMEX.PropertyStuff.PagePropertyBag destBag = pregistry.GetPageBag(destPage.PageRef);
                            FieldValuePair tonRiseFvp = destBag.GetFieldValue(QuanelinPmbusCommand.TON_RISE.Name);
                            FieldValuePair toffFallFvp = null;
                            if (destBag.HasFieldValue(QuanelinPmbusCommand.TOFF_FALL.Command))
                            {
                                toffFallFvp = destBag.GetFieldValue((int)QuanelinPmbusCommand.TOFF_FALL.Command);
                            }
                            float destVout = destBag.VoutValue;
                            // Coincident mode scales each destination's times to the source page's
                            // slope.
                            if (AppPreferences.Instance.TrackingConstraint == AppPreferences.eTrackingConstraint.Coincident)
                            {
                                if (fvp.PmbusCommand.Equals(QuanelinPmbusCommand.TON_RISE) || fvp.PmbusCommand.Equals(QuanelinPmbusCommand.VOUT_COMMAND))
                                {
                                    float newTonReg = destVout / tonRef;
                                    tonRiseFvp.CurrentValue.LinearFloatValue5_11 = newTonReg;
                                }
                                if (fvp.PmbusCommand.Equals(QuanelinPmbusCommand.TOFF_FALL) || fvp.PmbusCommand.Equals(QuanelinPmbusCommand.VOUT_COMMAND))
                                {
                                    if (toffFallReg != -1 && toffFallFvp != null)
                                    {
                                        float newToffFallReg = destVout / toffRef;
                                        // Keeps the end of the fall where the source's ends:
                                        // newDelay + newFall = toffDelayReg + toffFallReg.
                                        // Example: source delay 2, fall 4 and vout 2 give a slope
                                        // of 0.5. A destination at 1 gets fall 2 and delay 4 - 2 +
                                        // 2 = 4, so it ends at 6 like the source.
                                        float newToffDelay = toffFallReg - newToffFallReg + toffDelayReg;
                                        toffFallFvp.CurrentValue.LinearFloatValue5_11 = newToffFallReg;
                                        destBag.GetFieldValue((int)QuanelinPmbusCommand.TOFF_DELAY.Command).CurrentValue.LinearFloatValue5_11 = newToffDelay;
                                    }
                                }
                            }
                            else // No Change to Synchronization for Pre-Delay
                            {
                                // In the other mode, the raw TON_RISE or TOFF_FALL is copied
                                // unchanged to every page, VOUT_COMMAND changes do nothing, and
                                // TOFF_DELAY is left alone.
                                if (fvp.PmbusCommand.Equals(QuanelinPmbusCommand.TON_RISE))
                                {
                                    tonRiseFvp.CurrentValue.LinearFloatValue5_11 = tonReg;
                                }
                                else if (fvp.PmbusCommand.Equals(QuanelinPmbusCommand.TOFF_FALL) && toffFallFvp != null)
                                {
                                    toffFallFvp.CurrentValue.LinearFloatValue5_11 = toffFallReg;
                                }
                            }
                        }
                    }
                }
            }

            }
            finally
            {
                _handlingChange = false;
            }
        }
        public static TrackingConstraintManager Instance {get {return _instance;}}
        // Member Data
        private static TrackingConstraintManager _instance = new TrackingConstraintManager();
        private bool _handlingChange = false;
    }
}
