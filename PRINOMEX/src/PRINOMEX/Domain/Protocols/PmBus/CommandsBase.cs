/*
 * Base for a chip's custom command set. Subclasses must supply the command list and the
 * per-command attributes. The default value, the design rules and the failure filter are null
 * unless a subclass overrides them.
 */
using System;
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.PropertyStuff;

namespace PRINOMEX.Domain.Protocols.PmBus
{
    public abstract class CommandsBase : ICustomCommands
    {
        /// <summary>
        /// Protected, so only subclasses can create instances.
        /// </summary>
        protected CommandsBase()
        {
        }

        public abstract Dictionary<QuanelinPmbusCommand, Attribute[]> CustomCommandAttributes
        {
            get;
        }

        public abstract List<QuanelinPmbusCommand> Commands
        {
            get;
        }

        public virtual PmBusDataValue GetDefaultValue(PagePropertyBag bag, QuanelinPmbusCommand cmd)
        {
            return null;
        }

        public virtual List<DesignRuleCheckBase> DesignRules
        {
            get
            {
                return null;
            }
        }

        public virtual DesignRuleFailureFilter DesignRuleFailureFilter
        {
            get
            {
                return null;
            }
        }
    }
}
