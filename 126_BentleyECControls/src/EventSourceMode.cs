namespace Bentley.EC.Controls
{
    /// <summary>
    /// Specifies how an event source is taken into account.
    /// </summary>
    internal enum EventSourceMode
    {
        /// <summary>OptIn.</summary>
        OptIn = 0,

        /// <summary>OptOut.</summary>
        OptOut = 1
    }
}
