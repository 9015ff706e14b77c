/*
 * Enumerates the mass units Kilogram and Pound, with Unset as the zero default.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("07252B9A-0A4A-4751-9C3E-2368FBF9692B")]
    public enum IsmMassUnit
    {
        Unset = 0,
        Kilogram = 10,
        Pound = 20
    }
}
