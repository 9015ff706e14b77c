/*
 * Models a geogrid reinforcement in which the chosen product, soil grain group, design life and pH
 * range each select tabulated factors. These factors are multiplied into one overall reduction
 * factor, which divides the product's nominal tensile capacity. Public properties hold the user's
 * choices and expose formatted strings through UnitDisplay. The private calculated properties are
 * recomputed on every read, so they follow the current settings. Initialize copies the current
 * values into a GeosyntheticCalculatedProperties value and passes it to SetProperties, including
 * the derived interface shear angle and the unit-converted capacity, so it has to run after the
 * settings are final.
 */
using System;
using Ixtador;
using Ixtador.Slope.Reinforcement;


namespace Weltavex
{

	[LabelAttribute( "Fortrac® MDT Geogrids (ISO/TR 20432)" )]
	public class FortracMDT_ISO : Geosynthetic
	{

		/// <summary>
		/// Members are numbered from 0 and the constructor does not set the backing field, so a new
		/// instance starts on the first member. TensileCapacity maps each of the eleven members to
		/// the capacity figure that appears in its label.
		/// </summary>
		public enum FortracMDTProduct_ISO
		{

			[LabelAttribute( "Fortrac 35 MDT" )]
			Fortrac35MDT = 0,

			[LabelAttribute( "Fortrac 55 MDT" )]
			Fortrac55MDT = 1,

			[LabelAttribute( "Fortrac 80 MDT" )]
			Fortrac80MDT = 2,

			[LabelAttribute( "Fortrac 110 MDT" )]
			Fortrac110MDT = 3,

			[LabelAttribute( "Fortrac 150 MDT" )]
			Fortrac150MDT = 4,

			[LabelAttribute( "Fortrac 200 MDT" )]
			Fortrac200MDT = 5,

			[LabelAttribute( "Fortrac R 300/50-30 MDT" )]
			Fortrac300MDT = 6,

			[LabelAttribute( "Fortrac R 400/50-30 MDT" )]
			Fortrac400MDT = 7,

			[LabelAttribute( "Fortrac R 600/50/30 MDT" )]
			Fortrac600MDT = 8,

			[LabelAttribute( "Fortrac R 800/100-30 MDT" )]
			Fortrac800MDT = 9,

			[LabelAttribute( "Fortrac R 1000/100-30 MDT" )]
			Fortrac1000MDT = 10

		}


		/// <summary>
		/// Selects which column of the installation damage table is used. Sand, as member 0, is the
		/// starting value of a new instance.
		/// </summary>
		public enum MDTSoilGroup_ISO
		{

			[LabelAttribute( "Sand 0/2 mm" )]
			Sand = 0,

			[LabelAttribute( "Sandy Gravel 0/63 mm" )]
			SandyGravel = 1,

			[LabelAttribute( "Crushed Gravel 0/63 mm" )]
			CrushedGravel = 2

		}


		/// <summary>
		/// Drives the creep factor and, outside the neutral pH range, the durability factor. A new
		/// instance starts at Year10.
		/// </summary>
		public enum MDTDesignLife_ISO
		{

			[LabelAttribute( "10 years" )]
			Year10 = 0,

			[LabelAttribute( "60 years" )]
			Year60 = 1,

			[LabelAttribute( "120 years" )]
			Year120 = 2

		}


		/// <summary>
		/// Only Neutral skips the design-life lookup in DurabilityReductionFactor. A new instance
		/// starts at Acidic because the field is left at 0.
		/// </summary>
		public enum MDTpHrange_ISO
		{

			[LabelAttribute( "2 <= pH < 3" )]
			Acidic = 0,

			[LabelAttribute( "3<= pH <= 10" )]
			Neutral = 1,

			[LabelAttribute( "10 < pH <= 12.5" )]
			Alkaline = 2

		}




		/// <summary>
		/// The unit system is read once here, and every later conversion and unit suffix uses this
		/// stored value. Product, soil group, design life, pH, anchorage and force distribution
		/// keep their zero defaults.
		/// </summary>
		public FortracMDT_ISO()
		{
			unitSystem = UnitDisplay.GetUnitSystem();
            InternalFrictionAngle = 0;
            ForceOrientation = 0;
            PulloutCoefficient = 0.9;
			ResRF = 1;
			return;
		}

		// Properties


		[LabelAttribute( "Fortrac® T Product" )]
		public Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO FortracMDTModel
		{
			get
			{
				return fortracMDTModel;
			}
			set
			{
				fortracMDTModel = value;
				return;
			}

		}

		[LabelAttribute( "Particle Size" )]
		public Weltavex.FortracMDT_ISO.MDTSoilGroup_ISO SoilGroup
		{
			get
			{
				return soilGroup;
			}
			set
			{
				soilGroup = value;
				return;
			}

		}

