/*
 * Declares a steel deck whose dimensions are read back through two out-parameter getters, one for
 * a standard profile and one for a sine-wave profile. Each getter returns a bool.
 */
using ValleDor;
#pragma warning disable 1591

namespace ValleDor
{
    [System.Runtime.InteropServices.GuidAttribute("4399B449-D012-43EB-8D72-61AEA23BC5FC")]
    public interface IIsmParametricSteelDeck : ValleDor.IIsmSteelDeck
    {
        #region Methods

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmParametricSteelDeck GetInterface();


        /// <summary>
        /// The out values are assigned on every normal return, as C# requires, so the values alone
        /// do not show which outcome the bool reported.
        /// </summary>
        bool GetStandardDeckDimensions(out double depth, out double topHorizontalWidth, out double diagonalWidth, out double bottomHorizontalWidth);


        bool GetSineWaveDeckDimensions(out double depth, out double waveLength);
        #endregion
    }
}
#pragma warning restore 1591
