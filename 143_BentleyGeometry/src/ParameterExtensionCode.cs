namespace Bentley.Geometry
{
    /// <summary>
    /// How a 0..1 fraction range may be extended: bit 0 allows going below 0, bit 1 beyond 1.
    /// Callers also name the codes None/Bounded (no extension) and Full/Both (both ends);
    /// ClampNearestZero is handled like no extension (clamped to the nearest end).
    /// </summary>
    public enum ParameterExtensionCode
    {
        ExtendNone = 0,
        Extend0 = 1,
        Extend1 = 2,
        Extend01 = 3,
        None = ExtendNone,
        Bounded = ExtendNone,
        Full = Extend01,
        Both = Extend01,
        ClampNearestZero = 4,
    }
}
