/*
 * Enumerates uses of removed features; no member has 600, and Other is 1000 rather than the 10000
 * of IsmFeatureAdditionUse.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("288A79F7-4C04-48D5-91FC-DE6910DCB84C")]
    public enum IsmFeatureSubtractionUse
    {
        Unset = 0,
        BoltHole = 100,
        Coping = 200,
        EndCut = 300,
        Opening = 400,
        Recess = 500,
        ReducedSection = 700,
        Other = 1000
    }
}
