/*
 * Adapts one ISM API axes-orientation object to this layer's interfaces by forwarding every member
 * to the stored API object. Its three axis vectors, vector conversions between frames, and
 * re-expression in a coordinate system come back in new wrappers, with API nulls passed through as
 * null. Arguments are unwrapped with GetInterface first.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;
#pragma warning disable 1591

namespace ZensaTia
{

    /// <summary>
    /// ComVisible(false) keeps the adapter out of COM export. It implements both the orientation
    /// view and the two geometric views.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmAxesOrientation3D : ITypeCast, IIsmAxesOrientation3D
        , IIsmGeometric3D
        , IIsmGeometric
    {

        #region protected def. vars.

        /// <summary>
        /// Set once by the constructor and never reassigned.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmAxesOrientation3D mIIsmAxesOrientation3D;

        #endregion


        #region constructor

        /// <summary>
        /// Stored as given, with no null check.
        /// </summary>
        public CIIsmAxesOrientation3D(Bentley.Structural.Ism.Api_5_0.IIsmAxesOrientation3D IIsmAxesOrientation3D)
        {
            mIIsmAxesOrientation3D = IIsmAxesOrientation3D;
        }

        #endregion

        #region Property implementation IIsmAxesOrientation3D, RAxis

        IIsmPoint3D IIsmAxesOrientation3D.RAxis
        {
            get
            {
                // RAxis, SAxis and TAxis are read-only. Each reads the API twice and returns a new
                // CIIsmPoint3D, or null.
                if (mIIsmAxesOrientation3D.RAxis == null) { return null; }
                return new CIIsmPoint3D(mIIsmAxesOrientation3D.RAxis);
            }
        }

        #endregion

        #region Property implementation IIsmAxesOrientation3D, SAxis

        IIsmPoint3D IIsmAxesOrientation3D.SAxis
        {
            get
            {
                if (mIIsmAxesOrientation3D.SAxis == null) { return null; }
                return new CIIsmPoint3D(mIIsmAxesOrientation3D.SAxis);
            }
        }

        #endregion

        #region Property implementation IIsmAxesOrientation3D, TAxis

        IIsmPoint3D IIsmAxesOrientation3D.TAxis
        {
            get
            {
                if (mIIsmAxesOrientation3D.TAxis == null) { return null; }
                return new CIIsmPoint3D(mIIsmAxesOrientation3D.TAxis);
            }
        }

        #endregion

        #region GetInterface
        /// <exclude>Excluded</exclude>
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmAxesOrientation3D GetInterface()
        {
            // Returns the stored API object typed as axes orientation.
            return mIIsmAxesOrientation3D;
        }
        #endregion

        #region Function implementation IIsmAxesOrientation3D, ToLocalVector

        IIsmPoint3D IIsmAxesOrientation3D.ToLocalVector(IIsmPoint3D globalVector)
        {
            // The argument is unwrapped, the API does the conversion, and a null result stays
            // null. ToGlobalVector below mirrors this in the other direction.
            Bentley.Structural.Ism.Api_5_0.IIsmPoint3D rVal = mIIsmAxesOrientation3D.ToLocalVector(globalVector.GetInterface());
            if (rVal == null) { return null; }
            return new CIIsmPoint3D(rVal);
        }

        #endregion

        #region Function implementation IIsmAxesOrientation3D, ToGlobalVector

        IIsmPoint3D IIsmAxesOrientation3D.ToGlobalVector(IIsmPoint3D localVector)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint3D rVal = mIIsmAxesOrientation3D.ToGlobalVector(localVector.GetInterface());
            if (rVal == null) { return null; }
            return new CIIsmPoint3D(rVal);
        }

        #endregion

        #region Function implementation IIsmAxesOrientation3D, InLocalCoordinates

        IIsmAxesOrientation3D IIsmAxesOrientation3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            // The result is a separate wrapper around whatever orientation the API returns. This
            // instance's field is not reassigned.
            Bentley.Structural.Ism.Api_5_0.IIsmAxesOrientation3D rVal = mIIsmAxesOrientation3D.InLocalCoordinates(coordinateSystem.GetInterface());
            if (rVal == null) { return null; }
            return new CIIsmAxesOrientation3D(rVal);
        }

        #endregion

        #region Function implementation IIsmAxesOrientation3D, InGlobalCoordinates

        IIsmAxesOrientation3D IIsmAxesOrientation3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmAxesOrientation3D rVal = mIIsmAxesOrientation3D.InGlobalCoordinates(coordinateSystem.GetInterface());
            if (rVal == null) { return null; }
            return new CIIsmAxesOrientation3D(rVal);
        }

        #endregion

        #region Function implementation IIsmAxesOrientation3D, Equals

        bool IIsmAxesOrientation3D.Equals(IIsmAxesOrientation3D other, double vectorTolerance)
        {
            // Compares with a single vector tolerance through the API's two-argument Equals.
            return mIIsmAxesOrientation3D.Equals(other.GetInterface(), vectorTolerance);
        }

        #endregion

        #region Function implementation IIsmAxesOrientation3D, Equals

        bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            // The cast picks the three-argument Equals declared on the API's IIsmGeometric, using
            // both a proportional and an absolute tolerance, on the same underlying object.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric)mIIsmAxesOrientation3D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
        }

        #endregion

        #region GetInterface
        /// <exclude>Excluded</exclude>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D IIsmGeometric3D.GetInterface()
        {
            // Both geometric views return the same stored reference.
            return mIIsmAxesOrientation3D;
        }
        #endregion
        #region GetInterface
        /// <exclude>Excluded</exclude>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface()
        {
            return mIIsmAxesOrientation3D;
        }
        #endregion
        #region TypeCast
        /// <exclude>Excluded</exclude>
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
        {
            // The ITypeCast entry point returns the wrapped API object as a plain object.
            return mIIsmAxesOrientation3D;
        }
        #endregion
    }

}
#pragma warning restore 1591
