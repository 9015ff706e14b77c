/*
 * Describes one Terramesh reinforcement product for slope analysis. Inputs set through labelled
 * properties are product, fill soil, maximum particle size, friction angle, pullout factor, force
 * distribution and orientation. Derived properties recompute on every read: the pullout
 * coefficient, the interface shear angle, the tensile strength, the combined reduction factor and
 * the factored capacity. The display strings are formatted for the unit system captured at
 * construction. Initialize reads all of these once and passes them to the base Geosynthetic
 * through SetProperties, so it should be called after every input is set.
 */
using System;

using Ixtador;
using Ixtador.Slope.AuxiliaryClasses;
using Ixtador.Slope.Reinforcement;
using Ixtador.MngSrv;
using Ixtador.Slope;
using Ixtador.Slope.Conditions;
using Ixtador.Util;

namespace Norrovan {

    [Label("Terramesh Products")]
    public class Terramesh : Geosynthetic {

        #region Definitions

        public enum TerrameshProduct {

            [Label("Terramesh System")]
            TerrameshSystem,

            [Label("Green Terramesh")]
            GreenTerramesh,

            [Label("Green Terramesh Light")]
            GreenTerrameshLight
        }

        public enum ParticleSizeType {

            [Label("<0.06 mm (Silts and Clays)")]
            SiltsClays,

            [Label("<2 mm (Sands)")]
            Sands,

            [Label("<9.5 mm (Sandy Gravels)")]
            SandyGravels,

            [Label("<38 mm (Coarse Gravels)")]
            CoarseGravels,

            [Label("<200 mm (Crushed Stones)")]
            CrushedStones
        }

        #endregion

        #region Fields
        /// <summary>
        /// Assigned only in the constructor, so a later change to the global unit setting does not
        /// affect an existing instance.
        /// </summary>
        private UnitSystem _SystemUnits;                //UnitSystem: Metric, Imperial

        private TerrameshProduct _TerrameshModel;        //Terramesh Product

        private CommonSoil _SoilType;                   //Soil Type

        private ParticleSizeType _ParticleSize;         //Particle Size

        private double _InternalFrictionAngle;          //Internal Friction Angle of the Soil Structure [degree]

        private double _ResRF;                          //Pull-out resistance reduction factor

        private bool _IsFofSDependent;

        private ForceDistributionType _ForceDistribution;

        private double _ForceOrientation;

        /// <summary>
        /// This factor and the three below it have no setters, so they stay fixed and only scale
        /// OverallRF.
        /// </summary>
        private double _IdRF = 1;                        //Installation damage reduction factor

        private double _ChRF = 1;                        //Chemical reduction factor

        private double _DcRF = 1.05;                     //Design creep reduction factor

        private double _UtilRF = 1.04;                   //Utilization of Service Life reduction factor

        private double _InterfaceAdhesion;
        #endregion

        #region Constructor
        /// <summary>
        /// Enum fields left unset start at their first member: TerrameshSystem, Clay, SiltsClays
        /// and Distributed. The friction angle starts at 0, which makes the interface shear angle 0
        /// until it is set.
        /// </summary>
        public Terramesh() : base() {

            this._SystemUnits = SafeConvert.GetSystemUnits();
            ResRF = 1;
            InternalFrictionAngle = 0;
            ForceOrientation = 0;
        }
        #endregion

        #region Properties

        [Label("Terramesh Product")]
        public TerrameshProduct TerrameshModel {

            get { return _TerrameshModel; }
            set { _TerrameshModel = value; }
        }

        [Label("Fill Material")]
        public CommonSoil SoilType {

            get { return _SoilType; }
            set { _SoilType = value; }
        }

        [Label("Maximum Particle Size")]
        public ParticleSizeType ParticleSize {

            get { return _ParticleSize; }
            set { _ParticleSize = value; }
        }

        [Label("Internal Friction Angle of the Soil Structure (°)")]
        public double InternalFrictionAngle {

            get { return _InternalFrictionAngle; }
            set { _InternalFrictionAngle = value; }
        }

        [Label("Pullout Coefficient")]
        public double PulloutCoefficient {

            // The default branch returns 2 and is reached only by an enum value outside the four
            // soils.
            get {
                switch (SoilType) {

                    case CommonSoil.Clay:
                        return 0.30;
                    case CommonSoil.Gravel:
                        return 0.90;
                    case CommonSoil.Sand:
                        return 0.65;
                    case CommonSoil.Silt:
                        return 0.50;
                    default:
                        return 2;
                }
            }
        }

        /// <summary>
        /// Computes delta = atan(Ce·tan φ) in degrees. For example, φ = 30° with Sand (Ce 0.65)
        /// gives 0.65 × 0.5774 = 0.3753, and atan of that is about 20.57°.
        /// </summary>
        private double InterfaceShearCalc {
            get {
                double phi = InternalFrictionAngle * Math.PI / 180;
                double Ce = PulloutCoefficient;
                double delta = Math.Atan(Ce * Math.Tan(phi)) * 180 / Math.PI;
                return delta;
            }
        }

        [Label("Interface Shear Angle (°)")]
        public string InterfaceShearAngleDisplay {

            get { return SafeConvert.ToString(InterfaceShearCalc, 2); }
        }

        [Label("Pullout Resistance Reduction Factor")]
        public double ResRF {

            get { return _ResRF; }
            set { _ResRF = value; }
        }

        /// <summary>
        /// Static and always true, so Initialize always sends face anchorage as enabled.
        /// </summary>
        [Label("Face Anchorage")]
        public static bool Anchorage {
            get { return true; }
        }

