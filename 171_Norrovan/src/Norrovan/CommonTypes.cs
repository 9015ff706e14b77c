/*
 * Shared option enums for design life, temperature, pH range, analysis type, fill soil and force
 * distribution. Each labelled value carries its text through a Label attribute. Terramesh uses
 * CommonSoil to pick its pullout coefficient.
 */
using Ixtador;

namespace Norrovan {
    public enum CommonDesignLife {

        [Label("2 years")]
        Year2,

        [Label("60 years")]
        Year60,

        [Label("120 years")]
        Year120
    }

    public enum CommonTemperature {

        [Label("20°C")]
        C20,

        [Label("30°C")]
        C30
    }

    public enum CommonPHOption {

        [Label("4 < pH < 9")]
        PH4To9,

        [Label("9.1 < pH < 9.5")]
        PH91To95,

        [Label("9.6 < pH < 11")]
        PH96To11
    }

    public enum CommonAnalysis {

        Static,

        Seismic
    }

    public enum CommonSoil {

        Clay,

        Silt,

        Sand,

        Gravel
    }

    /// <summary>
    /// Terramesh.Initialize maps Distributed to continuous integration, and any other value to
    /// concentrated integration.
    /// </summary>
    public enum ForceDistributionType {

        Distributed,
        Concentrated
    }
}
