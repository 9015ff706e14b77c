/*
 * Builds an interpolating curve by setting its codes and end vectors and appending points and
 * knots; ValidateConstruction then checks the result.
 */
using Bentley.Collections;
using Bentley.GeometryNET.Structs;

namespace Bentley.GeometryNET.Common
{
	public interface IInterpolatingCurveConstruction : IInterpolatingCurve , IPrimitiveCurve  , ICurve , IGeometry , IExtendable
	{
		bool SetEndConditionCode (int endConditionCode);
		bool SetKnotCode (int knotCode);
		bool SetStartVector (DVector3d startVector);
		bool SetEndVector (DVector3d endVector);
		bool AddPoint (DPoint3d Point);
		bool AddKnot (double Knot);
		bool ValidateConstruction ();
	}
}
