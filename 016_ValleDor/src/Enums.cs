/*
 * Declares two enumerations with fixed GUIDs, for transition curve shapes and user unit systems,
 * each with explicit, spaced numeric values.
 */
using System;
using System.Runtime.InteropServices;
using BO=Bentley.Structural.Ism;

namespace ValleDor.Enums
{
    [Guid("3BEF2F57-6D25-4D01-B998-26CBFEAEB6DE")]
    public enum IsmTransition
    {
        /// <summary>
        /// Being zero, Unset is what a default-initialized value reads as.
        /// </summary>
        Unset = 0,
        Linear = 10,
        ParabolicAtStart = 20,
        ParabolicAtEnd = 30,
        ParabolicAtBothEnds = 40
    }

    [Guid("1A50AEFC-976E-4552-A708-BBD6610741C3")]
    public enum IsmUserUnits
    {
        Unset = 0,
        Imperial = 100,
        Metric = 200,
        SI = 300
    }
}