		[LabelAttribute( "Internal Friction Angle of the Soil Structure (°)" )]
		public double InternalFrictionAngle
		{
			get
			{
				return internalFrictionAngle;
			}
			set
			{
				internalFrictionAngle = value;
				return;
			}

		}

		[LabelAttribute( "Pullout Coefficient" )]
		public double PulloutCoefficient
		{
			get
			{
				return pulloutCoefficient;
			}
			set
			{
				pulloutCoefficient = value;
				return;
			}

		}
		/// <summary>
		/// Converts the soil friction angle to radians, scales its tangent by PulloutCoefficient
		/// and returns the arctangent in degrees. For angles from 0 to 90 and a coefficient between
		/// 0 and 1, the result never exceeds the soil angle. Example: 30° with the default 0.9
		/// gives atan(0.9 × 0.5774) = atan(0.5196) ≈ 27.46°, and the default angle of 0 gives 0.
		/// </summary>
		private double InterfaceShearAngle
		{
			get
			{
				double phi = InternalFrictionAngle * Math.PI / 180;
				return Math.Atan(PulloutCoefficient * Math.Tan(phi)) * (180 / Math.PI);
			}

		}
		/// <summary>
		/// The formatted string is for display only; Initialize passes the unformatted double.
		/// </summary>
		[LabelAttribute( "Interface Shear Angle (°)" )]
		public string InterfaceShearAngleDisplay
		{
			get
			{
				return UnitDisplay.FormatNumber(InterfaceShearAngle, 2u);
			}

		}

		[LabelAttribute( "Pullout Resistance Reduction Factor" )]
		public double ResRF
		{
			get
			{
				return resRF;
			}
			set
			{
				resRF = value;
				return;
			}

		}

		[LabelAttribute( "Design Life" )]
		public Weltavex.FortracMDT_ISO.MDTDesignLife_ISO DesignLife
		{
			get
			{
				return designLife;
			}
			set
			{
				designLife = value;
				return;
			}

		}

		[LabelAttribute( "pH" )]
		public Weltavex.FortracMDT_ISO.MDTpHrange_ISO PH
		{
			get
			{
				return pH;
			}
			set
			{
				pH = value;
				return;
			}

		}

		[LabelAttribute( "Face Anchorage" )]
		public bool Anchorage
		{
			get
			{
				return anchorage;
			}
			set
			{
				anchorage = value;
				return;
			}

		}

