using System;
using Bentley.Collections;
using System.Xml.Serialization;
#pragma warning disable 1591

namespace Bentley.Geometry.Common
{
    /// <summary>
    ///  Spiral data: spiral type, start and end point, bearing and curvature, and geometry.
    /// </summary>
    [Serializable]
    public class Spiral : NullGeometry, ISpiralConstruction, ISpiral
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public Spiral()
        {
            // do nothing
        }
        /// <summary>
        /// The spiral type is a free string, stored and returned unchanged; nothing here restricts
        /// it to known names.
        /// </summary>
        string mSpiralType;
        DPoint3d mStartPoint;
        Angle mStartBearing;
        /// <summary>
        /// Curvature is kept as given at each end, with no link to a radius or to the bearings;
        /// keeping start and end values consistent is left to the caller.
        /// </summary>
        double mStartCurvature;
        DPoint3d mEndPoint;
        Angle mEndBearing;
        double mEndCurvature;
        /// <summary>
        /// The geometry object is held by reference and returned as the same instance, so callers
        /// that change it change the spiral's geometry too.
        /// </summary>
        IGeometry mGeom;

        #region ISpiralConstruction Members

        /// <summary>
        /// Get the value of spiralType for this instance.
        /// </summary>
        /// <returns>
        /// the string spiralType.
        /// </returns>
        public string GetSpiralType()
        {
            return mSpiralType;
        }

        /// <summary>
        /// Set the value of spiralType for this instance.
        /// </summary>
        /// <param name="spiralType">
        ///  souce string spiralType for this instance.
        /// </param>
        public bool SetSpiralType(string spiralType)
        {
            // Every setter here accepts any value, null included, and always returns true; failure
            // is never reported at this level.
            mSpiralType = spiralType;
            return true;
        }

        /// <summary>
        /// Get the value of startPoint for this instance.
        /// </summary>
        /// <returns>
        /// the DPoint3d startPoint.
        /// </returns>
        public DPoint3d GetStartPoint()
        {
            return mStartPoint;
        }

        /// <summary>
        /// Set the value of startPoint for this instance.
        /// </summary>
        /// <param name="startPoint">
        ///  souce DPoint3d startPoint for this instance.
        /// </param>
        public bool SetStartPoint(DPoint3d startPoint)
        {
            mStartPoint = startPoint;
            return true;
        }

        /// <summary>
        /// Get the value of startBearing for this instance.
        /// </summary>
        /// <returns>
        /// the Angle startBearing.
        /// </returns>
        public Angle GetStartBearing()
        {
            return mStartBearing;
        }

        /// <summary>
        /// Set the value of startBearing for this instance.
        /// </summary>
        /// <param name="startBearing">
        ///  souce Angle startBearing for this instance.
        /// </param>
        public bool SetStartBearing(Angle startBearing)
        {
            mStartBearing = startBearing;
            return true;
        }

        /// <summary>
        /// Get the value of startCurvature for this instance.
        /// </summary>
        /// <returns>
        /// the double startCurvature.
        /// </returns>
        public double GetStartCurvature()
        {
            return mStartCurvature;
        }

        /// <summary>
        /// Set the value of startCurvature for this instance.
        /// </summary>
        /// <param name="startCurvature">
        ///  souce double startCurvature for this instance.
        /// </param>
        public bool SetStartCurvature(double startCurvature)
        {
            mStartCurvature = startCurvature;
            return true;
        }

        /// <summary>
        /// Get the value of endPoint for this instance.
        /// </summary>
        /// <returns>
        /// the DPoint3d endPoint.
        /// </returns>
        public DPoint3d GetEndPoint()
        {
            return mEndPoint;
        }

        /// <summary>
        /// Set the value of endPoint for this instance.
        /// </summary>
        /// <param name="endPoint">
        ///  souce DPoint3d endPoint for this instance.
        /// </param>
        public bool SetEndPoint(DPoint3d endPoint)
        {
            mEndPoint = endPoint;
            return true;
        }

        /// <summary>
        /// Get the value of endBearing for this instance.
        /// </summary>
        /// <returns>
        /// the Angle endBearing.
        /// </returns>
        public Angle GetEndBearing()
        {
            return mEndBearing;
        }

        /// <summary>
        /// Set the value of endBearing for this instance.
        /// </summary>
        /// <param name="endBearing">
        ///  souce Angle endBearing for this instance.
        /// </param>
        public bool SetEndBearing(Angle endBearing)
        {
            mEndBearing = endBearing;
            return true;
        }

        /// <summary>
        /// Get the value of endCurvature for this instance.
        /// </summary>
        /// <returns>
        /// the double endCurvature.
        /// </returns>
        public double GetEndCurvature()
        {
            return mEndCurvature;
        }

        /// <summary>
        /// Set the value of endCurvature for this instance.
        /// </summary>
        /// <param name="endCurvature">
        ///  souce double endCurvature for this instance.
        /// </param>
        public bool SetEndCurvature(double endCurvature)
        {
            mEndCurvature = endCurvature;
            return true;
        }

        /// <summary>
        /// Get the value of geometry for this instance.
        /// </summary>
        /// <returns>
        /// the IGeometry geometry.
        /// </returns>
        public IGeometry GetGeometry()
        {
            return mGeom;
        }

        /// <summary>
        /// Set the value of geometry for this instance.
        /// </summary>
        /// <param name="geometry">
        ///  souce IGeometry geometry for this instance.
        /// </param>
        public bool SetGeometry(IGeometry geometry)
        {
            mGeom = geometry;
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
