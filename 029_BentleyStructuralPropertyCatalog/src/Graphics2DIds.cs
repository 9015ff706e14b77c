namespace Bentley.Structural.PropertyCatalog.UI
{
    /// <summary>
    /// Ids under which Graphics2DControl stores its pens in the drawing's pen collection.
    /// </summary>
    public enum PenID
    {
        BoundaryPen,
        OutlinePen,
        MeshPen,
        LineWithinShapePen,
        LoadPen,
        DimensionLinePen,
        DimensionLineExtPen,
        AxisUVLinePen,
        AxisPQLinePen,
        AxisPNALinePen,
        TextPen,
        LeaderPen,
        DefaultPen,
        HiddenMarkPen
    }

    /// <summary>
    /// Ids under which Graphics2DControl stores its brushes. NoBrush is the drawing's own -1, which it
    /// never stores.
    /// </summary>
    public enum BrushID
    {
        NoBrush = -1,
        EmptyBrush,
        PolygonBrush,
        CenterPtBrush,
        JoinPointBrush,
        BackgroundBrush,
        TextBrush,
        ArrowBrush,
        DotBrush
    }
}
