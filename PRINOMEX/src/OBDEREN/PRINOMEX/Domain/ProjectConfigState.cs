/*
 * Holds every PMBus register value of a project, keyed by page reference, and keeps a property bag
 * for each page built over those same value pairs. Building a bag first builds a master command
 * list by reflecting over the public fields of QuanelinPmbusCommand, filtered by the selected
 * manufacturer type, chip revision and custom command set. It then creates one field value pair
 * per command for each page, with a single pair per chip shared by all pages for global commands.
 * Values come in from saved projects or config files, are read from and written to hardware under
 * the project lock, and feed CRC32 sums taken over the chip's first bag. Only mCurrentFieldValues
 * is serialized; the bags and side tables are recreated by initPrivateFields and RebuildBags, and
 * a dirty flag raises BagDirtyChanged when it changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Runtime;
using System.Text;
using ICSharpCode.SharpZipLib.Checksum;
using Linear.Common.ProjectConfig.V3;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.PropertyStuff;
using PRINOMEX.Persistence;
using PRINOMEX.PropertyStuff;
using StructureMap;
using System.Runtime.Serialization;

namespace OBDEREN.PRINOMEX.Domain
{
    /*
     * Every hierarchical created by the application or the user owns a ProjectConfigState which contains all the register values.
     * 
     * This is where all the PMBus Commands are kept.
     * 
     * */

    [Serializable]
    [Pluggable("Default")]
    public class ProjectConfigState : IProjectConfigState, ISerializable
    {
        /// <summary>
        /// Raised when mDirty changes value, through mResetDirty and FireBagDirtyChanged or through
        /// bag_Dirty. The field target puts NonSerialized on the backing delegate, so handlers are
        /// not saved with the state.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler BagDirtyChanged;
        
        //********* _masterFieldList ***********
        //a list of every pmbus command that we support, and all the custom attributes about it
        [NonSerialized]
        List<CustomFieldInfo> _masterFieldList = null;
        /// <summary>
        /// Master field infos keyed by reflected field name. buildMasterFieldList replaces it
        /// together with the list, and GetMasterFieldInfo(string) reads it, throwing
        /// KeyNotFoundException for a name that is not present.
        /// </summary>
        [NonSerialized]
        Dictionary<string, CustomFieldInfo> _masterFieldLookup = new Dictionary<string, CustomFieldInfo>();
        /// <summary>
        /// Master field infos keyed by command code, holding only commands that are not momentary,
        /// not read-only and have a real command. Dictionary.Add throws if two such fields share a
        /// code, which the Debug.Assert in buildMasterFieldList checks first.
        /// </summary>
        [NonSerialized]
        Dictionary<byte, CustomFieldInfo> _masterFieldCmdLookup = new Dictionary<byte, CustomFieldInfo>();

        /// <summary>
        /// One bag per page reference, each built by mBuildPropertyBag from the pairs it also
        /// places in mCurrentFieldValues for a new page.
        /// </summary>
        [NonSerialized]
        Dictionary<IPageRef, PagePropertyBag> mAllDeviceBags = new Dictionary<IPageRef, PagePropertyBag>();
        
        /// <summary>
        /// Holds the first pair built for each momentary command name across all pages; pairs built
        /// for later pages do not replace it.
        /// </summary>
        [NonSerialized]
        Dictionary<string, FieldValuePair> mAllMomentaries = new Dictionary<string, FieldValuePair>();

        /// <summary>
        /// buildMasterFieldList appends to this list and the two below without clearing them; only
        /// initPrivateFields replaces them with empty lists.
        /// </summary>
        [NonSerialized]
        List<FieldInfo> mAllReadOnlyCommands = new List<FieldInfo>();
        [NonSerialized]
        List<FieldInfo> mAllReadWriteCommands = new List<FieldInfo>();
        [NonSerialized]
        List<FieldInfo> mAllStatusCommands = new List<FieldInfo>();
        /// <summary>
        /// Keyed by field name and holding the first pair built for each name. Its DefaultValue
        /// seeds the current value of every later pair of that name in mBuildPropertyBag, and the
        /// table is cleared whenever the master list is rebuilt.
        /// </summary>
        [NonSerialized]
        Dictionary<string, FieldValuePair> mAllUserCommands = new Dictionary<string, FieldValuePair>();    //contains entries for the momentaries and MFR stuff
        /// <summary>
        /// Page reference, then register name, then value pair. This is the only field
        /// GetObjectData saves, so every other collection must be rebuilt from it after loading.
        /// </summary>
        private Dictionary<IPageRef, Dictionary<string, FieldValuePair>> mCurrentFieldValues = new Dictionary<IPageRef, Dictionary<string, FieldValuePair>>();

        /// <summary>
        /// Per chip id, one pair per global command name. mBuildPropertyBag puts the same pair
        /// object into the dictionary of every page of that chip.
        /// </summary>
        [NonSerialized] public Dictionary<Guid, Dictionary<string, FieldValuePair>> mGlobalFieldValues = new Dictionary<Guid, Dictionary<string, FieldValuePair>>();

        /// <summary>
        /// Set by bag_Dirty and cleared by mResetDirty. Being non-serialized, it starts false after
        /// loading.
        /// </summary>
        [NonSerialized]
        bool mDirty = false;

        /// <summary>
        /// Deserialization constructor. It restores only mCurrentFieldValues; the other collections
        /// come from the field initializers, and mPmbusProject stays null until PmbusProject is
        /// set.
        /// </summary>
        protected ProjectConfigState(SerializationInfo info, StreamingContext context)
        {
            //Reset the property by assigning it the value from info store
            mCurrentFieldValues = info.GetValue("mCurrentFieldValues", typeof(Dictionary<IPageRef, Dictionary<string, FieldValuePair>>)) as Dictionary<IPageRef, Dictionary<string, FieldValuePair>>;
        }
        /// <summary>
        /// The key name here must match the one read in the deserialization constructor, or loading
        /// returns null for the field values.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            //Add the property to be serialized to the SerializationInfo store
            info.AddValue("mCurrentFieldValues", mCurrentFieldValues);
        }
        /// <summary>
        /// Leaves every collection empty as set by the field initializers. Bags are added later by
        /// AddNew, RebuildBags or initPrivateFields.
        /// </summary>
        public ProjectConfigState()
        {
        }
       
        /// <summary>
        /// Builds new per-page dictionaries, but the FieldValuePair objects put in them are the
        /// reference's own. A value changed through either state is therefore seen by both. Bags,
        /// lookups and the project reference are not copied.
        /// </summary>
        protected ProjectConfigState(IProjectConfigState reference)
        {
            mCurrentFieldValues = new Dictionary<IPageRef, Dictionary<string, FieldValuePair>>();
            
            foreach (var pair in reference.AllFieldValues)
            {
                var page = new Dictionary<string, FieldValuePair>();
                foreach (var entry in pair.Value)
                {
                    page.Add(entry.Key, entry.Value);
                }
                mCurrentFieldValues.Add(pair.Key, page);
            }
        }

        /// <summary>
        /// Null until buildMasterFieldList first runs, normally when the first bag is built.
        /// </summary>
        public List<CustomFieldInfo> MasterFieldValueList
        {
            get { return _masterFieldList; }
        }

        public Dictionary<IPageRef, PagePropertyBag> AllDeviceBags
        {
            get
            {
                return mAllDeviceBags;
            }
        }

        public bool Dirty
        {
            get { return mDirty; }
        }

        /// <summary>
        /// Gathers every page reference in the hierarchy, then removes any bag and any field value
        /// page whose key is not among them. For example, with a hierarchy of one chip with pages 0
        /// and 1 and a state holding pages 0, 1 and 2 of that chip, page 2 is removed from both
        /// tables. Matching uses List.Contains, so it depends on IPageRef equality.
        /// </summary>
        public void PruneUnusedConfigs(IProjectHierarchy hierarchy)
        {
            List<IPageRef> pages = new List<IPageRef>();
            foreach(IChip chip in hierarchy.AllChips)
                foreach(IDevicePage page in chip.DevicePages)
                    pages.Add(page.PageRef);

            // Keys are collected first and removed afterward because removing from a Dictionary
            // while enumerating it throws InvalidOperationException.
            List<IPageRef> badKeys = new List<IPageRef>();

            foreach(var page in mAllDeviceBags)
                if(!pages.Contains(page.Key))
                    badKeys.Add(page.Key);

            foreach(var badKey in badKeys)
                RemoveBag(badKey);

            // The list is reused for the second table, so it must be emptied or the first table's
            // keys would be removed a second time.
            badKeys.Clear();

            foreach(var page in mCurrentFieldValues)
                if(!pages.Contains(page.Key))
                    badKeys.Add(page.Key);

            foreach(var badKey in badKeys)
                mCurrentFieldValues.Remove(badKey);
        }

        /// <summary>
        /// Returns the live dictionary, not a copy. Callers such as WriteAllToDevices and CopyFrom
        /// read it directly.
        /// </summary>
        public Dictionary<IPageRef, Dictionary<string, FieldValuePair>> AllFieldValues
        {
            get
            {
                return this.mCurrentFieldValues;
            }
        }

        public Dictionary<string, FieldValuePair> AllMomentaries
        {
            get
            {
                return mAllMomentaries;
            }
        }

        /// <summary>
        /// Runs under the project lock inside a SystemAutoConnect scope. For each chip it reads
        /// global, non-momentary registers once through page 0, then sets each page's PAGE value
        /// and reads its non-global, non-momentary registers. A page with no entry in
        /// mCurrentFieldValues throws KeyNotFoundException. The dirty flag is cleared only if the
        /// whole loop completes.
        /// </summary>
        public void ReadAllFromDevices()
        {
            
            lock (mPmbusProject.ProjectLock)
            {
                using (var auto = new SystemAutoConnect(mPmbusProject))
                {
                    foreach (IChip chip in mPmbusProject.PhysicalChips.Chips)
                    {
                        // Takes each chip to have at least one device page; indexing an empty page
                        // list throws.
                        IDevicePage page0 = chip.DevicePages[0];  //global commands come from page 0
                        var fieldValuePairsForPage0 = mCurrentFieldValues[page0.PageRef].Values;

                        //get values for global registers on page0 only - since that's all that
                        //can be global
                        using(new QuanelinQuietDevice(page0))
                        {
                            // Global registers are read once per chip, through page 0, and skipped
                            // in the per-page loop that follows.
                            foreach (var fvp in fieldValuePairsForPage0)
                            {
                                if (!fvp.IsMomentary && fvp.PmbusCommand.Global)
                                {
                                    //read register values from device
                                    fvp.CurrentValue = page0.ReadCommandValue(fvp.PmbusCommand);
                                }
                            }
                        }

                        //for each device page, get the register values
                        foreach (IDevicePage devicePage in chip.DevicePages)
                        {
                            // Sets PAGE from the address's page number before the page's reads.
                            // The byte cast keeps only the low 8 bits, so page 3 gives 3.
                            devicePage.PAGE = (byte)devicePage.Address.Page;

                            using(new QuanelinQuietDevice(devicePage))
                            {
                                foreach (var fvp in mCurrentFieldValues[devicePage.PageRef].Values)
                                {
                                    if (!fvp.IsMomentary && !fvp.PmbusCommand.Global)
                                    {
                                        //read register values from device
                                        fvp.CurrentValue = devicePage.ReadCommandValue(fvp.PmbusCommand);
                                    }
                                }
                            }
                        }
                    }
                }
            }
                

            // Runs after the lock is released and only if no read threw, so a failed read leaves
            // the dirty flag as it was.
            mResetDirty();
        }

        /// <summary>
        /// Writes only pairs whose Changed flag is set, taking them from the project's ConfigState
        /// rather than from this object's fields. Each chip is pinged first, and a chip that does
        /// not respond is skipped entirely. Global registers go out once through page 0, and
        /// non-global ones go out per page.
        /// </summary>
        public void WriteAllToDevices()
        {
            lock (mPmbusProject.ProjectLock)
            {
                using (SystemAutoConnect auto = new SystemAutoConnect(mPmbusProject))
                {
                    bool allChipsWritten = true;
                    foreach (var chip in mPmbusProject.PhysicalChips.Chips)
                    {
                        // SystemResponded is read right after Ping, so the ping has to come first
                        // for the check to reflect this pass.
                        chip.Ping();
                        if(chip.SystemResponded)
                        {
                            IDevicePage page0 = chip.DevicePages[0]; //global commands come from page 0
                            // Globals are looked up under page 0's reference, matching where
                            // ReadAllFromDevices stores them.
                            foreach(var fvp in mPmbusProject.ConfigState.AllFieldValues[page0.PageRef].Values)
                            {
                                if(fvp.Changed && fvp.PmbusCommand.Global)
                                {
                                    page0.WriteCommandValue(fvp.PmbusCommand, fvp.CurrentValue);
                                }
                            }

                            //this is confusing, but there's only one register value per register address,
                            //regardless of page number.  So we just write all of the ones that belong to 
                            //a particular address, no matter what page.
                            foreach (var devicePage in chip.DevicePages)
                            {
                                foreach (var fvp in mPmbusProject.ConfigState.AllFieldValues[devicePage.PageRef].Values)
                                {
                                    if (fvp.Changed && !fvp.PmbusCommand.Global)
                                    {
                                        devicePage.WriteCommandValue(fvp.PmbusCommand, fvp.CurrentValue);
                                    }
                                }
                            }
                        }

                        // A chip that was skipped because it did not respond keeps the state dirty.
                        if (!chip.SystemResponded)
                        {
                            allChipsWritten = false;
                        }
                    }

                    // The dirty flag is reset only after every chip has been written.
                    if (allChipsWritten)
                    {
                        mResetDirty();
                    }
                }
            }
        }

        public Dictionary<string, FieldValuePair> AllUserCommands
        {
            get
            {
                return mAllUserCommands;
            }
        }
        
        /// <summary>
        /// Not serialized. It must be set before ReadAllFromDevices or WriteAllToDevices, which use
        /// its lock, chips and config state.
        /// </summary>
        [NonSerialized]
        private IPmbusProject mPmbusProject;
        public IPmbusProject PmbusProject
        {
            get
            {
                return mPmbusProject;
            }
            set
            {
                mPmbusProject = value;
            }
        }

        /// <summary>
        /// Returns all page property bags that belong to the chip identified by chipId.
        /// </summary>
        /// <param name="chipId"></param>
        /// <returns></returns>
        public List<PagePropertyBag> GetSystemBags(Guid chipId)
        {
            // Makes sure the bags exist before filtering; this matters after loading from a
            // stream.
            initPrivateFields();

            List<PagePropertyBag> sysBags = new List<PagePropertyBag>();

            // Returns an empty list when no bag belongs to the chip. Order follows the enumeration
            // of mAllDeviceBags, and the CRC methods take the first entry as the chip's system
            // page.
            foreach (PagePropertyBag propertyBag in mAllDeviceBags.Values)
            {
                if (propertyBag.PageRef.ChipId == chipId)
                {
                    sysBags.Add(propertyBag);
                }
            }
            return sysBags;
        }

        /// <summary>
        /// Empties this object's bag table, then, for each page of p's values, fetches a bag from
        /// the IPagePropertyRegistry and copies p's values into it. Each bag is marked clean, so
        /// the loaded values are not counted as user edits.
        /// </summary>
        public void CopyFrom(IPersistedProject p)
        {
            initPrivateFields();

            Dictionary<IPageRef, Dictionary<string, FieldValuePair>> allFieldValues2 = p.ConfigState.AllFieldValues;

            clearDeviceBags();
            
            //make sure we don't destroy p's property bags...
            IPagePropertyRegistry registry = ObjectFactory.GetInstance<IPagePropertyRegistry>();
            foreach (var pair in allFieldValues2)
            {
                // Bags come from the registry, not from this object's table, which clearDeviceBags
                // has just emptied.
                PagePropertyBag bag = registry.GetPageBag(pair.Key);
                bag.CopyAllValuesFrom(pair.Value);
                bag.MarkAllClean();
            }
        }

        /// <summary>
        /// Removes only the bags; mCurrentFieldValues, the global values and the user command table
        /// are kept.
        /// </summary>
        private void clearDeviceBags()
        {
            this.mAllDeviceBags.Clear();
        }

        /// <summary>
        /// Builds a hierarchy from the config, then walks its chips in order, pairing chip i with
        /// p.ChipConfigs[i]. Global register values go into the page 0 bag and page values go into
        /// bag j. All bags are marked clean and any simulated pages are powered up from them. The
        /// multiphase settings are applied last.
        /// </summary>
        public void CopyFrom(ProjectConfig p)
        {
            initPrivateFields();

            clearDeviceBags();

            //make a hierarchy out of the config...
            IPersistedProjectHierarchy newHier = ConfigFileProjectHierarchyRegistry.Instance[p];
            ConfigFileProjectHierarchyRegistry.Instance.RemoveConfig(p); //make sure Equals() doesn't mean reference and nuke this hierarchy!
            
            IPagePropertyRegistry registry = ObjectFactory.GetInstance<IPagePropertyRegistry>();
            
            //make sure that the config matches the current chip/page number
            int i = 0;
            foreach (IChipStructurePersistence chip in newHier.AllChips)
            {
                List<PagePropertyBag> chipPages = new List<PagePropertyBag>();
                // Always gets at least one bag, so a chip with zero device pages still has a page
                // 0 bag for its globals. A chip with 4 pages gets bags for pages 0 through 3.
                for (int k = 0; k < Math.Max(1, chip.DevicePages.Length); k++)
                {
                    PageRef pageRef = new PageRef(chip.ChipId, k);
                    chipPages.Add(registry.GetPageBag(pageRef));
                }

                PagePropertyBag pagePropertyBag = registry.GetPageBag(new PageRef(chip.ChipId, 0));

                //first assign all global values...
                foreach (RegValue regValue in p.ChipConfigs[i].GlobalConfig.RegValues)
                {
                    // Values are looked up by command id and set through SetInternalValue. An id
                    // the bag does not know fails at GetFieldValue.
                    pagePropertyBag.GetFieldValue(regValue.CmdId).CurrentValue.SetInternalValue(regValue.Value);
                }

                //then assign all page values for each chip page...
                int j = 0;
                foreach (PageConfig pageConfig in p.ChipConfigs[i].PageConfigs)
                {
                    // Page config j is applied to chipPages[j]. If a chip has more page configs
                    // than bags, indexing past chipPages throws.
                    foreach (RegValue regValue in p.ChipConfigs[i].PageConfigs[j].RegValues)
                    {
                        chipPages[j].GetFieldValue(regValue.CmdId).CurrentValue.SetInternalValue(regValue.Value);
                    }
                    j++;
                }

                // Advanced once per chip, keeping ChipConfigs[i] aligned with the hierarchy's chip
                // order.
                i++;

                foreach (var bag in chipPages)
                {
                    bag.MarkAllClean();
                    // A simulated chip holds the saved values, as a chip powers up from its
                    // stored configuration.
                    QuanelinPmbusSimulatedDevice simulated = ObjectFactory.GetInstance<IPhysicalPageRegirsty>().GetPage(bag.PageRef) as QuanelinPmbusSimulatedDevice;
                    // The as-cast yields null for a page that is not a
                    // QuanelinPmbusSimulatedDevice, and such pages are skipped.
                    if (simulated != null)
                        simulated.PowerUpFrom(bag);
                }
            }            
            // Called after the chip loop, so the multiphase step runs against bags that already
            // hold the config's register values.
            copyMultiPhaseConfig(p);
        }

        /// <summary>
        /// With no multiphase config, the state is set to null so HasMultiphaseConfig reports
        /// false. Otherwise a new state is filled from the config's V3 multiphase section and its
        /// wizard settings are copied into this object.
        /// </summary>
        private void copyMultiPhaseConfig(ProjectConfig config)
        {
            if(!config.HasMultiphaseConfig)
            {
                _multiphaseConfigState = null;
                return;
            }

            _multiphaseConfigState = new MultiPhaseConfigState();

            _multiphaseConfigState.CopyFromV3Config(config.MultiPhaseConfigV3);

            _multiphaseConfigState.CopyWizardSettingsToConfigState(this); //piggyback these settings...
        }

        /// <summary>
        /// Empties the page values and the bag table. mGlobalFieldValues, the momentaries and the
        /// user command table keep their entries.
        /// </summary>
        public void ClearAll()
        {
            mCurrentFieldValues.Clear();

            clearDeviceBags();
        }

        public bool HasBagFor(IPageRef pageRef)
        {
            return this.mAllDeviceBags.ContainsKey(pageRef);
        }

        /// <summary>
        /// Dictionary.Remove returns false for a missing key, so removing an absent page does
        /// nothing.
        /// </summary>
        public void RemoveBag(IPageRef pageRef)
        {
            this.mAllDeviceBags.Remove(pageRef);
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the page already has a bag, which is why
        /// RebuildBags checks HasBagFor first.
        /// </summary>
        public void AddNew(IPageRef pageRef)
        {
            this.mAllDeviceBags.Add(pageRef, mBuildPropertyBag(pageRef));
        }

        /// <summary>
        /// Throws KeyNotFoundException for a page without a bag. The CRC helpers rely on every page
        /// of the chip having one.
        /// </summary>
        public PagePropertyBag GetBag(IPageRef pageRef)
        {
            return this.mAllDeviceBags[pageRef];
        }

        /// <summary>
        /// Throws KeyNotFoundException for a name not in the current master list.
        /// </summary>
        public CustomFieldInfo GetMasterFieldInfo(string name)
        {
            return _masterFieldLookup[name];
        }

        /// <summary>
        /// Only writable, non-momentary commands with a real command are in this table; other codes
        /// throw KeyNotFoundException.
        /// </summary>
        public CustomFieldInfo GetMasterFieldInfo(byte cmdId)
        {
            return _masterFieldCmdLookup[cmdId];
        }

        /// <summary>
        /// Copy the field values into the current collections.
        /// </summary>
        public void CopyAllToCurrent()
        {
            // For each bag, copies every property's current value into the pair of the same name
            // under the same page. A page or name missing from mCurrentFieldValues throws.
            foreach (var pair in mAllDeviceBags)
            {
                var dict = mCurrentFieldValues[pair.Key];
                foreach (var prop in pair.Value.Properties)
                {
                    dict[prop.Name].CurrentValue.CopyFrom(pair.Value.GetFieldValue(prop.Name).CurrentValue);
                }
            }
        }

        public void RebuildAllProps(bool markClean)
        {
            // Binding rules stay suspended for the whole loop, while every bag is rebuilt, and the
            // suspension ends when the using block is disposed.
            using(BindingRuleManager.Instance.UsingSuspendRules)
            {
                foreach (PagePropertyBag bag in mAllDeviceBags.Values)
                {
                    bag.Rebuild(markClean);
                }
            }
        }

        public void MarkAllClean()
        {
            // Clears the change marks of every bag in the table; bags held only by the registry
            // are not touched.
            foreach (PagePropertyBag bag in mAllDeviceBags.Values)
            {
                bag.MarkAllClean();
            }
        }

        // ************************************************************************** 

        #region ICrcGenerator Members

        /* 
         * LTCrc user config id does not include the following (according to the CRC design
         *  document rev B:
         *          MFR_ADDRESS
         *          MFR_EE_UNLOCK
         *          MFR_EE_ERASE
         * 
         * This seems counter-intuitive, but that's what the spec says.  For now we
         * include everything except those 3 registers.
         */
        
        /// <summary>
        /// Compute the Crc for all RegisterPairs marked with IsLTCrc true. This is all, "user config," bytes used by the LTCrc 
        /// </summary>
        /// <param name="chip"></param>
        /// <returns></returns>
        public uint ComputeChipUserConfigIdCrc(IChipStructurePersistence chip, bool isLTCrc)
        {
            Crc32 crc = new Crc32();


            // Throws if the chip has no bag at all, since the list returned is then empty.
            var systemPage = this.GetSystemBags(chip.ChipId)[0];
            foreach (FieldValuePair fvp in systemPage.SortedCurrentValues)
            {
                if (isLTCrc && fvp.IsIncludedInUserConfigLTCrc == true)
                {
                    appendRegisterCrc(crc, chip, fvp, true, isLTCrc);
                }
                else if (!isLTCrc && fvp.IsIncludedInUserConfigCrc == true)
                {
                    appendRegisterCrc(crc, chip, fvp, true, isLTCrc);
                }
                else
                    Trace.WriteLine(string.Format("Reg {0} is not stored in EEPROM, skipping", fvp.FieldInformation.Name));
            }

            // crc.Value is widened beyond 32 bits; the cast keeps the low 32 bits, which hold the
            // whole CRC32.
            return (uint)crc.Value;
        }

        /// <summary>
        /// Same selection and order as the IChipStructurePersistence overload, working on a live
        /// chip's pages. The trace line also shows the command code in hex, for example 0x21.
        /// </summary>
        public uint ComputeChipUserConfigIdCrc(IChip chip, bool isLTCrc)
        {
            Crc32 crc = new Crc32();


            var systemPage = this.GetSystemBags(chip.ChipId)[0];
            foreach (FieldValuePair fvp in systemPage.SortedCurrentValues)
            {
                if (isLTCrc && fvp.IsIncludedInUserConfigLTCrc == true)
                {
                    appendRegisterCrc(crc, chip, fvp, true, isLTCrc);
                }
                else if (!isLTCrc && fvp.IsIncludedInUserConfigCrc == true)
                {
                    appendRegisterCrc(crc, chip, fvp, true, isLTCrc);
                }
                else
                    Trace.WriteLine(string.Format("Reg {0} (0x{1:X02}) is not stored in EEPROM, skipping", fvp.FieldInformation.Name, fvp.PmbusCommand.CommandCode));
            }

            return (uint)crc.Value;
        }

        /// <summary>
        /// Compute the Crc for all RegisterPairs marked with IsStoredInEEPROM true
        /// </summary>
        /// <param name="chip"></param>
        /// <returns></returns>
        public uint ComputeChipCrc(IChipStructurePersistence chip)
        {
            Crc32 crc = new Crc32();


            var systemPage = this.GetSystemBags(chip.ChipId)[0];
            foreach (FieldValuePair fvp in systemPage.SortedCurrentValues)
            {
                if (fvp.IsStoredInEEPROM == true)
                {
                    appendRegisterCrc(crc, chip, fvp, false, false);
                }
                else
                    Trace.WriteLine(string.Format("Reg {0} is not stored in EEPROM, skipping", fvp.FieldInformation.Name));
            }

            return (uint)crc.Value;
        }

        #region IProjectConfigState Members


        /// <summary>
        /// Null when the last config copied had no multiphase section, and after deserialization,
        /// because GetObjectData does not save it.
        /// </summary>
        public IMultiphaseConfigState MultiphaseConfigState
        {
            get { return this._multiphaseConfigState; }
        }

        public bool HasMultiphaseConfig
        {
            get { return this._multiphaseConfigState != null; }
        }

        #endregion


        /// <summary>
        /// Compute the Crc for all RegisterPairs marked with IsStoredInEEPROM true
        /// </summary>
        /// <param name="chip"></param>
        /// <returns></returns>
        public uint ComputeChipCrc(IChip chip)
        {
            Crc32 crc = new Crc32();
            var systemPage = this.GetSystemBags(chip.ChipId)[0];
            foreach (FieldValuePair fvp in systemPage.SortedCurrentValues)
            {
                if (fvp.IsStoredInEEPROM == true)
                {
                    appendRegisterCrc(crc, chip, fvp, false, false);
                }
                else
                    Trace.WriteLine(string.Format("Reg {0} is not stored in EEPROM, skipping", fvp.FieldInformation.Name));
            }

            return (uint)crc.Value;
        }

        //harness function to add current registers to crc
        private void appendRegisterCrc(Crc32 crc, IChip chip, FieldValuePair fvp, bool isUserConfig, bool isLTCrc)
        {
            //since we're generating a CRC for this register, then we need to get the 
            //current value from _all_ pages...
            if (fvp.PmbusCommand.Global)
            {
                // A global register is added once, from the pair found in the system page.
                appendRegisterToCrc(crc, fvp, isUserConfig, isLTCrc);
            }
            else
            {
                // A non-global register is added once per device page, in DevicePages order, using
                // each page's own pair found by name. For a chip with 4 pages, one paged register
                // adds four entries, each a command byte plus data bytes.
                foreach (IDevicePage page in chip.DevicePages)
                {
                    var bag = this.GetBag(page.PageRef);
                    FieldValuePair f = bag.GetFieldValue(fvp.FieldInformation.Name);
                    appendRegisterToCrc(crc, f, isUserConfig, isLTCrc);
                }
            }
        }

        //harness function to add current registers to crc
        private void appendRegisterCrc(Crc32 crc, IChipStructurePersistence chip, FieldValuePair fvp, bool isUserConfig, bool isLTCrc)
        {
            //since we're generating a CRC for this register, then we need to get the 
            //current value from _all_ pages...
            if (fvp.PmbusCommand.Global)
            {
                // A global register is added once, from the pair found in the system page.
                appendRegisterToCrc(crc, fvp, isUserConfig, isLTCrc);
            }
            else
            {
                // Same per-page expansion as the IChip overload, walking the persisted page
                // structures. Every page needs a bag, or GetBag throws.
                foreach (IPageStructurePersistence page in chip.DevicePages)
                {
                    var bag = this.GetBag(page.PageRef);
                    FieldValuePair f = bag.GetFieldValue(fvp.FieldInformation.Name);
                    appendRegisterToCrc(crc, f, isUserConfig, isLTCrc);
                }
            }
        }

        //actual code to append fvp's to a crc
        private void appendRegisterToCrc(Crc32 crc, FieldValuePair fvp, bool isUserConfig, bool isLTCrc)
        {
            // The buffer is one command byte followed by the data bytes. A 2-byte command gives 3
            // bytes: command, low byte, high byte. For sizes other than 1 or 2, the data bytes
            // stay zero.
            byte[] data = new byte[fvp.PmbusCommand.NumDataBytes + 1];
            data[0] = fvp.PmbusCommand.Command;

            if (isLTCrc == true && isUserConfig == true)
            {
                // Applies only to the LT user config CRC on the Obderen2978 manufacturer type, for
                // MFR_SPARE3 on pages 6 and 7. There, both data bytes are hashed as zero whatever
                // the current value is. The writes to data[2] need NumDataBytes to be at least 2.
                if(AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2978
                        && fvp.PmbusCommand.Equals(QuanelinPmbusCommand.MFR_SPARE3_OBDEREN2978) && (fvp.WorkingModes.PageRef.PageNum == 6 || fvp.WorkingModes.PageRef.PageNum == 7))
                {
                    data = new byte[fvp.PmbusCommand.NumDataBytes + 1] ;
                    data[0] = fvp.PmbusCommand.Command;
                    data[1] = 0x00;
                    data[2] = 0x00;
                    crc.Update(data);
                    return;
                }
            }

            // Words are added low byte first, matching SMBus word order. For example, a value of
            // 0x1234 adds 0x34 and then 0x12.
            if (fvp.PmbusCommand.NumDataBytes == 1)
            {
                data[1] = fvp.CurrentValue.ByteValue;
            }
            else if (fvp.PmbusCommand.NumDataBytes == 2)
            {
                data[1] = fvp.CurrentValue.WordValue.LowByte;
                data[2] = fvp.CurrentValue.WordValue.HighByte;
            }
            crc.Update(data);
        }

        #endregion
        #region Private methods

        /// <summary>
        /// Acts only when mAllDeviceBags is null. It then replaces every non-serialized side table
        /// with an empty one and rebuilds the bags from mCurrentFieldValues. The master lookups and
        /// the dirty flag are left alone.
        /// </summary>
        private void initPrivateFields()
        {
            if (this.mAllDeviceBags == null)
            {
                this.mAllDeviceBags = new Dictionary<IPageRef, PagePropertyBag>();

                mGlobalFieldValues = new Dictionary<Guid, Dictionary<string, FieldValuePair>>();
                mAllMomentaries = new Dictionary<string, FieldValuePair>();
                mAllReadOnlyCommands = new List<FieldInfo>();
                mAllReadWriteCommands = new List<FieldInfo>();
                mAllStatusCommands = new List<FieldInfo>();
                mAllUserCommands = new Dictionary<string, FieldValuePair>();
                RebuildBags();
            }
        }

        /// <summary>
        /// The new state shares its pair objects with the reference and has no bags and no project
        /// until those are set up.
        /// </summary>
        public static IProjectConfigState CreateFrom(IProjectConfigState reference)
        {
            return new ProjectConfigState(reference);
        }

        /// <summary>
        /// Makes sure every page in mCurrentFieldValues has a bag, then copies the stored values
        /// into it. Because the page key already exists, mBuildPropertyBag does not add to
        /// mCurrentFieldValues, so the enumeration here is not changed while it runs.
        /// </summary>
        public void RebuildBags()
        {
            foreach (var pair in mCurrentFieldValues)
            {
                var pageRef = pair.Key;
                if( ! this.HasBagFor(pageRef))
                    this.AddNew(pageRef);
                var bag = this.GetBag(pageRef);
                // The bag's freshly built pairs get the stored values, and the second argument is
                // passed as false.
                bag.CopyAllValuesFrom(pair.Value, false);
            }
        }

        /// <summary>
        /// Fires only on a change from true to false. Calling it while already clean raises no
        /// event.
        /// </summary>
        private void mResetDirty()
        {
            bool dirty = this.mDirty;
            this.mDirty = false;
            if (this.mDirty != dirty)
            {
                this.FireBagDirtyChanged();
            }
        }

        /// <summary>
        /// Public, so callers can force a notification. It passes this object as sender and empty
        /// event args.
        /// </summary>
        public void FireBagDirtyChanged()
        {
            if (this.BagDirtyChanged != null)
            {
                this.BagDirtyChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Matches the EventHandler signature. It fires BagDirtyChanged only on a change from false
        /// to true, so repeated dirty notices raise a single event.
        /// </summary>
        void bag_Dirty(object sender, EventArgs e)
        {
            bool dirty = this.mDirty;
            this.mDirty = true;
            if (dirty != this.mDirty)
                if (this.BagDirtyChanged != null)
                {
                    this.BagDirtyChanged(this, new EventArgs());
                }
        }

        /// <summary>
        /// With ISerializable, only what GetObjectData adds is saved, so this field is null after
        /// loading even without a NonSerialized attribute.
        /// </summary>
        private MultiPhaseConfigState _multiphaseConfigState;

        /// <summary>
        /// The manufacturer type the master list was built for. mBuildPropertyBag rebuilds the list
        /// when AppPreferences reports a different type.
        /// </summary>
        eMfrType _masterFieldListMfrType;
        /// <summary>
        /// Writes into the application-wide AppPreferences singleton, so the type and revisions
        /// chosen here affect every later reader, not just this object.
        /// </summary>
        private void setDevice(eGUIPromptMfrType mfrType)
        {
            AppPreferences.MfrDescription mfr = new AppPreferences.MfrDescription(mfrType, "", "", eReleaseStatus.Public);
            AppPreferences.Instance.SingleSupportedMfrType = mfr.MfrType;
            AppPreferences.Instance.SingleSupportedObderen2978Rev = mfr.SingleSupportedObderen2978Rev;
            AppPreferences.Instance.SingleSupportedObderen3880Rev = mfr.SingleSupportedObderen3880Rev;
        }

        /// <summary>
        /// The three prompt types GetAllMfrDeviceCommandsList iterates, in this fixed order.
        /// </summary>
        private IEnumerable<eGUIPromptMfrType> GuiPromptTypes
        {
            get
            {
                yield return eGUIPromptMfrType.Obderen2978_Rev2_0;
                yield return eGUIPromptMfrType.Obderen3880_Rev2_0;
                yield return eGUIPromptMfrType.Obderen2974;
            }
        }

        /// <summary>
        /// Filled by GetAllMfrDeviceCommandsList, which adds one entry per prompt type with
        /// Dictionary.Add.
        /// </summary>
        public Dictionary<eGUIPromptMfrType, List<CustomFieldInfo>> _mfrCommands = new Dictionary<eGUIPromptMfrType, List<CustomFieldInfo>>();
        /// <summary>
        /// For each prompt type, switches the global preferences to it, rebuilds the master list
        /// and stores a copy. On return, the preferences and the master list are left set for the
        /// last type, Obderen2974.
        /// </summary>
        public Dictionary<eGUIPromptMfrType, List<CustomFieldInfo>> GetAllMfrDeviceCommandsList()
        {
            foreach (eGUIPromptMfrType mfr in GuiPromptTypes)
            {
                this.setDevice(mfr);
                this.buildMasterFieldList();

                List<CustomFieldInfo> customFieldInfoList = new List<CustomFieldInfo>(this._masterFieldList);
                this._mfrCommands.Add(mfr, customFieldInfoList);
            }

            return _mfrCommands;
        }

        /// <summary>
        /// Replaces the master list and both lookups, then reflects over the public fields of
        /// QuanelinPmbusCommand. Only fields carrying PmBusUserCommandAttribute can be added. Such
        /// a field passes manufacturer and revision filters, unless a custom command set exists, in
        /// which case membership in that set alone decides. Each kept field becomes a
        /// CustomFieldInfo with its flags, default, category and description, and is sorted into
        /// the status, read-only or read-write list.
        /// </summary>
        private void buildMasterFieldList()
        {
            // Recorded first, so mBuildPropertyBag can tell later whether the list matches the
            // current manufacturer type.
            this._masterFieldListMfrType = AppPreferences.Instance.SingleSupportedMfrType;
            _masterFieldList = new List<CustomFieldInfo>();
            _masterFieldLookup = new Dictionary<string, CustomFieldInfo>();
            _masterFieldCmdLookup = new Dictionary<byte, CustomFieldInfo>();

            foreach (FieldInfo f in typeof(QuanelinPmbusCommand).GetFields())
            {
                bool isUserCommand = false;
                bool hasUserCommandAttribute = false;

                if (f.GetCustomAttributes(typeof(PmBusUserCommandAttribute), true).Length != 0)
                {
                    isUserCommand = true;
                    hasUserCommandAttribute = true;
                }
                PmBusMfrAttribute[] mfrAttrs = (PmBusMfrAttribute[])f.GetCustomAttributes(typeof(PmBusMfrAttribute), true);
                PmbusMfrObderen2978AvailableAtRevAttribute[] obderenAttrs = (PmbusMfrObderen2978AvailableAtRevAttribute[])f.GetCustomAttributes(typeof(PmbusMfrObderen2978AvailableAtRevAttribute), true);
                PmbusMfrObderen3880AvailableAtRevAttribute[] obderenAttrs3880 = (PmbusMfrObderen3880AvailableAtRevAttribute[])f.GetCustomAttributes(typeof(PmbusMfrObderen3880AvailableAtRevAttribute), true);

                if (isUserCommand)
                {
                    #region isUserCommand

                    // For a non-standard device, a field needs a manufacturer attribute matching
                    // the selected type. For an XML-defined device, the attribute's enum name must
                    // equal the XML chip name. A field with no manufacturer attribute is dropped.
                    if (!AppPreferences.Instance.IsStandardPmbusDevice)
                    {
                        if (mfrAttrs.Length > 0)
                        {
                            bool found = false;
                            foreach (PmBusMfrAttribute attr in mfrAttrs)
                            {
                                if (attr.MfrType == AppPreferences.Instance.SingleSupportedMfrType)
                                {
                                    found = true;
                                }
                                else if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.XmlDefinedDevice)
                                {
                                    string test = attr.MfrType.ToString();
                                    string regDefinition = AppPreferences.Instance.SelectedMfrDescription.XmlChipDef.MfrChipName;
                                    if (test.Equals(regDefinition))
                                        found = true;
                                }
                            }
                            if (!found)
                            {
                                isUserCommand = false;
                            }
                        }
                        else
                        {
                            isUserCommand = false;
                        }
                    }
                    else
                    {
                        // For a standard device, a field with no manufacturer attribute is kept. A
                        // field with such attributes needs one that matches the selected type.
                        if (mfrAttrs.Length > 0)
                        {
                            bool found = false;
                            foreach (PmBusMfrAttribute attr in mfrAttrs)
                            {
                                if (attr.MfrType == AppPreferences.Instance.SingleSupportedMfrType)
                                {
                                    found = true;
                                }
                            }
                            if (!found)
                            {
                                isUserCommand = false;
                            }
                        }
                    }
                    // A field dropped by the manufacturer filter is kept again if the custom
                    // command set contains its command, read from the static field value.
                    if (!isUserCommand)
                    {
                        if (AppPreferences.Instance.CustomCommands != null)
                        {
                            if (AppPreferences.Instance.CustomCommands.Commands.Contains((QuanelinPmbusCommand)f.GetValue(null)))
                            {
                                isUserCommand = true;
                            }
                        }
                    }
                }

                if (isUserCommand)
                {
                    // Compares enum values: a field is kept when at least one attribute's revision
                    // is at or below the selected one. With no revision attribute at all, the
                    // field passes.
                    if (obderenAttrs.Length > 0)
                    {
                        bool obderen2978RevFound = false;
                        foreach (PmbusMfrObderen2978AvailableAtRevAttribute attr in obderenAttrs)
                        {
                            // A revision attribute must be at or below the selected revision. A
                            // command tagged only for later revisions is dropped.
                            if (attr.AvailableOnOrAfterRev <= AppPreferences.Instance.SingleSupportedObderen2978Rev)
                            {
                                obderen2978RevFound = true;
                            }
                        }
                        if (!obderen2978RevFound)
                        {
                            isUserCommand = false;
                        }
                    }
                }

                if (isUserCommand)
                {
                    // Same rule as for 2978, using the 3880 revision attributes and the selected
                    // 3880 revision.
                    if (obderenAttrs3880.Length > 0)
                    {
                        bool obderen3880RevFound = false;
                        foreach (PmbusMfrObderen3880AvailableAtRevAttribute attr in obderenAttrs3880)
                        {
                            if (attr.AvailableOnOrAfterRev <= AppPreferences.Instance.SingleSupportedObderen3880Rev)
                            {
                                obderen3880RevFound = true;
                            }
                        }
                        if (!obderen3880RevFound)
                        {
                            isUserCommand = false;
                        }
                    }
                }

                #endregion //isUserCommand

                // Built for every field, but added to the tables only when isUserCommand is still
                // true after the override below.
                CustomFieldInfo cfi = new CustomFieldInfo();

                cfi.FieldInfo = f;

                cfi.Category = "Misc";
                cfi.Cmd = f.GetValue(null) as QuanelinPmbusCommand;

                //but do we want to set it up as a user command...
                if (hasUserCommandAttribute && AppPreferences.Instance.CustomCommands != null)
                {
                    isUserCommand = AppPreferences.Instance.CustomCommands.Commands.Contains(cfi.Cmd);
                }

                bool hasDescription = false;
                if (isUserCommand)
                {
                    cfi.Cmd = f.GetValue(null) as QuanelinPmbusCommand;
                    if (AppPreferences.Instance.CustomCommands != null)
                    {
                        // Custom attributes are put at the front of Attributes. A custom
                        // description marks hasDescription, so field-level descriptions below do
                        // not replace it.
                        if (AppPreferences.Instance.CustomCommands.CustomCommandAttributes.ContainsKey(cfi.Cmd))
                        {
                            Attribute[] customAttributes = AppPreferences.Instance.CustomCommands.CustomCommandAttributes[cfi.Cmd];
                            cfi.Attributes.InsertRange(0, customAttributes);
                            foreach (Attribute attr in customAttributes)
                            {
                                if (attr is DescriptionAttribute)
                                {
                                    DescriptionAttribute descAttr = attr as DescriptionAttribute;
                                    cfi.Description = descAttr.Description;
                                    hasDescription = true;
                                }
                                else if (attr is CategoryAttribute)
                                {
                                    cfi.Category = (attr as CategoryAttribute).Category;
                                }
                            }
                        }
                    }
                    // The first PmbusDefaultValueAttribute gives the default, and a default from
                    // the custom command set replaces it. In an unchecked context, the UInt16 cast
                    // keeps the low 16 bits, so 0x12345 becomes 0x2345.
                    PmbusDefaultValueAttribute[] defaultValueAttrs = (PmbusDefaultValueAttribute[])f.GetCustomAttributes(typeof(PmbusDefaultValueAttribute), true);
                    if (defaultValueAttrs != null && defaultValueAttrs.Length > 0)
                    {
                        cfi.DefaultValue = defaultValueAttrs[0].DefaultValue;
                    }
                    if (AppPreferences.Instance.CustomCommands != null)
                    {
                        PmBusDataValue defaultValues = AppPreferences.Instance.CustomCommands.GetDefaultValue(null, cfi.Cmd);
                        if (defaultValues != null)
                        {
                            cfi.DefaultValue = (UInt16)defaultValues.ValueAsInt32;
                        }
                    }
                    cfi.IsMomentary = f.GetCustomAttributes(typeof(PmBusMomentaryAttribute), true).Length != 0;
                    cfi.IsStatus = f.GetCustomAttributes(typeof(PmBusStatusAttribute), true).Length != 0;
                    // True unless the field carries PmBusNoRealCommandAttribute; commands without
                    // a real command stay out of the command code lookup.
                    cfi.HasRealCommand = f.GetCustomAttributes(typeof(PmBusNoRealCommandAttribute), true).Length == 0;
                    cfi.IsHiddenStatus = f.GetCustomAttributes(typeof(PmBusHiddenStatusAttribute), true).Length != 0;
                    cfi.IsReadOnly = f.GetCustomAttributes(typeof(PmBusReadOnlyAttribute), true).Length != 0;

                    // Takes the first 2978 revision attribute's revision. Without one, Rev1_0 is
                    // stored.
                    if (f.GetCustomAttributes(typeof(PmbusMfrObderen2978AvailableAtRevAttribute), true).Length != 0)
                    {
                        cfi.FeatureAvailableInObderen2978AvailableAtRev = ((PmbusMfrObderen2978AvailableAtRevAttribute[])
                            f.GetCustomAttributes(typeof(PmbusMfrObderen2978AvailableAtRevAttribute), true))[0]
                            .AvailableOnOrAfterRev;
                    }
                    else
                    {
                        cfi.FeatureAvailableInObderen2978AvailableAtRev = eObderen2978Rev.Obderen2978Rev1_0; // is always available
                    }
                    if (f.GetCustomAttributes(typeof(PmbusMfrObderen3880AvailableAtRevAttribute), true).Length != 0)
                    {
                        cfi.FeatureAvailableInObderen3880AvailableAtRev = ((PmbusMfrObderen3880AvailableAtRevAttribute[])
                            f.GetCustomAttributes(typeof(PmbusMfrObderen3880AvailableAtRevAttribute), true))[0]
                            .AvailableOnOrAfterRev;
                    }
                    else
                    {
                        cfi.FeatureAvailableInObderen3880AvailableAtRev = eObderen3880Rev.Obderen3880Rev1_0; // is always available
                    }

                    // Reset to None first, so a field without a unit attribute does not keep an
                    // earlier value.
                    cfi.UnitType = eUnitType.None;
                    cfi.HasUnitType = (f.GetCustomAttributes(typeof(PmBusUnitTypeAttribute), true).Length != 0);
                    if (cfi.HasUnitType)
                    {
                        cfi.UnitType = ((PmBusUnitTypeAttribute[])f.GetCustomAttributes(typeof(PmBusUnitTypeAttribute), true))[0].UnitType;
                    }

                    // Runs after the custom attributes, so the field's own CategoryAttribute
                    // replaces a custom category, and the last one found wins.
                    object[] cats = f.GetCustomAttributes(typeof(CategoryAttribute), true);
                    foreach (CategoryAttribute cat in cats)
                    {
                        cfi.Category = cat.Category;
                    }

                    if (!hasDescription)
                    {
                        cfi.Description = string.Empty;
                    }

                    // MOMENTARY or STATUS replaces any description set so far. It is kept only if
                    // no matching description attribute applies in the loop below while
                    // hasDescription is still false.
                    if (cfi.IsMomentary)
                    {
                        cfi.Description = "MOMENTARY";
                    }
                    else if (cfi.IsStatus)
                    {
                        cfi.Description = "STATUS";

                        // Status commands go only to the status list, and momentaries go to none
                        // of the three lists.
                        mAllStatusCommands.Add(f);
                    }
                    else
                    {
                        if (cfi.IsReadOnly)
                        {
                            mAllReadOnlyCommands.Add(f);
                        }
                        else
                        {
                            mAllReadWriteCommands.Add(f);
                        }
                    }

                    
                    // Walks every attribute on the field. A manufacturer description for the
                    // selected type is added to Attributes as a DescriptionAttribute and, the
                    // first time, becomes the description. A plain description is used while none
                    // is set, and any other attribute passes through addCustomFieldAttr.
                    cats = f.GetCustomAttributes(true);
                    foreach (Attribute attr in cats)
                    {
                        if (attr is MfrDescriptionAttribute)
                        {
                            MfrDescriptionAttribute mfrDesc = attr as MfrDescriptionAttribute;
                            if (mfrDesc.MfrType == AppPreferences.Instance.SingleSupportedMfrType)
                            {
                                cfi.Attributes.Add(new DescriptionAttribute(mfrDesc.Description));
                                if (!hasDescription)
                                {
                                    cfi.Description = mfrDesc.Description;
                                    hasDescription = true;
                                }
                            }
                        }
                        else if (attr is DescriptionAttribute)
                        {
                            DescriptionAttribute descAttr = attr as DescriptionAttribute;
                            if (!hasDescription)
                            {
                                cfi.Description = descAttr.Description;
                            }
                        }
                        else
                        {
                            addCustomFieldAttr(cfi.Attributes, attr);
                        }
                    }

                    PmBusUnitTypeAttribute[] uType = (PmBusUnitTypeAttribute[])f.GetCustomAttributes(typeof(PmBusUnitTypeAttribute), true);
                    if (uType != null && uType.Length > 0)
                    {
                        // Sets UnitType on the command object read from the static field, so the
                        // change is seen everywhere that command instance is used.
                        cfi.Cmd.UnitType = uType[0].UnitType;
                    }

                    _masterFieldList.Add(cfi);

                    // Dictionary.Add throws on a repeated field name; names of fields within one
                    // type are distinct.
                    _masterFieldLookup.Add(f.Name, cfi);

                    // Momentary, read-only and no-real-command entries stay out of the code
                    // lookup, which is what GetMasterFieldInfo(byte) searches.
                    if (!cfi.IsMomentary && !cfi.IsReadOnly && cfi.HasRealCommand == true)
                    {
                        Debug.Assert(!_masterFieldCmdLookup.ContainsKey(cfi.Cmd.Command));
                        _masterFieldCmdLookup.Add(cfi.Cmd.Command, cfi);
                    }
                }
            }
        }

        /// <summary>
        /// Adds an attribute unless its type disallows multiples and the list already holds an
        /// attribute of the same type or a base type. With no AttributeUsageAttribute found,
        /// multiples count as disallowed. For example, if the list holds a base attribute and the
        /// new one derives from it, the new one is skipped; the reverse order adds both.
        /// </summary>
        private void addCustomFieldAttr(List<Attribute> attributes, Attribute attr)
        {
            AttributeUsageAttribute attrUsage = (AttributeUsageAttribute)Attribute.GetCustomAttribute(attr.GetType(), typeof(AttributeUsageAttribute));
            bool allowMultiple = attrUsage != null && attrUsage.AllowMultiple;
            bool alreadyExists = false;
            if (!allowMultiple)
            {
                foreach (Attribute a in attributes)
                {
                    if (a.GetType().IsAssignableFrom(attr.GetType()))
                    {
                        alreadyExists = true;
                        break;
                    }
                }
            }

            if (!alreadyExists)
            {
                attributes.Add(attr);
            }
        }

        /// <summary>
        /// Builds up a bag containing direct references to the field value pairs in the dictionary.
        /// </summary>
        /// <param name="pageRef"></param>
        /// <returns></returns>
        private PagePropertyBag mBuildPropertyBag(IPageRef pageRef)
        {
            PagePropertyBag bag;
            using(BindingRuleManager.Instance.UsingSuspendRules)
            {
                bag = new PagePropertyBag(pageRef);

                var chipId = pageRef.ChipId;
                Dictionary<string, FieldValuePair> globalDictionary;
                if(!mGlobalFieldValues.ContainsKey(chipId))
                {
                    globalDictionary = new Dictionary<string, FieldValuePair>();
                    mGlobalFieldValues.Add(chipId, globalDictionary);
                }
                else
                {
                    globalDictionary = mGlobalFieldValues[chipId];
                }
                
                if(_masterFieldList == null || this._masterFieldListMfrType != AppPreferences.Instance.SingleSupportedMfrType)
                {
                    this.buildMasterFieldList();
                    // The defaults below come from the first pair built of each name, which must
                    // be one of the new chip type.
                    mAllUserCommands.Clear();
                }

                Dictionary<string, FieldValuePair> pageValues = new Dictionary<string, FieldValuePair>();
                // When the page already has values, as in RebuildBags, the new dictionary is not
                // stored in mCurrentFieldValues and only feeds the bag.
                if(!mCurrentFieldValues.ContainsKey(pageRef))
                {
                    this.mCurrentFieldValues.Add(pageRef, pageValues);
                }

                foreach (CustomFieldInfo fieldInfo in _masterFieldList)
                {
                    // These six registers are built in a first pass, so they reach the bag's
                    // dedicated setters and pageValues before any other register. They are always
                    // kept per page, even if the command is global.
                    if (fieldInfo.FieldInfo.Name == QuanelinPmbusCommand.VOUT_MODE.Name ||
                        fieldInfo.FieldInfo.Name == QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2978.Name ||
                        fieldInfo.FieldInfo.Name == QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2974.Name ||
                        fieldInfo.FieldInfo.Name == QuanelinPmbusCommand.VOUT_COMMAND.Name ||
                        fieldInfo.FieldInfo.Name == QuanelinPmbusCommand.IOUT_CAL_GAIN.Name ||
                        fieldInfo.FieldInfo.Name == QuanelinPmbusCommand.MFR_PWM_MODE_OBDEREN3880.Name)
                    {
                        FieldValuePair fvp = buildFieldValuePair(bag, fieldInfo, pageRef);
                        // Only the first pair built under a name is recorded, so later pages and
                        // chips take their defaults from that first pair.
                        if (!mAllUserCommands.ContainsKey(fieldInfo.FieldInfo.Name))
                        {
                            mAllUserCommands.Add(fieldInfo.FieldInfo.Name, fvp);
                        }

                        if (fieldInfo.FieldInfo.Name == QuanelinPmbusCommand.VOUT_COMMAND.Name)
                        {
                            fvp.CurrentValue.CopyFrom(mAllUserCommands[fieldInfo.FieldInfo.Name].DefaultValue);
                            bag.AddVoutValue(fvp);
                        }
                        else if (fieldInfo.FieldInfo.Name == QuanelinPmbusCommand.VOUT_MODE.Name)
                        {
                            // VOUT_MODE is not taken from the stored default. It is set to Linear
                            // mode with the exponent from the preferences.
                            fvp.CurrentValue.CopyFrom(PmBusDataValue.CreateVOutMode(eVoutMode.Linear, AppPreferences.Instance.DefaultVOutModeExponent));
                            bag.AddVoutMode(fvp);
                        }
                        else if (fieldInfo.FieldInfo.Name == QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2978.Name || fieldInfo.FieldInfo.Name == QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2974.Name)
                        {
                            fvp.CurrentValue.CopyFrom(mAllUserCommands[fieldInfo.FieldInfo.Name].DefaultValue);
                            bag.AddMfrConfig(fvp);
                        }
                        else if (fieldInfo.FieldInfo.Name == QuanelinPmbusCommand.MFR_PWM_MODE_OBDEREN3880.Name)
                        {
                            fvp.CurrentValue.CopyFrom(mAllUserCommands[fieldInfo.FieldInfo.Name].DefaultValue);
                            bag.AddMfrPwmModeObderen3880(fvp);
                        }
                        else if (fieldInfo.FieldInfo.Name == QuanelinPmbusCommand.IOUT_CAL_GAIN.Name)
                        {
                            fvp.CurrentValue.CopyFrom(mAllUserCommands[fieldInfo.FieldInfo.Name].DefaultValue);
                            bag.AddIOutScaleValue(fvp);
                        }

                        pageValues.Add(fieldInfo.FieldInfo.Name, fvp);
                    }
                }

                foreach (CustomFieldInfo fieldInfo in _masterFieldList)
                {
                    if (fieldInfo.FieldInfo.Name == QuanelinPmbusCommand.VOUT_MODE.Name ||
                        fieldInfo.FieldInfo.Name == QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2978.Name ||
                        fieldInfo.FieldInfo.Name == QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2974.Name ||
                        fieldInfo.FieldInfo.Name == QuanelinPmbusCommand.VOUT_COMMAND.Name ||
                        fieldInfo.FieldInfo.Name == QuanelinPmbusCommand.IOUT_CAL_GAIN.Name ||
                        fieldInfo.FieldInfo.Name == QuanelinPmbusCommand.MFR_PWM_MODE_OBDEREN3880.Name)
                    {
                        // Skips the six registers already built in the first pass, so none is
                        // added twice to pageValues, which would make Dictionary.Add throw.
                        continue;
                    }

                    // A new pair is built and registered with BindingRuleManager for every
                    // command, even a global one whose shared pair already exists for this chip.
                    FieldValuePair f = buildFieldValuePair(bag, fieldInfo, pageRef);
                    if (!mAllUserCommands.ContainsKey(fieldInfo.FieldInfo.Name))
                    {
                        mAllUserCommands.Add(fieldInfo.FieldInfo.Name, f);
                    }

                    if (fieldInfo.IsMomentary)
                    {
                        // Only the first momentary pair of each name is kept, and momentaries are
                        // never put into pageValues.
                        if (!mAllMomentaries.ContainsKey(fieldInfo.FieldInfo.Name))
                        {
                            mAllMomentaries.Add(fieldInfo.FieldInfo.Name, f);
                        }
                    }
                    else
                    {
                        if (fieldInfo.Cmd.Global)
                        {
                            if (!globalDictionary.ContainsKey(fieldInfo.FieldInfo.Name))
                            {
                                globalDictionary.Add(fieldInfo.FieldInfo.Name, f);
                            }

                            // Every page of the chip gets the same shared pair. With 4 pages, all
                            // four page dictionaries hold one object for a global command.
                            pageValues.Add(fieldInfo.FieldInfo.Name, globalDictionary[fieldInfo.FieldInfo.Name]);
                        }
                        else
                        {
                            pageValues.Add(fieldInfo.FieldInfo.Name, f);
                        }
                    }

                    //set default values
                    if (!f.IsMomentary)
                    {
                        // For a global command whose shared pair already existed, f is the new
                        // pair that was not stored, so the shared pair's value is not reset to the
                        // default.
                        f.CurrentValue.CopyFrom(mAllUserCommands[fieldInfo.FieldInfo.Name].DefaultValue);
                    }
                }
                // The bag is rebuilt from this page's dictionary, including the six special
                // registers from the first pass, with the flag passed as true.
                bag.Rebuild(pageValues, true);
            }

            return bag;
        }

        /// <summary>
        /// Makes a new pair with the same field info, in the same bag and for the page of the
        /// original's current value. Unlike buildFieldValuePair, it does not register the pair with
        /// BindingRuleManager, and it does not copy the current value here.
        /// </summary>
        public static FieldValuePair CreateTempCopy(FieldValuePair fvp)
        {
            var pageBag = fvp.WorkingModes as PagePropertyBag;
            var tempFvp = createFieldValue(pageBag, fvp.CustomFieldInfo, fvp.CurrentValue.PropBag.PageRef);
            return tempFvp;
        }

        private static FieldValuePair createFieldValue(PagePropertyBag bag, CustomFieldInfo fieldInfo, IPageRef pageRef)
        {
            // Each pair gets an array copy of the field info's attribute list, so later changes to
            // that list do not reach pairs already built.
            FieldValuePair f = new FieldValuePair(bag,
                fieldInfo.FieldInfo,
                fieldInfo.Cmd,
                fieldInfo.IsReadOnly,
                fieldInfo.IsMomentary,
                fieldInfo.Category,
                fieldInfo.UnitType,
                fieldInfo.Attributes.ToArray(),
                fieldInfo.DefaultValue,
                fieldInfo);

            // Links the pair's wrapper to its page and back to the pair itself.
            f.Wrapper.SetPageRef(pageRef);
            f.Wrapper.SetFieldValuePair(f);

            return f;
        }


        /// <summary>
        /// Same as createFieldValue, plus registration with BindingRuleManager; every pair built
        /// for a bag passes through here.
        /// </summary>
        private static FieldValuePair buildFieldValuePair(PagePropertyBag bag, CustomFieldInfo fieldInfo, IPageRef pageRef)
        {
            FieldValuePair f = createFieldValue(bag, fieldInfo, pageRef);
            
            BindingRuleManager.Instance.RegisterFVP(f);

            return f;
        }

        #endregion
        #region class Log
        /// <summary>
        /// One static log shared by every ProjectConfigState instance.
        /// </summary>
        public static Log _log = new Log("Project Config State Log");
        /// <summary>
        /// Records all read/write activities...useful for debugging
        /// </summary>
        public class Log
        {
            public Log(string logName)
            {
                _logName = logName;
            }

            public void AddStack(object o, string s)
            {
            }

            public void AddStack(string s)
            {
            }

            public void Add(string logLine)
            {
            }

            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                // Prints the entry count, then one line per queued string, numbered from 0 in the
                // queue's enumeration order.
                sb.AppendFormat("Project Config State Log: {0} items, most recent first\n", _actions.Count);
                int i = 0;
                foreach (string s in _actions)
                {
                    sb.AppendFormat("{0}:{1}\n", i, s);
                    i++;
                }
                return sb.ToString();
            }

            const int _maxActionCount = 1000;
            string _logName;
            Queue<string> _actions = new Queue<string>(); //most recent first
        }
        #endregion

        /// <summary>
        /// A simple data structure used outside the Domain namespace to describe the characteristics 
        /// of a pmbus command...
        /// </summary>
        public class CustomFieldInfo
        {
            public bool HasRealCommand
            {
                get { return _hasRealCommand; }
                set { _hasRealCommand = value; }
            }

            public bool IsHiddenStatus
            {
                get { return _isHiddenStatus; }
                set { _isHiddenStatus = value; }
            }

            /// <summary>
            /// Starts empty and is filled by buildMasterFieldList, with custom attributes inserted
            /// at the front.
            /// </summary>
            private List<Attribute> _attributes = new List<Attribute>();
            public List<Attribute> Attributes
            {
                get { return _attributes; }
            }
            FieldInfo _fieldInfo;
            public FieldInfo FieldInfo
            {
                get
                {
                    return _fieldInfo;
                }
                set
                {
                    _fieldInfo = value;
                }
            }
            string _description;
            public string Description
            {
                get
                {
                    return _description;
                }
                set
                {
                    _description = value;
                }
            }
            string _category;
            public string Category
            {
                get
                {
                    return _category;
                }
                set
                {
                    _category = value;
                }
            }
            bool _isMomentary;
            public bool IsMomentary
            {
                get
                {
                    return _isMomentary;
                }
                set
                {
                    _isMomentary = value;
                }
            }
            bool _isStatus;
            public bool IsStatus
            {
                get
                {
                    return _isStatus;
                }
                set
                {
                    _isStatus = value;
                }
            }
            /// <summary>
            /// Defaults to true; buildMasterFieldList sets it false only for fields with
            /// PmBusNoRealCommandAttribute.
            /// </summary>
            bool _hasRealCommand = true;
            private bool _isHiddenStatus = false;
            bool _isReadOnly;
            public bool IsReadOnly
            {
                get
                {
                    return _isReadOnly;
                }
                set
                {
                    _isReadOnly = value;
                }
            }
            bool _hasUnitType;
            public bool HasUnitType
            {
                get
                {
                    return _hasUnitType;
                }
                set
                {
                    _hasUnitType = value;
                }
            }
            eUnitType _unitType;
            public eUnitType UnitType
            {
                get
                {
                    return _unitType;
                }
                set
                {
                    _unitType = value;
                }
            }

            QuanelinPmbusCommand _cmd;
            public QuanelinPmbusCommand Cmd
            {
                get
                {
                    return _cmd;
                }
                set
                {
                    _cmd = value;
                }
            }

            /// <summary>
            /// A 16-bit default, so wider defaults from custom commands are cut to their low 16
            /// bits when assigned.
            /// </summary>
            UInt16 _defaultValue;
            public UInt16 DefaultValue
            {
                get
                {
                    return _defaultValue;
                }
                set
                {
                    _defaultValue = value;
                }
            }

            /// <summary>
            /// Set to Rev1_0 in buildMasterFieldList when the field has no 2978 revision attribute.
            /// </summary>
            eObderen2978Rev _featureAvailableInObderen2978AtRev;
            public eObderen2978Rev FeatureAvailableInObderen2978AvailableAtRev
            {
                get
                {
                    return _featureAvailableInObderen2978AtRev;
                }
                set
                {
                    _featureAvailableInObderen2978AtRev = value;
                }
            }

            eObderen3880Rev _featureAvailableInObderen3880AtRev;
            public eObderen3880Rev FeatureAvailableInObderen3880AvailableAtRev
            {
                get
                {
                    return _featureAvailableInObderen3880AtRev;
                }
                set
                {
                    _featureAvailableInObderen3880AtRev = value;
                }
            }
        }
    }
}
