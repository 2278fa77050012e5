/*
 * Saves or deletes the persisted form of a single project leaf.
 */
using OBDEREN.PRINOMEX.Domain;

namespace OBDEREN.PRINOMEX.Persistance
{
    public interface IPersistor
    {
        void PersistLeaf(ILeaf leaf);
        void DeleteLeaf(ILeaf leaf);
    }
}
