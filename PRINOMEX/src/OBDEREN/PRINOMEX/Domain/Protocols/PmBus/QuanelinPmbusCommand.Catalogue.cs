/*
 * Declares, as static fields of QuanelinPmbusCommand, a catalogue of PMBus command descriptors,
 * each built with a command code, a data size, a name string, a unit string, optional limits, a
 * data format and trailing flags, either directly through one of several constructor overloads or
 * through a factory helper fed an enum value. Attributes on each field supply property-grid
 * presentation (category, sort rank, description, disabled sub-properties, editors, validators)
 * and tag the chip, revision gate and access style such as read-only, paged or momentary. Codes
 * repeat freely, so a register's identity is the field, not its byte. Static initializers run in
 * text order: the shared limits come first, aliases follow their targets, and AllCommands is
 * gathered from the fields at the very end.
 */
using System;

using Linear.Common.Interfaces;
using Linear.Common.Protocols.Pmbus;
using VisualHint.SmartPropertyGrid;
using System.ComponentModel;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public partial class QuanelinPmbusCommand
    {
        /// <summary>
        /// Declared ahead of every entry because C# runs the static initializers of one file in
        /// text order. Each entry below that passes dummyLimits therefore receives an already-built
        /// value; an entry placed above this field would instead see the field's default. All four
        /// values are zero.
        /// </summary>
        private static readonly QuanelinPmbusParameterLimits dummyLimits = new QuanelinPmbusParameterLimits(0f, 0f, 0f, 0f);

        /// <summary>
        /// Each entry pairs a command code with a data size in bytes, a display name, a unit string
        /// and a data format. The attributes above an entry set its grid category, its sort rank
        /// within that category and the chips it belongs to. In every entry here the size agrees
        /// with the format: 1 for Byte, 2 for Word and the linear formats, 0 for SendByte. Keep the
        /// two in step when editing. Command codes repeat across chips and across different views
        /// of one register. 0xD0 alone is used by this entry, MFR_CONFIG_OBDEREN2978,
        /// MFR_CONFIG_OBDEREN2974, MFR_CHAN_CONFIG_OBDEREN3880 and MFR_SPECIFIC_00. So the code
        /// byte never identifies an entry by itself; the field does, or the code together with the
        /// chip.
        /// </summary>
        [SortedProperty(0)]
        [PmBusUserCommand]
        [Category("Phase")]
        [PmBusMfr(eMfrType.Obderen3885CyberShuttle)]
        [Description("")]
        public static readonly QuanelinPmbusCommand PHASE_CTRL_OBDEREN3885C = new QuanelinPmbusCommand(0xD0, 1, "PHASE_CTRL_OBDEREN3885C", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// First of four Refdac words. Targets sit at 0xD4 and 0xD5, rates at 0xD6 and 0xD7, ranked
        /// 0 to 3 in that order, and REFDAC_CTRL follows at 0xD8 with rank 4. 0xD4 is also
        /// MFR_PWM_MODE_OBDEREN3880's code, so the PmBusMfr attribute is what ties this field to
        /// its chip.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen3885CyberShuttle)]
        [PmBusUserCommand]
        [Category("Refdac - words")]
        [SortedProperty(0)]
        [Description("")]
        public static readonly QuanelinPmbusCommand REFDAC0_TRGT_OBDEREN3885C = new QuanelinPmbusCommand(0xD4, 2, "REFDAC0_TRGT_OBDEREN3885C", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// The digit in the name is added to the base code: REFDAC0 target is 0xD4 and REFDAC1
        /// target is 0xD4 + 1 = 0xD5. The same byte 0xD5 also serves
        /// MFR_FAULTB00_RESPONSE_OBDEREN2978, MFR_PWM_EFFICIENCY_OBDEREN3880MPW and
        /// MFR_GPIO_RESPONSE_OBDEREN3880.
        /// </summary>
        [Description("")]
        [PmBusMfr(eMfrType.Obderen3885CyberShuttle)]
        [PmBusUserCommand]
        [Category("Refdac - words")]
        [SortedProperty(1)]
        public static readonly QuanelinPmbusCommand REFDAC1_TRGT_OBDEREN3885C = new QuanelinPmbusCommand(0xD5, 2, "REFDAC1_TRGT_OBDEREN3885C", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Rate words start two codes after the target words: REFDAC0 target 0xD4 plus 2 gives this
        /// 0xD6. Code 0xD6 is also used by REFDAC-unrelated entries such as
        /// MFR_FAULTB01_RESPONSE_OBDEREN2978, which is a single byte rather than a word.
        /// </summary>
        [Category("Refdac - words")]
        [PmBusUserCommand]
        [PmBusMfr(eMfrType.Obderen3885CyberShuttle)]
        [SortedProperty(2)]
        [Description("")]
        public static readonly QuanelinPmbusCommand REFDAC0_RATE_OBDEREN3885C = new QuanelinPmbusCommand(0xD6, 2, "REFDAC0_RATE_OBDEREN3885C", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// REFDAC1 rate is REFDAC0 rate plus 1, so 0xD7. That byte is also
        /// MFR_IOUT_PEAK_OBDEREN2974, MFR_IOUT_PEAK_OBDEREN3880 and
        /// MFR_FAULTB10_RESPONSE_OBDEREN2978.
        /// </summary>
        [PmBusUserCommand]
        [PmBusMfr(eMfrType.Obderen3885CyberShuttle)]
        [Category("Refdac - words")]
        [SortedProperty(3)]
        [Description("")]
        public static readonly QuanelinPmbusCommand REFDAC1_RATE_OBDEREN3885C = new QuanelinPmbusCommand(0xD7, 2, "REFDAC1_RATE_OBDEREN3885C", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// The only byte in the Refdac category, so size 1 must stay paired with Byte here even
        /// though its neighbours are words. 0xD8 is also shared with MFR_IOUT_MIN_OBDEREN2974,
        /// MFR_CHANNEL_ADDRESS_OBDEREN3880, MFR_FAULTB11_RESPONSE_OBDEREN2978 and
        /// MFR_RETRY_DELAY_OBDEREN3880MPW.
        /// </summary>
        [SortedProperty(4)]
        [PmBusMfr(eMfrType.Obderen3885CyberShuttle)]
        [PmBusUserCommand]
        [Category("Refdac - words")]
        [Description("")]
        public static readonly QuanelinPmbusCommand REFDAC_CTRL_OBDEREN3885C = new QuanelinPmbusCommand(0xD8, 1, "REFDAC_CTRL_OBDEREN3885C", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// Sole entry in the IDAC category. Code 0xDC is reused by
        /// MFR_OT_FAULT_RESPONSE_OBDEREN3880MPW and by both MFR_RESTART_DELAY fields, which differ
        /// in size or format from this word.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen3885CyberShuttle)]
        [Description("")]
        [PmBusUserCommand]
        [Category("IDAC")]
        [SortedProperty(0)]
        public static readonly QuanelinPmbusCommand IDAC0_DATA_OBDEREN3885C = new QuanelinPmbusCommand(0xDC, 2, "IDAC0_DATA_OBDEREN3885C", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// The Coefficients block follows one layout: VC0 starts at 0xE0, VC1 is VC0 plus 4, and
        /// the CZ, AZ, ZP and KZ suffixes add 0 to 3. Example: VC1_KZ is 0xE0 + 4 + 3 = 0xE7. Sort
        /// ranks run 0 to 7 across the VC entries in the same order.
        /// </summary>
        [SortedProperty(0)]
        [PmBusMfr(eMfrType.Obderen3885CyberShuttle)]
        [Description("")]
        [PmBusUserCommand]
        [Category("Coefficients")]
        public static readonly QuanelinPmbusCommand VC0_CZ_OBDEREN3885C = new QuanelinPmbusCommand(0xE0, 2, "VC0_CZ_OBDEREN3885C", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// 0xE0 + 1 for the AZ suffix. The same code is MFR_POWERGOOD_ASSERTION_DELAY_OBDEREN2978
        /// on another chip, a linear value rather than a plain word.
        /// </summary>
        [PmBusUserCommand]
        [SortedProperty(1)]
        [PmBusMfr(eMfrType.Obderen3885CyberShuttle)]
        [Category("Coefficients")]
        [Description("")]
        public static readonly QuanelinPmbusCommand VC0_AZ_OBDEREN3885C = new QuanelinPmbusCommand(0xE1, 2, "VC0_AZ_OBDEREN3885C", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// 0xE0 + 2 for ZP. MFR_WATCHDOG_T_FIRST_OBDEREN2978, and through the alias
        /// MFR_WATCHDOG_T_POR_OBDEREN2978, also use 0xE2.
        /// </summary>
        [Category("Coefficients")]
        [Description("")]
        [PmBusMfr(eMfrType.Obderen3885CyberShuttle)]
        [SortedProperty(2)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand VC0_ZP_OBDEREN3885C = new QuanelinPmbusCommand(0xE2, 2, "VC0_ZP_OBDEREN3885C", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// 0xE0 + 3 for KZ, the last VC0 coefficient at rank 3. 0xE3 is crowded:
        /// MFR_CLEAR_PEAKS_OBDEREN3880 (send-byte, size 0), MFR_RESTART_DELAY_OBDEREN3880MPW and
        /// MFR_WATCHDOG_T_OBDEREN2978 all use it.
        /// </summary>
        [Description("")]
        [PmBusMfr(eMfrType.Obderen3885CyberShuttle)]
        [PmBusUserCommand]
        [Category("Coefficients")]
        [SortedProperty(3)]
        public static readonly QuanelinPmbusCommand VC0_KZ_OBDEREN3885C = new QuanelinPmbusCommand(0xE3, 2, "VC0_KZ_OBDEREN3885C", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// VC1 block begins at 0xE0 + 4. 0xE4 is also MFR_PADS_OBDEREN3880MPW and both
        /// MFR_PAGE_FF_MASK fields, the latter being single bytes.
        /// </summary>
        [PmBusUserCommand]
        [SortedProperty(4)]
        [Description("")]
        [PmBusMfr(eMfrType.Obderen3885CyberShuttle)]
        [Category("Coefficients")]
        public static readonly QuanelinPmbusCommand VC1_CZ_OBDEREN3885C = new QuanelinPmbusCommand(0xE4, 2, "VC1_CZ_OBDEREN3885C", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// 0xE4 + 1 for AZ. Code 0xE5 is the pad register on OBDEREN2978, OBDEREN2974 and
        /// OBDEREN3880, all words like this one.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen3885CyberShuttle)]
        [PmBusUserCommand]
        [Category("Coefficients")]
        [SortedProperty(5)]
        [Description("")]
        public static readonly QuanelinPmbusCommand VC1_AZ_OBDEREN3885C = new QuanelinPmbusCommand(0xE5, 2, "VC1_AZ_OBDEREN3885C", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// 0xE4 + 2 for ZP. 0xE6 is also MFR_ADDRESS_OBDEREN3880, MFR_ADDRESS_OBDEREN3880MPW and
        /// MFR_I2C_BASE_ADDRESS_OBDEREN2978, which are bytes.
        /// </summary>
        [PmBusUserCommand]
        [Category("Coefficients")]
        [Description("")]
        [PmBusMfr(eMfrType.Obderen3885CyberShuttle)]
        [SortedProperty(6)]
        public static readonly QuanelinPmbusCommand VC1_ZP_OBDEREN3885C = new QuanelinPmbusCommand(0xE6, 2, "VC1_ZP_OBDEREN3885C", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Last VC coefficient, 0xE4 + 3 = 0xE7, rank 7. MFR_SPECIAL_ID_OBDEREN2978 shares the code
        /// and the word size.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen3885CyberShuttle)]
        [PmBusUserCommand]
        [SortedProperty(7)]
        [Category("Coefficients")]
        [Description("")]
        public static readonly QuanelinPmbusCommand VC1_KZ_OBDEREN3885C = new QuanelinPmbusCommand(0xE7, 2, "VC1_KZ_OBDEREN3885C", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// ICI1 coefficients resume at 0xEC, leaving 0xE8 to 0xEB outside this category, and carry
        /// on the rank count from 8. 0xEC is also MFR_FAULT_LOG_CLEAR_OBDEREN2978, a send-byte of
        /// size 0.
        /// </summary>
        [SortedProperty(8)]
        [Description("")]
        [PmBusMfr(eMfrType.Obderen3885CyberShuttle)]
        [Category("Coefficients")]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand ICI1_AZ_OBDEREN3885C = new QuanelinPmbusCommand(0xEC, 2, "ICI1_AZ_OBDEREN3885C", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Rank 9 at 0xED. MFR_READ_IIN_OBDEREN3880 (linear) and MFR_FAULT_LOG_STATUS_OBDEREN2978
        /// (byte) reuse the code with other formats.
        /// </summary>
        [SortedProperty(9)]
        [PmBusUserCommand]
        [PmBusMfr(eMfrType.Obderen3885CyberShuttle)]
        [Category("Coefficients")]
        [Description("")]
        public static readonly QuanelinPmbusCommand ICI1_BZ_OBDEREN3885C = new QuanelinPmbusCommand(0xED, 2, "ICI1_BZ_OBDEREN3885C", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// A plain word at 0xEE, where the fault-log read entries on the same code use
        /// ByteBlockRead with the same size 2, so size alone does not tell them apart.
        /// </summary>
        [PmBusUserCommand]
        [Category("Coefficients")]
        [SortedProperty(10)]
        [Description("")]
        [PmBusMfr(eMfrType.Obderen3885CyberShuttle)]
        public static readonly QuanelinPmbusCommand ICI1_ZP1_OBDEREN3885C = new QuanelinPmbusCommand(0xEE, 2, "ICI1_ZP1_OBDEREN3885C", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Last ICI1 entry, a word of size 2 at 0xEF. MFR_COMMON at the same code is a byte of size
        /// 1, so a lookup by code alone would not even fix the width.
        /// </summary>
        [SortedProperty(10)]
        [PmBusMfr(eMfrType.Obderen3885CyberShuttle)]
        [PmBusUserCommand]
        [Category("Coefficients")]
        [Description("")]
        public static readonly QuanelinPmbusCommand ICI1_ZP2_OBDEREN3885C = new QuanelinPmbusCommand(0xEF, 2, "ICI1_ZP2_OBDEREN3885C", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Word at 0xF0. MFR_COMPARE_USER_ALL_OBDEREN3880 is a send-byte of size 0 at the same
        /// code, and OBDEREN2978_MFR_TEST0 another word.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen3885CyberShuttle)]
        [PmBusUserCommand]
        [Category("PLL")]
        [SortedProperty(0)]
        [Description("")]
        public static readonly QuanelinPmbusCommand PLL_CTRL_OBDEREN3885C = new QuanelinPmbusCommand(0xF0, 2, "PLL_CTRL_OBDEREN3885C", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// The PLL pair is a word then a byte: PLL_CTRL size 2, PLL_DIV size 1, ranks 0 and 1.
        /// </summary>
        [Category("PLL")]
        [PmBusUserCommand]
        [PmBusMfr(eMfrType.Obderen3885CyberShuttle)]
        [SortedProperty(1)]
        [Description("")]
        public static readonly QuanelinPmbusCommand PLL_DIV_OBDEREN3885C = new QuanelinPmbusCommand(0xF1, 1, "PLL_DIV_OBDEREN3885C", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// In vsense/isense the rank equals the code minus 0xF4: this entry is 0xF4 and rank 0, and
        /// PWM_CTRL is 0xF9 − 0xF4 = 5. Keep the two in step when inserting a register.
        /// </summary>
        [PmBusUserCommand]
        [PmBusMfr(eMfrType.Obderen3885CyberShuttle)]
        [Category("vsense/isense")]
        [SortedProperty(0)]
        [Description("")]
        public static readonly QuanelinPmbusCommand VSNS_CTRL_OBDEREN3885C = new QuanelinPmbusCommand(0xF4, 2, "VSNS_CTRL_OBDEREN3885C", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// The category mixes widths: 0xF5, 0xF8 and 0xF9 are bytes, while 0xF4, 0xF6 and 0xF7 are
        /// words. Each size argument must match its own format.
        /// </summary>
        [PmBusUserCommand]
        [PmBusMfr(eMfrType.Obderen3885CyberShuttle)]
        [Category("vsense/isense")]
        [SortedProperty(1)]
        [Description("")]
        public static readonly QuanelinPmbusCommand ISNS_CTRL_OBDEREN3885C = new QuanelinPmbusCommand(0xF5, 1, "ISNS_CTRL_OBDEREN3885C", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// Rank 2 = 0xF6 − 0xF4. A word of size 2, as are both MFR_IOUT_CAL_GAIN_TC entries at this
        /// code.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen3885CyberShuttle)]
        [PmBusUserCommand]
        [Category("vsense/isense")]
        [SortedProperty(2)]
        [Description("")]
        public static readonly QuanelinPmbusCommand ADC_CTRL_OBDEREN3885C = new QuanelinPmbusCommand(0xF6, 2, "ADC_CTRL_OBDEREN3885C", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Rank 3 at 0xF7. On other chips 0xF7 is MFR_RETRY_COUNT_OBDEREN2974, a byte, and
        /// MFR_SPARE0_OBDEREN2978, a word.
        /// </summary>
        [PmBusUserCommand]
        [PmBusMfr(eMfrType.Obderen3885CyberShuttle)]
        [Category("vsense/isense")]
        [SortedProperty(3)]
        [Description("")]
        public static readonly QuanelinPmbusCommand IDAC_CTRL_OBDEREN3885C = new QuanelinPmbusCommand(0xF7, 2, "IDAC_CTRL_OBDEREN3885C", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// A byte at 0xF8, where MFR_TEMP_1_GAIN_ADJUST_OBDEREN2974, its OBDEREN3880 counterpart
        /// and MFR_SPARE1_OBDEREN2978 are words.
        /// </summary>
        [PmBusUserCommand]
        [Description("")]
        [PmBusMfr(eMfrType.Obderen3885CyberShuttle)]
        [Category("vsense/isense")]
        [SortedProperty(4)]
        public static readonly QuanelinPmbusCommand ICOMP_CTRL_OBDEREN3885C = new QuanelinPmbusCommand(0xF8, 1, "ICOMP_CTRL_OBDEREN3885C", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// A byte at 0xF9; the MFR_EXTERNAL_TEMP_ADC_OFF entries at the same code use
        /// LinearFloat5_11 and MFR_SPARE2_OBDEREN2978 a word.
        /// </summary>
        [Description("")]
        [PmBusMfr(eMfrType.Obderen3885CyberShuttle)]
        [PmBusUserCommand]
        [Category("vsense/isense")]
        [SortedProperty(5)]
        public static readonly QuanelinPmbusCommand PWM_CTRL_OBDEREN3885C = new QuanelinPmbusCommand(0xF9, 1, "PWM_CTRL_OBDEREN3885C", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// Byte at 0xFC. MFR_VIN_MIN_OBDEREN2978 and MFR_ROM_CRC_OBDEREN3880 share the code with
        /// size 2.
        /// </summary>
        [PmBusUserCommand]
        [Description("")]
        [PmBusMfr(eMfrType.Obderen3885CyberShuttle)]
        [Category("test")]
        [SortedProperty(0)]
        public static readonly QuanelinPmbusCommand TEST_MODE_OBDEREN3885C = new QuanelinPmbusCommand(0xFC, 1, "TEST_MODE_OBDEREN3885C", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// Every OBDEREN3885C entry here carries PmBusUserCommand and
        /// PmBusMfr(Obderen3885CyberShuttle) and passes true as its final argument. A new one
        /// should follow the same set. The test category holds ranks 0 and 1.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen3885CyberShuttle)]
        [Description("")]
        [PmBusUserCommand]
        [Category("test")]
        [SortedProperty(1)]
        public static readonly QuanelinPmbusCommand TESTA_PORT_OBDEREN3885C = new QuanelinPmbusCommand(0xFD, 2, "TESTA_PORT_OBDEREN3885C", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Sole entry in the GPIOs category. Every OBDEREN2970 entry in this file is a Word of size
        /// 2 that passes final true.
        /// </summary>
        [SortedProperty(0)]
        [Description("")]
        [Category("GPIOs")]
        [PmBusMfr(eMfrType.Obderen2970)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand IO_OBDEREN2970 = new QuanelinPmbusCommand(0x17, 2, "IO_OBDEREN2970", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// The one OBDEREN2970 entry declared without Category or SortedProperty; every other one
        /// has both, with rank 0.
        /// </summary>
        [Description("")]
        [PmBusMfr(eMfrType.Obderen2970)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand ADC_MON_OBDEREN2970 = new QuanelinPmbusCommand(0x18, 2, "ADC_MON_OBDEREN2970", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Writable IDAC word at 0x44. VOUT_UV_FAULT_LIMIT, a LinearFloat16 on other chips, uses
        /// the same code.
        /// </summary>
        [SortedProperty(0)]
        [Description("")]
        [PmBusMfr(eMfrType.Obderen2970)]
        [PmBusUserCommand]
        [Category("CH0 - Servo/IDAC")]
        public static readonly QuanelinPmbusCommand CH0_A_IDAC_OBDEREN2970 = new QuanelinPmbusCommand(0x44, 2, "CH0_A_IDAC_OBDEREN2970", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Read-only telemetry view of code 0x44, the same register CH0_A_IDAC_OBDEREN2970 writes.
        /// </summary>
        [Description("")]
        [SortedProperty(0)]
        [Category("Telemetry - Ch0")]
        [PmBusMfr(eMfrType.Obderen2970)]
        [PmBusReadOnly]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand CH0_A_IDAC_READ_OBDEREN2970 = new QuanelinPmbusCommand(0x44, 2, "CH0_A_IDAC_READ_OBDEREN2970", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Servo word, ADC plus 3 in the channel layout, so 0x40 + 3 = 0x43. 0x43 is
        /// VOUT_UV_WARN_LIMIT elsewhere.
        /// </summary>
        [Description("")]
        [SortedProperty(0)]
        [Category("CH0 - Servo/IDAC")]
        [PmBusMfr(eMfrType.Obderen2970)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand CH0_A_SERVO_OBDEREN2970 = new QuanelinPmbusCommand(0x43, 2, "CH0_A_SERVO_OBDEREN2970", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// The OBDEREN2970 codes follow a fixed pattern. CH0 A has ADC 0x40, OV 0x41, UV 0x42,
        /// servo 0x43 and IDAC 0x44. B is A plus 0x08, and CH1 is CH0 plus 0x10. The Vdd rail uses
        /// 0x28 to 0x2A and the V12 rail uses 0x38 to 0x3A, in the same ADC, OV, UV order.
        /// </summary>
        [Description("")]
        [SortedProperty(0)]
        [Category("CH0")]
        [PmBusMfr(eMfrType.Obderen2970)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand CH0_A_OV_OBDEREN2970 = new QuanelinPmbusCommand(0x41, 2, "CH0_A_OV_OBDEREN2970", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// UV is ADC plus 2: 0x40 + 2 = 0x42. VOUT_OV_WARN_LIMIT also sits at 0x42.
        /// </summary>
        [Description("")]
        [SortedProperty(0)]
        [Category("CH0")]
        [PmBusMfr(eMfrType.Obderen2970)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand CH0_A_UV_OBDEREN2970 = new QuanelinPmbusCommand(0x42, 2, "CH0_A_UV_OBDEREN2970", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// B is A plus 0x08: CH0 A OV 0x41 + 0x08 = 0x49. The same byte is
        /// IOUT_OC_LV_FAULT_RESPONSE and IOut_OC_LV_Fault_Response, both single bytes.
        /// </summary>
        [Description("")]
        [SortedProperty(0)]
        [Category("CH0")]
        [PmBusMfr(eMfrType.Obderen2970)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand CH0_B_OV_OBDEREN2970 = new QuanelinPmbusCommand(0x49, 2, "CH0_B_OV_OBDEREN2970", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// 0x42 + 0x08 = 0x4A. IOUT_OC_WARN_LIMIT reuses it as a linear value.
        /// </summary>
        [Description("")]
        [SortedProperty(0)]
        [Category("CH0")]
        [PmBusMfr(eMfrType.Obderen2970)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand CH0_B_UV_OBDEREN2970 = new QuanelinPmbusCommand(0x4A, 2, "CH0_B_UV_OBDEREN2970", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// CH1 is CH0 plus 0x10: 0x41 + 0x10 = 0x51. OT_WARN_LIMIT is another entry at 0x51.
        /// </summary>
        [Description("")]
        [SortedProperty(0)]
        [Category("CH1")]
        [PmBusMfr(eMfrType.Obderen2970)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand CH1_A_OV_OBDEREN2970 = new QuanelinPmbusCommand(0x51, 2, "CH1_A_OV_OBDEREN2970", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// 0x42 + 0x10 = 0x52, also UT_WARN_LIMIT.
        /// </summary>
        [Description("")]
        [SortedProperty(0)]
        [Category("CH1")]
        [PmBusMfr(eMfrType.Obderen2970)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand CH1_A_UV_OBDEREN2970 = new QuanelinPmbusCommand(0x52, 2, "CH1_A_UV_OBDEREN2970", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Both offsets apply: 0x41 + 0x10 + 0x08 = 0x59. VIN_UV_FAULT_LIMIT also uses 0x59.
        /// </summary>
        [Description("")]
        [SortedProperty(0)]
        [Category("CH1")]
        [PmBusMfr(eMfrType.Obderen2970)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand CH1_B_OV_OBDEREN2970 = new QuanelinPmbusCommand(0x59, 2, "CH1_B_OV_OBDEREN2970", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// 0x42 + 0x10 + 0x08 = 0x5A, shared with VIN_UV_FAULT_RESPONSE, a byte.
        /// </summary>
        [Description("")]
        [SortedProperty(0)]
        [Category("CH1")]
        [PmBusMfr(eMfrType.Obderen2970)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand CH1_B_UV_OBDEREN2970 = new QuanelinPmbusCommand(0x5A, 2, "CH1_B_UV_OBDEREN2970", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Vdd limits follow the channel order with ADC first, so OV is VDD_ADC 0x28 plus 1. The
        /// limits sit in category "Vdd" and the ADC in "Telemetry - Vdd".
        /// </summary>
        [Description("")]
        [SortedProperty(0)]
        [Category("Vdd")]
        [PmBusMfr(eMfrType.Obderen2970)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand VDD_OV_OBDEREN2970 = new QuanelinPmbusCommand(0x29, 2, "VDD_OV_OBDEREN2970", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// UV is the rail's ADC code plus 2, 0x28 + 2 = 0x2A.
        /// </summary>
        [Description("")]
        [SortedProperty(0)]
        [Category("Vdd")]
        [PmBusMfr(eMfrType.Obderen2970)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand VDD_UV_OBDEREN2970 = new QuanelinPmbusCommand(0x2A, 2, "VDD_UV_OBDEREN2970", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// V12 codes are Vdd codes plus 0x10: 0x29 + 0x10 = 0x39.
        /// </summary>
        [Description("")]
        [SortedProperty(0)]
        [Category("V12")]
        [PmBusMfr(eMfrType.Obderen2970)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand V12_OV_OBDEREN2970 = new QuanelinPmbusCommand(0x39, 2, "V12_OV_OBDEREN2970", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// 0x2A + 0x10 = 0x3A, the last of the V12 triplet.
        /// </summary>
        [Description("")]
        [SortedProperty(0)]
        [Category("V12")]
        [PmBusMfr(eMfrType.Obderen2970)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand V12_UV_OBDEREN2970 = new QuanelinPmbusCommand(0x3A, 2, "V12_UV_OBDEREN2970", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// The ADC entries carry PmBusReadOnly, while the OV, UV and servo entries of the same
        /// channels do not. 0x40 is also VOUT_OV_FAULT_LIMIT.
        /// </summary>
        [Description("")]
        [SortedProperty(0)]
        [Category("Telemetry - Ch0")]
        [PmBusReadOnly]
        [PmBusMfr(eMfrType.Obderen2970)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand CH0_A_ADC_OBDEREN2970 = new QuanelinPmbusCommand(0x40, 2, "CH0_A_ADC_OBDEREN2970", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// 0x40 + 0x08 for B. IOUT_OC_LV_FAULT_LIMIT also sits at 0x48.
        /// </summary>
        [Description("")]
        [SortedProperty(0)]
        [Category("Telemetry - Ch0")]
        [PmBusReadOnly]
        [PmBusMfr(eMfrType.Obderen2970)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand CH0_B_ADC_OBDEREN2970 = new QuanelinPmbusCommand(0x48, 2, "CH0_B_ADC_OBDEREN2970", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// 0x40 + 0x10 for CH1, listed under "Telemetry - Ch1". OT_FAULT_RESPONSE, a byte, reuses
        /// 0x50.
        /// </summary>
        [Description("")]
        [SortedProperty(0)]
        [Category("Telemetry - Ch1")]
        [PmBusReadOnly]
        [PmBusMfr(eMfrType.Obderen2970)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand CH1_A_ADC_OBDEREN2970 = new QuanelinPmbusCommand(0x50, 2, "CH1_A_ADC_OBDEREN2970", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// 0x40 + 0x10 + 0x08 = 0x58; VIN_UV_WARN_LIMIT shares the code.
        /// </summary>
        [Description("")]
        [SortedProperty(0)]
        [Category("Telemetry - Ch1")]
        [PmBusReadOnly]
        [PmBusMfr(eMfrType.Obderen2970)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand CH1_B_ADC_OBDEREN2970 = new QuanelinPmbusCommand(0x58, 2, "CH1_B_ADC_OBDEREN2970", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// CH0 IDAC 0x44 + 0x10 = 0x54. It is filed under "CH1", while CH0's IDAC is under "CH0 -
        /// Servo/IDAC". UT_FAULT_RESPONSE also uses 0x54.
        /// </summary>
        [Description("")]
        [SortedProperty(0)]
        [Category("CH1")]
        [PmBusUserCommand]
        [PmBusMfr(eMfrType.Obderen2970)]
        public static readonly QuanelinPmbusCommand CH1_A_IDAC_OBDEREN2970 = new QuanelinPmbusCommand(0x54, 2, "CH1_A_IDAC_OBDEREN2970", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Read-only telemetry view of code 0x54, the same register CH1_A_IDAC_OBDEREN2970 writes.
        /// </summary>
        [Description("")]
        [SortedProperty(0)]
        [Category("Telemetry - Ch1")]
        [PmBusReadOnly]
        [PmBusMfr(eMfrType.Obderen2970)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand CH1_A_IDAC_READ_OBDEREN2970 = new QuanelinPmbusCommand(0x54, 2, "CH1_A_IDAC_READ_OBDEREN2970", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// CH0 servo 0x43 + 0x10 = 0x53, filed under "CH1". UT_FAULT_LIMIT shares the code.
        /// </summary>
        [Description("")]
        [SortedProperty(0)]
        [Category("CH1")]
        [PmBusMfr(eMfrType.Obderen2970)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand CH1_A_SERVO_OBDEREN2970 = new QuanelinPmbusCommand(0x53, 2, "CH1_A_SERVO_OBDEREN2970", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Read-only word grouped with FAULT_OBDEREN2970 under "Status - Faults", both rank 0.
        /// </summary>
        [Description("")]
        [SortedProperty(0)]
        [Category("Status - Faults")]
        [PmBusReadOnly]
        [PmBusMfr(eMfrType.Obderen2970)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand FAULT_LA_OBDEREN2970 = new QuanelinPmbusCommand(0x11, 2, "FAULT_LA_OBDEREN2970", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Code 0x00 is also PAGE's code, and WRITE_PROTECT_OBDEREN2933's on another chip.
        /// </summary>
        [Description("")]
        [SortedProperty(0)]
        [Category("Status - Faults")]
        [PmBusReadOnly]
        [PmBusMfr(eMfrType.Obderen2970)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand FAULT_OBDEREN2970 = new QuanelinPmbusCommand(0x00, 2, "FAULT_OBDEREN2970", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Outside the channel and rail blocks. 0x68 is also POUT_OP_FAULT_LIMIT and
        /// POUT_OP_FAULT_RESPONSE, which differ in size.
        /// </summary>
        [Description("")]
        [SortedProperty(0)]
        [Category("Telemetry - Temperature")]
        [PmBusReadOnly]
        [PmBusMfr(eMfrType.Obderen2970)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand TEMP_ADC_OBDEREN2970 = new QuanelinPmbusCommand(0x68, 2, "TEMP_ADC_OBDEREN2970", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// First of the Vdd triplet and the base that OV and UV are offset from. It carries
        /// PmBusReadOnly like every ADC entry of this chip.
        /// </summary>
        [Description("")]
        [SortedProperty(0)]
        [Category("Telemetry - Vdd")]
        [PmBusReadOnly]
        [PmBusMfr(eMfrType.Obderen2970)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand VDD_ADC_OBDEREN2970 = new QuanelinPmbusCommand(0x28, 2, "VDD_ADC_OBDEREN2970", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Exactly 0x10 above VDD_ADC_OBDEREN2970, read-only, in its own telemetry category.
        /// </summary>
        [Description("")]
        [SortedProperty(0)]
        [Category("Telemetry - V12")]
        [PmBusReadOnly]
        [PmBusMfr(eMfrType.Obderen2970)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand V12_ADC_OBDEREN2970 = new QuanelinPmbusCommand(0x38, 2, "V12_ADC_OBDEREN2970", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// 14 + 1 + 1 = 16 bits, so the key, lock bit and history bit fill the whole word. Code
        /// 0x00 is shared with WRITE_PROTECT_LOCK_STATUS, FAULT_OBDEREN2970, PAGE and PAGE16.
        /// </summary>
        [Description("Contains lock key code (14 bits), lock bit (1 bit) and history bit (1bit)")]
        [PmBusUserCommand]
        [Category("Special Configuration Registers")]
        [SortedProperty(0)]
        [PmBusMfr(eMfrType.Obderen2933)]
        [PmBusMfr(eMfrType.Obderen2936)]
        public static readonly QuanelinPmbusCommand WRITE_PROTECT_OBDEREN2933 = new QuanelinPmbusCommand(0x00, 2, "WRITE_PROTECT_OBDEREN2933", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Read-only status view of the same register as WRITE_PROTECT_OBDEREN2933, with the same
        /// code 0x00 and size. Both fields must change together.
        /// </summary>
        [PmBusUserCommand]
        [PmBusMfr(eMfrType.Obderen2936)]
        [PmBusReadOnly]
        [Category("Status")]
        [SortedProperty(1)]
        [Description("This pseudo status register indicates the target device's lock status (Lock Bit of the WRITE_PROTECT register).")]
        [PmBusMfr(eMfrType.Obderen2933)]
        public static readonly QuanelinPmbusCommand WRITE_PROTECT_LOCK_STATUS = new QuanelinPmbusCommand(0x00, 2, "WRITE_PROTECT_LOCK_STATUS", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Listed for both OBDEREN2933 and OBDEREN2936 through two PmBusMfr attributes; their order
        /// among the other attributes does not matter. The bit fields named in the description add
        /// up to 3 + 3 + 1 + 3 + 3 + 2 = 15 bits.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen2936)]
        [PmBusUserCommand]
        [Category("IO Config")]
        [SortedProperty(1)]
        [Description("Program initial power-up (3 bits) and normal (3 bits) timeout period, as well as enable SDA Watchdog function (1bit).\r\nConfigure GPIO1 type (input, open drain or weak pull-up output)/polarity (3 bits), delay-on-release (3 bits) and mapping to GPIO2, GPIO3, in case it is input-type configured (2 bits)")]
        [PmBusMfr(eMfrType.Obderen2933)]
        public static readonly QuanelinPmbusCommand GPI_CONFIG_OBDEREN2933 = new QuanelinPmbusCommand(0x01, 2, "GPI_CONFIG_OBDEREN2933", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Word at 0x02 for both chips. The same code is ON_OFF_CONFIG, a byte, and
        /// OBDEREN2978_MFR_TRIM_SUPER_LO_RES.
        /// </summary>
        [PmBusUserCommand]
        [Category("IO Config")]
        [SortedProperty(2)]
        [Description("Configure GPI1 and GPI2 assignment, GPIO mappings and MR internal response")]
        [PmBusMfr(eMfrType.Obderen2933)]
        [PmBusMfr(eMfrType.Obderen2936)]
        public static readonly QuanelinPmbusCommand WD_GPIO1_CONFIG_OBDEREN2933 = new QuanelinPmbusCommand(0x02, 2, "WD_GPIO1_CONFIG_OBDEREN2933", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Word at 0x03, the code CLEAR_FAULTS uses as a send-byte of size 0.
        /// </summary>
        [SortedProperty(2)]
        [PmBusUserCommand]
        [Category("IO Config")]
        [Description("Configure the general purpose input/outputs GPIO2 and GPIO3")]
        [PmBusMfr(eMfrType.Obderen2933)]
        [PmBusMfr(eMfrType.Obderen2936)]
        public static readonly QuanelinPmbusCommand GPIO2_3_CONFIG_OBDEREN2933 = new QuanelinPmbusCommand(0x03, 2, "GPIO2_3_CONFIG_OBDEREN2933", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Threshold words run 0x04 to 0x09 for V1 to V6, so channel n uses 0x03 + n. Example: V4
        /// gives 0x07. In each V category the threshold is rank 1 and the config rank 2.
        /// </summary>
        [SortedProperty(1)]
        [PmBusUserCommand]
        [Category("V1")]
        [PmBusMfr(eMfrType.Obderen2936)]
        [Description("Encode high and low  voltage thresholds on channel V1")]
        [PmBusMfr(eMfrType.Obderen2933)]
        public static readonly QuanelinPmbusCommand V1_THRESH_OBDEREN2933 = new QuanelinPmbusCommand(0x04, 2, "V1_THRESH_OBDEREN2933", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Config words run 0x0A to 0x0F, so channel n uses 0x09 + n. The description's fields
        /// total 2 + 2 + 6 = 10 bits of the 16-bit word. 0x0A is also
        /// OBDEREN2978_MFR_STORE_USER_ALL.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen2936)]
        [PmBusUserCommand]
        [Category("V1")]
        [SortedProperty(2)]
        [Description("Encode high and low comparator range (2 bits), polarity (OV/UV 2bits) and GPIO mapping (6 bits)")]
        [PmBusMfr(eMfrType.Obderen2933)]
        public static readonly QuanelinPmbusCommand V1_CONFIG_OBDEREN2933 = new QuanelinPmbusCommand(0x0A, 2, "V1_CONFIG_OBDEREN2933", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// 0x03 + 2 = 0x05; also OBDEREN2978_MFR_TRIM_ADC_HI_RES.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen2936)]
        [PmBusUserCommand]
        [PmBusMfr(eMfrType.Obderen2933)]
        [Category("V2")]
        [SortedProperty(1)]
        [Description("Encode high and low  voltage thresholds on channel V2")]
        public static readonly QuanelinPmbusCommand V2_THRESH_OBDEREN2933 = new QuanelinPmbusCommand(0x05, 2, "V2_THRESH_OBDEREN2933", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// 0x09 + 2 = 0x0B. OBDEREN2978_MFR_RESTORE_USER_ALL shares the code.
        /// </summary>
        [Description("Encode high and low comparator range (2 bits), polarity (OV/UV 2bits) and GPIO mapping (6 bits)")]
        [PmBusMfr(eMfrType.Obderen2933)]
        [PmBusMfr(eMfrType.Obderen2936)]
        [Category("V2")]
        [SortedProperty(2)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand V2_CONFIG_OBDEREN2933 = new QuanelinPmbusCommand(0x0B, 2, "V2_CONFIG_OBDEREN2933", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// 0x03 + 3 = 0x06.
        /// </summary>
        [PmBusUserCommand]
        [PmBusMfr(eMfrType.Obderen2933)]
        [PmBusMfr(eMfrType.Obderen2936)]
        [Category("V3")]
        [SortedProperty(1)]
        [Description("Encode high and low  voltage thresholds on channel V3")]
        public static readonly QuanelinPmbusCommand V3_THRESH_OBDEREN2933 = new QuanelinPmbusCommand(0x06, 2, "V3_THRESH_OBDEREN2933", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// 0x09 + 3 = 0x0C; no other entry in this file uses 0x0C.
        /// </summary>
        [PmBusUserCommand]
        [Description("Encode high and low comparator range (2 bits), polarity (OV/UV 2bits) and GPIO mapping (6 bits)")]
        [PmBusMfr(eMfrType.Obderen2936)]
        [PmBusMfr(eMfrType.Obderen2933)]
        [Category("V3")]
        [SortedProperty(2)]
        public static readonly QuanelinPmbusCommand V3_CONFIG_OBDEREN2933 = new QuanelinPmbusCommand(0x0C, 2, "V3_CONFIG_OBDEREN2933", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// 0x03 + 4 = 0x07; also OBDEREN2978_MFR_TRIM_ADC_LO_RES_VIN.
        /// </summary>
        [Description("Encode high and low  voltage thresholds on channel V4")]
        [PmBusMfr(eMfrType.Obderen2933)]
        [PmBusMfr(eMfrType.Obderen2936)]
        [Category("V4")]
        [SortedProperty(1)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand V4_THRESH_OBDEREN2933 = new QuanelinPmbusCommand(0x07, 2, "V4_THRESH_OBDEREN2933", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// 0x09 + 4 = 0x0D, used by no other entry here.
        /// </summary>
        [PmBusUserCommand]
        [SortedProperty(2)]
        [PmBusMfr(eMfrType.Obderen2936)]
        [Description("Encode high and low comparator range (2 bits), polarity (OV/UV 2bits) and GPIO mapping (6 bits)")]
        [PmBusMfr(eMfrType.Obderen2933)]
        [Category("V4")]
        public static readonly QuanelinPmbusCommand V4_CONFIG_OBDEREN2933 = new QuanelinPmbusCommand(0x0D, 2, "V4_CONFIG_OBDEREN2933", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// 0x03 + 5 = 0x08; also OBDEREN2978_MFR_TRIM_VIN12_SNS.
        /// </summary>
        [Description("Encode high and low  voltage thresholds on channel V5")]
        [PmBusMfr(eMfrType.Obderen2933)]
        [PmBusMfr(eMfrType.Obderen2936)]
        [Category("V5")]
        [SortedProperty(1)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand V5_THRESH_OBDEREN2933 = new QuanelinPmbusCommand(0x08, 2, "V5_THRESH_OBDEREN2933", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// 0x09 + 5 = 0x0E, shared with OBDEREN2978_N0_TEMP_273.
        /// </summary>
        [Description("Encode high and low comparator range (2 bits), polarity (OV/UV 2bits) and GPIO mapping (6 bits)")]
        [PmBusUserCommand]
        [PmBusMfr(eMfrType.Obderen2936)]
        [PmBusMfr(eMfrType.Obderen2933)]
        [Category("V5")]
        [SortedProperty(2)]
        public static readonly QuanelinPmbusCommand V5_CONFIG_OBDEREN2933 = new QuanelinPmbusCommand(0x0E, 2, "V5_CONFIG_OBDEREN2933", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// 0x03 + 6 = 0x09, the last threshold word.
        /// </summary>
        [Description("Encode high and low  voltage thresholds on channel V6")]
        [PmBusMfr(eMfrType.Obderen2933)]
        [PmBusMfr(eMfrType.Obderen2936)]
        [Category("V6")]
        [SortedProperty(1)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand V6_THRESH_OBDEREN2933 = new QuanelinPmbusCommand(0x09, 2, "V6_THRESH_OBDEREN2933", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// 0x09 + 6 = 0x0F, the last config word and the last of the channel block.
        /// </summary>
        [Category("V6")]
        [PmBusMfr(eMfrType.Obderen2936)]
        [PmBusUserCommand]
        [SortedProperty(2)]
        [Description("Encode high and low comparator range (2 bits), polarity (OV/UV 2bits) and GPIO mapping (6 bits)")]
        [PmBusMfr(eMfrType.Obderen2933)]
        public static readonly QuanelinPmbusCommand V6_CONFIG_OBDEREN2933 = new QuanelinPmbusCommand(0x0F, 2, "V6_CONFIG_OBDEREN2933", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// 6 channels × 2 bits + 1 watchdog bit = 13 bits of the word. 0x11 is also
        /// FAULT_LA_OBDEREN2970's code on the other chip.
        /// </summary>
        [Category("Status")]
        [PmBusUserCommand]
        [PmBusReadOnly]
        [PmBusMfr(eMfrType.Obderen2936)]
        [SortedProperty(3)]
        [Description("Read back either the initial fault or all past faults history for 6 voltage monitoring channels (2 bits/channel) and watchdog fault (1 bit)")]
        [PmBusMfr(eMfrType.Obderen2933)]
        public static readonly QuanelinPmbusCommand HISTORY_WORD_OBDEREN2933 = new QuanelinPmbusCommand(0x11, 2, "HISTORY_WORD_OBDEREN2933", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Send-byte with size 0 and the five-argument constructor, so no trailing flag. The clear,
        /// store and restore trio takes 0x1B to 0x1D, and none of them carries a SortedProperty.
        /// </summary>
        [PmBusUserCommand]
        [Description("Clears volatile memory history register")]
        [PmBusMomentary]
        [Category("Status")]
        [PmBusMfr(eMfrType.Obderen2933)]
        [PmBusMfr(eMfrType.Obderen2936)]
        public static readonly QuanelinPmbusCommand CLEAR_HISTORY_OBDEREN2933 = new QuanelinPmbusCommand(0x1B, 0, "CLEAR_HISTORY_OBDEREN2933", String.Empty, PmBusDataValue.eDataType.SendByte);

        /// <summary>
        /// 0x1B + 1. Like the other two in the trio it is tagged PmBusMomentary and listed for both
        /// chips.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen2933)]
        [Description("Store volatile memory to EEPROM ")]
        [PmBusUserCommand]
        [PmBusMomentary]
        [Category("Status")]
        [PmBusMfr(eMfrType.Obderen2936)]
        public static readonly QuanelinPmbusCommand STORE_USER_OBDEREN2933 = new QuanelinPmbusCommand(0x1C, 0, "STORE_USER_OBDEREN2933", String.Empty, PmBusDataValue.eDataType.SendByte);

        /// <summary>
        /// Last of the trio at 0x1D.
        /// </summary>
        [Description("Store volatile memory to EEPROM ")]
        [PmBusUserCommand]
        [PmBusMomentary]
        [Category("Status")]
        [PmBusMfr(eMfrType.Obderen2933)]
        [PmBusMfr(eMfrType.Obderen2936)]
        public static readonly QuanelinPmbusCommand RESTORE_USER_OBDEREN2933 = new QuanelinPmbusCommand(0x1D, 0, "RESTORE_USER_OBDEREN2933", String.Empty, PmBusDataValue.eDataType.SendByte);

        /// <summary>
        /// Same 13-bit layout as HISTORY_WORD_OBDEREN2933. This one is read from the EEPROM
        /// backup, so CLEAR_HISTORY_OBDEREN2933 does not empty it.
        /// </summary>
        [PmBusReadOnly]
        [PmBusMfr(eMfrType.Obderen2936)]
        [PmBusUserCommand]
        [Category("Status")]
        [SortedProperty(4)]
        [Description("Read back the EEPROM backup initial fault history for 6 voltage monitoring channels (2 bits/channel) and watchdog fault (1 bit)")]
        [PmBusMfr(eMfrType.Obderen2933)]
        public static readonly QuanelinPmbusCommand BACKUP_WORD_OBDEREN2933 = new QuanelinPmbusCommand(0x1E, 2, "BACKUP_WORD_OBDEREN2933", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Reads the current state with the same 13-bit layout as the history words. In "Status"
        /// the ranks run lock status 1, this 2, history 3, backup 4.
        /// </summary>
        [PmBusUserCommand]
        [SortedProperty(2)]
        [Description("Read back current fault status for 6 voltage monitoring channels (2 bits/channel) and watchdog fault")]
        [PmBusMfr(eMfrType.Obderen2936)]
        [PmBusReadOnly]
        [Category("Status")]
        [PmBusMfr(eMfrType.Obderen2933)]
        public static readonly QuanelinPmbusCommand STATUS_WORD_OBDEREN2933 = new QuanelinPmbusCommand(0x1F, 2, "STATUS_WORD_OBDEREN2933", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Tagged for OBDEREN2936 only, where the neighbouring status words list both chips. It
        /// shares rank 2 with STATUS_WORD_OBDEREN2933.
        /// </summary>
        [Description("PADS register returns the status of the GPI, GPIO pads, UVB#, and WP pads")]
        [PmBusMfr(eMfrType.Obderen2936)]
        [SortedProperty(2)]
        [PmBusUserCommand]
        [PmBusReadOnly]
        [Category("Status")]
        public static readonly QuanelinPmbusCommand PADS_OBDEREN2936 = new QuanelinPmbusCommand(0x1A, 2, "PADS_OBDEREN2936", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Same code 0xD1 as MFR_CONFIG_ALL_OBDEREN2974, but a byte here and a word there. The
        /// sizes differ per chip, so the two entries cannot be merged. Each PropertyDisable names a
        /// sub-property of the value that is shown but left uneditable. The names must match those
        /// sub-properties exactly.
        /// </summary>
        [Category("General Configuration Registers")]
        [PropertyDisable("RESERVED6")]
        [PropertyDisable("RESERVED4")]
        [PropertyDisable("RESERVED3")]
        [PropertyDisable("RESERVED1")]
        [PropertyDisable("VinenOverride")]
        [PropertyDisable("PowergoodPolarityIsActiveLo")]
        [PmbusDefaultValue((ushort)0x0033)]
        [Description("Manufacturer configuration bits that are common to all pages.")]
        [PmBusMfr(eMfrType.Obderen2978)]
        [SortedProperty(2)]
        [PropertyDisable("RESERVED5")]
        [PropertyDisable("RESERVED7")]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand MFR_CONFIG_ALL_OBDEREN2978 = new QuanelinPmbusCommand(0xD1, 1, "MFR_CONFIG_ALL_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// A word at 0xD1, where the OBDEREN2978 version of this register is a single byte.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen2974)]
        [Description("Manufacturer configuration bits that are common to all pages.")]
        [PmBusUserCommand]
        [Category("General Configuration Registers")]
        [SortedProperty(2)]
        public static readonly QuanelinPmbusCommand MFR_CONFIG_ALL_OBDEREN2974 = new QuanelinPmbusCommand(0xD1, 2, "MFR_CONFIG_ALL_OBDEREN2974", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Read-only, hidden view of the same byte at 0xD1 as MFR_CONFIG_ALL_OBDEREN2978. It
        /// carries no category and is gated on revision 2.0.
        /// </summary>
        [PmBusHiddenStatus]
        [PmBusUserCommand]
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmbusMfrObderen2978AvailableAtRev(eObderen2978Rev.Obderen2978Rev2_0)]
        [PmBusReadOnly]
        public static readonly QuanelinPmbusCommand MFR_CONFIG_ALL_LIVE_OBDEREN2978 = new QuanelinPmbusCommand(0xD1, 1, "MFR_CONFIG_ALL_LIVE_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// Read-only, hidden view of the word at 0xD1 used by MFR_CONFIG_ALL_OBDEREN2974.
        /// </summary>
        [PmBusReadOnly]
        [PmBusMfr(eMfrType.Obderen2974)]
        [PmBusHiddenStatus]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand MFR_CONFIG_ALL_LIVE_OBDEREN2974 = new QuanelinPmbusCommand(0xD1, 2, "MFR_CONFIG_ALL_LIVE_OBDEREN2974", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Listed for three chips. It is revision-gated for OBDEREN3880 and OBDEREN2978 but not
        /// for OBDEREN2974. Code 0xEF is also ICI1_ZP2_OBDEREN3885C's.
        /// </summary>
        [PmBusUserCommand]
        [PmBusStatus]
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmBusMfr(eMfrType.Obderen2974)]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmbusMfrObderen3880AvailableAtRev(eObderen3880Rev.Obderen3880Rev2_0)]
        [PmbusMfrObderen2978AvailableAtRev(eObderen2978Rev.Obderen2978Rev2_0)]
        [Description("Manufacturer configuration bits that are common to all Fabrikam PMBus devices.")]
        [PmBusReadOnly]
        [Category("Status -- Global")]
        public static readonly QuanelinPmbusCommand MFR_COMMON = new QuanelinPmbusCommand(0xEF, 1, "MFR_COMMON", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// Paged, so it holds one value per page. This entry and MFR_CONFIG_OBDEREN2974 share code
        /// 0xD0 and word size.
        /// </summary>
        [Description("Manufacturer configuration bits that are channel specific.")]
        [PmBusUserCommand]
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmBusPaged]
        [Category("General Configuration Registers")]
        [PmbusDefaultValue((ushort)0x0412)]
        public static readonly QuanelinPmbusCommand MFR_CONFIG_OBDEREN2978 = new QuanelinPmbusCommand(0xD0, 2, "MFR_CONFIG_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.Word);

        /// <summary>
        /// Unlike the OBDEREN2978 entry at the same code, it declares no PmbusDefaultValue and no
        /// SortedProperty.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen2974)]
        [PmBusPaged]
        [Description("Manufacturer configuration bits that are channel specific.")]
        [PmBusUserCommand]
        [Category("General Configuration Registers")]
        public static readonly QuanelinPmbusCommand MFR_CONFIG_OBDEREN2974 = new QuanelinPmbusCommand(0xD0, 2, "MFR_CONFIG_OBDEREN2974", String.Empty, PmBusDataValue.eDataType.Word);

        /// <summary>
        /// Untagged field at 0x94. READ_DUTY_CYCLE reads the same code and format with attributes
        /// and dummyLimits; only this one is placed in AllCommands.
        /// </summary>
        public static readonly QuanelinPmbusCommand ReadDutyCycleCommand = new QuanelinPmbusCommand(0x94, 2, "Read Duty Cycle", "%", PmBusDataValue.eDataType.LinearFloat5_11);
        /// <summary>
        /// Its name text "READ_FREQUENCY" is also the name text of the READ_FREQUENCY field at the
        /// same code 0x95, so neither the name string nor the code tells them apart. This one is in
        /// AllCommands; the attributed one is not.
        /// </summary>
        public static readonly QuanelinPmbusCommand ReadFrequencyCommand = new QuanelinPmbusCommand(0x95, 2, "READ_FREQUENCY", "kHz", PmBusDataValue.eDataType.LinearFloat5_11);

        /// <summary>
        /// Seven-argument form with false, false. Its percent view passes false, true, and in this
        /// file the final true appears only on entries with a percent unit type.
        /// </summary>
        [Description("Returns the maximum measured value of VOUT.")]
        [PmBusUnitType(eUnitType.Voltage)]
        [SortedProperty(1)]
        [PmBusUserCommand]
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmBusPaged]
        [PmBusReadOnly]
        [Category("Telemetry -- Output Voltage (V)")]
        public static readonly QuanelinPmbusCommand MFR_VOUT_PEAK_OBDEREN2978 = new QuanelinPmbusCommand(0xDD, 2, "MFR_VOUT_PEAK_OBDEREN2978", "s", PmBusDataValue.eDataType.LinearFloat16, false, false);

        /// <summary>
        /// Built with the eight-argument overload and dummyLimits. It declares no PmBusMfr, while
        /// MFR_IOUT_PEAK_OBDEREN3880 at the same 0xD7 is tagged Obderen3880.
        /// </summary>
        [SortedProperty(1)]
        [PmBusReadOnly]
        [PmBusStatus]
        [Category("Telemetry -- Output Current")]
        [PmBusUnitType(eUnitType.Amperes)]
        [PmBusUserCommand]
        [Description("")]
        public static readonly QuanelinPmbusCommand MFR_IOUT_PEAK_OBDEREN2974 = new QuanelinPmbusCommand(0xD7, 2, "MFR_IOUT_PEAK_OBDEREN2974", "A", dummyLimits, PmBusDataValue.eDataType.LinearFloat5_11, false, false);

        /// <summary>
        /// Rank 3 under "Telemetry -- Output Current", after the peak at rank 1 and READ_IOUT at
        /// rank 2.
        /// </summary>
        [PmBusUserCommand]
        [PmBusReadOnly]
        [PmBusStatus]
        [Category("Telemetry -- Output Current")]
        [PmBusUnitType(eUnitType.Amperes)]
        [SortedProperty(3)]
        [Description("")]
        public static readonly QuanelinPmbusCommand MFR_IOUT_MIN_OBDEREN2974 = new QuanelinPmbusCommand(0xD8, 2, "MFR_IOUT_MIN_OBDEREN2974", "A", dummyLimits, PmBusDataValue.eDataType.LinearFloat5_11, false, false);

        /// <summary>
        /// Its format is a plain Word with an empty unit string; the millivolt reading comes only
        /// from the MfrIOutSenseVoltageMilliVolts unit type.
        /// </summary>
        [Description("")]
        [PmBusUserCommand]
        [PmBusReadOnly]
        [PmBusStatus]
        [Category("Telemetry -- Output Current")]
        [PmBusUnitType(eUnitType.MfrIOutSenseVoltageMilliVolts)]
        [SortedProperty(10)]
        public static readonly QuanelinPmbusCommand MFR_IOUT_SENSE_VOLTAGE_OBDEREN2974 = new QuanelinPmbusCommand(0xFA, 2, "MFR_IOUT_SENSE_VOLTAGE_OBDEREN2974", String.Empty, dummyLimits, PmBusDataValue.eDataType.Word, false, false);

        /// <summary>
        /// Plain Word with unit type PpmPerDegreeC. The OBDEREN3880 counterpart at the same 0xF6
        /// adds PmBusMfr, PmBusPaged and a default value.
        /// </summary>
        [PmBusUserCommand]
        [Description("Sets the temperature coefficient of the IOUT_CAL_GAIN register value in ppm/°C. This command uses the temperature as measured by the external temperature diode for the associated page.")]
        [SortedProperty(2)]
        [Category("Output Current Calibration")]
        [PmBusUnitType(eUnitType.PpmPerDegreeC)]
        public static readonly QuanelinPmbusCommand MFR_IOUT_CAL_GAIN_TC_OBDEREN2974 = new QuanelinPmbusCommand(0xF6, 2, "MFR_IOUT_CAL_GAIN_TC_OBDEREN2974", "A", dummyLimits, PmBusDataValue.eDataType.Word, false, false);

        /// <summary>
        /// The raw word is a gain scaled by 2^-14. A word of 16384 is a gain of 1.0, leaving the
        /// measured Kelvin value unscaled before the offset from
        /// MFR_EXTERNAL_TEMP_ADC_OFF_OBDEREN2974 is subtracted. Example: 300 K × 1.0 − 0 gives
        /// 300.
        /// </summary>
        [PmBusUnitType(eUnitType.None)]
        [PmBusUserCommand]
        [Category("External Temperature Calibration")]
        [Description("This command specifies the inverse of the external temperature sensor ideality factor.  READ_TEMPERATURE_1 = MeasuredExternalTemperatureInDegreeKelvin * (MFR_TEMP_1_GAIN_ADJUST_OBDEREN2974* 2^-14) – MFR_EXTERNAL_TEMP_ADC_OFF_OBDEREN2974")]
        [SortedProperty(1)]
        public static readonly QuanelinPmbusCommand MFR_TEMP_1_GAIN_ADJUST_OBDEREN2974 = new QuanelinPmbusCommand(0xF8, 2, "MFR_TEMP_1_GAIN_ADJUST_OBDEREN2974", "A", dummyLimits, PmBusDataValue.eDataType.Word, false, false);

        /// <summary>
        /// This offset is the term subtracted in the MFR_TEMP_1_GAIN_ADJUST_OBDEREN2974 formula.
        /// It is held in the linear format, unlike the gain, which is a plain word.
        /// </summary>
        [Description("This command will modify the offset of the external temperature sensor to account for non-idealities in the element and errors associated with the remote sensing of the temperature in the inductor.")]
        [PmBusUserCommand]
        [Category("External Temperature Calibration")]
        [PmBusUnitType(eUnitType.TemperatureOffset)]
        [SortedProperty(2)]
        public static readonly QuanelinPmbusCommand MFR_EXTERNAL_TEMP_ADC_OFF_OBDEREN2974 = new QuanelinPmbusCommand(0xF9, 2, "MFR_EXTERNAL_TEMP_ADC_OFF_OBDEREN2974", "A", dummyLimits, PmBusDataValue.eDataType.LinearFloat5_11, false, false);

        /// <summary>
        /// This is a second view of MFR_VOUT_PEAK_OBDEREN2978, with the same code 0xDD, size and
        /// format. It differs in the percent unit type, in PmBusNoRealCommand, and in the final
        /// constructor argument true. Every entry here shown as a percent of VOUT_COMMAND passes
        /// that same final true. Example: a peak of 1.1 V with VOUT_COMMAND at 1.0 V reads as 110
        /// %. Both fields read one register, so a code change must be made to both.
        /// </summary>
        [PmBusReadOnly]
        [Category("Telemetry -- Output Voltage (%)")]
        [PmBusUnitType(eUnitType.AlwaysPercentOfVout)]
        [SortedProperty(2)]
        [PmBusMfr(eMfrType.Obderen2978)]
        [Description("Returns the maximum measured value of VOUT represented as a % of VOUT_COMMAND.")]
        [PmBusNoRealCommand]
        [PmBusPaged]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand MFR_VOUT_PEAK_OBDEREN2978_PERCENT = new QuanelinPmbusCommand(0xDD, 2, "MFR_VOUT_PEAK_OBDEREN2978_PERCENT", "s", PmBusDataValue.eDataType.LinearFloat16, false, true);

        /// <summary>
        /// Four descending limit values, two above 1.0 and two below. READ_VOUT_PERCENT,
        /// FAULT_WARN_LIST and ReadIOutViaVOutCommand reuse 0x8B, and READ_VOUT is the one listed
        /// in AllCommands.
        /// </summary>
        [PmBusReadOnly]
        [PmBusUserCommand]
        [Category("Telemetry -- Output Voltage (V)")]
        [PmBusUnitType(eUnitType.Voltage)]
        [SortedProperty(3)]
        [Description("DC/DC converter output voltage read back")]
        [PmBusStatus]
        [PmBusPaged]
        public static readonly QuanelinPmbusCommand READ_VOUT = new QuanelinPmbusCommand(0x8B, 2, "READ_VOUT", "V", new QuanelinPmbusParameterLimits(1.2f, 1.1f, 0.9f, 0.8f), PmBusDataValue.eDataType.LinearFloat16, false, false);

        /// <summary>
        /// Same code, size, format and limit values as READ_VOUT. It differs only in unit type,
        /// PmBusNoRealCommand and the final true, so edits to READ_VOUT's code or limits should be
        /// mirrored here.
        /// </summary>
        [Description("DC/DC converter output voltage read back represented as a % of VOUT_COMMAND.")]
        [PmBusStatus]
        [Category("Telemetry -- Output Voltage (%)")]
        [PmBusUnitType(eUnitType.AlwaysPercentOfVout)]
        [SortedProperty(4)]
        [PmBusUserCommand]
        [PmBusNoRealCommand]
        [PmBusPaged]
        [PmBusReadOnly]
        public static readonly QuanelinPmbusCommand READ_VOUT_PERCENT = new QuanelinPmbusCommand(0x8B, 2, "READ_VOUT_PERCENT", "V", new QuanelinPmbusParameterLimits(1.2f, 1.1f, 0.9f, 0.8f), PmBusDataValue.eDataType.LinearFloat16, false, true);

        /// <summary>
        /// Gated on revision 2.0, as its percent view is. Code 0xFB is also
        /// MFR_REAL_TIME_OBDEREN3880, a ByteBlockRead.
        /// </summary>
        [PmBusReadOnly]
        [Category("Telemetry -- Output Voltage (V)")]
        [PmBusUnitType(eUnitType.Voltage)]
        [SortedProperty(5)]
        [Description("Returns the minimum ADC measured value of the channel's output voltage.")]
        [PmbusMfrObderen2978AvailableAtRev(eObderen2978Rev.Obderen2978Rev2_0)]
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmBusPaged]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand MFR_VOUT_MIN_OBDEREN2978 = new QuanelinPmbusCommand(0xFB, 2, "MFR_VOUT_MIN_OBDEREN2978", "s", PmBusDataValue.eDataType.LinearFloat16, false, false);

        /// <summary>
        /// Percent view of MFR_VOUT_MIN_OBDEREN2978 at the same code 0xFB, gated on the same
        /// revision attribute. Keep the two gates matched, or one view appears without the other.
        /// </summary>
        [PmBusPaged]
        [PmBusReadOnly]
        [PmBusUnitType(eUnitType.AlwaysPercentOfVout)]
        [SortedProperty(6)]
        [Description("Returns the minimum ADC measured value of the channels' output voltage as a % of VOUT_COMMAND.")]
        [PmbusMfrObderen2978AvailableAtRev(eObderen2978Rev.Obderen2978Rev2_0)]
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmBusNoRealCommand]
        [Category("Telemetry -- Output Voltage (%)")]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand MFR_VOUT_MIN_OBDEREN2978_PERCENT = new QuanelinPmbusCommand(0xFB, 2, "MFR_VOUT_MIN_OBDEREN2978_PERCENT", "s", PmBusDataValue.eDataType.LinearFloat16, false, true);

        /// <summary>
        /// Uses the String format at READ_VOUT's code 0x8B with the same four limit values. It
        /// carries PmBusNoRealCommand as the percent views do, and the description calls it a
        /// pseudo-register.
        /// </summary>
        [PmBusNoRealCommand]
        [PmBusStatus]
        [PmBusUserCommand]
        [Category("Status Summary")]
        [SortedProperty(1)]
        [Description("A pseudo-register that shows a single flat list of all paged and global faults for this page.  This is a convenience summary to enable quick summarization of faults and warnings for all pages in the system.")]
        [PmBusPaged]
        [PmBusReadOnly]
        public static readonly QuanelinPmbusCommand FAULT_WARN_LIST = new QuanelinPmbusCommand(0x8B, 2, "FAULT_WARN_LIST", "V", new QuanelinPmbusParameterLimits(1.2f, 1.1f, 0.9f, 0.8f), PmBusDataValue.eDataType.String, false, false);

        /// <summary>
        /// Not tagged PmBusPaged, unlike READ_TEMPERATURE_2. READ_TEMPERATURE1 and
        /// READ_INTERNAL_TEMP at the end are the same object, since the class is a reference type.
        /// </summary>
        [PmBusReadOnly]
        [Category("Telemetry -- Temperature")]
        [PmBusUnitType(eUnitType.Temperature)]
        [SortedProperty(2)]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmBusUserCommand]
        [PmBusStatus]
        public static readonly QuanelinPmbusCommand READ_TEMPERATURE_1 = new QuanelinPmbusCommand(0x8D, 2, "READ_TEMPERATURE_1", "C", dummyLimits, PmBusDataValue.eDataType.LinearFloat5_11, false, false);

        /// <summary>
        /// Paged, and its first trailing flag is true where READ_TEMPERATURE_1 passes false.
        /// ReadExternalTempCommand shares 0x8E; READ_TEMPERATURE2 below is an alias of this object.
        /// </summary>
        [PmBusUserCommand]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmBusPaged]
        [PmBusReadOnly]
        [PmBusStatus]
        [Category("Telemetry -- Temperature")]
        [PmBusUnitType(eUnitType.Temperature)]
        [SortedProperty(5)]
        public static readonly QuanelinPmbusCommand READ_TEMPERATURE_2 = new QuanelinPmbusCommand(0x8E, 2, "READ_TEMPERATURE_2", "C", dummyLimits, PmBusDataValue.eDataType.LinearFloat5_11, true, false);

        /// <summary>
        /// No PmBusMfr and no Description. Its rank 1 puts it ahead of READ_TEMPERATURE_1 (2) and
        /// READ_TEMPERATURE_2 (5) in "Telemetry -- Temperature".
        /// </summary>
        [PmBusStatus]
        [PmBusUserCommand]
        [PmBusReadOnly]
        [Category("Telemetry -- Temperature")]
        [PmBusUnitType(eUnitType.Temperature)]
        [SortedProperty(1)]
        public static readonly QuanelinPmbusCommand READ_TEMPERATURE_3 = new QuanelinPmbusCommand(0x8F, 2, "READ_TEMPERATURE_3", "C", dummyLimits, PmBusDataValue.eDataType.LinearFloat5_11, true, false);

        /// <summary>
        /// Rank 5 under "Telemetry -- Input Current", the same rank MFR_READ_IIN_OBDEREN3880 at
        /// 0xED uses.
        /// </summary>
        [PmBusUserCommand]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmBusReadOnly]
        [PmBusStatus]
        [Category("Telemetry -- Input Current")]
        [PmBusUnitType(eUnitType.Amperes)]
        [SortedProperty(5)]
        [Description("")]
        public static readonly QuanelinPmbusCommand READ_IIN = new QuanelinPmbusCommand(0x89, 2, "READ_IIN", "A", dummyLimits, PmBusDataValue.eDataType.LinearFloat5_11, true, false);

        /// <summary>
        /// Built by CreateLin5s11s from the ePmbusCommand value, so its code comes from that enum
        /// rather than a literal here. All four fan-speed entries pass true and carry the same four
        /// attributes.
        /// </summary>
        [PmBusUserCommand]
        [PmBusUnitType(eUnitType.Rpm)]
        [PmBusReadOnly]
        [PmBusStatus]
        public static readonly QuanelinPmbusCommand READ_FAN_SPEED_1 = CreateLin5s11s(ePmbusCommand.READ_FAN_SPEED_1, true);

        /// <summary>
        /// Same factory and flag as READ_FAN_SPEED_1; only the enum member differs.
        /// </summary>
        [PmBusUnitType(eUnitType.Rpm)]
        [PmBusUserCommand]
        [PmBusReadOnly]
        [PmBusStatus]
        public static readonly QuanelinPmbusCommand READ_FAN_SPEED_2 = CreateLin5s11s(ePmbusCommand.READ_FAN_SPEED_2, true);

        /// <summary>
        /// Third fan-speed reading, attributes in a different order but the same set.
        /// </summary>
        [PmBusUnitType(eUnitType.Rpm)]
        [PmBusStatus]
        [PmBusUserCommand]
        [PmBusReadOnly]
        public static readonly QuanelinPmbusCommand READ_FAN_SPEED_3 = CreateLin5s11s(ePmbusCommand.READ_FAN_SPEED_3, true);

        /// <summary>
        /// Last fan-speed reading, again through CreateLin5s11s with true.
        /// </summary>
        [PmBusUnitType(eUnitType.Rpm)]
        [PmBusStatus]
        [PmBusUserCommand]
        [PmBusReadOnly]
        public static readonly QuanelinPmbusCommand READ_FAN_SPEED_4 = CreateLin5s11s(ePmbusCommand.READ_FAN_SPEED_4, true);

        /// <summary>
        /// Unlike READ_PIN it has a Category and a SortedProperty and passes false to the factory.
        /// </summary>
        [PmBusReadOnly]
        [Category("Telemetry -- Output Power")]
        [SortedProperty(2)]
        [PmBusStatus]
        [PmBusUserCommand]
        [PmBusUnitType(eUnitType.Watt)]
        public static readonly QuanelinPmbusCommand READ_POUT = CreateLin5s11s(ePmbusCommand.READ_POUT, false);

        /// <summary>
        /// Passes true, where READ_POUT passes false.
        /// </summary>
        [PmBusStatus]
        [PmBusUnitType(eUnitType.Watt)]
        [PmBusUserCommand]
        [PmBusReadOnly]
        public static readonly QuanelinPmbusCommand READ_PIN = CreateLin5s11s(ePmbusCommand.READ_PIN, true);

        /// <summary>
        /// In this min/max group the input-side entries (VIN, IIN, PIN, TAMBIENT) pass true and the
        /// output-side ones (VOUT, IOUT, POUT) pass false. This field is separate from
        /// MFR_VIN_MIN_OBDEREN2978.
        /// </summary>
        [PmBusUnitType(eUnitType.Voltage)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand MFR_VIN_MIN = CreateLin5s11s(ePmbusCommand.MFR_VIN_MIN, true);

        /// <summary>
        /// Input-side, so true, like MFR_VIN_MIN.
        /// </summary>
        [PmBusUnitType(eUnitType.Voltage)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand MFR_VIN_MAX = CreateLin5s11s(ePmbusCommand.MFR_VIN_MAX, true);

        /// <summary>
        /// Input current maximum; true like the other input-side entries.
        /// </summary>
        [PmBusUserCommand]
        [PmBusUnitType(eUnitType.Amperes)]
        public static readonly QuanelinPmbusCommand MFR_IIN_MAX = CreateLin5s11s(ePmbusCommand.MFR_IIN_MAX, true);

        /// <summary>
        /// Input power maximum; true.
        /// </summary>
        [PmBusUserCommand]
        [PmBusUnitType(eUnitType.Watt)]
        public static readonly QuanelinPmbusCommand MFR_PIN_MAX = CreateLin5s11s(ePmbusCommand.MFR_PIN_MAX, true);

        /// <summary>
        /// Output-side, so false. It is a different object from MFR_VOUT_MIN_OBDEREN2978 at 0xFB.
        /// </summary>
        [PmBusUserCommand]
        [PmBusUnitType(eUnitType.Voltage)]
        public static readonly QuanelinPmbusCommand MFR_VOUT_MIN = CreateLin5s11s(ePmbusCommand.MFR_VOUT_MIN, false);

        /// <summary>
        /// Output-side maximum; false.
        /// </summary>
        [PmBusUnitType(eUnitType.Voltage)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand MFR_VOUT_MAX = CreateLin5s11s(ePmbusCommand.MFR_VOUT_MAX, false);

        /// <summary>
        /// Output current maximum; false.
        /// </summary>
        [PmBusUserCommand]
        [PmBusUnitType(eUnitType.Amperes)]
        public static readonly QuanelinPmbusCommand MFR_IOUT_MAX = CreateLin5s11s(ePmbusCommand.MFR_IOUT_MAX, false);

        /// <summary>
        /// Output power maximum; false.
        /// </summary>
        [PmBusUserCommand]
        [PmBusUnitType(eUnitType.Watt)]
        public static readonly QuanelinPmbusCommand MFR_POUT_MAX = CreateLin5s11s(ePmbusCommand.MFR_POUT_MAX, false);

        /// <summary>
        /// Ambient maximum, passing true like the input-side entries.
        /// </summary>
        [PmBusUnitType(eUnitType.Temperature)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand MFR_TAMBIENT_MAX = CreateLin5s11s(ePmbusCommand.MFR_TAMBIENT_MAX, true);

        /// <summary>
        /// Ambient minimum; true.
        /// </summary>
        [PmBusUserCommand]
        [PmBusUnitType(eUnitType.Temperature)]
        public static readonly QuanelinPmbusCommand MFR_TAMBIENT_MIN = CreateLin5s11s(ePmbusCommand.MFR_TAMBIENT_MIN, true);

        /// <summary>
        /// CreateByteBlock from the enum with true; no unit type or category.
        /// </summary>
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand MFR_EFFICIENCY_LL = CreateByteBlock(ePmbusCommand.MFR_EFFICIENCY_LL, true);

        /// <summary>
        /// Same shape as MFR_EFFICIENCY_LL, differing only in the enum member.
        /// </summary>
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand MFR_EFFICIENCY_HL = CreateByteBlock(ePmbusCommand.MFR_EFFICIENCY_HL, true);

        /// <summary>
        /// The sixteen scratchpad words alternate their flag: even indices pass true and odd
        /// indices false. Example: USER_DATA_00 is true, USER_DATA_01 false.
        /// </summary>
        [PmBusUserCommand]
        [Category("Scratchpad")]
        public static readonly QuanelinPmbusCommand USER_DATA_00 = CreateWord(ePmbusCommand.USER_DATA_00, true);

        /// <summary>
        /// Odd index, so false.
        /// </summary>
        [Category("Scratchpad")]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand USER_DATA_01 = CreateWord(ePmbusCommand.USER_DATA_01, false);

        /// <summary>
        /// Even index, true.
        /// </summary>
        [PmBusUserCommand]
        [Category("Scratchpad")]
        public static readonly QuanelinPmbusCommand USER_DATA_02 = CreateWord(ePmbusCommand.USER_DATA_02, true);

        /// <summary>
        /// Odd index, false.
        /// </summary>
        [Category("Scratchpad")]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand USER_DATA_03 = CreateWord(ePmbusCommand.USER_DATA_03, false);

        /// <summary>
        /// Even index, true.
        /// </summary>
        [Category("Scratchpad")]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand USER_DATA_04 = CreateWord(ePmbusCommand.USER_DATA_04, true);

        /// <summary>
        /// Odd index, false.
        /// </summary>
        [Category("Scratchpad")]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand USER_DATA_05 = CreateWord(ePmbusCommand.USER_DATA_05, false);

        /// <summary>
        /// Even index, true.
        /// </summary>
        [PmBusUserCommand]
        [Category("Scratchpad")]
        public static readonly QuanelinPmbusCommand USER_DATA_06 = CreateWord(ePmbusCommand.USER_DATA_06, true);

        /// <summary>
        /// Odd index, false.
        /// </summary>
        [Category("Scratchpad")]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand USER_DATA_07 = CreateWord(ePmbusCommand.USER_DATA_07, false);

        /// <summary>
        /// Even index, true.
        /// </summary>
        [Category("Scratchpad")]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand USER_DATA_08 = CreateWord(ePmbusCommand.USER_DATA_08, true);

        /// <summary>
        /// Odd index, false.
        /// </summary>
        [Category("Scratchpad")]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand USER_DATA_09 = CreateWord(ePmbusCommand.USER_DATA_09, false);

        /// <summary>
        /// Even index, true.
        /// </summary>
        [PmBusUserCommand]
        [Category("Scratchpad")]
        public static readonly QuanelinPmbusCommand USER_DATA_10 = CreateWord(ePmbusCommand.USER_DATA_10, true);

        /// <summary>
        /// Odd index, false.
        /// </summary>
        [Category("Scratchpad")]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand USER_DATA_11 = CreateWord(ePmbusCommand.USER_DATA_11, false);

        /// <summary>
        /// Even index, true.
        /// </summary>
        [PmBusUserCommand]
        [Category("Scratchpad")]
        public static readonly QuanelinPmbusCommand USER_DATA_12 = CreateWord(ePmbusCommand.USER_DATA_12, true);

        /// <summary>
        /// Odd index, false.
        /// </summary>
        [PmBusUserCommand]
        [Category("Scratchpad")]
        public static readonly QuanelinPmbusCommand USER_DATA_13 = CreateWord(ePmbusCommand.USER_DATA_13, false);

        /// <summary>
        /// Even index, true.
        /// </summary>
        [PmBusUserCommand]
        [Category("Scratchpad")]
        public static readonly QuanelinPmbusCommand USER_DATA_14 = CreateWord(ePmbusCommand.USER_DATA_14, true);

        /// <summary>
        /// Last scratchpad word, odd index, false.
        /// </summary>
        [Category("Scratchpad")]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand USER_DATA_15 = CreateWord(ePmbusCommand.USER_DATA_15, false);

        /// <summary>
        /// The validator bounds edits between 0 and the float literal given. IOUT_SCALE at the end
        /// is an alias of this same object. Its default word equals FREQUENCY_SWITCH's.
        /// </summary>
        [Description("Value of output current sense element in milliohms")]
        [PmBusUserCommand]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PropertyValidator(typeof(PropertyValidatorMinMax), 0f, 6.5535e+19f)]
        [PmbusDefaultValue((ushort)0xFBE8)]
        [PmBusPaged]
        [Category("Output Current Calibration")]
        [PmBusUnitType(eUnitType.mOhms)]
        [SortedProperty(1)]
        public static readonly QuanelinPmbusCommand IOUT_CAL_GAIN = CreateLin5s11s(ePmbusCommand.IOUT_CAL_GAIN, false);

        /// <summary>
        /// 0xF6 is used by MFR_IOUT_CAL_GAIN_TC_OBDEREN2974 too, and by ADC_CTRL_OBDEREN3885C.
        /// </summary>
        [PmBusUserCommand]
        [SortedProperty(2)]
        [Description("")]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmbusDefaultValue((ushort)0x8000)]
        [PmBusPaged]
        [Category("Output Current Calibration")]
        [PmBusUnitType(eUnitType.PpmPerDegreeC)]
        public static readonly QuanelinPmbusCommand MFR_IOUT_CAL_GAIN_TC_OBDEREN3880 = new QuanelinPmbusCommand(0xF6, 2, "MFR_IOUT_CAL_GAIN_TC_OBDEREN3880", "ppm/deg C", dummyLimits, PmBusDataValue.eDataType.Word, false, false);


        /// <summary>
        /// Same code, format and name text as ReadFrequencyCommand, but built with dummyLimits and
        /// first flag true, and with attributes that place it under "Telemetry -- PWM".
        /// </summary>
        [PmBusUserCommand]
        [Category("Telemetry -- PWM")]
        [PmBusUnitType(eUnitType.kHz)]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmBusReadOnly]
        [PmBusStatus]
        [SortedProperty(1)]
        [Description("")]
        public static readonly QuanelinPmbusCommand READ_FREQUENCY = new QuanelinPmbusCommand(0x95, 2, "READ_FREQUENCY", "kHz", dummyLimits, PmBusDataValue.eDataType.LinearFloat5_11, true, false);

        /// <summary>
        /// Word format with a kHz unit string, seven-argument form true, false. Listed in
        /// AllCommands.
        /// </summary>
        [PmbusDefaultValue((ushort)0xFBE8)]
        [PmBusMfr(eMfrType.Obderen3880)]
        [SortedProperty(3)]
        [Description("")]
        [PmBusUserCommand]
        [PmBusPaged]
        [Category("PWM Related Configuration")]
        public static readonly QuanelinPmbusCommand FREQUENCY_SWITCH = new QuanelinPmbusCommand(0x33, 2, "FREQUENCY_SWITCH", "kHz", PmBusDataValue.eDataType.Word, true, false);

        /// <summary>
        /// A byte built through the dummyLimits overload. The MPW counterpart gets its code from
        /// ePmBusMfrObderen3880MpwCommand through CreateByte instead.
        /// </summary>
        [PmbusDefaultValue((ushort)0x0000)]
        [PmBusPaged]
        [PmBusUserCommand]
        [Category("PWM Related Configuration")]
        [SortedProperty(1)]
        [Description("")]
        [PmBusMfr(eMfrType.Obderen3880)]
        public static readonly QuanelinPmbusCommand MFR_PWM_MODE_OBDEREN3880 = new QuanelinPmbusCommand(0xD4, 1, "MFR_PWM_MODE_OBDEREN3880", String.Empty, dummyLimits, PmBusDataValue.eDataType.Byte, false, false);

        /// <summary>
        /// Ranks 3 to 5 in "Output Current" go OC fault, OC warn, UC fault. This one declares no
        /// PmBusUnitType, unlike the other two.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmbusDefaultValue((ushort)0x936B)]
        [Category("Output Current")]
        [SortedProperty(3)]
        [Description("")]
        [PmBusPaged]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand IOUT_OC_FAULT_LIMIT = new QuanelinPmbusCommand(0x46, 2, "IOUT_OC_FAULT_LIMIT", "A", dummyLimits, PmBusDataValue.eDataType.LinearFloat5_11, false, false);

        /// <summary>
        /// Rank 4 with unit type Amperes. 0x4A is also CH0_B_UV_OBDEREN2970.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen3880)]
        [Description("")]
        [PmBusUserCommand]
        [PmBusPaged]
        [Category("Output Current")]
        [PmBusUnitType(eUnitType.Amperes)]
        [SortedProperty(4)]
        public static readonly QuanelinPmbusCommand IOUT_OC_WARN_LIMIT = new QuanelinPmbusCommand(0x4A, 2, "IOUT_OC_WARN_LIMIT", "A", dummyLimits, PmBusDataValue.eDataType.LinearFloat5_11, false, false);

        /// <summary>
        /// Input-current limits pass true as their first flag, where the output-current limits pass
        /// false.
        /// </summary>
        [PmBusUnitType(eUnitType.Amperes)]
        [Description("")]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmBusPaged]
        [Category("Input Current")]
        [PmBusUserCommand]
        [SortedProperty(2)]
        public static readonly QuanelinPmbusCommand IIN_OC_FAULT_LIMIT = new QuanelinPmbusCommand(0x5B, 2, "IIN_OC_FAULT_LIMIT", "A", dummyLimits, PmBusDataValue.eDataType.LinearFloat5_11, true, false);

        /// <summary>
        /// Rank 3 after the fault limit at rank 2.
        /// </summary>
        [PmBusUnitType(eUnitType.Amperes)]
        [PmBusUserCommand]
        [SortedProperty(3)]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmBusPaged]
        [Category("Input Current")]
        [Description("")]
        public static readonly QuanelinPmbusCommand IIN_OC_WARN_LIMIT = new QuanelinPmbusCommand(0x5D, 2, "IIN_OC_WARN_LIMIT", "A", dummyLimits, PmBusDataValue.eDataType.LinearFloat5_11, true, false);

        /// <summary>
        /// READ_IIOUT at the end aliases this object. ReadIOutCommand shares the code and the name
        /// text "READ_IOUT" and is the one listed in AllCommands.
        /// </summary>
        [Description("")]
        [SortedProperty(2)]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmBusUnitType(eUnitType.Amperes)]
        [PmBusUserCommand]
        [PmBusReadOnly]
        [PmBusStatus]
        [Category("Telemetry -- Output Current")]
        public static readonly QuanelinPmbusCommand READ_IOUT = new QuanelinPmbusCommand(0x8C, 2, "READ_IOUT", "A", dummyLimits, PmBusDataValue.eDataType.LinearFloat5_11, false, false);

        /// <summary>
        /// A plain Word at 0xBB, with the amperes reading carried only by unit type
        /// MfrReadIoutAmps; its PmBusMfr attribute names Obderen3880.
        /// </summary>
        [PmBusStatus]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmBusReadOnly]
        [PmBusUserCommand]
        [Category("Telemetry -- Output Current")]
        [PmBusUnitType(eUnitType.MfrReadIoutAmps)]
        [SortedProperty(2)]
        [Description("")]
        public static readonly QuanelinPmbusCommand MFR_READ_IOUT_OBDEREN2974 = new QuanelinPmbusCommand(0xBB, 2, "MFR_READ_IOUT_OBDEREN2974", "A", dummyLimits, PmBusDataValue.eDataType.Word, false, false);

        /// <summary>
        /// Attributed twin of ReadDutyCycleCommand at 0x94, with unit type Percent and dummyLimits.
        /// </summary>
        [Description("Temperature read back")]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmBusUserCommand]
        [PmBusReadOnly]
        [PmBusStatus]
        [Category("Telemetry -- PWM")]
        [PmBusUnitType(eUnitType.Percent)]
        [SortedProperty(2)]
        public static readonly QuanelinPmbusCommand READ_DUTY_CYCLE = new QuanelinPmbusCommand(0x94, 2, "READ_DUTY_CYCLE", "%", dummyLimits, PmBusDataValue.eDataType.LinearFloat5_11, false, false);


        /// <summary>
        /// Six-argument form with true. MFR_VIN_PEAK_OBDEREN3880 reads the same 0xDE with the same
        /// format.
        /// </summary>
        [Category("Telemetry -- Input Voltage")]
        [PmBusMfr(eMfrType.Obderen2978)]
        [Description("Returns the maximum ADC measured value of VIN.")]
        [PmBusUserCommand]
        [PmBusReadOnly]
        [PmBusUnitType(eUnitType.Voltage)]
        [SortedProperty(7)]
        public static readonly QuanelinPmbusCommand MFR_VIN_PEAK_OBDEREN2978 = new QuanelinPmbusCommand(0xDE, 2, "MFR_VIN_PEAK_OBDEREN2978", "s", PmBusDataValue.eDataType.LinearFloat5_11, true);

        /// <summary>
        /// Its four limit values are exactly ten times READ_VOUT's: 12, 11, 9, 8 against 1.2, 1.1,
        /// 0.9, 0.8.
        /// </summary>
        [PmBusUserCommand]
        [Category("Telemetry -- Input Voltage")]
        [Description("Supply voltage read back")]
        [PmBusReadOnly]
        [PmBusStatus]
        [PmBusUnitType(eUnitType.Voltage)]
        [SortedProperty(8)]
        public static readonly QuanelinPmbusCommand READ_VIN = new QuanelinPmbusCommand(0x88, 2, "READ_VIN", "V", new QuanelinPmbusParameterLimits(12f, 11f, 9f, 8f), PmBusDataValue.eDataType.LinearFloat5_11, true, false);

        /// <summary>
        /// Gated on revision 2.0, while the peak at 0xDE is not. 0xFC is also
        /// TEST_MODE_OBDEREN3885C and MFR_ROM_CRC_OBDEREN3880.
        /// </summary>
        [PmBusUnitType(eUnitType.Voltage)]
        [PmbusMfrObderen2978AvailableAtRev(eObderen2978Rev.Obderen2978Rev2_0)]
        [PmBusMfr(eMfrType.Obderen2978)]
        [Description("Returns the minimum ADC measured value of VIN.")]
        [PmBusUserCommand]
        [PmBusReadOnly]
        [Category("Telemetry -- Input Voltage")]
        [SortedProperty(9)]
        public static readonly QuanelinPmbusCommand MFR_VIN_MIN_OBDEREN2978 = new QuanelinPmbusCommand(0xFC, 2, "MFR_VIN_MIN_OBDEREN2978", "s", PmBusDataValue.eDataType.LinearFloat5_11, true);

        /// <summary>
        /// Not revision-gated, unlike the minimum at 0xFD. MFR_TEMPERATURE1_PEAK_OBDEREN3880 shares
        /// 0xDF.
        /// </summary>
        [PmBusUserCommand]
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmBusReadOnly]
        [Description("Returns the maximum ADC measured value temperature.")]
        [Category("Telemetry -- Temperature")]
        [PmBusUnitType(eUnitType.Temperature)]
        [SortedProperty(1)]
        public static readonly QuanelinPmbusCommand MFR_TEMPERATURE_PEAK_OBDEREN2978 = new QuanelinPmbusCommand(0xDF, 2, "MFR_TEMPERATURE_PEAK_OBDEREN2978", "s", PmBusDataValue.eDataType.LinearFloat5_11, true);

        /// <summary>
        /// Gated on revision 2.0 and tagged PmBusStatus, which the peak is not.
        /// </summary>
        [PmbusMfrObderen2978AvailableAtRev(eObderen2978Rev.Obderen2978Rev2_0)]
        [SortedProperty(3)]
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmBusUserCommand]
        [PmBusReadOnly]
        [PmBusStatus]
        [Description("Returns the minimum ADC measured value temperature.")]
        [Category("Telemetry -- Temperature")]
        [PmBusUnitType(eUnitType.Temperature)]
        public static readonly QuanelinPmbusCommand MFR_TEMPERATURE_MIN_OBDEREN2978 = new QuanelinPmbusCommand(0xFD, 2, "MFR_TEMPERATURE_MIN_OBDEREN2978", "s", PmBusDataValue.eDataType.LinearFloat5_11, true);

        /// <summary>
        /// Reads 0x8B as LinearFloat5_11, while READ_VOUT reads the same code as LinearFloat16; it
        /// reuses READ_VOUT's four limit values.
        /// </summary>
        public static readonly QuanelinPmbusCommand ReadIOutViaVOutCommand = new QuanelinPmbusCommand(0x8B, 2, "Read VOut via IOut", "V", new QuanelinPmbusParameterLimits(1.2f, 1.1f, 0.9f, 0.8f), PmBusDataValue.eDataType.LinearFloat5_11, false, false);
        /// <summary>
        /// Five-argument form with no limits or flags. It is the READ_IOUT object AllCommands
        /// contains.
        /// </summary>
        public static readonly QuanelinPmbusCommand ReadIOutCommand = new QuanelinPmbusCommand(0x8C, 2, "READ_IOUT", "A", PmBusDataValue.eDataType.LinearFloat5_11);
        /// <summary>
        /// Uses the other limits overload: two values and eLimitsType.Over rather than four values.
        /// It shares 0x8E with READ_TEMPERATURE_2.
        /// </summary>
        public static readonly QuanelinPmbusCommand ReadExternalTempCommand = new QuanelinPmbusCommand(0x8E, 2, "Read External Temp", "C", new QuanelinPmbusParameterLimits(52f, 50f, QuanelinPmbusParameterLimits.eLimitsType.Over), PmBusDataValue.eDataType.LinearFloat5_11, true, false);

        /// <summary>
        /// Radio-button look and feel applied to the whole value, with no sub-property name. Code
        /// 0x01 is also GPI_CONFIG_OBDEREN2933 and an OBDEREN2978 trim word.
        /// </summary>
        [PmBusPaged]
        [SortedProperty(1)]
        [Category("On/Off Control and Margining")]
        [PropertyLook(typeof(PropertyRadioButtonLook))]
        [PropertyFeel("radiobutton")]
        [Description("The OPERATION() command is used to turn the unit on and off in conjunction with the CONTROLn pin and ON_OFF_CONFIG(). The unit stays in the commanded operating mode until a subsequent OPERATION() command or change in the state of the CONTROLn pin instructs the device to change to another mode.")]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand OPERATION = new QuanelinPmbusCommand(0x01, 1, "OPERATION", String.Empty, PmBusDataValue.eDataType.Byte);

        /// <summary>
        /// Each of the five named sub-properties receives both a checkbox PropertyFeel and a
        /// checkbox PropertyLook; the attribute order is irrelevant, but each name must match a
        /// sub-property of the value exactly, and a name given only one of the pair gets only half
        /// the editor.
        /// </summary>
        [PmbusDefaultValue((ushort)0x0016)]
        [PropertyFeel("ControlPinIsImmediateOff", "checkbox")]
        [PropertyLook("UsePmbusCommand", typeof(PropertyCheckboxLook))]
        [PropertyFeel("UsePmbusCommand", "checkbox")]
        [PropertyLook("UseControlPin", typeof(PropertyCheckboxLook))]
        [PropertyFeel("UseControlPin", "checkbox")]
        [PropertyLook("ControlPinIsActiveHi", typeof(PropertyCheckboxLook))]
        [PropertyFeel("ControlledOn", "checkbox")]
        [PropertyFeel("ControlPinIsActiveHi", "checkbox")]
        [PmBusUserCommand]
        [PmBusPaged]
        [PropertyLook("ControlledOn", typeof(PropertyCheckboxLook))]
        [Category("On/Off Control and Margining")]
        [SortedProperty(0)]
        [Description("CONTROL pin & PMBus bus on/off command setting.")]
        [PropertyLook("ControlPinIsImmediateOff", typeof(PropertyCheckboxLook))]
        public static readonly QuanelinPmbusCommand ON_OFF_CONFIG = new QuanelinPmbusCommand(0x02, 1, "ON_OFF_CONFIG", String.Empty, PmBusDataValue.eDataType.Byte);

        /// <summary>
        /// Read-only, with per-chip MfrDescription text instead of a plain Description. With the
        /// exponent −13 the description names, one LSB is 2^-13 V, and 65535 × 2^-13 ≈ 7.9999 V,
        /// the "up to 8V" range it mentions.
        /// </summary>
        [Category("Output Voltage")]
        [MfrDescription(eMfrType.Obderen3880, "Output voltage format control.  With the OBDEREN3880 the VOUT_MODE exponent is fixed at -12.  This will change at a later date to -13")]
        [PmBusReadOnly]
        [SortedProperty(0)]
        [PmBusUserCommand]
        [PmBusPaged]
        [MfrDescription(eMfrType.Obderen2978, "Output voltage format control.  With the OBDEREN2978 the VOUT_MODE exponent is fixed at -13.  This gives you maximum numerical precision for voltages up to 8V")]
        public static readonly QuanelinPmbusCommand VOUT_MODE = new QuanelinPmbusCommand(0x20, 1, "VOUT_MODE", String.Empty, PmBusDataValue.eDataType.Byte);

        /// <summary>
        /// Unit type Voltage with false, false; it is not one of the percent entries that end in
        /// true.
        /// </summary>
        [PmbusDefaultValue((ushort)0x8000)]
        [PmBusUserCommand]
        [PmBusPaged]
        [Category("Output Voltage")]
        [PmBusUnitType(eUnitType.Voltage)]
        [SortedProperty(1)]
        [Description("The VOUT_MAX command sets an upper limit on the output voltage, in volts, the unit can command regardless of any other commands or combinations.")]
        public static readonly QuanelinPmbusCommand VOUT_MAX = new QuanelinPmbusCommand(0x24, 2, "VOUT_MAX", "%", PmBusDataValue.eDataType.LinearFloat16, false, false);

        /// <summary>
        /// A single byte at 0x10. OBDEREN2933 and OBDEREN2936 keep their write protection in a
        /// word at 0x00 instead.
        /// </summary>
        [PropertyFeel("radiobutton")]
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmBusMfr(eMfrType.Obderen3880)]
        [SortedProperty(1)]
        [Description("")]
        [Category("Addressing and Write Protect")]
        [PmbusDefaultValue((ushort)0x0000)]
        [PropertyLook(typeof(PropertyRadioButtonLook))]
        [PmbusMfrObderen2978AvailableAtRev(eObderen2978Rev.Obderen2978Rev2_0)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand WRITE_PROTECT = new QuanelinPmbusCommand(0x10, 1, "WRITE_PROTECT", String.Empty, PmBusDataValue.eDataType.Byte, true, false);

        /// <summary>
        /// Send-byte built by CreateSendByte from the enum, tagged PmBusMomentary; all five store
        /// and restore entries here pass true.
        /// </summary>
        [PmBusMomentary]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand STORE_DEFAULT_ALL = CreateSendByte(ePmbusCommand.STORE_DEFAULT_ALL, true);

        /// <summary>
        /// Same factory and flag as STORE_DEFAULT_ALL.
        /// </summary>
        [PmBusMomentary]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand STORE_DEFAULT_CODE = CreateSendByte(ePmbusCommand.STORE_DEFAULT_CODE, true);

        /// <summary>
        /// Same shape; only the enum member differs.
        /// </summary>
        [PmBusMomentary]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand RESTORE_DEFAULT_CODE = CreateSendByte(ePmbusCommand.RESTORE_DEFAULT_CODE, true);

        /// <summary>
        /// Same shape, PmBusMomentary.
        /// </summary>
        [PmBusUserCommand]
        [PmBusMomentary]
        public static readonly QuanelinPmbusCommand STORE_USER_CODE = CreateSendByte(ePmbusCommand.STORE_USER_CODE, true);

        /// <summary>
        /// Last of the factory-built store and restore group.
        /// </summary>
        [PmBusUserCommand]
        [PmBusMomentary]
        public static readonly QuanelinPmbusCommand RESTORE_USER_CODE = CreateSendByte(ePmbusCommand.RESTORE_USER_CODE, true);

        /// <summary>
        /// Block write, block read process call with true. COEFFICIENTS uses the same factory with
        /// false.
        /// </summary>
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand QUERY = CreateBlockWriteBlockReadProcessCall(ePmbusCommand.QUERY, true);

        /// <summary>
        /// CreateLin16s with false, as VOUT_CAL_OFFSET.
        /// </summary>
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand VOUT_TRIM = CreateLin16s(ePmbusCommand.VOUT_TRIM, false);

        /// <summary>
        /// Same factory and flag as VOUT_TRIM.
        /// </summary>
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand VOUT_CAL_OFFSET = CreateLin16s(ePmbusCommand.VOUT_CAL_OFFSET, false);

        /// <summary>
        /// Unit type mVPerUs. It is a separate object from VOutTransitionRate, which is the one in
        /// AllCommands.
        /// </summary>
        [PmBusUserCommand]
        [PmBusUnitType(eUnitType.mVPerUs)]
        public static readonly QuanelinPmbusCommand VOUT_TRANSITION_RATE = CreateLin5s11s(ePmbusCommand.VOUT_TRANSITION_RATE, false);

        /// <summary>
        /// Unit type mVPerAmp, whereas VOutDroop carries the unit string "V".
        /// </summary>
        [PmBusUnitType(eUnitType.mVPerAmp)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand VOUT_DROOP = CreateLin5s11s(ePmbusCommand.VOUT_DROOP, false);

        /// <summary>
        /// No unit type; built the same way as VOUT_SCALE_MONITOR.
        /// </summary>
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand VOUT_SCALE_LOOP = CreateLin5s11s(ePmbusCommand.VOUT_SCALE_LOOP, false);

        /// <summary>
        /// Same factory and flag as VOUT_SCALE_LOOP.
        /// </summary>
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand VOUT_SCALE_MONITOR = CreateLin5s11s(ePmbusCommand.VOUT_SCALE_MONITOR, false);

        /// <summary>
        /// Same factory as QUERY, but false.
        /// </summary>
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand COEFFICIENTS = CreateBlockWriteBlockReadProcessCall(ePmbusCommand.COEFFICIENTS, false);

        /// <summary>
        /// Unit type Watt, flag false.
        /// </summary>
        [PmBusUnitType(eUnitType.Watt)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand POUT_MAX = CreateLin5s11s(ePmbusCommand.POUT_MAX, false);

        /// <summary>
        /// Factory-built with false and unit type Watt.
        /// </summary>
        [PmBusUnitType(eUnitType.Watt)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand MAX_DUTY = CreateLin5s11s(ePmbusCommand.MAX_DUTY, false);

        /// <summary>
        /// CreateWord with false, as the odd-indexed scratchpad words.
        /// </summary>
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand INTERLEAVE = CreateWord(ePmbusCommand.INTERLEAVE, false);

        /// <summary>
        /// Unit type Amperes; complements the IOUT_CAL_GAIN entry in the same calibration area.
        /// </summary>
        [PmBusUserCommand]
        [PmBusUnitType(eUnitType.Amperes)]
        public static readonly QuanelinPmbusCommand IOUT_CAL_OFFSET = CreateLin5s11s(ePmbusCommand.IOUT_CAL_OFFSET, false);

        /// <summary>
        /// Fan config bytes and fan command values all pass true.
        /// </summary>
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand FAN_CONFIG_1_2 = CreateByte(ePmbusCommand.FAN_CONFIG_1_2, true);

        /// <summary>
        /// Fan command 1, built by CreateLin5s11s.
        /// </summary>
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand FAN_COMMAND_1 = CreateLin5s11s(ePmbusCommand.FAN_COMMAND_1, true);

        /// <summary>
        /// Fan command 2, same factory and flag.
        /// </summary>
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand FAN_COMMAND_2 = CreateLin5s11s(ePmbusCommand.FAN_COMMAND_2, true);

        /// <summary>
        /// Config byte for fans 3 and 4.
        /// </summary>
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand FAN_CONFIG_3_4 = CreateByte(ePmbusCommand.FAN_CONFIG_3_4, true);

        /// <summary>
        /// Fan command 3.
        /// </summary>
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand FAN_COMMAND_3 = CreateLin5s11s(ePmbusCommand.FAN_COMMAND_3, true);

        /// <summary>
        /// Fan command 4.
        /// </summary>
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand FAN_COMMAND_4 = CreateLin5s11s(ePmbusCommand.FAN_COMMAND_4, true);

        /// <summary>
        /// Status bytes here use CreateByte with true and carry no PmBusReadOnly.
        /// </summary>
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand STATUS_OTHER = CreateByte(ePmbusCommand.STATUS_OTHER, true);

        /// <summary>
        /// Same factory and flag as STATUS_OTHER.
        /// </summary>
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand STATUS_FANS_1_2 = CreateByte(ePmbusCommand.STATUS_FANS_1_2, true);

        /// <summary>
        /// Same shape for fans 3 and 4.
        /// </summary>
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand STATUS_FANS_3_4 = CreateByte(ePmbusCommand.STATUS_FANS_3_4, true);

        /// <summary>
        /// Unit type Voltage, flag false.
        /// </summary>
        [PmBusUnitType(eUnitType.Voltage)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand READ_VCAP = CreateLin5s11s(ePmbusCommand.READ_VCAP, false);

        /// <summary>
        /// The code comes from ePmBusMfrObderen3880Command rather than a literal. Writes made
        /// while either RUN pin is high are ignored and raise a CML data fault.
        /// </summary>
        [PmBusUserCommand]
        [PmBusPaged]
        [Category("PWM Related Configuration")]
        [SortedProperty(2)]
        [Description("Sets the switching frequency phase offset with respect to the falling edge of the SYNC signal.\n\nIf either RUN pin is high, commands are ignored and will result in a CML data fault being asserted")]
        [PmbusDefaultValue((ushort)0x0000)]
        [PmBusMfr(eMfrType.Obderen3880)]
        public static readonly QuanelinPmbusCommand MFR_PWM_CONFIG_OBDEREN3880 = CreateByte(ePmBusMfrObderen3880Command.MFR_PWM_CONFIG_OBDEREN3880, true);

        /// <summary>
        /// A byte at 0xD0 with no PmBusMfr attribute. Rank 11 places it after
        /// MFR_CONFIG_ALL_OBDEREN3880 at rank 10.
        /// </summary>
        [PmBusUserCommand]
        [PmbusDefaultValue((ushort)0x0000)]
        [Description("Channel specific configuration command.")]
        [Category("General Configuration Registers")]
        [SortedProperty(11)]
        public static readonly QuanelinPmbusCommand MFR_CHAN_CONFIG_OBDEREN3880 = new QuanelinPmbusCommand(0xD0, 1, "MFR_CHAN_CONFIG_OBDEREN3880", String.Empty, PmBusDataValue.eDataType.Byte, false);

        /// <summary>
        /// Gated on revision 2.0, like its hidden live view. Size 1 and Byte must change together
        /// with that view.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmbusDefaultValue((ushort)0x0000)]
        [Description("Manufacturer configuration bits that are common to all pages.")]
        [PmBusUserCommand]
        [PmbusMfrObderen3880AvailableAtRev(eObderen3880Rev.Obderen3880Rev2_0)]
        [Category("General Configuration Registers")]
        [SortedProperty(10)]
        public static readonly QuanelinPmbusCommand MFR_CONFIG_ALL_OBDEREN3880 = new QuanelinPmbusCommand(0xD1, 1, "MFR_CONFIG_ALL_OBDEREN3880", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// Read-only, hidden view of MFR_CONFIG_ALL_OBDEREN3880 at the same code and size.
        /// </summary>
        [PmBusUserCommand]
        [PmBusReadOnly]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmbusMfrObderen3880AvailableAtRev(eObderen3880Rev.Obderen3880Rev2_0)]
        [PmBusHiddenStatus]
        public static readonly QuanelinPmbusCommand MFR_CONFIG_ALL_LIVE_OBDEREN3880 = new QuanelinPmbusCommand(0xD1, 1, "MFR_CONFIG_ALL_LIVE_OBDEREN3880", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// No attributes at all; the code comes from ePmBusMfrObderen3880Command through
        /// CreateByteBlock.
        /// </summary>
        public static readonly QuanelinPmbusCommand MFR_TRIM_OBDEREN3880 = CreateByteBlock(ePmBusMfrObderen3880Command.MFR_TRIM_OBDEREN3880, true);
        /// <summary>
        /// A block read at 0xEE. The same code serves MFR_FAULT_LOG_READ_OBDEREN2978 and
        /// ICI1_ZP1_OBDEREN3885C.
        /// </summary>
        public static readonly QuanelinPmbusCommand MFR_FAULT_LOG_READ_OBDEREN3880 = new QuanelinPmbusCommand(0xEE, 2, "MFR_FAULT_LOG_READ_OBDEREN3880", String.Empty, PmBusDataValue.eDataType.ByteBlockRead, true);

        /// <summary>
        /// Shares its description text and default word with MFR_RAIL_ADDRESS_OBDEREN3880, so only
        /// the code and name tell the two apart.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmbusDefaultValue((ushort)0x0080)]
        [Description("Enables direct device address access to the PAGE activated channel")]
        [PmBusUserCommand]
        [PmbusMfrObderen3880AvailableAtRev(eObderen3880Rev.Obderen3880Rev2_0)]
        [Category("Addressing and Write Protect")]
        public static readonly QuanelinPmbusCommand MFR_CHANNEL_ADDRESS_OBDEREN3880 = new QuanelinPmbusCommand(0xD8, 1, "MFR_CHANNEL_ADDRESS_OBDEREN3880", String.Empty, PmBusDataValue.eDataType.Byte, false);

        /// <summary>
        /// Byte at 0xFA, where MFR_IOUT_SENSE_VOLTAGE_OBDEREN2974 and MFR_SPARE3_OBDEREN2978 are
        /// words.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmbusDefaultValue((ushort)0x0080)]
        [Description("Enables direct device address access to the PAGE activated channel")]
        [PmBusUserCommand]
        [PmbusMfrObderen3880AvailableAtRev(eObderen3880Rev.Obderen3880Rev2_0)]
        [Category("Addressing and Write Protect")]
        public static readonly QuanelinPmbusCommand MFR_RAIL_ADDRESS_OBDEREN3880 = new QuanelinPmbusCommand(0xFA, 1, "MFR_RAIL_ADDRESS_OBDEREN3880", String.Empty, PmBusDataValue.eDataType.Byte, false);

        /// <summary>
        /// Byte at 0xE0, the code of MFR_DAC_OBDEREN2978 and VC0_CZ_OBDEREN3885C on other chips.
        /// </summary>
        [PmBusUserCommand]
        [PmbusDefaultValue((ushort)0x0000)]
        [Description("Instructs the device on what action to take in response to the loss of the SHARE_CLK input pin.")]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmbusMfrObderen3880AvailableAtRev(eObderen3880Rev.Obderen3880Rev2_0)]
        [Category("Fault Sharing -- Response")]
        public static readonly QuanelinPmbusCommand MFR_SHARE_CLK_RESPONSE_OBDEREN3880 = new QuanelinPmbusCommand(0xE0, 1, "MFR_SHARE_CLK_RESPONSE_OBDEREN3880", String.Empty, PmBusDataValue.eDataType.Byte, false);

        /// <summary>
        /// Holds a 7-bit address, 0 to 127. The same code 0xE6 is MFR_I2C_BASE_ADDRESS_OBDEREN2978
        /// on the other chip.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmBusUserCommand]
        [PmbusMfrObderen3880AvailableAtRev(eObderen3880Rev.Obderen3880Rev2_0)]
        [Category("Addressing and Write Protect")]
        [PmbusDefaultValue((ushort)0x005C)]
        [Description("Sets the 7 bits of the PMBus slave address for this device")]
        public static readonly QuanelinPmbusCommand MFR_ADDRESS_OBDEREN3880 = new QuanelinPmbusCommand(0xE6, 1, "MFR_ADDRESS_OBDEREN3880", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// Plain Word with the six-argument form and false; the formula in the OBDEREN2974
        /// counterpart's description shows how such a gain enters the temperature reading.
        /// </summary>
        [Category("External Temperature Calibration")]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmbusDefaultValue((ushort)0xBA00)]
        [SortedProperty(1)]
        [PmBusUserCommand]
        [Description("This command will modify the slope of the external temperature sensor to account for non-idealities in the element and errors associated with the remote sensing of the temperature in the inductor.")]
        [PmbusMfrObderen3880AvailableAtRev(eObderen3880Rev.Obderen3880Rev2_0)]
        public static readonly QuanelinPmbusCommand MFR_TEMP_1_GAIN_ADJUST_OBDEREN3880 = new QuanelinPmbusCommand(0xF8, 2, "MFR_TEMP_1_GAIN_ADJUST_OBDEREN3880", String.Empty, PmBusDataValue.eDataType.Word, false);

        /// <summary>
        /// The offset term is LinearFloat5_11, while the gain at 0xF8 is a Word, matching the split
        /// the OBDEREN2974 pair uses.
        /// </summary>
        [PmbusMfrObderen3880AvailableAtRev(eObderen3880Rev.Obderen3880Rev2_0)]
        [PmBusUnitType(eUnitType.TemperatureOffset)]
        [SortedProperty(2)]
        [Category("External Temperature Calibration")]
        [PmBusUserCommand]
        [PmbusDefaultValue((ushort)0xFDDE)]
        [Description("This command will modify the offset of the external temperature sensor to account for non-idealities in the element and errors associated with the remote sensing of the temperature in the inductor.")]
        [PmBusMfr(eMfrType.Obderen3880)]
        public static readonly QuanelinPmbusCommand MFR_EXTERNAL_TEMP_ADC_OFF_OBDEREN3880 = new QuanelinPmbusCommand(0xF9, 2, "MFR_EXTERNAL_TEMP_ADC_OFF_OBDEREN3880", String.Empty, PmBusDataValue.eDataType.LinearFloat5_11, false);

        /// <summary>
        /// 0xE9 is also MFR_VOUT_DISCHARGE_THRESHOLD_OBDEREN2978, another LinearFloat5_11.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen3880)]
        [SortedProperty(1)]
        [PmbusDefaultValue((ushort)0x8000)]
        [Description("")]
        [PmBusUserCommand]
        [PmBusUnitType(eUnitType.Amperes)]
        [Category("Input Current Calibration")]
        [PmbusMfrObderen3880AvailableAtRev(eObderen3880Rev.Obderen3880Rev2_0)]
        public static readonly QuanelinPmbusCommand MFR_IIN_OFFSET_OBDEREN3880 = new QuanelinPmbusCommand(0xE9, 2, "MFR_IIN_OFFSET_OBDEREN3880", String.Empty, PmBusDataValue.eDataType.LinearFloat5_11, false);

        /// <summary>
        /// Eight-argument form with dummyLimits; same category and rank as READ_IIN.
        /// </summary>
        [PmBusUnitType(eUnitType.Amperes)]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmBusUserCommand]
        [PmBusReadOnly]
        [PmBusStatus]
        [Category("Telemetry -- Input Current")]
        [SortedProperty(5)]
        [Description("")]
        public static readonly QuanelinPmbusCommand MFR_READ_IIN_OBDEREN3880 = new QuanelinPmbusCommand(0xED, 2, "MFR_READ_IIN_OBDEREN3880", "A", dummyLimits, PmBusDataValue.eDataType.LinearFloat5_11, false, false);

        /// <summary>
        /// Send-byte of size 0 with only PmBusMfr and a revision gate, no PmBusUserCommand or
        /// PmBusMomentary. MFR_FAULT_LOG_STORE_OBDEREN2978 uses the same 0xEA.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmbusMfrObderen3880AvailableAtRev(eObderen3880Rev.Obderen3880Rev2_0)]
        public static readonly QuanelinPmbusCommand MFR_FAULT_LOG_STORE_OBDEREN3880 = new QuanelinPmbusCommand(0xEA, 0, "MFR_FAULT_LOG_STORE_OBDEREN3880", String.Empty, PmBusDataValue.eDataType.SendByte, true);

        /// <summary>
        /// Send-byte at 0xE3 with the same two attributes as the fault-log store.
        /// </summary>
        [PmbusMfrObderen3880AvailableAtRev(eObderen3880Rev.Obderen3880Rev2_0)]
        [PmBusMfr(eMfrType.Obderen3880)]
        public static readonly QuanelinPmbusCommand MFR_CLEAR_PEAKS_OBDEREN3880 = new QuanelinPmbusCommand(0xE3, 0, "MFR_CLEAR_PEAKS_OBDEREN3880", String.Empty, PmBusDataValue.eDataType.SendByte, true);

        /// <summary>
        /// Seven-argument form false, false; its percent view, documented below, ends in true.
        /// </summary>
        [PmbusMfrObderen3880AvailableAtRev(eObderen3880Rev.Obderen3880Rev2_0)]
        [PmBusUnitType(eUnitType.Voltage)]
        [PmBusUserCommand]
        [PmBusReadOnly]
        [Category("Telemetry -- Output Voltage (V)")]
        [SortedProperty(1)]
        [Description("Returns the maximum measured value of VOUT.")]
        [PmBusMfr(eMfrType.Obderen3880)]
        public static readonly QuanelinPmbusCommand MFR_VOUT_PEAK_OBDEREN3880 = new QuanelinPmbusCommand(0xDD, 2, "MFR_VOUT_PEAK_OBDEREN3880", "s", PmBusDataValue.eDataType.LinearFloat16, false, false);

        /// <summary>
        /// Percent view of MFR_VOUT_PEAK_OBDEREN3880 at the same code 0xDD.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmBusUnitType(eUnitType.AlwaysPercentOfVout)]
        [PmBusReadOnly]
        [Category("Telemetry -- Output Voltage (%)")]
        [SortedProperty(1)]
        [Description("Returns the maximum measured value of VOUT represented as a % of VOUT_COMMAND.")]
        [PmBusNoRealCommand]
        [PmBusUserCommand]
        [PmbusMfrObderen3880AvailableAtRev(eObderen3880Rev.Obderen3880Rev2_0)]
        public static readonly QuanelinPmbusCommand MFR_VOUT_PEAK_PERCENT_OBDEREN3880 = new QuanelinPmbusCommand(0xDD, 2, "MFR_VOUT_PEAK_PERCENT_OBDEREN3880", "s", PmBusDataValue.eDataType.LinearFloat16, false, true);

        /// <summary>
        /// Six-argument form without limits, whereas the OBDEREN2974 peak at the same 0xD7 goes
        /// through dummyLimits.
        /// </summary>
        [PmBusUnitType(eUnitType.Amperes)]
        [Category("Telemetry -- Output Current")]
        [PmBusUserCommand]
        [SortedProperty(1)]
        [PmBusStatus]
        [PmBusReadOnly]
        [Description("Reports the highest current, in Amperes, reported by the READ_IOUT measurement")]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmbusMfrObderen3880AvailableAtRev(eObderen3880Rev.Obderen3880Rev2_0)]
        public static readonly QuanelinPmbusCommand MFR_IOUT_PEAK_OBDEREN3880 = new QuanelinPmbusCommand(0xD7, 2, "MFR_IOUT_PEAK_OBDEREN3880", String.Empty, PmBusDataValue.eDataType.LinearFloat5_11, false);

        /// <summary>
        /// Passes true, like the OBDEREN2978 peak at 0xDE.
        /// </summary>
        [PmBusStatus]
        [Category("Telemetry -- Input Voltage")]
        [PmBusUserCommand]
        [SortedProperty(1)]
        [PmBusReadOnly]
        [Description("Reports the highest voltage, in Volts, reported by the READ_VIN measurement")]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmbusMfrObderen3880AvailableAtRev(eObderen3880Rev.Obderen3880Rev2_0)]
        [PmBusUnitType(eUnitType.Voltage)]
        public static readonly QuanelinPmbusCommand MFR_VIN_PEAK_OBDEREN3880 = new QuanelinPmbusCommand(0xDE, 2, "MFR_VIN_PEAK_OBDEREN3880", String.Empty, PmBusDataValue.eDataType.LinearFloat5_11, true);

        /// <summary>
        /// First flag false, where MFR_TEMPERATURE_PEAK_OBDEREN2978 passes true.
        /// </summary>
        [PmBusStatus]
        [SortedProperty(2)]
        [Category("Telemetry -- Temperature")]
        [PmBusUserCommand]
        [PmBusUnitType(eUnitType.Temperature)]
        [PmBusReadOnly]
        [Description("Reports the highest temperature, in degrees Celcius, reported by the READ_TEMPERATURE_1 measurement")]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmbusMfrObderen3880AvailableAtRev(eObderen3880Rev.Obderen3880Rev2_0)]
        public static readonly QuanelinPmbusCommand MFR_TEMPERATURE1_PEAK_OBDEREN3880 = new QuanelinPmbusCommand(0xDF, 2, "MFR_TEMPERATURE1_PEAK_OBDEREN3880", String.Empty, PmBusDataValue.eDataType.LinearFloat5_11, false);

        /// <summary>
        /// Send-byte at 0xF0 with no PmBusUserCommand; PLL_CTRL_OBDEREN3885C and
        /// OBDEREN2978_MFR_TEST0 use the same code as words.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmbusMfrObderen3880AvailableAtRev(eObderen3880Rev.Obderen3880Rev2_0)]
        public static readonly QuanelinPmbusCommand MFR_COMPARE_USER_ALL_OBDEREN3880 = new QuanelinPmbusCommand(0xF0, 0, "MFR_COMPARE_USER_ALL_OBDEREN3880", String.Empty, PmBusDataValue.eDataType.SendByte, true);

        /// <summary>
        /// ByteBlockRead with size 2, read-only under "Telemetry -- General".
        /// </summary>
        [PmbusMfrObderen3880AvailableAtRev(eObderen3880Rev.Obderen3880Rev2_0)]
        [PmBusUserCommand]
        [PmBusReadOnly]
        [Category("Telemetry -- General")]
        [Description("Provides the user access to the real-time clock used by the fault logging functions of this device.")]
        [PmBusMfr(eMfrType.Obderen3880)]
        public static readonly QuanelinPmbusCommand MFR_REAL_TIME_OBDEREN3880 = new QuanelinPmbusCommand(0xFB, 2, "MFR_REAL_TIME_OBDEREN3880", String.Empty, PmBusDataValue.eDataType.ByteBlockRead, true);

        /// <summary>
        /// The description's 16-bit CRC fills the Word exactly, so size 2.
        /// </summary>
        [PmBusReadOnly]
        [PmBusUserCommand]
        [Description("Returns a 16-bit CCIT CRC calculation of the internal ROM computed at power up or reset of the device.")]
        [PmBusMfr(eMfrType.Obderen3880)]
        [Category("Identification/Information")]
        [PmbusMfrObderen3880AvailableAtRev(eObderen3880Rev.Obderen3880Rev2_0)]
        public static readonly QuanelinPmbusCommand MFR_ROM_CRC_OBDEREN3880 = new QuanelinPmbusCommand(0xFC, 2, "MFR_ROM_CRC_OBDEREN3880", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Rank 2 in "Output Voltage". Like every percent-of-VOUT limit here it passes final true.
        /// Example: with VOUT_COMMAND at 1.0 V, a 1.1 V limit reads as 110 %.
        /// </summary>
        [PmBusUserCommand]
        [Description("Overvoltage DC/DC converter fault limit setting.")]
        [Category("Output Voltage")]
        [PmBusUnitType(eUnitType.PercentOfVout)]
        [SortedProperty(2)]
        [PmbusDefaultValue((ushort)0x2333)]
        public static readonly QuanelinPmbusCommand VOUT_OV_FAULT_LIMIT = new QuanelinPmbusCommand(0x40, 2, "VOUT_OV_FAULT_LIMIT", "%", PmBusDataValue.eDataType.LinearFloat16, false, true);

        /// <summary>
        /// From rank 2 to rank 12 the raw default words decrease, 0x2333 down to 0x1CCC, with
        /// VOUT_COMMAND's default between margin high and margin low.
        /// </summary>
        [PmBusPaged]
        [PmBusUserCommand]
        [Category("Output Voltage")]
        [PmBusUnitType(eUnitType.PercentOfVout)]
        [SortedProperty(3)]
        [Description("Overvoltage DC/DC converter warning limit setting.")]
        [PmbusDefaultValue((ushort)0x2266)]
        public static readonly QuanelinPmbusCommand VOUT_OV_WARN_LIMIT = new QuanelinPmbusCommand(0x42, 2, "VOUT_OV_WARN_LIMIT", "%", PmBusDataValue.eDataType.LinearFloat16, false, true);

        /// <summary>
        /// Rank 4, just above VOUT_COMMAND at rank 5 and the DAC at rank 6.
        /// </summary>
        [PmBusUserCommand]
        [PmBusPaged]
        [Category("Output Voltage")]
        [PmBusUnitType(eUnitType.PercentOfVout)]
        [SortedProperty(4)]
        [Description("Margin high DC/DC converter output voltage limit setting")]
        [PmbusDefaultValue((ushort)0x2199)]
        public static readonly QuanelinPmbusCommand VOUT_MARGIN_HIGH = new QuanelinPmbusCommand(0x25, 2, "VOUT_MARGIN_HIGH", "%", PmBusDataValue.eDataType.LinearFloat16, false, true);

        /// <summary>
        /// Five-argument form with no trailing flags; the percent entries around it are relative to
        /// this value. Example under the fixed exponent −13: a raw word of 12288 reads as 12288 ×
        /// 2^-13 = 1.5 V.
        /// </summary>
        [PmBusPaged]
        [PmBusUserCommand]
        [Category("Output Voltage")]
        [PmBusUnitType(eUnitType.Voltage)]
        [SortedProperty(5)]
        [PmbusDefaultValue((ushort)0x2000)]
        [Description("Servo DC/DC converter output voltage value setting")]
        public static readonly QuanelinPmbusCommand VOUT_COMMAND = new QuanelinPmbusCommand(0x21, 2, "VOUT_COMMAND", "V", PmBusDataValue.eDataType.LinearFloat16);

        /// <summary>
        /// Rank 10, the first below VOUT_COMMAND in the percent sequence.
        /// </summary>
        [PmBusUserCommand]
        [PmBusPaged]
        [Category("Output Voltage")]
        [PmBusUnitType(eUnitType.PercentOfVout)]
        [SortedProperty(10)]
        [Description("Margin low DC/DC converter output voltage limit setting")]
        [PmbusDefaultValue((ushort)0x1E66)]
        public static readonly QuanelinPmbusCommand VOUT_MARGIN_LOW = new QuanelinPmbusCommand(0x26, 2, "VOUT_MARGIN_LOW", "%", PmBusDataValue.eDataType.LinearFloat16, false, true);

        /// <summary>
        /// 0x43, between OV warn at 0x42 and UV fault at 0x44.
        /// </summary>
        [PmBusUserCommand]
        [PmBusPaged]
        [Category("Output Voltage")]
        [PmBusUnitType(eUnitType.PercentOfVout)]
        [SortedProperty(11)]
        [Description("Undervoltage DC/DC converter warning limit setting")]
        [PmbusDefaultValue((ushort)0x1D99)]
        public static readonly QuanelinPmbusCommand VOUT_UV_WARN_LIMIT = new QuanelinPmbusCommand(0x43, 2, "VOUT_UV_WARN_LIMIT", "%", PmBusDataValue.eDataType.LinearFloat16, false, true);

        /// <summary>
        /// The description ties this limit to the TON_MAX fault check, so it pairs with
        /// TON_MAX_FAULT_LIMIT at 0x62.
        /// </summary>
        [PmBusUserCommand]
        [PmBusPaged]
        [Category("Output Voltage")]
        [PmBusUnitType(eUnitType.PercentOfVout)]
        [SortedProperty(12)]
        [Description("Undervoltage DC/DC converter fault limit setting. This is the limit used to determine if Ton_max_fault has been met and the unit is on")]
        [PmbusDefaultValue((ushort)0x1CCC)]
        public static readonly QuanelinPmbusCommand VOUT_UV_FAULT_LIMIT = new QuanelinPmbusCommand(0x44, 2, "VOUT_UV_FAULT_LIMIT", "%", PmBusDataValue.eDataType.LinearFloat16, false, true);

        /// <summary>
        /// Power-good thresholds close the sequence at ranks 13 and 14, on and then off.
        /// </summary>
        [PmbusDefaultValue((ushort)0x1EB8)]
        [Description("Output voltage at or above which a power good should be asserted.")]
        [PmBusUserCommand]
        [PmBusPaged]
        [Category("Output Voltage")]
        [PmBusUnitType(eUnitType.PercentOfVout)]
        [SortedProperty(13)]
        public static readonly QuanelinPmbusCommand POWER_GOOD_ON = new QuanelinPmbusCommand(0x5E, 2, "POWER_GOOD_ON", "%", PmBusDataValue.eDataType.LinearFloat16, false, true);

        /// <summary>
        /// Same raw default word as VOUT_MARGIN_LOW.
        /// </summary>
        [PmBusUnitType(eUnitType.PercentOfVout)]
        [Description("Output voltage at or below which a power good should be de-asserted.")]
        [PmbusDefaultValue((ushort)0x1E66)]
        [PmBusPaged]
        [Category("Output Voltage")]
        [PmBusUserCommand]
        [SortedProperty(14)]
        public static readonly QuanelinPmbusCommand POWER_GOOD_OFF = new QuanelinPmbusCommand(0x5F, 2, "POWER_GOOD_OFF", "%", PmBusDataValue.eDataType.LinearFloat16, false, true);

        /// <summary>
        /// These are separate from the factory-built VOUT_TRANSITION_RATE and its siblings. 0x28 to
        /// 0x2A are also the OBDEREN2970 Vdd codes.
        /// </summary>
        public static readonly QuanelinPmbusCommand VOutTransitionRate = new QuanelinPmbusCommand(0x27, 2, "VOut Transition Rate", "V", PmBusDataValue.eDataType.LinearFloat5_11);
        /// <summary>
        /// Unit string "V" and listed in AllCommands, where the factory-built VOUT_DROOP is not.
        /// </summary>
        public static readonly QuanelinPmbusCommand VOutDroop = new QuanelinPmbusCommand(0x28, 2, "VOut Droop", "V", PmBusDataValue.eDataType.LinearFloat5_11);
        /// <summary>
        /// Empty unit string, LinearFloat5_11, in AllCommands.
        /// </summary>
        public static readonly QuanelinPmbusCommand VOutScaleLoop = new QuanelinPmbusCommand(0x29, 2, "VOut Scale Loop", String.Empty, PmBusDataValue.eDataType.LinearFloat5_11);
        /// <summary>
        /// Last of the plain 0x27 to 0x2A group.
        /// </summary>
        public static readonly QuanelinPmbusCommand VOutScaleMonitor = new QuanelinPmbusCommand(0x2A, 2, "VOut Scale Monitor", String.Empty, PmBusDataValue.eDataType.LinearFloat5_11);

        /// <summary>
        /// The input-voltage ranks run 1 to 6: OV fault, OV warn, UV warn, UV fault, on, off. All
        /// six pass true.
        /// </summary>
        [Category("Input Voltage")]
        [PmBusUnitType(eUnitType.Voltage)]
        [Description("Overvoltage supply fault limit setting")]
        [SortedProperty(1)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand VIN_OV_FAULT_LIMIT = new QuanelinPmbusCommand(0x55, 2, "VIN_OV_FAULT_LIMIT", "V", PmBusDataValue.eDataType.LinearFloat5_11, true);

        /// <summary>
        /// Tagged for OBDEREN2978 only, as is the UV warn limit; the two fault limits carry no
        /// PmBusMfr.
        /// </summary>
        [PmBusUnitType(eUnitType.Voltage)]
        [SortedProperty(2)]
        [Description("Overvoltage supply warning limit setting")]
        [PmBusMfr(eMfrType.Obderen2978)]
        [Category("Input Voltage")]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand VIN_OV_WARN_LIMIT = new QuanelinPmbusCommand(0x57, 2, "VIN_OV_WARN_LIMIT", "V", PmBusDataValue.eDataType.LinearFloat5_11, true);

        /// <summary>
        /// 0x58, one above the OV warn limit at 0x57.
        /// </summary>
        [Description("Undervoltage supply warning limit setting")]
        [Category("Input Voltage")]
        [PmBusUnitType(eUnitType.Voltage)]
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmBusUserCommand]
        [SortedProperty(3)]
        public static readonly QuanelinPmbusCommand VIN_UV_WARN_LIMIT = new QuanelinPmbusCommand(0x58, 2, "VIN_UV_WARN_LIMIT", "V", PmBusDataValue.eDataType.LinearFloat5_11, true);

        /// <summary>
        /// 0x59, whose response byte sits at 0x5A.
        /// </summary>
        [PmBusUserCommand]
        [SortedProperty(4)]
        [Description("Undervoltage supply fault limit setting")]
        [Category("Input Voltage")]
        [PmBusUnitType(eUnitType.Voltage)]
        public static readonly QuanelinPmbusCommand VIN_UV_FAULT_LIMIT = new QuanelinPmbusCommand(0x59, 2, "VIN_UV_FAULT_LIMIT", "V", PmBusDataValue.eDataType.LinearFloat5_11, true);

        /// <summary>
        /// Turn-on threshold at 0x35, rank 5.
        /// </summary>
        [Description("The VIN_ON command sets the input voltage, in volts, at which the unit should start power conversion.")]
        [Category("Input Voltage")]
        [PmBusUnitType(eUnitType.Voltage)]
        [SortedProperty(5)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand VIN_ON = new QuanelinPmbusCommand(0x35, 2, "VIN_ON", "V", PmBusDataValue.eDataType.LinearFloat5_11, true);

        /// <summary>
        /// Turn-off threshold at 0x36, one above VIN_ON.
        /// </summary>
        [Description("The VIN_OFF command sets the input voltage, in volts, at which the unit should stop power conversion.")]
        [Category("Input Voltage")]
        [PmBusUnitType(eUnitType.Voltage)]
        [SortedProperty(6)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand VIN_OFF = new QuanelinPmbusCommand(0x36, 2, "VIN_OFF", "V", PmBusDataValue.eDataType.LinearFloat5_11, true);

        /// <summary>
        /// Attribute-free, with name text written in spaces; listed in AllCommands.
        /// </summary>
        public static readonly QuanelinPmbusCommand IOUT_OC_LV_FAULT_LIMIT = new QuanelinPmbusCommand(0x48, 2, "IOUT OC LV Fault Limit", "A", PmBusDataValue.eDataType.LinearFloat5_11);

        /// <summary>
        /// Rank 5 after the OC fault and warn limits. Its response byte is at 0x4C, one above.
        /// </summary>
        [SortedProperty(5)]
        [Category("Output Current")]
        [PmBusUnitType(eUnitType.Amperes)]
        [PmBusUserCommand]
        [Description("")]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmBusPaged]
        public static readonly QuanelinPmbusCommand IOUT_UC_FAULT_LIMIT = new QuanelinPmbusCommand(0x4B, 2, "IOUT_UC_FAULT_LIMIT", "A", PmBusDataValue.eDataType.LinearFloat5_11);

        /// <summary>
        /// Temperature limits carry no Category. Ranks 10 to 13 run OT fault, OT warn, UT warn, UT
        /// fault; the responses sit one code above each fault limit.
        /// </summary>
        [Description("Overtemperature fault limit setting")]
        [PmBusUserCommand]
        [PmBusUnitType(eUnitType.Temperature)]
        [SortedProperty(10)]
        public static readonly QuanelinPmbusCommand OT_FAULT_LIMIT = new QuanelinPmbusCommand(0x4F, 2, "OT_FAULT_LIMIT", "C", PmBusDataValue.eDataType.LinearFloat5_11, true);

        /// <summary>
        /// 0x51, two above the OT fault limit because 0x50 is its response.
        /// </summary>
        [Description("Overtemperature warning limit setting")]
        [SortedProperty(11)]
        [PmBusUserCommand]
        [PmBusUnitType(eUnitType.Temperature)]
        public static readonly QuanelinPmbusCommand OT_WARN_LIMIT = new QuanelinPmbusCommand(0x51, 2, "OT_WARN_LIMIT", "C", PmBusDataValue.eDataType.LinearFloat5_11, true);

        /// <summary>
        /// Tagged for OBDEREN2978 only, unlike the other three temperature limits.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen2978)]
        [Description("Undertemperature warn limit setting.")]
        [PmBusUserCommand]
        [SortedProperty(12)]
        [PmBusUnitType(eUnitType.Temperature)]
        public static readonly QuanelinPmbusCommand UT_WARN_LIMIT = new QuanelinPmbusCommand(0x52, 2, "UT_WARN_LIMIT", "C", PmBusDataValue.eDataType.LinearFloat5_11, true);

        /// <summary>
        /// 0x53; UT_FAULT_RESPONSE follows at 0x54.
        /// </summary>
        [SortedProperty(13)]
        [Description("Undertemperature fault limit setting.")]
        [PmBusUnitType(eUnitType.Temperature)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand UT_FAULT_LIMIT = new QuanelinPmbusCommand(0x53, 2, "UT_FAULT_LIMIT", "C", PmBusDataValue.eDataType.LinearFloat5_11, true);

        /// <summary>
        /// 10 us steps give 65535 × 10 us = 655.35 ms, the top of the range the description states.
        /// </summary>
        [Description("The amount time in ms that elapses after the CONTROLn pin and/or the OPERATION command is asserted until the channel enables the power supply.  The value is rounded to the nearest 10us.  Valid values range from 10us to 655.35ms.  NOTE: For RevA silicon this value cannot be 0.")]
        [Category("Timing - On Sequence/Ramp")]
        [PmBusUserCommand]
        [PmBusPaged]
        [PmBusUnitType(eUnitType.Time)]
        [SortedProperty(10)]
        public static readonly QuanelinPmbusCommand TON_DELAY = new QuanelinPmbusCommand(0x60, 2, "TON_DELAY", "ms", PmBusDataValue.eDataType.LinearFloat5_11);

        /// <summary>
        /// Rank 12 after TON_DELAY at 10; the description gives 0 ms a meaning of its own.
        /// </summary>
        [Description("The amount of time, in ms, from when the output starts to rise until the voltage has entered the regulation band.\n\nA Value of 0ms instructs the unit to bring its output voltage to the programmed regulation value as quickly as possible.")]
        [Category("Timing - On Sequence/Ramp")]
        [PmBusPaged]
        [PmBusUnitType(eUnitType.Time)]
        [SortedProperty(12)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand TON_RISE = new QuanelinPmbusCommand(0x61, 2, "TON_RISE", "ms", PmBusDataValue.eDataType.LinearFloat5_11);

        /// <summary>
        /// A value of 0 means no limit, per the description. TON_MAX_FAULT_RESPONSE follows at
        /// 0x63.
        /// </summary>
        [Description("The upper limit, in ms, on how long the unit can attempt to power up the output without reaching the output under voltage fault limit.\n\nA Value of 0ms means that there is no limit and that the unit can attempt to bring up the output voltage indefinitely.")]
        [PmBusUserCommand]
        [PmBusPaged]
        [PmBusUnitType(eUnitType.Time)]
        [SortedProperty(13)]
        [Category("Timing - On Sequence/Ramp")]
        public static readonly QuanelinPmbusCommand TON_MAX_FAULT_LIMIT = new QuanelinPmbusCommand(0x62, 2, "TON_MAX_FAULT_LIMIT", "ms", PmBusDataValue.eDataType.LinearFloat5_11);

        /// <summary>
        /// Same 10 us steps and 655.35 ms ceiling as TON_DELAY, but the range starts at 0.
        /// </summary>
        [PmBusUserCommand]
        [PmBusPaged]
        [PmBusUnitType(eUnitType.Time)]
        [SortedProperty(20)]
        [Category("Timing - Off Sequence/Ramp")]
        [Description("The amount of time that elapses after the CONTROLn pin and/or OPERATION command is de-asserted until the channel is disabled (soft-stop).  The value is rounded to the nearest 10us.  Valid values range from 0 to 655.35ms")]
        public static readonly QuanelinPmbusCommand TOFF_DELAY = new QuanelinPmbusCommand(0x64, 2, "TOFF_DELAY", "ms", PmBusDataValue.eDataType.LinearFloat5_11);

        /// <summary>
        /// Rank 21 in the off sequence, tagged Obderen3880 and paged.
        /// </summary>
        [Category("Timing - Off Sequence/Ramp")]
        [PmBusMfr(eMfrType.Obderen3880)]
        [Description("")]
        [PmBusUserCommand]
        [PmBusPaged]
        [PmBusUnitType(eUnitType.Time)]
        [SortedProperty(21)]
        public static readonly QuanelinPmbusCommand TOFF_FALL = new QuanelinPmbusCommand(0x65, 2, "TOFF_FALL", "ms", PmBusDataValue.eDataType.LinearFloat5_11);

        /// <summary>
        /// Rank 22; shares the 0 to 655.35 ms range of TOFF_DELAY.
        /// </summary>
        [SortedProperty(22)]
        [Description("Sets an upper limit on how long the unit can attempt to power down the output without reaching 100mV at the time the converter is turned off.  The value is rounded to the nearest 10us.  Valid values range from 0 to 655.35ms")]
        [PmBusUserCommand]
        [Category("Timing - Off Sequence/Ramp")]
        [PmBusUnitType(eUnitType.Time)]
        public static readonly QuanelinPmbusCommand TOFF_MAX_WARN_LIMIT = new QuanelinPmbusCommand(0x66, 2, "TOFF_MAX_WARN_LIMIT", "ms", PmBusDataValue.eDataType.LinearFloat5_11);

        /// <summary>
        /// Attribute-free linear word. 0x68 is also its response byte and TEMP_ADC_OBDEREN2970.
        /// </summary>
        public static readonly QuanelinPmbusCommand POUT_OP_FAULT_LIMIT = new QuanelinPmbusCommand(0x68, 2, "POUT_OP_FAULT_LIMIT", "ms", PmBusDataValue.eDataType.LinearFloat5_11);
        /// <summary>
        /// Attribute-free warn limit at 0x69.
        /// </summary>
        public static readonly QuanelinPmbusCommand POUT_OP_WARN_LIMIT = new QuanelinPmbusCommand(0x69, 2, "POUT_OP_WARN_LIMIT", "ms", PmBusDataValue.eDataType.LinearFloat5_11);
        /// <summary>
        /// Passes true, unlike the two POUT entries above it.
        /// </summary>
        public static readonly QuanelinPmbusCommand PIN_OP_WARN_LIMIT = new QuanelinPmbusCommand(0x70, 2, "PIN_OP_WARN_LIMIT", "ms", PmBusDataValue.eDataType.LinearFloat5_11, true);
        /// <summary>
        /// IOut_OC_LV_Fault_Response is a second object at the same code, size and format,
        /// differing only in name text; AllCommands lists both.
        /// </summary>
        public static readonly QuanelinPmbusCommand IOUT_OC_LV_FAULT_RESPONSE = new QuanelinPmbusCommand(0x49, 1, "IOUT_OC_LV_FAULT_RESPONSE", String.Empty, PmBusDataValue.eDataType.Byte);

        /// <summary>
        /// Each fault response sits one code above its fault limit: VOUT_OV_FAULT_LIMIT 0x40 plus 1
        /// gives 0x41.
        /// </summary>
        [PmBusUserCommand]
        [SortedProperty(1)]
        [Category("Fault Responses -- Output Voltage")]
        [Description("The VOUT_OV_FAULT_RESPONSE command instructs the device on what action to take in response to an output overvoltage fault")]
        [PmBusPaged]
        public static readonly QuanelinPmbusCommand VOUT_OV_FAULT_RESPONSE = new QuanelinPmbusCommand(0x41, 1, "VOUT_OV_FAULT_RESPONSE", String.Empty, PmBusDataValue.eDataType.Byte);

        /// <summary>
        /// 0x44 + 1 = 0x45.
        /// </summary>
        [SortedProperty(2)]
        [PmBusUserCommand]
        [PmBusPaged]
        [Description("The VOUT_UV_FAULT_RESPONSE command instructs the device on what action to take in response to an undervoltage fault.")]
        [Category("Fault Responses -- Output Voltage")]
        public static readonly QuanelinPmbusCommand VOUT_UV_FAULT_RESPONSE = new QuanelinPmbusCommand(0x45, 1, "VOUT_UV_FAULT_RESPONSE", String.Empty, PmBusDataValue.eDataType.Byte);

        /// <summary>
        /// TON_MAX_FAULT_LIMIT 0x62 + 1 = 0x63.
        /// </summary>
        [Description("Specifies response when TON_MAX_FAULT_LIMIT delay expires and an immediate undervoltage fault is detected.")]
        [PmBusUserCommand]
        [PmBusPaged]
        [SortedProperty(3)]
        [Category("Fault Responses -- Output Voltage")]
        public static readonly QuanelinPmbusCommand TON_MAX_FAULT_RESPONSE = new QuanelinPmbusCommand(0x63, 1, "TON_MAX_FAULT_RESPONSE", String.Empty, PmBusDataValue.eDataType.Byte);

        /// <summary>
        /// IOUT_OC_FAULT_LIMIT 0x46 + 1 = 0x47.
        /// </summary>
        [PmBusUserCommand]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmBusPaged]
        [SortedProperty(1)]
        [Category("Fault Responses -- Output Current")]
        [Description("The IOUT_OC_FAULT_RESPONSE command instructs the device on what action to take in response to an output over current fault")]
        public static readonly QuanelinPmbusCommand IOUT_OC_FAULT_RESPONSE = new QuanelinPmbusCommand(0x47, 1, "IOUT_OC_FAULT_RESPONSE", String.Empty, PmBusDataValue.eDataType.Byte);

        /// <summary>
        /// Same code, size and format as IOUT_OC_LV_FAULT_RESPONSE.
        /// </summary>
        public static readonly QuanelinPmbusCommand IOut_OC_LV_Fault_Response = new QuanelinPmbusCommand(0x49, 1, "IOut_OC_LV_Fault_Response", String.Empty, PmBusDataValue.eDataType.Byte);
        /// <summary>
        /// Same code 0x4C as IOUT_UC_FAULT_RESPONSE, which adds attributes and a false flag; this
        /// one is in AllCommands.
        /// </summary>
        public static readonly QuanelinPmbusCommand IOut_UC_Fault_Response = new QuanelinPmbusCommand(0x4C, 1, "IOut_UC_Fault_Response", String.Empty, PmBusDataValue.eDataType.Byte);

        /// <summary>
        /// VIN_OV_FAULT_LIMIT 0x55 + 1 = 0x56; passes true.
        /// </summary>
        [PmBusUserCommand]
        [Description("The VIN_OV_FAULT_RESPONSE() command instructs the device on what action to take in response to an input over-voltage fault")]
        [Category("Fault Responses -- Input Voltage")]
        [SortedProperty(7)]
        public static readonly QuanelinPmbusCommand VIN_OV_FAULT_RESPONSE = new QuanelinPmbusCommand(0x56, 1, "VIN_OV_FAULT_RESPONSE", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// VIN_UV_FAULT_LIMIT 0x59 + 1 = 0x5A.
        /// </summary>
        [PmBusUserCommand]
        [SortedProperty(8)]
        [Category("Fault Responses -- Input Voltage")]
        [Description("The VIN_UV_FAULT_RESPONSE() command instructs the device on what action to take in response to an input under-voltage fault")]
        public static readonly QuanelinPmbusCommand VIN_UV_FAULT_RESPONSE = new QuanelinPmbusCommand(0x5A, 1, "VIN_UV_FAULT_RESPONSE", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// IIN_OC_FAULT_LIMIT 0x5B + 1 = 0x5C; flag false, where the VIN responses pass true.
        /// </summary>
        [Description("The IIN_OC_FAULT_RESPONSE() command instructs the device on what action to take in response to an input over-current fault")]
        [PmBusUserCommand]
        [SortedProperty(9)]
        [Category("Fault Responses -- Input Current")]
        [PmBusMfr(eMfrType.Obderen3880)]
        public static readonly QuanelinPmbusCommand IIN_OC_FAULT_RESPONSE = new QuanelinPmbusCommand(0x5C, 1, "IIN_OC_FAULT_RESPONSE", String.Empty, PmBusDataValue.eDataType.Byte, false);

        /// <summary>
        /// IOUT_UC_FAULT_LIMIT 0x4B + 1 = 0x4C, rank 2 after the OC response at rank 1.
        /// </summary>
        [PmBusUserCommand]
        [PmBusMfr(eMfrType.Obderen3880)]
        [SortedProperty(2)]
        [Category("Fault Responses -- Output Current")]
        [Description("The IOUT_UC_FAULT_RESPONSE() command instructs the device on what action to take in response to an output under-current fault")]
        public static readonly QuanelinPmbusCommand IOUT_UC_FAULT_RESPONSE = new QuanelinPmbusCommand(0x4C, 1, "IOUT_UC_FAULT_RESPONSE", String.Empty, PmBusDataValue.eDataType.Byte, false);

        /// <summary>
        /// A byte at 0x68, the same code as POUT_OP_FAULT_LIMIT, a linear word.
        /// </summary>
        public static readonly QuanelinPmbusCommand POUT_OP_FAULT_RESPONSE = new QuanelinPmbusCommand(0x68, 1, "POUT_OP_FAULT_RESPONSE", String.Empty, PmBusDataValue.eDataType.Byte);

        /// <summary>
        /// OT_FAULT_LIMIT 0x4F + 1 = 0x50.
        /// </summary>
        [SortedProperty(12)]
        [PmBusUserCommand]
        [Description("The OT_FAULT_RESPONSE() command instructs the device on what action to take in response to an overtemperature fault.")]
        public static readonly QuanelinPmbusCommand OT_FAULT_RESPONSE = new QuanelinPmbusCommand(0x50, 1, "OT_FAULT_RESPONSE", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// UT_FAULT_LIMIT 0x53 + 1 = 0x54.
        /// </summary>
        [SortedProperty(13)]
        [PmBusUserCommand]
        [Description("The UT_FAULT_RESPONSE() command instructs the device on what action to take in response to an undertemperature fault.")]
        public static readonly QuanelinPmbusCommand UT_FAULT_RESPONSE = new QuanelinPmbusCommand(0x54, 1, "UT_FAULT_RESPONSE", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// Per the description, z = 0 covers channels 0 to 3 and z = 1 covers channels 4 to 7. Code
        /// 0xD2 is shared with MFR_FAULTB0_PROPAGATE_OBDEREN2974 and
        /// MFR_GPIO_PROPAGATE_OBDEREN3880.
        /// </summary>
        [PmBusUserCommand]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [SortedProperty(14)]
        [Description("Manufacturer configuration that determines which faults are propagated to FAULTBz0 where z = 0 for channels 0-3, and z=1 for channels 4-7.")]
        [PropertyFeel("checkbox")]
        [Category("Fault Sharing -- Propagation")]
        [PmBusMfr(eMfrType.Obderen2978)]
        public static readonly QuanelinPmbusCommand MFR_FAULTBz0_PROPAGATE_OBDEREN2978 = new QuanelinPmbusCommand(0xD2, 1, "MFR_FAULTBz0_PROPAGATE_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.Byte);

        /// <summary>
        /// The (byte) cast and lowercase hex give the same value as 0xD2. Entries written in this
        /// cast style carry no PmBusMfr attribute.
        /// </summary>
        [Description("MFR_FAULTB0_PROPAGATE allows faults to propagate to the FAULTB0 pin")]
        [PmBusUserCommand]
        [Category("Fault Sharing -- Propagation")]
        [VisualHint.SmartPropertyGrid.PropertyFeel("checkbox")]
        [VisualHint.SmartPropertyGrid.PropertyLook(typeof(VisualHint.SmartPropertyGrid.PropertyCheckboxLook))]
        [SortedProperty(14)]
        public static readonly QuanelinPmbusCommand MFR_FAULTB0_PROPAGATE_OBDEREN2974 = new QuanelinPmbusCommand((byte)0xd2, 1, "MFR_FAULTB0_PROPAGATE_OBDEREN2974", String.Empty, PmBusDataValue.eDataType.Byte);

        /// <summary>
        /// FAULTB1 is FAULTB0 plus 1, 0xD3; both use rank 14.
        /// </summary>
        [Description("MFR_FAULTB1_PROPAGATE allows faults to propagate to the FAULTB1 pin")]
        [PmBusUserCommand]
        [Category("Fault Sharing -- Propagation")]
        [VisualHint.SmartPropertyGrid.PropertyFeel("checkbox")]
        [VisualHint.SmartPropertyGrid.PropertyLook(typeof(VisualHint.SmartPropertyGrid.PropertyCheckboxLook))]
        [SortedProperty(14)]
        public static readonly QuanelinPmbusCommand MFR_FAULTB1_PROPAGATE_OBDEREN2974 = new QuanelinPmbusCommand((byte)0xd3, 1, "MFR_FAULTB1_PROPAGATE_OBDEREN2974", String.Empty, PmBusDataValue.eDataType.Byte);

        /// <summary>
        /// OBDEREN2978 counterpart at 0xD3, rank 15 after the z0 entry at 14.
        /// </summary>
        [PropertyFeel("checkbox")]
        [SortedProperty(15)]
        [PmBusMfr(eMfrType.Obderen2978)]
        [Description("Manufacturer configuration that determines which faults are propagated to FAULTBz1 where z = 0 for channels 0-3, and z=1 for channels 4-7.")]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        [Category("Fault Sharing -- Propagation")]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand MFR_FAULTBz1_PROPAGATE_OBDEREN2978 = new QuanelinPmbusCommand(0xD3, 1, "MFR_FAULTBz1_PROPAGATE_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.Byte);

        /// <summary>
        /// The OBDEREN2978 FAULTB responses take 0xD5 to 0xD8. The OBDEREN2974 FAULTB0 and
        /// FAULTB1 responses reuse 0xD5 and 0xD6.
        /// </summary>
        [SortedProperty(16)]
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmBusPaged]
        [Category("Fault Sharing -- Response")]
        [PmBusUserCommand]
        [Description("Determines response to FAULTB00 pin being asserted low.")]
        public static readonly QuanelinPmbusCommand MFR_FAULTB00_RESPONSE_OBDEREN2978 = new QuanelinPmbusCommand(0xD5, 1, "MFR_FAULTB00_RESPONSE_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// 0xD5 in cast style, rank 16, paged and true like the OBDEREN2978 FAULTB responses.
        /// </summary>
        [Description("Determines response to FAULTB0 pin being asserted low.")]
        [PmBusUserCommand]
        [PmBusPaged]
        [Category("Fault Sharing -- Response")]
        [SortedProperty(16)]
        public static readonly QuanelinPmbusCommand MFR_FAULTB0_RESPONSE_OBDEREN2974 = new QuanelinPmbusCommand((byte)0xd5, 1, "MFR_FAULTB0_RESPONSE_OBDEREN2974", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// 0xD6, one above the FAULTB0 response, rank 17.
        /// </summary>
        [Description("Determines response to FAULTB0 pin being asserted low.")]
        [PmBusUserCommand]
        [PmBusPaged]
        [Category("Fault Sharing -- Response")]
        [SortedProperty(17)]
        public static readonly QuanelinPmbusCommand MFR_FAULTB1_RESPONSE_OBDEREN2974 = new QuanelinPmbusCommand((byte)0xd6, 1, "MFR_FAULTB1_RESPONSE_OBDEREN2974", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// 0xD6, rank 17, the same pairing as the OBDEREN2974 FAULTB1 response.
        /// </summary>
        [PmBusUserCommand]
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmBusPaged]
        [SortedProperty(17)]
        [Category("Fault Sharing -- Response")]
        [Description("Determines response to FAULTB01 pin being asserted low.")]
        public static readonly QuanelinPmbusCommand MFR_FAULTB01_RESPONSE_OBDEREN2978 = new QuanelinPmbusCommand(0xD6, 1, "MFR_FAULTB01_RESPONSE_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// 0xD7, rank 18.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmBusUserCommand]
        [PmBusPaged]
        [SortedProperty(18)]
        [Category("Fault Sharing -- Response")]
        [Description("Determines response to FAULTB10 pin being asserted low.")]
        public static readonly QuanelinPmbusCommand MFR_FAULTB10_RESPONSE_OBDEREN2978 = new QuanelinPmbusCommand(0xD7, 1, "MFR_FAULTB10_RESPONSE_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// 0xD8, rank 19, the last FAULTB response.
        /// </summary>
        [PmBusPaged]
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmBusUserCommand]
        [SortedProperty(19)]
        [Category("Fault Sharing -- Response")]
        [Description("Determines response to FAULTB11 pin being asserted low.")]
        public static readonly QuanelinPmbusCommand MFR_FAULTB11_RESPONSE_OBDEREN2978 = new QuanelinPmbusCommand(0xD8, 1, "MFR_FAULTB11_RESPONSE_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// VINEN responses sit at 0xD9 and 0xDA, ranks 20 and 21, for both chips.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmBusUserCommand]
        [PmBusPaged]
        [SortedProperty(20)]
        [Category("Fault Sharing -- VINEN")]
        [Description("Determines the response of the VIN_EN pin to a VOUT_OV_FAULT")]
        public static readonly QuanelinPmbusCommand MFR_VINEN_OV_FAULT_RESPONSE_OBDEREN2978 = new QuanelinPmbusCommand(0xD9, 1, "MFR_VINEN_OV_FAULT_RESPONSE_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// Same code 0xD9 as MFR_VINEN_OV_FAULT_RESPONSE_OBDEREN2978. On this chip it covers
        /// IOUT_OC faults as well as VOUT_OV.
        /// </summary>
        [Description("Determines the response of the VIN_EN pin to VOUT_OV_FAULT and IOUT_OC_FAULT faults.")]
        [PmBusUserCommand]
        [PmBusPaged]
        [Category("Fault Sharing -- VINEN")]
        [SortedProperty(20)]
        public static readonly QuanelinPmbusCommand MFR_VINEN_OVC_FAULT_RESPONSE_OBDEREN2974 = new QuanelinPmbusCommand((byte)0xd9, 1, "MFR_VINEN_OVC_FAULT_RESPONSE_OBDEREN2974", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// Same code 0xDA as MFR_VINEN_UV_FAULT_RESPONSE_OBDEREN2978. On this chip it adds IOUT_UC
        /// faults.
        /// </summary>
        [Description("Determines the response of the VIN_EN pin to VOUT_UV_FAULT and IOUT_UC_FAULT faults.")]
        [PmBusUserCommand]
        [PmBusPaged]
        [Category("Fault Sharing -- VINEN")]
        [SortedProperty(21)]
        public static readonly QuanelinPmbusCommand MFR_VINEN_UVC_FAULT_RESPONSE_OBDEREN2974 = new QuanelinPmbusCommand((byte)0xda, 1, "MFR_VINEN_UVC_FAULT_RESPONSE_OBDEREN2974", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// 0xD9 + 1 = 0xDA, rank 21.
        /// </summary>
        [PmBusUserCommand]
        [Description("Determines the response of the VIN_EN pin to a VOUT_UV_FAULT")]
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmBusPaged]
        [SortedProperty(21)]
        [Category("Fault Sharing -- VINEN")]
        public static readonly QuanelinPmbusCommand MFR_VINEN_UV_FAULT_RESPONSE_OBDEREN2978 = new QuanelinPmbusCommand(0xDA, 1, "MFR_VINEN_UV_FAULT_RESPONSE_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// 200 us steps: 65535 × 0.2 ms = 13107 ms, the validator's upper bound and the 13.107 s
        /// the description states.
        /// </summary>
        [PropertyValidator(typeof(PropertyValidatorMinMax), 0f, 13107f)]
        [PmBusMfr(eMfrType.Obderen2978)]
        [Category("Fault Responses -- All Faults")]
        [PmBusUserCommand]
        [PmBusUnitType(eUnitType.Time)]
        [SortedProperty(22)]
        [Description("This command determines the retry interval when the unit is in hiccup mode in response to a fault condition.  The value is rounded to the nearest 200us.  Valid values range from 0 to 13.107s")]
        public static readonly QuanelinPmbusCommand MFR_RETRY_DELAY_OBDEREN2978 = new QuanelinPmbusCommand(0xDB, 2, "MFR_RETRY_DELAY_OBDEREN2978", "s", PmBusDataValue.eDataType.LinearFloat5_11, true);

        /// <summary>
        /// Radio-button editor on a byte. Per the description, repeated retries on one channel
        /// within 6.1 s count against this one total.
        /// </summary>
        [Description("The MFR_RETRY_COUNT is a global command that sets the number of retries attempted when any channel faults off with its fault response retry field set to a non zero value.  In the event of multiple or recurring retry faults on the same channel the total number of retries for faults that occur within 6.1 seconds is MFR_RETRY_COUNT.")]
        [Category("Fault Responses -- All Faults")]
        [PmBusUserCommand]
        [SortedProperty(23)]
        [VisualHint.SmartPropertyGrid.PropertyFeel("radiobutton")]
        [VisualHint.SmartPropertyGrid.PropertyLook(typeof(VisualHint.SmartPropertyGrid.PropertyRadioButtonLook))]
        public static readonly QuanelinPmbusCommand MFR_RETRY_COUNT_OBDEREN2974 = new QuanelinPmbusCommand((byte)0xf7, 1, "MFR_RETRY_COUNT_OBDEREN2974", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// The cast gives the null a type. That selects the overload whose fifth parameter is
        /// QuanelinPmbusParameterLimits, the one dummyLimits and the explicit limit objects also go
        /// through. These send-byte commands pass no limits at all.
        /// </summary>
        [PmBusUserCommand]
        [PmBusMomentary]
        public static readonly QuanelinPmbusCommand STORE_USER_ALL = new QuanelinPmbusCommand(0x15, 0, "STORE_USER_ALL", String.Empty, (QuanelinPmbusParameterLimits)null, PmBusDataValue.eDataType.SendByte, true, false);

        /// <summary>
        /// Same typed-null form as STORE_USER_ALL, at the next code, 0x15 + 1 = 0x16.
        /// </summary>
        [PmBusUserCommand]
        [PmBusMomentary]
        public static readonly QuanelinPmbusCommand RESTORE_USER_ALL = new QuanelinPmbusCommand(0x16, 0, "RESTORE_USER_ALL", String.Empty, (QuanelinPmbusParameterLimits)null, PmBusDataValue.eDataType.SendByte, true, false);

        /// <summary>
        /// Five-argument send-byte at 0x03 under "Status -- Global". GPIO2_3_CONFIG_OBDEREN2933 and
        /// an OBDEREN2978 trim word share the code.
        /// </summary>
        [Category("Status -- Global")]
        [PmBusUserCommand]
        [PmBusMomentary]
        public static readonly QuanelinPmbusCommand CLEAR_FAULTS = new QuanelinPmbusCommand(0x03, 0, "CLEAR_FAULTS", String.Empty, PmBusDataValue.eDataType.SendByte);

        /// <summary>
        /// Attribute-free byte at 0x04, also V1_THRESH_OBDEREN2933 and a trim word.
        /// </summary>
        public static readonly QuanelinPmbusCommand PHASE = new QuanelinPmbusCommand(0x04, 1, "PHASE", String.Empty, PmBusDataValue.eDataType.Byte);

        /// <summary>
        /// Rank 1 in "Status Summary", shared with FAULT_WARN_LIST; STATUS_WORD follows at rank 2.
        /// </summary>
        [Description("Fault status reporting")]
        [PmBusUserCommand]
        [PmBusReadOnly]
        [PmBusStatus]
        [PmBusPaged]
        [Category("Status Summary")]
        [SortedProperty(1)]
        public static readonly QuanelinPmbusCommand STATUS_BYTE = new QuanelinPmbusCommand(0x78, 1, "STATUS_BYTE", String.Empty, PmBusDataValue.eDataType.Byte);

        /// <summary>
        /// Word at 0x79, one above STATUS_BYTE.
        /// </summary>
        [PmBusUserCommand]
        [PmBusReadOnly]
        [PmBusStatus]
        [PmBusPaged]
        [Category("Status Summary")]
        [SortedProperty(2)]
        [Description("The STATUS_WORD command returns two bytes of information with a summary of the unit’s fault condition")]
        public static readonly QuanelinPmbusCommand STATUS_WORD = new QuanelinPmbusCommand(0x79, 2, "STATUS_WORD", String.Empty, PmBusDataValue.eDataType.Word);

        /// <summary>
        /// CreateReadByte takes the code as an explicit byte with the name text; this two-argument
        /// call omits the flag that STATUS_INPUT and STATUS_TEMP pass.
        /// </summary>
        [PmBusStatus]
        [PmBusUserCommand]
        [PmBusReadOnly]
        [Category("Status -- Paged")]
        [SortedProperty(3)]
        [Description("Voltage fault status reporting")]
        public static readonly QuanelinPmbusCommand STATUS_VOUT = CreateReadByte((byte)0x7A, "STATUS_VOUT");

        /// <summary>
        /// 0x7B, next after STATUS_VOUT, tagged Obderen3880.
        /// </summary>
        [SortedProperty(4)]
        [PmBusUserCommand]
        [PmBusReadOnly]
        [PmBusStatus]
        [Category("Status -- Paged")]
        [Description("The STATUS_IOUT command returns one byte with status on output current")]
        [PmBusMfr(eMfrType.Obderen3880)]
        public static readonly QuanelinPmbusCommand STATUS_IOUT = CreateReadByte((byte)0x7B, "STATUS_IOUT");

        /// <summary>
        /// Four entries read 0x80 with different name texts, one each for OBDEREN2978, OBDEREN2974,
        /// OBDEREN3880 and OBDEREN3880MPW.
        /// </summary>
        [PmBusUserCommand]
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmBusReadOnly]
        [PmBusStatus]
        [SortedProperty(4)]
        [Category("Status -- Paged")]
        [Description("The STATUS_MFR_SPECIFIC_OBDEREN2978 command returns one byte with the manufacturer specific status information.")]
        public static readonly QuanelinPmbusCommand STATUS_MFR_SPECIFIC_OBDEREN2978 = CreateReadByte((byte)0x80, "STATUS_MFR_SPECIFIC_OBDEREN2978");

        /// <summary>
        /// Untagged by PmBusMfr, unlike the OBDEREN2978 and OBDEREN3880 versions.
        /// </summary>
        [SortedProperty(4)]
        [PmBusUserCommand]
        [Category("Status -- Paged")]
        [Description("The STATUS_MFR_SPECIFIC_OBDEREN2978 command returns one byte with the manufacturer specific status information.")]
        [PmBusReadOnly]
        [PmBusStatus]
        public static readonly QuanelinPmbusCommand STATUS_MFR_SPECIFIC_OBDEREN2974 = CreateReadByte((byte)0x80, "STATUS_MFR_SPECIFIC_OBDEREN2974");

        /// <summary>
        /// A send-byte command at 0xFD, a code also used by TESTA_PORT_OBDEREN3885C and
        /// MFR_TEMPERATURE_MIN_OBDEREN2978.
        /// </summary>
        [Category("Status -- Global")]
        [PmBusUserCommand]
        [PmBusMomentary]
        public static readonly QuanelinPmbusCommand MFR_RESET_OBDEREN3880 = new QuanelinPmbusCommand(0xFD, 0, "MFR_RESET_OBDEREN3880", String.Empty, PmBusDataValue.eDataType.SendByte);

        /// <summary>
        /// Rank 7 in "Status -- Paged", tagged Obderen3880.
        /// </summary>
        [Description("The STATUS_MFR_SPECIFIC_OBDEREN2978 command returns one byte with the manufacturer specific status information.")]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmBusUserCommand]
        [PmBusReadOnly]
        [PmBusStatus]
        [SortedProperty(7)]
        [Category("Status -- Paged")]
        public static readonly QuanelinPmbusCommand STATUS_MFR_SPECIFIC_OBDEREN3880 = CreateReadByte((byte)0x80, "STATUS_MFR_SPECIFIC_OBDEREN3880");

        /// <summary>
        /// 0xF1 is also PLL_DIV_OBDEREN3885C's code.
        /// </summary>
        public static QuanelinPmbusCommand mfr_EEPROM_STATUS_OBDEREN3880MPW = CreateReadByte((byte)0xF1, "mfr_EEPROM_STATUS_OBDEREN3880MPW");

        /// <summary>
        /// Same rank 7 as the OBDEREN3880 version.
        /// </summary>
        [Category("Status -- Paged")]
        [Description("The STATUS_MFR_SPECIFIC_OBDEREN2978 command returns one byte with the manufacturer specific status information.")]
        [SortedProperty(7)]
        [PmBusReadOnly]
        [PmBusUserCommand]
        [PmBusStatus]
        public static readonly QuanelinPmbusCommand STATUS_MFR_SPECIFIC_OBDEREN3880MPW = CreateReadByte((byte)0x80, "STATUS_MFR_SPECIFIC_OBDEREN3880MPW");

        /// <summary>
        /// Same description as MFR_PWM_CONFIG_OBDEREN3880, but the code comes from
        /// ePmBusMfrObderen3880MpwCommand, so the two can differ.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmBusUserCommand]
        [PmBusPaged]
        [Category("PWM Related Configuration")]
        [SortedProperty(2)]
        [Description("Sets the switching frequency phase offset with respect to the falling edge of the SYNC signal.\n\nIf either RUN pin is high, commands are ignored and will result in a CML data fault being asserted")]
        [PmbusDefaultValue((ushort)0x0000)]
        public static readonly QuanelinPmbusCommand MFR_PWM_CONFIG_OBDEREN3880MPW = CreateByte(ePmBusMfrObderen3880MpwCommand.MFR_PWM_CONFIG_OBDEREN3880MPW, true);

        /// <summary>
        /// Through CreateByte with false, where the OBDEREN3880 counterpart uses the constructor
        /// with dummyLimits.
        /// </summary>
        [SortedProperty(1)]
        [Category("PWM Related Configuration")]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmbusDefaultValue((ushort)0x0000)]
        [Description("")]
        [PmBusUserCommand]
        [PmBusPaged]
        public static readonly QuanelinPmbusCommand MFR_PWM_MODE_OBDEREN3880MPW = CreateByte(ePmBusMfrObderen3880MpwCommand.MFR_PWM_MODE_OBDEREN3880MPW, false);

        /// <summary>
        /// Per the description, a measured duty cycle below 0.1 % makes both this and
        /// READ_DUTY_CYCLE report zero, so a zero here can mean a low duty cycle.
        /// </summary>
        [PmBusPaged]
        [PmBusUserCommand]
        [PmBusReadOnly]
        [Description("The MFR_PWM_EFFICIENCY command word returns the average efficiency of the DC-DC converter in percent using the linear format.  The OBDEREN3880 will not report any PWM efficiency with a measured READ_DUTY_CYCLE less than 0.1%. If the ADC measures a READ_DUTY_CYCLE value less than this, the READ_DUTY_CYCLE and the MFR_PWM_EFFICIENCY will both report values of zero.")]
        [PmBusStatus]
        [Category("Telemetry -- PWM")]
        [PmBusUnitType(eUnitType.Percent)]
        [SortedProperty(2)]
        [PmBusMfr(eMfrType.Obderen3880)]
        public static readonly QuanelinPmbusCommand MFR_PWM_EFFICIENCY_OBDEREN3880MPW = new QuanelinPmbusCommand(0xD5, 2, "MFR_PWM_EFFICIENCY_OBDEREN3880MPW", "%", dummyLimits, PmBusDataValue.eDataType.LinearFloat5_11, false, false);

        /// <summary>
        /// Declared at 0xD6, which is also REFDAC0_RATE? no: 0xD6 is shared with
        /// MFR_FAULTB1_RESPONSE_OBDEREN2974 and MFR_OT_FAULT_RESPONSE_OBDEREN3880.
        /// </summary>
        [PmbusDefaultValue((ushort)0x8000)]
        [SortedProperty(1)]
        [PropertyValidator(typeof(PropertyValidatorMinMax), 0f, 6.5535e+19f)]
        [Description("")]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmBusUserCommand]
        [PmBusPaged]
        [Category("Output Current Calibration")]
        [PmBusUnitType(eUnitType.PpmPerDegreeC)]
        public static readonly QuanelinPmbusCommand MFR_IOUT_TC_OBDEREN3880MPW = new QuanelinPmbusCommand(0xD6, 2, "MFR_IOUT_TC_OBDEREN3880MPW", "ppm/deg C", dummyLimits, PmBusDataValue.eDataType.LinearFloat5_11, false, false);

        /// <summary>
        /// The validator allows 0 to 8192 ms, where the non-MPW retry delay starts at 120.
        /// </summary>
        [Category("Timing - On Sequence/Ramp")]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmBusUserCommand]
        [PmBusUnitType(eUnitType.Time)]
        [SortedProperty(22)]
        [PropertyValidator(typeof(PropertyValidatorMinMax), 0f, 8192f)]
        [Description("")]
        public static readonly QuanelinPmbusCommand MFR_RETRY_DELAY_OBDEREN3880MPW = new QuanelinPmbusCommand(0xD8, 2, "MFR_RETRY_DELAY_OBDEREN3880MPW", "ms", PmBusDataValue.eDataType.LinearFloat5_11, false);

        /// <summary>
        /// MFR_GPPIO_FAULT_RESPONSE_OBDEREN3880 at the end aliases this object; the non-MPW GPIO
        /// response is at 0xD5.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmBusPaged]
        [SortedProperty(2)]
        [Category("Fault Sharing -- Response")]
        [Description("")]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand MFR_GPIO_RESPONSE_OBDEREN3880MPW = new QuanelinPmbusCommand(0xD9, 1, "MFR_GPIO_RESPONSE_OBDEREN3880MPW", String.Empty, PmBusDataValue.eDataType.Byte, false);

        /// <summary>
        /// Read-only limit at 0xDB, rank 10, between the warn limit at 9 and the response at 11.
        /// </summary>
        [PmBusUnitType(eUnitType.Temperature)]
        [SortedProperty(10)]
        [Description("")]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmBusReadOnly]
        [Category("External Temperature Commands and Limits")]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand MFR_OT_FAULT_LIMIT_OBDEREN3880MPW = new QuanelinPmbusCommand(0xDB, 2, "MFR_OT_FAULT_LIMIT_OBDEREN3880MPW", "C", PmBusDataValue.eDataType.LinearFloat5_11, true);

        /// <summary>
        /// Same default word as MFR_OT_FAULT_RESPONSE_OBDEREN3880 at 0xD6.
        /// </summary>
        [PmBusReadOnly]
        [PmBusMfr(eMfrType.Obderen3880)]
        [Category("External Temperature Commands and Limits")]
        [SortedProperty(11)]
        [Description("")]
        [PmbusDefaultValue((ushort)0x00C0)]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand MFR_OT_FAULT_RESPONSE_OBDEREN3880MPW = new QuanelinPmbusCommand(0xDC, 1, "MFR_OT_FAULT_RESPONSE_OBDEREN3880MPW", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// Rank 9, so the warn limit lists before the fault limit and the response.
        /// </summary>
        [PmBusUnitType(eUnitType.Temperature)]
        [PmBusUserCommand]
        [PmBusReadOnly]
        [Category("External Temperature Commands and Limits")]
        [SortedProperty(9)]
        [Description("")]
        [PmBusMfr(eMfrType.Obderen3880)]
        public static readonly QuanelinPmbusCommand MFR_OT_WARN_LIMIT_OBDEREN3880MPW = new QuanelinPmbusCommand(0xDD, 2, "MFR_OT_WARN_LIMIT_OBDEREN3880MPW", "C", PmBusDataValue.eDataType.LinearFloat5_11, true);

        /// <summary>
        /// RESERVED13 to RESERVED15 are shown but disabled. MFR_GPIO_PROPAGATE_OBDEREN3880
        /// disables the same three.
        /// </summary>
        [PmBusUserCommand]
        [PropertyDisable("RESERVED13")]
        [Category("Fault Sharing -- Propagation")]
        [SortedProperty(1)]
        [Description("The MFR_GPIO_FEN command masks the faults that can cause the GPIO*B pin to assert low.")]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PropertyDisable("RESERVED15")]
        [PropertyDisable("RESERVED14")]
        public static readonly QuanelinPmbusCommand MFR_GPIO_FEN_OBDEREN3880MPW = new QuanelinPmbusCommand(0xE0, 2, "MFR_GPIO_FEN_OBDEREN3880MPW", String.Empty, PmBusDataValue.eDataType.Word, false);

        /// <summary>
        /// The validator allows 100 to 65535 ms; the non-MPW restart delay starts at 120.
        /// </summary>
        [PropertyValidator(typeof(PropertyValidatorMinMax), 100f, 65535f)]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmBusUserCommand]
        [PmBusUnitType(eUnitType.Time)]
        [SortedProperty(22)]
        [Category("Timing - On Sequence/Ramp")]
        [Description("")]
        public static readonly QuanelinPmbusCommand MFR_RESTART_DELAY_OBDEREN3880MPW = new QuanelinPmbusCommand(0xE3, 2, "MFR_RESTART_DELAY_OBDEREN3880MPW", "ms", PmBusDataValue.eDataType.LinearFloat5_11, false);

        /// <summary>
        /// MPW pad word at 0xE4, rank 20, like MFR_PADS_OBDEREN3880 at 0xE5.
        /// </summary>
        [Category("Status -- Pads")]
        [PmBusUserCommand]
        [PmBusReadOnly]
        [PmBusStatus]
        [SortedProperty(20)]
        [Description("")]
        [PmBusMfr(eMfrType.Obderen3880)]
        public static readonly QuanelinPmbusCommand MFR_PADS_OBDEREN3880MPW = new QuanelinPmbusCommand(0xE4, 2, "MFR_PADS_OBDEREN3880MPW", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// No Category. Its default word matches MFR_ADDRESS_OBDEREN3880 and
        /// MFR_I2C_BASE_ADDRESS_OBDEREN2978.
        /// </summary>
        [PmbusDefaultValue((ushort)0x005C)]
        [PmBusUserCommand]
        [PmbusMfrObderen3880AvailableAtRev(eObderen3880Rev.Obderen3880Rev2_0)]
        [Description("Sets the 7 bits of the PMBus slave address for this device")]
        [PmBusMfr(eMfrType.Obderen3880)]
        public static readonly QuanelinPmbusCommand MFR_ADDRESS_OBDEREN3880MPW = new QuanelinPmbusCommand(0xE6, 1, "MFR_ADDRESS_OBDEREN3880MPW", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// Passes true to CreateReadByte; rank 5 in "Status -- Global".
        /// </summary>
        [Description("The STATUS_INPUT command returns one byte with status on VIN")]
        [PmBusUserCommand]
        [PmBusReadOnly]
        [PmBusStatus]
        [SortedProperty(5)]
        [Category("Status -- Global")]
        public static readonly QuanelinPmbusCommand STATUS_INPUT = CreateReadByte((byte)0x7C, "STATUS_INPUT", true);

        /// <summary>
        /// 0x7D, rank 6, also true.
        /// </summary>
        [PmBusUserCommand]
        [Description("The STATUS_TEMPERATURE command returns one byte with status information on temperature.")]
        [PmBusReadOnly]
        [PmBusStatus]
        [SortedProperty(6)]
        [Category("Status -- Global")]
        public static readonly QuanelinPmbusCommand STATUS_TEMP = CreateReadByte((byte)0x7D, "STATUS_TEMP", true);

        /// <summary>
        /// Built with the constructor rather than CreateReadByte, at 0x7E, rank 7. AllCommands
        /// lists it twice.
        /// </summary>
        [Description("The STATUS_CML command returns one byte with status information on communication and memory.")]
        [PmBusUserCommand]
        [PmBusReadOnly]
        [PmBusStatus]
        [SortedProperty(7)]
        [Category("Status -- Global")]
        public static readonly QuanelinPmbusCommand STATUS_CML = new QuanelinPmbusCommand(0x7E, 1, "STATUS_CML", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// The OBDEREN2978, OBDEREN2974 and OBDEREN3880 pad registers all read 0xE5. The MPW one
        /// reads 0xE4.
        /// </summary>
        [PmBusReadOnly]
        [PmBusUserCommand]
        [PmBusStatus]
        [Category("Status -- Pads")]
        [SortedProperty(8)]
        [Description("Returns values detected and driven onto slow frequency digital pads")]
        [PmBusMfr(eMfrType.Obderen2978)]
        public static QuanelinPmbusCommand MFR_PADS_OBDEREN2978 = new QuanelinPmbusCommand(0xE5, 2, "MFR_PADS_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Not readonly, as MFR_PADS_OBDEREN2978 is not, so either can be reassigned after
        /// initialization.
        /// </summary>
        [Description("Returns values detected and driven onto slow frequency digital pads")]
        [Category("Status -- Pads")]
        [PmBusReadOnly]
        [PmBusStatus]
        [PmBusUserCommand]
        [SortedProperty(8)]
        public static QuanelinPmbusCommand MFR_PADS_OBDEREN2974 = new QuanelinPmbusCommand((byte)0xe5, 2, "MFR_PADS_OBDEREN2974", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Typed-null send-byte form at 0x12, listed in AllCommands.
        /// </summary>
        public static readonly QuanelinPmbusCommand RESTORE_DEFAULT_ALL = new QuanelinPmbusCommand(0x12, 0, "RESTORE_DEFAULT_ALL", String.Empty, (QuanelinPmbusParameterLimits)null, PmBusDataValue.eDataType.SendByte, true, false);
        /// <summary>
        /// Generic byte at 0xD0 without attributes, in AllCommands alongside MFR_CONFIG_OBDEREN2978
        /// at the same code.
        /// </summary>
        public static readonly QuanelinPmbusCommand MFR_SPECIFIC_00 = new QuanelinPmbusCommand(0xD0, 1, "MFR_SPECIFIC_00", String.Empty, PmBusDataValue.eDataType.Byte);
        /// <summary>
        /// Generic byte at 0xD1, listed with MFR_CONFIG_ALL_OBDEREN2978 in AllCommands.
        /// </summary>
        public static readonly QuanelinPmbusCommand MFR_SPECIFIC_01 = new QuanelinPmbusCommand(0xD1, 1, "MFR_SPECIFIC_01", String.Empty, PmBusDataValue.eDataType.Byte);

        /// <summary>
        /// Same 200us steps as MFR_RETRY_DELAY_OBDEREN2978: 65535 × 0.2 ms = 13107 ms, the
        /// validator's upper bound. A value of zero turns the delayed virtual CONTROLn edge off, so
        /// zero is a meaningful setting here.
        /// </summary>
        [Category("Preconditions for Restart")]
        [PmBusMfr(eMfrType.Obderen2978)]
        [SortedProperty(1)]
        [PmBusUserCommand]
        [PmBusUnitType(eUnitType.Time)]
        [PropertyValidator(typeof(PropertyValidatorMinMax), 0f, 13107f)]
        [Description("This command determines how the CONTROLn pins are adjusted before use. A virtual version of the deglitched CONTROLn pin is generated such that the virtual falling edge tracks the actual falling edge, and the virtual rising edge is delayed as specified by this command. The virtual and actual CONTROLn signals are ANDed to form the final CONTROLn signals fed to all channels. A value of all zeros disables this feature.  The value is rounded to the nearest 200us.  Valid values include 0 to 13.107s")]
        public static readonly QuanelinPmbusCommand MFR_RESTART_DELAY_OBDEREN2978 = new QuanelinPmbusCommand(0xDC, 2, "MFR_RESTART_DELAY_OBDEREN2978", "s", PmBusDataValue.eDataType.LinearFloat5_11, true);

        /// <summary>
        /// 100 us steps: 65535 × 0.1 ms = 6553.5 ms, the validator bound and the 6.5535 s of the
        /// description.
        /// </summary>
        [Description("This command register allows the user to program the delay from when the internal power-good signal becomes valid until the power-good output is asserted.  The value is rounded to the nearest 100us.  Valid values include 0 to 6.5535s")]
        [PmbusMfrObderen2978AvailableAtRev(eObderen2978Rev.Obderen2978Rev2_0)]
        [Category("Power Good")]
        [SortedProperty(2)]
        [PmBusUserCommand]
        [PmBusUnitType(eUnitType.Time)]
        [PropertyValidator(typeof(PropertyValidatorMinMax), 0f, 6553.5f)]
        [PmBusMfr(eMfrType.Obderen2978)]
        public static readonly QuanelinPmbusCommand MFR_POWERGOOD_ASSERTION_DELAY_OBDEREN2978 = new QuanelinPmbusCommand(0xE1, 2, "MFR_POWERGOOD_ASSERTION_DELAY_OBDEREN2978", "s", PmBusDataValue.eDataType.LinearFloat5_11, true);

        /// <summary>
        /// 1 ms steps give 65535 ms = 65.535 s, the validator bound. Zero disables the watchdog,
        /// per the description. MFR_WATCHDOG_T_POR_OBDEREN2978 aliases this object.
        /// </summary>
        [SortedProperty(10)]
        [Description("This command register allows the user to program the first watchdog timer interval after the power-on reset state.  The value is rounded to the nearest 1ms.  Valid values include 0 to 65.535s.  Note that writing a value of 0 disables the watchdog timer.")]
        [PmbusMfrObderen2978AvailableAtRev(eObderen2978Rev.Obderen2978Rev2_0)]
        [Category("Watchdog Timer")]
        [PmBusUserCommand]
        [PmBusUnitType(eUnitType.Time)]
        [PropertyValidator(typeof(PropertyValidatorMinMax), 0f, 65535f)]
        [PmBusMfr(eMfrType.Obderen2978)]
        public static readonly QuanelinPmbusCommand MFR_WATCHDOG_T_FIRST_OBDEREN2978 = new QuanelinPmbusCommand(0xE2, 2, "MFR_WATCHDOG_T_FIRST_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.LinearFloat5_11, true);

        /// <summary>
        /// 65535 steps of 10us give 655.35 ms, the validator bound. This interval applies after the
        /// first one set by MFR_WATCHDOG_T_FIRST_OBDEREN2978.
        /// </summary>
        [PmbusMfrObderen2978AvailableAtRev(eObderen2978Rev.Obderen2978Rev2_0)]
        [SortedProperty(11)]
        [PmBusMfr(eMfrType.Obderen2978)]
        [PropertyValidator(typeof(PropertyValidatorMinMax), 0f, 655.35f)]
        [Category("Watchdog Timer")]
        [PmBusUserCommand]
        [PmBusUnitType(eUnitType.Time)]
        [Description("This command register allows the user to program the duration of subsequent watchdog timer intervals after the initial power on reset watchdog (see MFR_WATCHDOG_T_FIRST_OBDEREN2978).  The value is rounded to the nearest 10us.  Valid values include 0 to 655.35ms")]
        public static readonly QuanelinPmbusCommand MFR_WATCHDOG_T_OBDEREN2978 = new QuanelinPmbusCommand(0xE3, 2, "MFR_WATCHDOG_T_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.LinearFloat5_11, true);

        /// <summary>
        /// The validator allows −1 to 2. Example: a coefficient of 0.5 with VOUT_COMMAND at 1.2 V
        /// gives an off threshold of 0.6 V.
        /// </summary>
        [Description("This command register contains the coefficient that multiplies VOUT_COMMAND in orer to determine the OFF threshould voltage for the associated output.")]
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmbusMfrObderen2978AvailableAtRev(eObderen2978Rev.Obderen2978Rev2_0)]
        [Category("Preconditions for Restart")]
        [PmBusUserCommand]
        [PmBusUnitType(eUnitType.None)]
        [PropertyValidator(typeof(PropertyValidatorMinMax), -1f, 2f)]
        public static readonly QuanelinPmbusCommand MFR_VOUT_DISCHARGE_THRESHOLD_OBDEREN2978 = new QuanelinPmbusCommand(0xE9, 2, "MFR_VOUT_DISCHARGE_THRESHOLD_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.LinearFloat5_11);

        /// <summary>
        /// Same register 0xE4 as MFR_PAGE_FF_MASK_OBDEREN2974, kept separate because the two chips
        /// default to different masks.
        /// </summary>
        [PmbusDefaultValue((ushort)0x00FF)]
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmBusUserCommand]
        [Category("Addressing and Write Protect")]
        [Description("Selects which channels respond to global page commands.")]
        public static readonly QuanelinPmbusCommand MFR_PAGE_FF_MASK_OBDEREN2978 = new QuanelinPmbusCommand(0xE4, 1, "MFR_PAGE_FF_MASK_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// Cast-style byte at 0xE4 with its own default word and no PmBusMfr.
        /// </summary>
        [Description("Selects which channels respond to global page commands.")]
        [Category("Addressing and Write Protect")]
        [PmBusUserCommand]
        [PmbusDefaultValue((ushort)0x000f)]
        public static readonly QuanelinPmbusCommand MFR_PAGE_FF_MASK_OBDEREN2974 = new QuanelinPmbusCommand((byte)0xe4, 1, "MFR_PAGE_FF_MASK_OBDEREN2974", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// 0xD4 is shared with MFR_PWRGD_EN_OBDEREN2974, REFDAC0_TRGT_OBDEREN3885C and
        /// MFR_PWM_MODE_OBDEREN3880.
        /// </summary>
        [PmBusUserCommand]
        [PmBusMfr(eMfrType.Obderen2978)]
        [Category("Power Good")]
        [SortedProperty(1)]
        [Description("Maps PWRGD status to the PWRGD pin.")]
        public static readonly QuanelinPmbusCommand MFR_PWRGD_EN_OBDEREN2978 = new QuanelinPmbusCommand(0xD4, 2, "MFR_PWRGD_EN_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Cast-style word at 0xD4, with the same description as the OBDEREN2978 entry.
        /// </summary>
        [Description("Maps PWRGD status to the PWRGD pin.")]
        [Category("Power Good")]
        [PmBusUserCommand]
        [SortedProperty(1)]
        public static readonly QuanelinPmbusCommand MFR_PWRGD_EN_OBDEREN2974 = new QuanelinPmbusCommand((byte)0xd4, 2, "MFR_PWRGD_EN_OBDEREN2974", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// The validator keeps the byte within 0x00 to 0x7F, 0 to 127, the 7-bit address range. Per
        /// the description, writing it cuts off communication until the new address is entered.
        /// </summary>
        [VisualHint.SmartPropertyGrid.PropertyValidator(typeof(VisualHint.SmartPropertyGrid.PropertyValidatorMinMax), (byte)0x00, (byte)0x7f)]
        [Description("This register determines the base value of the I2C address byte.  This register is used in combination with the ASEL pins to determine the physical address of the chip.\n\nNOTE: If you write this register to a device, the GUI will no longer be able to communicate with the device.  You will need to select the device in the tree and tell the GUI the new address to use.")]
        [Category("Addressing and Write Protect")]
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmbusDefaultValue((ushort)0x005c)]
        [PmBusUserCommand]
        [SortedProperty(7)]
        public static readonly QuanelinPmbusCommand MFR_I2C_BASE_ADDRESS_OBDEREN2978 = new QuanelinPmbusCommand((byte)0xe6, 1, "MFR_I2C_BASE_ADDRESS_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// The validator caps the word at 0x3FF = 2^10 − 1 = 1023, matching the 10-bit DAC in the
        /// description; the track-bar editor works within that range.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen2978)]
        [Description("This command register allows the user to directly program the 10-bit value for the voltage-buffered current DAC.")]
        [VisualHint.SmartPropertyGrid.PropertyValidator(typeof(VisualHint.SmartPropertyGrid.PropertyValidatorMinMax), (ushort)0x0000, (ushort)0x03ff)]
        [VisualHint.SmartPropertyGrid.TrackBarSettings(1.0f, 1.0f, 10.0f)]
        [VisualHint.SmartPropertyGrid.PropertyFeel("trackbaredit")]
        [PmbusMfrObderen2978AvailableAtRev(eObderen2978Rev.Obderen2978Rev2_0)]
        [Category("Output Voltage")]
        [PmBusUserCommand]
        [SortedProperty(6)]
        public static readonly QuanelinPmbusCommand MFR_DAC_OBDEREN2978 = new QuanelinPmbusCommand((byte)0xe0, 2, "MFR_DAC_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.Word);

        /// <summary>
        /// Read-only view of the same code 0xE0 as MFR_DAC_OBDEREN2978. It shows the live DAC
        /// value rather than the configured one.
        /// </summary>
        [Description("This register shows the present 10-bit value for the voltage-buffered current DAC.")]
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmbusMfrObderen2978AvailableAtRev(eObderen2978Rev.Obderen2978Rev2_0)]
        [PmBusReadOnly]
        [Category("Status -- Paged")]
        [PmBusUserCommand]
        [SortedProperty(16)]
        public static readonly QuanelinPmbusCommand MFR_DAC_LIVE_OBDEREN2978 = new QuanelinPmbusCommand((byte)0xe0, 2, "MFR_DAC_LIVE_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.Word);

        /// <summary>
        /// Read-only identification word, no SortedProperty.
        /// </summary>
        [Description("This global register contains OBDEREN defined identification information.")]
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmBusUserCommand]
        [PmBusReadOnly]
        [Category("Identification/Information")]
        public static readonly QuanelinPmbusCommand MFR_SPECIAL_ID_OBDEREN2978 = new QuanelinPmbusCommand((byte)0xe7, 2, "MFR_SPECIAL_ID_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// A byte with flag false, where MFR_SPECIAL_ID_OBDEREN2978 is a word with true.
        /// </summary>
        [Description("This paged register contains OBDEREN defined identification information.")]
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmBusUserCommand]
        [PmBusReadOnly]
        [Category("Identification/Information")]
        public static readonly QuanelinPmbusCommand MFR_SPECIAL_LOT_OBDEREN2978 = new QuanelinPmbusCommand((byte)0xe8, 1, "MFR_SPECIAL_LOT_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.Byte, false);

        /// <summary>
        /// The fault-log store, restore and clear commands are send-byte at 0xEA to 0xEC and are
        /// read back through MFR_FAULT_LOG_READ_OBDEREN2978 at 0xEE.
        /// </summary>
        [PmbusMfrObderen2978AvailableAtRev(eObderen2978Rev.Obderen2978Rev2_0)]
        [PmBusMfr(eMfrType.Obderen2978)]
        public static readonly QuanelinPmbusCommand MFR_FAULT_LOG_STORE_OBDEREN2978 = new QuanelinPmbusCommand((byte)0xea, 0, "MFR_FAULT_LOG_STORE_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.SendByte, true);

        /// <summary>
        /// 0xEA + 1; send-byte with the same revision gate as the store.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmbusMfrObderen2978AvailableAtRev(eObderen2978Rev.Obderen2978Rev2_0)]
        public static readonly QuanelinPmbusCommand MFR_FAULT_LOG_RESTORE_OBDEREN2978 = new QuanelinPmbusCommand((byte)0xeb, 0, "MFR_FAULT_LOG_RESTORE_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.SendByte, true);

        /// <summary>
        /// 0xEC, the last send-byte of the fault-log trio.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmbusMfrObderen2978AvailableAtRev(eObderen2978Rev.Obderen2978Rev2_0)]
        public static readonly QuanelinPmbusCommand MFR_FAULT_LOG_CLEAR_OBDEREN2978 = new QuanelinPmbusCommand((byte)0xec, 0, "MFR_FAULT_LOG_CLEAR_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.SendByte, true);

        /// <summary>
        /// A status byte at 0xED between the clear at 0xEC and the read at 0xEE.
        /// </summary>
        [Description("Returns the status of the fault log")]
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmBusReadOnly]
        [Category("Status -- Global")]
        [PmbusMfrObderen2978AvailableAtRev(eObderen2978Rev.Obderen2978Rev2_0)]
        [PmBusUserCommand]
        [SortedProperty(15)]
        public static readonly QuanelinPmbusCommand MFR_FAULT_LOG_STATUS_OBDEREN2978 = new QuanelinPmbusCommand((byte)0xed, 1, "MFR_FAULT_LOG_STATUS_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// No attributes; ByteBlockRead with size 2 at 0xEE.
        /// </summary>
        public static readonly QuanelinPmbusCommand MFR_FAULT_LOG_READ_OBDEREN2978 = new QuanelinPmbusCommand((byte)0xee, 2, "MFR_FAULT_LOG_READ_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.ByteBlockRead, true);

        /// <summary>
        /// Scratchpad words occupy 0xF7 to 0xFA. 0xF7 is also MFR_RETRY_COUNT_OBDEREN2974 on the
        /// other chip.
        /// </summary>
        [Description("A global word of scratchpad data used to store end-user defined data in EEPROM.")]
        [Category("Scratchpad")]
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmBusUserCommand]
        [PmBusPaged]
        [PmbusMfrObderen2978AvailableAtRev(eObderen2978Rev.Obderen2978Rev2_0)]
        [SortedProperty(12)]
        public static readonly QuanelinPmbusCommand MFR_SPARE0_OBDEREN2978 = new QuanelinPmbusCommand((byte)0xf7, 2, "MFR_SPARE0_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// SPARE0 and SPARE1, whose descriptions say "global", pass true; SPARE2 and SPARE3,
        /// described as paged, pass false. This one is read-only.
        /// </summary>
        [Description("A global word of scratchpad data used to store end-user defined data in EEPROM.")]
        [Category("Scratchpad")]
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmbusMfrObderen2978AvailableAtRev(eObderen2978Rev.Obderen2978Rev2_0)]
        [PmBusUserCommand]
        [PmBusPaged]
        [PmBusReadOnly]
        [SortedProperty(13)]
        public static readonly QuanelinPmbusCommand MFR_SPARE1_OBDEREN2978 = new QuanelinPmbusCommand((byte)0xf8, 2, "MFR_SPARE1_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Paged word with false, rank 14.
        /// </summary>
        [Description("A paged word of scratchpad data used to store end-user defined data in EEPROM.")]
        [Category("Scratchpad")]
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmbusMfrObderen2978AvailableAtRev(eObderen2978Rev.Obderen2978Rev2_0)]
        [PmBusUserCommand]
        [PmBusPaged]
        [SortedProperty(14)]
        public static readonly QuanelinPmbusCommand MFR_SPARE2_OBDEREN2978 = new QuanelinPmbusCommand((byte)0xf9, 2, "MFR_SPARE2_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.Word, false);

        /// <summary>
        /// Read-only, false, rank 15, the last scratchpad code 0xFA.
        /// </summary>
        [Description("A paged word of scratchpad data used to store end-user defined data in EEPROM.")]
        [Category("Scratchpad")]
        [PmBusMfr(eMfrType.Obderen2978)]
        [PmbusMfrObderen2978AvailableAtRev(eObderen2978Rev.Obderen2978Rev2_0)]
        [PmBusReadOnly]
        [PmBusUserCommand]
        [PmBusPaged]
        [SortedProperty(15)]
        public static readonly QuanelinPmbusCommand MFR_SPARE3_OBDEREN2978 = new QuanelinPmbusCommand((byte)0xfa, 2, "MFR_SPARE3_OBDEREN2978", String.Empty, PmBusDataValue.eDataType.Word, false);

        /// <summary>
        /// These OBDEREN2978 trim, test and debug entries carry no Category, PmBusUserCommand or
        /// PmBusMfr attribute. Their codes overlap standard ones: 0x01 to 0x04 match OPERATION,
        /// ON_OFF_CONFIG, CLEAR_FAULTS and PHASE. 0x98 to 0x9E match PMBUS_REVISION and the MFR_ID
        /// to MFR_SERIAL strings, and 0x38 matches V12_ADC_OBDEREN2970. They are told apart from
        /// those entries by the field, never by the code.
        /// </summary>
        public static readonly QuanelinPmbusCommand OBDEREN2978_N_RESTART_DELAY = new QuanelinPmbusCommand(0x38, 2, "OBDEREN2978_N_RESTART_DELAY", String.Empty, PmBusDataValue.eDataType.Word, true);
        /// <summary>
        /// Word at 0xF0 with true, listed in AllCommands.
        /// </summary>
        public static readonly QuanelinPmbusCommand OBDEREN2978_MFR_TEST0 = new QuanelinPmbusCommand(0xF0, 2, "OBDEREN2978_MFR_TEST0", String.Empty, PmBusDataValue.eDataType.Word, true);
        /// <summary>
        /// Word at 0x01 with the five-argument form, in AllCommands.
        /// </summary>
        public static readonly QuanelinPmbusCommand OBDEREN2978_MFR_TRIM_SUPER_HI_RES = new QuanelinPmbusCommand(0x01, 2, "OBDEREN2978_MFR_TRIM_SUPER_HI_RES", String.Empty, PmBusDataValue.eDataType.Word);
        /// <summary>
        /// Word at 0x02, in AllCommands.
        /// </summary>
        public static readonly QuanelinPmbusCommand OBDEREN2978_MFR_TRIM_SUPER_LO_RES = new QuanelinPmbusCommand(0x02, 2, "OBDEREN2978_MFR_TRIM_SUPER_LO_RES", String.Empty, PmBusDataValue.eDataType.Word);
        /// <summary>
        /// Word at 0x03.
        /// </summary>
        public static readonly QuanelinPmbusCommand OBDEREN2978_MFR_TRIM_ANALOG1 = new QuanelinPmbusCommand(0x03, 2, "OBDEREN2978_MFR_TRIM_ANALOG1", String.Empty, PmBusDataValue.eDataType.Word);
        /// <summary>
        /// Word at 0x04.
        /// </summary>
        public static readonly QuanelinPmbusCommand OBDEREN2978_MFR_TRIM_ANALOG2 = new QuanelinPmbusCommand(0x04, 2, "OBDEREN2978_MFR_TRIM_ANALOG2", String.Empty, PmBusDataValue.eDataType.Word);
        /// <summary>
        /// Word at 0x05, in AllCommands.
        /// </summary>
        public static readonly QuanelinPmbusCommand OBDEREN2978_MFR_TRIM_ADC_HI_RES = new QuanelinPmbusCommand(0x05, 2, "OBDEREN2978_MFR_TRIM_ADC_HI_RES", String.Empty, PmBusDataValue.eDataType.Word);
        /// <summary>
        /// Word at 0x06, in AllCommands after the HI_RES entry.
        /// </summary>
        public static readonly QuanelinPmbusCommand OBDEREN2978_MFR_TRIM_ADC_LO_RES = new QuanelinPmbusCommand(0x06, 2, "OBDEREN2978_MFR_TRIM_ADC_HI_RES", String.Empty, PmBusDataValue.eDataType.Word);
        /// <summary>
        /// Word at 0x07.
        /// </summary>
        public static readonly QuanelinPmbusCommand OBDEREN2978_MFR_TRIM_ADC_LO_RES_VIN = new QuanelinPmbusCommand(0x07, 2, "OBDEREN2978_MFR_TRIM_ADC_LO_RES_VIN", String.Empty, PmBusDataValue.eDataType.Word);
        /// <summary>
        /// Not readonly, so it can be reassigned after initialization.
        /// </summary>
        public static QuanelinPmbusCommand OBDEREN2978_MFR_TRIM_VIN12_SNS = new QuanelinPmbusCommand(0x08, 2, "OBDEREN2978_MFR_TRIM_VIN12_SNS", String.Empty, PmBusDataValue.eDataType.Word);
        /// <summary>
        /// Not readonly, like the entry above.
        /// </summary>
        public static QuanelinPmbusCommand OBDEREN2978_MFR_TRIM_I2C_DELAY = new QuanelinPmbusCommand(0x09, 2, "OBDEREN2978_MFR_TRIM_I2C_DELAY", String.Empty, PmBusDataValue.eDataType.Word);
        /// <summary>
        /// Word at 0x72; no other entry here uses that code.
        /// </summary>
        public static readonly QuanelinPmbusCommand OBDEREN2978_W3_TRIM1 = new QuanelinPmbusCommand(0x72, 2, "OBDEREN2978_W3_TRIM1", String.Empty, PmBusDataValue.eDataType.Word);
        /// <summary>
        /// Word at 0x0A, also V1_CONFIG_OBDEREN2933.
        /// </summary>
        public static readonly QuanelinPmbusCommand OBDEREN2978_MFR_STORE_USER_ALL = new QuanelinPmbusCommand(0x0A, 2, "OBDEREN2978_MFR_STORE_USER_ALL", String.Empty, PmBusDataValue.eDataType.Word);
        /// <summary>
        /// Word at 0x0B, also V2_CONFIG_OBDEREN2933.
        /// </summary>
        public static readonly QuanelinPmbusCommand OBDEREN2978_MFR_RESTORE_USER_ALL = new QuanelinPmbusCommand(0x0B, 2, "OBDEREN2978_MFR_RESTORE_USER_ALL", String.Empty, PmBusDataValue.eDataType.Word);
        /// <summary>
        /// The raw VOUT fault pair takes 0x96 and 0x97, low then high.
        /// </summary>
        public static readonly QuanelinPmbusCommand OBDEREN2978_DEBUG_VOUT_RAW_FAULT_LO = new QuanelinPmbusCommand(0x96, 2, "OBDEREN2978_DEBUG_VOUT_RAW_FAULT_LO", String.Empty, PmBusDataValue.eDataType.Word);
        /// <summary>
        /// High half of the pair at 0x97.
        /// </summary>
        public static readonly QuanelinPmbusCommand OBDEREN2978_DEBUG_VOUT_RAW_FAULT_HI = new QuanelinPmbusCommand(0x97, 2, "OBDEREN2978_DEBUG_VOUT_RAW_FAULT_HI", String.Empty, PmBusDataValue.eDataType.Word);
        /// <summary>
        /// LinearFloat16, unlike the raw Word entries, and its name text is the shorter
        /// "VOUT_ADC_FAULT".
        /// </summary>
        public static readonly QuanelinPmbusCommand OBDEREN2978_DEBUG_VOUT_ADC_FAULT = new QuanelinPmbusCommand(0x9C, 2, "VOUT_ADC_FAULT", String.Empty, PmBusDataValue.eDataType.LinearFloat16);
        /// <summary>
        /// The VIN raw pair takes 0x98 and 0x99, the codes of PMBUS_REVISION and MFR_ID.
        /// </summary>
        public static readonly QuanelinPmbusCommand OBDEREN2978_DEBUG_VIN_RAW_FAULT_LO = new QuanelinPmbusCommand(0x98, 2, "OBDEREN2978_DEBUG_VIN_RAW_FAULT_LO", String.Empty, PmBusDataValue.eDataType.Word);
        /// <summary>
        /// High half at 0x99.
        /// </summary>
        public static readonly QuanelinPmbusCommand OBDEREN2978_DEBUG_VIN_RAW_FAULT_HI = new QuanelinPmbusCommand(0x99, 2, "OBDEREN2978_DEBUG_VIN_RAW_FAULT_HI", String.Empty, PmBusDataValue.eDataType.Word);
        /// <summary>
        /// The temperature raw pair takes 0x9A and 0x9B.
        /// </summary>
        public static readonly QuanelinPmbusCommand OBDEREN2978_DEBUG_TEMP_RAW_FAULT_LO = new QuanelinPmbusCommand(0x9A, 2, "OBDEREN2978_DEBUG_TEMP_RAW_FAULT_LO", String.Empty, PmBusDataValue.eDataType.Word);
        /// <summary>
        /// High half at 0x9B.
        /// </summary>
        public static readonly QuanelinPmbusCommand OBDEREN2978_DEBUG_TEMP_RAW_FAULT_HI = new QuanelinPmbusCommand(0x9B, 2, "OBDEREN2978_DEBUG_TEMP_RAW_FAULT_HI", String.Empty, PmBusDataValue.eDataType.Word);
        /// <summary>
        /// LinearFloat5_11 with the short name text "TEMP_ADC_FAULT".
        /// </summary>
        public static readonly QuanelinPmbusCommand OBDEREN2978_DEBUG_TEMP_ADC_FAULT = new QuanelinPmbusCommand(0x9D, 2, "TEMP_ADC_FAULT", String.Empty, PmBusDataValue.eDataType.LinearFloat5_11);
        /// <summary>
        /// LinearFloat5_11 at 0x9E, the code of MFR_SERIAL.
        /// </summary>
        public static readonly QuanelinPmbusCommand OBDEREN2978_DEBUG_VIN_ADC_FAULT = new QuanelinPmbusCommand(0x9E, 2, "VIN_ADC_FAULT", String.Empty, PmBusDataValue.eDataType.LinearFloat5_11);
        /// <summary>
        /// Word at 0x0E, also V5_CONFIG_OBDEREN2933.
        /// </summary>
        public static readonly QuanelinPmbusCommand OBDEREN2978_N0_TEMP_273 = new QuanelinPmbusCommand(0x0E, 2, "OBDEREN2978_N0_TEMP_273", String.Empty, PmBusDataValue.eDataType.Word);

        /// <summary>
        /// The validator allows 120 to 8192 ms. The same code 0xDB is MFR_RETRY_DELAY_OBDEREN2978
        /// on the other chip.
        /// </summary>
        [PmBusUserCommand]
        [Category("Fault Responses -- All Faults")]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PropertyValidator(typeof(PropertyValidatorMinMax), 120f, 8192f)]
        [PmBusUnitType(eUnitType.Time)]
        [SortedProperty(22)]
        [Description("")]
        public static readonly QuanelinPmbusCommand MFR_RETRY_DELAY_OBDEREN3880 = new QuanelinPmbusCommand(0xDB, 2, "MFR_RETRY_DELAY_OBDEREN3880", "ms", PmBusDataValue.eDataType.LinearFloat5_11, false);

        /// <summary>
        /// The validator allows 120 to 65535 ms. 0xDC is also MFR_RESTART_DELAY_OBDEREN2978's
        /// code.
        /// </summary>
        [PmbusDefaultValue((ushort)0xEB20)]
        [PropertyValidator(typeof(PropertyValidatorMinMax), 120f, 65535f)]
        [PmBusUserCommand]
        [PmBusUnitType(eUnitType.Time)]
        [SortedProperty(1)]
        [Category("Preconditions for Restart")]
        [Description("")]
        [PmBusMfr(eMfrType.Obderen3880)]
        public static readonly QuanelinPmbusCommand MFR_RESTART_DELAY_OBDEREN3880 = new QuanelinPmbusCommand(0xDC, 2, "MFR_RESTART_DELAY_OBDEREN3880", "ms", PmBusDataValue.eDataType.LinearFloat5_11, false);

        /// <summary>
        /// Pad word at 0xE5, rank 20 in "Status -- Pads".
        /// </summary>
        [PmBusReadOnly]
        [Description("")]
        [PmBusMfr(eMfrType.Obderen3880)]
        [SortedProperty(20)]
        [PmBusStatus]
        [PmBusUserCommand]
        [Category("Status -- Pads")]
        public static readonly QuanelinPmbusCommand MFR_PADS_OBDEREN3880 = new QuanelinPmbusCommand(0xE5, 2, "MFR_PADS_OBDEREN3880", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Read-only byte at 0xD6 with the same default word as the MPW response at 0xDC.
        /// </summary>
        [SortedProperty(11)]
        [Category("Fault Responses -- IC Temperature")]
        [Description("")]
        [PmbusDefaultValue((ushort)0x00C0)]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmBusReadOnly]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand MFR_OT_FAULT_RESPONSE_OBDEREN3880 = new QuanelinPmbusCommand(0xD6, 1, "MFR_OT_FAULT_RESPONSE_OBDEREN3880", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// A word at 0xD2, where both OBDEREN2974 and OBDEREN2978 propagate registers at that code
        /// are bytes.
        /// </summary>
        [SortedProperty(1)]
        [PropertyDisable("RESERVED14")]
        [PropertyDisable("RESERVED13")]
        [PmBusUserCommand]
        [Description("The MFR_GPIO_FEN command masks the faults that can cause the GPIO*B pin to assert low.")]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PropertyDisable("RESERVED15")]
        [Category("Fault Sharing -- Propagation")]
        public static readonly QuanelinPmbusCommand MFR_GPIO_PROPAGATE_OBDEREN3880 = new QuanelinPmbusCommand(0xD2, 2, "MFR_GPIO_PROPAGATE_OBDEREN3880", String.Empty, PmBusDataValue.eDataType.Word, false);

        /// <summary>
        /// Byte at 0xD5 with false; the MPW version is at 0xD9.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmBusUserCommand]
        [PmBusPaged]
        [SortedProperty(2)]
        [Category("Fault Sharing -- Response")]
        [Description("")]
        public static readonly QuanelinPmbusCommand MFR_GPIO_RESPONSE_OBDEREN3880 = new QuanelinPmbusCommand(0xD5, 1, "MFR_GPIO_RESPONSE_OBDEREN3880", String.Empty, PmBusDataValue.eDataType.Byte, false);

        /// <summary>
        /// Attribute-free OBDEREN2978 word at 0xA2, in AllCommands.
        /// </summary>
        public static readonly QuanelinPmbusCommand OBDEREN2978_MFR_CONTROL_ENABLE = new QuanelinPmbusCommand(0xA2, 2, "OBDEREN2978_MFR_CONTROL_ENABLE", String.Empty, PmBusDataValue.eDataType.Word, true);
        /// <summary>
        /// Word at 0xA4.
        /// </summary>
        public static readonly QuanelinPmbusCommand OBDEREN2978_FPGA_ASEL = new QuanelinPmbusCommand(0xA4, 2, "OBDEREN2978_FPGA_ASEL", String.Empty, PmBusDataValue.eDataType.Word, true);
        /// <summary>
        /// Word at 0xC2, five-argument form.
        /// </summary>
        public static readonly QuanelinPmbusCommand OBDEREN2978_N_OP_STATE = new QuanelinPmbusCommand(0xC2, 2, "OBDEREN2978_N_OP_STATE", String.Empty, PmBusDataValue.eDataType.Word);
        /// <summary>
        /// Word at 0x5F, also POWER_GOOD_OFF.
        /// </summary>
        public static readonly QuanelinPmbusCommand OBDEREN2978_F_PCORE_ACKS_OFF = new QuanelinPmbusCommand(0x5F, 2, "OBDEREN2978_F_PCORE_ACKS_OFF", String.Empty, PmBusDataValue.eDataType.Word);
        /// <summary>
        /// Word at 0xAA.
        /// </summary>
        public static readonly QuanelinPmbusCommand OBDEREN2978_PCORE_DO = new QuanelinPmbusCommand(0xAA, 2, "OBDEREN2978_PCORE_DO", String.Empty, PmBusDataValue.eDataType.Word);
        /// <summary>
        /// Word at 0xAD.
        /// </summary>
        public static readonly QuanelinPmbusCommand OBDEREN2978_PCORE_ADDRESS = new QuanelinPmbusCommand(0xAD, 2, "OBDEREN2978_PCORE_ADDRESS", String.Empty, PmBusDataValue.eDataType.Word);
        /// <summary>
        /// Word at 0x3F with true, listed in AllCommands.
        /// </summary>
        public static readonly QuanelinPmbusCommand OBDEREN2978_F0_MUTE = new QuanelinPmbusCommand(0x3F, 2, "OBDEREN2978_F0_MUTE", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// Read-only byte, rank 2 after PMBUS_REVISION at 1.
        /// </summary>
        [Category("Identification/Information")]
        [Description("The CAPABILITY command provides a way for a host system to determine the capabilities of the PMBus device")]
        [PmBusUserCommand]
        [PmBusReadOnly]
        [SortedProperty(2)]
        public static readonly QuanelinPmbusCommand CAPABILITY = new QuanelinPmbusCommand(0x19, 1, "CAPABILITY", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// Read-only byte at 0x98, just below the identification strings at 0x99 to 0x9E.
        /// </summary>
        [SortedProperty(1)]
        [Category("Identification/Information")]
        [PmBusUserCommand]
        [PmBusReadOnly]
        [Description("")]
        public static readonly QuanelinPmbusCommand PMBUS_REVISION = new QuanelinPmbusCommand(0x98, 1, "PMBUS_REVISION", String.Empty, PmBusDataValue.eDataType.Byte, true);

        /// <summary>
        /// PAGE and PAGE16 share code 0x00 but differ in width, size 1 Byte against size 2 Word;
        /// both are in AllCommands.
        /// </summary>
        public static readonly QuanelinPmbusCommand PAGE = new QuanelinPmbusCommand(0x00, 1, "PAGE", String.Empty, PmBusDataValue.eDataType.Byte, true);
        /// <summary>
        /// Word view of the same 0x00.
        /// </summary>
        public static readonly QuanelinPmbusCommand PAGE16 = new QuanelinPmbusCommand(0x00, 2, "PAGE16", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// mCreateString takes the code as an explicit byte; the strings run 0x99 to 0x9E in
        /// declaration order.
        /// </summary>
        [Category("Identification/Information")]
        [Description("The MFR_ID command loads the unit with ASCII characters that contain the manufacturer's ID")]
        [PmBusUserCommand]
        [PmBusReadOnly]
        [PmBusMfr(eMfrType.Obderen3880)]
        public static readonly QuanelinPmbusCommand MFR_ID = mCreateString((byte)0x99, "MFR_ID", true);

        /// <summary>
        /// 0x9A, the second string.
        /// </summary>
        [PmBusReadOnly]
        [Description("The MFR_MODEL command loads the unit with ASCII characters that contain the manufacturer's model number")]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmBusUserCommand]
        [Category("Identification/Information")]
        public static readonly QuanelinPmbusCommand MFR_MODEL = mCreateString((byte)0x9A, "MFR_MODEL", true);

        /// <summary>
        /// 0x9B.
        /// </summary>
        [Category("Identification/Information")]
        [Description("The MFR_REVISION command loads the unit with ASCII characters that contain the manufacturer's revision number")]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmBusUserCommand]
        [PmBusReadOnly]
        public static readonly QuanelinPmbusCommand MFR_REVISION = mCreateString((byte)0x9B, "MFR_REVISION", true);

        /// <summary>
        /// 0x9C.
        /// </summary>
        [PmBusUserCommand]
        [Category("Identification/Information")]
        [PmBusMfr(eMfrType.Obderen3880)]
        [PmBusReadOnly]
        [Description("The MFR_LOCATION command loads the unit with ASCII characters that identify the facility that manufactured the unit")]
        public static readonly QuanelinPmbusCommand MFR_LOCATION = mCreateString((byte)0x9C, "MFR_LOCATION", true);

        /// <summary>
        /// 0x9D; the description fixes a YYMMDD layout of six digits.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen3880)]
        [Description("The MFR_DATE command loads the unit with ASCII characters that identify the unit’s date of manufacture. This is typically done once at the time of manufacture.\n\nThe MFR_DATE format is YYMMDD where Y, M and D are integer values from 0 to 9, inclusive")]
        [PmBusUserCommand]
        [PmBusReadOnly]
        [Category("Identification/Information")]
        public static readonly QuanelinPmbusCommand MFR_DATE = mCreateString((byte)0x9D, "MFR_DATE", true);

        /// <summary>
        /// 0x9E, the last string.
        /// </summary>
        [PmBusMfr(eMfrType.Obderen3880)]
        [Category("Identification/Information")]
        [PmBusReadOnly]
        [Description("The MFR_SERIAL command loads the unit with ASCII characters that uniquely identify the unit (serial number).")]
        [PmBusUserCommand]
        public static readonly QuanelinPmbusCommand MFR_SERIAL = mCreateString((byte)0x9E, "MFR_SERIAL", true);

        /// <summary>
        /// QuanelinPmbusCommand is a class, so each alias holds the same object as its target, not
        /// a copy. Every target is declared above its alias; moved below, the alias would read
        /// null.
        /// </summary>
        public static readonly QuanelinPmbusCommand MFR_WATCHDOG_T_POR_OBDEREN2978 = MFR_WATCHDOG_T_FIRST_OBDEREN2978;
        /// <summary>
        /// Same object as MFR_PWM_CONFIG_OBDEREN3880MPW.
        /// </summary>
        public static readonly QuanelinPmbusCommand MFR_PHASE_OBDEREN3880 = MFR_PWM_CONFIG_OBDEREN3880MPW;
        /// <summary>
        /// Same object as MFR_IOUT_TC_OBDEREN3880MPW.
        /// </summary>
        public static readonly QuanelinPmbusCommand MFR_IOUT_TC = MFR_IOUT_TC_OBDEREN3880MPW;
        /// <summary>
        /// Same object as MFR_GPIO_FEN_OBDEREN3880MPW.
        /// </summary>
        public static readonly QuanelinPmbusCommand MFR_GPIO_FEN = MFR_GPIO_FEN_OBDEREN3880MPW;
        /// <summary>
        /// Same object as MFR_GPIO_RESPONSE_OBDEREN3880MPW.
        /// </summary>
        public static readonly QuanelinPmbusCommand MFR_GPPIO_FAULT_RESPONSE_OBDEREN3880 = MFR_GPIO_RESPONSE_OBDEREN3880MPW;
        /// <summary>
        /// Same object as IOUT_CAL_GAIN.
        /// </summary>
        public static readonly QuanelinPmbusCommand IOUT_SCALE = IOUT_CAL_GAIN;
        /// <summary>
        /// Same object as READ_TEMPERATURE_1.
        /// </summary>
        public static readonly QuanelinPmbusCommand READ_TEMPERATURE1 = READ_TEMPERATURE_1;
        /// <summary>
        /// Same object as READ_TEMPERATURE_2.
        /// </summary>
        public static readonly QuanelinPmbusCommand READ_TEMPERATURE2 = READ_TEMPERATURE_2;
        /// <summary>
        /// Same object as READ_IOUT.
        /// </summary>
        public static readonly QuanelinPmbusCommand READ_IIOUT = READ_IOUT;
        /// <summary>
        /// A second alias of READ_TEMPERATURE_1, so it and READ_TEMPERATURE1 are one object.
        /// </summary>
        public static readonly QuanelinPmbusCommand READ_INTERNAL_TEMP = READ_TEMPERATURE_1;

        /// <summary>
        /// No other entry in this file uses 0xFF; it is not listed in AllCommands.
        /// </summary>
        public static readonly QuanelinPmbusCommand InvalidCommand = new QuanelinPmbusCommand(0xFF, 2, "INVALID COMMAND", String.Empty, PmBusDataValue.eDataType.Word, true);

        /// <summary>
        /// A private static field of the nested Commands type, set explicitly to null by its
        /// initializer.
        /// </summary>
        private static QuanelinPmbusCommand.Commands mCommands = null;

        /// <summary>
        /// Built last so that every field it names has already been assigned. Each of those fields
        /// is declared above it, and C# runs static field initializers in text order, so a field
        /// read before its own initializer runs would still be null. The array holds a subset of
        /// the entries, chiefly standard commands and OBDEREN2978 ones. An entry declared
        /// elsewhere but not listed here is not reached through this array.
        /// </summary>
        public static QuanelinPmbusCommand[] AllCommands = new QuanelinPmbusCommand[]
        {
            ReadDutyCycleCommand, ReadFrequencyCommand, FREQUENCY_SWITCH, READ_VIN, READ_VOUT, ReadIOutCommand, READ_TEMPERATURE_1, READ_TEMPERATURE_2,
            ON_OFF_CONFIG, VOUT_MODE, OPERATION, VOUT_COMMAND, VOUT_MAX, VOUT_MARGIN_HIGH, VOUT_MARGIN_LOW, VOutTransitionRate, VOutDroop, VOutScaleLoop,
            VOutScaleMonitor, VIN_ON, VIN_OFF, VOUT_OV_FAULT_LIMIT, VOUT_OV_WARN_LIMIT, VOUT_UV_WARN_LIMIT, VOUT_UV_FAULT_LIMIT, IOUT_OC_FAULT_LIMIT,
            IOUT_OC_LV_FAULT_LIMIT, IOUT_OC_WARN_LIMIT, IOUT_UC_FAULT_LIMIT, OT_FAULT_LIMIT, OT_WARN_LIMIT, UT_WARN_LIMIT, UT_FAULT_LIMIT,
            VIN_OV_FAULT_LIMIT, VIN_OV_WARN_LIMIT, VIN_UV_WARN_LIMIT, VIN_UV_FAULT_LIMIT, IIN_OC_FAULT_LIMIT, IIN_OC_WARN_LIMIT, POWER_GOOD_ON,
            POWER_GOOD_OFF, TON_DELAY, TON_RISE, TON_MAX_FAULT_LIMIT, TOFF_DELAY, TOFF_FALL, TOFF_MAX_WARN_LIMIT, POUT_OP_FAULT_LIMIT,
            POUT_OP_WARN_LIMIT, PIN_OP_WARN_LIMIT, IOUT_OC_LV_FAULT_RESPONSE, VOUT_OV_FAULT_RESPONSE, VOUT_UV_FAULT_RESPONSE, IOUT_OC_FAULT_RESPONSE,
            IOut_OC_LV_Fault_Response, IOut_UC_Fault_Response, OT_FAULT_RESPONSE, UT_FAULT_RESPONSE, VIN_OV_FAULT_RESPONSE, VIN_UV_FAULT_RESPONSE,
            IIN_OC_FAULT_RESPONSE, TON_MAX_FAULT_RESPONSE, POUT_OP_FAULT_RESPONSE, STORE_USER_ALL, CLEAR_FAULTS, STATUS_BYTE, STATUS_WORD,
            RESTORE_DEFAULT_ALL, STATUS_CML, WRITE_PROTECT, READ_VOUT, MFR_SPECIFIC_00, MFR_SPECIFIC_01, MFR_CONFIG_OBDEREN2978, MFR_CONFIG_ALL_OBDEREN2978,
            OBDEREN2978_MFR_TEST0, OBDEREN2978_MFR_TRIM_SUPER_LO_RES, OBDEREN2978_MFR_TRIM_SUPER_HI_RES, OBDEREN2978_MFR_TRIM_ADC_HI_RES, OBDEREN2978_MFR_TRIM_ADC_LO_RES,
            MFR_DAC_OBDEREN2978, OBDEREN2978_MFR_CONTROL_ENABLE, MFR_WATCHDOG_T_FIRST_OBDEREN2978, MFR_WATCHDOG_T_OBDEREN2978, OBDEREN2978_F0_MUTE,
            MFR_FAULTB00_RESPONSE_OBDEREN2978, MFR_FAULTB01_RESPONSE_OBDEREN2978, MFR_FAULTB10_RESPONSE_OBDEREN2978, MFR_FAULTB11_RESPONSE_OBDEREN2978,
            PMBUS_REVISION, PAGE, PAGE16, MFR_ID, MFR_MODEL, MFR_REVISION, STATUS_VOUT, STATUS_INPUT, STATUS_TEMP, STATUS_CML,
            STATUS_MFR_SPECIFIC_OBDEREN2978, MFR_RETRY_DELAY_OBDEREN2978
        };
    }
}
