/*
 * Describes one geogrid reinforcement for slope analysis. It turns a chosen product, soil group,
 * design life and pH into an overall reduction factor and a factored tensile capacity. The unit
 * system is read once in the constructor and kept for the instance's life, so later changes to the
 * document setting do not affect an existing object. The display properties recompute from the
 * current inputs on every read. Initialize copies the current values into a
 * GeosyntheticCalculatedProperties and hands it to SetProperties, so it must run after all inputs
 * are set.
 */
using System;
using Ixtador;
using Ixtador.Slope.Reinforcement;

namespace Weltavex
{
    /// <summary>
    /// Weltavex FortracT geogrid implementation.
    /// </summary>
    [Label("Fortrac® T Geogrid")]
    public class FortracT : Geosynthetic
    {
        /// <summary>
        /// IXTADOR unit system.
        /// </summary>
        private UnitSystem units;

        /// <summary>
        /// Constructor.
        /// </summary>
        public FortracT()
        {
            // Get unit system setting
            units = UnitDisplay.GetUnitSystem();


            // Set default properties
            InternalFrictionAngle = 0.0;
            // The friction angle defaults to 0, which makes sigmaFs 0 whatever this coefficient
            // is, until InternalFrictionAngle is set.
            PulloutCoefficient = 0.9;
            ResRF = 1.0;
            ForceOrientation = 0.0;
        }

        #region General

        /// <summary>
        /// FortracT product.
        /// </summary>
        private FortracTProduct fortracTModel;
        [Label("Fortrac® T Product")]
        public FortracTProduct FortracTModel
        {
            get { return fortracTModel; }
            set { fortracTModel = value; }
        }

        /// <summary>
        /// Particle Size.
        /// </summary>
        private CommonA2 soilGroup;
        [Label("Particle Size")]
        public CommonA2 SoilGroup
        {
            get { return soilGroup; }
            set { soilGroup = value; }
        }

        /// <summary>
        /// Internal Friction Angle of the Soil Structure (°).
        /// </summary>
        private double fsAngle;
        [Label("Internal Friction Angle of the Soil Structure (°)")]
        public double InternalFrictionAngle
        {
            get { return fsAngle; }
            set { fsAngle = value; }
        }

        /// <summary>
        /// Pullout Coefficient (fb).
        /// </summary>
        private double fb;
        [Label("Pullout Coefficient")]
        public double PulloutCoefficient
        {
            get { return fb; }
            set { fb = value; }
        }

        /// <summary>
        /// Computes atan(fb · tan φ), converting degrees to radians and back. For example, φ = 30°
        /// and fb = 0.9 give atan(0.9 · 0.5774) = atan(0.5196) ≈ 27.46°.
        /// </summary>
        private double sigmaFs
        {
            get
            {
                double torads = fsAngle * (Math.PI / 180.0);
                return Math.Atan(fb * (Math.Tan(torads))) * (180 / Math.PI);
            }
        }

        /// <summary>
        /// Interface Shear Angle (°).
        /// </summary>
        [Label("Interface Shear Angle (°)")]
        public string InterfaceShearAngleDisplay
        {
            // Uses the default two-placeholder format from FormatNumber.
            get { return UnitDisplay.FormatNumber(sigmaFs); }
        }

        /// <summary>
        /// Pullout Resistance Reduction Factor (fRes).
        /// </summary>
        private double fRes;
        [Label("Pullout Resistance Reduction Factor")]
        public double ResRF
        {
            get { return fRes; }
            set { fRes = value; }
        }

        /// <summary>
        /// Design Life (years).
        /// </summary>
        private CommonA1 designLife;
        [Label("Design Life")]
        public CommonA1 DesignLife
        {
            get { return designLife; }
            set { designLife = value; }
        }

        /// <summary>
        /// pH.
        /// </summary>
        private A4pHrange pH;
        [Label("pH")]
        public A4pHrange PH
        {
            get { return pH; }
            set { pH = value; }
        }

        /// <summary>
        /// Face Anchorage (True/False).
        /// </summary>
        private bool faceAnchorage;
        [Label("Face Anchorage")]
        public bool Anchorage
        {
            get { return faceAnchorage; }
            set { faceAnchorage = value; }
        }
        #endregion

        #region Reduction factors

