/*
 * Shows, as read-only text, whether a pending write-protect word would lock the device. It needs
 * the page's PagePropertyBag as the context instance. The raw word is placed into the pair
 * returned by Copy() of the bag's WRITE_PROTECT_OBDEREN2933 field, and a WriteProtectRegModel
 * built from that pair supplies LockBit.
 */
using System;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using System.ComponentModel;
using System.Globalization;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
    [System.ComponentModel.TypeConverterAttribute(typeof(QuanelinWriteProtectLockStatusObderen2933Converter))]
    public class QuanelinWriteProtectLockStatusObderen2933Converter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return false;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            PagePropertyBag bag = context.Instance as PagePropertyBag;
            // A context instance that is not a bag gives "Unknown" rather than an exception.
            if (bag == null) return "Unknown";

            PmBusDataValue dataValue = new PmBusDataValue((UInt16)value);
            FieldValuePair writeProtectPagedPair = bag.GetFieldValue(QuanelinPmbusCommand.WRITE_PROTECT_OBDEREN2933.Name).Copy();
            writeProtectPagedPair.CurrentValue.RawUShortVal = dataValue.RawUShortVal; // update for the new value pending.
            WriteProtectRegModel writeProtect = WriteProtectRegModel.Create(writeProtectPagedPair);
            return string.Format("{0}", writeProtect.LockBit ? "Device is Locked" : "Device is NOT Locked");
        }
    }

}
