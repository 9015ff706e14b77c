using System;
using System.Collections.Generic;
using Bentley.GeometryNET;

namespace Bentley.GeometryNET.Common
{
    /// <summary>
    /// A 3D geometry defined from a sequence of 2D contours.  Adjacent contours are connected by a ruled surface.  The start and end may be capped by planar surfaces.
    /// </summary>
    [Serializable]
    public class DgnRuledSweep : NullGeometry, IDgnRuledSweepConstruction
        {

        bool mCapped;
        /// <summary>
        /// Created lazily on the first AddContour, so it stays null until then and every reader
        /// must check for null.
        /// </summary>
        List<ISweepable> mContour;
        
        #region Member data
        #endregion

        public DgnRuledSweep (){}

        #region IBGInterface_DgnRuledSweep_Methods
        /// <summary>
        /// Returns a boolean flag indicating whether the ends are capped.
        /// </summary>
        public bool GetCapped()
        {
            return mCapped;
        }
        /// <summary>
        /// Sets a boolean flag indicating whether the ends are capped.
        /// </summary>
        public bool SetCapped(bool capped)
        {
            mCapped = capped;
            return true;
        }
        /// <summary>
        /// Adds a contour to the sweep.
        /// </summary>
        public bool AddContour(ISweepable  contour)
        {
            // Contours keep their order of addition, which sets which contours are adjacent and
            // joined by a ruled surface.
            if (mContour == null)
                {
                mContour = new List<ISweepable>();
                }
            // Duplicates and nulls are appended as given, and each call always returns true.
            mContour.Add(contour);
            return true;
        }
        /// <summary>
        /// Returns the number of profiles in the sweep.
        /// </summary>
        public int GetContourCount()
        {
            // A sweep with no contour added reports 0 rather than failing on the null list.
            if (null != mContour)
                return mContour.Count;
            return 0;
        }

        /// <summary>
        /// Returns an enumeration of the contours in the sweep.
        /// </summary>
        public System.Collections.Generic.IEnumerable<ISweepable> Contours ()
            {
            if (null != mContour)
                {
                foreach (ISweepable contour in mContour)
                    {
                    yield return contour;
                    }
                }
            yield break;
            }
        /// <summary>
        /// Validate construction of ruled geometry. This
        /// method may be used for doing checking (such as we're not
        /// trying to construct a DgnRuledSweep out of bogus contours)
        /// and return false if deemed invalid.
        /// </summary>
        public bool ValidateConstruction()
        {
            return true;
        }

        #endregion
        public override void DispatchToDDHandler (AbstractDDHandler handler)
            {
            handler.DDHandle ((IDgnRuledSweep)this);
            }

        }
    }
