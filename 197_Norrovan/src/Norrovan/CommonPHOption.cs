using Ixtador;
using Ixtador.Slope;

namespace Norrovan;

/// <summary>
/// Identifies a pH range.
/// </summary>
public enum CommonPHOption
{
    /// <summary>
    /// 4 &lt; pH &lt; 9
    /// </summary>
    [Label("4 < pH < 9")]
    PH4To9,

    /// <summary>
    /// 9.1 &lt; pH &lt; 9.5
    /// </summary>
    [Label("9.1 < pH < 9.5")]
    PH91To95,

    /// <summary>
    /// 9.6 &lt; pH &lt; 11
    /// </summary>
    [Label("9.6 < pH < 11")]
    PH96To11
}
