/*
 * Holds a project's file name, its persisted chip and page hierarchy and its configuration state,
 * and computes a 16-bit checksum over the writable PMBus command values of that configuration.
 * ComputeConfigChecksum walks each chip, then each page, and feeds address, page, command and data
 * bytes into a Checksummer backed by a temporary file. It then reads that file back and asserts
 * that the bytes plus the result sum to zero. The DEBUG define keeps that Debug.Assert compiled in
 * this file whatever the build configuration.
 */
#define DEBUG

using System;
using System.Diagnostics;
using System.Text;


using Linear.Common.Interfaces;
using Linear.Common.Utilities;

using OBDEREN.PRINOMEX.Domain;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.PropertyStuff;
using static OBDEREN.PRINOMEX.Workspace.ProjectRepository;


namespace PRINOMEX.Persistence{
    #region Persistence 

    [Serializable]
    public class PersistedProject : IPersistedProject, System.Runtime.Serialization.ISerializable {

		#region Fields --------------------------------------
        private string _filename;
        private IPersistedProjectHierarchy _hierarchy;
        private IProjectConfigState _configState;
		#endregion

		#region Props --------------------------------------
        public string Filename 	  {  get { return _filename; }  set { _filename = value; } }
        public IPersistedProjectHierarchy Hierarchy 	  {  get { return _hierarchy; }  set { _hierarchy = value; } }
        public IProjectConfigState ConfigState 	  {  get { return _configState; }  set { _configState = value; } }

        [NonSerialized]
        private ePersistedProjectVersion _versionOnDisk = ePersistedProjectVersion.V1;
        public ePersistedProjectVersion VersionOnDisk
        {
            get { return _versionOnDisk; }
            set { _versionOnDisk = value; }
        }

		#endregion 

		#region Construktor --------------------------------------
        public PersistedProject(string filename, IProjectHierarchy hierarchy, IProjectConfigState configState)
        {
            _filename = filename;
            // Wraps the live hierarchy in its persisted form; the other constructors take an
            // already persisted one.
            _hierarchy = new PersistedProjectHieararchy(hierarchy);
            _configState = configState;

        }
        public PersistedProject(string filename, IPersistedProjectHierarchy hierarchy, IProjectConfigState configState)
        {
            _filename = filename;
            _hierarchy = hierarchy;
            _configState = configState;

        }

        public PersistedProject(IPersistedProject reference)
        {
            _filename = reference.Filename;
            // Builds hierarchy and config state through their CreateFrom factories instead of
            // keeping the reference's objects.
            _hierarchy = PersistedProjectHieararchy.CreateFrom(reference.Hierarchy);
            _configState = ProjectConfigState.CreateFrom(reference.ConfigState);
        }
		#endregion
		#region Protocols --------------------------------------
        public ushort ComputeConfigChecksum()
        {
            ushort rc = 0;
            // GetTempFileName creates an empty file, which FileMode.Create then opens and
            // truncates.
            string tmpFname = System.IO.Path.GetTempFileName();
            using (System.IO.FileStream fs1 = new System.IO.FileStream(tmpFname, System.IO.FileMode.Create))
            {
                // The read-back check below relies on every byte added here also landing in this
                // file.
                Checksummer checksumStream = new Checksummer(fs1);

                // order of addition: UID then PAGE then CMD.

                foreach (IChipStructurePersistence chip in _hierarchy.AllChips)
                {
                    // get bag for UID (we assume all pages have same global values).
                    PagePropertyBag bag = _configState.GetSystemBags(chip.ChipId)[0];


                    // first get all the global cmds
                    foreach (FieldValuePair fvp in bag.AllCurrentValues)
                    {
                        // Only writable global commands go into this pass; the next loop takes the
                        // writable non-global ones, so each command is counted in exactly one
                        // pass.
                        if (fvp.PmbusCommand.Global && !fvp.IsReadOnly)
                            mAddFvpToChecksum(checksumStream, fvp, chip.Address.SevenBitAddress, -1);
                    }

                    foreach (IPageStructurePersistence page in chip.DevicePages)
                    {
                        PagePropertyBag pagebag = _configState.GetBag(page.PageRef);

                        // now the per-page-commands
                        foreach (FieldValuePair fvp in pagebag.AllCurrentValues)
                        {
                            if (!fvp.PmbusCommand.Global && !fvp.IsReadOnly)
                                mAddFvpToChecksum(checksumStream, fvp, chip.Address.SevenBitAddress, page.PageRef.PageNum);
                        }
                    }
                }
                // Taken inside the using block, before the stream is closed.
                rc = checksumStream.ChecksumValue;
            }


            // now for fun, read the file back and verify zero checksum!
            using (System.IO.FileStream fs = new System.IO.FileStream(tmpFname, System.IO.FileMode.Open))
            {
                byte[] inBuf = new byte[fs.Length];
                fs.Read(inBuf, 0, (int)fs.Length);
                ushort checkSumCheck = 0;
                // The ushort addition wraps modulo 65536. If the file's bytes sum to 0x0150, rc
                // must be 0xFEB0 so that adding it brings the total to 0.
                for (int i = 0; i < fs.Length; i++)
                    checkSumCheck += inBuf[i];

                checkSumCheck += rc;
                Debug.Assert(checkSumCheck == 0);
            }

            return rc;
        }

        /// <summary>
        /// Each entry is address, page, command code, then one data byte or a word with its low
        /// byte first.
        /// </summary>
        private void mAddFvpToChecksum(Checksummer checksum, FieldValuePair fvp, byte sevenBitAddress, int pagenum)
        {
            checksum.AddByte(sevenBitAddress);
            // For global commands the page is -1, which the byte cast turns into 0xFF.
            checksum.AddByte((byte)pagenum);

            checksum.AddByte(fvp.PmbusCommand.Command);
            switch (fvp.PmbusCommand.NumDataBytes)
            {
                case 1: checksum.AddByte(fvp.CurrentValue.ByteValue); break;
                case 2: checksum.AddByte(fvp.CurrentValue.WordValue.LowByte); checksum.AddByte(fvp.CurrentValue.WordValue.HighByte); break;
                // Any command with a data size other than 1 or 2 aborts the whole checksum.
                default: throw new Exception("Invalid # of vytes in ComputeConfigChecksum");
            }
        }

		#endregion

        #region ISerializable Members

        protected PersistedProject(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            _filename = info.GetString("_filename");
            // The hierarchy is always read back as the concrete PersistedProjectHieararchy type.
            _hierarchy = (IPersistedProjectHierarchy)info.GetValue("_hierarchy", typeof(PersistedProjectHieararchy));

            // Any failure to read the config state is swallowed, leaving _configState null.
            // ComputeConfigChecksum would then throw at its first GetSystemBags call unless
            // ConfigState is set first.
            try
            {
                _configState = (IProjectConfigState)info.GetValue("_configState", typeof(ProjectConfigState));
            }
            catch (Exception) { }
            
        }
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
        }
        #endregion
    }
    #endregion

}
