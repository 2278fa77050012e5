using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.PropertyStuff
{
    /// <summary>
    /// All options except for deglitched part
    /// </summary>
    public class FaultResponseDefinitionObderen2974NoDeglitch : FaultResponseDefinitionObderen2974Base
    {
        private Dictionary<eFaultShutdownAction, ShutdownFieldDefinition> _shutdownFieldDefs;

        #region properties
        /// <summary>
        /// Starts from the already Inhibit-free table of the OBDEREN2974 base and also drops the
        /// Deglitched_Off key; the result is cached per instance.
        /// </summary>
        protected override Dictionary<eFaultShutdownAction, ShutdownFieldDefinition> shutdownFieldDefs
        {
            get
            {
                if (_shutdownFieldDefs == null)
                {
                    _shutdownFieldDefs = new Dictionary<eFaultShutdownAction, ShutdownFieldDefinition>();
                    foreach (KeyValuePair<eFaultShutdownAction, ShutdownFieldDefinition> kvp in base.shutdownFieldDefs)
                    {
                        //don't support deglitched off
                        if (kvp.Key == eFaultShutdownAction.Deglitched_Off) continue;
                        _shutdownFieldDefs.Add(kvp.Key, kvp.Value);
                    }
                }
                return _shutdownFieldDefs;
            }
        }

        /// <summary>
        /// Reported as not deglitched, matching the removal of the Deglitched_Off option above.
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
