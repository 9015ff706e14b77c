/*
 * Models a family of uniaxial geogrid reinforcements from fixed tables. The user picks a product,
 * soil classification, design life and a few options through labelled properties. Tensile capacity
 * comes from the product, creep reduction from product and design life, and damage reduction and
 * pullout coefficient from soil type; creep and damage are multiplied into the overall reduction
 * factor. Display properties format these through UnitDisplay, using the unit system captured at
 * construction. Initialize gathers the current settings and derived values into one
 * GeosyntheticCalculatedProperties and passes it to SetProperties, so it should run after the
 * inputs are set.
 */
using Ixtador;
using Ixtador.Slope.Reinforcement;
using System;

namespace Lanvizo;

[Label("Uniaxial (UX) Geogrids (Americas)")]
public class UXGrid : Geosynthetic {
    /// <summary>
    /// Read once in the constructor. Every unit-dependent display and Initialize use this stored
    /// value, so a later change of the document's unit setting does not reach an existing instance.
    /// </summary>
    private UnitSystem unitSystem;
    private UXGridProduct gridModel;
    private UXSoilType soilType;
    private double internalFrictionAngle;
    private double pulloutResistanceRF;
    private UXDesignLife designLife;
    private bool anchorage;
    private bool isFofSDependent;
    private ForceDistributionType forceDistribution;
    private double forceOrientation;
    private double interfaceAdhesion;
    /// <summary>
    /// Multiplied into OverallReductionFactor together with otherReductionFactor; at 1.0 each
    /// leaves the creep-times-damage product unchanged.
    /// </summary>
    private double additionalReductionFactor = 1.0;
    private double otherReductionFactor = 1.0;

    public enum ForceDistributionType {
        Distributed,
        Concentrated
    }


    public enum UXDesignLife {
        [Label("75 years")]
        Year75,

        [Label("100 years")]
        Year100
    }


    public enum UXGridProduct {
        UX1100,
        UX1400,
        UX1500,
        UX1600,
        UX1700,
        UX1800,
        UX1900
    }


    public enum UXSoilType {
        [Label("GW & GM Classification")]
        SoilA,

        [Label("SW & SM Classification")]
        SoilB,

        [Label("SC & ML Classification")]
        SoilC
    }

    /// <summary>
    /// Starts with axial force orientation, a zero friction angle and a pullout reduction factor of
    /// 1.0. The enum fields keep their first members: UX1100, SoilA, Year75 and Distributed.
    /// </summary>
    public UXGrid() {
        unitSystem = UnitDisplay.GetUnitSystem();
        ForceOrientation = 0.0;
        InternalFrictionAngle = 0.0;
        PulloutResistanceRF = 1.0;
    }

    [Label("Uniaxial (UX) Product")]
    public UXGridProduct GridModel {
        get {
            return gridModel;
        }
        set {
            gridModel = value;
        }
    }

    [Label("Soil Type Classification")]
    public UXSoilType SoilType {
        get {
            return soilType;
        }
        set {
            soilType = value;
        }
    }

    [Label("Internal Friction Angle of the Soil Structure (°)")]
    public double InternalFrictionAngle {
        get {
            return internalFrictionAngle;
        }
        set {
            internalFrictionAngle = value;
        }
    }

    [Label("Pullout Resistance Reduction Factor")]
    public double PulloutResistanceRF {
        get {
            return pulloutResistanceRF;
        }
        set {
            pulloutResistanceRF = value;
        }
    }

    [Label("Design Life")]
    public UXDesignLife DesignLife {
        get {
            return designLife;
        }
        set {
            designLife = value;
        }
    }

    [Label("Face Anchorage")]
    public bool Anchorage {
        get {
            return anchorage;
        }
        set {
            anchorage = value;
        }
    }

    [Label("F of S Dependent")]
    public bool IsFofSDependent {
        get {
            return isFofSDependent;
        }
        set {
            isFofSDependent = value;
        }
    }

    [Label("Force Distribution")]
    public ForceDistributionType ForceDistribution {
        get {
            return forceDistribution;
        }
        set {
            forceDistribution = value;
        }
    }

    [Label("Force Orientation (0 - Axial, 1 - Parallel to Slice Base)")]
    public double ForceOrientation {
        get {
            return forceOrientation;
        }
        set {
            forceOrientation = value;
        }
    }

    /// <summary>
    /// Chosen from soil type: SoilA gives 0.8, SoilB gives 0.75 and any other value gives 0.58.
    /// InterfaceShearAngle uses it to scale the tangent of the friction angle.
    /// </summary>
    [Label("Pullout Coefficient")]
    public double PulloutCoefficient {
        get {
            if (SoilType != UXSoilType.SoilA) {
                if (SoilType == UXSoilType.SoilB) {
                    return 0.75;
                }
                return 0.58;
            }
            return 0.8;
        }
    }

    /// <summary>
    /// Converts the friction angle to radians, scales its tangent by the pullout coefficient and
    /// converts the arctangent back to degrees. For example, 30° with SoilB gives atan(0.75 ×
    /// 0.5774) ≈ 23.41°, and a zero friction angle gives 0°.
    /// </summary>
    private double InterfaceShearAngle {
        get {
            double num = InternalFrictionAngle * Math.PI / 180.0;
            return Math.Atan(PulloutCoefficient * Math.Tan(num)) * 57.29577951308232;
        }
    }

    [Label("Interface Shear Angle (°)")]
    public string InterfaceShearAngleDisplay {
        get {
            return UnitDisplay.FormatValue(InterfaceShearAngle);
        }
    }

