/*
 * Declares COM-tagged interfaces, each with a fixed Guid, that wrap the
 * Bentley.Structural.Ism.Api_7_0 interfaces of the same names. They cover section properties, 2D
 * and 3D geometry, steel decks and joists, rebar, stories, substructures and surface loads. Each
 * interface has a GetInterface method marked ComVisible(false), which hands the wrapped Api_7_0
 * object to .NET callers while keeping it off the COM surface. Many numeric values come through
 * CalteRio.INullableDouble or INullableInt, while some, such as shape Area or extrusion Thickness,
 * are plain double. Derived interfaces redeclare inherited members like Offset, InLocalCoordinates
 * and GetInterface with narrower types, so the version called depends on the static type the
 * caller holds.
 */
namespace ValleDor {
    /// <summary>
    /// This interface has no base interface, so it carries no IIsmObject or property-holder
    /// members. Apart from GetInterface, every member is a get-only INullableDouble, so a consumer
    /// must handle a missing value for each quantity on its own rather than assume a full set.
    /// </summary>
    [System.Runtime.InteropServices.Guid("CB6B34A5-1935-4597-BAB7-4EA038C1069B")]
    public interface IIsmSectionProperties {

        // CLR Property Wrappers
        CalteRio.INullableDouble AngleXtoU { get; }
        CalteRio.INullableDouble Area { get; }
        CalteRio.INullableDouble ShearArea_X { get; }
        CalteRio.INullableDouble ShearArea_Y { get; }
        /// <summary>
        /// The angle and its tangent are separate nullable members, and nothing in the interface
        /// ties their presence together, so code reading one should not assume the other is set.
        /// </summary>
        CalteRio.INullableDouble TanAngleXtoU { get; }
        CalteRio.INullableDouble MomentOfInertia_XX { get; }
        CalteRio.INullableDouble MomentOfInertia_YY { get; }
        CalteRio.INullableDouble ProductOfInertia_XY { get; }
        CalteRio.INullableDouble WarpingConstant { get; }
        CalteRio.INullableDouble PolarMomentOfInertia { get; }
        CalteRio.INullableDouble PolarMomentOfInertia_ShearCenter { get; }
        CalteRio.INullableDouble PolarRadiusOfGyration { get; }
        CalteRio.INullableDouble StiffnessTorsionConstant { get; }
        CalteRio.INullableDouble ShearCenter_X { get; }
        CalteRio.INullableDouble ShearCenter_Y { get; }
        CalteRio.INullableDouble RadiusOfGyration_XX { get; }
        CalteRio.INullableDouble RadiusOfGyration_YY { get; }
        /// <summary>
        /// The side-specific moduli (MaxY, MinY, MaxX, MinX) and the plain Max/Min moduli further
        /// down are separate members with no shared accessor, so an implementation can fill one
        /// group without the other.
        /// </summary>
        CalteRio.INullableDouble SectionModulus_XX_MaxY { get; }
        CalteRio.INullableDouble SectionModulus_XX_MinY { get; }
        CalteRio.INullableDouble SectionModulus_YY_MaxX { get; }
        CalteRio.INullableDouble SectionModulus_YY_MinX { get; }
        CalteRio.INullableDouble SectionModulus_XX_Max { get; }
        CalteRio.INullableDouble SectionModulus_XX_Min { get; }
        CalteRio.INullableDouble SectionModulus_YY_Max { get; }
        CalteRio.INullableDouble SectionModulus_YY_Min { get; }
        /// <summary>
        /// The UU and VV members repeat the XX and YY set for the U/V axis pair; AngleXtoU and
        /// TanAngleXtoU are the only members that name both pairs.
        /// </summary>
        CalteRio.INullableDouble MomentOfInertia_UU { get; }
        CalteRio.INullableDouble MomentOfInertia_VV { get; }
        CalteRio.INullableDouble RadiusOfGyration_UU { get; }
        CalteRio.INullableDouble RadiusOfGyration_VV { get; }
        CalteRio.INullableDouble SectionModulus_UU_MaxV { get; }
        CalteRio.INullableDouble SectionModulus_UU_MinV { get; }
        CalteRio.INullableDouble SectionModulus_VV_MaxU { get; }
        CalteRio.INullableDouble SectionModulus_VV_MinU { get; }
        CalteRio.INullableDouble SectionModulus_UU_Max { get; }
        CalteRio.INullableDouble SectionModulus_UU_Min { get; }
        CalteRio.INullableDouble SectionModulus_VV_Max { get; }
        CalteRio.INullableDouble SectionModulus_VV_Min { get; }
        CalteRio.INullableDouble PolarSectionModulus { get; }
        CalteRio.INullableDouble MaxU_FromCentroid { get; }
        CalteRio.INullableDouble MinU_FromCentroid { get; }
        CalteRio.INullableDouble MaxV_FromCentroid { get; }
        CalteRio.INullableDouble MinV_FromCentroid { get; }
        /// <summary>
        /// The plastic values are the two PlasticCentroid coordinates in X and Y plus four plastic
        /// moduli, one for each of UU, VV, XX and YY.
        /// </summary>
        CalteRio.INullableDouble PlasticCentroid_X { get; }
        CalteRio.INullableDouble PlasticCentroid_Y { get; }
        CalteRio.INullableDouble PlasticSectionModulus_UU { get; }
        CalteRio.INullableDouble PlasticSectionModulus_VV { get; }
        CalteRio.INullableDouble PlasticSectionModulus_XX { get; }
        CalteRio.INullableDouble PlasticSectionModulus_YY { get; }
        CalteRio.INullableDouble ExternalPerimeter { get; }
        CalteRio.INullableDouble InternalPerimeter { get; }
        CalteRio.INullableDouble PolarRadiusOfGyration_ShearCenter { get; }
        CalteRio.INullableDouble StressTorsionConstant { get; }

