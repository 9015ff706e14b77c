using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using V3 = Bentley.Structural.Ism.Api_3_0;
using V4 = Bentley.Structural.Ism.Api_4_0;
using V5 = Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// The IsmSteelDeck class combines geometry, manufacturing, and analysis properties,
    /// along with references to the surface members that use it.
    /// </summary>
    public abstract class IsmSteelDeck : IsmMaterial, IsmSurfaceMemberMaterial, V3.IIsmSteelDeck, V4.IIsmSteelDeck, V5.IIsmSteelDeck, V3.IIsmSurfaceMemberMaterial, V4.IIsmSurfaceMemberMaterial, V5.IIsmSurfaceMemberMaterial
    {
        /// <summary>
        /// Gets the kind of steel deck.
        /// </summary>
        public abstract V5.IsmSteelDeckKind? DeckKind { get; }

        /// <summary>
        /// Returns whether the material may be used by curve members.
        /// </summary>
        public override bool IsCurveMemberMaterial => false;

        /// <summary>
        /// Returns whether the material is used to create feature faces.
        /// </summary>
        public override bool IsFeatureMaterial => false;

        /// <summary>
        /// Returns whether the material may be used by surface members.
        /// </summary>
        public override bool IsSurfaceMemberMaterial => true;

        /// <summary>
        /// Gets whether the material is used by other objects.
        /// </summary>
        public override bool IsUsed() => base.IsUsed() || UsedByCompositeDecks.Count > 0;

        /// <summary>
        /// Returns whether the material has a solid cross section.
        /// </summary>
        public bool IsSolidMaterial => false;

        /// <summary>
        /// Returns the actual material, which is this one.
        /// </summary>
        public IsmMaterial RealMaterial => this;

        /// <summary>
        /// Returns whether the width given by the CoverageWidth property includes the thickness of the deck.
        /// </summary>
        public bool IncludesThickness => true;

        /// <summary>
        /// Gets the width of deck that cannot be overlapped by another sheet of deck, parallel to the
        /// direction of manufacture.
        /// </summary>
        /// <remarks>
        /// This property can be computed as the difference between the SheetWidth minus the OverlapWidth.
        /// </remarks>
        public double? CoverageWidth => GetCoverageWidth();

        /// <summary>
        /// Gets the dimension of the deck that rises from the supporting structure.
        /// </summary>
        /// <remarks>
        /// This property can be computed from the Profile.
        /// </remarks>
        public double? Depth => GetDepth();

        /// <summary>
        /// Gets the distance that the sheet shall overlap when installed.
        /// </summary>
        /// <remarks>
        /// This property can be computed as the difference between the SheetWidth minus the CoverageWidth.
        /// </remarks>
        public double? OverlapWidth
        {
            // Derived rather than stored. On this base type CoverageWidth defaults to SheetWidth,
            // so the result is 0 whenever a profile exists. A subclass whose coverage comes from a
            // stored overlap gets that overlap back here.
            get
            {
                var sw = SheetWidth;
                var cw = CoverageWidth;
                // No profile means no sheet width and then no coverage, so the overlap is null
                // too.
                if (!sw.HasValue || !cw.HasValue)
                    return null;

                // For example, sheet 36 and coverage 34 give an overlap of 2.
                return sw.Value - cw.Value;
            }
        }

        /// <summary>
        /// Gets the cross section of the deck, in the XY-plane, symmetric about the YZ-plane. It is assumed to
        /// extend the entire length of the deck.
        /// </summary>
        public IsmCurve2D Profile => GetProfile();

        /// <summary>
        /// Gets the gross thickness of the deck. It is assumed to be uniform, which is the standard practice for
        /// steel deck manufacturing.
        /// </summary>
        public double? Thickness => (double?)GetProperty("Thickness");

        /// <summary>
        /// Gets the total width of a single sheet, measured along the X-axis.
        /// </summary>
        /// <remarks>
        /// This property can be computed from the Profile.
        /// </remarks>
        public double? SheetWidth
        {
            get
            {
                var profile = Profile;
                if (profile == null)
                    return null;

                // Width is the X span between the profile ends, so start -18 and end 18 give 36.
                // It is negative if the profile runs toward -X.
                return profile.EndPoint.X - profile.StartPoint.X;
            }
        }

        /// <summary>
        /// Gets the composite deck assemblies that use this steel deck.
        /// </summary>
        public List<IsmCompositeDeck> UsedByCompositeDecks => GetNeverNullListProperty<IsmCompositeDeck>("UsedByCompositeDecks");

        /// <summary>
        /// Gets the width for the sheet of deck that cannot be overlapped by another sheet, parallel to the
        /// direction of manufacture.
        /// </summary>
        /// <returns>The Coverage Width.</returns>
        protected virtual double? GetCoverageWidth()
        {
            // The default assumes sheets do not overlap. It must not read OverlapWidth, whose
            // getter calls CoverageWidth and would recurse.
            return SheetWidth;
        }

        /// <summary>
        /// Initializes the property holder info.
        /// </summary>
        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            // Register the inherited material properties on the same info before adding the deck's
            // own.
            IsmMaterial.InitializePropertyHolderInfo(info);

            // These are read-only back-references through the IsmCompositeDeck_SteelDeck
            // relationship, available from API V2 through V5. IsUsed counts them.
            info.AddReverseReferenceListPropertyWithEcClass("UsedByCompositeDecks", Api.V2, Api.V5,
                 "IsmCompositeDeck_SteelDeck", PropertyEditability.Readable, ReferenceRequirement.Optional,
                 typeof(IsmCompositeDeck));
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public IsmSteelDeck(IECInstance ecInstance, IsmModel ismModel)
           : base(ecInstance, ismModel)
        {
        }

        /// <summary>
        /// Checks the standards for the ObjectType.
        /// </summary>
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);
        }

        /// <summary>
        /// Gets the depth.
        /// </summary>
        protected virtual double? GetDepth()
        {
            var profile = Profile;
            if (profile == null)
                return null;

            // Depth is the height of the profile's bounding box, so a profile spanning Y 0 to 3
            // gives 3. It is null without a profile.
            return profile.BoundingBox.Height();
        }

        /// <summary>
        /// Gets the profile.
        /// </summary>
        /// <returns>The profile</returns>
        protected abstract IsmCurve2D GetProfile();

        /// <summary>
        /// Each API version has its own interface and enum types. The explicit implementations
        /// below convert lists with Cast3, Cast4 or Cast5 and otherwise forward to the members
        /// above.
        /// </summary>
        IList<V3.IIsmSurfaceMemberModifier> V3.IIsmSurfaceMemberMaterial.UsedBySurfaceMemberModifiers => UsedBySurfaceMemberModifiers.Cast3();

        IList<V3.IIsmSurfaceMember> V3.IIsmSurfaceMemberMaterial.UsedBySurfaceMembers => UsedBySurfaceMembers.Cast3();

        bool V3.IIsmSurfaceMemberMaterial.IncludesThickness => IncludesThickness;

        double? V3.IIsmSteelDeck.CoverageWidth => CoverageWidth;

        V3.IsmSteelDeckKind? V3.IIsmSteelDeck.DeckKind => DeckKind.Cast3();

        double? V3.IIsmSteelDeck.Depth => Depth;

        /// <summary>
        /// This binds to this class's derived OverlapWidth, not to any overlap a subclass declares
        /// with new. On a custom deck with a profile but no stored overlap it therefore returns 0
        /// rather than null.
        /// </summary>
        double? V3.IIsmSteelDeck.OverlapWidth => OverlapWidth;

        V3.IIsmCurve2D V3.IIsmSteelDeck.Profile => Profile;

        double? V3.IIsmSteelDeck.SheetWidth => SheetWidth;

        double? V3.IIsmSteelDeck.Thickness => Thickness;

        IList<V3.IIsmCompositeDeck> V3.IIsmSteelDeck.UsedByCompositeDecks => UsedByCompositeDecks.Cast3();

        IList<V4.IIsmSurfaceMemberModifier> V4.IIsmSurfaceMemberMaterial.UsedBySurfaceMemberModifiers => UsedBySurfaceMemberModifiers.Cast4();

        IList<V4.IIsmSurfaceMember> V4.IIsmSurfaceMemberMaterial.UsedBySurfaceMembers => UsedBySurfaceMembers.Cast4();

        bool V4.IIsmSurfaceMemberMaterial.IncludesThickness => IncludesThickness;

        double? V4.IIsmSteelDeck.CoverageWidth => CoverageWidth;

        V4.IsmSteelDeckKind? V4.IIsmSteelDeck.DeckKind => DeckKind.Cast4();

        double? V4.IIsmSteelDeck.Depth => Depth;

        double? V4.IIsmSteelDeck.OverlapWidth => OverlapWidth;

        V4.IIsmCurve2D V4.IIsmSteelDeck.Profile => Profile;

        double? V4.IIsmSteelDeck.SheetWidth => SheetWidth;

        double? V4.IIsmSteelDeck.Thickness => Thickness;

        IList<V4.IIsmCompositeDeck> V4.IIsmSteelDeck.UsedByCompositeDecks => UsedByCompositeDecks.Cast4();

        IList<V5.IIsmSurfaceMemberModifier> V5.IIsmSurfaceMemberMaterial.UsedBySurfaceMemberModifiers => UsedBySurfaceMemberModifiers.Cast5();

        IList<V5.IIsmSurfaceMember> V5.IIsmSurfaceMemberMaterial.UsedBySurfaceMembers => UsedBySurfaceMembers.Cast5();

        bool V5.IIsmSurfaceMemberMaterial.IncludesThickness => IncludesThickness;

        double? V5.IIsmSteelDeck.CoverageWidth => CoverageWidth;

        V5.IsmSteelDeckKind? V5.IIsmSteelDeck.DeckKind => DeckKind.Cast5();

        double? V5.IIsmSteelDeck.Depth => Depth;

        double? V5.IIsmSteelDeck.OverlapWidth => OverlapWidth;

        V5.IIsmCurve2D V5.IIsmSteelDeck.Profile => Profile;

        double? V5.IIsmSteelDeck.SheetWidth => SheetWidth;

        double? V5.IIsmSteelDeck.Thickness => Thickness;

        IList<V5.IIsmCompositeDeck> V5.IIsmSteelDeck.UsedByCompositeDecks => UsedByCompositeDecks.Cast5();
    }
}
