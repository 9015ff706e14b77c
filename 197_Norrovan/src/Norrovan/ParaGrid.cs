/*
 * Models a geogrid reinforcement for slope stability analysis. The user picks a product, fill,
 * particle size, analysis type, temperature, design life and pH, and the class turns these choices
 * into an interface shear angle, a catalogue tensile capacity and a combined tensile reduction
 * factor. The capacity comes from the product choice alone. The reduction factor is the product of
 * four table lookups (FFA, FCR, FID, FLW) keyed on the other selections. The public string
 * properties only format these derived numbers in the unit system fixed at construction, and
 * Initialize recomputes every derived value from the current inputs and hands them to the base
 * class through SetProperties.
 */
using System;
using System.Threading.Tasks;
using Ixtador;
using Ixtador.Slope.Reinforcement;

namespace Norrovan
{
    [LabelAttribute("ParaGrid/ParaDrain GeoGrid")]
    public class ParaGrid : Geosynthetic
    {
        /// <summary>
        /// Unit system captured once in the constructor; TensileCapacityDisplay,
        /// FactoredTensileCapacity, InterfaceAdhesionDisplay and Initialize all read this field
        /// rather than detecting the system again.
        /// </summary>
        UnitSystem units;
        ParaGridProduct paraGridModel;
        ParticleSizeType particleSize;
        CommonSoil soilType;
        double internalFrictionAngle;
        double resrf;
        CommonAnalysis analysis;
        CommonTemperature temperature;
        ParaGridDesignLife designLife;
        CommonPHOption ph;
        bool anchorage;
        bool fOSDependent;
        ForceDistributionType forceDistribution;
        double forceOrientation;
        double interfaceAdhesion;
        /// <summary>
        /// Multiplies into TensileReductionFactor; at its initial value of 1 it leaves the product
        /// unchanged, and nothing in this class assigns it another value.
        /// </summary>
        double additionalReductionFactor = 1;

        public ParaGrid()
        {
            // The result of DetectUnitSystem is kept for the instance's whole life, since units
            // has no setter and no other member writes it.
            units = UnitFormatter.DetectUnitSystem();
            InternalFrictionAngle = 0;
            ForceOrientation = 0;
            // ResRF starts at 1 and the friction angle at 0, so an untouched instance reports a 0°
            // interface shear angle, because atan(coefficient × tan 0) is 0 whatever the fill.
            ResRF = 1;
        }

        /// <summary>
        /// Members are declared in ascending capacity order, and both TensileCapacity and FID name
        /// every member explicitly in their switches.
        /// </summary>
        public enum ParaGridProduct
        {
            [LabelAttribute("ParaGrid 30")] PG30,
            [LabelAttribute("ParaGrid 40")] PG40,
            [LabelAttribute("ParaGrid 50")] PG50,
            [LabelAttribute("ParaGrid 65")] PG65,
            [LabelAttribute("ParaGrid 80")] PG80,
            [LabelAttribute("ParaGrid 90")] PG90,
            [LabelAttribute("ParaGrid 100")] PG100,
            [LabelAttribute("ParaGrid 110")] PG110,
            [LabelAttribute("ParaGrid 120")] PG120,
            [LabelAttribute("ParaGrid 135")] PG135,
            [LabelAttribute("ParaGrid 150")] PG150,
            [LabelAttribute("ParaGrid 160")] PG160,
            [LabelAttribute("ParaGrid 175")] PG175,
            [LabelAttribute("ParaGrid 200")] PG200
        }

        public enum ParticleSizeType
        {
            [LabelAttribute("0.15 mm (Silty Sand)")] SiltySand,
            [LabelAttribute("0.70 mm (Concrete Sand)")] ConcreteSand,
            [LabelAttribute("13 mm (Coarse Gravel)")] CoarseGravel
        }

        public enum ParaGridDesignLife
        {
            [LabelAttribute("60 years")] Year60,
            [LabelAttribute("120 years")] Year120
        }

