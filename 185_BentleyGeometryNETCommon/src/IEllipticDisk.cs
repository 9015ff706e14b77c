/*
 * Read-only elliptic disk in the placement's local xy plane, with one radius along local x and one
 * along local y.
 */
using System.ComponentModel;
using Bentley.Collections;
using Bentley.GeometryNET.Structs;

namespace Bentley.GeometryNET.Common
{
	public interface IEllipticDisk : ISurface , IGeometry , IExtendable // elliptic disk
	{
		void GetEllipticDisk ([Description ("Center and orientation")] out IPlacement placement, [Description ("x direction radius in local xy plane.")] out double radiusA, [Description ("y direction radius in local xy plane.")] out double radiusB);
    }
}
