namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// The kind of hole a tool makes in a plate or member face.
    /// </summary>
    public enum HoleType
    {
        Unknown,
        Regular,
        Slot,
        Square,
        SquareSlot,
        CounterSunk,
        BlindHole,
        PopMark,
        LeftThreaded,
        RightThreaded
    }
}
