using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Bentley.DesignSync.Interfaces;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECExchange.Differencing;

namespace Bentley.DesignSync.Controls
    {
    /// <summary>
    /// Base class for differencing controls. Note that classes that derived from this should also inherit from UserControl.
    /// </summary>
    [TypeDescriptionProvider(typeof(AbstractControlDescriptionProvider<IDifferencingControlBase, UserControl>))]
    public abstract class IDifferencingControlBase : UserControl
        {
        #region Events (Abstract)
        /// <summary>
        /// Event Raised by the Differencing Control when the Preview Button is clicked (if it is visible)
        /// </summary>
        //(NOTE: Only applicable for ComponentView:Embedded mode)
        public abstract event DifferencingPreviewClickedEventHandler PreviewButtonClicked;

        /// <summary>
        /// Event Raised by the Differencing Control when the Accept Button is clicked
        /// </summary>
        public abstract event DifferencingAcceptClickedEventHandler AcceptButtonClicked;

        /// <summary>
        /// Event Raised by the Differencing Control when the Reject Button is clicked
        /// </summary>
        public abstract event DifferencingRejectClickedEventHandler RejectButtonClicked;

        /// <summary>
        /// Event Raised by the Differencing Control when the Display Model button is clicked
        /// </summary>
        //(NOTE: This is used for C/S Data Connections
        public abstract event DifferencingDisplayModelClickedEventHandler DisplayModelButtonClicked;

        /// <summary>
        /// The event handler that is raised when a row is about to be added to the Properties Grid
        /// </summary>
        public abstract event EventHandler<PropertyRowAddingEventArgs> PropertyRowAdding;

        /// <summary>
        /// The event handler that is raised when a Properties row has been modified and the AcceptState has changed
        /// </summary>
        public abstract event EventHandler<PropertyAcceptedStateValidatingEventArgs> PropertyAcceptStateValidating;

        /// <summary>
        /// The event handler that is raised when an object has been modified and the AcceptState has changed
        /// </summary>
        public abstract event EventHandler<ObjectAcceptedStateValidatingEventArgs> ObjectAcceptStateValidating;
        #endregion

        #region Methods (Abstract)
        /// <summary>
        /// This must be called to initialize all the objects passed in!!!
        /// </summary>
        /// <param name="hostApp">Host Application</param>
        /// <param name="sourceObjectSet">SourceObjectSet</param>
        /// <param name="displayMode">DifferencingControlDisplayMode</param>
        public abstract void InitializeControl(IHostAppDifferencingControl hostApp, ISourceObjectSet sourceObjectSet, DifferencingControlDisplayMode displayMode);

        /// <summary>
        /// This method will reset the view. Provides a way to rebuild the Objects and Properties grids while respecting existing AcceptStates for given objects/properties.
        /// </summary>
        public abstract void RefreshView();

        /// <summary>
        /// Method to add a TabPagePlugin that derives from ITabPagePlugin to the DifferencingControl. 
        /// </summary>
        //(NOTE: This expects the assemblyName parameter to be the fully qualified path to the assembly that is copied into the startup/output directory, AND the typeName to be the fully qualified namespace and type to its corresponding type ITabPagePlugin associated with that assembly name.
        public abstract void RegisterTabPagePlugin(string assemblyName, string typeName);

        /// <summary>
        /// Method to add a TabPagePlugin that derives from ITabPagePlugin to the DifferencingControl. 
        /// </summary>
        public abstract void RegisterTabPagePlugin(ITabPagePlugin plugin);

        /// <summary>
        /// Method to let overloads know whether or not they should show the ComponentViewToolBar.
        /// </summary>
        public abstract bool UsesComponentViewToolBar();

        /// <summary>
        /// Gets the DiffStatus to display for the object with the given key.
        /// </summary>
        public abstract DiffStatus GetDiffStatusForDisplay(IECKey key);
        #endregion

        #region Properties (Abstract)
        /// <summary>
        /// Gets the ComponentViewToolBar that is being used for the ComponentViewPortControl that is displayed with this DifferencingControl.
        /// </summary>
        public abstract ComponentViewToolBar ComponentViewToolBar { get; }

        /// <summary>
        /// Gets the DifferencingControlDisplayMode for this DifferencingControl
        /// </summary>
        public abstract DifferencingControlDisplayMode DisplayMode { get; }

        /// <summary>
        /// Gets the SourceObjectSet associated with this DifferencingControl
        /// </summary>
        public abstract ISourceObjectSet SourceObjectSet { get; }

        /// <summary>
        /// Gets the Host Application associated with this DifferencingControl
        /// </summary>
        public abstract IHostAppDifferencingControl HostAppDifferencingControl { get; }

        /// <summary>
        /// Gets the IObjecStatusCollection that stores/maintains the AcceptStates, Comments, and associated Grid Column information with the given objects/properties.
        /// </summary>
        public abstract IObjectStatusCollection ObjectStatusCollection { get; }

        /// <summary>
        /// Gets the PluginManager that manages/keeps track of each of the plugins that are registered with the DifferencingControl. 
        /// </summary>
        public abstract PluginManager PluginManager { get; }

        /// <summary>
        /// Gets or sets whether or not the Preview button should be visible. Useful for Host Apps who want to hide this button (close the app, etc).
        /// </summary>
        //(NOTE: Non-User-Visible; basically only available for HostApps)
        public abstract bool ShowPreviewButton { get; set; }

        /// <summary>
        /// Gets or sets the Zoom for the ComponentViewPortControl that is displayed with this DifferencingControl
        /// </summary>
        public abstract double ZoomFactor { get; set; }
        #endregion

        #region Methods (Internal)
        /// <summary>
        /// Internal method used to obtain the IObjectStatus that corresponds to a given IECKey (reference or reparse key are both ok).
        /// </summary>
        /// <param name="ecKey">Key used to compare against the Origin and Updated keys set on the IObjecStatus.</param>
        /// <returns>the IObjectStatus object (or null if not found)</returns>
        internal abstract IObjectStatus GetObjectStatusInstance(IECKey ecKey);

        /// <summary>
        /// Selects the grid row that matches the given key given.
        /// </summary>
        internal abstract void SelectGridRow(IECKey key);


        /// <summary>
        /// Internal method for populating the objects grid view from any of the collections from the sourceobjectset
        /// </summary>
        /// <param name="keys"></param>
        /// <param name="gridListSource"></param>
        internal abstract void PopulateObjectsGridView(ICollection<IECKey> keys, ObjectGridListSource gridListSource);

        /// <summary>
        /// Internal method for setting an object's accepted state.
        /// </summary>
        /// <param name="ecKey">IECKey for the corresponding object to set</param>
        /// <param name="newAcceptState">The state to set the ECKey to</param>
        /// <param name="raiseValidatingEvent">Raises the ValidatingEvent when the state is set if true, prevents the event from being trigered if false.</param>
        /// <returns>true if the AcceptState is being applied. False if the validating event returned CANCEL.</returns>
        internal abstract bool SetObjectAcceptedState(IECKey ecKey, AcceptState newAcceptState, bool raiseValidatingEvent);
        #endregion
        }
    }
