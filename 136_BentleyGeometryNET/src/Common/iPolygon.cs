/*
 * Reads a polygon's stored points as a count and a sequence, alongside the traversal queries it
 * inherits.
 */
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
    {
    public interface IPolygon : IPolygonTraversal, ISurface, ISweepable, IGeometry
        {
        int GetPointCount (); 
        IEnumerable<DPoint3d> Points (); 
        }
    }
