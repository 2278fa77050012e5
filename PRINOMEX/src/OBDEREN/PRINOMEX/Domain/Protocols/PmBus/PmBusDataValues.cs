/*
 * Adapters that present a shared PmBusDataValue through plain properties, with the
 * VisualHint.SmartPropertyGrid and PropertyStuff namespaces imported for grid use. Each wrapper
 * keeps a reference to one PmBusDataValue and hands it back through the mGetPmbusDataValue
 * override, so the base class and the wrapper work on the same object. Setters never swap that
 * reference. They write into the existing object through CopyFrom, EntireWord or ByteValue, so
 * every other holder of the data value sees the edit. VOutModeWrapper adds one layer: it builds a
 * VoutModeGuiProxy over the data value's VoutModeData and forwards to it.
 */
using System.Runtime.Serialization;

using VisualHint.SmartPropertyGrid;

using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    #region MfrConfigObderen2978ValueWrapper
    public class MfrConfigObderen2978ValueWrapper : PmbusDataValueWrapperBase, ISerializable
	{
        #region Private Fields
        /// <summary>
        /// The wrapped data value, assigned once by the public constructor and returned by
        /// mGetPmbusDataValue.
        /// </summary>
        PmBusDataValue mDataValue;
        #endregion

        protected MfrConfigObderen2978ValueWrapper(SerializationInfo info, StreamingContext context)
		{
		}
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
		}

        public MfrConfigObderen2978ValueWrapper(PmBusDataValue dataValue)
        {
            mDataValue = dataValue;
        }


        #region Property MfrConfigObderen2978Value
        /// <summary>
        /// The getter reads the typed view held by the data value. The setter copies the incoming
        /// value's PmbusDataValue into the wrapped object instead of replacing the reference, so
        /// the wrapper stays tied to the same instance.
        /// </summary>
        public QuanelinObderen2978MfrConfigDataValue MfrConfigObderen2978Value
        {
            get
            {
                return mDataValue.MfrConfigObderen2978Value;
            }
            set
            {
                mDataValue.CopyFrom(value.PmbusDataValue);
            }
        }
        #endregion
        #region Method mGetPmbusDataValue
        protected override PmBusDataValue mGetPmbusDataValue()
        {
            return mDataValue;
        }
        #endregion
    }
    #endregion

    #region MfrConfigObderen2974ValueWrapper
    public class MfrConfigObderen2974ValueWrapper : PmbusDataValueWrapperBase, ISerializable
    {
        #region Private Fields
        PmBusDataValue mDataValue;
        #endregion

        protected MfrConfigObderen2974ValueWrapper(SerializationInfo info, StreamingContext context)
        {
        }
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }

        public MfrConfigObderen2974ValueWrapper(PmBusDataValue dataValue)
        {
            mDataValue = dataValue;
        }


        #region Property MfrConfigObderen2974Value
        /// <summary>
        /// Same pattern as the 2978 wrapper: it reads the typed view from the data value and writes
        /// through CopyFrom into the existing object.
        /// </summary>
        public QuanelinObderen2974MfrConfigDataValue MfrConfigObderen2974Value
        {
            get
            {
                return mDataValue.MfrConfigObderen2974Value;
            }
            set
            {
                mDataValue.CopyFrom(value.PmbusDataValue);
            }
        }
        #endregion
        #region Method mGetPmbusDataValue
        protected override PmBusDataValue mGetPmbusDataValue()
        {
            return mDataValue;
        }
        #endregion
    }
    #endregion

    #region StatusVoutObderen2933ValueWrapper
    public class StatusVoutObderen2933ValueWrapper : PmbusDataValueWrapperBase
    {
        #region Private Fields
        PmBusDataValue mDataValue;
        #endregion

        public StatusVoutObderen2933ValueWrapper(PmBusDataValue dataValue)
        {
            mDataValue = dataValue;
        }

        #region Property StatusWord2933Value
        /// <summary>
        /// Each read builds a new StatusWordObderen2933 from the current 16-bit EntireWord, so a
        /// returned object does not follow later changes. A write stores the value's WordValue back
        /// into that same word.
        /// </summary>
        public StatusWordObderen2933 StatusWord2933Value
        {
            get
            {
                return StatusWordObderen2933.Create(mDataValue.WordValue.EntireWord);
            }
            set
            {
                mDataValue.WordValue.EntireWord = value.WordValue;
            }
        }
        #endregion

        #region Method mGetPmbusDataValue
        protected override PmBusDataValue mGetPmbusDataValue()
        {
            return mDataValue;
        }
        #endregion
    }
    #endregion

    #region VOutModeWrapper
    public class VOutModeWrapper : PmbusDataValueWrapperBase, ISerializable
    {
        #region Private Fields
        PmBusDataValue mDataValue;
		VoutModeGuiProxy mProxy = null;
        #endregion

        protected VOutModeWrapper(SerializationInfo info, StreamingContext context)
        {
        }
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }


        public VOutModeWrapper(PmBusDataValue value)
        {
            mDataValue = value;
            // The cast throws InvalidCastException if VoutModeData does not implement
            // IVoutModeValue. The proxy is built only here, so it stays bound to this data value
            // for the wrapper's whole life.
            mProxy = new VoutModeGuiProxy((IVoutModeValue)mDataValue.VoutModeData);
        }

        public VoutModeGuiProxy WrappedValue 
        { 
            get
            {
                return mProxy;
            }
            // Assigning does not replace mProxy. SetValue copies the raw byte of the given proxy's
            // data value into the one this wrapper already holds.
            set { mProxy.SetValue(value); }
        }

        // These are here for the purposes of making it easy to set up the property grid
		public eVoutMode Mode { get { return mProxy.Mode; } }
		/// <summary>
		/// Exponent passes through the proxy to the IVoutModeValue, so a write changes the wrapped
		/// data value directly. Mode has no setter here.
		/// </summary>
		public int Exponent { get { return mProxy.Exponent; } set { mProxy.Exponent = value; } }

        #region Method mGetPmbusDataValue
        protected override PmBusDataValue mGetPmbusDataValue()
        {
            return mDataValue;
        }
        #endregion
    }
    #endregion

    #region VoutModeGuiProxy
    /// <summary>
    /// Forwards Mode, Exponent and DataValue to an IVoutModeValue, and as a
    /// PmbusDataValueWrapperBase it reports that value's DataValue as its own.
    /// </summary>
    public class VoutModeGuiProxy : PmbusDataValueWrapperBase, IVoutModeValue, ISerializable
    {
        #region Private Fields
        IVoutModeValue mValue;
        #endregion
        protected VoutModeGuiProxy(SerializationInfo info, StreamingContext context)
        {
        }
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }

        public VoutModeGuiProxy(IVoutModeValue value)
        {
            mValue = value;
        }

        public eVoutMode Mode
        {
            get
            {
                return mValue.Mode;
            }
        }
        public int Exponent
        {
            get
            {
                return mValue.Exponent;
            }
            set
            {
                mValue.Exponent = value;
            }
        }

        /// <summary>
        /// Browsable(false) keeps this property out of property grids and similar designers.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public PmBusDataValue DataValue
        {
            get
            {
                return mValue.DataValue;
            }
        }

        /// <summary>
        /// Reads mValue.DataValue on each call instead of caching it.
        /// </summary>
        protected override PmBusDataValue mGetPmbusDataValue()
        {
            return mValue.DataValue;
        }

        public void SetValue(VoutModeGuiProxy value)
        {
            // Copies only the raw byte, and the other proxy's IVoutModeValue is not kept. A null
            // argument throws when its DataValue is read.
            SetValue(value.DataValue.ByteValue);
        }

        public void SetValue(byte value)
        {
            // Sets the whole raw byte of the underlying data value in one step, not through the
            // Exponent property.
            mValue.DataValue.ByteValue = value;

        }


    }
    #endregion

}
