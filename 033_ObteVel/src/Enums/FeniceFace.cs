/*
 * Declares the four face codes, A to D, that select machine tool sets.
 */
namespace ObteVel.Enums
{
    public enum FeniceFace
    {
        A,
        B,
        C,
        D
    }
}
