/*
 * Models a family of geogrid reinforcement products for slope analysis. Dialog properties pick a
 * product, soil group, design life and pH range, and private lookup properties turn those choices
 * into a nominal tensile capacity and partial reduction factors. The factors are multiplied into
 * one overall reduction factor. That factor divides the unit-converted capacity to give the
 * factored capacity shown on the dialog. Initialize must run after the inputs are set, because it
 * reads the derived values at that moment and hands them to SetProperties in one
 * calculated-properties object.
 */
using Ixtador;
using Ixtador.MngSrv;
using Ixtador.Slope.Reinforcement;

namespace Weltavex
{
  [Label("Fortrac® MDT Geogrids (EBGEO 2010)")]
  public class FortracMDT : Geosynthetic
  {
    /// <summary>
    /// Read once in the constructor, and used for every conversion and unit suffix afterwards. A
    /// unit system changed later is not seen by an existing instance.
    /// </summary>
    private UnitSystem m_unitSystem;
    /// <summary>
    /// Shown through InterfaceAdhesionDisplay and passed unchanged to the calculation in
    /// Initialize.
    /// </summary>
    private double InterfaceAdhesion;

    #region Constructors

    /// <summary>
    /// A friction angle of 0 makes the derived interface shear angle 0 until the user enters one. A
    /// resistance factor of 1.0 leaves pullout unreduced, and orientation 0 means axial according
    /// to the dialog label.
    /// </summary>
    public FortracMDT()
    {
      m_unitSystem = UnitDisplay.GetUnitSystem();
      InternalFrictionAngle = 0;
      PulloutCoefficient = 0.9;
      ResRF = 1.0; 
      ForceOrientation = 0;
    }

    #endregion

    #region Enums
    /// <summary>
    /// Each member keys the capacity table and all three installation-factor tables. A new product
    /// needs an entry in each switch, or it falls through to the default case.
    /// </summary>
    public enum FortracMDTProduct
    {
      [Label("Fortrac 35 MDT")]
      Fortrac35MDT,
      [Label("Fortrac 55 MDT")]
      Fortrac55MDT,
      [Label("Fortrac 80 MDT")]
      Fortrac80MDT,
      [Label("Fortrac 110 MDT")]
      Fortrac110MDT,
      [Label("Fortrac 150 MDT")]
      Fortrac150MDT,
      [Label("Fortrac 200 MDT")]
      Fortrac200MDT,
      [Label("Fortrac R 300/50-30 MDT")]
      Fortrac300MDT,
      [Label("Fortrac R 400/50-30 MDT")]
      Fortrac400MDT,
      [Label("Fortrac R 600/50/30 MDT")]
      Fortrac600MDT,
      [Label("Fortrac R 800/100-30 MDT")]
      Fortrac800MDT,
      [Label("Fortrac R 1000/100-30 MDT")]
      Fortrac1000MDT,
    }

    public enum MDTSoilGroup
    {
      [Label("Sand 0/2 mm")]
      Sand,
      [Label("Sandy Gravel 0/63 mm")]
      SandyGravel,
      [Label("Crushed Gravel 0/63 mm")]
      CrushedGravel,
    }

    /// <summary>
    /// Selects fDesignLife, where a longer life gives a larger factor: 1.32 for one year, rising to
    /// 1.40 for 120 years.
    /// </summary>
    public enum MDTDesignLife
    {
      [Label("1 year")]
      Year1,
      [Label("5 years")]
      Year5,
      [Label("10 years")]
      Year10,
      [Label("60 years")]
      Year60,
      [Label("120 years")]
      Year120,
    }

    /// <summary>
    /// Has a single member, so fpH yields 1.03 for every value this enum defines.
    /// </summary>
    public enum MDTpHrange
    {
      [Label("4 <= pH <= 12.5")]
      FillMaterial,
    }
    #endregion

    #region Properties Exposed on the Dialog
    //Product
    [Label("Fortrac® T Product")]
    public FortracMDTProduct FortracMDTModel { get; set; }

    //Input product properties from User (EBGEO 2010)
    [Label("Particle Size")]
    public MDTSoilGroup SoilGroup { get; set; }
    [Label("Internal Friction Angle of the Soil Structure (°)")]
    public double InternalFrictionAngle { get; set; }
    [Label("Pullout Coefficient")]
    public double PulloutCoefficient { get; set; }
    /// <summary>
    /// Scales the tangent of the soil friction angle by the pullout coefficient and converts back
    /// to degrees. For example, 30° and 0.9 give tan 30° = 0.5774, times 0.9 = 0.5196, and atan of
    /// that is about 27.45°.
    /// </summary>
    private double InterfaceShearAngle
    {
      get
      {
        double internalAngleRadians = InternalFrictionAngle * System.Math.PI / 180;
        return System.Math.Atan(PulloutCoefficient * System.Math.Tan(internalAngleRadians))*180/System.Math.PI;
      }
    }
    [Label("Interface Shear Angle (°)")]
    public string InterfaceShearAngleDisplay
    {
      // Rounded to two decimals for display only; Initialize uses the unrounded angle.
      get { return UnitDisplay.FormatNumber(InterfaceShearAngle, 2u); }
    }
    [Label("Pullout Resistance Reduction Factor")]
    public double ResRF { get; set; }
    [Label("Design Life")]
    public MDTDesignLife DesignLife { get; set; }
    [Label("pH")]
    public MDTpHrange PH { get; set; }
    [Label("Face Anchorage")]
    public bool Anchorage { get; set; }

