/*
 * Two unit systems: Metric and Imperial.
 */
namespace Ixtador {

    public enum UnitSystem {

        Metric,

        Imperial
    }
}
