/*
 * Describes a ruled solid by a count and sequence of sweepable contours, plus a cap flag.
 */
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
    {
    public interface IDgnRuledSweep : IAnalyticSolid, ISolid, IGeometry
        {
        bool GetCapped (); 
        int GetContourCount (); 
        IEnumerable<ISweepable> Contours (); 
        }
    }
