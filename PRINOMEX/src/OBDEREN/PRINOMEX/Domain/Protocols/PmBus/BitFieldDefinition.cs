/*
 * Describes one bit field of a 16-bit word by a mask and a name. It pulls the field out of a word,
 * compares it across two words, or merges two words under the mask. GetFieldValue isolates the
 * masked bits, then shifts them down until the mask's lowest set bit reaches bit 0.
 */
using System;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class BitFieldDefinition
    {
        UInt16 _mask;
        String _fieldName;

        public String FieldName { get { return _fieldName; } }

        public UInt16 Mask { get { return _mask; } }

        /// <summary>
        /// With mask 0x00F0, the word 0x1234 masks to 0x0030, which is shifted down four places to
        /// give 3.
        /// </summary>
        public UInt16 GetFieldValue(UInt16 refValue)
        {
            UInt16 masked = (UInt16)(refValue & _mask);
            return shiftDown(masked);
        }

        public BitFieldDefinition(UInt16 mask, String fieldName)
        {
            _mask = mask;
            _fieldName = fieldName;
        }

        private UInt16 shiftUp(UInt16 value)
        {
            UInt16 mask = _mask;
            UInt16 rv = value;
            while ((mask & 1) != 1)
            {
                mask >>= 1;
                rv <<= 1;
            }
            return rv;
        }

        /// <summary>
        /// Shifts value right once for each trailing zero bit of the mask, so the field ends up
        /// starting at bit 0.
        /// </summary>
        protected UInt16 shiftDown(UInt16 value)
        {
            UInt16 mask = _mask;
            UInt16 rv = value;
            while ((mask & 1) != 1)
            {
                mask >>= 1;
                rv >>= 1;
            }
            return rv;
        }

        public bool AreDifferent(UInt16 val1, UInt16 val2)
        {
            return GetFieldValue(val1) != GetFieldValue(val2);
        }

        /// <summary>
        /// Field bits come from proposedValue and all other bits from initialValue. With mask
        /// 0x00F0, 0x1234 and 0xABCD give 0x12C4.
        /// </summary>
        public UInt16 MaskFieldValue(UInt16 initialValue, UInt16 proposedValue)
        {
            UInt16 rv = initialValue;
            rv = (UInt16)(rv & ~_mask);
            UInt16 fieldBits = (UInt16)(proposedValue & _mask);
            rv |= fieldBits;
            return rv;
        }

        public static BitFieldDefinition Create(UInt16 mask, String fieldName)
        {
            return new BitFieldDefinition(mask, fieldName);
        }

        /// <summary>
        /// The opposite merge: field bits are kept from initialValue and the rest come from
        /// proposedValue. With the same inputs the result is 0xAB3D.
        /// </summary>
        public UInt16 MaskAllButFieldField(UInt16 initialValue, UInt16 proposedValue)
        {
            UInt16 rv = initialValue;
            UInt16 inverseMask = (UInt16)~_mask;
            rv = (UInt16)(rv & ~inverseMask);
            UInt16 otherBits = (UInt16)(proposedValue & inverseMask);
            rv |= otherBits;
            return rv;
        }
    }
}
