/*
 * Singleton registry linking page references to device pages. RegisterPage adds an entry, GetPage
 * looks one up, ClearAll empties the registry, and HasPageFor checks by either key.
 */
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using StructureMap;
using StructureMap.Attributes;

namespace PRINOMEX.PropertyStuff
{
    [PluginFamily("Default", Scope = InstanceScope.Singleton)]
    public interface IPhysicalPageRegirsty
    {
        void RegisterPage(IPageRef pageRef, IDevicePage page);
        IDevicePage GetPage(IPageRef pageRef);
        void ClearAll();
        bool HasPageFor(IDevicePage page);
        bool HasPageFor(IPageRef page);
	}
}
