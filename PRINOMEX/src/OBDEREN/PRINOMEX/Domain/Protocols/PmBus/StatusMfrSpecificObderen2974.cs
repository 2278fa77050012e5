using OBDEREN.PRINOMEX.PropertyStuff;
using System;
using VisualHint.SmartPropertyGrid;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Same layout and logic as the 2978 decoder; a change to one should be made in both.
    /// </summary>
    public class StatusMfrSpecificObderen2974
    {
        [Flags]
        public enum eStatusMfrSpecific
        {
            [BooleanColorsBadWhenHi]
            [BooleanDescriptions("0x1 (A VOUT discharge fault occurred while attempting to enter the ON State)", "0x0 (NO VOUT discharge fault has occured)")]
            DISCHARGE_FAULT = 0x80,


            [BooleanColorsWarnWhenHi]
            [BooleanDescriptions("0x1 (FAULTBz1 response occurred : Press F1 to for more detail...)", "0x0 (No FAULTBz1 response occurred)")]
            FAULT1_IN = 0x40,


            [BooleanColorsWarnWhenHi]
            [BooleanDescriptions("0x1 (FAULTBz0 response occurred : Press F1 to for more detail...)", "0x0 (No FAULTBz0 response occurred)")]
            FAULT0_IN = 0x20, 


            [BooleanColorsNiceWhenHi]
            [BooleanDescriptions("0x1 (Servo target has been reached)", "0x0 (Servo target has NOT been reached)")]
            SERVO_TARGET_REACHED = 0x10,


            [BooleanColorsNiceWhenHi]
            [BooleanDescriptions("0x1 (DAC is connected and driving VDACP pin)", "0x0 (DAC is NOT Connected to VDACP pin)")]
            DAC_CONNECTED = 0x08,


            [BooleanColorsBadWhenHi]
            [BooleanDescriptions("0x1 (A previous servo operation terminated with maximum or minimum DAC value.)", "0x0 (DAC is NOT Saturated)")]
            DAC_SATURATED = 0x04,


            [BooleanColorsBadWhenHi]
            [BooleanDescriptions("0x1 (VIN_EN has been deasserted due to a fault)", "0x0 (VIN_EN has NOT been deasserted due to a fault)")]
            VIEN_FAULTED_OFF = 0x02,


            [BooleanColorsBadWhenHi]
            [BooleanDescriptions("0x1 (A watchdog fault has occurred)", "0x0 (NO watchdog fault has occurred)")]
            WATCHDOG_FAULT = 0x01

        }



        /// <summary>
        /// The FAULTBz inputs are warnings; they are kept out of _faultBits so AnyFaults ignores
        /// them.
        /// </summary>
        const eStatusMfrSpecific _warnBits = eStatusMfrSpecific.FAULT1_IN | eStatusMfrSpecific.FAULT0_IN;

        /// <summary>
        /// The two status bits that are normal when high are left out, so their being set never
        /// counts as a fault.
        /// </summary>
        const eStatusMfrSpecific _faultBits = eStatusMfrSpecific.DISCHARGE_FAULT
                                            | eStatusMfrSpecific.DAC_SATURATED
                                            | eStatusMfrSpecific.VIEN_FAULTED_OFF
                                            | eStatusMfrSpecific.WATCHDOG_FAULT;


        eStatusMfrSpecific mStatusMfrSpecific;

        StatusMfrSpecificObderen2974() { }

        private bool mBitsSet(eStatusMfrSpecific mask)
        {
            return ((this.mStatusMfrSpecific & mask) == mask);
        }

        public static StatusMfrSpecificObderen2974 Create(Byte b)
        {
            return new StatusMfrSpecificObderen2974() { mStatusMfrSpecific = (eStatusMfrSpecific)b };
        }

        public override string ToString()
        {
            // Hex byte plus [Flags] names, e.g. 0x30 gives "(0x30) FAULT0_IN,
            // SERVO_TARGET_REACHED".
            return string.Format("(0x{0:X2}) {1}", (UInt32)mStatusMfrSpecific, mStatusMfrSpecific.ToString());
        }

        #region WARN BITS

        /// <summary>
        /// Grouped under warn bits, yet DISCHARGE_FAULT is part of _faultBits and so reports
        /// through AnyFaults.
        /// </summary>
        public Boolean Discharge { get { return mBitsSet(eStatusMfrSpecific.DISCHARGE_FAULT); } }
        /*
            W_vout = Discharge (0x78[7]) Discharge is high whenever the controller
            triggers an undervoltage warning when attempting to enter the
            ON state. The undervoltage warning results when the output
            voltage is too high and the power controller doesnt
            have enough excess current to discharge the output capacitors.
            This undervoltage warning is not reported in 0x7A and 0x79,
            only in the Manufacturer specific fault register
        */

        [PropertyValueDisplayedAs("0x1 (This channel is driving Fault1)", "0x0 (This channel is NOT driving Fault1)")]
        public Boolean Fault1_In { get { return mBitsSet(eStatusMfrSpecific.FAULT1_IN); } }

        [PropertyValueDisplayedAs("0x1 (This channel is driving Fault0)", "0x0 (This channel is NOT driving Fault0)")]
        public Boolean Fault0_In { get { return mBitsSet(eStatusMfrSpecific.FAULT0_IN); } }

        #endregion
        #region FAULT BITS

        public Boolean ServoTargetReached { get { return mBitsSet(eStatusMfrSpecific.SERVO_TARGET_REACHED); } }

        [PropertyValueDisplayedAs("0x1 (DAC is Connected)", "0x0 (DAC is not Connected)")]
        public Boolean MfrDacConnected { get { return mBitsSet(eStatusMfrSpecific.DAC_CONNECTED); } }

        [PropertyValueDisplayedAs("0x1 (DAC is Saturated)", "0x0 (DAC is not Saturated)")]
        public Boolean MfrDacSaturated { get { return mBitsSet(eStatusMfrSpecific.DAC_SATURATED); } }

        [PropertyValueDisplayedAs("0x1 (Vinen Disabled due to an OV/UV Fault)", "0x0")]
        public Boolean MfrVienFaultedOff { get { return mBitsSet(eStatusMfrSpecific.VIEN_FAULTED_OFF); } }
        

        public Boolean WatchdogFault { get { return mBitsSet(eStatusMfrSpecific.WATCHDOG_FAULT); } }
        /*
          W_mfr_dac_connected = DAC Connected (0x78[3]) DAC Connected goes high after a servo command is issued to VDACP pin
         
          W_mfr_dac_saturated = DAC Saturated (0x78[2]) DAC Saturated indicates that the previous servo operation terminated
                                                        because DAC code maximum or minimum was reached
         
          W_mfr_vien_faulted_off = VINEN Faulted Off (0x78[1]) VINEN Faulted Off indicates that the power to the converter has 
                                                                been deasserted due to a fault on VOUT, VIN or the power
                                                                controller temperature.
         
            W_watchdog_fault = Watchdog Fault (0x78[0]) The programmable watchdog timer has tripped.
                                                        This fault bit is only valid when the watchdog timer is active
        */

        #endregion

        public Boolean AnyFaults { get { return (this.mStatusMfrSpecific & _faultBits) != 0; } }

        public Boolean AnyWarns
        {
            get
            {

                // True when either FAULTBz bit is set.
                Boolean anyWarns = (byte)(mStatusMfrSpecific & _warnBits) != 0;

                return anyWarns;

            }
        }


        /// <summary>
        /// The four fault bits and the two FAULTBz bits map to eChannelFaults; the servo and
        /// DAC-connected bits are left out.
        /// </summary>
        public eChannelFaults GetChannelFaults()
        {

            eChannelFaults faults = eChannelFaults.None;

            if (WatchdogFault)
            {
                faults = faults | eChannelFaults.WATCHDOG_FAULT;
            }

            if (MfrDacSaturated)
            {
                faults = faults | eChannelFaults.DAC_SATURATED;
            }


            if (MfrVienFaultedOff)
            {
                faults = faults | eChannelFaults.VINEN_FAULTED_OFF;
            }

            if (Discharge)
            {
                faults = faults | eChannelFaults.DISCHARGE_FAULT;
            }


            if (Fault0_In)
            {
                faults = faults | eChannelFaults.FAULT0_IN;
            }


            if (Fault1_In)
            {
                faults = faults | eChannelFaults.FAULT1_IN;
            }


            return faults;
        }


    }
}
