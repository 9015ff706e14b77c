/*
 * Reads an aggregate of arbitrary geometry as a count plus an enumeration.
 */
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
    {
    public interface IGroup : IAggregate, IGeometry
        {
        int GetMemberCount ();
        IEnumerable<IGeometry> Members (); 
        }
    }
