/*
 * Maps a sequence of design rules through a creator delegate into a new list, one output per input
 * and in input order; an empty input yields an empty list.
 */
using System.Collections.Generic;

namespace PRINOMEX.Domain
{
    public class ContainerHelper
    {
        public delegate DesignRuleCheckBase BaseRuleCreator(DesignRuleCheckBase baseRule);

        public static List<DesignRuleCheckBase> CreateRules(IEnumerable<DesignRuleCheckBase> baseRules, 
            BaseRuleCreator creator)
        {
            var result = new List<DesignRuleCheckBase>();
            foreach (var baseRule in baseRules)
            {
                result.Add(creator(baseRule));
            }
            return result;
        }
    }


}
