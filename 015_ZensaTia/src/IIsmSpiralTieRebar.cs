using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// Spiral tie rebar, whose diameter is given in meters and may be null.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("D7F4CFE0-05EA-4E0A-9848-F656C3324C17")]
    public interface IIsmSpiralTieRebar : IIsmPerpendicularRebar
    {
        /// <summary>
        /// Gets the diameter of the spiral.
        /// </summary>
        /// <remarks>
        /// Unit: Meter
        /// </remarks>
        INullableDouble Diameter { get; }

        #region Methods

        /// <summary>
        /// Returns the matching .Net interface for this object implementation.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar GetInterface();

        #endregion Methods
    }
}
