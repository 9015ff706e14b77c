/*
 * Builds a ruled-sweep surface by appending sweepable sections, then validating the result.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface ISurfaceByRuledSweepConstruction : ISurfaceByRuledSweep, ISurface, ISweepable, IGeometry
        {
        bool AddSection (ISweepable Section); 
        bool ValidateConstruction (); 
        }
    }
