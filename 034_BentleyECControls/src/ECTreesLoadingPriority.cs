namespace Bentley.EC.Controls {
    // NOTE: do not single out or change the sequence - it is used when
    // sorting tree definitions
    // NOTE: do not swap out the order - in the IntrelViewer the priority
    // values are actually saved into the user settings.
    public enum ECTreesLoadingPriority {
        /// <summary>
        /// Starts at 1. Stored values depend on these numbers, so they must never be renumbered.
        /// </summary>
        Predefined = 1,
        UserDefined = 2,
    }
}
