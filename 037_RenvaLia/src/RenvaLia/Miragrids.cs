/*
 * Models a geogrid reinforcement product: the chosen product, soil type and design life become a
 * tensile capacity, reduction factors and an interface shear angle. Lookup properties map each
 * enum choice to a constant, and derived properties combine those constants. Display strings
 * format the results in the unit system read at construction. Initialize gathers the inputs and
 * derived values into a GeosyntheticCalculatedProperties struct and hands it to the base class
 * through SetProperties.
 */
using Ixtador;
using Ixtador.Slope;
using Ixtador.Slope.Reinforcement;
using System;

namespace RenvaLia;

[Label("RenvaLia MiraGrids")]
public class Miragrids : Geosynthetic
{
	public enum DesignLife
	{
		[Label("3 years")]
		year3,
		[Label("75 years")]
		year75,
		[Label("100 years")]
		year100,
		[Label("120 years")]
		year120
	}

	public enum MiragridProduct
	{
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
		Miragrid24XT
	}

	/// <summary>
	/// Assigned only in the constructor, so a later change to the document's unit setting does not
	/// reach an existing instance.
	/// </summary>
	private UnitSystem unitSystem;

	private MiragridProduct product;

	private SoilType soilType;

	private double internalFrictionAngle;

	private double resistanceReductionFactor;

	private DesignLife designLife;

	private bool faceAnchorage;

	private bool foSDependent;

	private ForceDistributionType forceDistribution;

	private double forceOrientation;

	private double interfaceAdhesion;

	/// <summary>
	/// Fixed multiplier in the overall reduction factor, with no setter to change it.
	/// </summary>
	private double durabilityFactor = 1.1;

	[Label("MiraGrid Product")]
	public MiragridProduct MiragridModel
	{
		get
		{
			return product;
		}
		set
		{
			product = value;
		}
	}

	[Label("Soil Type")]
	public SoilType SoilGroup
	{
		get
		{
			return soilType;
		}
		set
		{
			soilType = value;
		}
	}

	[Label("Internal Friction Angle of the Soil Structure (°)")]
	public double InternalFrictionAngle
	{
		get
		{
			return internalFrictionAngle;
		}
		set
		{
			internalFrictionAngle = value;
		}
	}

	[Label("Pullout Coefficient")]
	public double PulloutCoefficient
	{
		// Scales the soil's friction tangent to give the interface shear angle; coarser soil types
		// get larger coefficients.
		get
		{
			switch (SoilGroup)
			{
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

	private double InterfaceShearAngle
	{
		get
		{
			// Converts degrees to radians for Tan, then converts the Atan result back to degrees.
			// For 30° and SandGravel (0.8): atan(0.8 × tan 30°) = atan(0.4619) ≈ 24.79°.
			double d = InternalFrictionAngle * System.Math.PI / 180.0;
			return System.Math.Atan(PulloutCoefficient * System.Math.Tan(d)) * (180.0 / System.Math.PI);
		}
	}

	[Label("Interface Shear Angle (°)")]
	public string InterfaceShearAngleDisplay => UnitHelper.FormatNumber(InterfaceShearAngle, 2u);

	[Label("Pullout Resistance Reduction Factor")]
	public double ResRF
	{
		get
		{
			return resistanceReductionFactor;
		}
		set
		{
			resistanceReductionFactor = value;
		}
	}

	[Label("Design Life")]
	public DesignLife DesignLifeDisplay
	{
		get
		{
			return designLife;
		}
		set
		{
			designLife = value;
		}
	}

	[Label("Face Anchorage")]
	public bool Anchorage
	{
		get
		{
			return faceAnchorage;
		}
		set
		{
			faceAnchorage = value;
		}
	}

	[Label("Tensile Capacity")]
	public string TensileCapacityDisplay => UnitHelper.FormatTensile(TensileCapacity, unitSystem);

	private double TensileCapacity
	{
		get
		{
			// Capacity per product before unit conversion; callers pass it through
			// UnitHelper.ConvertTensile before they use or display it.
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
	}

	private double CreepReductionFactor
	{
		get
		{
			// The creep factor grows with design life, from 1.36 at 3 years to 1.46 at 120 years.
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
	}

	private double InstallationDamageFactor
	{
		get
		{
			// The installation damage factor depends on soil coarseness and is highest for coarse
			// gravel.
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
	}

	/// <summary>
	/// Product of the three factors; for 75 years and SandGravel: 1.44 × 1.1 × 1.1 = 1.7424.
	/// </summary>
	private double OverallReductionFactor => CreepReductionFactor * InstallationDamageFactor * durabilityFactor;

	[Label("Overall Reduction Factor")]
	public string OverallRFDisplay => UnitHelper.FormatNumber(OverallReductionFactor, 4u);

	/// <summary>
	/// Converted capacity divided by the overall factor; MiraGrid 3XT in metric with that factor
	/// gives 51.0787 / 1.7424 ≈ 29.32. The value is already converted, so FormatFactoredTensile
	/// does not convert it again.
	/// </summary>
	private double FactoredTensileCapacity => UnitHelper.ConvertTensile(TensileCapacity, unitSystem) / OverallReductionFactor;

	[Label("Factored Tensile Capacity")]
	public string FactoredTensileCapacityDisplay => UnitHelper.FormatFactoredTensile(FactoredTensileCapacity, IsFofSDependent, unitSystem);

	[Label("F of S Dependent")]
	public bool IsFofSDependent
	{
		get
		{
			return foSDependent;
		}
		set
		{
			foSDependent = value;
		}
	}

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

	[Label("Interface Adhesion")]
	public string InterfaceAdhesionDisplay
	{
		get
		{
			// The unit suffix is kN/m2 only for Metric; any other system gets psf.
			string text = interfaceAdhesion.ToString();
			return text + ((unitSystem != UnitSystem.Metric) ? " psf" : " kN/m2");
		}
	}

	[Label("Surface Area Factor")]
	public double SurfaceAreaFactor => 2.0;

	public Miragrids()
	{
		unitSystem = UnitHelper.GetUnitSystem();
		InternalFrictionAngle = 0.0;
		ForceOrientation = 0.0;
		ResRF = 1.0;
	}

	public void Initialize()
	{
		// Values are computed at the time of the call, so setter changes made afterwards are not
		// in the struct passed here.
		GeosyntheticCalculatedProperties properties = default(GeosyntheticCalculatedProperties);
		properties.surfaceAreaFactor = SurfaceAreaFactor;
		// Capacity goes in converted but unfactored; the overall reduction factor is passed
		// separately as tensileCapacityReductionFactor.
		properties.tensileCapacity = UnitHelper.ConvertTensile(TensileCapacity, unitSystem);
		properties.pulloutReductionFactor = ResRF;
		properties.tensileCapacityReductionFactor = OverallReductionFactor;
		properties.foSDependent = IsFofSDependent;
		// Maps the local enum one-to-one onto the library's integration option.
		properties.integrationOption = ((ForceDistribution == ForceDistributionType.Distributed) ? IntegrationOption.Distributed : IntegrationOption.Concentrated);
		properties.faceAnchorage = Anchorage;
		properties.forceOrientation = ForceOrientation;
		properties.interfaceAdhesion = interfaceAdhesion;
		properties.interfaceShearAngle = InterfaceShearAngle;
		SetProperties(properties);
	}
}
