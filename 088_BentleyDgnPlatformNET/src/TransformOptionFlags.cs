namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Transform options as single-bit masks from 0x1 to 0x800 that combine by OR; for example
    /// DimValueMatchSource | DimSizeMatchSource gives 0x6, and None is 0.
    /// </summary>
    [System.Flags]
    public enum TransformOptionFlags
    {
        None = 0,
        NoteScaleSize = 0x00000800,
        FromClone = 0x00000400,
        ApplyAnnotationScale = 0x00000200,
        RotateDimView = 0x00000100,
        AnnotationSizeMatchSource = 0x00000080,
        DisableMirrorCharacters = 0x00000020,
        MlineMirrorOffsets = 0x00000010,
        MlineScaleOffsets = 0x00000008,
        DimSizeMatchSource = 0x00000004,
        DimValueMatchSource = 0x00000002,
        ModelFromElmdscr = 0x00000001,
    }
}
