#pragma warning disable 1591 // Warning CS1591: Missing XML comment for publicly visible type or member

using StructureMap;
using StructureMap.Attributes;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.PropertyStuff;
using VisualHint.SmartPropertyGrid;

namespace PRINOMEX.PropertyStuff
{
    /// <summary>
    /// Singleton that keeps one property bag per page and per chip.
    /// </summary>
    [PluginFamily("Default", Scope = InstanceScope.Singleton)]
    public interface IPagePropertyRegistry
    {
        void Remove(IPageRef pageRef);
        /// <summary>
        /// Check HasPageBag first; the case of a page with no bag is not defined here.
        /// </summary>
        PagePropertyBag GetPageBag(IPageRef page);
        PagePropertyBag GetChipBag(IChip chip);
        bool HasPageBag(IPageRef page);
    }
}
