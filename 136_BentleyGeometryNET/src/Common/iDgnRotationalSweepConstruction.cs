/*
 * Sets the center, axis, sweep angle, cap flag and base geometry of a rotational sweep, then
 * validates the assembled values; each member returns a bool.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface IDgnRotationalSweepConstruction : IDgnRotationalSweep, IAnalyticSolid, ISolid, IGeometry
        {
        bool SetCenter (DPoint3d center); 
        bool SetAxis (DVector3d axis); 
        bool SetSweepAngle (Angle sweepAngle); 
        bool SetCapped (bool capped); 
        bool SetBaseGeometry (ISweepable baseGeometry); 
        bool ValidateConstruction (); 
        }
    }
