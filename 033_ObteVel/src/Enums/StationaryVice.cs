/*
 * Declares whether the stationary vice is at the Top or the Bottom.
 */
namespace ObteVel.Enums
{
    public enum StationaryVice
    {
        Top,
        Bottom
    }
}
