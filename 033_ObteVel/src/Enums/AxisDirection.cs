/*
 * Declares the positive and negative axis directions returned by coordinate systems.
 */
namespace ObteVel.Enums
{
    public enum AxisDirection
    {
        PositiveDirection,
        NegativeDirection
    }
}
