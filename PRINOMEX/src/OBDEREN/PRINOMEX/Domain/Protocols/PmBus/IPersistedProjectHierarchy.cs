/*
 * Root of the persisted structure: a named project holding chip records, each of which lists its
 * page records.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public interface IPersistedProjectHierarchy
    {
        string Name { get; }

        IChipStructurePersistence[] AllChips { get; }
    }
}
