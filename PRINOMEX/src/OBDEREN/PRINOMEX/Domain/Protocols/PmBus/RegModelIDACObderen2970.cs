/*
 * Presents a PMBus IDAC control register, whose fields span bits 15 down to 0, as typed properties
 * for a property grid. Six static FieldDef objects describe the bit slices. The constructor hands
 * these slices to RegisterModelBase through calcFields. Each property then reads or writes its own
 * slice of the inherited dataValue through the matching FieldDef. The attributes set each
 * property's order, editor, labels and validation in the grid, and ValueString condenses the
 * decoded fields into one summary line.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;



using Linear;

using VisualHint.SmartPropertyGrid;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
	// ===================================================
	/// <summary>
	/// RegisterModelIDACObderen2970 is a class representing 
	/// a specific PMBus register: the IDAC control register.
	/// Its fields are shown and edited in SmartPropertyGrid.
	/// </summary>
	[TypeConverter(typeof(HexFieldsRegConverter))]
	public class RegModelIDACObderen2970 : RegisterModelBase
	{
		// IDAC register; the descriptions are chosen to fit the intended use.
		private static FieldDef fieldReserved15_12         = new FieldDef( 15, 4);
		/// <summary>
		/// Read as top bit and width, the six definitions cover bits 15 to 0 with no gap or
		/// overlap: (15,4) is bits 15..12, then single bits 11, 10, 9 and 8, and (7,8) is bits
		/// 7..0.
		/// </summary>
		private static FieldDef fieldIdacServoRepeat       = new FieldDef( 11, 1);
		private static FieldDef fieldIdacPol               = new FieldDef( 10, 1);
		private static FieldDef fieldIdacCon               = new FieldDef(  9, 1);
		private static FieldDef fieldIdacEn                = new FieldDef(  8, 1);
		private static FieldDef fieldIdacDataValue         = new FieldDef(  7, 8);
		
		/// <summary>
		/// Holds the array most recently built by calcFields. It is static, so all instances share
		/// it, and each new construction replaces it.
		/// </summary>
		private static FieldDef[] _fieldDefs = null;
		/// <summary>
		/// calcFields must be static because it runs inside the base-constructor call, before the
		/// instance exists. The base receives the field list along with the register name and the
		/// initial value pair.
		/// </summary>
		public RegModelIDACObderen2970(string regName, FieldValuePair fvp) : base(regName, fvp, calcFields()) {}

		private static FieldDef[] calcFields() {
			// A new array is built on every call, listing the fields from the highest bits down.
			_fieldDefs = new FieldDef[] { fieldReserved15_12, fieldIdacServoRepeat, fieldIdacPol, fieldIdacCon, fieldIdacEn, fieldIdacDataValue };
			return _fieldDefs;
		}

		[Description("IDAC data value ")]
		[PropertyFeel("trackbar")]
		[SortedProperty(6)]
		[TrackBarSettings(1.0f, 1.0f, 10.0f)]
		[PropertyValidator(typeof(PropertyValidatorMinMax), new object[] { (byte)(0), (byte)(255) }  )]
		public byte IdacDataValue {
			// The slice is 8 bits wide, so the byte cast loses nothing, and the validator's range
			// of 0 to 255 is the full byte range.
			get { return (byte) fieldIdacDataValue.GetValue(dataValue); }
			set { fieldIdacDataValue.SetValue(dataValue, value); }
		}
		[Description("RESERVED")]
		[DisplayName("RESERVED[15:12]")]
		[SortedProperty(1)]
		[PropertyDisable]
		public byte RESERVED15_12 {
			// The setter still writes the reserved slice when called from code; the
			// PropertyDisable attribute only affects the grid.
			get { return (byte) fieldReserved15_12.GetValue(dataValue); }
			set { fieldReserved15_12.SetValue(dataValue, value); }
		}
		// servo_repeat
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyValueDisplayedAs("(0x1) Servo Continuous", "(0x0) Servo Once")]
		[Description("0 = During servo operation, servo Chn_a until the measured result is stable and matches the target code.\r\n1 = During servo operation, continuously servo Chn_a to the target code.")]
		[PropertyFeel("checkbox")]
		[SortedProperty(2)]
		public bool idac_servo_repeat{
			// This is a one-bit slice read as a bool: a set bit gives true, which is shown with
			// the "(0x1) Servo Continuous" label.
			get { return  fieldIdacServoRepeat.GetValueAsBool(dataValue); }
			set { fieldIdacServoRepeat.SetValueAsBool(dataValue, value); }
		}
		// Polarity	
		[PropertyValueDisplayedAs("(0x1) Non-Inverting", "(0x0) Inverting")]
		[Description("0 = Use this setting when increasing VOUTn causes (VINn_AP-VINn_AM) to decrease. Inverting confi guration common to DC/DC converters with external feedback networks.\r\n1 = Use this setting when increasing VOUTn causes (VINn_AP-VINn_AM) to increase. Non-inverting configuration common to DC/DC converters with trim pins.")]
		[SortedProperty(3)]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyFeel("checkbox")]
		public bool idac_pol{
			get { return  fieldIdacPol.GetValueAsBool(dataValue); }
			set { fieldIdacPol.SetValueAsBool(dataValue, value); }
		}
		// Idac Connect
		[PropertyFeel("checkbox")]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyValueDisplayedAs("(0x1) enabled and connected", "(0x0) not enabled/connected")]
		[Description("0 = VOUTn is not enabled or has been enabled but is not yet connected to the output of the CHn voltage buffer. (Default)\r\n1 = VOUTn is enabled and has been connected to the output of the CHn voltage buffer. See Chn_a_idac_en for additional information.")]
		[SortedProperty(3)]
		public bool idac_con{
			get { return fieldIdacCon.GetValueAsBool(dataValue); }
			set { fieldIdacCon.SetValueAsBool(dataValue, value); }
		}
		// Idac enable
		[Description("0 = VOUTn output tri-stated.\r\n1 = VOUTn output enabled.\r\n\r\nThere are two ways to enable VOUTn.\r\n1) When Chn_a_idac_en is set high with Chn_a_idac_con low, the OBDEREN2970 will perform a soft connect. During a soft connect, the VOUTn voltage buffer output will not be connected to the VOUTn pin until the internal algorithm has servo’d the voltage at the IDACn pin to match the VOUTn pin voltage. Resolution is one Chn_a_idac LSB.\r\n2) When Chn_a_idac_en is enabled with Chn_a_idac_con high, the OBDEREN2970 will perform a hard connect. The VOUTn voltage buffer will be immediately connected to the VOUTn pin")]
		[PropertyLook(typeof(PropertyCheckboxLook))]
		[PropertyValueDisplayedAs("(0x1) vout output is enabled", "(0x0) vout output is tri-stated")]
		[SortedProperty(3)]
		[PropertyFeel("checkbox")]
		public bool idac_en{
			// idac_en and idac_con together choose between a soft connect and a hard connect, as
			// the two descriptions explain, so both bits must be read together.
			get { return fieldIdacEn.GetValueAsBool(dataValue); }
			set { fieldIdacEn.SetValueAsBool(dataValue, value); }
		}		

		// =================================
		public override string ToString()
		{
			// This adds nothing to the base text; the decoded field summary is available from
			// ValueString.
			return base.ToString();
		}
		// =================================
		public override string ValueString {
			get { 
				// For example, data 0x3C with EN set, CON clear, POL set and servo_repeat clear
				// gives "(IDAC= 0x3C,EN=1,CON=0,POL=1,Servo Once". The data value is always
				// written as two uppercase hex digits.
				return String.Format("(IDAC= 0x{0:X2},EN={1},CON={2},POL={3},{4}"
				                     , IdacDataValue 
				                     , idac_en		? "1" : "0"
				                     , idac_con		? "1" : "0"
				                     , idac_pol		? "1" : "0"
				                     , idac_servo_repeat ? "Servo Repeat" : "Servo Once");
				                     }
		}
		
	}
	
}
