/*
 * Collects surface patches in insertion order, creating the backing list only on the first
 * AddPatch, so an untouched instance reports a count of zero and enumerates nothing. Patches are
 * handed out through a lazy iterator rather than the list itself.
 */
using System;
using System.Collections.Generic;

namespace Bentley.Geometry.Common
{
    [Serializable]
    public class AdjacentSurfacePatches : NullGeometry, IAdjacentSurfacePatchesConstruction
    {
        private List<ISurfacePatch> Patch;

        #region IAdjacentSurfacePatchesConstruction Members

        public AdjacentSurfacePatches()
        {
        }

        /// <summary>
        /// Always appends and returns true; null and duplicate patches are stored as given.
        /// </summary>
        public bool AddPatch(ISurfacePatch patch)
        {
            if (this.Patch == null)
            {
                this.Patch = new List<ISurfacePatch>();
            }
            this.Patch.Add(patch);
            return true;
        }

        public int GetPatchCount()
        {
            if (this.Patch != null)
            {
                return this.Patch.Count;
            }
            return 0;
        }

        public IEnumerable<ISurfacePatch> Patchs()
        {
            if (Patch == null)
            {
                yield break;
            }

            foreach (ISurfacePatch v in Patch)
            {
                yield return v;
            }
        }
        #endregion

        #region IValidatedConstruction Members

        public bool ValidateConstruction()
        {
            return true;
        }

        #endregion
    }
}
