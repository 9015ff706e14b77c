namespace Bentley.GeometryNET.Basic
{
    using System;
    using System.Collections.Generic;
    using Bentley.GeometryNET;
    using Bentley.GeometryNET.Common;
    /// <summary>
    /// An DgnRuledSweep consists of a set of contours which are swept in a piecewise linear fashion defined by rules which
    /// connect the contours.  The key rule is that for each curve vector, any given point in space shall only
    /// have an intersection with each curve once.  This allows a simple algorithm as described in
    /// David Rogers "An Introduction to NURB" page 172.  From this rule it follows that any point adjacent
    /// to a leading or trailing profile, if it does not have an intersection with the adjacent profile, shall on
    /// every projection line from any point located on any profile have an intersection with the Ruled Surface
    /// Wire Body.
    /// </summary>
    [Serializable]
    public class DgnRuledSweep : IDgnRuledSweepConstruction
        {
        /// <summary>
        /// False unless SetCapped(true) is called.
        /// </summary>
        bool mCapped;

        /// <summary>
        /// Contours in the order added; that order is the sequence the sweep rules connect. Created
        /// lazily by AddContour.
        /// </summary>
        List<ISweepable> mContour;

        /// <summary>
        /// Initialize a new DgnRuledSweep.  This would typically then have contours added via AddContour, and capped = true or false via
        /// SetCapped.
        /// </summary>
        public DgnRuledSweep (){}

        #region Interface
 
        /// <summary>
        /// Return true if the solid is capped.
        /// </summary>
        /// <returns></returns>
        public bool GetCapped ()
            {
            return mCapped;
            }

        /// <summary>
        /// Set the flag indicating whether the solid is capped.
        /// </summary>
        /// <param name="capped"></param>
        /// <returns></returns>
        public bool SetCapped (bool capped)
            {
            mCapped = capped;
            return true;
            }

        /// <summary>
        /// Add a contour to this DgnRuledSweep.
        /// </summary>
        /// <param name="contour"></param>
        /// <returns></returns>
        public bool AddContour (ISweepable contour)
            {
            // First contour allocates the list. Duplicates and nulls are appended as given.
            if (mContour == null)
                mContour = new List<ISweepable> ();
            mContour.Add (contour);
            return true;
            }

        /// <summary>
        /// Query the number of contours.
        /// </summary>
        /// <returns></returns>
        public int GetContourCount ()
            {
            // No contour ever added counts as zero rather than failing.
            if (mContour != null)
                return mContour.Count;
            return 0;
            }

        /// <summary>
        /// Return the contours as an enumeration.
        /// </summary>
        public IEnumerable<ISweepable> Contours ()
            {
            // Enumerates in insertion order and yields nothing if the list was never created.
            if (mContour != null)
                foreach (var c in mContour)
                    yield return c;
            }
        #endregion

        #region IGeometry
        /// <summary>
        /// Validate the internal data structure (array dimensions, etc.)
        /// </summary>
        /// <returns></returns>
        public bool ValidateConstruction ()
            {
            return true;
            }
        /// <summary>
        /// Send <paramref name="handler"/> a pointer to this as an IDgnRuledSweep
        /// </summary>
        /// <param name="handler"></param>
        public virtual void DispatchToDDHandler(AbstractDDHandler handler)
            {
            // Visitor dispatch with this object typed as a ruled sweep construction.
            handler.DDHandle (this);
            }
        #endregion
        }
    }
