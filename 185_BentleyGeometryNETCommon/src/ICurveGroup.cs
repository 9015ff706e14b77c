using System.Collections.Generic;
using Bentley.Collections;

namespace Bentley.GeometryNET.Common
{
	/// <summary>
	/// An aggregate of curves of any kind.
	/// </summary>
	public interface ICurveGroup : IAggregate , ICurve , IGeometry , IExtendable
	{
		int GetCurveCount();
        /// <returns>An IEnumerable of the ICurveGroup's members.</returns>
        IEnumerable<ICurve> Curves();
    }
}
