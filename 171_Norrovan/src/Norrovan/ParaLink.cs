/*
 * Models a geogrid reinforcement as a set of editable inputs (product, fill soil, particle size,
 * analysis, temperature, design life, pH and plain settings) from which values are derived again
 * on every read. Tensile capacity comes from a per-product table. Five reduction factors from
 * nested lookup tables are multiplied into one overall factor, which divides the converted
 * capacity for display. The interface shear angle is derived from the soil friction angle and a
 * soil-dependent pullout coefficient. Initialize copies these derived values and the plain
 * settings into a new calculated-properties object and passes it to SetProperties, so it should
 * run after the inputs are set.
 */
using System;
using System.Text;
using Ixtador;
using Ixtador.Slope.Reinforcement;

namespace Norrovan
{
    /// <summary>
    /// Every public property carries a Label. The string-typed ones are formatted views of private
    /// values computed on each read, so there is no cached result to refresh when an input changes.
    /// </summary>
    [Label("ParaLink GeoGrid")]
    public class ParaLink : Geosynthetic
    {
        /// <summary>
        /// Set once in the constructor. Every conversion and unit suffix in this class uses it, so
        /// an existing instance does not see a later change to the detected system.
        /// </summary>
        private UnitSystem unitSystemType;

        /// <summary>
        /// Starts with a zero friction angle, which makes the interface shear angle zero until it
        /// is set. Force orientation starts at 0 and the pullout resistance reduction factor at
        /// 1.0. The product and particle size start at their zero members: the first product and
        /// the smallest particle size.
        /// </summary>
        public ParaLink()
        {
            unitSystemType = UnitFormatter.DetectUnitSystem();
            InternalFrictionAngle = 0;
            ForceOrientation = 0;
            ResRF = 1.0;
        }

        /// <summary>
        /// Selects the row in both the capacity table and the particle-size reduction table, so
        /// changing it moves two factors at once.
        /// </summary>
        [Label("ParaLink Product")]
        public ParaLinkProduct ParaLinkModel
        {
            get;
            set;
        }

        /// <summary>
        /// Used only by granularSoilRF.
        /// </summary>
        [Label("D50 particle size")]
        public ParticleSizeType ParticleSize
        {
            get;
            set;
        }

        /// <summary>
        /// Used only by PulloutCoefficient, which in turn drives the interface shear angle.
        /// </summary>
        [Label("Fill Material")]
        public CommonSoil SoilType
        {
            get;
            set;
        }

        /// <summary>
        /// Entered in degrees; interfaceShearAngle converts it to radians before taking its
        /// tangent.
        /// </summary>
        [Label("Internal Friction Angle of the Soil Structure (°)")]
        public double InternalFrictionAngle
        {
            get;
            set;
        }

        /// <summary>
        /// Chosen only by the fill soil: gravel and sand share 0.9, silt gets 0.7 and clay 0.4. It
        /// scales the tangent of the friction angle rather than the angle itself.
        /// </summary>
        [Label("Pullout Coefficient")]
        public double PulloutCoefficient
        {
            get
            {
                switch (SoilType)
                {
                    case CommonSoil.Clay: //Clay
                        return 0.4;
                    case CommonSoil.Gravel: //Gravel
                    case CommonSoil.Sand: //Sand
                        return 0.9;
                    case CommonSoil.Silt: //Silt
                        return 0.7;
                }
                return 2;
            }
        }

        /// <summary>
        /// Computes atan(coefficient × tan φ) and returns it in degrees, converting to radians for
        /// the trig calls and back. Example: φ = 30° on sand gives atan(0.9 × 0.5774) =
        /// atan(0.5196) ≈ 27.46°. With the listed coefficients, all below 1, the result is smaller
        /// than φ for any φ between 0 and 90.
        /// </summary>
        double interfaceShearAngle
        {
            get
            {
                double intFAngle = InternalFrictionAngle * Math.PI / 180;
                double ifAngle = Math.Atan(PulloutCoefficient * Math.Tan(intFAngle));
                double ifAngleDegrees = ifAngle * 180 / Math.PI;
                return ifAngleDegrees;
            }
        }

        /// <summary>
        /// Rounded to 2 digits for display only; Initialize passes the unrounded angle.
        /// </summary>
        [Label("Interface Shear Angle (°)")]
        public string InterfaceShearAngleDisplay => UnitFormatter.FormatWithPrecision(interfaceShearAngle, 2);

