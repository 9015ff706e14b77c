/*
 * Builds a polygon by appending DPoint3d vertices one at a time, then validating.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface IPolygonConstruction : IPolygon, IPolygonTraversal, ISurface, ISweepable, IGeometry
        {
        bool AddPoint (DPoint3d point); 
        bool ValidateConstruction (); 
        }
    }
