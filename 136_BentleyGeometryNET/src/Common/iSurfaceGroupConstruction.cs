/*
 * Builds a surface group by adding surfaces one at a time, then validating.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface ISurfaceGroupConstruction : ISurfaceGroup, IAggregate, ISurface, ISweepable, IGeometry
        {
        bool AddSurface (ISurface surface);
        bool ValidateConstruction (); 
        }
    }
