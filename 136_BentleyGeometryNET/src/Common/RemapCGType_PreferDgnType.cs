using System;
using Bentley.GeometryNET;

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Remaps circular cylinders, circular cones and blocks to the equivalent dgn types.
    /// </summary>
    internal class RemapCGType_PreferDgnType : RemapCGType
        {
        /// <summary>
        /// Default constructor, accepting a AbstractFactory.
        /// </summary>
        /// <param name="factory">
        /// An AbstractFactory which will create the remapped object instances.
        /// </param>
        public RemapCGType_PreferDgnType(AbstractFactory factory)
            : base(factory)
            {
            }
        //SAMPLEBEGIN_IndividualRemaps
        /// <summary>
        /// Circular cylinders are returned as DgnCone with equal radii.
        /// </summary>
        public override void DDHandle(ICircularCylinder cgCylinder)
            {
            IPlacement placement;
            Double height;
            Double radius;
            Boolean capped;
            cgCylinder.GetCircularCylinder (out placement, out height, out radius, out capped);
            DTransform3d localToWorld;
            if (placement.GetNormalizedFrame (out localToWorld))
                {
                // The top center is the origin moved height along the unit z column.
                AnnounceReplacement (cgCylinder, m_factory.NewDgnCone(localToWorld.Translation, localToWorld.Translation + height * localToWorld.ColumnZ, localToWorld.ColumnX, localToWorld.ColumnY, radius, radius,capped));
                }
            }
        /// <summary>
        /// Circular cones are returned as DgnCone.
        /// </summary>
        public override void DDHandle(ICircularCone cgCone)
            {
            IPlacement placement;
            Double height;
            Double radius0, radius1;
            Boolean capped;
            cgCone.GetCircularCone (out placement, out height, out radius0, out radius1, out capped);
            DTransform3d localToWorld;
            if (placement.GetNormalizedFrame (out localToWorld))
                {
                AnnounceReplacement (cgCone, m_factory.NewDgnCone (localToWorld.Translation, localToWorld.Translation + height * localToWorld.ColumnZ, localToWorld.ColumnX, localToWorld.ColumnY, radius0, radius1, capped));
                }
            }


        /// <summary>
        /// Convert local placement block to equivalent dgn box (rays are local x and y axes)
        /// </summary>
        public override void DDHandle(Bentley.GeometryNET.Common.IBlock cgBlock)
            {
            IPlacement blockPlacement;
            DPoint3d cornerA;
            DPoint3d cornerB;
            bool capped;
            cgBlock.GetBlock(out blockPlacement, out cornerA, out cornerB, out capped);
            // Local diagonal; x and y components become the box side lengths at both base and top.
            DVector3d dVec = cornerB - cornerA;
            DTransform3d localToWorld;
            if (blockPlacement.GetNormalizedFrame(out localToWorld))
                {
                AnnounceReplacement(cgBlock,
                            m_factory.NewDgnBox(
                                    localToWorld * cornerA,
                                    localToWorld * new DPoint3d(cornerA.x, cornerA.y, cornerB.z),
                                    localToWorld.ColumnX, localToWorld.ColumnY,
                                    dVec.x, dVec.y,
                                    dVec.x, dVec.y,
                                capped));
                }
            }
        //SAMPLEEND_IndividualRemaps
        } // class RemapCGType_PreferDgnType
    } // namespace Bentley.GeometryNET.Common
