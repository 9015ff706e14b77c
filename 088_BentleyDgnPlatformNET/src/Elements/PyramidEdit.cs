/*
 * Extends PyramidQuery with a private unmanaged DgnPlatform.IPyramidEdit pointer.
 */
namespace Bentley.DgnPlatformNET.Elements
{
    public unsafe class PyramidEdit : PyramidQuery
    {
        DgnPlatform.IPyramidEdit* m_handler;
    }
}
