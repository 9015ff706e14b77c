/*
 * Models one structural surface member, meaning a region bounded by a boundary curve, with its
 * thickness, offset, material, modifiers and openings. A static constructor registers every named
 * property once, and the typed accessors then read and write those names through GetProperty and
 * SetProperty. Location, a trimmed surface, holds the geometry that most operations use:
 * PlanarBoundary, the plane, the boundary polygon, node classification, node alignment,
 * placement-surface shifts and orientation reversal. Shadow-copy methods look up the object with
 * the same Id through Model.FindShadowObject and copy chosen values from it. The version 3, 4 and
 * 5 interface members at the end forward to the public members, so the behavior of each operation
 * lives in one place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.GeometryNET;
using Bentley.Structural.Ism.Api_5_0;
using Api3 = Bentley.Structural.Ism.Api_3_0;
using Api4 = Bentley.Structural.Ism.Api_4_0;

namespace Bentley.Structural.Ism.ApiImp
{
    //! @ingroup ISM_API_IMP
    //! @sa IsmSurfaceMember in API.
    public class IsmSurfaceMember : IsmSpanningMember, IsmSurfaceMemberRegion,
        Api3.IIsmSurfaceMember, Api3.IIsmSurfaceMemberRegion,
        Api4.IIsmSurfaceMember, Api4.IIsmSurfaceMemberRegion,
        IIsmSurfaceMember, IIsmSurfaceMemberRegion
    {
        /// <summary>
        /// Property metadata shared by every instance; it is filled once by the static constructor
        /// and handed out by PropertyHolderInfo().
        /// </summary>
        protected static IsmPropertyHolderInfo s_propertyHolderInfo;

        /// <summary>
        /// An explicit static constructor runs before the first access to any static member, so
        /// even calling the empty InitializeClass guarantees that the property table is built
        /// before it is used.
        /// </summary>
        static IsmSurfaceMember()
        {
            s_propertyHolderInfo = new IsmPropertyHolderInfo(IsmObjectType.SurfaceMember, "IsmSurfaceMember");
            // The table must be complete before any instance reads a property, because every
            // accessor looks its name up here.
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        //! @private
        public static void InitializeClass()
        {
        }

        //! @private
        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            // The base registration runs first, so the inherited properties are in the table
            // before the surface member's own entries and validators are added to it.
            IsmSpanningMember.InitializePropertyHolderInfo(info);

            // Each entry gives the API version range in which the property exists; most span V1 to
            // V5.
            info.AddEcEnumProperty("Use", Api.V1, Api.V5, typeof(IsmSurfaceMemberUse), PropertyEditability.Editable);
            info.AddEcEnumProperty("SystemKind", Api.V1, Api.V5, typeof(IsmSurfaceMemberSystemKind), PropertyEditability.Editable);
            info.AddEcEnumProperty("PlacementSurface", Api.V1, Api.V5, typeof(IsmPlacementSurface), PropertyEditability.Editable);
            // BendingBehavior is registered only from V3, so earlier API versions do not see it.
            info.AddEcEnumProperty("BendingBehavior", Api.V3, Api.V5,
                typeof(IsmSurfaceMemberBendingBehavior), PropertyEditability.Editable);
            info.AddEcDoubleProperty("Offset", Api.V1, Api.V5, PropertyEditability.Editable, "L");
            info.AddEcDoubleProperty("Thickness", Api.V1, Api.V5, PropertyEditability.Editable, "L");
            info.AddEcGeometryProperty("RAxisOrientation", Api.V1, Api.V5, typeof(IsmPoint3D), PropertyGeometryType.Point3D,
                PropertyCoordinateSystem.GlobalVector, PropertyEditability.Editable, null);
            // Location exists only from V4 onward; older clients reach the geometry through the
            // boundary members in the version 3 section instead.
            info.AddSurfaceMemberLocationProperty("Location", Api.V4, Api.V5, typeof(IsmTrimmedSurface3D), PropertyGeometryType.Surface3D,
                PropertyCoordinateSystem.Global, PropertyEditability.Readable | PropertyEditability.Writable, "L");
            // Material is an optional forward reference, so a member may exist without one;
            // StandardsCheck still reports its absence.
            info.AddForwardReferenceProperty("Material", Api.V1, Api.V5, typeof(IsmSurfaceMemberMaterial), PropertyEditability.Editable, ReferenceRequirement.Optional);
            // Modifiers and Openings are reverse references that can only be read: each modifier
            // or opening points at this member, and the list is gathered from those links, not
            // stored here.
            info.AddReverseReferenceListPropertyWithEcClass("Modifiers", Api.V1, Api.V5, "IsmSurfaceMemberModifier_SurfaceMember",
                PropertyEditability.Readable, ReferenceRequirement.Optional, typeof(IsmSurfaceMemberModifier));
            info.AddReverseReferenceListPropertyWithEcClass("Openings", Api.V1, Api.V5, "IsmSurfaceMemberOpening_SurfaceMember",
                PropertyEditability.Readable, ReferenceRequirement.Optional, typeof(IsmSurfaceMemberOpening));
            // The three Auto values are read-only and exist only in V5; UpdateProperties is what
            // writes them.
            info.AddEcDoubleProperty("AutoArea", Api.V5, Api.V5, PropertyEditability.Readable, "L2");
            info.AddEcDoubleProperty("AutoVolume", Api.V5, Api.V5, PropertyEditability.Readable, "L3");
            info.AddEcDoubleProperty("AutoWeight", Api.V5, Api.V5, PropertyEditability.Readable, "M");

            // Validators are attached after all properties are registered, and they guard edits to
            // these three properties.
            info.AddValidator("RAxisOrientation", IsmPropertyValidators.ValidateUnitVector);
            info.AddValidator("Thickness", IsmSurfaceMemberRegionCalcs.ValidateThickness);
            info.AddValidator("Offset", IsmSurfaceMemberRegionCalcs.ValidateOffset);
        }

        /// <summary>
        /// All state lives in the wrapped EC instance; the base class stores the instance and the
        /// model.
        /// </summary>
        public IsmSurfaceMember(IECInstance ecInstance, IsmModel ismModel)
            : base(ecInstance, ismModel)
        {
        }
     
        /// <summary>
        /// Returns the shared static table, so every surface member resolves property names against
        /// the same registrations.
        /// </summary>
        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmObject::ChangeManagementUiTag
        //! @private
        public override string ChangeManagementUiTag(UiTagLength tagLength)
        {
            // The tag is assembled from optional parts in a fixed order (name, use, thickness with
            // units, material tag), and any part whose value is missing is skipped.
            List<string> tags = new List<string>();

            tags.Add(this.Name);

            // The Use part is added only when that property is defined, so members without a Use
            // contribute no empty part.
            if (IsPropertyDefined("Use"))
            {
                tags.Add(GetUserValueString("Use"));
            }

            // Thickness is printed with at most four decimal digits and its user units appended,
            // as in a value followed by a space and a unit label.
            if (this.Thickness != null)
            {
                const int DecimalDigits = 4;
                IsmPropertyInfo info = this.PropertyInfo("Thickness");
                tags.Add(info.GetSimplifiedUserValueString(this, DecimalDigits) + " " + info.UserUnits);
            }

            // The material part uses the short form, which keeps the combined tag compact.
            if (this.Material != null)
            {
                IsmMaterial mat = this.Material as IsmMaterial;
                tags.Add(mat.ChangeManagementUiTagOrUserTypeName(UiTagLength.Short));
            }

            // The collected parts are joined according to the requested tag length.
            return BuildUiTagFromTagList(tags, tagLength);
        }

        //! @private
        protected override object DoCommand(string command, object[] parameters, Api apiVersion)
        {
            // No extra commands are added at this level; both command methods defer wholly to the
            // base class.
            return base.DoCommand(command, parameters, apiVersion);
        }

        //! @private
        public override bool SupportsCommand(string command, Api apiVersion)
        {
            return base.SupportsCommand(command, apiVersion);
        }

        //! @sa IIsmObject::StandardsCheck
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            // Inherited checks run first, so their results come before the surface-member rules.
            base.StandardsCheck(checkResults);

            // All five boundary checks look at PlanarBoundary, which is null when Location is
            // missing or not planar, so a non-planar member fails the Required check.
            checkResults.CheckNonNull("Boundary.Required", this, PlanarBoundary, "Boundary must be set.");
            checkResults.CheckBoundaryClosed("Boundary.Closed", this, PlanarBoundary, "Boundary must be closed.");
            checkResults.CheckBoundaryPlanar("Boundary.Planar", this, PlanarBoundary, "Boundary must be planar.");
            checkResults.CheckBoundaryStartPoint("Boundary.StartPoint", this, PlanarBoundary, "Boundary must start with min-z, min-y, min-x point.");
            checkResults.CheckBoundaryDirection("Boundary.Direction", this, PlanarBoundary, "Boundary must have standard orientation.");
            
            // RAxisOrientation must be a unit vector that lies in the boundary plane;
            // AxesOrientation depends on both rules.
            checkResults.CheckNonNull("PlacementSurface.Required", this, PlacementSurface, "PlacementSurface must be set.");
            checkResults.CheckUnitVector("RAxisOrientation.UnitVector", this, RAxisOrientation, "RAxisOrientation must be unit vector.");
            checkResults.CheckVectorInBoundaryPlane("RAxisOrientation.InBoundaryPlane", this, RAxisOrientation, PlanarBoundary, "RAxisOrientation must be in Boundary plane.");

            // Exactly one of the two thickness checks below runs: without a material, or with a
            // material that does not include thickness, Thickness is required; with a material
            // that includes thickness, Thickness must be absent.
            IsmSurfaceMemberMaterial mat = this.Material;
            if (mat == null || !mat.IncludesThickness)
            {
                checkResults.CheckNonNull("Thickness.Required", this, Thickness, "Thickness must be set.");
            }
            if (mat != null && mat.IncludesThickness)
            {
                checkResults.CheckNull("Thickness.NotRequired", this, Thickness, "Thickness should not be set as thickness is implied by material.");
            }

            // The lower bound double.Epsilon is the smallest positive double, so a Thickness of
            // 0.0 fails while any positive value passes; the message says this applies only when
            // Thickness is set.
            checkResults.CheckRange("Thickness.GreaterThanZero", this, Thickness, double.Epsilon, double.MaxValue,
                "Thickness (if set) should be greater than zero.");

            // This runs even when the thickness checks above already used a null material, so a
            // missing material is reported under its own key.
            checkResults.CheckNonNull("Material.Required", this, Material, "Material must be set.");
        }

        //! @sa IIsmObject::AssignToSubStructure
        public override void AssignToSubStructure(IsmSubStructure ismSubStructure)
        {
            // The base call handles the member itself; the related objects below are then placed
            // in the same substructure.
            base.AssignToSubStructure(ismSubStructure);

            if (this.Material != null)
            {
                // The underlying RealMaterial is assigned rather than the surface material
                // wrapper.
                AssignToSubStructure(ismSubStructure, this.Material.RealMaterial);
            }

            // Modifiers and openings follow their parent member into the substructure.
            AssignToSubStructure(ismSubStructure, this.Modifiers);
            AssignToSubStructure(ismSubStructure, this.Openings);
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::AxesOrientation
        //! @private
        public override IsmAxesOrientation3D AxesOrientation()
        {
            // Check RAxisOrientation.

            IsmPoint3D xAxis = this.RAxisOrientation;
            // A missing or zero-length R axis gives no orientation, since a direction cannot be
            // normalized from it.
            if (xAxis == null || xAxis.Magnitude() == 0.0)
            {
                return null;
            }
            // Normalizing first makes the dot product below equal the cosine of the angle between
            // the axis and the normal.
            xAxis = xAxis.UnitVector();

            // Get surface member surface normal.

            IsmPlane3D surfaceMemberPlane = GetPlane();
            // Without a plane there is no normal to build the Z axis from, so no orientation is
            // returned.
            if (surfaceMemberPlane == null)
            {
                return null;
            }
            // The plane normal becomes the local Z axis.
            IsmPoint3D zAxis = surfaceMemberPlane.Normal;

            // Check RAxisOrientation is close to being perpendicular to surface member normal.

            const double RAxisVariationLimit = 0.1;
            // The axis must be nearly perpendicular to the normal: |cos| ≤ 0.1 allows a tilt of
            // about 5.7 degrees out of the plane. Example: for the unit axis of (1, 0, 0.05) with
            // normal (0, 0, 1), the dot product is about 0.05, so it passes and is then projected
            // into the plane.
            if (Math.Abs(zAxis.DotProduct(xAxis)) > RAxisVariationLimit)
            {
                return null;
            }

            // Try to adjust RAxisOrientation to force it to be perpendicular.

            xAxis = IsmMath3D.ForcedUnitVectorPerpendicular(zAxis, xAxis);

            // Z × X gives a Y axis that completes a right-handed frame, so the result is
            // orthonormal once X has been forced perpendicular.
            IsmPoint3D yAxis = zAxis.CrossProduct(xAxis);

            return new IsmAxesOrientation3D(xAxis, yAxis);
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::BendingBehavior
        public IsmSurfaceMemberBendingBehavior? BendingBehavior
        {
            // Reads the nullable enum from the property store; null means it was never set.
            get { return (IsmSurfaceMemberBendingBehavior?) this.GetProperty("BendingBehavior"); }
            set { this.SetProperty("BendingBehavior", value); }
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::CopyCompatibleShadowBendingBehavior
        public bool CopyCompatibleShadowBendingBehavior()
        {
            // The shadow object is cast to a surface member before it is handed to the shared
            // region logic.
            return IsmSurfaceMemberRegionCalcs.CopyCompatibleShadowBendingBehavior(this, (IsmSurfaceMember) this.ShadowObject());
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::PutInStandardForm
        private void PutInStandardForm()
        {
            // The member's own boundary is put in standard form first, so the plane fitted from it
            // below reflects its final orientation.
            IsmSurfaceMemberRegionCalcs.PutBoundaryOrientationInStandardForm(this);
            IsmSurfaceMemberRegionCalcs.PutBoundaryStartPointInStandardForm(this);
            IsmSurfaceMemberRegionCalcs.PutRAxisInStandardForm(this);

            // The normal of the member's plane becomes the orientation that every modifier and
            // opening is made to match, so all regions face the same way.
            IsmPoint3D preferredOrientation = null;
            IsmCurve3D boundary = this.PlanarBoundary;
            if (boundary != null)
            {
                // A plane is fitted only when a planar boundary exists; otherwise
                // preferredOrientation stays null and each child falls back to its own standard
                // form.
                IsmPlane3D plane = IsmPlane3D.FitToCurve(boundary);
                if (plane != null)
                {
                    preferredOrientation = plane.Normal;
                }
            }

            // Modifiers get the same three normalizations as the member, except that their
            // orientation is matched to the member's plane normal whenever one is available.
            foreach (IsmSurfaceMemberModifier modifier in this.Modifiers)
            {
                if (preferredOrientation != null)
                {
                    IsmSurfaceMemberRegionCalcs.MatchBoundaryOrientation(modifier, preferredOrientation);
                }
                else
                {
                    IsmSurfaceMemberRegionCalcs.PutBoundaryOrientationInStandardForm(modifier);
                }
                IsmSurfaceMemberRegionCalcs.PutBoundaryStartPointInStandardForm(modifier);
                IsmSurfaceMemberRegionCalcs.PutRAxisInStandardForm(modifier);
            }

            // Openings are given orientation and start point only; they have no R axis step.
            foreach (IsmSurfaceMemberOpening opening in this.Openings)
            {
                if (preferredOrientation != null)
                {
                    opening.MatchBoundaryOrientation(preferredOrientation);
                }
                else
                {
                    opening.PutBoundaryOrientationInStandardForm();
                }
                opening.PutBoundaryStartPointInStandardForm();
            }
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::NodeClosestMemberLocations
        private List<IsmPoint3D> NodeClosestMemberLocations(List<IsmNode> nodes)
        {
            // Without a boundary polygon there is nothing to project onto, so null is returned
            // instead of a list.
            IsmPolygon3D boundaryPolygon = BoundaryPolygon();
            if (boundaryPolygon == null)
            {
                return null;
            }

            // The result lists line up with the input by index: entry i belongs to nodes[i].
            List<IsmPoint3D> closestLocations = new List<IsmPoint3D>();

            int nodeCount = nodes.Count;
            for (int i = 0; i < nodeCount; i++)
            {
                IsmNode node = nodes[i];

                IsmPoint3D location = node.Location;
                // A node without a location keeps its slot as null, so the indexes stay aligned
                // for CornerNodes.
                if (location == null)
                {
                    closestLocations.Add(null);
                    continue;
                }

                // Each location is replaced by the nearest point on the boundary polygon.
                IsmPoint3D closestLocation = boundaryPolygon.ClosestPoint(location);
                closestLocations.Add(closestLocation);
            }

            return closestLocations;
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::IsCornerNode
        public bool? IsCornerNode(IsmNode node, double tolerance)
        {
            // Null means the question cannot be answered: no node, no location, or a node that is
            // not attached to this member.
            if (node == null || node.Location == null || !node.Members.Contains(this))
            {
                return null;
            }

            // Corner detection is the full CornerNodes search, so the answer depends on the same
            // tolerance and the same vertex matching.
            List<IsmNode> cornerNodes = this.CornerNodes(tolerance);
            if (cornerNodes == null)
            {
                return null;
            }

            // Null slots in the corner list never match, because node is non-null by this point.
            return cornerNodes.Contains(node);
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::IsEdgeNode
        public bool? IsEdgeNode(IsmNode node, double cornerTolerance, double edgeTolerance)
        {
            // The same preconditions as IsCornerNode apply, and they are checked here as well so
            // that an invalid node returns null right away.
            if (node == null || node.Location == null || !node.Members.Contains(this))
            {
                return null;
            }

            // Corners are ruled out first, so a node can be a corner or an edge node but never
            // both.
            bool? isCorner = IsCornerNode(node, cornerTolerance);
            if (isCorner == null)
            {
                return null;
            }
            // A corner node is reported as not an edge node.
            if ((bool) isCorner)
            {
                return false;
            }

            // The polygon is needed again to measure how far the node lies from an edge.
            IsmPolygon3D boundaryPolygon = BoundaryPolygon();
            if (boundaryPolygon == null)
            {
                return null;
            }

            // The node must also appear in this member's own node list, not only list this member
            // among its members.
            List<IsmNode> allNodes = this.Nodes;
            if (!allNodes.Contains(node))
            {
                return null;
            }

            IsmPoint3D location = node.Location;
            if (location == null)
            {
                return false;
            }

            // The node's location is first projected onto the boundary polygon.
            IsmPoint3D closestLocation = boundaryPolygon.ClosestPoint(location);

            // From that projected point, the nearest point on the polygon's edges is found.
            IsmPoint3D closestEdgeLocation = boundaryPolygon.ClosestEdgePoint(closestLocation);

            // The inclusive test `≤ edgeTolerance` decides the result. Example: with an
            // edgeTolerance of 0.01, a gap of 0.004 returns true and a gap of 0.02 returns false.
            return closestLocation.Distance(closestEdgeLocation) <= edgeTolerance;
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::IsInteriorNode
        public bool? IsInteriorNode(IsmNode node, double cornerTolerance, double edgeTolerance)
        {
            // Interior means attached, not a corner and not an edge; any step that cannot decide
            // returns null.
            if (node == null || node.Location == null || !node.Members.Contains(this))
            {
                return null;
            }

            // The corner test runs here, and IsEdgeNode below runs it again with the same
            // tolerance, so both results agree.
            bool? isCorner = IsCornerNode(node, cornerTolerance);
            if (isCorner == null)
            {
                return null;
            }
            if ((bool) isCorner)
            {
                return false;
            }

            // Edge classification uses both tolerances, the corner tolerance only to rule out
            // corners again.
            bool? isEdge = IsEdgeNode(node, cornerTolerance, edgeTolerance);
            if (isEdge == null)
            {
                return null;
            }
            if ((bool) isEdge)
            {
                return false;
            }

            // Reached only when both tests gave a definite false.
            return true;
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::CornerNodes
        public List<IsmNode> CornerNodes(double tolerance)
        {
            // With no boundary polygon, corners cannot be defined, so null is returned and the
            // callers turn that into null.
            IsmPolygon3D boundaryPolygon = BoundaryPolygon();
            if (boundaryPolygon == null)
            {
                return null;
            }

            // The node list and the projected locations are indexed together, so they must come
            // from the same call.
            List<IsmNode> allNodes = this.Nodes;
            int nodeCount = allNodes.Count;

            // Each node is projected onto the boundary first, so nodes slightly off the boundary
            // plane can still match a vertex.
            List<IsmPoint3D> closestLocations = NodeClosestMemberLocations(allNodes);

            int boundaryVertexCount = boundaryPolygon.PointCount;
            // The result has one slot for each boundary vertex, in vertex order, and a slot stays
            // null when no node lies close enough to that vertex.
            List<IsmNode> result = new List<IsmNode>(boundaryVertexCount);

            // Look for node closest to each location on boundary.

            for (int boundaryVertexIndex = 0; boundaryVertexIndex < boundaryVertexCount; boundaryVertexIndex++)
            {
                // Each vertex of the polygon is a candidate corner position.
                IsmPoint3D boundaryPoint = boundaryPolygon.Point(boundaryVertexIndex);

                // A placeholder is added first so that result[boundaryVertexIndex] can be assigned
                // after the search.
                result.Add(null);

                // closestDistance starts at double.MaxValue so that the first node within
                // tolerance always becomes the candidate.
                IsmNode closestNode = null;
                double closestDistance = double.MaxValue;

                for (int nodeIndex = 0; nodeIndex < nodeCount; nodeIndex++)
                {
                    IsmPoint3D closestMemberLocation = closestLocations[nodeIndex];

                    // Nodes without a location, and nodes already taken by an earlier vertex, have
                    // null entries and are skipped.
                    if (closestMemberLocation != null)
                    {
                        double distance = closestMemberLocation.Distance(boundaryPoint);

                        // Both conditions must hold: strictly inside the tolerance, and closer
                        // than the best so far. Example: with a tolerance of 0.01, projected
                        // points at 0.004 and 0.002 from the vertex pick the node at 0.002.
                        if (distance < tolerance && distance < closestDistance)
                        {
                            closestNode = allNodes[nodeIndex];
                            closestDistance = distance;
                            // The entry is cleared as soon as the node becomes the current
                            // candidate, so that node is left out of the search for later
                            // vertices.
                            closestLocations[nodeIndex] = null;
                        }
                    }

                }

                // The winning node, or null, fills the slot reserved for this vertex.
                result[boundaryVertexIndex] = closestNode;
            }

            return result;
        }

        //! @sa IIsmSurfaceMember::AlignNodes
        public bool AlignNodes()
        {
            // Every node of the member is marked alignable; the overload below checks only whether
            // a key is present, so the stored value 1 is not used.
            Dictionary<IsmNode, int> alignableNodes = new Dictionary<IsmNode, int>();

            foreach (IsmNode node in this.Nodes)
            {
                alignableNodes[node] = 1;
            }

            // The total distance moved is collected in a local and then discarded; callers of this
            // overload learn only success or failure.
            double zero = 0.0;
            return AlignNodes(alignableNodes, ref zero);
        }

        //! @sa IIsmSurfaceMember::AlignNodes(nodes, ref totalDistanceMoved)
        public bool AlignNodes(Dictionary<IsmNode, int> alignableNodes, ref double totalDistanceMoved)
        {
            // The total is reset first, so the value a caller passes in is overwritten, not added
            // to.
            totalDistanceMoved = 0.0;

            // All nodes of the member are used below: every location shapes the planar fit, but
            // only alignable nodes are moved.
            List<IsmNode> nodes = this.Nodes;
            if (nodes == null)
            {
                return false;
            }

            IsmSurface3D targetSurface;

            // A planar member is aligned to a plane fitted through its own node locations, not to
            // the stored Location surface.
            if (this.IsPlanar)
            {
                // Fit target plane reference to points.

                if (nodes.Count < 3)
                {
                    // At least three points are needed to define a plane.
                    return false;
                }

                // One location without a position aborts the whole alignment before any node is
                // moved, so a failure leaves the nodes unchanged.
                List<IsmPoint3D> locations = new List<IsmPoint3D>(nodes.Count);
                foreach (IsmNode node in nodes)
                {
                    IsmPoint3D location = node.Location;
                    if (location == null)
                    {
                        return false;
                    }
                    locations.Add(location);
                }

                // The fit can fail, for example for collinear points, and then nothing is moved.
                targetSurface = IsmPlane3D.FitToPoints(locations);
                if (targetSurface == null)
                {
                    return false;
                }
            }
            else
            {
                // Use surface reference as target.

                if (this.Location == null)
                {
                    // A curved member needs its stored surface, so a missing Location ends the
                    // call with false.
                    return false;
                }
                // For a curved member, the target is the stored surface itself.
                targetSurface = this.Location.Surface;
            }

            // Move non-conforming nodes to target surface.

            foreach (IsmNode node in nodes)
            {
                // Nodes that are not in the dictionary keep their position, though on a planar
                // member they still helped fit the plane.
                if (alignableNodes.ContainsKey(node))
                {
                    IsmPoint3D location = node.Location;
                    if (location != null)
                    {
                        // Each alignable node moves to the nearest point on the target surface.
                        IsmPoint3D target = targetSurface.ClosestPoint(location);
                        // The distance moved is added up. Example: nodes 0.02 and 0.01 off the
                        // plane add 0.03 to totalDistanceMoved.
                        totalDistanceMoved += location.Distance(target);
                        // The node's location is overwritten in place, and every other member
                        // sharing this node sees the move.
                        node.Location = target;
                    }
                }
            }

            // True means a target surface was found; it does not say that any node actually moved.
            return true;
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmObject::UpdateProperties
        public override bool UpdateProperties()
        {
            // Base updates run first, and their result is combined with the surface-member updates
            // below.
            bool wasUpdated = base.UpdateProperties();

            // One summary object serves the area, volume and weight calculations, so the geometry
            // is evaluated once for all three.
            IsmSurfaceMemberSummary summary = new IsmSurfaceMemberSummary(this);

            double? area = CalculateArea(summary);
            // `|=` is not short-circuiting, so every Auto value is compared and possibly written
            // even after an earlier one has changed; the tolerances differ per value (1e-6 for
            // area, 1e-9 for volume, 1e-3 for weight).
            wasUpdated |= CompareAndUpdateAutoDoubleProperty(this.AutoArea, area, "AutoArea", 0, 1.0e-6);

            double? volume = CalculateVolume(summary);
            wasUpdated |= CompareAndUpdateAutoDoubleProperty(this.AutoVolume, volume, "AutoVolume", 0, 1.0e-9);

            double? weight = CalculateWeight(summary);
            wasUpdated |= CompareAndUpdateAutoDoubleProperty(this.AutoWeight, weight, "AutoWeight", 0, 1.0e-3);

            // The navigator transparency is refreshed the same way, under its own property name.
            double? nvtrn = CalculateNavigatorTransparency();
            wasUpdated |= CompareAndUpdateAutoDoubleProperty(this.NavigatorTransparency, nvtrn, "AutoNavigatorTransparency", 0, 1.0e-3);

            return wasUpdated;
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::CalculateArea
        public double? CalculateArea(IsmSurfaceMemberSummary summary)
        {
            // The summary argument is validated before any of its members are read.
            IsmExceptionHelper.CheckForNullArgument(summary, "summary");
            // An invalid summary gives null, meaning the value cannot be computed.
            if (!summary.IsValid)
            {
                return null;
            }

            // Area comes straight from the summary's total.
            return summary.TotalArea();
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::CalculateVolume
        public double? CalculateVolume(IsmSurfaceMemberSummary summary)
        {
            // The same validation pattern as CalculateArea applies, returning null for an invalid
            // summary.
            IsmExceptionHelper.CheckForNullArgument(summary, "summary");
            if (!summary.IsValid)
            {
                return null;
            }

            return summary.TotalVolume();
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::CalculateWeight
        public double? CalculateWeight(IsmSurfaceMemberSummary summary)
        {
            // The weight follows the same null-on-invalid pattern.
            IsmExceptionHelper.CheckForNullArgument(summary, "summary");
            if (!summary.IsValid)
            {
                return null;
            }

            return summary.TotalWeight();
        }

        /// <summary>
        /// A constant 0.5 is returned no matter what state the member is in.
        /// </summary>
        public double? CalculateNavigatorTransparency()
        {
            // New objects get 50% alpha for nvtrn.
            return 0.5;
        }

        //! @sa IIsmSurfaceMember::SetUseBasedOnBoundary
        public bool SetUseBasedOnBoundary()
        {
            // An existing Use is never overwritten; the method returns false and leaves it as it
            // is.
            if (this.Use != null)
            {
                return false;
            }

            // The Use is chosen from the tilt of the member's plane, so no plane means no
            // decision.
            IsmPlane3D plane = GetPlane();
            if (plane == null)
            {
                return false;
            }

            // |Nz| is the cosine of the angle between the plane normal and the global Z axis.
            double zComponent = Math.Abs(plane.Normal.Z);
            // sqrt(1 − Nz²) is the sine of that angle, that is, the plane's tilt away from
            // horizontal. Example: normal (0, 0, 1) gives 0, a horizontal plane; normal (0.6, 0,
            // 0.8) gives 0.6.
            double xyComponent = Math.Sqrt(1.0 - zComponent*zComponent);

            // A sine below 0.42, a tilt under about 25 degrees, counts as floor or roof; the
            // example normal (0, 0, 1) lands here.
            if (xyComponent < 0.42) // approx 25 degrees onto plane.
            {
                this.Use = IsmSurfaceMemberUse.FloorAndRoof;
            }
            else if (xyComponent < 0.87) // approx 60 degrees onto plane.
            {
                // Every tilt of about 25 degrees or more ends as Wall, whichever of the two
                // branches is taken; the example normal (0.6, 0, 0.8) lands here.
                this.Use = IsmSurfaceMemberUse.Wall;
            }
            else
            {
                this.Use = IsmSurfaceMemberUse.Wall;
            }

            return true;
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::AddModifier
        public IsmSurfaceMemberModifier AddModifier(string id)
        {
            // A null id is replaced by a generated one, so callers may leave the id out.
            if (id == null)
            {
                id = IsmIdGenerator.GenerateRegularId();
            }

            // The model creates the sub-object from the id and this parent, which links the new
            // modifier to this member.
            object[] parameters = { id, this };
            IsmSurfaceMemberModifier modifier =
                (IsmSurfaceMemberModifier) this.Model.AddSubObject(IsmObjectType.SurfaceMemberModifier, parameters);

            return modifier;
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::AddOpening
        public IsmSurfaceMemberOpening AddOpening(string id)
        {
            // Openings are created the same way as modifiers, with a generated id when none is
            // given.
            if (id == null)
            {
                id = IsmIdGenerator.GenerateRegularId();
            }

            object[] parameters = { id, this };
            IsmSurfaceMemberOpening opening =
                (IsmSurfaceMemberOpening) this.Model.AddSubObject(IsmObjectType.SurfaceMemberOpening, parameters);

            return opening;
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::SystemKind
        public IsmSurfaceMemberSystemKind? SystemKind
        {
            get { return (IsmSurfaceMemberSystemKind?) this.GetProperty("SystemKind"); }
            set { this.SetProperty("SystemKind", value); }
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::IsBaseSurfacePlanar
        public bool IsBaseSurfacePlanar()
        {
            // PlanarBoundary is null for a non-planar Location, so a curved member returns false
            // here without any planarity test.
            IsmCurve3D curve = PlanarBoundary;
            if (curve == null)
            {
                return false;
            }
            // The boundary curve is tested against the shared planar tolerance.
            return curve.IsPlanar(IsmTolerances.PlanarToleranceInApiUnits);
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::Modifiers
        public List<IsmSurfaceMemberModifier> Modifiers
        {
            // The list is built from the reverse references, that is, from the modifiers that
            // point at this member.
            get { return this.GetNeverNullListProperty<IsmSurfaceMemberModifier>("Modifiers"); }
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::AllRegions
        public List<IsmSurfaceMemberRegion> AllRegions
        {
            get
            {
                // The member itself always comes first, followed by its modifiers; openings are
                // not regions and are left out.
                List<IsmSurfaceMemberRegion> allRegions = new List<IsmSurfaceMemberRegion>();
                allRegions.Add(this);

                // The null check keeps the loop skipped if no list is returned.
                IEnumerable<IsmSurfaceMemberModifier> modifiers = this.Modifiers;
                if (modifiers != null)
                {
                    foreach (IsmSurfaceMemberModifier modifier in modifiers)
                    {
                        allRegions.Add(modifier);
                    }
                }

                return allRegions;
            }
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::Openings
        public List<IsmSurfaceMemberOpening> Openings
        {
            get { return this.GetNeverNullListProperty<IsmSurfaceMemberOpening>("Openings"); }
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::Use
        public IsmSurfaceMemberUse? Use
        {
            get { return (IsmSurfaceMemberUse?) this.GetProperty("Use"); }
            set { this.SetProperty("Use", value); }
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::SetUniformMaterial
        public void SetUniformMaterial(IsmSurfaceMemberMaterial material)
        {
            // The member's own material is set first, and then each modifier gets the same
            // reference.
            this.Material = material;

            IEnumerable<IsmSurfaceMemberModifier> modifiers = this.Modifiers;
            if (modifiers != null)
            {
                foreach (IsmSurfaceMemberModifier modifier in modifiers)
                {
                    modifier.Material = material;
                }
            }
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::HasUniformMaterial
        public bool HasUniformMaterial
        {
            get
            {
                // With no modifiers the result is true, even when Material is null.
                IsmSurfaceMemberMaterial material = this.Material;

                IEnumerable<IsmSurfaceMemberModifier> modifiers = this.Modifiers;
                if (modifiers != null)
                {
                    foreach (IsmSurfaceMemberModifier modifier in modifiers)
                    {
                        // Each modifier's material is compared to the member's with `!=`; one
                        // difference makes the member non-uniform.
                        if (modifier.Material != material)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::HasSolidMaterial
        public bool HasSolidMaterial
        {
            get
            {
                // A member without a material is not solid.
                IsmSurfaceMemberMaterial mat = this.Material;
                if (mat == null)
                {
                    return false;
                }
                return mat.IsSolidMaterial;
            }
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::CopyCompatibleShadowSystemKind
        public bool CopyCompatibleShadowSystemKind()
        {
            // The shadow is the object with the same Id in the shadow model; a missing shadow or
            // one of another type ends the call.
            IsmSurfaceMember shadowObject = Model.FindShadowObject(Id) as IsmSurfaceMember;
            if (shadowObject == null)
            {
                return false;
            }

            // With no system kind on the shadow, there is nothing to copy.
            IsmSurfaceMemberSystemKind? shadowSystemKind = shadowObject.SystemKind;
            if (shadowSystemKind == null)
            {
                return false;
            }

            // An unset kind on this member is always compatible, so the shadow's value is taken as
            // it is.
            IsmSurfaceMemberSystemKind? mySystemKind = this.SystemKind;
            if (mySystemKind == null)
            {
                this.SystemKind = shadowSystemKind;
                return true;
            }

            // Compatibility is judged on enum member names, not on numeric values.
            Type enumType = typeof(IsmSurfaceMemberSystemKind);
            string myName = Enum.GetName(enumType, mySystemKind);
            string shadowName = Enum.GetName(enumType, shadowSystemKind);

            // A trailing "Unspecified" is removed, so a general kind matches any more specific
            // kind that shares its prefix. Example: a name "XUnspecified" becomes "X", and a
            // shadow named "XBeam" or plain "X" is then accepted.
            const string unspecifiedSuffix = "Unspecified";
            if (myName.EndsWith(unspecifiedSuffix))
            {
                myName = myName.Substring(0, myName.Length - unspecifiedSuffix.Length);
            }

            // An identical name also passes this prefix test, in which case the same value is
            // written back and true is returned.
            if (shadowName.StartsWith(myName))
            {
                this.SystemKind = shadowSystemKind;
                return true;
            }

            // A shadow kind with a different prefix is left alone.
            return false;
        }

        //! @sa Bentley::Structural::Struct::Ism::Api_5_0::IIsmSurfaceMember::SetPlacementSurfaceAndAdjustAll
        public bool SetPlacementSurfaceAndAdjustAll(IsmPlacementSurface placementSurface)
        {
            // Both the geometry and the current placement are needed to work out the shift, so
            // either missing returns false without changes.
            IsmPlacementSurface? oldPlacementSurface = this.PlacementSurface;

            if (this.Location == null || oldPlacementSurface == null)
            {
                return false;
            }

            // Keeping the same placement needs no geometry change and counts as success.
            if (oldPlacementSurface == placementSurface)
            {
                return true;
            }

            // Calculate offset to adjust by, preserving 3D extent.

            double thickness = this.Thickness ?? 0.0;
            // Missing offset or thickness values are treated as 0.0 in the arithmetic.
            double offset = this.Offset ?? 0.0;

            // The factor depends only on the old and new placement kinds.
            double factor = IsmSurfaceMemberRegionCalcs.CalcOffsetFactor((IsmPlacementSurface) oldPlacementSurface, placementSurface);

            // The whole current offset is folded into the geometry, together with the share of
            // thickness that the placement change moves. Example: with an offset of 0.1, a
            // thickness of 0.3 and a factor of 0.5, the adjustment is 0.1 + 0.15 = 0.25.
            double adjustment = offset + thickness*factor;

            // Calculate new region.

            if (this.IsPlanar)
            {
                // A planar member is moved by translating its boundary along the plane normal.
                IsmCurve3D boundary = this.PlanarBoundary;
                IsmPlane3D plane = this.Location.Surface as IsmPlane3D;

                if (boundary == null || plane == null)
                {
                    return false;
                }

                // The shift is the normal scaled by the adjustment, so its sign decides which side
                // the boundary moves to.
                IsmPoint3D normal = plane.Normal;
                // With the example adjustment of 0.25 and normal (0, 0, 1), the translation is (0,
                // 0, 0.25).
                IsmPoint3D translation = normal.Times(adjustment);
                IsmCurve3D adjustedBoundary = boundary.Offset(translation);
                this.PlanarBoundary = adjustedBoundary;
            }
            else
            {
                // A curved member is expanded by the adjustment instead of being translated, and
                // if that fails nothing has been changed yet.
                IsmTrimmedSurface3D expandedLocation = this.Location.GetExpanded(adjustment);
                if (expandedLocation == null)
                {
                    return false;
                }
                this.Location = expandedLocation;
            }
            
            // Offset is reset to zero because its amount is now part of the geometry; keeping it
            // would apply it twice.
            this.Offset = 0.0;
            this.PlacementSurface = placementSurface;

            // Modifiers and openings are moved back into the member's new surface after the member
            // has moved.
            foreach (IsmSurfaceMemberModifier modifier in this.Modifiers)
            {
                modifier.ForceBoundaryToBeInSurfaceMemberSurface();
            }

            foreach (IsmSurfaceMemberOpening opening in this.Openings)
            {
                opening.ForceBoundaryToBeInSurfaceMemberSurface();
            }

            return true;
        }

        //! @sa Bentley::Structural::Struct::Ism::Api_5_0::IIsmSurfaceMember::CopyShadowPlacementSurfaceAndAdjustAll
        public bool CopyShadowPlacementSurfaceAndAdjustAll()
        {
            // The shadow is found by Id; without it, or without a placement on it, nothing
            // changes.
            IsmSurfaceMember shadowObject = Model.FindShadowObject(Id) as IsmSurfaceMember;
            if (shadowObject == null)
            {
                return false;
            }

            IsmPlacementSurface? shadowPlacementSurface = shadowObject.PlacementSurface;
            if (shadowPlacementSurface == null)
            {
                return false;
            }

            // All the adjustment is done by SetPlacementSurfaceAndAdjustAll, with the shadow's
            // placement as the target.
            return SetPlacementSurfaceAndAdjustAll((IsmPlacementSurface)shadowPlacementSurface);
        }

        //! @sa Bentley::Structural::Struct::Ism::Api_5_0::IIsmSurfaceMember::CopyShadowId
        public bool CopyShadowId(double tolerance)
        {
            // Only Location is compared when looking for the matching shadow object, within the
            // given tolerance.
            List<string> names = new List<string>();
            List<ShadowPropertyTolerance> tolerances = new List<ShadowPropertyTolerance>();

            names.Add("Location");
            tolerances.Add(ShadowPropertyTolerance.New(tolerance));

            // The two lists are parallel: one tolerance for each property name.
            return IsmShadowModelUtilities.CopyShadowId(this, names, tolerances);
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::AutoArea
        public double? AutoArea
        {
            // The Auto values can only be read here; UpdateProperties stores them.
            get { return (double?) this.GetProperty("AutoArea"); }
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::AutoVolume
        public double? AutoVolume
        {
            get { return (double?) this.GetProperty("AutoVolume"); }
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::AutoWeight
        public double? AutoWeight
        {
            get { return (double?) this.GetProperty("AutoWeight"); }
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::Location
        public IsmTrimmedSurface3D Location
        {
            // Location is the main geometry; PlanarBoundary, IsPlanar and the bounding box are all
            // derived from it.
            get { return (IsmTrimmedSurface3D) this.GetProperty("Location"); }
            set { this.SetProperty("Location", value); }
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::GetPlanarBoundary
        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::PlanarBoundary
        public IsmCurve3D PlanarBoundary
        {
            get
            {
                // The planar view exists only when a Location is set.
                IsmTrimmedSurface3D location = Location;
                if (location == null)
                {
                    return null;
                }

                // Curved surfaces have no single planar boundary, so null is returned for them.
                if (!location.Surface.IsPlanar)
                {
                    return null;
                }

                // Only the first boundary of the trimmed surface is returned as the planar
                // boundary.
                IsmCurve3D boundary = location.Boundaries[0];

                return boundary;
            }
            set
            {
                // Assigning null clears Location completely.
                IsmTrimmedSurface3D location = null;

                if (value != null)
                {
                    // A non-null curve is wrapped in a new trimmed surface, which replaces
                    // whatever Location held before.
                    location = new IsmTrimmedSurface3D(value);
                }

                this.Location = location;
            }
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::IsPlanar
        public bool IsPlanar
        {
            get
            {
                // A missing Location is reported as non-planar.
                if (this.Location == null)
                {
                    return false;
                }
                // Planarity is a property of the underlying surface, not of the boundary curves.
                return this.Location.Surface.IsPlanar;
            }
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMemberRegion::Material
        public IsmSurfaceMemberMaterial Material
        {
            // A property set on the member only; modifiers have their own Material, which
            // SetUniformMaterial keeps in step.
            get { return (IsmSurfaceMemberMaterial) this.GetProperty("Material"); }
            set { this.SetProperty("Material", value); }
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMemberRegion::Offset
        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMemberRegion::AverageOffset
        public double? Offset
        {
            // Null means no offset has been stored; callers that need a number treat it as 0.0.
            get { return (double?) GetProperty("Offset"); }
            set { SetProperty("Offset", value); }
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMemberRegion::PlacementSurface
        public IsmPlacementSurface? PlacementSurface
        {
            // Null means unset, which makes SetPlacementSurfaceAndAdjustAll return false.
            get { return (IsmPlacementSurface?) GetProperty("PlacementSurface"); }
            set { SetProperty("PlacementSurface", value); }
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMemberRegion::RAxisOrientation
        public IsmPoint3D RAxisOrientation
        {
            // The stored vector is checked against the unit-vector validator when it is edited.
            get { return (IsmPoint3D) GetProperty("RAxisOrientation"); }
            set { SetProperty("RAxisOrientation", value); }
        }

        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMemberRegion::Thickness
        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMemberRegion::AverageThickness
        public double? Thickness
        {
            // Null is valid when the material includes thickness; StandardsCheck decides whether
            // null is allowed.
            get { return (double?) GetProperty("Thickness"); }
            set { SetProperty("Thickness", value); }
        }

        //! @sa Bentley::Structural::Struct::Ism::Api_5_0::IIsmSurfaceMemberRegion::CopyShadowBoundaryPointOrderAndAdjustAll
        public bool CopyShadowBoundaryPointOrderAndAdjustAll()
        {
            // The shadow may be null here; it is passed on to the shared logic unchecked.
            IsmSurfaceMember shadowObject = Model.FindShadowObject(Id) as IsmSurfaceMember;

            return IsmSurfaceMemberRegionCalcs.CopyShadowBoundaryPointOrderAndAdjustAll(this, shadowObject);
        }

        //! @sa Bentley::Structural::Struct::Ism::Api_5_0::IIsmSurfaceMember::CopyShadowBoundaryOrientationAndAdjustAll
        public bool CopyShadowBoundaryOrientationAndAdjustAll()
        {
            // The orientation is compared through plane normals, so both objects need a plane.
            IsmSurfaceMember shadowObject = Model.FindShadowObject(Id) as IsmSurfaceMember;

            if (shadowObject == null)
            {
                return false;
            }

            IsmPlane3D myPlane = GetPlane();
            IsmPlane3D shadowPlane = shadowObject.GetPlane();

            if (myPlane == null || shadowPlane == null)
            {
                return false;
            }

            // A non-negative dot product means the normals point into the same half-space, so no
            // change is needed. Example: (0, 0, 1)·(0, 0, 1) = 1 keeps the orientation, and (0, 0,
            // 1)·(0, 0, −1) = −1 reverses it.
            if (myPlane.Normal.DotProduct(shadowPlane.Normal) >= 0.0)
            {
                return true;
            }

            // The member, its modifiers and its openings are all reversed together, so they stay
            // consistent with each other.
            this.ReverseOrientation();
            return true;
        }

        //! @sa Bentley::Structural::Struct::Ism::Api_5_0::IIsmSurfaceMember::ReverseOrientation
        public void ReverseOrientation()
        {
            // Reverse orientation of surface member boundaries and argument points.

            foreach (IsmSurfaceMemberRegion region in this.AllRegions)
            {
                // Every region (the member and each modifier) is reversed through the shared
                // logic.
                IsmSurfaceMemberRegionCalcs.ReverseBoundaryOrientation(region);
            }

            // Reverse orientation of opening boundaries.

            foreach (IsmSurfaceMemberOpening opening in this.Openings)
            {
                // Openings are not regions, so their boundaries are reversed directly; an opening
                // without a boundary is skipped.
                IsmCurve3D boundary = opening.PlanarBoundary;
                if (boundary != null)
                {
                    opening.PlanarBoundary = boundary.Reversed();
                }
            }
        }

        //! @sa Bentley::Structural::Struct::Ism::Api_5_0::IIsmSurfaceMember::CentroidCurve
        //! @private
        public IsmPolygon3D CentroidPolygon()
        {
            // The centroid polygon, boundary polygon and plane are computed by shared logic that
            // modifiers use too.
            return IsmSurfaceMemberRegionCalcs.CalcCentroidPolygon(this);
        }

        //! @sa Bentley::Structural::Struct::Ism::Api_5_0::IIsmSurfaceMember::BoundaryPolygon
        //! @sa Bentley::Structural::Ism::Api_5_0::IIsmSurfaceMember::BoundaryCurve
        public IsmPolygon3D BoundaryPolygon()
        {
            return IsmSurfaceMemberRegionCalcs.CalcBoundaryPolygon(this);
        }

        //! @sa Bentley::Structural::Struct::Ism::Api_5_0::IIsmSurfaceMember::GetPlane
        public IsmPlane3D GetPlane()
        {
            return IsmSurfaceMemberRegionCalcs.GetPlane(this);
        }

        //! @sa IsmPropertyHolder::GetBoundingBox
        //! @private
        public override IsmBoundingBox GetBoundingBox()
        {
            // With no geometry there is no bounding box.
            if (Location == null)
            {
                return null;
            }

            // Points from every boundary are collected, not only the first one.
            List<IsmPoint3D> allPointsList = new List<IsmPoint3D>();
            foreach (IsmCurve3D curve in Location.Boundaries)
            {
                // Each boundary is turned into a polyline and its control points are used, so
                // curved edges add sampled points.
                allPointsList.AddRange(curve.ToDefaultPolyline().ControlPoints());
            }
            // Boundaries that yield no points give no box.
            if (allPointsList.Count == 0)
            {
                return null;
            }

            IsmBoundingBox boundingBox = new IsmBoundingBox(new IsmPolyline3D(allPointsList.ToArray(), IsmPolylineCreationFlags.None));
            // When Thickness is set, the box is widened by it in all three directions, so a member
            // whose thickness goes out of its plane is still fully enclosed.
            if (this.Thickness != null)
            {
                boundingBox = boundingBox.ExpandedBox(this.Thickness.Value, this.Thickness.Value, this.Thickness.Value);
            }
            return boundingBox;
        }

        #region IIsmSurfaceMember3 Members

        /// <summary>
        /// Returns this object itself for callers that hold only an interface reference.
        /// </summary>
        public IsmObject RealIsmObject { get { return this; } }

        /// <summary>
        /// Each version 3 member below forwards to the public member of the same purpose, so their
        /// behavior is that of the code above.
        /// </summary>
        Api3.IIsmSurfaceMemberModifier Api3.IIsmSurfaceMember.AddModifier(string id)
        {
            return AddModifier(id);
        }

        Api3.IIsmSurfaceMemberOpening Api3.IIsmSurfaceMember.AddOpening(string id)
        {
            return AddOpening(id);
        }

        bool Api3.IIsmSurfaceMember.AlignNodes()
        {
            return AlignNodes();
        }

        /// <summary>
        /// Built from the public AllRegions list: the member first, then its modifiers.
        /// </summary>
        IList<Api3.IIsmSurfaceMemberRegion> Api3.IIsmSurfaceMember.AllRegions
        {
            get { return SC.Cast3(this.AllRegions); }
        }

        bool Api3.IIsmSurfaceMember.CopyCompatibleShadowSystemKind()
        {
            return CopyCompatibleShadowSystemKind();
        }

        bool Api3.IIsmSurfaceMember.CopyShadowBoundaryOrientationAndAdjustAll()
        {
            return CopyShadowBoundaryOrientationAndAdjustAll();
        }

        bool Api3.IIsmSurfaceMember.CopyShadowId(double tolerance)
        {
            return this.CopyShadowId(tolerance);
        }

        bool Api3.IIsmSurfaceMember.CopyShadowPlacementSurfaceAndAdjustAll()
        {
            return CopyShadowPlacementSurfaceAndAdjustAll();
        }

        IList<Api3.IIsmNode> Api3.IIsmSurfaceMember.CornerNodes(double tolerance)
        {
            return SC.Cast3(CornerNodes(tolerance));
        }

        bool Api3.IIsmSurfaceMember.HasUniformMaterial
        {
            get { return HasUniformMaterial; }
        }

        bool Api3.IIsmSurfaceMember.IsBaseSurfacePlanar()
        {
            return IsBaseSurfacePlanar();
        }

        IList<Api3.IIsmSurfaceMemberModifier> Api3.IIsmSurfaceMember.Modifiers
        {
            get { return SC.Cast3(this.Modifiers); }
        }

        IList<Api3.IIsmSurfaceMemberOpening> Api3.IIsmSurfaceMember.Openings
        {
            get { return SC.Cast3(this.Openings); }
        }

        /// <summary>
        /// Gives version 3 callers the private standard-form routine.
        /// </summary>
        void Api3.IIsmSurfaceMember.PutInStandardForm()
        {
            PutInStandardForm();
        }

        void Api3.IIsmSurfaceMember.ReverseOrientation()
        {
            ReverseOrientation();
        }

        bool Api3.IIsmSurfaceMember.SetPlacementSurfaceAndAdjustAll(Api3.IsmPlacementSurface placementSurface)
        {
            return SetPlacementSurfaceAndAdjustAll(SC.Cast(placementSurface));
        }

        void Api3.IIsmSurfaceMember.SetUniformMaterial(Api3.IIsmSurfaceMemberMaterial material)
        {
            SetUniformMaterial(SC.Cast(material));
        }

        bool Api3.IIsmSurfaceMember.SetUseBasedOnBoundary()
        {
            return SetUseBasedOnBoundary();
        }

        Api3.IsmSurfaceMemberSystemKind? Api3.IIsmSurfaceMember.SystemKind
        {
            get { return SC.Cast3(this.SystemKind); }
            set { this.SystemKind = SC.Cast(value); }
        }

        /// <summary>
        /// The version 3 Use getter reports Grillage as Foundation, and the other values are passed
        /// on as they are.
        /// </summary>
        Api3.IsmSurfaceMemberUse? Api3.IIsmSurfaceMember.Use
        {
            get
            {
                IsmSurfaceMemberUse? use = Use;
                // Grillage and Foundation both arrive as Foundation through this interface.
                if (use == IsmSurfaceMemberUse.Grillage)
                {
                    use = IsmSurfaceMemberUse.Foundation;
                }
                return SC.Cast3(use);
            }
            set { this.Use = SC.Cast(value); }
        }

        /// <summary>
        /// Version 3 averages are the single stored value, because one member holds just one offset
        /// and one thickness.
        /// </summary>
        double? Api3.IIsmSurfaceMemberRegion.AverageOffset
        {
            get { return this.Offset; }
        }

        double? Api3.IIsmSurfaceMemberRegion.AverageThickness
        {
            get { return this.Thickness; }
        }

        Api3.IsmSurfaceMemberBendingBehavior? Api3.IIsmSurfaceMemberRegion.BendingBehavior
        {
            get { return SC.Cast3(this.BendingBehavior); }
            set { this.BendingBehavior = SC.Cast(value); }
        }
 
        Api3.IIsmCurve3D Api3.IIsmSurfaceMemberRegion.Boundary
        {
            get { return this.PlanarBoundary; }
            set { this.PlanarBoundary = SC.Cast(value); }
        }

        bool Api3.IIsmSurfaceMemberRegion.CopyCompatibleShadowBendingBehavior()
        {
            return CopyCompatibleShadowBendingBehavior();
        }

        bool Api3.IIsmSurfaceMemberRegion.CopyShadowBoundaryPointOrderAndAdjustAll()
        {
            return CopyShadowBoundaryPointOrderAndAdjustAll();
        }

        bool Api3.IIsmSurfaceMemberRegion.HasSolidMaterial
        {
            get { return HasSolidMaterial; }
        }

        /// <summary>
        /// Uniform offset means an offset is stored; a null offset counts as non-uniform.
        /// </summary>
        bool Api3.IIsmSurfaceMemberRegion.HasUniformOffset
        {
            get { return this.Offset != null; }
        }

        /// <summary>
        /// Uniform thickness follows the same rule, based on whether Thickness is stored.
        /// </summary>
        bool Api3.IIsmSurfaceMemberRegion.HasUniformThickness
        {
            get { return this.Thickness != null; }
        }

        bool? Api3.IIsmSurfaceMember.IsCornerNode(Api3.IIsmNode node, double tolerance)
        {
            return IsCornerNode(SC.Cast(node), tolerance);
        }

        bool? Api3.IIsmSurfaceMember.IsEdgeNode(Api3.IIsmNode node, double cornerTolerance, double edgeTolerance)
        {
            return IsEdgeNode(SC.Cast(node), cornerTolerance, edgeTolerance);
        }

        bool? Api3.IIsmSurfaceMember.IsInteriorNode(Api3.IIsmNode node, double cornerTolerance, double edgeTolerance)
        {
            return IsInteriorNode(SC.Cast(node), cornerTolerance, edgeTolerance);
        }

        Api3.IIsmSurfaceMemberMaterial Api3.IIsmSurfaceMemberRegion.Material
        {
            get { return SC.Cast3(this.Material); }
            set { this.Material = SC.Cast(value); }
        }

        /// <summary>
        /// Version 3 treats offset as a list; the legacy helpers map that list to and from the
        /// single stored value.
        /// </summary>
        IList<double> Api3.IIsmSurfaceMemberRegion.Offset
        {
            get
            {
                return IsmSurfaceMemberRegionCalcs.LegacyGetOffsetThickness(this.Offset);
            }
            set
            {
                // The setter passes a lambda, so the helper decides which value, if any, is
                // written to Offset.
                IsmSurfaceMemberRegionCalcs.LegacySetOffsetThickness(value, v => this.Offset = v);
            }
        }

        Api3.IsmPlacementSurface? Api3.IIsmSurfaceMemberRegion.PlacementSurface
        {
            get { return SC.Cast3(this.PlacementSurface); }
            set { this.PlacementSurface = SC.Cast(value); }
        }

        Api3.IIsmPoint3D Api3.IIsmSurfaceMemberRegion.RAxisOrientation
        {
            get { return this.RAxisOrientation; }
            set { this.RAxisOrientation = SC.Cast(value); }
        }

        /// <summary>
        /// Sets the single stored offset directly.
        /// </summary>
        void Api3.IIsmSurfaceMemberRegion.SetUniformOffset(double offset)
        {
            this.Offset = offset;
        }

        void Api3.IIsmSurfaceMemberRegion.SetUniformThickness(double thickness)
        {
            this.Thickness = thickness;
        }

        IList<double> Api3.IIsmSurfaceMemberRegion.Thickness
        {
            get
            {
                return IsmSurfaceMemberRegionCalcs.LegacyGetOffsetThickness(this.Thickness);
            }
            set
            {
                // Thickness uses the same legacy list conversion as Offset.
                IsmSurfaceMemberRegionCalcs.LegacySetOffsetThickness(value, v => this.Thickness = v);
            }
        }

        #endregion IIsmSurfaceMember3 Members

        #region IIsmSurfaceMember4 Members

        /// <summary>
        /// The version 4 members forward in the same way as the version 3 ones; the main difference
        /// is direct nullable Offset and Thickness in place of lists.
        /// </summary>
        Api4.IIsmSurfaceMemberModifier Api4.IIsmSurfaceMember.AddModifier(string id)
        {
            return AddModifier(id);
        }

        Api4.IIsmSurfaceMemberOpening Api4.IIsmSurfaceMember.AddOpening(string id)
        {
            return AddOpening(id);
        }

        bool Api4.IIsmSurfaceMember.AlignNodes()
        {
            return AlignNodes();
        }

        IList<Api4.IIsmSurfaceMemberRegion> Api4.IIsmSurfaceMember.AllRegions
        {
            get { return SC.Cast4(this.AllRegions); }
        }

        bool Api4.IIsmSurfaceMember.CopyCompatibleShadowSystemKind()
        {
            return CopyCompatibleShadowSystemKind();
        }

        bool Api4.IIsmSurfaceMember.CopyShadowBoundaryOrientationAndAdjustAll()
        {
            return CopyShadowBoundaryOrientationAndAdjustAll();
        }

        bool Api4.IIsmSurfaceMember.CopyShadowId(double tolerance)
        {
            return this.CopyShadowId(tolerance);
        }

        bool Api4.IIsmSurfaceMember.CopyShadowPlacementSurfaceAndAdjustAll()
        {
            return CopyShadowPlacementSurfaceAndAdjustAll();
        }

        IList<Api4.IIsmNode> Api4.IIsmSurfaceMember.CornerNodes(double tolerance)
        {
            return SC.Cast4(CornerNodes(tolerance));
        }

        bool Api4.IIsmSurfaceMember.HasUniformMaterial
        {
            get { return HasUniformMaterial; }
        }

        bool Api4.IIsmSurfaceMember.IsBaseSurfacePlanar()
        {
            return IsBaseSurfacePlanar();
        }

        IList<Api4.IIsmSurfaceMemberModifier> Api4.IIsmSurfaceMember.Modifiers
        {
            get { return SC.Cast4(this.Modifiers); }
        }

        IList<Api4.IIsmSurfaceMemberOpening> Api4.IIsmSurfaceMember.Openings
        {
            get { return SC.Cast4(this.Openings); }
        }

        void Api4.IIsmSurfaceMember.PutInStandardForm()
        {
            PutInStandardForm();
        }

        void Api4.IIsmSurfaceMember.ReverseOrientation()
        {
            ReverseOrientation();
        }

        bool Api4.IIsmSurfaceMember.SetPlacementSurfaceAndAdjustAll(Api4.IsmPlacementSurface placementSurface)
        {
            return SetPlacementSurfaceAndAdjustAll(SC.Cast(placementSurface));
        }

        void Api4.IIsmSurfaceMember.SetUniformMaterial(Api4.IIsmSurfaceMemberMaterial material)
        {
            SetUniformMaterial(SC.Cast(material));
        }

        bool Api4.IIsmSurfaceMember.SetUseBasedOnBoundary()
        {
            return SetUseBasedOnBoundary();
        }

        Api4.IsmSurfaceMemberSystemKind? Api4.IIsmSurfaceMember.SystemKind
        {
            get { return SC.Cast4(this.SystemKind); }
            set { this.SystemKind = SC.Cast(value); }
        }

        /// <summary>
        /// Version 4 callers also see Grillage reported as Foundation.
        /// </summary>
        Api4.IsmSurfaceMemberUse? Api4.IIsmSurfaceMember.Use
        {
            get
            {
                IsmSurfaceMemberUse? use = Use;
                if (use == IsmSurfaceMemberUse.Grillage)
                {
                    use = IsmSurfaceMemberUse.Foundation;
                }
                return SC.Cast4(use);
            }
            set { this.Use = SC.Cast(value); }
        }

        Api4.IsmSurfaceMemberBendingBehavior? Api4.IIsmSurfaceMemberRegion.BendingBehavior
        {
            get { return SC.Cast4(this.BendingBehavior); }
            set { this.BendingBehavior = SC.Cast(value); }
        }

        /// <summary>
        /// Version 4 reads the boundary with get and set methods in place of a Boundary property,
        /// still backed by PlanarBoundary.
        /// </summary>
        Api4.IIsmCurve3D Api4.IIsmSurfaceMemberRegion.GetPlanarBoundary()
        {
            return this.PlanarBoundary;
        }

        /// <summary>
        /// Setting the boundary replaces Location with a trimmed surface built from the curve, or
        /// clears it for null.
        /// </summary>
        void Api4.IIsmSurfaceMemberRegion.SetPlanarBoundary(Api4.IIsmCurve3D planarBoundary)
        {
            this.PlanarBoundary = SC.Cast(planarBoundary);
        }

        bool Api4.IIsmSurfaceMemberRegion.IsPlanar
        {
            get { return IsPlanar; }
        }

        Api4.IIsmTrimmedSurface3D Api4.IIsmSurfaceMemberRegion.Location
        {
            get { return this.Location; }
            set { this.Location = SC.Cast(value); }
        }

        bool Api4.IIsmSurfaceMemberRegion.CopyCompatibleShadowBendingBehavior()
        {
            return CopyCompatibleShadowBendingBehavior();
        }

        bool Api4.IIsmSurfaceMemberRegion.CopyShadowBoundaryPointOrderAndAdjustAll()
        {
            return CopyShadowBoundaryPointOrderAndAdjustAll();
        }

        bool Api4.IIsmSurfaceMemberRegion.HasSolidMaterial
        {
            get { return HasSolidMaterial; }
        }

        bool? Api4.IIsmSurfaceMember.IsCornerNode(Api4.IIsmNode node, double tolerance)
        {
            return IsCornerNode(SC.Cast(node), tolerance);
        }

        bool? Api4.IIsmSurfaceMember.IsEdgeNode(Api4.IIsmNode node, double cornerTolerance, double edgeTolerance)
        {
            return IsEdgeNode(SC.Cast(node), cornerTolerance, edgeTolerance);
        }

        bool? Api4.IIsmSurfaceMember.IsInteriorNode(Api4.IIsmNode node, double cornerTolerance, double edgeTolerance)
        {
            return IsInteriorNode(SC.Cast(node), cornerTolerance, edgeTolerance);
        }

        Api4.IIsmSurfaceMemberMaterial Api4.IIsmSurfaceMemberRegion.Material
        {
            get { return SC.Cast4(this.Material); }
            set { this.Material = SC.Cast(value); }
        }

        /// <summary>
        /// Version 4 exposes offset as the single nullable value with no list conversion.
        /// </summary>
        double? Api4.IIsmSurfaceMemberRegion.Offset
        {
            get { return this.Offset; }
            set { this.Offset = value; }
        }

        Api4.IsmPlacementSurface? Api4.IIsmSurfaceMemberRegion.PlacementSurface
        {
            get { return SC.Cast4(this.PlacementSurface); }
            set { this.PlacementSurface = SC.Cast(value); }
        }

        Api4.IIsmPoint3D Api4.IIsmSurfaceMemberRegion.RAxisOrientation
        {
            get { return this.RAxisOrientation; }
            set { this.RAxisOrientation = SC.Cast(value); }
        }

        double? Api4.IIsmSurfaceMemberRegion.Thickness
        {
            get { return this.Thickness; }
            set { this.Thickness = value; }
        }

        #endregion IIsmSurfaceMember4 Members

        #region IIsmSurfaceMember5 Members

        /// <summary>
        /// The version 5 members forward to the public members as the earlier versions do, and add
        /// the Auto values and calculations.
        /// </summary>
        IIsmSurfaceMemberModifier IIsmSurfaceMember.AddModifier(string id)
        {
            return AddModifier(id);
        }

        IIsmSurfaceMemberOpening IIsmSurfaceMember.AddOpening(string id)
        {
            return AddOpening(id);
        }

        bool IIsmSurfaceMember.AlignNodes()
        {
            return AlignNodes();
        }

        IList<IIsmSurfaceMemberRegion> IIsmSurfaceMember.AllRegions
        {
            get { return SC.Cast5(this.AllRegions); }
        }

        /// <summary>
        /// These return the stored values from the last UpdateProperties, not freshly computed
        /// ones.
        /// </summary>
        double? IIsmSurfaceMember.AutoArea
        {
            get { return AutoArea; }
        }

        double? IIsmSurfaceMember.AutoVolume
        {
            get { return AutoVolume; }
        }

        double? IIsmSurfaceMember.AutoWeight
        {
            get { return AutoWeight; }
        }

        /// <summary>
        /// Each call builds a new summary, so this reflects the current geometry, unlike the stored
        /// AutoArea.
        /// </summary>
        double? IIsmSurfaceMember.CalculateArea()
        {
            // Volume and weight below are also computed from a fresh summary on every call.
            var summary = new IsmSurfaceMemberSummary(this);
            return CalculateArea(summary);
        }

        double? IIsmSurfaceMember.CalculateVolume()
        {
            var summary = new IsmSurfaceMemberSummary(this);
            return CalculateVolume(summary);
        }

        double? IIsmSurfaceMember.CalculateWeight()
        {
            var summary = new IsmSurfaceMemberSummary(this);
            return CalculateWeight(summary);
        }

        bool IIsmSurfaceMember.CopyCompatibleShadowSystemKind()
        {
            return CopyCompatibleShadowSystemKind();
        }

        bool IIsmSurfaceMember.CopyShadowBoundaryOrientationAndAdjustAll()
        {
            return CopyShadowBoundaryOrientationAndAdjustAll();
        }

        bool IIsmSurfaceMember.CopyShadowId(double tolerance)
        {
            return this.CopyShadowId(tolerance);
        }

        bool IIsmSurfaceMember.CopyShadowPlacementSurfaceAndAdjustAll()
        {
            return CopyShadowPlacementSurfaceAndAdjustAll();
        }

        IList<IIsmNode> IIsmSurfaceMember.CornerNodes(double tolerance)
        {
            return SC.Cast5(CornerNodes(tolerance));
        }

        bool IIsmSurfaceMember.HasUniformMaterial
        {
            get { return HasUniformMaterial; }
        }

        bool IIsmSurfaceMember.IsBaseSurfacePlanar()
        {
            return IsBaseSurfacePlanar();
        }

        IList<IIsmSurfaceMemberModifier> IIsmSurfaceMember.Modifiers
        {
            get { return SC.Cast5(this.Modifiers); }
        }

        IList<IIsmSurfaceMemberOpening> IIsmSurfaceMember.Openings
        {
            get { return SC.Cast5(this.Openings); }
        }

        void IIsmSurfaceMember.PutInStandardForm()
        {
            PutInStandardForm();
        }

        void IIsmSurfaceMember.ReverseOrientation()
        {
            ReverseOrientation();
        }

        bool IIsmSurfaceMember.SetPlacementSurfaceAndAdjustAll(IsmPlacementSurface placementSurface)
        {
            return SetPlacementSurfaceAndAdjustAll(SC.Cast(placementSurface));
        }

        void IIsmSurfaceMember.SetUniformMaterial(IIsmSurfaceMemberMaterial material)
        {
            SetUniformMaterial(SC.Cast(material));
        }

        bool IIsmSurfaceMember.SetUseBasedOnBoundary()
        {
            return SetUseBasedOnBoundary();
        }

        IsmSurfaceMemberSystemKind? IIsmSurfaceMember.SystemKind
        {
            get { return SC.Cast5(this.SystemKind); }
            set { this.SystemKind = SC.Cast(value); }
        }

        /// <summary>
        /// Version 5 callers also see Grillage reported as Foundation.
        /// </summary>
        IsmSurfaceMemberUse? IIsmSurfaceMember.Use
        {
            get
            {
                IsmSurfaceMemberUse? use = Use;
                if (use == IsmSurfaceMemberUse.Grillage)
                {
                    use = IsmSurfaceMemberUse.Foundation;
                }
                return SC.Cast5(use);
            }
            set { this.Use = SC.Cast(value); }
        }

        IsmSurfaceMemberBendingBehavior? IIsmSurfaceMemberRegion.BendingBehavior
        {
            get { return SC.Cast5(this.BendingBehavior); }
            set { this.BendingBehavior = SC.Cast(value); }
        }

        IIsmCurve3D IIsmSurfaceMemberRegion.GetPlanarBoundary()
        {
            return this.PlanarBoundary;
        }

        void IIsmSurfaceMemberRegion.SetPlanarBoundary(IIsmCurve3D planarBoundary)
        {
            this.PlanarBoundary = SC.Cast(planarBoundary);
        }

        bool IIsmSurfaceMemberRegion.IsPlanar
        {
            get { return IsPlanar; }
        }

        /// <summary>
        /// Reading and writing Location here works on the same property as the public Location.
        /// </summary>
        IIsmTrimmedSurface3D IIsmSurfaceMemberRegion.Location
        {
            get { return this.Location; }
            set { this.Location = SC.Cast(value); }
        }

        bool IIsmSurfaceMemberRegion.CopyCompatibleShadowBendingBehavior()
        {
            return CopyCompatibleShadowBendingBehavior();
        }

        bool IIsmSurfaceMemberRegion.CopyShadowBoundaryPointOrderAndAdjustAll()
        {
            return CopyShadowBoundaryPointOrderAndAdjustAll();
        }

        bool IIsmSurfaceMemberRegion.HasSolidMaterial
        {
            get { return HasSolidMaterial; }
        }

        bool? IIsmSurfaceMember.IsCornerNode(IIsmNode node, double tolerance)
        {
            return IsCornerNode(SC.Cast(node), tolerance);
        }

        bool? IIsmSurfaceMember.IsEdgeNode(IIsmNode node, double cornerTolerance, double edgeTolerance)
        {
            return IsEdgeNode(SC.Cast(node), cornerTolerance, edgeTolerance);
        }

        bool? IIsmSurfaceMember.IsInteriorNode(IIsmNode node, double cornerTolerance, double edgeTolerance)
        {
            return IsInteriorNode(SC.Cast(node), cornerTolerance, edgeTolerance);
        }

        IIsmSurfaceMemberMaterial IIsmSurfaceMemberRegion.Material
        {
            get { return SC.Cast5(this.Material); }
            set { this.Material = SC.Cast(value); }
        }

        /// <summary>
        /// Offset and Thickness pass straight through to the stored nullable values.
        /// </summary>
        double? IIsmSurfaceMemberRegion.Offset
        {
            get { return this.Offset; }
            set { this.Offset = value; }
        }

        IsmPlacementSurface? IIsmSurfaceMemberRegion.PlacementSurface
        {
            get { return SC.Cast5(this.PlacementSurface); }
            set { this.PlacementSurface = SC.Cast(value); }
        }

        IIsmPoint3D IIsmSurfaceMemberRegion.RAxisOrientation
        {
            get { return this.RAxisOrientation; }
            set { this.RAxisOrientation = SC.Cast(value); }
        }

        /// <summary>
        /// Writes go through the Thickness property, so the Thickness validator applies.
        /// </summary>
        double? IIsmSurfaceMemberRegion.Thickness
        {
            get { return this.Thickness; }
            set { this.Thickness = value; }
        }

        #endregion IIsmSurfaceMember5 Members
    }
}
