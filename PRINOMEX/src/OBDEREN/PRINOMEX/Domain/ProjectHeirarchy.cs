using System;
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.Engine;
using StructureMap;
using PRINOMEX.Domain;
using PRINOMEX.PropertyStuff;
using System.Diagnostics;
    using System.Runtime.InteropServices;

namespace OBDEREN.PRINOMEX.Domain {
    /// <summary>
    /// 	Root of the project heirarchy tree
    /// </summary>
    /// <remarks>
    /// 	Holds 0 to n chips; each chip holds the <i>Pages</i> of its device.
    /// </remarks>
    [Serializable]
    [PluggableAttribute("Default")]
    public class ProjectHeirarchy : TaggedLeaf, IProjectHierarchy
    {
        #region fields
        /// <summary>
        /// Kept in insertion order; the first chip supplies the transport, the first page and the
        /// reference for chip comparisons.
        /// </summary>
        private List<IChip> _chips;
        /// <summary>
        /// Starts true and is never cleared here, so CachedWritesNeedUpdate reports true for the
        /// life of this object.
        /// </summary>
        private bool _cachedWritesNeedUpdate = true; 
        /// <summary>
        /// Last word written to the control-enable register; mControlPin toggles one bit of it, so
        /// every other bit keeps its previous written value.
        /// </summary>
        private ushort mLastMFRControlEnable = 0xC0FF;
        /// <summary>
        /// Seed for the first chip address; NextAvailableChipDef may overwrite it from the
        /// preferences before it is used.
        /// </summary>
        private int _defaultAddr = 0x5C; // HIGH to start
        #endregion

  
        #region constructor(s)

        ///<summary>
        ///Default Contructor for a Project
        ///</summary>
        public ProjectHeirarchy() : base()
        { 
            //create system listing
            _chips = new List<IChip>();
            this.Name = "System";
            
        } 

        #endregion

        #region properties

