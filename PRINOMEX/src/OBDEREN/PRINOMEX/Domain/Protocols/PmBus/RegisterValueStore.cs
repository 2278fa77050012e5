using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class RegisterValueStore : IRegisterValueStore
    {
        #region IRegisterValueStore Members

        private Dictionary<string, PmBusDataValue> _registerValues = new Dictionary<string, PmBusDataValue>();
        /// <summary>
        /// creates a new PmBusDataValue for that register and stores it. 
        /// the register must not have a value yet.
        /// </summary>
        public PmBusDataValue CreateWordReg(QuanelinPmbusCommand cmd, FieldValuePair.IWorkingModes modes)
        {
            // Duplicate names are checked only in debug builds; in release, Dictionary.Add throws
            // ArgumentException.
            System.Diagnostics.Debug.Assert(!_registerValues.ContainsKey(cmd.Name));
            // The store keeps the instance it hands back, so the caller and the store share one
            // value object.
            PmBusDataValue val = cmd.CreateValue(modes);
            _registerValues.Add(cmd.Name, val);
            return val;
        }
        #endregion

        /// <summary>
        /// The stored value of the command, created for the working modes on first use.
        /// </summary>
        public PmBusDataValue Read(QuanelinPmbusCommand cmd, FieldValuePair.IWorkingModes modes)
        {
            PmBusDataValue val;
            return _registerValues.TryGetValue(cmd.Name, out val) ? val : CreateWordReg(cmd, modes);
        }

        /// <summary>
        /// Keeps a copy of the value, so later changes to the caller's object do not reach the store.
        /// </summary>
        public void Write(QuanelinPmbusCommand cmd, PmBusDataValue value)
        {
            _registerValues[cmd.Name] = copyOf(value);
        }

        public RegisterValueStore Copy()
        {
            RegisterValueStore copy = new RegisterValueStore();
            foreach (KeyValuePair<string, PmBusDataValue> kv in _registerValues)
                copy._registerValues.Add(kv.Key, copyOf(kv.Value));
            return copy;
        }

        private static PmBusDataValue copyOf(PmBusDataValue value)
        {
            if (value.DataType == PmBusDataValue.eDataType.String)
                return new PmBusDataValue(value.StringValue);
            PmBusDataValue copy = new PmBusDataValue(value);
            if (value.DataType == PmBusDataValue.eDataType.ByteBlockRead)
                copy.ByteBlockValue = value.ByteBlockValue;
            return copy;
        }
    }
}
