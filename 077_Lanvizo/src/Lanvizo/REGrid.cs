/*
 * Models an RE500-series geogrid as a set of labelled, user-editable settings from which its
 * strength values are derived. Fixed lookup tables keyed by product, particle size and soil
 * temperature give a raw tensile capacity and a combined reduction factor, and an interface shear
 * angle is computed from the soil friction angle and pullout coefficient. Display properties
 * format these for the unit system captured at construction. Initialize gathers the current
 * settings and derived values into one GeosyntheticCalculatedProperties and hands it to the base
 * through SetProperties, so the base sees only what was set when Initialize last ran.
 */
using System;
using Ixtador;
using Ixtador.Slope.Reinforcement;
namespace Lanvizo
{
	/// <summary>
	/// RE500 series geogrids
	/// </summary>
	[Label("RE Geogrids (Africa, Asia, Australia, Europe)")]
	public class REGrid : Geosynthetic
	{
		#region Constructors
		
		/// <summary>
		/// The unit system is read once here, so the display strings and the capacity passed by
		/// Initialize keep using it even if the global setting later changes. Enum-typed settings
		/// start at their first members (RE520, PS2mm, C10, Year120, Distributed) and the flags
		/// start false.
		/// </summary>
		public REGrid() : base()
		{
			m_units = UnitConversion.GetUnitSystem();
			PulloutResistanceRF = 1;
			PulloutCoefficient = 0.8;
			InternalFrictionAngle = 0;
			// An orientation of 0 means axial, per the property's label.
			ForceOrientation = 0;
		}
		
		#endregion Constructors
		#region Properties
		
		private UnitSystem m_units;
		[Label("RE500 Series Product")] 
		public REGridProduct GridModel
		{
			get { return m_GridModel; }
			set { m_GridModel = value; }
		}
		private REGridProduct m_GridModel;
		[Label("Particle Size")] 
		public ParticleSizeType ParticleSize
		{
			get { return m_ParticleSize; }
			set { m_ParticleSize = value; }
		}
		private ParticleSizeType m_ParticleSize;
		[Label("Internal Friction Angle of the Soil Structure (°)")] 
		public double InternalFrictionAngle
		{
			get { return m_InternalFrictionAngle; }
			set { m_InternalFrictionAngle = value; }
		}
		private double m_InternalFrictionAngle;
		[Label("Pullout Coefficient")] 
		public double PulloutCoefficient
		{
			get { return m_PulloutCoefficient; }
			set { m_PulloutCoefficient = value; }
		}
		private double m_PulloutCoefficient;
		[Label("Pullout Resistance Reduction Factor")] 
		public double PulloutResistanceRF
		{
			get { return m_PulloutResistanceRF; }
			set { m_PulloutResistanceRF = value; }
		}
		private double m_PulloutResistanceRF;
		[Label("Temperature")] 
		public Temperature SoilTemp
		{
			get { return m_Temperature; }
			set { m_Temperature = value; }
		}
		private Temperature m_Temperature;
		[Label("Design Life")] 
		public REDesignLife DesignLife
		{
			get { return m_DesignLife; }
			set { m_DesignLife = value; }
		}
		private REDesignLife m_DesignLife;
		[Label("Face Anchorage")] 
		public bool Anchorage
		{
			get { return m_Anchorage; }
			set { m_Anchorage = value; }
		}
		private bool m_Anchorage;
		[Label("F of S Dependent")]
		public bool IsFofSDependent
		{
			get { return m_IsFofSDependent; }
			set { m_IsFofSDependent = value; }
		}
		private bool m_IsFofSDependent;
		[Label("Force Distribution")] 
		public ForceDistributionType ForceDistribution
		{
			get { return m_ForceDistribution; }
			set { m_ForceDistribution = value; }
		}
		private ForceDistributionType m_ForceDistribution;
		[Label("Force Orientation (0 - Axial, 1 - Parallel to Slice Base)")]
		public double ForceOrientation
		{
			get { return m_ForceOrientation; }
			set { m_ForceOrientation = value; }
		}
		private double m_ForceOrientation;
		/// <summary>
		/// Computes atan(coefficient × tan φ) in degrees, converting through radians. Example: φ =
		/// 30° and coefficient 0.8 give tan 30° ≈ 0.5774, times 0.8 ≈ 0.4619, so the angle is about
		/// 24.79°. With the default φ of 0 the result is 0.
		/// </summary>
		private double InterfaceShearAngle
		{
			get
			{
				double num = InternalFrictionAngle * Math.PI / 180.0;
			    return Math.Atan(PulloutCoefficient * Math.Tan(num)) * 180.0 / Math.PI;
			}
		}
		[Label("Interface Shear Angle (°)")]
		public string InterfaceShearAngleDisplay
		{
			get { return UnitConversion.FormatValue(InterfaceShearAngle, 2u); }
		}
		/// <summary>
		/// C30, and any value outside the enum, fall through to the hot-climate factor 2.3202.
		/// </summary>
		private double TemperatureFactorPrivate
		{
			get
			{
				switch (SoilTemp)
				{
					case Temperature.C10: return 1.9313;
					case Temperature.C20: return 2.1037;
					default: return 2.3202;
				}
			}
		}
		/// <summary>
		/// The outer switch picks the particle size, and the inner switch picks the product. The
		/// outer default branch covers PS125mm, where the factor falls as the product number rises.
		/// All five products are listed in each inner switch, so the 2.0 defaults are reached only
		/// by values outside the enum.
		/// </summary>
		private double ParticleSizeFactorPrivate
		{
			get
			{
				switch (ParticleSize)
				{
					case ParticleSizeType.PS2mm:
						switch (GridModel)
						{
							case REGridProduct.RE520:
							case REGridProduct.RE540:
							case REGridProduct.RE560:
							case REGridProduct.RE570:
							case REGridProduct.RE580:
								return 1.0;
							default:
								return 2.0;
						}
					case ParticleSizeType.PS375mm:
						switch (GridModel)
						{
							case REGridProduct.RE580:
								return 1.0;
							case REGridProduct.RE520:
							case REGridProduct.RE540:
							case REGridProduct.RE560:
							case REGridProduct.RE570:
								return 1.07;
							default:
								return 2.0;
						}
					case ParticleSizeType.PS75mm:
						switch (GridModel)
						{
							case REGridProduct.RE520: return 1.25;
							case REGridProduct.RE540: return 1.2;
							case REGridProduct.RE560: return 1.15;
							case REGridProduct.RE570: return 1.12;
							case REGridProduct.RE580: return 1.06;
							default: return 2.0;
						}
					default:
						switch (GridModel)
						{
							case REGridProduct.RE520: return 1.48;
							case REGridProduct.RE540: return 1.36;
							case REGridProduct.RE560: return 1.25;
							case REGridProduct.RE570: return 1.19;
							case REGridProduct.RE580: return 1.12;
							default: return 2.0;
						}
				}
			}
		}
		[Label("Tensile Capacity")]
		public string TensileCapacityDisplay
		{
			get { return UnitConversion.FormatWithUnit(Tcap, m_units); }
		}
		/// <summary>
		/// Raw capacity per product, before unit conversion. Both the display property and
		/// Initialize convert it separately.
		/// </summary>
		private double Tcap
		{
			get
			{
				switch (GridModel)
				{
					case REGridProduct.RE520: return 52.8;
					case REGridProduct.RE540: return 64.5;
					case REGridProduct.RE560: return 88.7;
					case REGridProduct.RE570: return 118.4;
					case REGridProduct.RE580: return 137.3;
					default: return 2.0;
				}
			}
		}
		/// <summary>
		/// Only the temperature and particle-size factors vary, and the trailing multipliers of 1
		/// leave the product unchanged. Example: C20, PS75mm and RE560 give 2.1037 × 1.15 =
		/// 2.419255.
		/// </summary>
		private double RF
		{
			get { return TemperatureFactorPrivate * ParticleSizeFactorPrivate * 1 * 1 * 1; }
		}
		[Label("Overall Reduction Factor")]
		public string OverallRFDisplay
		{
			get { return UnitConversion.FormatValue(RF, 4u); }
		}
		/// <summary>
		/// Converts first and then divides by the combined factor. Example: RE520 at C10 with PS2mm
		/// gives 52.8 / (1.9313 × 1.0) ≈ 27.34 in raw units.
		/// </summary>
		private double FactoredTCap
		{
			get { return UnitConversion.ToDisplayUnits(Tcap, m_units) / RF; }
		}
		[Label("Factored Tensile Capacity")]
		public string FactoredTensileCapacityDisplay
		{
			get { return UnitConversion.FormatFactoredCapacity(FactoredTCap, IsFofSDependent, m_units); }
		}
		private double m_InterfaceAdhesion;
		[Label("Interface Adhesion")]
		public string InterfaceAdhesionDisplay
		{
			// The unit suffix comes from the string resources, with a separate key for each unit
			// system.
			get { return m_InterfaceAdhesion.ToString() + (m_units == UnitSystem.Metric ? StringResources.Lookup("", 58665) : StringResources.Lookup("", 63225)); }
		}
		[Label("Surface Area Factor")]
		public double SurfaceAreaFactor
		{
			// Fixed at 2.0 for every product and passed unchanged to Initialize.
			get { return 2.0; }
		}
		#endregion Properties
		#region Methods
		
