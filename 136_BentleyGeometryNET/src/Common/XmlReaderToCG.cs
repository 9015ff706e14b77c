/*
 * Turns an XML stream back into geometry objects by dispatching on element names. Deserialize
 * points the shared XmlReader at the input and calls ReadIGeometry, which looks up the current
 * element's name in a static table of reader delegates. Each reader consumes its element's
 * children through the ReadTag and ReadXxx helpers. It then either passes the values straight to
 * the factory or fills a construction object and validates it. Nested geometry goes through
 * RecurseToContent, which re-enters the same dispatch or a caller-supplied deserializer. So every
 * reader must leave the single shared cursor just past the element it consumed.
 */
using System;
using System.Xml;
using System.Globalization;

namespace Bentley.GeometryNET.Common
{
    /// <summary>
    /// Gets a xml reader and deserializes geometry
    /// </summary>
    public class XmlReaderToCG
    {
        /// <summary>
        /// Factory that every reader calls for its result. Leaf shapes get their finished object
        /// from a New call that takes all the values. Composite shapes get an empty construction
        /// object, which is filled through Add and Set calls and then checked with
        /// ValidateConstruction. Every constructor sets it.
        /// </summary>
        AbstractFactory mFactory;

        /// <summary>
        /// Cursor shared by every reader in this class. Each reader must leave it just past the
        /// element it consumed, so the caller's loop sees the next sibling or the parent's end tag.
        /// The factory-only constructors leave it null until Deserialize assigns it.
        /// </summary>
        XmlReader mReader;

        /// <summary>
        /// Optional deserializer supplied by the caller. When set, RecurseToContent hands every
        /// nested child element to it instead of the built-in name dispatch. The top-level
        /// Deserialize call still goes through ReadIGeometry.
        /// </summary>
        D_DeserializeFromXmlReader mPrimaryDeserializer;

        /// <summary>
        /// Set to true by the constructor that takes a deserializer, and exposed through
        /// NamespaceRequired. RecurseToContent clears it for the length of each nested read and
        /// puts the saved value back when that read returns.
        /// </summary>
        private bool mNamespaceRequired;

