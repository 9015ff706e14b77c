using System.Collections.Generic;
using Bentley.Collections;

namespace Bentley.GeometryNET.Common
{
	/// <summary>
	/// Curves are returned in chain order.
	/// </summary>
	public interface ICurveChain : ICurve , IGeometry , IExtendable
	{
		int GetCurveCount();
        /// <returns>An IEnumerable of the ICurveChain's curves.</returns>

        IEnumerable<IPrimitiveCurve> Curves();
    }
}
