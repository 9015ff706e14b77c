/*
 * Read-only interpolating curve: end condition and knot codes, start and end vectors, and the fit
 * points and knots as counted enumerations.
 */
using Bentley.Collections;
using Bentley.GeometryNET.Structs;
using Bentley.Collections.Generic;
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
{
	public interface IInterpolatingCurve : IPrimitiveCurve , ICurve , IGeometry , IExtendable
	{
		int GetEndConditionCode();
		int GetKnotCode();
		DVector3d GetStartVector();
		DVector3d GetEndVector();
		int GetPointCount();
        IEnumerable<DPoint3d> Points();
        int GetKnotCount();
        IEnumerable<double> Knots();

    }
}
