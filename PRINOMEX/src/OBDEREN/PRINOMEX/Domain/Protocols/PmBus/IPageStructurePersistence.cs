/*
 * Minimal persisted view of one page: its name and page reference; IDevicePage extends it.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public interface IPageStructurePersistence
    {
        string Name { get; }

        global::PRINOMEX.PropertyStuff.IPageRef PageRef { get; }
    }
}
