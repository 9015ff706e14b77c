/*
 * Read-only ordered sequence of ISinglePoint items, given as a count plus an enumeration.
 */
using Bentley.Collections;
using Bentley.Collections.Generic;
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
{
	public interface IPointChain : IPoint, IGeometry , IExtendable
	{
		int GetPointCount();
        /// <returns>An IEnumerable of the IPointChain's points.</returns>
        IEnumerable<ISinglePoint> Points();
    }
}
