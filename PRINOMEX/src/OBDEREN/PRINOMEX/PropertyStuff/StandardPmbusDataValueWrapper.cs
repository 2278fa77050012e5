/*
 * Wraps one PmBusDataValue for the property grid layer. The value passed to the public constructor
 * is kept and returned through the override of the base class's mGetPmbusDataValue.
 */
using System;
using System.Runtime.Serialization;

using VisualHint.SmartPropertyGrid;

using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;


namespace OBDEREN.PRINOMEX.PropertyStuff {
    [Serializable()]
    public class StandardPmbusDataValueWrapper : PmbusDataValueWrapperBase, ISerializable{
        
        private PmBusDataValue mDataValue;

        protected StandardPmbusDataValueWrapper( SerializationInfo info, StreamingContext context ){
        }
    
        public void GetObjectData( SerializationInfo info, StreamingContext context ){
        }
        
        public StandardPmbusDataValueWrapper(PmBusDataValue dv):base(){
            mDataValue = dv;
        }
        
        override protected PmBusDataValue mGetPmbusDataValue(){
            return mDataValue;
        }
    }//end class
}//end namespace
