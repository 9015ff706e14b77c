/*
 * Describes one geogrid reinforcement for a slope model: it stores the chosen product, fill soil
 * and durability options, derives tensile and pullout figures from lookup tables, and passes them
 * to the Geosynthetic base. Every derived value is a getter computed from the current fields on
 * each read, so the display properties always match the latest settings. The unit system is
 * detected once in the constructor and used by every display and by unit conversion. Initialize
 * reads the options at the moment it is called and hands the results to SetProperties, so it must
 * run after all options are set.
 */
using System;
using Ixtador;
using Ixtador.Slope.Reinforcement;

namespace Norrovan;

[Label("ParaLink GeoGrid")]
public class ParaLink : Geosynthetic
{
    /// <summary>
    /// Each member is a case in both NominalTensileCapacity and RfParticleSize, so adding a product
    /// needs a case in both switches; without one, those getters fall through to their fallback
    /// returns.
    /// </summary>
    public enum ParaLinkProduct
    {
        [Label("ParaLink 100")]
        PL100,
        [Label("ParaLink 150")]
        PL150,
        [Label("ParaLink 200")]
        PL200,
        [Label("ParaLink 250")]
        PL250,
        [Label("ParaLink 300")]
        PL300,
        [Label("ParaLink 350")]
        PL350,
        [Label("ParaLink 400")]
        PL400,
        [Label("ParaLink 450")]
        PL450,
        [Label("ParaLink 500")]
        PL500,
        [Label("ParaLink 550")]
        PL550,
        [Label("ParaLink 600")]
        PL600,
        [Label("ParaLink 650")]
        PL650,
        [Label("ParaLink 700")]
        PL700,
        [Label("ParaLink 750")]
        PL750,
        [Label("ParaLink 800")]
        PL800,
        [Label("ParaLink 850")]
        PL850,
        [Label("ParaLink 900")]
        PL900,
        [Label("ParaLink 950")]
        PL950,
        [Label("ParaLink 1000")]
        PL1000,
        [Label("ParaLink 1050")]
        PL1050,
        [Label("ParaLink 1100")]
        PL1100,
        [Label("ParaLink 1150")]
        PL1150,
        [Label("ParaLink 1200")]
        PL1200,
        [Label("ParaLink 1250")]
        PL1250,
        [Label("ParaLink 1300")]
        PL1300,
        [Label("ParaLink 1350")]
        PL1350,
        [Label("ParaLink 1500")]
        PL1500,
        [Label("ParaLink 1600")]
        PL1600
    }

    /// <summary>
    /// RfParticleSize tests MistoGranular and CoarseGravel by name first; SiltySand and
    /// ConcreteSand share its last table and differ only by an explicit ConcreteSand check.
    /// </summary>
    public enum ParticleSizeType
    {
        [Label("0.15 mm (Silty Sand)")]
        SiltySand,
        [Label("1 mm (Concrete Sand)")]
        ConcreteSand,
        [Label("13 mm (Coarse Gravel)")]
        CoarseGravel,
        [Label("75 mm (Misto Granular)")]
        MistoGranular
    }

    /// <summary>
    /// Assigned only in the constructor, so a unit system change after construction does not reach
    /// the displays or the converted capacity.
    /// </summary>
    private UnitSystem _uniti;
    private ParaLinkProduct _paraLinkModel;
    private ParticleSizeType _particleSize;
    private CommonSoil _soilType;
    private double _internalFrictionAngle;
    private double _resRF = 1.0;
    private CommonAnalysis _analysis;
    private CommonTemperature _temperature;
    private CommonDesignLife _designLife;
    private CommonPHOption _pH;
    private bool _anchorage;
    /// <summary>
    /// No member of this class assigns it after initialization, so it adds a fixed factor of 1.00
    /// to OverallRF.
    /// </summary>
    private double _rfCompression = 1.00;
    private bool _isFofSDependent;
    private ForceDistributionType _forceDistribution;
    private double _forceOrientation;
    private double _interfaceAdhesion;

