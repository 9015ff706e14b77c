/*
 * Extends ConeQuery with a private unmanaged pointer to DgnPlatform.IConeEdit, which is why the
 * class is unsafe.
 */
namespace Bentley.DgnPlatformNET.Elements
{
    public unsafe class ConeEdit : ConeQuery
    {
        DgnPlatform.IConeEdit* m_handler;
    }
}
