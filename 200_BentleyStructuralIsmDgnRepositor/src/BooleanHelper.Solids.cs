using Bentley.Geometry.Common;
using Bentley.GeometryNET;
using static DgnPlatformNativeModule;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    using DgnModel = Bentley.DgnPlatformNET.DgnModel;
    using DVectorList = Bentley.bentley_containers.DVectorList;

    /// <summary>Solids of the host's solid kernel built from ISM solid geometry (half spaces, extrusions and their Boolean operations).</summary>
    partial class BooleanHelper
    {
        /// <summary>The solids list gets the body of the geometry; false for a geometry that is no solid or a member that cannot be built.</summary>
        public static unsafe bool CreateSolids(DVectorList* solids, DgnModel dgnModel, IGeometry geometry, ref DTransform3d toWorld)
        {
            BooleanOperand* operand = (BooleanOperand*)solids;
            SolidList(operand).Clear();
            switch (GeometryPropertyHelper.GetGeometryType(geometry))
            {
                case GeometryPropertyHelper.GeometryType.HalfPlaneSpace: return GetHalfPlaneSpace(operand, dgnModel, geometry, ref toWorld);
                case GeometryPropertyHelper.GeometryType.SolidExtrusion: return GetExtrusion(operand, dgnModel, geometry, ref toWorld);
                case GeometryPropertyHelper.GeometryType.SolidUnion: return GetUnion(operand, dgnModel, geometry, ref toWorld);
                case GeometryPropertyHelper.GeometryType.SolidIntersection: return GetIntersection(operand, dgnModel, geometry, ref toWorld);
                case GeometryPropertyHelper.GeometryType.SolidDifference: return GetDifference(operand, dgnModel, geometry, ref toWorld);
                default: return false;
            }
        }

        private static unsafe bool GetHalfPlaneSpace(BooleanOperand* operand, DgnModel dgnModel, IGeometry geometry, ref DTransform3d toWorld)
        {
            DPlane3d plane;
            if (!SolidGeometryHelper.GetPlane(geometry, ref toWorld, out plane))
                return false;
            SolidList(operand).Add(plane);
            return true;
        }

        private static unsafe bool GetExtrusion(BooleanOperand* operand, DgnModel dgnModel, IGeometry geometry, ref DTransform3d toWorld)
        {
            SolidGeometryHelper.SolidSweep sweep = SolidGeometryHelper.GetSweep(geometry, ref toWorld);
            if (null == sweep)
                return false;
            SolidList(operand).Add(sweep);
            return true;
        }

        private static unsafe bool GetUnion(BooleanOperand* operand, DgnModel dgnModel, IGeometry geometry, ref DTransform3d toWorld) { return Combine(operand, dgnModel, geometry, ref toWorld, 0); }
        private static unsafe bool GetIntersection(BooleanOperand* operand, DgnModel dgnModel, IGeometry geometry, ref DTransform3d toWorld) { return Combine(operand, dgnModel, geometry, ref toWorld, 1); }
        private static unsafe bool GetDifference(BooleanOperand* operand, DgnModel dgnModel, IGeometry geometry, ref DTransform3d toWorld) { return Combine(operand, dgnModel, geometry, ref toWorld, 2); }

        /// <summary>The operand gets the Boolean operation of the operation's two members.</summary>
        private static unsafe bool Combine(BooleanOperand* operand, DgnModel dgnModel, IGeometry geometry, ref DTransform3d toWorld, int operation)
        {
            BooleanOperand operand1, operand2;
            bool done = GetOperation(&operand1, &operand2, dgnModel, geometry, ref toWorld) && SolidBooleanOperation(operand, &operand1, &operand2, operation);
            FreeSolidList(&operand1);
            FreeSolidList(&operand2);
            return done;
        }
    }
}
