/*
 * Describes a solid made by sweeping a base geometry along one vector, optionally capped.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface IDgnExtrusion : IAnalyticSolid, ISolid, IGeometry
        {
        DVector3d GetExtrusionVector (); 
        bool GetCapped (); 
        ISweepable GetBaseGeometry (); 
        }
    }
