/*
 * Steel deck material defined by a settable 2D profile curve. OverlapWidth and Thickness are
 * read-only INullableDouble values, and GetInterface is hidden from COM.
 */
namespace ValleDor
{
    using CalteRio;
    using System;
    using System.Runtime.InteropServices;

    [Guid("3BA68A53-7F54-4CB5-95EF-6A8101519E8A")]
    public interface IIsmCustomSteelDeck : IIsmSteelDeck, IIsmSurfaceMemberMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmCustomSteelDeck GetInterface();
        INullableDouble OverlapWidth { get; }
        INullableDouble Thickness { get; }
        IIsmCurve2D Profile { get; set; }
    }
}
