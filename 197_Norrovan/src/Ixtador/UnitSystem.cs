namespace Ixtador;

/// <summary>
/// Identifies the unit system used for displayed values.
/// </summary>
public enum UnitSystem
{
    /// <summary>
    /// Metric
    /// </summary>
    Metric,

    /// <summary>
    /// Imperial
    /// </summary>
    Imperial
}
