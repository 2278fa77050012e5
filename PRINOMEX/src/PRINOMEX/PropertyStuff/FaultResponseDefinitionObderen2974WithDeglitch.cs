/*
 * Exposes the OBDEREN2974 base's shutdown table unchanged, as a separate per-instance dictionary
 * copied on first read. IsDeglitched reports true. Because the base has already dropped Inhibit
 * entries, this is the Inhibit-free set, including Deglitched_Off whenever the inherited table has
 * it.
 */
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.PropertyStuff
{
    /// <summary>
    /// All options including deglitched part
    /// </summary>
    public class FaultResponseDefinitionObderen2974WithDeglitch : FaultResponseDefinitionObderen2974Base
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
                    foreach (KeyValuePair<eFaultShutdownAction, ShutdownFieldDefinition> kvp in base.shutdownFieldDefs)
                    {
                        // Add throws on a duplicate key. The source is itself a dictionary, so its
                        // keys are already unique.
                        _shutdownFieldDefs.Add(kvp.Key, kvp.Value);
                    }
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
