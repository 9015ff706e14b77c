/*
 * Extends SweptProfileQuery with a private unmanaged DgnPlatform.ISweptProfileEdit pointer.
 */
namespace Bentley.DgnPlatformNET.Elements
{
    public unsafe class SweptProfileEdit : SweptProfileQuery
    {
        DgnPlatform.ISweptProfileEdit* m_handler;
    }
}
