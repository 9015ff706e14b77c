/*
 * Displayable element that keeps a private unmanaged DgnPlatform.IEllipsoidQuery pointer.
 */
namespace Bentley.DgnPlatformNET.Elements
{
    public unsafe class EllipsoidQuery : DisplayableElement
    {
        DgnPlatform.IEllipsoidQuery* m_handler;
    }
}
