/*
 * Read-only circular cylinder. GetCircularCylinder returns the placement, the height along local
 * z, a single radius, and the closed-caps flag.
 */
using System.ComponentModel;
using Bentley.Collections;
using Bentley.GeometryNET.Structs;

namespace Bentley.GeometryNET.Common
{
	public interface ICircularCylinder : IAnalyticSolid , ISolid , IGeometry, IExtendable // circular cylinder
	{
		void GetCircularCylinder([Description ("Center and orientation")] out IPlacement placement, [Description ("height along z axis")] out double height, [Description ("radius in xy plane.")] out double radius, [Description ("true for closed caps")] out bool bSolidFlag);
    }
}
