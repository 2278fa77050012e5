/*
 * Static factory for binding rules on single pairs, single bit fields and lists of pairs. Each
 * method constructs one rule and returns it. Group rules subscribe to change events through the
 * BindingRuleGroupBase constructor, so building one already hooks it up. None of these methods
 * call RegisterBindingRule, so a caller must register a rule before the editability checks can
 * consult it.
 */
using System.Collections.Generic;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    using StructureMap;

    public class BindingRuleFactory
    {
      #region Factory Methods
        /// <summary>
        /// Sync's fvps in name only
        /// </summary>
        public static BindingRuleGroupBase CreateSynchronizationList(List<FieldValuePair> fvps)
        {
            // Constructing the group rule already subscribes it to change events of every pair in
            // the list.
            BindingRuleGroupBase rule = new BindingRuleSyncRegisterAcrossList(fvps);
            return rule;
        }

        public static BindingRuleNeverEditable CreateNeverEditableRule(FieldValuePair fvp)
        {
            BindingRuleNeverEditable rule = new BindingRuleNeverEditable(fvp);
            return rule;
        }
        public static BindingRuleFieldNeverEditable CreateFieldNeverEditableRule(FieldValuePair fvp, BitFieldDefinition def)
        {
            BindingRuleFieldNeverEditable rule = new BindingRuleFieldNeverEditable(fvp, def);
            return rule;
        }
        public static BindingRuleFieldAlwaysEditableFullySynced CreateFieldAlwaysEditableFullySyncedRule(
            List<FieldValuePair> pairs, 
            BitFieldDefinition definition)
        {
            BindingRuleFieldAlwaysEditableFullySynced rule = new BindingRuleFieldAlwaysEditableFullySynced(pairs, definition);
            return rule;
        }



        public static BindingRuleGroupBase CreateVoutMaxSynchronizationList(List<FieldValuePair> pairs)
        {
            BindingRuleGroupBase rule = new BindingRuleSyncVoutMaxAcrossList(pairs);
            return rule;
        }

        #endregion
    }
}
