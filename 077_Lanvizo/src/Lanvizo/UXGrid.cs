using Ixtador.Slope;
using Ixtador.Slope.Reinforcement;
using Ixtador;
using System;

namespace Lanvizo
{
	/// <summary>
	/// Custom Geogrid implementation.
	/// </summary>
	[LabelAttribute("Uniaxial (UX) Geogrids (Americas)")]
	public class UXGrid : Geosynthetic
	{
		/// <summary>
		/// Initializes a new instance of the UXGrid class
		/// </summary>
		public UXGrid()
		{
			m_unitMode = UnitConversion.GetUnitSystem(); InternalFrictionAngle = 0.0; PulloutResistanceRF = 1.0; ForceOrientation = 0.0;
		}
		private UnitSystem m_unitMode;
		private UXGridProduct m_gridModel;
		private UXSoilType m_soilType;
		private double m_fricAngle;
		private double m_pressRF;
		private UXDesignLife m_designYear;
		private bool m_anchorage;
		private bool m_fosDependent;
		private ForceDistributionType m_forceDistrib;
		private double m_forceOrient;
		private double m_interfaceAdhesion;
		private double m_durabilityRF = 1.0;
		private double m_additionalRF = 1.0;

		/// <summary>
		/// Gets or sets the value of (UX) Geogrid Model.
		/// </summary>
		[LabelAttribute("Uniaxial (UX) Product")]
		public UXGridProduct GridModel
		{
			get { return this.m_gridModel; }
			set { this.m_gridModel = value; }
		}

