/*
 * Appends single points to a chain, then validates the chain.
 */
using Bentley.Collections;

namespace Bentley.GeometryNET.Common
{
	public interface IPointChainConstruction : IPointChain , IPoint , IGeometry , IExtendable
	{
		bool AddPoint (ISinglePoint Point);
		bool ValidateConstruction ();
	}
}
