/*
 * Describes a region by one exterior curve chain and any number of hole chains. The exterior loop
 * is a single replaceable field, while holes accumulate in a list created on the first
 * AddHoleLoop, so a patch without holes reports zero and enumerates nothing.
 */
using System;
using System.Collections.Generic;

namespace Bentley.Geometry.Common
{
    [Serializable]
    public class SurfacePatch : NullGeometry, ISurfacePatchConstruction
    {
        private ICurveChain mExteriorLoop;
        private List<ICurveChain> mHoleLoops;

        #region ISurfacePatchConstruction Members

        public SurfacePatch()
        {
        }
        public ICurveChain GetExteriorLoop()
        {
            return mExteriorLoop;
        }

        /// <summary>
        /// Replaces any earlier exterior loop; passing null clears it.
        /// </summary>
        public bool SetExteriorLoop(ICurveChain exteriorLoop)
        {
            mExteriorLoop = exteriorLoop;
            return true;
        }

        /// <summary>
        /// Holes are not checked against the exterior loop or against each other, and duplicates
        /// are kept.
        /// </summary>
        public bool AddHoleLoop(ICurveChain holeLoop)
        {
            if (mHoleLoops == null)
            {
                mHoleLoops = new List<ICurveChain>();
            }
            mHoleLoops.Add(holeLoop);
            return true;
        }

        public int GetHoleLoopCount()
        {
            if (mHoleLoops != null)
            {
                return mHoleLoops.Count;
            }
            return 0;
        }

        public IEnumerable<ICurveChain> HoleLoops()
        {
            if (mHoleLoops != null)
            {
                foreach (var lp in mHoleLoops)
                {
                    ICurveChain v = lp;
                    yield return v;
                }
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
