/*
 * Sets a patch's loop type and surface, adds its boundary curve chains, then validates the patch.
 */
using Bentley.Collections;

namespace Bentley.GeometryNET.Common
{
	public interface IParametricSurfacePatchConstruction : IParametricSurfacePatch , ISurface , IGeometry , IExtendable
	{
		bool SetLoopType (LoopType loopType);
		bool SetSurface (IParametricSurface surface);
		bool AddCurveChain (ICurveChain loop);
		bool ValidateConstruction ();
	}
}
