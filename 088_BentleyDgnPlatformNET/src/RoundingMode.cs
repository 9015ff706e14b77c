namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Rounding direction: Round 0, Up 1, Down 2.
    /// </summary>
    public enum RoundingMode
    {
        Round = 0,
        Down = 2,
        Up = 1,
    }
}
