/*
 * Reads an aggregate whose members may be any ICurve, not only primitive curves.
 */
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
    {
    public interface ICurveGroup : IAggregate, ICurve, ISweepable, IGeometry
        {
        int GetCurveCount ();
        IEnumerable<ICurve> Curves (); 
        }
    }
