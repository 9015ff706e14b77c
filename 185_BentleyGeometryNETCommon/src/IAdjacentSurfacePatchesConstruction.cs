/*
 * Appends patches one at a time with AddPatch and then checks the assembled surface with
 * ValidateConstruction.
 */
using Bentley.Collections;

namespace Bentley.GeometryNET.Common
{
	public interface IAdjacentSurfacePatchesConstruction : IAdjacentSurfacePatches, ISurface , IGeometry, IExtendable
	{
		bool AddPatch(ISurfacePatch patch);
		bool ValidateConstruction();
	}
}
