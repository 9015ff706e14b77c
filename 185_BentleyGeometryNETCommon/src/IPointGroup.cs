using System.Collections.Generic;
using Bentley.Collections;

namespace Bentley.GeometryNET.Common
{
	/// <summary>
	/// An aggregate of point geometries.
	/// </summary>
	public interface IPointGroup : IAggregate , IPoint, IGeometry , IExtendable
	{
		int GetMemberCount();
        /// <returns>An IEnumerable of the IPointGroup's members.</returns>
        IEnumerable<IPoint> Members ();
    }
}
