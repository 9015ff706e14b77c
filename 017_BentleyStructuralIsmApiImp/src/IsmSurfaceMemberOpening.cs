using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;

// Local namespace usings
using Api_3_0 = Bentley.Structural.Ism.Api_3_0;
using Api_4_0 = Bentley.Structural.Ism.Api_4_0;
using Api_5_0 = Bentley.Structural.Ism.Api_5_0;

/*--------------------------------------------------------------------------------------+
|                            Bentley.Structural.Ism.ApiImp
+--------------------------------------------------------------------------------------*/
namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// An Opening of a Surface Member, i.e. an area within a Surface Member that is excluded from the normal extent of the Surface Member.
    /// </summary>
    /// <changenote version="1.0.0">
    /// Add distinction from Void opening, which is now a subtype of MassOpening.
    /// </changenote>
    public class IsmSurfaceMemberOpening : IsmSubObject, Api_3_0.IIsmSurfaceMemberOpening, Api_4_0.IIsmSurfaceMemberOpening, Api_5_0.IIsmSurfaceMemberOpening
    {
        #region IsmSurfaceMemberOpening fundamentals

        // The property holder info for the properties managed by this class
        protected static IsmPropertyHolderInfo s_propertyHolderInfo;


        static IsmSurfaceMemberOpening()
        {
            // initialize property holder info for the properties managed by this class
            s_propertyHolderInfo = new IsmPropertyHolderInfo(Api_5_0.IsmObjectType.SurfaceMemberOpening, "IsmSurfaceMemberOpening");
            // The static constructor fills the shared property info once, before any instance is
            // used. InitializeClass exists only to trigger it early.
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }


        /// <summary>
        /// Force initialization of the static fields of this class. No action required -> existence of this member forces initialization
        /// </summary>
        public static void InitializeClass()
        {
        }


        // Intialize a property holder info with properties managed by this class, excluding base classes.
        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            // Base class properties are registered first, then the properties this class adds.
            IsmObject.InitializePropertyHolderInfo(info);

            // requirement changed from Optional to Required at version 1.1.0
            info.AddForwardReferenceProperty("SurfaceMember", Api.V1, Api.V5, typeof(IsmSurfaceMember),
                PropertyEditability.Readable, ReferenceRequirement.Required);

            // added at version 1.0.0
            info.AddSurfaceMemberLocationProperty("Location", Api.V4, Api.V5, typeof(IsmTrimmedSurface3D),
                PropertyGeometryType.Surface3D, PropertyCoordinateSystem.Global, PropertyEditability.Readable | PropertyEditability.Writable, "L");

        }


        // construct
        public IsmSurfaceMemberOpening(IECInstance ecInstance, IsmModel ismModel)
            : base(ecInstance, ismModel)
        {
        }


        // Each level of IsmObject hierarchy implements this to provide its managed properties.
        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            // All instances share this one static holder info.
            return s_propertyHolderInfo;
        }


        // Standard polymorphic initialization of object with pointers to its references created ahead of time.
        public override void InitializeReferences(object[] references)
        {
            // References arrive in a fixed order, with the surface member id first and the surface
            // member object second. Only the object is stored.
            string surfaceMemberId = (string)references[0];
            IsmSurfaceMember surfaceMember = (IsmSurfaceMember)references[1];
            ForceSetProperty("SurfaceMember", surfaceMember);
        }

        #endregion IsmSurfaceMemberOpening fundamentals


        // Return true if object has the required relationships
        public override bool HasRequiredRelationships
        {
            get
            {
                // An opening without a surface member fails the required-relationship check, since
                // SurfaceMember is registered as Required.
                return (SurfaceMember != null);
            }
        }


        // Return string for UI including name and related objects.
        public override string ChangeManagementUiTag(UiTagLength tagLength)
        {
            List<string> tag = new List<string>();

            // The tag is the opening's name followed by the parent's short tag, when a parent
            // exists.
            tag.Add(Name);
            if (this.SurfaceMember != null)
            {
                IsmSurfaceMember surfaceMember = (IsmSurfaceMember)this.SurfaceMember;
                tag.Add(surfaceMember.ChangeManagementUiTagOrUserTypeName(UiTagLength.Short));
            }

            return BuildUiTagFromTagList(tag, tagLength);
        }

        #region Command

        public override bool SupportsCommand(string command, Api apiVersion)
        {
            // This command is only offered through the V1 and V2 command interface. Later API
            // versions call CopyShadowBoundaryPointOrder directly through the interface methods
            // below.
            if (command == "CopyShadowBoundaryPointOrder")
                return apiVersion == Api.V1 || apiVersion == Api.V2;

            return base.SupportsCommand(command, apiVersion);
        }


        protected override object DoCommand(string command, object[] parameters, Api apiVersion)
        {
            if (command == "CopyShadowBoundaryPointOrder")
                return CopyShadowBoundaryPointOrder();

            return base.DoCommand(command, parameters, apiVersion);
        }

        #endregion Command

        /// <summary>
        /// Validity checking does everything the base class does, then also checks:
        /// Boundary present, planar, and (due to current tools restrictions) that it
        /// follows SketchTool orientation rules for lower-left start point and surface orientation.
        /// </summary>
        /// <param name="checkResults">Results accumulated so far for the object. This method adds its results to the list.</param>
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);

            checkResults.CheckNonNull("Boundary.Required", this, PlanarBoundary, "Boundary must be set.");
            checkResults.CheckBoundaryClosed("Boundary.Closed", this, PlanarBoundary, "Boundary must be closed.");
            checkResults.CheckBoundaryPlanar("Boundary.Planar", this, PlanarBoundary, "Boundary must be planar.");
            // The start point must be the min-z point, ties broken by min-y and then min-x, which
            // is what PutBoundaryStartPointInStandardForm produces.
            checkResults.CheckBoundaryStartPoint("Boundary.StartPoint", this, PlanarBoundary, "Boundary must start with min-z, min-y, min-x point.");

            // Direction and plane are checked against the parent surface member's planar boundary,
            // so the opening is judged relative to its parent, not on its own.
            if (SurfaceMember != null)
            {
                checkResults.CheckBoundaryDirectionMatch("Boundary.Direction", this, SurfaceMember.PlanarBoundary, PlanarBoundary, "Boundary direction must match Surface Member Boundary direction.");
                checkResults.CheckBoundaryPlaneMatch("Boundary.Plane", this, SurfaceMember.PlanarBoundary, PlanarBoundary, "Boundary plane must match Surface Member Boundary plane.");
            }
        }


        /// <summary>
        /// Return list of Stories associates with this object. Many objects may be associated with zero stories,
        /// but Surface Members should be associated with exactly one story.
        /// </summary>
        /// <returns></returns>
        public override List<IsmStory> AssociatedStories()
        {
            // Stories come from the parent surface member. Without a parent the result is an empty
            // list, never null.
            IsmSurfaceMember sm = SurfaceMember;
            if (sm != null)
                return sm.AssociatedStories();

            return new List<IsmStory>();
        }


        /// <summary>
        /// Create a polygon from the boundary.
        /// </summary>
        /// <returns></returns>
        public IsmPolygon3D BoundaryPolygon()
        {
            IsmCurve3D boundary = PlanarBoundary;

            // Openings with no planar boundary, whether because Location is null or the surface is
            // curved, give no polygon.
            if (boundary == null)
                return null;

            IsmPolyline3D polyline = boundary.ToDefaultPolyline();
            // The polyline is treated as closed whether or not its last point repeats the first.
            return new IsmPolygon3D(polyline, IsmPolygonCreationFlags.ConsiderPolylineClosed);
        }


        // If geometry is 2D, match boundaryOrientation to a bounds, generally calculated from a bigger object that this object belongs to.
        public void MatchBoundaryOrientation(IsmPoint3D orientation)
        {
            IsmCurve3D boundary = PlanarBoundary;

            if (boundary != null)
            {
                IsmPlane3D openingBoundaryPlane = IsmPlane3D.FitToCurve(boundary);
                // If no plane can be fitted to the boundary, its direction is not changed.
                if (openingBoundaryPlane != null)
                {
                    // The boundary is reversed only when its fitted normal points away from the
                    // given orientation. A dot product of exactly zero, meaning a perpendicular
                    // normal, leaves it as it is.
                    if (openingBoundaryPlane.Normal.DotProduct(orientation) < 0.0)
                        PlanarBoundary = boundary.Reversed();
                }
            }
        }


        // If geometry is 2D, then reverse boundary as necessary to put it into standard form.
        public void PutBoundaryOrientationInStandardForm()
        {
            IsmCurve3D boundary = PlanarBoundary;

            // reverse boundary if it is not in standard form
            if (boundary != null)
            {
                if (!boundary.HasStandardBoundaryDirection())
                    PlanarBoundary = boundary.Reversed();
            }
        }


        // Cyclically permute control points list of Boundary so that its start point begins an external region, hanging down from the top.
        // This achieves a particular standard form for 2D geometry that can be used when geometry is compared to other geometry.
        public void PutBoundaryStartPointInStandardForm()
        {
            IsmCurve3D boundary = PlanarBoundary;

            if (boundary != null)
            {
                // The boundary is rebuilt only when it is not already in standard form, so a call
                // on an already standard boundary does not replace Location.
                if (!boundary.HasStandardBoundaryStartPoint())
                {
                    // put into standard form!
                    int startControlPointIndex = boundary.StandardBoundaryStartPointIndex();
                    SetBoundaryStartControlPoint(startControlPointIndex);
                }
            }
        }


        // Do the work of SetBoundaryStartPoint
        private void SetBoundaryStartControlPoint(int newStartControlPointIndex)
        {
            IsmCurve3D oldBoundary = PlanarBoundary;

            if (oldBoundary != null)
            {
                // The control points are shifted cyclically to the new start index. The point
                // order and the shape stay the same.
                IsmCurve3D newBoundary = oldBoundary.ShiftedToNewStartPoint(newStartControlPointIndex);
                PlanarBoundary = newBoundary;
            }
        }


        /// <summary>
        /// Shift the boundary points so that their order matches the boundary of the shadow object.
        /// </summary>
        /// <returns></returns>
        public bool CopyShadowBoundaryPointOrder()
        {
            // The shadow object is looked up by this opening's own id, so ids must already agree,
            // for example after CopyShadowId.
            IsmSurfaceMemberOpening shadow = Model.FindShadowObject(Id) as IsmSurfaceMemberOpening;

            if (shadow == null)
                return false;

            IsmPolyline3D boundary = PlanarBoundary as IsmPolyline3D;
            IsmPolyline3D shadowBoundary = shadow.PlanarBoundary as IsmPolyline3D;

            // Only polyline boundaries can be reordered. Arcs or other curve types on either side
            // return false.
            if (boundary == null || shadowBoundary == null)
                return false;

            int pointCount = boundary.PointCount;

            // Point counts are compared before unclosing. A mismatch returns false and leaves the
            // boundary untouched, because no cyclic shift can match lists of different length.
            if (pointCount != shadowBoundary.PointCount)
                return false;

            // The shift is found and applied on the unclosed point lists, and the result is closed
            // again afterwards. For a closed square A,B,C,D,A whose shadow starts at C, the new
            // boundary is C,D,A,B,C, so the closing point follows the new start point.
            IsmPolyline3D unclosedBoundary = boundary.Unclosed();
            IsmPolyline3D unclosedShadowBoundary = shadowBoundary.Unclosed();

            int indexShift = unclosedBoundary.BestPointShiftToMatch(unclosedShadowBoundary);

            // A zero shift returns true without assigning PlanarBoundary, so Location is not
            // rebuilt when the order already matches.
            if (indexShift == 0)
                return true;

            unclosedBoundary = unclosedBoundary.ShiftedBy(indexShift);
            PlanarBoundary = unclosedBoundary.Closed();

            return true;
        }


        /// <summary>
        /// Copy shadow id to fix up this's id.
        /// </summary>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public bool CopyShadowId(double tolerance)
        {
            try
            {
                IsmModel shadow = ShadowModel();
                if (shadow == null)
                    return false;

                var surfaceMember = SurfaceMember;
                var curve = PlanarBoundary;

                if (surfaceMember == null || curve == null)
                    return false;

                // The shadow parent is looked up by this opening's parent id, so this only
                // succeeds once the surface member already has the same id in both models.
                IsmSurfaceMember shadowSurfaceMember = shadow.FindSurfaceMember(surfaceMember.Id);
                if (shadowSurfaceMember == null)
                    return false;

                IList<IsmSurfaceMemberOpening> shadowOpenings = shadowSurfaceMember.Openings;

                string shadowOpeningId = null;
                foreach (IsmSurfaceMemberOpening shadowOpening in shadowOpenings)
                {
                    IsmCurve3D shadowOpeningCurve = shadowOpening.PlanarBoundary;
                    // The first shadow opening whose boundary matches within the tolerance wins,
                    // and later matches are ignored. The matching is purely geometric and does not
                    // look at names.
                    if (shadowOpeningCurve != null && shadowOpeningCurve.Equals(curve, 0.0, tolerance))
                    {
                        shadowOpeningId = shadowOpening.Id;
                        break;
                    }
                }

                if (shadowOpeningId == null)
                    return false;

                if (Model.FindObject(shadowOpeningId) != null)
                    return false; // don't do it if the model id change would cause duplicates

                // This is reached only when a matching shadow opening exists and its id is not yet
                // used in this model. An exception thrown here is also caught below and reported
                // as false.
                Model.ChangeObjectIds(this, Id, shadowOpeningId);
            }
            catch (Exception)
            {
                // For any unexpected exception, don't change the id. This operation is not essential. Don't cause trouble.
                return false;
            }

            return true;
        }

        #region public properties

        /// <summary>
        /// Geometry of the opening within the plane of a surface member.
        /// May not be null for stored opening. Geometry may be invalid for stored openings while object is open in its context for editing.
        /// Null for openings that haven't been completed being created.
        /// </summary>
        /// <changenote version="5.0.0.4">
        /// Allow Location to be null, for creating openings need this.
        /// </changenote>
        public IsmTrimmedSurface3D Location
        {
            get
            {
                return (IsmTrimmedSurface3D)GetProperty("Location");
            }

            set
            {
                SetProperty("Location", value);
            }
        }


        /// <summary>
        /// Convenient access to the Boundary property (Boundaries collection first member) of Location.
        /// Boundary, the boundary of the surface area occupied by the opening on the surface member, is planar 2D.
        /// It lies within the 3D boundary of the containing Surface Member. 
        /// 
        /// Defines the location of the opening within the Surface Member's plane.
        /// Coordinates are relative to the Surface Member plane, not the Surface Member's start point.
        /// </summary>
        /// <changenote version="5.0.0.4">
        /// set null Location if passed null planar boundary
        /// </changenote>
        /// <returns></returns>
        public IsmCurve3D PlanarBoundary
        {
            get
            {
                IsmTrimmedSurface3D location = Location;
                if (location == null)
                    return null;

                // A non-planar location yields null here even though Location is set. For curved
                // openings, BoundaryPolygon, the orientation and start point methods and
                // CopyShadowBoundaryPointOrder all see no boundary and do nothing.
                if (!location.Surface.IsPlanar)
                    return null; // planar boundary only makes sense for planar surfaces, otherwise client should access the Boundaries collection directly

                // Only the first boundary of the trimmed surface is exposed. Any further
                // boundaries are neither read nor kept by the setter.
                IsmCurve3D ismPlanarBoundary = location.Boundaries[0];
                return ismPlanarBoundary;
            }

            // Assigning a boundary never edits the existing Location. It wraps the curve in a new
            // trimmed surface and replaces Location as a whole. Null clears Location. Every method
            // here that assigns PlanarBoundary therefore replaces the opening's entire location.
            set
            {
                IsmTrimmedSurface3D newLocation = null;
                if (value != null)
                {
                    newLocation = new IsmTrimmedSurface3D(value);
                }

                Location = newLocation;
            }
        }


        /// <summary>
        /// Surface member that this opening belongs to.
        /// </summary>
        public IsmSurfaceMember SurfaceMember
        {
            get
            {
                return (IsmSurfaceMember)GetProperty("SurfaceMember");
            }

            set
            {
                SetProperty("SurfaceMember", value);
            }
        }
        #endregion public properties


        /// <summary>
        /// Force trimmed surface of opening to be within trimmed surface of surface member.
        /// </summary>
        /// <changenote version="1.2.0.0">
        /// If lies outside its surface, just move it back to the surface's location.
        /// </changenote>
        public void ForceBoundaryToBeInSurfaceMemberSurface()
        {
            IsmSurfaceMember sm = this.SurfaceMember;

            // Missing parent, missing locations or an empty boundary list all make this a no-op
            // rather than an error.
            if (sm == null || sm.Location == null || this.Location == null || this.Location.Boundaries.Length == 0)
                return;

            IsmCurve3D myBoundary = this.Location.Boundaries[0];

            // The branch is chosen by the surface member's surface, not the opening's. The curved
            // branch then handles both a planar opening and a curved opening on a curved parent.
            if (sm.Location.Surface.IsPlanar)
            {
                // planar boundary on planar Surface Member: force boundary onto Surface Member plane

                if (myBoundary == null)
                    return;

                // A surface that reports itself as planar but is not an IsmPlane3D cannot be
                // projected onto, and is left alone.
                IsmPlane3D smPlane = sm.Location.Surface as IsmPlane3D;

                if (smPlane == null)
                    return;

                // The boundary is projected onto the surface member plane along the plane normal.
                // If that gives no curve, the opposite normal is tried. If both give null, the
                // boundary is left unchanged.
                IsmCurve3D newMyBoundary = IsmMath3D.GetCurveProjectionOnPlane(smPlane, myBoundary, smPlane.Normal) ??
                                           IsmMath3D.GetCurveProjectionOnPlane(smPlane, myBoundary, smPlane.Normal.Times(-1.0));

                if (newMyBoundary == null)
                    return;

                PlanarBoundary = newMyBoundary;
            }
            else
            {
                // check that curved surfaces are at matching location, and that this opening is part of Surface Member surface
                IsmSurface3D smSurface = sm.Location.Surface;
                IsmSurface3D myTrimmedSurface = this.Location.Surface;

                if (smSurface == null || myTrimmedSurface == null)
                    return;

                IsmTrimmedSurface3D adjustedTrimmedSurface;

                // A planar opening on a curved surface member gets its location rebuilt by the
                // surface member from the planar boundary.
                if (myTrimmedSurface.IsPlanar)
                {
                    // Opening lies in plane of surface member. Planar boundary does not lie at center of opening.
                    adjustedTrimmedSurface = sm.Location.CreateOpeningLocation(myBoundary);
                }
                else
                {
                    // Opening lies in curved surface of surface member.
                    // Currently can only fix cylindrical and elliptical cylindrical.
                    // Only moves radially toward or away from centerline, so direction depends on this vs. surface member surface size.
                    if (!(smSurface is IsmCylinder3D || smSurface is IsmEllipticalCylinder3D) || !(myTrimmedSurface is IsmCylinder3D || myTrimmedSurface is IsmEllipticalCylinder3D))
                        return;
                    double smCylinderRadius = smSurface is IsmCylinder3D ? (smSurface as IsmCylinder3D).Radius : (smSurface as IsmEllipticalCylinder3D).RAxisRadius;
                    double myCylinderRadius = myTrimmedSurface is IsmCylinder3D ? (myTrimmedSurface as IsmCylinder3D).Radius : (myTrimmedSurface as IsmEllipticalCylinder3D).RAxisRadius;
                    // The difference is signed: with a surface member radius of 5.0 and an opening
                    // radius of 4.8 it is 0.2 and the opening is expanded outward by 0.2; with an
                    // opening radius of 5.3 it is -0.3 and the opening moves inward. For
                    // elliptical cylinders only the R axis radius enters the difference.
                    double outerDistance = smCylinderRadius - myCylinderRadius;
                    adjustedTrimmedSurface = Location.GetExpanded(outerDistance);
                }

                // If no adjusted surface could be made, the current Location is kept.
                if (adjustedTrimmedSurface == null)
                    return;

                Location = adjustedTrimmedSurface;
            }
        }

        #region Api_3_0.IIsmSurfaceMemberOpening
        /// <summary>
        /// Casting property Location to interface
        /// </summary>
        /// <changenote version="1.1.0">
        /// alter to use recommended SC.Cast
        /// </changenote>
        /// <filter doxygen="false"></filter>
        Api_3_0.IIsmCurve3D Api_3_0.IIsmSurfaceMemberOpening.Boundary
        {
            get
            {
                return this.PlanarBoundary;
            }
            set
            {
                // SC.Cast converts the interface curve to the implementation type. Setting through
                // any API version goes through PlanarBoundary, so it also replaces Location.
                this.PlanarBoundary = SC.Cast(value);
            }
        }

        /// <summary>
        /// <para>Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberOpening.CopyShadowId(System.Double tolerance)</para>
        /// </summary>
        /// <filter doxygen="false"></filter>
        bool Api_3_0.IIsmSurfaceMemberOpening.CopyShadowId(double tolerance)
        {
            return this.CopyShadowId(tolerance);
        }

        /// <summary>
        /// Copy Shadow Boundary Point Order
        /// </summary>
        /// <changenote version="1.0.0">
        /// Added for shadow copying algorithm.
        /// </changenote>
        /// <filter doxygen="false"></filter>
        bool Api_3_0.IIsmSurfaceMemberOpening.CopyShadowBoundaryPointOrder()
        {
            return this.CopyShadowBoundaryPointOrder();
        }

        /// <summary>
        /// <para>Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberOpening.ForceBoundaryToBeInSurfaceMemberSurface()</para>
        /// </summary>
        /// <filter doxygen="false"></filter>
        void Api_3_0.IIsmSurfaceMemberOpening.ForceBoundaryToBeInSurfaceMemberSurface()
        {
            this.ForceBoundaryToBeInSurfaceMemberSurface();
        }

        /// <summary>
        /// <para>Bentley.Structural.Ism.Api_3_0.IIsmSurfaceMemberOpening.SurfaceMember</para>
        /// </summary>
        /// <filter doxygen="false"></filter>
        Api_3_0.IIsmSurfaceMember Api_3_0.IIsmSurfaceMemberOpening.SurfaceMember
        {
            get
            {
                return SurfaceMember;
            }
        }
        #endregion Api_3_0.IIsmSurfaceMemberOpening

        #region Api_4_0.IIsmSurfaceMemberOpening

        /// <summary>
        /// <para>Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberOpening.GetPlanarBoundary()</para>
        /// </summary>
        /// <filter doxygen="false"></filter>
        Api_4_0.IIsmCurve3D Api_4_0.IIsmSurfaceMemberOpening.GetPlanarBoundary()
        {
            return PlanarBoundary;
        }

        /// <summary>
        /// <para>Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberOpening.SetPlanarBoundary(Bentley.Structural.Ism.Api_4_0.IIsmCurve3D)</para>
        /// </summary>
        /// <filter doxygen="false"></filter>
        void Api_4_0.IIsmSurfaceMemberOpening.SetPlanarBoundary(Api_4_0.IIsmCurve3D planarBoundary)
        {
            this.PlanarBoundary = SC.Cast(planarBoundary);
        }

        /// <summary>
        /// <para>Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberOpening.Location</para>
        /// </summary>
        /// <filter doxygen="false"></filter>
        Api_4_0.IIsmTrimmedSurface3D Api_4_0.IIsmSurfaceMemberOpening.Location
        {
            get
            {
                return this.Location;
            }
            set
            {
                // Setting Location through the interface replaces the whole trimmed surface,
                // including all boundaries.
                this.Location = SC.Cast(value);
            }
        }

        /// <summary>
        /// <para>Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberOpening.CopyShadowId(System.Double)</para>
        /// </summary>
        /// <filter doxygen="false"></filter>
        bool Api_4_0.IIsmSurfaceMemberOpening.CopyShadowId(double tolerance)
        {
            return CopyShadowId(tolerance);
        }

        /// <summary>
        /// <para>Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberOpening.CopyShadowBoundaryPointOrder()</para>
        /// </summary>
        /// <filter doxygen="false"></filter>
        bool Api_4_0.IIsmSurfaceMemberOpening.CopyShadowBoundaryPointOrder()
        {
            return CopyShadowBoundaryPointOrder();
        }

        /// <summary>
        /// <para>Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberOpening.ForceBoundaryToBeInSurfaceMemberSurface()</para>
        /// </summary>
        /// <filter doxygen="false"></filter>
        void Api_4_0.IIsmSurfaceMemberOpening.ForceBoundaryToBeInSurfaceMemberSurface()
        {
            ForceBoundaryToBeInSurfaceMemberSurface();
        }

        /// <summary>
        /// <para>Bentley.Structural.Ism.Api_4_0.IIsmSurfaceMemberOpening.SurfaceMember</para>
        /// </summary>
        /// <filter doxygen="false"></filter>
        Api_4_0.IIsmSurfaceMember Api_4_0.IIsmSurfaceMemberOpening.SurfaceMember
        {
            get
            {
                return SurfaceMember;
            }
        }

        #endregion Api_4_0.IIsmSurfaceMemberOpening

        #region Api_5_0.IIsmSurfaceMemberOpening

        /// <summary>
        /// <para>Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberOpening.GetPlanarBoundary()</para>
        /// </summary>
        /// <returns>
        /// <para>Bentley.Structural.Ism.Api_5_0.IIsmCurve3D</para>
        /// </returns>
        /// <filter doxygen="false"></filter>
        Api_5_0.IIsmCurve3D Api_5_0.IIsmSurfaceMemberOpening.GetPlanarBoundary()
        {
            return this.PlanarBoundary;
        }

        /// <summary>
        /// <para>Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberOpening.SetPlanarBoundary(Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)</para>
        /// </summary>
        /// <filter doxygen="false"></filter>
        void Api_5_0.IIsmSurfaceMemberOpening.SetPlanarBoundary(Api_5_0.IIsmCurve3D planarBoundary)
        {
            this.PlanarBoundary = SC.Cast(planarBoundary);
        }

        /// <summary>
        /// <para>Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberOpening.Location</para>
        /// </summary>
        /// <returns>
        /// <para>Bentley.Structural.Ism.Api_5_0.IIsmTrimmedSurface3D</para>
        /// </returns>
        /// <filter doxygen="false"></filter>
        Api_5_0.IIsmTrimmedSurface3D Api_5_0.IIsmSurfaceMemberOpening.Location
        {
            get
            {
                return Location;
            }
            set
            {
                this.Location = SC.Cast(value);
            }
        }

        /// <summary>
        /// <para>Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberOpening.CopyShadowId(System.Double)</para>
        /// </summary>
        /// <returns>
        /// <para>System.Boolean</para>
        /// </returns>
        /// <filter doxygen="false"></filter>
        bool Api_5_0.IIsmSurfaceMemberOpening.CopyShadowId(double tolerance)
        {
            return this.CopyShadowId(tolerance);
        }

        /// <summary>
        /// <para>Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberOpening.CopyShadowBoundaryPointOrder()</para>
        /// </summary>
        /// <returns>
        /// <para>System.Boolean</para>
        /// </returns>
        /// <filter doxygen="false"></filter>
        bool Api_5_0.IIsmSurfaceMemberOpening.CopyShadowBoundaryPointOrder()
        {
            return this.CopyShadowBoundaryPointOrder();
        }

        /// <summary>
        /// <para>Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberOpening.ForceBoundaryToBeInSurfaceMemberSurface()</para>
        /// </summary>
        /// <filter doxygen="false"></filter>
        void Api_5_0.IIsmSurfaceMemberOpening.ForceBoundaryToBeInSurfaceMemberSurface()
        {
            this.ForceBoundaryToBeInSurfaceMemberSurface();
        }

        /// <summary>
        /// <para>Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberOpening.SurfaceMember</para>
        /// </summary>
        /// <returns>
        /// <para>Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMember</para>
        /// </returns>
        /// <filter doxygen="false"></filter>
        Api_5_0.IIsmSurfaceMember Api_5_0.IIsmSurfaceMemberOpening.SurfaceMember
        {
            get
            {
                return this.SurfaceMember;
            }
        }

        #endregion Api_5_0.IIsmSurfaceMemberOpening
    }

}
