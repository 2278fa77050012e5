/*
 * Decodes a 16-bit PMBus status word given as an SmBusWord. The low byte becomes a StatusByte, and
 * the high byte is kept raw and tested bit by bit by the upper-case properties.
 * AnyFaultBesidesOutputDisabled and FaultSummary combine both halves. Both of them first check the
 * low byte and treat the word as clean when that byte shows neither a fault nor OFF.
 */
using Linear.Common.PmbusNumLib;
using OBDEREN.PRINOMEX.Domain.Protocols.SmBus;


namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class QuanelinPmbusStatusWord
    {
        #region Private Fields
        byte mHighByte = 0;
        StatusByte mStatusByte = null;
        #endregion


        /// <summary>
        /// Checks seven high-byte flags plus CML, TEMPERATURE and NONE_OF_THE_ABOVE from the low
        /// byte. OFF and POWER_GOOD_NEGATED are not among them, so a word with only OFF set
        /// (0x0040) yields false.
        /// </summary>
        public bool AnyFaultBesidesOutputDisabled
        {
            get
            {
                if (!mStatusByte.AnyFaults && !mStatusByte.AnyWarns)
                {
                    return false;
                }
                else
                {
                    return    VOUT_FAULTS_OR_WARNINGS
                           || UNKNOWN_FAULT_OR_WARNING
                           || OTHER
                           || MFR_SPECIFIC
                           || INPUT_FAULT_OR_WARNING
                           || IOUT_POUT_FAULT_OR_WARNING
                           || FAN_FAULT_OR_WARNING
                           || mStatusByte.Cml
                           || mStatusByte.Temperature
                           || mStatusByte.NoneOfTheAbove;
                }
            }
        }

        /// <summary>
        /// Starts from the low byte's flag names and appends each set high-byte flag in a fixed
        /// order. For example, 0x2448 gives the names for VIN_UV and OFF followed by ",
        /// FAN_FAULT_OR_WARNING, INPUT_FAULT_OR_WARNING".
        /// </summary>
        public string FaultSummary
        {
            get
            {
                if (!mStatusByte.AnyFaults && !mStatusByte.AnyWarns)
                {
                    return "No Faults";
                }
                else
                {
                    string retVal = mStatusByte.ToString();

                    if (FAN_FAULT_OR_WARNING)
                    {
                        retVal += ", FAN_FAULT_OR_WARNING";
                    }
                    if (INPUT_FAULT_OR_WARNING)
                    {
                        retVal += ", INPUT_FAULT_OR_WARNING";
                    }
                    if (IOUT_POUT_FAULT_OR_WARNING)
                    {
                        retVal += ", IOUT_POUT_FAULT_OR_WARNING";
                    }
                    if (MFR_SPECIFIC)
                    {
                        retVal += ", MFR_SPECIFIC";
                    }
                    if (OTHER)
                    {
                        retVal += ", OTHER";
                    }
                    if (POWER_GOOD_NEGATED)
                    {
                        retVal += ", POWER_GOOD_NEGATED";
                    }
                    if (UNKNOWN_FAULT_OR_WARNING)
                    {
                        retVal += ", UNKNOWN_FAULT_OR_WARNING";
                    }
                    if (VOUT_FAULTS_OR_WARNINGS)
                    {
                        retVal += ", VOUT_FAULTS_OR_WARNINGS";
                    }

                    return retVal;
                }
            }
        }

        public override string ToString()
        {
            return FaultSummary;
        }

        /// <summary>
        /// Exposes the decoded low byte, whose AnyFaults and AnyWarns gate both summary properties.
        /// </summary>
        public StatusByte StatusByte
        {
            get
            {
                return mStatusByte;
            }
        }
        public bool VOUT_FAULTS_OR_WARNINGS
        {
            get
            {
                // Bits 7 and 6 go through QuanelinNumberTransforms.BitSet. The remaining high-byte
                // flags below test the masks 32 down to 1 directly.
                return QuanelinNumberTransforms.BitSet((ushort)mHighByte, QuanelinNumberTransforms.eBit.Bit7);
            }
        }
        public bool IOUT_POUT_FAULT_OR_WARNING
        {
            get
            {
                return QuanelinNumberTransforms.BitSet((ushort)mHighByte, QuanelinNumberTransforms.eBit.Bit6);
            }
        }
        public bool INPUT_FAULT_OR_WARNING
        {
            get
            {
                return ((mHighByte & 32) == 32);
            }
        }
        public bool MFR_SPECIFIC
        {
            get
            {
                return ((mHighByte & 16) == 16);
            }
        }
        public bool POWER_GOOD_NEGATED
        {
            get
            {
                return ((mHighByte & 8) == 8);
            }
        }
        public bool FAN_FAULT_OR_WARNING
        {
            get
            {
                return ((mHighByte & 4) == 4);
            }
        }
        public bool OTHER
        {
            get
            {
                return ((mHighByte & 2) == 2);
            }
        }
        public bool UNKNOWN_FAULT_OR_WARNING
        {
            get
            {
                return ((mHighByte & 1) == 1);
            }
        }


        /// <summary>
        /// The low byte is wrapped in a StatusByte by its factory, and the high byte is copied as
        /// it is.
        /// </summary>
        public QuanelinPmbusStatusWord(SmBusWord word)
        {
            mStatusByte = PmBus.StatusByte.Create(word.LowByte);
            mHighByte = word.HighByte;
        }



    }
}
