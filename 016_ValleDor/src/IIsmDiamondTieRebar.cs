/*
 * Perpendicular rebar that reports its Depth and Width as read-only INullableDouble values.
 * GetInterface returns the wrapped library object and is not COM-visible.
 */
namespace ValleDor
{
    using CalteRio;
    using System;
    using System.Runtime.InteropServices;

    [Guid("B616039F-3A68-4E04-8B79-EBCA0CD461FB")]
    public interface IIsmDiamondTieRebar : IIsmPerpendicularRebar, IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmDiamondTieRebar GetInterface();
        INullableDouble Depth { get; }
        INullableDouble Width { get; }
    }
}