        /// <summary>
        /// Geogrid model
        /// </summary>
        [LabelAttribute("ParaGrid/ParaDrain Product")]
        public ParaGridProduct ParaGridModel { get => paraGridModel; set => paraGridModel = value; }

        /// <summary>
        /// D50 - Median particle size of the fill material interacting with a fabric filter
        /// </summary>
        [LabelAttribute("D50 Particle Size")]
        public ParticleSizeType ParticleSize { get => particleSize; set => particleSize = value; }

        /// <summary>
        /// The fill material in contact with the geogrid
        /// </summary>
        [LabelAttribute("Fill Material")]
        public CommonSoil SoilType { get => soilType; set => soilType = value; }

        /// <summary>
        /// Internal friction angle of the soil
        /// </summary>
        [LabelAttribute("Internal Friction Angle of the Soil Structure (°)")]
        public double InternalFrictionAngle { get => internalFrictionAngle; set => internalFrictionAngle = value; }

        /// <summary>
        /// Geotextile Pullout Coefficient
        /// </summary>
        [LabelAttribute("Pullout Coefficient")]
        public double PulloutCoefficient
        {
            get
            {
                // Maps the fill to the coefficient that InterfaceShearAngle uses to scale the
                // soil's friction: clay gives 0.4, silt 0.7, and sand and gravel share 0.9.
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
                        return 2;
                }


            }
        }


        double InterfaceShearAngle
        {
            get
            {
                // Degrees are converted to radians for Math.Tan, the tangent is scaled by the
                // pullout coefficient, and the radian result of Math.Atan is converted back to
                // degrees. For 30° in sand, tan 30° = 0.5774, times 0.9 gives 0.5196, and atan
                // gives about 27.46°; with clay's 0.4 the same friction gives about 13.0°.
                double Fi = InternalFrictionAngle * Math.PI / 180;
                return Math.Atan(PulloutCoefficient * Math.Tan(Fi)) * (180 / Math.PI);
            }
        }

        /// <summary>
        /// Interface shear angle in degrees
        /// </summary>
        [LabelAttribute("Interface Shear Angle (°)")]
        public string InterfaceShearAngleDisplay => UnitFormatter.FormatWithPrecision(InterfaceShearAngle, 2);

        /// <summary>
        /// Resistance reduction factor
        /// </summary>
        [LabelAttribute("Pullout Resistance Reduction Factor")]
        public double ResRF { get => resrf; set => resrf = value; }

        /// <summary>
        /// Design analysis
        /// </summary>
        [LabelAttribute("Analysis")]
        public CommonAnalysis Analysis { get => analysis; set => analysis = value; }

        /// <summary>
        /// Temerature
        /// </summary>
        [LabelAttribute("Temperature")]
        public CommonTemperature Temperature { get => temperature; set => temperature = value; }

        /// <summary>
        /// Design life
        /// </summary>
        [LabelAttribute("Design Life")]
        public ParaGridDesignLife DesignLife { get => designLife; set => designLife = value; }

        /// <summary>
        /// pH
        /// </summary>
        [LabelAttribute("pH")]
        public CommonPHOption PH { get => ph; set => ph = value; }

        /// <summary>
        /// Anchorage at the face of the wall
        /// </summary>
        [LabelAttribute("Face Anchorage")]
        public bool Anchorage { get => anchorage; set => anchorage = value; }

        /// <summary>
        /// Tensile Capacity
        /// </summary>
        [LabelAttribute("Tensile Capacity")]
        public string TensileCapacityDisplay => UnitFormatter.FormatWithUnitSuffix(TensileCapacity, units);

