using System;
using System.Linq;
using System.Threading.Tasks;
using Ixtador;
using Ixtador.Slope;
using Ixtador.Slope.Reinforcement;

namespace Weltavex
{
    [Label("Fortrac® MDT Geogrids (ISO/TR 20432)")]
    public class FortracMDT_ISO : Geosynthetic
    {
        /// <summary>
        /// Product offered by Weltavex - Fortrac MDT
        /// </summary>
        public enum FortracMDTProduct_ISO
        {
            [Label("Fortrac 35 MDT")] Fortrac35MDT,
            [Label("Fortrac 55 MDT")] Fortrac55MDT,
            [Label("Fortrac 80 MDT")] Fortrac80MDT,
            [Label("Fortrac 110 MDT")] Fortrac110MDT,
            [Label("Fortrac 150 MDT")] Fortrac150MDT,
            [Label("Fortrac 200 MDT")] Fortrac200MDT,
            [Label("Fortrac R 300/50-30 MDT")] Fortrac300MDT,
            [Label("Fortrac R 400/50-30 MDT")] Fortrac400MDT,
            [Label("Fortrac R 600/50/30 MDT")] Fortrac600MDT,
            [Label("Fortrac R 800/100-30 MDT")] Fortrac800MDT,
            [Label("Fortrac R 1000/100-30 MDT")] Fortrac1000MDT
        }
        /// <summary>
        /// Soil parameter options for soil inside MSE wall structure
        /// </summary>
        public enum MDTSoilGroup_ISO
        {
            [Label("Sand 0/2 mm")] Sand,
            [Label("Sandy Gravel 0/63 mm")] SandyGravel,
            [Label("Crushed Gravel 0/63 mm")] CrushedGravel
        }

        /// <summary>
        /// pH options of the entire construction wall structure
        /// </summary>
        public enum MDTpHrange_ISO
        {
            [Label("2 <= pH < 3")] Acidic,
            [Label("3<= pH <= 10")] Neutral,
            [Label("10 < pH <= 12.5")] Alkaline
        }
        /// <summary>
        /// Design life options
        /// </summary>
        public enum MDTDesignLife_ISO
        {
            [Label("10 years")] Year10,
            [Label("60 years")] Year60,
            [Label("120 years")] Year120
        }

        UnitSystem m_UnitSystem = UnitFormatting.GetUnitSystem();

        /// <summary>
        /// Additional factor applied to the overall reduction factor
        /// </summary>
        private double m_AdditionalReductionFactor = 1;

        /// <summary>
        /// Fortrac MDT product offered by Weltavex
        /// </summary>
        [Label("Fortrac® T Product")]
        public FortracMDTProduct_ISO FortracMDTModel { get; set; } = FortracMDTProduct_ISO.Fortrac35MDT;
        /// <summary>
        /// Particle size
        /// </summary>
        [Label("Particle Size")]
        public MDTSoilGroup_ISO SoilGroup { get; set; } = MDTSoilGroup_ISO.Sand;
        /// <summary>
        /// Internal Friction Angle
        /// </summary>
        [Label("Internal Friction Angle of the Soil Structure (°)")]
        public double InternalFrictionAngle { get; set; } = 0;
        /// <summary>
        /// Pullout Coefficient ()
        /// </summary>
        [Label("Pullout Coefficient")]
        public double PulloutCoefficient { get; set; } = 0.9;
        /// <summary>
        /// Interface shear resistance angle
        /// </summary>
        private double InterfaceShearAngle
        {
            // The piece of code below need to convert radian to degree and other way around
            get
            {
                // convert the angle from degree to radian
                double PhiDegree = InternalFrictionAngle;
                double PhiRad = PhiDegree * Math.PI / 180; // in radian
                double deltaRad = Math.Atan(PulloutCoefficient * Math.Tan(PhiRad));
                // convert the angle from radian to degree
                return deltaRad * 180 / Math.PI;
            }
        }
        /// <summary>
        /// Interface shear resistance angle display
        /// </summary>
        [Label("Interface Shear Angle (°)")]
        public string InterfaceShearAngleDisplay
        {
            get { return UnitFormatting.FormatValue(InterfaceShearAngle, 2); }
        }
        /// <summary>
        /// Pullout Interaction Coefficient
        /// </summary>
        [Label("Pullout Resistance Reduction Factor")]
        public double ResRF { get; set; } = 1;
        /// <summary>
        /// Design life
        /// </summary>
        [Label("Design Life")]
        public MDTDesignLife_ISO DesignLife { get; set; } = MDTDesignLife_ISO.Year10;
        /// <summary>
        /// pH range
        /// </summary>
        [Label("pH")]
        public MDTpHrange_ISO PH { get; set; }
        /// <summary>
        /// face anchorage 
        /// </summary>
        [Label("Face Anchorage")]
        public bool Anchorage { get; set; } = false;

