namespace Bentley.EC.Controls
{
    /// <summary>
    /// Represents the delegate for the ProgressUpdateChanged event handler.
    /// </summary>
    /// <param name="e">Event data</param>
    public delegate void ProgressUpdateChangedEventHandler(object sender, ProgressUpdateChangedEventArgs e);
}