        /// <summary>
        /// Catalogue strength as a bare number equal to the product's numeral, so PG135 gives 135.
        /// It carries no unit here; the display formatter, FactoredTensileCapacity and Initialize
        /// each pass it through UnitFormatter with the stored unit system.
        /// </summary>
        double TensileCapacity
        {
            get
            {

                switch (ParaGridModel)
                {
                    case ParaGridProduct.PG30: return 30;
                    case ParaGridProduct.PG40: return 40;
                    case ParaGridProduct.PG50: return 50;
                    case ParaGridProduct.PG65: return 65;
                    case ParaGridProduct.PG80: return 80;
                    case ParaGridProduct.PG90: return 90;
                    case ParaGridProduct.PG100: return 100;
                    case ParaGridProduct.PG110: return 110;
                    case ParaGridProduct.PG120: return 120;
                    case ParaGridProduct.PG135: return 135;
                    case ParaGridProduct.PG150: return 150;
                    case ParaGridProduct.PG160: return 160;
                    case ParaGridProduct.PG175: return 175;
                    case ParaGridProduct.PG200: return 200;
                    default: return 2;
                }
            }
        }

        #region Reduction Factors

        /// <summary>
        /// Factor driven by analysis type. Walls use 1, embankment construction picks from a
        /// temperature-by-design-life table, and any other analysis falls through to the final
        /// return of 1.
        /// </summary>
        double FFA
        {
            get
            {
                if (Analysis == CommonAnalysis.Wall) return 1;

                if (Analysis == CommonAnalysis.ConstructionOfEmbankments)
                {
                    // Under 25 degrees the factor is 1.37 for 60 years and 1.38 for 120. The
                    // warmer branch raises both, to 1.41 and 1.43. The switches read the
                    // designLife field directly, which holds the same value as the DesignLife
                    // property.
                    if (Temperature == CommonTemperature.Under25)
                    {
                        switch (designLife)
                        {
                            case ParaGridDesignLife.Year60:
                                return 1.37;
                            case ParaGridDesignLife.Year120:
                                return 1.38;
                            default:
                                return 2;
                        }
                    }
                    else
                    {
                        switch (designLife)
                        {
                            case ParaGridDesignLife.Year60:
                                return 1.41;
                            case ParaGridDesignLife.Year120:
                                return 1.43;
                            default:
                                return 2;
                        }
                    }
                }

                return 1;
            }
        }

        /// <summary>
        /// Three-level lookup: temperature first, then design life, then pH. Within each
        /// temperature the Year60 case returns early, so any other design life, which with this
        /// enum means 120 years, uses the table after it. Values rise with pH, longer life and the
        /// warmer branch, from 1.02 (under 25, 60 years, pH 4 to 9) up to 1.25 (warmer, 120 years,
        /// pH 9.6 to 11).
        /// </summary>
        double FCR
        {
            get
            {
                if (Temperature == CommonTemperature.Under25)
                {
                    if (DesignLife == ParaGridDesignLife.Year60)
                    {
                        switch (PH)
                        {
                            case CommonPHOption.PH4To9:
                                return 1.02;
                            case CommonPHOption.PH91To95:
                                return 1.03;
                            case CommonPHOption.PH96To11:
                                return 1.07;
                            default:
                                return 2;
                        }
                    }

                    // Reached only under 25 degrees with a design life other than 60 years.
                    switch (PH)
                    {
                        case CommonPHOption.PH4To9:
                            return 1.03;
                        case CommonPHOption.PH91To95:
                            return 1.05;
                        case CommonPHOption.PH96To11:
                            return 1.12;
                        default:
                            return 2;
                    }
                }

                // From here on the temperature is anything other than Under25.
                if (DesignLife == ParaGridDesignLife.Year60)
                {
                    switch (PH)
                    {
                        case CommonPHOption.PH4To9:
                            return 1.06;
                        case CommonPHOption.PH91To95:
                            return 1.10;
                        case CommonPHOption.PH96To11:
                            return 1.14;
                        default:
                            return 2;
                    }
                }

                // Warmer temperature with a design life other than 60 years.
                switch (PH)
                {
                    case CommonPHOption.PH4To9:
                        return 1.15;
                    case CommonPHOption.PH91To95:
                        return 1.17;
                    case CommonPHOption.PH96To11:
                        return 1.25;
                    default:
                        return 2;
                }
            }
        }

