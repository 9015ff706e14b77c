/*
 * Enumerates metric then imperial length units, Millimeter 10 through Yard 60, in ascending size
 * within each system.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("AF79945A-E2FF-4E65-BA18-283AD9CA81A3")]
    public enum IsmLengthUnit
    {
        Unset = 0,
        Millimeter = 10,
        Centimeter = 20,
        Meter = 30,
        Inch = 40,
        Foot = 50,
        Yard = 60
    }
}
