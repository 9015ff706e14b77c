using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Persistence.QueryProviders;
using Bentley.EC.Presentation.Navigation;
using Bentley.ECSystem;
using Bentley.ECSystem.Data;
using Bentley.EC.Presentation;
using Bentley.UI.Controls;
using Bentley.UI.Controls.WinForms;
using Bentley.UI.Controls.WinForms.GroupPanel;
using Bentley.EC.Plugin.Data;
using Bentley.EC.Controls;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Session;
using Bentley.EC.AbstractUI;
using Bentley.Exceptions;
using Bentley.EC.Presentation.Image;
using Bentley.ECObjects.Instance;
using Bentley.Collections;
using Bentley.ECSchema.ECPlugin;
using Bentley.ECObjects.UI;
using Bentley.EC.Controls.ECBSettings;
using System.Globalization;
using Bentley.ECObjects;
using Bentley.ECObjects.Data;
using Bentley.ECSchema.Interfaces;
using Bentley.ECSchema;


namespace Bentley.EC.Controls
	{
	/// <summary>
	/// Base class which defines a tree
	/// </summary>
	public abstract class TreeDefinition : IEventHookHandler, IDisposable            
		{		
        /// <summary>
        /// Key of the sender in the drag and drop arguments.
        /// </summary>
        public const string DragAndDropArgsSenderKey = "Sender";

        /// <summary>
        /// Key of the tree definition in the drag and drop arguments.
        /// </summary>
        public const string DragAndDropArgsTreeDefinitionKey = "TreeDefinition";

        /// <summary>
        /// Key of the repository connection in the drag and drop arguments.
        /// </summary>
        public const string DragAndDropArgsRepositoryConnectionKey = "RepositoryConnection";

        /// <summary>
        /// Key of the extended parameters in the drag and drop arguments.
        /// </summary>
        public const string DragAndDropArgsExtendedParametersKey = "ExtendedParameters";

        /// <summary>
        /// Key of the NavNode at the drag point in the drag and drop arguments.
        /// </summary>
        public const string DragAndDropArgsNavNodeAtPointKey = "NavNodeAtPoint";

        /// <summary>
        /// Occurs when [on tree definition refresh].
        /// </summary>
        public event OnTreeDefinitionPreRefreshHandler OnTreeDefinitionPreRefresh;       // Will be raised before content of a NavigationControl is refreshed

        /// <summary>
        /// Occurs when [on tree definition refresh].
        /// </summary>
        public event OnTreeDefinitionRefreshHandler OnTreeDefinitionRefresh;             // Will be raised after content of a NavigationControl is refreshed

        /// <summary>
        /// Occurs when [error occurred].
        /// </summary>
        public event ErrorOccurredHandler  ErrorOccurred;                                // Can be raised by the TreeDefinition implementation to let the Host know of an error

        GroupPanel m_groupPanel;
        GroupPanelContainer m_groupPanelContainer;
        NavigationControl m_navigationControl;
        string m_treeName;
        string m_treeID;
        ECInstanceList m_presentationOptions;
        object m_eventHub;
        ECSession m_session;
        Control m_customNavigationControl;
        bool m_disableExportFunctionality = false;

        /// <summary>
        /// Gets or sets the tree ID.
        /// </summary>
        /// <value>The tree ID.</value>
        public string TreeID
        {
            get { return m_treeID; }
            set { m_treeID = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether TreeNodes are Drag&amp;Drop-able.
        /// </summary>
        public bool AllowDrag
        {
            get { return NavigationTreeControl.AllowDrag; }
            set { NavigationTreeControl.AllowDrag = value;}
        }

        bool m_visible = true;
        int m_pageSizeForNavigationControl = -1;
		private static string [] m_appTypes;
        bool m_closeConnectionOnDispose = true;
        bool m_displayTreeIcon = true;
        bool m_showHeader = true;

        /// <summary>
        /// The constructor for a tree with a RepositoryConnection
        /// </summary>
        /// <param name="session"></param>
        /// <param name="treeName"> The name to assign to this tree </param>
        /// <param name="connection"></param>
        /// <param name="hideRootNodes"></param>
        /// <param name="extendedParameters"> Any extended parameters needed by the Presentation and Persistence services </param>
		public TreeDefinition (ECSession session, string treeName, RepositoryConnection connection, bool hideRootNodes, IExtendedParameters extendedParameters)
			{
			m_hideRootNodes = hideRootNodes;
			m_extendedParameters = extendedParameters;

            // A null connection yields a null repository identifier, and the tree starts
            // unconnected.
            CommonConstruct(session, connection, (connection != null) ? connection.RepositoryIdentifier : null, treeName, null, null);
			}

        /// <summary>
        /// The constructor for a tree with a RepositoryConnection
        /// </summary>
        /// <param name="session"></param>
        /// <param name="treeName"> The name to assign to this tree </param>
        /// <param name="connection"></param>
        /// <param name="hideRootNodes"></param>
        /// <param name="allowMultiSelect"></param>
        /// <param name="extendedParameters">Any extended parameters needed by the Presentation and Persistence services</param>
        public TreeDefinition(ECSession session, string treeName, RepositoryConnection connection, bool hideRootNodes, bool allowMultiSelect, IExtendedParameters extendedParameters)
        {
            m_allowMultiSelect = allowMultiSelect;
            m_hideRootNodes = hideRootNodes;
            m_extendedParameters = extendedParameters;

            CommonConstruct (session, connection, (connection != null) ? connection.RepositoryIdentifier : null, treeName, null, null);
        }
        /// <summary>
        /// The constructor for a tree with a RepositoryConnection
        /// </summary>
        /// <param name="session"></param>
        /// <param name="treeName"> The name to assign to this tree </param>
        /// <param name="connection"></param>
        /// <param name="hideRootNodes"></param>
        /// <param name="allowMultiSelect"></param>
        /// <param name="pageSizeForNavigationControl"></param>
        /// <param name="extendedParameters">Any extended parameters needed by the Presentation and Persistence services</param>
        public TreeDefinition (ECSession session, string treeName, RepositoryConnection connection, bool hideRootNodes, bool allowMultiSelect, int pageSizeForNavigationControl, IExtendedParameters extendedParameters)
            {
            m_pageSizeForNavigationControl = pageSizeForNavigationControl;
            m_allowMultiSelect = allowMultiSelect;
            m_hideRootNodes = hideRootNodes;
            m_extendedParameters = extendedParameters;

            CommonConstruct(session, connection, (connection != null) ? connection.RepositoryIdentifier : null, treeName, null, null);
            }

        /// <summary>
        /// The constructor for a tree with a RepositoryIdentifier
        /// </summary>
        /// <param name="session"></param>
        /// <param name="treeName"> The name to assign to this tree </param>
        /// <param name="repositoryIdentifier"></param>
        /// <param name="hideRootNodes"></param>
        /// <param name="extendedParameters"> Any extended parameters needed by the Presentation and Persistence services </param>
		public TreeDefinition (ECSession session, string treeName, RepositoryIdentifier repositoryIdentifier, bool hideRootNodes, IExtendedParameters extendedParameters)
			{
			m_hideRootNodes = hideRootNodes;
			m_extendedParameters = extendedParameters;

            CommonConstruct (session, null, repositoryIdentifier, treeName, null, null);
			}

        /// <summary>
        /// The constructor for a tree with a RepositoryIdentifier
        /// </summary>
        /// <param name="session"></param>
        /// <param name="treeName"> The name to assign to this tree </param>
        /// <param name="repositoryIdentifier"></param>
        /// <param name="hideRootNodes"></param>
        /// <param name="allowMultiSelect"></param>
        /// <param name="extendedParameters">Any extended parameters needed by the Presentation and Persistence services</param>
        public TreeDefinition (ECSession session, string treeName, RepositoryIdentifier repositoryIdentifier, bool hideRootNodes, bool allowMultiSelect, IExtendedParameters extendedParameters)
            {
            m_allowMultiSelect = allowMultiSelect;
            m_hideRootNodes = hideRootNodes;
            m_extendedParameters = extendedParameters;
    
            CommonConstruct (session, null, repositoryIdentifier, treeName, null, null);
            }

        /// <summary>
        /// The constructor for a tree with a RepositoryIdentifier
        /// </summary>
        /// <param name="session"></param>
        /// <param name="treeName"> The name to assign to this tree </param>
        /// <param name="repositoryIdentifier"></param>
        /// <param name="hideRootNodes"></param>
        /// <param name="allowMultiSelect"></param>
        /// <param name="pageSizeForNavigationControl"></param>
        /// <param name="extendedParameters">Any extended parameters needed by the Presentation and Persistence services</param>
        public TreeDefinition (ECSession session, string treeName, RepositoryIdentifier repositoryIdentifier, bool hideRootNodes, bool allowMultiSelect, int pageSizeForNavigationControl, IExtendedParameters extendedParameters)
            {
            m_pageSizeForNavigationControl = pageSizeForNavigationControl;
            m_allowMultiSelect = allowMultiSelect;
            m_hideRootNodes = hideRootNodes;
            m_extendedParameters = extendedParameters;

            CommonConstruct (session, null, repositoryIdentifier, treeName, null, null);
		}

        /// <summary>
        /// The constructor for a tree that provides its own Navigation control (typically the Work Set tree).
        /// </summary>
        /// <param name="session"></param>
        /// <param name="treeName"> The name to assign to this tree </param>
        /// <param name="connection"></param>
        /// <param name="customNavigationControl"></param>
        /// <param name="extendedParameters"> Any extended parameters needed by the Host tree </param>
        public TreeDefinition (ECSession session, string treeName, RepositoryConnection connection, Control customNavigationControl, IExtendedParameters extendedParameters)
            {
            if (customNavigationControl == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("customNavigationControl"));

            // Trees with a custom control always allow multiselect and hide root nodes, whatever
            // the caller wants.
            m_allowMultiSelect      = true;
            m_customNavigationControl = customNavigationControl;
            m_customNavigationControl.Dock = DockStyle.Fill;
            // Drag and drop is hooked here because CreateOrUpdateNavigationControl never builds a
            // control for these trees.
            SetDragAndDropEvents(m_customNavigationControl);
			m_hideRootNodes = true; 
			m_extendedParameters = extendedParameters;

            // Here connection must not be null, because its RepositoryIdentifier is read without a
            // check.
            CommonConstruct (session, connection, connection.RepositoryIdentifier, treeName, null, null);
			}

		// These commonConstructs can never be exposed as public constructors due to backwards compatibility issues
        private void CommonConstruct (ECSession session, RepositoryConnection connection, RepositoryIdentifier repositoryIdentifier, string treeName, object eventHub, ECInstanceList presentationOptions)
			{
			if (treeName == null)
				throw ThrowingPolicy.Apply(new ArgumentNullException ("treeName"));
                
            if (session == null)
	            throw ThrowingPolicy.Apply(new ArgumentNullException ("session"));

            // Every instance gets a fresh Guid string. The TreeID setter can replace it
            // afterwards.
            m_treeID = Guid.NewGuid().ToString();
            m_session = session;    
            m_treeName = treeName;
            // SetConnection overwrites this identifier with the connection's own whenever the
            // connection is not null.
            m_repositoryIdentifier = repositoryIdentifier;
            // At construction m_navigationControl is still null. So this only records the
            // connection, stores its filter and sets the read-only flag.
            SetConnection(connection);
            m_presentationOptions = presentationOptions;
            m_eventHub = eventHub;

            // ExtendedParameters creates an empty parameter set if the constructor received null,
            // so settings always have a target.
            ECBrowserSettings.Instance.SetIn(ExtendedParameters);
            // While this handler is attached, the settings object holds a reference to this tree.
            // Only Dispose detaches it.
            ECBrowserSettings.Instance.Settings.ECSettingsTrackingDictionaryChanged += ConfigurationChanged;

            // The hook is unregistered only in ClearLocalResourcesOnDispose when disposing is
            // true. It is not unregistered on the finalizer path.
            EventHookManager.RegisterEventHook(this);
			}

        /// <summary>
        /// Destructor
        /// </summary>
        ~TreeDefinition()
            {
            // From the finalizer, disposing is false, so controls, the connection and the event
            // hook are not touched.
            Dispose(false);
            }

        /// <summary>
        /// Gets or sets whether to CloseConnectionOnDispose (Defaults to 'true').
        /// </summary>
        public bool CloseConnectionOnDispose
            {
            get { return m_closeConnectionOnDispose; }
            set { m_closeConnectionOnDispose = value; }
            }

        private bool m_isDisposed = false;
        /// <summary>
        /// Get whether IsDisposed
        /// </summary>
        public bool IsDisposed
            {
            get { return m_isDisposed; }
            }

        /// <summary>
        /// Implementation of IDisposable.Dispose().
        /// </summary>
        /// <remarks> Most developers will not override this function, but rather will override <see cref="Dispose(bool)"/>. </remarks>
        public void Dispose()
            {
            // Finalization is suppressed before disposing, so the finalizer never runs a second
            // Dispose(false) afterwards.
            GC.SuppressFinalize(this);
                
            Dispose(true);
            }

        /// <summary>
        /// Called by Dispose() or the destructor.  Allows a derived class to clear local resources.
        /// </summary>
        /// <param name="disposing">If true, this was called by Dispose(), so the derived class may call Dispose() on it's owned objects.</param>
        public virtual void Dispose(bool disposing)
            {
            // Repeated Dispose calls do nothing once the flag is set.
            if (IsDisposed)
                return;

            // The settings event is detached first, so a configuration change cannot start a
            // Refresh on a tree that is being torn down.
            ECBrowserSettings.Instance.Settings.ECSettingsTrackingDictionaryChanged -= ConfigurationChanged;
            
            ClearLocalResourcesOnDispose(disposing);
            
            m_isDisposed = true;
            }

        /// <summary>
        /// Called by Dispose(bool).  Allows a derived class to clear local resources.
        /// </summary>
        /// <param name="disposing">If called from Dispose() (not the destructor), then this will be true.  
        /// Derived classes may call Dispose() on their owned objects when disposing is true.</param>
        protected virtual void ClearLocalResourcesOnDispose(bool disposing)
            {
            if (disposing)
                {
                // The caller-supplied control is taken out of the panel before the panel is
                // disposed. Disposing a WinForms control also disposes its child controls, so
                // leaving it in would dispose the custom control too.
                if (m_customNavigationControl != null && !m_customNavigationControl.IsDisposed && m_groupPanel != null && m_groupPanel.ContentPanel.Controls.Contains(m_customNavigationControl))
                    m_groupPanel.ContentPanel.Controls.Remove(m_customNavigationControl);
                    
                if (m_navigationControl != null && !m_navigationControl.IsDisposed)
                    {
                    m_navigationControl.Dispose();
                    m_navigationControl = null;
                    }

                if (m_groupPanel != null && !m_groupPanel.IsDisposed)
                    {
                        m_groupPanel.Dispose();
                        m_groupPanel = null;
                    }

                // The connection is closed only when it is open, CloseConnectionOnDispose is true,
                // and the repository policy marks it openable. Set CloseConnectionOnDispose to
                // false when the connection is shared.
                if ((IsConnectionNullOrClosed == false) && (CloseConnectionOnDispose == true))
                    {
                    RepositoryConnectionService repositoryService = RepositoryConnectionServiceFactory.GetService();
                    ConnectionState conState = repositoryService.GetState(Connection);
                    RepositoryConnectionServicePolicy repositoryCxnPolicy = repositoryService.GetRepositoryPolicy(Connection.RepositoryIdentifier);
                    if (repositoryCxnPolicy.Openable != null && repositoryCxnPolicy.Openable.Supported && ConnectionState.Open == conState)
                        RepositoryConnectionServiceFactory.GetService().Close(Connection);
                    }                        

                EventHookManager.UnregisterEventHook(this);
                }

            // The flag is set here as well as in Dispose(bool).
            m_isDisposed = true;
            }

        private TreeDefinitionDisposeReason m_treeDisposeReason = TreeDefinitionDisposeReason.Undefined;
        /// <summary>
        /// Gets the TreeDefinitionDisposeReason
        /// </summary>
        public TreeDefinitionDisposeReason TreeDisposeReason
            {
            get { return (m_treeDisposeReason); }
            }

        /// <summary>
        /// Called by TreePanel to set the disposeReason just before calling Dispose.
        /// </summary>
        /// <param name="treeDisposeReason"></param>
        internal void SetDisposeReason(TreeDefinitionDisposeReason treeDisposeReason)
            {
            // This is set before Dispose, so overrides and handlers can read TreeDisposeReason
            // during teardown.
            m_treeDisposeReason = treeDisposeReason;
            }

        /// <summary>
        /// Sets the connection.
        /// </summary>
        /// <param name="connection"></param>
        protected void SetConnection(RepositoryConnection connection)
		    {
            // The old connection is kept to move search nodes over and to close it after the
            // switch.
            RepositoryConnection oldConnection = m_connection;
            m_connection = connection;
            if (connection != null)
                {
                m_repositoryIdentifier = connection.RepositoryIdentifier;
                RepositoryConnectionFilter connectionFilter = new RepositoryConnectionFilter(true, connection);
                NamedValueAccessor<RepositoryConnectionFilter, RepositoryConnectionFilter>.SetIn(ExtendedParameters, connectionFilter);
                }

            if (m_navigationControl != null)
                {
                // The selection is cleared before switching, since the selected nodes belong to
                // the old connection.
                m_navigationControl.SelectNode(null, null);
                if (oldConnection != null && connection != null)
                    m_navigationControl.ResetConnectionForSearchNodes(oldConnection, connection);
                // The suppress flag is set while CreateOrUpdateNavigationControl runs Activate. A
                // SetConnection reached from there does not rebuild the control again, which would
                // otherwise recurse back into Activate.
                if (m_suppressCreateOrUpdateNavigationControlCalls == false)
                    CreateOrUpdateNavigationControl(true); // Since we wont be asking base.Activate() to be called again, we want to ensure we are setting the connection.
                }

            // The old connection is closed only when it differs from the new one, is open, and is
            // openable by policy. Passing the same connection again never closes it.
            if (oldConnection != connection && oldConnection != null)
                {
                RepositoryConnectionService repositoryService = RepositoryConnectionServiceFactory.GetService();
                ConnectionState conState = repositoryService.GetState(oldConnection);
                RepositoryConnectionServicePolicy repositoryCxnPolicy = repositoryService.GetRepositoryPolicy(oldConnection.RepositoryIdentifier);
                if (repositoryCxnPolicy.Openable != null && repositoryCxnPolicy.Openable.Supported && ConnectionState.Open == conState)
                    repositoryService.Close(oldConnection);
                }

            // The read-only flag changes only when the new connection is open. For a null or
            // closed connection it keeps its previous value.
            if (IsConnectionNullOrClosed == false)
                {
                PersistenceService persistenceService = PersistenceServiceFactory.GetService();
                PersistenceServicePolicy persistenceService2 = persistenceService.GetRepositoryConnectionPolicy(Connection);
                // This is read only when a NavigationControl is created, where it turns off
                // RepopulateTreeNodes. A change here does not affect an existing control.
                m_isRepositoryReadOnly = ! persistenceService2.Updateable.Supported;
                }
            }

        /// <summary>
        /// Gets a value indicating whether this instance is connection null or closed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is connection null or closed; otherwise, <c>false</c>.
        /// </value>
        public bool IsConnectionNullOrClosed
            {
            get
                {
                if (Connection == null)
                    return true;
                
                // Each read queries the connection service; the state is not cached.
                if (ConnectionState.Open != RepositoryConnectionServiceFactory.GetService().GetState(Connection))
                    return true;

                return false;
                }
            }

        #region Implementation
		
        /// <summary>
        /// Gets a value indicating whether this instance disables export functionality.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance disables export functionality; otherwise, <c>false</c>.
        /// </value>
        public bool DisableExportFunctionality
            {
            get
                {
                if (IsConnectionNullOrClosed == false)
                    {
                    RightsProtectedRepositoryConnectionAccessor rpcAccessor;
                    // A rights-protected connection that forbids export forces true regardless of
                    // the stored value. The setter cannot re-enable export then.
                    if (NamedValueAccessor<RightsProtectedRepositoryConnectionAccessor, RightsProtectedRepositoryConnectionAccessor>.TryGetFrom(Connection.ExtendedData, out rpcAccessor))
                        {
                        if (rpcAccessor.IsExportAllowed == false)
                            return true;
                        }
                    }
                return m_disableExportFunctionality;
                }
            set                 
                {
                m_disableExportFunctionality = value;
                }
            }

        /// <summary>
        /// Gets a value indicating whether TreeDefinition is Active (Visible and GroupPanel is not Hidden).
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is active; otherwise, <c>false</c>.
        /// </value>
        public bool IsActive 
            {
            get
                {
                if (Visible == true && GroupPanelControl.DisplayState != GroupDisplayState.Hidden)
                    return true;

                return false;
                }
            }
		
		protected void ClosePanel()
			{
			// The panel is closed only when a container is assigned and the panel is not already
			// hidden.
			if (m_groupPanelContainer != null && m_groupPanel != null && m_groupPanel.DisplayState != GroupDisplayState.Hidden)
				{
				m_groupPanelContainer.DeactivateGroup (m_groupPanel);
				}
			}

        /// <summary>
        /// Gets or sets the group panel.
        /// </summary>
        /// <value>The group panel.</value>
        public GroupPanelContainer GroupPanelGeneralContainer
            {
            get { return m_groupPanelContainer; }
            set { m_groupPanelContainer = value; }
            }

		public Image GetTreeImage() 
			{
			Image image = null;

            string imageMoniker = null;
            if (m_repositoryIdentifier != null)
                imageMoniker = m_repositoryIdentifier.ImageMoniker;

			if (imageMoniker != null && imageMoniker.Length > 0)
				{
                // Repository images are requested at 16 by 16. When none is found, the question
                // image is used.
                ImageKey imageKey = new ImageKey(imageMoniker, new Size(16, 16));
				if (imageKey != null)
                    {
                    ECImage ecImage = ImageServiceFactory.GetService().GetImage(Connection, imageKey);
				    if (ecImage != null)
					    image = ecImage.Image;
                    }
				}

			//If image is not retrieved, load default image
			if (image == null)
				{
				image = Resource.Question;
				}

			return image;
			}

        /// <summary>
        /// get/set the TreeName
        /// </summary>
        public virtual string TreeName
            {
            get
                {
                return m_treeName;
                }
            set
                {
                m_treeName = value;

                if (m_groupPanel != null)
			        {
			        // The title updates live only if the panel exists. Otherwise CreateGroupPanel
			        // picks up the name.
			        m_groupPanel.Header.Title = m_treeName;
			        m_groupPanel.Refresh();
			        }
                }
            }

        /// <summary>
        /// returns the relative priority of this tree, trees with a lower priority show first.
        /// </summary>
        public virtual int OrderPriority
            {
            get 
                {
                return 1000;        // This is to be conservative (Default trees will have a lower value)
                }
            }

        /// <summary>
        /// Gets a value indicating whether the Name of the Tree is editable.
        /// </summary>
        public virtual bool IsNameEditable
            {
            get 
                {
                return true;
                }
            }

        /// <summary>
        /// Gets a value indicating whether this <see cref="TreeDefinition"/> is visible.
        /// </summary>
        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        public bool Visible
            {
            get 
                {
                return m_visible;
                }
            set 
                {
                m_visible = value;
                GroupPanelControl.Visible = m_visible;
                }
            }

        /// <summary>
        /// Gets or sets the presentation options instance list.
        /// </summary>
        /// <value>The presentation options instance list.</value>
        public ECInstanceList PresentationOptions
            {
            get
                {
                return m_presentationOptions;
                }
            set
                {
                m_presentationOptions = value;
				// Setting the options refreshes immediately, and the refresh copies them into
				// ExtendedParameters.
				Refresh();
                }
            }

        /// <summary>
        /// Gets or sets the event hub.
        /// </summary>
        /// <value>The event hub.</value>
        public object EventHub
            {
            get 
                {
                return m_eventHub;
                }
            set 
                {
                m_eventHub = value;
                if (m_navigationControl != null)
                    m_navigationControl.EventHub = m_eventHub;
                }
            }

        RepositoryConnection m_connection;
        /// <summary>
        /// Gets the repository connection.
        /// </summary>
        /// <value>The repository connection.</value>
        public RepositoryConnection Connection
            {
            get 
                {
                return m_connection;
                }
            }

        RepositoryIdentifier m_repositoryIdentifier;
        /// <summary>
        /// Gets the repository connection.
        /// </summary>
        /// <value>The repository connection.</value>
        public RepositoryIdentifier RepositoryIdentifier
            {
            get 
                {
                return m_repositoryIdentifier;
                }
            }
        
        /// <summary>
        /// Gets the session.
        /// </summary>
        /// <value>The session.</value>
        public ECSession Session
            {
            get 
                {
                return m_session;
                }
            }

        /// <summary>
        /// Gets the getNavigation control.
        /// </summary>
        /// <value>The getNavigation control.</value>
        public NavigationControl NavigationTreeControl
            {
            get 
                {
                 // Trees built with a custom control have no NavigationControl, and this returns
                 // null for them.
                 if (CustomNavigationControl != null)
                    return null;

                // Due to 'MSB' problems, the NavigationControl gets expensive to maintain and has been lazily moved to a function.
                if ((m_navigationControl == null) || m_navigationControl.IsDisposed) 
                    CreateOrUpdateNavigationControl (false);
                                
                return m_navigationControl;
                }
            }

        /// <summary>
        /// Gets the getNavigation control.
        /// </summary>
        /// <value>The getNavigation control.</value>
        public GroupPanel GroupPanelControl
            {
            get 
                {
                // Do not CreateGroupPanel in the constructor as it appears to cause major rendering and timing issues.
                if (m_groupPanel == null || m_groupPanel.IsDisposed)
                    CreateGroupPanel();
            
                return m_groupPanel;
                }
            }

        /// <summary>
        /// Gets the custom navigation control.
        /// </summary>
        /// <value>The custom navigation control.</value>
        public Control CustomNavigationControl
            {
            get
                {
                return m_customNavigationControl;
                }
            }

        bool m_allowMultiSelect;
        /// <summary>
        /// Gets a bool value that indicates if multiselect is supported by the Navigation control
        /// </summary>
        public bool AllowMultiSelect
            {
            get
                {
                return m_allowMultiSelect;
                }
            }

        bool m_doNotHandleEventsBetweenContentControls = false;
        /// <summary>
        /// Gets or sets a value indicating whether [do not handle events between Details and Properties pane].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [do not handle events between Details and Property pane]; otherwise, <c>false</c>.
        /// </value>
        public bool DoNotHandleEventsBetweenContentControls
            {
            get 
                {
                return m_doNotHandleEventsBetweenContentControls;
                }
            set 
                {
                m_doNotHandleEventsBetweenContentControls = value;
                }
            }

		const string SUPPORTS_ADHOCQUERY_KEY = "SupportsAdhocQuery";
        /// <summary>
        /// Reimplementation in the browser through ExtendedParameters.
        /// </summary>
        public bool SupportsAdHocQueries
			{
            set
                {
                // The value is stored as a boxed bool under the SupportsAdhocQuery key,
                // overwriting any earlier entry.
                if (ExtendedParameters.ContainsKey(SUPPORTS_ADHOCQUERY_KEY))
                    this.ExtendedParameters[SUPPORTS_ADHOCQUERY_KEY] = value;
                else
                    this.ExtendedParameters.Add(SUPPORTS_ADHOCQUERY_KEY, value);
                }
			}

        bool m_hideRootNodes = false;
        /// <summary>
        /// Gets a bool value that indicates if the root nodes are hidden in the NavigationController.
        /// </summary>
        public bool HideRootNodes
            {
            get
                {
                return m_hideRootNodes;
                }
            }

        View m_detailsPaneListViewStyle;
        /// <summary>
        /// Gets or sets the Details Pane Listview Style.
        /// </summary>
        public View DetailsPaneListViewStyle 
            { 
            get { return m_detailsPaneListViewStyle; }
            set 
                {
                m_detailsPaneListViewStyle = value;
                // Setting the style triggers a full Refresh.
                Refresh();
                }
            }

        /// <summary>
        /// Gets or sets the DisplayTreeIcon.
        /// </summary>
        /// <value>The display tree icon.</value>
        public bool DisplayTreeIcon
            {
            get
                {
                return m_displayTreeIcon;
                }
            set
                {
                m_displayTreeIcon = value;
                }
            }

        /// <summary>
        /// Gets or sets the ShowHeader.
        /// <remarks>The interface is not yet enabled as it is not obvious yet if all hosts can accommodate a headerless look.</remarks>
        /// </summary>
        public bool ShowHeader
            {
            get
                {
                return m_showHeader;
                }
            set
                {
                m_showHeader = value;
                }
            }
 
        bool m_isRepositoryReadOnly = false;
        bool m_suppressCreateOrUpdateNavigationControlCalls = false;

        /// <summary>
        /// Gets a value indicating whether a wait form is shown while the tree is refreshed.
        /// </summary>
        protected virtual bool ShowWaitFormDuringRefresh
            {
            get
                {
                return false;
                }
            }

        #endregion

        #region Abstract

        /// <summary>
        /// Refresh the treeview display
        /// </summary>
        /// <remarks> This refreshes the underlying NavigationControl which refreshes the Presentation Component NavSystems 
        /// and repopulates the tree.</remarks>
        public void Refresh()
            {
            string waitMsg = String.Format (CultureInfo.CurrentCulture, LocalizedStrings.ECBrowser_LoadingItems, this.TreeName);
            // The wait form appears only when a derived class overrides ShowWaitFormDuringRefresh
            // to return true.
            WaitFormHelper waitForm = this.ShowWaitFormDuringRefresh ? WaitFormHelper.ShowWaitForm(waitMsg) : null ;
            try
                {
                if (m_groupPanel != null && !m_groupPanel.IsDisposed)
                    m_groupPanel.Refresh();					

                // Each option instance is stored under its class name. A later instance of the
                // same class replaces an earlier one.
                if (m_presentationOptions != null)
                    {
                    foreach (IECInstance ecInstance in m_presentationOptions)
                        {
                        string tmpClassName = ecInstance.ClassDefinition.Name;
                        this.ExtendedParameters[tmpClassName] = ecInstance;
                        }
                    }

				// If the navigation control has not been created yet, only the panel and the
				// parameters are refreshed. No pre or post refresh events are raised.
				if (this.m_navigationControl != null && ! m_navigationControl.IsDisposed)
					{
                    // The refresh events fire only while the panel is not hidden. A collapsed or
                    // hidden tree refreshes silently.
                    if (this.OnTreeDefinitionPreRefresh != null && this.GroupPanelControl.DisplayState != GroupDisplayState.Hidden)
                        this.OnTreeDefinitionPreRefresh(this);

                    // The selection is captured before the refresh and reselected afterwards.
                    // Reselection happens only when a Connection exists, so a tree without one
                    // loses its selection.
                    IEnumerable<AUIDisplayItem> selectedDisplayItems = m_navigationControl.SelectedDisplayItems;
                    m_navigationControl.Refresh();

                    if (Connection != null)
                        m_navigationControl.SelectNodes(Connection, selectedDisplayItems);
                    
					if (this.OnTreeDefinitionRefresh != null && this.GroupPanelControl.DisplayState != GroupDisplayState.Hidden)
						this.OnTreeDefinitionRefresh(this);
					}
                }
            catch (Exception exception)
                {
                if (waitForm != null)
                    waitForm.Dispose();

                RightToLeftAwareMessageBox.Show(LocalizedStrings.ECBrowser_UnexpectedError + "\n" + exception.Message, LocalizedStrings.Message_Type_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // After an unexpected failure the message is shown and an open connection is
                // closed. The tree is left with a closed connection, which ActivateGroupPanel
                // later replaces with null.
                if (! IsConnectionNullOrClosed)
                    RepositoryConnectionServiceFactory.GetService().Close(Connection);
                }
            finally 
                {
                if (waitForm != null)
                    waitForm.Dispose(); 
                }        
            }

		private void CreateOrUpdateNavigationControl(bool skipActivation)
			{
			// The control is created only when missing or disposed. Otherwise the existing one is
			// reconfigured.
			if ((this.m_navigationControl == null) || m_navigationControl.IsDisposed)
			    {
                if (CustomNavigationControl == null)
                    {
			        m_navigationControl = new NavigationControl(m_pageSizeForNavigationControl, m_allowMultiSelect, m_extendedParameters);
                    m_navigationControl.Dock = DockStyle.Fill;
                    m_navigationControl.RepopulateTreeNodes = ! m_isRepositoryReadOnly;
                    // Target events on the control stay off. Drops are handled by the hooks
                    // attached to its tree view below.
                    m_navigationControl.DragNDropTargetEventsEnabled = false;
                    // TreeView is created in the constructor of NavigationControl. Intercept this one to give opportunity for drg and drop.
                    SetDragAndDropEvents(m_navigationControl.NavigationTreeView as Control);
			        }
			    }
			
            try 
                {
                m_suppressCreateOrUpdateNavigationControlCalls = true;

                // SetConnection passes skipActivation true. NavigationTreeControl and
                // ActivateGroupPanel pass false, so Activate runs on every first creation.
                if (! skipActivation)
                    Activate(Session);

                // do not Initialize navigation tree control if connection is null or closed
                if (IsConnectionNullOrClosed)
                    return; 
                }
            catch (Exception exception)
                {
                string errorMessage = String.Format(LocalizedStrings.FailedToDisplayTree, TreeName);
                errorMessage = errorMessage + "\n" + exception.Message;
                FireErrorEvent(errorMessage);
                }
            finally
                {
                m_suppressCreateOrUpdateNavigationControlCalls = false;
                }

            if (Connection != null)
                {
                // This is re-applied after Activate, so the filter follows whatever Connection is
                // current now, not the one from construction.
                RepositoryConnectionFilter connectionFilter = new RepositoryConnectionFilter(true, Connection);
                NamedValueAccessor<RepositoryConnectionFilter, RepositoryConnectionFilter>.SetIn(ExtendedParameters, connectionFilter);
                }

            // Custom-control trees stop here. They get the connection filter but no configuration
            // or refresh.
            if (CustomNavigationControl != null)
                return;

			// NavigationControl handles priming of datasources, the host will handle discovery of available datasources (schemas) and making the determination of which datasource is active.
			// Due to mulitple repositories WorkSpaces, Repositories and Files being opened at the same time, We could be called multiple times,
			m_navigationControl.SuppressRefreshCalls = true;    // turn off updating

	        if (this.m_eventHub != null)
				m_navigationControl.EventHub = this.m_eventHub;

			m_navigationControl.HideRootNodes       = this.m_hideRootNodes;
            m_navigationControl.Session             = this.Session;

			m_navigationControl.SuppressRefreshCalls = false;
			// This is the single refresh after all settings are applied, with refresh calls
			// enabled again.
			Refresh();
			}

        private void CreateGroupPanel()
            {
            m_groupPanel = new GroupPanel();
	        m_groupPanel.Header.Title = m_treeName;
            // DisplayTreeIcon is read only here. Changing it later has no effect until the panel
            // is recreated.
            if (DisplayTreeIcon)
                m_groupPanel.Icon = (Bitmap) GetTreeImage ();
	        // The content panel grows and shrinks with the tree, so the panel height follows the
	        // content.
	        m_groupPanel.ContentPanel.AutoSize = true;
            m_groupPanel.ContentPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
	        // The panel starts hidden. Showing it raises GroupDisplayStateChanged, which calls
	        // ActivateGroupPanel to attach the tree control.
	        m_groupPanel.DisplayState = GroupDisplayState.Hidden;
	        m_groupPanel.GroupDisplayStateChanged += OnGroupDisplayStateChanged;
            
            SetDragAndDropEvents(m_groupPanel);
            
            // Due to host-timing issues, we will either attach the NavigationControl here or the GroupPanel will call ActivateGroupPanel.
            }

        private void OnGroupDisplayStateChanged(GroupPanel sender, GroupDisplayStateChangedEventArgs args)
            {
            if (args.NewDisplayState != GroupDisplayState.Hidden)
                ActivateGroupPanel();
            }

		/// <summary>
		/// Sub-classes should override this and setup their navigation ContextTreeControl onto this instance.
		/// </summary>
		public virtual void ActivateGroupPanel()
			{
            if (m_groupPanel == null)
                return;

            // With no connection the control is still created and activated, so the tree can show
            // without a repository.
            if (Connection == null)
                {
                // always create the navigation control since it's needed even without discovering a repository.
                CreateOrUpdateNavigationControl(false); 
                }
            else
                {
                RepositoryConnectionService repositoryConnService = RepositoryConnectionServiceFactory.GetService();
                ConnectionState conState = repositoryConnService.GetState(Connection);

                // A connection found closed is dropped to null before rebuilding, so later checks
                // see an unconnected tree.
                if (ConnectionState.Closed == conState)
                    {
                    // Allow derived classes to force the Connection to null if it was closed.
                    SetConnection(null);
                    CreateOrUpdateNavigationControl(false); 
                    }
                else if (ContentOutOfDate)
                    Refresh();
                }

            // Allow CustomNavigationControl to be null or overriden if it is no longer needed.
            if (CustomNavigationControl != null)
                {
                // The Contains checks keep repeated activations from adding the same control
                // twice.
                if (!m_groupPanel.ContentPanel.Controls.Contains(CustomNavigationControl))
                    m_groupPanel.ContentPanel.Controls.Add(CustomNavigationControl);
                }
            else if (! m_groupPanel.ContentPanel.Controls.Contains(NavigationTreeControl))   // Use NavigationTreeControl instead of m_navigationControl to ensure an instance is attached.
                m_groupPanel.ContentPanel.Controls.Add(NavigationTreeControl);
			}

        bool m_contentOutOfDate = false;
        /// <summary>
        /// Gets or sets the ContentOutOfDate parameter.
        /// </summary>
        public bool ContentOutOfDate
            {
            get { return m_contentOutOfDate; }
            set { m_contentOutOfDate = value; }
            }

		/// <summary>
		/// Fires the error event.
		/// </summary>
		/// <param name="errorMessage">The error message.</param>
	    public void FireErrorEvent(string errorMessage)
		    {
		    // Without subscribers the message is dropped.
		    if (ErrorOccurred != null)
			    ErrorOccurred(this, errorMessage);
		    }
		
        IExtendedParameters    m_extendedParameters = null;
        /// <summary>
        /// Gets the extended parameters.
        /// </summary>
        /// <value>The extended parameters.</value>
        public IExtendedParameters ExtendedParameters 
            { 
            get 
                { 
                // The parameter set is created lazily, because constructors may pass null.
                if (null == m_extendedParameters)
					m_extendedParameters = Bentley.Collections.ExtendedParameters.Create();
                
                return m_extendedParameters;
                }
            }

        /// <summary>
        /// App types managed by treeDefintions
        /// </summary>
        public virtual string [] ApplicationTypes
            {
            get
                {
                // This array is static, so it is shared by every tree definition and created once.
                if (m_appTypes == null)
                    m_appTypes = new string [] {TreeEvent.APPLICATION};

                return m_appTypes;
                }
            }

        /// <summary>
        /// This is the callback integration point with the platform.  Incoming Toolbar events will be dispatched through this function
        /// </summary>
        /// <param name="application">The application that generated the event.  See AutoUpdateService.SendEvent</param>
        /// <param name="hookCode">An application type defined code.  For instance the ECBrowser treeDefinition defines TreeNodeInsertEvents = 1, 
        /// TreeNodeDeleteEvents = 2 and TreeNodeUpdateEvents = 3, etc.  See AutoUpdateService.SendEvent</param>
        /// <param name="args">Whatever was pass in AutoUpdateService.SendEvent, most likely a TreeEvent, which inherits from AUIEvent 
        /// which has a repositoryConnection</param>
        /// <param name="returnCode">n/a</param>
        /// <returns>Returns true if the event was processed by the TreeDefinition</returns>
        public virtual bool EventCallback(string application, int hookCode, object args, ref int returnCode)
            {
            if (application == TreeEvent.APPLICATION)
                {
                // For this application, args must be a TreeEvent, otherwise the cast throws
                // InvalidCastException.
                TreeEvent treeEvent     = (TreeEvent) args;

                // only process events for Instance Trees that that haven't been disposed yet
                if (treeEvent.RepositoryConnection != this.Connection)
                    return false;

                if (hookCode == (int) TreeHookCodeKey.TreeNodeInsertEvents)
                    {
                    TreeNodeInsertEvent treeinsertEvents = (TreeNodeInsertEvent) args;
                    
                    // An insert without a new object is reported as not processed.
                    if (treeinsertEvents.NewObject == null)
                        return false;

                    // An insert location not listed below still returns true without changing the
                    // tree.
                    switch (treeinsertEvents.InsertLocation)
                        {
                        case TreeNodeInsertLocation.InsertFirst:
                            {
                            NavNode lastRootNode = this.GetLastRootNode();
                            if (lastRootNode == null)
                            m_navigationControl.InsertRootNode((NavNode) treeinsertEvents.NewObject, Connection, false);
							else
                            m_navigationControl.InsertAfterNode (lastRootNode, (NavNode) treeinsertEvents.NewObject);
                            break;
                            }
                        case TreeNodeInsertLocation.InsertChild:
                            {
                            NavNode parentNode = (NavNode) treeinsertEvents.ParentObject;
                            m_navigationControl.InsertChildNode (parentNode, (NavNode) treeinsertEvents.NewObject, false);
                            break;
                            }
                        case TreeNodeInsertLocation.InsertBefore:
                        case TreeNodeInsertLocation.InsertLast:
                            {
                            m_navigationControl.InsertBeforeNode((NavNode) treeinsertEvents.AnchorObject, (NavNode) treeinsertEvents.NewObject);
                            break;
                            }
                        }
                    return true;
                    }
                else if (hookCode == (int) TreeHookCodeKey.TreeNodeDeleteEvents)
                    {
                    TreeNodeDeleteEvent treeDeleteEvent     = (TreeNodeDeleteEvent) args;
                    
                    // A delete event without a node removes whatever node is selected.
                    if (treeDeleteEvent.DeletedNode == null)
                        {
                        this.m_navigationControl.Remove (this.m_navigationControl.SelectedNode);
                        return true;
                        }
                    
                    this.m_navigationControl.Remove ((NavNode) treeDeleteEvent.DeletedNode);
                    return true;
                    }
                else if (hookCode == (int) TreeHookCodeKey.TreeNodeUpdateEvents)
                    {
                    TreeNodeUpdateEvent treeUpdateEvent    = (TreeNodeUpdateEvent) args;

                    NavNode updateNavNode   = (NavNode) treeUpdateEvent.UpdatedNode;
                    
                    // The third argument is always the negation of DoChildrenUpdate.
                    m_navigationControl.UpdateNode (this.Connection, updateNavNode, treeUpdateEvent.DoChildrenUpdate, !treeUpdateEvent.DoChildrenUpdate, treeUpdateEvent.RepopulateChildNodes);   // Update needed (GetFileDescendents kernel only calls this)
                    return true;
                    }
                else if (hookCode == (int) TreeHookCodeKey.TreeRefresh)
                    {
                    this.Refresh();
                    return true;
                    }
                else if (hookCode == (int) TreeHookCodeKey.TreeNodeSelect)
                    {
                    TreeNodeSelectEvent treeSelectEvent     = (TreeNodeSelectEvent) args;
                    
                    NavNode navNode = (NavNode) treeSelectEvent.NodeToSelect;
                    this.m_navigationControl.SelectNode(this.Connection, navNode);
                    return true;
                    }
                    
                // Unknown hook codes for this application are reported as not processed.
                return false;
                }

            return false;
            }


        /// <summary>
        /// This walks GetNextNode to the last node in traversal order, then climbs parents to that
        /// node's root. Example: roots A and B, where B has child B1. The walk visits A, B, B1; the
        /// climb goes from B1 to B, so B is returned. An empty tree returns null.
        /// </summary>
        private NavNode GetLastRootNode()
            {
            NavNode lastRootNode = null;

            NavNode rootNode = this.m_navigationControl.GetFirstNode();
            while (rootNode != null)
                {
                lastRootNode = rootNode;
                rootNode     = this.m_navigationControl.GetNextNode (lastRootNode);
                }

            // lastRootNode can be either a Root node or descendent node, it doesn't really matter, but we should continue until we have the top Root node.
            if (lastRootNode == null)
                return null;

            NavNode parent  = this.m_navigationControl.GetParentNode (lastRootNode);
            while (parent != null)
                {
                lastRootNode = parent;
                parent       = this.m_navigationControl.GetParentNode (lastRootNode);
                }

            return lastRootNode;
            }

        ECFilterList    m_propertyPaneFilterList = null;
        /// <summary>
        /// Gets or sets the property pane (details pane) filter list.
        /// </summary>
        /// <value>The property pane filter list.</value>
        public ECFilterList PropertyPaneFilterList 
            { 
            get
                {
                if (null == m_propertyPaneFilterList)
			        m_propertyPaneFilterList = new ECFilterList ();

                return m_propertyPaneFilterList; 
                }
            protected set 
                { 
                m_propertyPaneFilterList = value; 
                }
            }

        ECMenuProviderList    m_menuProviderList = null;
        /// <summary>
        /// Gets or sets the property pane (details pane) menu provider list.
        /// </summary>
        /// <value>The property pane menu provider list.</value>
        public ECMenuProviderList PropertyPaneMenuProviderList 
            { 
            get
                {
                if (null == m_menuProviderList)
			        m_menuProviderList = new ECMenuProviderList ();

                return m_menuProviderList; 
                }
            protected set 
                { 
                m_menuProviderList = value; 
                }
            }

        /// <summary>
        /// Called when [configuration changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected virtual void ConfigurationChanged(object sender, EventArgs e)
            {
            // Every configuration change refreshes the whole tree.
            Refresh();
            }             

        #endregion

        #region Drag and drop Methods

        private void SetDragAndDropEvents(Control control)
            {
            // Drag events fire only on controls with AllowDrop set. Each call adds another set of
            // handlers, so call it once per control.
            control.AllowDrop = true;
            control.DragEnter += new DragEventHandler(TreeDefinition_DragEnter);
            control.DragOver += new DragEventHandler(TreeDefinition_DragOver);
            control.DragLeave += new EventHandler(TreeDefinition_DragLeave);
            control.DragDrop += new DragEventHandler(TreeDefinition_DragDrop);
            }

        Hashtable GetHashtableForDragEvent(object sender, DragEventArgs eventArgs)
            {
            Hashtable hashTable = new Hashtable();
            // This entry has a null value; receivers can test for the key alone.
            hashTable.Add("EngineeringContentBrowserIdentificator", null);
            hashTable.Add(DragAndDropArgsSenderKey, sender);
            hashTable.Add(DragAndDropArgsTreeDefinitionKey, this);
            hashTable.Add(DragAndDropArgsRepositoryConnectionKey, this.Connection);
            hashTable.Add(DragAndDropArgsExtendedParametersKey, this.ExtendedParameters);
            // The node under the pointer is added only for TreeView senders with event args.
            // DragLeave passes null, so its table never has it.
            if (eventArgs != null && sender is TreeView)
                {
                TreeView treeView = sender as TreeView;
                if (treeView != null)
                    {
                    // DragEventArgs X and Y are screen coordinates and are converted to the tree
                    // view's client coordinates here.
                    NavNode nodeAtPoint = NavigationTreeControl.GetNodeAt(treeView.PointToClient(new Point(eventArgs.X, eventArgs.Y)));
                    if (nodeAtPoint != null)
                        {
                        // The key is omitted when no node is under the pointer.
                        hashTable.Add(DragAndDropArgsNavNodeAtPointKey, nodeAtPoint);
                        }
                    }
                }
            return hashTable;
            }

        private void TreeDefinition_DragEnter(object sender, DragEventArgs eventArgs)
            {
            // Each drag event builds a fresh table, so it reflects the connection and pointer
            // position at that moment.
            Hashtable hashMap = GetHashtableForDragEvent(sender, eventArgs);
            AUIDragNDropExecutor.GetInstance().DragEnter (Session, hashMap, eventArgs);
            }

        private void TreeDefinition_DragOver(object sender, DragEventArgs eventArgs)
            {
            Hashtable hashMap = GetHashtableForDragEvent(sender, eventArgs);
            AUIDragNDropExecutor.GetInstance().DragOver (Session, hashMap, eventArgs);
            }

        private void TreeDefinition_DragLeave(object sender, EventArgs eventArgs)
            {
            Hashtable hashMap = GetHashtableForDragEvent(sender, null);
            AUIDragNDropExecutor.GetInstance().DragLeave (Session, hashMap, eventArgs);
            }

        private void TreeDefinition_DragDrop(object sender, DragEventArgs eventArgs)
            {
            Hashtable hashMap = GetHashtableForDragEvent(sender, eventArgs);
            AUIDragNDropExecutor.GetInstance().DragDrop (Session, hashMap, eventArgs);
            }

        #endregion

        #region Abstract Methods

        /// <summary>
        /// Gets a value indicating whether this instance is default tree definition.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is default tree definition; otherwise, <c>false</c>.
        /// </value>
        public abstract bool IsDefaultTreeDefinition
            {
            get;
            }

        /// <summary>
        /// Gets the options control.
        /// </summary>
        /// <param name="applyButton">The apply button.</param>
        /// <returns></returns>
        public abstract Control GetOptionsControl(Control applyButton);
        /// <summary>
        /// Accepts the options.
        /// </summary>
        public abstract void AcceptOptions();

        /// <summary>
        /// Gets the instance to save.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns></returns>
        public abstract IECInstance GetInstanceToSave(RepositoryConnection connection);
        /// <summary>
        /// Activates the specified session.
        /// </summary>
        /// <param name="session">The session.</param>
        public abstract void Activate(ECSession session);
        /// <summary>
        /// Edits the connection.
        /// </summary>
        public abstract void EditConnection();

        #endregion

        }
    }
