using System.Windows.Forms;

namespace Bentley.UI.Vendor.Wpf.App
{
    /// <summary>
    /// Base of the WinForms user controls that show WPF content through element hosts; the
    /// content's host is added to Controls like any child control.
    /// </summary>
    public class WpfHostUserControl : UserControl
    {
    }

    /// <summary>
    /// Base of the WinForms controls (panels, trees) whose parts may be WPF content in element
    /// hosts.
    /// </summary>
    public class WpfHostControl : WpfHostUserControl
    {
    }
}
