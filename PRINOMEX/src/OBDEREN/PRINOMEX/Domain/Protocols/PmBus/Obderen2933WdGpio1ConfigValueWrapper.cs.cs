using System;
using OBDEREN.PRINOMEX.PropertyStuff;
using UInt16 = System.UInt16;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    /// <summary>
    /// Wraps a PMBus data value so a Obderen2933WdGpoi1ConfigValue can be assigned to its word
    /// from the property grid.
    /// </summary>
    [Serializable]
    public class Obderen2933WdGpio1ConfigValueWrapper : OBDEREN.PRINOMEX.PropertyStuff.PmbusDataValueWrapperBase
    {
        PmBusDataValue mDataValue;
        Obderen2933WdGpoi1ConfigValue _value;

        public Obderen2933WdGpio1ConfigValueWrapper(PmBusDataValue dataValue)
        {
            // Keeps the given object itself, so setting RegValue changes the caller's data value.
            mDataValue = dataValue;
        }

        public Obderen2933WdGpoi1ConfigValue RegValue
        {
            get{return Obderen2933WdGpoi1ConfigValue.Create(mDataValue.WordValue.EntireWord);}
            // Copies the register's WordValue into the wrapped word; a null value throws.
            set{mDataValue.WordValue.EntireWord = value.WordValue;}
        }

        protected override PmBusDataValue mGetPmbusDataValue() { return mDataValue; }   

    }


}
