using System;
using Ixtador;
using Ixtador.Slope;
using Ixtador.Slope.Reinforcement;

namespace Norrovan;

/// <summary>
/// Geosynthetic reinforcements that complies with the specifications and operating guidelines established in the current versions of the Terramesh Green and Terramesh Green Light Catalog.
/// </summary>
[Label("Terramesh Products")]
public class Terramesh : Geosynthetic
{
    /// <summary>
    /// Specifies whether factored values will be displayed in Imperial or Metric unit system.
    /// </summary>
    private UnitSystem _resultUnitSystem;

    private TerrameshProduct _terrameshModel;

    private CommonSoil _soilType;

    private ParticleSizeType _particleSize;

    private double _internalFrictionAngle;

    private double _resistanceReductionFactor;

    private double _survivabilityReductionFactor = 1.0;

    private double _durabilityReductionFactor = 1.0;

    private double _biologicalReductionFactor = 1.05;

    private double _chemicalReductionFactor = 1.04;

    private bool _isFofsDependent;

	private ForceDistributionType _forceDistribution;

    private double _forceOrientation;

    private double _interfaceAdhesion;

    /// <summary>
    /// Initializes a new Terramesh geosynthetic reinforcement.
    /// </summary>
    public Terramesh()
    {
        _resultUnitSystem = UnitFormatter.DetectUnitSystem();
        InternalFrictionAngle = 0;
        ResRF = 1.0;
        ForceOrientation = 0;
    }

    /// <summary>
    /// Gets or sets the Terramesh product
    /// </summary>
    [Label("Terramesh Product")]
    public TerrameshProduct TerrameshModel
    {
        get => _terrameshModel;
        set => _terrameshModel = value;
    }


    /// <summary>
    /// Gets or sets the soil type of the fill material administrator.
    /// </summary>
    [Label("Fill Material")]
    public CommonSoil SoilType
    {
        get => _soilType;
        set => _soilType = value;
    }

    /// <summary>
    /// Gets or sets the fill material particle size
    /// </summary>
    [Label("Maximum Particle Size")]
    public ParticleSizeType ParticleSize
    {
        get => _particleSize;
        set => _particleSize = value;
    }

    /// <summary>
    /// Gets or sets the angle of internal friction of the soil structure.
    /// </summary>
    [Label("Internal Friction Angle of the Soil Structure (°)")]
    public double InternalFrictionAngle
    {
        get => _internalFrictionAngle;
        set => _internalFrictionAngle = value;
    }

    /// <summary>
    /// Gets the pullout coefficient.
    /// </summary>
    [Label("Pullout Coefficient")]
    public double PulloutCoefficient
    {
        get
        {
            return SoilType switch
            {
                CommonSoil.Clay => 0.3,
                CommonSoil.Gravel => 0.9,
                CommonSoil.Sand => 0.65,
                CommonSoil.Silt => 0.5,
                _ => 2.0,
            };
        }
    }

    /// <summary>
    /// Gets the interface shear angle.
    /// </summary>
    private double InterfaceShearAngle
    {
        get
        {
            double intFrictionAngle = InternalFrictionAngle;
            double intFrictionAngleRad = intFrictionAngle * Math.PI / 180.0;
            double tanIntFrictionAngle = Math.Tan(intFrictionAngleRad);
            double pulloutCoefficient = PulloutCoefficient;
            double tanInterfaceShearAngle = pulloutCoefficient * tanIntFrictionAngle;
            return Math.Atan(tanInterfaceShearAngle) * (180.0 / Math.PI);
        }
    }

    /// <summary>
    /// Gets the interface shear angle in string format.
    /// </summary>
    [Label("Interface Shear Angle (°)")]
    public string InterfaceShearAngleDisplay
    {
        get
        {
            return UnitFormatter.FormatWithPrecision(InterfaceShearAngle, 2u);
        }
    }

    /// <summary>
    /// Gets or sets the pullout reduction factor.
    /// </summary>
    [Label("Pullout Resistance Reduction Factor")]
    public double ResRF
    {
        get => _resistanceReductionFactor;
        set => _resistanceReductionFactor = value;
    }

    /// <summary>
    /// Gets whether the face will be considered anchored.
    /// </summary>
    [Label("Face Anchorage")]
    public static bool Anchorage { get { return true; } }

    /// <summary>
    /// Gets the tensile capacity of material in chosen unit system.
    /// </summary>
    [Label("Tensile Capacity")]
    public string TensileCapacityDisplay
    {
        get
        {
            return UnitFormatter.FormatWithUnitSuffix(TensileCapacity, _resultUnitSystem);
        }
    }

    /// <summary>
    /// Gets the tensile capacity.
    /// </summary>
    private double TensileCapacity
    {
        get
        {
            switch (TerrameshModel)
            {
                case TerrameshProduct.TerrameshSystem:
                    return 50;
                case TerrameshProduct.GreenTerramesh:
                    return 50;
                case TerrameshProduct.GreenTerrameshLight:
                    return 35;
                default:
                    return 2.0;
            }
        }
    }

    /// <summary>
    /// Gets the particle reduction factor.
    /// </summary>
    private double ReductionFactorRED
    {
        get
        {
            switch (ParticleSize)
            {
                case ParticleSizeType.SiltsClays:
                    return 1.0;
                case ParticleSizeType.Sands:
                    return 1.0;
                case ParticleSizeType.SandyGravels:
                    return 1.05;
                case ParticleSizeType.CoarseGravels:
                    return 1.15;
                case ParticleSizeType.CrushedStones:
                    return 1.22;
                default:
                    return 2.0;
            }
        }
    }

