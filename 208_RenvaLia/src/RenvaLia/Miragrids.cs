/*
 * Describes a geogrid reinforcement for slope analysis, turning product, soil type, design life
 * and friction angle into the capacities and factors the base Geosynthetic class needs. Lookup
 * switches give tensile capacity, pullout coefficient, and the creep and damage reduction factors.
 * These combine into the interface shear angle, the overall reduction factor and the factored
 * capacity. Display properties format those results in the unit system read once at construction.
 * Initialize gathers the same derived values into a GeosyntheticCalculatedProperties object and
 * hands it to SetProperties, so it belongs after the inputs are set.
 */
using System;
using Ixtador;

namespace RenvaLia
{
    [Label("RenvaLia MiraGrids")]
    public class Miragrids : Ixtador.Slope.Reinforcement.Geosynthetic
    {
        /// <summary>
        /// Read once from the document's shear unit when the object is created; later changes to
        /// that document setting are not seen by this instance.
        /// </summary>
        private Ixtador.UnitSystem _currentUnitSystem = UnitFormatter.GetUnitSystem();
        private MiragridProduct _miragridModel;
        private SoilType _soilGroup;
        private double _internalFrictionAngle;
        private double _resRF;

        private readonly double _tamRF = 1.1;
        private DesignLife _designLifeDisplay;
        private bool _anchorage;
        private bool _isFofSDependent;
        private ForceDistributionType _forceDistribution;
        private double _forceOrientation;
        private double _interfaceAdhesion;

        /// <summary>
        /// Enum fields stay at their first member, so a new object starts as MiraGrid 3XT in coarse
        /// gravel with a 3-year life; the zero friction angle gives a zero interface shear angle.
        /// </summary>
        public Miragrids()
        {
            // Initialize properties and any other necessary defaults
            InternalFrictionAngle = 0;
            ResRF = 1.0;
            ForceOrientation = 0.0;
        }

        #region Inputs

        [Label("MiraGrid Product")]
        public MiragridProduct MiragridModel {
            get => _miragridModel;
            set => _miragridModel = value;
        }

        [Label("Soil Type")]
        public SoilType SoilGroup {
            get => _soilGroup;
            set => _soilGroup = value;
        }

        [Label("Internal Friction Angle of the Soil Structure (°)")]
        public double InternalFrictionAngle {
            get => _internalFrictionAngle;
            set => _internalFrictionAngle = value;
        }

        [Label("Pullout Coefficient")]
        public double PulloutCoefficient {
            get {
                switch (SoilGroup) {
                    case SoilType.CoarseGravel:
                        return 0.9;
                    case SoilType.SandGravel:
                        return 0.8;
                    case SoilType.SiltySand:
                        return 0.7;
                    default:
                        return 2.0;
                }
            }
        }

        /// <summary>
        /// Applies tan δ = C · tan φ in radians and returns degrees; for example, 30° in silty sand
        /// gives atan(0.7 × 0.5774) ≈ 22.01°.
        /// </summary>
        private double InterfaceShearAngleCalc() {
            double thetaRadian = InternalFrictionAngle * Math.PI / 180.0;
            double interfaceShearAngleRadian = Math.Atan(PulloutCoefficient * Math.Tan(thetaRadian));
            return interfaceShearAngleRadian * 180.0 / Math.PI;
        }

        [Label("Interface Shear Angle (°)")]
        public string InterfaceShearAngleDisplay
        {
            get => UnitFormatter.FormatNumber(InterfaceShearAngleCalc(), 2u);
        }

        [Label("Pullout Resistance Reduction Factor")]
        public double ResRF {
            get => _resRF;
            set => _resRF = value;
        }

        [Label("Design Life")]
        public DesignLife DesignLifeDisplay
        {
            get => _designLifeDisplay;
            set => _designLifeDisplay = value;
        }

        [Label("Face Anchorage")]
        public bool Anchorage
        {
            get => _anchorage;
            set => _anchorage = value;
        }

        [Label("Tensile Capacity")]
        public string TensileCapacityDisplay
        {
            // Passes the unconverted kN/m value, since FormatTensileCapacity converts it itself.
            get => UnitFormatter.FormatTensileCapacity(TensileCapacityCalc(), _currentUnitSystem);
        }

        /// <summary>
        /// Values are in kN/m, the unit ConvertForUnitSystem takes as input, so callers convert
        /// before showing or passing them on.
        /// </summary>
        private double TensileCapacityCalc()
        {
            switch (MiragridModel)
            {
                case MiragridProduct.Miragrid3XT:
                    return 51.0787;
                case MiragridProduct.Miragrid5XT:
                    return 68.5913;
                case MiragridProduct.Miragrid7XT:
                    return 86.104;
                case MiragridProduct.Miragrid8XT:
                    return 107.9949;
                case MiragridProduct.Miragrid10XT:
                    return 138.6421;
                case MiragridProduct.Miragrid20XT:
                    return 200.0094;
                case MiragridProduct.Miragrid22XT:
                    return 300.0361;
                case MiragridProduct.Miragrid24XT:
                    return 400.0918;
                default:
                    return 2.0;
            }
        }

