using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.PropertyStuff
{
    /// <summary>
    /// The choices of one fault-response byte (action bits 7..6, retry bits 5..3, deglitch count
    /// bits 2..0) and its text. This base offers every action and retry; the per-chip classes
    /// narrow or rename them.
    /// </summary>
    public class FaultResponseDefinitionBase
    {
        private Dictionary<eFaultShutdownAction, ShutdownFieldDefinition> _shutdownFieldDefs;

        protected virtual Dictionary<eFaultShutdownAction, ShutdownFieldDefinition> shutdownFieldDefs
        {
            get
            {
                if (_shutdownFieldDefs == null)
                {
                    _shutdownFieldDefs = new Dictionary<eFaultShutdownAction, ShutdownFieldDefinition>();
                    _shutdownFieldDefs.Add(eFaultShutdownAction.Ignore, new ShutdownFieldDefinition(eFaultShutdownAction.Ignore, "Ignore", "The part continues operation without interruption."));
                    _shutdownFieldDefs.Add(eFaultShutdownAction.Deglitched_Off, new ShutdownFieldDefinition(eFaultShutdownAction.Deglitched_Off, "Deglitched Off", "The part shuts down if the fault is still present after the Deglitch Count delay, then responds as programmed by the Retry Setting."));
                    _shutdownFieldDefs.Add(eFaultShutdownAction.Immediate_Off, new ShutdownFieldDefinition(eFaultShutdownAction.Immediate_Off, "Immediate Off", "The part shuts down immediately and responds as programmed by the Retry Setting."));
                    _shutdownFieldDefs.Add(eFaultShutdownAction.Inhibit, new ShutdownFieldDefinition(eFaultShutdownAction.Inhibit, "Inhibit", "The output is disabled while the fault is present."));
                }
                return _shutdownFieldDefs;
            }
        }

        public virtual List<eFaultRetryAction> RetryActions
        {
            get { return new List<eFaultRetryAction>((eFaultRetryAction[])System.Enum.GetValues(typeof(eFaultRetryAction))); }
        }

        public virtual bool IsDeglitched { get { return true; } }

        public virtual bool HasRetry { get { return true; } }

        protected virtual string getRetryActionName(eFaultRetryAction retryAction)
        {
            return retryAction.ToString().Replace('_', ' ');
        }

        /// <summary>
        /// "(0xNN) " and the action name, then the deglitch count for Deglitched_Off and the retry
        /// name where the action has one. An action this definition does not offer shows by its
        /// enum name.
        /// </summary>
        public string ConvertToString(byte value)
        {
            var action = (eFaultShutdownAction)((value >> 6) & 0x3);
            var retry = (eFaultRetryAction)((value >> 3) & 0x7);
            ShutdownFieldDefinition def;
            string text = string.Format("(0x{0:X2}) {1}", value, shutdownFieldDefs.TryGetValue(action, out def) ? def.Name : action.ToString());
            if (action == eFaultShutdownAction.Ignore)
                return text;
            if (action == eFaultShutdownAction.Deglitched_Off && IsDeglitched)
                text += "," + (value & 0x7);
            if (HasRetry && action != eFaultShutdownAction.Inhibit)
                text += "," + getRetryActionName(retry);
            return text;
        }
    }
}