		/// <summary>
		/// Passes the raw tabulated capacity together with the stored unit system.
		/// FactoredTensileCapacity differs: it converts with ConvertToDisplayUnits before dividing.
		/// </summary>
		[LabelAttribute( "Tensile Capacity" )]
		public string TensileCapacityDisplay
		{
			get
			{
				return UnitDisplay.FormatTensileCapacity(TensileCapacity, unitSystem);
			}

		}
		/// <summary>
		/// Returns the capacity figure for the chosen product, from 35 to 1000. The switch covers
		/// all eleven defined members, so 2 is returned only when the field holds a value outside
		/// them.
		/// </summary>
		private double TensileCapacity
		{
			get
			{
				switch (FortracMDTModel)
				{
					case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac35MDT:
					{
						return 35;
					}
					case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac55MDT:
					{
						return 55;
					}
					case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac80MDT:
					{
						return 80;
					}
					case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac110MDT:
					{
						return 110;
					}
					case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac150MDT:
					{
						return 150;
					}
					case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac200MDT:
					{
						return 200;
					}
					case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac300MDT:
					{
						return 300;
					}
					case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac400MDT:
					{
						return 400;
					}
					case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac600MDT:
					{
						return 600;
					}
					case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac800MDT:
					{
						return 800;
					}
					case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac1000MDT:
					{
						return 1000;
					}
				}
				return 2;
			}

		}
		/// <summary>
		/// Depends on design life alone: 1.36, 1.39 and 1.4 for 10, 60 and 120 years. An undefined
		/// design-life value gives 2.
		/// </summary>
		private double CreepReductionFactor
		{
			get
			{
				switch (DesignLife)
				{
					case Weltavex.FortracMDT_ISO.MDTDesignLife_ISO.Year10:
					{
						return 1.36;
					}
					case Weltavex.FortracMDT_ISO.MDTDesignLife_ISO.Year60:
					{
						return 1.39;
					}
					case Weltavex.FortracMDT_ISO.MDTDesignLife_ISO.Year120:
					{
						return 1.4;
					}
				}
				return 2;
			}

		}
		/// <summary>
		/// A two-level lookup: the soil group picks a table, then the product picks the factor, and
		/// several products share one factor (for Sand, the 110, 150 and 200 members all give
		/// 1.02). CrushedGravel is merged with default, so an undefined soil group value uses the
		/// crushed gravel table. Only an undefined product reaches an inner fallback of 2.
		/// </summary>
		private double InstallationDamageReductionFactor
		{
			get
			{
				switch (SoilGroup)
				{
					case Weltavex.FortracMDT_ISO.MDTSoilGroup_ISO.Sand:
					{
						switch (FortracMDTModel)
						{
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac35MDT:
							{
								return 1.24;
							}
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac55MDT:
							{
								return 1.18;
							}
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac80MDT:
							{
								return 1.11;
							}
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac110MDT:
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac150MDT:
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac200MDT:
							{
								return 1.02;
							}
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac300MDT:
							{
								return 1.03;
							}
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac400MDT:
							{
								return 1.05;
							}
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac600MDT:
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac800MDT:
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac1000MDT:
							{
								return 1.06;
							}
						}
						return 2;
					}
					case Weltavex.FortracMDT_ISO.MDTSoilGroup_ISO.SandyGravel:
					{
						switch (FortracMDTModel)
						{
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac35MDT:
							{
								return 1.31;
							}
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac55MDT:
							{
								return 1.25;
							}
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac80MDT:
							{
								return 1.18;
							}
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac110MDT:
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac150MDT:
							{
								return 1.09;
							}
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac200MDT:
							{
								return 1.08;
							}
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac300MDT:
							{
								return 1.07;
							}
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac400MDT:
							{
								return 1.05;
							}
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac600MDT:
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac800MDT:
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac1000MDT:
							{
								return 1.04;
							}
						}
						return 2;
					}
					case Weltavex.FortracMDT_ISO.MDTSoilGroup_ISO.CrushedGravel:
					default:
					{
						switch (FortracMDTModel)
						{
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac35MDT:
							{
								return 1.35;
							}
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac55MDT:
							{
								return 1.31;
							}
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac80MDT:
							{
								return 1.24;
							}
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac110MDT:
							{
								return 1.15;
							}
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac150MDT:
							{
								return 1.14;
							}
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac200MDT:
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac300MDT:
							{
								return 1.12;
							}
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac400MDT:
							{
								return 1.06;
							}
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac600MDT:
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac800MDT:
							case Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO.Fortrac1000MDT:
							{
								return 1.02;
							}
						}
						return 2;
					}
				}
			}

		}
		/// <summary>
		/// Yields 1 for each defined pH range, so for valid input it leaves the overall product
		/// unchanged. An undefined value gives 2.
		/// </summary>
		private double PHReductionFactor
		{
			get
			{
				switch (PH)
				{
					case Weltavex.FortracMDT_ISO.MDTpHrange_ISO.Acidic:
					{
						return 1;
					}
					case Weltavex.FortracMDT_ISO.MDTpHrange_ISO.Neutral:
					{
						return 1;
					}
					case Weltavex.FortracMDT_ISO.MDTpHrange_ISO.Alkaline:
					{
						return 1;
					}
				}
				return 2;
			}

		}
		/// <summary>
		/// Neutral pH returns 1 whatever the design life. Acidic, alkaline or an undefined pH falls
		/// into the design-life table (1, 1.04, 1.26). An undefined design life breaks out to the
		/// final 2.
		/// </summary>
		private double DurabilityReductionFactor
		{
			get
			{
				switch (PH)
				{
					case Weltavex.FortracMDT_ISO.MDTpHrange_ISO.Neutral:
					{
						return 1;
					}
					default:
					{
						switch (DesignLife)
						{
							case Weltavex.FortracMDT_ISO.MDTDesignLife_ISO.Year10:
							{
								return 1;
							}
							case Weltavex.FortracMDT_ISO.MDTDesignLife_ISO.Year60:
							{
								return 1.04;
							}
							case Weltavex.FortracMDT_ISO.MDTDesignLife_ISO.Year120:
							{
								return 1.26;
							}
						}
						break;
					}
				}
				return 2;
			}

		}
		/// <summary>
		/// Multiplies the five factors, with weatheringReductionFactor held at its field value of
		/// 1. Example: the 80 product (index 2) in SandyGravel, 60 years, Neutral pH gives 1.39 ×
		/// 1.18 × 1 × 1 × 1 = 1.6402.
		/// </summary>
		private double OverallReductionFactor
		{
			get
			{
				return (CreepReductionFactor * InstallationDamageReductionFactor * weatheringReductionFactor * PHReductionFactor * DurabilityReductionFactor);
			}

		}

