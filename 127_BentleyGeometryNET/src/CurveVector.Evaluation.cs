// CurveVector and CurvePrimitive members in the form the ISM graphics producers (200) call: copy, transform,
// range, start/end and fraction evaluation, over the line, line-string, arc and child-vector primitives.
using System;
using System.Collections.Generic;

namespace Bentley.GeometryNET
{
public partial class CurvePrimitive
    {
    /// <summary>The point and the (unnormalized) tangent at a fraction of the primitive; a line string by its length.</summary>
    public bool FractionToPoint (double fraction, out DPoint3d point, out DVector3d tangent)
        {
        DSegment3d segment;
        DEllipse3d arc;
        List<DPoint3d> points = new List<DPoint3d> ();
        point = new DPoint3d ();
        tangent = new DVector3d ();
        if (TryGetLine (out segment))
            {
            point = DPoint3d.Interpolate (segment.StartPoint, fraction, segment.EndPoint);
            tangent = new DVector3d (segment.StartPoint, segment.EndPoint);
            return true;
            }
        if (TryGetArc (out arc))
            {
            point = arc.PointAtFraction (fraction, out tangent);
            return true;
            }
        if (!TryGetLineString (points) || points.Count < 2)
            return false;
        double total = 0.0;
        for (int i = 1; i < points.Count; i++)
            total += points[i - 1].Distance (points[i]);
        double wanted = fraction * total;
        for (int i = 1; i < points.Count; i++)
            {
            double length = points[i - 1].Distance (points[i]);
            if (wanted <= length || i == points.Count - 1)
                {
                point = DPoint3d.Interpolate (points[i - 1], length > 0.0 ? wanted / length : 0.0, points[i]);
                tangent = new DVector3d (points[i - 1], points[i]);
                return true;
                }
            wanted -= length;
            }
        return false;
        }

    /// <summary>A copy of the primitive moved by the transform; null for a kind it does not hold.</summary>
    internal CurvePrimitive CloneTransformed (ref DTransform3d transform)
        {
        DSegment3d segment;
        DEllipse3d arc;
        List<DPoint3d> points = new List<DPoint3d> ();
        if (TryGetLine (out segment))
            return CreateLine (transform * segment);
        if (TryGetArc (out arc))
            return CreateArc (transform * arc);
        if (TryGetLineString (points))
            {
            for (int i = 0; i < points.Count; i++)
                points[i] = transform * points[i];
            return CreateLineString (points);
            }
        return null;
        }

    /// <summary>Extends the range by the primitive's points (an arc by points along it).</summary>
    public bool GetRange (out DRange3d range)
        {
        range = DRange3d.NullRange;
        DEllipse3d arc;
        List<DPoint3d> points = new List<DPoint3d> ();
        if (TryGetArc (out arc))
            {
            for (int i = 0; i <= 64; i++)
                range.Extend (arc.PointAtFraction (i / 64.0));
            return true;
            }
        DPoint3d point;
        DVector3d tangent;
        if (TryGetLineString (points))
            range.Extend (points);
        else if (FractionToPoint (0.0, out point, out tangent))
            {
            range.Extend (point);
            FractionToPoint (1.0, out point, out tangent);
            range.Extend (point);
            }
        else
            return false;
        return true;
        }
    }

public partial class CurveVector
    {
    /// <summary>A deep copy.</summary>
    public unsafe CurveVector Clone ()
        {
        return CreateStrongTypeFromNativeCurveVector (Bentley.CurveVector.Clone (m_native), CreateAction.Capture) ?? new CurveVector (Bentley.CurveVector.Clone (m_native));
        }

    /// <summary>Sets the boundary type (for example to close an open path whose ends meet).</summary>
    public unsafe void SetBoundaryType (CurveVector.BoundaryType boundaryType)
        {
        Bentley.CurveVector.SetBoundaryType (m_native, (int)boundaryType);
        }

    /// <summary>Moves every line, line string and arc of the vector by the transform.</summary>
    public void Transform (ref DTransform3d transform)
        {
        List<CurvePrimitive> moved = new List<CurvePrimitive> ();
        foreach (CurvePrimitive primitive in this)
            moved.Add (primitive.CloneTransformed (ref transform) ?? primitive);
        Clear ();
        foreach (CurvePrimitive primitive in moved)
            Add (primitive);
        }

    /// <summary>The range of all primitives; false when none gives one.</summary>
    public bool GetRange (out DRange3d range)
        {
        range = DRange3d.NullRange;
        bool any = false;
        foreach (CurvePrimitive primitive in this)
            {
            DRange3d primitiveRange;
            if (!primitive.GetRange (out primitiveRange))
                continue;
            range.Extend (primitiveRange.Low);
            range.Extend (primitiveRange.High);
            any = true;
            }
        return any;
        }

    /// <summary>Start of the first primitive and end of the last.</summary>
    public bool GetStartEnd (out DPoint3d start, out DPoint3d end)
        {
        DVector3d startTangent, endTangent;
        return GetStartEnd (out start, out end, out startTangent, out endTangent);
        }

    /// <summary>Start and end points, and the tangents there.</summary>
    public bool GetStartEnd (out DPoint3d start, out DPoint3d end, out DVector3d startTangent, out DVector3d endTangent)
        {
        end = new DPoint3d ();
        endTangent = new DVector3d ();
        if (0 == Count || !GetAt (0).FractionToPoint (0.0, out start, out startTangent))
            {
            start = new DPoint3d ();
            startTangent = new DVector3d ();
            return false;
            }
        return GetAt (Count - 1).FractionToPoint (1.0, out end, out endTangent);
        }

    /// <summary>Start point of the first primitive.</summary>
    public bool GetStartPoint (out DPoint3d start)
        {
        DPoint3d end;
        return GetStartEnd (out start, out end);
        }
    }
}
