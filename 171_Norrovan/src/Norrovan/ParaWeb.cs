/*
 * Models one grid reinforcement for slope analysis: its properties hold the user's choices, and
 * private getters turn those choices into design values through fixed lookup tables. ed picks a
 * raw strength from the model and sheath, ee spreads it over the horizontal spacing, and ef, eg,
 * eh and ei are multiplied into the overall factor ej. Every derived value is worked out again on
 * each read, so it always follows the current settings. Initialize copies the settings and derived
 * values into a GeosyntheticCalculatedProperties and hands it to the base class, so all settings
 * must be made before it is called.
 */
using Ixtador;
using Ixtador.Slope.Reinforcement;
using Ixtador.UniversalUnits;
using System;

namespace Norrovan;

[Label("ParaWeb GeoGrid")]
public class ParaWeb : Geosynthetic
{
    /// <summary>
    /// Unit system read once in the constructor; it sets how ee and ek are rounded and whether the
    /// adhesion text ends in kPa or psf.
    /// </summary>
    private UnitSystem bk;

    private ParaWebProduct bl;

    private ParticleSizeType bm;

    private CommonSoil bn;

    private double bo;

    private double bp;

    private SheathType bq;

    private double br;

    private CommonAnalysis bs;

    private CommonTemperature bt;

    private CommonDesignLife bu;

    private CommonPHOption bv;

    /// <summary>
    /// Backs IsFofSDependent; the flag goes both to the rounding of the factored capacity display
    /// and into the properties sent by Initialize.
    /// </summary>
    private bool bx;

    private ForceDistributionType bz;

    private double ca;

    private double cb;

    /// <summary>
    /// Extra multiplier in the product ej; no code here assigns it after this initializer, so it
    /// stays 1.0 and leaves the product unchanged.
    /// </summary>
    private double bw = 1.0;

    [Label("ParaWeb Product")]
    public ParaWebProduct ParaWebModel
    {
        get
        {
            return this.bl;
        }
        set
        {
            this.bl = value;
        }
    }

    [Label("D50 Particle Size")]
    public ParticleSizeType ParticleSize
    {
        get
        {
            return this.bm;
        }
        set
        {
            this.bm = value;
        }
    }

    [Label("Fill Material")]
    public CommonSoil SoilType
    {
        get
        {
            return this.bn;
        }
        set
        {
            this.bn = value;
        }
    }

    [Label("Internal Friction Angle of the Soil Structure (°)")]
    public double InternalFrictionAngle
    {
        get
        {
            return this.bo;
        }
        set
        {
            this.bo = value;
        }
    }

    /// <summary>
    /// Picked from the fill soil alone; a CommonSoil value not listed here falls through to 2.0.
    /// </summary>
    [Label("Pullout Coefficient")]
    public double PulloutCoefficient
    {
        get
        {
            return this.SoilType switch
            {
                CommonSoil.Clay => 0.4,
                CommonSoil.Gravel => 0.9,
                CommonSoil.Silt or CommonSoil.Sand => 0.7,
                _ => 2.0,
            };
        }
    }

    /// <summary>
    /// Turns the friction angle into an interface angle as atan(coefficient × tan φ), converting
    /// degrees to radians and back. Example: φ = 30° with Sand gives tan 30° = 0.5774, times 0.7 =
    /// 0.4041, atan ≈ 22.0°. With φ at its default of 0 the result is 0°.
    /// </summary>
    private double ec
    {
        get
        {
            double num = this.InternalFrictionAngle * (Math.PI / 180.0);
            return Math.Atan(this.PulloutCoefficient * Math.Tan(num)) * (180.0 / Math.PI);
        }
    }

    [Label("Interface Shear Angle (°)")]
    public string InterfaceShearAngleDisplay => this.ec.ToRounded(2u);

    [Label("Pullout Resistance Reduction Factor")]
    public double ResRF
    {
        get
        {
            return this.bp;
        }
        set
        {
            this.bp = value;
        }
    }

    [Label("Sheath Type")]
    public SheathType Sheath
    {
        get
        {
            return this.bq;
        }
        set
        {
            this.bq = value;
        }
    }

