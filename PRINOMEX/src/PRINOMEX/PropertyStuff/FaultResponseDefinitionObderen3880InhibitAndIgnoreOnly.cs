/*
 * Limits the choices to two entries. Ignore is taken from the common base table, and Inhibit is
 * defined here with its own GPIO text. IsDeglitched and HasRetry both report false, and the table
 * is cached per instance after the first read.
 */
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.PropertyStuff
{
    public class FaultResponseDefinitionObderen3880InhibitAndIgnoreOnly : FaultResponseDefinitionBase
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
                    // The base table must hold an Ignore key, or the indexer throws
                    // KeyNotFoundException on the first read.
                    _shutdownFieldDefs.Add(eFaultShutdownAction.Ignore, base.shutdownFieldDefs[eFaultShutdownAction.Ignore]);
                    _shutdownFieldDefs.Add(eFaultShutdownAction.Inhibit,
                        new ShutdownFieldDefinition(eFaultShutdownAction.Inhibit, "Inhibit", "Disable the output while the GPIO pin is asserted LO."));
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

        /// <summary>
        /// Among the 3880 definitions shown, this is the only one that overrides HasRetry; the
        /// others keep the inherited value.
        /// </summary>
        public override bool HasRetry
        {
            get
            {
                return false;
            }
        }

        #endregion
    }
}