    /// <summary>
    /// Setters run here instead of field initializers, so any logic later added to those setters
    /// also runs for the starting values; the enums start at their default members.
    /// </summary>
    public ParaLink()
    {
        _uniti = UnitFormatter.DetectUnitSystem();
        InternalFrictionAngle = 0.0;
        ResRF = 1.0;
        ForceOrientation = 0.0;
    }

    [Label("ParaLink Product")]
    public ParaLinkProduct ParaLinkModel
    {
        get
        {
            return _paraLinkModel;
        }
        set
        {
            _paraLinkModel = value;
        }
    }

    [Label("D50 particle size")]
    public ParticleSizeType ParticleSize
    {
        get
        {
            return _particleSize;
        }
        set
        {
            _particleSize = value;
        }
    }

    [Label("Fill Material")]
    public CommonSoil SoilType
    {
        get
        {
            return _soilType;
        }
        set
        {
            _soilType = value;
        }
    }

    [Label("Internal Friction Angle of the Soil Structure (°)")]
    public double InternalFrictionAngle
    {
        get
        {
            return _internalFrictionAngle;
        }
        set
        {
            _internalFrictionAngle = value;
        }
    }

    /// <summary>
    /// Maps the fill soil to the multiplier InterfaceShearAngle applies to the soil friction; Sand
    /// and Gravel share 0.9, so switching between them does not change the interface angle.
    /// </summary>
    [Label("Pullout Coefficient")]
    public double PulloutCoefficient
    {
        get
        {
            switch (SoilType)
            {
                case CommonSoil.Clay:
                    return 0.4;
                case CommonSoil.Sand:
                case CommonSoil.Gravel:
                    return 0.9;
                case CommonSoil.Silt:
                    return 0.7;
                default:
                    return 2.0;
            }
        }
    }

    /// <summary>
    /// Computes atan(coefficient × tan(φ)) in degrees; for example φ = 30° with Sand gives 0.9 ×
    /// 0.5774 = 0.5196 and about 27.46°, while Clay gives 0.4 × 0.5774 = 0.2309 and about 13.0°; at
    /// φ = 0 the result is 0.
    /// </summary>
    private double InterfaceShearAngle
    {
        get
        {
            // Math.Tan and Math.Atan work in radians, so the angle is converted on the way in and
            // the result is converted back to degrees.
            double fillMaterialRAD = InternalFrictionAngle * Math.PI / 180.0;
            return Math.Atan(PulloutCoefficient * Math.Tan(fillMaterialRAD)) * 180.0 / Math.PI;
        }
    }

    /// <summary>
    /// Only the shown text uses precision 2; Initialize passes the unrounded angle.
    /// </summary>
    [Label("Interface Shear Angle (°)")]
    public string InterfaceShearAngleDisplay => UnitFormatter.FormatWithPrecision(InterfaceShearAngle, 2u);

    /// <summary>
    /// Passed unchanged to props.pulloutReductionFactor; it is kept separate from OverallRF and
    /// never multiplied into it.
    /// </summary>
    [Label("Pullout Resistance Reduction Factor")]
    public double ResRF
    {
        get
        {
            return _resRF;
        }
        set
        {
            _resRF = value;
        }
    }

    [Label("Analysis")]
    public CommonAnalysis Analysis
    {
        get
        {
            return _analysis;
        }
        set
        {
            _analysis = value;
        }
    }

    [Label("Temperature")]
    public CommonTemperature Temperature
    {
        get
        {
            return _temperature;
        }
        set
        {
            _temperature = value;
        }
    }

    [Label("Design Life")]
    public CommonDesignLife DesignLife
    {
        get
        {
            return _designLife;
        }
        set
        {
            _designLife = value;
        }
    }

    [Label("pH")]
    public CommonPHOption PH
    {
        get
        {
            return _pH;
        }
        set
        {
            _pH = value;
        }
    }

    [Label("Face Anchorage")]
    public bool Anchorage
    {
        get
        {
            return _anchorage;
        }
        set
        {
            _anchorage = value;
        }
    }

