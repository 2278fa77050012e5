using System.Collections.Generic;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Keeps one bit field equal in a register of several pages or chips: when the field changes in
    /// one, it is written into the others, whose other bits stay as they are. The field stays
    /// editable (no editability rule is added).
    /// </summary>
    public class BindingRuleFieldAlwaysEditableFullySynced : BindingRuleGroupBase
    {
        private BitFieldDefinition _definition;
        private bool _syncing = false;

        public BindingRuleFieldAlwaysEditableFullySynced(List<FieldValuePair> pairs, BitFieldDefinition definition)
            : base(pairs)
        {
            _definition = definition;
        }

        protected override void anyInGroupChanged(FieldValuePair changingFvp)
        {
            if (_syncing)
                return;
            _syncing = true;
            try
            {
                ushort source = (ushort)changingFvp.CurrentValue.ValueAsInt32;
                foreach (FieldValuePair fvp in _fvps)
                {
                    ushort current = (ushort)fvp.CurrentValue.ValueAsInt32;
                    if (fvp != changingFvp && BitMasker.AnyChange(current, source, _definition))
                    {
                        fvp.CurrentValue.SetInternalValue(BitMasker.MaskValue(current, source, _definition));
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
