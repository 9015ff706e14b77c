/*
 * Describes a local coordinate frame. It can be read as a normalized local-to-world transform,
 * optionally with its world-to-local inverse, or as an origin plus three axis vectors. It can also
 * be copied with a scaled origin or cloned, and queried for scaled xy vectors, an xy rotation, or
 * a center with unit z.
 */
using System.Linq;

namespace Bentley.GeometryNET.Common
    {
    public interface IPlacement
        {
        bool GetNormalizedFrame (out DTransform3d localToWorld);
        bool GetNormalizedFrame(
            out DPoint3d origin,
            out DVector3d vectorX,
            out DVector3d vectorY,
            out DVector3d vectorZ
            );
        IPlacement CopyWithScaledOrigin (double scale);
        IPlacement Clone ();
        bool GetNormalizedFrame (out DTransform3d localToWorld,
                out DTransform3d worldToLocal);
        void GetScaledXYVectors (
            double aX,                      // IN scale length
            double aY,                      // IN scale length
            out DPoint3d xyz,
            out DVector3d vectorX,          // Computed from the unproject of x=aX+origin, y=origin.
            out DVector3d vectorY           // Computed from the unproject of x=origin, y=aY+origin.
            );
        bool IsXYRotation(out DPoint3d xyz, out Angle angle);
        bool GetCenterNormalizedZ(out DPoint3d center, out DVector3d unitZ);
        }

    }
