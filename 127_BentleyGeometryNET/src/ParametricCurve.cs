/*
 * Base class for curve primitives that can be viewed as an IParametricCurve. It returns itself for
 * AsIParametricCurve, while each specific As accessor returns null unless a subclass overrides it.
 */
using Bentley.GeometryNET.Common;

namespace Bentley.GeometryNET
{

public class ParametricCurve : CurvePrimitive, IParametricCurve
{
    public override IParametricCurve AsIParametricCurve { get { return this; } }
    public virtual LineSegment AsLineSegment { get { return null; } }
    public virtual CircularArc AsCircularArc { get { return null; } }
    public virtual EllipticArc AsEllipticArc { get { return null; } }
    public virtual LineString AsLineString { get { return null; } }
}; 

}
