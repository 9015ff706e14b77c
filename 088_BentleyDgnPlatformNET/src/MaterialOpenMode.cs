/*
 * Material open modes; the numeric values do not follow the declaration order.
 */
namespace Bentley.DgnPlatformNET
{
    public enum MaterialOpenMode
    {
        ReadOnly = 0,
        ReadWrite = 2,
        PreferablyReadWrite = 1,
    }
}