    [Label("Horizontal Spacing (m)")]
    public double HorizontalSpacing
    {
        get
        {
            return this.br;
        }
        set
        {
            this.br = value;
        }
    }

    [Label("Analysis")]
    public CommonAnalysis Analysis
    {
        get
        {
            return this.bs;
        }
        set
        {
            this.bs = value;
        }
    }

    [Label("Temperature")]
    public CommonTemperature Temperature
    {
        get
        {
            return this.bt;
        }
        set
        {
            this.bt = value;
        }
    }

    [Label("Design Life")]
    public CommonDesignLife DesignLife
    {
        get
        {
            return this.bu;
        }
        set
        {
            this.bu = value;
        }
    }

    [Label("pH")]
    public CommonPHOption PH
    {
        get
        {
            return this.bv;
        }
        set
        {
            this.bv = value;
        }
    }

    /// <summary>
    /// Fixed at true and passed to the base class as faceAnchorage; the setting cannot be changed.
    /// </summary>
    [Label("Face Anchorage")]
    public bool Anchorage => true;

    /// <summary>
    /// Raw strength of the selected model, taken from one of two tables. Sheath2E uses the first
    /// table, and any other sheath uses the second. PW27, PW36, PW375, PW45, PW54 and PW63 have the
    /// same value in both tables; the other models are higher in the second one, e.g. PW50 gives
    /// 50.27 or 56.25. A model missing from a table yields 2.0.
    /// </summary>
    private double ed
    {
        get
        {
            if (this.Sheath == SheathType.Sheath2E)
            {
                return this.ParaWebModel switch
                {
                    ParaWebProduct.PW30 => 30.16,
                    ParaWebProduct.PW40 => 40.2,
                    ParaWebProduct.PW50 => 50.27,
                    ParaWebProduct.PW70 => 70.38,
                    ParaWebProduct.PW75 => 75.4,
                    ParaWebProduct.PW100 => 100.54,
                    ParaWebProduct.PW27 => 27.14,
                    ParaWebProduct.PW36 => 36.18,
                    ParaWebProduct.PW375 => 37.7,
                    ParaWebProduct.PW45 => 45.22,
                    ParaWebProduct.PW54 => 54.27,
                    ParaWebProduct.PW63 => 63.31,
                    _ => 2.0,
                };
            }
            return this.ParaWebModel switch
            {
                ParaWebProduct.PW100 => 112.5,
                ParaWebProduct.PW27 => 27.14,
                ParaWebProduct.PW30 => 33.75,
                ParaWebProduct.PW36 => 36.18,
                ParaWebProduct.PW375 => 37.7,
                ParaWebProduct.PW40 => 45.0,
                ParaWebProduct.PW45 => 45.22,
                ParaWebProduct.PW50 => 56.25,
                ParaWebProduct.PW54 => 54.27,
                ParaWebProduct.PW63 => 63.31,
                ParaWebProduct.PW70 => 78.78,
                ParaWebProduct.PW75 => 84.35,
                _ => 2.0,
            };
        }
    }

    [Label("Tensile Capacity")]
    public string TensileCapacityDisplay => this.ee.ToContextRounded(this.bk);

    /// <summary>
    /// Strength per unit of spacing. Example: PW50 with Sheath2E is 50.27 / 1.0 = 50.27, and at 0.5
    /// spacing it is 100.54. A spacing of 0 makes the double division infinite, which is why the
    /// constructor starts the spacing at 1.0.
    /// </summary>
    private double ee => this.ed / this.HorizontalSpacing;

    /// <summary>
    /// Factor that depends on the analysis type: any analysis other than LongTerm gives 1.0. For
    /// LongTerm, Normal temperature uses the first row and every other temperature uses the second,
    /// each row indexed by design life. A design life that is not listed yields 2.0.
    /// </summary>
    private double ef
    {
        get
        {
            if (this.Analysis != CommonAnalysis.LongTerm)
            {
                return 1.0;
            }
            return this.Temperature switch
            {
                CommonTemperature.Normal => this.DesignLife switch
                {
                    CommonDesignLife.Year2 => 1.29,
                    CommonDesignLife.Year60 => 1.37,
                    CommonDesignLife.Year120 => 1.38,
                    _ => 2.0,
                },
                _ => this.DesignLife switch
                {
                    CommonDesignLife.Year2 => 1.33,
                    CommonDesignLife.Year60 => 1.41,
                    CommonDesignLife.Year120 => 1.43,
                    _ => 2.0,
                },
            };
        }
    }

