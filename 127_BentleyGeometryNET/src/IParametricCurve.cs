namespace Bentley.GeometryNET
{
/// <summary>
/// Interface for axis-parameterized curve types
/// </summary> 
public interface IParametricCurve
    {
    /// <summary>
    /// returns an instance of the curve as <see cref="LineSegment"/> if the curve is a line segment,
    /// returns null otherwise.
    /// </summary>         
    LineSegment AsLineSegment { get; }

    /// <summary>
    /// returns an instance of the curve as <see cref="CircularArc"/> if the curve is a circular arc,
    /// returns null otherwise.
    /// </summary>         
    CircularArc AsCircularArc { get; }

    /// <summary>
    /// returns an instance of the curve as <see cref="EllipticArc"/> if the curve is an elliptic arc,
    /// returns null otherwise.
    /// </summary>         
    EllipticArc AsEllipticArc { get; }

    /// <summary>
    /// returns an instance of the curve as <see cref="LineString"/> if the curve is a line string,
    /// returns null otherwise.
    /// </summary>         
    LineString AsLineString { get; }
    }

}
