/*
 * Presents one 16-bit PMBus manufacturer configuration word (MFR_CONFIG_OBDEREN2974) as separate
 * entries in a property grid. The word lives in a single PmBusDataValue, and every property reads
 * or changes bits of its WordValue.EntireWord: single flags go through mGetBit and mSetBit, and
 * the two-bit selectors go through PmbusFieldDef instances. Read fetches the word from the device
 * page and Write sends the held word back, so property edits change only the local copy until
 * Write is called. The grid attributes choose checkbox or radio-button display, the text shown for
 * each state and the display order, while Browsable(false) hides the per-bit twins of the two-bit
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using VisualHint.SmartPropertyGrid;
using System.Runtime.Serialization;
using System.Security.Permissions;
using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
	#region Mfr_Config_OBDEREN2974 Command

	[Serializable]
	public class QuanelinObderen2974MfrConfigDataValue : PmbusDataValueWrapperBase, ISerializable
	{
		/// <summary>
		/// Shared labels for the reserved bits; the first string is shown when the bit is 1, the
		/// second when it is 0, matching the order used by every PropertyValueDisplayedAs pair
		/// below.
		/// </summary>
		private const string strReservedHi = "0x1 (Reserved)";
		private const string strReservedLo = "0x0 (Reserved)";

		private const string strHi = "0x1";
		private const string strLo = "0x0";

		IPmbusDevicePage mDevicePage;

		#region Data

		PmBusDataValue mDataValue = null;
		#endregion

		/// <summary>
		/// Each member is a single-bit mask at its position in the 16-bit word, so a mask can be
		/// cast to ushort and used directly with &amp; and |. For example, negative_rail is 1
		/// &lt;&lt; 14 = 0x4000.
		/// </summary>
		[Flags]
		public enum eObderen2974MfrConfigBit
		{
			RESERVED15 = (0x01 << 15),
			negative_rail = (0x01 << 14),
			controln_sel1 = (0x01 << 13),
			controln_sel0 = (0x01 << 12),
			fast_servo_off = (0x01 << 11),
			supervisor_resolution = (0x01 << 10),
			RESERVED_9 = (0x01 << 9),
			RESERVED8 = (0x01 << 8),
			servo_continuous = (0x01 << 7),
			servo_on_warn = (0x01 << 6),
			DacMode1 = (0x01 << 5),
			DacMode0 = (0x01 << 4),
			voen_wpu_en = (0x01 << 3),
			wovn_wpd_en = (0x01 << 2),
			dac_gain = (0x01 << 1),
			dac_pol = (0x01 << 0)
		}

		#region Serialize

		protected QuanelinObderen2974MfrConfigDataValue(SerializationInfo info, StreamingContext context)
		{
			//Not Implemented.
 		}

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
		//Not Implemented.
		}
		#endregion

		/// <summary>
		/// Always yields the single placeholder text, so a collapsed grid row shows a prompt rather
		/// than the raw word.
		/// </summary>
		public override string ToString()
		{
			List<string> strList = new List<string>();
			StringBuilder sb = new StringBuilder();
			strList.Add("Expand for Detail...");
			return String.Join(",", strList.ToArray());
		}

		/// <summary>
		/// The working modes of the page are copied onto the value only when a page is given; with
		/// a null page the value is kept as passed in.
		/// </summary>
		public QuanelinObderen2974MfrConfigDataValue(IDevicePage devicePage, PmBusDataValue dv)
		{
			mDevicePage = devicePage;
			mDataValue = dv;
			if (devicePage != null)
				mDataValue.SetWorkingModes(devicePage.WorkingModes);
		}

		/// <summary>
		/// Needs a non-null device page; sends whatever word the properties have built up since the
		/// last Read or SetValue.
		/// </summary>
		public void Write()
		{
			mDevicePage.WriteCommandValue(QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2974, mDataValue);
		}

		/// <summary>
		/// Replaces the held value object rather than copying into it, so a reference taken earlier
		/// from PmbusDataValue keeps the old object. Needs a non-null device page.
		/// </summary>
		public void Read()
		{
			mDataValue = mDevicePage.ReadCommandValue(QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2974);
		}

		[Browsable(false)]
		public PmBusDataValue PmbusDataValue
		{ get { return mDataValue; } }

		/// <summary>
		/// Overwrites all sixteen bits at once, including the reserved ones.
		/// </summary>
		public void SetValue(UInt16 value)
		{
			mDataValue.WordValue.EntireWord = value;
		}

		#region Helper functions

		/// <summary>
		/// The arguments 13 and 2 line up with the enum bits controln_sel1 (13) and controln_sel0
		/// (12), so controln_sel and those two hidden flags view the same pair of bits.
		/// </summary>
		private static readonly PmbusFieldDef mControlnSelField = new PmbusFieldDef(13, 2);
		private ushort mGetField(PmbusFieldDef mode)
		{
			return mode.GetField(mDataValue);
		}

		private void mSetField(PmbusFieldDef mode, ushort fieldValue)
		{
			mode.SetField(mDataValue, fieldValue);
		}

		/// <summary>
		/// Masks the word and compares with the mask itself, so the result is true only when that
		/// bit is set; with word 0x4001 and dac_pol, 0x4001 &amp; 0x0001 == 0x0001 gives true.
		/// </summary>
		private bool mGetBit(eObderen2974MfrConfigBit bit)
		{
			return (mDataValue.WordValue.EntireWord & (ushort)bit) == (ushort)bit;
		}

		/// <summary>
		/// Any byte other than 1 clears the bit. For example, setting negative_rail on 0x0000 gives
		/// 0x4000, and clearing it again ANDs with the complement 0xBFFF to give 0x0000.
		/// </summary>
		private void mSetBit(eObderen2974MfrConfigBit bit, byte value)
		{
			if (value == 1)
				mDataValue.WordValue.EntireWord |= (UInt16)bit;
			else
				mDataValue.WordValue.EntireWord &= (UInt16)~bit;
		}
		#endregion

		/// <summary>
		/// The arguments 5 and 2 line up with the enum bits DacMode1 (5) and DacMode0 (4), which
		/// are the flags dac_mode shares.
		/// </summary>
		private static readonly PmbusFieldDef mDacMode = new PmbusFieldDef(5, 2);

		/// <summary>
		/// Disabled in the grid, though the setter still lets code change bit 15.
		/// </summary>
		[PropertyFeel("checkbox")]
		[PropertyValueDisplayedAs(strReservedHi, strReservedLo)]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[SortedProperty(1)]
		[PropertyDisable]
		public bool RESERVED15 { get { return mGetBit(eObderen2974MfrConfigBit.RESERVED15); } set { mSetBit(eObderen2974MfrConfigBit.RESERVED15, (byte)(value ? 1 : 0)); } }

		[PropertyFeel("checkbox")]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyValueDisplayedAs("0x1 (this output is configured as a negative rail)", "0x0 (this output is NOT configured as a negative rail)")]
		[SortedProperty(2)]
		public bool negative_rail { get { return mGetBit(eObderen2974MfrConfigBit.negative_rail); } set { mSetBit(eObderen2974MfrConfigBit.negative_rail, (byte)(value ? 1 : 0)); } }

		/// <summary>
		/// Declaration order gives the values 0 to 3, the full range of the two-bit field; the
		/// setter casts the member straight to ushort, so CONTROL2 writes 2.
		/// </summary>
		public enum eObderen2974ControlnSel
		{
			[PropertyValueDisplayedAs("0x0 (CONTROL0 is Selected)")]
			CONTROL0,
			[PropertyValueDisplayedAs("0x1 (CONTROL1 is Selected)")]
			CONTROL1,
			[PropertyValueDisplayedAs("0x2 (CONTROL2 is Selected)")]
			CONTROL2,
			[PropertyValueDisplayedAs("0x3 (CONTROL3 is Selected)")]
			CONTROL3
		}

		[PropertyFeel("radiobutton")]
		[PropertyLook(typeof(PropertyRadioButtonLook))]
		[PropertyValueDisplayedAs("0x0  (CONTROL0 is Selected)", "0x1  (CONTROL1 is Selected)", "0x2  (CONTROL2 is Selected)", "0x3  (CONTROL3 is Selected)")]
		[SortedProperty(3)]
		public eObderen2974ControlnSel controln_sel { get { return (eObderen2974ControlnSel)mGetField(mControlnSelField); } set { mSetField(mControlnSelField, (ushort)value); } }

		[PropertyFeel("checkbox")]
		[PropertyValueDisplayedAs("0x1 (fast-servo disabled)", "0x0 (fast-servo enabled)")]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[SortedProperty(5)]
		public bool fast_servo_off { get { return mGetBit(eObderen2974MfrConfigBit.fast_servo_off); } set { mSetBit(eObderen2974MfrConfigBit.fast_servo_off, (byte)(value ? 1 : 0)); } }

		[PropertyFeel("checkbox")]
		[PropertyValueDisplayedAs("0x1 (Supervisor is LO-RES)", "0x0 (Supervisor is HI-RES)")]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[SortedProperty(6)]
		public bool supervisor_resolution { get { return mGetBit(eObderen2974MfrConfigBit.supervisor_resolution); } set { mSetBit(eObderen2974MfrConfigBit.supervisor_resolution, (byte)(value ? 1 : 0)); } }


		/// <summary>
		/// Getter only, so bit 9 can be shown but never changed through this property; only
		/// SetValue or Read alters it.
		/// </summary>
		[PropertyFeel("checkbox")]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyValueDisplayedAs(strReservedHi, strReservedLo)]
		[SortedProperty(7)]
		[PropertyDisable]
		public bool RESERVED9 { get { return mGetBit(eObderen2974MfrConfigBit.RESERVED_9); } }

		/// <summary>
		/// Getter only for the same reason; bit 8 changes only through SetValue or Read.
		/// </summary>
		[PropertyFeel("checkbox")]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyValueDisplayedAs(strReservedHi, strReservedLo)]
		[SortedProperty(8)]
		[PropertyDisable]
		public bool RESERVED8 { get { return mGetBit(eObderen2974MfrConfigBit.RESERVED8); } }

		/// <summary>
		/// Hidden because controln_sel already shows this bit as part of the two-bit selector;
		/// writing here also changes what controln_sel returns.
		/// </summary>
		[Browsable(false)]
		public bool controln_sel1 { get { return mGetBit(eObderen2974MfrConfigBit.controln_sel1); } set { mSetBit(eObderen2974MfrConfigBit.controln_sel1, (byte)(value ? 1 : 0)); } }

		[Browsable(false)]
		public bool controln_sel0 { get { return mGetBit(eObderen2974MfrConfigBit.controln_sel0); } set { mSetBit(eObderen2974MfrConfigBit.controln_sel0, (byte)(value ? 1 : 0)); } }

		[PropertyFeel("checkbox")]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyValueDisplayedAs("0x1 (Continuously servo VOUT to target)", "0x0 (Do not continuously servo VOUT after reaching initial target)")]
		[SortedProperty(9)]
		public bool servo_continuous { get { return mGetBit(eObderen2974MfrConfigBit.servo_continuous); } set { mSetBit(eObderen2974MfrConfigBit.servo_continuous, (byte)(value ? 1 : 0)); } }

		[PropertyFeel("checkbox")]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyValueDisplayedAs("0x1 (Allow the unit to re-servo VOUT to nominal target on VOUT OV/UV warning)", "0x0 (Do NOT allow the unit to re-servo when a VOUT warning threshold is met or exceeded.)")]
		[SortedProperty(10)]
		public bool servo_on_warn { get { return mGetBit(eObderen2974MfrConfigBit.servo_on_warn); } set { mSetBit(eObderen2974MfrConfigBit.servo_on_warn, (byte)(value ? 1 : 0)); } }

		/// <summary>
		/// Members run 0 to 3 in declaration order, so dac_mode casts between this enum and the raw
		/// field value without a lookup; DacManualHardConnect writes 2.
		/// </summary>
		public enum eDacMode
		{
			[PropertyValueDisplayedAs("0x0 (DAC Soft Connect)")]
			DacSoftConnect,
			[PropertyValueDisplayedAs("0x1 (DAC Disconnected)")]
			DacDisconnected,
			[PropertyValueDisplayedAs("0x2 (DAC Manual w/ Hard Connect)")]
			DacManualHardConnect,
			[PropertyValueDisplayedAs("0x3 (DAC Manual w/ Soft Connect)")]
			DacManualSoftConnect
		}

		[Browsable(false)]
		public bool DacMode1 { get { return mGetBit(eObderen2974MfrConfigBit.DacMode1); } set { mSetBit(eObderen2974MfrConfigBit.DacMode1, (byte)(value ? 1 : 0)); } }

		/// <summary>
		/// Edits bits 5 and 4 together; DacMode1 and DacMode0 below are hidden single-bit views of
		/// the same two bits.
		/// </summary>
		[PropertyFeel("radiobutton")]
		[PropertyLook(typeof(PropertyRadioButtonLook))]
		[PropertyValueDisplayedAs("0x0 (DAC Soft Connect)", "0x1 (DAC Disconnected)", "0x2 (DAC Manual w/ Hard Connect)", "0x3 (DAC Manual w/ Soft Connect)")]
		[SortedProperty(11)]
		public eDacMode dac_mode { get { return (eDacMode)mGetField(mDacMode); } set { mSetField(mDacMode, (ushort)value); } }

		[Browsable(false)]
		public bool DacMode0 { get { return mGetBit(eObderen2974MfrConfigBit.DacMode0); } set { mSetBit(eObderen2974MfrConfigBit.DacMode0, (byte)(value ? 1 : 0)); } }

		[PropertyFeel("checkbox")]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyValueDisplayedAs("0x1 (Weak Pullup on VOEN is enabled when ch is on)", "0x0 (VOEN driver is tri-stated when ch is on)")]
		[SortedProperty(12)]
		public bool voen_wpu_en { get { return mGetBit(eObderen2974MfrConfigBit.voen_wpu_en); } set { mSetBit(eObderen2974MfrConfigBit.voen_wpu_en, (byte)(value ? 1 : 0)); } }

		/// <summary>
		/// Maps to bit 2 through the enum member wovn_wpd_en; the property name and the enum name
		/// differ but refer to the same bit.
		/// </summary>
		[PropertyFeel("checkbox")]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyValueDisplayedAs("0x1 (Weak Pulldown on VOEN is enabled when ch off)", "0x0 (Fast Pulldown on VOEN is enabled when ch off)")]
		[SortedProperty(13)]
		public bool voen_wpd_en { get { return mGetBit(eObderen2974MfrConfigBit.wovn_wpd_en); } set { mSetBit(eObderen2974MfrConfigBit.wovn_wpd_en, (byte)(value ? 1 : 0)); } }

		[PropertyFeel("checkbox")]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyValueDisplayedAs("0x1 (DAC is 2.56V full-scale)", "0x0 (DAC is 1.36V full-scale)")]
		[SortedProperty(14)]
		public bool dac_gain { get { return mGetBit(eObderen2974MfrConfigBit.dac_gain); } set { mSetBit(eObderen2974MfrConfigBit.dac_gain, (byte)(value ? 1 : 0)); } }

		[PropertyFeel("checkbox")]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyValueDisplayedAs("0x1 (DAC polarity is non-inverting)", "0x0 (DAC polarity is inverting)")]
		[SortedProperty(15)]
		public bool dac_polarity { get { return mGetBit(eObderen2974MfrConfigBit.dac_pol); } set { mSetBit(eObderen2974MfrConfigBit.dac_pol, (byte)(value ? 1 : 0)); } }

		/// <summary>
		/// Hands the current value object to the base wrapper; after Read this is the newly read
		/// object, not the one given to the constructor.
		/// </summary>
		protected override PmBusDataValue mGetPmbusDataValue()
		{
			return mDataValue;
		}
	}
	#endregion Mfr_Config_OBDEREN2974 Command
}
