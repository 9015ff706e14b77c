/*
 * Models a family of geogrid reinforcement products for slope analysis. The user picks a product,
 * soil particle size and temperature, and sets pullout inputs; these index fixed lookup tables
 * that give an ultimate strength and reduction factors. Private computed properties combine these
 * into an overall reduction factor and an interface shear angle. Public string properties format
 * the results in the unit system captured at construction. Initialize copies the current inputs
 * and derived values into a GeosyntheticCalculatedProperties struct and passes it to
 * SetProperties, so it must run after the inputs are set, and again after any later edit.
 */
using Ixtador;
using Ixtador.Slope.Reinforcement;
using System;

namespace Lanvizo;

[LabelAttribute("RE Geogrids (Africa, Asia, Australia, Europe)")]
public class REGrid : Geosynthetic
{
    /// <summary>
    /// Read once in the constructor, so a later change of the global unit system does not affect
    /// this instance's conversions or unit labels.
    /// </summary>
    private UnitSystem unitSystem;

    private REGridProduct gridModel;

    private ParticleSizeType particleSize;

    private double internalFrictionAngle;

    private double pulloutCoefficient;

    private double pulloutResistanceRF;

    private Temperature soilTemp;

    private REDesignLife designLife;

    private bool anchorage;

    private bool isFofSDependent;

    private ForceDistributionType forceDistribution;

    private double forceOrientation;

    private double interfaceAdhesion;

    /// <summary>
    /// These three factors are fixed at 1.0 and multiplied into OverallRF, so they leave it
    /// unchanged; giving one another value would divide the factored capacity by that value.
    /// </summary>
    private double environmentalRF = 1.0;

    private double extrapolationRF = 1.0;

    private double durabilityRF = 1.0;

    public REGrid()
    {
        unitSystem = UnitConversion.GetUnitSystem();
        // Numeric defaults are set here; enum-typed inputs keep their first member, so a new
        // instance is RE520, particle size under 2 mm, 10°C, distributed force and the only design
        // life.
        InternalFrictionAngle = 0.0;
        ForceOrientation = 0.0;
        PulloutCoefficient = 0.8;
        PulloutResistanceRF = 1.0;
    }

    [LabelAttribute("RE500 Series Product")]
    public REGridProduct GridModel
    {
        get
        {
            return gridModel;
        }
        set
        {
            gridModel = value;
        }
    }

    [LabelAttribute("Particle Size")]
    public ParticleSizeType ParticleSize
    {
        get
        {
            return particleSize;
        }
        set
        {
            particleSize = value;
        }
    }

    [LabelAttribute("Internal Friction Angle of the Soil Structure (°)")]
    public double InternalFrictionAngle
    {
        get
        {
            return internalFrictionAngle;
        }
        set
        {
            internalFrictionAngle = value;
        }
    }

    [LabelAttribute("Pullout Coefficient")]
    public double PulloutCoefficient
    {
        get
        {
            return pulloutCoefficient;
        }
        set
        {
            pulloutCoefficient = value;
        }
    }

    [LabelAttribute("Pullout Resistance Reduction Factor")]
    public double PulloutResistanceRF
    {
        get
        {
            return pulloutResistanceRF;
        }
        set
        {
            pulloutResistanceRF = value;
        }
    }

    [LabelAttribute("Temperature")]
    public Temperature SoilTemp
    {
        get
        {
            return soilTemp;
        }
        set
        {
            soilTemp = value;
        }
    }

    [LabelAttribute("Design Life")]
    public REDesignLife DesignLife
    {
        get
        {
            return designLife;
        }
        set
        {
            designLife = value;
        }
    }

    [LabelAttribute("Face Anchorage")]
    public bool Anchorage
    {
        get
        {
            return anchorage;
        }
        set
        {
            anchorage = value;
        }
    }

    [LabelAttribute("F of S Dependent")]
    public bool IsFofSDependent
    {
        get
        {
            return isFofSDependent;
        }
        set
        {
            isFofSDependent = value;
        }
    }

