/*
 * Extends EllipsoidQuery with a private unmanaged pointer to DgnPlatform.IEllipsoidEdit.
 */
namespace Bentley.DgnPlatformNET.Elements
{
    public unsafe class EllipsoidEdit : EllipsoidQuery
    {
        DgnPlatform.IEllipsoidEdit* m_handler;
    }
}
