/*
 * Enumerates load resistance; None and NonStructural share 400, so a stored 400 cannot tell them
 * apart.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("700F74AF-84DB-45CA-AB11-6A017CBB495A")]
    public enum IsmLoadResistance
    {
        Unset = 0,
        GravityOnly = 100,
        GravityAndLateral = 200,
        LateralOnly = 300,
        None = 400,
        NonStructural = 400
    }
}