        /// <summary>
        /// Passed unchanged to Initialize as the pullout reduction factor. It is not part of the
        /// overall tensile reduction factor.
        /// </summary>
        [Label("Pullout Resistance Reduction Factor")]
        public double ResRF
        {
            get;
            set;
        }

        /// <summary>
        /// Affects only designLifeRF. Any value other than Static makes that factor 1.
        /// </summary>
        [Label("Analysis")]
        public CommonAnalysis Analysis
        {
            get;
            set;
        }

        /// <summary>
        /// In both designLifeRF and pHRF, C20 selects the first table and every other value selects
        /// the second.
        /// </summary>
        [Label("Temperature")]
        public CommonTemperature Temperature
        {
            get;
            set;
        }

        /// <summary>
        /// Feeds three factors (designLifeRF, pHRF and designRiskRF), so one change here can move
        /// the overall factor three times.
        /// </summary>
        [Label("Design Life")]
        public CommonDesignLife DesignLife
        {
            get;
            set;
        }

        /// <summary>
        /// Used only by pHRF.
        /// </summary>
        [Label("pH")]
        public CommonPHOption PH
        {
            get;
            set;
        }

        /// <summary>
        /// Passed straight through to Initialize; nothing here reads it.
        /// </summary>
        [Label("Face Anchorage")]
        public bool Anchorage
        {
            get;
            set;
        }

        /// <summary>
        /// Passes the raw table value, not the ConvertForSystem result used for the factored
        /// capacity and in Initialize, together with the unit system.
        /// </summary>
        [Label("Tensile Capacity")]
        public string TensileCapacityDisplay => UnitFormatter.FormatWithUnitSuffix(tensileCapacity, unitSystemType);

        /// <summary>
        /// Per-product table. Several returned numbers differ slightly from the number in the
        /// product label (the 200 product returns 201), so check the table rather than the label.
        /// Callers here convert it with ConvertForSystem before dividing or storing it.
        /// </summary>
        private double tensileCapacity
        {
            get
            {
                switch (ParaLinkModel)
                {
                    case ParaLinkProduct.PL100:   //PARALINK 100
                        return 100;
                    case ParaLinkProduct.PL150:   //PARALINK 150
                        return 150;
                    case ParaLinkProduct.PL200:   //PARALINK 200
                        return 201;
                    case ParaLinkProduct.PL250:   //PARALINK 250
                        return 251;
                    case ParaLinkProduct.PL300:   //PARALINK 300
                        return 301;
                    case ParaLinkProduct.PL350:   //PARALINK 350
                        return 351;
                    case ParaLinkProduct.PL400:    //PARALINK 400
                        return 402;
                    case ParaLinkProduct.PL450:    //PARALINK 450
                        return 452;
                    case ParaLinkProduct.PL500:    //PARALINK 500
                        return 502;
                    case ParaLinkProduct.PL550:    //PARALINK 550
                        return 553;
                    case ParaLinkProduct.PL600:    //PARALINK 600
                        return 603;
                    case ParaLinkProduct.PL650:    //PARALINK 650
                        return 653;
                    case ParaLinkProduct.PL700:    //PARALINK 700
                        return 703;
                    case ParaLinkProduct.PL750:    //PARALINK 750
                        return 754;
                    case ParaLinkProduct.PL800:    //PARALINK 800
                        return 804;
                    case ParaLinkProduct.PL850:    //PARALINK 850
                        return 854;
                    case ParaLinkProduct.PL900:    //PARALINK 900
                        return 904;
                    case ParaLinkProduct.PL950:    //PARALINK 950
                        return 956;
                    case ParaLinkProduct.PL1000:    //PARALINK 1000
                        return 1013;
                    case ParaLinkProduct.PL1050:    //PARALINK 1050
                        return 1055;
                    case ParaLinkProduct.PL1100:    //PARALINK 1100
                        return 1105;
                    case ParaLinkProduct.PL1150:    //PARALINK 1150
                        return 1156;
                    case ParaLinkProduct.PL1200:    //PARALINK 1200
                        return 1206;
                    case ParaLinkProduct.PL1250:    //PARALINK 1250
                        return 1257;
                    case ParaLinkProduct.PL1300:    //PARALINK 1300
                        return 1307;
                    case ParaLinkProduct.PL1350:    //PARALINK 1350
                        return 1357;
                    case ParaLinkProduct.PL1500:    //PARALINK 1500
                        return 1508;
                    case ParaLinkProduct.PL1600:    //PARALINK 1600
                        return 1608;
                }
                return 2;
            }
        }

