/*
 * Marker for two-dimensional geometry; it adds only a GetInterface typed to the 2D library
 * interface on top of IIsmGeometric.
 */
namespace ValleDor
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("C2D4F92D-CE3B-489E-9699-A259836E4A0F")]
    public interface IIsmGeometric2D : IIsmGeometric
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmGeometric2D GetInterface();
    }
}
