using Linear.Common.Interfaces;
using Linear.Common.Interfaces.Dut;

namespace Linear.Common.RegisterMapping
{
	/// <summary>
	/// A register's value as its bit fields see it, copied from and to the value that holds it.
	/// </summary>
	public abstract class Register
	{
		protected IDongle mDongle;
		protected byte mCommandAddress;
		private ushort mValue;

		protected Register(IDongle dongle, byte commandAddress)
		{
			mDongle = dongle;
			mCommandAddress = commandAddress;
		}

		protected abstract ushort Mask { get; }

		public ushort Value
		{
			get { return mValue; }
			set { mValue = (ushort)(value & Mask); }
		}

		public void CopyFrom(IRawUshortAccess source)
		{
			Value = source.RawUShortVal;
		}

		public void CopyTo(IRawUshortAccess destination)
		{
			destination.RawUShortVal = Value;
		}
	}
}
