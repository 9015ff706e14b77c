/*
 * Appends primitive curves to a chain, then checks the chain with ValidateConstruction.
 */
using Bentley.Collections;

namespace Bentley.GeometryNET.Common
{
	public interface ICurveChainConstruction : ICurveChain , ICurve , IGeometry , IExtendable
	{
		bool AddCurve (IPrimitiveCurve curve);
		bool ValidateConstruction ();
	}
}
