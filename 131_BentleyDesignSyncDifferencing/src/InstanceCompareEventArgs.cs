namespace Bentley.DesignSync.Differencing
    {
    /// <summary>
    /// Represents the method that will handle the InstanceComparedEvent event
    /// </summary>
    public delegate void InstanceCompareEventHandler();
    }
