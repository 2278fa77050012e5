// Stand-in for the Updater Application Block's Manifest (see ApplicationUpdaterManager.cs).
namespace Microsoft.ApplicationBlocks.Updater
{
    public class Manifest
    {
        public Manifest(string description, long size)
        {
            Description = description ?? "";
            Size = size;
        }

        public string Description { get; private set; }

        /// <summary>Total size in bytes of the manifest's files.</summary>
        public long Size { get; private set; }
    }
}
