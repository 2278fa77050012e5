/*
 * Keeps a desired numeric setting together with a limited copy that a subclass computes from it in
 * mGetLimitedValue. Assigning a new DesiredSetting recomputes ActualLimitedSetting at once, so the
 * two stay in step.
 */
namespace Linear.Common.NumericalLib
{
    public abstract class QuanelinSettingBase
    {
        private double mDesiredSetting;
        private double mActualLimitedSetting;

        public double DesiredSetting
        {
            get
            {
                return mDesiredSetting;
            }
            set
            {
                // Assigning the current value skips the recompute; both fields start at 0, so
                // assigning 0 first leaves ActualLimitedSetting at 0 without calling
                // mGetLimitedValue.
                if (mDesiredSetting != value)
                {
                    mDesiredSetting = value;
                    mAdjustSetting();
                }
            }
        }

        /// <summary>
        /// Subclasses can call this to recompute the limited value from the stored desired one
        /// without changing DesiredSetting.
        /// </summary>
        protected void mAdjustSetting()
        {
            mActualLimitedSetting = mGetLimitedValue(mDesiredSetting);
        }


        public double ActualLimitedSetting
        {
            get
            {
                return mActualLimitedSetting;
            }
        }


        /// <summary>
        /// Maps a desired value to the value actually used; only mAdjustSetting calls it here.
        /// </summary>
        protected abstract double mGetLimitedValue(double input);


	}
}
