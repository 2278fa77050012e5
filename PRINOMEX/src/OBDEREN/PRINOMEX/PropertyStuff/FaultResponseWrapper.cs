/*
 * Exposes the fault response of a PMBus data value for property editing. The base class reaches
 * the data value through mGetPmbusDataValue, and WrappedValue reads or writes that value's fault
 * response.
 */
using System;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
    [Serializable()]
    public class FaultResponseWrapper : PmbusDataValueWrapperBase, ISerializable
    {
        private PmBusDataValue mPmbusDataValue;


        public FaultResponseWrapper(PmBusDataValue dv) : base()
        {
            mPmbusDataValue = dv;

        }


        protected override PmBusDataValue mGetPmbusDataValue()
        {
            return mPmbusDataValue;

        }

        public QuanelinFaultResponseBase WrappedValue
        {
            get { return this.mPmbusDataValue.FaultResponseData; }

            // Only the byte is copied into the existing fault response, so the data value keeps
            // its own object. A null value throws NullReferenceException.
            set { mPmbusDataValue.FaultResponseData.DataValue.ByteValue = value.DataValue.ByteValue;}
        }


        // ISerializable stuff below.
        protected FaultResponseWrapper(SerializationInfo info, StreamingContext context)
        {
        }
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }

    }
}