        /// <summary>
        /// Factor chosen by particle size and then by product. PG30 and PG40 take the highest value
        /// for every size, and larger products take lower ones. Silty sand uses a single value from
        /// PG50 upward, while concrete sand and coarse gravel split again at PG150, giving that top
        /// group the lowest value.
        /// </summary>
        double FID
        {
            get
            {
                if (ParticleSize == ParticleSizeType.SiltySand)
                {
                    switch (ParaGridModel)
                    {
                        case ParaGridProduct.PG30:
                        case ParaGridProduct.PG40:
                            return 1.04;
                        case ParaGridProduct.PG50:
                        case ParaGridProduct.PG65:
                        case ParaGridProduct.PG80:
                        case ParaGridProduct.PG90:
                        case ParaGridProduct.PG100:
                        case ParaGridProduct.PG110:
                        case ParaGridProduct.PG120:
                        case ParaGridProduct.PG135:
                        case ParaGridProduct.PG150:
                        case ParaGridProduct.PG160:
                        case ParaGridProduct.PG175:
                        case ParaGridProduct.PG200:
                            return 1.01;
                        default:
                            return 2;
                    }
                }
                else if (ParticleSize == ParticleSizeType.ConcreteSand)
                {
                    switch (ParaGridModel)
                    {
                        case ParaGridProduct.PG30:
                        case ParaGridProduct.PG40:
                            return 1.08;
                        case ParaGridProduct.PG50:
                        case ParaGridProduct.PG65:
                        case ParaGridProduct.PG80:
                        case ParaGridProduct.PG90:
                        case ParaGridProduct.PG100:
                        case ParaGridProduct.PG110:
                        case ParaGridProduct.PG120:
                        case ParaGridProduct.PG135:
                            return 1.02;
                        case ParaGridProduct.PG150:
                        case ParaGridProduct.PG160:
                        case ParaGridProduct.PG175:
                        case ParaGridProduct.PG200:
                            return 1.01;
                        default:
                            return 2;
                    }
                }
                else
                {
                    // This branch covers every particle size other than the two tested above,
                    // which with this enum is coarse gravel; finer fill gives smaller factors
                    // throughout.
                    switch (ParaGridModel)
                    {
                        case ParaGridProduct.PG30:
                        case ParaGridProduct.PG40:
                            return 1.10;
                        case ParaGridProduct.PG50:
                        case ParaGridProduct.PG65:
                        case ParaGridProduct.PG80:
                        case ParaGridProduct.PG90:
                        case ParaGridProduct.PG100:
                        case ParaGridProduct.PG110:
                        case ParaGridProduct.PG120:
                        case ParaGridProduct.PG135:
                            return 1.03;
                        case ParaGridProduct.PG150:
                        case ParaGridProduct.PG160:
                        case ParaGridProduct.PG175:
                        case ParaGridProduct.PG200:
                            return 1.02;
                        default:
                            return 2;
                    }
                }

            }
        }

        /// <summary>
        /// Two-way choice: 60 years gives 1.02, and any other design life gives 1.05.
        /// </summary>
        private double FLW => DesignLife == ParaGridDesignLife.Year60 ? 1.02 : 1.05;

        #endregion

        /// <summary>
        /// Combined factor is the plain product of the individual factors. For example, embankment,
        /// under 25, 60 years, pH 4 to 9, silty sand and PG30 give 1.37 × 1 × 1.02 × 1.04 × 1.02 ≈
        /// 1.4824. A wall analysis with the same inputs drops FFA to 1 and gives about 1.0820.
        /// </summary>
        double TensileReductionFactor => FFA * additionalReductionFactor * FCR * FID * FLW;

