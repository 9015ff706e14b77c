/*
 * Which cap of a multiline: origin 0, end 1, middle 2.
 */
namespace Bentley.DgnPlatformNET
{
    public enum MultilineCapType
    {
        MidCap = 2,
        EndCap = 1,
        OrgCap = 0,
    }
}
