/*
 * Describes a torus pipe: a minor circle swept along a major circle in the plane of vectorX and
 * vectorY, starting where vectorX points and running through the sweep angle; a flag closes the
 * pipe ends.
 */
using System.ComponentModel;
using System.Linq;

namespace Bentley.GeometryNET.Common
    {
    public interface IDgnTorusPipe : IAnalyticSolid, ISolid, IGeometry
        {
        void GetDgnTorusPipe ([Description ("center of major circle")] out DPoint3d center, [Description ("Direction from center to pipe entry")]  out DVector3d vectorX, [Description ("Perpendicular direction in major circle plane")]  out DVector3d vectorY, [Description ("major circle radius")]out double majorRadius, [Description ("minor circle radius")]out double minorRadius, [Description ("major circle sweep angle")]out Angle sweepAngle, [Description ("true for closed ends")]out bool capped); 
        }
    }
