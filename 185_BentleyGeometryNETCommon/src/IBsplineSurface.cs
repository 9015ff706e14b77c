/*
 * Read-only B-spline surface. Order, closure and control-point count are given separately for the
 * u and v directions. There is one shared control-point list and one weight list, but separate u
 * and v knot lists.
 */
using Bentley.Collections;
using Bentley.Collections.Generic;
using Bentley.GeometryNET.Structs;
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
{
	public interface IBsplineSurface : IParametricSurface , ISurface , IGeometry , IExtendable
	{
		int GetOrderU ();
		bool GetClosedU ();
		int GetNumUControlPoint ();
		int GetOrderV ();
		bool GetClosedV ();
		int GetNumVControlPoint ();
		int GetControlPointCount ();
        IEnumerable<DPoint3d> ControlPoints();
        int GetWeightCount ();
        IEnumerable<double> Weights();
        int GetKnotUCount ();
        IEnumerable<double> KnotUs ();

        int GetKnotVCount();
        IEnumerable<double> KnotVs ();

    }
}
