/*
 * Models one geogrid family for a slope analysis: the user picks a product, soil particle size,
 * design life and pH, and the class turns those choices into a nominal tensile capacity, a
 * combined reduction factor and an interface shear angle. Private lookup properties (FRmA, RFdl,
 * RFmd, RFpd) multiply into RFtotal, and dividing the converted capacity by it gives the factored
 * capacity FRallow. The Display properties format these values as strings in the unit system
 * captured when the object is built. Initialize gathers the same values into one
 * GeosyntheticCalculatedProperties object and hands it to SetProperties. Every computed property
 * is re-evaluated from the current inputs on each read, so Initialize should run after all inputs
 * are set.
 */
using System;
using System.Linq;
using Ixtador;
using Ixtador.Slope.Reinforcement;

namespace Weltavex
{
    // Fortrac® T Geogrid
    [Label("Fortrac® T Geogrid")]
    public class FortracT : Geosynthetic
    {
        //Product enum
        public enum FortracTProduct { [Label("Fortrac 35T")] Fortrac35T, //0

            [Label("Fortrac 55T")] Fortrac55T, //1

            [Label("Fortrac 65T")] Fortrac65T, //2

            [Label("Fortrac 80T")] Fortrac80T, //3

            [Label("Fortrac 110T")] Fortrac110T, //4

            [Label("Fortrac 150T")] Fortrac150T, //5

            [Label("Fortrac 200T")] Fortrac200T, //6

            [Label("Fortrac 300/50-30T")] Fortrac300T, //7

            [Label("Fortrac 400/50-30T")] Fortrac400T, //8

            [Label("Fortrac 600/50-30T")] Fortrac600T, //9

            [Label("Fortrac 800/100-30T")] Fortrac800T, //10

            [Label("Fortrac 1000/100-30T")] Fortrac1000T, //11

            [Label("Fortrac 1200/100-30T")] Fortrac1200T, //12

            [Label("Fortrac 1400/100-30T")] Fortrac1400T, //13

            [Label("Fortrac 1600/100-30T")] Fortrac1600T //14
        };

        //pH range enum

        public enum A4pHrange { [Label("2.0 <= pH < 4.0")] Acidic, //0

            /// <summary>
            /// Acidic is enum value 0, so an object whose PH is never set falls in the acidic range
            /// and gets the larger 1.15 degradation factor in RFpd.
            /// </summary>
            [Label("4.0 <= pH <= 9.0")] Neutral1 //1

}
        

        /// <summary>
        /// Read once by the field initializer during construction, so a later change to the
        /// document's unit setting does not reach an existing object; every display property and
        /// Initialize use this stored value.
        /// </summary>
        private UnitSystem unitSystem = UnitFormatting.GetUnitSystem();

        /// <summary>
        /// Both extra factors stay at 1.0 and are multiplied into RFtotal, so they leave the
        /// product unchanged; any value above 1.0 here would lower every factored capacity.
        /// </summary>
        private double RFextra1 = 1.0;
        private double RFextra2 = 1.0;

        /// <summary>
        /// Not assigned anywhere in this class, so it keeps the double default of 0 that Initialize
        /// passes on, which matches the fixed "0" shown by InterfaceAdhesionDisplay.
        /// </summary>
        private double interfaceAdhesion;

        //Constructor 
        public FortracT()
        {
            // Geosynthetic default values
            ForceOrientation = 0;
            // Below 1, the coefficient makes the interface shear angle in FRshtA come out somewhat
            // smaller than the soil's friction angle.
            PulloutCoefficient = 0.9;
            // A factor of 1.0 applies no pullout reduction until the user enters another value.
            ResRF = 1.0;
            // With a zero friction angle, tan 0 = 0, so FRshtA reports 0° until a real angle is
            // entered.
            InternalFrictionAngle = 0;
        }
        #region properties
        // Inputs

        // Product Family
        [Label("Fortrac® T Product")]
        public FortracT.FortracTProduct FortracTModel { get; set; }
        
        // Soil Group
        [Label("Particle Size")]
        public CommonA2 SoilGroup { get; set; }

        // Frictional Angle
        [Label("Internal Friction Angle of the Soil Structure (°)")]
        public double InternalFrictionAngle { get; set; }

        // Geometry Factor
        [Label("Pullout Coefficient")]
        public double PulloutCoefficient { get; set; }

