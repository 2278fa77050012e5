/*
 * Decodes a one-byte status value into named boolean flags and folds the set flags into an
 * eChannelFaults value. Create stores the byte as eStatusCml flags, and each property tests one
 * bit. GetChannelFaults, which ToString also uses, translates seven of the eight bits and leaves
 * out Reserved.
 */
using System;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class StatusCml
    {
        /// <summary>
        /// One member per bit, from 0x80 down to 0x01, so every byte value casts to a combination
        /// of named members.
        /// </summary>
        [Flags]
        public enum eStatusCml
        { 
            INVALID_OR_UNSUPPORTED_COMMAND = 0x80,
            INVALID_OR_UNSUPPORTED_DATA    = 0x40,
            PEC_FAILED                     = 0x20,
            MEMORY_FAULT                   = 0x10,
            PROCESSOR_FAULT                = 0x08,
            Reserved                       = 0x04,
            OTHER_COM_FAULT                = 0x02,
            OTHER_UNKNOWN_FAULT            = 0x01
        }


        eStatusCml mStatusCml;


        StatusCml() { }

        /// <summary>
        /// True only when every bit in mask is set. Each caller passes a single bit, so in practice
        /// this is a plain bit test.
        /// </summary>
        private bool mBitsSet(eStatusCml mask)
        {
            return ((this.mStatusCml & mask) == mask);
        }

        public static StatusCml Create(Byte b)
        {
            return new StatusCml() { mStatusCml = (eStatusCml)b };
        }

        public bool InvalidOrUnsupportedCommandReceived { get { return mBitsSet(eStatusCml.INVALID_OR_UNSUPPORTED_COMMAND); } }
        public bool InvalidOrUnsupportedDataReceived { get { return mBitsSet(eStatusCml.INVALID_OR_UNSUPPORTED_DATA); } }
        public bool PacketErrorCheckFailed { get { return mBitsSet(eStatusCml.PEC_FAILED); } }
        public bool MemoryFaultDetected { get { return mBitsSet(eStatusCml.MEMORY_FAULT); } }
        public bool ProcessorFaultDetected { get { return mBitsSet(eStatusCml.PROCESSOR_FAULT); } }
        /// <summary>
        /// The Reserved bit still makes AnyFaults true, but it has no counterpart in
        /// GetChannelFaults.
        /// </summary>
        public bool Reserved { get { return mBitsSet(eStatusCml.Reserved); } }
        public bool OtherCommFault { get { return mBitsSet(eStatusCml.OTHER_COM_FAULT); } }
        public bool OtherMemoryOrLogicFault { get { return mBitsSet(eStatusCml.OTHER_UNKNOWN_FAULT); } }
        /// <summary>
        /// True for any nonzero byte. A byte of 0x04 therefore makes AnyFaults true while
        /// GetChannelFaults returns None.
        /// </summary>
        public bool AnyFaults { get { return mStatusCml != 0; } }
        public override string ToString()
        {
            eChannelFaults faults = GetChannelFaults();
            return faults.ToString();
        }

        /// <summary>
        /// Each set bit ORs in its own flag, so the order of the checks does not change the result.
        /// For example, 0xA0 gives CML_INVALID_COMMAND | CML_PEC_FAILED.
        /// </summary>
        public eChannelFaults GetChannelFaults()
        {
            eChannelFaults faults = eChannelFaults.None;

            if (InvalidOrUnsupportedCommandReceived)
            {
                faults = faults | eChannelFaults.CML_INVALID_COMMAND;
            }


            if (InvalidOrUnsupportedDataReceived)
            {
                faults = faults | eChannelFaults.CML_INVALID_DATA;
            }

            if (MemoryFaultDetected)
            {
                faults = faults | eChannelFaults.CML_MEMORY_FAULT;
            }

            if (OtherCommFault)
            {
                faults = faults | eChannelFaults.CML_OTHER_COM_FAULT;
            }

            if (OtherMemoryOrLogicFault)
            {
                faults = faults | eChannelFaults.CML_OTHER_MEMORY_LOGIC_FAULT;
            }

            if (PacketErrorCheckFailed)
            {
                faults = faults | eChannelFaults.CML_PEC_FAILED;
            }

            if (ProcessorFaultDetected)
            {
                faults = faults | eChannelFaults.CML_PROCESSOR_FAULT;
            }

            return faults;
        }
    }
}
