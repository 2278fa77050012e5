/*
 * Represents one PMBus page of a chip and turns property reads and writes into transport calls
 * against its PmBusAddress. It caches the status registers, the VOUT_MODE exponent and the last
 * output voltage. Paged commands set PAGE first, and that also rewrites Address.Page, so the
 * selected page is shared state that later calls rely on; SuspendPageWrites turns this off. Float
 * limits and timings are queued by mWriteFloatValue and reach the device only when FlushWrites
 * runs, while most other setters write at once. ReadStateFromDevice must run before the cached
 * status, ChannelFaults, IsOutputEnabled or PowerGoodIsOn mean anything, and several low-level
 * helpers temporarily retarget the address or toggle bits in a cached test word.
 */
#define DEBUG
#define TRACE

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.Threading;
using OBDEREN.PRINOMEX.Domain.Protocols.SmBus;
using OBDEREN.PRINOMEX.PropertyStuff;
using static OBDEREN.PRINOMEX.PropertyStuff.PagePropertyBag;
using PRINOMEX.PropertyStuff;
using Linear.Common;
using Linear.Common.PmbusNumLib;
using Linear.Common.Utilities;
using StructureMap;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public abstract class QuanelinPmbusDeviceBase : TaggedLeaf,IDevicePage, IPmbusChannelStaticData, IPmbusDeviceStaticData, IPmbusDeviceTelemetry, IPmbusDeviceCommands, IPmbusStatus, IPmbusFaults, IPmbusDevicePage, IPmbusDeviceInventory, IPmbusMfrObderen2978, ILeaf, IRegisterHolder, IPageStructurePersistence
    {
        /// <summary>
        /// Bit ORed into the cached test word by mEnableAddr8. With mLastTest0Val at 0x0080,
        /// enabling gives 0x0084 and disabling returns 0x0080.
        /// </summary>
        private const ushort mAddr8Bit = 0x0004;
        /// <summary>
        /// Bit ORed into the cached test word by mEnablePCore. The fallback start value 0x0080
        /// already contains it, so enabling from there keeps 0x0080 and disabling gives 0x0000.
        /// </summary>
        private const ushort mEnablePCoreBit = 0x0080;
        private const bool useDutZilla = false;
        /// <summary>
        /// Copied into the dac_gain bit of MFR_CONFIG for every page by ReInitialize.
        /// </summary>
        public const bool useDacGain2_5 = false;
        /// <summary>
        /// Copied into the supervisor_resolution bit of MFR_CONFIG for every page by ReInitialize.
        /// </summary>
        private const bool _supervisorIsLoRes = false;
        private Guid _chipGuid;
        /// <summary>
        /// Exponent used to encode and decode LinearFloat16 values such as VOUT_COMMAND and
        /// READ_VOUT. It starts at the application default and is replaced by the device's
        /// VOUT_MODE value on the first lazy read, or by SetVOutModeAndExponent.
        /// </summary>
        protected int mLinearExponent = AppPreferences.Instance.DefaultVOutModeExponent;
        private IPmbusTransport mTransport;
        private PmBusAddress mAddress;
        private PageRef _pageRef;
        /// <summary>
        /// Per-page working configuration, replaced in the constructor. Dirty, AnyFaults, AnyWarns,
        /// StatusKnown, InvalidateStatus and both Verify methods delegate to it.
        /// </summary>
        private readonly DevicePageWorkingConfig _workingConfig=null;
        private IChip _chip;
        private IProjectHierarchy mProjectHierarchy;
		/// <summary>
		/// Status word cached by ReadStateFromDevice. Its bits decide which detail registers are
		/// read, and later which ones ChannelFaults, IsOutputEnabled and PowerGoodIsOn consult.
		/// </summary>
		protected StatusWord mStatusWord;
        private StatusVOut mStatusVOut;

        /// <summary>
        /// Raised by ReadStatusByte after every status byte read, including the reads made while
        /// waiting for EEPROM idle.
        /// </summary>
        public event StatusByteEventHandler StatusByteChanged;
        private IPagePropertyRegistry _pagePropRegistry = null;
        /// <summary>
        /// When true, ReadStateFromDevice reads every status detail register and ChannelFaults uses
        /// all of them, whatever the status word bits say.
        /// </summary>
        private bool mAlwaysReadFullState = false;
        /// <summary>
        /// Starts true. While it is set, Linear16Exponent returns the cached exponent without
        /// touching the bus. The other lazy exponent reads ignore this flag.
        /// </summary>
        private bool mOffLineMode = true;
        /// <summary>
        /// Set once the VOUT_MODE exponent has been fetched, so the lazy readers fetch it only
        /// once. SetVOutModeAndExponent leaves it unchanged.
        /// </summary>
        private bool mHaveReadExponent = false;
        /// <summary>
        /// Running copy of the test register written whole by mEnableAddr8 and mEnablePCore. The
        /// value 0xFFFF marks it as unset, and the first call replaces it with 0x0080 before
        /// changing a bit.
        /// </summary>
        private ushort mLastTest0Val = (ushort)0xFFFF;
        /// <summary>
        /// Running copy of the FPGA control word. SetFPGADebugBits edits it and rewrites it whole,
        /// so bits set by earlier calls persist.
        /// </summary>
        private ushort presentFpgaDebugVal = 0xC0FF;
        /// <summary>
        /// Copied into the LongerPmbusTimeout bit of MFR_CONFIG_ALL by ReInitialize. It is static,
        /// so every page object shares it.
        /// </summary>
        private static bool mUseLongPmbusTimeout = true;

        /// <summary>
        /// Seven-bit address that SetFPGADebugBits and mEnableTestMode put into this page's address
        /// for the length of their raw writes.
        /// </summary>
        public static readonly byte DebugFPGA7BitAddress = 0x50;
        /// <summary>
        /// While true, the PAGE setter does nothing: neither Address.Page nor the device's PAGE
        /// register changes. WriteFVP sets it around writes to a multiphase rail address.
        /// </summary>
        private bool _suspendPageWrites=false;
        private readonly static float[] _dutZilla_BoardVoltages = new float[] {
                3.3f, 5, 3.3f, 5, 3.3f, 5, 3.3f, 5 };
        private readonly static float[] _nomDemoBoardVoltages = new[] {3.3f, 2.5f, 2.0f, 1.8f, 1.5f, 1.2f, 1.0f, .8f};
        /// <summary>
        /// Nominal per-channel voltages, indexed by page in ReInitialize. The array has eight
        /// entries, so pages 0 to 7 are valid there and a higher page throws
        /// IndexOutOfRangeException.
        /// </summary>
        private readonly static float[] _nomChanVoltages = _nomDemoBoardVoltages;
        private static ushort lastdebugValue = 0;

        /// <summary>
        /// Pairs a command with a float that has not been encoded yet. mFlushWrites encodes it
        /// later, so a LinearFloat16 entry uses the exponent current at flush time, not at queue
        /// time.
        /// </summary>
        protected class WriteValueCommand
        {
            private QuanelinPmbusCommand mCommand;
            private float mValue;
            public WriteValueCommand(QuanelinPmbusCommand command, float value)
            {
                mCommand = command;
                mValue = value;
            }
            public QuanelinPmbusCommand Command
            {
                get
                {
                    return mCommand;
                }
            }
            public float Value
            {
                get
                {
                    return mValue;
                }
            }
        }

        /// <summary>
        /// Bit flags tested and edited by mIsFlagSet, mSetFlag and mClearFlag. Each value is a
        /// single bit, so several can share one byte; VOUT_OV with TON_MAX gives 5.
        /// </summary>
        [Flags]
        public enum eFaultBZEnChanFlags : int
        {
            MFR_FAULT_BZ_EN_VOUT_OV = 1,
            MFR_FAULT_BZ_EN_VOUT_UV = 2,
            MFR_FAULT_BZ_EN_TON_MAX = 4,
        }

        /// <summary>
        /// Queue of float writes filled by mWriteFloatValue and drained in insertion order by
        /// mFlushWrites. The limit, timing and power-good setters only add to it.
        /// </summary>
        private List<WriteValueCommand> mCommandsToWrite = new List<WriteValueCommand>();

        /// <summary>
        /// True only for the length of FlushIfNotEmpty. It makes mFlushWrites skip sending when the
        /// queue holds nothing but a single PAGE entry.
        /// </summary>
        protected bool mFlushOnlyIfNotEmpty = false;


        /// <summary>
        /// Registers this page with the physical page registry under a PageRef built from the chip
        /// id and the address page. It then creates the working configuration and one
        /// fault-response object per fault type, and both MFR config objects. Each of these is
        /// handed this page, and the transport is stored for all later calls.
        /// </summary>
        public QuanelinPmbusDeviceBase(PmBusAddress address, IPmbusTransport transportLayer, IChip chip)
        {
            _chipGuid = chip.ChipId;
            _chip = chip;
            mAddress = address;
            _pageRef=new PageRef(_chipGuid,address.Page);
            ObjectFactory.GetInstance<IPhysicalPageRegirsty>().RegisterPage(_pageRef,this);

            _workingConfig=new DevicePageWorkingConfig(_pageRef);
            mTransport = transportLayer;
            mVOutOVFaultResponseBase = new QuanelinFaultResponseBase(QuanelinPmbusCommand.VOUT_OV_FAULT_RESPONSE, this, 0);
            mVOutUVFaultResponseBase = new QuanelinFaultResponseBase(QuanelinPmbusCommand.VOUT_UV_FAULT_RESPONSE, this, 0);
            mVInOVFaultResponseBase=new QuanelinFaultResponseBase(QuanelinPmbusCommand.VIN_OV_FAULT_RESPONSE, this, 0);
            mVInUVFaultResponseBase=new QuanelinFaultResponseBase(QuanelinPmbusCommand.VIN_UV_FAULT_RESPONSE, this, 0);
            mOTFaultResponseBase = new QuanelinFaultResponseBase(QuanelinPmbusCommand.OT_FAULT_RESPONSE, this, 0);
            mUTFaultResponseBase = new QuanelinFaultResponseBase(QuanelinPmbusCommand.UT_FAULT_RESPONSE, this, 0);
            mTonMaxFaultResponse = new QuanelinFaultResponseBase(QuanelinPmbusCommand.TON_MAX_FAULT_RESPONSE, this, 0);
            mObderen2978MfrConfigDataValue = new QuanelinObderen2978MfrConfigDataValue(this, PmBusDataValue.CreateWord(0));
            mObderen2978MfrConfigAllDataValue = new QuanelinObderen2978MfrConfigAllDataValue(this);
            mMfrConfigAllObderen3880DataValue = new QuanelinMfrConfigAllObderen3880DataValue(this);
        }
     
        ~QuanelinPmbusDeviceBase()
        {
        }



        public virtual void SimulateTime(double time)
        {
            
        }

        /// <summary>
        /// Refreshes the cached state in a fixed order: the VOUT_MODE exponent first, so later
        /// LinearFloat16 decodes use it, then STATUS_WORD, then only the detail registers whose
        /// summary bit is set. For example, a status word with only the VOut and Cml bits reads
        /// STATUS_VOUT and STATUS_CML and leaves the other cached detail objects as they were.
        /// These reads call the transport directly without writing PAGE, so they hit the page
        /// currently selected on the device.
        /// </summary>
        public virtual void ReadStateFromDevice()
        {
            mLinearExponent = mReadLinearExponent();
            if (mLinearExponent == 0)
            {
                Debug.WriteLine("break");
            }
            ushort tempStatusWord = mTransport.ReadCommandValue(mAddress,QuanelinPmbusCommand.STATUS_WORD).WordValue.EntireWord;
            mStatusWord = StatusWord.Create(tempStatusWord);

            // When the status word reports no faults, no detail register is read, so the cached
            // detail objects can still hold values from an earlier poll.
            if (this.mAlwaysReadFullState || mStatusWord.AnyFaults)
			{
                Trace.WriteLine(string.Format("{0}, {1}", Address.Page, mStatusWord));
				if (this.mAlwaysReadFullState || this.mStatusWord.VOut)
				{
					this.ReadStatusVOut();
				}
				if (this.mAlwaysReadFullState || this.mStatusWord.Temperature)
				{
					this.ReadStatusTemp();
				}
				if (this.mAlwaysReadFullState || this.mStatusWord.Cml)
				{
					this.ReadStatusCml();
				}
				if (this.mAlwaysReadFullState || this.mStatusWord.Input)
				{
					this.ReadStatusInput();
				}
				if (this.mAlwaysReadFullState || this.mStatusWord.IOutPOut)
				{
					this.ReadStatusIOut();
				}
				if (this.mAlwaysReadFullState || this.mStatusWord.Mfr)
				{
				    // The manufacturer register depends on the part type. The 3880 type uses its
				    // own reader, which yields an all-zero status unless the revision is 2.0; any
				    // other type reads the 2978 register.
				    if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen3880)
				    {
				        ReadStatusMfrObderen3880_Rev20();
				    }
				    else
				    {
				        this.ReadStatusMfr();
				    }
				}
			}
			this.mReadStatus();



            
        }
        private QuanelinObderen2978MfrConfigAllDataValue mObderen2978MfrConfigAllDataValue;
        private QuanelinMfrConfigAllObderen3880DataValue mMfrConfigAllObderen3880DataValue;
        private QuanelinObderen2978MfrConfigDataValue mObderen2978MfrConfigDataValue;
        private double mLastVOut=0;
		protected eChanFaultGroup mChanFaultGroup;
        private QuanelinFaultResponseBase mVOutOVFaultResponseBase;
        private QuanelinFaultResponseBase mVOutUVFaultResponseBase;
        
        
        private StatusCml mStatusCml;
        private StatusInput mStatusInput;
        private StatusIOut mStatusIOutPOut;
        private StatusMfrSpecificObderen2978 mStatuMfr;
	    private StatusMfrSpecificObderen3880_Rev2_0 mStatusMfrSpecificObderen3880_20;
	    private StatusTemperature mStatusTemp;
        private QuanelinFaultResponseBase mVInOVFaultResponseBase;
        private QuanelinFaultResponseBase mVInUVFaultResponseBase;
        private QuanelinFaultResponseBase mOTFaultResponseBase;
        private QuanelinFaultResponseBase mUTFaultResponseBase;
        private QuanelinFaultResponseBase mTonMaxFaultResponse;

        public override IProjectHierarchy ProjectHierarchy
        {
            get
            {
                return mProjectHierarchy;
            }
            set
            {
                 mProjectHierarchy = value;
            }
        }

        public IPmbusDevicePage WorkingConfig
        {
            get { return _workingConfig; }
        }

        public bool Dirty
        {
            get { return _workingConfig.Dirty; }
            
        }

        public void WriteAll()
        {
            
        }
        public IPageRef PageRef
        {
            get { return _pageRef; }
        }

        public FieldValuePair.IWorkingModes WorkingModes
        {
            get { return pagePropRegistry.GetPageBag(PageRef); }
        }

        /// <summary>
        /// Resolved from the StructureMap container on every access, so each page-bag delegation
        /// below uses whatever registry is registered at that moment.
        /// </summary>
        private IPagePropertyRegistry pagePropRegistry
        {
            get { return ObjectFactory.GetInstance<IPagePropertyRegistry>(); }
        }
        public bool AnyFaults
        {
            get { return _workingConfig.AnyFaults;  }
        }

        public IChip Chip
        {
            get { return _chip; }
        }

        public IPmbusTransport Transport
        {
            get { return mTransport; }
            set { mTransport=value;  }
        }

        public bool AnyWarns
        {
            get { return _workingConfig.AnyWarns; }
        }

        /// <summary>
        /// Telemetry, paged reads and writes, warning checks and address updates are all delegated
        /// to the property bag registered for this PageRef. This object adds no page selection or
        /// ordering of its own.
        /// </summary>
        public void ReadPagedTelemtryLoopDataFromDevice()
        {
            pagePropRegistry.GetPageBag(PageRef).ReadPagedTelemetryLoopDataFromDevice();
        }

        public void ReadGlobalTelemtryLoopDataFromDevice()
        {
            pagePropRegistry.GetPageBag(PageRef).ReadgGlobalTelemetryLoopDataFromDevice();
        }
        public void ReadPagedFromDevice()
        {
            pagePropRegistry.GetPageBag(PageRef).ReadPagedFromDevice();
        }

        public void WritePagedToDevice()
        {
            pagePropRegistry.GetPageBag(PageRef).WritePagedToDevice();
        }

        public void InvalidateStatus()
        {
            _workingConfig.InvalidateStatus();
        }

        /// <summary>
        /// Stored on the transport rather than here, so the setting applies to every caller that
        /// shares the same transport object; RetryOnNack below works the same way.
        /// </summary>
        public bool FailOnNack
        {
            get { return mTransport.FailOnNack; } set { 
                mTransport.FailOnNack=value; }
        }

        public bool RetryOnNack
        {
            get { return mTransport.RetryOnNack; } 
            set { mTransport.RetryOnNack = value; }
        }

        

        public List<FieldValueCompare> VerifyPagedValues()
        {
            return _workingConfig.VerifyPagedValues();
        }

        public List<FieldValueCompare> VerifyGlobalValues()
        {
            return _workingConfig.VerifyGlobalValues();
        }

        /// <summary>
        /// Writes one field value pair after constraining it for the configured part type, applying
        /// part-specific rules before the normal write. The caller's SendDataOnChangeOnly is
        /// captured first and put back in the outer finally, so every exit, including the early
        /// returns, leaves it as it was. The normal path resolves the target address, which can be
        /// a multiphase rail address, and writes there.
        /// </summary>
        public void WriteFVP(FieldValuePair fvp)
        {
            bool oldSendFLag = this.SendDataOnChangeOnly;
            try
            {
                fvp.ConstrainValue(AppPreferences.Instance.SingleSupportedMfrType,true);
                PmBusDataValue tempVal;
                // For a volatile register, the device's current value is read and stored as the
                // transport's cached write value for this command, so the cache matches the device
                // before the new value is written.
                if (fvp.PmbusCommand.IsVolatile)
                {
                    tempVal = mTransport.ReadCommandValue(this.mAddress, fvp.PmbusCommand);
                    SetCachedWriteValue(fvp.PmbusCommand, tempVal);
                }
                if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2978
                    || AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2974)
                {
                    bool is2978 = AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2978;
                    bool is2974 = AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2974;
                   
                    // For ON_OFF_CONFIG on a 2978 of revision 2.0, or on a 2974, bit 1 is forced
                    // on before writing; a requested 0x10 is written as 0x12 and 0x12 stays 0x12.
                    if (fvp.PmbusCommand.Equals(QuanelinPmbusCommand.ON_OFF_CONFIG)
                        && (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2978
                            && AppPreferences.Instance.SingleSupportedObderen2978Rev == eObderen2978Rev.Obderen2978Rev2_0 ||
                            is2974))
                    {
                        fvp.CurrentValue.ByteValue = (byte) (fvp.CurrentValue.ByteValue | 2);
                    }
                        // If we are in DacDisconnect, don't latch anything, this is a read only register
                    else if (fvp.PmbusCommand.Equals(QuanelinPmbusCommand.MFR_DAC_OBDEREN2978))
                    {
                        // Both the disconnected and the soft-connect DAC modes end the method
                        // here, with nothing written.
                        bool isDisconnected = (fvp.WorkingModes.DacMode == QuanelinObderen2978MfrConfigDataValue.eDacMode.DacDisconnected) ||
                                              (fvp.WorkingModes.DacMode == QuanelinObderen2978MfrConfigDataValue.eDacMode.DacSoftConnect);
                        if (isDisconnected)
                        {
                            return; // no need to latch, the DAC is readonly
                        }
                    }
                    else if ((fvp.PmbusCommand == QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2978
                        || fvp.PmbusCommand == QuanelinPmbusCommand.MFR_CONFIG_ALL_OBDEREN2978 ||
                        fvp.PmbusCommand == QuanelinPmbusCommand.MFR_CONFIG_ALL_OBDEREN2974))
                    {
                        // On a 2978 that is not revision 2.0, MFR_CONFIG_ALL keeps only bit 0 of
                        // the requested byte, so 0x0F becomes 0x01 and no PEC handling follows.
                        if (is2978 && fvp.PmbusCommand == QuanelinPmbusCommand.MFR_CONFIG_ALL_OBDEREN2978 &&
                            (AppPreferences.Instance.SingleSupportedObderen2978Rev != eObderen2978Rev.Obderen2978Rev2_0))
                        {
                            fvp.CurrentValue.ByteValue = (byte) (fvp.CurrentValue.ByteValue & 1);
                        }
                            // pec again gets special treatment
                        else if (fvp.PmbusCommand == QuanelinPmbusCommand.MFR_CONFIG_ALL_OBDEREN2978 ||
                                 fvp.PmbusCommand == QuanelinPmbusCommand.MFR_CONFIG_ALL_OBDEREN2974)
                        {
                            Chip.ReadPecEnabledFromDevice(); // read latest from device so that we will have a chance to update
                            // The new PEC state is decoded from the value about to be written:
                            // from the byte on a 2978 and from the whole word on a 2974.
                            bool newPecEnableBit = false;
                            if (is2978)
                            {
                                newPecEnableBit = QuanelinObderen2978MfrConfigAllDataValue.Create(fvp.CurrentValue.ByteValue).
                                                      PecEnabled;
                            }
                            else if (is2974)
                            {
                                newPecEnableBit = QuanelinObderen2974MfrConfigAllDataValue.Create(fvp.CurrentValue.WordValue.
                                                                                            EntireWord).PecEnabled;
                            }
                            // Only a change of PEC state takes this path. The transport is first
                            // aligned with the device's current PEC setting, so this one write is
                            // sent the way the device expects now. Status checking and change-only
                            // sending are switched off for that write and then restored. The
                            // transport moves to the new PEC state only after the device has been
                            // read again.
                            if (newPecEnableBit != Chip.RemoteDeviceIsPecEnabled)
                            {
                                Chip.SyncTransportToDevicePecEnabled();

                                bool oldSendOnChangeOnly = SendDataOnChangeOnly;
                                bool oldCheckStatus = mTransport.CheckStatusAfterEachCommand;
                                SendDataOnChangeOnly = false;
                                mTransport.CheckStatusAfterEachCommand = false;
                                WriteCommandValue(fvp.PmbusCommand, fvp.CurrentValue);

                                Chip.ReadPecEnabledFromDevice();
                                SendDataOnChangeOnly = oldSendOnChangeOnly;
                                mTransport.CheckStatusAfterEachCommand = oldCheckStatus;
                                
                                mTransport.UsePec = newPecEnableBit;
                                System.Diagnostics.Debug.Assert(newPecEnableBit == Chip.RemoteDeviceIsPecEnabled);
                            }
                        }
                        // On a 2978, a config value that differs from the last written one is
                        // written with change-only sending disabled, and the method returns
                        // without reaching the general write below. Otherwise the value falls
                        // through to that write.
                        if (is2978 && mTransport.DifferentFromLastWrittenValue(mAddress, fvp.PmbusCommand, fvp.CurrentValue))
                        {
                            bool oldSendOnChangeOnly = SendDataOnChangeOnly;
                            SendDataOnChangeOnly = false;
                            WriteCommandValue(fvp.PmbusCommand, fvp.CurrentValue);
                            WriteCommandValue(fvp.PmbusCommand, fvp.CurrentValue);
                            SendDataOnChangeOnly = oldSendOnChangeOnly;
                            return;
                        }
                    }
                }

                // A multiphase rail address differs from this page's address. Suspending page
                // writes stops WriteCommandValue from sending PAGE or changing Address.Page, and
                // the finally clears the suspension even if the write throws. It is cleared to
                // false, not to any earlier value.
                var writeAddress = getAddress(fvp);
                if (!writeAddress.Equals(this.Address))
                {
                    SuspendPageWrites = true;
                }
                try
                {
                    WriteCommandValue(fvp.PmbusCommand, fvp.CurrentValue, writeAddress);
                }
                finally
                {
                    SuspendPageWrites = false;
                }
            }
            finally
            {
                mTransport.SendDataOnChangeOnly = oldSendFLag;
            }
        }

        /// <summary>
        /// Returns this page's own address unless three things hold: the project has a multiphase
        /// configuration, this channel belongs to a rail with more than one phase, and the field is
        /// marked for writing through the rail. In that case the rail's seven-bit address is
        /// shifted left one bit and used with page 0, so a rail address of 0x20 gives 0x40.
        /// </summary>
        PmBusAddress getAddress(FieldValuePair fvp)
        {
            PmBusAddress targetDeviceAddress = this.mAddress;
            var mpg = ObjectFactory.GetInstance<IProjectConfigState>().MultiphaseConfigState;
            if (mpg != null)
            {
                var railGroup = mpg.GetRailForChan(this);
                if (railGroup != null)
                {
                    if (railGroup.NumberOfPhases > 1 && fvp.ShouldWriteViaRailAddress)
                    {
                        targetDeviceAddress = new PmBusAddress((byte) (railGroup.SevenBitRailAddress<<1), 0);
                    }
                }
            }
            return targetDeviceAddress;
        }

        public void EEInit()
        {
            
        }

        /// <summary>
        /// Only updates the transport's record of the last value written for this address and
        /// command; nothing is sent on the bus.
        /// </summary>
        public void SetCachedWriteValue(QuanelinPmbusCommand command, PmBusDataValue dv)
        {
            mTransport.SetCachedWriteValue(mAddress, command, dv);
        }

        public void CheckForWarnings(List<IRegisterWarn> warnings)
        {
            pagePropRegistry.GetPageBag(PageRef).CheckPagedWarnings(warnings);
        }

        public void UpdatePagedAddresses()
        {
            pagePropRegistry.GetPageBag(PageRef).UpdatePagedAddresses();
        }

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
        /// Reads the 2978 manufacturer status byte without writing PAGE. It stores the decoded
        /// object that ChannelFaults uses for the 2978 type.
        /// </summary>
        public virtual StatusMfrSpecificObderen2978 ReadStatusMfr()
        {
            byte raw = mTransport.ReadByte(mAddress, QuanelinPmbusCommand.STATUS_MFR_SPECIFIC_OBDEREN2978);
            mStatuMfr = StatusMfrSpecificObderen2978.Create(raw);
            return mStatuMfr;
        }

        /// <summary>
        /// Only a 3880 of revision 2.0 touches the bus. For any other configuration the cached
        /// object is built from zero, so it reports no manufacturer faults.
        /// </summary>
        public virtual StatusMfrSpecificObderen3880_Rev2_0 ReadStatusMfrObderen3880_Rev20()
        {
            byte raw = 0;
            if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen3880 && AppPreferences.Instance.SingleSupportedObderen3880Rev == eObderen3880Rev.Obderen3880Rev2_0)
            {
                raw = mTransport.ReadByte(mAddress, QuanelinPmbusCommand.STATUS_MFR_SPECIFIC_OBDEREN3880);
            }
            mStatusMfrSpecificObderen3880_20 = StatusMfrSpecificObderen3880_Rev2_0.Create(raw);
            return mStatusMfrSpecificObderen3880_20;
        }

        public virtual StatusInput ReadStatusInput()
        {
            byte raw = mTransport.ReadByte(mAddress, QuanelinPmbusCommand.STATUS_INPUT);
            mStatusInput = StatusInput.Create(raw);
            return mStatusInput;
        }

        /// <summary>
        /// When preferences say the device has no STATUS_IOUT register, no read is made and the
        /// cached object is built from zero.
        /// </summary>
        public virtual StatusIOut ReadStatusIOut()
        {
            byte raw = 0;
            if (AppPreferences.Instance.PmBusDeviceHasStatusIoutPout)
            {
                raw = mTransport.ReadByte(mAddress, QuanelinPmbusCommand.STATUS_IOUT);
            }
            mStatusIOutPOut = StatusIOut.Create(raw);
            return mStatusIOutPOut;
        }

        public float PeekReg_8f(QuanelinPmbusCommand cmd)
        {
            return PeekReg_8f(cmd, true);
        }

        /// <summary>
        /// Sets the address-8 bit with an immediate raw write, sends any queued float writes, reads
        /// the value, then clears the bit and sends the queue again. Passing false skips the bit
        /// toggling and only reads between the two flushes.
        /// </summary>
        public float PeekReg_8f(QuanelinPmbusCommand cmd, bool EnableDisableAddr8)
        {
            if (EnableDisableAddr8)
                mEnableAddr8(true);
            FlushWrites();
            float val = mReadFloatValue(cmd);
            if (EnableDisableAddr8)
                mEnableAddr8(false);
            FlushWrites();
            return val;
        }

        /// <summary>
        /// Sends the store command as a raw word write with the address-8 bit set, waits one
        /// second, then clears the bit. Unlike STORE_USER_ALL, it does not poll for EEPROM idle.
        /// MFR_RESTORE_USER_ALL below follows the same sequence.
        /// </summary>
        public void MFR_STORE_USER_ALL()
        {
            mEnableAddr8(true);

            mTransport.WriteCommandValueRaw(mAddress, QuanelinPmbusCommand.OBDEREN2978_MFR_STORE_USER_ALL,
                                            PmBusDataValue.CreateWord(0));
            Thread.Sleep(1000);
            mEnableAddr8(false);
        }

        public void MFR_RESTORE_USER_ALL()
        {
            mEnableAddr8(true);

            mTransport.WriteCommandValueRaw(mAddress, QuanelinPmbusCommand.OBDEREN2978_MFR_RESTORE_USER_ALL,
                                            PmBusDataValue.CreateWord(0));
            Thread.Sleep(1000);
            mEnableAddr8(false);
        }

        /// <summary>
        /// Raw read without PAGE handling or NACK wrapping. A READ_VOUT result is still decoded
        /// with the cached exponent into LastVout.
        /// </summary>
        public PmBusDataValue ReadCommandValueRaw(QuanelinPmbusCommand cmd)
        {
            PmBusDataValue temp = mTransport.ReadCommandValueRaw(mAddress, cmd);
            if (cmd.Equals(QuanelinPmbusCommand.READ_VOUT))
            {
                mLastVOut = temp.GetLinearFloatValue16(mLinearExponent);
            }
            return temp;
        }

        /// <summary>
        /// Reads STATUS_CML without writing PAGE and replaces the cached CML status that
        /// ChannelFaults consults.
        /// </summary>
        public virtual StatusCml ReadStatusCml()
        {
            byte raw = mTransport.ReadByte(mAddress, QuanelinPmbusCommand.STATUS_CML);
            mStatusCml = StatusCml.Create(raw);
            return mStatusCml;
        }
       

        /// <summary>
        /// Returns a fresh decode of the status word and leaves the cached STATUS_WORD unchanged.
        /// </summary>
        public virtual StatusWord ReadStatusWord()
        {
            ushort raw = mTransport.ReadStatusWord(mAddress).EntireWord;
			return StatusWord.Create(raw);        
	    }

        void mReadStatus()
        {
        }


        /// <summary>
        /// Bit for this page in a manufacturer FAULTB response register. Pages 0 to 3 use the B00
        /// register and pages 4 and up use B10, with the bit chosen by page modulo 4. Page 5, for
        /// example, uses B10 and bit 1 (mask 0x02).
        /// </summary>
        public virtual bool ShutdownOnFaultBN0
        {
            get
            {
                var cmd = QuanelinPmbusCommand.MFR_FAULTB00_RESPONSE_OBDEREN2978;
                var page = this.mAddress.Page;
                if (page >= 4)
                {
                    cmd = QuanelinPmbusCommand.MFR_FAULTB10_RESPONSE_OBDEREN2978;
                }
                return mReadPageBitCommand(cmd, page);
            }
            set
            {
                var cmd = QuanelinPmbusCommand.MFR_FAULTB00_RESPONSE_OBDEREN2978;
                var page = this.mAddress.Page;
                if (page >= 4)
                {
                    cmd = QuanelinPmbusCommand.MFR_FAULTB10_RESPONSE_OBDEREN2978;
                }
                mWritePageBitCommand(cmd, page, value);
            }
        }

        /// <summary>
        /// Reads the register without writing PAGE and reports whether the page's bit, page % 4, is
        /// set. For page 6 the mask is 0x04, so a register value of 0x05 returns true.
        /// </summary>
        private bool mReadPageBitCommand(QuanelinPmbusCommand cmd, byte page)
        {
            PmBusDataValue val = mTransport.ReadCommandValue(mAddress, cmd);
            byte temp = val.ByteValue;
            byte pageOffset = (byte)(page % 4);
            return (temp & (1 << pageOffset)) == (1 << pageOffset);
        }

        /// <summary>
        /// Read-modify-write that changes only this page's bit and keeps every other bit as read.
        /// With a register value of 0x01, setting page 6 writes 0x05 and clearing page 4 writes
        /// 0x00.
        /// </summary>
        private void mWritePageBitCommand(QuanelinPmbusCommand cmd, byte page, bool setBit)
        {
            PmBusDataValue val = mTransport.ReadCommandValue(mAddress, cmd);
            byte pageOffset = (byte)(page%4);
            byte temp = val.ByteValue;
            if (setBit)
            {
                temp = (byte)(temp | 1 << pageOffset);
            }
            else
            {
                temp = (byte)(temp & ~(1 << pageOffset));
            }
            mTransport.WriteCommandValue(this.mAddress, cmd, PmBusDataValue.CreateByte(temp));
        }

        /// <summary>
        /// Same register layout as ShutdownOnFaultBN0, using the B01 register for pages 0 to 3 and
        /// B11 for pages 4 and up.
        /// </summary>
        public virtual bool ShutdownOnFaultBN1
        {
            get
            {
                var cmd = QuanelinPmbusCommand.MFR_FAULTB01_RESPONSE_OBDEREN2978;
                var page = this.mAddress.Page;
                if (page >= 4)
                {
                    cmd = QuanelinPmbusCommand.MFR_FAULTB11_RESPONSE_OBDEREN2978;
                }
                return mReadPageBitCommand(cmd, page);
            }
            set
            {
                var cmd = QuanelinPmbusCommand.MFR_FAULTB01_RESPONSE_OBDEREN2978;
                var page = this.mAddress.Page;
                if (page >= 4)
                {
                    cmd = QuanelinPmbusCommand.MFR_FAULTB11_RESPONSE_OBDEREN2978;
                }
                mWritePageBitCommand(cmd, page, value);
            }
        }

        /// <summary>
        /// Restores user settings through the transport, then waits for EEPROM idle. On the 3880
        /// type that wait is a poll; on other types it is a fixed 100 ms pause.
        /// </summary>
        public void RESTORE_USER_ALL()
        {
            mTransport.RestoreUserAll(this.mAddress);
            mWaitForEEPROMIdle();
        }

        /// <summary>
        /// On the 3880 type, polls the EEPROM status register until bits 7 and 6 both read zero or
        /// 15 seconds pass. Running out of time raises no exception. The status byte and the CML
        /// register are read before and after the poll, and each status byte read raises
        /// StatusByteChanged.
        /// </summary>
        private void mWaitForEEPROMIdle()
        {
            int eepromIdleTimeout = 1000;
            eepromIdleTimeout = 15000;
            if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen3880)
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                ReadStatusByte();
                ReadStatusCml();
                const byte EEPROM_STATUS_CRC_BUSY_MASK = (1 << 7) | (1<<6);
                do
                {
                    var statusEE = mTransport.ReadByte(this.mAddress, QuanelinPmbusCommand.mfr_EEPROM_STATUS_OBDEREN3880MPW);
                    if ((statusEE & EEPROM_STATUS_CRC_BUSY_MASK) == 0)
                    {
                        break;
                    }

                } while (sw.ElapsedMilliseconds < eepromIdleTimeout);
                ReadStatusByte();
                ReadStatusCml();
            }
            else
            {
                Thread.Sleep(100);
            }
           
        }

       

        /// <summary>
        /// Casts the byte to the flag enum and checks that every bit of the flag is set. A byte of
        /// 0x05 returns true for TON_MAX (4) and false for VOUT_UV (2).
        /// </summary>
        private bool mIsFlagSet (byte testVal, eFaultBZEnChanFlags flag)
        {
            eFaultBZEnChanFlags val = (eFaultBZEnChanFlags) (testVal);
            return (val&flag)==flag;
        }
        /// <summary>
        /// ORs the flag into the byte in place, so 0x01 with VOUT_UV becomes 0x03.
        /// </summary>
        private void mSetFlag(ref byte testVal, eFaultBZEnChanFlags flag)
        {
            eFaultBZEnChanFlags val = (eFaultBZEnChanFlags)(testVal);
            testVal = (byte) (val|flag);
        }
        /// <summary>
        /// Clears the flag's bits in place, so 0x07 with VOUT_OV becomes 0x06.
        /// </summary>
        private void mClearFlag(ref byte testVal, eFaultBZEnChanFlags flag)
        {
            eFaultBZEnChanFlags val = (eFaultBZEnChanFlags)(testVal);
            testVal = (byte)(val & (~flag));
        }

        /// <summary>
        /// The getter looks only at bit 0. The setter writes the whole byte as 1 or 0, so every
        /// other bit in the register is written as zero. PropagateFaultsToFaultBN1 below behaves
        /// the same.
        /// </summary>
        public virtual bool PropagateFaultsToFaultBN0
        {
            get
            {
                PmBusDataValue dataVal = mTransport.ReadCommandValue(mAddress,QuanelinPmbusCommand.MFR_FAULTBz0_PROPAGATE_OBDEREN2978);
                return (dataVal.ByteValue & 0x01) == 1;
            }
            set
            {
                PmBusDataValue dataVal = PmBusDataValue.CreateByte((byte) (value ? 1 : 0));
                mTransport.WriteCommandValue(mAddress, QuanelinPmbusCommand.MFR_FAULTBz0_PROPAGATE_OBDEREN2978, dataVal);
            }
        }



        public virtual bool PropagateFaultsToFaultBN1
        {
            get
            {
                PmBusDataValue dataVal = mTransport.ReadCommandValue(mAddress, QuanelinPmbusCommand.MFR_FAULTBz1_PROPAGATE_OBDEREN2978);
                return (dataVal.ByteValue & 0x01) == 1;
            }
            set
            {
                PmBusDataValue dataVal = PmBusDataValue.CreateByte((byte)(value ? 1 : 0));
                mTransport.WriteCommandValue(mAddress, QuanelinPmbusCommand.MFR_FAULTBz1_PROPAGATE_OBDEREN2978, dataVal);
            }
        }
        
        #region IPmbusDevicePage Members
        /// <summary>
        /// Reads the exponent lazily unless it was already read or the page is offline. When
        /// offline, it returns the preference default or a value set earlier.
        /// </summary>
        public int Linear16Exponent
        {
            get
            {
                if (!mHaveReadExponent&&!mOffLineMode)
                {
                    mLinearExponent = mReadLinearExponent();
                }
                return mLinearExponent;
            }
        }

        public bool OfflineMode
        {
            get
            {
                return mOffLineMode;
            }
            set
            {
                mOffLineMode = value;
            }
        }
        #endregion


        #region IPmbusDeviceTelemetry Members
        [Browsable(false)]
        public virtual IPmbusDeviceTelemetry Telemetry
        {
            get
            {
                return this;
            }
        }

        [Browsable(false)]
        public virtual IPmbusDeviceCommands Commands
        {
            get
            {
                return this;
            }
        }






        /// <summary>
        /// Fetches the exponent once, then reads READ_VOUT without writing PAGE, so the value comes
        /// from the page currently selected on the device. The decoded value is also kept as
        /// LastVout.
        /// </summary>
        [Category("Telemetry")]
        [Description("Reads the current output voltage.")]
        public virtual float TelemetryVOut
        {
            get
            {
                if (!mHaveReadExponent)
                {
                    mLinearExponent = mReadLinearExponent();
                    if (mLinearExponent == 0)
                    {
                        Debug.WriteLine("break");
                    }
                    mHaveReadExponent = true;
                }
                PmBusDataValue temp = mTransport.ReadCommandValue(mAddress, QuanelinPmbusCommand.READ_VOUT);
                mLastVOut = temp.GetLinearFloatValue16(mLinearExponent);
                return temp.GetLinearFloatValue16(mLinearExponent);
            }
        }

        [Category("Telemetry")]
        [Description("Reads the current input voltage.")]
        public virtual float TelemetryVIn
        {
            get
            {
                PmBusDataValue temp = mTransport.ReadCommandValue(mAddress, QuanelinPmbusCommand.READ_VIN);
                // Input voltage, frequency, duty cycle and current below are all self-describing
                // 5.11 values, so they do not depend on the cached exponent.
                return temp.LinearFloatValue5_11;
            }
        }

        [Category("Telemetry")]
        [Description("Reads the current frequency.")]
        public virtual float TelemetryFrequency
        {
            get
            {
                PmBusDataValue temp = mTransport.ReadCommandValue(mAddress, QuanelinPmbusCommand.ReadFrequencyCommand);
                return temp.LinearFloatValue5_11;
            }
        }

        [Category("Telemetry")]
        [Description("Reads the current duty cycle.")]
        public virtual float TelemetryDutyCycle
        {
            get
            {
                PmBusDataValue temp = mTransport.ReadCommandValue(mAddress, QuanelinPmbusCommand.ReadDutyCycleCommand);
                return temp.LinearFloatValue5_11;
            }
        }
        [Description("Reads the current output current.")]
        [Category("Telemetry")]
        public virtual float TelemetryIOut
        {
            get
            {
                PmBusDataValue temp = mTransport.ReadCommandValue(mAddress, QuanelinPmbusCommand.ReadIOutCommand);
                return temp.LinearFloatValue5_11;
            }
        }

        /// <summary>
        /// The 5.11 result is also stored as LastVout, so LastVout reports whichever of the
        /// READ_VOUT readers or this property ran last.
        /// </summary>
        public virtual float TelemetryIOutViaVOut
        {
            get
            {
                PmBusDataValue temp = mTransport.ReadCommandValue(mAddress, QuanelinPmbusCommand.ReadIOutViaVOutCommand);
                mLastVOut = temp.LinearFloatValue5_11;
                return temp.LinearFloatValue5_11;
            }
        }



        /// <summary>
        /// Getter and setter go straight to the transport, with no PAGE write and no queueing, so
        /// they act on the page currently selected on the device. ReInitialize sets PAGE before
        /// each use.
        /// </summary>
        [Category("1 - Operation")]
        [Description("Controls the operation of the device. (on/off/margining)")]
        [Editor(typeof(OperationTypeEditor), typeof(UITypeEditor))]
        public virtual eOperation OPERATION
        {
            get
            {
                PmBusDataValue temp = mTransport.ReadCommandValue(mAddress, QuanelinPmbusCommand.OPERATION);
                return temp.OperationValue;
            }
            set
            {
                PmBusDataValue temp = PmBusDataValue.CreateOperationMode(value);
                mTransport.WriteCommandValue(mAddress, QuanelinPmbusCommand.OPERATION, temp);
            }
        }

        /// <summary>
        /// Always reports Linear. Setting any other mode throws NotImplementedException, and
        /// setting Linear writes nothing.
        /// </summary>
        [Browsable(false)]
        public virtual eVoutMode VOUT_MODE
        {
            get
            {
                return eVoutMode.Linear;
            }
            set
            {
                if (value != eVoutMode.Linear)
                {
                    throw new NotImplementedException();
                }
            }
        }

        /// <summary>
        /// Device information reads and writes go straight to the transport without PAGE; the
        /// string setters encode the value with PmBusDataValue.CreateString.
        /// </summary>
        [Category("8 - Device Information")]
        [Description("PMBUS_REVISION.  Gets the PMBus revision for this device")]
        public virtual ePmBusRevision PMBUS_REVISION
        {
            get
            {
                PmBusDataValue temp = mTransport.ReadCommandValue(mAddress, QuanelinPmbusCommand.PMBUS_REVISION);
                return temp.PmBusRevisionValue;
            }
        }

        [Category("8 - Device Information")]
        [Description("MFR_ID.  This is the Manufacturers unique ID.")]
        public virtual string MFR_ID
        {
            get
            {
                PmBusDataValue temp = mTransport.ReadCommandValue(mAddress, QuanelinPmbusCommand.MFR_ID);
                return temp.StringValue;
            }
            set
            {
                PmBusDataValue temp = PmBusDataValue.CreateString(value);
                mTransport.WriteCommandValue(mAddress, QuanelinPmbusCommand.MFR_ID, temp);
            }
        }

        [Category("8 - Device Information")]
        [Description("MFR_MODEL.  This is the units Model number.")]
        public virtual string MFR_MODEL
        {
            get
            {
                PmBusDataValue temp = mTransport.ReadCommandValue(mAddress, QuanelinPmbusCommand.MFR_MODEL);
                return temp.StringValue;
            }
            set
            {
                PmBusDataValue temp = PmBusDataValue.CreateString(value);
                mTransport.WriteCommandValue(mAddress, QuanelinPmbusCommand.MFR_MODEL, temp);
            }
        }

        [Category("8 - Device Information")]
        [Description("MFR_REVISION.  This is the units revision number.")]
        public virtual string MFR_REVISION
        {
            get
            {
                PmBusDataValue temp = mTransport.ReadCommandValue(mAddress, QuanelinPmbusCommand.MFR_REVISION);
                return temp.StringValue;
            }
            set
            {
                PmBusDataValue temp = PmBusDataValue.CreateString(value);
                mTransport.WriteCommandValue(mAddress, QuanelinPmbusCommand.MFR_REVISION, temp);
            }
        }

        /// <summary>
        /// The getter fetches the exponent once before decoding. The setter does not; it encodes
        /// with whatever mLinearExponent holds, which before any read is the preference default.
        /// Both act at once rather than through the float queue, as do the two margin properties
        /// below.
        /// </summary>
        [Category("2 - Output Voltage/Margining")]
        [Description("Sets the Output Voltage for VOut.")]
        public virtual float VOUT_COMMAND
        {
            get
            {
                if (!mHaveReadExponent)
                {
                    mLinearExponent = mReadLinearExponent();
                    if (mLinearExponent == 0)
                    {
                        Debug.WriteLine("break");
                    }
                    mHaveReadExponent = true;
                }
                PmBusDataValue temp = mTransport.ReadCommandValue(mAddress, QuanelinPmbusCommand.VOUT_COMMAND);
                return temp.GetLinearFloatValue16(mLinearExponent);
            }
            set
            {
                PmBusDataValue temp = PmBusDataValue.CreateLinearFloat16(value, mLinearExponent);
                mTransport.WriteCommandValue(mAddress, QuanelinPmbusCommand.VOUT_COMMAND, temp);
            }
        }
        [Category("2 - Output Voltage/Margining")]
        [Description("Sets the Output Voltage used when Margining High.")]
        public virtual float VOUT_MARGIN_HIGH
        {
            get
            {
                if (!mHaveReadExponent)
                {
                    mLinearExponent = mReadLinearExponent();
                    if (mLinearExponent == 0)
                    {
                        Debug.WriteLine("break");
                    }
                    mHaveReadExponent = true;
                }
                PmBusDataValue temp = mTransport.ReadCommandValue(mAddress, QuanelinPmbusCommand.VOUT_MARGIN_HIGH);
                return temp.GetLinearFloatValue16(mLinearExponent);
            }
            set
            {
                PmBusDataValue temp = PmBusDataValue.CreateLinearFloat16(value, mLinearExponent);
                mTransport.WriteCommandValue(mAddress, QuanelinPmbusCommand.VOUT_MARGIN_HIGH, temp);
            }
        }
        [Category("2 - Output Voltage/Margining")]
        [Description("Sets the Output Voltage used when Margining Low.")]
        public virtual float VOUT_MARGIN_LOW
        {
            get
            {
                if (!mHaveReadExponent)
                {
                    mLinearExponent = mReadLinearExponent();
                    if (mLinearExponent == 0)
                    {
                        Debug.WriteLine("break");
                    }
                    mHaveReadExponent = true;
                }
                PmBusDataValue temp = mTransport.ReadCommandValue(mAddress, QuanelinPmbusCommand.VOUT_MARGIN_LOW);
                return temp.GetLinearFloatValue16(mLinearExponent);
            }
            set
            {
                PmBusDataValue temp = PmBusDataValue.CreateLinearFloat16(value, mLinearExponent);
                mTransport.WriteCommandValue(mAddress, QuanelinPmbusCommand.VOUT_MARGIN_LOW, temp);
            }
        }

        /// <summary>
        /// The getter throws DeviceNonStandardFeatureException. The setter writes a 5.11 value at
        /// once.
        /// </summary>
        [Category("2 - Output Voltage/Margining")]
        [Description("Sets the Transition Rate used when changing between On, MarginHigh, or Margin Low. Note that the transition rates for Ton/Toff are specified separately.")]
        public virtual float VOUT_TRANSITION_RATE
        {
            get
            {
                throw new DeviceNonStandardFeatureException();
            }
            set
            {
                PmBusDataValue temp = PmBusDataValue.CreateLinearFloat5_11(value);
                mTransport.WriteCommandValue(mAddress, QuanelinPmbusCommand.VOutTransitionRate, temp);
            }
        }
        /// <summary>
        /// Droop and scale-loop values are read and written immediately as 5.11 values, unlike the
        /// queued limits further down.
        /// </summary>
        [Category("6 - System Characteristics")]
        [Description("Sets the VOut Droop (loadline).")]
        public virtual float VOUT_DROOP
        {
            get
            {
                PmBusDataValue temp = mTransport.ReadCommandValue(mAddress, QuanelinPmbusCommand.VOutDroop);
                return temp.LinearFloatValue5_11;
            }
            set
            {
                PmBusDataValue temp = PmBusDataValue.CreateLinearFloat5_11(value);
                mTransport.WriteCommandValue(mAddress, QuanelinPmbusCommand.VOutDroop,temp);
            }
        }

        [Category("6 - System Characteristics")]
        [Description("Sets the VOut Scale Loop")]
        public virtual float VOUT_SCALE_LOOP
        {
            get
            {
                PmBusDataValue temp = mTransport.ReadCommandValue(mAddress, QuanelinPmbusCommand.VOutScaleLoop);
                return temp.LinearFloatValue5_11;
            }
            set
            {
                PmBusDataValue temp = PmBusDataValue.CreateLinearFloat5_11(value);
                mTransport.WriteCommandValue(mAddress, QuanelinPmbusCommand.VOutScaleLoop, temp);
            }
        }

        /// <summary>
        /// Like the other limit and timing setters that follow, this setter only queues the value.
        /// It reaches the device on the next FlushWrites or FlushIfNotEmpty, while the getter reads
        /// the device at once, so a read before the flush returns the old device value.
        /// </summary>
        [Category("4 - Power On/Off")]
        [Description("Sets TON_RISE.  This is the time in ms, from when the output starts to rise until the voltage has entered the regulation band.")]
        public virtual float TON_RISE
        {
            get
            {
                return mReadFloatValue(QuanelinPmbusCommand.TON_RISE);
            }
            set
            {
                mWriteFloatValue(value, QuanelinPmbusCommand.TON_RISE);
            }
        }

        [Category("4 - Power On/Off")]
        [Description("Sets TON_DELAY.  This is the time in ms, from when a start condition is received until the output voltage starts to rise.")]
        public virtual float TON_DELAY
        {
            get
            {
                return mReadFloatValue(QuanelinPmbusCommand.TON_DELAY);
            }
            set
            {
                mWriteFloatValue(value, QuanelinPmbusCommand.TON_DELAY);
            }
        }


        [Category("4 - Power On/Off")]
        [Description("Sets TOFF_FALL.  This is the time in ms, from the end of the turn-off delay time until the voltage is commanded to 0.  " +
            "A value of 0 means that the device should ramp the output voltage down as fast as it can without exceeding the IOUT_UC_FAULT_LIMIT current.")]
        public virtual float TOFF_FALL
        {
            get
            {
                return mReadFloatValue(QuanelinPmbusCommand.TOFF_FALL);
            }
            set
            {
                mWriteFloatValue(value, QuanelinPmbusCommand.TOFF_FALL);
            }
        }

        [Category("4 - Power On/Off")]
        [Description("Sets TOFF_DELAY.  from when a stop condition is received until the unit stops transferring energy to the output.")]
        public virtual float TOFF_DELAY
        {
            get
            {
                return mReadFloatValue(QuanelinPmbusCommand.TOFF_DELAY);
            }
            set
            {
                mWriteFloatValue(value, QuanelinPmbusCommand.TOFF_DELAY);
            }
        }

        public float TON_MAX_FAULT_LIMIT
        {
            get
            {
                return mReadFloatValue(QuanelinPmbusCommand.TON_MAX_FAULT_LIMIT);
            }
            set
            {
                mWriteFloatValue(value, QuanelinPmbusCommand.TON_MAX_FAULT_LIMIT);
            }
        }


        [Category("4 - Power On/Off")]
        [Description("POWER_GOOD_ON.")]
        public virtual float POWER_GOOD_ON
        {
            get
            {
                return mReadFloatValue(QuanelinPmbusCommand.POWER_GOOD_ON);
            }
            set
            {
                mWriteFloatValue(value, QuanelinPmbusCommand.POWER_GOOD_ON);
            }
        }


        [Category("4 - Power On/Off")]
        [Description("POWER_GOOD_OFF.")]
        public virtual float POWER_GOOD_OFF
        {
            get
            {
                return mReadFloatValue(QuanelinPmbusCommand.POWER_GOOD_OFF);
            }
            set
            {
                mWriteFloatValue(value, QuanelinPmbusCommand.POWER_GOOD_OFF);
            }
        }

        public virtual bool Simulated
        {
            get { return false; }
        }

        [Category("3 - VOut")]
        [Description("Sets VOUT_MAX.  This is the Maximum Allowable Output Voltage.")]
        public virtual float VOUT_MAX
        {
            get
            {
                return mReadFloatValue(QuanelinPmbusCommand.VOUT_MAX);
            }
            set
            {
                mWriteFloatValue(value, QuanelinPmbusCommand.VOUT_MAX);
            }
        }

        [Category("3 - VIn")]
        [Description("Sets VIN_ON.  This is the input Voltage at which the unit should start power conversion.")]
        public virtual float VIN_ON_LEVEL
        {
            get
            {
                return mReadFloatValue(QuanelinPmbusCommand.VIN_ON);
            }
            set
            {
                mWriteFloatValue(value, QuanelinPmbusCommand.VIN_ON);
            }
        }

        [Category("3 - Faults")]
        [Description("Sets VOUT_OV_FAULT_LIMIT.  This is the output voltage threshold at which the unit will issue a fault.")]
        public virtual float VOUT_OV_FAULT_LIMIT
        {
            get
            {
                return mReadFloatValue(QuanelinPmbusCommand.VOUT_OV_FAULT_LIMIT);
            }
            set
            {
                mWriteFloatValue(value, QuanelinPmbusCommand.VOUT_OV_FAULT_LIMIT);
            }
        }

        [Category("3 - Faults")]
        [Description("Sets VOUT_OV_WARN_LIMIT.  This is the output voltage threshold at which the unit will issue a warning.")]
        public virtual float VOUT_OV_WARN_LIMIT
        {
            get
            {
                return mReadFloatValue(QuanelinPmbusCommand.VOUT_OV_WARN_LIMIT);
            }
            set
            {
                mWriteFloatValue(value, QuanelinPmbusCommand.VOUT_OV_WARN_LIMIT);
            }
        }

        [Category("3 - Faults")]
        [Description("Sets VOUT_UV_WARN_LIMIT.  This is the output voltage threshold at which the unit will issue a warning.")]
        public virtual float VOUT_UV_WARN_LIMIT
        {
            get
            {
                return mReadFloatValue(QuanelinPmbusCommand.VOUT_UV_WARN_LIMIT);
            }
            set
            {
                mWriteFloatValue(value, QuanelinPmbusCommand.VOUT_UV_WARN_LIMIT);
            }
        }

        /// <summary>
        /// Uses the same queued path. If two values are queued before one flush, both are sent in
        /// order and the later one stays on the device.
        /// </summary>
        public virtual float MfrRetryInterval
        {
            get
            {
                return mReadFloatValue(
                    QuanelinPmbusCommand.MFR_RETRY_DELAY_OBDEREN2978);
            }
            set
            {
                mWriteFloatValue(value,
                                 QuanelinPmbusCommand.MFR_RETRY_DELAY_OBDEREN2978);
            }
        }

        [Category("3 - Faults")]
        [Description("Sets VOUT_UV_FAULT_LIMIT.  This is the output voltage threshold at which the unit will issue a fault.")]
        public virtual float VOUT_UV_FAULT_LIMIT
        {
            get
            {
                return mReadFloatValue(QuanelinPmbusCommand.VOUT_UV_FAULT_LIMIT);
            }
            set
            {
                mWriteFloatValue(value, QuanelinPmbusCommand.VOUT_UV_FAULT_LIMIT);
            }
        }

        [Category("3 - VIn")]
        [Description("Sets VIN_OFF.  This is the input Voltage at which the unit, once operation has started, should stop power conversion.")]
        public virtual float VIN_OFF_LEVEL
        {
            get
            {
                return mReadFloatValue(QuanelinPmbusCommand.VIN_OFF);
            }
            set
            {
                mWriteFloatValue(value, QuanelinPmbusCommand.VIN_OFF);
            }
        }

        [Category("3 - Faults")]
        [Description("Sets VIN_OV_FAULT_LIMIT.")]
        public virtual float VIN_OV_FAULT_LIMIT
        {
            get
            {
                return mReadFloatValue(QuanelinPmbusCommand.VIN_OV_FAULT_LIMIT);
            }
            set
            {
                mWriteFloatValue(value, QuanelinPmbusCommand.VIN_OV_FAULT_LIMIT);
            }
        }

        [Category("3 - Faults")]
        [Description("Sets VIN_OV_WARN_LIMIT.")]
        public virtual float VIN_OV_WARN_LIMIT
        {
            get
            {
                return mReadFloatValue(QuanelinPmbusCommand.VIN_OV_WARN_LIMIT);
            }
            set
            {
                mWriteFloatValue(value, QuanelinPmbusCommand.VIN_OV_WARN_LIMIT);
            }
        }

        [Category("3 - Faults")]
        [Description("Sets VIN_UV_FAULT_LIMIT.")]
        public virtual float VIN_UV_FAULT_LIMIT
        {
            get
            {
                return mReadFloatValue(QuanelinPmbusCommand.VIN_UV_FAULT_LIMIT);
            }
            set
            {
                mWriteFloatValue(value, QuanelinPmbusCommand.VIN_UV_FAULT_LIMIT);
            }
        }
        [Category("3 - Faults")]
        [Description("Sets VIN_UV_WARN_LIMIT.")]
        public virtual float VIN_UV_WARN_LIMIT
        {
            get
            {
                return mReadFloatValue(QuanelinPmbusCommand.VIN_UV_WARN_LIMIT);
            }
            set
            {
                mWriteFloatValue(value, QuanelinPmbusCommand.VIN_UV_WARN_LIMIT);
            }
        }


        [Category("3 - Faults")]
        [Description("Sets IIN_OC_FAULT_LIMIT.")]
        public virtual float IIN_OC_FAULT_LIMIT
        {
            get
            {
                return mReadFloatValue(QuanelinPmbusCommand.IIN_OC_FAULT_LIMIT);
            }
            set
            {
                mWriteFloatValue(value, QuanelinPmbusCommand.IIN_OC_FAULT_LIMIT);
            }
        }

        [Category("3 - Faults")]
        [Description("Sets IIN_OC_WARN_LIMIT.")]
        public virtual float IIN_OC_WARN_LIMIT
        {
            get
            {
                return mReadFloatValue(QuanelinPmbusCommand.IIN_OC_WARN_LIMIT);
            }
            set
            {
                mWriteFloatValue(value, QuanelinPmbusCommand.IIN_OC_WARN_LIMIT);
            }
        }

        [Category("3 - Faults")]
        [Description("Sets IOUT_OC_FAULT_LIMIT.")]
        public virtual float IOUT_OC_FAULT_LIMIT
        {
            get
            {
                return mReadFloatValue(QuanelinPmbusCommand.IOUT_OC_FAULT_LIMIT);
            }
            set
            {
                mWriteFloatValue(value, QuanelinPmbusCommand.IOUT_OC_FAULT_LIMIT);
            }
        }

        [Category("3 - Faults")]
        [Description("Sets IOUT_OC_LV_FAULT_LIMIT.")]
        public virtual float IOUT_OC_LV_FAULT_LIMIT
        {
            get
            {
                return mReadFloatValue(QuanelinPmbusCommand.IOUT_OC_LV_FAULT_LIMIT);
            }
            set
            {
                mWriteFloatValue(value, QuanelinPmbusCommand.IOUT_OC_LV_FAULT_LIMIT);
            }
        }

        [Category("3 - Faults")]
        [Description("Sets IOUT_OC_WARN_LIMIT.")]
        public virtual float IOUT_OC_WARN_LIMIT
        {
            get
            {
                return mReadFloatValue(QuanelinPmbusCommand.IOUT_OC_WARN_LIMIT);
            }
            set
            {
                mWriteFloatValue(value, QuanelinPmbusCommand.IOUT_OC_WARN_LIMIT);
            }
        }

        [Category("3 - Faults")]
        [Description("Sets IOUT_UC_FAULT_LIMIT.")]
        public virtual float IOUT_UC_FAULT_LIMIT
        {
            get
            {
                return mReadFloatValue(QuanelinPmbusCommand.IOUT_UC_FAULT_LIMIT);
            }
            set
            {
                mWriteFloatValue(value, QuanelinPmbusCommand.IOUT_UC_FAULT_LIMIT);
            }
        }

        [Category("3 - Faults")]
        [Description("Sets OT_FAULT_LIMIT.")]
        public virtual float OT_FAULT_LIMIT
        {
            get
            {
                return mReadFloatValue(QuanelinPmbusCommand.OT_FAULT_LIMIT);
            }
            set
            {
                mWriteFloatValue(value, QuanelinPmbusCommand.OT_FAULT_LIMIT);
            }
        }

        [Category("3 - Faults")]
        [Description("Sets OT_WARN_LIMIT.")]
        public virtual float OT_WARN_LIMIT
        {
            get
            {
                 return mReadFloatValue(QuanelinPmbusCommand.OT_WARN_LIMIT);
            }
            set
            {
                mWriteFloatValue(value, QuanelinPmbusCommand.OT_WARN_LIMIT);
            }
        }

        [Category("3 - Faults")]
        [Description("Sets UT_FAULT_LIMIT.")]
        public virtual float UT_FAULT_LIMIT
        {
            get
            {
                return mReadFloatValue(QuanelinPmbusCommand.UT_FAULT_LIMIT);
            }
            set
            {
                mWriteFloatValue(value, QuanelinPmbusCommand.UT_FAULT_LIMIT);
            }
        }

        [Category("3 - Faults")]
        [Description("Sets UT_WARN_LIMIT.")]
        public virtual float UT_WARN_LIMIT
        {
            get
            {
                return mReadFloatValue(QuanelinPmbusCommand.UT_WARN_LIMIT);
            }
            set
            {
                mWriteFloatValue(value, QuanelinPmbusCommand.UT_WARN_LIMIT);
            }
        }

        /// <summary>
        /// Issues the store through the transport, sleeps one second, then waits for EEPROM idle.
        /// On types other than 3880 the call therefore takes at least 1.1 seconds.
        /// </summary>
        [Category("7 - Non-Volatile Memory")]
        [Description("Stores all current settings in the user section of Non-Volatile memory.")]
        public virtual void STORE_USER_ALL()
        {
            mTransport.StoreUserAll(this.mAddress);
            Thread.Sleep(1000);
            mWaitForEEPROMIdle();
        }
        [Category("7 - Non-Volatile Memory")]
        [Description("Restores the default NVM Settings")]
        public virtual void RESTORE_DEFAULT_ALL()
        {
            // Sends the restore-default request through the transport and returns at once, with no
            // pause or idle wait.
            mTransport.RestoreDefaultAll(this.mAddress);
        }

        /// <summary>
        /// StatusByteChanged is raised after every read, whether or not the value changed.
        /// </summary>
        [Category("1 - Operation")]
        [Description("Reads the unit's status byte.")]
        public virtual byte ReadStatusByte()
        {
            byte statusByte = mTransport.ReadStatusByte(mAddress);
            if (StatusByteChanged != null)
            {
                StatusByteChanged(this, new StatusByteEventArgs(statusByte));
            }
            return statusByte;
        }

        /// <summary>
        /// Logs the raw word, with the address including the write bit, before wrapping it. The
        /// cached STATUS_WORD is not updated.
        /// </summary>
        [Category("1 - Operation")]
        [Description("Reads the unit's status word.")]
        public virtual QuanelinPmbusStatusWord ReadStatusWorda()
        {
            SmBusWord temp = mTransport.ReadStatusWord(mAddress);
            string msg = string.Format("Reading StatusWord for address=0x{0:x}, value=0x{1:X}", mAddress.AddressWithWriteBit, temp.EntireWord);
            Logging.LogPmbusProtocolMessage(msg);
            return new QuanelinPmbusStatusWord(temp);
        }

        /// <summary>
        /// Replaces the cached STATUS_VOUT with a fresh read and returns it; ReadStatusTemp below
        /// does the same for the temperature status.
        /// </summary>
        [Description("Reads the unit's status vout register.")]
        public virtual StatusVOut ReadStatusVOut()
        {
            mStatusVOut= StatusVOut.Create(mTransport.ReadByte(mAddress,QuanelinPmbusCommand.STATUS_VOUT)); 
            return mStatusVOut;
        }

        [Description("Reads the unit's status vout register.")]
        public virtual StatusTemperature ReadStatusTemp()
        {
            mStatusTemp = StatusTemperature.Create(mTransport.ReadByte(mAddress, QuanelinPmbusCommand.STATUS_TEMP));
            return mStatusTemp;
        }

        /// <summary>
        /// Sends PAGE first so the clear is aimed at this page. While page writes are suspended,
        /// the clear goes to whatever page the device already has selected.
        /// </summary>
        [Category("3 - Faults")]
        [Description("Clears all faults.")]
        public virtual void ClearFaults()
        {
            PAGE = mAddress.Page;
            mTransport.ClearFaults(mAddress);
        }

        /// <summary>
        /// Sends the reset as a bare command byte with no data and no PAGE write.
        /// </summary>
        public virtual void MfrRestObderen3880()
        {
            mTransport.SendByte(mAddress, QuanelinPmbusCommand.MFR_RESET_OBDEREN3880);
        }
        #region FaultLog
        public virtual void MFR_FAULT_LOG_STORE_OBDEREN2978()
        {
            mTransport.FaultLogStore(mAddress);
        }
        public virtual void MFR_FAULT_LOG_RESTORE_OBDEREN2978()
        {
            mTransport.FaultLogRestore(mAddress);
        }

        /// <summary>
        /// Clears the fault log, then pauses 100 ms before returning.
        /// </summary>
        public virtual void MFR_FAULT_LOG_CLEAR_OBDEREN2978()
        {
            mTransport.FaultLogClear(mAddress);
            Thread.Sleep(100);
        }

        /// <summary>
        /// Dispatches on the configured part type. Any type other than 2978, 2974 or 3880 throws
        /// NotImplementedException.
        /// </summary>
        public IMfrFaultLogReadResult MFR_FAULT_LOG_READ()
        {
            bool OBDEREN2974 = AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2974;
            if (AppPreferences.Instance.SingleSupportedMfrType ==eMfrType.Obderen2978)
            {
                return read2978FaultLog();
            }
            else if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2974)
            {
                return read2974FaultLog();
            }
            else if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen3880)
            {
                return read3880FaultLog();
            }
            else
            {
                throw new NotImplementedException();
            }
            
        }

        /// <summary>
        /// Reads the manufacturer status, then the log block, and pauses 500 ms before parsing the
        /// block into a 3880 log result that also keeps the raw bytes.
        /// </summary>
        private IMfrFaultLogReadResult read3880FaultLog()
        {
            var statusPmbusDataValue = mTransport.ReadCommandValue(mAddress,
                                                                   QuanelinPmbusCommand.STATUS_MFR_SPECIFIC_OBDEREN3880);
            var statusMfrSpecificObderen3880Rev20 = StatusMfrSpecificObderen3880_Rev2_0.Create(statusPmbusDataValue.ByteValue);
            bool LogPresent = statusMfrSpecificObderen3880Rev20.FAULT_LOG_PRESENT;

            PmBusDataValue logReadValue = mTransport.ReadCommandValue(mAddress, QuanelinPmbusCommand.MFR_FAULT_LOG_READ_OBDEREN3880);
            Thread.Sleep(500);
            byte[] data = logReadValue.ByteBlockValue;
            FaultLogObderen3880 log = FaultLogObderen3880.Create(data);
            return new FaultLogReadResultObderen3880(this.Chip, log, true, data);
        }

        /// <summary>
        /// Keeps only the low two bits of the log status. It then walks pages 0 to 7, reading
        /// MFR_CONFIG to build a mask of channels with high-resolution ADC; if pages 0 and 3 report
        /// it, the mask is 0x09. The walk changes PAGE and Address.Page, so the starting page is
        /// restored and the queue flushed before the log is read.
        /// </summary>
        private IMfrFaultLogReadResult read2978FaultLog()
        {
            var logStatusRegister = mTransport.ReadCommandValue(this.mAddress, QuanelinPmbusCommand.MFR_FAULT_LOG_STATUS_OBDEREN2978).ByteValue;
            logStatusRegister = (byte) (logStatusRegister & 0x03);
            PmBusDataValue logStatus = PmBusDataValue.CreateByte(logStatusRegister);

            // See what channels A/D'd low res.
            var curPage = this.Address.Page;
            byte hiResADCBitMaskField = 0;
            for (int pg = 0; pg < 8; ++pg)
            {
                this.PAGE = (byte) pg;

                var quanelinObderen2978MfrConfigDataValue = mTransport.ReadCommandValue(this.mAddress, QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2978);
                // Created with no owner; it is used only to decode the value just read.
                var obj = new QuanelinObderen2978MfrConfigDataValue(null, quanelinObderen2978MfrConfigDataValue);
                if (obj.adc_hires)
                {
                    hiResADCBitMaskField = (byte)(hiResADCBitMaskField | (1 << pg));
                }
               
            }

            var hiResADCBitMask = (e8ChannelBitMask) hiResADCBitMaskField;
            PAGE = curPage;
            FlushWrites();

            PmBusDataValue data = mTransport.ReadCommandValue(mAddress, QuanelinPmbusCommand.MFR_FAULT_LOG_READ_OBDEREN2978);
            Thread.Sleep(500);
            
            var ramLogLocked = (logStatus.ByteValue & (byte) eLogStatus.RamLogLocked) == (byte) eLogStatus.RamLogLocked;
            byte[] byteBlock = data.ByteBlockValue;
            FaultLogObderen2978 log = FaultLogObderen2978.Create(byteBlock);
            return new FaultLogReadResultObderen2978(this.Chip, log, true, ramLogLocked, hiResADCBitMask, byteBlock);
        }


        /// <summary>
        /// Same sequence as the 2978 reader, without the page walk or the ADC mask. PAGE is
        /// rewritten with the current page, and every raw byte is traced with its index and hex
        /// value before parsing.
        /// </summary>
        private IMfrFaultLogReadResult read2974FaultLog()
        {
            var logStatusRegister = mTransport.ReadCommandValue(this.mAddress, QuanelinPmbusCommand.MFR_FAULT_LOG_STATUS_OBDEREN2978).ByteValue;
            logStatusRegister = (byte)(logStatusRegister & 0x03);
            PmBusDataValue logStatus = PmBusDataValue.CreateByte(logStatusRegister);

            var curPage = this.Address.Page;
            this.PAGE = curPage;
            FlushWrites();

            PmBusDataValue data = mTransport.ReadCommandValue(mAddress, QuanelinPmbusCommand.MFR_FAULT_LOG_READ_OBDEREN2978);
            Thread.Sleep(500);
            var ramLogLocked = (logStatus.ByteValue & (byte)eLogStatus.RamLogLocked) == (byte)eLogStatus.RamLogLocked;
            byte[] byteBlock = data.ByteBlockValue;
            Trace.WriteLine("Raw Data Log Bytes:");
            for (int i = 0; i < byteBlock.Length; i++)
            {
                Trace.WriteLine(string.Format("[{0:G03}]: 0x{1:X02}", i, byteBlock[i]));
            }

            FaultLogObderen2974 log = FaultLogObderen2974.Create(byteBlock);
            return new FaultLogReadResultObderen2974(this.Chip, log, true, ramLogLocked,  byteBlock);
        }
        #endregion
        
        #endregion




        #region IPmbusDeviceCommands Members

        /// <summary>
        /// For paged commands, sends PAGE first unless page writes are suspended, then reads. A
        /// FormatException from the transport is traced and rethrown as a FormatException naming
        /// the command and its code, with the original kept as the inner exception.
        /// </summary>
        public virtual PmBusDataValue ReadCommandValue(QuanelinPmbusCommand cmd)
        {
            try
            {
                if (!cmd.Global)
                {
                    PAGE = Address.Page;
                }
                PmBusDataValue temp = mTransport.ReadCommandValue(mAddress, cmd);
                if (cmd.Equals(QuanelinPmbusCommand.READ_VOUT))
                {
                    mLastVOut = temp.GetLinearFloatValue16(mLinearExponent);
                }
                return temp;
            }
            catch (System.FormatException e)
            {
                var msg = string.Format("NACK reading command: {0} (0x{1:X2})", cmd.Name, cmd.Command);
                Trace.WriteLine(msg);
                throw new FormatException(msg, e);
            }
        }

        public virtual void WriteCommandValue(QuanelinPmbusCommand cmd, PmBusDataValue value)
        {
            WriteCommandValue(cmd,value,mAddress);
        }

        /// <summary>
        /// For paged commands, PAGE is first set to the target address's page, which also rewrites
        /// this page's Address.Page. Store and restore commands are followed by a one-second pause.
        /// </summary>
        public virtual void WriteCommandValue(QuanelinPmbusCommand cmd, PmBusDataValue value, PmBusAddress addr)
        {
            if (!cmd.Global)
            {
                PAGE = addr.Page;
            }
            mTransport.WriteCommandValue(addr, cmd, value);

            if (cmd.Equals(QuanelinPmbusCommand.STORE_USER_ALL) || cmd.Equals(QuanelinPmbusCommand.RESTORE_USER_ALL))
            {
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Writes at once, with no PAGE write and no store/restore pause.
        /// </summary>
        public void WriteCommandValueRaw(QuanelinPmbusCommand cmd, PmBusDataValue value)
        {
            mTransport.WriteCommandValueRaw(mAddress, cmd, value);
        }

        /// <summary>
        /// Chooses a streaming read operation by data type. Word and both linear float types get a
        /// word operation, byte types get a byte operation, and any other type throws
        /// NotImplementedException.
        /// </summary>
        public CommandOperation GetReadCommandValueOperation(IDevicePage page, QuanelinPmbusCommand cmd, object tag, FieldValuePair fvp, StreamingCommandProcessor.CommandProcessedHandler doneHandler)
        {
            switch (cmd.DataType)
            {
                case PmBusDataValue.eDataType.Word:
                case PmBusDataValue.eDataType.LinearFloat5_11:
                case PmBusDataValue.eDataType.LinearFloat16:
                    return new ReadWordCommandOperation(page, cmd, fvp, tag, doneHandler);
                case PmBusDataValue.eDataType.Byte:
                    return new ReadByteCommandOperation(page, cmd, fvp, tag, doneHandler);
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Writes the byte 0x55 to MFR_SPECIFIC_01 at once, with no PAGE write.
        /// </summary>
        public void EnableRegisterWrites()
        {
            mTransport.WriteCommandValue(mAddress, QuanelinPmbusCommand.MFR_SPECIFIC_01, PmBusDataValue.CreateByte(0x55));
        }

        #endregion

        /// <summary>
        /// Copies delay count, action and retry from the second response into the first, then
        /// writes the first through its own Write.
        /// </summary>
        public void SetFaultResponse(IPmbusFaultResponse response, IPmbusFaultResponse faultResponse)
        {
            response.delay_count = faultResponse.delay_count;
            response.action = faultResponse.action;
            response.retry = faultResponse.retry;
            response.Write(response);
        }

        public virtual void FlushWrites()
        {
            this.mFlushWrites();
        }




        /// <summary>
        /// Changes only the PCore bit of the cached test word and writes the whole word raw. From
        /// the unset marker the word starts at 0x0080, so enabling writes 0x0080 and disabling
        /// writes 0x0000. The address-8 bit set by mEnableAddr8 is kept, because both methods share
        /// mLastTest0Val.
        /// </summary>
        public void mEnablePCore(bool enable)
        {
            // Make sure the running val is the same as the eepromed value
            if (mLastTest0Val == (ushort)0xFFFF)
            {
                mLastTest0Val = 0x0080;
            }
            if (enable)
            {
                mLastTest0Val |= mEnablePCoreBit;
            }
            else
            {
                mLastTest0Val = (ushort)(mLastTest0Val & ~mEnablePCoreBit);   
            }
            WriteCommandValueRaw(QuanelinPmbusCommand.OBDEREN2978_MFR_TEST0, PmBusDataValue.CreateWord(mLastTest0Val));
        }

        public static float[] NomChanVoltages
        {
            get
            {
                return _nomChanVoltages;
            }
        }

        /// <summary>
        /// Same scheme for the address-8 bit: from the unset marker, enabling writes 0x0084 and
        /// disabling writes 0x0080. These raw writes are immediate, so the FlushWrites calls around
        /// them only drain queued float writes.
        /// </summary>
        public void mEnableAddr8(bool enable)
        {
            // Make sure the running val is the same as the eepromed value
            if (mLastTest0Val == (ushort)0xFFFF)
            {
                mLastTest0Val = 0x0080;
            }
            if (enable)
            {
                mLastTest0Val |= mAddr8Bit;     
            }
            else
            {
                mLastTest0Val = (ushort)(mLastTest0Val & ~mAddr8Bit);
            }
            WriteCommandValueRaw(QuanelinPmbusCommand.OBDEREN2978_MFR_TEST0,PmBusDataValue.CreateWord(mLastTest0Val));
        }

        /// <summary>
        /// Edits the cached FPGA control word, then sends it with this page's address temporarily
        /// switched to the debug seven-bit address. The finally puts the original seven-bit address
        /// back even if a write throws. Status checking is off only around the control-word write.
        /// </summary>
        public void SetFPGADebugBits(eFpgaDebugBit bits, bool set)
        {
            if (set)
            {
                presentFpgaDebugVal |= (ushort)bits;    
            }
            else
            {
                presentFpgaDebugVal &= (ushort)~bits;

            }
            var addr = this.Address.SevenBitAddress;
            this.Address.SevenBitAddress = DebugFPGA7BitAddress;
            try
            {
                mEnableAddr8(true);
                CheckStatusAfterEachCommand = false;
                WriteCommandValueRaw(QuanelinPmbusCommand.OBDEREN2978_MFR_CONTROL_ENABLE, PmBusDataValue.CreateWord(presentFpgaDebugVal));
                CheckStatusAfterEachCommand = true;
                mEnableAddr8(false);
                FlushWrites();
            }
            finally
            {
                this.Address.SevenBitAddress = addr;
            }

        }

        /// <summary>
        /// Puts the chip into a fixed test configuration. When this object is on page 0, global
        /// MFR_CONFIG_ALL bits and FPGA controls are set. Each of pages 0 to 7 then gets nominal
        /// voltage, margins, limits and fault responses, then input and temperature limits follow,
        /// and finally every page is cycled off and on with faults cleared. An exception stops the
        /// sequence part way; afterwards status checking and change-only sending are both left
        /// true, whatever they were before.
        /// </summary>
        public virtual void ReInitialize()
        {
            
           
            byte oldDevicePage = this.Address.Page;
            try
            {
                ReadStateFromDevice();

                // Test mode is switched on through the debug address before any other write in the
                // sequence.
                mEnableTestMode(true);
                CheckStatusAfterEachCommand = false;
                SendDataOnChangeOnly=false;
               
                // The global block runs only when this object's page is 0.
                if (this.Address.Page == 0)
                {
                    OBDEREN2978_MFR_CONFIG_ALL.FaultLogEnabled = false;
                    OBDEREN2978_MFR_CONFIG_ALL.PecEnabled = false;
                    OBDEREN2978_MFR_CONFIG_ALL.VinenWpuDisable = false;
                    OBDEREN2978_MFR_CONFIG_ALL.LongerPmbusTimeout = mUseLongPmbusTimeout;

                    OBDEREN2978_MFR_CONFIG_ALL.Control0IsActiveHi = true;
                    OBDEREN2978_MFR_CONFIG_ALL.Control1IsActiveHi = true;
                    OBDEREN2978_MFR_CONFIG_ALL.VinShareEnable = true;

                    OBDEREN2978_MFR_CONFIG_ALL.Write();
                    // The page mask is written to 0xFF; the mute and control-word writes that
                    // follow are made between setting and clearing the address-8 bit.
                    WriteCommandValue(QuanelinPmbusCommand.MFR_PAGE_FF_MASK_OBDEREN2978, PmBusDataValue.CreateByte(0xFF));
                    mEnableAddr8(true);
                    WriteCommandValueRaw(QuanelinPmbusCommand.OBDEREN2978_F0_MUTE, PmBusDataValue.CreateWord(0));
                    mEnablePCore(true);
                    WriteCommandValueRaw(QuanelinPmbusCommand.OBDEREN2978_MFR_CONTROL_ENABLE, PmBusDataValue.CreateWord(0xC0FF));
                    
                    
                    
                    mEnableAddr8(false);
                    Address.Page = oldDevicePage;
                    mEnableAddr8(false);
                    FlushWrites();

                    // These raw writes send 5.11 encodings of zero on the current page, without
                    // PAGE.
                    WriteCommandValueRaw(QuanelinPmbusCommand.MFR_WATCHDOG_T_OBDEREN2978,
                                                  PmBusDataValue.CreateLinearFloat5_11(0));
                    WriteCommandValueRaw(QuanelinPmbusCommand.MFR_WATCHDOG_T_FIRST_OBDEREN2978,
                                                  PmBusDataValue.CreateLinearFloat5_11(0));
                    WriteCommandValueRaw(QuanelinPmbusCommand.MFR_POWERGOOD_ASSERTION_DELAY_OBDEREN2978,
                                                  PmBusDataValue.CreateLinearFloat5_11(0));
                    WriteCommandValueRaw(QuanelinPmbusCommand.MFR_RESTART_DELAY_OBDEREN2978,
                                                  PmBusDataValue.CreateLinearFloat5_11(0));
                 
                
                }

                SendDataOnChangeOnly = false;

                // Per-page setup. Each PAGE assignment moves both the device and Address.Page, so
                // every call inside the loop targets page i.
                for (int i = 0; i <= 7; ++i)
			    {
				    PAGE = (byte) i;

				    WriteCommandValueRaw(QuanelinPmbusCommand.MFR_VOUT_DISCHARGE_THRESHOLD_OBDEREN2978, PmBusDataValue.CreateLinearFloat5_11(2.0f));
				    PokeReg_8(0x10, 0x1F4);

				    // Written at once, then the queue is flushed before the MFR_CONFIG bits below
				    // are set.
				    ON_OFF_CONFIG=QuanelinOnOffConfigDataValue.Create(true,true,true, true,false);
                    FlushWrites();

                    // The MFR_CONFIG fields are set on the shared config object and sent together
                    // by its Write.
                    OBDEREN2978_MFR_CONFIG.adc_hires = false;
                    OBDEREN2978_MFR_CONFIG.dac_gain = useDacGain2_5;
                    OBDEREN2978_MFR_CONFIG.DacMode0 = false;
                    OBDEREN2978_MFR_CONFIG.DacMode1 = false;
                    OBDEREN2978_MFR_CONFIG.dac_polarity = false;
                    OBDEREN2978_MFR_CONFIG.servo_continuous = true;
                    OBDEREN2978_MFR_CONFIG.servo_on_warn = false;
                    OBDEREN2978_MFR_CONFIG.controln_sel = false;
                    OBDEREN2978_MFR_CONFIG.voen_wpd_en = false;
                    OBDEREN2978_MFR_CONFIG.voen_wpu_en = false;
                    OBDEREN2978_MFR_CONFIG.supervisor_resolution = _supervisorIsLoRes;

                    OBDEREN2978_MFR_CONFIG.Write();

                    
                    
                    OPERATION = eOperation.On;
                    WRITE_PROTECT = eWriteProtect.EnableAllWrites;
                    
                        // Nominal voltage for this page. For page 2 it is 2.0 V, giving a delta of
                        // 0.1 V, VOUT_MAX 2.2 V, margins of 2.1 V and 1.9 V, and power-good on and
                        // off levels of 0.8 V and 0.4 V.
                        var vout = NomChanVoltages[(int) Address.Page];

                    var delta = vout*.05f;

                    // VOUT_COMMAND and the margins are written at once, while VOUT_MAX is queued
                    // and sent by the FlushWrites below.
                    VOUT_COMMAND = vout;
                    VOUT_MAX = vout * 1.1F;
                    VOUT_MARGIN_HIGH = vout + delta;
                    VOUT_MARGIN_LOW = vout - delta;
                    FlushWrites();

                    VOUT_OV_FAULT_LIMIT = 7.0f;
                    FlushWrites();
                    VOUT_OV_WARN_LIMIT = 7.0f;
                    FlushWrites();

                    // Fault responses are changed on the shared response object and written at
                    // once, unlike the queued limits around them.
                    VOutOVFaultResponse.action = eFaultShutdownAction.Deglitched_Off;
                    VOutOVFaultResponse.Write(VOutOVFaultResponse);

                    VOUT_UV_WARN_LIMIT = 0.0f;
                    FlushWrites();

                    VOutUVFaultResponse.action = eFaultShutdownAction.Ignore;
                    VOutUVFaultResponse.Write(VOutUVFaultResponse);


                    VOUT_UV_FAULT_LIMIT = 0.0F;
                    POWER_GOOD_ON = vout*.4f;
                    POWER_GOOD_OFF = vout*.2f;

                    TON_DELAY = 0.0f;
                    TON_RISE = 10.0f;
                    TON_MAX_FAULT_LIMIT = 30.0f;
                    FlushWrites();

                    TOnMaxFaultResponse.action = eFaultShutdownAction.Ignore;
                    TOnMaxFaultResponse.Write(TOnMaxFaultResponse);

                    TOFF_DELAY = 0.0f;
                    FlushWrites();

                    // The propagate registers are written without PAGE, on the page selected at
                    // the top of this iteration.
                    PropagateFaultsToFaultBN0 = false;
                    PropagateFaultsToFaultBN1 = false;
                    FlushWrites();
                    // Faults raised during reconfiguration are cleared between two state reads, so
                    // the second read reflects the device after the clear.
                    ReadStateFromDevice();
                    ClearFaults();
                    Thread.Sleep(1);
                    ReadStateFromDevice();
                    WriteCommandValue(QuanelinPmbusCommand.MFR_PWRGD_EN_OBDEREN2978, PmBusDataValue.CreateWord(0xFF));

                }

                // These retry, input and temperature settings run after the loop, so they go to
                // the page the last iteration selected, page 7. The queued values among them are
                // sent by the flush that follows the OT fault limit.
                MfrRetryInterval = 15.0f;

                VIN_ON_LEVEL = 3.00f;
                VIN_OFF_LEVEL = 1.00f;

                VIN_OV_FAULT_LIMIT = 15.0f;
                VIN_OV_WARN_LIMIT = 15.0f;

                VIN_UV_FAULT_LIMIT = 0.0f;
                VIN_UV_WARN_LIMIT = 0.0f;

                VInOVFaultResponse.action = eFaultShutdownAction.Ignore;
                VInOVFaultResponse.Write(VInOVFaultResponse);
                VInUVFaultResponse.action = eFaultShutdownAction.Ignore;
                VInUVFaultResponse.Write(VInUVFaultResponse);

                OT_FAULT_LIMIT = 100.0f;
                FlushWrites();

                OTFaultResponse.action = eFaultShutdownAction.Ignore;
                OTFaultResponse.Write(OTFaultResponse);

                OT_WARN_LIMIT = 100.0f;
                UT_WARN_LIMIT = 0.0f;
                UT_FAULT_LIMIT = 0.0f;
                FlushWrites();
                UTFaultResponse.action = eFaultShutdownAction.Ignore;
                UTFaultResponse.Write(UTFaultResponse);

                // This second retry value is only queued. It is sent by the first FlushWrites of
                // the next loop, after PAGE has moved to 0, so 15.0 goes to page 7 and 1.0 goes to
                // page 0.
                MfrRetryInterval = 1.0f;
                WriteCommandValue(QuanelinPmbusCommand.MFR_DAC_OBDEREN2978, PmBusDataValue.CreateWord(0));
                WriteCommandValue(QuanelinPmbusCommand.MFR_WATCHDOG_T_OBDEREN2978, PmBusDataValue.CreateWord(QuanelinNumberTransforms.FloatingPointToLinearWord5_11(0.0f)));
                WriteCommandValue(QuanelinPmbusCommand.MFR_WATCHDOG_T_FIRST_OBDEREN2978, PmBusDataValue.CreateWord(QuanelinNumberTransforms.FloatingPointToLinearWord5_11(0.0f))); 

                
                // Cycles each page off and back on, clearing faults in between. After 60 ms every
                // page's faults are cleared once more.
                for (int i = 0; i <= 7; ++i)
                {
                    PAGE = (byte) i;
                    OPERATION = eOperation.ImmediateOff;
                    FlushWrites();
                    ClearFaults();
                    OPERATION = eOperation.On;

                }
                Thread.Sleep(60);
                for (int i = 0; i <= 7; ++i)
                {
                    PAGE = (byte) i;
                    ClearFaults();

                }

                // Puts the device and Address back on the starting page before the finally block
                // runs.
                PAGE = oldDevicePage;
            }
            catch (Exception)
            {
                // The reset is best effort; if it stops part way, this page's address is put back.
                Address.Page = oldDevicePage;
            }
            finally
            {
                CheckStatusAfterEachCommand = true;
                SendDataOnChangeOnly = true;
                
            }
            // Runs outside the try, on the original page.
            ClearFaults();
        }

        /// <summary>
        /// Writes one of two fixed words to the FPGA select register while this page's address
        /// holds the debug seven-bit address. The finally restores the original address even if the
        /// write throws.
        /// </summary>
        private void mEnableTestMode(bool enable)
        {
            var addr7 = mAddress.SevenBitAddress;
            mAddress.SevenBitAddress=DebugFPGA7BitAddress;
            var value = (ushort) (enable? 0x0036 : 0x33);
            try
            {
                WriteCommandValueRaw(QuanelinPmbusCommand.OBDEREN2978_FPGA_ASEL, PmBusDataValue.CreateWord(value));
                FlushWrites();
            }
            finally
            {
                mAddress.SevenBitAddress=addr7;
            }
        }

        /// <summary>
        /// Updates the cached exponent before writing VOUT_MODE, so later encodes use it even if
        /// the write fails. mHaveReadExponent is not changed, so if no exponent had been read yet,
        /// the next lazy read replaces this value with the device's.
        /// </summary>
        public virtual void SetVOutModeAndExponent(eVoutMode mode, int exponent)
        {
            mLinearExponent = exponent;
            if (mLinearExponent == 0)
            {
                Debug.WriteLine("break");
            }
            PmBusDataValue temp = PmBusDataValue.CreateVOutMode(mode,exponent);
            mTransport.WriteCommandValue(mAddress, QuanelinPmbusCommand.VOUT_MODE,temp);
        }

        /// <summary>
        /// Reads VOUT_MODE without PAGE and decodes mode and exponent from its byte. The cached
        /// exponent is not updated.
        /// </summary>
        public virtual void ReadVOutModeAndExponent(ref eVoutMode mode, ref int exponent)
        {
            PmBusDataValue temp = PmBusDataValue.CreateByte(mTransport.ReadCommandValue(mAddress,QuanelinPmbusCommand.VOUT_MODE).ByteValue);
            mode = temp.VoutModeData.Mode;
            exponent = temp.VOutExponentValue;
        }

        /// <summary>
        /// Casts the register byte straight to eWriteProtect. A byte that matches no member comes
        /// back as an unnamed enum value.
        /// </summary>
        public eWriteProtect WRITE_PROTECT
        {
            get
            {
                PmBusDataValue temp = mTransport.ReadCommandValue(mAddress, QuanelinPmbusCommand.WRITE_PROTECT);
                return (eWriteProtect)temp.ByteValue;
            }

            set
            {
                PmBusDataValue temp = new PmBusDataValue((byte)value);
                mTransport.WriteCommandValue(mAddress, QuanelinPmbusCommand.WRITE_PROTECT, temp);
            }
        }




        /// <summary>
        /// Uses the cached status word from the last ReadStateFromDevice, not a fresh read;
        /// PowerGoodIsOn below works the same way.
        /// </summary>
        public virtual bool IsOutputEnabled()
        {
            return !mStatusWord.Off;
        }

        /// <summary>
        /// The getter reads the device's PAGE register. The setter stores the page in Address and
        /// writes it, unless SuspendPageWrites is set, in which case both steps are skipped.
        /// </summary>
        public byte PAGE
        {
            get
            {
                PmBusDataValue temp = mTransport.ReadCommandValue(mAddress, QuanelinPmbusCommand.PAGE);
                return temp.ByteValue;
            }
            set
            {
                if (!_suspendPageWrites)
                {
                    Address.Page = value;
                    PmBusDataValue temp = new PmBusDataValue(value);
                    mTransport.WriteCommandValue(mAddress, QuanelinPmbusCommand.PAGE, temp); 
                }
            }
        }

        

        public bool SuspendPageWrites
        {
            set { _suspendPageWrites=value; }
            get { return _suspendPageWrites; }
        }

        /// <summary>
        /// Word read of any command, with optional address-8 toggling around it. The flushes before
        /// and after drain queued float writes.
        /// </summary>
        public ushort PeekReg_8(QuanelinPmbusCommand cmd, bool EnableDisableAddr8)
        {
            if (EnableDisableAddr8)
                mEnableAddr8(true);
            FlushWrites();
            PmBusDataValue temp = mTransport.ReadCommandValue(mAddress, cmd);
            if (EnableDisableAddr8)
                mEnableAddr8(false);
            FlushWrites();
            return temp.WordValue.EntireWord;
        }
        
        public ushort PeekReg_8(QuanelinPmbusCommand cmd)
        {
            return PeekReg_8(cmd, true);
        }

        public ushort PeekReg_8(byte cmd)
        {
            return PeekReg_8(cmd,true);
        }

        /// <summary>
        /// Builds a word command for the raw code and reads it raw, without PAGE. With the flag
        /// true, the address-8 bit is set for the read only.
        /// </summary>
        public ushort PeekReg_8(byte cmd, bool EnableDisableAddr8)
        {
            if (EnableDisableAddr8)
                mEnableAddr8(true);
            FlushWrites();
            PmBusDataValue temp = mTransport.ReadCommandValueRaw(mAddress, new QuanelinPmbusCommand(cmd, 0x02, "", "", PmBusDataValue.eDataType.Word, false));
            if (EnableDisableAddr8)
                mEnableAddr8(false);
            FlushWrites();
            return temp.WordValue.EntireWord;

        }

        /// <summary>
        /// Always toggles the address-8 bit around a raw word write to the given code. ReInitialize
        /// uses it once per page.
        /// </summary>
        public void PokeReg_8(byte cmd, ushort val)
        {
            mEnableAddr8(true);
            FlushWrites();
            QuanelinPmbusCommand newCommand = new QuanelinPmbusCommand(cmd, 0x02, "", "", PmBusDataValue.eDataType.Word, false);
            mTransport.WriteCommandValueRaw(mAddress, newCommand, PmBusDataValue.CreateWord(val));
            mEnableAddr8(false);
            FlushWrites();
        }

        /// <summary>
        /// Raw word write with optional address-8 toggling, mirroring the PeekReg_8 readers.
        /// </summary>
        public void PokeReg_8(QuanelinPmbusCommand cmd, ushort val, bool EnableDisableAddr8)
        {
            if (EnableDisableAddr8)
                mEnableAddr8(true);
            FlushWrites();
            mTransport.WriteCommandValueRaw(mAddress, cmd, PmBusDataValue.CreateWord(val));
            if (EnableDisableAddr8)
                mEnableAddr8(false);
            FlushWrites();
        }



        public void PokeReg_8(QuanelinPmbusCommand cmd, ushort val)
        {
            PokeReg_8(cmd, val,true);
        }

        /// <summary>
        /// Reads and writes at once without PAGE. The setter sends the value's own PmbusDataValue.
        /// </summary>
        public QuanelinOnOffConfigDataValue ON_OFF_CONFIG
        {
            get
            {
                PmBusDataValue temp = mTransport.ReadCommandValue(mAddress, QuanelinPmbusCommand.ON_OFF_CONFIG);
                return temp.OnOffConfigValue;
            }
            set
            {
                mTransport.WriteCommandValue(mAddress, QuanelinPmbusCommand.ON_OFF_CONFIG, value.PmbusDataValue);
            }
        }

        /// <summary>
        /// Both flags live on the transport, so a change here affects every user of that transport.
        /// </summary>
        public bool CheckStatusAfterEachCommand
        {
            get { return mTransport.CheckStatusAfterEachCommand; }
            set { mTransport.CheckStatusAfterEachCommand = value; }
        }

        public bool SendDataOnChangeOnly
        {
            get { return mTransport.SendDataOnChangeOnly; }
            set { mTransport.SendDataOnChangeOnly = value; }
        }

        public StatusVOut STATUS_VOUT
        {
            get { return mStatusVOut; }
        }
        public StatusWord STATUS_WORD
        {
            get { return mStatusWord; }
        }
 
        public QuanelinObderen2978MfrConfigDataValue OBDEREN2978_MFR_CONFIG {
            get { return mObderen2978MfrConfigDataValue; }
        }


        public bool TransmitBadPEC {
            get { return mTransport.TransmitBadPEC; }
            set { mTransport.TransmitBadPEC = value; }
        }


        /// <summary>
        /// Setting writes the PEC bit through MFR_CONFIG_ALL first and switches the transport
        /// afterwards, so that write still uses the previous PEC state.
        /// </summary>
        public bool UsePec {
            get { return mTransport.UsePec;}
            set
            {
                OBDEREN2978_MFR_CONFIG_ALL.PecEnabled = value; OBDEREN2978_MFR_CONFIG_ALL.Write(); mTransport.UsePec = value; }
        }
        public QuanelinObderen2978MfrConfigAllDataValue OBDEREN2978_MFR_CONFIG_ALL {
            get { return mObderen2978MfrConfigAllDataValue; }
        }

        public float TOFF_MAX_WARN_LIMIT {
            get { return mReadFloatValue(QuanelinPmbusCommand.TOFF_MAX_WARN_LIMIT); }
            set { mWriteFloatValue(value, QuanelinPmbusCommand.TOFF_MAX_WARN_LIMIT); }
        }

        public bool StatusKnown
        {
            get { return _workingConfig.StatusKnown; }
        }

        public StatusCml STATUS_CML
        {
            get { return mStatusCml;}
        }
        public StatusTemperature STATUS_TEMP
        {
            get { return mStatusTemp; }
        }
        public StatusInput STATUS_INPUT
        {
            get { return mStatusInput; }
        }

        public StatusIOut STATUS_IOUT
        {
            get { return mStatusIOutPOut; }
        }


        public bool PowerGoodIsOn
        {
            get { return !mStatusWord.PowerNotGood; }
        }

        /// <summary>
        /// Last decoded output voltage from a READ_VOUT read or TelemetryIOutViaVOut; it stays 0
        /// until one of them runs.
        /// </summary>
        public double LastVout
        {
            get { return mLastVOut; }
        }

        public IDC590Lib GetDc590()
        {
            return mTransport.I2CTransport;
        }

        /// <summary>
        /// Sends PAGE for this object's page, unless page writes are suspended.
        /// </summary>
        public void SendPage()
        {
            PAGE = Address.Page;
        }

        public eChanFaultGroup ChanFaultGroup
        {
            get { return mChanFaultGroup; }
            set
            {
                mChanFaultGroup = value;
            }
        }

        [Browsable(false)]
        public PmBusAddress Address
        {
            get { return mAddress; }
            set { mAddress = value; }
        }

        /// <summary>
        /// ORs together the channel faults of the cached detail registers, gated by the same status
        /// word bits ReadStateFromDevice used, so only registers refreshed by that call are
        /// consulted. With only the Input bit set, the result is the input register's faults alone.
        /// </summary>
        public virtual eChannelFaults ChannelFaults {
            
            get {
			    eChannelFaults result = eChannelFaults.None;

				if(mAlwaysReadFullState || mStatusWord.AnyFaults){
					if(mAlwaysReadFullState || mStatusWord.VOut){
						result |= mStatusVOut.GetChannelFaults();
					}
					if(mAlwaysReadFullState || mStatusWord.Input){
						result |= mStatusInput.GetChannelFaults();
					}
					if(mAlwaysReadFullState || mStatusWord.Mfr){
                        result |= mfrFaults();
					}
					if(mAlwaysReadFullState || mStatusWord.IOutPOut){
						result |= mStatusIOutPOut.GetChannelFaults();
					}
					if(mAlwaysReadFullState || mStatusWord.Cml){
						result |= mStatusCml.GetChannelFaults();
					}
					if(mAlwaysReadFullState || mStatusWord.Temperature){
						result |= mStatusTemp.GetChannelFaults();
					}
				}
				return result;
			}
		}

        /// <summary>
        /// Uses the 2978 status for that type and the 3880 revision 2.0 status for that
        /// configuration. Any other configuration adds no manufacturer faults.
        /// </summary>
        private eChannelFaults mfrFaults()
        {
            eChannelFaults retVal = eChannelFaults.None;
            if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2978)
            {
                retVal = mStatuMfr.GetChannelFaults();
            }
            else if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen3880 &&  AppPreferences.Instance.SingleSupportedObderen3880Rev == eObderen3880Rev.Obderen3880Rev2_0)
            {
                retVal = mStatusMfrSpecificObderen3880_20.GetChannelFaults();
            }
            return retVal;
        }

        /// <summary>
        /// Each getter returns the response object created in the constructor. Each setter writes
        /// the supplied response through that object rather than replacing it.
        /// </summary>
        public virtual IPmbusFaultResponse VOutOVFaultResponse {
            get { return mVOutOVFaultResponseBase; } set { mVOutOVFaultResponseBase.Write(value);  }
        }
        public virtual IPmbusFaultResponse VOutUVFaultResponse {
            get { return mVOutUVFaultResponseBase; } set { mVOutUVFaultResponseBase.Write(value); }
        }
        public virtual IPmbusFaultResponse VInOVFaultResponse {
            get { return mVInOVFaultResponseBase; } set { mVInOVFaultResponseBase.Write(value); }
        }
        public virtual IPmbusFaultResponse VInUVFaultResponse {
            get { return mVInUVFaultResponseBase; } set { mVInUVFaultResponseBase.Write(value); }
        }
        public virtual IPmbusFaultResponse UTFaultResponse {
            get { return mUTFaultResponseBase; } set { mUTFaultResponseBase.Write(value); }
        }
        public virtual IPmbusFaultResponse TOnMaxFaultResponse {
            get { return mTonMaxFaultResponse; } set { mTonMaxFaultResponse.Write(value); }
        }
        public virtual IPmbusFaultResponse OTFaultResponse {
            get { return mOTFaultResponseBase; } set { mOTFaultResponseBase.Write(value); }
        }

        /// <summary>
        /// True when any flag in the mask is present, so a mask of two flags matches if either one
        /// is set.
        /// </summary>
        public bool IsChannelFaulted(eChannelFaults faultMask)
        {
            return (ChannelFaults & faultMask) != 0;
        }

        /// <summary>
        /// Unlike the PeekReg_8 helpers, this read goes through ReadCommandValue, with its page
        /// handling and NACK wrapping, and leaves the address-8 bit alone.
        /// </summary>
        public ushort PeekReg_7_word(byte cmd)
        {
            QuanelinPmbusCommand newCommand = new QuanelinPmbusCommand(cmd, 0x02, "", "", PmBusDataValue.eDataType.Word);
            return ReadCommandValue(newCommand).WordValue.EntireWord;

        }

        public override void Delete()
        {
            throw new System.Exception("The method or operation is not supported.");
        }

        /// <summary>
        /// Queues only; nothing is sent until mFlushWrites runs.
        /// </summary>
        protected void mWriteFloatValue(float value, QuanelinPmbusCommand cmd)
        {
            mCommandsToWrite.Add(new WriteValueCommand(cmd, value));
        }
        /// <summary>
        /// Sets the skip flag for this one flush only. mFlushWrites empties the queue whether or
        /// not it sent anything.
        /// </summary>
        public void FlushIfNotEmpty()
        {
            this.mFlushOnlyIfNotEmpty = true;
            mFlushWrites();
            this.mFlushOnlyIfNotEmpty = false;
        }
        /// <summary>
        /// Sends queued values in order without PAGE, encoding LinearFloat16 entries with the
        /// current exponent and 5.11 entries directly; any other type throws
        /// NotImplementedException. The queue is cleared after the loop, also when sending was
        /// skipped. If a write throws, the clear is not reached and every entry, including those
        /// already sent, stays queued.
        /// </summary>
        protected void mFlushWrites()
        {
            if (this.mFlushOnlyIfNotEmpty && mCommandsToWrite.Count == 1 && mCommandsToWrite[0].Command.Equals(QuanelinPmbusCommand.PAGE))
            {
            }
            else
            {
                foreach (WriteValueCommand itr in mCommandsToWrite)
                {
                    if (itr.Command.DataType == PmBusDataValue.eDataType.LinearFloat16)
                    {
                        // Uses mLinearExponent as it stands, with no lazy read, so a flush before
                        // the exponent has been read encodes with the preference default.
                        PmBusDataValue temp2 = PmBusDataValue.CreateLinearFloat16(itr.Value, mLinearExponent);
                        var msg = string.Format("Writing 5.11 Float Value, cmd={0},address=0x{1:X},value={2}(0x{3:X})",
                                                itr.Command.Name, mAddress.AddressWithWriteBit, temp2, temp2.WordValue.EntireWord);
                        Logging.LogPmbusProtocolMessage(msg);
                        mTransport.WriteCommandValue(mAddress, itr.Command, temp2);
                    }
                    else if (itr.Command.DataType == PmBusDataValue.eDataType.LinearFloat5_11)
                    {
                        PmBusDataValue temp2 = PmBusDataValue.CreateLinearFloat5_11(itr.Value);
                        mTransport.WriteCommandValue(mAddress, itr.Command, temp2);
                    }
                    else
                    {
                        throw new NotImplementedException();
                    }
                }
            }
            mCommandsToWrite.Clear();
        }
        /// <summary>
        /// Reads a register at once and decodes it by data type. LinearFloat16 fetches the exponent
        /// once first, 5.11 needs no exponent and is logged with its raw word, and anything else
        /// throws NotImplementedException.
        /// </summary>
        protected float mReadFloatValue(QuanelinPmbusCommand cmd)
        {
            PmBusDataValue temp;
            if (cmd.DataType== PmBusDataValue.eDataType.LinearFloat16)
            {
                if (!mHaveReadExponent)
                {
                    mLinearExponent = mReadLinearExponent();
                    if (mLinearExponent == 0)
                    {
                        Debug.WriteLine("break");
                    }
                    mHaveReadExponent = true;
                }
                temp = mTransport.ReadCommandValue(mAddress, cmd);
                return temp.GetLinearFloatValue16(mLinearExponent);
            }
            else if (cmd.DataType== PmBusDataValue.eDataType.LinearFloat5_11)
            {
                temp = mTransport.ReadCommandValue(mAddress, cmd);
                var result = temp.LinearFloatValue5_11;
                var msg = string.Format("Reading 5.11 Float Value, cmd={0},address=0x{1:X},value={2}(0x{3:X})",
                    cmd.Name, mAddress.AddressWithWriteBit, result, temp.WordValue.EntireWord);
                Logging.LogPmbusProtocolMessage(msg);
                return result;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Reads VOUT_MODE without PAGE, marks the exponent as read, and converts the byte through
        /// BitsToSignedInt with the arguments 0x04 and 0x05.
        /// </summary>
        protected virtual int mReadLinearExponent()
        {
            PmBusDataValue linearExponent =mTransport.ReadCommandValue(mAddress, QuanelinPmbusCommand.VOUT_MODE);
            Debug.Assert(linearExponent != null);
            mHaveReadExponent = true;
            return (QuanelinNumberTransforms.BitsToSignedInt(linearExponent.ByteValue, 0x04, 0x05));
        }
#region ICustomTypeDescriptor Members

        /// <summary>
        /// Returns the attributes of this instance through TypeDescriptor.
        /// </summary>
        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetComponentName()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public TypeConverter GetConverter()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public EventDescriptor GetDefaultEvent()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public object GetEditor(Type editorBaseType)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public EventDescriptorCollection GetEvents()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public PropertyDescriptorCollection GetProperties()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion

        /// <summary>
        /// A device page has no child leaves; a new empty array is returned on each access.
        /// </summary>
        public override IEnumerable<ILeaf> ChildLeaves
        {
            get { return new ILeaf[] {}; }
        }

        /// <summary>
        /// Hands this page to the visitor's device-page method.
        /// </summary>
        public override void AcceptVisitor(IVisitor visitor)
        {
            visitor.ProcessDevicePage(this);
        }
    }
}
