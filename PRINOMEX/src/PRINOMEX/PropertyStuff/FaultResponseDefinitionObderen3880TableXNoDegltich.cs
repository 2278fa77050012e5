/*
 * Limits the fault shutdown choices for this fault to two actions and reports it as not
 * deglitched. The getter fills a per-instance table from the inherited definitions on its first
 * read and returns that same table on every later read.
 */
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.PropertyStuff
{
    /// <summary>
    /// 20-096, Table X Retry
    /// </summary>
    public class FaultResponseDefinitionObderen3880TableXNoDegltich : FaultResponseDefinitionBase
    {
        private Dictionary<eFaultShutdownAction, ShutdownFieldDefinition> _shutdownFieldDefs;

        #region properties
        /// <summary>
        /// Offers only Ignore and Immediate_Off, both taken from the base table, so both keys must
        /// exist there.
        /// </summary>
        protected override Dictionary<eFaultShutdownAction, ShutdownFieldDefinition> shutdownFieldDefs
        {
            get
            {
                // The null check means the base lookups run only on the first read, so later reads
                // return the same dictionary.
                if (_shutdownFieldDefs == null)
                {
                    _shutdownFieldDefs = new Dictionary<eFaultShutdownAction, ShutdownFieldDefinition>();
                    _shutdownFieldDefs.Add(eFaultShutdownAction.Ignore, base.shutdownFieldDefs[eFaultShutdownAction.Ignore]);
                    _shutdownFieldDefs.Add(eFaultShutdownAction.Immediate_Off, base.shutdownFieldDefs[eFaultShutdownAction.Immediate_Off]);
                }
                return _shutdownFieldDefs;
            }
        }

        /// <summary>
        /// Returns false, which matches a table that holds no Deglitched_Off entry.
        /// </summary>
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
