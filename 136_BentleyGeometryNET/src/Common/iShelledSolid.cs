/*
 * Describes a solid through one bounding surface, returned as ISurface.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface IShelledSolid : ISolid, IGeometry
        {
        ISurface GetBoundingSurface (); 
        }
    }
