/*
 * Stores the parts of a trimmed parametric surface: a loop type, the surface being bounded, and an
 * ordered list of curve chains as loops. Each setter and add call stores its argument without
 * checks and returns true, and no call order is enforced, so any part may still be unset when
 * read. The loop list is created only when the first chain is added; until then the count is zero
 * and enumeration yields nothing. Construction validation always passes. DispatchToDDHandler hands
 * the object to a handler as its patch interface.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Bentley.GeometryNET;

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Description of ParametricSurfacePatch.
    /// </summary>
    [Serializable]
    public class ParametricSurfacePatch : NullGeometry, IParametricSurfacePatchConstruction, IParametricSurfacePatch, ISurface, ISweepable, IGeometry
        {
        /// <summary>
        /// Holds the enum's default value until SetLoopType is called.
        /// </summary>
        private LoopType mLoopType;
        /// <summary>
        /// Null until SetSurface is called; GetSurface returns it as stored.
        /// </summary>
        private IParametricSurface mSurface;
        /// <summary>
        /// Null until the first AddCurveChain; count and enumeration treat null as empty.
        /// </summary>
        private List<ICurveChain> mLoops;

        public ParametricSurfacePatch()
            {
            }

        #region IParametricSurfacePatchConstructionConcreteInterface

        /// <summary>
        /// Return the loopType.
        /// </summary>
        public LoopType GetLoopType()
            {
            return mLoopType;
            }

        /// <summary>
        /// set the loopType.
        /// </summary>
        public bool SetLoopType(LoopType loopType)
            {
            mLoopType = loopType;
            return true;
            }

        /// <summary>
        /// Return the surface.
        /// </summary>
        public IParametricSurface GetSurface()
            {
            return mSurface;
            }

        /// <summary>
        /// set the surface.
        /// </summary>
        public bool SetSurface(IParametricSurface surface)
            {
            mSurface = surface;
            return true;
            }

        
        /// <summary>
        /// Add a single loop to the ParametricSurfacePatch.
        /// </summary>
        public bool AddCurveChain(ICurveChain loop)
            {
            if (mLoops == null)
                {
                mLoops = new List<ICurveChain>();
                }
            // Null chains and repeated chains are appended like any other and keep insertion
            // order.
            mLoops.Add(loop);
            return true;
            }

        /// <summary>
        /// Return total number of values of the ParametricSurfacePatch.
        /// </summary>
        public int GetCurveChainCount()
            {
            if (mLoops != null)
                {
                return mLoops.Count;
                }
            return 0;
            }

        /// <summary>
        /// Lazy enumeration over the live list; adding a chain while iterating makes the list
        /// enumerator throw.
        /// </summary>
        public IEnumerable<ICurveChain> CurveChains()
            {
            if (mLoops != null)
                {
                foreach (ICurveChain thisValue in mLoops)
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
            // The cast routes to the handler overload that takes the patch interface.
            handler.DDHandle ((IParametricSurfacePatch)this);
            }

     
        }
    }
