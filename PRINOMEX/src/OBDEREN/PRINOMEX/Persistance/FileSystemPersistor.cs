/*
 * Persists project leaves through the inherited visitor walk. PersistLeaf sends a leaf and its
 * whole subtree through VisitLeaf, and each leaf then calls back into the Process method for its
 * kind. DeleteLeaf instead hands only the given leaf to a nested Deleter, which holds the
 * persistor and the file system object and, for a chip, writes the chip's seven-bit address to the
 * console. The constants name file names and extensions, and the shorter constructors chain to the
 * three-argument one.
 */
using System;
using OBDEREN.PRINOMEX.Domain;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.Workspace;


namespace OBDEREN.PRINOMEX.Persistance
{
    public class FileSystemPersistor: Visitor, IPersistor
    {
        public const string FIXTURE_LIBRARY_FILE = "FixtureLibrary.xml";

        public const string FRAGMENT= "fragment";
        private const string HTM = "htm";
        private const string SUITE_FILE = "Suite.xml";
        public const string TEST = "test";
        
        private readonly string _baseDirectory;
        private readonly string _testExtension;
        private readonly IFileSystem _fileSystem;


        public FileSystemPersistor(string baseDirectory, IFileSystem fileSystem, string testExtension)
        {
            _baseDirectory = baseDirectory;
            _fileSystem = fileSystem;
            _testExtension = testExtension;
        }

        /// <summary>
        /// Chains with HTM, so tests get the htm extension unless one is given.
        /// </summary>
        public FileSystemPersistor(string baseDirectory, IFileSystem fileSystem) : this(baseDirectory, fileSystem, HTM)
        {
        }

        /// <summary>
        /// Builds a new FileSystem, so a caller that needs a test double must pass one through the
        /// other constructors.
        /// </summary>
        public FileSystemPersistor(string baseDirectory) : this(baseDirectory, new FileSystem())
        {
        }

        public FileSystemPersistor(string baseDirectory, StorageFormat format)
        {
            _baseDirectory = baseDirectory;
        }


        
        public void PersistLeaf(ILeaf leaf)
        {
            VisitLeaf(leaf);
        }   

        /// <summary>
        /// Only the given leaf receives the Deleter; unlike PersistLeaf, no child leaves are walked
        /// here.
        /// </summary>
        public void DeleteLeaf(ILeaf leaf)
        {
            var deleter = new Deleter(this, _fileSystem);
            leaf.AcceptVisitor(deleter);
        }

        public override void ProcessChip(IChip chip)
        {
            throw new NotImplementedException();
        }

        public override void ProcessDevicePage(IDevicePage devicePage)
        {
            // Console.Write adds no line break, so successive messages run together on one line.
            Console.Write("Deleted Device Page: {0}", devicePage.Address.ToString());
        }

        public override void ProcessHierarchy(IProjectHierarchy hierarchy)
        {
            throw new NotImplementedException();
        }

        #region Nested type: Deleter

        internal class Deleter : IVisitor
        {
            private readonly IFileSystem _fileSystem;
            private readonly FileSystemPersistor _persistor;
            
            public Deleter(FileSystemPersistor persistor, IFileSystem fileSystem)
            {
                _persistor = persistor;
                _fileSystem = fileSystem;
            }

            public void ProcessHierarchy(IProjectHierarchy hierarchy)
            {
                throw new NotImplementedException();
            }

            public void ProcessChip(IChip chip)
            {
                // X2 prints the seven-bit address as at least two upper-case hex digits, e.g. 0x4F
                // gives 4F.
                Console.Write("Deleted Chip: {0:X2}", chip.Address.SevenBitAddress);
            }

            public void ProcessDevicePage(IDevicePage devicePage)
            {
                throw new NotImplementedException();
            }
        }

        #endregion
    }

}
