/*
 * Decodes a 16-bit Obderen2974 pad-status register value into named pad flags and a short text
 * summary of faults. Create casts the raw UInt16 straight into the eStatusPads flags enum and
 * stores it. Each boolean property then tests one bit through mBitsSet, and no other state is
 * shared. The *_DRIVE bits read 1 while the chip is not pulling a pad low, so AnyFaults, AnyWarns
 * and FaultList treat a clear bit as the problem case. ToString returns FaultList, which is empty
 * when none of the checked bits are clear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class Obderen2974MfrStatusPads
    {
        /// <summary>
        /// Raw register bits. Only Create assigns this field and nothing changes it afterwards, so
        /// each instance is a fixed snapshot.
        /// </summary>
        eStatusPads mStatusPads;

        /// <summary>
        /// Private, so instances can only come from Create.
        /// </summary>
        Obderen2974MfrStatusPads() {}

        /// <summary>
        /// True only when every bit of mask is set. The masks used here are single bits, so this is
        /// a plain bit test, but a multi-bit mask would need all of its bits at 1.
        /// </summary>
        bool mBitsSet(eStatusPads mask) { return ((this.mStatusPads & mask) == mask); }

        /// <summary>
        /// The cast does no masking, so all 16 input bits are kept, including RESERVED_11 and
        /// RESERVED_10. For example, Create(0xB00C) stores PWRGDB_DRIVE, FAULTB0_DRIVE,
        /// FAULTB1_DRIVE, FAULTB0 and FAULTB1 as set, with ALERTB_DRIVE clear.
        /// </summary>
        public static Obderen2974MfrStatusPads Create(UInt16 b) { return new Obderen2974MfrStatusPads() { mStatusPads = (eStatusPads)b }; }

        #region Faults

        /// <summary>
        /// A _DG property is true when the pad is NOT being driven low, going by the enum
        /// descriptions, so false means this chip is pulling that pad down.
        /// </summary>
        public bool PWRGDB_DG { get { return this.mBitsSet(eStatusPads.PWRGDB_DRIVE); } }
        public bool ALERT_DG { get { return this.mBitsSet(eStatusPads.ALERTB_DRIVE); } }
        public bool SET_FAULTB0_DG { get { return this.mBitsSet(eStatusPads.FAULTB0_DRIVE); } }
        public bool SET_FAULTB1_DG { get { return this.mBitsSet(eStatusPads.FAULTB1_DRIVE); } }

        /// <summary>
        /// ASEL3 down to ASEL0 read bits 0x0200, 0x0100, 0x0080 and 0x0040 in that order, so ASEL3
        /// is ASEL1_1 and ASEL0 is ASEL0_0.
        /// </summary>
        public bool ASEL3 { get { return this.mBitsSet(eStatusPads.ASEL1_1); } }
        public bool ASEL2 { get { return this.mBitsSet(eStatusPads.ASEL1_0); } }
        public bool ASEL1 { get { return this.mBitsSet(eStatusPads.ASEL0_1); } }
        public bool ASEL0 { get { return this.mBitsSet(eStatusPads.ASEL0_0); } }

        /// <summary>
        /// _PR properties give the logic level detected on each pad, with true meaning a 1.
        /// </summary>
        public bool CONTROL1_PR { get { return this.mBitsSet(eStatusPads.CONTROL1); } }
        public bool CONTROL0_PR { get { return this.mBitsSet(eStatusPads.CONTROL0); } }
        public bool FAULTB0_PR { get { return this.mBitsSet(eStatusPads.FAULTB0); } }
        public bool FAULTB1_PR { get { return this.mBitsSet(eStatusPads.FAULTB1); } }
        public bool CONTROL2_PR { get { return this.mBitsSet(eStatusPads.CONTROL2); } }
        public bool CONTROL3_PR { get { return this.mBitsSet(eStatusPads.CONTROL3); } }

        /// <summary>
        /// True if the chip drives ALERTB, FAULTB0 or FAULTB1 low; the PWRGD drive bit counts
        /// toward AnyWarns instead. For 0xB00C, ALERT_DG is false, so this is true while AnyWarns
        /// is false.
        /// </summary>
        public bool AnyFaults { get { return (!this.ALERT_DG || !this.SET_FAULTB0_DG || !this.SET_FAULTB1_DG); } }
        /// <summary>
        /// True if a FAULTB pad reads 0 or PWRGD is being driven low. An input of 0 makes both this
        /// and AnyFaults true.
        /// </summary>
        public bool AnyWarns { get { return (!this.FAULTB0_PR || !this.FAULTB1_PR || !this.PWRGDB_DG); } }
        #endregion

        /// <summary>
        /// Bit layout of the register, one flag per bit from 0x8000 down to 0x0001. For each bit,
        /// the attributes give the text for a 1, then the text for a 0, plus a colour attribute.
        /// </summary>
        [Flags]
        public enum eStatusPads
        {
            /// <summary>
            /// Marked warn-when-low rather than bad-when-low, in line with PWRGDB_DG feeding
            /// AnyWarns rather than AnyFaults.
            /// </summary>
            [BooleanColorsWarnWhenLo]
            [BooleanDescriptions("0x1 (PWRGD pad is NOT being driven low by this chip)","0x0 (PWRGD pad IS being driven low by this chip)")]
            PWRGDB_DRIVE = 0x8000, 
            [BooleanDescriptions("0x1 (ALERTB pad is NOT being driven low by this chip)", "0x0 (ALERTB pad IS being driven low by this chip)")]
            [BooleanColorsBadWhenLo]
            ALERTB_DRIVE = 0x4000, 
            [BooleanColorsBadWhenLo]
            [BooleanDescriptions("0x1 (FAULTB0 pad is NOT being driven low by this chip)","0x0 (FAULTB0 pad IS being driven low by this chip)")]
            FAULTB0_DRIVE = 0x2000,
            [BooleanColorsBadWhenLo]
            [BooleanDescriptions("0x1 (FAULTB1 pad is NOT being driven low by this chip)","0x0 (FAULTB1 pad IS being driven low by this chip)")]
            FAULTB1_DRIVE = 0x1000, 
            /// <summary>
            /// The reserved bits carry an inert colour attribute, and no property reads them.
            /// </summary>
            [BooleanColorsInertBit]
            [BooleanDescriptions("0x1 (Reserved)", "0x0 (Reserved)")]
            RESERVED_11 = 0x0800,
            [BooleanDescriptions("0x1 (Reserved)", "0x0 (Reserved)")]
            [BooleanColorsInertBit]
            RESERVED_10 = 0x0400,
            /// <summary>
            /// The address-select bits have no descriptive text beyond the raw bit value.
            /// </summary>
            [BooleanColorsSignalPadBit]
            [BooleanDescriptions("0x1","0x0")]
            ASEL1_1 = 0x0200,
            [BooleanColorsSignalPadBit]
            [BooleanDescriptions("0x1","0x0")]
            ASEL1_0 = 0x0100,
            [BooleanColorsSignalPadBit]
            [BooleanDescriptions("0x1","0x0")]
            ASEL0_1 = 0x0080, 
            [BooleanColorsSignalPadBit]
            [BooleanDescriptions("0x1","0x0")]
            ASEL0_0 = 0x0040, 
            [BooleanColorsSignalPadBit]
            [BooleanDescriptions("0x1 (Logic 1 detected on CONTROL1 pad)","0x0 (Logic 0 detected on CONTROL1 pad)")]
            CONTROL1 = 0x0020,
            [BooleanColorsSignalPadBit]
            [BooleanDescriptions("0x1 (Logic 1 detected on CONTROL0 pad)","0x0 (Logic 0 detected on CONTROL0 pad)")]
            CONTROL0 = 0x0010, 
            /// <summary>
            /// These are pad-level bits, unlike the FAULTB*_DRIVE bits above, which say whether
            /// this chip itself drives the pad.
            /// </summary>
            [BooleanColorsBadWhenLo]
            [BooleanDescriptions("0x1 (Logic 1 detected on FAULTB0 pad)","0x0 (Logic 0 detected on FAULTB0 pad)")]
            FAULTB0 = 0x0008, 
            [BooleanColorsBadWhenLo]
            [BooleanDescriptions("0x1 (Logic 1 detected on FAULTB1 pad)","0x0 (Logic 0 detected on FAULTB1 pad)")]
            FAULTB1 = 0x0004, 
            [BooleanColorsSignalPadBit]
            [BooleanDescriptions("0x1 (Logic 1 detected on CONTROL2 pad)","0x0 (Logic 0 detected on CONTROL2 pad)")]
            CONTROL2 = 0x0002,
            [BooleanColorsSignalPadBit]
            [BooleanDescriptions("0x1 (Logic 1 detected on CONTROL3 pad)","0x0 (Logic 0 detected on CONTROL3 pad)")]
            CONTROL3 = 0x0001,
        };

        /// <summary>
        /// Builds the summary from two groups: pads this chip drives low, then FAULTB pads read as
        /// low. Each group is written only if it is non-empty, and the two are appended back to
        /// back with no separator. For 0xA008 the result is "Driving Lo: {ALERTB_DRIVE,
        /// FAULTB1}Asserted Lo: {FAULTB1}".
        /// </summary>
        string FaultList {
            get{
                string rval=string.Empty;
                List<string> rvalList = new List<string>();
                List<string> rvalList2 = new List<string>();
                // The drive group uses pad names such as "PWRGD_DRIVE" and "FAULTB0", not the enum
                // member names, so the output text differs from FAULTB0_DRIVE.
                if( ! this.PWRGDB_DG )
                    rvalList.Add("PWRGD_DRIVE");
                if( ! this.ALERT_DG)
                    rvalList.Add("ALERTB_DRIVE");
                if( ! this.SET_FAULTB0_DG)
                    rvalList.Add("FAULTB0");
                if( ! this.SET_FAULTB1_DG)
                    rvalList.Add("FAULTB1");

                // Only the FAULTB pads are checked here; CONTROL and ASEL levels never enter the
                // summary.
                if(!this.FAULTB0_PR)
                    rvalList2.Add("FAULTB0");
                if(!this.FAULTB1_PR)
                    rvalList2.Add("FAULTB1");

                StringBuilder sb = new StringBuilder();

                // If we found any def. faults
                if(rvalList.Count>0)
                {
                    // The doubled braces in the format string print a literal { and } around the
                    // comma-joined list.
                    sb.AppendFormat("Driving Lo: {{{0}}}", string.Join(", ", rvalList.ToArray()));
                }

                // If we found any FaultBs
                if(rvalList2.Count>0)
                {
                    sb.AppendFormat("Asserted Lo: {{{0}}}", string.Join(", ", rvalList2.ToArray()));
                }

                rval = sb.ToString();

                return rval;
            }
        }

        /// <summary>
        /// Gives the empty string, not null, when nothing is flagged.
        /// </summary>
        public override string ToString() { return FaultList; }
    }
}
