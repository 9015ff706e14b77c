/*
 * Reads a chain of single points as a count plus an enumeration.
 */
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
    {
    public interface IPointChain : IPoint, IGeometry
        {
        int GetPointCount (); 
        IEnumerable<ISinglePoint> Points (); 
        }
    }
