/*
 * Serves as the base for property-grid wrappers around one PmBusDataValue: a subclass supplies the
 * value through mGetPmbusDataValue, and both the PmBusDataValue property and ToType hand out that
 * value. Of the IConvertible members, ToType is the only conversion that returns a value, and the
 * typed conversions throw. FieldValuePair and PageRef are set after construction through their
 * setters and are marked NonSerialized, so a deserialized wrapper has neither until they are set
 * again.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using Boo.Lang;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
    [Serializable]
    public abstract class PmbusDataValueWrapperBase : IConvertible, ISerializable
    {
        #region PmbusDataValue support

        /// <summary>
        /// Each subclass returns the value it wraps; the public property and ToType both read
        /// through this method on every call.
        /// </summary>
        protected abstract PmBusDataValue mGetPmbusDataValue();

        [System.ComponentModel.Browsable(false)]
        public PmBusDataValue PmBusDataValue
        {
            get
            {
                return mGetPmbusDataValue();
            }
        }
        #endregion



        //-----------------------------------------for storing serialized objects--------------------------
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }

        /// <summary>
        /// Object tells Convert callers that this is not a primitive, so conversions go to the
        /// members below.
        /// </summary>
        public virtual TypeCode GetTypeCode() { return TypeCode.Object; }

        /// <summary>
        /// Every typed conversion such as this one throws InvalidCastException, including
        /// ToString(provider), so Convert.ToString with a provider fails on a wrapper.
        /// </summary>
        public bool ToBoolean(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public char ToChar(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public sbyte ToSByte(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public byte ToByte(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public short ToInt16(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public ushort ToUInt16(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public int ToInt32(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public uint ToUInt32(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public long ToInt64(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public ulong ToUInt64(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public float ToSingle(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public double ToDouble(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public decimal ToDecimal(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public DateTime ToDateTime(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public string ToString(IFormatProvider provider)
        {
            throw new InvalidCastException();
        }

        public object ToType(Type conversionType, IFormatProvider provider)
        {
            // Only a request for PmBusDataValue yields the wrapped value; any other target type
            // gets null rather than an exception.
            if (conversionType == typeof(PmBusDataValue))
            {
                return mGetPmbusDataValue();
            }
            else return null;
        }

        #region Storage for FieldValuePair get/set

        /// <summary>
        /// Serialization skips this field, so after deserialization it stays null until
        /// SetFieldValuePair is called.
        /// </summary>
        [NonSerialized]
        private FieldValuePair _fieldValuePair;

        [System.ComponentModel.Browsable(false)]
        public FieldValuePair FieldValuePair { get { return _fieldValuePair; } }

        public void SetFieldValuePair(FieldValuePair fvp)
        {
            // Debug.Assert is checked only in debug builds; a release build stores null without
            // complaint.
            Debug.Assert(!(fvp == null));
            _fieldValuePair = fvp;
        }
        #endregion

        #region Storage for IPageRef
        /// <summary>
        /// As with the field-value pair, this reference does not survive serialization and must be
        /// set again with SetPageRef.
        /// </summary>
        [NonSerialized] private global::PRINOMEX.PropertyStuff.IPageRef _pageRef = null;

        public void SetPageRef(global::PRINOMEX.PropertyStuff.IPageRef pageRef)
        {
            Debug.Assert(!(pageRef==null));
            _pageRef = pageRef;
        }


        [System.ComponentModel.Browsable(false)]
        public global::PRINOMEX.PropertyStuff.IPageRef PageRef 
        { 
            get 
            { 
                // In debug builds, reading PageRef before SetPageRef stops at this assertion; a
                // release build returns null.
                Debug.Assert(!(_pageRef == null));
                return _pageRef; 
            } 
        }
        #endregion

        protected PmbusDataValueWrapperBase()
        {
        }
    }



}
