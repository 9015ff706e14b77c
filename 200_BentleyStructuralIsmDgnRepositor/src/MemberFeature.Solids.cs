using System.Linq;
using Bentley.ECObjects.Instance;
using Bentley.Geometry.Common;
using Bentley.GeometryNET;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    using DgnModel = Bentley.DgnPlatformNET.DgnModel;
    using DVector3d = Bentley.GeometryNET.DVector3d;

    partial class BoundedMemberFeature
    {
        /// <summary>
        /// A feature bounded by a solid extrusion: its base and vector in UORs are kept, and its solids hold the swept
        /// body. Null for a null argument or a geometry that is no extrusion.
        /// </summary>
        public static unsafe BoundedMemberFeature CreateFromExtrusion(DgnModel dgnModel, IECInstance instance, IGeometry geometry, ref DTransform3d toWorld)
        {
            SolidGeometryHelper.SolidSweep sweep = null == dgnModel || null == instance ? null : SolidGeometryHelper.GetSweep(geometry, ref toWorld);
            if (null == sweep)
                return null;
            BoundedMemberFeature result = new BoundedMemberFeature(instance, sweep.Base, ref sweep.Vector);
            DgnPlatformNativeModule.SolidList(result.Solids).Add(sweep);
            return result;
        }
    }

    partial class HalfPlaneMemberFeature
    {
        /// <summary>A feature of the half space's plane in UORs; null for a null argument or a geometry that is no half space.</summary>
        public static unsafe HalfPlaneMemberFeature Create(DgnModel dgnModel, IECInstance instance, IGeometry geometry, ref DTransform3d toWorld)
        {
            DPlane3d plane;
            if (null == dgnModel || null == instance || !SolidGeometryHelper.GetPlane(geometry, ref toWorld, out plane))
                return null;
            HalfPlaneMemberFeature result = new HalfPlaneMemberFeature(instance, ref plane);
            DgnPlatformNativeModule.SolidList(result.PlaneEntity).Add(plane);
            return result;
        }
    }

    partial class MemberFeaturesManager
    {
        /// <summary>
        /// Each addition with a priority is cut by every subtraction of a higher priority: its results are its solids
        /// less theirs, and it is then modified.
        /// </summary>
        private unsafe void ApplyPriorities()
        {
            foreach (BoundedMemberFeature addition in m_features.OfType<BoundedMemberFeature>().Where(f => !f.IsSubtraction && f.HasPriority))
            {
                DgnPlatformNativeModule.DVectorList_copy(addition.Results, addition.Solids);
                foreach (MemberFeature subtraction in m_features.Where(f => f.IsSubtraction && f.HasPriority && f.Priority > addition.Priority))
                    addition.IsModified |= Subtract(addition.Results, subtraction);
            }
        }

        /// <summary>Cuts every subtraction feature from the member's solids; false when there is none.</summary>
        public unsafe bool ApplySubtractions(Bentley.bentley_containers.SolidVector* memberSolids)
        {
            bool applied = false;
            foreach (MemberFeature subtraction in m_features.Where(f => f.IsSubtraction))
                applied |= Subtract(memberSolids, subtraction);
            return applied;
        }

        /// <summary>solids less the feature's solids, or less the back of its plane.</summary>
        private static unsafe bool Subtract(void* solids, MemberFeature subtraction)
        {
            BoundedMemberFeature bounded = subtraction as BoundedMemberFeature;
            if (null != bounded)
                return DgnPlatformNativeModule.SolidBooleanOperation(solids, solids, bounded.Solids, 2);
            return DgnPlatformNativeModule.SolidBooleanOperation(solids, solids, ((HalfPlaneMemberFeature)subtraction).PlaneEntity, 4);
        }
    }
}
