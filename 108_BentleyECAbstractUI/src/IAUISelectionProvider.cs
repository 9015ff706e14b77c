namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Provider for SelectedDisplayItems
    /// </summary>
    public interface IAUISelectionProvider
        {
        /// <summary>
        /// Selection
        /// </summary>
        IAUISelectionControl Selection { get; }

        /// <summary>
        /// SubSelection
        /// </summary>
        IAUISelectionControl SubSelection { get; }
        }
    }
