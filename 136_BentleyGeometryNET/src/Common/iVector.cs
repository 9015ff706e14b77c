/*
 * Describes a vector anchored at a reference point, with both returned from one getter.
 */
using System.ComponentModel;

namespace Bentley.GeometryNET.Common
    {
    public interface IVector : ISinglePoint, IPoint, IGeometry
        {
        void GetVector (
                [Description ("Reference point")] out DPoint3d xyz, 
                [Description ("Vector data")] out DVector3d vector);
        }
    }
