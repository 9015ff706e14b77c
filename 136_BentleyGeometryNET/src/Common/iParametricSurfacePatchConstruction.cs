/*
 * Builds a parametric surface patch by setting the loop type and surface, adding curve chains,
 * then validating.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface IParametricSurfacePatchConstruction : IParametricSurfacePatch, ISurface, ISweepable, IGeometry
        {
        bool SetLoopType (LoopType loopType); 
        bool SetSurface (IParametricSurface surface); 
        bool AddCurveChain (ICurveChain loop); 
        bool ValidateConstruction (); 
        }
    }
