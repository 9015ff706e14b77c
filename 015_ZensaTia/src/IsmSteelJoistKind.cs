/*
 * Enumerates steel joist kinds ParallelChord at 300 and SjiGirderParallelChord at 400, with Unset
 * at 0.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("11A31DDC-6F54-439A-AEA1-EE14E2A1EB7C")]
    public enum IsmSteelJoistKind
    {
        Unset = 0,
        ParallelChord = 300,
        SjiGirderParallelChord = 400
    }
}
