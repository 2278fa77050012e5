/*
 * Models a chip's eighteen registers, each backed by a field of a PagePropertyBag that is looked
 * up by command name. Registers are created lazily and only once: BuildModelFromBag creates them
 * at once, the Registers getter creates them on demand, and ConnectToPropBag rebuilds them when it
 * is pointed at a different bag. Display categories live in a dictionary keyed by the register
 * objects. It is built on the first GetRegCategory call and cleared whenever the registers are
 * rebuilt, so registers must exist before a category is requested. Derived classes extend this
 * through doCreateRegisters and doAppendCategories.
 */
using System.Collections.Generic;
using OBDEREN.PRINOMEX.PropertyStuff;
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class Obderen2970ChipModel : ChipModel
    {
        /// <summary>
        /// Filled by doCreateRegisters and null until then.
        /// </summary>
        protected RegisterModelBase[] _registers;
        /// <summary>
        /// Calls createRegisters first, so the array is built on the first read. Later reads return
        /// the same array until ConnectToPropBag switches bags.
        /// </summary>
        public override RegisterModelBase[] Registers
        {
            get
            {
                createRegisters();
                return _registers;
            }
        }
        /// <summary>
        /// Source of every register's field value. It is null after the parameterless constructor,
        /// and register creation then throws NullReferenceException until ConnectToPropBag supplies
        /// a bag.
        /// </summary>
        private PagePropertyBag _bag;

        protected RegModelADCMonObderen2970 _regADCMon;
        protected RegModelIOObderen2970 _regIO;
        protected RegModelIDACObderen2970 _regCh0_A_Idac;
        protected RegModelTargetObderen2970 _regCh0_A_ServoTarget;
        protected RegModelLimitObderen2970 _regCh0_A_OV;
        protected RegModelLimitObderen2970 _regCh0_A_UV;
        protected RegModelLimitObderen2970 _regCh0_B_OV;
        protected RegModelLimitObderen2970 _regCh0_B_UV;

        protected RegModelLimitObderen2970 _regCh1_A_OV;
        protected RegModelLimitObderen2970 _regCh1_A_UV;
        protected RegModelLimitObderen2970 _regCh1_B_OV;
        protected RegModelLimitObderen2970 _regCh1_B_UV;

        protected RegModelLimitObderen2970 _regVdd_OV;
        protected RegModelLimitObderen2970 _regVdd_UV;
        protected RegModelLimitObderen2970 _regV12_OV;
        protected RegModelLimitObderen2970 _regV12_UV;

        protected RegModelIDACObderen2970 _regCh1_A_Idac;
        protected RegModelTargetObderen2970 _regCh1_A_ServoTarget;

        /// <summary>
        /// Maps each register object to its display label. It is null until GetRegCategory first
        /// builds it and is set back to null when the bag changes.
        /// </summary>
        protected Dictionary<RegisterModelBase, string> _registerCategories;

        /// <summary>
        /// Stores only the bag; no registers exist until createRegisters runs.
        /// </summary>
        protected Obderen2970ChipModel(PagePropertyBag bag)
        {
            _bag = bag;
        }

        protected Obderen2970ChipModel()
        {
        }

        /// <summary>
        /// Each setter copies UShortVal into the existing register rather than replacing it, so the
        /// same object stays in _registers and in the category map. The getters return null before
        /// the registers are created.
        /// </summary>
        public RegModelIOObderen2970 IO { get { return _regIO; } set { _regIO.UShortVal = value.UShortVal; } }
        public RegModelADCMonObderen2970 ADC_MON { get { return _regADCMon; } set { _regADCMon.UShortVal = value.UShortVal; } }
        public RegModelIDACObderen2970 CH0_A_IDAC { get { return _regCh0_A_Idac; } set { _regCh0_A_Idac.UShortVal = value.UShortVal; } }
        public RegModelLimitObderen2970 CH0_A_OV { get { return _regCh0_A_OV; } set { _regCh0_A_OV.UShortVal = value.UShortVal; } }
        public RegModelLimitObderen2970 CH0_A_UV { get { return _regCh0_A_UV; } set { _regCh0_A_UV.UShortVal = value.UShortVal; } }
        public RegModelLimitObderen2970 CH0_B_OV { get { return _regCh0_B_OV; } set { _regCh0_B_OV.UShortVal = value.UShortVal; } }
        public RegModelLimitObderen2970 CH0_B_UV { get { return _regCh0_B_UV; } set { _regCh0_B_UV.UShortVal = value.UShortVal; } }
        public RegModelLimitObderen2970 CH1_A_OV { get { return _regCh1_A_OV; } set { _regCh1_A_OV.UShortVal = value.UShortVal; } }
        public RegModelLimitObderen2970 CH1_A_UV { get { return _regCh1_A_UV; } set { _regCh1_A_UV.UShortVal = value.UShortVal; } }
        public RegModelLimitObderen2970 CH1_B_OV { get { return _regCh1_B_OV; } set { _regCh1_B_OV.UShortVal = value.UShortVal; } }
        public RegModelLimitObderen2970 CH1_B_UV { get { return _regCh1_B_UV; } set { _regCh1_B_UV.UShortVal = value.UShortVal; } }
        public RegModelLimitObderen2970 VDD_OV { get { return _regVdd_OV; } set { _regVdd_OV.UShortVal = value.UShortVal; } }
        public RegModelLimitObderen2970 VDD_UV { get { return _regVdd_UV; } set { _regVdd_UV.UShortVal = value.UShortVal; } }
        public RegModelLimitObderen2970 V12_OV { get { return _regV12_OV; } set { _regV12_OV.UShortVal = value.UShortVal; } }
        public RegModelLimitObderen2970 V12_UV { get { return _regV12_UV; } set { _regV12_UV.UShortVal = value.UShortVal; } }
        public RegModelTargetObderen2970 CH0_A_SERVO { get { return _regCh0_A_ServoTarget; } set { _regCh0_A_ServoTarget.UShortVal = value.UShortVal; } }
        public RegModelIDACObderen2970 CH1_A_IDAC { get { return _regCh1_A_Idac; } set { _regCh1_A_Idac.UShortVal = value.UShortVal; } }
        public RegModelTargetObderen2970 CH1_A_SERVO { get { return _regCh1_A_ServoTarget; } set { _regCh1_A_ServoTarget.UShortVal = value.UShortVal; } }

        /// <summary>
        /// Looks the field up in the bag by the command's Name, which binds each register to the
        /// bag entry of that name.
        /// </summary>
        protected FieldValuePair getFieldValuePair(QuanelinPmbusCommand cmd)
        {
            return _bag.GetFieldValue(cmd.Name);
        }

        /// <summary>
        /// Runs after the eighteen base categories are added. An override adds its own registers,
        /// and reusing an existing key makes Dictionary.Add throw ArgumentException.
        /// </summary>
        protected virtual void doAppendCategories()
        {
        }

        private void createCategories()
        {
            // The map is built once and cached; ConnectToPropBag sets it back to null so that it
            // is rebuilt with the new register objects.
            if (_registerCategories == null)
            {
                _registerCategories = new Dictionary<RegisterModelBase, string>();

                // Each channel's four OV/UV limit registers share one label, so they group
                // together.
                string ch0str = "Ch0 - Fault Limits";
                string ch1str = "Ch1 - Fault Limits";
                // This method does not create registers itself. If they do not exist yet, a null
                // field passed as a key makes Dictionary.Add throw ArgumentNullException.
                _registerCategories.Add(_regADCMon, "ADC");
                _registerCategories.Add(_regIO, "GPIOs");
                _registerCategories.Add(_regCh0_A_Idac, "Ch 0");
                _registerCategories.Add(_regCh0_A_ServoTarget, "Ch 0");
                _registerCategories.Add(_regCh0_A_OV, ch0str);
                _registerCategories.Add(_regCh0_A_UV, ch0str);
                _registerCategories.Add(_regCh0_B_OV, ch0str);
                _registerCategories.Add(_regCh0_B_UV, ch0str);

                _registerCategories.Add(_regCh1_A_OV, ch1str);
                _registerCategories.Add(_regCh1_A_UV, ch1str);
                _registerCategories.Add(_regCh1_B_OV, ch1str);
                _registerCategories.Add(_regCh1_B_UV, ch1str);

                _registerCategories.Add(_regVdd_OV, "Vdd - Fault Limits");
                _registerCategories.Add(_regVdd_UV, "Vdd - Fault Limits");
                _registerCategories.Add(_regV12_OV, "V12 - Fault Limits");
                _registerCategories.Add(_regV12_UV, "V12 - Fault Limits");

                _registerCategories.Add(_regCh1_A_Idac, "Ch 1");
                _registerCategories.Add(_regCh1_A_ServoTarget, "Ch 1");

                doAppendCategories();
            }
        }

        /// <summary>
        /// Builds the map if needed, then indexes it. A register that is not a key in the map
        /// throws KeyNotFoundException.
        /// </summary>
        public string GetRegCategory(RegisterModelBase model)
        {
            createCategories();
            return _registerCategories[model];
        }

        /// <summary>
        /// Guards against building the registers twice; ConnectToPropBag clears it to force a
        /// rebuild.
        /// </summary>
        private bool _createdRegisters = false;
        protected void createRegisters()
        {
            if (_createdRegisters)
                return;
            // The flag is set only after doCreateRegisters returns, so if creation throws, the
            // next call tries again.
            doCreateRegisters();
            _createdRegisters = true;
        }

        /// <summary>
        /// Builds all eighteen registers from the current bag and then lists them in _registers. An
        /// override that adds registers has to put them in _registers too for Registers to return
        /// them.
        /// </summary>
        protected virtual void doCreateRegisters()
        {
            _regADCMon = new RegModelADCMonObderen2970(getFieldValuePair(QuanelinPmbusCommand.ADC_MON_OBDEREN2970));
            _regIO = new RegModelIOObderen2970("IO", getFieldValuePair(QuanelinPmbusCommand.IO_OBDEREN2970));
            _regCh0_A_Idac = new RegModelIDACObderen2970("CH0_A_IDAC", getFieldValuePair(QuanelinPmbusCommand.CH0_A_IDAC_OBDEREN2970));
            _regCh0_A_ServoTarget = new RegModelTargetObderen2970("CH0_A_SERVO", getFieldValuePair(QuanelinPmbusCommand.CH0_A_SERVO_OBDEREN2970));
            _regCh0_A_OV = new RegModelLimitObderen2970("CH0_A_OV", getFieldValuePair(QuanelinPmbusCommand.CH0_A_OV_OBDEREN2970));
            _regCh0_A_UV = new RegModelLimitObderen2970("CH0_A_UV", getFieldValuePair(QuanelinPmbusCommand.CH0_A_UV_OBDEREN2970));
            _regCh0_B_OV = new RegModelLimitObderen2970("CH0_B_OV", getFieldValuePair(QuanelinPmbusCommand.CH0_B_OV_OBDEREN2970));
            _regCh0_B_UV = new RegModelLimitObderen2970("CH0_B_UV", getFieldValuePair(QuanelinPmbusCommand.CH0_B_UV_OBDEREN2970));
            _regCh1_A_OV = new RegModelLimitObderen2970("CH1_A_OV", getFieldValuePair(QuanelinPmbusCommand.CH1_A_OV_OBDEREN2970));
            _regCh1_A_UV = new RegModelLimitObderen2970("CH1_A_UV", getFieldValuePair(QuanelinPmbusCommand.CH1_A_UV_OBDEREN2970));
            _regCh1_B_OV = new RegModelLimitObderen2970("CH1_B_OV", getFieldValuePair(QuanelinPmbusCommand.CH1_B_OV_OBDEREN2970));
            _regCh1_B_UV = new RegModelLimitObderen2970("CH1_B_UV", getFieldValuePair(QuanelinPmbusCommand.CH1_B_UV_OBDEREN2970));
            _regVdd_OV = new RegModelLimitObderen2970("VDD_OV", getFieldValuePair(QuanelinPmbusCommand.VDD_OV_OBDEREN2970));
            _regVdd_UV = new RegModelLimitObderen2970("VDD_UV", getFieldValuePair(QuanelinPmbusCommand.VDD_UV_OBDEREN2970));
            _regV12_OV = new RegModelLimitObderen2970("V12_OV", getFieldValuePair(QuanelinPmbusCommand.V12_OV_OBDEREN2970));
            _regV12_UV = new RegModelLimitObderen2970("V12_UV", getFieldValuePair(QuanelinPmbusCommand.V12_UV_OBDEREN2970));
            _regCh1_A_Idac = new RegModelIDACObderen2970("CH1_A_IDAC", getFieldValuePair(QuanelinPmbusCommand.CH1_A_IDAC_OBDEREN2970));
            _regCh1_A_ServoTarget = new RegModelTargetObderen2970("CH1_A_SERVO", getFieldValuePair(QuanelinPmbusCommand.CH1_A_SERVO_OBDEREN2970));
            // The array order differs from the field order: IO comes before ADC_MON, and the Ch0
            // servo target sits after the fault limits. Callers of Registers see this order.
            _registers = new RegisterModelBase[]{_regIO,_regADCMon, _regCh0_A_Idac, _regCh0_A_OV, _regCh0_A_UV, _regCh0_B_OV,_regCh0_B_UV, _regCh1_A_OV,
                _regCh1_A_UV, _regCh1_B_OV,_regCh1_B_UV, _regVdd_OV, _regVdd_UV, _regV12_OV, _regV12_UV, _regCh0_A_ServoTarget, _regCh1_A_Idac, _regCh1_A_ServoTarget};
        }

        /// <summary>
        /// Passing the same bag keeps the existing registers. A different bag discards them, builds
        /// new ones at once and clears the categories. Passing null leaves getFieldValuePair with
        /// no bag, which throws NullReferenceException.
        /// </summary>
        public void ConnectToPropBag(PagePropertyBag bag)
        {
            if (_bag!=bag)
            {
                _bag = bag;
                // Both resets are needed. Without the flag reset, createRegisters would return
                // early, and without the category reset the map would stay keyed by the old
                // register objects.
                _createdRegisters = false;
                _registerCategories = null;
                createRegisters();
            }
        }
        
        /// <summary>
        /// Creates the registers right away, so the fields and properties are usable on return.
        /// </summary>
        public static Obderen2970ChipModel BuildModelFromBag(PagePropertyBag bag)
        {
            Obderen2970ChipModel chipModel = new Obderen2970ChipModel(bag);
            chipModel.createRegisters();
            return chipModel;
        }
    }
}
