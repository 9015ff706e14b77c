/*
 * Read-only polygon whose vertices are given as DPoint3d values, a count plus an enumeration.
 */
using Bentley.Collections;
using Bentley.Collections.Generic;
using Bentley.GeometryNET.Structs;
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
{
	public interface IPolygon : IPolygonTraversal , ISurface , IGeometry , IExtendable
	{
		int GetPointCount();
        /// <returns>An IEnumerable of the IPolygon's points.</returns>
        IEnumerable<DPoint3d> Points();
    }
}
