/*
 * A named geometry with a list of IGeometry members, given as a count plus an enumeration.
 */
using System.Collections.Generic;
using Bentley.Collections;

namespace Bentley.GeometryNET.Common
{
	public interface IOperation : IGeometry, IExtendable
	{
		string GetName();
		int GetMemberCount();
        /// <returns>An IEnumerable of the IOperation's members.</returns>
        IEnumerable<IGeometry> Members();        
    }
}