        /// <summary>
        /// Tensile Capacity.
        /// </summary>
        [Label("Tensile Capacity")]
        public string TensileCapacityDisplay
        {
            // Shows the unfactored value for the selected product, converted and labelled by
            // FormatTensileCapacity.
            get { return UnitDisplay.FormatTensileCapacity(knot, units); }
        }

        /// <summary>
        /// Every declared product has a case here, so the 2.0 default is reached only for a value
        /// outside the declared members, such as a cast integer.
        /// </summary>
        private double knot
        {
            get
            {
                switch (FortracTModel)
                {
                    case FortracTProduct.Fortrac35T: return 35.0;
                    case FortracTProduct.Fortrac55T: return 55.0;
                    case FortracTProduct.Fortrac65T: return 65.0;
                    case FortracTProduct.Fortrac80T: return 80.0;
                    case FortracTProduct.Fortrac110T: return 110.0;
                    case FortracTProduct.Fortrac150T: return 150.0;
                    case FortracTProduct.Fortrac200T: return 200.0;
                    case FortracTProduct.Fortrac300T: return 300.0;
                    case FortracTProduct.Fortrac400T: return 400.0;
                    case FortracTProduct.Fortrac600T: return 600.0;
                    case FortracTProduct.Fortrac800T: return 800.0;
                    case FortracTProduct.Fortrac1000T: return 1000.0;
                    case FortracTProduct.Fortrac1200T: return 1200.0;
                    case FortracTProduct.Fortrac1400T: return 1400.0;
                    case FortracTProduct.Fortrac1600T: return 1600.0;
                    default: return 2.0;
                }
            }
        }


        /// <summary>
        /// Gives the design-life factor, one of the multipliers in oRF. Only the six listed lives
        /// have values, and anything else falls to 2.0.
        /// </summary>
        private double SrfDL
        {
            get
            {
                switch (DesignLife)
                {
                    case CommonA1.Year1: return 1.39;
                    case CommonA1.Year2: return 1.41;
                    case CommonA1.Year5: return 1.43;
                    case CommonA1.Year10: return 1.45;
                    case CommonA1.Year60: return 1.50;
                    case CommonA1.Year120: return 1.52;
                    default: return 2.0;
                }
            }
        }

        /// <summary>
        /// Picks one of three product tables by soil group.
        /// </summary>
        private double SrfID
        {
            get
            {

                // This branch and the MixedGrain branch below both return from inside, so control
                // reaches the last switch only for other soil groups.
                if (this.SoilGroup == CommonA2.Cohesive)
                {
                    switch (FortracTModel)
                    {
                        case FortracTProduct.Fortrac35T: return 1.1;
                        case FortracTProduct.Fortrac55T: return 1.09;
                        case FortracTProduct.Fortrac65T: return 1.06;
                        case FortracTProduct.Fortrac80T: return 1.01;
                        case FortracTProduct.Fortrac110T: return 1.01;
                        case FortracTProduct.Fortrac150T: return 1.01;
                        case FortracTProduct.Fortrac200T: return 1.01;
                        case FortracTProduct.Fortrac300T: return 1.01;
                        case FortracTProduct.Fortrac400T: return 1.01;
                        case FortracTProduct.Fortrac600T: return 1.01;
                        case FortracTProduct.Fortrac800T: return 1.01;
                        case FortracTProduct.Fortrac1000T: return 1.01;
                        case FortracTProduct.Fortrac1200T: return 1.01;
                        case FortracTProduct.Fortrac1400T: return 1.01;
                        case FortracTProduct.Fortrac1600T: return 1.01;
                        default: return 2.0;
                    }
                }

                if (this.SoilGroup == CommonA2.MixedGrain)
                {
                    switch (FortracTModel)
                    {
                        case FortracTProduct.Fortrac35T: return 1.12;
                        case FortracTProduct.Fortrac55T: return 1.11;
                        case FortracTProduct.Fortrac65T: return 1.07;
                        case FortracTProduct.Fortrac80T: return 1.02;
                        case FortracTProduct.Fortrac110T: return 1.02;
                        case FortracTProduct.Fortrac150T: return 1.02;
                        case FortracTProduct.Fortrac200T: return 1.02;
                        case FortracTProduct.Fortrac300T: return 1.02;
                        case FortracTProduct.Fortrac400T: return 1.02;
                        case FortracTProduct.Fortrac600T: return 1.02;
                        case FortracTProduct.Fortrac800T: return 1.02;
                        case FortracTProduct.Fortrac1000T: return 1.02;
                        case FortracTProduct.Fortrac1200T: return 1.02;
                        case FortracTProduct.Fortrac1400T: return 1.02;
                        case FortracTProduct.Fortrac1600T: return 1.02;
                        default: return 2.0;
                    }
                }

                // Any soil group other than Cohesive or MixedGrain uses this table. For the same
                // product, its values are the highest of the three tables.
                switch (FortracTModel)
                {
                    case FortracTProduct.Fortrac35T: return 1.20;
                    case FortracTProduct.Fortrac55T: return 1.14;
                    case FortracTProduct.Fortrac65T: return 1.11;
                    case FortracTProduct.Fortrac80T: return 1.07;
                    case FortracTProduct.Fortrac110T: return 1.07;
                    case FortracTProduct.Fortrac150T: return 1.07;
                    case FortracTProduct.Fortrac200T: return 1.07;
                    case FortracTProduct.Fortrac300T: return 1.07;
                    case FortracTProduct.Fortrac400T: return 1.07;
                    case FortracTProduct.Fortrac600T: return 1.07;
                    case FortracTProduct.Fortrac800T: return 1.07;
                    case FortracTProduct.Fortrac1000T: return 1.07;
                    case FortracTProduct.Fortrac1200T: return 1.07;
                    case FortracTProduct.Fortrac1400T: return 1.07;
                    case FortracTProduct.Fortrac1600T: return 1.07;
                    default: return 2.0;

                }
            }
        }

