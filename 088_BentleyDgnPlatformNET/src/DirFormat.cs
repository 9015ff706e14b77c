/*
 * Managed wrapper that only stores the native DirFormat pointer given to its internal constructor.
 */
namespace Bentley.DgnPlatformNET
{
    public class DirFormat
    {
        unsafe internal DirFormat(Bentley.DgnPlatform.DirFormat* peer)
        {
            this.m_native = peer;
        }

        unsafe private Bentley.DgnPlatform.DirFormat* m_native;
    }
}