		public enum REGridProduct
		{
			RE520,
			RE540,
			RE560,
			RE570,
			RE580
		}
		
		public enum ParticleSizeType
		{
			[Label("< 2 mm")]
			PS2mm,
			[Label("< 37.5 mm")]
			PS375mm,
			[Label("< 75 mm")]
			PS75mm,
			[Label("< 125 mm")]
			PS125mm
		}
		
		public enum Temperature
		{
			[Label("10°C (Mild Climates)")]
			C10,
			[Label("20°C (Warm Climates)")]
			C20,
			[Label("30°C (Hot Climates)")]
			C30
		}
		
		public enum REDesignLife
		{
			[Label("120 years")]
			Year120
		}
		
		public enum ForceDistributionType
		{
			Distributed,
			Concentrated
		}
		
		/// <summary>
		/// Each call builds a new properties object from the current settings, so edits made after
		/// a call reach the base only when Initialize is called again.
		/// </summary>
		public void Initialize()
		{
			GeosyntheticCalculatedProperties properties = new GeosyntheticCalculatedProperties();
			properties.foSDependent = IsFofSDependent;
			// Concentrated maps to a point force and Distributed to a distributed one.
			properties.integrationOption = (ForceDistribution == ForceDistributionType.Distributed) ? IntegrationOption.Distributed : IntegrationOption.Point;
			properties.interfaceAdhesion = m_InterfaceAdhesion;
			properties.faceAnchorage = Anchorage;
			// The capacity goes to the base unfactored, with the reduction factor supplied on its
			// own in tensileCapacityReductionFactor.
			properties.tensileCapacity = UnitConversion.ToDisplayUnits(Tcap, m_units);
			properties.surfaceAreaFactor = SurfaceAreaFactor;
			properties.tensileCapacityReductionFactor = RF;
			properties.pulloutReductionFactor = PulloutResistanceRF;
			properties.forceOrientation = ForceOrientation;
			properties.interfaceShearAngle = InterfaceShearAngle;
			SetProperties(properties);
			return;
		}
		
		#endregion Methods
	}
}
