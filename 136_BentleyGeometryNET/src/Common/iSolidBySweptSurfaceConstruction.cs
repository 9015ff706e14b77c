/*
 * Sets the base surface and rail curve of a swept solid, then validates; each member returns a
 * bool.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface ISolidBySweptSurfaceConstruction : ISolidBySweptSurface, ISolid, IGeometry
        {
        bool SetBaseGeometry (ISurface baseGeometry); 
        bool SetRailCurve (ICurve railCurve); 
        bool ValidateConstruction (); 
        }
    }
