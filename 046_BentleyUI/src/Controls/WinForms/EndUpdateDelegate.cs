namespace Bentley.UI.Controls.WinForms
{
    /// <summary>
    /// Delegate for ending updating of the container.
    /// </summary>
    public delegate void EndUpdateDelegate();
}
