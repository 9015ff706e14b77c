using Ixtador;

namespace Weltavex
{
    /// <summary>
    /// Defines two distribution methods for calculating forces
    /// </summary>
    public enum ForceDistributionType
    {
        Distributed,
        Concentrated
    }
    /// <summary>
    /// General design life options
    /// </summary>
    public enum CommonA1
    {
        [Label("1 year")] Year1,
        [Label("2 years")] Year2,
        [Label("5 years")] Year5,
        [Label("10 years")] Year10,
        [Label("60 years")] Year60,
        [Label("120 years")] Year120
    }
    /// <summary>
    /// General soil parameter
    /// </summary>
    public enum CommonA2
    {
        [Label("Fine Grain, D90 < 2mm")] FineGrain,
        [Label("Mixed Grain, D90 < 32mm")] MixedGrain,
        [Label("Coarse Grain, D90 < 63mm")] CoarseGrain
    }

}
