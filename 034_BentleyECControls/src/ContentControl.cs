using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using System.Diagnostics;

using Bentley.Collections;
using Bentley.EC.AbstractUI;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.UI.Controls.WinForms;
using Bentley.UI.Controls.WinForms.GroupPanel;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.Presentation.View;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Presentation.Content;
using Bentley.EC.Presentation.Image;
using Bentley.EC.Presentation;
using Bentley.EC.Plugin;

using AxSHDocVw;

using Bentley.EC.Controls.WPF;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Content Control used to display navigation content
    /// </summary>
    public class ContentControl : UserControl, IEventHookHandler, IDelayedEventHookHandler, IAUISelectionProvider, IPriority
    {
        #region Member Variables
        /// <summary>
        /// Custom attribute name that specifies whether adapted instances are used in the property pane.
        /// </summary>
        public const string UseAdaptedInstances = "UseAdaptedInstances";
        private const string CONFIGECPLUGIN_ADHOCSEARCH = "Adhoc_ECQuery";
        private const string CONFIGECPLUGIN_SEARCHNAVNODE = "SearchNavNode";
        private const string CONFIGECPLUGIN_CREATENEWSEARCH = "CreateNewSearch";
        private const string CONFIGECPLUGIN_UPDATESEARCH = "UpdateSearchNode";
        private const string CONFIGECPLUGIN_CUSTOMNODES = "ConfigurableNavigationProviderCustomAdhocQuery";
        private const int PAGESIZE = 100;
        private const int WM_SETREDRAW = 11;

        private ArrayList m_activeObjects = new ArrayList();
        private System.ComponentModel.Container components = null;
        private Panel m_contentPanel;
        private ECSession m_session;
        private IAUISelectionControl m_selectionControl = null;
        private RepositoryConnection m_repositoryConnection = null;
        private System.Windows.Forms.View m_listView;
        private bool m_bAllowNavigation = true;
        private bool m_bAllowProviderSorting = true;
        private ECView m_view;
        private bool m_fireEvent = true;
        private IExtendedParameters m_extendedParameters = null;
        private object m_eventHub = null;
        private bool m_multiSelect = false;
        private string[] m_filter;
        private string[] m_applTypes = new string[] { RepositoryEvent.APPLICATION, MultiSelectedEvent.APPLICATION };
        private ICollection<string> m_delayedApplTypes = new List<string> () { MultiSelectedEvent.APPLICATION, RepositoryEvent.APPLICATION };
        private static ArrayList s_renderers;
        private bool m_hideRootNodes;
        private string m_lastSelectedTabPage;
        private bool m_suppressRefreshCalls;
        private bool m_disableExport;
        private bool m_readOnly;
        private bool m_useEventExtendedParameters;
        private bool m_refreshing;
        private bool m_retainPreviousViewState;
        private bool m_contentControlRequiresRefresh;
        private bool m_saveIsInProgress;
        private bool m_updateContentControlAutomatically;
        private EventSourceCollection m_eventSourceCollection;
        private UserPropertyFilter m_userPropertyFilter;
        private bool m_isSearchBoxVisible;
        private string m_subSelectionProviderId;
        private ContentPanel m_gridPanel;
        private System.Windows.Forms.BorderStyle m_borderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        private string m_preferredDisplayType = "PreferredDisplayType_Any";
        #endregion

        /// <summary>
        /// Static constructor for the ContentControl
        /// </summary>
        static ContentControl()
            {
            // Renderers found at type load form a shared list for all ContentControl instances.
            // Register and Unregister change that list for every instance.
            s_renderers = new ArrayList();

            IContentGroupRenderer[] renderers = (IContentGroupRenderer[]) ExtensionDirectory.GetSharedImplementationsOf(typeof(IContentGroupRenderer));
            if (null != renderers && renderers.Length > 0)
                {
                s_renderers.AddRange(renderers);
                }
            }

        /// <summary> 
        /// Constructor - initializes a new instance of <see cref="ContentControl"/>.
        /// </summary>
        public ContentControl()
            : this(null){}

        /// <summary>
        /// Constructor - initializes a new instance of <see cref="ContentControl"/> and allows one to pass in parameters.
        /// </summary>
        /// <param name="extendedParameters">Additional parameters for the control</param>
        public ContentControl(IExtendedParameters extendedParameters)
            {
            // Set before InitializeComponent, so the baseline default is in place before any
            // content can be built.
            PersistenceChangeSetBaselineEnabled = true;
            // The given parameters are copied rather than kept, so later changes made by this
            // control do not alter the caller's collection.
            this.m_extendedParameters = (null == extendedParameters) ?
                Bentley.Collections.ExtendedParameters.Create() : Bentley.Collections.ExtendedParameters.Create(extendedParameters);

            InitializeComponent();

            // Register Event Hook interface
            EventHookManager.RegisterEventHook(this);
            EventHookManager.RegisterDelayedEventHook(this);

            this.DoubleBuffered = true;
            AllowFilterByClass = true;
            }

        /// <summary>
        /// Fired if content is displayed in a ContentModel.
        /// </summary>
        public event EventHandler<ContentModelControllerCreatingEventArgs> ContentModelControllerCreating;

        /// <summary>
        /// Fired for ContentModel-based ContentGroups after the ContentModelController has been created.
        /// </summary>
        public event EventHandler<ContentModelControllerEventArgs> ContentModelControllerCreated;

        /// <summary>
        /// Fired after the UI element is created for a ContentGroup
        /// </summary>
        public event EventHandler<ContentControlEventArgs> AfterControlCreate;

        /// <summary>
        /// Fired just before the UI element is created for a ContentGroup
        /// </summary>
        public event EventHandler<ContentControlEventArgs> BeforeControlCreate;

        #region Implementation of IEventHookHandler
        /// <summary>
        /// Gets the list of applications to hook into.
        /// </summary>
        /// <value>The application types.</value>
        public string[] ApplicationTypes
            {
            get { return m_applTypes; }
            }

        /// <summary>
        /// Process the given event, if appropriate.
        /// </summary>
        /// <param name="application">The application associated with the event.</param>
        /// <param name="hookCode">The code of the event.</param>
        /// <param name="args">Any arguments passed with the event.</param>
        /// <param name="returnCode">Return any results here.</param>
        /// <returns>Return true to stop all further processing of the event.</returns>
        public bool EventCallback(string application, int hookCode, object args, ref int returnCode)
            {
            // Temporarily stop this control from sending an event back when 
            // the selection changes as a result of a server event.
            bool fireEvent = SuppressEventsFire;
            SuppressEventsFire = true;

            try
                {
                // Events are filtered through the configured event sources before the application
                // type is examined.
                if (!EventSourceCollection.CanHandleEvent(args as AUIEvent))
                    return false;

                if (application == RepositoryEvent.APPLICATION)
                    {
                    if (hookCode == OpenConnectionPreEvent.EVENTCODE ||
                        hookCode == CloseConnectionPreEvent.EVENTCODE)
                        {
                        RepositoryConnectionEvent repositoryConnectionEvent = (RepositoryConnectionEvent) args;

                        if (null == repositoryConnectionEvent.RepositoryConnection)
                            return false;

                        RepositoryConnectionFilter repositoryConnectionFilter = null;
                        NamedValueAccessor<RepositoryConnectionFilter, RepositoryConnectionFilter>.TryGetFrom(m_extendedParameters, out repositoryConnectionFilter);
                        if (null != repositoryConnectionFilter)
                            {
                            if (!repositoryConnectionFilter.IsVisible(repositoryConnectionEvent.RepositoryConnection))
                                return false;
                            }

                        ProviderFilter providerFilter = null;
                        NamedValueAccessor<ProviderFilter, ProviderFilter>.TryGetFrom(m_extendedParameters, out providerFilter);
                        if (null != providerFilter)
                            {
                            if (!providerFilter.IsVisible(repositoryConnectionEvent.RepositoryConnection.RepositoryIdentifier.ECPluginID))
                                return false;
                            }

                        RepositoryLocationFilter repositoryLocationFilter = null;
                        NamedValueAccessor<RepositoryLocationFilter, RepositoryLocationFilter>.TryGetFrom(m_extendedParameters, out repositoryLocationFilter);
                        if (null != repositoryLocationFilter)
                            {
                            if (!repositoryLocationFilter.IsVisible(repositoryConnectionEvent.RepositoryConnection.RepositoryIdentifier.Location))
                                return false;
                            }

                        // Opening or closing a connection clears the base node only for events
                        // from this control's own session. SetBaseNode returns false when nothing
                        // changed or a filter rejected the change, and then a plain refresh runs
                        // instead.
                        if (repositoryConnectionEvent.Session == this.Session)
                            {
                            if (!SetBaseNode(null, null))
                                {
                                Refresh();
                                }
                            return true;
                            }
                        }
                    }
                else if (application == MultiSelectedEvent.APPLICATION)
                    {
                    // Selection events are handled here only when delayed listening is off.
                    // Otherwise DelayedEventCallback handles them, so each selection is processed
                    // once.
                    if (hookCode == KeyMultiSelectedEvent.EVENTCODE && !ListenForDelayedSelectionEvent)
                        {
                        // a control requested immediate handling of the selection event
                        return HandleSelectionEvent(args);
                        }
                    }
                }
            finally
                {
                this.SuppressEventsFire = fireEvent;
                }

            return false;
            }
        #endregion

        #region Implementation of IDelayedEventHookHandler
        /// <summary>
        /// Gets the list of applications to hook into.
        /// </summary>
        /// <value>The application types.</value>
        public ICollection<string> DelayedApplicationTypes
            {
            get { return m_delayedApplTypes; }
            }

        /// <summary>
        /// Process the given event, if appropriate.
        /// </summary>
        /// <param name="application">The application associated with the event.</param>
        /// <param name="hookCode">The code of the event.</param>
        /// <param name="args">Any arguments passed with the event.</param>
        /// <returns>Return true to stop all further processing of the event.</returns>
        public bool DelayedEventCallback (string application, int hookCode, object args)
            {
            // Temporarily stop this control from sending an event back when 
            // the selection changes as a result of a server event.
            bool fireEvent = this.SuppressEventsFire;
            this.SuppressEventsFire = true;

            try
                {
                if (application == MultiSelectedEvent.APPLICATION)
                    {
                    if (hookCode == KeyMultiSelectedEvent.EVENTCODE)
                        {
                        if (ListenForDelayedSelectionEvent)
                            {
                            // only handle the event if 1) we want to process the delayed event
                            // and 2) no other immediate event handler has already handled it.
                            return HandleSelectionEvent(args);
                            }
                        }
                    }
                else if (application == RepositoryEvent.APPLICATION)
                    {
                    if (hookCode == RefreshConnectionPostEvent.EVENTCODE)
                        {
                        RefreshConnectionPostEvent refreshConnectionPostEvent = (RefreshConnectionPostEvent)args;

                        // Only open/close completion for the connection currently shown triggers a
                        // refresh.
                        if (refreshConnectionPostEvent.RepositoryConnection != BaseNodeRepositoryConnection)
                            return false;

                        Refresh();
                        return true;
                        }
                    }
                }
            finally
                {
                this.SuppressEventsFire = fireEvent;
                }

            return false;
            }
        #endregion

        #region Properties Specific to ContentControl
        #region IPriority implementation

        #region Implementation of IAUISelectionProvider
        private bool IsSubSelectionProvider
            {
            get { return !string.IsNullOrEmpty(SubSelectionProviderId); }
            }

        // set to true when the received event is a sub-selection
        private bool IsSubSelection { get; set; }

        /// <summary>
        /// Gets the selection control associated with this control.
        /// </summary>
        /// <value>An IAUISelectionControl interface.</value>
        /// <remarks>Returns null unless this control is a secondary selection provider.</remarks>
        public IAUISelectionControl Selection
            {
            get
                {
                return IsSubSelectionProvider ? m_selectionControl : null;
                }
            }

        /// <summary>
        /// Gets a selection control containing the types of selected items managed by this control.
        /// </summary>
        /// <value>An IAUISelectionControl interface.</value>
        /// <remarks>Returns null if this control is only a primary selection provider.</remarks>
        public IAUISelectionControl SubSelection
            {
            get
                {
                if (IsSubSelectionProvider)
                    {
                    IList<Bentley.EC.Presentation.Navigation.NavNode> selectedNodes = SelectedNodes;
                    return new AUISelectionControlAdapter(selectedNodes, selectedNodes.Count);
                    }
                else
                    {
                    return null;
                    }
                }
            }
        #endregion

        /// <summary>
        /// Priority of the control - determines when it will receive the events.
        /// </summary>
        /// <value>The priority.</value>
        public int Priority
            {
            get { return 1200; }
            }
        #endregion

        /// <summary>
        /// this gets/sets the session to use, by default I belong to the same session as
        /// I was created in, but sometimes I need to live in another session
        /// </summary>
        public ECSession Session
            {
            get
                {
                // A session is created lazily on first read. Reading Session therefore never
                // returns null, unlike the m_session field.
                if (null == m_session)
                    m_session = SessionManager.CreateSession();
                return m_session;
                }
            set
                {
                //I am changing sessions, make sure to clear out my things
                this.m_session = value;
                this.SetBaseNode(null, null);
                }
            }

        /// <summary>
        /// Gets and sets the value which specifies whether filter by class context menu items are allowed to be created
        /// </summary>
        public bool AllowFilterByClass { get; set; }

        /// <summary>
        /// Gets and sets the string to display as the Instance Selector's label
        /// </summary>
        public string DisplayLabel { get; set; }

        /// <summary>
        /// Gets the RepositoryConnection that is contained in the base node.
        /// </summary>
        public RepositoryConnection BaseNodeRepositoryConnection
            {
            get
                {
                return m_repositoryConnection;
                }
            }

        /// <summary>
        /// Set the property to allow multiple items to be selected
        /// </summary>
        public bool MultiSelect
            {
            get
                {
                return this.m_multiSelect;
                }
            set
                {
                this.m_multiSelect = value;
                this.ApplyMultiSelect(this);
                }
            }

        /// <summary>
        /// Event hub used for publishing events.
        /// </summary>
        public object EventHub
            {
            get
                {
                return this.m_eventHub;
                }
            set
                {
                // Re-registers with the new hub after unregistering from the old one, so the
                // control is never registered with two hubs. Setting null registers with a null
                // hub.
                if (this.m_eventHub != null)
                    {
                    SelectionManager.Instance().UnregisterSelectionProvider(this, this.m_eventHub);
                    }
                this.m_eventHub = value;
                SelectionManager.Instance().RegisterSelectionProvider(this, this.m_eventHub);
                }
            }

        /// <summary>
        /// The selected NavNode specified by setting the BaseNode property, using SetBaseNode().
        /// </summary>
        public Bentley.EC.Presentation.Navigation.NavNode BaseNode
            {
            [DebuggerStepThrough]
            get { return AUISelectionControlAdapter.GetFirstSelectedDisplayItem(m_selectionControl) as Bentley.EC.Presentation.Navigation.NavNode; }
            }

        /// <summary>
        /// The selected NavNodes specified by setting the BaseNodes property, using SetBaseNodes().
        /// </summary>
        public IEnumerable<AUIDisplayItem> BaseNodes
            {
            [DebuggerStepThrough]
            get { return (m_selectionControl == null ? null : m_selectionControl.SelectedDisplayItems); }
            }

        /// <summary>
        /// Gets or sets the drag and drop moniker generator provider
        /// </summary>
        public IECDragDropMonikerProvider DragDropMonikerProvider { get; set; }

        private ECFilterList m_filterList = null;
        private ECFilterList m_filterListExternal = null;
        /// <summary>
        /// Contains the list of ECPresentationFilters used by this control.  This can be overridden
        /// </summary>
        public ECFilterList FilterList
            {
            get
                {
                // The built-in filters are created once. External filters are merged on each read
                // and skipped when already present, so repeated reads do not add duplicates.
                if (null == m_filterList)
                    {
                    m_filterList = new ECFilterList();

                    m_filterList.Add(new ECPropertyPanePropertyValueFilter());
                    m_filterList.Add(UserPropertyFilter);
                    }

                if (null != m_filterListExternal)
                    {
                    foreach (IECPresentationFilter filter in m_filterListExternal)
                        {
                        if (!m_filterList.Contains(filter))
                            {
                            m_filterList.Add(filter);
                            }
                        }
                    }

                return m_filterList;
                }
            // Setting the external list discards the built list so it is rebuilt with the new
            // external filters. Filters added from the previous external list are dropped.
            internal set
                {
                m_filterListExternal = value;
                m_filterList = null;
                }
            }

        /// <summary>
        /// Gets or sets the delegate to handle changes to the IECPropertySelectedHandler Selection
        /// </summary>
        public PropertySelectedChangedHandler PropertySelectedChangedHandler { get; set; }

        /// <summary>
        /// Gets the collection of event sources
        /// </summary>
        internal EventSourceCollection EventSourceCollection
            {
            get
                {
                if (m_eventSourceCollection == null)
                    m_eventSourceCollection = new EventSourceCollection();
                return m_eventSourceCollection;
                }
            }

        private ECMenuProviderList m_menuProviderList = null;
        private ECMenuProviderList m_menuProviderListExternal = null;

        /// <summary>
        /// Contains the list of ECMenuProviders used by this control.  This can be overridden
        /// Gets or sets the menu provider list
        /// </summary>
        public ECMenuProviderList MenuProviderList
            {
            get
                {
                if (null == m_menuProviderList)
                    {
                    m_menuProviderList = new ECMenuProviderList();
                    m_menuProviderList.Add(UserPropertyFilter);
                    m_menuProviderList.Add(new ArrayMenuProvider());
                    }

                // Same merge as FilterList: built-in providers once, then any missing external
                // ones.
                if (null != m_menuProviderListExternal)
                    {
                    foreach (IECContextMenuProvider filter in m_menuProviderListExternal)
                        {
                        if (!m_menuProviderList.Contains(filter))
                            {
                            m_menuProviderList.Add(filter);
                            }
                        }
                    }

                return m_menuProviderList;
                }
            internal set
                {
                m_menuProviderListExternal = value;
                m_menuProviderList = null;
                }
            }

        /// <summary>
        /// This may be set to disable export functionality.
        /// </summary>
        public bool DisableExportFunctionality
            {
            get
                {
                RightsProtectedRepositoryConnectionAccessor rpca;

                // An explicit disable always wins. Otherwise a rights-protected connection can
                // disable export when it does not allow it.
                if (!m_disableExport && (BaseNodeRepositoryConnection != null) &&
                    (NamedValueAccessor<RightsProtectedRepositoryConnectionAccessor, RightsProtectedRepositoryConnectionAccessor>.TryGetFrom (BaseNodeRepositoryConnection.ExtendedData,
                                                                                                                                              out rpca)))
                    {
                    return !rpca.IsExportAllowed;
                    }

                return m_disableExport;
                }
            set
                {
                m_disableExport = value;
                }
            }

        /// <summary>
        /// This may be set to enable read only functionality.
        /// </summary>
        public bool ReadOnly
            {
            get
                {
                return m_readOnly;
                }
            set
                {
                m_readOnly = value;
                }
            }

        /// <summary>
        /// The value which specifies to use the extended parameters from event.
        /// </summary>
        public bool UseEventExtendedParameters
            {
            get
                {
                return m_useEventExtendedParameters;
                }
            set
                {
                m_useEventExtendedParameters = value;
                }
            }

        /// <summary>
        /// Gets or sets the selection provider ID that allows to set the control to
        /// be a provider of secondary selection
        /// </summary>
        /// <value>Unique string identifying the secondary selection provider.</value>
        internal string SubSelectionProviderId
            {
            get
                {
                return m_subSelectionProviderId;
                }
            set
                {
                m_subSelectionProviderId = value;
                // Publishing the id as the selection source marks the events this control sends as
                // coming from a secondary selection provider.
                NamedValueAccessor<AUISelectionSource, AUISelectionSource>.SetIn(ExtendedParameters, new AUISelectionSource(m_subSelectionProviderId, true));
                }
            }

        /// <summary>
        /// Setting this to true ensures, the extendedParams are passed to the SelectionEvent
        /// </summary>
        public bool ListenForDelayedSelectionEvent { get; set; }

        /// <summary>
        /// The selected node.
        /// </summary>
        public ECTypedKey SelectedKey
            {
            get
                {
                if (m_activeObjects.Count == 0)
                    {
                    return null;
                    }

                ListViewItem item = m_activeObjects[0] as ListViewItem;
                if (item == null)
                    {
                    return null;
                    }

                // Items may hold either a key or a NavNode in Tag. Both forms give a key; any
                // other Tag gives null.
                if (item.Tag is ECTypedKey)
                    {
                    return item.Tag as ECTypedKey;
                    }
                else if (item.Tag is Bentley.EC.Presentation.Navigation.NavNode)
                    {
                    return ((Bentley.EC.Presentation.Navigation.NavNode)item.Tag).Key;
                    }
                return null;
                }
            set
                {
                SelectKey(value, m_contentPanel);
                }
            }

        /// <summary>
        /// The selected node.
        /// </summary>
        public Bentley.EC.Presentation.Navigation.NavNode SelectedNode
            {
            get
                {
                if (m_activeObjects.Count == 0)
                    {
                    return null;
                    }

                ListViewItem item = m_activeObjects[0] as ListViewItem;
                if (item == null)
                    {
                    return null;
                    }

                if (item.Tag is Bentley.EC.Presentation.Navigation.NavNode)
                    {
                    return item.Tag as Bentley.EC.Presentation.Navigation.NavNode;
                    }
                else if (item.Tag is ECTypedKey)
                    {
                    NavNode navNode = NavigationServiceFactory.GetService().GetNodeFromKey(BaseNodeRepositoryConnection, item.Tag as ECTypedKey);
                    if (null != navNode)
                        {
                        item.Tag = navNode;
                        }
                    return navNode;
                    }

                return null;
                }
            set
                {
                if (null != value)
                    {
                    SelectKey(value.Key, m_contentPanel);
                    }
                }
            }

        /// <summary>
        /// The selected nodes.
        /// </summary>
        public ECTypedKey[] SelectedKeys
            {
            get
                {
                if (m_activeObjects.Count == 0)
                    {
                    return new ECTypedKey[0];
                    }

                ArrayList keys = new ArrayList();
                ListViewItem item;
                // Items whose Tag is neither a key nor a node are left out, so the result can be
                // shorter than the selection.
                for (int i = 0; i < m_activeObjects.Count; i++)
                    {
                    item = m_activeObjects[i] as ListViewItem;
                    if (item.Tag is ECTypedKey)
                        {
                        keys.Add(item.Tag);
                        }
                    else if (item.Tag is Bentley.EC.Presentation.Navigation.NavNode)
                        {
                        keys.Add(((Bentley.EC.Presentation.Navigation.NavNode)item.Tag).Key);
                        }
                    }

                return (ECTypedKey[]) keys.ToArray(typeof(ECTypedKey));
                }
            }

        /// <summary>
        /// The selected nodes.
        /// </summary>
        public Bentley.EC.Presentation.Navigation.NavNode[] SelectedNodes
            {
            get
                {
                if (m_activeObjects.Count == 0)
                    {
                    return new Bentley.EC.Presentation.Navigation.NavNode[0];
                    }

                ArrayList nodes = new ArrayList();

                ListViewItem item;
                for (int i = 0; i < m_activeObjects.Count; i++)
                    {
                    item = m_activeObjects[i] as ListViewItem;
                    if (item.Tag is Bentley.EC.Presentation.Navigation.NavNode)
                        {
                        nodes.Add(item.Tag);
                        }
                    else if (item.Tag is ECTypedKey)
                        {
                        NavNode navNode = NavigationServiceFactory.GetService().GetNodeFromKey(BaseNodeRepositoryConnection, item.Tag as ECTypedKey);
                        if (null != navNode)
                            {
                            item.Tag = navNode;
                            nodes.Add(item.Tag as NavNode);
                            }
                        }
                    }

                return (Bentley.EC.Presentation.Navigation.NavNode[])nodes.ToArray(typeof(Bentley.EC.Presentation.Navigation.NavNode));
                }
            }

        /// <summary>
        /// The currently visible nodes in a Hashtable.
        /// </summary>
        public System.Collections.Hashtable DisplayedNodeMap
            {
            get
                {
                Hashtable table = new Hashtable();
                GetNavNodeMap(table, m_contentPanel);
                return table;
                }
            }

        /// <summary>
        /// The file filter for the control
        /// </summary>
        public string[] FileFilter
            {
            get
                {
                return m_filter;
                }
            set
                {
                this.m_filter = value;
                this.Refresh();
                }
            }


        /// <summary>
        /// The different view modes for the detail control
        /// </summary>
        public System.Windows.Forms.View ListView
            {
            get
                {
                return this.m_listView;
                }
            set
                {
                this.m_listView = value;
                SetListView(value, this);
                }
            }

        /// <summary>
        /// Extended parameters.
        /// </summary>
        public IExtendedParameters ExtendedParameters
            {
            get
                {
                if (null == m_extendedParameters)
                    m_extendedParameters = Bentley.Collections.ExtendedParameters.Create();
                return m_extendedParameters;
                }
            }

        /// <summary>
        /// Is navigation allowed? If not all navnode selection events will be ignored
        /// </summary>
        public bool AllowNavigation
            {
            get
                {
                return m_bAllowNavigation;
                }
            set
                {
                m_bAllowNavigation = value;
                }
            }

        /// <summary>
        /// Forces the currently displayed Content Group of type List/Grid to be refreshed
        /// </summary>
        public void ForceContentUpdate()
        {
            if (m_gridPanel != null)
            {
                m_gridPanel.ForceContentUpdate();
            }
        }

        /// <summary>
        /// Gets the ContentModelObserver for currently displayed Content Group of type List/Grid
        /// </summary>
        public ContentModelObserver PanelsContentModelObserver
        {
            get
            {
                if (m_gridPanel == null)
                {
                    return null;
                }
                ListGridContentPanel listGridPanel = m_gridPanel as ListGridContentPanel;
                if (listGridPanel == null)
                {
                    return null;
                }
                return listGridPanel.ModelObserver;
            }
        }

        /// <summary>
        /// Is sorting by the provider allowed? If false will always use local sorting if available.
        /// </summary>
        public bool AllowProviderSorting
            {
            get
                {
                return m_bAllowProviderSorting;
                }
            set
                {
                m_bAllowProviderSorting = value;
                }
            }

        /// <summary>
        /// Setting to true will disable sorting in the PropertyPane Grid
        /// </summary>
        public bool DisablePropertiesSorting
            {
            get;
            set;
            }

        /// <summary>
        /// Displays only ContentGroups (i.e., hides the root NavNodes).
        /// </summary>
        public bool HideRootNodes
            {
            get
                {
                return m_hideRootNodes;
                }
            set
                {
                // A refresh happens only on an actual change, so setting the same value costs
                // nothing.
                if (m_hideRootNodes != value)
                    {
                    this.m_hideRootNodes = value;
                    Refresh();
                    }
                }
            }

        /// <summary>
        /// Retains the Content Control's state upon contextually selecting a new item.
        /// </summary>
        public bool RetainPreviousViewState
            {
            get
                {
                return m_retainPreviousViewState;
                }
            set
                {
                // Setting the value broadcasts a static event to every panel in every
                // ContentControl, not only this control's panels.
                m_retainPreviousViewState = value;
                TriggerRetainPreviousViewStateEvent();
                }
            }

        /// <summary>
        /// Gets and sets a value to disable automatic refreshes
        /// </summary>
        public bool SuppressRefreshCalls
            {
            get
                {
                return m_suppressRefreshCalls;
                }
            set
                {
                m_suppressRefreshCalls = value;
                }
            }

        /// <summary>
        /// Gets and sets a value that specifies whether or not the control can send events
        /// </summary>
        public bool SuppressEventsFire
            {
            get
                {
                return !m_fireEvent;
                }
            set
                {
                m_fireEvent = !value;
                }
            }

        /// <summary>
        /// Specifies the value which determine whether to update the content control automatically on instance changed event.
        /// </summary>
        public bool UpdateContentControlAutomatically
        {
            get
            {
                return m_updateContentControlAutomatically;
            }
            set
            {
                m_updateContentControlAutomatically = value;
            }
        }


        internal bool SaveIsInProgress
            {
            get
                {
                return m_saveIsInProgress;
                }
            set
                {
                m_saveIsInProgress = value;
                }
            }

        /// <summary>
        /// Specifies the border style of the panel
        /// </summary>
        public System.Windows.Forms.BorderStyle PanelBorderStyle
            {
            get
                {
                return m_borderStyle;
                }
            set
                {
                m_borderStyle = value;
                }
            }

        /// <summary>
        /// Specifies the preferred display type of the view from the repository if it exists
        /// </summary>
        public string PreferredDisplayType
            {
            get
                {
                return m_preferredDisplayType;
                }
            set
                {
                m_preferredDisplayType = value;
                }
            }

        /// <summary>
        /// The visibility of the Instance Selector. This determines whether the user should be able to selector individual instances in the the BaseNodes collection.
        /// </summary>
        public bool SearchBoxVisible
            {
            get
                {
                return m_isSearchBoxVisible;
                }
            set
                {
                // Applied to existing panels before the field is stored. New panels read the field
                // when they are built.
                ShowSearchBox(this, value);
                m_isSearchBoxVisible = value;
                }
            }

        /// <summary>
        /// Gets and sets a value to indicate the persistence services should create a baseline when creating new instances.
        /// </summary>
        public bool PersistenceChangeSetBaselineEnabled
            {
            get;
            set;
            }
        #endregion

        #region Methods Specific to ContentControl

        /// <summary>
        /// Sets the node on the control.
        /// </summary>
        /// <param name="connection">The RepositoryConnection of the node.</param>
        /// <param name="baseNode">The base node.</param>
        /// <returns>True if the refresh node was cancelled because of a visibilty filter.</returns>
        public bool SetBaseNode (RepositoryConnection connection, AUIDisplayItem baseNode)
            {
            return SetBaseNodes(connection,
                                (null == baseNode) ?
                                    null : new AUIDisplayItem[] { baseNode });
            }

        /// <summary>
        /// Sets the nodes on the control.
        /// </summary>
        /// <param name="connection">The RepositoryConnection of the nodes.</param>
        /// <param name="baseNodes">The base nodes.</param>
        /// <returns>True if the refresh nodes was cancelled because of a visibilty filter.</returns>
        public bool SetBaseNodes (RepositoryConnection connection, IEnumerable<AUIDisplayItem> baseNodes)
            {
            // first check to see if the list is empty or null
            if (null != baseNodes)
                {
                using (IEnumerator<AUIDisplayItem> enumerator = baseNodes.GetEnumerator ())
                    {
                    if (!enumerator.MoveNext ())
                        {
                        baseNodes = null;
                        }
                    }
                }

            // Skips work when both the same node set and the same connection are passed again. The
            // check is by reference, so an equal but different list still refreshes.
            if (this.BaseNodes == baseNodes && this.m_repositoryConnection == connection)
                {
                return false;
                }

            // Without an explicit connection, the first node that carries one supplies it. Every
            // node is cast to NavNode here, so other AUIDisplayItem types cannot be passed without
            // a connection.
            if (null != baseNodes && connection == null)
                {
                foreach (NavNode navNode in baseNodes)
                    {
                    connection = navNode.Connection;
                    if (null != connection)
                        {
                        break;
                        }
                    }

                if (null == connection)
                    {
                    throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("connection"));
                    }
                }

            // Visibility filters from the extended parameters can veto the change. Returning false
            // tells callers nothing was set, and several callers then call Refresh themselves.
            if (null != connection)
                {
                if (NamedValueAccessor<ProviderFilter, ProviderFilter>.IsContainedIn(ExtendedParameters) &&
                    !NamedValueAccessor<ProviderFilter, ProviderFilter>.GetFrom(ExtendedParameters).IsVisible(connection.RepositoryIdentifier.ECPluginID))
                    {
                    return false;
                    }
                if (NamedValueAccessor<RepositoryConnectionFilter, RepositoryConnectionFilter>.IsContainedIn(ExtendedParameters) &&
                    !NamedValueAccessor<RepositoryConnectionFilter, RepositoryConnectionFilter>.GetFrom(ExtendedParameters).IsVisible(connection))
                    {
                    return false;
                    }
                if (NamedValueAccessor<RepositoryLocationFilter, RepositoryLocationFilter>.IsContainedIn(ExtendedParameters) &&
                    !NamedValueAccessor<RepositoryLocationFilter, RepositoryLocationFilter>.GetFrom(ExtendedParameters).IsVisible(connection.RepositoryIdentifier.Location))
                    {
                    return false;
                    }
                }

            // The connection and the selection are replaced before Refresh, because RefreshAsync
            // reads both.
            this.m_repositoryConnection = connection;
            this.m_selectionControl = null == baseNodes ? null : new AUISelectionControlAdapter(baseNodes);
            this.Refresh();

            // A base node set directly is never a sub-selection. HandleSelectionEvent overwrites
            // this after the call when the event was one.
            IsSubSelection = false;

            // Make sure to send a selection event
            if (m_fireEvent && null != m_selectionControl)
                {
                KeyMultiSelectedEvent e = new KeyMultiSelectedEvent(Session, this, EventHub, connection, m_selectionControl, false, this.ExtendedParameters);
                e.DisplayLabel = this.DisplayLabel;
                e.Trigger(false);
                }

            return true;
            }

        /// <summary>
        /// Sets the nodes and the extended parameters on the control.
        /// </summary>
        /// <param name="connection">The RepositoryConnection of the nodes.</param>
        /// <param name="baseNodes">The base nodes.</param>
        /// <param name="extendedParameters">The extended parameters.</param>
        internal void SetBaseNodesAndEventExtendedParameters (RepositoryConnection connection, IEnumerable<AUIDisplayItem> baseNodes, IExtendedParameters extendedParameters)
            {
            // When event parameters are adopted, they replace the control's own parameters
            // entirely. A sub-selection provider gets a copy so it can tag the copy with its own
            // selection source without changing the event's object.
            if (this.UseEventExtendedParameters)
                {
                this.m_extendedParameters = extendedParameters;

                if (IsSubSelectionProvider)
                    {
                    m_extendedParameters = (null == extendedParameters) ?
                                                    Bentley.Collections.ExtendedParameters.Create() : Bentley.Collections.ExtendedParameters.Create(extendedParameters);
                    NamedValueAccessor<AUISelectionSource, AUISelectionSource>.SetIn(m_extendedParameters, new AUISelectionSource(SubSelectionProviderId, true));
                    }
                }

            // we want the standard processing only if the extended parameters are not to be parsed
            if (!this.SetBaseNodes(connection, baseNodes))
                {
                Refresh();
                }
            }

        /// <summary>
        /// Gets the ECInstance from the item found in the content control with a matching name.
        /// </summary>
        /// <param name="itemName">Name of the item.</param>
        /// <returns>The ECInstance.</returns>
        public ECTypedKey GetItem(string itemName)
            {
            return GetItem(itemName, m_contentPanel);
            }

        /// <summary>
        /// Clears all the list view controls.
        /// </summary>
        public void Clear()
            {
            ClearAndDisposeControls();
            m_activeObjects.Clear();

            // A fresh detached panel replaces the disposed one, so later searches walk an empty
            // tree instead of null.
            this.m_contentPanel = new Panel();
            }

        /// <summary>
        /// Gets the active tab within a TabControl identified by the contentGroupName.
        /// </summary>
        /// <param name="contentGroupName">The ContentGroup Name of the Content Group to be retrieved.</param>
        /// <returns>The tab name of the selected tab within the ContentGroup identified by name, otherwise null if nothing is found.</returns>
        public string GetSelectedTab(string contentGroupName)
            {
            if (String.IsNullOrEmpty(contentGroupName))
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new System.ArgumentNullException("contentGroupName"));
                }

            // Finds the tab control by the group name, which TabContentPanel copies from the
            // parent panel.
            TabControl tabControl = FindControlByTypeAndName(this, contentGroupName, typeof(TabControl)) as TabControl;
            if (tabControl != null)
                return tabControl.SelectedTab.Name;

            return null;
            }

        /// <summary>
        /// Sets the active tab within a TabControl identified by the contentGroupName.
        /// </summary>
        /// <param name="contentGroupName">The Content Group Name of the Content Group to be selected.</param>
        /// <param name="tabPageName">The name of the tab to be selected.</param>
        public void SetSelectedTab(string contentGroupName, string tabPageName)
            {
            if (String.IsNullOrEmpty(contentGroupName))
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new System.ArgumentNullException("contentGroupName"));
                }

            if (String.IsNullOrEmpty(tabPageName))
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new System.ArgumentNullException("tabPageName"));
                }

            TabControl tabControl = FindControlByTypeAndName(this, contentGroupName, typeof(TabControl)) as TabControl;
            if (tabControl != null && tabControl.TabPages.ContainsKey(tabPageName))
                {
                tabControl.SelectedTab = tabControl.TabPages[tabPageName];
                // The last tab name is stored only when it differs, so GetSelectedTab returns the
                // most recent selection.
                if (!tabPageName.Equals(m_lastSelectedTabPage))
                    {
                    m_lastSelectedTabPage = tabPageName;
                    }
                }
            }

        /// <summary>
        /// Gets the active tab within a TabControl
        /// </summary>
        /// <returns>The tab name of the selected tab.</returns>
        public string GetSelectedTab()
            {
            return m_lastSelectedTabPage;
            }

        /// <summary>
        /// Gets a control identified by the contentGroupName and controlType specified, within the Content Control.
        /// </summary>
        /// <param name="contentGroupName">The Content Group Name of the Content Group to be retrieved.</param>
        /// <param name="controlType">The .NET Type of the Control to be retrieved.</param>
        /// <returns>The control with the name and type specified, otherwise null.</returns>
        public Control GetControl(string contentGroupName, Type controlType)
            {
            if (String.IsNullOrEmpty(contentGroupName))
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new System.ArgumentNullException("contentGroupName"));
                }

            if (null == controlType)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new System.ArgumentNullException("controlType"));
                }

            return FindControlByTypeAndName(this, contentGroupName, controlType);
            }

        #region Public Static Methods
        /// <summary>
        /// Iterates through the controls collection (Preorder Traversal) for a parent Control until a control with the name is found.
        /// </summary>
        /// <param name="parent">The parent control.</param>
        /// <param name="name">The name of the control to find.</param>
        /// <returns>The control.</returns>
        public static Control FindControlByName(Control parent, string name)
            {
            if (null == parent)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new System.ArgumentNullException("parent"));
                }

            if (String.IsNullOrEmpty(name))
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new System.ArgumentNullException("name"));
                }

            if (parent.Name == name)
                {
                return parent;
                }

            // Direct children are checked before any grandchildren, so a shallower match wins over
            // a deeper one in an earlier branch.
            foreach (Control control in parent.Controls)
                {
                if (control.Name == name)
                    {
                    return control;
                    }
                }

            foreach (Control control in parent.Controls)
                {
                Control returnControl = FindControlByName(control, name);
                if (null != returnControl)
                    {
                    return returnControl;
                    }
                }

            return null;
            }

        /// <summary>
        /// Iterates through the controls collection (Preorder Traversal) for a parent Control.
        /// </summary>
        /// <param name="parent">The parent control.</param>
        /// <param name="controlType">The type of control to find.</param>
        /// <returns>The control.</returns>
        public static Control FindControlByType(Control parent, Type controlType)
            {
            if (null == parent)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new System.ArgumentNullException("parent"));
                }

            if (null == controlType)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new System.ArgumentNullException("controlType"));
                }

            // Exact type match only. Derived types are not found.
            if (parent.GetType() == controlType)
                {
                return parent;
                }

            foreach (Control control in parent.Controls)
                {
                if (control.GetType() == controlType)
                    {
                    return control;
                    }
                }

            foreach (Control control in parent.Controls)
                {
                Control returnControl = FindControlByType(control, controlType);
                if (null != returnControl)
                    {
                    return returnControl;
                    }
                }

            return null;
            }
        #endregion // Public Static Methods
        #endregion

        #region Overridden Methods

        /// <summary>
        /// Refreshes the control, triggers a re-query of the base node.
        /// </summary>
        public override void Refresh()
            {
            // While SuppressRefreshCalls is set, every refresh request is dropped, not deferred.
            if (this.SuppressRefreshCalls)
                return;

            // Refresh can be reached from event callbacks on other threads. Invoke blocks until
            // the UI thread has rebuilt the content.
            if (this.InvokeRequired)
                {
                Action action = new Action(RefreshAsync);
                Invoke(action);
                }
            else
                {
                RefreshAsync();
                }
            }

        /// <summary>
        /// Handles the OnVisibleChanged event
        /// </summary>
        /// <param name="e">The event args passed to the event</param>
        protected override void OnVisibleChanged (EventArgs e)
            {
            base.OnVisibleChanged(e);
            // Runs the refresh that was deferred while hidden. Events are muted so that becoming
            // visible does not broadcast a selection.
            if (Visible && m_contentControlRequiresRefresh)
                {
                bool fireEvent = m_fireEvent;

                try
                    {
                    m_fireEvent = false;
                    Refresh();
                    }
                finally
                    {
                    m_fireEvent = fireEvent;
                    }
                }
            }

        /// <summary>
        /// Dispose of resources.
        /// </summary>
        /// <param name="disposing">If true, dispose of any managed resources.</param>
        protected override void Dispose(bool disposing)
            {
            // Hooks and the selection provider are removed before the child controls are disposed,
            // so no event reaches a half-disposed control.
            if (disposing)
                {
                // Unregister Event Hook interface
                EventHookManager.UnregisterEventHook(this);
                EventHookManager.UnregisterDelayedEventHook(this);

                SelectionManager.Instance().UnregisterSelectionProvider(this, this.EventHub);
                if (components != null)
                    {
                    components.Dispose();
                    }

                ClearAndDisposeControls();
                }

            base.Dispose(disposing);
            }
        #endregion

        #region Private Methods

        /// <summary>
        /// Does the actual rebuild. It must run on the UI thread; Refresh marshals it there. While
        /// the control is hidden, work is deferred through a flag that OnVisibleChanged checks.
        /// Search nodes without the custom-node marker are still rebuilt while hidden.
        /// </summary>
        private void RefreshAsync()
            {
            if (!Visible && !(BaseNode is SearchNavNode && !BaseNode.ExtendedData.ContainsKey (CONFIGECPLUGIN_CUSTOMNODES)))
                {
                m_contentControlRequiresRefresh = true;
                return;
                }

            m_contentControlRequiresRefresh = false;

            // Tells DisplayContentGroup not to hide and show each panel during a full rebuild,
            // because the whole new panel is not yet attached.
            m_refreshing = true;

            Cursor savedCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            try
                {
                // Cached selection items belong to the controls about to be disposed, so they are
                // dropped before rebuilding.
                m_activeObjects.Clear();

                Bentley.EC.Presentation.View.ViewService viewService = Bentley.EC.Presentation.View.ViewServiceFactory.GetService();
                ECView view;

                // With no connection and no selection, the root view is shown, or an empty view
                // when root nodes are hidden. An empty view has no groups and produces the "no
                // content" label.
                if (null == BaseNodeRepositoryConnection && null == m_selectionControl)
                    {
                    if (m_hideRootNodes)
                        {
                        view = new ECView();
                        }
                    else
                        {
                        view = viewService.GetRootView(Session, null/*file filters*/, PreferredDisplayType, ExtendedParameters);
                        }
                    }
                else
                    {
                    view = viewService.GetView(BaseNodeRepositoryConnection, m_selectionControl, null/*file filters*/, PreferredDisplayType, ExtendedParameters);
                    }

                PreViewDisplayEvent e = new PreViewDisplayEvent(Session, this, EventHub, (null == BaseNode) ? null : GetRepository(BaseNode), view);
                e.Trigger(false);

                //Check for a user setting not to refresh content groups regardless of base node.
                bool retainViewStateOverrideRequired = RetainPreviousViewState && AreEqual(m_view, view);

                // m_view must be updated before the refresh event fires, because panels look up
                // their group in GetView().
                m_view = view;

                if (retainViewStateOverrideRequired)
                    {
                    TriggerRefreshEvent();
                    }
                else
                    {
                    // Focus is checked before the old panel is disposed, so focus can be returned
                    // to the new panel afterwards.
                    bool hasFocus = (m_contentPanel != null) ? m_contentPanel.ContainsFocus : false;

                    // create the new content panel offline
                    Panel contentPanel = new Panel();
                    contentPanel.Dock = DockStyle.Fill;
                    contentPanel.Size = this.Size;

                    //Setup the content in the content panel
                    DisplayContentGroups(m_selectionControl, contentPanel, null, view.ContentGroups, string.Empty);

                    //Add the new content panel and dispose the old content panel
                    try
                        {
                        // turn off control redraw (prevents the flashing)
                        User32.SendMessage(this.Handle, WM_SETREDRAW, 0, IntPtr.Zero);

                        ClearAndDisposeControls();
                        this.m_contentPanel = contentPanel;
                        this.Controls.Add(m_contentPanel);
                        }
                    finally
                        {
                        // turn on control redraw
                        User32.SendMessage(this.Handle, WM_SETREDRAW, 1, IntPtr.Zero);
                        }

                    // redraw the control contents
                    this.Invalidate(true);
                    this.Update();

                    //Take the focus back from the parent panel if necessary
                    if (hasFocus)
                        {
                        m_contentPanel.Focus();
                        }
                    }

                // save off the content data model
                m_view = view;
                }
            catch (Exception ex)
                {
                // Any failure while building the view is shown to the user instead of propagating
                // out of Refresh.
                RightToLeftAwareMessageBox.Show(ex.Message, LocalizedStrings.ErrorBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            finally
                {
                // The cursor and the refreshing flag are restored on every path, including errors.
                Cursor.Current = savedCursor;
                m_refreshing = false;
                }
            }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
            {
            ResourceManager resources = new ResourceManager(typeof(ContentControl));
            this.SuspendLayout();
            // 
            // ContentControl
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = (bool) resources.GetObject("$this.AutoScroll");
            this.AutoScrollMargin = (System.Drawing.Size) resources.GetObject("$this.AutoScrollMargin");
            this.AutoScrollMinSize = (System.Drawing.Size) resources.GetObject("$this.AutoScrollMinSize");
            this.BackgroundImage = (System.Drawing.Image) resources.GetObject("$this.BackgroundImage");
            this.Enabled = (bool) resources.GetObject("$this.Enabled");
            this.Font = UI.Controls.WinForms.ControlDefaults.Font;
            this.ImeMode = (System.Windows.Forms.ImeMode) resources.GetObject("$this.ImeMode");
            this.Location = (System.Drawing.Point) resources.GetObject("$this.Location");
            this.Name = "ContentControl";
            this.RightToLeft = (System.Windows.Forms.RightToLeft) resources.GetObject("$this.RightToLeft");
            this.Size = (System.Drawing.Size) resources.GetObject("$this.Size");
            this.ResumeLayout(false);
            }

        /// <summary>
        /// Displays contents for child content groups.
        /// </summary>
        /// <param name="selectionControl">The selection control.</param>
        /// <param name="contentPanel">The parent content panel.</param>
        /// <param name="displayType">Type of the display.</param>
        /// <param name="childGroups">The child groups.</param>
        /// <param name="moniker">The moniker.</param>
        private void DisplayContentGroups(IAUISelectionControl selectionControl, Panel contentPanel, string displayType, List<ContentGroup> childGroups, string moniker)
            {
            if (childGroups == null || childGroups.Count == 0)
                {
                Label label = new Label();
                label.Dock = DockStyle.Fill;
                label.TextAlign = ContentAlignment.MiddleCenter;
                label.Text = LocalizedStrings.NoContentAvailableToDisplay;
                contentPanel.Controls.Add(label);
                return;
                }

            // A null display type means vertical flow. "Tabs" gets a tab panel, and any other type
            // falls back to a combo box that selects one group at a time.
            if ("VerticalFlow" == displayType || "HorizontalFlow" == displayType || null == displayType)
                {
                /* Add vertical flow */
                bool isVertical = (null == displayType || "VerticalFlow" == displayType) ? true : false;
                // A vertical flow stacks groups top to bottom, which needs a horizontal splitter
                // bar, so the orientation names are inverted.
                Orientation orientation = isVertical ? Orientation.Horizontal : Orientation.Vertical;

                // Make the first splitter separate first panel from the rest of the panels.
                SplitContainer splitter = CreateSplitter(contentPanel, orientation);
                // The first splitter starts at half the parent. The parent must already be sized
                // for this to be meaningful, which is why RefreshAsync sizes the new panel first.
                splitter.SplitterDistance = isVertical ? contentPanel.Height / 2 : contentPanel.Width / 2;

                for (int i = 0; i < childGroups.Count; i++)
                    {
                    Panel childPanel = new Panel();
                    childPanel.Name = childGroups[i].Name;
                    childPanel.BorderStyle = this.PanelBorderStyle;
                    childPanel.Dock = DockStyle.Fill;
                    childPanel.Height = (childGroups.Count > 1 && isVertical) ? contentPanel.Height / 2 : contentPanel.Height;
                    childPanel.Width = (childGroups.Count == 1 || isVertical) ? contentPanel.Width : contentPanel.Width / 2;

                    DisplayContentGroup(selectionControl, childPanel, childGroups[i], moniker);

                    /* Drop each contentGroup into a splitter panel.
                     * The second splitter divides the panel into two.
                     * Place a new splitter in the second panel of the first splitter and
                     * divide it in half, continuing through until we run out of panels.*/
                    if (i == 0)
                        {
                        splitter.Panel1.Controls.Add(childPanel);
                        }
                    else if (i == 1)
                        {
                        splitter.Panel2.Controls.Add(childPanel);
                        }
                    else
                        {
                        SplitContainer newSplitter = CreateSplitter(contentPanel, orientation);
                        newSplitter.Panel1.Controls.Add(splitter);
                        newSplitter.Panel2.Controls.Add(childPanel);
                        newSplitter.SplitterDistance = (isVertical ? newSplitter.Height : newSplitter.Width) * 2/3;
                        splitter.SplitterDistance = (isVertical ? splitter.Height : splitter.Width) * 1/2;
                        splitter = newSplitter;
                        }

                    // This helps us block any horizontal or vertical splits from recieving
                    // any resizes (ex. when the window resizes).  This remembers how busy your
                    // content control screen is.
                    splitter.FixedPanel = FixedPanel.Panel1;
                    }

                /* We don't need extra panels that are empty, so hide them to prevent a thick splitter bar */
                if (splitter.Panel2.Controls.Count == 0)
                    {
                    splitter.Panel2Collapsed = true;
                    }
                contentPanel.Controls.Add(splitter);
                }
            else if ("Tabs" == displayType)
                {
                contentPanel.Controls.Add(new TabContentPanel(contentPanel, childGroups, selectionControl, moniker, this));
                }
            else
                {
                ComboBox comboBox = new ComboBox();
                comboBox.Width = contentPanel.Width - 20;
                comboBox.Location = new System.Drawing.Point(10, 10);
                comboBox.SelectedValueChanged += new EventHandler(comboGroup_SelectedValueChanged);
                comboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                contentPanel.Controls.Add(comboBox);

                Panel childPanel = new Panel();
                childPanel.Width = contentPanel.Width - 20;
                childPanel.Height = contentPanel.Height - 40;
                childPanel.Location = new System.Drawing.Point(10, 30);
                childPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                contentPanel.Controls.Add(childPanel);

                for (int i = 0; i < childGroups.Count; i++)
                    {
                    comboBox.Items.Add(new ContentGroupItem(childGroups[i], childPanel, selectionControl, moniker));
                    }

                // Selecting the first entry raises SelectedValueChanged, which draws that group in
                // the shared child panel.
                if (childGroups.Count > 0)
                    comboBox.SelectedIndex = 0;
                }
            }

        private void comboGroup_SelectedValueChanged(object sender, EventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            ContentGroupItem subGroup = combo.SelectedItem as ContentGroupItem;

            // Disposing a control removes it from its parent's collection, so the loop always
            // disposes index 0 until the panel is empty.
            if (subGroup.Panel.Controls.Count > 0)
            {
                while(subGroup.Panel.Controls.Count > 0)
                {
                    subGroup.Panel.Controls[0].Dispose();
                }
            }

            DisplayContentGroup(subGroup.SelectionControl, subGroup.Panel, subGroup.ContentGroup, subGroup.Moniker);
        }

        /// <summary>
        /// Displays the content for the given content group
        /// </summary>
        /// <param name="selectionControl">The selection control.</param>
        /// <param name="contentPanel">Panel to add content for the content group</param>
        /// <param name="group">field group to display</param>
        public void DisplayContentGroup(IAUISelectionControl selectionControl, Panel contentPanel, ContentGroup group)
            {
            DisplayContentGroup(selectionControl, contentPanel, group, string.Empty);
            }

        /// <summary>
        /// Displays the content group.
        /// </summary>
        /// <param name="selectionControl">The selection control.</param>
        /// <param name="panel">The panel.</param>
        /// <param name="group">The group.</param>
        /// <param name="moniker">The moniker.</param>
        private void DisplayContentGroup(IAUISelectionControl selectionControl, Panel panel, ContentGroup group, string moniker)
            {
            // Hide the panel while its content is built.
            bool isVisible = false;
            // A single panel being redrawn outside a full refresh is hidden while it rebuilds, to
            // avoid partial painting. During RefreshAsync, the detached tree does not need this.
            if (!m_refreshing && null != panel)
                {
                // The assignment inside the condition records the visibility before it is cleared,
                // so it can be restored below.
                if (isVisible = panel.Visible)
                    {
                    panel.Visible = false;
                    }
                }

            // Add node to chain.
            if (group.ContentGroups != null && group.ContentGroups.Count > 0)
                {
                // Create the name list ipath
                moniker = AddGroupToMoniker(group.Name, moniker);

                //Check for sub content groups, if empty default to defined content group
                DisplayContentGroups(selectionControl, panel, group.DisplayType, group.ContentGroups, moniker);
                if (isVisible)
                    {
                    panel.Visible = isVisible;
                    }
                return;
                }

            if ("FlexibleList" == group.DisplayType)
                {
                DisplayFlexibleListContentGroup(selectionControl, panel, group, moniker);
                }
            else if ("FlexibleGrid" == group.DisplayType)
                {
                DisplayFlexibleGridContentGroup (selectionControl, panel, group, moniker);
                }
            else if ("PropertyPane" == group.DisplayType)
                {
                DisplayPropertyPaneContentGroup(selectionControl, panel, group, false, moniker);
                }
            else if ("Propertypane_For_ComposedInstances" == group.DisplayType)
                {
                DisplayPropertyPaneContentGroup(selectionControl, panel, group, true, moniker);
                }
            else if ("Image" == group.DisplayType)
                {
                DisplayImageContentGroup(selectionControl, panel, group, moniker);
                }
            else if ("WebBrowser" == group.DisplayType)
                {
                DisplayWebBrowserContentGroup(selectionControl, panel, group, moniker);
                }
            else if (null != s_renderers && s_renderers.Count > 0)
                {
                DisplayCustomContentGroup(selectionControl, panel, group, moniker);
                }

            // nothing is displayed so we have to display the no content panel
            if (0 == panel.Controls.Count)
                {
                panel.Controls.Add(new NoContentPanel(panel, AddGroupToMoniker(group.Name, moniker), selectionControl, this));
                }

            //Restore the visibility of the panel that contains the content group
            if (isVisible)
                {
                panel.Visible = isVisible;
                }
            }

        private void DisplayCustomContentGroup (IAUISelectionControl selectionControl, Panel contentPanel, ContentGroup group, string moniker)
            {
            if (null == s_renderers || 1 > s_renderers.Count)
                {
                return;
                }

            foreach (IContentGroupRenderer contentGroupRenderer in s_renderers)
                {
                foreach (string displayType in contentGroupRenderer.DisplayTypes)
                    {
                    if (displayType == group.DisplayType)
                        {
                        contentPanel.Controls.Add(new CustomContentPanel(contentPanel, contentGroupRenderer, group, selectionControl, AddGroupToMoniker(group.Name, moniker), this));
                        return;
                        }
                    }
                }
            }


        /// <summary>
        /// Displays flexible list content group in a given panel.
        /// </summary>
        /// <param name="selectionControl">The selection control.</param>
        /// <param name="panel">The panel.</param>
        /// <param name="group">The group.</param>
        /// <param name="groupName">Name of the group.</param>
        private void DisplayFlexibleListContentGroup(IAUISelectionControl selectionControl, Panel panel, ContentGroup group, string groupName)
            {
            ContentModelAdapter modelAdapter;

            // Without a base connection the adapter queries by session, which is the root-level
            // case. Otherwise it queries the selected nodes' repository.
            if (null == BaseNodeRepositoryConnection)
                {
                modelAdapter = new ContentServiceContentModelAdapter(group, Session, PAGESIZE, ExtendedParameters);
                }
            else
                {
                modelAdapter = new ContentServiceContentModelAdapter(group, GetRepository(selectionControl), selectionControl, PAGESIZE, ExtendedParameters);
                }

            if (null != BeforeControlCreate)
                BeforeControlCreate (this,
                                     new ContentControlEventArgs (group,
                                                                  selectionControl,
                                                                  null));

            // Create the list view
            ListViewEx listView = new Bentley.UI.Controls.WinForms.ListViewEx();
            listView.Name = "m_listView";
            listView.View = m_listView;
            listView.Dock = DockStyle.Fill;

            // The list is populated through the observer. The model is paged 100 rows at a time.
            ContentModelObserverList observer = ContentModelObserverList.Observe(modelAdapter, listView, FileFilter);
            observer.RetainPreviousFields = this.RetainPreviousViewState;
            observer.DisableExportFunctionality = this.DisableExportFunctionality;
            observer.AllowProviderSorting = AllowProviderSorting;
            observer.IsReadOnly = this.ReadOnly;

            // Register the event handlers with the list
            listView.AllowDrop = true;
            listView.ItemDrag += new ItemDragEventHandler(list_ItemDrag);
            listView.DragOver += new DragEventHandler(list_DragOver);
            listView.DragDrop += new DragEventHandler(list_DragDrop);
            listView.DragEnter += new DragEventHandler(list_DragEnter);
            listView.DragLeave += new EventHandler(list_DragLeave);
            listView.GiveFeedback += new GiveFeedbackEventHandler(list_GiveFeedback);
            listView.QueryContinueDrag += new QueryContinueDragEventHandler(list_QueryContinueDrag);
            listView.DoubleClick += new System.EventHandler(list_DoubleClick);
            listView.KeyUp += new System.Windows.Forms.KeyEventHandler(list_KeyUp);
            listView.SelectedIndexChanged += new EventHandler(list_SelectedIndexChanged);
            // Handlers are removed again in ListDisposed, so a disposed list keeps no references
            // to this control.
            listView.Disposed += ListDisposed;

            // Virtual-mode lists report range selections through a separate event, which is sent
            // to the same handler.
            listView.VirtualItemsSelectionRangeChanged += new ListViewVirtualItemsSelectionRangeChangedEventHandler(list_SelectedIndexChanged);

            ContentModelControllerList content = ContentModelControllerList.Control(observer, false);
            content.AllowFilterByClass = AllowFilterByClass;

            ContentPanel contentPanel = new ListGridContentPanel(panel, observer, AddGroupToMoniker (group.Name, groupName), selectionControl, group, this);
            contentPanel.Content.Controls.Add(listView);

            panel.Controls.Add(contentPanel);

            if (null != ContentModelControllerCreated)
                ContentModelControllerCreated (this, new ContentModelControllerEventArgs (group.Name, content));

            if (null != AfterControlCreate)
                AfterControlCreate (this, new ContentControlEventArgs (group, selectionControl, listView));
            }

        void ListDisposed (object sender, EventArgs e)
            {
            ListViewEx listView = sender as ListViewEx;
            if (null == listView)
                return;

            listView.ItemDrag -= new ItemDragEventHandler(list_ItemDrag);
            listView.DragOver -= new DragEventHandler(list_DragOver);
            listView.DragDrop -= new DragEventHandler(list_DragDrop);
            listView.DragEnter -= new DragEventHandler(list_DragEnter);
            listView.DragLeave -= new EventHandler(list_DragLeave);
            listView.GiveFeedback -= new GiveFeedbackEventHandler(list_GiveFeedback);
            listView.QueryContinueDrag -= new QueryContinueDragEventHandler(list_QueryContinueDrag);
            listView.DoubleClick -= new System.EventHandler(list_DoubleClick);
            listView.SelectedIndexChanged -= new EventHandler(list_SelectedIndexChanged);
            listView.KeyUp -= new System.Windows.Forms.KeyEventHandler(list_KeyUp);
            listView.Disposed -= ListDisposed;

            listView.VirtualItemsSelectionRangeChanged -= new ListViewVirtualItemsSelectionRangeChangedEventHandler(list_SelectedIndexChanged);
            }

        #region ListView / Grid UI Events
        /// <summary>
        /// Drags items out of the list view.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event args.</param>
        private void list_ItemDrag(object sender, ItemDragEventArgs e)
            {
            // Only the node itself is put in the drag data; the two tables built here are not
            // passed to DoDragDrop.
            Hashtable ht = new Hashtable(1);
            Hashtable connection = new Hashtable(1);
            if (e.Button == MouseButtons.Left)
                {
                //check for navigation node
                ListViewItem item = (ListViewItem)e.Item;
                if (item != null && null != item.Tag && item.Tag is Bentley.EC.Presentation.Navigation.NavNode)
                    {
                    ht.Add("DragEvent", e);
                    connection.Add("RepositoryConnection", this.m_repositoryConnection);
                    DataObject obj = new DataObject((Bentley.EC.Presentation.Navigation.NavNode)item.Tag);
                    DoDragDrop(obj, DragDropEffects.Copy | DragDropEffects.Move);
                    }
                }
            }

        /// <summary>
        /// Occurs when an item is dropped into the list view.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event args.</param>
        private void list_DragDrop(object sender, DragEventArgs e)
            {
            // Drop handling is delegated to the shared executor with this control's connection.
            Hashtable connection = new Hashtable(1);
            connection.Add("RepositoryConnection", this.m_repositoryConnection);
            AUIDragNDropExecutor executor = AUIDragNDropExecutor.GetInstance();
            executor.DragDrop(Session, connection, e);
            }

        /// <summary>
        /// Occurs when an item is dragged into the list view.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event args.</param>
        private void list_DragEnter(object sender, DragEventArgs e)
            {
            Hashtable connection = new Hashtable(1);
            connection.Add("RepositoryConnection", this.m_repositoryConnection);
            AUIDragNDropExecutor executor = AUIDragNDropExecutor.GetInstance();
            executor.DragEnter(Session, connection, e);
            }

        /// <summary>
        /// Occurs when the cursor leaves the list view during a drag and drop operation.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event args.</param>
        private void list_DragLeave(object sender, EventArgs e)
            {
            Hashtable connection = new Hashtable(1);
            connection.Add("RepositoryConnection", this.m_repositoryConnection);
            AUIDragNDropExecutor executor = AUIDragNDropExecutor.GetInstance();
            executor.DragLeave(Session, connection, e);
            }

        /// <summary>
        /// Occurs when the item being dragged crosses the boundary of the list view.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event args.</param>
        private void list_DragOver(object sender, DragEventArgs e)
            {
            Hashtable connection = new Hashtable(1);
            connection.Add("RepositoryConnection", this.m_repositoryConnection);
            AUIDragNDropExecutor executor = AUIDragNDropExecutor.GetInstance();
            executor.DragOver(Session, connection, e);
            }

        /// <summary>
        /// Occurs during a drag-and-drop operation and enables a data source to provide custom mouse cursors.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event args.</param>
        private void list_GiveFeedback(object sender, GiveFeedbackEventArgs e)
            {
            Hashtable connection = new Hashtable(1);
            connection.Add("RepositoryConnection", this.m_repositoryConnection);
            AUIDragNDropExecutor executor = AUIDragNDropExecutor.GetInstance();
            executor.GiveFeedback(Session, connection, e);
            }

        /// <summary>
        /// Occurs during a drag operation.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event args.</param>
        private void list_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
            {
            Hashtable connection = new Hashtable(1);
            connection.Add("RepositoryConnection", this.m_repositoryConnection);
            AUIDragNDropExecutor executor = AUIDragNDropExecutor.GetInstance();
            executor.QueryContinueDrag(Session, connection, e);
            }

        /// <summary>
        /// Occurs when the selected items change in the list view.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event args.</param>
        private void listView_ItemChange(object sender, EventArgs e)
            {
            m_activeObjects.Clear();

            // Only the items of a visible, live list are taken. A hidden or disposing list leaves
            // the cached selection empty.
            ListView listView = sender as ListView;
            if (null != listView && !listView.Disposing && listView.Visible)
                {
                for (int i = 0; i < listView.SelectedIndices.Count; i++)
                    {
                    m_activeObjects.Add(listView.Items[listView.SelectedIndices[i]]);
                    }
                }

            //we publish the selection event because we are an active selection provider
            if (listView.SelectedIndices.Count > 0 && m_fireEvent && null != SelectedKey)
                {
                RepositoryConnection repository = GetRepository(SelectedNode);

                KeySelectedEvent selectionEvent = new KeySelectedEvent(Session, this, EventHub, repository, SelectedKey, SelectedNode as AUIDisplayItem);
                selectionEvent.Trigger(false);
                }
            }

        /// <summary>
        /// Occurs when an item is selected.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event args.</param>
        private void listView_ItemActivate(object sender, EventArgs e)
            {
            ListView listView = sender as ListView;
            if (null != listView && !listView.Disposing && listView.Visible)
                {
                if (listView.SelectedIndices.Count == 0)
                    {
                    return;
                    }

                Bentley.EC.Presentation.Navigation.NavNode navNode = SelectedNode;
                // Activating a non-file-backed node navigates into it. A file-backed node is
                // published as a selection instead.
                if (true == m_bAllowNavigation && null != navNode)
                    {
                    if (false == navNode.IsFileBacked)
                        {
                        SetBaseNode(GetRepository(navNode), navNode);
                        }
                    else
                        {
                        //we publish the selection event because we are an active selection provider
                        if (m_fireEvent)
                            {
                            KeyMultiSelectedEvent selectionEvent = new KeyMultiSelectedEvent(Session,
                                                                                             this,
                                                                                             EventHub,
                                                                                             GetRepository(navNode),
                                                                                             new AUISelectionControlAdapter(new AUIDisplayItem[] { navNode }),
                                                                                             IsSubSelectionProvider,
                                                                                             ExtendedParameters);
                            selectionEvent.DisplayLabel = DisplayLabel;
                            selectionEvent.Trigger(false);
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Occurs when an item is double clicked.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event args.</param>
        private void list_DoubleClick(object sender, EventArgs e)
            {
            ListView listView = sender as ListView;
            if (null != listView && !listView.Disposing && listView.Visible)
                {
                if (listView.SelectedIndices.Count == 0)
                    {
                    return;
                    }

                Bentley.EC.Presentation.Navigation.NavNode navNode = SelectedNode;
                // A double-click navigates into non-file-backed nodes. File-backed nodes are
                // announced as a selection so other controls can open them.
                if (m_bAllowNavigation && null != navNode)
                    {
                    if (!navNode.IsFileBacked)
                        {
                        SetBaseNode(GetRepository(navNode), navNode);
                        }
                    else
                        {
                        //we publish the selection event because we are an active selection provider
                        if (m_fireEvent)
                            {
                            KeyMultiSelectedEvent selectionEvent = new KeyMultiSelectedEvent(Session,
                                                                                             this,
                                                                                             EventHub,
                                                                                             GetRepository(navNode),
                                                                                             new AUISelectionControlAdapter(new AUIDisplayItem[] { navNode }),
                                                                                             IsSubSelectionProvider,
                                                                                             this.ExtendedParameters);
                            selectionEvent.DisplayLabel = DisplayLabel;
                            selectionEvent.Trigger(false);
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Occurs when a key is released on the list view.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event args.</param>
        void list_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
            {
            // Return behaves like a double-click on the selected item.
            if (System.Windows.Forms.Keys.Return == e.KeyData)
                {
                list_DoubleClick(sender, new EventArgs());
                }
            }

        /// <summary>
        /// Occurs when the selected index changes on the list view.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event args.</param>
        private void list_SelectedIndexChanged(object sender, EventArgs e)
            {
            m_activeObjects.Clear();

            ListView listView = sender as ListView;
            if (null != listView && !listView.Disposing && listView.Visible)
                {
                // The selection is cached in m_activeObjects, which the Selected* properties read.
                ListView.SelectedIndexCollection indexCollection = listView.SelectedIndices;
                foreach (int idx in indexCollection)
                    {
                    m_activeObjects.Add(listView.Items[idx]);
                    }
                }

            //we publish the selection event because we are an active selection provider
            if (listView.SelectedIndices.Count > 0 && m_fireEvent && null != SelectedKey)
                {
                RepositoryConnection repository = GetRepository(SelectedNode);

                KeySelectedEvent selectionEvent = new KeySelectedEvent(Session, this, EventHub, repository, SelectedKey, SelectedNode as AUIDisplayItem);
                selectionEvent.Trigger(false);
                }
            }
        #endregion ListView / Grid UI Events

        /// <summary>
        /// Displays content of the group in the flexible grid view.
        /// </summary>
        /// <param name="selectionControl">The selection control.</param>
        /// <param name="panel">The parent panel.</param>
        /// <param name="group">The group for the panel.</param>
        /// <param name="groupName">Name of the group.</param>
        private void DisplayFlexibleGridContentGroup(IAUISelectionControl selectionControl, Panel panel, ContentGroup group, string groupName)
            {
            ContentModelAdapter modelAdapter;
            if (null == BaseNodeRepositoryConnection)
                modelAdapter = new ContentServiceContentModelAdapter(group, Session, PAGESIZE, ExtendedParameters);
            else
                modelAdapter = new ContentServiceContentModelAdapter(group, GetRepository(selectionControl), selectionControl, PAGESIZE, ExtendedParameters);

            EventHandler<CancelEventArgs> validatingEvent = null;
            EventHandler<MemoryValidatedEventArgs> validatedEvent = null;
            ContentModelControllerCreatingEventArgs eventArgs = null;
            // Validation handlers come from the creating event's subscribers and are handed to the
            // grid observer. Without subscribers, none are passed.
            if (null != ContentModelControllerCreating)
                {
                // Get the validation events
                eventArgs = new ContentModelControllerCreatingEventArgs(group.Name);
                ContentModelControllerCreating(this, eventArgs);

                validatingEvent = eventArgs.MemoryValidating;
                validatedEvent = eventArgs.MemoryValidated;
                }

            if (null != BeforeControlCreate)
                BeforeControlCreate(this,
                                     new ContentControlEventArgs (group,
                                                                  selectionControl,
                                                                  null));

            // Create the grid control
            ECGridControl gridControl = new ECGridControl ();

            gridControl.Dock = DockStyle.Fill;
            gridControl.Location = new Point(0, 25);
            gridControl.Name = "flexGridControl";

            ContentModelObserverGrid gridObserver = ContentModelObserverGrid.Observe(modelAdapter,
                                                                                     gridControl,
                                                                                     FileFilter,
                                                                                     validatingEvent,
                                                                                     validatedEvent);
            // An empty grid is discarded, which leaves the panel empty so DisplayContentGroup
            // shows the no-content placeholder.
            if (gridControl.Grid.RowCount == 0)
                {
                gridControl.Dispose();
                return;
                }

            // The grid gets its own copy of the control's parameters, then tagged with this
            // control's selection source. Later changes to the control's parameters do not reach
            // this grid.
            foreach (string key in m_extendedParameters.Keys)
                {
                gridObserver.ExtendedParameters[key] = m_extendedParameters[key];
                }

            NamedValueAccessor<AUISelectionSource, AUISelectionSource>.SetIn(gridObserver.ExtendedParameters, new AUISelectionSource(this.SubSelectionProviderId, true));

            gridObserver.RetainPreviousFields = this.RetainPreviousViewState;
            gridObserver.DisableExportFunctionality = this.DisableExportFunctionality;
            gridObserver.AllowProviderSorting = AllowProviderSorting;
            gridObserver.IsReadOnly = this.ReadOnly;
            // Commit and revert handlers bracket SaveIsInProgress around grid saves.
            gridObserver.ChangeSetPreCommit += OnGridChangeSetPreCommit;
            gridObserver.ChangeSetCommitted += OnGridChangeSetCommitted;
            gridObserver.ChangeSetReverted += OnGridChangeSetReverted;
            gridObserver.RowSelectionChanged += OnGridRowSelectionChanged;

            ContentModelControllerGrid gridController = ContentModelControllerGrid.Control(gridObserver, false);
            gridController.AllowFilterByClass = AllowFilterByClass;

            ContentPanel contentPanel = new ListGridContentPanel(panel, gridObserver, AddGroupToMoniker(group.Name, groupName), selectionControl, group, this);
            contentPanel.Content.Controls.Add(gridControl);
            panel.Controls.Add(contentPanel);
            // Only the most recent grid is remembered. ForceContentUpdate and
            // PanelsContentModelObserver act on the last grid built.
            m_gridPanel = contentPanel;

            if (null != this.ContentModelControllerCreated)
                ContentModelControllerCreated (this, new ContentModelControllerEventArgs (group.Name, gridController));

            if (null != AfterControlCreate)
                AfterControlCreate (this, new ContentControlEventArgs (group, selectionControl, gridControl));
            }
        #region Grid Delegate Implementations
        private void OnGridRowSelectionChanged(object sender, EventArgs e)
            {
            if (!m_fireEvent)
                {
                return;
                }

            ContentModelObserverGrid observer = sender as ContentModelObserverGrid;
            if (null == observer)
                {
                return;
                }

            // we publish the selection event because we are an active selection provider
            ContentServiceElementSelectionControlAdapter selectionControl = new ContentServiceElementSelectionControlAdapter(this.m_repositoryConnection, observer);
            KeyMultiSelectedEvent selectionEvent = new KeyMultiSelectedEvent(Session,
                                                                             this,
                                                                             EventHub,
                                                                             BaseNodeRepositoryConnection,
                                                                             selectionControl,
                                                                             IsSubSelectionProvider,
                                                                             ExtendedParameters);
            selectionEvent.DisplayLabel = DisplayLabel;
            // Uses the Trigger(false) overload, unlike other events here, which use Trigger().
            selectionEvent.Trigger(false);
            }

        private void OnGridChangeSetPreCommit(object sender, System.EventArgs e)
            {
            this.SaveIsInProgress = true;
            }

        private void OnGridChangeSetCommitted(object sender, System.EventArgs e)
            {
            this.SaveIsInProgress = false;
            }

        private void OnGridChangeSetReverted(object sender, System.EventArgs e)
            {
            this.SaveIsInProgress = false;
            }

        #endregion Grid Delegate Implementations

        /// <summary>
        /// Displays content of the group in the property pane.
        /// </summary>
        /// <param name="selectionControl">The selection control.</param>
        /// <param name="contentPanel">The panel.</param>
        /// <param name="contentGroup">The content group.</param>
        /// <param name="resultSetContainsECInstanceLists">Indicates whether the resultset returned from the functional query contains IECInstance or ECInstanceList</param>
        /// <param name="moniker">Name of the field group.</param>
        private void DisplayPropertyPaneContentGroup(IAUISelectionControl selectionControl, Panel contentPanel, ContentGroup contentGroup, bool resultSetContainsECInstanceLists, string moniker)
            {
            ContentPanel panel = new PropertyPaneContentPanel(contentPanel, contentGroup, selectionControl, AddGroupToMoniker(contentGroup.Name, moniker), this, resultSetContainsECInstanceLists);

            // A property pane without content is dropped, so the caller adds the no-content
            // placeholder.
            if (panel.Content.Controls.Count == 0)
                {
                panel.Dispose();
                return;
                }

            contentPanel.Controls.Add(panel);
            }

        /// <summary>
        /// Displays image content group in the panel.
        /// </summary>
        /// <param name="selectionControl">The selection control.</param>
        /// <param name="contentPanel">The panel.</param>
        /// <param name="contentGroup">The content group.</param>
        /// <param name="moniker">The moniker.</param>
        private void DisplayImageContentGroup (IAUISelectionControl selectionControl, Panel contentPanel, ContentGroup contentGroup, string moniker)
            {
            contentPanel.Controls.Add(new ImageContentPanel(contentPanel, contentGroup, selectionControl, moniker, this));
            }

        /// <summary>
        /// Adds an axWebBrowser control to a content panel to display external content.
        /// </summary>
        /// <param name="selectionControl">The selection control.</param>
        /// <param name="contentPanel">The panel.</param>
        /// <param name="contentGroup">The content group.</param>
        /// <param name="moniker">The moniker.</param>
        private void DisplayWebBrowserContentGroup(IAUISelectionControl selectionControl, Panel contentPanel, ContentGroup contentGroup, string moniker)
            {
            contentPanel.Controls.Add(new WebBrowserContentPanel(contentPanel, contentGroup, selectionControl, AddGroupToMoniker(contentGroup.Name, moniker), this));
            }
        #endregion

        /// <summary>
        /// Contains the filter to use for the user properties filter
        /// </summary>
        private UserPropertyFilter UserPropertyFilter
            {
            get
                {
                if (null == m_userPropertyFilter)
                    {
                    // User property preferences are kept under the system temp path.
                    string userPrefsLocation = System.IO.Path.GetTempPath();
                    m_userPropertyFilter = new UserPropertyFilter(new ECSchemaListProvider(this),
                                                                     userPrefsLocation);
                    }
                return m_userPropertyFilter;
                }
            }
        #region Private Static Methods

        /// <summary>
        /// Iterates through the controls collection (Preorder Traversal) for a parent Control until a matching
        /// name and control type is found.
        /// </summary>
        /// <param name="parentControl">The parent control.</param>
        /// <param name="controlName">The name of the control to find.</param>
        /// <param name="controlType">The type of the control to find.</param>
        /// <returns>The control.</returns>
        public Control FindControlByTypeAndName(Control parentControl, string controlName, Type controlType)
            {
            if (String.IsNullOrEmpty(controlName))
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new System.ArgumentNullException("controlName"));
                }

            if (null == controlType)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new System.ArgumentNullException("controlType"));
                }

            // A null parent means this control. Only children are tested, never the parent itself.
            if (null == parentControl)
                {
                parentControl = this;
                }

            // Unlike FindControlByName, a control of the matching type but a different name is
            // skipped, not searched into. Only controls of other types are descended.
            foreach (Control control in parentControl.Controls)
                {
                if (null != controlType && controlType == control.GetType())
                    {
                    if (false == controlName.Equals(control.Name))
                        {
                        continue;
                        }
                    return control;
                    }
                else
                    {
                    Control returnControl = FindControlByTypeAndName(control, controlName, controlType);
                    if (null != returnControl)
                        {
                        return returnControl;
                        }
                    }
                }

            return null;
            }

        /// <summary>
        /// Toggles the visibility of the Content Search Box
        /// </summary>
        private void ShowSearchBox(Control parentControl, bool isVisible)
            {
            if (null == parentControl)
                {
                parentControl = this;
                }

            ContentPanel contentPanel = parentControl as ContentPanel;
            if (null != contentPanel)
                {
                SearchBox searchBox = contentPanel.GetSearchBox();
                if (null != searchBox)
                    {
                    searchBox.Visible = isVisible;
                    }
                }

            foreach (Control control in parentControl.Controls)
                {
                ShowSearchBox(control, isVisible);
                }
            }

        /// <summary>
        /// Returns the moniker with the name appened at the end with '&amp;' delimiter
        /// </summary>
        /// <param name="name">The name of the current field group</param>
        /// <param name="moniker">The current moniker</param>
        /// <returns>the moniker with the appended name</returns>
        static internal string AddGroupToMoniker(string name, string moniker)
            {
            // A null name or moniker yields an empty moniker, not a partial one.
            if (null == name || null == moniker)
                {
                return string.Empty;
                }

            if (moniker.Length == 0)
                {
                return name;
                }

            // "&" separates group names. For example, "A" added to "Root&Tabs" gives
            // "Root&Tabs&A".
            return moniker + "&" + name;
            }

        /// <summary>
        /// Removes this field group name from the moniker
        /// </summary>
        /// <param name="moniker">The moniker</param>
        /// <returns>The new moniker without this field group</returns>
        static internal string RemoveGroupFromMoniker(string moniker)
            {
            // Drops the last name. For example, "Root&Tabs&A" gives "Root&Tabs"; a single name
            // such as "A" gives an empty string.
            int delimIdx = moniker.LastIndexOf('&');
            if (-1 != delimIdx)
                {
                return moniker.Remove(delimIdx);
                }
            else
                {
                return string.Empty;
                }
            }
        #endregion

        /// <summary>
        /// Gets the current ECView without calling Refresh
        /// </summary>
        /// <returns>The current ECView</returns>
        private Bentley.EC.Presentation.View.ECView GetView()
            {
            return m_view;
            }

        /// <summary>
        /// Clears and Disposes the contents of the content control.
        /// </summary>
        private void ClearAndDisposeControls()
            {
            // Disposing while enumerating is possible here only if dispose does not detach
            // controls during the loop. Clear then empties the collection regardless.
            foreach (Control disposeControl in this.Controls)
                {
                disposeControl.Dispose();
                }

            this.Controls.Clear();

            // m_contentPanel is reset because it was one of the disposed controls.
            m_contentPanel = null;
            }

        /// <summary>
        /// Gets the list view items' navnodes
        /// </summary>
        /// <param name="table">table to add the items to</param>
        /// <param name="control">Parent node</param>
        private void GetNavNodeMap(Hashtable table, Control control)
            {
            if (null == control)
                {
                return;
                }

            ListView listView = control as ListView;
            if (listView != null)
                {
                for (int i = 0; i < listView.Items.Count; i++)
                    {
                    if (listView.Items[i].Tag is Bentley.EC.Presentation.Navigation.NavNode)
                        {
                        /* If two nav nodes exist with the same label, we only have the last one */
                        table[listView.Items[i].Text.ToLower()] = listView.Items[i].Tag;
                        }
                    }
                }

            //controls are found in controlCollection class stored in Controls
            if (control.Controls == null)
                {
                return;
                }

            foreach (Control nextControl in control.Controls)
                {
                GetNavNodeMap(table, nextControl);
                }
            }

        /// <summary>
        /// Change the view on every list view in the hieararchy.
        /// </summary>
        /// <param name="view">The new view.</param>
        /// <param name="control">The parent control.</param>
        private void SetListView(System.Windows.Forms.View view, Control control)
            {
            if (null == control)
                {
                return;
                }

            ListView listView = control as ListView;
            if (null != listView)
                {
                listView.View = view;
                // A first column narrower than 1 pixel is set to -2, which in Windows Forms
                // auto-sizes the column to its header.
                if ((null != listView.Columns) && (0 < listView.Columns.Count) && (null != listView.Columns[0]) && (1 > listView.Columns[0].Width))
                    {
                    listView.Columns[0].Width = -2;
                    }
                }

            //controls are found in controlCollection class stored in Controls
            if (control.Controls == null)
                {
                return;
                }

            foreach (Control nextControl in control.Controls)
                {
                SetListView(view, nextControl);
                }
            }

        /// <summary>
        /// Selects the key on the listview
        /// </summary>
        /// <param name="selectKey">The key to select</param>
        /// <param name="control">The control</param>
        private void SelectKey(ECTypedKey selectKey, Control control)
            {
            if (null == control)
                {
                return;
                }

            ListView listView = control as ListView;
            if (null != listView)
                {
                for (int i = 0; i < listView.Items.Count; i++)
                    {
                    ECTypedKey itemKey;
                    if (listView.Items[i].Tag is Bentley.EC.Presentation.Navigation.NavNode)
                        {
                        itemKey = ((Bentley.EC.Presentation.Navigation.NavNode)listView.Items[i].Tag).Key;
                        }
                    else
                        {
                        itemKey = listView.Items[i].Tag as ECTypedKey;
                        }
                    // Every item is either selected or deselected, so after the call only items
                    // matching the key are selected. A null key deselects everything.
                    if (null != itemKey && null != selectKey && itemKey.Equals(selectKey))
                        {
                        listView.Items[i].Selected = true;
                        }
                    else
                        {
                        listView.Items[i].Selected = false;
                        }
                    }
                }

            //controls are found in controlCollection class stored in Controls
            if (control.Controls == null)
                {
                return;
                }

            foreach (Control nextControl in control.Controls)
                {
                    SelectKey(selectKey, nextControl);
                }
            }

        /// <summary>
        /// Gets the item with the specified name on the the given container and all its descendant.
        /// </summary>
        /// <param name="itemName">The name of the item to find.</param>
        /// <param name="control">The ListView.</param>
        /// <returns>The item.</returns>
        private ECTypedKey GetItem(string itemName, Control control)
            {
            if (null == control)
                {
                return null;
                }

            ListView listView = control as ListView;
            if (null != listView)
                {
                for (int i = 0; i < listView.Items.Count; i++)
                    {
                    if (listView.Items[i].Text == itemName)
                        {
                        if (listView.Items[i].Tag is ECTypedKey)
                            {
                            return listView.Items[i].Tag as ECTypedKey;
                            }
                        else if (listView.Items[i].Tag is Bentley.EC.Presentation.Navigation.NavNode)
                            {
                            return ((Bentley.EC.Presentation.Navigation.NavNode)listView.Items[i].Tag).Key;
                            }
                        }
                    }
                }

            //controls are found in controlCollection class stored in Controls
            if (control.Controls == null)
                {
                return null;
                }

            foreach (Control nextControl in control.Controls)
                {
                ECTypedKey requestedObject = GetItem(itemName, nextControl);
                if (null != requestedObject)
                    {
                    return requestedObject;
                    }
                }

            return null;
            }

        /// <summary>
        /// Applies the MultiSelect property to the control and all its subcontrols
        /// </summary>
        /// <param name="control">The root control</param>
        private void ApplyMultiSelect(Control control)
            {
            if (null == control)
                {
                return;
                }

            if (control is ListView)
                {
                ((ListView)(control)).MultiSelect = this.m_multiSelect;
                }

            //controls are found in controlCollection class stored in Controls
            if (control.Controls == null)
                {
                return;
                }

            foreach (Control nextControl in control.Controls)
                {
                ApplyMultiSelect(nextControl);
                }
            }

        /// <summary>
        /// Get the RepositoryConnection of an item.
        /// </summary>
        /// <param name="navNode">The item.</param>
        /// <returns>The RepositoryConnection.</returns>
        private RepositoryConnection GetRepository(Bentley.EC.Presentation.Navigation.NavNode navNode)
            {
            return GetRepository(new AUISelectionControlAdapter(new AUIDisplayItem[] { navNode }));
            }

        /// <summary>
        /// Get the RepositoryConnection of any of the input items.
        /// </summary>
        /// <param name="navNodes">The list of items.</param>
        /// <returns>The RepositoryConnection.</returns>
        private RepositoryConnection GetRepository(IList<AUIDisplayItem> navNodes)
            {
            return GetRepository(new AUISelectionControlAdapter (navNodes));
            }

        /// <summary>
        /// Get the RepositoryConnection of any of the input items.
        /// </summary>
        /// <param name="selectionControl">The selection control holding the items.</param>
        /// <returns>The RepositoryConnection.</returns>
        private RepositoryConnection GetRepository (IAUISelectionControl selectionControl)
            {
            // Without selected items the base connection is used. Otherwise the first node that
            // carries a connection supplies it, falling back to the base connection.
            if (null == selectionControl || null == selectionControl.SelectedDisplayItems)
                {
                return this.BaseNodeRepositoryConnection;
                }

            RepositoryConnection connection = null;
            foreach (AUIDisplayItem displayItem in selectionControl.SelectedDisplayItems)
                {
                Bentley.EC.Presentation.Navigation.NavNode navNode = displayItem as Bentley.EC.Presentation.Navigation.NavNode;
                connection = navNode.Connection;

                if (connection != null)
                    {
                    break;
                    }
                }

            if (null == connection)
                {
                connection = this.BaseNodeRepositoryConnection;
                }

            return connection;
            }

        /// <summary>
        /// Creates a new splitter panel.
        /// </summary>
        /// <param name="parent">The panel containing the splitter.</param>
        /// <param name="orientation">The orientation of the splitter.</param>
        /// <returns>The new splitter.</returns>
        private SplitContainer CreateSplitter(Panel parent, Orientation orientation)
            {
            // A new SplitContainer has a fixed default size, so it takes the parent's size.
            // Splitter distances are computed from these values before layout.
            return new SplitContainer()
                    {
                    Dock = DockStyle.Fill,
                    Orientation = orientation,
                    Height = parent.Height,
                    // The default is 100x150, so have to resize to the parent container.
                    Width = parent.Width
                    };
            }

        #region IEventHookHandler Specific Methods

        /// <summary>
        /// Helper method for handling Selection events.
        /// </summary>
        /// <param name="eventArgs">The selection event.</param>
        /// <returns>True if the event was handled.</returns>
        private bool HandleSelectionEvent(object eventArgs)
            {
            // The cast is unchecked: only KeyMultiSelectedEvent arguments may reach this method.
            KeyMultiSelectedEvent eventMultKey = (KeyMultiSelectedEvent)eventArgs;
            // Compares the raw field, not Session, so a control whose session was never created
            // matches no event.
            if (this.m_session != eventMultKey.Session)
                {
                return false;
                }

            // A control without a hub accepts events from any hub. A control with a hub accepts
            // only events from that hub.
            if (null != this.m_eventHub && eventMultKey.EventHub != this.m_eventHub)
                {
                return false;
                }

            // Ignore events from ourself.
            if (eventMultKey.Source == this)
                {
                return false;
                }

            // we cannot handle sub-selections if we are not subselection provider
            if (false == IsSubSelectionProvider && eventMultKey.SubSelectionInAQueue)
                {
                return false;
                }

            // check if we are to display a sub-selection event
            if (eventMultKey.IsSubSelection && IsSubSelectionProvider)
                {
                return false;
                }

            // We are interested only if controls repository is online
            RepositoryConnectionService service = RepositoryConnectionServiceFactory.GetService();
            // Selections on connections that are not online are ignored, so the view is never
            // built against an unavailable repository.
            if (Bentley.ECSystem.Repository.ConnectionState.Open != service.GetState(eventMultKey.RepositoryConnection, null))
                {
                return false;
                }

            IEnumerable<AUIDisplayItem> baseNodes = (null == eventMultKey.SelectionControl) ? null : eventMultKey.SelectionControl.SelectedDisplayItems;
            SetBaseNodesAndEventExtendedParameters(eventMultKey.RepositoryConnection, baseNodes, eventMultKey.ExtendedParameters);

            // Set after SetBaseNodes, which resets it to false.
            IsSubSelection = eventMultKey.IsSubSelection;
            return true;
            }
        #endregion

        /// <summary>
        /// Gets a nav node from the ContentServiceElement and its ECInstance
        /// </summary>
        /// <param name="element">The element</param>
        /// <returns>The new nav node</returns>
        private static NavNode GetNavNodeFromContentServiceElement(Bentley.EC.Presentation.Content.ContentServiceElement element)
            {
            if (null == element.IECInstance)
                {
                return null;
                }
            NavNode navNode = Bentley.EC.Presentation.Navigation.NavigationNodeCreationHelper.CreateInstanceNavigationNode(element.IECInstance, true);
            navNode.IECInstance = element.IECInstance;

            return navNode;
            }

        /// <summary>
        /// Triggers the ContentControlRefreshEvent
        /// </summary>
        private void TriggerRefreshEvent()
            {
            // Without a selection context panels have nothing to refresh, so no event is sent.
            if (m_selectionControl == null) // don't trigger if there is no selection context
                return;

            ContentControlRefreshEvent contentControlRefreshEvent = new ContentControlRefreshEvent(Session, this, EventHub, BaseNodeRepositoryConnection, m_selectionControl);
            contentControlRefreshEvent.Trigger(false);
            }

        #region IEventHookHandler Specific Methods

        /// <summary>
        /// Helper method to search through a list of ContentGroups with a field name to find the content group
        /// associated with the field name.
        /// </summary>
        /// <param name="name">The name we're searching for</param>
        /// <param name="contentGroups">The ContentGroups</param>
        /// <param name="moniker">The moniker of the parent of the ContentGroups</param>
        /// <returns>The matching ContentGroup, otherwise null.</returns>
        public static ContentGroup FindContentGroup(string name, IList<ContentGroup> contentGroups, string moniker)
            {
            if (null == contentGroups)
                {
                return null;
                }

            foreach (ContentGroup contentGroup in contentGroups)
                {
                // Matches on the full moniker path, so groups with the same name under different
                // parents are told apart.
                string m = ContentControl.AddGroupToMoniker(contentGroup.Name, moniker);
                if (m == name)
                    {
                    return contentGroup;
                    }

                ContentGroup returnContentGroup = FindContentGroup(name, contentGroup.ContentGroups, m);
                if (null != returnContentGroup)
                    {
                    return returnContentGroup;
                    }
                }

            return null;
            }

        /// <summary>
        /// Determine if the ECViews are equal.
        /// </summary>
        /// <param name="view1">The first ECView.</param>
        /// <param name="view2">The second ECView.</param>
        /// <returns>
        /// true if all ECProperties match.
        /// </returns>
        static private bool AreEqual(ECView view1, ECView view2)
            {
            if (null == view1 && null == view2)
                {
                return true;
                }
            else if (null == view1 || null == view2)
                {
                return false;
                }

            // Two views count as equal when id, label, description, target and the group tree
            // match. Queries are compared only for presence, so a changed query alone does not
            // rebuild the panels.
            if (view1.Id != view2.Id ||
                view1.Label != view2.Label ||
                view1.Description != view2.Description ||
                view1.AppliesTo != view2.AppliesTo)
                {
                return false;
                }

            return AreEqual(view1.ContentGroups, view2.ContentGroups);
            }

        /// <summary>
        /// Determine if the contentGroup Lists are equal but using the provided in recursive calls.
        /// </summary>
        /// <param name="contentGroups1">The first ContentGroup list.</param>
        /// <param name="contentGroups2">The second ContentGroup list.</param>
        /// <returns>
        /// true if all ECProperties match.
        /// </returns>
        static private bool AreEqual(List<ContentGroup> contentGroups1, List<ContentGroup> contentGroups2)
            {
            if (null == contentGroups1 && null == contentGroups2)
                {
                return true;
                }
            else if (null == contentGroups1 || null == contentGroups2)
                {
                return false;
                }

            if (contentGroups1.Count != contentGroups2.Count)
                {
                return false;
                }

            // Groups are compared by position, so the same groups in a different order count as
            // different.
            for (int i = 0; i < contentGroups1.Count; i++)
                {
                if (false == AreEqual(contentGroups1[i], contentGroups2[i]))
                    return false;
                }

            return true;
            }

        /// <summary>
        /// Determine if the ContentGroups are equal.
        /// </summary>
        /// <param name="contentGroup1">The first ContentGroup.</param>
        /// <param name="contentGroup2">The second ContentGroup.</param>
        /// <returns>
        /// true if all properties match.
        /// </returns>
        static private bool AreEqual(ContentGroup contentGroup1, ContentGroup contentGroup2)
            {
            // A null group never equals anything, even another null.
            if (null == contentGroup1 || null == contentGroup2)
                {
                return false;
                }

            if (contentGroup1.Name != contentGroup2.Name ||
                contentGroup1.Label != contentGroup2.Label ||
                contentGroup1.DisplayType != contentGroup2.DisplayType)
                {
                return false;
                }

            if ((null != contentGroup1.Queries && null == contentGroup2.Queries) ||
                (null == contentGroup1.Queries && null != contentGroup2.Queries))
                {
                return false;
                }

            return AreEqual(contentGroup1.ContentGroups, contentGroup2.ContentGroups);
            }

        /// <summary>
        /// Registers a custom ContentGroup renderer to use to display content
        /// </summary>
        /// <param name="contentGroupRenderer">The content group renderer to register</param>
        /// <returns>
        /// true, if it is the first time the renderer is registered
        /// </returns>
        public static bool RegisterContentGroupRenderer(IContentGroupRenderer contentGroupRenderer)
            {
            // A null renderer is rejected before the shared list is touched.
            if (null == contentGroupRenderer)
                {
                throw new NullReferenceException("contentGroupRenderer");
                }

            foreach (IContentGroupRenderer renderer in s_renderers)
                {
                // Duplicates are detected by instance or by type, so at most one renderer of each
                // type is registered.
                if (renderer == contentGroupRenderer || renderer.GetType() == contentGroupRenderer.GetType())
                    {
                    return false;
                    }
                }

            s_renderers.Add(contentGroupRenderer);
            return true;
            }

        /// <summary>
        /// Unregisters a custom ContentGroup renderer to use to display content
        /// </summary>
        /// <returns>
        /// true, if the renderer could be found and was unregistered
        /// </returns>
        public static bool UnregisterContentGroupRenderer(IContentGroupRenderer contentGroupRenderer)
            {
            if (null == contentGroupRenderer)
                {
                throw new NullReferenceException("contentGroupRenderer");
                }

            foreach (IContentGroupRenderer renderer in s_renderers)
                {
                // Removes the first renderer of the same type even if it is another instance. The
                // method returns right after Remove, so the list is not enumerated after the
                // change.
                if (renderer == contentGroupRenderer || renderer.GetType() == contentGroupRenderer.GetType())
                    {
                    s_renderers.Remove(renderer);
                    return true;
                    }
                }

            return false;
            }

        /// <summary>
        /// Triggers the RetainPreviousViewStateEvent
        /// </summary>
        static private void TriggerRetainPreviousViewStateEvent()
            {
            RetainPreviousViewStateEvent retainPreviousViewState = new RetainPreviousViewStateEvent();
            retainPreviousViewState.Trigger(false);
            }

        /// <summary>
        /// Represents ContentControlInternalEvents
        /// </summary>
        internal abstract class ContentControlInternalEvent : ECEvent
            {
            public const string APPLICATION = "Bentley.EC.Controls.ContentControlInternalEvent";

            protected ContentControlInternalEvent() : base(){}

            /// <summary>
            /// Gets the Application that triggers the event
            /// </summary>
            override public string Application
                {
                get
                    {
                    return APPLICATION;
                    }
                }
            }
        #region Internal Event Types

        /// <summary>
        /// Internal ECEvent for forcing the ContentControl to retain its previous state
        /// </summary>
        internal class RetainPreviousViewStateEvent : ContentControlInternalEvent
        {
            /// <summary>
            /// Gets the event code that is used for the event.
            /// </summary>
            public const int EVENTCODE = 0;
            override public int EventCode
                {
                get
                    {
                    return EVENTCODE;
                    }
                }
            }

        #endregion
        #endregion //IEventHookHandler Specific Methods

        /// <summary>
        /// Registers a handler for updating the ContentGroup matching this object's ContentGroup.
        /// </summary>
        #region Panel Helpers
        public abstract class ContentPanel : ToolStripContainer, IEventHookHandler, IDelayedEventHookHandler
            {
            /// <summary>
            /// Limit for both queued change events and total records. Above it, a full refresh is
            /// cheaper than incremental updates.
            /// </summary>
            private const int MinChangesCountToDoRefreshAll = 1000;
            private string m_moniker;
            private ContentControl m_contentControl;
            private IAUISelectionControl m_selectionControl;
            private ContentGroup m_contentGroup;
            bool m_registered = false;
            string[] m_applTypes = new string[] { ContentControlEvent.APPLICATION, MultiSelectedEvent.APPLICATION, ContentControlInternalEvent.APPLICATION, RepositoryEvent.APPLICATION, Bentley.EC.Persistence.InstanceChangedEvent.ApplicationKey };
            private ICollection<string> m_delayedApplTypes = new List<string>() { MultiSelectedEvent.APPLICATION, PropertySelectionEvent.ApplicationKey };

            private SearchBar m_searchBar;
            private SearchBox m_searchBox;
            private List<ToolStripItem> m_recentSearches;
            private SearchNavNode m_searchNode;

            private int m_previousNodeCount = 0;
            private QueryForm m_queryForm;

            private UpdateTimer m_contentPanelUpdateTimer;

            private IList<Bentley.EC.Persistence.InstanceChangedEventArguments> m_changesToUpdateWith;

            private bool m_suppressContentUpdate;

            protected ContentPanel(Control parent, string moniker, IAUISelectionControl selectionControl, ContentGroup contentGroup, ContentControl contentControl)
                {
                m_moniker = moniker;
                m_contentControl = contentControl;
                m_selectionControl = selectionControl;
                m_contentGroup = contentGroup;

                // Start with the event registrations
                RegisterContent = true;

                // Setup the panel and events
                this.Size = parent.Size;
                this.Dock = DockStyle.Fill;

                // A search box is set up only when the group declares toolbar providers and those
                // toolbars contain a SearchBox.
                if (null != m_contentGroup && m_contentGroup.CustomAttributes.ContainsKey("IECToolBarProviders"))
                    {
                    ECToolBarInfo[] toolBarInfos = m_contentGroup.CustomAttributes["IECToolBarProviders"] as ECToolBarInfo[];
                    m_contentControl.ExtendedParameters["IECToolBarProviders"] = toolBarInfos;
                    ECToolBarHelper.AddToolStrips(this, contentControl.Session, contentControl.ExtendedParameters, new EventHandler(ToolBarClick), toolBarInfos);

                    SearchBox searchBox = GetSearchBox();
                    if (null != searchBox)
                        {
                        m_searchBox = searchBox;
                        m_searchBox.ExpandClick += new EventHandler(SearchBoxExpand_Click);
                        m_searchBox.ExecuteSearch += new EventHandler<ExecuteSearchEventArgs>(SearchBoxExecuteSearch);
                        m_searchBox.CancelClick += new EventHandler(SearchBox_CancelClick);
                        m_searchBox.Visible = contentControl.SearchBoxVisible;

                        m_recentSearches = new List<ToolStripItem>();

                        m_searchBar = new SearchBar(contentControl.BaseNodeRepositoryConnection);
                        m_searchBar.Dock = DockStyle.Fill;
                        m_searchBar.SearchStringChanging += new System.ComponentModel.HandledEventHandler(SearchBar_StringChanging);

                        ContentPanel.Controls.Add(m_searchBar);
                        }
                    }

                // Instance changes are collected and applied in one pass after a 200 ms quiet
                // period.
                m_contentPanelUpdateTimer = new UpdateTimer(200, ContentControlUpdateEventHandler);
                
                m_changesToUpdateWith = new List<Bentley.EC.Persistence.InstanceChangedEventArguments>();
                }

            /// <summary>
            /// Gets the panel that holds the content.
            /// </summary>
            public Panel Content
                {
                get
                    {
                    return this.ContentPanel;
                    }
                }
            /// <summary>
            /// Registers the handlers between a ContentPanel and its ContentControl
            /// </summary>
            public bool RegisterContent
                {
                get
                    {
                    return m_registered;
                    }
                set
                    {
                    if (value == true && m_registered == false)
                        {
                        // Register Event Hook interface
                        EventHookManager.RegisterEventHook(this);
                        EventHookManager.RegisterDelayedEventHook(this);
                        }
                    else if (value == false && m_registered == true)
                        {
                        // Unregister Event Hook interface
                        EventHookManager.UnregisterEventHook(this);
                        EventHookManager.UnregisterDelayedEventHook(this);
                        }
                    m_registered = value;
                    }
                }

            /// <summary>
            /// Gets the ContentControl associated with this panel
            /// </summary>
            public ContentControl ContentControl
                {
                get
                    {
                    return m_contentControl;
                    }
                }

            /// <summary>
            /// Gets the moniker of the current ContentGroup
            /// </summary>
            public string Moniker { get { return m_moniker; } }

            /// <summary>
            /// Gets or sets the selection control associated with the current ContentGroup
            /// </summary>
            public IAUISelectionControl SelectionControl
                {
                get
                    {
                    return m_selectionControl;
                    }
                set
                    {
                    m_selectionControl = value;
                    // The selection is also pushed into the owning control, so BaseNode and
                    // BaseNodes follow what this panel shows.
                    ContentControl.m_selectionControl = value;
                    }
                }

            void RecentSearchItem_Click (object sender, EventArgs e)
                {
                ToolStripMenuItem item = sender as ToolStripMenuItem;
                if (null == item)
                    {
                    return;
                    }

                IList<ECQuery> queries = item.Tag as IList<ECQuery>;
                if (null == queries)
                    {
                    return;
                    }

                // Moves the clicked item to the end, so the list stays in order of most recent
                // use.
                m_recentSearches.Remove(item);
                m_recentSearches.Add(item);

                ExecuteSearchCommand(null, queries);
                }

            void SearchBox_CancelClick (object sender, EventArgs e)
                {
                m_searchBar.InfoText = m_searchBar.SearchString;
                }

            void SearchBoxExecuteSearch (object sender, ExecuteSearchEventArgs e)
                {
                ExecuteSearchCommand(m_searchNode, e.Queries);
                }

            void SearchBar_StringChanging(object sender, System.ComponentModel.HandledEventArgs e)
                {
                m_searchBox.Clear();

                // Property searches show an edit prompt when text is present. Otherwise the raw
                // text is shown.
                if (null != m_searchNode && IsPropertySearch(m_searchNode.Queries) && m_searchBar.SearchString.Length != 0)
                    {
                    m_searchBar.InfoText = String.Format(System.Globalization.CultureInfo.CurrentCulture, LocalizedStrings.SearchBar_Edit, m_searchBar.SearchString);
                    }
                else
                    {
                    m_searchBar.InfoText = m_searchBar.SearchString;
                    }
                e.Handled = true;
                }

            void SearchBoxExpand_Click (object sender, EventArgs e)
                {
                SearchBox searchBox = sender as SearchBox;

                m_searchBar.Expanded = searchBox.Expanded;
                }

            void ToolBarClick(object sender, EventArgs e)
                {
                IToolBarCommandItem item = (IToolBarCommandItem)sender;
                ECToolBarHelper.ExecuteCommand(m_contentControl.BaseNodeRepositoryConnection, item);
                }

            #region Overrideable
            /// <summary>
            /// Triggers when this panel should be refreshed
            /// </summary>
            /// <param name="contentGroup">The ContentGroup to display.</param>
            /// <param name="selectionControl">The selection to display the content for.</param>
            /// <returns>False if the panel has no content and should be replaced.</returns>
            virtual public bool OnRefresh(ContentGroup contentGroup, IAUISelectionControl selectionControl)
                {
                return true;
                }

            /// <summary>
            /// Triggers when this panel should be udpated.
            /// </summary>
            /// <param name="instanceChangeRecords">Map of all the instances that have been changed.</param>
            /// <param name="relationshipChangeRecords">Map of all the relationships that have been changed.</param>
            /// <param name="updateStatus">The status the content was updated with. True indicated the entire model was refreshed.</param>
            /// <returns>True if the update was successful, false if the entire model should be refreshed.</returns>
            virtual public bool OnUpdate(IDictionary<IECKey, InstanceChangeRecord> instanceChangeRecords, IDictionary<IECKey, RelationshipChangeRecord> relationshipChangeRecords, out ContentUpdateStatus updateStatus)
                {
                // The base panel cannot update incrementally. Returning false with RemoveRecord
                // leaves the panel in place, without a placeholder.
                updateStatus = ContentUpdateStatus.RefreshAll;
                return false;
                }

            /// <summary>
            /// Triggers when this panel should retain its view state
            /// </summary>
            virtual public void OnRetainPreviousViewState()
                {
                }
            /// <summary>
            /// Selects the elements corresponding to the specified IECInstances
            /// </summary>
            /// <param name="instances">A list of IECInstances to find in the panel and selected</param>
            virtual public void SelectIECInstances(IEnumerable<IECInstance> instances)
                {
                }

            /// <summary>
            /// Selects the specified property
            /// </summary>
            /// <param name="className">The ECClass name for the property</param>
            /// <param name="accessor">The ECProperty accesor for the property</param>
            /// <returns>True if the property was selected</returns>
            virtual public bool SelectProperty(string className, string accessor)
                {
                return false;
                }
            #endregion

            #region members from ToolStripContainer
            protected override void Dispose(bool disposing)
                {
                // Unregistering first keeps hook events from reaching the panel while it is being
                // torn down. Stopping the timer prevents a late update.
                if (disposing)
                    {
                    RegisterContent = false;
                    m_contentPanelUpdateTimer.Dispose();
                    }

                base.Dispose(disposing);
                }

            /// <summary>
            /// This method listens to the resizing of the parent container and saves
            /// the event so that when there is a content panel refresh with the same
            /// content, we can fire the event again and make sure to set the splitted
            /// container width/height properly.
            /// </summary>
            /// <param name="e">The event arguments</param>
            protected override void OnSizeChanged (EventArgs e)
                {
                // make sure the window handle exists so that BeginInvoke can be used
                IntPtr handle = this.Handle;

                // throw the event back to the ContentControl with the source set to the ContentControl

                // use the BeginInvoke so that the app message pump processes this
                // it fixes a bug where when the detail view control is resized the content doesn't update
                this.BeginInvoke(
                    (MethodInvoker)
                        delegate
                            {
                            TriggerSizeChanged();
                            });
                }
            #endregion

            #region IEventHookHandler implementation

            /// <summary>
            /// Gets the list of applications to hook into.
            /// </summary>
            /// <value>The application types.</value>
            public string[] ApplicationTypes
                {
                get { return m_applTypes; }
                }

            /// <summary>
            /// Process the given event, if appropriate.
            /// </summary>
            /// <param name="application">The application associated with the event.</param>
            /// <param name="hookCode">The code of the event.</param>
            /// <param name="args">Any arguments passed with the event.</param>
            /// <param name="returnCode">Return any results here.</param>
            /// <returns>Return true to stop all further processing of the event.</returns>
            public bool EventCallback(string application, int hookCode, object args, ref int returnCode)
                {
                // Temporarily stop this control from sending an event back when 
                // the selection changes as a result of a server event.
                bool fireEvent = m_contentControl.SuppressEventsFire;
                m_contentControl.SuppressEventsFire = true;

                try
                    {
                    if (application == ContentControlEvent.APPLICATION)
                        {
                        if (hookCode == ContentControlRefreshEvent.EVENTCODE)
                            {
                            // Reload events are handled only in retain-view-state mode. In that
                            // mode the panel refreshes in place instead of being rebuilt.
                            if (m_contentControl.RetainPreviousViewState)
                                {
                                ContentControlRefreshEvent refreshEvent = args as ContentControlRefreshEvent;

                                if (m_contentControl.Session != refreshEvent.Session)
                                    return false;

                                if (null != m_contentControl.EventHub && refreshEvent.EventHub != m_contentControl.EventHub)
                                    return false;

                                // Only refresh events raised by this panel's own ContentControl
                                // apply.
                                if (null == refreshEvent.Source || refreshEvent.Source != m_contentControl)
                                    {
                                    return false;
                                    }

                                int refreshEventCount = (null != refreshEvent.SelectionControl) ? refreshEvent.SelectionControl.SelectedDisplayItemsCount : 0;
                                NavNode refreshNode = AUISelectionControlAdapter.GetFirstSelectedDisplayItem(refreshEvent.SelectionControl) as NavNode;
                                NavNode thisNode = AUISelectionControlAdapter.GetFirstSelectedDisplayItem(this.SelectionControl) as NavNode;

                                // Refreshes when the visible panel's first node changed, when the
                                // node is a search node (its results change while the node stays
                                // the same), or when the selection count changed. For example,
                                // going from 2 selected items to 3 with the same first item still
                                // refreshes.
                                if ((true == this.Visible &&
                                    (refreshNode != thisNode)) ||
                                    //When the search input changes our selection control's base node changes
                                    refreshNode is SearchNavNode ||
                                    refreshEventCount != m_previousNodeCount)
                                    {
                                    // The panel finds its group in the current view by moniker, so
                                    // a panel whose moniker no longer exists in the new view is
                                    // left untouched.
                                    ContentGroup contentGroup = ContentControl.FindContentGroup(m_moniker, m_contentControl.GetView().ContentGroups, string.Empty);
                                    if (null != contentGroup)
                                        {
                                        // False means the panel has no content. It is replaced by
                                        // a NoContentPanel in the same parent and then disposes
                                        // itself, so no member of this panel may be used after
                                        // this call.
                                        if (this.OnRefresh(contentGroup, refreshEvent.SelectionControl) == false)
                                            {
                                            Panel parentPanel = Parent as Panel;
                                            parentPanel.Controls.Add(new ContentControl.NoContentPanel(parentPanel, Moniker, refreshEvent.SelectionControl, this.ContentControl));
                                            this.Dispose();
                                            }

                                        // Update the selection set
                                        this.SelectionControl = refreshEvent.SelectionControl;
                                        }
                                    }
                                // Stores the count so the next Reload can detect a change in
                                // selection size.
                                m_previousNodeCount = refreshEventCount;
                                return true;
                                }
                            }
                        // Handle request to update the search
                        else if (hookCode == ContentControlEditSearchEvent.EVENTCODE)
                            {
                            ContentControlEditSearchEvent editSearchEvent = args as ContentControlEditSearchEvent;
                            if (m_contentControl.Session != editSearchEvent.Session)
                                return false;

                            SearchNavNode searchNode = editSearchEvent.DisplayItem as SearchNavNode;
                            if (null == searchNode)
                                return false;

                            // A search node without queries cannot be edited. The
                            // searchNode.Queries[0] reads below rely on this check.
                            if (searchNode.Queries.Count == 0)
                                return false;

                            if (null == m_searchBox || null == m_searchBar)
                                return false;

                            m_searchNode = searchNode;

                            // The search kind decides the editor. Full-text goes to the search box
                            // text, property searches to the expanded search bar, and anything
                            // else to the modal query form.
                            if (IsFullTextSearch(searchNode.Queries))
                                {
                                m_searchBox.Text = searchNode.Queries[0].SubstringPropertyValuePreFilter;
                                }
                            else if (IsPropertySearch(searchNode.Queries))
                                {
                                m_searchBar.Queries = searchNode.Queries;
                                m_searchBox.Expanded = true;
                                }
                            else
                                {// Reuse single query form, creating it if needed
                                // One query form is created per panel and reused afterwards, so
                                // later edits keep the dialog's settings and only replace its
                                // query.
                                if (null == m_queryForm)
                                    {
                                    m_queryForm = new QueryForm(m_contentControl.BaseNodeRepositoryConnection, searchNode.Queries[0]);
                                    m_queryForm.ShowOnlyClassesWithInstances = Bentley.EC.Persistence.Query.InstanceCountHelper.InstanceCountIsSupported(m_contentControl.BaseNodeRepositoryConnection);
                                    m_queryForm.SetCurrentSettingsFromQuery(searchNode.Queries[0]);
                                    m_queryForm.StartPosition = FormStartPosition.CenterScreen;
                                    }
                                else
                                    m_queryForm.Query = searchNode.Queries[0];

                                // A cancelled dialog abandons the edit and forgets the search
                                // node, so the next search creates a new node instead of updating
                                // this one.
                                if (m_queryForm.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                                    {
                                    m_searchNode = null;
                                    return false;
                                    }

                                List<ECQuery> queries = new List<ECQuery>();
                                queries.Add(m_queryForm.Query);
                                this.ExecuteSearchCommand(m_searchNode, queries);
                                }
                            return true;
                            }
                        }
                    else if (application == MultiSelectedEvent.APPLICATION)
                        {
                        if (hookCode == KeyMultiSelectedEvent.EVENTCODE)
                            {
                            KeyMultiSelectedEvent keyMultiSelectedEvent = args as KeyMultiSelectedEvent;
                            if (null == keyMultiSelectedEvent)
                                return false;

                            if (m_contentControl.Session != keyMultiSelectedEvent.Session)
                                return false;

                            if (null != m_contentControl.EventHub && keyMultiSelectedEvent.EventHub != m_contentControl.EventHub)
                                return false;

                            if (keyMultiSelectedEvent.Source == this.ContentControl)
                                {
                                return false;
                                }

                            // A fresh primary selection under delayed listening makes any queued
                            // changes stale. Updates are suspended and the queue is emptied here.
                            // DelayedEventCallback clears the suspension once the same selection
                            // arrives there.
                            if (false == keyMultiSelectedEvent.IsSubSelection && this.ContentControl.ListenForDelayedSelectionEvent)
                                {
                                m_suppressContentUpdate = true;
                                m_contentPanelUpdateTimer.Stop();
                                // we just received a new selection, so all the update changes that accumulated while the control
                                // was refreshing get irrelevant
                                m_changesToUpdateWith.Clear();
                                }
                            bool handled = false;
                            IEnumerable<AUIDisplayItem> currentSelection =
                                    (null == keyMultiSelectedEvent.SelectionControl) ? null : keyMultiSelectedEvent.SelectionControl.SelectedDisplayItems; 

                            // if this is a place holder panel as a result of the search selection
                            // then refresh the display
                            NoContentPanel placHolderPanel = (NoContentPanel) (this as NoContentPanel);
                            if (null != placHolderPanel)
                                {
                                if (null == keyMultiSelectedEvent.SelectionControl ||
                                    keyMultiSelectedEvent.SelectionControl.SelectedDisplayItemsCount <= 0)
                                    {
                                    placHolderPanel.UpdateMessage(keyMultiSelectedEvent.SelectionControl);
                                    }
                                }

                            // if it is a sub-selection, then display the received selection
                            if (keyMultiSelectedEvent.IsSubSelection && this.ContentControl.IsSubSelectionProvider && null != currentSelection)
                                {
                                ICollection<IECInstance> instances = new List<IECInstance>();
                                foreach (AUIDisplayItem currentNode in currentSelection)
                                    {
                                    if (null != currentNode.IECInstance)
                                        {
                                        instances.Add(currentNode.IECInstance);
                                        }
                                    }

                                // send to all so that any secondary listeners can handle it
                                SelectIECInstances(instances);
                                handled = true;
                                }

                            //If switching back to a property pane panel, display the "beforeSearchNode"
                            if (null != m_searchNode)
                                {
                                // handle additional selection
                                if (null != currentSelection)
                                    {
                                    foreach (AUIDisplayItem currentNode in currentSelection)
                                        {
                                        if (currentNode == m_searchNode)
                                            {
                                            // our search node has been selected again 
                                            return true;
                                            }
                                        }
                                    }
                                ClearSearchNode();
                                handled = true;
                                }

                            return handled;
                            }
                        }
                    else if (application == ContentControlInternalEvent.APPLICATION)
                        {
                        // Every internal ContentControl event is consumed here. Only the
                        // retain-state event does any work.
                        RetainPreviousViewStateEvent retainEvent = args as RetainPreviousViewStateEvent;

                        if (null != retainEvent)
                            {
                            OnRetainPreviousViewState();
                            }

                        // Handled, so don't return false
                        return true;
                        }
                    else if (application == RepositoryEvent.APPLICATION)
                        {
                        if (hookCode == RefreshConnectionPostEvent.EVENTCODE)
                            {
                            RefreshConnectionPostEvent refreshConnectionPostEvent = (RefreshConnectionPostEvent)args;

                            if (m_contentControl.Session != refreshConnectionPostEvent.Session)
                                return false;

                            if (null != m_searchBar)
                                {
                                m_searchBar.Connection = refreshConnectionPostEvent.RepositoryConnection;
                                }
                            // A reopened or closed connection invalidates the remembered count, so
                            // the next Reload refreshes.
                            m_previousNodeCount = 0;
                            }
                        }
                    else if (application == Bentley.EC.Persistence.InstanceChangedEvent.ApplicationKey
                        && ContentControl.UpdateContentControlAutomatically
                        && Bentley.EC.Persistence.InstanceChangedEvent.EventCodeKey == hookCode)
                        {
                        // Set while a new, non-sub-selection is pending under delayed selection.
                        // Changes that belong to the old selection are ignored until the delayed
                        // selection event clears the flag.
                        if (m_suppressContentUpdate)
                            {
                            // no need to process this event
                            return false;
                            }

                        Bentley.EC.Persistence.InstanceChangedEvent instanceChangedEvent =
                            args as Bentley.EC.Persistence.InstanceChangedEvent;
                        Bentley.EC.Persistence.InstanceChangedEventArguments arguments =
                            instanceChangedEvent.Arguments;

                        // Only changes on this control's base connection are queued. Lockable
                        // schema-definition changes are excluded.
                        if (arguments.Connection == ContentControl.BaseNodeRepositoryConnection &&
                            Bentley.EC.Persistence.ChangeClassification.LockableSchemaDefinition != arguments.ChangeClassification)
                            {
                            // Restarting the timer on every change debounces bursts. The update
                            // runs 200 ms after the last change in a series, not once per change.
                            m_contentPanelUpdateTimer.Restart ();

                            // acquire the changes and trigger an update
                            m_changesToUpdateWith.Add(arguments);

                            // do not let other ContentPanels handle the update
                            return true;
                            }
                        }
                    }
                finally
                    {
                    m_contentControl.SuppressEventsFire = fireEvent;
                    }

                return false;
                }
            #endregion

            #region IDelayedEventHookHandler implementation
            /// <summary>
            /// Gets the list of applications to hook into.
            /// </summary>
            /// <value>The application types.</value>
            public ICollection<string> DelayedApplicationTypes
                {
                get
                    {
                    return m_delayedApplTypes;
                    }
                }

            /// <summary>
            /// Process the given event, if appropriate.
            /// </summary>
            /// <param name="application">The application associated with the event.</param>
            /// <param name="hookCode">The code of the event.</param>
            /// <param name="args">Any arguments passed with the event.</param>
            /// <returns>Return true to stop all further processing of the event.</returns>
            public bool DelayedEventCallback(string application, int hookCode, object args)
                {
                // Temporarily stop this control from sending an event back when 
                // the selection changes as a result of a server event.
                bool fireEvent = this.ContentControl.SuppressEventsFire;
                this.ContentControl.SuppressEventsFire = true;

                try
                    {
                    if (application == MultiSelectedEvent.APPLICATION)
                        {
                        if (hookCode == KeyMultiSelectedEvent.EVENTCODE)
                            {
                            KeyMultiSelectedEvent keyMultiSelectedEvent = (KeyMultiSelectedEvent)args;

                            if (m_contentControl.Session != keyMultiSelectedEvent.Session)
                                return false;

                            if (null != m_contentControl.EventHub && keyMultiSelectedEvent.EventHub != m_contentControl.EventHub)
                                return false;

                            if (m_contentControl == keyMultiSelectedEvent.Source)
                                {
                                return false;
                                }

                            // The delayed copy of the selection event marks the point after which
                            // instance changes apply to the new content, so automatic updates
                            // resume.
                            m_suppressContentUpdate = false;

                            return true;
                            }
                        }
                    else if (application == PropertySelectionEvent.ApplicationKey)
                        {
                        // Property selection requests are forwarded only within the same session
                        // and hub. The panel type decides whether it can select the property.
                        if (0 == hookCode)
                            {
                            PropertySelectionEvent propSelectionEvent = args as PropertySelectionEvent;
                            if (null == propSelectionEvent || m_contentControl.Session != propSelectionEvent.Session)
                                return false;

                            if (null != m_contentControl.EventHub && propSelectionEvent.EventHub != m_contentControl.EventHub)
                                return false;

                            return SelectProperty(propSelectionEvent.ClassName, propSelectionEvent.Accessor);
                            }
                        }
                    }
                finally
                    {
                    this.ContentControl.SuppressEventsFire = fireEvent;
                    }

                return false;
                }
            #endregion

            public void RestoreSubSelection ()
                {
                SelectionInfo subSelection = SelectionManager.Instance().GetSubSelection(m_contentControl.EventHub);

                // Reselects the instances of the hub's stored sub-selection after content is
                // rebuilt. Items without instances are skipped, and nothing happens when none
                // remain.
                if (null != subSelection && subSelection.SelectionControl.SelectedDisplayItemsCount > 0)
                    {
                    ICollection<IECInstance> instances = new List<IECInstance>();
                    foreach (AUIDisplayItem currentNode in subSelection.SelectionControl.SelectedDisplayItems)
                        {
                        if (null != currentNode.IECInstance)
                            {
                            instances.Add(currentNode.IECInstance);
                            }
                        }

                    if (instances.Count > 0)
                        {                    
                        SelectIECInstances(instances);
                        }                    
                    }            
                }

            public void ForceContentUpdate()
            {
                ContentControlUpdateEventHandler(null, null);
            }

            #region Content Update Helpers

            /// <summary>
            /// Runs when the 200 ms update timer fires, or directly from ForceContentUpdate. It
            /// applies the instance changes queued since the last run. The timer is stopped first
            /// so that a tick arriving during a slow update does not re-enter this method. The
            /// queue is cleared in the finally block, so every exit path, including the early
            /// returns, discards the queued changes.
            /// </summary>
            private void ContentControlUpdateEventHandler(object sender, EventArgs e)
                {
                m_contentPanelUpdateTimer.Stop();

                if (m_changesToUpdateWith.Count <= 0)
                    return;

                Cursor savedCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;

                bool fireEvent = m_contentControl.SuppressEventsFire;
                try
                    {
                    // Nothing can be updated without a connection, a live panel and a non-empty
                    // selection. The queued changes are still discarded by the finally block.
                    if (null == ContentControl.BaseNodeRepositoryConnection ||
                        this.IsDisposed ||
                        null == this.SelectionControl ||
                        0 >= this.SelectionControl.SelectedDisplayItemsCount)
                        {
                        return;
                        }

                    // Check the state of the repository connection, and just refresh the entire panel if connection is not online
                    RepositoryConnectionService service = RepositoryConnectionServiceFactory.GetService();
                    // When the connection is not online, the update is skipped rather than
                    // attempted against an unavailable repository.
                    if (Bentley.ECSystem.Repository.ConnectionState.Open != service.GetState (ContentControl.BaseNodeRepositoryConnection, null))
                        {
                        return;
                        }

                    //Total changes count exceeds safety threshold - perform full refresh instead
                    if (MinChangesCountToDoRefreshAll < m_changesToUpdateWith.Count)
                        {
                        ContentControl.Refresh ();
                        return;
                        }

                    // the total occurrences (instances and relationships) cumulative counter
                    int totalOccurrencesCount = 0;
                    // Counts records across all queued events. The collection may implement either
                    // IReadOnlyCollection or ICollection, so both are tried. A collection
                    // implementing neither counts as zero here, although its records are still
                    // merged below.
                    foreach (Bentley.EC.Persistence.InstanceChangedEventArguments args in m_changesToUpdateWith)
                        {
                        IReadOnlyCollection<Bentley.EC.Persistence.InstanceChangeRecord> readOnlyRecords =
                            args.InstanceChangeRecords as IReadOnlyCollection<Bentley.EC.Persistence.InstanceChangeRecord>;
                        ICollection<Bentley.EC.Persistence.InstanceChangeRecord> records =
                            args.InstanceChangeRecords as ICollection<Bentley.EC.Persistence.InstanceChangeRecord>;

                        totalOccurrencesCount += null != readOnlyRecords ? readOnlyRecords.Count : null != records ? records.Count : 0;
                        }

                    // if there are too many row to refresh, perform a complete refresh
                    if (MinChangesCountToDoRefreshAll < totalOccurrencesCount)
                        {
                        ContentControl.Refresh ();
                        }
                    else
                        {
                        // consolidate instances and relationships info to avoid updating a grid with subsequent operations
                        IList<Bentley.EC.Persistence.InstanceChangeRecord> instanceRecords = new List<Bentley.EC.Persistence.InstanceChangeRecord>();
                        IList<Bentley.EC.Persistence.RelationshipChangeRecord> relationshipRecords = new List<Bentley.EC.Persistence.RelationshipChangeRecord>();

                        // Copies records into flat lists while re-checking the limit. Each inner
                        // loop stops as soon as a list passes 1000 entries, so oversized input
                        // never finishes copying before the full refresh is chosen.
                        foreach (Bentley.EC.Persistence.InstanceChangedEventArguments args in m_changesToUpdateWith)
                            {
                            foreach (Bentley.EC.Persistence.InstanceChangeRecord record in args.InstanceChangeRecords)
                                {
                                instanceRecords.Add (record);
                                if (MinChangesCountToDoRefreshAll < instanceRecords.Count)    // check for breaking condition in the loop
                                    {
                                    break;
                                    }
                                }

                            // Relationship records are copied only while the instance list is
                            // still within the limit, because otherwise a full refresh follows
                            // anyway.
                            if (MinChangesCountToDoRefreshAll >= instanceRecords.Count)     // check for breaking condition in loop, skip next loop if needed
                                {
                                foreach (Bentley.EC.Persistence.RelationshipChangeRecord record in args.RelationshipChangeRecords)
                                    {
                                    relationshipRecords.Add (record);
                                    if (MinChangesCountToDoRefreshAll < relationshipRecords.Count)   // check for breaking condition in the loop
                                        {
                                        break;
                                        }
                                    }
                                }

                            if (MinChangesCountToDoRefreshAll < instanceRecords.Count || MinChangesCountToDoRefreshAll < relationshipRecords.Count)
                            {
                                // if there are too many rows to refresh, perform a complete refresh
                                ContentControl.Refresh ();
                                return;
                            }
                            }

                        IDictionary<IECKey, Bentley.EC.Persistence.InstanceChangeRecord> instanceChangeRecords = null;
                        IDictionary<IECKey, Bentley.EC.Persistence.RelationshipChangeRecord> relationshipChangeRecords = null;

                        // Merges all records into one dictionary per kind, keyed by IECKey, so a
                        // grid sees one consolidated change per instance rather than replaying
                        // each edit in turn. The connection of the first queued event is used for
                        // all of them. Only events whose connection matched
                        // BaseNodeRepositoryConnection were ever queued.
                        Bentley.EC.Persistence.InstanceChangeRecordHelper.MergeInstanceChangeRecords (m_changesToUpdateWith[0].Connection,
                                                                                                      instanceRecords,
                                                                                                      ref instanceChangeRecords);
                        Bentley.EC.Persistence.InstanceChangeRecordHelper.MergeRelationshipChangeRecords (m_changesToUpdateWith[0].Connection,
                                                                                                          relationshipRecords,
                                                                                                          ref relationshipChangeRecords);

                        // Resetting the remembered node count makes the next Reload event count as
                        // a change and re-run OnRefresh.
                        m_previousNodeCount = 0;

                        ContentUpdateStatus status = ContentUpdateStatus.RefreshAll;
                        // The panel is replaced with a NoContentPanel only when OnUpdate reports
                        // failure with a status other than RemoveRecord. A false result with
                        // RemoveRecord leaves this panel in place.
                        if (false == OnUpdate(instanceChangeRecords, relationshipChangeRecords, out status) && ContentUpdateStatus.RefreshAll != status)
                            {
                            Panel parentPanel = Parent as Panel;
                            if (null != parentPanel)
                                {
                                parentPanel.Controls.Add(new ContentControl.NoContentPanel(parentPanel, this.Moniker, this.SelectionControl, this.ContentControl));
                                }
                            this.Dispose();
                            }
                        else
                            {
                            // Suppresses outgoing selection events while the previous
                            // sub-selection is reselected, so restoring it does not broadcast a
                            // new selection. The finally block restores the saved flag.
                            ContentControl.SuppressEventsFire = true;
                            RestoreSubSelection();
                            }
                        }
                    }
                finally
                    {
                    m_changesToUpdateWith.Clear();
                    Cursor.Current = savedCursor;
                    this.ContentControl.SuppressEventsFire = fireEvent;
                    }
                }
            #endregion
            #region Serach Helpers
            internal SearchBox GetSearchBox()
                {
                return GetSearchBox(TopToolStripPanel.Controls);
                }

            private static SearchBox GetSearchBox(Control.ControlCollection toolStrips)
                {
                foreach (ToolStrip toolStrip in toolStrips)
                    {
                    foreach (ToolStripItem item in toolStrip.Items)
                        {
                        ToolStripControlHost host = item as ToolStripControlHost;
                        if (null != host && host.Control is SearchBox)
                            {
                            return host.Control as SearchBox;
                            }
                        }
                    }
                return null;
                }

            /// <summary>
            /// Clears any previous search conditions from the search box, but preserves a user's ad-hoc search
            /// string.
            /// </summary>
            private void ClearSearchNode()
                {
                m_searchNode = null;

                m_searchBar.InfoText = m_searchBar.SearchString;
                }

            private static string GetSearchLabel(IList<ECQuery> queries)
                {
                string label = String.Empty;

                List<IECClass> classes = new List<IECClass>();

                foreach (ECQuery query in queries)
                    {
                    // A full-text filter string wins as the label. Otherwise the distinct class
                    // labels are joined with ", ".
                    if (!String.IsNullOrEmpty(query.SubstringPropertyValuePreFilter))
                        {
                        return query.SubstringPropertyValuePreFilter;
                        }

                    foreach (SearchClass searchClass in query.SearchClasses)
                        {
                        if (!classes.Contains(searchClass.Class))
                            {
                            if (label.Length != 0)
                                label += ", ";
                            label += searchClass.Class.DisplayLabel;

                            classes.Add(searchClass.Class);
                            }
                        }
                    }

                return label;
                }

            private void AddToRecentSearches(IList<ECQuery> queries)
                {
                // Only a single query can replace an existing entry. The check matches by filter
                // text for full-text searches and by label for non-property searches.
                if (queries.Count == 1) // only track single class searches
                    foreach (ToolStripMenuItem existing in m_recentSearches)
                        {
                        if ((IsFullTextSearch(queries) && existing.Text == queries[0].SubstringPropertyValuePreFilter) ||
                            (!IsPropertySearch(queries) && existing.Text == GetSearchLabel(queries)))
                            {
                                m_recentSearches.Remove(existing);
                                break;
                                }
                        }

                ToolStripMenuItem newItem = new ToolStripMenuItem(GetSearchLabel(queries));
                newItem.Tag = queries;
                newItem.Click += RecentSearchItem_Click;
                m_recentSearches.Add(newItem);
                }

            /// <summary>
            /// Construct (or update) a new search node and execute the query it represents
            /// </summary>
            /// <param name="searchNode">The search node to update, or null to create a new search.</param>
            /// <param name="queries">The queries of the search.</param>
            private void ExecuteSearchCommand (SearchNavNode searchNode, IList<ECQuery> queries)
                {
                IExtendedParameters extendedParameters = Bentley.Collections.ExtendedParameters.Create();

                if (null != queries)
                    {
                    extendedParameters[CONFIGECPLUGIN_ADHOCSEARCH] = queries;
                    }

                SearchNavNode updateNode = null;
                if (null != searchNode)
                    {
                    // subtle issue - if the user toggles back-and-forth between different content groups
                    // with different search properties, we don't want to use the wrong search schema.
                    if (IsFullTextSearch(searchNode.Queries))
                        {
                        if (IsFullTextSearch(queries))
                            updateNode = searchNode;
                        }
                    else if (IsPropertySearch(searchNode.Queries))
                        {
                        if (IsPropertySearch(queries))
                            updateNode = searchNode;
                        }
                    else
                        {
                        updateNode = searchNode;
                        }
                    }

                if (null != updateNode)
                    {
                    extendedParameters[CONFIGECPLUGIN_SEARCHNAVNODE] = searchNode;
                    }

                // Custom-node settings from the control travel with the command, so the plugin
                // applies them to the search it creates.
                if (m_contentControl.ExtendedParameters.ContainsKey(CONFIGECPLUGIN_CUSTOMNODES))
                    {
                    extendedParameters[CONFIGECPLUGIN_CUSTOMNODES] = m_contentControl.ExtendedParameters[CONFIGECPLUGIN_CUSTOMNODES];
                    }

                AUICommandExecutor executor = AUICommandExecutor.GetInstance();

                if (null == updateNode)
                    {
                    executor.ExecuteCommand(m_contentControl.BaseNodeRepositoryConnection,
                                            CONFIGECPLUGIN_CREATENEWSEARCH,
                                            extendedParameters);
                    }
                else
                    {
                    executor.ExecuteCommand(m_contentControl.BaseNodeRepositoryConnection,
                                            CONFIGECPLUGIN_UPDATESEARCH,
                                            extendedParameters);
                    }

                // Adds to recent searches only when the command itself filled in the queries,
                // because the caller passed none.
                if (null == queries && extendedParameters.ContainsKey(CONFIGECPLUGIN_ADHOCSEARCH))
                    {
                    AddToRecentSearches(extendedParameters[CONFIGECPLUGIN_ADHOCSEARCH] as IList<ECQuery>);
                    }

                // After any search, the pending search node is dropped and the info text is reset
                // to the typed string.
                ClearSearchNode();
                }

            private static bool IsFullTextSearch(IList<ECQuery> queries)
                {
                // Full-text means exactly one query with a substring filter.
                return queries.Count == 1 && !String.IsNullOrEmpty(queries[0].SubstringPropertyValuePreFilter);
                }

            private static bool IsPropertySearch(IList<ECQuery> queries)
                {
                // Property searches are marked by a key in the first query's extended data.
                return (queries.Count > 0) && queries[0].ExtendedData.ContainsKey("SEARCHBARRESULTS");
                }
            #endregion

            /// <summary>
            /// Triggers the size changed event on the ContentControl
            /// </summary>
            private void TriggerSizeChanged()
                {
                base.OnSizeChanged(new EventArgs());
                }
            }
        /// <summary>
        /// This is a panel used to display an Image using the IImageService.
        /// </summary>
        internal class ImageContentPanel : ContentPanel
            {
            PictureBox m_pictureBox;

            /// <summary>
            /// Construct a new ImageContentPanel from a panel and a content group
            /// </summary>
            /// <param name="parent">A panel to use to create an ImageContentPanel</param>
            /// <param name="contentGroup">A content group describing the image</param>
            public ImageContentPanel(Control parent, ContentGroup contentGroup, IAUISelectionControl selectionControl, string moniker, ContentControl contentControl)
                : base (parent, moniker, selectionControl, contentGroup, contentControl)
                {
                if (null != ContentControl && null != ContentControl.BeforeControlCreate)
                    ContentControl.BeforeControlCreate(ContentControl,
                                                       new ContentControlEventArgs(contentGroup,
                                                                                   selectionControl,
                                                                                   null));

                m_pictureBox = new PictureBox();
                m_pictureBox.Location = new System.Drawing.Point(10, 10);
                m_pictureBox.Size = new System.Drawing.Size(140, 140);
                m_pictureBox.Anchor = ((AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
                m_pictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
                m_pictureBox.BorderStyle = BorderStyle.None;
                Content.Controls.Add(m_pictureBox);

                if (null != ContentControl && null != ContentControl.AfterControlCreate)
                    ContentControl.AfterControlCreate(ContentControl,
                                                      new ContentControlEventArgs (contentGroup,
                                                                                   selectionControl,
                                                                                   m_pictureBox));

                // Called from the constructor, so the image loads as soon as the panel is built.
                OnRefresh(contentGroup, selectionControl);
                }

            /// <summary>
            /// Handles an image content group by looking up the image ID and loading it into the picture box.
            /// </summary>
            /// <param name="contentGroup">The content group describing the image</param>
            /// <param name="selectionControl">The selection to display the image for</param>
            override public bool OnRefresh(ContentGroup contentGroup, IAUISelectionControl selectionControl)
                {
                string imageID = null;
                // Up to 1000 elements are requested, but only the first is used, and it must be a
                // string image id. Every missing piece leaves the box empty and still reports
                // content, so the panel stays in place.
                using (ContentServicePageableContainer container = ContentServiceFactory.GetService().GetContents(ContentControl.BaseNodeRepositoryConnection, contentGroup, selectionControl, 1000, ContentControl.ExtendedParameters))
                    {
                    if (0 == container.Count)
                        {
                        // no content
                        return true;
                        }

                    ContentServiceElement element = container.GetElement(0);
                    if (null == element)
                        {
                        return true;
                        }

                    imageID = element.Element as String;
                    }
                if (null == imageID)
                    {
                    return true;
                    }

                Image image = GetFromImageService(imageID);

                if (null == image)
                    {
                    // no image located
                    return true;
                    }

                m_pictureBox.Image = image;
                return true;
                }

            /// <summary>
            /// Pulls an image from the image service using its ID.
            /// </summary>
            /// <param name="imageID">The ID of the image to request.</param>
            /// <returns>The requested image.</returns>
            private Image GetFromImageService(string imageID)
                {
                try
                    {
                    // we try to pull the content from the image service
                    ECImage img = ImageServiceFactory.GetService().GetImage(ContentControl.BaseNodeRepositoryConnection, new ImageKey (imageID));

                    if (null != img)
                        {
                        // we got it back so it returned the image
                        return img.Image;
                        }

                    // otherwise download the image into the temp folder
                    String tempFolder = System.IO.Path.GetFullPath(System.IO.Path.GetTempPath());
                    // Only the part after the last "/" is used as the local file name. Empty names
                    // and "." or ".." are rejected.
                    String fileName = System.IO.Path.GetFileName(imageID.Substring(imageID.LastIndexOf("/") + 1));
                    if (String.IsNullOrEmpty(fileName) || fileName == "." || fileName == "..")
                        {
                        return null;
                        }

                    String savePathTemp = System.IO.Path.GetFullPath(System.IO.Path.Combine(tempFolder, fileName));
                    // The full path must stay inside the temp folder. Otherwise nothing is read or
                    // written.
                    if (!savePathTemp.StartsWith(tempFolder, StringComparison.OrdinalIgnoreCase))
                        {
                        return null;
                        }

                    // An existing file is reused as a cache and not downloaded again.
                    if (!System.IO.File.Exists(savePathTemp))
                        {
                        System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.HttpWebRequest.Create(imageID);

                        // Once the WebRequest sent, for GET requests, we can get stream associated with the response.
                        System.Net.WebResponse response = request.GetResponse();
                        // Gets the stream associated with the response.
                        System.IO.Stream receiveStream = response.GetResponseStream();
                        System.Byte[] buffer;
                        // Pipes the stream to a higher level stream reader with the required encoding format.
                        using (System.IO.BinaryReader readStream = new System.IO.BinaryReader(receiveStream))
                            {
                            // At most 500000 bytes are read. Longer responses are truncated to
                            // that size.
                            buffer = readStream.ReadBytes(500000);
                            readStream.Close();
                            }

                        response.Close();

                        using (System.IO.FileStream fs = new System.IO.FileStream (savePathTemp, System.IO.FileMode.Create))
                            {
                            // Writes a block of bytes to this stream using data from a byte array.
                            using (System.IO.BinaryWriter writeStream = new System.IO.BinaryWriter(fs))
                                {
                                writeStream.Write(buffer);
                                fs.Close ();
                                writeStream.Close ();
                                }
                            }
                        }

                    return Image.FromFile (savePathTemp);
                    }
                catch (Exception exception)
                    {
                    Bentley.Exceptions.HandlingPolicy.Apply(exception);
                    return null;
                    }
                }
            }
        /// <summary>
        /// Displays a message indicating that no content group matches the active node.
        /// </summary>
        internal class NoContentPanel : ContentPanel
        {
            System.Windows.Forms.Label m_label;
            /// <summary>
            /// Create a NoContentPanel using the default messages.
            /// </summary>
            /// <param name="parent">The Panel to parent the new panel on.</param>
            /// <param name="moniker">The moniker of the current field group. </param>
            /// <param name="selectionControl">The SelectionControl being used for this panel.</param>
            public NoContentPanel (Control parent, string moniker, IAUISelectionControl selectionControl, ContentControl contentControl)
                : base (parent, moniker, selectionControl, null, contentControl)
                {
                string messageText;

                // No selection gives the "no content" message. A selection that still produced
                // nothing gives the "cannot display" message.
                if (null == selectionControl || 1 > selectionControl.SelectedDisplayItemsCount)
                    {
                    messageText = LocalizedStrings.NoContentAvailableToDisplay;
                    }
                else
                    {
                    messageText = LocalizedStrings.CannotDisplayContent;
                    }

                CommonContructor (selectionControl, messageText);
                }

            /// <summary>
            /// Create a NoContentPanel.
            /// </summary>
            /// <param name="parent">The Panel to parent the new panel on.</param>
            /// <param name="moniker">The moniker of the current field group. </param>
            /// <param name="selectionControl">The SelectionControl being used for this panel.</param>
            /// <param name="messageText">The messaget to display.</param>
            public NoContentPanel (Control parent, string moniker, IAUISelectionControl selectionControl, ContentControl contentControl, string messageText)
                : base (parent, moniker, selectionControl, null, contentControl)
                {
                CommonContructor (selectionControl, messageText);
                }

            /// <summary>
            /// Handles the initialization of the object by creating the actual content of the panel.
            /// </summary>
            /// <param name="selectionControl">The SelectionControl to display information for.</param>
            /// <param name="messageText">The messaget to display.</param>
            private void CommonContructor (IAUISelectionControl selectionControl, string messageText)
                {
                ContentGroup groupNull = null;

                if (null != ContentControl && null != ContentControl.BeforeControlCreate)
                    ContentControl.BeforeControlCreate (ContentControl,
                                                        new ContentControlEventArgs(groupNull,
                                                                                    selectionControl,
                                                                                    null));

                m_label = new System.Windows.Forms.Label();
                m_label.Dock = DockStyle.Fill;
                m_label.TextAlign = ContentAlignment.MiddleCenter;
                m_label.Text = messageText;

                if (null != ContentControl && null != ContentControl.AfterControlCreate)
                    ContentControl.AfterControlCreate (ContentControl,
                                                       new ContentControlEventArgs(groupNull,
                                                                                   selectionControl,
                                                                                   m_label));

                Content.Controls.Add (m_label);
                }

            /// <summary>
            /// Triggers whenever a show at most refresh in a panel.
            /// Disposes of itself and replaces itself with a new panel that has content if available.
            /// </summary>
            /// <param name="contentGroup">The contentGroup to use for this panel.</param>
            /// <param name="selectionControl">The IAUISelectionControl being passed by the control.</param>
            /// <returns>Always true.</returns>
            public override bool OnRefresh(ContentGroup contentGroup, IAUISelectionControl selectionControl)
                {
                // A refresh replaces the placeholder with the real group. The parent is emptied,
                // the group is redrawn with the parent moniker, because DisplayContentGroup
                // appends the group name again, and then this panel disposes itself.
                Panel parentPanel = Parent as Panel;

                // Clear out the parent
                foreach (Control control in parentPanel.Controls)
                    {
                    control.Dispose();
                    }

                parentPanel.Controls.Clear();

                ContentControl.DisplayContentGroup(selectionControl, parentPanel, contentGroup, Bentley.EC.Controls.ContentControl.RemoveGroupFromMoniker(Moniker));

                this.Dispose();

                return true;
                }

            /// <summary>
            /// Triggers when an update should occur.  Triggers a refresh for this object.
            /// </summary>
            /// <param name="instanceChangeRecords">The instance change map describing what changed.</param>
            /// <param name="relationshipChangeRecords">The relationship change map describing what changed.</param>
            /// <param name="updateStatus">The how the content was updated and how it should be handled.</param>
            /// <returns>Always true.</returns>
            public override bool OnUpdate(IDictionary<IECKey, InstanceChangeRecord> instanceChangeRecords, IDictionary<IECKey, RelationshipChangeRecord> relationshipChangeRecords, out ContentUpdateStatus updateStatus)
                {
                // A placeholder cannot update in place. It asks for a full refresh and reports the
                // model as refreshed.
                ContentControl.Refresh();
                updateStatus = ContentUpdateStatus.RefreshAll;
 
                return true;
                }

            /// <summary>
            /// Updates a message displayed on a control based on the selection state.
            /// </summary>
            /// <param name="selectionControl">The SelectionControl to create a message for.</param>
            public void UpdateMessage(IAUISelectionControl selectionControl)
                {
                if (null == selectionControl || 0 >= selectionControl.SelectedDisplayItemsCount)
                    {
                    m_label.Text = LocalizedStrings.NoContentAvailableToDisplay;
                    }
                else
                    {
                    m_label.Text = LocalizedStrings.CannotDisplayContent;
                    }
                }
            }
        /// <summary>
        /// This is a ContentPanel displaying an IECContentModel in a ContentModelGrid or ContentModelList.
        /// </summary>
        internal class ListGridContentPanel : ContentPanel
            {
            private ContentModelObserver m_observer = null;
            private const int PAGESIZE = 100;

            /// <summary>
            /// Construct a new ListGridContentPanel.
            /// </summary>
            /// <param name="parent">The widget to parent this panel on.</param>
            /// <param name="observer">The IECContentModelObserver to use to create the panel.  This also contains the view.</param>
            /// <param name="moniker">The moniker of this panel.</param>
            /// <param name="selectionControl">The selection control to show this panel for.</param>
            public ListGridContentPanel(Control parent, ContentModelObserver observer, string moniker, IAUISelectionControl selectionControl, ContentGroup contentGroup, ContentControl contentControl)
                : base (parent, moniker, selectionControl, contentGroup, contentControl)
                {
                m_observer = observer;
                }

            /// <summary>
            /// Triggers when a refresh occurs.  
            /// </summary>
            /// <param name="contentGroup">The contentGroup to use for this panel.</param>
            /// <param name="selectionControl">The IAUISelectionControl that this panel should describe at its refresh.</param>
            /// <returns>False if there is no content to display.</returns>
            public override bool OnRefresh(ContentGroup contentGroup, IAUISelectionControl selectionControl)
                {
                // The adapter is rebuilt each time, so the observer queries the new group and
                // selection. The query uses session scope when there is no base connection.
                if (null == ContentControl.BaseNodeRepositoryConnection)
                    {
                    m_observer.ModelAdapter = new ContentServiceContentModelAdapter(contentGroup, ContentControl.Session, PAGESIZE, ContentControl.ExtendedParameters);
                    }
                else
                    {
                    m_observer.ModelAdapter = new ContentServiceContentModelAdapter(contentGroup, ContentControl.BaseNodeRepositoryConnection, selectionControl, PAGESIZE, ContentControl.ExtendedParameters);
                    }

                ContentServicePageableContainer container = m_observer.PageableContainer;
                if (null == container || 0 == container.Count)
                    {
                    // no content... show the no content panel
                    return false;
                    }

                return true;
                }

            /// <summary>
            /// Triggers when a records should be updated due to instances or relationships changing in this.content control.
            /// </summary>
            /// <param name="instanceChangeRecords">The instances that changed.</param>
            /// <param name="relationshipChangeRecords">The relationships that changed.</param>
            /// <param name="updateStatus">The resulting status from the update.</param>
            /// <returns>True if the rows were updated. False if no row was updated and the panel needs to be removed.</returns>
            public override bool OnUpdate(IDictionary<IECKey, InstanceChangeRecord> instanceChangeRecords, IDictionary<IECKey, RelationshipChangeRecord> relationshipChangeRecords, out ContentUpdateStatus updateStatus)
                {
                bool fireEvent = this.ContentControl.SuppressEventsFire;
                this.ContentControl.SuppressEventsFire = true;

                IEnumerable<IECInstance> selectedInstances;
                try
                    {
                    selectedInstances = null;

                    // The selected instances are captured before updating, because a full model
                    // refresh loses the selection. They are reselected afterwards.
                    if (0 < m_observer.SelectedDisplayItemsCount)
                        {
                        // Copied into a list, so the captured selection does not depend on the
                        // observer after UpdateModel.
                        selectedInstances = m_observer.SelectedDisplayItems.Select (item => item.IECInstance).ToList ();
                        }

                    updateStatus = m_observer.UpdateModel(instanceChangeRecords, relationshipChangeRecords);

                    //if the model was refreshed, try to set content control again
                    if (updateStatus == ContentUpdateStatus.RefreshAll)
                        {
                        // A full model refresh re-applies the current selection. When that changes
                        // nothing, a refresh is forced.
                        if (!this.ContentControl.SetBaseNodes(ContentControl.BaseNodeRepositoryConnection, this.SelectionControl.SelectedDisplayItems))
                            {
                            this.ContentControl.Refresh();
                            }
                        if (null != selectedInstances)
                            {
                            SelectIECInstances(selectedInstances);
                            }
                        }
                    }
                finally
                    {
                    this.ContentControl.SuppressEventsFire = fireEvent;
                    }

                ContentServicePageableContainer container = m_observer.PageableContainer;
                if (null == container || 0 == container.Count)
                    {
                    // no content... show the no content panel
                    return false;
                    }

                // returns
                return (ContentUpdateStatus.RefreshAll == updateStatus ? false : true);
                }

            /// <summary>
            /// Triggers when the retain previous view state event is triggered.  Calls for the observer to retain previous fields
            /// </summary>
            public override void OnRetainPreviousViewState()
                {
                m_observer.RetainPreviousFields = ContentControl.RetainPreviousViewState;
                }

            /// <summary>
            /// Triggers to select IECInstances in the observer.  Allows this.panel to update the selected instances.
            /// </summary>
            /// <param name="instances">The instances to select.</param>
            public override void SelectIECInstances(IEnumerable<IECInstance> instances)
                {
                m_observer.SelectIECInstances(instances);
                }

            // Properties
            /// <summary>
            /// Gets the ContentModelObserver which contains the IECContentModel and view.
            /// </summary>
            public ContentModelObserver ModelObserver { get { return m_observer; } }
            }

        /// <summary>
        /// Simple class for displaying information about an object.
        /// </summary>
        internal class PropertyPaneContentPanel : ContentPanel
            {
            // can be used to re-create the UI state between invocations of the Detail View
            private const string StateSavingFileName = "PropertyPaneContentGroup";

            // Editor control components
            private Button m_saveButton = null;
            private Button m_undoButton = null;

            // Property grid used as basis for displaying the property hierarchy
            private ECPropertyPane m_ecPropGrid = null;

            private Bentley.EC.Presentation.Content.ContentServicePageableContainer m_container;
            private DataGrid m_dataGrid = null;
            bool m_resultSetContainsECInstanceLists;
            ContentGroup m_contentGroup;
            Control m_parent;
            #region Constructors and initializers
            /// <summary>
            /// Constructor that takes a parent control, IECInstance, and a name.
            /// </summary>
            /// <param name="parent">The parent control.</param>
            /// <param name="contentGroup">The content group.</param>
            /// <param name="moniker">The name of the field group.</param>
            /// <param name="resultSetContainsECInstanceLists">Indicates whether the resultset returned from the functional query contains IECInstance or ECInstanceList</param>
            public PropertyPaneContentPanel(Control parent, ContentGroup contentGroup, IAUISelectionControl selectionControl, string moniker, ContentControl contentControl, bool resultSetContainsECInstanceLists)
                : base (parent, moniker, selectionControl, contentGroup, contentControl)
                {
                this.m_parent = parent;
                this.m_resultSetContainsECInstanceLists = resultSetContainsECInstanceLists;
                OnRefresh(contentGroup, selectionControl);
                }
            #endregion

            /// <summary>
            /// Handles a completely new panel needing to be loaded.
            /// </summary>
            /// <param name="contentGroup">The content group to render</param>
            /// <param name="selectionControl">The selection to load the content for</param>
            override public bool OnRefresh(ContentGroup contentGroup, IAUISelectionControl selectionControl)
                {
                // The group is stored for OnUpdate, which queries with it later.
                m_contentGroup = contentGroup;

                // execute the functional query
                Bentley.EC.Presentation.Content.ContentServicePageableContainer container =
                    Bentley.EC.Presentation.Content.ContentServiceFactory.GetService().GetContents(ContentControl.BaseNodeRepositoryConnection, contentGroup, selectionControl, 1000, ContentControl.ExtendedParameters);

                // A panel without content disposes its container and returns false, so the caller
                // removes it.
                if (0 == container.Count)
                    {
                    container.Dispose();
                    return false;
                    }

                UpdatePropertyPanePanel(container, contentGroup, selectionControl);
                return true;
                }

            /// <summary>
            /// Triggers when content is updated and changed records are sent to the panel for updating.
            /// </summary>
            /// <param name="instanceChangeRecords">The records for the instances that changed.</param>
            /// <param name="relationshipChangeRecords">The records for the relationships that changed.</param>
            /// <param name="updateStatus">The resulting status of the update action.</param>
            /// <returns>True if the panel was updated. False if it should be removed.</returns>
            public override bool OnUpdate(IDictionary<IECKey, InstanceChangeRecord> instanceChangeRecords, IDictionary<IECKey, RelationshipChangeRecord> relationshipChangeRecords, out ContentUpdateStatus updateStatus)
                {
                updateStatus = ContentUpdateStatus.RefreshAll;

                // Without a loaded container there is nothing to update, and the panel reports
                // removal.
                if (null == m_container)
                    return false;

                Bentley.EC.Presentation.Content.ContentServicePageableContainer containerChange = null;
                // The content service returns only the changed elements. They are merged into the
                // existing container below. The change container is disposed in finally on every
                // path.
                updateStatus = Bentley.EC.Presentation.Content.ContentServiceFactory.GetService().UpdateContents(ContentControl.BaseNodeRepositoryConnection, out containerChange, m_contentGroup, this.SelectionControl, 1000, instanceChangeRecords, relationshipChangeRecords, this.ContentControl.ExtendedParameters);
                try
                    {
                    if (ContentUpdateStatus.RefreshAll == updateStatus)
                        {
                        return false;
                        }

                    Bentley.EC.Presentation.Content.ContentServicePageableContainer newContainer;

                    if (ContentUpdateStatus.RefreshAll == updateStatus)
                        {
                        ContentControl.Refresh();
                        }
                    // else if update and changeset is available, update the panel using its results
                    else if (null != containerChange)
                        {
                        // The merged container replaces the panel's content. An empty result means
                        // every instance was removed, so the panel asks to be replaced.
                        newContainer = GetUpdatedContainer(m_container, containerChange);
                        if (0 < newContainer.Count)
                            {
                            UpdatePropertyPanePanel (newContainer,
                                                     m_contentGroup,
                                                     this.SelectionControl);
                            }
                        else
                            {
                            newContainer.Dispose();
                            return false;
                            }
                        }
                    // else nothing to update; do nothing
                    }
                finally
                    {
                    if (null != containerChange)
                        {
                        containerChange.Dispose();
                        }
                    }

                // return true unless we need to refresh
                return true;
                }

            /// <summary>
            /// Combines an old container with new updated instances.
            /// </summary>
            /// <param name="oldContainer">The old container with outdated instances.</param>
            /// <param name="updateContainer">The container with updated instances.</param>
            /// <returns>A new container with the combined result.</returns>
            static private Bentley.EC.Presentation.Content.ContentServicePageableContainer GetUpdatedContainer (Bentley.EC.Presentation.Content.ContentServicePageableContainer oldContainer, Bentley.EC.Presentation.Content.ContentServicePageableContainer updateContainer)
                {
                // segregate the change set objects into two lists and two dictionaries
                // these allow quick lookups by ECInstanceId
                IList<IECInstance> newInstances = new List<IECInstance>();
                // Changed instances are indexed by instance id. New instances are kept apart and
                // appended at the end. Dictionary.Add throws on a duplicate id within one change
                // set.
                IDictionary<string, Bentley.EC.Presentation.Content.ContentServiceElement> changeSetObjectInstances = new Dictionary<string, Bentley.EC.Presentation.Content.ContentServiceElement> ();

                foreach (Bentley.EC.Presentation.Content.ContentServiceElement element in updateContainer.ElementsInAllPages)
                    {
                    if (null != element)
                        {
                        IECInstance instance = element.Element as IECInstance;
                        if (null != instance)
                            {
                            if (Bentley.EC.Persistence.ChangeSetElementState.New == element.ElementChangeSetElementState)
                                {
                                newInstances.Add (instance);
                                }
                            else
                                {
                                changeSetObjectInstances.Add (instance.InstanceId, element);
                                }
                            }
                        }
                    }

                // Decides whether new instances are wrapped in lists. The last existing element
                // sets it: lists make it true and single instances make it false. With no existing
                // elements it stays true.
                bool replyAsList = true;

                // iterate through the current container, creating a new list for the new values
                IList<object> newElements = new List<object> ();
                foreach (Bentley.EC.Presentation.Content.ContentServiceElement element in oldContainer.ElementsInAllPages)
                    {
                    if (null != element)
                        {
                        // if the container has ECInstances, then it is safe to downcast to IECInstance
                        IECInstance currentInstance = element.Element as IECInstance;
                        if (null != currentInstance)
                            {
                            // at least one of the elements in the result set is an IECInstance rather than an ECInstanceList
                            replyAsList = false;

                            Bentley.EC.Presentation.Content.ContentServiceElement changeSetObject;
                            // does the change set object contain the ECInstance?
                            if (changeSetObjectInstances.TryGetValue (currentInstance.InstanceId, out changeSetObject))
                                {
                                if (Bentley.EC.Persistence.ChangeSetElementState.Modified == changeSetObject.ElementChangeSetElementState)
                                    {
                                    // add the result to the new list
                                    newElements.Add(changeSetObject.Element);
                                    }
                                //else, the instance has been deleted, so don't put it in the new tree.
                                }
                            else
                                {
                                // since the change set doesn't contain the instance, it is read object still good
                                newElements.Add (element.Element);
                                }
                            }
                        else
                            {
                            // otherwise the element may be an ECInstanceList
                            Bentley.ECObjects.Instance.ECInstanceList currentList = element.Element as Bentley.ECObjects.Instance.ECInstanceList;
                            if (null != currentList)
                                {
                                // fix up the instance within the list and trim the list as instances change
                                replyAsList = true;

                                // create a new list for the row value
                                Bentley.ECObjects.Instance.ECInstanceList list = new Bentley.ECObjects.Instance.ECInstanceList ();
                                list.Has2DData = currentList.Has2DData;
                                list.Has3DData = currentList.Has3DData;

                                foreach (IECInstance instance in currentList)
                                    {
                                    Bentley.EC.Presentation.Content.ContentServiceElement changeSetObject;

                                    // does the change set object contain the ECInstance?
                                    if (changeSetObjectInstances.TryGetValue (instance.InstanceId, out changeSetObject))
                                        {
                                        if (Bentley.EC.Persistence.ChangeSetElementState.Modified == changeSetObject.ElementChangeSetElementState)
                                            {
                                            // add the result to the new list
                                            list.Add (changeSetObject.Element as Bentley.ECObjects.Instance.IECInstance);
                                            }
                                        //else, the instance has been deleted, so don't put it in the new tree.
                                        }
                                    else
                                        {
                                        // since the change set doesn't contain the instance, it is read object still good
                                        list.Add (instance);
                                        }
                                    }

                                // Lists left empty after deletions are dropped, so no empty rows
                                // remain.
                                if (0 < list.Count)
                                    {
                                    newElements.Add (list);
                                    }
                                }
                            }
                        }
                    }

                //
                // add additional instances into the tree
                //
                foreach (IECInstance currentInstance in newInstances)
                    {
                    if (replyAsList)
                        {
                        // create a set of sets of lists
                        Bentley.ECObjects.Instance.ECInstanceList list = new Bentley.ECObjects.Instance.ECInstanceList ();
                        list.Add (currentInstance);

                        // add the instance to the new list
                        newElements.Add (list);
                        }
                    else
                        {
                        // add the instance to the new list
                        newElements.Add (currentInstance);
                        }
                    }

                //
                // create a new container with the new list
                //
                return new Bentley.EC.Presentation.Content.ContentServicePageableContainer (oldContainer.Connection,
                                                                                            newElements.Count,
                                                                                            updateContainer.PageSize,
                                                                                            newElements,
                                                                                            updateContainer.ContentGroup);
                }

            /// <summary>
            /// Updates the property pane panel based on the instance lists set of the new and updated container.
            /// </summary>
            /// <param name="container">The Pageable Container to get the object and update the existing with.</param>
            /// <param name="contentGroup">The ContentGroup with additional information for loading the panel.</param>
            private void UpdatePropertyPanePanel(Bentley.EC.Presentation.Content.ContentServicePageableContainer container, ContentGroup contentGroup, IAUISelectionControl selectionControl)
                {
                // The baseline setting is copied from the control. Undo and revert after a failed
                // save only work when it is enabled.
                container.PersistenceChangeSetBaselineEnabled = this.ContentControl.PersistenceChangeSetBaselineEnabled;

                // load the results into an ECInstanceListSet that is to be used as the datasource for the property grid
                Bentley.ECObjects.Instance.ECInstanceListSet instanceSet = new Bentley.ECObjects.Instance.ECInstanceListSet ();

                //
                // determine if the result set contains ECInstanceLists (return type 2 in the query) or if they are just ECInstances
                //
                bool useAdaptedInstances = contentGroup.CustomAttributes.ContainsKey (UseAdaptedInstances);
                if (useAdaptedInstances)
                    {
                    object useAdaptedInstancesValue = contentGroup.CustomAttributes[UseAdaptedInstances];
                    useAdaptedInstances = (null != useAdaptedInstancesValue && false.Equals (useAdaptedInstancesValue)) ? false : true;
                    }
                else
                    {
                    // if the related fields are used, adapt the instances; if not, use the raw instances
                    useAdaptedInstances = (null != contentGroup) ? contentGroup.HasRelatedFields : false;
                    }

                //
                // load instances into ECInstanceListSet
                //
                for (int i = 0; i < container.Count; ++i)
                    {
                    Bentley.ECObjects.Instance.ECInstanceList list = null;

                    // The flag passed at construction, not the data, decides how each element is
                    // read. It comes from the "Propertypane_For_ComposedInstances" display type.
                    if (this.m_resultSetContainsECInstanceLists)
                        {
                        if (useAdaptedInstances)
                            {
                            list = container.GetElementAsLightweightECInstanceList (i);
                            }
                        else
                            {
                            list = container.GetElementAsECInstanceList(i);
                            }
                        }
                    else
                        {
                        // otherwise, read the result set of ECInstances
                        Bentley.ECObjects.Instance.IECInstance instance = container.GetElementAsECInstance (i);
                        if (null != instance)
                            {
                            // put the ECInstance into an ECInstanceList
                            list = new Bentley.ECObjects.Instance.ECInstanceList();
                            list.Add (instance);

                            // no need to try to adapt the instances because an ECInstance can
                            // not be adapted to more than one class
                            }
                        }

                    if (null != list)
                        {
                        instanceSet.Add (list);
                        }
                    }

                // if any instances exist, then load them into a property pane UI widget; otherwise, load the data grid
                if (null != instanceSet && 0 < instanceSet.Count)
                    {
                    UpdatePropertyPane(container, instanceSet, ContentControl.FilterList, ContentControl.MenuProviderList, ContentControl.DragDropMonikerProvider);

                    // A property pane with no common categories, typical for unrelated classes, is
                    // replaced by a "no common properties" placeholder. This panel is then
                    // disposed, so the method returns at once.
                    if (0 == m_ecPropGrid.CategoriesCount)
                    {
                        Panel parentPanel = m_parent as Panel;
                        if (null != parentPanel)
                        {
                            parentPanel.Controls.Add(new ContentControl.NoContentPanel(parentPanel, Moniker, selectionControl, this.ContentControl, LocalizedStrings.NoCommonProperties));
                            this.Dispose();
                            return;
                        }
                    }
                    }
                else
                    {
                    UpdateDataGrid(container, contentGroup);
                    }
                }

            /// <summary>
            /// Clears the panel of all controls and resets the control.
            /// </summary>
            private void Clear()
                {
                foreach (Control control in Content.Controls)
                    {
                    control.Dispose();
                    }
                Content.Controls.Clear();

                m_dataGrid = null;
                m_ecPropGrid = null;
                }

            /// <summary>
            /// Set up our property grid
            /// </summary>
            /// <param name="instanceSet">The instances to display.</param>
            /// <param name="menuProviderList">The menu provider list.</param>
            private void UpdatePropertyPane(Bentley.EC.Presentation.Content.ContentServicePageableContainer container, Bentley.ECObjects.Instance.ECInstanceListSet instanceSet, Bentley.ECObjects.UI.ECFilterList filterList, Bentley.ECObjects.UI.ECMenuProviderList menuProviderList, IECDragDropMonikerProvider dragDropMonikerProvider)
                {
                // Whether buttons existed before decides how the pane height changes below.
                bool hasButtons = (null == m_saveButton) ? false : true;

                // If we were the data table grid we need to get rid of it.
                if (null != m_dataGrid)
                    {
                    Clear();
                    }

                // If we were the pane grid we might have the buttons in which case we need to get
                // rid of those so we can setup the simple pane.
                if (null != m_saveButton)
                    {
                    m_saveButton.Dispose();
                    }

                if (null != m_undoButton)
                    {
                    m_undoButton.Dispose();
                    }

                m_saveButton = null;
                m_undoButton = null;

                // The previous container is released and unhooked before the new one is stored, so
                // stale events cannot enable the buttons.
                this.DisposeContainer();

                m_container = container;

                //
                // create a brand new pane grid
                //
                bool readOnly = ContentControl.ReadOnly;

                // Edits are allowed only when the control is not read-only and the connection
                // policy reports updates as supported.
                if (!readOnly && null != ContentControl.BaseNodeRepositoryConnection)
                {
                    Bentley.EC.Persistence.PersistenceServicePolicy policy =
                        Bentley.EC.Persistence.PersistenceServiceFactory.GetService().GetRepositoryConnectionPolicy(ContentControl.BaseNodeRepositoryConnection, null, Bentley.EC.Persistence.PersistenceServicePolicy.PolicyAssertionNames.Updateable);

                    readOnly = !policy.Updateable.Supported;
                }

                // The pane is created once and reused. Later refreshes swap its instance set and
                // read-only state instead of rebuilding it, which keeps the user's expanded state.
                if (null == m_ecPropGrid)
                    {
                    if (null != ContentControl && null != ContentControl.BeforeControlCreate)
                        ContentControl.BeforeControlCreate(ContentControl,
                                                           new ContentControlEventArgs(m_contentGroup,
                                                                                       this.SelectionControl,
                                                                                       null));

                    // ensure the settings file exists
                    if (false == PersistentSettingsManager.SettingsExist)
                        {
                        PersistentSettingsManager.ConfigureInstance (StateSavingFileName);
                        }

                    m_ecPropGrid = new ECPropertyPane(instanceSet,
                        filterList,
                        menuProviderList,
                        StateSavingFileName, true, true, true, StateSavingFileName,
                        200, readOnly, ContentControl.DisablePropertiesSorting);
                    m_ecPropGrid.Width = Content.Width - 10;        // same for Height to make the entire page accessible
                    m_ecPropGrid.Height = Content.Height - 10;
                    m_ecPropGrid.Location = new System.Drawing.Point(5, 5);
                    m_ecPropGrid.Anchor = ((AnchorStyles) (((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right))));
                    m_ecPropGrid.DragDropMonikerProvider = dragDropMonikerProvider;

                    m_ecPropGrid.AfterPropertyValueEdit += new EventHandler<ECMultiInstanceChangeEventArgs>(ECPropertyGrid_AfterPropertyValueEdit);

                    if (null != ContentControl.PropertySelectedChangedHandler)
                        {
                        m_ecPropGrid.PropertySelectedChanged += ContentControl.PropertySelectedChangedHandler;
                        m_ecPropGrid.SelectionMode = true;
                        }

                    Content.Controls.Add(m_ecPropGrid);

                    if (null != ContentControl && null != ContentControl.AfterControlCreate)
                        ContentControl.AfterControlCreate(ContentControl,
                                                          new ContentControlEventArgs(m_contentGroup,
                                                                                      this.SelectionControl,
                                                                                      m_ecPropGrid));
                    }
                else
                    {
                    m_ecPropGrid.IsReadOnly = readOnly;
                    m_ecPropGrid.SetInstanceListSet (instanceSet);
                    }

                //
                // configure the save/undo buttons as needed
                //
                bool showButtons = (null != m_container.ContentGroup && m_container.ContentGroup.CustomAttributes.ContainsKey ("ShowPropertyPaneButtons ") && !((bool) m_container.ContentGroup.CustomAttributes["ShowPropertyPaneButtons "])) || readOnly ? false : true;
                // Adding or removing the 30-pixel button row changes the pane height by the same
                // amount, so the two together keep their previous footprint.
                if (false == showButtons && true == hasButtons)
                    {
                    m_ecPropGrid.Height += 30;
                    }
                if (true == showButtons)
                    {
                    if (false == hasButtons)
                        {
                        m_ecPropGrid.Height -= 30;
                        }

                    ShowButtons();
                    }
                }

            /// <summary>
            /// Updates the Panel with a DataGrid to handle results that do not come back as relationships.
            /// </summary>
            /// <param name="container">The container to get the data to load the grid with.</param>
            /// <param name="contentGroup">The contentGroup to use for additional data for referencing as well.</param>
            private void UpdateDataGrid(Bentley.EC.Presentation.Content.ContentServicePageableContainer container, ContentGroup contentGroup)
                {
                // A data grid holds no live container. Any previous one is released, and the new
                // one is disposed once its page is copied into a DataSet.
                DisposeContainer();

                if (null == m_dataGrid)
                    {
                    Clear ();

                    // If we don't have a datagrid then we need to create one.  Clear anything in the previous tree.
                    m_dataGrid = new DataGrid();
                    m_dataGrid.Width = Content.Width - 10;
                    m_dataGrid.Height = Content.Height - 10;
                    m_dataGrid.Location = new System.Drawing.Point(5, 5);
                    m_dataGrid.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
                    Content.Controls.Add(m_dataGrid);
                    }

                DataSet dataSet = container.GetPageAsDataSet();
                m_dataGrid.DataSource = dataSet;

                if (null != contentGroup.FieldDisplayInfos && 0 < contentGroup.FieldDisplayInfos.Count)
                    {
                    m_dataGrid.PreferredColumnWidth = contentGroup.FieldDisplayInfos[0].Width;
                    }
                else
                    {
                    // Without display info, the grid width is shared equally across columns. For
                    // example, 600 pixels and 4 columns give 150 each.
                    m_dataGrid.PreferredColumnWidth = m_dataGrid.Width / dataSet.Tables[0].Columns.Count;
                    }

                m_dataGrid.DataMember = dataSet.Tables[0].TableName;

                container.Dispose();
                }

            override public bool SelectProperty(string className, string accessor)
                {
                if (null != m_ecPropGrid)
                    {
                    m_ecPropGrid.SelectProperty(className, accessor);
                    return true;
                    }
                return false;
                }
            #region Event Handlers
            private void ECPropertyGrid_AfterPropertyValueEdit(object sender, ECMultiInstanceChangeEventArgs args)
                {
                // Without a save button the pane saves on every edit. With buttons, edits wait for
                // Save, and Save is never called in read-only mode.
                if (null == m_saveButton && !ContentControl.ReadOnly)
                    {
                    Save(sender, args);
                    }
                }
            #endregion

            #region Save/Undo mechanism members

            #region Support Methods
            /// <summary>
            /// Unregister the event handlers from the previous IECInstanceListSet.
            /// </summary>
            private void DisposeContainer()
                {
                if (null == m_container)
                    {
                    return;
                    }

                m_container.ContainerChangesCommitted -= ContainerUnModified;
                m_container.ContainerChangesReverted -= ContainerUnModified;
                m_container.ContainerModified -= ContainerModified;
                m_container.Dispose();
                m_container = null;
                }

            /// <summary>
            /// Creates and sets up the save/undo buttons to allow for saving of pane modifications.
            /// </summary>
            private void ShowButtons()
                {
                // Create our tablePanel that flows the buttons
                TableLayoutPanel tablePanel = new TableLayoutPanel();
                tablePanel.ColumnCount = 2;
                tablePanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
                tablePanel.ColumnStyles.Add(new ColumnStyle());
                tablePanel.Dock = DockStyle.Bottom;
                tablePanel.Name = "tableLayoutPanel";
                tablePanel.RowCount = 1;
                tablePanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
                tablePanel.Height = 30;

                // Create the buttons
                m_saveButton = new Button();
                m_saveButton.AutoSize = true;
                m_saveButton.Margin = new System.Windows.Forms.Padding(4);
                m_saveButton.Text = LocalizedStrings.ContentControl_Save;
                m_saveButton.Enabled = false;
                m_saveButton.Width = 60;
                m_saveButton.Height = 20;
                m_saveButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
                m_saveButton.Dock = System.Windows.Forms.DockStyle.Right;
                // Both buttons reference the container they act on.
                m_saveButton.Tag = m_container;

                m_undoButton = new Button();
                m_undoButton.AutoSize = true;
                m_undoButton.Margin = new System.Windows.Forms.Padding(4);
                m_undoButton.Text = LocalizedStrings.ContentControl_Undo;
                m_undoButton.Enabled = false;
                m_undoButton.Width = 60;
                m_undoButton.Height = 20;
                m_undoButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
                m_undoButton.Dock = System.Windows.Forms.DockStyle.Right;
                m_undoButton.Tag = m_container;

                // Add the controls and place the buttons in the table
                tablePanel.Controls.Add(m_saveButton, 0, 0);
                tablePanel.Controls.Add(m_undoButton, 1, 0);
                this.ContentPanel.Controls.Add (tablePanel);

                // register the callbacks
                m_container.ContainerChangesCommitted += this.ContainerUnModified;
                m_container.ContainerChangesReverted += this.ContainerUnModified;

                m_container.ContainerModified += this.ContainerModified;

                m_undoButton.Click += undoButton_Click;
                m_saveButton.Click += saveButton_Click;
                }
            #endregion

            #region ContentPanel Overrides
            /// <summary>
            /// Dispose of resources.
            /// </summary>
            /// <param name="disposing">If true, dispose of any managed resources.</param>
            protected override void Dispose(bool disposing)
                {
                // The container is released so its change events no longer reference this panel.
                if (disposing)
                    {
                    DisposeContainer();
                    }

                base.Dispose(disposing);
                }
            #endregion

            #region Event Handlers and Callback Methods
            /// <summary>
            /// Enable the save button when member data is marked as modified.
            /// </summary>
            private void ContainerModified(Bentley.EC.Presentation.Content.ContentServicePageableContainer changeSet, Bentley.ECObjects.Instance.IECPropertyValue propValue)
                {
                if (null != changeSet && null != changeSet.Connection)
                    {
                    Bentley.EC.Persistence.PersistenceServicePolicy policy =
                        Bentley.EC.Persistence.PersistenceServiceFactory.GetService().GetRepositoryConnectionPolicy(changeSet.Connection);

                    // Save is enabled only if the connection policy allows updates. Undo is always
                    // enabled once something changed.
                    m_saveButton.Enabled = policy.Updateable.Supported;
                    }
                else
                    {
                    m_saveButton.Enabled = true;
                    }
                m_undoButton.Enabled = true;
                }

            /// <summary>
            /// Disable the save button when member data is marked as those changes are unmodified.
            /// </summary>
            private void ContainerUnModified(Bentley.EC.Presentation.Content.ContentServicePageableContainer container)
                {
                m_ecPropGrid.RefreshProperties(false);

                m_saveButton.Enabled = false;
                m_undoButton.Enabled = false;
                }

            /// <summary>
            /// Undo any changes since the last Save.
            /// </summary>
            /// <param name="sender">The object sending the message.</param>
            /// <param name="e">The arguments specific to this event.</param>
            private void undoButton_Click(object sender, EventArgs e)
                {
                // Revert needs a baseline. Without one, undo does nothing.
                if (m_container.PersistenceChangeSetBaselineEnabled)
                    {
                    m_container.RevertChanges ();
                    }
                }

            /// <summary>
            /// Save changes and update the existing objects.
            /// </summary>
            /// <param name="sender">The object sending the message.</param>
            /// <param name="e">The arguments specific to this event.</param>
            private void saveButton_Click(object sender, EventArgs e)
                {
                Save(sender, e);
                }

            /// <summary>
            /// Save IECInstances to the source.
            /// </summary>
            /// <param name="sender">The object sending the message.</param>
            /// <param name="e">The arguments specific to this event.</param>
            private void Save(object sender, EventArgs e)
                {
                try
                    {
                    // SaveIsInProgress brackets the commit and is cleared in finally on success
                    // and failure.
                    ContentControl.SaveIsInProgress = true;

                    // Commits with a lock-management operation in the sequence. The flag values
                    // are passed to ManageLockOperation as given.
                    IList<ECOperation> sequence = OperationSequenceHelper.CreateSequence (new ManageLockOperation (false, false, false, true));

                    // commit the changes
                    Bentley.EC.Presentation.Content.ContentServiceFactory.GetService().CommitChanges(m_container, null, WriteModifiers.None, null, sequence, null, this.ContentControl.ExtendedParameters);

                    // clear the persister state in case the user wants to continue modifying the same set of instances
                    Bentley.EC.Persistence.ChangeSet changeSet = m_container.GetPersistenceChangeSet();
                    if (null != changeSet)
                        {
                        changeSet.ResetChangeSetForReuseAfterSuccessfulCommit();
                        }
                    }
                catch (Exception exception)
                    {
                    // resynchronize the panel with the backend
                    if ((null != m_container) && m_container.PersistenceChangeSetBaselineEnabled)
                        {
                        m_container.RevertChanges (); // this will back out the unsaved changes
                        }

                    // tell the framework something bad happened; the omission of the re-throw means the framework *should* keep running
                    Bentley.Exceptions.HandlingPolicy.Apply(LocalizedStrings.MessageUnableToSaveData, exception, Bentley.Exceptions.HandlingPolicy.Names.LastChance);
                    }
                finally
                    {
                    ContentControl.SaveIsInProgress = false;
                    }
                }
            #endregion
            #endregion
            }

        /// <summary>
        /// This class handles a ContentPanel that is using a tabbed display.
        /// </summary>
        internal class TabContentPanel : ContentPanel
            {
            /// <summary>
            /// Tab Control for handling properties.
            /// </summary>
            private TabControl m_tabControl;

            /// <summary>
            /// Defines a new Tab Content Panel. Creates the initial tabs automatically.
            /// </summary>
            /// <param name="parent">The panel this goes into.</param>
            /// <param name="childGroups">The content groups to load extended information.</param>
            /// <param name="selectionControl">The selection control to use to in refreshing the tab.</param>
            /// <param name="moniker">The moniker of the fieldgroup</param>
            public TabContentPanel(Panel parent, List<ContentGroup> childGroups, IAUISelectionControl selectionControl, string moniker, ContentControl contentControl) : base(parent, moniker, selectionControl, null, contentControl)
                {
                if (null != ContentControl && null != ContentControl.BeforeControlCreate)
                    ContentControl.BeforeControlCreate(ContentControl,
                                                       new ContentControlEventArgs(childGroups,
                                                                                   selectionControl,
                                                                                   null));

                m_tabControl = new TabControl();
                m_tabControl.SelectedIndexChanged +=new EventHandler(tabGroup_SelectedTabChanged);
                m_tabControl.Name = parent.Name;
                m_tabControl.Size = parent.Size;
                m_tabControl.Dock = DockStyle.Fill;
                m_tabControl.Margin = new System.Windows.Forms.Padding(3);
                m_tabControl.Padding = new System.Drawing.Point(6, 3);

                for (int i = 0; i < childGroups.Count; i++)
                    {
                    TabPage tab = new TabPage(childGroups[i].Label);
                    tab.Margin = new System.Windows.Forms.Padding(3);
                    tab.Padding = new System.Windows.Forms.Padding(3);
                    tab.Dock = DockStyle.Fill;
                    tab.BackColor = Color.Transparent;
                    tab.Name = childGroups[i].Name;
                    tab.Tag = new ContentControl.ContentGroupItem(childGroups[i], tab, selectionControl, moniker);
                    m_tabControl.TabPages.Add(tab);
                    }

                // The last tab chosen in this control is reselected when it exists in the new set.
                // Otherwise the first tab is used.
                int selectedIndex = 0;

                if (!String.IsNullOrEmpty(ContentControl.GetSelectedTab()) && m_tabControl.TabPages.ContainsKey(ContentControl.GetSelectedTab()))
                    {
                    selectedIndex = m_tabControl.TabPages.IndexOfKey(ContentControl.GetSelectedTab());
                    }

                // Setting -1 first forces a SelectedIndexChanged even when the target index is
                // already 0. This draws the initial tab.
                m_tabControl.SelectedIndex = -1;
                m_tabControl.SelectedIndex = selectedIndex;

                Content.Controls.Add(m_tabControl);

                if (null != ContentControl && null != ContentControl.AfterControlCreate)
                    ContentControl.AfterControlCreate(ContentControl,
                                                       new ContentControlEventArgs(childGroups,
                                                                                   selectionControl,
                                                                                   m_tabControl));
                }

            /// <summary>
            /// Handles an entire refresh of a TabContentPanel.  Uses the provided contentGroup to refresh each tab's content group.
            /// </summary>
            /// <param name="contentGroup">The contentGroup used for child groups.</param>
            /// <param name="selectionControl">The new IAUISelectionControl</param>
            /// <returns>Always true.</returns>
            override public bool OnRefresh(ContentGroup contentGroup, IAUISelectionControl selectionControl)
                {
                // update each tab
                if (contentGroup.ContentGroups != null && m_tabControl.TabCount == contentGroup.ContentGroups.Count)
                    {
                    for (int i = 0; i < m_tabControl.TabCount; i++)
                        {
                        TabPage tab = m_tabControl.TabPages[i];
                        ContentControl.ContentGroupItem containerItem = tab.Tag as ContentControl.ContentGroupItem;
                        containerItem.ContentGroup = contentGroup.ContentGroups[i];
                        containerItem.SelectionControl = selectionControl;

                        // if this is selected, refresh the information
                        if (m_tabControl.SelectedTab != tab)
                            {
                            containerItem.IsDrawn = false;
                            }
                        }
                    }

                return true;
                }

            /// <summary>
            /// Triggers when a refresh is desired for the newly selected tab. Triggers a refresh if the tab is even a member of the tab container.
            /// </summary>
            /// <param name="sender">The affected sender.</param>
            /// <param name="e">The event being handled.</param>
            private void tabGroup_SelectedTabChanged(object sender, EventArgs e)
                {
                TabControl tab = sender as TabControl;

                // Ignores the -1 reset in the constructor.
                if (tab.SelectedIndex == -1)
                    {
                    return;
                    }

                ContentControl.ContentGroupItem containerItem = tab.SelectedTab.Tag as ContentControl.ContentGroupItem;
                if (null == containerItem)
                    {
                    return;
                    }

                // Remembers the tab by name across rebuilds. The constructor reads it through
                // GetSelectedTab.
                this.ContentControl.m_lastSelectedTabPage = tab.SelectedTab.Name;

                if (containerItem.IsDrawn)
                    {
                    return;
                    }

                // A tab that has been drawn before, under retain-view-state, refreshes through the
                // event so that its panels update in place. A first draw builds the content.
                if (containerItem.IsCreated && this.ContentControl.RetainPreviousViewState)
                    {
                    this.ContentControl.TriggerRefreshEvent();
                    }
                else
                    {
                    this.ContentControl.DisplayContentGroup(containerItem.SelectionControl, containerItem.Panel, containerItem.ContentGroup, containerItem.Moniker);
                    }

                containerItem.IsCreated = true;
                containerItem.IsDrawn = true;
                }
            }
        /// <summary>
        /// This object represents a displayed field with different functionality than other field displays.
        /// </summary>
        internal class ContentGroupItem
            {
            private ContentGroup m_group;
            private Panel m_panel;
            private IAUISelectionControl m_selectionControl;
            private bool m_drawn;
            private bool m_created;
            private string m_moniker = string.Empty;

            /// <summary>
            /// Create a ContentGroupItem
            /// </summary>
            /// <param name="group">The contentgroup for the item.</param>
            /// <param name="panel">The panel that displays the item.</param>
            /// <param name="selectionControl">The selection control for the item.</param>
            /// <param name="moniker">The moniker of the item.</param>
            public ContentGroupItem(ContentGroup group, Panel panel, IAUISelectionControl selectionControl, string moniker)
                {
                m_group = group;
                m_panel = panel;
                m_selectionControl = selectionControl;
                m_moniker = moniker;
                }

            /// <summary>
            /// Gets or sets the selection control for the item.
            /// </summary>
            public IAUISelectionControl SelectionControl
                {
                get
                    {
                    return m_selectionControl;
                    }
                set
                    {
                    m_selectionControl = value;
                    }
                }

            /// <summary>
            /// Gets or sets a value indicating whether or not this item is drawn recently.
            /// </summary>
            public bool IsDrawn
                {
                get
                    {
                    return m_drawn;
                    }
                set
                    {
                    m_drawn = value;
                    }
                }

            /// <summary>
            /// Gets or sets a value indicating whether or not this item has been created.
            /// </summary>
            public bool IsCreated
                {
                get
                    {
                    return m_created;
                    }
                set
                    {
                    m_created = value;
                    }
                }

            /// <summary>
            /// Gets the container panel for this item.
            /// </summary>
            public Panel Panel
                {
                get
                    {
                    return m_panel;
                    }
                }

            /// <summary>
            /// Get and sets the ContentGroup described by this item.
            /// </summary>
            public ContentGroup ContentGroup
                {
                get
                    {
                    return m_group;
                    }
                set
                    {
                    m_group = value;
                    }
                }

            /// <summary>
            /// Gets the moniker of the ContentGroup the ContentGroupItem is created for.
            /// </summary>
            public string Moniker { get { return m_moniker; } }

            /// <summary>
            /// Outputs the name of this object.
            /// </summary>
            /// <returns>
            /// The name of the object.
            /// </returns>
            public override string ToString()
                {
                // The combo box and tabs show the label and fall back to the name when there is no
                // label.
                return m_group.Label != null ? m_group.Label : m_group.Name;
                }
            }

        /// <summary>
        /// Handles a web browser for displaying external content
        /// </summary>
        internal class WebBrowserContentPanel : ContentPanel
            {
            AxWebBrowser m_axWebBrowser;

            /// <summary>
            /// Create a new WebBrowserContentPanel.
            /// </summary>
            /// <param name="parent">The parent of this panel.</param>
            /// <param name="contentGroup">The content group to use.</param>
            /// <param name="moniker">The label resulting from the content group.</param>
            /// <param name="selectionControl">Any empty IAUISelectionControl.  This object's selection control changes.  This allows for the panel to know what the last active selection control is and to refresh only if needed.</param>
            public WebBrowserContentPanel(Control parent, ContentGroup contentGroup, IAUISelectionControl selectionControl, string moniker, ContentControl contentControl)
                : base (parent, moniker, selectionControl, contentGroup, contentControl)
                {
                System.Resources.ResourceManager resources = new System.Resources.ResourceManager (typeof(ContentControl));

                m_axWebBrowser = new AxWebBrowser ();
                ((System.ComponentModel.ISupportInitialize) (m_axWebBrowser)).BeginInit ();
                // The ActiveX browser needs a containing control before EndInit.
                m_axWebBrowser.ContainingControl = this.ContentControl;
                m_axWebBrowser.Dock = DockStyle.Fill;
                m_axWebBrowser.Enabled = true;
                m_axWebBrowser.Location = new System.Drawing.Point (72, 56);
                // The control state comes from the ContentControl resources.
                m_axWebBrowser.OcxState = ((System.Windows.Forms.AxHost.State) (resources.GetObject("axWebBrowser1.OcxState")));
                m_axWebBrowser.Size = new System.Drawing.Size (300, 150);
                m_axWebBrowser.TabIndex = 0;
                Content.Controls.Add(m_axWebBrowser);

                ((System.ComponentModel.ISupportInitialize) (m_axWebBrowser)).EndInit ();

                OnRefresh(contentGroup, selectionControl);
                }

            /// <summary>
            /// Triggers when a refresh of the web browser should happen.
            /// </summary>
            /// <param name="contentGroup">The contentGroup to use.</param>
            /// <param name="selectionControl">The selectionControl to use.</param>
            /// <returns>Always true.</returns>
            public override bool OnRefresh(ContentGroup contentGroup, IAUISelectionControl selectionControl)
                {
                string url = null;
                // Only the first element is used, and it must be a string URL. Otherwise the
                // browser is left as it is.
                using (ContentServicePageableContainer container = ContentServiceFactory.GetService().GetContents(ContentControl.BaseNodeRepositoryConnection, contentGroup, selectionControl, 1000, ContentControl.ExtendedParameters))
                    {
                    if (0 == container.Count)
                        {
                        return true;
                        }

                    ContentServiceElement element = container.GetElement(0);
                    if (null == element)
                        {
                        return true;
                        }
                    url = element.Element as String;
                    }

                if (null == url)
                    {
                    return true;
                    }

                    object o = null;
                    m_axWebBrowser.Navigate(url, ref o, ref o, ref o, ref o);

                return true;
                }
            }
        /// <summary>
        /// Handles a non-native content group render type provided by an ESA
        /// </summary>
        internal class CustomContentPanel : ContentPanel
            {
            private IContentGroupRenderer m_renderer;

            /// <summary>
            /// Create a new CustomContentPanel.
            /// </summary>
            /// <param name="parent">The parent of this panel.</param>
            /// <param name="renderer">The renderer that will render the content.</param>
            /// <param name="contentGroup">The content group to use.</param>
            /// <param name="moniker">The label resulting from the content group.</param>
            /// <param name="selectionControl">Any empty IAUISelectionControl.  This object's selection control changes.  This allows for the panel to know what the last active selection control is and to refresh only if needed.</param>
            public CustomContentPanel (Control parent, IContentGroupRenderer renderer, ContentGroup contentGroup, IAUISelectionControl selectionControl, string moniker, ContentControl contentControl)
                : base (parent, moniker, selectionControl, contentGroup, contentControl)
                {
                // A fixed name for custom panels, so they can be found by name.
                this.Name = "CustomContentPanel";
                m_renderer = renderer;

                DisplayContentGroup (contentGroup, selectionControl);
                }

            /// <summary>
            /// Triggers when a refresh of the panel should occur.
            /// </summary>
            /// <param name="contentGroup">The contentGroup to use.</param>
            /// <param name="selectionControl">The selectionControl to use.</param>
            /// <returns>Always true.</returns>
            public override bool OnRefresh(ContentGroup contentGroup, IAUISelectionControl selectionControl)
                {
                // Renderers that support refresh update in place. Others have their controls
                // disposed and are drawn again from scratch.
                if (m_renderer is IContentGroupRefresh)
                    {
                    RefreshContentGroup (contentGroup, selectionControl);
                    }
                else
                    {
                    // destroy any previous presentation then re-draw the content
                    foreach (Control control in Content.Controls)
                        {
                        control.Dispose ();
                        }

                    Content.Controls.Clear ();
                    DisplayContentGroup (contentGroup, selectionControl);
                    }

                return true;
                }

            /// <summary>
            /// Display the content group by delegating to the content presentation provider.
            /// </summary>
            /// <param name="contentGroup">The content group specification.</param>
            /// <param name="selectionControl">The selection</param>
            private void DisplayContentGroup(ContentGroup contentGroup, IAUISelectionControl selectionControl)
                {
                m_renderer.DisplayContentGroup (ContentControl.Session,
                                                selectionControl,
                                                contentGroup,
                                                ContentControl,
                                                Content,
                                                ContentControl.ExtendedParameters);
                }

            /// <summary>
            /// Refresh the content group by delegating to the content presentation provider.
            /// </summary>
            /// <param name="contentGroup">The content group specification.</param>
            /// <param name="selectionControl">The selection</param>
            private void RefreshContentGroup(ContentGroup contentGroup, IAUISelectionControl selectionControl)
                {
                IContentGroupRefresh refresh = m_renderer as IContentGroupRefresh;

                if (null != refresh)
                    {
                    refresh.RefreshContentGroup (ContentControl.Session,
                                                 selectionControl,
                                                 contentGroup,
                                                 ContentControl,
                                                 Content,
                                                 ContentControl.ExtendedParameters);
                    }
                }
        }
        #endregion // Panel Helpers
        }
    }
