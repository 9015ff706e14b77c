namespace Bentley.EC.Controls {
    using System.Windows.Forms;

    using Bentley.EC.Presentation.View;
    using Bentley.ECSystem.Session;
    using Bentley.ECObjects.Instance;
    using Bentley.EC.AbstractUI;
    using Bentley.Collections;


    /// <summary>
    /// The interface that RefreshContentGroup plugins must implement to display (refresh) ContentGroups
    /// 
    /// </summary>
    public interface IContentGroupRefresh {
        #region Methods

        /// <summary>
        /// Refreshes the content group
        /// 
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="selectionControl">The selection control object whose selection should be used to create the contents
        /// of the group.</param>
        /// <param name="group">The content group to display</param>
        /// <param name="contentPanel">the panel used to show the content group</param>
        /// <param name="extendedParameters">extended parameters to control the display behavior</param>
        void RefreshContentGroup(
            ECSession session,
            IAUISelectionControl selectionControl,
            ContentGroup group,
            ContentControl mainControl,
            Panel contentPanel,
            IExtendedParameters extendedParameters);

        #endregion
    }
}
