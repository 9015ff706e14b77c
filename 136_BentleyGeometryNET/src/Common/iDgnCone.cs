/*
 * Describes a cone solid by two cross sections, each with its own center and radius, sharing one
 * pair of x and y vectors; equal radii give a cylinder, and a flag closes the ends.
 */
using System.ComponentModel;

namespace Bentley.GeometryNET.Common
    {
    public interface IDgnCone : IAnalyticSolid, ISolid, IGeometry
        {
        void GetDgnCone ([Description ("center at cross section A")] out DPoint3d centerA, [Description ("center at cross section B")] out DPoint3d centerB, [Description ("x vector for cross sections")] out DVector3d vectorX, [Description ("y vector for cross sections")] out DVector3d vectorY, [Description ("radius at section A")] out double radiusA, [Description ("radius at section B")] out double radiusB, [Description ("true for closed ends")] out bool capped); 
        }
    }
