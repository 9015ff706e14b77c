/*
 * Read-only surface made of patches, exposed as a patch count and an enumeration.
 */
using Bentley.Collections;
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
{
	public interface IAdjacentSurfacePatches : ISurface , IGeometry , IExtendable
	{
		int GetPatchCount();
		IEnumerable<ISurfacePatch> Patchs ();
	}
}