    //Tensile Capacity
    [Label("Tensile Capacity")]
    public string TensileCapacityDisplay { 
      get => UnitDisplay.FormatTensileCapacity(ValueTensileCapacity, m_unitSystem) ;}
    /// <summary>
    /// The nominal capacity equals the number in the product label, from 35 up to 1000. It is in
    /// base units and is converted only where it is displayed or passed on.
    /// </summary>
    private double ValueTensileCapacity
    {
      get {
        switch (FortracMDTModel)
        {
          case FortracMDTProduct.Fortrac35MDT: { return 35; }
          case FortracMDTProduct.Fortrac55MDT: { return 55; }
          case FortracMDTProduct.Fortrac80MDT: { return 80; }
          case FortracMDTProduct.Fortrac110MDT: { return 110; }
          case FortracMDTProduct.Fortrac150MDT: { return 150; }
          case FortracMDTProduct.Fortrac200MDT: { return 200; }
          case FortracMDTProduct.Fortrac300MDT: { return 300; }
          case FortracMDTProduct.Fortrac400MDT: { return 400; }
          case FortracMDTProduct.Fortrac600MDT: { return 600; }
          case FortracMDTProduct.Fortrac800MDT: { return 800; }
          case FortracMDTProduct.Fortrac1000MDT: { return 1000; }
          default: { return 2; }
        } 
      }
    }
    private double fDesignLife
    {
      get
      {
        switch (DesignLife)
        {
          case MDTDesignLife.Year1: { return 1.32; }
          case MDTDesignLife.Year5: { return 1.35; }
          case MDTDesignLife.Year10: { return 1.36; }
          case MDTDesignLife.Year60: { return 1.39; }
          case MDTDesignLife.Year120: { return 1.40; }
          default: { return 2; }
        }
      }
    }
    /// <summary>
    /// The table is chosen by soil group. Sand and SandyGravel have explicit branches, and any
    /// other group, here CrushedGravel, uses the final table. Coarser fill raises the factor for
    /// light products (35: 1.24, 1.31, 1.35) but lowers it for the heaviest ones (1000: 1.06, 1.04,
    /// 1.02).
    /// </summary>
    private double fInstallation
    {
      get {
        if (SoilGroup == MDTSoilGroup.Sand)
        {
          switch (FortracMDTModel)
          {
            case FortracMDTProduct.Fortrac35MDT: { return 1.24; }
            case FortracMDTProduct.Fortrac55MDT: { return 1.18; }
            case FortracMDTProduct.Fortrac80MDT: { return 1.11; }
            case FortracMDTProduct.Fortrac110MDT: { return 1.02; }
            case FortracMDTProduct.Fortrac150MDT: { return 1.02; }
            case FortracMDTProduct.Fortrac200MDT: { return 1.02; }
            case FortracMDTProduct.Fortrac300MDT: { return 1.03; }
            case FortracMDTProduct.Fortrac400MDT: { return 1.05; }
            case FortracMDTProduct.Fortrac600MDT: { return 1.06; }
            case FortracMDTProduct.Fortrac800MDT: { return 1.06; }
            case FortracMDTProduct.Fortrac1000MDT: { return 1.06; }
            default: { return 2; }
          }
        }
        else if (SoilGroup == MDTSoilGroup.SandyGravel)
        {
          switch (FortracMDTModel)
          {
            case FortracMDTProduct.Fortrac35MDT: { return 1.31; }
            case FortracMDTProduct.Fortrac55MDT: { return 1.25; }
            case FortracMDTProduct.Fortrac80MDT: { return 1.18; }
            case FortracMDTProduct.Fortrac110MDT: { return 1.09; }
            case FortracMDTProduct.Fortrac150MDT: { return 1.09; }
            case FortracMDTProduct.Fortrac200MDT: { return 1.08; }
            case FortracMDTProduct.Fortrac300MDT: { return 1.07; }
            case FortracMDTProduct.Fortrac400MDT: { return 1.05; }
            case FortracMDTProduct.Fortrac600MDT: { return 1.04; }
            case FortracMDTProduct.Fortrac800MDT: { return 1.04; }
            case FortracMDTProduct.Fortrac1000MDT: { return 1.04; }
            default: { return 2; }
          }
        }
        switch (FortracMDTModel)
        {
          case FortracMDTProduct.Fortrac35MDT: { return 1.35; }
          case FortracMDTProduct.Fortrac55MDT: { return 1.31; }
          case FortracMDTProduct.Fortrac80MDT: { return 1.24; }
          case FortracMDTProduct.Fortrac110MDT: { return 1.15; }
          case FortracMDTProduct.Fortrac150MDT: { return 1.14; }
          case FortracMDTProduct.Fortrac200MDT: { return 1.12; }
          case FortracMDTProduct.Fortrac300MDT: { return 1.12; }
          case FortracMDTProduct.Fortrac400MDT: { return 1.06; }
          case FortracMDTProduct.Fortrac600MDT: { return 1.02; }
          case FortracMDTProduct.Fortrac800MDT: { return 1.02; }
          case FortracMDTProduct.Fortrac1000MDT: { return 1.02; }
          default: { return 2; }
        }
      }
    }
    private double fpH
    {
      get { if (PH == MDTpHrange.FillMaterial) { return 1.03; } return 2; }
    }
    /// <summary>
    /// Product of the five partial factors. For example, 60 years, sand and the 80 product give
    /// 1.39 × 1.11 × 1.0 × 1.03 × 1.0 ≈ 1.5892.
    /// </summary>
    private double TensileReductionFactor
    {
      get { return fDesignLife * fInstallation * fT * fpH * fSpatialDeviation; }
    }
    [Label("Overall Reduction Factor")]
    public string OverallRFDisplay
    {
      get { return UnitDisplay.FormatNumber(TensileReductionFactor, 4u); }
    }
    /// <summary>
    /// The conversion is applied to the nominal value before the division. With the factor 1.5892
    /// above, the result is the converted 80 times about 0.629.
    /// </summary>
    private double AllowableTensileCapacity
    {
      get { return UnitDisplay.ConvertToDisplayUnits(ValueTensileCapacity, m_unitSystem) / TensileReductionFactor; }
    }
    [Label("Factored Tensile Capacity")]
    public string FactoredTensileCapacityDisplay
    {
      // Passes the factor-of-safety flag along, so the formatted text can reflect whether the
      // capacity depends on it.
      get { return UnitDisplay.FormatFactoredCapacity(AllowableTensileCapacity, IsFofSDependent, m_unitSystem); }
    }
    [Label("F of S Dependent")]
    public bool IsFofSDependent { get; set; }
    [Label("Force Distribution")]
    public ForceDistributionType ForceDistribution { get; set; }
    [Label("Force Orientation (0 - Axial, 1 - Parallel to Slice Base)")]
    public double ForceOrientation { get; set; }
    [Label("Interface Adhesion")]
    public string InterfaceAdhesionDisplay
    {
      // The unit suffix is picked by whether the stored unit system casts to 0: the first suffix
      // for 0, the second otherwise.
      get { return InterfaceAdhesion + ((int)m_unitSystem == 0 ? StringDecoder.DecodeText(" lbf/ft²", 61936) : StringDecoder.DecodeText(" kN/m²", 61580)); }
    }
    [Label("Surface Area Factor")]
    public double SurfaceAreaFactor
    {
      // Fixed at 2.0 and passed to the calculation in Initialize, regardless of product or soil.
      get { return 2.0; }
    }
    /// <summary>
    /// Neutral factor of 1.0. It keeps its place in the product without changing the result.
    /// </summary>
    private double fSpatialDeviation
    {
      get { return 1.0; }
    }
    /// <summary>
    /// Neutral factor of 1.0, the same as fSpatialDeviation.
    /// </summary>
    private double fT
    {
      get { return 1.0; }
    }
    #endregion
    //Pass in the input properties
    public void Initialize()
    {
      // Builds a fresh property set on each call, so repeated calls replace the values with the
      // current inputs.
      GeosyntheticCalculatedProperties geosyntheticProperties = new GeosyntheticCalculatedProperties();
      geosyntheticProperties.foSDependent = IsFofSDependent;
      // Only Uniform maps to no integration; every other distribution type becomes
      // length-weighted.
      geosyntheticProperties.integrationOption = ForceDistribution == ForceDistributionType.Uniform ? IntegrationOption.None : IntegrationOption.LengthWeighted;
      geosyntheticProperties.tensileCapacityReductionFactor = TensileReductionFactor;
      geosyntheticProperties.faceAnchorage = Anchorage;
      geosyntheticProperties.interfaceAdhesion = InterfaceAdhesion;
      geosyntheticProperties.interfaceShearAngle = InterfaceShearAngle;
      geosyntheticProperties.pulloutReductionFactor = ResRF;
      geosyntheticProperties.forceOrientation = ForceOrientation;
      // Capacity is passed unreduced with its reduction factor set separately above, so the
      // calculation receives both values rather than the factored capacity.
      geosyntheticProperties.tensileCapacity = UnitDisplay.ConvertToDisplayUnits(ValueTensileCapacity, m_unitSystem);
      geosyntheticProperties.surfaceAreaFactor = SurfaceAreaFactor;
      SetProperties(geosyntheticProperties);
    }
  }
}
