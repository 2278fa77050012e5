/*
 * Replaces the inherited shutdown table with three fixed entries: Ignore, Immediate_Off shown as
 * Deglitched Off, and Inhibit. The table is built on first read and cached in this class's own
 * field, separate from the base's cached table. IsDeglitched reports true.
 */
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using System.ComponentModel;

namespace PRINOMEX.PropertyStuff
{
    /// <summary>
    /// Uses the descriptions for 2974.
    /// </summary>
    public class FaultResponseDefinitionObderen2974IOutOC : FaultResponseDefinitionObderen2974Base
    {
        private Dictionary<eFaultShutdownAction, ShutdownFieldDefinition> _shutdownFieldDefs;

        #region properties
        protected override Dictionary<eFaultShutdownAction, ShutdownFieldDefinition> shutdownFieldDefs
        {
            get
            {
                if (_shutdownFieldDefs == null)
                {
                    // No inherited entries are copied, so the keys are exactly the three added
                    // below. Deglitched_Off is not offered.
                    _shutdownFieldDefs = new Dictionary<eFaultShutdownAction, ShutdownFieldDefinition>();
                    _shutdownFieldDefs.Add(eFaultShutdownAction.Ignore, new ShutdownFieldDefinition(eFaultShutdownAction.Ignore, "Ignore", "The part continues operation without interruption."));
                    // The Deglitched Off text exists only in this class's table. Inhibit below
                    // reads Immediate_Off through base.shutdownFieldDefs, so it shows the
                    // inherited wording, not this relabelled text.
                    _shutdownFieldDefs.Add(eFaultShutdownAction.Immediate_Off, new ShutdownFieldDefinition(eFaultShutdownAction.Immediate_Off, "Deglitched Off", "Deglitched Off"));
                    // Inhibit gets the name and description of the Immediate_Off entry from the
                    // OBDEREN2974 base; that entry must exist there or the indexer throws
                    // KeyNotFoundException.
                    _shutdownFieldDefs.Add(eFaultShutdownAction.Inhibit, new ShutdownFieldDefinition(eFaultShutdownAction.Inhibit, base.shutdownFieldDefs[eFaultShutdownAction.Immediate_Off].Name, base.shutdownFieldDefs[eFaultShutdownAction.Immediate_Off].Description));
                    
                }
                return _shutdownFieldDefs;
            }
        }

        /// <summary>
        /// Returns true whatever keys the table holds.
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
