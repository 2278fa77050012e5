namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Marks a whole register as not editable by the user. The caller registers it with the
    /// BindingRuleManager.
    /// </summary>
    public class BindingRuleNeverEditable : BindingRuleBase
    {
        private FieldValuePair _fvp;

        public BindingRuleNeverEditable(FieldValuePair fvp)
        {
            _fvp = fvp;
        }

        public override bool IsEditable(FieldValuePair pair)
        {
            return pair != _fvp;
        }
    }
}
