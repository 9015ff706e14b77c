using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// Straight perpendicular rebar; Length is measured along the axis in meters.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("510940C4-D51C-43C2-934E-A60A6DB5E184")]
    public interface IIsmStraightPerpendicularRebar : IIsmPerpendicularRebar
    {
        /// <summary>
        /// Gets the length of the start and end hook along the axis.
        /// </summary>
        /// <remarks>
        /// Unit: Meter
        /// </remarks>
        INullableDouble Length { get; }

        #region Methods

        /// <summary>
        /// Returns the matching .Net interface for this object implementation.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmStraightPerpendicularRebar GetInterface();

        #endregion Methods
    }
}
