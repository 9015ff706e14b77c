/*
 * Holds the input data for an interpolating curve: an ordered list of fit points, an optional list
 * of knot values, start and end vectors, and two integer codes for the end and knot conditions.
 * Points and knots are appended one at a time into lists created on first add, so a new instance
 * reports counts of zero and enumerates nothing. Indexed reads move an out-of-range index to the
 * nearest end element but still return false. Indexed writes only replace existing entries and
 * never grow a list. Two constant classes name code values, which the setters store without
 * checking.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Bentley.Geometry.Common
{
    [Serializable]
    public class InterpolatingCurve : NullGeometry, IInterpolatingCurveConstruction, IInterpolatingCurveGetIndexedData, IInterpolatingCurve, IInterpolatingCurveSetIndexedData
    {
        /// <summary>
        /// CurveEndCondition names some values for this code; SetEndConditionCode stores any int
        /// unchanged.
        /// </summary>
        private int mEndConditionCode;
        private int mKnotCode;
        private DVector3d mStartVector;
        private DVector3d mEndVector;
        /// <summary>
        /// Stays null until the first AddPoint; every reader below treats null as an empty list.
        /// </summary>
        private List<DPoint3d> mPoint;
        private List<double> mKnot;

        #region IInterpolatingCurveConstruction Members

        public InterpolatingCurve()
        {
        }

        public int GetEndConditionCode()
        {
            return mEndConditionCode;
        }

        /// <summary>
        /// Always returns true, with no range check against the CurveEndCondition values.
        /// </summary>
        public bool SetEndConditionCode(int endConditionCode)
        {
            mEndConditionCode = endConditionCode;
            return true;
        }

        public int GetKnotCode()
        {
            return mKnotCode;
        }

        public bool SetKnotCode(int knotCode)
        {
            mKnotCode = knotCode;
            return true;
        }

        public DVector3d GetStartVector()
        {
            return mStartVector;
        }

        public bool SetStartVector(DVector3d startVector)
        {
            this.mStartVector = startVector;
            return true;
        }

        public DVector3d GetEndVector()
        {
            return mEndVector;
        }

        public bool SetEndVector(DVector3d endVector)
        {
            this.mEndVector = endVector;
            return true;
        }

        /// <summary>
        /// Appends at the end, so point order is insertion order and duplicates are kept.
        /// </summary>
        public bool AddPoint(DPoint3d Point)
        {
            if (mPoint == null)
            {
                mPoint = new List<DPoint3d>();
            }
            mPoint.Add(Point);
            return true;
        }

        public int GetPointCount()
        {
            if (mPoint != null)
            {
                return mPoint.Count;
            }
            return 0;
        }

        /// <summary>
        /// Yields points lazily from the live list. Calling AddPoint or TrySetPoint while a loop is
        /// running makes the List enumerator throw InvalidOperationException on its next step.
        /// </summary>
        public IEnumerable<DPoint3d> Points()
        {
            if (mPoint != null)
            {
                foreach (var curvePtr in mPoint)
                {
                    DPoint3d v = curvePtr;
                    yield return v;
                }
            }
        }

        /// <summary>
        /// Knots are kept in insertion order, unsorted, and nothing here ties their count to the
        /// point count.
        /// </summary>
        public bool AddKnot(double Knot)
        {
            if (mKnot == null)
            {
                mKnot = new List<double>();
            }
            mKnot.Add(Knot);
            return true;
        }

        public int GetKnotCount()
        {
            if (mKnot != null)
            {
                return mKnot.Count;
            }
            return 0;
        }

        public IEnumerable<double> Knots()
        {
            if (mKnot != null)
            {
                foreach (var curvePkt in mKnot)
                {
                    double d = curvePkt;
                    yield return d;
                }
            }
        }

        /// <summary>
        /// Always returns true, whatever points, knots, vectors or codes have been set.
        /// </summary>
        public bool ValidateConstruction()
        {
            return true;
        }
        
        #endregion

        #region IInterpolatingCurveGetIndexedData Members

        /// <summary>
        /// With three points, index -1 yields point 0 and index 5 yields point 2, and both return
        /// false. With no points the value is a default DPoint3d. Callers must test the result
        /// rather than the value.
        /// </summary>
        public bool TryGetPoint(int index, out DPoint3d value)
        {
            if (mPoint == null)
            {
                value = new DPoint3d();
                return false;
            }

            int count = mPoint.Count;
            if (index < 0)
            {
                value = new DPoint3d();
                if (count > 0)
                {
                    value = mPoint[0];
                }
                return false;
            }

            if (index >= count)
            {
                value = new DPoint3d();
                if (count > 0)
                {
                    value = mPoint[count - 1];
                }
                return false;
            }

            value = mPoint[index];
            return true;
        }

        /// <summary>
        /// Uses the same clamping as TryGetPoint, with 0 as the value when no knots exist.
        /// </summary>
        public bool TryGetKnot(int index, out double value)
        {
            if (mKnot == null)
            {
                value = 0;
                return false;
            }

            int count = mKnot.Count;
            if (index < 0)
            {
                value = 0;
                if (count > 0)
                {
                    value = mKnot[0];
                }
                return false;
            }

            if (index >= count)
            {
                value = 0;
                if (count > 0)
                {
                    value = mKnot[count - 1];
                }
                return false;
            }

            value = mKnot[index];
            return true;
        }
        
        #endregion

        #region IInterpolatingCurveSetIndexedData Members

        /// <summary>
        /// Returns false without adding anything when the list is null or the index is outside 0 to
        /// Count-1. Use AddPoint to grow the list.
        /// </summary>
        public bool TrySetPoint(int index, DPoint3d value)
        {
            if (mPoint != null && (0 <= index) && (index < mPoint.Count))
            {
                mPoint[index] = value;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the same bounds rule as TrySetPoint, so it can only overwrite knots that were
        /// already added.
        /// </summary>
        public bool TrySetKnot(int index, double value)
        {
            if (mKnot != null && (0 <= index) && (index < mKnot.Count))
            {
                mKnot[index] = value;
                return true;
            }

            return false;
        }
        
        #endregion
    }

    /// <summary>
    /// Named integer values for SetEndConditionCode. Zero and positive values sit beside negative
    /// ones in the same code space.
    /// </summary>
    public sealed class CurveEndCondition
    {
        public const int Default = 0;
        public const int Tangent = 1;
        public const int SlopeFrom3Points = -1;
        public const int Periodic = -2;
        public const int SkipKnotAtFirstInteriorPoint = -3;
    }

    public sealed class CurveKnotCondition
    {
        public const int Default = 0;
        public const int Uniform = 1;
        public const int ChordLength = 2;
        public const int Centrepital = 3;
        /// <summary>
        /// ArcLength shares the value 2 with ChordLength, so once a code is stored the two cannot
        /// be told apart.
        /// </summary>
        public const int ArcLength = ChordLength;
    }
}