        /// <summary>
        /// Applies only to static analysis; any other analysis returns 1, so the factor drops out
        /// of the product. For static analysis, design life indexes a C20 table or a second table
        /// used for every other temperature, whose values are each larger. Example: Static, C20,
        /// Year60 gives 1.37.
        /// </summary>
        double designLifeRF
        {
            get
            {
                if (Analysis == CommonAnalysis.Static)
                {
                    switch (Temperature)
                    {
                        case CommonTemperature.C20:
                            switch (DesignLife)
                            {
                                case CommonDesignLife.Year2:
                                    return 1.29;
                                case CommonDesignLife.Year60:
                                    return 1.37;
                                case CommonDesignLife.Year120:
                                    return 1.38;
                            }
                            // Reached only for a design life outside the three listed members.
                            return 2;
                        default:
                            switch (DesignLife)
                            {
                                case CommonDesignLife.Year2:
                                    return 1.33;
                                case CommonDesignLife.Year60:
                                    return 1.41;
                                case CommonDesignLife.Year120:
                                    return 1.43;
                            }
                            return 2;
                    }
                }
                return 1;
            }
        }

        /// <summary>
        /// Unlike designLifeRF, this ignores Analysis and so applies to every analysis type.
        /// Temperature picks the C20 table or the other table, then design life picks a row and pH
        /// picks the value. Examples: C20, Year60, PH4To9 gives 1.02; a non-C20 temperature with
        /// Year120 and PH96To11 gives 1.25.
        /// </summary>
        double pHRF
        {
            get
            {
                switch (Temperature)
                {
                    case CommonTemperature.C20:
                        if (DesignLife == CommonDesignLife.Year2)
                        {
                            switch (PH)
                            {
                                case CommonPHOption.PH4To9:
                                    return 1.00;
                                case CommonPHOption.PH91To95:
                                    return 1.00;
                                case CommonPHOption.PH96To11:
                                    return 1.01;
                            }
                            return 2;
                        }
                        if (DesignLife == CommonDesignLife.Year60)
                        {
                            switch (PH)
                            {
                                case CommonPHOption.PH4To9:
                                    return 1.02;
                                case CommonPHOption.PH91To95:
                                    return 1.03;
                                case CommonPHOption.PH96To11:
                                    return 1.07;
                            }
                            return 2;
                        }
                        // Reached for Year120 and for any design life not matched above. The same
                        // holds for the row at the end of the other-temperature branch.
                        switch (PH)
                        {
                            case CommonPHOption.PH4To9:
                                return 1.03;
                            case CommonPHOption.PH91To95:
                                return 1.05;
                            case CommonPHOption.PH96To11:
                                return 1.12;
                        }
                        return 2;
                    default:
                        if (DesignLife == CommonDesignLife.Year2)
                        {
                            switch (PH)
                            {
                                case CommonPHOption.PH4To9:
                                    return 1.01;
                                case CommonPHOption.PH91To95:
                                    return 1.01;
                                case CommonPHOption.PH96To11:
                                    return 1.02;
                            }
                            return 2;
                        }
                        if (DesignLife == CommonDesignLife.Year60)
                        {
                            switch (PH)
                            {
                                case CommonPHOption.PH4To9:
                                    return 1.06;
                                case CommonPHOption.PH91To95:
                                    return 1.10;
                                case CommonPHOption.PH96To11:
                                    return 1.14;
                            }
                            return 2;
                        }
                        switch (PH)
                        {
                            case CommonPHOption.PH4To9:
                                return 1.15;
                            case CommonPHOption.PH91To95:
                                return 1.17;
                            case CommonPHOption.PH96To11: //above 9.6
                                return 1.25;
                        }
                        return 2;
                }
            }
        }

