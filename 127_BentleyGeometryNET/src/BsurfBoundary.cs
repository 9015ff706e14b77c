/*
 * Holds a raw native bsurfBoundary pointer, stored as given by the internal constructor and
 * returned unchanged by GetNativeP, with no reference counting.
 */
namespace Bentley.GeometryNET
{
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;

    public class BsurfBoundary
    {
        unsafe Bentley.bsurfBoundary* m_native;
        unsafe internal Bentley.bsurfBoundary* GetNativeP()
            {
            return m_native;
            }
        unsafe internal BsurfBoundary (Bentley.bsurfBoundary* peer)
            {
            m_native = peer;
            }
    }
}