        // Interface Shear
        private double FRshtA
        {
            get
            {
                // Math.Tan and Math.Atan work in radians, so the degree input is converted here
                // and the result is converted back below.
                double radIFA = InternalFrictionAngle * Math.PI / 180.0;
                // Interface angle = atan(coefficient × tan(soil angle)) in degrees; for example
                // 30° with 0.9 gives atan(0.9 × 0.57735) = atan(0.51962) ≈ 27.46°, while a
                // coefficient of 1 returns the soil angle unchanged.
                return Math.Atan(PulloutCoefficient * Math.Tan(radIFA)) * 180.0 / Math.PI;
            }
        }

        [Label("Interface Shear Angle (°)")]
        public string InterfaceShearAngleDisplay
        {
            get
            {
                // Uses FormatValue's default of two decimals with trailing zeros dropped, so
                // 27.4642 shows as "27.46" and 30 as "30"; the decimal separator follows the
                // current culture.
                return UnitFormatting.FormatValue(FRshtA);
            }
        }

        // Resistance Reduction
        [Label("Pullout Resistance Reduction Factor")]
        public double ResRF { get; set; }

        // Design Life
        [Label("Design Life")]
        public CommonA1 DesignLife { get; set; }

        // pH
        [Label("pH")]
        public FortracT.A4pHrange PH { get; set; }

        // Anchorage
        [Label("Face Anchorage")]
        public bool Anchorage { get; set; }

        // Tensile Capacity
        [Label("Tensile Capacity")]
        public string TensileCapacityDisplay
        {
            get
            {
                // FRmA is still in kN/m here because FormatTensileCapacity does its own unit
                // conversion, unlike the factored capacity below, which arrives already converted.
                return UnitFormatting.FormatTensileCapacity(FRmA, unitSystem);
            }
        }
      
        /// <summary>
        /// Nominal, unreduced tensile strength in kN/m for the selected product; it stays in kN/m
        /// inside this class and is converted only where it is shown or handed on.
        /// </summary>
        private double FRmA
        {
          get
          {
                // Each product maps to the leading number in its label. Because Fortrac35T is enum
                // value 0, an object whose model is never set yields 35.
                switch (FortracTModel)
                {
                    case FortracT.FortracTProduct.Fortrac35T:
                        return 35;
                    case FortracT.FortracTProduct.Fortrac55T:
                        return 55;
                    case FortracT.FortracTProduct.Fortrac65T:
                        return 65;
                    case FortracT.FortracTProduct.Fortrac80T:
                        return 80;
                    case FortracT.FortracTProduct.Fortrac110T:
                        return 110;
                    case FortracT.FortracTProduct.Fortrac150T:
                        return 150;
                    case FortracT.FortracTProduct.Fortrac200T:
                        return 200;
                    case FortracT.FortracTProduct.Fortrac300T:
                        return 300;
                    case FortracT.FortracTProduct.Fortrac400T:
                        return 400;
                    case FortracT.FortracTProduct.Fortrac600T:
                        return 600;
                    case FortracT.FortracTProduct.Fortrac800T:
                        return 800;
                    case FortracT.FortracTProduct.Fortrac1000T:
                        return 1000;
                    case FortracT.FortracTProduct.Fortrac1200T:
                        return 1200;
                    case FortracT.FortracTProduct.Fortrac1400T:
                        return 1400;
                    case FortracT.FortracTProduct.Fortrac1600T:
                        return 1600;
                    // Reached only when FortracTModel holds a number with no named member, for
                    // example from a cast; the 2 then flows into the capacity like any real value.
                    default:
                        // unusable value
                        return 2;
                }
            }
        }

