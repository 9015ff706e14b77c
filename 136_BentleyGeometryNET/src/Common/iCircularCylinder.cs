/*
 * Exposes a circular cylinder through one getter that returns a placement frame, a height along
 * local z, a single radius and a cap flag.
 */
using System.ComponentModel;

namespace Bentley.GeometryNET.Common
    {
    public interface ICircularCylinder : IAnalyticSolid, ISolid, IGeometry
        {
        void GetCircularCylinder ([Description ("Center and orientation")] out IPlacement placement, [Description ("height along z axis")] out double height, [Description ("radius in xy plane.")] out double radius, [Description ("true for closed caps")] out bool bSolidFlag); 
        }
    }
