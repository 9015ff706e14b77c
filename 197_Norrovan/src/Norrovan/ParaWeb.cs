/*
 * Models a ParaWeb geosynthetic reinforcement as a Geosynthetic subclass. Labelled input
 * properties hold the chosen product, fill, sheath, spacing and durability options, and read-only
 * properties recompute derived values from them on every read. Lookup tables turn product and
 * sheath into a tensile strength, and turn durability choices into partial factors whose product
 * is the overall reduction factor. Display properties format these values through UnitFormatter
 * for the unit system detected at construction. Initialize copies the current values into a
 * GeosyntheticCalculatedProperties object for SetProperties, so it must run after the inputs are
 * set, and later changes reach that object only through another call.
 */
using System;
using Ixtador.Slope;
using Ixtador.Slope.Reinforcement;

namespace Norrovan
{
    [Ixtador.Label("ParaWeb GeoGrid")]
    public class ParaWeb : Geosynthetic
    {
        /// <summary>
        /// Detected once in the constructor. It selects both the conversion of capacities and the
        /// unit text in every display string.
        /// </summary>
        Ixtador.UnitSystem reinforcementUnit;
        ParaWebProduct parawebModel;
        ParticleSizeType particleSize;
        CommonSoil soilType;
        double internalFrictionAngle;
        double resRF;
        SheathType sheath;
        double horizontalSpacing;
        CommonAnalysis analysis;
        CommonTemperature temperature;
        CommonDesignLife designLife;
        CommonPHOption ph;
        bool isFofSDependent;
        ForceDistributionType forceDistribution;
        double forceOrientation;
        double interfaceAdhesion;
        /// <summary>
        /// Multiplied into reductionFactor. At its initial value of 1 it leaves the product
        /// unchanged.
        /// </summary>
        double additionalReductionFactor = 1;

        /// <summary>
        /// Defaults keep the derived values finite. A friction angle of 0 gives an interface shear
        /// angle of 0, and a spacing of 1 means TensileCapacity equals TensileStrength. A spacing
        /// of 0 would make that division yield infinity.
        /// </summary>
        public ParaWeb()
        {
            reinforcementUnit = UnitFormatter.DetectUnitSystem();
            InternalFrictionAngle = 0;
            ResRF = 1;
            HorizontalSpacing = 1;
            ForceOrientation = 0;
        }

        #region "Inputs"

        [Ixtador.Label("ParaWeb Product")]
        public ParaWebProduct ParaWebModel
        {
            get
            {
                return parawebModel;
            }

            set
            {
                parawebModel = value;
            }
        }

        [Ixtador.Label("D50 Particle Size")]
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

        [Ixtador.Label("Fill Material")]
        public CommonSoil SoilType
        {
            get
            {
                return soilType;
            }

            set
            {
                soilType = value;
            }
        }

        [Ixtador.Label("Internal Friction Angle of the Soil Structure (°)")]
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

        /// <summary>
        /// Depends only on SoilType, with silt and sand sharing 0.7. The coefficient scales
        /// tan(phi) in interfaceShearAngle, so finer fills give a lower shear angle.
        /// </summary>
        [Ixtador.Label("Pullout Coefficient")]
        public double PulloutCoefficient
        {
            get
            {
                switch (SoilType)
                {
                    case CommonSoil.Clay: return 0.4;
                    case CommonSoil.Gravel: return 0.9;
                    case CommonSoil.Silt:
                    case CommonSoil.Sand: return 0.7;
                    default: return 2;
                }
            }
        }

        [Ixtador.Label("Interface Shear Angle (°)")]
        public string InterfaceShearAngleDisplay
        {
            // Read-only text with a precision of 2. The value itself goes to the solver
            // unformatted through Initialize.
            get => UnitFormatter.FormatWithPrecision(interfaceShearAngle, 2);
        }

