/*
 * Presents the 16-bit MFR_CONFIG_OBDEREN2978 word of one device page as named, ordered grid
 * properties, each reading or writing bits of one shared PmBusDataValue. Single-bit properties go
 * through mGetBit and mSetBit with masks from eObderen2978MfrConfigBit, and the two-bit DAC mode
 * goes through a PmbusFieldDef. Property edits only change the held word: Write sends it to the
 * page, Read replaces it with the value the page returns, and SetValue overwrites it whole. The
 * held value is the object passed to the constructor, held by reference, so edits are visible to
 * anyone else holding that object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using OBDEREN.PRINOMEX.PropertyStuff;

using VisualHint.SmartPropertyGrid;
using Linear.Common.PmbusNumLib;


namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
	[Serializable]
	public class QuanelinObderen2978MfrConfigDataValue : PmbusDataValueWrapperBase, ISerializable
	{
		/// <summary>
		/// Used only by Write and Read, and both dereference it, so those two calls need a page
		/// passed to the constructor.
		/// </summary>
		private IPmbusDevicePage mDevicePage;
		private PmBusDataValue mDataValue = null;



		#region Enum used for initializing the bits

		/// <summary>
		/// One mask per bit of the word, from bit 15 (0x8000) down to bit 0 (0x0001); each member
		/// has exactly one bit set, which mGetBit and mSetBit rely on.
		/// </summary>
		[Flags]
		public enum eObderen2978MfrConfigBit : int
		{
			RESERVED15				= 0x8000,
			RESERVED14				= 0x4000,
			RESERVED13				= 0x2000,
			RESERVED12				= 0x1000,
			fast_servo_off			= 0x0800,
			supervisor_resolution	= 0x0400, //HI_RES_INPUT 
			adc_hires				= 0x0200, //ADC_HI_RES
			controln_sel			= 0x0100, //CONTROL_N_SEL
			servo_continuous		= 0x0080, //SERVO_CONTINOUSE
			servo_on_warn			= 0x0040,
			DacMode1				= 0x0020,
			DacMode0				= 0x0010,
			voen_wpu_en				= 0x0008,
			wovn_wpd_en				= 0x0004,
			dac_gain				= 0x0002,
			dac_pol					= 0x0001,
		}
		#endregion

		#region Constructor(s)
		/// <summary>
		/// Nothing is restored here and GetObjectData writes nothing, so a deserialized instance
		/// keeps both fields at their defaults and has no data value to edit.
		/// </summary>
		protected QuanelinObderen2978MfrConfigDataValue(SerializationInfo info, StreamingContext context)	{}

		public void GetObjectData(SerializationInfo info, StreamingContext context) {}
		#endregion
		#region ToString()
		/// <summary>
		/// Returns the same text whatever the word holds; joining a one-element list adds no
		/// commas.
		/// </summary>
		public override string ToString()
		{
			List<string> data = new List<string>();
			data.Add("Expand for Detail...");
			return string.Join(",", data.ToArray());
		}
		#endregion

		#region Constructor(s)

		public QuanelinObderen2978MfrConfigDataValue(IDevicePage devicePage, PmBusDataValue dv)
		{
			mDevicePage = devicePage;
			mDataValue = dv;

			// With no page, the working modes of the value are left as they already were.
			if (devicePage != null)
			{
				this.mDataValue.SetWorkingModes(devicePage.WorkingModes);
			}
		}


		/// <summary>
		/// Sends the current word, including any unsaved property edits, to the
		/// MFR_CONFIG_OBDEREN2978 command of the page.
		/// </summary>
		public void Write()
		{
			mDevicePage.WriteCommandValue(QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2978, this.mDataValue);
		}

		/// <summary>
		/// Rebinds mDataValue to the value the page returns, so later property reads and edits act
		/// on that returned value; edits made before Read stay on the earlier object and are not
		/// sent.
		/// </summary>
		public void Read()
		{
			this.mDataValue = mDevicePage.ReadCommandValue(QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2978);
		}

		[System.ComponentModel.Browsable(false)]
		public PmBusDataValue PmbusDataValue	{ get { return this.mDataValue; } }

		/// <summary>
		/// Replaces all 16 bits at once, reserved bits 15..12 included, and does not touch the
		/// device until Write is called.
		/// </summary>
		public void SetValue(UInt16 value)
		{
			this.mDataValue.WordValue.EntireWord = value;
		}
		#endregion

		/// <summary>
		/// Labels for a set and a clear bit; each display pair below gives the set-bit text first,
		/// then the clear-bit text.
		/// </summary>
		private const string strLo = "0x0";
		private const string strHi = "0x1";

		/// <summary>
		/// True only when every bit of the mask is set; with the one-bit masks used here that is
		/// just the bit itself.
		/// </summary>
		private bool   mGetBit(eObderen2978MfrConfigBit bit)			 { return ((this.mDataValue.WordValue.EntireWord & (UInt16)bit) == (UInt16)bit); }
		/// <summary>
		/// Any value other than 1 clears the bit. Example: setting servo_on_warn (0x0040) on 0x0000
		/// gives 0x0040, and clearing it on 0x0FFF gives 0x0FBF; no other bit changes.
		/// </summary>
		private void   mSetBit(eObderen2978MfrConfigBit bit, byte value) { if (value==1) mDataValue.WordValue.EntireWord |= (UInt16)bit; else mDataValue.WordValue.EntireWord &= (UInt16)~bit; }

		#region Bits
		#region Bit15 : RESERVED15:1
		/// <summary>
		/// Reserved bits are marked with PropertyDisable, but the setter still writes the bit when
		/// called from code.
		/// </summary>
		[SortedProperty(1)]
		[PropertyDisable()]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyFeel("checkbox")] 		[PropertyValueDisplayedAs(strHi,strLo)] 		public bool RESERVED15 { get { return this.mGetBit(eObderen2978MfrConfigBit.RESERVED15); } set { this.mSetBit(eObderen2978MfrConfigBit.RESERVED15, (byte)(value ? 1 : 0)); } }
		#endregion

		#region Bit14 : RESERVED14:1
		[SortedProperty(2)]
		[PropertyDisable()]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyFeel("checkbox")] 		[PropertyValueDisplayedAs(strHi,strLo)] 		public bool RESERVED14 { get { return this.mGetBit(eObderen2978MfrConfigBit.RESERVED14); } set { this.mSetBit(eObderen2978MfrConfigBit.RESERVED14, (byte)(value ? 1 : 0)); } }
		#endregion

		#region Bit13 : RESERVED13:1
		[SortedProperty(3)]
		[PropertyDisable()]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyFeel("checkbox")] 		[PropertyValueDisplayedAs(strHi,strLo)] 		public bool RESERVED13 { get { return this.mGetBit(eObderen2978MfrConfigBit.RESERVED13); } set { this.mSetBit(eObderen2978MfrConfigBit.RESERVED13, (byte)(value ? 1 : 0)); } }
		#endregion

		#region Bit12 : RESERVED12:1
		[SortedProperty(4)]
		[PropertyDisable()]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyFeel("checkbox")] 		[PropertyValueDisplayedAs(strHi,strLo)] 		public bool RESERVED12 { get { return this.mGetBit(eObderen2978MfrConfigBit.RESERVED12); } set { this.mSetBit(eObderen2978MfrConfigBit.RESERVED12, (byte)(value ? 1 : 0)); } }
		#endregion

		#region Bit11 : fast_servo_off:0 ( 0=fast-servo enabled )
		/// <summary>
		/// SortedProperty numbers run 1 to 15 from bit 15 downward, with dac_mode taking number 11
		/// in place of the two hidden DacMode bits.
		/// </summary>
		[SortedProperty(5)]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyFeel("checkbox")]		[PropertyValueDisplayedAs(strHi+" (fast-servo disabled)",strLo+" (fast-servo enabled)")]
		public bool fast_servo_off	{ get { return this.mGetBit(eObderen2978MfrConfigBit.fast_servo_off); } set { this.mSetBit(eObderen2978MfrConfigBit.fast_servo_off, (byte)(value ? 1 : 0)); } }
		#endregion

		#region Bit10 : supervisor_resolution : (low=1, high=0)
		/// <summary>
		/// Here a set bit means low resolution, the opposite sense of adc_hires below, where a set
		/// bit means high resolution.
		/// </summary>
		[SortedProperty(6)]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyFeel("checkbox")]		[PropertyValueDisplayedAs(strHi+" (Supervisor is LO-RES)",strLo+" (Supervisor is HI-RES)")]
		public bool supervisor_resolution	{ get { return this.mGetBit(eObderen2978MfrConfigBit.supervisor_resolution); } set { this.mSetBit(eObderen2978MfrConfigBit.supervisor_resolution, (byte)(value ? 1 : 0)); } }
		#endregion

		#region Bit09 : adc_hires : (0=low, 1=hi)
		[SortedProperty(7)]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyFeel("checkbox")]		[PropertyValueDisplayedAs(strHi+" (ADC is HI-RES)",strLo+" (ADC is LO-RES)")]
		public bool adc_hires	{ get { return this.mGetBit(eObderen2978MfrConfigBit.adc_hires); } set { this.mSetBit(eObderen2978MfrConfigBit.adc_hires, (byte)(value ? 1 : 0)); } }
		#endregion

		#region Bit08 : controln_sel
		[SortedProperty(8)]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyFeel("checkbox")]		[PropertyValueDisplayedAs(strHi+" (Control1 is Selected)",strLo+" (Control0 is Selected)")]
		public bool controln_sel	{ get { return this.mGetBit(eObderen2978MfrConfigBit.controln_sel); } set { this.mSetBit(eObderen2978MfrConfigBit.controln_sel, (byte)(value ? 1 : 0)); } }
		#endregion

		#region Bit07 : servo_continuous
		[SortedProperty(9)]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyFeel("checkbox")]		[PropertyValueDisplayedAs(strHi+" (Continuously servo VOUT to target)",strLo+" (Do not continuously servo VOUT after reaching initial target)")]
		public bool servo_continuous	{ get { return this.mGetBit(eObderen2978MfrConfigBit.servo_continuous); } set { this.mSetBit(eObderen2978MfrConfigBit.servo_continuous, (byte)(value ? 1 : 0)); } }
		#endregion

		#region Bit06: servo_on_warn
		[SortedProperty(10)]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyFeel("checkbox")]		[PropertyValueDisplayedAs(strHi+" (Allow the unit to re-servo VOUT to nominal target on VOUT OV/UV warning)",strLo+" (Do NOT allow the unit to re-servo when a VOUT warning threshold is met or exceeded.)")]
		public bool servo_on_warn { get { return this.mGetBit(eObderen2978MfrConfigBit.servo_on_warn); } set { this.mSetBit(eObderen2978MfrConfigBit.servo_on_warn, (byte)(value ? 1 : 0)); } }
		#endregion

		#region bit05:DacMode1
		/// <summary>
		/// Hidden from the grid so the DAC mode appears once, as the dac_mode radio group; setting
		/// one of these changes only its own single bit.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool DacMode1 { get { return this.mGetBit(eObderen2978MfrConfigBit.DacMode1); } set { this.mSetBit(eObderen2978MfrConfigBit.DacMode1, (byte)(value ? 1 : 0)); } }
		#endregion

		#region bit04:DacMode0
		[System.ComponentModel.Browsable(false)]
		public bool DacMode0 { get { return this.mGetBit(eObderen2978MfrConfigBit.DacMode0); } set { this.mSetBit(eObderen2978MfrConfigBit.DacMode0, (byte)(value ? 1 : 0)); } }
		#endregion

		/// <summary>
		/// The four values 0..3 are the four possible values of a two-bit field.
		/// </summary>
		public enum eDacMode
		{
			[PropertyValueDisplayedAs("0x0 (DAC Soft Connect)")] 
			DacSoftConnect=0,
			[PropertyValueDisplayedAs("0x1 (DAC Disconnected)")] 
			DacDisconnected=1,
			[PropertyValueDisplayedAs("0x2 (DAC Manual w/ Hard Connect)")] 
			DacManualHardConnect=2,
			[PropertyValueDisplayedAs("0x3 (DAC Manual w/ Soft Connect)")] 
			DacManualSoftConnect=3
		}

		/// <summary>
		/// Stores only a position and a width, never a word, so one static instance serves every
		/// instance of this class.
		/// </summary>
		private static readonly PmbusFieldDef mDacMode = new PmbusFieldDef(5, 2);
		[SortedProperty(11)]
		[PropertyLook(typeof(PropertyRadioButtonLook))]
		[PropertyFeel("radiobutton")]
		[PropertyValueDisplayedAs("0x0 (DAC Soft Connect)", 
								  "0x1 (DAC Disconnected)", 
								  "0x2 (DAC Manual w/ Hard Connect)", 
								  "0x3 (DAC Manual w/ Soft Connect)")]
		public eDacMode dac_mode
		{
			get
			{
				// The field value is cast straight to eDacMode, so a field value of 2 reads as
				// DacManualHardConnect.
				return (eDacMode)mGetField(mDacMode);
			}
			set
			{
				// The enum is cast to its number and written into the field; only the field bits
				// of the word change, the other bits are kept.
				mSetField(mDacMode, (UInt16)value);
			}
		}

		/// <summary>
		/// Both helpers pass the currently held data value, so they act on whatever the constructor
		/// or the last Read stored.
		/// </summary>
		private UInt16 mGetField(PmbusFieldDef mode) { return mode.GetField(this.mDataValue); }
		private void mSetField(PmbusFieldDef mode, UInt16 fieldValue) { mode.SetField(this.mDataValue, fieldValue); }

		#region bit03: voen_wpu_en
		[SortedProperty(12)]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyFeel("checkbox")]		[PropertyValueDisplayedAs(strHi+" (Weak Pullup on VOEN is enabled when ch is on)",strLo+" (VOEN driver is tri-stated when ch is on)")]
		public bool voen_wpu_en { get { return this.mGetBit(eObderen2978MfrConfigBit.voen_wpu_en); } set { this.mSetBit(eObderen2978MfrConfigBit.voen_wpu_en, (byte)(value ? 1 : 0)); } }
		#endregion
		#region bit02: voen_wpd_en
		/// <summary>
		/// Reads and writes bit 2 (0x0004) through the enum member wovn_wpd_en.
		/// </summary>
		[SortedProperty(13)]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyFeel("checkbox")]		[PropertyValueDisplayedAs(strHi+" (Weak Pulldown on VOEN is enabled when ch off)",strLo+" (Fast Pulldown on VOEN is enabled when ch off)")]
		public bool voen_wpd_en { get { return this.mGetBit(eObderen2978MfrConfigBit.wovn_wpd_en); } set { this.mSetBit(eObderen2978MfrConfigBit.wovn_wpd_en, (byte)(value ? 1 : 0)); } }
		#endregion

		#region bit01:dac_gain
		[SortedProperty(14)]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyFeel("checkbox")]		[PropertyValueDisplayedAs(strHi+" (DAC is 2.56V full-scale)",strLo+" (DAC is 1.36V full-scale)")]
		public bool dac_gain	{ get { return mGetBit(eObderen2978MfrConfigBit.dac_gain); } set { mSetBit(eObderen2978MfrConfigBit.dac_gain, (byte)(value ? 1 : 0)); } }
		#endregion

		#region bit00: dac_polarity
		[SortedProperty(15)]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyFeel("checkbox")]		[PropertyValueDisplayedAs(strHi+" (DAC polarity is non-inverting)",strLo+" (DAC polarity is inverting)")]
		public bool dac_polarity	{ get { return this.mGetBit(eObderen2978MfrConfigBit.dac_pol); } set { mSetBit(eObderen2978MfrConfigBit.dac_pol, (byte)(value ? 1 : 0)); } }
		#endregion
		#endregion

		/// <summary>
		/// Gives the base class the currently held value, which after Read is the one returned by
		/// the page.
		/// </summary>
		protected override PmBusDataValue mGetPmbusDataValue()
		{
			return this.mDataValue;
		}
	}
}
