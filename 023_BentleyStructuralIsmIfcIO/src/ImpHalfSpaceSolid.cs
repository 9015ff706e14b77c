/*
 * Builds the ISM cutting volume for an IFC half-space solid, whose base surface must be an
 * IfcPlane. CreateSpace3D first makes a plane half-space from that surface. It then either
 * intersects the half-space with an extruded polygonal boundary or, when the setting allows,
 * replaces it with the enclosure box. The boundary's height and vertical position come from the
 * bounding box of the member being cut. The result is moved into global coordinates with this
 * item's placement, and missing required data is logged and yields null.
 */
using Bentley.ECObjects.Instance;
using Bentley.Geometry;
using Bentley.Structural.Ism.ApiImp;
using System;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.IfcIO
{
    class ImpHalfSpaceSolid : ImpRepresentationItem
    {
        public ImpHalfSpaceSolid(ImportSession session, ImpRepresentation representation, IECInstance item, ImpPlacement placement, double precision)
            : base(session, representation, item, placement, precision)
        {
        }

        public override IsmSpace3D CreateSpace3D(IsmObject toCutObject)
        {
            var baseSurface = Session.IfcModel.RefMembers.GetSingle(ReprItem, "IfcHalfSpaceSolid_BaseSurface");
            if (baseSurface == null)
            {
                Session.AddLogMessage(ReprItem, Resources.Log_MissReqProp, "IfcHalfSpaceSolid.BaseSurface");
                return null;
            }
            // AgreementFlag is read as an integer defaulting to 0, and any non-zero value counts
            // as true.
            int agrFlag = IfcSchema.GetInt(ReprItem["AgreementFlag"], 0).Value;

            IsmSpace3D halfSpace = null;
            ImpPlacement spaceLCS = null;
            if (IfcSchema.isa(baseSurface, "IfcPlane"))
            {
                // A true AgreementFlag negates the whole normal of the plane.
                if (!CreateHalfPlaneSpace(baseSurface, agrFlag == 0 ? false : true, out halfSpace, out spaceLCS))
                    return null;
            }
            else
            {
                Session.AddLogMessage(baseSurface, Resources.Log_NotImpl, baseSurface.ClassDefinition.Name);
                return null;
            }
            IsmSpace3D boundSpace = null;
            if (IfcSchema.isa(ReprItem, "IfcPolygonalBoundedHalfSpace"))
            {
                boundSpace = CreatePolygonalBound(toCutObject);                
            }
            else if (IfcSchema.isa(ReprItem, "IfcBoxedHalfSpace") && Settings.Default.BoxedHalfSpaceInfinite == false)
            {
                halfSpace = CreateBoxBound(spaceLCS);
            }
            // If the polygonal bound could not be built, the plain half-space is kept.
            if (boundSpace != null)
                halfSpace = new IsmSpaceIntersection3D(halfSpace, boundSpace);

            if (halfSpace == null)
                return null;
            return halfSpace.InGlobalCoordinates(Placement.LCS);
        }

        /// <summary>
        /// The normal is the TAxis of the plane's position, negated when the flag is set. When
        /// Position is missing, both out values are null and false is returned.
        /// </summary>
        private bool CreateHalfPlaneSpace(IECInstance ifcPlane, bool agreementFlag, out IsmSpace3D ismHalfPlane, out ImpPlacement placement)
        {
            var axis2Placement = Session.IfcModel.RefMembers.GetSingle(ifcPlane, "IfcElementarySurface_Position");
            if (axis2Placement == null)
            {
                Session.AddLogMessage(ifcPlane, Resources.Log_MissReqProp, "IfcElementarySurface.Position");
                ismHalfPlane = null;
                placement = null;
                return false;
            }

            placement = new ImpPlacement(Session);
            placement.SetFromAxis2Placement(axis2Placement);

            var origin = placement.LCS.Origin;
            var normal = placement.LCS.TAxis;
            if (agreementFlag)
                normal = new IsmPoint3D(-normal.X, -normal.Y, -normal.Z);
            ismHalfPlane = new IsmHalfPlaneSpace3D(origin, normal);
            return true;
        }

        /// <summary>
        /// The boundary curve is built with no placement, so it stays in the position's frame and
        /// is flattened to its XY plane before being extruded along the position's axes. Its origin
        /// keeps the position's X and Y but takes Z from the middle of the cut member's bounding
        /// box, converted with Placement.LCS. Without a box it uses the position's Z. Returns null
        /// without a log entry when Position or PolygonalBoundary is missing.
        /// </summary>
        private IsmSpace3D CreatePolygonalBound(IsmObject toCutObject)
        {
            IECInstance posAx = Session.IfcModel.RefMembers.GetSingle(ReprItem, "IfcPolygonalBoundedHalfSpace_Position");
            if (posAx == null)
                return null;
            var curve = Session.IfcModel.RefMembers.GetSingle(ReprItem, "IfcPolygonalBoundedHalfSpace_PolygonalBoundary");
            if (curve == null)
                return null;
            ImpPlacement lcs = new ImpPlacement(Session);
            lcs.SetFromAxis2Placement(posAx);
            ImpCurve impc = new ImpCurve(Session, Representation, curve, null, Precision);
            var ismBoundary = impc.CreateCurve();
            var boundary = ismBoundary.FlattenedToXYPlane();
            var surfBound = new IsmPerimeterSurface2D(boundary);
            IsmPoint3D boundingBoxMiddle;
            var halfSize = GetMaxDistance(toCutObject, out boundingBoxMiddle);
            var middle = boundingBoxMiddle != null ? Placement.LCS.ToLocalCoordinates(boundingBoxMiddle) : lcs.LCS.Origin;
            var originBoundary = new IsmPoint3D(lcs.LCS.Origin.X, lcs.LCS.Origin.Y, middle.Z);
            var csBoundary = new IsmCoordinateSystem3D(originBoundary, lcs.LCS.Axes);
            var solid = new IsmSolidExtrusion3D(
                csBoundary,
                surfBound,
                halfSize,
                IsmExtrusionPlacement.ExtrusionPlacement_BorderedMiddle);
            return solid;
        }

        /// <summary>
        /// Only spanning members supply a box; anything else gives a length of 1 and no middle. The
        /// returned value is the full Z extent: a box from Z 2 to Z 5 gives 3 and a middle Z of
        /// 3.5.
        /// </summary>
        private double GetMaxDistance(IsmObject toCutObject, out IsmPoint3D boundingBoxMiddle)
        {
            boundingBoxMiddle = null;
            var beam = toCutObject as IsmSpanningMember;
            if (beam == null)
                return 1.0;
            var bbox = beam.GetBoundingBox();
            if (bbox == null)
                return 1.0;
            boundingBoxMiddle = new IsmPoint3D(
                (bbox.MinPoint.X + bbox.MaxPoint.X) / 2,
                (bbox.MaxPoint.Y + bbox.MinPoint.Y) / 2,
                (bbox.MaxPoint.Z + bbox.MinPoint.Z) / 2);
            return Math.Abs(bbox.MaxPoint.Z - bbox.MinPoint.Z);
        }

        /// <summary>
        /// The enclosure is a rectangle from (0,0) to (XDim,YDim), extruded by ZDim with
        /// TopBordered placement, with all dimensions defaulting to 0. It uses the plane's axes,
        /// with the origin offset by Corner. Example: XDim 4 and YDim 3 give corners (0,0), (4,0),
        /// (4,3) and (0,3).
        /// </summary>
        private IsmSpace3D CreateBoxBound(ImpPlacement placement)
        {
            IECInstance encl = Session.IfcModel.RefMembers.GetSingle(ReprItem, "IfcBoxedHalfSpace_Enclosure");
            if (encl == null)
            {
                Session.AddLogMessage(ReprItem, Resources.Log_MissReqProp, "IfcBoxedHalfSpace.Enclosure");
                return null;
            }
            IsmPoint3D corner = Session.Units.IsmPoint(encl["Corner"]);
            if (corner == null)
            {
                Session.AddLogMessage(ReprItem, Resources.Log_MissReqProp, "IfcBoundingBox.Corner");
                return null;
            }

            double dimX = Session.Units.Length(encl["XDim"], 0);
            double dimY = Session.Units.Length(encl["YDim"], 0);
            double dimZ = Session.Units.Length(encl["ZDim"], 0);
            var rect = new IsmPolygon2D(new IsmPoint2D[]
                {
                    new IsmPoint2D(0, 0),
                    new IsmPoint2D(dimX, 0),
                    new IsmPoint2D(dimX, dimY),
                    new IsmPoint2D(0, dimY)
                });
            var surface = new IsmPerimeterSurface2D(rect.Perimeter);
            var origin = placement.LCS.Origin;
            origin = origin.Offset(corner);
            var lcs = new IsmCoordinateSystem3D(origin, placement.LCS.Axes);
            var sol = new IsmSolidExtrusion3D(
                lcs,
                surface,
                dimZ,
                IsmExtrusionPlacement.ExtrusionPlacement_TopBordered);
            return sol;
        }
    }
}
