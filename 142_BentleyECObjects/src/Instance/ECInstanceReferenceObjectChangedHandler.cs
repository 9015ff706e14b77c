using System;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// An event handler delegate signature to be used for events that are raised when an instance's ReferenceObject changes.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="args">Common .NET event arguments.</param>
    public delegate void ECReferenceObjectChangedHandler (object sender, EventArgs args);
    }
