/*
 * Exposes a single point geometry whose coordinates come back as one DPoint3d.
 */
using System.ComponentModel;

namespace Bentley.GeometryNET.Common
    {
    public interface ICoordinate : ISinglePoint, IPoint, IGeometry
        {
        void GetCoordinate ([Description ("Point coordinates.")] out DPoint3d xyz); 
        }
    }