        /// <summary>
        /// Indexed by particle size, then product. Within each size a larger product never gets a
        /// higher factor than a smaller one. The two finer sizes split products into two bands by
        /// enum range tests. The two coarser sizes list products explicitly and add a band edge
        /// between PL450 and PL500. Example: 75 mm fill gives 1.25 for the 100 product and 1.05 for
        /// the 500 product.
        /// </summary>
        double granularSoilRF
        {
            get
            {
                switch (ParticleSize)
                {
                    case ParticleSizeType.SiltySand:  //0.15 mm (Silty Sand)
                        // These range tests rely on the enum's numeric order: PL100 = 0 through
                        // PL650 = 11, and PL700 = 12 through PL1600 = 27. A member inserted out of
                        // that order would land in the wrong band.
                        if (ParaLinkModel >= ParaLinkProduct.PL100 && ParaLinkModel <= ParaLinkProduct.PL650)  //PARALINK 100 - PARALINK 650
                            return 1.01;
                        if (ParaLinkModel >= ParaLinkProduct.PL700 && ParaLinkModel <= ParaLinkProduct.PL1600)  //PARALINK 700 - PARALINK 1600
                            return 1.00;
                        return 2;

                    case ParticleSizeType.ConcreteSand:  //1 mm (Concrete Sand)
                        if (ParaLinkModel >= ParaLinkProduct.PL100 && ParaLinkModel <= ParaLinkProduct.PL650)  //PARALINK 100 - PARALINK 650
                            return 1.02;
                        if (ParaLinkModel >= ParaLinkProduct.PL700 && ParaLinkModel <= ParaLinkProduct.PL1600)   //PARALINK 700 - PARALINK 1600
                            return 1.01;

                        return 2;

                    // Unlike the finer sizes, this branch and the next list each product by name,
                    // so a new enum member needs adding here explicitly.
                    case ParticleSizeType.CoarseGravel:  //13 mm (Coarse Gravel)
                        switch (ParaLinkModel)
                        {
                            case ParaLinkProduct.PL100:   //PARALINK 100
                            case ParaLinkProduct.PL150:   //PARALINK 150
                            case ParaLinkProduct.PL200:   //PARALINK 200
                            case ParaLinkProduct.PL250:   //PARALINK 250
                            case ParaLinkProduct.PL300:   //PARALINK 300
                            case ParaLinkProduct.PL350:   //PARALINK 350
                            case ParaLinkProduct.PL400:    //PARALINK 400
                            case ParaLinkProduct.PL450:    //PARALINK 450
                                return 1.05;
                            case ParaLinkProduct.PL500:    //PARALINK 500
                            case ParaLinkProduct.PL550:    //PARALINK 550
                            case ParaLinkProduct.PL600:    //PARALINK 600
                            case ParaLinkProduct.PL650:    //PARALINK 650
                                return 1.03;
                            case ParaLinkProduct.PL700:    //PARALINK 700
                            case ParaLinkProduct.PL750:    //PARALINK 750
                            case ParaLinkProduct.PL800:    //PARALINK 800
                            case ParaLinkProduct.PL850:    //PARALINK 850
                            case ParaLinkProduct.PL900:    //PARALINK 900
                            case ParaLinkProduct.PL950:    //PARALINK 950
                            case ParaLinkProduct.PL1000: //PARALINK 1000
                            case ParaLinkProduct.PL1050: //PARALINK 1050
                            case ParaLinkProduct.PL1100: //PARALINK 1100
                            case ParaLinkProduct.PL1150: //PARALINK 1150
                            case ParaLinkProduct.PL1200: //PARALINK 1200
                            case ParaLinkProduct.PL1250: //PARALINK 1250
                            case ParaLinkProduct.PL1300: //PARALINK 1300
                            case ParaLinkProduct.PL1350: //PARALINK 1350
                            case ParaLinkProduct.PL1500: //PARALINK 1500
                            case ParaLinkProduct.PL1600: //PARALINK 1600
                                return 1.02;
                        }
                        return 2;

                    // Any particle size not matched above, including a future enum member, uses
                    // this 75 mm table.
                    case ParticleSizeType.MistoGranular:  //75 mm (Misto Granular)
                    default:
                        switch (ParaLinkModel)
                        {
                            case ParaLinkProduct.PL100:    //PARALINK 100
                            case ParaLinkProduct.PL150:    //PARALINK 150
                            case ParaLinkProduct.PL200:    //PARALINK 200
                            case ParaLinkProduct.PL250:    //PARALINK 250
                            case ParaLinkProduct.PL300:    //PARALINK 300
                            case ParaLinkProduct.PL350:    //PARALINK 350
                            case ParaLinkProduct.PL400:   //PARALINK 400
                            case ParaLinkProduct.PL450:   //PARALINK 450
                                return 1.25;
                            case ParaLinkProduct.PL500: //PARALINK 500
                            case ParaLinkProduct.PL550: //PARALINK 550
                            case ParaLinkProduct.PL600: //PARALINK 600
                            case ParaLinkProduct.PL650: //PARALINK 650
                                return 1.05;
                            case ParaLinkProduct.PL700: //PARALINK 700
                            case ParaLinkProduct.PL750: //PARALINK 750
                            case ParaLinkProduct.PL800: //PARALINK 800
                            case ParaLinkProduct.PL850: //PARALINK 850
                            case ParaLinkProduct.PL900: //PARALINK 900
                            case ParaLinkProduct.PL950: //PARALINK 950
                            case ParaLinkProduct.PL1000:    //PARALINK 1000
                            case ParaLinkProduct.PL1050:    //PARALINK 1050
                            case ParaLinkProduct.PL1100:    //PARALINK 1100
                            case ParaLinkProduct.PL1150:    //PARALINK 1150
                            case ParaLinkProduct.PL1200:    //PARALINK 1200
                            case ParaLinkProduct.PL1250:    //PARALINK 1250
                            case ParaLinkProduct.PL1300:    //PARALINK 1300
                            case ParaLinkProduct.PL1350:    //PARALINK 1350
                            case ParaLinkProduct.PL1500:    //PARALINK 1500
                            case ParaLinkProduct.PL1600:    //PARALINK 1600
                                return 1.01;
                        }
                        return 2;
                }
            }
        }

