using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// COM view of steel deck material. Sizes are in meters and may be null. UsedByCompositeDecks
    /// holds reverse references that are kept in sync automatically, so it is read-only here.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("78A211C4-0D58-4731-A786-9078EEB944C7")]
    public interface IIsmSteelDeck : IIsmSurfaceMemberMaterial
    {
        /// <summary>
        /// Gets How much wider the sheet is than the coverage width.
        /// </summary>
        /// <remarks>
        /// Unit: Meter
        /// </remarks>
        INullableDouble CoverageWidth { get; }

        /// <summary>
        /// Gets the profile curve showing the shape of the steel deck.
        /// </summary>
        IIsmCurve2D Profile { get; }

        /// <summary>
        /// Gets How much side-by-side sheets will hook up each time they overlap (are connected together).
        /// </summary>
        /// <remarks>
        /// Unit: Meter
        /// </remarks>
        INullableDouble OverlapWidth { get; }

        /// <summary>
        /// Gets the width of the individual steel deck sheet.
        /// </summary>
        /// <remarks>
        /// Unit: Meter
        /// </remarks>
        INullableDouble SheetWidth { get; }

        /// <summary>
        /// Gets the optional kind of the steel deck.
        /// </summary>
        INullableIsmSteelDeckKind DeckKind { get; }

        /// <summary>
        /// Gets thickness of the steel deck.
        /// </summary>
        /// <remarks>
        /// Unit: Meter
        /// </remarks>
        INullableDouble Thickness { get; }

        /// <summary>
        /// Gets the depth (height) of the steel deck.
        /// </summary>
        /// <remarks>
        /// Unit: Meter
        /// </remarks>
        INullableDouble Depth { get; }

        /// <summary>
        /// Gets the list of composite decks this steel deck material is used by.
        /// </summary>
        /// <remarks>
        /// This collection contains reverse references from composite decks using this object as top or side.
        ///
        /// Reverse references are automatically synchronized when one side changes.
        /// </remarks>
        IList_IIsmCompositeDeck_ UsedByCompositeDecks { get; }

        #region Methods

        /// <summary>
        /// Returns the matching .Net interface for this object implementation.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck GetInterface();

        #endregion Methods
    }
}
