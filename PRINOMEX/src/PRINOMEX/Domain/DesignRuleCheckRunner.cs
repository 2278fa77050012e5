using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.PropertyStuff;
using PRINOMEX.Domain.Protocols;
using PRINOMEX.Domain.Protocols.PmBus;
using PRINOMEX.PropertyStuff;
using StructureMap;

namespace PRINOMEX.Domain
{
    /// <summary>
    /// Runs the design rules (the device's set from the preferences, else the common rules) over
    /// the page bags of every chip in the project hierarchy and lists each failure with its page.
    /// </summary>
    public class DesignRuleCheckRunner
    {
        public static List<KeyValuePair<IPageRef, DRCResult>> CheckProject()
        {
            IPagePropertyRegistry registry = ObjectFactory.GetInstance<IPagePropertyRegistry>();
            var bags = new List<PagePropertyBag>();
            foreach (IChip chip in ObjectFactory.GetInstance<IProjectHierarchy>().AllChips)
                foreach (IDevicePage page in chip.DevicePages)
                    if (registry.HasPageBag(page.PageRef))
                        bags.Add(registry.GetPageBag(page.PageRef));
            return Check(bags);
        }

        public static List<KeyValuePair<IPageRef, DRCResult>> Check(IEnumerable<PagePropertyBag> bags)
        {
            // The device sets already hold the common rules (they AddRange them first).
            ICustomCommands custom = AppPreferences.Instance.CustomCommands;
            List<DesignRuleCheckBase> rules = (custom != null && custom.DesignRules != null)
                ? custom.DesignRules : CommonDesignRules.Instance.DesignRules;
            DesignRuleFailureFilter filter = custom != null ? custom.DesignRuleFailureFilter : null;
            string ignoredRail = AppPreferences.Instance.IgnoreDRCRulesOnRailsNamed;
            IPhysicalPageRegirsty pages = ObjectFactory.GetInstance<IPhysicalPageRegirsty>();

            var failures = new List<KeyValuePair<IPageRef, DRCResult>>();
            foreach (PagePropertyBag bag in bags)
            {
                bool onIgnoredRail = pages.GetPage(bag.PageRef).Name == ignoredRail;
                foreach (DesignRuleCheckBase rule in rules)
                {
                    if (rule.PagedRule && onIgnoredRail)
                        continue;
                    DRCResult result = null;
                    if (rule.IsGood(bag, ref result))
                        continue;
                    // As ICustomCommands says: a filter returning false drops the failure.
                    if (filter != null && !filter(bag, rule))
                        continue;
                    failures.Add(new KeyValuePair<IPageRef, DRCResult>(bag.PageRef, result));
                }
            }
            return failures;
        }

        /// <summary>
        /// Before WRITE_ALL: when the preference asks for it, checks the project and returns false
        /// (do not write) if any error rule fails; failures holds what was found.
        /// </summary>
        public static bool PassesBeforeWriteAll(out List<KeyValuePair<IPageRef, DRCResult>> failures)
        {
            failures = new List<KeyValuePair<IPageRef, DRCResult>>();
            if (!AppPreferences.Instance.PerformDRCBeforeWriteAll)
                return true;
            failures = CheckProject();
            return !failures.Exists(f => f.Value.DesignRuleType == eDesignRuleType.Error);
        }
    }
}
