/*
 * Describes a solid from a base surface swept along a rail curve.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface ISolidBySweptSurface : ISolid, IGeometry
        {
        ISurface GetBaseGeometry (); 
        ICurve GetRailCurve (); 
        }
    }
