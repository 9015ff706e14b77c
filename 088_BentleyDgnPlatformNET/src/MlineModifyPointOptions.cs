/*
 * Flag bits for changing multiline points; ShiftBreaks 2 and RemoveAssociation 4 OR together to 6.
 */
namespace Bentley.DgnPlatformNET
{
    [System.Flags]
    public enum MlineModifyPointOptions
    {
        None = 0,
        RemoveAssociation = 4,
        ShiftBreaks = 2,
    }
}
