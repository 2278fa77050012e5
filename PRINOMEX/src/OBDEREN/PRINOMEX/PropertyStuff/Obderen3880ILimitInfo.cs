/*
 * Turns a fixed table of eight limit thresholds into selectable current-limit values by dividing
 * each by the output current scale. The working mode picks the low or high table. MinChoice reads
 * the same two mode properties but skips encoding and rounding.
 */
using System;
using System.Collections.Generic;
using static OBDEREN.PRINOMEX.Domain.Protocols.PmBus.FieldValuePair;

namespace OBDEREN.PRINOMEX.PropertyStuff
{
    #region Obderen3880ILimitInfo
    public class Obderen3880ILimitInfo
    {
        /// <summary>
        /// Each table steps evenly between its ends, and each high entry is 1.5 times the low one,
        /// e.g. 25 to 37.5 and 50 to 75.
        /// </summary>
        static float[] vLimitLoRange = new float[] { 25.0f / 1000f, 28.5714285714286f / 1000f, 32.1428571428572f / 1000f, 35.7142857142858f / 1000f, 39.2857142857144f / 1000f, 42.8571428571429f / 1000f, 46.4285714285715f / 1000f, 50.0000000000001f / 1000f };
        static float[] vLimitHiRange = new float[] { 37.5f/1000f, 42.8571428571429f/1000f, 48.2142857142858f/1000f, 53.5714285714286f/1000f, 58.9285714285715f/1000f, 64.2857142857144f/1000f, 69.6428571428572f/1000f, 75.0000000000001f/1000f };        

        public static float[] GetILimitChoiceList(IWorkingModes modes)
        {
            float iout_range = modes.IOutScaleValue;
            bool useHighRange = modes.ILimitUsesHighRangeObderen3880;

            List<float> vChoices = new List<float>();
            float[] vLimitRange = useHighRange ? vLimitHiRange : vLimitLoRange;
            
            // Example: scale 5 gives 0.005, so the first low entry 0.025 becomes 5.0. A zero scale
            // gives infinity in float division, not an exception.
            float EffectiveRangeConst = iout_range / 1000f;

            foreach ( float vVar in vLimitRange ) {
                float RawValue = vVar / EffectiveRangeConst;
                // Round-tripping through the 5/11 linear word keeps only values the chip's linear
                // format can hold.
                float linearValue = Linear.Common.PmbusNumLib.QuanelinNumberTransforms.LinearFloatingPointValue(
                    Linear.Common.PmbusNumLib.QuanelinNumberTransforms.FloatingPointToLinearWord5_11(RawValue));
                linearValue = (float)Math.Round(linearValue, 3);
                vChoices.Add(linearValue);
            }
            return vChoices.ToArray();
        }

        public static float MinChoice( IWorkingModes modes )
        {            
            float iout_range = modes.IOutScaleValue;
            bool useHighRange = modes.ILimitUsesHighRangeObderen3880;

            List<float> vChoices = new List<float>();
            float[] vLimitRange = useHighRange ? vLimitHiRange : vLimitLoRange;

            float EffectiveRangeConst = iout_range / 1000f;
            // Without the encoding round-trip, this can differ slightly from the first list entry.
            return vLimitRange[0] / EffectiveRangeConst;
        }
    }
    #endregion
}//EoN
