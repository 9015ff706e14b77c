/*
 * Read-only circular arc. GetCircularArc returns the placement frame, the radius, the start angle
 * from local x, and the sweep from that start.
 */
using System.ComponentModel;
using Bentley.Collections;
using Bentley.GeometryNET.Structs;

namespace Bentley.GeometryNET.Common
{
	public interface ICircularArc : IPrimitiveCurve , ICurve , IGeometry , IExtendable
	{
		void GetCircularArc([Description("Center and orientation")] out IPlacement placement, [Description("cicle radius.")] out double radius, [Description("Angle (in xy plane) from x axis to start.")] out Angle startAngle, [Description("Angle (in xy plane) from start to end.")] out Angle sweepAngle);
	}
}
