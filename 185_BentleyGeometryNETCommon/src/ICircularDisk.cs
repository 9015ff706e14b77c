/*
 * Read-only circular disk lying in the placement's local xy plane, with a single radius.
 */
using System.ComponentModel;
using Bentley.Collections;
using Bentley.GeometryNET.Structs;

namespace Bentley.GeometryNET.Common
{
	public interface ICircularDisk : ISurface, IGeometry , IExtendable
	{
		void GetCircularDisk ([Description ("Center and orientation")] out IPlacement placement, [Description ("radius in local xy plane.")] out double radius);
	}
}
