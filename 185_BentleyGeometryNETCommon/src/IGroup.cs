using System.Collections.Generic;
using Bentley.Collections;

namespace Bentley.GeometryNET.Common
{
	/// <summary>
	/// A heterogeneous aggregate of any geometry.
	/// </summary>
	public interface IGroup : IAggregate , IGeometry , IExtendable // general group
	{
		int GetMemberCount();
        /// <returns>An IEnumerable of the IGroup's members.</returns>
        IEnumerable<IGeometry> Members();
    }
}