        /// <summary>
        /// cfArr and cfSrfSp are fixed at 1.0 and have no setters, so they leave the product in oRF
        /// unchanged.
        /// </summary>
        private double cfArr = 1.0;

        private double cfSrfSp = 1.0;

        private double SrfCH
        {
            get
            {
                // Only the two declared pH ranges have factors, and other values fall to 2.0.
                A4pHrange pH1 = PH;
                switch (pH1)
                {
                    case A4pHrange.Acidic:
                        return 1.15;
                    case A4pHrange.Neutral1:
                        return 1.03;
                    default:
                        return 2.0;

                }
            }
        }

        private double oRF
        {
            get
            {
                // Multiplies the five factors. For example, Year60 (1.50), Cohesive with 80T
                // (1.01) and Acidic (1.15) give 1.50 × 1.01 × 1.15 = 1.74225.
                return SrfDL * SrfID * cfArr * SrfCH * cfSrfSp;
            }
        }

        /// <summary>
        /// Overall Reduction Factor.
        /// </summary>
        [Label("Overall Reduction Factor")]
        public string OverallRFDisplay
        {
            // Uses four '#' placeholders, as passed to FormatNumber.
            get { return UnitDisplay.FormatNumber(oRF, 4); }
        }

        #endregion

        #region Output


        /// <summary>
        /// Factored Tensile Capacity.
        /// </summary>
        private double frac
        {
            get
            {
                // Converts first and then divides by oRF. In metric, 80T with oRF 1.74225 gives 80
                // / 1.74225 ≈ 45.92.
                return UnitDisplay.ConvertToDisplayUnits(knot, units) / oRF;
            }
        }

        /// <summary>
        /// Factored Tensile Capacity.
        /// </summary>
        [Label("Factored Tensile Capacity")]
        public string FactoredTensileCapacityDisplay
        {
            get
            {

                // IsFofSDependent goes in as asSquare, so "2" is appended to the unit label when
                // it is true. The value is already converted by frac, so it is not converted again
                // here.
                return UnitDisplay.FormatFactoredCapacity(frac, IsFofSDependent, units);
            }
        }

        /// <summary>
        /// FofS Dependent.
        /// </summary>
        private bool fOfSDependent;
        [Label("F of S Dependent")]
        public bool IsFofSDependent
        {
            get { return fOfSDependent; }
            set { fOfSDependent = value; }
        }

        /// <summary>
        /// Force Distribution.
        /// </summary>
        private ForceDistributionType forceDistro;
        [Label("Force Distribution")]
        public ForceDistributionType ForceDistribution
        {
            get { return forceDistro; }
            set { forceDistro = value; }
        }