        // CLR Method Wrappers
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmSectionProperties GetInterface();
    }

    /// <summary>
    /// Union, Intersection, Subtract and the transforms all return IIsmShape2D rather than void, so
    /// the result has to be taken from the return value; nothing in the signatures marks whether
    /// the receiving shape itself changes.
    /// </summary>
    [System.Runtime.InteropServices.Guid("443023D5-56C7-438A-888E-58E75768E928")]
    public interface IIsmShape2D : IIsmGeometric2D, IIsmGeometric {

        // CLR Property Wrappers
        IsmShape2DType ShapeType { get; }
        /// <summary>
        /// Use this count as the loop bound for Surface(index) rather than probing indices until
        /// one fails.
        /// </summary>
        int SurfaceCount { get; }
        /// <summary>
        /// This is a plain double, unlike the nullable Area in IIsmSectionProperties, so a shape
        /// always yields a number here.
        /// </summary>
        double Area { get; }

        // CLR Method Wrappers
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmShape2D GetInterface();
        /// <summary>
        /// Each of these three takes the other shape as its single argument and returns
        /// IIsmShape2D, so calls can be chained, for example a.Union(b).Subtract(c).
        /// </summary>
        IIsmShape2D Union(IIsmShape2D otherShape);
        IIsmShape2D Intersection(IIsmShape2D otherShape);
        IIsmShape2D Subtract(IIsmShape2D otherShape);
        /// <summary>
        /// The returned IIsmSurface2D is itself an IIsmShape2D, so a single surface can be passed
        /// straight back into Union, Intersection or Subtract.
        /// </summary>
        IIsmSurface2D Surface(int index);
        /// <summary>
        /// The translation is passed as an IIsmPoint2D, so the point type also serves as a
        /// displacement vector.
        /// </summary>
        IIsmShape2D Offset(IIsmPoint2D distance);
        /// <summary>
        /// RotatedAbout takes an explicit centre, whereas Rotated on the next line takes only the
        /// angle.
        /// </summary>
        IIsmShape2D RotatedAbout(IIsmPoint2D center, double angle);
        IIsmShape2D Rotated(double angle);
        IIsmShape2D MirroredAboutYAxis();
        /// <summary>
        /// This is an overload, not an override, of object.Equals. A one-argument call such as
        /// shape.Equals(other) still binds to object.Equals and ignores both tolerances.
        /// </summary>
        bool Equals(IIsmShape2D other, double proportionalTolerance, double absoluteTolerance);
    }

    /// <summary>
    /// This sub-object is tied to one curve member through Member and ordered by a plain int Index
    /// that always carries a value. Its stud values, by contrast, are nullable.
    /// </summary>
    [System.Runtime.InteropServices.Guid("F9A4C2BC-A53F-45E0-AC38-E78884FFA31C")]
    public interface IIsmShearStudZone : IIsmSubObject, IIsmObject, IIsmPropertyHolder {

