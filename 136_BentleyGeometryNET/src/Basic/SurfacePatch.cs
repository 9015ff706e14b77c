namespace Bentley.GeometryNET.Basic
{
    using System;
    using System.Collections.Generic;
    using Bentley.GeometryNET;
    using Bentley.GeometryNET.Common;

    /// <summary>
    ///  A SurfacePatch has an exterior loop with optional holes.
    /// </summary>
    [Serializable]
    public class SurfacePatch : ISurfacePatchConstruction
    {
        /// <summary>
        /// Stays null until a setter supplies a loop; the getter hands back null for a patch with
        /// no exterior.
        /// </summary>
        ICurveChain mExteriorLoop;
        /// <summary>
        /// Created lazily by AddHoleLoop, so a patch with no holes holds no list at all; every
        /// reader checks for null.
        /// </summary>
        List<ICurveChain> mHoleLoops;

        #region Constructors

        /// <summary>
        /// Construct an empty SurfacePatch.
        /// </summary> 
        public SurfacePatch (){}
        #endregion
#region Interface

        /// <summary>
        /// Return the exterior loop, if there is one.
        /// </summary>
        /// <returns></returns>
        public ICurveChain GetExteriorLoop ()
            {
            return mExteriorLoop;
            }

        /// <summary>
        /// Set the outer boundary of the surface.
        /// </summary>
        /// <param name="exteriorLoop"></param>
        /// <returns></returns>
        public bool SetExteriorLoop (ICurveChain exteriorLoop)
            {
            // The loop is stored as given, with no null check and no copy, so later edits to the
            // chain show through this patch.
            mExteriorLoop = exteriorLoop;
            return true;
            }

        /// <summary>
        /// Add a hole to the surface patch.
        /// </summary>
        /// <param name="holeLoop"></param>
        /// <returns></returns>
        public bool AddHoleLoop (ICurveChain holeLoop)
            {
            // First hole allocates the list. A null hole is still added and counted.
            if (mHoleLoops == null)
                mHoleLoops = new List<ICurveChain> ();
            mHoleLoops.Add (holeLoop);
            return true;
            }

        /// <summary>
        /// Query the number of holes in the surface patch.
        /// </summary>
        /// <returns></returns>
        public int GetHoleLoopCount ()
            {
            // A null list means zero holes, matching an empty enumeration from HoleLoops.
            if (mHoleLoops != null)
                return mHoleLoops.Count;
            return 0;
            }

        /// <summary>
        /// Return the inner loops as an enumeration.
        /// </summary>
        public IEnumerable<ICurveChain> HoleLoops()
            {
            // Yields nothing when no hole was ever added, so callers may iterate without a null
            // test.
            if (mHoleLoops != null)
                foreach (var loop in mHoleLoops)
                    yield return loop;
            }
        #endregion

        #region IGeometry
        /// <summary>
        ///  Validate the internal data structure (array dimensions, etc.)
        /// </summary>
        /// <returns></returns>
        public bool ValidateConstruction ()
            {
            return true;
            }
        /// <summary>
        /// Send <paramref name="handler"/> a pointer to this as an ISurfacePatch
        /// </summary>
        /// <param name="handler"></param>
        public virtual void DispatchToDDHandler (AbstractDDHandler handler)
            {
            // Overload resolution picks the handler's DDHandle for this static type; that lets the
            // handler treat it as a surface patch.
            handler.DDHandle (this);
            }
        #endregion
        }
}
