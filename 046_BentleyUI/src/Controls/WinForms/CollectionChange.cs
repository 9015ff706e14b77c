namespace Bentley.UI.Controls.WinForms
{
    using System.Windows.Forms;

    /// <summary>
    /// Delegate definition for collection changes.
    /// </summary>
    /// <param name="index">The item index.</param>
    /// <param name="value">The item.</param>
    public delegate void CollectionChange(int index, LegacyGroupPanelPage value);

    /// <summary>
    /// Delegate definition for collection clears.
    /// </summary>
    public delegate void CollectionClear();

    /// <summary>
    /// Delegate definition for beginning an update on a control.
    /// </summary>
    public delegate void BeginUpdateDelegate();
}