        //Reduction Factor
        //Design Life Factor
        private double RFdl
        {
            get
            {
                // Factors rise with design life, from 1.39 at one year to 1.52 at 120 years, so a
                // longer life gives a lower factored capacity.
                switch (DesignLife)
                {
                    //Enum A1
                    case CommonA1.Year1:
                        return 1.39;
                    case CommonA1.Year2:
                        return 1.41;
                    case CommonA1.Year5:
                        return 1.43;
                    case CommonA1.Year10:
                        return 1.45;
                    case CommonA1.Year60:
                        return 1.5;
                    case CommonA1.Year120:
                        return 1.52;
                    default:
                        // unusable value
                        return 2;
                }
            }
        }
        //Mechanical Damage Factor
        private double RFmd
        {
            get
            {
                // The factor depends on both soil particle size and product: finer soil and
                // lighter products get larger factors, and from 80T upward all products share one
                // value per soil group.
                switch (SoilGroup)
                {
                    // Coarse Grain 
                    case CommonA2.CoarseGrain:
                        // Every path of this inner switch returns, so control never falls through
                        // from the coarse-grain case into the next soil group.
                        switch (FortracTModel)
                        {
                            case FortracT.FortracTProduct.Fortrac35T:
                                //Fortrac 35T
                                return 1.10;

                            case FortracT.FortracTProduct.Fortrac55T:
                                //55
                                return 1.09;

                            case FortracT.FortracTProduct.Fortrac65T:
                                //65
                                return 1.06;

                            case FortracT.FortracTProduct.Fortrac80T:
                            //80
                            case FortracT.FortracTProduct.Fortrac110T:
                            //110
                            case FortracT.FortracTProduct.Fortrac150T:
                            //150
                            case FortracT.FortracTProduct.Fortrac200T:
                            //200
                            case FortracT.FortracTProduct.Fortrac300T:
                            //300
                            case FortracT.FortracTProduct.Fortrac400T:
                            //400
                            case FortracT.FortracTProduct.Fortrac600T:
                            //600
                            case FortracT.FortracTProduct.Fortrac800T:
                            //800
                            case FortracT.FortracTProduct.Fortrac1000T:
                            //1000
                            case FortracT.FortracTProduct.Fortrac1200T:
                            //1200
                            case FortracT.FortracTProduct.Fortrac1400T:
                            //1400
                            case FortracT.FortracTProduct.Fortrac1600T:
                                //1600
                                return 1.01;
                            // Reached only for a model number with no named member, as in the
                            // other inner switches.
                            default:
                                // unusable value (***)
                                return 2;
                        }
                    // Mixed Grain
                    case CommonA2.MixedGrain:
                        switch (FortracTModel)
                        {
                            case FortracT.FortracTProduct.Fortrac35T:
                                //Fortrac 35T
                                return 1.12;

                            case FortracT.FortracTProduct.Fortrac55T:
                                //55
                                return 1.11;

                            case FortracT.FortracTProduct.Fortrac65T:
                                //65
                                return 1.07;

                            case FortracT.FortracTProduct.Fortrac80T:
                            //80
                            case FortracT.FortracTProduct.Fortrac110T:
                            //110
                            case FortracT.FortracTProduct.Fortrac150T:
                            //150
                            case FortracT.FortracTProduct.Fortrac200T:
                            //200
                            case FortracT.FortracTProduct.Fortrac300T:
                            //300
                            case FortracT.FortracTProduct.Fortrac400T:
                            //400
                            case FortracT.FortracTProduct.Fortrac600T:
                            //600
                            case FortracT.FortracTProduct.Fortrac800T:
                            //800
                            case FortracT.FortracTProduct.Fortrac1000T:
                            //1000
                            case FortracT.FortracTProduct.Fortrac1200T:
                            //1200
                            case FortracT.FortracTProduct.Fortrac1400T:
                            //1400
                            case FortracT.FortracTProduct.Fortrac1600T:
                                //1600
                                return 1.02;
                            default:
                                // unusable value (***)
                                return 2;
                        }
                    // Fine Grain 
                    case CommonA2.FineGrain:
                    // FineGrain shares its block with default, so any SoilGroup other than
                    // CoarseGrain or MixedGrain, including an undefined one, uses the fine-grain
                    // factors rather than a placeholder.
                    default:
                        switch (FortracTModel)
                        {
                            case FortracT.FortracTProduct.Fortrac35T:
                                //Fortrac 35T
                                return 1.20;

                            case FortracT.FortracTProduct.Fortrac55T:
                                //55
                                return 1.14;

                            case FortracT.FortracTProduct.Fortrac65T:
                                //65
                                return 1.11;

                            case FortracT.FortracTProduct.Fortrac80T:
                            //80
                            case FortracT.FortracTProduct.Fortrac110T:
                            //110
                            case FortracT.FortracTProduct.Fortrac150T:
                            //150
                            case FortracT.FortracTProduct.Fortrac200T:
                            //200
                            case FortracT.FortracTProduct.Fortrac300T:
                            //300
                            case FortracT.FortracTProduct.Fortrac400T:
                            //400
                            case FortracT.FortracTProduct.Fortrac600T:
                            //600
                            case FortracT.FortracTProduct.Fortrac800T:
                            //800
                            case FortracT.FortracTProduct.Fortrac1000T:
                            //1000
                            case FortracT.FortracTProduct.Fortrac1200T:
                            //1200
                            case FortracT.FortracTProduct.Fortrac1400T:
                            //1400
                            case FortracT.FortracTProduct.Fortrac1600T:
                                //1600
                                return 1.07;
                            default:
                                // unusable value (***)
                                return 2;
                        }
                }
            }
        }

