/*
 * Holds a private MFR_CONFIG_ALL byte of a 2978 and exposes each named bit as a read-write bool.
 * Setters change only the local byte. Write then sends the whole byte to the page given to the
 * constructor as MFR_CONFIG_ALL_OBDEREN2978, so several bits can change before one bus write.
 * Create builds an instance with no page from a raw byte, and PmbusDataValue hands out a fresh
 * value made from the byte.
 */
using System;
using OBDEREN.PRINOMEX.PropertyStuff;
using VisualHint.SmartPropertyGrid;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// The MFR_CONFIG_ALL byte of a 2978 with each bit as a bool property; changes stay local until
    /// Write sends the whole byte. The bits are those of the low byte of the 2974 word (fault log
    /// enable is 0x80, as PagePropertyBag.FaultLogEnabled reads it), bit 6 is reserved.
    /// </summary>
    [Serializable()]
    public class QuanelinObderen2978MfrConfigAllDataValue
    {
        private IPmbusDevicePage mDevicePage;
        PmBusDataValue mDataValue = null;

        public QuanelinObderen2978MfrConfigAllDataValue(IDevicePage devicePage)
        {
            mDevicePage = devicePage;
            // The byte always starts at zero, not at the chip's setting. Working modes are copied
            // only when a page is given.
            mDataValue = PmBusDataValue.CreateByte(0);
            if (devicePage != null) { mDataValue.SetWorkingModes(devicePage.WorkingModes); }
        }

        public static QuanelinObderen2978MfrConfigAllDataValue Create(byte b)
        {
            var result = new QuanelinObderen2978MfrConfigAllDataValue(null);
            result.mDataValue.ByteValue = b;
            return result;
        }

        public void Write()
        {
            // Goes through the page passed to the constructor. The whole byte is sent, including
            // bits not changed since creation.
            mDevicePage.WriteCommandValue(QuanelinPmbusCommand.MFR_CONFIG_ALL_OBDEREN2978, mDataValue);
        }

        /// <summary>
        /// A new value made from the current byte, so changes to it do not reach this object or the
        /// chip.
        /// </summary>
        public PmBusDataValue PmbusDataValue { get { return PmBusDataValue.CreateByte(mDataValue.ByteValue); } }

        bool mGetBit(eObderen2978MfrConfigAllBit bit)
        {
            // Compares against the whole mask, so a bit counts as set only when every bit of the
            // mask is set. Each enum member here is a single bit.
            return (mDataValue.ByteValue & (byte)bit) == (byte)bit;
        }

        void mSetBit(eObderen2978MfrConfigAllBit bit, bool value)
        {
            // OR sets the bit and AND with the complement clears it. Byte 0x84 with pec_en cleared
            // becomes 0x80; with control0_pol set it becomes 0x94.
            mDataValue.ByteValue = value ? (byte)(mDataValue.ByteValue | (byte)bit) : (byte)(mDataValue.ByteValue & ~(byte)bit);
        }

        [Flags()]
        public enum eObderen2978MfrConfigAllBit : int
        {
            [BooleanDescriptions("0x1 (Will Log to NVM on Fault)", "0x0 (Will NOT Log to NVM on Fault)")]
            fault_log_enable = 0x80,
            /// <summary>
            /// Has no bool property and is marked disabled, so it keeps whatever Create or the zero
            /// start gave it.
            /// </summary>
            [PropertyDisable]
            [BooleanDescriptions("0x1 (Reserved)", "0x0 (Reserved)")]
            RESERVED6 = 0x40,
            [BooleanDescriptions("0x1 (CONTROL1 is Active Hi)", "0x0 (CONTROL1 is Active Low)")]
            control1_pol = 0x20,
            [BooleanDescriptions("0x1 (CONTROL0 is Active Hi)", "0x0 (CONTROL0 is Active Low)")]
            control0_pol = 0x10,
            [BooleanDescriptions("0x1 (Share-clock inhibit is enabled)", "0x0 (Share-clock inhibit is disabled)")]
            vin_share_enable = 0x08,
            [BooleanDescriptions("0x1 (PEC is Required)", "0x0 (PEC is NOT Required)")]
            pec_en = 0x04,
            [BooleanDescriptions("0x1 (Multiply standard timeout by 8)", "0x0 (Use Standard PmBus Timeout)")]
            longer_pmbus_timeout = 0x02,
            [BooleanDescriptions("0x1 (Weak Pullup on VINEN is Disabled)", "0x0 (Weak Pullup on VINEN is Enabled)")]
            vien_wpu_disable = 0x01,
        }

        public bool FaultLogEnabled { get { return mGetBit(eObderen2978MfrConfigAllBit.fault_log_enable); } set { mSetBit(eObderen2978MfrConfigAllBit.fault_log_enable, value); } }
        public bool Control1IsActiveHi { get { return mGetBit(eObderen2978MfrConfigAllBit.control1_pol); } set { mSetBit(eObderen2978MfrConfigAllBit.control1_pol, value); } }
        public bool Control0IsActiveHi { get { return mGetBit(eObderen2978MfrConfigAllBit.control0_pol); } set { mSetBit(eObderen2978MfrConfigAllBit.control0_pol, value); } }
        public bool VinShareEnable { get { return mGetBit(eObderen2978MfrConfigAllBit.vin_share_enable); } set { mSetBit(eObderen2978MfrConfigAllBit.vin_share_enable, value); } }
        public bool PecEnabled { get { return mGetBit(eObderen2978MfrConfigAllBit.pec_en); } set { mSetBit(eObderen2978MfrConfigAllBit.pec_en, value); } }
        public bool LongerPmbusTimeout { get { return mGetBit(eObderen2978MfrConfigAllBit.longer_pmbus_timeout); } set { mSetBit(eObderen2978MfrConfigAllBit.longer_pmbus_timeout, value); } }
        public bool VinenWpuDisable { get { return mGetBit(eObderen2978MfrConfigAllBit.vien_wpu_disable); } set { mSetBit(eObderen2978MfrConfigAllBit.vien_wpu_disable, value); } }
    }
}
