namespace SignalRClientLibrary
{
    /// <summary>
    /// Options of a connection to the notification hub; no caller sets any yet.
    /// </summary>
    internal class SignalRConnectionOptions
    {
    }
}