        // CLR Property Wrappers
        int Index { get; }
        IIsmCurveMember Member { get; }
        /// <summary>
        /// StudCount is an INullableInt while the stud sizes are INullableDouble, so the count and
        /// each dimension can be absent independently.
        /// </summary>
        CalteRio.INullableInt StudCount { get; }
        CalteRio.INullableDouble StudDiameter { get; }
        CalteRio.INullableDouble StudLength { get; }
        CalteRio.INullableDouble StudTensileStrength { get; }
        CalteRio.INullableDouble ZoneLength { get; }

        // CLR Method Wrappers
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmShearStudZone GetInterface();
    }

    /// <summary>
    /// Depth and Thickness are redeclared here with the same types as on IIsmSteelDeck, so they
    /// hide the base members. One public property of each type implicitly satisfies both, but an
    /// explicit implementation of one does not cover the other.
    /// </summary>
    [System.Runtime.InteropServices.Guid("4B0F2D0B-764B-4B31-B50D-6C9CA3E238F0")]
    public interface IIsmSineWaveSteelDeck : IIsmParametricSteelDeck, IIsmSteelDeck, IIsmSurfaceMemberMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder {

        // CLR Property Wrappers
        CalteRio.INullableDouble Depth { get; }
        CalteRio.INullableDouble Thickness { get; }
        CalteRio.INullableDouble WaveLength { get; }

        // CLR Method Wrappers
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmSineWaveSteelDeck GetInterface();
        /// <summary>
        /// CopyShadowId takes one tolerance for distances and one for thickness and reports its
        /// outcome only through the bool; IIsmStandardSteelDeck has the same signature.
        /// </summary>
        bool CopyShadowId(double distanceTolerance, double thicknessTolerance);
    }

    /// <summary>
    /// This adds only two hook directions to the parallel-rebar base; both are nullable, so either
    /// end can lack a value.
    /// </summary>
    [System.Runtime.InteropServices.Guid("CDEB47E5-5411-4E9F-B0D6-5BA0BB95EFA0")]
    public interface IIsmSingleRebar : IIsmParallelRebar, IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder {

        // CLR Property Wrappers
        CalteRio.INullableDouble StartHookDirection { get; }
        CalteRio.INullableDouble EndHookDirection { get; }

        // CLR Method Wrappers
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmSingleRebar GetInterface();
    }

    /// <summary>
    /// Bearing hides the same-typed member of IIsmSteelJoist, so one implicit property covers both;
    /// GetProfile from the base still applies to this girder.
    /// </summary>
    [System.Runtime.InteropServices.Guid("2CBDDDD6-B678-463C-B9EA-5FF762D3B21E")]
    public interface IIsmSjiParallelChordJoistGirder : IIsmParametricSteelJoist, IIsmSteelJoist, IIsmSection, IIsmObject, IIsmPropertyHolder {

        // CLR Property Wrappers
        CalteRio.INullableDouble Depth { get; }
        CalteRio.INullableInt Spaces { get; }
        CalteRio.INullableDouble PointLoad { get; }
        INullableIsmLimitState LoadKind { get; }
        INullableIsmSteelJoistBearing Bearing { get; }

        // CLR Method Wrappers
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmSjiParallelChordJoistGirder GetInterface();
        /// <summary>
        /// The method takes no arguments, so any name it sets can only come from the girder's own
        /// state; it returns bool rather than void, so callers must check the result.
        /// </summary>
        bool SetStandardSjiName();
        /// <summary>
        /// Unlike the deck versions, the two tolerances here are for depth and load, matching Depth
        /// and PointLoad above.
        /// </summary>
        bool CopyShadowId(double depthTolerance, double loadTolerance);
    }

    /// <summary>
    /// This interface adds no properties; it narrows Offset, InLocalCoordinates and
    /// InGlobalCoordinates from IIsmSpace3D to return IIsmSolid3D. Because the return types differ,
    /// these hide the base members, and an implementer needs an explicit implementation for at
    /// least one version of each.
    /// </summary>
    [System.Runtime.InteropServices.Guid("96809707-EC0E-471B-ACB5-1D33D7C3C8BE")]
    public interface IIsmSolid3D : IIsmVolume3D, IIsmSpace3D, IIsmGeometric3D, IIsmGeometric {

        // CLR Method Wrappers
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmSolid3D GetInterface();
        IIsmSolid3D Offset(IIsmPoint3D distance);
        /// <summary>
        /// Both conversions take the coordinate system and return a solid, so a round trip passes
        /// the same system to InLocalCoordinates and then to InGlobalCoordinates.
        /// </summary>
        IIsmSolid3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmSolid3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }

