/*
 * Stores over and under warn and fault thresholds for one PMBus parameter, with Has flags that
 * tell which of the four apply. The three-argument constructor fills one side and clears the other
 * side's flags. The four-argument constructor fills both sides and leaves every flag true and
 * LimitsType at its default of Both.
 */
using System;

namespace OBDEREN.PRINOMEX.Domain.Protocols.PmBus
{
    [Serializable]
    public class QuanelinPmbusParameterLimits
    {
        #region Private Fields
        float mOverWarn = 0.0F;
        float mOverFault = 0.0F;
        float mUnderWarn = 0.0F;
        float mUnderFault = 0.0F;
        bool mHasOverFault = true;
        bool mHasUnderWarn = true;
        bool mHasOverWarn = true;
        bool mHasUnderFault = true;
        eLimitsType mLimitsType = eLimitsType.Both;
        #endregion

        #region Properties
        public eLimitsType LimitsType { get { return mLimitsType; } set { mLimitsType = value; } }
        public bool HasOverFault { get { return mHasOverFault; } set { mHasOverFault = value; } }
        public bool HasOverWarn { get { return mHasOverWarn; } set { mHasOverWarn = value; } }
        public bool HasUnderFault { get { return mHasUnderFault; } set { mHasUnderFault = value; } }
        public bool HasUnderWarn { get { return mHasUnderWarn; } set { mHasUnderWarn = value; } }
        public float OverWarn { get { return mOverWarn; } set { mOverWarn = value; } }
        public float OverFault { get { return mOverFault; } set { mOverFault = value; } }
        public float UnderWarn { get { return mUnderWarn; } set { mUnderWarn = value; } }
        public float UnderFault { get { return mUnderFault; } set { mUnderFault = value; } }
        #endregion

        #region Construction
        public enum eLimitsType { Over, Under, Both}
        /// <summary>
        /// faultLevel and warnLevel go to the side chosen by limitsType. For example, (12.5F,
        /// 12.0F, Over) gives OverFault 12.5 and OverWarn 12.0, sets HasUnderWarn and HasUnderFault
        /// to false, and leaves both under values at 0.
        /// </summary>
        public QuanelinPmbusParameterLimits(float faultLevel, float warnLevel, eLimitsType limitsType)
        {
            mLimitsType = limitsType;
            if (limitsType == eLimitsType.Over)
            {
                mOverFault = faultLevel;
                mOverWarn = warnLevel;
                mHasUnderWarn = mHasUnderFault = false;
            }
            else if (limitsType == eLimitsType.Under)
            {
                mUnderWarn = warnLevel;
                mUnderFault = faultLevel;
                mHasOverWarn = mHasOverFault = false;
            }
            else
            {
                // Both is not accepted here; two-sided limits use the four-value constructor.
                throw new Exception("Invalid Constructor Data for Pmbus ParameterLimits");
            }
        }

        /// <summary>
        /// The arguments run from the outermost threshold inward: overFault, overWarn, underWarn,
        /// underFault. No flag or LimitsType is changed here, so all four Has flags read true.
        /// </summary>
        public QuanelinPmbusParameterLimits(float overFault, float overWarn, float underWarn, float underFault)
        {
            mOverFault = overFault;
            mOverWarn = overWarn;
            mUnderWarn = underWarn;
            mUnderFault = underFault;
        }
        #endregion
    }
}
