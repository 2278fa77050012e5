/*
 * Wraps one temperature status byte with four named bits in its upper half. Properties read single
 * bits through mBitsSet, AnyFaults and AnyWarns pair the over- and under-temperature bits, and
 * GetChannelFaults maps them to eChannelFaults. Unlike the output-current and input classes,
 * ToString builds its text from the properties rather than from GetChannelFaults.
 */
using System;
using OBDEREN.PRINOMEX.PropertyStuff;

using STATUS_7D = OBDEREN.PRINOMEX.Domain.Protocols.PmBus.StatusTemperature;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
	public class StatusTemperature
	{
		#region local variable declarations
		[Flags]
		public enum eStatusTemperature
		{
			OT_FAULT			= 0x80,
			[BooleanColorsWarnWhenHi] OT_WARN			= 0x40,
			[BooleanColorsWarnWhenHi] UT_WARN			= 0x20,
			UT_FAULT			= 0x10,
		};

		eStatusTemperature mStatusTemperature;
		bool _AnyWarns = false;

		#endregion

		StatusTemperature() {}

		bool mBitsSet(eStatusTemperature mask) {return (mStatusTemperature&mask)==mask;}


		public static StatusTemperature Create(byte b)
		{
			STATUS_7D retval = new StatusTemperature();
			// Bits of the lower half have no names but are kept, so they show up in the hex prefix
			// of ToString and in no property.
			retval.mStatusTemperature = (STATUS_7D.eStatusTemperature)b; 
			return retval;
		}

		public bool OverTemperatureFault
		{
			get { return mBitsSet(STATUS_7D.eStatusTemperature.OT_FAULT); }
		}

		public bool OverTemperatureWarning
		{
			get { return mBitsSet(STATUS_7D.eStatusTemperature.OT_WARN); }
		}


		public bool UnderTemperatureWarning
		{
			get { return mBitsSet(STATUS_7D.eStatusTemperature.UT_WARN); }
		}

		public bool UnderTemperatureFault
		{
			get { return mBitsSet(STATUS_7D.eStatusTemperature.UT_FAULT); }
		}

		public bool AnyFaults { get { return (OverTemperatureFault || UnderTemperatureFault); } }
		public bool AnyWarns { get { return (OverTemperatureWarning || UnderTemperatureWarning);} }


		public eChannelFaults GetChannelFaults()
		{
			eChannelFaults f = eChannelFaults.None;

			if( OverTemperatureFault)			f |= eChannelFaults.OT_FAULT;
			if( OverTemperatureWarning)			f |= eChannelFaults.OT_WARN;
			if( UnderTemperatureFault)			f |= eChannelFaults.UT_FAULT;
			if( UnderTemperatureWarning)		f |= eChannelFaults.UT_WARN;
			return f;
		}


		/// <summary>
		/// Each set bit adds its name and a comma, so Create(0xC0) gives "(0xC0) OT_FAULT, OT_WARN,
		/// " with a trailing separator, and Create(0x05) gives only "(0x05) ".
		/// </summary>
		public override string ToString() 
		{ 
			string s = string.Format("(0x{0:X2}) ", (UInt32)mStatusTemperature);
			s += OverTemperatureFault  ?"OT_FAULT, ":"";
			s += OverTemperatureWarning?"OT_WARN, ":"";
			s += UnderTemperatureFault ?"UT_FAULT, ":"";
			s += UnderTemperatureWarning?"UT_WARN, ":"";
			return s; 
		}
	};

}