    /// <summary>
    /// The solid is described by a 2D BaseSurface, a 3D CoordinateSystem, a plain double Thickness
    /// and an IsmExtrusionPlacement value. It narrows the three transforms again, below
    /// IIsmSolid3D.
    /// </summary>
    [System.Runtime.InteropServices.Guid("2CCF535C-26BE-4B6F-AC7C-F7BE724DBDDE")]
    public interface IIsmSolidExtrusion3D : IIsmSolid3D, IIsmVolume3D, IIsmSpace3D, IIsmGeometric3D, IIsmGeometric {

        // CLR Property Wrappers
        IIsmCoordinateSystem3D CoordinateSystem { get; }
        /// <summary>
        /// The base is typed as a 2D surface, so its 3D position comes only from CoordinateSystem
        /// above.
        /// </summary>
        IIsmSurface2D BaseSurface { get; }
        double Thickness { get; }
        IsmExtrusionPlacement Placement { get; }

        // CLR Method Wrappers
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmSolidExtrusion3D GetInterface();
        IIsmSolidExtrusion3D Offset(IIsmPoint3D distance);
        IIsmSolidExtrusion3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmSolidExtrusion3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }

    /// <summary>
    /// This is the root of the 3D set-operation family. Intersection, Difference and Union each
    /// accept any IIsmSpace3D, and the three operand interfaces below hold FirstOperand and
    /// SecondOperand of this type, so operations can nest to any depth.
    /// </summary>
    [System.Runtime.InteropServices.Guid("228C200F-75FB-46AA-9EAE-A778EC2530A4")]
    public interface IIsmSpace3D : IIsmGeometric3D, IIsmGeometric {

        // CLR Property Wrappers
        IsmSpace3DType SpaceType { get; }

        // CLR Method Wrappers
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmSpace3D GetInterface();
        IIsmSpace3D Intersection(IIsmSpace3D other);
        /// <summary>
        /// Set difference is not commutative, so a.Difference(b) and b.Difference(a) are different
        /// requests.
        /// </summary>
        IIsmSpace3D Difference(IIsmSpace3D other);
        IIsmSpace3D Union(IIsmSpace3D other);
        IIsmSpace3D Offset(IIsmPoint3D distance);
        IIsmSpace3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmSpace3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }

    /// <summary>
    /// The two operands are separate get-only properties, so their order is kept. Offset and the
    /// coordinate conversions are redeclared to return this interface's own type.
    /// </summary>
    [System.Runtime.InteropServices.Guid("27D8BB25-8E23-4AEB-AD0A-E8F5E2DA65E5")]
    public interface IIsmSpaceDifference3D : IIsmSpace3D, IIsmGeometric3D, IIsmGeometric {

        // CLR Property Wrappers
        IIsmSpace3D FirstOperand { get; }
        IIsmSpace3D SecondOperand { get; }

        // CLR Method Wrappers
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmSpaceDifference3D GetInterface();
        IIsmSpaceDifference3D Offset(IIsmPoint3D distance);
        IIsmSpaceDifference3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmSpaceDifference3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }

    /// <summary>
    /// This has the same shape as IIsmSpaceDifference3D, with the transforms narrowed to
    /// IIsmSpaceIntersection3D.
    /// </summary>
    [System.Runtime.InteropServices.Guid("BB991958-2E55-4343-AE46-1F62078A9332")]
    public interface IIsmSpaceIntersection3D : IIsmSpace3D, IIsmGeometric3D, IIsmGeometric {

        // CLR Property Wrappers
        IIsmSpace3D FirstOperand { get; }
        IIsmSpace3D SecondOperand { get; }

        // CLR Method Wrappers
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmSpaceIntersection3D GetInterface();
        IIsmSpaceIntersection3D Offset(IIsmPoint3D distance);
        IIsmSpaceIntersection3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmSpaceIntersection3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }

    /// <summary>
    /// This has the same shape as the other operand interfaces, with the transforms narrowed to
    /// IIsmSpaceUnion3D.
    /// </summary>
    [System.Runtime.InteropServices.Guid("C40E1B79-55C4-48A4-93C4-99BF34B05036")]
    public interface IIsmSpaceUnion3D : IIsmSpace3D, IIsmGeometric3D, IIsmGeometric {

        // CLR Property Wrappers
        IIsmSpace3D FirstOperand { get; }
        IIsmSpace3D SecondOperand { get; }

        // CLR Method Wrappers
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmSpaceUnion3D GetInterface();
        IIsmSpaceUnion3D Offset(IIsmPoint3D distance);
        IIsmSpaceUnion3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmSpaceUnion3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }

