using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// COM view of a parametric sine-wave steel deck, with sizes in meters. CopyShadowId matches on
    /// section kind, name and parameters within the given distance and thickness tolerances, and
    /// returns false when no shadow is found.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("9F8E497C-0E19-45C4-8794-9091D42B323C")]
    public interface IIsmSineWaveSteelDeck : IIsmParametricSteelDeck
    {
        /// <summary>
        /// Gets the depth of the steel deck.
        /// </summary>
        /// <remarks>
        /// Unit: Meter
        /// </remarks>
        INullableDouble Depth { get; }

        /// <summary>
        /// Gets the thickness of the steel deck.
        /// </summary>
        /// <remarks>
        /// Unit: Meter
        /// </remarks>
        INullableDouble Thickness { get; }

        /// <summary>
        /// Gets the wave length of the steel deck.
        /// </summary>
        /// <remarks>
        /// Unit: Meter
        /// </remarks>
        INullableDouble WaveLength { get; }

        #region Methods

        /// <summary>
        /// Returns the matching .Net interface for this object implementation.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSineWaveSteelDeck GetInterface();

        /// <summary>
        /// Sets the ShadowId to the first matching shadow object with the same used Section kind, name and parameter for this object. It uses the given tolerances for geometry matching.
        /// </summary>
        /// <param name='distanceTolerance'>
        /// The distance tolerance to use matching geometry objects to their shadow.
        /// </param>
        /// <param name='thicknessTolerance'>
        /// The thickness tolerance to use matching geometry objects to their shadow.
        /// </param>
        /// <returns>
        /// True if a ShadowId could be found and set, or false otherwise.
        /// </returns>
        bool CopyShadowId(double distanceTolerance, double thicknessTolerance);

        #endregion Methods
    }
}
