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
        BottomFlange
    }

    /// <summary>
    /// Which part of the material a DSTV contour or hole is dimensioned from.
    /// </summary>
    public enum DimensionReference
    {
        None,
        Symmetric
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
        Stamp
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
        Negative
    }

    public enum ScribeType
    {
        Unknown,
        Regular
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
