/*
 * Turns geometry objects into an ordered series of write calls and leaves the output format to a
 * subclass. Each DDHandle override handles one geometry interface. It first asks StartObject
 * whether to write the object. It then reads the object's fields through its getters, passes each
 * field to the SerializeMember overload for its value type under a fixed role name, and closes
 * with EndObject. Repeated data such as points, indices, knots and child geometry is wrapped in
 * StartEnumeration and EndEnumeration, and only when its count is above zero. The order of calls
 * in each handler is the order in which members reach the subclass.
 */
namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// A concrete serializer supplies the seventeen abstract hooks below and inherits the fixed
    /// traversal in the DDHandle overrides. The class keeps no fields of its own, so any nesting
    /// depth, open-element tracking or output buffer has to live in the subclass.
    /// </summary>
    public abstract class AbstractCGSerializer : AbstractDDHandler
        {
        /// <summary>
        /// Every handler calls this first, with the geometry and its type name. If it returns
        /// false, the handler writes no members and does not call EndObject, so a subclass can drop
        /// an object and still leave its output balanced.
        /// </summary>
        protected abstract bool StartObject (IGeometry g, string name);
        /// <summary>
        /// Called only after StartObject returned true and after all members were written, with the
        /// same geometry and type name. Each true StartObject therefore gets exactly one EndObject,
        /// unless a getter or SerializeMember call throws in between.
        /// </summary>
        protected abstract void EndObject (IGeometry g, string name);
        /// <summary>
        /// Used only by the ParametricSurfacePatch handler, for its loop type.
        /// </summary>
        protected abstract void SerializeMember (LoopType loopType, string name);
        /// <summary>
        /// Receives placements from the arc, disk, cone, cylinder, block, sphere, torus, text and
        /// transition-spiral handlers. Each uses the role name placement, except TransitionSpiral,
        /// which uses Placement.
        /// </summary>
        protected abstract void SerializeMember(IPlacement placement, string name);
        protected abstract void SerializeMember(DPoint2d value, string name);
        protected abstract void SerializeMember(DVector2d value, string name);
        protected abstract void SerializeMember(DPoint3d value, string name);
        /// <summary>
        /// Receives whole transforms, from SharedGroupInstance and TransformedGeometry, each under
        /// the role name Transform.
        /// </summary>
        protected abstract void SerializeMember(DTransform3d value, string name);
        protected abstract void SerializeMember(DVector3d value, string name);
        /// <summary>
        /// Takes single scalars such as radii and fractions, and also each element of the weight
        /// and knot lists. Inside a list it is called once per element with the same role name.
        /// </summary>
        protected abstract void SerializeMember(double value, string name);
        /// <summary>
        /// Receives the text, font and spiral-type strings and the Name of operations and
        /// shared-group definitions. Whatever the getter returns is passed on without checks.
        /// </summary>
        protected abstract void SerializeMember(string value, string name);
        /// <summary>
        /// Every start, sweep, latitude and bearing angle goes through this overload, so the unit
        /// and format of angles in the output are decided here by the subclass.
        /// </summary>
        protected abstract void SerializeMember(Angle value, string name);
        protected abstract void SerializeMember(bool value, string name);
        /// <summary>
        /// Receives the int codes and counts, and every element of the mesh index lists, where each
        /// element uses the role name id.
        /// </summary>
        protected abstract void SerializeMember(int value, string name);
        /// <summary>
        /// Receives nested geometry. Single children such as ParentCurve or Geometry carry a role
        /// name, but list elements are passed with a null roleName, so an implementation must
        /// accept null. Writing the child, including any call back into DDHandle, is left to the
        /// subclass.
        /// </summary>
        protected abstract void SerializeMember(IGeometry value, string roleName);
        /// <summary>
        /// Opens a named list. The handlers call it only when the matching count getter reports
        /// more than zero, so an empty list produces no calls and looks the same as a missing one.
        /// </summary>
        protected abstract void StartEnumeration (string name);
        /// <summary>
        /// Closes the list that StartEnumeration opened with the same name, after its last element.
        /// </summary>
        protected abstract void EndEnumeration (string name);

        /// <summary>
        /// Writes the two endpoints from GetLineSegment, the first out value as startPoint and the
        /// second as endPoint.
        /// </summary>
        public override void DDHandle (ILineSegment g)
            {
            if (StartObject (g, "LineSegment"))
                {
                DPoint3d pointA, pointB;
                g.GetLineSegment (out pointA, out pointB);
                SerializeMember (pointA, "startPoint");
                SerializeMember (pointB, "endPoint");

                EndObject (g, "LineSegment");
                }
            }

        /// <summary>
        /// Writes placement, radius, startAngle and sweepAngle in the order of the GetCircularArc
        /// out parameters.
        /// </summary>
        public override void DDHandle (ICircularArc g)
            {
            if (StartObject (g, "CircularArc"))
                {
                IPlacement placement;
                double radius;
                Angle startAngle, sweepAngle;
                g.GetCircularArc (out placement, out radius, out startAngle, out sweepAngle);
                SerializeMember (placement, "placement");
                SerializeMember (radius, "radius");
                SerializeMember (startAngle, "startAngle");
                SerializeMember (sweepAngle, "sweepAngle");

                EndObject (g, "CircularArc");
                }
            }

        /// <summary>
        /// Writes the nine values from GetDgnBox in the order of its out parameters: the two
        /// origins, the two vectors, then the doubles baseX, baseY, topX and topY, then capped.
        /// Each is written under its local variable's name.
        /// </summary>
        public override void DDHandle (IDgnBox g)
            {
            if (StartObject (g, "DgnBox"))
                {
                DPoint3d baseOrigin, topOrigin;
                DVector3d vectorX, vectorY;
                double baseX, baseY, topX, topY;
                bool capped;
                g.GetDgnBox (out baseOrigin, out topOrigin, out vectorX, out vectorY, out baseX, out baseY, out topX, out topY, out capped);
                SerializeMember (baseOrigin, "baseOrigin");
                SerializeMember (topOrigin, "topOrigin");
                SerializeMember (vectorX, "vectorX");
                SerializeMember (vectorY, "vectorY");
                SerializeMember (baseX, "baseX");
                SerializeMember (baseY, "baseY");
                SerializeMember (topX, "topX");
                SerializeMember (topY, "topY");
                SerializeMember (capped, "capped");

                EndObject (g, "DgnBox");
                }
            }

        /// <summary>
        /// Member order follows the GetDgnSphere out parameters. The two radii are separate
        /// doubles, and the latitude start and sweep go through the Angle overload.
        /// </summary>
        public override void DDHandle (IDgnSphere g)
            {
            if (StartObject (g, "DgnSphere"))
                {
                DPoint3d center;
                DVector3d vectorX, vectorZ;
                double radiusXY;
                double radiusZ;
                Angle startLatitude;
                Angle latitudeSweep;
                bool capped;
                g.GetDgnSphere (out center, out vectorX, out vectorZ, out radiusXY, out radiusZ, out startLatitude, out latitudeSweep, out capped);
                SerializeMember (center, "center");
                SerializeMember (vectorX, "vectorX");
                SerializeMember (vectorZ, "vectorZ");
                SerializeMember (radiusXY, "radiusXY");
                SerializeMember (radiusZ, "radiusZ");
                SerializeMember (startLatitude, "startLatitude");
                SerializeMember (latitudeSweep, "latitudeSweep");
                SerializeMember (capped, "capped");

                EndObject (g, "DgnSphere");
                }
            }

        /// <summary>
        /// Writes centerA, centerB, the two vectors, radiusA, radiusB and capped, in GetDgnCone's
        /// out-parameter order.
        /// </summary>
        public override void DDHandle (IDgnCone g)
            {
            if (StartObject (g, "DgnCone"))
                {
                DPoint3d centerA, centerB;
                DVector3d vectorX, vectorY;
                double radiusA, radiusB;
                bool capped;
                g.GetDgnCone (out centerA, out centerB, out vectorX, out vectorY, out radiusA, out radiusB, out capped);
                SerializeMember (centerA, "centerA");
                SerializeMember (centerB, "centerB");
                SerializeMember (vectorX, "vectorX");
                SerializeMember (vectorY, "vectorY");
                SerializeMember (radiusA, "radiusA");
                SerializeMember (radiusB, "radiusB");
                SerializeMember (capped, "capped");

                EndObject (g, "DgnCone");
                }
            }

        /// <summary>
        /// Unlike TorusPipe, which renames its radii, this handler writes majorRadius and
        /// minorRadius under those names, writes no start angle, and uses capped rather than
        /// bSolidFlag.
        /// </summary>
        public override void DDHandle (IDgnTorusPipe g)
            {
            if (StartObject (g, "DgnTorusPipe"))
                {
                DPoint3d center;
                DVector3d vectorX;
                DVector3d vectorY;
                double majorRadius;
                double minorRadius;
                Angle sweepAngle;
                bool capped;
                g.GetDgnTorusPipe (out center, out vectorX, out vectorY, out majorRadius, out minorRadius, out sweepAngle, out capped);
                SerializeMember (center, "center");
                SerializeMember (vectorX, "vectorX");
                SerializeMember (vectorY, "vectorY");
                SerializeMember (majorRadius, "majorRadius");
                SerializeMember (minorRadius, "minorRadius");
                SerializeMember (sweepAngle, "sweepAngle");
                SerializeMember (capped, "capped");

                EndObject (g, "DgnTorusPipe");
                }
            }

        /// <summary>
        /// The locals corner0, corner1 and solidFlag are written as cornerA, cornerB and
        /// bSolidFlag. To change the output keys, change the strings, not the locals.
        /// </summary>
        public override void DDHandle (IBlock g)
            {
            if (StartObject (g, "Block"))
                {
                IPlacement placement;
                DPoint3d corner0;
                DPoint3d corner1;
                bool solidFlag;
                g.GetBlock (out placement, out corner0, out corner1, out solidFlag);
                SerializeMember (placement, "placement");
                SerializeMember (corner0, "cornerA");
                SerializeMember (corner1, "cornerB");
                SerializeMember (solidFlag, "bSolidFlag");

                EndObject (g, "Block");
                }
            }

        /// <summary>
        /// The first radius out of GetCircularCone (topRadius) is written as radiusA and the second
        /// (bottomRadius) as radiusB. A reader of the output maps them back in that order.
        /// </summary>
        public override void DDHandle (ICircularCone g)
            {
            if (StartObject (g, "CircularCone"))
                {
                IPlacement placement;
                double height;
                double topRadius;
                double bottomRadius;
                bool solidFlag;
                g.GetCircularCone (out placement, out height, out topRadius, out bottomRadius, out solidFlag);
                SerializeMember (placement, "placement");
                SerializeMember (height, "height");
                SerializeMember (topRadius, "radiusA");
                SerializeMember (bottomRadius, "radiusB");
                SerializeMember (solidFlag, "bSolidFlag");

                EndObject (g, "CircularCone");
                }
            }

        /// <summary>
        /// Same layout as CircularCone, but with one radius under the name radius instead of
        /// radiusA and radiusB.
        /// </summary>
        public override void DDHandle (ICircularCylinder g)
            {
            if (StartObject (g, "CircularCylinder"))
                {
                IPlacement placement;
                double height;
                double radius;
                bool solidFlag;
                g.GetCircularCylinder (out placement, out height, out radius, out solidFlag);
                SerializeMember (placement, "placement");
                SerializeMember (height, "height");
                SerializeMember (radius, "radius");
                SerializeMember (solidFlag, "bSolidFlag");

                EndObject (g, "CircularCylinder");
                }
            }

        /// <summary>
        /// Writes only the placement and a single radius.
        /// </summary>
        public override void DDHandle (ICircularDisk g)
            {
            if (StartObject (g, "CircularDisk"))
                {
                IPlacement placement;
                double radius;
                g.GetCircularDisk (out placement, out radius);
                SerializeMember (placement, "placement");
                SerializeMember (radius, "radius");

                EndObject (g, "CircularDisk");
                }
            }

        /// <summary>
        /// The single point uses the role xyz, the same name the list handlers use for each
        /// DPoint3d element.
        /// </summary>
        public override void DDHandle (ICoordinate g)
            {
            if (StartObject (g, "Coordinate"))
                {
                DPoint3d ptInfo;
                g.GetCoordinate (out ptInfo);
                SerializeMember (ptInfo, "xyz");

                EndObject (g, "Coordinate");
                }
            }

        /// <summary>
        /// Adds a second radius to the CircularArc member set: placement, radiusA, radiusB,
        /// startAngle, sweepAngle.
        /// </summary>
        public override void DDHandle (IEllipticArc g)
            {
            if (StartObject (g, "EllipticArc"))
                {
                IPlacement placement;
                double radiusA, radiusB;
                Angle startAngle, sweepAngle;
                g.GetEllipticArc (out placement, out radiusA, out radiusB, out startAngle, out sweepAngle);
                SerializeMember (placement, "placement");
                SerializeMember (radiusA, "radiusA");
                SerializeMember (radiusB, "radiusB");
                SerializeMember (startAngle, "startAngle");
                SerializeMember (sweepAngle, "sweepAngle");

                EndObject (g, "EllipticArc");
                }
            }

        /// <summary>
        /// Same as EllipticArc without the two angles.
        /// </summary>
        public override void DDHandle (IEllipticDisk g)
            {
            if (StartObject (g, "EllipticDisk"))
                {
                IPlacement placement;
                double radiusA, radiusB;
                g.GetEllipticDisk (out placement, out radiusA, out radiusB);
                SerializeMember (placement, "placement");
                SerializeMember (radiusA, "radiusA");
                SerializeMember (radiusB, "radiusB");

                EndObject (g, "EllipticDisk");
                }
            }

        /// <summary>
        /// Justification comes from GetSingleLineText as a plain int and goes through the int
        /// overload without interpretation. The two character sizes are written as separate
        /// doubles, X before Y.
        /// </summary>
        public override void DDHandle (ISingleLineText g)
            {
            if (StartObject (g, "SingleLineText"))
                {
                IPlacement placement;
                string textString;
                string fontName;
                double characterXSize, characterYSize;
                int justification;
                g.GetSingleLineText (out placement, out textString, out fontName, out characterXSize, out characterYSize, out justification);
                SerializeMember (placement, "placement");
                SerializeMember (textString, "textString");
                SerializeMember (fontName, "fontName");
                SerializeMember (characterXSize, "characterXSize");
                SerializeMember (characterYSize, "characterYSize");
                SerializeMember (justification, "justification");

                EndObject (g, "SingleLineText");
                }
            }

        /// <summary>
        /// No centerA is written. Besides the placement, centerB is the only point member, followed
        /// by both radii and bSolidFlag.
        /// </summary>
        public override void DDHandle (ISkewedCone g)
            {
            if (StartObject (g, "SkewedCone"))
                {
                IPlacement placement;
                DPoint3d centerB;
                double radiusA, radiusB;
                bool solidFlag;
                g.GetSkewedCone (out placement, out centerB, out radiusA, out radiusB, out solidFlag);
                SerializeMember (placement, "placement");
                SerializeMember (centerB, "centerB");
                SerializeMember (radiusA, "radiusA");
                SerializeMember (radiusB, "radiusB");
                SerializeMember (solidFlag, "bSolidFlag");

                EndObject (g, "SkewedCone");
                }
            }

        /// <summary>
        /// Writes only the placement and the radius.
        /// </summary>
        public override void DDHandle (ISphere g)
            {
            if (StartObject (g, "Sphere"))
                {
                IPlacement placement;
                double radius;
                g.GetSphere (out placement, out radius);
                SerializeMember (placement, "placement");
                SerializeMember (radius, "radius");

                EndObject (g, "Sphere");
                }
            }

        /// <summary>
        /// majorRadius is written as radiusA and minorRadius as radiusB, unlike DgnTorusPipe, which
        /// keeps the major and minor names. Here the solid flag is bSolidFlag.
        /// </summary>
        public override void DDHandle (ITorusPipe g)
            {
            if (StartObject (g, "TorusPipe"))
                {
                IPlacement placement;
                double majorRadius, minorRadius;
                Angle startAngle, sweepAngle;
                bool solidFlag;
                g.GetTorusPipe (out placement, out majorRadius, out minorRadius, out startAngle, out sweepAngle, out solidFlag);
                SerializeMember (placement, "placement");
                SerializeMember (majorRadius, "radiusA");
                SerializeMember (minorRadius, "radiusB");
                SerializeMember (startAngle, "startAngle");
                SerializeMember (sweepAngle, "sweepAngle");
                SerializeMember (solidFlag, "bSolidFlag");

                EndObject (g, "TorusPipe");
                }
            }

        /// <summary>
        /// Writes the base point under xyz and the direction under vector.
        /// </summary>
        public override void DDHandle (IVector g)
            {
            if (StartObject (g, "Vector"))
                {
                DPoint3d point;
                DVector3d vector;
                g.GetVector (out point, out vector);
                SerializeMember (point, "xyz");
                SerializeMember (vector, "vector");

                EndObject (g, "Vector");
                }
            }

        /// <summary>
        /// Writes up to eight lists in a fixed order: coordinates, coordinate indices, params,
        /// param indices, normals, normal indices, colors, color indices. Each list is skipped
        /// entirely when its count is zero. For example, a mesh with 4 coords, 6 coord indices and
        /// nothing else produces StartEnumeration Coord, four xyz points, EndEnumeration Coord,
        /// StartEnumeration CoordIndex, six id ints, EndEnumeration CoordIndex, then EndObject.
        /// </summary>
        public override void DDHandle (IIndexedMesh g)
            {
            if (StartObject (g, "IndexedMesh"))
                {
                // The count getter decides whether a list is opened, and the foreach then reads
                // the enumerable. An opened list is always closed, even if the enumerable yields
                // fewer items than the count suggested.
                if (g != null && g.GetCoordCount () > 0)
                    {
                    this.StartEnumeration ("Coord");
                    foreach (DPoint3d member in g.Coords ())
                        {
                        this.SerializeMember (member, "xyz");
                        }
                    this.EndEnumeration ("Coord");
                    }
                if (g != null && g.GetCoordIndexCount () > 0)
                    {
                    this.StartEnumeration ("CoordIndex");
                    // All four index lists write their int elements under the same role id, so
                    // only the enclosing list name (CoordIndex, ParamIndex, NormalIndex,
                    // ColorIndex) tells them apart.
                    foreach (int member in g.CoordIndexs ())
                        {
                        this.SerializeMember (member, "id");
                        }
                    this.EndEnumeration ("CoordIndex");
                    }
                if (g != null && g.GetParamCount () > 0)
                    {
                    this.StartEnumeration ("Param");
                    // Params are two-dimensional points written under the role uv through the
                    // DPoint2d overload.
                    foreach (DPoint2d member in g.Params ())
                        {
                        this.SerializeMember (member, "uv");
                        }
                    this.EndEnumeration ("Param");
                    }
                if (g != null && g.GetParamIndexCount () > 0)
                    {
                    this.StartEnumeration ("ParamIndex");
                    foreach (int member in g.ParamIndexs ())
                        {
                        this.SerializeMember (member, "id");
                        }
                    this.EndEnumeration ("ParamIndex");
                    }
                if (g != null && g.GetNormalCount () > 0)
                    {
                    this.StartEnumeration ("Normal");
                    foreach (DVector3d member in g.Normals ())
                        {
                        this.SerializeMember (member, "normal");
                        }
                    this.EndEnumeration ("Normal");
                    }
                if (g != null && g.GetNormalIndexCount () > 0)
                    {
                    this.StartEnumeration ("NormalIndex");
                    foreach (int member in g.NormalIndexs ())
                        {
                        this.SerializeMember (member, "id");
                        }
                    this.EndEnumeration ("NormalIndex");
                    }
                if (g != null && g.GetColorCount () > 0)
                    {
                    this.StartEnumeration ("Color");
                    // Colors are read as DVector3d values and written through the vector overload
                    // under the role color, the same overload that normals use.
                    foreach (DVector3d member in g.Colors ())
                        {
                        this.SerializeMember (member, "color");
                        }
                    this.EndEnumeration ("Color");
                    }
                if (g != null && g.GetColorIndexCount () > 0)
                    {
                    this.StartEnumeration ("ColorIndex");
                    foreach (int member in g.ColorIndexs ())
                        {
                        this.SerializeMember (member, "id");
                        }
                    this.EndEnumeration ("ColorIndex");
                    }

                EndObject (g, "IndexedMesh");
                }
            }

        /// <summary>
        /// Each patch goes to the geometry overload with a null role name, so the list name Patch
        /// is its only label.
        /// </summary>
        public override void DDHandle (IAdjacentSurfacePatches g)
            {
            if (StartObject (g, "AdjacentSurfacePatches"))
                {
                if (g != null && g.GetPatchCount () > 0)
                    {
                    this.StartEnumeration ("Patch");
                    foreach (ISurfacePatch member in g.Patchs ())
                        {
                        this.SerializeMember (member, null);
                        }
                    this.EndEnumeration ("Patch");
                    }

                EndObject (g, "AdjacentSurfacePatches");
                }
            }

        /// <summary>
        /// Order and Closed are written before any list, so a reader receives them first. The
        /// ControlPoint, Weight and Knot lists follow, each only when its count is above zero. A
        /// curve whose weight count is zero therefore has no Weight list.
        /// </summary>
        public override void DDHandle (IBsplineCurve g)
            {
            if (StartObject (g, "BsplineCurve"))
                {
                int order = g.GetOrder ();
                this.SerializeMember (order, "Order");
                bool closed = g.GetClosed ();
                this.SerializeMember (closed, "Closed");
                if (g != null && g.GetControlPointCount () > 0)
                    {
                    this.StartEnumeration ("ControlPoint");
                    foreach (DPoint3d member in g.ControlPoints ())
                        {
                        this.SerializeMember (member, "xyz");
                        }
                    this.EndEnumeration ("ControlPoint");
                    }
                if (g != null && g.GetWeightCount () > 0)
                    {
                    this.StartEnumeration ("Weight");
                    foreach (double weight in g.Weights ())
                        {
                        // Each weight and each knot is written under the same capitalised name as
                        // its list, Weight or Knot.
                        double v = (double)weight;
                        this.SerializeMember (v, "Weight");
                        }
                    this.EndEnumeration ("Weight");
                    }
                if (g != null && g.GetKnotCount () > 0)
                    {
                    this.StartEnumeration ("Knot");
                    foreach (double knot in g.Knots ())
                        {
                        double v = (double)knot;
                        this.SerializeMember (v, "Knot");
                        }
                    this.EndEnumeration ("Knot");
                    }

                EndObject (g, "BsplineCurve");
                }
            }

        /// <summary>
        /// Writes six scalars in U-then-V order before any list: OrderU, ClosedU, NumUControlPoint,
        /// OrderV, ClosedV, NumVControlPoint. The control points then go out as one flat
        /// ControlPoint list, and this method does not check its length against the two counts.
        /// </summary>
        public override void DDHandle (IBsplineSurface g)
            {
            if (StartObject (g, "BsplineSurface"))
                {
                int orderU = g.GetOrderU ();
                this.SerializeMember (orderU, "OrderU");
                bool closedU = g.GetClosedU ();
                this.SerializeMember (closedU, "ClosedU");
                int numUControlPoint = g.GetNumUControlPoint ();
                this.SerializeMember (numUControlPoint, "NumUControlPoint");
                int orderV = g.GetOrderV ();
                this.SerializeMember (orderV, "OrderV");
                bool closedV = g.GetClosedV ();
                this.SerializeMember (closedV, "ClosedV");
                int numVControlPoint = g.GetNumVControlPoint ();
                this.SerializeMember (numVControlPoint, "NumVControlPoint");
                if (g != null && g.GetControlPointCount () > 0)
                    {
                    this.StartEnumeration ("ControlPoint");
                    foreach (DPoint3d member in g.ControlPoints ())
                        {
                        this.SerializeMember (member, "xyz");
                        }
                    this.EndEnumeration ("ControlPoint");
                    }
                if (g != null && g.GetWeightCount () > 0)
                    {
                    this.StartEnumeration ("Weight");
                    foreach (double weight in g.Weights ())
                        {
                        double v = (double)weight;
                        this.SerializeMember (v, "Weight");
                        }
                    this.EndEnumeration ("Weight");
                    }
                // U and V knots go into separate lists. Each element is named after its list,
                // KnotU or KnotV.
                if (g != null && g.GetKnotUCount () > 0)
                    {
                    this.StartEnumeration ("KnotU");
                    foreach (double member in g.KnotUs ())
                        {
                        double v = (double)member;
                        this.SerializeMember (v, "KnotU");
                        }
                    this.EndEnumeration ("KnotU");
                    }
                if (g != null && g.GetKnotVCount () > 0)
                    {
                    this.StartEnumeration ("KnotV");
                    foreach (double member in g.KnotVs ())
                        {
                        double v = (double)member;
                        this.SerializeMember (v, "KnotV");
                        }
                    this.EndEnumeration ("KnotV");
                    }

                EndObject (g, "BsplineSurface");
                }
            }

        /// <summary>
        /// Each curve goes to the geometry overload with a null role name inside the Curve list. A
        /// chain with no curves writes only StartObject and EndObject.
        /// </summary>
        public override void DDHandle (ICurveChain g)
            {
            if (StartObject (g, "CurveChain"))
                {
                if (g != null && g.GetCurveCount () > 0)
                    {
                    this.StartEnumeration ("Curve");
                    foreach (IPrimitiveCurve member in g.Curves ())
                        {
                        this.SerializeMember (member, null);
                        }
                    this.EndEnumeration ("Curve");
                    }

                EndObject (g, "CurveChain");
                }
            }

        /// <summary>
        /// Same layout as CurveChain, but the members are read as ICurve rather than
        /// IPrimitiveCurve.
        /// </summary>
        public override void DDHandle (ICurveGroup g)
            {
            if (StartObject (g, "CurveGroup"))
                {
                if (g != null && g.GetCurveCount () > 0)
                    {
                    this.StartEnumeration ("Curve");
                    foreach (ICurve member in g.Curves ())
                        {
                        this.SerializeMember (member, null);
                        }
                    this.EndEnumeration ("Curve");
                    }

                EndObject (g, "CurveGroup");
                }
            }

        /// <summary>
        /// The Reversed flag is written before the referenced curve, which goes to the geometry
        /// overload under the role ParentCurve.
        /// </summary>
        public override void DDHandle (ICurveReference g)
            {
            if (StartObject (g, "CurveReference"))
                {
                bool reversed = g.GetReversed ();
                this.SerializeMember (reversed, "Reversed");
                ICurve parentCurve = g.GetParentCurve ();
                this.SerializeMember (parentCurve, "ParentCurve");

                EndObject (g, "CurveReference");
                }
            }

        /// <summary>
        /// Writes any mix of child geometry in a Member list, in the order Members yields it.
        /// </summary>
        public override void DDHandle (IGroup g)
            {
            if (StartObject (g, "Group"))
                {
                if (g != null && g.GetMemberCount () > 0)
                    {
                    this.StartEnumeration ("Member");
                    foreach (IGeometry member in g.Members ())
                        {
                        this.SerializeMember (member, null);
                        }
                    this.EndEnumeration ("Member");
                    }

                EndObject (g, "Group");
                }
            }

        /// <summary>
        /// The two codes and both end vectors are written first, then the fit points and the knots.
        /// The knot elements use the lowercase role knot, while BsplineCurve uses Knot. Role
        /// strings are written exactly as given, so keep them unchanged if existing output must
        /// still be read.
        /// </summary>
        public override void DDHandle (IInterpolatingCurve g)
            {
            if (StartObject (g, "InterpolatingCurve"))
                {
                // Both codes are plain ints passed through without interpretation.
                int endConditionCode = g.GetEndConditionCode ();
                this.SerializeMember (endConditionCode, "EndConditionCode");
                int knotCode = g.GetKnotCode ();
                this.SerializeMember (knotCode, "KnotCode");
                DVector3d startVector = g.GetStartVector ();
                this.SerializeMember (startVector, "StartVector");
                DVector3d endVector = g.GetEndVector ();
                this.SerializeMember (endVector, "EndVector");
                if (g != null && g.GetPointCount () > 0)
                    {
                    this.StartEnumeration ("Point");
                    foreach (DPoint3d member in g.Points ())
                        {
                        this.SerializeMember (member, "xyz");
                        }
                    this.EndEnumeration ("Point");
                    }
                if (g != null && g.GetKnotCount () > 0)
                    {
                    this.StartEnumeration ("Knot");
                    foreach (double knot in g.Knots ())
                        {
                        double v = (double)knot;
                        this.SerializeMember (v, "knot");
                        }
                    this.EndEnumeration ("Knot");
                    }

                EndObject (g, "InterpolatingCurve");
                }
            }

        /// <summary>
        /// Points are written as xyz in the order the Points enumerable yields them.
        /// </summary>
        public override void DDHandle (ILineString g)
            {
            if (StartObject (g, "LineString"))
                {
                if(g != null && g.GetPointCount() > 0)
                    {
                    this.StartEnumeration ("Point");
                    foreach(DPoint3d member in g.Points())
                        {
                        this.SerializeMember (member, "xyz");
                        }
                    this.EndEnumeration ("Point");
                    }

                EndObject (g, "LineString");
                }
            }

        /// <summary>
        /// The Name string comes first, then the operand geometry in a Member list, in the order
        /// Members yields it.
        /// </summary>
        public override void DDHandle (IOperation g)
            {
            if (StartObject (g, "Operation"))
                {
                string name = g.GetName ();
                this.SerializeMember (name, "Name");
                if (g != null && g.GetMemberCount () > 0)
                    {
                    this.StartEnumeration ("Member");
                    foreach (IGeometry member in g.Members ())
                        {
                        this.SerializeMember (member, null);
                        }
                    this.EndEnumeration ("Member");
                    }

                EndObject (g, "Operation");
                }
            }

        /// <summary>
        /// LoopType goes through its own overload, then the surface under Surface, then the
        /// boundary chains. Each chain is passed to the geometry overload with a null role name.
        /// </summary>
        public override void DDHandle (IParametricSurfacePatch g)
            {
            if (StartObject (g, "ParametricSurfacePatch"))
                {
                LoopType loopType = g.GetLoopType ();
                this.SerializeMember (loopType, "LoopType");
                IParametricSurface surface = g.GetSurface ();
                this.SerializeMember (surface, "Surface");
                if (g != null && g.GetCurveChainCount () > 0)
                    {
                    this.StartEnumeration ("CurveChain");
                    foreach (ICurveChain member in g.CurveChains ())
                        {
                        this.SerializeMember (member, null);
                        }
                    this.EndEnumeration ("CurveChain");
                    }

                EndObject (g, "ParametricSurfacePatch");
                }
            }

        /// <summary>
        /// Unlike LineString, the elements here are ISinglePoint geometry objects. They go through
        /// the geometry overload with a null role, not as xyz points.
        /// </summary>
        public override void DDHandle (IPointChain g)
            {
            if (StartObject (g, "PointChain"))
                {
                if (g != null && g.GetPointCount () > 0)
                    {
                    this.StartEnumeration ("Point");
                    foreach (ISinglePoint member in g.Points ())
                        {
                        this.SerializeMember (member, null);
                        }
                    this.EndEnumeration ("Point");
                    }

                EndObject (g, "PointChain");
                }
            }

        /// <summary>
        /// Same pattern as PointChain, with IPoint members in a Member list.
        /// </summary>
        public override void DDHandle (IPointGroup g)
            {
            if (StartObject (g, "PointGroup"))
                {
                if (g != null && g.GetMemberCount () > 0)
                    {
                    this.StartEnumeration ("Member");
                    foreach (IPoint member in g.Members ())
                        {
                        this.SerializeMember (member, null);
                        }
                    this.EndEnumeration ("Member");
                    }

                EndObject (g, "PointGroup");
                }
            }

        /// <summary>
        /// Same list layout as LineString. Nothing here adds or checks a closing point equal to the
        /// first.
        /// </summary>
        public override void DDHandle (IPolygon g)
            {
            if (StartObject (g, "Polygon"))
                {
                if (g != null && g.GetPointCount () > 0)
                    {
                    this.StartEnumeration ("Point");
                    foreach (DPoint3d member in g.Points ())
                        {
                        this.SerializeMember (member, "xyz");
                        }
                    this.EndEnumeration ("Point");
                    }

                EndObject (g, "Polygon");
                }
            }

        /// <summary>
        /// Same as CurveReference, but the parent is read as an IPrimitiveCurve.
        /// </summary>
        public override void DDHandle (IPrimitiveCurveReference g)
            {
            if (StartObject (g, "PrimitiveCurveReference"))
                {
                bool reversed = g.GetReversed ();
                this.SerializeMember (reversed, "Reversed");
                IPrimitiveCurve parentCurve = g.GetParentCurve ();
                this.SerializeMember (parentCurve, "ParentCurve");

                EndObject (g, "PrimitiveCurveReference");
                }
            }

        /// <summary>
        /// Writes a name and the defining geometry. SharedGroupInstance writes only a name string
        /// and a transform, so in the output a definition and its instances share nothing but those
        /// strings.
        /// </summary>
        public override void DDHandle (ISharedGroupDef g)
            {
            if (StartObject (g, "SharedGroupDef"))
                {
                string name = g.GetName ();
                this.SerializeMember (name, "Name");
                IGeometry geometry = g.GetGeometry ();
                this.SerializeMember (geometry, "Geometry");

                EndObject (g, "SharedGroupDef");
                }
            }

        /// <summary>
        /// Writes no geometry, only SharedGroupName and the Transform.
        /// </summary>
        public override void DDHandle (ISharedGroupInstance g)
            {
            if (StartObject (g, "SharedGroupInstance"))
                {
                string sharedGroupName = g.GetSharedGroupName ();
                this.SerializeMember (sharedGroupName, "SharedGroupName");
                DTransform3d transform = g.GetTransform ();
                this.SerializeMember (transform, "Transform");

                EndObject (g, "SharedGroupInstance");
                }
            }

        /// <summary>
        /// Writes only the bounding surface.
        /// </summary>
        public override void DDHandle (IShelledSolid g)
            {
            if (StartObject (g, "ShelledSolid"))
                {
                ISurface boundingSurface = g.GetBoundingSurface ();
                this.SerializeMember (boundingSurface, "BoundingSurface");

                EndObject (g, "ShelledSolid");
                }
            }

        /// <summary>
        /// The base surface is written before the rail curve.
        /// </summary>
        public override void DDHandle (ISolidBySweptSurface g)
            {
            if (StartObject (g, "SolidBySweptSurface"))
                {
                ISurface baseGeometry = g.GetBaseGeometry ();
                this.SerializeMember (baseGeometry, "BaseGeometry");
                ICurve railCurve = g.GetRailCurve ();
                this.SerializeMember (railCurve, "RailCurve");

                EndObject (g, "SolidBySweptSurface");
                }
            }
       
        /// <summary>
        /// Sections are written in enumeration order, each with a null role name.
        /// </summary>
        public override void DDHandle (ISolidByRuledSweep g)
            {
            if (StartObject (g, "SolidByRuledSweep"))
                {
                if (g != null && g.GetSectionCount () > 0)
                    {
                    this.StartEnumeration ("Section");
                    foreach (ISweepable member in g.Sections ())
                        {
                        this.SerializeMember (member, null);
                        }
                    this.EndEnumeration ("Section");
                    }

                EndObject (g, "SolidByRuledSweep");
                }
            }

        /// <summary>
        /// Same layout as SolidByRuledSweep under a different type name.
        /// </summary>
        public override void DDHandle (ISurfaceByRuledSweep g)
            {
            if (StartObject (g, "SurfaceByRuledSweep"))
                {
                if (g != null && g.GetSectionCount () > 0)
                    {
                    this.StartEnumeration ("Section");
                    foreach (ISweepable member in g.Sections ())
                        {
                        this.SerializeMember (member, null);
                        }
                    this.EndEnumeration ("Section");
                    }

                EndObject (g, "SurfaceByRuledSweep");
                }
            }

        /// <summary>
        /// Each solid goes to the geometry overload with a null role name inside the Solid list.
        /// </summary>
        public override void DDHandle (ISolidGroup g)
            {
            if (StartObject (g, "SolidGroup"))
                {
                if (g != null && g.GetSolidCount () > 0)
                    {
                    this.StartEnumeration ("Solid");
                    foreach (ISolid member in g.Solids ())
                        {
                        this.SerializeMember (member, null);
                        }
                    this.EndEnumeration ("Solid");
                    }

                EndObject (g, "SolidGroup");
                }
            }

        /// <summary>
        /// Start values (point, bearing, curvature) come before the matching end values, and the
        /// geometry under Geometry is written last.
        /// </summary>
        public override void DDHandle (ISpiral g)
            {
            if (StartObject (g, "Spiral"))
                {
                string spiralType = g.GetSpiralType ();
                this.SerializeMember (spiralType, "SpiralType");
                DPoint3d startPoint = g.GetStartPoint ();
                this.SerializeMember (startPoint, "StartPoint");
                Angle startBearing = g.GetStartBearing ();
                this.SerializeMember (startBearing, "StartBearing");
                double startCurvature = g.GetStartCurvature ();
                this.SerializeMember (startCurvature, "StartCurvature");
                DPoint3d endPoint = g.GetEndPoint ();
                this.SerializeMember (endPoint, "EndPoint");
                Angle endBearing = g.GetEndBearing ();
                this.SerializeMember (endBearing, "EndBearing");
                double endCurvature = g.GetEndCurvature ();
                this.SerializeMember (endCurvature, "EndCurvature");
                IGeometry geometry = g.GetGeometry ();
                this.SerializeMember (geometry, "Geometry");

                EndObject (g, "Spiral");
                }
            }

        /// <summary>
        /// Same member order as SolidBySweptSurface, but the base is read as an ICurve.
        /// </summary>
        public override void DDHandle (ISurfaceBySweptCurve g)
            {
            if (StartObject (g, "SurfaceBySweptCurve"))
                {
                ICurve baseGeometry = g.GetBaseGeometry ();
                this.SerializeMember (baseGeometry, "BaseGeometry");
                ICurve railCurve = g.GetRailCurve ();
                this.SerializeMember (railCurve, "RailCurve");

                EndObject (g, "SurfaceBySweptCurve");
                }
            }

        /// <summary>
        /// Each surface goes to the geometry overload with a null role name inside the Surface
        /// list.
        /// </summary>
        public override void DDHandle (ISurfaceGroup g)
            {
            if (StartObject (g, "SurfaceGroup"))
                {
                if (g != null && g.GetSurfaceCount () > 0)
                    {
                    this.StartEnumeration ("Surface");
                    foreach (ISurface member in g.Surfaces ())
                        {
                        this.SerializeMember (member, null);
                        }
                    this.EndEnumeration ("Surface");
                    }

                EndObject (g, "SurfaceGroup");
                }
            }

        /// <summary>
        /// The exterior loop is a single named member, written before the optional HoleLoop list. A
        /// patch without holes has no HoleLoop list at all.
        /// </summary>
        public override void DDHandle (ISurfacePatch g)
            {
            if (StartObject (g, "SurfacePatch"))
                {
                ICurveChain exteriorLoop = g.GetExteriorLoop ();
                this.SerializeMember (exteriorLoop, "ExteriorLoop");
                if (g != null && g.GetHoleLoopCount () > 0)
                    {
                    this.StartEnumeration ("HoleLoop");
                    foreach (ICurveChain member in g.HoleLoops ())
                        {
                        this.SerializeMember (member, null);
                        }
                    this.EndEnumeration ("HoleLoop");
                    }

                EndObject (g, "SurfacePatch");
                }
            }

        /// <summary>
        /// The transform is written before the geometry it belongs to.
        /// </summary>
        public override void DDHandle (ITransformedGeometry g)
            {
            if (StartObject (g, "TransformedGeometry"))
                {
                DTransform3d transform = g.GetTransform ();
                this.SerializeMember (transform, "Transform");
                IGeometry geometry = g.GetGeometry ();
                this.SerializeMember (geometry, "Geometry");

                EndObject (g, "TransformedGeometry");
                }
            }

        /// <summary>
        /// ExtrusionVector and Capped come before the base geometry.
        /// </summary>
        public override void DDHandle (IDgnExtrusion g)
            {
            if (StartObject (g, "DgnExtrusion"))
                {
                DVector3d extrusionVector = g.GetExtrusionVector ();
                this.SerializeMember (extrusionVector, "ExtrusionVector");
                bool capped = g.GetCapped ();
                this.SerializeMember (capped, "Capped");
                ISweepable baseGeometry = g.GetBaseGeometry ();
                this.SerializeMember (baseGeometry, "BaseGeometry");

                EndObject (g, "DgnExtrusion");
                }
            }

        /// <summary>
        /// Writes Center, Axis, SweepAngle and Capped before the swept base geometry.
        /// </summary>
        public override void DDHandle (IDgnRotationalSweep g)
            {
            if (StartObject (g, "DgnRotationalSweep"))
                {
                DPoint3d center = g.GetCenter ();
                this.SerializeMember (center, "Center");
                DVector3d axis = g.GetAxis ();
                this.SerializeMember (axis, "Axis");
                Angle sweepAngle = g.GetSweepAngle ();
                this.SerializeMember (sweepAngle, "SweepAngle");
                bool capped = g.GetCapped ();
                this.SerializeMember (capped, "Capped");
                ISweepable baseGeometry = g.GetBaseGeometry ();
                this.SerializeMember (baseGeometry, "BaseGeometry");

                EndObject (g, "DgnRotationalSweep");
                }
            }

        /// <summary>
        /// Capped is written before the Contour list. With zero contours, Capped is the only
        /// member.
        /// </summary>
        public override void DDHandle (IDgnRuledSweep g)
            {
            if (StartObject (g, "DgnRuledSweep"))
                {
                bool capped = g.GetCapped ();
                this.SerializeMember (capped, "Capped");
                if (g != null && g.GetContourCount () > 0)
                    {
                    this.StartEnumeration ("Contour");
                    foreach (ISweepable member in g.Contours ())
                        {
                        this.SerializeMember (member, null);
                        }
                    this.EndEnumeration ("Contour");
                    }

                EndObject (g, "DgnRuledSweep");
                }
            }

        /// <summary>
        /// Writes nine members, with Geometry last. The two active fractions are plain doubles, and
        /// this method does not check them against any range.
        /// </summary>
        public override void DDHandle (ITransitionSpiral g)
            {
            if (StartObject (g, "TransitionSpiral"))
                {
                string spiralType = g.GetSpiralType ();
                this.SerializeMember (spiralType, "SpiralType");
                IPlacement placement = g.GetPlacement ();
                this.SerializeMember (placement, "Placement");
                Angle startBearing = g.GetStartBearing ();
                this.SerializeMember (startBearing, "StartBearing");
                double startRadius = g.GetStartRadius ();
                this.SerializeMember (startRadius, "StartRadius");
                Angle endBearing = g.GetEndBearing ();
                this.SerializeMember (endBearing, "EndBearing");
                double endRadius = g.GetEndRadius ();
                this.SerializeMember (endRadius, "EndRadius");
                double activeStartFraction = g.GetActiveStartFraction ();
                this.SerializeMember (activeStartFraction, "ActiveStartFraction");
                double activeEndFraction = g.GetActiveEndFraction ();
                this.SerializeMember (activeEndFraction, "ActiveEndFraction");
                IGeometry geometry = g.GetGeometry ();
                this.SerializeMember (geometry, "Geometry");

                EndObject (g, "TransitionSpiral");
                }
            }

        /// <summary>
        /// BoundaryType is an int passed through unchanged. The Member list of
        /// IDgnCurveVectorMember elements, each with a null role name, follows it.
        /// </summary>
        public override void DDHandle (IDgnCurveVector g)
            {
            if (StartObject (g, "DgnCurveVector"))
                {
                int boundaryType = g.GetBoundaryType ();
                this.SerializeMember (boundaryType, "BoundaryType");
                if (g != null && g.GetMemberCount () > 0)
                    {
                    this.StartEnumeration ("Member");
                    foreach (IDgnCurveVectorMember member in g.Members ())
                        {
                        this.SerializeMember (member, null);
                        }
                    this.EndEnumeration ("Member");
                    }

                EndObject (g, "DgnCurveVector");
                }
            }
        }
    }
