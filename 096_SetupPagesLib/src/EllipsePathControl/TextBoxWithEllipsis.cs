using System.Windows.Controls;

namespace EllipsePathControl
{
    /// <summary>The path box of the companion product pages: a text box holding a folder path.</summary>
    public class TextBoxWithEllipsis : TextBox
    {
    }
}