        /// <summary></summary>
        internal static bool ReadILineSegment(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            // Leaf pattern shared by the shape readers that follow. Check the element name, step
            // inside, read known children by name in any order, skip unknown ones, close the
            // element and pass the collected values to the factory. result starts null, so a false
            // return carries no object.
            result = null;
            // The match ignores case, so <linesegment> is accepted as well. If the name differs,
            // nothing is consumed and false is returned, which leaves the cursor where it was for
            // whoever called.
            if (TagMatch(xmlToCG, "LineSegment"))
            {
                // A point whose child never appears keeps its default value and is still passed to
                // the factory. Content with no point children therefore yields a segment from
                // default to default.
                DPoint3d startPoint = new DPoint3d();
                DPoint3d endPoint = new DPoint3d();
                // Moves past the start tag. The Read helper also calls MoveToContent, so
                // whitespace and comments are skipped and the cursor lands on the first child
                // element or on the closing tag.
                xmlToCG.Read();
                // The loop runs while the cursor is on a child start tag. Each successful ReadTag
                // call consumes one whole child, so the loop ends on </LineSegment>. A repeated
                // child overwrites the value read earlier.
                while (xmlToCG.IsStartElement())
                {
                    // Both tests must pass: the name must match and the text must parse. continue
                    // restarts the scan from the first check for the next child.
                    if (TagMatch(xmlToCG, "startPoint") && ReadTagDPoint3d(xmlToCG, "startPoint", out startPoint)) continue;
                    if (TagMatch(xmlToCG, "endPoint") && ReadTagDPoint3d(xmlToCG, "endPoint", out endPoint)) continue;
                    // XmlReader.Skip moves past the whole child, nested content included. An
                    // unknown child such as extra metadata is therefore ignored rather than
                    // rejected.
                    if (!xmlToCG.SkipUnexpectedTag()) return false;
                }

                // Consumes </LineSegment> and moves on to the next content node. This leaves the
                // parent's loop on the next sibling or on the parent's own end tag.
                xmlToCG.ReadEndElement();
                // The values reach the factory without any range or consistency checks in this
                // reader.
                result = xmlToCG.mFactory.NewLineSegment(startPoint, endPoint);
                return true;
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadICircularArc(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            // Reads a CircularArc from a placement block, a radius and two angles given in
            // degrees. The children may come in any order.
            result = null;
            if (TagMatch(xmlToCG, "CircularArc"))
            {
                // placement stays null unless a <placement> child is read, and the factory then
                // receives null. The radius and both angles keep their zero defaults when absent.
                IPlacement placement = null;
                double radius = 0.0;
                Angle startAngle = new Angle();
                Angle sweepAngle = new Angle();
                // Steps from the CircularArc start tag onto its first child, or onto its end tag
                // when it has no children.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    // ReadTagIPlacement consumes a nested block with origin, vectorZ and vectorX
                    // children rather than a text value. Once the name matches it always returns
                    // true, so this branch never falls through to the skip.
                    if (TagMatch(xmlToCG, "placement") && ReadTagIPlacement(xmlToCG, "placement", out placement)) continue;
                    if (TagMatch(xmlToCG, "radius") && ReadTagdouble(xmlToCG, "radius", out radius)) continue;
                    // Angle text is in degrees: <startAngle>30</startAngle> becomes
                    // Angle.FromDegrees(30). Text that is not a number makes Double.Parse throw
                    // instead of returning false.
                    if (TagMatch(xmlToCG, "startAngle") && ReadTagAngle(xmlToCG, "startAngle", out startAngle)) continue;
                    // Read the same way as startAngle; a missing sweepAngle stays at the default
                    // Angle value.
                    if (TagMatch(xmlToCG, "sweepAngle") && ReadTagAngle(xmlToCG, "sweepAngle", out sweepAngle)) continue;
                    if (!xmlToCG.SkipUnexpectedTag()) return false;
                }

                xmlToCG.ReadEndElement();
                // The factory receives the placement first, then the radius, the start angle and
                // the sweep angle. A missing radius arrives as 0.0.
                result = xmlToCG.mFactory.NewCircularArc(placement, radius, startAngle, sweepAngle);
                return true;
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadIDgnBox(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            // Reads a DgnBox described by two origins, two direction vectors, four sizes and a
            // capped flag. Every child is optional and may appear in any order.
            result = null;
            if (TagMatch(xmlToCG, "DgnBox"))
            {
                // Each of the nine fields has a zero or false default, which is used when its
                // child is absent.
                DPoint3d baseOrigin = new DPoint3d();
                DPoint3d topOrigin = new DPoint3d();
                DVector3d vectorX = new DVector3d();
                DVector3d vectorY = new DVector3d();
                double baseX = 0.0;
                double baseY = 0.0;
                double topX = 0.0;
                double topY = 0.0;
                bool capped = false;
                // Steps inside the DgnBox element to the first child or its end tag.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "baseOrigin") && ReadTagDPoint3d(xmlToCG, "baseOrigin", out baseOrigin)) continue;
                    if (TagMatch(xmlToCG, "topOrigin") && ReadTagDPoint3d(xmlToCG, "topOrigin", out topOrigin)) continue;
                    // Direction vectors are parsed by XmlFormatter.TryParse into DVector3d. Their
                    // length and direction are not checked here.
                    if (TagMatch(xmlToCG, "vectorX") && ReadTagDVector3d(xmlToCG, "vectorX", out vectorX)) continue;
                    if (TagMatch(xmlToCG, "vectorY") && ReadTagDVector3d(xmlToCG, "vectorY", out vectorY)) continue;
                    // Size values are parsed by StringToDouble with the invariant culture, so 2.5
                    // reads as two and a half on every machine locale.
                    if (TagMatch(xmlToCG, "baseX") && ReadTagdouble(xmlToCG, "baseX", out baseX)) continue;
                    if (TagMatch(xmlToCG, "baseY") && ReadTagdouble(xmlToCG, "baseY", out baseY)) continue;
                    if (TagMatch(xmlToCG, "topX") && ReadTagdouble(xmlToCG, "topX", out topX)) continue;
                    if (TagMatch(xmlToCG, "topY") && ReadTagdouble(xmlToCG, "topY", out topY)) continue;
                    // ReadTagbool accepts only the exact lowercase strings true and false.
                    // <capped>True</capped> or <capped>1</capped> make it return false.
                    if (TagMatch(xmlToCG, "capped") && ReadTagbool(xmlToCG, "capped", out capped)) continue;
                    if (!xmlToCG.SkipUnexpectedTag()) return false;
                }

                xmlToCG.ReadEndElement();
                // The argument order is: both origins, both direction vectors, the four sizes as
                // base X, base Y, top X, top Y, and then capped.
                result = xmlToCG.mFactory.NewDgnBox(baseOrigin, topOrigin, vectorX, vectorY, baseX, baseY, topX, topY, capped);
                return true;
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadIDgnSphere(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            // Reads a DgnSphere from a center, two axis vectors, two radii, a latitude range in
            // degrees and a capped flag.
            result = null;
            if (TagMatch(xmlToCG, "DgnSphere"))
            {
                // All eight values start at zero or false, so any child left out of the XML
                // reaches the factory as that default.
                DPoint3d center = new DPoint3d();
                DVector3d vectorX = new DVector3d();
                DVector3d vectorZ = new DVector3d();
                double radiusXY = 0.0;
                double radiusZ = 0.0;
                Angle startLatitude = new Angle();
                Angle latitudeSweep = new Angle();
                bool capped = false;
                // Steps inside the DgnSphere element.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "center") && ReadTagDPoint3d(xmlToCG, "center", out center)) continue;
                    if (TagMatch(xmlToCG, "vectorX") && ReadTagDVector3d(xmlToCG, "vectorX", out vectorX)) continue;
                    // vectorZ is read like vectorX. This reader does not check that the two
                    // vectors are perpendicular or nonzero.
                    if (TagMatch(xmlToCG, "vectorZ") && ReadTagDVector3d(xmlToCG, "vectorZ", out vectorZ)) continue;
                    if (TagMatch(xmlToCG, "radiusXY") && ReadTagdouble(xmlToCG, "radiusXY", out radiusXY)) continue;
                    if (TagMatch(xmlToCG, "radiusZ") && ReadTagdouble(xmlToCG, "radiusZ", out radiusZ)) continue;
                    // Latitudes are degrees: <startLatitude>-90</startLatitude> becomes
                    // Angle.FromDegrees(-90).
                    if (TagMatch(xmlToCG, "startLatitude") && ReadTagAngle(xmlToCG, "startLatitude", out startLatitude)) continue;
                    if (TagMatch(xmlToCG, "latitudeSweep") && ReadTagAngle(xmlToCG, "latitudeSweep", out latitudeSweep)) continue;
                    if (TagMatch(xmlToCG, "capped") && ReadTagbool(xmlToCG, "capped", out capped)) continue;
                    if (!xmlToCG.SkipUnexpectedTag()) return false;
                }

                xmlToCG.ReadEndElement();
                // The factory receives center, vectorX, vectorZ, radiusXY, radiusZ, startLatitude,
                // latitudeSweep and capped, in that order.
                result = xmlToCG.mFactory.NewDgnSphere(center, vectorX, vectorZ, radiusXY, radiusZ, startLatitude, latitudeSweep, capped);
                return true;
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadIDgnCone(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            // Reads a DgnCone from two centers, two direction vectors, two radii and a capped
            // flag.
            result = null;
            if (TagMatch(xmlToCG, "DgnCone"))
            {
                // Both centers default to the zero-initialised DPoint3d. If both are missing, the
                // two ends of the cone coincide.
                DPoint3d centerA = new DPoint3d();
                DPoint3d centerB = new DPoint3d();
                DVector3d vectorX = new DVector3d();
                DVector3d vectorY = new DVector3d();
                double radiusA = 0.0;
                double radiusB = 0.0;
                bool capped = false;
                // Steps inside the DgnCone element.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "centerA") && ReadTagDPoint3d(xmlToCG, "centerA", out centerA)) continue;
                    if (TagMatch(xmlToCG, "centerB") && ReadTagDPoint3d(xmlToCG, "centerB", out centerB)) continue;
                    if (TagMatch(xmlToCG, "vectorX") && ReadTagDVector3d(xmlToCG, "vectorX", out vectorX)) continue;
                    if (TagMatch(xmlToCG, "vectorY") && ReadTagDVector3d(xmlToCG, "vectorY", out vectorY)) continue;
                    // Radii are read as invariant-culture doubles. Negative or zero values are
                    // passed on unchanged.
                    if (TagMatch(xmlToCG, "radiusA") && ReadTagdouble(xmlToCG, "radiusA", out radiusA)) continue;
                    if (TagMatch(xmlToCG, "radiusB") && ReadTagdouble(xmlToCG, "radiusB", out radiusB)) continue;
                    if (TagMatch(xmlToCG, "capped") && ReadTagbool(xmlToCG, "capped", out capped)) continue;
                    if (!xmlToCG.SkipUnexpectedTag()) return false;
                }

                xmlToCG.ReadEndElement();
                // The factory receives centerA, centerB, vectorX, vectorY, radiusA, radiusB and
                // capped, in that order.
                result = xmlToCG.mFactory.NewDgnCone(centerA, centerB, vectorX, vectorY, radiusA, radiusB, capped);
                return true;
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadIDgnTorusPipe(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            // Reads a DgnTorusPipe from a center, two direction vectors, major and minor radii, a
            // sweep angle in degrees and a capped flag.
            result = null;
            if (TagMatch(xmlToCG, "DgnTorusPipe"))
            {
                // The defaults are zero vectors, zero radii, a default Angle and capped false.
                DPoint3d center = new DPoint3d();
                DVector3d vectorX = new DVector3d();
                DVector3d vectorY = new DVector3d();
                double majorRadius = 0.0;
                double minorRadius = 0.0;
                Angle sweepAngle = new Angle();
                bool capped = false;
                // Steps inside the DgnTorusPipe element.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "center") && ReadTagDPoint3d(xmlToCG, "center", out center)) continue;
                    if (TagMatch(xmlToCG, "vectorX") && ReadTagDVector3d(xmlToCG, "vectorX", out vectorX)) continue;
                    if (TagMatch(xmlToCG, "vectorY") && ReadTagDVector3d(xmlToCG, "vectorY", out vectorY)) continue;
                    if (TagMatch(xmlToCG, "majorRadius") && ReadTagdouble(xmlToCG, "majorRadius", out majorRadius)) continue;
                    if (TagMatch(xmlToCG, "minorRadius") && ReadTagdouble(xmlToCG, "minorRadius", out minorRadius)) continue;
                    // The sweep is in degrees, so <sweepAngle>360</sweepAngle> becomes
                    // Angle.FromDegrees(360).
                    if (TagMatch(xmlToCG, "sweepAngle") && ReadTagAngle(xmlToCG, "sweepAngle", out sweepAngle)) continue;
                    if (TagMatch(xmlToCG, "capped") && ReadTagbool(xmlToCG, "capped", out capped)) continue;
                    if (!xmlToCG.SkipUnexpectedTag()) return false;
                }

                xmlToCG.ReadEndElement();
                // Builds the torus pipe from the seven collected values; no relation between the
                // two radii is checked here.
                result = xmlToCG.mFactory.NewDgnTorusPipe(center, vectorX, vectorY, majorRadius, minorRadius, sweepAngle, capped);
                return true;
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadIBlock(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            // Reads a Block from a placement block, two corner points and a solid flag.
            result = null;
            if (TagMatch(xmlToCG, "Block"))
            {
                // placement is null unless a <placement> child is present. bSolidFlag stays false
                // unless a child holds exactly true.
                IPlacement placement = null;
                DPoint3d cornerA = new DPoint3d();
                DPoint3d cornerB = new DPoint3d();
                bool bSolidFlag = false;
                // Steps inside the Block element.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "placement") && ReadTagIPlacement(xmlToCG, "placement", out placement)) continue;
                    // Corners are parsed with XmlFormatter.TryParse. If one does not parse, this
                    // check falls through to the skip step.
                    if (TagMatch(xmlToCG, "cornerA") && ReadTagDPoint3d(xmlToCG, "cornerA", out cornerA)) continue;
                    if (TagMatch(xmlToCG, "cornerB") && ReadTagDPoint3d(xmlToCG, "cornerB", out cornerB)) continue;
                    if (TagMatch(xmlToCG, "bSolidFlag") && ReadTagbool(xmlToCG, "bSolidFlag", out bSolidFlag)) continue;
                    if (!xmlToCG.SkipUnexpectedTag()) return false;
                }

                xmlToCG.ReadEndElement();
                // Passes placement, both corners and the flag to the factory unchanged.
                result = xmlToCG.mFactory.NewBlock(placement, cornerA, cornerB, bSolidFlag);
                return true;
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadICircularCone(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            // Reads a CircularCone from a placement block, a height, two radii and a solid flag.
            result = null;
            if (TagMatch(xmlToCG, "CircularCone"))
            {
                // The height and both radii default to 0.0. The placement defaults to null.
                IPlacement placement = null;
                double height = 0.0;
                double radiusA = 0.0;
                double radiusB = 0.0;
                bool bSolidFlag = false;
                // Steps inside the CircularCone element.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "placement") && ReadTagIPlacement(xmlToCG, "placement", out placement)) continue;
                    if (TagMatch(xmlToCG, "height") && ReadTagdouble(xmlToCG, "height", out height)) continue;
                    // radiusA and radiusB are read independently, and either may be zero as far as
                    // this reader is concerned.
                    if (TagMatch(xmlToCG, "radiusA") && ReadTagdouble(xmlToCG, "radiusA", out radiusA)) continue;
                    if (TagMatch(xmlToCG, "radiusB") && ReadTagdouble(xmlToCG, "radiusB", out radiusB)) continue;
                    if (TagMatch(xmlToCG, "bSolidFlag") && ReadTagbool(xmlToCG, "bSolidFlag", out bSolidFlag)) continue;
                    if (!xmlToCG.SkipUnexpectedTag()) return false;
                }

                xmlToCG.ReadEndElement();
                // The factory receives placement, height, radiusA, radiusB and bSolidFlag, in that
                // order.
                result = xmlToCG.mFactory.NewCircularCone(placement, height, radiusA, radiusB, bSolidFlag);
                return true;
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadICircularCylinder(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            // Reads a CircularCylinder from a placement block, a height, one radius and a solid
            // flag.
            result = null;
            if (TagMatch(xmlToCG, "CircularCylinder"))
            {
                // A child that is absent leaves its value at null, 0.0 or false for the factory.
                IPlacement placement = null;
                double height = 0.0;
                double radius = 0.0;
                bool bSolidFlag = false;
                // Steps inside the CircularCylinder element.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "placement") && ReadTagIPlacement(xmlToCG, "placement", out placement)) continue;
                    if (TagMatch(xmlToCG, "height") && ReadTagdouble(xmlToCG, "height", out height)) continue;
                    // One radius serves the whole cylinder, unlike the two radii of CircularCone.
                    if (TagMatch(xmlToCG, "radius") && ReadTagdouble(xmlToCG, "radius", out radius)) continue;
                    if (TagMatch(xmlToCG, "bSolidFlag") && ReadTagbool(xmlToCG, "bSolidFlag", out bSolidFlag)) continue;
                    if (!xmlToCG.SkipUnexpectedTag()) return false;
                }

                xmlToCG.ReadEndElement();
                // Passes placement, height, radius and flag to the factory.
                result = xmlToCG.mFactory.NewCircularCylinder(placement, height, radius, bSolidFlag);
                return true;
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadICircularDisk(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            // Reads a CircularDisk, which has only a placement block and a radius.
            result = null;
            if (TagMatch(xmlToCG, "CircularDisk"))
            {
                // Missing children leave a null placement and a zero radius.
                IPlacement placement = null;
                double radius = 0.0;
                // Steps inside the CircularDisk element.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "placement") && ReadTagIPlacement(xmlToCG, "placement", out placement)) continue;
                    // The radius is parsed with the invariant culture: <radius>0.5</radius> gives
                    // 0.5.
                    if (TagMatch(xmlToCG, "radius") && ReadTagdouble(xmlToCG, "radius", out radius)) continue;
                    if (!xmlToCG.SkipUnexpectedTag()) return false;
                }

                xmlToCG.ReadEndElement();
                // The factory receives the placement and the radius.
                result = xmlToCG.mFactory.NewCircularDisk(placement, radius);
                return true;
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadICoordinate(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            // Reads a Coordinate, which has a single xyz point child.
            result = null;
            if (TagMatch(xmlToCG, "Coordinate"))
            {
                // Without an <xyz> child the coordinate is built from the default DPoint3d.
                DPoint3d xyz = new DPoint3d();
                // Steps inside the Coordinate element.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    // Any other child, or an xyz whose text does not parse, reaches the skip step.
                    if (TagMatch(xmlToCG, "xyz") && ReadTagDPoint3d(xmlToCG, "xyz", out xyz)) continue;
                    if (!xmlToCG.SkipUnexpectedTag()) return false;
                }

                xmlToCG.ReadEndElement();
                // The point is handed to the factory as is.
                result = xmlToCG.mFactory.NewCoordinate(xyz);
                return true;
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadIEllipticArc(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            // Reads an EllipticArc from a placement block, two radii and a start and sweep angle
            // in degrees.
            result = null;
            if (TagMatch(xmlToCG, "EllipticArc"))
            {
                // Each of the five values keeps its null or zero default when its child is
                // missing.
                IPlacement placement = null;
                double radiusA = 0.0;
                double radiusB = 0.0;
                Angle startAngle = new Angle();
                Angle sweepAngle = new Angle();
                // Steps inside the EllipticArc element.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "placement") && ReadTagIPlacement(xmlToCG, "placement", out placement)) continue;
                    // The two radii are separate children. A lone radiusA leaves radiusB at 0.0.
                    if (TagMatch(xmlToCG, "radiusA") && ReadTagdouble(xmlToCG, "radiusA", out radiusA)) continue;
                    if (TagMatch(xmlToCG, "radiusB") && ReadTagdouble(xmlToCG, "radiusB", out radiusB)) continue;
                    // Angles go through StringToAngle, so their text is in degrees.
                    if (TagMatch(xmlToCG, "startAngle") && ReadTagAngle(xmlToCG, "startAngle", out startAngle)) continue;
                    if (TagMatch(xmlToCG, "sweepAngle") && ReadTagAngle(xmlToCG, "sweepAngle", out sweepAngle)) continue;
                    if (!xmlToCG.SkipUnexpectedTag()) return false;
                }

                xmlToCG.ReadEndElement();
                // The factory receives placement, radiusA, radiusB, startAngle and sweepAngle, in
                // that order.
                result = xmlToCG.mFactory.NewEllipticArc(placement, radiusA, radiusB, startAngle, sweepAngle);
                return true;
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadIEllipticDisk(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            // Reads an EllipticDisk from a placement block and two radii.
            result = null;
            if (TagMatch(xmlToCG, "EllipticDisk"))
            {
                // The defaults are a null placement and zero radii.
                IPlacement placement = null;
                double radiusA = 0.0;
                double radiusB = 0.0;
                // Steps inside the EllipticDisk element.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "placement") && ReadTagIPlacement(xmlToCG, "placement", out placement)) continue;
                    if (TagMatch(xmlToCG, "radiusA") && ReadTagdouble(xmlToCG, "radiusA", out radiusA)) continue;
                    // radiusB is read exactly like radiusA.
                    if (TagMatch(xmlToCG, "radiusB") && ReadTagdouble(xmlToCG, "radiusB", out radiusB)) continue;
                    if (!xmlToCG.SkipUnexpectedTag()) return false;
                }

                xmlToCG.ReadEndElement();
                // Builds the disk from placement, radiusA and radiusB.
                result = xmlToCG.mFactory.NewEllipticDisk(placement, radiusA, radiusB);
                return true;
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadISingleLineText(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            // Reads a SingleLineText from a placement block, two strings, two character sizes and
            // an integer justification.
            result = null;
            if (TagMatch(xmlToCG, "SingleLineText"))
            {
                IPlacement placement = null;
                // textString and fontName stay null when their children are absent. An empty
                // element such as <fontName/> yields the empty string instead, so null and empty
                // reach the factory in different cases.
                string textString = null;
                string fontName = null;
                double characterXSize = 0.0;
                double characterYSize = 0.0;
                int justification = 0;
                // Steps inside the SingleLineText element.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "placement") && ReadTagIPlacement(xmlToCG, "placement", out placement)) continue;
                    // ReadTagString returns the element's text as is, without trimming or
                    // unescaping beyond what XmlReader does.
                    if (TagMatch(xmlToCG, "textString") && ReadTagString(xmlToCG, "textString", out textString)) continue;
                    if (TagMatch(xmlToCG, "fontName") && ReadTagString(xmlToCG, "fontName", out fontName)) continue;
                    // Character sizes are invariant-culture doubles.
                    if (TagMatch(xmlToCG, "characterXSize") && ReadTagdouble(xmlToCG, "characterXSize", out characterXSize)) continue;
                    if (TagMatch(xmlToCG, "characterYSize") && ReadTagdouble(xmlToCG, "characterYSize", out characterYSize)) continue;
                    // justification is a raw integer passed through unchanged. Int32.Parse throws
                    // on text such as center, and Deserialize then returns null.
                    if (TagMatch(xmlToCG, "justification") && ReadTagint(xmlToCG, "justification", out justification)) continue;
                    if (!xmlToCG.SkipUnexpectedTag()) return false;
                }

                xmlToCG.ReadEndElement();
                // The factory receives placement, text, font, X size, Y size and justification, in
                // that order.
                result = xmlToCG.mFactory.NewSingleLineText(placement, textString, fontName, characterXSize, characterYSize, justification);
                return true;
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadISkewedCone(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            // Reads a SkewedCone from a placement block, a second center, two radii and a solid
            // flag.
            result = null;
            if (TagMatch(xmlToCG, "SkewedCone"))
            {
                // The second center defaults to the zero-initialised DPoint3d when absent.
                IPlacement placement = null;
                DPoint3d centerB = new DPoint3d();
                double radiusA = 0.0;
                double radiusB = 0.0;
                bool bSolidFlag = false;
                // Steps inside the SkewedCone element.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "placement") && ReadTagIPlacement(xmlToCG, "placement", out placement)) continue;
                    // centerB is read as a point, while the first end comes from the placement.
                    if (TagMatch(xmlToCG, "centerB") && ReadTagDPoint3d(xmlToCG, "centerB", out centerB)) continue;
                    if (TagMatch(xmlToCG, "radiusA") && ReadTagdouble(xmlToCG, "radiusA", out radiusA)) continue;
                    if (TagMatch(xmlToCG, "radiusB") && ReadTagdouble(xmlToCG, "radiusB", out radiusB)) continue;
                    if (TagMatch(xmlToCG, "bSolidFlag") && ReadTagbool(xmlToCG, "bSolidFlag", out bSolidFlag)) continue;
                    if (!xmlToCG.SkipUnexpectedTag()) return false;
                }

                xmlToCG.ReadEndElement();
                // Passes placement, centerB, radiusA, radiusB and the flag to the factory.
                result = xmlToCG.mFactory.NewSkewedCone(placement, centerB, radiusA, radiusB, bSolidFlag);
                return true;
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadISphere(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            // Reads a Sphere, which has only a placement block and a radius.
            result = null;
            if (TagMatch(xmlToCG, "Sphere"))
            {
                // The defaults are a null placement and a radius of 0.0.
                IPlacement placement = null;
                double radius = 0.0;
                // Steps inside the Sphere element.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "placement") && ReadTagIPlacement(xmlToCG, "placement", out placement)) continue;
                    // The radius parses with the invariant culture regardless of the machine's
                    // locale.
                    if (TagMatch(xmlToCG, "radius") && ReadTagdouble(xmlToCG, "radius", out radius)) continue;
                    if (!xmlToCG.SkipUnexpectedTag()) return false;
                }

                xmlToCG.ReadEndElement();
                // Builds the sphere from placement and radius.
                result = xmlToCG.mFactory.NewSphere(placement, radius);
                return true;
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadITorusPipe(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            // Reads a TorusPipe from a placement block, two radii, start and sweep angles in
            // degrees and a solid flag.
            result = null;
            if (TagMatch(xmlToCG, "TorusPipe"))
            {
                // All six values have null, zero or false defaults.
                IPlacement placement = null;
                double radiusA = 0.0;
                double radiusB = 0.0;
                Angle startAngle = new Angle();
                Angle sweepAngle = new Angle();
                bool bSolidFlag = false;
                // Steps inside the TorusPipe element.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "placement") && ReadTagIPlacement(xmlToCG, "placement", out placement)) continue;
                    if (TagMatch(xmlToCG, "radiusA") && ReadTagdouble(xmlToCG, "radiusA", out radiusA)) continue;
                    if (TagMatch(xmlToCG, "radiusB") && ReadTagdouble(xmlToCG, "radiusB", out radiusB)) continue;
                    // Both angles are degrees converted by StringToAngle.
                    if (TagMatch(xmlToCG, "startAngle") && ReadTagAngle(xmlToCG, "startAngle", out startAngle)) continue;
                    if (TagMatch(xmlToCG, "sweepAngle") && ReadTagAngle(xmlToCG, "sweepAngle", out sweepAngle)) continue;
                    if (TagMatch(xmlToCG, "bSolidFlag") && ReadTagbool(xmlToCG, "bSolidFlag", out bSolidFlag)) continue;
                    if (!xmlToCG.SkipUnexpectedTag()) return false;
                }

                xmlToCG.ReadEndElement();
                // The factory receives placement, radiusA, radiusB, startAngle, sweepAngle and
                // bSolidFlag, in that order.
                result = xmlToCG.mFactory.NewTorusPipe(placement, radiusA, radiusB, startAngle, sweepAngle, bSolidFlag);
                return true;
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadIVector(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            // Reads a Vector from a point and a direction.
            result = null;
            if (TagMatch(xmlToCG, "Vector"))
            {
                // xyz is parsed as a point and vector as a direction. Both default to zero when
                // absent.
                DPoint3d xyz = new DPoint3d();
                DVector3d vector = new DVector3d();
                // Steps inside the Vector element.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "xyz") && ReadTagDPoint3d(xmlToCG, "xyz", out xyz)) continue;
                    if (TagMatch(xmlToCG, "vector") && ReadTagDVector3d(xmlToCG, "vector", out vector)) continue;
                    if (!xmlToCG.SkipUnexpectedTag()) return false;
                }

                xmlToCG.ReadEndElement();
                // The point and the direction are passed to the factory in that order.
                result = xmlToCG.mFactory.NewVector(xyz, vector);
                return true;
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadIIndexedMesh(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            // Composite pattern used by the remaining readers. The factory hands out an empty
            // construction object, which is filled with Add and Set calls in document order and
            // checked by ValidateConstruction at the end.
            result = null;
            if (TagMatch(xmlToCG, "IndexedMesh"))
            {
                // A null construction means the factory offers nothing for this type. The reader
                // then returns false with the element still unread.
                IIndexedMeshConstruction construction = xmlToCG.mFactory.NewIndexedMesh();
                if (construction == null) return false;
                // Steps inside IndexedMesh to the first list child or to the end tag.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    // Each listOfXxx child is a container of untagged values. The branches differ
                    // only in the value type and in which Add method receives the values.
                    if (TagMatch(xmlToCG, "listOfCoord"))
                    {
                        // A self-closing list has no end tag to match, so a single Read consumes
                        // it and the list adds nothing.
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            // Read returns false only at the end of the stream, which here means
                            // the input was cut off inside the list.
                            if (!xmlToCG.Read()) return false;
                            // Each child element is one value. Its tag name is never checked, so
                            // <p> and <xyz> items are read alike.
                            while (xmlToCG.IsStartElement())
                            {
                                DPoint3d xyz;
                                // One coordinate whose text does not parse aborts the whole mesh
                                // with false.
                                if (!ReadDPoint3d(xmlToCG, out xyz)) return false;
                                // Coordinates are appended in the order they appear. A list
                                // element that occurs twice appends its values after the earlier
                                // ones instead of replacing them.
                                construction.AddCoord(xyz);
                            }
                            // Closes the list container after its last item.
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else if (TagMatch(xmlToCG, "listOfCoordIndex"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                int coordIndex;
                                // Indices go through Int32.Parse. Text such as 3000000000 or abc
                                // throws, and the exception leaves this reader.
                                if (!Readint(xmlToCG, out coordIndex)) return false;
                                construction.AddCoordIndex(coordIndex);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else if (TagMatch(xmlToCG, "listOfParam"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                DPoint2d param;
                                // Texture parameters are 2D points parsed by XmlFormatter.TryParse
                                // into DPoint2d.
                                if (!ReadDPoint2d(xmlToCG, out param)) return false;
                                construction.AddParam(param);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else if (TagMatch(xmlToCG, "listOfParamIndex"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                int paramIndex;
                                if (!Readint(xmlToCG, out paramIndex)) return false;
                                construction.AddParamIndex(paramIndex);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else if (TagMatch(xmlToCG, "listOfNormal"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                DVector3d normal;
                                // Normals are read as DVector3d and appended unnormalised.
                                if (!ReadDVector3d(xmlToCG, out normal)) return false;
                                construction.AddNormal(normal);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else if (TagMatch(xmlToCG, "listOfNormalIndex"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                int normalIndex;
                                if (!Readint(xmlToCG, out normalIndex)) return false;
                                construction.AddNormalIndex(normalIndex);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else if (TagMatch(xmlToCG, "listOfColor"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                DVector3d color;
                                // Colors are carried as DVector3d triples and parsed the same way
                                // as normals.
                                if (!ReadDVector3d(xmlToCG, out color)) return false;
                                construction.AddColor(color);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else if (TagMatch(xmlToCG, "listOfColorIndex"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                int colorIndex;
                                if (!Readint(xmlToCG, out colorIndex)) return false;
                                construction.AddColorIndex(colorIndex);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else 
                    {
                        // Unknown children of the mesh are skipped entirely, including anything
                        // nested inside them.
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                // Closes </IndexedMesh> after all of its list children.
                xmlToCG.ReadEndElement();
                // result is assigned before validation. But ReadIGeometry passes the object on
                // only when ValidateConstruction returns true, so an invalid mesh reaches the
                // top-level caller as null.
                result = construction;
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadIAdjacentSurfacePatches(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "AdjacentSurfacePatches"))
            {
                // Builds an empty patch collection through the factory and fills it from
                // listOfPatch.
                IAdjacentSurfacePatchesConstruction construction = xmlToCG.mFactory.NewAdjacentSurfacePatches();
                if (construction == null) return false;
                // Steps inside AdjacentSurfacePatches.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "listOfPatch"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            // Moves from the list start tag onto its first patch element.
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                ISurfacePatch member;
                                object untypedMember;
                                // RecurseToContent parses one nested geometry element. The reader
                                // fails only when nothing at all was produced. An object of
                                // another type leaves member null, and that null is what AddPatch
                                // receives. An unknown child name consumes nothing and produces
                                // nothing, so returning false here also stops the loop from
                                // spinning on it.
                                if (!xmlToCG.RecurseToContent<ISurfacePatch>(out member, out untypedMember) && untypedMember == null) return false;
                                construction.AddPatch(member);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The patch list is checked as a whole only at this point.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadIBsplineCurve(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "BsplineCurve"))
            {
                // Builds an empty B-spline curve and fills it from its scalar and list children in
                // document order.
                IBsplineCurveConstruction construction = xmlToCG.mFactory.NewBsplineCurve();
                if (construction == null) return false;
                // Steps inside BsplineCurve.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    // The match uses Order while ReadTagint is given order. Both succeed because
                    // TagMatch ignores case.
                    if (TagMatch(xmlToCG, "Order"))
                    {
                        int sSerializedOrder = 0;
                        // Unlike the leaf readers, a scalar that fails to read ends the whole
                        // curve with false instead of being skipped.
                        if (!ReadTagint(xmlToCG, "order", out sSerializedOrder)) return false;
                        construction.SetOrder(sSerializedOrder);
                    }
                    else if (TagMatch(xmlToCG, "Closed"))
                    {
                        bool sSerializedClosed = false;
                        if (!ReadTagbool(xmlToCG, "closed", out sSerializedClosed)) return false;
                        // closed must be exactly true or false for the curve to be read.
                        construction.SetClosed(sSerializedClosed);
                    }
                    else if (TagMatch(xmlToCG, "listOfControlPoint"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                DPoint3d controlPoint;
                                // Control points are parsed one element at a time. Any point that
                                // does not parse aborts the curve.
                                if (!ReadDPoint3d(xmlToCG, out controlPoint)) return false;
                                construction.AddControlPoint(controlPoint);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else if (TagMatch(xmlToCG, "listOfWeight"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                double weight;
                                // Weights, knots and control points are collected into separate
                                // lists. This reader does not compare their counts;
                                // ValidateConstruction sees all of them together.
                                if (!Readdouble(xmlToCG, out weight)) return false;
                                construction.AddWeight(weight);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else if (TagMatch(xmlToCG, "listOfKnot"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                double sSerializedKnot;
                                // Knot values are invariant-culture doubles appended in order. A
                                // repeated knot is kept as another entry.
                                if (!Readdouble(xmlToCG, out sSerializedKnot)) return false;
                                construction.AddKnot(sSerializedKnot);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The curve is handed back only when ValidateConstruction accepts the collected
                // order, flag and lists.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadIBsplineSurface(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "BsplineSurface"))
            {
                // Builds an empty B-spline surface with separate U and V settings.
                IBsplineSurfaceConstruction construction = xmlToCG.mFactory.NewBsplineSurface();
                if (construction == null) return false;
                // Steps inside BsplineSurface.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "OrderU"))
                    {
                        int sSerializedOrderU = 0;
                        // orderU is read as an integer and passed on unchanged. Non-numeric text
                        // throws.
                        if (!ReadTagint(xmlToCG, "orderU", out sSerializedOrderU)) return false;
                        construction.SetOrderU(sSerializedOrderU);
                    }
                    else if (TagMatch(xmlToCG, "ClosedU"))
                    {
                        bool sSerializedClosedU = false;
                        // closedU takes the exact strings true or false; anything else ends the
                        // read with false.
                        if (!ReadTagbool(xmlToCG, "closedU", out sSerializedClosedU)) return false;
                        construction.SetClosedU(sSerializedClosedU);
                    }
                    else if (TagMatch(xmlToCG, "NumUControlPoint"))
                    {
                        int sSerializedNumUControlPoint = 0;
                        // The number of control points in U is read as an integer and passed
                        // through without being compared with listOfControlPoint here.
                        if (!ReadTagint(xmlToCG, "numUControlPoint", out sSerializedNumUControlPoint)) return false;
                        construction.SetNumUControlPoint(sSerializedNumUControlPoint);
                    }
                    else if (TagMatch(xmlToCG, "OrderV"))
                    {
                        int sSerializedOrderV = 0;
                        if (!ReadTagint(xmlToCG, "orderV", out sSerializedOrderV)) return false;
                        // orderV is handled exactly as orderU.
                        construction.SetOrderV(sSerializedOrderV);
                    }
                    else if (TagMatch(xmlToCG, "ClosedV"))
                    {
                        bool sSerializedClosedV = false;
                        if (!ReadTagbool(xmlToCG, "closedV", out sSerializedClosedV)) return false;
                        // closedV follows the same true or false rule as closedU.
                        construction.SetClosedV(sSerializedClosedV);
                    }
                    else if (TagMatch(xmlToCG, "NumVControlPoint"))
                    {
                        int sSerializedNumVControlPoint = 0;
                        if (!ReadTagint(xmlToCG, "numVControlPoint", out sSerializedNumVControlPoint)) return false;
                        // The V count is read the same way as the U count.
                        construction.SetNumVControlPoint(sSerializedNumVControlPoint);
                    }
                    else if (TagMatch(xmlToCG, "listOfControlPoint"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                DPoint3d controlPoint;
                                if (!ReadDPoint3d(xmlToCG, out controlPoint)) return false;
                                // All control points go into one flat list in document order, for
                                // both directions.
                                construction.AddControlPoint(controlPoint);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else if (TagMatch(xmlToCG, "listOfWeight"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                double weight;
                                if (!Readdouble(xmlToCG, out weight)) return false;
                                // Weights share one flat list, parallel in order to the control
                                // points.
                                construction.AddWeight(weight);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else if (TagMatch(xmlToCG, "listOfKnotU"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                double sSerializedKnotU;
                                if (!Readdouble(xmlToCG, out sSerializedKnotU)) return false;
                                // U knots and V knots are kept in separate lists, filled by
                                // listOfKnotU and listOfKnotV.
                                construction.AddKnotU(sSerializedKnotU);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else if (TagMatch(xmlToCG, "listOfKnotV"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                double sSerializedKnotV;
                                if (!Readdouble(xmlToCG, out sSerializedKnotV)) return false;
                                // V knots are appended in document order.
                                construction.AddKnotV(sSerializedKnotV);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The surface is handed back only when ValidateConstruction accepts it.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadICurveChain(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "CurveChain"))
            {
                // Builds an empty curve chain and adds each nested curve in order.
                ICurveChainConstruction construction = xmlToCG.mFactory.NewCurveChain();
                if (construction == null) return false;
                // Steps inside CurveChain.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "listOfCurve"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                IPrimitiveCurve member;
                                object untypedMember;
                                // Members go through the full IGeometry table rather than the
                                // IPrimitiveCurve one, so any geometry name parses. An object that
                                // is not an IPrimitiveCurve arrives at AddCurve as null.
                                if (!xmlToCG.RecurseToContent<IPrimitiveCurve>(out member, out untypedMember) && untypedMember == null) return false;
                                construction.AddCurve(member);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The chain is returned only when ValidateConstruction accepts the collected
                // curves.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadICurveGroup(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "CurveGroup"))
            {
                // Builds an empty curve group, whose members are typed as ICurve.
                ICurveGroupConstruction construction = xmlToCG.mFactory.NewCurveGroup();
                if (construction == null) return false;
                // Steps inside CurveGroup.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "listOfCurve"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                ICurve member;
                                object untypedMember;
                                // Each member is parsed through RecurseToContent with ICurve as
                                // the target type. The read stops with false only when the child
                                // produced nothing at all.
                                if (!xmlToCG.RecurseToContent<ICurve>(out member, out untypedMember) && untypedMember == null) return false;
                                construction.AddCurve(member);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The group is validated as a whole at the end.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadICurveReference(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "CurveReference"))
            {
                // Builds an empty curve reference holding a reversed flag and one parent curve.
                ICurveReferenceConstruction construction = xmlToCG.mFactory.NewCurveReference();
                if (construction == null) return false;
                // Steps inside CurveReference.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "Reversed"))
                    {
                        bool sSerializedReversed = false;
                        // The reversed flag accepts only the lowercase strings true or false.
                        if (!ReadTagbool(xmlToCG, "reversed", out sSerializedReversed)) return false;
                        construction.SetReversed(sSerializedReversed);
                    }
                    else if (TagMatch(xmlToCG, "ParentCurve"))
                    {
                        // A self-closing <ParentCurve/> is consumed by one Read and leaves the
                        // parent unset.
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            // Steps inside the wrapper onto its only child or onto </ParentCurve>.
                            if (!xmlToCG.Read()) return false;
                            ICurve sSerializedParentCurve = null;
                            object untypedSerializedParentCurve;
                            // Wrapper that holds at most one nested geometry. When the wrapper is
                            // closed right away, recursion is skipped and null is passed to
                            // SetParentCurve.
                            if (!xmlToCG.IsEndElement() && !xmlToCG.RecurseToContent<ICurve>(out sSerializedParentCurve, out untypedSerializedParentCurve) && untypedSerializedParentCurve == null) return false;
                            // Closes the ParentCurve wrapper after its single child.
                            xmlToCG.ReadEndElement();
                            construction.SetParentCurve(sSerializedParentCurve);
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The reference is returned only when ValidateConstruction accepts it.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadIGroup(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "Group"))
            {
                // Builds an empty generic group whose members may be any IGeometry.
                IGroupConstruction construction = xmlToCG.mFactory.NewGroup();
                if (construction == null) return false;
                // Steps inside Group.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "listOfMember"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                IGeometry member;
                                object untypedMember;
                                // Any name in the IGeometry table can be a member, including
                                // another Group. Nesting therefore recurses through ReadIGroup
                                // again, one call level per level of the XML.
                                if (!xmlToCG.RecurseToContent<IGeometry>(out member, out untypedMember) && untypedMember == null) return false;
                                construction.AddMember(member);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The group is handed back only after ValidateConstruction succeeds.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadIInterpolatingCurve(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "InterpolatingCurve"))
            {
                // Builds an empty interpolating curve from two codes, two end vectors, fit points
                // and optional knots.
                IInterpolatingCurveConstruction construction = xmlToCG.mFactory.NewInterpolatingCurve();
                if (construction == null) return false;
                // Steps inside InterpolatingCurve.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "EndConditionCode"))
                    {
                        int sSerializedEndConditionCode = 0;
                        // The end-condition code is a raw integer, passed through unchanged.
                        if (!ReadTagint(xmlToCG, "endConditionCode", out sSerializedEndConditionCode)) return false;
                        construction.SetEndConditionCode(sSerializedEndConditionCode);
                    }
                    else if (TagMatch(xmlToCG, "KnotCode"))
                    {
                        int sSerializedKnotCode = 0;
                        // The knot code is likewise a raw integer.
                        if (!ReadTagint(xmlToCG, "knotCode", out sSerializedKnotCode)) return false;
                        construction.SetKnotCode(sSerializedKnotCode);
                    }
                    else if (TagMatch(xmlToCG, "StartVector"))
                    {
                        DVector3d sSerializedStartVector = new DVector3d();
                        // The start tangent is parsed as a DVector3d. A parse failure aborts the
                        // curve.
                        if (!ReadTagDVector3d(xmlToCG, "startVector", out sSerializedStartVector)) return false;
                        construction.SetStartVector(sSerializedStartVector);
                    }
                    else if (TagMatch(xmlToCG, "EndVector"))
                    {
                        DVector3d sSerializedEndVector = new DVector3d();
                        // The end tangent is read the same way as the start vector.
                        if (!ReadTagDVector3d(xmlToCG, "endVector", out sSerializedEndVector)) return false;
                        construction.SetEndVector(sSerializedEndVector);
                    }
                    else if (TagMatch(xmlToCG, "listOfPoint"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                DPoint3d point;
                                // Fit points are appended in document order.
                                if (!ReadDPoint3d(xmlToCG, out point)) return false;
                                construction.AddPoint(point);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else if (TagMatch(xmlToCG, "listOfKnot"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                double sSerializedKnot;
                                // Knots for the interpolating curve are appended as read.
                                if (!Readdouble(xmlToCG, out sSerializedKnot)) return false;
                                construction.AddKnot(sSerializedKnot);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The curve is returned only when ValidateConstruction accepts it.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadILineString(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "LineString"))
            {
                // Builds an empty line string and appends its points.
                ILineStringConstruction construction = xmlToCG.mFactory.NewLineString();
                if (construction == null) return false;
                // Steps inside LineString.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "listOfPoint"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                DPoint3d point;
                                // A point that does not parse aborts the line string. Points that
                                // repeat are kept as they are.
                                if (!ReadDPoint3d(xmlToCG, out point)) return false;
                                construction.AddPoint(point);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // Whether too few points are acceptable is left to ValidateConstruction.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadIOperation(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "Operation"))
            {
                // Builds an empty operation made of a name and a list of member geometries.
                IOperationConstruction construction = xmlToCG.mFactory.NewOperation();
                if (construction == null) return false;
                // Steps inside Operation.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "Name"))
                    {
                        string sSerializedName = null;
                        // The name is read as text. An empty <Name/> sets the empty string.
                        if (!ReadTagString(xmlToCG, "name", out sSerializedName)) return false;
                        construction.SetName(sSerializedName);
                    }
                    else if (TagMatch(xmlToCG, "listOfMember"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                IGeometry member;
                                object untypedMember;
                                // Members are any IGeometry, parsed recursively through the shared
                                // dispatch.
                                if (!xmlToCG.RecurseToContent<IGeometry>(out member, out untypedMember) && untypedMember == null) return false;
                                construction.AddMember(member);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The operation is returned only after ValidateConstruction succeeds.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadIParametricSurfacePatch(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "ParametricSurfacePatch"))
            {
                // Builds an empty parametric surface patch from a loop type, one surface and a
                // list of curve chains.
                IParametricSurfacePatchConstruction construction = xmlToCG.mFactory.NewParametricSurfacePatch();
                if (construction == null) return false;
                // Steps inside ParametricSurfacePatch.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "LoopType"))
                    {
                        // ReadTagLoopType accepts only the exact strings Parity and
                        // InteriorToLeft. Any other text returns false and aborts the whole patch.
                        LoopType sSerializedLoopType = LoopType.Parity;
                        if (!ReadTagLoopType(xmlToCG, "loopType", out sSerializedLoopType)) return false;
                        construction.SetLoopType(sSerializedLoopType);
                    }
                    else if (TagMatch(xmlToCG, "Surface"))
                    {
                        // A self-closing <Surface/> leaves the surface unset.
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            IParametricSurface sSerializedSurface = null;
                            object untypedSerializedSurface;
                            // The surface slot is typed IParametricSurface, but parsing goes
                            // through the IGeometry table. A BsplineSurface fills it, and a parsed
                            // object of another type arrives as null.
                            if (!xmlToCG.IsEndElement() && !xmlToCG.RecurseToContent<IParametricSurface>(out sSerializedSurface, out untypedSerializedSurface) && untypedSerializedSurface == null) return false;
                            xmlToCG.ReadEndElement();
                            // Sets the surface read from the wrapper, or null when the wrapper was
                            // closed at once.
                            construction.SetSurface(sSerializedSurface);
                        }
                    }
                    else if (TagMatch(xmlToCG, "listOfCurveChain"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                ICurveChain member;
                                object untypedMember;
                                // Each boundary chain is parsed recursively and must yield some
                                // object for the read to continue.
                                if (!xmlToCG.RecurseToContent<ICurveChain>(out member, out untypedMember) && untypedMember == null) return false;
                                construction.AddCurveChain(member);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The patch is returned only when ValidateConstruction accepts it.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadIPointChain(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "PointChain"))
            {
                // Builds an empty point chain whose entries are ISinglePoint objects.
                IPointChainConstruction construction = xmlToCG.mFactory.NewPointChain();
                if (construction == null) return false;
                // Steps inside PointChain.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "listOfPoint"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                ISinglePoint member;
                                object untypedMember;
                                // A nested PointChain parses through the IGeometry table. If the
                                // parsed object is not an ISinglePoint, it is added as null.
                                if (!xmlToCG.RecurseToContent<ISinglePoint>(out member, out untypedMember) && untypedMember == null) return false;
                                construction.AddPoint(member);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The chain is validated at the end.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadIPointGroup(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "PointGroup"))
            {
                // Builds an empty point group whose members are typed IPoint.
                IPointGroupConstruction construction = xmlToCG.mFactory.NewPointGroup();
                if (construction == null) return false;
                // Steps inside PointGroup.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "listOfMember"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                IPoint member;
                                object untypedMember;
                                // Members are parsed through the shared dispatch and cast to
                                // IPoint. An object of another type gives null.
                                if (!xmlToCG.RecurseToContent<IPoint>(out member, out untypedMember) && untypedMember == null) return false;
                                construction.AddMember(member);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The group is returned only after ValidateConstruction succeeds.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadIPolygon(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "Polygon"))
            {
                // Builds an empty polygon from a plain list of points.
                IPolygonConstruction construction = xmlToCG.mFactory.NewPolygon();
                if (construction == null) return false;
                // Steps inside Polygon.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "listOfPoint"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                DPoint3d point;
                                // Polygon vertices are raw DPoint3d text items, not nested
                                // geometry elements.
                                if (!ReadDPoint3d(xmlToCG, out point)) return false;
                                construction.AddPoint(point);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // Whether the polygon has enough vertices, or whether it is closed, is left to
                // ValidateConstruction.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadIPrimitiveCurveReference(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "PrimitiveCurveReference"))
            {
                // Builds an empty primitive curve reference with a reversed flag and one parent
                // primitive curve.
                IPrimitiveCurveReferenceConstruction construction = xmlToCG.mFactory.NewPrimitiveCurveReference();
                if (construction == null) return false;
                // Steps inside PrimitiveCurveReference.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "Reversed"))
                    {
                        bool sSerializedReversed = false;
                        // The reversed flag must be exactly true or false.
                        if (!ReadTagbool(xmlToCG, "reversed", out sSerializedReversed)) return false;
                        construction.SetReversed(sSerializedReversed);
                    }
                    else if (TagMatch(xmlToCG, "ParentCurve"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            IPrimitiveCurve sSerializedParentCurve = null;
                            object untypedSerializedParentCurve;
                            // Single-child slot. An empty wrapper sets null, and the child's
                            // object is cast to IPrimitiveCurve.
                            if (!xmlToCG.IsEndElement() && !xmlToCG.RecurseToContent<IPrimitiveCurve>(out sSerializedParentCurve, out untypedSerializedParentCurve) && untypedSerializedParentCurve == null) return false;
                            xmlToCG.ReadEndElement();
                            // Sets the parent read from the wrapper, or null when the wrapper was
                            // closed at once.
                            construction.SetParentCurve(sSerializedParentCurve);
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The reference is returned only after ValidateConstruction succeeds.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadISharedGroupDef(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "SharedGroupDef"))
            {
                // Builds an empty shared group definition made of a name and one geometry.
                ISharedGroupDefConstruction construction = xmlToCG.mFactory.NewSharedGroupDef();
                if (construction == null) return false;
                // Steps inside SharedGroupDef.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "Name"))
                    {
                        string sSerializedName = null;
                        // The name is read as text through ReadTagString.
                        if (!ReadTagString(xmlToCG, "name", out sSerializedName)) return false;
                        construction.SetName(sSerializedName);
                    }
                    else if (TagMatch(xmlToCG, "Geometry"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            IGeometry sSerializedGeometry = null;
                            object untypedSerializedGeometry;
                            // The definition's geometry can be any IGeometry. An empty
                            // <Geometry></Geometry> leaves it null.
                            if (!xmlToCG.IsEndElement() && !xmlToCG.RecurseToContent<IGeometry>(out sSerializedGeometry, out untypedSerializedGeometry) && untypedSerializedGeometry == null) return false;
                            xmlToCG.ReadEndElement();
                            construction.SetGeometry(sSerializedGeometry);
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The definition is returned only when ValidateConstruction accepts it.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadISharedGroupInstance(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "SharedGroupInstance"))
            {
                // Builds an empty shared group instance from a group name and a transform.
                ISharedGroupInstanceConstruction construction = xmlToCG.mFactory.NewSharedGroupInstance();
                if (construction == null) return false;
                // Steps inside SharedGroupInstance.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "SharedGroupName"))
                    {
                        string sSerializedSharedGroupName = null;
                        // The name of the referenced group is stored as read. This reader does not
                        // look the name up.
                        if (!ReadTagString(xmlToCG, "sharedGroupName", out sSerializedSharedGroupName)) return false;
                        construction.SetSharedGroupName(sSerializedSharedGroupName);
                    }
                    else if (TagMatch(xmlToCG, "Transform"))
                    {
                        DTransform3d sSerializedTransform = new DTransform3d();
                        // The transform text is parsed by XmlFormatter.TryParse. A failed parse
                        // aborts the instance. The Identity default applies only in the helper.
                        if (!ReadTagDTransform3d(xmlToCG, "transform", out sSerializedTransform)) return false;
                        construction.SetTransform(sSerializedTransform);
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The instance is returned only after ValidateConstruction succeeds.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadIShelledSolid(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "ShelledSolid"))
            {
                // Builds an empty shelled solid with a single bounding surface.
                IShelledSolidConstruction construction = xmlToCG.mFactory.NewShelledSolid();
                if (construction == null) return false;
                // Steps inside ShelledSolid.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "BoundingSurface"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            ISurface sSerializedBoundingSurface = null;
                            object untypedSerializedBoundingSurface;
                            // The bounding surface slot takes one nested geometry, cast to
                            // ISurface.
                            if (!xmlToCG.IsEndElement() && !xmlToCG.RecurseToContent<ISurface>(out sSerializedBoundingSurface, out untypedSerializedBoundingSurface) && untypedSerializedBoundingSurface == null) return false;
                            xmlToCG.ReadEndElement();
                            construction.SetBoundingSurface(sSerializedBoundingSurface);
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The solid is returned only when ValidateConstruction accepts it.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadISolidBySweptSurface(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "SolidBySweptSurface"))
            {
                // Builds an empty solid swept from a base surface along a rail curve.
                ISolidBySweptSurfaceConstruction construction = xmlToCG.mFactory.NewSolidBySweptSurface();
                if (construction == null) return false;
                // Steps inside SolidBySweptSurface.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "BaseGeometry"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            ISurface sSerializedBaseGeometry = null;
                            object untypedSerializedBaseGeometry;
                            // The base geometry must parse to some object. If that object is not
                            // an ISurface, it is set as null.
                            if (!xmlToCG.IsEndElement() && !xmlToCG.RecurseToContent<ISurface>(out sSerializedBaseGeometry, out untypedSerializedBaseGeometry) && untypedSerializedBaseGeometry == null) return false;
                            xmlToCG.ReadEndElement();
                            construction.SetBaseGeometry(sSerializedBaseGeometry);
                        }
                    }
                    else if (TagMatch(xmlToCG, "RailCurve"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            ICurve sSerializedRailCurve = null;
                            object untypedSerializedRailCurve;
                            // The rail curve is read the same way and cast to ICurve.
                            if (!xmlToCG.IsEndElement() && !xmlToCG.RecurseToContent<ICurve>(out sSerializedRailCurve, out untypedSerializedRailCurve) && untypedSerializedRailCurve == null) return false;
                            xmlToCG.ReadEndElement();
                            construction.SetRailCurve(sSerializedRailCurve);
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The solid is returned only after ValidateConstruction succeeds.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadISolidByRuledSweep(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "SolidByRuledSweep"))
            {
                // Builds an empty ruled-sweep solid from an ordered list of sections.
                ISolidByRuledSweepConstruction construction = xmlToCG.mFactory.NewSolidByRuledSweep();
                if (construction == null) return false;
                // Steps inside SolidByRuledSweep.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "listOfSection"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                ISweepable member;
                                object untypedMember;
                                // Sections are added in document order, each cast to ISweepable.
                                if (!xmlToCG.RecurseToContent<ISweepable>(out member, out untypedMember) && untypedMember == null) return false;
                                construction.AddSection(member);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The solid is returned only when ValidateConstruction accepts it.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadISurfaceByRuledSweep(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "SurfaceByRuledSweep"))
            {
                // Builds an empty ruled-sweep surface. The parsing matches SolidByRuledSweep; only
                // the construction type differs.
                ISurfaceByRuledSweepConstruction construction = xmlToCG.mFactory.NewSurfaceByRuledSweep();
                if (construction == null) return false;
                // Steps inside SurfaceByRuledSweep.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "listOfSection"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                ISweepable member;
                                object untypedMember;
                                // Each section is parsed recursively and appended in order.
                                if (!xmlToCG.RecurseToContent<ISweepable>(out member, out untypedMember) && untypedMember == null) return false;
                                construction.AddSection(member);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The surface is returned only after ValidateConstruction succeeds.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadISolidGroup(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "SolidGroup"))
            {
                // Builds an empty solid group whose members are typed ISolid.
                ISolidGroupConstruction construction = xmlToCG.mFactory.NewSolidGroup();
                if (construction == null) return false;
                // Steps inside SolidGroup.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "listOfSolid"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                ISolid member;
                                object untypedMember;
                                // Each solid is parsed through the shared dispatch and cast to
                                // ISolid.
                                if (!xmlToCG.RecurseToContent<ISolid>(out member, out untypedMember) && untypedMember == null) return false;
                                construction.AddSolid(member);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The group is returned only when ValidateConstruction accepts it.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadISpiral(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "Spiral"))
            {
                // Builds an empty spiral from a type string, start and end point, bearings,
                // curvatures and an optional geometry.
                ISpiralConstruction construction = xmlToCG.mFactory.NewSpiral();
                if (construction == null) return false;
                // Steps inside Spiral.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "SpiralType"))
                    {
                        string sSerializedSpiralType = null;
                        // The spiral type is free text, passed on without checking it against any
                        // list of names.
                        if (!ReadTagString(xmlToCG, "spiralType", out sSerializedSpiralType)) return false;
                        construction.SetSpiralType(sSerializedSpiralType);
                    }
                    else if (TagMatch(xmlToCG, "StartPoint"))
                    {
                        DPoint3d sSerializedStartPoint = new DPoint3d();
                        // The start point must parse, or the spiral read fails.
                        if (!ReadTagDPoint3d(xmlToCG, "startPoint", out sSerializedStartPoint)) return false;
                        construction.SetStartPoint(sSerializedStartPoint);
                    }
                    else if (TagMatch(xmlToCG, "StartBearing"))
                    {
                        Angle sSerializedStartBearing = new Angle();
                        // Bearings are degrees: <StartBearing>45</StartBearing> becomes
                        // Angle.FromDegrees(45).
                        if (!ReadTagAngle(xmlToCG, "startBearing", out sSerializedStartBearing)) return false;
                        construction.SetStartBearing(sSerializedStartBearing);
                    }
                    else if (TagMatch(xmlToCG, "StartCurvature"))
                    {
                        double sSerializedStartCurvature = 0.0;
                        // Curvature is read as an invariant-culture double.
                        if (!ReadTagdouble(xmlToCG, "startCurvature", out sSerializedStartCurvature)) return false;
                        construction.SetStartCurvature(sSerializedStartCurvature);
                    }
                    else if (TagMatch(xmlToCG, "EndPoint"))
                    {
                        DPoint3d sSerializedEndPoint = new DPoint3d();
                        if (!ReadTagDPoint3d(xmlToCG, "endPoint", out sSerializedEndPoint)) return false;
                        // The end point must parse just like the start point.
                        construction.SetEndPoint(sSerializedEndPoint);
                    }
                    else if (TagMatch(xmlToCG, "EndBearing"))
                    {
                        Angle sSerializedEndBearing = new Angle();
                        if (!ReadTagAngle(xmlToCG, "endBearing", out sSerializedEndBearing)) return false;
                        // The end bearing is read in degrees through ReadTagAngle.
                        construction.SetEndBearing(sSerializedEndBearing);
                    }
                    else if (TagMatch(xmlToCG, "EndCurvature"))
                    {
                        double sSerializedEndCurvature = 0.0;
                        if (!ReadTagdouble(xmlToCG, "endCurvature", out sSerializedEndCurvature)) return false;
                        // The end curvature is read as an invariant-culture double.
                        construction.SetEndCurvature(sSerializedEndCurvature);
                    }
                    else if (TagMatch(xmlToCG, "Geometry"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            IGeometry sSerializedGeometry = null;
                            object untypedSerializedGeometry;
                            // An optional nested geometry; an empty wrapper leaves it null.
                            if (!xmlToCG.IsEndElement() && !xmlToCG.RecurseToContent<IGeometry>(out sSerializedGeometry, out untypedSerializedGeometry) && untypedSerializedGeometry == null) return false;
                            xmlToCG.ReadEndElement();
                            construction.SetGeometry(sSerializedGeometry);
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The spiral is returned only after ValidateConstruction succeeds.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadISurfaceBySweptCurve(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "SurfaceBySweptCurve"))
            {
                // Builds an empty surface swept from a base curve along a rail curve.
                ISurfaceBySweptCurveConstruction construction = xmlToCG.mFactory.NewSurfaceBySweptCurve();
                if (construction == null) return false;
                // Steps inside SurfaceBySweptCurve.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "BaseGeometry"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            ICurve sSerializedBaseGeometry = null;
                            object untypedSerializedBaseGeometry;
                            // The base geometry here is cast to ICurve, whereas
                            // SolidBySweptSurface casts its base to ISurface.
                            if (!xmlToCG.IsEndElement() && !xmlToCG.RecurseToContent<ICurve>(out sSerializedBaseGeometry, out untypedSerializedBaseGeometry) && untypedSerializedBaseGeometry == null) return false;
                            xmlToCG.ReadEndElement();
                            construction.SetBaseGeometry(sSerializedBaseGeometry);
                        }
                    }
                    else if (TagMatch(xmlToCG, "RailCurve"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            ICurve sSerializedRailCurve = null;
                            object untypedSerializedRailCurve;
                            // The rail curve slot works the same way, with its own wrapper
                            // element.
                            if (!xmlToCG.IsEndElement() && !xmlToCG.RecurseToContent<ICurve>(out sSerializedRailCurve, out untypedSerializedRailCurve) && untypedSerializedRailCurve == null) return false;
                            xmlToCG.ReadEndElement();
                            construction.SetRailCurve(sSerializedRailCurve);
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The surface is returned only when ValidateConstruction accepts it.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadISurfaceGroup(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "SurfaceGroup"))
            {
                // Builds an empty surface group whose members are typed ISurface.
                ISurfaceGroupConstruction construction = xmlToCG.mFactory.NewSurfaceGroup();
                if (construction == null) return false;
                // Steps inside SurfaceGroup.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "listOfSurface"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                ISurface member;
                                object untypedMember;
                                // Each surface is parsed recursively and cast to ISurface.
                                if (!xmlToCG.RecurseToContent<ISurface>(out member, out untypedMember) && untypedMember == null) return false;
                                construction.AddSurface(member);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The group is returned only after ValidateConstruction succeeds.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadISurfacePatch(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "SurfacePatch"))
            {
                // Builds an empty surface patch with one exterior loop and any number of hole
                // loops.
                ISurfacePatchConstruction construction = xmlToCG.mFactory.NewSurfacePatch();
                if (construction == null) return false;
                // Steps inside SurfacePatch.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "ExteriorLoop"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            ICurveChain sSerializedExteriorLoop = null;
                            object untypedSerializedExteriorLoop;
                            // The exterior loop is a single nested element cast to ICurveChain. An
                            // empty wrapper leaves it null.
                            if (!xmlToCG.IsEndElement() && !xmlToCG.RecurseToContent<ICurveChain>(out sSerializedExteriorLoop, out untypedSerializedExteriorLoop) && untypedSerializedExteriorLoop == null) return false;
                            xmlToCG.ReadEndElement();
                            construction.SetExteriorLoop(sSerializedExteriorLoop);
                        }
                    }
                    else if (TagMatch(xmlToCG, "listOfHoleLoop"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                ICurveChain member;
                                object untypedMember;
                                // Hole loops are appended in document order. An empty
                                // listOfHoleLoop adds none.
                                if (!xmlToCG.RecurseToContent<ICurveChain>(out member, out untypedMember) && untypedMember == null) return false;
                                construction.AddHoleLoop(member);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The patch is returned only when ValidateConstruction accepts it.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadITransformedGeometry(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "TransformedGeometry"))
            {
                // Builds an empty transformed geometry: one transform applied to one nested
                // geometry.
                ITransformedGeometryConstruction construction = xmlToCG.mFactory.NewTransformedGeometry();
                if (construction == null) return false;
                // Steps inside TransformedGeometry.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "Transform"))
                    {
                        DTransform3d sSerializedTransform = new DTransform3d();
                        // The transform must parse through XmlFormatter.TryParse, or the read
                        // fails.
                        if (!ReadTagDTransform3d(xmlToCG, "transform", out sSerializedTransform)) return false;
                        construction.SetTransform(sSerializedTransform);
                    }
                    else if (TagMatch(xmlToCG, "Geometry"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            IGeometry sSerializedGeometry = null;
                            object untypedSerializedGeometry;
                            // The wrapped geometry can be any IGeometry, including another
                            // TransformedGeometry.
                            if (!xmlToCG.IsEndElement() && !xmlToCG.RecurseToContent<IGeometry>(out sSerializedGeometry, out untypedSerializedGeometry) && untypedSerializedGeometry == null) return false;
                            xmlToCG.ReadEndElement();
                            construction.SetGeometry(sSerializedGeometry);
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The result is returned only after ValidateConstruction succeeds.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadIDgnExtrusion(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "DgnExtrusion"))
            {
                // Builds an empty extrusion from a direction vector, a capped flag and a sweepable
                // base.
                IDgnExtrusionConstruction construction = xmlToCG.mFactory.NewDgnExtrusion();
                if (construction == null) return false;
                // Steps inside DgnExtrusion.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "ExtrusionVector"))
                    {
                        DVector3d sSerializedExtrusionVector = new DVector3d();
                        // The extrusion vector is read as a DVector3d; a zero vector is not
                        // rejected here.
                        if (!ReadTagDVector3d(xmlToCG, "extrusionVector", out sSerializedExtrusionVector)) return false;
                        construction.SetExtrusionVector(sSerializedExtrusionVector);
                    }
                    else if (TagMatch(xmlToCG, "Capped"))
                    {
                        bool sSerializedCapped = false;
                        // The capped flag accepts only the exact strings true and false.
                        if (!ReadTagbool(xmlToCG, "capped", out sSerializedCapped)) return false;
                        construction.SetCapped(sSerializedCapped);
                    }
                    else if (TagMatch(xmlToCG, "BaseGeometry"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            ISweepable sSerializedBaseGeometry = null;
                            object untypedSerializedBaseGeometry;
                            // The base is a single nested element cast to ISweepable.
                            if (!xmlToCG.IsEndElement() && !xmlToCG.RecurseToContent<ISweepable>(out sSerializedBaseGeometry, out untypedSerializedBaseGeometry) && untypedSerializedBaseGeometry == null) return false;
                            xmlToCG.ReadEndElement();
                            construction.SetBaseGeometry(sSerializedBaseGeometry);
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The extrusion is returned only when ValidateConstruction accepts it.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadIDgnRotationalSweep(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "DgnRotationalSweep"))
            {
                // Builds an empty rotational sweep from a center, an axis, a sweep angle, a capped
                // flag and a base.
                IDgnRotationalSweepConstruction construction = xmlToCG.mFactory.NewDgnRotationalSweep();
                if (construction == null) return false;
                // Steps inside DgnRotationalSweep.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "Center"))
                    {
                        DPoint3d sSerializedCenter = new DPoint3d();
                        // The center point of the rotation axis must parse, or the read fails.
                        if (!ReadTagDPoint3d(xmlToCG, "center", out sSerializedCenter)) return false;
                        construction.SetCenter(sSerializedCenter);
                    }
                    else if (TagMatch(xmlToCG, "Axis"))
                    {
                        DVector3d sSerializedAxis = new DVector3d();
                        // The axis direction is parsed as a DVector3d.
                        if (!ReadTagDVector3d(xmlToCG, "axis", out sSerializedAxis)) return false;
                        construction.SetAxis(sSerializedAxis);
                    }
                    else if (TagMatch(xmlToCG, "SweepAngle"))
                    {
                        Angle sSerializedSweepAngle = new Angle();
                        // The sweep is in degrees: <SweepAngle>180</SweepAngle> becomes a half
                        // turn.
                        if (!ReadTagAngle(xmlToCG, "sweepAngle", out sSerializedSweepAngle)) return false;
                        construction.SetSweepAngle(sSerializedSweepAngle);
                    }
                    else if (TagMatch(xmlToCG, "Capped"))
                    {
                        bool sSerializedCapped = false;
                        if (!ReadTagbool(xmlToCG, "capped", out sSerializedCapped)) return false;
                        // The capped flag is read as exactly true or false.
                        construction.SetCapped(sSerializedCapped);
                    }
                    else if (TagMatch(xmlToCG, "BaseGeometry"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            ISweepable sSerializedBaseGeometry = null;
                            object untypedSerializedBaseGeometry;
                            // The base profile is parsed recursively and cast to ISweepable.
                            if (!xmlToCG.IsEndElement() && !xmlToCG.RecurseToContent<ISweepable>(out sSerializedBaseGeometry, out untypedSerializedBaseGeometry) && untypedSerializedBaseGeometry == null) return false;
                            xmlToCG.ReadEndElement();
                            construction.SetBaseGeometry(sSerializedBaseGeometry);
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The sweep is returned only after ValidateConstruction succeeds.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadIDgnRuledSweep(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "DgnRuledSweep"))
            {
                // Builds an empty ruled sweep from a capped flag and an ordered list of contours.
                IDgnRuledSweepConstruction construction = xmlToCG.mFactory.NewDgnRuledSweep();
                if (construction == null) return false;
                // Steps inside DgnRuledSweep.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "Capped"))
                    {
                        bool sSerializedCapped = false;
                        if (!ReadTagbool(xmlToCG, "capped", out sSerializedCapped)) return false;
                        // The capped flag must be exactly true or false.
                        construction.SetCapped(sSerializedCapped);
                    }
                    else if (TagMatch(xmlToCG, "listOfContour"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                ISweepable member;
                                object untypedMember;
                                // Contours are appended in document order, each cast to
                                // ISweepable.
                                if (!xmlToCG.RecurseToContent<ISweepable>(out member, out untypedMember) && untypedMember == null) return false;
                                construction.AddContour(member);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The sweep is returned only when ValidateConstruction accepts it.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadITransitionSpiral(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "TransitionSpiral"))
            {
                // Builds an empty transition spiral from its type, a placement, bearings, radii,
                // active fractions and an optional geometry.
                ITransitionSpiralConstruction construction = xmlToCG.mFactory.NewTransitionSpiral();
                if (construction == null) return false;
                // Steps inside TransitionSpiral.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "SpiralType"))
                    {
                        string sSerializedSpiralType = null;
                        if (!ReadTagString(xmlToCG, "spiralType", out sSerializedSpiralType)) return false;
                        // The spiral type text is stored as read.
                        construction.SetSpiralType(sSerializedSpiralType);
                    }
                    else if (TagMatch(xmlToCG, "Placement"))
                    {
                        IPlacement sSerializedPlacement = null;
                        // Placement is matched with a capital P and read with a lowercase one;
                        // both succeed through case-insensitive matching. Once the name matches,
                        // ReadTagIPlacement always returns true.
                        if (!ReadTagIPlacement(xmlToCG, "placement", out sSerializedPlacement)) return false;
                        construction.SetPlacement(sSerializedPlacement);
                    }
                    else if (TagMatch(xmlToCG, "StartBearing"))
                    {
                        Angle sSerializedStartBearing = new Angle();
                        // The start bearing is in degrees.
                        if (!ReadTagAngle(xmlToCG, "startBearing", out sSerializedStartBearing)) return false;
                        construction.SetStartBearing(sSerializedStartBearing);
                    }
                    else if (TagMatch(xmlToCG, "StartRadius"))
                    {
                        double sSerializedStartRadius = 0.0;
                        // The start radius is an invariant-culture double.
                        if (!ReadTagdouble(xmlToCG, "startRadius", out sSerializedStartRadius)) return false;
                        construction.SetStartRadius(sSerializedStartRadius);
                    }
                    else if (TagMatch(xmlToCG, "EndBearing"))
                    {
                        Angle sSerializedEndBearing = new Angle();
                        // The end bearing is in degrees.
                        if (!ReadTagAngle(xmlToCG, "endBearing", out sSerializedEndBearing)) return false;
                        construction.SetEndBearing(sSerializedEndBearing);
                    }
                    else if (TagMatch(xmlToCG, "EndRadius"))
                    {
                        double sSerializedEndRadius = 0.0;
                        // The end radius is read exactly like the start radius.
                        if (!ReadTagdouble(xmlToCG, "endRadius", out sSerializedEndRadius)) return false;
                        construction.SetEndRadius(sSerializedEndRadius);
                    }
                    else if (TagMatch(xmlToCG, "ActiveStartFraction"))
                    {
                        double sSerializedActiveStartFraction = 0.0;
                        // Active fractions are plain doubles such as 0.25. This reader does not
                        // limit them to a range.
                        if (!ReadTagdouble(xmlToCG, "activeStartFraction", out sSerializedActiveStartFraction)) return false;
                        construction.SetActiveStartFraction(sSerializedActiveStartFraction);
                    }
                    else if (TagMatch(xmlToCG, "ActiveEndFraction"))
                    {
                        double sSerializedActiveEndFraction = 0.0;
                        // The end fraction is read the same way as the start fraction.
                        if (!ReadTagdouble(xmlToCG, "activeEndFraction", out sSerializedActiveEndFraction)) return false;
                        construction.SetActiveEndFraction(sSerializedActiveEndFraction);
                    }
                    else if (TagMatch(xmlToCG, "Geometry"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            IGeometry sSerializedGeometry = null;
                            object untypedSerializedGeometry;
                            // An optional nested geometry; an empty wrapper leaves it null.
                            if (!xmlToCG.IsEndElement() && !xmlToCG.RecurseToContent<IGeometry>(out sSerializedGeometry, out untypedSerializedGeometry) && untypedSerializedGeometry == null) return false;
                            xmlToCG.ReadEndElement();
                            construction.SetGeometry(sSerializedGeometry);
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The spiral is returned only after ValidateConstruction succeeds.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadIDgnCurveVector(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            result = null;
            if (TagMatch(xmlToCG, "DgnCurveVector"))
            {
                // Builds an empty curve vector from an integer boundary type and a list of
                // members.
                IDgnCurveVectorConstruction construction = xmlToCG.mFactory.NewDgnCurveVector();
                if (construction == null) return false;
                // Steps inside DgnCurveVector.
                xmlToCG.Read();
                while (xmlToCG.IsStartElement())
                {
                    if (TagMatch(xmlToCG, "BoundaryType"))
                    {
                        int sSerializedBoundaryType = 0;
                        // The boundary type is a raw integer passed unchanged to SetBoundaryType.
                        if (!ReadTagint(xmlToCG, "boundaryType", out sSerializedBoundaryType)) return false;
                        construction.SetBoundaryType(sSerializedBoundaryType);
                    }
                    else if (TagMatch(xmlToCG, "listOfMember"))
                    {
                        if (xmlToCG.IsEmptyElement)
                        {
                            xmlToCG.Read();
                        }
                        else 
                        {
                            if (!xmlToCG.Read()) return false;
                            while (xmlToCG.IsStartElement())
                            {
                                IDgnCurveVectorMember member;
                                object untypedMember;
                                // Members are parsed through the IGeometry table and cast to
                                // IDgnCurveVectorMember.
                                if (!xmlToCG.RecurseToContent<IDgnCurveVectorMember>(out member, out untypedMember) && untypedMember == null) return false;
                                construction.AddMember(member);
                            }
                            xmlToCG.ReadEndElement();
                        }
                    }
                    else 
                    {
                        if (!xmlToCG.SkipUnexpectedTag()) return false;
                    }
                }

                xmlToCG.ReadEndElement();
                result = construction;
                // The curve vector is returned only when ValidateConstruction accepts it.
                return construction.ValidateConstruction();
            }

            return false;
        }

        /// <summary></summary>
        internal static bool ReadIPoint(XmlReaderToCG xmlToCG, out IPoint result)
        {
            // Typed dispatcher. It looks up XmlReader.Name, the qualified name including any
            // prefix, in the IPoint table and runs the matching reader.
            result = null;
            // Stays false; it is returned when the cursor is not on a start tag, the name has no
            // entry, or the chosen reader fails.
            bool didRead = false;
            IGeometry member;
            // The ContainsKey check comes first so that an unknown name returns false without
            // touching the table's indexer.
            if ((xmlToCG.mReader.IsStartElement() && sParseTable_IPoint.ContainsKey(xmlToCG.mReader.Name)) && sParseTable_IPoint[xmlToCG.mReader.Name](xmlToCG, out member))
            {
                 // The geometry is cast with as. If the reader succeeds but its object is not an
                 // IPoint, the method returns true with a null result.
                 result = member as IPoint;
                 return true;
            }
            return didRead;
        }

        private static ParseDictionary InitParseTable_IPoint()
        {
            // Six element names whose readers yield point-like geometry. The same six names open
            // the IGeometry table.
            ParseDictionary parseTable = new ParseDictionary();
            parseTable.Add("PointChain", new D_RecursiveDeserializeFromXmlReader(ReadIPointChain));
            parseTable.Add("SharedGroupInstance", new D_RecursiveDeserializeFromXmlReader(ReadISharedGroupInstance));
            parseTable.Add("TransformedGeometry", new D_RecursiveDeserializeFromXmlReader(ReadITransformedGeometry));
            parseTable.Add("Coordinate", new D_RecursiveDeserializeFromXmlReader(ReadICoordinate));
            parseTable.Add("SingleLineText", new D_RecursiveDeserializeFromXmlReader(ReadISingleLineText));
            parseTable.Add("Vector", new D_RecursiveDeserializeFromXmlReader(ReadIVector));
            return parseTable;
        }

        /// <summary></summary>
        internal static bool ReadISinglePoint(XmlReaderToCG xmlToCG, out ISinglePoint result)
        {
            // Same dispatch as ReadIPoint, but through the ISinglePoint table.
            result = null;
            bool didRead = false;
            IGeometry member;
            if ((xmlToCG.mReader.IsStartElement() && sParseTable_ISinglePoint.ContainsKey(xmlToCG.mReader.Name)) && sParseTable_ISinglePoint[xmlToCG.mReader.Name](xmlToCG, out member))
            {
                 // The object is cast to ISinglePoint; any other type leaves result null.
                 result = member as ISinglePoint;
                 return true;
            }
            return didRead;
        }

        private static ParseDictionary InitParseTable_ISinglePoint()
        {
            // The same entries as the IPoint table, minus PointChain.
            ParseDictionary parseTable = new ParseDictionary();
            parseTable.Add("SharedGroupInstance", new D_RecursiveDeserializeFromXmlReader(ReadISharedGroupInstance));
            parseTable.Add("TransformedGeometry", new D_RecursiveDeserializeFromXmlReader(ReadITransformedGeometry));
            parseTable.Add("Coordinate", new D_RecursiveDeserializeFromXmlReader(ReadICoordinate));
            parseTable.Add("SingleLineText", new D_RecursiveDeserializeFromXmlReader(ReadISingleLineText));
            parseTable.Add("Vector", new D_RecursiveDeserializeFromXmlReader(ReadIVector));
            return parseTable;
        }

        /// <summary></summary>
        internal static bool ReadICurve(XmlReaderToCG xmlToCG, out ICurve result)
        {
            // Dispatches through the ICurve table in the same way as ReadIPoint.
            result = null;
            bool didRead = false;
            IGeometry member;
            if ((xmlToCG.mReader.IsStartElement() && sParseTable_ICurve.ContainsKey(xmlToCG.mReader.Name)) && sParseTable_ICurve[xmlToCG.mReader.Name](xmlToCG, out member))
            {
                 // The object is cast to ICurve with as.
                 result = member as ICurve;
                 return true;
            }
            return didRead;
        }

        private static ParseDictionary InitParseTable_ICurve()
        {
            // Eleven curve names, including the composite CurveReference and CurveChain.
            ParseDictionary parseTable = new ParseDictionary();
            parseTable.Add("CurveReference", new D_RecursiveDeserializeFromXmlReader(ReadICurveReference));
            parseTable.Add("CurveChain", new D_RecursiveDeserializeFromXmlReader(ReadICurveChain));
            parseTable.Add("BsplineCurve", new D_RecursiveDeserializeFromXmlReader(ReadIBsplineCurve));
            parseTable.Add("CircularArc", new D_RecursiveDeserializeFromXmlReader(ReadICircularArc));
            parseTable.Add("Spiral", new D_RecursiveDeserializeFromXmlReader(ReadISpiral));
            parseTable.Add("TransitionSpiral", new D_RecursiveDeserializeFromXmlReader(ReadITransitionSpiral));
            parseTable.Add("PrimitiveCurveReference", new D_RecursiveDeserializeFromXmlReader(ReadIPrimitiveCurveReference));
            parseTable.Add("EllipticArc", new D_RecursiveDeserializeFromXmlReader(ReadIEllipticArc));
            parseTable.Add("LineSegment", new D_RecursiveDeserializeFromXmlReader(ReadILineSegment));
            parseTable.Add("LineString", new D_RecursiveDeserializeFromXmlReader(ReadILineString));
            parseTable.Add("InterpolatingCurve", new D_RecursiveDeserializeFromXmlReader(ReadIInterpolatingCurve));
            return parseTable;
        }

        /// <summary></summary>
        internal static bool ReadIPrimitiveCurve(XmlReaderToCG xmlToCG, out IPrimitiveCurve result)
        {
            // Dispatches through the IPrimitiveCurve table.
            result = null;
            bool didRead = false;
            IGeometry member;
            if ((xmlToCG.mReader.IsStartElement() && sParseTable_IPrimitiveCurve.ContainsKey(xmlToCG.mReader.Name)) && sParseTable_IPrimitiveCurve[xmlToCG.mReader.Name](xmlToCG, out member))
            {
                 // The object is cast to IPrimitiveCurve with as.
                 result = member as IPrimitiveCurve;
                 return true;
            }
            return didRead;
        }

        private static ParseDictionary InitParseTable_IPrimitiveCurve()
        {
            // The ICurve table minus CurveReference and CurveChain, leaving nine names.
            ParseDictionary parseTable = new ParseDictionary();
            parseTable.Add("BsplineCurve", new D_RecursiveDeserializeFromXmlReader(ReadIBsplineCurve));
            parseTable.Add("CircularArc", new D_RecursiveDeserializeFromXmlReader(ReadICircularArc));
            parseTable.Add("Spiral", new D_RecursiveDeserializeFromXmlReader(ReadISpiral));
            parseTable.Add("TransitionSpiral", new D_RecursiveDeserializeFromXmlReader(ReadITransitionSpiral));
            parseTable.Add("PrimitiveCurveReference", new D_RecursiveDeserializeFromXmlReader(ReadIPrimitiveCurveReference));
            parseTable.Add("EllipticArc", new D_RecursiveDeserializeFromXmlReader(ReadIEllipticArc));
            parseTable.Add("LineSegment", new D_RecursiveDeserializeFromXmlReader(ReadILineSegment));
            parseTable.Add("LineString", new D_RecursiveDeserializeFromXmlReader(ReadILineString));
            parseTable.Add("InterpolatingCurve", new D_RecursiveDeserializeFromXmlReader(ReadIInterpolatingCurve));
            return parseTable;
        }

        /// <summary></summary>
        internal static bool ReadISurface(XmlReaderToCG xmlToCG, out ISurface result)
        {
            // Dispatches through the ISurface table.
            result = null;
            bool didRead = false;
            IGeometry member;
            if ((xmlToCG.mReader.IsStartElement() && sParseTable_ISurface.ContainsKey(xmlToCG.mReader.Name)) && sParseTable_ISurface[xmlToCG.mReader.Name](xmlToCG, out member))
            {
                 // The object is cast to ISurface with as.
                 result = member as ISurface;
                 return true;
            }
            return didRead;
        }

        private static ParseDictionary InitParseTable_ISurface()
        {
            // Ten surface names. Polygon, IndexedMesh and DgnCurveVector are among them.
            ParseDictionary parseTable = new ParseDictionary();
            parseTable.Add("AdjacentSurfacePatches", new D_RecursiveDeserializeFromXmlReader(ReadIAdjacentSurfacePatches));
            parseTable.Add("ParametricSurfacePatch", new D_RecursiveDeserializeFromXmlReader(ReadIParametricSurfacePatch));
            parseTable.Add("Polygon", new D_RecursiveDeserializeFromXmlReader(ReadIPolygon));
            parseTable.Add("CircularDisk", new D_RecursiveDeserializeFromXmlReader(ReadICircularDisk));
            parseTable.Add("EllipticDisk", new D_RecursiveDeserializeFromXmlReader(ReadIEllipticDisk));
            parseTable.Add("SurfaceBySweptCurve", new D_RecursiveDeserializeFromXmlReader(ReadISurfaceBySweptCurve));
            parseTable.Add("SurfacePatch", new D_RecursiveDeserializeFromXmlReader(ReadISurfacePatch));
            parseTable.Add("DgnCurveVector", new D_RecursiveDeserializeFromXmlReader(ReadIDgnCurveVector));
            parseTable.Add("BsplineSurface", new D_RecursiveDeserializeFromXmlReader(ReadIBsplineSurface));
            parseTable.Add("IndexedMesh", new D_RecursiveDeserializeFromXmlReader(ReadIIndexedMesh));
            return parseTable;
        }

        /// <summary></summary>
        internal static bool ReadIParametricSurface(XmlReaderToCG xmlToCG, out IParametricSurface result)
        {
            // Dispatches through the IParametricSurface table.
            result = null;
            bool didRead = false;
            IGeometry member;
            if ((xmlToCG.mReader.IsStartElement() && sParseTable_IParametricSurface.ContainsKey(xmlToCG.mReader.Name)) && sParseTable_IParametricSurface[xmlToCG.mReader.Name](xmlToCG, out member))
            {
                 // The object is cast to IParametricSurface with as.
                 result = member as IParametricSurface;
                 return true;
            }
            return didRead;
        }

        private static ParseDictionary InitParseTable_IParametricSurface()
        {
            // Holds a single entry, BsplineSurface.
            ParseDictionary parseTable = new ParseDictionary();
            parseTable.Add("BsplineSurface", new D_RecursiveDeserializeFromXmlReader(ReadIBsplineSurface));
            return parseTable;
        }

        /// <summary></summary>
        internal static bool ReadISolid(XmlReaderToCG xmlToCG, out ISolid result)
        {
            // Dispatches through the ISolid table.
            result = null;
            bool didRead = false;
            IGeometry member;
            if ((xmlToCG.mReader.IsStartElement() && sParseTable_ISolid.ContainsKey(xmlToCG.mReader.Name)) && sParseTable_ISolid[xmlToCG.mReader.Name](xmlToCG, out member))
            {
                 // The object is cast to ISolid with as.
                 result = member as ISolid;
                 return true;
            }
            return didRead;
        }

        private static ParseDictionary InitParseTable_ISolid()
        {
            // Fifteen solid names, covering both the primitive solids and the Dgn solids and
            // sweeps.
            ParseDictionary parseTable = new ParseDictionary();
            parseTable.Add("Block", new D_RecursiveDeserializeFromXmlReader(ReadIBlock));
            parseTable.Add("CircularCone", new D_RecursiveDeserializeFromXmlReader(ReadICircularCone));
            parseTable.Add("CircularCylinder", new D_RecursiveDeserializeFromXmlReader(ReadICircularCylinder));
            parseTable.Add("SolidBySweptSurface", new D_RecursiveDeserializeFromXmlReader(ReadISolidBySweptSurface));
            parseTable.Add("SkewedCone", new D_RecursiveDeserializeFromXmlReader(ReadISkewedCone));
            parseTable.Add("Sphere", new D_RecursiveDeserializeFromXmlReader(ReadISphere));
            parseTable.Add("TorusPipe", new D_RecursiveDeserializeFromXmlReader(ReadITorusPipe));
            parseTable.Add("ShelledSolid", new D_RecursiveDeserializeFromXmlReader(ReadIShelledSolid));
            parseTable.Add("DgnBox", new D_RecursiveDeserializeFromXmlReader(ReadIDgnBox));
            parseTable.Add("DgnCone", new D_RecursiveDeserializeFromXmlReader(ReadIDgnCone));
            parseTable.Add("DgnSphere", new D_RecursiveDeserializeFromXmlReader(ReadIDgnSphere));
            parseTable.Add("DgnTorusPipe", new D_RecursiveDeserializeFromXmlReader(ReadIDgnTorusPipe));
            parseTable.Add("DgnExtrusion", new D_RecursiveDeserializeFromXmlReader(ReadIDgnExtrusion));
            parseTable.Add("DgnRotationalSweep", new D_RecursiveDeserializeFromXmlReader(ReadIDgnRotationalSweep));
            parseTable.Add("DgnRuledSweep", new D_RecursiveDeserializeFromXmlReader(ReadIDgnRuledSweep));
            return parseTable;
        }

        /// <summary></summary>
        public static bool ReadIGeometry(XmlReaderToCG xmlToCG, out IGeometry result)
        {
            // Public entry to the name dispatch, used by Deserialize and by RecurseToContent. The
            // object is returned without a cast.
            result = null;
            bool didRead = false;
            IGeometry member;
            // An element whose name is missing from the table leaves the cursor where it was and
            // returns false. The list loops in the composite readers rely on this to stop.
            if ((xmlToCG.mReader.IsStartElement() && sParseTable_IGeometry.ContainsKey(xmlToCG.mReader.Name)) && sParseTable_IGeometry[xmlToCG.mReader.Name](xmlToCG, out member))
            {
                 // result is set only on success, so an object that failed ValidateConstruction
                 // never escapes through this method.
                 result = member;
                 return true;
            }
            return didRead;
        }

        private static ParseDictionary InitParseTable_IGeometry()
        {
            // The union of the point, curve, surface and solid tables, plus SharedGroupDef, the
            // group kinds and Operation: 49 names. Each name appears once. A new reader must be
            // added here to be reachable from Deserialize, RecurseToContent and CanDeserialize.
            ParseDictionary parseTable = new ParseDictionary();
            parseTable.Add("PointChain", new D_RecursiveDeserializeFromXmlReader(ReadIPointChain));
            parseTable.Add("SharedGroupInstance", new D_RecursiveDeserializeFromXmlReader(ReadISharedGroupInstance));
            parseTable.Add("TransformedGeometry", new D_RecursiveDeserializeFromXmlReader(ReadITransformedGeometry));
            parseTable.Add("Coordinate", new D_RecursiveDeserializeFromXmlReader(ReadICoordinate));
            parseTable.Add("SingleLineText", new D_RecursiveDeserializeFromXmlReader(ReadISingleLineText));
            parseTable.Add("Vector", new D_RecursiveDeserializeFromXmlReader(ReadIVector));
            parseTable.Add("CurveReference", new D_RecursiveDeserializeFromXmlReader(ReadICurveReference));
            parseTable.Add("CurveChain", new D_RecursiveDeserializeFromXmlReader(ReadICurveChain));
            parseTable.Add("BsplineCurve", new D_RecursiveDeserializeFromXmlReader(ReadIBsplineCurve));
            parseTable.Add("CircularArc", new D_RecursiveDeserializeFromXmlReader(ReadICircularArc));
            parseTable.Add("Spiral", new D_RecursiveDeserializeFromXmlReader(ReadISpiral));
            parseTable.Add("TransitionSpiral", new D_RecursiveDeserializeFromXmlReader(ReadITransitionSpiral));
            parseTable.Add("PrimitiveCurveReference", new D_RecursiveDeserializeFromXmlReader(ReadIPrimitiveCurveReference));
            parseTable.Add("EllipticArc", new D_RecursiveDeserializeFromXmlReader(ReadIEllipticArc));
            parseTable.Add("LineSegment", new D_RecursiveDeserializeFromXmlReader(ReadILineSegment));
            parseTable.Add("LineString", new D_RecursiveDeserializeFromXmlReader(ReadILineString));
            parseTable.Add("InterpolatingCurve", new D_RecursiveDeserializeFromXmlReader(ReadIInterpolatingCurve));
            parseTable.Add("AdjacentSurfacePatches", new D_RecursiveDeserializeFromXmlReader(ReadIAdjacentSurfacePatches));
            parseTable.Add("ParametricSurfacePatch", new D_RecursiveDeserializeFromXmlReader(ReadIParametricSurfacePatch));
            parseTable.Add("Polygon", new D_RecursiveDeserializeFromXmlReader(ReadIPolygon));
            parseTable.Add("CircularDisk", new D_RecursiveDeserializeFromXmlReader(ReadICircularDisk));
            parseTable.Add("EllipticDisk", new D_RecursiveDeserializeFromXmlReader(ReadIEllipticDisk));
            parseTable.Add("SurfaceBySweptCurve", new D_RecursiveDeserializeFromXmlReader(ReadISurfaceBySweptCurve));
            parseTable.Add("SurfacePatch", new D_RecursiveDeserializeFromXmlReader(ReadISurfacePatch));
            parseTable.Add("DgnCurveVector", new D_RecursiveDeserializeFromXmlReader(ReadIDgnCurveVector));
            parseTable.Add("BsplineSurface", new D_RecursiveDeserializeFromXmlReader(ReadIBsplineSurface));
            parseTable.Add("IndexedMesh", new D_RecursiveDeserializeFromXmlReader(ReadIIndexedMesh));
            parseTable.Add("Block", new D_RecursiveDeserializeFromXmlReader(ReadIBlock));
            parseTable.Add("CircularCone", new D_RecursiveDeserializeFromXmlReader(ReadICircularCone));
            parseTable.Add("CircularCylinder", new D_RecursiveDeserializeFromXmlReader(ReadICircularCylinder));
            parseTable.Add("SolidBySweptSurface", new D_RecursiveDeserializeFromXmlReader(ReadISolidBySweptSurface));
            parseTable.Add("SkewedCone", new D_RecursiveDeserializeFromXmlReader(ReadISkewedCone));
            parseTable.Add("Sphere", new D_RecursiveDeserializeFromXmlReader(ReadISphere));
            parseTable.Add("TorusPipe", new D_RecursiveDeserializeFromXmlReader(ReadITorusPipe));
            parseTable.Add("ShelledSolid", new D_RecursiveDeserializeFromXmlReader(ReadIShelledSolid));
            parseTable.Add("SharedGroupDef", new D_RecursiveDeserializeFromXmlReader(ReadISharedGroupDef));
            parseTable.Add("Group", new D_RecursiveDeserializeFromXmlReader(ReadIGroup));
            parseTable.Add("CurveGroup", new D_RecursiveDeserializeFromXmlReader(ReadICurveGroup));
            parseTable.Add("PointGroup", new D_RecursiveDeserializeFromXmlReader(ReadIPointGroup));
            parseTable.Add("SurfaceGroup", new D_RecursiveDeserializeFromXmlReader(ReadISurfaceGroup));
            parseTable.Add("SolidGroup", new D_RecursiveDeserializeFromXmlReader(ReadISolidGroup));
            parseTable.Add("Operation", new D_RecursiveDeserializeFromXmlReader(ReadIOperation));
            parseTable.Add("DgnBox", new D_RecursiveDeserializeFromXmlReader(ReadIDgnBox));
            parseTable.Add("DgnCone", new D_RecursiveDeserializeFromXmlReader(ReadIDgnCone));
            parseTable.Add("DgnSphere", new D_RecursiveDeserializeFromXmlReader(ReadIDgnSphere));
            parseTable.Add("DgnTorusPipe", new D_RecursiveDeserializeFromXmlReader(ReadIDgnTorusPipe));
            parseTable.Add("DgnExtrusion", new D_RecursiveDeserializeFromXmlReader(ReadIDgnExtrusion));
            parseTable.Add("DgnRotationalSweep", new D_RecursiveDeserializeFromXmlReader(ReadIDgnRotationalSweep));
            parseTable.Add("DgnRuledSweep", new D_RecursiveDeserializeFromXmlReader(ReadIDgnRuledSweep));
            return parseTable;
        }

        /// <summary></summary>
        private bool Read()
        {
            // Advances one node. MoveToContent then skips whitespace, comments and processing
            // instructions, so callers can test IsStartElement or IsEndElement straight away.
            bool read = mReader.Read();
            // MoveToContent is skipped at the end of the stream, where Read returned false.
            if (read) mReader.MoveToContent();
            return read;
        }

        /// <summary></summary>
        private bool IsEndElement()
        {
            // True when the cursor is on a closing tag. The single-child slots use this to tell an
            // empty wrapper apart from one that holds geometry.
            return mReader.NodeType == XmlNodeType.EndElement;
        }

        /// <summary></summary>
        private void ReadEndElement()
        {
            // XmlReader.ReadEndElement throws an XmlException unless the cursor is on an end tag,
            // so each reader must have consumed all of its children first.
            mReader.ReadEndElement();
            // Moves to the next content node, so the caller's loop condition checks a real element
            // or end tag.
            mReader.MoveToContent();
        }

        /// <summary></summary>
        private bool IsStartElement()
        {
            // XmlReader.IsStartElement calls MoveToContent before testing, so whitespace between
            // children is skipped here as well.
            return mReader.IsStartElement();
        }

        /// <summary></summary>
        private bool IsEmptyElement { get{ return mReader.IsEmptyElement;}}

        /// <summary></summary>
        public bool NamespaceRequired {get {return mNamespaceRequired; } set { mNamespaceRequired = value; }}

        /// <summary></summary>
        internal static bool StringToAngle (out Angle dest, string source)
        {
            // Reads the text as degrees with the invariant culture: 1.5 means one and a half
            // degrees on any locale. Text that is not a number throws instead of returning false,
            // which is why the method always returns true.
            dest = Angle.FromDegrees(Double.Parse(source, System.Globalization.NumberFormatInfo.InvariantInfo));
            return true;
        }

        /// <summary></summary>
        internal static bool StringToBool (out bool dest, string source)
        {
            // The comparison is exact and case-sensitive. True, TRUE and 1 all fall through to the
            // failure at the end.
            if (source == "true") 
                {
                    dest = true;
                    return true;
                }

            if (source == "false") 
                {
                    dest = false;
                    return true;
                }

            // Gives the out value false on failure, so callers never see an unassigned value.
            dest = false;
            return false;
        }

        /// <summary></summary>
        internal static bool StringToDouble (out double dest, string source)
        {
            // Parses with the invariant culture, so the decimal separator is always a dot. Any
            // error comes out as an exception from Double.Parse.
            dest = Double.Parse(source, System.Globalization.NumberFormatInfo.InvariantInfo);
            return true;
        }

        /// <summary></summary>
        internal static bool StringToGuid (out System.Guid dest, string source)
        {
            // The Guid constructor throws FormatException on text it cannot parse. A successful
            // return is therefore always true.
            dest = new System.Guid(source);
            return true;
        }

        /// <summary></summary>
        internal static bool StringToInt64 (out Int64 dest, string source)
        {
            // 64-bit integer parse with the invariant culture. Errors throw, as in StringToInt.
            dest = Int64.Parse(source, System.Globalization.NumberFormatInfo.InvariantInfo);
            return true;
        }

        /// <summary></summary>
        internal static bool StringToInt (out int dest, string source)
        {
            // Int32.Parse with the invariant culture. Text out of range, such as 3000000000,
            // throws OverflowException.
            dest = Int32.Parse(source, System.Globalization.NumberFormatInfo.InvariantInfo);
            return true;
        }

        /// <summary></summary>
        protected static bool TagMatch(XmlReaderToCG xmlToCG, string expectedTagName)
        {
            // Ordinal, case-insensitive comparison against XmlReader.Name: startpoint matches
            // startPoint. A prefixed name such as cg:startPoint does not match, because Name
            // includes the prefix.
            return 0 == string.Compare(expectedTagName, xmlToCG.mReader.Name, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary></summary>
        protected static bool ReadTagString(XmlReaderToCG xmlToCG, string expectedTagName, out string result)
        {
            // Returns null and false when the name differs, and leaves the cursor unmoved.
            result = null;
            if (TagMatch(xmlToCG, expectedTagName))
            {
                // A self-closing element has no end tag, so one Read consumes it and the value is
                // the empty string.
                if (xmlToCG.IsEmptyElement)
                {
                    xmlToCG.Read();
                    result = "";
                }
                else
                {
                    // ReadString gathers the element's text content. ReadEndElement then consumes
                    // the closing tag.
                    result = xmlToCG.mReader.ReadString();
                    xmlToCG.ReadEndElement();
                }

                // Reports true whenever a string, empty or not, was obtained for a matching tag.
                return (result != null);
            }

            return false;
        }

        /// <summary></summary>
        protected static bool ReadTagDPoint3d(XmlReaderToCG xmlToCG, string expectedTagName, out DPoint3d xyz)
        {
            // Consumes the whole element whenever the name matches, so the caller advances even if
            // the text does not parse.
            if (TagMatch(xmlToCG, expectedTagName))
            {
                string stringresult = xmlToCG.mReader.ReadString();
                xmlToCG.ReadEndElement();
                if (stringresult != null)
                    return XmlFormatter.TryParse(stringresult, out xyz);
            }

            // Reached on a name mismatch, with nothing consumed, or after the element was consumed
            // without any text. The point is then zero and the result is false.
            xyz = DPoint3d.Zero;
            return false;
        }

        /// <summary></summary>
        protected static bool ReadTagDVector3d(XmlReaderToCG xmlToCG, string expectedTagName, out DVector3d xyz)
        {
            // Same sequence as ReadTagDPoint3d, but parsing a DVector3d.
            if (TagMatch(xmlToCG, expectedTagName))
            {
                string stringresult = xmlToCG.mReader.ReadString();
                xmlToCG.ReadEndElement();
                if (stringresult != null)
                    return XmlFormatter.TryParse(stringresult, out xyz);
            }

            // A zero vector is the value given out on a mismatch or when no text was read.
            xyz = DVector3d.Zero;
            return false;
        }

        /// <summary></summary>
        protected static bool ReadTagAngle(XmlReaderToCG xmlToCG, string expectedTagName, out Angle result)
        {
            // Reads the element text and converts it from degrees through StringToAngle.
            if (TagMatch(xmlToCG, expectedTagName))
            {
                string stringresult = xmlToCG.mReader.ReadString();
                xmlToCG.ReadEndElement();
                if (stringresult != null)
                    return StringToAngle(out result, stringresult);
            }

            // Angle.Zero is given out when the name does not match or no text was read.
            result = Angle.Zero;
            return false;
        }

        /// <summary></summary>
        protected static bool ReadTagdouble(XmlReaderToCG xmlToCG, string expectedTagName, out double result)
        {
            // Reads the element text and parses it as an invariant-culture double.
            if (TagMatch(xmlToCG, expectedTagName))
            {
                string stringresult = xmlToCG.mReader.ReadString();
                xmlToCG.ReadEndElement();
                if (stringresult != null)
                    return StringToDouble(out result, stringresult);
            }

            // The value is 0.0 on a mismatch or when no text was read.
            result = 0.0;
            return false;
        }

        /// <summary></summary>
        protected static bool ReadTagint(XmlReaderToCG xmlToCG, string expectedTagName, out int result)
        {
            // Reads the element text and parses it as a 32-bit integer.
            if (TagMatch(xmlToCG, expectedTagName))
            {
                string stringresult = xmlToCG.mReader.ReadString();
                xmlToCG.ReadEndElement();
                if (stringresult != null)
                    return StringToInt(out result, stringresult);
            }

            // The value is 0 on a mismatch or when no text was read.
            result = 0;
            return false;
        }

        /// <summary></summary>
        protected static bool ReadTagLoopType(XmlReaderToCG xmlToCG, string expectedTagName, out LoopType result)
        {
            // Parity is the value given out whenever the method returns false.
            result = LoopType.Parity;
            if (TagMatch(xmlToCG, expectedTagName))
            {
                string stringresult = xmlToCG.mReader.ReadString();
                xmlToCG.ReadEndElement();
                if (stringresult != null)
                    {
                        // Exact, case-sensitive comparison: parity or PARITY are rejected.
                        if (stringresult == "Parity") 
                                {
                                    result = LoopType.Parity;
                                    return true;
                                }

                        if (stringresult == "InteriorToLeft") 
                                {
                                    result = LoopType.InteriorToLeft;
                                    return true;
                                }
                    }
            }

            // Also reached for any unrecognised text; the element has been consumed by then.
            return false;
        }

        /// <summary></summary>
        protected static bool ReadTagbool(XmlReaderToCG xmlToCG, string expectedTagName, out bool result)
        {
            if (TagMatch(xmlToCG, expectedTagName))
            {
                string stringresult = xmlToCG.mReader.ReadString();
                xmlToCG.ReadEndElement();
                if (stringresult != null)
                    return StringToBool(out result, stringresult);
            }

            result = false;
            return false;
        }

        /// <summary></summary>
        protected static bool ReadTagIPlacement(XmlReaderToCG xmlToCG, string expectedTagName, out IPlacement result)
        {
            // Missing origin or vectors stay zero-initialised and still go into the placement.
            DPoint3d origin = new DPoint3d();
            DVector3d vectorZ = new DVector3d();
            DVector3d vectorX = new DVector3d();
            
            // Once the name matches, the method always builds a placement and returns true.
            if (TagMatch(xmlToCG, expectedTagName))
            {
                // Steps inside the placement block onto its first child.
                xmlToCG.Read();
                while (xmlToCG.mReader.IsStartElement())
                {
                    // Children are read by name in any order; a repeated child overwrites the
                    // earlier value.
                    if (TagMatch(xmlToCG, "origin") && ReadTagDPoint3d(xmlToCG, "origin", out origin)) continue;
                    if (TagMatch(xmlToCG, "vectorZ") && ReadTagDVector3d(xmlToCG, "vectorZ", out vectorZ)) continue;
                    // The result of the vectorX read is not checked. The element is consumed
                    // either way, and vectorX keeps whatever the parser gave out.
                    if (TagMatch(xmlToCG, "vectorX"))
                        ReadTagDVector3d(xmlToCG, "vectorX", out vectorX);
                    else if (xmlToCG.IsStartElement())
                        xmlToCG.SkipUnexpectedTag();
                }

                // Closes the placement element.
                xmlToCG.ReadEndElement();
                // PlacementZX takes origin, then vectorZ, then vectorX, in that order.
                result = new PlacementZX (origin, vectorZ, vectorX);
                return true;
            }

            result = null;
            return false;
        }

        /// <summary></summary>
        protected static bool ReadTagDTransform3d(XmlReaderToCG xmlToCG, string expectedTagName, out DTransform3d result)
        {
            // Reads the element text and parses it through XmlFormatter.TryParse as a
            // DTransform3d.
            if (TagMatch(xmlToCG, expectedTagName))
            {
                string stringresult = xmlToCG.mReader.ReadString();
                xmlToCG.ReadEndElement();
                if (stringresult != null)
                    return XmlFormatter.TryParse(stringresult, out result);
            }

            // On a mismatch or missing text, the transform given out is Identity rather than all
            // zeros.
            result = DTransform3d.Identity;
            return false;
        }

        /// <summary></summary>
        internal static bool Readdouble(XmlReaderToCG xmlToCG, out double result)
        {
            // Reads one untagged list item. Any element name is accepted; only a start tag is
            // required.
            result = 0.0;
            bool didRead = false;
            // Returns false only when the cursor is not on a start tag. A parse error throws from
            // Double.Parse.
            if (xmlToCG.mReader.IsStartElement())
            {
                string stringresult = xmlToCG.mReader.ReadString();
                xmlToCG.ReadEndElement();
                if (stringresult != null)
                    return StringToDouble(out result, stringresult);
            }

            return didRead;
        }

        /// <summary></summary>
        internal static bool Readint(XmlReaderToCG xmlToCG, out int result)
        {
            // Reads one untagged integer list item; the element name is not checked.
            result = 0;
            bool didRead = false;
            // Consumes the whole item element when the cursor is on a start tag.
            if (xmlToCG.mReader.IsStartElement())
            {
                string stringresult = xmlToCG.mReader.ReadString();
                xmlToCG.ReadEndElement();
                if (stringresult != null)
                    return StringToInt(out result, stringresult);
            }

            return didRead;
        }

        /// <summary></summary>
        internal static bool Readbool(XmlReaderToCG xmlToCG, out bool result)
        {
            // Reads one untagged boolean list item with the exact true and false rule.
            result = false;
            bool didRead = false;
            if (xmlToCG.mReader.IsStartElement())
            {
                string stringresult = xmlToCG.mReader.ReadString();
                xmlToCG.ReadEndElement();
                if (stringresult != null)
                    return StringToBool(out result, stringresult);
            }

            return didRead;
        }

        /// <summary></summary>
        internal static bool ReadDPoint3d(XmlReaderToCG xmlToCG, out DPoint3d result)
        {
            // Reads one untagged point item. The parse result decides the return value.
            result = new DPoint3d();
            bool didRead = false;
            // Item elements are consumed even when their text fails to parse.
            if (xmlToCG.mReader.IsStartElement())
            {
                string stringresult = xmlToCG.mReader.ReadString();
                xmlToCG.ReadEndElement();
                if (stringresult != null)
                    return XmlFormatter.TryParse(stringresult, out result);
            }

            return didRead;
        }

        /// <summary></summary>
        internal static bool ReadDVector3d(XmlReaderToCG xmlToCG, out DVector3d result)
        {
            // Reads one untagged vector item, used for normals and colors.
            result = new DVector3d();
            bool didRead = false;
            // Item elements are consumed even when their text fails to parse.
            if (xmlToCG.mReader.IsStartElement())
            {
                string stringresult = xmlToCG.mReader.ReadString();
                xmlToCG.ReadEndElement();
                if (stringresult != null)
                    return XmlFormatter.TryParse(stringresult, out result);
            }

            return didRead;
        }

        /// <summary></summary>
        internal static bool ReadDPoint2d(XmlReaderToCG xmlToCG, out DPoint2d result)
        {
            // Reads one untagged 2D point item, used for mesh texture parameters.
            result = new DPoint2d();
            bool didRead = false;
            // Item elements are consumed even when their text fails to parse.
            if (xmlToCG.mReader.IsStartElement())
            {
                string stringresult = xmlToCG.mReader.ReadString();
                xmlToCG.ReadEndElement();
                if (stringresult != null)
                    return XmlFormatter.TryParse(stringresult, out result);
            }

            return didRead;
        }

        /// <summary></summary>
        internal bool SkipUnexpectedTag()
        {
            // XmlReader.Skip moves past the current element together with its children and end
            // tag. The method always reports success, so unknown children never make a reader
            // fail.
            mReader.Skip();
            return true;
        }

        /// <summary ></summary>
        public XmlReaderToCG(XmlReader reader, AbstractFactory factory)
            {
                // Binds a reader at construction time. Deserialize still swaps in its own argument
                // for the length of one call.
                mFactory = factory;
                mReader = reader;
            }

        /// <summary ></summary>
        public XmlReaderToCG(AbstractFactory factory)
            {
                // Builds a converter without a primary deserializer, so nested reads use the
                // built-in name dispatch.
                mFactory = factory;
                // don't set the reader yet.  It will be set at Deserialize.
            }

        /// <summary ></summary>
        public XmlReaderToCG(AbstractFactory factory, D_DeserializeFromXmlReader deserializer)
            {
                // From here on, every nested child read by RecurseToContent goes to this delegate,
                // which receives the raw XmlReader.
                mPrimaryDeserializer = deserializer; // User supplied for trapping "known" objects
                // Only this constructor starts with the flag set; the other two leave it false.
                mNamespaceRequired = true;
                mFactory = factory;
            }

        /// <summary ></summary>
        public static bool CanDeserialize (System.Type type, XmlReader xmlReader, D_DeserializeFromXmlReader primaryDeserializer)
            {
                // IsStartElement moves to content first, so leading whitespace is skipped before
                // the test.
                if (xmlReader.IsStartElement())
                {
                    // Any start tag in the writer's default namespace is accepted, whatever its
                    // name.
                    if (xmlReader.NamespaceURI == CGToXmlWriter.DefaultNameSpace) return true;
                    // Otherwise the element must have a name in the IGeometry table, for example
                    // LineSegment.
                    return sParseTable_IGeometry.ContainsKey(xmlReader.Name);
                }
                return false;
            }

        /// <summary></summary>
        internal bool RecurseToContent<ResultType>(out ResultType result, out object untypedResult)
        {
            // Parses one nested element and reports two views of it: typed, when the object is a
            // ResultType, and untyped, whatever it is.
            result = default(ResultType);
            untypedResult = null;
            // The flag is saved and cleared so that nested content is read with it off. It is put
            // back after the read returns.
            bool namespaceRequiredSave = mNamespaceRequired;
            mNamespaceRequired = false;
            if (mPrimaryDeserializer != null)
            {
                // The caller's delegate reads from the shared cursor and must leave it past the
                // element, just as the built-in readers do.
                untypedResult = mPrimaryDeserializer(mReader);
                // An object of another type sets only untypedResult. Callers use that to tell a
                // wrong type apart from no object at all.
                if (untypedResult is ResultType)
                    result = (ResultType)untypedResult;
            }
            else
            {
                IGeometry resultObj = null;
                // The built-in path returns false and consumes nothing when the name is not in the
                // IGeometry table.
                ReadIGeometry(this, out resultObj);
                untypedResult = resultObj;
                if (resultObj is ResultType)
                    result = (ResultType)resultObj;
            }
            mNamespaceRequired = namespaceRequiredSave;
            // True only when an object of the requested type was obtained.
            return (result != null);
        }

        /// <summary></summary>
        public IGeometry Deserialize(XmlReader reader)
            {
                // Entry point that reads one top-level geometry from the given reader, starting at
                // its current position.
                IGeometry result = null;
                // The previous cursor is saved so that one instance can serve several readers one
                // after another.
                XmlReader oldReader = mReader;
                mReader = reader;
                try
                {
                    // Dispatches on the current element's name. An element that is not geometry
                    // gives null.
                    ReadIGeometry(this, out result);
                }
                catch
                {
                    // Any exception from the XML reader or from a Parse call yields null. The
                    // reader is left wherever the failure happened.
                    result = null;
                }
                // The earlier cursor is put back whether or not the read succeeded.
                mReader = oldReader;
                return result;
            }

        /// <summary>
        /// Static initialisers run before the class is first used. Each Init method builds its
        /// table only from method groups, so the order of these fields does not matter.
        /// </summary>
        private static ParseDictionary sParseTable_IPoint = InitParseTable_IPoint();

        private static ParseDictionary sParseTable_ISinglePoint = InitParseTable_ISinglePoint();

        private static ParseDictionary sParseTable_ICurve = InitParseTable_ICurve();

        private static ParseDictionary sParseTable_IPrimitiveCurve = InitParseTable_IPrimitiveCurve();

        private static ParseDictionary sParseTable_ISurface = InitParseTable_ISurface();

        private static ParseDictionary sParseTable_IParametricSurface = InitParseTable_IParametricSurface();

        private static ParseDictionary sParseTable_ISolid = InitParseTable_ISolid();

        /// <summary>
        /// The widest table, used by Deserialize, RecurseToContent and CanDeserialize.
        /// </summary>
        private static ParseDictionary sParseTable_IGeometry = InitParseTable_IGeometry();
    }
}
