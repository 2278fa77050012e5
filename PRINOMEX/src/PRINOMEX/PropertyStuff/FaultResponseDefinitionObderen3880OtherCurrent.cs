/*
 * Unlike the IOUT_OC definition, offers only Ignore and Inhibit. Ignore is the common base entry,
 * and Inhibit reuses the base's Immediate_Off name and description. Neither Immediate_Off nor
 * Deglitched_Off can be chosen, and IsDeglitched is false.
 */
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.PropertyStuff
{
    /// <summary>
    /// This is here as a difference from IOUT_OC
    /// </summary>
    public class FaultResponseDefinitionObderen3880OtherCurrent : FaultResponseDefinitionBase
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
                    _shutdownFieldDefs.Add(eFaultShutdownAction.Ignore, base.shutdownFieldDefs[eFaultShutdownAction.Ignore]);
                    // This entry is keyed and valued as Inhibit but displayed with the base's
                    // Immediate_Off text. Both lookups throw KeyNotFoundException if the base
                    // lacks Immediate_Off.
                    _shutdownFieldDefs.Add(eFaultShutdownAction.Inhibit, new ShutdownFieldDefinition(eFaultShutdownAction.Inhibit, base.shutdownFieldDefs[eFaultShutdownAction.Immediate_Off].Name, base.shutdownFieldDefs[eFaultShutdownAction.Immediate_Off].Description));
                }
                return _shutdownFieldDefs;
            }
        }

        public override bool IsDeglitched
        {
            get
            {
                return false;
            }
        }
        #endregion
    }
}
