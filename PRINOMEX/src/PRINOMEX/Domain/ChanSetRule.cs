/*
 * Looks up the bag's page number in a fixed list and hands only listed pages to the wrapped rule,
 * keeping its type.
 */
using System;
using OBDEREN.PRINOMEX.PropertyStuff;

namespace PRINOMEX.Domain
{
    /// <summary>
    /// Runs the wrapped rule only on the listed pages (channels); other pages pass.
    /// </summary>
    public class ChanSetRule : WrapperRuleBase
    {
        int[] _pages;
        DesignRuleCheckBase _baseRule;

        protected ChanSetRule(int[] pages, DesignRuleCheckBase baseRule) : base(baseRule.Type, baseRule)
        {
            _pages = pages;
            _baseRule = baseRule;
        }

        public static ChanSetRule Create(int[] pages, DesignRuleCheckBase baseRule)
        {
            return new ChanSetRule(pages, baseRule);
        }

        public override bool IsGood(PagePropertyBag bag, ref DRCResult result)
        {
            // E.g. pages {0, 2}: page 1 is not found, IndexOf gives -1 and the page passes; an
            // empty list lets every page pass.
            if (Array.IndexOf(_pages, bag.PageRef.PageNum) < 0)
                return true;
            return _baseRule.IsGood(bag, ref result);
        }
    }
}
