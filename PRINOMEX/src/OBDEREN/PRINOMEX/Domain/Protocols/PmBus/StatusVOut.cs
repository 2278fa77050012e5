using System;
using OBDEREN.PRINOMEX.PropertyStuff;
using STATUS_29 = OBDEREN.PRINOMEX.Domain.Protocols.PmBus.StatusVOut;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
	/// <summary>
	/// Wraps one status byte for output voltage. The raw byte is kept unchanged, so undefined bits
	/// still appear in ToString's hex but map to no flag or fault code.
	/// </summary>
	public class StatusVOut
	{
		[Flags]
		public enum eStatusVOut
		{
			[BooleanColorsBadWhenHi] VOUT_OV_FAULT			= 0x80,	//!< If high, then the voltage neared or exceeded the factory-set OV power limit, thereby turning the channel off.
			[BooleanColorsWarnWhenHi] VOUT_OV_WARN			= 0x40, //!< If high, then the voltage exceeded the warning limit. Useful for gradual shutdown of the system and/or graceful notification to the user. Command is not latched.
			[BooleanColorsWarnWhenHi] VOUT_UV_WARN			= 0x20, //!< If high, then the voltage went below the warning low limit. Useful for gradual shutdown of the system and/or graceful notification to the user. Command is not latched.
			[BooleanColorsBadWhenHi] VOUT_UV_FAULT			= 0x10, //!< If high then the voltage went outside of the factory limit, thereby turning the output off.
			[BooleanColorsWarnWhenHi] VOUT_MAX_FAULT		= 0x08, //!< If high, this refers to an attempt to set VOUT higher than the factory set maximum. Command is not latched.
			[BooleanColorsBadWhenHi] TON_MAX_FAULT			= 0x04, //!< If high then the PSM did not achieve regulation within the TON_MAX_FAULT programmed.
			[BooleanColorsWarnWhenHi] TOFF_MAX_WARN			= 0x02, //!< If high, then during the turn-off sequence the voltage readback did not reach the bottom of the output voltage range (VOUT -10%).
			[BooleanColorsBadWhenHi] VOUT_TRACKING_ERROR	= 0x01,	//!< If high, then the module has lost track with the master during a margin-low or margin-high up-date.
		};

		/// <summary>
		/// True only when every bit in mask is set. All callers pass a single flag, so this acts as
		/// a plain bit test.
		/// </summary>
		bool mBitsSet(eStatusVOut mask) { return (mStatusVOut & mask) == mask; }

		eStatusVOut mStatusVOut;

		/// <summary>
		/// Construction only goes through a raw byte, so an instance never changes after creation.
		/// A byte of zero yields no faults, no warnings and eChannelFaults.None.
		/// </summary>
		public static StatusVOut Create(byte b) { return new StatusVOut() { mStatusVOut = (eStatusVOut)b }; }

		StatusVOut() { }

		public override string ToString() { return string.Format("(0x{0:X2}) {1}", (byte)mStatusVOut, GetChannelFaults().ToString()); }

		public bool vout_ov_fault			{ get { return mBitsSet(eStatusVOut.VOUT_OV_FAULT); } }
		public bool vout_ov_warn			{ get { return mBitsSet(eStatusVOut.VOUT_OV_WARN); } }
		public bool vout_uv_fault			{ get { return mBitsSet(eStatusVOut.VOUT_UV_FAULT); } }
		public bool vout_uv_warn			{ get { return mBitsSet(eStatusVOut.VOUT_UV_WARN); } }
		public bool vout_max_fault			{ get { return mBitsSet(eStatusVOut.VOUT_MAX_FAULT); } }
		public bool ton_max_fault			{ get { return mBitsSet(eStatusVOut.TON_MAX_FAULT); } }
		public bool toff_max_warn			{ get { return mBitsSet(eStatusVOut.TOFF_MAX_WARN); } }
		public bool vout_tracking_error		{ get { return mBitsSet(eStatusVOut.VOUT_TRACKING_ERROR); } }

		/// <summary>
		/// VOUT_MAX_FAULT is counted as a warning, not a fault, in line with its warn colouring and
		/// its note that it is not latched.
		/// </summary>
		public bool AnyFaults				{ get { return ton_max_fault || vout_ov_fault || vout_tracking_error || vout_uv_fault; } }
		public bool AnyWarns				{ get { return toff_max_warn || vout_max_fault || vout_ov_warn || vout_uv_warn; } }

		/// <summary>
		/// Combines each set bit into a shared eChannelFaults value, so readings from several
		/// registers can be OR-ed together. For example, 0x90 gives VOUT_OV_FAULT | VOUT_UV_FAULT.
		/// </summary>
		public eChannelFaults GetChannelFaults()
		{
			eChannelFaults f = eChannelFaults.None;
			if( vout_ov_warn)			f |= eChannelFaults.VOUT_OV_WARN;
			if( vout_ov_fault)			f |= eChannelFaults.VOUT_OV_FAULT;
			if( vout_uv_fault)			f |= eChannelFaults.VOUT_UV_FAULT;
			if( vout_uv_warn)			f |= eChannelFaults.VOUT_UV_WARN;
			if( vout_max_fault)			f |= eChannelFaults.VOUT_MAX;
			if( ton_max_fault)			f |= eChannelFaults.TON_MAX_FAULT;
			if( toff_max_warn)			f |= eChannelFaults.TOFF_MAX_WARNING;
			if( vout_tracking_error)	f |= eChannelFaults.VOUT_TRACKING_ERROR;
			return f;
		}

	};

}
