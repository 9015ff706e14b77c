using DgnModel = Bentley.DgnPlatformNET.DgnModel;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    /// <summary>
    /// Cached display graphics ("XGraphics") of the ISM elements. The host stand-in draws nothing, so no graphics are
    /// cached and a cleanup has nothing to free.
    /// </summary>
    internal static class XGraphicsCreator
    {
        public static void Cleanup(DgnModel dgnModel, bool doFullCleanup)
        {
        }
    }
}