        // Polymer Degradation Factor
        private double RFpd
        {
            get
            {
                // The acidic range carries the larger factor, so moving to the neutral range
                // raises the factored capacity by 1.15 / 1.03, about 11.7%.
                switch (PH)
                {
                    //Enum pH
                    case FortracT.A4pHrange.Acidic:
                        return 1.15;
                    case FortracT.A4pHrange.Neutral1:
                        return 1.03;
                    default:
                        // unusable value
                        return 2;
                }
            }
        }

        /// <summary>
        /// Example: Fortrac 35T, one-year life (1.39), coarse grain (1.10) and acidic pH (1.15)
        /// give 1.39 × 1.10 × 1.0 × 1.15 × 1.0 = 1.75835; a placeholder 2 from any lookup enters
        /// the product like any other factor.
        /// </summary>
        private double RFtotal { get { return RFdl * RFmd * RFextra1 * RFpd * RFextra2; } }

        [Label("Overall Reduction Factor")]
        public string OverallRFDisplay
        {
            // Four decimals are used because a product of several two-decimal factors, such as
            // 1.75835, carries more digits than the default two would show.
            get { return UnitFormatting.FormatValue(RFtotal, 4); }
        }

        //Factored Tensile Capacity 
        private double FRallow { get { return (UnitFormatting.ToSelectedUnits(FRmA, unitSystem)) / (RFtotal); } }


        [Label("Factored Tensile Capacity")]
        public string FactoredTensileCapacityDisplay
        {
            get
            {
                // FRallow converts before dividing, so it is already in display units and
                // FormatFactoredCapacity only appends the unit and, when F of S dependent, a
                // trailing asterisk; for the metric example above, 35 / 1.75835 ≈ 19.905 displays
                // as "19.91 kN/m".
                return UnitFormatting.FormatFactoredCapacity(FRallow, IsFofSDependent, unitSystem);
            }
        }

        // FoS Dependent
        [Label("F of S Dependent")]
        public bool IsFofSDependent { get; set; }

        // Force Distribution
        [Label("Force Distribution")]
        public ForceDistributionType ForceDistribution { get; set; }

        // Force Orientation
        [Label("Force Orientation (0 - Axial, 1 - Parallel to Slice Base)")]
        public double ForceOrientation { get; set; }

        //Interface Adhesion

        [Label("Interface Adhesion")]
        public string InterfaceAdhesionDisplay
        {
            // The value is always zero; only the unit label follows the captured unit system, kPa
            // for metric and psf otherwise.
            get => "0" + (unitSystem == UnitSystem.Metric ? " kPa" : " psf");
        }

        // Surface Area Factor
        [Label("Surface Area Factor")]
        public double SurfaceAreaFactor => 2.0;
    
        #endregion
    

        #region call methods  
        // OutputResults / call method (3/8/22)
        public void Initialize()
        {
            // Passes the converted but unreduced capacity with RFtotal as a separate factor, plus
            // the interface shear angle in degrees. integrationOption is Distributed only for a
            // Distributed force distribution and Concentrated for every other value. Each value is
            // computed when this runs, so the object holds the inputs as they stand at that
            // moment.
            SetProperties(new GeosyntheticCalculatedProperties()
            {
                // inputs
                tensileCapacity = UnitFormatting.ToSelectedUnits(FRmA, unitSystem),
                pulloutReductionFactor = ResRF,
                faceAnchorage = Anchorage,
                foSDependent = IsFofSDependent,
                // automation:
                integrationOption = (ForceDistribution == ForceDistributionType.Distributed) ? IntegrationOption.Distributed : IntegrationOption.Concentrated,
                interfaceAdhesion = this.interfaceAdhesion,
                tensileCapacityReductionFactor = RFtotal,
                interfaceShearAngle = FRshtA,
                surfaceAreaFactor = SurfaceAreaFactor,
                forceOrientation = ForceOrientation
            }
            );
        }
        #endregion
    }
}
