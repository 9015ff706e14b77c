/*
 * Turns a stream of JSON-shaped geometry records into geometry objects built through an
 * AbstractFactory, reading each record's properties from an IJsonToCGSequentialReader. Fixed-shape
 * records collect every property into AssignmentCounted holders and make one factory call at the
 * end. Variable-shape records first get a construction object from the factory, feed it each
 * property or array item as it is read, and then ask it to validate. Static tables map type names,
 * ignoring case, to readers, one table per accepted category. The category entry points look up
 * the name at the cursor and run the matching reader, which opens the record with BeginCGType,
 * loops over properties and closes it with EndCGType.
 */
using System;
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Holds no instance state and every member is static. The only shared state is the set of
    /// dispatch tables, which are built once during type initialization and afterwards only read
    /// through ContainsKey and the indexer.
    /// </summary>
    public class CGJsonParser
        {
        /// <summary>
        /// Common signature of every record reader in this class, so each Read method converts to
        /// this delegate and can be stored in a dispatch table. The bool reports success, and
        /// result carries the built geometry or stays null when the reader gives up before building
        /// anything.
        /// </summary>
        internal delegate bool D_DispatchableParser(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result);

        /// <summary>
        /// Name-to-reader map used by the dispatch tables. Lookups ignore letter case, so a cursor
        /// name of "linesegment" or "LINESEGMENT" still finds the LineSegment reader.
        /// </summary>
        internal class ParseDictionary : Dictionary<string, D_DispatchableParser> {
            /// <summary>
            /// Because keys compare with OrdinalIgnoreCase, two names that differ only in case
            /// count as the same key, and Dictionary.Add throws on the second of them.
            /// </summary>
            public ParseDictionary(): base (StringComparer.OrdinalIgnoreCase) {}
            }

        /// <summary>
        /// Reads one LineSegment record and builds it with a single factory call once both
        /// endpoints have been gathered. Returns false with result null when the record does not
        /// open as LineSegment, or when a property that could not be read also cannot be skipped.
        /// Otherwise it returns true after passing the end marker.
        /// </summary>
        public static bool ReadILineSegment(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            // result is an out parameter and must be assigned on every path; null is what callers
            // see on each failure return of this method.
            result = null;
            bool bOk = false;
            // BeginCGType decides whether the cursor holds a record of this type. When it does
            // not, nothing below runs and the method reports false.
            if (reader.BeginCGType("LineSegment"))
                {
                // A holder receives a value only if its property appears and reads successfully. A
                // missing property leaves its holder untouched, yet its Value is still passed to
                // the factory, because the assignment counts are not checked here.
                AssignmentCounted<DPoint3d> l_startPoint = new AssignmentCounted<DPoint3d>();
                AssignmentCounted<DPoint3d> l_endPoint = new AssignmentCounted<DPoint3d>();
                // Properties are taken in whatever order the record lists them. Each branch tests
                // the name and only then reads, and && stops a name match with a failed read from
                // counting, so such a property falls through to the final skip branch. For
                // example, a startPoint whose value cannot be read as a point reaches
                // SkipUnexpectedProperty, and if that also fails the whole read fails.
                while (reader.IsAtPropertyName()) 
                    {
                    // The empty braces are deliberate. All the work happens in the condition, and
                    // a matched, successfully read property simply ends this pass of the loop.
                    if (reader.PropertyNameIs("startPoint") && reader.ReadProperty_DPoint3d("startPoint",ref l_startPoint)) {}
                    else if (reader.PropertyNameIs("endPoint") && reader.ReadProperty_DPoint3d("endPoint",ref l_endPoint)) {}
                    else if (!reader.SkipUnexpectedProperty())
                        {
                        // bOk is still false here, so the method exits with false and result null,
                        // leaving the reader wherever the failed skip left it.
                        return bOk;
                        }
                    }
                // The return value of EndCGType is not consulted; bOk below becomes true whatever
                // it reports.
                reader.EndCGType("LineSegment");
				// The factory receives the gathered values in a fixed order, start then end,
				// however the record ordered them.
				result = factory.NewLineSegment(
                l_startPoint.Value,
                l_endPoint.Value
                );
                // Success here means the record was walked to its end, not that the factory
                // returned a non-null object.
                bOk = true;
                }
            return bOk;
            }
        /// <summary>
        /// Reads a CircularArc record: a nested placement, a radius and two angles, gathered in any
        /// order and passed to NewCircularArc as placement, radius, startAngle, sweepAngle. A
        /// record holding only placement and radius still builds, with both angles taken from
        /// holders that were never assigned.
        /// </summary>
        public static bool ReadICircularArc(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("CircularArc"))
                {
                // The placement is a nested value read by ReadProperty_IPlacement. Whatever that
                // reader does with the nested content, this loop only sees whether it succeeded.
                AssignmentCounted<IPlacement> l_placement = new AssignmentCounted<IPlacement>();
                AssignmentCounted<double> l_radius = new AssignmentCounted<double>();
                AssignmentCounted<Angle> l_startAngle = new AssignmentCounted<Angle>();
                AssignmentCounted<Angle> l_sweepAngle = new AssignmentCounted<Angle>();
                while (reader.IsAtPropertyName()) 
                    {
                    // Each test uses a distinct name, so the branch order does not change which
                    // branch a property lands in; a radius listed first or last still reaches the
                    // second branch.
                    if (reader.PropertyNameIs("placement") && reader.ReadProperty_IPlacement("placement",ref l_placement)) {}
                    else if (reader.PropertyNameIs("radius") && reader.ReadProperty_double("radius",ref l_radius)) {}
                    else if (reader.PropertyNameIs("startAngle") && reader.ReadProperty_Angle("startAngle",ref l_startAngle)) {}
                    else if (reader.PropertyNameIs("sweepAngle") && reader.ReadProperty_Angle("sweepAngle",ref l_sweepAngle)) {}
                    else if (!reader.SkipUnexpectedProperty())
                        {
                        return bOk;
                        }
                    }
                // Reaching this line means each property was either read or skipped. A failed
                // property read alone never ends the method; only a failed skip does.
                reader.EndCGType("CircularArc");
				// Angles are passed as the Angle values produced by ReadProperty_Angle. A record
				// that gives startAngle but no sweepAngle still builds, with the sweep taken from
				// an unassigned holder.
				result = factory.NewCircularArc(
                l_placement.Value,
                l_radius.Value,
                l_startAngle.Value,
                l_sweepAngle.Value
                );
                bOk = true;
                }
            return bOk;
            }
        /// <summary>
        /// Reads a DgnBox record of nine properties: two origins, two direction vectors, four sizes
        /// and a capped flag. The factory call uses a fixed order, base before top and X before Y,
        /// so a record that lists topY first still has it passed as the eighth argument.
        /// </summary>
        public static bool ReadIDgnBox(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("DgnBox"))
                {
                // Nine holders, one per property, all start unassigned, and the loop fills only
                // those that are present.
                AssignmentCounted<DPoint3d> l_baseOrigin = new AssignmentCounted<DPoint3d>();
                AssignmentCounted<DPoint3d> l_topOrigin = new AssignmentCounted<DPoint3d>();
                AssignmentCounted<DVector3d> l_vectorX = new AssignmentCounted<DVector3d>();
                AssignmentCounted<DVector3d> l_vectorY = new AssignmentCounted<DVector3d>();
                AssignmentCounted<double> l_baseX = new AssignmentCounted<double>();
                AssignmentCounted<double> l_baseY = new AssignmentCounted<double>();
                AssignmentCounted<double> l_topX = new AssignmentCounted<double>();
                AssignmentCounted<double> l_topY = new AssignmentCounted<double>();
                AssignmentCounted<bool> l_capped = new AssignmentCounted<bool>();
                while (reader.IsAtPropertyName()) 
                    {
                    // Origins go through the point reader and vectorX and vectorY through the
                    // vector reader, so each is accepted only in the form its typed reader takes.
                    if (reader.PropertyNameIs("baseOrigin") && reader.ReadProperty_DPoint3d("baseOrigin",ref l_baseOrigin)) {}
                    else if (reader.PropertyNameIs("topOrigin") && reader.ReadProperty_DPoint3d("topOrigin",ref l_topOrigin)) {}
                    else if (reader.PropertyNameIs("vectorX") && reader.ReadProperty_DVector3d("vectorX",ref l_vectorX)) {}
                    else if (reader.PropertyNameIs("vectorY") && reader.ReadProperty_DVector3d("vectorY",ref l_vectorY)) {}
                    else if (reader.PropertyNameIs("baseX") && reader.ReadProperty_double("baseX",ref l_baseX)) {}
                    else if (reader.PropertyNameIs("baseY") && reader.ReadProperty_double("baseY",ref l_baseY)) {}
                    else if (reader.PropertyNameIs("topX") && reader.ReadProperty_double("topX",ref l_topX)) {}
                    else if (reader.PropertyNameIs("topY") && reader.ReadProperty_double("topY",ref l_topY)) {}
                    else if (reader.PropertyNameIs("capped") && reader.ReadProperty_bool("capped",ref l_capped)) {}
                    else if (!reader.SkipUnexpectedProperty())
                        {
                        return bOk;
                        }
                    }
                // The box is built after the end marker, from whatever subset of the nine
                // properties was read.
                reader.EndCGType("DgnBox");
				// The arguments are passed in declaration order; with baseX 2, baseY 3, topX 2 and
				// topY 3, the fifth to eighth arguments are 2, 3, 2, 3 regardless of where those
				// properties appeared.
				result = factory.NewDgnBox(
                l_baseOrigin.Value,
                l_topOrigin.Value,
                l_vectorX.Value,
                l_vectorY.Value,
                l_baseX.Value,
                l_baseY.Value,
                l_topX.Value,
                l_topY.Value,
                l_capped.Value
                );
                bOk = true;
                }
            return bOk;
            }
        /// <summary>
        /// Reads a DgnSphere record: a center, two axis vectors, two radii, a latitude range given
        /// as start and sweep angles, and a capped flag, eight values passed to NewDgnSphere in
        /// declaration order. This record pairs vectorX with vectorZ, whereas DgnBox and DgnCone
        /// pair vectorX with vectorY, and there is no branch for vectorY here, so such a property
        /// can only reach the skip branch.
        /// </summary>
        public static bool ReadIDgnSphere(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("DgnSphere"))
                {
                AssignmentCounted<DPoint3d> l_center = new AssignmentCounted<DPoint3d>();
                AssignmentCounted<DVector3d> l_vectorX = new AssignmentCounted<DVector3d>();
                AssignmentCounted<DVector3d> l_vectorZ = new AssignmentCounted<DVector3d>();
                AssignmentCounted<double> l_radiusXY = new AssignmentCounted<double>();
                AssignmentCounted<double> l_radiusZ = new AssignmentCounted<double>();
                // Latitudes are read as Angle values through ReadProperty_Angle, not as plain
                // doubles like radiusXY and radiusZ.
                AssignmentCounted<Angle> l_startLatitude = new AssignmentCounted<Angle>();
                AssignmentCounted<Angle> l_latitudeSweep = new AssignmentCounted<Angle>();
                AssignmentCounted<bool> l_capped = new AssignmentCounted<bool>();
                while (reader.IsAtPropertyName()) 
                    {
                    if (reader.PropertyNameIs("center") && reader.ReadProperty_DPoint3d("center",ref l_center)) {}
                    else if (reader.PropertyNameIs("vectorX") && reader.ReadProperty_DVector3d("vectorX",ref l_vectorX)) {}
                    else if (reader.PropertyNameIs("vectorZ") && reader.ReadProperty_DVector3d("vectorZ",ref l_vectorZ)) {}
                    else if (reader.PropertyNameIs("radiusXY") && reader.ReadProperty_double("radiusXY",ref l_radiusXY)) {}
                    else if (reader.PropertyNameIs("radiusZ") && reader.ReadProperty_double("radiusZ",ref l_radiusZ)) {}
                    else if (reader.PropertyNameIs("startLatitude") && reader.ReadProperty_Angle("startLatitude",ref l_startLatitude)) {}
                    else if (reader.PropertyNameIs("latitudeSweep") && reader.ReadProperty_Angle("latitudeSweep",ref l_latitudeSweep)) {}
                    else if (reader.PropertyNameIs("capped") && reader.ReadProperty_bool("capped",ref l_capped)) {}
                    else if (!reader.SkipUnexpectedProperty())
                        {
                        return bOk;
                        }
                    }
                reader.EndCGType("DgnSphere");
				// radiusXY is passed as the fourth argument and radiusZ as the fifth, matching the
				// holder declaration order above.
				result = factory.NewDgnSphere(
                l_center.Value,
                l_vectorX.Value,
                l_vectorZ.Value,
                l_radiusXY.Value,
                l_radiusZ.Value,
                l_startLatitude.Value,
                l_latitudeSweep.Value,
                l_capped.Value
                );
                bOk = true;
                }
            return bOk;
            }
        /// <summary>
        /// Reads a DgnCone record defined by two centers, a frame of two vectors, a radius for each
        /// end and a capped flag. The A and B values reach NewDgnCone only by position: centerA
        /// first, centerB second, radiusA fifth and radiusB sixth. A record with radiusA 3 and
        /// radiusB 0 therefore passes 3 and then 0 in those slots.
        /// </summary>
        public static bool ReadIDgnCone(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("DgnCone"))
                {
                AssignmentCounted<DPoint3d> l_centerA = new AssignmentCounted<DPoint3d>();
                AssignmentCounted<DPoint3d> l_centerB = new AssignmentCounted<DPoint3d>();
                AssignmentCounted<DVector3d> l_vectorX = new AssignmentCounted<DVector3d>();
                AssignmentCounted<DVector3d> l_vectorY = new AssignmentCounted<DVector3d>();
                AssignmentCounted<double> l_radiusA = new AssignmentCounted<double>();
                AssignmentCounted<double> l_radiusB = new AssignmentCounted<double>();
                AssignmentCounted<bool> l_capped = new AssignmentCounted<bool>();
                while (reader.IsAtPropertyName()) 
                    {
                    // The A and B properties are independent branches; nothing here checks that
                    // centerA and centerB differ or that either radius is positive.
                    if (reader.PropertyNameIs("centerA") && reader.ReadProperty_DPoint3d("centerA",ref l_centerA)) {}
                    else if (reader.PropertyNameIs("centerB") && reader.ReadProperty_DPoint3d("centerB",ref l_centerB)) {}
                    else if (reader.PropertyNameIs("vectorX") && reader.ReadProperty_DVector3d("vectorX",ref l_vectorX)) {}
                    else if (reader.PropertyNameIs("vectorY") && reader.ReadProperty_DVector3d("vectorY",ref l_vectorY)) {}
                    else if (reader.PropertyNameIs("radiusA") && reader.ReadProperty_double("radiusA",ref l_radiusA)) {}
                    else if (reader.PropertyNameIs("radiusB") && reader.ReadProperty_double("radiusB",ref l_radiusB)) {}
                    else if (reader.PropertyNameIs("capped") && reader.ReadProperty_bool("capped",ref l_capped)) {}
                    else if (!reader.SkipUnexpectedProperty())
                        {
                        return bOk;
                        }
                    }
                reader.EndCGType("DgnCone");
				result = factory.NewDgnCone(
                l_centerA.Value,
                l_centerB.Value,
                l_vectorX.Value,
                l_vectorY.Value,
                l_radiusA.Value,
                l_radiusB.Value,
                l_capped.Value
                );
                bOk = true;
                }
            return bOk;
            }
        /// <summary>
        /// Reads a DgnTorusPipe record: a center, two frame vectors, major and minor radii, a sweep
        /// angle and a capped flag. Unlike TorusPipe there is no start-angle branch, so a
        /// startAngle property in this record can only be skipped.
        /// </summary>
        public static bool ReadIDgnTorusPipe(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("DgnTorusPipe"))
                {
                AssignmentCounted<DPoint3d> l_center = new AssignmentCounted<DPoint3d>();
                AssignmentCounted<DVector3d> l_vectorX = new AssignmentCounted<DVector3d>();
                AssignmentCounted<DVector3d> l_vectorY = new AssignmentCounted<DVector3d>();
                AssignmentCounted<double> l_majorRadius = new AssignmentCounted<double>();
                AssignmentCounted<double> l_minorRadius = new AssignmentCounted<double>();
                AssignmentCounted<Angle> l_sweepAngle = new AssignmentCounted<Angle>();
                AssignmentCounted<bool> l_capped = new AssignmentCounted<bool>();
                while (reader.IsAtPropertyName()) 
                    {
                    if (reader.PropertyNameIs("center") && reader.ReadProperty_DPoint3d("center",ref l_center)) {}
                    else if (reader.PropertyNameIs("vectorX") && reader.ReadProperty_DVector3d("vectorX",ref l_vectorX)) {}
                    else if (reader.PropertyNameIs("vectorY") && reader.ReadProperty_DVector3d("vectorY",ref l_vectorY)) {}
                    else if (reader.PropertyNameIs("majorRadius") && reader.ReadProperty_double("majorRadius",ref l_majorRadius)) {}
                    else if (reader.PropertyNameIs("minorRadius") && reader.ReadProperty_double("minorRadius",ref l_minorRadius)) {}
                    else if (reader.PropertyNameIs("sweepAngle") && reader.ReadProperty_Angle("sweepAngle",ref l_sweepAngle)) {}
                    else if (reader.PropertyNameIs("capped") && reader.ReadProperty_bool("capped",ref l_capped)) {}
                    else if (!reader.SkipUnexpectedProperty())
                        {
                        return bOk;
                        }
                    }
                reader.EndCGType("DgnTorusPipe");
				// Seven values are passed in declaration order, majorRadius before minorRadius;
				// the two are not compared or swapped here.
				result = factory.NewDgnTorusPipe(
                l_center.Value,
                l_vectorX.Value,
                l_vectorY.Value,
                l_majorRadius.Value,
                l_minorRadius.Value,
                l_sweepAngle.Value,
                l_capped.Value
                );
                bOk = true;
                }
            return bOk;
            }
        /// <summary>
        /// Reads a Block record made of a nested placement, two corner points and bSolidFlag,
        /// passed straight to NewBlock. This method does not order or compare the corners, so a
        /// record whose cornerA lies above cornerB reaches the factory exactly as written.
        /// </summary>
        public static bool ReadIBlock(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("Block"))
                {
                // In every single-call reader in this file that takes a placement, the placement
                // is the first factory argument.
                AssignmentCounted<IPlacement> l_placement = new AssignmentCounted<IPlacement>();
                AssignmentCounted<DPoint3d> l_cornerA = new AssignmentCounted<DPoint3d>();
                AssignmentCounted<DPoint3d> l_cornerB = new AssignmentCounted<DPoint3d>();
                AssignmentCounted<bool> l_bSolidFlag = new AssignmentCounted<bool>();
                while (reader.IsAtPropertyName()) 
                    {
                    if (reader.PropertyNameIs("placement") && reader.ReadProperty_IPlacement("placement",ref l_placement)) {}
                    else if (reader.PropertyNameIs("cornerA") && reader.ReadProperty_DPoint3d("cornerA",ref l_cornerA)) {}
                    else if (reader.PropertyNameIs("cornerB") && reader.ReadProperty_DPoint3d("cornerB",ref l_cornerB)) {}
                    else if (reader.PropertyNameIs("bSolidFlag") && reader.ReadProperty_bool("bSolidFlag",ref l_bSolidFlag)) {}
                    else if (!reader.SkipUnexpectedProperty())
                        {
                        return bOk;
                        }
                    }
                reader.EndCGType("Block");
				result = factory.NewBlock(
                l_placement.Value,
                l_cornerA.Value,
                l_cornerB.Value,
                l_bSolidFlag.Value
                );
                bOk = true;
                }
            return bOk;
            }
        /// <summary>
        /// Reads a CircularCone record: placement, height, a radius for each end and bSolidFlag.
        /// Compared with CircularCylinder it has radiusA and radiusB branches and no branch for a
        /// single radius, so a lone radius property here can only be skipped.
        /// </summary>
        public static bool ReadICircularCone(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("CircularCone"))
                {
                AssignmentCounted<IPlacement> l_placement = new AssignmentCounted<IPlacement>();
                AssignmentCounted<double> l_height = new AssignmentCounted<double>();
                AssignmentCounted<double> l_radiusA = new AssignmentCounted<double>();
                AssignmentCounted<double> l_radiusB = new AssignmentCounted<double>();
                AssignmentCounted<bool> l_bSolidFlag = new AssignmentCounted<bool>();
                while (reader.IsAtPropertyName()) 
                    {
                    if (reader.PropertyNameIs("placement") && reader.ReadProperty_IPlacement("placement",ref l_placement)) {}
                    else if (reader.PropertyNameIs("height") && reader.ReadProperty_double("height",ref l_height)) {}
                    else if (reader.PropertyNameIs("radiusA") && reader.ReadProperty_double("radiusA",ref l_radiusA)) {}
                    else if (reader.PropertyNameIs("radiusB") && reader.ReadProperty_double("radiusB",ref l_radiusB)) {}
                    else if (reader.PropertyNameIs("bSolidFlag") && reader.ReadProperty_bool("bSolidFlag",ref l_bSolidFlag)) {}
                    else if (!reader.SkipUnexpectedProperty())
                        {
                        return bOk;
                        }
                    }
                reader.EndCGType("CircularCone");
				// Five values go to NewCircularCone in the order placement, height, radiusA,
				// radiusB, bSolidFlag.
				result = factory.NewCircularCone(
                l_placement.Value,
                l_height.Value,
                l_radiusA.Value,
                l_radiusB.Value,
                l_bSolidFlag.Value
                );
                bOk = true;
                }
            return bOk;
            }
        /// <summary>
        /// Reads a CircularCylinder record of placement, height, radius and bSolidFlag, which are
        /// passed to NewCircularCylinder in that order.
        /// </summary>
        public static bool ReadICircularCylinder(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("CircularCylinder"))
                {
                AssignmentCounted<IPlacement> l_placement = new AssignmentCounted<IPlacement>();
                AssignmentCounted<double> l_height = new AssignmentCounted<double>();
                AssignmentCounted<double> l_radius = new AssignmentCounted<double>();
                AssignmentCounted<bool> l_bSolidFlag = new AssignmentCounted<bool>();
                while (reader.IsAtPropertyName()) 
                    {
                    if (reader.PropertyNameIs("placement") && reader.ReadProperty_IPlacement("placement",ref l_placement)) {}
                    else if (reader.PropertyNameIs("height") && reader.ReadProperty_double("height",ref l_height)) {}
                    else if (reader.PropertyNameIs("radius") && reader.ReadProperty_double("radius",ref l_radius)) {}
                    else if (reader.PropertyNameIs("bSolidFlag") && reader.ReadProperty_bool("bSolidFlag",ref l_bSolidFlag)) {}
                    else if (!reader.SkipUnexpectedProperty())
                        {
                        return bOk;
                        }
                    }
                reader.EndCGType("CircularCylinder");
				result = factory.NewCircularCylinder(
                l_placement.Value,
                l_height.Value,
                l_radius.Value,
                l_bSolidFlag.Value
                );
                bOk = true;
                }
            return bOk;
            }
        /// <summary>
        /// Reads a CircularDisk record holding only a placement and a radius. A record with no
        /// properties under this type name still returns true, with both factory arguments taken
        /// from unassigned holders.
        /// </summary>
        public static bool ReadICircularDisk(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("CircularDisk"))
                {
                AssignmentCounted<IPlacement> l_placement = new AssignmentCounted<IPlacement>();
                AssignmentCounted<double> l_radius = new AssignmentCounted<double>();
                while (reader.IsAtPropertyName()) 
                    {
                    if (reader.PropertyNameIs("placement") && reader.ReadProperty_IPlacement("placement",ref l_placement)) {}
                    else if (reader.PropertyNameIs("radius") && reader.ReadProperty_double("radius",ref l_radius)) {}
                    else if (!reader.SkipUnexpectedProperty())
                        {
                        return bOk;
                        }
                    }
                reader.EndCGType("CircularDisk");
				result = factory.NewCircularDisk(
                l_placement.Value,
                l_radius.Value
                );
                bOk = true;
                }
            return bOk;
            }
        /// <summary>
        /// Reads a Coordinate record whose only recognised property, xyz, is a point. A record with
        /// no properties, or only unknown ones that skip cleanly, still returns true.
        /// </summary>
        public static bool ReadICoordinate(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("Coordinate"))
                {
                AssignmentCounted<DPoint3d> l_xyz = new AssignmentCounted<DPoint3d>();
                while (reader.IsAtPropertyName()) 
                    {
                    if (reader.PropertyNameIs("xyz") && reader.ReadProperty_DPoint3d("xyz",ref l_xyz)) {}
                    else if (!reader.SkipUnexpectedProperty())
                        {
                        return bOk;
                        }
                    }
                reader.EndCGType("Coordinate");
				result = factory.NewCoordinate(
                l_xyz.Value
                );
                bOk = true;
                }
            return bOk;
            }
        /// <summary>
        /// Reads an EllipticArc record: a placement, two radii and a start and sweep angle. Its
        /// layout is CircularArc's with the single radius split into radiusA and radiusB, passed to
        /// NewEllipticArc in that order.
        /// </summary>
        public static bool ReadIEllipticArc(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("EllipticArc"))
                {
                AssignmentCounted<IPlacement> l_placement = new AssignmentCounted<IPlacement>();
                AssignmentCounted<double> l_radiusA = new AssignmentCounted<double>();
                AssignmentCounted<double> l_radiusB = new AssignmentCounted<double>();
                AssignmentCounted<Angle> l_startAngle = new AssignmentCounted<Angle>();
                AssignmentCounted<Angle> l_sweepAngle = new AssignmentCounted<Angle>();
                while (reader.IsAtPropertyName()) 
                    {
                    if (reader.PropertyNameIs("placement") && reader.ReadProperty_IPlacement("placement",ref l_placement)) {}
                    else if (reader.PropertyNameIs("radiusA") && reader.ReadProperty_double("radiusA",ref l_radiusA)) {}
                    else if (reader.PropertyNameIs("radiusB") && reader.ReadProperty_double("radiusB",ref l_radiusB)) {}
                    else if (reader.PropertyNameIs("startAngle") && reader.ReadProperty_Angle("startAngle",ref l_startAngle)) {}
                    else if (reader.PropertyNameIs("sweepAngle") && reader.ReadProperty_Angle("sweepAngle",ref l_sweepAngle)) {}
                    else if (!reader.SkipUnexpectedProperty())
                        {
                        return bOk;
                        }
                    }
                reader.EndCGType("EllipticArc");
				result = factory.NewEllipticArc(
                l_placement.Value,
                l_radiusA.Value,
                l_radiusB.Value,
                l_startAngle.Value,
                l_sweepAngle.Value
                );
                bOk = true;
                }
            return bOk;
            }
        /// <summary>
        /// Reads an EllipticDisk record: a placement plus radiusA and radiusB, the two-radius
        /// counterpart of CircularDisk.
        /// </summary>
        public static bool ReadIEllipticDisk(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("EllipticDisk"))
                {
                AssignmentCounted<IPlacement> l_placement = new AssignmentCounted<IPlacement>();
                AssignmentCounted<double> l_radiusA = new AssignmentCounted<double>();
                AssignmentCounted<double> l_radiusB = new AssignmentCounted<double>();
                while (reader.IsAtPropertyName()) 
                    {
                    if (reader.PropertyNameIs("placement") && reader.ReadProperty_IPlacement("placement",ref l_placement)) {}
                    else if (reader.PropertyNameIs("radiusA") && reader.ReadProperty_double("radiusA",ref l_radiusA)) {}
                    else if (reader.PropertyNameIs("radiusB") && reader.ReadProperty_double("radiusB",ref l_radiusB)) {}
                    else if (!reader.SkipUnexpectedProperty())
                        {
                        return bOk;
                        }
                    }
                reader.EndCGType("EllipticDisk");
				result = factory.NewEllipticDisk(
                l_placement.Value,
                l_radiusA.Value,
                l_radiusB.Value
                );
                bOk = true;
                }
            return bOk;
            }
        /// <summary>
        /// Reads a SingleLineText record: a placement, the text and font name as strings, two
        /// character sizes and an integer justification. The justification arrives as a raw int
        /// that is not checked against any set of codes, so values such as 7 or -1 both reach
        /// NewSingleLineText unchanged.
        /// </summary>
        public static bool ReadISingleLineText(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("SingleLineText"))
                {
                AssignmentCounted<IPlacement> l_placement = new AssignmentCounted<IPlacement>();
                // Strings are held like any other value. A missing textString or fontName passes
                // the unassigned holder's Value, which this method does not replace with a
                // default.
                AssignmentCounted<string> l_textString = new AssignmentCounted<string>();
                AssignmentCounted<string> l_fontName = new AssignmentCounted<string>();
                AssignmentCounted<double> l_characterXSize = new AssignmentCounted<double>();
                AssignmentCounted<double> l_characterYSize = new AssignmentCounted<double>();
                AssignmentCounted<int> l_justification = new AssignmentCounted<int>();
                while (reader.IsAtPropertyName()) 
                    {
                    if (reader.PropertyNameIs("placement") && reader.ReadProperty_IPlacement("placement",ref l_placement)) {}
                    else if (reader.PropertyNameIs("textString") && reader.ReadProperty_String("textString",ref l_textString)) {}
                    else if (reader.PropertyNameIs("fontName") && reader.ReadProperty_String("fontName",ref l_fontName)) {}
                    else if (reader.PropertyNameIs("characterXSize") && reader.ReadProperty_double("characterXSize",ref l_characterXSize)) {}
                    else if (reader.PropertyNameIs("characterYSize") && reader.ReadProperty_double("characterYSize",ref l_characterYSize)) {}
                    else if (reader.PropertyNameIs("justification") && reader.ReadProperty_int("justification",ref l_justification)) {}
                    else if (!reader.SkipUnexpectedProperty())
                        {
                        return bOk;
                        }
                    }
                reader.EndCGType("SingleLineText");
				// Six arguments in declaration order: placement, text, font, X size, Y size,
				// justification.
				result = factory.NewSingleLineText(
                l_placement.Value,
                l_textString.Value,
                l_fontName.Value,
                l_characterXSize.Value,
                l_characterYSize.Value,
                l_justification.Value
                );
                bOk = true;
                }
            return bOk;
            }
        /// <summary>
        /// Reads a SkewedCone record. Unlike DgnCone it has a placement and only one explicit
        /// point, centerB, along with radiusA, radiusB and bSolidFlag, passed to NewSkewedCone in
        /// that order.
        /// </summary>
        public static bool ReadISkewedCone(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("SkewedCone"))
                {
                AssignmentCounted<IPlacement> l_placement = new AssignmentCounted<IPlacement>();
                AssignmentCounted<DPoint3d> l_centerB = new AssignmentCounted<DPoint3d>();
                AssignmentCounted<double> l_radiusA = new AssignmentCounted<double>();
                AssignmentCounted<double> l_radiusB = new AssignmentCounted<double>();
                AssignmentCounted<bool> l_bSolidFlag = new AssignmentCounted<bool>();
                while (reader.IsAtPropertyName()) 
                    {
                    if (reader.PropertyNameIs("placement") && reader.ReadProperty_IPlacement("placement",ref l_placement)) {}
                    else if (reader.PropertyNameIs("centerB") && reader.ReadProperty_DPoint3d("centerB",ref l_centerB)) {}
                    else if (reader.PropertyNameIs("radiusA") && reader.ReadProperty_double("radiusA",ref l_radiusA)) {}
                    else if (reader.PropertyNameIs("radiusB") && reader.ReadProperty_double("radiusB",ref l_radiusB)) {}
                    else if (reader.PropertyNameIs("bSolidFlag") && reader.ReadProperty_bool("bSolidFlag",ref l_bSolidFlag)) {}
                    else if (!reader.SkipUnexpectedProperty())
                        {
                        return bOk;
                        }
                    }
                reader.EndCGType("SkewedCone");
				result = factory.NewSkewedCone(
                l_placement.Value,
                l_centerB.Value,
                l_radiusA.Value,
                l_radiusB.Value,
                l_bSolidFlag.Value
                );
                bOk = true;
                }
            return bOk;
            }
        /// <summary>
        /// Reads a Sphere record of placement and radius passed to NewSphere; DgnSphere is a
        /// separate reader with two radii and a latitude range.
        /// </summary>
        public static bool ReadISphere(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("Sphere"))
                {
                AssignmentCounted<IPlacement> l_placement = new AssignmentCounted<IPlacement>();
                AssignmentCounted<double> l_radius = new AssignmentCounted<double>();
                while (reader.IsAtPropertyName()) 
                    {
                    if (reader.PropertyNameIs("placement") && reader.ReadProperty_IPlacement("placement",ref l_placement)) {}
                    else if (reader.PropertyNameIs("radius") && reader.ReadProperty_double("radius",ref l_radius)) {}
                    else if (!reader.SkipUnexpectedProperty())
                        {
                        return bOk;
                        }
                    }
                reader.EndCGType("Sphere");
				result = factory.NewSphere(
                l_placement.Value,
                l_radius.Value
                );
                bOk = true;
                }
            return bOk;
            }
        /// <summary>
        /// Reads a TorusPipe record: placement, radiusA and radiusB, start and sweep angles and
        /// bSolidFlag, six values passed to NewTorusPipe in that order.
        /// </summary>
        public static bool ReadITorusPipe(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("TorusPipe"))
                {
                AssignmentCounted<IPlacement> l_placement = new AssignmentCounted<IPlacement>();
                AssignmentCounted<double> l_radiusA = new AssignmentCounted<double>();
                AssignmentCounted<double> l_radiusB = new AssignmentCounted<double>();
                AssignmentCounted<Angle> l_startAngle = new AssignmentCounted<Angle>();
                AssignmentCounted<Angle> l_sweepAngle = new AssignmentCounted<Angle>();
                AssignmentCounted<bool> l_bSolidFlag = new AssignmentCounted<bool>();
                while (reader.IsAtPropertyName()) 
                    {
                    if (reader.PropertyNameIs("placement") && reader.ReadProperty_IPlacement("placement",ref l_placement)) {}
                    else if (reader.PropertyNameIs("radiusA") && reader.ReadProperty_double("radiusA",ref l_radiusA)) {}
                    else if (reader.PropertyNameIs("radiusB") && reader.ReadProperty_double("radiusB",ref l_radiusB)) {}
                    else if (reader.PropertyNameIs("startAngle") && reader.ReadProperty_Angle("startAngle",ref l_startAngle)) {}
                    else if (reader.PropertyNameIs("sweepAngle") && reader.ReadProperty_Angle("sweepAngle",ref l_sweepAngle)) {}
                    else if (reader.PropertyNameIs("bSolidFlag") && reader.ReadProperty_bool("bSolidFlag",ref l_bSolidFlag)) {}
                    else if (!reader.SkipUnexpectedProperty())
                        {
                        return bOk;
                        }
                    }
                reader.EndCGType("TorusPipe");
				result = factory.NewTorusPipe(
                l_placement.Value,
                l_radiusA.Value,
                l_radiusB.Value,
                l_startAngle.Value,
                l_sweepAngle.Value,
                l_bSolidFlag.Value
                );
                bOk = true;
                }
            return bOk;
            }
        /// <summary>
        /// Reads a Vector record: a base point xyz and a direction vector. They go through separate
        /// typed readers, so each must be in the form its own reader accepts.
        /// </summary>
        public static bool ReadIVector(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("Vector"))
                {
                AssignmentCounted<DPoint3d> l_xyz = new AssignmentCounted<DPoint3d>();
                AssignmentCounted<DVector3d> l_vector = new AssignmentCounted<DVector3d>();
                while (reader.IsAtPropertyName()) 
                    {
                    if (reader.PropertyNameIs("xyz") && reader.ReadProperty_DPoint3d("xyz",ref l_xyz)) {}
                    else if (reader.PropertyNameIs("vector") && reader.ReadProperty_DVector3d("vector",ref l_vector)) {}
                    else if (!reader.SkipUnexpectedProperty())
                        {
                        return bOk;
                        }
                    }
                reader.EndCGType("Vector");
				result = factory.NewVector(
                l_xyz.Value,
                l_vector.Value
                );
                bOk = true;
                }
            return bOk;
            }
        /// <summary>
        /// Reads an IndexedMesh record, the first reader here that builds through a construction
        /// object instead of a single factory call. Each recognised property is an array, and each
        /// item is handed to dst as soon as it is read. Items therefore arrive in record order, and
        /// a second array with the same name adds to the earlier items instead of replacing them.
        /// </summary>
        public static bool ReadIIndexedMesh(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("IndexedMesh"))
                {
                // The construction object is requested only after the record has opened. When the
                // factory returns null, the method returns false and the opened record's
                // properties are left unread.
                IIndexedMeshConstruction dst = factory.NewIndexedMesh();
                if (dst != null)
                    {
                    // Properties are dispatched by name only, so the coordinate, index, parameter,
                    // normal and color arrays may appear in any order.
                    while (reader.IsAtPropertyName()) 
                        {
                        // BeginPropertyArrayRead must succeed for a branch to run; a named array
                        // that fails to open drops through to SkipUnexpectedProperty.
                        if (reader.PropertyNameIs("Coord") && reader.BeginPropertyArrayRead("Coord"))
                            {
                            // One holder is reused for every item in the array. Each successful
                            // GetArrayItem call refreshes Value before AddCoord receives it, the
                            // first false return ends the array, and an empty array adds nothing.
                            AssignmentCounted<DPoint3d> l_data = new AssignmentCounted<DPoint3d>();
                            while (reader.GetArrayItem_DPoint3d("xyz",ref l_data))
                                {
                                dst.AddCoord(l_data.Value);
                                }
                            // EndPropertyArrayRead runs once the item loop stops, whatever stopped
                            // it, and its return value is not used.
                            reader.EndPropertyArrayRead("Coord");
                            }
                        else if (reader.PropertyNameIs("CoordIndex") && reader.BeginPropertyArrayRead("CoordIndex"))
                            {
                            AssignmentCounted<int> l_data = new AssignmentCounted<int>();
                            // Indices are added exactly as read, with no range check against the
                            // number of coordinates, so an index of 10 with three coordinates
                            // reaches dst unchanged.
                            while (reader.GetArrayItem_int("id",ref l_data))
                                {
                                dst.AddCoordIndex(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("CoordIndex");
                            }
                        else if (reader.PropertyNameIs("Param") && reader.BeginPropertyArrayRead("Param"))
                            {
                            // Param items are 2D points read under the item name uv, the only 2D
                            // data read in this class.
                            AssignmentCounted<DPoint2d> l_data = new AssignmentCounted<DPoint2d>();
                            while (reader.GetArrayItem_DPoint2d("uv",ref l_data))
                                {
                                dst.AddParam(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("Param");
                            }
                        else if (reader.PropertyNameIs("ParamIndex") && reader.BeginPropertyArrayRead("ParamIndex"))
                            {
                            AssignmentCounted<int> l_data = new AssignmentCounted<int>();
                            while (reader.GetArrayItem_int("id",ref l_data))
                                {
                                dst.AddParamIndex(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("ParamIndex");
                            }
                        else if (reader.PropertyNameIs("Normal") && reader.BeginPropertyArrayRead("Normal"))
                            {
                            AssignmentCounted<DVector3d> l_data = new AssignmentCounted<DVector3d>();
                            // Normals are read as vectors, not points, under the item name normal.
                            while (reader.GetArrayItem_DVector3d("normal",ref l_data))
                                {
                                dst.AddNormal(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("Normal");
                            }
                        else if (reader.PropertyNameIs("NormalIndex") && reader.BeginPropertyArrayRead("NormalIndex"))
                            {
                            AssignmentCounted<int> l_data = new AssignmentCounted<int>();
                            while (reader.GetArrayItem_int("id",ref l_data))
                                {
                                dst.AddNormalIndex(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("NormalIndex");
                            }
                        else if (reader.PropertyNameIs("Color") && reader.BeginPropertyArrayRead("Color"))
                            {
                            // Colors are also read as DVector3d items, through the item name
                            // color.
                            AssignmentCounted<DVector3d> l_data = new AssignmentCounted<DVector3d>();
                            while (reader.GetArrayItem_DVector3d("color",ref l_data))
                                {
                                dst.AddColor(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("Color");
                            }
                        else if (reader.PropertyNameIs("ColorIndex") && reader.BeginPropertyArrayRead("ColorIndex"))
                            {
                            AssignmentCounted<int> l_data = new AssignmentCounted<int>();
                            while (reader.GetArrayItem_int("id",ref l_data))
                                {
                                dst.AddColorIndex(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("ColorIndex");
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            // Returning here leaves result null even though dst may already hold
                            // data; that partial construction is dropped.
                            return bOk;
                            }
                        }
                    // result is set before EndCGType and validation, so a mesh that fails
                    // ValidateConstruction is still handed out through result while the method
                    // reports false.
                    result = dst;
                    reader.EndCGType("IndexedMesh");
                    // The method's success is exactly the construction object's own verdict; once
                    // the loop ends, neither the array reads nor EndCGType affect it.
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads an AdjacentSurfacePatches record whose Patch array holds nested surface patches,
        /// each read by GetArrayItem_ISurfacePatch and added in order. A Patch array of three items
        /// calls AddPatch three times, and a second Patch array later in the record appends after
        /// them.
        /// </summary>
        public static bool ReadIAdjacentSurfacePatches(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("AdjacentSurfacePatches"))
                {
                // As with each construction reader, a null construction object ends the method
                // with false before any property is read.
                IAdjacentSurfacePatchesConstruction dst = factory.NewAdjacentSurfacePatches();
                if (dst != null)
                    {
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("Patch") && reader.BeginPropertyArrayRead("Patch"))
                            {
                            AssignmentCounted<ISurfacePatch> l_data = new AssignmentCounted<ISurfacePatch>();
                            while (reader.GetArrayItem_ISurfacePatch("Patch",ref l_data))
                                {
                                dst.AddPatch(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("Patch");
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("AdjacentSurfacePatches");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads a BsplineCurve record. The scalars Order and Closed reach dst the moment they are
        /// read, and the ControlPoint, Weight and Knot arrays are appended item by item, all in
        /// record order. No relation between order, point count and knot count is checked in this
        /// method; ValidateConstruction's answer becomes the return value.
        /// </summary>
        public static bool ReadIBsplineCurve(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("BsplineCurve"))
                {
                IBsplineCurveConstruction dst = factory.NewBsplineCurve();
                if (dst != null)
                    {
                    // These holders are only scratch space between each read and its setter;
                    // unlike in the single-call readers, their values are not used after the loop.
                    AssignmentCounted<int> l_order = new AssignmentCounted<int>();
                    AssignmentCounted<bool> l_closed = new AssignmentCounted<bool>();
                    while (reader.IsAtPropertyName()) 
                        {
                        // The setter runs inside the loop, so a record that repeats Order calls
                        // SetOrder once per occurrence, in record order.
                        if (reader.PropertyNameIs("Order") && reader.ReadProperty_int("Order",ref l_order))
                            {
                            dst.SetOrder(l_order.Value);
                            }
                        else if (reader.PropertyNameIs("Closed") && reader.ReadProperty_bool("Closed",ref l_closed))
                            {
                            dst.SetClosed(l_closed.Value);
                            }
                        else if (reader.PropertyNameIs("ControlPoint") && reader.BeginPropertyArrayRead("ControlPoint"))
                            {
                            AssignmentCounted<DPoint3d> l_data = new AssignmentCounted<DPoint3d>();
                            while (reader.GetArrayItem_DPoint3d("xyz",ref l_data))
                                {
                                dst.AddControlPoint(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("ControlPoint");
                            }
                        else if (reader.PropertyNameIs("Weight") && reader.BeginPropertyArrayRead("Weight"))
                            {
                            AssignmentCounted<double> l_data = new AssignmentCounted<double>();
                            // A Weight array may be absent; nothing here adds default weights, so
                            // dst sees only the weights the record lists.
                            while (reader.GetArrayItem_double("Weight",ref l_data))
                                {
                                dst.AddWeight(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("Weight");
                            }
                        else if (reader.PropertyNameIs("Knot") && reader.BeginPropertyArrayRead("Knot"))
                            {
                            AssignmentCounted<double> l_data = new AssignmentCounted<double>();
                            while (reader.GetArrayItem_double("Knot",ref l_data))
                                {
                                dst.AddKnot(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("Knot");
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    // Set before validation, so callers that invoke this reader directly can
                    // inspect a curve that failed ValidateConstruction.
                    result = dst;
                    reader.EndCGType("BsplineCurve");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads a BsplineSurface record, the two-direction form of BsplineCurve: order, closure
        /// and control point count for each of U and V, one flat ControlPoint array, a Weight array
        /// and separate KnotU and KnotV arrays. The counts are passed through as given; a 4 by 3
        /// net, for example, arrives as SetNumUControlPoint(4), SetNumVControlPoint(3) and twelve
        /// AddControlPoint calls.
        /// </summary>
        public static bool ReadIBsplineSurface(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("BsplineSurface"))
                {
                IBsplineSurfaceConstruction dst = factory.NewBsplineSurface();
                if (dst != null)
                    {
                    AssignmentCounted<int> l_orderU = new AssignmentCounted<int>();
                    AssignmentCounted<bool> l_closedU = new AssignmentCounted<bool>();
                    // The counts are stored on dst but are not compared here with the number of
                    // points actually added.
                    AssignmentCounted<int> l_numUControlPoint = new AssignmentCounted<int>();
                    AssignmentCounted<int> l_orderV = new AssignmentCounted<int>();
                    AssignmentCounted<bool> l_closedV = new AssignmentCounted<bool>();
                    AssignmentCounted<int> l_numVControlPoint = new AssignmentCounted<int>();
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("OrderU") && reader.ReadProperty_int("OrderU",ref l_orderU))
                            {
                            dst.SetOrderU(l_orderU.Value);
                            }
                        else if (reader.PropertyNameIs("ClosedU") && reader.ReadProperty_bool("ClosedU",ref l_closedU))
                            {
                            dst.SetClosedU(l_closedU.Value);
                            }
                        else if (reader.PropertyNameIs("NumUControlPoint") && reader.ReadProperty_int("NumUControlPoint",ref l_numUControlPoint))
                            {
                            dst.SetNumUControlPoint(l_numUControlPoint.Value);
                            }
                        else if (reader.PropertyNameIs("OrderV") && reader.ReadProperty_int("OrderV",ref l_orderV))
                            {
                            dst.SetOrderV(l_orderV.Value);
                            }
                        else if (reader.PropertyNameIs("ClosedV") && reader.ReadProperty_bool("ClosedV",ref l_closedV))
                            {
                            dst.SetClosedV(l_closedV.Value);
                            }
                        else if (reader.PropertyNameIs("NumVControlPoint") && reader.ReadProperty_int("NumVControlPoint",ref l_numVControlPoint))
                            {
                            dst.SetNumVControlPoint(l_numVControlPoint.Value);
                            }
                        else if (reader.PropertyNameIs("ControlPoint") && reader.BeginPropertyArrayRead("ControlPoint"))
                            {
                            AssignmentCounted<DPoint3d> l_data = new AssignmentCounted<DPoint3d>();
                            while (reader.GetArrayItem_DPoint3d("xyz",ref l_data))
                                {
                                dst.AddControlPoint(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("ControlPoint");
                            }
                        else if (reader.PropertyNameIs("Weight") && reader.BeginPropertyArrayRead("Weight"))
                            {
                            AssignmentCounted<double> l_data = new AssignmentCounted<double>();
                            while (reader.GetArrayItem_double("Weight",ref l_data))
                                {
                                dst.AddWeight(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("Weight");
                            }
                        else if (reader.PropertyNameIs("KnotU") && reader.BeginPropertyArrayRead("KnotU"))
                            {
                            AssignmentCounted<double> l_data = new AssignmentCounted<double>();
                            while (reader.GetArrayItem_double("KnotU",ref l_data))
                                {
                                dst.AddKnotU(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("KnotU");
                            }
                        else if (reader.PropertyNameIs("KnotV") && reader.BeginPropertyArrayRead("KnotV"))
                            {
                            AssignmentCounted<double> l_data = new AssignmentCounted<double>();
                            while (reader.GetArrayItem_double("KnotV",ref l_data))
                                {
                                dst.AddKnotV(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("KnotV");
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("BsplineSurface");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads a CurveChain record: a Curve array whose items are read as IPrimitiveCurve and
        /// appended in order. Continuity between consecutive curves is not checked in this method;
        /// ValidateConstruction alone decides the result once the loop ends.
        /// </summary>
        public static bool ReadICurveChain(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("CurveChain"))
                {
                ICurveChainConstruction dst = factory.NewCurveChain();
                if (dst != null)
                    {
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("Curve") && reader.BeginPropertyArrayRead("Curve"))
                            {
                            // Items are read as IPrimitiveCurve, narrower than the ICurve items of
                            // CurveGroup, so the kinds a chain may hold are whatever
                            // GetArrayItem_IPrimitiveCurve accepts.
                            AssignmentCounted<IPrimitiveCurve> l_data = new AssignmentCounted<IPrimitiveCurve>();
                            while (reader.GetArrayItem_IPrimitiveCurve("Curve",ref l_data))
                                {
                                dst.AddCurve(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("Curve");
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("CurveChain");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads a CurveGroup record: a Curve array of ICurve items appended with AddCurve in
        /// record order. Unlike CurveChain, its members are read with the wider ICurve item reader.
        /// </summary>
        public static bool ReadICurveGroup(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("CurveGroup"))
                {
                ICurveGroupConstruction dst = factory.NewCurveGroup();
                if (dst != null)
                    {
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("Curve") && reader.BeginPropertyArrayRead("Curve"))
                            {
                            AssignmentCounted<ICurve> l_data = new AssignmentCounted<ICurve>();
                            while (reader.GetArrayItem_ICurve("Curve",ref l_data))
                                {
                                dst.AddCurve(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("Curve");
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("CurveGroup");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads a CurveReference record: a Reversed flag and one nested ParentCurve read as
        /// ICurve. Either may be missing; when ParentCurve is absent, SetParentCurve is never
        /// called and ValidateConstruction sees dst without one.
        /// </summary>
        public static bool ReadICurveReference(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("CurveReference"))
                {
                ICurveReferenceConstruction dst = factory.NewCurveReference();
                if (dst != null)
                    {
                    AssignmentCounted<bool> l_reversed = new AssignmentCounted<bool>();
                    AssignmentCounted<ICurve> l_parentCurve = new AssignmentCounted<ICurve>();
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("Reversed") && reader.ReadProperty_bool("Reversed",ref l_reversed))
                            {
                            dst.SetReversed(l_reversed.Value);
                            }
                        else if (reader.PropertyNameIs("ParentCurve") && reader.ReadProperty_ICurve("ParentCurve",ref l_parentCurve))
                            {
                            dst.SetParentCurve(l_parentCurve.Value);
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("CurveReference");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads a Group record: a Member array of arbitrary geometry items, each read with
        /// GetArrayItem_IGeometry and added in order.
        /// </summary>
        public static bool ReadIGroup(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("Group"))
                {
                IGroupConstruction dst = factory.NewGroup();
                if (dst != null)
                    {
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("Member") && reader.BeginPropertyArrayRead("Member"))
                            {
                            // An item the reader rejects ends the array at that point; the items
                            // already added stay in dst.
                            AssignmentCounted<IGeometry> l_data = new AssignmentCounted<IGeometry>();
                            while (reader.GetArrayItem_IGeometry("Member",ref l_data))
                                {
                                dst.AddMember(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("Member");
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("Group");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads an InterpolatingCurve record: integer EndConditionCode and KnotCode, optional
        /// start and end vectors, and Point and Knot arrays. The two codes are passed through as
        /// raw ints that this method does not interpret.
        /// </summary>
        public static bool ReadIInterpolatingCurve(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("InterpolatingCurve"))
                {
                IInterpolatingCurveConstruction dst = factory.NewInterpolatingCurve();
                if (dst != null)
                    {
                    AssignmentCounted<int> l_endConditionCode = new AssignmentCounted<int>();
                    AssignmentCounted<int> l_knotCode = new AssignmentCounted<int>();
                    AssignmentCounted<DVector3d> l_startVector = new AssignmentCounted<DVector3d>();
                    AssignmentCounted<DVector3d> l_endVector = new AssignmentCounted<DVector3d>();
                    while (reader.IsAtPropertyName()) 
                        {
                        // Each scalar setter runs as soon as its property is read, so setter calls
                        // follow record order, not the order of the branches here.
                        if (reader.PropertyNameIs("EndConditionCode") && reader.ReadProperty_int("EndConditionCode",ref l_endConditionCode))
                            {
                            dst.SetEndConditionCode(l_endConditionCode.Value);
                            }
                        else if (reader.PropertyNameIs("KnotCode") && reader.ReadProperty_int("KnotCode",ref l_knotCode))
                            {
                            dst.SetKnotCode(l_knotCode.Value);
                            }
                        else if (reader.PropertyNameIs("StartVector") && reader.ReadProperty_DVector3d("StartVector",ref l_startVector))
                            {
                            dst.SetStartVector(l_startVector.Value);
                            }
                        else if (reader.PropertyNameIs("EndVector") && reader.ReadProperty_DVector3d("EndVector",ref l_endVector))
                            {
                            dst.SetEndVector(l_endVector.Value);
                            }
                        else if (reader.PropertyNameIs("Point") && reader.BeginPropertyArrayRead("Point"))
                            {
                            AssignmentCounted<DPoint3d> l_data = new AssignmentCounted<DPoint3d>();
                            // Point items are DPoint3d values read under the item name xyz, the
                            // same item name LineString and Polygon use.
                            while (reader.GetArrayItem_DPoint3d("xyz",ref l_data))
                                {
                                dst.AddPoint(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("Point");
                            }
                        else if (reader.PropertyNameIs("Knot") && reader.BeginPropertyArrayRead("Knot"))
                            {
                            AssignmentCounted<double> l_data = new AssignmentCounted<double>();
                            while (reader.GetArrayItem_double("knot",ref l_data))
                                {
                                dst.AddKnot(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("Knot");
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("InterpolatingCurve");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads a LineString record: a single Point array of DPoint3d items added in order. A
        /// LineString with two points makes two AddPoint calls; whether two, one or zero points is
        /// acceptable is not decided here.
        /// </summary>
        public static bool ReadILineString(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("LineString"))
                {
                ILineStringConstruction dst = factory.NewLineString();
                if (dst != null)
                    {
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("Point") && reader.BeginPropertyArrayRead("Point"))
                            {
                            AssignmentCounted<DPoint3d> l_data = new AssignmentCounted<DPoint3d>();
                            while (reader.GetArrayItem_DPoint3d("xyz",ref l_data))
                                {
                                dst.AddPoint(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("Point");
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("LineString");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads an Operation record: a Name string and a Member array of arbitrary geometry. The
        /// name is passed through as read; this method does not look it up or restrict it.
        /// </summary>
        public static bool ReadIOperation(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("Operation"))
                {
                IOperationConstruction dst = factory.NewOperation();
                if (dst != null)
                    {
                    AssignmentCounted<string> l_name = new AssignmentCounted<string>();
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("Name") && reader.ReadProperty_String("Name",ref l_name))
                            {
                            dst.SetName(l_name.Value);
                            }
                        else if (reader.PropertyNameIs("Member") && reader.BeginPropertyArrayRead("Member"))
                            {
                            AssignmentCounted<IGeometry> l_data = new AssignmentCounted<IGeometry>();
                            while (reader.GetArrayItem_IGeometry("Member",ref l_data))
                                {
                                dst.AddMember(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("Member");
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("Operation");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads a ParametricSurfacePatch record: a LoopType value, one nested Surface read as
        /// IParametricSurface, and a CurveChain array added chain by chain.
        /// </summary>
        public static bool ReadIParametricSurfacePatch(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("ParametricSurfacePatch"))
                {
                IParametricSurfacePatchConstruction dst = factory.NewParametricSurfacePatch();
                if (dst != null)
                    {
                    // LoopType has its own typed reader, so a value ReadProperty_LoopType rejects
                    // falls to SkipUnexpectedProperty instead of being stored.
                    AssignmentCounted<LoopType> l_loopType = new AssignmentCounted<LoopType>();
                    AssignmentCounted<IParametricSurface> l_surface = new AssignmentCounted<IParametricSurface>();
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("LoopType") && reader.ReadProperty_LoopType("LoopType",ref l_loopType))
                            {
                            dst.SetLoopType(l_loopType.Value);
                            }
                        else if (reader.PropertyNameIs("Surface") && reader.ReadProperty_IParametricSurface("Surface",ref l_surface))
                            {
                            dst.SetSurface(l_surface.Value);
                            }
                        else if (reader.PropertyNameIs("CurveChain") && reader.BeginPropertyArrayRead("CurveChain"))
                            {
                            // Each array item is a whole nested CurveChain, added with
                            // AddCurveChain in record order.
                            AssignmentCounted<ICurveChain> l_data = new AssignmentCounted<ICurveChain>();
                            while (reader.GetArrayItem_ICurveChain("CurveChain",ref l_data))
                                {
                                dst.AddCurveChain(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("CurveChain");
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("ParametricSurfacePatch");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads a PointChain record whose Point array holds items read as ISinglePoint rather than
        /// raw coordinates. Polygon uses the same property name, Point, but its items are DPoint3d
        /// values.
        /// </summary>
        public static bool ReadIPointChain(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("PointChain"))
                {
                IPointChainConstruction dst = factory.NewPointChain();
                if (dst != null)
                    {
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("Point") && reader.BeginPropertyArrayRead("Point"))
                            {
                            AssignmentCounted<ISinglePoint> l_data = new AssignmentCounted<ISinglePoint>();
                            while (reader.GetArrayItem_ISinglePoint("Point",ref l_data))
                                {
                                dst.AddPoint(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("Point");
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("PointChain");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads a PointGroup record: a Member array of IPoint items, the wider point category that
        /// also includes PointChain in the tables below.
        /// </summary>
        public static bool ReadIPointGroup(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("PointGroup"))
                {
                IPointGroupConstruction dst = factory.NewPointGroup();
                if (dst != null)
                    {
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("Member") && reader.BeginPropertyArrayRead("Member"))
                            {
                            AssignmentCounted<IPoint> l_data = new AssignmentCounted<IPoint>();
                            while (reader.GetArrayItem_IPoint("Member",ref l_data))
                                {
                                dst.AddMember(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("Member");
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("PointGroup");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads a Polygon record: a Point array of DPoint3d values, the same shape as LineString.
        /// Whether the last point must repeat the first is not decided here; points reach AddPoint
        /// exactly as listed.
        /// </summary>
        public static bool ReadIPolygon(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("Polygon"))
                {
                IPolygonConstruction dst = factory.NewPolygon();
                if (dst != null)
                    {
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("Point") && reader.BeginPropertyArrayRead("Point"))
                            {
                            AssignmentCounted<DPoint3d> l_data = new AssignmentCounted<DPoint3d>();
                            while (reader.GetArrayItem_DPoint3d("xyz",ref l_data))
                                {
                                dst.AddPoint(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("Point");
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("Polygon");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads a PrimitiveCurveReference record, laid out like CurveReference except that
        /// ParentCurve is read as IPrimitiveCurve, narrowing what the parent may be.
        /// </summary>
        public static bool ReadIPrimitiveCurveReference(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("PrimitiveCurveReference"))
                {
                IPrimitiveCurveReferenceConstruction dst = factory.NewPrimitiveCurveReference();
                if (dst != null)
                    {
                    AssignmentCounted<bool> l_reversed = new AssignmentCounted<bool>();
                    AssignmentCounted<IPrimitiveCurve> l_parentCurve = new AssignmentCounted<IPrimitiveCurve>();
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("Reversed") && reader.ReadProperty_bool("Reversed",ref l_reversed))
                            {
                            dst.SetReversed(l_reversed.Value);
                            }
                        else if (reader.PropertyNameIs("ParentCurve") && reader.ReadProperty_IPrimitiveCurve("ParentCurve",ref l_parentCurve))
                            {
                            dst.SetParentCurve(l_parentCurve.Value);
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("PrimitiveCurveReference");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads a SharedGroupDef record: a Name and one nested Geometry. The name is only stored
        /// on dst; nothing in this method records it anywhere a SharedGroupInstance could look it
        /// up.
        /// </summary>
        public static bool ReadISharedGroupDef(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("SharedGroupDef"))
                {
                ISharedGroupDefConstruction dst = factory.NewSharedGroupDef();
                if (dst != null)
                    {
                    AssignmentCounted<string> l_name = new AssignmentCounted<string>();
                    AssignmentCounted<IGeometry> l_geometry = new AssignmentCounted<IGeometry>();
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("Name") && reader.ReadProperty_String("Name",ref l_name))
                            {
                            dst.SetName(l_name.Value);
                            }
                        else if (reader.PropertyNameIs("Geometry") && reader.ReadProperty_IGeometry("Geometry",ref l_geometry))
                            {
                            dst.SetGeometry(l_geometry.Value);
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("SharedGroupDef");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads a SharedGroupInstance record: the name of a shared group and a DTransform3d. The
        /// name is passed through as a string; this method does not check that a matching
        /// SharedGroupDef has been read.
        /// </summary>
        public static bool ReadISharedGroupInstance(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("SharedGroupInstance"))
                {
                ISharedGroupInstanceConstruction dst = factory.NewSharedGroupInstance();
                if (dst != null)
                    {
                    AssignmentCounted<string> l_sharedGroupName = new AssignmentCounted<string>();
                    // The transform is read whole by ReadProperty_DTransform3d; a malformed
                    // transform fails that read and is then offered to SkipUnexpectedProperty.
                    AssignmentCounted<DTransform3d> l_transform = new AssignmentCounted<DTransform3d>();
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("SharedGroupName") && reader.ReadProperty_String("SharedGroupName",ref l_sharedGroupName))
                            {
                            dst.SetSharedGroupName(l_sharedGroupName.Value);
                            }
                        else if (reader.PropertyNameIs("Transform") && reader.ReadProperty_DTransform3d("Transform",ref l_transform))
                            {
                            dst.SetTransform(l_transform.Value);
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("SharedGroupInstance");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads a ShelledSolid record holding one BoundingSurface read as ISurface; if that
        /// property is absent, SetBoundingSurface is never called.
        /// </summary>
        public static bool ReadIShelledSolid(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("ShelledSolid"))
                {
                IShelledSolidConstruction dst = factory.NewShelledSolid();
                if (dst != null)
                    {
                    AssignmentCounted<ISurface> l_boundingSurface = new AssignmentCounted<ISurface>();
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("BoundingSurface") && reader.ReadProperty_ISurface("BoundingSurface",ref l_boundingSurface))
                            {
                            dst.SetBoundingSurface(l_boundingSurface.Value);
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("ShelledSolid");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads a SolidBySweptSurface record: a BaseGeometry read as ISurface and a RailCurve read
        /// as ICurve. SurfaceBySweptCurve uses the same property names but reads BaseGeometry as
        /// ICurve, so the typed reader chosen decides which nested kinds each accepts.
        /// </summary>
        public static bool ReadISolidBySweptSurface(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("SolidBySweptSurface"))
                {
                ISolidBySweptSurfaceConstruction dst = factory.NewSolidBySweptSurface();
                if (dst != null)
                    {
                    AssignmentCounted<ISurface> l_baseGeometry = new AssignmentCounted<ISurface>();
                    AssignmentCounted<ICurve> l_railCurve = new AssignmentCounted<ICurve>();
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("BaseGeometry") && reader.ReadProperty_ISurface("BaseGeometry",ref l_baseGeometry))
                            {
                            dst.SetBaseGeometry(l_baseGeometry.Value);
                            }
                        else if (reader.PropertyNameIs("RailCurve") && reader.ReadProperty_ICurve("RailCurve",ref l_railCurve))
                            {
                            dst.SetRailCurve(l_railCurve.Value);
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("SolidBySweptSurface");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads a SolidByRuledSweep record: a Section array of ISweepable items added in order
        /// with AddSection.
        /// </summary>
        public static bool ReadISolidByRuledSweep(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("SolidByRuledSweep"))
                {
                ISolidByRuledSweepConstruction dst = factory.NewSolidByRuledSweep();
                if (dst != null)
                    {
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("Section") && reader.BeginPropertyArrayRead("Section"))
                            {
                            AssignmentCounted<ISweepable> l_data = new AssignmentCounted<ISweepable>();
                            while (reader.GetArrayItem_ISweepable("section",ref l_data))
                                {
                                dst.AddSection(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("Section");
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("SolidByRuledSweep");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads a SurfaceByRuledSweep record with the same Section array layout as
        /// SolidByRuledSweep; only the construction object the factory supplies differs.
        /// </summary>
        public static bool ReadISurfaceByRuledSweep(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("SurfaceByRuledSweep"))
                {
                ISurfaceByRuledSweepConstruction dst = factory.NewSurfaceByRuledSweep();
                if (dst != null)
                    {
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("Section") && reader.BeginPropertyArrayRead("Section"))
                            {
                            AssignmentCounted<ISweepable> l_data = new AssignmentCounted<ISweepable>();
                            while (reader.GetArrayItem_ISweepable("section",ref l_data))
                                {
                                dst.AddSection(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("Section");
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("SurfaceByRuledSweep");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads a SolidGroup record: a Solid array of ISolid items added with AddSolid in record
        /// order.
        /// </summary>
        public static bool ReadISolidGroup(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("SolidGroup"))
                {
                ISolidGroupConstruction dst = factory.NewSolidGroup();
                if (dst != null)
                    {
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("Solid") && reader.BeginPropertyArrayRead("Solid"))
                            {
                            AssignmentCounted<ISolid> l_data = new AssignmentCounted<ISolid>();
                            while (reader.GetArrayItem_ISolid("Solid",ref l_data))
                                {
                                dst.AddSolid(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("Solid");
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("SolidGroup");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads a Spiral record: a SpiralType string, a start and end point, bearing and
        /// curvature, and one nested Geometry. All eight properties are optional here, and each
        /// reaches its setter as soon as it is read; a record with only StartPoint and EndPoint
        /// calls two setters and leaves the rest of dst as the factory made it.
        /// </summary>
        public static bool ReadISpiral(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("Spiral"))
                {
                ISpiralConstruction dst = factory.NewSpiral();
                if (dst != null)
                    {
                    // SpiralType is a free string passed to SetSpiralType unchanged; this method
                    // has no list of accepted types.
                    AssignmentCounted<string> l_spiralType = new AssignmentCounted<string>();
                    AssignmentCounted<DPoint3d> l_startPoint = new AssignmentCounted<DPoint3d>();
                    AssignmentCounted<Angle> l_startBearing = new AssignmentCounted<Angle>();
                    AssignmentCounted<double> l_startCurvature = new AssignmentCounted<double>();
                    AssignmentCounted<DPoint3d> l_endPoint = new AssignmentCounted<DPoint3d>();
                    AssignmentCounted<Angle> l_endBearing = new AssignmentCounted<Angle>();
                    AssignmentCounted<double> l_endCurvature = new AssignmentCounted<double>();
                    // The nested Geometry is read as general IGeometry, so its accepted kinds are
                    // whatever ReadProperty_IGeometry takes.
                    AssignmentCounted<IGeometry> l_geometry = new AssignmentCounted<IGeometry>();
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("SpiralType") && reader.ReadProperty_String("SpiralType",ref l_spiralType))
                            {
                            dst.SetSpiralType(l_spiralType.Value);
                            }
                        else if (reader.PropertyNameIs("StartPoint") && reader.ReadProperty_DPoint3d("StartPoint",ref l_startPoint))
                            {
                            dst.SetStartPoint(l_startPoint.Value);
                            }
                        else if (reader.PropertyNameIs("StartBearing") && reader.ReadProperty_Angle("StartBearing",ref l_startBearing))
                            {
                            dst.SetStartBearing(l_startBearing.Value);
                            }
                        else if (reader.PropertyNameIs("StartCurvature") && reader.ReadProperty_double("StartCurvature",ref l_startCurvature))
                            {
                            dst.SetStartCurvature(l_startCurvature.Value);
                            }
                        else if (reader.PropertyNameIs("EndPoint") && reader.ReadProperty_DPoint3d("EndPoint",ref l_endPoint))
                            {
                            dst.SetEndPoint(l_endPoint.Value);
                            }
                        else if (reader.PropertyNameIs("EndBearing") && reader.ReadProperty_Angle("EndBearing",ref l_endBearing))
                            {
                            dst.SetEndBearing(l_endBearing.Value);
                            }
                        else if (reader.PropertyNameIs("EndCurvature") && reader.ReadProperty_double("EndCurvature",ref l_endCurvature))
                            {
                            dst.SetEndCurvature(l_endCurvature.Value);
                            }
                        else if (reader.PropertyNameIs("Geometry") && reader.ReadProperty_IGeometry("Geometry",ref l_geometry))
                            {
                            dst.SetGeometry(l_geometry.Value);
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("Spiral");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads a SurfaceBySweptCurve record: a BaseGeometry and a RailCurve, both read as ICurve
        /// and applied through their setters in record order.
        /// </summary>
        public static bool ReadISurfaceBySweptCurve(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("SurfaceBySweptCurve"))
                {
                ISurfaceBySweptCurveConstruction dst = factory.NewSurfaceBySweptCurve();
                if (dst != null)
                    {
                    AssignmentCounted<ICurve> l_baseGeometry = new AssignmentCounted<ICurve>();
                    AssignmentCounted<ICurve> l_railCurve = new AssignmentCounted<ICurve>();
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("BaseGeometry") && reader.ReadProperty_ICurve("BaseGeometry",ref l_baseGeometry))
                            {
                            dst.SetBaseGeometry(l_baseGeometry.Value);
                            }
                        else if (reader.PropertyNameIs("RailCurve") && reader.ReadProperty_ICurve("RailCurve",ref l_railCurve))
                            {
                            dst.SetRailCurve(l_railCurve.Value);
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("SurfaceBySweptCurve");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads a SurfaceGroup record: a Surface array of ISurface items added with AddSurface in
        /// record order.
        /// </summary>
        public static bool ReadISurfaceGroup(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("SurfaceGroup"))
                {
                ISurfaceGroupConstruction dst = factory.NewSurfaceGroup();
                if (dst != null)
                    {
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("Surface") && reader.BeginPropertyArrayRead("Surface"))
                            {
                            AssignmentCounted<ISurface> l_data = new AssignmentCounted<ISurface>();
                            while (reader.GetArrayItem_ISurface("Surface",ref l_data))
                                {
                                dst.AddSurface(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("Surface");
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("SurfaceGroup");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads a SurfacePatch record: one ExteriorLoop chain and any number of HoleLoop chains.
        /// The exterior is a single property set by SetExteriorLoop, while holes come from the
        /// HoleLoop array, each item read under the item name CurveChain; a patch with two holes
        /// makes one set call and two AddHoleLoop calls.
        /// </summary>
        public static bool ReadISurfacePatch(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("SurfacePatch"))
                {
                ISurfacePatchConstruction dst = factory.NewSurfacePatch();
                if (dst != null)
                    {
                    AssignmentCounted<ICurveChain> l_exteriorLoop = new AssignmentCounted<ICurveChain>();
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("ExteriorLoop") && reader.ReadProperty_ICurveChain("ExteriorLoop",ref l_exteriorLoop))
                            {
                            dst.SetExteriorLoop(l_exteriorLoop.Value);
                            }
                        else if (reader.PropertyNameIs("HoleLoop") && reader.BeginPropertyArrayRead("HoleLoop"))
                            {
                            AssignmentCounted<ICurveChain> l_data = new AssignmentCounted<ICurveChain>();
                            while (reader.GetArrayItem_ICurveChain("CurveChain",ref l_data))
                                {
                                dst.AddHoleLoop(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("HoleLoop");
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("SurfacePatch");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads a TransformedGeometry record: a DTransform3d and one nested Geometry, applied to
        /// dst in record order. This method never applies the transform to the geometry itself;
        /// both are simply stored on dst.
        /// </summary>
        public static bool ReadITransformedGeometry(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("TransformedGeometry"))
                {
                ITransformedGeometryConstruction dst = factory.NewTransformedGeometry();
                if (dst != null)
                    {
                    AssignmentCounted<DTransform3d> l_transform = new AssignmentCounted<DTransform3d>();
                    AssignmentCounted<IGeometry> l_geometry = new AssignmentCounted<IGeometry>();
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("Transform") && reader.ReadProperty_DTransform3d("Transform",ref l_transform))
                            {
                            dst.SetTransform(l_transform.Value);
                            }
                        else if (reader.PropertyNameIs("Geometry") && reader.ReadProperty_IGeometry("Geometry",ref l_geometry))
                            {
                            dst.SetGeometry(l_geometry.Value);
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("TransformedGeometry");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads a DgnExtrusion record: an ExtrusionVector, a Capped flag and a BaseGeometry read
        /// as ISweepable. Unlike DgnBox, which gathers its fields for one factory call, this solid
        /// is built through setters, so a missing field is one whose setter is never called rather
        /// than one filled from an unassigned holder.
        /// </summary>
        public static bool ReadIDgnExtrusion(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("DgnExtrusion"))
                {
                IDgnExtrusionConstruction dst = factory.NewDgnExtrusion();
                if (dst != null)
                    {
                    AssignmentCounted<DVector3d> l_extrusionVector = new AssignmentCounted<DVector3d>();
                    AssignmentCounted<bool> l_capped = new AssignmentCounted<bool>();
                    // BaseGeometry is read as ISweepable, the same item type used by the ruled
                    // sweeps, so the profiles it accepts are whatever ReadProperty_ISweepable
                    // takes.
                    AssignmentCounted<ISweepable> l_baseGeometry = new AssignmentCounted<ISweepable>();
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("ExtrusionVector") && reader.ReadProperty_DVector3d("ExtrusionVector",ref l_extrusionVector))
                            {
                            dst.SetExtrusionVector(l_extrusionVector.Value);
                            }
                        else if (reader.PropertyNameIs("Capped") && reader.ReadProperty_bool("Capped",ref l_capped))
                            {
                            dst.SetCapped(l_capped.Value);
                            }
                        else if (reader.PropertyNameIs("BaseGeometry") && reader.ReadProperty_ISweepable("BaseGeometry",ref l_baseGeometry))
                            {
                            dst.SetBaseGeometry(l_baseGeometry.Value);
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("DgnExtrusion");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads a DgnRotationalSweep record: a center point, an axis vector, a sweep angle, a
        /// Capped flag and a BaseGeometry read as ISweepable. All five are optional setters applied
        /// in record order.
        /// </summary>
        public static bool ReadIDgnRotationalSweep(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("DgnRotationalSweep"))
                {
                IDgnRotationalSweepConstruction dst = factory.NewDgnRotationalSweep();
                if (dst != null)
                    {
                    AssignmentCounted<DPoint3d> l_center = new AssignmentCounted<DPoint3d>();
                    AssignmentCounted<DVector3d> l_axis = new AssignmentCounted<DVector3d>();
                    // The sweep is an Angle read by ReadProperty_Angle; it is not compared with a
                    // full turn or clamped here.
                    AssignmentCounted<Angle> l_sweepAngle = new AssignmentCounted<Angle>();
                    AssignmentCounted<bool> l_capped = new AssignmentCounted<bool>();
                    AssignmentCounted<ISweepable> l_baseGeometry = new AssignmentCounted<ISweepable>();
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("Center") && reader.ReadProperty_DPoint3d("Center",ref l_center))
                            {
                            dst.SetCenter(l_center.Value);
                            }
                        else if (reader.PropertyNameIs("Axis") && reader.ReadProperty_DVector3d("Axis",ref l_axis))
                            {
                            dst.SetAxis(l_axis.Value);
                            }
                        else if (reader.PropertyNameIs("SweepAngle") && reader.ReadProperty_Angle("SweepAngle",ref l_sweepAngle))
                            {
                            dst.SetSweepAngle(l_sweepAngle.Value);
                            }
                        else if (reader.PropertyNameIs("Capped") && reader.ReadProperty_bool("Capped",ref l_capped))
                            {
                            dst.SetCapped(l_capped.Value);
                            }
                        else if (reader.PropertyNameIs("BaseGeometry") && reader.ReadProperty_ISweepable("BaseGeometry",ref l_baseGeometry))
                            {
                            dst.SetBaseGeometry(l_baseGeometry.Value);
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("DgnRotationalSweep");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads a DgnRuledSweep record: a Capped flag and a Contour array of ISweepable items
        /// added in order with AddContour. The item name passed to the reader is Contour.
        /// </summary>
        public static bool ReadIDgnRuledSweep(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("DgnRuledSweep"))
                {
                IDgnRuledSweepConstruction dst = factory.NewDgnRuledSweep();
                if (dst != null)
                    {
                    AssignmentCounted<bool> l_capped = new AssignmentCounted<bool>();
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("Capped") && reader.ReadProperty_bool("Capped",ref l_capped))
                            {
                            dst.SetCapped(l_capped.Value);
                            }
                        else if (reader.PropertyNameIs("Contour") && reader.BeginPropertyArrayRead("Contour"))
                            {
                            AssignmentCounted<ISweepable> l_data = new AssignmentCounted<ISweepable>();
                            while (reader.GetArrayItem_ISweepable("Contour",ref l_data))
                                {
                                dst.AddContour(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("Contour");
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("DgnRuledSweep");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads a TransitionSpiral record: SpiralType, a placement, start and end bearings and
        /// radii, active start and end fractions, and one nested Geometry. Compared with Spiral it
        /// uses a placement and radii instead of points and curvatures.
        /// </summary>
        public static bool ReadITransitionSpiral(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("TransitionSpiral"))
                {
                ITransitionSpiralConstruction dst = factory.NewTransitionSpiral();
                if (dst != null)
                    {
                    AssignmentCounted<string> l_spiralType = new AssignmentCounted<string>();
                    AssignmentCounted<IPlacement> l_placement = new AssignmentCounted<IPlacement>();
                    AssignmentCounted<Angle> l_startBearing = new AssignmentCounted<Angle>();
                    AssignmentCounted<double> l_startRadius = new AssignmentCounted<double>();
                    AssignmentCounted<Angle> l_endBearing = new AssignmentCounted<Angle>();
                    AssignmentCounted<double> l_endRadius = new AssignmentCounted<double>();
                    // The two fractions are passed through unchecked; a record with
                    // ActiveStartFraction 0.8 and ActiveEndFraction 0.2 reaches dst in that form.
                    AssignmentCounted<double> l_activeStartFraction = new AssignmentCounted<double>();
                    AssignmentCounted<double> l_activeEndFraction = new AssignmentCounted<double>();
                    AssignmentCounted<IGeometry> l_geometry = new AssignmentCounted<IGeometry>();
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("SpiralType") && reader.ReadProperty_String("SpiralType",ref l_spiralType))
                            {
                            dst.SetSpiralType(l_spiralType.Value);
                            }
                        else if (reader.PropertyNameIs("Placement") && reader.ReadProperty_IPlacement("Placement",ref l_placement))
                            {
                            dst.SetPlacement(l_placement.Value);
                            }
                        else if (reader.PropertyNameIs("StartBearing") && reader.ReadProperty_Angle("StartBearing",ref l_startBearing))
                            {
                            dst.SetStartBearing(l_startBearing.Value);
                            }
                        else if (reader.PropertyNameIs("StartRadius") && reader.ReadProperty_double("StartRadius",ref l_startRadius))
                            {
                            dst.SetStartRadius(l_startRadius.Value);
                            }
                        else if (reader.PropertyNameIs("EndBearing") && reader.ReadProperty_Angle("EndBearing",ref l_endBearing))
                            {
                            dst.SetEndBearing(l_endBearing.Value);
                            }
                        else if (reader.PropertyNameIs("EndRadius") && reader.ReadProperty_double("EndRadius",ref l_endRadius))
                            {
                            dst.SetEndRadius(l_endRadius.Value);
                            }
                        else if (reader.PropertyNameIs("ActiveStartFraction") && reader.ReadProperty_double("ActiveStartFraction",ref l_activeStartFraction))
                            {
                            dst.SetActiveStartFraction(l_activeStartFraction.Value);
                            }
                        else if (reader.PropertyNameIs("ActiveEndFraction") && reader.ReadProperty_double("ActiveEndFraction",ref l_activeEndFraction))
                            {
                            dst.SetActiveEndFraction(l_activeEndFraction.Value);
                            }
                        else if (reader.PropertyNameIs("Geometry") && reader.ReadProperty_IGeometry("Geometry",ref l_geometry))
                            {
                            dst.SetGeometry(l_geometry.Value);
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("TransitionSpiral");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Reads a DgnCurveVector record: an integer BoundaryType and a Member array of
        /// IDgnCurveVectorMember items. The boundary type is a raw int passed to SetBoundaryType
        /// without interpretation here.
        /// </summary>
        public static bool ReadIDgnCurveVector(IJsonToCGSequentialReader reader, AbstractFactory factory, out IGeometry result)
            {
            result = null;
            bool bOk = false;
            if (reader.BeginCGType("DgnCurveVector"))
                {
                IDgnCurveVectorConstruction dst = factory.NewDgnCurveVector();
                if (dst != null)
                    {
                    AssignmentCounted<int> l_boundaryType = new AssignmentCounted<int>();
                    while (reader.IsAtPropertyName()) 
                        {
                        if (reader.PropertyNameIs("BoundaryType") && reader.ReadProperty_int("BoundaryType",ref l_boundaryType))
                            {
                            dst.SetBoundaryType(l_boundaryType.Value);
                            }
                        else if (reader.PropertyNameIs("Member") && reader.BeginPropertyArrayRead("Member"))
                            {
                            // Members are added in record order through AddMember; a member the
                            // item reader rejects ends the array at that point.
                            AssignmentCounted<IDgnCurveVectorMember> l_data = new AssignmentCounted<IDgnCurveVectorMember>();
                            while (reader.GetArrayItem_IDgnCurveVectorMember("Member",ref l_data))
                                {
                                dst.AddMember(l_data.Value);
                                }
                            reader.EndPropertyArrayRead("Member");
                            }
                        else if (!reader.SkipUnexpectedProperty())
                            {
                            return bOk;
                            }
                        }
                    result = dst;
                    reader.EndCGType("DgnCurveVector");
                    bOk = dst.ValidateConstruction();
                    }    
                }
            return bOk;
            }
        /// <summary>
        /// Dispatch table for the point category: PointChain plus the five single-point kinds also
        /// listed in the ISinglePoint table. Static field initializers run once, in textual order,
        /// during type initialization, so each table exists before any entry point reads it.
        /// </summary>
        static ParseDictionary sParseTable_IPoint = InitParseTable_IPoint ();
        /// <summary>
        /// Each Add registers a name with its reader. A second Add of the same name in any letter
        /// case would throw during type initialization, which would make the whole class unusable.
        /// </summary>
        static ParseDictionary InitParseTable_IPoint ()
            {
            var o = new ParseDictionary ();
            o.Add ("PointChain",new D_DispatchableParser(ReadIPointChain));
            o.Add ("SharedGroupInstance",new D_DispatchableParser(ReadISharedGroupInstance));
            o.Add ("TransformedGeometry",new D_DispatchableParser(ReadITransformedGeometry));
            o.Add ("Coordinate",new D_DispatchableParser(ReadICoordinate));
            o.Add ("SingleLineText",new D_DispatchableParser(ReadISingleLineText));
            o.Add ("Vector",new D_DispatchableParser(ReadIVector));
            return o;
            }
        /// <summary>
        /// Single-point category: the IPoint table without PointChain, so ReadISinglePoint rejects
        /// a PointChain name that ReadIPoint accepts.
        /// </summary>
        static ParseDictionary sParseTable_ISinglePoint = InitParseTable_ISinglePoint ();
        static ParseDictionary InitParseTable_ISinglePoint ()
            {
            var o = new ParseDictionary ();
            o.Add ("SharedGroupInstance",new D_DispatchableParser(ReadISharedGroupInstance));
            o.Add ("TransformedGeometry",new D_DispatchableParser(ReadITransformedGeometry));
            o.Add ("Coordinate",new D_DispatchableParser(ReadICoordinate));
            o.Add ("SingleLineText",new D_DispatchableParser(ReadISingleLineText));
            o.Add ("Vector",new D_DispatchableParser(ReadIVector));
            return o;
            }
        /// <summary>
        /// Curve category with eleven kinds: the nine primitive kinds of the next table plus
        /// CurveReference and CurveChain.
        /// </summary>
        static ParseDictionary sParseTable_ICurve = InitParseTable_ICurve ();
        static ParseDictionary InitParseTable_ICurve ()
            {
            var o = new ParseDictionary ();
            o.Add ("CurveReference",new D_DispatchableParser(ReadICurveReference));
            o.Add ("CurveChain",new D_DispatchableParser(ReadICurveChain));
            o.Add ("BsplineCurve",new D_DispatchableParser(ReadIBsplineCurve));
            o.Add ("CircularArc",new D_DispatchableParser(ReadICircularArc));
            o.Add ("Spiral",new D_DispatchableParser(ReadISpiral));
            o.Add ("TransitionSpiral",new D_DispatchableParser(ReadITransitionSpiral));
            o.Add ("PrimitiveCurveReference",new D_DispatchableParser(ReadIPrimitiveCurveReference));
            o.Add ("EllipticArc",new D_DispatchableParser(ReadIEllipticArc));
            o.Add ("LineSegment",new D_DispatchableParser(ReadILineSegment));
            o.Add ("LineString",new D_DispatchableParser(ReadILineString));
            o.Add ("InterpolatingCurve",new D_DispatchableParser(ReadIInterpolatingCurve));
            return o;
            }
        /// <summary>
        /// Primitive curve category with nine kinds. CurveReference and CurveChain are absent, so
        /// ReadIPrimitiveCurve returns false for those names while ReadICurve accepts them.
        /// </summary>
        static ParseDictionary sParseTable_IPrimitiveCurve = InitParseTable_IPrimitiveCurve ();
        static ParseDictionary InitParseTable_IPrimitiveCurve ()
            {
            var o = new ParseDictionary ();
            o.Add ("BsplineCurve",new D_DispatchableParser(ReadIBsplineCurve));
            o.Add ("CircularArc",new D_DispatchableParser(ReadICircularArc));
            o.Add ("Spiral",new D_DispatchableParser(ReadISpiral));
            o.Add ("TransitionSpiral",new D_DispatchableParser(ReadITransitionSpiral));
            o.Add ("PrimitiveCurveReference",new D_DispatchableParser(ReadIPrimitiveCurveReference));
            o.Add ("EllipticArc",new D_DispatchableParser(ReadIEllipticArc));
            o.Add ("LineSegment",new D_DispatchableParser(ReadILineSegment));
            o.Add ("LineString",new D_DispatchableParser(ReadILineString));
            o.Add ("InterpolatingCurve",new D_DispatchableParser(ReadIInterpolatingCurve));
            return o;
            }
        /// <summary>
        /// Surface category with ten kinds, mixing patch, disk, polygon, mesh, B-spline and
        /// curve-vector records.
        /// </summary>
        static ParseDictionary sParseTable_ISurface = InitParseTable_ISurface ();
        static ParseDictionary InitParseTable_ISurface ()
            {
            var o = new ParseDictionary ();
            o.Add ("AdjacentSurfacePatches",new D_DispatchableParser(ReadIAdjacentSurfacePatches));
            o.Add ("ParametricSurfacePatch",new D_DispatchableParser(ReadIParametricSurfacePatch));
            o.Add ("Polygon",new D_DispatchableParser(ReadIPolygon));
            o.Add ("CircularDisk",new D_DispatchableParser(ReadICircularDisk));
            o.Add ("EllipticDisk",new D_DispatchableParser(ReadIEllipticDisk));
            o.Add ("SurfaceBySweptCurve",new D_DispatchableParser(ReadISurfaceBySweptCurve));
            o.Add ("SurfacePatch",new D_DispatchableParser(ReadISurfacePatch));
            o.Add ("DgnCurveVector",new D_DispatchableParser(ReadIDgnCurveVector));
            o.Add ("BsplineSurface",new D_DispatchableParser(ReadIBsplineSurface));
            o.Add ("IndexedMesh",new D_DispatchableParser(ReadIIndexedMesh));
            return o;
            }
        /// <summary>
        /// Parametric surface category holding only BsplineSurface; ReadIParametricSurface fails
        /// for every other name, including surfaces such as Polygon.
        /// </summary>
        static ParseDictionary sParseTable_IParametricSurface = InitParseTable_IParametricSurface ();
        static ParseDictionary InitParseTable_IParametricSurface ()
            {
            var o = new ParseDictionary ();
            o.Add ("BsplineSurface",new D_DispatchableParser(ReadIBsplineSurface));
            return o;
            }
        /// <summary>
        /// Solid category with fifteen kinds: the six placement-based solids, ShelledSolid,
        /// SolidBySweptSurface and seven Dgn-prefixed solids.
        /// </summary>
        static ParseDictionary sParseTable_ISolid = InitParseTable_ISolid ();
        static ParseDictionary InitParseTable_ISolid ()
            {
            var o = new ParseDictionary ();
            o.Add ("Block",new D_DispatchableParser(ReadIBlock));
            o.Add ("CircularCone",new D_DispatchableParser(ReadICircularCone));
            o.Add ("CircularCylinder",new D_DispatchableParser(ReadICircularCylinder));
            o.Add ("SolidBySweptSurface",new D_DispatchableParser(ReadISolidBySweptSurface));
            o.Add ("SkewedCone",new D_DispatchableParser(ReadISkewedCone));
            o.Add ("Sphere",new D_DispatchableParser(ReadISphere));
            o.Add ("TorusPipe",new D_DispatchableParser(ReadITorusPipe));
            o.Add ("ShelledSolid",new D_DispatchableParser(ReadIShelledSolid));
            o.Add ("DgnBox",new D_DispatchableParser(ReadIDgnBox));
            o.Add ("DgnCone",new D_DispatchableParser(ReadIDgnCone));
            o.Add ("DgnSphere",new D_DispatchableParser(ReadIDgnSphere));
            o.Add ("DgnTorusPipe",new D_DispatchableParser(ReadIDgnTorusPipe));
            o.Add ("DgnExtrusion",new D_DispatchableParser(ReadIDgnExtrusion));
            o.Add ("DgnRotationalSweep",new D_DispatchableParser(ReadIDgnRotationalSweep));
            o.Add ("DgnRuledSweep",new D_DispatchableParser(ReadIDgnRuledSweep));
            return o;
            }
        /// <summary>
        /// Widest table, with 49 names: each entry of the point, curve, surface and solid tables
        /// plus SharedGroupDef, Operation and the five group kinds. It backs both ReadIGeometry and
        /// HasCGParser, so adding a reader here makes it dispatchable as general geometry and
        /// reported as known.
        /// </summary>
        static ParseDictionary sParseTable_IGeometry = InitParseTable_IGeometry ();
        /// <summary>
        /// Entries are grouped by category roughly in the order of the smaller tables; lookups do
        /// not depend on that order.
        /// </summary>
        static ParseDictionary InitParseTable_IGeometry ()
            {
            var o = new ParseDictionary ();
            o.Add ("PointChain",new D_DispatchableParser(ReadIPointChain));
            o.Add ("SharedGroupInstance",new D_DispatchableParser(ReadISharedGroupInstance));
            o.Add ("TransformedGeometry",new D_DispatchableParser(ReadITransformedGeometry));
            o.Add ("Coordinate",new D_DispatchableParser(ReadICoordinate));
            o.Add ("SingleLineText",new D_DispatchableParser(ReadISingleLineText));
            o.Add ("Vector",new D_DispatchableParser(ReadIVector));
            o.Add ("CurveReference",new D_DispatchableParser(ReadICurveReference));
            o.Add ("CurveChain",new D_DispatchableParser(ReadICurveChain));
            o.Add ("BsplineCurve",new D_DispatchableParser(ReadIBsplineCurve));
            o.Add ("CircularArc",new D_DispatchableParser(ReadICircularArc));
            o.Add ("Spiral",new D_DispatchableParser(ReadISpiral));
            o.Add ("TransitionSpiral",new D_DispatchableParser(ReadITransitionSpiral));
            o.Add ("PrimitiveCurveReference",new D_DispatchableParser(ReadIPrimitiveCurveReference));
            o.Add ("EllipticArc",new D_DispatchableParser(ReadIEllipticArc));
            o.Add ("LineSegment",new D_DispatchableParser(ReadILineSegment));
            o.Add ("LineString",new D_DispatchableParser(ReadILineString));
            o.Add ("InterpolatingCurve",new D_DispatchableParser(ReadIInterpolatingCurve));
            o.Add ("AdjacentSurfacePatches",new D_DispatchableParser(ReadIAdjacentSurfacePatches));
            o.Add ("ParametricSurfacePatch",new D_DispatchableParser(ReadIParametricSurfacePatch));
            o.Add ("Polygon",new D_DispatchableParser(ReadIPolygon));
            o.Add ("CircularDisk",new D_DispatchableParser(ReadICircularDisk));
            o.Add ("EllipticDisk",new D_DispatchableParser(ReadIEllipticDisk));
            o.Add ("SurfaceBySweptCurve",new D_DispatchableParser(ReadISurfaceBySweptCurve));
            o.Add ("SurfacePatch",new D_DispatchableParser(ReadISurfacePatch));
            o.Add ("DgnCurveVector",new D_DispatchableParser(ReadIDgnCurveVector));
            o.Add ("BsplineSurface",new D_DispatchableParser(ReadIBsplineSurface));
            o.Add ("IndexedMesh",new D_DispatchableParser(ReadIIndexedMesh));
            o.Add ("Block",new D_DispatchableParser(ReadIBlock));
            o.Add ("CircularCone",new D_DispatchableParser(ReadICircularCone));
            o.Add ("CircularCylinder",new D_DispatchableParser(ReadICircularCylinder));
            o.Add ("SolidBySweptSurface",new D_DispatchableParser(ReadISolidBySweptSurface));
            o.Add ("SkewedCone",new D_DispatchableParser(ReadISkewedCone));
            o.Add ("Sphere",new D_DispatchableParser(ReadISphere));
            o.Add ("TorusPipe",new D_DispatchableParser(ReadITorusPipe));
            o.Add ("ShelledSolid",new D_DispatchableParser(ReadIShelledSolid));
            o.Add ("SharedGroupDef",new D_DispatchableParser(ReadISharedGroupDef));
            o.Add ("Group",new D_DispatchableParser(ReadIGroup));
            o.Add ("CurveGroup",new D_DispatchableParser(ReadICurveGroup));
            o.Add ("PointGroup",new D_DispatchableParser(ReadIPointGroup));
            o.Add ("SurfaceGroup",new D_DispatchableParser(ReadISurfaceGroup));
            o.Add ("SolidGroup",new D_DispatchableParser(ReadISolidGroup));
            o.Add ("Operation",new D_DispatchableParser(ReadIOperation));
            o.Add ("DgnBox",new D_DispatchableParser(ReadIDgnBox));
            o.Add ("DgnCone",new D_DispatchableParser(ReadIDgnCone));
            o.Add ("DgnSphere",new D_DispatchableParser(ReadIDgnSphere));
            o.Add ("DgnTorusPipe",new D_DispatchableParser(ReadIDgnTorusPipe));
            o.Add ("DgnExtrusion",new D_DispatchableParser(ReadIDgnExtrusion));
            o.Add ("DgnRotationalSweep",new D_DispatchableParser(ReadIDgnRotationalSweep));
            o.Add ("DgnRuledSweep",new D_DispatchableParser(ReadIDgnRuledSweep));
            return o;
            }
        /// <summary>
        /// Shared dispatcher behind all category entry points. It asks the reader for the type name
        /// at the cursor, looks it up case-insensitively in the given table and runs the matching
        /// reader. With a cursor name of "circulararc", the ICurve table finds ReadICircularArc,
        /// whereas the ISolid table has no such key and the method returns false without calling
        /// any record reader.
        /// </summary>
        static bool ReadIGeometry (ParseDictionary dictionary,IJsonToCGSequentialReader reader,AbstractFactory factory,out IGeometry result)
            {
            result = null;
            bool bOK = false;
            // A null name leaves nothing to dispatch on, and testing for it first also keeps null
            // away from ContainsKey, which throws on a null key.
            string className = reader.NameAtCursor ();
            IGeometry resultGeometry;
            if (className != null)
                {
                // When the chosen reader fails, resultGeometry is discarded and result stays null,
                // so a construction that was built but failed validation never reaches the caller
                // through this path.
                if (dictionary.ContainsKey (className) && dictionary[className](reader,factory,out resultGeometry))
                    {
                    result = resultGeometry;
                    return true;
                    }
                }
            return bOK;
            }
        /// <summary>
        /// Reports whether a name has a reader in the general geometry table. Null gives false,
        /// because ContainsKey would throw on it, and the check ignores case, so "dgnbox" returns
        /// true.
        /// </summary>
        public static bool HasCGParser (string s)
            {
            return s != null && sParseTable_IGeometry.ContainsKey (s);
            }
        /// <summary>
        /// Accepts any type name in the 49-entry general table.
        /// </summary>
        public static bool ReadIGeometry (IJsonToCGSequentialReader reader,AbstractFactory factory,out IGeometry result)
            {
            return ReadIGeometry (sParseTable_IGeometry,reader,factory,out result);
            }
        /// <summary>
        /// Accepts only the fifteen solid names; a cursor on a LineSegment record, for example,
        /// returns false with result null and no reader called.
        /// </summary>
        public static bool ReadISolid (IJsonToCGSequentialReader reader,AbstractFactory factory,out IGeometry result)
            {
            return ReadIGeometry (sParseTable_ISolid,reader,factory,out result);
            }
        /// <summary>
        /// Accepts only BsplineSurface.
        /// </summary>
        public static bool ReadIParametricSurface (IJsonToCGSequentialReader reader,AbstractFactory factory,out IGeometry result)
            {
            return ReadIGeometry (sParseTable_IParametricSurface,reader,factory,out result);
            }
        /// <summary>
        /// Accepts PointChain and the five single-point kinds.
        /// </summary>
        public static bool ReadIPoint (IJsonToCGSequentialReader reader,AbstractFactory factory,out IGeometry result)
            {
            return ReadIGeometry (sParseTable_IPoint,reader,factory,out result);
            }
        /// <summary>
        /// Accepts the five single-point kinds and rejects PointChain.
        /// </summary>
        public static bool ReadISinglePoint (IJsonToCGSequentialReader reader,AbstractFactory factory,out IGeometry result)
            {
            return ReadIGeometry (sParseTable_ISinglePoint,reader,factory,out result);
            }
        /// <summary>
        /// Accepts the eleven curve kinds, including CurveReference and CurveChain.
        /// </summary>
        public static bool ReadICurve (IJsonToCGSequentialReader reader,AbstractFactory factory,out IGeometry result)
            {
            return ReadIGeometry (sParseTable_ICurve,reader,factory,out result);
            }
        /// <summary>
        /// Accepts the nine primitive curve kinds.
        /// </summary>
        public static bool ReadIPrimitiveCurve (IJsonToCGSequentialReader reader,AbstractFactory factory,out IGeometry result)
            {
            return ReadIGeometry (sParseTable_IPrimitiveCurve,reader,factory,out result);
            }
        /// <summary>
        /// Accepts the ten surface kinds, BsplineSurface among them.
        /// </summary>
        public static bool ReadISurface (IJsonToCGSequentialReader reader,AbstractFactory factory,out IGeometry result)
            {
            return ReadIGeometry (sParseTable_ISurface,reader,factory,out result);
            }
        }
    }
