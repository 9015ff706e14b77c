namespace Bentley.ECSystem
    {
    /// <summary>
    /// Looks up priority based upon frequency of GuidString occurrences in the list of application GUIDs.  Assigns that
    /// priority class to the plugin itself, which can be overridden via the Priority property set operations.
    /// </summary>
    public interface IPriority
        {
        /// <summary>
        /// The Priority of this plugin.
        /// </summary>
        int Priority { get; }

        } // IPriority
    }
