/*
 * Holds one 16-bit MFR_CONFIG_ALL word for a device page and shows its flags as bool properties in
 * a property grid. Read replaces the held word with the one the page returns for
 * MFR_CONFIG_ALL_OBDEREN2974, and Write sends the held word back to the same command, so edits
 * made through the properties reach the device only after Write. Every property getter and setter
 * goes through mGetBit or mSetBit, which test or change one mask from eObderen2974MfrConfigAllBit
 * in the held word. Create builds an instance from a raw word without a page.
 */
using System;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    [Serializable()]
    public class QuanelinObderen2974MfrConfigAllDataValue
    {
        /// <summary>
        /// Read and Write use this page, and instances made by Create hold null here, so those two
        /// calls need an instance built with a real page.
        /// </summary>
        private IPmbusDevicePage mDevicePage;
        PmBusDataValue mDataValue = null;

        //-------------------
        public QuanelinObderen2974MfrConfigAllDataValue(IDevicePage devicePage)
        {
            mDevicePage = devicePage;
            // The value starts as a zero word, so every flag reads false until Read or Create
            // loads a real one; working modes are copied only when a page is given.
            mDataValue = PmBusDataValue.CreateWord(0);
            if (devicePage != null) { mDataValue.SetWorkingModes(devicePage.WorkingModes); }
        }

        //--------
        public void Write()
        {
            // The whole held word is sent, so bits with no property keep whatever Read or Create
            // put there.
            mDevicePage.WriteCommandValue(QuanelinPmbusCommand.MFR_CONFIG_ALL_OBDEREN2974, mDataValue);
        }
        public static QuanelinObderen2974MfrConfigAllDataValue Create(UInt16 b)
        {
            // The nested initializer writes b into the word of the mDataValue the constructor just
            // made instead of replacing that object.
            var result = new QuanelinObderen2974MfrConfigAllDataValue(null)
            {
                mDataValue = { WordValue = { EntireWord = b } }
            };
            return result;
        }
        //------
        public void Read()
        {
            // This replaces the held object instead of writing into it, so later property reads
            // and a later Write use only the word the page returned.
            mDataValue = mDevicePage.ReadCommandValue(QuanelinPmbusCommand.MFR_CONFIG_ALL_OBDEREN2974);
        }
        /// <summary>
        /// The returned value is a new word built from the current bits, not the held object, so
        /// changing it does not alter this instance.
        /// </summary>
        public PmBusDataValue PmbusDataValue {get { return PmBusDataValue.CreateWord(mDataValue.WordValue.EntireWord); } }

        //-------
        bool mGetBit(eObderen2974MfrConfigAllBit bit)
        {
            bool result;
            // The result is true only when every bit of the mask is set, which for these
            // single-bit masks means one bit; for example, word 0x0204 with control3_pol (0x0200)
            // gives 0x0200 == 0x0200, so true.
            result = ((mDataValue.WordValue.EntireWord & (UInt16)bit) == (UInt16)bit);
            return result;
        }
        //-------
        void mSetBit(eObderen2974MfrConfigAllBit bit, UInt16 value)
        {
            // Only 1 sets the bit and any other value clears it; for example, clearing pec_en
            // (0x0004) in 0x0204 ANDs with ~0x0004 and leaves 0x0200, and no other bit changes.
            if (value == 1)
            {
                mDataValue.WordValue.EntireWord = (UInt16)((UInt16)mDataValue.WordValue.EntireWord | (UInt16)bit);
            }
            else
            {
                mDataValue.WordValue.EntireWord = (UInt16)(((UInt16)mDataValue.WordValue.EntireWord) & ~(UInt16)bit);
            }
        }

        //---------------------
        [Flags()]
        public enum eObderen2974MfrConfigAllBit : int
        {
            /// <summary>
            /// RESERVED15 is 65535 - 32767 = 32768 (0x8000, bit 15), and each later member halves
            /// the one before, so the sixteen members run from bit 15 down to bit 0: RESERVED12
            /// 0x1000, pwrgd_includes_uv 0x0800, control3_pol 0x0200, fault_log_enable 0x0080,
            /// control0_pol 0x0010, pec_en 0x0004, vien_wpu_disable 0x0001. Reordering or inserting
            /// a member shifts every value after it.
            /// </summary>
            [VisualHint.SmartPropertyGrid.PropertyDisableAttribute]
            [OBDEREN.PRINOMEX.PropertyStuff.BooleanDescriptions("0x1 (Reserved)", "0x0 (Reserved)")]
            RESERVED15 = UInt16.MaxValue - UInt16.MaxValue / 2,            
            [OBDEREN.PRINOMEX.PropertyStuff.BooleanDescriptions("0x1 (Reserved)", "0x0 (Reserved)")]
            [VisualHint.SmartPropertyGrid.PropertyDisableAttribute]
            RESERVED14 = RESERVED15 / 2,
            [OBDEREN.PRINOMEX.PropertyStuff.BooleanDescriptions("0x1 (Reserved)", "0x0 (Reserved)")]
            [VisualHint.SmartPropertyGrid.PropertyDisableAttribute]
            RESERVED13 = RESERVED14 / 2,
            [OBDEREN.PRINOMEX.PropertyStuff.BooleanDescriptions("0x1 (Reserved)", "0x0 (Reserved)")]
            [VisualHint.SmartPropertyGrid.PropertyDisableAttribute]
            RESERVED12 = RESERVED13 / 2,    
            /// <summary>
            /// The first BooleanDescriptions string is the grid text for a set bit and the second
            /// for a clear bit.
            /// </summary>
            [OBDEREN.PRINOMEX.PropertyStuff.BooleanDescriptions("0x1 (POWERGOOD includes VOUT UV)", "0x0 (POWERGOOD does NOT include VOUT UV)")]
            pwrgd_includes_uv = RESERVED12 / 2,
            [OBDEREN.PRINOMEX.PropertyStuff.BooleanDescriptions("0x1 (Fast fault logging is enabled)", "0x0 (Fast fault logging is disabled)")]
            fast_fault_log = pwrgd_includes_uv / 2,
            [OBDEREN.PRINOMEX.PropertyStuff.BooleanDescriptions("0x1 (CONTROL3 is Active Hi)", "0x0 (CONTROL3 is Active Low)")]
            control3_pol = fast_fault_log / 2,
            [OBDEREN.PRINOMEX.PropertyStuff.BooleanDescriptions("0x1 (CONTROL2 is Active Hi)", "0x0 (CONTROL2 is Active Low)")]
            control2_pol = control3_pol / 2,
            [OBDEREN.PRINOMEX.PropertyStuff.BooleanDescriptions("0x1 (Will Log to NVM on Fault)", "0x0 (Will NOT Log to NVM on Fault)")]
            fault_log_enable = control2_pol / 2,
            [OBDEREN.PRINOMEX.PropertyStuff.BooleanDescriptions("0x1 (VIN_ON power-on clears FAULTS)", "0x0 (VIN_ON power-on does not affect faults)")]
            vin_on_clr_faults_en = fault_log_enable / 2,
            [OBDEREN.PRINOMEX.PropertyStuff.BooleanDescriptions("0x1 (CONTROL1 is Active Hi)", "0x0 (CONTROL1 is Active Low)")]
            control1_pol = vin_on_clr_faults_en / 2,
            [OBDEREN.PRINOMEX.PropertyStuff.BooleanDescriptions("0x1 (CONTROL0 is Active Hi)", "0x0 (CONTROL0 is Active Low)")]
            control0_pol = control1_pol / 2,
            [OBDEREN.PRINOMEX.PropertyStuff.BooleanDescriptions("0x1 (Share-clock inhibit is enabled)", "0x0 (Share-clock inhibit is disabled)")]
            vin_share_enable = control0_pol / 2,
            [OBDEREN.PRINOMEX.PropertyStuff.BooleanDescriptions("0x1 (PEC is Required)", "0x0 (PEC is NOT Required)")]
            pec_en = vin_share_enable / 2,
            [OBDEREN.PRINOMEX.PropertyStuff.BooleanDescriptions("0x1 (Multiply standard timeout by 8)", "0x0 (Use Standard PmBus Timeout)")]
            longer_pmbus_timeout = pec_en / 2,
            /// <summary>
            /// This bit has inverted sense: set disables the weak pullup on VINEN and clear enables
            /// it.
            /// </summary>
            [OBDEREN.PRINOMEX.PropertyStuff.BooleanDescriptions("0x1 (Weak Pullup on VINEN is Disabled)", "0x0 (Weak Pullup on VINEN is Enabled)")]
            vien_wpu_disable = longer_pmbus_timeout / 2,
        }

        //#### Friendly Bit Descriptions
        [VisualHint.SmartPropertyGrid.SortedProperty(1), System.ComponentModel.DisplayName("RESERVED[15:12]"), VisualHint.SmartPropertyGrid.PropertyDisable(),
        System.ComponentModel.Description("RESERVED")]
        public string RESERVED15_12 { get { return "(RESERVED)"; } }
        /// <summary>
        /// Each property below turns true into 1 and false into 0 for mSetBit, so a set changes
        /// only its own bit of the held word and Write is still needed to reach the device.
        /// </summary>
        public bool Control3IsActiveHi
        {
            get
            {
                return mGetBit(eObderen2974MfrConfigAllBit.control3_pol);
            }
            set
            {
                mSetBit(eObderen2974MfrConfigAllBit.control3_pol, value ? (UInt16)1 : (UInt16)0);
            }
        }
        public bool Control2IsActiveHi
        {
            get
            {
                return mGetBit(eObderen2974MfrConfigAllBit.control2_pol);
            }
            set
            {
                mSetBit(eObderen2974MfrConfigAllBit.control2_pol, value ? (UInt16)1 : (UInt16)0);
            }
        }
        public bool FaultLogEnabled
        {
            get
            {
                return mGetBit(eObderen2974MfrConfigAllBit.fault_log_enable);
            }
            set
            {
                mSetBit(eObderen2974MfrConfigAllBit.fault_log_enable, value ? (UInt16)1 : (UInt16)0);
            }
        }
        public bool VinOnClrFaultsEn
        {
            get
            {
                return mGetBit(eObderen2974MfrConfigAllBit.vin_on_clr_faults_en);
            }
            set
            {
                mSetBit(eObderen2974MfrConfigAllBit.vin_on_clr_faults_en, value ? (UInt16)1 : (UInt16)0);
            }
        }

        public bool LongerPmbusTimeout
        {
            get
            {
                return mGetBit(eObderen2974MfrConfigAllBit.longer_pmbus_timeout);
            }
            set
            {
                mSetBit(eObderen2974MfrConfigAllBit.longer_pmbus_timeout, value ? (UInt16)1 : (UInt16)0);
            }
        }

        public bool Control0IsActiveHi
        {
            get
            {
                return mGetBit(eObderen2974MfrConfigAllBit.control0_pol);
            }
            set
            {
                mSetBit(eObderen2974MfrConfigAllBit.control0_pol, value ? (UInt16)1 : (UInt16)0);
            }
        }
        public bool Control1IsActiveHi
        {
            get
            {
                return mGetBit(eObderen2974MfrConfigAllBit.control1_pol);
            }
            set
            {
                mSetBit(eObderen2974MfrConfigAllBit.control1_pol, value ? (UInt16)1 : (UInt16)0);
            }
        }

        public bool VinShareEnable
        {
            get
            {
                return mGetBit(eObderen2974MfrConfigAllBit.vin_share_enable);
            }
            set
            {
                mSetBit(eObderen2974MfrConfigAllBit.vin_share_enable, value ? (UInt16)1 : (UInt16)0);
            }
        }
        public bool PecEnabled
        {
            get
            {
                return mGetBit(eObderen2974MfrConfigAllBit.pec_en);
            }
            set
            {
                mSetBit(eObderen2974MfrConfigAllBit.pec_en, value ? (UInt16)1 : (UInt16)0);
            }
        }

        public bool VinenWpuDisable
        {
            get
            {
                return mGetBit(eObderen2974MfrConfigAllBit.vien_wpu_disable);
            }
            set
            {
                mSetBit(eObderen2974MfrConfigAllBit.vien_wpu_disable, value ? (UInt16)1 : (UInt16)0);
            }
        }



    }


}
