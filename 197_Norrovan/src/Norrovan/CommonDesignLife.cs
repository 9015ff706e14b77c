using Ixtador;
using Ixtador.Slope;

namespace Norrovan;

/// <summary>
/// Identifies a design life.
/// </summary>
public enum CommonDesignLife
{
    /// <summary>
    /// 2 Years
    /// </summary>
    [Label("2 years")]
    Year2,

    /// <summary>
    /// 60 Years
    /// </summary>
    [Label("60 years")]
    Year60,

    /// <summary>
    /// 120 years
    /// </summary>
    [Label("120 years")]
    Year120
}
