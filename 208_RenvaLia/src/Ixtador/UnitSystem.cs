/*
 * Metric or Imperial units; Metric is zero, so it is the default value.
 */
namespace Ixtador
{
    public enum UnitSystem
    {
        Metric = 0,
        Imperial = 1
    }
}