        /// <summary>
        /// Tensile capacity overall reduction factors
        /// </summary>
        [LabelAttribute("Overall Reduction Factor")]
        public string OverallRFDisplay => UnitFormatter.FormatWithPrecision(TensileReductionFactor, 4);

        /// <summary>
        /// Divides the unit-converted catalogue capacity by the combined factor; a converted 100
        /// with the 1.4824 factor above gives about 67.46. Every factor in the tables here is at
        /// least 1, so the result never exceeds the converted capacity.
        /// </summary>
        double FactoredTensileCapacity => UnitFormatter.ConvertForSystem(TensileCapacity, units) / TensileReductionFactor;

        /// <summary>
        /// Factored tensile capacity
        /// </summary>
        [LabelAttribute("Factored Tensile Capacity")]
        public string FactoredTensileCapacityDisplay => UnitFormatter.FormatLabel(FactoredTensileCapacity, IsFofSDependent, units);

        /// <summary>
        /// F of S dependent.
        /// </summary>
        [LabelAttribute("F of S Dependent")]
        public bool IsFofSDependent { get => fOSDependent; set => fOSDependent = value; }

        /// <summary>
        /// Force distribulation.
        /// </summary>
        [LabelAttribute("Force Distribution")]
        public ForceDistributionType ForceDistribution { get => forceDistribution; set => forceDistribution = value; }

        /// <summary>
        /// Orientation of the reinforcement forces.
        /// </summary>
        [LabelAttribute("Force Orientation (0 - Axial, 1 - Parallel to Slice Base)")]
        public double ForceOrientation { get => forceOrientation; set => forceOrientation = value; }

        /// <summary>
        /// Intrinsic adhesion.
        /// </summary>
        [LabelAttribute("Interface Adhesion")]
        public string InterfaceAdhesionDisplay => interfaceAdhesion.ToString() + (units == UnitSystem.US ? "psf" : "kN/m2");

        /// <summary>
        /// Surface area factor
        /// </summary>
        [LabelAttribute("Surface Area Factor")]
        public double SurfaceAreaFactor => 2;

        /// <summary>
        /// Called before slope stability calculations are launched.
        /// </summary>
        public void Initialize()
        {
            // A new properties object is filled on each call, so its values reflect the inputs as
            // they stand when Initialize runs. Edits made afterwards are not in this object.
            GeosyntheticCalculatedProperties acceptedProperties =
                new GeosyntheticCalculatedProperties();

            acceptedProperties.foSDependent = IsFofSDependent;
            // Only ForceDistributionType.Integrated maps to IntegrationOption.Integrated; any
            // other value becomes NotIntegrated.
            acceptedProperties.integrationOption = ForceDistribution == ForceDistributionType.Integrated ? IntegrationOption.Integrated : IntegrationOption.NotIntegrated;
            acceptedProperties.interfaceAdhesion = interfaceAdhesion;
            acceptedProperties.faceAnchorage = Anchorage;
            acceptedProperties.interfaceShearAngle = InterfaceShearAngle;
            // Capacity is passed converted but unreduced. The reduction goes separately in
            // tensileCapacityReductionFactor, the same split of capacity and factor that
            // FactoredTensileCapacity combines by division for display.
            acceptedProperties.tensileCapacity = UnitFormatter.ConvertForSystem(TensileCapacity, units);

            acceptedProperties.forceOrientation = ForceOrientation;
            // ResRF is passed unchanged as the pullout reduction and plays no part in the tensile
            // reduction factor computed above.
            acceptedProperties.pulloutReductionFactor = ResRF;
            acceptedProperties.tensileCapacityReductionFactor = TensileReductionFactor;

            acceptedProperties.surfaceAreaFactor = SurfaceAreaFactor;

            // Hands the filled object to the base class only after every derived value above has
            // been computed from the current inputs.
            SetProperties(acceptedProperties);

        }
    }
}
