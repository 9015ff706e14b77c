/*
 * Converts geometry described through the Common geometry interfaces (meshes, curves, surfaces,
 * B-splines and solids) into the native PolyfaceHeader, CurvePrimitive, CurveVector,
 * MSBsplineSurface and SolidPrimitive types. Each method returns null for null input, so
 * dispatchers can chain `as` casts: they pass the input cast to each candidate interface in turn
 * and return the first non-null result. Curve conversion flows upward: IGeometryToCurvePrimitive
 * handles single curves, chains and groups reuse it per member, and ICurveToCurveVector falls back
 * to chains and then to planar surfaces. Solid conversion dispatches through analytic solids and
 * then swept shapes, and sweeps reuse the curve conversion for their base profile.
 */
using Bentley.GeometryNET.Common;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Bentley.GeometryNET
{
    public partial class CommonGeometryToBGNet
    {
        /// <summary>
        /// The constructor is private and every member is static, so callers use the methods
        /// directly and never create an instance.
        /// </summary>
        private CommonGeometryToBGNet() { }

        /// <summary>
        /// Builds a polyface by feeding the mesh's shared coordinate, normal, param and color
        /// arrays and their index lists into a PolyfaceConstruction, then taking the finished mesh
        /// from it. Returns null for a null mesh.
        /// </summary>
        public static PolyfaceHeader IIndexedMeshToPolyfaceHeader(IIndexedMesh cgMesh)
        {
            if (null == cgMesh)
                return null;
            // The options must be settled before the construction context is created from them.
            // Each optional channel is switched on only when the source has at least one entry, so
            // a mesh with zero normals produces a polyface with no normal data.
            FacetOptions options = new FacetOptions();
            if (cgMesh.GetNormalCount() > 0)
                options.SetNormalsRequired(true);
            if (cgMesh.GetParamCount() > 0)
                options.SetParamsRequired(true);
            if (cgMesh.GetColorCount() > 0)
                options.SetColorTablePresent(true);
            // Everything added below goes through this context. Each FindOrAdd call registers one
            // value, and the one-based indices that follow refer to those values in the order they
            // were added.
            var context = new PolyfaceConstruction(options);

            // All coordinates are registered before any index is added, so every index already has
            // a matching point.
            foreach (var pt in cgMesh.Coords())
            {
                // A foreach iteration variable is read-only and cannot be passed by ref, so each
                // value is first copied into a local. The same pattern repeats for normals, params
                // and colors.
                var point = pt;
                context.FindOrAddPoint(ref point);
            }
            // The indices are passed through unchanged in their signed one-based form. For
            // example, an entry of 3 refers to the third coordinate added above.
            foreach (var index in cgMesh.CoordIndexs())
                context.AddSignedOneBasedPointIndex(index);
            // This reads back the flag set earlier from the normal count, so the normal arrays are
            // walked only when normals were found. Params and colors follow the same rule.
            if (options.GetNormalsRequired())
            {
                foreach (var pt in cgMesh.Normals())
                {
                    var normal = pt;
                    context.FindOrAddNormal(ref normal);
                }
                foreach (var index in cgMesh.NormalIndexs())
                    context.AddSignedOneBasedNormalIndex(index);
            }
            if (options.GetParamsRequired())
            {
                foreach (var pt in cgMesh.Params())
                {
                    var param = pt;
                    context.FindOrAddParameter(ref param);
                }
                foreach (var index in cgMesh.ParamIndexs())
                    context.AddSignedOneBasedParamIndex(index);
            }
            if (options.GetColorTablePresent())
            {
                foreach (var pt in cgMesh.Colors())
                {
                    // Each color vector's X, Y and Z become the three components of an RgbFactor.
                    var color = new RgbFactor(pt.X, pt.Y, pt.Z);
                    context.FindOrAddDoubleColor(ref color);
                }
                foreach (var index in cgMesh.ColorIndexs())
                    context.AddSignedOneBasedColorIndex(index);
            }
            // The polyface returned here holds whatever channels were enabled on the options.
            return context.GetClientMesh();
        }

        /// <summary>
        /// Copies the surface's control points, weights and U/V knot sequences into lists, then
        /// builds an MSBsplineSurface from them together with the source's orders, pole counts and
        /// closure flags. Returns null for a null surface.
        /// </summary>
        public static MSBsplineSurface IBsplineSurfaceToMSBsplineSurface(IBsplineSurface cgSurface)
        {
            if (null == cgSurface)
                return null;
            List<DPoint3d> poles = new List<DPoint3d>();
            List<double> weights = new List<double>();
            List<double> knotsU = new List<double>();
            List<double> knotsV = new List<double>();
            List<double> knots;
            IList<double> localKnotsV, localWeights;

            foreach (var pPole in cgSurface.ControlPoints())
            {
                DPoint3d pt = pPole;
                poles.Add(pt);
            }
            foreach (var pWeight in cgSurface.Weights())
                weights.Add(pWeight);
            foreach (var pKnotU in cgSurface.KnotUs())
                knotsU.Add(pKnotU);
            foreach (var pKnotV in cgSurface.KnotVs())
                knotsV.Add(pKnotV);

            // An empty knot or weight list is passed on as null rather than as an empty list. A
            // surface that reports no weights therefore reaches the factory with null weights.
            if (knotsU.Count > 0)
                knots = knotsU;
            else
                knots = null;

            if (knotsV.Count > 0)
                localKnotsV = knotsV;
            else
                localKnotsV = null;

            if (weights.Count > 0)
                localWeights = weights;
            else
                localWeights = null;

            // The U-direction data comes first (knots, order, pole count, closed flag), then the
            // same group for V. The weights and poles are shared between both directions.
            return MSBsplineSurface.CreateFromPoles(poles, localWeights, knots, cgSurface.GetOrderU(), cgSurface.GetNumUControlPoint(), cgSurface.GetClosedU(), localKnotsV, cgSurface.GetOrderV(), cgSurface.GetNumVControlPoint(), cgSurface.GetClosedV(), true);
        }

        /// <summary>
        /// Turns a line segment into a line primitive from its start and end points. Returns null
        /// when the cast supplied by a dispatcher failed.
        /// </summary>
        public static CurvePrimitive LineSegmentToCurvePrimitive(ILineSegment segment)
        {
            if (null != segment)
            {
                DPoint3d pStart, pEnd;
                segment.GetLineSegment(out pStart, out pEnd);
                DSegment3d seg = new DSegment3d(pStart, pEnd);
                return CurvePrimitive.CreateLine(seg);
            }
            return null;
        }

        /// <summary>
        /// A circle is built as an ellipse: the placement supplies a center and X/Y vectors scaled
        /// by the same radius on both axes, and the arc keeps its own start and sweep angles.
        /// </summary>
        public static CurvePrimitive CircularArcToCurvePrimitive(ICircularArc arc)
        {
            if (null != arc)
            {
                DPoint3d center;
                DVector3d vectorX, vectorY;
                double radius;
                Angle sweepAngle, startAngle;
                IPlacement placement = null;

                arc.GetCircularArc(out placement, out radius, out startAngle, out sweepAngle);
                // The radius is passed for both axes, so the two resulting vectors carry equal
                // scale and the ellipse is circular.
                placement.GetScaledXYVectors(radius, radius, out center, out vectorX, out vectorY);
                DEllipse3d ellipse = new DEllipse3d(center, vectorX, vectorY, startAngle, sweepAngle);
                return CurvePrimitive.CreateArc(ellipse);
            }
            return null;
        }

        /// <summary>
        /// Works like the circular case, except the placement scales its X and Y vectors by two
        /// separate factors, which produces a true ellipse.
        /// </summary>
        public static CurvePrimitive EllipticArcToCurvePrimitive(IEllipticArc arc)
        {
            if (null != arc)
            {
                DPoint3d center;
                DVector3d vectorX, vectorY;
                IPlacement placement = null;
                double xScale, yScale;
                Angle sweepAngle, startAngle;

                arc.GetEllipticArc(out placement, out xScale, out yScale, out startAngle, out sweepAngle);
                placement.GetScaledXYVectors(xScale, yScale, out center, out vectorX, out vectorY);
                DEllipse3d ellipse = new DEllipse3d(center, vectorX, vectorY, startAngle, sweepAngle);
                return CurvePrimitive.CreateArc(ellipse);
            }
            return null;
        }

        /// <summary>
        /// Builds a filled elliptical region: a full ellipse from the scaled placement, wrapped as
        /// an Outer boundary.
        /// </summary>
        public static CurveVector IEllipticDiskToCurveVector(IEllipticDisk disk)
        {
            if (null != disk)
            {
                DPoint3d center;
                DVector3d vectorX, vectorY;
                double xScale, yScale;
                IPlacement placement = null;
                disk.GetEllipticDisk(out placement, out xScale, out yScale);
                placement.GetScaledXYVectors(xScale, yScale, out center, out vectorX, out vectorY);
                // Sweeping from zero to two pi closes the ellipse, which CreateDisk needs for a
                // boundary loop.
                DEllipse3d ellipse = new DEllipse3d(center, vectorX, vectorY, Angle.Zero, Angle.TWOPI);
                return CurveVector.CreateDisk(ellipse, CurveVector.BoundaryType.Outer);
            }
            return null;
        }

        /// <summary>
        /// Works like the elliptic disk, but one radius scales both axes, so the closed loop is a
        /// circle.
        /// </summary>
        public static CurveVector ICircularDiskToCurveVector(ICircularDisk disk)
        {
            if (null != disk)
            {
                DPoint3d center;
                DVector3d vectorX, vectorY;
                double radius;
                IPlacement placement = null;
                disk.GetCircularDisk(out placement, out radius);
                placement.GetScaledXYVectors(radius, radius, out center, out vectorX, out vectorY);
                DEllipse3d ellipse = new DEllipse3d(center, vectorX, vectorY, Angle.Zero, Angle.TWOPI);
                return CurveVector.CreateDisk(ellipse, CurveVector.BoundaryType.Outer);
            }
            return null;
        }

        /// <summary>
        /// Collects every member of a curve group that IGeometryToCurvePrimitive can convert into
        /// one CurveVector. Members it cannot convert are dropped silently, and an empty group
        /// yields an empty vector rather than null.
        /// </summary>
        public static CurveVector ICurveGroupToCurveVector(ICurveGroup cgGroup)
        {
            if (null != cgGroup)
            {
                // BoundaryType.None marks the result as a loose collection, not a chain or loop.
                CurveVector bvector = new CurveVector(CurveVector.BoundaryType.None);

                foreach (var crv in cgGroup.Curves())
                {
                    CurvePrimitive curvePrimitive = IGeometryToCurvePrimitive(crv);
                    if (null != curvePrimitive)
                        bvector.Add(curvePrimitive);
                }
                return bvector;
            }
            return null;
        }

        /// <summary>
        /// Copies the line string's points in order into a list and builds a linestring primitive
        /// from them. This is the converter the dispatcher below uses for ILineString.
        /// </summary>
        public static CurvePrimitive LineStringToLineString(ILineString cgLineString)
        {
            if (null != cgLineString)
            {
                List<DPoint3d> points = new List<DPoint3d>();
                foreach (var pt in cgLineString.Points())
                {
                    DPoint3d dpt = pt;
                    points.Add(pt);
                }
                return CurvePrimitive.CreateLineString(points);
            }
            return null;
        }

        /// <summary>
        /// Represents a single coordinate as a curve by building a line whose start and end are the
        /// same point.
        /// </summary>
        public static CurvePrimitive CoordinateToCurvePrimitive(ICoordinate cg)
        {
            if (null != cg)
            {
                DPoint3d pt;
                cg.GetCoordinate(out pt);
                DPoint3d sPt = pt;
                // Passing the same point twice gives a zero-length segment, so a point can sit in
                // a CurveVector next to real curves.
                DSegment3d dpSeg = new DSegment3d(sPt, sPt);
                return CurvePrimitive.CreateLine(dpSeg);
            }
            return null;
        }

        /// <summary>
        /// Does the same conversion as LineStringToLineString. It copies the points in order and
        /// returns a linestring primitive, or null for null input.
        /// </summary>
        public static CurvePrimitive LineStringToCurvePrimitive(ILineString curve)
        {
            if (null != curve)
            {
                List<DPoint3d> points = new List<DPoint3d>();
                foreach (var pt in curve.Points())
                {
                    DPoint3d dpt = pt;
                    points.Add(pt);
                }
                return CurvePrimitive.CreateLineString(points);
            }
            return null;
        }

        /// <summary>
        /// Copies the curve's poles, weights and knots, builds an MSBsplineCurve with the source's
        /// order and closed flag, and wraps it as a curve primitive.
        /// </summary>
        public static CurvePrimitive BsplineCurveToCurvePrimitive(IBsplineCurve curve)
        {
            if (null != curve)
            {
                List<DPoint3d> poles = new List<DPoint3d>();
                List<double> weights = new List<double>();
                List<double> knots = new List<double>();

                foreach (var pPole in curve.ControlPoints())
                {
                    DPoint3d p = pPole;
                    poles.Add(pPole);
                }
                foreach (var pWeight in curve.Weights())
                    weights.Add(pWeight);
                foreach (var pKnot in curve.Knots())
                    knots.Add(pKnot);

                IList<double> localKnots, localWeights;

                // As with surfaces, an empty knot or weight list is passed on as null rather than
                // as an empty list.
                if (knots.Count > 0)
                    localKnots = knots;
                else
                    localKnots = null;
                if (weights.Count > 0)
                    localWeights = weights;
                else
                    localWeights = null;

                MSBsplineCurve bcurve = MSBsplineCurve.CreateFromPoles(poles, localWeights, localKnots, curve.GetOrder(), curve.GetClosed(), true);

                return CurvePrimitive.CreateBsplineCurve(bcurve);
            }
            return null;
        }

        /// <summary>
        /// Turns a polygon's points into a linear CurveVector marked as an Outer boundary, which
        /// makes the polygon a planar region rather than an open path.
        /// </summary>
        public static CurveVector IPolygonToCurveVector(IPolygon polygon)
        {
            if (null != polygon)
            {
                List<DPoint3d> points = new List<DPoint3d>();

                foreach (var pt in polygon.Points())
                {
                    DPoint3d dP = pt;
                    points.Add(pt);
                }
                return CurveVector.CreateLinear(points, CurveVector.BoundaryType.Outer, false);
            }
            return null;
        }

        /// <summary>
        /// Converts the patch's exterior loop as an Outer boundary. With no holes that vector is
        /// returned directly. With holes it is placed in a ParityRegion together with each
        /// converted hole.
        /// </summary>
        public static CurveVector ISurfacePatchToCurveVector(ISurfacePatch cgPatch)
        {
            CurveVector bvector = null;
            if (null != cgPatch)
            {
                CurveVector pcvector = ICurveChainToCurveVector(cgPatch.GetExteriorLoop(), CurveVector.BoundaryType.Outer);
                // The hole count decides the shape of the result. A count of zero returns the
                // single outer loop, and any other count builds the parity region.
                if (0 == cgPatch.GetHoleLoopCount())
                    bvector = pcvector;
                else
                {
                    // In a parity region, the outer loop is added first, followed by each hole
                    // converted as an Inner loop and added only when its conversion succeeds.
                    bvector = new CurveVector(CurveVector.BoundaryType.ParityRegion);
                    bvector.Add(CurvePrimitive.CreateChildCurveVectorSwapFromSource(pcvector));
                    foreach (var loop in cgPatch.HoleLoops())
                    {
                        var lcvector = ICurveChainToCurveVector(loop, CurveVector.BoundaryType.Inner);
                        if (null != lcvector)
                            bvector.Add(CurvePrimitive.CreateChildCurveVectorSwapFromSource(lcvector));
                    }
                }
            }
            return bvector;
        }

        /// <summary>
        /// Tries three routes in order: the input is already a CurveVector, it converts as a
        /// surface patch, or it converts as a general curve. A null input gives null because every
        /// route returns null for null.
        /// </summary>
        public static CurveVector ISweepableToCurveVector(ISweepable cg)
        {
            CurveVector vector = cg as CurveVector;
            if (null != vector)
                return vector;

            vector = ISurfacePatchToCurveVector(cg as ISurfacePatch);
            if (null != vector)
                return vector;

            return ICurveToCurveVector(cg as ICurve, true);
        }

        /// <summary>
        /// The central curve dispatcher. It tries, in order, a line segment, a coordinate, a line
        /// string, a circular arc, an elliptic arc and a B-spline curve. The first converter whose
        /// cast succeeds wins, and null is returned if none applies.
        /// </summary>
        public static CurvePrimitive IGeometryToCurvePrimitive(IGeometry cg)
        {
            if (null == cg)
                return null;
            CurvePrimitive cPrimitive = LineSegmentToCurvePrimitive(cg as ILineSegment);
            if (null == cPrimitive)
            {
                cPrimitive = CoordinateToCurvePrimitive(cg as ICoordinate);
                if (null == cPrimitive)
                {
                    cPrimitive = LineStringToLineString(cg as ILineString);
                    if (null == cPrimitive)
                    {
                        cPrimitive = CircularArcToCurvePrimitive(cg as ICircularArc);
                        if (null == cPrimitive)
                        {
                            cPrimitive = EllipticArcToCurvePrimitive(cg as IEllipticArc);
                            if (null == cPrimitive)
                            {
                                cPrimitive = BsplineCurveToCurvePrimitive(cg as IBsplineCurve);
                                if (null == cPrimitive)
                                    return null;
                            }
                        }
                    }
                }
            }
            return cPrimitive;
        }

        /// <summary>
        /// Converts each curve of the chain through IGeometryToCurvePrimitive into one CurveVector
        /// of the given boundary type. Callers pass Outer or Inner for loops and Open for paths.
        /// Curves that cannot be converted are skipped.
        /// </summary>
        public static CurveVector ICurveChainToCurveVector(ICurveChain cgChain, CurveVector.BoundaryType defaultChainOrLoopType)
        {
            CurveVector bvector = null;

            if (null != cgChain)
            {
                bvector = new CurveVector(defaultChainOrLoopType);
                foreach (var icurve in cgChain.Curves())
                {
                    var curvePrimitive = IGeometryToCurvePrimitive(icurve);
                    if (null != curvePrimitive)
                        bvector.Add(curvePrimitive);
                }
            }

            return bvector;
        }

        /// <summary>
        /// Tries planar-region converters in order: polygon, circular disk, elliptic disk, then
        /// surface patch. Returns the first result, or null when none matches.
        /// </summary>
        public static CurveVector ISurfaceToCurveVector(IGeometry cg)
        {
            if (null == cg)
                return null;
            CurveVector vector = IPolygonToCurveVector(cg as IPolygon);
            if (null != vector)
                return vector;
            vector = ICircularDiskToCurveVector(cg as ICircularDisk);
            if (null != vector)
                return vector;
            vector = IEllipticDiskToCurveVector(cg as IEllipticDisk);
            if (null != vector)
                return vector;
            vector = ISurfacePatchToCurveVector(cg as ISurfacePatch);
            if (null != vector)
                return vector;
            return vector;
        }

        /// <summary>
        /// Builds a CurveVector for any curve-like input. A single curve primitive is wrapped alone
        /// in an Open vector. A chain becomes an Open vector of its members. Anything else is tried
        /// as a planar surface, which keeps that converter's own boundary type.
        /// </summary>
        public static CurveVector ICurveToCurveVector(IGeometry cg, [MarshalAs(UnmanagedType.U1)] bool testForSurfaceTypes)
        {
            if (null == cg)
                return null;
            CurveVector vector;
            CurvePrimitive cPrimitive = IGeometryToCurvePrimitive(cg);
            if (null != cPrimitive)
            {
                vector = new CurveVector(CurveVector.BoundaryType.Open);
                vector.Add(cPrimitive);
                return vector;
            }
            // Chains are tried only after single primitives fail. The Open type here differs from
            // the Outer or Inner types used for patch loops.
            vector = ICurveChainToCurveVector(cg as ICurveChain, CurveVector.BoundaryType.Open);
            if (null != vector)
                return vector;
            vector = ISurfaceToCurveVector(cg);
            if (null != vector)
                return vector;
            return null;
        }

        /// <summary>
        /// Builds a circular cone from the placement's frame. The frame origin is the base center,
        /// and the top center lies height units along the frame's Z column. The frame's X and Y
        /// columns orient both circular ends.
        /// </summary>
        public static SolidPrimitive ICircularConeToSolidPrimitive(ICircularCone cgCone)
        {
            if (null == cgCone)
                return null;
            IPlacement placement = null;
            double height, baseRadius, topRadius;
            bool capped;

            cgCone.GetCircularCone(out placement, out height, out baseRadius, out topRadius, out capped);
            DTransform3d tf = new DTransform3d();
            placement.GetNormalizedFrame(out tf);
            DPoint3d centerA = tf.Translation;
            DVector3d axis = tf.ColumnZ;
            // Example: with origin (1,2,0), a Z column of (0,0,1) and height 5, the top center is
            // (1,2,5).
            DVector3d axisScale = height * axis;
            DPoint3d centerB = centerA + axisScale;
            DVector3d vectorU = tf.ColumnX;
            DVector3d vectorV = tf.ColumnY;
            DgnConeDetail detail = new DgnConeDetail(centerA, centerB, vectorU, vectorV, baseRadius, topRadius, capped);
            return SolidPrimitive.CreateDgnCone(detail);
        }

        /// <summary>
        /// A cylinder is built as a cone whose base and top radii are equal, using the same frame
        /// layout as ICircularConeToSolidPrimitive.
        /// </summary>
        public static SolidPrimitive ICircularCylinderToSolidPrimitive(ICircularCylinder cgCylinder)
        {
            if (null == cgCylinder)
                return null;
            IPlacement placement = null;
            double height, radius;
            bool capped;
            cgCylinder.GetCircularCylinder(out placement, out height, out radius, out capped);
            DTransform3d tf = new DTransform3d();
            placement.GetNormalizedFrame(out tf);
            DPoint3d centerA = tf.Translation;
            DVector3d axis = tf.ColumnZ;
            DVector3d axisScale = height * axis;
            DPoint3d centerB = centerA + axisScale;
            DVector3d vectorU = tf.ColumnX;
            DVector3d vectorV = tf.ColumnY;
            // The radius is passed twice, for base and top, which turns the cone detail into a
            // cylinder.
            DgnConeDetail detail = new DgnConeDetail(centerA, centerB, vectorU, vectorV, radius, radius, capped);
            return SolidPrimitive.CreateDgnCone(detail);
        }

        /// <summary>
        /// Builds a sphere from the frame origin as its center, the frame's rotation matrix as its
        /// orientation, and the given radius.
        /// </summary>
        public static SolidPrimitive ISphereToSolidPrimitive(ISphere cgSphere)
        {
            if (null == cgSphere)
                return null;
            IPlacement placement = null;
            double radius;
            cgSphere.GetSphere(out placement, out radius);
            DTransform3d tf = new DTransform3d();
            placement.GetNormalizedFrame(out tf);
            var center = tf.Translation;
            var matrix = tf.Matrix;
            DgnSphereDetail detail = new DgnSphereDetail(center, matrix, radius);
            return SolidPrimitive.CreateDgnSphere(detail);
        }

        /// <summary>
        /// Builds a cone whose base center is the frame origin and whose top center is the point
        /// returned by the source. That point is passed as given and is not mapped through the
        /// frame. Because the top need not lie on the frame's Z axis, the cone can be skewed.
        /// </summary>
        public static SolidPrimitive ISkewedConeToSolidPrimitive(ISkewedCone cgCone)
        {
            if (null == cgCone)
                return null;
            IPlacement placement = null;
            DPoint3d topCenter = new DPoint3d();
            double bottomRadius, topRadius;
            bool capped;

            cgCone.GetSkewedCone(out placement, out topCenter, out bottomRadius, out topRadius, out capped);

            DTransform3d tf = new DTransform3d();
            placement.GetNormalizedFrame(out tf);

            DPoint3d center = tf.Translation;
            DVector3d vectorX = tf.ColumnX;
            DVector3d vectorY = tf.ColumnY;

            DgnConeDetail detail = new DgnConeDetail(center, topCenter, vectorX, vectorY, bottomRadius, topRadius, capped);
            return SolidPrimitive.CreateDgnCone(detail);
        }

        /// <summary>
        /// Builds a torus pipe centered at the frame origin in the plane of the frame's X and Y
        /// columns, with the given major and minor radii. The sweep angle is passed in radians.
        /// </summary>
        public static SolidPrimitive ITorusPipeToSolidPrimitive(ITorusPipe cgTorus)
        {
            if (null == cgTorus)
                return null;
            IPlacement placement = null;
            double majorRadius, minorRadius;
            Angle sweepAngle, startAngle;
            bool capped;

            cgTorus.GetTorusPipe(out placement, out majorRadius, out minorRadius, out startAngle, out sweepAngle, out capped);

            DTransform3d tf = new DTransform3d();
            placement.GetNormalizedFrame(out tf);

            DVector3d vectorX = tf.ColumnX;
            DVector3d vectorY = tf.ColumnY;

            // Only the sweep's radian value goes into the detail. Where the ring starts depends on
            // the frame's X column.
            DgnTorusPipeDetail detail = new DgnTorusPipeDetail(tf.Translation, vectorX, vectorY, majorRadius, minorRadius, sweepAngle.Radians, capped);
            return SolidPrimitive.CreateDgnTorusPipe(detail);
        }

        /// <summary>
        /// Builds a box from two corners given in the placement's local frame. The bottom face
        /// starts at the low corner and the top face directly above it at the high Z. Both faces
        /// are given the same X and Y sizes.
        /// </summary>
        public static SolidPrimitive IBlockToSolidPrimitive(IBlock cgBox)
        {
            if (null == cgBox)
                return null;
            IPlacement placement = null;
            DPoint3d minPt = new DPoint3d();
            DPoint3d maxPt = new DPoint3d();
            bool capped;
            cgBox.GetBlock(out placement, out minPt, out maxPt, out capped);

            DTransform3d tf = new DTransform3d();
            // FromPoints orders the corners per axis, so swapped inputs still give a positive
            // size. Example: corners (2,0,5) and (0,3,1) become low (0,0,1) and high (2,3,5),
            // giving dx 2 and dy 3.
            DRange3d range = DRange3d.FromPoints(minPt, maxPt);
            minPt = range.Low;
            maxPt = range.High;
            placement.GetNormalizedFrame(out tf);
            // Both base origins are mapped through the frame. In the example, origin is the frame
            // applied to (0,0,1), and top is the frame applied to (0,0,5).
            DPoint3d origin = tf * minPt;
            DPoint3d bottomDpt = new DPoint3d(minPt.X, minPt.Y, maxPt.Z);
            DPoint3d top = tf * bottomDpt;

            double dx = maxPt.X - minPt.X;
            double dy = maxPt.Y - minPt.Y;

            DVector3d vectorY = tf.ColumnY;
            DVector3d vectorX = tf.ColumnX;
            DgnBoxDetail detail = new DgnBoxDetail(origin, top, vectorX, vectorY, dx, dy, dx, dy, capped);
            return SolidPrimitive.CreateDgnBox(detail);
        }

        /// <summary>
        /// Turns the base geometry into a CurveVector, then picks the sweep from the rail type. A
        /// line segment rail gives an extrusion, a circular arc rail gives a rotational sweep, and
        /// any other rail gives null.
        /// </summary>
        public static SolidPrimitive ISurfaceBySweptCurveToSolidPrimitive(ISurfaceBySweptCurve cgSweep)
        {
            if (null == cgSweep)
                return null;
            // The profile goes through ICurveToCurveVector, so single curves, chains and planar
            // regions are all accepted as the base.
            CurveVector curveVector = ICurveToCurveVector(cgSweep.GetBaseGeometry(), true);
            var icurve = cgSweep.GetRailCurve();

            ILineSegment line = icurve as ILineSegment;

            if (null != line)
            {
                DPoint3d start;
                DPoint3d end;
                line.GetLineSegment(out start, out end);
                // The extrusion vector is the rail's end minus its start. Example: a rail from
                // (1,1,0) to (1,1,4) extrudes along (0,0,4).
                DVector3d vector = end - start;
                DgnExtrusionDetail detail = new DgnExtrusionDetail(curveVector, vector, true);
                return SolidPrimitive.CreateDgnExtrusion(detail);
            }
            else
            {
                ICircularArc arc = icurve as ICircularArc;

                if (null != arc)
                {
                    double radius;
                    IPlacement placement = null;
                    Angle start, thisSweep;
                    start = new Angle();
                    thisSweep = new Angle();

                    arc.GetCircularArc (out placement, out radius, out start, out thisSweep);
                    DTransform3d tf = new DTransform3d();
                    placement.GetNormalizedFrame(out tf);
                    DPoint3d center = tf.Translation;
                    DVector3d axis = tf.ColumnZ;
                    // The rotation axis passes through the arc's frame origin along its Z column.
                    // Only the arc's sweep angle is passed to the detail, not its radius or start
                    // angle.
                    DRay3d axisRay = new DRay3d(center, axis);
                    DgnRotationalSweepDetail detail = new DgnRotationalSweepDetail(curveVector, axisRay, thisSweep, true);
                    return SolidPrimitive.CreateDgnRotationalSweep(detail);
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same steps as ISurfaceBySweptCurveToSolidPrimitive for solid sweeps. A line
        /// segment rail extrudes the converted base, a circular arc rail rotates it about the arc's
        /// frame Z axis, and any other rail gives null.
        /// </summary>
        public static SolidPrimitive ISolidBySweptSurfaceToSolidPrimitive(ISolidBySweptSurface cgSweep)
        {
            if (null == cgSweep)
                return null;
            CurveVector curveVector = ICurveToCurveVector(cgSweep.GetBaseGeometry(), true);
            var icurve = cgSweep.GetRailCurve();

            ILineSegment line = icurve as ILineSegment;

            if (null != line)
            {
                DPoint3d start;
                DPoint3d end;
                line.GetLineSegment(out start, out end);
                DVector3d vector = end - start;
                DgnExtrusionDetail detail = new DgnExtrusionDetail(curveVector, vector, true);
                return SolidPrimitive.CreateDgnExtrusion(detail);
            }
            else
            {
                ICircularArc arc = icurve as ICircularArc;

                if (null != arc)
                {
                    double radius;
                    IPlacement placement = null;
                    Angle start, thisSweep;
                    start = new Angle();
                    thisSweep = new Angle();

                    arc.GetCircularArc(out placement, out radius, out start, out thisSweep);
                    DTransform3d tf = new DTransform3d();
                    placement.GetNormalizedFrame(out tf);
                    DPoint3d center = tf.Translation;
                    DVector3d axis = tf.ColumnZ;
                    DRay3d axisRay = new DRay3d(center, axis);
                    DgnRotationalSweepDetail detail = new DgnRotationalSweepDetail(curveVector, axisRay, thisSweep, true);
                    return SolidPrimitive.CreateDgnRotationalSweep(detail);
                }
            }
            return null;
        }

        /// <summary>
        /// Dispatches an analytic solid by trying, in order, a circular cone, a circular cylinder,
        /// a sphere, a block, a skewed cone and a torus pipe. Returns the first successful
        /// conversion, or null.
        /// </summary>
        public static SolidPrimitive IAnalyticSolidToSolidPrimitive(IAnalyticSolid cgSolid)
        {
            if (null == cgSolid)
                return null;
            SolidPrimitive solid = ICircularConeToSolidPrimitive(cgSolid as ICircularCone);
            if (null != solid)
                return solid;
            solid = ICircularCylinderToSolidPrimitive(cgSolid as ICircularCylinder);
            if (null != solid)
                return solid;
            solid = ISphereToSolidPrimitive(cgSolid as ISphere);
            if (null != solid)
                return solid;
            solid = IBlockToSolidPrimitive(cgSolid as IBlock);
            if (null != solid)
                return solid;
            solid = ISkewedConeToSolidPrimitive(cgSolid as ISkewedCone);
            if (null != solid)
                return solid;
            solid = ITorusPipeToSolidPrimitive(cgSolid as ITorusPipe);
            if (null != solid)
                return solid;

            return null;
        }

        /// <summary>
        /// The top-level solid dispatcher. It tries analytic solids first, then surface and solid
        /// sweeps along a rail, then the two ruled-sweep converters, and returns null when no
        /// converter accepts the input.
        /// </summary>
        public static SolidPrimitive IGeometryToSolidPrimitive(IGeometry cg)
        {
            if (null == cg)
                return null;
            SolidPrimitive solid = IAnalyticSolidToSolidPrimitive(cg as IAnalyticSolid);
            if (null != solid)
                return solid;
            solid = ISurfaceBySweptCurveToSolidPrimitive(cg as ISurfaceBySweptCurve);
            if (null != solid)
                return solid;
            solid = ISolidBySweptSurfaceToSolidPrimitive(cg as ISolidBySweptSurface);
            if (null != solid)
                return solid;
            solid = ISolidByRuledSweepToSolidPrimitive(cg as ISolidByRuledSweep);
            if (null != solid)
                return solid;
            solid = ISurfaceByRuledSweepToSolidPrimitive(cg as ISurfaceByRuledSweep);
            if (null != solid)
                return solid;
            return null;
        }
    };
}
