/*
 * Defines the contract for a structural member laid along a 3D curve: its geometry, section,
 * material, orientation, nodes, end fixities, reactions and shear stud zones. Queries that may
 * have no value return INullable wrappers rather than plain types. The editing operations report
 * their outcome as bool. GetInterface returns the wrapped library interface and is excluded from
 * the COM-visible surface by ComVisible(false).
 */
namespace ValleDor
{
    using CalteRio;
    using System;
    using System.Runtime.InteropServices;

    [Guid("DFF0A8AB-74A7-4054-A7A8-E461AF9A0523")]
    public interface IIsmCurveMember : IIsmSpanningMember, IIsmMember, IIsmObject, IIsmPropertyHolder
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmCurveMember GetInterface();
        /// <summary>
        /// Each node position test takes a distance tolerance and answers through INullableBool
        /// rather than bool.
        /// </summary>
        INullableBool IsEndNode(IIsmNode node, double tolerance);
        INullableBool IsInteriorNode(IIsmNode node, double tolerance);
        INullableBool IsStartNode(IIsmNode node, double tolerance);
        /// <summary>
        /// Every operation from here down to SetUseBasedOnLocation returns bool, which callers
        /// should check. The Copy operations differ in their inputs: CopyShadowId needs a
        /// tolerance, and CopyShadowShearStudZones needs a stud count.
        /// </summary>
        bool AlignNodes();
        bool CopyCompatibleShadowSystemKind();
        bool CopyShadowId(double tolerance);
        bool CopyShadowMirrorAndAdjustAll();
        bool CopyShadowPlacementPointAndAdjustLocation();
        bool CopyShadowShearStudZones(int studCount);
        bool ForceOrientationPerpendicularToLocation();
        bool ReverseLocationAndAdjustAll();
        /// <summary>
        /// Takes a plain IsmSectionPlacementPoint, while the PlacementPoint property below reads
        /// back an INullable wrapper.
        /// </summary>
        bool SetPlacementPointAndAdjustLocation(IsmSectionPlacementPoint placementPoint);
        bool SetUseBasedOnLocation();
        IIsmCoordinateSystem3D CoordinateSystemAtStart();
        IIsmShearStudZone AddShearStudZone();
        /// <summary>
        /// These three are method calls, whereas AutoLength, AutoVolume and AutoWeight below are
        /// properties of the same INullableDouble type.
        /// </summary>
        INullableDouble CalculateLength();
        INullableDouble CalculateVolume();
        INullableDouble CalculateWeight();
        INullableBool MirrorShapeAboutYAxis { get; }
        INullableDouble Camber { get; }
        INullableDouble ReactionForceAtEnd { get; }
        INullableDouble ReactionForceAtStart { get; }
        INullableDouble ReactionMomentAtEnd { get; }
        INullableDouble ReactionMomentAtStart { get; }
        INullableInt TotalShearStudCount { get; }
        INullableDouble AutoLength { get; }
        INullableDouble AutoVolume { get; }
        INullableDouble AutoWeight { get; }
        /// <summary>
        /// Material, Location, Orientation and Section are the only settable properties here apart
        /// from the two steel connection tag lists.
        /// </summary>
        IIsmCurveMemberMaterial Material { get; set; }
        IIsmCurve3D Location { get; set; }
        IIsmNode FirstNode { get; }
        IIsmNode LastNode { get; }
        IIsmPoint3D Orientation { get; set; }
        IIsmSection Section { get; set; }
        /// <summary>
        /// Zones are exposed both as ShearStudZones and as ShearStudZonesInOrder; use the second
        /// where sequence matters. New zones come from AddShearStudZone.
        /// </summary>
        IList_IIsmShearStudZone_ ShearStudZones { get; }
        IList_IIsmShearStudZone_ ShearStudZonesInOrder { get; }
        IList_IIsmNode_ NodesInOrder { get; }
        /// <summary>
        /// The twelve fixity flags cover rotation and translation about each of the R, S and T
        /// axes, each with a 1 and a 2 variant. All are read-only INullableBool values.
        /// </summary>
        INullableBool RAxisRotationFixity1 { get; }
        INullableBool RAxisTranslationFixity1 { get; }
        INullableBool RAxisRotationFixity2 { get; }
        INullableBool RAxisTranslationFixity2 { get; }
        INullableBool SAxisRotationFixity1 { get; }
        INullableBool SAxisTranslationFixity1 { get; }
        INullableBool SAxisRotationFixity2 { get; }
        INullableBool SAxisTranslationFixity2 { get; }
        INullableBool TAxisRotationFixity1 { get; }
        INullableBool TAxisTranslationFixity1 { get; }
        INullableBool TAxisRotationFixity2 { get; }
        INullableBool TAxisTranslationFixity2 { get; }
        /// <summary>
        /// The connection tags are per-end lists of strings and, unlike the fixities, can be
        /// replaced through their setters.
        /// </summary>
        CalteRio.IList_string_ SteelConnectionTagAtEnd { get; set; }
        CalteRio.IList_string_ SteelConnectionTagAtStart { get; set; }
        /// <summary>
        /// These five enum-valued properties have no setters in this interface and come back
        /// wrapped in INullable types.
        /// </summary>
        INullableIsmCurveMemberAxialBehavior AxialBehavior { get; }
        INullableIsmLimitState ReactionLimitState { get; }
        INullableIsmCurveMemberSystemKind SystemKind { get; }
        INullableIsmCurveMemberUse Use { get; }
        INullableIsmSectionPlacementPoint PlacementPoint { get; }
    }
}
