/*
 * Sets a patch's exterior loop and appends hole loops, then validates; each member returns a bool.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface ISurfacePatchConstruction : ISurfacePatch, ISurface, ISweepable, IGeometry
        {
        bool SetExteriorLoop (ICurveChain exteriorLoop);
        bool AddHoleLoop (ICurveChain holeLoop); 
        bool ValidateConstruction (); 
        }
    }
