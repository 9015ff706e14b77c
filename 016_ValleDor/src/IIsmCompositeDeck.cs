/*
 * A surface-member material pairing a settable IIsmConcrete with a settable IIsmSteelDeck.
 * IIsmConcrete lists decks that use it through UsedByCompositeDecks.
 */
using System;
using System.Runtime.InteropServices;
using ValleDor;
using Bentley.Structural.Ism.Api_7_0;
using CalteRio;

namespace ValleDor
{
    [Guid("40DFE69D-1365-45F8-A74F-023FD784A9A8")]
    public interface IIsmCompositeDeck : IIsmSurfaceMemberMaterial
    {
        IIsmConcrete Concrete { get; set; }
        IIsmSteelDeck SteelDeck { get; set; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmCompositeDeck GetInterface();
        /// <summary>
        /// This CopyShadowId takes no tolerance, unlike the grid-line versions.
        /// </summary>
        Boolean CopyShadowId();
    }
}
