/*
 * Wraps one PMBus register value. The command creates the live data value and its wrapper, and the
 * pair adds read-only, momentary, category and unit settings, change tracking against a saved
 * baseline, and chip-specific rules. Edits made on the data value flow back through the pair's
 * single changed and changing handlers. CopyValueFrom and SetCommandValueFromUI apply per-command
 * and per-revision adjustments driven by the AppPreferences singleton. ConstrainValue then clips
 * values for the selected MFR type, in some cases through the page's PagePropertyBag. ResetChanged
 * sets the baseline that Changed and Revert compare against, and HardCodedModes supplies fixed
 * working modes for callers that have no page.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using OBDEREN.PRINOMEX.PropertyStuff;
using PRINOMEX.PropertyStuff;
using OBDEREN.PRINOMEX.Domain.Protocols.SmBus;
using PRINOMEX.Engine;
using Linear.Common.Interfaces;
using System.Runtime.Serialization;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    [Serializable]
    public class FieldValuePair : ISerializable,
                                  ICanConvertToFloat
    {
        /// <summary>
        /// Selects how voltages are encoded; DisplayVoltageHiRes treats Linear5_11 as its
        /// high-resolution case.
        /// </summary>
        public enum eFloatFormat
        {
            Linear16,
            Linear5_11
        };

        /// <summary>
        /// Supplies the context that value conversions need: the VOUT exponent, the voltage format,
        /// the current VOUT and chip-specific modes. It is passed to the command when data values
        /// are created, and percent-of-VOUT scaling reads it.
        /// </summary>
        public interface IWorkingModes
        {
            float IOutScaleValue { get; }
            int VoutExponentValue { get; set; }
            eFloatFormat VoltageFormat { get; }
            IPageRef PageRef { get; }

            float VoutValue { get; }
            bool ILimitUsesHighRangeObderen3880 { get; }
            QuanelinObderen2978MfrConfigDataValue.eDacMode DacMode { get; }
        };

        public delegate void FvpChangeHandler(FieldValuePair fvp);
        /// <summary>
        /// The handler may rewrite newVal through the ref parameter, and its bool result is
        /// returned to the data value that raised the change.
        /// </summary>
        public delegate bool FvpChangingHandler(FieldValuePair fvp, ref ushort newVal);

        public enum eReviewState
        {
            Untouched,
            Complete,
            MarkedTodo
        }
        public eReviewState ReviewState
        {
            get
            {
                return _reviewState;
            }
            set
            {
                _reviewState = value;
            }
        }
        private eReviewState _reviewState = eReviewState.Untouched;

        [NonSerialized]
        private IWorkingModes _workingModes;

        private string mCategory;
        private FieldInfo mFieldInfo;
        private bool mIsMomentary;
        private bool mIsReadOnly;
        private QuanelinPmbusCommand mPmbusCommand;
        [NonSerialized]
        private PmbusDataValueWrapperBase mWrapper;
        [NonSerialized]
        private ProjectConfigState.CustomFieldInfo _customFieldInfo;

        [NonSerialized]
        private List<Attribute> mAttributes = new List<Attribute>();

        [NonSerialized]
        private bool mChanged = false;

        /// <summary>
        /// Baseline raw value, set by ResetChanged and SetLastValueReference; Changed and Revert
        /// compare against it.
        /// </summary>
        private ushort mLastUshortValue;

        private eUnitType mUnitType = eUnitType.None;

        /// <summary>
        /// Once set, the status and telemetry flags are cached, so later Category changes do not
        /// affect IsStatus or IsTelemetry.
        /// </summary>
        private bool _gotInfo = false;
        private bool _isStatus = false;
        private bool _isTelemetry = false;
        private bool mHasRealCommand = true;

        [NonSerialized]
        private FvpChangeHandler _changed = null;

        [NonSerialized]
        private FvpChangingHandler _changing = null;

        protected FieldValuePair(SerializationInfo info, StreamingContext context)
        {

        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {

        }

        public ProjectConfigState.CustomFieldInfo CustomFieldInfo
        {
            get { return _customFieldInfo; }
        }

        /// <summary>
        /// Runs when the garbage collector finalizes the pair and removes it from the
        /// BindingRuleManager singleton.
        /// </summary>
        ~FieldValuePair()
        {
            BindingRuleManager.Instance.UnregisterFVP(this);
        }

        public FieldValuePair(
            IWorkingModes workingModes,
            FieldInfo fieldInfo,
            QuanelinPmbusCommand pmbusCommand,
            bool isReadOnly,
            bool isMomentary,
            string category,
            eUnitType unitType,
            object[] attributes,
            ushort defaultWordValue,
            ProjectConfigState.CustomFieldInfo customFieldInfo)
        {
            _workingModes = workingModes;
            mUnitType = unitType;
            mPmbusCommand = pmbusCommand;
            mFieldInfo = fieldInfo;
            _customFieldInfo = customFieldInfo;

            if (fieldInfo.Name == QuanelinPmbusCommand.ON_OFF_CONFIG.Name)
            {
                System.Console.WriteLine("onoffconfig");
            }

            // The live data value is hooked to this pair's callbacks, so edits made on it reach
            // the handlers set with SetChangedHandler and SetChangingHandler.
            PmBusDataValue pmBusDataValue = pmbusCommand.CreateValue(workingModes);
            if (pmBusDataValue != null)
            {
                pmBusDataValue.SetChangedHandler(mValue_Changed);
                pmBusDataValue.SetChangingHandler(mValue_Changing);
            }

            // CurrentValue and Changed read the value through this wrapper, so they see the hooked
            // value created above.
            mWrapper = pmbusCommand.CreateWrapper(pmBusDataValue);
            IsReadOnly = isReadOnly;
            IsMomentary = isMomentary;
            Category = category;

            // Momentary pairs get no DefaultValue. Other pairs get a separate data value loaded
            // with defaultWordValue, which does not share the callbacks of the live value.
            if (!isMomentary)
            {
                PmBusDataValue pb = pmbusCommand.CreateValue(workingModes);
                pb.SetInternalValue(defaultWordValue);
                DefaultValue = pb;
            }

            if (attributes != null)
            {
                foreach (Attribute attrib in attributes)
                {
                    mAttributes.Add(attrib);
                }
            }

            // Done last so that a new pair reports Changed as false, because the baseline equals
            // the initial value.
            ResetChanged();
        }

        public eUnitType UnitType
        {
            get { return mUnitType; }
        }

        public bool IsTimeValue
        {
            get { return mUnitType == eUnitType.Time; }
        }

        public FieldInfo FieldInformation
        {
            get { return mFieldInfo; }
        }

        public QuanelinPmbusCommand PmbusCommand
        {
            get { return mPmbusCommand; }
        }

        public PmBusDataValue CurrentValue
        {
            get { return mWrapper.PmBusDataValue; }
            // Copies into the existing data value instead of replacing it, so the callbacks hooked
            // in the constructor stay attached.
            set { mWrapper.PmBusDataValue.CopyFrom(value); }
        }

        private bool valueChanged
        {
            // Compares the baseline with the current raw value; for example, a baseline of 0x0010
            // and a current value of 0x0011 give true.
            get { return mLastUshortValue != mWrapper.PmBusDataValue.ValueAsInt32; }
        }

        public bool Changed
        {
            get
            {
                // Pairs without data, meaning momentary pairs or pairs without a real command,
                // never report a change.
                return (HasData && (mChanged || valueChanged));
            }
            set
            {
                // The assigned value is ignored. Any assignment, true or false, only invokes the
                // changed handler and leaves the stored flag and the baseline untouched.
                fireChanged();
            }
        }
        private void MarkDirty()
        {
            mChanged = true;
        }

        public void ResetChanged()
        {
            // Without data, the baseline stays as it was and only the flag is cleared.
            if (HasData)
            {
                mLastUshortValue = (ushort)mWrapper.PmBusDataValue.ValueAsInt32;
            }

            mChanged = false;
        }

        public bool IsEditable
        {
            get
            {
                // Editability is decided entirely by the BindingRuleManager singleton.
                return BindingRuleManager.Instance.IsEditable(this);
            }
        }

        public bool IsReadOnly
        {
            get { return mIsReadOnly; }
            set { mIsReadOnly = value; }
        }

        public bool IsMomentary
        {
            get { return mIsMomentary; }
            set { mIsMomentary = value; }
        }

        public string Category
        {
            get { return mCategory; }
            set { mCategory = value; }
        }

        public List<Attribute> Attributes
        {
            get { return mAttributes; }
        }

        public IWorkingModes WorkingModes
        {
            get { return _workingModes; }
            set { _workingModes = value; }
        }

        public PmbusDataValueWrapperBase Wrapper
        {
            get { return mWrapper; }
        }

        void getInfo()
        {
            // Evaluates the uncached status and telemetry rules on the first call only; later
            // calls return at once.
            if (_gotInfo)
                return;

            _isStatus = isStatus;
            _isTelemetry = isTelemetry;

            _gotInfo = true;
        }

        bool isStatus
        {
            get
            {
                // Both the Status and Telemetry categories count as status, so every telemetry
                // pair is also a status pair. The three live MFR_CONFIG_ALL commands count as
                // status whatever their category.
                if (this.Category.StartsWith("Status") ||
                    this.Category.StartsWith("Telemetry"))
                {
                    return true;
                }
                else if (this.PmbusCommand.Equals(QuanelinPmbusCommand.MFR_CONFIG_ALL_LIVE_OBDEREN3880) ||
                         this.PmbusCommand.Equals(QuanelinPmbusCommand.MFR_CONFIG_ALL_LIVE_OBDEREN2978) ||
                         this.PmbusCommand.Equals(QuanelinPmbusCommand.MFR_CONFIG_ALL_LIVE_OBDEREN2974))
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsStatus
        {
            get
            {
                getInfo();
                return _isStatus;
            }
        }

        public bool HasRealCommand
        {
            get
            {
                // Read from the custom field info supplied at construction; HasData depends on it.
                return _customFieldInfo.HasRealCommand;
            }
        }

        public bool IsTelemetry
        {
            get
            {
                getInfo();

                return _isTelemetry;
            }
        }

        public bool isTelemetry
        {
            get
            {
                if (this.Category.StartsWith("Telemetry"))
                {
                    return true;
                }
                return false;
            }
        }

        public PmBusDataValue DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        public bool DisplayVoltageHiRes
        {
            get
            {
                bool retval = (WorkingModes.VoltageFormat == eFloatFormat.Linear5_11);

                // All three conditions must hold: telemetry category, Linear5_11 voltage format in
                // the working modes, and a non-global command.
                return (IsTelemetry &&
                        retval &&
                        !this.PmbusCommand.Global //removes STATUS_VOUT but keeps IOUT and TEMP_1
                        );
            }
        }

        public bool ShouldDisplay
        {
            // Always throws NotSupportedException, so callers must not read it.
            get { throw new NotSupportedException(); }
        }

        public bool HasData
        {
            get
            {
                // Momentary pairs, and pairs whose custom field info has no real command, hold no
                // tracked data. This makes Changed false and turns ResetChanged and
                // SetLastValueReference into no-ops for the baseline.
                return !IsMomentary && HasRealCommand;
            }
        }

        /// <summary>
        /// For OBDEREN2978 the MFR_DAC and spare registers override the EEPROM rule: spares 0 and 2 are
        /// included and spares 1 and 3 are left out.
        /// </summary>
        public bool IsIncludedInUserConfigLTCrc
        {
            // Other MFR types, and OBDEREN2978 commands outside this list, fall through to
            // IsStoredInEEPROM.
            get
            {
                //Compatibility with LDP use of MFR registers
                if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2978)
                {
                    if (this.PmbusCommand.Equals(QuanelinPmbusCommand.MFR_DAC_OBDEREN2978))
                    {
                        return false;
                    }

                    if (this.PmbusCommand.Equals(QuanelinPmbusCommand.MFR_SPARE0_OBDEREN2978)
                     || this.PmbusCommand.Equals(QuanelinPmbusCommand.MFR_SPARE2_OBDEREN2978)
                    )
                    {
                        return true;
                    }
                    if (this.PmbusCommand.Equals(QuanelinPmbusCommand.MFR_SPARE1_OBDEREN2978)
                     || this.PmbusCommand.Equals(QuanelinPmbusCommand.MFR_SPARE3_OBDEREN2978)
                    )
                    {
                        return false;
                    }
                }

                return IsStoredInEEPROM;
            }
        }

        public bool IsIncludedInUserConfigCrc
        {
            // Applies the same OBDEREN2978 overrides as IsIncludedInUserConfigLTCrc, then falls
            // back to IsStoredInEEPROM.
            get
            {
                //Compatibility with LDP use of MFR registers
                if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2978)
                {
                    if (this.PmbusCommand.Equals(QuanelinPmbusCommand.MFR_DAC_OBDEREN2978))
                    {
                        return false;
                    }

                    if (this.PmbusCommand.Equals(QuanelinPmbusCommand.MFR_SPARE0_OBDEREN2978)
                     || this.PmbusCommand.Equals(QuanelinPmbusCommand.MFR_SPARE2_OBDEREN2978)
                    )
                    {
                        return true;
                    }
                    if (this.PmbusCommand.Equals(QuanelinPmbusCommand.MFR_SPARE1_OBDEREN2978)
                     || this.PmbusCommand.Equals(QuanelinPmbusCommand.MFR_SPARE3_OBDEREN2978)
                    )
                    {
                        return false;
                    }
                }

                return IsStoredInEEPROM;
            }
        }

        protected bool IsScratchpad
        {
            get
            {
                if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2978 &&
                    this.PmbusCommand.Equals(QuanelinPmbusCommand.MFR_SPARE0_OBDEREN2978) ||
                    this.PmbusCommand.Equals(QuanelinPmbusCommand.MFR_SPARE1_OBDEREN2978) ||
                    this.PmbusCommand.Equals(QuanelinPmbusCommand.MFR_SPARE2_OBDEREN2978) ||
                    this.PmbusCommand.Equals(QuanelinPmbusCommand.MFR_SPARE3_OBDEREN2978))
                {
                    return true;
                }
                else if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2974 &&
                    this.PmbusCommand.Equals(QuanelinPmbusCommand.MFR_SPARE0_OBDEREN2978) ||
                    this.PmbusCommand.Equals(QuanelinPmbusCommand.MFR_SPARE1_OBDEREN2978) ||
                    this.PmbusCommand.Equals(QuanelinPmbusCommand.MFR_SPARE3_OBDEREN2978))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// VOUT_MODE counts as stored for OBDEREN2978 before Rev 2.0, and spares 1 and 3 count as
        /// stored even when read-only or momentary.
        /// </summary>
        public bool IsStoredInEEPROM
        {
            get
            {
                // This check runs first, so the VOUT_MODE case wins even when the pair is
                // read-only or momentary.
                if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2978 &&
                    AppPreferences.Instance.SingleSupportedObderen2978Rev <
                    eObderen2978Rev.Obderen2978Rev2_0 &&
                    this.PmbusCommand.Equals(QuanelinPmbusCommand.VOUT_MODE))
                {
                    return true;
                }
                // PAGE is excluded together with momentary and read-only pairs; any pair that
                // passes these checks counts as stored.
                if (this.IsMomentary || this.IsReadOnly ||
                    this.PmbusCommand.Equals(QuanelinPmbusCommand.PAGE))
                {
                    if (AppPreferences.Instance.SingleSupportedMfrType ==
                        eMfrType.Obderen2978 &&
                        (this.PmbusCommand.Equals(QuanelinPmbusCommand.MFR_SPARE1_OBDEREN2978) ||
                         this.PmbusCommand.Equals(QuanelinPmbusCommand.MFR_SPARE3_OBDEREN2978)))
                    {
                        return true;
                    }
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Registered with the live data value in the constructor; it forwards to the pair's
        /// changed handler.
        /// </summary>
        private void mValue_Changed()
        {
            fireChanged();
        }

        private void fireChanged()
        {
            if (_changed != null)
                _changed(this);
        }

        private bool fireChanging(ref ushort refVal)
        {
            // With no handler registered, the change is allowed by returning true; otherwise the
            // handler's result and any rewrite of refVal are passed back.
            if (_changing != null)
            {
                return _changing(this, ref refVal);
            }
            return true;
        }

        private bool mValue_Changing(ref ushort refVal)
        {
            return fireChanging(ref refVal);
        }

        /// <summary>
        /// Replaces any previous handler instead of adding to it, so only one changed handler is
        /// held, and it is not serialized.
        /// </summary>
        public void SetChangedHandler(FvpChangeHandler handler)
        {
            _changed = handler;
        }

        public void SetChangingHandler(FvpChangingHandler handler)
        {
            _changing = handler;
        }

        public event EventHandler OnModelValueChanged;

        public void CopyValueFrom(FieldValuePair fromVal)
        {
            // Read-only targets are never overwritten, so Revert also leaves them as they are.
            if (this.IsReadOnly)
                return;

            // linearHiRes means OBDEREN2978 before Rev 2.0; it controls the TON_MAX_FAULT_RESPONSE
            // skip here and the mirror step for VOUT_UV_FAULT_RESPONSE below.
            bool linearHiRes = (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2978 &&
                                AppPreferences.Instance.SingleSupportedObderen2978Rev <
                                eObderen2978Rev.Obderen2978Rev2_0);

            if (PmbusCommand.Name == QuanelinPmbusCommand.TON_MAX_FAULT_RESPONSE.Name && linearHiRes)
                return; //This is read-only based on Rev, a decison with will be made for GUI early in OBDEREN2978 evolution

            //These coding works only for 3 objects; Ugly but works
            if (this.PmbusCommand.Equals(QuanelinPmbusCommand.VOUT_COMMAND))
            {
                // Going through SetCommandValueFromUI rescales every percent-of-VOUT value on the
                // page to the new VOUT. The raw copy is used only when the source has no working
                // modes to decode its value.
                if (fromVal.WorkingModes != null)
                {
                    this.SetCommandValueFromUI(fromVal.CurrentValue.GetLinearFloatValue16(fromVal.WorkingModes.VoutExponentValue));
                }
                else
                {
                    this.PmbusCommand.CopyValue(fromVal.CurrentValue, this.CurrentValue);
                }
            }
            else if (this.PmbusCommand.Equals(QuanelinPmbusCommand.FREQUENCY_SWITCH) &&
                     (fromVal.CurrentValue.DataType == PmBusDataValue.eDataType.Word) &&
                     (this.CurrentValue.DataType == PmBusDataValue.eDataType.LinearFloat5_11))
            {
                //it has to be done manually because actual values are only 2 digits, but SFG saves the old exponent
                if (fromVal.CurrentValue.WordValue.EntireWord > 1023)
                {
                    // Words above 1023 abort the whole copy before anything is written.
                    throw new Exception(string.Format("Invalid value for FREQUENCY_SWITCH: 0x{0:X4}",
                                                  fromVal.CurrentValue.WordValue.EntireWord));
                }
                // The raw word becomes the float value directly; for example, 0x01F4 becomes
                // 500.0.
                this.CurrentValue.LinearFloatValue5_11 =
                        (float)(fromVal.CurrentValue.WordValue.EntireWord * 1.0);
            }
            else
            {
                this.PmbusCommand.CopyValue(fromVal.CurrentValue, this.CurrentValue);
            }

            // Constraining runs before the percent, ON_OFF_CONFIG, MFR_CONFIG_ALL, TON_DELAY and
            // mirror steps below, so those later adjustments are not clipped here.
            ConstrainValue(AppPreferences.Instance.SingleSupportedMfrType);

            if (PmbusCommand.ShowValueAsPercentOfVout)
            {
                if (fromVal.WorkingModes != null)
                {
                    // The value is carried over as a ratio of VOUT: a source of 1.1 against a
                    // source VOUT of 1.0 gives 1.1, and with this page's VOUT of 2.5 the result is
                    // 2.75. This overwrites whatever the copy above stored.
                    float theVoltageRatio =
                        fromVal.CurrentValue.GetLinearFloatValue16(fromVal.WorkingModes.VoutExponentValue)
                        / fromVal.WorkingModes.VoutValue;

                    // Rounding keeps NumberOfOutputPercentDecimalPlaces + 2 digits of the ratio;
                    // for example, with 2 percent places 1.23456 becomes 1.2346.
                    theVoltageRatio = (float)Math.Round(theVoltageRatio,
                                                        AppPreferences.Instance.
                                                            NumberOfOutputPercentDecimalPlaces +
                                                        2);

                    var newValue = theVoltageRatio * this.WorkingModes.VoutValue;
                    this.CurrentValue.SetLinearFloatValue16(this.WorkingModes.VoutExponentValue,
                                                            newValue);
                }
                else
                {
                    // Without source working modes, the raw encoding is copied a second time.
                    this.PmbusCommand.CopyValue(fromVal.CurrentValue, this.CurrentValue);
                }
            }

            if (this.PmbusCommand.Equals(QuanelinPmbusCommand.ON_OFF_CONFIG) &&
                (
                 (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2978 &&
                  AppPreferences.Instance.SingleSupportedObderen2978Rev ==
                  eObderen2978Rev.Obderen2978Rev2_0)
                 ||
                 (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2974)
                 ))
            {
                // Forces bit 1 on for OBDEREN2978 Rev 2.0 and for OBDEREN2974, after any copied value has
                // been applied.
                CurrentValue.ByteValue |= 0x02; //enable PWR pin
            }

            else if (this.PmbusCommand.Name == QuanelinPmbusCommand.MFR_CONFIG_ALL_OBDEREN2978.Name &&
                     AppPreferences.Instance.SingleSupportedObderen2978Rev !=
                        eObderen2978Rev.Obderen2978Rev2_0)
            {
                // Matched by name and checked only against the revision preference, not the MFR
                // type; it keeps bit 0 only, so 0x1F becomes 0x01.
                CurrentValue.ByteValue &= 0x01;
            }

            if (this.FieldInformation.Name == QuanelinPmbusCommand.TON_DELAY.Name)
            {
                // When the workaround preference is on, a TON_DELAY below 0.00001 is raised to
                // 0.00001; for example, 0 becomes 0.00001, while 0.001 is kept.
                if (AppPreferences.Instance.DoTonDelayWorkaround)
                {
                    //had to workaround DC1758-A 0d Linduino issue and DC1738 GUI issue
                    if (CurrentValue.LinearFloatValue5_11 < .00001)
                    {
                        CurrentValue.LinearFloatValue5_11 = 0.00001f;
                    }
                }
            }

            if (this.FieldInformation.Name == QuanelinPmbusCommand.VOUT_UV_FAULT_RESPONSE.Name &&
                linearHiRes)
            {
                // For OBDEREN2978 before Rev 2.0, TON_MAX_FAULT_RESPONSE mirrors this response with
                // the low three bits cleared; for example 0xBF gives 0xB8. This assumes the
                // working modes object is a PagePropertyBag.
                PagePropertyBag b = this.WorkingModes as PagePropertyBag;
                FieldValuePair tonmax = b.GetFieldValue(QuanelinPmbusCommand.TON_MAX_FAULT_RESPONSE.Name);

                // When no TON_MAX_FAULT_RESPONSE pair is found, nothing is mirrored.
                if (tonmax != null)
                {
                    // A new data value built from this one is masked, so this pair's own value
                    // stays intact.
                    var val = new PmBusDataValue(this.CurrentValue);
                    val.ByteValue = (byte)(val.ByteValue & 0xF8);
                    tonmax.CurrentValue.CopyFrom(val);
                }
            }

            // Only notifies the changed handler; the change itself is detected by comparing with
            // the baseline.
            this.Changed = true;
        }

        public void ConstrainValue(eMfrType mfrType)
        {
            // Constrains as an ordinary edit, so on OBDEREN3880 the current-limit range choice may
            // be clipped.
            ConstrainValue(mfrType, false);
        }

        /// <summary>
        /// When constrainingForHWWrite is true, the OBDEREN3880 current-limit range choice is left as
        /// it is.
        /// </summary>
        public void ConstrainValue(eMfrType mfrType, bool constrainingForHWWrite)
        {
            if (mfrType == eMfrType.Obderen2978)
            {
                // Only OBDEREN2978 before Rev 2.0 is constrained; Rev 2.0 values pass through
                // unchanged.
                if (AppPreferences.Instance.SingleSupportedObderen2978Rev < eObderen2978Rev.Obderen2978Rev2_0)
                {
                    if (this.PmbusCommand == QuanelinPmbusCommand.MFR_CONFIG_ALL_OBDEREN2978)
                    {
                        // Keeps only bit 0; for example, 0xFF becomes 0x01.
                        CurrentValue.ByteValue = (byte)(CurrentValue.ByteValue & 0x01);
                    }

                    else if (this.FieldInformation.Name == QuanelinPmbusCommand.TON_DELAY.Name)
                    {
                        if (AppPreferences.Instance.DoTonDelayWorkaround)
                        {
                            if (CurrentValue.LinearFloatValue5_11 < .00001)
                            {
                                CurrentValue.LinearFloatValue5_11 = 0.00001f;
                            }
                        }
                    }
                }
            }

            else if (mfrType == eMfrType.Obderen2974)
            {
                if (this.PmbusCommand == QuanelinPmbusCommand.MFR_CONFIG_OBDEREN2974)
                {
                    // Clears bit 15; for example, 0x8123 becomes 0x0123.
                    CurrentValue.WordValue.EntireWord = (ushort)(CurrentValue.WordValue.EntireWord & 0x7FFF);
                }
            }

            else if (mfrType == eMfrType.Obderen3880)
            {
                if (this.PmbusCommand == QuanelinPmbusCommand.ON_OFF_CONFIG)
                {
                    // Keeps the low five bits, then sets bits 1, 2 and 4: 0xFF becomes 0x1F, and
                    // 0x00 becomes 0x16.
                    CurrentValue.ByteValue = (byte)(CurrentValue.ByteValue & 0x1F);
                    CurrentValue.ByteValue |= 0x16; //set PWR_pin ON on appropriate with polarity ON and
                }
                else if ((this.PmbusCommand == QuanelinPmbusCommand.MFR_PWM_MODE_OBDEREN3880 ||
                          this.PmbusCommand == QuanelinPmbusCommand.IOUT_CAL_GAIN)
                          && (constrainingForHWWrite == false)) //  Do not switch ILIMIT CHoice when writing Hardware.
                {
                    //L (low, 2.5mV)
                    //H (high, 5.0mV)
                    PagePropertyBag b = this.WorkingModes as PagePropertyBag;
                    // Assumes the working modes object is a PagePropertyBag. The page bag does the
                    // clipping, and this pair's value is not touched directly.
                    b.clipToILimitChoice();
                }
                else if (this.PmbusCommand == QuanelinPmbusCommand.IOUT_OC_FAULT_LIMIT)
                {
                    //L (low, 2.5mV) //H (high, 5.0mV)
                    PagePropertyBag b = this.WorkingModes as PagePropertyBag;

                    // Unlike the PWM mode and gain case, this clip also runs when constraining for
                    // a hardware write.
                    b.clipToILimitChoice();
                }
            }
        }

        public void SetCommandValueFromUI(object value)
        {
            // Null when the working modes are not a PagePropertyBag, in which case the final
            // VoutCommandChange call is skipped.
            var pagePropertyBag = this.WorkingModes as PagePropertyBag;

            bool show100Percent = AppPreferences.Instance.RepresentOutputsAsPercentOfVout;

            int vExponent = WorkingModes.VoutExponentValue;

            // fromVal is the old value decoded with the page's VOUT exponent. It serves both for
            // the no-change check and as the base of the percent ratios.
            float fromVal =
                    CurrentValue.GetLinearFloatValue16(vExponent);

            //numbers are floats, so we can't do simple string comparison, users might reenter
            //a number, which, due to rounding, will result in new string, so we decide to be
            //rounding to value num sig figures after decimal + 4, so user can enter up to
            //4 sig figures 
            string sval = value.ToString();
            // The index of the decimal point is reused as the number of decimal places for the
            // comparison, with a floor of 4: "1.25" gives index 1, raised to 4; "12345.6" gives 5;
            // a string with no point gives -1, raised to 4.
            int decimalplace = sval.IndexOf(".");

            if (decimalplace < 4)
            {
                decimalplace = 4; //this would give us 8 decmial places, so it should be more then
            }                       //enough

            // Re-entering the same number returns early; for example, an old 1.2500001 and a new
            // "1.25" both round to 1.25, so nothing is written.
            if (Math.Round(fromVal, decimalplace) == Math.Round(Convert.ToDouble(value), decimalplace))
                return;


            Dictionary<FieldValuePair, float> percentTable = new Dictionary<FieldValuePair, float>();

            if (show100Percent)
            {
                foreach (FieldValuePair fv in pagePropertyBag.AllCurrentValues)
                {
                    // Status pairs are left out of rescaling.
                    if (fv.IsStatus)
                        continue;

                    if (fv.PmbusCommand.ShowValueAsPercentOfVout && fromVal != 0)
                    {
                        // For example, an old value of 1.0 and a margin at 1.05 store a ratio of
                        // 1.05.
                        float linval = fv.CurrentValue.GetLinearFloatValue16(vExponent);

                        // Each ratio is taken against the old value; if that value is 0 no
                        // ratio is kept.
                        float val =
                                (float)
                                    Math.Round(linval / fromVal,
                                               AppPreferences.Instance.
                                                   NumberOfOutputPercentDecimalPlaces + 2);
                        percentTable.Add(fv, val);
                    }
                }
            }

            // Writes the new value through the command's UI conversion; the dependent values are
            // rescaled only afterwards.
            this.CurrentValue.ConvertFromFromUIType(this.PmbusCommand, this.WorkingModes, value);

            // The stored value is read back in the same exponent, so the ratios apply to what was
            // actually stored rather than to the typed text; with a stored 1.2, the 1.05 ratio
            // gives 1.26.
            var checkVoutCommand = this.CurrentValue.GetLinearFloatValue16(vExponent);

            if (show100Percent)
            {
                foreach (var tuple in percentTable)
                {
                    tuple.Key.CurrentValue.SetLinearFloatValue16(vExponent,
                                                                 checkVoutCommand * tuple.Value, true);
                }
            }

            if (pagePropertyBag != null)
            {
                // Passes the old and new decoded values to the page bag.
                pagePropertyBag.VoutCommandChange(fromVal, checkVoutCommand);
            }
        }

        public void CheckCurrentValue(List<IRegisterWarn> warnings)
        {
            if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen3880)
            {
            }
        }

        private FieldValuePair copyWithNewValue(ushort value)
        {
            // Built through the full constructor, so the copy gets fresh data values and no
            // changed or changing handlers, and its default comes from this pair's DefaultValue;
            // only the raw value is then set.
            FieldValuePair fvp = new FieldValuePair(
                    this.WorkingModes,
                    this.FieldInformation,
                    this.PmbusCommand,
                    this.IsReadOnly,
                    this.IsMomentary,
                    this.Category,
                    this.UnitType,
                    this.Attributes.ToArray(),
                    (ushort)_defaultValue.ValueAsInt32,
                    _customFieldInfo);

            fvp.CurrentValue.SetInternalValue(value);

            return fvp;
        }

        public FieldValuePair Copy()
        {
            // Keeps the raw encoded value, so no decoding or constraining happens.
            var ret = copyWithNewValue(this.CurrentValue.RawUShortVal);

            return ret;
        }

        public void SetLastValueReference(PmBusDataValue dv)
        {
            // Works like ResetChanged but takes the baseline from another data value; it is
            // ignored for pairs without data.
            if (HasData)
                mLastUshortValue = (ushort)dv.ValueAsInt32;
        }

        public void Revert()
        {
            // Goes through CopyValueFrom so the same command rules apply, then makes the restored
            // value the new baseline and constrains once more. Read-only pairs are left unchanged
            // by the copy step.
            FieldValuePair fvp = copyWithNewValue(mLastUshortValue);

            CopyValueFrom(fvp);
            ResetChanged();
            ConstrainValue(AppPreferences.Instance.SingleSupportedMfrType);
        }

        public float FloatVal
        {
            get
            {
                // LinearFloat16 depends on the page's VOUT exponent, while LinearFloat5_11 carries
                // its own; any other data type throws NotSupportedException.
                switch (this.PmbusCommand.DataType)
                {
                    case PmBusDataValue.eDataType.LinearFloat16:
                        return this.CurrentValue.GetLinearFloatValue16(WorkingModes.VoutExponentValue);
                    case PmBusDataValue.eDataType.LinearFloat5_11:
                        return this.CurrentValue.LinearFloatValue5_11;
                    default:
                        throw new NotSupportedException();
                }
            }
        }

        public bool IsHiddenStatus
        {
            get { return _customFieldInfo.IsHiddenStatus; }
        }

        public bool ShouldWriteViaRailAddress
        {
            get
            {
                // True for the VOUT limits, margins and maximum, the power-good thresholds, the
                // two VOUT fault responses, OPERATION and ON_OFF_CONFIG; every other command gives
                // false.
                return (
                        this.PmbusCommand.Equals(QuanelinPmbusCommand.VOUT_OV_FAULT_LIMIT)
                    || this.PmbusCommand.Equals(QuanelinPmbusCommand.VOUT_UV_FAULT_LIMIT)
                    || this.PmbusCommand.Equals(QuanelinPmbusCommand.VOUT_COMMAND)
                    || this.PmbusCommand.Equals(QuanelinPmbusCommand.VOUT_MARGIN_HIGH)
                    || this.PmbusCommand.Equals(QuanelinPmbusCommand.VOUT_OV_WARN_LIMIT)
                    || this.PmbusCommand.Equals(QuanelinPmbusCommand.VOUT_UV_WARN_LIMIT)
                    || this.PmbusCommand.Equals(QuanelinPmbusCommand.VOUT_MARGIN_LOW)
                    || this.PmbusCommand.Equals(QuanelinPmbusCommand.VOUT_MAX)
                    || this.PmbusCommand.Equals(QuanelinPmbusCommand.POWER_GOOD_OFF)
                    || this.PmbusCommand.Equals(QuanelinPmbusCommand.POWER_GOOD_ON)

                    || this.PmbusCommand.Equals(QuanelinPmbusCommand.VOUT_OV_FAULT_RESPONSE)
                    || this.PmbusCommand.Equals(QuanelinPmbusCommand.VOUT_UV_FAULT_RESPONSE)
                    || this.PmbusCommand.Equals(QuanelinPmbusCommand.OPERATION)

                    || this.PmbusCommand.Equals(QuanelinPmbusCommand.ON_OFF_CONFIG)
                    );
            }
        }

        public List<string> ExtraLtProdFields
        {
            get
            {
                // Without a register model set through SetRegModel, each read returns a new empty
                // list.
                if (_regModel != null)
                {
                    return _regModel.ExtraLtProdFields;
                }

                return new List<string>();
            }
        }

        public ushort VerificationMask
        {
            get
            {
                // Without a register model, the mask includes all sixteen bits.
                if (_regModel != null)
                {
                    return _regModel.VerificationMask;
                }

                return 0xFFFF;
            }
        }

        public bool IsSpecialWritableRegister
        {
            get
            {
                // Only MFR_SPARE3 on OBDEREN2978 qualifies; every other pair and MFR type gives
                // false.
                if (AppPreferences.Instance.SingleSupportedMfrType == eMfrType.Obderen2978)
                {
                    if (this.PmbusCommand.Equals(QuanelinPmbusCommand.MFR_SPARE3_OBDEREN2978)) //DC1940F_VPIN_REQ
                        return true;
                }
                return false;
            }
        }

        public bool IsFieldEditable(string name)
        {
            return BindingRuleManager.Instance.IsFieldEditable(this, name);
        }

        public void SetRegModel(RegisterModelBase regModel)
        {
            _regModel = regModel;
        }

        private RegisterModelBase _regModel = null;
        private PmBusDataValue _defaultValue;
    }

    /// <summary>
    /// Fixed working modes: VOUT exponent -13, Linear5_11 format and an IOUT scale of 1.0. The
    /// exponent setter discards writes, and every other member throws NotSupportedException, so
    /// only these three may be read.
    /// </summary>
    public class HardCodedModes : FieldValuePair.IWorkingModes
    {
        public float IOutScaleValue
        {
            get { return 1.0f; }
        }
        public int VoutExponentValue
        {
            get { return -13; }
            set { }
        }
        public FieldValuePair.eFloatFormat VoltageFormat
        {
            get { return FieldValuePair.eFloatFormat.Linear5_11; }
        }

        public IPageRef PageRef
        {
            get { throw new NotSupportedException(); }
        }

        public float VoutValue
        {
            get { throw new NotSupportedException(); }
        }

        public bool ILimitUsesHighRangeObderen3880
        {
            get { throw new NotSupportedException(); }
        }

        public QuanelinObderen2978MfrConfigDataValue.eDacMode DacMode
        {
            get { throw new NotSupportedException(); }
        }
    }
}
