namespace welvaLix.PC.Common.Dimension
{
    /// <summary>
    /// Clients store these integers, so existing values must not be renumbered.
    /// </summary>
    public enum DimensionType : int
    {
        Length = 0,
        Numeric = 1,
        Fractional = 2,
    }
}
