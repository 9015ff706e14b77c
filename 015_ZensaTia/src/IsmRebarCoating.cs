/*
 * Enumerates rebar coatings; None, 30, is an explicit choice distinct from Unset, 0, and Other is
 * 1000.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("5CAA599B-6B88-4E7B-8013-813ACB559644")]
    public enum IsmRebarCoating
    {
        Unset = 0,
        Epoxy = 10,
        Galvanized = 20,
        None = 30,
        Other = 1000
    }
}
