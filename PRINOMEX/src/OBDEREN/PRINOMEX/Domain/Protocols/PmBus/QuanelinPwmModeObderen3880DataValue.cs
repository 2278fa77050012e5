/*
 * Views a shared MFR_PWM_MODE data value of a 3880 as two flags and a two-bit mode. Each property
 * masks the ByteValue of the data value passed in and writes back into that same value, so other
 * holders see the change. ToString lists the mode first, then any set flags, such as "PWM_MODE=1,
 * ILIMIT_USES_HI_RANGE" for 0x81.
 */
using System;
using System.Collections.Generic;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// The MFR_PWM_MODE byte of a 3880 with the masks of MultiPhaseConfigState: ILIMIT_USES_HI_RANGE
    /// 0x80, PWM_MODE 0x03; ENABLE_SERVO is taken as 0x40. Properties read and write the wrapped
    /// value directly.
    /// </summary>
    [Serializable]
    public class QuanelinPwmModeObderen3880DataValue
    {
        private const byte ILIMIT_HI_RANGE_MASK = 0x80;
        private const byte ENABLE_SERVO_MASK = 0x40;
        private const byte PWM_MODE_MASK = 0x03;

        private IDevicePage mDevicePage;
        private PmBusDataValue mDataValue;

        public QuanelinPwmModeObderen3880DataValue(IDevicePage devicePage, PmBusDataValue dv)
        {
            mDevicePage = devicePage;
            mDataValue = dv;
        }

        [System.ComponentModel.Browsable(false)]
        public PmBusDataValue PmbusDataValue { get { return mDataValue; } }

        public bool ILIMIT_USES_HI_RANGE { get { return mGet(ILIMIT_HI_RANGE_MASK) != 0; } set { mSet(ILIMIT_HI_RANGE_MASK, value ? ILIMIT_HI_RANGE_MASK : (byte)0); } }
        public bool ENABLE_SERVO { get { return mGet(ENABLE_SERVO_MASK) != 0; } set { mSet(ENABLE_SERVO_MASK, value ? ENABLE_SERVO_MASK : (byte)0); } }
        /// <summary>
        /// Only the low two bits are stored. Byte 0xC2 with PWM_MODE 5 becomes 0xC0 | (5 &amp; 3) =
        /// 0xC1.
        /// </summary>
        public byte PWM_MODE { get { return mGet(PWM_MODE_MASK); } set { mSet(PWM_MODE_MASK, value); } }

        private byte mGet(byte mask) { return (byte)(mDataValue.ByteValue & mask); }
        /// <summary>
        /// Keeps the bits outside the mask and takes the value's bits inside it. The bool setters
        /// pass either the mask or zero.
        /// </summary>
        private void mSet(byte mask, byte value) { mDataValue.ByteValue = (byte)((mDataValue.ByteValue & ~mask) | (value & mask)); }

        public override string ToString()
        {
            var parts = new List<string> { "PWM_MODE=" + PWM_MODE };
            if (ILIMIT_USES_HI_RANGE) parts.Add("ILIMIT_USES_HI_RANGE");
            if (ENABLE_SERVO) parts.Add("ENABLE_SERVO");
            return string.Join(", ", parts.ToArray());
        }
    }
}
