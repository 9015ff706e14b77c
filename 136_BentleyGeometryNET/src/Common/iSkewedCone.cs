/*
 * Describes a cone by a placement and a free far-end center rather than a height, so its axis may
 * lean off local z, plus radii at both ends and a cap flag.
 */
using System.ComponentModel;

namespace Bentley.GeometryNET.Common
    {
    public interface ISkewedCone : IAnalyticSolid, ISolid, IGeometry
        {
         void GetSkewedCone (
                [Description ("Center and orientation")] out IPlacement placement,
                [Description ("center at final cross section")] out DPoint3d centerB, 
                [Description ("radius in xy plane at origin.")] out double radiusA,            
                [Description ("radius parallel to xy plane at centerB")] out double radiusB,
                [Description ("true for closed caps")] out bool bSolidFlag
                );        }
    }
