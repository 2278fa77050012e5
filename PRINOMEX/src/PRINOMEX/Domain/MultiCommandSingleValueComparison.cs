using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace PRINOMEX.Domain
{
    /// <summary>
    /// One single command comparison per command, all against the same value; {0} in the texts is
    /// the command's name.
    /// </summary>
    public class MultiCommandSingleValueComparison
    {
        List<DesignRuleCheckBase> _rules = new List<DesignRuleCheckBase>();

        public List<DesignRuleCheckBase> Rules
        {
            get { return _rules; }
        }

        public static MultiCommandSingleValueComparison CreateErrors(QuanelinPmbusCommand[] cmds,
            FloatComparisonBase comparison, float value, string summary, string message)
        {
            var result = new MultiCommandSingleValueComparison();
            foreach (QuanelinPmbusCommand cmd in cmds)
            {
                result._rules.Add(SingleCommandComparison.CreateError(cmd, comparison, value,
                    string.Format(summary, cmd.Name), string.Format(message, cmd.Name)));
            }
            return result;
        }
    }
}
