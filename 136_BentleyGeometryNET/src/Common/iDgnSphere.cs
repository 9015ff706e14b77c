/*
 * Describes a sphere or spheroid by a center, equator and pole vectors, and separate equator and
 * polar radii; a start latitude and a latitude sweep bound the band between two cut planes, and a
 * flag closes those ends.
 */
using System.ComponentModel;

namespace Bentley.GeometryNET.Common
    {
    public interface IDgnSphere : IAnalyticSolid, ISolid, IGeometry
        {
        void GetDgnSphere ([Description ("sphere center")] out DPoint3d center, [Description ("vector to equator")] out DVector3d vectorX, [Description ("vector to north pole")] out DVector3d vectorZ, [Description ("equator radius")] out double radiusXY, [Description ("polar radius")] out double radiusZ, [Description ("latitude for start cut plane")] out Angle startLatitude, [Description ("latitude sweep to end cut plane")] out Angle latitudeSweep, [Description ("true for closed ends")] out bool capped); 
        }
    }