        /// <summary>
        /// Creep factor grows with design life, from 1.36 at 3 years to 1.46 at 120.
        /// </summary>
        private double GetCreepRF()
        {
            switch (DesignLifeDisplay)
            {
                case DesignLife.year3:
                    return 1.36;
                case DesignLife.year75:
                    return 1.44;
                case DesignLife.year100:
                    return 1.45;
                case DesignLife.year120:
                    return 1.46;
                default:
                    return 2.0;
            }
        }

        /// <summary>
        /// Coarser soil gets the larger damage factor: 1.25 for coarse gravel, down to 1.05 for
        /// silty sand.
        /// </summary>
        private double GetDamageRF()
        {
            switch (SoilGroup)
            {
                case SoilType.CoarseGravel:
                    return 1.25;
                case SoilType.SandGravel:
                    return 1.1;
                case SoilType.SiltySand:
                    return 1.05;
                default:
                    return 2.0;
            }
        }

        /// <summary>
        /// Product of creep, damage and the fixed 1.1 factor; for 75 years in sand and gravel, 1.44
        /// × 1.1 × 1.1 = 1.7424.
        /// </summary>
        private double OverallReductionFactor
        {
            get => GetCreepRF() * GetDamageRF() * _tamRF;
        }

        [Label("Overall Reduction Factor")]
        public string OverallRFDisplay
        {
            get => UnitFormatter.FormatNumber(OverallReductionFactor, 4u);
        }

        private double FactoredTensileCapacity
        {
            // Converted before dividing, so the result is already in the display unit and
            // FormatFactoredCapacity does not convert it again; 5XT at 1.7424 in metric gives
            // 68.5913 / 1.7424 ≈ 39.37 kN/m.
            get => UnitFormatter.ConvertForUnitSystem(TensileCapacityCalc(), _currentUnitSystem) / OverallReductionFactor;
        }

        [Label("Factored Tensile Capacity")]
        public string FactoredTensileCapacityDisplay
        {
            get => UnitFormatter.FormatFactoredCapacity(FactoredTensileCapacity, IsFofSDependent, _currentUnitSystem);
        }

        [Label("F of S Dependent")]
        public bool IsFofSDependent
        {
            get => _isFofSDependent;
            set => _isFofSDependent = value;
        }

        [Label("Force Distribution")]
        public ForceDistributionType ForceDistribution
        {
            get => _forceDistribution;
            set => _forceDistribution = value;
        }

        [Label("Force Orientation (0 - Axial, 1 - Parallel to Slice Base)")]
        public double ForceOrientation
        {
            get => _forceOrientation;
            set => _forceOrientation = value;
        }

        [Label("Interface Adhesion")]
        public string InterfaceAdhesionDisplay
        {
            // Shows the stored number unchanged, adding kPa or psf according to the unit system
            // read at construction.
            get => _interfaceAdhesion.ToString() + (_currentUnitSystem == UnitSystem.Metric ? " kPa" : " psf");
        }

        [Label("Surface Area Factor")]
        public double SurfaceAreaFactor
        {
            get => 2.0;
        }
        #endregion

        /// <summary>
        /// Computes every derived value at this call; the capacity passed is converted but
        /// unfactored, with the overall reduction factor sent separately rather than applied.
        /// </summary>
        public void Initialize() {
            var cashedProperties = new Ixtador.Slope.Reinforcement.GeosyntheticCalculatedProperties {
                foSDependent = this.IsFofSDependent,
                integrationOption = this.ForceDistribution == ForceDistributionType.Distributed
                    ? Ixtador.Slope.Reinforcement.IntegrationOption.Distributed
                    : Ixtador.Slope.Reinforcement.IntegrationOption.Concentrated,
                faceAnchorage = this.Anchorage,
                pulloutReductionFactor = this.ResRF,
                tensileCapacity = UnitFormatter.ConvertForUnitSystem(TensileCapacityCalc(), _currentUnitSystem),
                surfaceAreaFactor = this.SurfaceAreaFactor,
                interfaceShearAngle = this.InterfaceShearAngleCalc(),
                tensileCapacityReductionFactor = this.OverallReductionFactor,
                interfaceAdhesion = this._interfaceAdhesion,
                forceOrientation = this.ForceOrientation
            };
            this.SetProperties(cashedProperties);
        }

        /// <summary>
        /// An unset DesignLifeDisplay holds year3, the first member.
        /// </summary>
        public enum DesignLife {
            [Label("3 years")]
            year3,
            [Label("75 years")]
            year75,
            [Label("100 years")]
            year100,
            [Label("120 years")]
            year120,
        }

        /// <summary>
        /// An unset MiragridModel holds 3XT, the first member, and each member has its own capacity
        /// in TensileCapacityCalc.
        /// </summary>
        public enum MiragridProduct {
            [Label("MiraGrid 3XT")]
            Miragrid3XT,
            [Label("MiraGrid 5XT")]
            Miragrid5XT,
            [Label("MiraGrid 7XT")]
            Miragrid7XT,
            [Label("MiraGrid 8XT")]
            Miragrid8XT,
            [Label("MiraGrid 10XT")]
            Miragrid10XT,
            [Label("MiraGrid 20XT")]
            Miragrid20XT,
            [Label("MiraGrid 22XT")]
            Miragrid22XT,
            [Label("MiraGrid 24XT")]
            Miragrid24XT,
        }
    }
}
