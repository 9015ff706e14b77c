/*
 * Enumerates curve member uses; Pedestal at 450 falls between StripFooting 400 and Pile 500 rather
 * than on a hundred.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("FEBCD471-668F-4C6D-A76E-74D59327C3DC")]
    public enum IsmCurveMemberUse
    {
        Unset = 0,
        Beam = 100,
        Column = 200,
        HorizontalBrace = 300,
        StripFooting = 400,
        Pedestal = 450,
        Pile = 500,
        VerticalBrace = 600
    }
}
