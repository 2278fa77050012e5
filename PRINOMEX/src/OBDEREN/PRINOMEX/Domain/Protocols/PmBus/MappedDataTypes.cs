/*
 * Converts a voltage-monitor threshold register between its raw 16-bit word, two 8-bit threshold
 * codes and volts for a property grid. ThresholdCoefs holds one gain/offset pair per range.
 * VThrRegModel picks a pair by reading the Range of a separate config register object on every
 * conversion, so changing that register changes the volts shown for the same stored codes. Codes
 * become volts as code/gain+offset, and volts become codes by the inverse, rounded and clamped to
 * 0..255.
 */
using System;
using VisualHint.SmartPropertyGrid;
using System.Collections.Generic;
using System.ComponentModel;
using Linear;
using System.Windows.Forms;
using OBDEREN.PRINOMEX;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
	/// <summary>
	/// Immutable gain/offset pairs, one for each of the high, low and precision ranges;
	/// VThrRegModel reads whichever pair matches the config register's current range.
	/// </summary>
	public class ThresholdCoefs {
		private Single _gainPrecisionRange;
		private Single _offsetPrecisionRange;
		private Single _gainHighRange;
		private Single _offsetHighRange;
		private Single _gainLowRange;
		private Single _offsetLowRange;

		public Single GainHighRange
		{
			get {
				return _gainHighRange;
			}
		}

		public Single OffsetHighRange
		{
			get {
				return _offsetHighRange;
			}
		}

		public Single GainLowRange
		{
			get {
				return _gainLowRange;
			}
		}

		public Single OffsetLowRange
		{
			get {
				return _offsetLowRange;
			}
		}

		public Single OffsetPrecisionRange
		{
			get {
				return _offsetPrecisionRange;
			}
		}

		public Single GainPrecisionRange
		{
			get {
				return _gainPrecisionRange;
			}
		}

		/// <summary>
		/// Arguments come in the order high, low, precision, which differs from the field
		/// declaration order, so callers must follow this parameter order.
		/// </summary>
		public ThresholdCoefs(Single gainHighRange, Single offsetHighRange, Single gainLowRange, Single offsetLowRange, Single gainPrecisionRange, Single offsetPrecisionRange)
		{
			this._gainPrecisionRange = gainPrecisionRange;
			this._offsetPrecisionRange = offsetPrecisionRange;
			this._gainHighRange = gainHighRange;
			this._offsetHighRange = offsetHighRange;
			this._gainLowRange = gainLowRange;
			this._offsetLowRange = offsetLowRange;
		}
	}

	public class MappedValueRangeSettings <T>
	{
		float minValue;
		public MappedValueRangeSettings ()
		{
		}
	}
	
	#region VthrRegModels
	[TypeConverter (typeof(HexFieldsRegConverter))]
	public class VThrRegModel : RegisterModelBase
	{
		/// <summary>
		/// Hides the base's field list and is rebuilt on every construction from the same two
		/// static descriptors.
		/// </summary>
		static new FieldDef[] _fieldDefs;
		ThresholdCoefs _coefs;
		I293xRange _vConfigReg;

		/// <summary>
		/// calcFields runs as a base constructor argument, so the field list exists before the base
		/// uses it. The config register is kept by reference and queried on every conversion.
		/// </summary>
		public VThrRegModel (string regName, FieldValuePair fvp, ThresholdCoefs coefs, I293xRange vConfigReg)
			: base (regName, fvp, calcFields ())
		{
			this._coefs = coefs;
			this._vConfigReg = vConfigReg;
		}

		static FieldDef[] calcFields ()
		{
			_fieldDefs = new FieldDef[] { fieldHighThreshold, fieldLowThreshold };
			return _fieldDefs;
		}
		
		public override ushort VerificationMask
		{
			get { return (UInt16) 0xFFFF; }
		}
		
		public override List<string> ExtraLtProdFields
		{
			get
			{
				// The name's second character is parsed as the channel number, so a name like V3
				// gives "V3 High". A non-digit there makes int.Parse throw, and a name shorter
				// than two characters makes Substring throw.
				int num = int.Parse(this.RegName.Substring(1, 1));
				return new List<string> { "0xFFFF", string.Format ("V{0} High", num), string.Format ("D[15]-D[8]"), this.HighThresholdVoltage.ToString (), string.Format ("V{0} Low", num), string.Format ("D[7]-D[0]"), this.LowThresholdVoltage.ToString () };
			}
		}

		/// <summary>
		/// The description labels this field b[15:8]; fieldLowThreshold below is labelled b[7:0].
		/// </summary>
		static FieldDef fieldHighThreshold = new FieldDef (15, 8);
		[Browsable (false)]
		[SortedProperty (1)]
		[TrackBarSettings (1f, 1f, 10f)]
		[PropertyValidator (typeof (PropertyValidatorMinMax), new object[] {(byte)0, (byte)255})]
		[PropertyFeel ("trackbar")]
		[Description ("b[15:8] 'Specify high threshold': Encodes 255 steps. See applications info. Factory default settings correspond \r\nto 13.2V, 5.5V, 3.63V, 2.75V, 1.98V and 1.65V for channels V1-V6, respectively. ")]
		[DisplayName ("high_threshold")]
		public Byte HighThreshold
		{
			get { return (Byte)fieldHighThreshold.GetValue (dataValue); }
			set { fieldHighThreshold.SetValue (dataValue, value); }
		}
		static FieldDef fieldLowThreshold = new FieldDef (7, 8);
		[Browsable (false)]
		[SortedProperty (2)]
		[TrackBarSettings (1f, 1f, 10f)]
		[PropertyValidator (typeof (PropertyValidatorMinMax), new object[] {(byte)0, (byte)255})]
		[PropertyFeel ("trackbar")]
		[Description ("b[7:0] 'Specify low threshold': Encodes 255 steps. See applications info. Factory default settings correspond \r\nto 13.2V, 5.5V, 3.63V, 2.75V, 1.98V and 1.65V for channels V1-V6, respectively. ")]
		[DisplayName ("low_threshold")]
		public Byte LowThreshold
		{
			get { return (Byte)fieldLowThreshold.GetValue (dataValue); }
			set { fieldLowThreshold.SetValue (dataValue, value); }
		}
		/// <summary>
		/// Both adjustable ranges share the precision pair. Any other range value throws, which
		/// makes every voltage property throw too; configOffset follows the same selection.
		/// </summary>
		float configGain
		{
			get
			{
				float gain = 1;
				switch (this._vConfigReg.Range) {
					case eRange.HighRange:
						gain = this._coefs.GainHighRange;
						break;
					case eRange.LowRange:
						gain = this._coefs.GainLowRange;
						break;
					case eRange.AdjustableRange10:
					case eRange.AdjustableRange11:
						gain = this._coefs.GainPrecisionRange;
						break;
					default:
						throw new NotImplementedException ("Invalid eRange value");
				}
				return gain;
			}
		}
		float configOffset
		{
			get {
				Single result = 0f;
				switch (this._vConfigReg.Range) {
					case eRange.HighRange:
						result = this._coefs.OffsetHighRange;
						break;
					case eRange.LowRange:
						result = this._coefs.OffsetLowRange;
						break;
					case eRange.AdjustableRange10:
					case eRange.AdjustableRange11:
						result = this._coefs.OffsetPrecisionRange;
						break;
					default:
						throw new NotImplementedException ("Invalid eRange value");
				}
				return result;
			}
		}
		/// <summary>
		/// Inverse of codeToVolts. With gain 20 and offset 0.5, 3.0 V gives (3.0-0.5)*20=50. 20 V
		/// would give 390 and is clamped to 255, and anything below the offset becomes 0.
		/// Math.Round rounds halves to even, so 2.5 becomes 2.
		/// </summary>
		byte voltsToCode (float volts)
		{
			double x = Math.Round ((volts - configOffset) * (configGain));
			x = Math.Max (0, x);
			x = Math.Min (255, x);
			return (byte)x;
		}
		
		#region Window Navigation Categories
		[SortedProperty (0)]
		public string ThresholdLSB
		{
			// The step is 1/gain volts, shown in millivolts; gain 20 gives 50mV/LSB.
			get { return string.Format ("(Threshold Step: {0}mV/LSB)", getThresholdResolution () * 1000f); }
		}

		[SortedProperty (1)]
		public float HighThresholdVoltage
		{
			get { return codeToVolts (HighThreshold); }
			set { HighThreshold = voltsToCode (value); }
		}

		[SortedProperty (2)]
		public string HighThresholdAccuracy
		{
			get { return string.Format ("(threshold accuracy: +/= {0} %)", getThresholdAccuracy (HighThreshold)); }
		}

		[SortedProperty (3)]
		public float LowThresholdVoltage
		{
			get { return codeToVolts (LowThreshold); }
			set { LowThreshold = voltsToCode (value); }
		}

		[SortedProperty (4)]
		public string LowThresholdAccuracy
		{
			get { return string.Format ("(threshold accuracy: +/= {0} %)", getThresholdAccuracy (LowThreshold)); }
		}
		#endregion
		float getThresholdResolution ()
		{
			return (1f / configGain);
		}

		/// <summary>
		/// The accuracy band depends on where the code sits relative to full-scale code 255. With
		/// gain 20 and offset 0, full scale is 12.75 V and code 100 is 5 V, a ratio of 0.39, which
		/// returns 1.5. A threshold below 1/6 V, or a ratio above 1, throws.
		/// </summary>
		float getThresholdAccuracy (byte thr)
		{
			Single vR = codeToVolts (255);
			Single vT = codeToVolts (thr);
			Single ratio = vT / vR;
			if (vT >= 1d / 6) {
				if (ratio <= 1d / 3){
					return 3;
				}
				if (ratio <= 0.5) {
					return 1.5f;
				}
				if (ratio <= 1f) {
					return 1f;
				}
				throw new NotImplementedException ();
			}
			throw new NotImplementedException ();
		}
		
		/// <summary>
		/// With gain 20 and offset 0.5, code 50 gives 50/20+0.5=3.0 V.
		/// </summary>
		float codeToVolts (byte code)
		{
			return (code / configGain + configOffset);
		}

		public override string ToString ()
		{
			return string.Format ("(0x{0:X4} Hi={1:0.00}V, Low={2:0.00}V)", this.dataValue.WordValue.EntireWord, this.codeToVolts (HighThreshold), this.codeToVolts (LowThreshold));
		}
		
		public override string ValueString
		{
			// Argument 0 is the high value, so index 1 puts the low value first in the text.
			get { return string.Format ("Lo={1:0.00}V, Hi={0:0.00}V)", this.codeToVolts (HighThreshold), this.codeToVolts (LowThreshold)); }
		}
	}
	
	#endregion
}