    [LabelAttribute("Force Distribution")]
    public ForceDistributionType ForceDistribution
    {
        get
        {
            return forceDistribution;
        }
        set
        {
            forceDistribution = value;
        }
    }

    [LabelAttribute("Force Orientation (0 - Axial, 1 - Parallel to Slice Base)")]
    public double ForceOrientation
    {
        get
        {
            return forceOrientation;
        }
        set
        {
            forceOrientation = value;
        }
    }

    /// <summary>
    /// Converts the friction angle to radians, scales its tangent by the pullout coefficient and
    /// returns the arctangent in degrees: for 30° and the default 0.8, tan 30° = 0.5774, times 0.8
    /// gives 0.4619, which gives about 24.79°; the default angle of 0 gives 0.
    /// </summary>
    private double InterfaceShearAngle
    {
        get
        {
            double num = InternalFrictionAngle * Math.PI / 180.0;
            return Math.Atan(PulloutCoefficient * Math.Tan(num)) * (180.0 / Math.PI);
        }
    }

    [LabelAttribute("Interface Shear Angle (°)")]
    public string InterfaceShearAngleDisplay => UnitConversion.FormatValue(InterfaceShearAngle, 2u);

    /// <summary>
    /// Depends only on soil temperature; C30 takes the default arm, as would any value outside the
    /// enum.
    /// </summary>
    private double CreepRF
    {
        get
        {
            return SoilTemp switch
            {
                Temperature.C10 => 1.9313, 
                Temperature.C20 => 2.1037, 
                _ => 2.3202, 
            };
        }
    }

    /// <summary>
    /// Looked up by particle size, then by product, with PS125mm handled by the default arm; within
    /// each size the factor never rises from RE520 to RE580. A GridModel outside the five named
    /// products matches no inner case, breaks out and gets 2.0.
    /// </summary>
    private double InstallationDamageRF
    {
        get
        {
            switch (ParticleSize)
            {
                case ParticleSizeType.PS2mm:
                    switch (GridModel)
                    {
                        case REGridProduct.RE520:
                        case REGridProduct.RE540:
                        case REGridProduct.RE560:
                        case REGridProduct.RE570:
                        case REGridProduct.RE580:
                            return 1.0;
                    }
                    break;
                case ParticleSizeType.PS375mm:
                    switch (GridModel)
                    {
                        case REGridProduct.RE520:
                        case REGridProduct.RE540:
                        case REGridProduct.RE560:
                        case REGridProduct.RE570:
                            return 1.07;
                        case REGridProduct.RE580:
                            return 1.0;
                    }
                    break;
                case ParticleSizeType.PS75mm:
                    switch (GridModel)
                    {
                        case REGridProduct.RE520:
                            return 1.25;
                        case REGridProduct.RE540:
                            return 1.2;
                        case REGridProduct.RE560:
                            return 1.15;
                        case REGridProduct.RE570:
                            return 1.12;
                        case REGridProduct.RE580:
                            return 1.06;
                    }
                    break;
                default:
                    switch (GridModel)
                    {
                        case REGridProduct.RE520:
                            return 1.48;
                        case REGridProduct.RE540:
                            return 1.36;
                        case REGridProduct.RE560:
                            return 1.25;
                        case REGridProduct.RE570:
                            return 1.19;
                        case REGridProduct.RE580:
                            return 1.12;
                    }
                    break;
            }
            return 2.0;
        }
    }

    [LabelAttribute("Tensile Capacity")]
    public string TensileCapacityDisplay => UnitConversion.FormatWithUnit(UltimateTensileStrength, unitSystem);

    /// <summary>
    /// A value outside the five named products yields 2.0, the same fallback InstallationDamageRF
    /// returns.
    /// </summary>
    private double UltimateTensileStrength
    {
        get
        {
            return GridModel switch
            {
                REGridProduct.RE520 => 52.8, 
                REGridProduct.RE540 => 64.5, 
                REGridProduct.RE560 => 88.7, 
                REGridProduct.RE570 => 118.4, 
                REGridProduct.RE580 => 137.3, 
                _ => 2.0, 
            };
        }
    }

