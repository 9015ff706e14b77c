namespace Bentley.Structural.Ism.ApiImp {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Bentley.ECObjects.Instance;
    using Bentley.Geometry.Common;

    /// <summary>
    /// This class is used to convert concentrated surface rebar to UG geometry.
    /// </summary>
    public class IsmConcentratedSurfaceRebarGeometry {
        private bool m_useable;

        /** The DetailingParameters ECInstance, which is common to SurfaceRebar and BeamRebar */
        private IsmRebarDetailingParameters m_detailingParameters;

        /** LayoutPoint property of the ConcentratedSurfaceRebar ECInstance */
        private IsmPoint3D m_layoutPoint;
        /** BarDirection property of the ConcentratedSurfaceRebar ECInstance */
        private IsmPoint3D m_barDirection;
        /** LayoutDirection property of the ConcentratedSurfaceRebar ECInstance */
        private IsmPoint3D m_layoutDirection;

        /** This coordinate system conveys information given by BarDirection and LayoutDirection */
        private IsmAxesOrientation3D m_layoutAxes;

        /** Barshape as rectangle / hook */
        private IsmCurve3D m_barShape;

        /** BarSpacing property of the ConcentratedSurfaceRebar ECInstance */
        private double m_barSpacing;
        /** BarLength property of the ConcentratedSurfaceRebar ECInstance */
        private double m_barLength;
        /** StaggerLength property of the ConcentratedSurfaceRebar ECInstance */
        private double m_staggerLength;
        /** BarCount property of the ConcentratedSurfaceRebar ECInstance */
        private int m_barCount;

        public bool IsUseable {
            get { return this.m_useable; }
        }


        /** BarArea in m^2, derived from the BarType property of the DetailingParameters ECInstance */
        public double BarArea {
            // A missing value reads as zero rather than failing.
            get { return m_detailingParameters.BarArea ?? 0; }
        }

        /** BarDiameter in meters from Rebar instance */
        public double BarDiameter {
            get { return m_detailingParameters.BarDiameter ?? 0; }
        }


        /** BarShape in meters */
        public IGeometry BarShape {
            get { return m_barShape.CommonGeometry(); }
        }

        /** LayoutPoint in meters */
        public IGeometry LayoutPoint {
            get { return m_layoutPoint.CommonGeometry(); }
        }

        /** BarDirection vector in meters */
        public IGeometry BarDirection {
            get { return m_barDirection.CommonGeometry(); }
        }

        /** LayoutDirection vector in meters */
        public IGeometry LayoutDirection {
            get { return m_layoutDirection.CommonGeometry(); }
        }

        /** BarSpacing in meters */
        public double BarSpacing {
            get { return m_barSpacing; }
        }

        /** BarLength in meters */
        public double BarLength {
            get { return m_barLength; }
        }

        /** Length of the detailed bar (including hooks and bends) in meters */
        public double DetailedBarLength {
            get { return this.m_barShape.Length; }
        }

        /** StaggerLength in meters */
        public double StaggerLength {
            get { return m_staggerLength; }
        }

        /** The number of concentrated surface rebars */
        public int BarCount {
            get { return this.m_barCount; }
        }

        /// <summary>
        /// Mass of one rebar.  If there are multiple units, the return value is per-unit mass.
        /// </summary>
        /// <returns>Mass in kilograms.</returns>
        public double IndividualBarMass {
            // Uses the detailed length, hooks included, not BarLength. A detailed length of 2 m
            // and a bar area of 0.0002 m^2 give 0.0004 m^3 times the default unit mass. A missing
            // bar area gives zero mass.
            get { return this.DetailedBarLength * this.BarArea * IsmRebarMaterial.DefaultUnitMass; }
        }

        /// <summary>
        /// Mass of the entire group of rebars, including all units.
        /// </summary>
        /// <returns>Mass in kilograms.</returns>
        public double GroupBarMass {
            // Every bar in the group shares one shape, so the group mass is a plain multiple.
            get { return this.IndividualBarMass * this.BarCount; }
        }

        /// <summary>
        /// True if the bar shape is a line segment representing a straight bar, false if the bar is bent or hooked
        /// </summary>
        public bool BarsAreStraight {
            get { return this.m_barShape is IsmLineSegment3D; }
        }

        public IsmCurve3D BarShape_ {
            get { return this.m_barShape; }
        }



        /// <summary>
        /// Parses most of the SurfaceRebar ECInstance.  You must have called UpdateECPropertyChangesIfNecessary before calling this function.
        /// </summary>
        public IsmConcentratedSurfaceRebarGeometry(IECInstance surfaceRebar) {
            this.m_useable = false;
            this.m_detailingParameters = IsmRebarDetailingParameters.NewForSurfaceRebar(surfaceRebar);

            this.m_layoutPoint = IsmEcPropertyHelper.ReadPoint3DProperty(surfaceRebar, "LayoutPoint");
            this.m_barDirection = IsmEcPropertyHelper.ReadPoint3DProperty(surfaceRebar, "BarDirection");
            this.m_layoutDirection = IsmEcPropertyHelper.ReadPoint3DProperty(surfaceRebar, "LayoutDirection");

            // Missing numeric properties become zero, which the checks below then reject.
            this.m_barSpacing = IsmEcPropertyHelper.ReadDoubleProperty(surfaceRebar, "BarSpacing") ?? 0;
            this.m_barLength = IsmEcPropertyHelper.ReadDoubleProperty(surfaceRebar, "BarLength") ?? 0;
            this.m_staggerLength = IsmEcPropertyHelper.ReadDoubleProperty(surfaceRebar, "StaggerLength") ?? 0;
            this.m_barCount = IsmEcPropertyHelper.ReadIntProperty(surfaceRebar, "BarCount") ?? 0;


            // error checking
            string shortId = IsmObject.GenerateShortId(IsmEcPropertyHelper.ReadStringProperty(surfaceRebar, "Id"));
            // On any early return IsUseable stays false and m_layoutAxes and m_barShape stay
            // unset. Callers should check IsUseable before asking for shapes, lengths, mass or bar
            // positions.
            if (null == this.m_layoutPoint) {
                IsmLogger.warning(string.Format("Cannot draw concentrated surface rebar ({0}) because LayoutPoint is null", shortId));
                this.m_useable = false;
                return;
            } else if (null == this.m_barDirection) {
                IsmLogger.warning(string.Format("Cannot draw concentrated surface rebar ({0}) because BarDirection is null", shortId));
                this.m_useable = false;
                return;
            } else if (null == this.m_layoutDirection) {
                IsmLogger.warning(string.Format("Cannot draw concentrated surface rebar ({0}) because LayoutDirection is null", shortId));
                this.m_useable = false;
                return;
            } else if (0 == this.m_barSpacing) {
                IsmLogger.warning(string.Format("Cannot draw concentrated surface rebar ({0}) because BarSpacing is zero", shortId));
                this.m_useable = false;
                return;
            } else if (0 == this.m_barLength) {
                IsmLogger.warning(string.Format("Cannot draw concentrated surface rebar ({0}) because BarLength is zero", shortId));
                this.m_useable = false;
                return;
            } else if (0 == this.m_barCount) {
                IsmLogger.warning(string.Format("Cannot draw concentrated surface rebar ({0}) because BarCount is zero", shortId));
                this.m_useable = false;
                return;
            } else if (0 == m_barDirection.Magnitude()) {
                IsmLogger.warning(string.Format("Cannot draw concentrated surface rebar ({0}) because BarDirection is (0,0,0)", shortId));
                this.m_useable = false;
                return;
            } else if (0 == m_layoutDirection.Magnitude()) {
                IsmLogger.warning(string.Format("Cannot draw concentrated surface rebar ({0}) because LayoutDirection is (0,0,0)", shortId));
                this.m_useable = false;
                return;
            }

            // First, get the direction vectors correct so they are orthogonal.
            this.m_barDirection = this.m_barDirection.UnitVector();
            this.m_layoutDirection = this.m_layoutDirection.UnitVector();
            double cosine = this.m_barDirection.DotProduct(m_layoutDirection);
            // The cross product below needs two clearly non-parallel directions. Its length is the
            // sine of the angle, so a value near zero would leave UnitVector with nothing usable.
            // A limit of 0.99 rejects directions within roughly 8 degrees of each other.
            if (Math.Abs(cosine) > 0.99) {
                IsmLogger.warning(string.Format("Cannot draw concentrated surface rebar ({0}) because BarDirection and LayoutDirection are nearly parallel", shortId));
                this.m_useable = false;
                return;
            }
            IsmPoint3D xAxis = this.m_barDirection;
            IsmPoint3D unitVectorNormalToPlane = xAxis.CrossProduct(m_layoutDirection).UnitVector();
            // The y axis is the part of the layout plane perpendicular to the bar, so the axes
            // stay orthogonal even when LayoutDirection is skewed.
            IsmPoint3D yAxis = unitVectorNormalToPlane.CrossProduct(xAxis);
            this.m_layoutAxes = new IsmAxesOrientation3D(xAxis, yAxis);

            // Detail the bar
            GenerateBarShape();
            // This is set last, so it is true only after the axes and the bar shape both exist.
            this.m_useable = true;
        }


        /// <summary>
        /// Calculate m_barShape, the local description of the shape of a concentrated surface rebar
        /// </summary>
        private void GenerateBarShape() {
            // The straight bar is centred on the local origin, so each bar's layout point is its
            // midpoint. A BarLength of 2 gives a line from -1 to 1 along the local x axis.
            IsmCurve3D barLine = new IsmLineSegment3D(-this.m_barLength / 2, 0, 0,
                                                        this.m_barLength / 2, 0, 0);
            // Detailing may replace the line with a bent or hooked curve, which is why
            // BarsAreStraight tests the resulting type.
            this.m_barShape = IsmRebarGeometryBuilder.DetailBar(barLine, this.m_detailingParameters);
        }


        /// <summary>
        /// Returns the locatation (center of top face) of concentrated surface rebar # barIndex
        /// </summary>
        /// <param name="barIndex">0 is the first bar, BarCount - 1 is the last bar</param>
        /// <returns>The location in global coordinates</returns>
        public IsmPoint3D BarLayoutPoint(int barIndex) {
            // Bars alternate their stagger: even indices move half the StaggerLength back along
            // BarDirection and odd indices move half forward. With StaggerLength 0.4, bar 0 shifts
            // by -0.2 and bar 1 by +0.2, so neighbouring bar ends are 0.4 apart.
            bool barHasNegativeOffset = (0 == (barIndex % 2));
            double staggerLengthMultiplier = ((barHasNegativeOffset) ? -0.5 : 0.5);
            double staggerOffset = staggerLengthMultiplier * this.m_staggerLength;

            // Get the number of BarSpacing that this bar will be away from the base LayoutPoint,
            // allowing for zero-indexing.
            double barSpacingMultiplier = barIndex - ((this.m_barCount - 1.0) / 2.0);

            // Distance from the base LayoutPoint along the direction of LayoutDirection
            double spacingOffset = barSpacingMultiplier * this.m_barSpacing;

            // calculate the rebar's position parallel and orthogonal to the BarDirection.  This will
            // allow us to combine the two vectors to find the total offset distance.
            double factorOfLayoutDirectionInBarDirection = 1 / (this.m_layoutAxes.SAxis.DotProduct(this.m_layoutDirection));
            IsmPoint3D localOffset = this.m_barDirection.Times(staggerOffset).Plus(this.m_layoutDirection.Times(factorOfLayoutDirectionInBarDirection * spacingOffset));

            return this.m_layoutPoint.Plus(localOffset);
        }

        public IsmCoordinateSystem3D BarCoordinateSystem(int barIndex) {
            // Every bar shares the same axes; only the origin changes with the index.
            return new IsmCoordinateSystem3D(BarLayoutPoint(barIndex), this.m_layoutAxes);
        }

        public IsmCurve3D DetailedGlobalGeometry(int barIndex) {
            return BarCoordinateSystem(barIndex).ToGlobalCoordinates(this.BarShape_);
        }


        /// <summary>
        /// Calculate the global geometry of each bar
        /// </summary>
        /// <returns>A list of IsmCurve3D's described in meters</returns>
        public List<IsmCurve3D> DetailedGlobalBarGeometries() {
            List<IsmCurve3D> barShapes = new List<IsmCurve3D>();
            // Yields one curve per bar in index order, so list position matches barIndex.
            for (int barIndex = 0; barIndex < this.BarCount; barIndex++) {
                barShapes.Add(DetailedGlobalGeometry(barIndex));
            }
            return barShapes;
        }
    }
}