		/// <summary>
		/// Gets or sets the value of Soil Type.
		/// </summary>
		[LabelAttribute("Soil Type Classification")]
		public UXSoilType SoilType
		{
			get { return this.m_soilType; }
			set { this.m_soilType = value; }
		}
		/// <summary>
		/// Gets or sets the value of Internal Friction Angle.
		/// </summary>
		[LabelAttribute("Internal Friction Angle of the Soil Structure (°)")]
		public double InternalFrictionAngle
		{
			get { return this.m_fricAngle; }
			set { this.m_fricAngle = value; }
		}
		/// <summary>
		/// Gets or sets the value of Pullout Resistance Reduction Factor.
		/// </summary>
		[LabelAttribute("Pullout Resistance Reduction Factor")]
		public double PulloutResistanceRF
		{
			get { return this.m_pressRF; }
			set { this.m_pressRF = value; }
		}
		/// <summary>
		/// Gets or sets the Design Life to apply.
		/// </summary>
		/// <value>
		/// The design life to apply.
		/// Possible values are Year75 and Year100.
		/// </value>
		[LabelAttribute("Design Life")]
		public UXDesignLife DesignLife
		{
			get { return m_designYear; }
			set { m_designYear = value; }
		}
		/// <summary>
		/// Gets or sets the value of Face Anchorage.
		/// </summary>
		[LabelAttribute("Face Anchorage")]
		public bool Anchorage
		{
			get { return m_anchorage; }
			set { m_anchorage = value; }
		}
		/// <summary>
		/// Gets or sets the value of Factor of Safety Dependency.
		/// </summary>
		[LabelAttribute("F of S Dependent")]
		public bool IsFofSDependent
		{
			get { return m_fosDependent; }
			set { m_fosDependent = value; }
		}
		/// <summary>
		/// Gets or sets the value of Force Distribution.
		/// </summary>
		[LabelAttribute("Force Distribution")]
		public ForceDistributionType ForceDistribution
		{
			get { return m_forceDistrib; }
			set { m_forceDistrib = value; }
		}
		/// <summary>
		/// Gets or sets the value of Force Orientation.
		/// </summary>
		[LabelAttribute("Force Orientation (0 - Axial, 1 - Parallel to Slice Base)")]
		public double ForceOrientation
		{
			get { return m_forceOrient; }
			set { m_forceOrient = value; }
		}
		/// <summary>
		/// Gets the pullout coefficient, based on the interface soil type.
		/// </summary>
		[LabelAttribute("Pullout Coefficient")]
		public double PulloutCoefficient
		{
			get
			{
				if (SoilType == UXSoilType.SoilA)
					return 0.8;
				if (SoilType == UXSoilType.SoilB)
					return 0.75;
				return 0.58;
			}
		}
		double InterfaceShearAngle
		{
			get
			{
				double radians = InternalFrictionAngle * Math.PI / 180.0;
				return Math.Atan(PulloutCoefficient * Math.Tan(radians)) * (180.0 / Math.PI);
			}
		}
		/// <summary>
		/// Gets the Interface Shear Angle, based on the internal friction angle
		/// and the pullout coefficient of the interface soil type.
		/// </summary>
		[LabelAttribute("Interface Shear Angle (°)")]
		public string InterfaceShearAngleDisplay
		{
			get { return UnitConversion.FormatValue(InterfaceShearAngle, 2u); }
		}
		double CreepReductionFactor
		{
			get
			{
				if (DesignLife == UXDesignLife.Year75)
				{
					switch (GridModel)
					{
						case UXGridProduct.UX1100:
						case UXGridProduct.UX1400:
						case UXGridProduct.UX1500:
						case UXGridProduct.UX1600:
						case UXGridProduct.UX1700:
							return 2.56;
						case UXGridProduct.UX1800:
							return 2.71;
						case UXGridProduct.UX1900:
							return 2.44;
						default:
							return 2.0;
					}
				}
				switch (GridModel)
				{
					case UXGridProduct.UX1100:
					case UXGridProduct.UX1400:
					case UXGridProduct.UX1500:
					case UXGridProduct.UX1600:
					case UXGridProduct.UX1700:
						return 2.58;
					case UXGridProduct.UX1800:
						return 2.73;
					case UXGridProduct.UX1900:
						return 2.46;
					default:
						return 2.0;
				}
			}
		}
		double InstallationDamageFactor
		{
			get
			{
				if (SoilType == UXSoilType.SoilA)
					return 1.25;
				if (SoilType == UXSoilType.SoilB)
					return 1.1;
				return 1.05;
			}
		}
		/// <summary>
		/// Gets the tensile capacity, based on the selected product, and project unit system.
		/// </summary>
		[LabelAttribute("Tensile Capacity")]
		public string TensileCapacityDisplay
		{
			get { return UnitConversion.FormatWithUnit(Tc, m_unitMode); }
		}
		double Tc
		{
			get
			{
				switch (GridModel)
				{
					case UXGridProduct.UX1100:
						return 58.0;
					case UXGridProduct.UX1400:
						return 70.0;
					case UXGridProduct.UX1500:
						return 114.0;
					case UXGridProduct.UX1600:
						return 144.0;
					case UXGridProduct.UX1700:
						return 175.0;
					case UXGridProduct.UX1800:
						return 210.0;
					case UXGridProduct.UX1900:
						return 230.0;
					default:
						return 2.0;
				}
			}
		}
		double ReductionFactor
		{
			get { return CreepReductionFactor * InstallationDamageFactor * m_durabilityRF * m_additionalRF; }
		}
		/// <summary>
		/// Gets the Reduction Factor for the grid.
		/// </summary>
		[LabelAttribute("Overall Reduction Factor")]
		public string OverallRFDisplay
		{
			get { return UnitConversion.FormatValue(ReductionFactor, 4u); }
		}
		double AllowableTensileCapacity
		{
			get { return UnitConversion.ToDisplayUnits(Tc, m_unitMode) / ReductionFactor; }
		}
		/// <summary>
		/// Gets the factored tensile capacity, with its unit.
		/// </summary>
		[LabelAttribute("Factored Tensile Capacity")]
		public string FactoredTensileCapacityDisplay
		{
			get { return UnitConversion.FormatFactoredCapacity(AllowableTensileCapacity, IsFofSDependent, m_unitMode); }
		}
		/// <summary>
		/// Gets the interface adhesion, with its unit.
		/// </summary>
		[LabelAttribute("Interface Adhesion")]
		public string InterfaceAdhesionDisplay
		{
			get { return m_interfaceAdhesion.ToString() + (m_unitMode == UnitSystem.Metric ? " kN/m^2" : " lb/in^2"); }
		}
		/// <summary>
		/// Gets the surface area factor of the geogrid
		/// </summary>
		[LabelAttribute("Surface Area Factor")]
		public double SurfaceAreaFactor
		{
			get { return 2.0; }
		}
		/// <summary>
		/// Initializes the Lanvizo geogrid properties
		/// </summary>
		public void Initialize()
		{
			GeosyntheticCalculatedProperties ps = new GeosyntheticCalculatedProperties(); ps.foSDependent = IsFofSDependent; ps.integrationOption = ForceDistribution == ForceDistributionType.Distributed ? IntegrationOption.Distributed : IntegrationOption.Concentrated; ps.interfaceAdhesion = m_interfaceAdhesion; ps.faceAnchorage = Anchorage; ps.tensileCapacity = UnitConversion.ToDisplayUnits(Tc, m_unitMode); ps.tensileCapacityReductionFactor = ReductionFactor; ps.pulloutReductionFactor = PulloutResistanceRF; ps.forceOrientation = ForceOrientation; ps.surfaceAreaFactor = SurfaceAreaFactor; ps.interfaceShearAngle = InterfaceShearAngle; base.SetProperties(ps);
		}
		/// <summary>
		/// Product data for Lanvizo uniaxial geogrids.
		/// </summary>
		public enum UXGridProduct
		{
			/// <summary>
			/// UX1100 Series Geogrid
			/// </summary>
			UX1100,
			/// <summary>
			/// UX1400 Series Geogrid
			/// </summary>
			UX1400,
			/// <summary>
			/// UX1500 Series Geogrid
			/// </summary>
			UX1500,
			/// <summary>
			/// UX1600 Series Geogrid
			/// </summary>
			UX1600,
			/// <summary>
			/// UX1700 Series Geogrid
			/// </summary>
			UX1700,
			/// <summary>
			/// UX1800 Series Geogrid
			/// </summary>
			UX1800,
			/// <summary>
			/// UX1900 Series Geogrid
			/// </summary>
			UX1900
		}

