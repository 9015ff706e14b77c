/*
 * Declares enumerations shared by the reinforcement classes. ForceDistributionType selects the
 * integration option in Initialize, CommonA1 and CommonA2 offer labeled design-life and grain-size
 * choices, and UnitSystem, placed in the Ixtador namespace, chooses between metric and imperial
 * units.
 */
using Ixtador;
using Ixtador.Slope.Reinforcement;


namespace Weltavex
{
	public enum ForceDistributionType
	{

		Distributed = 0,

		Concentrated = 1

	}


	public enum CommonA1
	{

		[LabelAttribute( "1 year")]
		Year1 = 0,

		[LabelAttribute( "2 years" )]
		Year2 = 1,

		[LabelAttribute( "5 years" )]
		Year5 = 2,

		[LabelAttribute( "10 years" )]
		Year10 = 3,

		[LabelAttribute( "60 years" )]
		Year60 = 4,

		[LabelAttribute( "120 years" )]
		Year120 = 5

	}


	public enum CommonA2
	{

		[LabelAttribute( "Fine Grain, D90 < 2mm" )]
		FineGrain = 0,

		[LabelAttribute( "Mixed Grain, D90 < 32mm" )]
		MixedGrain = 1,

		[LabelAttribute( "Coarse Grain, D90 < 63mm" )]
		CoarseGrain = 2

	}
}


namespace Ixtador
{

	public enum UnitSystem
	{

		Metric = 0,

		Imperial = 1

	}
}
