using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence;

using Bentley.DesignSync.Differencing;
using Bentley.DesignSync.Interfaces;
using Bentley.DesignSync.Support;

namespace Bentley.DesignSync.DesignViewer
{
    /// <summary>
    /// Interface representing a differencing dialog for opening a design file in a differencing dialog.
    /// </summary>
    public interface IDifferencingDialog
    {
        /// <summary>
        /// Initializes the dialog using a change set obtained from Model Differencing results.
        /// </summary>
        /// <param name="hostApp">The host DesignSync application.</param>
        /// <param name="cs">The change set object obtained from the Model Differencing process.</param>
        /// <param name="displayMode">DifferencingControlDisplayMode.Simultaneous or DifferencingControlDisplayMode.Consensus</param>
        void Initialize(IHostAppDifferencingControl hostApp, ChangeSet cs, DifferencingControlDisplayMode displayMode);

        /// <summary>
        /// Initializes the dialog using a source object set, also obtained from Model Differencing results.
        /// </summary>
        /// <param name="hostApp">The host DesignSync application.</param>
        /// <param name="sourceObjectSet">The source object set obtained from the Model Differencing process</param>
        /// <param name="displayMode">DifferencingControlDisplayMode.Simultaneous or DifferencingControlDisplayMode.Consensus</param>
        void Initialize(IHostAppDifferencingControl hostApp, ISourceObjectSet sourceObjectSet, DifferencingControlDisplayMode displayMode);

        /// <summary>
        /// Initialize the dialog using a change set obtained from either a consensus merge or archive of a three-way
        /// workspace merge.
        /// </summary>
        /// <param name="hostAppDiffControl">The host DesignSync application.</param>
        /// <param name="consensusConnection">The persisted connection containing the source objects on each side and the diff data of the archive/consensus.</param>
        /// <param name="sourceObjectSet">The source object set containing object(s) to be displayed.</param>
        /// <param name="displayMode">DifferencingControlDisplayMode.Simultaneous or DifferencingControlDisplayMode.Consensus</param>
        /// <param name="applicationUpdateMode">True if the host app is performing an update, false otherwise.</param>
        void Initialize(IHostAppDifferencingControl hostAppDiffControl, DesignSyncConnection consensusConnection, ISourceObjectSet sourceObjectSet,
            DifferencingControlDisplayMode displayMode, bool applicationUpdateMode);

        /// <summary>
        /// Initialize the dialog using a newRevisionConnection and oldRevisionConnection when performing difference display on a versioned file.
        /// </summary>
        /// <param name="hostAppDiffControl">The host DesignSync app.</param>
        /// <param name="newRevisionConnection">The persisted DesignSyncConnection representing the new revision file.</param>
        /// <param name="oldRevisionConnection">The persisted DesignSyncConnection representing the old revision file.</param>
        /// <param name="sourceObjectSet">The source objects that contain the objects to be viewed.</param>
        /// <param name="displayMode">DifferencingControlDisplayMode.Simultaneous or DifferencingControlDisplayMode.Consensus</param>
        /// <param name="applicationUpdateMode">True if the host app is performing an update, false otherwise.</param>
        void Initialize(IHostAppDifferencingControl hostAppDiffControl, DesignSyncConnection newRevisionConnection, DesignSyncConnection oldRevisionConnection,
            ISourceObjectSet sourceObjectSet, DifferencingControlDisplayMode displayMode, bool applicationUpdateMode);

        /// <summary>
        /// Gets the ChangeSet used to display components in the differencing dialog.
        /// </summary>
        /// <returns>The change set object used to display a component.</returns>
        ChangeSet GetChangeSet();

        /// <summary>
        /// Shows the UI dialog.
        /// </summary>
        void ShowDifferencingDialog();
    }
}
