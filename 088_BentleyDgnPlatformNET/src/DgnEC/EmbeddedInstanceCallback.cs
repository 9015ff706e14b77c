/*
 * Callback that returns an int and receives MemoryCallbackData by reference, so it can change the
 * caller's fields.
 */
namespace Bentley.DgnPlatformNET.DgnEC
{
    public unsafe delegate int EmbeddedInstanceCallback(ref MemoryCallbackData callbackData);
}
