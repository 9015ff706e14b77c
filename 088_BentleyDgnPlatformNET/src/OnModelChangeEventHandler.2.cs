using System;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Model change callback in the standard sender and event-args shape.
    /// </summary>
    public delegate void OnModelChangeEventHandler
         (
         System.Object sender,
         OnModelChangeEventArgs args
         );
}
