/*
 * Cap indices 16 to 18 follow MultilineCapType order offset by 16; IterateMax (19) is one past the
 * last cap.
 */
namespace Bentley.DgnPlatformNET
{
    public enum MultilineCapIndex
    {
        IterateMax = 19,
        MidCapIndex = 18,
        EndCapIndex = 17,
        OriginCapIndex = 16,
        None = 0,
    }
}
