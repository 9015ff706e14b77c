/*
 * Sets the bounding surface of a shelled solid, then validates the result.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface IShelledSolidConstruction : IShelledSolid, ISolid, IGeometry
        {
        bool SetBoundingSurface (ISurface BoundingSurface); 
        bool ValidateConstruction (); 
        }
    }
