/*
 * Wraps one input status byte. Each bool property reads one bit through mBitsSet, and AnyFaults
 * and AnyWarns combine chosen properties. GetChannelFaults maps all eight bits to one
 * eChannelFaults value, which ToString prints after the byte in hex. The private constructor
 * leaves Create as the only way to build an instance, and the stored byte is not changed later.
 */
using System;
using OBDEREN.PRINOMEX.PropertyStuff;

using STATUS_7C = OBDEREN.PRINOMEX.Domain.Protocols.PmBus.StatusInput;
using _eChannelFaults = OBDEREN.PRINOMEX.Domain.Protocols.PmBus.eChannelFaults;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
	public class StatusInput
	{
		#region local variable declarations
		[Flags]
		public enum eStatusInput
		{
			VIN_OV_FAULT				= 0x80,
			/// <summary>
			/// The four warning members carry BooleanColorsWarnWhenHi; the fault members and
			/// INPUT_OFF carry no such attribute.
			/// </summary>
			[BooleanColorsWarnWhenHi] VIN_OV_WARN			= 0x40,
			[BooleanColorsWarnWhenHi] VIN_UV_WARN			= 0x20,
			VIN_UV_FAULT				= 0x10,
			INPUT_OFF					= 0x08,
			IIN_OC_FAULT				= 0x04,
			[BooleanColorsWarnWhenHi] IIN_OC_WARN			= 0x02,
			[BooleanColorsWarnWhenHi] PIN_OVER_POWER_WARN	= 0x01,
		};

		eStatusInput mStatusInput;

		#endregion


		StatusInput() {}

		public override string ToString() { return string.Format("(0x{0:X2}) {1}", (UInt32)mStatusInput, GetChannelFaults().ToString()); }

		bool mBitsSet(eStatusInput mask) {return (mStatusInput&mask)==mask;}


		public static StatusInput Create(byte b) { return new StatusInput() { mStatusInput = (STATUS_7C.eStatusInput)b }; }

		public bool VIN_OV_FAULT
		{
			get { return mBitsSet(eStatusInput.VIN_OV_FAULT); }
		}

		public bool VInOverVoltageWarning
		{
			get { return mBitsSet(STATUS_7C.eStatusInput.VIN_OV_WARN); }
		}

		public bool VInUnderVoltageWarning
		{
			get { return mBitsSet(STATUS_7C.eStatusInput.VIN_UV_WARN); }
		}

		public bool VInUnderVoltageFault
		{
			get { return mBitsSet(STATUS_7C.eStatusInput.VIN_UV_FAULT); }
		}

		public bool UnitIsOfForInsufficientInputVoltage
		{
			get { return mBitsSet(STATUS_7C.eStatusInput.INPUT_OFF); }
		}

		public bool IInOverCurrentFault
		{
			get { return mBitsSet(STATUS_7C.eStatusInput.IIN_OC_FAULT); }
		}

		public bool IInOverCurrentWarning
		{
			get { return mBitsSet(eStatusInput.IIN_OC_WARN); }
		}

		public bool PInOverPowerWarning
		{
			get { return mBitsSet(eStatusInput.PIN_OVER_POWER_WARN ); }
		}



		public bool AnyFaults { get { return (IInOverCurrentFault || VIN_OV_FAULT || VInUnderVoltageFault); } }
		/// <summary>
		/// INPUT_OFF is counted here among the warnings, not the faults, so Create(0x08) gives
		/// AnyWarns true and AnyFaults false. The three fault checks cover bits 0x80, 0x10 and
		/// 0x04.
		/// </summary>
		public bool AnyWarns  { get { return (IInOverCurrentWarning || PInOverPowerWarning || VInOverVoltageWarning || VInUnderVoltageWarning || UnitIsOfForInsufficientInputVoltage); } }


		/// <summary>
		/// Each set bit adds its own flag, so a byte with several bits set yields several flags at
		/// once, and 0 yields eChannelFaults.None.
		/// </summary>
		public eChannelFaults GetChannelFaults()
		{
			eChannelFaults f = eChannelFaults.None;

			if (IInOverCurrentFault) f |= eChannelFaults.IIN_OVER_CURRENT_FAULT;
			if (IInOverCurrentWarning) f |= eChannelFaults.IIN_OVER_CURRENT_WARNING;
			if (PInOverPowerWarning) f |= eChannelFaults.PIN_OVER_POWER_WARNING;
			if (UnitIsOfForInsufficientInputVoltage) f |= eChannelFaults.INPUT_UNIT_OFF_FOR_LOW_INPUT;
			if (VIN_OV_FAULT) f |= eChannelFaults.VIN_OV_FAULT;
			if (VInOverVoltageWarning) f |= eChannelFaults.VIN_OV_WARN;
			if (VInUnderVoltageWarning) f |= eChannelFaults.VIN_UV_WARN;
			if (VInUnderVoltageFault) f |= eChannelFaults.VIN_UV_FAULT;
			return f;
		}
	};
}
