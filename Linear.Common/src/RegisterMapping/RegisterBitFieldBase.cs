using System;

namespace Linear.Common.RegisterMapping
{
	/// <summary>
	/// The bits HiBit..LoBit of a register. A field of up to 8 bits is a byte, a wider one a ushort.
	/// </summary>
	public abstract class RegisterBitFieldBase
	{
		private Register mRegister;
		private int mHiBit;
		private int mLoBit;
		private string mName;

		protected RegisterBitFieldBase(Register register, int hiBit, int loBit, string name)
		{
			mRegister = register;
			mHiBit = hiBit;
			mLoBit = loBit;
			mName = name;
		}

		public Register Register { get { return mRegister; } }

		public string Name { get { return mName; } }

		public Type FieldValueType
		{
			get { return (mHiBit - mLoBit < 8) ? typeof(byte) : typeof(ushort); }
		}

		private int mMask { get { return (1 << (mHiBit - mLoBit + 1)) - 1; } }

		public object GetValue()
		{
			int v = (mRegister.Value >> mLoBit) & mMask;
			if (FieldValueType == typeof(byte))
				return (byte)v;
			return (ushort)v;
		}

		/// <summary>
		/// Sets the field's bits of the register and keeps its other bits; component is unused.
		/// </summary>
		public void SetValue(object component, object value)
		{
			int v = Convert.ToInt32(value) & mMask;
			mRegister.Value = (ushort)((mRegister.Value & ~(mMask << mLoBit)) | (v << mLoBit));
		}
	}
}
