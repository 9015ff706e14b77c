using System;
using Bentley.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Bentley.Geometry.Common
{
    /// <summary>
    ///  B-spline curve data: order, closure, control points, weights and knots.
    /// </summary>
    [Serializable]
    public class BsplineCurve : NullGeometry, IBsplineCurveConstruction, IBsplineCurveGetIndexedData, IBsplineCurveSetIndexedData
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public BsplineCurve()
        {
            // do nothing
        }

        /// <summary>
        /// Order is stored as given; no setter here checks it against the control point or knot
        /// counts, so a mismatched curve is only caught, if at all, by whoever evaluates it.
        /// </summary>
        int mOrder;
        bool mClosed;
        /// <summary>
        /// The three lists stay null until their first Add call, so every reader below treats null
        /// the same as empty rather than allocating.
        /// </summary>
        List<DPoint3d> mControlPoint;
        List<double> mWeight;
        List<double> mKnot;

        #region IBsplineCurveConstruction Members

        /// <summary>
        /// Get the value of order for this instance.
        /// </summary>
        /// <returns>
        /// the int order.
        /// </returns>
        public int GetOrder()
        {
            return mOrder;
        }

        /// <summary>
        /// Set the value of order for this instance.
        /// </summary>
        /// <param name="order">
        ///  souce int order for this instance.
        /// </param>
        public bool SetOrder(int order)
        {
            // Any int is accepted, including zero or negative, and the return is always true.
            mOrder = order;
            return true;
        }

        /// <summary>
        /// Get the value of closed for this instance.
        /// </summary>
        /// <returns>
        /// the bool closed.
        /// </returns>
        public bool GetClosed()
        {
            return mClosed;
        }

        /// <summary>
        /// Set the value of closed for this instance.
        /// </summary>
        /// <param name="closed">
        ///  souce bool closed for this instance.
        /// </param>
        public bool SetClosed(bool closed)
        {
            mClosed = closed;
            return true;
        }

        /// <summary>
        /// Appends the DPoint3d controlPoint to this instance.
        /// </summary>
        /// <param name="controlPoint">
        ///  the value to append.
        /// </param>
        /// <returns>
        /// the return
        /// </returns>
        public bool AddControlPoint(DPoint3d controlPoint)
        {
            // Lazy creation keeps a never-filled curve from holding an empty list; the count and
            // enumeration methods depend on the null check instead.
            if (mControlPoint == null)
            {
                mControlPoint = new List<DPoint3d>();
            }
            // Duplicates are appended as-is; the list only grows here, and there is no remove, so
            // the count only rises.
            mControlPoint.Add(controlPoint);
            return true;
        }

        ///  <summary> Returns the number of DPoint3d controlPoints in this instance.</summary>
        ///  <returns>the number of controlPoints</returns>
        public int GetControlPointCount()
        {
            if (mControlPoint != null)
            {
                return mControlPoint.Count;
            }
            return 0;
        }

        /// <summary> Enumerates the control points of this instance.</summary>
        public IEnumerable<DPoint3d> ControlPoints()
        {
            // Yielding from the private list keeps callers from adding to or replacing it, but the
            // list must not be changed by AddControlPoint or TrySetControlPoint while an
            // enumeration is running, or List throws on the next step.
            if (mControlPoint != null)
            {
                foreach (DPoint3d item in mControlPoint)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Appends the double weight to this instance.
        /// </summary>
        /// <param name="weight">
        ///  the value to append.
        /// </param>
        /// <returns>
        /// the return
        /// </returns>
        public bool AddWeight(double weight)
        {
            // Weights live in their own list, and nothing ties their count to the control point
            // count; a curve with no weights reports a count of zero.
            if (mWeight == null)
            {
                mWeight = new List<double>();
            }
            mWeight.Add(weight);
            return true;
        }

        ///  <summary> Returns the number of double weights in this instance.</summary>
        ///  <returns>the number of weights</returns>
        public int GetWeightCount()
        {
            if (mWeight != null)
            {
                return mWeight.Count;
            }
            return 0;
        }

        /// <summary> Enumerates the weights of this instance.</summary>
        public IEnumerable<double> Weights()
        {
            if (mWeight != null)
            {
                foreach (double item in mWeight)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Appends the double knot to this instance.
        /// </summary>
        /// <param name="knot">
        ///  the value to append.
        /// </param>
        /// <returns>
        /// the return
        /// </returns>
        public bool AddKnot(double knot)
        {
            // Knots are appended in call order and never sorted or checked for being
            // nondecreasing, so callers must add them already in order.
            if (mKnot == null)
            {
                mKnot = new List<double>();
            }
            mKnot.Add(knot);
            return true;
        }

        ///  <summary> Returns the number of double knots in this instance.</summary>
        ///  <returns>the number of knots</returns>
        public int GetKnotCount()
        {
            if (mKnot != null)
            {
                return mKnot.Count;
            }
            return 0;
        }

        /// <summary> Enumerates the knots of this instance.</summary>
        public IEnumerable<double> Knots()
        {
            if (mKnot != null)
            {
                foreach (double item in mKnot)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Reports whether the current state is valid.
        /// </summary>
        /// <returns>
        ///  always true.
        /// </returns>
        public bool ValidateConstruction()
        { return true; }

        #endregion
        #region IBsplineCurveGetIndexedData Members
        /// <summary>
        /// Access a value at indexed position.
        /// </summary>
        /// <param name="index">
        /// (in) 0 based index.
        /// </param>
        /// <param name="value">
        /// (out) value accessed by index.
        /// </param>
        /// <returns>
        /// success status.
        /// </returns>
        public bool TryGetControlPoint(int index, out DPoint3d value)
        {
            // With no list yet, the out value is a default point and the call fails, so a caller
            // cannot tell an empty curve from a bad index except by the count.
            if (mControlPoint == null)
            {
                value = new DPoint3d();
                return false;
            }
            int n = mControlPoint.Count;
            // An out-of-range index still fills value with the nearest end entry, here the first,
            // yet returns false; callers that ignore the return get a clamped point, for example
            // index -3 on three points gives point 0.
            if (index < 0)
            {
                value = new DPoint3d();
                if (n > 0)
                {
                    value = mControlPoint[0];
                }
                return false;
            }
            else if (index >= n)
            {
                value = new DPoint3d();
                if (n > 0)
                {
                    value = mControlPoint[n - 1];
                }
                return false;
            }
            value = mControlPoint[index];
            return true;
        }
        #endregion
        #region IBsplineCurveSetIndexedData Members
        /// <summary>
        /// Set a value at indexed position.
        /// </summary>
        /// <param name="index">
        /// 0 based index
        /// </param>
        /// <param name="value">
        /// value to assign.
        /// </param>
        /// <returns>
        /// false if indexed position is not in current valid range of data.
        /// </returns>
        public bool TrySetControlPoint(int index, DPoint3d value)
        {
            // Setting never grows the list; an index equal to the count fails instead of
            // appending, so AddControlPoint must be used to extend.
            if (mControlPoint != null && 0 <= index && index < mControlPoint.Count)
            {
                mControlPoint[index] = value;
                return true;
            }
            return false;
        }

        #endregion

        #region IBsplineCurveGetIndexedData Members
        /// <summary>
        /// Access a value at indexed position.
        /// </summary>
        /// <param name="index">
        /// (in) 0 based index.
        /// </param>
        /// <param name="value">
        /// (out) value accessed by index.
        /// </param>
        /// <returns>
        /// success status.
        /// </returns>
        public bool TryGetWeight(int index, out double value)
        {
            // Same clamping rule as control points: a missing list gives 0 and false, and an
            // out-of-range index gives the nearest end weight with false.
            if (mWeight == null)
            {
                value = 0;
                return false;
            }
            int n = mWeight.Count;
            if (index < 0)
            {
                value = 0;
                if (n > 0)
                {
                    value = mWeight[0];
                }
                return false;
            }
            else if (index >= n)
            {
                value = 0;
                if (n > 0)
                {
                    value = mWeight[n - 1];
                }
                return false;
            }
            value = mWeight[index];
            return true;
        }
        #endregion
        #region IBsplineCurveSetIndexedData Members
        /// <summary>
        /// Set a value at indexed position.
        /// </summary>
        /// <param name="index">
        /// 0 based index
        /// </param>
        /// <param name="value">
        /// value to assign.
        /// </param>
        /// <returns>
        /// false if indexed position is not in current valid range of data.
        /// </returns>
        public bool TrySetWeight(int index, double value)
        {
            // Only existing weights can be overwritten; index must satisfy 0 <= index < count.
            if (mWeight != null && 0 <= index && index < mWeight.Count)
            {
                mWeight[index] = value;
                return true;
            }
            return false;
        }

        #endregion

        #region IBsplineCurveGetIndexedData Members
        /// <summary>
        /// Access a value at indexed position.
        /// </summary>
        /// <param name="index">
        /// (in) 0 based index.
        /// </param>
        /// <param name="value">
        /// (out) value accessed by index.
        /// </param>
        /// <returns>
        /// success status.
        /// </returns>
        public bool TryGetKnot(int index, out double value)
        {
            // Same clamping rule for knots: an index below zero returns the first knot and above
            // the range the last, both with a false result.
            if (mKnot == null)
            {
                value = 0;
                return false;
            }
            int n = mKnot.Count;
            if (index < 0)
            {
                value = 0;
                if (n > 0)
                {
                    value = mKnot[0];
                }
                return false;
            }
            else if (index >= n)
            {
                value = 0;
                if (n > 0)
                {
                    value = mKnot[n - 1];
                }
                return false;
            }
            value = mKnot[index];
            return true;
        }
        #endregion
        #region IBsplineCurveSetIndexedData Members
        /// <summary>
        /// Set a value at indexed position.
        /// </summary>
        /// <param name="index">
        /// 0 based index
        /// </param>
        /// <param name="value">
        /// value to assign.
        /// </param>
        /// <returns>
        /// false if indexed position is not in current valid range of data.
        /// </returns>
        public bool TrySetKnot(int index, double value)
        {
            // A knot set here is not checked against its neighbours, so overwriting can leave the
            // sequence out of order.
            if (mKnot != null && 0 <= index && index < mKnot.Count)
            {
                mKnot[index] = value;
                return true;
            }
            return false;
        }

        #endregion

    }
}
