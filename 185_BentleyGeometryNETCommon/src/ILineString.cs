using System.Collections.Generic;
using Bentley.Collections.Generic;
using Bentley.Collections;
using Bentley.GeometryNET.Structs;

namespace Bentley.GeometryNET.Common
{
	/// <summary>
	/// An open polyline of ordered points.
	/// </summary>
	public interface ILineString : IPrimitiveCurve, ICurve, IGeometry , IExtendable // line string
	{
		int GetPointCount();
        /// <returns>An IEnumerable of the ILineString's points.</returns>
        IEnumerable<DPoint3d> Points();
    }
}
