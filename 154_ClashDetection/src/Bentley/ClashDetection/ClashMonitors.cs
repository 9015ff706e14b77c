namespace Bentley.ClashDetection
{
    /// <summary>The dialog's native view monitor (an IViewMonitor the host calls when views change).</summary>
    internal struct ClashViewMonitor { internal int handle; }

    /// <summary>The dialog's native session monitor (a SessionMonitor the host calls when files open and close).</summary>
    internal struct ClashSessionMonitor { internal int handle; }
}