    /// <summary>
    /// Nominal strength per product in the base units that ConvertForSystem takes;
    /// TensileCapacityDisplay, FactoredTensileCapacity and Initialize all read this table.
    /// </summary>
    private double NominalTensileCapacity
    {
        get
        {
            switch (ParaLinkModel)
            {
                case ParaLinkProduct.PL100:
                    return 100.0;
                case ParaLinkProduct.PL150:
                    return 150.0;
                case ParaLinkProduct.PL200:
                    return 201.0;
                case ParaLinkProduct.PL250:
                    return 251.0;
                case ParaLinkProduct.PL300:
                    return 301.0;
                case ParaLinkProduct.PL350:
                    return 351.0;
                case ParaLinkProduct.PL400:
                    return 402.0;
                case ParaLinkProduct.PL450:
                    return 452.0;
                case ParaLinkProduct.PL500:
                    return 502.0;
                case ParaLinkProduct.PL550:
                    return 553.0;
                case ParaLinkProduct.PL600:
                    return 603.0;
                case ParaLinkProduct.PL650:
                    return 653.0;
                case ParaLinkProduct.PL700:
                    return 703.0;
                case ParaLinkProduct.PL750:
                    return 754.0;
                case ParaLinkProduct.PL800:
                    return 804.0;
                case ParaLinkProduct.PL850:
                    return 854.0;
                case ParaLinkProduct.PL900:
                    return 904.0;
                case ParaLinkProduct.PL950:
                    return 956.0;
                case ParaLinkProduct.PL1000:
                    return 1013.0;
                case ParaLinkProduct.PL1050:
                    return 1055.0;
                case ParaLinkProduct.PL1100:
                    return 1105.0;
                case ParaLinkProduct.PL1150:
                    return 1156.0;
                case ParaLinkProduct.PL1200:
                    return 1206.0;
                case ParaLinkProduct.PL1250:
                    return 1257.0;
                case ParaLinkProduct.PL1300:
                    return 1307.0;
                case ParaLinkProduct.PL1350:
                    return 1357.0;
                case ParaLinkProduct.PL1500:
                    return 1508.0;
                case ParaLinkProduct.PL1600:
                    return 1608.0;
                default:
                    return 2.0;
            }
        }
    }

    /// <summary>
    /// Formats the table value with a unit suffix chosen from _uniti.
    /// </summary>
    [Label("Tensile Capacity")]
    public string TensileCapacityDisplay => UnitFormatter.FormatWithUnitSuffix(NominalTensileCapacity, _uniti);

    /// <summary>
    /// Any Analysis value other than the enum's default returns 1.0 and skips temperature and
    /// design life entirely. Otherwise the default temperature uses the first table and any other
    /// temperature uses the second. For example, Year60 gives 1.37 or 1.41.
    /// </summary>
    private double RfTimeTempExposureLife
    {
        get
        {
            if (Analysis != default(CommonAnalysis))
            {
                return 1.0;
            }
            if (Temperature == default(CommonTemperature))
            {
                switch (DesignLife)
                {
                    case CommonDesignLife.Year2:
                        return 1.29;
                    case CommonDesignLife.Year60:
                        return 1.37;
                    case CommonDesignLife.Year120:
                        return 1.38;
                    default:
                        return 2.0;
                }
            }
            // Reached for every non-default temperature member, not just one specific value.
            switch (DesignLife)
            {
                case CommonDesignLife.Year2:
                    return 1.33;
                case CommonDesignLife.Year60:
                    return 1.41;
                case CommonDesignLife.Year120:
                    return 1.43;
                default:
                    return 2.0;
            }
        }
    }

