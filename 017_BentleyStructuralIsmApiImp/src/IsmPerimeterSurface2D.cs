using System;
using System.Text;
using System.Collections.Generic;
using System.Xml;
using Bentley.Structural.Ism.Api_5_0;

// Note a perimter surface uses version 5.0 of the API, regardless of the main program API version.
namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Implements the IsmPerimeterSurface2D interface.
    /// </summary>
    /// <ingroup Geometry2D
    public class IsmPerimeterSurface2D : IsmSurface2D
    {
        /// <summary>
        /// Both fields are set only in the constructors, and the transform methods return new
        /// surfaces, so an instance never changes after construction. When the constructors return
        /// normally, m_holes is never null but may be empty, and every stored curve has passed the
        /// closed-curve check.
        /// </summary>
        private IsmCurve2D m_outerPerimeter;
        private IsmCurve2D[] m_holes;

        /// <summary>
        /// Constructor for perimeter surface w/o holes.
        /// </summary>
        /// <param name="outerPerimeter">the outer perimeter.</param>
        public IsmPerimeterSurface2D(IsmCurve2D outerPerimeter)
            : this(outerPerimeter, null)
        {
        }

        /// <summary>
        /// Constructor for perimeter surface w/ holes.
        /// </summary>
        /// <param name="outerPerimeter">the outer perimeter.</param>
        /// <param name="holes">the holes, may be null if none.</param>
        public IsmPerimeterSurface2D(IsmCurve2D outerPerimeter, IsmCurve2D[] holes)
        {
            if (!outerPerimeter.IsClosed(0.0, IsmTolerances.ClosedCurveToleranceInApiUnits))
            {
                IsmExceptionHelper.ThrowArgumentInvalid("outerPerimeter", "Outer perimeter of Perimeter Surface must be closed curve.");
            }
            m_outerPerimeter = outerPerimeter;

            // A null holes array is treated as zero holes, so m_holes is never null and HoleCount
            // and the loops over m_holes need no null checks.
            int numHoles = holes != null ? holes.Length : 0;
            m_holes = new IsmCurve2D[numHoles];
            for (int loop = 0; loop < numHoles; loop++)
            {
                if (!holes[loop].IsClosed(0.0, IsmTolerances.ClosedCurveToleranceInApiUnits))
                {
                    IsmExceptionHelper.ThrowArgumentInvalid("holes", "Holes in Perimeter must be closed curves.");
                }
                    // The caller's array itself is not kept; entries are copied into a new array,
                    // so later changes to that array do not alter this surface.
                    m_holes[loop] = holes[loop];
            }
        }

        /// <summary>
        /// Constructor using common geometry surface patch.
        /// </summary>
        /// <param name="surfacePatch">the surface patch.</param>
        public IsmPerimeterSurface2D(Bentley.Geometry.Common.ISurfacePatch surfacePatch)
        {
            // The direct cast throws InvalidCastException if the exterior loop does not convert to
            // an IsmCurve2D.
            m_outerPerimeter = (IsmCurve2D)IsmGeometryHelper.ToIsmGeometry(surfacePatch.GetExteriorLoop());

            // Define closed curve tolerance in terms of API distances units.
            double closedCurveTolerance = IsmTolerances.ClosedCurveToleranceInApiUnits;

            if (!m_outerPerimeter.IsClosed(0.0, closedCurveTolerance))
            {
                IsmExceptionHelper.ThrowArgumentInvalid("surfacePatch", "Outer perimeter in Perimeter Surface must be closed curves.");
            }

            // The array is sized from GetHoleLoopCount, so that count must equal the number of
            // loops HoleLoops yields.
            int numHoles = surfacePatch.GetHoleLoopCount();
            m_holes = new IsmCurve2D[numHoles];
            int i = 0;
            foreach (var holeLoop in surfacePatch.HoleLoops())
            {
                m_holes[i] = (IsmCurve2D)IsmGeometryHelper.ToIsmGeometry(holeLoop);
                if (!m_holes[i].IsClosed(0.0, closedCurveTolerance))
                {
                    IsmExceptionHelper.ThrowArgumentInvalid("surfacePatch", "Holes in Perimeter Surface must be closed curves.");
                }
                i++;
            }
        }

        #region Factory - Surfaces

        /// <summary>
        /// Create PerimeterSurface2D surface patch using XY coordinates of polygon.
        /// </summary>
        /// <param name="x">an array of double values representing X coordinates.</param>
        /// <param name="y">an array of double values representing Y coordinates.</param>
        /// <return>a PerimeterSurface2D polygon.</return>
        public static IsmSurface2D NewPolygon2D(double[] x, double[] y)
        {
            // AddPointToClose asks the polyline to close an open point list, so a plain list of
            // corners still passes the constructor's closed-curve check.
            IsmPolyline2D pline = new IsmPolyline2D(x, y, IsmPolylineCreationFlags.AddPointToClose);
            return new IsmPerimeterSurface2D(pline);
        }

        /// <summary>
        /// Create PerimeterSurface2D surface patch using points of polygon.
        /// </summary>
        /// <param name="points">an array of points.</param>
        /// <return>a PerimeterSurface2D polygon.</return>
        public static IsmSurface2D NewPolygon2D(IsmPoint2D[] points)
        {
            IsmPolyline2D pline = new IsmPolyline2D(points, IsmPolylineCreationFlags.AddPointToClose);
            return new IsmPerimeterSurface2D(pline);
        }
        
        /// <summary>
        /// Create PerimeterSurface2D surface patch representing a circle.
        /// </summary>
        /// <param name="centerX">X coordinate of center of circle's center.</param>
        /// <param name="centerY">Y coordinate of center of circle's center.</param>
        /// <param name="radius">The circle's radius.</param>
        /// <return>a PerimeterSurface2D circle.</return>
        public static IsmSurface2D NewCircle2D(double centerX, double centerY, double radius)
        {
            return NewCircle2D(new IsmPoint2D(centerX, centerY), radius);
        }

        /// <summary>
        /// Create PerimeterSurface2D surface patch representing a circle.
        /// </summary>
        /// <param name="center">the point at the center of circle's center.</param>
        /// <param name="radius">The circle's radius.</param>
        /// <return>a PerimeterSurface2D circle.</return>
        public static IsmSurface2D NewCircle2D(IsmPoint2D center, double radius)
        {
            double start = 0.0;
            // A sweep of 2π brings the arc back to its start angle, so the arc is closed and is
            // accepted as an outer perimeter.
            double sweep = Math.PI * 2.0;

            IsmCircularArc2D arc = new IsmCircularArc2D(center, radius, start, sweep);
            return new IsmPerimeterSurface2D(arc);
        }

        #endregion

        #region Parser
        /// <summary>
        /// New PerimeterSurface2D from XML
        /// </summary>
        /// <param name="reader">The XML reader.</param>
        /// <return>Populated PerimeterSurface2D.</return>
        public static IsmPerimeterSurface2D New(System.Xml.XmlReader reader)
        {
            // Check expected document node.
            IsmGeometric.CheckAtElementType(reader, "PerimeterSurface2D");

            // Move to next element.
            reader.ReadStartElement();

            // Parse outer perimeter.
            IsmCurve2D outerCurve = (IsmCurve2D)IsmGeometryParser.ParseXml(reader);

            // Parse holes until end of element.
            List<IsmCurve2D> holes = new List<IsmCurve2D>();
            // Every child element after the first is read as a hole, so the outer curve must
            // always come first, matching the order written by ToXml. If the end element directly
            // follows the outer curve, the result has zero holes. Each ParseXml call must consume
            // one whole child element for this loop to reach the end element.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                holes.Add((IsmCurve2D)IsmGeometryParser.ParseXml(reader));
            }

            // Move past end element.
            reader.ReadEndElement();

            // Closure is checked only here, after parsing, so an open curve in the XML is reported
            // as an invalid argument by the constructor rather than by the parser.
            return new IsmPerimeterSurface2D(outerCurve, holes.ToArray());
        }

        #endregion
        #region Intersections and collisions

        /// <summary>
        /// Computes the points of intersection of a line segment.
        /// </summary>
        /// <param name="pt1">The end point of the line segment.</param>
        /// <param name="pt2">The end point of the line segment.</param>
        /// <param name="intersections">Contains the intersection point on return, if any.</param>
        /// <param name="tolerance">Tolerances used to account for floating point errors.</param>
        protected override void LineIntersection(IsmPoint2D pt1, IsmPoint2D pt2, List<IsmPoint2D> intersections, double tolerance, bool withHoles = false)
        {
            intersections.AddRange(m_outerPerimeter.LineIntersection(pt1, pt2, tolerance));
            // Holes are tested only when withHoles is true; by default only the outer boundary is
            // intersected. Points are appended, so anything already in intersections is kept.
            if (withHoles)
            {
                foreach (var hole in m_holes)
                {
                    intersections.AddRange(hole.LineIntersection(pt1, pt2, tolerance));
                }
            }
        }
        #endregion

        #region Bentley.Geometry

        /// <summary>
        /// Convert to a CommonGeometry representation.
        /// </summary>
        /// <returns>CommonGeometry as an IGeometry.</returns>
        public override Bentley.Geometry.Common.IGeometry CommonGeometry()
        {
            var pathCurve = new Bentley.Geometry.Common.SurfacePatch();
            pathCurve.SetExteriorLoop((Bentley.Geometry.Common.ICurveChain)IsmGeometryHelper.ToEcCurveChain(m_outerPerimeter));
            // Holes are added in index order, so hole i here is the same as HolePerimeter(i).
            int numHoles = HoleCount;
            for (int i = 0; i < numHoles; i++)
            {
                pathCurve.AddHoleLoop((Bentley.Geometry.Common.ICurveChain)IsmGeometryHelper.ToEcCurveChain(HolePerimeter(i)));
            }

            IsmGeometryHelper.AddIsmGeometryTag(pathCurve, "IsmPerimeterSurface2D");

            return pathCurve;
        }

        #endregion
        #region ToXml
        /// <summary>
        /// Convert to a XML representation.
        /// </summary>
        /// <param name="significantFigures">number of significant figures to round to.</param>
        /// <returns>Representation as XML.</returns>
        public override string ToXml(int significantFigures)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<PerimeterSurface2D>");
            // The outer perimeter must be written before the holes, because New reads the first
            // child as the outer perimeter and the rest as holes.
            sb.Append(m_outerPerimeter.ToXml(significantFigures));
            foreach (var hole in m_holes)
            {
                sb.Append(hole.ToXml(significantFigures));
            }
            sb.Append("</PerimeterSurface2D>");

            return sb.ToString();
        }
        #endregion

        #region ToPropertyObjectTreeViewContent
        /// <summary>
        /// Fills an Xml Element with content describing this item for use in Visual Bentley Structural PropertyApp.
        /// </summary>
        /// <param name="xmlDoc">The XmlDocument the element belongs to.</param>
        /// <param name="rootNode">The XmlElement to fill.</param>
        /// <param name="significantFigures">number of significant figures to round real values to.</param>
        /// <param name="nameOverride">optional override for the displayed name, pass null to get the default name</param>
        /// <param name="userUnit">preferred unit code to use. If null units are calculated automatically.</param>
        public override void GetPropertyObjectTreeViewContent(XmlDocument xmlDoc, XmlElement rootNode, int significantFigures, string nameOverride, string userUnit)
        {
            // Root node.
            XmlElement rootElement = rootNode;
            XmlAttribute displayLabelAttr = xmlDoc.CreateAttribute("displayLabel");
            displayLabelAttr.Value = IsmGeometric.FormatTreeViewContentNodeDisplayLabel(nameOverride, "PerimeterSurface2D");
            rootElement.Attributes.Append(displayLabelAttr);

            // Outer perimeter.
            XmlElement outerElement = xmlDoc.CreateElement("IsmCurve2D");
            m_outerPerimeter.GetPropertyObjectTreeViewContent(xmlDoc, outerElement, significantFigures, "Outer Perimeter", userUnit);
            rootElement.AppendChild(outerElement);

            // Holes.
            for (int i = 0; i < m_holes.Length; i++)
            {
                IsmCurve2D hole = m_holes[i];
                // Hole labels are zero-based, so three holes show as "Hole 0", "Hole 1" and "Hole
                // 2".
                string holeDisplayName = string.Format("Hole {0}", i);

                XmlElement holeElement = xmlDoc.CreateElement("IsmCurve2D");
                hole.GetPropertyObjectTreeViewContent(xmlDoc, holeElement, significantFigures, holeDisplayName, userUnit);
                rootElement.AppendChild(holeElement);
            }
        }
        #endregion

        #region UserString

        /// <summary>
        /// Converts the geometry to a string which is readable by the user, using the currently selected units
        /// </summary>
        /// <param name="significantFigures">The number of significant figures for use when rounding the values</param>
        /// <return>An string containing the geometry in a user readable form.</return>
        public override string UserString(int significantFigures)
        {
            return IsmGeometryParser.ToUserString(this, significantFigures);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Get the bounding box for the perimeter .
        /// </summary>
        /// <value>The perimeter's bounding box.</value>
        public override IsmBoundingBox2D BoundingBox
        {
            // Only the outer perimeter is used; holes do not widen the box.
            get { return Perimeter.BoundingBox; }
        }

        /// <summary>
        /// - Specifies that this is a perimeter surface type.
        /// </summary>
        public override Bentley.Structural.Ism.Api_5_0.IsmSurface2DType SurfaceType
        {
            get { return Bentley.Structural.Ism.Api_5_0.IsmSurface2DType.PerimeterSurface; }
        }

        /// <summary>
        /// Count of how many holes are in the surface.
        /// </summary>
        public override int HoleCount
        {
            get { return m_holes.Length; }
        }

        /// <summary>
        /// Gets the holes in the surface.
        /// </summary>
        /// <param name="index">The index of the hole to get.</param>
        /// <return>The Perimeter of the hole.</return>
        public override IsmCurve2D HolePerimeter(int index)
        {
            // An out-of-range index is reported through ThrowArgumentInvalid before the array is
            // read, e.g. index 2 with HoleCount 2 is rejected.
            if (index < 0 || index >= HoleCount)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("index", "Index must be non-negative and less than HoleCount.");
            }
            return m_holes[index];
        }

        /// <summary>
        /// Gets the outer perimeter of the surface.
        /// </summary>
        /// <return>The perimeter of the surface.</return>
        public override IsmCurve2D Perimeter
        {
            get { return m_outerPerimeter; }
        }

        /// <summary>
        /// Get a new perimeter surface that's the mirror in X of this perimeter surface about the Y axis.
        /// </summary>
        public override IsmSurface2D MirroredAboutYAxis()
        {
            // The same mirror is applied to the outer perimeter and to every hole, so the holes
            // keep their place relative to the outer boundary.
            IsmCurve2D perimeter = Perimeter.MirroredAboutYAxis();

            int numHoles = HoleCount;
            IsmCurve2D[] holes = new IsmCurve2D[numHoles];
            for (int i = 0; i < numHoles; i++)
            {
                holes[i] = HolePerimeter(i).MirroredAboutYAxis();
            }

            // The result goes through the constructor, so closure is checked again on the
            // transformed curves.
            return new IsmPerimeterSurface2D(perimeter, holes);
        }

        #endregion
        #region Public methods

        /// <summary>
        /// Perimeter offset by origin, new origin defined as coordinate pair using model units.
        /// </summary>
        /// <param name="offset">The new origin.</param>
        public override IsmSurface2D Offset(IsmPoint2D offset)
        {
            // Every curve is moved by the same offset, so the surface moves as one piece.
            IsmCurve2D perimeter = Perimeter.Offset(offset);

            int numHoles = HoleCount;
            IsmCurve2D[] holes = new IsmCurve2D[numHoles];
            for (int i = 0; i < numHoles; i++)
            {
                holes[i] = HolePerimeter(i).Offset(offset);
            }

            return new IsmPerimeterSurface2D(perimeter, holes);
        }

        /// <summary>
        /// Perimeter rotated, angle measured anti-clockwise from the x-axis, and in radians.
        /// </summary>
        /// <param name="angle">Rotation angle in radians.</param>
        public override IsmSurface2D Rotated(double angle)
        {
            // The same angle is applied to every curve; e.g. Math.PI / 2 turns the outer perimeter
            // and all holes a quarter turn anti-clockwise.
            IsmCurve2D perimeter = Perimeter.Rotated(angle);

            int numHoles = HoleCount;
            IsmCurve2D[] holes = new IsmCurve2D[numHoles];
            for (int i = 0; i < numHoles; i++)
            {
                holes[i] = HolePerimeter(i).Rotated(angle);
            }

            return new IsmPerimeterSurface2D(perimeter, holes);
        }

        /// <summary>
        /// Perimeter rotated about a coordinate pair, angle measured anti-clockwise from the x-axis, and in radians.
        /// </summary>
        /// <param name="center">The center of rotation.</param>
        /// <param name="angle">Rotation angle in radians.</param>
        public override IsmSurface2D RotatedAbout(IsmPoint2D center, double angle)
        {
            // All curves share the same center, so the holes keep their layout relative to the
            // outer boundary.
            IsmCurve2D perimeter = Perimeter.RotatedAbout(center, angle);

            int numHoles = HoleCount;
            IsmCurve2D[] holes = new IsmCurve2D[numHoles];
            for (int i = 0; i < numHoles; i++)
            {
                holes[i] = HolePerimeter(i).RotatedAbout(center, angle);
            }

            return new IsmPerimeterSurface2D(perimeter, holes);
        }

        /// <summary>
        /// Returns a new surface scaled.
        /// </summary>
        /// <param name="scaleFactor">Scaling factor.</param>
        /// <returns>The new curve.</returns>
        protected override IsmSurface2D Scaled_Surface(double scaleFactor)
        {
            // This forwards to the public Scaled so that both paths give the same result.
            return Scaled(scaleFactor);
        }

        /// <summary>
        /// This returns the concrete type so callers get an IsmPerimeterSurface2D without a cast.
        /// Every curve is scaled by the same factor, and the result is checked again by the
        /// constructor.
        /// </summary>
        public IsmPerimeterSurface2D Scaled(double scaleFactor)
        {
            IsmCurve2D perimeter = Perimeter.Scaled(scaleFactor);

            int numHoles = HoleCount;
            IsmCurve2D[] holes = new IsmCurve2D[numHoles];
            for (int i = 0; i < numHoles; i++)
            {
                holes[i] = HolePerimeter(i).Scaled(scaleFactor);
            }

            return new IsmPerimeterSurface2D(perimeter, holes);
        }

        #endregion
    }
}
