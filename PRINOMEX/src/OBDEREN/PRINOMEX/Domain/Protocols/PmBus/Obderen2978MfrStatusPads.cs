/*
 * Decodes a 16-bit Obderen2978 pad-status register value into named pad flags and a text summary
 * of faults. It works the same way as Obderen2974MfrStatusPads, but with four FAULTB pads instead
 * of two. Create casts the UInt16 into the eStatusPads flags enum, each property tests one bit via
 * mBitsSet, and AnyFaults, AnyWarns and FaultList combine those properties. Drive bits stay 1
 * while the chip is not pulling a pad low, so a clear bit is what gets reported. ToString returns
 * FaultList, which is empty when no checked bit is clear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class Obderen2978MfrStatusPads
    {
        /// <summary>
        /// Snapshot of the register, assigned only in Create.
        /// </summary>
        eStatusPads mStatusPads;

        /// <summary>
        /// Private, so Create is the only way to build an instance.
        /// </summary>
        Obderen2978MfrStatusPads(){}

        /// <summary>
        /// Needs every bit in mask to be set, not just one of them.
        /// </summary>
        bool mBitsSet(eStatusPads mask){return ((this.mStatusPads & mask) == mask);}

        /// <summary>
        /// No masking is done, and every one of the 16 bits maps to a named flag, so no bit is
        /// reserved. For example, 0xFC0F sets all drive bits and all four FAULTB pad bits, which
        /// gives an empty FaultList and false for both AnyFaults and AnyWarns.
        /// </summary>
        public static Obderen2978MfrStatusPads Create(UInt16 b){return new Obderen2978MfrStatusPads(){mStatusPads=(eStatusPads)b};}

        #region Faults

        /// <summary>
        /// A _DG property is true when the pad is not driven low by this chip; false means the chip
        /// is pulling the pad down.
        /// </summary>
        public bool PWRGDB_DG { get { return this.mBitsSet(eStatusPads.PWRGDB_DRIVE); } }
        public bool ALERT_DG { get { return this.mBitsSet(eStatusPads.ALERTB_DRIVE); } }
        public bool SET_FAULTB00_DG { get { return this.mBitsSet(eStatusPads.FAULTB00_DRIVE); } }
        public bool SET_FAULTB01_DG { get { return this.mBitsSet(eStatusPads.FAULTB01_DRIVE); } }
        /// <summary>
        /// The FAULTB10 and FAULTB11 drive bits sit at 0x0800 and 0x0400, the positions that hold
        /// reserved bits in the Obderen2974 layout.
        /// </summary>
        public bool SET_FAULTB10_DG { get { return this.mBitsSet(eStatusPads.FAULTB10_DRIVE); } }
        public bool SET_FAULTB11_DG { get { return this.mBitsSet(eStatusPads.FAULTB11_DRIVE); } }

        /// <summary>
        /// ASEL3 down to ASEL0 read 0x200, 0x100, 0x080 and 0x040, that is ASEL1_1, ASEL1_0,
        /// ASEL0_1 and ASEL0_0.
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
        public bool FAULTB00_PR { get { return this.mBitsSet(eStatusPads.FAULTB00); } }
        public bool FAULTB01_PR { get { return this.mBitsSet(eStatusPads.FAULTB01); } }
        public bool FAULTB10_PR { get { return this.mBitsSet(eStatusPads.FAULTB10); } }
        public bool FAULTB11_PR { get { return this.mBitsSet(eStatusPads.FAULTB11); } }

        /// <summary>
        /// True if ALERTB or any of the four FAULTB pads is driven low by this chip; the PWRGD
        /// drive bit counts toward AnyWarns instead.
        /// </summary>
        public bool AnyFaults {get { return (!this.ALERT_DG || !this.SET_FAULTB00_DG || !this.SET_FAULTB01_DG || !this.SET_FAULTB10_DG || !this.SET_FAULTB11_DG);} }
        /// <summary>
        /// True if any FAULTB pad reads 0 or PWRGD is driven low. A FAULTB pad held low while its
        /// drive bit is 1 raises this flag but leaves AnyFaults false.
        /// </summary>
        public bool AnyWarns {get { return (!this.FAULTB00_PR || !this.FAULTB01_PR || !this.FAULTB10_PR || !this.FAULTB11_PR || !this.PWRGDB_DG);} }
        #endregion

        /// <summary>
        /// One flag per register bit, from highest to lowest. The attributes supply the text for a
        /// 1 and a 0, plus a colour attribute, for each bit.
        /// </summary>
        [Flags]
        public enum eStatusPads
        {
            /// <summary>
            /// Warn-when-low, in line with PWRGDB_DG feeding AnyWarns.
            /// </summary>
            [BooleanColorsWarnWhenLo]
            [BooleanDescriptions("0x1 (PWRGD pad is NOT being driven low by this chip)","0x0 (PWRGD pad IS being driven low by this chip)")]
            PWRGDB_DRIVE = 0x8000, 
            [BooleanDescriptions("0x1 (ALERTB pad is NOT being driven low by this chip)", "0x0 (ALERTB pad IS being driven low by this chip)")]
            [BooleanColorsBadWhenLo]
            ALERTB_DRIVE = 0x4000, 
            [BooleanColorsBadWhenLo]
            [BooleanDescriptions("0x1 (FAULTB00 pad is NOT being driven low by this chip)","0x0 (FAULTB00 pad IS being driven low by this chip)")]
            FAULTB00_DRIVE = 0x2000,
            [BooleanColorsBadWhenLo]
            [BooleanDescriptions("0x1 (FAULTB01 pad is NOT being driven low by this chip)","0x0 (FAULTB01 pad IS being driven low by this chip)")]
            FAULTB01_DRIVE = 0x1000, 
            [BooleanColorsBadWhenLo]
            [BooleanDescriptions("0x1 (FAULTB10 pad is NOT being driven low by this chip)","0x0 (FAULTB10 pad IS being driven low by this chip)")]
            FAULTB10_DRIVE = 0x800, 
            [BooleanDescriptions("0x1 (FAULTB11 pad is NOT being driven low by this chip)","0x0 (FAULTB11 pad IS being driven low by this chip)")]
            [BooleanColorsBadWhenLo]
            FAULTB11_DRIVE = 0x400, 
            /// <summary>
            /// The address-select bits carry only the raw bit value as text.
            /// </summary>
            [BooleanColorsSignalPadBit]
            [BooleanDescriptions("0x1", "0x0")]
            ASEL1_1 = 0x200,
            [BooleanColorsSignalPadBit]
            [BooleanDescriptions("0x1","0x0")]
            ASEL1_0 = 0x100,
            [BooleanDescriptions("0x1", "0x0")]
            [BooleanColorsSignalPadBit]
            ASEL0_1 = 0x080, 
            [BooleanDescriptions("0x1", "0x0")]
            [BooleanColorsSignalPadBit]
            ASEL0_0 = 0x040, 
            [BooleanDescriptions("0x1 (Logic 1 detected on CONTROL1 pad)","0x0 (Logic 0 detected on CONTROL1 pad)")]
            [BooleanColorsSignalPadBit]
            CONTROL1 = 0x020,
            [BooleanColorsSignalPadBit]
            [BooleanDescriptions("0x1 (Logic 1 detected on CONTROL0 pad)","0x0 (Logic 0 detected on CONTROL0 pad)")]
            CONTROL0 = 0x010, 
            /// <summary>
            /// The FAULTB pad-level bits fill the low nibble, 0x8 down to 0x1, in the same 00, 01,
            /// 10, 11 order as the drive bits at 0x2000 down to 0x400.
            /// </summary>
            [BooleanColorsBadWhenLo]
            [BooleanDescriptions("0x1 (Logic 1 detected on FAULTB00 pad)","0x0 (Logic 0 detected on FAULTB00 pad)")]
            FAULTB00 = 0x008, 
            [BooleanDescriptions("0x1 (Logic 1 detected on FAULTB01 pad)","0x0 (Logic 0 detected on FAULTB01 pad)")]
            [BooleanColorsBadWhenLo]
            FAULTB01 = 0x004, 
            [BooleanColorsBadWhenLo]
            [BooleanDescriptions("0x1 (Logic 1 detected on FAULTB10 pad)","0x0 (Logic 0 detected on FAULTB10 pad)")]
            FAULTB10 = 0x02, 
            [BooleanDescriptions("0x1 (Logic 1 detected on FAULTB11 pad)","0x0 (Logic 0 detected on FAULTB11 pad)")]
            [BooleanColorsBadWhenLo]
            FAULTB11 = 0x01, 
        };

        /// <summary>
        /// Collects the pads this chip drives low first, then the FAULTB pads read as 0. Each group
        /// is written only when it has entries, and the two are joined directly with no separator.
        /// For 0xF40D, FAULTB10_DRIVE (0x800) and FAULTB10 (0x2) are clear, so the result is
        /// "Driving Lo: {FAULTB10}Asserted Lo: {FAULTB10}".
        /// </summary>
        string FaultList { get {
            string rval=string.Empty;
            List<string> rvalList = new List<string>();
            List<string> rvalList2 = new List<string>();
            // The drive group uses pad names such as "PWRGD_DRIVE" and "FAULTB00", not the enum
            // member names.
            if( ! this.PWRGDB_DG )
                rvalList.Add("PWRGD_DRIVE");
            if( ! this.ALERT_DG)
                rvalList.Add("ALERTB_DRIVE");
            if( ! this.SET_FAULTB00_DG)
                rvalList.Add("FAULTB00");
            if( ! this.SET_FAULTB01_DG)
                rvalList.Add("FAULTB01");
            if( ! this.SET_FAULTB10_DG)
                rvalList.Add("FAULTB10");
            if( ! this.SET_FAULTB11_DG)
                rvalList.Add("FAULTB11");

            // CONTROL and ASEL bits are never part of the summary.
            if(!this.FAULTB00_PR)
                rvalList2.Add("FAULTB00");
            if(!this.FAULTB01_PR)
                rvalList2.Add("FAULTB01");
            if(!this.FAULTB10_PR)
                rvalList2.Add("FAULTB10");
            if(!this.FAULTB11_PR)
                rvalList2.Add("FAULTB11");

            StringBuilder sb = new StringBuilder();

            // If we found any def. faults
            if(rvalList.Count>0)
            {
                // The doubled braces print literal braces around the comma-joined names.
                sb.AppendFormat("Driving Lo: {{{0}}}", string.Join(", ", rvalList.ToArray()));
            }

            // If we found any FaultBs
            if(rvalList2.Count>0)
            {
                sb.AppendFormat("Asserted Lo: {{{0}}}", string.Join(", ", rvalList2.ToArray()));
            }

            rval = sb.ToString();

            return rval;
        } }
        /// <summary>
        /// Gives the empty string, not null, when nothing is flagged.
        /// </summary>
        public override string ToString()
        {
            return FaultList;
        }
    }
}