    /// <summary>
    /// Factor indexed by temperature, design life and pH, and applied whatever the analysis type.
    /// Normal temperature uses the first group; any other temperature uses the default group.
    /// Within a group, Year2 and Year60 have their own pH rows, and every other design life,
    /// Year120 included, uses the last row. A pH value that is not listed yields 2.0.
    /// </summary>
    private double eg
    {
        get
        {
            switch (this.Temperature)
            {
                case CommonTemperature.Normal:
                    if (this.DesignLife == CommonDesignLife.Year2)
                    {
                        switch (this.PH)
                        {
                            case CommonPHOption.PH4To9:
                            case CommonPHOption.PH91To95:
                                return 1.0;
                            case CommonPHOption.PH96To11:
                                return 1.01;
                            default:
                                return 2.0;
                        }
                    }
                    else if (this.DesignLife == CommonDesignLife.Year60)
                    {
                        return this.PH switch
                        {
                            CommonPHOption.PH4To9 => 1.02,
                            CommonPHOption.PH91To95 => 1.03,
                            CommonPHOption.PH96To11 => 1.07,
                            _ => 2.0,
                        };
                    }
                    return this.PH switch
                    {
                        CommonPHOption.PH4To9 => 1.03,
                        CommonPHOption.PH91To95 => 1.05,
                        CommonPHOption.PH96To11 => 1.11,
                        _ => 2.0,
                    };
                default:
                    if (this.DesignLife == CommonDesignLife.Year2)
                    {
                        switch (this.PH)
                        {
                            case CommonPHOption.PH4To9:
                            case CommonPHOption.PH91To95:
                                return 1.01;
                            case CommonPHOption.PH96To11:
                                return 1.02;
                            default:
                                return 2.0;
                        }
                    }
                    else if (this.DesignLife == CommonDesignLife.Year60)
                    {
                        return this.PH switch
                        {
                            CommonPHOption.PH4To9 => 1.06,
                            CommonPHOption.PH91To95 => 1.1,
                            CommonPHOption.PH96To11 => 1.14,
                            _ => 2.0,
                        };
                    }
                    return this.PH switch
                    {
                        CommonPHOption.PH4To9 => 1.15,
                        CommonPHOption.PH91To95 => 1.17,
                        CommonPHOption.PH96To11 => 1.25,
                        _ => 2.0,
                    };
            }
        }
    }