    /// <summary>
    /// Gets the overall reduction factor.
    /// </summary>
    private double OverallReductionFactor
    {
        get
        {
            return _survivabilityReductionFactor * _durabilityReductionFactor * _biologicalReductionFactor * ReductionFactorRED * _chemicalReductionFactor;
        }
    }

    /// <summary>
    /// Gets the overall reduction factor.
    /// </summary>
    [Label("Overall Reduction Factor")]
    public string OverallRFDisplay
    {
        get
        {
            return UnitFormatter.FormatWithPrecision(OverallReductionFactor, 4u);
        }
    }


    /// <summary>
    /// Gets the factored tensile capacity of the reinforcement.
    /// </summary>
    private double FactoredTensileCapacity
    {
        get
        {
            double tensileCapacity = TensileCapacity;
            double tensileCapacityConverted = UnitFormatter.ConvertForSystem(tensileCapacity, _resultUnitSystem);
            double overallReductionFactor = OverallReductionFactor;
            return tensileCapacityConverted / overallReductionFactor;
        }
    }

    /// <summary>
    /// Gets the factored tensile capacity in string format.
    /// </summary>
    [Label("Factored Tensile Capacity")]
    public string FactoredTensileCapacityDisplay
    {
        get
        {
            return UnitFormatter.FormatLabel(FactoredTensileCapacity, IsFofSDependent, _resultUnitSystem);
        }
    }

    /// <summary>
    /// Gets or sets if the F of S depends on the type of force distribution along reinforcement.
    /// </summary>
    [Label("F of S Dependent")]
    public bool IsFofSDependent
    {
        get => _isFofsDependent;
        set => _isFofsDependent = value;
    }

	/// <summary>
    /// Gets or sets the force distribution type.
    /// </summary>
    [Label("Force Distribution")]
    public ForceDistributionType ForceDistribution
    {
        get => _forceDistribution;
        set => _forceDistribution = value;
    }

    /// <summary>
    /// Gets or sets the geonet inclination.
    /// </summary>
    [Label("Force Orientation (0 - Axial, 1 - Parallel to Slice Base)")]
    public double ForceOrientation
    {
        get => _forceOrientation;
        set => _forceOrientation = value;
    }

    /// <summary>
    /// Gets the flexural adhesion base per area between soil and geosynthetic reinforcement.
    /// </summary>
    [Label("Interface Adhesion")]
    public string InterfaceAdhesionDisplay
    {
        get
        {
            double interfaceAdhesion = _interfaceAdhesion;
            string interfaceAdhesionStr = interfaceAdhesion.ToString();
            string interfaceAdhesionUnit = (_resultUnitSystem == UnitSystem.Metric) ? "kN/m²" : "lb/ft²";            
            return (interfaceAdhesionStr + interfaceAdhesionUnit);
        }
    }

    /// <summary>
    /// Gets Surface Area Factor per unit area
    /// </summary>
    [Label("Surface Area Factor")]
    public double SurfaceAreaFactor
    {
        get { return 2; }
    }

    /// <summary>
    /// Initializes the unit-dependent properties.
    /// </summary>
    public void Initialize()
    {
        var geosyntheticCalculatedProperties = new GeosyntheticCalculatedProperties
        {
            foSDependent = IsFofSDependent
        };

        geosyntheticCalculatedProperties.integrationOption =
            ((ForceDistribution != 0)
                ? IntegrationOption.Concentrated
                : IntegrationOption.Distributed);
        geosyntheticCalculatedProperties.interfaceAdhesion = _interfaceAdhesion;
        geosyntheticCalculatedProperties.faceAnchorage = Anchorage;
        geosyntheticCalculatedProperties.interfaceShearAngle = InterfaceShearAngle;
        geosyntheticCalculatedProperties.tensileCapacity = UnitFormatter.ConvertForSystem(TensileCapacity, _resultUnitSystem);
        geosyntheticCalculatedProperties.forceOrientation = ForceOrientation;
        geosyntheticCalculatedProperties.pulloutReductionFactor = ResRF;
        geosyntheticCalculatedProperties.tensileCapacityReductionFactor = OverallReductionFactor;
        geosyntheticCalculatedProperties.surfaceAreaFactor = SurfaceAreaFactor;
        SetProperties(geosyntheticCalculatedProperties);
    }

    /// <summary>
    /// Identifies the type of product to be considered in calculation of tensile capacity.
    /// </summary>
    public enum TerrameshProduct
    {
        /// <summary>
        /// Terramesh System
        /// </summary>
        [Label("Terramesh System")]
        TerrameshSystem,

        /// <summary>
        /// Green Terramesh
        /// </summary>
        [Label("Green Terramesh")]
        GreenTerramesh,

        /// <summary>
        /// Green Terramesh Light
        /// </summary>
        [Label("Green Terramesh Light")]
        GreenTerrameshLight
    }

    /// <summary>
    /// Identifies the particle size of fill material.
    /// </summary>
    public enum ParticleSizeType
    {
        /// <summary>
        /// &lt; 0.06 mm (Silts and Clays)
        /// </summary>
        [Label("<0.06 mm (Silts and Clays)")]
        SiltsClays,

        /// <summary>
        /// &lt; 2 mm (Sands)
        /// </summary>
        [Label("<2 mm (Sands)")]
		Sands,

        /// <summary>
        /// &lt; 9.5 mm [Sandy Gravels/ 3/8"]
        /// </summary>
        [Label("<9.5 mm (Sandy Gravels)")]
		SandyGravels,

        /// <summary>
        /// &lt; 38 mm (Coarse Gravels)
        /// </summary>
        [Label("<38 mm (Coarse Gravels)")]
		CoarseGravels,

        /// <summary>
        /// &lt; 200 mm (Crushed Stones)
        /// </summary>
        [Label("<200 mm (Crushed Stones)")]
		CrushedStones
    }
}
