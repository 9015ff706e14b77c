namespace Bentley.DgnPlatformNET.Elements
{
/// <summary>
/// Defines a class that represents the PointCloud element.
/// </summary>
public partial class PointCloudElement : DisplayableElement
{
    internal static unsafe Element GetPointCloudElement (Bentley.DgnPlatform.ElementHandle* eh)
        {
        // A new wrapper is created over the given handle on every call.
        return new PointCloudElement (eh);
        }
    }
}
