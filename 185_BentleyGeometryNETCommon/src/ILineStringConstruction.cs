/*
 * Appends vertices to a line string one at a time, then validates it.
 */
using Bentley.Collections;
using Bentley.GeometryNET.Structs;

namespace Bentley.GeometryNET.Common
{
	public interface ILineStringConstruction : ILineString , IPrimitiveCurve , ICurve , IGeometry , IExtendable
	{
		bool AddPoint (DPoint3d Point);
		bool ValidateConstruction ();
	}
}