        /// <summary>
        /// Force Orientation (0-Axial, 1-Parallel to Slice Base).
        /// </summary>
        private double forceOrientation;
        [Label("Force Orientation (0 - Axial, 1 - Parallel to Slice Base)")]
        public double ForceOrientation
        {
            get { return forceOrientation; }
            set { forceOrientation = value; }
        }

        /// <summary>
        /// Interface Adhesion.
        /// </summary>
        [Label("Interface Adhesion")]
        public string InterfaceAdhesionDisplay
        {
            // Uses the default ToString, which follows the current culture. The unit suffix
            // follows with no space, and the value itself is not converted between unit systems.
            get { return cadhesion.ToString() + (units == UnitSystem.Metric ? "(kPa)" : "(psf)"); }
        }

        /// <summary>
        /// c' adhesion (kPa).
        /// </summary>
        private double cadhesion;

        /// <summary>
        /// Surface Area Factor.
        /// </summary>
        [Label("Surface Area Factor")]
        public double SurfaceAreaFactor
        {
            // This is a constant with no setter, and Initialize passes the same value on.
            get { return 2.0; }
        }

        /// <summary>
        /// This method initializes the geosynthetic.
        /// </summary>
        public void Initialize()
        {
            // The properties object is a snapshot, so changes made after this call take effect
            // only when Initialize runs again.
            var properties = new Ixtador.Slope.Reinforcement.GeosyntheticCalculatedProperties();

            // Specific to selected types

            properties.foSDependent = this.IsFofSDependent;

            // Only Parallel selects Integration, and every other distribution type maps to
            // Discrete.
            properties.integrationOption = this.ForceDistribution == ForceDistributionType.Parallel ? Ixtador.Slope.Reinforcement.IntegrationOption.Integration : Ixtador.Slope.Reinforcement.IntegrationOption.Discrete;

            // The tensile capacity set below is unfactored, so the reduction factor travels
            // separately rather than being applied to it here.
            properties.tensileCapacityReductionFactor = this.oRF;

            properties.faceAnchorage = this.Anchorage;

            properties.interfaceAdhesion = this.cadhesion;

            // Passed in degrees, as computed by sigmaFs.
            properties.interfaceShearAngle = this.sigmaFs;

            properties.pulloutReductionFactor = this.ResRF;

            properties.forceOrientation = this.ForceOrientation;

            // Use calculated values
            properties.tensileCapacity = UnitDisplay.ConvertToDisplayUnits(knot, units);

            // Fills in the last field before the snapshot is passed to SetProperties.
            properties.surfaceAreaFactor = SurfaceAreaFactor;

            // Set properties
            this.SetProperties(properties);
        }
        #endregion
        #region EnumeratedTypes

        /// <summary>
        /// These are the two pH ranges that SrfCH recognises. A new member would need its own case
        /// there, or it would get the 2.0 default.
        /// </summary>
        public enum A4pHrange
        {
            [Label("2.0 <= pH < 4.0")]
            Acidic,
            [Label("4.0 <= pH <= 9.0")]
            Neutral1
        }



        /// <summary>
        /// Each member has entries in knot and in all three SrfID tables. Adding a product means
        /// adding cases in all four switches, or it silently gets 2.0 values.
        /// </summary>
        public enum FortracTProduct
        {
            [Label("Fortrac 35T")]
            Fortrac35T,
            [Label("Fortrac 55T")]
            Fortrac55T,
            [Label("Fortrac 65T")]
            Fortrac65T,
            [Label("Fortrac 80T")]
            Fortrac80T,
            [Label("Fortrac 110T")]
            Fortrac110T,
            [Label("Fortrac 150T")]
            Fortrac150T,
            [Label("Fortrac 200T")]
            Fortrac200T,
            [Label("Fortrac 300/50-30T")]
            Fortrac300T,
            [Label("Fortrac 400/50-30T")]
            Fortrac400T,
            [Label("Fortrac 600/50-30T")]
            Fortrac600T,
            [Label("Fortrac 800/100-30T")]
            Fortrac800T,
            [Label("Fortrac 1000/100-30T")]
            Fortrac1000T,
            [Label("Fortrac 1200/100-30T")]
            Fortrac1200T,
            [Label("Fortrac 1400/100-30T")]
            Fortrac1400T,
            [Label("Fortrac 1600/100-30T")]
            Fortrac1600T,

        }
        #endregion
    }
}