    /// <summary>
    /// Example: RE540 at 20°C with particles under 75 mm gives 2.1037 × 1.2 × 1 × 1 × 1 = 2.52444,
    /// and the factored capacity is the converted 64.5 divided by that, about 25.55 before
    /// conversion.
    /// </summary>
    private double OverallRF => CreepRF * InstallationDamageRF * environmentalRF * extrapolationRF * durabilityRF;

    [LabelAttribute("Overall Reduction Factor")]
    public string OverallRFDisplay => UnitConversion.FormatValue(OverallRF, 4u);

    /// <summary>
    /// Divides the converted strength, not the raw table value, so the result is already in display
    /// units when passed to FormatFactoredCapacity.
    /// </summary>
    private double FactoredTensileCapacity => UnitConversion.ToDisplayUnits(UltimateTensileStrength, unitSystem) / OverallRF;

    [LabelAttribute("Factored Tensile Capacity")]
    public string FactoredTensileCapacityDisplay => UnitConversion.FormatFactoredCapacity(FactoredTensileCapacity, IsFofSDependent, unitSystem);

    [LabelAttribute("Interface Adhesion")]
    public string InterfaceAdhesionDisplay => Convert.ToString(interfaceAdhesion) + ((unitSystem == UnitSystem.Metric) ? ("kPa") : ("psf"));

    [LabelAttribute("Surface Area Factor")]
    public double SurfaceAreaFactor => 2.0;

    public void Initialize()
    {
        GeosyntheticCalculatedProperties properties = default(GeosyntheticCalculatedProperties);
        properties.foSDependent = IsFofSDependent;
        // Distributed is the enum's zero value, so every other value maps to Concentrated.
        properties.integrationOption = ((ForceDistribution != 0) ? IntegrationOption.Concentrated : IntegrationOption.Distributed);
        // The unreduced strength and OverallRF travel separately, so the struct does not hold the
        // factored capacity itself.
        properties.tensileCapacity = UnitConversion.ToDisplayUnits(UltimateTensileStrength, unitSystem);
        properties.forceOrientation = ForceOrientation;
        properties.tensileCapacityReductionFactor = OverallRF;
        properties.pulloutReductionFactor = PulloutResistanceRF;
        properties.surfaceAreaFactor = SurfaceAreaFactor;
        properties.interfaceShearAngle = InterfaceShearAngle;
        properties.interfaceAdhesion = interfaceAdhesion;
        properties.faceAnchorage = Anchorage;
        SetProperties(properties);
    }

    /// <summary>
    /// Initialize compares this against zero, so Distributed must stay the first member.
    /// </summary>
    public enum ForceDistributionType
    {
        Distributed,
        Concentrated
    }

    /// <summary>
    /// InstallationDamageRF names the first three members; any member added here would fall to its
    /// default arm and receive the PS125mm factors.
    /// </summary>
    public enum ParticleSizeType
    {
        [LabelAttribute("< 2 mm")]
        PS2mm,
        [LabelAttribute("< 37.5 mm")]
        PS375mm,
        [LabelAttribute("< 75 mm")]
        PS75mm,
        [LabelAttribute("< 125 mm")]
        PS125mm
    }

    public enum REDesignLife
    {
        [LabelAttribute("120 years")]
        Year120
    }

    /// <summary>
    /// Each member needs entries in UltimateTensileStrength and InstallationDamageRF; a new member
    /// would get 2.0 from both.
    /// </summary>
    public enum REGridProduct
    {
        RE520,
        RE540,
        RE560,
        RE570,
        RE580
    }

    /// <summary>
    /// A member added here would get the C30 creep factor through the default arm of CreepRF.
    /// </summary>
    public enum Temperature
    {
        [LabelAttribute("10°C (Mild Climates)")]
        C10,
        [LabelAttribute("20°C (Warm Climates)")]
        C20,
        [LabelAttribute("30°C (Hot Climates)")]
        C30
    }
}
