/*
 * Enumerates causes of load, each family of causes on its own hundred, with Other at 10000.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("116669A8-B6BB-4F82-BC9A-2D9524FC8A0C")]
    public enum IsmLoadCause
    {
        Unset = 0,
        /// <summary>
        /// Where a family has an Unspecified member, it holds the round hundred; for example,
        /// RoofSnowDrift 1050 / 100 gives 10, the family of RoofUnspecified 1000.
        /// </summary>
        DeadUnspecified = 100,
        DeadStructure = 110,
        DeadSuperimposed = 120,
        DeadConstruction = 130,
        EarthPressureUnspecified = 200,
        EarthPressureService = 210,
        EarthPressureUltimate = 220,
        FloorUnspecified = 300,
        FloorConstruction = 310,
        FloorResidential = 320,
        FloorOffice = 330,
        FloorAssembly = 340,
        FloorStorage = 350,
        FloorRetail = 360,
        FluidUnspecified = 400,
        FluidContained = 410,
        FluidUncontained = 420,
        GroundWaterPressure = 500,
        /// <summary>
        /// Hydrodynamic and Hydrostatic share the 600s, with no 600 member of their own.
        /// </summary>
        Hydrodynamic = 610,
        Hydrostatic = 620,
        Ice = 700,
        ParkingUnspecified = 800,
        ParkingLight = 810,
        ParkingHeavy = 820,
        PostTensioning = 910,
        PostTensioningRestraint = 920,
        /// <summary>
        /// Hyperstatic equals PostTensioningRestraint at 920, so the two compare equal and ToString
        /// on 920 may return either name.
        /// </summary>
        Hyperstatic = 920,
        RoofUnspecified = 1000,
        RoofAccess = 1010,
        RoofRain = 1020,
        RoofSnowUnspecified = 1030,
        RoofSnowUniform = 1040,
        RoofSnowDrift = 1050,
        SeismicUnspecified = 1100,
        SeismicService = 1110,
        SeismicUltimate = 1120,
        Settlement = 1200,
        Shrinkage = 1300,
        Thermal = 1400,
        WindUnspecified = 1500,
        WindService = 1510,
        WindUltimate = 1520,
        Other = 10000
    }
}
