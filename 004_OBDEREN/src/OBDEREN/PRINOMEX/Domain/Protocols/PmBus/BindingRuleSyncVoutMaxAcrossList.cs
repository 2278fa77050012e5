using System.Collections.Generic;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Keeps VOUT_MAX equal on every channel of a rail. VOUT_MAX is an absolute limit, so the value
    /// itself is copied, never rescaled to another channel's VOUT_COMMAND.
    /// </summary>
    public class BindingRuleSyncVoutMaxAcrossList : BindingRuleGroupBase
    {
        private bool _syncing = false;

        public BindingRuleSyncVoutMaxAcrossList(List<FieldValuePair> fvps)
            : base(fvps)
        {
        }

        protected override void anyInGroupChanged(FieldValuePair changingFvp)
        {
            if (_syncing)
                return;
            _syncing = true;
            try
            {
                foreach (FieldValuePair fvp in _fvps)
                {
                    if (fvp != changingFvp)
                    {
                        fvp.CurrentValue.CopyFrom(changingFvp.CurrentValue);
                    }
                }
            }
            finally
            {
                _syncing = false;
            }
        }
    }
}