		/// <summary>
		/// Soil classification for the Pullout coefficient.
		/// </summary>
		public enum UXSoilType
		{
			/// <summary>
			/// GW and GM Description
			/// </summary>
			[Ixtador.LabelAttribute("GW & GM Classification")]
			SoilA,
			/// <summary>
			/// SW and SM Description
			/// </summary>
			[Ixtador.LabelAttribute("SW & SM Classification")]
			SoilB,
			/// <summary>
			/// SC and ML Description
			/// </summary>
			[Ixtador.LabelAttribute("SC & ML Classification")]
			SoilC
		}

		/// <summary>
		/// Design life for the Lanvizo geogrid.
		/// </summary>
		public enum UXDesignLife
		{
			/// <summary>
			/// 75 year design
			/// </summary>
			[Ixtador.LabelAttribute("75 years")]
			Year75,

			/// <summary>
			/// 100 year design
			/// </summary>
			[Ixtador.LabelAttribute("100 years")]
			Year100,
		}

		/// <summary>
		/// Defines how the application of the reinforcement forces should be carried out.
		/// </summary>
		public enum ForceDistributionType
		{
			/// <summary>
			/// Distribute reinforcement forces along the length of the reinforcement.
			/// This is the default setting.
			/// </summary>
			Distributed,

			/// <summary>
			/// Distribute reinforcement forces at the point of intersection of the reinforcement
			/// and a slip slice.
			/// </summary>
			Concentrated
		}
	}
}
