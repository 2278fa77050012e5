/*
 * Central dispatcher for field value pair events and editability rules. A pair is hooked up by
 * receiving the manager's anyFvpChanged or anyFvpChanging callback, either when the first listener
 * registers for that pair or when RegisterFVP adds it. Change callbacks go first to global
 * subscribers and then to the listeners registered for that pair. Changing callbacks let each
 * listener adjust or veto the proposed value. A pair is editable only if none of its registered
 * rules refuses. One suspend flag stops all dispatch and makes every editability query return
 * true.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class BindingRuleManager
    {
        /// <summary>
        /// While true, change dispatch returns at once, changing dispatch accepts every value, and
        /// both editability queries return true.
        /// </summary>
        private bool _suspendRules = false;
        /// <summary>
        /// Global handlers, called for a change to any hooked pair and always before that pair's
        /// own listeners.
        /// </summary>
        private List<FieldValuePair.FvpChangeHandler> _anyChangedSubscriberList = new List<FieldValuePair.FvpChangeHandler>();
        /// <summary>
        /// Per-pair change listeners; a key is added only together with setting the pair's changed
        /// callback.
        /// </summary>
        private Dictionary<FieldValuePair, List<FieldValuePair.FvpChangeHandler>> _changeSubscriberList = new Dictionary<FieldValuePair, List<FieldValuePair.FvpChangeHandler>>();
        private Dictionary<FieldValuePair, List<FieldValuePair.FvpChangingHandler>> _changingSubscriberList = new Dictionary<FieldValuePair, List<FieldValuePair.FvpChangingHandler>>();

        /// <summary>
        /// Rule lists per pair, created on demand by checkRulesExist, so GetBindingRules never
        /// misses a key.
        /// </summary>
        private Dictionary<FieldValuePair, List<BindingRuleBase>> _bindingRules = new Dictionary<FieldValuePair,List<BindingRuleBase>>();
        /// <summary>
        /// Pairs added by RegisterFVP; the Contains checks keep each pair in the list at most once.
        /// </summary>
        private List<FieldValuePair> _fvps = new List<FieldValuePair>();
        /// <summary>
        /// Scoped suspension: the constructor suspends rules and Dispose resumes them, so a using
        /// block restores dispatch even if its body throws. The flag is a plain bool, not a count,
        /// so disposing an inner scope resumes rules while an outer scope is still open.
        /// </summary>
        class SuspendRulesDisposable : IDisposable
        {
            private BindingRuleManager _brm;
            public void Dispose()
            {
                _brm.ResumeRules();
            }
            public SuspendRulesDisposable(BindingRuleManager brm)
            {
                _brm = brm;
                _brm.SuspendRules();
            }
        }
        public void SuspendRules()
        {
            _suspendRules = true;
        }
        public void ResumeRules()
        {
            _suspendRules = false;
        }
        /// <summary>
        /// Shared instance used by BindingRuleGroupBase and TrackingConstraintManager; the public
        /// constructor still allows separate managers that neither of them would see.
        /// </summary>
        public static BindingRuleManager Instance { get { 
            return _instance; 
        } }

        /// <summary>
        /// Runs the full change dispatch for a pair as though its value had changed, still subject
        /// to the suspend flag.
        /// </summary>
        public void ForceChangeSelected(FieldValuePair fvp)
        {
            this.anyFvpChanged(fvp);
        }
        /// <summary>
        /// Every read of this property suspends rules immediately and returns a new scope; reading
        /// it without disposing the result leaves rules suspended.
        /// </summary>
        public IDisposable UsingSuspendRules
        {
            get { return new SuspendRulesDisposable(this); }
        }

        public void RegisterAnyFieldChangedListener(FieldValuePair.FvpChangeHandler handler)
        {
            _anyChangedSubscriberList.Add(handler);
        }
        public void UnregisterAnyFieldChangedListener(FieldValuePair.FvpChangeHandler handler)
        {
            _anyChangedSubscriberList.Remove(handler);
        }
        public void RegisterChangeListener(FieldValuePair fvp, FieldValuePair.FvpChangeHandler handler)
        {
            // The pair's changed callback is set only for its first listener; later registrations
            // just append, and the same handler added twice is called twice.
            if (!_changeSubscriberList.ContainsKey(fvp))
            {
                _changeSubscriberList.Add(fvp, new List<FieldValuePair.FvpChangeHandler>());
                fvp.SetChangedHandler(anyFvpChanged);
            }
            _changeSubscriberList[fvp].Add(handler);
        }
        /// <summary>
        /// Same scheme for changing events: the first listener hooks the pair's changing callback
        /// and later ones are appended in call order.
        /// </summary>
        public void RegisterChangingListener(FieldValuePair fvp, FieldValuePair.FvpChangingHandler handler)
        {
            if (!_changingSubscriberList.ContainsKey(fvp))
            {
                _changingSubscriberList.Add(fvp, new List<FieldValuePair.FvpChangingHandler>());
                fvp.SetChangingHandler(anyFvpChanging);
            }
            _changingSubscriberList[fvp].Add(handler);
        }


        /// <summary>
        /// Rules are appended with no duplicate check, and IsEditable asks them in registration
        /// order.
        /// </summary>
        public void RegisterBindingRule(FieldValuePair fvp, BindingRuleBase rule)
        {
            checkRulesExist(fvp);
            _bindingRules[fvp].Add(rule);
        }
        public void ClearBindingRules(FieldValuePair fvp)
        {
            checkRulesExist(fvp);
            _bindingRules[fvp].Clear();
        }
        /// <summary>
        /// Asking for an unknown pair adds an empty rule list for it as a side effect.
        /// </summary>
        private List<BindingRuleBase> GetBindingRules(FieldValuePair fvp)
        {
            checkRulesExist(fvp);
            return _bindingRules[fvp];
        }
        private void checkRulesExist(FieldValuePair fvp)
        {
            if (!_bindingRules.ContainsKey(fvp))
            {
                _bindingRules.Add(fvp, new List<BindingRuleBase>());
            }
        }
        /// <summary>
        /// A pair with no rules is editable. The loop stops at the first rule that returns false,
        /// so later rules are not asked.
        /// </summary>
        public bool IsEditable(FieldValuePair fvp)
        {
            if (_suspendRules)
                return true;

            bool editable = true;
            foreach (BindingRuleBase rule in GetBindingRules(fvp))
            {
                if (rule.IsEditable(fvp) == false)
                {
                    editable = false;
                    break;
                }
            }
            return editable;
        }
        /// <summary>
        /// Same all-rules check, but for one bit field named by fieldName.
        /// </summary>
        public bool IsFieldEditable(FieldValuePair fvp, string fieldName)
        {
            if (_suspendRules)
                return true;

            bool editable = true;
            foreach (BindingRuleBase rule in GetBindingRules(fvp))
            {
                if (rule.IsFieldEditable(fvp, fieldName) == false)
                {
                    editable = false;
                    break;
                }
            }
            return editable;
        }

        private void anyFvpChanged(FieldValuePair changingFvp)
        {
            if (_suspendRules)
                return;
            //Global Subscribers:
            FieldValuePair.FvpChangeHandler handler;
            foreach (FieldValuePair.FvpChangeHandler temp in _anyChangedSubscriberList)
            {
                handler = temp;
                handler(changingFvp);
            }
            // Checked again because a global subscriber may suspend rules while it runs; if so,
            // the directed listeners are skipped for this change.
            if (_suspendRules)
                return;
            // Directed Subscribers
            if (_changeSubscriberList.ContainsKey(changingFvp))
            {
                foreach (FieldValuePair.FvpChangeHandler temp in _changeSubscriberList[changingFvp])
                {
                    handler = temp;
                    handler(changingFvp);
                }
            }

        }
        /// <summary>
        /// Handlers share refVal by reference, so each one sees any replacement made by the one
        /// before it. For example, if the first handler turns 500 into 400, the second sees 400.
        /// The first handler that returns false rejects the change and the rest are not called.
        /// </summary>
        private bool anyFvpChanging(FieldValuePair changingFvp, ref ushort refVal)
        {
            if (_suspendRules)
                return true;

            if (_changingSubscriberList.ContainsKey(changingFvp))
            {
                foreach (FieldValuePair.FvpChangingHandler handler in _changingSubscriberList[changingFvp])
                {
                    if (!handler(changingFvp, ref refVal))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Unregistering for an unknown pair does nothing. The pair keeps its changed callback even
        /// after its listener list becomes empty.
        /// </summary>
        public void UnregisterChangeListener(FieldValuePair fvp, FieldValuePair.FvpChangeHandler handler)
        {
            if (!_changeSubscriberList.ContainsKey(fvp))
            {
            }
            else
                _changeSubscriberList[fvp].Remove(handler);
        }
        /// <summary>
        /// Drops the rules and the RegisterFVP list but keeps every change and changing listener
        /// registration.
        /// </summary>
        public void SetupForNewProject()
        {
            _bindingRules.Clear(); //unregistering group events
            _fvps.Clear();
        }
        /// <summary>
        /// Drops the rules and the per-pair listener lists but keeps global subscribers and _fvps.
        /// Pairs keep the callbacks set earlier, which then find no directed listeners.
        /// </summary>
        public void ClearAll()
        {
            _bindingRules.Clear(); //unregistering group events
            _changeSubscriberList.Clear();
            _changingSubscriberList.Clear();
        }
        public void UnregisterFVP(FieldValuePair pair)
        {
            if (_fvps.Contains(pair))
            {
                _fvps.Remove(pair);
            }
        }
        /// <summary>
        /// Hooks the changed callback without creating a listener list, so changes to this pair
        /// still reach global subscribers such as TrackingConstraintManager.
        /// </summary>
        public void RegisterFVP(FieldValuePair pair)
        {
            if (!_fvps.Contains(pair))
            {
                _fvps.Add(pair);
                pair.SetChangedHandler(anyFvpChanged);
            }
        }
        
        // Singlton Stuff , for public static access singleton is most useful
        private static BindingRuleManager _instance = new BindingRuleManager();
        public BindingRuleManager()
        {
            
        }
    }
}
