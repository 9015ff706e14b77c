using System;
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// This class represents bspline surfaces.
    /// </summary>
    /// <remarks>
    /// * This class contains 
    /// * number of control point in U and V direction
    /// * order for U and V
    /// * closure flag for U and V
    /// * control points
    /// * weight for rational surface
    /// * knot sequences
    /// </remarks>
    [Serializable]
    public class BsplineSurface : NullGeometry, IBsplineSurfaceConstruction, IBsplineSurfaceGetIndexedData, IBsplineSurfaceSetIndexedData
        {
        /// <summary>
        /// The constructor sets nothing, so orders and counts start at 0, closure flags at false
        /// and lists at null. Orders, declared counts and flags are stored as given and are never
        /// compared with the list lengths in this class.
        /// </summary>
        int mOrderU;
        bool mClosedU;
        int mNumUControlPoint;
        int mOrderV;
        bool mClosedV;
        int mNumVControlPoint;

        /// <summary>
        /// Each list stays null until its first Add. Every reader treats null as empty, and
        /// [Serializable] carries that null state through a round trip.
        /// </summary>
        List<DPoint3d> mControlPoint;
        List<double> mWeight;
        List<double> mKnotU;
        List<double> mKnotV;

        /// <summary>
        /// Constructor, initializes an empty bspline surface
        /// </summary>
        public BsplineSurface()
            {
            }

            #region IBsplineSurfaceConstruction

        /// <summary>
        /// Method GetOrderU returns the U order of the bspline surface.
        /// </summary>
        /// <returns>U order of the bspline surface</returns>
        public int GetOrderU()
            {
            return mOrderU;
            }

        /// <summary>
        /// Method SetOrderU sets the U order of the bspline surface.
        /// </summary>
        /// <param name="orderU">U order of the bspline surface</param>
        /// <returns>true, if successful; false otherwise</returns>
        public bool SetOrderU(int orderU)
            {
            // Any value is accepted, including zero or negative, and the result is always true.
            this.mOrderU = orderU;
            return true;
            }

        /// <summary>
        /// Method GetClosedU returns the flag for closure in U direction.
        /// </summary>
        /// <returns>flag for closure in U direction</returns>
        public bool GetClosedU()
            {
            return mClosedU;
            }

        /// <summary>
        /// Method SetClosedU sets the flag for closure in U direction.
        /// </summary>
        /// <param name="closedU">flag for closure in U direction</param>
        /// <returns>true, if successful; false otherwise</returns>
        public bool SetClosedU(bool closedU)
            {
            this.mClosedU = closedU;
            return true;
            }

        /// <summary>
        /// Method GetNumUControlPoint returns the number of control points in U direction.
        /// </summary>
        /// <returns>number of control points in U direction</returns>
        public int GetNumUControlPoint()
            {
            return mNumUControlPoint;
            }

        /// <summary>
        /// Method SetNumUControlPoint sets the number of control points in U direction.
        /// </summary>
        /// <param name="numUControlPoint">number of control points</param>
        /// <returns>true, if successful; false otherwise</returns>
        public bool SetNumUControlPoint(int numUControlPoint)
            {
            // This is stored independently of GetControlPointCount. Setting it neither resizes nor
            // checks mControlPoint.
            this.mNumUControlPoint = numUControlPoint;
            return true;
            }

        /// <summary>
        /// Method GetOrderV returns the V order of the bspline surface.
        /// </summary>
        /// <returns>V order of the bspline surface</returns>
        public int GetOrderV()
            {
            return mOrderV;
            }

        /// <summary>
        /// Method SetOrderV sets the V order of the bspline surface.
        /// </summary>
        /// <param name="orderV">V order of the bspline surface</param>
        /// <returns>true, if successful; false otherwise</returns>
        public bool SetOrderV(int orderV)
            {
            this.mOrderV = orderV;
            return true;
            }

        /// <summary>
        /// Method GetClosedV returns the flag for closure in V direction.
        /// </summary>
        /// <returns>flag for closure in V direction</returns>
        public bool GetClosedV()
            {
            return mClosedV;
            }

        /// <summary>
        /// Method SetClosedV sets the flag for closure in V direction.
        /// </summary>
        /// <param name="closedV">flag for closure in V direction</param>
        /// <returns>true, if successful; false otherwise</returns>
        public bool SetClosedV(bool closedV)
            {
            this.mClosedV = closedV;
            return true;
            }

        /// <summary>
        /// Method GetNumVControlPoint returns the number of control point in V direction.
        /// </summary>
        /// <returns>number of control point in V direction</returns>
        public int GetNumVControlPoint()
            {
            return mNumVControlPoint;
            }

        /// <summary>
        /// Method SetNumVControlPoint sets the number of control points in V direction.
        /// </summary>
        /// <param name="numVControlPoint">number of control points</param>
        /// <returns>true, if successful; false otherwise</returns>
        public bool SetNumVControlPoint(int numVControlPoint)
            {
            // This is stored independently of GetControlPointCount. Setting it neither resizes nor
            // checks mControlPoint.
            this.mNumVControlPoint = numVControlPoint;
            return true;
            }

        /// <summary>
        /// Method AddControlPoint adds a 3d control point.
        /// </summary>
        /// <param name="controlPoint">3d control point</param>
        /// <returns>true, if successful; false otherwise</returns>
        public bool AddControlPoint(DPoint3d controlPoint)
            {
            // The list is created on first use. A point's index is its position in the sequence of
            // Add calls, starting at 0.
            if (this.mControlPoint == null) this.mControlPoint = new List<DPoint3d>();
            this.mControlPoint.Add(controlPoint);
            return true;
            }

        /// <summary>
        /// Method GetControlPointCount returns the number of 3d control points.
        /// </summary>
        /// <returns>number of 3d control points</returns>
        public int GetControlPointCount()
            {
            // This returns 0 for a list that was never created, the same as an empty one.
            if (this.mControlPoint != null) return mControlPoint.Count;
            return 0;
            }

        /// <summary>
        /// Method ControlPoints gets an enumeration of all 3d control points.
        /// </summary>
        /// <returns>enumeration of all 3d control points</returns>
        public IEnumerable<DPoint3d> ControlPoints()
            {
            // Because this is an iterator, the null test runs when enumeration starts, not when
            // ControlPoints is called, so points added in between are seen. Calling
            // AddControlPoint during the foreach makes the List enumerator throw
            // InvalidOperationException.
            if (this.mControlPoint != null)
                {
                foreach (DPoint3d p in this.mControlPoint) yield return p;
                }
            yield break;
            }

        /// <summary>
        /// Method AddWeight adds a weight (applied on 3d control point).
        /// </summary>
        /// <param name="weight">weight for a 3d control point</param>
        /// <returns>true, if successful; false otherwise</returns>
        public bool AddWeight(double weight)
            {
            // Weights are kept in their own list. Their count is not tied to GetControlPointCount
            // here.
            if (this.mWeight == null) this.mWeight = new List<double>();
            this.mWeight.Add(weight);
            return true;
            }

        /// <summary>
        /// Method GetWeightCount returns the number of weights.
        /// </summary>
        /// <returns>number of weights</returns>
        public int GetWeightCount()
            {
            if (this.mWeight != null) return mWeight.Count;
            return 0;
            }

        /// <summary>
        /// Method Weights gets an enumeration of weights (applied on 3d control points).
        /// </summary>
        /// <returns>enumeration of weights</returns>
        public IEnumerable<double> Weights()
            {
            // Evaluation is deferred as in ControlPoints, and AddWeight during enumeration throws
            // InvalidOperationException.
            if (this.mWeight != null)
                {
                foreach (double p in this.mWeight) yield return p;
                }
            yield break;
            }

        /// <summary>
        /// Method AddKnotU adds a knot in U direction.
        /// </summary>
        /// <param name="knotU">knot in U direction</param>
        /// <returns>true, if successfull; false otherwise</returns>
        public bool AddKnotU(double knotU)
            {
            // Knots are stored in call order. No sorting or duplicate check is done, so repeated
            // knot values are kept.
            if (this.mKnotU == null) this.mKnotU = new List<double>();
            this.mKnotU.Add(knotU);
            return true;
            }

        /// <summary>
        /// Method GetKnotUCount returns the number of knots in U direction.
        /// </summary>
        /// <returns>number of knots in U direction</returns>
        public int GetKnotUCount()
            {
            if (this.mKnotU != null) return mKnotU.Count;
            return 0;
            }

        /// <summary>
        /// Method KnotUs returns the knots in U direction.
        /// </summary>
        /// <returns>enumeration of knots in U direction</returns>
        public IEnumerable<double> KnotUs()
            {
            // Evaluation is deferred, and AddKnotU during enumeration throws
            // InvalidOperationException.
            if (this.mKnotU != null)
                {
                foreach (double p in this.mKnotU) yield return p;
                }
            yield break;
            }

        /// <summary>
        /// Method AddKnotV adds a knot in V direction.
        /// </summary>
        /// <param name="knotV">knot in V direction</param>
        /// <returns>true, if successfull; false otherwise</returns>
        public bool AddKnotV(double knotV)
            {
            // V knots are stored in call order without sorting or duplicate checks.
            if (this.mKnotV == null) this.mKnotV = new List<double>();
            this.mKnotV.Add(knotV);
            return true;
            }

        /// <summary>
        /// Method GetKnotVCount returns the number of knots in V direction.
        /// </summary>
        /// <returns>number of knots in V direction</returns>
        public int GetKnotVCount()
            {
            if (this.mKnotV != null) return mKnotV.Count;
            return 0;
            }

        /// <summary>
        /// Method KnotVs returns the knots in V direction.
        /// </summary>
        /// <returns>enumeration of knots in V direction</returns>
        public IEnumerable<double> KnotVs()
            {
            // Evaluation is deferred, and AddKnotV during enumeration throws
            // InvalidOperationException.
            if (this.mKnotV != null)
                {
                foreach (double p in this.mKnotV) yield return p;
                }
            yield break;
            }

        /// <summary>
        /// Method ValidateConstruction validates a bspline surface instance.
        /// </summary>
        /// <returns>always true</returns>
        public bool ValidateConstruction()
            {
            // No field is inspected, so true does not mean the counts, orders and lists agree.
            return true;
            }

            #endregion

            #region Dynamic Dispatch

        /// <summary>
        /// Dispatches this bspline surface to the given handler.
        /// </summary>
        public override void DispatchToDDHandler(AbstractDDHandler handler)
            {
            // The cast fixes the argument's static type, so compile-time overload resolution picks
            // the DDHandle taking IBsplineSurface. A null handler throws NullReferenceException.
            handler.DDHandle(this as IBsplineSurface);
            }

            #endregion

            #region IBsplineSurfaceGetIndexedData

        /// <summary>
        /// Method TryGetControlPoint tries to get the control point of the specified index.
        /// </summary>
        /// <param name="index">index of the control point</param>
        /// <param name="value">control point, if found; the first control point otherwise(given index &lt; 0); the last control point otherwise(given index &gt;= pole count); zero if there are none</param>
        /// <returns>true, if a valid index is given; false otherwise</returns>
        public bool TryGetControlPoint(int index, out DPoint3d value)
            {
            // A list that was never added to gives a default point and false. The clamping below
            // only applies once at least one point exists.
            if (this.mControlPoint == null)
                {
                value = new DPoint3d();
                return false;
                }
            int count = (this.mControlPoint != null) ? this.mControlPoint.Count : 0;
            // An index outside the list still fills value with the nearest end point but returns
            // false, so callers must test the result rather than the value. With 3 points, index
            // -1 yields point 0 and index 5 yields point 2, both with false.
            if (index < 0)
                {
                value = new DPoint3d();
                if (count > 0) value = this.mControlPoint[0];
                return false;
                }
            if (index >= count)
                {
                value = new DPoint3d();
                if (count > 0) value = this.mControlPoint[count - 1];
                return false;
                }
            value = this.mControlPoint[index];
            return true;
            }

        /// <summary>
        /// Method TrySetControlPoint tries to set the control point of the specified index.
        /// </summary>
        /// <param name="index">index of the control point</param>
        /// <param name="value">control point value</param>
        /// <returns>true, if successful; false otherwise</returns>
        public bool TrySetControlPoint(int index, DPoint3d value)
            {
            // This only replaces an existing entry and never grows the list, so each index must
            // first be created through AddControlPoint. An index equal to Count returns false.
            if ((this.mControlPoint != null) && (0 <= index) && (index < this.mControlPoint.Count))
                {
                this.mControlPoint[index] = value;
                return true;
                }
            return false;
            }

        /// <summary>
        /// Method TryGetWeight tries to get the weight of the specified index.
        /// </summary>
        /// <param name="index">index of the weight</param>
        /// <param name="value">weight, if found; the first weight otherwise(given index &lt; 0); the last weight otherwise(given index &gt;= weight count); zero if there are none</param>
        /// <returns>true, if a valid index is given; false otherwise</returns>
        public bool TryGetWeight(int index, out double value)
            {
            if (this.mWeight == null)
                {
                value = 0.0;
                return false;
                }
            int count = (this.mWeight != null) ? this.mWeight.Count : 0;
            // Same clamping as TryGetControlPoint. With weights {1.0, 0.5}, index 7 gives 0.5 and
            // false.
            if (index < 0)
                {
                value = 0.0;
                if (count > 0) value = this.mWeight[0];
                return false;
                }
            if (index >= count)
                {
                value = 0.0;
                if (count > 0) value = this.mWeight[count - 1];
                return false;
                }
            value = this.mWeight[index];
            return true;
            }

        /// <summary>
        /// Method TrySetWeight tries to set the weight of the specified index.
        /// </summary>
        /// <param name="index">index of the weight</param>
        /// <param name="value">weight value</param>
        /// <returns>true, if successful; false otherwise</returns>
        public bool TrySetWeight(int index, double value)
            {
            // As with control points, only weights already added can be replaced. AddWeight is the
            // only way to extend the list.
            if ((this.mWeight != null) && (0 <= index) && (index < this.mWeight.Count))
                {
                this.mWeight[index] = value;
                return true;
                }
            return false;
            }

        /// <summary>
        /// Method TryGetKnotU tries to get the U knot of the specified index.
        /// </summary>
        /// <param name="index">index of the U knot</param>
        /// <param name="value">U knot, if found; the first U knot otherwise(given index &lt; 0); the last U knot otherwise(given index &gt;= U knot count); zero if there are none</param>
        /// <returns>true, if a valid index is given; false otherwise</returns>
        public bool TryGetKnotU(int index, out double value)
            {
            if (this.mKnotU == null)
                {
                value = 0.0;
                return false;
                }
            int count = (this.mKnotU != null) ? this.mKnotU.Count : 0;
            // Same clamping rule. With U knots {0, 0, 1, 1}, index -2 gives 0 and false, and index
            // 4 gives 1 and false.
            if (index < 0)
                {
                value = 0.0;
                if (count > 0) value = this.mKnotU[0];
                return false;
                }
            if (index >= count)
                {
                value = 0.0;
                if (count > 0) value = this.mKnotU[count - 1];
                return false;
                }
            value = this.mKnotU[index];
            return true;
            }

        /// <summary>
        /// Method TrySetKnotU tries to set the U knot of the specified index.
        /// </summary>
        /// <param name="index">index of the U knot</param>
        /// <param name="value">U knot value</param>
        /// <returns>true, if successful; false otherwise</returns>
        public bool TrySetKnotU(int index, double value)
            {
            // Only existing U knots can be replaced. AddKnotU extends the list.
            if ((this.mKnotU != null) && (0 <= index) && (index < this.mKnotU.Count))
                {
                this.mKnotU[index] = value;
                return true;
                }
            return false;
            }

        /// <summary>
        /// Method TryGetKnotV tries to get the V knot of the specified index.
        /// </summary>
        /// <param name="index">index of the V knot</param>
        /// <param name="value">V knot, if found; the first V knot otherwise(given index &lt; 0); the last V knot otherwise(given index &gt;= V knot count); zero if there are none</param>
        /// <returns>true, if a valid index is given; false otherwise</returns>
        public bool TryGetKnotV(int index, out double value)
            {
            if (this.mKnotV == null)
                {
                value = 0.0;
                return false;
                }
            int count = (this.mKnotV != null) ? this.mKnotV.Count : 0;
            // Same clamping rule as the U knots, applied to the V list.
            if (index < 0)
                {
                value = 0.0;
                if (count > 0) value = this.mKnotV[0];
                return false;
                }
            if (index >= count)
                {
                value = 0.0;
                if (count > 0) value = this.mKnotV[count - 1];
                return false;
                }
            value = this.mKnotV[index];
            return true;
            }

        /// <summary>
        /// Method TrySetKnotV tries to set the V knot of the specified index.
        /// </summary>
        /// <param name="index">index of the V knot</param>
        /// <param name="value">V knot value</param>
        /// <returns>true, if successful; false otherwise</returns>
        public bool TrySetKnotV(int index, double value)
            {
            // Only existing V knots can be replaced. AddKnotV extends the list.
            if ((this.mKnotV != null) && (0 <= index) && (index < this.mKnotV.Count))
                {
                this.mKnotV[index] = value;
                return true;
                }
            return false;
            }

            #endregion
        }
    }
