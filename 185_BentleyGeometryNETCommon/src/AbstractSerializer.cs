using System;
using Bentley.Collections;

namespace Bentley.GeometryNET.Common
{
/// <summary>
/// An abstract base class that extends AbstractHandler and supplies
/// missing piecewise serialize methods for each high level class.
/// </summary>
public abstract class AbstractSerializer : AbstractHandler<bool, IExtendedParameters, string>
    {
    /// <summary>
    /// Serialize LoopType value LoopType.None, LoopType.Outer,
    /// or LoopType.Hole, as the sole content of an element.
    /// </summary>
    protected abstract void SerializeMember(LoopType value, IExtendedParameters xparams, string memberName);

    /// <summary>
    /// Serialize the DPoint2d value as the sole content of an element.
    /// </summary>
    protected abstract void SerializeMember(DPoint2d value, IExtendedParameters xparams, string memberName);

    /// <summary>
    /// Serialize the DVector2d value as the sole content of an element.
    /// </summary>
    protected abstract void SerializeMember(DVector2d value, IExtendedParameters xparams, string memberName);

    /// <summary>
    /// Serialize the DVector3d value as the sole content of an element.
    /// </summary>
    protected abstract void SerializeMember(DVector3d value, IExtendedParameters xparams, string memberName);

    /// <summary>
    /// Serialize the DTransform3d value as the sole content of an element.
    /// </summary>
    protected abstract void SerializeMember(DTransform3d value, IExtendedParameters xparams, string memberName);

    /// <summary>
    /// Serialize the Angle value as the sole content of an element.
    /// </summary>
    protected abstract void SerializeMember(Angle value, IExtendedParameters xparams, string memberName);

    /// <summary>
    /// Serialize the string value, as the sole content of an element.
    /// </summary>
    protected abstract void SerializeMember(String value, IExtendedParameters xparams, string memberName);

    /// <summary>
    /// Serialize the value, as the sole content of an element.
    /// </summary>
    protected abstract void SerializeMember(double value, IExtendedParameters xparams, string memberName);

    /// <summary>
    /// Serialize a member.
    /// </summary>
    protected abstract void SerializeMember(int value, IExtendedParameters xparams, string memberName);

    /// <summary>
    /// Serialize the bool value, as the sole content of an element.
    /// </summary>
    protected abstract void SerializeMember(bool value, IExtendedParameters xparams, string memberName);

    /// <summary>
    /// Serialize the DPoint3d value as the sole content of an element.
    /// </summary>
    protected abstract void SerializeMember(DPoint3d value, IExtendedParameters xparams, string memberName);

    /// <summary>
    /// Serialize the Placement value as an element with its members as
    /// content of that element.
    /// </summary>
    protected abstract void SerializeMember(IPlacement value, IExtendedParameters xparams, string memberName);

    /// <summary>
    /// Serializes an IGeometry reference as an element with content
    /// consistent with the type of the referenced geometry.
    /// </summary>
    protected abstract void SerializeMember(IGeometry g, IExtendedParameters xparams, string memberName);

    /// <summary>
    /// Starts the member enumeration.
    /// </summary>
    protected abstract void StartEnumeration(string memberName, IExtendedParameters xparams);

    /// <summary>
    /// Ends the member enumeration.
    /// </summary>
    protected abstract void EndEnumeration(string memberName, IExtendedParameters xparams);

    /// <summary>
    /// Starts an object.
    /// </summary>
    protected abstract bool StartObject(IGeometry g, IExtendedParameters xparams, string name);

    /// <summary>
    /// Ends an object.
    /// </summary>
    protected abstract void EndObject(IGeometry g, IExtendedParameters xparams, string name);

