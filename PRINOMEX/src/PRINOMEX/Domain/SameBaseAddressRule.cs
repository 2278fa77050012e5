/*
 * A project-wide rule requiring every chip that has MFR_I2C_BASE_ADDRESS to share the same byte
 * value. It runs only while page 0 of the project's first chip is being checked, so the comparison
 * across all chips happens once. Chips without the field are skipped. The rule is built with the
 * Error type.
 */
using OBDEREN.PRINOMEX.Domain;
using OBDEREN.PRINOMEX.PropertyStuff;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using PRINOMEX.PropertyStuff;
using StructureMap;

namespace PRINOMEX.Domain
{
    public class SameBaseAddressRule : GlobalDesignRuleBase
    {
        const string _summary = "All chips in this project should have the same base address.";
        const string _message = "All chips in this project should have the same base address.";

        protected SameBaseAddressRule() :
            base(eDesignRuleType.Error)
        { }


        public static SameBaseAddressRule CreateWarning()
        {
            var result = new SameBaseAddressRule();
            return result;
        }

        public override bool IsGood(PagePropertyBag bag, ref DRCResult result)
        {
            if (bag.PageRef.PageNum != 0)
                return true;

            var pageZero = new PageRef(bag.PageRef.ChipId, 0);
            PagePropertyBag first = ObjectFactory.GetInstance<IPagePropertyRegistry>().GetPageBag(pageZero);

            var name = QuanelinPmbusCommand.MFR_I2C_BASE_ADDRESS_OBDEREN2978.Name;

            // This field check uses the current chip's page 0 bag, looked up in the registry.
            if (!first.HasFieldValue(name))
            {
                return true;
            }

            if (bag.PageRef.ChipId != ObjectFactory.GetInstance<IProjectHierarchy>().FirstChip.ChipId)
                return true;


            var isGood = true;

            // Prev holds the first value found, and every later chip is compared against it; for
            // example, 16, 16 and 18 fail, while a project with one addressed chip passes.
            byte? prev = null;

            IPagePropertyRegistry propertyRegistry = ObjectFactory.GetInstance<IPagePropertyRegistry>();

            foreach (var chip in ObjectFactory.GetInstance<IProjectHierarchy>().AllChips)
            {
                // Chip-level bags come from GetChipBag, not from page bags.
                if (!propertyRegistry.GetChipBag(chip).HasFieldValue(name))
                    continue;

                var current = propertyRegistry.GetChipBag(chip).GetFieldValue(name).CurrentValue.ByteValue;

                if (prev == null)
                {
                    prev = current;
                }
                else if (current != prev.Value)
                {
                    isGood = false;
                }
            }

            if (!isGood)
            {
                result = new DRCResult(_ruleType, _summary, _message);
            }

            return isGood;
        }

    }
}
