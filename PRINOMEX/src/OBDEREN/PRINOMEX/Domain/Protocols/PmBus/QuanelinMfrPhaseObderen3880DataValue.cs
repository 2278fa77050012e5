/*
 * Views a shared MFR_PWM_CONFIG data value of a 3880 as five flag properties and a three-bit phase
 * code. Every getter and setter reads or rewrites the ByteValue of the data value passed in, with
 * no copy, so whoever else holds that value sees the edits at once. ToString lists the phase, then
 * the set flags.
 */
using System;
using System.Collections.Generic;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// The MFR_PWM_CONFIG byte of a 3880 with the masks of MultiPhaseConfigState:
    /// CONNECT_CH1_VFB_TO_CH0_DIFFERENTIAL_VFB 0x80, USE_CH0_VOUT_LOW_RANGE 0x40,
    /// USE_CH1_VOUT_LOW_RANGE 0x20, SHARE_CLOCK_ENABLE 0x10, VIN_RANGE 0x08, and the phase code
    /// (eMfrPhase3880, 0 to 6) in bits 2..0.
    /// </summary>
    [Serializable]
    public class QuanelinMfrPhaseObderen3880DataValue
    {
        private const byte PHASE_MASK = 0x07;

        private IDevicePage mDevicePage;
        private PmBusDataValue mDataValue;

        public QuanelinMfrPhaseObderen3880DataValue(IDevicePage devicePage, PmBusDataValue dv)
        {
            mDevicePage = devicePage;
            mDataValue = dv;
        }

        [System.ComponentModel.Browsable(false)]
        public PmBusDataValue PmbusDataValue { get { return mDataValue; } }

        public bool CONNECT_CH1_VFB_TO_CH0_DIFFERENTIAL_VFB { get { return mGet(0x80); } set { mSet(0x80, value); } }
        public bool USE_CH0_VOUT_LOW_RANGE { get { return mGet(0x40); } set { mSet(0x40, value); } }
        public bool USE_CH1_VOUT_LOW_RANGE { get { return mGet(0x20); } set { mSet(0x20, value); } }
        public bool SHARE_CLOCK_ENABLE { get { return mGet(0x10); } set { mSet(0x10, value); } }
        public bool VIN_RANGE { get { return mGet(0x08); } set { mSet(0x08, value); } }

        public eMfrPhase3880 PHASE
        {
            get { return (eMfrPhase3880)(mDataValue.ByteValue & PHASE_MASK); }
            // Keeps bits 7..3 and replaces bits 2..0. Byte 0x95 with PHASE 3 becomes 0x90 | 0x03 =
            // 0x93, and a phase above 7 is cut to its low three bits.
            set { mDataValue.ByteValue = (byte)((mDataValue.ByteValue & ~PHASE_MASK) | ((int)value & PHASE_MASK)); }
        }

        private bool mGet(byte mask) { return (mDataValue.ByteValue & mask) != 0; }
        /// <summary>
        /// Sets or clears only the masked bit. Byte 0x12 with mask 0x40 set becomes 0x52; with it
        /// cleared, 0x12 stays 0x12.
        /// </summary>
        private void mSet(byte mask, bool value) { mDataValue.ByteValue = (byte)(value ? (mDataValue.ByteValue | mask) : (mDataValue.ByteValue & ~mask)); }

        public override string ToString()
        {
            // For example, byte 0x52 gives the text for phase 2, then USE_CH0_VOUT_LOW_RANGE and
            // SHARE_CLOCK_ENABLE, joined by commas.
            var parts = new List<string> { PHASE.ToString() };
            if (CONNECT_CH1_VFB_TO_CH0_DIFFERENTIAL_VFB) parts.Add("CONNECT_CH1_VFB_TO_CH0_DIFFERENTIAL_VFB");
            if (USE_CH0_VOUT_LOW_RANGE) parts.Add("USE_CH0_VOUT_LOW_RANGE");
            if (USE_CH1_VOUT_LOW_RANGE) parts.Add("USE_CH1_VOUT_LOW_RANGE");
            if (SHARE_CLOCK_ENABLE) parts.Add("SHARE_CLOCK_ENABLE");
            if (VIN_RANGE) parts.Add("VIN_RANGE");
            return string.Join(", ", parts.ToArray());
        }
    }
}
