/*
 * Reads an aggregate of surfaces, itself a sweepable surface, as a count plus an enumeration.
 */
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
    {
    public interface ISurfaceGroup : IAggregate, ISurface, ISweepable, IGeometry
        {
        int GetSurfaceCount (); 
        IEnumerable<ISurface> Surfaces (); 
        }
    }
