namespace Bentley.UI.Controls.WinForms
{
    using System.Windows.Forms;

    /// <summary>
    /// A page of the older group panel control, as carried by the CollectionChange notification.
    /// </summary>
    public class LegacyGroupPanelPage : Panel
    {
    }
}
