using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// COM view of a standard parametric steel deck with sizes in meters. A horizontal width is
    /// null when that part of the shape has no horizontal section.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("D4F30BC9-924D-4B2F-873A-FD4F5E78E817")]
    public interface IIsmStandardSteelDeck : IIsmParametricSteelDeck
    {
        /// <summary>
        /// Gets the width of the horizontal section at the "bottom" of the steel deck shape. If there is no bottom horizontal section this value will be null.
        /// </summary>
        /// <remarks>
        /// Unit: Meter
        /// </remarks>
        INullableDouble BottomHorizontalWidth { get; }

        /// <summary>
        /// Gets the deck depth (height).
        /// </summary>
        /// <remarks>
        /// Unit: Meter
        /// </remarks>
        INullableDouble Depth { get; }

        /// <summary>
        /// Gets the diagonal width: restricted horizontal distance from the left end of the deck pan to the right end of the deck pan.
        /// </summary>
        /// <remarks>
        /// Unit: Meter
        /// </remarks>
        INullableDouble DiagonalWidth { get; }

        /// <summary>
        /// Gets the deck thickness.
        /// </summary>
        /// <remarks>
        /// Unit: Meter
        /// </remarks>
        INullableDouble Thickness { get; }

        /// <summary>
        /// Gets the width of the horizontal section at the "top" of the steel deck shape. If there is no top horizontal section this value will be null.
        /// </summary>
        /// <remarks>
        /// Unit: Meter
        /// </remarks>
        INullableDouble TopHorizontalWidth { get; }

        #region Methods

        /// <summary>
        /// Returns the matching .Net interface for this object implementation.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmStandardSteelDeck GetInterface();

        /// <summary>
        /// Matches a shadow by section kind, name and parameters within the given tolerances, and
        /// returns false when none is found.
        /// </summary>
        bool CopyShadowId(double distanceTolerance, double thicknessTolerance);

        #endregion Methods
    }
}
