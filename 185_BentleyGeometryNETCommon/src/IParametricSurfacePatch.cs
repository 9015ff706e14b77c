/*
 * Read-only trimmed patch: a parametric surface, a loop type, and the curve chains bounding it.
 */
using System.Collections.Generic;
using Bentley.Collections;

namespace Bentley.GeometryNET.Common
{
	public interface IParametricSurfacePatch : ISurface, IGeometry , IExtendable
	{
		LoopType GetLoopType();
		IParametricSurface GetSurface();
		int GetCurveChainCount();
        /// <returns>An IEnumerable of the IParametricSurfacePatch's curve chains.</returns>
        IEnumerable<ICurveChain> CurveChains();
    }
}
