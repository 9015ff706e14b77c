using Bentley.EC.AbstractUI;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// The values of AUICommandItem.DisplayStyle (an int), under the names the tool bars and
    /// menus switch on; they follow the abstract UI's DisplayStyle enum.
    /// </summary>
    public static class CommandItemDisplayStyle
    {
        public const int Image = (int)DisplayStyle.Image;
        public const int Icon = Image;
        public const int ImageAndText = (int)DisplayStyle.ImageAndText;
        public const int Both = ImageAndText;
        public const int Text = (int)DisplayStyle.Text;
    }

    /// <summary>The values of AUICommandItem.DisplayType (an int); a command item starts as a push button (0).</summary>
    public static class AUICommandItemDisplayType
    {
        public const int PushButton = 0;
    }
}
