using Ixtador;
using Ixtador.Slope;
using Ixtador.Slope.Reinforcement;

namespace Norrovan;

/// <summary>
/// Identifies the force distribution type.
/// </summary>
public enum ForceDistributionType
{
    /// <summary>
    /// Distributed
    /// </summary>
	Distributed,

    /// <summary>
    /// Concentrated
    /// </summary>
	Concentrated
}
