/*
 * Reads a polyline as a point count and an enumeration of DPoint3d vertices.
 */
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
    {
    public interface ILineString : IPrimitiveCurve, ICurve, ISweepable, IDgnCurveVectorMember, IGeometry
        {
        int GetPointCount ();
        IEnumerable<DPoint3d> Points (); 
        }
    }