    /// <summary>
    /// Splits on temperature like RfTimeTempExposureLife but ignores Analysis, so this factor
    /// applies in every analysis mode. Any design life other than Year2 and Year60 uses the third
    /// pH table in each half. For example, a non-default temperature with Year120 and PH96To11
    /// returns 1.25.
    /// </summary>
    private double RfSoilBasedOnPH
    {
        get
        {
            if (Temperature == default(CommonTemperature))
            {
                switch (DesignLife)
                {
                    // For Year2 the two lower pH bands share a value, and only PH96To11 is higher.
                    case CommonDesignLife.Year2:
                        switch (PH)
                        {
                            case CommonPHOption.PH4To9:
                            case CommonPHOption.PH91To95:
                                return 1.0;
                            case CommonPHOption.PH96To11:
                                return 1.01;
                            default:
                                return 2.0;
                        }
                    case CommonDesignLife.Year60:
                        switch (PH)
                        {
                            case CommonPHOption.PH4To9:
                                return 1.02;
                            case CommonPHOption.PH91To95:
                                return 1.03;
                            case CommonPHOption.PH96To11:
                                return 1.07;
                            default:
                                return 2.0;
                        }
                    default:
                        switch (PH)
                        {
                            case CommonPHOption.PH4To9:
                                return 1.03;
                            case CommonPHOption.PH91To95:
                                return 1.05;
                            case CommonPHOption.PH96To11:
                                return 1.12;
                            default:
                                return 2.0;
                        }
                }
            }

            // Same row layout as above with higher values, for the non-default temperature.
            switch (DesignLife)
            {
                case CommonDesignLife.Year2:
                    switch (PH)
                    {
                        case CommonPHOption.PH4To9:
                        case CommonPHOption.PH91To95:
                            return 1.01;
                        case CommonPHOption.PH96To11:
                            return 1.02;
                        default:
                            return 2.0;
                    }
                case CommonDesignLife.Year60:
                    switch (PH)
                    {
                        case CommonPHOption.PH4To9:
                            return 1.06;
                        case CommonPHOption.PH91To95:
                            return 1.10;
                        case CommonPHOption.PH96To11:
                            return 1.14;
                        default:
                            return 2.0;
                    }
                default:
                    switch (PH)
                    {
                        case CommonPHOption.PH4To9:
                            return 1.15;
                        case CommonPHOption.PH91To95:
                            return 1.17;
                        case CommonPHOption.PH96To11:
                            return 1.25;
                        default:
                            return 2.0;
                    }
            }
        }
    }

