using System;
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.PropertyStuff;
using PRINOMEX.Domain.Protocols;

namespace PRINOMEX.Domain.Protocols
{
    /// <summary>
    /// Returning true keeps that rule's failure for the given page bag, false drops it.
    /// </summary>
    public delegate bool DesignRuleFailureFilter(PagePropertyBag bag, DesignRuleCheckBase rule);
       


    /// <summary>
    /// A chip's extra commands, the attributes used to show them in the grid, their default values
    /// and the design rules that go with them.
    /// </summary>
    public interface ICustomCommands
    {
        Dictionary<QuanelinPmbusCommand, Attribute[]> CustomCommandAttributes { get; }
        List<QuanelinPmbusCommand> Commands { get; }
        PmBusDataValue GetDefaultValue(PagePropertyBag bag, QuanelinPmbusCommand cmd);
        List<DesignRuleCheckBase> DesignRules { get; }
        DesignRuleFailureFilter DesignRuleFailureFilter { get; }
    }
}
