/*
 * Describes a flat elliptic disk, usable as a sweep profile, by a placement frame and radii along
 * local x and y.
 */
using System.ComponentModel;

namespace Bentley.GeometryNET.Common
    {
    public interface IEllipticDisk : ISurface, ISweepable, IGeometry
        {
        void GetEllipticDisk ([Description ("Center and orientation")] out IPlacement placement, [Description ("x direction radius in local xy plane.")] out double radiusA, [Description ("y direction radius in local xy plane.")] out double radiusB); 
        }
    }
