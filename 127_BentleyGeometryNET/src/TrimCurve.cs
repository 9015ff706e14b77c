/*
 * Holds a raw native trimCurve pointer, stored as given by the internal constructor and returned
 * unchanged by GetNativeP, with no reference counting.
 */
namespace Bentley.GeometryNET
{
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;

    public class TrimCurve
    {
        unsafe Bentley.trimCurve* m_native;
        unsafe internal Bentley.trimCurve* GetNativeP()
            {
            return m_native;
            }
        unsafe internal TrimCurve (Bentley.trimCurve* peer)
            {
            m_native = peer;
            }
    }
}
