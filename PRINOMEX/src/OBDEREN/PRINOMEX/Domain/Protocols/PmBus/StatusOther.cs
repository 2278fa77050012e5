/*
 * Wraps a one-byte status value and exposes five of its bits as read-only booleans. Instances come
 * only from Create, which stores the byte unchanged as eStatusOther flags.
 */
using System;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class StatusOther
    {
        [Flags]
        public enum eStatusOther
        { 
            /// <summary>
            /// Bits 0x80, 0x40 and 0x01 are named reserved and have no property, so they are stored
            /// but never reported.
            /// </summary>
            Reserved2 = 0x80,
            Reserved1 = 0x40,
            InputAFuseFault = 0x20,
            InputBFuseFault = 0x10,
            InputAOringDeviceFault = 0x08,
            InputBOringDeviceFault = 0x04,
            OutputOringDeviceFault = 0x02,
            Reserved0 = 0x01
        }


        eStatusOther mStatusOther;


        StatusOther() { }

        private bool mBitsSet(eStatusOther mask)
        {
            // True only when every bit in mask is set. Each property passes a single bit.
            return ((this.mStatusOther & mask) == mask);
        }

        public static StatusOther Create(Byte b)
        {
            return new StatusOther() { mStatusOther = (eStatusOther)b };
        }

        public bool InputAFuseFault { get { return mBitsSet(eStatusOther.InputAFuseFault); } }
        public bool InputBFuseFault { get { return mBitsSet(eStatusOther.InputBFuseFault); } }
        public bool InputAOringDeviceFault { get { return mBitsSet(eStatusOther.InputAOringDeviceFault); } }
        public bool InputBOringDeviceFault { get { return mBitsSet(eStatusOther.InputBOringDeviceFault); } }
        public bool OutputOringDeviceFault { get { return mBitsSet(eStatusOther.OutputOringDeviceFault); } }
    }
}