        /// <summary>
        /// Returns atan(coefficient × tan(phi)) in degrees. For example, with phi 30° and sand, tan
        /// 30° ≈ 0.5774, × 0.7 ≈ 0.4041, atan ≈ 22.0°. For clay the same angle gives about 13.0°.
        /// </summary>
        double interfaceShearAngle
        {
            get
            {
                // Math.Tan and Math.Atan work in radians, so the angle is converted in and the
                // result converted back out.
                double phi = InternalFrictionAngle * Math.PI / 180.0;

                return Math.Atan(PulloutCoefficient * Math.Tan(phi)) * 180.0 / Math.PI;
            }
        }

        /// <summary>
        /// Passed to the solver unchanged as the pullout reduction factor. It does not enter
        /// reductionFactor, which only scales tensile capacity.
        /// </summary>
        [Ixtador.Label("Pullout Resistance Reduction Factor")]
        public double ResRF
        {
            get
            {
                return resRF;
            }

            set
            {
                resRF = value;
            }
        }

        [Ixtador.Label("Sheath Type")]
        public SheathType Sheath
        {
            get
            {
                return sheath;
            }

            set
            {
                sheath = value;
            }
        }

        /// <summary>
        /// Divides TensileStrength, so halving the spacing doubles TensileCapacity.
        /// </summary>
        [Ixtador.Label("Horizontal Spacing (m)")]
        public double HorizontalSpacing
        {
            get
            {
                return horizontalSpacing;
            }

            set
            {
                horizontalSpacing = value;
            }
        }

        [Ixtador.Label("Analysis")]
        public CommonAnalysis Analysis
        {
            get
            {
                return analysis;
            }

            set
            {
                analysis = value;
            }
        }

        [Ixtador.Label("Temperature")]
        public CommonTemperature Temperature
        {
            get
            {
                return temperature;
            }

            set
            {
                temperature = value;
            } 
        }

        [Ixtador.Label("Design Life")]
        public CommonDesignLife DesignLife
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

        [Ixtador.Label("pH")]
        public CommonPHOption PH
        {
            get
            {
                return ph;
            }

            set
            {
                ph = value;
            }
        }

        /// <summary>
        /// Fixed at true, so Initialize always reports face anchorage.
        /// </summary>
        [Ixtador.Label("Face Anchorage")]
        public bool Anchorage
        {
            get { return true; }
        }
        #endregion

        #region "Common Properties"

        /// <summary>
        /// Per-strand strength by product, with the 2E sheath picked against every other sheath
        /// value. Some products list the same number for both sheaths (PW27 is 27.14 either way).
        /// Others differ, such as PW100 at 100.54 with 2E and 112.5 otherwise.
        /// </summary>
        double TensileStrength
        {
            get
            {
                switch (ParaWebModel)
                {
                    case ParaWebProduct.PW100: return (Sheath == SheathType.Sheath2E ? 100.54 : 112.5);
                    case ParaWebProduct.PW27: return (Sheath == SheathType.Sheath2E ? 27.14 : 27.14);
                    case ParaWebProduct.PW30: return (Sheath == SheathType.Sheath2E ? 30.16 : 33.75);
                    case ParaWebProduct.PW36: return (Sheath == SheathType.Sheath2E ? 36.18 : 36.18);
                    case ParaWebProduct.PW375: return (Sheath == SheathType.Sheath2E ? 37.7 : 37.7);
                    case ParaWebProduct.PW40: return (Sheath == SheathType.Sheath2E ? 40.2 : 45);
                    case ParaWebProduct.PW45: return (Sheath == SheathType.Sheath2E ? 45.22 : 45.22);
                    case ParaWebProduct.PW50: return (Sheath == SheathType.Sheath2E ? 50.27 : 56.25);
                    case ParaWebProduct.PW54: return (Sheath == SheathType.Sheath2E ? 54.27 : 54.27);
                    case ParaWebProduct.PW63: return (Sheath == SheathType.Sheath2E ? 63.31 : 63.31);
                    case ParaWebProduct.PW70: return (Sheath == SheathType.Sheath2E ? 70.38 : 78.78);
                    case ParaWebProduct.PW75: return (Sheath == SheathType.Sheath2E ? 75.4 : 84.35);
                    default: return 2;
                }
            }
        }

