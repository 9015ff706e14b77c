/*
 * Describes a box solid by a base rectangle and a top rectangle that share the X and Y edge
 * directions but each have their own origin and sizes, so the top may be shifted or tapered; a
 * flag closes the ends.
 */
using System.ComponentModel;

namespace Bentley.GeometryNET.Common
    {
    public interface IDgnBox : IAnalyticSolid, ISolid, IGeometry
        {
        void GetDgnBox ([Description ("origin of base rectangle")] out DPoint3d baseOrigin, [Description ("origin of top rectangle")] out DPoint3d topOrigin, [Description ("direction of rectangle X edge")]  out DVector3d vectorX, [Description ("direction of rectangle Y edge")]  out DVector3d vectorY, [Description ("x size at base")]out double baseX, [Description ("y size at base")]out double baseY, [Description ("x size at top")]out double topX, [Description ("y size at top")]out double topY, [Description ("true for closed ends")]out bool capped); 
        }
    }
