namespace Bentley.ECExchange
{
    /// <summary>
    /// Represents the callback that is used to update progress status.
    /// </summary>
    /// <param name="sender">Engine sender.</param>
    /// <param name="args">The event data <see cref="ExchangeProgressEventArgs"/>.</param>
    public delegate void ExchangeProgressHandler(Engine sender, ExchangeProgressEventArgs args);
}
