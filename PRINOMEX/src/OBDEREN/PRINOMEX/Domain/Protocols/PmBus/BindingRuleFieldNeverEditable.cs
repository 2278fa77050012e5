namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Marks one bit field of a register as not editable by the user. The factory's callers keep
    /// no reference to it, so it registers itself with the BindingRuleManager.
    /// </summary>
    public class BindingRuleFieldNeverEditable : BindingRuleBase
    {
        private FieldValuePair _fvp;
        private BitFieldDefinition _definition;

        public BindingRuleFieldNeverEditable(FieldValuePair fvp, BitFieldDefinition definition)
        {
            _fvp = fvp;
            _definition = definition;
            BindingRuleManager.Instance.RegisterBindingRule(fvp, this);
        }

        public override bool IsFieldEditable(FieldValuePair fvp, string fieldName)
        {
            return !(fvp == _fvp && fieldName == _definition.FieldName);
        }
    }
}
