/*
 * Hosts an EC repository navigation tree inside a WinForms control. The tree is the WPF navigation
 * control wrapped in an ElementHost, or the WinForms one when WPF types cannot load. Construction
 * only stores settings and registers for visibility, settings and EC events. The first time the
 * control is shown, a 50 ms debounce tick activates the subclass, refreshes the tree and builds
 * the toolbar, search bar and tree panel. SetConnection swaps connections and updates the
 * navigation control. Refresh reloads behind a loading overlay, hook callbacks map tree events
 * onto the control, and UserSettings, ApplyUserSettings and GetInstanceToSave carry visibility and
 * identity for persistence.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Bentley.EC.AbstractUI;
using Bentley.EC.Presentation.Image;
using Bentley.EC.Presentation.Navigation;
using Bentley.Exceptions;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.UI.Vendor.Wpf.App;
using Bentley.EC.Controls.WPF;
using Bentley.UI.Controls.WinForms;
using Bentley.Collections;
using Bentley.EC.Controls.ECBSettings;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Represents a tree that is supplied by a <see cref="TreeDefinitionSupplier"/>
    /// </summary>
    public abstract class TreeDefinition : WpfHostControl, IEventHookHandler, IDelayedEventHookHandler
        {
        /// <summary>
        /// Also used as the interval of the visibility debounce timer, so changing this value
        /// changes both the page size and the 50 ms delay.
        /// </summary>
        private const int DefaultPageSizeForNavigationControl = 50;
        #region Constants
        
        /// <summary>
        /// Schema name for TreeDefinitionUserSettings class.
        /// </summary>
        protected const string UserSettingsSchemaName = "TreeDefinitionUserSettingsSchema";

        /// <summary>
        /// Schema prefix for TreeDefinitionUserSettings class.
        /// </summary>
        protected const string UserSettingsSchemaPrefix = "TDUSS";

        /// <summary>
        /// TreeDefinitionUserSettings ECClass name
        /// </summary>
        protected const string UserSettingsClassName = "TreeDefinitionUserSettings";

        /// <summary>
        /// TreeDefinitionUserSettings Visible property name.
        /// </summary>
        protected const string UserSettingsVisibleKey = "Visible";

        /// <summary>
        /// IExtendedParameters key for "Sender" parameter.
        /// </summary>
        public const string DragAndDropArgsSenderKey = "Sender";

        /// <summary>
        /// IExtendedParameters key for "TreeDefinition" parameter.
        /// </summary>
        public const string DragAndDropArgsTreeDefinitionKey = "TreeDefinition";

        /// <summary>
        /// IExtendedParameters key for "RepositoryConnection" parameter.
        /// </summary>
        public const string DragAndDropArgsRepositoryConnectionKey = "RepositoryConnection";

        /// <summary>
        /// IExtendedParameters key for "ExtendedParameters" parameter.
        /// </summary>
        public const string DragAndDropArgsExtendedParametersKey = "ExtendedParameters";

        /// <summary>
        /// IExtendedParameters key for "NavNodeAtPoint" parameter.
        /// </summary>
        public const string DragAndDropArgsNavNodeAtPointKey = "NavNodeAtPoint";
        #endregion

        // The WPF navigation control, or the WinForms one where WPF is not available (Mono); held
        // as dynamic so that this class loads without WPF and the calls bind to whichever it is.
        private dynamic m_navigationControl;
        /// <summary>
        /// Exists only while IsSearchSupported is true and the layout has been built; SetConnection
        /// keeps its Connection in step with the tree's.
        /// </summary>
        private FullSearchBar m_fullSearchBar;

        /// <summary>
        /// Strips returned by ECToolBarHelper for this TreeId; null when the toolbar is hidden or
        /// the helper returned none.
        /// </summary>
        private ToolStrip[] m_toolStrips;
        private ToolStripContainer m_toolStripContainer;

        /// <summary>
        /// Set by the first visibility tick that finds the control visible. Until then the
        /// IsSearchSupported and IsToolBarVisible setters only record their flag, and the layout is
        /// later built from those flags.
        /// </summary>
        private bool m_initialized = false;

        private ECSession m_session;
        private RepositoryConnection m_connection;
        private RepositoryIdentifier m_repositoryIdentifier;
        private ConnectionInfo m_connectionInfo;

        /// <summary>
        /// Stored so it can be handed to a navigation control created later; it is also the key
        /// SelectionManager uses when selection is synchronized.
        /// </summary>
        private object m_eventHub;

        /// <summary>
        /// Static, so every TreeDefinition instance shares the one array built by ApplicationTypes.
        /// </summary>
        private static string[] m_appTypes;
        private ICollection<string> m_delayedAppTypes;

        private string m_treeName;

        /// <summary>
        /// Created lazily by TreeParameters; GetInstanceToSave writes each entry out as an indexed
        /// Key/Value pair.
        /// </summary>
        private Dictionary<string, string> m_treeParameters;
        /// <summary>
        /// Each instance is copied into ExtendedParameters under its class name on every Refresh.
        /// </summary>
        private ECInstanceList m_presentationOptions;

        /// <summary>
        /// Null when none was passed; the ExtendedParameters getter then creates one on first use.
        /// </summary>
        private IExtendedParameters m_extendedParameters;

        private bool m_hideRootNodes;
        private bool m_allowMultiSelect;

        private bool m_isSearchSupported;
        private bool m_isToolBarVisible;
        private bool m_isTreeVisible;
        private bool m_allowDrag;

        /// <summary>
        /// Passed unchanged to whichever navigation control constructor succeeds.
        /// </summary>
        private int m_pageSizeForNavigationControl;

        /// <summary>
        /// True only while CreateOrUpdateNavigationControl runs Activate. A SetConnection call made
        /// from Activate then updates state without re-entering CreateOrUpdateNavigationControl.
        /// </summary>
        private bool m_suppressCreateOrUpdateNavigationControlCalls;

        /// <summary>
        /// Stays true until a Refresh finishes without an exception; the visibility tick refreshes
        /// the tree only while this is set.
        /// </summary>
        private bool m_contentOutOfDate;

        /// <summary>
        /// Holds the tree and receives the loading overlay. Before the first layout it is null, and
        /// Refresh then uses this control itself.
        /// </summary>
        private Control m_treePanel;

        /// <summary>
        /// WinForms timer that debounces VisibleChanged; it runs only between a visibility change
        /// and the next tick.
        /// </summary>
        private Timer m_visibleChangedEventTimer;

        /// <summary>
        /// Activates the tree definition.
        /// </summary>
        public abstract void Activate();

        #region Events
        /// <summary>
        /// Fires before tree is refreshed.
        /// </summary>
        public event OnTreeDefinitionPreRefreshHandler OnTreeDefinitionPreRefresh;

        /// <summary>
        /// Fires after tree is refreshed.
        /// </summary>
        public event OnTreeDefinitionRefreshHandler OnTreeDefinitionRefresh;

        /// <summary>
        /// Fires when an error occurs.
        /// </summary>
        public event ErrorOccurredHandler ErrorOccurred;

        /// <summary>
        /// Fires when the tree name is changed.
        /// </summary>
        public event EventHandler TreeNameChanged;

        /// <summary>
        /// Fires when the tree definition control visibility is changed.
        /// </summary>
        public event EventHandler TreeVisibleChanged;
        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeDefinition"/> class.
        /// </summary>
        /// <param name="treeName">Tree name.</param>
        /// <param name="connection">Repository connection.</param>
        /// <param name="allowMultiSelect">Flag indicating whether tree supports multi-select.</param>
        /// <param name="extendedParameters">Extended parameters. </param>
        public TreeDefinition(string treeName, RepositoryConnection connection, bool allowMultiSelect, IExtendedParameters extendedParameters)
            : this(treeName, connection, allowMultiSelect, DefaultPageSizeForNavigationControl, extendedParameters)
            { }

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeDefinition"/> class.
        /// </summary>
        /// <param name="treeName">Tree name.</param>
        /// <param name="connection">Repository connection.</param>
        /// <param name="allowMultiSelect">Flag indicating whether tree supports multi-select.</param>
        /// <param name="pageSizeForNavigationControl">Page size for navigation control.</param>
        /// <param name="extendedParameters">Extended parameters. </param>
        public TreeDefinition(string treeName, RepositoryConnection connection, bool allowMultiSelect, int pageSizeForNavigationControl, IExtendedParameters extendedParameters)
            {
            // The connection must not be null, because its Session is read here before
            // CommonConstruct's argument checks run.
            this.CommonConstruct(treeName, connection.Session, connection, null, null, allowMultiSelect, pageSizeForNavigationControl, extendedParameters);
            }

        ///<summary>
        /// Initializes a new instance of the <see cref="TreeDefinition"/> class.
        ///</summary>
        /// <param name="session">EC session.</param>
        /// <param name="treeName">Tree name.</param>
        /// <param name="repositoryIdentifier">Repository identifier.</param>
        /// <param name="connectionInfo">Connection info.</param>
        /// <param name="allowMultiSelect">Flag indicating whether tree supports multi-select.</param>
        ///<param name="extendedParameters">Extended parameters.</param>
        ///<exception cref="ArgumentNullException"><paramref name="treeName"/> or <paramref name="session"/> is <see langword="null" />.</exception>
        public TreeDefinition(ECSession session, string treeName, RepositoryIdentifier repositoryIdentifier, ConnectionInfo connectionInfo, bool allowMultiSelect, IExtendedParameters extendedParameters)
            : this(session, treeName, repositoryIdentifier, connectionInfo, allowMultiSelect, DefaultPageSizeForNavigationControl, extendedParameters)
            { }

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeDefinition"/> class.
        /// </summary>
        /// <param name="session">EC session.</param>
        /// <param name="treeName">Tree name.</param>
        /// <param name="repositoryIdentifier">Repository identifier.</param>
        /// <param name="connectionInfo">Connection info. May be <see langword="null"/>.</param>
        /// <param name="allowMultiSelect">Flag indicating whether tree supports multi-select.</param>
        /// <param name="pageSizeForNavigationControl">Page size for navigation control.</param>
        /// <param name="extendedParameters">Extended parameters.</param>
        public TreeDefinition(ECSession session, string treeName, RepositoryIdentifier repositoryIdentifier, ConnectionInfo connectionInfo, bool allowMultiSelect, int pageSizeForNavigationControl, IExtendedParameters extendedParameters)
            {
            // No live connection yet: the identifier and connection info are stored as given, and
            // the subclass's Activate is expected to open one.
            this.CommonConstruct(treeName, session, null, repositoryIdentifier, connectionInfo, allowMultiSelect, pageSizeForNavigationControl, extendedParameters);
            }

        /// <summary>
        /// Shared body of all constructors. Exactly one of connection or
        /// repositoryIdentifier/connectionInfo carries the repository. Properties are set in the
        /// order shown because their setters look at fields that are still unset, such as
        /// m_navigationControl and m_initialized.
        /// </summary>
        private void CommonConstruct(string treeName, ECSession session, RepositoryConnection connection, RepositoryIdentifier repositoryIdentifier, ConnectionInfo connectionInfo, bool allowMultiSelect, int pageSizeForNavigationControl, IExtendedParameters extendedParameters)
            {
            // A null treeName or session throws, passed through ThrowingPolicy, before any state
            // or event subscription is set up.
            if (null == treeName)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("treeName"));
                }
            if (null == session)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
                }

            // Lets the transparent BackColor below be accepted; a plain Control rejects a
            // transparent back color unless this style is on.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = System.Drawing.Color.Transparent;
            this.VisibleChanged += new EventHandler(TreeDefinition_VisibleChanged);

            // With a connection, SetConnection also fills m_repositoryIdentifier and
            // m_connectionInfo from it; the navigation control does not exist yet, so it creates
            // nothing.
            if (null != connection)
                {
                SetConnection(connection);
                }
            else
                {
                this.m_repositoryIdentifier = repositoryIdentifier;
                this.m_connectionInfo = connectionInfo;
                }
            this.m_session = session;
            this.m_treeName = treeName;
            m_pageSizeForNavigationControl = pageSizeForNavigationControl;

            this.m_allowMultiSelect = allowMultiSelect;

            m_extendedParameters = extendedParameters;

            TreeId = Guid.NewGuid().ToString();

            // The navigation control is still null and m_initialized is false, so these setters
            // only store their values; they are applied when the control and layout are created.
            CloseConnectionOnDispose = true;
            DisplayTreeIcon = true;
            HideRootNodes = true;
            IsSearchSupported = true;
            IsToolBarVisible = true;
            this.m_isTreeVisible = true;
            this.m_allowDrag = true;
            // Default order; UserSettings turns it into property-pane priority 10000 - 1000 =
            // 9000.
            OrderId = 1000;

            // Enabled = true followed by Stop leaves the timer stopped with its handle set up;
            // only a VisibleChanged event starts it.
            m_visibleChangedEventTimer = new Timer();
            m_visibleChangedEventTimer.Interval = DefaultPageSizeForNavigationControl;
            m_visibleChangedEventTimer.Enabled = true;
            m_visibleChangedEventTimer.Stop();

            // Each tick runs VisibleChangedEventHandler, which stops the timer first, so one burst
            // of visibility changes yields one tick.
            m_visibleChangedEventTimer.Tick += new EventHandler(this.VisibleChangedEventHandler);
            // Reading ExtendedParameters here creates the parameter set if none was passed, before
            // the browser settings are put into it.
            ECBrowserSettings.Instance.SetIn(this.ExtendedParameters);

            // Any tracked settings change refreshes the tree; Dispose removes this subscription
            // again.
            ECBrowserSettings.Instance.Settings.ECSettingsTrackingDictionaryChanged += ConfigurationChanged;

            // After registration, EventCallback and DelayedEventCallback receive tree and
            // repository events; Dispose unregisters both.
            EventHookManager.RegisterEventHook(this);
            EventHookManager.RegisterDelayedEventHook(this);
            }

        private void TreeDefinition_VisibleChanged(object sender, EventArgs e)
            {
            // The timer's purpose is to prevent multiple tree refreshes while control visibility is being changed programatically.
            m_visibleChangedEventTimer.Stop();
            // Restarting pushes the tick 50 ms past the latest change. For example, a hide and
            // show 20 ms apart give a single tick that sees only the final Visible state.
            m_visibleChangedEventTimer.Start();
            }

        /// <summary>
        /// Runs on the UI thread, since it is a WinForms timer tick. The first visible tick
        /// activates the tree and builds the layout once; later ticks only refresh or re-create
        /// content.
        /// </summary>
        private void VisibleChangedEventHandler(object sender, EventArgs e)
            {
            // The timer's purpose is to prevent multiple tree refreshes while control visibility is being changed programatically.
            m_visibleChangedEventTimer.Stop();

            // A hidden control does nothing, so activation and refresh wait until it is shown.
            if (!this.Visible)
                {
                return;
                }

            // Already built: a stale tree on an open connection is reloaded, and a null or closed
            // connection reruns create/update, which calls Activate again.
            if (m_initialized)
                {
                if (this.ContentOutOfDate && !this.IsConnectionNullOrClosed)
                    {
                    this.Refresh();
                    }
                else if (this.IsConnectionNullOrClosed)
                    {
                    this.CreateOrUpdateNavigationControl(false);
                    }
                return;
                }

            // Set before the work below, so a visibility change raised while building does not
            // start a second build.
            m_initialized = true;
            if (null == this.Connection)
                {
                // No connection: Activate runs inside CreateOrUpdateNavigationControl and may
                // supply one through SetConnection.
                this.CreateOrUpdateNavigationControl(false);
                }
            else
                {
                RepositoryConnectionService repositoryConnectionService = RepositoryConnectionServiceFactory.GetService();
                ConnectionState repositoryConnectionState = repositoryConnectionService.GetState(this.Connection, null);

                // A closed connection is dropped first, so Activate can open a new one. If the
                // connection is open and fresh, the control is created further down by the
                // NavigationTreeControl getter.
                if (ConnectionState.Closed == repositoryConnectionState)
                    {
                    SetConnection(null);
                    this.CreateOrUpdateNavigationControl(false);
                    }
                else if (this.ContentOutOfDate)
                    {
                    this.Refresh();
                    }
                }

            // The layout is built only on this first visible tick; later ticks return above.
            try
                {
                SuspendLayout();

                this.m_toolStripContainer = new ToolStripContainer();
                this.m_toolStripContainer.SuspendLayout();
                // These fixed sizes only seed the initial layout; Dock = Fill resizes the
                // container to this control.
                this.m_toolStripContainer.ContentPanel.Size = new System.Drawing.Size(284, 237);
                this.m_toolStripContainer.Dock = DockStyle.Fill;
                this.m_toolStripContainer.Location = new System.Drawing.Point(0, 0);
                this.m_toolStripContainer.Name = "toolStripContainer";
                this.m_toolStripContainer.Size = new System.Drawing.Size(284, 262);
                this.m_toolStripContainer.TabIndex = 1;
                // Only the top panel can hold tool strips.
                this.m_toolStripContainer.BottomToolStripPanel.Enabled = false;
                this.m_toolStripContainer.LeftToolStripPanel.Enabled = false;
                this.m_toolStripContainer.RightToolStripPanel.Enabled = false;

                // The WinForms navigation control is a Control and is added as is; the WPF one
                // goes into an ElementHost. The getter creates the control if none exists yet,
                // which also activates and refreshes it.
                Control eh = this.NavigationTreeControl as Control ?? this.HostWpfNavigationControl();
                eh.Dock = DockStyle.Fill;

                // The tree goes into its own panel, so Refresh can lay the loading overlay over
                // the tree without covering the toolbar.
                this.m_treePanel = new System.Windows.Forms.Panel();
                this.m_treePanel.Dock = DockStyle.Fill;
                this.m_treePanel.BackColor = System.Drawing.SystemColors.Window;
                this.m_treePanel.Controls.Add(eh);

                this.m_toolStripContainer.ContentPanel.Controls.Add(this.m_treePanel);

                if (IsSearchSupported)
                    {
                    // The search bar is bound to the current connection and the subclass's
                    // SearchClasses; SetConnection later updates its Connection.
                    m_fullSearchBar = new FullSearchBar(Connection, true, this.SearchClasses, this.ExtendedParameters);
                    m_fullSearchBar.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
                    this.m_toolStripContainer.ContentPanel.Controls.Add(this.m_fullSearchBar);
                    }

                if (this.IsToolBarVisible)
                    {
                    // Tool strips are looked up for this TreeId, and every button routes its click
                    // to OnToolBarButtonClick.
                    this.m_toolStrips = ECToolBarHelper.GetToolStrips(this.Session, this.ExtendedParameters, new EventHandler(this.OnToolBarButtonClick), null, this.TreeId);
                    if (null != this.m_toolStrips)
                        {
                        ECToolBarHelper.AddToolStrips(this.m_toolStripContainer, this.m_toolStrips, null, null, ToolStripGripStyle.Hidden);
                        }
                    }

                this.Controls.Add(this.m_toolStripContainer);

                this.m_toolStripContainer.ResumeLayout(false);
                this.m_toolStripContainer.PerformLayout();
                }
            finally
                {
                // Layout is resumed in finally, so a failure while building still leaves this
                // control's layout unsuspended.
                ResumeLayout(false);
                PerformLayout();
                }
            }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="TreeDefinition"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><see langword="true"/> to release both managed and unmanaged resources; <see langword="false"/> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
            {
            // A second Dispose returns at once, so hooks are not unregistered twice and the
            // connection is not handed over again.
            if (this.IsDisposed)
                {
                return;
                }
            base.Dispose(disposing);
            if (disposing)
                {
                // Dropping the reference makes later setters, such as EventHub or TreeName, skip
                // pushing values to the control.
                m_navigationControl = null;

                if (null != m_visibleChangedEventTimer)
                    {
                    m_visibleChangedEventTimer.Dispose();
                    }

                // An open connection is handed to SelectionManager only when
                // CloseConnectionOnDispose is true; the constructor sets it to true by default.
                if (!IsConnectionNullOrClosed && CloseConnectionOnDispose)
                    {
                    SelectionManager.Instance().CloseConnectionWhenNotUsed(Connection);
                    }

                EventHookManager.UnregisterEventHook(this);
                EventHookManager.UnregisterDelayedEventHook(this);

                // Each subscription made in CommonConstruct is undone here, so the shared settings
                // object and the hook manager no longer reach this instance.
                this.VisibleChanged -= new EventHandler(TreeDefinition_VisibleChanged);
                ECBrowserSettings.Instance.Settings.ECSettingsTrackingDictionaryChanged -= ConfigurationChanged;
                }
            }
        #endregion

        // Apart so that only the WPF path compiles code naming WPF types.
        private Control HostWpfNavigationControl()
            {
            // ElementHost is the WinForms host for a WPF element; Child is assigned through
            // dynamic binding from the field.
            System.Windows.Forms.Integration.ElementHost eh = new System.Windows.Forms.Integration.ElementHost();
            eh.Child = m_navigationControl;
            eh.BackColor = System.Drawing.SystemColors.Window;
            return eh;
            }

        /// <summary>
        /// A TypeLoadException raised while creating this control is caught in
        /// CreateOrUpdateNavigationControl, which then creates the WinForms control.
        /// </summary>
        private object CreateWpfNavigationControl()
            {
            return new Bentley.EC.Controls.WPF.NavigationControl(m_pageSizeForNavigationControl, this.AllowMultiSelect, m_extendedParameters);
            }

        /// <summary>
        /// Gets the navigation control.
        /// </summary>
        /// <value>The WPF navigation control, or the WinForms one where WPF is not available.</value>
        public dynamic NavigationTreeControl
            {
            get
                {
                // The first read creates the control through
                // CreateOrUpdateNavigationControl(false), which runs Activate and Refresh, so this
                // getter can do a full load.
                if (null == m_navigationControl)
                    {
                    CreateOrUpdateNavigationControl(false);
                    }
                return m_navigationControl;
                }
            }

        /// <summary>
        /// Gets the selected display items.
        /// </summary>
        public IEnumerable<AUIDisplayItem> SelectedDisplayItems
            {
            get
                {
                // Before the control exists this returns null rather than an empty sequence.
                if (null != m_navigationControl)
                    {
                    return m_navigationControl.SelectedDisplayItems;
                    }
                return null;
                }
            }

        /// <summary>
        /// Gets the EC session.
        /// </summary>
        public ECSession Session
            {
            get
                {
                return m_session;
                }
            }

        /// <summary>
        /// Gets the repository connection.
        /// </summary>
        public RepositoryConnection Connection
            {
            get
                {
                return m_connection;
                }
            }

        /// <summary>
        /// Gets the repository identifier.
        /// </summary>
        public RepositoryIdentifier RepositoryIdentifier
            {
            get
                {
                return m_repositoryIdentifier;
                }
            }

        /// <summary>
        /// Gets the connection information.
        /// </summary>
        public ConnectionInfo ConnectionInfo
            {
            get
                {
                return m_connectionInfo;
                }
            }

        /// <summary>
        /// Gets the tree parameters.
        /// </summary>
        public Dictionary<string, string> TreeParameters
            {
            get
                {
                // Never returns null: the dictionary is created on first read.
                if (null == m_treeParameters)
                    {
                    m_treeParameters = new Dictionary<string, string>();
                    }
                return m_treeParameters;
                }
            }

        /// <summary>
        /// Gets or sets the presentation options.
        /// </summary>
        public ECInstanceList PresentationOptions
            {
            get
                {
                return m_presentationOptions;
                }
            set
                {
                // The setter reloads at once; Refresh copies every instance into
                // ExtendedParameters keyed by its class name.
                m_presentationOptions = value;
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
                // Pushed to an existing control now; CreateOrUpdateNavigationControl applies it to
                // a control created later.
                m_eventHub = value;
                if (null != m_navigationControl)
                    {
                    m_navigationControl.EventHub = m_eventHub;
                    }
                }
            }

        /// <summary>
        /// Gets the extended parameters.
        /// </summary>
        public IExtendedParameters ExtendedParameters
            {
            get
                {
                // Never returns null: an empty parameter set is created on first read and kept.
                if (null == m_extendedParameters)
                    {
                    m_extendedParameters = Bentley.Collections.ExtendedParameters.Create();
                    }
                return m_extendedParameters;
                }
            }

        /// <summary>
        /// Gets or sets the tree identifier.
        /// </summary>
        /// <value>The tree identifier.</value>
        public virtual string TreeId { get; set; }

        /// <summary>
        /// Gets or sets the tree name.
        /// </summary>
        public virtual string TreeName
            {
            get {return m_treeName;}
            set
                {
                // The new name also becomes the control's DisplayLabel, and TreeNameChanged fires
                // even when the value is unchanged.
                m_treeName = value;

                if (null != m_navigationControl)
                    {
                    m_navigationControl.DisplayLabel = m_treeName;
                    }

                if (null != TreeNameChanged)
                    {
                    TreeNameChanged(this, EventArgs.Empty);
                    }
                }
            }

        /// <summary>
        /// Gets or sets the tool tip.
        /// </summary>
        public virtual string ToolTip { get; set; }

        /// <summary>
        /// Gets the search classes.
        /// </summary>
        public virtual IEnumerable<IECClass> SearchClasses
            {
            // The base tree supplies no classes; the value is passed to each FullSearchBar
            // created.
            get { return null; }
            }

        /// <summary>
        /// Gets a value indicating whether this instance is name editable.
        /// </summary>
        public virtual bool IsNameEditable
            {
            get { return true; }
            }

        /// <summary>
        /// Gets a value indicating whether this instance is active.
        /// </summary>
        public bool IsActive
            {
            get
                {
                // Active means visible, so the pre- and post-refresh events in Refresh fire only
                // while the control is shown.
                return this.Visible;
                }
            }

        /// <summary>
        /// Gets or sets a value indicating whether tree definition control is visible to the user.
        /// </summary>
        public bool IsTreeVisible
            {
            get
                {
                // Key example: TreeId "t1" gives "t1_Visible". Because TreeId is a new GUID per
                // construction, a stored value is found again only if TreeId is set to the same
                // string.
                string key = TreeId + "_" + UserSettingsVisibleKey;
                if (ECBrowserUserSettingsManager.IsEnabled) 
                    {
                    if (ECBrowserUserSettingsManager.IsSettingDefined(key))
                        {
                        // The getter writes the stored value into m_isTreeVisible and falls back
                        // to the field when the setting cannot be read as a bool.
                        m_isTreeVisible = ECBrowserUserSettingsManager.GetSettingBoolValue(key, m_isTreeVisible);
                        }
                    }
                
                return m_isTreeVisible;
                }
            set
                {
                // The comparison is against the field, not the getter, so no stored setting is
                // read here.
                if (value == m_isTreeVisible)
                    {
                    return;
                    }
                m_isTreeVisible = value;
                // Changing Visible raises VisibleChanged, so the debounce timer runs and a newly
                // shown tree may be built or refreshed.
                this.Visible = m_isTreeVisible;

                if (null != TreeVisibleChanged)
                    {
                    TreeVisibleChanged(this, EventArgs.Empty);
                    }
                }
            }

        /// <summary>
        /// Gets a value indicating whether this tree definition is default tree definition.
        /// </summary>
        public virtual bool IsDefaultTreeDefinition
            {
            get { return false; }
            }

        /// <summary>
        /// Gets or sets a value indicating whether search is supported.
        /// </summary>
        public virtual bool IsSearchSupported
            {
            get
                {
                return this.m_isSearchSupported;
                }
            set
                {
                // Unchanged values return early. Before the first layout only the flag is stored,
                // and the first visible tick adds the bar from it.
                if (value == this.m_isSearchSupported)
                    {
                    return;
                    }
                this.m_isSearchSupported = value;
                if (!this.m_initialized)
                    {
                    return;
                    }

                if (value)
                    {
                    // After the layout exists, turning search on creates a new bar on the current
                    // connection and adds it to this control.
                    m_fullSearchBar = new FullSearchBar(Connection, true, this.SearchClasses, this.ExtendedParameters);
                    m_fullSearchBar.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
                    this.Controls.Add(m_fullSearchBar);
                    }
                else
                    {
                    // Turning search off removes and disposes the bar and clears the field, so
                    // SetConnection no longer updates it.
                    this.Controls.Remove(m_fullSearchBar);
                    m_fullSearchBar.Dispose();
                    m_fullSearchBar = null;
                    }
                }
            }

        /// <summary>
        /// Gets or sets a value indicating whether tool bar is visible.
        /// </summary>
        public virtual bool IsToolBarVisible
            {
            get
                {
                return this.m_isToolBarVisible;
                }
            set
                {
                // As with search, before the first layout only the flag changes.
                if (value == this.m_isToolBarVisible)
                    {
                    return;
                    }
                this.m_isToolBarVisible = value;
                if (!this.m_initialized)
                    {
                    return;
                    }

                if (value)
                    {
                    // After layout, showing the toolbar fetches fresh strips for this TreeId into
                    // the existing container.
                    this.m_toolStrips = ECToolBarHelper.GetToolStrips(this.Session, this.ExtendedParameters, new EventHandler(this.OnToolBarButtonClick), null, this.TreeId);
                    if (null != this.m_toolStrips)
                        {
                        ECToolBarHelper.AddToolStrips(this.m_toolStripContainer, this.m_toolStrips, null, null, ToolStripGripStyle.Hidden);
                        }
                    }
                else if (null != this.m_toolStrips)
                    {
                    // Each strip is removed from the container and disposed, and the array is
                    // cleared so a later show fetches new strips.
                    foreach (System.Windows.Forms.ToolStrip toolStrip in this.m_toolStrips)
                        {
                        m_toolStripContainer.Controls.Remove(toolStrip);
                        toolStrip.Dispose();
                        }
                    this.m_toolStrips = null;
                    }
                }
            }

        /// <summary>
        /// Gets a value indicating whether the repository connection is null or closed.
        /// </summary>
        public bool IsConnectionNullOrClosed
            {
            get
                {
                // No connection counts as closed.
                if (null == this.Connection)
                    {
                    return true;
                    }
                RepositoryConnectionService repositoryConnectionService = RepositoryConnectionServiceFactory.GetService();
                ConnectionState repositoryConnectionState = repositoryConnectionService.GetState(Connection, null);

                // Every state other than Open counts as closed, so a connection that is not yet
                // open is treated like a closed one.
                if (ConnectionState.Open != repositoryConnectionState)
                    {
                    return true;
                    }
                return false;
                }
            }

        /// <summary>
        /// Gets or sets a value indicating whether control allows multi select.
        /// </summary>
        public bool AllowMultiSelect
            {
            get
                {
                return this.m_allowMultiSelect;
                }
            set
                {
                // AllowMultiSelect, AllowDrag and HideRootNodes share one pattern: the field is
                // stored and pushed to an existing control, and a control created later picks it
                // up from the constructor or from CreateOrUpdateNavigationControl.
                this.m_allowMultiSelect = value;
                if (null != m_navigationControl)
                    {
                    m_navigationControl.AllowMultiSelect = this.m_allowMultiSelect;
                    }
                }
            }

        /// <summary>
        /// Gets or sets a value indicating whether control allows drag.
        /// </summary>
        public bool AllowDrag
            {
            get
                {
                return this.m_allowDrag;
                }
            set
                {
                this.m_allowDrag = value;
                if (null != m_navigationControl)
                    {
                    m_navigationControl.AllowDrag = this.m_allowDrag;
                    }
                }
            }

        /// <summary>
        /// Gets or sets a value indicating whether to close the connection when the control is disposed.
        /// </summary>
        public bool CloseConnectionOnDispose { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to stop linking events between content controls.
        /// </summary>
        public bool DoNotHandleEventsBetweenContentControls { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether root nodes are hidden.
        /// </summary>
        public bool HideRootNodes
            {
            get { return m_hideRootNodes; }
            set
                {
                m_hideRootNodes = value;
                if (null != m_navigationControl)
                    {
                    m_navigationControl.HideRootNodes = m_hideRootNodes;
                    }
                }
            }

        /// <summary>
        /// Gets or sets a value indicating whether tree definition icon is displayed.
        /// </summary>
        public bool DisplayTreeIcon { get; protected set; }

        /// <summary>
        /// Gets or sets a value indicating whether content is out of date.
        /// </summary>
        public bool ContentOutOfDate
            {
            get { return m_contentOutOfDate; }
            set
                {
                // Refresh sets this back to false, which releases the WPF control's held-back
                // updates once the tree has been reloaded.
                m_contentOutOfDate = value;
                // Only the WPF navigation control holds back hierarchy updates.
                if (null != m_navigationControl && !(m_navigationControl is Control))
                    {
                    m_navigationControl.SuppressHierarchyUpdate = m_contentOutOfDate;
                    }
                }
            }

        /// <summary>
        /// Gets or sets the order identifier.
        /// </summary>
        public virtual int OrderId { get; set; }

        /// <summary>
        /// Gets or sets the synchronize selection.
        /// </summary>
        public bool SynchronizeSelection { get; set; }

#region Methods
        /// <summary>
        /// Sets the connection.
        /// </summary>
        /// <param name="connection">Repository connection.</param>
        protected void SetConnection(RepositoryConnection connection)
            {
            // Swaps the tree onto another connection or onto none. The old one is closed only when
            // it differs, its policy marks Openable as supported and it is Open. Then the
            // identifier, connection filter, search bar and navigation control are brought in line
            // with the new connection.
            RepositoryConnection oldConnection = m_connection;
            m_connection = connection;
            // Cleared first; it is filled again from a non-null connection, and with null it stays
            // null while m_repositoryIdentifier keeps its old value.
            m_connectionInfo = null;

            if (null != m_fullSearchBar)
                {
                m_fullSearchBar.Connection = connection;
                }

            // Setting the same connection again never closes it, and a first connection has
            // nothing to close.
            if (!object.ReferenceEquals(oldConnection, connection) && null != oldConnection)
                {
                RepositoryConnectionService repositoryConnectionService = RepositoryConnectionServiceFactory.GetService();
                ConnectionState repositoryConnectionState = repositoryConnectionService.GetState(oldConnection, null);

                // Close connection source if it is ready to close.
                RepositoryConnectionServicePolicy policy = repositoryConnectionService.GetRepositoryPolicy(oldConnection.RepositoryIdentifier, null);
                if (null != policy.Openable && policy.Openable.Supported && ConnectionState.Open == repositoryConnectionState)
                    {
                    repositoryConnectionService.Close(oldConnection, null);
                    }
                }

            if (null != connection)
                {
                // The identifier and info are taken from the new connection, so the values given
                // to the identifier-based constructor are replaced.
                m_repositoryIdentifier = connection.RepositoryIdentifier;
                m_connectionInfo = this.Connection.ConnectionInfo;

                RepositoryConnectionFilter connectionFilter = new RepositoryConnectionFilter(true, connection);
                // The filter in ExtendedParameters ties later queries and commands made through
                // these parameters to this connection.
                NamedValueAccessor<RepositoryConnectionFilter, RepositoryConnectionFilter>.SetIn(ExtendedParameters, connectionFilter);
                }

            if (null != m_navigationControl)
                {
                // The selection is cleared before the switch so no node from the old connection
                // stays selected. The WinForms navigation control takes the connection too.
                if (m_navigationControl is Control)
                    m_navigationControl.SelectNode(null, null);
                else
                    m_navigationControl.SelectNode(null);
                // Search nodes are moved over only when there is both an old and a new connection.
                if ((null != oldConnection) && (null != connection))
                    {
                    m_navigationControl.ResetConnectionForSearchNodes(oldConnection, connection);
                    }

                // Skipped while CreateOrUpdateNavigationControl runs Activate, since that method
                // continues with the same steps itself. Otherwise the control is updated without
                // calling Activate again.
                if (!m_suppressCreateOrUpdateNavigationControlCalls)
                    {
                    this.CreateOrUpdateNavigationControl(true);
                    }
                }
            }
#endregion

#region Save/Get Settings
        /// <summary>
        /// Gets the user settings ECInstance (of type TreeDefinitionUserSettings).
        /// May be null or contain null values. These should be preserved.
        /// </summary>
        public virtual IECInstance UserSettings
            {
            // A new one-class schema and instance are built on every read, so edits to a returned
            // instance do nothing until passed to ApplyUserSettings.
            get
                {
                IECSchema schema = new Bentley.ECObjects.Schema.ECSchema(UserSettingsSchemaName, 1, 0, UserSettingsSchemaPrefix);
                IECClass userSettingsClass = new ECClass(UserSettingsClassName);
                IECProperty visibleProperty = new ECProperty(UserSettingsVisibleKey, Bentley.ECObjects.ECObjects.BooleanType);
                userSettingsClass.Add(visibleProperty);
                schema.AddClass(userSettingsClass);

                // A lower OrderId gives a higher priority: OrderId 1000 gives 9000, and OrderId 10
                // gives 9990.
                int priority = 10000 - this.OrderId;
                ECPropertyPane.SetPriority(visibleProperty, priority);

                // Each tree gets its own category named by TreeName, so one settings pane can list
                // the Visible flag of several trees.
                IECInstance categoryInstance = ECPropertyPane.CreateCategory(this.TreeName, this.TreeName, "", priority, true);

                ECPropertyPane.SetCategory(visibleProperty, categoryInstance);
                ECPropertyPane.SetBooleanDisplayStrings(visibleProperty, LocalizedStrings.TreeDefinition_Yes, LocalizedStrings.TreeDefinition_No);
                visibleProperty.DisplayLabel = LocalizedStrings.TreeDefinition_Visible;

                IECInstance userSettings = userSettingsClass.CreateInstance();
                // The current visibility is read through IsTreeVisible, which first checks the
                // stored user setting.
                userSettings[UserSettingsVisibleKey].NativeValue = IsTreeVisible;

                return userSettings;
                }
            }

        /// <summary>
        /// Applies the user settings.
        /// </summary>
        /// <param name="settings">Settings.</param>
        public virtual void ApplyUserSettings(IECInstance settings)
            {
            // An instance of any other class is ignored without changes.
            if (settings.ClassDefinition.Name != UserSettingsClassName)
                {
                return;
                }

            // A null Visible value counts as visible, so an empty setting never hides a tree.
            bool isVisible = settings[UserSettingsVisibleKey].IsNull || (bool)settings[UserSettingsVisibleKey].NativeValue;

            if (ECBrowserUserSettingsManager.IsEnabled)
                {
                string key = TreeId + "_" + UserSettingsVisibleKey;
                // Stored as "True" or "False" under the same key the IsTreeVisible getter reads.
                ECBrowserUserSettingsManager.SetSettingValue(key, isVisible.ToString());
                }

            // The setter compares with the field, so an equal value neither changes Visible nor
            // raises TreeVisibleChanged.
            this.IsTreeVisible = isVisible;
            }

        /// <summary>
        /// Gets an Instance to save so that the data can be saved and used by other sessions or programs.
        /// </summary>
        /// <param name="connection">Repository connection.</param>
        /// <returns>An instance to save</returns>
        public virtual IECInstance GetInstanceToSave(RepositoryConnection connection)
            {
            // The class is looked up in the repository's local tree supplier schema under the name
            // "TreeDefinition", the value of DragAndDropArgsTreeDefinitionKey.
            IECClass classToUse = TreeDefinitionHelper.GetClassFromSchemaInRepository(connection, TreeSupplierSchemaHelper.LocalSchema, TreeDefinition.DragAndDropArgsTreeDefinitionKey);
            IECInstance instanceToReturn = classToUse.CreateInstance();
            // The concrete subclass's full type name is saved, not the abstract base.
            instanceToReturn["TreeType"].StringValue = this.GetType().FullName;
            instanceToReturn["TreeID"].StringValue = this.TreeId;
            instanceToReturn["Label"].StringValue = this.TreeName;
            instanceToReturn["IsDefault"].NativeValue = this.IsDefaultTreeDefinition;

            instanceToReturn["RepositoryIdentifier_Location"].StringValue = m_repositoryIdentifier.Location;
            instanceToReturn["RepositoryIdentifier_Description"].StringValue = m_repositoryIdentifier.Description;
            instanceToReturn["RepositoryIdentifier_DisplayLabel"].StringValue = m_repositoryIdentifier.DisplayLabel;
            instanceToReturn["RepositoryIdentifier_ECPluginID"].StringValue = m_repositoryIdentifier.ECPluginID;
            instanceToReturn["RepositoryIdentifier_ImageMoniker"].StringValue = m_repositoryIdentifier.ImageMoniker;
            // ConnectionInfo is saved as an XML string, or as an empty string when there is none.
            instanceToReturn["ConnectionInfo"].StringValue = TreeDefinition.GetConnectionInfoString(this.ConnectionInfo);

            instanceToReturn["OrderId"].IntValue = this.OrderId;
            instanceToReturn["IsVisible"].NativeValue = this.IsTreeVisible;

            // Parameters are written as indexed struct-array entries in dictionary enumeration
            // order. For example {"a":"1","b":"2"} gives Parameters[0].Key "a",
            // Parameters[0].Value "1", Parameters[1].Key "b" and Parameters[1].Value "2".
            int count = 0;
            foreach (KeyValuePair<string, string> parameter in TreeParameters)
                {
                // Invariant culture keeps the index digits the same under every UI culture.
                string parameterName = "Parameters[" + count.ToString(CultureInfo.InvariantCulture) + "].";
                instanceToReturn[parameterName + "Key"].StringValue = parameter.Key;
                instanceToReturn[parameterName + "Value"].StringValue = parameter.Value;
                count++;
                }

            return instanceToReturn;
            }

        /// <summary>
        /// Turns connection info into XML text for saving; null gives an empty string.
        /// </summary>
        static private string GetConnectionInfoString(ConnectionInfo connectionInfo)
            {
            if (null == connectionInfo)
                {
                return "";
                }

            XmlSerializer serializer = SerializerHelper.GetSerializerByType(typeof(ConnectionInfo));
            using (MemoryStream stream = new MemoryStream())
                {
                // Encoding.UTF8 makes the writer emit a UTF-8 byte-order mark before the XML.
                using (XmlTextWriter nonEmittingStreamWriter = new XmlTextWriter(stream, Encoding.UTF8))
                    {
                    serializer.Serialize(nonEmittingStreamWriter, connectionInfo);
                    UTF8Encoding encoding = new UTF8Encoding();
                    string infoString = encoding.GetString(((MemoryStream)nonEmittingStreamWriter.BaseStream).ToArray());
                    // The byte-order mark decodes to the character U+FEFF at index 0, so
                    // Substring(1) leaves the XML text alone.
                    return infoString.Substring(1);
                    }
                }
            }
#endregion
        /// <summary>
        /// Edits the connection.
        /// </summary>
        public virtual void EditConnection()
            {
            // With no connection there is nothing to edit, so the subclass's Activate is run
            // instead.
            if (null == this.Connection)
                {
                this.Activate();
                return;
                }

            // The open dialog gets a new parameter set created from the tree's, rather than the
            // tree's own object.
            IExtendedParameters parameters = Bentley.Collections.ExtendedParameters.Create(this.ExtendedParameters);
            OpenRepositoryControl rcc = new OpenRepositoryControl(parameters);
            rcc.Session = this.Session;
            RepositoryConnection repositoryConnection = null;
            try
                {
                // The repository is reopened with the current plugin, location and connection
                // info, so the user can change connection details for the same repository.
                repositoryConnection = rcc.Open(this.RepositoryIdentifier.ECPluginID, false, this.RepositoryIdentifier.Location, this.Connection.ConnectionInfo, false, true);
                }
            catch (Exception exception)
                {
                // A failed open is reported through ErrorOccurred, and the current connection
                // stays in place.
                this.FireErrorEvent(LocalizedStrings.CustomTreeSupplier_CouldNotConnectToRepository + exception.Message);
                }

            if (null != repositoryConnection)
                {
                // SetConnection closes the previous connection if its policy allows and updates
                // the tree.
                SetConnection(repositoryConnection);
                }
            }

        /// <summary>
        /// Gets the tree image.
        /// </summary>
        /// <returns>Image.</returns>
        public virtual System.Drawing.Image GetTreeImage()
            {
            System.Drawing.Image treeImage = null;
            string moniker = null;
            // With no identifier or an empty moniker, no image is requested and the fallback below
            // is used.
            if (null != m_repositoryIdentifier)
                {
                moniker = m_repositoryIdentifier.ImageMoniker;
                }
            if (null != moniker && moniker.Length > 0)
                {
                ImageKey delayedImageKey = new ImageKey(moniker, new System.Drawing.Size(16, 16));
                if (null != delayedImageKey)
                    {
                    // The image is fetched at 16x16 through the image service for the current
                    // connection.
                    ECImage image = ImageServiceFactory.GetService().GetImage(this.Connection, delayedImageKey);
                    if (null != image)
                        {
                        treeImage = image.Image;
                        }
                    }
                }

            if (treeImage == null)
                {
                // Whenever no image was found, the built-in question-mark resource is returned, so
                // the result is never null.
                treeImage = Bentley.EC.Controls.Resource.Question;
                }

            return treeImage;
            }

        /// <summary>
        /// Builds a window-colored panel that fills its parent and shows the localized loading text
        /// centered; Refresh lays it over the tree and then disposes it.
        /// </summary>
        private static System.Windows.Forms.Panel GetLoadingPanel()
            {
            System.Windows.Forms.Label loadingLabel = new System.Windows.Forms.Label();
            loadingLabel.Text = LocalizedStrings.Loading;
            loadingLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            loadingLabel.Dock = System.Windows.Forms.DockStyle.Fill;

            System.Windows.Forms.Panel loadingPanel = new System.Windows.Forms.Panel()
            {
                Dock = System.Windows.Forms.DockStyle.Fill,
                BackColor = System.Drawing.SystemColors.Window,
                Controls = { loadingLabel },
            };

            return loadingPanel;
            }

        /// <summary>
        /// Refreshes the presentation and content.
        /// </summary>
        public override void Refresh()
            {
            // The cursor in effect is saved so every exit path below can restore it.
            System.Windows.Forms.Cursor current = System.Windows.Forms.Cursor.Current;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            SuspendLayout();

            // Before the first layout there is no tree panel, so the overlay goes onto this
            // control.
            if (m_treePanel == null )
            {
                m_treePanel = this;
            }
            System.Windows.Forms.Panel loadingPanel = GetLoadingPanel();
            m_treePanel.Controls.Add(loadingPanel);
            // BringToFront puts the overlay above the tree, which was added to the panel earlier.
            loadingPanel.BringToFront();

            // Resuming layout and calling base.Refresh, which repaints at once, makes the overlay
            // visible before the possibly long reload below.
            ResumeLayout(true);

            base.Refresh();

            try
            {
            if (null != m_presentationOptions)
                {
                // Options are copied into ExtendedParameters keyed by class name; two instances of
                // one class leave only the later one.
                foreach (IECInstance instance in m_presentationOptions)
                    {
                    string className = instance.ClassDefinition.Name;
                    ExtendedParameters[className] = instance;
                    }
                }

            if (null != m_navigationControl)
                {
                // Pre- and post-refresh events fire only when a control exists and the tree is
                // visible.
                if (null != OnTreeDefinitionPreRefresh && IsActive)
                    {
                    OnTreeDefinitionPreRefresh(this);
                    }

                // The control's own events are silenced during the reload, and the earlier setting
                // is restored in finally even when the reload throws.
                bool suppressEvents = m_navigationControl.SuppressEventsFire;
                m_navigationControl.SuppressEventsFire = true;
                try
                    {
                    m_navigationControl.Refresh(true);
                    }
                finally
                    {
                    m_navigationControl.SuppressEventsFire = suppressEvents;
                    }

                if (null != OnTreeDefinitionRefresh && IsActive)
                    {
                    OnTreeDefinitionRefresh(this);
                    }
                }
            // Reached only when nothing above threw, so a failed refresh leaves the tree marked
            // out of date.
            ContentOutOfDate = false;
            }
            catch (Exception exception)
                {
                // The cursor is restored before the message box so the user does not see a wait
                // cursor over the error.
                System.Windows.Forms.Cursor.Current = current;
                RightToLeftAwareMessageBox.Show(LocalizedStrings.ECBrowser_UnexpectedError + "\n" + exception.Message, LocalizedStrings.Message_Type_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // After an unexpected error an open connection is closed; on the next visible tick
                // IsConnectionNullOrClosed then leads to create/update and Activate.
                if (!this.IsConnectionNullOrClosed)
                    {
                    RepositoryConnectionServiceFactory.GetService().Close(this.Connection, null);
                    }
                }
            finally
                {
                // The overlay is always removed and disposed, whether the refresh succeeded or
                // failed.
                m_treePanel.Controls.Remove(loadingPanel);
                loadingPanel.Dispose();
                System.Windows.Forms.Cursor.Current = current;
                }
            }

        /// <summary>
        /// Creates the navigation control once, then runs the subclass's Activate unless told to
        /// skip it. If a connection is open afterwards, it pushes this tree's settings to the
        /// control, reloads it and, when asked, copies the shared selection.
        /// </summary>
        private void CreateOrUpdateNavigationControl(bool skipActivation)
            {
            // Creation happens only once; later calls reuse the control and just reconfigure and
            // reload it.
            if (null == m_navigationControl)
                {
                try
                    {
                    m_navigationControl = CreateWpfNavigationControl();
                    }
                catch (TypeLoadException)
                    {
                    // No WPF (Mono): the WinForms navigation control shows the tree.
                    m_navigationControl = new NavigationControl(m_pageSizeForNavigationControl, this.AllowMultiSelect, m_extendedParameters);
                    }
                m_navigationControl.AllowDrag = AllowDrag;
                m_navigationControl.DisplayLabel = this.TreeName;
                // These values are set only when the control is created; later changes go through
                // the matching property setters.
                m_navigationControl.RepopulateTreeNodes = false;
                m_navigationControl.SynchronizeSelection = SynchronizeSelection;
                }

            try
                {
                // Set while Activate runs so that SetConnection called from it does not re-enter
                // this method.
                this.m_suppressCreateOrUpdateNavigationControlCalls = true;
                if (!skipActivation)
                    {
                    Activate();
                    }
                // Without an open connection after activation there is nothing to load; the return
                // still runs the finally block below.
                if (IsConnectionNullOrClosed)
                    {
                    return;
                    }
                }
            catch (Exception exception)
                {
                string message = string.Format(LocalizedStrings.FailedToDisplayTree, this.TreeName);
                message = message + "\n" + exception.Message;
                this.FireErrorEvent(message);
                }
            finally
                {
                m_suppressCreateOrUpdateNavigationControlCalls = false;
                }

            if (null != this.Connection)
                {
                // The filter is refreshed here because Activate may have replaced the connection.
                RepositoryConnectionFilter connectionFilter = new RepositoryConnectionFilter(true, this.Connection);
                NamedValueAccessor<RepositoryConnectionFilter, RepositoryConnectionFilter>.SetIn(ExtendedParameters, connectionFilter);
                }

            // SuppressRefreshCalls is held true while the event hub, root-node flag and session
            // are assigned, and cleared before the single Refresh below.
            m_navigationControl.SuppressRefreshCalls = true;
            if (null != m_eventHub)
                {
                m_navigationControl.EventHub = m_eventHub;
                }

            m_navigationControl.HideRootNodes = m_hideRootNodes;
            m_navigationControl.Session = this.Session;
            m_navigationControl.SuppressRefreshCalls = false;

            Refresh();

            // With selection sync on, the shared selection goes into the tree as the main
            // selection and the shared sub-selection as the secondary one, both found by the event
            // hub.
            if (SynchronizeSelection)
                {
                SelectionInfo selection = SelectionManager.Instance().GetSelection(m_eventHub);
                if (null != selection)
                    m_navigationControl.UpdateTreeSelection(selection.SelectionControl.SelectedDisplayItems, true, false);
                SelectionInfo subSelection = SelectionManager.Instance().GetSubSelection(m_eventHub);
                if (null != subSelection)
                    m_navigationControl.UpdateTreeSelection(subSelection.SelectionControl.SelectedDisplayItems, false, true);
                }
            }

#region Events
        /// <summary>
        /// Fires the error event.
        /// </summary>
        /// <param name="errorMessage">Error message</param>
        public void FireErrorEvent(string errorMessage)
            {
            // With no subscribers the message is dropped.
            if (null != ErrorOccurred)
                {
                ErrorOccurred(this, errorMessage);
                }
            }

        /// <summary>
        /// Handles the ECSettingsTrackingDictionaryChanged event.
        /// </summary>
        protected virtual void ConfigurationChanged(object sender, EventArgs e)
            {
            // Subclasses can override this to react to a settings change without a full reload.
            this.Refresh();
            }
#endregion

#region IEventHookHandler Members

        /// <summary>
        /// Gets all the application types that this hook handler handles events for.
        /// </summary>
        /// <returns>
        /// The application types that were registered by the plugin.
        /// </returns>
        public virtual string[] ApplicationTypes
            {
            get
                {
                // Built once and shared by every instance: only tree events are handled through
                // EventCallback.
                if (null == m_appTypes)
                    {
                    m_appTypes = new string[] { TreeEvent.APPLICATION };
                    }
                return m_appTypes;
                }
            }

        /// <summary>
        /// Called when an <see cref="T:Bentley.ECSystem.Extensibility.ECEvent"/> of an
        ///             application type that this hook handler registered for occurs and the
        ///             event is in range of this hook handler.
        /// </summary>
        /// <param name="application">
        /// The application type of the event.
        /// </param>
        /// <param name="hookCode">
        /// The plugin defined code that identifies the nature of the event.
        /// </param>
        /// <param name="args">
        /// The arguments for the event.
        /// </param>
        /// <param name="returnCode">
        /// The return code.
        /// </param>
        /// <returns>
        /// true if this hook handler handled the event; false otherwise.
        /// </returns>
        public virtual bool EventCallback(string application, int hookCode, object args, ref int returnCode)
            {
            // Handles tree events only for this tree's connection and returns true when it acted.
            // Insert events with no new node, unknown hook codes and other connections return
            // false.
            if (application == TreeEvent.APPLICATION)
                {
                TreeEvent treeEventArgs = (TreeEvent)args;
                // Several trees can be registered at once, so events for another connection are
                // left to the other handlers.
                if (treeEventArgs.RepositoryConnection != Connection)
                    {
                    return false;
                    }

                if (hookCode == TreeNodeInsertEvent.EVENTCODE)
                    {
                    TreeNodeInsertEvent treeNodeInsertEventArgs = (TreeNodeInsertEvent)args;
                    if (null == treeNodeInsertEventArgs.NewObject)
                        {
                        return false;
                        }
                    // An insert location not listed below inserts nothing but still returns true.
                    switch (treeNodeInsertEventArgs.InsertLocation)
                        {
                        case TreeNodeInsertLocation.AtRootLevelLast:
                            // A tree with no nodes takes the new node as its first root node;
                            // otherwise it goes after the root found by GetLastRootNode.
                            NavNode lastRootNode = GetLastRootNode();
                            if (null == lastRootNode)
                                {
                                m_navigationControl.InsertRootNode((NavNode)treeNodeInsertEventArgs.NewObject, Connection, false);
                                }
                            else
                                {
                                m_navigationControl.InsertAfterNode(lastRootNode, (NavNode)treeNodeInsertEventArgs.NewObject);
                                }
                            break;
                        case TreeNodeInsertLocation.AtChildLevelLast:
                            // The new node is appended as the last child of the event's parent
                            // object.
                            NavNode parentNode = (NavNode)treeNodeInsertEventArgs.ParentObject;
                            m_navigationControl.InsertChildNode(parentNode, (NavNode)treeNodeInsertEventArgs.NewObject, false);
                            break;
                        case TreeNodeInsertLocation.AtChildLevelBeforeAnchor:
                        // Root and child levels are handled alike: the new node goes just before
                        // the anchor, whatever its level.
                        case TreeNodeInsertLocation.AtRootLevelBeforeAnchor:
                            m_navigationControl.InsertBeforeNode((NavNode)treeNodeInsertEventArgs.AnchorObject, (NavNode)treeNodeInsertEventArgs.NewObject);
                            break;
                        }
                    return true;
                    }
                else if (hookCode == TreeNodeDeleteEvent.EVENTCODE)
                    {
                    TreeNodeDeleteEvent treeNodeDeleteEventArgs = (TreeNodeDeleteEvent)args;
                    // Without a named node the currently selected node is removed.
                    if (null == treeNodeDeleteEventArgs.DeletedNode)
                        {
                        m_navigationControl.Remove(m_navigationControl.SelectedNode);
                        return true;
                        }

                    m_navigationControl.Remove((NavNode)treeNodeDeleteEventArgs.DeletedNode);
                    return true;
                    }
                else if (hookCode == TreeRefreshEvent.EVENTCODE)
                    {
                    // A refresh event, including one raised by DelayedEventCallback, reloads the
                    // whole tree.
                    this.Refresh();
                    return true;
                    }
                else if (hookCode == TreeNodeSelectEvent.EVENTCODE)
                    {
                    TreeNodeSelectEvent treeNodeSelectEvent = (TreeNodeSelectEvent)args;
                    NavNode nodeToSelect = (NavNode)treeNodeSelectEvent.NodeToSelect;
                    m_navigationControl.SelectNode(nodeToSelect);
                    return true;
                    }
                }
            return false;
            }

        /// <summary>
        /// Follows GetNextNode from the first node until it yields null, then climbs GetParentNode
        /// from the last node reached to its top ancestor. That ancestor is the root node the new
        /// root is inserted after; an empty tree gives null.
        /// </summary>
        private NavNode GetLastRootNode()
            {
            NavNode root = null;
            NavNode currentNode = m_navigationControl.GetFirstNode();
            while (null != currentNode)
                {
                root = currentNode;
                currentNode = m_navigationControl.GetNextNode(root);
                }

            if (null == root)
                {
                return null;
                }

            NavNode parentNode = m_navigationControl.GetParentNode(root);
            while (null != parentNode)
                {
                root = parentNode;
                parentNode = m_navigationControl.GetParentNode(root);
                }

            return root;
            }
#endregion

#region IDelayedEventHookHandler Members

        /// <summary>
        /// Gets all application types that this hook handler handles delayed events for.
        /// </summary>
        /// <returns>The application types that were registered by the plugin for delayed events</returns>
        public virtual System.Collections.Generic.ICollection<string> DelayedApplicationTypes
            {
            get
                {
                if (null == m_delayedAppTypes)
                    {
                    // Per instance, unlike ApplicationTypes: delayed handling covers repository
                    // events.
                    m_delayedAppTypes = new string[] { RepositoryEvent.APPLICATION };

                    }
                return m_delayedAppTypes;
                }
            }

        /// <summary>
        /// Called when a delayed <see cref="T:Bentley.ECSystem.Extensibility.ECEvent"/>
        ///             of an application type that this hook handler registered for occurs and the
        ///             event is in range of this hook handler.
        /// </summary>
        /// <param name="application">The application type of the event.</param>
        /// <param name="hookCode">The plugin defined code that identifies the nature of the event.</param>
        /// <param name="args">The arguments for the event.</param>
        /// <returns>true if this hook handler handled the event; false otherwise.</returns>
        public virtual bool DelayedEventCallback(string application, int hookCode, object args)
            {
            // Only a post-refresh event for this tree's own connection is handled.
            if (application == RepositoryEvent.APPLICATION && hookCode == RefreshConnectionPostEvent.EVENTCODE)
                {
                RefreshConnectionPostEvent refreshConnectionPostEventArgs = (RefreshConnectionPostEvent)args;
                if (refreshConnectionPostEventArgs.RepositoryConnection != Connection)
                    {
                    return false;
                    }

                // The connection refresh is turned into a tree refresh event, which EventCallback
                // handles by calling Refresh.
                TreeRefreshEvent e = new TreeRefreshEvent(refreshConnectionPostEventArgs.RepositoryConnection);
                e.Trigger(false);
                return true;
                }

            return false;
            }
#endregion

        /// <summary>
        /// Runs a toolbar command for this tree. The command's own arguments are combined with the
        /// tree's parameters, the command is executed, and any new item it reports is passed on to
        /// the navigation control.
        /// </summary>
        internal void OnToolBarButtonClick(object sender, System.EventArgs e)
            {
            // Clicks from items that are not command items are ignored.
            IToolBarCommandItem toolBarCommandItem = sender as IToolBarCommandItem;
            if (toolBarCommandItem == null)
                {
                return;
                }

            AUICommandItem item = toolBarCommandItem.CommandItem;

            // call command executor
            AUICommandExecutor commandExecutor = AUICommandExecutor.GetInstance();
            // The command's own arguments are the base, or an empty set when it has none.
            IExtendedParameters extendedArgs = (null == item.CommandArgs) ? Bentley.Collections.ExtendedParameters.Create() : Bentley.Collections.ExtendedParameters.Create(item.CommandArgs);

            if (null != this.ExtendedParameters)
                {
                // The tree's parameters are copied over them, so on a key clash the tree's value
                // wins.
                foreach (KeyValuePair<string, object> pair in this.ExtendedParameters)
                    {
                    extendedArgs[pair.Key] = pair.Value;
                    }
                }

            try
                {
                // With a connection the command runs against it; otherwise it runs without one.
                if (null != this.Connection)
                    {
                    commandExecutor.ExecuteCommand(this.Connection, item.CommandId, extendedArgs);
                    }
                else
                    {
                    commandExecutor.ExecuteCommand(item.CommandId, extendedArgs);
                    }

                NewItemActionAccessor newItemAction;
                // A command that created an item leaves a NewItemActionAccessor in the argument
                // set, and the navigation control is told about it.
                if (NamedValueAccessor<NewItemActionAccessor, NewItemActionAccessor>.TryGetFrom(extendedArgs, out newItemAction))
                    {
                    m_navigationControl.OnNewItemCreate(newItemAction);
                    }
                }
            catch (Exception exception)
                {
                string errorMsg = exception.Message;
                // Inner exception messages are appended so the message box shows the whole cause
                // chain.
                Bentley.Exceptions.ExceptionPolicyConfiguration.AppendInnerExceptionMessage(ref errorMsg, exception);
                string message = string.Format(CultureInfo.CurrentCulture, Bentley.EC.Controls.LocalizedStrings.NewSearchFailed, errorMsg);
                RightToLeftAwareMessageBox.Show(message, LocalizedStrings.Message_Type_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

        }
    }
