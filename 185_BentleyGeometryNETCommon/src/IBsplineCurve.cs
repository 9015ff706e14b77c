/*
 * Read-only B-spline curve data: the order, a closed flag, and control points, weights and knots,
 * each list given as a count plus an enumeration.
 */
using Bentley.Collections;
using Bentley.Collections.Generic;
using Bentley.GeometryNET.Structs;
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
{
	public interface IBsplineCurve : IPrimitiveCurve , ICurve , IGeometry, IExtendable
	{
		int GetOrder();
		bool GetClosed();
		int GetControlPointCount();
        IEnumerable<DPoint3d> ControlPoints();
        int GetWeightCount();
        IEnumerable<double> Weights();
        int GetKnotCount();
        IEnumerable<double> Knots();
    }
}
