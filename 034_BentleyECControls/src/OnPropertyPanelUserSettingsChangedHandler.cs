namespace Bentley.EC.Controls
{
    /// <summary>
    /// Delegate passed to the property panel change event handler.
    /// </summary>
    internal delegate void OnPropertyPanelUserSettingsChangedHandler(object sender, System.EventArgs args);
}