        /// <summary>
        /// Identifies the <i>name</i> of the project
        /// </summary>
        public override string Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            } 
        }

        /// <summary>
        /// Array of chips managed by this project
        /// </summary>  
        public IChip[] Chips
        {
            get
            {
                // Returns a copy, so callers can't add or remove chips behind the hierarchy's back
                // or break an enumeration in progress.
                return _chips.ToArray();
            }
        }

        /// <summary>
        /// Array of chips managed by this project
        /// </summary>  
        public IEnumerable<IChip> AllChips
        {
            get
            {
                return _chips.ToArray();
            }
        }

        /// <summary>
        /// returns true if any of the systems are currently online
        /// </summary>   
        public bool AnyOnline
        {
            get
            {
                foreach (IChip chip in _chips)
                {
                    if (chip.Online)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// returns true if any of the systems are currently found
        /// </summary>   
        public bool AnyFound
        {
            get
            {
                foreach (IChip chip in this._chips)
                {
                    if (chip.Found)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// returns true if any of the systems are currently dirty
        /// </summary>   
        public bool AnyDirty
        {
            get
            {
                foreach (IChip chip in this._chips)
                {
                    if (chip.Dirty)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// returns the number of chips currently found
        /// </summary>   
        public int NumChipsFound
        {
            get
            {
                // Counts chips, not rails; compare NumRailsFound, which sums per chip.
                int result = 0;
                foreach (IChip chip in this._chips)
                {
                    if (chip.Found)
                    {
                        result++;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// returns the total number of chips
        /// </summary>   
        public int NumChips
        {
            get
            {
                return _chips.Count;
            }
        }

        /// <summary>
        /// returns the total number of <i>real</i> rails found
        /// </summary>   
        public int NumRailsFound
        {
            get
            {
                // Sums each chip's own found-rail count, so a chip that isn't found contributes
                // whatever its NumRailsFound reports.
                int result = 0;
                foreach (IChip chip in this._chips)
                {
                    result += chip.NumRailsFound;
                }
                return result;
            }
        }

        /// <summary>
        /// returns true if all of the systems are currently online
        /// </summary>   
        public bool AllOnline
        {
            get
            {
                // With no chips this returns true, as do AllFound, AllStatusKnown and
                // AllOutputsOn.
                foreach (IChip chip in this._chips)
                {
                    if (!chip.Online)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// returns true if all of the systems are currently found
        /// </summary>   
        public bool AllFound
        {
            get
            {
                foreach (IChip chip in this._chips)
                {
                    if (!chip.Found)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// returns true if the status of all of the systems is known
        /// </summary>   
        public bool AllStatusKnown
        {
            get
            {
                foreach (IChip chip in this._chips)
                {
                    if (!chip.StatusIsKnown)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// returns if any system has a fault
        /// </summary>   
        public bool AnyFaults
        {
            get
            {
                foreach (IChip chip in this._chips)
                {
                    if (chip.AnyFaults)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool AllOutputsOn {
            get {
                foreach (IChip chip in this._chips)
                {
                    if (!chip.AllOutputsOn)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// returns if any rail needs to have its cached writes refreshed 
        /// </summary>   
        public bool CachedWritesNeedUpdate
        {
            get
            {
                return _cachedWritesNeedUpdate;
            }
        }

        /// <summary>
        /// returns if any system has a warning
        /// </summary>   
        public bool AnyWarns
        {
            get
            {
                foreach (IChip chip in this._chips)
                {
                    if (chip.AnyWarns)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// returns the total number of <i>real</i> rails in the system
        /// </summary>   
        public int NumRails
        {
            get
            {
                int result = 0;
                foreach (IChip chip in _chips)
                {
                    // Counts every page, found or not, unlike NumRailsFound.
                    result += chip.DevicePages.Length;
                }
                return result;
            }
        } 

        /// <summary>
        /// returns the first rail in the system, handles null
        /// </summary> 
        public IDevicePage FirstDevicePage
        {
            get
            { 
                // The asserts fire only in debug builds; in release, with no chips or no pages,
                // the index below throws instead.
                System.Diagnostics.Debug.Assert(_chips.Count > 0);
                System.Diagnostics.Debug.Assert(_chips[0].DevicePages.Length > 0);

                // The null result depends on the preferred device type's page count, not on this
                // project's chips.
                bool nonEmptySystem = AppPreferences.Instance.GetDeviceNumPages(AppPreferences.Instance.SingleSupportedMfrType) > 0;
                if (nonEmptySystem)
                    return _chips[0].DevicePages[0];
                else
                    return null;
            }
        }

        /// <summary>
        /// returns the first chip in the system
        /// </summary> 
        public IChip FirstChip
        {
            get
            {
                System.Diagnostics.Debug.Assert(_chips.Count > 0);
                return _chips[0];
            }
        }

        /// <summary>
        /// rebuilds the hierarchy by adding all of the chips in the 
        /// given lisitng
        /// </summary>
        public void RebuildFrom(IPersistedProjectHierarchy hierarchy)
        {
            // Clears without publishing an event; each AddChip below publishes HierarchyChanged,
            // so listeners see one event per chip.
            _chips.Clear();
            foreach (IChipStructurePersistence chip in hierarchy.AllChips)
                AddChip(chip);
        }

        /// <summary>
        /// Sets the chip status
        /// </summary>
        public void SetOnline(bool value)
        {
            foreach (IChip chip in _chips)
            {
                chip.Online = value;
                chip.InvalidateStatus();
                chip.InvalidateLastWrittenCache();
            }
        }

        #endregion

        #region push additional write

        /// <summary>
        /// Writes the control-enable word to the debug FPGA by borrowing the page's address, then
        /// restores the page's own address even if the write throws.
        /// </summary>
        private void mControlPin(IDevicePage page, bool hi)
        {
            byte tempAddr = page.Address.SevenBitAddress;
            // Redirects this page to the debug FPGA for the duration of the write.
            page.Address.SevenBitAddress = QuanelinPmbusDeviceBase.DebugFPGA7BitAddress;
            ushort controlEnable = mLastMFRControlEnable;
            // Bit 0x4000 drives the pin: for example 0xC0FF becomes 0x80FF when low and 0xC0FF
            // when high.
            if (hi)
                controlEnable |= 0x4000;
            else
                controlEnable = (ushort)(controlEnable & ~0x4000);
            try
            {
                // The write is bracketed by enabling and disabling mEnableAddr8 on the page.
                page.mEnableAddr8(true);
                page.WriteCommandValueRaw(QuanelinPmbusCommand.OBDEREN2978_MFR_CONTROL_ENABLE, PmBusDataValue.CreateWord(controlEnable));
                page.mEnableAddr8(false);
                // Recorded only after the write call returns, so a throwing write leaves the
                // cached word unchanged.
                mLastMFRControlEnable = controlEnable;
                page.FlushWrites();
            }
            finally
            {
                // Must run on every path, or the page would keep talking to the FPGA address.
                page.Address.SevenBitAddress = tempAddr;
            }
        }

        private void mControlPinLo(IDevicePage page)
        {
            mControlPin(page, false);
        }

        private void mControlPinHi(IDevicePage page)
        {
            mControlPin(page, true);
        }

#endregion

        #region IPmbusChipSet Members

        /// <summary>
        /// Send all page definitions w/any config differences not yet on device
        /// </summary>
        public void PowerOnInit()
        {
            //Let's get one via the _chips nodes
            IDevicePage somePage = _chips[0].DevicePages[0];

            // Saved so the caller's NACK handling comes back unchanged after power-on.
            bool oldfail = somePage.Transport.FailOnNack;
            bool oldretry = somePage.Transport.RetryOnNack;
            try
            {
                // During power-on a NACK must throw at once rather than be retried or ignored.
                somePage.Transport.FailOnNack = true;
                somePage.Transport.RetryOnNack = false;

                // The pin is held low while the found chips are initialised, then raised; chips
                // that aren't found are skipped.
                mControlPinLo(somePage);

                foreach (var chip in _chips)
                    if (chip.Found)
                        chip.PowerOnInit();

                mControlPinHi(somePage);

                //dummy read
                ((IPmbusDevicePage)somePage).PeekReg_8(0x10);

            }
            catch (Exception e)
            {
                // `throw e` resets the stack trace; the finally block still restores the NACK
                // settings.
                throw e;
            }
            finally
            {
                somePage.Transport.FailOnNack = oldfail;
                somePage.Transport.RetryOnNack = oldretry;
            }
        }

        /// <summary>
        /// Sort 2 chip definitions based on their order in the project
        /// </summary>
        /// <param name="chip1"></param>
        /// <param name="chip2"></param>
        /// <returns></returns>
        public int CompareChipIds(Guid chip1, Guid chip2)
        {
            // Returns by whichever id appears first in project order; equal ids give -1, and an id
            // missing from the project throws only if the other is missing too.
            Guid id;
            foreach (IChip chip in _chips)
            {
                id = chip.ChipId; 
                if (id == chip1)
                {
                    return -1;
                }
                else if (id == chip2)
                {
                    return 1;
                }
            }
            throw new Exception("Chip not found during compare");
        }

        /// <summary>
        /// returns the transport used for this project
        /// </summary>
        /// <returns></returns>
        public IPmbusTransport GetTransport()
        {
            // Assumes a single system: every chip is taken to share the first chip's transport.
            System.Diagnostics.Debug.Assert(_chips.Count > 0); 
            //at the moment, only dealing with single systems
            return _chips[0].Transport;
        }

        /// <summary>
        /// Sets all the IPmbusChips to refresh their last written cache when needed
        /// </summary>
        public void MarkAllChipsCachedWritesUpdateAsNeeded()
        { 
            foreach (IChip chip in _chips)
            {
                //tell each chip to do an update whenever it can
                chip.MarkUpdateCacheWritesAsNeeded();
            }
        }

        /// <summary>
        /// returns the IChip object for the given chip guid.
        /// </summary>  
        public IChip GetChip(Guid chipId)
        { 
            foreach (IChip chip in this._chips)
            {
                if (chip.ChipId == chipId)
                {
                    return chip;
                }
            }
            return null;
        }

        /// <summary>
        /// mark the status as unknown for all the rails
        /// </summary>  
        public void ClearStatusKnown()
        {
            foreach (IChip chip in this._chips)
            {
                chip.InvalidateStatus();
            }
        }

        #endregion

        #region Disposable Locker

        /// <summary>
        /// Wraps Monitor enter and exit so a using block always releases the lock. Dispose must run
        /// once on the same thread that entered.
        /// </summary>
        private class DisposableLocker : IDisposable
        {
            private object _locker;

            public DisposableLocker(object locker)
            {
                _locker = locker;
                System.Threading.Monitor.Enter(locker);
            }

            #region IDisposable Members

            public void Dispose()
            {
                System.Threading.Monitor.Exit(_locker);
            }

            #endregion
        }

        /// <summary>
        /// returns an IDisposable locker that can be used in a using (xxx) pattern
        /// to guarantee proper lock/unlock on a block
        /// </summary>
        public IDisposable DisposableLock
        {
            get
            {
                // Each access takes the lock at once; read this property only in a using
                // statement.
                return new DisposableLocker(this.Locker);
            }
        }

        private object _locker = new object();
        /// <summary>
        /// object that can be used to lock thread access to me. Any methods that
        /// access or work on the data in this hierarchy should use this locker to
        /// make sure that no other threads are attempting to do things at the same time.
        /// </summary>
        public object Locker
        {
            get
            {
                return _locker;
            }
        }

        #endregion

        #region ILeaf Members

        /// <summary>
        /// Children within the hierarcy
        /// </summary> 
        public override IEnumerable<ILeaf> ChildLeaves
        { 
            get
            {
                // The cast throws InvalidCastException for any chip that isn't a CPmbusChipBase,
                // such as one added through AddChip(IChip) or Add.
                foreach (QuanelinPmbusSystemFactory.CPmbusChipBase chip in this._chips)
                { 
                    // A chip with pages is expected to be found.
                    System.Diagnostics.Debug.Assert(
                        (chip.DevicePages.Length == 0) || chip.Found);  //shouldn't have any listings
                    yield return chip;
                }
            }
        }

        /// <summary>
        /// Accept a visitor to process this hierarchy
        /// </summary>
        public override void AcceptVisitor(IVisitor visitor)
        {
            visitor.ProcessHierarchy(this);
        }

        /// <summary>
        /// The hierarchy this leaf belongs to, which is the project itself
        /// </summary>
        public override IProjectHierarchy ProjectHierarchy
        {
            get
            {
                return this;
            }
            set
            {
                // The hierarchy is its own root; there is nothing to attach.
            }
        }

        /// <summary>
        /// The root has no parent to be removed from; deleting it drops all its chips.
        /// </summary>
        public override void Delete()
        {
            _chips.Clear();
        }

        #endregion
		
		/// <summary>
		/// Commit modifications made to actual instrument since last commit.
		/// Use with caution ... this will write to non-volatile memories and
		/// extend the life of your unit.
		/// </summary>
		public void SaveAll()
		{
			 // Commits to non-volatile memory on every chip, whether or not it is found.
			 foreach (IChip chip in _chips){
				chip.SaveAll();
			 }
		}

        /// <summary>
        /// Adds a new chip to the project, click update selected after calling
        /// </summary>        
        public void AddChip(IChipStructurePersistence chip)
        {
            // The factory returns a list; only its first chip is used and bound to this hierarchy.
            var p = QuanelinPmbusSystemFactory.CreateSingleDeviceSystem(chip);
            p[0].ProjectHierarchy = ProjectHierarchy;
            _chips.Add(p[0]);
            
            StructureMap.ObjectFactory.GetInstance<IPmbusEventPublisher>().PublishEvent<HierarchyChanged>(new HierarchyChanged(this.ProjectHierarchy));
            
        }

        /// <summary>
        /// Adds a new chip to the project, click update selected after calling
        /// </summary>        
        public void AddChip(IChip chip)
        {
            chip.ProjectHierarchy = ProjectHierarchy;
            this._chips.Add(chip);

            StructureMap.ObjectFactory.GetInstance<IPmbusEventPublisher>().PublishEvent<HierarchyChanged>(new HierarchyChanged(this.ProjectHierarchy));
        }

        /// <summary>
        /// Adds a chip to the project without publishing a change
        /// </summary>
        public void Add(IChip chip)
        {
            this._chips.Add(chip);
        }

        /// <summary>
        /// Removes a chip from the project, click update selected after calling
        /// </summary>        
        public void RemoveChip(IChip chip)
        {
            // A chip that isn't present is ignored, but HierarchyChanged is still published.
            this._chips.Remove(chip);
            
            StructureMap.ObjectFactory.GetInstance<IPmbusEventPublisher>().PublishEvent<HierarchyChanged>(new HierarchyChanged(this.ProjectHierarchy)); 
        }

        ///<summary>
        ///Returns the definition of a chip that could be added
        ///to this project that wouldn't conflict with another chip
        ///</summary>
        public ChipDef NextAvailableChipDef() 
        { 
            // Picks a free 7-bit address and names the chip U followed by the current chip count.
            int max7bitaddr = 0;
            int numsys = 0;

            // The device-type defaults are applied in order, and manual addressing overrides them
            // all.
            if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2970)
            {
                _defaultAddr = 0x5B; // LOW to start
            }

            if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2933)
            {
                _defaultAddr = 0x1E; // binary high low
            }

            if (AppPreferences.Instance.DoManualAddressing)
            {
                _defaultAddr = AppPreferences.Instance.Default7BitAddress;
            }

            List<int> existing7Bit = new List<int>();
            if (_chips.Count == 0)
            {
                // The first chip takes the default address itself, with no conflict check needed.
                max7bitaddr = _defaultAddr;  
            }
            else
            {
                // The global address is reserved, so it is never handed out.
                existing7Bit.Add(QuanelinPmbusSystemFactory.UberGlobalAddress);
                foreach (IChip sys in _chips)
                {
                    existing7Bit.Add(sys.Address.SevenBitAddress);
                    if (sys.Address.SevenBitAddress > max7bitaddr)
                    {
                        max7bitaddr = sys.Address.SevenBitAddress;
                    }
                    numsys++;
                }

                if (AppPreferences.Instance.DoManualAddressing)
                {
                    // Wraps within 0..127; for example 0x7F + 1 gives 0x00, and 0x5C with an
                    // increment of 2 gives 0x5E.
                    max7bitaddr = (max7bitaddr + AppPreferences.Instance.AddressIncrement) % (int)System.Math.Pow(2, 7);
                }
                else
                {
                    max7bitaddr = (max7bitaddr + 1) % (int)System.Math.Pow(2, 7);
                }
            }
             
            int startaddr = max7bitaddr;

            bool overlapped = false;
            bool addressAvailable = false; 
            while (true)
            {
                // With manual addressing the first candidate is always accepted, even if it is
                // already taken.
                if (!existing7Bit.Contains(max7bitaddr) ||
                    AppPreferences.Instance.DoManualAddressing)
                {
                    addressAvailable = true;
                    break;
                }
                max7bitaddr = (max7bitaddr + 1) % (int)System.Math.Pow(2, 7);  
                // A full lap of 128 addresses with none free means the bus is exhausted.
                if (max7bitaddr == startaddr)
                {
                    overlapped = true;
                    break;
                }
            }

            if ((overlapped) && !addressAvailable)
            {
                throw new Exception("no more addresses available");
            }

            // PmBusAddress takes the 8-bit form, the 7-bit address shifted left once: 0x5C becomes
            // 0xB8.
            ChipDef addr = new ChipDef(
                string.Format("U{0}", numsys), 
                new PmBusAddress((byte)(max7bitaddr<<1), 0),
                string.Format("OBDEREN2978 at address 0x{0:X2}", max7bitaddr));
            return addr;
        }
    }
}
