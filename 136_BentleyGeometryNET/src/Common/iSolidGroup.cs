/*
 * Reads an aggregate of solids, itself a solid, as a count plus an enumeration.
 */
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
    {
    public interface ISolidGroup : IAggregate, ISolid, IGeometry
        {
        int GetSolidCount (); 
        IEnumerable<ISolid> Solids (); 
        }
    }
