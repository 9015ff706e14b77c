/*
 * Declares the fixed vocabulary of a structural and piping model: units, member uses, load causes,
 * rebar and section details, piping parts and geometry kinds, each as an enum with explicit
 * integer values. Every enum starts with Unset = 0, so any field or array element of these types
 * that is never assigned reads as Unset rather than as a real choice. Each enum also carries a
 * fixed Guid attribute from System.Runtime.InteropServices, which keeps its identity stable when
 * the types are exposed through COM. Numbers are spaced with gaps, and a few enums give two names
 * the same value, so code that converts, switches on or prints these values must treat the
 * integer, not the name, as the identity.
 */
namespace ValleDor.Enums
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Static is the only kind besides Unset; an integer such as 100 casts to this type without
    /// error but is not a defined member, which only Enum.IsDefined reveals.
    /// </summary>
    [Guid("1EDFE648-CD83-4FB3-A3AB-2422ADEA056E")]
    public enum IsmAnalysisKind
    {
        Unset = 0,
        Static = 200
    }

    [Guid("6E3D9C1A-3E3D-4CCF-9824-F39274811E73")]
    public enum IsmAngleUnit
    {
        Unset = 0,
        Degree = 10,
        Radian = 20
    }

    [Guid("C081A48E-6FD6-487F-ACE7-758363970A15")]
    public enum IsmChangeMagnitude
    {
        Unset = 0,
        Major = 10,
        Minor = 20
    }

    [Guid("AA28C9E0-6E02-44A7-B96F-D6A59E3EB6BF")]
    public enum IsmConcreteCompressiveStrengthTest
    {
        Unset = 0,
        BritishStandardsCube = 10,
        StandardCylinder = 20
    }

    [Guid("A032274B-9F07-4C5D-ADA3-933E726D8620")]
    public enum IsmConcretePropertyCalc
    {
        Unset = 0,
        PerCode = 10,
        Specified = 20
    }

    [Guid("06B5D33D-6F61-4276-BD36-1E295E290AA4")]
    public enum IsmCurve2DType
    {
        Unset = 0,
        CircularArc = 100,
        CurveChain = 200,
        EllipticalArc = 250,
        LineSegment = 300,
        Polyline = 400
    }

    /// <summary>
    /// The names match IsmCurve2DType but the numbers differ, so converting between the two must go
    /// through the name: a plain cast turns a 2D LineSegment (300) into a 3D Bspline (300) and a 2D
    /// CircularArc (100) into a 3D LineSegment (100).
    /// </summary>
    [Guid("D663E942-BAC4-4996-AE16-44057452F90F")]
    public enum IsmCurve3DType
    {
        Unset = 0,
        CircularArc = 20,
        CurveChain = 30,
        EllipticalArc = 40,
        LineSegment = 100,
        Polyline = 200,
        Bspline = 300
    }

    /// <summary>
    /// CompressionAndTension is 3, numerically 1 | 2, but the enum has no Flags attribute, so it is
    /// a single value of its own. IsmFixityDirection uses the same names and numbers, yet as a
    /// separate type it needs an explicit cast to convert.
    /// </summary>
    [Guid("08EBFD06-7379-4AD4-B493-D26994D4A1B0")]
    public enum IsmCurveMemberAxialBehavior
    {
        Unset = 0,
        CompressionOnly = 1,
        TensionOnly = 2,
        CompressionAndTension = 3
    }

    /// <summary>
    /// Materials occupy separate ranges: concrete 100 to 800, masonry 900, steel 1300 to 2100 and
    /// timber 2200, so a range test such as 100 to 800 picks out every concrete member listed here.
    /// </summary>
    [Guid("BDFC2A70-B384-4206-AA92-02C5E68CA40B")]
    public enum IsmCurveMemberSystemKind
    {
        Unset = 0,
        ConcreteUnspecified = 100,
        ConcreteCastInPlace = 200,
        ConcreteCastInPlacePostTensioned = 300,
        ConcreteCastInPlaceReinforced = 400,
        ConcretePrecast = 500,
        ConcretePrecastPostTensioned = 600,
        ConcretePrecastPreTensioned = 700,
        ConcretePrecastReinforced = 800,
        MasonryUnspecified = 900,
        SteelUnspecified = 1300,
        SteelBuiltUp = 1400,
        SteelCable = 1500,
        SteelCastellated = 1600,
        SteelCellular = 1700,
        SteelColdFormed = 1750,
        SteelJoist = 1800,
        SteelRod = 1900,
        SteelRolled = 2000,
        SteelTruss = 2100,
        TimberUnspecified = 2200
    }

    [Guid("0137B9EA-6F1C-44BA-9526-111AC1B4680D")]
    public enum IsmCurveMemberUse
    {
        Unset = 0,
        Beam = 100,
        Column = 200,
        HorizontalBrace = 300,
        StripFooting = 400,
        Pedestal = 450,
        Pile = 500,
        VerticalBrace = 600
    }

    /// <summary>
    /// Uses the same three names and numbers as IsmPlacementSurface, so a cast between these two
    /// keeps its meaning; IsmPipingFlangePlacement uses the same names with different numbers.
    /// </summary>
    [Guid("2EA56782-53DC-4AC6-8271-DA21C7834DE8")]
    public enum IsmExtrusionPlacement
    {
        Unset = 0,
        Bottom = 10,
        Center = 20,
        Top = 30
    }

    /// <summary>
    /// The named uses step by 100 from 100 to 1100, while Other sits apart at 10000, so a range
    /// test over the named uses leaves Other out.
    /// </summary>
    [Guid("F4299C9B-B074-4C0A-B170-F03CA117F483")]
    public enum IsmFeatureAdditionUse
    {
        Unset = 0,
        BasePlate = 100,
        Connector = 200,
        EndPlate = 300,
        FlangeCover = 400,
        GussetPlate = 500,
        Haunch = 600,
        OpeningReinforcement = 700,
        ShearTab = 800,
        Splice = 900,
        WebDoubler = 1000,
        WebStiffener = 1100,
        Other = 10000
    }

    /// <summary>
    /// No member has 600, so an integer 600 cast to this type is undefined even though it lies
    /// between Recess and ReducedSection.
    /// </summary>
    [Guid("2499421B-7594-4F4C-AE60-86FBA44EE8ED")]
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

    [Guid("46A83066-0CB9-4CEB-A8D9-DACEDC1E2BA3")]
    public enum IsmFixityDirection
    {
        Unset = 0,
        CompressionOnly = 1,
        TensionOnly = 2,
        CompressionAndTension = 3
    }

    /// <summary>
    /// Kilogram here is 50, while IsmMassUnit.Kilogram is 10; the two share a name but not a
    /// number, so a cast between the unit enums does not carry the unit across.
    /// </summary>
    [Guid("15C0651A-EA9D-4AEB-845E-6DF3E4094872")]
    public enum IsmForceUnit
    {
        Unset = 0,
        Newton = 10,
        KiloNewton = 20,
        Pound = 30,
        Kip = 40,
        Kilogram = 50,
        MetricTon = 60
    }

    [Guid("7148613A-635C-4BF8-87F6-3DA8A6C42C91")]
    public enum IsmGridLineKind
    {
        Unset = 0,
        Circular = 10,
        R = 20,
        Radial = 30,
        S = 40,
        Custom = 50
    }

    /// <summary>
    /// Within each system a larger unit has a larger number, but the metric and imperial groups are
    /// not ordered against each other by size: Meter is 30 while Inch is 40.
    /// </summary>
    [Guid("D1C14E73-3FB0-4322-8A9C-96DE50307AEC")]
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

    [Guid("FC30FE69-A51E-42E8-A1ED-2D56C88B8B9A")]
    public enum IsmLimitState
    {
        Unset = 0,
        Service = 10,
        Ultimate = 20
    }

    [Guid("573000D1-8574-472F-8028-484C9015AB85")]
    public enum IsmLoadCause
    {
        /// <summary>
        /// Each family with an Unspecified member has its specific variants numbered upward in
        /// steps of ten just above it, for example FloorUnspecified 300 through FloorRetail 360,
        /// and RoofSnowUnspecified 1030 sits inside the roof group.
        /// </summary>
        Unset = 0,
        Blast = 50,
        DeadUnspecified = 100,
        DeadStructure = 110,
        DeadSuperimposed = 120,
        DeadConstruction = 130,
        EarthPressureUnspecified = 200,
        EarthPressureService = 210,
        EarthPressureUltimate = 220,
        Equipment = 250,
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
        Hydrodynamic = 610,
        Hydrostatic = 620,
        Ice = 700,
        MechanicalVibration = 740,
        Notional = 750,
        ParkingUnspecified = 800,
        ParkingLight = 810,
        ParkingHeavy = 820,
        PostTensioning = 910,
        PostTensioningRestraint = 920,
        /// <summary>
        /// Hyperstatic shares 920 with PostTensioningRestraint, so both names are one value:
        /// parsing either gives 920, ToString of 920 may yield either name, and a switch cannot
        /// list both as separate cases.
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
        TimeHistory = 1450,
        WindUnspecified = 1500,
        WindService = 1510,
        WindUltimate = 1520,
        /// <summary>
        /// Other is 10000, far above the highest named cause (WindUltimate at 1520).
        /// </summary>
        Other = 10000
    }

    [Guid("2A6F54B2-38A9-4F9B-BECE-5D64B5B8D9A0")]
    public enum IsmLoadResistance
    {
        Unset = 0,
        GravityOnly = 100,
        GravityAndLateral = 200,
        LateralOnly = 300,
        /// <summary>
        /// None and NonStructural are the same value, 400, with the same alias rules as any
        /// duplicate value: one case in a switch, and either name may come back from ToString.
        /// </summary>
        None = 400,
        NonStructural = 400
    }

    [Guid("5AADF288-4DCD-40EE-A999-F4CDB2CF13C7")]
    public enum IsmMassUnit
    {
        Unset = 0,
        Kilogram = 10,
        Pound = 20
    }

    /// <summary>
    /// Values rise strictly in declaration order and no two members share a number, so
    /// Enum.GetValues returns them in the order written here. The piping members fill the block
    /// from 1302 to 1385.
    /// </summary>
    [Guid("AA300475-A9BC-45AE-8C15-420BB7B650A7")]
    public enum IsmObjectType
    {
        Unset = 0,
        Aluminum = 35,
        AreaSurfaceRebar = 50,
        BuiltUpSection = 100,
        BuiltUpSectionComponent = 200,
        CartesianGrid = 225,
        CartesianGridLine = 227,
        CircleParallelRebar = 231,
        CircleTieRebar = 233,
        CircularGridLine = 235,
        CompositeDeck = 240,
        ConcentratedSurfaceRebar = 250,
        Concrete = 300,
        CurveForceMemberLoad = 400,
        CurveMember = 700,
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
        PipingAnchorSupport = 1302,
        PipingBendComponent = 1305,
        PipingConstantSupport = 1310,
        PipingDamperSupport = 1320,
        PipingFlangeComponent = 1323,
        PipingFlexibleJointComponent = 1325,
        PipingGuideSupport = 1330,
        PipingInclineSupport = 1335,
        PipingLine = 1340,
        PipingLineStopSupport = 1345,
        PipingNode = 1346,
        PipingNozzleComponent = 1347,
        PipingReducerComponent = 1350,
        PipingRotationSupport = 1355,
        PipingRunComponent = 1360,
        PipingSpringSupport = 1365,
        PipingTieLinkSupport = 1375,
        PipingValveComponent = 1380,
        PipingVStopSupport = 1385,
        PointForceMemberLoad = 1400,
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
        ParametricSection = 2500,
        SurfaceForceMemberLoad = 2600,
        SurfaceMember = 2700,
        SurfaceMemberModifier = 2800,
        SurfaceMemberOpening = 2900,
        TableSection = 3000,
        TableSteelDeck = 3010,
        TableSteelJoist = 3020,
        Timber = 3080,
        VaryingSection = 3100,
        VaryingSectionSegment = 3200
    }

    /// <summary>
    /// Unknown is a real member with value 10000, apart from Unset at 0, so a test for Unset does
    /// not catch a shape marked Unknown.
    /// </summary>
    [Guid("579BBD31-4C8D-4A85-B52F-D762A8B836E4")]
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

    [Guid("8E8E232F-9148-4436-B73D-401F62B5E4DC")]
    public enum IsmPipingBendType
    {
        Unset = 0,
        Elbow = 10,
        Close = 20,
        Wide = 30
    }

    [Guid("25A51913-A783-4570-85C7-A3C0F04B3E55")]
    public enum IsmPipingBranchingType
    {
        Unset = 0,
        Welding = 10,
        Reinforced = 20,
        Unreinforced = 30,
        Extruded = 40,
        Contour = 50,
        Fitting = 60,
        Other = 70
    }

    /// <summary>
    /// Same placement names as IsmExtrusionPlacement and IsmPlacementSurface but numbered 1, 2, 3
    /// instead of 10, 20, 30, so Center here (2) cast to IsmPlacementSurface gives an undefined
    /// value.
    /// </summary>
    [Guid("ED91473B-0A16-44E8-BEA0-D27FA24B6D96")]
    public enum IsmPipingFlangePlacement
    {
        Unset = 0,
        Bottom = 1,
        Center = 2,
        Top = 3
    }

    [Guid("E346CB72-8EED-46D5-A122-58403D97D685")]
    public enum IsmPipingFlangeType
    {
        Unset = 0,
        SlipOn = 10,
        WeldNeck = 20,
        LapJoint = 30,
        Blind = 40,
        Socket = 50,
        NonStandard = 60
    }

    /// <summary>
    /// Members run in steps of ten from 10 to 220 with no gaps, so dividing a value by ten gives
    /// its position in the list. SlipOn, LapJoint and WeldNeck also appear in IsmPipingFlangeType
    /// under other numbers, for example SlipOn is 30 here and 10 there.
    /// </summary>
    [Guid("1E6B3590-8FBF-405A-9556-B8E1DCB743EA")]
    public enum IsmPipingJointType
    {
        Unset = 0,
        UserDefined = 10,
        ButtWeld = 20,
        SlipOn = 30,
        SocketWeld = 40,
        LapJoint = 50,
        ThreadedJoint = 60,
        WeldNeck = 70,
        ButtWeldTransition = 80,
        SocketWeldNoUndercut = 90,
        AsmeButtAsWelded = 100,
        AsmeFlushButtWelded = 110,
        AsmeAsWeldedButtWeldNb4250Transition = 120,
        AsmeFlushButtWeldNb4250Transition = 130,
        AsmeAsWeldedButtWeld13Transition = 140,
        AsmeFlushButtWeld13Transition = 150,
        AsmeSocketOrFilletWeld = 160,
        AsmeAnsiB162530TaperedTransition = 170,
        Iso14692SpigotSocket = 180,
        Iso14692Threaded = 190,
        Iso14692Flange = 200,
        Iso14692Laminated = 210,
        HdpeButtFusion = 220
    }

    [Guid("EC5B6BD1-CC61-4C91-B248-0E82863D389F")]
    public enum IsmPipingNozzleFlexibilityType
    {
        Unset = 0,
        Asme = 20,
        Api650 = 40,
        Wrc297 = 60,
        Bijlaard = 80,
        Spherical = 100,
        User = 120
    }

    [Guid("B52B18A7-40BD-49EF-A517-6F1C1E8E47AA")]
    public enum IsmPipingSpringSupportDesignMethod
    {
        Unset = 0,
        HotLoad = 10,
        ColdLoad = 20
    }

    [Guid("1F554162-DB1C-4DC9-8BA9-92248C1745A1")]
    public enum IsmPipingSupportGapType
    {
        Unset = 0,
        Weightless = 10,
        AsBuilt = 20
    }

    [Guid("9A38568F-F3D4-4B99-A106-8D00AB237143")]
    public enum IsmPipingSupportHangerType
    {
        Unset = 0,
        Hanger = 10,
        Can = 20
    }

    [Guid("EA38DDE9-BB83-4A89-B38F-8F52A4D4A7F1")]
    public enum IsmPipingVStopSupportType
    {
        Unset = 0,
        Bidirectional = 10,
        RodHanger = 20,
        Shoe = 30
    }

    /// <summary>
    /// Flanged valves take 200 to 1000 and buttweld valves 1200 to 1800, in the same order of valve
    /// type within each group, with NonStandard at 2000 after both.
    /// </summary>
    [Guid("24D31C59-A665-40AD-A9BA-C8DBC9B6C7D5")]
    public enum IsmPipingValveType
    {
        Unset = 0,
        GateFlanged = 200,
        GlobeFlanged = 400,
        SwingCheckFlanged = 600,
        TiltingDiskCheckFlanged = 800,
        BallSideEntryFlanged = 1000,
        GateButtweld = 1200,
        GlobeButtweld = 1400,
        SwingCheckButtweld = 1600,
        TiltingDiskCheckButtweld = 1800,
        NonStandard = 2000
    }

    [Guid("2C1F4F91-9976-48A6-8299-80144385A5DE")]
    public enum IsmPlacementSurface
    {
        Unset = 0,
        Bottom = 10,
        Center = 20,
        Top = 30
    }

    [Guid("0551C31C-F73C-4592-A084-3FCDB19C16EC")]
    public enum IsmRebarCoating
    {
        /// <summary>
        /// None (30) is a member distinct from Unset (0), so a coating of None is a recorded value
        /// and not the default of an unassigned field.
        /// </summary>
        Unset = 0,
        Epoxy = 10,
        Galvanized = 20,
        None = 30,
        Other = 1000
    }

    [Guid("9A23BEEE-048C-4D7E-B93A-C91D8590B517")]
    public enum IsmRebarDetailingCode
    {
        Unset = 0,
        A23_3 = 100,
        Aci318 = 200,
        Aci318Metric = 300,
        AS3600 = 400,
        BS8110 = 500,
        CP65 = 600,
        EuroCode2 = 700,
        EuroCode2Malaysia = 800,
        EuroCode2Singapore = 900,
        EuroCode2UK = 1000,
        GB50010 = 1100,
        IS456 = 1200
    }

    [Guid("27416579-5E79-463B-9274-9329981C8FBF")]
    public enum IsmRebarHook
    {
        /// <summary>
        /// As with IsmRebarCoating, None (70) is distinct from Unset (0); Other sits apart at 1000.
        /// </summary>
        Unset = 0,
        Anchor = 10,
        Hook90 = 20,
        Hook135 = 30,
        Hook180 = 40,
        LapSplice = 50,
        MechanicalSplice = 60,
        None = 70,
        OffsetLapSplice = 80,
        WeldedSplice = 90,
        Other = 1000
    }

    [Guid("CAF6B506-8D71-4D70-80F9-A5F98FCFDFEF")]
    public enum IsmRebarSurface
    {
        Unset = 0,
        Deformed = 10,
        Smooth = 20,
        Other = 1000
    }

    [Guid("4B10E342-658E-4216-BCF7-1365A936DD20")]
    public enum IsmRebarUse
    {
        Unset = 0,
        Primary = 10,
        SeismicTie = 20,
        Tie = 30
    }

    /// <summary>
    /// Points 1 to 9 form a three by three grid, value = 3 × row + column + 1 with row bottom 0,
    /// middle 1, top 2 and column left 0, middle 1, right 2; for example RightMiddle is 3 × 1 + 2 +
    /// 1 = 6. Points 10 to 14 refer to the centroid and 15 to 19 to the shear center.
    /// </summary>
    [Guid("4455C43D-02E4-4A20-88F1-6C47418D28DF")]
    public enum IsmSectionPlacementPoint
    {
        Unset = 0,
        LeftBottom = 1,
        MiddleBottom = 2,
        RightBottom = 3,
        LeftMiddle = 4,
        MiddleMiddle = 5,
        RightMiddle = 6,
        LeftTop = 7,
        MiddleTop = 8,
        RightTop = 9,
        CentroidCentroid = 10,
        /// <summary>
        /// Centroid is an alias of CentroidCentroid, both 10, so they cannot appear as separate
        /// switch cases and ToString of 10 may give either name.
        /// </summary>
        Centroid = 10,
        CentroidBottom = 11,
        LeftCentroid = 12,
        RightCentroid = 13,
        CentroidTop = 14,
        ShearShear = 15,
        /// <summary>
        /// ShearCenter is an alias of ShearShear, both 15, with the same alias rules.
        /// </summary>
        ShearCenter = 15,
        ShearBottom = 16,
        LeftShear = 17,
        RightShear = 18,
        ShearTop = 19
    }

    [Guid("39C15C34-AF4A-41B9-8901-B5855EA26CB2")]
    public enum IsmShape2DType
    {
        Unset = 0,
        MultiSurface = 100,
        Surface = 200
    }

    [Guid("1ABA793F-C71C-4B7E-A172-24C5C87C93A3")]
    public enum IsmSpace3DType
    {
        Unset = 0,
        HalfPlaneSpace = 100,
        SolidExtrusion = 200,
        SpaceDifference = 300,
        SpaceIntersection = 400,
        SpaceUnion = 600,
        VolumeDifference = 700,
        VolumeExtrusion = 800,
        VolumeIntersection = 900,
        VolumeUnion = 1000
    }

    [Guid("E9730D5D-E756-4DAE-9B23-E0CF0AEF1AF8")]
    public enum IsmSteelDeckKind
    {
        /// <summary>
        /// Unknown (1000) is a member distinct from Unset (0), so code that treats only Unset as
        /// missing treats Unknown as a real deck kind.
        /// </summary>
        Unset = 0,
        Custom = 100,
        SineWave = 200,
        Standard = 300,
        Unknown = 1000
    }

    [Guid("5C469F97-9E96-497E-8747-3B0CC65E01E0")]
    public enum IsmSteelJoistBearing
    {
        Unset = 0,
        Bottom = 10,
        Top = 20
    }

    [Guid("EFEE70AE-4517-4DA1-BF47-2B6B8B6D1E37")]
    public enum IsmSteelJoistKind
    {
        Unset = 0,
        ParallelChord = 300,
        SjiGirderParallelChord = 400
    }

    [Guid("092E70C3-6D72-4909-A900-80CD9EE2C47B")]
    public enum IsmSurface2DType
    {
        Unset = 0,
        PerimeterSurface = 200
    }

    [Guid("BE38467D-A311-433C-9433-8C601230CF58")]
    public enum IsmSurface3DType
    {
        Unset = 0,
        Plane = 10,
        Cylinder = 20,
        EllipticalCylinder = 30
    }

    [Guid("E40A99CC-6BCB-402C-9C0D-6BE2B1B37E80")]
    public enum IsmSurfaceMemberBendingBehavior
    {
        /// <summary>
        /// Declaration order differs from numeric order: TwoWay is 7 but is written before
        /// TwoWayTwistFree at 3, so Enum.GetValues returns 0, 1, 3, 7 and puts TwoWayTwistFree
        /// before TwoWay.
        /// </summary>
        Unset = 0,
        OneWay = 1,
        TwoWay = 7,
        TwoWayTwistFree = 3
    }

    [Guid("5242D877-570C-4B73-860B-903D9C4451CC")]
    public enum IsmSurfaceMemberModifierUse
    {
        Unset = 0,
        ColumnCapital = 100
    }

    [Guid("B134304E-A4BD-4091-BA38-F66F8B2DB3FE")]
    public enum IsmSurfaceMemberSystemKind
    {
        Unset = 0,
        ConcreteUnspecified = 100,
        ConcreteCastInPlace = 200,
        ConcretePrecast = 300,
        MasonryUnspecified = 350,
        SteelUnspecified = 400,
        SteelDeck = 410,
        SteelDeckWithConcreteFill = 420,
        TimberUnspecified = 500
    }

    [Guid("45AF6DA4-DF13-4ED1-B6A1-7AE4CB4E716B")]
    public enum IsmSurfaceMemberUse
    {
        Unset = 0,
        Cladding = 100,
        Footing = 200,
        PileCap = 300,
        Slab = 400,
        /// <summary>
        /// Deprecated_SpreadFooting is still an ordinary member with value 500, so Enum.IsDefined
        /// and Enum.Parse accept it like any other use.
        /// </summary>
        Deprecated_SpreadFooting = 500,
        Wall = 600
    }

    [Guid("999D7263-982B-4E49-B9CF-A16C436D1459")]
    public enum IsmTemperatureUnit
    {
        /// <summary>
        /// Only Kelvin (10) and Rankine (20) are defined besides Unset; any other integer cast in
        /// is not a defined member.
        /// </summary>
        Unset = 0,
        Kelvin = 10,
        Rankine = 20
    }
}
