/*
 * Builds and models PMBus chips: static factory methods create one or several chip objects, real
 * or simulated, and each chip holds device pages keyed by bus address plus page number. Creation
 * picks a chip class from the app preferences' manufacturer type, attaches a transport and, when
 * asked to connect, initializes the chip. A chip hands most register work to its pages or to a
 * property bag fetched from the StructureMap container. Several property-grid builders turn
 * register models or XML register definitions into grid rows, and presenters keep each row in step
 * with its field value pair. The transport lives in one static field, so every chip shares
 * whichever transport was assigned last.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Linear.Common;
using Linear.Common.RegisterMapping;
using OBDEREN.PRINOMEX.Domain.Protocols.SmBus;
using OBDEREN.PRINOMEX.Engine;
using OBDEREN.PRINOMEX.PropertyStuff;
using Linear.Common.GenericModel;
using AppPreferences = global::PRINOMEX.PropertyStuff.AppPreferences;
using IPagePropertyRegistry = global::PRINOMEX.PropertyStuff.IPagePropertyRegistry;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class QuanelinPmbusSystemFactory
    {
        public static byte UberGlobalAddress = 91;

        #region cat-specific shtuff

        /// <summary>
        /// Groups the registers shown under one property-grid category; the grid builders add to
        /// RegisterList as they append rows, and CategoryPropertyEnum is the category row that new
        /// register rows are appended under.
        /// </summary>
        public class CategoryList
        {
            #region properties

            private string _category;
            public List<RegisterModelBase> RegisterList
            {
                get { return _registerList; }
            }
            public string Category
            {
                get { return _category; }
            }

            private VisualHint.SmartPropertyGrid.PropertyEnumerator _categoryPropertyEnum;

            public VisualHint.SmartPropertyGrid.PropertyEnumerator CategoryPropertyEnum
            {
                get { return _categoryPropertyEnum; }
            }

            #endregion

            List<RegisterModelBase> _registerList = new List<RegisterModelBase>();

            public CategoryList(string category, VisualHint.SmartPropertyGrid.PropertyEnumerator categoryPropertyEnum)
            {
                _category = category;
                _categoryPropertyEnum = categoryPropertyEnum;
            }

        }



        #endregion




        /// <summary>
        /// Rebuilds one chip from saved structure without connecting; whether it is simulated
        /// follows the flag left by the most recent CreateSingleChipSystem call.
        /// </summary>
        public static List<IChip> CreateSingleDeviceSystem(IChipStructurePersistence persisted)
        {
            List<IChip> chipList = new List<IChip>();
            IChip chip = QuanelinPmbusSimulatedSystem.CreateSingleChipSystem(persisted);
            chipList.Add(chip);
            return chipList;
        }


        /// <summary>
        /// Starts from address (0,0) only to reach the bus, then builds one chip for each address
        /// that answers enumeration.
        /// </summary>
        public static List<IChip> CreateEnumeratedDeviceSystem(bool Simulate, bool connect)
        {
            return CreateSingleDeviceSystem(new PmBusAddress(0, 0), Simulate, true, connect);
        }

        public static List<IChip> CreateSingleDeviceSystem(PmBusAddress pmBusAddress)
        {
            return CreateSingleDeviceSystem(pmBusAddress, false, false, true);
        }

        /// <summary>
        /// Simulated, no enumeration and no connection, so the chip is built offline at the given
        /// address.
        /// </summary>
        public static List<IChip> CreateMaxSimulatedDeviceSystem(PmBusAddress pmBusAddress)
        {
            return CreateSingleDeviceSystem(pmBusAddress, true, false, false);
        }

        public static List<IChip> CreateSingleDeviceSystem(PmBusAddress pmBusAddress, bool Simulate, bool enumerate, bool connect)
        {
            return CreateSingleDeviceSystem(pmBusAddress, Simulate, enumerate, connect, 1);
        }

        /// <summary>
        /// A first chip is always built at the given address; it serves only to enumerate the bus
        /// and is then thrown away. Without enumeration the addresses step by 2 from the 8-bit read
        /// address, so each chip's 7-bit address rises by one: base X with numChips 3 gives X, X+2
        /// and X+4, and the byte cast wraps past 255.
        /// </summary>
        public static List<IChip> CreateSingleDeviceSystem(PmBusAddress pmBusAddress, bool Simulate, bool enumerate, bool connect, int numChips)
        {
            List<IChip> chipList = new List<IChip>();
            chipList.Add(QuanelinPmbusSimulatedSystem.CreateSingleChipSystem(pmBusAddress, Simulate, connect));
            List<PmBusAddress> addressList;
            if (enumerate)
            {
                // Enumeration runs through the transport that was just attached to the probe chip.
                addressList = chipList[0].EnumerateBus();
            }
            else
            {
                addressList = new List<PmBusAddress>();
                for(int i=0;i<numChips;i++)
                { addressList.Add(new PmBusAddress((byte)(pmBusAddress.AddressWithReadBit + i * 2), 0)); }
            }

            // With numChips of 0 or less, the built list is also empty and this same enumeration
            // error is thrown.
            if (addressList.Count == 0)
            {
                throw new Exception("No I2C addresses were ACKD while enumerating the BUS.");
            }


            // The probe chip is disconnected, and each chip built below connects during creation
            // and is disconnected straight away. After the loop, only the first chip's connection
            // is reopened.
            if (connect)
                chipList[0].Disconnect();

            chipList.Clear();

            foreach (PmBusAddress address in addressList)
            {
                IChip chip = QuanelinPmbusSimulatedSystem.CreateSingleChipSystem(address, Simulate, connect);
                chipList.Add(chip);
                if (connect)
                    chip.Disconnect();
            }

            if (connect)
                chipList[0].Connect();


            return chipList;
        }


        #region Domain classes

        /// <summary>
        /// Chip-level model over a dictionary of pages keyed by address and page. DevicePages[0]
        /// serves as the chip's global page for Address, the store, restore and clear commands,
        /// fault logs and global verification, so those members need at least one page. The class
        /// also tracks connection mode and state, ping response, the device's PEC setting and a
        /// pending cache-write flag.
        /// </summary>
        [Serializable]
        public class CPmbusChipBase : TaggedLeaf, IChip, IPmbusChip
        {

            private IProjectHierarchy mProjectHierarchy;
            /// <summary>
            /// Pushes the hierarchy down to the pages present at the time it is set; pages added
            /// afterwards don't receive it from this setter.
            /// </summary>
            public override IProjectHierarchy ProjectHierarchy
            {
                get { return mProjectHierarchy; }
                set
                {
                    mProjectHierarchy = value;
                    foreach (IDevicePage page in mDevicePages.Values)
                    {
                        page.ProjectHierarchy = value;
                    }
                }
            }


            /// <summary>
            /// Adds the 7-bit address in hex once pages exist: base name "U1" with 7-bit address
            /// 0x5B shows as "U1 (7'h5B)". The address is read from the first page.
            /// </summary>
            public override string Name
            {
                get
                {
                    if (mDevicePages.Count > 0)
                    {
                        return "" + base.Name + " (7'h" + this.Address.SevenBitAddress.ToString("X2") + ")";
                    }
                    else
                    {
                        return base.Name;
                    }
                }

                set
                {
                    base.Name = value;
                }
            }
            public string NameWithoutAddress
            {
                get { return base.Name; }
            }


            /// <summary>
            /// Truncates to whole milliseconds, so 0.0015 s sleeps 1 ms. The simulated system
            /// overrides this to advance its clock instead of sleeping.
            /// </summary>
            public virtual void Wait(double seconds)
            {
                System.Threading.Thread.Sleep((int)(seconds * 1000));
            }

            public List<PmBusAddress> EnumerateBus()
            {
                return (mTransport.EnumerateBus());
            }

            bool mSystemResponded = false;

            /// <summary>
            /// The change event fires only when the response status flips. Because the status
            /// starts false, the first successful ping after construction raises it.
            /// </summary>
            public bool Ping()
            {
                bool newRes = mTransport.PingAddress(Address);
                if (newRes != mSystemResponded)
                {
                    mSystemResponded = newRes;
                    mFireSystemRespondedStatusChangeEvent();
                }
                return mSystemResponded;

            }

            /// <summary>
            /// Left null, TelemetryDevicePage falls back to the first page.
            /// </summary>
            IDevicePage mTelemetryDevicePage = null;

            /// <summary>
            /// Keys carry the page number, so several pages at one bus address are separate
            /// entries.
            /// </summary>
            protected Dictionary<PmBusAddress, IDevicePage> mDevicePages = new Dictionary<PmBusAddress, IDevicePage>();
          

            /// <summary>
            /// A fresh id per instance, replaced by the saved id when built from persistence or
            /// through CreateDevice.
            /// </summary>
            protected Guid _chipId = Guid.NewGuid();
            ObservableModelParameter<eChipConnectionState> mConnectionState = new ObservableModelParameter<eChipConnectionState>();

            /// <summary>
            /// Every chip starts offline, both in mode and in connection state.
            /// </summary>
            public CPmbusChipBase()
            {
                mConnectionMode.Value = eChipConnectionMode.Offline;
                mConnectionState.Value = eChipConnectionState.StayingOffline;
            }

            /// <summary>
            /// A saved chip with no pages still gets one page, named "&lt;name&gt;:0". Pages built
            /// here take whatever transport the shared static field holds at that moment.
            /// </summary>
            public CPmbusChipBase(IChipStructurePersistence persist):this()
            {


                if (persist != null)
                {
                    this.Name = persist.NameWithoutAddress;
                    _chipId = persist.ChipId;
                    if (persist.DevicePages.Length == 0)
                    {
                        CreateDevice(persist, PageStructurePersistence.CreateSinglePage(persist.ChipId, persist.NameWithoutAddress + ":" + 0));
                    }
                    else
                    {
                        foreach (IPageStructurePersistence page in persist.DevicePages)
                        {
                            CreateDevice(persist, page);
                        }
                    }
                }
            }

            public ObservableModelParameter<eChipConnectionState> ConnectionState
            {
                get { return mConnectionState; }
            }

            public Guid ChipId
            {
                get
                {
                    return this._chipId;
                }
            }

            ObservableModelParameter<eChipConnectionMode> mConnectionMode = new ObservableModelParameter<eChipConnectionMode>();

            public ObservableModelParameter<eChipConnectionMode> ConnectionMode
            {
                get { return mConnectionMode; }
            }

            public event EventHandler SystemRespondedStatusChange;

            void mFireSystemRespondedStatusChangeEvent()
            {
                if (SystemRespondedStatusChange != null)
                {
                    SystemRespondedStatusChange(this, new EventArgs());
                }
            }

            [NonSerialized]
            protected static IPmbusTransport mTransport;

            public IPmbusTransport Transport
            {
                get { return mTransport; }
                // Setting this on any chip replaces the transport for every chip.
                set { mTransport = value; }
            }




            bool _found = false;
            /// <summary>
            /// Set from outside; it gates NumRailsFound.
            /// </summary>
            public bool Found
            {
                get { return _found; }
                set { _found = value; }
            }



            bool _online;


            public bool Online
            {
                get { return _online; }
                set { _online = value; }
            }

            /// <summary>
            /// True when any page is dirty; a chip with no pages reports false.
            /// </summary>
            public bool Dirty
            {
                get
                {
                    foreach (IDevicePage page in this.DevicePages)
                    {
                        if (page.Dirty)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }

            /// <summary>
            /// The base chip never reports locked writes; the 293x chips override this with a live
            /// read of the device.
            /// </summary>
            public virtual bool AllWritesLocked { get { return false; } }

            /// <summary>
            /// True when any page reports a fault; with no pages it reports false.
            /// </summary>
            public bool AnyFaults
            {
                get
                {
                    foreach (IDevicePage page in this.DevicePages)
                    {
                        if (page.AnyFaults) return true;
                    }

                    return false;
                }
            }


            /// <summary>
            /// Reports 0 until Found is set, and then the page count.
            /// </summary>
            public int NumRailsFound
            {
                get
                {
                    if (!_found)
                        return 0;
                    else
                        return mDevicePages.Count;
                }
            }

            /// <summary>
            /// Stops at the first page with output disabled. A chip with no pages reports true.
            /// </summary>
            public bool AllOutputsOn
            {
                get
                {
                    bool ret = true;
                    foreach (IDevicePage page in this.DevicePages)
                    {
                        if (!page.WorkingConfig.IsOutputEnabled())
                        {
                            ret = false;
                            break;
                        }
                    }
                    return ret;
                }
            }

            /// <summary>
            /// A chip with no pages reports true, since no page has an unknown status.
            /// </summary>
            public bool StatusIsKnown
            {
                get
                {
                    foreach (IDevicePage page in this.DevicePages)
                    {
                        if (!page.WorkingConfig.StatusKnown)
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }

            public bool AnyWarns
            {
                get
                {
                    foreach (IDevicePage page in this.DevicePages)
                    {
                        if (page.AnyWarns) return true;
                    }

                    return false;
                }
            }


            /// <summary>
            /// Decodes the PEC flag from the MFR_CONFIG_ALL command matching the preferred
            /// manufacturer type. For 2978 and 3880 the value is read as a byte, and for 2974 as a
            /// word. A 3880 below revision 2.0 reports false without a read, and any other type
            /// throws NotImplementedException.
            /// </summary>
            bool readPecEnabled(IDevicePage page)
            {
                if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2978)
                {
                    QuanelinObderen2978MfrConfigAllDataValue rdVal = QuanelinObderen2978MfrConfigAllDataValue.Create(page.ReadCommandValueRaw(QuanelinPmbusCommand.MFR_CONFIG_ALL_OBDEREN2978).ByteValue);
                    return rdVal.PecEnabled;
                }
                else if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2974)
                {
                    QuanelinObderen2974MfrConfigAllDataValue rdVal = QuanelinObderen2974MfrConfigAllDataValue.Create(page.ReadCommandValueRaw(QuanelinPmbusCommand.MFR_CONFIG_ALL_OBDEREN2974).WordValue.EntireWord);
                    return rdVal.PecEnabled;
                }
                else if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen3880)
                {
                    if (AppPreferences.Instance.SingleSupportedObderen3880Rev >= eObderen3880Rev.Obderen3880Rev2_0)
                    {
                        QuanelinMfrConfigAllObderen3880DataValue rdVal = QuanelinMfrConfigAllObderen3880DataValue.Create(page.ReadCommandValueRaw(QuanelinPmbusCommand.MFR_CONFIG_ALL_OBDEREN3880).ByteValue);
                        return rdVal.PecEnabled;
                    }
                    else
                        return false;
                }
                else
                    throw new NotImplementedException();
            }
            /// <summary>
            /// Does nothing for non-standard devices or a chip with no pages. Otherwise it reads
            /// the device's PEC setting through the first page and then aligns the transport to it.
            /// </summary>
            public void ReadPecEnabledFromDevice()
            {
                if (!AppPreferences.Instance.IsStandardPmbusDevice) return;
                if (mDevicePages.Count > 0)
                {
                    //Read the command unprotected (without PEC)
                    bool oldPecEnabled = mTransport.UsePec;
                    // If readPecEnabled throws after this line, the transport is left with PEC off
                    // and the stored device flag is unchanged.
                    mTransport.UsePec = false;
                    IDevicePage page = null;
                    // Takes the first entry in dictionary enumeration order.
                    foreach (KeyValuePair<PmBusAddress, IDevicePage> kvp in mDevicePages)
                    {
                        page = kvp.Value;
                        break;
                    }
                    _remoteDeviceIsPecEnabled = readPecEnabled(page);
                    SyncTransportToDevicePecEnabled();

                }
            }

            /// <summary>
            /// A 3880 below revision 2.0 is skipped, so the transport keeps its current PEC
            /// setting. For other types, UsePec follows the last value read or set for the device.
            /// </summary>
            public void SyncTransportToDevicePecEnabled()
            {
                if (!AppPreferences.Instance.IsStandardPmbusDevice) return;
                if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen3880 &&
                    AppPreferences.Instance.SingleSupportedObderen3880Rev < eObderen3880Rev.Obderen3880Rev2_0)
                    return;
                mTransport.UsePec = _remoteDeviceIsPecEnabled;
            }

            bool _remoteDeviceIsPecEnabled;

            public bool RemoteDeviceIsPecEnabled
            {
                get { return _remoteDeviceIsPecEnabled; }
                set { _remoteDeviceIsPecEnabled = value; }
            }

            /// <summary>
            /// The chip's property bag is fetched from the container on every access, not cached.
            /// </summary>
            public virtual object PropertyModel
            {
                get
                {
                    return StructureMap.ObjectFactory.GetInstance<IPagePropertyRegistry>().GetChipBag(this);
                }
            }

            public eMfrType DeviceType
            {
                get
                {
                    return global::PRINOMEX.PropertyStuff.AppPreferences.Instance.SingleSupportedMfrType;
                }
            }

            public void ReadGlobalFromDevice()
            {
                StructureMap.ObjectFactory.GetInstance<IPagePropertyRegistry>().GetChipBag(this).ReadGlobalFromDevice();
            }

            public void WriteGlobalToDevice()
            {
                StructureMap.ObjectFactory.GetInstance<IPagePropertyRegistry>().GetChipBag(this).WriteGlobalToDevice();
            }

            /// <summary>
            /// Changes only the 7-bit part of each page's address, so page numbers stay as they
            /// are. The published HierarchyChanged event lets listeners rebuild from the new
            /// addresses.
            /// </summary>
            public void Change7BitAddress(byte sevenBitAddress)
            {
                foreach (IDevicePage page in DevicePages)
                {
                    page.Address.SevenBitAddress = sevenBitAddress;
                }
                StructureMap.ObjectFactory.GetInstance<IPmbusEventPublisher>().PublishEvent<HierarchyChanged>(new HierarchyChanged(this.ProjectHierarchy));
            }

            /// <summary>
            /// Every page is reinitialized before EEInit runs, and EEInit runs on the first page
            /// only. With no pages, the index throws.
            /// </summary>
            public void PowerOnInit()
            {
                foreach (IDevicePage pg in this.DevicePages)
                {
                    pg.ReInitialize();
                }
                this.DevicePages[0].EEInit();
            }

            public void InvalidateStatus()
            {
                foreach (IDevicePage pg in this.DevicePages)
                {
                    pg.InvalidateStatus();
                }
            }

            /// <summary>
            /// Globals are verified through the first page; the assert only fires in debug builds.
            /// </summary>
            public List<PagePropertyBag.FieldValueCompare> VerifyGlobalValues()
            {
                Debug.Assert(this.DevicePages.Length > 0);
                return this.DevicePages[0].VerifyGlobalValues();
            }


            protected IDevicePage GlobalPage { get { return this.DevicePages[0]; } }


            public void InvalidateLastWrittenCache()
            {
                mTransport.ClearLastWrittenCache();
            }


            /// <summary>
            /// Set by MarkUpdateCacheWritesAsNeeded and cleared only after a full update.
            /// </summary>
            bool _updateCacheWritesNeeded = false;
            public void MarkUpdateCacheWritesAsNeeded()
            {
                _updateCacheWritesNeeded = true;
            }


            /// <summary>
            /// Writes cached globals through the chip bag, then cached paged writes through each
            /// page's bag. If any step throws, the flag stays set, so the next call repeats the
            /// whole update.
            /// </summary>
            public void UpdateCacheWritesIfNeeded()
            {
                if (_updateCacheWritesNeeded)
                {
                    StructureMap.ObjectFactory.GetInstance<IPagePropertyRegistry>().GetChipBag(this).UpdateCachedGlobalWrites();
                    foreach (IDevicePage page in this.DevicePages)
                    {
                        StructureMap.ObjectFactory.GetInstance<IPagePropertyRegistry>().GetPageBag(page.PageRef).UpdateCachedPagedWrites();
                    }
                    _updateCacheWritesNeeded = false;
                }
            }

            /// <summary>
            /// The fault log is read through the first page; with no pages, the index throws in
            /// release builds.
            /// </summary>
            public IMfrFaultLogReadResult ReadFaultLog()
            {
                Debug.Assert(mDevicePages.Count > 0);
                IDevicePage devicePage = this.DevicePages[0];
                return devicePage.MFR_FAULT_LOG_READ();
            }

            /// <summary>
            /// Any failure while binding the model is written to the trace, and the grid keeps its
            /// previous object.
            /// </summary>
            public virtual void PopulatePropGrid(global::VisualHint.SmartPropertyGrid.PropertyGrid grid)
            {

                try
                {
                    grid.SelectedObject = PropertyModel;
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.ToString());
                }

            }



            /// <summary>
            /// Store, restore and clear go through the first page; the 2970 and 293x chips override
            /// them.
            /// </summary>
            public virtual void STORE_USER_ALL()
            {
                DevicePages[0].STORE_USER_ALL();
            }

            public virtual void RESTORE_USER_ALL()
            {
                DevicePages[0].RESTORE_USER_ALL();
            }

            public virtual void CLEAR_FAULTS()
            {
                DevicePages[0].ClearFaults();
            }

            /// <summary>
            /// Re-reads property values. The model-defined chips override this with a plain
            /// repaint.
            /// </summary>
            public virtual void RefreshGrid(global::VisualHint.SmartPropertyGrid.PropertyGrid grid)
            {
                grid.RefreshProperties();
            }


            /// <summary>
            /// Only global warnings are checked, through the chip bag; paged warnings are not
            /// checked here.
            /// </summary>
            public void CheckForWarnings(List<IRegisterWarn> warnings)
            {
                IPagePropertyRegistry registry = StructureMap.ObjectFactory.GetInstance<IPagePropertyRegistry>();
                PagePropertyBag bag = registry.GetChipBag(this);



                bag.CheckGlobalWarnings(warnings);
            }



            /// <summary>
            /// Returns true whenever the check is switched off in preferences. Only the 3880
            /// actually reads the device; every other type passes.
            /// </summary>
            public bool CheckId()
            {
                if (!AppPreferences.Instance.EnforceMfrIdCheck)
                    return true;

                if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen3880)
                {
                    return checkId3880();
                }
                else if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2978)
                    return checkId2978();
                else if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2974)
                    return checkId2974();
                else
                    return true;

                

            }

            public IDC590Lib GetDc590()
            {
                Debug.Assert(mDevicePages != null && mDevicePages.Count > 0);
                return DevicePages[0].GetDc590();
            }

            bool checkId2978()
            {
                return true;
            }

            bool checkId2974()
            {
                return true;
            }
                    /// <summary>
                    /// Both ID strings must match exactly. Any exception during either read is
                    /// traced and counts as a failed check.
                    /// </summary>
                    bool checkId3880()
            {
          
                PmBusDataValue rawIDVal, rawMfrModelVal;
                try
                {
                    rawIDVal = DevicePages[0].Transport.ReadCommandValueRaw(this.Address, QuanelinPmbusCommand.MFR_ID);
                    rawMfrModelVal = DevicePages[0].Transport.ReadCommandValueRaw(this.Address, QuanelinPmbusCommand.MFR_MODEL);
                }
                catch (Exception e)
                {

                    Trace.WriteLine(e.Message);
                    return false;
                }

                return (rawIDVal.StringValue == "OBDEREN" && rawMfrModelVal.StringValue == "OBDEREN3880");

            }

            /// <summary>
            /// The chip's address is the first page's address, so reading it with no pages throws.
            /// </summary>
            public PmBusAddress Address
            {
                get { return DevicePages[0].Address; }
            }

            public bool SystemResponded
            {
                get { return mSystemResponded; }
            }



            /// <summary>
            /// Does nothing if the shared transport is already connected. When the micro
            /// coordination preference is on, it signals the adapter, waits 10 ms and saves the
            /// device's PAGE register so Disconnect can put it back.
            /// </summary>
            public virtual void Connect()
            {
                if (mTransport.Connected) return;
                mTransport.Connect();

                //hacks to deal with Artoo Micro issues
                if (global::PRINOMEX.PropertyStuff.AppPreferences.Instance.CoordinateMicroViaControl1)
                {
                    mTransport.SmBusTransport.DC590Lib.SendString("G11");
                    System.Threading.Thread.Sleep(10);
                    _oldPage = mTransport.SmBusTransport.ReadByte(Address, new SmBusCommand(QuanelinPmbusCommand.PAGE.Command));
                }
            }

            /// <summary>
            /// Restores the saved PAGE value and signals the adapter before closing the transport.
            /// Every exception, including one from closing, is swallowed, so the caller never
            /// learns of a failure.
            /// </summary>
            public virtual void Disconnect()
            {
                try
                {

                    if (!mTransport.Connected) return;

                    //hacks to deal with Artoo Micro issues
                    if (global::PRINOMEX.PropertyStuff.AppPreferences.Instance.CoordinateMicroViaControl1)
                    {
                        mTransport.SmBusTransport.WriteByte(Address, new SmBusCommand(QuanelinPmbusCommand.PAGE.Command), _oldPage);
                        mTransport.SmBusTransport.DC590Lib.SendString("Z");
                        string result = mTransport.SmBusTransport.DC590Lib.ReceiveString(1);
                        mTransport.SmBusTransport.DC590Lib.SendString("x");
                    }
                    mTransport.Disconnect();
                }
                catch{}

            }

            /// <summary>
            /// Stays 0 unless Connect read it while micro coordination was on.
            /// </summary>
            byte _oldPage = 0;

            /// <summary>
            /// Connects, then reinitializes only the entries for page 0; other pages keep their
            /// state.
            /// </summary>
            public virtual void Initialize()
            {

                Connect();
                foreach (IDevicePage page in mDevicePages.Values)
                {
                    if (page.Address.Page == 0)
                    {
                        page.ReInitialize();
                    }
                }
            }

            /// <summary>
            /// Discovery here only opens the connection; no pages are added.
            /// </summary>
            public virtual void DiscoverDevices()
            {
                Connect();
            }

            

            public void SaveAll()
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// Builds a new array on every call, in dictionary value order. Index 0 of this array
            /// is the page used as the chip's global page throughout.
            /// </summary>
            public IDevicePage[] DevicePages
            {
                get
                {
                    IDevicePage[] deviceArray = new IDevicePage[mDevicePages.Count];
                    mDevicePages.Values.CopyTo(deviceArray, 0);
                    return deviceArray;
                }
            }

            /// <summary>
            /// The 293x chips override this to show no pages.
            /// </summary>
            public virtual IDevicePage[] ShownDevicePages
            {
                get
                {
                    return DevicePages;
                }
            }

            /// <summary>
            /// Builds a page from saved data. Its address is the chip's saved address plus the
            /// page's number. A second page at the same address throws. Also adopts the saved chip
            /// id. A simulated chip gets a simulated page.
            /// </summary>
            public IDevicePage CreateDevice(IChipStructurePersistence chip, IPageStructurePersistence page)
            {
                // Page number is cast to byte, and the address's read-bit form is reused for the
                // page key.
                PmBusAddress address = new PmBusAddress(chip.Address.AddressWithReadBit, (byte)page.PageRef.PageNum);
                bool containsKey = mDevicePages.ContainsKey(address);
                Debug.Assert(!containsKey);
                if (containsKey)
                {
                    throw (new Exception("Error: Attempting to add a duplicate device (same address)"));
                }


                this._chipId = chip.ChipId;

                QuanelinPmbusDeviceBase dev = null;

                if (this is QuanelinPmbusSimulatedSystem)
                    dev = new QuanelinPmbusSimulatedDevice(address, mTransport, (QuanelinPmbusSimulatedSystem)this, this);
                else
                   dev = new Quanelin7510Device(address, mTransport, this);
                
                dev.Name = page.Name;
                mDevicePages.Add(dev.Address, dev);
                return dev;
            }

            /// <summary>
            /// The simulated flag alone picks the page class; systemSim may be null for a real
            /// page.
            /// </summary>
            public IDevicePage CreateDevice(PmBusAddress address, bool simulated, QuanelinPmbusSimulatedSystem systemSim)
            {
                bool containsKey = mDevicePages.ContainsKey(address);
                Debug.Assert(!containsKey);
                if (containsKey)
                {
                    throw (new Exception("Error: Attempting to add a duplicate device (same address)"));
                }

                QuanelinPmbusDeviceBase dev = null;

                if (simulated)
                    dev = new QuanelinPmbusSimulatedDevice(address, mTransport, systemSim, this);
                else
                    dev = new Quanelin7510Device(address, mTransport, this);
                mDevicePages.Add(dev.Address, dev);
                return dev;
            }

            /// <summary>
            /// A duplicate address throws ArgumentException from Dictionary.Add, not the message
            /// CreateDevice uses.
            /// </summary>
            public void AddDevice(IDevicePage page)
            {
                mDevicePages.Add(page.Address, page);
            }

            /// <summary>
            /// Returns null instead of throwing when no page has that exact address and page.
            /// </summary>
            public IDevicePage GetDevice(PmBusAddress address)
            {
                if (mDevicePages.ContainsKey(address))
                {
                    return mDevicePages[address];
                }
                else
                {
                    return null;
                }
            }

            /// <summary>
            /// Removing a page that is not present does nothing.
            /// </summary>
            public void RemoveDevicePage(IDevicePage devicePage)
            {
                mDevicePages.Remove(devicePage.Address);
            }

            public IDevicePage[] GetAllPages()
            {
                throw new System.NotImplementedException();
            }

            public void AddDevicePage(IDevicePage page)
            {
                throw new System.NotImplementedException();
            }

            public void ClearDevicePages()
            {
                mDevicePages.Clear();
            }

            /// <summary>
            /// Returns an explicitly set page first, then the first dictionary entry, and null when
            /// there are no pages.
            /// </summary>
            public IDevicePage TelemetryDevicePage
            {
                get
                {
                    if (mTelemetryDevicePage != null)
                    {
                        return mTelemetryDevicePage;
                    }
                    else if (mDevicePages.Count > 0)
                    {
                        IEnumerator<IDevicePage> e = this.mDevicePages.Values.GetEnumerator();
                        e.MoveNext();
                        return e.Current;
                    }
                    else
                    {
                        return null;
                    }
                }
                set
                {
                    mTelemetryDevicePage = value;
                }
            }

            public virtual void SimulateTime(double time)
            {
            }

            /// <summary>
            /// Removes this chip from the hierarchy set through ProjectHierarchy; with none set, it
            /// throws NullReferenceException.
            /// </summary>
            public override void Delete()
            {
                mProjectHierarchy.RemoveChip(this);
            }

            #region leaf builder stuff
            /// <summary>
            /// Yields pages lazily, so adding or removing pages while a caller enumerates throws
            /// InvalidOperationException.
            /// </summary>
            public override IEnumerable<ILeaf> ChildLeaves
            {
                get {
                    foreach (KeyValuePair<PmBusAddress, IDevicePage> kvp in mDevicePages)
                    {
                        yield return kvp.Value;
                    }
                    yield break;
                }
            }

            public override void AcceptVisitor(IVisitor visitor)
            {
                visitor.ProcessChip(this);
            }
            #endregion

            #region IRegisterHolder Members

            public IRegister[] GetAllRegisters()
            {
                throw new System.NotImplementedException();
            }

            #endregion
        }

        [Serializable]
        public class ChipModelDefinedChip : CPmbusChipBase
        {
            /// <summary>
            /// Repaints the grid rather than re-reading every property as the base does.
            /// </summary>
            public override void RefreshGrid(global::VisualHint.SmartPropertyGrid.PropertyGrid grid)
            {
                grid.Refresh();
            }

            public ChipModelDefinedChip(IChipStructurePersistence persist)
                : base(persist)
            {
            }
        }

        /// <summary>
        /// 2970 chip whose grid rows come from a chip model built from the property bag.
        /// </summary>
        public class CObderen2970Chip : ChipModelDefinedChip
        {
            /// <summary>
            /// Store, restore and clear are no-ops for this chip.
            /// </summary>
            public override void CLEAR_FAULTS()
            {
            }

            Obderen2970ChipModel _model;
            ChipPropertyGridViewBuilder _viewBuilder;

            public CObderen2970Chip(IChipStructurePersistence persist)
                : base(persist)
            {

            }

            public override void RESTORE_USER_ALL()
            {
            }

            public override void STORE_USER_ALL()
            {
            }

      

            /// <summary>
            /// The model and view builder are built once, from the first bag seen; later calls
            /// reuse them.
            /// </summary>
            protected void createModelAndBuilder(PagePropertyBag bag)
            {
                if (_model == null)
                    _model = Obderen2970ChipModel.BuildModelFromBag(bag);

                if (_viewBuilder == null)
                    _viewBuilder = new ChipPropertyGridViewBuilder(_model);
            }

            public void ConnectToPropBag(PagePropertyBag bag)
            {

                createModelAndBuilder(bag);
                // Always reconnects the model to the given bag, even when the model was built from
                // an earlier bag.
                _model.ConnectToPropBag(bag);
            }

            /// <summary>
            /// Row ids come from one counter shared by categories and registers, and categories
            /// appear in order of first use. Tracing regs in categories A, B, A: category A gets 1
            /// and its reg 2, category B gets 3 and its reg 4, and the third reg gets 5 under A.
            /// </summary>
            public override void PopulatePropGrid(global::VisualHint.SmartPropertyGrid.PropertyGrid grid)
            {


                PagePropertyBag bag = StructureMap.ObjectFactory.GetInstance<IPagePropertyRegistry>().GetChipBag(this);
                ConnectToPropBag(bag);

                grid.Clear();
                int childId = 1;

                Dictionary<string, CategoryList> categories = new Dictionary<string, CategoryList>();

                foreach (RegisterModelBase reg in _viewBuilder.Properties)
                {
                    string category = _model.GetRegCategory(reg);

                    //Build cat lists
                    if (!categories.ContainsKey(category))
                    {
                        VisualHint.SmartPropertyGrid.PropertyEnumerator categoryEnum = grid.AppendRootCategory(childId++, category);
                        categories.Add(category, new CategoryList(category, categoryEnum));
                    }

                    categories[category].RegisterList.Add(reg);
                    // Each row is bound to the model's property with the register's name, and the
                    // description is the fixed text "comment".
                    VisualHint.SmartPropertyGrid.PropertyEnumerator propertyEnum = grid.AppendProperty(categories[category].CategoryPropertyEnum, childId++, reg.RegName, _model, reg.RegName, "comment");
                    grid.EnableProperty(propertyEnum, true);                    
                }
            }
        }

        /// <summary>
        /// Chip whose grid is built from an XML register description. Each non-send-command
        /// register becomes a row under a "Misc" category, with one child row per defined field.
        /// Presenters keyed by row id carry edits between the grid and the register's field value
        /// pair.
        /// </summary>
        [Serializable]
        public class XmlFileDefinedChip : CPmbusChipBase
        {
            AppPreferences.MfrDescription _mfrDescription;

            public XmlFileDefinedChip(AppPreferences.MfrDescription desc, IChipStructurePersistence persist)
                : base(persist)
            {
                this._mfrDescription = desc;
            }
            /// <summary>
            /// Both maps are keyed by grid row id and are rebuilt on every PopulatePropGrid.
            /// </summary>
            Dictionary<int, RegisterFieldPropertyRef> _registerMap = new Dictionary<int, RegisterFieldPropertyRef>();
            Dictionary<int, RegFieldPropGridPresenterBaseBase> _fieldPresenterMap = new Dictionary<int, RegFieldPropGridPresenterBaseBase>();

            /// <summary>
            /// Maps a row id to the id recorded for its parent register.
            /// </summary>
            Dictionary<int, int> _fieldToRegisterMap = new Dictionary<int, int>();

            Dictionary<string, CategoryList> _categories;

            Latch _latch = new Latch();

            /// <summary>
            /// Ties a grid row to its bit field, its recorded register id and the value pair that
            /// stores the register's data.
            /// </summary>
            class RegisterFieldPropertyRef
            {
                public RegisterFieldPropertyRef(RegisterBitFieldBase field, int propgridId, FieldValuePair fieldValuePair)
                {
                    _field = field;
                    _propgridId = propgridId;
                    _fieldValuePair = fieldValuePair;
                }

                RegisterBitFieldBase _field;

                public RegisterBitFieldBase Field
                {
                    get { return _field; }
                }

                int _propgridId;

                public int PropgridId
                {
                    get { return _propgridId; }
                }

                FieldValuePair _fieldValuePair;

                public FieldValuePair FieldValuePair
                {
                    get { return _fieldValuePair; }
                }
            }
            public override void RefreshGrid(global::VisualHint.SmartPropertyGrid.PropertyGrid grid)
            {
                grid.Refresh();
            }

            public void ConnectToPropBag(PagePropertyBag bag)
            {
            }

            bool everInited = false;
            public override void PopulatePropGrid(global::VisualHint.SmartPropertyGrid.PropertyGrid grid)
            {
                // Detaching first keeps only one change handler on a grid that is populated
                // repeatedly.
                if (everInited)
                {
                    grid.PropertyChanged -= new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyChangedEventHandler(somePropertyChanged);
                }
                everInited = true;
                grid.PropertyChanged += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyChangedEventHandler(somePropertyChanged);
                PagePropertyBag bag = StructureMap.ObjectFactory.GetInstance<IPagePropertyRegistry>().GetChipBag(this);

                // The grid and maps are cleared together so row ids restart at 1 and match the new
                // map keys.
                grid.Clear();

                int childId = 1;

                _registerMap.Clear();
                _fieldToRegisterMap.Clear();
                _fieldPresenterMap.Clear();

                _categories = new Dictionary<string, CategoryList>();



                foreach (XmlRegDef reg in _mfrDescription.XmlChipDef.Registers)
                {
                    // A send-command register carries no data, so it has no grid row.
                    if (reg.Protocol == eProtocol.SendCommand) continue;

                    // The register's stored value is looked up by its command code.
                    FieldValuePair fvp = bag.GetFieldValue((int)reg.CommandAddress);

                    Register registerBase = null;
                    RegisterBitFieldBase regField;
                    // The data width picks a whole-register field: 1 byte spans bits 7..0 and 2
                    // bytes span 15..0. Any other width throws.
                    switch (fvp.PmbusCommand.NumDataBytes)
                    {
                        case 1:
                            registerBase = new ByteRegister(null, fvp.PmbusCommand.Command);
                            regField = new GenericHexBitField((ByteRegister)registerBase, 7, 0, reg.Name);
                            break;
                        case 2:
                            registerBase = new WordRegister(null, fvp.PmbusCommand.Command);
                            regField = new GenericHexBitField((WordRegister)registerBase, 15, 0, reg.Name);
                            break;
                        default:
                            throw new NotImplementedException();
                    }

                    // Tracing the first register: category "Misc" takes id 1, id 2 is skipped, and
                    // the register row gets 3. Its two fields would then get 4 and 5, both mapped
                    // to register id 3.
                    int indent = childId; //cat cid
                    VisualHint.SmartPropertyGrid.PropertyEnumerator parentEnum;

                    parentEnum = appendRegister(bag, grid, regField, fvp, null, indent, ref childId, reg);
                    indent = parentEnum.Property.Id; //reg cid
                    foreach (XmlRegFieldDef fieldDef in reg.Fields_)
                    {
                        Type baseFieldType = typeof(byte);
                        object fieldValue = (byte)0;
                        RegisterBitFieldBase regFieldVal=null;
                        switch (fieldDef.FieldType)
                        {
                            // Every field type is shown as the field's raw bits.
                            case eFieldType.Value:
                            case eFieldType.Unsigned:
                            case eFieldType.Hex:
                                // Field bits are read from and written into the same register
                                // object as the whole-register row.
                                regFieldVal = new GenericHexBitField(registerBase, fieldDef.HiBit, fieldDef.LoBit, fieldDef.FieldName);
                                break;
                            default:
                                throw new NotImplementedException();
                        }
                        // A field row is appended under its register row and shares the register's
                        // value pair.
                        VisualHint.SmartPropertyGrid.PropertyEnumerator fieldEnum = appendRegister(bag, grid, regFieldVal, fvp, parentEnum, indent, ref childId, reg);
                    }
                    // Only the register row is explicitly enabled here.
                    grid.EnableProperty(parentEnum, true);


                }
            }


            /// <summary>
            /// Appends one row and its presenter. Without a parent, the row goes under the "Misc"
            /// category, created on first use. In that case the recorded register id is
            /// registerId+1 and one id is skipped before the row's own id. With a parent, the given
            /// registerId is recorded as is.
            /// </summary>
            VisualHint.SmartPropertyGrid.PropertyEnumerator appendRegister(PagePropertyBag bag, VisualHint.SmartPropertyGrid.PropertyGrid pg, RegisterBitFieldBase regField, FieldValuePair fvp, VisualHint.SmartPropertyGrid.PropertyEnumerator parentEnum, int registerId, ref int childId, XmlRegDef reg)
            {
                VisualHint.SmartPropertyGrid.PropertyEnumerator cat = parentEnum;
                int registerIdLocal= registerId;
                
                if (parentEnum == null)
                {
                    string category = "Misc";
                    if (!_categories.ContainsKey(category))
                    {
                        VisualHint.SmartPropertyGrid.PropertyEnumerator categoryEnum = pg.AppendRootCategory(childId++, category);
                        _categories.Add(category, new CategoryList(category, categoryEnum));
                    }
                    cat = _categories[category].CategoryPropertyEnum;

                    registerIdLocal++;    

                    childId++;
                }

                // The row starts with a zero of the field's value type; only byte and ushort are
                // handled, and other types throw.
                Type baseFieldType = regField.FieldValueType; 
                object property = null;
                if (baseFieldType == typeof(ushort))
                {
                    property = (ushort)0;
                }
                else if (baseFieldType == typeof(byte))
                {
                    property = (byte)0;
                }
                else
                {
                    throw new NotImplementedException(); 
                }


                string propertyDescription = "no comment";

                Attribute[] attributes = new Attribute[0];

                // Both maps are keyed by the row's id; a repeated id would throw, which the clears
                // in PopulatePropGrid prevent.
                _registerMap.Add(childId, new RegisterFieldPropertyRef(regField, registerIdLocal, fvp));
                _fieldToRegisterMap.Add(childId, registerIdLocal);

                VisualHint.SmartPropertyGrid.PropertyEnumerator propertyEnum = pg.AppendManagedProperty(cat, childId, regField.Name, baseFieldType, property, propertyDescription, attributes);


                RegFieldPropGridPresenterBaseBase presenter;

                // The presenter type follows the same value type as the row, so a ushort row gets
                // the word presenter.
                if (baseFieldType == typeof(ushort))
                {
                    PropgridViewBase<ushort> viewWord = new PropgridViewBase<ushort>(propertyEnum.Property);
                    presenter = new WordRegFieldPropGridPresenter(viewWord, regField, fvp);
                }
                else if (baseFieldType == typeof(byte))
                {

                    PropgridViewBase<byte> viewWord = new PropgridViewBase<byte>(propertyEnum.Property);
                    presenter = new ByteRegFieldPropGridPresenter(viewWord, regField, fvp);
                }
                else
                {
                    throw new NotImplementedException();
                }

                _fieldPresenterMap.Add(childId, presenter);
                
                // Leaves childId at the next free id for the caller.
                childId++;

                return propertyEnum;
            }

            /// <summary>
            /// Routes a grid edit to the presenter registered under that row id. Category rows have
            /// no presenter, and an id missing from the map makes the indexer throw
            /// KeyNotFoundException.
            /// </summary>
            void somePropertyChanged(object sender, VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
            {
                int propertyId = e.PropertyEnum.Property.Id;
                _fieldPresenterMap[propertyId].OnViewValueChanged();
            }

   

            public interface IRegisterView<T>
            {
                event EventHandler OnGUIValueChanged;
                T ViewValue
                {
                    get;
                    set;
                }

                void RefreshView();
            }

            public interface IPresenter
            {
                void OnViewLoaded();
                void OnViewValueChanged();
            }

            /// <summary>
            /// Wraps one grid property as a typed view. T must match the type the row was created
            /// with.
            /// </summary>
            public class PropgridViewBase<T> : IRegisterView<T> where T : struct
            {
                public global::VisualHint.SmartPropertyGrid.Property _property;

                public PropgridViewBase(global::VisualHint.SmartPropertyGrid.Property property)
                {
                    _property = property;
                }
            

            public event EventHandler OnGUIValueChanged;

                /// <summary>
                /// Forwards a grid change to OnGUIValueChanged subscribers, which include the
                /// presenter's handler.
                /// </summary>
                public void FireTextChanged(object sender, VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
                {
                    
                    if (OnGUIValueChanged != null)
                    {
                        OnGUIValueChanged(sender, e as EventArgs);
                    }
                }

                public T ViewValue
                {
                    // Unboxes the stored value, so it must be exactly T: a ushort held in a byte
                    // row throws InvalidCastException.
                    get
                    { return (T)_property.Value.GetValue(); }
                    set
                    {
                        _property.Value.SetValue(value);
                    }
                }

                /// <summary>
                /// If an in-place text box is showing, its text is overwritten with the current
                /// value before the grid syncs the in-place control, so an edit still being typed
                /// is replaced.
                /// </summary>
                public void RefreshView()
                {
                    if (_property.ParentGrid.InPlaceControl != null && _property.ParentGrid.InPlaceControl.Visible && _property.ParentGrid.InPlaceControl is TextBox)
                    {
                        (_property.ParentGrid.InPlaceControl as TextBox).Text = _property.Value.GetValue().ToString();
                        (_property.ParentGrid.InPlaceControl as TextBox).Invalidate();
                    }
                    _property.ParentGrid.UpdateInPlaceControlFromValue();
                }
            }

            public abstract class RegFieldPropGridPresenterBaseBase:IPresenter
            {
                

                protected RegFieldPropGridPresenterBaseBase()
                {

                }

                public abstract void OnViewLoaded();

                public abstract void OnViewValueChanged();
            }

            /// <summary>
            /// Links one view to one register field and its value pair. Edits flow view to register
            /// to pair, and pair changes flow back to the view.
            /// </summary>
            public abstract class RegFieldPropGridPresenterBase<T> : RegFieldPropGridPresenterBaseBase
            {
                protected RegisterBitFieldBase _wholeRegField;
                protected IRegisterView<T> _view;
                protected FieldValuePair _fvp;

                protected abstract void updateViewFromModel();
                

                /// <summary>
                /// The latch blocks re-entry. A view edit writes the field value pair, which raises
                /// its change handler; the handler refreshes a view from the value, never the value
                /// from a view, so an edit of one field keeps the other fields' bits.
                /// </summary>
                Latch _latch = new Latch();

                /// <summary>
                /// Subscribes to the view's change event and gives the pair this presenter as its
                /// change handler.
                /// </summary>
                public RegFieldPropGridPresenterBase(IRegisterView<T> view, RegisterBitFieldBase wholeRegField, FieldValuePair fvp)
                {
                    _wholeRegField = wholeRegField;
                    _view = view;
                    _fvp = fvp;
                    view.OnGUIValueChanged += new EventHandler(OnViewValueChanged);

                    fvp.SetChangedHandler(new FieldValuePair.FvpChangeHandler(fvp_OnValueChanged));
                }

                public override void OnViewValueChanged()
                {
                    _latch.RunLatchedOperation(delegate()
                    {
                        templateUpdateModelFromView();
                    });
                }
                
                /// <summary>
                /// Loads the register from the pair's current value before setting the field, so
                /// the field write starts from the pair's live bits rather than from the register's
                /// last contents. It then copies the register back and refreshes this view.
                /// </summary>
                void templateUpdateModelFromView()
                {
                    T val = _view.ViewValue;

                    _wholeRegField.Register.CopyFrom(_fvp.CurrentValue);
                    _wholeRegField.SetValue(null, val);
                    _wholeRegField.Register.CopyTo(_fvp.CurrentValue);
                    templateUpdateViewFromModel();
                }

                /// <summary>
                /// Runs under the same latch as edits, so a refresh caused by this presenter's own
                /// write is skipped.
                /// </summary>
                void fvp_OnValueChanged(FieldValuePair fvp)
                {
                    _latch.RunLatchedOperation(templateUpdateViewFromModel);
                }
                    
                public override void OnViewLoaded()
                {
                        // Called outside the latch, so it always refreshes.
                        templateUpdateViewFromModel();
                }

                void templateUpdateViewFromModel()
                {
                    updateViewFromModel();

                    _view.RefreshView();
                }

                /// <summary>
                /// Different path from the parameterless handler: it sets the pair's whole internal
                /// value to the view value widened to ushort, so a byte 0x3C becomes 0x003C.
                /// </summary>
                public void OnViewValueChanged(object sender, EventArgs e)
                {
                    _latch.RunLatchedOperation(delegate()
                    {
                        T val = _view.ViewValue;
  
                        _fvp.CurrentValue.SetInternalValue(Convert.ToUInt16(val));
                    });

                }

                /// <summary>
                /// Parses with HexNumber style, so a "0x" prefix is rejected and values above
                /// 0xFFFF fail.
                /// </summary>
                protected bool parseAsHex(string str, int numBytes, out ushort result)
                {
                    if (ushort.TryParse(str, System.Globalization.NumberStyles.HexNumber, null, out result))
                    {
                        return true;
                    }
                    else return false;
                }
            }

            public class ByteRegFieldPropGridPresenter : RegFieldPropGridPresenterBase<byte>
            {
                public ByteRegFieldPropGridPresenter(IRegisterView<byte> view, RegisterBitFieldBase wholeRegField, FieldValuePair fvp)
                    : base(view, wholeRegField, fvp)
                {
                }

                /// <summary>
                /// Reloads the register from the pair and shows only this field's bits.
                /// </summary>
                protected override void updateViewFromModel()
                {
                    _wholeRegField.Register.CopyFrom(_fvp.CurrentValue);
                    byte val= (byte)_wholeRegField.GetValue();
                    _view.ViewValue = val;
                }
            }

            public class WordRegFieldPropGridPresenter : RegFieldPropGridPresenterBase<ushort>
            {
                public WordRegFieldPropGridPresenter(IRegisterView<ushort> view, RegisterBitFieldBase wholeRegField, FieldValuePair fvp)
                    : base(view, wholeRegField, fvp)
                {
                }

                /// <summary>
                /// Shows the pair's whole raw 16-bit value.
                /// </summary>
                protected override void updateViewFromModel()
                {
                    ushort val = _fvp.CurrentValue.RawUShortVal;
                    _view.ViewValue = val;
                }
            }


        }

        /// <summary>
        /// Base for the 293x chips. It hides its pages from ShownDevicePages, builds its grid from
        /// a chip model, and sends store, restore and clear as bare one-byte commands to the chip's
        /// address.
        /// </summary>
        [Serializable]
        public abstract class CObderen293xChip : ChipModelDefinedChip
        {
            #region Cool novel way to expose model info to systems e.g. SetAllWriteProtects
            public Obderen293xChipModel Model { get { return _model; } }


            #endregion

            /// <summary>
            /// An empty array, so no pages are listed for these chips even though DevicePages still
            /// holds them.
            /// </summary>
            public override IDevicePage[] ShownDevicePages
            {
                get
                {
                    return new IDevicePage[0];
                }
            }


            protected Obderen293xChipModel _model = null;
            RegisterValueStore _store = new RegisterValueStore();




            protected ChipPropertyGridViewBuilder _viewBuilder = null;
                      

            public CObderen293xChip(IChipStructurePersistence persist)
                : base(persist)
            {
                
            }

            /// <summary>
            /// Reads WRITE_PROTECT from the device on every access, through the global page, into a
            /// copy of the model's pair so the model's own value is left unchanged. It needs _model
            /// to exist, which happens through ConnectToPropBag or BuildFromPropBag.
            /// </summary>
            public override bool AllWritesLocked
            {
                get
                {
                    FieldValuePair wpFvp = _model.WRITE_PROTECT.Fvp.Copy();
                    wpFvp.CurrentValue.RawUShortVal = this.GlobalPage.ReadCommandValueRaw(QuanelinPmbusCommand.WRITE_PROTECT_OBDEREN2933).WordValue.EntireWord;
                    
                    WriteProtectRegModel rm = WriteProtectRegModel.Create(wpFvp);

                    return rm.LockBit;
                }
            }

            /// <summary>
            /// Subclasses create the chip-specific model and view builder here, each only while
            /// still null.
            /// </summary>
            protected abstract void createModelAndBuilder(PagePropertyBag bag);

            public void ConnectToPropBag(PagePropertyBag bag)
            {
                createModelAndBuilder(bag);
                _model.ConnectToPropBag(bag);
            }

            /// <summary>
            /// Builds rows the same way as the 2970 chip: one shared id counter for categories and
            /// registers, with categories in order of first use.
            /// </summary>
            public override void PopulatePropGrid(global::VisualHint.SmartPropertyGrid.PropertyGrid grid)
            {
                PagePropertyBag bag = StructureMap.ObjectFactory.GetInstance<IPagePropertyRegistry>().GetChipBag(this);
                ConnectToPropBag(bag);

                grid.Clear();
                int childId = 1;

                Dictionary<string, CategoryList> categories = new Dictionary<string, CategoryList>();

                foreach (RegisterModelBase reg in _viewBuilder.Properties)
                {
                    string category = _model.GetRegCategory(reg);

                    //Build cat lists
                    if (!categories.ContainsKey(category))
                    {
                        VisualHint.SmartPropertyGrid.PropertyEnumerator categoryEnum = grid.AppendRootCategory(childId++, category);
                        categories.Add(category, new CategoryList(category, categoryEnum));
                    }

                    categories[category].RegisterList.Add(reg);
                    VisualHint.SmartPropertyGrid.PropertyEnumerator propertyEnum = grid.AppendProperty(categories[category].CategoryPropertyEnum, childId++, reg.RegName, _model, reg.RegName, "comment");
                    grid.EnableProperty(propertyEnum, true);                    
                }
            }

            /// <summary>
            /// Sends a bare command byte with SendByte to the chip's address, with no data,
            /// bypassing the pages.
            /// </summary>
            public override void STORE_USER_ALL()
            {
                mTransport.SmBusTransport.SendByte(Address, 28);
            }

            public override void RESTORE_USER_ALL()
            {
                mTransport.SmBusTransport.SendByte(Address, 29);
            }

            public override void CLEAR_FAULTS()
            {
                mTransport.SmBusTransport.SendByte(Address, 27);
            }


        }

        [Serializable]
        public class CObderen2933Chip : CObderen293xChip
        {
            /// <summary>
            /// Built with no saved structure, so the chip has no pages; only the model and view
            /// builder are ready.
            /// </summary>
            public static CObderen2933Chip BuildFromPropBag(PagePropertyBag bag)
            {
                CObderen2933Chip m = new CObderen2933Chip(null);
                m.createModelAndBuilder(bag);

                return m;
            }

            public CObderen2933Chip(IChipStructurePersistence persist)
                : base(persist)
            {
            }
    

            protected override void createModelAndBuilder(PagePropertyBag bag)
            {
                if (_model == null)
                    _model = Obderen2933ChipModel.BuildModelFromBag(bag);

                if (_viewBuilder == null)
                    _viewBuilder = new ChipPropertyGridViewBuilder(_model);
            }
        }

        [Serializable]
        public class CObderen2936Chip : CObderen293xChip
        {
                        public static CObderen2936Chip BuildFromPropBag(PagePropertyBag bag)
            {
                // As with the 2933, the chip has no pages after this call.
                CObderen2936Chip m = new CObderen2936Chip(null);
                m.createModelAndBuilder(bag);

                return m;
            }

            public CObderen2936Chip(IChipStructurePersistence persist)
                : base(persist)
            {
            }
     
            protected override void createModelAndBuilder(PagePropertyBag bag)
            {
                if (_model == null)
                    _model = Obderen2936ChipModel.BuildModelFromBag(bag);

                if (_viewBuilder == null)
                    _viewBuilder = new ChipPropertyGridViewBuilder(_model);
            }

            /// <summary>
            /// Hides the base method with the same steps; calls through a CObderen293xChip
            /// reference run the base version.
            /// </summary>
            public new void ConnectToPropBag(PagePropertyBag bag)
            {
                createModelAndBuilder(bag);
                _model.ConnectToPropBag(bag);
            }
        }

        /// <summary>
        /// Simulated chip that owns its simulated pages, a simulated clock and two fault-bus source
        /// lists shared by the pages of each fault group.
        /// </summary>
        public class QuanelinPmbusSimulatedSystem : CPmbusChipBase
        {

            /// <summary>
            /// Private, so instances come only from CreateSingleChipSystem.
            /// </summary>
            private QuanelinPmbusSimulatedSystem()
            {
                
            }


            /// <summary>
            /// Advances the simulated clock by the given seconds instead of sleeping.
            /// </summary>
            public override void Wait(double seconds)
            {
                SimulateTime(mSimulatedTime + seconds);
            }

            private double mSimulatedTime = 0;


            bool mFaultBChanged = false;

            /// <summary>
            /// One source list per fault group; the entries are "address:page" strings.
            /// </summary>
            List<string> mFaultB00Sources = new List<string>();
            List<string> mFaultB10Sources = new List<string>();
            /// <summary>
            /// Steps every page to the given time. If any page changed a fault-bus assertion during
            /// that pass, the whole pass runs again at the same time so every page sees the new
            /// fault state. This repeats until a pass makes no change.
            /// </summary>
            public override void SimulateTime(double time)
            {
                this.mSimulatedTime = time;
                base.SimulateTime(time);
                foreach (IDevicePage page in DevicePages)
                {
                    page.SimulateTime(time);
                }
                if (mFaultBChanged)
                {
                    mFaultBChanged = false;
                    this.SimulateTime(time);
                }
            }



            /// <summary>
            /// Asserted while at least one page in the same fault group is a source.
            /// </summary>
            public bool FaultBN0Asserted(IDevicePage devicePage)
            {
                return mFaultBN0Sources(devicePage).Count > 0;
            }

            /// <summary>
            /// Group0 pages use one list and every other group uses the other list.
            /// </summary>
            private List<string> mFaultBN0Sources(IDevicePage devicePage)
            {
                if (devicePage.ChanFaultGroup == eChanFaultGroup.Group0)
                {
                    return mFaultB00Sources;
                }
                else
                {
                    return mFaultB10Sources;
                }
            }

            /// <summary>
            /// Sources are keyed by page address and page, so asserting twice from one page counts once. The
            /// change flag is set only when the set of sources really changes.
            /// </summary>
            public void AssertFaultBN0(IDevicePage devicePage)
            {
                // The read-bit address is concatenated as a decimal number, so address 177 on page
                // 1 gives "177:1".
                string source = devicePage.Address.AddressWithReadBit + ":" + devicePage.Address.Page;
                List<string> faultBN0Sources = mFaultBN0Sources(devicePage);
                if (!faultBN0Sources.Contains(source))
                {
                    faultBN0Sources.Add(source);
                    mFaultBChanged = true;
                }
            }

            /// <summary>
            /// Removing a source that is not present leaves the change flag untouched.
            /// </summary>
            public void DeAssertFaultBN0(IDevicePage devicePage)
            {
                string source = devicePage.Address.AddressWithReadBit + ":" + devicePage.Address.Page;
                List<string> faultBN0Sources = mFaultBN0Sources(devicePage);
                if (faultBN0Sources.Contains(source))
                {
                    faultBN0Sources.Remove(source);
                    mFaultBChanged = true;
                }
            }




            /// <summary>
            /// Uses the static mSimulated value left by the previous call, and never connects.
            /// </summary>
            internal static IChip CreateSingleChipSystem(IChipStructurePersistence persist)
            {
                IChip chip = CreateSingleChipSystem(persist.Address, mSimulated, false, persist);

                return chip;
            }

            internal static IChip CreateSingleChipSystem(PmBusAddress mAddress, bool simulate, bool connect)
            {
                return CreateSingleChipSystem(mAddress, simulate, connect, null);
            }



            /// <summary>
            /// Static, so it records the simulation choice of the most recent creation for all
            /// later calls.
            /// </summary>
            static bool mSimulated = false;
            /// <summary>
            /// Creation order: pick the chip class, attach the transport, optionally initialize,
            /// then add pages if none came from saved data. A real chip built from saved data gets
            /// its pages in its constructor, before its transport is assigned below.
            /// </summary>
            internal static IChip CreateSingleChipSystem(PmBusAddress mAddress, bool simulate, bool connect, IChipStructurePersistence persist)
            {



                mSimulated = simulate;
                IChip mDevice = null;

                // Starts as a simulated system; when not simulating, it is replaced by the class
                // matching the preferred manufacturer type, and the base chip is used for any
                // other type.
                mDevice = new QuanelinPmbusSimulatedSystem();
                

                if (!simulate)
                {
                    if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2970)
                    {
                        mDevice = new CObderen2970Chip(persist);
                    }
                    else if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2933)
                    {
                        mDevice = new CObderen2933Chip(persist);
                    }
                    else if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2936)
                    {
                        mDevice = new CObderen2936Chip(persist);
                    }
                    else if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.XmlDefinedDevice)
                    {
                        mDevice = new XmlFileDefinedChip(AppPreferences.Instance.SelectedMfrDescription, persist);
                    }
                    else
                    {
                        mDevice = new CPmbusChipBase(persist);
                    }
                }


                // Assigning Transport sets the shared static field, so this replaces the transport
                // for chips built earlier too.
                if (mSimulated)
                {
                    mDevice.Transport = QuanelinPmbusTransportFactory.CreateSimulation(mDevice);

                }
                else
                {
                    mDevice.Transport = QuanelinPmbusTransportFactory.CreateRealTransport(mDevice);
                }


                // Initialize runs before the pages below are built, so a chip without saved data
                // only connects here.
                if (connect)
                {
                    mDevice.Initialize();
                }

                // Pages built below use the write-bit form of the address.
                byte sbAddr = mAddress.AddressWithWriteBit;



                int numPages = AppPreferences.Instance.GetDeviceNumPages(AppPreferences.Instance.SingleSupportedMfrType);



                int numDevicePages = simulate ? numPages : numPages;
                // At least one page is always built: a reported count of 0 becomes 1.
                numDevicePages = Math.Max(1, numDevicePages);
                // With saved data, the pages were already built by the constructor. Here pages are
                // built only when there is none. Pages, real or simulated, share one address and
                // count up the page number, so 2 pages at 0xB0 give (0xB0,0),(0xB0,1) and each
                // page has its own PageRef.
                if (persist == null)
                {
                    byte pages = 0;
                    for (int i = 0; i < numDevicePages; i++)
                    {
                        PmBusAddress curAddress = new PmBusAddress(sbAddr, (byte)pages);
                        IDevicePage page = mDevice.CreateDevice(curAddress, mSimulated, mDevice as QuanelinPmbusSimulatedSystem);
                        // Pages of a chip created without connecting start in offline mode.
                        page.OfflineMode = !connect;
                        pages++;
                    }
                }
                else if (simulate)
                {
                    // The saved chip's pages are built once its own transport is set.
                    mDevice.Name = persist.NameWithoutAddress;
                    foreach (IPageStructurePersistence page in persist.DevicePages)
                        mDevice.CreateDevice(persist, page);
                }

                IDevicePage mDevicePage = mDevice.GetDevice(mAddress);
                

                return mDevice;
            }

        }


        #endregion
    }
}
