namespace TALLENEX.StruCam
{
    /// <summary>
    /// The face of a piece that a hole, contour or mark lies on.
    /// </summary>
    public enum Face
    {
        Undefined,
        Web,
        RearWeb,
        TopFlange,
        BottomFlange,
        // Faces of DSTV data (AC.DSTV), as the machine sees a piece lying on its web; the
        // description is the DSTV face letter.
        [System.ComponentModel.Description("h")] Top,
        [System.ComponentModel.Description("v")] Bottom,
        [System.ComponentModel.Description("o")] Left,
        [System.ComponentModel.Description("u")] Right,
        Profile,
        None = Undefined,
        // The CAM viewer's names (TALLENEX.Applications.Cam); the ones the cam model already has
        // are the same faces. FrontFlange and RearFlange are the DSTV front and rear flange faces.
        Unknown = Undefined,
        Unspecified = Undefined,
        WebFront = Web,
        WebRear = RearWeb,
        BotFlange = BottomFlange,
        dstvCFaceWebTop = Web,
        dstvCFaceTop = TopFlange,
        dstvCFaceBottom = RearWeb,
        dstvCFaceRight = BottomFlange,
        FrontFlange = Profile + 1,
        RearFlange
    }

    /// <summary>
    /// Which part of the material a DSTV contour or hole is dimensioned from.
    /// </summary>
    public enum DimensionReference
    {
        None,
        Symmetric,
        // DSTV reference letters o, s and u.
        Toe,
        Spine,
        Heel,
        // The CAM viewer's names: from the top (toe), bottom (heel) or centre (spine), and the
        // scribe references.
        FromTop = Toe,
        FromBottom = Heel,
        ZeroOffSet = Spine,
        CaMaster = Heel + 1,
        WorkFace
    }

    /// <summary>
    /// The tool that makes a hole.
    /// </summary>
    public enum ToolType
    {
        Unknown,
        Regular,
        Square,
        Countersunk,
        Line,
        PopMark,
        Stamp,
        // The DSTV-XML converter's names; the ones the cam model already has are the same tools.
        Rad14_SlothFull = Square,
        Rad14_SlotHalf = Stamp + 1,
        Rad15_SlotSpecialLeft,
        Rad15_SlotSpecialRight,
        Rad17_HoleSinking = Countersunk,
        Rad6_Tap = PopMark,
        // The CAM viewer's names; the ones the cam model already has are the same tools.
        CounterSunk = Countersunk,
        SquareHole = Square,
        Hole = Regular,
        Unspecified = Unknown,
        LeftThreaded = 10,
        RightThreaded,
        Pierce,
        SquareSlot,
        BlindHole,
        WeldAccess,
        JackholeTool,
        Drill,
        Polygon = 32,
        Polygon_RegionDefinition = 64
    }

    /// <summary>
    /// What a hole's Y in a cam file is measured from.
    /// </summary>
    public enum HoleReference
    {
        TopEdge,
        CentreLinePositiveDirection,
        CentreLineNegativeDirection
    }

    /// <summary>
    /// The side of a face a hole is machined from.
    /// </summary>
    public enum ProfileDirection
    {
        Positive,
        Negative,
        // The CAM viewer's name for the positive direction.
        dstvCProfileCounterClockWise = Positive
    }

    public enum ScribeType
    {
        Unknown,
        Regular,
        // The CAM viewer's scribe of an internal outline.
        InternalNormal
    }

    public enum ArcDirection
    {
        Clockwise,
        AntiClockwise
    }

    /// <summary>
    /// Where a profile vertex lies relative to an arc; the order matters, as the arc checks test
    /// for values above OnArc.
    /// </summary>
    public enum VertexType
    {
        NotOnArc,
        OnArc,
        StartOfArc
    }
}