        [Label("Tensile Capacity")]
        public string TensileCapacityDisplay {

            get { return SafeConvert.ToString(SerTensileStrength, _SystemUnits); }
        }

        /// <summary>
        /// Both Terramesh System and Green Terramesh give 50, Light gives 35, and an out-of-range
        /// value gives 2. Callers pass this raw value through SafeConvert.ToMetric with the
        /// captured unit system before using it in calculations.
        /// </summary>
        private double SerTensileStrength {

            get {
                switch (TerrameshModel) {

                    case TerrameshProduct.TerrameshSystem:
                        return 50;

                    case TerrameshProduct.GreenTerramesh:
                        return 50;

                    case TerrameshProduct.GreenTerrameshLight:
                        return 35;
                        
                    default:
                        return 2;
                }
            }
        }

        /// <summary>
        /// Silts/clays and sands share a factor of 1. Coarser fill raises the factor step by step,
        /// up to 1.22 for crushed stone.
        /// </summary>
        private double CoarseAggregateRF {
            get {
                switch (ParticleSize) {

                    case ParticleSizeType.SiltsClays:
                    case ParticleSizeType.Sands:
                        return 1;
                    case ParticleSizeType.SandyGravels:
                        return 1.05;
                    case ParticleSizeType.CoarseGravels:
                        return 1.15;
                    case ParticleSizeType.CrushedStones:
                        return 1.22;
                    default:
                        return 2;
                }
            }
        }

        /// <summary>
        /// The product of five factors, all positive constants, so it is never zero. Sands give 1 ×
        /// 1 × 1.05 × 1 × 1.04 = 1.092, and crushed stone gives 1.05 × 1.22 × 1.04 = 1.33224.
        /// </summary>
        private double OverallRF {
            get { return _IdRF * _ChRF * _DcRF * CoarseAggregateRF * _UtilRF; }
        }

        [Label("Overall Reduction Factor")]
        public string OverallRFDisplay {
            get { return SafeConvert.ToString(OverallRF, 4); }
        }

        /// <summary>
        /// Divides the metric tensile value by OverallRF. For example, a metric value of 50 with
        /// sand fill gives 50 / 1.092 ≈ 45.79.
        /// </summary>
        private double FactoredCapacity {
            get {
                return SafeConvert.ToMetric(SerTensileStrength, _SystemUnits) / OverallRF;
            }
        }

        [Label("Factored Tensile Capacity")]
        public string FactoredTensileCapacityDisplay {

            // Unlike the other displays, this one also passes IsFofSDependent to the formatter.
            get { return SafeConvert.ToString(FactoredCapacity, IsFofSDependent, _SystemUnits); }
        }

        [Label("F of S Dependent")]
        public bool IsFofSDependent {

            get { return _IsFofSDependent; }
            set { _IsFofSDependent = value; }
        }

        [Label("Force Distribution")]
        public ForceDistributionType ForceDistribution {

            get { return _ForceDistribution; }
            set { _ForceDistribution = value; }
        }

        /// <summary>
        /// The setter applies no range check, so any double, including values outside 0–1, is
        /// stored and passed on by Initialize.
        /// </summary>
        [Label("Force Orientation (0 - Axial, 1 - Parallel to Slice Base)")]
        public double ForceOrientation {

            get { return _ForceOrientation; }
            set { _ForceOrientation = value; }
        }

        [Label("Interface Adhesion")]
        public string InterfaceAdhesionDisplay {
            get {
                // Uses plain double.ToString rather than SafeConvert, then adds a unit suffix
                // chosen by the captured unit system.
                string s = _InterfaceAdhesion.ToString();
                return _SystemUnits == UnitSystem.Metric ? s + " kN/m" : s + " lb/ft";
            }
        }

        [Label("Surface Area Factor")]
        public double SurfaceAreaFactor { get { return 2; } }
        #endregion

        #region Methods

        /// <summary>
        /// Builds a new property object on each call. Each value is read once, at the time of the
        /// call, so inputs changed afterwards reach the base only through another call.
        /// </summary>
        public void Initialize() {

            GeosyntheticCalculatedProperties _GeosyntheticCalculatedProperties = new GeosyntheticCalculatedProperties();

            _GeosyntheticCalculatedProperties.foSDependent = IsFofSDependent;
            _GeosyntheticCalculatedProperties.integrationOption = ForceDistribution == ForceDistributionType.Distributed ? IntegrationOption.Continuous : IntegrationOption.Concentrated;
            _GeosyntheticCalculatedProperties.interfaceAdhesion = _InterfaceAdhesion;
            _GeosyntheticCalculatedProperties.surfaceAreaFactor = SurfaceAreaFactor;
            _GeosyntheticCalculatedProperties.pulloutReductionFactor = ResRF;
            // The base receives the unfactored metric capacity and the reduction factor
            // separately, not FactoredCapacity.
            _GeosyntheticCalculatedProperties.tensileCapacityReductionFactor = OverallRF;
            _GeosyntheticCalculatedProperties.interfaceShearAngle = InterfaceShearCalc;
            _GeosyntheticCalculatedProperties.faceAnchorage = Anchorage;
            _GeosyntheticCalculatedProperties.tensileCapacity = SafeConvert.ToMetric(SerTensileStrength, _SystemUnits);
            _GeosyntheticCalculatedProperties.forceOrientation = ForceOrientation;

            // Hands the assembled values to the base class, which is the only place this method
            // sends them.
            base.SetProperties(_GeosyntheticCalculatedProperties);
        }
        #endregion

    }
}