    /// <summary>
    /// Rebars, Features and RepresentedBySupports are get-only lists, so none can be replaced
    /// through this interface. IIsmSupportMember, by contrast, has a settable RepresentedMembers
    /// list with Add and Remove methods.
    /// </summary>
    [System.Runtime.InteropServices.Guid("0BEE4A79-6F9B-44DA-9D32-DD9D97D87991")]
    public interface IIsmSpanningMember : IIsmMember, IIsmObject, IIsmPropertyHolder {

        // CLR Property Wrappers
        IList_IIsmSupportMember_ RepresentedBySupports { get; }
        IList_IIsmRebar_ Rebars { get; }
        IList_IIsmFeature_ Features { get; }

        // CLR Method Wrappers
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmSpanningMember GetInterface();
        /// <summary>
        /// Sixteen rebar adders follow, then two feature adders. Each takes only a string id and
        /// returns its specific interface, so the method chosen fixes the kind and the id is the
        /// only other input.
        /// </summary>
        IIsmAreaSurfaceRebar AddAreaSurfaceRebar(string id);
        IIsmConcentratedSurfaceRebar AddConcentratedSurfaceRebar(string id);
        IIsmSpiralTieRebar AddSpiralTieRebar(string id);
        IIsmCircleTieRebar AddCircleTieRebar(string id);
        IIsmRectangleTieRebar AddRectangleTieRebar(string id);
        IIsmLappedTopRectangleTieRebar AddLappedTopRectangleTieRebar(string id);
        IIsmDiamondTieRebar AddDiamondTieRebar(string id);
        IIsmOpenUTieRebar AddOpenUTieRebar(string id);
        IIsmStraightPerpendicularRebar AddStraightPerpendicularRebar(string id);
        IIsmCustomPerpendicularRebar AddCustomPerpendicularRebar(string id);
        IIsmCircleParallelRebar AddCircleParallelRebar(string id);
        IIsmGridParallelRebar AddGridParallelRebar(string id);
        IIsmLayerParallelRebar AddLayerParallelRebar(string id);
        IIsmRectangleParallelRebar AddRectangleParallelRebar(string id);
        IIsmCustomParallelRebar AddCustomParallelRebar(string id);
        IIsmSingleRebar AddSingleRebar(string id);
        /// <summary>
        /// These two are the only adders that return feature interfaces rather than rebar.
        /// </summary>
        IIsmFeatureAddition AddFeatureAddition(string id);
        IIsmFeatureSubtraction AddFeatureSubtraction(string id);
    }

    [System.Runtime.InteropServices.Guid("6891534F-3591-48AC-A1B3-EBC199D7FBDD")]
    public interface IIsmSpiralTieRebar : IIsmPerpendicularRebar, IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder {

        // CLR Property Wrappers
        CalteRio.INullableDouble Diameter { get; }

        // CLR Method Wrappers
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmSpiralTieRebar GetInterface();
    }

    /// <summary>
    /// Depth and Thickness hide the same-typed IIsmSteelDeck members, as in IIsmSineWaveSteelDeck,
    /// and the three width values describe the rest of the deck.
    /// </summary>
    [System.Runtime.InteropServices.Guid("97B02BED-07A7-4739-9A79-6EE4B3F8D850")]
    public interface IIsmStandardSteelDeck : IIsmParametricSteelDeck, IIsmSteelDeck, IIsmSurfaceMemberMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder {

        // CLR Property Wrappers
        CalteRio.INullableDouble BottomHorizontalWidth { get; }
        CalteRio.INullableDouble Depth { get; }
        CalteRio.INullableDouble DiagonalWidth { get; }
        CalteRio.INullableDouble Thickness { get; }
        CalteRio.INullableDouble TopHorizontalWidth { get; }

        // CLR Method Wrappers
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmStandardSteelDeck GetInterface();
        bool CopyShadowId(double distanceTolerance, double thicknessTolerance);
    }

    /// <summary>
    /// This interface also has no base; its text fields are plain strings rather than nullable
    /// wrappers, and ErrorObject is typed as IIsmObject.
    /// </summary>
    [System.Runtime.InteropServices.Guid("47EBDE94-85B8-4B21-9206-338ED89BAA6C")]
    public interface IIsmStandardsError {

        // CLR Property Wrappers
        IIsmObject ErrorObject { get; }
        string ErrorName { get; }
        string ErrorDetails { get; }
        string Summary { get; }

