/*
 * Marker for three-dimensional geometry; it adds only a GetInterface typed to the 3D library
 * interface on top of IIsmGeometric.
 */
namespace ValleDor
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("833B95FF-65AD-46EA-9669-E2F8F075C916")]
    public interface IIsmGeometric3D : IIsmGeometric
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmGeometric3D GetInterface();
    }
}
