/*
 * Reads an aggregate of any IPoint members, including nested chains or groups.
 */
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
    {
    public interface IPointGroup : IAggregate, IPoint, IGeometry
        {
        int GetMemberCount (); 
        IEnumerable<IPoint> Members (); 
        }
    }
