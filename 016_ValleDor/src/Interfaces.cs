/*
 * Declares COM-facing optional-value wrappers, one interface per ValleDor enum, each exposing a
 * Value, a HasValue flag and a Clear operation. It also declares one internal interface that stays
 * hidden from COM. These are contracts only; what Value returns before a set or after Clear
 * depends entirely on the implementing classes.
 */
namespace ValleDor
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComVisible(false) keeps this interface out of COM exports even though the other types in the
    /// namespace are exposed.
    /// </summary>
    [ComVisible(false)]
    internal interface ITypeCast
    {
        /// <summary>
        /// Returns object, so callers must cast the result to the concrete type they expect.
        /// </summary>
        object GetOriginalObject();
    }

    /// <summary>
    /// The interface keeps presence in HasValue apart from the enum value itself, because Unset (0)
    /// is also a valid stored integer. Nothing in the contract says whether setting Value to Unset
    /// makes HasValue true, so callers should check HasValue before trusting Value. With no
    /// InterfaceType attribute, COM sees it as a dual interface, and member order sets the vtable
    /// layout, so reordering Value, HasValue and Clear changes the binary contract.
    /// </summary>
    [Guid("CDBA5C71-DE57-4AAF-B93A-E41E979319B2")]
    public interface INullableIsmLoadResistance
    {
        /// <summary>
        /// The setter is part of the contract, so COM clients can assign a value as well as read
        /// it.
        /// </summary>
        IsmLoadResistance Value { get; set; }
        bool HasValue { get; }
        /// <summary>
        /// Clear is the only way in this contract to return to the no-value state, since Value has
        /// no nullable type.
        /// </summary>
        void Clear();
    }

    /// <summary>
    /// Same three-member shape as INullableIsmLoadResistance; the GUID, not the name, identifies it
    /// to COM.
    /// </summary>
    [Guid("A48BEC65-1C4F-4E70-B5E4-6B18AF32914B")]
    public interface INullableIsmObjectType
    {
        IsmObjectType Value { get; set; }
        bool HasValue { get; }
        void Clear();
    }

    [Guid("4E6DC809-37E6-44BD-8C57-5E01D391D316")]
    public interface INullableIsmParametricShapeKind
    {
        IsmParametricShapeKind Value { get; set; }
        bool HasValue { get; }
        void Clear();
    }

    [Guid("6ADCAB2F-3DCF-4A67-AFF4-027157FDC724")]
    public interface INullableIsmPipingBendType
    {
        IsmPipingBendType Value { get; set; }
        bool HasValue { get; }
        void Clear();
    }

    [Guid("F16C545D-83A1-4531-BD05-866EC5E2DFA6")]
    public interface INullableIsmPipingBranchingType
    {
        IsmPipingBranchingType Value { get; set; }
        bool HasValue { get; }
        void Clear();
    }

    [Guid("9E508AE5-1DBC-4875-B923-9E790ABD2468")]
    public interface INullableIsmPipingFlangePlacement
    {
        IsmPipingFlangePlacement Value { get; set; }
        bool HasValue { get; }
        void Clear();
    }

    [Guid("EB3C6132-A623-4216-99C1-166CBA9391BD")]
    public interface INullableIsmPipingFlangeType
    {
        IsmPipingFlangeType Value { get; set; }
        bool HasValue { get; }
        void Clear();
    }

    [Guid("2EBA88C3-C0BB-4C27-A857-B1F3B0A25E74")]
    public interface INullableIsmPipingJointType
    {
        IsmPipingJointType Value { get; set; }
        bool HasValue { get; }
        void Clear();
    }

    [Guid("279061E6-E6D4-4F3F-BD70-354AE4FCF181")]
    public interface INullableIsmPipingNozzleFlexibilityType
    {
        IsmPipingNozzleFlexibilityType Value { get; set; }
        bool HasValue { get; }
        void Clear();
    }

    [Guid("CFB880E4-DF2E-4E1D-A454-C4DB84B0006C")]
    public interface INullableIsmPipingSpringSupportDesignMethod
    {
        IsmPipingSpringSupportDesignMethod Value { get; set; }
        bool HasValue { get; }
        void Clear();
    }

    [Guid("CFC0FA1F-9187-4D86-8DCA-44637668F7E4")]
    public interface INullableIsmPipingSupportGapType
    {
        IsmPipingSupportGapType Value { get; set; }
        bool HasValue { get; }
        void Clear();
    }

    [Guid("42EBD5A8-5B52-4BEB-A6DD-3AA3236272EC")]
    public interface INullableIsmPipingSupportHangerType
    {
        IsmPipingSupportHangerType Value { get; set; }
        bool HasValue { get; }
        void Clear();
    }

    [Guid("084BDCEE-F06D-4603-A5B5-1234A6392626")]
    public interface INullableIsmPipingVStopSupportType
    {
        IsmPipingVStopSupportType Value { get; set; }
        bool HasValue { get; }
        void Clear();
    }

    [Guid("1D33BB40-B9DF-4EC8-B486-CF0AFE2A377B")]
    public interface INullableIsmPipingValveType
    {
        IsmPipingValveType Value { get; set; }
        bool HasValue { get; }
        void Clear();
    }

    [Guid("72C2BC50-48AB-48B3-B96B-EF43A5964F0D")]
    public interface INullableIsmPlacementSurface
    {
        IsmPlacementSurface Value { get; set; }
        bool HasValue { get; }
        void Clear();
    }

    [Guid("09AC2D6E-8CB3-4FC7-8A2F-EFC518C9F8A6")]
    public interface INullableIsmRebarCoating
    {
        IsmRebarCoating Value { get; set; }
        bool HasValue { get; }
        void Clear();
    }

    [Guid("6DAD0BC6-3FA3-4B1D-ADE0-6F24DFE1F215")]
    public interface INullableIsmRebarDetailingCode
    {
        IsmRebarDetailingCode Value { get; set; }
        bool HasValue { get; }
        void Clear();
    }

    [Guid("CE2737BB-8038-46F0-838B-9EE6734CE745")]
    public interface INullableIsmRebarHook
    {
        IsmRebarHook Value { get; set; }
        bool HasValue { get; }
        void Clear();
    }

    [Guid("70E543DC-3620-4C6C-8FE3-BBEA01CF781B")]
    public interface INullableIsmRebarSurface
    {
        IsmRebarSurface Value { get; set; }
        bool HasValue { get; }
        void Clear();
    }

    [Guid("EFDDC012-53B5-4C7C-A887-FE3EAE9E2BAA")]
    public interface INullableIsmRebarUse
    {
        IsmRebarUse Value { get; set; }
        bool HasValue { get; }
        void Clear();
    }

    /// <summary>
    /// The wrapped enum has aliases (Centroid and CentroidCentroid share 10), so a value read back
    /// may print under either name.
    /// </summary>
    [Guid("F919C7FC-FE62-4190-BFE2-0713E8585BFD")]
    public interface INullableIsmSectionPlacementPoint
    {
        IsmSectionPlacementPoint Value { get; set; }
        bool HasValue { get; }
        void Clear();
    }

    [Guid("05E95633-4C81-453B-BD7D-A9B3BCCC8D1E")]
    public interface INullableIsmSteelDeckKind
    {
        IsmSteelDeckKind Value { get; set; }
        bool HasValue { get; }
        void Clear();
    }

    [Guid("6FE0F11D-234A-41F6-AD76-AD2BC2356E1A")]
    public interface INullableIsmSteelJoistBearing
    {
        IsmSteelJoistBearing Value { get; set; }
        bool HasValue { get; }
        void Clear();
    }

    [Guid("BB142379-81EE-4BCA-AA2B-40479BB2C179")]
    public interface INullableIsmSteelJoistKind
    {
        IsmSteelJoistKind Value { get; set; }
        bool HasValue { get; }
        void Clear();
    }

    /// <summary>
    /// Ordering tests on the wrapped value follow the numbers (TwoWayTwistFree 3 is less than
    /// TwoWay 7), not the declaration order.
    /// </summary>
    [Guid("94DC0A9A-02EF-411B-ABD4-46423FDC0217")]
    public interface INullableIsmSurfaceMemberBendingBehavior
    {
        IsmSurfaceMemberBendingBehavior Value { get; set; }
        bool HasValue { get; }
        void Clear();
    }

    [Guid("3739CD3A-72D5-41E2-ACF0-A01417600BC9")]
    public interface INullableIsmSurfaceMemberModifierUse
    {
        IsmSurfaceMemberModifierUse Value { get; set; }
        bool HasValue { get; }
        void Clear();
    }

    [Guid("466B21B0-AAE3-4A9F-BB85-24659A3D6EA3")]
    public interface INullableIsmSurfaceMemberSystemKind
    {
        IsmSurfaceMemberSystemKind Value { get; set; }
        bool HasValue { get; }
        void Clear();
    }

    [Guid("518C696F-21F3-4CB7-960E-144A600F4647")]
    public interface INullableIsmSurfaceMemberUse
    {
        IsmSurfaceMemberUse Value { get; set; }
        bool HasValue { get; }
        void Clear();
    }

    /// <summary>
    /// Wraps IsmTransition in the same Value, HasValue and Clear shape as the other wrappers.
    /// </summary>
    [Guid("D68863ED-EC79-4DFB-89A2-1804C355C6E3")]
    public interface INullableIsmTransition
    {
        IsmTransition Value { get; set; }
        bool HasValue { get; }
        void Clear();
    }
}
