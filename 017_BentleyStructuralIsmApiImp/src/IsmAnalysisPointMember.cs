/*
 * Turns a point support into an analysis member whose solid is a small box centred on the
 * support's location and aligned with its r, s and t axes. The bounding box is then built from
 * that solid. A support with no location gets no solid and no location, and
 * CanDoAnalyticalModelCalcs then reports false.
 */
using System;

namespace Bentley.Structural.Ism.ApiImp
    {
    /// <summary>
    /// IsmAnalysisPointMember object
    /// Circumscribing point support object for analysis model
    /// </summary>
    internal class IsmAnalysisPointMember : IsmAnalysisMember
        {
        #region fields...

        /// <summary>
        /// Stays null when the point support has no location yet.
        /// </summary>
        private IsmPoint3D m_location;

        #endregion

        #region properties...

        public IsmPoint3D Location
            {
            get { return m_location; }
            }

        public override Boolean CanDoAnalyticalModelCalcs
            {
            get { return m_location != null; }
            }

        public override Boolean IsPointMember
            {
            get { return true; }
            }

        #endregion

        #region constructors...

        public IsmAnalysisPointMember (IsmPointSupport pointSupport, Double expandSolidsBy)
            : base(pointSupport)
            {
            SetupGeometry(pointSupport, expandSolidsBy);
            }

        #endregion

        #region API...

        /// <summary>
        /// Needs m_location to be set; CanDoAnalyticalModelCalcs reports whether it is.
        /// </summary>
        public override Double AnalyticalDistanceFromPoint(IsmPoint3D point)
            {
            return m_location.Distance(point);
            }

        #endregion

        #region helper methods...

        private void SetupGeometry(IsmPointSupport pointSupport, Double expandBy)
            {
            // Runs first because GenerateBoundingBoxfromSolids works from the solids this call
            // adds.
            SetupCentroidAndSolids(pointSupport, expandBy);
            GenerateBoundingBoxfromSolids();
            }

        private void SetupCentroidAndSolids(IsmPointSupport pointSupport, Double expandSolidsBy)
            {
            IsmPoint3D position = pointSupport.Location;

            if (position == null)
                {
                // allows circumscribed models for physical models whose point supports do not yet have any geometry
                return;
                }

            m_location = position;

            IsmPoint3D rAxis = pointSupport.RAxis;
            IsmPoint3D sAxis = pointSupport.SAxis;
            IsmPoint3D tAxis = pointSupport.TAxis;

            // If any axis is missing, all three are replaced by the global axes, so supplied and
            // default axes are never mixed.
            if (rAxis == null || sAxis == null || tAxis == null)
                {
                rAxis = new IsmPoint3D(1, 0, 0);
                sAxis = new IsmPoint3D(0, 1, 0);
                tAxis = new IsmPoint3D(0, 0, 1);
                }

            // This is the box's half-width along each axis vector, and it is never below 1 mm. For
            // example, with unit axes, expandSolidsBy of 0 gives a 2 mm cube and 5 mm gives a 10
            // mm cube.
            Double greaterThanAMillimetre = Math.Max(expandSolidsBy, IsmUnits.OneMmInApiUnits());
            IsmPoint3D aVectorOfOneMillimetre = rAxis.Times(greaterThanAMillimetre);
            IsmPoint3D anotherVectorOfOneMillimetre = sAxis.Times(greaterThanAMillimetre);
            IsmPoint3D yetAnotherVectorOfOneMillimetre = tAxis.Times(greaterThanAMillimetre);

            // These are the four corners of the bottom face, one half-width along minus t, at plus
            // or minus r and plus or minus s.
            IsmPolygon3D crossSection = new IsmPolygon3D(new IsmPoint3D[] {
                                        position.Plus(aVectorOfOneMillimetre).Minus(anotherVectorOfOneMillimetre).Minus(yetAnotherVectorOfOneMillimetre),
                                        position.Plus(aVectorOfOneMillimetre).Plus(anotherVectorOfOneMillimetre).Minus(yetAnotherVectorOfOneMillimetre),
                                        position.Minus(aVectorOfOneMillimetre).Plus(anotherVectorOfOneMillimetre).Minus(yetAnotherVectorOfOneMillimetre),
                                        position.Minus(aVectorOfOneMillimetre).Minus(anotherVectorOfOneMillimetre).Minus(yetAnotherVectorOfOneMillimetre)});

            // Offsetting by two half-widths along t gives the top face, so the box is centred on
            // the support's location.
            IsmPolygon3D crossSection2 = crossSection.Offset(yetAnotherVectorOfOneMillimetre.Times(2));

            IsmSolid solid = IsmSolid.NewConvexSolid(crossSection, crossSection2);

            //we'll pretend that our solids are point support members in order to avoid some projection loops
            //outside bay section members
            AddSolid(solid);

            // A point support has no member section, so its characteristic and section dimensions
            // are set to zero.
            SetCharacteristicDimension(0);
            SetMinMaxSectionDimensions(0, 0);
            }
        #endregion
        }
    }
