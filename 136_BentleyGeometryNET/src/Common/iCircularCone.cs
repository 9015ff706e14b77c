/*
 * Exposes a cone solid through one getter whose out parameters give a placement frame, a height
 * along local z, a radius at each end and a cap flag.
 */
using System.ComponentModel;

namespace Bentley.GeometryNET.Common
    {
    public interface ICircularCone : IAnalyticSolid, ISolid, IGeometry
        {
        void GetCircularCone ([Description ("Center and orientation")] out IPlacement placement, [Description ("height along z axis")] out double height, [Description ("radius in xy plane at origin.")]out double radiusA, [Description ("radius parallel to xy plane at opposite end")] out double radiusB, [Description ("true for closed caps")]out bool bSolidFlag); 
        }
    }
