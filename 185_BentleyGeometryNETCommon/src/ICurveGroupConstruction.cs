/*
 * Adds any ICurve as a group member, then checks the group with ValidateConstruction.
 */
using Bentley.Collections;

namespace Bentley.GeometryNET.Common
{
	public interface ICurveGroupConstruction : ICurveGroup , IAggregate , ICurve , IGeometry , IExtendable
	{
		bool AddCurve (ICurve curve);
		bool ValidateConstruction ();
	}
}
