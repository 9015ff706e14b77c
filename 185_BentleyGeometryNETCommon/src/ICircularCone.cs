/*
 * Read-only circular cone. GetCircularCone returns the placement, the height along local z, a
 * radius at each end, and whether the caps are closed.
 */
using System.ComponentModel;
using Bentley.Collections;
using Bentley.GeometryNET.Structs;

namespace Bentley.GeometryNET.Common
{
	public interface ICircularCone : IAnalyticSolid , ISolid , IGeometry, IExtendable // circular cone
	{
		void GetCircularCone([Description ("Center and orientation")] out IPlacement placement, [Description ("height along z axis")] out double height, [Description ("radius in xy plane at origin.")] out double radiusA, [Description ("radius parallel to xy plane at opposite end")] out double radiusB, [Description ("true for closed caps")] out bool bSolidFlag);
    }
}
