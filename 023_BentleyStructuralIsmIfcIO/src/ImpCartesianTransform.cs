/*
 * Builds an affine transform from an IFC Cartesian transformation operator and applies it to ISM
 * geometry. Import must run first: it fills m_T from the operator's origin, axes and scales. Until
 * then m_T stays identity, so Transform calls leave coordinates where they are. Curves and profile
 * shapes are mapped vertex by vertex. Spaces go through Decompose, which accepts m_T only when it
 * is a rigid placement within a given precision. IsE and HasMirroredXAxis let callers test m_T
 * without applying it.
 */
using System;
using System.Collections.Generic;

using Bentley.Geometry;
using Bentley.ECObjects.Instance;

using Bentley.Structural.Ism.ApiImp;

namespace Bentley.Structural.Ism.IfcIO {
    class ImpCartesianTransform {

        // ==================== input member & accessors ====================

        private ImportSession Session;

        // ==================== output member & accessors ====================

        public DTransform3d T => m_T;

        /// <summary>
        /// Identity until Import is called, so an instance that was never imported does not move
        /// points.
        /// </summary>
        private DTransform3d m_T = DTransform3d.Identity;

        // ==================== behavior ====================

        public ImpCartesianTransform(ImportSession session) {
            Session = session;
        }

        /// <summary>
        /// Absent attributes fall back to these defaults: origin at zero, axes X and Y (and Z for
        /// 3D operators), and scale 1.
        /// </summary>
        public void Import(IECInstance oper) {

            // Cartesian coordinate system origin
            DPoint3d origin = Session.Units.Point(oper["LocalOrigin"], DPoint3d.Zero).Value;

            // Cartesian coordinate system axes
            DVector3d axis1 = IfcSchema.GetVector(oper["Axis1"], DVector3d.UnitX).Value;
            DVector3d axis2 = IfcSchema.GetVector(oper["Axis2"], DVector3d.UnitY).Value;
            DVector3d axis3;
            // Only 3D operators carry Axis3. For other operators the third axis is the cross
            // product of the first two, so the default axes X and Y give Z.
            if (IfcSchema.isa(oper, "IfcCartesianTransformationOperator3D")) {
                axis3 = IfcSchema.GetVector(oper["Axis3"], DVector3d.UnitZ).Value;
            } else {
                axis3 = DVector3d.UnitZ;
                axis3.CrossProduct(ref axis1, ref axis2);
            }

            // scale/scales
            double sx = IfcSchema.GetUndimDouble(oper["Scale"], 1.0).Value;
            // Scale2 and Scale3 default to Scale. A uniform operator with Scale 2 therefore scales
            // every axis by 2, and a 3D non-uniform one with only Scale3 = 3 gives (2, 2, 3).
            double sy = sx, sz = sx;
            if (IfcSchema.isa(oper, "IfcCartesianTransformationOperator2DnonUniform")) {
                sy = IfcSchema.GetUndimDouble(oper["Scale2"],sx).Value;
            }
            else if (IfcSchema.isa(oper, "IfcCartesianTransformationOperator3DnonUniform")) {
                sy = IfcSchema.GetUndimDouble(oper["Scale2"],sx).Value;
                sz = IfcSchema.GetUndimDouble(oper["Scale3"],sx).Value;
            }
            // The scales are applied to the axes before the transform is built, so they end up in
            // the column vectors: m_T = [sx·axis1 | sy·axis2 | sz·axis3 | origin].
            axis1.ScaleInPlace(sx);
            axis2.ScaleInPlace(sy);
            axis3.ScaleInPlace(sz);

            // init
            m_T.InitOriginAndColumnVectors(ref origin, ref axis1, ref axis2, ref axis3);
        }

        /// <summary>
        /// Returns a line segment when the default polyline has exactly two points and a polyline
        /// otherwise, whatever the input curve type. Each vertex goes through TransformPoint, so
        /// the translation applies.
        /// </summary>
        public IsmCurve3D Transform(IsmCurve3D curve) {
            IsmPolyline3D polyline = curve.ToDefaultPolyline();
            IsmPoint3D[] pts = new IsmPoint3D[polyline.PointCount];
            for (int ndx = 0; ndx < polyline.PointCount; ++ndx) {
                pts[ndx] = TransformPoint(polyline.Point(ndx));
            }
            if (pts.Length == 2) {
                return new IsmLineSegment3D(pts[0], pts[1]);
            }
            return new IsmPolyline3D(pts, IsmPolylineCreationFlags.None);
        }