        /// <summary>
        /// Depends only on design life and, unlike designLifeRF, applies whatever the analysis
        /// type. A design life not listed gets 1.05, the same as Year120.
        /// </summary>
        private double designRiskRF
        {
            get
            {
                switch (DesignLife)
                {
                    case CommonDesignLife.Year2:
                        return 1.00;
                    case CommonDesignLife.Year60:
                        return 1.02;
                    case CommonDesignLife.Year120:
                        return 1.05;
                }
                return 1.05;
            }
        }

        /// <summary>
        /// Multiplies the factors. With Static, C20, Year60, PH4To9, 0.15 mm fill and the 100
        /// product: 1.37 × 1.0 (fac) × 1.02 × 1.01 × 1.02 ≈ 1.4396. It is recomputed on each read,
        /// and factoredTensileCapacity divides by it, so it must stay nonzero.
        /// </summary>
        double overallReductionFactor
        {
            get
            {
                return designLifeRF * fac * pHRF * granularSoilRF * designRiskRF;
            }
        }

        /// <summary>
        /// Shown with 4 digits of precision; Initialize passes the unrounded factor.
        /// </summary>
        [Label("Overall Reduction Factor")]
        public string OverallRFDisplay => UnitFormatter.FormatWithPrecision(overallReductionFactor, 4);

        /// <summary>
        /// Converts the table capacity for the detected unit system, then divides by the overall
        /// factor. For the example above, the value before conversion is 100 / 1.4396 ≈ 69.5.
        /// </summary>
        double factoredTensileCapacity
        {
            get
            {
                return UnitFormatter.ConvertForSystem(tensileCapacity, unitSystemType) / overallReductionFactor;
            }
        }

        /// <summary>
        /// Also passes IsFofSDependent and the unit system to the formatter, so toggling that flag
        /// can change this text.
        /// </summary>
        [Label("Factored Tensile Capacity")]
        public string FactoredTensileCapacityDisplay => UnitFormatter.FormatLabel(factoredTensileCapacity, IsFofSDependent, unitSystemType);

        /// <summary>
        /// Defaults to false. Initialize forwards it, and the factored capacity display also reads
        /// it.
        /// </summary>
        bool isFofSDependent = false;

        [Label("F of S Dependent")]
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

        /// <summary>
        /// Starts at the enum's zero member. Initialize maps only Distributed to distributed
        /// integration; every other value becomes concentrated.
        /// </summary>
        private ForceDistributionType forceDistribution;

        [Label("Force Distribution")]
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

        /// <summary>
        /// Starts at 0 from the constructor. The setter accepts any double without a range check,
        /// and Initialize forwards it unchanged.
        /// </summary>
        private double forceOrientation;

        [Label("Force Orientation (0 - Axial, 1 - Parallel to Slice Base)")]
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

        private double interfaceAdhesion;

        /// <summary>
        /// Appends " kPa" when the unit system is Metric and " psf" for every other system. The
        /// number itself is printed without the precision formatting used elsewhere.
        /// </summary>
        [Label("Interface Adhesion")]
        public string InterfaceAdhesionDisplay => interfaceAdhesion.ToString() + (unitSystemType == UnitSystem.Metric ? " kPa" : " psf");

