/*
 * Wraps one output-current status byte and answers questions about it. Each bool property reads
 * one bit through mBitsSet, and AnyFaults and AnyWarns test the byte against two fixed masks.
 * GetChannelFaults folds the set bits into one eChannelFaults value, which ToString prints after
 * the raw byte in hex. The private constructor leaves Create as the only way to build an instance,
 * and the byte is never changed afterwards, so every answer depends only on the byte given to
 * Create.
 */
using System;

using STATUS_2A = OBDEREN.PRINOMEX.Domain.Protocols.PmBus.StatusIOut;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
	public class StatusIOut
	{
		/// <summary>
		/// The two masks split all eight bits between them: 0x21 holds the two warning bits and
		/// 0xDE the other six. So PowerLimiting (0x04) counts as a fault, and since 0x21 | 0xDE is
		/// 0xFF, no set bit falls outside both.
		/// </summary>
		const ushort _warnBits    = 0x0020 | 0x0001;
		const ushort _faultBits   = 			  0x0080 | 0x0040 | 0x0010 | 0x0008 | 0x0004 | 0x0002;

		#region local variable declarations

		[Flags]
		public enum eStatusIOut
		{
			IOutOverCurrentFault							= 0x80,
			IOutOverCurrentAndLowVoltageShutdownFault		= 0x40,
			IOutOverCurrentWarning							= 0x20,
			IOutUnderCurrentFault							= 0x10,
			CurrentShareFault								= 0x08,
			PowerLimiting									= 0x04,
			POutOverPowerFault								= 0x02,
			POutOverPowerWarning							= 0x01,
		};

		eStatusIOut mStatusIOut;

		#endregion


		public override string ToString()
		{
			eChannelFaults f = GetChannelFaults();
			return string.Format("(0x{0:X2}) {1}", (UInt32)mStatusIOut, f.ToString());
		}

		public eChannelFaults GetChannelFaults()
		{

			eChannelFaults f = eChannelFaults.None;

			if (IOutOverCurrentFault)						f |= eChannelFaults.IOUT_OVER_CURRENT_FAULT;
			if (IOutOverCurrentAndLowVoltageShutdownFault)	f |= eChannelFaults.IOUT_OVER_CURRENT_LOW_VOLTAGE_FAULT;
			if (IOutOverCurrentWarning)						f |= eChannelFaults.IOUT_OVER_CURRENT_WARNING;
			if (IOutUnderCurrentFault)						f |= eChannelFaults.IOUT_UNDER_CURRENT_FAULT;
			if (CurrentShareFault)							f |= eChannelFaults.CURRENT_SHARE_FAULT;
			if (PowerLimiting)								f |= eChannelFaults.POWER_LIMITING;
			if (POutOverPowerFault)							f |= eChannelFaults.POUT_OVER_POWER_FAULT;
			if (POutOverPowerWarning)						f |= eChannelFaults.POUT_OVER_POWER_WARNING;
			return f;
		}	


		StatusIOut() {}

		/// <summary>
		/// True when every bit of the mask is set; each property passes a single-bit mask, so it
		/// reads exactly one bit.
		/// </summary>
		bool mBitsSet(eStatusIOut mask) {return (mStatusIOut&mask)==mask;}


		public static StatusIOut Create(byte b) { return new StatusIOut() { mStatusIOut = (eStatusIOut)b }; }
		

			public bool IOutOverCurrentFault
		{
			get { return mBitsSet(eStatusIOut.IOutOverCurrentFault); }
		}

		public bool IOutOverCurrentAndLowVoltageShutdownFault
		{
			get { return mBitsSet(eStatusIOut.IOutOverCurrentAndLowVoltageShutdownFault); }
		}

		public bool IOutOverCurrentWarning
		{
			get { return mBitsSet(eStatusIOut.IOutOverCurrentWarning); }
		}


		public bool IOutUnderCurrentFault
		{
			get { return mBitsSet(eStatusIOut.IOutUnderCurrentFault); }
		}


		public bool CurrentShareFault
		{
			get { return mBitsSet(eStatusIOut.CurrentShareFault); }
		}


		public bool PowerLimiting
		{
			get { return mBitsSet(eStatusIOut.PowerLimiting); }
		}

		public bool POutOverPowerFault
		{
			get { return mBitsSet(eStatusIOut.POutOverPowerFault); }
		}


		public bool POutOverPowerWarning
		{
			get { return mBitsSet(eStatusIOut.POutOverPowerWarning); }
		}


		/// <summary>
		/// Example: Create(0x24) gives AnyWarns true from 0x20 and AnyFaults true from 0x04, while
		/// Create(0) gives false for both.
		/// </summary>
		public bool AnyFaults { get { return (((ushort)mStatusIOut & _faultBits) != 0); } }
		public bool AnyWarns  { get { return (((ushort)mStatusIOut & _warnBits ) !=0 ); } }

	};
}
