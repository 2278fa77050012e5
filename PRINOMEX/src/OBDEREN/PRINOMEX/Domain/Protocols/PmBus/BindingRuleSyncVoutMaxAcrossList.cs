using System.Collections.Generic;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Keeps VOUT_MAX equal on every channel of a rail. VOUT_MAX is an absolute limit, so the value
    /// itself is copied, never rescaled to another channel's VOUT_COMMAND.
    /// </summary>
    public class BindingRuleSyncVoutMaxAcrossList : BindingRuleSyncRegisterAcrossList
    {
        public BindingRuleSyncVoutMaxAcrossList(List<FieldValuePair> fvps)
            : base(fvps)
        {
        }

        protected override void copy(FieldValuePair target, FieldValuePair source)
        {
            target.CurrentValue.CopyFrom(source.CurrentValue);
        }
    }
}
