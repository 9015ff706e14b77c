/*
 * Declares COM-visible interfaces in the ValleDor namespace that mirror types of the
 * Bentley.Structural.Ism.Api_7_0 library: surface members with their modifiers, openings, regions
 * and materials, surface rebar, table-based sections, test results, model update info, varying
 * sections, trimmed surfaces, volume operations, and typed list interfaces. Each interface carries
 * a fixed Guid and declares a GetInterface method marked ComVisible(false) that returns the
 * matching Api_7_0 type. .NET code can reach the library object through that method, while COM
 * clients see only the other members. Objects link both ways: surface members list modifiers and
 * openings that point back through SurfaceMember, and varying sections list segments that point
 * back through VaryingSection.
 */
using Bentley.Structural.Ism.Api_7_0;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ValleDor
{
    #region Interfaces
    /// <summary>
    /// The Guid is the interface identity that COM clients bind to, so changing it separates this
    /// interface from clients built against it. Because IIsmSurfaceMember extends
    /// IIsmSurfaceMemberRegion, the member itself carries Location, Thickness, Material and the
    /// other region values, and each modifier is a further region of its own.
    /// </summary>
    [Guid("2E8A265C-6560-4C9D-945C-96ED6BB3D410")]
    public interface IIsmSurfaceMember : IIsmSpanningMember, IIsmMember, IIsmObject, IIsmSurfaceMemberRegion, IIsmPropertyHolder
    {
		/// <summary>
		/// Use and SystemKind are read-only here and come back as INullable wrapper interfaces, not
		/// as plain enum values.
		/// </summary>
		INullableIsmSurfaceMemberUse Use
        {
            get;
        }

        INullableIsmSurfaceMemberSystemKind SystemKind
        {
            get;
        }

		/// <summary>
		/// AddModifier and AddOpening return objects of the same element types as these two lists;
		/// each of those objects has a SurfaceMember property typed back to IIsmSurfaceMember.
		/// </summary>
		IList_IIsmSurfaceMemberModifier_ Modifiers
        {
            get;
        }

		IList_IIsmSurfaceMemberOpening_ Openings
        {
            get;
        }

		/// <summary>
		/// The element type is IIsmSurfaceMemberRegion, which both IIsmSurfaceMember and
		/// IIsmSurfaceMemberModifier derive from, so one list can hold either kind.
		/// </summary>
		IList_IIsmSurfaceMemberRegion_ AllRegions
        {
            get;
        }

        /// <summary>
        /// This flag is read-only; the write side is SetUniformMaterial, which takes an
        /// IIsmSurfaceMemberMaterial and returns nothing.
        /// </summary>
        bool HasUniformMaterial
        {
            get;
        }

		/// <summary>
		/// AutoArea, AutoVolume and AutoWeight are properties, while CalculateArea, CalculateVolume
		/// and CalculateWeight are methods; both sets return CalteRio.INullableDouble rather than
		/// double.
		/// </summary>
		CalteRio.INullableDouble AutoArea
        {
            get;
        }

		CalteRio.INullableDouble AutoVolume
        {
            get;
        }

		CalteRio.INullableDouble AutoWeight
        {
            get;
        }

        /// <summary>
        /// IIsmSurfaceMemberRegion, one of the base interfaces, declares its own GetInterface; new
        /// hides it, so a call through IIsmSurfaceMember returns the library's surface member type
        /// instead of the region type.
        /// </summary>
        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmSurfaceMember GetInterface();

        bool IsBaseSurfacePlanar();

		/// <summary>
		/// AddModifier and AddOpening take only a string id and no geometry; the returned modifier
		/// gets a Location setter through IIsmSurfaceMemberRegion, and the returned opening
		/// declares one directly.
		/// </summary>
		IIsmSurfaceMemberModifier AddModifier(string id);

		IIsmSurfaceMemberOpening AddOpening(string id);

        void SetUniformMaterial(IIsmSurfaceMemberMaterial material);

        bool SetUseBasedOnBoundary();

		/// <summary>
		/// IsCornerNode takes one tolerance, while IsEdgeNode and IsInteriorNode take a corner
		/// tolerance and an edge tolerance. All three return CalteRio.INullableBool rather than
		/// bool, and CornerNodes takes the same single tolerance as IsCornerNode.
		/// </summary>
		CalteRio.INullableBool IsCornerNode(IIsmNode node, double tolerance);

		CalteRio.INullableBool IsEdgeNode(IIsmNode node, double cornerTolerance, double edgeTolerance);

		CalteRio.INullableBool IsInteriorNode(IIsmNode node, double cornerTolerance, double edgeTolerance);

		IList_IIsmNode_ CornerNodes(double tolerance);

        bool AlignNodes();

		CalteRio.INullableDouble CalculateArea();

		CalteRio.INullableDouble CalculateVolume();

		CalteRio.INullableDouble CalculateWeight();

        bool CopyCompatibleShadowSystemKind();

        /// <summary>
        /// PlacementSurface on IIsmSurfaceMemberRegion has only a getter and returns
        /// INullableIsmPlacementSurface. This method is the only setter for it on this interface,
        /// and it takes a plain IsmPlacementSurface value.
        /// </summary>
        bool SetPlacementSurfaceAndAdjustAll(IsmPlacementSurface placementSurface);

        bool CopyShadowPlacementSurfaceAndAdjustAll();

        bool CopyShadowBoundaryOrientationAndAdjustAll();

        /// <summary>
        /// CopyShadowId takes a tolerance here and on modifiers and openings;
        /// IIsmVaryingSection.CopyShadowId takes none.
        /// </summary>
        bool CopyShadowId(double tolerance);

        void ReverseOrientation();

        void PutInStandardForm();
    }

    /// <summary>
    /// Used as the type of IIsmSurfaceMemberRegion.Material and of the SetUniformMaterial argument.
    /// IIsmTableSteelDeck and IIsmTimber both derive from it, so either one can be assigned in
    /// those places.
    /// </summary>
    [Guid("B2F9727F-6753-41CF-80C9-86E112AB7D4B")]
    public interface IIsmSurfaceMemberMaterial : IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
		/// <summary>
		/// Both lists are read-only and hold surface members and modifiers, the two types that
		/// carry a Material property of this type through IIsmSurfaceMemberRegion.
		/// </summary>
		IList_IIsmSurfaceMember_ UsedBySurfaceMembers
        {
            get;
        }

		IList_IIsmSurfaceMemberModifier_ UsedBySurfaceMemberModifiers
        {
            get;
        }

        bool IncludesThickness
        {
            get;
        }

        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmSurfaceMemberMaterial GetInterface();
    }

    /// <summary>
    /// A modifier is a sub-object and a region but not a spanning member. It gets Location,
    /// Thickness, Material and the other region values from IIsmSurfaceMemberRegion, and it has its
    /// own Use type and a SurfaceMember link to its owning member.
    /// </summary>
    [Guid("73A16322-FDB9-4B99-AF14-9563BD77C2A3")]
    public interface IIsmSurfaceMemberModifier : IIsmSubObject, IIsmObject, IIsmSurfaceMemberRegion, IIsmPropertyHolder
    {
		INullableIsmSurfaceMemberModifierUse Use
        {
            get;
        }

		IIsmSurfaceMember SurfaceMember
        {
            get;
        }

		/// <summary>
		/// ModificationPriority is an INullableInt. CopyShadowIdByModificationPriority is the only
		/// CopyShadowId variant in this document that uses it instead of a tolerance.
		/// </summary>
		CalteRio.INullableInt ModificationPriority
        {
            get;
        }

        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmSurfaceMemberModifier GetInterface();

        bool CopyShadowId(double tolerance);

        bool CopyShadowIdByModificationPriority();

		/// <summary>
		/// This mirrors IIsmSurfaceMember.SetPlacementSurfaceAndAdjustAll with the same
		/// IsmPlacementSurface argument, but its name speaks of the offset instead of all values.
		/// CopyShadowPlacementSurfaceAndAdjustOffset pairs with it the same way.
		/// </summary>
		bool SetPlacementSurfaceAndAdjustOffset(IsmPlacementSurface placementSurface);

		bool CopyShadowPlacementSurfaceAndAdjustOffset();

        void ForceBoundaryToBeInSurfaceMemberSurface();
    }

    /// <summary>
    /// An opening does not derive from IIsmSurfaceMemberRegion, so it has no Thickness, Material,
    /// PlacementSurface or BendingBehavior. It declares Location, GetPlanarBoundary and
    /// SetPlanarBoundary with the same signatures as the region, and
    /// ForceBoundaryToBeInSurfaceMemberSurface as the modifier does.
    /// </summary>
    [Guid("E489AE64-0C1F-476E-B813-7F2D30023E94")]
    public interface IIsmSurfaceMemberOpening : IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
		IIsmSurfaceMember SurfaceMember
        {
            get;
        }

		/// <summary>
		/// Location is an IIsmTrimmedSurface3D, which is the type that
		/// IIsmTrimmedSurface3D.CreateOpeningLocation returns. A value built from an opening
		/// boundary curve therefore fits this setter without conversion.
		/// </summary>
		IIsmTrimmedSurface3D Location
        {
            get;
            set;
        }

        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmSurfaceMemberOpening GetInterface();

        bool CopyShadowId(double tolerance);

        /// <summary>
        /// It is named without the AndAdjustAll suffix found on the region's
        /// CopyShadowBoundaryPointOrderAndAdjustAll.
        /// </summary>
        bool CopyShadowBoundaryPointOrder();

		/// <summary>
		/// The planar boundary is a single IIsmCurve3D, while Location.Boundaries is an
		/// IIsmCurve3D_Array.
		/// </summary>
		IIsmCurve3D GetPlanarBoundary();

		void SetPlanarBoundary(IIsmCurve3D planarBoundary);

        void ForceBoundaryToBeInSurfaceMemberSurface();
    }

    /// <summary>
    /// Shared base of IIsmSurfaceMember and IIsmSurfaceMemberModifier. Location, RAxisOrientation
    /// and Material have setters, while PlacementSurface, BendingBehavior, Thickness and
    /// SurfaceOffset are read-only and come back as nullable wrappers.
    /// </summary>
    [Guid("37CC93D6-8D0E-47F0-B2F6-41DF908D57F9")]
    public interface IIsmSurfaceMemberRegion : IIsmPropertyHolder
    {
		IIsmTrimmedSurface3D Location
        {
            get;
            set;
        }

		INullableIsmPlacementSurface PlacementSurface
        {
            get;
        }

		INullableIsmSurfaceMemberBendingBehavior BendingBehavior
        {
            get;
        }

		CalteRio.INullableDouble Thickness
        {
            get;
        }

		CalteRio.INullableDouble SurfaceOffset
        {
            get;
        }

		IIsmPoint3D RAxisOrientation
        {
            get;
            set;
        }

		IIsmSurfaceMemberMaterial Material
        {
            get;
            set;
        }

        bool IsPlanar
        {
            get;
        }

        bool HasSolidMaterial
        {
            get;
        }

        /// <summary>
        /// IIsmSurfaceMember and IIsmSurfaceMemberModifier redeclare this method with new. Through
        /// either of those interfaces, the call returns their own library type rather than the
        /// region type.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmSurfaceMemberRegion GetInterface();

		IIsmCurve3D GetPlanarBoundary();

		void SetPlanarBoundary(IIsmCurve3D planarBoundary);


        bool CopyShadowBoundaryPointOrderAndAdjustAll();

        bool CopyCompatibleShadowBendingBehavior();
    }

    /// <summary>
    /// BarDirection is the only read-write property. BarSpacing and both hook directions are
    /// CalteRio.INullableDouble, and HookLocalAxes and HookGlobalAxes share the IIsmRebarHookAxes
    /// type.
    /// </summary>
    [Guid("35354B7A-180C-41DF-964F-8E73605C7760")]
    public interface IIsmSurfaceRebar : IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
		IIsmPoint3D BarDirection
        {
            get;
            set;
        }

		CalteRio.INullableDouble BarSpacing
        {
            get;
        }

		CalteRio.INullableDouble StartHookDirection
        {
            get;
        }

		IIsmRebarHookAxes HookLocalAxes
        {
            get;
        }

		IIsmRebarHookAxes HookGlobalAxes
        {
            get;
        }

		CalteRio.INullableDouble EndHookDirection
        {
            get;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmSurfaceRebar GetInterface();

        /// <summary>
        /// PutInStandardForm is also declared on IIsmSurfaceMember; both versions take no arguments
        /// and return nothing.
        /// </summary>
        void PutInStandardForm();

        void FlipBarDirection();
        
    }

    /// <summary>
    /// A section described by read-only strings plus an IsProxySection flag. The steel deck and
    /// steel joist interfaces below follow the same pattern with Organization, Revision and a name
    /// property, but they have no Manufacturer.
    /// </summary>
    [Guid("14EC04E7-AF2D-4C62-813F-50561BED4273")]
    public interface IIsmTableSection : IIsmFixedParametricSection, IIsmConstantSection, IIsmSection, IIsmObject, IIsmPropertyHolder
    {
        bool IsProxySection
        {
            get;
        }

        string StandardsOrganization
        {
            get;
        }

        string Revision
        {
            get;
        }

        string Manufacturer
        {
            get;
        }

        string SectionName
        {
            get;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmTableSection GetInterface();
    }

    /// <summary>
    /// Because it derives from IIsmSurfaceMemberMaterial, a deck can be assigned as a region's
    /// Material and can appear in that material's UsedBy lists.
    /// </summary>
    [Guid("9513E3F5-B7F0-4E1C-9A04-3CF2A219C0D6")]
    public interface IIsmTableSteelDeck : IIsmParametricSteelDeck, IIsmSteelDeck, IIsmSurfaceMemberMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
        bool IsProxyDeck
        {
            get;
        }

        string Organization
        {
            get;
        }

        string Revision
        {
            get;
        }

        string ProfileName
        {
            get;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmTableSteelDeck GetInterface();
    }

    /// <summary>
    /// Unlike the deck, this joist derives from IIsmSection rather than a material interface. Its
    /// one numeric property, MassPerLength, is a nullable double.
    /// </summary>
    [Guid("9AA43927-E6F1-4325-BCA6-047827E255B0")]
    public interface IIsmTableSteelJoist : IIsmParametricSteelJoist, IIsmSteelJoist, IIsmSection, IIsmObject, IIsmPropertyHolder
    {
        bool IsProxyJoist
        {
            get;
        }

        string Organization
        {
            get;
        }

        string Revision
        {
            get;
        }

        string JoistName
        {
            get;
        }

		CalteRio.INullableDouble MassPerLength
        {
            get;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmTableSteelJoist GetInterface();
    }

    /// <summary>
    /// Results form a tree, with Parent pointing up and Children pointing down, and IsBranch and
    /// IsLeaf telling the two apart. The pass and fail counts are plain ints next to the Passed and
    /// Failed flags. This interface derives from no other, not even IIsmObject.
    /// </summary>
    [Guid("94AD2FBD-9413-4CAA-997D-E59797DEE88E")]
    public interface IIsmTestResult
    {
        string Name
        {
            get;
        }

        string Path
        {
            get;
        }

        string Comparison
        {
            get;
        }

        int PassedTestCount
        {
            get;
        }

        int FailedTestCount
        {
            get;
        }

        IIsmTestResult Parent
        {
            get;
        }

		IList_IIsmTestResult_ Children
        {
            get;
        }

        bool Passed
        {
            get;
        }

        bool Failed
        {
            get;
        }

        /// <summary>
        /// Expected, Actual and Tolerance are strings, so the values being compared are reported as
        /// text rather than numbers.
        /// </summary>
        string Expected
        {
            get;
        }

        string Actual
        {
            get;
        }

        string Tolerance
        {
            get;
        }

        bool IsBranch
        {
            get;
        }

        bool IsLeaf
        {
            get;
        }

        string SummaryText
        {
            get;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmTestResult GetInterface();

        /// <summary>
        /// Remove, RemovePassedTests and the pattern removals all return void and report nothing
        /// back; read Children or the counts again to see the tree that is left.
        /// </summary>
        void Remove();

        void RemovePassedTests();

        /// <summary>
        /// The four-argument overloads of RemoveTestsViaWildCard and RemoveTestsViaRegex take one
        /// expression for each of the string properties Path, Comparison, Expected and Actual, in
        /// that order. The one-argument overloads take only the path expression.
        /// </summary>
        void RemoveTestsViaWildCard(string pathExpression);

        void RemoveTestsViaWildCard(string pathExpression, string comparisonExpression, string expectedExpression, string actualExpression);

        void RemoveTestsViaRegex(string pathExpression);

        void RemoveTestsViaRegex(string pathExpression, string comparisonExpression, string expectedExpression, string actualExpression);

        /// <summary>
        /// The report comes back as a string, and the testName argument is passed in separately
        /// from the Name property.
        /// </summary>
        string GenerateXmlReport(string testName);
    }

    /// <summary>
    /// Derives from four member-material interfaces, so one timber object can be the material of
    /// curve, surface, feature and piping members. Apart from those bases, it declares only
    /// GetInterface.
    /// </summary>
    [Guid("331463C9-C6C8-4764-BBCD-EB275B7A0919")]
    public interface IIsmTimber : IIsmCurveMemberMaterial, IIsmSurfaceMemberMaterial, IIsmFeatureMaterial, IIsmPipingMemberMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmTimber GetInterface();
    }

    /// <summary>
    /// Pairs an IIsmSurface3D with boundary curves held in an IIsmCurve3D_Array rather than in one
    /// of the IList_ interfaces declared here.
    /// </summary>
    [Guid("888BBB4E-A6E3-4D71-B688-390CCB8F5C8E")]
    public interface IIsmTrimmedSurface3D : IIsmGeometric3D, IIsmGeometric
    {
		IIsmSurface3D Surface
        {
            get;
        }

		IIsmCurve3D_Array Boundaries
        {
            get;
        }

        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmTrimmedSurface3D GetInterface();

		/// <summary>
		/// Both coordinate conversions return an IIsmTrimmedSurface3D instead of changing this one
		/// in place, which is the same pattern the volume interfaces follow.
		/// </summary>
		IIsmTrimmedSurface3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);

		IIsmTrimmedSurface3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);

		/// <summary>
		/// The two overloads differ only by projectionDirection; the first leaves the direction
		/// unstated. Their result type matches IIsmSurfaceMemberOpening.Location.
		/// </summary>
		IIsmTrimmedSurface3D CreateOpeningLocation(IIsmCurve3D openingBoundary);

		IIsmTrimmedSurface3D CreateOpeningLocation(IIsmCurve3D openingBoundary, IIsmPoint3D projectionDirection);
    }

    /// <summary>
    /// Holds both models and three lists of IIsmObject, with every property read-only. It derives
    /// from no other interface.
    /// </summary>
    [Guid("94D1D82D-A358-4495-A6BD-90F0EFB94451")]
    public interface IIsmUpdateApplicationInfo
    {
		IIsmModel OriginalModel
        {
            get;
        }

		IIsmModel UpdatedModel
        {
            get;
        }

		IList_IIsmObject_ AddedObjects
        {
            get;
        }

		IList_IIsmObject_ RemovedObjects
        {
            get;
        }

		IList_IIsmObject_ ModifiedObjects
        {
            get;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmUpdateApplicationInfo GetInterface();
    }

    /// <summary>
    /// Segments and SegmentsInOrder share the same element type, and
    /// IIsmVaryingSectionSegment.Index is read-only, so a segment's position cannot be set through
    /// the segment itself.
    /// </summary>
    [Guid("C8E69183-F5A9-4386-81B3-09018C214CC3")]
    public interface IIsmVaryingSection : IIsmSection, IIsmObject, IIsmPropertyHolder
    {
		IList_IIsmVaryingSectionSegment_ Segments
        {
            get;
        }

		IList_IIsmVaryingSectionSegment_ SegmentsInOrder
        {
            get;
        }

        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmVaryingSection GetInterface();

		/// <summary>
		/// AddSegment takes no arguments; StartSection and EndSection are set afterwards through
		/// the setters on the returned segment.
		/// </summary>
		IIsmVaryingSectionSegment AddSegment();

        bool CopyShadowId();
    }

    /// <summary>
    /// StartSection and EndSection are typed IIsmConstantSection. IIsmVaryingSection is declared as
    /// an IIsmSection but not as an IIsmConstantSection, so a varying section cannot be assigned as
    /// a segment end. Transition is read-only.
    /// </summary>
    [Guid("A2768077-C7E6-4D2D-A4A8-C204A6B76FC0")]
    public interface IIsmVaryingSectionSegment : IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        int Index
        {
            get;
        }

		IIsmVaryingSection VaryingSection
        {
            get;
        }

		INullableIsmTransition Transition
        {
            get;
        }

		IIsmConstantSection StartSection
        {
            get;
            set;
        }

		IIsmConstantSection EndSection
        {
            get;
            set;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmVaryingSectionSegment GetInterface();
    }

    /// <summary>
    /// Intersection and Difference accept any IIsmSpace3D, while Union accepts only an
    /// IIsmVolume3D. The derived difference, intersection and union interfaces type their
    /// SecondOperand the same way.
    /// </summary>
    [Guid("14BDCB3C-B402-4844-984C-C06A360491FA")]
    public interface IIsmVolume3D : IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
    {
        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmVolume3D GetInterface();

		IIsmVolume3D Intersection(IIsmSpace3D other);

		IIsmVolume3D Difference(IIsmSpace3D other);

		IIsmVolume3D Union(IIsmVolume3D other);

		/// <summary>
		/// Offset and both coordinate conversions return IIsmVolume3D here. Each derived volume
		/// interface redeclares them with its own return type, so an offset extrusion stays typed
		/// as IIsmVolumeExtrusion3D.
		/// </summary>
		IIsmVolume3D Offset(IIsmPoint3D distance);

		IIsmVolume3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);

		IIsmVolume3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }

    /// <summary>
    /// SecondOperand is an IIsmSpace3D, which matches the parameter of IIsmVolume3D.Difference,
    /// while FirstOperand is always a volume.
    /// </summary>
    [Guid("C2066EA9-6E3A-40FB-8735-9932B872FF53")]
    public interface IIsmVolumeDifference3D : IIsmVolume3D, IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
    {
		IIsmVolume3D FirstOperand
        {
            get;
        }

		IIsmSpace3D SecondOperand
        {
            get;
        }

        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmVolumeDifference3D GetInterface();

		IIsmVolumeDifference3D Offset(IIsmPoint3D distance);

		IIsmVolumeDifference3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);

		IIsmVolumeDifference3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }

    /// <summary>
    /// Thickness is a plain double here, not a nullable wrapper as on IIsmSurfaceMemberRegion. The
    /// base shape is two-dimensional and sits alongside a CoordinateSystem and an
    /// IsmExtrusionPlacement value.
    /// </summary>
    [Guid("5DB67C5B-66F0-4455-8534-E92AD1C66397")]
    public interface IIsmVolumeExtrusion3D : IIsmVolume3D, IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
    {
		IIsmCoordinateSystem3D CoordinateSystem
        {
            get;
        }

		IIsmShape2D BaseShape
        {
            get;
        }

        double Thickness
        {
            get;
        }

        IsmExtrusionPlacement Placement
        {
            get;
        }

        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmVolumeExtrusion3D GetInterface();

		IIsmVolumeExtrusion3D Offset(IIsmPoint3D distance);

		IIsmVolumeExtrusion3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);

		IIsmVolumeExtrusion3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }

    /// <summary>
    /// As with the difference interface, SecondOperand is an IIsmSpace3D, which matches the
    /// parameter of IIsmVolume3D.Intersection.
    /// </summary>
    [Guid("BB24F666-651D-4E02-ABDE-F59F20AB280A")]
    public interface IIsmVolumeIntersection3D : IIsmVolume3D, IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
    {
		IIsmVolume3D FirstOperand
        {
            get;
        }

        IIsmSpace3D SecondOperand
        {
            get;
        }

        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmVolumeIntersection3D GetInterface();

		IIsmVolumeIntersection3D Offset(IIsmPoint3D distance);

		IIsmVolumeIntersection3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);

		IIsmVolumeIntersection3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }

    /// <summary>
    /// This is the only binary volume interface whose SecondOperand is typed IIsmVolume3D, which
    /// matches the narrower parameter of Union.
    /// </summary>
    [Guid("832EC05E-35D1-40F3-8931-0E17C8CFA858")]
    public interface IIsmVolumeUnion3D : IIsmVolume3D, IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
    {
		IIsmVolume3D FirstOperand
        {
            get;
        }

		IIsmVolume3D SecondOperand
        {
            get;
        }

        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_7_0.IIsmVolumeUnion3D GetInterface();

		IIsmVolumeUnion3D Offset(IIsmPoint3D distance);

		IIsmVolumeUnion3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);

		IIsmVolumeUnion3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }

    /// <summary>
    /// COM cannot expose generic interfaces, so each element type gets its own list interface with
    /// the indexer, Count, IsReadOnly, IndexOf, Insert, RemoveAt, Add, Clear, Contains and Remove
    /// members of IList&lt;T&gt;. There is no enumerator, so COM clients walk the list by Count and
    /// the indexer. Every IList_ interface below repeats these eleven members, differing only in
    /// element type and Guid.
    /// </summary>
    [Guid("578D6956-9ED3-4A80-8909-A53A6CA7B3C1")]
    public interface IList_IIsmAluminum_
    {
        IIsmAluminum this[int Index]
        {
            get;
            set;
        }

        int Count
        {
            get;
        }

        bool IsReadOnly
        {
            get;
        }

        int IndexOf(IIsmAluminum Item);

        void Insert(int Index, IIsmAluminum Item);

        void RemoveAt(int Index);

        void Add(IIsmAluminum Item);

        void Clear();

        bool Contains(IIsmAluminum Item);
        
        bool Remove(IIsmAluminum Item);

        /// <summary>
        /// The return type is the library's generic IList, which COM cannot marshal;
        /// ComVisible(false) keeps the method off the COM surface while .NET callers can still use
        /// it.
        /// </summary>
        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_7_0.IIsmAluminum> GetInterface();
    }

    /// <summary>
    /// Same eleven-member shape as IList_IIsmAluminum_, typed for IIsmAreaSurfaceRebar.
    /// </summary>
    [Guid("6EA340E2-313D-48A5-B9A5-A0FB3A5028D5")]
    public interface IList_IIsmAreaSurfaceRebar_
    {
        IIsmAreaSurfaceRebar this[int Index]
        {
            get;
            set;
        }

        int Count
        {
            get;
        }

        bool IsReadOnly
        {
            get;
        }

        int IndexOf(IIsmAreaSurfaceRebar Item);

        void Insert(int Index, IIsmAreaSurfaceRebar Item);

        void RemoveAt(int Index);

        void Add(IIsmAreaSurfaceRebar Item);

        void Clear();

        bool Contains(IIsmAreaSurfaceRebar Item);
        
        bool Remove(IIsmAreaSurfaceRebar Item);

        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_7_0.IIsmAreaSurfaceRebar> GetInterface();
    }

    /// <summary>
    /// Same shape, typed for IIsmBuiltUpSectionComponent; the next interface holds the sections
    /// themselves.
    /// </summary>
    [Guid("9FA85CBC-8BBC-4945-A49B-7B18123C23F0")]
    public interface IList_IIsmBuiltUpSectionComponent_
    {
        IIsmBuiltUpSectionComponent this[int Index]
        {
            get;
            set;
        }

        int Count
        {
            get;
        }

        bool IsReadOnly
        {
            get;
        }

        int IndexOf(IIsmBuiltUpSectionComponent Item);

        void Insert(int Index, IIsmBuiltUpSectionComponent Item);

        void RemoveAt(int Index);

        void Add(IIsmBuiltUpSectionComponent Item);

        void Clear();

        bool Contains(IIsmBuiltUpSectionComponent Item);
        
        bool Remove(IIsmBuiltUpSectionComponent Item);

        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_7_0.IIsmBuiltUpSectionComponent> GetInterface();
    }

    /// <summary>
    /// Same shape, typed for IIsmBuiltUpSection.
    /// </summary>
    [Guid("18366D9B-9CE5-4350-9563-06C2C8C44697")]
    public interface IList_IIsmBuiltUpSection_
    {
        IIsmBuiltUpSection this[int Index]
        {
            get;
            set;
        }

        int Count
        {
            get;
        }

        bool IsReadOnly
        {
            get;
        }

        int IndexOf(IIsmBuiltUpSection Item);

        void Insert(int Index, IIsmBuiltUpSection Item);

        void RemoveAt(int Index);

        void Add(IIsmBuiltUpSection Item);

        void Clear();

        bool Contains(IIsmBuiltUpSection Item);
        
        bool Remove(IIsmBuiltUpSection Item);

        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_7_0.IIsmBuiltUpSection> GetInterface();
    }

    /// <summary>
    /// Same shape, typed for IIsmCartesianGridLine; its GetInterface returns the library's generic
    /// list of grid lines.
    /// </summary>
    [Guid("1EC0DF63-429C-42E2-9732-0A19BAEABF2A")]
    public interface IList_IIsmCartesianGridLine_
    {
        IIsmCartesianGridLine this[int Index]
        {
            get;
            set;
        }

        int Count
        {
            get;
        }

        bool IsReadOnly
        {
            get;
        }

        int IndexOf(IIsmCartesianGridLine Item);

        void Insert(int Index, IIsmCartesianGridLine Item);

        void RemoveAt(int Index);

        void Add(IIsmCartesianGridLine Item);

        void Clear();

        bool Contains(IIsmCartesianGridLine Item);
        
        bool Remove(IIsmCartesianGridLine Item);

        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_7_0.IIsmCartesianGridLine> GetInterface();
    }

    /// <summary>
    /// Same shape, typed for IIsmCartesianGrid.
    /// </summary>
    [Guid("3D8CC01E-1C5E-4313-8AD3-9D52460A32AB")]
    public interface IList_IIsmCartesianGrid_
    {
        IIsmCartesianGrid this[int Index]
        {
            get;
            set;
        }

        int Count
        {
            get;
        }

        bool IsReadOnly
        {
            get;
        }

        int IndexOf(IIsmCartesianGrid Item);

        void Insert(int Index, IIsmCartesianGrid Item);

        void RemoveAt(int Index);

        void Add(IIsmCartesianGrid Item);

        void Clear();

        bool Contains(IIsmCartesianGrid Item);
        
        bool Remove(IIsmCartesianGrid Item);

        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_7_0.IIsmCartesianGrid> GetInterface();
    }

    /// <summary>
    /// Same shape, typed for IIsmCircleParallelRebar.
    /// </summary>
    [Guid("DF801066-5A7A-4104-B461-5CF00CF3CBDF")]
    public interface IList_IIsmCircleParallelRebar_
    {
        IIsmCircleParallelRebar this[int Index]
        {
            get;
            set;
        }

        int Count
        {
            get;
        }

        bool IsReadOnly
        {
            get;
        }

        int IndexOf(IIsmCircleParallelRebar Item);

        void Insert(int Index, IIsmCircleParallelRebar Item);

        void RemoveAt(int Index);

        void Add(IIsmCircleParallelRebar Item);

        void Clear();

        bool Contains(IIsmCircleParallelRebar Item);
        
        bool Remove(IIsmCircleParallelRebar Item);

        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_7_0.IIsmCircleParallelRebar> GetInterface();
    }

    /// <summary>
    /// Same shape, typed for IIsmCircleTieRebar.
    /// </summary>
    [Guid("FDF206CA-B66E-4357-9FFF-0A949FD52B6E")]
    public interface IList_IIsmCircleTieRebar_
    {
        IIsmCircleTieRebar this[int Index]
        {
            get;
            set;
        }

        int Count
        {
            get;
        }

        bool IsReadOnly
        {
            get;
        }

        int IndexOf(IIsmCircleTieRebar Item);

        void Insert(int Index, IIsmCircleTieRebar Item);

        void RemoveAt(int Index);

        void Add(IIsmCircleTieRebar Item);

        void Clear();

        bool Contains(IIsmCircleTieRebar Item);
        
        bool Remove(IIsmCircleTieRebar Item);

        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_7_0.IIsmCircleTieRebar> GetInterface();
    }

    /// <summary>
    /// Same shape, typed for IIsmCircularGridLine.
    /// </summary>
    [Guid("8487E23E-D25D-4B53-BAD0-158DAE8FC20B")]
    public interface IList_IIsmCircularGridLine_
    {
        IIsmCircularGridLine this[int Index]
        {
            get;
            set;
        }

        int Count
        {
            get;
        }

        bool IsReadOnly
        {
            get;
        }

        int IndexOf(IIsmCircularGridLine Item);

        void Insert(int Index, IIsmCircularGridLine Item);

        void RemoveAt(int Index);

        void Add(IIsmCircularGridLine Item);

        void Clear();

        bool Contains(IIsmCircularGridLine Item);
        
        bool Remove(IIsmCircularGridLine Item);

        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_7_0.IIsmCircularGridLine> GetInterface();
    }

    /// <summary>
    /// Same shape, typed for IIsmCompositeDeck.
    /// </summary>
    [Guid("EEB8B69D-C43E-469D-A263-465DF608A8E0")]
    public interface IList_IIsmCompositeDeck_
    {
        IIsmCompositeDeck this[int Index]
        {
            get;
            set;
        }

        int Count
        {
            get;
        }

        bool IsReadOnly
        {
            get;
        }

        int IndexOf(IIsmCompositeDeck Item);

        void Insert(int Index, IIsmCompositeDeck Item);

        void RemoveAt(int Index);

        void Add(IIsmCompositeDeck Item);

        void Clear();

        bool Contains(IIsmCompositeDeck Item);
        
        bool Remove(IIsmCompositeDeck Item);

        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_7_0.IIsmCompositeDeck> GetInterface();
    }

    /// <summary>
    /// Same shape, typed for IIsmConcentratedSurfaceRebar.
    /// </summary>
    [Guid("59F83615-3E08-4BB3-AC3D-02D9BA7EA5D0")]
    public interface IList_IIsmConcentratedSurfaceRebar_
    {
        IIsmConcentratedSurfaceRebar this[int Index]
        {
            get;
            set;
        }

        int Count
        {
            get;
        }

        bool IsReadOnly
        {
            get;
        }

        int IndexOf(IIsmConcentratedSurfaceRebar Item);

        void Insert(int Index, IIsmConcentratedSurfaceRebar Item);

        void RemoveAt(int Index);

        void Add(IIsmConcentratedSurfaceRebar Item);

        void Clear();

        bool Contains(IIsmConcentratedSurfaceRebar Item);
        
        bool Remove(IIsmConcentratedSurfaceRebar Item);

        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_7_0.IIsmConcentratedSurfaceRebar> GetInterface();
    }

    /// <summary>
    /// Same shape, typed for IIsmConcrete.
    /// </summary>
    [Guid("AE720FE9-8604-486F-8A0D-FB46A93FF1DD")]
    public interface IList_IIsmConcrete_
    {
        IIsmConcrete this[int Index]
        {
            get;
            set;
        }

        int Count
        {
            get;
        }

        bool IsReadOnly
        {
            get;
        }

        int IndexOf(IIsmConcrete Item);

        void Insert(int Index, IIsmConcrete Item);

        void RemoveAt(int Index);

        void Add(IIsmConcrete Item);

        void Clear();

        bool Contains(IIsmConcrete Item);
        
        bool Remove(IIsmConcrete Item);

        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_7_0.IIsmConcrete> GetInterface();
    }

    /// <summary>
    /// Same shape, typed for IIsmCurveForceMemberLoad.
    /// </summary>
    [Guid("CE703684-C2F5-494A-B309-81E20C202FB3")]
    public interface IList_IIsmCurveForceMemberLoad_
    {
        IIsmCurveForceMemberLoad this[int Index]
        {
            get;
            set;
        }

        int Count
        {
            get;
        }

        bool IsReadOnly
        {
            get;
        }

        int IndexOf(IIsmCurveForceMemberLoad Item);

        void Insert(int Index, IIsmCurveForceMemberLoad Item);

        void RemoveAt(int Index);

        void Add(IIsmCurveForceMemberLoad Item);

        void Clear();

        bool Contains(IIsmCurveForceMemberLoad Item);
        
        bool Remove(IIsmCurveForceMemberLoad Item);

        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_7_0.IIsmCurveForceMemberLoad> GetInterface();
    }

    /// <summary>
    /// Same shape, typed for IIsmCurveMember.
    /// </summary>
    [Guid("66FE7DEB-1472-44A9-965F-827F71935FF5")]
    public interface IList_IIsmCurveMember_
    {
        IIsmCurveMember this[int Index]
        {
            get;
            set;
        }

        int Count
        {
            get;
        }

        bool IsReadOnly
        {
            get;
        }

        int IndexOf(IIsmCurveMember Item);

        void Insert(int Index, IIsmCurveMember Item);

        void RemoveAt(int Index);

        void Add(IIsmCurveMember Item);

        void Clear();

        bool Contains(IIsmCurveMember Item);
        
        bool Remove(IIsmCurveMember Item);

        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_7_0.IIsmCurveMember> GetInterface();
    }

    /// <summary>
    /// Same shape, typed for IIsmCurveSupport; as in every list here, the indexer has both get and
    /// set, so items can be replaced by position.
    /// </summary>
    [Guid("D022831C-4C82-4F0D-AF70-49AA00F9982F")]
    public interface IList_IIsmCurveSupport_
    {
        IIsmCurveSupport this[int Index]
        {
            get;
            set;
        }

        int Count
        {
            get;
        }

        bool IsReadOnly
        {
            get;
        }

        int IndexOf(IIsmCurveSupport Item);

        void Insert(int Index, IIsmCurveSupport Item);

        void RemoveAt(int Index);

        void Add(IIsmCurveSupport Item);

        void Clear();

        bool Contains(IIsmCurveSupport Item);
        
        bool Remove(IIsmCurveSupport Item);

        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_7_0.IIsmCurveSupport> GetInterface();
    }
    #endregion
}