        /// <summary>
        /// Returns new ProfileShape objects bound to this session, one per input shape and in the
        /// same order, with perimeter and holes each mapped by the curve overload.
        /// </summary>
        public List<ProfileShape> Transform(List<ProfileShape> shapes) {
            List<ProfileShape> retval = new List<ProfileShape>();

            foreach (ProfileShape shape in shapes) {

                ProfileShape newShape = new ProfileShape(Session);
                retval.Add(newShape);

                // perimiter
                newShape.Perimiter = Transform(shape.Perimiter);

                // holes
                if (shape.HolesCount > 0) {
                    foreach (IsmCurve3D hole in shape.Holes) {
                        IsmCurve3D newHole = Transform(hole);
                        newShape.AddHole(newHole);
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Trimmed surfaces are not mapped. The call logs a not-implemented message naming the
        /// surface type and this class, and returns null.
        /// </summary>
        public IsmTrimmedSurface3D Transform(IsmTrimmedSurface3D surf) {
            Session.AddLogMessage(null, Resources.Log_NotImpl, surf.GetType().Name+","+GetType().Name);
            return null;
        }

        /// <summary>
        /// Applies m_T only when Decompose accepts it as an unmirrored placement; the space is then
        /// re-expressed using that placement's LCS. Otherwise a message is logged and null is
        /// returned. For example, a Scale of 2 gives axis length 2 and therefore null.
        /// </summary>
        public IsmSpace3D Transform(IsmSpace3D space, double precision) {
            bool mirrorY;
            ImpPlacement p = Decompose(out mirrorY, precision);
            if (p == null || mirrorY) {
                Session.AddLogMessage(null, Resources.Log_NotImpl, "IsmSpace3D.Transform");
                return null;
            }
            space = space.InGlobalCoordinates(p.LCS);
            return space;
        }

        public IsmPoint3D TransformPoint(IsmPoint3D pt) {
            DPoint3d pp = pt.ToDPoint3d();
            m_T.MultiplyInPlace(ref pp);
            return new IsmPoint3D(pp);
        }

        /// <summary>
        /// Uses the DVector3d overload of MultiplyInPlace, unlike TransformPoint, and wraps the
        /// resulting vector in an IsmPoint3D.
        /// </summary>
        public IsmPoint3D TransformVector(IsmPoint3D v) {
            DVector3d vv = v.ToDVector3d();
            m_T.MultiplyInPlace(ref vv);
            return new IsmPoint3D(vv);
        }

        // returns null if m_T does not define a valid LCS
        public ImpPlacement Decompose(out bool mirrorY, double precision) {
            // mirrorY is cleared first so that every null return reports false.
            mirrorY = false;
            DPoint3d origin = DPoint3d.Zero;
            DVector3d axis = DVector3d.UnitX;
            DVector3d refDir = DVector3d.UnitY;
            // The images of the origin, unit X and unit Y under m_T become the candidate origin,
            // primary axis and reference direction.
            m_T.MultiplyInPlace(ref origin);
            m_T.MultiplyInPlace(ref axis);
            m_T.MultiplyInPlace(ref refDir);

            // Both image axes must have unit length and be perpendicular, each within precision.
            // With precision 1e-6, an axis of length 1.001 fails and the method returns null.
            if (Math.Abs(axis.Magnitude - 1.0) > precision) return null;
            if (Math.Abs(refDir.Magnitude - 1.0) > precision) return null;
            if (Math.Abs(axis.DotProduct(ref refDir)) > precision) return null;

            // Completes the frame with axis × refDir and rebuilds a transform from it. If that
            // matches m_T within precision, m_T is a placement without mirroring.
            DVector3d axis2 = DVector3d.Zero;
            axis2.CrossProduct(ref axis, ref refDir);
            DTransform3d fromLCS = new DTransform3d();
            fromLCS.InitOriginAndColumnVectors(ref origin, ref axis, ref refDir, ref axis2);


            if (fromLCS.MaxAbsDiff(ref m_T) < precision) {
                ImpPlacement retval = new ImpPlacement(Session);
                retval.Set(origin, axis, refDir);
                return retval;
            }

            // Otherwise a scale transform (1, -1, 1) is built and compared with m_T. On a match,
            // the same origin and axes are returned with mirrorY set.
            DTransform3d MY = new DTransform3d();
            MY.InitScale(1.0, -1.0, 1.0);
            DTransform3d m_2 = new DTransform3d();
            m_2.ProductOf(ref fromLCS, ref MY);
            if (MY.MaxAbsDiff(ref m_T) < precision) {
                mirrorY = true;
                ImpPlacement retval = new ImpPlacement(Session);
                retval.Set(origin, axis, refDir);
                return retval;
            }

            return null;
        }

        /// <summary>
        /// True when every entry of m_T is within precision of the identity, meaning the operator
        /// leaves points in place.
        /// </summary>
        public bool IsE(double precision) {
            return m_T.MaxAbsDiff(ref DTransform3d.Identity) < precision;
        }

        /// <summary>
        /// Compares with -1 exactly, so it returns true only when the X component of the first
        /// column is exactly -1, for example Axis1 = (-1, 0, 0) with Scale 1.
        /// </summary>
        public bool HasMirroredXAxis() {
            if (m_T.ColumnX.X == -1) return true;
            return false;
        }
    }
}
