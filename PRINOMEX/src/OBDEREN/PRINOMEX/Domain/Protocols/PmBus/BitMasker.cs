/*
 * Static helpers that forward to a BitFieldDefinition. One reports whether a field differs between
 * two words; the other merges a proposed field into a word.
 */
using System;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class BitMasker
    {
        public static bool AnyChange(UInt16 initialValue, UInt16 proposedValue, BitFieldDefinition field)
        {
            return field.GetFieldValue(initialValue) != field.GetFieldValue(proposedValue);
        }

        public static UInt16 MaskValue(UInt16 initialValue, UInt16 proposedValue, BitFieldDefinition field)
        {
            return field.MaskFieldValue(initialValue, proposedValue);
        }
    }
}
