/*
 * Reads a chain of primitive curves as a count plus an enumeration.
 */
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
    {
    public interface ICurveChain : ICurve, ISweepable, IGeometry
        {
        int GetCurveCount ();
        IEnumerable<IPrimitiveCurve> Curves (); 
        }
    }