        /// <summary>
        /// Ultimate tensile capacity related to specific FortracMDT product
        /// </summary>
        [Label("Tensile Capacity")]
        public string TensileCapacityDisplay
        {
            get { return UnitFormatting.FormatTensileCapacity(TensileCapacity, m_UnitSystem); }
        }
        private double TensileCapacity
        {
            get
            {
                switch (FortracMDTModel)
                {
                    case FortracMDTProduct_ISO.Fortrac35MDT:
                        return 35;
                    case FortracMDTProduct_ISO.Fortrac55MDT:
                        return 55;
                    case FortracMDTProduct_ISO.Fortrac80MDT:
                        return 80;
                    case FortracMDTProduct_ISO.Fortrac110MDT:
                        return 110;
                    case FortracMDTProduct_ISO.Fortrac150MDT:
                        return 150;
                    case FortracMDTProduct_ISO.Fortrac200MDT:
                        return 200;
                    case FortracMDTProduct_ISO.Fortrac300MDT:
                        return 300;
                    case FortracMDTProduct_ISO.Fortrac400MDT:
                        return 400;
                    case FortracMDTProduct_ISO.Fortrac600MDT:
                        return 600;
                    case FortracMDTProduct_ISO.Fortrac800MDT:
                        return 800;
                    case FortracMDTProduct_ISO.Fortrac1000MDT:
                        return 1000;
                    default:
                        return 2;
                }
            }
        }

        /// <summary>
        /// Creep reduction factor related to specific design life
        /// </summary>
        private double PartialFactor0
        {
            get
            {
                switch (DesignLife)
                {
                    case MDTDesignLife_ISO.Year10:
                        return 1.36;
                    case MDTDesignLife_ISO.Year60:
                        return 1.39;
                    case MDTDesignLife_ISO.Year120:
                        return 1.40;
                    default:
                        return 2;
                }
            }
        }
        /// <summary>
        /// Partial factor related to specific soil group and FortracMDT product
        /// </summary>
        private double PartialFactor1
        {
            get
            {
                if (SoilGroup == MDTSoilGroup_ISO.Sand)
                {
                    switch (FortracMDTModel)
                    {
                        case FortracMDTProduct_ISO.Fortrac35MDT:
                            return 1.24;
                        case FortracMDTProduct_ISO.Fortrac55MDT:
                            return 1.18;
                        case FortracMDTProduct_ISO.Fortrac80MDT:
                            return 1.11;
                        case FortracMDTProduct_ISO.Fortrac110MDT:
                        case FortracMDTProduct_ISO.Fortrac150MDT:
                        case FortracMDTProduct_ISO.Fortrac200MDT:
                            return 1.02;
                        case FortracMDTProduct_ISO.Fortrac300MDT:
                            return 1.03;
                        case FortracMDTProduct_ISO.Fortrac400MDT:
                            return 1.05;
                        case FortracMDTProduct_ISO.Fortrac600MDT:
                        case FortracMDTProduct_ISO.Fortrac800MDT:
                        case FortracMDTProduct_ISO.Fortrac1000MDT:
                            return 1.06;
                        default:
                            return 2;
                    }
                }
                else if (SoilGroup == MDTSoilGroup_ISO.SandyGravel)
                {
                    switch (FortracMDTModel)
                    {
                        case FortracMDTProduct_ISO.Fortrac35MDT:
                            return 1.31;
                        case FortracMDTProduct_ISO.Fortrac55MDT:
                            return 1.25;
                        case FortracMDTProduct_ISO.Fortrac80MDT:
                            return 1.18;
                        case FortracMDTProduct_ISO.Fortrac110MDT:
                        case FortracMDTProduct_ISO.Fortrac150MDT:
                            return 1.09;
                        case FortracMDTProduct_ISO.Fortrac200MDT:
                            return 1.08;
                        case FortracMDTProduct_ISO.Fortrac300MDT:
                            return 1.07;
                        case FortracMDTProduct_ISO.Fortrac400MDT:
                            return 1.05;
                        case FortracMDTProduct_ISO.Fortrac600MDT:
                        case FortracMDTProduct_ISO.Fortrac800MDT:
                        case FortracMDTProduct_ISO.Fortrac1000MDT:
                            return 1.04;
                        default:
                            return 2;
                    }
                }
                else
                {
                    switch (FortracMDTModel)
                    {
                        case FortracMDTProduct_ISO.Fortrac35MDT:
                            return 1.35;
                        case FortracMDTProduct_ISO.Fortrac55MDT:
                            return 1.31;
                        case FortracMDTProduct_ISO.Fortrac80MDT:
                            return 1.24;
                        case FortracMDTProduct_ISO.Fortrac110MDT:
                            return 1.15;
                        case FortracMDTProduct_ISO.Fortrac150MDT:
                            return 1.14;
                        case FortracMDTProduct_ISO.Fortrac200MDT:
                        case FortracMDTProduct_ISO.Fortrac300MDT:
                            return 1.12;
                        case FortracMDTProduct_ISO.Fortrac400MDT:
                            return 1.06;
                        case FortracMDTProduct_ISO.Fortrac600MDT:
                        case FortracMDTProduct_ISO.Fortrac800MDT:
                        case FortracMDTProduct_ISO.Fortrac1000MDT:
                            return 1.02;
                        default:
                            return 2;
                    }
                }
            }
        }
        /// <summary>
        /// Pull-out resistance reduction factor related to specific pH range
        /// </summary>
        private double PartialFactor2
        {
            get
            {
                switch (PH)
                {
                    case MDTpHrange_ISO.Acidic:
                        return 1;
                    case MDTpHrange_ISO.Neutral:
                        return 1;
                    case MDTpHrange_ISO.Alkaline:
                        return 1;
                    default:
                        return 2;
                }
            }
        }
        /// <summary>
        /// Damage reduction factor related to specific pH range and design life
        /// </summary>
        private double PartialFactor3
        {
            get
            {
                if (PH != MDTpHrange_ISO.Neutral)
                {
                    switch (DesignLife)
                    {
                        case MDTDesignLife_ISO.Year10:
                            return 1;
                        case MDTDesignLife_ISO.Year60:
                            return 1.04;
                        case MDTDesignLife_ISO.Year120:
                            return 1.26;
                        default:
                            return 2;
                    }
                }
                else return 1;
            }
        }

