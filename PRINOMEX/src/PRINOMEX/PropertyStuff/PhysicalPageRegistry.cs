using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using StructureMap;

namespace PRINOMEX.PropertyStuff
{
    /// <summary>
    /// The device page of each page reference. A page registered again under the same reference
    /// replaces the earlier one; an unknown reference has no page (null).
    /// </summary>
    [Pluggable("Default")]
    public class PhysicalPageRegistry : IPhysicalPageRegirsty
    {
        private Dictionary<IPageRef, IDevicePage> _pages = new Dictionary<IPageRef, IDevicePage>();

        public void RegisterPage(IPageRef pageRef, IDevicePage page)
        {
            _pages[pageRef] = page;
        }

        public IDevicePage GetPage(IPageRef pageRef)
        {
            IDevicePage page;
            _pages.TryGetValue(pageRef, out page);
            return page;
        }

        public void ClearAll()
        {
            _pages.Clear();
        }

        public bool HasPageFor(IDevicePage page)
        {
            return _pages.ContainsValue(page);
        }

        public bool HasPageFor(IPageRef page)
        {
            return _pages.ContainsKey(page);
        }
    }
}
