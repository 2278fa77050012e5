using OBDEREN.PRINOMEX.Domain;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.PropertyStuff;
using StructureMap;

namespace PRINOMEX.PropertyStuff
{
    /// <summary>
    /// Hands out the project configuration state's own page bags, so that what the grid edits is
    /// what a save reads. A page without a bag gets one built on its first request.
    /// </summary>
    [Pluggable("Default")]
    public class PagePropertyRegistry : IPagePropertyRegistry
    {
        public PagePropertyRegistry()
        {
            // Register the tracking constraint (its instance subscribes to every register change),
            // so that the preference acts on the bags handed out here.
            TrackingConstraintManager tracking = TrackingConstraintManager.Instance;
        }

        private IProjectConfigState ConfigState
        {
            get { return ObjectFactory.GetInstance<IProjectConfigState>(); }
        }

        public void Remove(IPageRef pageRef)
        {
            ConfigState.RemoveBag(pageRef);
        }

        public PagePropertyBag GetPageBag(IPageRef page)
        {
            IProjectConfigState configState = ConfigState;
            if (!configState.HasBagFor(page))
            {
                configState.AddNew(page);
            }
            return configState.GetBag(page);
        }

        /// <summary>
        /// The global registers of a chip live in the bag of its first page.
        /// </summary>
        public PagePropertyBag GetChipBag(IChip chip)
        {
            return GetPageBag(chip.DevicePages[0].PageRef);
        }

        public bool HasPageBag(IPageRef page)
        {
            return ConfigState.HasBagFor(page);
        }
    }
}