        private double fac = 1.0;

        /// <summary>
        /// A fixed 2.0 that cannot be set; Initialize forwards it.
        /// </summary>
        [Label("Surface Area Factor")]
        public double SurfaceAreaFactor => 2.0;

        /// <summary>
        /// Builds a new object on each call, so inputs changed afterwards reach it only when
        /// Initialize runs again. Capacity is stored converted but not divided, and the overall
        /// reduction factor is stored beside it, so the receiver gets both parts rather than
        /// factoredTensileCapacity.
        /// </summary>
        public void Initialize()
        {
            GeosyntheticCalculatedProperties calculatedProperties = new GeosyntheticCalculatedProperties();
            calculatedProperties.tensileCapacity = UnitFormatter.ConvertForSystem(tensileCapacity, unitSystemType);
            calculatedProperties.interfaceShearAngle = interfaceShearAngle;
            calculatedProperties.pulloutReductionFactor = ResRF;
            calculatedProperties.interfaceAdhesion = interfaceAdhesion;
            calculatedProperties.surfaceAreaFactor = SurfaceAreaFactor;
            calculatedProperties.faceAnchorage = Anchorage;
            calculatedProperties.tensileCapacityReductionFactor = overallReductionFactor;
            calculatedProperties.foSDependent = IsFofSDependent;
            // Any distribution other than Distributed becomes Concentrated.
            calculatedProperties.integrationOption = ForceDistribution == ForceDistributionType.Distributed ? IntegrationOption.Distributed : IntegrationOption.Concentrated;
            calculatedProperties.forceOrientation = ForceOrientation;

            // Called last, only after every field of the object has been filled.
            SetProperties(calculatedProperties);
        }

        /// <summary>
        /// Members are numbered 0 to 27 in ascending product order, and granularSoilRF compares
        /// these numbers. New members must keep that order. There is no member between 1350 and
        /// 1500.
        /// </summary>
        public enum ParaLinkProduct
        {
            [Label("ParaLink 100")]
            PL100 = 0,
            [Label("ParaLink 150")]
            PL150 = 1,
            [Label("ParaLink 200")]
            PL200 = 2,
            [Label("ParaLink 250")]
            PL250 = 3,
            [Label("ParaLink 300")]
            PL300 = 4,
            [Label("ParaLink 350")]
            PL350 = 5,
            [Label("ParaLink 400")]
            PL400 = 6,
            [Label("ParaLink 450")]
            PL450 = 7,
            [Label("ParaLink 500")]
            PL500 = 8,
            [Label("ParaLink 550")]
            PL550 = 9,
            [Label("ParaLink 600")]
            PL600 = 10,
            [Label("ParaLink 650")]
            PL650 = 11,
            [Label("ParaLink 700")]
            PL700 = 12,
            [Label("ParaLink 750")]
            PL750 = 13,
            [Label("ParaLink 800")]
            PL800 = 14,
            [Label("ParaLink 850")]
            PL850 = 15,
            [Label("ParaLink 900")]
            PL900 = 16,
            [Label("ParaLink 950")]
            PL950 = 17,
            [Label("ParaLink 1000")]
            PL1000 = 18,
            [Label("ParaLink 1050")]
            PL1050 = 19,
            [Label("ParaLink 1100")]
            PL1100 = 20,
            [Label("ParaLink 1150")]
            PL1150 = 21,
            [Label("ParaLink 1200")]
            PL1200 = 22,
            [Label("ParaLink 1250")]
            PL1250 = 23,
            [Label("ParaLink 1300")]
            PL1300 = 24,
            [Label("ParaLink 1350")]
            PL1350 = 25,
            [Label("ParaLink 1500")]
            PL1500 = 26,
            [Label("ParaLink 1600")]
            PL1600 = 27,
        }

        /// <summary>
        /// Ordered from finest to coarsest. The zero member, SiltySand, is the default, and any
        /// value outside these four uses the 75 mm table in granularSoilRF.
        /// </summary>
        public enum ParticleSizeType
        {
            [Label("0.15 mm (Silty Sand)")]
            SiltySand = 0,
            [Label("1 mm (Concrete Sand)")]
            ConcreteSand = 1,
            [Label("13 mm (Coarse Gravel)")]
            CoarseGravel = 2,
            [Label("75 mm (Misto Granular)")]
            MistoGranular = 3,
        }
    }
}
