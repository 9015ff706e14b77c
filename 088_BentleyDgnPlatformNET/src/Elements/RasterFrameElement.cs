using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET.Elements
{
/// <summary>
/// Defines a class that represents the raster frame element.
/// </summary>
public partial class RasterFrameElement : DisplayableElement
{
    internal static unsafe Element GetRasterFrameElement (Bentley.DgnPlatform.ElementHandle* eh)
        {
        // Each call wraps the same handle in a new managed object; no instance is cached.
        return new RasterFrameElement (eh);
        }

    /// <summary>
    /// Gets a RasterAttachmentQuery instance from the RasterFrameElement.
    /// </summary>
    /// <returns>
    ///     A RasterAttachmentQuery instance.
    /// </returns>
    public RasterAttachmentQuery AsRasterAttachmentQuery()
        {
        // The query view is obtained from this element itself, so the element must stay valid
        // while the query is used.
        return RasterAttachmentQuery.GetAsRasterAttachmentQuery (this);
        }

    /// <summary>
    /// Gets a RasterAttachmentEdit instance from the RasterFrameElement.
    /// </summary>
    /// <returns>
    ///     A RasterAttachmentEdit instance.
    /// </returns>
    public RasterAttachmentEdit AsRasterAttachmentEdit()
        {
        return RasterAttachmentEdit.GetAsRasterAttachmentEdit (this);
        }
    }

}
