using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Bentley.GeometryNET;

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Description of InterpolatingCurve.
    /// </summary>
    [Serializable]
    public class InterpolatingCurve : NullGeometry, IInterpolatingCurveConstruction, IInterpolatingCurveGetIndexedData, IInterpolatingCurve, IPrimitiveCurve, ICurve, ISweepable, IDgnCurveVectorMember, IGeometry, IInterpolatingCurveSetIndexedData
        {
        /// <summary>
        /// Any int is accepted. Nothing checks the value against the CurveEndCondition constants.
        /// </summary>
        private int mEndConditionCode;
        /// <summary>
        /// Stored as given.
        /// </summary>
        private int mKnotCode;
        /// <summary>
        /// Zero until set. The setter keeps the vector as passed and does not normalize it.
        /// </summary>
        private DVector3d mStartVector;
        private DVector3d mEndVector;
        /// <summary>
        /// Points and knots live in separate lists, and nothing ties their counts together.
        /// ValidateConstruction does not compare them either.
        /// </summary>
        private List<DPoint3d> mPoint;
        /// <summary>
        /// Null until the first AddKnot. Readers treat null as no knots.
        /// </summary>
        private List<double> mKnot;

        public InterpolatingCurve()
            {
            }
         /// <summary>
        /// Return the endCondition.
        /// <para> 0 -- default.</para>
        /// <para> 1 -- specified at knots 0 and n-1 by unit tangents.</para>
        /// <para> -1 -- specified by first three points.</para>
        /// <para> -2 -- periodic.</para>
        /// <para> -3 --  skip first knot.</para>
        /// </summary>
        public int GetEndConditionCode()
            {
            return mEndConditionCode;
            }

        /// <summary>
        /// set the endCondition.
        /// <para> 0 -- default.</para>
        /// <para> 1 -- specified at knots 0 and n-1 by unit tangents.</para>
        /// <para> -1 -- specified by first three points.</para>
        /// <para> -2 -- periodic.</para>
        /// <para> -3 --  skip first knot.</para>
        /// </summary>
        public bool SetEndConditionCode(int endConditionCode)
            {
            // Always true, even for codes outside the documented set.
            mEndConditionCode = endConditionCode;
            return true;
            }

        /// <summary>
        /// Return the code to describe knot placement.
        /// </summary>
        public int GetKnotCode()
            {
            return mKnotCode;
            }

        /// <summary>
        /// set the code to describe knot placement.
        /// </summary>
        public bool SetKnotCode(int knotCode)
            {
            mKnotCode = knotCode;
            return true;
            }

        /// <summary>
        /// Return the vector constraint at the start point.
        /// </summary>
        public DVector3d GetStartVector()
            {
            return mStartVector;
            }

        /// <summary>
        /// set the vector constraint at the start point.
        /// </summary>
        public bool SetStartVector(DVector3d startVector)
            {
            mStartVector = startVector;
            return true;
            }

        /// <summary>
        /// Return the vector constraint at the end point.
        /// </summary>
        public DVector3d GetEndVector()
            {
            return mEndVector;
            }

        /// <summary>
        /// set the vector constraint at the end point.
        /// </summary>
        public bool SetEndVector(DVector3d endVector)
            {
            mEndVector = endVector;
            return true;
            }

        /// <summary>
        /// Add a single point to the InterpolatingCurve.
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

        /// <summary>
        /// Return total number of values of the InterpolatingCurve.
        /// </summary>
        public int GetPointCount()
            {
            if (mPoint != null)
                {
                return mPoint.Count;
                }
            return 0;
            }

        public IEnumerable<DPoint3d> Points()
            {
            if (mPoint != null)
                {
                foreach (DPoint3d thisValue in mPoint)
                    {
                    yield return thisValue;
                    }
                }
            }

        /// <summary>
        /// Add a single knot to the InterpolatingCurve.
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

        /// <summary>
        /// Return total number of values of the InterpolatingCurve.
        /// </summary>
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
                foreach (double thisValue in mKnot)
                    {
                    yield return thisValue;
                    }
                }
            }

        /// <summary>
        /// Validate the construction; always succeeds.
        /// </summary>
        public bool ValidateConstruction()
            {
            // It accepts any mix of points, knots, codes and vectors, including an empty curve.
            return true;
            }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public override void DispatchToDDHandler (AbstractDDHandler handler)
            {
            // The cast selects the interpolating-curve overload of DDHandle, and a null handler
            // throws here.
            handler.DDHandle ((IInterpolatingCurve)this);
            }

     
        #region IInterpolatingCurveGetIndexedDataConcreteInterface

        public bool TryGetPoint(int index, out DPoint3d value)
            {
            if (mPoint == null)
                {
                value = default (DPoint3d);
                return false;
                }

            var     n = mPoint.Count;
            // Same clamping as TryGetKnot: an out-of-range index returns false but yields the
            // nearest end point, or default if there are no points.
            if (index < 0)
                {
                value = default (DPoint3d);
                if (n > 0)
                    {
                    value = mPoint[0];
                    }
                return false;
                }

            if (index >= n)
                {
                value = default (DPoint3d);
                if (n > 0)
                    {
                    value = mPoint[n - 1];
                    }
                return false;
                }

            value = mPoint[index];
            return true;
            }


        public bool TrySetPoint(int index, DPoint3d value)
            {
            if (mPoint != null && index >= 0 && index < mPoint.Count)
                {
                mPoint[index] = value;
                return true;
                }

            return false;
            }

        public bool TryGetKnot(int index, out double value)
            {
            if (mKnot == null)
                {
                value = default (double);
                return false;
                }

            var     n = mKnot.Count;
            // An out-of-range index returns false yet gives the nearest end knot. With knots {0,
            // 1, 2}, index -1 gives 0 and index 9 gives 2. With no knots it gives 0.0.
            if (index < 0)
                {
                value = default (double);
                if (n > 0)
                    {
                    value = mKnot[0];
                    }
                return false;
                }

            if (index >= n)
                {
                value = default (double);
                if (n > 0)
                    {
                    value = mKnot[n - 1];
                    }
                return false;
                }

            value = mKnot[index];
            return true;
            }


        public bool TrySetKnot(int index, double value)
            {
            // This only overwrites an existing knot. Nothing keeps the knots in order, so a new
            // value can break a sequence that was increasing.
            if (mKnot != null && index >= 0 && index < mKnot.Count)
                {
                mKnot[index] = value;
                return true;
                }

            return false;
            }

        #endregion

        }
    }
