/*
 * Exposes a register's float value through the 5/11 linear property of the inherited dataValue,
 * with RegModelFloat5_11Converter attached as its TypeConverter.
 */
using System.ComponentModel;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    [TypeConverter(typeof(RegModelFloat5_11Converter))]
    public class Float5_11RegisterModelBase : FloatRegisterModelBase
    {

        #region Constructor
        public Float5_11RegisterModelBase(string regName, FieldValuePair fvp)
            : base(regName,fvp)
        {

        }

        #endregion

        #region FloatRegisterModelBase Members

        /// <summary>
        /// Keeps no float of its own: both get and set go through dataValue.LinearFloatValue5_11.
        /// </summary>
        public override float FloatVal
        {
            get
            {
                return dataValue.LinearFloatValue5_11;
            }
            set
            {
                dataValue.LinearFloatValue5_11 = value;
            }
        }

        #endregion
    }
}
