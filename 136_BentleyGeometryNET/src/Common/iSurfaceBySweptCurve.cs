/*
 * Describes a surface from a base curve swept along a rail curve.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface ISurfaceBySweptCurve : ISurface, ISweepable, IGeometry
        {
        ICurve GetBaseGeometry (); 
        ICurve GetRailCurve (); 
        }
    }
