using System.Collections.Generic;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Keeps one register equal on every page of the list: a change on one page is copied to the
    /// others the way a register is copied between pages (FieldValuePair.CopyValueFrom).
    /// </summary>
    public class BindingRuleSyncRegisterAcrossList : BindingRuleGroupBase
    {
        private bool _syncing = false;

        public BindingRuleSyncRegisterAcrossList(List<FieldValuePair> fvps)
            : base(fvps)
        {
        }

        protected override void anyInGroupChanged(FieldValuePair changingFvp)
        {
            // The copies raise change events of their own; those are not copied back.
            if (_syncing)
                return;
            _syncing = true;
            try
            {
                foreach (FieldValuePair fvp in _fvps)
                {
                    if (fvp != changingFvp)
                    {
                        copy(fvp, changingFvp);
                    }
                }
            }
            finally
            {
                _syncing = false;
            }
        }

        protected virtual void copy(FieldValuePair target, FieldValuePair source)
        {
            target.CopyValueFrom(source);
        }
    }
}
