/*
 * Copies the inherited shutdown table on first read, skipping any entry whose definition value is
 * Inhibit, and caches the copy per instance. Unlike the OBDEREN2974 base, it leaves the retry
 * actions and their names as inherited.
 */
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.PropertyStuff
{
    /// <summary>
    /// OBDEREN2978 supports all types of shutdowns below except Inhibit.
    /// </summary>
    public class FaultResponseDefinitionObderen2978Base : FaultResponseDefinitionBase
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
                    // Filtering is by the stored definition's Value, not the key. An entry that
                    // holds Inhibit under some other key is still skipped.
                    foreach (KeyValuePair<eFaultShutdownAction, ShutdownFieldDefinition> kvp in base.shutdownFieldDefs)
                    {
                        //don't support inhibit
                        if (kvp.Value.Value == eFaultShutdownAction.Inhibit) continue;
                        _shutdownFieldDefs.Add(kvp.Key, kvp.Value);
                    }
                }
                return _shutdownFieldDefs;
            }
        }
        #endregion
    }
}
