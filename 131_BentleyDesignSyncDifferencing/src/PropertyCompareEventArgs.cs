namespace Bentley.DesignSync.Differencing
    {
    /// <summary>
    /// Represents the method that will handle the PropertyCompareEvent
    /// </summary>
    public delegate void PropertyCompareEventHandler();
    }
