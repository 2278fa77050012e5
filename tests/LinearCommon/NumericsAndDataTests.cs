/*
 * Checks numerical and data helpers: the frequency response of a pole/zero model, the distance
 * from a point to a polyline, the singleton data manager's rolling average and raw min/max, and
 * the change events of an observable model parameter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Linear.Common.GenericModel;
using Linear.Common.NumericalLib;
using Linear.Common.Utilities;
using Xunit;

namespace PRINOMEX.Tests.LinearCommon
{
    public class NumericsAndDataTests
    {
        [Fact]
        public void OnePoleResponseIsThreeDbDownAndMinus45DegreesAtItsCorner()
        {
            // One pole at -10 and no zeros, swept from 1 to 1000, gives 301 points: 100 per
            // decade, so index 100 is 10 (the corner) and index 300 is 1000. There the magnitude
            // is 3.0103 dB and 40 dB below the reference, and the phase at the corner is -45°.
            var fr = new FrequencyResponse(new Complex[0], new[] { new Complex(-10, 0) }, 1, 1000, 1);
            Assert.Equal(301, fr.getFreqs().Length);
            Assert.Equal(10.0, fr.getFreqs()[100], 9);
            Assert.Equal(31.3 - 3.0103, fr.getMags()[100], 3);
            Assert.Equal(-45.0, fr.getPhases()[100], 6);
            Assert.Equal(31.3 - 40.0, fr.getMags()[300], 1);
        }

        [Fact]
        public void DistanceToPolylineUsesTheNearestSegmentOrEndPoint()
        {
            // The polyline runs (0,0)→(2,0)→(2,4). (1,1) is 1 above the first segment, (-3,-4) is
            // nearest the end point (0,0) at 5 (a 3-4-5 triangle), and (2.5,3) is 0.5 right of the
            // vertical segment.
            float[] xs = { 0, 2, 2 }, ys = { 0, 0, 4 };
            Assert.Equal(1f, VectorMath.Distance(new PointF(1, 1), xs, ys), 5);
            Assert.Equal(5f, VectorMath.Distance(new PointF(-3, -4), xs, ys), 5);
            Assert.Equal(0.5f, VectorMath.Distance(new PointF(2.5f, 3), xs, ys), 5);
        }

        enum Param { Vout, Iout }

        [Fact]
        public void DataManagerKeepsRollingAverageAndRawMinMax()
        {
            // Instance is shared across the process, so the window size and stored data persist
            // until ClearAll.
            var mgr = QuanelinParameterDataManager<Param>.Instance;
            mgr.RollingAverageWindowSize = 3;
            float[] averages = { mgr.AddOne(Param.Vout, 1), mgr.AddOne(Param.Vout, 2), mgr.AddOne(Param.Vout, 3), mgr.AddOne(Param.Vout, 4) };
            // With a window of 3 the average covers the samples so far: 1, (1+2)/2 = 1.5,
            // (1+2+3)/3 = 2, then (2+3+4)/3 = 3.
            Assert.Equal(new float[] { 1, 1.5f, 2, 3 }, averages);
            double[] data = null, times = null;
            mgr.GetData(Param.Vout, ref data, ref times);
            Assert.Equal(new double[] { 1, 1.5, 2, 3 }, data);
            Assert.Equal(4, times.Length);
            // Max and min come from the raw samples 4 and 1. GetLast and GetData return averages.
            Assert.Equal(4, mgr.GetMax(Param.Vout));
            Assert.Equal(1, mgr.GetMin(Param.Vout));
            Assert.Equal(3, mgr.GetLast(Param.Vout));
            mgr.GetData(Param.Iout, ref data, ref times);
            // A parameter that never received data leaves the array null. After ClearAll a known
            // parameter gives an empty array instead.
            Assert.Null(data);
            mgr.ClearAll();
            mgr.GetData(Param.Vout, ref data, ref times);
            Assert.Empty(data);
        }

        [Fact]
        public void ObservableParameterRaisesChangingThenChanged()
        {
            var p = new ObservableModelParameter<int>();
            var log = new List<string>();
            p.ValueChanging += (s, e) => { log.Add("changing " + e.ProposedValue); if (e.ProposedValue > 10) e.NewValue = 10; };
            p.ValueChanged += (s, e) => log.Add("changed " + e.NewValue);
            p.Value = 5;
            // Assigning the same value again raises neither event.
            p.Value = 5;
            // The ValueChanging handler caps 50 at 10 through NewValue, and ValueChanged and Value
            // both carry the capped value.
            p.Value = 50;
            Assert.Equal(new[] { "changing 5", "changed 5", "changing 50", "changed 10" }, log);
            Assert.Equal(10, p.Value);
        }
    }
}