    /// <summary>
    /// Factor indexed by particle size and model. SiltySand, ConcreteSand and CoarseGravel each
    /// have their own branch. MistoGranular, like any other size, falls to the final switch, whose
    /// values run from 1.05 to 1.1. Within SiltySand and ConcreteSand only PW27 differs from the
    /// rest, at 1.1.
    /// </summary>
    private double eh
    {
        get
        {
            if (this.ParticleSize == ParticleSizeType.SiltySand)
            {
                return this.ParaWebModel switch
                {
                    ParaWebProduct.PW30 => 1.05,
                    ParaWebProduct.PW40 => 1.05,
                    ParaWebProduct.PW50 => 1.05,
                    ParaWebProduct.PW70 => 1.05,
                    ParaWebProduct.PW75 => 1.05,
                    ParaWebProduct.PW100 => 1.05,
                    ParaWebProduct.PW27 => 1.1,
                    ParaWebProduct.PW36 => 1.05,
                    ParaWebProduct.PW375 => 1.05,
                    ParaWebProduct.PW45 => 1.05,
                    ParaWebProduct.PW54 => 1.05,
                    ParaWebProduct.PW63 => 1.05,
                    _ => 2.0,
                };
            }
            if (this.ParticleSize == ParticleSizeType.ConcreteSand)
            {
                switch (this.ParaWebModel)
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
                    case ParaWebProduct.PW63:
                        return 1.05;
                    case ParaWebProduct.PW27:
                        return 1.1;
                    default:
                        return 2.0;
                }
            }
            if (this.ParticleSize == ParticleSizeType.CoarseGravel)
            {
                return this.ParaWebModel switch
                {
                    ParaWebProduct.PW50 => 1.05,
                    ParaWebProduct.PW70 => 1.05,
                    ParaWebProduct.PW75 => 1.05,
                    ParaWebProduct.PW100 => 1.05,
                    ParaWebProduct.PW54 => 1.05,
                    ParaWebProduct.PW63 => 1.05,
                    ParaWebProduct.PW30 => 1.1,
                    ParaWebProduct.PW40 => 1.1,
                    ParaWebProduct.PW27 => 1.1,
                    ParaWebProduct.PW36 => 1.1,
                    ParaWebProduct.PW375 => 1.1,
                    ParaWebProduct.PW45 => 1.1,
                    _ => 2.0,
                };
            }
            switch (this.ParaWebModel)
            {
                case ParaWebProduct.PW50:
                case ParaWebProduct.PW70:
                    return 1.05;
                case ParaWebProduct.PW100:
                case ParaWebProduct.PW63:
                    return 1.06;
                case ParaWebProduct.PW27:
                case ParaWebProduct.PW36:
                case ParaWebProduct.PW375:
                    return 1.1;
                case ParaWebProduct.PW30:
                case ParaWebProduct.PW40:
                    return 1.07;
                case ParaWebProduct.PW75:
                case ParaWebProduct.PW45:
                case ParaWebProduct.PW54:
                    return 1.08;
                default:
                    return 2.0;
            }
        }
    }

    /// <summary>
    /// Design-life factor: Year2 gives 1.0, Year60 gives 1.02, and anything else, Year120 included,
    /// gives 1.05.
    /// </summary>
    private double ei
    {
        get
        {
            if (this.DesignLife != CommonDesignLife.Year2)
            {
                return (this.DesignLife == CommonDesignLife.Year60) ? 1.02 : 1.05;
            }
            return 1.0;
        }
    }

    /// <summary>
    /// Overall reduction factor, the product of all the factors. Example: LongTerm, Normal, Year60,
    /// PH4To9, ConcreteSand and PW50 give 1.37 × 1.0 × 1.02 × 1.05 × 1.02 ≈ 1.4966. For a
    /// short-term analysis only ef drops to 1.0; the other factors still apply.
    /// </summary>
    private double ej => ((((this.ef * this.bw) * this.eg) * this.eh) * this.ei);

    /// <summary>
    /// Only this display is rounded to four places; Initialize passes the unrounded ej.
    /// </summary>
    [Label("Overall Reduction Factor")]
    public string OverallRFDisplay => this.ej.ToRounded(4u);

    /// <summary>
    /// Divides the strength, rounded to the unit context first, by the overall factor, so it uses
    /// the same strength value that Initialize sends. Example: 50.27 / 1.4966 ≈ 33.59, before any
    /// rounding of the strength.
    /// </summary>
    private double ek => this.ee.RoundToContext(this.bk) / this.ej;

    [Label("Factored Tensile Capacity")]
    public string FactoredTensileCapacityDisplay => this.ek.ToContextRounded(this.IsFofSDependent, this.bk);

    [Label("F of S Dependent")]
    public bool IsFofSDependent
    {
        get
        {
            return this.bx;
        }
        set
        {
            this.bx = value;
        }
    }

    [Label("Force Distribution")]
    public ForceDistributionType ForceDistribution
    {
        get
        {
            return this.bz;
        }
        set
        {
            this.bz = value;
        }
    }

    [Label("Force Orientation (0 - Axial, 1 - Parallel to Slice Base)")]
    public double ForceOrientation
    {
        get
        {
            return this.ca;
        }
        set
        {
            this.ca = value;
        }
    }

    /// <summary>
    /// cb is never assigned in this class, so it holds the double default; the same value goes to
    /// interfaceAdhesion in Initialize.
    /// </summary>
    [Label("Interface Adhesion")]
    public string InterfaceAdhesionDisplay => this.cb + ((this.bk == UnitSystem.SI) ? "kPa" : "psf");

    [Label("Surface Area Factor")]
    public double SurfaceAreaFactor => 2.0;

    /// <summary>
    /// The enum and bool settings keep their zero defaults: PW30, SiltySand, Sheath2E, the first
    /// member of each Common enum, and false for the F of S flag.
    /// </summary>
    public ParaWeb()
    {
        this.bk = Helpers.GetUnitSystem();
        this.InternalFrictionAngle = 0.0;
        this.ForceOrientation = 0.0;
        this.ResRF = 1.0;
        // A spacing of 1.0 keeps ee equal to ed and avoids dividing by zero before the user sets a
        // spacing.
        this.HorizontalSpacing = 1.0;
    }

    /// <summary>
    /// Takes a snapshot: each value is read at call time, so later changes to the properties do not
    /// reach the base class until Initialize runs again.
    /// </summary>
    public void Initialize()
    {
        GeosyntheticCalculatedProperties properties = default(GeosyntheticCalculatedProperties);
        properties.foSDependent = this.IsFofSDependent;
        // Only Triangular maps to the triangular integration; every other ForceDistributionType
        // value becomes Corner.
        properties.integrationOption = ((this.ForceDistribution == ForceDistributionType.Triangular) ? IntegrationOption.Triangular : IntegrationOption.Corner);
        properties.interfaceAdhesion = this.cb;
        properties.surfaceAreaFactor = this.SurfaceAreaFactor;
        properties.pulloutReductionFactor = this.ResRF;
        // Passes the unrounded product, while tensileCapacity below is rounded to the unit
        // context, which matches the basis that ek uses.
        properties.tensileCapacityReductionFactor = this.ej;
        properties.interfaceShearAngle = this.ec;
        properties.faceAnchorage = this.Anchorage;
        properties.tensileCapacity = this.ee.RoundToContext(this.bk);
        properties.forceOrientation = this.ForceOrientation;
        base.SetProperties(properties);
    }

    /// <summary>
    /// Lookups in ed and eh go by member, not by the numeric value. A member added here without a
    /// case in those switches gets 2.0 from each of them.
    /// </summary>
    public enum ParaWebProduct
    {
        [Label("ParaWeb 30")]
        PW30 = 0,
        [Label("ParaWeb 40")]
        PW40 = 1,
        [Label("ParaWeb 50")]
        PW50 = 2,
        [Label("ParaWeb 70")]
        PW70 = 3,
        [Label("ParaWeb 75")]
        PW75 = 4,
        [Label("ParaWeb 100")]
        PW100 = 5,
        [Label("ParaWeb 27")]
        PW27 = 6,
        [Label("ParaWeb 36")]
        PW36 = 7,
        [Label("ParaWeb 37.5")]
        PW375 = 8,
        [Label("ParaWeb 45")]
        PW45 = 9,
        [Label("ParaWeb 54")]
        PW54 = 10,
        [Label("ParaWeb 63")]
        PW63 = 11,
    }

    /// <summary>
    /// eh gives the first three members their own tables; MistoGranular shares the fallback table
    /// with any other value.
    /// </summary>
    public enum ParticleSizeType
    {
        [Label("<0.1mm (Silty Sand)")]
        SiltySand = 0,
        [Label("<1.0 mm (Concrete Sand)")]
        ConcreteSand = 1,
        [Label("<15 mm (Coarse Gravel)")]
        CoarseGravel = 2,
        [Label(">15mm (Misto Granular)")]
        MistoGranular = 3,
    }

    /// <summary>
    /// In ed only Sheath2E selects the first strength table; Sheath2S and any other value select
    /// the second.
    /// </summary>
    public enum SheathType
    {
        [Label("2E/2D or ME/MD")]
        Sheath2E = 0,
        [Label("2S or MS")]
        Sheath2S = 1,
    }
}
