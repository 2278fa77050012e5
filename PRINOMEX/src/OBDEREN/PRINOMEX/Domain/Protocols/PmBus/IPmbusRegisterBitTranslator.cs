
/*
 * Holds a PMBus register and the array of field translators passed in, and exposes both through
 * IPmbusRegBitTranslator. The field translator class has only a protected constructor, so only
 * subclasses can create it.
 */
namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    public class PmbusRegisterBitTranslator: IPmbusRegBitTranslator
    {
       protected IPmbusRegFieldTranslator[] mFields;
       protected IPmbusReg mReg;

       public PmbusRegisterBitTranslator(IPmbusReg reg, IPmbusRegFieldTranslator[] fields)
       {
           mReg = reg;
           mFields = fields;
       }

       #region IPmbusRegBitTranslator Members

       public IPmbusReg RawRegister
       {
           get { return mReg; }
       }

       public IPmbusRegFieldTranslator[] Fields
       {
           get { return mFields; }
       }
       #endregion
    }
    
    public class PmbusRegisterFieldTranslator
    {
        protected PmbusRegisterFieldTranslator(PmbusRegisterBitTranslator regTranslator)
    {}
    }
    }
