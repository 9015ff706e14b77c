namespace Bentley.GeometryNET.Common
{
    /// <summary>
    /// Category interfaces of the common-geometry model. They carry no members of their own: each
    /// marks where a shape may stand (as a curve, a surface, a solid, a point, a group member, a
    /// sweep section, a curve-vector member), and the parsers and containers type their members by them.
    /// </summary>
    public interface ICurve : IGeometry { }

    /// <summary>A shape that can be a section of a sweep.</summary>
    public interface ISweepable : IGeometry { }

    /// <summary>A shape that can be a member of a DGN curve vector.</summary>
    public interface IDgnCurveVectorMember : IGeometry { }

    /// <summary>A single curve (line, arc, spiral, B-spline ...); a curve, a sweep section and a curve-vector member.</summary>
    public interface IPrimitiveCurve : ICurve, ISweepable, IDgnCurveVectorMember, IGeometry { }

    /// <summary>A surface.</summary>
    public interface ISurface : IGeometry { }

    /// <summary>A surface given by a parametric (u,v) definition.</summary>
    public interface IParametricSurface : ISurface, ISweepable, IGeometry { }

    /// <summary>A solid.</summary>
    public interface ISolid : IGeometry { }

    /// <summary>A solid given by a closed-form definition (box, cone, sphere ...).</summary>
    public interface IAnalyticSolid : ISolid, IGeometry { }

    /// <summary>Point-like geometry.</summary>
    public interface IPoint : IGeometry { }

    /// <summary>Geometry located at one point (coordinate, vector, text, instance).</summary>
    public interface ISinglePoint : IPoint, IGeometry { }

    /// <summary>A container of other geometry.</summary>
    public interface IAggregate : IGeometry { }
}
