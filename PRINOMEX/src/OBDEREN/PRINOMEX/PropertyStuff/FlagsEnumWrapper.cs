/*
 * Wraps a PmBusDataValue so that the wrapper base reaches it through mGetPmbusDataValue. Custom
 * serialization writes nothing and the deserializing constructor restores nothing, so mDataValue
 * is not carried across serialization.
 */
using System;
using System.Runtime.Serialization;

using OBDEREN.PRINOMEX;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;


namespace OBDEREN.PRINOMEX.PropertyStuff
{
	[Serializable]
	public class FlagsEnumWrapper
		: PmbusDataValueWrapperBase, ISerializable
	{
		protected FlagsEnumWrapper(SerializationInfo info, StreamingContext context)
		{
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
		}

		public FlagsEnumWrapper (PmBusDataValue dv)
		{
			mDataValue = dv;
		}

		protected override PmBusDataValue mGetPmbusDataValue()
		{
			return mDataValue;
		}

		PmBusDataValue mDataValue;
	}
}
