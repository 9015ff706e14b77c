/*
 * Reads a surface ruled between sweepable sections as a count plus an enumeration.
 */
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
    {
    public interface ISurfaceByRuledSweep : ISurface, ISweepable, IGeometry
        {
        int GetSectionCount (); 
        IEnumerable<ISweepable> Sections (); 
        }
    }
