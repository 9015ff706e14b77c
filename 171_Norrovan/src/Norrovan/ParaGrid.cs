/*
 * Turns the chosen product, fill soil, particle size, analysis type, temperature, design life and
 * pH into the strength and interface parameters of a ParaGrid/ParaDrain geogrid reinforcement.
 * Settable properties only store those choices, while private computed properties look each
 * reduction factor up in nested switch tables. The factors are multiplied into one overall factor,
 * and the unit-converted tensile capacity is divided by it. String properties format these
 * intermediate results through UnitFormatter for display. Initialize reads every input and derived
 * value at the moment it is called and passes them to the base class in one
 * GeosyntheticCalculatedProperties object, so it has to run after the inputs are set.
 */
namespace Norrovan {
    using System;
    using Ixtador;
    using Ixtador.Slope.Reinforcement;

    /// <summary>
    /// ParaDrain/ParaGrid plugin
    /// </summary>
    [Label("ParaGrid/ParaDrain GeoGrid")]
    public class ParaGrid : Geosynthetic {
        #region private member data
        /// <summary>
        /// Degrees per radian. InterfaceShearAngle multiplies by this to turn the result of
        /// Math.Atan back into degrees.
        /// </summary>
        private const double R2D = 180.0 / Math.PI;
        /// <summary>
        /// The unit system is chosen once in the constructor and nothing else here assigns it.
        /// Every unit conversion and unit suffix in this class reads this field.
        /// </summary>
        private UnitSystem _units;
        private ParaGridProduct _paraGridModel;
        private ParticleSizeType _particleSizeType;
        private CommonSoil _soilType;
        private double _internalFrictionAngle;
        private double _pulloutReductionCoefficient;
        private CommonAnalysis _analysis;
        private CommonTemperature _temp;
        private ParaGridDesignLife _life;
        private CommonPHOption _pH;
        /// <summary>
        /// This is the surface area factor inside RFOverall's product. Because it is 1.0, it leaves
        /// that product unchanged. It is not the value SurfaceAreaFactor returns or the one
        /// Initialize passes on.
        /// </summary>
        private const double _surfaceAreaFactor = 1.0;
        private bool _anchorage;
        private bool _fOfSDependent;
        private ForceDistributionType _forceDist;
        private double _forceOrientation;
        private double _adhesion;
        #endregion
        #region public constructors
        /// <summary>
        /// public constructor
        /// </summary>
        public ParaGrid() {
            // Asks UnitFormatter for the unit system now, so the instance keeps that system for
            // its whole life.
            _units = UnitFormatter.DetectUnitSystem();
            // A pullout reduction factor of 1.0 means no reduction until the user sets ResRF. The
            // enum fields keep their default, the first member, so ParaGridModel starts as PG30,
            // ParticleSize as SiltySand and DesignLife as Year60.
            _pulloutReductionCoefficient = 1.0;
            _internalFrictionAngle = 0.0;
            _forceOrientation = 0.0;
        }
        #endregion
        #region interface properties

        /// <summary>
        /// ParaGrid model
        /// </summary>
        [Label("ParaGrid/ParaDrain Product")]
        public ParaGridProduct ParaGridModel {
            get { return _paraGridModel; }
            set {
                _paraGridModel = value;
            }
        }

