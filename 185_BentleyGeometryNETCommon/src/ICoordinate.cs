/*
 * Read-only single point whose one accessor returns its DPoint3d coordinates.
 */
using Bentley.Collections;
using Bentley.GeometryNET.Structs;
using System.ComponentModel;

namespace Bentley.GeometryNET.Common
{
	public interface ICoordinate : ISinglePoint , IPoint , IGeometry , IExtendable
	{
		void GetCoordinate ([Description ("Point coordinates.")] out DPoint3d xyz);
	}
}
