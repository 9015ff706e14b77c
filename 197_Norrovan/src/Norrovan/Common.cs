/*
 * Shared option enums for the reinforcement inputs. Each member carries an Ixtador.Label that
 * holds the text shown for it. The analysis choice reuses the library's own analysis values.
 */
using Ixtador.ModuleName.Support;
using Ixtador.Slope.Reinforcement;
using Ixtador.Slope;
using Ixtador.Geometry.Display;

namespace Norrovan
{
    public enum CommonSoil
    {
        [Ixtador.Label("Gravel")]
        Gravel,
        [Ixtador.Label("Sand")]
        Sand,
        [Ixtador.Label("Silt")]
        Silt,
        [Ixtador.Label("Clay")]
        Clay
    }

    /// <summary>
    /// Members take the numeric values of IxtadorReinforcementAnalysis, so a cast in either
    /// direction keeps the same analysis.
    /// </summary>
    public enum CommonAnalysis
    {
        [Ixtador.Label("Long Term")]
        LongTerm = IxtadorReinforcementAnalysis.LongTerm,
        [Ixtador.Label("Short Term")]
        ShortTerm = IxtadorReinforcementAnalysis.ShortTerm
    }

    public enum CommonTemperature
    {
        [Ixtador.Label("Installation Temperature ≤ 23°C")]
        Main,
        [Ixtador.Label("Installation Temperature 35°C")]
        RfTemperatureWarm,
        [Ixtador.Label("Installation Temperature 45°C")]
        RfTemperatureHot
    }
    public enum CommonDesignLife
    {
        [Ixtador.Label("2 years")]
        Year2,
        [Ixtador.Label("60 years")]
        Year60,
        [Ixtador.Label("120 years")]
        Year120
    }

    /// <summary>
    /// The pH reduction factor in ParaWeb is looked up per band, and each band is selected as a
    /// whole.
    /// </summary>
    public enum CommonPHOption
    {
        [Ixtador.Label("4 - 9")]
        PH4To9,
        [Ixtador.Label("9.1 - 9.5")]
        PH91To95,
        [Ixtador.Label("9.6 - 11")]
        PH96To11
    }
}
