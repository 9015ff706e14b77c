namespace Bentley.DesignSync.Differencing
    {
    /// <summary>
    /// Represents the method that will handle the HashComputed event
    /// </summary>
    public delegate void HashComputedEventHandler();
    }
