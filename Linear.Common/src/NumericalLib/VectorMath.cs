/*
 * Planar distance helpers that treat points as two-element float arrays. The public Distance
 * overloads measure from a point to another point, or to the nearest segment of a polyline given
 * as parallel x and y arrays.
 */
using System;
using System.Drawing;
using System.Diagnostics;

namespace Linear.Common.NumericalLib
{
    public class VectorMath
    {

        /// <summary>
        /// Dot product of AB and BC, not AC. A positive result means C lies past B in the direction
        /// from A to B.
        /// </summary>
        static float mDot(float[] A, float[] B, float[] C)
        {
            float[] AB = new float[2];
            float[] BC = new float[2];
            AB[0] = B[0] - A[0];
            AB[1] = B[1] - A[1];
            BC[0] = C[0] - B[0];
            BC[1] = C[1] - B[1];
            float dot = AB[0] * BC[0] + AB[1] * BC[1];
            return dot;
        }
        /// <summary>
        /// Z-component of AB × AC. Divided by the length of AB, it gives the signed perpendicular
        /// distance of C from line AB.
        /// </summary>
        static float mCross(float[] A, float[] B, float[] C)
        {
            float[] AB = new float[2];
            float[] AC = new float[2];
            AB[0] = B[0] - A[0];
            AB[1] = B[1] - A[1];
            AC[0] = C[0] - A[0];
            AC[1] = C[1] - A[1];
            float cross = AB[0] * AC[1] - AB[1] * AC[0];
            return cross;
        }
        static float mPointDistance(float[] A, float[] B)
        {
            float a = A[0] - B[0];
            float b = A[1] - B[1];
            return (float)Math.Sqrt(a * a + b * b);
        }
        static float mLinePointDistance(float[] A, float[] B, float[] C, bool isSegment)
        {
            // When A equals B both cross product and length are 0, so this is NaN.
            float dist = mCross(A, B, C) / mPointDistance(A, B);
            // For a segment, a point beyond either end is measured to that end. With A=(0,0),
            // B=(2,0) and C=(3,1) the first dot is 2, so the result is |BC| ≈ 1.414. With C=(1,1)
            // both dots are at most 0, so it returns |2/2| = 1.
            if (isSegment)
            {
                float dot1 = mDot(A, B, C);
                if (dot1 > 0) return mPointDistance(B, C);

                float dot2 = mDot(B, A, C);
                if (dot2 > 0) return mPointDistance(A, C);
            }
            return Math.Abs(dist);
        }

        public static float Distance(PointF pt1, PointF pt2)
        {
            float[] lp1;
            float[] lp2;
            lp1 = new float[] { pt1.X, pt1.Y };
            lp2 = new float[] { pt2.X, pt2.Y };
            return mPointDistance(lp1, lp2);
        }
        /// <summary>
        /// The two arrays must have equal length. A single point gives plain point distance, and
        /// empty arrays skip the loop and return float.MaxValue.
        /// </summary>
        public static float Distance(PointF pt1, float[] xLineData, float[] yLineData)
        {
            Debug.Assert(xLineData.Length == yLineData.Length);
            if (xLineData.Length == 1)
            {
                return Distance(pt1, new PointF(xLineData[0], yLineData[0]));
            }
            else
            {
                int index = 0;
                float minDist = float.MaxValue;
                float[] pt1Arr;
                float[] lineP1;
                float[] lineP2;
                float currDist;
                pt1Arr = new float[] { pt1.X, pt1.Y };

                for (int i = 0; i < xLineData.Length - 1; i++)
                {
                    lineP1 = new float[] { xLineData[i], yLineData[i] };
                    lineP2 = new float[] { xLineData[i + 1], yLineData[i + 1] };
                    currDist = mLinePointDistance(lineP1, lineP2, pt1Arr, true);
                    // A NaN distance from a repeated point never compares less, so that segment
                    // never becomes the minimum.
                    if (currDist < minDist)
                    {
                        index = i;
                        minDist = currDist;
                    }
                }
                return minDist;
            }
        }
    }
}
