namespace Bentley.DesignSync.Interfaces
{
    /// <summary>
    /// ObjectGridListSource enum.
    /// </summary>
    public enum ObjectGridListSource
        {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown,
        /// <summary>
        /// On Back Button Click
        /// </summary>
        BackButtonClick,
        /// <summary>
        /// On Component View control
        /// </summary>
        ComponentViewSelection,
        /// <summary>
        /// On Invalid instance
        /// </summary>
        InvalidInstanceDisplay,
        /// <summary>
        /// On Related item display
        /// </summary>
        RelatedItemDisplay
        }
}
