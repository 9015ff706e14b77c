/*
 * Holds the two curves of a swept surface, a base geometry and a rail curve, each replaced by its
 * setter and returned by its getter. Both stay null until set, and no relation between them is
 * checked.
 */
using System;

namespace Bentley.Geometry.Common
{
    [Serializable]
    public class SurfaceBySweptCurve : NullGeometry, ISurfaceBySweptCurveConstruction
    {
	    private ICurve mBaseGeometry;
	    private ICurve mRailCurve;

        #region ISurfaceBySweptCurveConstruction Members

        public SurfaceBySweptCurve()
        {
        }

        public ICurve GetBaseGeometry()
        {
            return mBaseGeometry;
        }

        public bool SetBaseGeometry(ICurve baseGeometry)
        {
            mBaseGeometry = baseGeometry;
            return true;
        }

        public ICurve GetRailCurve()
        {
            return mRailCurve;
        }

        public bool SetRailCurve(ICurve railCurve)
        {
            mRailCurve = railCurve;
            return true;
        }

        #endregion

        #region IValidatedConstruction Members

        /// <summary>
        /// Reports success regardless of whether either curve has been set.
        /// </summary>
        public bool ValidateConstruction()
        {
            return true;
        }

        #endregion
    }
}
