/*
 * A local coordinate frame. It produces local-to-world and world-to-local transforms, scaled axis
 * vectors, a copy with a scaled origin, and a test for a pure xy rotation.
 */
using Bentley.GeometryNET.Structs;

namespace Bentley.GeometryNET.Common
{
	public interface IPlacement
	{
		bool GetNormalizedFrame(out DTransform3d localToWorld);
		IPlacement CopyWithScaledOrigin(double scale);
		bool GetNormalizedFrame(out DTransform3d localToWorld, out DTransform3d worldToLocal);
		void GetScaledXYVectors(double aX, double aY, out DPoint3d xyz, out DVector3d vectorX, out DVector3d vectorY);
		bool IsXYRotation(out DPoint3d xyz, out Angle angle);
    }
}
