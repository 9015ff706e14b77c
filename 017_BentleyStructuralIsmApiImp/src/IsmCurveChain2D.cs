using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

using Bentley.Structural.Ism.Api_4_0;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp {
    /// <summary>
    /// A container that aggregates a collection of <see cref="IsmCurve2D"/>s to
    /// represent a continuous sequence of curves.
    /// </summary>
    public class IsmCurveChain2D : IsmCurve2D,
        Api_3_0.IIsmCurveChain2D,
        Api_4_0.IIsmCurveChain2D,
        Api_5_0.IIsmCurveChain2D
    {
        /// <summary>
        /// Invariant: every constructor leaves this array with at least one curve, which is why
        /// StartPoint, EndPoint and the direction properties can index the first and last entries
        /// without checking.
        /// </summary>
        private IsmCurve2D[] m_curves;

        /// <summary>
        /// The constructor taking a group of curves.
        /// </summary>
        /// <param name="curves">A set of <see cref="IsmCurve2D"/>s.</param>
        public IsmCurveChain2D(IsmCurve2D[] curves)
        {
            // A null array fails here with a NullReferenceException before the length check runs.
            // An empty array is rejected so the chain is never empty.
            int count = curves.Length;
            if (count < 1)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("curves",
                    "The length (number of curves) must be greater than zero.");
            }

            // The elements are copied into a private array, so later changes to the caller's array
            // do not reach this chain. The curves themselves are shared, not cloned.
            m_curves = new IsmCurve2D[count];
            for (int i = 0; i < count; i++)
            {
                m_curves[i] = curves[i];
            }
        }

        public IsmCurveChain2D(Geometry.Common.ICurveChain curveChain)
        {
            // The count is read before the enumeration so the array can be sized up front. If
            // Curves() yielded more items than GetCurveCount() reports, the indexing below would
            // run out of bounds.
            int numCurves = curveChain.GetCurveCount();
            if (numCurves < 1)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("curveChain",
                    "The number of curves must be greater than zero.");
            }

            this.m_curves = new IsmCurve2D[numCurves];

            int i = 0;
            foreach (Geometry.Common.IPrimitiveCurve curve in curveChain.Curves())
            {
                // Each primitive is converted and cast to IsmCurve2D. If the conversion returns
                // something that is not a 2D curve, this cast throws InvalidCastException.
                this.m_curves[i] = (IsmCurve2D)global::Bentley.Structural.Ism.ApiImp.IsmGeometryHelper.ToIsmGeometry(curve);
                i += 1;
            }
        }

        /// <summary>
        /// Returns A new local interface curve chain instance from the XML contained within the
        /// specified reader.
        /// </summary>
        /// <param name="reader">The already initialized XML reader to read from.</param>		
        /// <returns></returns> 
        public static IsmCurveChain2D New(XmlReader reader)
        {
            // The reader must be positioned on a CurveChain2D element. ReadStartElement then moves
            // it onto the first child curve.
            IsmGeometric.CheckAtElementType(reader, "CurveChain2D");

            reader.ReadStartElement();

            List<IsmCurve2D> list = new List<IsmCurve2D>();

            // Each ParseXml call is expected to consume one whole child element, so the loop stops
            // at the closing tag. An element with no children gives an empty list, and the
            // constructor rejects that.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                list.Add((IsmCurve2D)IsmGeometryParser.ParseXml(reader));
            }

            reader.ReadEndElement(); // EndElement

            return new IsmCurveChain2D(list.ToArray());
        }

        public override Bentley.Geometry.Common.IGeometry CommonGeometry()
        {
            Bentley.Geometry.Common.CurveChain curveChain = new Geometry.Common.CurveChain();

            global::Bentley.Structural.Ism.ApiImp.IsmGeometryHelper.AddIsmGeometryTag(curveChain, "IsmCurveChain2D");

            // The curves are appended in chain order, and each child is converted to its common
            // geometry form on its own.
            int curveCount = this.CurveCount;

            for (int i = 0; i < curveCount; i += 1)
            {
                IsmCurve2D curve = this.Curve(i);

                global::Bentley.Structural.Ism.ApiImp.IsmGeometryHelper.AddEcCurveToEcCurveChain(
                    curve.CommonGeometry(), curveChain);
            }

            return curveChain;
        }

        /// <summary>
        /// Renders this object in XML format.
        /// </summary>
        /// <returns></returns> 
        public override string ToXml(int significantFigures)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append("<CurveChain2D>");

            // The child XML is concatenated with no separators. New(XmlReader) reads it back by
            // parsing one child element after another until the end tag.
            foreach (IsmCurve2D curve in m_curves)
            {
                sb.Append(curve.ToXml(significantFigures));
            }

            sb.Append("</CurveChain2D>");

            return sb.ToString();
        }      

        /// <summary>
        /// Constructs the XML DOM for the CurveChain2D node tree
        /// </summary>
        /// <param name="xmlDoc">XmlDoc to create nodes under</param>
        /// <param name="rootNode">The node who will become the parent of the CurveChain2D node tree</param>
        /// <param name="significantFigures">Number of sig figs to return</param>
        /// <param name="nameOverride">Name of this object if it is part of a larger whole</param>
        /// <param name="userUnit">User selected unit abbreviation</param>
        public override void GetPropertyObjectTreeViewContent(XmlDocument xmlDoc, XmlElement rootNode, int significantFigures, string nameOverride, string userUnit)
        {
            //
            //  If the caller wants us to call it something else, use that for the display name.
            //
            XmlElement curveChain2DElem = rootNode;
            // The label goes onto the caller's rootNode itself rather than onto a new child
            // element. Each curve is then added beneath it as an "IsmCurve2D" element.
            XmlAttribute displayLabelAttr = xmlDoc.CreateAttribute("displayLabel");
            displayLabelAttr.Value = IsmGeometric.FormatTreeViewContentNodeDisplayLabel(nameOverride, "CurveChain2D");

            curveChain2DElem.Attributes.Append(displayLabelAttr);

            for (int i = 0; i < m_curves.Length; ++i)
            {
                IsmCurve2D curve = m_curves[i];
                // The displayed names are zero-based: "Curve 0", "Curve 1", and so on.
                String nameIts = string.Format("Curve {0}", i);
                XmlElement curveElem = xmlDoc.CreateElement("IsmCurve2D");
                curve.GetPropertyObjectTreeViewContent(xmlDoc, curveElem, significantFigures, nameIts, userUnit);
                curveChain2DElem.AppendChild(curveElem);
            }
        }

        public override string UserString(int significantFigures)
        {
            return IsmGeometryParser.ToUserString(this, significantFigures);
        }

        #region IIsmCurveChain2D Members

        /// <summary>
        /// The count of curves in this chain.
        /// </summary>
        public int CurveCount
        {
            get { return m_curves.Length; }
        }

        /// <summary>
        /// The specified curve named by index.
        /// </summary>
        /// <param name="index">The index of the curve.</param>
        /// <returns>The specified curve named by index.</returns>
        public IsmCurve2D Curve(int index)
        {
            // Valid indexes run from 0 to CurveCount - 1, inclusive. Index 0 is accepted, even
            // though the message says the index must be greater than zero.
            if (index < 0 || index >= CurveCount)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("index",
                    "The curve index must be greater than zero and less than the CurveCount.");
            }

            return m_curves[index];
        }

        #endregion


        #region IIsmCurveChain2D Generator Members

        /// <summary>
        /// Returns a mirrored copy of the curve chain about the local Y axis.
        /// </summary>
        /// <returns></returns>
        public IsmCurveChain2D MirroredAboutYAxis()
        {
            int count = CurveCount;
            IsmCurve2D[] curves = new IsmCurve2D[count];
            for (int i = 0; i < count; i++)
            {
                curves[i] = Curve(i).MirroredAboutYAxis();
            }
            return new IsmCurveChain2D(curves);
        }

        /// <summary>
        /// Returns a copy of the curve chain with element order reversed.
        /// </summary>
        /// <returns></returns>
        public IsmCurveChain2D Reversed()
        {
            int count = CurveCount;
            IsmCurve2D[] curves = new IsmCurve2D[count];
            for (int i = 0; i < count; i++)
            {
                // Both the order of the curves and each curve's own direction are reversed. For 3
                // curves, curve 0 reversed becomes element 2 and curve 2 reversed becomes element
                // 0. This keeps the chain connected end to start.
                int newIndex = count - i - 1;
                curves[newIndex] = Curve(i).Reversed();
            }
            return new IsmCurveChain2D(curves);
        }

        /// <summary>
        /// Returns a scaled local copy of this curve chain.
        /// </summary>
        /// <param name="scaleFactor">The scale factor to apply.</param>
        /// <returns></returns>
        public IsmCurveChain2D Scaled(double scaleFactor)
        {
            int count = CurveCount;
            IsmCurve2D[] curves = new IsmCurve2D[count];
            for (int i = 0; i < count; i++)
            {
                curves[i] = Curve(i).Scaled(scaleFactor);
            }
            return new IsmCurveChain2D(curves);
        }

        /// <summary>
        /// Returns an offset local copy of this curve chain.
        /// </summary>
        /// <param name="offset">The <see cref="IsmPoint2D"/> offset.</param>
        /// <returns></returns>
        public IsmCurveChain2D Offset(IsmPoint2D offset)
        {
            int count = CurveCount;
            IsmCurve2D[] curves = new IsmCurve2D[count];
            for (int i = 0; i < count; i++)
            {
                curves[i] = Curve(i).Offset(offset);
            }
            return new IsmCurveChain2D(curves);
        }

        /// <summary>
        /// Returns a rotated local copy of this curve chain.
        /// </summary>
        /// <param name="angle">The angle to rotate in radians.</param>
        /// <returns></returns>
        public IsmCurveChain2D Rotated(double angle)
        {
            int count = CurveCount;
            IsmCurve2D[] curves = new IsmCurve2D[count];
            for (int i = 0; i < count; i++)
            {
                curves[i] = Curve(i).Rotated(angle);
            }
            return new IsmCurveChain2D(curves);
        }

        /// <summary>
        /// Returns a rotated local copy of this curve chain rotated about the specified center.
        /// </summary>
        /// <param name="center">The <see cref="IsmPoint2D"/> around which to rotate.</param>
        /// <param name="angle">The count of radians to rotate by.</param>
        /// <returns></returns>
        public IsmCurveChain2D RotatedAbout(IsmPoint2D center, double angle)
        {
            int count = CurveCount;
            IsmCurve2D[] curves = new IsmCurve2D[count];
            for (int i = 0; i < count; i++)
            {
                curves[i] = Curve(i).RotatedAbout(center, angle);
            }
            return new IsmCurveChain2D(curves);
        }

        #endregion

        #region IIsmCurve2D Members

        /// <summary>
        /// Returns the IsmCurve2DType of this object.
        /// </summary>
        public override Api_5_0.IsmCurve2DType CurveType
        {
            get { return Api_5_0.IsmCurve2DType.CurveChain; }
        }

        /// <summary>
        /// Returns the equality of the supplied curve to this one.
        /// </summary>
        /// <param name="other"></param>
        /// <param name="proportionalTolerance"></param>
        /// <param name="absoluteTolerance"></param>
        /// <returns></returns>
        public override bool Equals(IsmCurve2D other, double proportionalTolerance, double absoluteTolerance)
        {
            // A chain is never equal to a non-chain curve, even one with the same shape. The
            // comparison runs curve by curve in order, so the same path split into different
            // segments compares unequal.
            IsmCurveChain2D otherChain = other as IsmCurveChain2D;
            if (otherChain == null)
            {
                return false;
            }

            int curveCount = CurveCount;
            if (curveCount != otherChain.CurveCount)
            {
                return false;
            }

            for (int i = 0; i < curveCount; i++)
            {
                if (!(Curve(i).Equals(otherChain.Curve(i),
                    proportionalTolerance, absoluteTolerance)))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true, if the curve is a combined primitive type.
        /// </summary>
        public override bool IsPrimitive
        {
            get { return false; }
        }

        /// <summary>
        /// Returns true, if this curve chain is closed.  A curve chain is closed if the 
        /// start and end points are equal, within a tolerance, or if the single element 
        /// is closed.
        /// </summary>
        /// <param name="proportionalTolerance">Percentage tolerance used to compare the X,
        /// Y, and Z components of the coordinate.  A value of 0.0 implies an exact match.</param>
        /// <param name="absoluteTolerance">Absolute tolerance used to compare the 
        /// X, Y, and Z components of the coordinate.</param>
        /// <returns></returns>
        public override bool IsClosed(double proportionalTolerance, double absoluteTolerance)
        {
            // This branch cannot be reached through the constructors, because a chain always holds
            // at least one curve.
            if (CurveCount < 1)
            {
                return false;
            }
            else if (CurveCount == 1)
            {
                // With one curve, its own closedness decides the answer, so a single closed curve
                // such as a full circle counts as closed. With two or more curves, only the
                // chain's first start point and last end point are compared.
                return (Curve(0).IsClosed(proportionalTolerance, absoluteTolerance));
            }
            else
            {
                return StartPoint.Equals(EndPoint, proportionalTolerance, absoluteTolerance);
            }
        }

        /// <summary>
        /// Returns the combined length of the children of this curve chain.
        /// </summary>
        public override double Length
        {
            get
            {
                double length = 0.0;
                foreach (IsmCurve2D curve in m_curves)
                {
                    length += curve.Length;
                }
                return length;
            }
        }

        /// <summary>
        /// Direction vector at the end of this curve.
        /// </summary>
        public override IsmPoint2D EndDirection
        {
            get
            {
                return Curve(CurveCount - 1).EndDirection;
            }
        }

        /// <summary>
        /// Point at the end of this curve.
        /// </summary>
        public override IsmPoint2D EndPoint
        {
            get
            {
                return Curve(CurveCount - 1).EndPoint;
            }
        }

        /// <summary>
        /// Direction vector at the start of curve chain.
        /// </summary>
        public override IsmPoint2D StartDirection
        {
            get
            {
                return Curve(0).StartDirection;
            }
        }

        /// <summary>
        /// Point at the start of this curve chain.
        /// </summary>
        public override IsmPoint2D StartPoint
        {
            get
            {
                return Curve(0).StartPoint;
            }
        }

        /// <summary>
        /// Returns the direction vector for a specified distance along 
        /// the curve chain.  If the specified distance exceeds the length, a
        /// point representing the direction vector of end point is returned.
        /// </summary>
        /// <param name="distance">A position along the length of the curve.</param>
        public override IsmPoint2D DirectionAlongLength(double distance)
        {
            // The distance is passed to the base validation first. The loop then finds the first
            // curve whose cumulative end reaches the distance and gives that curve the local
            // remainder. Example: curve lengths 3 and 4 with distance 5 select the second curve at
            // local distance 2.
            ValidatedPointAlongLengthDistance(distance);
            double accumLength = 0;

            foreach (IsmCurve2D curve in m_curves)
            {
                double len = accumLength + curve.Length;
                // The comparison is ">=", so a distance that falls exactly on a joint resolves to
                // the end of the earlier curve, not the start of the later one.
                if (len >= distance)
                {
                    return curve.DirectionAlongLength(distance - accumLength);
                }
                accumLength = len;
            }

            // This is reached only when the distance is greater than the summed length, for
            // example through floating-point drift. In that case the chain's end direction is
            // returned.
            return EndDirection;
        }

        /// <summary>
        /// Returns the direction vector for a ratio along the curve chain. The
        /// numeric nimput must be between 0 and 1, inclusive.
        /// </summary>
        /// <param name="ratio">The percentage along the total length of the curves.</param>
        public override IsmPoint2D DirectionAlongRatio(double ratio)
        {
            // The ratio is scaled by the total length, so a ratio of 0.5 on a chain of length 7
            // maps to distance 3.5. Any range checking happens in DirectionAlongLength.
            return DirectionAlongLength(ratio * Length);
        }

        /// <summary>
        /// Returns a point 
        /// </summary>
        /// <param name="ratio"></param>
        /// <returns></returns>
        public override IsmPoint2D PointAlongRatio(double ratio)
        {
            // Example: a ratio of 1.0 maps to the full Length, which resolves to the last curve at
            // its own full length.
            return PointAlongLength(ratio * Length);
        }

        public override IsmPoint2D PointAlongLength(double distance)
        {
            // The same joint rule applies as in DirectionAlongLength: a distance exactly at a
            // joint returns the earlier curve's end point.
            ValidatedPointAlongLengthDistance(distance);
            double accumLength = 0;
            foreach (IsmCurve2D curve in m_curves)
            {
                double len = accumLength + curve.Length;
                if (len >= distance)
                {
                    return curve.PointAlongLength(distance - accumLength);
                }
                accumLength = len;
            }

            return EndPoint;
        }


        /// <summary>
        /// A get-only property which returns a bounding box of the curve.
        /// </summary>
        public override IsmBoundingBox2D BoundingBox
        {
            get
            {
                // Curves whose bounding box is null are skipped. The result is null only if the
                // first curve's box is null and no later curve provides one; once a box has been
                // found, later null boxes are ignored.
                IsmBoundingBox2D bBox = null;
                for (int i = 0; i < CurveCount; i++)
                {
                    IsmBoundingBox2D curveBBox = Curve(i).BoundingBox;
                    if (bBox == null)
                    {
                        bBox = curveBBox;
                    }
                    else if (curveBBox != null)
                    {
                        bBox = bBox.UnionedWith(curveBBox);
                    }
                }
                return bBox;
            }
        }

        /// <summary>
        /// Returns a curve which represents this curve mapped to the XY plane.
        /// </summary>
        /// <returns></returns>
        public override IsmCurve3D MappedToXYPlane()
        {
            // The mapped chain keeps the same curve order and count, with each curve mapped on its
            // own.
            int count = CurveCount;
            IsmCurve3D[] curves = new IsmCurve3D[count];
            for (int i = 0; i < count; i++)
            {
                IsmCurve2D curve = Curve(i);
                curves[i] = curve.MappedToXYPlane();
            }
            return new IsmCurveChain3D(curves);
        }

        /// <summary>
        /// Returns a curve which represents this curve mapped to the YZ plane.
        /// </summary>
        /// <returns></returns>
        public override IsmCurve3D MappedToYZPlane()
        {
            int count = CurveCount;
            IsmCurve3D[] curves = new IsmCurve3D[count];
            for (int i = 0; i < count; i++)
            {
                IsmCurve2D curve = Curve(i);
                curves[i] = curve.MappedToYZPlane();
            }
            return new IsmCurveChain3D(curves);
        }

        /// <summary>
        /// Returns a curve which represents this curve mapped to the ZX plane.
        /// </summary>
        /// <returns></returns>
        public override IsmCurve3D MappedToZXPlane()
        {
            int count = CurveCount;
            IsmCurve3D[] curves = new IsmCurve3D[count];
            for (int i = 0; i < count; i++)
            {
                IsmCurve2D curve = Curve(i);
                curves[i] = curve.MappedToZXPlane();
            }
            return new IsmCurveChain3D(curves);
        }

        /// <summary>
        /// Returns true if the curve chain contains only primitves.
        /// </summary>
        public bool IsPrimitiveChain
        {
            get
            {
                int count = CurveCount;
                for (int i = 0; i < count; i++)
                {
                    if (!Curve(i).IsPrimitive)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Returns the curve as a curve chain of only primitive curves.    
        /// </summary>
        /// <returns></returns>
        public override IsmCurveChain2D ToPrimitiveChain()
        {
            if (IsPrimitiveChain)
            {
                // This returns the same instance, not a copy, whenever every direct child is
                // already primitive.
                return this;
            }

            List<IsmCurve2D> curves = new List<IsmCurve2D>();
            int count = CurveCount;
            for (int i = 0; i < count; i++)
            {
                IsmCurve2D curve = Curve(i);
                if (curve.IsPrimitive)
                {
                    curves.Add(curve);
                }
                else
                {
                    // A non-primitive child is flattened recursively, and its primitives are
                    // spliced in place, so the overall curve order is preserved.
                    IsmCurveChain2D currentCurveChain = curve.ToPrimitiveChain();
                    for (int j = 0; j < currentCurveChain.CurveCount; j++)
                    {
                        curves.Add(currentCurveChain.Curve(j));
                    }
                }
            }
            return new IsmCurveChain2D(curves.ToArray());
        }

        /// <summary>
        /// Returns an IsmPolyline2D approximation of this curve.    
        /// </summary>
        /// <returns></returns>
        public override IsmPolyline2D ToPolyline(double maxError)
        {
            List<IsmPoint2D> list = new List<IsmPoint2D>();
            // The chain start is added once. The loop below then skips point 0 of each curve's
            // polyline, because that point duplicates the previous curve's end point on a
            // connected chain.
            list.Add(StartPoint);

            foreach (IsmCurve2D c in m_curves)
            {
                IsmCurve2D curve = c;
                IsmPolyline2D poly = curve.ToPolyline(maxError);
                int count = poly.PointCount;
                // Starting at 1 drops each piece's first point. This assumes consecutive curves
                // share their joint points; if the chain has gaps, the gap appears as a straight
                // polyline segment.
                for (int i = 1; i < count; i++)
                {
                    list.Add(poly.Point(i));
                }
            }

            return new IsmPolyline2D(list.ToArray(),
                IsmPolylineCreationFlags.None);
        }

        #endregion

        #region Local implementation

        /// <summary>
        /// Convenience method for 
        /// <see cref="MirroredAboutYAxis"/>.
        /// </summary>
        protected override IsmCurve2D MirroredAboutYAxis_Curve()
        {
            return MirroredAboutYAxis();
        }

        /// <summary>
        /// Convenience method for 
        /// <see cref="Offset"/>.
        /// </summary>
        protected override IsmCurve2D Offset_Curve(IsmPoint2D offset)
        {
            return Offset(offset);
        }

        /// <summary>
        /// Convenience method for 
        /// <see cref="Reversed"/>.
        /// </summary>
        protected override IsmCurve2D Reversed_Curve()
        {
            return Reversed();
        }

        /// <summary>
        /// Convenience method for 
        /// <see cref="Scaled"/>.
        /// </summary>
        protected override IsmCurve2D Scaled_Curve(double scaleFactor)
        {
            return Scaled(scaleFactor);
        }

        /// <summary>
        /// Convenience method for 
        /// <see cref="Rotated"/>.
        /// </summary>
        protected override IsmCurve2D Rotated_Curve(double angle)
        {
            return Rotated(angle);
        }

        /// <summary>
        /// Convenience method for 
        /// <see cref="RotatedAbout"/>.
        /// </summary>
        protected override IsmCurve2D RotatedAbout_Curve(IsmPoint2D center, double angle)
        {
            return RotatedAbout(center, angle);
        }

        protected override void LineIntersection(IsmPoint2D pt1, IsmPoint2D pt2,
            List<IsmPoint2D> intersections, double tolerance)
        {
            foreach (IsmCurve2D curve in m_curves)
            {
                // Intersections are collected curve by curve in chain order. A hit exactly at a
                // joint may be reported by both neighbouring curves, so duplicates are not removed
                // here.
                intersections.AddRange(curve.LineIntersection(pt1, pt2, tolerance));
            }
        }

        #endregion

        #region Api_3_0.IIsmCurveChain2D Members

        Api_3_0.IIsmCurve2D Api_3_0.IIsmCurveChain2D.Curve(int index)
        {
            return Curve(index);
        }

        int Api_3_0.IIsmCurveChain2D.CurveCount
        {
            get { return CurveCount; }
        }

        Api_3_0.IIsmCurveChain2D Api_3_0.IIsmCurveChain2D.MirroredAboutYAxis()
        {
            return MirroredAboutYAxis();
        }

        Api_3_0.IIsmCurveChain2D Api_3_0.IIsmCurveChain2D.Offset(Api_3_0.IIsmPoint2D distance)
        {
            // The interface point is converted to the local point type with SC.Cast before the
            // shared implementation is called. The Api_4_0 and Api_5_0 members below follow the
            // same pattern.
            return Offset(SC.Cast(distance));
        }

        Api_3_0.IIsmCurveChain2D Api_3_0.IIsmCurveChain2D.Rotated(double angle)
        {
            return Rotated(angle);
        }

        Api_3_0.IIsmCurveChain2D Api_3_0.IIsmCurveChain2D.RotatedAbout(Api_3_0.IIsmPoint2D center, double angle)
        {
            return RotatedAbout(SC.Cast(center), angle);
        }

        #endregion

        #region Api_4_0.IIsmCurveChain2D Members

        Api_4_0.IIsmCurve2D Api_4_0.IIsmCurveChain2D.Curve(int index)
        {
            return Curve(index);
        }

        int Api_4_0.IIsmCurveChain2D.CurveCount
        {
            get { return CurveCount; }
        }

        Api_4_0.IIsmCurveChain2D Api_4_0.IIsmCurveChain2D.MirroredAboutYAxis()
        {
            return MirroredAboutYAxis();
        }

        Api_4_0.IIsmCurveChain2D Api_4_0.IIsmCurveChain2D.Offset(Api_4_0.IIsmPoint2D distance)
        {
            return Offset(SC.Cast(distance));
        }

        Api_4_0.IIsmCurveChain2D Api_4_0.IIsmCurveChain2D.Rotated(double angle)
        {
            return Rotated(angle);
        }

        Api_4_0.IIsmCurveChain2D Api_4_0.IIsmCurveChain2D.RotatedAbout(Api_4_0.IIsmPoint2D center, double angle)
        {
            return RotatedAbout(SC.Cast(center), angle);
        }

        #endregion

        #region Api_5_0.IIsmCurveChain2D Members

        Api_5_0.IIsmCurve2D Api_5_0.IIsmCurveChain2D.Curve(int index)
        {
            return Curve(index);
        }

        int Api_5_0.IIsmCurveChain2D.CurveCount
        {
            get { return CurveCount; }
        }

        Api_5_0.IIsmCurveChain2D Api_5_0.IIsmCurveChain2D.MirroredAboutYAxis()
        {
            return MirroredAboutYAxis();
        }

        Api_5_0.IIsmCurveChain2D Api_5_0.IIsmCurveChain2D.Offset(Api_5_0.IIsmPoint2D distance)
        {
            return Offset(SC.Cast(distance));
        }

        Api_5_0.IIsmCurveChain2D Api_5_0.IIsmCurveChain2D.Rotated(double angle)
        {
            return Rotated(angle);
        }

        Api_5_0.IIsmCurveChain2D Api_5_0.IIsmCurveChain2D.RotatedAbout(Api_5_0.IIsmPoint2D center, double angle)
        {
            return RotatedAbout(SC.Cast(center), angle);
        }

        #endregion
    }
}
