/*
 * Represents a structural member laid along a 3D curve and keeps its data as named properties:
 * geometry (Location, Orientation), section, material, end fixities, reactions, connection tags,
 * shear stud zones and derived Auto values. The static constructor fills one shared property
 * schema, and every typed accessor reads or writes through GetProperty/SetProperty using the names
 * registered there. Geometry helpers derive ordered nodes, a start coordinate system, axes, a
 * bounding box and a Use category from Location. Editing operations (placement point change,
 * reversal, copying from a shadow member) capture the start coordinate system first, change the
 * geometry, then pass old and new systems to every feature. UpdateProperties recomputes length,
 * then volume from that length, then weight from that volume, and three explicit interface blocks
 * forward each API version to the same members, converting types with Cast3, Cast4, Cast5 and
 * Cast.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Instance;
using Api_3_0 = Bentley.Structural.Ism.Api_3_0;
using Api_4_0 = Bentley.Structural.Ism.Api_4_0;
using Api_5_0 = Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    public partial class IsmCurveMember : IsmSpanningMember, Api_3_0.IIsmCurveMember, Api_4_0.IIsmCurveMember, Api_5_0.IIsmCurveMember
    {
        #region Static members

        /// <summary>
        /// One schema shared by every instance; it is filled once by the static constructor and
        /// handed out by PropertyHolderInfo, so every string name used with GetProperty or
        /// SetProperty in this class must match a name registered into it.
        /// </summary>
        protected static IsmPropertyHolderInfo s_propertyHolderInfo;
        /// <summary>
        /// The body is empty; calling it still has an effect, because C# runs the static
        /// constructor before any static member of the class is used, so callers can force the
        /// schema to be built at a chosen moment.
        /// </summary>
        public static void InitializeClass()
        {
        }

        /// <summary>
        /// Runs once, before the first instance or static member is used, and is the only place the
        /// shared schema is created and filled for the CurveMember object type.
        /// </summary>
        static IsmCurveMember()
        {
            s_propertyHolderInfo = new IsmPropertyHolderInfo(Api_5_0.IsmObjectType.CurveMember, "IsmCurveMember");
            // Registration goes through the protected static method so a derived class can call
            // the same method on its own holder and receive all of these entries.
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        /// <summary>
        /// Each Add call records a property name, a pair of Api values, a value type, editability
        /// and sometimes a final string; the Api pair marks the API versions the property belongs
        /// to, e.g. AutoLength registers V5 to V5 and is exposed only by the Api_5_0
        /// implementations, while Camber starts at V2.
        /// </summary>
        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            // Inherited spanning-member properties are registered before this class's own, so the
            // holder holds the base entries plus the curve-member entries below.
            IsmSpanningMember.InitializePropertyHolderInfo(info);
            // Orientation is registered as a global vector and Location as a global curve; the two
            // differ in their final argument, null for Orientation and "L" for Location.
            info.AddEcGeometryProperty("Orientation", Api.V1, Api.V5, typeof(IsmPoint3D), PropertyGeometryType.Point3D,
                                       PropertyCoordinateSystem.GlobalVector, PropertyEditability.Editable, null);
            info.AddEcGeometryProperty("Location", Api.V1, Api.V5, typeof(IsmCurve3D), PropertyGeometryType.Curve3D,
                                       PropertyCoordinateSystem.Global, PropertyEditability.Editable, "L");
            // Twelve fixity flags follow: three axes (R, S, T), each with translation and
            // rotation, for suffix 1 and suffix 2, giving 3 × 2 × 2 = 12 nullable booleans.
            info.AddEcBoolProperty("RAxisTranslationFixity1", Api.V1, Api.V5, PropertyEditability.Editable);
            info.AddEcBoolProperty("SAxisTranslationFixity1", Api.V1, Api.V5, PropertyEditability.Editable);
            info.AddEcBoolProperty("TAxisTranslationFixity1", Api.V1, Api.V5, PropertyEditability.Editable);
            info.AddEcBoolProperty("RAxisRotationFixity1", Api.V1, Api.V5, PropertyEditability.Editable);
            info.AddEcBoolProperty("SAxisRotationFixity1", Api.V1, Api.V5, PropertyEditability.Editable);
            info.AddEcBoolProperty("TAxisRotationFixity1", Api.V1, Api.V5, PropertyEditability.Editable);
            info.AddEcBoolProperty("RAxisTranslationFixity2", Api.V1, Api.V5, PropertyEditability.Editable);
            info.AddEcBoolProperty("SAxisTranslationFixity2", Api.V1, Api.V5, PropertyEditability.Editable);
            info.AddEcBoolProperty("TAxisTranslationFixity2", Api.V1, Api.V5, PropertyEditability.Editable);
            info.AddEcBoolProperty("RAxisRotationFixity2", Api.V1, Api.V5, PropertyEditability.Editable);
            info.AddEcBoolProperty("SAxisRotationFixity2", Api.V1, Api.V5, PropertyEditability.Editable);
            info.AddEcBoolProperty("TAxisRotationFixity2", Api.V1, Api.V5, PropertyEditability.Editable);
            // MirrorShapeAboutYAxis is read by SetPlacementPointAndAdjustLocation to choose the
            // mirrored placement location and is toggled by ReverseLocationAndAdjustAll.
            info.AddEcBoolProperty("MirrorShapeAboutYAxis", Api.V1, Api.V5, PropertyEditability.Editable);
            // Enum properties are registered with the Api_5_0 enum types; the Api_3_0 and Api_4_0
            // accessors convert to and from those with Cast3, Cast4 and Cast.
            info.AddEcEnumProperty("Use", Api.V1, Api.V5, typeof(Api_5_0.IsmCurveMemberUse), PropertyEditability.Editable);
            // AxialBehavior is the only enum here starting at V2; the others start at V1 except
            // ReactionLimitState.
            info.AddEcEnumProperty("AxialBehavior", Api.V2, Api.V5, typeof(Api_5_0.IsmCurveMemberAxialBehavior), PropertyEditability.Editable);
            info.AddEcEnumProperty("SystemKind", Api.V1, Api.V5, typeof(Api_5_0.IsmCurveMemberSystemKind), PropertyEditability.Editable);
            info.AddEcEnumProperty("PlacementPoint", Api.V1, Api.V5, typeof(Api_5_0.IsmSectionPlacementPoint), PropertyEditability.Editable);
            // ReactionLimitState and the four reaction doubles below all start at V3, so they
            // belong to the same later group of properties.
            info.AddEcEnumProperty("ReactionLimitState", Api.V3, Api.V5, typeof(Api_5_0.IsmLimitState), PropertyEditability.Editable);
            info.AddEcDoubleProperty("Camber", Api.V2, Api.V5, PropertyEditability.Editable, "L");
            info.AddEcDoubleProperty("ReactionForceAtStart", Api.V3, Api.V5, PropertyEditability.Editable, "F");
            info.AddEcDoubleProperty("ReactionForceAtEnd", Api.V3, Api.V5, PropertyEditability.Editable, "F");
            info.AddEcDoubleProperty("ReactionMomentAtStart", Api.V3, Api.V5, PropertyEditability.Editable, "F_L");
            info.AddEcDoubleProperty("ReactionMomentAtEnd", Api.V3, Api.V5, PropertyEditability.Editable, "F_L");
            // Both references are optional, which is why StandardsCheck reports a missing Material
            // or Section as a check result rather than the schema rejecting it; Material is typed
            // by its Api_5_0 interface, Section by the concrete IsmSection.
            info.AddForwardReferenceProperty("Material", Api.V1, Api.V5, typeof(Api_5_0.IIsmCurveMemberMaterial), PropertyEditability.Editable, ReferenceRequirement.Optional);
            info.AddForwardReferenceProperty("Section", Api.V1, Api.V5, typeof(IsmSection), PropertyEditability.Editable, ReferenceRequirement.Optional);
            // Stud zones are a readable reverse reference list, not editable here; new zones are
            // created through AddShearStudZone, which asks the model to add a sub-object pointing
            // back at this member.
            info.AddReverseReferenceListPropertyWithEcClass("ShearStudZones", Api.V2, Api.V5, "IsmShearStudZone_Member", PropertyEditability.Readable, ReferenceRequirement.Optional,
                typeof(IsmShearStudZone));
            // The two connection tag properties are string arrays, read and written as
            // List<string> by the accessors.
            info.AddEcStringArrayProperty("SteelConnectionTagAtEnd", Api.V3, Api.V5, PropertyEditability.Editable);
            info.AddEcStringArrayProperty("SteelConnectionTagAtStart", Api.V3, Api.V5, PropertyEditability.Editable);
            // The three Auto values are read-only and are only refreshed by UpdateProperties
            // through CompareAndUpdateAutoDoubleProperty.
            info.AddEcDoubleProperty("AutoLength", Api.V5, Api.V5, PropertyEditability.Readable, "L");
            info.AddEcDoubleProperty("AutoVolume", Api.V5, Api.V5, PropertyEditability.Readable, "L3");
            info.AddEcDoubleProperty("AutoWeight", Api.V5, Api.V5, PropertyEditability.Readable, "M");
            // Validators are attached by property name, so they must use exactly the strings
            // registered above: Orientation goes through ValidateUnitVector and Location through
            // ValidatePositiveLengthCurve3D.
            info.AddValidator("Orientation", IsmPropertyValidators.ValidateUnitVector);
            info.AddValidator("Location", IsmPropertyValidators.ValidatePositiveLengthCurve3D);
        }

        #endregion

        #region Construction, and overrides

        /// <summary>
        /// Keeps no state of its own; the EC instance and model go to the base class, and all data
        /// is then reached through the named properties.
        /// </summary>
        public IsmCurveMember(IECInstance ecInstance, IsmModel ismModel) : base(ecInstance, ismModel)
        {
        }

        /// <summary>
        /// Returns the shared static schema, so each instance reports the same holder and no
        /// per-instance copy exists.
        /// </summary>
        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }

        /// <summary>
        /// Adds nothing to the base post-creation setup; it only forwards to it.
        /// </summary>
        public override void InitializePostCreate()
        {
            base.InitializePostCreate();
        }

        /// <summary>
        /// Builds a change-management label from up to four parts in fixed order: Name, the Use
        /// text, the section's short tag, and the material's short tag or user type name;
        /// BuildUiTagFromTagList then combines them for the requested length. With no Use defined
        /// and no material, only Name and the section tag are passed.
        /// </summary>
        public override string ChangeManagementUiTag(IsmObject.UiTagLength tagLength)
        {
            List<string> tagList = new List<string>();
            tagList.Add(Name);
            // Use contributes only when the property is defined, so the list may hold fewer parts
            // rather than an empty entry.
            if (IsPropertyDefined("Use"))
            {
                tagList.Add(GetUserValueString("Use"));
            }
            // Section is read once into a local so the null test and the tag call use the same
            // object.
            IsmSection section = Section;
            if (section != null)
                tagList.Add(section.ChangeManagementUiTag(IsmObject.UiTagLength.Short));
            // The material tag is taken through the IsmMaterial type, requesting the short form
            // like the section tag.
            if (Material != null)
            {
                IsmMaterial curveMemberMaterial = Material as IsmMaterial;
                tagList.Add(curveMemberMaterial.ChangeManagementUiTagOrUserTypeName(IsmObject.UiTagLength.Short));
            }
            return BuildUiTagFromTagList(tagList, tagLength);
        }

        /// <summary>
        /// Check the object against implementation-specific standards and begin a standards check.
        /// For objects with child objects, this recurses to check all children.
        /// See <see cref="IsmStandardsCheckResults"/> for details regarding the standards checking.
        /// </summary>
        /// <param name="checkResults">standards check results are automatically accumulated to this object</param>
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            // Base checks run first; each Check call below then adds its own result under the
            // identifier given as its first string.
            base.StandardsCheck(checkResults);

            // PlacementPoint must be set because SetPlacementPointAndAdjustLocation and
            // ReverseLocationAndAdjustAll both refuse to work without it.
            checkResults.CheckNonNull("PlacementPoint.Required", this, PlacementPoint, "PlacementPoint must be set.");
            IsmSection section = Section;
            // The two material rules have complementary conditions, so exactly one runs: without a
            // section, or with a section that does not include material, Material is expected;
            // with a section that includes material, Material is expected to be absent.
            if (section == null || !section.IncludesMaterial)
            {
                checkResults.CheckNonNull("Material.Required", this, Material, "Material should be set (if possible).");
            }
            if (section != null && section.IncludesMaterial)
            {
                checkResults.CheckNull("Material.NotRequired", this, Material, "Material should not be set as material is implied by section.");
            }
            // Checked after the material rules, so a member with no section gets both a
            // Material.Required and a Section.Required result.
            checkResults.CheckNonNull("Section.Required", this, Section, "Section must be set.");
            // Location, MirrorShapeAboutYAxis and Orientation are the inputs that the geometry and
            // reversal methods require, each producing its own Required result when missing.
            checkResults.CheckNonNull("Location.Required", this, Location, "Location must be set.");
            checkResults.CheckNonNull("MirrorShapeAboutYAxis.Required", this, MirrorShapeAboutYAxis, "MirrorShapeAboutYAxis must be set.");
            checkResults.CheckNonNull("Orientation.Required", this, Orientation, "Orientation must be set.");
            // The unit-vector and perpendicular checks are reported separately from the null
            // check, so a missing Orientation can yield several results at once.
            checkResults.CheckUnitVector("Orientation.UnitVector", this, Orientation, "Orientation should be unit vector.");
            checkResults.CheckPerpendicular("Location.Orientation.Perpendicular", this, Location, Orientation, "Orientation must be perpendicular to Location.StartDirection.");
        }

        /// <summary> See <see cref="Api_3_0.IIsmSpanningMember.AxesOrientation">Api_3_0.IIsmSpanningMember.AxesOrientation</see> </summary>
        public override IsmAxesOrientation3D AxesOrientation()
        {
            // Produces axes only for geometry that is straight in one direction: Orientation and
            // Location must exist, Location must have at least one region, every region must be
            // linear, and every region's start direction must align with the first within
            // LooseVectorTolerance; any failure returns null.
            IsmPoint3D orientation = Orientation;
            if (orientation == null)
            {
                return null;
            }
            IsmCurve3D location = Location;
            if (location == null)
            {
                return null;
            }
            // A curve with zero regions gives nothing to take a direction from, so it returns null
            // before the loop.
            int regionCount = location.RegionCount;
            if (regionCount < 1)
            {
                return null;
            }
            try
            {
                IsmPoint3D orca = null;
                // The first region's start direction becomes the reference; each later region is
                // compared with it, so a polyline bending partway through returns null even though
                // every segment is linear.
                for (int iRegion = 0; iRegion < regionCount; iRegion++)
                {
                    if (!location.IsRegionLinear(iRegion))
                    {
                        return null;
                    }
                    IsmCurve3D regionCurve = location.Region(iRegion);
                    IsmPoint3D direction = regionCurve.StartDirection;
                    if (orca == null)
                    {
                        orca = direction;
                    }
                    else if (!orca.IsAligned(direction, IsmTolerances.LooseVectorTolerance))
                    {
                        return null;
                    }
                }
                // Orientation is normalised before the dot product so the 0.5 limit compares
                // against the cosine between the two unit directions.
                IsmPoint3D orien = orientation.UnitVector();
                // Rejects an orientation too close to the member direction: with direction
                // (1,0,0), unit orientation (0.6,0,0.8) gives |dot| 0.6 and returns null, while
                // (0.3,0,0.954) gives 0.3 and continues.
                if (Math.Abs(orien.DotProduct(orca)) > 0.5)
                {
                    return null;
                }
                // The accepted orientation is replaced by the result of
                // ForcedUnitVectorPerpendicular against the member direction, the same helper
                // ForceOrientationPerpendicularToLocation uses.
                orien = IsmMath3D.ForcedUnitVectorPerpendicular(orca, orien);
                // The cross product is perpendicular to both inputs; with orientation (0,0,1) and
                // direction (1,0,0) it gives (0,1,0), and the axes are then built from the
                // direction and this vector.
                IsmPoint3D north = orien.CrossProduct(orca);
                return new IsmAxesOrientation3D(orca, north);
            }
            catch (Exception)
            {
                // Any exception from the geometry calls yields null, the same result as unsuitable
                // geometry, so callers cannot tell the two apart.
                return null;
            }
        }

        public override void AssignToSubStructure(IsmSubStructure ismSubStructure)
        {
            // Base assignment first, then the objects this member refers to: the material's real
            // material, the section and the stud zones, so all go into the same substructure.
            base.AssignToSubStructure(ismSubStructure);
            if (Material != null)
            {
                // Skipped when Material is null; otherwise its RealMaterial, not the wrapper, is
                // the object assigned.
                AssignToSubStructure(ismSubStructure, (IsmObject)Material.RealMaterial);
            }
            // Section and ShearStudZones are passed whether or not they are set; ShearStudZones
            // comes from GetNeverNullListProperty, so it is a list even with no zones.
            AssignToSubStructure(ismSubStructure, Section);
            AssignToSubStructure(ismSubStructure, ShearStudZones);
        }

        #endregion

        #region Properties, Joins, and Paths

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.ReactionForceAtStart">Api_3_0.IIsmCurveMember.ReactionForceAtStart</see> </summary>
        public double? ReactionForceAtStart { get { return (double?)GetProperty("ReactionForceAtStart"); } set { SetProperty("ReactionForceAtStart", value); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.ReactionForceAtEnd">Api_3_0.IIsmCurveMember.ReactionForceAtEnd</see> </summary>
        public double? ReactionForceAtEnd { get { return (double?)GetProperty("ReactionForceAtEnd"); } set { SetProperty("ReactionForceAtEnd", value); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.ReactionMomentAtStart">Api_3_0.IIsmCurveMember.ReactionMomentAtStart</see> </summary>
        public double? ReactionMomentAtStart { get { return (double?)GetProperty("ReactionMomentAtStart"); } set { SetProperty("ReactionMomentAtStart", value); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.ReactionMomentAtEnd">Api_3_0.IIsmCurveMember.ReactionMomentAtEnd</see> </summary>
        public double? ReactionMomentAtEnd { get { return (double?)GetProperty("ReactionMomentAtEnd"); } set { SetProperty("ReactionMomentAtEnd", value); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.ReactionLimitState">Api_3_0.IIsmCurveMember.ReactionLimitState</see> </summary>
        public Api_5_0.IsmLimitState? ReactionLimitState { get { return (Api_5_0.IsmLimitState?)GetProperty("ReactionLimitState"); } set { SetProperty("ReactionLimitState", value); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.SteelConnectionTagAtEnd">Api_3_0.IIsmCurveMember.SteelConnectionTagAtEnd</see> </summary>
        public List<string> SteelConnectionTagAtEnd { get { return (List<string>)GetProperty("SteelConnectionTagAtEnd"); } set { SetProperty("SteelConnectionTagAtEnd", value); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.SteelConnectionTagAtStart">Api_3_0.IIsmCurveMember.SteelConnectionTagAtStart</see> </summary>
        public List<string> SteelConnectionTagAtStart { get { return (List<string>)GetProperty("SteelConnectionTagAtStart"); } set { SetProperty("SteelConnectionTagAtStart", value); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.NodesInOrder">Api_3_0.IIsmCurveMember.NodesInOrder</see> </summary>
        public List<IsmNode> NodesInOrder
        {
            // Orders the member's nodes along Location: nodes without a location are dropped, each
            // remaining node gets curve.Ratio of its location, and the list is sorted by that
            // ratio. Returns null when Location is null or any step throws, and an empty list when
            // no node has a location.
            get
            {
                IsmCurve3D curve = Location;
                if (curve == null)
                {
                    return null;
                }
                // A line segment is never treated as closed; only other curve types are asked
                // IsClosed, with LooseClosedCurveTolerance.
                bool isLine = curve is IsmLineSegment3D;
                bool isClosed = !isLine && curve.IsClosed(0.0, IsmTolerances.LooseClosedCurveTolerance);
                try
                {
                    // The list returned by Nodes is edited in place by the removals, the sort and
                    // the seam step below, and that same list is returned.
                    List<IsmNode> nodesCurveOrder = Nodes;
                    int count = nodesCurveOrder.Count;
                    // Walking backwards keeps RemoveAt from shifting the indexes still to be
                    // visited.
                    for (int i = count - 1; i >= 0; i--)
                    {
                        IsmNode nodeCurveOrder = nodesCurveOrder[i];
                        if (nodeCurveOrder.Location == null)
                            nodesCurveOrder.RemoveAt(i);
                    }
                    // Returning here also keeps the closed-curve step from indexing element 0 of
                    // an empty list.
                    if (nodesCurveOrder.Count == 0)
                    {
                        return nodesCurveOrder;
                    }
                    // Ratios are computed once per node so the comparison does not recompute them;
                    // the dictionary is keyed by node, so a node listed twice shares one ratio.
                    Dictionary<IsmNode, double> nodeRatios = new Dictionary<IsmNode, double>();
                    foreach (IsmNode nodeCurveOrder in nodesCurveOrder)
                    {
                        IsmPoint3D nodeLocation = nodeCurveOrder.Location;
                        double ratio = curve.Ratio(nodeLocation);
                        nodeRatios[nodeCurveOrder] = ratio;
                    }
                    // Orders ascending by ratio with equal ratios comparing 0; List.Sort is not
                    // stable, so nodes with the same ratio may come out in either order.
                    Comparison<IsmNode> orderByRatio = (node1, node2) =>
                    {
                        double ratio1 = nodeRatios[node1];
                        double ratio2 = nodeRatios[node2];
                        if (ratio1 < ratio2) return -1;
                        if (ratio1 == ratio2) return 0;
                        return 1;
                    };
                    nodesCurveOrder.Sort(orderByRatio);
                    // On a closed curve the node nearest the seam is repeated at the other end.
                    // Ratios 0.05, 0.5, 0.9: first gap 0.05 ≤ last gap 0.1, so the first node is
                    // appended, giving n0, n1, n2, n0. Ratios 0.2, 0.5, 0.97: 0.2 > 0.03, so the
                    // last node is inserted at the front, giving n2, n0, n1, n2.
                    if (isClosed)
                    {
                        IsmNode firstNode = nodesCurveOrder[0];
                        IsmNode lastNode = nodesCurveOrder[nodesCurveOrder.Count - 1];
                        // The first node's gap is measured from ratio 0 and the last node's from
                        // ratio 1, so both are distances in ratio along the curve from the seam.
                        double firstRatio = nodeRatios[firstNode] - 0.0;
                        double lastRatio = 1.0 - nodeRatios[lastNode];
                        if (firstRatio <= lastRatio)
                        {
                            nodesCurveOrder.Add(firstNode);
                        }
                        else
                        {
                            nodesCurveOrder.Insert(0, lastNode);
                        }
                    }
                    return nodesCurveOrder;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.FirstNode">Api_3_0.IIsmCurveMember.FirstNode</see> </summary>
        public IsmNode FirstNode
        {
            // Recomputes the whole ordering on each call and returns its first element; null when
            // the ordering is null or empty.
            get
            {
                List<IsmNode> nodesInOrder = NodesInOrder;
                if (nodesInOrder == null || nodesInOrder.Count == 0)
                {
                    return null;
                }
                return nodesInOrder[0];
            }
        }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.LastNode">Api_3_0.IIsmCurveMember.LastNode</see> </summary>
        public IsmNode LastNode
        {
            // Also recomputes the ordering; on a closed curve the seam step makes this the same
            // node as FirstNode.
            get
            {
                List<IsmNode> nodesInOrder = NodesInOrder;
                if (nodesInOrder == null || nodesInOrder.Count == 0)
                {
                    return null;
                }
                return nodesInOrder[nodesInOrder.Count - 1];
            }
        }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.IsStartNode">Api_3_0.IIsmCurveMember.IsStartNode</see> </summary>
        public bool? IsStartNode(IsmNode node, double tolerance)
        {
            // Returns null when the node has no location or the member has no first node, false
            // for any node other than FirstNode, and otherwise whether ratio × length is within
            // tolerance. The node must not be null, since its Location is read first. Example:
            // ratio 0.01 on a 5000-long curve gives 50, so tolerance 10 yields false.
            IsmPoint3D location = node.Location;
            if (location == null)
            {
                return null;
            }
            IsmNode firstNode = FirstNode;
            if (firstNode == null)
            {
                return null;
            }
            if (node != firstNode)
                return false;
            // Location is not null-checked here because a non-null FirstNode already required
            // NodesInOrder to have found a Location.
            IsmCurve3D curve = Location;
            double ratio = curve.Ratio(location);
            double distanceFromStart = ratio * curve.Length;
            return distanceFromStart <= tolerance;
        }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.IsEndNode">Api_3_0.IIsmCurveMember.IsEndNode</see> </summary>
        public bool? IsEndNode(IsmNode node, double tolerance)
        {
            // Mirror of IsStartNode measured from the far end: only LastNode can return true, with
            // distance (1 − ratio) × length. Example: ratio 0.998 on a 5000-long curve gives 10,
            // so tolerance 10 yields true.
            IsmPoint3D location = node.Location;
            if (location == null)
            {
                return null;
            }
            IsmNode lastNode = LastNode;
            if (lastNode == null)
            {
                return null;
            }
            if (node != lastNode)
                return false;
            IsmCurve3D curve = Location;
            double ratio = curve.Ratio(location);
            double distanceFromEnd = (1.0 - ratio) * curve.Length;
            return distanceFromEnd <= tolerance;
        }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.IsInteriorNode">Api_3_0.IIsmCurveMember.IsInteriorNode</see> </summary>
        public bool? IsInteriorNode(IsmNode node, double tolerance)
        {
            // Both tests run and either null makes the result null; otherwise the node is interior
            // when neither test is true, which includes the first node if it lies farther than
            // tolerance from the start.
            bool? isStartNode = IsStartNode(node, tolerance);
            bool? isEndNode = IsEndNode(node, tolerance);
            if (!isStartNode.HasValue || !isEndNode.HasValue)
            {
                return null;
            }
            return !isStartNode.Value && !isEndNode.Value;
        }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.AlignNodes">Api_3_0.IIsmCurveMember.AlignNodes()</see> </summary>
        public bool AlignNodes()
        {
            // Marks every node as alignable; the overload only tests keys with ContainsKey, so the
            // stored value 1 is never read. The distance moved is discarded.
            Dictionary<IsmNode, int> dict = new Dictionary<IsmNode, int>();
            foreach (IsmNode node in Nodes)
            {
                dict[node] = 1;
            }
            double totalDistanceMoved = 0;
            return AlignNodes(dict, ref totalDistanceMoved);
        }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.AlignNodes">Api_3_0.IIsmCurveMember.AlignNodes(Dictionary&lt;IsmNode,Int&gt;, ref totalDistanceMoved)</see> </summary>
        public bool AlignNodes(Dictionary<IsmNode, int> alignableNodes, ref double totalDistanceMoved)
        {
            // Reset first, so each early return reports zero distance moved.
            totalDistanceMoved = 0.0;
            IsmCurve3D curve = Location;
            if (curve == null)
            {
                return false;
            }
            // Closed curves are rejected because their start and end points give no usable chord.
            if (curve.IsClosed(0.0, IsmTolerances.LooseClosedCurveToleranceInApiUnits))
            {
                return false;
            }
            // The chord from curve start to end must lie within a tenth of its own length of every
            // default polyline point: a chord of 10 gives tolerance 1, and a point 1.5 from the
            // chord's line returns false without moving anything.
            IsmLineSegment3D lineFromCurve = new IsmLineSegment3D(curve.StartPoint, curve.EndPoint);
            double tolerance = lineFromCurve.Length / 10.0;
            IsmPolyline3D defaultPolylineFromCurve = curve.ToDefaultPolyline();
            for (int iPoint = 0, pointCount = defaultPolylineFromCurve.PointCount; iPoint < pointCount; iPoint++)
            {
                IsmPoint3D point = defaultPolylineFromCurve.Point(iPoint);
                if (lineFromCurve.DistanceFromLine(point) > tolerance)
                {
                    return false;
                }
            }

            // A null ordering returns false; with two or fewer nodes there is no interior node to
            // move, so the result is true with zero distance.
            var nodesInOrder = NodesInOrder;
            if (nodesInOrder == null)
            {
                return false;
            }
            if (nodesInOrder.Count <= 2)
            {
                return true;
            }

            int nNodes = nodesInOrder.Count;
            IsmNode firstNode = nodesInOrder[0];
            IsmNode lastNode = nodesInOrder[nNodes - 1];
            // Interior nodes are projected onto the line through the first and last ordered nodes,
            // not onto the curve chord; end nodes never move. With ends (0,0,0) and (10,0,0), a
            // node at (5,1,0) moves to (5,0,0) and adds 1 to the total.
            IsmLineSegment3D lineFromNodes = new IsmLineSegment3D(firstNode.Location, lastNode.Location);
            for (int iNode = 1; iNode < nNodes - 1; iNode++)
            {
                IsmNode node = nodesInOrder[iNode];
                // Nodes not listed in alignableNodes keep their location and add nothing to the
                // total.
                if (alignableNodes.ContainsKey(node))
                {
                    var nodeLocation = node.Location;
                    IsmPoint3D projectedLocation = lineFromNodes.ClosestLinePoint(nodeLocation);
                    totalDistanceMoved += (nodeLocation.Distance(projectedLocation));
                    node.Location = projectedLocation;
                }
            }
            return true;
        }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.IsProbablyConcrete">Api_3_0.IIsmCurveMember.IsProbablyConcrete()</see> </summary>
        public bool IsProbablyConcrete()
        {
            // A concrete material decides true and any other material decides false; only with no
            // material does the SystemKind name decide, true when it contains "Concrete", with an
            // unset SystemKind treated as Unspecified.
            IsmCurveMemberMaterial material = Material;
            if (material is IsmConcrete)
            {
                return true;
            }
            if (material != null)
            {
                return false;
            }
            // material is null; now test for concrete from system kind
            Api_5_0.IsmCurveMemberSystemKind? myKind = SystemKind;
            string myKindString = Enum.GetName(typeof(Api_5_0.IsmCurveMemberSystemKind), myKind ?? Api_5_0.IsmCurveMemberSystemKind.Unspecified);
            return myKindString.Contains("Concrete");
        }

        /// <summary>
        /// Finds a start direction even where curve.StartDirection throws: it falls back to the
        /// curve's default polyline and returns the direction of its first segment with positive
        /// length, so a leading zero-length segment from a repeated point is skipped. Returns null
        /// for a null curve, a polyline with no such segment, or a second failure.
        /// </summary>
        private static IsmPoint3D GetStartDirection(IsmCurve3D curve)
        {
            if (curve == null)
            {
                return null;
            }
            try
            {
                return (IsmPoint3D)curve.StartDirection;
            }
            catch (Exception)
            {
                // try again from underlying polyline
            }
            try
            {
                IsmPolyline3D polyline = (IsmPolyline3D)curve.ToDefaultPolyline();
                for (int iSegment = 0; iSegment < polyline.SegmentCount; iSegment++)
                {
                    IsmLineSegment3D segment = polyline.Segment(iSegment);
                    if (segment.Length > 0.0)
                    {
                        return (IsmPoint3D)segment.StartDirection;
                    }
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.GetBoundingBox">Api_3_0.IIsmCurveMember.GetBoundingBox()</see> </summary>
        public override IsmBoundingBox GetBoundingBox()
        {
            // Bounds the default polyline of Location, then expands the box by one margin on every
            // axis. The margin is the diagonal of a constant section's 2D shape bounds when
            // available, else the curve length: bounds from (0,0) to (3,4) give 5, so ExpandedBox
            // receives 5 for x, y and z.
            double? maxDimension = null;
            if (Location == null)
            {
                return null;
            }
            IsmConstantSection constantSection = Section as IsmConstantSection;
            if (constantSection != null)
            {
                IsmBoundingBox2D sectionBounds = constantSection.Shape.BoundingBox;
                if (sectionBounds != null)
                    maxDimension = sectionBounds.MaxPoint.Distance(sectionBounds.MinPoint);
            }
            // Varying sections, other section types, missing sections and shapes without bounds
            // all fall back to the curve length as the margin.
            if (maxDimension == null)
                maxDimension = Location.Length;

            // The box is built from the polyline's control points; a polyline with none returns
            // null instead of an empty box.
            List<IsmPoint3D> locationPoints = Location.ToDefaultPolyline().ControlPoints();
            if (locationPoints.Count == 0)
            {
                return null;
            }
            IsmBoundingBox boundingBox = new IsmBoundingBox((Api_5_0.IIsmPolyline3D)new IsmPolyline3D(locationPoints.ToArray(), IsmPolylineCreationFlags.None));
            return boundingBox.ExpandedBox(maxDimension.Value, maxDimension.Value, maxDimension.Value);
        }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.SetUseBasedOnLocation">Api_3_0.IIsmCurveMember.SetUseBasedOnLocation()</see> </summary>
        public bool SetUseBasedOnLocation()
        {
            // Sets Use only when it is unset, Location exists and the curve is open within 1% of
            // its length; then the Z component of the unit start-to-end chord decides: below 0.42
            // Girder, below 0.87 Brace, otherwise Column. Chord (3,0,4) normalised has Z 0.8,
            // giving Brace; (1,0,0.2) gives about 0.196, Girder; (0,0,1) gives Column.
            if (Use != null)
            {
                return false;
            }
            IsmCurve3D curve = Location;
            if (curve == null)
            {
                return false;
            }
            double length = curve.Length;
            double position = 0.0;
            // A curve of length 200 gets closure tolerance 2, so the tolerance scales with the
            // member.
            double tolerance = length / 100.0;
            if (curve.IsClosed(position, tolerance))
            {
                return false;
            }
            // Only the chord's Z component is used, so a curved member is classified by its end
            // points alone.
            IsmPoint3D lengthDirection = curve.EndPoint.Minus(curve.StartPoint).UnitVector();
            double verticalDotProduct = Math.Abs(lengthDirection.Z);
            if (verticalDotProduct < 0.42)
            {
                Use = Api_5_0.IsmCurveMemberUse.Girder;
            }
            else if (verticalDotProduct < 0.87)
            {
                Use = Api_5_0.IsmCurveMemberUse.Brace;
            }
            else
            {
                Use = Api_5_0.IsmCurveMemberUse.Column;
            }
            return true;
        }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.CoordinateSystemAtStart">Api_3_0.IIsmCurveMember.CoordinateSystemAtStart()</see> </summary>
        public IsmCoordinateSystem3D CoordinateSystemAtStart()
        {
            // Builds the coordinate system at the curve start from the start point, the direction
            // found by GetStartDirection and the cross product of Orientation with that direction,
            // passed in that order. Returns null when Location or Orientation is missing or any
            // call throws.
            try
            {
                IsmCurve3D curve = Location;
                IsmPoint3D orient = Orientation;
                if (curve == null || orient == null)
                {
                    return null;
                }
                IsmPoint3D origin = curve.StartPoint;
                IsmPoint3D startDirection = GetStartDirection(curve);
                IsmPoint3D zDirection = orient.CrossProduct(startDirection);
                return new IsmCoordinateSystem3D((IsmPoint3D)origin, (IsmPoint3D)startDirection, (IsmPoint3D)zDirection);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Passes both coordinate systems to every feature's UpdateForChangedCoordinateSystem.
        /// Callers capture the old system before changing Location or Orientation and the new one
        /// afterwards, so the features get both frames of the change.
        /// </summary>
        private void UpdateDataForChangedCoordinateSystem(IsmCoordinateSystem3D oldCoordinateSystem, IsmCoordinateSystem3D newCoordinateSystem)
        {
            // A null coordinate system on either side is reported through IsmLogger.error.
            if (oldCoordinateSystem == null || newCoordinateSystem == null)
            {
                IsmLogger.error("Attempting to make coordinate system adjustments for null coordinate systems");
            }
            List<IsmFeature> Features = this.Features;
            foreach (IsmFeature feature in Features)
            {
                IsmFeature realFeature = feature;
                realFeature.UpdateForChangedCoordinateSystem(oldCoordinateSystem, newCoordinateSystem);
            }
        }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.AddShearStudZone">Api_3_0.IIsmCurveMember.AddShearStudZone()</see> </summary>
        public IsmShearStudZone AddShearStudZone()
        {
            // The new zone's index is one more than the largest existing index, starting from −1
            // so the first zone gets 0; existing indexes 0, 1 and 4 give 5. The model creates the
            // zone from the arguments (this member, index), and the created object is returned.
            int maxIndex = -1;
            IList<IsmShearStudZone> zones = ShearStudZones;
            if (zones != null)
            {
                foreach (IsmShearStudZone zone in zones)
                {
                    maxIndex = Math.Max(maxIndex, zone.Index);
                }
            }
            int nextIndex = maxIndex + 1;
            object[] args = { this, nextIndex };
            IsmShearStudZone zone1 = (IsmShearStudZone)Model.AddSubObject(Api_5_0.IsmObjectType.ShearStudZone, args);
            return zone1;
        }

        /// <summary> See <see cref="Api_3_0.IIsmShearStudZone_Member.ShearStudZones">Api_3_0.IIsmShearStudZone_Member.ShearStudZones</see> </summary>
        public List<IsmShearStudZone> ShearStudZones { get { return this.GetNeverNullListProperty<IsmShearStudZone>("ShearStudZones"); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.ShearStudZonesInOrder">Api_3_0.IIsmCurveMember.ShearStudZonesInOrder</see> </summary>
        public List<IsmShearStudZone> ShearStudZonesInOrder
        {
            // Sorts the list returned by ShearStudZones in place by ascending Index and returns
            // that list; equal indexes compare 0.
            get
            {
                List<IsmShearStudZone> zones = ShearStudZones;
                Comparison<IsmShearStudZone> orderByIndex = (zone1, zone2) =>
                    (zone1.Index < zone2.Index) ? -1 : ((zone1.Index == zone2.Index) ? 0 : 1);
                zones.Sort(orderByIndex);
                return zones;
            }
        }

        /// <summary> See <see cref="Api_3_0.IIsmShearStudZone_Member.TotalShearStudCount">Api_3_0.IIsmShearStudZone_Member.TotalShearStudCount</see> </summary>
        public int? TotalShearStudCount
        {
            // Adds every zone's StudCount; one zone with no count makes the whole total null, and
            // no zones gives 0. Counts 3 and 5 give 8; 3 and null give null.
            get
            {
                int total = 0;
                List<IsmShearStudZone> zones = ShearStudZones;
                foreach (IsmShearStudZone zone in zones)
                {
                    if (zone.StudCount == null)
                    {
                        return null;
                    }
                    else
                    {
                        total += (int)zone.StudCount;
                    }
                }
                return total;
            }
        }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.AxialBehavior">Api_3_0.IIsmCurveMember.AxialBehavior</see> </summary>
        public Api_5_0.IsmCurveMemberAxialBehavior? AxialBehavior { get { return (Api_5_0.IsmCurveMemberAxialBehavior?)GetProperty("AxialBehavior"); } set { SetProperty("AxialBehavior", value); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.Camber">Api_3_0.IIsmCurveMember.Camber</see> </summary>
        public double? Camber { get { return (double?)GetProperty("Camber"); } set { SetProperty("Camber", value); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.RAxisTranslationFixity1">Api_3_0.IIsmCurveMember.RAxisTranslationFixity1</see> </summary>
        public bool? RAxisTranslationFixity1 { get { return (bool?)GetProperty("RAxisTranslationFixity1"); } set { SetProperty("RAxisTranslationFixity1", value); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.RAxisTranslationFixity2">Api_3_0.IIsmCurveMember.RAxisTranslationFixity2</see> </summary>
        public bool? RAxisTranslationFixity2 { get { return (bool?)GetProperty("RAxisTranslationFixity2"); } set { SetProperty("RAxisTranslationFixity2", value); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.RAxisRotationFixity1">Api_3_0.IIsmCurveMember.RAxisRotationFixity1</see> </summary>
        public bool? RAxisRotationFixity1 { get { return (bool?)GetProperty("RAxisRotationFixity1"); } set { SetProperty("RAxisRotationFixity1", value); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.RAxisRotationFixity2">Api_3_0.IIsmCurveMember.RAxisRotationFixity2</see> </summary>
        public bool? RAxisRotationFixity2 { get { return (bool?)GetProperty("RAxisRotationFixity2"); } set { SetProperty("RAxisRotationFixity2", value); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.SAxisTranslationFixity1">Api_3_0.IIsmCurveMember.SAxisTranslationFixity1</see> </summary>
        public bool? SAxisTranslationFixity1 { get { return (bool?)GetProperty("SAxisTranslationFixity1"); } set { SetProperty("SAxisTranslationFixity1", value); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.SAxisTranslationFixity2">Api_3_0.IIsmCurveMember.SAxisTranslationFixity2</see> </summary>
        public bool? SAxisTranslationFixity2 { get { return (bool?)GetProperty("SAxisTranslationFixity2"); } set { SetProperty("SAxisTranslationFixity2", value); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.SAxisRotationFixity1">Api_3_0.IIsmCurveMember.SAxisRotationFixity1</see> </summary>
        public bool? SAxisRotationFixity1 { get { return (bool?)GetProperty("SAxisRotationFixity1"); } set { SetProperty("SAxisRotationFixity1", value); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.SAxisRotationFixity2">Api_3_0.IIsmCurveMember.SAxisRotationFixity2</see> </summary>
        public bool? SAxisRotationFixity2 { get { return (bool?)GetProperty("SAxisRotationFixity2"); } set { SetProperty("SAxisRotationFixity2", value); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.TAxisTranslationFixity1">Api_3_0.IIsmCurveMember.TAxisTranslationFixity1</see> </summary>
        public bool? TAxisTranslationFixity1 { get { return (bool?)GetProperty("TAxisTranslationFixity1"); } set { SetProperty("TAxisTranslationFixity1", value); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.TAxisTranslationFixity2">Api_3_0.IIsmCurveMember.TAxisTranslationFixity2</see> </summary>
        public bool? TAxisTranslationFixity2 { get { return (bool?)GetProperty("TAxisTranslationFixity2"); } set { SetProperty("TAxisTranslationFixity2", value); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.TAxisRotationFixity1">Api_3_0.IIsmCurveMember.TAxisRotationFixity1</see> </summary>
        public bool? TAxisRotationFixity1 { get { return (bool?)GetProperty("TAxisRotationFixity1"); } set { SetProperty("TAxisRotationFixity1", value); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.TAxisRotationFixity2">Api_3_0.IIsmCurveMember.TAxisRotationFixity2</see> </summary>
        public bool? TAxisRotationFixity2 { get { return (bool?)GetProperty("TAxisRotationFixity2"); } set { SetProperty("TAxisRotationFixity2", value); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.Location">Api_3_0.IIsmCurveMember.Location</see> </summary>
        public IsmCurve3D Location { get { return (IsmCurve3D)GetProperty("Location"); } set { SetProperty("Location", value); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.Use">Api_3_0.IIsmCurveMember.Use</see> </summary>
        public Api_5_0.IsmCurveMemberUse? Use { get { return (Api_5_0.IsmCurveMemberUse?)GetProperty("Use"); } set { SetProperty("Use", value); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.Orientation">Api_3_0.IIsmCurveMember.Orientation</see> </summary>
        public IsmPoint3D Orientation { get { return (IsmPoint3D)GetProperty("Orientation"); } set { SetProperty("Orientation", value); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.AutoLength">Api_3_0.IIsmCurveMember.AutoLength</see> </summary>
        public double? AutoLength { get { return (double?)GetProperty("AutoLength"); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.AutoVolume">Api_3_0.IIsmCurveMember.AutoVolume</see> </summary>
        public double? AutoVolume { get { return (double?)GetProperty("AutoVolume"); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.AutoWeight">Api_3_0.IIsmCurveMember.AutoWeight</see> </summary>
        public double? AutoWeight { get { return (double?)GetProperty("AutoWeight"); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.SetPlacementPointAndAdjustLocation(Api_3_0.IsmSectionPlacementPoint)">Api_3_0.IIsmCurveMember.SetPlacementPointAndAdjustLocation(Api_3_0.IsmSectionPlacementPoint)</see> </summary>
        public bool SetPlacementPointAndAdjustLocation(Api_5_0.IsmSectionPlacementPoint placementPoint)
        {
            // Moves the member so its section sits at a new placement point. It needs a current
            // placement point, a constant section, Orientation, the mirror flag and Location, else
            // it returns false; the same point returns true with nothing changed. Location must be
            // a line segment or a one-segment polyline, and the result is always stored as a line
            // segment.
            Api_5_0.IsmSectionPlacementPoint? oldPlacementPoint = PlacementPoint;
            IsmConstantSection myConstantSection = Section as IsmConstantSection;
            IsmPoint3D s2t = Orientation;
            bool? mirrorShapeAboutYAxis = MirrorShapeAboutYAxis;
            var oldCurve = Location;
            if (!oldPlacementPoint.HasValue ||
                myConstantSection == null ||
                s2t == null ||
                mirrorShapeAboutYAxis == null ||
                oldCurve == null)
            {
                return false;
            }
            if (oldPlacementPoint.Value == placementPoint)
            {
                return true;
            }
            // Straight geometry is required because the shift is computed from one line direction;
            // a multi-segment polyline or any other curve returns false without changes.
            IsmLineSegment3D oldLine = oldCurve as IsmLineSegment3D;
            IsmPolyline3D oldPolyline = oldCurve as IsmPolyline3D;
            if (oldLine == null)
            {
                if (oldPolyline == null)
                {
                    return false;
                }
                if (oldPolyline.SegmentCount != 1)
                {
                    return false;
                }
                oldLine = (IsmLineSegment3D)oldPolyline.Segment(0);
            }
            // Captured before Location changes, since once Location is reassigned
            // CoordinateSystemAtStart describes the moved line.
            IsmCoordinateSystem3D oldCoordinateSystem = CoordinateSystemAtStart();
            IsmPoint2D s2TLastPoint;
            IsmPoint2D s2TNextPoint;
            // The mirror flag chooses mirrored or plain section locations for both the old and the
            // new point, so the difference is taken within one convention.
            if (mirrorShapeAboutYAxis.Value)
            {
                s2TLastPoint = myConstantSection.MirroredPlacementPointLocation(oldPlacementPoint.Value);
                s2TNextPoint = myConstantSection.MirroredPlacementPointLocation(placementPoint);
            }
            else
            {
                s2TLastPoint = myConstantSection.PlacementPointLocation(oldPlacementPoint.Value);
                s2TNextPoint = myConstantSection.PlacementPointLocation(placementPoint);
            }
            // The 2D delta maps X onto the lateral direction (orientation × curve direction) and Y
            // onto orientation. With curve direction (1,0,0), orientation (0,0,1) and delta
            // (2,−3), lateral is (0,1,0) and the line is offset by (0,2,−3).
            IsmPoint2D s2TDelta = s2TNextPoint.Minus(s2TLastPoint);
            IsmPoint3D curveDirection = oldLine.UnitVector();
            IsmPoint3D orientationDirection = s2t.UnitVector();
            IsmPoint3D lateralDirection = orientationDirection.CrossProduct(curveDirection);
            IsmPoint3D tDirection = lateralDirection;
            IsmPoint3D sDirection = orientationDirection;
            IsmPoint3D s2TDeltaOn3D = tDirection.Times(s2TDelta.X).Plus(sDirection.Times(s2TDelta.Y));
            IsmLineSegment3D newLine = oldLine.Offset(s2TDeltaOn3D);
            // Location is written before PlacementPoint, and the features are updated last, with
            // the new coordinate system read after both writes.
            Location = newLine;
            PlacementPoint = placementPoint;
            UpdateDataForChangedCoordinateSystem(oldCoordinateSystem, CoordinateSystemAtStart());
            return true;
        }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.CopyShadowMirrorAndAdjustAll">Api_3_0.IIsmCurveMember.CopyShadowMirrorAndAdjustAll()</see> </summary>
        public bool CopyShadowMirrorAndAdjustAll()
        {
            // Reverses this member only when the shadow member's mirror flag and this member's are
            // both known and differ; an equal or unknown flag returns false, otherwise the result
            // of ReverseLocationAndAdjustAll is returned.
            IsmCurveMember shadowCurveMember = (IsmCurveMember)ShadowObject();
            if (shadowCurveMember == null)
            {
                return false;
            }
            bool? shadowMirrorShapeAboutYAxis = shadowCurveMember.MirrorShapeAboutYAxis;
            bool? myMirrorShapeAboutYAxis = MirrorShapeAboutYAxis;
            if (shadowMirrorShapeAboutYAxis == null || myMirrorShapeAboutYAxis == null)
            {
                return false;
            }
            if (shadowMirrorShapeAboutYAxis == myMirrorShapeAboutYAxis)
            {
                return false;
            }
            return ReverseLocationAndAdjustAll();
        }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.CopyShadowShearStudZones">Api_3_0.IIsmCurveMember.CopyShadowShearStudZones(int studCount)</see> </summary>
        public bool CopyShadowShearStudZones(int studCount)
        {
            // Copies zones only onto a member that has none; a non-empty list is logged as a
            // warning and refused, so existing zones are never merged with copied ones.
            if (ShearStudZones.Count > 0)
            {
                IsmLogger.warning("IsmCurveMember.CopyShadowShearStudZones() called when ShearStudZones is not empty (programming error?)");
                return false;
            }
            IsmCurveMember shadowCurveMember = (IsmCurveMember)ShadowObject();
            if (shadowCurveMember == null)
            {
                return false;
            }
            // The shadow's total must be known and equal to studCount: shadow zones of 4 and 6
            // total 10, so studCount 10 proceeds and 9 returns false.
            int? totalShadowStudCount = shadowCurveMember.TotalShearStudCount;
            if (totalShadowStudCount == null || studCount != totalShadowStudCount)
            {
                return false;
            }
            // Zones are copied in the shadow's index order; since this member starts empty,
            // AddShearStudZone gives the copies indexes 0, 1, … in that order, each with the
            // shadow zone's StudCount.
            List<IsmShearStudZone> shadowZones = shadowCurveMember.ShearStudZonesInOrder;
            foreach (IsmShearStudZone shadowZone in shadowZones)
            {
                IsmShearStudZone zone = this.AddShearStudZone();
                zone.StudCount = shadowZone.StudCount;
            }
            return true;
        }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.CopyShadowPlacementPointAndAdjustLocation">Api_3_0.IIsmCurveMember.CopyShadowPlacementPointAndAdjustLocation()</see> </summary>
        public bool CopyShadowPlacementPointAndAdjustLocation()
        {
            // The shadow is found by this member's Id and cast with as, so a shadow of another
            // type returns false rather than throwing.
            IsmCurveMember shadowCurveMember = Model.FindShadowObject(Id) as IsmCurveMember;
            if (shadowCurveMember == null)
            {
                return false;
            }
            Api_5_0.IsmSectionPlacementPoint? shadowPlacementPoint = shadowCurveMember.PlacementPoint;
            if (shadowPlacementPoint == null)
            {
                return false;
            }
            // The shadow's placement point is applied through SetPlacementPointAndAdjustLocation,
            // so all of its preconditions apply and its result is returned.
            return SetPlacementPointAndAdjustLocation(shadowCurveMember.PlacementPoint.Value);
        }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.CopyCompatibleShadowSystemKind">Api_3_0.IIsmCurveMember.CopyCompatibleShadowSystemKind()</see> </summary>
        public bool CopyCompatibleShadowSystemKind()
        {
            // Copies the shadow's SystemKind when this member has none, or when the shadow's enum
            // name starts with this member's name after a trailing "Unspecified" is removed. A
            // name "XUnspecified" becomes the prefix "X", so a shadow "XY" is copied and "Z" is
            // refused; a name without that suffix accepts only shadow names starting with the
            // whole name.
            IsmCurveMember shadowCurveMember = Model.FindShadowObject(Id) as IsmCurveMember;
            if (shadowCurveMember == null)
            {
                return false;
            }
            Api_5_0.IsmCurveMemberSystemKind? shadowSystemKind = shadowCurveMember.SystemKind;
            if (shadowSystemKind == null)
            {
                return false;
            }
            Api_5_0.IsmCurveMemberSystemKind? mySystemKind = SystemKind;
            Type e = typeof(Api_5_0.IsmCurveMemberSystemKind);
            if (mySystemKind == null)
            {
                SystemKind = shadowSystemKind;
                return true;
            }
            string myString = Enum.GetName(e, mySystemKind);
            string shadowString = Enum.GetName(e, shadowSystemKind);
            if (myString.EndsWith("Unspecified"))
            {
                // "Unspecified" has 11 characters, so this drops exactly that suffix.
                myString = myString.Substring(0, myString.Length - 11);
            }
            if (shadowString.StartsWith(myString))
            {
                SystemKind = shadowSystemKind;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.CopyShadowId(double)">Api_3_0.IIsmCurveMember.CopyShadowId(double)</see> </summary>
        public bool CopyShadowId(double tolerance)
        {
            // Matches this member to a shadow on Location alone within the given tolerance; the
            // two lists are read in parallel, so each property name needs a tolerance at the same
            // position.
            List<string> propertiesToMatch = new List<string>();
            List<ShadowPropertyTolerance> toleranceRequirements = new List<ShadowPropertyTolerance>();
            propertiesToMatch.Add("Location");
            toleranceRequirements.Add(ShadowPropertyTolerance.New(tolerance));
            return IsmShadowModelUtilities.CopyShadowId(this, propertiesToMatch, toleranceRequirements);
        }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.MirrorShapeAboutYAxis">Api_3_0.IIsmCurveMember.MirrorShapeAboutYAxis</see> </summary>
        public bool? MirrorShapeAboutYAxis { get { return (bool?)GetProperty("MirrorShapeAboutYAxis"); } set { SetProperty("MirrorShapeAboutYAxis", value); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.PlacementPoint">Api_3_0.IIsmCurveMember.PlacementPoint</see> </summary>
        public Api_5_0.IsmSectionPlacementPoint? PlacementPoint { get { return (Api_5_0.IsmSectionPlacementPoint?)GetProperty("PlacementPoint"); } set { SetProperty("PlacementPoint", value); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.Material">Api_3_0.IIsmCurveMember.Material</see> </summary>
        public IsmCurveMemberMaterial Material { get { return (IsmCurveMemberMaterial)GetProperty("Material"); } set { SetProperty("Material", value); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.Section">Api_3_0.IIsmCurveMember.Section</see> </summary>
        public IsmSection Section { get { return (IsmSection)GetProperty("Section"); } set { SetProperty("Section", value); } }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.SystemKind">Api_3_0.IIsmCurveMember.SystemKind</see> </summary>
        public Api_5_0.IsmCurveMemberSystemKind? SystemKind { get { return (Api_5_0.IsmCurveMemberSystemKind?)GetProperty("SystemKind"); } set { SetProperty("SystemKind", value); } }

        /// <summary> See <see cref="Api_3_0.IIsmObject.UpdateProperties">Api_3_0.IIsmObject.UpdateProperties()</see> </summary>
        public override bool UpdateProperties()
        {
            // Base updates run first; the orientation is then made perpendicular, and the derived
            // values are refreshed in order, each result joined into changed with |=, so the
            // method reports true when any step changed something.
            bool changed = base.UpdateProperties();

            bool isOrientationChanged = false;
            IsmPoint3D oldOrientation = Orientation;
            // ForceOrientationPerpendicularToLocation returns true whenever it assigned
            // Orientation, even to an equal value, so a real change is judged by comparing old and
            // new orientation with arguments 0.0 and 0.0001.
            if (ForceOrientationPerpendicularToLocation())
            {
                IsmPoint3D newOrientation = Orientation;
                // Going from no orientation to one counts as a change; an old orientation is
                // compared with the new one instead.
                if (oldOrientation == null)
                {
                    isOrientationChanged = newOrientation != null;
                }
                else
                {
                    isOrientationChanged = !oldOrientation.Equals(newOrientation, 0.0, 0.0001);
                }
            }
            if (isOrientationChanged)
                changed = true;

            // Order matters: volume is computed from the new length and weight from the new
            // volume, so a Location change flows through all three Auto values in one call, each
            // compared with its own tolerance.
            double? autoLength = CalculateLength();
            changed |= CompareAndUpdateAutoDoubleProperty(AutoLength, autoLength, "AutoLength", 0.0, 0.0001);
            double? autoVolume = CalculateVolume(autoLength);
            changed |= CompareAndUpdateAutoDoubleProperty(AutoVolume, autoVolume, "AutoVolume", 0.0, 0.000000001);
            double? autoWeight = CalculateWeight(autoVolume);
            changed |= CompareAndUpdateAutoDoubleProperty(AutoWeight, autoWeight, "AutoWeight", 0.0, 0.001);

            // Concrete members get transparency 0.5 and all others null, compared against
            // NavigatorTransparency with the precision noted below.
            double? autoNavigatorTransparency = CalculateNavigatorTransparency();
            changed |= CompareAndUpdateAutoDoubleProperty(NavigatorTransparency, autoNavigatorTransparency, "AutoNavigatorTransparency", 0.0, 0.001); // .001 is standard transparency precision

            return changed;
        }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.ForceOrientationPerpendicularToLocation()">Api_3_0.IIsmCurveMember.ForceOrientationPerpendicularToLocation()</see> </summary>
        public bool ForceOrientationPerpendicularToLocation()
        {
            // Replaces Orientation with the result of ForcedUnitVectorPerpendicular against the
            // start direction found by GetStartDirection. Returns false, leaving Orientation
            // untouched, when there is no orientation, no start direction, or the helper throws.
            IsmPoint3D orientation = Orientation;
            if (orientation == null)
            {
                return false;
            }
            // Normalised before use, so a stored orientation of any length is handled the same as
            // its unit vector.
            orientation = orientation.UnitVector();
            IsmPoint3D direction = GetStartDirection(Location);
            if (direction == null)
            {
                return false;
            }
            try
            {
                Orientation = IsmMath3D.ForcedUnitVectorPerpendicular(direction, orientation);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.CalculateLength()">Api_3_0.IIsmCurveMember.CalculateLength()</see> </summary>
        public double? CalculateLength()
        {
            // The curve length, or null without Location; UpdateProperties stores it as
            // AutoLength.
            IsmCurve3D curve = Location;
            if (curve == null)
            {
                return null;
            }
            return curve.Length;
        }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.CalculateVolume(double? length)">Api_3_0.IIsmCurveMember.CalculateVolume(double? length)</see> </summary>
        public double? CalculateVolume(double? length)
        {
            // Volume is length × shape area for a constant section only: length 6000 and area 2
            // give 12000. A null length, no section, no shape, or any other section type gives
            // null.
            if (length == null)
            {
                return null;
            }
            Api_5_0.IIsmSection section = Section;
            if (Section == null)
            {
                return null;
            }
            var constantSection = section as IsmConstantSection;
            if (constantSection != null)
            {
                Api_5_0.IIsmShape2D shape = constantSection.Shape;
                if (shape == null)
                {
                    return null;
                }
                double area = shape.Area;
                double volume = (double)length * area;
                return volume;
            }
            var varyingSection = section as IsmVaryingSection;
            if (varyingSection != null)
            {
                return null;
            }
            var steelJoist = section as IsmSteelJoist;
            if (steelJoist != null)
            {
                return null;
            }
            return null;
        }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.CalculateWeight(double? volume)">Api_3_0.IIsmCurveMember.CalculateWeight(double? volume)</see> </summary>
        public double? CalculateWeight(double? volume)
        {
            // Concrete uses its UnitMass, giving null when UnitMass is null because the nullable
            // multiplication yields null. Steel converts volume to cubic metres, multiplies by
            // IsmSteel.DefaultUnitMass and converts back with OneKilogramInApiUnits. Any other
            // material, or none, gives null.
            if (volume == null)
            {
                return null;
            }
            Api_5_0.IIsmCurveMemberMaterial material = Material.Cast5();
            if (material == null)
            {
                return null;
            }
            if (material is IsmConcrete)
            {
                double? unitMass = ((IsmConcrete)material).UnitMass;
                double? mass = (volume) * (unitMass);
                return mass;
            }
            else if (material is IsmSteel)
            {
                // One metre's worth of API units is inverted and applied three times: if
                // OneMeterInApiUnits returned 1000, a volume of 2,000,000,000 would become 2 cubic
                // metres.
                double onemeter = 1.0 / IsmUnits.OneMeterInApiUnits();
                double volumeInCubicMeters = (double)volume * onemeter * onemeter * onemeter;
                double massInKgs = volumeInCubicMeters * IsmSteel.DefaultUnitMass;
                double weight = massInKgs * IsmUnits.OneKilogramInApiUnits();
                return weight;
            }
            else
            {
                return null;
            }
        }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.CalculateNavigatorTransparency()">Api_3_0.IIsmCurveMember.CalculateNavigatorTransparency()</see> </summary>
        public double? CalculateNavigatorTransparency()
        {
            // Only concrete members get a value; every other material, or none, returns null.
            IsmConcrete material = Material as IsmConcrete;
            if (material != null)
            {
                return 0.5;
            }
            return null;
        }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.ReverseLocationAndAdjustAll()">Api_3_0.IIsmCurveMember.ReverseLocationAndAdjustAll()</see> </summary>
        public bool ReverseLocationAndAdjustAll()
        {
            // Reverses the member's direction while keeping its physical placement. It needs
            // Orientation, Location, PlacementPoint and the mirror flag, else it returns false; it
            // then carries the start axes to the end, takes their TAxis as the new Orientation,
            // reverses Location, mirrors the placement point, toggles the mirror flag, reverses
            // the stud zones and updates the features.
            IsmPoint3D orientation = Orientation;
            IsmCurve3D curve = Location;
            Api_5_0.IsmSectionPlacementPoint? placementPoint = PlacementPoint;
            bool? mirrorShapeAboutYAxis = MirrorShapeAboutYAxis;
            if (orientation == null || curve == null || placementPoint == null || mirrorShapeAboutYAxis == null)
            {
                return false;
            }
            // Captured before any property changes, since afterwards the start of the member is
            // the old end.
            IsmCoordinateSystem3D oldCoordinateSystem = CoordinateSystemAtStart();
            // transform axes
            IsmAxesOrientation3D oldAxes = oldCoordinateSystem.Axes;
            // The axes are moved along the old, unreversed curve, so this must happen before
            // Location is replaced by its reversed copy.
            IsmAxesOrientation3D newAxes = curve.TransformAxesFromStartToEnd(oldAxes);
            IsmPoint3D newOrientation = (IsmPoint3D)newAxes.TAxis;
            Orientation = newOrientation;
            // class properties
            Location = curve.Reversed();
            // Placement point and mirror flag change together so the section keeps its position
            // relative to the reversed curve.
            PlacementPoint = IsmSection.MirroredPlacementPoint(placementPoint.Value);
            MirrorShapeAboutYAxis = !mirrorShapeAboutYAxis.Value;
            ReverseStudZones();

            // Read after every change above, so the features get the start frame of the reversed
            // member.
            IsmCoordinateSystem3D newCoordinateSystem = CoordinateSystemAtStart();
            UpdateDataForChangedCoordinateSystem(oldCoordinateSystem, newCoordinateSystem);
            return true;
        }

        /// <summary> See <see cref="Api_3_0.IIsmCurveMember.ReverseStudZones()">Api_3_0.IIsmCurveMember.ReverseStudZones()</see> </summary>
        public void ReverseStudZones()
        {
            // Swaps properties between zones at mirrored positions i and count−1−i for count/2
            // pairs; with 5 zones it swaps (0,4) and (1,3) and leaves zone 2 alone. Positions come
            // from ShearStudZones as returned, not from ShearStudZonesInOrder.
            List<IsmShearStudZone> zones = ShearStudZones;
            int zoneCount = zones.Count;
            for (int iZone = 0; iZone < zoneCount / 2; iZone++)
            {
                int iReversedZone = zoneCount - iZone - 1;
                IsmShearStudZone zone = zones[iZone];
                IsmShearStudZone reversedZone = zones[iReversedZone];
                zone.SwapProperties(reversedZone);
            }
        }

        #endregion

        #region ExplicitImplementations

        /// <summary>
        /// The Api_3_0 members below only forward to the public members; values leave through Cast3
        /// and enter through Cast, so all versions share the same stored properties.
        /// </summary>
        Api_3_0.IIsmShearStudZone Api_3_0.IIsmCurveMember.AddShearStudZone() { return AddShearStudZone(); }
        bool Api_3_0.IIsmCurveMember.AlignNodes() { return AlignNodes(); }
        /// <summary>
        /// AxialBehavior is stored as the Api_5_0 enum; Cast3 converts it for this interface and
        /// Cast converts an incoming Api_3_0 value back.
        /// </summary>
        Api_3_0.IsmCurveMemberAxialBehavior? Api_3_0.IIsmCurveMember.AxialBehavior { get { return AxialBehavior.Cast3(); } set { AxialBehavior = value.Cast(); } }
        double? Api_3_0.IIsmCurveMember.Camber { get { return Camber; } set { Camber = value; } }
        bool Api_3_0.IIsmCurveMember.CopyShadowShearStudZones(int studCount) { return CopyShadowShearStudZones(studCount); }
        bool Api_3_0.IIsmCurveMember.CopyCompatibleShadowSystemKind() { return CopyCompatibleShadowSystemKind(); }
        bool Api_3_0.IIsmCurveMember.CopyShadowId(double tolerance) { return CopyShadowId(tolerance); }
        bool Api_3_0.IIsmCurveMember.CopyShadowMirrorAndAdjustAll() { return CopyShadowMirrorAndAdjustAll(); }
        bool Api_3_0.IIsmCurveMember.CopyShadowPlacementPointAndAdjustLocation() { return CopyShadowPlacementPointAndAdjustLocation(); }
        bool Api_3_0.IIsmCurveMember.ForceOrientationPerpendicularToLocation() { return ForceOrientationPerpendicularToLocation(); }
        /// <summary>
        /// The node arrives as an Api_3_0 interface and is converted with Cast before the node
        /// tests, which work on IsmNode.
        /// </summary>
        bool? Api_3_0.IIsmCurveMember.IsEndNode(Api_3_0.IIsmNode node, double tolerance) { return IsEndNode(node.Cast(), tolerance); }
        bool? Api_3_0.IIsmCurveMember.IsInteriorNode(Api_3_0.IIsmNode node, double tolerance) { return IsInteriorNode(node.Cast(), tolerance); }
        bool? Api_3_0.IIsmCurveMember.IsStartNode(Api_3_0.IIsmNode node, double tolerance) { return IsStartNode(node.Cast(), tolerance); }
        Api_3_0.IIsmNode Api_3_0.IIsmCurveMember.FirstNode { get { return FirstNode; } }
        Api_3_0.IIsmCoordinateSystem3D Api_3_0.IIsmCurveMember.CoordinateSystemAtStart() { return CoordinateSystemAtStart(); }
        Api_3_0.IIsmNode Api_3_0.IIsmCurveMember.LastNode { get { return LastNode; } }
        Api_3_0.IIsmCurve3D Api_3_0.IIsmCurveMember.Location { get { return Location; } set { Location = value.Cast(); } }
        Api_3_0.IIsmCurveMemberMaterial Api_3_0.IIsmCurveMember.Material { get { return Material.Cast3(); } set { Material = value.Cast(); } }
        bool? Api_3_0.IIsmCurveMember.MirrorShapeAboutYAxis { get { return MirrorShapeAboutYAxis; } set { MirrorShapeAboutYAxis = value; } }
        /// <summary>
        /// The ordered node list is converted with Cast3; a null ordering is passed to Cast3 as it
        /// is.
        /// </summary>
        IList<Api_3_0.IIsmNode> Api_3_0.IIsmCurveMember.NodesInOrder { get { return NodesInOrder.Cast3(); } }
        Api_3_0.IIsmPoint3D Api_3_0.IIsmCurveMember.Orientation { get { return Orientation; } set { Orientation = value.Cast(); } }
        Api_3_0.IsmSectionPlacementPoint? Api_3_0.IIsmCurveMember.PlacementPoint { get { return PlacementPoint.Cast3(); } set { PlacementPoint = value.Cast(); } }
        bool? Api_3_0.IIsmCurveMember.RAxisRotationFixity1 { get { return RAxisRotationFixity1; } set { RAxisRotationFixity1 = value; } }
        bool? Api_3_0.IIsmCurveMember.RAxisRotationFixity2 { get { return RAxisRotationFixity2; } set { RAxisRotationFixity2 = value; } }
        bool? Api_3_0.IIsmCurveMember.RAxisTranslationFixity1 { get { return RAxisTranslationFixity1; } set { RAxisTranslationFixity1 = value; } }
        bool? Api_3_0.IIsmCurveMember.RAxisTranslationFixity2 { get { return RAxisTranslationFixity2; } set { RAxisTranslationFixity2 = value; } }
        double? Api_3_0.IIsmCurveMember.ReactionForceAtEnd { get { return ReactionForceAtEnd; } set { ReactionForceAtEnd = value; } }
        double? Api_3_0.IIsmCurveMember.ReactionForceAtStart { get { return ReactionForceAtStart; } set { ReactionForceAtStart = value; } }
        Api_3_0.IsmLimitState? Api_3_0.IIsmCurveMember.ReactionLimitState { get { return ReactionLimitState.Cast3(); } set { ReactionLimitState = value.Cast(); } }
        double? Api_3_0.IIsmCurveMember.ReactionMomentAtEnd { get { return ReactionMomentAtEnd; } set { ReactionMomentAtEnd = value; } }
        double? Api_3_0.IIsmCurveMember.ReactionMomentAtStart { get { return ReactionMomentAtStart; } set { ReactionMomentAtStart = value; } }
        bool Api_3_0.IIsmCurveMember.ReverseLocationAndAdjustAll() { return ReverseLocationAndAdjustAll(); }
        bool? Api_3_0.IIsmCurveMember.SAxisRotationFixity1 { get { return SAxisRotationFixity1; } set { SAxisRotationFixity1 = value; } }
        bool? Api_3_0.IIsmCurveMember.SAxisRotationFixity2 { get { return SAxisRotationFixity2; } set { SAxisRotationFixity2 = value; } }
        bool? Api_3_0.IIsmCurveMember.SAxisTranslationFixity1 { get { return SAxisTranslationFixity1; } set { SAxisTranslationFixity1 = value; } }
        bool? Api_3_0.IIsmCurveMember.SAxisTranslationFixity2 { get { return SAxisTranslationFixity2; } set { SAxisTranslationFixity2 = value; } }
        Api_3_0.IIsmSection Api_3_0.IIsmCurveMember.Section { get { return Section; } set { Section = value.Cast(); } }
        /// <summary>
        /// The Api_3_0 placement point is converted with Cast before the shared method applies the
        /// shift.
        /// </summary>
        bool Api_3_0.IIsmCurveMember.SetPlacementPointAndAdjustLocation(Api_3_0.IsmSectionPlacementPoint placementPoint) { return SetPlacementPointAndAdjustLocation(placementPoint.Cast()); }
        bool Api_3_0.IIsmCurveMember.SetUseBasedOnLocation() { return SetUseBasedOnLocation(); }
        /// <summary>
        /// Both stud zone lists are converted with Cast3; ShearStudZonesInOrder still sorts the
        /// underlying list first.
        /// </summary>
        IList<Api_3_0.IIsmShearStudZone> Api_3_0.IIsmCurveMember.ShearStudZones { get { return ShearStudZones.Cast3(); } }
        IList<Api_3_0.IIsmShearStudZone> Api_3_0.IIsmCurveMember.ShearStudZonesInOrder { get { return ShearStudZonesInOrder.Cast3(); } }
        /// <summary>
        /// Incoming tag lists are converted with Cast before being stored as List&lt;string&gt;.
        /// </summary>
        IList<string> Api_3_0.IIsmCurveMember.SteelConnectionTagAtEnd { get { return SteelConnectionTagAtEnd; } set { SteelConnectionTagAtEnd = value.Cast(); } }
        IList<string> Api_3_0.IIsmCurveMember.SteelConnectionTagAtStart { get { return SteelConnectionTagAtStart; } set { SteelConnectionTagAtStart = value.Cast(); } }
        Api_3_0.IsmCurveMemberSystemKind? Api_3_0.IIsmCurveMember.SystemKind { get { return SystemKind.Cast3(); } set { SystemKind = value.Cast(); } }
        bool? Api_3_0.IIsmCurveMember.TAxisRotationFixity1 { get { return TAxisRotationFixity1; } set { TAxisRotationFixity1 = value; } }
        bool? Api_3_0.IIsmCurveMember.TAxisRotationFixity2 { get { return TAxisRotationFixity2; } set { TAxisRotationFixity2 = value; } }
        bool? Api_3_0.IIsmCurveMember.TAxisTranslationFixity1 { get { return TAxisTranslationFixity1; } set { TAxisTranslationFixity1 = value; } }
        bool? Api_3_0.IIsmCurveMember.TAxisTranslationFixity2 { get { return TAxisTranslationFixity2; } set { TAxisTranslationFixity2 = value; } }
        int? Api_3_0.IIsmCurveMember.TotalShearStudCount { get { return TotalShearStudCount; } }
        Api_3_0.IsmCurveMemberUse? Api_3_0.IIsmCurveMember.Use { get { return Use.Cast3(); } set { Use = value.Cast(); } }

        /// <summary>
        /// The Api_4_0 block mirrors the Api_3_0 block member for member, with Cast4 for outgoing
        /// values and Cast for incoming ones.
        /// </summary>
        Api_4_0.IIsmShearStudZone Api_4_0.IIsmCurveMember.AddShearStudZone() { return AddShearStudZone(); }
        bool Api_4_0.IIsmCurveMember.AlignNodes() { return AlignNodes(); }
        /// <summary>
        /// As in the other blocks, the stored Api_5_0 enum is converted per version on read and
        /// back on write.
        /// </summary>
        Api_4_0.IsmCurveMemberAxialBehavior? Api_4_0.IIsmCurveMember.AxialBehavior { get { return AxialBehavior.Cast4(); } set { AxialBehavior = value.Cast(); } }
        double? Api_4_0.IIsmCurveMember.Camber { get { return Camber; } set { Camber = value; } }
        bool Api_4_0.IIsmCurveMember.CopyShadowShearStudZones(int studCount) { return CopyShadowShearStudZones(studCount); }
        bool Api_4_0.IIsmCurveMember.CopyCompatibleShadowSystemKind() { return CopyCompatibleShadowSystemKind(); }
        bool Api_4_0.IIsmCurveMember.CopyShadowId(double tolerance) { return CopyShadowId(tolerance); }
        bool Api_4_0.IIsmCurveMember.CopyShadowMirrorAndAdjustAll() { return CopyShadowMirrorAndAdjustAll(); }
        bool Api_4_0.IIsmCurveMember.CopyShadowPlacementPointAndAdjustLocation() { return CopyShadowPlacementPointAndAdjustLocation(); }
        bool Api_4_0.IIsmCurveMember.ForceOrientationPerpendicularToLocation() { return ForceOrientationPerpendicularToLocation(); }
        /// <summary>
        /// Incoming Api_4_0 nodes are converted with Cast, as in the other blocks.
        /// </summary>
        bool? Api_4_0.IIsmCurveMember.IsEndNode(Api_4_0.IIsmNode node, double tolerance) { return IsEndNode(node.Cast(), tolerance); }
        bool? Api_4_0.IIsmCurveMember.IsInteriorNode(Api_4_0.IIsmNode node, double tolerance) { return IsInteriorNode(node.Cast(), tolerance); }
        bool? Api_4_0.IIsmCurveMember.IsStartNode(Api_4_0.IIsmNode node, double tolerance) { return IsStartNode(node.Cast(), tolerance); }
        Api_4_0.IIsmNode Api_4_0.IIsmCurveMember.FirstNode { get { return FirstNode; } }
        Api_4_0.IIsmCoordinateSystem3D Api_4_0.IIsmCurveMember.CoordinateSystemAtStart() { return CoordinateSystemAtStart(); }
        Api_4_0.IIsmNode Api_4_0.IIsmCurveMember.LastNode { get { return LastNode; } }
        Api_4_0.IIsmCurve3D Api_4_0.IIsmCurveMember.Location { get { return Location; } set { Location = value.Cast(); } }
        Api_4_0.IIsmCurveMemberMaterial Api_4_0.IIsmCurveMember.Material { get { return Material.Cast4(); } set { Material = value.Cast(); } }
        bool? Api_4_0.IIsmCurveMember.MirrorShapeAboutYAxis { get { return MirrorShapeAboutYAxis; } set { MirrorShapeAboutYAxis = value; } }
        /// <summary>
        /// The node ordering is converted with Cast4 for this version's interface.
        /// </summary>
        IList<Api_4_0.IIsmNode> Api_4_0.IIsmCurveMember.NodesInOrder { get { return NodesInOrder.Cast4(); } }
        Api_4_0.IIsmPoint3D Api_4_0.IIsmCurveMember.Orientation { get { return Orientation; } set { Orientation = value.Cast(); } }
        Api_4_0.IsmSectionPlacementPoint? Api_4_0.IIsmCurveMember.PlacementPoint { get { return PlacementPoint.Cast4(); } set { PlacementPoint = value.Cast(); } }
        bool? Api_4_0.IIsmCurveMember.RAxisRotationFixity1 { get { return RAxisRotationFixity1; } set { RAxisRotationFixity1 = value; } }
        bool? Api_4_0.IIsmCurveMember.RAxisRotationFixity2 { get { return RAxisRotationFixity2; } set { RAxisRotationFixity2 = value; } }
        bool? Api_4_0.IIsmCurveMember.RAxisTranslationFixity1 { get { return RAxisTranslationFixity1; } set { RAxisTranslationFixity1 = value; } }
        bool? Api_4_0.IIsmCurveMember.RAxisTranslationFixity2 { get { return RAxisTranslationFixity2; } set { RAxisTranslationFixity2 = value; } }
        double? Api_4_0.IIsmCurveMember.ReactionForceAtEnd { get { return ReactionForceAtEnd; } set { ReactionForceAtEnd = value; } }
        double? Api_4_0.IIsmCurveMember.ReactionForceAtStart { get { return ReactionForceAtStart; } set { ReactionForceAtStart = value; } }
        Api_4_0.IsmLimitState? Api_4_0.IIsmCurveMember.ReactionLimitState { get { return ReactionLimitState.Cast4(); } set { ReactionLimitState = value.Cast(); } }
        double? Api_4_0.IIsmCurveMember.ReactionMomentAtEnd { get { return ReactionMomentAtEnd; } set { ReactionMomentAtEnd = value; } }
        double? Api_4_0.IIsmCurveMember.ReactionMomentAtStart { get { return ReactionMomentAtStart; } set { ReactionMomentAtStart = value; } }
        bool Api_4_0.IIsmCurveMember.ReverseLocationAndAdjustAll() { return ReverseLocationAndAdjustAll(); }
        bool? Api_4_0.IIsmCurveMember.SAxisRotationFixity1 { get { return SAxisRotationFixity1; } set { SAxisRotationFixity1 = value; } }
        bool? Api_4_0.IIsmCurveMember.SAxisRotationFixity2 { get { return SAxisRotationFixity2; } set { SAxisRotationFixity2 = value; } }
        bool? Api_4_0.IIsmCurveMember.SAxisTranslationFixity1 { get { return SAxisTranslationFixity1; } set { SAxisTranslationFixity1 = value; } }
        bool? Api_4_0.IIsmCurveMember.SAxisTranslationFixity2 { get { return SAxisTranslationFixity2; } set { SAxisTranslationFixity2 = value; } }
        Api_4_0.IIsmSection Api_4_0.IIsmCurveMember.Section { get { return Section; } set { Section = value.Cast(); } }
        /// <summary>
        /// Converts the Api_4_0 placement point with Cast before the location shift.
        /// </summary>
        bool Api_4_0.IIsmCurveMember.SetPlacementPointAndAdjustLocation(Api_4_0.IsmSectionPlacementPoint placementPoint) { return SetPlacementPointAndAdjustLocation(placementPoint.Cast()); }
        bool Api_4_0.IIsmCurveMember.SetUseBasedOnLocation() { return SetUseBasedOnLocation(); }
        IList<Api_4_0.IIsmShearStudZone> Api_4_0.IIsmCurveMember.ShearStudZones { get { return ShearStudZones.Cast4(); } }
        IList<Api_4_0.IIsmShearStudZone> Api_4_0.IIsmCurveMember.ShearStudZonesInOrder { get { return ShearStudZonesInOrder.Cast4(); } }
        IList<string> Api_4_0.IIsmCurveMember.SteelConnectionTagAtEnd { get { return SteelConnectionTagAtEnd; } set { SteelConnectionTagAtEnd = value.Cast(); } }
        IList<string> Api_4_0.IIsmCurveMember.SteelConnectionTagAtStart { get { return SteelConnectionTagAtStart; } set { SteelConnectionTagAtStart = value.Cast(); } }
        Api_4_0.IsmCurveMemberSystemKind? Api_4_0.IIsmCurveMember.SystemKind { get { return SystemKind.Cast4(); } set { SystemKind = value.Cast(); } }
        bool? Api_4_0.IIsmCurveMember.TAxisRotationFixity1 { get { return TAxisRotationFixity1; } set { TAxisRotationFixity1 = value; } }
        bool? Api_4_0.IIsmCurveMember.TAxisRotationFixity2 { get { return TAxisRotationFixity2; } set { TAxisRotationFixity2 = value; } }
        bool? Api_4_0.IIsmCurveMember.TAxisTranslationFixity1 { get { return TAxisTranslationFixity1; } set { TAxisTranslationFixity1 = value; } }
        bool? Api_4_0.IIsmCurveMember.TAxisTranslationFixity2 { get { return TAxisTranslationFixity2; } set { TAxisTranslationFixity2 = value; } }
        int? Api_4_0.IIsmCurveMember.TotalShearStudCount { get { return TotalShearStudCount; } }
        Api_4_0.IsmCurveMemberUse? Api_4_0.IIsmCurveMember.Use { get { return Use.Cast4(); } set { Use = value.Cast(); } }

        /// <summary>
        /// The Api_5_0 block adds what the older blocks lack: the read-only Auto values and
        /// parameterless Calculate methods.
        /// </summary>
        Api_5_0.IIsmShearStudZone Api_5_0.IIsmCurveMember.AddShearStudZone() { return AddShearStudZone(); }
        bool Api_5_0.IIsmCurveMember.AlignNodes() { return AlignNodes(); }
        /// <summary>
        /// The Auto values stay read-only here as well, because the schema registers them as
        /// readable and only UpdateProperties refreshes them.
        /// </summary>
        double? Api_5_0.IIsmCurveMember.AutoLength { get { return AutoLength; } }
        double? Api_5_0.IIsmCurveMember.AutoVolume { get { return AutoVolume; } }
        double? Api_5_0.IIsmCurveMember.AutoWeight { get { return AutoWeight; } }
        Api_5_0.IsmCurveMemberAxialBehavior? Api_5_0.IIsmCurveMember.AxialBehavior { get { return AxialBehavior.Cast5(); } set { AxialBehavior = value.Cast(); } }
        /// <summary>
        /// Same result as the public CalculateLength.
        /// </summary>
        double? Api_5_0.IIsmCurveMember.CalculateLength() { return CalculateLength(); }
        /// <summary>
        /// Computes the length first and passes it on, so the caller gets a fresh volume without
        /// supplying a length.
        /// </summary>
        double? Api_5_0.IIsmCurveMember.CalculateVolume() { double? length = CalculateLength(); return CalculateVolume(length); }
        /// <summary>
        /// Runs the whole chain, length then volume then weight, so any null step makes the weight
        /// null.
        /// </summary>
        double? Api_5_0.IIsmCurveMember.CalculateWeight() { double? length = CalculateLength(); double? volume = CalculateVolume(length); return CalculateWeight(volume); }
        double? Api_5_0.IIsmCurveMember.Camber { get { return Camber; } set { Camber = value; } }
        bool Api_5_0.IIsmCurveMember.CopyShadowShearStudZones(int studCount) { return CopyShadowShearStudZones(studCount); }
        bool Api_5_0.IIsmCurveMember.CopyCompatibleShadowSystemKind() { return CopyCompatibleShadowSystemKind(); }
        bool Api_5_0.IIsmCurveMember.CopyShadowId(double tolerance) { return CopyShadowId(tolerance); }
        bool Api_5_0.IIsmCurveMember.CopyShadowMirrorAndAdjustAll() { return CopyShadowMirrorAndAdjustAll(); }
        bool Api_5_0.IIsmCurveMember.CopyShadowPlacementPointAndAdjustLocation() { return CopyShadowPlacementPointAndAdjustLocation(); }
        bool Api_5_0.IIsmCurveMember.ForceOrientationPerpendicularToLocation() { return ForceOrientationPerpendicularToLocation(); }
        bool? Api_5_0.IIsmCurveMember.IsEndNode(Api_5_0.IIsmNode node, double tolerance) { return IsEndNode(node.Cast(), tolerance); }
        bool? Api_5_0.IIsmCurveMember.IsInteriorNode(Api_5_0.IIsmNode node, double tolerance) { return IsInteriorNode(node.Cast(), tolerance); }
        bool? Api_5_0.IIsmCurveMember.IsStartNode(Api_5_0.IIsmNode node, double tolerance) { return IsStartNode(node.Cast(), tolerance); }
        Api_5_0.IIsmNode Api_5_0.IIsmCurveMember.FirstNode { get { return FirstNode; } }
        Api_5_0.IIsmCoordinateSystem3D Api_5_0.IIsmCurveMember.CoordinateSystemAtStart() { return CoordinateSystemAtStart(); }
        Api_5_0.IIsmNode Api_5_0.IIsmCurveMember.LastNode { get { return LastNode; } }
        /// <summary>
        /// Location converts an incoming Api_5_0 curve with Cast before storing it; reads return
        /// the stored IsmCurve3D.
        /// </summary>
        Api_5_0.IIsmCurve3D Api_5_0.IIsmCurveMember.Location { get { return Location; } set { Location = value.Cast(); } }
        /// <summary>
        /// Material uses Cast5 outward and Cast inward, like the other versioned references.
        /// </summary>
        Api_5_0.IIsmCurveMemberMaterial Api_5_0.IIsmCurveMember.Material { get { return Material.Cast5(); } set { Material = value.Cast(); } }
        bool? Api_5_0.IIsmCurveMember.MirrorShapeAboutYAxis { get { return MirrorShapeAboutYAxis; } set { MirrorShapeAboutYAxis = value; } }
        /// <summary>
        /// The node ordering is converted with Cast5 for the Api_5_0 interface.
        /// </summary>
        IList<Api_5_0.IIsmNode> Api_5_0.IIsmCurveMember.NodesInOrder { get { return NodesInOrder.Cast5(); } }
        Api_5_0.IIsmPoint3D Api_5_0.IIsmCurveMember.Orientation { get { return Orientation; } set { Orientation = value.Cast(); } }
        Api_5_0.IsmSectionPlacementPoint? Api_5_0.IIsmCurveMember.PlacementPoint { get { return PlacementPoint.Cast5(); } set { PlacementPoint = value.Cast(); } }
        bool? Api_5_0.IIsmCurveMember.RAxisRotationFixity1 { get { return RAxisRotationFixity1; } set { RAxisRotationFixity1 = value; } }
        bool? Api_5_0.IIsmCurveMember.RAxisRotationFixity2 { get { return RAxisRotationFixity2; } set { RAxisRotationFixity2 = value; } }
        bool? Api_5_0.IIsmCurveMember.RAxisTranslationFixity1 { get { return RAxisTranslationFixity1; } set { RAxisTranslationFixity1 = value; } }
        bool? Api_5_0.IIsmCurveMember.RAxisTranslationFixity2 { get { return RAxisTranslationFixity2; } set { RAxisTranslationFixity2 = value; } }
        double? Api_5_0.IIsmCurveMember.ReactionForceAtEnd { get { return ReactionForceAtEnd; } set { ReactionForceAtEnd = value; } }
        double? Api_5_0.IIsmCurveMember.ReactionForceAtStart { get { return ReactionForceAtStart; } set { ReactionForceAtStart = value; } }
        Api_5_0.IsmLimitState? Api_5_0.IIsmCurveMember.ReactionLimitState { get { return ReactionLimitState.Cast5(); } set { ReactionLimitState = value.Cast(); } }
        double? Api_5_0.IIsmCurveMember.ReactionMomentAtEnd { get { return ReactionMomentAtEnd; } set { ReactionMomentAtEnd = value; } }
        double? Api_5_0.IIsmCurveMember.ReactionMomentAtStart { get { return ReactionMomentAtStart; } set { ReactionMomentAtStart = value; } }
        bool Api_5_0.IIsmCurveMember.ReverseLocationAndAdjustAll() { return ReverseLocationAndAdjustAll(); }
        bool? Api_5_0.IIsmCurveMember.SAxisRotationFixity1 { get { return SAxisRotationFixity1; } set { SAxisRotationFixity1 = value; } }
        bool? Api_5_0.IIsmCurveMember.SAxisRotationFixity2 { get { return SAxisRotationFixity2; } set { SAxisRotationFixity2 = value; } }
        bool? Api_5_0.IIsmCurveMember.SAxisTranslationFixity1 { get { return SAxisTranslationFixity1; } set { SAxisTranslationFixity1 = value; } }
        bool? Api_5_0.IIsmCurveMember.SAxisTranslationFixity2 { get { return SAxisTranslationFixity2; } set { SAxisTranslationFixity2 = value; } }
        Api_5_0.IIsmSection Api_5_0.IIsmCurveMember.Section { get { return Section; } set { Section = value.Cast(); } }
        /// <summary>
        /// The placement point conversion still goes through Cast even though the public method
        /// already takes the Api_5_0 enum.
        /// </summary>
        bool Api_5_0.IIsmCurveMember.SetPlacementPointAndAdjustLocation(Api_5_0.IsmSectionPlacementPoint placementPoint) { return SetPlacementPointAndAdjustLocation(placementPoint.Cast()); }
        bool Api_5_0.IIsmCurveMember.SetUseBasedOnLocation() { return SetUseBasedOnLocation(); }
        IList<Api_5_0.IIsmShearStudZone> Api_5_0.IIsmCurveMember.ShearStudZones { get { return ShearStudZones.Cast5(); } }
        IList<Api_5_0.IIsmShearStudZone> Api_5_0.IIsmCurveMember.ShearStudZonesInOrder { get { return ShearStudZonesInOrder.Cast5(); } }
        IList<string> Api_5_0.IIsmCurveMember.SteelConnectionTagAtEnd { get { return SteelConnectionTagAtEnd; } set { SteelConnectionTagAtEnd = value.Cast(); } }
        IList<string> Api_5_0.IIsmCurveMember.SteelConnectionTagAtStart { get { return SteelConnectionTagAtStart; } set { SteelConnectionTagAtStart = value.Cast(); } }
        Api_5_0.IsmCurveMemberSystemKind? Api_5_0.IIsmCurveMember.SystemKind { get { return SystemKind.Cast5(); } set { SystemKind = value.Cast(); } }
        bool? Api_5_0.IIsmCurveMember.TAxisRotationFixity1 { get { return TAxisRotationFixity1; } set { TAxisRotationFixity1 = value; } }
        bool? Api_5_0.IIsmCurveMember.TAxisRotationFixity2 { get { return TAxisRotationFixity2; } set { TAxisRotationFixity2 = value; } }
        bool? Api_5_0.IIsmCurveMember.TAxisTranslationFixity1 { get { return TAxisTranslationFixity1; } set { TAxisTranslationFixity1 = value; } }
        bool? Api_5_0.IIsmCurveMember.TAxisTranslationFixity2 { get { return TAxisTranslationFixity2; } set { TAxisTranslationFixity2 = value; } }
        /// <summary>
        /// The stud total passes through unchanged, including a null when any zone lacks a count.
        /// </summary>
        int? Api_5_0.IIsmCurveMember.TotalShearStudCount { get { return TotalShearStudCount; } }
        /// <summary>
        /// Use, like the other enums, is converted with Cast5 on read and Cast on write.
        /// </summary>
        Api_5_0.IsmCurveMemberUse? Api_5_0.IIsmCurveMember.Use { get { return Use.Cast5(); } set { Use = value.Cast(); } }

        #endregion
    }
}
