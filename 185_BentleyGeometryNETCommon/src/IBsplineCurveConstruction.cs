/*
 * Builds a B-spline curve by setting the order and closure and appending control points, weights
 * and knots, then calling ValidateConstruction.
 */
using Bentley.Collections;
using Bentley.GeometryNET.Structs;

namespace Bentley.GeometryNET.Common
{
	public interface IBsplineCurveConstruction : IBsplineCurve , IPrimitiveCurve , ICurve , IGeometry, IExtendable
	{
		bool SetOrder (int order);
		bool SetClosed (bool closed);
		bool AddControlPoint (DPoint3d controlPoint);
		bool AddWeight (double weight);
		bool AddKnot (double knot);
		bool ValidateConstruction ();
	}
}
