/*
 * Displays a navigable tree in a RadTreeView whose nodes come from the NavigationService. Root and
 * child NavigationResults containers are wrapped in NavNodeViewModel items built from a container
 * and an index; PrepareItem fills in a missing NavNode from that container. Every container is
 * kept with its parent view model in m_pageableContainers, which Refresh, LoadItems, FindTreeNode
 * and the hierarchy update all walk. Incoming events either rebuild the tree, queue instance
 * changes for HierarchyUpdateEventHandler, or add and replace nodes in a search folder. Selection
 * goes out as KeyMultiSelectedEvent, guarded by the shared m_fireEvent flag, and comes back in
 * mapped to tree nodes through MapSelectedDisplayItemsEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;
using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.EC.AbstractUI;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Presentation;
using Bentley.EC.Presentation.Image;
using Bentley.EC.Presentation.Navigation;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.TreeView;
using Telerik.Windows.DragDrop;
using Bentley.Exceptions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EC.Controls.WPF
    {
    /// <summary>
    ///     The Navigation Control uses the NavigationService to create a tree-like hierarchy, which is navigated
    ///     by moving through the behaviors defined by relationship classes (and related rules)
    /// </summary>
    public partial class NavigationControl : UserControl,
                                             IEventHookHandler,
                                             IDelayedEventHookHandler,
                                             IAUISelectionControl,
                                             IAUISelectionProvider,
                                             IPriority,
                                             IDisposable
        {

        #region Constants

        /// <summary>
        /// Above this number of changes the whole tree is refreshed instead of updated.
        /// </summary> 
        const int MinChangesCountToDoRefreshAll = 1000;

        /// <summary>
        /// Describes how deep a node can be in the tree to be eligble for automatic expansion during automatic selection.
        /// </summary> 
        const int NestingDepthForAutomaticSelection = 10;

        /// <summary>
        /// The key for senders arguments in the drag and drop ext params hashtable.
        /// </summary>
        public const string DragAndDropArgsSenderKey = "Sender";

        /// <summary>
        /// The key for identifying events created by this NavigationControl.
        /// </summary>
        public const string NavigationControlId = "NavigationControlIdentificator";
        /// <summary>
        /// The key for selected navigationcontrol in the drag and drop ext params hashtable.
        /// </summary>
        public const string DragAndDropArgsNavigationControlKey = "NavigationControl";

        /// <summary>
        /// The key for repository connection in the drag and drop ext params hashtable.
        /// </summary>
        public const string DragAndDropArgsRepositoryConnectionKey = "RepositoryConnection";

        /// <summary>
        /// The key for drag dropped NavNode in the drag and drop ext params hashtable.
        /// </summary>
        public const string DragAndDropArgsNavNodeAtPointKey = "NavNodeAtPointKey";

        #endregion

        #region Members

        /// <summary>
        /// Pagesize to use while building tree via customfunction
        /// </summary>
        private int m_pagesize = -1;

        /// <summary>
        /// Instance of extended parameters, exposed as a public property
        /// </summary> 
        private IExtendedParameters m_extendedParameters;

        /// <summary>
        /// Unique identifier, used to identify event origin 
        /// </summary>
        private string m_id;

        /// <summary>
        /// Unique instance of main application EventHub 
        /// </summary>
        private object m_eventHub;
        
        /// <summary>
        /// hideRootNodes
        /// </summary>
        private bool m_hideRootNodes;

        /// <summary>
        /// Property to throttle EventControl events from navigationControl
        /// </summary>
        private bool m_fireEvent;

        /// <summary>
        /// Property to throttle EventControl events from navigationControl from search ECEvents.
        /// </summary>
        private bool m_handleSearchNode;

        /// <summary>
        /// Do not execute the underlying refresh code
        /// </summary>
        private bool m_suppressRefreshCalls;

        /// <summary>
        /// Indicates that a selection change of the tree is being processed
        /// </summary>
        private bool m_selectIsInProgress;

        /// <summary>
        /// Property to throttle if the navigation control must attempt to re-populate the child nodes of a refreshed node
        /// </summary>
        private bool m_repopulateChildNodes;

        /// <summary>
        /// Property to indicate if the navigation control synchronize selection with other controls of the application
        /// or only with other navigation controls
        /// </summary>
        private bool m_synchronizeSelection;

        /// <summary>
        /// Indicates whether drag and drop events are handled by this control
        /// </summary>
        private bool m_dragNDropTargetEventsEnabled;

        /// <summary>
        /// Indicates whether the tool tips are shown
        /// </summary>
        private bool m_showToolTips;

        /// <summary>
        /// Repository Connection
        /// </summary>
        private RepositoryConnection m_lastUsedConnection;

        /// <summary>
        /// Session passed to the navigation service
        /// </summary>
        private ECSession m_session;

        /// <summary>
        /// Created lazily by the EventSourceCollection property. EventCallback and
        /// DelayedEventCallback ask it whether an incoming AUIEvent may be handled before any of
        /// their branches run.
        /// </summary>
        private EventSourceCollection m_eventSourceCollection;

        /// <summary>
        /// View models currently marked IsHighlighted. HighlightEqualNodes adds to it, and
        /// ClearHighlightedNodes resets the flag on each entry and empties it. When this control is
        /// not a sub-selection provider, the SubSelection property reports the NavNodes of these
        /// entries.
        /// </summary>
        private ICollection<NavNodeViewModel> m_highlightedNodesCollection;

        /// <summary>
        /// Top-level view models, replaced by every Refresh through GetRootNodes. The field is null
        /// until the first Refresh, which is why RootNodeWithConnectionExist, GetFirstNode and
        /// FindExpandAndSelectNodes test it for null. With HideRootNodes set, it holds the children
        /// of the repository roots rather than the roots themselves.
        /// </summary>
        private ObservableCollection<NavNodeViewModel> m_rootNodes;

        /// <summary>
        /// Folders shown after the root nodes in the tree's composite items source.
        /// _items_CollectionChanged inserts the search folder here and removes it again, and
        /// Refresh clears the collection. Access is synchronized on s_lock through
        /// BindingOperations.EnableCollectionSynchronization.
        /// </summary>
        ObservableCollection<FolderViewModel> m_customFolders;

        /// <summary>
        /// Search folder
        /// </summary>
        private FolderViewModel m_searchFolder;

        /// <summary>
        /// Store of the pageable containers of NavigationService
        /// </summary>
        private NavigationService m_navigationService;

        /// <summary>
        /// Store pageable containers and the parent node view models.
        /// This list is used to refresh and search.
        /// </summary>
        private IList<KeyValuePair<NavigationResults, NavNodeViewModel>> m_pageableContainers;

        /// <summary>
        /// Timer that triggers processing of prepared items after a delay
        /// </summary> 
        private System.Windows.Forms.Timer m_preparedItemsHandlerTimer;

        /// <summary>
        /// Use to protect access to the collection of prepared items
        /// </summary> 
        private object m_recentlyPreparedItemsLockObject;

        /// <summary>
        /// Collection holding items that have been prepared (after which their NavNode was populated)
        /// </summary> 
        private IList<NavNodeViewModel> m_recentlyPreparedItems;
        
        /// <summary>
        /// Batches instance-change events. EventCallback restarts it for every change it queues,
        /// and HierarchyUpdateEventHandler runs when it elapses. The interval is 150 ms, or 200 ms
        /// once a SubSelectionProviderId is set.
        /// </summary>
        private UpdateTimer m_hierarchyUpdateTimer;
        /// <summary>
        /// Queue of change arguments waiting for the timer. Refresh, SuppressHierarchyUpdate and
        /// the finally block of HierarchyUpdateEventHandler empty it. A non-empty queue also makes
        /// Refresh update the search queries first.
        /// </summary>
        private IList<InstanceChangedEventArguments> m_changesToUpdateWith;

        /// <summary>
        /// Application keys returned by ApplicationTypes. They are the four event families
        /// EventCallback dispatches on: repository, search results, instance changed and tree
        /// events.
        /// </summary>
        private string[] m_applTypes;

        /// <summary>
        /// Built lazily by DelayedApplicationTypes, holding only the MultiSelectedEvent application
        /// key.
        /// </summary>
        private ICollection<string> m_delayedApplTypes;

        /// <summary>
        /// Written through SubSelectionProviderId. Any non-empty value makes IsSubSelectionProvider
        /// true, which changes how selection is published and highlighted, the event priority and
        /// the update timer interval.
        /// </summary>
        private string m_subSelectionProviderId;

        /// <summary>
        /// Lets the teardown in Dispose(bool) run once; every later call returns at its first
        /// check.
        /// </summary>
        private bool m_isDisposed;

        /// <summary>
        /// Backing field of SuppressHierarchyUpdate. While it is true, EventCallback rejects
        /// instance-change events, so nothing is queued.
        /// </summary>
        private bool m_suppressHierarchyUpdate;

        /// <summary>
        /// Remebers what was selected in navigation control before change event was handled. 
        /// </summary> 
        private IList<AUIDisplayItem> m_backupSelection;

        /// <summary>
        /// While true, SelectedDisplayItems and SelectedDisplayItemsCount report m_backupSelection
        /// instead of the live tree selection. HierarchyUpdateEventHandler sets it when the old and
        /// new selections could not be compared; ClearSelection and treeView_SelectionChanged reset
        /// it.
        /// </summary>
        private bool m_useBackupSelection;

        /// <summary>
        /// Pending new-item action paired with the NavNode that should receive the created item.
        /// OnNewItemCreate records it, and HierarchyUpdateEventHandler consumes it through
        /// HandleNewItemAction. The default pair means nothing is pending: its null node makes
        /// FindTreeNode return null, and HandleNewItemAction then returns at once.
        /// </summary>
        private KeyValuePair<NewItemActionAccessor, NavNode> m_newItemActionArgs;

        /// <summary>
        /// View model whose label is being edited. It is set in treeView_EditStarted and cleared
        /// when the edit ends or Refresh runs. Mouse handlers commit this edit, and
        /// HierarchyUpdateEventHandler cancels it when the node's instance changes.
        /// </summary>
        private NavNodeViewModel m_nodeCurrentlyInEditMode;

        /// <summary>
        /// Holds nav nodes for clipboard
        /// </summary>
        private Hashtable m_clipboardMap;

        #endregion

        #region Constants

        /// <summary>
        /// Lock used to synchronize access to the custom folders collection.
        /// </summary> 
        private static object s_lock = new object();

        /// <summary>
        /// Identifies the AllowMultiSelect dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowMultiSelectProperty =
            DependencyProperty.Register("AllowMultiSelect", typeof(bool), typeof(NavigationControl), new PropertyMetadata(false));
        #endregion

        #region Constructors

        /// <summary>
        /// The constructor that sets all properties to default
        /// </summary>
        public NavigationControl()
            : this(-1, false, null)
            {
            }

        /// <summary>
        /// The constructor that allows the consumers to enter NavigationControl specific properties like scope, role, phase, etc.
        /// </summary>
        public NavigationControl(int pageSize)
            : this(pageSize, false, null)
            {
            }

        /// <summary>
        /// The constructor that allows the consumers to enter NavigationControl specific properties like scope, role, phase, etc.
        /// </summary>
        public NavigationControl(int pageSize, IExtendedParameters extendedParameters)
            : this(pageSize, false, extendedParameters)
            {
            }

        /// <summary>
        /// The constructor that allows the consumers to enter NavigationControl specific properties like scope, role, phase, etc. 
        /// and the AllowMultiSelect property.
        /// </summary>
        public NavigationControl(int pageSize, bool multiSelect)
            : this(pageSize, multiSelect, null)
            {
            }

        /// <summary>
        /// The constructor that allows the consumers to enter NavigationControl specific properties like scope, role, phase, etc. 
        /// and the AllowMultiSelect property.
        /// </summary>
        public NavigationControl(int pageSize, bool multiSelect, IExtendedParameters extendedParameters)
            {
            // The parameterless and shorter constructors pass -1. The value is handed unchanged to
            // every GetRootNodes and GetChildren call on the navigation service.
            m_pagesize = pageSize;

            // Generate a unique ID for this control
            var guid = Guid.NewGuid();
            // The id is written under NavigationControlId into the extended parameters below.
            // Search events built from this control's parameters therefore carry it, which lets
            // EventCallback ignore search events carrying another control's id.
            m_id = guid.ToString();

            // Events fire by default. Each handler that must stay silent saves this flag, clears
            // it, and restores the saved value afterwards.
            m_fireEvent = true;
            m_handleSearchNode = true;
            m_repopulateChildNodes = true;
            m_synchronizeSelection = true;
            m_dragNDropTargetEventsEnabled = true;

            m_highlightedNodesCollection = new List<NavNodeViewModel>();
            m_navigationService = NavigationServiceFactory.GetService();
            m_pageableContainers = new List<KeyValuePair<NavigationResults, NavNodeViewModel>>();
            m_recentlyPreparedItemsLockObject = new object();
            m_recentlyPreparedItems = new List<NavNodeViewModel>();

            // These four keys are the only applications EventCallback reacts to. The delayed
            // multi-select key is kept separately in DelayedApplicationTypes.
            m_applTypes = new string[]
                {
                RepositoryEvent.APPLICATION,
                SearchResultsEvent.APPLICATION,
                InstanceChangedEvent.ApplicationKey,
                TreeEvent.APPLICATION,
                };

            // No new-item action is pending when the control is created.
            m_newItemActionArgs = default(KeyValuePair<NewItemActionAccessor, NavNode>);
            
            // A missing parameter set is replaced with a new one, so the control id can be stored
            // in it two lines below without a null check.
            if (extendedParameters == null)
                extendedParameters = Bentley.Collections.ExtendedParameters.Create();
            
            m_extendedParameters = extendedParameters;
            m_extendedParameters[NavigationControlId] = m_id;

            // Stored in the AllowMultiSelectProperty dependency property. In single-select mode
            // AppendSelectedNodes stops after the first node it selects.
            AllowMultiSelect = multiSelect;

            m_customFolders = new ObservableCollection<FolderViewModel>();
            // The folder collection is bound through the composite items source. Enabling
            // collection synchronization with s_lock lets WPF read it under that lock while it
            // changes.
            BindingOperations.EnableCollectionSynchronization(m_customFolders, s_lock);

            // The search folder is created once and reused across refreshes. It appears in the
            // tree only while it holds items, as handled by _items_CollectionChanged.
            m_searchFolder = new FolderViewModel(LocalizedStrings.Label_Search);
            m_searchFolder.ImagePath = "/Bentley.EC.Controls3;component/wpf/Images/search.png";

            // Every change to the search nodes re-evaluates whether the search folder belongs in
            // m_customFolders.
            m_searchFolder.Items.CollectionChanged += _items_CollectionChanged;
            // PrepareItem and FireMultiSelectedEvent start this timer. On its tick
            // PreparedItemsHandler stops it and aligns the freshly prepared nodes with the global
            // selection.
            m_preparedItemsHandlerTimer = new System.Windows.Forms.Timer();
            m_preparedItemsHandlerTimer.Interval = 200;
            m_preparedItemsHandlerTimer.Tick += new EventHandler(PreparedItemsHandler);

            // InitializeComponent creates treeView and radContextMenu from the XAML, so the drag
            // handlers below can only be attached after it has run.
            InitializeComponent();

            // Both registrations are undone in Dispose, together with the NavigatorExtensions
            // registration on the next lines.
            EventHookManager.RegisterEventHook(this);
            EventHookManager.RegisterDelayedEventHook(this);

            // register the available NavNode extensions
            NavigatorExtensions.Register();

            // Drag initialize, drag over and drop are attached with handledEventsToo set to true.
            // They therefore run even when the tree view has already marked the routed event
            // handled.
            DragDropManager.AddDragInitializeHandler(treeView, OnDragInitialize, true);
            DragDropManager.AddGiveFeedbackHandler(treeView, OnGiveFeedback);
            DragDropManager.AddDragEnterHandler(treeView, OnDragEnter);
            DragDropManager.AddDragLeaveHandler(treeView, OnDragLeave);
            DragDropManager.AddDragOverHandler(treeView, OnDragOver, true);
            DragDropManager.AddDropHandler(treeView, OnDrop, true);
            
            // Instance changes that arrive within the 150 ms interval are collected in
            // m_changesToUpdateWith and handled together by one HierarchyUpdateEventHandler run.
            m_hierarchyUpdateTimer = new UpdateTimer(150, HierarchyUpdateEventHandler);
            m_changesToUpdateWith = new List<InstanceChangedEventArguments>();

            // load the custom styles used by this control
            Bentley.UI.Vendor.Wpf.App.WpfThemeManager.LoadExternalStyles(
                "pack://application:,,,/Bentley.EC.Controls3;component/wpf/Themes/Generic.xaml");
            }

        #endregion 

        #region IDisposable

        /// <summary>
        /// Public entry of the dispose pattern. All teardown is done by Dispose(true), and
        /// GC.SuppressFinalize follows the standard pattern.
        /// </summary>
        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }

        /// <summary>
        /// Only the disposing path does work. A call with false, or any call after the first,
        /// returns without touching anything.
        /// </summary>
        protected virtual void Dispose(bool disposing)
            {
            if (!disposing || m_isDisposed)
                return;

            m_isDisposed = true;

            // Stops EventHookManager from calling EventCallback and DelayedEventCallback on a
            // control that is being torn down.
            EventHookManager.UnregisterEventHook(this);

            EventHookManager.UnregisterDelayedEventHook(this);

            NavigatorExtensions.Unregister();

            // A selection provider registration exists only while an EventHub is assigned, which
            // mirrors what the EventHub setter does.
            if (EventHub != null)
                SelectionManager.Instance().UnregisterSelectionProvider(this, EventHub);

            // Every NavigationResults container created by GetRootNodes, LoadItems or the
            // hierarchy update is disposed. The list is then set to null.
            if (m_pageableContainers != null)
                {
                foreach (var node in m_pageableContainers)
                    node.Key.Dispose();
                m_pageableContainers = null;
                }

            // Both timers are disposed so that neither PreparedItemsHandler nor
            // HierarchyUpdateEventHandler runs after disposal.
            if (m_preparedItemsHandlerTimer != null)
                m_preparedItemsHandlerTimer.Dispose();

            if (m_hierarchyUpdateTimer != null)
                m_hierarchyUpdateTimer.Dispose();
            }

        #endregion

 
        #region Public Properties

        /// <summary>
        /// The label will be shown in the DockingManager tab.
        /// </summary>
        public string DisplayLabel { get; set; }

        /// <summary>
        /// Boolean value - indicates whether multi-selection is allowed in this navigation control
        /// </summary>
        public bool AllowMultiSelect
            {
            // Reads the dependency property, whose registered default is false.
            get { return (bool)GetValue(AllowMultiSelectProperty); }
            set { SetValue(AllowMultiSelectProperty, value); }
            }

        /// <summary>
        /// Boolean value - indicates whether synchronize selection with other controls of the application
        /// or only with other navigation controlsr.
        /// </summary>
        public bool SynchronizeSelection
            {
            get { return m_synchronizeSelection; }
            set { m_synchronizeSelection = value; }
            }

        /// <summary>
        /// Boolean value - indicates whether to attempt to re-populate the child nodes of a refreshed node.
        /// </summary>
        public bool RepopulateTreeNodes
            {
            get { return m_repopulateChildNodes; }
            set { m_repopulateChildNodes = value; }
            }

        /// <summary>
        /// Boolean value - indicates whether this navigation control can be the source of a drag and drop operation
        /// </summary>
        public bool AllowDrag
            {
            // The drag permission is stored on the tree view through DragDropManager.
            // OnDragInitialize cancels a drag when it is false.
            get { return DragDropManager.GetAllowDrag(treeView); }
            set { DragDropManager.SetAllowDrag(treeView, value); }
            }

        /// <summary>
        /// Boolean value - indicates whether this navigation control can be the target of a drag and drop operation
        /// </summary>
        public bool AllowDrop
            {
            // Forwards directly to the tree view's AllowDrop. The drop handlers additionally check
            // DragNDropTargetEventsEnabled.
            get { return treeView.AllowDrop; }
            set { treeView.AllowDrop = value; }
            }

        /// <summary>
        /// Read-only property on the instance of the Session object, which is included when every NavigationService method 
        /// is called, so all NavigatorExtensions associated with the RepositoryPlugin get called.
        /// </summary>
        public ECSession Session
            {
            get
                {
                // The session is created on first use, so refreshing and event filtering always
                // have a session to compare against.
                if (m_session == null)
                    m_session = SessionManager.CreateSession();
                return m_session;
                }
            set
                {
                // Assigning a session rebuilds the tree through Refresh, unless
                // SuppressRefreshCalls makes Refresh return immediately.
                m_session = value;
                Refresh();
                }
            }

        public bool HandleSearchNode
            {
            // When false, EventCallback rejects every search-results event, so this control
            // neither adds nor updates search nodes.
            get { return m_handleSearchNode; }
            set { m_handleSearchNode = value; }
            }

        private bool IsSubSelectionProvider
            {
            // The control counts as a sub-selection provider exactly when a non-empty
            // SubSelectionProviderId has been set.
            get { return !String.IsNullOrEmpty(m_subSelectionProviderId); }
            }

        /// <summary>
        /// SubSelectionProviderId indirectly wraps ExtendedParameters.SubSelectionSource.Id
        /// </summary>
        internal String SubSelectionProviderId
            {
            get { return m_subSelectionProviderId; }
            set
                {
                m_subSelectionProviderId = value;
                // The id is also published as an AUISelectionSource in the extended parameters,
                // which are passed along with the navigation and selection events this control
                // raises.
                NamedValueAccessor<AUISelectionSource, AUISelectionSource>.SetIn(ExtendedParameters,
                    new AUISelectionSource(m_subSelectionProviderId, true));
                // Example: setting an id such as "grid" gives a 200 ms batching interval; setting
                // an empty string restores 150 ms.
                m_hierarchyUpdateTimer.Interval = IsSubSelectionProvider ? 200 : 150;
                }
            }

        internal bool SuppressHierarchyUpdate
            {
            get
                {
                return m_suppressHierarchyUpdate;
                }

            set
                {
                // Turning suppression on drops pending changes and stops the timer, so changes
                // queued before that point are discarded. Turning it off again does not replay
                // them.
                m_suppressHierarchyUpdate = value;
                if (m_suppressHierarchyUpdate)
                    {
                    m_hierarchyUpdateTimer.Stop();
                    m_changesToUpdateWith.Clear();
                    }
                }
            }

        #endregion

        #region Public methods

        /// <summary>
        /// Read-only property to retrieve the collection of root nodes for this NavigationControl
        /// </summary>
        public IList<NavNode> RootNodes
            {
            // Root view models without a NavNode are prepared on the way, and those that cannot be
            // prepared are left out. The result is null before the first Refresh.
            get { return GetNavNodesFromViewModel(m_rootNodes, true); }
            }

        /// <summary>
        /// Read-only property to retrieve the collection of Search NavNodes for this NavigationControl
        /// </summary>
        public IList<NavNode> SearchNodes
            {
            get
                {
                // Search nodes are prepared the same way as root nodes; the list only holds nodes
                // currently in the search folder.
                return GetNavNodesFromViewModel(m_searchFolder.Items, true);
                }
            }

        /// <summary>
        /// Gets or sets whether calls to Refresh are ignored.
        /// </summary>
        public bool SuppressRefreshCalls
            {
            get { return m_suppressRefreshCalls; }
            set { m_suppressRefreshCalls = value; }
            }

        /// <summary>
        /// Gets or sets whether events are suppressed when the user interacts with the TreeView.
        /// </summary>
        public bool SuppressEventsFire
            {
            // Inverted view of m_fireEvent. Setting it to false re-enables events whatever their
            // earlier state was.
            get { return !m_fireEvent; }
            set { m_fireEvent = !value; }
            }

        /// <summary>
        /// Gets or sets whether the root nodes are hidden.
        /// </summary>
        public bool HideRootNodes
            {
            get
                {
                return m_hideRootNodes;
                }
            set
                {
                // The tree is rebuilt only when the value actually changes, because GetRootNodes
                // reads HideRootNodes to decide which level becomes the top.
                if (m_hideRootNodes != value)
                    {
                    m_hideRootNodes = value;
                    Refresh();
                    }
                }
            }


        /// <summary>
        /// Read-only property to get extended parameters.
        /// </summary>
        public IExtendedParameters ExtendedParameters
            {
            get
                {
                // Created lazily as well, although the constructor already assigns a parameter
                // set.
                if (m_extendedParameters == null)
                    m_extendedParameters = Bentley.Collections.ExtendedParameters.Create();
                return m_extendedParameters;
                }
            }

        /// <summary>
        /// Gets or sets the EventHub of the NavigationControl.
        /// </summary>
        public object EventHub
            {
            get { return m_eventHub; }
            set
                {
                // The SelectionManager registration moves from the old hub to the new one.
                // Assigning null only unregisters.
                if (m_eventHub != null)
                    SelectionManager.Instance().UnregisterSelectionProvider(this, m_eventHub);

                m_eventHub = value;

                if (m_eventHub != null)
                    SelectionManager.Instance().RegisterSelectionProvider(this, m_eventHub);
                }
            }

        /// <summary>
        /// Indicates whether the tool tips are shown.  The default value is false.
        /// </summary>
        public bool ShowToolTips
            {
            get { return m_showToolTips; }
            set
                {
                m_showToolTips = value;
                }
            }

        /// <summary>
        /// Refreshes all contents in the NavigationControl.
        /// </summary>
        public void Refresh()
            {
            // A plain refresh does not restore expansion; the F5 key and the hierarchy update use
            // Refresh(true) instead.
            Refresh(false);
            }

        /// <summary>
        /// Rebuilds the whole tree from the navigation service. When retainExpandedNodes is true,
        /// the NavNodes of expanded, prepared view models are collected first. Afterwards they are
        /// expanded again through FindTreeNode, which matches them by their path in the new
        /// containers rather than by view model identity.
        /// </summary>
        public void Refresh(bool retainExpandedNodes)
            {
            // With refresh calls suppressed, queued changes and containers stay untouched.
            if (SuppressRefreshCalls)
                return;

            // Pending instance changes are discarded below, so the search nodes are first asked to
            // update their queries.
            if (m_changesToUpdateWith.Count > 0)
                UpdateSearchNodesQueries();
            m_changesToUpdateWith.Clear();
            // Any edit in progress belongs to a view model that is about to be replaced.
            m_nodeCurrentlyInEditMode = null;

            IList<NavNode> expandedNodes = null;
            if (retainExpandedNodes)
                expandedNodes = GetExpandedNodes(m_rootNodes);

            // The handler is detached from the old collection so that it stops forwarding index
            // changes for view models no longer shown.
            if (m_rootNodes != null)
                m_rootNodes.CollectionChanged -= _root_CollectionChanged;

            // dispose of old page containers
            foreach (var node in m_pageableContainers)
                node.Key.Dispose();
            // Old containers are disposed before GetRootNodes registers new ones. FindTreeNode
            // relies on the first entry of m_pageableContainers being the root container that
            // GetRootNodes adds.
            m_pageableContainers.Clear();

            // Clearing removes the search folder as well. GetRootNodes re-adds the search nodes,
            // and that collection change puts the folder back through _items_CollectionChanged.
            m_customFolders.Clear();

            m_rootNodes = GetRootNodes();
            m_rootNodes.CollectionChanged += _root_CollectionChanged;

            // Root nodes come first and custom folders second, so the search folder is shown below
            // all root nodes.
            var compositeCollection = new CompositeCollection
                {
                new CollectionContainer
                    {
                    Collection = m_rootNodes
                    },
                new CollectionContainer
                    {
                    Collection = m_customFolders
                    }
                };
            // The layout update on the UI thread creates item containers before the expansion
            // states are restored below.
            SetItemsSource(treeView, compositeCollection, true);
            if (retainExpandedNodes)
                {
                foreach (var expandedNode in expandedNodes)
                    {
                    // expandNodes is true and makeVisible false, so each parent on the path is
                    // expanded while the node itself only gets IsExpanded set here.
                    NavNodeViewModel expandedNodeVM = FindTreeNode(expandedNode, true, false);
                    if (expandedNodeVM != null)
                        expandedNodeVM.IsExpanded = true;
                    }
                }
            }

        private delegate void SetItemsSourceDelegate(ItemsControl control, IEnumerable itemsSource, bool updateLayout);
        /// <summary>
        /// Assigns an ItemsSource on the control's dispatcher thread. When called from another
        /// thread it reposts itself through BeginInvoke and returns at once, so both the assignment
        /// and the optional layout update happen later.
        /// </summary>
        private void SetItemsSource(ItemsControl control, IEnumerable itemsSource, bool updateLayout)
            {
            if (control.Dispatcher.CheckAccess())
                {
                control.ItemsSource = itemsSource;

                try
                    {
                    // A NullReferenceException thrown by UpdateLayout is swallowed, so a failed
                    // layout pass does not abort the refresh that called this.
                    if (updateLayout)
                        control.UpdateLayout();
                    }
                catch (NullReferenceException)
                    {
                    // a failing layout update of the tree view is ignored
                    }
                }
            else
                {
                // Same arguments are passed to the queued call, which then takes the CheckAccess
                // branch on the UI thread.
                control.Dispatcher.BeginInvoke(new SetItemsSourceDelegate(SetItemsSource),
                    control, itemsSource, updateLayout);
                }
            }

        /// <summary>
        /// Gives other types in the assembly access to the underlying tree view.
        /// </summary>
        internal RadTreeView TreeView { get { return treeView; } }

        internal EventSourceCollection EventSourceCollection
            {
            get
                {
                // Created on first access so every event callback can consult it.
                if (m_eventSourceCollection == null)
                    m_eventSourceCollection = new EventSourceCollection();
                return m_eventSourceCollection;
                }
            }

        #endregion

        #region IEventHookHandler interface

        /// <summary>
        /// Event delivery priority
        /// </summary>
        public int Priority
            {
            get
                {

                // A sub-selection provider reports 1000, the value of
                // MinChangesCountToDoRefreshAll, and every other control reports 1100.
                return IsSubSelectionProvider
                                 ? MinChangesCountToDoRefreshAll
                                 : 1100;
                }
            }

        /// <summary>
        /// Read-only property of applications types handled by NavigationControl
        /// </summary>
        public string[] ApplicationTypes
            {
            // Returns the array built in the constructor, not a copy.
            get { return m_applTypes; }
            }

        /// <summary>
        /// Callback used by the event manager to deliver events handled by the NavigationControl
        /// </summary>
        public bool EventCallback(string application, int hookCode, object args, ref int returnCode)
            {
            // Never fire events from handling EventHooks
            bool oldFire = m_fireEvent;
            // Clearing the flag keeps selection changes made while handling an event from raising
            // selection events. Only the search branches turn it on briefly around SetIsSelected.
            // The finally block restores the caller's value even on the early returns.
            m_fireEvent = false;

            try
                {
                // Events that the event source collection rejects return false, meaning they were
                // not handled.
                if (!EventSourceCollection.CanHandleEvent(args as AUIEvent))
                    return false;

                if (application == RepositoryEvent.APPLICATION)
                    {
                    // Hook codes 2 and 4 of repository events rebuild the tree, but only if the
                    // connection passes every filter set in the extended parameters and the event
                    // belongs to this control's session.
                    if (hookCode == 2 || hookCode == 4)
                        {
                        RepositoryConnectionEvent repoEvent = args as RepositoryConnectionEvent;
                        if (repoEvent.RepositoryConnection == null)
                            return false;

                        // The connection, provider and location filters are each optional. A
                        // missing filter lets the event through; a present one must accept it. For
                        // example, a ProviderFilter that hides the event's plugin id makes the
                        // method return false before the session is compared.
                        RepositoryConnectionFilter connFilter = null;
                        NamedValueAccessor<RepositoryConnectionFilter, RepositoryConnectionFilter>.TryGetFrom(m_extendedParameters, out connFilter);
                        if (connFilter != null && !connFilter.IsVisible(repoEvent.RepositoryConnection))
                            return false;

                        ProviderFilter providerFilter = null;
                        NamedValueAccessor<ProviderFilter, ProviderFilter>.TryGetFrom(m_extendedParameters,
                                                                                      out providerFilter);
                        if (providerFilter != null && !providerFilter.IsVisible(repoEvent.RepositoryConnection.RepositoryIdentifier.ECPluginID))
                            return false;

                        RepositoryLocationFilter locationFilter = null;
                        NamedValueAccessor<RepositoryLocationFilter, RepositoryLocationFilter>.TryGetFrom(m_extendedParameters,
                                                                                      out locationFilter);
                        if (locationFilter != null && !locationFilter.IsVisible(repoEvent.RepositoryConnection.RepositoryIdentifier.Location))
                            return false;

                        // Events from other sessions fall through to the final return false.
                        if (repoEvent.Session == Session)
                            {
                            Refresh();
                            return true;
                            }
                        }
                    }
                else if (application == SearchResultsEvent.APPLICATION)
                    {
                    SearchResultsEvent searchEvent = args as SearchResultsEvent;

                    String nctrlId = null;
                    // check if search event was created by another navigation control
                    if (!m_handleSearchNode ||
                        (searchEvent != null && searchEvent.ExtendedParameters != null &&
                         searchEvent.ExtendedParameters[NavigationControlId] != null &&
                         searchEvent.ExtendedParameters.TryGetValueAs(NavigationControlId, out nctrlId) &&
                         m_id != nctrlId))
                        return false;

                    // Hook code 0 adds a new search node for the event's queries.
                    if (hookCode == 0)
                        {
                        AddSearchResultsEvent addEvent = args as AddSearchResultsEvent;

                        RepositoryConnectionFilter filter = null;
                        NamedValueAccessor<RepositoryConnectionFilter, RepositoryConnectionFilter>.TryGetFrom(m_extendedParameters, out filter);
                        // Unlike the repository branch, a missing RepositoryConnectionFilter
                        // rejects the event. Only controls created with such a filter show added
                        // search results.
                        if (filter != null)
                            {
                            if (!filter.IsVisible(addEvent.RepositoryConnection))
                                return false;
                            }
                        else
                            return false; // a Filter must be passed when creating a NavigationControl for handling 'AddSearchResults' requests

                        // A null nodeId gives the new node a fresh GUID id, and its label ends in
                        // "(?)" because the result count is not yet known.
                        SearchNavNode navNode = CreateSearchNavNode(addEvent.RepositoryConnection, addEvent.Queries, null, addEvent.SourceId);

                        // make the search folder visible
                        m_searchFolder.IsExpanded = true;

                        NavNodeViewModel navNodeViewModel = new NavNodeViewModel(navNode);

                        // Adding the first node fires _items_CollectionChanged, which inserts the
                        // search folder at the front of the custom folders.
                        m_searchFolder.Items.Add(navNodeViewModel);

                        // make sure that the search node will be in view
                        treeView.BringPathIntoView(navNodeViewModel.FullPath);

                        // Events are switched on only around SetIsSelected, so the resulting
                        // SelectionChanged publishes the search node as the new selection.
                        // SetIsSelected has no effect when the item has no realized container.
                        if (addEvent.SelectNode)
                            {
                            ClearSelection();
                            m_fireEvent = true;
                            SetIsSelected(navNodeViewModel, true);
                            m_fireEvent = false;
                            }

                        // Expansion is requested on the view model, and the tree loads the node's
                        // children through its load-on-demand path.
                        if (addEvent.ExpandNode)
                            navNodeViewModel.IsExpanded = true;

                        return true;
                        }
                    else if (hookCode == 2)
                        {
                        // Hook code 2 replaces the matching search node with one rebuilt from the
                        // event's queries. A node matches only when connection, search id and
                        // source id all agree.
                        UpdateSearchResultsEvent updateEvent = args as UpdateSearchResultsEvent;

                        if (updateEvent == null)
                            return false;

                        foreach (NavNodeViewModel sNode in m_searchFolder.Items)
                            {
                            SearchNavNode sn = sNode.NavNode as SearchNavNode;
                            if (sn != null &&
                                sNode.Connection == updateEvent.RepositoryConnection &&
                                sn.Key.InstanceId == updateEvent.SearchId &&
                                sn.SourceId == updateEvent.SourceId)
                                {
                                SearchNavNode newNode = CreateSearchNavNode(updateEvent.RepositoryConnection, updateEvent.Queries, updateEvent.SearchId, updateEvent.SourceId);

                                NavNodeViewModel newNodeVM = new NavNodeViewModel(newNode);

                                int index = m_searchFolder.Items.IndexOf(sNode);

                                // Inserting at the old node's index places the replacement just
                                // before it. Once RemoveSearchNode removes the old node, the
                                // replacement holds the old position.
                                m_searchFolder.Items.Insert(index, newNodeVM);

                                // Selection moves to the replacement only if the old node was
                                // selected; the selection event fires for the new node.
                                if (IsSelected(sNode))
                                    {
                                    ClearSelection();
                                    treeView.BringPathIntoView(newNodeVM.FullPath);
                                    m_fireEvent = true;
                                    SetIsSelected(newNodeVM, true);
                                    m_fireEvent = false;
                                    }

                                // remove the previous search node
                                RemoveSearchNode(sNode);

                                // Preserve expansion state
                                if (sNode.IsExpanded)
                                    newNodeVM.IsExpanded = true;

                                // Only the first match is replaced. Returning here also leaves the
                                // foreach before the modified Items collection would be enumerated
                                // again, which would otherwise throw.
                                return true;
                                }
                            }

                        }
                    }
                else if (application == InstanceChangedEvent.ApplicationKey)
                    {
                    // Hook code 1 of instance-changed events queues the change for the batched
                    // hierarchy update instead of applying it at once.
                    if (hookCode == 1)
                        {
                        if (SuppressHierarchyUpdate)
                            return false;

                        InstanceChangedEvent changedEvent = args as InstanceChangedEvent;
                        InstanceChangedEventArguments changedEventArgs = changedEvent.Arguments;
                        // Changes from other sessions, and changes classified as NoChange, are
                        // dropped.
                        if (changedEventArgs.Connection.Session != m_session ||
                            changedEventArgs.ChangeClassification == ChangeClassification.NoChange)
                            return false;

                        // Without root nodes only the connection filter decides. Once roots exist,
                        // the change must concern a connection that one of them uses.
                        if (m_rootNodes == null || m_rootNodes.Count == 0)
                            {
                            RepositoryConnectionFilter connFilter = null;
                            NamedValueAccessor<RepositoryConnectionFilter, RepositoryConnectionFilter>.TryGetFrom(m_extendedParameters, out connFilter);
                            if (connFilter != null && !connFilter.IsVisible(changedEventArgs.Connection))
                                return false;
                            }
                        else if (!RootNodeWithConnectionExist(changedEventArgs.Connection))
                            return false;

                        // Every accepted change restarts the timer, so a burst of changes is
                        // processed by one HierarchyUpdateEventHandler run.
                        m_hierarchyUpdateTimer.Restart();
                        m_changesToUpdateWith.Add(changedEventArgs);
                        return true;
                        }
                    }
                else if (application == TreeEvent.APPLICATION)
                    {
                    // Hook code 3 of tree events swaps the NavNode of the matching view model,
                    // provided a root uses the event's connection.
                    if (hookCode == 3)
                        {
                        var updateTreeNodeEvent = args as TreeNodeUpdateEvent;
                        if (updateTreeNodeEvent == null ||
                            !RootNodeWithConnectionExist(updateTreeNodeEvent.RepositoryConnection))
                            {
                            return false;
                            }

                        UpdateNode(updateTreeNodeEvent.UpdatedNode as NavNode);
                        return true;
                        }
                    }
                }
            finally
                {
                m_fireEvent = oldFire;
                }

            // Applications or hook codes without a branch, and branches that do not return early,
            // report the event as not handled.
            return false;
            }

        public ICollection<string> DelayedApplicationTypes
            {
            get
                {
                if (m_delayedApplTypes == null)
                    {
                    m_delayedApplTypes = new List<string>
                        {
                        MultiSelectedEvent.APPLICATION
                        };
                    }
                // Multi-select events are delivered later through DelayedEventCallback, so they
                // arrive after the immediate hooks have been processed.
                return m_delayedApplTypes;
                }
            }

        /// <summary>
        /// Mirrors a selection made elsewhere in the application into this tree. Only hook code 2
        /// of multi-select events is handled, and its own events are suppressed while doing so.
        /// </summary>
        public bool DelayedEventCallback(string application, int hookCode, object args)
            {
            // Never fire events from handling EventHooks
            bool oldFire = m_fireEvent;
            m_fireEvent = false;

            try
                {
                if (!EventSourceCollection.CanHandleEvent(args as AUIEvent))
                    return false;

                if (application == MultiSelectedEvent.APPLICATION && hookCode == 2)
                    {
                    KeyMultiSelectedEvent multiSelectedEvent = args as KeyMultiSelectedEvent;

                    // Selections from another session or another event hub are ignored. A control
                    // without an EventHub ignores all of them.
                    if (multiSelectedEvent.Session != m_session)
                        return false;
                    if (m_eventHub == null || multiSelectedEvent.EventHub != m_eventHub)
                        return false;

                    // The event is ignored while this control's SelectionChanged handler is
                    // running, or when this control raised it, so the tree does not re-apply its
                    // own selection.
                    if (m_selectIsInProgress || (object) multiSelectedEvent.Source == this)
                        return false;

                    // The method returns true even when SynchronizeSelection is off, so the event
                    // counts as handled without any change to the tree.
                    if (SynchronizeSelection)
                        {
                        System.Windows.Forms.Cursor currentCursor = System.Windows.Forms.Cursor.Current;
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                        try
                            {
                            // A normal selection updates the tree selection; a sub-selection only
                            // updates highlighting or, for a sub-selection provider, the
                            // selection.
                            UpdateTreeSelection(multiSelectedEvent.SelectionControl.SelectedDisplayItems,
                                                          !multiSelectedEvent.IsSubSelection, multiSelectedEvent.IsSubSelection);
                            }
                        finally
                            {
                            // The previous Windows Forms cursor is restored even if the update
                            // throws.
                            System.Windows.Forms.Cursor.Current = currentCursor;
                            }
                        }

                    return true;
                    }
                }
            finally
                {
                m_fireEvent = oldFire;
                }

            return false;
            }

        #endregion

        #region Clipboard Handling
        private void Cut_Executed(object sender, ExecutedRoutedEventArgs e)
            {
            // Routed Cut command handler; the work happens in OnCut.
            OnCut();
            }


        private void Copy_Executed(object sender, ExecutedRoutedEventArgs e)
            {
            OnCopy();
            }


        private void Paste_Executed(object sender, ExecutedRoutedEventArgs e)
            {
            OnPaste();
            }


        /// <summary>
        /// Builds the Cut event
        /// </summary>
        public void OnCut()
            {
            // hack - get the hashtable during the cut event as well
            m_clipboardMap = GetHashtableForClipboard();
            // The selection is captured into m_clipboardMap at cut time, so a later paste in this
            // control uses these nodes.
            var clipboardArgs = new ClipboardEventArgs(m_session, this, m_clipboardMap);
            AUIClipboardManager.GetInstance().OnCut(clipboardArgs);
            }

        /// <summary>
        /// Builds the Copy event
        /// </summary>
        public void OnCopy()
            {
            // The selected items are copied into the map under "NavNodes" now. A later paste uses
            // what was selected at copy time, not the current selection.
            m_clipboardMap = GetHashtableForClipboard();
            var clipboardArgs = new ClipboardEventArgs(m_session, this, m_clipboardMap);
            AUIClipboardManager.GetInstance().OnCopy(clipboardArgs);
            }

        /// <summary>
        /// Builds the paste event
        /// </summary>
        public void OnPaste()
            {
            // Paste reuses the map from the last cut or copy in this control. Before any cut or
            // copy the map is null.
            var clipboardArgs = new ClipboardEventArgs(m_session, this, m_clipboardMap);
            AUIClipboardManager.GetInstance().OnPaste(clipboardArgs);
            }

        #endregion Clipboard Handling

        #region Private methods

        /// <summary>
        /// Only realized RadTreeViewItem containers can be selected this way. A virtualized item
        /// without a container stays unselected.
        /// </summary>
        private void SetIsSelected(NavNodeViewModel model, bool selected)
            {
            RadTreeViewItem viewItem = treeView.ContainerFromItemRecursive(model);
            if (viewItem != null)
                viewItem.IsSelected = selected;
            }

        /// <summary>
        /// An item without a realized container counts as not selected.
        /// </summary>
        private bool IsSelected(NavNodeViewModel model)
            {
            RadTreeViewItem viewItem = treeView.ContainerFromItemRecursive(model);
            return viewItem != null && viewItem.IsSelected;
            }

        /// <summary>
        /// Disposes and removes the container at index, after adding the view models it fed to
        /// removedNodes so later loop steps can skip them. For a root container (null parent) every
        /// current root is added; otherwise the parent's items are added. Looping callers pass i--
        /// so the same index is visited again, now holding the following container.
        /// </summary>
        private void RemoveAndDisposePageableContainerAtIndex(int index, List<NavNodeViewModel> removedNodes)
            {
            KeyValuePair<NavigationResults, NavNodeViewModel> pair = m_pageableContainers[index];
            if (pair.Value == null)
                {
                removedNodes.AddRange(m_rootNodes);
                }
            else
                {
                // defer the disposal of the parent node as well as all the child nodes
                removedNodes.AddRange(m_pageableContainers[index].Value.Items);
                }
            // remove this pagable container, since the node contents may have changed
            m_pageableContainers[index].Key.Dispose();
            m_pageableContainers.RemoveAt(index);
            }

        /// <summary>
        /// Compares connections by reference against each root's connection; the result is false
        /// before the first Refresh.
        /// </summary>
        private bool RootNodeWithConnectionExist(RepositoryConnection connection)
            {
            if (m_rootNodes == null)
                return false;

            foreach (var root in m_rootNodes)
                {
                if (root.Connection == connection)
                    return true;
                }
            return false;
            }

        /// <summary>
        /// Runs the hierarchy update immediately instead of waiting for the timer. With no queued
        /// changes, it only processes a pending new-item action.
        /// </summary>
        public void ForceUpdateHierarchy()
            {
            HierarchyUpdateEventHandler(null, null);
            }

        /// <summary>
        /// Records which node should receive the item that a new-item command is about to create.
        /// The action completes in HierarchyUpdateEventHandler once the resulting changes, or a
        /// forced update, arrive.
        /// </summary>
        internal void OnNewItemCreate(NewItemActionAccessor newItemAction)
            {
            NavNodeViewModel selectedNode = SelectedViewModel;
            if (null == selectedNode)
                {
                // With nothing selected and exactly one root, that root becomes the target. With
                // zero or several roots the target is null, and HandleNewItemAction will only
                // clear the action.
                if (m_rootNodes != null && 1 == m_rootNodes.Count)
                    m_newItemActionArgs = new KeyValuePair<NewItemActionAccessor, NavNode>(newItemAction, m_rootNodes[0].NavNode);
                else
                    m_newItemActionArgs = new KeyValuePair<NewItemActionAccessor, NavNode>(newItemAction, null);
                return;
                }

            // A selected node with unloaded children is expanded first, so the new child can be
            // found among its items later.
            if (selectedNode.NavNode.HasChildren && !selectedNode.IsExpanded)
                {
                Expand(selectedNode);
                }
            m_newItemActionArgs = new KeyValuePair<NewItemActionAccessor, NavNode>(newItemAction, selectedNode.NavNode);
            }


        /// <summary>
        /// Applies all queued instance changes in one pass. Above 1000 queued events or records it
        /// falls back to Refresh(true). Otherwise it merges change records, lets the navigation
        /// service update each pageable container, and rearranges the matching view model
        /// collections, replacing or reloading nodes as the returned status demands. Finally it
        /// selects a requested new item or restores the earlier selection.
        /// </summary>
        private void HierarchyUpdateEventHandler(
            object sender
            , EventArgs e
        )
            {
            // Stopping first means a ForceUpdateHierarchy call is not followed by a second run
            // from the pending timer.
            m_hierarchyUpdateTimer.Stop();

            // With no changes, only a pending new-item action is handled. When nothing is pending,
            // the parent lookup yields null and HandleNewItemAction returns at once.
            if (m_changesToUpdateWith.Count <= 0)
                {
                NavNodeViewModel parentOfNewNode = FindTreeNode(m_newItemActionArgs.Value);
                HandleNewItemAction(parentOfNewNode, null, null);
                m_newItemActionArgs = default(KeyValuePair<NewItemActionAccessor, NavNode>);
                return;
                }

            System.Windows.Forms.Cursor prevCursor = System.Windows.Forms.Cursor.Current;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // Events are off, so the collection moves and removals below do not publish selection
            // changes.
            var oldFire = m_fireEvent;
            m_fireEvent = false;
            try
                {
                // More than 1000 queued events trigger a refresh that keeps expansion. The finally
                // block still clears the queue after this early return.
                if (m_changesToUpdateWith.Count > MinChangesCountToDoRefreshAll)
                    {
                    Refresh(true);
                    return;
                    }

                int totalChangeRecords = 0; // limit how long a 'processing' cycle last. I.e. don't try process huge changes, but refresh all navigator instead.
                foreach (var changes in m_changesToUpdateWith)
                    {
                    var changeReadOnly = changes.InstanceChangeRecords as IReadOnlyCollection<InstanceChangeRecord>;
                    var changeList = changes.InstanceChangeRecords as ICollection<InstanceChangeRecord>;
                    // Collections that expose neither count interface add 0. Example: three events
                    // carrying 400, 500 and 200 records total 1100, which exceeds 1000 and
                    // triggers Refresh(true) below.
                    totalChangeRecords += changeReadOnly != null ? changeReadOnly.Count : changeList != null ? changeList.Count : 0;
                    }
                if (totalChangeRecords > MinChangesCountToDoRefreshAll)
                    {
                    Refresh(true);
                    return;
                    }

                IList<InstanceChangeRecord> instChangeRecords = new List<InstanceChangeRecord>();
                IList<RelationshipChangeRecord> relChangeRecords = new List<RelationshipChangeRecord>();

                // first scan changes and try identify large changes. Do not merge them since this might take long
                RepositoryConnection connection = null;
                foreach (var changes in m_changesToUpdateWith)
                    {
                    // Changes on connections that are not open are skipped. The first open
                    // connection is used for merging all records, including those of later events.
                    if (ConnectionState.Open != RepositoryConnectionServiceFactory.GetService().GetState(changes.Connection, null))
                        continue;

                    if (connection == null)
                        connection = changes.Connection;

                    // if these lists become too large; do a refresh instead (much lower cost)
                    foreach (var instChange in changes.InstanceChangeRecords)
                        {
                        // Copying stops one record past the limit. For example, the 1001st record
                        // ends the loop, and the check below then refreshes instead.
                        instChangeRecords.Add(instChange); 
                        if (instChangeRecords.Count > MinChangesCountToDoRefreshAll)
                            break;
                        }
                    // Relationship records are collected only while the instance records are still
                    // within the limit.
                    if (instChangeRecords.Count <= MinChangesCountToDoRefreshAll)
                        {
                        foreach (var relChange in changes.RelationshipChangeRecords)
                            {
                            relChangeRecords.Add(relChange);
                            if (relChangeRecords.Count > MinChangesCountToDoRefreshAll)
                                break;
                            }
                        }
                    // Hitting either limit leaves partly collected lists unused and rebuilds the
                    // tree while keeping expansion.
                    if (instChangeRecords.Count > MinChangesCountToDoRefreshAll || relChangeRecords.Count > MinChangesCountToDoRefreshAll)
                        {
                        Refresh(true);
                        return;
                        }
                    }

                // Search nodes are given the chance to refresh their queries before their
                // containers are updated below.
                UpdateSearchNodesQueries();

                // Now merge changes to remove duplicate instance/relatonships changes
                IDictionary<IECKey, InstanceChangeRecord> consolidatedChanges = null;
                IDictionary<IECKey, RelationshipChangeRecord> consolidatedRelChanges = null;
                // The merges fill dictionaries keyed by IECKey, so every changed instance or
                // relationship is passed to UpdateNodes once.
                InstanceChangeRecordHelper.MergeInstanceChangeRecords(connection, instChangeRecords, ref consolidatedChanges);
                InstanceChangeRecordHelper.MergeRelationshipChangeRecords(connection, relChangeRecords, ref consolidatedRelChanges);

                // If the node being renamed refers to an instance in the merged changes, its edit
                // is cancelled. The call runs synchronously at Loaded priority through
                // Dispatcher.Invoke, before any container is rebuilt.
                if (m_nodeCurrentlyInEditMode != null && m_nodeCurrentlyInEditMode.IsInEditMode &&
                    m_nodeCurrentlyInEditMode.NavNode != null && m_nodeCurrentlyInEditMode.NavNode.IECInstance != null &&
                    consolidatedChanges.ContainsKey(new Bentley.EC.Persistence.PolicyBasedECKey(m_nodeCurrentlyInEditMode.Connection, m_nodeCurrentlyInEditMode.NavNode.IECInstance)))
                    {
                    RadTreeViewItem treeViewItem = treeView.ContainerFromItemRecursive(m_nodeCurrentlyInEditMode);
                    if (treeViewItem != null)
                        {
                        Dispatcher.Invoke(DispatcherPriority.Loaded, (Action) (() => treeViewItem.CancelEdit()));
                        }
                    }

                // removedNodes collects view models whose containers were dropped, so a later
                // container with such a parent is skipped. newNodes holds moved nodes flagged to
                // keep their expansion; their children are reloaded when their own container comes
                // up later in the loop.
                var removedNodes = new List<NavNodeViewModel>();
                var newNodes = new List<NavNodeViewModel>();

                // The first list receives every view model inserted in this pass, the second only
                // those inserted directly under parentOfNewNode. HandleNewItemAction receives the
                // second as createdNodesForGivenParent and the first as allCreatedNodes.
                IList<NavNodeViewModel> createdNodesForParentOfNewItemInVM = new List<NavNodeViewModel>();
                IList<NavNodeViewModel> allCreatedNodesInVM = new List<NavNodeViewModel>();

                NavNodeViewModel parentOfNewNode = FindTreeNode(m_newItemActionArgs.Value);

                // Snapshot of the selection before any view model moves. NodewiseEqual compares it
                // with the selection after the update.
                m_backupSelection = SelectedDisplayItems as IList<AUIDisplayItem>;
                bool changedSearchNode = false;
                // The search nodes are copied now because RefreshAll handling can replace them;
                // their expanded NavNodes are restored at the end.
                var searchNodesVM = m_searchFolder.Items.ToList();

                // Removals and reinsertions adjust i and the list length, so the count is read
                // again on every iteration.
                for (int i = 0; i < m_pageableContainers.Count; ++i)
                    {

                    KeyValuePair<NavigationResults, NavNodeViewModel> pair = m_pageableContainers[i];

                    NavNodeViewModel parentVM = pair.Value;
                    NavNode parentNavNode = null;

                    // A null parent marks a root container, which UpdateNodes receives with a null
                    // parent NavNode. Otherwise the parent's NavNode is needed.
                    if (parentVM != null)
                        {
                        // a parent that was already removed is not updated
                        if (!removedNodes.Contains(parentVM))
                            {
                            // update the existing container
                            parentNavNode = parentVM.NavNode;

                            // this can happen if the access to itemssource is out of sync, thus making
                            // parentVM.NavNode be null. This might happen after calling the DataBinding.Refresh().
                            if (null == parentNavNode)
                                {
                                // The NavNode is recovered from the parent's own pageable
                                // container by its Index, or from the search folder when it has
                                // none.
                                int parentIndex = parentVM.Index;
                                if (parentIndex >= 0)
                                    parentNavNode = parentVM.PageableContainer != null ? parentVM.PageableContainer.GetElement(parentIndex)
                                        : m_searchFolder.Items[parentIndex].NavNode;
                                }
                            }

                        // A moved node that keeps its expansion gets a fresh child container
                        // instead of an incremental update. Its old children are queued for
                        // removal, the container at i is replaced, and a realized RadTreeViewItem
                        // receives the new items.
                        if (newNodes.Contains(parentVM) && parentVM.NavNode != null)
                            {
                            newNodes.Remove(parentVM);
                            // reload the children of a node whose expansion state is preserved, using a new container
                            NavigationResults newContainerResult = m_navigationService.GetChildren(parentVM.Connection, parentVM.NavNode, m_pagesize, m_extendedParameters);
                            ObservableCollection<NavNodeViewModel> newViewCollection = new ObservableCollection<NavNodeViewModel>();
                            // A null result leaves the node's old container and children in place;
                            // the node was already taken out of newNodes.
                            if (null == newContainerResult)
                                continue;
                            for (var j = 0; j < newContainerResult.Count; ++j)
                                {
                                newViewCollection.Add(new NavNodeViewModel(newContainerResult, j));
                                }
                            // defer the disposal of the parent node as well as all the child nodes
                            removedNodes.AddRange(parentVM.Items);

                            parentVM.Items = newViewCollection;

                            RemoveAndDisposePageableContainerAtIndex(i, removedNodes);
                            // An empty result is disposed and the node becomes a leaf: it is
                            // collapsed and load on demand is switched off. i is decremented
                            // because the container at i was removed and nothing was put back.
                            if (newContainerResult.Count <= 0)
                                {
                                newContainerResult.Dispose();
                                i--; // redo the for-loop if the sibling node became a leaf node
                                parentVM.IsExpanded = false;
                                parentVM.IsLoadOnDemandEnabled = false;
                                }
                            else
                                {
                                // The new container takes the removed one's position, so the loop
                                // continues with the container that followed it.
                                m_pageableContainers.Insert(i, new KeyValuePair<NavigationResults, NavNodeViewModel>(newContainerResult, parentVM));
                                }

                            // update view too
                            RadTreeViewItem treeViewItem = treeView.ContainerFromItemRecursive(parentVM);
                            if (null != treeViewItem)
                                {
                                // The realized item gets the new items with a layout update;
                                // unrealized items pick them up from the view model when created.
                                SetItemsSource(treeViewItem, parentVM.Items, true);
                                }
                            continue;
                            }

                        // If the parent's NavNode cannot be recovered, its container is dropped
                        // and its children are queued as removed.
                        if (null == parentNavNode)
                            {
                            // the parent node cannot be found, drop its container
                            RemoveAndDisposePageableContainerAtIndex(i--, removedNodes);
                            continue;
                            }
                        }

                    IList<int> viewToModelMapping = null;
                    NavigationResults container = m_pageableContainers[i].Key;
                    // UpdateNodes may replace the container through ref. It reports the new-to-old
                    // position mapping in viewToModelMapping and whether nothing, everything or
                    // part of the container changed.
                    HierarchyUpdateStatus status = m_navigationService.UpdateNodes(parentNavNode, ref container, out viewToModelMapping,
                                                       consolidatedChanges,
                                                       consolidatedRelChanges,
                                                       ExtendedParameters);


                    // NothingToUpdate leaves the container and its view models as they are, which
                    // keeps large unchanged trees cheap.
                    if (status == HierarchyUpdateStatus.NothingToUpdate) // fast update of large trees
                        continue;

                    // RefreshAll on a root container rebuilds the whole tree. On a child
                    // container, the parent view model is replaced at its index by one built from
                    // the same NavNode, or by a rebuilt search node with the same id, and the old
                    // container is dropped.
                    if (status == HierarchyUpdateStatus.RefreshAll)
                        {
                        if (parentVM == null)
                            {
                            Refresh(true);
                            return;
                            }

                        ObservableCollection<NavNodeViewModel> parentNodes = parentVM.Parent == null ? m_rootNodes : parentVM.Parent.Items;
                        SearchNavNode searchNode = parentNavNode as SearchNavNode;
                        NavNode nNode = searchNode == null ? parentNavNode : CreateSearchNavNode(searchNode.Connection, 
                            searchNode.Queries, searchNode.Key.InstanceId, searchNode.SourceId);
                        NavNodeViewModel nNodeVM = new NavNodeViewModel(nNode);
                        int indexOfViewModelToReplace = parentVM.Index;

                        parentNodes.Insert(indexOfViewModelToReplace, nNodeVM);
                        parentNodes.Remove(parentVM);

                        RemoveAndDisposePageableContainerAtIndex(i--, removedNodes);
                        // If the search folder is open, its nodes' expansion is restored at the
                        // end of the pass.
                        if (m_searchFolder.IsExpanded)
                            {
                            changedSearchNode = true;
                            }
                        }
                    else
                        {
                        // Otherwise the existing collection is rearranged in place. For each new
                        // position j, a mapping value of 0 or more is the old index of the node
                        // now at j, and -1 marks a newly added node. A value below -1 is an old
                        // index offset by int.MinValue, flagging a node whose expansion must be
                        // kept.
                        ObservableCollection<NavNodeViewModel> nodesToUpdate = parentVM == null ? m_rootNodes : parentVM.Items;
                        var oldModelOrder = new List<NavNodeViewModel>(nodesToUpdate);

                        for (var j = 0; j < container.Count; ++j)
                            {
                            if (viewToModelMapping[j] >= 0 ||
                                viewToModelMapping[j] < -1) // equals if old node removed
                                {
                                // Flagged values are negative and always pass this test;
                                // non-negative values must lie within the old collection.
                                if (viewToModelMapping[j] < oldModelOrder.Count)
                                    {
                                    // move the old items to new position where they should be
                                    int modelIndex = viewToModelMapping[j];
                                    // Example: the flagged value -2147483645 minus int.MinValue
                                    // gives old index 3.
                                    if (modelIndex < -1)
                                        modelIndex -= int.MinValue; // subtract int.MinValue to to get value (negative flag for preserve expansion state)
                                    NavNodeViewModel oldModel = oldModelOrder[modelIndex];
                                    // The node's current position is read from its Index, not from
                                    // modelIndex, because earlier moves in this loop shift
                                    // positions.
                                    int oldViewIndex = oldModel.Index;
                                    // Clearing the NavNode makes PrepareItem fetch it again from
                                    // the updated container at the node's new position.
                                    nodesToUpdate[oldViewIndex].NavNode = null;
                                    nodesToUpdate.Move(oldViewIndex, j);

                                    // nodes flagged to preserve their expansion state
                                    if (viewToModelMapping[j] < -1 && nodesToUpdate[j].Items.Count > 0)
                                        {
                                        // reload nodes whose expansion state should be preserved
                                        newNodes.Add(nodesToUpdate[j]);
                                        }
                                    // Only moved nodes with loaded children are queued for a
                                    // reload of their children.
                                    continue;
                                    }
                                }
                            // insert the new instances that were added
                            nodesToUpdate.Insert(j, new NavNodeViewModel(container, j));
                            // The new view model takes its NavNode from the container at position
                            // j when it is prepared.
                            createdNodesForParentOfNewItemInVM.Add(nodesToUpdate[j]);
                            if (parentOfNewNode != null && parentOfNewNode == parentVM)
                                {
                                allCreatedNodesInVM.Add(nodesToUpdate[j]);
                                }
                            }

                        // remove unused nodes
                        for (int j = nodesToUpdate.Count - 1; j >= container.Count; --j)
                            {
                            // Positions at or beyond the container's count are leftovers. They are
                            // removed from the end, so the remaining indexes stay valid.
                            removedNodes.Add(nodesToUpdate[j]);
                            nodesToUpdate.RemoveAt(j);
                            }

                        // remove the pagable container too if parentNavNode nolonger has any children
                        if ((nodesToUpdate.Count <= 0) && (parentVM != null))
                            {
                            // A child container that became empty is dropped; the root container
                            // is kept even when empty.
                            RemoveAndDisposePageableContainerAtIndex(i--, removedNodes);
                            }
                        }
                    }

                
                // select the newly created item, if any
                HandleNewItemAction(parentOfNewNode, allCreatedNodesInVM, createdNodesForParentOfNewItemInVM);
                    
                // Without a new item, the selection is compared before and after. null (a list
                // missing or counts differ) keeps reporting the old selection through the backup
                // flag. false reselects with events on, so equal nodes in the new view models
                // become selected and published. true changes nothing.
                if (parentOfNewNode == null)
                    {
                    // update selection manually, because we are skipping NavigationCache-updates
                    var selection = SelectedDisplayItems as IList<AUIDisplayItem>;
                    var same = NodewiseEqual(selection, m_backupSelection);
                    if (null == same)
                        {
                        m_useBackupSelection = (null != m_backupSelection);
                        }
                    else if (false == same.Value) // no need to select if selection is same (was the case before!)
                        {
                        // Fire event will cause equal nodes (in a new model instance) to be selected (still faster then reloading nodes in control)
                        m_fireEvent = true;
                        SelectNodes(selection);
                        m_fireEvent = false;
                        }
                    }

                if (changedSearchNode)
                    {
                    // The search folder is reopened because RefreshAll handling replaced some of
                    // its nodes.
                    m_searchFolder.IsExpanded = true;
                    var expandedNodes = GetExpandedNodes(new ObservableCollection<NavNodeViewModel>(searchNodesVM));
                    foreach (var node in expandedNodes)
                        {
                        // Each expanded search NavNode is found with parents expanded and made
                        // visible, then expanded itself.
                        NavNodeViewModel expandedNodeVM = FindTreeNode(node, true, true);
                        if (expandedNodeVM != null)
                            {
                            treeView.BringPathIntoView(expandedNodeVM.FullPath);
                            expandedNodeVM.IsExpanded = true;
                            }
                        }
                    }
                }
            finally
                {
                // The finally block also runs after the early Refresh(true) returns, clearing the
                // queue and the pending action and restoring the flag and cursor.
                m_changesToUpdateWith.Clear();
                m_newItemActionArgs = default(KeyValuePair<NewItemActionAccessor, NavNode>);
                m_fireEvent = oldFire;
                System.Windows.Forms.Cursor.Current = prevCursor;
                }
            }

        /// <summary>
        /// Selects the view model created by a new-item command, optionally putting it into edit
        /// mode. The new item is identified only when exactly one candidate exists; otherwise
        /// nothing is selected.
        /// </summary>
        private void HandleNewItemAction(NavNodeViewModel parentOfNewItem,
                IList<NavNodeViewModel> createdNodesForGivenParent,
                IList<NavNodeViewModel> allCreatedNodes
            )
            {
            // Without a parent there is nothing to select, and the pending action is dropped.
            if (parentOfNewItem == null)
                {
                m_newItemActionArgs = default(KeyValuePair<NewItemActionAccessor, NavNode>);
                return;
                }

            NavNodeViewModel newItemViewModel = null;
            NewItemActionAccessor newItemActionAccessor = m_newItemActionArgs.Key;

            // reset this to default here, to prevent the possibility that handling the newly created item, triggers a HandleNewItemAction,
            // that could lead to unlimited recursion.
            m_newItemActionArgs = default(KeyValuePair<NewItemActionAccessor, NavNode>);
            
            // add support to edit item or it's child
            if (null == createdNodesForGivenParent || 0 == createdNodesForGivenParent.Count)
                {
                // check to see if multiple nodes where added to the provided parent, in which case we don't know which to select
                if (null != allCreatedNodes && 1 == allCreatedNodes.Count)
                    newItemViewModel = allCreatedNodes[0];
                else // if we know the created item is the lowest child in parentOfNewItem, just do a normal lookup on the added node
                    {
                    // LoadItems does nothing when the parent's items are already loaded. Only a
                    // single child counts as the new item; for example, a parent with three
                    // children gives null and nothing is selected.
                    LoadItems(parentOfNewItem);
                    newItemViewModel = (1 == parentOfNewItem.Items.Count) ? parentOfNewItem.Items[0] : null;
                    }
                }
            else if (1 == createdNodesForGivenParent.Count) // If new item is parent to the target node
                {
                // Exactly one node inserted under the parent is taken as the new item; two or more
                // leave it null.
                newItemViewModel = createdNodesForGivenParent[0];
                }

            // Grandparent of new item was expanded, so we have to preload new item also
            if (newItemActionAccessor.ItemIsGrandchild && newItemViewModel != null)
                {
                // For a grandchild, the found child is prepared and its children loaded. If it has
                // exactly one child, that child becomes the item to select.
                PrepareItem(newItemViewModel);
                LoadItems(newItemViewModel); // actually load grandchildren
                if (newItemViewModel.Items.Count == 1)
                    newItemViewModel = newItemViewModel.Items[0];
                }

            if (null == newItemViewModel)
                return;

            // The item must sit under a NavNodeViewModel. A root-level item, whose Parent is null,
            // is not selected.
            NavNodeViewModel parentVM = newItemViewModel.Parent as NavNodeViewModel;
            if (parentVM == null)
                return;

            if (!parentVM.IsExpanded)
                Expand(parentVM);
            // The NavNode must exist before SelectNode can find the item.
            if (null == newItemViewModel.NavNode)
                PrepareItem(newItemViewModel);

            // select this new item
            bool storedFireEvent = m_fireEvent;
            // Events are enabled for the selection, so the new item is published as the current
            // selection; the saved value is then restored.
            m_fireEvent = true; // this will select the tree node and fire multiselect event
            SelectNode(newItemViewModel.NavNode);
            m_fireEvent = storedFireEvent;

            // if newly created item is editable and we want to edit it directly once it is selected
            if (newItemViewModel.IsEditable && newItemActionAccessor.SetItemToEditMode)
                this.Dispatcher.Invoke(DispatcherPriority.Loaded, (Action) (() => newItemViewModel.IsInEditMode = true));
            }

        /// <summary>
        /// Check if two AUIDisplayItem lists contains the same node IECKeys.
        /// </summary> 
        private static bool? NodewiseEqual(IList<AUIDisplayItem> col1, IList<AUIDisplayItem> col2)
            {
            // note: the lists contains no decorator types and the NodeKeys (IECKeys) cannot contain duplicates
            if (col1 == null || col2 == null || col1.Count != col2.Count)
                return null;

            // The comparison is order-sensitive and uses instance ids only. Example: [A, B]
            // against [A, C] gives false, [A] against [A, B] gives null, and equal ids in equal
            // order give true.
            for (int i = 0; i < col1.Count; i++)
                {
                if (col1[i].Key.InstanceId != col2[i].Key.InstanceId)
                    return false;
                }
            return true;
            }
        #endregion

        #region Event Handlers

        /// <summary>
        /// ToolTipOpening event listener.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBlock_ToolTipOpening(object sender, ToolTipEventArgs e)
            {
            // Handles a label's tooltip: a label that fits shows only its tooltip, and a clipped
            // label also shows its full text.
            var textBlock = sender as TextBlock;
            if (null == textBlock)
                return;

            var viewModel = textBlock.Tag as NavNodeViewModel;
            if (null == viewModel)
                return;

            // Determine if the text block is inside the control.
            bool insideControl = true;
            try
                {
                Rect rect = textBlock.TransformToAncestor(this).TransformBounds(
                                                          new Rect(0.0, 0.0,
                                                                   textBlock.RenderSize.Width,
                                                                   textBlock.RenderSize.Height));
                // The label counts as inside when its right edge plus 6 pixels is left of the
                // control's width. Example: right edge 295 in a 300-wide control gives 301, so the
                // label is treated as clipped.
                insideControl = rect.Left + rect.Width + 6 < ActualWidth;
                }
            catch (InvalidOperationException)
                {
                // the position of the text block cannot be determined
                return;
                }

            // A fully visible label without a tooltip shows nothing; marking the event handled
            // keeps the tooltip closed.
            if (insideControl && string.IsNullOrEmpty(viewModel.ToolTip))
                {
                e.Handled = true;
                return;
                }

            if (insideControl)
                {
                textBlock.ToolTip = viewModel.ToolTip;
                }
            else
                {
                // For a clipped label the text itself is shown. A distinct tooltip is appended on
                // a new line, and an identical one is not repeated.
                if (String.IsNullOrEmpty(viewModel.ToolTip))
                    {
                    textBlock.ToolTip = viewModel.Label;
                    }
                else if (viewModel.ToolTip.Equals(viewModel.Label))
                    {
                    textBlock.ToolTip = viewModel.ToolTip;
                    }
                else
                    {
                    textBlock.ToolTip = viewModel.Label + "\n" + viewModel.ToolTip;
                    }
                }
            }

        /// <summary>
        /// Handles the tree view's load-on-demand request for a node.
        /// NavigationControlPreGetNodesEvent is triggered before LoadItems, and the post event is
        /// triggered in finally, so it also fires when loading throws.
        /// </summary>
        private void OnLoadOnDemand(object sender, RadRoutedEventArgs e)
            {
            RadTreeViewItem viewItem = e.OriginalSource as RadTreeViewItem;

            // this is the first time a pageable container was populated
            NavNodeViewModel model = viewItem.Item as NavNodeViewModel;
            if (null != model)
                {
                // The previous override cursor is restored in finally, whatever LoadItems does.
                Cursor oldCursor = System.Windows.Input.Mouse.OverrideCursor;
                try
                    {
                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                    if (model != null)
                        {
                        var preGetNodesEvent = new NavigationControlPreGetNodesEvent(model.Connection, model.NavNode, m_extendedParameters);
                        preGetNodesEvent.Trigger(false);
                        }

                    // Passing the realized item saves LoadItems from searching for its container.
                    LoadItems(model, viewItem);
                    }
                finally
                    {
                    if (model != null)
                        {
                        var preGetNodesEvent = new NavigationControlPostGetNodesEvent(model.Connection, model.NavNode, m_extendedParameters);
                        preGetNodesEvent.Trigger(false);
                        }

                    System.Windows.Input.Mouse.OverrideCursor = oldCursor;
                    }
                }
            }

        /// <summary>
        /// Fills a node's Items from a new child container and registers that container with the
        /// node. It returns the container, or null when nothing was loaded. Items are created empty
        /// and materialized later by PrepareItem.
        /// </summary>
        private NavigationResults LoadItems(NavNodeViewModel parentNode,
            RadTreeViewItem treeViewItem = null)
            {
            // Nothing is loaded for a null or unprepared node, or for one that already has items,
            // so repeated calls do not load twice.
            if (null == parentNode || null == parentNode.NavNode || parentNode.Items.Count != 0)
                return null;

            NavigationResults newContainer = null;
            try
                {
                newContainer = m_navigationService.GetChildren(parentNode.Connection, parentNode.NavNode, m_pagesize, m_extendedParameters);
                // A null container leaves the node unchanged; the finally block still hands the
                // node's current items to its realized item.
                if (newContainer == null)
                    return null;

                // An empty result is disposed at once and the node turns into a collapsed leaf
                // without load on demand.
                if (newContainer.Count == 0)
                    {
                    newContainer.Dispose();
                    parentNode.IsLoadOnDemandEnabled = false;
                    parentNode.IsExpanded = false;
                    return null;
                    }

                ObservableCollection<NavNodeViewModel> viewCollection = new ObservableCollection<NavNodeViewModel>();
                for (int i = 0; i < newContainer.Count; ++i)
                    {
                    viewCollection.Add(new NavNodeViewModel(newContainer, i));
                    }

                parentNode.Items = viewCollection;
                // Registration makes the container visible to the hierarchy update, FindTreeNode
                // and FindExpandAndSelectNodes, with the parent view model as its key.
                m_pageableContainers.Add(new KeyValuePair<NavigationResults, NavNodeViewModel>(newContainer, parentNode));
                parentNode.IsLoadOnDemandEnabled = false;
                }
            finally
                {
                // update the view too
                if (null == treeViewItem)
                    treeViewItem = treeView.ContainerFromItemRecursive(parentNode);
                // Only a realized item receives the new source, without a layout update.
                if (null != treeViewItem)
                    {
                    SetItemsSource(treeViewItem, parentNode.Items, false);
                    }
                }
            return newContainer;
            }


        /// <summary>
        /// When the tree view realizes a container, its view model gets its NavNode, which also
        /// queues it for the prepared-items timer.
        /// </summary>
        private void treeView_ItemPrepared(object sender, Telerik.Windows.Controls.RadTreeViewItemPreparedEventArgs e)
            {
            RadTreeViewItem prepared = e.PreparedItem;

            // If prepared item is null (this seems to happen), just return
            if (prepared == null)
                return;

            PrepareItem(prepared.Item as NavNodeViewModel);
            }

        /// <summary>
        /// Materializes a view model's NavNode from its pageable container at its Index. It returns
        /// true only when a NavNode was fetched; null input, an existing NavNode or Index -1 return
        /// false.
        /// </summary>
        private bool PrepareItem(NavNodeViewModel node)
            {
            if (null == node || null != node.NavNode)
                return false;

            int index = node.Index;
            if (-1 == index)
                return false;

            node.NavNode = node.PageableContainer.GetElement(index);

            // Nodes prepared while a tree selection change is being processed are not queued for
            // the timer.
            if (!m_selectIsInProgress)
                {
                // The lock guards the list, which FireMultiSelectedEvent may replace and
                // PreparedItemsHandler copies and clears under the same lock.
                lock (m_recentlyPreparedItemsLockObject)
                    {
                    // Add the prepared item to current nodes being prepared
                    m_recentlyPreparedItems.Add(node);

                    // Restart the timer that handles the prepared items
                    m_preparedItemsHandlerTimer.Start();
                    }
                }
            return true;
            }

        /// <summary>
        /// Selection of IECInstances is not supported by this control; the call has no effect.
        /// </summary>  
        public void SelectIECInstances(IEnumerable<IECInstance> instances)
            {
            }

        /// <summary>
        /// Read-only property returning the Selected IDisplayItems as a list
        /// Note that this will not emit and MultiSelectedEvent unless an update is required.
        /// </summary>
        public IEnumerable<AUIDisplayItem> SelectedDisplayItems
            {
            get
                {
                // The backup holds the selection from before a hierarchy update whose new
                // selection could not be compared with it.
                if (m_useBackupSelection)
                    {
                    return m_backupSelection;
                    }
                else
                    {
                    var selectedItems = new List<AUIDisplayItem>();
                    for (int i = 0; i < treeView.SelectedItems.Count; i++)
                        {
                        // When the search folder itself is selected, its NavNode is reported with
                        // the connection of the last selection published by
                        // FireMultiSelectedEvent.
                        if (m_searchFolder == treeView.SelectedItems[i])
                            {
                            m_searchFolder.NavNode.Connection = m_lastUsedConnection; // Search folders Connection is null
                            selectedItems.Add(m_searchFolder.NavNode);
                            }
                        else
                            {
                            NavNodeViewModel model = treeView.SelectedItems[i] as NavNodeViewModel;
                            if (null != model)
                                {
                                // Selected view models are prepared first so their NavNode can be
                                // added.
                                PrepareItem(model);
                                selectedItems.Add(model.NavNode);
                                }
                            }
                        }
                    // A new List is returned on each call, so the IList casts in
                    // HierarchyUpdateEventHandler and the copy in GetHashtableForClipboard work on
                    // a snapshot.
                    return selectedItems;
                    }
                }
            }

        /// <summary>
        /// Read-only property returning the count of selected NavNodes
        /// </summary>
        public int SelectedDisplayItemsCount
            {
            get
                {
                if (m_useBackupSelection)
                    {
                    // Counts the backup list instead of the tree while the backup flag is set.
                    return m_backupSelection.Count();
                    }
                else
                    {
                    // Only NavNodeViewModel and FolderViewModel items are counted.
                    // CreateMenuStripByNode uses this count to choose between single-node and
                    // multi-node command lookup.
                    return treeView.SelectedItems.OfType<NavNodeViewModel>().Count() +
                        treeView.SelectedItems.OfType<FolderViewModel>().Count();
                    }
                }
            }

        /// <summary>
        /// Read-only property exposing the mechanism through which this NavigationControl (acting as an AUISelectionProvider)
        /// communicates the AUIDisplayItems it has selected to the SelectionManager.
        /// </summary>
        public IAUISelectionControl Selection
            {
            get
                {
                // this control will not notify that it can expose the selected nav nodes
                // if 'Subselection' functionality is enabled
                return IsSubSelectionProvider ? null : this;
                }
            }

        /// <summary>
        /// AUI SubSelection control, intended for appearance in GetCommandItems
        /// </summary>
        public IAUISelectionControl SubSelection
            {
            get
                {
                // this control will not notify that it can expose the 'Subselected' nav nodes
                // if any other subselection functionality is enabled
                if (IsSubSelectionProvider)
                    return this;

                List<AUIDisplayItem> selectedItems = new List<AUIDisplayItem>();
                foreach (NavNodeViewModel node in m_highlightedNodesCollection)
                    selectedItems.Add(node.NavNode);

                return new AUISelectionControlAdapter(selectedItems, selectedItems.Count);
                }
            }

        /// <summary>
        /// Inserts a NavNode object as a root.
        /// </summary>
        public NavNode InsertRootNode(NavNode newNavNode, RepositoryConnection connection, bool insertAsFirst)
            {
            // Both arguments are required; ThrowingPolicy.Apply decides the exception that is
            // thrown.
            if (newNavNode == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("newNavNode"));
            if (connection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            // The connection is written onto the given NavNode itself, which is also what the
            // method returns.
            newNavNode.Connection = connection;
            var newNavNodeViewModel = new NavNodeViewModel(newNavNode);
            if (insertAsFirst)
                {
                // Root view models are inserted directly into m_rootNodes; _root_CollectionChanged
                // passes the change to BaseViewModel.HandleIndexChanges.
                m_rootNodes.Insert(0, newNavNodeViewModel);
                }
            else
                {
                m_rootNodes.Add(newNavNodeViewModel);
                }

            return newNavNode;
            }

        /// <summary>
        /// Inserts a node as a child to the specified parent node.
        /// </summary>
        /// <param name="parentNavNode">The parent node.</param>
        /// <param name="newNavNode">The new node to be inserted.</param>
        /// <param name="insertAsFirst">if true, inserts the node as the first node, else inserts as the last node.</param>
        /// <returns>NavNode</returns>
        public NavNode InsertChildNode(NavNode parentNavNode, NavNode newNavNode, bool insertAsFirst)
            {
            if (parentNavNode == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("parentNavNode"));
            if (newNavNode == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("newNavNode"));

            // The parent must already be loaded in the tree. FindTreeNode only walks loaded view
            // models, so an unloaded parent makes the call return null without inserting.
            NavNodeViewModel parentViewModel = FindTreeNode(parentNavNode);
            if (parentViewModel == null)
                return null;

            // The new node inherits the parent's connection.
            newNavNode.Connection = parentNavNode.Connection;
            var newNavNodeViewModel = new NavNodeViewModel(newNavNode);
            if (insertAsFirst)
                {
                parentViewModel.Items.Insert(0, newNavNodeViewModel);
                }
            else
                {
                parentViewModel.Items.Add(newNavNodeViewModel);
                }

            return newNavNode;
            }

        /// <summary>
        /// Inserts a NavNode along side the specified node.
        /// This does not insert a child node to the specified node. It just puts it at the same position.
        /// </summary>
        public NavNode InsertBeforeNode(NavNode node, NavNode newNavNode)
            {
            if (newNavNode == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("newNavNode"));

            // A null node appends the new node to the roots (see InsertNode).
            return InsertNode(node, newNavNode, false).NavNode;
            }
        /// <summary>
        /// Places a new view model next to node: at its Index (before) or Index + 1 (after), in the
        /// root collection or in its parent's Items. A null node appends to the roots. When node is
        /// not found, the new view model is returned without being placed in the tree. Example:
        /// node at index 2 inserted after gives position 3.
        /// </summary>
        private NavNodeViewModel InsertNode(NavNode node, NavNode newNavNode, bool after)
            {
            if (newNavNode == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("newNavNode"));

            NavNodeViewModel newNavNodeViewModel = new NavNodeViewModel(newNavNode);

            if (node == null)
                {
                m_rootNodes.Add(newNavNodeViewModel);
                }
            else
                {
                NavNodeViewModel viewModel = FindTreeNode(node);
                if (viewModel == null)
                    return newNavNodeViewModel;

                int index = viewModel.Index;

                if (viewModel.Parent == null)
                    m_rootNodes.Insert(
                        after ? (index + 1) : index
                    , newNavNodeViewModel);

                else
                    viewModel.Parent.Items.Insert(
                        after ? (index + 1) : index
                        , newNavNodeViewModel
                    );
                }

            return newNavNodeViewModel;
            }

        /// <summary>
        /// Inserts a NavNode after the specified node.
        /// This does not insert a child node to the specified node. It just puts it in the next position.
        /// </summary>
        public NavNode InsertAfterNode(NavNode node, NavNode newNavNode)
            {
            if (newNavNode == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("newNavNode"));

            return InsertNode(node, newNavNode, true).NavNode;
            }

        /// <summary>
        /// Removes a NavNode object from the NavigationControl
        /// </summary>
        public void Remove(NavNode node)
            {
            // The node is located by hierarchy equality, so an equal NavNode from another source
            // removes the tree's own view model.
            if (node == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("node"));

            NavNodeViewModel viewModel = FindTreeNode(node);
            if (viewModel == null)
                return;

            // search nodes are handled seperately!
            if (viewModel.NavNode is SearchNavNode)
                {
                // Search nodes also own containers that must be disposed, which RemoveSearchNode
                // takes care of.
                RemoveSearchNode(viewModel);
                return;
                }

            // Removing from the parent's Items removes the node's whole loaded subtree from view;
            // its containers stay registered.
            if (viewModel.Parent == null)
                m_rootNodes.Remove(viewModel);
            else
                viewModel.Parent.Items.Remove(viewModel);
            }

        /// <summary>
        /// For each search node, asks listeners through UpdateSearchQueriesEvent whether its
        /// queries changed. When they did, or when the node has no loaded children, an
        /// UpdateSearchResultsEvent is triggered, the event type from which EventCallback rebuilds
        /// search nodes.
        /// </summary>
        private void UpdateSearchNodesQueries()
            {
            for (int i = 0; i < m_searchFolder.Items.Count; ++i)
                {
                SearchNavNode searchNavNode = m_searchFolder.Items[i].NavNode as SearchNavNode;

                if (searchNavNode != null)
                    {
                    // The event carries the node's connection, source id, search id and current
                    // query list, together with this control's extended parameters.
                    UpdateSearchQueriesEvent qEvent = new UpdateSearchQueriesEvent(m_searchFolder.Items[i].Connection,
                                                                  searchNavNode.SourceId,
                                                                  searchNavNode.Key.InstanceId, searchNavNode.Queries,
                                                                  ExtendedParameters);
                    qEvent.Trigger(false);
                    if (qEvent.QueriesUpdated || m_searchFolder.Items[i].Items.Count == 0) // items must exists if no query changes
                        {
                        var resEvent = new UpdateSearchResultsEvent(m_searchFolder.Items[i].Connection,
                                                                      searchNavNode.SourceId,
                                                                      searchNavNode.Key.InstanceId,
                                                                      searchNavNode.Queries,
                                                                      ExtendedParameters);
                        resEvent.Trigger(false);
                        }
                    }
                }
            }

        /// <summary>
        /// Remove SearchNode
        /// </summary>
        private void RemoveSearchNode(NavNodeViewModel searchNode)
            {
            if (searchNode == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("searchNode"));

            // The folder's CollectionChanged handler hides the folder when this was its last node.
            m_searchFolder.Items.Remove(searchNode);
            // The node is dropped from the selection only when the folder has become empty.
            if (m_searchFolder.Items.Count == 0 && treeView.SelectedItems.Contains(searchNode))
                {
                treeView.SelectedItems.Remove(searchNode);
                }

            List<NavNodeViewModel> removedNodes = new List<NavNodeViewModel>();
            for (int i = 0; i < m_pageableContainers.Count; ++i)
                {
                NavNodeViewModel navNodeViewModel = m_pageableContainers[i].Value;
                // Containers whose parent was collected by an earlier removal are dropped too.
                // Descendant containers that come later in the list than the search node's own
                // container are therefore removed in the same pass.
                if (navNodeViewModel != null && removedNodes.Contains(navNodeViewModel))
                    {
                    RemoveAndDisposePageableContainerAtIndex(i--, removedNodes);
                    continue;
                    }

                if (searchNode == navNodeViewModel)
                    {
                    RemoveAndDisposePageableContainerAtIndex(i--, removedNodes);
                    continue;
                    }
                }
            }

        /// <summary>
        /// Remove SearchNodes
        /// </summary>
        public void RemoveSearchNodes(RepositoryConnection connection)
            {
            if (m_searchFolder != null)
                {
                // A snapshot is iterated because RemoveSearchNode changes the folder's Items.
                foreach (NavNodeViewModel node in m_searchFolder.Items.ToList())
                    {
                    if (node.Connection == connection)
                        {
                        RemoveSearchNode(node);
                        }
                    }
                }
            }

        /// <summary>
        /// Gets the first <see cref="NavNode"/> object in the NavigationControl
        /// </summary>
        public NavNode GetFirstNode()
            {
            // Returns null before the first Refresh and when there are no roots.
            if (m_rootNodes == null || m_rootNodes.Count <= 0)
                return null;

            NavNodeViewModel viewModel = m_rootNodes[0];
            return viewModel != null ? viewModel.NavNode : null;
            }

        /// <summary>
        /// Gets the parent node of the specified node.
        /// </summary>
        public NavNode GetParentNode(NavNode node)
            {
            if (node == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("node"));

            // The parent is read from the view model tree, not from the navigation service, so
            // only loaded nodes have a parent here.
            NavNodeViewModel viewModel = FindTreeNode(node);
            if (viewModel != null)
                {
                var parentModel = viewModel.Parent as NavNodeViewModel;
                if (parentModel != null)
                    return parentModel.NavNode;
                }

            return null;
            }

        /// <summary>
        /// Gets the next node after the specified <paramref name="node"/>.
        /// If the specified node is the last child node, the same node is returned.
        /// </summary>
        public NavNode GetNextNode(NavNode node)
            {
            if (node == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("node"));

            NavNodeViewModel viewModel = FindTreeNode(node);
            if (viewModel == null)
                return null;

            // Root nodes step through m_rootNodes, other nodes through their parent's Items.
            if (viewModel.Parent == null)
                {
                int index = viewModel.Index;
                if (-1 == index)
                    return null;

                // The next index is clamped to the last position. Example: with 5 roots, index 4
                // gives Math.Min(4, 5) = 4, so the last node returns itself.
                return m_rootNodes[Math.Min(m_rootNodes.Count - 1, index + 1)].NavNode;
                }

            int index2 = viewModel.Index;
            if (-1 == index2)
                return null;

            // Same clamping among siblings; Index -1 returns null instead.
            return viewModel.Parent.Items[Math.Min(viewModel.Parent.Items.Count - 1, index2 + 1)].NavNode;
            }

        /// <summary>
        /// Performs complete reload of the tree (including search nodes)
        /// </summary>
        private ObservableCollection<NavNodeViewModel> GetRootNodes()
            {
            // Builds the top-level view models, registers their containers with a null parent, and
            // rebuilds the search folder's contents.
            ObservableCollection<NavNodeViewModel> viewCollection = new ObservableCollection<NavNodeViewModel>();

            NavigationResults rootResults = m_navigationService.GetRootNodes(Session, m_pagesize, m_extendedParameters);
            // get children of each root, if hideroottnodes == true
            if (HideRootNodes)
                {
                // With hidden roots, every root across all pages is expanded into the top level,
                // each surrounded by the pre and post get-nodes events.
                foreach (NavNode root in rootResults.ElementsInAllPages)
                    {
                    // A root without a connection stops the whole refresh with a
                    // ProgrammerException.
                    if (root.Connection == null)
                        throw ThrowingPolicy.Apply(new ProgrammerException("NavNodes outside the scope of a RepositoryConnection are currently not supported by the NavigationControl"));

                    var preGetNodesEvent = new NavigationControlPreGetNodesEvent(root.Connection, null, m_extendedParameters);
                    preGetNodesEvent.Trigger(false);

                    NavigationResults newContainerResults = m_navigationService.GetChildren(root.Connection, root, m_pagesize, m_extendedParameters);
                    for (int i = 0; i < newContainerResults.Count; ++i)
                        {
                        viewCollection.Add(new NavNodeViewModel(newContainerResults, i));
                        }

                    // Each root's child container is registered with a null parent, like the
                    // ordinary root container. FindTreeNode starts its walk only from the first of
                    // them.
                    m_pageableContainers.Add(new KeyValuePair<NavigationResults, NavNodeViewModel>(newContainerResults, null));

                    var postGetNodesEvent = new NavigationControlPostGetNodesEvent(root.Connection, null, m_extendedParameters);
                    postGetNodesEvent.Trigger(false);
                    }
                // The root query is disposed because only the children are shown in this mode.
                rootResults.Dispose(); // dispose of the initial nodes query
                }
            else
                {
                // Add all root nodes to the TreeView
                for (int i = 0; i < rootResults.Count; ++i)
                    {
                    viewCollection.Add(new NavNodeViewModel(rootResults, i));
                    }
                // Visible roots keep their container alive, since their view models read NavNodes
                // from it on demand.
                m_pageableContainers.Add(new KeyValuePair<NavigationResults, NavNodeViewModel>(rootResults, null));
                }

            // re-add the existing search nodes
            if (m_searchFolder != null)
                {
                // The current search nodes are snapshotted before clearing. Clearing fires
                // _items_CollectionChanged, which removes the folder until nodes are added again.
                NavNodeViewModel[] nodesArray = m_searchFolder.Items.OfType<NavNodeViewModel>().ToArray();
                m_searchFolder.Items.Clear();

                if (nodesArray != null)
                    {
                    // organize the nodes per connections
                    Dictionary<RepositoryConnection, IList<SearchNavNode>> queryMap = new Dictionary<RepositoryConnection, IList<SearchNavNode>>();
                    foreach (NavNodeViewModel nodeVM in nodesArray)
                        {
                        IList<SearchNavNode> nodeList = null;
                        // Search nodes are grouped by connection so that one pre-add event per
                        // connection is triggered.
                        if (!queryMap.TryGetValue(nodeVM.Connection, out nodeList))
                            {
                            nodeList = new List<SearchNavNode>();
                            queryMap.Add(nodeVM.Connection, nodeList);
                            }
                        nodeList.Add(nodeVM.NavNode as SearchNavNode);
                        }

                    // trigger the pre-add events on a per connection basis
                    foreach (KeyValuePair<RepositoryConnection, IList<SearchNavNode>> pair in queryMap)
                        {
                        // Listeners may change the list. Whatever SearchNodes holds after the
                        // event is added back as new view models.
                        SearchNavNodesPreAddEvent preAddEvent = new SearchNavNodesPreAddEvent(pair.Key, pair.Value, ExtendedParameters);
                        preAddEvent.Trigger(false);
                        foreach (SearchNavNode search in preAddEvent.SearchNodes)
                            {
                            m_searchFolder.Items.Add(new NavNodeViewModel(search));
                            }
                        }
                    }
                }

            return viewCollection;
            }

        /// <summary>
        /// Build display item label from set of queries
        /// </summary>
        /// <param name="queries">String list of queries to format</param>
        /// <param name="resultsCount">Current number of results (req. only when 'includeCount' is true)</param>
        /// <param name="includeCount">Should search node label include result count</param>
        public static string GetDisplayLabelForSearchNode(IList<ECQuery> queries, int resultsCount, bool includeCount)
            {
            if (queries == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("queries"));

            string label = LocalizedStrings.SearchResultsNodeLabel;
            string labelFromQueries = String.Empty;

            List<IECClass> addedClasses = new List<IECClass>();

            // The label is built from class names unless a query carries a substring pre-filter,
            // which takes priority.
            foreach (ECQuery query in queries)
                {
                // if the query was editted for 'PreFilter', use this
                if (query.SubstringPropertyValuePreFilter != null && query.SubstringPropertyValuePreFilter.Length != 0)
                    {
                    // The first query with a pre-filter ends the method, ignoring classes
                    // collected from earlier queries. Example: pre-filter pump with includeCount
                    // and a count of -1 gives "pump" in quotes, the localized label, then " (?)".
                    labelFromQueries = String.Format(CultureInfo.InvariantCulture, "\"{0}\" {1}", query.SubstringPropertyValuePreFilter, label);
                    if (includeCount)
                        {
                        if (resultsCount < 0)
                            {
                            labelFromQueries += " (?)";
                            }
                        else
                            {
                            labelFromQueries += " (" + resultsCount.ToString(CultureInfo.CurrentCulture) + ")";
                            }
                        }
                    return labelFromQueries;
                    }
                else // else use all the classNames in the default query
                    {
                    // Classes from every query are listed once each, in first-seen order,
                    // separated by ", ".
                    foreach (SearchClass searchClass in query.SearchClasses)
                        {
                        if (!addedClasses.Contains(searchClass.Class))
                            {
                            if (labelFromQueries.Length != 0)
                                labelFromQueries += ", ";

                            labelFromQueries += searchClass.Class.DisplayLabel;
                            addedClasses.Add(searchClass.Class);
                            }
                        }
                    }
                }

            // Example: classes Pump and Valve with a count of 5 give "Pump, Valve", the localized
            // label, then " (5)".
            labelFromQueries = labelFromQueries + " " + label;

            // Without any class the label is the bare localized text, without the leading space
            // added above.
            if (addedClasses.Count == 0)
                {
                labelFromQueries = label;
                }
            // A negative count is shown as "(?)", any other as the number formatted in the current
            // culture.
            if (includeCount)
                {
                if (resultsCount < 0)
                    {
                    labelFromQueries += " (?)";
                    }
                else
                    {
                    labelFromQueries += " (" + resultsCount.ToString(CultureInfo.CurrentCulture) + ")";
                    }
                }
            return labelFromQueries;
            }

        /// <summary>
        /// Convenience overload that always appends the result count.
        /// </summary>
        public static string GetDisplayLabelForSearchNode(IList<ECQuery> queries, int resultsCount)
            {
            return GetDisplayLabelForSearchNode(queries, resultsCount, true);
            }

        /// <summary>
        /// Collects loaded view models depth-first, each parent before its children. Unloaded
        /// children are empty Items collections, so the walk stops there.
        /// </summary>
        private void GetNodes(ICollection<NavNodeViewModel> nodes, ObservableCollection<NavNodeViewModel> parentNodes)
            {
            if (parentNodes == null)
                return;

            foreach (NavNodeViewModel viewModel in parentNodes)
                {
                nodes.Add(viewModel);
                GetNodes(nodes, viewModel.Items);
                }
            }

        /// <summary>
        /// Returns the nodes directly beneath the selected node and the nodes other folders
        /// </summary>
        public IList<NavNode> GetChildNodes(NavNode parentNode)
            {
            return GetChildNodes(parentNode, false);
            }

        /// <summary>
        /// Returns the nodes directly beneath the selected node and the nodes other folders
        /// </summary>
        public IList<NavNode> GetChildNodes(NavNode parentNode, bool loadIfNotLoaded)
            {
            // Returns null when the parent is not loaded in the tree; otherwise the list may be
            // empty.
            NavNodeViewModel viewModel = FindTreeNode(parentNode);
            if (viewModel == null)
                return null;

            // if the NavNode is found, ensure the Items are loaded
            if (loadIfNotLoaded)
                LoadItems(viewModel);

            // The returned nodes are prepared on the way, so each returned entry has a NavNode.
            return GetNavNodesFromViewModel(viewModel.Items, true);
            }

        /// <summary>
        /// Counts loaded view models only; a node whose children were never loaded reports 0.
        /// </summary>
        public int GetChildNodesCount(NavNode parentNode)
            {
            NavNodeViewModel navNodeViewModel = FindTreeNode(parentNode);
            if (null != navNodeViewModel && null != navNodeViewModel.Items)
                {
                return navNodeViewModel.Items.Count;
                }
            return 0;
            }

        private IList<NavNode> GetNavNodesFromViewModel(IEnumerable<NavNodeViewModel> viewModelItems, bool loadIfNotLoaded)
            {
            if (viewModelItems == null)
                return null;

            IList<NavNode> navNodes = new List<NavNode>();
            foreach (NavNodeViewModel viewModel in viewModelItems)
                {
                // Unprepared view models are prepared only when loadIfNotLoaded is true. A model
                // whose preparation fails is left out.
                if ((null != viewModel.NavNode) || (loadIfNotLoaded && PrepareItem(viewModel)))
                    navNodes.Add(viewModel.NavNode);
                }
            return navNodes;
            }

        /// <summary>
        /// Only prepared, expanded nodes are included, and recursion enters only expanded nodes.
        /// Each parent precedes its descendants, so re-expansion in Refresh works top-down.
        /// </summary>
        private NavNode[] GetExpandedNodes(ObservableCollection<NavNodeViewModel> nodes)
            {
            List<NavNode> expandedNodes = new List<NavNode>();
            if (nodes != null)
                {
                foreach (NavNodeViewModel navNodeViewModel in nodes)
                    {
                    if (null != navNodeViewModel.NavNode && navNodeViewModel.IsExpanded)
                        {
                        expandedNodes.Add(navNodeViewModel.NavNode);
                        expandedNodes.AddRange(GetExpandedNodes(navNodeViewModel.Items));
                        }
                    }
                }
            return expandedNodes.ToArray();
            }

        /// <summary>
        /// Set the repository connection for the search nodes that have the connection base on the
        /// old repository connection.
        /// </summary>
        /// <returns>True if property has been set otherwise false</returns>
        public bool ResetConnectionForSearchNodes(RepositoryConnection oldRepositoryConnection, RepositoryConnection newRepositoryConnection)
            {
            if (oldRepositoryConnection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("oldRepositoryConnection"));
            if (newRepositoryConnection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("newRepositoryConnection"));
            // Identical connections are left alone and reported as unchanged.
            if (oldRepositoryConnection == newRepositoryConnection)
                return false;

            bool isSet = false;

            for (int i = 0; i < m_searchFolder.Items.Count; ++i)
                {
                SearchNavNode searchNavNode = m_searchFolder.Items[i].NavNode as SearchNavNode;

                if (searchNavNode == null || searchNavNode.Connection != oldRepositoryConnection)
                    continue;

                // The connection is changed on the existing node, and an UpdateSearchResultsEvent
                // for the new connection is triggered.
                searchNavNode.Connection = newRepositoryConnection;
                UpdateSearchResultsEvent resEvent = new UpdateSearchResultsEvent(newRepositoryConnection,
                                                              searchNavNode.SourceId,
                                                              searchNavNode.Key.InstanceId, searchNavNode.Queries,
                                                              ExtendedParameters);
                resEvent.Trigger(false);
                isSet = true;
                }
            // True once at least one search node moved to the new connection.
            return isSet;
            }

        /// <summary>
        /// Creates an editable, expandable search node for the given queries. A null nodeId gets a
        /// fresh GUID; otherwise the id is kept, so a rebuilt node still matches update events.
        /// </summary>
        internal static SearchNavNode CreateSearchNavNode(RepositoryConnection connection, IList<ECQuery> queries, String nodeId, String sourceId)
            {
            string searchImage = new ImageKey(ImageKey.CreateSearchResultsImageMoniker()).ToString();
            // A count of -1 makes the label end in "(?)".
            string displayLabel = GetDisplayLabelForSearchNode(queries, -1);

            SearchNavNode navNode = new SearchNavNode("StandardDisplayItemTypes",
                                                          nodeId ?? Guid.NewGuid().ToString());
            navNode.Label = displayLabel;
            // HasChildren is set before any results are known, so the node is expandable and its
            // results load on demand.
            navNode.HasChildren = true;
            navNode.CollapsedImageID = navNode.ExpandedImageID = searchImage;

            navNode.SourceId = sourceId;
            navNode.Connection = connection;

            navNode.IsEditable = true; // allow user to modify search result key name
            // Store ECSearchRoot_Item into navNode.ExtendedData
            NamedValueAccessor<StandardDisplayItemType, string>
                .SetIn(
                    navNode.ExtendedDataValueSetter,
                    "ECSearchRoot_Item"
                );

            foreach (ECQuery query in queries)
                {
                navNode.Queries.Add(query);
                }

            return navNode;
            }

        /// <summary>
        /// Gets the Selected node of the NavigationControl's tree.
        /// If multiple nodes are selected, this returns the 1st node in the list.
        /// </summary>
        public NavNode SelectedNode
            {
            get
                {
                // Returns null when the selected item is a folder rather than a NavNodeViewModel.
                if (null == treeView.SelectedItem)
                    return null;

                NavNodeViewModel model = SelectedViewModel;
                if (model == null)
                    return null;

                return model.NavNode;
                }
            }

        /// <summary>
        /// The tree's primary selected item as a NavNode view model, or null for a folder or an
        /// empty selection.
        /// </summary>
        private NavNodeViewModel SelectedViewModel
            {
            get { return treeView.SelectedItem as NavNodeViewModel; }
            }

        /// <summary>
        /// Selects the specified NavNode in the tree, if it can be found.
        /// </summary>
        public void SelectNode(NavNode node)
            {
            // A null node clears the selection through SelectNodes(null).
            if (node == null)
                {
                SelectNodes(null);
                return;
                }
            SelectNodes(new NavNode[] { node });
            }

        /// <summary>
        /// Selects a specified set of NavNodes, if they can be found.
        /// </summary>
        public void SelectNodes(IEnumerable<AUIDisplayItem> nodes)
            {
            AppendSelectedNodes(nodes, true);
            }

        /// <summary>
        /// Selects a specified set of NavNodes, if they can be found.
        /// </summary>
        public void AppendSelectedNodes(IEnumerable<AUIDisplayItem> nodes, bool clearCurrentSelection)
            {
            // Empty selection
            if (nodes == null)
                {
                ClearSelection();
                return;
                }

            // Events stay off while items are added one by one; at most one selection event is
            // fired at the end.
            bool oldFire = m_fireEvent;
            m_fireEvent = false;

            if (clearCurrentSelection)
                ClearSelection();

            // Each selected NavNode is keyed by a NodeWrapper carrying its position among the
            // selected view models, so an equal node can later replace it at that position.
            int index = 0;
            IEnumerable<NavNodeViewModel> selection = treeView.SelectedItems.OfType<NavNodeViewModel>();
            IDictionary<NodeWrapper, NavNodeViewModel> selectedNavViewModels = new Dictionary<NodeWrapper, NavNodeViewModel>();
            foreach (NavNodeViewModel viewModel in selection)
                {
                if (viewModel.NavNode != null)
                    selectedNavViewModels[new NodeWrapper(viewModel.NavNode, AreNodesEqualInHierarchy, index++)] = viewModel;
                }

            IDictionary<RadTreeViewItem, bool> expandedItems = new Dictionary<RadTreeViewItem, bool>();
            foreach (NavNode node in nodes)
                {
                // Nodes without a connection cannot be located and are skipped.
                if (node == null || node.Connection == null)
                    continue;

                // The node is searched without expanding anything, so nodes whose parents were
                // never loaded are skipped.
                NavNodeViewModel viewModel = FindTreeNode(node, false, false);
                if (viewModel == null)
                    continue;

                bool deferSelect = false;
                NavNodeViewModel prevVM = null;
                NodeWrapper wrapper = new NodeWrapper(node, AreNodesEqualInHierarchy);
                // An equivalent node already in the selection is replaced only when it is a
                // different NavNode instance. The same instance is skipped by clearing viewModel.
                if (selectedNavViewModels.TryGetValue(wrapper, out prevVM))
                    {
                    if (!ReferenceEquals(node, prevVM.NavNode))
                        {
                        deferSelect = true;
                        }
                    else
                        {
                        // Since AreNodesEqualInHierarchy does not distinguish between NavNodeViewModel and DecoratorNavNodeViewModel use this:
                        viewModel = null;
                        }
                    }

                if (deferSelect)
                    treeView.SelectedItems.RemoveAt(wrapper.Index);

                if (viewModel != null)
                    {

                    // before we select the node, expand all its parents temporarily
                    // to collect a list of these parents to restore their expanded 
                    // states after the node is made visible. 
                    // We cannot just expand and restore expanded state of the
                    // node itself because the node might already be in the 
                    // selection (e.g. in selection container) and make it
                    // collapse when we expand/collapse it
                    RadTreeViewItem item = treeView.ContainerFromItemRecursive(viewModel);
                    RadTreeViewItem parent = item;
                    // Each ancestor's expansion state is recorded once, before selecting the item
                    // can change it.
                    while (null != parent && null != parent.ParentItem)
                        {
                        parent = parent.ParentItem;
                        if (!expandedItems.ContainsKey(parent))
                            {
                            expandedItems.Add(parent, parent.IsExpanded);
                            }
                        }

                    // Selecting the item causes the RadTreeViewItem to be created (virtualization)
                    treeView.SelectedItems.Add(viewModel);
                    // In single-select mode only the first node that gets selected counts.
                    if (!AllowMultiSelect)
                        break;
                    }
                }

            // restore the expanded states of the parents
            foreach (KeyValuePair<RadTreeViewItem, bool> kv in expandedItems)
                {
                // Ancestors are restored to their recorded states after all nodes have been added.
                kv.Key.IsExpanded = kv.Value;
                }

            m_fireEvent = oldFire;

            // The event fires only if the caller had events enabled, and it reports the whole
            // resulting selection.
            if (m_fireEvent)
                {
                IEnumerable<NavNodeViewModel> viewModels = treeView.SelectedItems.OfType<NavNodeViewModel>();
                FireMultiSelectedEvent(viewModels);
                }
            }

        /// <summary>
        /// Clears the current selection.
        /// </summary>
        public void ClearSelection()
            {
            // Resetting the backup flag first makes SelectedDisplayItems reflect the now empty
            // tree selection.
            m_useBackupSelection = false;
            m_backupSelection = null;
            treeView.SelectedItems.Clear();
            }

        /// <summary>
        /// Selects the nodes from the candidate items that are selected items by the AUIDisplayItem
        /// Based on the decorator's target key and instance id instead of the decorator's key and instanceId
        /// </summary>
        private void SelectEqualNodes(IEnumerable<NavNodeViewModel> candidateItems, IEnumerable<AUIDisplayItem> selectedItems, bool clearCurrentSelection)
            {
            if (candidateItems == null || selectedItems == null)
                return;

            // The scroll position is saved because selecting items can scroll the tree, and it is
            // restored after the layout update.
            double offset = 0;
            if (treeView.ScrollViewer != null)
                offset = treeView.ScrollViewer.VerticalOffset;

            // The equivalent items come from listeners of MapSelectedDisplayItemsEvent, mapped
            // onto the candidates' NavNodes.
            IEnumerable<AUIDisplayItem> items = FindEquivalentItems(candidateItems, selectedItems).Values;
            AppendSelectedNodes(items, clearCurrentSelection);

            treeView.UpdateLayout();
            if (treeView.ScrollViewer != null)
                {
                treeView.ScrollViewer.ScrollToVerticalOffset(offset);
                }
            }

        /// <summary>
        /// Updates the NavNode at this index with the new instance
        /// </summary>
        public void UpdateNode(NavNode navNode)
            {
            // Unlike the other public methods, a null argument throws ArgumentNullException
            // directly.
            if (navNode == null)
                throw new ArgumentNullException("navNode");

            NavNodeViewModel viewModel = FindTreeNode(navNode);
            if (viewModel == null)
                return;

            // The found view model gets the new NavNode instance; nodes not loaded in the tree are
            // ignored.
            viewModel.NavNode = navNode;
            }

        /// <summary>
        /// Select or expand matching NavNode(s) in this NavigationControl for the given displayItem(s). SubSelection determines if the displayItem(selection) should be
        /// highlighted or bold in this NavigationControl. Selection determine if the given displayItem(selection) should be selected.
        /// </summary>
        public void UpdateTreeSelection(IEnumerable<AUIDisplayItem> selectedDisplayItems, bool updateSelection, bool updateSubSelection)
            {
            // Candidates are every loaded view model under the roots and the custom folders,
            // including the search folder while it is shown.
            ICollection<NavNodeViewModel> navNodes = new List<NavNodeViewModel>();
            GetNodes(navNodes, m_rootNodes);
            foreach (FolderViewModel f in m_customFolders)
                {
                GetNodes(navNodes, f.Items);
                }
            UpdateTreeSelection(navNodes, selectedDisplayItems, updateSelection, updateSubSelection);
            }

        private void UpdateTreeSelection(IEnumerable<NavNodeViewModel> candidateNodes,
            IEnumerable<AUIDisplayItem> selectedDisplayItems, bool updateSelection, bool updateSubSelection)
            {
            // A sub-selection update changes the actual selection only for a sub-selection
            // provider; highlights are cleared first.
            if (updateSelection || (updateSubSelection && IsSubSelectionProvider))
                {
                // if this is a subselection provider, then it is responsible for highlighting these items
                ClearHighlightedNodes();

                SelectEqualNodes(candidateNodes, selectedDisplayItems, true);
                }

            // Other controls show a sub-selection as highlighting instead.
            if (updateSubSelection && !IsSubSelectionProvider)
                {
                HighlightEqualNodes(candidateNodes, selectedDisplayItems, true);
                }
            }

        /// <summary>
        /// Clears highlighted nodes
        /// </summary>
        private void ClearHighlightedNodes()
            {
            // Every highlighted view model loses its flag before the list is emptied.
            foreach (NavNodeViewModel navNodeViewModel in m_highlightedNodesCollection)
                {
                navNodeViewModel.IsHighlighted = false;
                }
            m_highlightedNodesCollection.Clear();
            }

        /// <summary>
        /// Highlight the nodes from the candidate items that are selected items by the AUIDisplayItem
        /// Based on the decorator's target key and instance id instead of the decorator's key and instanceId
        /// </summary>
        private void HighlightEqualNodes(IEnumerable<NavNodeViewModel> candidateItems ,IEnumerable<AUIDisplayItem> selectedItems, bool clearCurrentHighlighted)
            {
            if (clearCurrentHighlighted)
                {
                ClearHighlightedNodes();
                }

            if (candidateItems == null || selectedItems == null)
                return;

            // Only candidates whose NavNode is a key of the mapped items are highlighted; existing
            // highlights are kept when clearCurrentHighlighted is false.
            IDictionary<AUIDisplayItem, AUIDisplayItem> foundItems = FindEquivalentItems(candidateItems, selectedItems);
            foreach (var candidateItem in candidateItems)
                {
                if (candidateItem.NavNode != null && foundItems.ContainsKey(candidateItem.NavNode))
                    {
                    if (!m_highlightedNodesCollection.Contains(candidateItem))
                        {
                        m_highlightedNodesCollection.Add(candidateItem);
                        }
                    candidateItem.IsHighlighted = true;
                    }
                }
            }

        /// <summary>
        /// Expands the specified node in the NavigationControl's tree view
        /// </summary>
        private void Expand(NavNodeViewModel node)
            {
            // Bringing the path into view first lets the tree realize the ancestors before the
            // node is expanded.
            if (node == null)
                return;

            // call BringPathIntoView here to try loading it's children
            treeView.BringPathIntoView(node.FullPath);

            node.IsExpanded = true;

            // WORKAROUND: Force header update to show/remove the expander handle
            var searchNode = node.NavNode as SearchNavNode;
            if (searchNode != null)
                {
                node.IsExpanded = false;
                node.IsExpanded = true;
                }
            }

        /// <summary>
        /// Expands the specified node in the NavigationControl's tree view
        /// </summary>
        public void Expand(NavNode navNode)
            {
            // A node not loaded in the tree is ignored, because FindTreeNode returns null.
            Expand(FindTreeNode(navNode));
            }

        /// <summary>
        /// Collapses the specified node in the NavigationControl's tree view
        /// </summary>
        public void Collapse(NavNode navNode)
            {
            // Only loaded nodes can be collapsed.
            var viewModel = FindTreeNode(navNode);
            if (viewModel != null)
                viewModel.IsExpanded = false;
            }

        /// <summary>
        /// Expands the tree ending at the specified node.
        /// Only the parents of the specified node will be expanded. 
        ///     (i.e. The specified node will not be selected, expanded, and the item will not be brought into view)
        /// </summary>
        public void ExpandTo(NavNode navNode)
            {
            // Finds the tree node and makes visible the parent nodes
            FindTreeNode(navNode, true, true);
            }

        /// <summary>
        /// Gets if the specified node is currently expanded or not.
        /// </summary>
        internal bool IsExpanded(NavNode navNode)
            {
            // A node that is not loaded counts as collapsed.
            NavNodeViewModel viewModel = FindTreeNode(navNode);
            if (viewModel == null)
                return false;

            return viewModel.IsExpanded;
            }

        /// <summary>
        /// Enters into edit mode for the specified node.
        /// 
        /// Don't forget to intercept the TreeNodeEditStartedEvent Event. This allows your
        /// program to determine what node was selected and display a text box.
        /// 
        /// Finally, make sure your NavigatorExtension's CanEdit returns true
        /// </summary>
        public void EditNode(NavNode node)
            {
            if (node == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("node"));

            // Non-editable nodes are ignored without throwing.
            if (!node.IsEditable)
                return;

            // The node is looked up by its path without expanding, and edit mode is set on the
            // view model.
            NavNodeViewModel viewModel = FindTreeNode(node, false, false);
            if (viewModel == null)
                return;

            viewModel.IsInEditMode = true;
            }

        /// <summary>
        /// Find navnode instance in the navigator control, expects that all parent navnodes has been loaded in the tree already.
        /// Don't recommend to use this function!
        /// </summary>
        private NavNodeViewModel FindTreeNode(NavNode node)
            {
            // Searches loaded roots depth-first and then the search folder, comparing nodes with
            // AreNodesEqualInHierarchy, which calls the navigation service for parents.
            NavNodeViewModel result = FindTreeNode(node, m_rootNodes);

            // not found within the normal root, look for it inside the search folder
            if (result == null)
                return FindTreeNode(node, m_searchFolder.Items);

            return result;
            }

        /// <summary>
        /// Recursively finds the view model of the given node within the given view models.
        /// </summary>
        private NavNodeViewModel FindTreeNode(NavNode navNode, ObservableCollection<NavNodeViewModel> nodes)
            {
            if (navNode == null)
                return null;

            foreach (NavNodeViewModel model in nodes)
                {
                // Unprepared view models and everything below them are skipped.
                if (null != model.NavNode)
                    {
                    if (AreNodesEqualInHierarchy(navNode, model.NavNode))
                        {
                        return model;
                        }

                    NavNodeViewModel subNode = FindTreeNode(navNode, model.Items);
                    if (subNode != null)
                        {
                        return subNode;
                        }
                    }
                }
            return null;
            }

        /// <summary>
        /// This method will cause the parent NavNodes to expand and stream all child nodes
        /// 
        /// </summary>   
        private NavNodeViewModel FindTreeNode(NavNode navNode, bool expandNodes, bool makeVisible)
            {
            // Walks the node's path from its top ancestor down, following the pageable containers
            // registered for each ancestor. Intermediate ancestors are expanded when expandNodes
            // is true, and the found node is prepared and brought into view when makeVisible is
            // true.
            if (navNode == null || m_pageableContainers.Count == 0)
                return null;

            NavNode[] path = GetNodePath(navNode);
            if (path == null)
                return null;

            int count = 0;
            // The walk starts in the first registered container, the root container that
            // GetRootNodes adds first.
            var pagableContainerPair = m_pageableContainers[count++];
            NavigationResults container = pagableContainerPair.Key;
            ObservableCollection<NavNodeViewModel> nodes = m_rootNodes;
            int depth = -1;
            foreach (NavNode node in path)
                {
                ++depth;
                int index;
                // A path element that is not found in the current container is skipped, unless it
                // is a search node, which is looked up in the search folder.
                if (!container.TryGetIndex(node, out index) ||
                    index < 0 ||
                    index >= container.Count)
                    {
                    // If search nodes folder is present and contains the node, update reference

                    var searchNode = node as SearchNavNode;
                    // Skipping keeps the same container, so the next, deeper element is searched
                    // at this level.
                    if (searchNode == null)
                        continue;

                    index = -1;
                    for (int n = 0; n < m_searchFolder.Items.Count; ++n)
                        {
                        if (AreNodesEqualInHierarchy(m_searchFolder.Items[n].NavNode, node))
                            {
                            index = n;
                            // Switching to the search folder's items lets the walk continue below
                            // a search node.
                            nodes = m_searchFolder.Items;
                            break;
                            }
                        }
                    if (0 > index)
                        continue;
                    }

                NavNodeViewModel viewModel = nodes[index];
                // A view model at that index but on another connection does not count as a match.
                if (viewModel.Connection != node.Connection)
                    continue;

                // Elements before the last are ancestors, used only to find the next container.
                if (depth < path.Length - 1) // expand node that connects all paths in tree
                    {
                    if (expandNodes)
                        viewModel.IsExpanded = true;

                    var viewItem = treeView.ContainerFromItemRecursive(viewModel);
                    // Updating the realized item's layout after expanding lets its children be
                    // generated before descending.
                    if (viewItem != null)
                        viewItem.UpdateLayout();

                    // The search resumes after the container last used, so containers already
                    // passed are not considered. If no container belongs to this ancestor,
                    // container and nodes stay unchanged.
                    for (int i = count; i < m_pageableContainers.Count; ++i)
                        {
                        KeyValuePair<NavigationResults, NavNodeViewModel> kv = m_pageableContainers[i];
                        if (kv.Value == viewModel)
                            {
                            container = m_pageableContainers[i].Key;
                            count = i + 1;
                            nodes = viewModel.Items;
                            break;
                            }
                        }
                    continue;
                    }

                if (makeVisible)
                    {
                    PrepareItem(viewModel);
                    // call BringPathIntoView here to try loading it's children
                    treeView.BringPathIntoView(viewModel.FullPath);
                    }

                // Returns the view model of the last path element; null means it was not reached.
                return viewModel;
                }

            return null;
            }

        /// <summary>
        /// Decides whether two NavNodes stand for the same tree position. Keys must be equal and so
        /// must the parents' keys, as reported by the navigation service. The comparison climbs
        /// further only while both parents lack an ECInstance; two nodes with equal keys under
        /// parents with equal keys, either of which has an instance, are equal.
        /// </summary>
        private bool AreNodesEqualInHierarchy(NavNode first, NavNode second)
            {
            // Both instances are null, return true
            if (first == null || second == null)
                return ReferenceEquals(first, second);

            // CASE#1: NodeType don't match - unidentified NavNode type - do a "strict" identity check
            if (first.Key == null || second.Key == null)
                return first.Key == second.Key;

            // Check for equal ECInstanceId's in hierarchy
            if (first.Key.Equals(second.Key))
                {
                // then need to match the parents if they exist

                NavNode firstParent = m_navigationService.GetParent(first.Connection, first, ExtendedParameters);
                // Both parents are queried every time, so each comparison costs two navigation
                // service calls per level climbed.
                NavNode secondParent = m_navigationService.GetParent(second.Connection, second, ExtendedParameters);
                // in the case of both parents being null, then true
                if (firstParent == null || secondParent == null)
                    return ReferenceEquals(firstParent, secondParent);

                // CASE#2: NodeType don't match - unidentified NavNode type - do a "strict" identity check
                if (firstParent.Key == null || secondParent.Key == null)
                    return firstParent.Key == secondParent.Key;

                // Example: equal keys under grouping parents with equal keys and no instance lead
                // to comparing those parents' own parents.
                if (firstParent.Key.Equals(secondParent.Key))
                    {
                    // parents that are not ECInstances are compared further up the hierarchy
                    return firstParent.IECInstance != null ||
                           secondParent.IECInstance != null ||
                           AreNodesEqualInHierarchy(firstParent, secondParent);
                    }
                }

            return false;
            }

        /// <summary>
        /// Builds the path from the top ancestor down to the node by asking the navigation service
        /// for parents until none is returned.
        /// </summary>
        private NavNode[] GetNodePath(NavNode node)
            {
            var stack = new Stack();
            NavNode parent = node;
            stack.Push(node);

            do
                {
                // Every lookup uses the starting node's connection, including for its ancestors.
                parent = m_navigationService.GetParent(node.Connection, parent, ExtendedParameters);
                if (parent != null)
                    {
                    stack.Push(parent);
                    }
                } while (parent != null);

            // The non-generic Stack copies in pop order. Example: node C with parent B under root
            // A is pushed C, B, A and copied as [A, B, C].
            var path = new NavNode[stack.Count];
            stack.CopyTo(path, 0);
            return path;
            }

        private IDictionary<AUIDisplayItem, AUIDisplayItem> FindEquivalentItems(IEnumerable<NavNodeViewModel> candidateNodes, IEnumerable<AUIDisplayItem> targetItems)
            {
            if (candidateNodes == null || targetItems == null)
                return new Dictionary<AUIDisplayItem, AUIDisplayItem>();

            RepositoryConnection connection = null;
            var candidateItems = new List<AUIDisplayItem>();
            foreach (var viewModel in candidateNodes)
                {
                // The connection is taken from the first candidate, even when that candidate has
                // no NavNode yet.
                if (connection == null)
                    connection = viewModel.Connection;
                if (viewModel.NavNode != null)
                    candidateItems.Add(viewModel.NavNode);
                }

            // A null result from the public overload is turned into an empty map, so callers can
            // read Values directly.
            return FindEquivalentItems(connection, candidateItems, targetItems) ?? new Dictionary<AUIDisplayItem, AUIDisplayItem>();
            }

        public IDictionary<AUIDisplayItem, AUIDisplayItem> FindEquivalentItems(RepositoryConnection connection, IEnumerable<AUIDisplayItem> candidateItems, IEnumerable<AUIDisplayItem> targetItems)
            {
            if (connection == null || candidateItems == null || targetItems == null)
                return null;

            // The targets are copied, so the event sees a fixed list even if the caller's sequence
            // changes.
            IEnumerable<AUIDisplayItem> oldSelection = new List<AUIDisplayItem>(targetItems);
            var mapEvent = new MapSelectedDisplayItemsEvent(Session, this, EventHub, connection, candidateItems, oldSelection);
            mapEvent.Trigger(false);
            // The mapping is whatever the event's listeners put into MappedItems; it may be null.
            return mapEvent.MappedItems;
            }

        /// <summary>
        /// Linear lookup of the container registered for a parent view model; it returns null for
        /// nodes whose children were never loaded.
        /// </summary>
        private NavigationResults FindNavigationResults(NavNodeViewModel parentNodeVM)
            {
            foreach (var e in m_pageableContainers)
                {
                if (e.Value == parentNodeVM)
                    return e.Key;
                }
            return null;
            }

        /// <summary>
        /// Selects the given NavNodes by searching the tree breadth-first, up to 10 levels deep,
        /// loading children as needed. Every level visited is collapsed, and afterwards only the
        /// paths to the found items are brought into view.
        /// </summary>
        internal void FindExpandAndSelectNodes(IEnumerable<AUIDisplayItem> itemsToSelect)
            {
            if (itemsToSelect == null || m_rootNodes == null)
                return;

            // Nodes are keyed by their Key, and each found node is removed from the map so the
            // search can stop once all are found.
            IDictionary<IECKey, NavNode> items = new Dictionary<IECKey, NavNode>();
            foreach (AUIDisplayItem node in itemsToSelect)
                {
                NavNode navNode = node as NavNode;
                if (navNode != null)
                    items.Add(navNode.Key, navNode);
                }
            // If nothing in the input is a NavNode, the tree is left untouched.
            if (items.Count == 0) // can occur if items are decorator nodes
                return;

            int i = 0;
            List<NavNodeViewModel> visitedNodes = null;
            List<NavNodeViewModel> currentLevel = new List<NavNodeViewModel>(m_rootNodes);
            List<NavNodeViewModel> itemsToBringIntoView = new List<NavNodeViewModel>();

            // Example: an item three levels below a root is found while the third level's
            // containers are searched; deeper levels are never loaded.
            while (currentLevel.Count > 0 && ++i <= NestingDepthForAutomaticSelection)
                {
                if (items.Count == 0)
                    break;

                visitedNodes = currentLevel;
                currentLevel = new List<NavNodeViewModel>();

                foreach (NavNodeViewModel viewModel in visitedNodes)
                    {
                    // Collapsing is done before loading, so searching does not leave loaded levels
                    // expanded.
                    viewModel.IsExpanded = false;
                    if (items.Count == 0) // keep collapsing the remaining nodes of this level
                        continue;

                    PrepareItem(viewModel);
                    NavigationResults navigationResults = FindNavigationResults(viewModel);
                    if (navigationResults == null)
                        {
                        // A missing container is created by loading the node's children.
                        navigationResults = LoadItems(viewModel);
                        }
                    if (navigationResults == null || navigationResults.Count == 0)
                        continue;

                    foreach (NavNode item in items.Values.ToList())
                        {
                        int index;
                        // The item's position in its parent's container is also its position in
                        // the parent's Items.
                        if (navigationResults.TryGetIndex(item, out index))
                            {
                            NavNodeViewModel itemFound = viewModel.Items[index];
                            PrepareItem(itemFound);

                            items.Remove(itemFound.NavNode.Key);

                            // Found nodes are appended without clearing, and each append fires a
                            // selection event when events are on.
                            AppendSelectedNodes(new NavNode[] { itemFound.NavNode }, false);
                            itemsToBringIntoView.Add(itemFound);
                            }
                        }

                    // The next level consists of this level's children, including those of nodes
                    // where nothing was found.
                    currentLevel.AddRange(viewModel.Items);
                    }
                }

            // Remove the expanded set of nodes
            foreach (NavNodeViewModel vm in currentLevel)
                {
                // The last level reached is collapsed too.
                vm.IsExpanded = false;
                }

            foreach (NavNodeViewModel vm in itemsToBringIntoView)
                {
                // Bringing each found path into view expands the ancestors of every found item.
                treeView.BringPathIntoView(vm.FullPath);
                }
            }

        #endregion

        #region Internal Event Handlers

        //if no search nodes exists, remove the search nodes folder (this i called everytime items collection inside searchfolderviewmodel changes)
        private void _items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
            // The search folder is shown only while it holds search nodes. Inserting at 0 keeps it
            // first among the custom folders.
            if (m_searchFolder.Items.Count == 0)
                {
                if (m_customFolders != null)
                    m_customFolders.Remove(m_searchFolder);
                }
            else
                {
                // insert searchfolder if it does not exist
                if (m_customFolders != null && !m_customFolders.Contains(m_searchFolder))
                    m_customFolders.Insert(0, m_searchFolder);
                }
            }

        void _root_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
            // Forwards every root collection change to BaseViewModel.HandleIndexChanges. Root
            // Index values are read by InsertNode, GetNextNode and the hierarchy update.
            BaseViewModel.HandleIndexChanges(m_rootNodes, e);
            }

        /// <summary>
        /// Raises checked events for a clicked checkbox. When the clicked node belongs to the
        /// selection, every selected node gets the opposite of its own current IsChecked.
        /// </summary>
        private void checkBox_Checked(object sender, RoutedEventArgs e)
            {
            CheckBox checkbox = sender as CheckBox;

            RadTreeViewItem container = checkbox.ParentOfType<RadTreeViewItem>();
            if (null != container)
                {
                NavNodeViewModel viewModel = container.Item as NavNodeViewModel;
                if (null == viewModel || null == viewModel.NavNode)
                    return;

                IEnumerable<NavNodeViewModel> selectedmodels = treeView.SelectedItems.OfType<NavNodeViewModel>();

                if (selectedmodels.Contains(viewModel))
                    {
                    foreach (NavNodeViewModel selected in selectedmodels)
                        {
                        if (null != selected.NavNode)
                            FireCheckedEvent(selected.NavNode, !selected.IsChecked);
                        }
                    }
                else
                    {
                    // A node outside the selection reports only its own state change.
                    FireCheckedEvent(viewModel.NavNode, !viewModel.IsChecked);
                    }
                }
            }

        /// <summary>
        /// Leaving a node commits its pending edit.
        /// </summary>
        private void treeView_ItemUnselected(object sender, RoutedEventArgs e)
            {
            RadTreeViewItem treeViewItem = e.OriginalSource as RadTreeViewItem;
            NavNodeViewModel model = treeViewItem.Item as NavNodeViewModel;

            if (model != null && model.IsInEditMode)
                treeViewItem.CommitEdit(); // changes do not get committed until app loses focus or something otherwise kicks the memory.
            }

        /// <summary>
        /// Publishes user selection changes and mirrors them onto equivalent nodes elsewhere in the
        /// tree. It runs only when events are enabled, and it disables them and marks a selection
        /// as in progress for its duration.
        /// </summary>
        private void treeView_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
            if (m_fireEvent)
                {
                m_fireEvent = false;
                m_selectIsInProgress = true;

                try
                    {
                    // Focus is moved to the tree so keyboard handling such as F2 applies to it.
                    if (!treeView.IsFocused)
                        {
                        treeView.Focus();
                        }

                    bool shouldFireEvent = true;
                    // A Ctrl multi-select in a control that is not the current global selection
                    // source only updates the global selection; the source control raises the
                    // event.
                    if (SynchronizeSelection && AllowMultiSelect && !IsSubSelectionProvider
                     && (Keyboard.Modifiers & ModifierKeys.Control) > 0)
                        {
                        // see if this is not activeNavigator control since MultiSelectionHook may
                        // be delivered inconsistently among the open navigation controls
                        var globalSelection = SelectionManager.Instance().GetSelection(EventHub);
                        if (globalSelection != null && this != globalSelection.SelectionSource)
                            {
                            // when this is not the active navigation control
                            // then only update the globalSelection and let the active
                            // navigation control fire the KeyMultiSelectedEvent
                            SelectionManager.Instance().UpdateSelection(EventHub,
                                e.AddedItems.OfType<NavNodeViewModel>().Select(n => n.NavNode),
                                e.RemovedItems.OfType<NavNodeViewModel>().Select(n => n.NavNode));

                            shouldFireEvent = false;
                            }
                        }

                    var selection = treeView.SelectedItems.OfType<NavNodeViewModel>();
                    // FireMultiSelectedEvent returns true only when a preview listener replaced
                    // the selection control. After an ordinary publication the synchronization
                    // below still runs.
                    bool eventFired = shouldFireEvent ? FireMultiSelectedEvent(selection) : false;
                    if (SynchronizeSelection && !eventFired && AllowMultiSelect && treeView.SelectedItems.Count > 0)
                        {
                        // Additions are mirrored by selecting equivalent nodes anywhere among the
                        // loaded roots and custom folders, without clearing.
                        if (e.AddedItems.Count > 0)
                            {
                            ICollection<NavNodeViewModel> candidateNodes = new List<NavNodeViewModel>();
                            GetNodes(candidateNodes, m_rootNodes);
                            foreach (FolderViewModel f in m_customFolders)
                                {
                                GetNodes(candidateNodes, f.Items);
                                }
                            SelectEqualNodes(candidateNodes, GetNavNodesFromViewModel(selection, false), false);
                            }
                        // With Ctrl held, removed nodes also take their equivalents out of the
                        // selection.
                        if (e.RemovedItems.Count > 0 && (Keyboard.Modifiers & ModifierKeys.Control) > 0)
                            {
                            IEnumerable<AUIDisplayItem> targetItems = FindEquivalentItems(selection,
                                GetNavNodesFromViewModel(e.RemovedItems.OfType<NavNodeViewModel>(), false)).Values;
                            foreach (AUIDisplayItem item in targetItems)
                                {
                                NavNodeViewModel matchingNode = FindTreeNode(item as NavNode, false, false);
                                if (matchingNode != null)
                                    {
                                    treeView.SelectedItems.Remove(matchingNode);
                                    }
                                }
                            }
                        else if (e.AddedItems.Count == 0 && e.RemovedItems.Count > 0)
                            {
                            // A pure removal without Ctrl re-selects, among the removed nodes,
                            // those equivalent to the remaining selection.
                            SelectEqualNodes(e.RemovedItems.OfType<NavNodeViewModel>(),
                                GetNavNodesFromViewModel(selection, false), false);
                            }
                        }
                    }
                finally
                    {
                    // Events are switched back on, not restored, because the handler only runs
                    // when they were on.
                    m_fireEvent = true;
                    m_selectIsInProgress = false;

                    // Any user selection change makes the tree's live selection authoritative
                    // again.
                    m_useBackupSelection = false;
                    m_backupSelection = null;
                    }
                }
            }

        /// <summary>
        /// Publishes the selection as KeyMultiSelectedEvent for a single open connection, after a
        /// preview event that may cancel it or supply another selection control. It returns true
        /// only when such a replacement was used.
        /// </summary>
        private bool FireMultiSelectedEvent(IEnumerable<NavNodeViewModel> nodes)
            {
            RepositoryConnection connection = null;
            // Example: nodes on connections A, null and A publish for A; nodes on A and B clear
            // the selection and publish nothing.
            if (nodes != null && nodes.Count() > 0)
                {
                foreach (NavNodeViewModel node in nodes)
                    {
                    if (connection == null)
                        {
                        connection = node.Connection;
                        }
                    else if (node.Connection != null && connection != node.Connection)
                        {
                        ClearSelection();
                        return false;
                        }
                    }
                // The connection is remembered, so an empty selection is still published for it
                // and the search folder can report it.
                m_lastUsedConnection = connection;
                }
            else
                {
                connection = m_lastUsedConnection;
                }

            if (connection == null)
                return false;

            RepositoryConnectionService repoService = RepositoryConnectionServiceFactory.GetService();
            ConnectionState connectionState = repoService.GetState(connection, null);
            // Nothing is published for a connection that is not open.
            if (ConnectionState.Open != connectionState)
                {
                return false;
                }
            var selectionControl = (IAUISelectionControl)this;
            bool hasNewSelectionControl = false;
            // A sub-selection provider skips the preview, so its selection cannot be cancelled or
            // replaced.
            if (!IsSubSelectionProvider)
                {
                var eventPre = new KeyMultiSelectedPreviewEvent(Session, this, EventHub, connection, this, ExtendedParameters);
                eventPre.Trigger(false);

                if (eventPre.Cancel)
                    {
                    return false;
                    }

                if (eventPre.NewSelectionControl != null)
                    {
                    selectionControl = eventPre.NewSelectionControl;
                    hasNewSelectionControl = true;
                    }
                }

            // clear old highlighted items
            ClearHighlightedNodes();

            // The event reports whether this is a sub-selection and whether a replacement
            // selection control is in use.
            var eventArgs = new KeyMultiSelectedEvent(Session, this, EventHub, connection, selectionControl,
                                                      IsSubSelectionProvider, hasNewSelectionControl, ExtendedParameters); // preview-event will not be cancellable since we don't trigger it as delayed

            eventArgs.DisplayLabel = DisplayLabel;
            eventArgs.Trigger(false);

            if (hasNewSelectionControl)
                {
                // Pending delayed events are flushed before the tree's own nodes are sent as a
                // sub-selection.
                EventHookManager.TriggerPendingDelayedEvents();

                // The tree's actual selection becomes a second, sub-selection event, carried by a
                // snapshot adapter.
                List<AUIDisplayItem> selectedItems = new List<AUIDisplayItem>(SelectedDisplayItems);
                var currentSelectionControl = new AUISelectionControlAdapter(selectedItems,
                                                                             selectedItems.Count);

                var eventArgs2 = new KeyMultiSelectedEvent(Session, this, EventHub, connection, currentSelectionControl, true, ExtendedParameters);
                eventArgs2.DisplayLabel = DisplayLabel;

                eventArgs2.Trigger(false);

                // All loaded nodes are queued as recently prepared, so the timer re-aligns them
                // with the new global selection.
                List<NavNodeViewModel> candidateNodes = new List<NavNodeViewModel>();
                lock (m_recentlyPreparedItemsLockObject)
                    {
                    GetNodes(candidateNodes, m_rootNodes);
                    foreach (FolderViewModel f in m_customFolders)
                        {
                        GetNodes(candidateNodes, f.Items);
                        }
                    m_recentlyPreparedItems = candidateNodes;
                    m_preparedItemsHandlerTimer.Start();
                    }

                // This call only clears and sets highlights for non-provider controls, or
                // selection for a provider.
                UpdateTreeSelection(candidateNodes, selectedItems, false, true);

                return true;
                }
            return false;
            }

        /// <summary>
        /// Triggers KeyCheckedEvent for one node. It does nothing while events are off, and it
        /// turns them off during triggering so listeners cannot start another checked or selection
        /// event from this control.
        /// </summary>
        private void FireCheckedEvent(NavNode node, bool? isChecked)
            {
            if (m_fireEvent)
                {
                m_fireEvent = false;
                try
                    {
                    var eventArgs = new KeyCheckedEvent(Session, this, EventHub, node.Connection,
                                                        node.Key, node, isChecked, ExtendedParameters);

                    eventArgs.Trigger(false);
                    }
                finally
                    {
                    m_fireEvent = true;
                    }
                }
            }

        /// <summary>
        /// Timer tick that aligns freshly prepared nodes with the global selection and
        /// sub-selection, without publishing anything.
        /// </summary>
        private void PreparedItemsHandler(
            object sender
            , EventArgs e
        )
            {
            IList<NavNodeViewModel> items = null;
            // The queue is copied and cleared under the lock, so nodes prepared during the work
            // below wait for the next tick.
            lock (m_recentlyPreparedItemsLockObject)
                {
                m_preparedItemsHandlerTimer.Stop();

                items = new List<NavNodeViewModel>(m_recentlyPreparedItems);
                m_recentlyPreparedItems.Clear();
                }

            var selection = SelectionManager.Instance().GetSelection(EventHub);
            if (null != selection && null != selection.SelectionControl)
                {
                // Events are suppressed and the previous setting is restored in finally.
                bool oldFire = SuppressEventsFire;
                try
                    {
                    SuppressEventsFire = true;
                    // A sub-selection provider does not mirror the main selection, only the
                    // sub-selection.
                    if (!IsSubSelectionProvider)
                        {
                        SelectEqualNodes(items, selection.SelectionControl.SelectedDisplayItems, false);
                        }
                    // Without a sub-selection the handler stops after the main selection.
                    var subSelection = SelectionManager.Instance().GetSubSelection(EventHub);
                    if (null == subSelection || null == subSelection.SelectionControl)
                        {
                        return;
                        }
                    if (IsSubSelectionProvider)
                        {
                        SelectEqualNodes(items, subSelection.SelectionControl.SelectedDisplayItems, false);
                        }
                    else
                        {
                        HighlightEqualNodes(items, subSelection.SelectionControl.SelectedDisplayItems, false);
                        }
                    }
                finally
                    {
                    SuppressEventsFire = oldFire;
                    }
                }
            }

        #endregion

        #region Context Menus

        private void treeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
            {
            // Clicks outside text blocks commit any pending edit through treeView_MouseDown.
            if (!(e.OriginalSource is TextBlock))
                {
                treeView_MouseDown(sender, e);
                }

            if (e.ClickCount == 2)
                {
                var viewItem = (e.OriginalSource as FrameworkElement).ParentOfType<RadTreeViewItem>();
                if (viewItem == null)
                    return;

                var model = viewItem.Item as NavNodeViewModel;
                if (model != null && null != model.NavNode)
                    {
                    if (model.IsInEditMode)
                        return;

                    TreeNodeDoubleClickEvent treeNodeDoubleClickEventArgs = new TreeNodeDoubleClickEvent(model.Connection, model.NavNode);
                    // A result of 1 means a listener acted on the double click, so the node is not
                    // toggled.
                    if (1 == treeNodeDoubleClickEventArgs.Trigger(false, EventHookManager.TriggerEventFlags.AggragateNonZero)) // only trigger if some one else haven't done something already
                        return;
                    }

                // Otherwise a double click toggles expansion of nodes and folders alike.
                var container = viewItem.Item as BaseViewModel;
                if (container != null)
                    container.IsExpanded = !container.IsExpanded;
                }
            }

        private void treeView_MouseDown(object sender, MouseButtonEventArgs e)
            {
            // Clicks inside the label or its edit box keep the edit open; other clicks commit it.
            if ((null != m_nodeCurrentlyInEditMode) && !(e.OriginalSource is TextBlock) && !(e.OriginalSource.GetType().FullName.Equals("System.Windows.Controls.TextBoxView")))
                {
                RadTreeViewItem viewItem = treeView.ContainerFromItemRecursive(m_nodeCurrentlyInEditMode);
                if (viewItem != null)
                    viewItem.CommitEdit();
                }
            }

        private void treeView_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
            {
            // Prepares the context menu target: records the clicked node, commits its edit, and
            // makes it the selection if it is not selected yet.
            var viewItem = (e.OriginalSource as FrameworkElement).ParentOfType<RadTreeViewItem>();
            if (viewItem == null)
                return;

            // remember the clicked display item in the extended parameters
            var model = viewItem.Item as NavNodeViewModel;
            if (null != model)
                {
                // The clicked NavNode is stored under "DisplayItemClickedKey" for commands to
                // read; clicking a folder stores null.
                ExtendedParameters["DisplayItemClickedKey"] = model.NavNode;

                // commit a pending edit of the clicked node
                if (model.IsInEditMode)
                    viewItem.CommitEdit();
                }
            else
                ExtendedParameters["DisplayItemClickedKey"] = null;

            //If clicked model is not in selection, make it be selection
            if (!(treeView.SelectedItems.Contains(viewItem.Item)))
                {
                // Clearing is silent. Selecting the clicked item afterwards fires a normal
                // selection event, because SuppressEventsFire is set back to false first.
                SuppressEventsFire = true;
                treeView.SelectedItems.Clear();
                SuppressEventsFire = false;
                viewItem.Focus();
                viewItem.IsSelected = true;
                e.Handled = true;
                }

            // The tree gets focus, which radContextMenu_Opened checks before building the menu.
            treeView.Focus();

            //RadContextMenu will now open if something is selected.
            }

        private void radContextMenu_Opened(object sender, RoutedEventArgs e)
            {
            // Without focus the tree is only focused, and the menu items are not built.
            if (!treeView.IsFocused)
                {
                treeView.Focus();
                }
            else
                {
                // Command items are requested only when the click hit a tree item; the menu stays
                // closed when none are returned.
                RadTreeViewItem clickedItem = radContextMenu.GetClickedElement<RadTreeViewItem>();
                SetItemsSource(radContextMenu, (clickedItem == null) ? null : CreateMenuStripByNode(), false);
                radContextMenu.IsOpen = radContextMenu.ItemsSource != null;
                UI.Utilities.PopupStatusHelper.IsPopupOpen = radContextMenu.IsOpen;
                e.Handled = true;
                }
            }

        private void radContextMenu_Closed(object sender, RoutedEventArgs e)
            {
            // Clearing the source drops the command items when the menu closes.
            SetItemsSource(radContextMenu, null, false);
            UI.Utilities.PopupStatusHelper.IsPopupOpen = false;
            }

        /// <summary>
        /// Set if the contextmenu should not be shown.
        /// </summary>
        public bool DisableContextMenus { get; set; }

        private ObservableCollection<CommandMenuItem> CreateMenuStripByNode()
            {
            if (DisableContextMenus)
                return null;

            // Commands are looked up for SelectedNode when exactly one item is selected, and for
            // this control as selection otherwise.
            AUICommandManager commandManager = AUICommandManager.GetInstance();
            AUICommandItemList commandItemList = null;
            // Command handlers find this control in the extended parameters under
            // "SelectionControlKey".
            ExtendedParameters["SelectionControlKey"] = this;

            // You cannot pass multiple NavNodes to a command that supports only one
            if (1 == SelectedDisplayItemsCount)
                commandItemList = commandManager.GetCommandItems(Session, SelectedNode, ExtendedParameters);
            else
                commandItemList = commandManager.GetCommandItems(Session, this, m_extendedParameters);
            if (null == commandItemList)
                return null;
            return ECMenuHelper.CreateContextMenuStrip(commandItemList);
            }

        private void radContextMenu_ItemClick(object sender, RadRoutedEventArgs e)
            {
            RadRoutedEventArgs args = e;
            CommandMenuItem menuItem = args.OriginalSource as CommandMenuItem;
            // Commands run only while a node is selected; its connection is used for execution.
            if (null == SelectedNode)
                return;

            RepositoryConnection connection = SelectedNode.Connection;
            AUICommandItem commandItem = menuItem.CommandItem;
            AUICommandExecutor commandExecutor = AUICommandExecutor.GetInstance();

            IExtendedParameters commandArgs = null;
            // The command's own arguments are copied, so changing them here leaves the command
            // item untouched.
            if (commandItem.CommandArgs != null)
                commandArgs = Bentley.Collections.ExtendedParameters.Create(commandItem.CommandArgs);

            // This control replaces any earlier "SelectionControlKey" entry.
            if (commandArgs != null)
                {
                if (commandArgs.ContainsKey("SelectionControlKey"))
                    commandArgs.Remove("SelectionControlKey");
                commandArgs.Add("SelectionControlKey", this);
                }

            if (ExtendedParameters != null && ExtendedParameters.Count > 0)
                {
                if (commandArgs == null)
                    commandArgs = Bentley.Collections.ExtendedParameters.Create();

                // Extended parameters fill in only keys the command arguments lack, so command
                // arguments take precedence.
                foreach (KeyValuePair<string, object> kv in ExtendedParameters)
                    {
                    if (!commandArgs.ContainsKey(kv.Key))
                        commandArgs.Add(kv.Key, kv.Value);
                    }
                }

            commandExecutor.ExecuteCommand(connection, commandItem.CommandId, commandArgs);

            // Examine command args to see if NewItemActionAccessor should be set
            NewItemActionAccessor naa = null;
            // A NewItemActionAccessor in the command arguments arms the selection of the item the
            // command creates.
            if (null != commandItem.CommandArgs &&
                NamedValueAccessor<NewItemActionAccessor, NewItemActionAccessor>
                    .TryGetFrom(commandItem.CommandArgs, out naa))
                {

                // set NewItemActionAccessor action to execute when EventHookManager.TriggerPendingDelayedEvents
                // is called after dealing with delayed events.
                OnNewItemCreate(naa);
                }
            }
        #endregion

        #region DragNDrop operations

        /// <summary>
        /// Gets the flag value that determines whether the events should be handled for a NavigationControl as a 
        /// Drag'n'Drop system.
        /// </summary>
        public bool DragNDropTargetEventsEnabled
            {
            get { return m_dragNDropTargetEventsEnabled; }
            set { m_dragNDropTargetEventsEnabled = value; }
            }

        /// <summary>
        /// Builds the parameters for the drag-and-drop executor: this control, the sender, the
        /// target node, and the source node's connection when the data carries a NavNode.
        /// </summary>
        private Hashtable GetHashtableForDragEvent(object sender, IDataObject dataObject, NavNode target)
            {
            NavNode sourceNode = null;
            if (dataObject != null)
                sourceNode = dataObject.GetData(typeof(NavNode)) as NavNode;

            var map = new Hashtable
                {
                { NavigationControlId, NavigationControlId },
                { DragAndDropArgsSenderKey, sender },
                { DragAndDropArgsNavigationControlKey, this },
                { DragAndDropArgsRepositoryConnectionKey, sourceNode == null ? null : sourceNode.Connection },
                { DragAndDropArgsNavNodeAtPointKey, target }
                };
            return map;
            }

        private Hashtable GetHashtableForClipboard()
            {
            var map = new Hashtable();
            // Copies the current selection, so later selection changes do not alter the stored
            // list.
            IList<AUIDisplayItem> navNodeList = new List<AUIDisplayItem>(SelectedDisplayItems);
            map.Add("NavNodes", navNodeList);

            return map;
            }

        /// <summary>
        /// Maps WPF drag effects bit by bit to their Windows Forms equivalents. All is added only
        /// when every bit of the WPF All value is present.
        /// </summary>
        private static System.Windows.Forms.DragDropEffects WpfToWindowsDragEventArgs(DragDropEffects wpfEffect)
            {
            var result = System.Windows.Forms.DragDropEffects.None;

            if ((wpfEffect & DragDropEffects.Link) == DragDropEffects.Link)
                result |= System.Windows.Forms.DragDropEffects.Link;

            if ((wpfEffect & DragDropEffects.Move) == DragDropEffects.Move)
                result |= System.Windows.Forms.DragDropEffects.Move;

            if ((wpfEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
                result |= System.Windows.Forms.DragDropEffects.Copy;

            if ((wpfEffect & DragDropEffects.Scroll) == DragDropEffects.Scroll)
                result |= System.Windows.Forms.DragDropEffects.Scroll;

            if ((wpfEffect & DragDropEffects.All) == DragDropEffects.All)
                result |= System.Windows.Forms.DragDropEffects.All;

            return result;
            }

        private void OnDrop(object sender, Telerik.Windows.DragDrop.DragEventArgs args)
            {
            // A disabled target ignores drops entirely.
            if (!m_dragNDropTargetEventsEnabled)
                return;

            var dataObject = args.Data as IDataObject;
            // The WPF data is wrapped so the executors can read it through the Windows Forms
            // IDataObject interface.
            var windowsDataObject = GetDataObject(dataObject);
            if (windowsDataObject == null)
                return;

            // Drops must land on a node's item; empty tree space is ignored.
            var radTreeViewItem = (args.OriginalSource as FrameworkElement).ParentOfType<RadTreeViewItem>();
            if (radTreeViewItem == null)
                return;

            var targetNode = radTreeViewItem.Item as NavNodeViewModel;
            if (targetNode == null)
                return;

            var options = DragDropPayloadManager.GetDataFromObject(args.Data, TreeViewDragDropOptions.Key) as TreeViewDragDropOptions;
            if (options != null)
                {
                // A drop the tree marked as no action, or outside any item, does nothing.
                if (options.DropAction == DropAction.None || options.DropPosition == Telerik.Windows.Controls.DropPosition.Outside)
                    {
                    return;
                    }
                }

            var argsData = new System.Windows.Forms.DragEventArgs(windowsDataObject, 0, 0, 0, WpfToWindowsDragEventArgs(args.AllowedEffects),
                                             WpfToWindowsDragEventArgs(args.Effects));
            Hashtable map = GetHashtableForDragEvent(sender, dataObject, targetNode.NavNode);

            // The source executor is told about the drop before the drop target executor gets it.
            AUIDragNDropExecutor.GetInstance().DragDrop(Session, map, argsData);

            DragDropPosition dragDropPosition = DragDropPosition.Inside;
            if (options != null)
                {
                if (options.DropPosition == Telerik.Windows.Controls.DropPosition.Before)
                    {
                    dragDropPosition = DragDropPosition.Before;
                    }
                else if (options.DropPosition == Telerik.Windows.Controls.DropPosition.After)
                    {
                    dragDropPosition = DragDropPosition.After;
                    }
                }
            else
                {
                // Without tree drop options, the position is computed from the pointer's height
                // within the item.
                dragDropPosition = GetPosition(radTreeViewItem, args.GetPosition(radTreeViewItem));
                }

            var eventArgs = new AUIDragEventArgs(
                this,
                targetNode.NavNode,
                argsData.Data,
                dragDropPosition);

            AUIDropTargetExecutor.GetInstance().Drop(eventArgs);

            // The tree's own drop action is cleared after the executors have handled the drop.
            if (options != null)
                {
                options.DropAction = DropAction.None;
                }
            }

        private void OnDragOver(object sender, Telerik.Windows.DragDrop.DragEventArgs args)
            {
            // Decides drop feedback: source and target executors run in turn, and their result
            // becomes the drop action or effect shown; every rejected case falls back to
            // SetDefaultDragEventArgs.
            var options = DragDropPayloadManager.GetDataFromObject(args.Data, TreeViewDragDropOptions.Key) as TreeViewDragDropOptions;

            if (!m_dragNDropTargetEventsEnabled)
                {
                SetDefaultDragEventArgs(args, options);
                return;
                }

            var dataObject = args.Data as IDataObject;
            var windowsDataObject = GetDataObject(dataObject);

            if (windowsDataObject == null)
                {
                SetDefaultDragEventArgs(args, options);
                return;
                }

            var radTreeViewItem = (args.OriginalSource as FrameworkElement).ParentOfType<RadTreeViewItem>();

            if (radTreeViewItem == null)
                {
                SetDefaultDragEventArgs(args, options);
                return;
                }

            var targetNode = radTreeViewItem.Item as NavNodeViewModel;
            if (targetNode == null)
                {
                SetDefaultDragEventArgs(args, options);
                return;
                }

            var argsData = new System.Windows.Forms.DragEventArgs(windowsDataObject, 0, 0, 0,
                                             WpfToWindowsDragEventArgs(args.AllowedEffects),
                                             WpfToWindowsDragEventArgs(args.Effects));

            // The target node is included so the source executor can fill in the data for this
            // target.
            Hashtable map = GetHashtableForDragEvent(sender, dataObject, targetNode.NavNode);

            // first call the source AUIDragNDropExtension to fill in the DataObject
            AUIDragNDropExecutor.GetInstance().DragOver(Session, map, argsData);

            DragDropPosition dragDropPosition = DragDropPosition.Inside;
            if (options != null)
                {
                if (options.DropPosition == Telerik.Windows.Controls.DropPosition.Before)
                    {
                    dragDropPosition = DragDropPosition.Before;
                    }
                else if (options.DropPosition == Telerik.Windows.Controls.DropPosition.After)
                    {
                    dragDropPosition = DragDropPosition.After;
                    }
                }
            else
                {
                dragDropPosition = GetPosition(radTreeViewItem, args.GetPosition(radTreeViewItem));
                }

            var eventArgs = new AUIDragEventArgs(
                this,
                targetNode.NavNode,
                argsData.Data,
                dragDropPosition);

            // second step is to set the drop target actions
            AUIDropTargetExecutor.GetInstance().DragOver(eventArgs);

            // third step is to execute the DragOver feedback
            if (eventArgs.Handled)
                {
                // copy from drag nd drop source effects to wpf
                if (options != null)
                    {
                    // With tree drop options, copy and link both become a copy action, move
                    // becomes a move action, and the preview line is shown.
                    if (eventArgs.Effect == DragDropEffect.Copy)
                        {
                        options.DropAction = DropAction.Copy;
                        }
                    else if (eventArgs.Effect == DragDropEffect.Link)
                        {
                        options.DropAction = DropAction.Copy;
                        }
                    else if (eventArgs.Effect == DragDropEffect.Move)
                        {
                        options.DropAction = DropAction.Move;
                        }
                    treeView.IsDropPreviewLineEnabled = true;
                    }
                else
                    {
                    // Without options the effect is reported directly, and the item shows its
                    // MouseOver state as feedback.
                    if (eventArgs.Effect == DragDropEffect.Copy)
                        {
                        args.Effects = DragDropEffects.Copy;
                        }
                    else if (eventArgs.Effect == DragDropEffect.Link)
                        {
                        args.Effects = DragDropEffects.Link;
                        }
                    else if (eventArgs.Effect == DragDropEffect.Move)
                        {
                        args.Effects = DragDropEffects.Move;
                        }
                    VisualStateManager.GoToState(radTreeViewItem, "MouseOver", true);
                    }
                }
            else
                {
                // An unhandled drag over shows no drop.
                SetDefaultDragEventArgs(args, options);
                }
            }

        private void SetDefaultDragEventArgs(Telerik.Windows.DragDrop.DragEventArgs args, TreeViewDragDropOptions options)
            {
            // Marks the drag as not droppable and handled; with tree options it also clears the
            // drop action, refreshes the drag visual and hides the preview line.
            args.Effects = DragDropEffects.None;
            args.Handled = true;
            if (options != null)
                {
                options.DropAction = DropAction.None;
                options.UpdateDragVisual();
                treeView.IsDropPreviewLineEnabled = false;
                }
            }

        private void OnDragLeave(object sender, Telerik.Windows.DragDrop.DragEventArgs args)
            {
            // The hover state is reset even when target events are disabled.
            var radTreeViewItem = (args.OriginalSource as FrameworkElement).ParentOfType<RadTreeViewItem>();
            if (radTreeViewItem != null)
                {
                VisualStateManager.GoToState(radTreeViewItem, "Normal", true);
                }

            if (!m_dragNDropTargetEventsEnabled)
                return;

            var dataObject = args.Data as IDataObject;
            var windowsDataObject = GetDataObject(dataObject);

            var argsData = new System.Windows.Forms.DragEventArgs(windowsDataObject, 0, 0, 0,
                                             WpfToWindowsDragEventArgs(args.AllowedEffects),
                                             WpfToWindowsDragEventArgs(args.Effects));
            // Leave and enter pass no target node; the source connection comes from a NavNode in
            // the data, if any.
            Hashtable map = GetHashtableForDragEvent(sender, args.Data as IDataObject, null);
            AUIDragNDropExecutor.GetInstance().DragLeave(Session, map, (EventArgs) argsData);
            }

        private void OnDragEnter(object sender, Telerik.Windows.DragDrop.DragEventArgs args)
            {
            if (!m_dragNDropTargetEventsEnabled)
                return;

            var dataObject = args.Data as IDataObject;
            var windowsDataObject = GetDataObject(dataObject);

            var argsData = new System.Windows.Forms.DragEventArgs(windowsDataObject, 0, 0, 0,
                                             WpfToWindowsDragEventArgs(args.AllowedEffects),
                                             WpfToWindowsDragEventArgs(args.Effects));
            // The executor is notified as soon as a drag enters the tree.
            Hashtable map = GetHashtableForDragEvent(sender, args.Data as IDataObject, null);
            AUIDragNDropExecutor.GetInstance().DragEnter(Session, map, argsData);
            }

        private void OnGiveFeedback(object sender, Telerik.Windows.DragDrop.GiveFeedbackEventArgs e)
            {
            // The arrow cursor is set even when target events are disabled.
            e.SetCursor(Cursors.Arrow);
            e.Handled = true;
            if (!m_dragNDropTargetEventsEnabled)
                return;

            Hashtable map = GetHashtableForDragEvent(sender, null, null);
            AUIDragNDropExecutor.GetInstance().GiveFeedback(Session, map, null);
            }

        private void OnDragInitialize(object sender, DragInitializeEventArgs args)
            {
            // Starts a drag from a node: an executor builds the payload, and the dragged NavNode
            // and NavNodes are added under fixed formats.
            NavNodeViewModel viewModel = (((RoutedEventArgs) args).OriginalSource as FrameworkElement).DataContext as NavNodeViewModel;
            if (null == viewModel)
                return;

            // Dragging is cancelled when AllowDrag is false.
            if (!AllowDrag)
                {
                args.Cancel = true;
                return;
                }

            NavNode node = viewModel.NavNode;

            var dragVisual = new DragVisual
                {
                Content = viewModel,
                ContentTemplate = Resources["DragTemplate"] as DataTemplate
                };

            // The executor receives the dragged node under "DragNode", the full dragged set under
            // "DragNodes", and the node's connection separately.
            var itemsSourceMap = new Hashtable(1);
            var repoConnectionMap = new Hashtable(1);
            itemsSourceMap.Add("DragNode", node);

            var options = DragDropPayloadManager.GetDataFromObject(args.Data, TreeViewDragDropOptions.Key) as TreeViewDragDropOptions;
            if (null != options)
                {
                var dragNodes = new List<NavNode>();
                foreach (object draggedItem in options.DraggedItems)
                    {
                    var nvm = draggedItem as NavNodeViewModel;
                    if (nvm != null && nvm.NavNode != null)
                        {
                        dragNodes.Add(nvm.NavNode);
                        }
                    }
                if (dragNodes.Count > 0)
                    itemsSourceMap.Add("DragNodes", dragNodes);
                }

            repoConnectionMap.Add(DragAndDropArgsRepositoryConnectionKey, node.Connection);

            var dadExecutor = AUIDragNDropExecutor.GetInstance();
            System.Windows.Forms.IDataObject obj = dadExecutor.ExecuteCommand(Session, itemsSourceMap, repoConnectionMap);
            if (null != obj)
                {
                // Every format the executor supplies is copied into the drag payload. A format
                // whose data throws a COMException is skipped.
                var formats = obj.GetFormats();
                foreach (string format in formats)
                    {
                    try
                        {
                        if (obj.GetDataPresent(format))
                            {
                            object data = obj.GetData(format, false);
                            if (null != data)
                                {
                                DragDropPayloadManager.SetData(args.Data, format, data);
                                }
                            }
                        }
                    // Data objects that manage their own memory through COM may throw here;
                    // such formats are skipped.
                    catch (System.Runtime.InteropServices.COMException)
                        {
                        }
                    }
                }

            // The single node is stored under "NavNode" after the executor's formats, so this
            // entry takes precedence over one the executor supplied.
            DragDropPayloadManager.SetData(args.Data,
                                           "NavNode",
                                           node);

            options = DragDropPayloadManager.GetDataFromObject(args.Data, TreeViewDragDropOptions.Key) as TreeViewDragDropOptions;
            if (null != options)
                {
                var dragNodes = new List<NavNode>();
                foreach (object draggedItem in options.DraggedItems)
                    {
                    var nvm = draggedItem as NavNodeViewModel;
                    if (nvm != null && nvm.NavNode != null)
                        {
                        dragNodes.Add(nvm.NavNode);
                        }
                    }
                // With tree drop options, every dragged node with a NavNode goes under "NavNodes",
                // even when the list is empty.
                DragDropPayloadManager.SetData(args.Data, "NavNodes", dragNodes);
                }

            args.DragVisual = dragVisual;
            // The drag visual sits 10 pixels to the right of where the drag started.
            args.DragVisualOffset = new Point(args.RelativeStartPoint.X + 10, args.RelativeStartPoint.Y);

            // Copy, move, link and scroll are allowed; the targets decide which one applies.
            args.AllowedEffects = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll;
            }

        private static System.Windows.Forms.IDataObject GetDataObject(System.Windows.IDataObject dataObject)
            {
            // Missing data becomes an empty Windows Forms DataObject, so the executors always
            // receive an object.
            if (null == dataObject)
                return new System.Windows.Forms.DataObject();

            return new SWFDataObjectWrapper(dataObject);
            }

        /// <summary>
        /// Adapts a WPF IDataObject to the Windows Forms interface by forwarding every call to the
        /// wrapped object.
        /// </summary>
        private class SWFDataObjectWrapper : System.Windows.Forms.IDataObject
            {
            private System.Windows.IDataObject m_dataObject = null;

            internal SWFDataObjectWrapper(System.Windows.IDataObject dataObject)
                {
                m_dataObject = dataObject;
                }

            #region IDataObject Members

            public object GetData(string format)
                {
                return m_dataObject.GetData(format);
                }

            public object GetData(Type format)
                {
                return m_dataObject.GetData(format);
                }

            public object GetData(string format, bool autoConvert)
                {
                return m_dataObject.GetData(format, autoConvert);
                }

            public bool GetDataPresent(string format)
                {
                return m_dataObject.GetDataPresent(format);
                }

            public bool GetDataPresent(Type format)
                {
                return m_dataObject.GetDataPresent(format);
                }

            public bool GetDataPresent(string format, bool autoConvert)
                {
                return m_dataObject.GetDataPresent(format, autoConvert);
                }

            public string[] GetFormats()
                {
                return m_dataObject.GetFormats();
                }

            public string[] GetFormats(bool autoConvert)
                {
                return m_dataObject.GetFormats(autoConvert);
                }

            public void SetData(object data)
                {
                m_dataObject.SetData(data);
                }

            public void SetData(string format, object data)
                {
                m_dataObject.SetData(format, data);
                }

            public void SetData(Type format, object data)
                {
                m_dataObject.SetData(format, data);
                }

            public void SetData(string format, bool autoConvert, object data)
                {
                // The Windows Forms overload puts autoConvert before the data, while the WPF one
                // takes it last, so the arguments are reordered.
                m_dataObject.SetData(format, data, autoConvert);
                }
            #endregion
            }

        /// <summary>
        /// Wraps a NavNode so that nodes can be looked up by their position in the hierarchy.
        /// </summary>
        private class NodeWrapper : IEquatable<NodeWrapper>
            {
            /// <summary>
            /// Comparison used for equality, supplied by the control as AreNodesEqualInHierarchy.
            /// </summary>
            public delegate bool Compare(NavNode node1, NavNode node2);

            /// <summary>
            /// An index of -1 marks a wrapper built for a lookup; wrappers stored for the selection
            /// carry their position.
            /// </summary>
            public NodeWrapper(NavNode node, Compare comparer, int index = -1)
                {
                Node = node;
                Key = node.Key;
                NodeComparer = comparer;
                Index = index;
                }

            private NavNode Node { get; set; }

            public ECTypedKey Key { get; private set; }

            private Compare NodeComparer { get; set; }

            public int Index { get; set; }

            /// <summary>
            /// Equality uses the supplied comparison, while the hash uses the node's Key, so only
            /// wrappers with equal keys are ever compared.
            /// </summary>
            public bool Equals(NodeWrapper node)
                {
                // On a match, a lookup wrapper without an index takes over the stored wrapper's
                // index. AppendSelectedNodes reads it after TryGetValue to remove that selected
                // item.
                if (NodeComparer(Node, node.Node))
                    {
                    // pass the index of the stored wrapper on to the wrapper used for the lookup
                    if (node.Index == -1)
                        node.Index = Index;
                    return true;
                    }
                return false;
                }

            /// <summary>
            /// Equal hierarchy positions have equal keys, so hashing by Key is consistent with the
            /// comparison.
            /// </summary>
            public override int GetHashCode()
                {
                return Key.GetHashCode();
                }
            }

        #endregion

        #region TreeNode edit mode operations

        /// <summary>
        /// Triggers TreeNodeEditStartedEvent and cancels the edit if a listener asks to. The node
        /// is recorded as being edited in either case, and dragging is disabled on its item and
        /// every ancestor.
        /// </summary>
        private void treeView_EditStarted(object sender, RadTreeViewItemEditedEventArgs e)
            {
            var viewItem = (e.OriginalSource as RadTreeViewItem);
            var model = viewItem.Item as NavNodeViewModel;
            if (null == model)
                return;

            var eventArgs = new TreeNodeEditStartedEvent(model.Connection, model.NavNode, m_extendedParameters);

            eventArgs.Trigger(false);
            if (eventArgs.Cancel)
                {
                viewItem.CancelEdit();
                e.Handled = true;
                }
            m_nodeCurrentlyInEditMode = model;

            SetCanDrag(viewItem, false);
            }

        /// <summary>
        /// A listener cancelling TreeNodePreviewEditedEvent marks the edit event handled, which the
        /// tree treats as rejecting the new label.
        /// </summary>
        private void treeView_PreviewEdited(object sender, RadTreeViewItemEditedEventArgs e)
            {
            var viewItem = (e.OriginalSource as RadTreeViewItem);
            var model = viewItem.Item as NavNodeViewModel;
            if (null == model)
                return;

            var eventArgs = new TreeNodePreviewEditedEvent(model.Connection, model.NavNode, model.Label, m_extendedParameters);
            eventArgs.Trigger(false);
            if (eventArgs.Cancel)
                {
                e.Handled = true;
                }
            }

        /// <summary>
        /// Clears the edit record, publishes the new label through TreeNodeEditedEvent, and
        /// re-enables dragging up the ancestor chain.
        /// </summary>
        private void treeView_Edited(object sender, RadTreeViewItemEditedEventArgs e)
            {
            m_nodeCurrentlyInEditMode = null;

            var model = e.NewValue as NavNodeViewModel;
            if (null == model)
                return;

            var eventArgs = new TreeNodeEditedEvent(model.Connection, model.NavNode, model.Label, m_extendedParameters);
            eventArgs.Trigger(false);

            var viewItem = (e.OriginalSource as RadTreeViewItem);
            SetCanDrag(viewItem, true);
            }

        /// <summary>
        /// After a cancelled edit dragging is allowed again on the item and its ancestors.
        /// </summary>
        private void treeView_EditCanceled(object sender, RadTreeViewItemEditedEventArgs e)
            {
            m_nodeCurrentlyInEditMode = null;
            var viewItem = (e.OriginalSource as RadTreeViewItem);
            SetCanDrag(viewItem, true);
            }

        /// <summary>
        /// Walks from the item up through ParentItem until the top, setting the same drag
        /// permission on each.
        /// </summary>
        private void SetCanDrag(RadTreeViewItem container, bool canDrag)
            {
            if (null != container)
                {
                DragDropManager.SetAllowDrag(container, canDrag);
                SetCanDrag(container.ParentItem, canDrag);
                }
            }

        private void treeView_KeyDown(object sender, KeyEventArgs e)
            {
            switch (e.Key)
                {
                    case Key.F2:
                        // F2 starts editing only with exactly one selected item that has a
                        // realized container.
                        if (treeView.SelectedItems.Count != 1)
                            return;

                        var item = treeView.ContainerFromItemRecursive(treeView.SelectedItem);
                        if (null != item)
                            {
                            item.BeginEdit();
                            }
                        break;

                    // F5 rebuilds the tree and keeps expanded nodes expanded.
                    case Key.F5:
                        Refresh(true);
                        break;
                }
            }

        #endregion
        #region Drag'N'Drop helper functions

        /// <summary>
        /// Divides the item into zones by pointer height: the top 35 percent means Before, the
        /// bottom 25 percent After, and the middle Inside.
        /// </summary>
        private static DragDropPosition GetPosition(RadTreeViewItem item, Point point)
            {
            // Example: in a 20-pixel item, y 5 gives 0.25 and Before, y 10 gives 0.5 and Inside, y
            // 16 gives 0.8 and After.
            double positionPercentage = point.Y/item.ActualHeight;
            if (positionPercentage < 0.35)
                {
                return DragDropPosition.Before;
                }

            if (positionPercentage > 0.75)
                {
                return DragDropPosition.After;
                }

            return DragDropPosition.Inside;
            }

        #endregion
        
    }
}
