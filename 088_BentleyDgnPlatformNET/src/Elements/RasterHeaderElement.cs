using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET.Elements
{
/// <summary>
/// Defines a class that represents the raster header element.
/// </summary>
public partial class RasterHeaderElement : DisplayableElement
{
    internal static unsafe Element GetRasterHeaderElement (Bentley.DgnPlatform.ElementHandle* eh)
        {
        // A new wrapper is created over the given handle on every call.
        return new RasterHeaderElement (eh);
        }
    }
}
