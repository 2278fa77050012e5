/*
 * Picks three entries from the common base table, Ignore, Deglitched_Off and Immediate_Off, and
 * keeps their inherited names and descriptions. Inhibit and any other base key are left out. The
 * selection is cached per instance, and IsDeglitched reports true.
 */
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.PropertyStuff
{
    public class FaultResponseDefinitionObderen3880ShareClockFault : FaultResponseDefinitionBase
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
                    // Each of the three keys must exist in the base table, or the indexer throws
                    // KeyNotFoundException on the first read.
                    _shutdownFieldDefs.Add(eFaultShutdownAction.Ignore, base.shutdownFieldDefs[eFaultShutdownAction.Ignore]);
                    _shutdownFieldDefs.Add(eFaultShutdownAction.Deglitched_Off, base.shutdownFieldDefs[eFaultShutdownAction.Deglitched_Off]);
                    _shutdownFieldDefs.Add(eFaultShutdownAction.Immediate_Off, base.shutdownFieldDefs[eFaultShutdownAction.Immediate_Off]);
                }
                return _shutdownFieldDefs;
            }
        }

        /// <summary>
        /// Deglitched is here to describe the shutdown behavior.
        /// </summary>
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