        // CLR Method Wrappers
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmStandardsError GetInterface();
    }

    /// <summary>
    /// Steel implements four material-role interfaces at once (curve member, surface member,
    /// feature and piping member), so one steel object fits wherever any of them is expected.
    /// </summary>
    [System.Runtime.InteropServices.Guid("B56E1EEE-0578-4B5F-98D1-4265A8489A8C")]
    public interface IIsmSteel : IIsmCurveMemberMaterial, IIsmSurfaceMemberMaterial, IIsmFeatureMaterial, IIsmPipingMemberMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder {

        // CLR Property Wrappers
        CalteRio.INullableDouble YieldStress { get; }
        CalteRio.INullableDouble TensileStrength { get; }
        CalteRio.INullableDouble ElasticModulus { get; }
        CalteRio.INullableDouble PoissonsRatio { get; }
        CalteRio.INullableDouble ThermalExpansionCoefficient { get; }

        // CLR Method Wrappers
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmSteel GetInterface();
    }

    /// <summary>
    /// Thickness and Depth here are the members that the sine-wave and standard deck interfaces
    /// redeclare; UsedByCompositeDecks is get-only.
    /// </summary>
    [System.Runtime.InteropServices.Guid("664DC43E-85FC-48ED-A522-649A6917B723")]
    public interface IIsmSteelDeck : IIsmSurfaceMemberMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder {

        // CLR Property Wrappers
        CalteRio.INullableDouble CoverageWidth { get; }
        IIsmCurve2D Profile { get; }
        CalteRio.INullableDouble OverlapWidth { get; }
        CalteRio.INullableDouble SheetWidth { get; }
        INullableIsmSteelDeckKind DeckKind { get; }
        CalteRio.INullableDouble Thickness { get; }
        CalteRio.INullableDouble Depth { get; }
        IList_IIsmCompositeDeck_ UsedByCompositeDecks { get; }

        // CLR Method Wrappers
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmSteelDeck GetInterface();
    }

    /// <summary>
    /// GetProfile takes a span length as input, so the chord and web geometry it returns depends on
    /// the span passed in rather than being stored as properties.
    /// </summary>
    [System.Runtime.InteropServices.Guid("8679E1D4-D92C-41B9-95B2-E9FC72540603")]
    public interface IIsmSteelJoist : IIsmSection, IIsmObject, IIsmPropertyHolder {

        // CLR Property Wrappers
        INullableIsmSteelJoistBearing Bearing { get; }
        INullableIsmSteelJoistKind JoistKind { get; }

        // CLR Method Wrappers
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmSteelJoist GetInterface();
        /// <summary>
        /// The bool is the only signal of success. C# requires every out parameter to be assigned
        /// before a normal return, so topChord, bottomChord and web may hold null or default values
        /// when the result is false.
        /// </summary>
        bool GetProfile(double spanLength, out IIsmCurve2D topChord, out IIsmCurve2D bottomChord, out IList_IIsmLineSegment2D_ web);
    }

    /// <summary>
    /// Grids has a setter as well as AddGrid and RemoveGrid, so the list can be replaced whole or
    /// changed one grid at a time; MembersOn is get-only.
    /// </summary>
    [System.Runtime.InteropServices.Guid("71C4D213-1F66-476F-A450-D293FE6D5EBD")]
    public interface IIsmStory : IIsmObject, IIsmPropertyHolder {

        // CLR Property Wrappers
        IList_IIsmGrid_ Grids { get; set; }
        /// <summary>
        /// ReferenceElevation is nullable, so a story can report no elevation.
        /// </summary>
        CalteRio.INullableDouble ReferenceElevation { get; }
        IList_IIsmMember_ MembersOn { get; }

        // CLR Method Wrappers
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmStory GetInterface();
        bool CopyShadowIdByName();
        /// <summary>
        /// AddGrid and RemoveGrid return bool rather than void, so a call can report failure
        /// without an exception, and callers should check it.
        /// </summary>
        bool AddGrid(IIsmGrid grid);
        bool RemoveGrid(IIsmGrid grid);
        /// <summary>
        /// The two flags are named for the Grids and MembersOn lists above and are passed along
        /// with the target substructure.
        /// </summary>
        void AssignToSubStructure(IIsmSubStructure ismSubStructure, bool includeGrids, bool includeMembersOn);
    }

    [System.Runtime.InteropServices.Guid("8590A612-4884-431A-B1C1-00DA76E62770")]
    public interface IIsmStraightPerpendicularRebar : IIsmPerpendicularRebar, IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder {

