/*
 * Register models of a chip are exposed as grid properties backed by a page property bag.
 * ChipModel ties a chip's register list to that bag. Obderen293xChipModel holds the register model
 * objects, creates them once per bag through an overridable hook, and groups some of them into
 * named categories on demand. Connecting a different bag resets both the creation flag and the
 * category map, so registers are rebuilt for the new bag and categories are rebuilt from the new
 * models on the next lookup.
 */
using System.Collections.Generic;
using System.ComponentModel;
using OBDEREN.PRINOMEX.PropertyStuff;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public abstract class ChipModel
    {
        public abstract RegisterModelBase[] Registers { get; }
        /// <summary>
        /// Null until a constructor or ConnectToPropBag assigns it; getPmbusFieldValuePair
        /// dereferences it without a check.
        /// </summary>
        protected PagePropertyBag _bag;

        /// <summary>
        /// Needs _bag to be set first, either through the constructor or through ConnectToPropBag.
        /// </summary>
        protected FieldValuePair getPmbusFieldValuePair(QuanelinPmbusCommand cmd)
        {
            // Only the command's Name is passed, so two commands sharing a name resolve to the
            // same bag entry.
            return _bag.GetFieldValue(cmd.Name);
        }
    }

    public class Obderen293xChipModel : ChipModel
    {
        /// <summary>
        /// Returned by Registers; nothing in this class assigns it or the register fields below, so
        /// their getters return null until something does.
        /// </summary>
        protected RegisterModelBase[] _registers;
        protected WriteProtectRegModel _regWriteProtect;
        protected VThrRegModel _v1Thr;
        protected VThrRegModel _v2Thr;
        protected VThrRegModel _v3Thr;
        protected VThrRegModel _v4Thr;
        protected VThrRegModel _v5Thr;
        protected VThrRegModel _v6Thr;
        protected VThrRegModel _v7Thr;
        protected Obderen2933GpiConfigRegModel _regGpiConfig;
        protected Obderen2933WdGpoi1ConfigRegModel _wdGpio1Config;
        protected Obderen2933Gpio2_3ConfigRegModel _regGpio2_3Config;

        /// <summary>
        /// Stores the bag without creating registers; a later ConnectToPropBag with this same bag
        /// does nothing, so createRegisters is not reached that way.
        /// </summary>
        protected Obderen293xChipModel(PagePropertyBag bag)
        {
            _bag = bag;
        }
        /// <summary>
        /// Leaves _bag null, so ConnectToPropBag must run before any field-value lookup.
        /// </summary>
        protected Obderen293xChipModel()
        {
        }

        public Obderen2933GpiConfigRegModel GPI_CONFIG
        {
            get{ return _regGpiConfig; }
            // Copies the raw value into the existing model instead of swapping the reference, so
            // the object used as a key in _registerCategories stays the one in use; a null value
            // or an unassigned field throws.
            set{_regGpiConfig.UShortVal = value.UShortVal;}
        }
        public Obderen2933WdGpoi1ConfigRegModel WD_GPIO1_CONFIG
        {
            get { return _wdGpio1Config; }
            set { _wdGpio1Config.UShortVal = value.UShortVal; }
        }
        public Obderen2933Gpio2_3ConfigRegModel GPIO2_3_CONFIG
        {
            get { return _regGpio2_3Config; }
            set { _regGpio2_3Config.UShortVal = value.UShortVal; }
        }

        [CategoryAttribute("WRITE_PROTECT")]
        public WriteProtectRegModel WRITE_PROTECT
        {
            get { return _regWriteProtect; }
            set { _regWriteProtect.UShortVal = value.UShortVal; }
        }

        [CategoryAttribute("V1")]
        public VThrRegModel V1_THR
        {
            get { return _v1Thr; }
            set { _v1Thr.UShortVal = value.UShortVal; }
        }

        [CategoryAttribute("V2")]
        public VThrRegModel V2_THR
        {
            get { return _v2Thr; }
            set { _v2Thr.UShortVal = value.UShortVal; }
        }

        [CategoryAttribute("V3")]
        public VThrRegModel V3_THR
        {
            get { return _v3Thr; }
            set { _v3Thr.UShortVal = value.UShortVal; }
        }

        [CategoryAttribute("V4")]
        public VThrRegModel V4_THR
        {
            get { return _v4Thr; }
            set { _v4Thr.UShortVal = value.UShortVal; }
        }

        [CategoryAttribute("V5")]
        public VThrRegModel V5_THR
        {
            get { return _v5Thr; }
            set { _v5Thr.UShortVal = value.UShortVal; }
        }

        [CategoryAttribute("V6")]
        public VThrRegModel V6_THR
        {
            get { return _v6Thr; }
            set { _v6Thr.UShortVal = value.UShortVal; }
        }

        [CategoryAttribute("V7")]
        public VThrRegModel V7_THR
        {
            get { return _v7Thr; }
            set { _v7Thr.UShortVal = value.UShortVal; }
        }
        /// <summary>
        /// Keyed by the register model objects themselves, and built lazily by createCategories.
        /// </summary>
        protected Dictionary<RegisterModelBase, string> _registerCategories;

        public override RegisterModelBase[] Registers
        {
            get { return _registers; }
        }

        protected virtual void doAppendCategories()
        {
        }
        void createCategories()
        {
            if (_registerCategories == null)
            {
                _registerCategories = new Dictionary<RegisterModelBase, string>();
                // Dictionary.Add throws if any of these four fields is still null or if two of
                // them are the same object.
                _registerCategories.Add(_regWriteProtect, "WRITE_PROTECT");
                _registerCategories.Add(_regGpiConfig, "GPIO Config");
                _registerCategories.Add(_wdGpio1Config, "GPIO Config");
                _registerCategories.Add(_regGpio2_3Config, "GPIO Config");
                // Hook for subclasses to add more entries; the V1 to V7 threshold models get no
                // category here.
                doAppendCategories();
            }
        }
        public string GetRegCategory(RegisterModelBase model)
        {
            createCategories();
            // Throws KeyNotFoundException for a model that was never added, such as V1_THR unless
            // doAppendCategories adds it.
            return _registerCategories[model];
        }
        bool _createdRegisters = false;
        protected void createRegisters()
        {
            if(_createdRegisters)
                return;
            doCreateRegisters();
            // Set only after doCreateRegisters returns, so if it throws, the next call tries
            // again.
            _createdRegisters = true;
        }
        protected virtual void doCreateRegisters()
        {
        }
        public void ConnectToPropBag(PagePropertyBag bag)
        {
            // Reconnecting the current bag leaves registers and categories untouched.
            if (_bag != bag)
            {
                _bag = bag;
                _createdRegisters = false;
                // Cleared so the next GetRegCategory rebuilds the map from the newly created
                // models instead of the old ones.
                _registerCategories = null;
                createRegisters();
            }
        }
    }
}
