/*
 * Extends TorusQuery with a private unmanaged DgnPlatform.ITorusEdit pointer.
 */
namespace Bentley.DgnPlatformNET.Elements
{
    public unsafe class TorusEdit : TorusQuery
    {
        DgnPlatform.ITorusEdit* m_handler;
    }
}
