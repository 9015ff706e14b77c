/*
 * A curve that refers to a parent curve, with a reversed flag.
 */
using Bentley.Collections;

namespace Bentley.GeometryNET.Common
{
	public interface ICurveReference : ICurve, IGeometry , IExtendable
	{
		bool GetReversed();
		ICurve GetParentCurve();
	}
}