        // CLR Property Wrappers
        CalteRio.INullableDouble Length { get; }

        // CLR Method Wrappers
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmStraightPerpendicularRebar GetInterface();
    }

    /// <summary>
    /// This interface adds only its own GetInterface to IIsmObject and IIsmPropertyHolder.
    /// IIsmShearStudZone, IIsmSingleRebar and IIsmSurfaceForceMemberLoad list it as a base.
    /// </summary>
    [System.Runtime.InteropServices.Guid("A03498C2-6E9F-4D1A-B1AD-5BF8398DA334")]
    public interface IIsmSubObject : IIsmObject, IIsmPropertyHolder {

        // CLR Method Wrappers
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmSubObject GetInterface();
    }

    /// <summary>
    /// Objects is settable as a whole list, and AssignObject and RemoveObject change it one object
    /// at a time. Both methods return void, so unlike AddGrid on a story they give no success flag.
    /// </summary>
    [System.Runtime.InteropServices.Guid("7EF59ACD-64D2-4BBD-B773-7A360162B0C6")]
    public interface IIsmSubStructure : IIsmObject, IIsmPropertyHolder {

        // CLR Property Wrappers
        IList_IIsmObject_ Objects { get; set; }

        // CLR Method Wrappers
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmSubStructure GetInterface();
        /// <summary>
        /// The filter argument is itself a nullable object type, so it can be passed with no value.
        /// </summary>
        IList_IIsmObject_ GetObjects(INullableIsmObjectType ismType);
        void AssignObject(IIsmObject ismObject);
        void RemoveObject(IIsmObject ismObject);
        bool IsObjectAssigned(IIsmObject ismObject, bool includeChildren);
        bool CopyShadowIdByName();
        /// <summary>
        /// ToGlobalCoordinates and ToLocalCoordinates return void, unlike InGlobalCoordinates and
        /// InLocalCoordinates on the geometry interfaces, which return a value. Any conversion
        /// these make can only act on existing state.
        /// </summary>
        void ToGlobalCoordinates(IIsmCoordinateSystem3D localCoordinateSystem);
        void ToLocalCoordinates(IIsmCoordinateSystem3D localCoordinateSystem);
    }

    /// <summary>
    /// RepresentedMembers has a setter plus AddRepresentedMember and RemoveRepresentedMember, both
    /// returning bool. IIsmSpanningMember exposes RepresentedBySupports only as a get-only list.
    /// </summary>
    [System.Runtime.InteropServices.Guid("00E1CEF9-3309-413B-8FEF-E4EB13E4D51D")]
    public interface IIsmSupportMember : IIsmMember, IIsmObject, IIsmPropertyHolder {

        // CLR Property Wrappers
        IList_IIsmSpanningMember_ RepresentedMembers { get; set; }

        // CLR Method Wrappers
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmSupportMember GetInterface();
        bool AddRepresentedMember(IIsmSpanningMember member);
        bool RemoveRepresentedMember(IIsmSpanningMember member);
    }

    /// <summary>
    /// A surface is also an IIsmShape2D, so it inherits SurfaceCount, Surface and the set
    /// operations. It redeclares Offset, RotatedAbout, Rotated, MirroredAboutYAxis and Equals to
    /// work with IIsmSurface2D.
    /// </summary>
    [System.Runtime.InteropServices.Guid("5E3677E2-419A-4B6E-9F8C-AEB621464F9C")]
    public interface IIsmSurface2D : IIsmShape2D, IIsmGeometric2D, IIsmGeometric {

        // CLR Property Wrappers
        IsmSurface2DType SurfaceType { get; }
        IIsmCurve2D Perimeter { get; }
        int HoleCount { get; }

        // CLR Method Wrappers
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmSurface2D GetInterface();
        /// <summary>
        /// Use HoleCount as the bound when looping; Perimeter above is a separate member from these
        /// indexed hole perimeters.
        /// </summary>
        IIsmCurve2D HolePerimeter(int index);
        IIsmSurface2D Offset(IIsmPoint2D distance);
        IIsmSurface2D RotatedAbout(IIsmPoint2D center, double angle);
        IIsmSurface2D Rotated(double angle);
        IIsmSurface2D MirroredAboutYAxis();
        /// <summary>
        /// Like the shape version, this overloads object.Equals. A call whose first argument has
        /// static type IIsmShape2D binds to the inherited shape overload instead of this one.
        /// </summary>
        bool Equals(IIsmSurface2D other, double proportionalTolerance, double absoluteTolerance);
    }