    /// <summary>
    /// Piecewise serializer for the IPointChain type.
    /// </summary>
    /// <param name="g">IPointChain instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(IPointChain g, IExtendedParameters xparams, string nameInContext)
        {
        // The object element is opened only when StartObject returns true. On false, no member and
        // no EndObject is written, yet the method still returns true. The element name is always
        // the fixed type name "PointChain"; nameInContext is never used for it.
        if (StartObject(g, xparams, "PointChain"))
            {
            // An empty chain writes no "Point" enumeration at all, not an empty pair of start and
            // end markers. Output for zero points is just the object start and end.
            if (g != null && g.GetPointCount() > 0)
                {
                // StartEnumeration and EndEnumeration must stay paired with the same name around
                // the loop. A subclass that nests output would otherwise be left unbalanced.
                StartEnumeration("Point", xparams);
                foreach (ISinglePoint p in g.Points())
                    {
                    // Each point goes through the IGeometry overload with a null member name. The
                    // item's own element comes from the handler of its runtime type, not from a
                    // member label.
                    SerializeMember(p, xparams, null);
                    }
                EndEnumeration("Point", xparams);
                }
            EndObject(g, xparams, "PointChain");
            }
        // Every Handle override here returns true, including when StartObject declined the object.
        // A caller cannot tell from the result whether anything was written.
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the ISharedGroupInstance type.
    /// </summary>
    /// <param name="g">ISharedGroupInstance instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(ISharedGroupInstance g, IExtendedParameters xparams, string nameInContext)
        {
        // The order below (name, then transform) is the order of the output elements. Reordering
        // these calls changes the written structure.
        if (StartObject(g, xparams, "SharedGroupInstance"))
            {
            String sharedGroupName = g.GetSharedGroupName();
            SerializeMember(sharedGroupName, xparams, "SharedGroupName");

            // The transform is written as a plain value member, not as a nested geometry object.
            DTransform3d transform = g.GetTransform();
            SerializeMember(transform, xparams, "Transform");

            //nameInContext ignored
            EndObject(g, xparams, "SharedGroupInstance");
            }
        return true;
        }


    /// <summary>
    /// Piecewise serializer for the ITransformedGeometry type.
    /// </summary>
    /// <param name="g">ITransformedGeometry instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(ITransformedGeometry g, IExtendedParameters xparams, string nameInContext)
        {
        // The transform is written before the nested geometry. A reader of this output sees the
        // transform first.
        if (StartObject(g, xparams, "TransformedGeometry"))
            {
            DTransform3d transform = g.GetTransform();
            SerializeMember(transform, xparams, "Transform");

            // The nested geometry is written through the IGeometry overload under the member name
            // "Geometry". Its element content follows the referenced geometry's own type.
            IGeometry geometry = g.GetGeometry();
            SerializeMember(geometry, xparams, "Geometry");

            //nameInContext ignored
            EndObject(g, xparams, "TransformedGeometry");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the ICoordinate type.
    /// </summary>
    /// <param name="g">ICoordinate instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(ICoordinate g, IExtendedParameters xparams, string nameInContext)
        {
        // A coordinate has one member, the point, written under the name "xyz". The same name is
        // used for points inside lists elsewhere in this class.
        if (StartObject(g, xparams, "Coordinate"))
            {
            DPoint3d point;
            g.GetCoordinate(out point);
            SerializeMember(point, xparams, "xyz");
            EndObject(g, xparams, "Coordinate");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the ISingleLineText type.
    /// </summary>
    /// <param name="g">ISingleLineText instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(ISingleLineText g, IExtendedParameters xparams, string nameInContext)
        {
        // All six values come from one out-parameter call and are written in that same order.
        // Placement is a nested element; the rest are single-value elements.
        if (StartObject(g, xparams, "SingleLineText"))
            {
            IPlacement placement;
            String textString;
            String fontName;
            Double characterXSize;
            Double characterYSize;
            Int32 justification;
            // The justification is written as a raw Int32 code. No mapping to names happens here.
            g.GetSingleLineText(out placement, out textString, out fontName, out characterXSize, out characterYSize, out justification);
            SerializeMember(placement, xparams, "placement");
            SerializeMember(textString, xparams, "textString");
            SerializeMember(fontName, xparams, "fontName");
            SerializeMember(characterXSize, xparams, "characterXSize");
            SerializeMember(characterYSize, xparams, "characterYSize");
            SerializeMember(justification, xparams, "justification");
            EndObject(g, xparams, "SingleLineText");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the IVector type.
    /// </summary>
    /// <param name="g">IVector instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(IVector g, IExtendedParameters xparams, string nameInContext)
        {
        // The base point is written under "xyz", the same name Coordinate uses, followed by the
        // direction under "vector".
        if (StartObject(g, xparams, "Vector"))
            {
            DPoint3d point;
            DVector3d vector;
            g.GetVector(out point, out vector);
            SerializeMember(point, xparams, "xyz");
            SerializeMember(vector, xparams, "vector");
            EndObject(g, xparams, "Vector");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the ICurveReference type.
    /// </summary>
    /// <param name="g">ICurveReference instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(ICurveReference g, IExtendedParameters xparams, string nameInContext)
        {
        // The reversed flag is written before the parent curve, so the flag precedes the curve it
        // applies to in the output.
        if (StartObject(g, xparams, "CurveReference"))
            {
            bool reversed = g.GetReversed();
            SerializeMember(reversed, xparams, "Reversed");

            // The parent curve is written as a nested IGeometry element. A deep chain of
            // references yields correspondingly deep nesting.
            ICurve parentCurve = g.GetParentCurve();
            SerializeMember(parentCurve, xparams, "ParentCurve");

            //nameInContext ignored
            EndObject(g, xparams, "CurveReference");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the ICurveChain type.
    /// </summary>
    /// <param name="g">ICurveChain instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(ICurveChain g, IExtendedParameters xparams, string nameInContext)
        {
        // The same empty rule applies as for point chains. A chain with no curves writes only the
        // object start and end.
        if (StartObject(g, xparams, "CurveChain"))
            {
            if (g != null && g.GetCurveCount() > 0)
                {
                StartEnumeration("Curve", xparams);
                // Each curve is written with a null member name, so its element is named by its
                // own type handler.
                foreach (IPrimitiveCurve p in g.Curves())
                    {
                    SerializeMember(p, xparams, null);
                    }
                EndEnumeration("Curve", xparams);
                }
            EndObject(g, xparams, "CurveChain");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the IBsplineCurve type.
    /// </summary>
    /// <param name="g">IBsplineCurve instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(IBsplineCurve g, IExtendedParameters xparams, string nameInContext)
        {
        // Order and Closed are always written, even when every list below is empty.
        if (StartObject(g, xparams, "BsplineCurve"))
            {
            Int32 order = g.GetOrder();
            SerializeMember(order, xparams, "Order");

            bool closed = g.GetClosed();
            SerializeMember(closed, xparams, "Closed");

            // Control points, weights and knots are each an independent enumeration, each skipped
            // when its count is zero. For example, a non-rational curve with zero weights writes
            // no "Weight" enumeration. A reader must not assume all three lists are present.
            if (g != null && g.GetControlPointCount() > 0)
                {
                StartEnumeration("ControlPoint", xparams);
                // Each control point is written under "xyz", so the list is a run of "xyz"
                // elements inside the "ControlPoint" enumeration.
                foreach (DPoint3d p in g.ControlPoints())
                    {
                    SerializeMember(p, xparams, "xyz");
                    }
                EndEnumeration("ControlPoint", xparams);
                }
            if (g != null && g.GetWeightCount() > 0)
                {
                StartEnumeration("Weight", xparams);
                // Weights are written in the same sequence the curve yields them. Pairing with
                // control points is by position only; no count is written alongside.
                foreach (Double p in g.Weights())
                    {
                    SerializeMember(p, xparams, "Weight");
                    }
                EndEnumeration("Weight", xparams);
                }
            // Knots are written as separate doubles under "Knot". No knot count or multiplicity is
            // written, so the list length is the only count a reader gets.
            if (g != null && g.GetKnotCount() > 0)
                {
                StartEnumeration("Knot", xparams);
                foreach (Double p in g.Knots())
                    {
                    SerializeMember(p, xparams, "Knot");
                    }
                EndEnumeration("Knot", xparams);
                }
            EndObject(g, xparams, "BsplineCurve");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the ICircularArc type.
    /// </summary>
    /// <param name="g">ICircularArc instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(ICircularArc g, IExtendedParameters xparams, string nameInContext)
        {
        // The arc is written as placement, radius, start angle and sweep, in that fixed order.
        // Angles use the Angle overload, not plain doubles.
        if (StartObject(g, xparams, "CircularArc"))
            {
            IPlacement placement;
            Double radius;
            Angle startAngle;
            Angle sweepAngle;
            g.GetCircularArc(out placement, out radius, out startAngle, out sweepAngle);
            SerializeMember(placement, xparams, "placement");
            SerializeMember(radius, xparams, "radius");
            SerializeMember(startAngle, xparams, "startAngle");
            SerializeMember(sweepAngle, xparams, "sweepAngle");
            EndObject(g, xparams, "CircularArc");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the ISpiral type.
    /// </summary>
    /// <param name="g">ISpiral instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(ISpiral g, IExtendedParameters xparams, string nameInContext)
        {
        // Both the end-point description (points, bearings, curvatures) and the nested geometry
        // are written. Nothing here checks them against each other.
        if (StartObject(g, xparams, "Spiral"))
            {
            // The spiral type is written as a string exactly as returned, with no validation.
            String spiralType = g.GetSpiralType();
            SerializeMember(spiralType, xparams, "SpiralType");

            DPoint3d starting = g.GetStartPoint();
            SerializeMember(starting, xparams, "StartPoint");

            Angle startBearing = g.GetStartBearing();
            SerializeMember(startBearing, xparams, "StartBearing");

            Double startCurvature = g.GetStartCurvature();
            SerializeMember(startCurvature, xparams, "StartCurvature");

            DPoint3d ending = g.GetEndPoint();
            SerializeMember(ending, xparams, "EndPoint");

            Angle endBearing = g.GetEndBearing();
            SerializeMember(endBearing, xparams, "EndBearing");

            Double endCurvature = g.GetEndCurvature();
            SerializeMember(endCurvature, xparams, "EndCurvature");

            // The nested geometry comes last, after all scalar members.
            IGeometry geometry = g.GetGeometry();
            SerializeMember(geometry, xparams, "Geometry");
            EndObject(g, xparams, "Spiral");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the ITransitionSpiral type.
    /// </summary>
    /// <param name="g">ITransitionSpiral instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(ITransitionSpiral g, IExtendedParameters xparams, string nameInContext)
        {
        // A transition spiral is described by radii and bearings plus active fractions. This
        // differs from ISpiral, which uses end points and curvatures. The two element layouts are
        // not interchangeable.
        if (StartObject(g, xparams, "TransitionSpiral"))
            {
            String spiralType = g.GetSpiralType();
            SerializeMember(spiralType, xparams, "SpiralType");

            IPlacement placement = g.GetPlacement();
            SerializeMember(placement, xparams, "Placement");

            Angle startBearing = g.GetStartBearing();
            SerializeMember(startBearing, xparams, "StartBearing");

            Double startRadius = g.GetStartRadius();
            SerializeMember(startRadius, xparams, "StartRadius");

            Angle endBearing = g.GetEndBearing();
            SerializeMember(endBearing, xparams, "EndBearing");

            Double endRadius = g.GetEndRadius();
            SerializeMember(endRadius, xparams, "EndRadius");

            // The active start and end fractions are written as given. No range such as zero to
            // one is enforced here.
            Double activeStartFraction = g.GetActiveStartFraction();
            SerializeMember(activeStartFraction, xparams, "ActiveStartFraction");

            Double activeEndFraction = g.GetActiveEndFraction();
            SerializeMember(activeEndFraction, xparams, "ActiveEndFraction");

            // As in Spiral, the nested geometry is the final member.
            IGeometry geometry = g.GetGeometry();
            SerializeMember(geometry, xparams, "Geometry");
            EndObject(g, xparams, "TransitionSpiral");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the IPrimitiveCurveReference type.
    /// </summary>
    /// <param name="g">IPrimitiveCurveReference instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(IPrimitiveCurveReference g, IExtendedParameters xparams, string nameInContext)
        {
        // This has the same layout as CurveReference, but the parent is typed as IPrimitiveCurve.
        // It is still written through the IGeometry overload.
        if (StartObject(g, xparams, "PrimitiveCurveReference"))
            {
            bool reversed = g.GetReversed();
            SerializeMember(reversed, xparams, "Reversed");

            IPrimitiveCurve parentCurve = g.GetParentCurve();
            SerializeMember(parentCurve, xparams, "ParentCurve");

            //nameInContext ignored
            EndObject(g, xparams, "PrimitiveCurveReference");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the IEllipticArc type.
    /// </summary>
    /// <param name="g">IEllipticArc instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(IEllipticArc g, IExtendedParameters xparams, string nameInContext)
        {
        // Two radii are written, radiusA then radiusB, between placement and the angles. Swapping
        // them changes which axis a reader assigns each radius to.
        if (StartObject(g, xparams, "EllipticArc"))
            {
            IPlacement placement;
            Double radiusA;
            Double radiusB;
            Angle startAngle;
            Angle sweepAngle;
            g.GetEllipticArc(out placement, out radiusA, out radiusB, out startAngle, out sweepAngle);
            SerializeMember(placement, xparams, "placement");
            SerializeMember(radiusA, xparams, "radiusA");
            SerializeMember(radiusB, xparams, "radiusB");
            SerializeMember(startAngle, xparams, "startAngle");
            SerializeMember(sweepAngle, xparams, "sweepAngle");
            EndObject(g, xparams, "EllipticArc");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the ILineSegment type.
    /// </summary>
    /// <param name="g">ILineSegment instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(ILineSegment g, IExtendedParameters xparams, string nameInContext)
        {
        // A segment is written as exactly two points, "startPoint" then "endPoint", not as a point
        // list.
        if (StartObject(g, xparams, "LineSegment"))
            {
            DPoint3d start;
            DPoint3d end;
            g.GetLineSegment(out start, out end);
            SerializeMember(start, xparams, "startPoint");
            SerializeMember(end, xparams, "endPoint");
            EndObject(g, xparams, "LineSegment");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the ILineString type.
    /// </summary>
    /// <param name="g">ILineString instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(ILineString g, IExtendedParameters xparams, string nameInContext)
        {
        // A line string with zero points writes no "Point" enumeration. The object then has no
        // members at all.
        if (StartObject(g, xparams, "LineString"))
            {
            if (g != null && g.GetPointCount() > 0)
                {
                StartEnumeration("Point", xparams);
                foreach (DPoint3d p in g.Points())
                    {
                    SerializeMember(p, xparams, "xyz");
                    }
                EndEnumeration("Point", xparams);
                }
            EndObject(g, xparams, "LineString");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the IInterpolatingCurve type.
    /// </summary>
    /// <param name="g">IInterpolatingCurve instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(IInterpolatingCurve g, IExtendedParameters xparams, string nameInContext)
        {
        // The end condition and knot codes are written as raw Int32 values, with no interpretation
        // here.
        if (StartObject(g, xparams, "InterpolatingCurve"))
            {
            Int32 endCondition = g.GetEndConditionCode();
            SerializeMember(endCondition, xparams, "EndConditionCode");

            Int32 knotDef = g.GetKnotCode();
            SerializeMember(knotDef, xparams, "KnotCode");

            // The start and end vectors are always written, even if the curve has no points.
            DVector3d startVec = g.GetStartVector();
            SerializeMember(startVec, xparams, "StartVector");

            DVector3d endVec = g.GetEndVector();
            SerializeMember(endVec, xparams, "EndVector");

            if (g != null && g.GetPointCount() > 0)
                {
                StartEnumeration("Point", xparams);
                foreach (DPoint3d p in g.Points())
                    {
                    SerializeMember(p, xparams, "xyz");
                    }
                EndEnumeration("Point", xparams);
                }
            // Interpolating-curve knots use the item name "knot" in lower case. B-spline knots use
            // "Knot". Both sit inside a "Knot" enumeration.
            if (g != null && g.GetKnotCount() > 0)
                {
                StartEnumeration("Knot", xparams);
                foreach (Double p in g.Knots())
                    {
                    SerializeMember(p, xparams, "knot");
                    }
                EndEnumeration("Knot", xparams);
                }
            EndObject(g, xparams, "InterpolatingCurve");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the IAdjacentSurfacePatches type.
    /// </summary>
    /// <param name="g">IAdjacentSurfacePatches instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(IAdjacentSurfacePatches g, IExtendedParameters xparams, string nameInContext)
        {
        // Each patch is written through the IGeometry overload with a null name. The content of
        // each patch element depends on its concrete patch type.
        if (StartObject(g, xparams, "AdjacentSurfacePatches"))
            {
            if (g != null && g.GetPatchCount() > 0)
                {
                StartEnumeration("Patch", xparams);
                // The enumeration is driven by Patchs(), while emptiness is tested with
                // GetPatchCount(). Both describe the same collection.
                foreach (ISurfacePatch p in g.Patchs())
                    {
                    SerializeMember(p, xparams, null);
                    }
                EndEnumeration("Patch", xparams);
                }
            EndObject(g, xparams, "AdjacentSurfacePatches");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the IParametricSurfacePatch type.
    /// </summary>
    /// <param name="g">IParametricSurfacePatch instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(IParametricSurfacePatch g, IExtendedParameters xparams, string nameInContext)
        {
        // The loop type is written first via the LoopType overload, then the surface, then the
        // trimming chains.
        if (StartObject(g, xparams, "ParametricSurfacePatch"))
            {
            LoopType loopType = g.GetLoopType();
            SerializeMember(loopType, xparams, "LoopType");

            IParametricSurface surface = g.GetSurface();
            SerializeMember(surface, xparams, "Surface");

            // A patch with no curve chains writes no "CurveChain" enumeration. A reader sees only
            // the loop type and surface.
            if (g != null && g.GetCurveChainCount() > 0)
                {
                StartEnumeration("CurveChain", xparams);
                foreach (ICurveChain p in g.CurveChains())
                    {
                    SerializeMember(p, xparams, null);
                    }
                EndEnumeration("CurveChain", xparams);
                }
            EndObject(g, xparams, "ParametricSurfacePatch");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the IPolygon type.
    /// </summary>
    /// <param name="g">IPolygon instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(IPolygon g, IExtendedParameters xparams, string nameInContext)
        {
        // A polygon follows the same point-list layout as LineString. The two are told apart only
        // by the object name.
        if (StartObject(g, xparams, "Polygon"))
            {
            if (g != null && g.GetPointCount() > 0)
                {
                StartEnumeration("Point", xparams);
                foreach (DPoint3d p in g.Points())
                    {
                    SerializeMember(p, xparams, "xyz");
                    }
                EndEnumeration("Point", xparams);
                }
            EndObject(g, xparams, "Polygon");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the ICircularDisk type.
    /// </summary>
    /// <param name="g">ICircularDisk instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(ICircularDisk g, IExtendedParameters xparams, string nameInContext)
        {
        // A disk is just placement and radius. The elliptic variant below adds a second radius.
        if (StartObject(g, xparams, "CircularDisk"))
            {
            IPlacement placement;
            Double radius;
            g.GetCircularDisk(out placement, out radius);
            SerializeMember(placement, xparams, "placement");
            SerializeMember(radius, xparams, "radius");
            EndObject(g, xparams, "CircularDisk");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the IEllipticDisk type.
    /// </summary>
    /// <param name="g">IEllipticDisk instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(IEllipticDisk g, IExtendedParameters xparams, string nameInContext)
        {
        if (StartObject(g, xparams, "EllipticDisk"))
            {
            IPlacement placement;
            Double radiusA;
            Double radiusB;
            g.GetEllipticDisk(out placement, out radiusA, out radiusB);
            SerializeMember(placement, xparams, "placement");
            SerializeMember(radiusA, xparams, "radiusA");
            SerializeMember(radiusB, xparams, "radiusB");
            EndObject(g, xparams, "EllipticDisk");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the ISurfaceBySweptCurve type.
    /// </summary>
    /// <param name="g">ISurfaceBySweptCurve instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(ISurfaceBySweptCurve g, IExtendedParameters xparams, string nameInContext)
        {
        // The base geometry is written before the rail curve. Both are nested ICurve elements.
        if (StartObject(g, xparams, "SurfaceBySweptCurve"))
            {
            ICurve baseGeometry = g.GetBaseGeometry();
            SerializeMember(baseGeometry, xparams, "BaseGeometry");

            ICurve railCurve = g.GetRailCurve();
            SerializeMember(railCurve, xparams, "RailCurve");
            EndObject(g, xparams, "SurfaceBySweptCurve");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the ISurfaceByRuledSweep type.
    /// </summary>
    /// <param name="g">ISurfaceByRuledSweep instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(ISurfaceByRuledSweep g, IExtendedParameters xparams, string nameInContext)
        {
        // The sections are written in the order the sweep yields them. That order is the order in
        // the output.
        if (StartObject(g, xparams, "SurfaceByRuledSweep"))
            {
            if (g != null && g.GetSectionCount() > 0)
                {
                StartEnumeration("Section", xparams);
                foreach (ISweepable p in g.Sections())
                    {
                    SerializeMember(p, xparams, null);
                    }
                EndEnumeration("Section", xparams);
                }
            EndObject(g, xparams, "SurfaceByRuledSweep");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the ISurfacePatch type.
    /// </summary>
    /// <param name="g">ISurfacePatch instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(ISurfacePatch g, IExtendedParameters xparams, string nameInContext)
        {
        // The exterior loop is always written as a nested element under "ExteriorLoop". Hole loops
        // follow only when there is at least one.
        if (StartObject(g, xparams, "SurfacePatch"))
            {
            ICurveChain exteriorLoop = g.GetExteriorLoop();
            SerializeMember(exteriorLoop, xparams, "ExteriorLoop");

            if (g != null && g.GetHoleLoopCount() > 0)
                {
                StartEnumeration("HoleLoop", xparams);
                // Hole loops are written with a null member name inside the "HoleLoop"
                // enumeration. The exterior loop, by contrast, carries a member name.
                foreach (ICurveChain p in g.HoleLoops())
                    {
                    SerializeMember(p, xparams, null);
                    }
                EndEnumeration("HoleLoop", xparams);
                }
            EndObject(g, xparams, "SurfacePatch");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the IBsplineSurface type.
    /// </summary>
    /// <param name="g">IBsplineSurface instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(IBsplineSurface g, IExtendedParameters xparams, string nameInContext)
        {
        // For each direction, the order, closed flag and control point count are written as
        // scalars before any list. The U direction is written before V.
        if (StartObject(g, xparams, "BsplineSurface"))
            {
            Int32 orderU = g.GetOrderU();
            SerializeMember(orderU, xparams, "OrderU");

            bool closedU = g.GetClosedU();
            SerializeMember(closedU, xparams, "ClosedU");

            // The control point counts per direction are written explicitly. They are the only
            // information a reader gets about how the flat control point list splits into a grid.
            // For example, 4 in U and 3 in V describe a list of 12 points.
            Int32 numUControlPoint = g.GetNumUControlPoint();
            SerializeMember(numUControlPoint, xparams, "NumUControlPoint");

            Int32 orderV = g.GetOrderV();
            SerializeMember(orderV, xparams, "OrderV");

            bool closedV = g.GetClosedV();
            SerializeMember(closedV, xparams, "ClosedV");

            Int32 numVControlPoint = g.GetNumVControlPoint();
            SerializeMember(numVControlPoint, xparams, "NumVControlPoint");

            // Control points form one flat list, not a nested list per row.
            if (g != null && g.GetControlPointCount() > 0)
                {
                StartEnumeration("ControlPoint", xparams);
                foreach (DPoint3d p in g.ControlPoints())
                    {
                    SerializeMember(p, xparams, "xyz");
                    }
                EndEnumeration("ControlPoint", xparams);
                }
            if (g != null && g.GetWeightCount() > 0)
                {
                StartEnumeration("Weight", xparams);
                foreach (Double p in g.Weights())
                    {
                    SerializeMember(p, xparams, "Weight");
                    }
                EndEnumeration("Weight", xparams);
                }
            // KnotU and KnotV are separate enumerations. Either may be absent when its count is
            // zero, independently of the other.
            if (g != null && g.GetKnotUCount() > 0)
                {
                StartEnumeration("KnotU", xparams);
                foreach (Double p in g.KnotUs())
                    {
                    SerializeMember(p, xparams, "KnotU");
                    }
                EndEnumeration("KnotU", xparams);
                }
            if (g != null && g.GetKnotVCount() > 0)
                {
                StartEnumeration("KnotV", xparams);
                foreach (Double p in g.KnotVs())
                    {
                    SerializeMember(p, xparams, "KnotV");
                    }
                EndEnumeration("KnotV", xparams);
                }
            EndObject(g, xparams, "BsplineSurface");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the IIndexedMesh type.
    /// </summary>
    /// <param name="g">IIndexedMesh instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(IIndexedMesh g, IExtendedParameters xparams, string nameInContext)
        {
        // The mesh writes up to eight lists in a fixed order: coordinates, coordinate indices,
        // params, param indices, normals, normal indices, colors and color indices. Each is
        // skipped when empty.
        if (StartObject(g, xparams, "IndexedMesh"))
            {
            if (g != null && g.GetCoordCount() > 0)
                {
                StartEnumeration("Coord", xparams);
                foreach (DPoint3d p in g.Coords())
                    {
                    SerializeMember(p, xparams, "xyz");
                    }
                EndEnumeration("Coord", xparams);
                }
            if (g != null && g.GetCoordIndexCount() > 0)
                {
                StartEnumeration("CoordIndex", xparams);
                // Index lists are written as plain Int32 values under "id". Their meaning depends
                // on the matching data list, and no bounds check against it happens here.
                foreach (Int32 p in g.CoordIndexs())
                    {
                    SerializeMember(p, xparams, "id");
                    }
                EndEnumeration("CoordIndex", xparams);
                }
            if (g != null && g.GetParamCount() > 0)
                {
                StartEnumeration("Param", xparams);
                // Params are 2D points, written via the DPoint2d overload under "uv".
                foreach (DPoint2d p in g.Params())
                    {
                    SerializeMember(p, xparams, "uv");
                    }
                EndEnumeration("Param", xparams);
                }
            if (g != null && g.GetParamIndexCount() > 0)
                {
                StartEnumeration("ParamIndex", xparams);
                foreach (Int32 p in g.ParamIndexs())
                    {
                    SerializeMember(p, xparams, "id");
                    }
                EndEnumeration("ParamIndex", xparams);
                }
            if (g != null && g.GetNormalCount() > 0)
                {
                StartEnumeration("Normal", xparams);
                foreach (DVector3d p in g.Normals())
                    {
                    SerializeMember(p, xparams, "normal");
                    }
                EndEnumeration("Normal", xparams);
                }
            if (g != null && g.GetNormalIndexCount() > 0)
                {
                StartEnumeration("NormalIndex", xparams);
                foreach (Int32 p in g.NormalIndexs())
                    {
                    SerializeMember(p, xparams, "id");
                    }
                EndEnumeration("NormalIndex", xparams);
                }
            if (g != null && g.GetColorCount() > 0)
                {
                StartEnumeration("Color", xparams);
                // Colors are held as DVector3d and written under "color" through the vector
                // overload.
                foreach (DVector3d p in g.Colors())
                    {
                    SerializeMember(p, xparams, "color");
                    }
                EndEnumeration("Color", xparams);
                }
            if (g != null && g.GetColorIndexCount() > 0)
                {
                StartEnumeration("ColorIndex", xparams);
                foreach (Int32 p in g.ColorIndexs())
                    {
                    SerializeMember(p, xparams, "id");
                    }
                EndEnumeration("ColorIndex", xparams);
                }
            EndObject(g, xparams, "IndexedMesh");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the IDgnCurveVector type.
    /// </summary>
    /// <param name="g">IDgnCurveVector instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(IDgnCurveVector g, IExtendedParameters xparams, string nameInContext)
        {
        // The boundary type is written as a raw Int32 before the members.
        if (StartObject(g, xparams, "DgnCurveVector"))
            {
            Int32 boundaryType = g.GetBoundaryType();
            SerializeMember(boundaryType, xparams, "BoundaryType");

            if (g != null && g.GetMemberCount() > 0)
                {
                StartEnumeration("Member", xparams);
                // Each member is written through the IGeometry overload with a null name.
                foreach (IDgnCurveVectorMember p in g.Members())
                    {
                    SerializeMember(p, xparams, null);
                    }
                EndEnumeration("Member", xparams);
                }
            EndObject(g, xparams, "DgnCurveVector");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the IBlock type.
    /// </summary>
    /// <param name="g">IBlock instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(IBlock g, IExtendedParameters xparams, string nameInContext)
        {
        // The block is written as placement, two corners and the solid flag. The corners are
        // written as given, with no ordering between A and B.
        if (StartObject(g, xparams, "Block"))
            {
            IPlacement placement;
            DPoint3d cornerA;
            DPoint3d cornerB;
            bool bSolidFlag;
            g.GetBlock(out placement, out cornerA, out cornerB, out bSolidFlag);
            SerializeMember(placement, xparams, "placement");
            SerializeMember(cornerA, xparams, "cornerA");
            SerializeMember(cornerB, xparams, "cornerB");
            SerializeMember(bSolidFlag, xparams, "bSolidFlag");
            EndObject(g, xparams, "Block");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the ICircularCone type.
    /// </summary>
    /// <param name="g">ICircularCone instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(ICircularCone g, IExtendedParameters xparams, string nameInContext)
        {
        // Height is written before both radii. The flag name "bSolidFlag" is used verbatim as the
        // element name.
        if (StartObject(g, xparams, "CircularCone"))
            {
            IPlacement placement;
            Double height;
            Double radiusA;
            Double radiusB;
            bool bSolidFlag;
            g.GetCircularCone(out placement, out height, out radiusA, out radiusB, out bSolidFlag);
            SerializeMember(placement, xparams, "placement");
            SerializeMember(height, xparams, "height");
            SerializeMember(radiusA, xparams, "radiusA");
            SerializeMember(radiusB, xparams, "radiusB");
            SerializeMember(bSolidFlag, xparams, "bSolidFlag");
            EndObject(g, xparams, "CircularCone");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the ICircularCylinder type.
    /// </summary>
    /// <param name="g">ICircularCylinder instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(ICircularCylinder g, IExtendedParameters xparams, string nameInContext)
        {
        if (StartObject(g, xparams, "CircularCylinder"))
            {
            IPlacement placement;
            Double height;
            Double radius;
            bool bSolidFlag;
            g.GetCircularCylinder(out placement, out height, out radius, out bSolidFlag);
            SerializeMember(placement, xparams, "placement");
            SerializeMember(height, xparams, "height");
            SerializeMember(radius, xparams, "radius");
            SerializeMember(bSolidFlag, xparams, "bSolidFlag");
            EndObject(g, xparams, "CircularCylinder");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the ISolidBySweptSurface type.
    /// </summary>
    /// <param name="g">ISolidBySweptSurface instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(ISolidBySweptSurface g, IExtendedParameters xparams, string nameInContext)
        {
        // This has the same layout as SurfaceBySweptCurve, but the base is an ISurface.
        if (StartObject(g, xparams, "SolidBySweptSurface"))
            {
            ISurface baseGeometry = g.GetBaseGeometry();
            SerializeMember(baseGeometry, xparams, "BaseGeometry");

            ICurve railCurve = g.GetRailCurve();
            SerializeMember(railCurve, xparams, "RailCurve");
            EndObject(g, xparams, "SolidBySweptSurface");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the ISolidByRuledSweep type.
    /// </summary>
    /// <param name="g">ISolidByRuledSweep instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(ISolidByRuledSweep g, IExtendedParameters xparams, string nameInContext)
        {
        // A solid ruled sweep has the same layout as SurfaceByRuledSweep, told apart only by the
        // object name.
        if (StartObject(g, xparams, "SolidByRuledSweep"))
            {
            if (g != null && g.GetSectionCount() > 0)
                {
                StartEnumeration("Section", xparams);
                foreach (ISweepable p in g.Sections())
                    {
                    SerializeMember(p, xparams, null);
                    }
                EndEnumeration("Section", xparams);
                }
            EndObject(g, xparams, "SolidByRuledSweep");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the ISkewedCone type.
    /// </summary>
    /// <param name="g">ISkewedCone instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(ISkewedCone g, IExtendedParameters xparams, string nameInContext)
        {
        // The skewed cone gives the second center explicitly rather than a height. This differs
        // from CircularCone.
        if (StartObject(g, xparams, "SkewedCone"))
            {
            IPlacement placement;
            DPoint3d centerB;
            Double radiusA;
            Double radiusB;
            bool bSolidFlag;
            g.GetSkewedCone(out placement, out centerB, out radiusA, out radiusB, out bSolidFlag);
            SerializeMember(placement, xparams, "placement");
            SerializeMember(centerB, xparams, "centerB");
            SerializeMember(radiusA, xparams, "radiusA");
            SerializeMember(radiusB, xparams, "radiusB");
            SerializeMember(bSolidFlag, xparams, "bSolidFlag");
            EndObject(g, xparams, "SkewedCone");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the ISphere type.
    /// </summary>
    /// <param name="g">ISphere instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(ISphere g, IExtendedParameters xparams, string nameInContext)
        {
        if (StartObject(g, xparams, "Sphere"))
            {
            IPlacement placement;
            Double radius;
            g.GetSphere(out placement, out radius);
            SerializeMember(placement, xparams, "placement");
            SerializeMember(radius, xparams, "radius");
            EndObject(g, xparams, "Sphere");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the ITorusPipe type.
    /// </summary>
    /// <param name="g">ITorusPipe instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(ITorusPipe g, IExtendedParameters xparams, string nameInContext)
        {
        // There are two radii followed by two angles, then the solid flag. The order must stay in
        // step with the out-parameter order of GetTorusPipe.
        if (StartObject(g, xparams, "TorusPipe"))
            {
            IPlacement placement;
            Double radiusA;
            Double radiusB;
            Angle startAngle;
            Angle sweepAngle;
            bool bSolidFlag;
            g.GetTorusPipe(out placement, out radiusA, out radiusB, out startAngle, out sweepAngle, out bSolidFlag);
            SerializeMember(placement, xparams, "placement");
            SerializeMember(radiusA, xparams, "radiusA");
            SerializeMember(radiusB, xparams, "radiusB");
            SerializeMember(startAngle, xparams, "startAngle");
            SerializeMember(sweepAngle, xparams, "sweepAngle");
            SerializeMember(bSolidFlag, xparams, "bSolidFlag");
            EndObject(g, xparams, "TorusPipe");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the IShelledSolid type.
    /// </summary>
    /// <param name="g">IShelledSolid instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(IShelledSolid g, IExtendedParameters xparams, string nameInContext)
        {
        // A shelled solid has a single member, its bounding surface.
        if (StartObject(g, xparams, "ShelledSolid"))
            {
            ISurface boundingSurface = g.GetBoundingSurface();
            SerializeMember(boundingSurface, xparams, "BoundingSurface");
            EndObject(g, xparams, "ShelledSolid");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the IDgnBox type.
    /// </summary>
    /// <param name="g">IDgnBox instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(IDgnBox g, IExtendedParameters xparams, string nameInContext)
        {
        // Nine values come from one call. Both origins are written first, then the two direction
        // vectors, then the base and top sizes as X, Y pairs, and the capped flag last.
        if (StartObject(g, xparams, "DgnBox"))
            {
            DPoint3d baseOrigin;
            DPoint3d topOrigin;
            DVector3d vectorX;
            DVector3d vectorY;
            Double baseX;
            Double baseY;
            Double topX;
            Double topY;
            bool capped;
            g.GetDgnBox(out baseOrigin, out topOrigin, out vectorX, out vectorY, out baseX, out baseY, out topX, out topY, out capped);
            SerializeMember(baseOrigin, xparams, "baseOrigin");
            SerializeMember(topOrigin, xparams, "topOrigin");
            SerializeMember(vectorX, xparams, "vectorX");
            SerializeMember(vectorY, xparams, "vectorY");
            SerializeMember(baseX, xparams, "baseX");
            SerializeMember(baseY, xparams, "baseY");
            SerializeMember(topX, xparams, "topX");
            SerializeMember(topY, xparams, "topY");
            SerializeMember(capped, xparams, "capped");
            EndObject(g, xparams, "DgnBox");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the IDgnSphere type.
    /// </summary>
    /// <param name="g">IDgnSphere instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(IDgnSphere g, IExtendedParameters xparams, string nameInContext)
        {
        // The latitude range is written as a start and a sweep, both Angles, after the radii.
        if (StartObject(g, xparams, "DgnSphere"))
            {
            DPoint3d center;
            DVector3d vectorX;
            DVector3d vectorZ;
            Double radiusXY;
            Double radiusZ;
            Angle startLatitude;
            Angle latitudeSweep;
            bool capped;
            g.GetDgnSphere(out center, out vectorX, out vectorZ, out radiusXY, out radiusZ, out startLatitude, out latitudeSweep, out capped);
            SerializeMember(center, xparams, "center");
            SerializeMember(vectorX, xparams, "vectorX");
            SerializeMember(vectorZ, xparams, "vectorZ");
            SerializeMember(radiusXY, xparams, "radiusXY");
            SerializeMember(radiusZ, xparams, "radiusZ");
            SerializeMember(startLatitude, xparams, "startLatitude");
            SerializeMember(latitudeSweep, xparams, "latitudeSweep");
            SerializeMember(capped, xparams, "capped");
            EndObject(g, xparams, "DgnSphere");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the IDgnCone type.
    /// </summary>
    /// <param name="g">IDgnCone instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(IDgnCone g, IExtendedParameters xparams, string nameInContext)
        {
        // Unlike CircularCone, both centers and the direction vectors are written, with no
        // placement.
        if (StartObject(g, xparams, "DgnCone"))
            {
            DPoint3d centerA;
            DPoint3d centerB;
            DVector3d vectorX;
            DVector3d vectorY;
            Double radiusA;
            Double radiusB;
            bool capped;
            g.GetDgnCone(out centerA, out centerB, out vectorX, out vectorY, out radiusA, out radiusB, out capped);
            SerializeMember(centerA, xparams, "centerA");
            SerializeMember(centerB, xparams, "centerB");
            SerializeMember(vectorX, xparams, "vectorX");
            SerializeMember(vectorY, xparams, "vectorY");
            SerializeMember(radiusA, xparams, "radiusA");
            SerializeMember(radiusB, xparams, "radiusB");
            SerializeMember(capped, xparams, "capped");
            EndObject(g, xparams, "DgnCone");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the IDgnTorusPipe type.
    /// </summary>
    /// <param name="g">IDgnTorusPipe instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(IDgnTorusPipe g, IExtendedParameters xparams, string nameInContext)
        {
        // Only a sweep angle is written here. No start angle is written, unlike TorusPipe.
        if (StartObject(g, xparams, "DgnTorusPipe"))
            {
            DPoint3d center;
            DVector3d vectorX;
            DVector3d vectorY;
            Double majorRadius;
            Double minorRadius;
            Angle sweepAngle;
            bool capped;
            g.GetDgnTorusPipe(out center, out vectorX, out vectorY, out majorRadius, out minorRadius, out sweepAngle, out capped);
            SerializeMember(center, xparams, "center");
            SerializeMember(vectorX, xparams, "vectorX");
            SerializeMember(vectorY, xparams, "vectorY");
            SerializeMember(majorRadius, xparams, "majorRadius");
            SerializeMember(minorRadius, xparams, "minorRadius");
            SerializeMember(sweepAngle, xparams, "sweepAngle");
            SerializeMember(capped, xparams, "capped");
            EndObject(g, xparams, "DgnTorusPipe");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the IDgnExtrusion type.
    /// </summary>
    /// <param name="g">IDgnExtrusion instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(IDgnExtrusion g, IExtendedParameters xparams, string nameInContext)
        {
        // The extrusion vector and capped flag are written before the base geometry. The base is
        // the final, nested member.
        if (StartObject(g, xparams, "DgnExtrusion"))
            {
            DVector3d extrusionVector = g.GetExtrusionVector();
            SerializeMember(extrusionVector, xparams, "ExtrusionVector");

            bool capped = g.GetCapped();
            SerializeMember(capped, xparams, "Capped");

            ISweepable baseGeometry = g.GetBaseGeometry();
            SerializeMember(baseGeometry, xparams, "BaseGeometry");
            EndObject(g, xparams, "DgnExtrusion");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the IDgnRotationalSweep type.
    /// </summary>
    /// <param name="g">IDgnRotationalSweep instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(IDgnRotationalSweep g, IExtendedParameters xparams, string nameInContext)
        {
        // The axis is given as a center point plus a direction vector, followed by the sweep
        // angle, the capped flag and then the base geometry.
        if (StartObject(g, xparams, "DgnRotationalSweep"))
            {
            DPoint3d center = g.GetCenter();
            SerializeMember(center, xparams, "Center");

            DVector3d axis = g.GetAxis();
            SerializeMember(axis, xparams, "Axis");

            Angle sweepAngle = g.GetSweepAngle();
            SerializeMember(sweepAngle, xparams, "SweepAngle");

            bool capped = g.GetCapped();
            SerializeMember(capped, xparams, "Capped");

            ISweepable baseGeometry = g.GetBaseGeometry();
            SerializeMember(baseGeometry, xparams, "BaseGeometry");
            EndObject(g, xparams, "DgnRotationalSweep");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the IDgnRuledSweep type.
    /// </summary>
    /// <param name="g">IDgnRuledSweep instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(IDgnRuledSweep g, IExtendedParameters xparams, string nameInContext)
        {
        // The capped flag is always written. A sweep with no contours still writes it, with no
        // "Contour" enumeration.
        if (StartObject(g, xparams, "DgnRuledSweep"))
            {
            bool capped = g.GetCapped();
            SerializeMember(capped, xparams, "Capped");

            if (g != null && g.GetContourCount() > 0)
                {
                StartEnumeration("Contour", xparams);
                foreach (ISweepable p in g.Contours())
                    {
                    SerializeMember(p, xparams, null);
                    }
                EndEnumeration("Contour", xparams);
                }
            EndObject(g, xparams, "DgnRuledSweep");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the ISharedGroupDef type.
    /// </summary>
    /// <param name="g">ISharedGroupDef instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(ISharedGroupDef g, IExtendedParameters xparams, string nameInContext)
        {
        // A shared group definition writes its name and its geometry, while SharedGroupInstance
        // writes a name and a transform. The two are linked only by the written name.
        if (StartObject(g, xparams, "SharedGroupDef"))
            {
            String name = g.GetName();
            SerializeMember(name, xparams, "Name");

            IGeometry geometry = g.GetGeometry();
            SerializeMember(geometry, xparams, "Geometry");
            EndObject(g, xparams, "SharedGroupDef");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the IGroup type.
    /// </summary>
    /// <param name="g">IGroup instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(IGroup g, IExtendedParameters xparams, string nameInContext)
        {
        // Group members are arbitrary IGeometry values, each written as its own typed element.
        if (StartObject(g, xparams, "Group"))
            {
            if (g != null && g.GetMemberCount() > 0)
                {
                StartEnumeration("Member", xparams);
                foreach (IGeometry p in g.Members())
                    {
                    SerializeMember(p, xparams, null);
                    }
                EndEnumeration("Member", xparams);
                }
            EndObject(g, xparams, "Group");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the ICurveGroup type.
    /// </summary>
    /// <param name="g">ICurveGroup instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(ICurveGroup g, IExtendedParameters xparams, string nameInContext)
        {
        // The group writes its curves, its points, its surfaces or its solids in the same way.
        // Only the enumeration name and the object name differ.
        if (StartObject(g, xparams, "CurveGroup"))
            {
            if (g != null && g.GetCurveCount() > 0)
                {
                StartEnumeration("Curve", xparams);
                foreach (ICurve p in g.Curves())
                    {
                    SerializeMember(p, xparams, null);
                    }
                EndEnumeration("Curve", xparams);
                }
            EndObject(g, xparams, "CurveGroup");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the IPointGroup type.
    /// </summary>
    /// <param name="g">IPointGroup instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(IPointGroup g, IExtendedParameters xparams, string nameInContext)
        {
        if (StartObject(g, xparams, "PointGroup"))
            {
            if (g != null && g.GetMemberCount() > 0)
                {
                StartEnumeration("Member", xparams);
                foreach (IPoint p in g.Members())
                    {
                    SerializeMember(p, xparams, null);
                    }
                EndEnumeration("Member", xparams);
                }
            EndObject(g, xparams, "PointGroup");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the ISurfaceGroup type.
    /// </summary>
    /// <param name="g">ISurfaceGroup instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(ISurfaceGroup g, IExtendedParameters xparams, string nameInContext)
        {
        if (StartObject(g, xparams, "SurfaceGroup"))
            {
            if (g != null && g.GetSurfaceCount() > 0)
                {
                StartEnumeration("Surface", xparams);
                foreach (ISurface p in g.Surfaces())
                    {
                    SerializeMember(p, xparams, null);
                    }
                EndEnumeration("Surface", xparams);
                }
            EndObject(g, xparams, "SurfaceGroup");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the ISolidGroup type.
    /// </summary>
    /// <param name="g">ISolidGroup instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(ISolidGroup g, IExtendedParameters xparams, string nameInContext)
        {
        if (StartObject(g, xparams, "SolidGroup"))
            {
            if (g != null && g.GetSolidCount() > 0)
                {
                StartEnumeration("Solid", xparams);
                foreach (ISolid p in g.Solids())
                    {
                    SerializeMember(p, xparams, null);
                    }
                EndEnumeration("Solid", xparams);
                }
            EndObject(g, xparams, "SolidGroup");
            }
        return true;
        }

    /// <summary>
    /// Piecewise serializer for the IOperation type.
    /// </summary>
    /// <param name="g">IOperation instance</param>
    /// <param name="xparams">IExtendedParameters instance</param>
    /// <param name="nameInContext">string instance</param>
    public override bool Handle(IOperation g, IExtendedParameters xparams, string nameInContext)
        {
        // The operation name is written before the operand members. An operation with no members
        // still writes its name.
        if (StartObject(g, xparams, "Operation"))
            {
            String name = g.GetName();
            SerializeMember(name, xparams, "Name");

            if (g != null && g.GetMemberCount() > 0)
                {
                StartEnumeration("Member", xparams);
                // Members are written in the order the operation yields them. That order is kept
                // in the output.
                foreach (IGeometry p in g.Members())
                    {
                    SerializeMember(p, xparams, null);
                    }
                EndEnumeration("Member", xparams);
                }
            EndObject(g, xparams, "Operation");
            }
        return true;
        }

    }
}
