/*
 * Displayable element that keeps a private unmanaged DgnPlatform.IMaterialPropertiesQuery pointer.
 */
namespace Bentley.DgnPlatformNET.Elements
{
    public unsafe class MaterialPropertiesQuery : DisplayableElement
    {
        DgnPlatform.IMaterialPropertiesQuery* m_handler;
    }
}
