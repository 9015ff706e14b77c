using System.Linq;
using Bentley.Geometry.Common;
using Bentley.GeometryNET;
using static DgnPlatformNativeModule;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    using DgnModel = Bentley.DgnPlatformNET.DgnModel;
    using CurveVector = Bentley.GeometryNET.CurveVector;
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
    using DVector3d = Bentley.GeometryNET.DVector3d;
    using DVectorList = Bentley.bentley_containers.DVectorList;

    internal partial class SolidGeometryHelper
    {
        /// <summary>A body of the host's solid kernel: a closed profile swept along a vector (UORs).</summary>
        internal sealed class SolidSweep
        {
            public CurveVector Base;
            public DVector3d Vector;
        }

        private static unsafe bool PerformBooleanOperation(DVectorList* results, DVectorList* solids1, DVectorList* solids2, BooleanOperation operation)
        {
            return SolidBooleanOperation(results, solids1, solids2, (int)operation);
        }

        /// <summary>The entity becomes a wire of the curve, or a sheet of it (false when the curve does not close).</summary>
        private static unsafe bool CreateOneSheetOrWire(DgnElementNative* entity, DgnModel dgnModel, CurveVector curve, bool sheet)
        {
            CurveVector body = curve.Clone();
            if (sheet && !body.IsClosedPath && !GeometryPropertyHelper.CloseCurveVector(body))
                return false;
            SolidList(entity).Clear();
            SolidList(entity).Add(body);
            return true;
        }

        /// <summary>The curve of a wire (closed when it is preferred and its ends meet); null for a body that is no wire.</summary>
        private static CurveVector CreateCurveFromOneWire(object wire, bool preferClosed)
        {
            CurveVector curve = wire is CurveVector ? ((CurveVector)wire).Clone() : null;
            if (null != curve && preferClosed)
                GeometryPropertyHelper.CloseCurveVector(curve);
            return curve;
        }

        /// <summary>
        /// The plane (UORs) of a half space, which the ISM geometry keeps as a vector: its start is on the plane and
        /// its direction is the normal.
        /// </summary>
        internal static bool GetPlane(IGeometry geometry, ref DTransform3d toWorld, out DPlane3d plane)
        {
            plane = new DPlane3d();
            IVector vector = geometry as IVector;
            if (GeometryPropertyHelper.GeometryType.HalfPlaneSpace != GeometryPropertyHelper.GetGeometryType(geometry) || null == vector)
                return false;
            Bentley.Geometry.DPoint3d origin;
            Bentley.Geometry.DVector3d normal;
            vector.GetVector(out origin, out normal);
            DPoint3d worldOrigin;
            toWorld.Multiply(out worldOrigin, new DPoint3d(origin.X, origin.Y, origin.Z));
            DVector3d worldNormal = toWorld.Matrix.Multiply(new DVector3d(normal.X, normal.Y, normal.Z));
            plane.origin = new Bentley.DPoint3d { x = worldOrigin.X, y = worldOrigin.Y, z = worldOrigin.Z };
            plane.normal = new DVec3d { x = worldNormal.X, y = worldNormal.Y, z = worldNormal.Z };
            return true;
        }

        /// <summary>
        /// The swept body (UORs) of a solid extrusion, which the ISM geometry keeps as a group of its coordinate system
        /// (origin, R and S axes) and base surface, with its thickness and placement (bottom 10: the base at the
        /// bottom, centre 20, top 30) as named values; null for any other geometry.
        /// </summary>
        internal static SolidSweep GetSweep(IGeometry geometry, ref DTransform3d toWorld)
        {
            IGroup group = geometry as IGroup;
            if (GeometryPropertyHelper.GeometryType.SolidExtrusion != GeometryPropertyHelper.GetGeometryType(geometry) || null == group || 2 != group.GetMemberCount())
                return null;
            IGeometry[] members = group.Members().ToArray();
            IGeometry[] frame = members[0] is IGroup ? ((IGroup)members[0]).Members().ToArray() : new IGeometry[0];
            CurveVector profile = GeometryPropertyHelper.GetClosedCurveVector(members[1]);
            if (3 != frame.Length || null == profile)
                return null;
            DPoint3d origin = (DPoint3d)GeometryPropertyHelper.GetPoint(frame[0]);
            DPoint3d r = (DPoint3d)GeometryPropertyHelper.GetPoint(frame[1]), s = (DPoint3d)GeometryPropertyHelper.GetPoint(frame[2]);
            DVector3d rAxis = new DVector3d(r.X, r.Y, r.Z), sAxis = new DVector3d(s.X, s.Y, s.Z);
            DVector3d tAxis = rAxis.CrossProduct(sAxis);
            double thickness = System.Convert.ToDouble(group.ExtendedData["Thickness"]);
            int placement = System.Convert.ToInt32(group.ExtendedData["Placement"]);
            double bottom = 30 == placement ? -thickness : 20 == placement ? -0.5 * thickness : 0.0;
            DTransform3d toFrame = DTransform3d.FromMatrixAndTranslation(DMatrix3d.FromColumns(rAxis, sAxis, tAxis), DPoint3d.Add(origin, tAxis, bottom));
            DTransform3d toUors = DTransform3d.Multiply(toWorld, toFrame);
            profile.Transform(ref toUors);
            return new SolidSweep { Base = profile, Vector = toWorld.Matrix.Multiply(DVector3d.Multiply(tAxis, thickness)) };
        }
    }
}
