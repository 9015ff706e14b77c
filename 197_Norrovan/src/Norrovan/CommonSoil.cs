using Ixtador;
using Ixtador.Slope;

namespace Norrovan;

/// <summary>
/// Identifies a soil.
/// </summary>
public enum CommonSoil
{
    /// <summary>
    /// Clay
    /// </summary>
    Clay,

    /// <summary>
    /// Silt
    /// </summary>
    Silt,

    /// <summary>
    /// Sand
    /// </summary>
    Sand,

    /// <summary>
    /// Gravel
    /// </summary>
    Gravel
}
