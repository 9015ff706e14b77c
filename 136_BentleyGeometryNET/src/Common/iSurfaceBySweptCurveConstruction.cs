/*
 * Sets the base and rail curves of a swept surface, then validates; each member returns a bool.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface ISurfaceBySweptCurveConstruction : ISurfaceBySweptCurve, ISurface, ISweepable, IGeometry
        {
        bool SetBaseGeometry (ICurve baseGeometry); 
        bool SetRailCurve (ICurve railCurve); 
        bool ValidateConstruction (); 
        }
    }