        /// <summary>
        /// Overall reduction factor
        /// </summary>
        private double OverallReductionFactor => PartialFactor0 * PartialFactor1 * m_AdditionalReductionFactor * PartialFactor2 * PartialFactor3;
        /// <summary>
        /// Overall reduction factor
        /// </summary>
        [Label("Overall Reduction Factor")]
        public string OverallRFDisplay
        {
            get
            {
                return UnitFormatting.FormatValue(OverallReductionFactor, 4);
            }
        }

        /// <summary>
        /// Factored tensile capacity
        /// </summary>
        private double FactoredTensileCapacity => UnitFormatting.ToSelectedUnits(TensileCapacity, m_UnitSystem) / OverallReductionFactor;
        /// <summary>
        /// Factored tensile capacity display
        /// </summary>
        [Label("Factored Tensile Capacity")]
        public string FactoredTensileCapacityDisplay => UnitFormatting.FormatFactoredCapacity(FactoredTensileCapacity, IsFofSDependent, m_UnitSystem);
        /// <summary>
        /// Check if the factored capacity is a function of sigma of Sn
        /// </summary>
        [Label("F of S Dependent")]
        public bool IsFofSDependent { get; set; }

        /// <summary>
        /// Force distribution to used for calculating factored tensile forces
        /// </summary>
        [Label("Force Distribution")]
        public ForceDistributionType ForceDistribution { get; set; } = ForceDistributionType.Distributed;
        /// <summary>
        /// Direction of force applied to geosynthetic used for calculating factored tensile forces
        /// </summary>
        [Label("Force Orientation (0 - Axial, 1 - Parallel to Slice Base)")]
        public double ForceOrientation { get; set; } = 0;
        /// <summary>
        /// Interface adhesion factor
        /// </summary>
        private double m_InterfaceAdhesion;
        /// <summary>
        /// Interface adhesion factor display
        /// </summary>
        [Label("Interface Adhesion")]
        public string InterfaceAdhesionDisplay => m_InterfaceAdhesion.ToString() + (m_UnitSystem == Ixtador.UnitSystem.Metric ? " kPa" : " psf");
        /// <summary>
        /// Surface area factor for underside of geosynthetic used for calculating allowable pull-out capacity. We take the equation here: parallel surface only that is rE=2
        /// More detail refers to Eq 10.15 in Slope book by Chowdhury et al. (2010)
        /// </summary>
        [Label("Surface Area Factor")]
        public double SurfaceAreaFactor => 2;

        /// <summary>
        /// Initialize the FortracMDT Model
        /// </summary>
        public void Initialize()
        {
            // Pass the computed properties from the FortracMDT Model
            GeosyntheticCalculatedProperties geoProps = new GeosyntheticCalculatedProperties
            {
                tensileCapacity = UnitFormatting.ToSelectedUnits(TensileCapacity, m_UnitSystem),
                foSDependent = IsFofSDependent,
                integrationOption = (ForceDistribution == ForceDistributionType.Distributed ?
                                     IntegrationOption.Distributed : IntegrationOption.Concentrated),
                forceOrientation = ForceOrientation,
                surfaceAreaFactor = SurfaceAreaFactor,
                interfaceAdhesion = m_InterfaceAdhesion,
                interfaceShearAngle = InterfaceShearAngle,
                pulloutReductionFactor = ResRF,
                tensileCapacityReductionFactor = OverallReductionFactor,
                faceAnchorage = Anchorage,
            };
            base.SetProperties(geoProps);
        }
    }
}
