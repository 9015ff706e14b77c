/*
 * Builds a B-spline surface by setting order, closure and control-point count for u and v,
 * appending control points, weights and u and v knots, then validating the result.
 */
using Bentley.Collections;
using Bentley.GeometryNET.Structs;

namespace Bentley.GeometryNET.Common
{
	public interface IBsplineSurfaceConstruction : IBsplineSurface , IParametricSurface , ISurface , IGeometry , IExtendable // bspline surface
	{
		bool SetOrderU (int orderU);
		bool SetClosedU (bool closedU);
		bool SetNumUControlPoint (int numUControlPoint);
		bool SetOrderV (int orderV);
		bool SetClosedV (bool closedV);
		bool SetNumVControlPoint (int numVControlPoint);
		bool AddControlPoint (DPoint3d controlPoint);
		bool AddWeight (double weight);
		bool AddKnotU (double knotU);
		bool AddKnotV (double knotV);
		bool ValidateConstruction ();
	}
}
