using System.Drawing;
using Infragistics.Win;

namespace TALLENEX.Shared.Controls
{
    /// <summary>
    /// Draws the ribbon's application menu button with the given image.
    /// </summary>
    public class ApplicationMenuButtonFilter : IUIElementDrawFilter
    {
        public ApplicationMenuButtonFilter(Image image)
        {
            Image = image;
        }

        public Image Image { get; private set; }
    }
}
