using Ixtador;
using Ixtador.Slope;

namespace Norrovan;

/// <summary>
/// Defines the temperature where an analysis occurs.
/// </summary>
public enum CommonTemperature
{
    /// <summary>
    /// 20 ° C
    /// </summary>
    [Label("20°C")]
    C20,

    /// <summary>
    /// 30° C
    /// </summary>
    [Label("30°C")]
    C30
}