        [Ixtador.Label("Tensile Capacity")]
        public string TensileCapacityDisplay
        {
            get => UnitFormatter.FormatWithUnitSuffix(TensileCapacity, reinforcementUnit);
        }

        /// <summary>
        /// Strength per unit of horizontal spacing. For example, PW50 with a 2E sheath is 50.27 at
        /// spacing 1, and 100.54 at spacing 0.5.
        /// </summary>
        double TensileCapacity
        {
            get
            {
                return TensileStrength / HorizontalSpacing;
            }
        }

        double RTempInstallation
        {
            get
            {
                if (Analysis != CommonAnalysis.Static) return 1;

                if (Temperature == CommonTemperature.C20)
                {
                    switch (DesignLife)
                    {
                        case CommonDesignLife.Year2: return 1.29;
                        case CommonDesignLife.Year60: return 1.37;
                        case CommonDesignLife.Year120: return 1.38;
                        default: return 2;
                    }
                }

                switch (DesignLife)
                {
                    case CommonDesignLife.Year2: return 1.33;
                    case CommonDesignLife.Year60: return 1.41;
                    case CommonDesignLife.Year120: return 1.43;
                    default: return 2;
                }
            }
        }

        /// <summary>
        /// Looks up the pH factor by design life, then by pH band. In each table the value never
        /// falls as the band or the design life rises, and the final else of each table serves
        /// Year120.
        /// </summary>
        double RPH
        {
            get
            {
                if (Temperature == CommonTemperature.C20)
                {
                    if (DesignLife == CommonDesignLife.Year2)
                    {
                        switch (PH)
                        {
                            case CommonPHOption.PH4To9:
                            case CommonPHOption.PH91To95: return 1;
                            case CommonPHOption.PH96To11: return 1.01;
                            default: return 2;
                        }
                    }
                    else if (DesignLife == CommonDesignLife.Year60)
                    {
                        switch (PH)
                        {
                            case CommonPHOption.PH4To9: return 1.02;
                            case CommonPHOption.PH91To95: return 1.03;
                            case CommonPHOption.PH96To11: return 1.07;
                            default: return 2;
                        }
                    }
                    else
                    {
                        switch (PH)
                        {
                            case CommonPHOption.PH4To9: return 1.03;
                            case CommonPHOption.PH91To95: return 1.05;
                            case CommonPHOption.PH96To11: return 1.11;
                            default: return 2;
                        }
                    }
                }

                // Second table. For every design life and band, its values are at least those of
                // the first table. For example, 120 years at pH 9.6–11 gives 1.25 here against
                // 1.11 there.
                if (DesignLife == CommonDesignLife.Year2)
                {
                    switch (PH)
                    {
                        case CommonPHOption.PH4To9:
                        case CommonPHOption.PH91To95: return 1.01;
                        case CommonPHOption.PH96To11: return 1.02;
                        default: return 2;
                    }
                }
                else if (DesignLife == CommonDesignLife.Year60)
                {
                    switch (PH)
                    {
                        case CommonPHOption.PH4To9: return 1.06;
                        case CommonPHOption.PH91To95: return 1.10;
                        case CommonPHOption.PH96To11: return 1.14;
                        default: return 2;
                    }
                }
                else
                {
                    switch (PH)
                    {
                        case CommonPHOption.PH4To9: return 1.15;
                        case CommonPHOption.PH91To95: return 1.17;
                        case CommonPHOption.PH96To11: return 1.25;
                        default: return 2;
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the factor from the D50 particle-size group, then the product. Silty and
        /// concrete sand give 1.05 for all products but PW27, which gives 1.1. Coarse gravel gives
        /// 1.05 for PW50 and the heavier grades and 1.1 for the lighter ones. The final else covers
        /// MistoGranular.
        /// </summary>
        double RBIF
        {
            get
            {
                if (ParticleSize == ParticleSizeType.SiltySand || ParticleSize == ParticleSizeType.ConcreteSand)
                {
                    switch (ParaWebModel)
                    {
                        case ParaWebProduct.PW30:
                        case ParaWebProduct.PW40:
                        case ParaWebProduct.PW50:
                        case ParaWebProduct.PW70:
                        case ParaWebProduct.PW75:
                        case ParaWebProduct.PW100:
                        case ParaWebProduct.PW36:
                        case ParaWebProduct.PW375:
                        case ParaWebProduct.PW45:
                        case ParaWebProduct.PW54:
                        case ParaWebProduct.PW63: return 1.05;
                        case ParaWebProduct.PW27: return 1.1;
                        default: return 2;
                    }
                }

                else if (ParticleSize == ParticleSizeType.CoarseGravel)
                {
                    switch (ParaWebModel)
                    {
                        case ParaWebProduct.PW50:
                        case ParaWebProduct.PW70:
                        case ParaWebProduct.PW75:
                        case ParaWebProduct.PW100:
                        case ParaWebProduct.PW54:
                        case ParaWebProduct.PW63: return 1.05;
                        case ParaWebProduct.PW30:
                        case ParaWebProduct.PW40:
                        case ParaWebProduct.PW27:
                        case ParaWebProduct.PW36:
                        case ParaWebProduct.PW375:
                        case ParaWebProduct.PW45: return 1.1;
                        default: return 2;
                    }
                }

                else
                {
                    switch (ParaWebModel)
                    {
                        case ParaWebProduct.PW50:
                        case ParaWebProduct.PW70: return 1.05;
                        case ParaWebProduct.PW100:
                        case ParaWebProduct.PW63: return 1.06;
                        case ParaWebProduct.PW27:
                        case ParaWebProduct.PW36:
                        case ParaWebProduct.PW375: return 1.1;
                        case ParaWebProduct.PW30:
                        case ParaWebProduct.PW40: return 1.07;
                        case ParaWebProduct.PW75:
                        case ParaWebProduct.PW45:
                        case ParaWebProduct.PW54: return 1.08;
                        default: return 2;
                    }
                }
            }
        }

        /// <summary>
        /// Only Year60 and Year120 add creep. Year2 falls to the last branch and contributes 1.
        /// </summary>
        double RCreep
        {
            get
            {
                if (DesignLife == CommonDesignLife.Year60) return 1.02;
                else if (DesignLife == CommonDesignLife.Year120) return 1.05;
                else return 1;
            }
        }

        /// <summary>
        /// Product of the partial factors, recomputed on each read. For example, with factors of
        /// 1.41, 1.06, 1.05 and 1.02 and the additional factor at 1, the product is about 1.6007,
        /// which is how OverallRFDisplay shows it at precision 4.
        /// </summary>
        double reductionFactor
        {
            get
            {
                return RTempInstallation * additionalReductionFactor * RPH * RBIF * RCreep;
            }
        }

        [Ixtador.Label("Overall Reduction Factor")]
        public string OverallRFDisplay
        {
            get => UnitFormatter.FormatWithPrecision(reductionFactor, 4);
        }

        /// <summary>
        /// Converts the capacity first, then divides. For example, 50.27 over a factor of 1.6007 is
        /// about 31.4 before conversion to the detected unit system.
        /// </summary>
        double factoredTensileCapacity
        {
            get
            {
                return UnitFormatter.ConvertForSystem(TensileCapacity, reinforcementUnit) / reductionFactor;
            }
        }

        [Ixtador.Label("Factored Tensile Capacity")]
        public string FactoredTensileCapacityDisplay
        {
            get
            {
                // The F of S flag goes to the formatter together with the value, so the same
                // capacity can be labelled differently when it depends on the factor of safety.
                return UnitFormatter.FormatLabel(factoredTensileCapacity, IsFofSDependent, reinforcementUnit);
            }
        }

        [Ixtador.Label("F of S Dependent")]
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

        [Ixtador.Label("Force Distribution")]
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

        [Ixtador.Label("Force Orientation (0 - Axial, 1 - Parallel to Slice Base)")]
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

        [Ixtador.Label("Interface Adhesion")]
        public string InterfaceAdhesionDisplay
        {
            // Shows the raw stored value with a unit suffix only. The default UnitSystem value
            // reads as kPa, and any other value reads as psf.
            get => interfaceAdhesion + (reinforcementUnit == default(Ixtador.UnitSystem) ? " kPa" : " psf");
        }

        [Ixtador.Label("Surface Area Factor")]
        public double SurfaceAreaFactor
        {
            get
            {
                return 2;
            }
        }


        /// <summary>
        /// Reads every input at the moment of the call and copies the results into a new properties
        /// object before SetProperties.
        /// </summary>
        public void Initialize()
        {
            GeosyntheticCalculatedProperties calculatedProperties = new GeosyntheticCalculatedProperties();

            calculatedProperties.foSDependent = IsFofSDependent;
            // Any distribution other than Distributed maps to Concentrated integration.
            calculatedProperties.integrationOption = (ForceDistribution == ForceDistributionType.Distributed ? IntegrationOption.Distributed : IntegrationOption.Concentrated);
            calculatedProperties.pulloutReductionFactor = ResRF;
            // The solver receives the converted but unfactored capacity together with the
            // reduction factor, rather than factoredTensileCapacity.
            calculatedProperties.tensileCapacityReductionFactor = reductionFactor;
            calculatedProperties.tensileCapacity = UnitFormatter.ConvertForSystem(TensileCapacity, reinforcementUnit);
            calculatedProperties.forceOrientation = ForceOrientation;
            // Sent in degrees, as interfaceShearAngle returns it, not in the radians used inside
            // that getter.
            calculatedProperties.interfaceShearAngle = interfaceShearAngle;
            calculatedProperties.interfaceAdhesion = interfaceAdhesion;
            calculatedProperties.surfaceAreaFactor = SurfaceAreaFactor;
            calculatedProperties.faceAnchorage = Anchorage;

            SetProperties(calculatedProperties);
        }


        #endregion

        #region Enum
        /// <summary>
        /// Declaration order differs from strength order (PW27 follows PW100), so code compares
        /// members by name rather than by their numeric values.
        /// </summary>
        public enum ParaWebProduct
        {
            [Ixtador.Label("ParaWeb 30")]
            PW30,
            [Ixtador.Label("ParaWeb 40")]
            PW40,
            [Ixtador.Label("ParaWeb 50")]
            PW50,
            [Ixtador.Label("ParaWeb 70")]
            PW70,
            [Ixtador.Label("ParaWeb 75")]
            PW75,
            [Ixtador.Label("ParaWeb 100")]
            PW100,
            [Ixtador.Label("ParaWeb 27")]
            PW27,
            [Ixtador.Label("ParaWeb 36")]
            PW36,
            [Ixtador.Label("ParaWeb 37.5")]
            PW375,
            [Ixtador.Label("ParaWeb 45")]
            PW45,
            [Ixtador.Label("ParaWeb 54")]
            PW54,
            [Ixtador.Label("ParaWeb 63")]
            PW63,
        }

        public enum SheathType
        {
            [Ixtador.Label("2E/2D or ME/MD")]
            Sheath2E,
            [Ixtador.Label("2S or MS")]
            Sheath2S
        }

        /// <summary>
        /// Only SiltySand, ConcreteSand and CoarseGravel have their own RBIF branch, and
        /// MistoGranular uses the general table.
        /// </summary>
        public enum ParticleSizeType
        {
            [Ixtador.Label("<0.1mm (Silty Sand)")]
            SiltySand,
            [Ixtador.Label("<1.0 mm (Concrete Sand)")]
            ConcreteSand,
            [Ixtador.Label("<15 mm (Coarse Gravel)")]
            CoarseGravel,
            [Ixtador.Label(">15mm (Misto Granular)")]
            MistoGranular,
        }
        #endregion
    }
}
