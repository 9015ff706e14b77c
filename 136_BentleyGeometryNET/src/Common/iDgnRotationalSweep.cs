/*
 * Describes a solid from rotating a base geometry about a center and axis through a sweep angle,
 * optionally capped.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface IDgnRotationalSweep : IAnalyticSolid, ISolid, IGeometry
        {
        DPoint3d GetCenter (); 
        DVector3d GetAxis (); 
        Angle GetSweepAngle (); 
        bool GetCapped (); 
        ISweepable GetBaseGeometry (); 
        }
    }
