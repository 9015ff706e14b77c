using Ixtador;
using Ixtador.Slope;

namespace Norrovan;

/// <summary>
/// Defines the analysis type at the given temperature.
/// </summary>
public enum CommonAnalysis
{
    /// <summary>
    /// Static
    /// </summary>
    Static,

    /// <summary>
    /// Seismic
    /// </summary>
    Seismic
}
