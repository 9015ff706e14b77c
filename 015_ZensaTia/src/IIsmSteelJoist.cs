using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// COM view of a steel joist section with an optional bearing type and joist kind.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("AA3B41AB-6F3D-4586-9589-822F3FC58C08")]
    public interface IIsmSteelJoist : IIsmSection
    {
        /// <summary>
        /// Gets the optional bearing type.
        /// </summary>
        INullableIsmSteelJoistBearing Bearing { get; }

        /// <summary>
        /// Gets the optional joist subclassification.
        /// </summary>
        INullableIsmSteelJoistKind JoistKind { get; }

        #region Methods

        /// <summary>
        /// Returns the matching .Net interface for this object implementation.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSteelJoist GetInterface();

        /// <summary>
        /// Builds the chord curves and web segments for the given span length and returns whether
        /// this succeeded. The out values should be used only when the call returns true.
        /// </summary>
        bool GetProfile(double spanLength, out IIsmCurve2D topChord, out IIsmCurve2D bottomChord, out IList_IIsmLineSegment2D_ web);

        #endregion Methods
    }
}
