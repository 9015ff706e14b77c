/*
 * Enumerates material and construction systems of curve members, grouped by material into value
 * ranges.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("CFED3E54-145D-423A-B697-C441452C7667")]
    public enum IsmCurveMemberSystemKind
    {
        Unset = 0,
        /// <summary>
        /// Concrete kinds occupy 100 to 800, and masonry sits at 900.
        /// </summary>
        ConcreteUnspecified = 100,
        ConcreteCastInPlace = 200,
        ConcreteCastInPlacePostTensioned = 300,
        ConcreteCastInPlaceReinforced = 400,
        ConcretePrecast = 500,
        ConcretePrecastPostTensioned = 600,
        ConcretePrecastPreTensioned = 700,
        ConcretePrecastReinforced = 800,
        MasonryUnspecified = 900,
        /// <summary>
        /// Steel kinds span 1300 to 2100, so a range test on the value separates them from
        /// concrete, masonry and timber.
        /// </summary>
        SteelUnspecified = 1300,
        SteelBuiltUp = 1400,
        SteelCable = 1500,
        SteelCastellated = 1600,
        SteelCellular = 1700,
        /// <summary>
        /// At 1750 it lies between SteelCellular 1700 and SteelJoist 1800 in value order.
        /// </summary>
        SteelColdFormed = 1750,
        SteelJoist = 1800,
        SteelRod = 1900,
        SteelRolled = 2000,
        SteelTruss = 2100,
        TimberUnspecified = 2200
    }
}
