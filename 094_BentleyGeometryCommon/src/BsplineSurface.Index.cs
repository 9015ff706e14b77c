/*
 * Gives index-based read and write access to the four lists held by BsplineSurface: control
 * points, weights, and the U and V knot vectors. Each getter returns true only for an index inside
 * its list. For an index outside it, the getter still fills the out value with the nearest end
 * entry when the list is non-empty: the first entry for a negative index, the last for one that is
 * too large. Callers that ignore the flag therefore get a clamped value. Setters only overwrite
 * existing entries and never grow a list, so entries must first be appended through the Add
 * methods, which also create the lists on first use.
 */
using System;
using System.Xml.Serialization;

using Bentley.Geometry;

namespace Bentley.Geometry.Common
{
/// <summary>
/// A surface of Bspline form, with knot vector, control points, and optional weights.
/// </summary>
public partial class BsplineSurface : IBsplineSurfaceGetIndexedData, IBsplineSurface, IBsplineSurfaceSetIndexedData
    {
    public bool TryGetControlPoint(int index, out DPoint3d value)
        {
        // A list that was never created, because no point has been added yet, yields the default
        // point and false.
        if (null == mControlPoint)
            {
            value = default (DPoint3d);
            return false;
            }
        int n = mControlPoint.Count;
        // For example, with three points, index -1 gives point 0 and false, index 5 gives point 2
        // and false, and index 1 gives point 1 and true.
        if (index < 0)
            {
            value = default (DPoint3d);
            if (n > 0)
                value = this.mControlPoint[0];
            return false;
            }
        if (index >= n)
            {
            value = default(DPoint3d);
            if (n > 0)
                value = this.mControlPoint[n - 1];
            return false;
            }
        value = this.mControlPoint[index];
        return true;
        }
    /// <summary>
    /// Fails without change when the list is null or the index is outside 0..Count-1, so it cannot
    /// be used to append.
    /// </summary>
    public bool TrySetControlPoint(int index, DPoint3d value)
        {
        if (null != mControlPoint && 0 <= index && index < mControlPoint.Count)
            {
            mControlPoint[index] = value;
            return true;
            }
        return false;
        }
    /// <summary>
    /// Uses the same clamping rules as TryGetControlPoint, with 0.0 as the value when the weight
    /// list was never created or is empty.
    /// </summary>
    public bool TryGetWeight(int index, out double value)
        {
        if (null == mWeight)
            {
            value = 0.0;
            return false;
            }
        int n = mWeight.Count;
        if (index < 0)
            {
            value = 0.0;
            if (n > 0)
                value = this.mWeight[0];
            return false;
            }
        if (index >= n)
            {
            value = 0.0;
            if (n > 0)
                value = this.mWeight[n - 1];
            return false;
            }
        value = this.mWeight[index];
        return true;
        }
    public bool TrySetWeight(int index, double value)
        {
        if (null != mWeight && 0 <= index && index < mWeight.Count)
            {
            mWeight[index] = value;
            return true;
            }
        return false;
        }
    /// <summary>
    /// Uses the same clamping on the U knot vector: for knots 0,0,1,1, index 7 gives 1 and false.
    /// </summary>
    public bool TryGetKnotU(int index, out double value)
        {
        if (null == mKnotU)
            {
            value = 0.0;
            return false;
            }
        int n = mKnotU.Count;
        if (index < 0)
            {
            value = 0.0;
            if (n > 0)
                value = this.mKnotU[0];
            return false;
            }
        if (index >= n)
            {
            value = 0.0;
            if (n > 0)
                value = this.mKnotU[n - 1];
            return false;
            }
        value = this.mKnotU[index];
        return true;
        }
    public bool TrySetKnotU(int index, double value)
        {
        if (null != mKnotU && 0 <= index && index < mKnotU.Count)
            {
            mKnotU[index] = value;
            return true;
            }
        return false;
        }
    /// <summary>
    /// Applies the same rules to the V knot vector, which is stored and counted independently of
    /// the U knots.
    /// </summary>
    public bool TryGetKnotV(int index, out double value)
        {
        if (null == mKnotV)
            {
            value = 0.0;
            return false;
            }
        int n = mKnotV.Count;
        if (index < 0)
            {
            value = 0.0;
            if (n > 0)
                value = this.mKnotV[0];
            return false;
            }
        if (index >= n)
            {
            value = 0.0;
            if (n > 0)
                value = this.mKnotV[n - 1];
            return false;
            }
        value = this.mKnotV[index];
        return true;
        }
    public bool TrySetKnotV(int index, double value)
        {
        if (null != mKnotV && 0 <= index && index < mKnotV.Count)
            {
            mKnotV[index] = value;
            return true;
            }
        return false;
        }

    }
}
