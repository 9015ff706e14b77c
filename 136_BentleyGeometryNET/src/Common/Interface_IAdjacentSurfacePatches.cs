using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Interface for (read only) access to collection of a list same geometric surface object per "outer list" version of the data carried by IAdjacentSurfacePatchesConstruction.
    /// </summary>
    public interface IAdjacentSurfacePatches : ISurface
        {
        /// <summary>
        /// Directly get number of adjacent surface patches.
        /// </summary>
        Int32 GetPatchCount ();

        /// <summary>
        /// Enumerable model of items in the patches collection.
        /// </summary>
        IEnumerable<ISurfacePatch> Patchs ();
        }

    /// <summary>
    /// Construction interface for adjacent surface patches.
    /// </summary>
    public interface IAdjacentSurfacePatchesConstruction : IAdjacentSurfacePatches
        {
        /// <summary>
        /// Add one more surface patch.
        /// </summary>
        Boolean AddPatch (ISurfacePatch patch);
        
        /// <summary>
        /// Validate all surface patches.
        /// </summary>
        Boolean ValidateConstruction ();
        }
    }
