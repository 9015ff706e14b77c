/*
 * Holds a local coordinate system (origin, X axis, Y axis) for an imported IFC product and builds
 * it from the product's placement data. SetFromIfcProduct follows the ObjectPlacement reference.
 * For a local placement it reads the relative Axis2Placement and then resolves the PlacementRelTo
 * chain recursively into a fresh placement, composing it onto this one through MoveTo. All state
 * lives in the LCS field, and Session supplies model references and unit conversion.
 */
using Bentley.Structural.Ism.ApiImp;
using System.Linq;
using BD = Bentley.Geometry;
using BE = Bentley.ECObjects;
using BI = Bentley.ECObjects.Instance;
using BU = Bentley.Units;

namespace Bentley.Structural.Ism.IfcIO
{
    internal class ImpPlacement 
    {
        /// <summary>
        /// Starts as the identity system: zero origin, X along UnitX, Y along UnitY.
        /// </summary>
        public IsmCoordinateSystem3D LCS = IdentityLCS;
        public static readonly IsmPoint3D Zero = new IsmPoint3D(0.0, 0.0, 0.0);
        public static readonly IsmPoint3D UnitX = new IsmPoint3D(1.0, 0, 0);
        public static readonly IsmPoint3D UnitY = new IsmPoint3D(0, 1.0, 0);
        public static readonly IsmAxesOrientation3D IdentityOrientation = new IsmAxesOrientation3D(UnitX, UnitY);
        public static readonly IsmCoordinateSystem3D IdentityLCS = new IsmCoordinateSystem3D(Zero, IdentityOrientation);
        public static readonly IsmPoint2D Zero2D = new IsmPoint2D(0, 0);

        private ImportSession Session;

        public ImpPlacement(ImportSession session)
        {
            this.Session = session;
        }

        ~ImpPlacement()
        {
        }

        public void Set(ImpPlacement T)
        {
            this.LCS = T.LCS;
        }

        // shift 
        public void Shift(IsmPoint3D shift)
        {
            // Shift components are measured along the local axes, so (2, 3, z) moves the origin 2
            // along RAxis and 3 along SAxis. The Z component is ignored and the axes are kept.
            IsmPoint3D shiftx = this.LCS.RAxis.Times(shift.X);
            IsmPoint3D shifty = this.LCS.SAxis.Times(shift.Y);
            this.LCS = new IsmCoordinateSystem3D(this.LCS.Origin.Plus(shiftx).Plus(shifty), this.LCS.RAxis, this.LCS.SAxis);
        }
        // add .Set(origin,x,y) to save (Ism)create points from dvector3d's
        public void Set(BD.DPoint3d origin, BD.DVector3d localX, BD.DVector3d localY)
        {
            this.Set(new IsmPoint3D(origin), new IsmPoint3D(localX), new IsmPoint3D(localY));
        }

        public void Set(IsmPoint3D origin, IsmPoint3D localX, IsmPoint3D localY)
        {
            this.LCS = new IsmCoordinateSystem3D(origin, new IsmAxesOrientation3D(localX, localY));
        }

        public void SetFromIfcProduct(BI.IECInstance product)
        {
            var placement = this.Session.IfcModel.RefMembers.GetSingle(product, "IfcProduct_ObjectPlacement", true);
            // A product without an ObjectPlacement leaves LCS as it was.
            if (placement != null)
            {
                this.SetFromObjectPlacement(placement);
            }
        }

        private void SetFromObjectPlacement(BI.IECInstance placement)
        {
            // Only local placements change LCS here.
            if (IfcSchema.isa(placement, "IfcLocalPlacement", true))
            {
                this.SetFromLocalPlacement(placement);
            }
            else if (IfcSchema.isa(placement, "IfcGridPlacement", true))
            {
            }
        }

        private void SetFromLocalPlacement(BI.IECInstance placement)
        {
            // The relative placement is applied first, so the parent placement can then be
            // composed onto it. If it is absent, the current LCS is what gets composed.
            var relativePlacement = this.Session.IfcModel.RefMembers.GetSingle(placement, "IfcLocalPlacement_RelativePlacement", true);
            if (relativePlacement != null)
            {
                this.SetFromAxis2Placement(relativePlacement);
            }
            var placementRelTo = this.Session.IfcModel.RefMembers.GetSingle(placement, "IfcLocalPlacement_PlacementRelTo", true);
            if (placementRelTo != null)
            {
                var relImpPlacement = new ImpPlacement(this.Session);
                relImpPlacement.SetFromObjectPlacement(placementRelTo);
                this.MoveTo(relImpPlacement);
            }
        }

        public void SetFromAxis2Placement(BI.IECInstance a2p)
        {
            IsmPoint3D ismPoint = this.Session.Units.IsmPoint(a2p["Location"], null);
            // RefDirection defaults to +X and Axis defaults to +Z. Only 3D placements read Axis.
            BD.DVector3d m = IfcSchema.GetVector(a2p["RefDirection"], BD.DVector3d.UnitX).Value;
            BD.DVector3d axis = new BD.DVector3d(0, 0, 1);
            if (IfcSchema.isa(a2p, "IfcAxis2Placement3D", true))
            {
                axis = IfcSchema.GetVector(a2p["Axis"], axis).Value;
            }
            BD.DVector3d cross = BD.DVector3d.Zero;
            // Axis × RefDirection gives the local Y, and Y × Axis gives a local X perpendicular to
            // Axis. For example, with Axis (0,0,1) and RefDirection (1,1,0), Y is (−1,1,0) and X
            // is (1,1,0), normalized to about (0.707,0.707,0) and (−0.707,0.707,0).
            cross.CrossProduct(ref axis, ref m);
            BD.DVector3d cross2 = BD.DVector3d.Zero;
            cross2.CrossProduct(ref cross, ref axis);
            // Normalizing after both cross products only rescales X, because its direction does
            // not depend on the length of Y.
            cross2.NormalizeInPlace();
            cross.NormalizeInPlace();
            this.LCS = new IsmCoordinateSystem3D(ismPoint, new IsmAxesOrientation3D(new IsmPoint3D(cross2), new IsmPoint3D(cross)));
        }

        public void MoveTo(ImpPlacement relTo, bool swap = false)
        {
            this.MoveTo(relTo.LCS, swap: swap);
        }

        public void MoveToAxis2Placement(BI.IECInstance a2p, bool swap = false)
        {
            ImpPlacement relTo = new ImpPlacement(this.Session);
            relTo.SetFromAxis2Placement(a2p);
            this.MoveTo(relTo.LCS, swap: swap);
        }

        private void MoveTo(IsmCoordinateSystem3D relTo, bool swap)
        {
            IsmCoordinateSystem3D p = relTo;
            IsmCoordinateSystem3D localLCS = this.LCS;
            // Without swap, the current system is converted by InGlobalCoordinates with relTo as
            // the reference. With swap, the roles reverse and relTo is converted with the current
            // system as the reference.
            if (swap)
            {
                localLCS = relTo;
                p = this.LCS;
            }
            this.LCS = localLCS.InGlobalCoordinates(p);
        }
    }
}