        /// <summary>
        /// Soil/Concrete particle size
        /// </summary>
        [Label("D50 Particle Size")]
        public ParticleSizeType ParticleSize {
            get { return _particleSizeType; }
            set { _particleSizeType = value; }
        }
        /// <summary>
        /// Soil type
        /// </summary>
        [Label("Fill Material")]
        public CommonSoil SoilType {
            get { return _soilType; }
            set { _soilType = value; }
        }
        /// <summary>
        /// Internal friction angle of the soil structure
        /// </summary>
        [Label("Internal Friction Angle of the Soil Structure (°)")]
        public double InternalFrictionAngle {
            get { return _internalFrictionAngle; }
            set { _internalFrictionAngle = value; }
        }
        /// <summary>
        /// Coefficient of pullout 
        /// </summary>
        [Label("Pullout Coefficient")]
        public double PulloutCoefficient {
            get {
                // A read-only value derived from SoilType alone. Sand and Gravel share 0.9, Silt
                // gives 0.7 and Clay 0.4. Any other value gives 2.0.
                switch (SoilType) {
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
        /// Soil/Geogrid interface shear angle
        /// </summary>
        double InterfaceShearAngle {
            get {
                // Converts the friction angle entered in degrees to radians, because Math.Tan
                // works in radians.
                double RC = InternalFrictionAngle * Math.PI / 180;
                // Computes atan(C·tan φ) and converts the result back to degrees. For example,
                // with φ = 30° and Sand (C = 0.9): tan 30° ≈ 0.5774, times 0.9 ≈ 0.5196, and the
                // arctangent is about 27.45°. With the default friction angle of 0 the result is
                // 0°.
                return Math.Atan(PulloutCoefficient * Math.Tan(RC)) * R2D;
            }
        }

        /// <summary>
        /// Soil/Geogrid interface shear angle
        /// </summary>
        [Label("Interface Shear Angle (°)")]
        public string InterfaceShearAngleDisplay {
            // Shows the computed angle to two decimal places. Initialize passes on the unrounded
            // double.
            get { return UnitFormatter.FormatWithPrecision(InterfaceShearAngle, 2u); }
        }

        /// <summary>
        /// User defined reduction factor
        /// </summary>
        [Label("Pullout Resistance Reduction Factor")]
        public double ResRF {
            // ResRF is passed to Initialize unchanged as the pullout reduction factor. It plays no
            // part in RFOverall or TensileDesign.
            get { return _pulloutReductionCoefficient; }
            set { _pulloutReductionCoefficient = value; }
        }
        /// <summary>
        /// Analysis
        /// </summary>
        [Label("Analysis")]
        public CommonAnalysis Analysis {
            get { return _analysis; }
            set { _analysis = value; }
        }
        /// <summary>
        /// Temperature
        /// </summary>
        [Label("Temperature")]
        public CommonTemperature Temperature {
            get { return _temp; }
            set { _temp = value; }
        }
        /// <summary>
        /// Design life
        /// </summary>
        [Label("Design Life")]
        public ParaGridDesignLife DesignLife {
            get { return _life; }
            set { _life = value; }
        }
        /// <summary>
        /// pH category
        /// </summary>
        [Label("pH")]
        public CommonPHOption PH {
            get { return _pH; }
            set { _pH = value; }
        }
        /// <summary>
        /// Anchorage option
        /// </summary>
        [Label("Face Anchorage")]
        public bool Anchorage {
            get { return _anchorage; }
            set { _anchorage = value; }
        }
        /// <summary>
        /// Tensile capacity Tult
        /// </summary>
        [Label("Tensile Capacity")]
        public string TensileCapacityDisplay {
            // Formats the raw table value from TensileCapacity with a suffix for _units. The
            // factored display instead converts the value with ConvertForSystem before dividing.
            get { return UnitFormatter.FormatWithUnitSuffix(TensileCapacity, _units); }
        }
        #endregion
        #region private computed properties
        /// <summary>
        /// Tensile capacity Tult
        /// </summary>
        double TensileCapacity {
            get {
                // Maps each product to the figure in its model name, from PG30 to 30.0 up to PG200
                // to 200.0. This raw number is later passed through ConvertForSystem for the
                // active unit system.
                switch (ParaGridModel) {
                    case ParaGridProduct.PG30:
                        return 30.0;
                    case ParaGridProduct.PG40:
                        return 40.0;
                    case ParaGridProduct.PG50:
                        return 50.0;
                    case ParaGridProduct.PG65:
                        return 65.0;
                    case ParaGridProduct.PG80:
                        return 80.0;
                    case ParaGridProduct.PG90:
                        return 90.0;
                    case ParaGridProduct.PG100:
                        return 100.0;
                    case ParaGridProduct.PG110:
                        return 110.0;
                    case ParaGridProduct.PG120:
                        return 120.0;
                    case ParaGridProduct.PG135:
                        return 135.0;
                    case ParaGridProduct.PG150:
                        return 150.0;
                    case ParaGridProduct.PG160:
                        return 160.0;
                    case ParaGridProduct.PG175:
                        return 175.0;
                    case ParaGridProduct.PG200:
                        return 200.0;
                    default:
                        return 2.0;
                }
            }
        }
        /// <summary>
        /// RFCR
        /// </summary>
        double RFCR {
            get {
                // Only a static analysis applies a creep factor. Any other analysis falls through
                // to 1.0, whatever the temperature and design life.
                if (Analysis == CommonAnalysis.Static) {
                    // The first table is for C20 only. Every other temperature uses the slightly
                    // larger second table.
                    if (Temperature == CommonTemperature.C20) {
                        switch (DesignLife) {
                            case ParaGridDesignLife.Year60: // 60 years
                                return 1.37;
                            case ParaGridDesignLife.Year120: // 120 years
                                return 1.38;
                            default:
                                return 2.0;
                        }
                    } else {
                        switch (DesignLife) {
                            case ParaGridDesignLife.Year60: // 60 years
                                return 1.41;
                            case ParaGridDesignLife.Year120: // 120 years
                                return 1.43;
                            default:
                                return 2.0;
                        }
                    }
                }
                // Reached for every analysis other than Static.
                return 1.0;
            }
        }
        /// <summary>
        /// RFD
        /// </summary>
        double RFD {
            get {
                // Picks a table by temperature, then design life, then pH. C20 takes the first
                // branch and every other temperature the default branch. For example, C20, Year60
                // and PH4To9 give 1.02, while a non-C20 temperature, Year120 and PH96To11 give
                // 1.25.
                switch (Temperature) {
                    case CommonTemperature.C20:
                        switch (DesignLife) {
                            case ParaGridDesignLife.Year60:
                                switch (PH) {
                                    case CommonPHOption.PH4To9:
                                        return 1.02;
                                    case CommonPHOption.PH91To95:
                                        return 1.03;
                                    case CommonPHOption.PH96To11:
                                        return 1.07;
                                    default:
                                        return 2.0;
                                }
                            // Any design life other than Year60 lands here, which in the enum
                            // below is only Year120.
                            default:
                                switch (PH) {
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
                    // Any temperature other than C20 uses this pair of tables, whose values are
                    // higher at every pH.
                    default:
                        switch (DesignLife) {
                            case ParaGridDesignLife.Year60:
                                switch (PH) {
                                    case CommonPHOption.PH4To9:
                                        return 1.06;
                                    case CommonPHOption.PH91To95:
                                        return 1.1;
                                    case CommonPHOption.PH96To11:
                                        return 1.14;
                                    default:
                                        return 2.0;
                                }
                            default:
                                switch (PH) {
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
        }

        /// <summary>
        /// RFID
        /// </summary>
        double RFID {
            get {
                // Installation damage depends on the particle size and the product group. The two
                // lightest products, PG30 and PG40, always get the highest factor for their soil.
                // Coarser fill gives higher factors: PG30 gives 1.04 in silty sand, 1.08 in
                // concrete sand and 1.1 in coarse gravel.
                switch (ParticleSize) {
                    case ParticleSizeType.SiltySand:
                        switch (ParaGridModel) {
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
                                return 2.0;
                        }
                    case ParticleSizeType.ConcreteSand:
                        switch (ParaGridModel) {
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
                                return 2.0;
                        }
                    // Covers CoarseGravel and any ParticleSizeType value not matched above.
                    default: // ParticleSizeType.CoarseGravel
                        switch (ParaGridModel) {
                            case ParaGridProduct.PG30:
                            case ParaGridProduct.PG40:
                                return 1.1;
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
                                return 2.0;
                        }
                }
            }
        }

        /// <summary>
        /// RFUD
        /// </summary>
        double RFUD {
            get {
                // Year120 gives 1.05. Any other design life, including the default Year60, gives
                // 1.02.
                return (DesignLife == ParaGridDesignLife.Year120) ? 1.05 : 1.02;
            }
        }
        /// <summary>
        /// RFOverall
        /// </summary>
        double RFOverall {
            get {
                // Multiplies the individual factors, so a change to any one table scales the
                // result directly. For example, Static, C20, Year60, PH4To9, SiltySand and PG30
                // give 1.37 × 1.0 × 1.02 × 1.04 × 1.02 ≈ 1.48236.
                return RFCR * _surfaceAreaFactor * RFD * RFID * RFUD;
            }
        }
        #endregion
        #region public computed properties
        /// <summary>
        /// Overall reduction factor RF
        /// </summary>
        [Label("Overall Reduction Factor")]
        public string OverallRFDisplay {
            // Shows the overall factor to four decimal places, so the example above displays as
            // 1.4824.
            get { return UnitFormatter.FormatWithPrecision(RFOverall, 4u); }
        }
        /// <summary>
        /// Factored Tensile capacity
        /// </summary>
        double TensileDesign {
            get {
                // The capacity is converted to the active unit system before it is divided by the
                // overall factor. With the example factors, PG30 gives ConvertForSystem(30) /
                // 1.4824.
                return UnitFormatter.ConvertForSystem(TensileCapacity, _units) / RFOverall;
            }
        }
        /// <summary>
        /// Design tensile capacity
        /// </summary>
        [Label("Factored Tensile Capacity")]
        public string FactoredTensileCapacityDisplay {
            // The FofS-dependent flag is passed into the formatter together with the value and the
            // unit system, so the label can change with that flag.
            get { return UnitFormatter.FormatLabel(TensileDesign, IsFofSDependent, _units); }
        }
        #endregion

        #region XML persistence interfaces

        /// <summary>
        /// global safety factor?
        /// </summary>
        [Label("F of S Dependent")]
        public bool IsFofSDependent {
            // Stored here and copied to foSDependent in Initialize. It also feeds
            // FactoredTensileCapacityDisplay.
            get { return _fOfSDependent; }
            set { _fOfSDependent = value; }
        }

        /// <summary>
        /// numerical integration option
        /// </summary>
        [Label("Force Distribution")]
        public ForceDistributionType ForceDistribution {
            // Initialize maps Distributed to IntegrationOption.Distributed and every other value
            // to IntegrationOption.Concentrated.
            get { return _forceDist; }
            set { _forceDist = value; }
        }
        /// <summary>
        /// orientation coefficient
        /// </summary>
        [Label("Force Orientation (0 - Axial, 1 - Parallel to Slice Base)")]
        public double ForceOrientation {
            // According to its label, 0 means axial and 1 means parallel to the slice base. It
            // starts at 0 and Initialize passes it on unchanged.
            get { return _forceOrientation; }
            set { _forceOrientation = value; }
        }
        /// <summary>
        /// interface adhesion
        /// </summary>
        [Label("Interface Adhesion")]
        public string InterfaceAdhesionDisplay {
            // Appends " kPa" when the detected system is Metric and " psf" for any other system.
            // The number is printed with default ToString formatting.
            get { return _adhesion.ToString() + ((_units == UnitSystem.Metric) ? " kPa" : " psf"); }
        }
        /// <summary>
        /// surface area factor
        /// </summary>
        [Label("Surface Area Factor")]
        public double SurfaceAreaFactor {
            get {
                // A fixed value that Initialize passes to the base class as the surface area
                // factor.
                return 2.0;
            }
        }
        #endregion
        #region ExcelImportExport
        /// <summary>
        /// Method to set the parameter .....
        /// </summary>
        public void Initialize() {
            // Builds a new properties object on every call and fills it from the current state.
            // Each computed property is evaluated at this point, so settings changed later are
            // picked up only if Initialize runs again.
            GeosyntheticCalculatedProperties geogridCalculatedProperties =
              new GeosyntheticCalculatedProperties();
            geogridCalculatedProperties.foSDependent = IsFofSDependent;
            // Collapses the ForceDistributionType choice into the two integration options the
            // properties object accepts.
            geogridCalculatedProperties.integrationOption =
              ((ForceDistribution == ForceDistributionType.Distributed) ?
                  IntegrationOption.Distributed : IntegrationOption.Concentrated);
            geogridCalculatedProperties.interfaceAdhesion = _adhesion;
            geogridCalculatedProperties.surfaceAreaFactor = SurfaceAreaFactor;
            geogridCalculatedProperties.pulloutReductionFactor = ResRF;
            // The tensile capacity reduction factor is the full RFOverall product. The tensile
            // capacity below is passed unreduced, and the division happens only in TensileDesign.
            geogridCalculatedProperties.tensileCapacityReductionFactor = RFOverall;
            // Passes the unrounded angle in degrees, not the two-decimal display string.
            geogridCalculatedProperties.interfaceShearAngle = InterfaceShearAngle;
            geogridCalculatedProperties.faceAnchorage = Anchorage;
            // Converted with the same ConvertForSystem call that TensileDesign uses, so both are
            // in the same unit system.
            geogridCalculatedProperties.tensileCapacity = UnitFormatter.ConvertForSystem(TensileCapacity, _units);
            geogridCalculatedProperties.forceOrientation = ForceOrientation;
            // Passes the filled properties object to the Geosynthetic base class. This is the only
            // place where this class hands its values to the base.
            base.SetProperties(geogridCalculatedProperties);
        }

        #endregion
        #region public enums
        /// <summary>
        /// Enum encapsulating design life
        /// </summary>
        public enum ParaGridDesignLife {
            /// <summary>
            /// 60 years
            /// </summary>
            [Label("60 years")]
            Year60,
            /// <summary>
            /// Year120
            /// </summary>
            [Label("120 years")]
            Year120
        }
        /// <summary>
        /// Enum encapsulating product type
        /// </summary>
        public enum ParaGridProduct {
            [Label("ParaGrid 30")]
            PG30,
            [Label("ParaGrid 40")]
            PG40,
            [Label("ParaGrid 50")]
            PG50,
            [Label("ParaGrid 65")]
            PG65,
            [Label("ParaGrid 80")]
            PG80,
            [Label("ParaGrid 90")]
            PG90,
            [Label("ParaGrid 100")]
            PG100,
            [Label("ParaGrid 110")]
            PG110,
            [Label("ParaGrid 120")]
            PG120,
            [Label("ParaGrid 135")]
            PG135,
            [Label("ParaGrid 150")]
            PG150,
            [Label("ParaGrid 160")]
            PG160,
            [Label("ParaGrid 175")]
            PG175,
            [Label("ParaGrid 200")]
            PG200
        }
        /// <summary>
        /// Enum encapsulating particle size type
        /// </summary>
        public enum ParticleSizeType {
            /// <summary>
            /// The labels give D50 sizes. RFID groups anything other than SiltySand and
            /// ConcreteSand with CoarseGravel.
            /// </summary>
            [Label("0.15 mm (Silty Sand)")]
            SiltySand,

            [Label("0.70 mm (Concrete Sand)")]
            ConcreteSand,

            [Label("13 mm (Coarse Gravel)")]
            CoarseGravel
        }
        #endregion
    }
}
