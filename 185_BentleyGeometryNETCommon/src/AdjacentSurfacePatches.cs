/*
 * Keeps an ordered collection of surface patches that callers build up one at a time and later
 * read back by count or by enumeration. The backing list is created on the first AddPatch, so a
 * new object reports zero patches and enumerates nothing. No check is made on the patches, and
 * construction validation always passes. DispatchToDDHandler sends the object to a handler as its
 * patches interface.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Bentley.GeometryNET;

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Description of AdjacentSurfacePatches.
    /// </summary>
    [Serializable]
    public class AdjacentSurfacePatches : NullGeometry, IAdjacentSurfacePatchesConstruction, IAdjacentSurfacePatches, ISurface, ISweepable, IGeometry
        {
        /// <summary>
        /// Null until the first AddPatch; every reader treats null as empty.
        /// </summary>
        private List<ISurfacePatch> Patch;

        public AdjacentSurfacePatches()
            {
            }

        #region IAdjacentSurfacePatchesConstructionConcreteInterface

        
        /// <summary>
        /// Add a single patch to the AdjacentSurfacePatches.
        /// </summary>
        public bool AddPatch(ISurfacePatch patch)
            {
            if (Patch == null)
                {
                Patch = new List<ISurfacePatch>();
                }
            // Nothing is checked, so null entries and repeats of the same patch are kept in
            // insertion order.
            Patch.Add(patch);
            return true;
            }

        /// <summary>
        /// Return total number of values of the AdjacentSurfacePatches.
        /// </summary>
        public int GetPatchCount()
            {
            if (Patch != null)
                {
                return Patch.Count;
                }
            return 0;
            }

        /// <summary>
        /// Yields lazily from the live list, so an AddPatch during enumeration makes the list
        /// enumerator throw.
        /// </summary>
        public IEnumerable<ISurfacePatch> Patchs()
            {
            if (Patch != null)
                {
                foreach (ISurfacePatch thisValue in Patch)
                    {
                    yield return thisValue;
                    }
                }
            }

        
        /// <summary>
        /// Validate the construction; always succeeds.
        /// </summary>
        public bool ValidateConstruction()
            {
            return true;
            }

        #endregion

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public override void DispatchToDDHandler (AbstractDDHandler handler)
            {
            // The cast picks the handler overload that takes the patches interface rather than a
            // more general one.
            handler.DDHandle ((IAdjacentSurfacePatches)this);
            }

     
        }
    }
