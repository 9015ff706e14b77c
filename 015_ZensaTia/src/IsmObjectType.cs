/*
 * Enumerates object types with one integer code per type, the codes ascending in declaration
 * order.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("35A16D09-E821-47F4-B08A-96978EA22DF6")]
    public enum IsmObjectType
    {
        /// <summary>
        /// Unset, 0, is the value of default(IsmObjectType), so an unassigned field reads as Unset.
        /// </summary>
        Unset = 0,
        Aluminum = 35,
        AreaSurfaceRebar = 50,
        BuiltUpSection = 100,
        BuiltUpSectionComponent = 200,
        CartesianGrid = 225,
        /// <summary>
        /// Grid and grid line types take neighbouring codes, for example CartesianGrid 225 and
        /// CartesianGridLine 227, CustomGrid 760 and CustomGridLine 761, RadialGrid 1600 and
        /// RadialGridLine 1602.
        /// </summary>
        CartesianGridLine = 227,
        CircleParallelRebar = 231,
        CircleTieRebar = 233,
        CircularGridLine = 235,
        CompositeDeck = 240,
        ConcentratedSurfaceRebar = 250,
        Concrete = 300,
        CurveForceMemberLoad = 400,

        //There was no 500 because it does not make sense to define the base class of ISMCurveMember.  We don't need it.
        CurveMember = 700,
        /// <summary>
        /// Unnamed codes such as 500 or 600 still cast to this enum, but Enum.IsDefined returns
        /// false for them.
        /// </summary>
        CurveSupport = 740,
        CustomGrid = 760,
        CustomGridLine = 761,
        CustomParallelRebar = 800,
        CustomPerpendicularRebar = 820,
        CustomSection = 900,
        CustomSteelDeck = 940,
        DiamondTieRebar = 1000,
        FeatureAddition = 1060,
        FeatureSubtraction = 1065,
        GridParallelRebar = 1100,
        LappedTopRectangleTieRebar = 1160,
        LayerParallelRebar = 1170,
        LoadCase = 1200,
        Masonry = 1215,
        Node = 1235,
        OpenUTieRebar = 1270,
        OtherMaterial = 1280,
        ParallelChordSteelJoist = 1300,
        PointForceMemberLoad = 1400,
        PointReaction = 1460,
        PointSupport = 1475,
        Proxy = 1550,
        RadialGrid = 1600,
        RadialGridLine = 1602,
        RebarCage = 1810,
        RebarMaterial = 1830,
        RectangleParallelRebar = 1850,
        RectangleTieRebar = 1860,
        ShearStudZone = 2200,
        SineWaveSteelDeck = 2210,
        SingleRebar = 2220,
        SjiParallelChordJoistGirder = 2230,
        SpiralTieRebar = 2270,
        StandardSteelDeck = 2290,
        Steel = 2300,
        Story = 2400,
        StraightPerpendicularRebar = 2420,
        SubStructure = 2450,
        /// <summary>
        /// ParametricSection breaks the alphabetical order of the names but keeps the values
        /// ascending, at 2500 between SubStructure and SurfaceForceMemberLoad.
        /// </summary>
        ParametricSection = 2500,
        SurfaceForceMemberLoad = 2600,
        SurfaceMember = 2700,
        SurfaceMemberModifier = 2800,
        SurfaceMemberOpening = 2900,
        TableSection = 3000,
        /// <summary>
        /// The three Table types share the 3000s, at 3000, 3010 and 3020.
        /// </summary>
        TableSteelDeck = 3010,
        TableSteelJoist = 3020,
        Timber = 3080,
        VaryingSection = 3100,
        VaryingSectionSegment = 3200
    }
}
