/*
 * Read-only box solid. GetBlock returns its placement, two opposite corners in local coordinates,
 * and a flag that closes the ends.
 */
using System.ComponentModel;
using Bentley.Collections;
using Bentley.GeometryNET.Structs;

namespace Bentley.GeometryNET.Common
{
	public interface IBlock : IAnalyticSolid , ISolid , IGeometry, IExtendable	// block
	{
		void GetBlock([Description ("Origin and orientation")] out IPlacement placement, [Description ("Corner points in local coordinates")] out DPoint3d cornerA, [Description ("Opposite corner point in local coordinates")] out DPoint3d cornerB, [Description ("true for closed ends")] out bool bSolidFlag);
    }
}
