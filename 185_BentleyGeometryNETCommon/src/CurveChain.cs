namespace Bentley.GeometryNET.Common
{
    using Bentley.GeometryNET;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    [Serializable]
    public class CurveChain: NullGeometry, ICurveChainConstruction
        {
        /// <summary>
        /// Stays null until the first AddCurve, so GetCurveCount and Curves treat a null list as
        /// empty.
        /// </summary>
        List<IPrimitiveCurve> mCurve;
        public CurveChain()
            {
            }
        #region implementational methods (constructors, handlers, etc.)

        /// <summary>
        /// Adds the curve to this curveChain
        /// </summary>
        public bool AddCurve(IPrimitiveCurve curve)
            {
            if (null == mCurve)
                mCurve = new List<IPrimitiveCurve>();
            // Curves keep the order they were added in. Nulls and duplicates are stored, and the
            // call always returns true.
            mCurve.Add(curve);
            return true;
            }


        /// <summary>
        /// Returns count of curves in this curveChain
        /// </summary>
        public int GetCurveCount()
            {
            // Returns zero for a chain that has never had a curve added.
            if (null != mCurve)
                return mCurve.Count;
            else
                return 0;
            }


        /// <summary>
        /// Enumerates the curves in this curveChain.
        /// </summary>
        public IEnumerable<IPrimitiveCurve> Curves()
            {
            // Enumeration is deferred, so curves added before enumeration begins are included.
            // Adding while enumerating makes List throw.
            if (null != mCurve)
                foreach (IPrimitiveCurve curve in mCurve)
                    yield return curve;
            }

        /// <summary>
        /// Checks whether all arguments present.  (No checks for validity.)
        /// </summary>
        public bool ValidateConstruction()
            {
            // Always true, even for an empty chain.
            return true;
            }

        public override void DispatchToDDHandler(AbstractDDHandler handler)
            {
            handler.DDHandle(this);
            }
        #endregion
        }
    }
