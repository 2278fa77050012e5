/*
 * Wraps a one-byte PmBus value and exposes five of its bits as boolean properties that read and
 * write the wrapped byte in place. Each property maps to one mask of eOnOffConfigBit through
 * mGetBit and mSetBit. Create builds a fresh value starting from zero, and PmbusDataValue hands
 * out a new byte value rather than the wrapped one.
 */
using System;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
	public class QuanelinOnOffConfigDataValue
	{
		private PmBusDataValue mDataValue = null;

		/// <summary>
		/// Keeps the caller's object, so the setters change that object's byte.
		/// </summary>
		public QuanelinOnOffConfigDataValue(PmBusDataValue dataValue)
		{
			mDataValue = dataValue;
		}

		/// <summary>
		///  Property return a copy of the encapsulated data value
		/// </summary>
		public PmBusDataValue PmbusDataValue { get { return PmBusDataValue.CreateByte(mDataValue.ByteValue); } }

		/// <summary>
		/// Enum of the Bits use to initialize things
		/// </summary>
		[Flags]
		private enum eOnOffConfigBit
		{	
			/// <summary>
			/// Bits 7..5 have no member, so the setters never change them.
			/// </summary>
			IgnoreControlAndOperation		= 0x10,   //[off=0, on=1]
			IgnoreOperation					= 0x08,
			IgnoreControl					= 0x04,
			ControlPolarityActiveHi			= 0x02,
			ImmediateOff					= 0x01
		}

		// Private functions for manipulateing the flags
		//
		private bool mGetBit(eOnOffConfigBit bit) { return ((this.mDataValue.ByteValue & (byte)bit) == (byte)bit); }
		/// <summary>
		/// Any value other than 1 clears the bit; for example, clearing 0x04 on 0x1F gives 0x1B.
		/// </summary>
		private void mSetBit(eOnOffConfigBit bit, byte value) { if (value==1) mDataValue.ByteValue |= (byte)bit; else mDataValue.ByteValue &= (byte)~bit; }

		#region CTRL_OP_ONOFF_CONFIG
		public bool RespectControlAndOperation { get { return this.mGetBit(eOnOffConfigBit.IgnoreControlAndOperation); } set { this.mSetBit(eOnOffConfigBit.IgnoreControlAndOperation, (byte)(value ? 1 : 0)); } }
		/// <summary>
		/// RespectControlPin reads and writes mask 0x04, and RespectOperationCommand reads and
		/// writes mask 0x08.
		/// </summary>
		public bool RespectControlPin { get { return this.mGetBit(eOnOffConfigBit.IgnoreControl); } set { this.mSetBit(eOnOffConfigBit.IgnoreControl, (byte)(value ? 1 : 0)); } }
		public bool RespectOperationCommand { get { return this.mGetBit(eOnOffConfigBit.IgnoreOperation); } set { this.mSetBit(eOnOffConfigBit.IgnoreOperation, (byte)(value ? 1 : 0)); } }
		public bool ControlPolarityActiveHi { get { return this.mGetBit(eOnOffConfigBit.ControlPolarityActiveHi); } set { this.mSetBit(eOnOffConfigBit.ControlPolarityActiveHi, (byte)(value ? 1 : 0)); } }
		public bool ImmediateOff { get { return this.mGetBit(eOnOffConfigBit.ImmediateOff); } set { this.mSetBit(eOnOffConfigBit.ImmediateOff, (byte)(value ? 1 : 0)); } }
		#endregion


		public override string ToString()
		{
			string str = string.Empty;
			str += string.Format("ControlledOn={0}, ", this.RespectControlAndOperation);
			str += string.Format("RespectControl={0}, ", this.RespectControlPin);
			str += string.Format("RespectOperation={0}, ", this.RespectOperationCommand);
			str += string.Format("ControlPinActiveHi={0}, ", this.ControlPolarityActiveHi);
			str += string.Format("ControlPinImmedOff={0}", this.ImmediateOff);
			// X with no width prints no leading zero, so a byte of 0x05 shows as (0x5).
			return string.Format("(0x{0:X}) {1}", this.mDataValue.ByteValue, str);
		}

		/// <summary>
		/// Creates an on/off config value with the given flag values
		/// </summary>
		/// <param name="RespectControlAndOperation"></param>
		/// <param name="RespectOperationCommand"></param>
		/// <param name="RespectControlPin"></param>
		/// <param name="ControlPolarityActiveHi"></param>
		/// <param name="ImmediateOff"></param>
		public static QuanelinOnOffConfigDataValue Create(bool RespectControlAndOperation, bool RespectOperationCommand, bool RespectControlPin, bool ControlPolarityActiveHi, bool ImmediateOff)
		{
			// Starts from 0 so the unnamed bits stay clear; the argument order differs from the
			// property order. Example: Create(true, false, true, false, true) sets 0x10, 0x04 and
			// 0x01, giving 0x15.
			return new QuanelinOnOffConfigDataValue(PmBusDataValue.CreateByte(0)) 
												{ 
													RespectControlAndOperation=RespectControlAndOperation,
													RespectOperationCommand=RespectOperationCommand,
													RespectControlPin=RespectControlPin,
													ControlPolarityActiveHi=ControlPolarityActiveHi,
													ImmediateOff=ImmediateOff};
		}
	}
}
