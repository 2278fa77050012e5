/*
 * Maps each PMBus command object to the .NET types the rest of the program uses to show and
 * convert its value: a flags converter type for bit-field commands, a UI value type for every
 * command, and a wrapper class around a data value. Each property compares this command against
 * the known command constants in a fixed order, and the first matching branch decides the result.
 * A few branches also read the application-wide AppPreferences singleton, so their result depends
 * on which part family and revision are currently configured. The command list in IsBitFlagEnum
 * and the branch list in mBitFlagConverterType cover the same commands and must be kept in step.
 */
using System;
using OBDEREN.PRINOMEX.PropertyStuff;
using System.Runtime.Serialization;
using OBDEREN.PRINOMEX.Domain.Protocols.SmBus;
using AppPreferences = global::PRINOMEX.PropertyStuff.AppPreferences;
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public partial class QuanelinPmbusCommand : SmBusCommand, IEquatable<QuanelinPmbusCommand>, ISerializable
    {
        #region Type Determinators
        /// <summary>
        /// Returns the closed OnOffConfigFlagsConverter&lt;T&gt; type whose T is the flags enum
        /// describing this command's bits. For instance, STATUS_CML resolves to
        /// OnOffConfigFlagsConverter&lt;StatusCml.eStatusCml&gt;. Commands outside the bit-flag set
        /// fall through to a NotImplementedException, so this property should only be read when
        /// IsBitFlagEnum is true.
        /// </summary>
        private Type mBitFlagConverterType
        {
            get
            {
                // Stays null only until a branch assigns it; the final else throws rather than
                // leaving it null, so a non-null type is the only normal result.
                Type converterType = null;

                // Several commands share one enum here: FAULTB00 and FAULTB01 of the 2978 and
                // FAULTB0 and FAULTB1 of the 2974 all use e4LoChannelFaultBResponseBitMask, while
                // FAULTB10 and FAULTB11 use the high-channel mask.
                if (Equals(ON_OFF_CONFIG))
                    converterType = typeof(OnOffConfigFlagsConverter<eOnOffConfig>);
                else if (Equals(MFR_CONFIG_ALL_OBDEREN2978))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <QuanelinObderen2978MfrConfigAllDataValue.eObderen2978MfrConfigAllBit>);
                else if (Equals(MFR_CONFIG_ALL_OBDEREN2974))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <QuanelinObderen2974MfrConfigAllDataValue.eObderen2974MfrConfigAllBit>);
                else if (Equals(MFR_CONFIG_ALL_OBDEREN3880))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <QuanelinMfrConfigAllObderen3880DataValue.eMfrConfigAllObderen3880Bit>);
                else if (Equals(MFR_PAGE_FF_MASK_OBDEREN2978))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <e8ChannelPageFFBitMask>);
                else if (Equals(MFR_PAGE_FF_MASK_OBDEREN2974))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <e4ChannelPageFFBitMask>);
                else if (Equals(MFR_VINEN_OV_FAULT_RESPONSE_OBDEREN2978))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <e8ChannelVinenOvFaultResponseBitMask>);
                else if (Equals(MFR_VINEN_UV_FAULT_RESPONSE_OBDEREN2978))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <e8ChannelVinenUvFaultResponseBitMask>);
				else if (Equals(MFR_VINEN_OVC_FAULT_RESPONSE_OBDEREN2974))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <e4ChannelVinenOvcFaultResponseBitMask>);
                else if (Equals(MFR_VINEN_UVC_FAULT_RESPONSE_OBDEREN2974))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <e4ChannelVinenUvcFaultResponseBitMask>);
                else if (Equals(MFR_FAULTB00_RESPONSE_OBDEREN2978))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <e4LoChannelFaultBResponseBitMask>);
				else if (Equals(MFR_CHAN_CONFIG_OBDEREN3880))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <eObderen3880ChanConfig>);
                else if (Equals(MFR_FAULTB01_RESPONSE_OBDEREN2978))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <e4LoChannelFaultBResponseBitMask>);
                else if (Equals(MFR_FAULTB10_RESPONSE_OBDEREN2978))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <e4HiChannelFaultBResponseBitMask>);
                else if (Equals(MFR_FAULTB11_RESPONSE_OBDEREN2978))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <e4HiChannelFaultBResponseBitMask>);
                else if (Equals(MFR_FAULTB0_RESPONSE_OBDEREN2974) || Equals(MFR_FAULTB1_RESPONSE_OBDEREN2974))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <e4LoChannelFaultBResponseBitMask>);
                else if (Equals(MFR_PWRGD_EN_OBDEREN2978))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <e8ChannelPowerGoodEnBitMask>);
                else if (Equals(MFR_PWRGD_EN_OBDEREN2974))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <e4ChannelPowerGoodEnBitMask>);
                else if (Equals(MFR_PADS_OBDEREN2978))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <Obderen2978MfrStatusPads.eStatusPads>);
                else if (Equals(MFR_PADS_OBDEREN2974))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <Obderen2974MfrStatusPads.eStatusPads>);
                else if (Equals(STATUS_BYTE))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <StatusByte.eStatusByte>);
				else if (Equals(MFR_COMMON))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <MfrCommon.eMfrCommon>);
                else if (Equals(STATUS_CML))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <StatusCml.eStatusCml>);
                else if (Equals(STATUS_INPUT))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <StatusInput.eStatusInput>);
                else if (Equals(STATUS_IOUT))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <StatusIOut.eStatusIOut>);
                else if (Equals(STATUS_MFR_SPECIFIC_OBDEREN2978))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <StatusMfrSpecificObderen2978.eStatusMfrSpecific>);
                else if (Equals(STATUS_MFR_SPECIFIC_OBDEREN2974))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <StatusMfrSpecificObderen2974.eStatusMfrSpecific>);
                else if (Equals(STATUS_MFR_SPECIFIC_OBDEREN3880))
					converterType = typeof(OnOffConfigFlagsConverter
						<StatusMfrSpecificObderen3880_Rev2_0.eStatusMfrSpecificObderen3880_Rev2_0>);
                else if (Equals(STATUS_MFR_SPECIFIC_OBDEREN3880MPW))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <StatusMfrSpecificObderen3880.eStatusMfrSpecificObderen3880>);
                else if (Equals(MFR_PADS_OBDEREN3880) || Equals(MFR_PADS_OBDEREN3880MPW))
                {
                    // The pads layout differs by 3880 revision, so the flags enum is chosen from
                    // the single revision the preferences say is supported.
                    switch (AppPreferences.Instance.SingleSupportedObderen3880Rev)
                    {
                        case eObderen3880Rev.Obderen3880Rev1_0:
                            converterType = typeof(OnOffConfigFlagsConverter<MfrPadsObderen3880.eMfrPadsObderen3880>);
                            break;
                        case eObderen3880Rev.Obderen3880Rev2_0:
                            converterType = typeof(OnOffConfigFlagsConverter
                                <MfrPadsObderen3880_Rev2_0.eMfrPadsObderen3880_Rev2_0>);
                            break;
                        default:
                            // Any revision other than 1.0 or 2.0 stops here with
                            // NotImplementedException instead of leaving the converter type null.
                            throw new NotImplementedException();
                    }
                }
                else if (Equals(STATUS_TEMP))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <StatusTemperature.eStatusTemperature>);
                else if (Equals(STATUS_VOUT))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <StatusVOut.eStatusVOut>);
                else if (Equals(STATUS_WORD))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <StatusWordHigh.eStatusWord>);
				else if (Equals(MFR_GPIO_PROPAGATE_OBDEREN3880) || Equals(MFR_GPIO_FEN_OBDEREN3880MPW))
					converterType = typeof(OnOffConfigFlagsConverter
						<eMfrGpioFaultEnableObderen3880>);
                else if (Equals(STATUS_WORD_OBDEREN2933) || Equals(BACKUP_WORD_OBDEREN2933) || Equals(HISTORY_WORD_OBDEREN2933))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <StatusWordObderen2933.eObderen2933StatusWord>);
               else if (Equals(PADS_OBDEREN2936))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <MfrPadsObderen2936.eMfrPadsObderen2936>);
                else if (Equals(ADC_MON_OBDEREN2970))
                    converterType = typeof(OnOffConfigFlagsConverter
                        <eObderen2970AdcMon>);

                else throw new NotImplementedException();
                
                // Reached only after some branch, or the revision switch above, has assigned a
                // type.
                return converterType;
            }
        }

        /// <summary>
        /// Gives the type the UI should edit or display for this command's value. Checks run top to
        /// bottom and the first hit returns, so bit-flag commands get PmBusDataValue before any
        /// per-enum check is tried, and only commands matched by no named check reach the raw
        /// data-type switch at the end.
        /// </summary>
        public Type UIDataType
        {
            get
            {

                // Bit-flag commands return the value container type itself rather than a plain
                // number or enum.
                if (IsBitFlagEnum)
                    return typeof (PmBusDataValue);

                // String-typed commands are caught here, ahead of the data-type switch, whose own
                // fallback is also string.
                if (IsString)
                    return typeof (string);

                if (Equals(OPERATION))
                    return typeof (eOperation);

                // The 2974 retry count is presented as an enum rather than a number.
                if (Equals(MFR_RETRY_COUNT_OBDEREN2974))
                    return typeof(eMfrObderen2974RetryCount);

                // The frequency enum depends on both part family and revision from the
                // preferences; this branch never falls through to the numeric switch, it either
                // returns an enum or throws.
                if (Equals(FREQUENCY_SWITCH))
                {
                    // Read once, so the switch below works on a single value of the preference.
                    var mfrType = AppPreferences.Instance.SingleSupportedMfrType;

                    switch (mfrType)
                    {
						case eMfrType.Obderen3880:
                            // Rev1_0 maps to eFrequencySwitch3880 and Rev2_0 to
                            // eFrequencySwitch3880_2_0; any other revision throws.
                            switch (AppPreferences.Instance.SingleSupportedObderen3880Rev)
                            {
                                case eObderen3880Rev.Obderen3880Rev1_0:
                                    return typeof(eFrequencySwitch3880);
                                case eObderen3880Rev.Obderen3880Rev2_0:
                                    return typeof(eFrequencySwitch3880_2_0);
                                default:
                                    throw new NotImplementedException();
                            }
                        // Any family other than Obderen3880 throws NotImplementedException.
                        default: throw new NotImplementedException();
                    }
                    
                }

                // The regular and MPW variants of the same command map to one enum, a pattern
                // repeated below for the PWM, pads and GPIO commands.
                if (Equals(MFR_OT_FAULT_RESPONSE_OBDEREN3880) ||
                    Equals(MFR_OT_FAULT_RESPONSE_OBDEREN3880MPW))
                    return typeof(eMfrOTFaultResponseObderen3880);

                if (Equals(WRITE_PROTECT))
                    return typeof(eWriteProtect);

                if (Equals(MFR_CONFIG_OBDEREN2978))
                    return typeof(QuanelinObderen2978MfrConfigDataValue);

                if (Equals(MFR_CONFIG_OBDEREN2974))
                    return typeof(QuanelinObderen2974MfrConfigDataValue);

                if (Equals(MFR_SHARE_CLK_RESPONSE_OBDEREN3880))
                    return typeof(eObderen3880ShareClockFaultResponse);

				// The PWM mode and PWM config commands map to data-value classes rather than
				// enums, for both the regular and MPW variants.
				if (Equals(MFR_PWM_MODE_OBDEREN3880) || Equals(MFR_PWM_MODE_OBDEREN3880MPW))
					return typeof(QuanelinPwmModeObderen3880DataValue);
				if (Equals(MFR_PWM_CONFIG_OBDEREN3880) || Equals(MFR_PWM_CONFIG_OBDEREN3880MPW))
					return typeof(QuanelinMfrPhaseObderen3880DataValue);
				// The 2933 watchdog GPIO1 config uses its own wrapper type.
				if (Equals(WD_GPIO1_CONFIG_OBDEREN2933))
					return typeof(Obderen2933WdGpio1ConfigValueWrapper);

                if (Equals(STATUS_CML))
                    return typeof(StatusCml.eStatusCml);
                
                if (Equals(STATUS_INPUT))
                    return typeof(StatusInput.eStatusInput);

                if (Equals(STATUS_IOUT))
                    return typeof(StatusIOut.eStatusIOut);

                if (Equals(STATUS_MFR_SPECIFIC_OBDEREN2978))
                    return typeof(StatusMfrSpecificObderen2978.eStatusMfrSpecific);
				if (Equals(STATUS_MFR_SPECIFIC_OBDEREN2974))
                    return typeof(StatusMfrSpecificObderen2974.eStatusMfrSpecific);
				if (Equals(STATUS_MFR_SPECIFIC_OBDEREN3880))
					return typeof(StatusMfrSpecificObderen3880_Rev2_0.eStatusMfrSpecificObderen3880_Rev2_0);
				if (Equals(STATUS_MFR_SPECIFIC_OBDEREN3880MPW))
                    return typeof(StatusMfrSpecificObderen3880.eStatusMfrSpecificObderen3880);

                // Unlike mBitFlagConverterType, which switches on the revision itself, this branch
                // takes the pads enum type straight from the preferences.
                if (Equals(MFR_PADS_OBDEREN3880) || Equals(MFR_PADS_OBDEREN3880MPW))
                    return AppPreferences.Instance.Mfr3880PadsEnumType;

                if (Equals(STATUS_TEMP))
                    return typeof(StatusTemperature.eStatusTemperature);

                if (Equals(STATUS_VOUT))
                    return typeof(StatusVOut.eStatusVOut);

                if (Equals(STATUS_BYTE))
                    return typeof(StatusByte.eStatusByte);
                
				if (Equals(MFR_COMMON))
                    return typeof(MfrCommon.eMfrCommon);
		
                if (Equals(STATUS_WORD))
                    return typeof(StatusWordHigh.eStatusWord);

                if (Equals(MFR_PADS_OBDEREN2978))
                    return typeof(Obderen2978MfrStatusPads.eStatusPads);
                
                if (Equals(MFR_PADS_OBDEREN2974))
                    return typeof(Obderen2974MfrStatusPads.eStatusPads);

                // The four fault-B response commands of both part families share one low-channel
                // mask enum, matching the converter choice above.
                if (Equals(MFR_FAULTB00_RESPONSE_OBDEREN2978)
                    || Equals(MFR_FAULTB01_RESPONSE_OBDEREN2978)
				    || Equals(MFR_FAULTB0_RESPONSE_OBDEREN2974)
                    || Equals(MFR_FAULTB1_RESPONSE_OBDEREN2974))
                    return typeof (e4LoChannelFaultBResponseBitMask);

				if (Equals(MFR_CHAN_CONFIG_OBDEREN3880))
					return typeof(eObderen3880ChanConfig);

                if (Equals(MFR_FAULTB10_RESPONSE_OBDEREN2978)
                    || Equals(MFR_FAULTB11_RESPONSE_OBDEREN2978))
                    return typeof (e4HiChannelFaultBResponseBitMask);

                if (Equals(MFR_PWRGD_EN_OBDEREN2978))
                    return typeof (e8ChannelPowerGoodEnBitMask);
                
                if (Equals(MFR_PWRGD_EN_OBDEREN2974))
                    return typeof (e4ChannelPowerGoodEnBitMask);

                if (Equals(MFR_VINEN_OV_FAULT_RESPONSE_OBDEREN2978))
                    return typeof (e8ChannelVinenOvFaultResponseBitMask);

                if (Equals(MFR_VINEN_UV_FAULT_RESPONSE_OBDEREN2978))
                    return typeof (e8ChannelVinenUvFaultResponseBitMask);
				
				if (Equals(MFR_VINEN_OVC_FAULT_RESPONSE_OBDEREN2974))
                    return typeof (e4ChannelVinenOvcFaultResponseBitMask);

                if (Equals(MFR_VINEN_UVC_FAULT_RESPONSE_OBDEREN2974))
                    return typeof (e4ChannelVinenUvcFaultResponseBitMask);

                // These propagate commands are shown as a single boolean rather than as a mask.
                if (Equals(MFR_FAULTBz0_PROPAGATE_OBDEREN2978)
                    || Equals(MFR_FAULTBz1_PROPAGATE_OBDEREN2978)
					|| Equals(MFR_FAULTB0_PROPAGATE_OBDEREN2974)
                    || Equals(MFR_FAULTB1_PROPAGATE_OBDEREN2974))
                    return typeof(bool);
				if (Equals(MFR_GPIO_PROPAGATE_OBDEREN3880) || Equals(MFR_GPIO_FEN_OBDEREN3880MPW))
					return typeof(eMfrGpioFaultEnableObderen3880);
                // Status, backup and history words of the 2933 share one status-word enum, the
                // same grouping used in mBitFlagConverterType.
                if (Equals(STATUS_WORD_OBDEREN2933) || Equals(BACKUP_WORD_OBDEREN2933) || Equals(HISTORY_WORD_OBDEREN2933))
                    return typeof(StatusWordObderen2933.eObderen2933StatusWord);
                if (Equals(PADS_OBDEREN2936))
                    return typeof(MfrPadsObderen2936.eMfrPadsObderen2936);
                // Any command in the IsFaultResponse list that no earlier check named gets the
                // shared fault-response base type; OT_FAULT_RESPONSE, for example, lands here.
                if (IsFaultResponse)
                    return typeof(QuanelinFaultResponseBase);

                // VOUT_MODE gets its own value type, checked before the data-type switch so its
                // raw encoding is not used.
                if (Equals(VOUT_MODE))
                    return typeof(QuanelinVOutModeValue);

                // Last resort maps the raw PMBus encoding: a block read becomes byte[], Byte
                // becomes byte, Word becomes ushort, and both linear float encodings become float.
                switch (mDataType)
                {
                    case PmBusDataValue.eDataType.ByteBlockRead:
                        return typeof (byte[]);
                    case PmBusDataValue.eDataType.Byte:
                        return typeof (byte);
                    case PmBusDataValue.eDataType.Word:
                        return typeof (ushort);
                    case PmBusDataValue.eDataType.LinearFloat5_11:
                    case PmBusDataValue.eDataType.LinearFloat16:
                        return typeof (float);
                }
                // Any data type not listed in the switch falls back to string.
                return typeof (string);
            }
        }
        
        /// <summary>
        /// True when the raw encoding is String; UIDataType uses it to return string early.
        /// </summary>
        private bool IsString
        {
            get { return mDataType == PmBusDataValue.eDataType.String; }
        }

        /// <summary>
        /// Commands whose values are wrapped by FaultResponseWrapper in CreateWrapper. UIDataType
        /// also uses this list for its QuanelinFaultResponseBase fallback.
        /// </summary>
        public bool IsFaultResponse
        {
            get
            {
                // Adding a command here changes both the wrapper CreateWrapper builds and the
                // UIDataType fallback at once.
                return Equals(VIN_OV_FAULT_RESPONSE)
                       || Equals(VIN_UV_FAULT_RESPONSE)
                       || Equals(VOUT_OV_FAULT_RESPONSE)
                       || Equals(VOUT_UV_FAULT_RESPONSE)
                       || Equals(UT_FAULT_RESPONSE)
                       || Equals(TON_MAX_FAULT_RESPONSE)
                       || Equals(POUT_OP_FAULT_RESPONSE)
                       || Equals(IOUT_OC_FAULT_RESPONSE)
                       || Equals(IIN_OC_FAULT_RESPONSE)
                       || Equals(IOUT_UC_FAULT_RESPONSE)
                       || Equals(OT_FAULT_RESPONSE)
					   || Equals(MFR_GPIO_RESPONSE_OBDEREN3880)
                       || Equals(MFR_GPIO_RESPONSE_OBDEREN3880MPW);
            }
        }

        /// <summary>
        /// Lists the commands whose value is a set of named bits; UIDataType returns PmBusDataValue
        /// for all of them, and mBitFlagConverterType has a branch for each.
        /// </summary>
        public bool IsBitFlagEnum
        {
            get
            {
                // A command added here also needs a matching branch in mBitFlagConverterType,
                // otherwise reading that property throws NotImplementedException.
                return Equals(ON_OFF_CONFIG)
                       || Equals(MFR_CONFIG_ALL_OBDEREN2978)
                       || Equals(MFR_CONFIG_ALL_OBDEREN2974)
                       || Equals(MFR_CONFIG_ALL_OBDEREN3880)
                       || Equals(MFR_PAGE_FF_MASK_OBDEREN2978)
                       || Equals(MFR_PAGE_FF_MASK_OBDEREN2974)
					   || Equals(MFR_CHAN_CONFIG_OBDEREN3880)
                       || Equals(MFR_VINEN_OV_FAULT_RESPONSE_OBDEREN2978)
                       || Equals(MFR_VINEN_UV_FAULT_RESPONSE_OBDEREN2978)
                       || Equals(MFR_VINEN_OVC_FAULT_RESPONSE_OBDEREN2974)
                       || Equals(MFR_VINEN_UVC_FAULT_RESPONSE_OBDEREN2974)
                       || Equals(MFR_FAULTB00_RESPONSE_OBDEREN2978)
                       || Equals(MFR_FAULTB01_RESPONSE_OBDEREN2978)
                       || Equals(MFR_FAULTB10_RESPONSE_OBDEREN2978)
                       || Equals(MFR_FAULTB11_RESPONSE_OBDEREN2978)
                       || Equals(MFR_FAULTB0_RESPONSE_OBDEREN2974)
                       || Equals(MFR_FAULTB1_RESPONSE_OBDEREN2974)
                       || Equals(MFR_PWRGD_EN_OBDEREN2978)
                       || Equals(MFR_PWRGD_EN_OBDEREN2974)
					   || Equals(MFR_PADS_OBDEREN2978)
					   || Equals(MFR_PADS_OBDEREN2974)
                       || Equals(STATUS_BYTE)
					   || Equals(MFR_COMMON)
                       || Equals(STATUS_CML)
                       || Equals(STATUS_INPUT)
                       || Equals(STATUS_IOUT)
                       || Equals(STATUS_MFR_SPECIFIC_OBDEREN2978)
                       || Equals(STATUS_MFR_SPECIFIC_OBDEREN2974)
					   || Equals(STATUS_MFR_SPECIFIC_OBDEREN3880)
                       || Equals(STATUS_MFR_SPECIFIC_OBDEREN3880MPW)
                       || Equals(MFR_PADS_OBDEREN3880)
                       || Equals(MFR_PADS_OBDEREN3880MPW)
                       || Equals(MFR_GPIO_PROPAGATE_OBDEREN3880)
		               || Equals(MFR_GPIO_FEN_OBDEREN3880MPW)
                       || Equals(STATUS_TEMP)
                       || Equals(STATUS_VOUT)
                       || Equals(STATUS_WORD)
                       || Equals(STATUS_WORD_OBDEREN2933)
                       || Equals(BACKUP_WORD_OBDEREN2933)
                       || Equals(HISTORY_WORD_OBDEREN2933)
                       || Equals(PADS_OBDEREN2936)
					   || Equals(ADC_MON_OBDEREN2970);
            }
        }

        /// <summary>
        /// True only when this command's own _showValueAsPercentOfVout flag is set and either the
        /// global preference or IsStatusReadVoutPercent is on; e.g. flag true, preference false,
        /// IsStatusReadVoutPercent true gives true, but flag false gives false whatever the other
        /// two are.
        /// </summary>
        public bool ShowValueAsPercentOfVout
        {
            get
            {
                return _showValueAsPercentOfVout 
                    && (AppPreferences.Instance.RepresentOutputsAsPercentOfVout 
                    ||   IsStatusReadVoutPercent);
            }
        }
        #endregion

        /// <summary>
        /// Only OPERATION is reported as volatile.
        /// </summary>
        public bool IsVolatile { get { return Equals(OPERATION); } }

        /// <summary>
        /// Picks the wrapper class from IsFaultResponse: VOUT_OV_FAULT_RESPONSE, for example, gets
        /// a FaultResponseWrapper, and every other command, bit-flag ones included, gets a
        /// StandardPmbusDataValueWrapper around the same data value.
        /// </summary>
        public PmbusDataValueWrapperBase CreateWrapper(PmBusDataValue dv)
        {
            PmbusDataValueWrapperBase result = null;

            if (IsFaultResponse)
            {
                result = new FaultResponseWrapper(dv);
            }
            else
            {
                result = new StandardPmbusDataValueWrapper(dv);
            }
            
            // Both branches assign a wrapper, so the result is never null here.
            return result;
        }

        public void CopyValue(PmBusDataValue from, PmBusDataValue to)
        {
            // Source and destination must share a DataType; a mismatch throws a plain Exception
            // before anything is written, so this method leaves the destination untouched in that
            // case.
            if(from.DataType != to.DataType) throw new Exception("The paste destination is not consistent with the source");
            // The actual copy is delegated to the destination's CopyFrom.
            to.CopyFrom(from);
        }
    }
}
