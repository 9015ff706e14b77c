/*
 * Declares a 2D surface subtype that adds no members beyond a GetInterface hiding the inherited
 * one with its own API return type.
 */
using ValleDor;
#pragma warning disable 1591

namespace ValleDor
{
    [System.Runtime.InteropServices.GuidAttribute("70871927-DCB4-4308-9282-2B63E66CDFFB")]
    public interface IIsmPerimeterSurface2D : ValleDor.IIsmSurface2D
    {
        #region Methods

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPerimeterSurface2D GetInterface();
        #endregion
    }
}
#pragma warning restore 1591
