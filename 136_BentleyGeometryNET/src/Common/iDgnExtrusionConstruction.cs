/*
 * Sets an extrusion's vector, cap flag and base geometry, then validates; each member returns a
 * bool.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface IDgnExtrusionConstruction : IDgnExtrusion, IAnalyticSolid, ISolid, IGeometry
        {
        bool SetExtrusionVector (DVector3d extrusionVector); 
        bool SetCapped (bool capped); 
        bool SetBaseGeometry (ISweepable baseGeometry); 
        bool ValidateConstruction (); 
        }
    }
