/*
 * Models three 16-bit registers for a property grid, each mapping named properties onto a shared
 * data word through static FieldDef descriptors passed to the base constructor. The limit and
 * target registers store a count scaled by 2000, so the grid edits volts while the word holds
 * counts. The target register has an enable bit, and the limit register has a read-only reserved
 * label in its place. The ADC monitor register lays out a reserved block and seven one-bit
 * enables, creating its descriptors lazily on first construction.
 */
using System;
using System.ComponentModel;
using VisualHint.SmartPropertyGrid;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
	#region RegModelLimitObderen2970
	[TypeConverter (typeof(HexFieldsRegConverter))]
	public class RegModelLimitObderen2970 : RegisterModelBase
	{
		/// <summary>
		/// Rebuilt on every construction; the reserved descriptor is listed although only a
		/// constant label represents it.
		/// </summary>
		static new FieldDef[] _fieldDefs;

		public RegModelLimitObderen2970 (string regName, FieldValuePair fvp)
			: base (regName, fvp, calcFields ())
		{
		}

		static FieldDef[] calcFields ()
		{
			_fieldDefs = new FieldDef[] { _fieldReserved, _fieldTarget };
			return _fieldDefs;
		}

		static FieldDef _fieldReserved = new FieldDef (15, 1);
		static FieldDef _fieldTarget = new FieldDef (14, 15);

		[Description ("RESERVED")]
		[SortedProperty (1)]
		public string RESERVED
		{
			// The reserved field is never read or written here.
			get { return "RESERVED"; }
		}

		[SortedProperty (2)]
		[Description ("Target Value")]
		[PropertyValidator (typeof (PropertyValidatorMinMax), new object[] {0f, 8.1915f})]
		public Single Target
		{
			// Raw counts divided by 2000, so one count is 0.5 mV; the validator's maximum of
			// 8.1915 V corresponds to 16383 counts.
			get { return _fieldTarget.GetValue (dataValue) / 2000f; }
			// The cast truncates: 1.23456 V gives 2469.12, stored as 2469, which reads back as
			// 1.2345 V.
			set { _fieldTarget.SetValue (dataValue, (UInt16)(value * 2000)); }
		}

		public override string ValueString
		{
			get { return string.Format ("Limit= {0}V", Target); }
		}
	}
	#endregion

	#region RegModelTargetObderen2970
	[TypeConverter (typeof(HexFieldsRegConverter))]
	public class RegModelTargetObderen2970 : RegisterModelBase
	{
		static new FieldDef[] _fieldDefs;
		public RegModelTargetObderen2970 (string regName, FieldValuePair fvp)
			: base (regName, fvp, calcFields ())
		{
		}

		static FieldDef[] calcFields ()
		{
			_fieldDefs = new FieldDef[] { _fieldEnable, _fieldTarget };
			return _fieldDefs;
		}

		static FieldDef _fieldEnable = new FieldDef (15, 1);
		static FieldDef _fieldTarget = new FieldDef (14, 15);

		[SortedProperty (1)]
		[PropertyLook (typeof(PropertyCheckboxLook))]
		[PropertyFeel ("checkbox")]
		[PropertyValueDisplayedAs (new string[] { "(0x1) Enable", "(0x0) Disable" })]
		[Description ("")]
		public Boolean enable
		{
			get { return _fieldEnable.GetValueAsBool (dataValue); }
			set { _fieldEnable.SetValueAsBool (dataValue, value); }
		}

		[SortedProperty (2)]
		[Description ("Target Value")]
        [PropertyValidator(typeof(PropertyValidatorMinMax), new object[] { 0f, 8.1915f })]
		public Single Target
		{
			get { return _fieldTarget.GetValue (dataValue) / 2000f; }
			set { _fieldTarget.SetValue (dataValue, (UInt16)(value * 2000)); }
		}

		public override string ValueString
		{
			// With 2469 counts and enable true, this gives "Servo= 1.2345V, Enabled".
			get { return string.Format ("Servo= {0}V, {1}", Target, enable ? "Enabled" : "Disabled"); }
		}
	}
	#endregion
	
	#region RegModelADCMonObderen2970
	[TypeConverter (typeof(HexFieldsRegConverter))]
	public class RegModelADCMonObderen2970 : RegisterModelBase
	{
		/// <summary>
		/// Each descriptor starts null and is filled by createFields. Properties rely on calcFields
		/// having run, which every constructor call ensures.
		/// </summary>
		static FieldDef fieldReserved15_7 = null;
		static FieldDef fieldTemp = null;
		static FieldDef fieldCh1B = null;
		static FieldDef fieldCh1A = null;
		static FieldDef fieldCh0B = null;
		static FieldDef fieldCh0A = null;
		static FieldDef fieldV12 = null;
		static FieldDef fieldVdd = null;
		static Boolean _createdFields = false;
		static FieldDef[] _fieldDefs = null;

		/// <summary>
		/// The register name is fixed to ADC_MON; the other two models take it from the caller.
		/// </summary>
		public RegModelADCMonObderen2970 (FieldValuePair fvp)
			: base ("ADC_MON", fvp, calcFields ())
		{
		}

		static FieldDef[] calcFields ()
		{
			// Must run before the array is built, or every entry would still be null.
			createFields ();
			_fieldDefs = new FieldDef[] {
				fieldReserved15_7, fieldTemp, fieldCh1B, fieldCh1A, fieldCh0B, fieldCh0A, fieldV12, fieldVdd };
			return _fieldDefs;
		}

		[SortedProperty (2)]
		[PropertyLook (typeof(PropertyCheckboxLook))]
		[PropertyFeel ("checkbox")]
		[PropertyValueDisplayedAs (new string[] { "(0x1) monitor temp with ADC", "(0x0) do not monitor temp with ADC" })]
		public Boolean temp
		{
			get { return fieldTemp.GetValueAsBool (dataValue); }
			set { fieldTemp.SetValueAsBool (dataValue, value); }
		}

		[SortedProperty (3)]
		[PropertyLook (typeof(PropertyCheckboxLook))]
		[PropertyFeel ("checkbox")]
		[PropertyValueDisplayedAs (new string[] { "(0x1) monitor ch1_b with ADC", "(0x0) do not monitor ch1_b with ADC" })]
		public Boolean ch1_b
		{
			get { return fieldCh1B.GetValueAsBool (dataValue); }
			set { fieldCh1B.SetValueAsBool (dataValue, value); }
		}

		[SortedProperty (4)]
		[PropertyLook (typeof(PropertyCheckboxLook))]
		[PropertyFeel ("checkbox")]
		[PropertyValueDisplayedAs (new string[] { "(0x1) monitor ch1_a with ADC", "(0x0) do not monitor ch1_a with ADC" })]
		public Boolean ch1_a
		{
			get { return fieldCh1A.GetValueAsBool (dataValue); }
			set { fieldCh1A.SetValueAsBool (dataValue, value); }
		}

		[SortedProperty (5)]
		[PropertyLook (typeof(PropertyCheckboxLook))]
		[PropertyFeel ("checkbox")]
		[PropertyValueDisplayedAs (new string[] { "(0x1) monitor ch0_b with ADC", "(0x0) do not monitor ch0_b with ADC" })]
		public Boolean ch0_b
		{
			get { return fieldCh0B.GetValueAsBool (dataValue); }
			set { fieldCh0B.SetValueAsBool (dataValue, value); }
		}

		[SortedProperty (6)]
		[PropertyLook (typeof(PropertyCheckboxLook))]
		[PropertyFeel ("checkbox")]
		[PropertyValueDisplayedAs (new string[] { "(0x1) monitor ch0_a with ADC", "(0x0) do not monitor ch0_a with ADC" })]
		public Boolean ch0_a
		{
			get { return fieldCh0A.GetValueAsBool (dataValue); }
			set { fieldCh0A.SetValueAsBool (dataValue, value); }
		}

		[SortedProperty (7)]
		[PropertyLook (typeof(PropertyCheckboxLook))]
		[PropertyFeel ("checkbox")]
		[PropertyValueDisplayedAs (new string[] { "(0x1) monitor v12 with ADC", "(0x0) do not monitor v12 with ADC" })]
		public Boolean v12
		{
			get { return fieldV12.GetValueAsBool (dataValue); }
			set { fieldV12.SetValueAsBool (dataValue, value); }
		}

		[SortedProperty (8)]
		[PropertyLook (typeof(PropertyCheckboxLook))]
		[PropertyFeel ("checkbox")]
		[PropertyValueDisplayedAs (new string[] { "(0x1) monitor vdd with ADC", "(0x0) do not monitor vdd with ADC" })]
		public Boolean vdd
		{
			get { return fieldVdd.GetValueAsBool (dataValue); }
			set { fieldVdd.SetValueAsBool (dataValue, value); }
		}

		/// <summary>
		/// Runs once per process, because the static flag makes later constructions reuse the same
		/// descriptors. Append is handed the running bit position by reference, starting at 15, and
		/// each call gets the position left by the previous one. Widths are 9 for the reserved
		/// block, then one bit for each flag in array order, 16 bits in all.
		/// </summary>
		static void createFields ()
		{
			if (_createdFields)
				return;
			Int32 bit = 15;
			fieldReserved15_7 = FieldDef.Append (ref bit, 9);
			fieldTemp = FieldDef.Append (ref bit, 1);
			fieldCh1B = FieldDef.Append (ref bit, 1);
			fieldCh1A = FieldDef.Append (ref bit, 1);
			fieldCh0B = FieldDef.Append (ref bit, 1);
			fieldCh0A = FieldDef.Append (ref bit, 1);
			fieldV12 = FieldDef.Append (ref bit, 1);
			fieldVdd = FieldDef.Append (ref bit, 1);
			// Set last, so the flag is true only after every descriptor has been assigned.
			_createdFields = true;
		}
	}
	#endregion
}
