/*
 * Creates a single-device system and checks that StructureMap's ObjectFactory resolves the page
 * registry to a PhysicalPageRegistry that returns the very page object the chip created, so a
 * later resolve sees what the chip registered.
 */
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using PRINOMEX.PropertyStuff;
using StructureMap;
using Xunit;

namespace PRINOMEX.Tests.Foundation
{
    public class ObjectFactoryTests
    {
        [Fact]
        public void SingletonFamily_PagesRegisteredByTheDeviceAreFoundThroughALaterResolve()
        {
            IChip chip = QuanelinPmbusSystemFactory.CreateSingleDeviceSystem(new PmBusAddress(0xB0, 0), true, false, false, 1)[0];

            IPhysicalPageRegirsty registry = ObjectFactory.GetInstance<IPhysicalPageRegirsty>();
            Assert.IsType<PhysicalPageRegistry>(registry);
            IDevicePage page = chip.GetDevice(new PmBusAddress(0xB0, 0));
            Assert.Same(page, registry.GetPage(page.PageRef));
        }
    }
}