    /// <summary>
    /// Products fall into strength bands: for the two coarse particle sizes the bands are PL100 to
    /// PL450, PL500 to PL650 and PL700 to PL1600. For the sand sizes they are PL100 to PL650 and
    /// PL700 to PL1600. For example, PL600 gives 1.03 with CoarseGravel, 1.02 with ConcreteSand and
    /// 1.01 with SiltySand.
    /// </summary>
    private double RfParticleSize
    {
        get
        {
            if (ParticleSize == ParticleSizeType.MistoGranular)
            {
                switch (ParaLinkModel)
                {
                    case ParaLinkProduct.PL100:
                    case ParaLinkProduct.PL150:
                    case ParaLinkProduct.PL200:
                    case ParaLinkProduct.PL250:
                    case ParaLinkProduct.PL300:
                    case ParaLinkProduct.PL350:
                    case ParaLinkProduct.PL400:
                    case ParaLinkProduct.PL450:
                        return 1.25;
                    case ParaLinkProduct.PL500:
                    case ParaLinkProduct.PL550:
                    case ParaLinkProduct.PL600:
                    case ParaLinkProduct.PL650:
                        return 1.05;
                    case ParaLinkProduct.PL700:
                    case ParaLinkProduct.PL750:
                    case ParaLinkProduct.PL800:
                    case ParaLinkProduct.PL850:
                    case ParaLinkProduct.PL900:
                    case ParaLinkProduct.PL950:
                    case ParaLinkProduct.PL1000:
                    case ParaLinkProduct.PL1050:
                    case ParaLinkProduct.PL1100:
                    case ParaLinkProduct.PL1150:
                    case ParaLinkProduct.PL1200:
                    case ParaLinkProduct.PL1250:
                    case ParaLinkProduct.PL1300:
                    case ParaLinkProduct.PL1350:
                    case ParaLinkProduct.PL1500:
                    case ParaLinkProduct.PL1600:
                        return 1.01;
                }
                // Reached only when the product matches no case above.
                return 2.0;
            }
            if (ParticleSize == ParticleSizeType.CoarseGravel)
            {
                switch (ParaLinkModel)
                {
                    case ParaLinkProduct.PL100:
                    case ParaLinkProduct.PL150:
                    case ParaLinkProduct.PL200:
                    case ParaLinkProduct.PL250:
                    case ParaLinkProduct.PL300:
                    case ParaLinkProduct.PL350:
                    case ParaLinkProduct.PL400:
                    case ParaLinkProduct.PL450:
                        return 1.05;
                    case ParaLinkProduct.PL500:
                    case ParaLinkProduct.PL550:
                    case ParaLinkProduct.PL600:
                    case ParaLinkProduct.PL650:
                        return 1.03;
                    case ParaLinkProduct.PL700:
                    case ParaLinkProduct.PL750:
                    case ParaLinkProduct.PL800:
                    case ParaLinkProduct.PL850:
                    case ParaLinkProduct.PL900:
                    case ParaLinkProduct.PL950:
                    case ParaLinkProduct.PL1000:
                    case ParaLinkProduct.PL1050:
                    case ParaLinkProduct.PL1100:
                    case ParaLinkProduct.PL1150:
                    case ParaLinkProduct.PL1200:
                    case ParaLinkProduct.PL1250:
                    case ParaLinkProduct.PL1300:
                    case ParaLinkProduct.PL1350:
                    case ParaLinkProduct.PL1500:
                    case ParaLinkProduct.PL1600:
                        return 1.02;
                }
                return 2.0;
            }
            // Reached for SiltySand and ConcreteSand; within each band ConcreteSand is 0.01 higher
            // than SiltySand.
            switch (ParaLinkModel)
            {
                case ParaLinkProduct.PL100:
                case ParaLinkProduct.PL150:
                case ParaLinkProduct.PL200:
                case ParaLinkProduct.PL250:
                case ParaLinkProduct.PL300:
                case ParaLinkProduct.PL350:
                case ParaLinkProduct.PL400:
                case ParaLinkProduct.PL450:
                case ParaLinkProduct.PL500:
                case ParaLinkProduct.PL550:
                case ParaLinkProduct.PL600:
                case ParaLinkProduct.PL650:
                    if (ParticleSize == ParticleSizeType.ConcreteSand)
                        return 1.02;
                    return 1.01;
                case ParaLinkProduct.PL700:
                case ParaLinkProduct.PL750:
                case ParaLinkProduct.PL800:
                case ParaLinkProduct.PL850:
                case ParaLinkProduct.PL900:
                case ParaLinkProduct.PL950:
                case ParaLinkProduct.PL1000:
                case ParaLinkProduct.PL1050:
                case ParaLinkProduct.PL1100:
                case ParaLinkProduct.PL1150:
                case ParaLinkProduct.PL1200:
                case ParaLinkProduct.PL1250:
                case ParaLinkProduct.PL1300:
                case ParaLinkProduct.PL1350:
                case ParaLinkProduct.PL1500:
                case ParaLinkProduct.PL1600:
                    if (ParticleSize == ParticleSizeType.ConcreteSand)
                        return 1.01;
                    return 1.0;
            }
            return 2.0;
        }
    }

    /// <summary>
    /// Depends only on design life: Year2 gives 1.0, Year60 gives 1.02 and every other life gives
    /// 1.05.
    /// </summary>
    private double RfSoilExposureLifeStrainRate
    {
        get
        {
            if (DesignLife == CommonDesignLife.Year2)
            {
                return 1.0;
            }
            if (DesignLife == CommonDesignLife.Year60)
            {
                return 1.02;
            }
            return 1.05;
        }
    }

    /// <summary>
    /// Product of five factors. For example, default Analysis and Temperature with Year60, PH4To9,
    /// PL600 and CoarseGravel give 1.37 × 1.00 × 1.02 × 1.03 × 1.02 ≈ 1.4681. Every value the shown
    /// tables return is at least 1.0, so the product is never zero.
    /// </summary>
    private double OverallRF => this.RfTimeTempExposureLife * _rfCompression * this.RfSoilBasedOnPH * this.RfParticleSize * this.RfSoilExposureLifeStrainRate;

