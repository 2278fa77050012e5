/*
 * Offers only No_Retry and Infinite_Retry as retry choices and gives the infinite choice its own
 * display name. Builds a per-instance shutdown table by copying the inherited one and leaving out
 * any entry whose stored action is Inhibit. Subclasses that read base.shutdownFieldDefs get this
 * filtered table.
 */
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.PropertyStuff
{
    /// <summary>
    /// OBDEREN2974 supports all types of shutdowns below except Inhibit.
    /// </summary>
    public class FaultResponseDefinitionObderen2974Base : FaultResponseDefinitionBase
    {
        private Dictionary<eFaultShutdownAction, ShutdownFieldDefinition> _shutdownFieldDefs;

        #region properties
        public override List<eFaultRetryAction> RetryActions
        {
            // A new list is built on every read, so a caller that changes the returned list does
            // not affect later reads.
            get { return new List<eFaultRetryAction>(new eFaultRetryAction[] { eFaultRetryAction.No_Retry, eFaultRetryAction.Infinite_Retry }); }
        }

        /// <summary>
        /// Return alternative name stuff
        /// </summary>
        protected override string getRetryActionName(eFaultRetryAction retryAction)
        {
            // Only No_Retry keeps the inherited name. Any other value gets the fixed
            // MFR_RETRY_COUNT label, including values not listed in RetryActions.
            if (retryAction == eFaultRetryAction.No_Retry) return base.getRetryActionName(retryAction);
            return "Retry per MFR_RETRY_COUNT";
        }


        protected override Dictionary<eFaultShutdownAction, ShutdownFieldDefinition> shutdownFieldDefs
        {
            get
            {
                if (_shutdownFieldDefs == null)
                {
                    _shutdownFieldDefs = new Dictionary<eFaultShutdownAction, ShutdownFieldDefinition>();
                    // The filter checks the definition's Value rather than the key. An entry is
                    // skipped whenever its stored action is Inhibit, whatever key it sits under.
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
