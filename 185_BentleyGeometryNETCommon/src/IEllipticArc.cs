/*
 * Read-only elliptic arc. GetEllipticArc returns the placement, one radius each for local x and
 * local y, and start and sweep given as parametric angles.
 */
using System.ComponentModel;
using Bentley.Collections;
using Bentley.GeometryNET.Structs;

namespace Bentley.GeometryNET.Common
{
	public interface IEllipticArc : IPrimitiveCurve , ICurve , IGeometry , IExtendable // elliptic arc
	{
		void GetEllipticArc([Description("Center and orientation")] out IPlacement placement, [Description("radius on X axis of local system.")] out double radiusA, [Description("radius on Y axis of local system.")] out double radiusB, [Description("Parametric angle of start point.")] out Angle startAngle, [Description("Parametric angle of end point.")] out Angle sweepAngle);
	}
}
