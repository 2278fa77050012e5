/*
 * Wraps the one-byte MFR_CONFIG_ALL value of a 3880 as a flags enum and two read-only bool
 * properties. The byte lives in a private data value that starts at zero. Create fills it from a
 * raw byte, and readers get a copy rather than the held value, so nothing in this class changes
 * the byte after creation.
 */
using System;
using OBDEREN.PRINOMEX.PropertyStuff;
using VisualHint.SmartPropertyGrid;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// The MFR_CONFIG_ALL byte of a 3880 (rev 2.0 and later). Fault log enable is 0x80, as
    /// PagePropertyBag.FaultLogEnabled reads it; PEC is bit 2 as in the 2974/2978 registers; the
    /// bits the callers do not name are shown as reserved.
    /// </summary>
    [Serializable()]
    public class QuanelinMfrConfigAllObderen3880DataValue
    {
        private IPmbusDevicePage mDevicePage;
        PmBusDataValue mDataValue = null;

        public QuanelinMfrConfigAllObderen3880DataValue(IDevicePage devicePage)
        {
            mDevicePage = devicePage;
            // The byte starts at zero and only the working modes come from the page. A null page
            // is allowed, as Create uses.
            mDataValue = PmBusDataValue.CreateByte(0);
            if (devicePage != null) { mDataValue.SetWorkingModes(devicePage.WorkingModes); }
        }

        public static QuanelinMfrConfigAllObderen3880DataValue Create(byte b)
        {
            var result = new QuanelinMfrConfigAllObderen3880DataValue(null);
            result.mDataValue.ByteValue = b;
            return result;
        }

        /// <summary>
        /// A new value made from the current byte, not the held value itself.
        /// </summary>
        public PmBusDataValue PmbusDataValue { get { return PmBusDataValue.CreateByte(mDataValue.ByteValue); } }

        [Flags()]
        public enum eMfrConfigAllObderen3880Bit : int
        {
            [BooleanDescriptions("0x1 (Will Log to NVM on Fault)", "0x0 (Will NOT Log to NVM on Fault)")]
            fault_log_enable = 0x80,
            [PropertyDisable] RESERVED6 = 0x40,
            [PropertyDisable] RESERVED5 = 0x20,
            [PropertyDisable] RESERVED4 = 0x10,
            [PropertyDisable] RESERVED3 = 0x08,
            [BooleanDescriptions("0x1 (PEC is Required)", "0x0 (PEC is NOT Required)")]
            pec_en = 0x04,
            [PropertyDisable] RESERVED1 = 0x02,
            [PropertyDisable] RESERVED0 = 0x01,
        }

        /// <summary>
        /// For example, byte 0x84 makes FaultLogEnabled and PecEnabled both true, while 0x04 makes
        /// only PecEnabled true.
        /// </summary>
        public bool FaultLogEnabled { get { return (mDataValue.ByteValue & (byte)eMfrConfigAllObderen3880Bit.fault_log_enable) != 0; } }
        public bool PecEnabled { get { return (mDataValue.ByteValue & (byte)eMfrConfigAllObderen3880Bit.pec_en) != 0; } }
    }
}
