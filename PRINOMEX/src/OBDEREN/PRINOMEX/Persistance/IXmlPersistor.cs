/*
 * Generic contract for writing an object to a file and reading it back by type.
 */
namespace OBDEREN.PRINOMEX.Persistance
{
    public interface IXmlPersistor
    {
        void PersistToFile<T>(T target, string filename);
        T LoadFromFile<T>(string filename);
    }
}
