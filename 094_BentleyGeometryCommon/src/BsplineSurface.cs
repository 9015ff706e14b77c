/*
 * Holds the defining data of a B-spline surface: order, closure flag and control-point count for
 * each of the U and V directions, plus lists of control points, weights and U and V knots. The
 * scalar setters store any value and report true. The lists start as null and are created on the
 * first Add call; each Add then appends at the end, so entries must be supplied in their final
 * order. Count methods and enumerators treat a null list as empty, and the stored control-point
 * counts are kept apart from the list lengths, with nothing here checking that they agree.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Bentley.Geometry;

namespace Bentley.Geometry.Common
{
/// <summary>
/// A surface of Bspline form, with knot vector, control points, and optional weights.
/// </summary>
[Serializable]
public partial class BsplineSurface : NullGeometry, IBsplineSurfaceConstruction
    {

    private int mOrderU;
    private bool mClosedU;
    /// <summary>
    /// This count is set independently of how many points were added to mControlPoint.
    /// </summary>
    private int mNumUControlPoint;
    private int mOrderV;
    private bool mClosedV;
    private int mNumVControlPoint;
    /// <summary>
    /// These lists stay null until the matching Add method runs, and the index accessors report
    /// failure on null.
    /// </summary>
    private List<DPoint3d> mControlPoint;
    private List<double> mWeight;
    private List<double> mKnotU;
    private List<double> mKnotV;

    /// <summary>
    /// Constructor
    /// </summary>
    public BsplineSurface()
        {
        }
    public int GetOrderU()
        {
        return mOrderU;
        }
    public bool SetOrderU(int orderU)
        {
        this.mOrderU = orderU;
        return true;
        }
    public bool GetClosedU()
        {
        return this.mClosedU;
        }
    public bool SetClosedU(bool closedU)
        {
        this.mClosedU = closedU;
        return true;
        }
    public int GetNumUControlPoint()
        {
        return this.mNumUControlPoint;
        }
    public bool SetNumUControlPoint(int numUControlPoint)
        {
        this.mNumUControlPoint = numUControlPoint;
        return true;
        }
    public int GetOrderV()
        {
        return this.mOrderV;
        }
    public bool SetOrderV(int orderV)
        {
        this.mOrderV = orderV;
        return true;
        }
    public bool GetClosedV()
        {
        return this.mClosedV;
        }
    public bool SetClosedV(bool closedV)
        {
        this.mClosedV = closedV;
        return true;
        }
    public int GetNumVControlPoint()
        {
        return this.mNumVControlPoint;
        }
    public bool SetNumVControlPoint(int numVControlPoint)
        {
        this.mNumVControlPoint = numVControlPoint;
        return true;
        }
    /// <summary>
    /// Appends in call order, and the position in the list is the index later used by
    /// TryGetControlPoint and TrySetControlPoint.
    /// </summary>
    public bool AddControlPoint(DPoint3d controlPoint)
        {
        if (null == mControlPoint)
            this.mControlPoint = new List<DPoint3d>();
        this.mControlPoint.Add(controlPoint);
        return true;
        }
    public int GetControlPointCount()
        {
        if (null != mControlPoint)
            return this.mControlPoint.Count;
        return 0;
        }
    /// <summary>
    /// As an iterator method, the null check and reads run lazily during enumeration, and adding
    /// points while enumerating makes List&lt;T&gt; throw InvalidOperationException.
    /// </summary>
    public IEnumerable<DPoint3d> ControlPoints()
        {
        if (null != this.mControlPoint)
            foreach (DPoint3d x in this.mControlPoint)
                yield return x;
        }
    /// <summary>
    /// Weights go in a separate list from the points, so nothing here forces one weight per control
    /// point; with no weights added the list stays null and GetWeightCount returns 0.
    /// </summary>
    public bool AddWeight(double weight)
        {
        if (null == mWeight)
            this.mWeight = new List<double>();
        this.mWeight.Add(weight);
        return true;
        }
    public int GetWeightCount()
        {
        if (null != mWeight)
            return this.mWeight.Count;
        return 0;
        }
    public IEnumerable<Double> Weights()
        {
        if (null != this.mWeight)
            foreach (double x in this.mWeight)
                yield return x;
        }
    /// <summary>
    /// Knots are appended as given, with no check that the sequence is non-decreasing.
    /// </summary>
    public bool AddKnotU(double knotU)
        {
        if (null == mKnotU)
            this.mKnotU = new List<double>();
        this.mKnotU.Add(knotU);
        return true;
        }
    public int GetKnotUCount()
        {
        if (null != mKnotU)
            return this.mKnotU.Count;
        return 0;
        }
    public IEnumerable<Double> KnotUs()
        {
        if (null != this.mKnotU)
            foreach (double x in this.mKnotU)
                yield return x;
        }
    public bool AddKnotV(double knotV)
        {
        if (null == mKnotV)
            this.mKnotV = new List<double>();
        this.mKnotV.Add(knotV);
        return true;
        }
    public int GetKnotVCount()
        {
        if (null != mKnotV)
            return this.mKnotV.Count;
        return 0;
        }
    public IEnumerable<Double> KnotVs()
        {
        if (null != this.mKnotV)
            foreach (double x in this.mKnotV)
                yield return x;
        }
    public bool ValidateConstruction()
        {
        return true;
        }

    }
}
