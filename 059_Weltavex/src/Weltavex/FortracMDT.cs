/*
 * Describes one geogrid reinforcement for slope analysis through labelled, user-editable settings:
 * product, soil grain size, friction angle, pullout coefficient, design life, pH range, anchorage
 * and force distribution. Read-only properties turn those settings into values by table lookup:
 * the nominal tensile capacity comes from the product, and several reduction factors come from the
 * design life, the soil group with the product, and the pH range. These factors are multiplied
 * into one overall factor, which is used both for display and to compute the factored capacity.
 * Initialize copies the current results into a GeosyntheticCalculatedProperties object and passes
 * it to SetProperties, so the settings must be final before it is called.
 */
using System;
using Ixtador;
using Ixtador.Slope.Reinforcement;

namespace Weltavex
{
    [Label("Fortrac® MDT Geogrids (EBGEO 2010)")]
    public class FortracMDT : Geosynthetic
    {
        /// <summary>
        /// Read once when the object is created; every unit conversion and unit label in this class
        /// uses this stored value.
        /// </summary>
        UnitSystem unit = UnitFormatting.GetUnitSystem();

        /// <summary>
        /// The lookup switches below match on member names, not on position, so reordering these
        /// members does not change any returned value; a new member would fall to the default
        /// branches.
        /// </summary>
        public enum FortracMDTProduct { [Label("Fortrac 35 MDT")] Fortrac35MDT, [Label("Fortrac 55 MDT")] Fortrac55MDT, [Label("Fortrac 80 MDT")] Fortrac80MDT, [Label("Fortrac 110 MDT")] Fortrac110MDT,
            [Label("Fortrac 150 MDT")] Fortrac150MDT, [Label("Fortrac 200 MDT")] Fortrac200MDT, [Label("Fortrac R 300/50-30 MDT")] Fortrac300MDT, [Label("Fortrac R 400/50-30 MDT")] Fortrac400MDT,
            [Label("Fortrac R 600/50/30 MDT")] Fortrac600MDT, [Label("Fortrac R 800/100-30 MDT")] Fortrac800MDT, [Label("Fortrac R 1000/100-30 MDT")] Fortrac1000MDT };
        /// <summary>
        /// MDTinstallation tests Sand and SandyGravel explicitly, and its final else serves
        /// CrushedGravel along with any other value.
        /// </summary>
        public enum MDTSoilGroup { [Label("Sand 0/2 mm")] Sand, [Label("Sandy Gravel 0/63 mm")] SandyGravel, [Label("Crushed Gravel 0/63 mm")] CrushedGravel };
        public enum MDTDesignLife { [Label("1 year")] Year1, [Label("5 years")] Year5, [Label("10 years")] Year10, [Label("60 years")] Year60, [Label("120 years")] Year120 };
        /// <summary>
        /// Only one member is declared, so ChemicalValue returns 1.03 for every declared value of
        /// PH.
        /// </summary>
        public enum MDTpHrange {[Label("4 <= pH <= 12.5")] FillMaterial};
        [Label("Fortrac® T Product")]
        public FortracMDTProduct FortracMDTModel
        {
            get { return _FortracMDTModel; }
            set { _FortracMDTModel = value; }
        }
        FortracMDTProduct _FortracMDTModel;
        [Label("Particle Size")]
        public MDTSoilGroup SoilGroup
        {
            get { return _SoilGroup; }
            set { _SoilGroup = value; }
        }
        MDTSoilGroup _SoilGroup;
        [Label("Internal Friction Angle of the Soil Structure (°)")]
        public double InternalFrictionAngle
        {
            get { return _InternalFrictionAngle; }
            set { _InternalFrictionAngle = value; }
        }
        double _InternalFrictionAngle = 0.0;
        [Label("Pullout Coefficient")]
        public double PulloutCoefficient
        {
            get { return _PulloutCoefficient; }
            set { _PulloutCoefficient = value; }
        }
        double _PulloutCoefficient = 0.9;
        /// <summary>
        /// Reduces the soil friction angle by the pullout coefficient in tangent space, then
        /// converts back to degrees. For 30° and 0.9: tan 30° = 0.5774, times 0.9 = 0.5196, and
        /// atan gives about 27.46°. A coefficient of 1 returns the friction angle unchanged.
        /// </summary>
        double InterfaceShearAngle
        {
            get
            {
                double prad = InternalFrictionAngle * Math.PI / 180;
                return Math.Atan(PulloutCoefficient * Math.Tan(prad)) * 180 / Math.PI;
            }
        }
        [Label("Interface Shear Angle (°)")]
        public string InterfaceShearAngleDisplay
        {
            get { return UnitFormatting.FormatValue(InterfaceShearAngle, 2); }
        }
        [Label("Pullout Resistance Reduction Factor")]
        public double ResRF
        {
            get { return _ResRF; }
            set { _ResRF = value; }
        }
        double _ResRF = 1.0;
        [Label("Design Life")]
        public MDTDesignLife DesignLife
        {
            get { return _DesignLife; }
            set { _DesignLife = value; }
        }
        MDTDesignLife _DesignLife;
        [Label("pH")]
        public MDTpHrange PH
        {
            get { return _PH; }
            set { _PH = value; }
        }
        MDTpHrange _PH;
        [Label("Face Anchorage")]
        public bool Anchorage
        {
            get { return _Anchorage; }
            set { _Anchorage = value; }
        }
        bool _Anchorage;
        /// <summary>
        /// Both factors are fixed at 1.0 and no member here changes them, so they leave the product
        /// in RedFactor unchanged.
        /// </summary>
        double _ConnectionFactor = 1.0;
        double _DynamicFactor = 1.0;
        [Label("Tensile Capacity")]
        public string TensileCapacityDisplay
        {
            get { return UnitFormatting.FormatTensileCapacity(TensileCapacity, unit); }
        }
        /// <summary>
        /// Nominal strength taken from the product selection, before unit conversion and before any
        /// reduction; values outside the declared members return 2.0.
        /// </summary>
        double TensileCapacity
        {
            get
            {
                switch (FortracMDTModel)
                {
                    case FortracMDTProduct.Fortrac35MDT: return 35.0;
                    case FortracMDTProduct.Fortrac55MDT: return 55.0;
                    case FortracMDTProduct.Fortrac80MDT: return 80.0;
                    case FortracMDTProduct.Fortrac110MDT: return 110.0;
                    case FortracMDTProduct.Fortrac150MDT: return 150.0;
                    case FortracMDTProduct.Fortrac200MDT: return 200.0;
                    case FortracMDTProduct.Fortrac300MDT: return 300.0;
                    case FortracMDTProduct.Fortrac400MDT: return 400.0;
                    case FortracMDTProduct.Fortrac600MDT: return 600.0;
                    case FortracMDTProduct.Fortrac800MDT: return 800.0;
                    case FortracMDTProduct.Fortrac1000MDT: return 1000.0;
                    default: return 2.0;
                }
            }
        }
        /// <summary>
        /// Creep factor keyed only by design life; it rises from 1.32 at one year to 1.40 at 120
        /// years, and values outside the enum return 2.0.
        /// </summary>
        double LongTerm
        {
            get
            {
                switch (DesignLife)
                {
                    case MDTDesignLife.Year1: return 1.32;
                    case MDTDesignLife.Year5: return 1.35;
                    case MDTDesignLife.Year10: return 1.36;
                    case MDTDesignLife.Year60: return 1.39;
                    case MDTDesignLife.Year120: return 1.40;
                    default: return 2.0;
                }
            }
        }
        /// <summary>
        /// Installation-damage factor looked up by soil group first and then by product; for
        /// example, SandyGravel with the 80 product gives 1.18. For Sand and SandyGravel the
        /// factors generally fall as product strength rises, and in every group they stay between
        /// 1.02 and 1.35 for declared members.
        /// </summary>
        double MDTinstallation
        {
            get
            {
                if (SoilGroup == MDTSoilGroup.Sand)
                {
                    switch (FortracMDTModel)
                    {
                        case FortracMDTProduct.Fortrac35MDT: return 1.24;
                        case FortracMDTProduct.Fortrac55MDT: return 1.18;
                        case FortracMDTProduct.Fortrac80MDT: return 1.11;
                        case FortracMDTProduct.Fortrac110MDT: return 1.02;
                        case FortracMDTProduct.Fortrac150MDT: return 1.02;
                        case FortracMDTProduct.Fortrac200MDT: return 1.02;
                        case FortracMDTProduct.Fortrac300MDT: return 1.03;
                        case FortracMDTProduct.Fortrac400MDT: return 1.05;
                        case FortracMDTProduct.Fortrac600MDT: return 1.06;
                        case FortracMDTProduct.Fortrac800MDT: return 1.06;
                        case FortracMDTProduct.Fortrac1000MDT:
                            return 1.06;
                        default: return 2.0;
                    }
                }
                else if (SoilGroup == MDTSoilGroup.SandyGravel)
                {
                    switch (FortracMDTModel)
                    {
                        case FortracMDTProduct.Fortrac35MDT: return 1.31;
                        case FortracMDTProduct.Fortrac55MDT: return 1.25;
                        case FortracMDTProduct.Fortrac80MDT: return 1.18;
                        case FortracMDTProduct.Fortrac110MDT: return 1.09;
                        case FortracMDTProduct.Fortrac150MDT: return 1.09;
                        case FortracMDTProduct.Fortrac200MDT: return 1.08;
                        case FortracMDTProduct.Fortrac300MDT: return 1.07;
                        case FortracMDTProduct.Fortrac400MDT: return 1.05;
                        case FortracMDTProduct.Fortrac600MDT: return 1.04;
                        case FortracMDTProduct.Fortrac800MDT: return 1.04;
                        case FortracMDTProduct.Fortrac1000MDT:
                            return 1.04;
                        default: return 2.0;
                    }
                }
                else
                {
                    switch (FortracMDTModel)
                    {
                        case FortracMDTProduct.Fortrac35MDT: return 1.35;
                        case FortracMDTProduct.Fortrac55MDT: return 1.31;
                        case FortracMDTProduct.Fortrac80MDT: return 1.24;
                        case FortracMDTProduct.Fortrac110MDT: return 1.15;
                        case FortracMDTProduct.Fortrac150MDT: return 1.14;
                        case FortracMDTProduct.Fortrac200MDT: return 1.12;
                        case FortracMDTProduct.Fortrac300MDT: return 1.12;
                        case FortracMDTProduct.Fortrac400MDT: return 1.06;
                        case FortracMDTProduct.Fortrac600MDT: return 1.02;
                        case FortracMDTProduct.Fortrac800MDT: return 1.02;
                        case FortracMDTProduct.Fortrac1000MDT:
                            return 1.02;
                        default: return 2.0;
                    }
                }
            }
        }
        double ChemicalValue
        {
            get
            {
                if (PH == MDTpHrange.FillMaterial)
                    return 1.03;
                else
                    return 2.0;
            }
        }
        /// <summary>
        /// Product of all partial factors. For 120 years, Sand and the 35 product: 1.40 × 1.24 ×
        /// 1.0 × 1.03 × 1.0 = 1.78808.
        /// </summary>
        double RedFactor
        {
            get { return LongTerm * MDTinstallation * _ConnectionFactor * ChemicalValue * _DynamicFactor; }
        }
        [Label("Overall Reduction Factor")]
        public string OverallRFDisplay
        {
            get { return UnitFormatting.FormatValue(RedFactor, 4); }
        }
        /// <summary>
        /// Conversion happens before division, so the factor applies in the selected units; with
        /// the example factor 1.78808 and a converted capacity of 35, the result is about 19.57.
        /// </summary>
        double FactoredTensileCapacity
        {
            get { return UnitFormatting.ToSelectedUnits(TensileCapacity, unit) / RedFactor; }
        }
        [Label("Factored Tensile Capacity")]
        public string FactoredTensileCapacityDisplay
        {
            // The F of S flag is passed along so the formatter can decide how the factored value
            // is presented.
            get { return UnitFormatting.FormatFactoredCapacity(FactoredTensileCapacity, IsFofSDependent, unit); }
        }
        [Label("F of S Dependent")]
        public bool IsFofSDependent
        {
            get { return _IsFofSDependent; }
            set { _IsFofSDependent = value; }
        }
        bool _IsFofSDependent = false;
        [Label("Force Distribution")]
        public ForceDistributionType ForceDistribution
        {
            get { return _ForceDistribution; }
            set { _ForceDistribution = value; }
        }
        ForceDistributionType _ForceDistribution;
        [Label("Force Orientation (0 - Axial, 1 - Parallel to Slice Base)")]
        public double ForceOrientation
        {
            get { return _ForceOrientation; }
            set { _ForceOrientation = value; }
        }
        double _ForceOrientation = 0;
        [Label("Interface Adhesion")]
        public string InterfaceAdhesionDisplay
        {
            // The stored number is printed as is, with no conversion; only the unit suffix depends
            // on the unit system, kPa for metric and psf otherwise.
            get { return _InterfaceAdhesion.ToString() + (unit == UnitSystem.Metric ? " kPa" : " psf"); }
        }
        double _InterfaceAdhesion = 0.0;
        [Label("Surface Area Factor")]
        public double SurfaceAreaFactor
        {
            // Constant, so it cannot be edited from the property display.
            get { return 2.0; }
        }
        /// <summary>
        /// Takes a snapshot: every value is computed and copied at call time, so later changes to
        /// the settings take effect only after Initialize is called again.
        /// </summary>
        public void Initialize()
        {
            GeosyntheticCalculatedProperties g = new GeosyntheticCalculatedProperties();
            g.foSDependent = IsFofSDependent;
            // Any distribution other than Distributed maps to Concentrated.
            g.integrationOption = ForceDistribution == ForceDistributionType.Distributed ? IntegrationOption.Distributed : IntegrationOption.Concentrated;
            g.interfaceAdhesion = _InterfaceAdhesion;
            // The capacity below is passed unreduced, with the overall factor supplied separately
            // here rather than already divided in as FactoredTensileCapacity does.
            g.tensileCapacityReductionFactor = RedFactor;
            g.interfaceShearAngle = InterfaceShearAngle;
            g.faceAnchorage = Anchorage;
            g.surfaceAreaFactor = SurfaceAreaFactor;
            g.forceOrientation = ForceOrientation;
            g.tensileCapacity = UnitFormatting.ToSelectedUnits(TensileCapacity, unit);
            g.pulloutReductionFactor = ResRF;

            // Called last, after every field of g is filled, so the base class receives a complete
            // set of properties.
            SetProperties(g);
        }
    }
}
