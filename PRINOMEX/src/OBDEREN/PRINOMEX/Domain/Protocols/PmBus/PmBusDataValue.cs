/*
 * Holds the value of one PMBus command as a 16-bit SmBusWord, a string or a byte array, tagged
 * with an eDataType that decides which accessors may read or write it. Factory methods and
 * constructors fix that type once, and typed properties then read bit fields, linear-format
 * numbers, enum codes or hex text out of the same word. ConvertToUIType turns the stored bits into
 * the object a UI grid edits, such as a float, an enum, a bool or a helper wrapper over this
 * instance. ConvertFromFromUIType writes an edited object back into the word. Both directions use
 * the working modes set through SetWorkingModes or the copy constructor for the output exponent,
 * the output voltage and the voltage format. Changed and changing callbacks are registered on the
 * inner word, so edits made through it reach the handlers set on this object.
 */
using System;
using System.Collections.Generic;
using System.Text;
using OBDEREN.PRINOMEX.Domain.Protocols.SmBus;
using System.Diagnostics;
using Linear.Common.Interfaces;
using Linear.Common.PmbusNumLib;
using Linear.Common;
using System.Runtime.Serialization;

using OBDEREN.PRINOMEX.PropertyStuff;
using PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{


    /// <summary>
    /// Custom serialization keeps only the word and the type tag; every other field comes back at
    /// its initializer value or null, and the helper wrappers are rebuilt on first access.
    /// </summary>
    [Serializable]
    public class PmBusDataValue : IRawUshortAccess, ISerializable
    {
        /// <summary>
        /// The string, block bytes, working modes, handlers and helper wrappers are not written, so
        /// after a round trip StringValue is empty, ByteBlockValue is an empty array and the
        /// handlers must be registered again.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("mData", this.mData);
            info.AddValue("mDataType", mDataType);
        }

        /// <summary>
        /// Compared with the whole low byte in PmBusRevisionValue, so any other byte, including one
        /// that differs only in unused bits, reads as Unrecognized.
        /// </summary>
        private const byte PMBUS_REV_1_0 = 0x00;
        private const byte PMBUS_REV_1_1 = 0x11;
        /// <summary>
        /// Upper limit of the raw unsigned mantissa that SetLinearFloatValue16 will store in the
        /// word.
        /// </summary>
        private const int MAX_16BIT = 0xFFFF;

        /// <summary>
        /// The tag decides which accessors are legal: ByteValue and the VOUT_MODE fields need Byte,
        /// StringValue needs String, and the LinearFloat5_11 property needs LinearFloat5_11.
        /// WordValue accepts every type except Byte.
        /// </summary>
        public enum eDataType
        {
            NotSupported,
            Byte,
            Word,
            LinearFloat5_11,
            LinearFloat16,
            String,
            SendByte,
            ByteBlockRead,
            LinearFloat16s
        };

        /// <summary>
        /// Built over this instance in the constructor. GetObjectData does not save it, so it is
        /// null after deserialization until VoutModeData recreates it.
        /// </summary>
        private QuanelinVOutModeValue mVOutModeValue;

        /// <summary>
        /// These wrappers all read and write through this instance, so they show the current word
        /// rather than a snapshot of it.
        /// </summary>
        [NonSerialized()]
        private QuanelinObderen2978MfrConfigDataValue mMfrConfigObderen2978Value;
        [NonSerialized()]
        private QuanelinObderen2974MfrConfigDataValue mMfrConfigObderen2974Value;
        [NonSerialized()]
        private Obderen2933WdGpio1ConfigValueWrapper mObderen2933WdGpio1ConfigValue;

        /// <summary>
        /// Built in the constructor around this instance; when null, FaultResponseData builds one
        /// from ByteValue instead.
        /// </summary>
        private QuanelinFaultResponseBase mFaultResponseData;

        bool _registeredEvent = false;

        /// <summary>
        /// Static and shared by every instance; it is filled the first time any instance asks for a
        /// known convert type.
        /// </summary>
        static Dictionary<string, Type> _knownConvertTypeLookup = null;


        /// <summary>
        /// Only one changed handler is kept; SetChangedHandler replaces it, and it is not restored
        /// after deserialization.
        /// </summary>
        [NonSerialized()]
        Linear.Common.VoidHandler _changed = null;

        /// <summary>
        /// Only one changing handler is kept; fireChanging passes the new value to it by reference
        /// so it can veto or adjust the value.
        /// </summary>
        [NonSerialized()]
        SmBusWord.CBytePair.ChangingHandler _changing = null;


        /// <summary>
        /// Only constructors assign the tag, so an instance keeps its type for life.
        /// </summary>
        private eDataType mDataType = eDataType.Byte;
        /// <summary>
        /// Byte values live in the low byte only; Word and both linear formats use the whole 16-bit
        /// word.
        /// </summary>
        private SmBusWord mData = SmBusWord.Empty;
        private string mStringValue = string.Empty;
        /// <summary>
        /// Starts as an empty array; the eDataType constructor sets it to null instead.
        /// </summary>
        private byte[] mByteBlockReadValue = new byte[0];

        public eDataType DataType
        {
            get
            {
                return mDataType;
            }
        }

        /// <summary>
        /// Returns the reference-based hash of object and ignores the stored value that Equals
        /// compares.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Given to mData by SetChangedHandler so changes made through the word reach the handler
        /// set on this object.
        /// </summary>
        void data_changed()
        {
            if (_changed != null)
                _changed();

        }

        /// <summary>
        /// With no handler set it returns true; otherwise the handler's result, and any edit it
        /// makes to refVal, go back to mData.
        /// </summary>
        private bool fireChanging(ref ushort refVal)
        {
            if (_changing != null)
            {
                return _changing(ref refVal);
            }
            return true;
        }

        /// <summary>
        /// Every public constructor chains here, so helper wrappers exist before the tag and value
        /// are set. The initializer's SmBusWord.Empty is replaced with a new word before any
        /// constructor writes into it.
        /// </summary>
        private PmBusDataValue()
        {
            this.mFaultResponseData = new QuanelinFaultResponseBase(null,null,this);
            this.mVOutModeValue = new QuanelinVOutModeValue(this);
            this.mMfrConfigObderen2978Value = new QuanelinObderen2978MfrConfigDataValue(null, this);
            this.mMfrConfigObderen2974Value = new QuanelinObderen2974MfrConfigDataValue(null, this);
            this.mObderen2933WdGpio1ConfigValue = new Obderen2933WdGpio1ConfigValueWrapper(this);
            this.mData = new SmBusWord();
            
        }

        /// <summary>
        /// Field initializers still run in this constructor, so the string and block array get
        /// their empty defaults and the helper wrappers stay null.
        /// </summary>
        protected PmBusDataValue(SerializationInfo info, StreamingContext context)
        {
            mData = (SmBusWord)info.GetValue("mData", typeof(SmBusWord));
            mDataType = (eDataType)info.GetValue("mDataType", typeof(eDataType));

        }

        /// <summary>
        /// Register event handler for value change
        /// </summary>
        /// <param name="handler"></param>
        public void SetChangedHandler(Linear.Common.VoidHandler handler)
        {
            // Wraps the given delegate in a new one; a later call replaces the earlier handler
            // instead of adding to it.
            _changed = new Linear.Common.VoidHandler(handler);
            // Without this the word would not report its changes, and edits made through WordValue
            // or the bit-field helpers would not reach _changed.
            this.mData.SetChangedHandler(new VoidHandler(data_changed));

        }

        public void SetChangingHandler(SmBusWord.CBytePair.ChangingHandler handler)
        {
            // Same single-handler rule as SetChangedHandler; mData calls fireChanging, which
            // forwards to this handler.
            _changing = new SmBusWord.CBytePair.ChangingHandler(handler);
            this.mData.SetChangingHandler(new SmBusWord.CBytePair.ChangingHandler(fireChanging));

        }

        public QuanelinOnOffConfigDataValue OnOffConfigValue
        {
            get
            {
                // Builds a new wrapper on every read, unlike the cached wrappers below, so callers
                // should not rely on getting the same object back.
                return new QuanelinOnOffConfigDataValue(this);
            }
        }

        public int VOutExponentValue
        {
            get
            {
                // Rejects every type but Byte; the assert stops debug builds, and release builds
                // throw.
                bool validateType = mCheckDataType(eDataType.Byte);
                Debug.Assert(validateType);
                if (!validateType)
                {
                    string strMessage = string.Format("Invalid Data Type.  You requested a ByteValue but this is a {0}", Enum.GetName(typeof(eDataType), mDataType));
                    throw new Exception(strMessage);
                }


                // Bits 4..0 hold a 5-bit two's complement exponent. For example, low byte 0x1C
                // gives temp 28; bit 4 is set, so 0x1C | 0xFFE0 = 0xFFFC, which as a short is -4.
                short temp = (short)(mData.LowByte & 0x1F); // zero out the top 3 reserved bits
                if ((mData.LowByte & 0x10) == 0x10)
                {
                    // this is a negative exponent, 
                    return (short)((ushort)temp | (ushort)0xffe0); // 5 bits, full scale = +/- 32
                }
                else
                {
                    // this is positive
                    return temp & 0x1F; // 5 bits, full scale = 32

                }
            }
            set
            {


                bool validateType = mCheckDataType(eDataType.Byte);
                Debug.Assert(validateType);
                if (!validateType)
                {
                    string strMessage = string.Format("Invalid Data Type.  You requested a ByteValue but this is a {0}", Enum.GetName(typeof(eDataType), mDataType));
                    throw new Exception(strMessage);
                }

                // Keeps the three mode bits and replaces the five exponent bits. For example, -4 &
                // 0x1F = 0x1C, so mode bits 000 with -4 give 0x1C.
                mData.LowByte = (byte)((mData.LowByte) & 0xE0);
                mData.LowByte |= (byte)((value & 0x1F));
            
            }
        }

        public eVoutMode VOutModeValue
        {
            get
            {
                bool validateType = mCheckDataType(eDataType.Byte);
                Debug.Assert(validateType);
                if (!validateType)
                {
                    string strMessage = string.Format("Invalid Data Type.  You requested a ByteValue but this is a {0}", Enum.GetName(typeof(eDataType), mDataType));
                    throw new Exception(strMessage);
                }
                // The mode sits in bits 7..5; for example, low byte 0x54 gives (0x40) >> 5 = 2.
                return (eVoutMode)((mData.LowByte & 0xE0) >> 5);
               
                
            }
            set
            {
                bool validateType = mCheckDataType(eDataType.Byte);
                Debug.Assert(validateType);
                if (!validateType)
                {
                    string strMessage = string.Format("Invalid Data Type.  You requested a ByteValue but this is a {0}", Enum.GetName(typeof(eDataType), mDataType));
                    throw new Exception(strMessage);
                }
                // Clears bits 7..5 but keeps the exponent, then shifts the mode into place; a mode
                // value above 7 spills past bit 7 and is cut off by the byte cast.
                mData.LowByte = (byte)((mData.LowByte) & 0x1F);
                mData.LowByte |= (byte)(((int)value) << 5);
            }
        }

        [field: NonSerialized()]
        public event System.EventHandler Changed;

        public static PmBusDataValue NotSupported
        {
            get
            {
                // Each read builds a new instance, so two NotSupported values are different
                // objects.
                return mCreateNotSupported();
            }
        }

        /// <summary>
        /// Gets/Sets the data value as a byte
        /// </summary>
        public byte ByteValue
        {
            get
            {
                bool validateType = mCheckDataType(eDataType.Byte);
                Debug.Assert(validateType);
                if (!validateType)
                {
                    string strMessage = string.Format("Invalid Data Type.  You requested a ByteValue but this is a {0}", Enum.GetName(typeof(eDataType), mDataType));
                    throw new Exception(strMessage);
                }
                // Reads only the low byte; the high byte is ignored for Byte values.
                return mData.LowByte;
            }
            set
            {
                bool validateType = mCheckDataType(eDataType.Byte);
                Debug.Assert(validateType);
                if (!validateType)
                {
                    string strMessage = string.Format("Invalid Data Type.  You requested a ByteValue but this is a {0}", Enum.GetName(typeof(eDataType), mDataType));
                    throw new Exception(strMessage);
                }
                // Writes only the low byte, then also calls the changed handler directly.
                mData.LowByte = value;
                fireChanged();
            }
        }

        /// <summary>
        /// Returns the word value
        /// </summary>
        public SmBusWord WordValue
        {
            get
            {
                // The only type refused is Byte, so String, ByteBlockRead and NotSupported values
                // still return their word.
                bool validateType = (mDataType != eDataType.Byte);
                Debug.Assert(validateType);
                if (!validateType)
                {
                    string strMessage = string.Format("Invalid Data Type.  You requested a Word but this is a {0}", Enum.GetName(typeof(eDataType), mDataType));
                    throw new Exception(strMessage);
                }
                // Returns the live word rather than a copy, so callers such as CreateWord and
                // ConvertFromFromUIType change this object by setting EntireWord on it.
                return mData;
            }
        }

        public override string ToString()
        {
            // Byte shows the low byte in decimal, the word types show the unsigned word in
            // decimal, and blocks show hex bytes. SendByte, NotSupported and LinearFloat16s give
            // an empty string.
            switch (mDataType)
            {
                case eDataType.Byte:
                    return this.mData.LowByte.ToString();
                case eDataType.Word:
                case eDataType.LinearFloat5_11:
                case eDataType.LinearFloat16:
                    return this.mData.EntireWord.ToString();                    
                case eDataType.ByteBlockRead:
                    // Uses the spaced hex format, so a block {0x01, 0xAB} prints as "01 AB ".
                    return HexValueString;
                case eDataType.String:
                    return this.StringValue;
                default:
                    return string.Empty;
            }

        }



        public byte[] ByteBlockValue
        {
            get
            {
                // The type check result is not used here, so this getter returns the array for any
                // type.
                mCheckDataType(eDataType.ByteBlockRead);
                return mByteBlockReadValue;
            }
            set
            {
                mCheckDataType(eDataType.ByteBlockRead);
                mByteBlockReadValue = value;

            }
        }

        public string StringValue
        {
            get
            {
                // Throws on a type mismatch but has no Debug.Assert, unlike the numeric accessors.
                bool validateType = mCheckDataType(eDataType.String);
                if (!validateType)
                {
                    string strMessage = string.Format("Invalid Data Type.  You requested a string but this is a {0}", Enum.GetName(typeof(eDataType), mDataType));
                    throw new Exception(strMessage);
                }
                return mStringValue;
            }
            set
            {
                bool validateType = mCheckDataType(eDataType.String);
                if (!validateType)
                {
                    string strMessage = string.Format("Invalid Data Type.  You requested a String but this is a {0}", Enum.GetName(typeof(eDataType), mDataType));
                    throw new Exception(strMessage);
                }
                mStringValue = value;
            }
        }

        /// <summary>
        /// The branch is picked by the other object's type, not this one's, and only the stored
        /// bits are compared, not the types.
        /// </summary>
        public override bool Equals(object obj)
        {
            PmBusDataValue pdv = obj as PmBusDataValue;

            if (pdv == null)
                return false;

           
            else if (pdv.mDataType == eDataType.SendByte) // no value
            {
                // SendByte carries no data, so it never compares equal, even to itself.
                return false; // we don't want to an update on a send byte
            }
            else if (pdv.mDataType == eDataType.Byte)
            {
                // Byte values compare only their low bytes; the high byte is ignored.
                return pdv.mData.LowByte == this.mData.LowByte;
            }

            else if (pdv.mDataType == eDataType.String)
            {
                // Strings never compare equal, whatever their text.
                return false;
            }
            else
            {

                // Every remaining type, including blocks and NotSupported, compares both bytes of
                // the word; block contents are not compared.
                return pdv.mData.HighByte == this.mData.HighByte && pdv.mData.LowByte == this.mData.LowByte;
            }

            
        }

        /// <summary>
        /// Exact match only; for example, LinearFloat16 does not pass a LinearFloat5_11 check.
        /// </summary>
        private bool mCheckDataType(eDataType type)
        {
            return (mDataType == type);
        }


        public float LinearFloatValue5_11
        {
            get
            {
                // Only LinearFloat5_11 values may use this property; LinearFloat16 values must use
                // Get/SetLinearFloatValue16 with an exponent.
                bool validateType = mCheckDataType(eDataType.LinearFloat5_11);
                Debug.Assert(validateType);
                if (!validateType)
                {
                    string strMessage = string.Format("Invalid Data Type.  You requested a LinearFloat5_11 but this is a {0}", Enum.GetName(typeof(eDataType), mDataType));
                    throw new Exception(strMessage);
                }
                // Decodes the whole raw word with the shared linear-number transform.
                return QuanelinNumberTransforms.LinearFloatingPointValue(RawUShortVal);
            }
            set
            {
                // The setter encodes through the same transform library, writes the whole word and
                // does not call the changed handler directly.
                bool validateType = mCheckDataType(eDataType.LinearFloat5_11);
                Debug.Assert(validateType);
                if (!validateType)
                {
                    string strMessage = string.Format("Invalid Data Type.  You requested a LinearFloat5_11 but this is a {0}", Enum.GetName(typeof(eDataType), mDataType));
                    throw new Exception(strMessage);
                }

                // Get a PMBUS 5_11 linear word from the floating point value provided
                mData.EntireWord = QuanelinNumberTransforms.FloatingPointToLinearWord5_11(value);
            }
        }

        /// <summary>
        /// Compares only the numBits bits that run downward from startBit, so bits outside that
        /// window never affect the result.
        /// </summary>
        private bool mBitsEqual(byte testValue, int startBit, int numBits, byte expectedValue)
        {
            // For startBit 7 and numBits 2, startMask is 8 and endShift is 6, so 0xFFFF >> 8 =
            // 0x00FF and 0xFFFF << 6 keeps bits 6 and up, giving mask 0xC0. With numBits 4 the
            // mask is 0xF0, and with numBits 6 it is 0xFC.
            int startMask = 15 - startBit;
            int endShift = startBit - numBits + 1;
            int bitShift = startBit - numBits;
            // Build a mask = to one beginning at bit startBit with numBits
            ushort mask = (ushort)(((UInt16)(0xffff) >> startMask) & ((UInt16)(0xffff) << (endShift)));
            // Both sides are masked before comparing, so set bits in expectedValue that fall
            // outside the window do not matter.
            testValue = (byte)(testValue & mask);
            expectedValue = (byte)(expectedValue & mask);

            return (testValue == expectedValue);

        }

        public eOperation OperationValue
        {
            get
            {
                // Starts at On, so a low byte that matches no test, such as 0xC0, reads as On. The
                // tests run in order: top two bits 00 or 01 first, then top four bits 1000, then
                // the four six-bit margin codes. For example, 0x98 masked by 0xF0 is 0x90, which
                // fails the On test and then matches MarginLow.
                eOperation operation = eOperation.On;
                byte val = mData.LowByte;

                // Bit 7
                if (mBitsEqual(val, 7, 2, 0x00))
                {
                    operation = eOperation.ImmediateOff;
                }
                else if (mBitsEqual(val, 7, 2, 0x40))
                {
                    operation = eOperation.SoftOff;
                }
                else if (mBitsEqual(val, 7, 4, 0x80))
                {
                    operation = eOperation.On;
                }
                else if (mBitsEqual(val, 7, 6, 0x94))
                {
                    operation = eOperation.MarginLowIgnoreFaults;
                }
                else if (mBitsEqual(val, 7, 6, 0x98))
                {
                    operation = eOperation.MarginLow;
                }
                else if (mBitsEqual(val, 7, 6, 0xA4))
                {
                    operation = eOperation.MarginHighIgnoreFaults;
                }
                else if (mBitsEqual(val, 7, 6, 0xA8))
                {
                    operation = eOperation.MarginHigh;
                }

                // The high byte is never read, whatever the command.
                return operation;
            }
            set
            {
                eOperation operation = value;
                // Starts at 0x00, so any enum value not listed below writes 0x00, the same code as
                // ImmediateOff.
                byte desiredValue = 0x00;
                if (value == eOperation.ImmediateOff)
                {
                    desiredValue = 0x00;
                }
                else if (value == eOperation.SoftOff)
                {
                    desiredValue = 0x40;
                }
                else if (value == eOperation.On)
                {
                    desiredValue = 0x80;
                }
                else if (value == eOperation.MarginLowIgnoreFaults)
                {
                    desiredValue = 0x94;
                }
                else if (value == eOperation.MarginLow)
                {
                    desiredValue = 0x98;
                }
                else if (value == eOperation.MarginHighIgnoreFaults)
                {
                    desiredValue = 0xA4;
                }
                else if (value == eOperation.MarginHigh)
                {
                    desiredValue = 0xA8;
                }

                // Overwrites the whole low byte, which clears every low bit the getter ignores.
                mData.LowByte = desiredValue;
            }
        }

        public ePmBusRevision PmBusRevisionValue
        {
            get
            {
                // Exact byte match: 0x00 is REV_1_0, 0x11 is REV_1_1, and every other byte is
                // Unrecognized.
                ePmBusRevision result = ePmBusRevision.Unrecognized;
                byte val = mData.LowByte;

                switch (val)
                {
                    case PMBUS_REV_1_0:

                        result = ePmBusRevision.REV_1_0;
                        break;

                    case PMBUS_REV_1_1:
                        result = ePmBusRevision.REV_1_1;
                        break;

                    default:
                        result = ePmBusRevision.Unrecognized;
                        break;
                }

                return result;
            }
            set
            {
                ePmBusRevision ePmRevision = value;
                switch (ePmRevision)
                {
                    case ePmBusRevision.REV_1_0:
                        {
                            mData.LowByte = PMBUS_REV_1_0;
                            break;
                        }
                    case ePmBusRevision.REV_1_1:
                        {
                            mData.LowByte = PMBUS_REV_1_1;
                            break;
                        }
                    default:
                        {
                            // Unrecognized and any other value have no byte code, so setting them
                            // throws.
                            throw new NotImplementedException();

                        }
                }


            }
        }

        #region "LinkEditControl Helper Functions"
        public Type UIDataType
        {
            get
            {
                // Types not listed, such as String, ByteBlockRead, SendByte and NotSupported, fall
                // back to string.
                Type result = typeof(string);
                switch (mDataType)
                {
                    case eDataType.Byte:
                        result = typeof(byte);
                        break;
                    case eDataType.LinearFloat5_11:
                    case eDataType.LinearFloat16:
                        result = typeof(float);
                        break;
                    case eDataType.Word:
                        result = typeof(ushort);
                        break;
                    default:
                        // stick with string
                        break;
                }
                return result;
            }

        }

        public float GetLinearFloatValue16(int exponent)
        {
            // Treats the whole word as an unsigned mantissa; for example, exponent -12 and word
            // 0x1000 (4096) give 4096 / 4096 = 1.0.
            ushort dataVal = this.mData.EntireWord;
            float result = (float)(Math.Pow(2, exponent) * dataVal);

            return result;

        }

        public void SetLinearFloatValue16(int exponent, float value)
        {
            // Strict form: a value outside the 16-bit range throws instead of being clipped.
            SetLinearFloatValue16(exponent, value, false);

        }


        public void SetLinearFloatValue16(int exponent, float value, bool silentClipValue)
        {
            // For example, 1.2 with exponent -12 gives 1.2 × 4096 = 4915.2, which rounds to 4915
            // (0x1333). Math.Round uses banker's rounding by default, so exact halves go to the
            // even neighbour.
            int result = (int)(Math.Round(value / Math.Pow(2, exponent)));
            // Valid mantissas are 0..65535; negative values and values above MAX_16BIT fail.
            bool boundsCheck = ((result) >= 0 && !(Math.Abs(result) > MAX_16BIT));
            if (!silentClipValue)
                Debug.Assert(boundsCheck);
            // In strict mode an unreachable value throws; with silentClipValue true, execution
            // continues to the clamps below.
            if (!silentClipValue && !(boundsCheck))
            {
                // we can't represent the requested value
                throw new System.ArgumentOutOfRangeException("value", "This floating point value is not achievable with the specified exponent");
            }
            // Silent mode clamps to the nearest end of the range, so -3 is stored as 0 and 70000
            // as 0xFFFF.
            if (result < 0)
            {
                result = 0;
            }
            if (result > MAX_16BIT)
            {
                result = MAX_16BIT;
            }
            ushort val = (ushort)result;
            this.mData.EntireWord = val;

        }
        #endregion

        #region "Constructors and Creators"



        /// <summary>
        /// The value goes into the low byte; the high byte stays at whatever the new SmBusWord
        /// holds.
        /// </summary>
        public PmBusDataValue(byte byteValue)
            : this()
        {
            this.mDataType = eDataType.Byte;
            this.mData.LowByte = byteValue;
        }

        /// <summary>
        /// Tagged Word, with the whole 16-bit value stored as given.
        /// </summary>
        public PmBusDataValue(ushort wordValue)
            : this()
        {
            this.mDataType = eDataType.Word;
            this.mData.EntireWord = wordValue;
        }

        /// <summary>
        /// Only ByteBlockRead is accepted; every other type throws NotImplementedException.
        /// </summary>
        public PmBusDataValue(eDataType dataType)
            : this()
        {
            switch (dataType)
            {
                case eDataType.ByteBlockRead:
                    this.mDataType = dataType;
                    // Sets the array to null, unlike CreateByteBlockRead, which keeps the empty
                    // array; HexValueString would then fail while iterating.
                    this.mByteBlockReadValue = null;
                    break;
                default:
                    throw new NotImplementedException();
            }

        }

        /// <summary>
        /// Takes any tag and stores the raw word unchanged; most private factories create their
        /// instances through this overload.
        /// </summary>
        public PmBusDataValue(ushort wordValue, eDataType dataType)
            : this()
        {
            this.mDataType = dataType;
            this.mData.EntireWord = wordValue;
        }

        /// <summary>
        /// The word stays at its default; only the string and the tag are set.
        /// </summary>
        public PmBusDataValue(string str)
            : this()
        {
            mDataType = eDataType.String;
            this.mStringValue = str;
        }

        public PmBusDataValue(float floatValue, eDataType dataType)
            : this()
        {
            // Only the two linear float types are accepted; the assert stops debug builds and
            // release builds throw ArgumentException.
            bool validateParameters = (dataType == eDataType.LinearFloat16 ||
                                        dataType == eDataType.LinearFloat5_11);
            Debug.Assert(validateParameters);
            if (!validateParameters)
            {
                throw new ArgumentException("Error: You tried to construct a floating point with a non-floating point type");
            }

            mDataType = dataType;

            // Only the 5_11 format can be encoded without an exponent, so for LinearFloat16 the
            // word is left at its default and CreateLinearFloat16 fills it afterwards.
            if (dataType == eDataType.LinearFloat5_11)
            {
                mData.EntireWord = QuanelinNumberTransforms.FloatingPointToLinearWord5_11(floatValue);
            }

        }

        /// <summary>
        /// Copies the word, type, working modes, string text and block bytes into a new object.
        /// </summary>
        public PmBusDataValue(PmBusDataValue value)
            : this()
        {
            // Builds a new word from the source's 16 bits so the two objects never share mData.
            // Handlers are not copied and the helper wrappers come from the chained constructor.
            mData = new SmBusWord(value.mData.EntireWord);
            mDataType = value.DataType;
            workingModes = value.workingModes;
            mStringValue = value.mStringValue;
            // The array is assigned by reference, so both objects see later changes to its
            // elements.
            mByteBlockReadValue = value.mByteBlockReadValue;
        }


        /// <summary>
        /// The float constructor encodes the value as a 5_11 linear word straight away.
        /// </summary>
        public static PmBusDataValue CreateLinearFloat5_11(float value)
        {
            PmBusDataValue result = new PmBusDataValue(value, eDataType.LinearFloat5_11);

            return result;
        }

        internal static PmBusDataValue CreateLinearFloat16(float value, int mLinearExponent)
        {
            PmBusDataValue result = new PmBusDataValue(value, eDataType.LinearFloat16);
            // The float constructor leaves the word empty for this type, so the value is encoded
            // here with the caller's exponent.
            result.mData.EntireWord = QuanelinNumberTransforms.FloatingPointToLinearWord16(value, mLinearExponent);

            return result;
        }

        /// <summary>
        /// The int literal 0 binds to the (ushort, eDataType) constructor, giving a Word value of
        /// 0.
        /// </summary>
        private static PmBusDataValue mCreateWord()
        {
            PmBusDataValue result = new PmBusDataValue(0, eDataType.Word);
            return result;

        }

        private static PmBusDataValue mCreateString(string str)
        {
            PmBusDataValue result = new PmBusDataValue(str);
            return result;
        }

        /// <summary>
        /// The byte cast picks the byte constructor, not the ushort one.
        /// </summary>
        private static PmBusDataValue mCreateByte()
        {
            PmBusDataValue result = new PmBusDataValue((byte)0);
            return result;
        }
        private static PmBusDataValue mCreateNotSupported()
        {
            // A NotSupported value has a zero word; HexValueString throws for it and ToString
            // returns an empty string.
            PmBusDataValue result = new PmBusDataValue(0, eDataType.NotSupported);
            return result;
        }

        internal static PmBusDataValue CreateOperationMode(eOperation operation)
        {
            PmBusDataValue result = mCreateByte();
            // Starts from a Byte value, so the OPERATION encoding lands in the low byte.
            result.OperationValue = operation;
            return result;
        }

        internal static PmBusDataValue CreateString(string value)
        {
            return mCreateString(value);
        }

        public static PmBusDataValue CreateByte(byte val)
        {
            PmBusDataValue result = mCreateByte();
            // Goes through the ByteValue setter, so the type check runs and the changed handler is
            // called, although no handler is registered yet.
            result.ByteValue = val;
            return result;
        }

        public static PmBusDataValue CreateWord(ushort val)
        {
            PmBusDataValue result = mCreateWord();
            // WordValue returns the live word, so this sets the new object's stored value.
            result.WordValue.EntireWord = val;
            return result;
        }



        /// <summary>
        /// Clear faults carries no data byte, so it is built as a SendByte value, which never
        /// compares equal to anything.
        /// </summary>
        public static PmBusDataValue CreateClearFaults()
        {
            PmBusDataValue result = mCreateSendByte();
            return result;
        }

        /// <summary>
        /// Tagged SendByte with a zero word; HexValueString throws for this type.
        /// </summary>
        private static PmBusDataValue mCreateSendByte()
        {
            PmBusDataValue result = new PmBusDataValue(0x00, eDataType.SendByte);
            return result;
        }




        public static PmBusDataValue CreateVOutMode(eVoutMode mode, int exponent)
        {
            PmBusDataValue result = mCreateByte();
            // Packs the mode into bits 7..5 and the low five bits of the exponent into bits 4..0;
            // for example, mode 0 with exponent -12 gives 0xF4 & 0x1F = 0x14.
            result.ByteValue = (byte)(((byte)mode << 5) | ((byte)exponent & 0x1F));
            return result;
        }
#endregion
        /// <summary>
        /// The branch order matters: strings go first, then the command-specific wrapper and enum
        /// cases, and only then the generic switch on the tag. Each wrapper branch casts with as
        /// and then reads from the result, so a value of the wrong type or null throws
        /// NullReferenceException.
        /// </summary>
        public void ConvertFromFromUIType(QuanelinPmbusCommand cmd, FieldValuePair.IWorkingModes workingModes, object value)
        {

            // A non-string value becomes a null StringValue here, because of the as cast.
            if (mDataType == eDataType.String)
            {
                StringValue = value as string;

            }
            else if (cmd.IsFaultResponse)
            {
                QuanelinFaultResponseBase currVal = value as QuanelinFaultResponseBase;
                // Copies only the byte from the fault response object; this instance must be
                // tagged Byte or the ByteValue setter throws.
                ByteValue = currVal.DataValue.ByteValue;
            }
            else if (cmd.Equals(QuanelinPmbusCommand.VOUT_MODE))
            {
                // The grid hands back the VOUT_MODE wrapper, whose byte already packs mode and
                // exponent.
                IVoutModeValue currVal = value as IVoutModeValue;
                ByteValue = currVal.DataValue.ByteValue;
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2978))
            {
                QuanelinObderen2978MfrConfigDataValue currVal = value as QuanelinObderen2978MfrConfigDataValue;
                // Copies the whole 16-bit configuration word from the wrapper's own
                // PmBusDataValue.
                this.WordValue.EntireWord = currVal.PmbusDataValue.WordValue.EntireWord;
            }

            else if (cmd.Equals(QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2974))
            {
                QuanelinObderen2974MfrConfigDataValue currVal = value as QuanelinObderen2974MfrConfigDataValue;
                this.WordValue.EntireWord = currVal.PmbusDataValue.WordValue.EntireWord;
            }
            else if (cmd.Equals(QuanelinPmbusCommand.WD_GPIO1_CONFIG_OBDEREN2933))
            {
                // The grid hands back the wrapper that ConvertToUIType gave out.
                Obderen2933WdGpoi1ConfigValue currVal = value as Obderen2933WdGpoi1ConfigValue ?? (value as Obderen2933WdGpio1ConfigValueWrapper)?.RegValue;
                // currVal is null when value is neither type, and reading WordValue then throws.
                this.WordValue.EntireWord = currVal.WordValue;
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_PWM_CONFIG_OBDEREN3880) || cmd.Equals(QuanelinPmbusCommand.MFR_PWM_CONFIG_OBDEREN3880MPW))
            {
                // Both the 3880 and the MPW command variants use the same phase wrapper and copy
                // its low byte.
                QuanelinMfrPhaseObderen3880DataValue currVal = value as QuanelinMfrPhaseObderen3880DataValue;
                this.ByteValue = currVal.PmbusDataValue.ByteValue;

            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_PWM_MODE_OBDEREN3880) || cmd.Equals(QuanelinPmbusCommand.MFR_PWM_MODE_OBDEREN3880MPW))
            {
                QuanelinPwmModeObderen3880DataValue currVal = value as QuanelinPwmModeObderen3880DataValue;
                this.ByteValue = currVal.PmbusDataValue.ByteValue;
            }
            else if (cmd.Equals(QuanelinPmbusCommand.MFR_RETRY_COUNT_OBDEREN2974))
            {
                // Unboxing needs exactly the enum type; any other boxed type throws
                // InvalidCastException.
                ByteValue = (byte)((eMfrObderen2974RetryCount)value);
            }
            else if (cmd.Equals(QuanelinPmbusCommand.FREQUENCY_SWITCH))
            {
                // Only Obderen3880 is handled. The enum's numeric value is the frequency itself,
                // stored as a 5_11 linear word. Other parts or revisions throw
                // NotImplementedException.
                float freqVal = 0;
                switch (AppPreferences.Instance.SingleSupportedMfrType)
                {
                    case eMfrType.Obderen3880:
                    {
                        switch (AppPreferences.Instance.SingleSupportedObderen3880Rev)
                        {
                            case eObderen3880Rev.Obderen3880Rev1_0:
                                freqVal = (int)((eFrequencySwitch3880)value);
                                break;
                            case eObderen3880Rev.Obderen3880Rev2_0:
                                freqVal = (int)((eFrequencySwitch3880_2_0)value);
                                break;
                            default:
                                throw new NotImplementedException();
                            
                        }
                        break;
                    }
                    default:
                        throw new NotImplementedException();
                }

                // The frequency is stored in 5_11 linear form, the same format ConvertToUIType
                // decodes when it builds the enum back.
                ushort uFreqVal = QuanelinNumberTransforms.FloatingPointToLinearWord5_11(freqVal);
                WordValue.EntireWord = uFreqVal;
            }
            else
            {
                // Types not listed, such as SendByte, NotSupported and LinearFloat16s, fall out of
                // the switch and leave the value unchanged.
                switch (mDataType)
                {
                    case eDataType.ByteBlockRead:
                        // A value that is not a byte array stores null here.
                        ByteBlockValue = value as byte[];
                        break;
                    case eDataType.Byte:
                        // Convert.ToByte throws OverflowException for numbers outside 0..255.
                        ByteValue = Convert.ToByte(value);
                        break;
                    case eDataType.LinearFloat16:
                        if (cmd.ShowValueAsPercentOfVout)
                        {
                            // The UI shows a percent offset from the working output voltage; for
                            // example, with VoutValue 1.0 an entry of 10 stores (10 + 100) × 1.0 /
                            // 100 = 1.1 V, encoded with the working exponent. ConvertToUIType
                            // applies the inverse.
                            WordValue.EntireWord = QuanelinNumberTransforms.FloatingPointToLinearWord16(((float)value + 100) * workingModes.VoutValue / (100), workingModes.VoutExponentValue);

                        }
                        else
                        {
                            // (float)value unboxes, so the grid must hand back a boxed float; a
                            // boxed double throws InvalidCastException.
                            WordValue.EntireWord = QuanelinNumberTransforms.FloatingPointToLinearWord16((float)value, workingModes.VoutExponentValue);

                        }
                        break;

                    case eDataType.LinearFloat5_11:
                        // The 5_11 format carries its own exponent, so the working modes are not
                        // used here.
                        WordValue.EntireWord = QuanelinNumberTransforms.FloatingPointToLinearWord5_11((float)value);
                        break;
                    case eDataType.Word:
                        // Convert.ToUInt16 throws OverflowException for values outside 0..65535.
                        WordValue.EntireWord = Convert.ToUInt16(value);
                        break;
             
                }

            }
        }

        #region " Knonw Convert Types"
        /// <summary>
        /// Maps command names to the enum types that ConvertToUIType parses raw bytes and words
        /// into. Dictionary.Add throws on a duplicate name, so each command may appear only once.
        /// </summary>
        private void createKnownConvertTypeLookup()
        {
            
                // Builds the map only once; all later calls reuse the same static dictionary.
                if (_knownConvertTypeLookup == null)
                {
                    _knownConvertTypeLookup = new Dictionary<string, Type>();
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.OPERATION.Name, typeof(eOperation));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.MFR_RETRY_COUNT_OBDEREN2974.Name, typeof(eMfrObderen2974RetryCount));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.STATUS_CML.Name, typeof(StatusCml.eStatusCml));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.WRITE_PROTECT.Name, typeof(eWriteProtect));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.STATUS_INPUT.Name, typeof(StatusInput.eStatusInput));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.STATUS_IOUT.Name, typeof(StatusIOut.eStatusIOut));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.STATUS_MFR_SPECIFIC_OBDEREN2978.Name, typeof(StatusMfrSpecificObderen2978.eStatusMfrSpecific));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.STATUS_MFR_SPECIFIC_OBDEREN2974.Name, typeof(StatusMfrSpecificObderen2974.eStatusMfrSpecific));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.MFR_SHARE_CLK_RESPONSE_OBDEREN3880.Name, typeof(eObderen3880ShareClockFaultResponse));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.MFR_OT_FAULT_RESPONSE_OBDEREN3880.Name, typeof(eMfrOTFaultResponseObderen3880));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.MFR_OT_FAULT_RESPONSE_OBDEREN3880MPW.Name, typeof(eMfrOTFaultResponseObderen3880));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.STATUS_MFR_SPECIFIC_OBDEREN3880.Name, typeof(StatusMfrSpecificObderen3880_Rev2_0.eStatusMfrSpecificObderen3880_Rev2_0));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.STATUS_MFR_SPECIFIC_OBDEREN3880MPW.Name, typeof(StatusMfrSpecificObderen3880.eStatusMfrSpecificObderen3880));
                    // The pads enum type comes from the preferences at the moment the map is first
                    // built; later preference changes do not update it.
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.MFR_PADS_OBDEREN3880.Name, AppPreferences.Instance.Mfr3880PadsEnumType);
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.MFR_PADS_OBDEREN3880MPW.Name, AppPreferences.Instance.Mfr3880PadsEnumType);
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.MFR_GPIO_PROPAGATE_OBDEREN3880.Name, typeof(eMfrGpioFaultEnableObderen3880));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.MFR_GPIO_FEN_OBDEREN3880MPW.Name, typeof(eMfrGpioFaultEnableObderen3880));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.STATUS_TEMP.Name, typeof(StatusTemperature.eStatusTemperature));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.STATUS_VOUT.Name, typeof(StatusVOut.eStatusVOut));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.STATUS_BYTE.Name, typeof(StatusByte.eStatusByte));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.MFR_COMMON.Name, typeof(MfrCommon.eMfrCommon));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.STATUS_WORD.Name, typeof(StatusWordHigh.eStatusWord));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.MFR_PADS_OBDEREN2978.Name, typeof(Obderen2978MfrStatusPads.eStatusPads));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.MFR_PADS_OBDEREN2974.Name, typeof(Obderen2974MfrStatusPads.eStatusPads));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.MFR_FAULTB00_RESPONSE_OBDEREN2978.Name, typeof(e4LoChannelFaultBResponseBitMask));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.MFR_FAULTB01_RESPONSE_OBDEREN2978.Name, typeof(e4LoChannelFaultBResponseBitMask));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.MFR_CHAN_CONFIG_OBDEREN3880.Name, typeof(eObderen3880ChanConfig));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.MFR_FAULTB10_RESPONSE_OBDEREN2978.Name, typeof(e4HiChannelFaultBResponseBitMask));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.MFR_FAULTB11_RESPONSE_OBDEREN2978.Name, typeof(e4HiChannelFaultBResponseBitMask));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.MFR_FAULTB0_RESPONSE_OBDEREN2974.Name, typeof(e4LoChannelFaultBResponseBitMask));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.MFR_FAULTB1_RESPONSE_OBDEREN2974.Name, typeof(e4LoChannelFaultBResponseBitMask));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.MFR_PAGE_FF_MASK_OBDEREN2978.Name, typeof(e8ChannelPageFFBitMask));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.MFR_PAGE_FF_MASK_OBDEREN2974.Name, typeof(e4ChannelPageFFBitMask));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.MFR_PWRGD_EN_OBDEREN2978.Name, typeof(e8ChannelPowerGoodEnBitMask));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.MFR_PWRGD_EN_OBDEREN2974.Name, typeof(e4ChannelPowerGoodEnBitMask));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.MFR_VINEN_OV_FAULT_RESPONSE_OBDEREN2978.Name, typeof(e8ChannelVinenOvFaultResponseBitMask));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.MFR_VINEN_UV_FAULT_RESPONSE_OBDEREN2978.Name, typeof(e8ChannelVinenUvFaultResponseBitMask));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.MFR_VINEN_OVC_FAULT_RESPONSE_OBDEREN2974.Name, typeof(e4ChannelVinenOvcFaultResponseBitMask));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.MFR_VINEN_UVC_FAULT_RESPONSE_OBDEREN2974.Name, typeof(e4ChannelVinenUvcFaultResponseBitMask));
                    _knownConvertTypeLookup.Add(QuanelinPmbusCommand.ADC_MON_OBDEREN2970.Name, typeof(eObderen2970AdcMon));

                }
                       
           
        }

        /// <summary>
        /// Returns null for a command with no entry; ConvertToUIType treats null as "no enum type"
        /// and falls back to its command-specific cases.
        /// </summary>
        private Type knownConvertType(string name)
        {
            createKnownConvertTypeLookup();
            Type result = null;

            // A missing key leaves result null and does not throw.
            _knownConvertTypeLookup.TryGetValue(name, out result);
        
            return result;
            
        }
                

