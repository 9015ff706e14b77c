/*
 * Lists the two measurement systems, Metric and Imperial, that unit formatting chooses between.
 */
using System.Xml.Serialization;

namespace Ixtador
{
	public enum UnitSystem
	{
		Metric,
		Imperial
	}
}
