/*
 * Describes a sphere by a placement frame for center and orientation, plus one radius.
 */
using System.ComponentModel;

namespace Bentley.GeometryNET.Common
    {
    public interface ISphere : IAnalyticSolid, ISolid, IGeometry
        {
        void GetSphere (
                [Description ("Center and orientation")] out IPlacement placement, 
                [Description ("Sphere radius.")] out double radius);
        }
    }
