namespace Bentley.RibbonView.RibbonCustomize
{
    /// <summary>
    /// Contract for the options dialog. OnApply signals unsaved changes, RefreshContents requests a
    /// redraw, and SelectRibbonItem supports drag and drop by item name.
    /// </summary>
    public interface IOptionsDialog
    {
        #region Public Methods

        /// <summary>
        /// Called when some of the data controlled by the <see cref="IOptionsDialog" /> has
        /// changed, but not saved.  It is expected that the <see cref="IOptionsDialog" /> will
        /// monitor this change, and provide a mechanism for the user to save any changed 
        /// settings.
        /// </summary>
        void OnApply();

        /// <summary>
        /// Called when the contents of the <see cref="IOptionsDialog" /> have changed publicly
        /// and need to be refreshed.
        /// </summary>
        void RefreshContents();

        /// <summary>
        /// Called to select a particular item in the Ribbon Items. for drag and drop functionality
        /// </summary>
        void SelectRibbonItem(string ribbonItemName);

        #endregion

        #region Public Properties

        /// <summary>
        /// Name of the ribbon item the dialog should expand when it next refreshes. Implementations
        /// must accept any string value here, including null, since the interface sets no rule on
        /// it.
        /// </summary>
        string NameOfRibbonItemToExpand { get; set; }

        #endregion
    }
}