    /// <summary>
    /// This wraps an array: the indexer can replace elements but Length is get-only, so the size
    /// cannot change through this interface. GetInterface returns the Api_7_0 array type.
    /// </summary>
    [System.Runtime.InteropServices.Guid("C58312A3-08CD-441C-9DE5-574A0C0FF549")]
    public interface IIsmSurface2D_Array {

        // CLR Property Wrappers
        IIsmSurface2D this[int Index] { get; set; }
        int Length { get; }

        // CLR Method Wrappers
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmSurface2D[] GetInterface();
    }

    /// <summary>
    /// ClosestPoint and NormalVectorAt both return IIsmPoint3D, so a normal direction comes back in
    /// the same type as a location.
    /// </summary>
    [System.Runtime.InteropServices.Guid("5E1B6091-2A4C-44D5-A2D9-B2A2F3092C1B")]
    public interface IIsmSurface3D : IIsmGeometric3D, IIsmGeometric {

        // CLR Property Wrappers
        IsmSurface3DType SurfaceType { get; }
        bool IsPlanar { get; }

        // CLR Method Wrappers
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmSurface3D GetInterface();
        IIsmPoint3D ClosestPoint(IIsmPoint3D point);
        IIsmPoint3D NormalVectorAt(IIsmPoint3D point);
        /// <summary>
        /// Both tests take an explicit tolerance, so their result depends on the value the caller
        /// chooses.
        /// </summary>
        bool IsPointOnSurface(IIsmPoint3D point, double tolerance);
        bool IsCurveOnSurface(IIsmCurve3D curve, double tolerance);
        IIsmSurface3D Offset(IIsmPoint3D distance);
        IIsmSurface3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmSurface3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }

    /// <summary>
    /// The load is given at three numbered positions: Force0..2, Moment0..2 and ReferencePoint0..2
    /// are settable properties, while Force, Moment and ReferencePoint with their Set methods take
    /// an index instead. Every force and moment is an IIsmPoint3D used as a vector.
    /// </summary>
    [System.Runtime.InteropServices.Guid("722E9074-4524-4023-A63D-F58EAF69C525")]
    public interface IIsmSurfaceForceMemberLoad : IIsmForceMemberLoad, IIsmMemberLoad, IIsmLoad, IIsmSubObject, IIsmObject, IIsmPropertyHolder {

        // CLR Property Wrappers
        IIsmPoint3D Force0 { get; set; }
        IIsmPoint3D Force1 { get; set; }
        IIsmPoint3D Force2 { get; set; }
        IIsmPoint3D Moment0 { get; set; }
        IIsmPoint3D Moment1 { get; set; }
        IIsmPoint3D Moment2 { get; set; }
        IIsmPoint3D ReferencePoint0 { get; set; }
        IIsmPoint3D ReferencePoint1 { get; set; }
        IIsmPoint3D ReferencePoint2 { get; set; }
        /// <summary>
        /// Location is an IIsmCurve3D, settable separately from the three reference points.
        /// </summary>
        IIsmCurve3D Location { get; set; }

        // CLR Method Wrappers
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmSurfaceForceMemberLoad GetInterface();
        IIsmPoint3D Force(int index);
        void SetForce(int index, IIsmPoint3D force);
        /// <summary>
        /// This sets one force and one moment together; IsUniformForceAndMoment on the next line
        /// reports the matching state as a bool.
        /// </summary>
        void SetUniformForceAndMoment(IIsmPoint3D force, IIsmPoint3D moment);
        bool IsUniformForceAndMoment();
        IIsmPoint3D Moment(int index);
        void SetMoment(int index, IIsmPoint3D moment);
        IIsmPoint3D ReferencePoint(int index);
        void SetReferencePoint(int index, IIsmPoint3D referencePoint);
        /// <summary>
        /// This replaces all three reference points in one call and returns bool, whereas
        /// SetReferencePoint and the ReferencePoint properties change one point and return nothing.
        /// </summary>
        bool SetReferencePointsAndAdjustLoads(IIsmPoint3D newPoint0, IIsmPoint3D newPoint1, IIsmPoint3D newPoint2);
        /// <summary>
        /// The method takes no arguments, so whatever it copies must come from the load's own
        /// state; its bool result is the only report of whether it applied.
        /// </summary>
        bool CopyCompatibleShadowReferencePointsAndAdjustAll();
    }
}
