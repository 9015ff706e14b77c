/*
 * Exposes a flat circular disk, usable as a sweep profile, by its placement frame and radius.
 */
using System.ComponentModel;

namespace Bentley.GeometryNET.Common
    {
    public interface ICircularDisk : ISurface, ISweepable, IGeometry
        {
        void GetCircularDisk ([Description ("Center and orientation")] out IPlacement placement, [Description ("radius in local xy plane.")] out double radius); 
        }
    }
