/*
 * Builds a three-entry table for the overvoltage response. Ignore is redefined as OV pulldown
 * only, while Deglitched_Off and Immediate_Off come from the common base. Inhibit is not offered,
 * and IsDeglitched reports true.
 */
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.PropertyStuff
{
    public class FaultResponseDefinitionObderen3880VoutOV : FaultResponseDefinitionBase
    {
        private Dictionary<eFaultShutdownAction, ShutdownFieldDefinition> _shutdownFieldDefs;

        #region properties
        protected override Dictionary<eFaultShutdownAction, ShutdownFieldDefinition> shutdownFieldDefs
        {
            get
            {
                if (_shutdownFieldDefs == null)
                {
                    _shutdownFieldDefs = new Dictionary<eFaultShutdownAction, ShutdownFieldDefinition>();
                    // Only the name and description change; the key and value stay Ignore, so the
                    // stored action is the same as the base's Ignore.
                    _shutdownFieldDefs.Add(eFaultShutdownAction.Ignore, new ShutdownFieldDefinition(eFaultShutdownAction.Ignore, "OV pulldown only", "The part does not shutdown but the part always turns the Top MOSFET off and the bottom MOSFET on for the duration of the OV."));
                    // Both base lookups throw KeyNotFoundException if the common base lacks
                    // Deglitched_Off or Immediate_Off.
                    _shutdownFieldDefs.Add(eFaultShutdownAction.Deglitched_Off, base.shutdownFieldDefs[eFaultShutdownAction.Deglitched_Off]);
                    _shutdownFieldDefs.Add(eFaultShutdownAction.Immediate_Off, base.shutdownFieldDefs[eFaultShutdownAction.Immediate_Off]);
                }
                return _shutdownFieldDefs;
            }
        }

        public override bool IsDeglitched
        {
            get
            {
                return true;
            }
        }

        #endregion
    }
}