		[LabelAttribute( "Overall Reduction Factor")]
		public string OverallRFDisplay
		{
			get
			{
				return UnitDisplay.FormatNumber(OverallReductionFactor, 4u);
			}

		}
		/// <summary>
		/// Converts the tabulated capacity with the stored unit system, then divides by the overall
		/// factor; in the example above, a converted value of 80 gives 80 / 1.6402 ≈ 48.77. Every
		/// defined combination yields a factor of at least 1, so the result does not exceed the
		/// converted capacity.
		/// </summary>
		private double FactoredTensileCapacity
		{
			get
			{
				return (UnitDisplay.ConvertToDisplayUnits(TensileCapacity, unitSystem) / OverallReductionFactor);
			}

		}

		[LabelAttribute( "Factored Tensile Capacity" )]
		public string FactoredTensileCapacityDisplay
		{
			get
			{
				return UnitDisplay.FormatFactoredCapacity(FactoredTensileCapacity, IsFofSDependent, unitSystem);
			}

		}

		[LabelAttribute( "F of S Dependent" )]
		public bool IsFofSDependent
		{
			get
			{
				return isFofSDependent;
			}
			set
			{
				isFofSDependent = value;
				return;
			}

		}

		[LabelAttribute( "Force Distribution" )]
		public Weltavex.ForceDistributionType ForceDistribution
		{
			get
			{
				return forceDistribution;
			}
			set
			{
				forceDistribution = value;
				return;
			}

		}

		[LabelAttribute( "Force Orientation (0 - Axial, 1 - Parallel to Slice Base)" )]
		public double ForceOrientation
		{
			get
			{
				return forceOrientation;
			}
			set
			{
				forceOrientation = value;
				return;
			}

		}

		[LabelAttribute( "Interface Adhesion" )]
		public string InterfaceAdhesionDisplay
		{
			get
			{
				// double.ToString uses the current culture and no fixed precision. "lb/ft^2" is
				// appended only for Imperial, and "kPa" for any other unit system.
				string display = interfaceAdhesion.ToString();
				return display + ((unitSystem == UnitSystem.Imperial) ? (" lb/ft^2") : (" kPa"));
			}

		}

		/// <summary>
		/// Read-only and constant; Initialize forwards it as surfaceAreaFactor.
		/// </summary>
		[LabelAttribute( "Surface Area Factor" )]
		public double SurfaceAreaFactor
		{
			get
			{
				return 2;
			}

		}

		/// <summary>
		/// Reads every setting at call time, so later property changes reach SetProperties only if
		/// this runs again.
		/// </summary>
		public void Initialize()
		{
			GeosyntheticCalculatedProperties properties = default(GeosyntheticCalculatedProperties);
			properties.foSDependent = new Nullable<bool>(IsFofSDependent);
			// A Concentrated distribution maps to the Average integration option; Distributed, or
			// any other value, maps to Min.
			properties.integrationOption = new Nullable<IntegrationOption>((ForceDistribution == ForceDistributionType.Concentrated) ? (IntegrationOption.Average) : (IntegrationOption.Min));
			// The overall factor and the converted capacity are sent as separate values, not as
			// their quotient, so the receiver gets the same two numbers that
			// FactoredTensileCapacity combines.
			properties.tensileCapacityReductionFactor = new Nullable<double>(OverallReductionFactor);
			properties.faceAnchorage = new Nullable<bool>(Anchorage);
			properties.interfaceAdhesion = new Nullable<double>(interfaceAdhesion);
			properties.interfaceShearAngle = new Nullable<double>(InterfaceShearAngle);
			properties.pulloutReductionFactor = new Nullable<double>(ResRF);
			properties.forceOrientation = new Nullable<double>(ForceOrientation);
			properties.tensileCapacity = new Nullable<double>(UnitDisplay.ConvertToDisplayUnits(TensileCapacity, unitSystem));
			properties.surfaceAreaFactor = new Nullable<double>(SurfaceAreaFactor);

			SetProperties(properties);
			return;
		}

		// Fields

		private double weatheringReductionFactor = 1;
		/// <summary>
		/// Assigned only in the constructor, and read by every conversion and unit suffix in the
		/// class.
		/// </summary>
		private UnitSystem unitSystem;
		private Weltavex.FortracMDT_ISO.FortracMDTProduct_ISO fortracMDTModel;
		private Weltavex.FortracMDT_ISO.MDTSoilGroup_ISO soilGroup;
		private double internalFrictionAngle;
		private double pulloutCoefficient;
		private double resRF;
		private Weltavex.FortracMDT_ISO.MDTDesignLife_ISO designLife;
		private Weltavex.FortracMDT_ISO.MDTpHrange_ISO pH;
		private bool anchorage;
		private bool isFofSDependent;
		private Weltavex.ForceDistributionType forceDistribution;
		private double forceOrientation;
		private double interfaceAdhesion;

	}

}
