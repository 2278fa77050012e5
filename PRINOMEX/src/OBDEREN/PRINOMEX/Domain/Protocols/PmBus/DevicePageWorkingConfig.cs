/*
 * Holds one power-supply page's settings in memory and passes status and verification questions to
 * a per-page property bag. The bag comes from a registry that the StructureMap container resolves
 * for the page reference given to the constructor. Most settings are plain stored values; setting
 * OPERATION is the only change that marks the object dirty, and WriteAll copies that one value
 * onto a device. Every member that would need a real device throws NotSupportedException, except
 * SimulateTime, which does nothing, and the SuspendPageWrites getter, which returns false.
 */
using Linear.Common;
using OBDEREN.PRINOMEX.PropertyStuff;
using StructureMap;
using System;
using System.Collections.Generic;
using static OBDEREN.PRINOMEX.PropertyStuff.PagePropertyBag;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus {

	/// <summary>
	/// Implements the device interfaces so a working config can be passed where a device page is
	/// expected. Reading and writing stored settings works. Calls that would talk to hardware fail
	/// at run time, not at compile time, so a caller holding it through IPmbusDevicePage must know
	/// which kind of object it has.
	/// </summary>
	public class DevicePageWorkingConfig
		: IPmbusDevicePage,
		  IPmbusDeviceCommands,
		  IPmbusDeviceTelemetry,
		  IPmbusDeviceStaticData,
		  IPmbusChannelStaticData,
		  IPmbusDeviceInventory,
		  IPmbusStatus,
		  IPmbusFaults,
		  IPmbusMfrObderen2978,
		  FieldValuePair.IWorkingModes {

#region Members

		/// <summary>
		/// Filled once by the constructor, but the members below reach the bag through the
		/// workingBag property, which asks the registry again on every call.
		/// </summary>
		private PagePropertyBag _workingBag = null;

		/// <summary>
		/// Key the registry uses to find this page's bag; it is kept so each later lookup can be
		/// repeated.
		/// </summary>
		private global::PRINOMEX.PropertyStuff.IPageRef _pageRef;
		/// <summary>
		/// Set to true only by the OPERATION setter, and no member in this class sets it back to
		/// false, so Dirty stays true after WriteAll.
		/// </summary>
		private bool _dirty = false;
		/// <summary>
		/// Starts as Linear16 and no member in this class assigns it, so VoltageFormat always
		/// returns Linear16.
		/// </summary>
		private FieldValuePair.eFloatFormat _VoltageFormat = FieldValuePair.eFloatFormat.Linear16;
		/// <summary>
		/// Starts true and is only read by ILimitUsesHighRangeObderen3880, so that property always
		/// returns true.
		/// </summary>
		private bool _iLimitUsesHiRange = true;

#endregion Members

#region Public Methods

		/// <summary>
		/// Stores the page reference and then asks the container for the registry, so the registry
		/// type must be registered before any working config is built. A page the registry does not
		/// know is handled by GetPageBag, not here.
		/// </summary>
		public DevicePageWorkingConfig(global::PRINOMEX.PropertyStuff.IPageRef pageRef) {
			_pageRef = pageRef;
			_workingBag =
			ObjectFactory.GetInstance<global::PRINOMEX.PropertyStuff.IPagePropertyRegistry>()
				.GetPageBag(pageRef);
		}

		/// <summary>
		/// Resolves the container and the registry on each access instead of reusing _workingBag.
		/// Callers therefore see whatever bag the registry maps to the page at call time, at the
		/// cost of one lookup per call.
		/// </summary>
		private PagePropertyBag workingBag {
			get {
				return
				ObjectFactory.GetInstance<global::PRINOMEX.PropertyStuff.IPagePropertyRegistry>()
					.GetPageBag(_pageRef);
			}
		}

		/// <summary>
		/// The setter marks the object dirty even when the new value equals the old one. Assigning
		/// the same eOperation twice therefore still counts as a change.
		/// </summary>
		public eOperation OPERATION {
			get {
				return _OPERATION;
			}
			set {
				_OPERATION = value;
				_dirty = true;
			}
		}

		/// <summary>
		/// Passed straight to the bag. Nothing in this class caches status, so there is nothing
		/// here to reset.
		/// </summary>
		public void InvalidateStatus() {
			workingBag.InvalidateStatus();
		}

		/// <summary>
		/// Returns the bag's list of field comparisons for paged values as it stands. This class
		/// neither filters nor changes the list.
		/// </summary>
		public List<PagePropertyBag.FieldValueCompare> VerifyPagedValues() {
			return workingBag.VerifyPagedValues();
		}

		/// <summary>
		/// Maps to the bag's VerifyGlobals. Its name differs from the paged version above, but the
		/// forwarding pattern is the same.
		/// </summary>
		public List<PagePropertyBag.FieldValueCompare> VerifyGlobalValues() {
			return workingBag.VerifyGlobals();
		}

		/// <summary>
		/// Answers from the bag's state, not from the OPERATION value held here, so the two can
		/// disagree until the bag is updated.
		/// </summary>
		public bool IsOutputEnabled() {
			return workingBag.IsOutputEnabled();
		}

#endregion Public Methods

#region Interfaces

		/// <summary>
		/// Copies only OPERATION onto the device. The limits, timings and identity strings stored
		/// here are not sent. A null deviceBase fails with a NullReferenceException on the first
		/// assignment.
		/// </summary>
		public void WriteAll(QuanelinPmbusDeviceBase deviceBase) {
			deviceBase.OPERATION = this.OPERATION;
		}

#region Device Members

		private bool _OfflineMode;
		private IPmbusDeviceCommands _Commands;

		public bool OfflineMode {
			get {
				return _OfflineMode;
			}
			set {
				_OfflineMode = value;
			}
		}

		public IPmbusDeviceCommands Commands {
			get {
				return _Commands;
			}
		}

		private IPmbusDeviceTelemetry _Telemetry;

		public IPmbusDeviceTelemetry Telemetry {
			get {
				return _Telemetry;
			}
		}

		private Int32 _Linear16Exponent;

		public Int32 Linear16Exponent {
			get {
				return _Linear16Exponent;
			}
		}

		/// <summary>
		/// From here on, the setters only change this object: they send nothing to a device and
		/// leave _dirty unchanged.
		/// </summary>
		private float _OT_FAULT_LIMIT;

		public float OT_FAULT_LIMIT {
			get {
				return _OT_FAULT_LIMIT;
			}
			set {
				_OT_FAULT_LIMIT = value;
			}
		}

		private float _OT_WARN_LIMIT;

		public float OT_WARN_LIMIT {
			get {
				return _OT_WARN_LIMIT;
			}
			set {
				_OT_WARN_LIMIT = value;
			}
		}

		private float _UT_FAULT_LIMIT;

		public float UT_FAULT_LIMIT {
			get {
				return _UT_FAULT_LIMIT;
			}
			set {
				_UT_FAULT_LIMIT = value;
			}
		}

		private float _UT_WARN_LIMIT;

		public float UT_WARN_LIMIT {
			get {
				return _UT_WARN_LIMIT;
			}
			set {
				_UT_WARN_LIMIT = value;
			}
		}

		private float _VIN_ON_LEVEL;

		public float VIN_ON_LEVEL {
			get {
				return _VIN_ON_LEVEL;
			}
			set {
				_VIN_ON_LEVEL = value;
			}
		}

		private float _VIN_OFF_LEVEL;

		public float VIN_OFF_LEVEL {
			get {
				return _VIN_OFF_LEVEL;
			}
			set {
				_VIN_OFF_LEVEL = value;
			}
		}

		private float _POWER_GOOD_ON;

		public float POWER_GOOD_ON {
			get {
				return _POWER_GOOD_ON;
			}
			set {
				_POWER_GOOD_ON = value;
			}
		}

		private float _POWER_GOOD_OFF;

		public float POWER_GOOD_OFF {
			get {
				return _POWER_GOOD_OFF;
			}
			set {
				_POWER_GOOD_OFF = value;
			}
		}

		private float _TON_MAX_FAULT_LIMIT;

		public float TON_MAX_FAULT_LIMIT {
			get {
				return _TON_MAX_FAULT_LIMIT;
			}
			set {
				_TON_MAX_FAULT_LIMIT = value;
			}
		}

		private bool _Simulated;

		public bool Simulated {
			get {
				return _Simulated;
			}
		}

		private eWriteProtect _WRITE_PROTECT;

		public eWriteProtect WRITE_PROTECT {
			get {
				return _WRITE_PROTECT;
			}
			set {
				_WRITE_PROTECT = value;
			}
		}

		private float _VOUT_MAX;

		public float VOUT_MAX {
			get {
				return _VOUT_MAX;
			}
			set {
				_VOUT_MAX = value;
			}
		}

		/// <summary>
		/// Stored on its own. Changing it does not change _pageRef, so workingBag keeps reading the
		/// bag of the page given to the constructor.
		/// </summary>
		private byte _PAGE;

		public byte PAGE {
			get {
				return _PAGE;
			}
			set {
				_PAGE = value;
			}
		}

		private QuanelinOnOffConfigDataValue _ON_OFF_CONFIG;

		public QuanelinOnOffConfigDataValue ON_OFF_CONFIG {
			get {
				return _ON_OFF_CONFIG;
			}
			set {
				_ON_OFF_CONFIG = value;
			}
		}

		private bool _CheckStatusAfterEachCommand;

		public bool CheckStatusAfterEachCommand {
			get {
				return _CheckStatusAfterEachCommand;
			}
			set {
				_CheckStatusAfterEachCommand = value;
			}
		}

		private bool _SendDataOnChangeOnly;

		public bool SendDataOnChangeOnly {
			get {
				return _SendDataOnChangeOnly;
			}
			set {
				_SendDataOnChangeOnly = value;
			}
		}

		private StatusVOut _STATUS_VOUT;

		public StatusVOut STATUS_VOUT {
			get {
				return _STATUS_VOUT;
			}
		}

		private StatusCml _STATUS_CML;

		public StatusCml STATUS_CML {
			get {
				return _STATUS_CML;
			}
		}

		private StatusTemperature _STATUS_TEMP;

		public StatusTemperature STATUS_TEMP {
			get {
				return _STATUS_TEMP;
			}
		}

		private StatusInput _STATUS_INPUT;

		public StatusInput STATUS_INPUT {
			get {
				return _STATUS_INPUT;
			}
		}

		private bool _PowerGoodIsOn;

		public bool PowerGoodIsOn {
			get {
				return _PowerGoodIsOn;
			}
		}

		private double _LastVout;

		public double LastVout {
			get {
				return _LastVout;
			}
		}

		private StatusWord _STATUS_WORD;

		public StatusWord STATUS_WORD {
			get {
				return _STATUS_WORD;
			}
		}

		private QuanelinObderen2978MfrConfigDataValue _OBDEREN2978_MFR_CONFIG;

		public QuanelinObderen2978MfrConfigDataValue OBDEREN2978_MFR_CONFIG {
			get {
				return _OBDEREN2978_MFR_CONFIG;
			}
		}

		private bool _TransmitBadPEC;

		public bool TransmitBadPEC {
			get {
				return _TransmitBadPEC;
			}
			set {
				_TransmitBadPEC = value;
			}
		}

		private bool _UsePec;

		public bool UsePec {
			get {
				return _UsePec;
			}
			set {
				_UsePec = value;
			}
		}

		private float _TelemetryIOutViaVOut;

		public float TelemetryIOutViaVOut {
			get {
				return _TelemetryIOutViaVOut;
			}
		}

		private QuanelinObderen2978MfrConfigAllDataValue _OBDEREN2978_MFR_CONFIG_ALL;

		public QuanelinObderen2978MfrConfigAllDataValue OBDEREN2978_MFR_CONFIG_ALL {
			get {
				return _OBDEREN2978_MFR_CONFIG_ALL;
			}
		}

		private float _TOFF_MAX_WARN_LIMIT;

		public float TOFF_MAX_WARN_LIMIT {
			get {
				return _TOFF_MAX_WARN_LIMIT;
			}
			set {
				_TOFF_MAX_WARN_LIMIT = value;
			}
		}

		/// <summary>
		/// Read from the bag on each access, not from the STATUS_* fields held in this class.
		/// </summary>
		public bool StatusKnown {
			get {
				return workingBag.StatusIsKnown;
			}
		}

		/// <summary>
		/// Backing field for OPERATION. Until the setter runs it holds the enum's zero value.
		/// </summary>
		private eOperation _OPERATION;

		private eVoutMode _VOUT_MODE;

		public eVoutMode VOUT_MODE {
			get {
				return _VOUT_MODE;
			}
			set {
				_VOUT_MODE = value;
			}
		}

		private float _VOUT_COMMAND;

		public float VOUT_COMMAND {
			get {
				return _VOUT_COMMAND;
			}
			set {
				_VOUT_COMMAND = value;
			}
		}

		private float _VOUT_MARGIN_HIGH;

		public float VOUT_MARGIN_HIGH {
			get {
				return _VOUT_MARGIN_HIGH;
			}
			set {
				_VOUT_MARGIN_HIGH = value;
			}
		}

		private float _VOUT_MARGIN_LOW;

		public float VOUT_MARGIN_LOW {
			get {
				return _VOUT_MARGIN_LOW;
			}
			set {
				_VOUT_MARGIN_LOW = value;
			}
		}

		private bool _PropagateFaultsToFaultBN0;

		public bool PropagateFaultsToFaultBN0 {
			get {
				return _PropagateFaultsToFaultBN0;
			}
			set {
				_PropagateFaultsToFaultBN0 = value;
			}
		}

		private bool _PropagateFaultsToFaultBN1;

		public bool PropagateFaultsToFaultBN1 {
			get {
				return _PropagateFaultsToFaultBN1;
			}
			set {
				_PropagateFaultsToFaultBN1 = value;
			}
		}

		private bool _ShutdownOnFaultBN0;

		public bool ShutdownOnFaultBN0 {
			get {
				return _ShutdownOnFaultBN0;
			}
			set {
				_ShutdownOnFaultBN0 = value;
			}
		}

		private bool _ShutdownOnFaultBN1;

		public bool ShutdownOnFaultBN1 {
			get {
				return _ShutdownOnFaultBN1;
			}
			set {
				_ShutdownOnFaultBN1 = value;
			}
		}

		private float _TON_DELAY;

		public float TON_DELAY {
			get {
				return _TON_DELAY;
			}
			set {
				_TON_DELAY = value;
			}
		}

		private float _TON_RISE;

		public float TON_RISE {
			get {
				return _TON_RISE;
			}
			set {
				_TON_RISE = value;
			}
		}

		private float _TOFF_DELAY;

		public float TOFF_DELAY {
			get {
				return _TOFF_DELAY;
			}
			set {
				_TOFF_DELAY = value;
			}
		}

		private float _VOUT_OV_FAULT_LIMIT;

		public float VOUT_OV_FAULT_LIMIT {
			get {
				return _VOUT_OV_FAULT_LIMIT;
			}
			set {
				_VOUT_OV_FAULT_LIMIT = value;
			}
		}

		private float _VOUT_UV_FAULT_LIMIT;

		public float VOUT_UV_FAULT_LIMIT {
			get {
				return _VOUT_UV_FAULT_LIMIT;
			}
			set {
				_VOUT_UV_FAULT_LIMIT = value;
			}
		}

		private float _VOUT_OV_WARN_LIMIT;

		public float VOUT_OV_WARN_LIMIT {
			get {
				return _VOUT_OV_WARN_LIMIT;
			}
			set {
				_VOUT_OV_WARN_LIMIT = value;
			}
		}

		private float _VOUT_UV_WARN_LIMIT;

		public float VOUT_UV_WARN_LIMIT {
			get {
				return _VOUT_UV_WARN_LIMIT;
			}
			set {
				_VOUT_UV_WARN_LIMIT = value;
			}
		}

		private float _VIN_OV_FAULT_LIMIT;

		public float VIN_OV_FAULT_LIMIT {
			get {
				return _VIN_OV_FAULT_LIMIT;
			}
			set {
				_VIN_OV_FAULT_LIMIT = value;
			}
		}

		private float _VIN_UV_FAULT_LIMIT;

		public float VIN_UV_FAULT_LIMIT {
			get {
				return _VIN_UV_FAULT_LIMIT;
			}
			set {
				_VIN_UV_FAULT_LIMIT = value;
			}
		}

		private float _VIN_OV_WARN_LIMIT;

		public float VIN_OV_WARN_LIMIT {
			get {
				return _VIN_OV_WARN_LIMIT;
			}
			set {
				_VIN_OV_WARN_LIMIT = value;
			}
		}

		private float _VIN_UV_WARN_LIMIT;

		public float VIN_UV_WARN_LIMIT {
			get {
				return _VIN_UV_WARN_LIMIT;
			}
			set {
				_VIN_UV_WARN_LIMIT = value;
			}
		}

		private float _MfrRetryInterval;

		public float MfrRetryInterval {
			get {
				return _MfrRetryInterval;
			}
			set {
				_MfrRetryInterval = value;
			}
		}

		private PmBusAddress _Address;

		public PmBusAddress Address {
			get {
				return _Address;
			}
			set {
				_Address = value;
			}
		}

		private eChanFaultGroup _ChanFaultGroup;

		public eChanFaultGroup ChanFaultGroup {
			get {
				return _ChanFaultGroup;
			}
			set {
				_ChanFaultGroup = value;
			}
		}

		private string _MFR_ID;

		public string MFR_ID {
			get {
				return _MFR_ID;
			}
			set {
				_MFR_ID = value;
			}
		}

		private string _MFR_MODEL;

		public string MFR_MODEL {
			get {
				return _MFR_MODEL;
			}
			set {
				_MFR_MODEL = value;
			}
		}

		private string _MFR_REVISION;

		public string MFR_REVISION {
			get {
				return _MFR_REVISION;
			}
			set {
				_MFR_REVISION = value;
			}
		}

		private ePmBusRevision _PMBUS_REVISION;

		public ePmBusRevision PMBUS_REVISION {
			get {
				return _PMBUS_REVISION;
			}
		}

		private eChannelFaults _ChannelFaults;

		public eChannelFaults ChannelFaults {
			get {
				return _ChannelFaults;
			}
		}

		private IPmbusFaultResponse _VOutOVFaultResponse;

		public IPmbusFaultResponse VOutOVFaultResponse {
			get {
				return _VOutOVFaultResponse;
			}
		}

		private IPmbusFaultResponse _VOutUVFaultResponse;

		public IPmbusFaultResponse VOutUVFaultResponse {
			get {
				return _VOutUVFaultResponse;
			}
		}

		private IPmbusFaultResponse _VInOVFaultResponse;

		public IPmbusFaultResponse VInOVFaultResponse {
			get {
				return _VInOVFaultResponse;
			}
		}

		private IPmbusFaultResponse _VInUVFaultResponse;

		public IPmbusFaultResponse VInUVFaultResponse {
			get {
				return _VInUVFaultResponse;
			}
		}

		private IPmbusFaultResponse _OTFaultResponse;

		public IPmbusFaultResponse OTFaultResponse {
			get {
				return _OTFaultResponse;
			}
		}

		private IPmbusFaultResponse _UTFaultResponse;

		public IPmbusFaultResponse UTFaultResponse {
			get {
				return _UTFaultResponse;
			}
		}

		private IPmbusFaultResponse _TOnMaxFaultResponse;

		public IPmbusFaultResponse TOnMaxFaultResponse {
			get {
				return _TOnMaxFaultResponse;
			}
		}

#endregion Device Members

		/// <summary>
		/// True once OPERATION has been assigned at least once during this object's life. Assigning
		/// any other setting leaves it as it is.
		/// </summary>
		public bool Dirty {
			get {
				return _dirty;
			}
		}

		float _IOutScaleValue;
		public float IOutScaleValue {
			get {
				return _IOutScaleValue;
			}
		}


		/// <summary>
		/// Independent of Linear16Exponent and VoltageFormat. Setting it changes neither of them.
		/// </summary>
		int _VoutExponentValue;
		public int VoutExponentValue {
			get {
				return _VoutExponentValue;
			}
			set {
				_VoutExponentValue = value;
			}
		}

		public FieldValuePair.eFloatFormat VoltageFormat {
			get {
				return _VoltageFormat;
			}
		}

		/// <summary>
		/// The same reference passed to the constructor. The registry uses it as the key for every
		/// bag lookup.
		/// </summary>
		public global::PRINOMEX.PropertyStuff.IPageRef PageRef {
			get {
				return _pageRef;
			}
		}

		float _voutValue;
		public float VoutValue {
			get {
				return _voutValue;
			}
			set {
				_voutValue = value;
			}
		}

		public bool ILimitUsesHighRangeObderen3880 {
			get {
				return _iLimitUsesHiRange;
			}
		}

		/// <summary>
		/// Asks the bag. This can differ from the ChannelFaults value held in this class, which
		/// IsChannelFaulted uses.
		/// </summary>
		public bool AnyFaults {
			get {
				return workingBag.AnyFaults;
			}
		}

		/// <summary>
		/// Like AnyFaults, this reads the bag on each call, so repeated reads can change as the
		/// bag's status changes.
		/// </summary>
		public bool AnyWarns {
			get {
				return workingBag.AnyWarns;
			}
		}

		public event StatusByteEventHandler StatusByteChanged;


#region Device operations

		/// <summary>
		/// A working config holds settings only. The page operations that need the chip throw.
		/// </summary>
		static NotSupportedException noDevice() {
			// Returns the exception instead of throwing it, so each stub can write throw
			// noDevice(). That form also meets the compiler's rule that a non-void method must
			// return or throw on every path.
			return new NotSupportedException("A page's working config has no device; use the device page.");
		}

		/// <summary>
		/// One of the few IPmbusDevicePage members that works without a device, because it reads
		/// the DAC mode from the bag.
		/// </summary>
		public QuanelinObderen2978MfrConfigDataValue.eDacMode DacMode { get { return workingBag.DacMode; } }
		/// <summary>
		/// ANDs the stored ChannelFaults with the mask and reports any overlap. For example, if
		/// bits 1 and 4 are stored and the mask is 4, the AND is 4, which is not zero, so it
		/// returns true. A mask of 0 always gives false.
		/// </summary>
		public bool IsChannelFaulted(eChannelFaults faultMask) { return (ChannelFaults & faultMask) != 0; }
		/// <summary>
		/// Unlike the other device members, it is a no-op. Advancing simulated time on a working
		/// config raises nothing and changes nothing.
		/// </summary>
		void IPmbusDevicePage.SimulateTime(double simTime) { }
		/// <summary>
		/// These are explicit interface implementations, so they can be reached only through an
		/// IPmbusDevicePage reference, and each one throws before doing any work.
		/// </summary>
		PmBusDataValue IPmbusDevicePage.ReadCommandValue(QuanelinPmbusCommand cmd) { throw noDevice(); }
		void IPmbusDevicePage.WriteCommandValue(QuanelinPmbusCommand cmd, PmBusDataValue value) { throw noDevice(); }
		void IPmbusDevicePage.WriteCommandValueRaw(QuanelinPmbusCommand cmd, PmBusDataValue value) { throw noDevice(); }
		CommandOperation IPmbusDevicePage.GetReadCommandValueOperation(IDevicePage page, QuanelinPmbusCommand cmd, object tag, FieldValuePair fvp, StreamingCommandProcessor.CommandProcessedHandler doneHandler) { throw noDevice(); }
		void IPmbusDevicePage.SetVOutModeAndExponent(eVoutMode mode, int exponent) { throw noDevice(); }
		void IPmbusDevicePage.ReadVOutModeAndExponent(ref eVoutMode mode, ref int exponent) { throw noDevice(); }
		void IPmbusDevicePage.EnableRegisterWrites() { throw noDevice(); }
		void IPmbusDevicePage.SetFaultResponse(IPmbusFaultResponse response, IPmbusFaultResponse faultResponse) { throw noDevice(); }
		void IPmbusDevicePage.FlushWrites() { throw noDevice(); }
		void IPmbusDevicePage.FlushIfNotEmpty() { throw noDevice(); }
		void IPmbusDevicePage.ReInitialize() { throw noDevice(); }
		/// <summary>
		/// Every PeekReg and PokeReg overload throws, whichever kind of command or address-8 flag
		/// it is given.
		/// </summary>
		ushort IPmbusDevicePage.PeekReg_7_word(byte cmd) { throw noDevice(); }
		ushort IPmbusDevicePage.PeekReg_8(QuanelinPmbusCommand cmd) { throw noDevice(); }
		ushort IPmbusDevicePage.PeekReg_8(QuanelinPmbusCommand cmd, bool EnableDisableAddr8) { throw noDevice(); }
		ushort IPmbusDevicePage.PeekReg_8(byte cmd) { throw noDevice(); }
		ushort IPmbusDevicePage.PeekReg_8(byte cmd, bool EnableDisableAddr8) { throw noDevice(); }
		void IPmbusDevicePage.PokeReg_8(byte cmd, ushort value) { throw noDevice(); }
		void IPmbusDevicePage.PokeReg_8(QuanelinPmbusCommand cmd, ushort value) { throw noDevice(); }
		void IPmbusDevicePage.PokeReg_8(QuanelinPmbusCommand cmd, ushort value, bool EnableDisableAddr8) { throw noDevice(); }
		/// <summary>
		/// Reading returns false so callers can ask without a try block. Setting the value throws
		/// like the other device operations.
		/// </summary>
		bool IPmbusDevicePage.SuspendPageWrites { get { return false; } set { throw noDevice(); } }
		IDC590Lib IPmbusDevicePage.GetDc590() { throw noDevice(); }
		void IPmbusDevicePage.SendPage() { throw noDevice(); }
		StatusVOut IPmbusDevicePage.ReadStatusVOut() { throw noDevice(); }
		StatusMfrSpecificObderen2978 IPmbusDevicePage.ReadStatusMfr() { throw noDevice(); }
		StatusTemperature IPmbusDevicePage.ReadStatusTemp() { throw noDevice(); }
		StatusCml IPmbusDevicePage.ReadStatusCml() { throw noDevice(); }
		StatusInput IPmbusDevicePage.ReadStatusInput() { throw noDevice(); }
		float IPmbusDevicePage.PeekReg_8f(QuanelinPmbusCommand cmd) { throw noDevice(); }
		float IPmbusDevicePage.PeekReg_8f(QuanelinPmbusCommand cmd, bool EnableDisableAddr8) { throw noDevice(); }
		void IPmbusDevicePage.MFR_STORE_USER_ALL() { throw noDevice(); }
		void IPmbusDevicePage.MFR_RESTORE_USER_ALL() { throw noDevice(); }
		PmBusDataValue IPmbusDevicePage.ReadCommandValueRaw(QuanelinPmbusCommand cmd) { throw noDevice(); }
		void IPmbusDevicePage.mEnableAddr8(bool b) { throw noDevice(); }
		void IPmbusDevicePage.SetFPGADebugBits(eFpgaDebugBit fpga, bool val) { throw noDevice(); }
		void IPmbusDevicePage.mEnablePCore(bool enable) { throw noDevice(); }
		StatusWord IPmbusDevicePage.ReadStatusWord() { throw noDevice(); }
		/// <summary>
		/// Store, restore and clear commands need a real device page, so each of these throws the
		/// same NotSupportedException.
		/// </summary>
		void IPmbusDeviceCommands.RESTORE_USER_ALL() { throw noDevice(); }
		void IPmbusDeviceCommands.STORE_USER_ALL() { throw noDevice(); }
		void IPmbusDeviceCommands.ClearFaults() { throw noDevice(); }
		void IPmbusDeviceCommands.MfrRestObderen3880() { throw noDevice(); }
		byte IPmbusDeviceCommands.ReadStatusByte() { throw noDevice(); }
		void IPmbusDeviceCommands.RESTORE_DEFAULT_ALL() { throw noDevice(); }
		/// <summary>
		/// Even reading telemetry throws. The stored TelemetryIOutViaVOut field above is the only
		/// telemetry value this object can return.
		/// </summary>
		float IPmbusDeviceTelemetry.TelemetryVOut { get { throw noDevice(); } }
		float IPmbusDeviceTelemetry.TelemetryDutyCycle { get { throw noDevice(); } }
		float IPmbusDeviceTelemetry.TelemetryFrequency { get { throw noDevice(); } }
		float IPmbusDeviceTelemetry.TelemetryVIn { get { throw noDevice(); } }
		float IPmbusDeviceTelemetry.TelemetryIOut { get { throw noDevice(); } }
		/// <summary>
		/// Status cannot be refreshed from hardware here. StatusKnown, AnyFaults and AnyWarns get
		/// status from the bag instead.
		/// </summary>
		void IPmbusStatus.ReadStateFromDevice() { throw noDevice(); }
		/// <summary>
		/// The four fault-log operations all throw, including the read, which never returns a
		/// result.
		/// </summary>
		void IPmbusMfrObderen2978.MFR_FAULT_LOG_STORE_OBDEREN2978() { throw noDevice(); }
		void IPmbusMfrObderen2978.MFR_FAULT_LOG_RESTORE_OBDEREN2978() { throw noDevice(); }
		void IPmbusMfrObderen2978.MFR_FAULT_LOG_CLEAR_OBDEREN2978() { throw noDevice(); }
		IMfrFaultLogReadResult IPmbusMfrObderen2978.MFR_FAULT_LOG_READ() { throw noDevice(); }

#endregion Device operations

#endregion Interfaces
	}
}
