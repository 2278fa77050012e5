using System.Collections.Generic;
using XGenPlus.SerializerLib;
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
    }
}
