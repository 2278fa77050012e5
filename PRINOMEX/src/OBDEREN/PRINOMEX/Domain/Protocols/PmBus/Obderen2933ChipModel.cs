/*
 * Models a chip's register set, built from a PagePropertyBag through BuildModelFromBag, which
 * constructs the model and then calls createRegisters. doCreateRegisters fills the write-protect
 * and three GPIO registers, six per-channel config registers and six per-channel threshold
 * registers, and lists them in _registers. Each threshold register is handed its channel's
 * coefficient set and the config register of the same channel, so configs are built first.
 * Coefficients come from a lazily built static table shared by all instances, and
 * doAppendCategories groups each channel's config and threshold registers under one label.
 */
using OBDEREN.PRINOMEX.PropertyStuff;
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
	public class Obderen2933ChipModel : Obderen293xChipModel
	{
        /// <summary>
        /// Adds twelve entries, and each channel's threshold and config register get the same label
        /// so the two appear together. The register objects themselves are the keys, so the fields
        /// must already hold created registers when this runs.
        /// </summary>
        protected override void doAppendCategories()
        {
            _registerCategories.Add(_v1Thr, "V1");
            _registerCategories.Add(_v2Thr, "V2");
            _registerCategories.Add(_v3Thr, "V3");
            _registerCategories.Add(_v4Thr, "V4");
            _registerCategories.Add(_v5Thr, "V5");
            _registerCategories.Add(_v6Thr, "V6");

            _registerCategories.Add(_v1Config, "V1");
            _registerCategories.Add(_v2Config, "V2");
            _registerCategories.Add(_v3Config, "V3");
            _registerCategories.Add(_v4Config, "V4");
            _registerCategories.Add(_v5Config, "V5");
            _registerCategories.Add(_v6Config, "V6");
            
        }

        private MfrConfigRegModel _mfrConfig;
        private VConfigRegModel _v1Config;
        /// <summary>
        /// The setter copies only the raw value into the existing register instead of replacing the
        /// object, so the instance held in the register list and used as a category key stays the
        /// same.
        /// </summary>
        public VConfigRegModel V1_CONFIG { get { return _v1Config; } set { _v1Config.UShortVal = value.UShortVal; } }
        private VConfigRegModel _v2Config;
        public VConfigRegModel V2_CONFIG { get { return _v2Config; } set { _v2Config.UShortVal = value.UShortVal; } }
        private VConfigRegModel _v3Config;
        public VConfigRegModel V3_CONFIG { get { return _v3Config; } set { _v3Config.UShortVal = value.UShortVal; } }
        private VConfigRegModel _v4Config;
        public VConfigRegModel V4_CONFIG { get { return _v4Config; } set { _v4Config.UShortVal = value.UShortVal; } }
        private VConfigRegModel _v5Config;
        public VConfigRegModel V5_CONFIG { get { return _v5Config; } set { _v5Config.UShortVal = value.UShortVal; } }
        private VConfigRegModel _v6Config;
        public VConfigRegModel V6_CONFIG { get { return _v6Config; } set { _v6Config.UShortVal = value.UShortVal; } }
        private VConfigRegModel _v7Config;
        public VConfigRegModel V7_CONFIG { get { return _v7Config; } set { _v7Config.UShortVal = value.UShortVal; } }

        /// <summary>
        /// Both constructors are private, so outside code gets an instance only through
        /// BuildModelFromBag.
        /// </summary>
        private Obderen2933ChipModel()
        {    
        }

		private Obderen2933ChipModel(PagePropertyBag bag)
			:base(bag)
		{
		
		}

        /// <summary>
        /// Filled on first use by createChanCoefs and then reused by every instance; it is indexed
        /// by the integer value of the channel enum.
        /// </summary>
        private static ThresholdCoefs[] ChanToCoef = null;
        /// <summary>
        /// Each pair of arguments multiplies to 45: 50 × 0.9, 100 × 0.45 and 250 × 0.18, and
        /// v1Coefs keeps the same product with 20 × 2.25 and 50 × 0.9. The divisions are done in
        /// float, so 900.0f / 1000 is 0.9f.
        /// </summary>
        static private ThresholdCoefs v2Through6Coefs = new ThresholdCoefs(50, 900.0f / 1000, 100, 450.0f / 1000, 250, 180.0f / 1000);
		static private ThresholdCoefs v1Coefs = new ThresholdCoefs(20, 2250.0f / 1000, 50, 900.0f / 1000, 50, 900.0f / 1000);

        /// <summary>
        /// Looks up the coefficient set by the channel's integer value. 0 gives v1Coefs, 1 through
        /// 5 give v2Through6Coefs, and any value outside 0–5 throws IndexOutOfRangeException.
        /// </summary>
        private static ThresholdCoefs getChanCoefs(e2933Chan chan)
        {
            createChanCoefs();
            return ChanToCoef[(int)chan];
        }
        private static void createChanCoefs()
        {
            // Builds the six-entry table only once, and later calls keep the existing array.
            if (ChanToCoef == null)
            {
                ChanToCoef=new ThresholdCoefs[6]{v1Coefs ,v2Through6Coefs,v2Through6Coefs, 
												 v2Through6Coefs,v2Through6Coefs,v2Through6Coefs};
            }
        }
		#region implemented abstract members of ChipModel

		protected override void doCreateRegisters()
		{
			// The auxiliary registers are built first; they take no coefficients and no links to
			// other registers.
			_regGpiConfig = new Obderen2933GpiConfigRegModel(getPmbusFieldValuePair(QuanelinPmbusCommand.GPI_CONFIG_OBDEREN2933));
			_wdGpio1Config = new Obderen2933WdGpoi1ConfigRegModel(getPmbusFieldValuePair(QuanelinPmbusCommand.WD_GPIO1_CONFIG_OBDEREN2933));
			_regGpio2_3Config = new Obderen2933Gpio2_3ConfigRegModel(getPmbusFieldValuePair(QuanelinPmbusCommand.GPIO2_3_CONFIG_OBDEREN2933));
			_regWriteProtect = new WriteProtectRegModel(getPmbusFieldValuePair(QuanelinPmbusCommand.WRITE_PROTECT_OBDEREN2933));
            
            // The config registers must exist before the thresholds below, because each threshold
            // constructor receives the config object of its own channel; reordering these steps
            // would pass null.
            _v1Config = new VConfigRegModel(e2933Chan.V1, getPmbusFieldValuePair(QuanelinPmbusCommand.V1_CONFIG_OBDEREN2933));
			_v2Config = new VConfigRegModel(e2933Chan.V2, getPmbusFieldValuePair(QuanelinPmbusCommand.V2_CONFIG_OBDEREN2933));
			_v3Config = new VConfigRegModel(e2933Chan.V3, getPmbusFieldValuePair(QuanelinPmbusCommand.V3_CONFIG_OBDEREN2933));
			_v4Config = new VConfigRegModel(e2933Chan.V4, getPmbusFieldValuePair(QuanelinPmbusCommand.V4_CONFIG_OBDEREN2933));
			_v5Config = new VConfigRegModel(e2933Chan.V5, getPmbusFieldValuePair(QuanelinPmbusCommand.V5_CONFIG_OBDEREN2933));
			_v6Config = new VConfigRegModel(e2933Chan.V6, getPmbusFieldValuePair(QuanelinPmbusCommand.V6_CONFIG_OBDEREN2933));

			// Each threshold gets a display name, its command's field value, the channel's
			// coefficients and the config register of the same channel.
			_v1Thr = new VThrRegModel("V1_THR", getPmbusFieldValuePair(QuanelinPmbusCommand.V1_THRESH_OBDEREN2933), getChanCoefs(e2933Chan.V1), _v1Config);
			_v2Thr = new VThrRegModel("V2_THR", getPmbusFieldValuePair(QuanelinPmbusCommand.V2_THRESH_OBDEREN2933), getChanCoefs(e2933Chan.V2), _v2Config);
			_v3Thr = new VThrRegModel("V3_THR", getPmbusFieldValuePair(QuanelinPmbusCommand.V3_THRESH_OBDEREN2933), getChanCoefs(e2933Chan.V3), _v3Config);
			_v4Thr = new VThrRegModel("V4_THR", getPmbusFieldValuePair(QuanelinPmbusCommand.V4_THRESH_OBDEREN2933), getChanCoefs(e2933Chan.V4), _v4Config);
			_v5Thr = new VThrRegModel("V5_THR", getPmbusFieldValuePair(QuanelinPmbusCommand.V5_THRESH_OBDEREN2933), getChanCoefs(e2933Chan.V5), _v5Config);
			_v6Thr = new VThrRegModel("V6_THR", getPmbusFieldValuePair(QuanelinPmbusCommand.V6_THRESH_OBDEREN2933), getChanCoefs(e2933Chan.V6), _v6Config);

			// Sixteen registers, in the order that callers of Registers see them: write protect,
			// three GPIO configs, six configs and six thresholds.
			_registers = new RegisterModelBase[]
			{
			    _regWriteProtect,
			    _regGpiConfig,
			    _wdGpio1Config,
			    _regGpio2_3Config,
			    _v1Config,
				_v2Config, 
				_v3Config, 
				_v4Config, 
				_v5Config, 
				_v6Config, 
				_v1Thr, 
				_v2Thr, 
				_v3Thr, 
				_v4Thr, 
				_v5Thr, 
				_v6Thr,
			};
		}

		#endregion

        /// <summary>
        /// Creating the registers right after construction means the channel fields are set before
        /// anything reads them or builds categories.
        /// </summary>
        public static Obderen2933ChipModel BuildModelFromBag(PagePropertyBag bag)
		{
			Obderen2933ChipModel chipModel = new Obderen2933ChipModel(bag);
			chipModel.createRegisters();
			return chipModel;
		}

    }
}
