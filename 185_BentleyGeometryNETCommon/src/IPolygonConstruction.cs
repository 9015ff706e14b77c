/*
 * Appends polygon vertices one at a time, then validates the polygon.
 */
using Bentley.Collections;
using Bentley.GeometryNET.Structs;

namespace Bentley.GeometryNET.Common
{
	public interface IPolygonConstruction : IPolygon, IPolygonTraversal, ISurface , IGeometry , IExtendable // polygon
	{
		bool AddPoint (DPoint3d point);
		bool ValidateConstruction ();
	}

}