    /// <summary>
    /// Creep reduction factor looked up by design life and product. Year75 uses 2.56, 2.71 or 2.44,
    /// and any other design life uses the 2.58, 2.73 or 2.46 column. UX1100 through UX1700 share
    /// one value, and values outside the enum fall to 2.0.
    /// </summary>
    private double MaterialReductionFactorCreep {
        get {
            UXDesignLife designLife = DesignLife;
            if (designLife == UXDesignLife.Year75) {
                switch (GridModel) {
                    case UXGridProduct.UX1100:
                    case UXGridProduct.UX1400:
                    case UXGridProduct.UX1500:
                    case UXGridProduct.UX1600:
                    case UXGridProduct.UX1700:
                        return 2.56;
                    case UXGridProduct.UX1800:
                        return 2.71;
                    case UXGridProduct.UX1900:
                        return 2.44;
                    default:
                        return 2.0;
                }
            }
            switch (GridModel) {
                case UXGridProduct.UX1100:
                case UXGridProduct.UX1400:
                case UXGridProduct.UX1500:
                case UXGridProduct.UX1600:
                case UXGridProduct.UX1700:
                    return 2.58;
                case UXGridProduct.UX1800:
                    return 2.73;
                case UXGridProduct.UX1900:
                    return 2.46;
                default:
                    return 2.0;
            }
        }
    }

    /// <summary>
    /// Damage reduction factor by soil type: SoilA gives 1.25, SoilB gives 1.1 and anything else
    /// gives 1.05.
    /// </summary>
    private double MaterialReductionFactorDamage {
        get {
            UXSoilType soilType = SoilType;
            if (soilType != UXSoilType.SoilA) {
                if (SoilType == UXSoilType.SoilB) {
                    return 1.1;
                }
                return 1.05;
            }
            return 1.25;
        }
    }

    [Label("Tensile Capacity")]
    public string TensileCapacityDisplay {
        get {
            return UnitDisplay.FormatWithUnit(TensileCapacity, unitSystem);
        }
    }

    /// <summary>
    /// Unconverted capacity per product. ToDisplayUnits returns it unchanged for Metric, so the
    /// table is in the units shown with the kN/m suffix.
    /// </summary>
    private double TensileCapacity {
        get {
            return GridModel switch {
                UXGridProduct.UX1100 => 58.0,
                UXGridProduct.UX1400 => 70.0,
                UXGridProduct.UX1500 => 114.0,
                UXGridProduct.UX1600 => 144.0,
                UXGridProduct.UX1700 => 175.0,
                UXGridProduct.UX1800 => 210.0,
                UXGridProduct.UX1900 => 230.0,
                _ => 2.0,
            };
        }
    }

    /// <summary>
    /// Product of the reduction factors. For example, UX1800 with Year75 and SoilA gives 2.71 ×
    /// 1.25 = 3.3875. Every table value is positive, so FactoredTensileCapacity can divide by it.
    /// </summary>
    private double OverallReductionFactor {
        get {
            return MaterialReductionFactorCreep * MaterialReductionFactorDamage * additionalReductionFactor * otherReductionFactor;
        }
    }

    [Label("Overall Reduction Factor")]
    public string OverallRFDisplay {
        get {
            return UnitDisplay.FormatValue(OverallReductionFactor, 4u);
        }
    }

    /// <summary>
    /// Converts the capacity before dividing. For UX1500, Year100 and SoilB in Metric this is 114 /
    /// (2.58 × 1.1) ≈ 40.17. In Imperial the converted 114 × ≈68.52 ≈ 7811 is divided by the same
    /// 2.838.
    /// </summary>
    private double FactoredTensileCapacity {
        get {
            return UnitDisplay.ToDisplayUnits(TensileCapacity, unitSystem) / OverallReductionFactor;
        }
    }

    /// <summary>
    /// An asterisk follows the unit suffix when IsFofSDependent is set.
    /// </summary>
    [Label("Factored Tensile Capacity")]
    public string FactoredTensileCapacityDisplay {
        get {
            return UnitDisplay.FormatFactoredValue(FactoredTensileCapacity, IsFofSDependent, unitSystem);
        }
    }

    /// <summary>
    /// Uses the field's default number formatting rather than FormatValue, then adds the same unit
    /// suffix as the other capacity displays.
    /// </summary>
    [Label("Interface Adhesion")]
    public string InterfaceAdhesionDisplay {
        get {
            return interfaceAdhesion.ToString() + ((unitSystem == UnitSystem.Metric) ? " kN/m" : " lbs/ft");
        }
    }

    [Label("Surface Area Factor")]
    public double SurfaceAreaFactor => 2.0;

    /// <summary>
    /// Reads the current inputs and derived values at call time and hands them to the base class
    /// through SetProperties. Tensile capacity is passed in display units but unreduced, with the
    /// overall reduction factor passed separately. The interface shear angle is passed in degrees.
    /// </summary>
    public void Initialize() {
        GeosyntheticCalculatedProperties properties = default(GeosyntheticCalculatedProperties);
        properties.foSDependent = IsFofSDependent;
        // Only Distributed maps to DistributedLayout; every other value maps to
        // ConcentratedLayout.
        properties.integrationOption = ForceDistribution == ForceDistributionType.Distributed ? IntegrationOption.DistributedLayout : IntegrationOption.ConcentratedLayout;
        properties.tensileCapacity = UnitDisplay.ToDisplayUnits(TensileCapacity, unitSystem);
        properties.forceOrientation = ForceOrientation;
        properties.tensileCapacityReductionFactor = OverallReductionFactor;
        properties.pulloutReductionFactor = PulloutResistanceRF;
        properties.surfaceAreaFactor = SurfaceAreaFactor;
        properties.faceAnchorage = Anchorage;
        properties.interfaceShearAngle = InterfaceShearAngle;
        properties.interfaceAdhesion = interfaceAdhesion;
        SetProperties(properties);
    }
}
