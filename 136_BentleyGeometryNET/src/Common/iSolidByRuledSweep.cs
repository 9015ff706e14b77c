/*
 * Reads a solid ruled between sweepable sections as a count plus an enumeration.
 */
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
    {
    public interface ISolidByRuledSweep : ISolid, IGeometry
        {
        int GetSectionCount (); 
        IEnumerable<ISweepable> Sections (); 
        }
    }
