using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Bentley.Collections;
using Bentley.EC.AbstractUI;
using Bentley.EC.Controls.WPF;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Presentation;
using Bentley.EC.Presentation.Navigation;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.ECObjects.XML;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// This is a composite ECPropertyPane Control consisting of 
    /// 1) ECPropertyPaneControl
    /// 2) NavigationControl
    /// This also handles event subscriptions to PropertyPane and Selection TreeEvents.
    /// When a Selection event is published, it updates both the controls.
    /// </summary>
    public class ECPropertyPanel : Bentley.UI.Vendor.Wpf.App.WpfHostControl, IEventHookHandler, IDelayedEventHookHandler, IPriority
        {
        #region fields

        private ECSession                                     m_session;
        private object                                        m_eventHub;
        private RepositoryConnection                          m_connection;
        private ContentControl                                m_propertyControl;
        private WPF.NavigationControl                             m_navigationControl;
        private System.Windows.Forms.Integration.ElementHost  m_navigationControlElementHost;
        private string[]                                      m_applTypes;
        private ICollection<string>                           m_delayedApplTypes;
        private System.Windows.Forms.SplitContainer           m_splitContainer;
        private string                                        m_displayLabel = LocalizedStrings.Label_Properties;
        private ECPropertyPanelComponentsVisibility           m_componentsVisibility;
        private const string                                  SELECTION_PROVIDER_FILTER = "Bentley.RuleDrivenSelectionECPlugin";
        private const string                                  EVENT_HUB_EXTENDED_PARAMETER = "EventHub";
        private const int                                     DefaultPageSizeForNavigationControl = 50;
        /// <summary>
        /// Identifier of the sub-selection provider used by the selection tree.
        /// </summary>
        public const string                                   SUB_SELECTION_PROVIDER_ID = "SelectionTree";
        private bool                                          m_readOnly;
        private bool                                          m_disableExportFunctionality;
        private bool                                          m_disablePropertiesSorting = true;
        private bool                                          m_navigationMultiSelect;
        private bool                                          m_disableNavigationContextMenus;
        private bool                                          m_persistenceChangeSetBaselineEnabled;
        private const string                                  INSTANCE_CHANGE_EVENT_LISTENER_ID = "ECPropertyPanelListener";
        private Bentley.ECObjects.UI.ECFilterList             m_propertyPaneFilterList;
        private Bentley.ECObjects.UI.PropertySelectedChangedHandler m_propertySelectedChangedHandler;
        private Bentley.ECObjects.UI.ECMenuProviderList       m_propertyPaneMenuProviderList;
        private Bentley.ECObjects.UI.IECDragDropMonikerProvider m_propertyPaneDragDropMonikerProvider;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructs an ECPropertyPanel by taking an Bentley.ECSystem.Session.ECSession object that this control can use to 
        /// persist stuff through the session. Note that the session is stored, but never explicitly disposed
        /// </summary>
        /// <param name="session"></param>
        /// <param name="eventHub"></param>
        public ECPropertyPanel (ECSession session, object eventHub)
            : this (session, eventHub, true, (Bentley.ECObjects.UI.PropertySelectedChangedHandler)null)
            {
            }

        /// <summary>
        /// Constructs an ECPropertyPanel by taking an Bentley.ECSystem.Session.ECSession object that this control can use to 
        /// persist stuff through the session. Note that the session is stored, but never explicitly disposed
        /// </summary>
        /// <param name="session"></param>
        /// <param name="eventHub"></param>
        /// <param name="navigationMultipleSelect"></param>
        public ECPropertyPanel (ECSession session, object eventHub, bool navigationMultipleSelect, Bentley.ECObjects.UI.PropertySelectedChangedHandler propertySelectedChangedHandler)
            : this (session, eventHub, navigationMultipleSelect, true, propertySelectedChangedHandler)
            {
            }

        /// <summary>
        /// Constructs an ECPropertyPanel by taking an Bentley.ECSystem.Session.ECSession object that this control can use to 
        /// persist stuff through the session. Note that the session is stored, but never explicitly disposed
        /// </summary>
        /// <param name="session"></param>
        /// <param name="eventHub"></param>
        /// <param name="navigationMultipleSelect"></param>
        public ECPropertyPanel (ECSession session, object eventHub, bool navigationMultipleSelect, bool persistenceChangeSetBaselineEnabled, Bentley.ECObjects.UI.PropertySelectedChangedHandler propertySelectedChangedHandler)
            {
            m_session = session;
            m_eventHub = eventHub;
            m_navigationMultiSelect = navigationMultipleSelect;
            m_propertySelectedChangedHandler = propertySelectedChangedHandler;
            m_persistenceChangeSetBaselineEnabled = persistenceChangeSetBaselineEnabled;

            // The initial mode comes from the user settings. It is written to the field, not
            // through the setter, so the constructor lays out the controls but does not restore
            // the selection. That is left to the first VisibleChanged.
            m_componentsVisibility = ECPropertyPanelUserSettingsProvider.ActivePanelComponentsSettings;
            UpdateLayout ();
            VisibleChanged += OnVisibleChanged;
            EventHookManager.RegisterEventHook(this);
            EventHookManager.RegisterDelayedEventHook(this);
            ECPropertyPanelUserSettingsProvider.OnPropertyPanelUserSettingsChanged +=
                OnPropertyPanelUserSettingsChanged;
            }

        /// <summary>
        /// The order matters. Controls that the new mode no longer needs are disposed and removed
        /// first. Then the split container is torn down unless the mode is ShowAll. Then any
        /// missing control is created, and finally the result is placed either in a split container
        /// or directly on the panel.
        /// </summary>
        private void UpdateLayout ()
            {
            // first remove controls if already exist
            // dispose all disposable controls
            if ((ECPropertyPanelComponentsVisibility.ShowPropertyPaneOnly == ComponentsVisibility) && (null != m_navigationControl))
                {
                if (null != m_splitContainer)
                    {
                    m_splitContainer.Panel1.Controls.Remove (m_navigationControlElementHost);
                    }

                m_navigationControl.Dispose ();
                m_navigationControl = null;
                m_navigationControlElementHost.Dispose ();
                m_navigationControlElementHost = null;
                }

            if ((ECPropertyPanelComponentsVisibility.ShowPropertyTreeOnly == ComponentsVisibility) && (null != m_propertyControl))
                {
                if (null != m_splitContainer)
                    {
                    m_splitContainer.Panel2.Controls.Remove (m_propertyControl);
                    }

                m_propertyControl.Dispose ();
                m_propertyControl = null;
                }

            // Leaving ShowAll detaches whatever is still inside the split container before
            // disposing it. A control kept by the new mode survives and is re-added directly
            // below.
            if ((ECPropertyPanelComponentsVisibility.ShowAll != ComponentsVisibility) && (null != m_splitContainer))
                {
                if (null != m_navigationControlElementHost)
                    {
                    m_splitContainer.Panel1.Controls.Remove (m_navigationControlElementHost);
                    }

                if (null != m_propertyControl)
                    {
                    m_splitContainer.Panel2.Controls.Remove (m_propertyControl);
                    }

                Controls.Remove (m_splitContainer);
                m_splitContainer.Dispose ();
                m_splitContainer = null;
                }

            if (null == m_propertyControl)
                {
                if ((ECPropertyPanelComponentsVisibility.ShowAll == ComponentsVisibility) ||
                    (ECPropertyPanelComponentsVisibility.ShowPropertyPaneOnly == ComponentsVisibility))
                    {
                    SelectionInfo selection = Bentley.EC.Controls.SelectionManager.Instance().GetSelection(m_eventHub);
                    m_propertyControl =
                       new ContentControl(selection == null ? null : selection.ExtendedParameters);
                    m_propertyControl.PersistenceChangeSetBaselineEnabled = m_persistenceChangeSetBaselineEnabled;
                    m_propertyControl.PanelBorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                    m_propertyControl.Dock = System.Windows.Forms.DockStyle.Fill;
                    m_propertyControl.Session = m_session;
                    m_propertyControl.EventHub = m_eventHub;
                    m_propertyControl.HideRootNodes = true;
                    m_propertyControl.RetainPreviousViewState = true;
                    m_propertyControl.UseEventExtendedParameters = true;
                    m_propertyControl.ListenForDelayedSelectionEvent = true;
                    m_propertyControl.UpdateContentControlAutomatically = true;
                    m_propertyControl.ReadOnly = m_readOnly;
                    m_propertyControl.DisableExportFunctionality = m_disableExportFunctionality;
                    m_propertyControl.DisablePropertiesSorting = m_disablePropertiesSorting;
                    m_propertyControl.FilterList = PropertyPaneFilterList;
                    m_propertyControl.MenuProviderList = PropertyPaneMenuProviderList;
                    m_propertyControl.DragDropMonikerProvider = PropertyPaneDragDropMonikerProvider;
                    m_propertyControl.PreferredDisplayType = "PreferredDisplayType_VerticalLayout";
                    if (null != m_propertySelectedChangedHandler)
                        {
                        // Supplying a property selection handler forces the property pane to
                        // single selection.
                        m_propertyControl.MultiSelect = false;
                        m_propertyControl.PropertySelectedChangedHandler = m_propertySelectedChangedHandler;
                        }
                    }
                }

            if (null == m_navigationControl)
                {
                if ((ECPropertyPanelComponentsVisibility.ShowAll == ComponentsVisibility) ||
                    (ECPropertyPanelComponentsVisibility.ShowPropertyTreeOnly == ComponentsVisibility))
                    {
                    // DefaultPageSizeForNavigationControl sets the tree's page size to 50.
                    m_navigationControl = new WPF.NavigationControl(DefaultPageSizeForNavigationControl, m_navigationMultiSelect);
                    m_navigationControl.DisableContextMenus = m_disableNavigationContextMenus;
                    m_navigationControlElementHost = new System.Windows.Forms.Integration.ElementHost();
                    m_navigationControlElementHost.Dock = DockStyle.Fill;
                    m_navigationControlElementHost.BackColor = System.Drawing.SystemColors.Window;
                    m_navigationControlElementHost.Child = m_navigationControl;

                    // we need to do this before setting session and eventhub
                    m_navigationControl.HideRootNodes = true;
                    m_navigationControl.SynchronizeSelection = true;
                    m_navigationControl.SubSelectionProviderId = SUB_SELECTION_PROVIDER_ID;
                    m_navigationControl.HandleSearchNode = false;
                    m_navigationControl.AllowDrag = false;
                    m_navigationControl.AllowDrop = false;
                    Bentley.ECSystem.ProviderFilter selectionFilter = new ProviderFilter(
                        true,
                        SELECTION_PROVIDER_FILTER);
                    // At first the tree only sees SELECTION_PROVIDER_FILTER.
                    // SetInSelectionProviderFilter later adds the plugin of the selected
                    // connection.
                    NamedValueAccessor<ProviderFilter, ProviderFilter>.SetIn(m_navigationControl.ExtendedParameters, selectionFilter);

                    m_navigationControl.Session = m_session;
                    m_navigationControl.EventHub = m_eventHub;
                    }
                }

            // When both panes are shown and a split container already exists, nothing is re-added,
            // because both controls are already in its panels.
            if ((ECPropertyPanelComponentsVisibility.ShowAll == ComponentsVisibility) && null == m_splitContainer)
                {
                // if we have both the controls - our setters could have already set them up at right locations 
                m_splitContainer = new SplitContainer();
                m_splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
                m_splitContainer.Orientation = Orientation.Horizontal;
                // The tree gets a fifth of the current height. For example, a height of 500 gives
                // 100 for the tree and the rest for the property pane. The height is read at
                // layout time, so it is whatever size the control has then.
                m_splitContainer.SplitterDistance = m_splitContainer.Height / 5;
                m_splitContainer.Panel1.Controls.Add(m_navigationControlElementHost);
                m_splitContainer.Panel2.Controls.Add(m_propertyControl);
                Controls.Add(m_splitContainer);
                }
            else if (ECPropertyPanelComponentsVisibility.ShowPropertyTreeOnly == ComponentsVisibility)
                {
                Controls.Add(m_navigationControlElementHost);
                }
            else if (ECPropertyPanelComponentsVisibility.ShowPropertyPaneOnly == ComponentsVisibility)
                {
                Controls.Add(m_propertyControl);
                }
            }

        private void OnVisibleChanged (object sender, EventArgs e)
            {
            if (!this.Visible)
                {
                return;
                }

            // The handler removes itself the first time the panel becomes visible, so the
            // selection is restored only once. Later show and hide cycles rely on the selection
            // events instead.
            this.VisibleChanged -= OnVisibleChanged;
            RestoreSelection ();
            }


        private void RestoreSelection ()
            {
            SelectionInfo selection = Bentley.EC.Controls.SelectionManager.Instance().GetSelection(m_eventHub);
            // Nothing is restored when there is no selection, no selection control, or a count of
            // zero or less.
            if (null == selection ||
                null == selection.SelectionControl ||
                0 >= selection.SelectionControl.SelectedDisplayItemsCount)
                return;

            // The current SuppressEventsFire values are captured before they are forced to true.
            // The finally block puts them back, so a caller that had already suppressed events
            // keeps that state after the restore.
            bool propertyControlSuspendUpdateState = null != m_navigationControl && m_navigationControl.SuppressEventsFire;
            bool navigationControlSuspendUpdateState = null != m_propertyControl && m_propertyControl.SuppressEventsFire;
            try
                {
                if (null != m_navigationControl)
                    m_navigationControl.SuppressEventsFire = true;
                if (null != m_propertyControl)
                    m_propertyControl.SuppressEventsFire = true;

                // Listening is turned on for the selection's connection, which is recorded as the
                // current one. The previously recorded connection is not switched off here.
                SetInstanceChangeEventOptions(selection.Connection, true);
                m_connection = selection.Connection;

                if (0 < selection.SelectionControl.SelectedDisplayItemsCount && !string.IsNullOrEmpty(selection.DisplayLabel))
                    {
                    // The field is written directly, so DisplayLabelChanged is not raised by a
                    // restore.
                    m_displayLabel = LocalizedStrings.Label_Properties + string.Format(CultureInfo.CurrentCulture, " ({0})", selection.DisplayLabel);
                    }

                SelectionInfo subSelection = Bentley.EC.Controls.SelectionManager.Instance().GetSubSelection(m_eventHub);
                // Without its own selection control, the sub-selection falls back to the main
                // selection. The search for equal nodes below is then skipped.
                if (null == subSelection || null == subSelection.SelectionControl)
                    {
                    // subselection is not provided, use selection instead
                    subSelection = selection;
                    }

                if (null != m_propertyControl)
                    {
                    m_propertyControl.SetBaseNodesAndEventExtendedParameters(subSelection.Connection,
                        subSelection.SelectionControl.SelectedDisplayItems, subSelection.ExtendedParameters);
                    }

                if (null != m_navigationControl)
                    {
                    UpdateSelectionTree(selection.Connection, selection.ExtendedParameters);
                    }

                // select/expand nodes that are equal to subselection
                if (subSelection != selection && null != m_navigationControl)
                    {
                    SelectEqualNavNodes(subSelection.Connection, subSelection.SelectionControl.SelectedDisplayItems,
                        subSelection.ExtendedParameters);
                    }
                }
            finally
                {
                if (null != m_navigationControl)
                    m_navigationControl.SuppressEventsFire = propertyControlSuspendUpdateState;
                if (null != m_propertyControl)
                    m_propertyControl.SuppressEventsFire = navigationControlSuspendUpdateState;
                }
            }

        #endregion

        #region Properties and EventHandlers
        /// <summary>
        /// This event will be fired whenever the DisplayLabel is updated
        /// </summary>
        public event EventHandler DisplayLabelChanged;

        /// <summary>
        /// Gets or sets which components of the panel are shown
        /// </summary>
        public ECPropertyPanelComponentsVisibility ComponentsVisibility
            {
            get
                {
                return m_componentsVisibility;
                }
            set
                {
                // Assigning the current value does nothing. Any other value rebuilds the layout
                // and reloads the selection into the new controls.
                if (value != m_componentsVisibility)
                    {
                    m_componentsVisibility = value;
                    UpdateLayout();
                    RestoreSelection();
                    }
                }
            }

        /// <summary>
        /// Returns the current display label of the panel
        /// </summary>
        public string DisplayLabel
            {
            get
                {
                return m_displayLabel;
                }
            private set
                {
                // DisplayLabelChanged is raised only when the text actually changes.
                if (m_displayLabel == value)
                    {
                    return;
                    }

                m_displayLabel = value;

                // notify
                if (null != DisplayLabelChanged)
                    {
                    DisplayLabelChanged(this, new EventArgs());
                    }
                }
            }

        /// <summary>
        /// Determines whether the item being displayed by this panel is readOnly or not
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
                // Each of these setters stores the value so that a property pane created later by
                // UpdateLayout picks it up. A pane that already exists is updated at once.
                if (m_propertyControl != null)
                    m_propertyControl.ReadOnly = value;
                }
            }

        /// <summary>
        /// Determines whether export functionality should not be availbale for ECPropertyPanel.
        /// </summary>
        public bool DisableExportFunctionality
            {
            get
                {
                return m_disableExportFunctionality;
                }
            set
                {
                m_disableExportFunctionality = value;
                if (m_propertyControl != null)
                    {
                    m_propertyControl.DisableExportFunctionality = value;
                    }
                }
            }

        /// <summary>
        /// Gets or sets the list of filters to be applied on the properties panel.
        /// </summary>
        public Bentley.ECObjects.UI.ECFilterList PropertyPaneFilterList
            {
            get
                {
                // The list is created lazily, so the getter never returns null, even after null
                // has been set.
                if ((object)m_propertyPaneFilterList == null)
                    m_propertyPaneFilterList = new Bentley.ECObjects.UI.ECFilterList();
                return m_propertyPaneFilterList;
                }
            set
                {
                m_propertyPaneFilterList = value;
                if (m_propertyControl != null)
                    {
                    m_propertyControl.FilterList = value;
                    }
                }
            }

        /// <summary>
        /// Determines whether to disable context menus to selection tree
        /// </summary>
        public bool DisableNavigationContextMenus
            {
            get
                {
                return m_disableNavigationContextMenus;
                }
            set
                {
                m_disableNavigationContextMenus = value;
                // The value is stored even when the tree does not exist yet, and UpdateLayout
                // applies it when the tree is created.
                if (null != m_navigationControl)
                    {
                    m_navigationControl.DisableContextMenus = value;
                    }
                }
            }

        /// <summary>
        /// Gets or sets the list of menu handlers
        /// </summary>
        public Bentley.ECObjects.UI.ECMenuProviderList PropertyPaneMenuProviderList
            {
            get
                {
                if ((object) m_propertyPaneMenuProviderList == null)
                    m_propertyPaneMenuProviderList = new Bentley.ECObjects.UI.ECMenuProviderList();
                return m_propertyPaneMenuProviderList;
                }
            set
                {
                m_propertyPaneMenuProviderList = value;
                if (null != m_propertyControl)
                    {
                    m_propertyControl.MenuProviderList = value;
                    }
                }
            }

        /// <summary>
        /// Gets or sets the drag and drop handler in the property pane
        /// </summary>
        public Bentley.ECObjects.UI.IECDragDropMonikerProvider PropertyPaneDragDropMonikerProvider
            {
            get
                {
                return m_propertyPaneDragDropMonikerProvider;
                }
            set
                {
                m_propertyPaneDragDropMonikerProvider = value;
                if (null != m_propertyControl)
                    {
                    m_propertyControl.DragDropMonikerProvider = value;
                    }
                }
            }

        /// <summary>
        /// Whether to disable sorting on properties or not.
        /// </summary>
        public bool DisablePropertiesSorting
            {
            get
                {
                return m_disablePropertiesSorting;
                }
            set
                {
                m_disablePropertiesSorting = value;
                if (m_propertyControl != null)
                    {
                    m_propertyControl.DisablePropertiesSorting = value;
                    }
                }
            }

        /// <summary>
        /// provides access to the contained slection tree control. Can be used for example, to access pluging filter of the selection tree control.
        /// </summary>
        public Bentley.EC.Controls.WPF.NavigationControl SelectionTreeControl
            {
            get
                {
                return m_navigationControl;
                }
            }

        #endregion

        #region IPriority Members

        /// <summary>
        /// To listen to tree and selection events, we need to have a priority. +the value +900 represents that the 
        /// plugin is to be listening before most other plugins do. This should not be changed unless thoroughly validated to work with other EC components
        /// as well
        /// </summary>
        public int Priority
            {
            get
                {
                // This is a fixed priority for the event hook registration. A value of 900 places
                // the panel's handlers ahead of most other listeners.
                return 900;
                }
            }


        /// <summary>
        /// We need to subscribe to tree events and multi-selection events
        /// </summary>
        public string[] ApplicationTypes
            {
            get
                {
                // The array is built once and cached, and the same instance is returned every
                // time.
                if (null == m_applTypes)
                    {
                    m_applTypes = new string[] {TreeEvent.APPLICATION,
                    MultiSelectedEvent.APPLICATION};
                    }

                return m_applTypes;
                }
            }

        /// <summary>
        /// This is the implementing method that does the actual return work
        /// </summary>
        /// <param name="application"></param>
        /// <param name="hookCode"></param>
        /// <param name="args"></param>
        /// <param name="returnCode"></param>
        public bool EventCallback (string application, int hookCode, object args, ref int returnCode)
            {
            // Without a tree, nothing is handled immediately, and the events flow on to other
            // hooks.
            if (null == m_navigationControl)
                return false;

            bool navigationControlUpdateState = m_navigationControl.SuppressEventsFire;
            m_navigationControl.SuppressEventsFire = true;
            try
                {
                TreeRefreshEvent treeEvent;
                if (application == TreeEvent.APPLICATION && hookCode == TreeRefreshEvent.EVENTCODE)
                    {
                    treeEvent = args as TreeRefreshEvent;
                    // A refresh is handled only for the connection the panel currently shows. The
                    // comparison is by reference, so a different connection object to the same
                    // repository is ignored.
                    if (null == treeEvent || m_connection != treeEvent.RepositoryConnection)
                        return false;

                    UpdateSelectionTree (treeEvent.RepositoryConnection, m_navigationControl.ExtendedParameters);
                    // event was handled here
                    return true;
                    }

                KeyMultiSelectedEvent multiSelectedEvent;
                if (application == MultiSelectedEvent.APPLICATION && hookCode == KeyMultiSelectedEvent.EVENTCODE)
                    {
                    multiSelectedEvent = args as KeyMultiSelectedEvent;
                    if (null == multiSelectedEvent)
                        return false;
                    // Events from another event hub or session belong to other panels and are left
                    // unhandled.
                    if (m_eventHub != multiSelectedEvent.EventHub || m_session != multiSelectedEvent.Session)
                        {
                        return false;
                        }

                    // The immediate callback only marks the tree so that it skips hierarchy
                    // updates for a main selection. DelayedEventCallback clears the flag again
                    // after it rebuilds the tree. Sub-selections leave the flag untouched.
                    if (!multiSelectedEvent.IsSubSelection)
                        {
                        m_navigationControl.SuppressHierarchyUpdate = true;
                        }

                    return true;
                    }
                }
            finally
                {
                m_navigationControl.SuppressEventsFire = navigationControlUpdateState;
                }

            return false;
            }

        /// <summary>
        /// We need to subscribe to delayed multi-selection events
        /// </summary>
        public ICollection<string> DelayedApplicationTypes
            {
            get
                {
                if (null == m_delayedApplTypes)
                    {
                    m_delayedApplTypes = new List<string>() {
                    MultiSelectedEvent.APPLICATION};
                    }

                return m_delayedApplTypes;
                }
            }

        /// <summary>
        /// This is the implementing method that does the actual return work
        /// </summary>
        /// <param name="application"></param>
        /// <param name="hookCode"></param>
        /// <param name="args"></param>
        public bool DelayedEventCallback (string application, int hookCode, object args)
            {
            bool navigationControlUpdateState = null != m_navigationControl && m_navigationControl.SuppressEventsFire;
            if (null != m_navigationControl)
                m_navigationControl.SuppressEventsFire = true;
            try
                {
                KeyMultiSelectedEvent multiSelectedEvent;
                if (application == MultiSelectedEvent.APPLICATION && hookCode == KeyMultiSelectedEvent.EVENTCODE)
                    {
                    multiSelectedEvent = args as KeyMultiSelectedEvent;
                    if (null == multiSelectedEvent)
                        return false;
                    if (m_eventHub != multiSelectedEvent.EventHub || m_session != multiSelectedEvent.Session)
                        {
                        return false;
                        }

                    // When the selection moves to another connection, listening is turned on for
                    // the new connection before it is turned off for the old one. On the first
                    // event m_connection may be null, and SetInstanceChangeEventOptions then does
                    // nothing. m_connection is also what the TreeRefresh handling compares
                    // against.
                    if (m_connection != multiSelectedEvent.RepositoryConnection)
                        {
                        SetInstanceChangeEventOptions (multiSelectedEvent.RepositoryConnection, true);
                        SetInstanceChangeEventOptions (m_connection, false);
                        m_connection = multiSelectedEvent.RepositoryConnection;
                        }

                    if (multiSelectedEvent.IsSubSelection)
                        {
                        // if event was fired by selection tree control, it may be already synchronized. otherwise, we need to search selection tree nodes that are
                        // equal to the subselection and select/expand them in the selection tree
                        if (null == m_navigationControl || m_navigationControl == multiSelectedEvent.Source)
                            {
                            return false;
                            }

                        // search tree and select/expand equal nodes
                        SelectEqualNavNodes (multiSelectedEvent.RepositoryConnection, multiSelectedEvent.SelectionControl.SelectedDisplayItems,
                            multiSelectedEvent.ExtendedParameters);
                        return true;
                        }

                    // The label is rebuilt for every main selection. With an empty display label
                    // or no selected items, it falls back to the plain properties label.
                    string label = LocalizedStrings.Label_Properties;
                    if (!string.IsNullOrEmpty(multiSelectedEvent.DisplayLabel) && 0 < multiSelectedEvent.SelectionControl.SelectedDisplayItemsCount)
                        {
                        label += string.Format(CultureInfo.CurrentCulture, " ({0})", multiSelectedEvent.DisplayLabel);
                        }
                    DisplayLabel = label;

                    if (null != m_navigationControl)
                        {
                        UpdateSelectionTree (multiSelectedEvent.RepositoryConnection, multiSelectedEvent.ExtendedParameters);
                        // This clears the flag set in EventCallback, but only when the tree
                        // exists.
                        m_navigationControl.SuppressHierarchyUpdate = false;
                        }

                    return true;
                    }
                }
            finally
                {
                if (null != m_navigationControl)
                    {
                    m_navigationControl.SuppressEventsFire = navigationControlUpdateState;
                    }
                }

            return false;
            }

        #endregion

        /// <summary>
        /// Re-loads the selection tree with current related nodes
        /// </summary>
        private void UpdateSelectionTree (RepositoryConnection connection, IExtendedParameters extendedParameters)
            {
            if (null == connection)
                {
                // The connection must not be null, because its plugin id is needed for the
                // provider filter.
                throw new ArgumentNullException ("connection");
                }

            IExtendedParameters treeParameters = SetInSelectionProviderFilter(connection, extendedParameters);
            // The tree parameters are replaced completely, not merged. The event hub entry and the
            // sub-selection provider id are written afterwards, so they are always present after a
            // rebuild, whatever the incoming parameters held.
            m_navigationControl.ExtendedParameters.Clear ();
            foreach (string key in treeParameters.Keys)
                {
                m_navigationControl.ExtendedParameters.Add (key, treeParameters [key]);
                }

            m_navigationControl.ExtendedParameters [EVENT_HUB_EXTENDED_PARAMETER] = m_eventHub;
            m_navigationControl.SubSelectionProviderId = SUB_SELECTION_PROVIDER_ID;

            m_navigationControl.Refresh();

            // expand and select all root nodes
            IList<NavNode> rootNodes = m_navigationControl.RootNodes;
            // Auto-expansion happens only when there is exactly one root. One more level is
            // expanded only when that root has exactly one child, so at most two levels are
            // opened. All roots are selected either way.
            if (null != rootNodes && 1 == rootNodes.Count)
                {
                m_navigationControl.Expand(rootNodes[0]);
                int childCount = m_navigationControl.GetChildNodesCount(rootNodes[0]);
                if (1 == childCount)
                    {
                    IList<NavNode> childNodes = m_navigationControl.GetChildNodes(rootNodes[0]);
                    m_navigationControl.Expand(childNodes[0]);
                    }
                }

            m_navigationControl.SelectNodes(rootNodes);
            }

        /// <summary>
        /// Searches displayed tree for nodes that are equal to specified nodes and expands and selects them
        /// </summary>
        /// <param name="connection">Repository connection</param>
        /// <param name="itemsToSelect">items to select</param>
        /// <param name="extendedParameters">Extended parameters</param>
        private void SelectEqualNavNodes (RepositoryConnection connection, IEnumerable<AUIDisplayItem> itemsToSelect,
            IExtendedParameters extendedParameters)
            {
            if (null == itemsToSelect)
                return;

            IList<NavNode> rootNodes = m_navigationControl.RootNodes;
            if (null == rootNodes)
                return;

            // special case - if root node is a virtual node and it has only one child that is NOT virtual node, it's hidden. if there's only one hidden node below the root node
            // and the fisrt node is also a virtual node, we need to check if the reccessive child node is equal to the selected node.
            IList<NavNode> childrenNodes = rootNodes;
            // This walks down a chain of nodes that each have exactly one child and no
            // IECInstance. As soon as a node with an instance is reached, the control's own search
            // is used. A node with zero or several children stops the walk and falls through to
            // the key search below.
            while (null != childrenNodes && 1 == childrenNodes.Count)
                {
                if (null != ((AUIDisplayItem) childrenNodes[0]).IECInstance)
                    {
                    // this is not a virtual node - expand and select
                    m_navigationControl.FindExpandAndSelectNodes (itemsToSelect);
                    return;
                    }

                if (1 != m_navigationControl.GetChildNodesCount(childrenNodes[0]))
                    break;

                childrenNodes = m_navigationControl.GetChildNodes (childrenNodes[0]);
                }

            IExtendedParameters displayParameters = SetInSelectionProviderFilter (connection, extendedParameters);

            // search all rootnodes for extended system and select (equal nodes) if found
            IList<NavNode> nodesToSelect = new List<NavNode>();
            foreach (AUIDisplayItem selectedItem in itemsToSelect)
                {
                foreach (NavNode rootNode in rootNodes)
                    {
                    // A root whose key equals the selected key is used directly. Otherwise the
                    // navigation service looks below that root. The first root that yields a node
                    // wins, and an item found under no root is skipped without error.
                    NavNode displayNode = rootNode.Key.Equals(selectedItem.Key) ? rootNode :
                        NavigationServiceFactory.GetService().GetNodeFromKey(connection, rootNode, selectedItem.Key, displayParameters);

                    if (null != displayNode)
                        {
                        nodesToSelect.Add (displayNode);
                        m_navigationControl.ExpandTo(displayNode);
                        break;
                        }
                    }
                }

            // select found nodes
            m_navigationControl.AppendSelectedNodes(nodesToSelect, true);
            }

        /// <summary>
        /// Sets in selection tree filter --takes the selection filter from user and adds it to Bentley.RuleDrivenSelectionECPlugin filter.
        /// </summary>
        /// <param name="connection">Repository connection whose ECPlugin is included in the selection filter along with Bentley.RuleDrivenSelectionECPlugin</param>
        /// <param name="extendedParameters">Extended parameters to use when building filter</param>
        /// <returns>Extended parameters with updated filter</returns>
        private static IExtendedParameters SetInSelectionProviderFilter (RepositoryConnection connection, IExtendedParameters extendedParameters)
            {
            // The filter is set on a new parameter set built from the given one, so the caller's
            // parameters are not the ones modified. With a connection whose plugin id is P, the
            // filter holds two ids: SELECTION_PROVIDER_FILTER and P. A null connection throws
            // here.
            IExtendedParameters result = (null == extendedParameters)
                                       ? Bentley.Collections.ExtendedParameters.Create()
                                       : Bentley.Collections.ExtendedParameters.Create(extendedParameters);
            string [] providerIds = new string [] { SELECTION_PROVIDER_FILTER, connection.RepositoryIdentifier.ECPluginID };
            Bentley.ECSystem.ProviderFilter selectionFilter = new ProviderFilter (true, providerIds);
            NamedValueAccessor<ProviderFilter, ProviderFilter>.SetIn (result, selectionFilter);
            return result;
            }

        /// <summary>
        /// Configures instance change events options for specified repository connection
        /// </summary>
        /// <param name="connection">Repository connection id</param>
        /// <param name="activate">Whether to activate instance change events handling or not</param>
        private static void SetInstanceChangeEventOptions (RepositoryConnection connection, bool activate)
            {
            // A null connection is a no-op, so callers can pass an uninitialised m_connection.
            if (null == connection)
                return;

            InstanceChangeEventOptions instanceChangeOptions = InstanceChangeEventOptions.GetInstanceChangeEventOptions(connection);
            InstanceChangeEventOptionsValues values = instanceChangeOptions.GetInstanceChangeEventOptionsById(INSTANCE_CHANGE_EVENT_LISTENER_ID);
            // All three options are switched together for this panel's listener id.
            values.IncludeInstanceInEvents = activate;
            values.ListenToInstanceChangeEvents = activate;
            values.ListenToUndoRedoEvents = activate;
            }

        /// <summary>
        /// Disposes used resources
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose (bool disposing)
            {
            if (disposing)
                {
                // The instance change listening and every subscription made in the constructor are
                // undone, so a disposed panel receives no further callbacks.
                SetInstanceChangeEventOptions(m_connection, false);
                EventHookManager.UnregisterEventHook (this);
                EventHookManager.UnregisterDelayedEventHook (this);
                ECPropertyPanelUserSettingsProvider.OnPropertyPanelUserSettingsChanged -=
                    OnPropertyPanelUserSettingsChanged;
                VisibleChanged -= OnVisibleChanged;
                }

            base.Dispose (disposing);
            }

        private void OnPropertyPanelUserSettingsChanged (object sender, EventArgs args)
            {
            // The value goes through the ComponentsVisibility setter, so an unchanged setting does
            // nothing, and a changed one rebuilds the layout and restores the selection.
            ComponentsVisibility = ECPropertyPanelUserSettingsProvider.ActivePanelComponentsSettings;
            }
        }
    }
