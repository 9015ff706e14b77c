/*
 * Enumerates parametric cross-section shapes, with Unknown at 10000 kept apart from Unset at 0.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("06A2F0B1-DB50-46E4-8D7A-3025321891BD")]
    public enum IsmParametricShapeKind
    {
        Unset = 0,
        BentPlate = 50,
        C = 100,
        DoubleL = 200,
        DoubleT = 210,
        HollowCircle = 300,
        HollowRectangle = 400,
        I = 500,
        L = 600,
        /// <summary>
        /// The rounded and Schifflerized variants take 610 to 680, between L at 600 and SolidCircle
        /// at 700.
        /// </summary>
        RoundedC = 610,
        RoundedLippedC = 640,
        RoundedLippedZ = 660,
        RoundedHollowRectangle = 670,
        RoundedZ = 675,
        SchifflerizedL = 680,
        SolidCircle = 700,
        SolidRectangle = 800,
        T = 900,
        Unknown = 10000
    }
}
