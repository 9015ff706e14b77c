namespace Bentley.UI.Controls.WinForms
{
    /// <summary>
    /// Adds a named image to a NamedImageList when an entity asks for one it lacks (design links' LinkManager is one).
    /// </summary>
    public interface IImageHandler
    {
        /// <summary>The index of the image added under that name, or -1.</summary>
        int AddNamedImage(NamedImageList imageList, string name);
    }
}