#endregion

        /// <summary>
        /// Interactive form: LinearFloat16 values may be shown as a percent of VOUT, and config
        /// words come back as wrapper objects rather than hex strings.
        /// </summary>
        public object ConvertToUIType(QuanelinPmbusCommand cmd, FieldValuePair.IWorkingModes workingModes)
        {
            return ConvertToUIType(cmd, workingModes, false);
        }

        /// <summary>
        /// Returns a UI-ready object, or null when any step throws, because the whole conversion
        /// sits inside one try/catch.
        /// </summary>
        public object ConvertToUIType(QuanelinPmbusCommand cmd, FieldValuePair.IWorkingModes workingModes, bool formatOutputForVerify)
        {
            object result = null;
         
            try
            {
                Type convertType = typeof(byte);


                // Strings bypass every command-specific rule.
                if (mDataType == eDataType.String)
                {
                    return StringValue;

                }

                // Bit-flag commands hand back this instance so the editor can work on its bits
                // directly.
                if (cmd.IsBitFlagEnum)
                {
                    return this;
                }
                // When the command has an entry, the Byte and Word cases below parse the raw value
                // into that enum type.
                convertType = knownConvertType(cmd.Name);
                // just get it into the a SmBusWord - PmbusDataValue
                if (convertType == null)
                {
                    // Marks the result as "no enum", and the Byte and Word cases then return the
                    // number as it is.
                    convertType = typeof(byte);
                    if (cmd.Equals(QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2978))
                    {
                        // In verify mode the config is shown as a hex word so it can be compared
                        // as text rather than as an edited object.
                        if (formatOutputForVerify)
                        {
                            return MfrConfigObderen2978Value.PmbusDataValue.HexValueString;
                        }
                        else
                        {
                            return MfrConfigObderen2978Value;
                        }
                    }
                    else if (cmd.Equals(QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2974))
                    {
                        if (formatOutputForVerify)
                        {
                            return MfrConfigObderen2974Value.PmbusDataValue.HexValueString;
                        }
                        else
                        {
                            return MfrConfigObderen2974Value;
                        }
                    }
                    else if (cmd.Equals(QuanelinPmbusCommand.MFR_PWM_MODE_OBDEREN3880) || cmd.Equals(QuanelinPmbusCommand.MFR_PWM_MODE_OBDEREN3880MPW))
                    {
                        // Both PWM mode command variants share one cached wrapper over this
                        // instance.
                        return PwmModeObderen3880Value;
                    }

                    else if (cmd.Equals(QuanelinPmbusCommand.WD_GPIO1_CONFIG_OBDEREN2933))
                    {
                        // Returns the cached wrapper, which ConvertFromFromUIType also accepts
                        // back.
                        return TheObderen2933WdGpoi1ConfigValue;
                    }
                    else if (cmd.Equals(QuanelinPmbusCommand.FREQUENCY_SWITCH))
                    {
                        // Decodes the word as a 5_11 number; the integer part is used as the
                        // enum's numeric value, which is the frequency itself.
                        float currVal = QuanelinNumberTransforms.LinearFloatingPointValue(WordValue.EntireWord);
                        switch (AppPreferences.Instance.SingleSupportedMfrType)
                        {
                            case eMfrType.Obderen3880:
                                {
                                    switch (AppPreferences.Instance.SingleSupportedObderen3880Rev)
                                    {
                                        case eObderen3880Rev.Obderen3880Rev1_0:
                                            {
                                                // A decoded frequency that no enum member defines
                                                // still casts and is returned as a bare number.
                                                eFrequencySwitch3880 currEnm = (eFrequencySwitch3880)((int)currVal);
                                                return currEnm;
                                             
                                            }
                                        case eObderen3880Rev.Obderen3880Rev2_0:
                                            {
                                                eFrequencySwitch3880_2_0 currEnm = (eFrequencySwitch3880_2_0)((int)currVal);
                                                return currEnm;
                                            }
                                        default:
                                            throw new NotImplementedException();
                                    }
                                 
                                }
                            default:
                                throw new NotImplementedException();
                        }

                    }


                    else if (cmd.Equals(QuanelinPmbusCommand.MFR_PWM_CONFIG_OBDEREN3880) || cmd.Equals(QuanelinPmbusCommand.MFR_PWM_CONFIG_OBDEREN3880MPW))
                    {
                        return MfrPhaseObderen3880Value;
                    }
                    else if (cmd.IsBitFlagEnum)
                    {
                        return this;
                    }
                    else if (cmd.Equals(QuanelinPmbusCommand.MFR_FAULTBz0_PROPAGATE_OBDEREN2978) ||
                             cmd.Equals(QuanelinPmbusCommand.MFR_FAULTBz1_PROPAGATE_OBDEREN2978) ||
                             cmd.Equals(QuanelinPmbusCommand.MFR_FAULTB0_PROPAGATE_OBDEREN2974) ||
                             cmd.Equals(QuanelinPmbusCommand.MFR_FAULTB1_PROPAGATE_OBDEREN2974))
                    {
                        // Any non-zero byte shows as true; ByteValue throws if this value is not
                        // tagged Byte, and the catch then returns null.
                        return Convert.ToInt32(ByteValue) == 0x00 ? false : true;
                    }
                    else if (cmd.IsFaultResponse)
                    {
                        // Returns the wrapper built in the constructor, or a new one made from
                        // ByteValue after deserialization.
                        return this.FaultResponseData;
                    }
                    else if (cmd.Equals(QuanelinPmbusCommand.VOUT_MODE))
                    {
                        // Commands with no special case fall through to the tag switch below.
                        return VoutModeData;

                    }
                }

                // LinearFloat16 values are decoded as 5_11 when the working modes say the voltage
                // format is Linear5_11. workingModes must be non-null for this check, or the catch
                // returns null.
                eDataType getDataType = mDataType;
                if (getDataType == eDataType.LinearFloat16)
                {
                    getDataType = (workingModes.VoltageFormat == FieldValuePair.eFloatFormat.Linear5_11) ? eDataType.LinearFloat5_11 : eDataType.LinearFloat16;
                }


                switch (getDataType)
                {
                    case eDataType.ByteBlockRead:
                        // Block reads skip the rounding step below and return the array directly.
                        return ByteBlockValue;
                        
                    case eDataType.Byte:
                        if (convertType == typeof(byte))
                        {
                            result = ByteValue;
                        }
                        else
                        {
                            // Parses the decimal text of the byte, so an undefined code such as
                            // 200 still gives an enum object with value 200 rather than throwing.
                            return Enum.Parse(convertType, ByteValue.ToString());
                        }
                        break;


                    case eDataType.LinearFloat16:
                        {

                            // Decodes with the working exponent; for example, word 4505 with
                            // exponent -12 gives about 1.1.
                            result = GetLinearFloatValue16(workingModes.VoutExponentValue);

                            // Verify mode returns absolute volts before any percent conversion.
                            if (formatOutputForVerify)
                            {
                                return result;
                            }
                            if (cmd.ShowValueAsPercentOfVout)
                            {
                                // Inverse of the write path: 1.1 V with VoutValue 1.0 gives 1.1 /
                                // 1.0 × 100 - 100 = 10.
                                result = (float)(((float)result) / workingModes.VoutValue * 100 - 100);
                            }
                            break;
                        }

                    case eDataType.LinearFloat5_11:
                        // The 5_11 word carries its own exponent, so the working exponent is not
                        // needed.
                        result = QuanelinNumberTransforms.LinearFloatingPointValue(RawUShortVal);
                        break;

                    case eDataType.Word:
                        if (convertType == typeof(byte))
                        {
                            result = WordValue.EntireWord;
                        }
                        else
                        {
                            // Same numeric-text parse as the Byte case, using the whole word.
                            return Enum.Parse(convertType, WordValue.EntireWord.ToString());
                        }
                        break;
                    case eDataType.String:
                        result = StringValue;
                        break;
        
                }

                if (cmd.Equals(QuanelinPmbusCommand.IOUT_OC_FAULT_LIMIT) && AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen3880)
                {
                    // Rounds to three decimals for display; result must be a boxed float here,
                    // otherwise the unboxing cast throws and the catch turns the result into null.
                    result = (float)Math.Round((float)result, 3);
                }

            }
            catch(Exception)
            {
                // Any failure while converting becomes a null display value instead of an
                // exception.
                result = null;
            }
            
            return result;
        }

        public QuanelinFaultResponseBase FaultResponseData
        {
            get
            {
                if (mFaultResponseData == null)
                {
                    // Used only after deserialization, when the wrapper was not rebuilt; it needs
                    // a Byte value, or ByteValue throws.
                    mFaultResponseData = new QuanelinFaultResponseBase((QuanelinPmbusCommand)null, (IDevicePage)null, ByteValue);
                }
                return mFaultResponseData;
            }
        }

        public QuanelinVOutModeValue VoutModeData
        {
            get
            {
                if (mVOutModeValue == null)
                {
                    // Recreated over this instance when deserialization left the field null.
                    mVOutModeValue = new QuanelinVOutModeValue(this);
                }
                return mVOutModeValue;
            }
        }

        public QuanelinObderen2978MfrConfigDataValue MfrConfigObderen2978Value
        {
            get
            {
                if (mMfrConfigObderen2978Value == null)
                {
                    // Recreated when deserialization left the field null, because the field is
                    // marked NonSerialized.
                    mMfrConfigObderen2978Value = new QuanelinObderen2978MfrConfigDataValue(null, this);
                }
                return mMfrConfigObderen2978Value;
            }
        }

        public QuanelinObderen2974MfrConfigDataValue MfrConfigObderen2974Value
        {
            get
            {
                if (mMfrConfigObderen2974Value == null)
                {
                    // Same lazy rebuild as the 2978 wrapper, for the same reason.
                    mMfrConfigObderen2974Value = new QuanelinObderen2974MfrConfigDataValue(null, this);
                }
                return mMfrConfigObderen2974Value;
            }
        }

        public QuanelinPwmModeObderen3880DataValue PwmModeObderen3880Value
        {
            get
            {
                // Not built by the constructor, so this field is filled only on first access.
                if (mPwmModeObderen3880Value == null)
                {
                    mPwmModeObderen3880Value = new QuanelinPwmModeObderen3880DataValue(null, this);
                }
                return mPwmModeObderen3880Value;
            }
        }

        public QuanelinMfrPhaseObderen3880DataValue MfrPhaseObderen3880Value
        {
            get
            {
                // Also created only on first access, wrapping this instance.
                if (mMfrPhaseObderen3880Value == null)
                {
                    mMfrPhaseObderen3880Value = new QuanelinMfrPhaseObderen3880DataValue(null, this);
                }
                return mMfrPhaseObderen3880Value;
            }
        }

        private void mData_Changed(object sender, EventArgs e)
        {
            // Forwards to fireChanged, which calls the same single handler as data_changed.
            fireChanged();
        }

        private void fireChanged()
        {
            // Does nothing when no handler is registered, for example right after deserialization.
            if (_changed != null)
                _changed();

        }


        ~PmBusDataValue()
        {
        }

        /// <summary>
        /// Not saved by serialization; SetWorkingModes or the copy constructor must supply it
        /// before percent, exponent or cross-format conversions run.
        /// </summary>
        [NonSerialized()]
        private FieldValuePair.IWorkingModes _workingModes = null;
        /// <summary>
        /// Protected so the copy constructor and CopyFrom can read another instance's modes.
        /// </summary>
        protected FieldValuePair.IWorkingModes workingModes
        {
            get
            {
                return _workingModes;
            }
            set
            {
                _workingModes = value;
            }
        }


        /// <summary>
        /// Byte gives two hex digits (10 → "0A"), the word types give four, and blocks give two per
        /// byte, each followed by a space. String gives "&lt;N/A&gt;", and the remaining types
        /// throw.
        /// </summary>
        public string HexValueString
        {
            get
            {
                string result;
                switch (mDataType)
                {
                    case eDataType.ByteBlockRead:
                        System.Text.StringBuilder sb = new StringBuilder();
                        // A null array, as left by the eDataType constructor, throws
                        // NullReferenceException here.
                        foreach (byte b in ByteBlockValue)
                        {
                            sb.AppendFormat("{0:X2} ", b);
                        }

                        result = sb.ToString();
                        break;

                    case eDataType.Byte:
                        result = string.Format("{0:X2}", ByteValue);
                        break;
                    case eDataType.Word:
                    case eDataType.LinearFloat5_11:
                    case eDataType.LinearFloat16:

                        result = string.Format("{0:X4}", WordValue.EntireWord);
                        break;
                    case eDataType.String:
                        // Placeholder text, so string values never show a hex dump.
                        result = "<N/A>";
                        break;
                    default:
                        // NotSupported, SendByte and LinearFloat16s reach this case and throw
                        // NotImplementedException.
                        throw new NotImplementedException("unknown data type");
                }

                return result;

            }
        }



        public ushort RawUShortVal
        {
            get
            {
                // The word is never larger than 0xFFFF, so the cast back to ushort keeps every
                // bit.
                return (ushort)ValueAsInt32;
            }
            set
            {
                // Routed through SetInternalValue, so writes to String values are ignored.
                SetInternalValue(value);
            }
        }

        public int ValueAsInt32
        {
            get
            {
                // Returns the word as a non-negative int; the tag is not checked, so Byte values
                // also report their high byte.
                return this.mData.EntireWord;
            }
        }

        private QuanelinMfrPhaseObderen3880DataValue mMfrPhaseObderen3880Value;
        private QuanelinPwmModeObderen3880DataValue mPwmModeObderen3880Value;


        /// <summary>
        /// Null unless the working modes object is a PagePropertyBag.
        /// </summary>
        public OBDEREN.PRINOMEX.PropertyStuff.PagePropertyBag PropBag
        {
            get
            {
                return workingModes as OBDEREN.PRINOMEX.PropertyStuff.PagePropertyBag;
            }
        }

        public Obderen2933WdGpio1ConfigValueWrapper TheObderen2933WdGpoi1ConfigValue
        {
            get
            {
                // Recreated when deserialization left the field null, because the field is marked
                // NonSerialized.
                if (mObderen2933WdGpio1ConfigValue == null)
                {
                    mObderen2933WdGpio1ConfigValue = new Obderen2933WdGpio1ConfigValueWrapper(this);
                }
                return mObderen2933WdGpio1ConfigValue;
            }
        }

        /// <summary>
        /// Reads from the whole 16-bit word, whatever the tag.
        /// </summary>
        public ushort GetBitField(int startBit, int numBits)
        {
            return QuanelinNumberTransforms.GetBitField(mData.EntireWord, startBit, numBits);
        }

        public void SetBitField(int startBit, int numBits, ushort value)
        {
            ushort tVal = mData.EntireWord;
            // Edits a local copy of the word, then writes it back in one assignment.
            QuanelinNumberTransforms.SetBitField(ref tVal, startBit, numBits, value);
            mData.EntireWord = tVal;

            // Calls the changed handler directly after the write.
            fireChanged();

        }

        /// <summary>
        /// The target's type decides the path. Between LinearFloat16 and LinearFloat5_11 the value
        /// is converted as a number; for any other mix the raw bytes are copied.
        /// </summary>
        public void CopyFrom(PmBusDataValue value)
        {
            if (DataType == eDataType.LinearFloat16 && value.DataType == eDataType.LinearFloat5_11)
            {
                // Uses this object's working exponent, which must be set; a value out of range for
                // it throws, because the strict overload is called.
                SetLinearFloatValue16(workingModes.VoutExponentValue, value.LinearFloatValue5_11);
            }
            else if (DataType == eDataType.LinearFloat5_11 && value.DataType == eDataType.LinearFloat16)
            {
                // Decodes the source with the source's own working exponent and then re-encodes it
                // as 5_11.
                LinearFloatValue5_11 = value.GetLinearFloatValue16(value.workingModes.VoutExponentValue);
            }
            else if (DataType == eDataType.String)
            {
                StringValue = value.StringValue;
            }else if(DataType == eDataType.ByteBlockRead)
            {
                // Shares the source's array reference, the same as the copy constructor.
                ByteBlockValue = value.ByteBlockValue;
            }
            else
            {
                // Copies both bytes without checking the source type, so a Word source copied into
                // a Byte target also brings along its high byte.
                mData.LowByte = value.mData.LowByte;
                mData.HighByte = value.mData.HighByte;
            }
        }

        /// <summary>
        /// Must run before ConvertToUIType or ConvertFromFromUIType handle LinearFloat16 values,
        /// since both read the exponent, VOUT and format from it.
        /// </summary>
        public void SetWorkingModes(FieldValuePair.IWorkingModes workingModes)
        {
            this._workingModes = workingModes;
        }

        public float NextValue(bool up)
        {
            Debug.Assert(mDataType == eDataType.LinearFloat5_11);
            // Steps to the next representable 5_11 value above or below the stored word; the type
            // is checked only in debug builds.
            return QuanelinNumberTransforms.NextLinear5_11Value(this.WordValue.EntireWord, up);
        }

        public void SetInternalValue(ushort wordValue)
        {
            // String values keep their word unchanged, so raw writes cannot touch them.
            if (mDataType == eDataType.String)
                return;
            this.mData.EntireWord = wordValue;
        }

        public static PmBusDataValue CreateByteBlockRead()
        {
            PmBusDataValue result = mCreateByteBlockRead();
            return result;
        }

        private static PmBusDataValue mCreateByteBlockRead()
        {
            // Chains through the word constructor, so the block array keeps its empty initializer
            // instead of null.
            PmBusDataValue result = new PmBusDataValue(0, eDataType.ByteBlockRead);
            return result;

 
        }
    }//EOC
}//EON
