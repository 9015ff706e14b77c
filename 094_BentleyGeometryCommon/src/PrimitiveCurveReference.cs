using System;
using Bentley.Collections;
using System.Xml.Serialization;
#pragma warning disable 1591

namespace Bentley.Geometry.Common
{
    /// <summary>
    ///  Reference to a parent primitive curve, optionally reversed.
    /// </summary>
    [Serializable]
    public class PrimitiveCurveReference : NullGeometry, IPrimitiveCurveReferenceConstruction, IPrimitiveCurveReference
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public PrimitiveCurveReference()
        {
            // do nothing
        }
        /// <summary>
        /// Reversal is only a flag; the parent curve itself is never flipped or copied.
        /// </summary>
        bool mReversed;
        /// <summary>
        /// The parent is held by reference, so several references can share one curve, and edits to
        /// it show through every reference.
        /// </summary>
        IPrimitiveCurve mParentCurve;

        #region IPrimitiveCurveReferenceConstruction Members

        /// <summary>
        /// Get the value of reversed for this instance.
        /// </summary>
        /// <returns>
        /// the bool reversed.
        /// </returns>
        public bool GetReversed()
        {
            return mReversed;
        }

        /// <summary>
        /// Set the value of reversed for this instance.
        /// </summary>
        /// <param name="reversed">
        ///  souce bool reversed for this instance.
        /// </param>
        public bool SetReversed(bool reversed)
        {
            mReversed = reversed;
            return true;
        }

        /// <summary>
        /// Get the value of parentCurve for this instance.
        /// </summary>
        /// <returns>
        /// the IPrimitiveCurve parentCurve.
        /// </returns>
        public IPrimitiveCurve GetParentCurve()
        {
            return mParentCurve;
        }

        /// <summary>
        /// Set the value of parentCurve for this instance.
        /// </summary>
        /// <param name="parentCurve">
        ///  souce IPrimitiveCurve parentCurve for this instance.
        /// </param>
        public bool SetParentCurve(IPrimitiveCurve parentCurve)
        {
            // No check stops a reference from being set as its own parent or from forming a cycle
            // with others.
            mParentCurve = parentCurve;
            return true;
        }

        /// <summary>
        /// Reports whether the current state is valid.
        /// </summary>
        /// <returns>
        ///  always true.
        /// </returns>
        public bool ValidateConstruction()
        { return true; }

        #endregion

    }
}
#pragma warning restore 1591
