namespace Bentley.EC.Controls {
    using System.Windows.Forms;

    using Bentley.EC.Presentation.View;
    using Bentley.ECSystem.Session;
    using Bentley.ECObjects.Instance;
    using Bentley.EC.AbstractUI;
    using Bentley.Collections;


    /// <summary>
    /// The interface that ContentGroup rendering plugins must implement to display ContentGroups
    /// </summary>
    public interface IContentGroupRenderer {
        #region Properties

        /// <summary>
        /// Returns a list of supported TypeStrings - i.e. the TypeStrings of the
        /// schema definition used in ContentControl / ECViewerMain
        /// </summary>
        /// <returns></returns>
        string[] DisplayTypes { get; }
        #endregion

        #region Methods

        /// <summary>
        /// Uses the given data to render a group
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="selectionControl">The selection control object whose selection should be used to create the contents
        /// of the group.</param>
        /// <param name="group">The content group to display</param>
        /// <param name="contentPanel">the panel used to show the content group</param>
        /// <param name="extendedParameters">extended parameters to control the display behavior</param>
        void DisplayContentGroup(
            ECSession session,
            IAUISelectionControl selectionControl,
            ContentGroup group,
            ContentControl mainControl,
            Panel contentPanel,
            IExtendedParameters extendedParameters);
        #endregion
    }
}
