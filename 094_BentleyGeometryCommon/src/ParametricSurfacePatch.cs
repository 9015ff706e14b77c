/*
 * Records a patch of a parametric surface as the surface, a loop type and a list of bounding curve
 * chains. The setters replace the surface or loop type and always return true. Chains are appended
 * in order to a list created on the first add, so until then the count is zero and enumeration
 * yields nothing.
 */
using System;
using System.Collections.Generic;

namespace Bentley.Geometry.Common
{
    [Serializable]
    public class ParametricSurfacePatch : NullGeometry, IParametricSurfacePatchConstruction
    {    
        /// <summary>
        /// Stays at the LoopType enum's default value until SetLoopType is called.
        /// </summary>
        private LoopType mLoopType;
        private IParametricSurface mSurface;
        private List<ICurveChain> mLoops;

        #region IParametricSurfacePatchConstruction Members

        public ParametricSurfacePatch()
        {
        }

        public LoopType GetLoopType()
        {
            return mLoopType;
        }

        public bool SetLoopType(LoopType loopType)
        {
            mLoopType = loopType;
            return true;
        }

        public IParametricSurface GetSurface()
        {
            return mSurface;
        }

        public bool SetSurface(IParametricSurface surface)
        {
            mSurface = surface;
            return true;
        }

        /// <summary>
        /// Appends without checking for null or repeated chains; the order of addition is the order
        /// in which CurveChains yields them.
        /// </summary>
        public bool AddCurveChain(ICurveChain loop)
        {
            if (mLoops == null)
            {
                mLoops = new List<ICurveChain>();
            }
            mLoops.Add(loop);
            return true;
        }

        public int GetCurveChainCount()
        {
            if (mLoops != null)
            {
                return mLoops.Count;
            }
            return 0;
        }

        public IEnumerable<ICurveChain> CurveChains()
        {
            if (mLoops != null)
            {
                foreach (var lp in mLoops)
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
