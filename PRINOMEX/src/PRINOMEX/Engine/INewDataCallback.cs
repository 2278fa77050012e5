/*
 * Single callback used to signal that new data is ready.
 */
namespace PRINOMEX.Engine
{
    public interface INewDataCallback
    {
        void NewDataReady();
    }
}
