/*
 * Widens the retry choices to eight discrete values: infinite, none, and one to six retries. The
 * shutdown table is left as inherited from the common base. IsDeglitched reports true.
 */
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.PropertyStuff
{
    public class Obderen3880DiscreteRetryFaultResponse : FaultResponseDefinitionBase
    {
        /// <summary>
        /// Being static, the list is built once and the same instance is returned to every object
        /// of this class. A change made through one caller is seen by all.
        /// </summary>
        private static List<eFaultRetryAction> _retryActions;

        #region properties
        public override List<eFaultRetryAction> RetryActions
        {
            get
            {
                if (_retryActions == null)
                {
                    // Callers see the values in this order, with Infinite_Retry first and No_Retry
                    // second.
                    _retryActions = new List<eFaultRetryAction>();
                    _retryActions.Add(eFaultRetryAction.Infinite_Retry);
                    _retryActions.Add(eFaultRetryAction.No_Retry);
                    _retryActions.Add(eFaultRetryAction.Retry_1_Time);
                    _retryActions.Add(eFaultRetryAction.Retry_2_Times);
                    _retryActions.Add(eFaultRetryAction.Retry_3_Times);
                    _retryActions.Add(eFaultRetryAction.Retry_4_Times);
                    _retryActions.Add(eFaultRetryAction.Retry_5_Times);
                    _retryActions.Add(eFaultRetryAction.Retry_6_Times);
                }
                return _retryActions;
            }
        }

        /// <summary>
        /// Deglitched is true here.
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
