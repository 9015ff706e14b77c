using System;

namespace TALLENEX.Applications.Cam
{
    /// <summary>The faces of a piece as the CAM views draw them.</summary>
    public enum FaceType
    {
        Invalid = -1,
        Unknown = 0,
        WebFront,
        TopFlange,
        BotFlange,
        WebRear,

        /// <summary>The front face of a piece that has no web front, such as the side of a flat.</summary>
        Front
    }

    /// <summary>The faces a plate inside a member meets, with the inner sides of the faces.</summary>
    public enum InternalFaceType
    {
        Unknown,
        WebFront,
        WebFrontInside,
        WebRear,
        WebRearInside,
        TopFlange,
        TopFlangeInside,
        BottomFlange,
        BottomFlangeInside
    }

    /// <summary>
    /// The end or side of a piece a cope is on. The values are flags so that cope patterns can
    /// hold a set of sides; the flange and web names are the pattern library's names for the
    /// left/right and top/bottom pairs.
    /// </summary>
    [Flags]
    public enum CopeSide
    {
        Unknown = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bot = 8,
        All = Left | Right | Top | Bot,
        BottomFlange = Left,
        TopFlange = Right,
        LeftWeb = Top,
        RightWeb = Bot,
        Invalid = 0x100
    }

    /// <summary>How much of a face a cope profile spans.</summary>
    public enum CopeSpan
    {
        Unknown,
        Full,
        Top,
        Mid,
        Bot
    }

    /// <summary>The side of a face's profile a cope lies on.</summary>
    public enum ProfileSide
    {
        Unknown,
        Left,
        Right,
        Top,
        Bot
    }

    /// <summary>The section shapes the CAM viewer knows.</summary>
    public enum ShapeType
    {
        Unknown,
        UniversalBeam,
        UniversalColumn,
        RolledSteelJoists,
        AsymmetricBeamSection,
        RolledSteelChannels,
        ParallelFlangeChannels,
        RightSquareAngle,
        CircularHollowSection,
        CircularSection,
        SquareHollowSection,
        RectangularHollowSection,
        TeeSection,
        FlatSection
    }

    /// <summary>DSTV profile codes, as flags so that a cope pattern can hold a set of them.</summary>
    [Flags]
    public enum DSTVShapeType
    {
        Unknown = 0,
        I = 1,
        U = 2,
        L = 4,
        M = 8,
        T = 16,
        B = 32,
        RO = 64,
        RU = 128
    }

    /// <summary>What holes and cuts of a face are dimensioned from.</summary>
    public enum DimensionalReference
    {
        Default,
        Top,
        Bottom,
        Centre
    }

    /// <summary>How a piece is laid out: as loaded from a CAM file, from a DSTV file, as modelled, or in plan.</summary>
    public enum DisplayMode
    {
        StruCad,
        Cam,
        Dstv,
        Plan
    }

    /// <summary>The axis a piece is chopped or extended along.</summary>
    public enum ChopExtendDirection
    {
        X,
        Y,
        XAxis = X,
        YAxis = Y,
        HorizontalAxis = X,
        VerticalAxis = Y
    }

    /// <summary>The direction an arc runs; AntiClockwise is the direction of increasing angle.</summary>
    public enum CurveDirection
    {
        Clockwise,
        AntiClockwise
    }

    public enum MeasurementType
    {
        Aligned,
        Horizontal,
        Vertical
    }

    /// <summary>The snaps that may be used, as flags.</summary>
    [Flags]
    public enum SnapFlags
    {
        None = 0,
        Vertex = 1,
        Edge = 2,
        MidPoint = 4,
        EdgeIntersection = 8,
        EdgePerpendicular = 16,
        AlongAxes = 32,
        Reference = 64,
        End = 128,
        Hole = 256,
        All = Vertex | Edge | MidPoint | EdgeIntersection | EdgePerpendicular | AlongAxes | Reference | End | Hole
    }

    /// <summary>The kind of point a snap found.</summary>
    public enum SnapType
    {
        None,
        Vertex,
        Edge,
        MidPoint,
        EdgeIntersection,
        EdgePerpendicular,
        AlongAxes,
        Reference,
        End,
        Hole
    }

    /// <summary>The shapes the scribe shape tool draws.</summary>
    public enum ScribeShape
    {
        Rectangle,
        FourCorners,
        SingleCorner,
        DiagonalCorners
    }

    /// <summary>The layers of a piece drawing, as flags.</summary>
    [Flags]
    public enum DrawComponentParts
    {
        None = 0,
        Outline = 1,
        Holes = 2,
        Scribes = 4,
        Measurements = 8,
        Ruler = 16,
        VirtualPotentialScribes = 32,
        All = Outline | Holes | Scribes | Measurements | Ruler | VirtualPotentialScribes
    }

    /// <summary>The kind of cut a cope pattern makes.</summary>
    public enum CutTypeFlags
    {
        Unknown,
        None,
        Mitre,
        MitreWithBevels,
        DoubleChamferWithBevel,
        HangingVShape,
        CornerRounded,
        RoundedBullnose,
        CornerNotchSquare,
        CornerNotchSquareFullDepth,
        CornerNotchSquarePartialDepth,
        CornerNotchChamfered,
        CornerNotchChamferedFullDepth,
        CentreNotchSquare,
        CentreNotchSquareFullDepth,
        CentreNotchSquarePartialDepth,
        MiddleNotchSquare,
        MiddleNotchSquareRathole,
        GalvoLin_ND_01,
        GalvoLin_NL_01,
        GalvoLin_NR_01
    }
}

namespace TALLENEX.Applications.Cam.BatchProcessing
{
    /// <summary>The kind of feature a batch operation selects.</summary>
    public enum FeatureType
    {
        Piece,
        PieceDimensions,
        Hole,
        Scribe,
        Cuts
    }

    /// <summary>What a batch action does to the selected features.</summary>
    public enum ActionType
    {
        Delete,
        ChangeParameter,
        ExtendLeft,
        ExtendRight,
        ExtendCentre,
        MirrorY,
        CutsToScribes,
        VShapeEndToMitreCutAndMitreScribe
    }

    /// <summary>How a batch filter compares a feature's value.</summary>
    public enum FilterOperation
    {
        EqualTo,
        NotEqualTo,
        GreaterThan,
        GreaterThanOrEqualTo,
        LessThan,
        LessThanOrEqualTo
    }

    /// <summary>How a batch operation combines its filters.</summary>
    public enum LogicalOperation
    {
        AND,
        OR
    }

    /// <summary>How a batch action applies its value.</summary>
    public enum ActionOperation
    {
        Set,
        Add
    }

    public enum HoleParameters
    {
        HoleType,
        Diameter,
        PositionX,
        PositionY,
        SlotLength,
        SlotAngle,
        Face
    }

    public enum ScribeParameters
    {
        TextSizeBatch,
        TextRotationBatch,
        TextContentBatch
    }

    public enum CutsFilters
    {
        CutType,
        PrimaryCutFace,
        PrimaryCutFaceSide,
        PrimaryCutFaceSpan
    }

    public enum ExtendLengthParameters
    {
        Length
    }

    public enum CutsToScribesParameters
    {
        DrillHolesForRadiusGreaterThanZero,
        DefaultNotchRoundingRadius,
        UseDashedScribeLines
    }
}
