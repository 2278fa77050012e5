/*
 * Base types for binding rules, which decide whether a pair, or one named bit field of it, may be
 * edited. The base class allows every edit. Group rules subscribe a handler to change events of
 * each pair in their group through the shared BindingRuleManager, so a change to any one pair can
 * be applied to the whole group.
 */
using System.Collections.Generic;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public abstract class BindingRuleBase
    {
        protected BindingRuleBase()
        {
        }

        public virtual bool IsEditable(FieldValuePair pair)
        {
            return true; // by defualt, bindingrules don't manage editability
        }
        public virtual bool IsFieldEditable(FieldValuePair fvp, string fieldName)
        {
            return true; // by defualt, bindingrules don't manage editability
        }

    }

    public abstract class BindingRuleGroupBase:BindingRuleBase
    {
        protected List<FieldValuePair> _fvps = new List<FieldValuePair>();
        protected BindingRuleGroupBase(List<FieldValuePair> syncFvps)
            : base()
        {
            // The caller's list object is stored, so the pairs subscribed below are the same ones
            // the finalizer later unsubscribes.
            _fvps = syncFvps;
            setupEventMonitoring();
        }

        private void setupEventMonitoring()
        {
            foreach (FieldValuePair fvp in _fvps)
            {
                BindingRuleManager.Instance.RegisterChangeListener(fvp, anyInGroupChanged);
            }
        }
        /// <summary>
        /// Removes the same handler from each pair's directed listener list, and only when the
        /// garbage collector finalizes this group.
        /// </summary>
        ~BindingRuleGroupBase()
        {
            foreach (FieldValuePair fvp in _fvps)
            {
                BindingRuleManager.Instance.UnregisterChangeListener(fvp, anyInGroupChanged);
            }
        }
        protected abstract void anyInGroupChanged(FieldValuePair changingFvp);
    }
}
