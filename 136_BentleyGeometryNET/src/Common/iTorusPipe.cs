/*
 * Describes a torus pipe in a placement frame: an elbow radius for the centerline circle, a pipe
 * radius for the cross section, a start angle and sweep angle in local xy, and a cap flag for the
 * ends.
 */
using System.ComponentModel;

namespace Bentley.GeometryNET.Common
    {
    public interface ITorusPipe : IAnalyticSolid, ISolid, IGeometry
        {
        void GetTorusPipe (
                [Description ("Center and orientation")] out IPlacement placement, 
                [Description ("Elbow radius")] out double radiusA, 
                [Description ("Pipe radius")] out double radiusB,            
                [Description ("Start angle in xy plane")] out Angle startAngle,            
                [Description ("Sweep angle in xy plane")] out Angle sweepAngle,
                [Description ("true for closed caps")] out bool bSolidFlag);            
        }
    }
