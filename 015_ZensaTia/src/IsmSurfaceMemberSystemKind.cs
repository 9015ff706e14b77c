/*
 * Enumerates surface member systems by material: concrete 100 to 300, masonry 350, steel 400 to
 * 420 and timber 500.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("FBC284ED-B669-4155-8D94-25F0DEA04595")]
    public enum IsmSurfaceMemberSystemKind
    {
        Unset = 0,
        ConcreteUnspecified = 100,
        ConcreteCastInPlace = 200,
        ConcretePrecast = 300,
        MasonryUnspecified = 350,
        SteelUnspecified = 400,
        /// <summary>
        /// The steel deck kinds add 10 and 20 to SteelUnspecified at 400.
        /// </summary>
        SteelDeck = 410,
        SteelDeckWithConcreteFill = 420,
        TimberUnspecified = 500
    }
}
