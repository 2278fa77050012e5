/*
 * Derives directly from the common base and replaces its shutdown table with three entries. Ignore
 * becomes current limit only, Immediate_Off becomes a constant-current deglitched shutdown, and
 * Inhibit is also offered. The table is built once per instance on first read.
 */
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.PropertyStuff
{
    /// <summary>
    /// uses the descriptions for 3880, which is slightly different
    /// </summary>
    public class FaultResponseDefinitionObderen3880IOUT_OC : FaultResponseDefinitionBase
    {
        private Dictionary<eFaultShutdownAction, ShutdownFieldDefinition> _shutdownFieldDefs;

        #region properties
        protected override Dictionary<eFaultShutdownAction, ShutdownFieldDefinition> shutdownFieldDefs
        {
            get
            {
                if (_shutdownFieldDefs == null)
                {
                    // Nothing is copied from the base, so Deglitched_Off is not offered even if
                    // the base defines it.
                    _shutdownFieldDefs = new Dictionary<eFaultShutdownAction, ShutdownFieldDefinition>();
                    _shutdownFieldDefs.Add(eFaultShutdownAction.Ignore, new ShutdownFieldDefinition(eFaultShutdownAction.Ignore, "Current limit only", "The part does not shutdown, but current limit is always active."));
                    // The description ties the delay to Deglitch Count times 16 ms. For example, a
                    // count of 3 gives a delay of 3 × 16 = 48 ms before the retry setting takes
                    // over.
                    _shutdownFieldDefs.Add(eFaultShutdownAction.Immediate_Off, new ShutdownFieldDefinition(eFaultShutdownAction.Immediate_Off, 
                        "Deglitched Off (Constant Current)", 
                        "The PMBus device continues to operate, maintaining the output current at the value set by IOUT_OC_FAULT_LIMIT without regard to the output voltage, for the delay time of the Deglitch Count setting*16ms.  If the device is still operating in current limiting at the end of the Deglitch Interval, the device responds as programmed by the Retry Setting"));
                    // Inhibit reads Immediate_Off from the common base table, not the
                    // constant-current text just added, so it shows the generic wording. If the
                    // base has no Immediate_Off key, the indexer throws KeyNotFoundException.
                    _shutdownFieldDefs.Add(eFaultShutdownAction.Inhibit, new ShutdownFieldDefinition(eFaultShutdownAction.Inhibit, base.shutdownFieldDefs[eFaultShutdownAction.Immediate_Off].Name, base.shutdownFieldDefs[eFaultShutdownAction.Immediate_Off].Description));
                    
                }
                return _shutdownFieldDefs;
            }
        }
        #endregion
    }
}