    /// <summary>
    /// Precision 4 keeps enough digits to tell apart products such as 1.4681 and 1.4810.
    /// </summary>
    [Label("Overall Reduction Factor")]
    public string OverallRFDisplay => UnitFormatter.FormatWithPrecision(OverallRF, 4u);

    /// <summary>
    /// Converts the nominal value first and then divides by OverallRF; with the example above,
    /// PL600's converted 603 is divided by 1.4681, giving about 410.7 in converted units.
    /// </summary>
    private double FactoredTensileCapacity => UnitFormatter.ConvertForSystem(NominalTensileCapacity, _uniti) / OverallRF;

    /// <summary>
    /// FormatLabel also receives IsFofSDependent, so the flag sent to props.foSDependent changes
    /// how this value is labelled.
    /// </summary>
    [Label("Factored Tensile Capacity")]
    public string FactoredTensileCapacityDisplay => UnitFormatter.FormatLabel(FactoredTensileCapacity, IsFofSDependent, _uniti);

    [Label("F of S Dependent")]
    public bool IsFofSDependent
    {
        get
        {
            return _isFofSDependent;
        }
        set
        {
            _isFofSDependent = value;
        }
    }

    /// <summary>
    /// Only the Tensile member is checked in Initialize; every other member becomes
    /// IntegrationOption.Shear.
    /// </summary>
    [Label("Force Distribution")]
    public ForceDistributionType ForceDistribution
    {
        get
        {
            return _forceDistribution;
        }
        set
        {
            _forceDistribution = value;
        }
    }

    /// <summary>
    /// No range check is done here; the stored double is passed straight to props.forceOrientation,
    /// and the constructor starts it at 0.0.
    /// </summary>
    [Label("Force Orientation (0 - Axial, 1 - Parallel to Slice Base)")]
    public double ForceOrientation
    {
        get
        {
            return _forceOrientation;
        }
        set
        {
            _forceOrientation = value;
        }
    }

    /// <summary>
    /// Joins the raw number with "psf" for the US system and "kPa" for any other system; no unit
    /// conversion is applied, only the suffix changes.
    /// </summary>
    [Label("Interface Adhesion")]
    public string InterfaceAdhesionDisplay => _interfaceAdhesion + ((_uniti == UnitSystem.US) ? "psf" : "kPa");

    /// <summary>
    /// Fixed at 2.0 and passed into props.surfaceAreaFactor.
    /// </summary>
    [Label("Surface Area Factor")]
    public double SurfaceAreaFactor => 2.0;

    /// <summary>
    /// Builds a GeosyntheticCalculatedProperties from the current settings and passes it to
    /// SetProperties. The derived getters run here, so later option changes need another call to
    /// reach the base class.
    /// </summary>
    public void Initialize()
    {
        GeosyntheticCalculatedProperties props = default(GeosyntheticCalculatedProperties);
        props.foSDependent = IsFofSDependent;
        // Any ForceDistribution other than Tensile, including members added later, maps to Shear.
        props.integrationOption = ((ForceDistribution == ForceDistributionType.Tensile) ? IntegrationOption.Tensile : IntegrationOption.Shear);
        props.interfaceAdhesion = _interfaceAdhesion;
        props.faceAnchorage = Anchorage;
        props.interfaceShearAngle = InterfaceShearAngle;
        // Receives the converted nominal value, not FactoredTensileCapacity. The reduction goes
        // separately in tensileCapacityReductionFactor, so applying OverallRF here as well would
        // reduce the capacity twice.
        props.tensileCapacity = UnitFormatter.ConvertForSystem(NominalTensileCapacity, _uniti);
        props.forceOrientation = ForceOrientation;
        props.pulloutReductionFactor = ResRF;
        props.tensileCapacityReductionFactor = OverallRF;
        props.surfaceAreaFactor = SurfaceAreaFactor;
        // Called last, after every field of props is assigned, so it receives a fully filled set
        // of values.
        SetProperties(props);
    }
}
