/*
 * Holds the raw data of a rational B-spline curve: an order, a closed flag, and separate lists of
 * control points, weights and knots. The lists are filled by append calls and read back by count,
 * by enumeration or by index. Each list is created lazily on its first Add call, and every reader
 * treats a list that was never created as empty. Indexed reads and writes go through Try methods
 * that return false on a bad index instead of throwing, so a caller builds the curve by appending
 * and then adjusts entries in place. The class computes no geometry itself; DispatchToDDHandler
 * hands the object to a handler as an IBsplineCurve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.GeometryNET;



namespace Bentley.GeometryNET.Common
{
    /// <summary>
    /// A general non-uniform rational b-spline curve.
    /// </summary>
    [Serializable]
    public class BsplineCurve : NullGeometry, IBsplineCurveConstruction, IBsplineCurveGetIndexedData, IBsplineCurveSetIndexedData
    {
        /// <summary>
        /// Stored exactly as passed to SetOrder, with no range check, and it reads as 0 until
        /// SetOrder is called because the field starts at its default.
        /// </summary>
        int mOrder;
        bool mClosed;
        /// <summary>
        /// Null until the first AddControlPoint; GetControlPointCount returns 0, ControlPoints
        /// yields nothing and TryGetControlPoint returns false while it is null.
        /// </summary>
        List<DPoint3d> mControlPoint;
        /// <summary>
        /// Filled only through AddWeight and edited through TrySetWeight; nothing in this class
        /// ties its length to the control point count.
        /// </summary>
        List<double> mWeight;
        List<double> mKnot;

        /// <summary>
        /// Constructor
        /// </summary>
        public BsplineCurve()
        {
        }

        /// <summary>
        /// Gets Order of thie B-spline
        /// </summary>
        /// <returns>Order of B-spline</returns>
        public int GetOrder()  
            { 
            return mOrder;
            }
        /// <summary>
        ///  Set Order of thie B-spline
        /// </summary>
        /// <param name="order">Order of B-spline</param>
        /// <returns>true</returns>
        public bool SetOrder( int order)  
            { 
            // Any int is accepted, including zero or negative values, and true is returned
            // regardless.
            this.mOrder = order;
            return true;
            }
        /// <summary>
        /// GetClosed
        /// </summary>
        /// <returns>Closed information</returns>
        public bool GetClosed()  
            { 
            return mClosed;
            }
        /// <summary>
        ///  SetClosed
        /// </summary>
        /// <returns>true</returns>
        public bool SetClosed( bool closed)  
            { 
            this.mClosed = closed;
            return true;
            }
        /// <summary>
        ///  AddControlPoint
        /// </summary>
        /// <param name="controlPoint">point to be added</param>
        /// <returns>true</returns>
        public bool AddControlPoint( DPoint3d controlPoint)  
        { 
        // The list is created on first use, so a curve that never receives points keeps a null
        // list; later calls append in call order, which is the order that TryGetControlPoint
        // indexes.
        if ( this.mControlPoint == null )
          {
          this.mControlPoint = new List<DPoint3d> ();
          }
        this.mControlPoint.Add ( controlPoint);
        return true;
        }       
        /// <summary>
        ///  ControlPointCount
        /// </summary>
        /// <returns>Control point count</returns>
        public int GetControlPointCount()  
            {
            if ( this.mControlPoint != null)
                return this.mControlPoint.Count;               
            return 0;
            }
        /// <summary>
        ///   ControlPoints
        /// </summary>
        public IEnumerable <DPoint3d> ControlPoints()    
            {
            // Because this is an iterator, the null check runs when enumeration starts, not when
            // ControlPoints is called; adding a point while a foreach over it is still running
            // makes the List enumerator throw InvalidOperationException.
            if ( this.mControlPoint != null)
                {
                foreach ( var controlPoint in this.mControlPoint)
                    yield return controlPoint;
                }
            }           
        /// <summary>
        ///  AddWeight
        /// </summary>
        /// <param name="weight">Weight of the curve</param>
        /// <returns>True</returns>
        public bool AddWeight( double weight)  
        { 
        if ( this.mWeight == null )
          {
          this.mWeight = new List<double> ();
          }
        this.mWeight.Add ( weight);
        return true;
        }
        /// <summary>
        ///  WeightCount
        /// </summary>
        /// <returns>Weight count</returns>
        public int GetWeightCount()  
            {
            if ( this.mWeight != null)
                return this.mWeight.Count;               
            return 0;
            }         
        /// <summary>
        ///   Weights
        /// </summary>
        /// <returns>Curve weights</returns>
        public IEnumerable <double>  Weights()    
            {
            if ( this.mWeight != null)
                {
                foreach ( var weight in this.mWeight)
                    yield return weight;
                }
            }           
        /// <summary>
        ///  AddKnot
        /// </summary>
        /// <param name="knot">Knot</param>
        /// <returns>true</returns>
        public bool AddKnot( double knot)  
        { 
        // Knots are appended without sorting or duplicate checks, so adding 0.0 three times stores
        // three entries.
        if ( this.mKnot == null )
          {
          this.mKnot = new List<double> ();
          }
        this.mKnot.Add ( knot);
        return true;
        }
        /// <summary>
        ///  KnotCount
        /// </summary>
        /// <returns>Knot Count</returns>
        public int GetKnotCount()  
            {
            if ( this.mKnot != null)
                return this.mKnot.Count;               
            return 0;
            }
        /// <summary>
        ///   Knots
        /// </summary>
        /// <returns>Knots</returns>
        public IEnumerable <double>  Knots()    
            {
            if ( this.mKnot != null)
                {
                foreach ( var k in this.mKnot)
                    yield return k;
                }
            }           
        public bool ValidateConstruction()  
            {
            
            return true;
            }
    

        /// <inheritdoc />
        public override void DispatchToDDHandler(AbstractDDHandler handler)
            {
            // The cast selects the handler's IBsplineCurve overload at compile time, so the
            // handler receives this object through that interface.
            handler.DDHandle((IBsplineCurve)this);
            }
    /// <inheritdoc />
    public bool TryGetControlPoint (int index, out DPoint3d value)
     {
     // A curve with no points yields a default DPoint3d and false.
     if (mControlPoint == null)
        {
        value = new DPoint3d ();
        return false;
        }
     int n = mControlPoint.Count;
     // An out-of-range index still fills value with the nearest end entry but reports false. With
     // 3 points, index -1 gives point 0 and index 5 gives point 2, both returning false; only
     // indices 0 to 2 return true.
     if (index < 0)
        {
        value = new DPoint3d ();
        if (n > 0)
            {
            value = mControlPoint[0];
            }
        return false;
        }
     if (index >= n)
        {
        value = new DPoint3d ();
        if (n > 0)
            {
            value = mControlPoint[n - 1];
            }
        return false;
        }

   value = mControlPoint[index];
    return true;
    }
    /// <inheritdoc />   
    public bool TrySetControlPoint (int index, DPoint3d value)
    {
        // This only overwrites an existing slot and never grows the list, so an index equal to
        // Count fails and AddControlPoint is the only way to append. The null test comes first so
        // that Count is never read on a null list.
        if (mControlPoint != null
            && 0 <= index && index < mControlPoint.Count)
            {
            mControlPoint[index] = value;
            return true;
            }
          return false;
      }
    /// <inheritdoc />
    public bool TryGetWeight (int index, out double value)
     {
     // Uses the same clamping as TryGetControlPoint, with 0.0 as the default when the list is null
     // or empty.
     if (mWeight == null)
        {
        value = 0.0;
        return false;
        }
     int n = mWeight.Count;
     if (index < 0)
        {
        value = 0.0;
        if (n > 0)
            {
            value = mWeight[0];
            }
        return false;
        }
     if (index >= n)
        {
        value = 0.0;
        if (n > 0)
            {
            value = mWeight[n - 1];
            }
        return false;
        }

   value = mWeight[index];
    return true;
    }
    /// <inheritdoc />   
    public bool TrySetWeight (int index, double value)
    {
        if (mWeight != null
            && 0 <= index && index < mWeight.Count)
            {
            mWeight[index] = value;
            return true;
            }
          return false;
      }
    /// <inheritdoc />
    public bool TryGetKnot (int index, out double value)
     {
     if (mKnot == null)
        {
        value = 0.0;
        return false;
        }
     int n = mKnot.Count;
     if (index < 0)
        {
        value = 0.0;
        if (n > 0)
            {
            value = mKnot[0];
            }
        return false;
        }
     if (index >= n)
        {
        value = 0.0;
        if (n > 0)
            {
            value = mKnot[n - 1];
            }
        return false;
        }

   value = mKnot[index];
    return true;
    }
    /// <inheritdoc />   
    public bool TrySetKnot (int index, double value)
    {
        // Replacing a knot does not re-sort the list, so the stored sequence keeps whatever order
        // the caller leaves it in.
        if (mKnot != null
            && 0 <= index && index < mKnot.Count)
            {
            mKnot[index] = value;
            return true;
            }
          return false;
      }
       }
} 
