/*
 * Chooses whether reinforcement force is treated as distributed or concentrated.
 */
namespace RenvaLia;

public enum ForceDistributionType
{
	Distributed,
	Concentrated
}
