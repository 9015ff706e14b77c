using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Runtime.InteropServices;

using Bentley.Exceptions;
using Bentley.Geometry;

using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.XML;
using System.Reflection;
using System.Drawing.Design;

namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// This is the main UI exposed to end users of ECObjectsNET to edit their ECInstances in.
    /// Based on MultiPropertyGrid to provide individual IECCategorizedITypeDescriptor tabs
    /// for each instance in the ECInstanceList like a Visual Studio property editor.
    /// </summary>
    [CLSCompliant(false)]
    public class ECPropertyPane : MultiPropertyGrid
        {
        //*****
        // ECPropertyPane constructor and attributes
        //*****
        #region ECPropertyPane

        #region Member attribute accessors

        /// <summary>
        /// Register the built-in extended type converters and editors
        /// </summary>
        static ECPropertyPane ()
            {
            // The static constructor registers the built-in converters and editors before any pane
            // is built. Callers can replace them later, because each registration overwrites the
            // entry by name.
            SetExtendedTypeTypeConverter (PropertyExtendedType.FileSize, typeof (FileSizeTypeConverter));
            SetExtendedTypeTypeConverter (PropertyExtendedType.FileSizeLong, typeof (FileSizeLongTypeConverter));
            SetExtendedTypeWinFormUIEditor (PropertyExtendedType.EditableArray, typeof (PopupArrayEditor));
            }

        /// <summary>
        /// Create a new ECPropertyPane object
        /// </summary>
        ///
        /// <param name="instanceListSetLeft">The set of ECInstanceLists to provide individual tabs for</param>
        /// <param name="instanceListSetRight">(Optional) The set of ECInstanceLists to provide individual tabs for in the right grid</param>
        /// <param name="filterList">An ECFilterList for filtering the properties provided</param>
        /// <param name="menuProviderList">An ECMenuProviderList to merge different ECObject specific right click menus together</param>
        /// <param name="requestor">A string indicating who requested the UI to display (used for custom properties such as "DontShow="...)</param>
        /// <param name="showNullProperties">Whether to include NULL valued properties in the category tree</param>
        /// <param name="handleArrayCountChanges">Whether to handle any property values that have a "RequiresReload" instance</param>
        /// <param name="handleRefreshReloadChanges">Whether to handle any property values that have a "RequiresReload" or "RequiresRefresh" instance</param>
        /// <param name="selectionModeLeft">Template helper specific, not to be used for any other purpose</param>
        /// <param name="selectionModeRight">Template helper specific, not to be used for any other purpose</param>
        /// <param name="stateFileName">A filename to be stored and reapplied when the UI is reloaded</param>
        /// <param name="refreshTimeout">How frequently (in milliseconds) should the UI be refreshed</param>
        public ECPropertyPane
            (
            ECInstanceListSet instanceListSetLeft,
            ECInstanceListSet instanceListSetRight,
            ECFilterList filterList,
            ECMenuProviderList menuProviderList,
            string requestor,
            bool showNullProperties,
            bool handleArrayCountChanges,
            bool handleRefreshReloadChanges,
            bool selectionModeLeft,
            bool selectionModeRight,
            string stateFileName,
            int refreshTimeout)
            :
            base (refreshTimeout)
            {
            m_filterList = filterList;
            m_menuProviders = menuProviderList;
            m_requestor = requestor;
            m_showNullProperties = showNullProperties;
            m_handleArrayCountChanges = handleArrayCountChanges;
            m_handleRefreshReloadChanges = handleRefreshReloadChanges;
            // The pane uses itself as the moniker provider when a subclass implements
            // IECDragDropMonikerProvider. Otherwise this is null until the DragDropMonikerProvider
            // setter is used.
            m_dragDropMonikerProvider = this as IECDragDropMonikerProvider;

            StateFileName = stateFileName;

            // The selection modes are set before SetInstanceListSet, so the adapters it creates
            // pick them up.
            base.SelectionMode = selectionModeLeft;
            base.SelectionModeRight = selectionModeRight;

            SetInstanceListSet (instanceListSetLeft, instanceListSetRight);
            }

        /// <summary>
        /// Create a new ECPropertyPane object
        /// </summary>
        ///
        /// <param name="instanceListSet">The set of ECInstanceLists to provide individual tabs for</param>
        /// <param name="filterList">An ECFilterList for filtering the properties provided</param>
        /// <param name="menuProviderList">An ECMenuProviderList to merge different ECObject specific right click menus together</param>
        /// <param name="requestor">A string indicating who requested the UI to display (used for custom properties such as "DontShow="...)</param>
        /// <param name="showNullProperties">Whether to include NULL valued properties in the category tree</param>
        /// <param name="handleArrayCountChanges">Whether to handle any property values that have a "RequiresReload" instance</param>
        /// <param name="handleRefreshReloadChanges">Whether to handle any property values that have a "RequiresReload" or "RequiresRefresh" instance</param>
        /// <param name="stateFileName">A filename to be stored and reapplied when the UI is reloaded</param>
        /// <param name="refreshTimeout">How frequently (in milliseconds) should the UI be refreshed</param>
        public ECPropertyPane
            (
            ECInstanceListSet instanceListSet,
            ECFilterList filterList,
            ECMenuProviderList menuProviderList,
            string requestor,
            bool showNullProperties,
            bool handleArrayCountChanges,
            bool handleRefreshReloadChanges,
            string stateFileName,
            int refreshTimeout
            )
            : this (instanceListSet, null, filterList, menuProviderList, requestor,
            showNullProperties, handleArrayCountChanges, handleRefreshReloadChanges, false, false, stateFileName, refreshTimeout)
            {
            }

        /// <summary>
        /// Create a new ECPropertyPane object that may show its properties read-only and unsorted.
        /// </summary>
        /// <param name="readOnly">Whether every property is shown read-only</param>
        /// <param name="disablePropertiesSorting">Whether the properties keep their order instead of being sorted by priority</param>
        public ECPropertyPane (ECInstanceListSet instanceListSet, ECFilterList filterList, ECMenuProviderList menuProviderList, string requestor,
            bool showNullProperties, bool handleArrayCountChanges, bool handleRefreshReloadChanges, string stateFileName, int refreshTimeout,
            bool readOnly, bool disablePropertiesSorting)
            : this (instanceListSet, filterList, menuProviderList, requestor, showNullProperties, handleArrayCountChanges, handleRefreshReloadChanges, stateFileName, refreshTimeout)
            {
            m_isReadOnly = readOnly;
            m_disablePropertiesSorting = disablePropertiesSorting;
            if (readOnly || disablePropertiesSorting)
                ShowInstanceLists ();
            }

        /// <summary>
        /// Whether every property is shown read-only; applies when the instances are next shown.
        /// </summary>
        public bool IsReadOnly
            {
            get { return m_isReadOnly; }
            set { m_isReadOnly = value; }
            }

        /// <summary>
        /// The number of categories shown in the left grid.
        /// </summary>
        public int CategoriesCount
            {
            get { return (null == m_adapterLeft) ? 0 : (m_adapterLeft.GetTypeDescriptors ()?.Count ?? 0); }
            }

        /// <summary>
        /// Set a new ECDragDropMonikerProvider (used to return a moniker to external apps
        /// who can then convert it into a live ECInstance)
        /// </summary>
        public IECDragDropMonikerProvider DragDropMonikerProvider
            {
            set
                {
                m_dragDropMonikerProvider = value;
                // Only the left adapter receives the new provider; the right adapter keeps the one
                // it was built with.
                if (null != m_adapterLeft)
                    m_adapterLeft.DragDropMonikerProvider = value;
                }
            }

        /// <summary>
        /// Get the left ECFilterList
        /// </summary>
        /// If there are no filters, return EmptyFilterList
        public ECFilterList FilterList
            {
            get
                {
                // The list is created lazily, so the getter never returns null. The adapters were
                // built with the field, which may have been null.
                if (null == m_filterList)
                    m_filterList = new ECFilterList ();
                return m_filterList;
                }
            }

        /// <summary>
        /// Get the left ECMenuProviderList
        /// </summary>
        /// If there are no providers, return EmptyMenuProviderList
        public ECMenuProviderList MenuProviderList
            {
            get
                {
                if (null == m_menuProviders)
                    m_menuProviders = new ECMenuProviderList ();
                return m_menuProviders;
                }
            }

        /// <summary>
        /// Get / set whether the "Show Nulls" and "Hide Nulls" context menu items
        /// should be used along with the base ShowNullProperties attribute or simply
        /// forced to not show null properties
        /// </summary>
        public bool IgnoreShowNullsCustomAttribute
            {
            get
                {
                return m_ignoreShowNullsCustomAttribute;
                }
            set
                {
                m_ignoreShowNullsCustomAttribute = value;

                if (null != m_adapterLeft)
                    m_adapterLeft.IgnoreShowNullsCustomAttribute = value;
                if (null != m_adapterRight)
                    m_adapterRight.IgnoreShowNullsCustomAttribute = value;
                }
            }

        private ECInstanceListSet m_instanceListSetLeft;
        private ECInstanceListSet m_instanceListSetRight;
        private ECFilterList m_filterList;
        private ECMenuProviderList m_menuProviders;
        private string m_requestor;
        private bool m_isReadOnly;
        private bool m_disablePropertiesSorting;
        private bool m_showNullProperties;
        private bool m_ignoreShowNullsCustomAttribute = false;

        private System.Windows.Forms.Timer m_reloadTimer;
        private DateTime m_lastReloadRequest;
        private bool m_needReload;

        bool m_handleArrayCountChanges;
        bool m_handleRefreshReloadChanges;
        private ECMultiInstancePropertyAdapter m_adapterLeft;
        private ECMultiInstancePropertyAdapter m_adapterRight;
        private IECDragDropMonikerProvider m_dragDropMonikerProvider;
        private IECPropertyValue m_selectedPropertyValue;
        private IECPropertyValue m_lastSelectedPropertyValue = null;
        #endregion
        #endregion


        //*****
        // ECPropertyPane Events
        //*****
        #region Events

        private PropertySelectedChangedHandler PropertySelectedChangedEvent;

        /// <summary>
        /// This is the event that notifies clients that the selection has changed
        /// </summary>
        public event PropertySelectedChangedHandler PropertySelectedChanged
            {
            add { PropertySelectedChangedEvent += value; }
            remove { PropertySelectedChangedEvent -= value; }
            }

        private EventHandler<ECMultiInstanceChangeEventArgs> ECMultiInstanceAfterChangeEvent;

        /// <summary>
        /// This event is fired after a property value change is applied to the underlying ECInstanceSet[0]
        /// </summary>
        public event EventHandler<ECMultiInstanceChangeEventArgs> AfterPropertyValueEdit
            {
            add { ECMultiInstanceAfterChangeEvent += value; }
            remove { ECMultiInstanceAfterChangeEvent -= value; }
            }

        private EventHandler<ECMultiInstanceChangeEventArgs> ECMultiInstanceBeforeChangeEvent;

        /// <summary>
        /// This event is fired before a property value change is applied to the underlying ECInstanceSet[0]
        /// </summary>
        public event EventHandler<ECMultiInstanceChangeEventArgs> BeforePropertyValueEdit
            {
            add { ECMultiInstanceBeforeChangeEvent += value; }
            remove { ECMultiInstanceBeforeChangeEvent -= value; }
            }
        #endregion

        //*****
        // ECPropertyPane Find and Show a Specific Property
        //*****
        #region FindProperty
        /*---------------------------------------------------------------------------------**//**
        * Find a property in a grid that matches the given ECClass and accessor string.
        +---------------+---------------+---------------+---------------+---------------+------*/

        GridItem m_foundItem;
        PropertyGrid m_foundGrid;
        string m_classToFind;
        string m_accessStringToFind;

        int FindPropertyTraverseFunc(PropertyGrid propertyGrid, GridItem gridItem)
            {
            IECPropertyValue pv;

            // Items match by class name and access string. The traversal stops at the first match,
            // because returning 1 signals that a match was found.
            if (null != (pv = ECMultiInstancePropertyAdapter.GetPropertyValueFromPropertyDescriptor(gridItem.PropertyDescriptor)) &&
                pv.Instance.ClassDefinition.Name.Equals(m_classToFind) &&
                pv.AccessString.Equals(m_accessStringToFind))
                {
                m_foundGrid = propertyGrid;
                m_foundItem = gridItem;
                return 1;
                }

            return 0;
            }

        /// <summary>
        /// Finds and selects a property matching the given ECClass and AccessString, if found.
        /// </summary>
        public void SelectProperty(string className, string accessString)
            {
            // The search state lives in fields because the traverse delegate takes only the grid
            // and the item. Clearing it first keeps an earlier result from being selected.
            m_foundItem = null;
            m_foundGrid = null;

            m_classToFind = className;
            m_accessStringToFind = accessString;

            TraverseGridItems(new TraverseDelegate(FindPropertyTraverseFunc));

            if (null != m_foundItem && null != m_foundGrid)
                {
                SelectGridAndItem(m_foundGrid, m_foundItem);
                }
            }

        /// <summary>
        /// Return the IECPropertyValue currently selected in this grid.
        /// </summary>
        /// <returns>the IECPropertyValue currently selected in this grid.</returns>
        public IECPropertyValue SelectedProperty
            {
            get { return m_selectedPropertyValue; }
            }

        /// <summary>
        /// return the InstanceListSet used for initilaizing this grid
        /// </summary>
        public ECInstanceListSet InstanceListSet
            {
            get
                {
                return m_instanceListSetLeft;
                }
            }
        #endregion

        //*****
        // Methods for loading, reloading, refreshing property list
        //*****
        #region ECPropertyPaneLoad

        private void SetListeners (ECInstanceListSet oldSet, ECInstanceListSet newSet)
            {
            // Only the first ECInstanceList in a set is subscribed, so removal targets that same
            // list. An empty or null set has no listeners to move.
            if (null != oldSet && oldSet.Count > 0)
                RemoveChangeListeners (oldSet[0]);

            if (null != newSet && newSet.Count > 0)
                AddChangeListeners (newSet[0]);
            }

        /// <summary>
        /// Use this function to attach a new ECInstanceListSet (can't currently detach one ... won't work
        /// if a blank one is passed it)
        /// </summary>
        /// <param name="instanceListSetLeft">The left set of ECInstanceLists</param>
        /// <param name="instanceListSetRight">The right set of ECInstanceLists</param>
        public void SetInstanceListSet(ECInstanceListSet instanceListSetLeft, ECInstanceListSet instanceListSetRight)
            {
            // Listeners are moved from the old set to the new one before the field is overwritten,
            // because the old reference is needed for the unsubscribe. Only list [0] of each set
            // is watched.
            SetListeners(m_instanceListSetLeft, instanceListSetLeft);
            m_instanceListSetLeft = instanceListSetLeft;

            SetListeners(m_instanceListSetRight, instanceListSetRight);
            m_instanceListSetRight = instanceListSetRight;

            ShowInstanceLists();
            }

        /// <summary>
        /// Use this function to attach a new ECInstanceListSet (can't currently detach one ... won't work
        /// if a blank one is passed it)
        /// </summary>
        /// <param name="instanceListSet">The instanceListSet to set up as the source of all data for the property panel.</param>
        public void SetInstanceListSet (ECInstanceListSet instanceListSet)
            {
            SetInstanceListSet (instanceListSet, null);
            }

        /// <summary>
        /// This hack allows different behaviors to be different on the left vs. right set of instances
        /// </summary>
        public override bool SelectionMode
            {
            set
                {
                if (null != m_adapterLeft)
                    m_adapterLeft.SelectionMode = value;

                base.SelectionMode = value;
                }
            }

        /// <summary>
        /// This hack allows different behaviors to be different on the left vs. right set of instances
        /// </summary>
        public override bool SelectionModeRight
            {
            set
                {
                // The right mode is applied only to an existing right adapter and is not passed to
                // the base. A later rebuild reads the base SelectionModeRight value.
                if (null != m_adapterRight)
                    m_adapterRight.SelectionMode = value;
                }
            }

        /// <summary>
        /// Create the property adapters for the left (and optional right) instance list sets and show them.
        /// </summary>
        internal void ShowInstanceLists ()
            {
            // With no left set, nothing is built and any existing adapters stay in place. A right
            // set is shown only alongside a left one.
            if (null != m_instanceListSetLeft)
                {
                // A fresh adapter is created on every reload. The previous adapters keep their
                // handler subscriptions to this pane and are dropped without unsubscribing.
                m_adapterLeft = new ECMultiInstancePropertyAdapter (m_instanceListSetLeft, m_filterList, m_menuProviders, m_requestor, m_showNullProperties, StateFileName);
                m_adapterLeft.IgnoreShowNullsCustomAttribute = m_ignoreShowNullsCustomAttribute;
                m_adapterLeft.IsReadOnly = m_isReadOnly;
                m_adapterLeft.DisablePropertiesSorting = m_disablePropertiesSorting;
                m_adapterLeft.DragDropMonikerProvider = m_dragDropMonikerProvider;
                // The left adapter takes the current SelectionMode, so a mode set before the
                // adapters existed is still applied.
                m_adapterLeft.SelectionMode = SelectionMode;
                m_adapterLeft.ECMultiInstanceBeforeChange += new ECMultiInstanceChangeHandler (BeforePropertyChangeEventHandler);
                m_adapterLeft.ECMultiInstanceAfterChange += new ECMultiInstanceChangeHandler (AfterPropertyChangeEventHandler);
                // The left adapter also supplies the context menu shown off the grid items, even
                // when a right grid exists.
                OffGridMenuCollector = m_adapterLeft;

                if (null != m_instanceListSetRight)
                    {
                    m_adapterRight = new ECMultiInstancePropertyAdapter (m_instanceListSetRight, m_filterList, m_menuProviders, m_requestor, m_showNullProperties, StateFileName);
                    m_adapterRight.IgnoreShowNullsCustomAttribute = m_ignoreShowNullsCustomAttribute;
                    m_adapterRight.IsReadOnly = m_isReadOnly;
                    m_adapterRight.DisablePropertiesSorting = m_disablePropertiesSorting;
                    m_adapterRight.DragDropMonikerProvider = m_dragDropMonikerProvider;
                    m_adapterRight.SelectionMode = SelectionModeRight;
                    m_adapterRight.ECMultiInstanceBeforeChange += new ECMultiInstanceChangeHandler (BeforePropertyChangeEventHandler);
                    m_adapterRight.ECMultiInstanceAfterChange += new ECMultiInstanceChangeHandler (AfterPropertyChangeEventHandler);
                    ShowObjects (m_adapterLeft.GetTypeDescriptors (), m_adapterRight.GetTypeDescriptors ());
                    }
                else
                    ShowObjects (m_adapterLeft.GetTypeDescriptors (), null);
                }
            }

        #endregion // ECPropertyPaneLoad

        //*****
        // PropertySelectChanged event handler
        //*****
        #region PropertySelectChanged

        /// <summary>
        /// Override the OnSelectedGridItemChanged function so that
        /// we can expose one for the ECMultiInstancePropertyAdapter.ComplexPropertyDescriptor
        /// </summary>
        /// <param name="selectedProperty"></param>
        protected override void OnSelectedGridItemChanged(PropertyDescriptor selectedProperty)
            {
            m_selectedPropertyValue = ECMultiInstancePropertyAdapter.GetPropertyValueFromPropertyDescriptor (selectedProperty);

            // The event fires only when the selected value actually changes. Re-selecting the same
            // item, or a descriptor with no property value (null to null), raises nothing.
            if (null != PropertySelectedChangedEvent && m_selectedPropertyValue != m_lastSelectedPropertyValue)
                {
                m_lastSelectedPropertyValue = m_selectedPropertyValue;
                // The descriptor is passed along as an ECEnumerablePropertyDescriptor. When it is
                // some other kind, the event argument gets null.
                PropertySelectedChangedEvent (this, new PropertySelectedChangedEventArgs (m_selectedPropertyValue, selectedProperty as ECEnumerablePropertyDescriptor));
                }
            }

        /// <summary>
        /// Forwards the adapters' before-change notification to the BeforePropertyValueEdit event.
        /// </summary>
        public virtual void BeforePropertyChangeEventHandler (object sender, ECMultiInstanceChangeEventArgs args)
            {
            if (null != ECMultiInstanceBeforeChangeEvent)
                ECMultiInstanceBeforeChangeEvent (sender, args);
            }

        /// <summary>
        /// Forwards the adapters' after-change notification to the AfterPropertyValueEdit event.
        /// </summary>
        public virtual void AfterPropertyChangeEventHandler (object sender, ECMultiInstanceChangeEventArgs args)
            {
            if (null != ECMultiInstanceAfterChangeEvent)
                ECMultiInstanceAfterChangeEvent (sender, args);
            }
        #endregion

        //*****
        // Reload and Refresh Functions
        //*****
        #region Reload and Refresh

        /// <summary>
        /// The minimum time (in milliseconds) since the last reload request before a reload is performed.
        /// </summary>
        const int RELOAD_TIMEOUT_MILLISECONDS = 200;

        /// <summary>
        /// Subclasses that use multiple instances of this property pane in the same application MUST override this
        /// function.  The base class version of this function will trigger a reload/show on this
        /// specific instance, not any other instances.
        /// </summary>
       protected virtual void ReloadInstanceLists ()
            {
            ShowInstanceLists ();
            }

       /// <summary>
       /// Performs the delayed reload once no reload requests have arrived for the timeout period.
       /// </summary>
       void OnReloadTimeout (object sender, EventArgs eventArgs)
            {
            if (m_needReload)
                {
                // The timer ticks every 100 ms, but the reload runs only once more than 200 ms
                // have passed since the last request. Each new ReloadProperties call pushes that
                // deadline back, so a burst of array-count events ends in a single reload.
                TimeSpan timespan = new TimeSpan (DateTime.Now.Ticks - m_lastReloadRequest.Ticks);
                if (timespan.TotalMilliseconds > RELOAD_TIMEOUT_MILLISECONDS)
                    {
                    // Stop before reloading so that a reload which itself triggers change events
                    // restarts the timer through ReloadProperties, instead of reloading again on
                    // the next tick.
                    m_reloadTimer.Stop ();
                    ReloadInstanceLists ();
                    }
                }
            }

        /// <summary>
        /// Tell interested entities that the set of ECInstanceLists needs to be
        /// regenerated (the instances have changed and / or the primary class that is being
        /// displayed is different.  SubClasses that use multiple instances of this property
        /// grid in the same application MUST override this function.  The base class version of
        /// this function will trigger a reload/show on this specific instance, not any other instances.
        /// </summary>
        public void ReloadProperties ()
            {
            // delay the actual reload to avoid many ECArrayCountChanged events for native arrays
            if (null == m_reloadTimer )
                {
                m_reloadTimer = new System.Windows.Forms.Timer();
                m_reloadTimer.Interval = 100; // default is 100 milliseconds
                m_reloadTimer.Tick += new EventHandler (OnReloadTimeout);
                }

            // A running timer is left alone. Restarting it would reset its tick phase, and only
            // m_lastReloadRequest has to move.
            if (!m_reloadTimer.Enabled)
                m_reloadTimer.Start ();

            // set (or reset) time of last reload request
            m_lastReloadRequest = DateTime.Now;
            // m_needReload is never cleared after a reload. Once the timer is stopped, the flag
            // only matters again when ReloadProperties restarts the timer and sets it anew.
            m_needReload = true;
            }

        /// <summary>
        /// Tell interested entities that the set of ECInstanceLists needs to be
        /// refreshed (the instances have changed but not the primary class that is being
        /// displayed is).  SubClasses that use multiple instances of this property
        /// grid in the same application MUST override this function.  The base class version of
        /// this function will trigger a reload/show on this specific instance, not any other instances.
        /// </summary>
        public virtual void RefreshProperties ()
            {
            RefreshProperties (true);
            }

        /// <summary>
        /// Tell interested entities that the set of ECInstanceLists needs to be
        /// refreshed (the instances have changed but not the primary class that is being
        /// displayed is).  SubClasses that use multiple instances of this property
        /// grid in the same application MUST override this function.  The base class version of
        /// this function will trigger a reload/show on this specific instance, not any other instances.
        /// </summary>
        /// <param name="delayRefresh">true to delay the actual display refresh until the CPU is otherwise idle</param>
        public virtual void RefreshProperties (bool delayRefresh)
            {
            // Clear out the cached content for the left grid
            if (null != m_adapterLeft)
                {
                m_adapterLeft.ClearCachedValues ();

                // Notify interested parties that they should refresh their contents.
                if (delayRefresh)
                    RefreshAllPropertyGrids ();
                else
                    DoRefresh ();
                }

            if (null != m_adapterRight)
                {
                // Clear out the cached content for the right grid
                m_adapterRight.ClearCachedValues ();

                // Notify interested parties that they should refresh their contents.
                if (delayRefresh)
                    RefreshAllPropertyGrids ();
                else
                    DoRefresh ();
                }
            }
        #endregion // Reload and Refresh

        //*****
        // Built-in event handlers to watch for reload and refresh required actions
        //*****
        #region Event handlers
        /// <summary>
        /// The function that's attached to the ECArrayCountChanged event
        /// </summary>
        public void ArrayCountChangedHandler (object sender, ECArrayCountChangedEventArgs args)
            {
            ReloadProperties ();
            }

        /// <summary>
        /// The function that's attached to the ECPropertyValueChanged event
        /// </summary>
        public void PropertyValueChangedHandler (object sender, ECPropertyValueChangedEventArgs args)
            {
            // A null args or a value with no property is ignored without raising anything.
            IECPropertyValue pv = (null != args) ? args.PropertyValue : null;
            if (null != pv)
                {
                IECProperty property;

                if (null != (property = pv.Property))
                    {
                    // RequiresReload wins over RequiresRefresh when a property carries both.
                    if (null != property.GetCustomAttributes (REQUIRES_RELOAD_CLASSNAME))
                        ReloadProperties ();
                    else if (null != property.GetCustomAttributes (REQUIRES_REFRESH_CLASSNAME))
                        RefreshProperties ();

                    }
                }
            }

        /// <summary>
        /// Which events get subscribed depends on the flags at call time. The flags are set only in
        /// the constructor, before the first SetInstanceListSet, so adds and removes always match.
        /// </summary>
        private void AddChangeListeners (ECInstanceList instanceList)
            {
            foreach (IECInstance instance in instanceList)
                {
                if (m_handleArrayCountChanges)
                    instance.ECArrayCountChanged += new ECArrayCountChangedHandler (this.ArrayCountChangedHandler);

                if (m_handleRefreshReloadChanges)
                    instance.ECPropertyValueChanged += new ECPropertyValueChangedHandler (this.PropertyValueChangedHandler);
                }
            }
        /// <summary>
        /// Each removal builds a new delegate, which works because delegate equality compares
        /// target and method. The same flag conditions as in AddChangeListeners keep the removals
        /// paired with the adds.
        /// </summary>
        private void RemoveChangeListeners (ECInstanceList instanceList)
            {
            foreach (IECInstance instance in instanceList)
                {
                if (m_handleArrayCountChanges)
                    instance.ECArrayCountChanged -= new ECArrayCountChangedHandler (this.ArrayCountChangedHandler);

                if (m_handleRefreshReloadChanges)
                    instance.ECPropertyValueChanged -= new ECPropertyValueChangedHandler (this.PropertyValueChangedHandler);
                }
            }

        /// <summary>
        /// Raise the before-change notification on the adapter that owns the given property descriptor.
        /// </summary>
        public static void CallMultiInstanceBeforeChangeEvent (ECEnumerablePropertyDescriptor propertyDescriptor)
            {
            // Descriptors that are not ComplexPropertyDescriptor, including null, have no owning
            // adapter, so nothing is raised.
            ECMultiInstancePropertyAdapter.ComplexPropertyDescriptor complexDescriptor = propertyDescriptor as ECMultiInstancePropertyAdapter.ComplexPropertyDescriptor;
            if (null == complexDescriptor)
                return;

            if (null != complexDescriptor.ContainingAdapter)
                complexDescriptor.ContainingAdapter.OnMultiInstanceBeforeChange (propertyDescriptor);
            }

        /// <summary>
        /// Raise the after-change notification on the adapter that owns the given property descriptor.
        /// </summary>
        public static void CallMultiInstanceAfterChangeEvent (ECEnumerablePropertyDescriptor propertyDescriptor)
            {
            ECMultiInstancePropertyAdapter.ComplexPropertyDescriptor complexDescriptor = propertyDescriptor as ECMultiInstancePropertyAdapter.ComplexPropertyDescriptor;
            if (null == complexDescriptor)
                return;

            if (null != complexDescriptor.ContainingAdapter)
                complexDescriptor.ContainingAdapter.OnMultiInstanceAfterChange (propertyDescriptor);
            }
        #endregion //Event handlers

        //*****
        //  Modal UI stuff
        //*****
        #region Static Methods for supporting modal editing of instances
        /// <summary>
        /// Call this function to clone the contents of the instanceListSet parameter
        /// to make it suitable for showing in a modal dialog (create cloned instances of any instance
        /// that is not of type ECInstance in the graph of instances created from a single roots in the
        /// set.
        /// Seperating instance graphs is handled appropriately (trees and rings and cycles of any of the
        /// above are also handled appropriately)
        /// </summary>
        /// <param name="instanceListSet">The instance list set to clone</param>
        /// <returns>a cloned instance list set including any schemas (schemae?) required to handle the clone process</returns>
        public static ECInstanceListSet MakeModalCopy (ECInstanceListSet instanceListSet)
            {
            Hashtable                               cloneMap = new Hashtable ();
            ECInstanceListSet                       clonedSet;                  // The cloned set to populate and return.
            ECInstanceList                          clonedList;                 // The cloned list to populate and return.
            IECSchema                               schema;                     // Temp - a reusable pointer to the current instances schema.
            IECSchema                               cloneSchema;                // Temp - a reusable pointer to the cloned schema.

            // Create a new ECInstanceLsitSet to hold the cloned data.
            clonedSet = new ECInstanceListSet ();

            // The output keeps the shape of the input: one cloned list for each list, and one
            // clone for each instance, in the same order. AcceptModalCopy depends on that order to
            // pair instances up.
            foreach (ECInstanceList list in instanceListSet)
                {
                clonedList = new ECInstanceList ();
                clonedSet.Add (clonedList);

                // Clone each instance (clone instance will clone the ECClass and ECSchema
                // as required and will connect instances up in the same graphs they come from.
                foreach (IECInstance instance in list)
                    {
                    // We must ensure that the instance comes from a schema and we must
                    // maintain the same schema for all instances in the same graphs.
                    if (null == (schema = instance.ClassDefinition.Schema))
                        throw new ECObjectsException (
                            "Cant make modal copy when ClassDefinition not in a schema");

                    // When we attempt to serialize instances which are connected graphs,
                    // the serializers detect the consistent schemae and serialize only a single schema for all of the
                    // instances.  The deserialization works fine.  Unfortunately in modal mode, we serialize
                    // only the instance we're editing and after it has been edited return that information
                    // back into the original instance set.
                    // In order to work around this since attempting to figure out whether a change to this
                    // single instance invalidates other instances in the connected graph is impossible,
                    // we have chosen to make the modal property pane entirely safe for connected instances.
                    // This involes cloning the schema and making a full instance, rather than attempting to
                    // use a subclass of ECInstance

                    if (true == InstanceNotStandardImplementation (instance))
                        {
                        // Each source schema is cloned once and shared by all its instances
                        // through cloneMap. Instances from one schema therefore end up in the same
                        // cloned schema.
                        if (null == (cloneSchema = cloneMap[schema] as IECSchema))
                            cloneMap.Add (schema, cloneSchema = CloneSchemaToStandardImplementation (schema));

                        // Every instance is cloned by a binary round-trip, including a plain
                        // ECInstance. A plain one is rebuilt against its original schema rather
                        // than a cloned one.
                        clonedList.Add (CloneInstanceToStandardImplementation (instance, cloneSchema));
                        }
                    else
                        clonedList.Add (CloneInstanceToStandardImplementation (instance, schema));
                    }
                }

            return clonedSet;
            }

        private static bool InstanceNotStandardImplementation (IECInstance instance)
            {
            // This is an exact type test, so a subclass of ECInstance also counts as non-standard
            // and gets a cloned schema.
            return instance.GetType () != typeof (ECInstance);
            }

        private static IECSchema CloneSchemaToStandardImplementation (IECSchema schema)
            {
            // Writing the schema to XML and reading it back gives an independent schema object
            // made of the standard implementation.
            ECSchemaXmlStringWriter writer = new ECSchemaXmlStringWriter ();
            string schemaXml = writer.Serialize (schema);
            ECSchemaXmlStringReader reader = new ECSchemaXmlStringReader (schemaXml);
            return reader.Deserialize ();
            }

        private static IECInstance CloneInstanceToStandardImplementation (IECInstance instance, IECSchema clonedSchema)
            {
            ECInstanceBinaryWriter writer = new ECInstanceBinaryWriter ();
            byte[] instanceData = writer.SerializeInstance (instance);
            ECInstanceBinaryReader reader = new ECInstanceBinaryReader ();
            return reader.DeserializeInstance (instanceData, clonedSchema);
            }

        /// <summary>
        /// Values are paired by enumeration position, not by name, so both containers must list
        /// their properties in the same order. Iteration stops at the shorter of the two.
        /// </summary>
        private static void CopyValueContainerContents (IECValueContainer target, IECValueContainer source)
            {
            IEnumerator targetEnum = target.GetEnumerator ();
            IEnumerator sourceEnum = source.GetEnumerator ();

            bool targetBool = targetEnum.MoveNext ();
            bool sourceBool = sourceEnum.MoveNext ();

            while (targetBool && (sourceBool != false))
                {
                IECPropertyValue targetChild = (IECPropertyValue)targetEnum.Current;
                IECPropertyValue sourceChild = (IECPropertyValue)sourceEnum.Current;
                IECValueContainer targetCont = targetChild as IECValueContainer;
                IECValueContainer sourceCont = sourceChild as IECValueContainer;

                try
                    {
                    // Nested containers are copied member by member instead of being assigned as a
                    // whole.
                    if (null != targetCont && null != sourceCont)
                        {
                        CopyValueContainerContents(targetCont, sourceCont);
                        }
                    else if (false == targetChild.IsReadOnly)
                        {
                        if (true == sourceChild.IsNull)
                            {
                            if (false == targetChild.IsNull)
                                targetChild.SetToNull();
                            }
                        else
                            {
                            // A value is written only when it differs, so an unchanged value
                            // raises no change event on the target.
                            if (targetChild.IsNull || (false == sourceChild.NativeValue.Equals(targetChild.NativeValue)))
                                targetChild.NativeValue = sourceChild.NativeValue;
                            }
                        }
                    }
                catch
                    {
                    // No big deal, just means don't flush values - likely has something to do with trying to set a readonly value
                    }

                targetBool = targetEnum.MoveNext();
                sourceBool = sourceEnum.MoveNext();
                }
            }


        /// <summary>
        /// Call this function to override all of the values of the target instance with the
        /// corresponding values from the source instance - instances are assumed to match
        /// </summary>
        /// <param name="target">the destination to modify</param>
        /// <param name="source">the source of values to use when modifying target</param>
        public static void AcceptModalCopy (IECInstance target, IECInstance source)
            {
            CopyValueContainerContents (target, source);
            }

        /// <summary>
        /// Call this function to override all of the values of any instance in the target set with the
        /// corresponding values from the instance in the source value - instances are assumed to match
        /// </summary>
        /// <param name="target">the destination to modify</param>
        /// <param name="source">the source of values to use when modifying target</param>
        public static void AcceptModalCopy (ECInstanceListSet target, ECInstanceListSet source)
            {
            IEnumerator targetEnum = (IEnumerator)target.GetEnumerator ();
            IEnumerator sourceEnum = (IEnumerator)source.GetEnumerator ();

            bool targetBool = targetEnum.MoveNext ();
            bool sourceBool = sourceEnum.MoveNext ();

            // Lists and instances are paired by position, as MakeModalCopy produced them. Any
            // extra lists or instances on either side are ignored.
            while (targetBool && (sourceBool != false))
                {
                ECInstanceList targetList = (ECInstanceList)targetEnum.Current;
                ECInstanceList sourceList = (ECInstanceList)sourceEnum.Current;
                IEnumerator targetListenum = (IEnumerator)targetList.GetEnumerator ();
                IEnumerator sourceListenum = (IEnumerator)sourceList.GetEnumerator ();

                bool targetListBool = targetListenum.MoveNext ();
                bool sourceListBool = sourceListenum.MoveNext ();

                while (targetListBool && (sourceListBool != false))
                    {
                    IECInstance targetInstance = (IECInstance)targetListenum.Current;
                    IECInstance sourceInstance = (IECInstance)sourceListenum.Current;

                    AcceptModalCopy (targetInstance, sourceInstance);

                    targetListBool = targetListenum.MoveNext ();
                    sourceListBool = sourceListenum.MoveNext ();
                    }

                targetBool = targetEnum.MoveNext ();
                sourceBool = sourceEnum.MoveNext ();
                }
            }
        #endregion //Public Static Members
        #region ContextMenu

        /// <summary>
        /// A helper function to find a specific context menu entry by name in a set of menu collections
        /// (see MultiPropertyGrid.GetGridContextMenuName)
        /// </summary>
        /// <param name="menuCollection">the set of context menu entries to search</param>
        /// <param name="menuEntryToLocate">the name of the entry to locate.</param>
        /// <returns>The instance of the specified menu entry or null if not found</returns>
        public static IECContextMenuEntry FindContextMenuEntryByName(ContextMenuEntryArray menuCollection, string menuEntryToLocate)
            {
            foreach (IECContextMenuEntry entry in menuCollection)
                {
                // This is an ordinal, case-sensitive comparison that returns the first entry with
                // that name. An entry with a null Name would throw.
                if (entry.Name.CompareTo(menuEntryToLocate) == 0)
                    return entry;
                }
            return null;
            }

        #endregion

        //*****
        // PropertyCategory enum and supporting code and attributes
        //*****
        #region Property Categories
        /// <summary>
        /// The standard set of property categories
        /// </summary>
        [Flags]
        public enum PropertyCategory
            {
            /// <summary>Miscellaneous category</summary>
            Miscellaneous   = 0x00000000,

            /// <summary>General category</summary>
            General         = 0x00000001,

            /// <summary>Extended category</summary>
            Extended        = 0x00000002,

            /// <summary>Raw-data category</summary>
            RawData         = 0x00000004,

            /// <summary>Geometry category</summary>
            Geometry        = 0x00000008,

            /// <summary>Groups category</summary>
            Groups          = 0x00000010,

            /// <summary>Material category</summary>
            Material        = 0x00000020,

            /// <summary>Relationships category</summary>
            Relationships   = 0x00000040,

            /// <summary>All categories, for use with property adapter attributes</summary>
            All             = -1
            }


        /// <summary>
        /// Only General is expanded by default. For flag combinations and All, the switch falls to
        /// default.
        /// </summary>
        internal static bool GetCategoryDefaultExpand(PropertyCategory category)
            {
            switch (category)
                {
                case PropertyCategory.General:
                    return true;
                default:
                    return false;
                }
            }

        internal static string GetCategoryName(PropertyCategory category)
            {
            switch (category)
                {
                case PropertyCategory.General:
                    return "General";
                case PropertyCategory.Extended:
                    return "Extended";
                case PropertyCategory.RawData:
                    return "RawData";
                case PropertyCategory.Geometry:
                    return "Geometry";
                case PropertyCategory.Groups:
                    return "Groups";
                case PropertyCategory.Material:
                    return "Material";
                case PropertyCategory.Relationships:
                    return "Relationships";
                default:
                    return "Miscellaneous";
                }
            }

        internal static string GetCategoryDisplayLabel(PropertyCategory category)
            {
            switch (category)
                {
                case PropertyCategory.General:
                    return ECObjects.GetLocalizedString ("General");
                case PropertyCategory.Extended:
                    return ECObjects.GetLocalizedString ("Extended");
                case PropertyCategory.RawData:
                    return ECObjects.GetLocalizedString ("RawData");
                case PropertyCategory.Geometry:
                    return ECObjects.GetLocalizedString ("Geometry");
                case PropertyCategory.Groups:
                    return ECObjects.GetLocalizedString ("Groups");
                case PropertyCategory.Material:
                    return ECObjects.GetLocalizedString ("Material");
                case PropertyCategory.Relationships:
                    return ECObjects.GetLocalizedString ("Relationships");
                default:
                    return ECObjects.GetLocalizedString ("Miscellaneous");
                }
            }

        /// <summary>
        /// Example: Groups is 200000 + 2000 = 202000, just above Material at 201000 and Extended at
        /// 200000, while Relationships is 199000. Unknown values and Miscellaneous get 1000, just
        /// above RawData at 0.
        /// </summary>
        internal static int GetCategoryPriority(PropertyCategory category)
            {
            switch (category)
                {
                case PropertyCategory.General:
                    return CategorySortPriorityVeryHigh;
                case PropertyCategory.Extended:
                    return CategorySortPriorityMedium;
                case PropertyCategory.RawData:
                    return CategorySortPriorityVeryLow;
                case PropertyCategory.Geometry:
                    return CategorySortPriorityHigh;
                case PropertyCategory.Groups:
                    return CategorySortPriorityMedium + 2000;
                case PropertyCategory.Material:
                    return CategorySortPriorityMedium + 1000;
                case PropertyCategory.Relationships:
                    return CategorySortPriorityMedium - 1000;
                default:
                    return CategorySortPriorityVeryLow + 1000;
                }
            }
        #endregion

        //*****
        // PropertyExtendedType enum and supporting code and attributes
        //*****
        #region ExtendedTypes
        /*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*
        | Code that supports extended type
        *---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*/
        /// <summary>
        /// The old UI standard property extended types.
        /// </summary>
        public enum PropertyExtendedType
            {
            /// <summary>Property isn't standard, use the ExtendTypeClass Name property to find this property's type.</summary>
            NotStandard = -1,

            /// <summary>The ElementType associated with the element.</summary>
            ElementType          = 1,

            Level                = 2,
            Color                = 3,
            Weight               = 4,
            Style                = 5,
            ElementClass         = 6,
            Coordinates          = 7,
            Distance             = 8,
            Area                 = 9,
            Volume               = 10,
            Angle                = 11,
            EditableArray        = 12,
            ElementTemplate      = 13,
            Scale                = 14,
            TextStyle            = 15,
            RenderingMaterial    = 16,
            DirectionAngle       = 17,
            /// <summary>
            /// Units for this point type are always treated as meters.
            /// </summary>
            UnitlessPoint        = 18,   // Point type that units are treated as meters always
            NamedScale           = 19,
            ProjectionNamedGroup = 20,
            ProjectionMapping    = 21,
            Transparency         = 22,
            DetailSymbolTemplate = 23,
            /// <summary>
            /// The stored value is divided by a binary factor for display, for example kB.
            /// </summary>
            FileSize             = 24,   // Signed int32, with possible binary factor e.g. kB.  Value is divided by factor.
            FileSizeLong         = 25,   // Unsigned int64, with possible binary factor e.g. kB.  Value is divided by factor.
            DisplayPriority      = 26    // DisplayPriority - Overlap Display Priority.
            }

        // Local name strings for the values above.
        internal static string GetStandardExtendedTypeName
            (
            PropertyExtendedType extendedType
            )
            {
            switch (extendedType)
                {
                case PropertyExtendedType.ElementType:              return "ElementType";
                case PropertyExtendedType.Level:                    return "Level";
                case PropertyExtendedType.Color:                    return "Color";
                case PropertyExtendedType.Weight:                   return "Weight";
                case PropertyExtendedType.Style:                    return "Style";
                case PropertyExtendedType.ElementClass:             return "ElementClass";
                case PropertyExtendedType.Coordinates:              return "Coordinates";
                case PropertyExtendedType.Distance:                 return "Distance";
                case PropertyExtendedType.Area:                     return "Area";
                case PropertyExtendedType.Volume:                   return "Volume";
                case PropertyExtendedType.Angle:                    return "Angle";
                case PropertyExtendedType.EditableArray:            return "EditableArray";
                case PropertyExtendedType.ElementTemplate:          return "ElementTemplate";
                case PropertyExtendedType.Scale:                    return "Scale";
                case PropertyExtendedType.TextStyle:                return "TextStyle";
                case PropertyExtendedType.RenderingMaterial:        return "RenderingMaterial";
                case PropertyExtendedType.DirectionAngle:           return "DirectionAngle";
                case PropertyExtendedType.UnitlessPoint:            return "UnitlessPoint";
                case PropertyExtendedType.NamedScale:               return "NamedScale";
                case PropertyExtendedType.ProjectionNamedGroup:     return "ProjectionNamedGroup";
                case PropertyExtendedType.ProjectionMapping:        return "ProjectionMapping";
                case PropertyExtendedType.Transparency:             return "Transparency";
                case PropertyExtendedType.DetailSymbolTemplate:     return "DetailSymbolTemplate";
                case PropertyExtendedType.FileSize:                 return "FileSize";
                case PropertyExtendedType.FileSizeLong:             return "FileSizeLong";
                case PropertyExtendedType.DisplayPriority:          return "DisplayPriority";
                // NotStandard and unlisted values all map to "unknown". Converters registered for
                // any of them by enum therefore share one map key.
                default:                                            return "unknown";
                }
            }
        #endregion

        //*****
        // EditorCustomAttributes classes and supporting code/constants
        //*****
        #region ECMetaData supporting code
        /*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*
        | Code that supports EditorCustomAttributes
        *---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*---*/
        internal const string EDITOR_SCHEMA_NAME = "EditorCustomAttributes";

        internal const string EXTENDEDTYPE_CLASSNAME                = "ExtendType";
        internal const string MEMBER_EXTENDEDTYPE_CLASSNAME         = "MemberExtendedType";
        internal const string PROPERTY_PRIORITY_CLASSNAME           = "PropertyPriority";
        internal const string CLASS_PRIORITY_CLASSNAME              = "ClassPriority";
        internal const string CATEGORY_CLASSNAME                    = "Category";
        internal const string STANDARD_VALUES_CLASSNAME             = "StandardValues";
        internal const string BOOLEAN_DISPLAY_CLASSNAME             = "BooleanDisplay";
        internal const string BOOLEAN_EXPRESSION_CLASSNAME          = "UseBooleanInExpressions";
        internal const string FORMAT_STRING_CLASSNAME               = "Format";
        internal const string MEMBERS_INDEPENDENT_CLASSNAME         = "MembersIndependent";
        internal const string HIDE_PROPERTY_CLASSNAME               = "HideProperty";
        internal const string HIDE_MEMBERS_CLASSNAME                = "HideMembers";
        internal const string ALWAYS_EXPAND_CLASSNAME               = "AlwaysExpand";
        internal const string DWG_PROPERTYNAME_CLASSNAME            = "DWGProperty";
        internal const string DWG_FORMAT_CLASSNAME                  = "DWGFormat";
        internal const string REQUIRES_RELOAD_CLASSNAME             = "RequiresReload";
        internal const string REQUIRES_REFRESH_CLASSNAME            = "RequiresRefresh";
        internal const string DONT_SHOW_NULL_PROPS_CLASSNAME        = "DontShowNullProperties";
        internal const string IGNOREZ_CLASSNAME                     = "IgnoreZ";
        internal const string ARRAY_BEHAVIOR_CLASSNAME              = "ArrayBehaviorAttributes";
        internal const string FILEPICKER_INFO_CLASSNAME             = "FilePickerAttributes";
        internal const string STRIKE_THRU_CLASSNAME                 = "StrikethroughSpecification";
        internal const string MEMBER_NAME_FROM_VALUE_CLASSNAME      = "ArrayMemberNameFromValue";
        #endregion

        //*****
        // PropertySortPriorityXXXX and CategorySortPriorityXXXX constants and constructor function, static member variables, functions that get / set them
        //*****
        #region SortPriorities and Cat info
        /// <summary>Group PropertySortPriorityVeryHigh</summary>
        public const int PropertySortPriorityVeryHigh   = 400000;
        /// <summary>Group PropertySortPriorityHigh</summary>
        public const int PropertySortPriorityHigh       = 300000;
        /// <summary>Group PropertySortPriorityMedium</summary>
        public const int PropertySortPriorityMedium     = 200000;
        /// <summary>Group PropertySortPriorityLow</summary>
        public const int PropertySortPriorityLow        = 100000;
        /// <summary>Group PropertySortPriorityVeryLow</summary>
        public const int PropertySortPriorityVeryLow    = 0;
        /// <summary>Category CategorySortPriorityVeryHigh</summary>
        public const int CategorySortPriorityVeryHigh   = 400000;
        /// <summary>Category CategorySortPriorityHigh</summary>
        public const int CategorySortPriorityHigh       = 300000;
        /// <summary>Category CategorySortPriorityMedium</summary>
        public const int CategorySortPriorityMedium     = 200000;
        /// <summary>Category CategorySortPriorityLow</summary>
        public const int CategorySortPriorityLow        = 100000;
        /// <summary>Category CategorySortPriorityVeryLow</summary>
        public const int CategorySortPriorityVeryLow    = 0;
        /// <summary>Name of the top-level custom category for instances:  "InstanceCategory"</summary>
        public const string InstanceCategory            = "InstanceCategory";
        /// <summary>Name of the top-level custom attribute for displaying null valued properties:  "ShowNullProperties"</summary>
        public const string ShowNullProperties = "ShowNullProperties";


        private static int[] s_pointComponentDisplayOrder;
        private static string[] s_pointComponentLabels;

        /// <summary>
        /// The order of the display of point components (X, Y, Z) -- must be a permutation of 0, 1, 2
        /// </summary>
        /// <value>The display order of the X, Y and Z point components.</value>
        public static int[] PointComponentDisplayOrder
            {
            get
                {
                return s_pointComponentDisplayOrder;
                }
            set
                {
                // Null is accepted and clears the order. Three ints that each hold 0, 1 and 2 also
                // rule out duplicates, because each value is present.
                if (null != value)
                    {
                    if (3 != value.Length)
                        throw new ECObjectsException.ArgumentError ("MustBeThreeInts");

                    for (int i = 0; i < 3; i++)
                        {
                        if ((value[0] != i) && (value[1] != i) && (value[2] != i))
                            throw new ECObjectsException.ArgumentError ("MustHave012");
                        }
                    }

                s_pointComponentDisplayOrder = value;
                }
            }

        /// <summary>
        /// The labels for the point components (X, Y and Z)
        /// </summary>
        /// <value>The display labels for the X, Y and Z point components.</value>
        public static string[] PointComponentLabels
            {
            get
                {
                return s_pointComponentLabels;
                }
            set
                {
                // Null clears the labels. Otherwise exactly three non-null strings are needed,
                // though empty strings are allowed.
                if (null != value)
                    {
                    if (3 != value.Length ||
                        null == value[0] || null == value[1] || null == value[2])
                        throw new ECObjectsException.ArgumentError ("MustBeThreeStrings");
                    }

                s_pointComponentLabels = value;
                }
            }
        #endregion

        //*****
        // EditorCustomAttribute ExtendedType schema cache functions
        //*****
        #region ECSchema ExtenedType registration
        private static IDictionary s_extendedTypeTypeConverterMap;
        private static IDictionary s_extendedTypePropertyValueFormatterMap;
        private static IDictionary s_extendedTypeWinformTypeEditorMap;
        private static IDictionary s_extendedTypePropertyValueUIHandlerMap;

        internal static IECSchema EditorCustomAttributesSchema
            {
            get
                {
                // This is not thread safe!
                if (null == s_editorCustomAttributesSchema)
                    {
                    // The schema is looked up lazily and then cached for the process. A failed
                    // lookup throws and leaves the cache null, so the next call tries again.
                    s_editorCustomAttributesSchema = ECObjects.LocateSchema (
                        EDITOR_SCHEMA_NAME, SchemaMatchType.Latest, null, null);

                    if (null == s_editorCustomAttributesSchema)
                        throw ThrowingPolicy.Apply (new Bentley.Exceptions.EnvironmentalException
                            ("Failed to locate ECSchema \"EditorCustomAttributes\" which should always be locatable via StandardSchemaLocator."));
                    }
                return s_editorCustomAttributesSchema;
                }
            }

        private static IECSchema s_editorCustomAttributesSchema;

        internal static IECClass ExtendedTypeClass
            {
            get
                {
                return EditorCustomAttributesSchema.GetClass (EXTENDEDTYPE_CLASSNAME);
                }
            }

        /// <summary>
        /// Get a standard extended type attribute (EditorCustomAttributes.ECSchemaXML schema "ExtendType" class) for this property if
        /// there is an ECProperty extended type with this name.  If ECProperty extended type was not one of the
        /// standard extended types it will be NotStandard and the extendend type instance can be used to find
        /// the user name.  NotStandard is returned if there is no extended type custom attribute for the supplied property.
        /// </summary>
        /// <param name="property"></param>
        /// <returns>The standard extended type of the property, or NotStandard</returns>
        public static PropertyExtendedType GetExtendedType (IECProperty property)
            {
            IECInstance extendedTypeInstance;
            if (null != (extendedTypeInstance = property.GetCustomAttributes (EXTENDEDTYPE_CLASSNAME)))
                {
                IECPropertyValue standardValue = extendedTypeInstance.GetPropertyValue ("Standard");
                if (null != standardValue && false == standardValue.IsNull)
                    {
                    // The stored integer is cast without a range check, so an unlisted value
                    // becomes an enum value that GetStandardExtendedTypeName maps to "unknown".
                    return (PropertyExtendedType)standardValue.IntValue;
                    }
                }
            return PropertyExtendedType.NotStandard;
            }

        /// <summary>
        /// Get the user defined Extended Type name for a property, if any.
        /// </summary>
        /// <param name="property"></param>
        /// <returns>null if not defined</returns>
        public static string GetExtendedTypeName (IECProperty property)
            {
            IECInstance extendedTypeInstance;
            if (null != (extendedTypeInstance = property.GetCustomAttributes (EXTENDEDTYPE_CLASSNAME)))
                {
                IECPropertyValue standardValue = extendedTypeInstance.GetPropertyValue ("Standard");
                if (null != standardValue && false == standardValue.IsNull)
                    {
                    // A non-null Standard takes precedence over Name, even when Name is also set.
                    return GetStandardExtendedTypeName ((PropertyExtendedType)standardValue.IntValue);
                    }

                return extendedTypeInstance["Name"].StringValue;
                }
            return null;
            }

        /// <summary>
        /// Set an extended type for an ECProperty to one of the standard ExtendedTypes
        /// </summary>
        /// <param name="property">The target ECProperty</param>
        /// <param name="extendedType">The extended type to set for the property</param>
        public static void SetExtendedType (IECProperty property, PropertyExtendedType extendedType)
            {
            IECInstance extendedTypeInstance = ExtendedTypeClass.CreateInstance ();
            extendedTypeInstance["Standard"].IntValue = (int)extendedType;
            property.SetCustomAttribute (extendedTypeInstance);

            }

        /// <summary>
        /// set an extended type instance value, for example,by calling CreateExtendedType. Will throw
        /// InvalidCustomAttributes exception if the supplied instance is not an extended type instance.
        /// </summary>
        public static void SetExtendedType (IECProperty property, IECInstance extendedTypeInstance)
            {
            // Reference comparison with the class from the located schema means instances made
            // from a different copy of that schema are rejected.
            if (extendedTypeInstance.ClassDefinition != ExtendedTypeClass)
                throw new ECObjectsException.InvalidCustomAttribute
                    ("CustomAttributeWrongClass");

            property.SetCustomAttribute (extendedTypeInstance);
            }

        internal static IECClass MemberExtendedTypeClass
            {
            get
                {
                return EditorCustomAttributesSchema.GetClass (MEMBER_EXTENDEDTYPE_CLASSNAME);
                }
            }


        /// <summary>
        /// Set an extended type custom attribute (EditorCustomAttributes.ECSchemaXML schema "MemberExtendedType" class) for this property if
        /// there is an ECProperty extended type with this name.  If ECProperty extended type was not one of the
        /// standard extended types it will be NotStandard and the extendend type instance can be used to find
        /// the user name.  InvalidCustomAttribute is thrown if the ECProperty is not an array type
        /// </summary>
        /// <param name="property">The property to set the member extended type attribute on.</param>
        /// <param name="extendedType">The extended type of the property.</param>
        public static void SetMemberExtendedType (IECProperty property, PropertyExtendedType extendedType)
            {
            if (!(property.Type is IECArrayType))
                throw new ECObjectsException.InvalidCustomAttribute
                    ("MemberExtendedTypeNonArray");

            IECInstance extendedTypeInstance = MemberExtendedTypeClass.CreateInstance ();
            extendedTypeInstance["Standard"].IntValue = (int)extendedType;
            property.SetCustomAttribute (extendedTypeInstance);

            }

        /// <summary>
        /// Set an extended type instance value, for example, by calling CreateExtendedType. Throws
        /// InvalidCustomAttributes exception if the supplied instance is not an extended type instance or
        /// ECProperty is not an array type.
        /// </summary>
        public static void SetMemberExtendedType (IECProperty property, IECInstance extendedTypeInstance)
            {
            if (!(property.Type is IECArrayType))
                throw new ECObjectsException.InvalidCustomAttribute
                    ("MemberExtendedTypeNonArray");

            if (extendedTypeInstance.ClassDefinition != ExtendedTypeClass)
                throw new ECObjectsException.InvalidCustomAttribute
                    ("CustomAttributeWrongClass");

            // Only the Name is copied into a new MemberExtendedType instance. Any Standard value
            // in the supplied instance is lost.
            IECInstance memberExtendedTypeInstance = MemberExtendedTypeClass.CreateInstance ();
            memberExtendedTypeInstance["Name"].StringValue = extendedTypeInstance["Name"].StringValue;
            property.SetCustomAttribute (memberExtendedTypeInstance);
            }

        /// <summary>
        /// Set an extended type for a TypeConverter.  The supplied TypeConverter takes precedence over an
        /// ExtendedType and an ECPrimitive type converter.  Throws InvalidCustomAttribute if this type
        /// converter does not inherit from Typeconverter.
        /// </summary>
        public static void SetExtendedTypeTypeConverter (PropertyExtendedType extendedType, Type typeConverter)
            {
            if (false == typeof (TypeConverter).IsAssignableFrom (typeConverter))
                throw new ECObjectsException.InvalidCustomAttribute ("NotTypeConverter");

            if (null == s_extendedTypeTypeConverterMap)
                s_extendedTypeTypeConverterMap = new ListDictionary ();

            string typeName = GetStandardExtendedTypeName (extendedType);

            // The registration maps are keyed by name, and re-registering replaces the old entry,
            // so the last call wins. ListDictionary searches linearly, which suits the few entries
            // it holds.
            if (s_extendedTypeTypeConverterMap.Contains (typeName))
                s_extendedTypeTypeConverterMap.Remove (typeName);

            s_extendedTypeTypeConverterMap.Add (typeName, typeConverter);
            }

        /// <summary>
        /// Set an extended type for an IECPrimitiveValueFormatter.  This is between an ExtendedType and
        /// ECPrimitiveType converter.
        /// </summary>
        public static void SetExtendedTypePropertyValueFormatter (PropertyExtendedType extendedType, IECPropertyValueFormatter typeConverter)
            {
            if (null == s_extendedTypePropertyValueFormatterMap)
                s_extendedTypePropertyValueFormatterMap = new ListDictionary ();

            string typeName = GetStandardExtendedTypeName (extendedType);

            if (s_extendedTypePropertyValueFormatterMap.Contains (typeName))
                s_extendedTypePropertyValueFormatterMap.Remove (typeName);

            s_extendedTypePropertyValueFormatterMap.Add (typeName, typeConverter);
            }

        /// <summary>
        /// Set an IECPrimitiveValueFormatter for an extended type instance value, for example,
        /// by calling CreateExtendedType.  This is between an ExtendedType and ECPrimitiveType converter.
        /// </summary>
        public static void SetExtendedTypePropertyValueFormatter (IECInstance extendedTypeInstance, IECPropertyValueFormatter typeConverter)
            {
            if (null == s_extendedTypePropertyValueFormatterMap)
                s_extendedTypePropertyValueFormatterMap = new ListDictionary ();

            // Instance names share the key space with standard type names and primitive type
            // names. A custom type named like a standard one overrides it.
            string typeName = extendedTypeInstance["Name"].StringValue;

            if (s_extendedTypePropertyValueFormatterMap.Contains (typeName))
                s_extendedTypePropertyValueFormatterMap.Remove (typeName);

            s_extendedTypePropertyValueFormatterMap.Add (typeName, typeConverter);
            }

        /// <summary>
        /// Set an IECPrimitiveValueFormatter for all properties of a particular primitive type,
        /// that have no Extended Type.  This uses the BUILTIN xml namespace for automatic
        /// inclusion of the built-in primitive type formatters.
        /// </summary>
        /// <param name="primitiveType">The primitive type.</param>
        /// <param name="typeConverter">The type converter.</param>
        public static void SetExtendedTypePropertyValueFormatter (IECPrimitiveType primitiveType, IECPropertyValueFormatter typeConverter)
            {
            if (null == s_extendedTypePropertyValueFormatterMap)
                s_extendedTypePropertyValueFormatterMap = new ListDictionary ();

            // Primitive formatters are keyed by the primitive type name, so they share this map
            // with extended type names.
            string typeName = primitiveType.Name;

            if (s_extendedTypePropertyValueFormatterMap.Contains (typeName))
                s_extendedTypePropertyValueFormatterMap.Remove (typeName);

            s_extendedTypePropertyValueFormatterMap.Add (typeName, typeConverter);
            }

        /// <summary>
        /// Set a type converter for an extended type instance value, for example, by calling CreateExtendedType.
        /// The supplied TypeConverter takes precedence over an ExtendedType and an ECPrimitive type converter.
        /// Throws InvalidCustomAttribute if this type converter does not inherit from Typeconverter.
        /// </summary>
        public static void SetExtendedTypeTypeConverter (IECInstance extendedTypeInstance, Type typeConverter)
            {
            if (false == typeof (TypeConverter).IsAssignableFrom (typeConverter))
                throw new ECObjectsException.InvalidCustomAttribute ("NotTypeConverter");

            if (extendedTypeInstance.ClassDefinition != ExtendedTypeClass)
                throw new ECObjectsException.InvalidCustomAttribute ("CustomAttributeWrongClass");

            if (null == s_extendedTypeTypeConverterMap)
                s_extendedTypeTypeConverterMap = new ListDictionary ();

            string typeName = extendedTypeInstance["Name"].StringValue;

            if (s_extendedTypeTypeConverterMap.Contains (typeName))
                s_extendedTypeTypeConverterMap.Remove (typeName);

            s_extendedTypeTypeConverterMap.Add (typeName, typeConverter);
            }

        /// <summary>
        /// Set an extended type for an UITypeEditor.  The supplied UITypeEditor takes precedence over an
        /// ExtendedType and an ECPrimitive UITypeEditor.
        /// </summary>
        public static void SetExtendedTypeWinFormUIEditor (PropertyExtendedType extendedType, Type typeEditor)
            {
            if (null == s_extendedTypeWinformTypeEditorMap)
                s_extendedTypeWinformTypeEditorMap = new ListDictionary ();

            // can't register extended types that don't have a standard enum value.
            string typeName = GetStandardExtendedTypeName(extendedType);

            if (s_extendedTypeWinformTypeEditorMap.Contains (typeName))
                s_extendedTypeWinformTypeEditorMap.Remove (typeName);

            s_extendedTypeWinformTypeEditorMap.Add (typeName, typeEditor);
            }

        /// <summary>
        /// Set a winform UITypeEditor for an extended type instance value, for example, by calling CreateExtendedType.
        /// The supplied UITypeEditor takes precedence over an ExtendedType and an ECPrimitive UITypeEditor.
        /// </summary>
        public static void SetExtendedTypeWinFormUIEditor (IECInstance extendedTypeInstance, Type typeEditor)
            {
            if (extendedTypeInstance.ClassDefinition != ExtendedTypeClass)
                throw new ECObjectsException.InvalidCustomAttribute ("CustomAttributeWrongClass");

            if (null == s_extendedTypeWinformTypeEditorMap)
                s_extendedTypeWinformTypeEditorMap = new ListDictionary ();

            string typeName = extendedTypeInstance["Name"].StringValue;

            if (s_extendedTypeWinformTypeEditorMap.Contains (typeName))
                s_extendedTypeWinformTypeEditorMap.Remove (typeName);

            s_extendedTypeWinformTypeEditorMap.Add (typeName, typeEditor);
            }

        /// <summary>
        /// Register a PropertyValueUIHandler for an extended type instance value, for example, by calling CreateExtendedType.
        /// </summary>
        public static void SetExtendedTypePropertyValueUIHandler (IECInstance extendedTypeInstance,
                                                                PropertyValueUIHandler del)
            {
            if (extendedTypeInstance.ClassDefinition != ExtendedTypeClass)
                throw new ECObjectsException.InvalidCustomAttribute
                    ("CustomAttributeWrongClass");

            if (null == s_extendedTypePropertyValueUIHandlerMap)
                s_extendedTypePropertyValueUIHandlerMap = new ListDictionary ();

            string typeName = extendedTypeInstance["Name"].StringValue;

            if (s_extendedTypePropertyValueUIHandlerMap.Contains (typeName))
                s_extendedTypePropertyValueUIHandlerMap.Remove (typeName);

            s_extendedTypePropertyValueUIHandlerMap.Add (typeName, del);
            }

        /// <summary>
        /// Returns the PropertyValueUIHandler registered for an extended type instance, or null if none.
        /// </summary>
        /// <param name="extendedTypeInstance">an ExtendType or MemberExtendedType custom attribute instance</param>
        /// <returns>the registered handler, or null</returns>
        public static PropertyValueUIHandler GetExtendedTypePropertyValueUIHandler (IECInstance extendedTypeInstance)
            {
            if (null == s_extendedTypePropertyValueUIHandlerMap)
                return null;

            // Both ExtendType and MemberExtendedType instances are accepted. Anything else gets
            // null, not an exception.
            if (extendedTypeInstance.ClassDefinition != ExtendedTypeClass &&
                extendedTypeInstance.ClassDefinition != MemberExtendedTypeClass)
                return null;

            string typeName;
            IECPropertyValue standardValue = extendedTypeInstance["Standard"];
            if (false == standardValue.IsNull)
                {
                typeName = GetStandardExtendedTypeName ((PropertyExtendedType)standardValue.IntValue);
                }
            else
                {
                typeName = extendedTypeInstance["Name"].StringValue;
                }

            // The lookup yields null when nothing is registered under that name.
            return (PropertyValueUIHandler)s_extendedTypePropertyValueUIHandlerMap[typeName];
            }

        private static Hashtable s_createdExtendedTypes;

        /// <summary>
        /// Create an extended type instance with a particular name that could be registered for use via SetExtendedTypePropertyValueFormatter and SetExtendedTypeTypeConverter and can
        /// also be returned as a known extended type via GetCustomAttributes when allowUserRegistered.
        /// </summary>
        public static IECInstance CreateExtendedType (string extendedTypeName)
            {
            IECInstance instance;
            // When the cache is first created, the lookup is skipped because the table is empty.
            // From then on, the same name always returns the same instance.
            if (null == s_createdExtendedTypes)
                s_createdExtendedTypes = new Hashtable ();
            else if (null != (instance = s_createdExtendedTypes[extendedTypeName] as IECInstance))
                return instance;

            instance = ExtendedTypeClass.CreateInstance ();
            instance["Name"].StringValue = extendedTypeName;
            s_createdExtendedTypes[extendedTypeName] = instance;
            return instance;
            }

        /// <summary>
        /// Returns an IECPropertyValueFormatter that has been registered using either SetExtendedTypePropertyValueFormatter.
        /// </summary>
        /// <remarks>NULL is returned if there is no IECPropertyValueFormatter registered for the ECProperty.</remarks>
        /// <param name="extendedTypeName">string naming the desired ExtendedType</param>
        /// <returns>IECPropertyValueFormatter for formating property values of the Type</returns>
        public static IECPropertyValueFormatter GetPropertyValueFormatter (string extendedTypeName)
            {
            if (null == s_extendedTypePropertyValueFormatterMap || null == extendedTypeName)
                return null;
            return (IECPropertyValueFormatter)s_extendedTypePropertyValueFormatterMap[extendedTypeName];
            }

        /// <summary>
        /// Returns an IECPropertyValueFormatter that has been registered using either SetExtendedTypePropertyValueFormatter.
        /// </summary>
        /// <remarks>NULL is returned if there is no IECPropertyValueFormatter registered for the ECProperty.</remarks>
        /// <param name="extendedTypeInstance">an ExtendType or MemberExtendedType custom attribute instance</param>
        /// <returns>IECPropertyValueFormatter for formating property values of the Type</returns>
        internal static IECPropertyValueFormatter GetPropertyValueFormatter (IECInstance extendedTypeInstance)
            {
            if (null == s_extendedTypePropertyValueFormatterMap)
                return null;

            if (extendedTypeInstance.ClassDefinition != ExtendedTypeClass &&
                extendedTypeInstance.ClassDefinition != MemberExtendedTypeClass)
                return null;

            string typeName;
            IECPropertyValue standardValue = extendedTypeInstance["Standard"];
            if (false == standardValue.IsNull)
                {
                typeName = GetStandardExtendedTypeName ((PropertyExtendedType)standardValue.IntValue);
                }
            else
                {
                typeName = extendedTypeInstance["Name"].StringValue;
                }

            return GetPropertyValueFormatter (typeName);
            }

        private static IECPropertyValueFormatter GetPropertyValueFormatter (IECProperty property, string customAttributeClassName)
            {
            IECInstance                 customAttribute;
            IECPropertyValueFormatter   valueFormatter = null;

            if (null != (customAttribute = property.GetCustomAttributes (customAttributeClassName)))
                valueFormatter = GetPropertyValueFormatter (customAttribute);

            return valueFormatter;
            }

        /// <summary>
        /// Returns an IECPropertyValueFormatter that has been registered using either SetExtendedTypePropertyValueFormatter, has no TypeConverter, or has a primitive property type was registered
        /// in that order of precedence.
        /// </summary>
        /// <remarks>NULL is returned if there is no IECPropertyValueFormatter registered for the ECProperty.</remarks>
        /// <param name="property"></param>
        /// <returns></returns>
        public static IECPropertyValueFormatter GetPropertyValueFormatter (IECProperty property)
            {
            IECPropertyValueFormatter ecPropertyFormatter;
            // The order is extended-type formatter first, then a type converter, which suppresses
            // formatting, then the primitive-type formatter.
            if (null != (ecPropertyFormatter = GetPropertyValueFormatter (property, ExtendedTypeClass.Name)))
                {
                return ecPropertyFormatter;
                }

            if (null != GetTypeConverter (property))
                return null;

            return GetPropertyValueFormatter (property.Type.Name);
            }
        /// <summary>
        /// Returns a TypeConverter that has been registered using SetExtendedTypeTypeConverter.
        /// </summary>
        /// <remarks>NULL is returned if there is no TypeConverter registered for the extended type.</remarks>
        /// <param name="extendedTypeInstance">an ExtendType or MemberExtendedType custom attribute instance</param>
        /// <returns></returns>
        public static Type GetTypeConverter (IECInstance extendedTypeInstance)
            {
            if (null == s_extendedTypeTypeConverterMap)
                return null;

            if (extendedTypeInstance.ClassDefinition != ExtendedTypeClass &&
                extendedTypeInstance.ClassDefinition != MemberExtendedTypeClass)
                return null;

            string typeName;
            IECPropertyValue standardValue = extendedTypeInstance["Standard"];
            if (false == standardValue.IsNull)
                {
                typeName = GetStandardExtendedTypeName ((PropertyExtendedType)standardValue.IntValue);
                }
            else
                {
                typeName = extendedTypeInstance["Name"].StringValue;
                }

            return (Type)s_extendedTypeTypeConverterMap[typeName];
            }

        private static Type GetTypeConverter (IECProperty property, string customAttributeClassName)
            {
            IECInstance     customAttribute;
            Type            typeConverter = null;

            bool            isPrimitiveType = property.Type is IECPrimitiveType;

            // For primitive properties, Format is checked before BooleanDisplay, and both take
            // precedence over any converter registered for the extended type.
            if (isPrimitiveType && null != property.GetCustomAttributes (FormatStringClass.Name))
                typeConverter = typeof (ECMultiInstancePropertyAdapter.ECFormattingTypeConverter);
            else if (isPrimitiveType && null != property.GetCustomAttributes (BooleanDisplayClass.Name))
                typeConverter = typeof (ECMultiInstancePropertyAdapter.ECBooleanDisplayTypeConverter);
            else if (null != (customAttribute = property.GetCustomAttributes (customAttributeClassName)))
                typeConverter = GetTypeConverter (customAttribute);

            return typeConverter;
            }

        /// <summary>
        /// Returns the TypeConverter for the property, including system type converters.
        /// </summary>
        public static System.Type GetTypeConverter (IECProperty property)
            {
            return GetTypeConverter (property, true);
            }

        /// <summary>
        /// Returns a TypeConverter that has been registered using SetExtendedTypeTypeConverter, is a System type converter for an ECPrimitiveProperty was registered
        /// in that order of precedence.
        /// </summary>
        /// <remarks>NULL is returned if there is no TypeConverter registered for the ECProperty.</remarks>
        /// <param name="property"></param>
        /// <param name="includeSystemTypeConverters">true if TypeConverters specificed for the native types of property should be used.</param>
        /// <returns></returns>
        public static Type GetTypeConverter(IECProperty property, bool includeSystemTypeConverters)
            {
            if (null == property)
                throw new ArgumentNullException("property");

            Type typeConverter = null;

            // StandardValues takes precedence over every other converter source.
            if (null != property.GetCustomAttributes(STANDARD_VALUES_CLASSNAME))
                return typeof(ECMultiInstancePropertyAdapter.ECStandardValuesTypeConverter);

            if (null != (typeConverter = GetTypeConverter(property, ExtendedTypeClass.Name)))
                return typeConverter;

            if (null != (typeConverter = ECMultiInstancePropertyAdapter.GetTypeConverter(property.Type)))
                return typeConverter;

            // The units-framework converter is checked only after extended-type and EC-type
            // converters have come back null.
            if (UnitsFrameworkTypeConverter.SupportsProperty(property))
                return typeof(UnitsFrameworkTypeConverter);

            if (includeSystemTypeConverters)
                {
                if (null != (typeConverter = ECMultiInstancePropertyAdapter.GetSystemTypeConverterForPrimitive(property.Type)))
                    return typeConverter;
                }

            return null;
            }

        /// <summary>
        /// Returns an instance of the TypeConverter for the property, including system type converters.
        /// </summary>
        public static TypeConverter GetTypeConverterInstance (IECProperty property)
            {
            return GetTypeConverterInstance (property, true);
            }

        /// <summary>
        /// Using GetTypeConverter(property, includeSystemTypeConverters), create an instance if non-null, using InvokeMember.
        /// </summary>
        public static TypeConverter GetTypeConverterInstance(IECProperty property, bool includeSystemTypeConverters)
            {
            return CreateTypeConverterInstance(GetTypeConverter(property, includeSystemTypeConverters));
            }

        /// <summary>
        /// Create an instance of a type if non-null, using InvokeMember and casting to TypeConverter if successful.
        /// </summary>
        /// <param name="converterType"></param>
        /// <returns></returns>
        private static TypeConverter CreateTypeConverterInstance (Type converterType)
            {
            if (null != converterType)
                {
                try
                    {
                    // The converter must have a public parameterless constructor. Any failure,
                    // including a failed cast, comes back as null instead of an exception.
                    return (TypeConverter)
                        converterType.InvokeMember(null,
                        System.Reflection.BindingFlags.Instance |
                        System.Reflection.BindingFlags.Public |
                        System.Reflection.BindingFlags.CreateInstance,
                        null,
                        null,
                        null);
                    }
                catch (Exception)
                    {
                    }
                }

            return null;
            }

        /// <summary>
        /// Returns a TypeConverter that has been registered using SetMemberExtendedTypeTypeConverter.
        /// </summary>
        /// <remarks>NULL is returned if there is no TypeConverter registered for the element of the ECArrayProperty.</remarks>
        /// <param name="property"></param>
        /// <returns></returns>
        public static Type GetMemberTypeConverter (IECProperty property)
            {
            // Format and BooleanDisplay attributes on a primitive property take precedence here
            // too.
            return GetTypeConverter (property, MemberExtendedTypeClass.Name);
            }

        /// <summary>
        /// Using GetMemberTypeConverter(property), create an instance if non-null, using InvokeMember.
        /// </summary>
        public static TypeConverter GetMemberTypeConverterInstance (IECProperty property)
            {
            return CreateTypeConverterInstance (GetMemberTypeConverter (property));
            }

        internal static Type GetUITypeEditor (IECInstance extendedTypeInstance, bool winForm)
            {
            // The winForm flag is not consulted; only the WinForms editor map is searched.
            if (null == s_extendedTypeWinformTypeEditorMap)
                return null;

            if (extendedTypeInstance.ClassDefinition != ExtendedTypeClass &&
                extendedTypeInstance.ClassDefinition != MemberExtendedTypeClass)
                return null;

            string typeName;
            IECPropertyValue standardValue = extendedTypeInstance["Standard"];
            if (false == standardValue.IsNull)
                {
                typeName = GetStandardExtendedTypeName ((PropertyExtendedType)standardValue.IntValue);
                }
            else
                {
                typeName = extendedTypeInstance["Name"].StringValue;
                }

            return (Type)s_extendedTypeWinformTypeEditorMap[typeName];
            }
        #endregion

        #region ECProperty Priority

        internal static IECClass PropertyPriorityClass
            {
            get
                {
                return EditorCustomAttributesSchema.GetClass (PROPERTY_PRIORITY_CLASSNAME);
                }
            }

        internal static IECClass ClassPriorityClass
            {
            get
                {
                return EditorCustomAttributesSchema.GetClass (CLASS_PRIORITY_CLASSNAME);
                }
            }

        /// <summary>
        /// Set a sort priority for an ECProperty
        /// </summary>
        /// <param name="property">property to set the priority custom attribute on.</param>
        /// <param name="priority">the priority value (see constants)</param>
        public static void SetPriority
            (
            IECProperty property,
            int priority
            )
            {
            property.SetCustomAttribute (CreatePriorityAttribute (priority));
            }

        /// <summary>
        /// Retrieve the effective priority for a property.  Returns zero if the ECProperty has no priority custom attribute.
        /// </summary>
        /// <param name="property">the property to get the priority from.</param>
        /// <returns>zero, if no priority custom attribute set, else the priority value (see constants)</returns>
        public static int GetPropertyPriority
            (
            IECProperty property
            )
            {
            IECInstance priorityAttribute = property.GetCustomAttributes (PROPERTY_PRIORITY_CLASSNAME);

            // A missing attribute and a null Priority both yield 0, which equals
            // PropertySortPriorityVeryLow.
            if (null != priorityAttribute && false == priorityAttribute["Priority"].IsNull)
                {
                return priorityAttribute["Priority"].IntValue;
                }
            return 0;
            }

        /// <summary>
        /// Create an instance of a Priority attribute (needed to be compiled into Schema XML for valid schema)
        /// </summary>
        public static IECInstance CreatePriorityAttribute (int priority)
            {
            IECInstance priorityAttr = PropertyPriorityClass.CreateInstance ();
            priorityAttr["Priority"].IntValue = priority;
            return priorityAttr;
            }

        #endregion

        #region ECProperty Category

        /* A category can be set by 2 ways
            Standard enum,
            Instance of the category struct */

        internal static IECClass CategoryClass
            {
            get
                {
                return EditorCustomAttributesSchema.GetClass (CATEGORY_CLASSNAME);
                }
            }

        /// <summary>
        /// Set a category for an ECClass or an ECProperty using one of the standard categories
        /// </summary>
        /// <param name="container"></param>
        /// <param name="category"></param>
        public static void SetCategory
            (
            IECCustomAttributeContainer container,
            PropertyCategory category
            )
            {
            container.SetCustomAttribute (CreateStandardCategoryAttribute (category));
            }

        /// <summary>
        /// Create an instance of a standard Category attribute (needed to be compiled into Schema XML for valid schema)
        /// </summary>
        public static IECInstance CreateStandardCategoryAttribute (PropertyCategory category)
            {
            IECInstance categoryAttr = CategoryClass.CreateInstance ();
            categoryAttr["Standard"].IntValue = (int)category;
            return categoryAttr;
            }

        /// <summary>
        /// Set a category for an ECClass or an ECProperty
        /// </summary>
        public static void SetCategory
            (
            IECCustomAttributeContainer container,
            IECInstance category
            )
            {
            if (category.ClassDefinition != CategoryClass)
                throw new ECObjectsException.InvalidCustomAttribute
                    ("CustomAttributeWrongClass");

            container.SetCustomAttribute (category);
            }

        internal static bool GetInstanceCategoryInformation
            (
            IECInstance instance,
            out string categoryName,
            out string displayLabel,
            out string description,
            out int categoryPriority,
            out bool categoryDefaultExpand
            )
            {
            categoryName = null;
            displayLabel = null;
            description = null;
            categoryPriority = 0;
            categoryDefaultExpand = false;

            if (null == instance)
                return false;

            // The method fails unless the instance carries InstanceCategory extended data, even
            // though the class name could otherwise serve as the fallback.
            if (!instance.ExtendedData.ContainsKey (InstanceCategory))
                return false;

            // check for the "InstanceCategory" Extended ECInstance on the instance
            IECInstance catStruct = instance.ExtendedData[InstanceCategory] as IECInstance;
            if (null == catStruct && null == instance.ClassDefinition)
                {
                return false;
                }

            if (null != catStruct)
                {
                if (false == catStruct["Name"].IsNull)
                    categoryName = catStruct["Name"].StringValue;

                if (false == catStruct["DisplayLabel"].IsNull)
                    displayLabel = catStruct["DisplayLabel"].StringValue;

                // A Description blocks the Standard lookup, because Standard is read only in the
                // else branch. A Name set alongside Standard is overwritten by the standard name.
                if (false == catStruct["Description"].IsNull)
                    description = catStruct["Description"].StringValue;
                else if (false == catStruct["Standard"].IsNull)
                    {
                    PropertyCategory standard = (PropertyCategory)catStruct["Standard"].IntValue;
                    categoryName = GetCategoryName (standard);
                    categoryDefaultExpand = GetCategoryDefaultExpand (standard);
                    displayLabel = GetCategoryDisplayLabel (standard);
                    categoryPriority = GetCategoryPriority (standard);
                    }

                // Explicit Priority and Expand values override those taken from Standard.
                if (false == catStruct["Priority"].IsNull)
                    categoryPriority = catStruct["Priority"].IntValue;

                if (false == catStruct["Expand"].IsNull)
                    categoryDefaultExpand = (bool)catStruct["Expand"].NativeValue;
                }

            // if we found the custom attribute above but didn't find a "standard" or "name" then
            // do the default.
            if (true == String.IsNullOrEmpty (categoryName))
                {
                categoryName = instance.ClassDefinition.Name;
                displayLabel = instance.ClassDefinition.DisplayLabel;

                categoryPriority = ECPropertyPane.CategorySortPriorityVeryHigh + 1000;
                categoryDefaultExpand = false;
                }

            return true;
            }

        /// <summary>
        /// Get the category name for a property (if any).
        /// </summary>
        /// <param name="displayLabel">out display label for the category if found</param>
        /// <param name="categoryPriority">out priority of the category if found</param>
        /// <param name="categoryDefaultExpand">out true if the category should be expanded by default, if found</param>
        /// <param name="property">the ECProperty to look for Category custom attribute on as well as look for the priority custom attribute</param>
        /// <param name="containingClass">the ECClass (if known) to examine for assigning categories with priority.</param>
        /// <returns>A string containing the category stored in the ECProperty, or the Miscellaneous category name if the property has no category custom attribute</returns>
        public static string GetCategoryInformation
            (
            out string displayLabel,
            out int categoryPriority,
            out bool categoryDefaultExpand,
            IECProperty property,
            IECClass containingClass
            )
            {
            string s;
            return GetCategoryInformation (out displayLabel, out s, out categoryPriority, out categoryDefaultExpand, property, containingClass);
            }

        internal static string GetCategoryInformation
            (
            out string displayLabel,
            out string description,
            out int categoryPriority,
            out bool categoryDefaultExpand,
            IECProperty property,
            IECClass containingClass
            )
            {
            string categoryStringValue = null;

            displayLabel = null;
            description = null;
            categoryPriority = ECPropertyPane.CategorySortPriorityVeryLow;
            categoryDefaultExpand = false;

            IECInstance categoryInstance;

            // The property's own category takes precedence, and the class-level category is used
            // only when the property has none.
            if (null != (categoryInstance = property.GetCustomAttributes (CATEGORY_CLASSNAME)) ||
                (null != containingClass && null != (categoryInstance = containingClass.GetCustomAttributes (CATEGORY_CLASSNAME))))
                {
                if (false == categoryInstance["Name"].IsNull)
                    categoryStringValue = categoryInstance["Name"].StringValue;

                if (false == categoryInstance["DisplayLabel"].IsNull)
                    displayLabel = categoryInstance["DisplayLabel"].StringValue;

                // As in the instance version, a Description suppresses Standard, and Standard
                // replaces Name.
                if (false == categoryInstance["Description"].IsNull)
                    description = categoryInstance["Description"].StringValue;
                else if (false == categoryInstance["Standard"].IsNull)
                    {
                    PropertyCategory standard = (PropertyCategory)categoryInstance["Standard"].IntValue;
                    categoryStringValue = GetCategoryName (standard);
                    categoryDefaultExpand = GetCategoryDefaultExpand (standard);
                    displayLabel = GetCategoryDisplayLabel (standard);
                    categoryPriority = GetCategoryPriority (standard);
                    }

                if (false == categoryInstance["Priority"].IsNull)
                    categoryPriority = categoryInstance["Priority"].IntValue;

                if (false == categoryInstance["Expand"].IsNull)
                    categoryDefaultExpand = (bool)categoryInstance["Expand"].NativeValue;
                }

            if (null == categoryStringValue)
                {
                categoryStringValue = GetCategoryName (PropertyCategory.Miscellaneous);
                // A class whose properties carry no Category at all is shown under its own label,
                // expanded, at priority 401000. In a mixed class, uncategorized properties go to
                // Miscellaneous instead.
                if (null != containingClass && ContainsOnlyUncategorizedProperties (containingClass))
                    {
                     displayLabel = containingClass.DisplayLabel;

                    categoryPriority = ECPropertyPane.CategorySortPriorityVeryHigh + 1000;
                       categoryDefaultExpand = true;
                    }
                else
                    displayLabel = GetCategoryDisplayLabel (PropertyCategory.Miscellaneous);
                }

            return categoryStringValue;
            }

        /// <summary>
        /// Only property-level Category attributes are checked here; a class-level one is not.
        /// </summary>
        private static bool ContainsOnlyUncategorizedProperties (IECClass ecClass)
            {
            foreach (IECProperty property in ecClass)
                {
                if (null != property.GetCustomAttributes (CATEGORY_CLASSNAME))
                    return false;
                }

            return true;
            }

        /// <summary>
        /// Create an instance of a Category attribute not associated with a standard category (needed to be compiled into Schema XML for valid schema)
        /// </summary>
        /// <param name="name">Name of the category as it can appear in a schema or UI.  Note, for the UI, to see the translation, the category name must be in the
        /// "DisplayPane" resource file.</param>
        /// <param name="displayLabel">The label/string to display as the category label instead of "Name".</param>
        /// <param name="description">Description for the category, used in mouseover in a stylesheet viewer.</param>
        /// <param name="sortPriority">The priority value (if non-zero, use ECPropertyPane constructors that allow you to turn off sorting by properties)</param>
        public static IECInstance CreateCategory
            (
            string name,
            string displayLabel,
            string description,
            int sortPriority
            )
            {
            IECInstance category = CategoryClass.CreateInstance ();
            category["Name"].StringValue = name;
            if (null != displayLabel)
                category["DisplayLabel"].StringValue = displayLabel;
            if (null != description)
                category["Description"].StringValue = description;
            // Priority is always written, so 0 is stored explicitly rather than left null.
            category["Priority"].IntValue = sortPriority;

            return category;
            }

        /// <summary>
        /// Create an instance of a Category attribute not associated with a standard category (needed to be compiled into Schema XML for valid schema)
        /// </summary>
        /// <param name="name">Name of the category as it can appear in a schema or UI.  Note, for the UI, to see the translation, the category name must be in the
        /// "DisplayPane" resource file.</param>
        /// <param name="displayLabel">The label/string to display as the category label instead of "Name".</param>
        /// <param name="description">Description for the category, used in mouseover in a stylesheet viewer.</param>
        /// <param name="sortPriority">The priority value (if non-zero, use ECPropertyPane constructors that allow you to turn off sorting by properties)</param>
        /// <param name="defaultExpand">Expand the category by default in the UI.  Ignored when the category is inferred from the ECClass name.</param>
        public static IECInstance CreateCategory
            (
            string name,
            string displayLabel,
            string description,
            int sortPriority,
            bool defaultExpand
            )
            {
            IECInstance category = CategoryClass.CreateInstance ();
            category["Name"].StringValue = name;
            if (null != displayLabel)
                category["DisplayLabel"].StringValue = displayLabel;
            if (null != description)
                category["Description"].StringValue = description;
            category["Priority"].IntValue = sortPriority;
            if (defaultExpand)
                category ["Expand"].IntValue = 1; //true

            return category;
            }

        #endregion

        #region ECProperty Standard Values
        internal static IECClass StandardValuesClass
            {
            get
                {
                return EditorCustomAttributesSchema.GetClass (STANDARD_VALUES_CLASSNAME);
                }
            }

        /// <summary>
        /// Set a Standard Int Values attribute on an IECProperty.
        /// </summary>
        /// <param name="property">The IECProperty of Built-in type integer to set the standard values on</param>
        /// <param name="mustBeFromList">Whether the value must be selected from list (or is the list hints converted to a Drop-List)</param>
        /// <param name="displayStrings">The array of strings that are displayed for the standardValues[]</param>
        /// <param name="standardValues">The array of int values that correspond to the displayStrings[]</param>
        public static void SetStandardIntValues
            (
            IECProperty property,
            bool mustBeFromList,
            string[] displayStrings,
            int[] standardValues
            )
            {
            IECPrimitiveType primType;

            if (null == (primType = property.Type as IECPrimitiveType) ||
                typeof (int) != primType.NativeCLRType)
                {
                throw new ECObjectsException.InvalidCustomAttribute
                    ("StandardIntOnlyOnInteger");
                }

            IECInstance instance = CreateStandardIntValuesAttribute (mustBeFromList, displayStrings, standardValues);
            property.SetCustomAttribute (instance);
            }

        /// <summary>
        /// Create a Standard Int Values attribute instance that can be used to set standard values on an IECProperty.
        /// </summary>
        /// <param name="mustBeFromList">Whether the value must be selected from list (or is the list hints converted to a Drop-List)</param>
        /// <param name="displayStrings">The array of strings that are displayed for the standardValues[]</param>
        /// <param name="standardValues">The array of int values that correspond to the displayStrings[]</param>
        public static IECInstance CreateStandardIntValuesAttribute
            (
            bool mustBeFromList,
            string[] displayStrings,
            int[] standardValues
            )
            {
            IECInstance instance = StandardValuesClass.CreateInstance ();

            // MustBeFromList is written only when false, so a true value relies on the schema's
            // default.
            if (!mustBeFromList)
                instance["MustBeFromList"].NativeValue = false;

            IECArrayValue valueMap;
            if (null != (valueMap = instance["ValueMap"] as IECArrayValue))
                {
                // The ValueMap array is indexed without being sized first. displayStrings must
                // hold at least as many entries as standardValues.
                for (int i = 0; i < standardValues.Length; i++)
                    {
                    IECStructValue struc = (IECStructValue)valueMap[i];
                    struc["Value"].IntValue = standardValues[i];
                    struc["DisplayString"].StringValue = displayStrings[i];
                    }
                }

            return instance;
            }

        #endregion

        #region ECProperty Use Boolean In Expressions
        internal static IECClass UseBooleanInExpressionsClass
            {
            get
                {
                return EditorCustomAttributesSchema.GetClass (BOOLEAN_EXPRESSION_CLASSNAME);
                }
            }

        /// <summary>
        /// Create a UseBooleanInExpressions attribute instance.
        /// </summary>
        public static IECInstance CreateUseBooleanInExpressionsAttribute ()
            {
            IECInstance instance = UseBooleanInExpressionsClass.CreateInstance ();
            return instance;
            }

        /// <summary>
        /// Set the UseBooleanInExpressions attribute on an IECProperty of Built-in type boolean
        /// </summary>
        /// <param name="property">the property to be a "true boolean" in expressions</param>
        public static void SetUseBooleanInExpressions (IECProperty property)
            {
            IECPrimitiveType primType;

            if (null == (primType = property.Type as IECPrimitiveType) ||
                typeof (bool) != primType.NativeCLRType)
                {
                throw new ECObjectsException.InvalidCustomAttribute
                    ("UseBooleanInExpressionsOnlyOnBoolean");
                }

            property.SetCustomAttribute (CreateUseBooleanInExpressionsAttribute ());
            }

        #endregion

        #region Bool to String Mappings
        internal static IECClass BooleanDisplayClass
            {
            get
                {
                return EditorCustomAttributesSchema.GetClass (BOOLEAN_DISPLAY_CLASSNAME);
                }
            }

        /// <summary>
        /// Set a BooleanDisplay attribute on an IECProperty of Built-in type boolean to specify the string to display for "True" and "False"
        /// instead of "True" and "False".
        /// </summary>
        /// <param name="property">The IECProperty of Built-in type boolean to set BooleanDisplay attribute on.</param>
        /// <param name="trueString">The string to display for true</param>
        /// <param name="falseString">The string to display for false</param>
        public static void SetBooleanDisplayStrings (IECProperty property, string trueString, string falseString)
            {
            IECPrimitiveType primType;

            if (null == (primType = property.Type as IECPrimitiveType) ||
                typeof (bool) != primType.NativeCLRType)
                {
                throw new ECObjectsException.InvalidCustomAttribute
                    ("DisplayStringsOnlyOnBoolean");
                }

            property.SetCustomAttribute (CreateBooleanDisplayStringsAttribute (trueString, falseString));
            }

        /// <summary>
        /// Create an instance of an BooleanDisplay attribute.
        /// </summary>
        public static IECInstance CreateBooleanDisplayStringsAttribute (string trueString, string falseString)
            {
            IECInstance instance = BooleanDisplayClass.CreateInstance ();
            instance["TrueString"].StringValue = trueString;
            instance["FalseString"].StringValue = falseString;
            return instance;
            }
        #endregion

        #region ECProperty Format
        internal static IECClass FormatStringClass
            {
            get
                {
                return EditorCustomAttributesSchema.GetClass (FORMAT_STRING_CLASSNAME);
                }
            }

        /// <summary>
        /// Set a Format attribute on an IECProperty to format its display.
        /// </summary>
        /// <param name="property">The property to set the Format attribute on.</param>
       /// <param name="formatString">A .Net format string that describes how to format the data to be displayed.</param>
        public static void SetFormatString
            (
            IECProperty property,
            string formatString
            )
            {
            if (!(property.Type is IECPrimitiveType))
                throw new ECObjectsException.InvalidCustomAttribute
                    ("FormatOnlyPrimitive");

            property.SetCustomAttribute (CreateFormatStringAttribute (formatString));
            }

        /// <summary>
        /// Create an instance of an format string attribute instance.
        /// </summary>
        public static IECInstance CreateFormatStringAttribute (string formatString)
            {
            IECInstance instance = FormatStringClass.CreateInstance ();
            instance["FormatString"].StringValue = formatString;
            return instance;
            }
        #endregion

        #region ECProperty Members Independent
        /* Struct members tell whether their members are marked to be independent of the other members */

        internal static IECClass MembersIndependentClass
            {
            get
                {
                return EditorCustomAttributesSchema.GetClass (MEMBERS_INDEPENDENT_CLASSNAME);
                }
            }

         /// <summary>
        /// Set a MembersIndependent attribute on a struct-type or array type property.
        /// </summary>
       /// <param name="property"></param>
        public static void SetMembersIndependent
            (
            IECProperty property
            )
            {
            if (!(property.Type is IECClass) && !(property.Type is IECArrayType))
                {
                throw new ECObjectsException.InvalidCustomAttribute
                    ("MembersIndependentOnlyOnStruct");
                }

            property.SetCustomAttribute (CreateMembersIndependentAttribute ());
            }

        /// <summary>
        /// If the property has the MembersIndependent attribute, return true
        /// </summary>
       /// <param name="property"></param>
        internal static bool GetMembersIndependent (IECProperty property)
            {
            return (null != property.GetCustomAttributes (MEMBERS_INDEPENDENT_CLASSNAME));
            }

        /// <summary>
        /// Create an instance of the MembersIndependent attribute (needed to be compiled into Schema XML for valid schema).
        /// </summary>
        public static IECInstance CreateMembersIndependentAttribute ()
            {
            return MembersIndependentClass.CreateInstance ();
            }

        #endregion

        #region ECProperty Hidden

        internal static IECClass HidePropertyClass
            {
            get
                {
                return EditorCustomAttributesSchema.GetClass (HIDE_PROPERTY_CLASSNAME);
                }
            }

        /// <summary>
        /// Use the HideProperty attribute to not show the property to users in default UI (2/3D values do not apply)
        /// </summary>
        public static void HideProperty (IECProperty property)
            {
            HideProperty (property, true, true);
            }

        /// <summary>
        /// Use the HideProperty attribute to hide based on a 2D/3D file
        /// </summary>
        public static void HideProperty(IECProperty property, bool hideIf2D, bool hideIf3D)
            {
            // With both flags false, no attribute is written, so the property stays visible. An
            // existing HideProperty attribute is not removed.
            if (hideIf2D || hideIf3D)
                property.SetCustomAttribute(CreateHidePropertyAttribute(hideIf2D, hideIf3D));
            }

        /// <summary>
        /// Use to indicate whether a ECProperty should be shown or hidden in the user interface.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="has2DData"></param>
        /// <param name="has3DData"></param>
        /// <returns>true if the property is hidden</returns>
        internal static bool GetHidden (IECProperty property, bool has2DData, bool has3DData)
            {
            IECInstance hideProperty;

            if (null != (hideProperty = property.GetCustomAttributes (HIDE_PROPERTY_CLASSNAME)))
                {
                // Missing If2D or If3D values count as false.
                if (has2DData && ECInstanceHelper.GetInstanceBoolValue (hideProperty, "If2D", false))
                    return true;

                if (has3DData && ECInstanceHelper.GetInstanceBoolValue (hideProperty, "If3D", false))
                    return true;

                }

            return false;
            }

        /// <summary>
        /// Use to indicate whether a ECProperty is hidden in the user interface, no matter what kind of data is being examined.  The
        /// HideProperty custom attribute takes precedence over category and display attributes like hidden.
        /// </summary>
        /// <returns>true if the property is hidden</returns>
        public static bool IsHidden (IECProperty property)
            {
            return GetHidden (property, true, true);
            }

        /// <summary>
        /// Copies a HideProperty custom attribute from one ECProperty to another ECProperty.
        /// </summary>
        /// <param name="target">target property for copy of the HideProperty custom attribute</param>
        /// <param name="source">source (if any) for the HideProperty custom attribute</param>
        internal static void CopyHiddenAttribute (IECProperty target, IECProperty source)
            {
            IECInstance hideProperty;

            // When the source attribute has both flags false, nothing is copied to the target.
            if (null != (hideProperty = source.GetCustomAttributes (HIDE_PROPERTY_CLASSNAME)))
                HideProperty (target,
                    ECInstanceHelper.GetInstanceBoolValue (hideProperty, "If2D", false),
                    ECInstanceHelper.GetInstanceBoolValue (hideProperty, "If3D", false));
            }

        /// <summary>
        /// Create an instance of the HideProperty attribute.
        /// </summary>
        public static IECInstance CreateHidePropertyAttribute (bool hideIf2D, bool hideIf3D)
            {
            IECInstance attribute = HidePropertyClass.CreateInstance ();
            attribute["If2D"].NativeValue = hideIf2D;
            attribute["If3D"].NativeValue = hideIf3D;
            return attribute;
            }
        #endregion

        #region ECProperty Hide Some Members

        internal static IECClass HideMembersClass
            {
            get
                {
                return EditorCustomAttributesSchema.GetClass (HIDE_MEMBERS_CLASSNAME);
                }
            }

        /// <summary>
        /// Set a HideMembers attribute on a struct or array type property.
        /// </summary>
        /// <param name="property">The property to set the HideMembers attribute on</param>
        /// <param name="hideArrayMembers">true if the array members should be hidden in the UI</param>
        public static void HideMembers
            (
            IECProperty property,
            bool hideArrayMembers
            )
            {
            HideMembers (property, hideArrayMembers, true, true);
            }

        /// <summary>
        /// Set a HideMembers attribute on a struct or array type property.
        /// </summary>
        /// <param name="property">The property to set the HideMembers attribute on</param>
        /// <param name="hideArrayMembers">true if the array members should be hidden from the UI</param>
        /// <param name="hideIf2D">true if the struct members should be hidden from the UI if a 2D model or Sheet/Drawing</param>
        /// <param name="hideIf3D">true if the struct members should be hidden from the UI if a 3D model</param>
        public static void HideMembers
            (
            IECProperty property,
            bool hideArrayMembers,
            bool hideIf2D, bool hideIf3D
            )
            {
            IECPrimitiveType primType = property.Type as IECPrimitiveType;
            // A DPoint3d primitive counts as complex here, because its X, Y and Z components show
            // as members.
            bool pointOK = (null != primType && typeof (DPoint3d) == primType.NativeCLRType);

            if (!(property.Type is IECClass) && !(property.Type is IECArrayType) && !pointOK)
                {
                throw new ECObjectsException.InvalidCustomAttribute
                    ("HideMembersOnlyOnComplex");
                }

            property.SetCustomAttribute (CreateHideMembersAttribute (hideArrayMembers, hideIf2D, hideIf3D));
            }

        /// <summary>
        /// Create an instance of the HideMembers attribute.
        /// </summary>
        public static IECInstance CreateHideMembersAttribute (bool hideArrayMembers, bool hideIf2D, bool hideIf3D)
            {
            IECInstance attribute = HideMembersClass.CreateInstance ();

            // ArrayMembers is written only when true, so false falls back to the schema default.
            if (hideArrayMembers)
                attribute["ArrayMembers"].NativeValue = hideArrayMembers;

            attribute["If2D"].NativeValue = hideIf2D;
            attribute["If3D"].NativeValue = hideIf3D;

            return attribute;
            }

        #endregion

        #region ECProperty Always Expand Member

        internal static IECClass AlwaysExpandClass
            {
            get
                {
                return EditorCustomAttributesSchema.GetClass (ALWAYS_EXPAND_CLASSNAME);
                }
            }

        /// <summary>
        /// Set an AlwaysExpand attribute on a primitive-type (Point) or struct-type or array type property.
        /// </summary>
        /// <param name="property">the property to set always expand on</param>
        /// <param name="expandArrayMembers">if true also expand array member properties</param>
       public static void SetAlwaysExpand
            (
            IECProperty property,
            bool expandArrayMembers
            )
            {
            IECPrimitiveType primType = property.Type as IECPrimitiveType;
            bool pointOK = (null != primType && typeof (DPoint3d) == primType.NativeCLRType);

            if (!(property.Type is IECClass) && !(property.Type is IECArrayType) && !pointOK)
                {
                throw new ECObjectsException.InvalidCustomAttribute
                    ("AlwaysExpandOnlyOnComplex");
                }

            property.SetCustomAttribute (CreateAlwaysExpandAttribute (expandArrayMembers));
            }

        /// <summary>
        /// returns true if the AlwaysExpand attribute is set on the property (and it can have children)
        /// </summary>
        /// <param name="property"></param>
        internal static bool GetAlwaysExpand (IECProperty property)
            {
            return (null != property.GetCustomAttributes (ALWAYS_EXPAND_CLASSNAME));
            }

        /// <summary>
        /// Create an instance of an AlwaysExpand attribute.
        /// </summary>
        public static IECInstance CreateAlwaysExpandAttribute (bool expandArrayMembers)
            {
            IECInstance attribute = AlwaysExpandClass.CreateInstance ();

            if (expandArrayMembers)
                attribute["ArrayMembers"].NativeValue = expandArrayMembers;

            return attribute;
            }

        #endregion

        #region PropertyRequiresReload
        internal static IECClass RequiresReloadClass
            {
            get
                {
                return EditorCustomAttributesSchema.GetClass (REQUIRES_RELOAD_CLASSNAME);
                }
            }

        /// <summary>
        /// Set the RequiresReload attribute on an IECProperty
        /// </summary>
        public static void SetRequiresReload (IECProperty property)
            {
            property.SetCustomAttribute (CreateRequiresReloadAttribute ());
            }

        /// <summary>
        /// Create a RequiresReload attribute instance.
        /// </summary>
        public static IECInstance CreateRequiresReloadAttribute ()
            {
            IECInstance instance = RequiresReloadClass.CreateInstance ();
            return instance;
            }

        #endregion

        #region PropertyRequiresRefresh

        internal static IECClass RequiresRefreshClass
            {
            get
                {
                return EditorCustomAttributesSchema.GetClass (REQUIRES_REFRESH_CLASSNAME);
                }
            }

        /// <summary>
        /// Set the RequiresRefresh attribute on an IECProperty.
        /// </summary>
        public static void SetRequiresRefresh (IECProperty property)
            {
            property.SetCustomAttribute (CreateRequiresRefreshAttribute ());
            }

       /// <summary>
        /// Create a RequiresRefresh attribute instance.
        /// </summary>
        public static IECInstance CreateRequiresRefreshAttribute ()
            {
            IECInstance instance = RequiresRefreshClass.CreateInstance ();
            return instance;
            }

        #endregion

        #region DWG Shared
        internal static IECClass DWGPropertyNameClass
            {
            get
                {
                return EditorCustomAttributesSchema.GetClass (DWG_PROPERTYNAME_CLASSNAME);
                }
            }

        /// <summary>
        /// Set a DWGPropertyName attribute on an IECProperty to associate the ECProperty with the dwgName
        ///  that is used in non-data DWGObject is used with when the element array is empty
        /// </summary>
        /// <param name="property">Target IECProperty to set name on.</param>
        /// <param name="dwgName">DWGObject name to associate with the ECProperty.</param>
        public static void SetDWGPropertyName(IECProperty property, string dwgName)
            {
            if (null != dwgName)
                property.SetCustomAttribute(CreateDWGPropertyNameAttribute(dwgName));
            }

        /// <summary>
        /// Get the property name that this property wants the XDATA to be named to be maximally
        /// backward compatible with this group's DWG products.
        /// </summary>
        /// <param name="property">Target IECProperty</param>
        /// <returns>the DWG name to be used for output</returns>
        public static string GetDWGPropertyName (IECProperty property)
            {
            IECInstance dwgPropertyNameInstance;

            if (null != (dwgPropertyNameInstance = property.GetCustomAttributes (DWG_PROPERTYNAME_CLASSNAME)))
                {
                IECPropertyValue dwgNamePropertyValue = dwgPropertyNameInstance["Name"];
                if (false == dwgNamePropertyValue.IsNull)
                    {
                    return dwgNamePropertyValue.StringValue;
                    }
                }

            return null;
            }

        /// <summary>
        /// Create an instance of a DWGPropertyName attribute (needed to be compiled into Schema XML for valid schema)
        /// </summary>
        public static IECInstance CreateDWGPropertyNameAttribute(string dwgName)
            {
            IECInstance strokeFontAttr = DWGPropertyNameClass.CreateInstance();
            strokeFontAttr["Name"].StringValue = dwgName;
            return strokeFontAttr;
            }

        internal static IECClass DWGFormatClass
            {
            get
                {
                return EditorCustomAttributesSchema.GetClass (DWG_FORMAT_CLASSNAME);
                }
            }

        /// <summary>
        /// Set a DWGFormat attribute on an IECProperty to store a format to pass to ACAD when writing the double.  Only needed for
        /// properties whose acad "precision" is greater than mdlCNV_*_PRECISION_DEFAULT_SIGNIFICANTDIGITS, since double values
        /// are written out with default significant digits.  Also useful when DWG_PROPERY is used.
        /// </summary>
        public static void SetDWGFormat
            (
            IECProperty property,
            string formatString
            )
            {
            if (null != formatString)
                property.SetCustomAttribute (CreateDWGFormatAttribute (formatString));
            }

        /// <summary>
        /// Get the format that should be passed to ACAD when writing this double.  Only needed for
        /// properties whose acad "precision" is greater than mdlCNV_*_PRECISION_DEFAULT_SIGNIFICANTDIGITS, since double values
        /// are written out with default significant digits.
        /// </summary>
       /// <param name="property"></param>
        public static string GetDWGFormat
            (
            IECProperty property
            )
            {
            IECInstance dwgFormatInstance;

            if (null != (dwgFormatInstance = property.GetCustomAttributes (DWG_FORMAT_CLASSNAME)))
                {
                IECPropertyValue dwgFormatStringPropertyValue = dwgFormatInstance["FormatString"];
                if (false == dwgFormatStringPropertyValue.IsNull)
                    {
                    return dwgFormatStringPropertyValue.StringValue;
                    }
                }

            return null;
            }

         /// <summary>
        /// Create an instance of a DWGFormat attribute (needed to be compiled into Schema XML for valid schema)
        /// </summary>
        public static IECInstance CreateDWGFormatAttribute (string dwgFormat)
            {
            IECInstance strokeFontAttr = DWGFormatClass.CreateInstance ();
            strokeFontAttr["FormatString"].StringValue = dwgFormat;
            return strokeFontAttr;
            }

        #endregion

        #region DontShowNullProperties
        internal static IECClass DontShowNullPropertiesClass
            {
            get
                {
                return EditorCustomAttributesSchema.GetClass (DONT_SHOW_NULL_PROPS_CLASSNAME);
                }
            }

        /// <summary>
        /// Set the DontShowNullProperties attribute on an ECClass
        /// </summary>
        public static void SetDontShowNullProperties (IECClass ecClass)
            {
            ecClass.SetCustomAttribute (CreateDontShowNullPropertiesAttribute ());
            }

        /// <summary>
        /// Determine whether the DontShowNullProperties attribute is present on an ECClass
        /// </summary>
        public static bool GetDontShowNullProperties (IECClass ecClass)
            {
            return (null != ecClass.GetCustomAttributes (DONT_SHOW_NULL_PROPS_CLASSNAME));
            }

        /// <summary>
        /// Create a DontShowNullProperties attribute instance.
        /// </summary>
        public static IECInstance CreateDontShowNullPropertiesAttribute ()
            {
            IECInstance instance = DontShowNullPropertiesClass.CreateInstance ();
            return instance;
            }

        #endregion

        #region Ignore Z Property
        internal static IECClass IgnoreZClass
            {
            get
                {
                return EditorCustomAttributesSchema.GetClass (IGNOREZ_CLASSNAME);
                }
            }

        /// <summary>
        /// Set the IgnoreZ attribute on an ECProperty to tell the UI that the z-value of a point is
        /// never used.
        /// </summary>
        public static void SetIgnoreZ (IECProperty ecProperty)
            {
            ecProperty.SetCustomAttribute (CreateIgnoreZAttribute ());
            }

        /// <summary>
        /// Determine whether the IgnoreZ attribute is present on an ECProperty
        /// </summary>
        public static bool GetIgnoreZ (IECProperty ecProperty)
            {
            return (null != ecProperty.GetCustomAttributes (IGNOREZ_CLASSNAME));
            }

        /// <summary>
        /// Create an intance of an IgnoreZ attribute
        /// </summary>
        public static IECInstance CreateIgnoreZAttribute ()
            {
            return IgnoreZClass.CreateInstance ();
            }

       #endregion

        #region MemberNameFromValue

         internal static IECClass MemberNameFromValueClass
            {
            get
                {
                return EditorCustomAttributesSchema.GetClass (MEMBER_NAME_FROM_VALUE_CLASSNAME);
                }
            }

        /// <summary>
        /// Set the ArrayMemberNameFromValue attribute on an array-of-string IECProperty that specifies
        /// UI that the "name of the property" for array members should be set to part (or all) of the actual value.
        /// </summary>
        /// <param name="ecProperty">an array-of-string ECProperty.</param>
        public static void SetMemberNameFromValue(IECProperty ecProperty)
            {
            IECArrayType arrayType;
            if (null == (arrayType = ecProperty.Type as IECArrayType))
                {
                return;
                }
            IECPrimitiveType elementType;
            if (null == (elementType = arrayType.ElementType as IECPrimitiveType))
                {
                return;
                }

            if (typeof(string) != elementType.NativeCLRType)
                {
                return;
                }
            ecProperty.SetCustomAttribute(CreateMemberNameFromValueAttribute());
            }

        /// <summary>
        /// Determine whether the ArrayMemberNameFromValue attribute is present on an ECProperty
        /// </summary>
       public static bool GetMemberNameFromValue(IECProperty ecProperty)
            {
            return (null != ecProperty.GetCustomAttributes(MEMBER_NAME_FROM_VALUE_CLASSNAME));
            }

        /// <summary>
        /// Create an instance of an ArrayMemberNameFromValue attribute.
        /// </summary>
        internal static IECInstance CreateMemberNameFromValueAttribute()
            {
            return MemberNameFromValueClass.CreateInstance();
            }
        #endregion


        #region ArrayBehavior Attribute

        internal static IECClass ArrayBehaviorClass
            {
            get
                {
                return EditorCustomAttributesSchema.GetClass (ARRAY_BEHAVIOR_CLASSNAME);
                }
            }

        /// <summary>
        /// Create an ArrayBehavior attribute for an IECProperty
        /// </summary>
        public static void SetArrayBehavior
            (
            IECProperty ecProperty,
            bool showOneElementAsArray,
            bool showEmptyArray
            )
            {
            ecProperty.SetCustomAttribute (CreateArrayBehaviorAttribute (showOneElementAsArray, showEmptyArray));
            }

        /// <summary>
        /// Get settings from the ArrayBehavior attribute for an IECProperty.
        /// </summary>
        public static void GetArrayBehavior
            (
            out bool showOneElementAsArray,
            out bool showEmptyArray,
            IECProperty ecProperty
            )
            {
            showOneElementAsArray = false;
            showEmptyArray = false;

            IECInstance attr;

            if (null != (attr = ecProperty.GetCustomAttributes (ARRAY_BEHAVIOR_CLASSNAME)))
                {
                IECPropertyValue pv;
                if (null != (pv = attr.GetPropertyValue ("OneElementAsArray")))
                    showOneElementAsArray = (0 != pv.IntValue);
                if (null != (pv = attr.GetPropertyValue ("ShowEmpty")))
                    showEmptyArray = (0 != pv.IntValue);
                }
            }

        /// <summary>
        /// Get settings from the ArrayBehavior attribute for an IECProperty, and whether the property has that
        /// attribute at all, which marks its arrays as ones the user may add to and remove from.
        /// </summary>
        public static void GetArrayBehavior (out bool showOneElementAsArray, out bool showEmptyArray, out bool hasArrayBehavior, IECProperty ecProperty)
            {
            GetArrayBehavior (out showOneElementAsArray, out showEmptyArray, ecProperty);
            hasArrayBehavior = null != ecProperty.GetCustomAttributes (ARRAY_BEHAVIOR_CLASSNAME);
            }

        /// <summary>
        /// Create an Array behavior attribute (advanced setting of an IECProperty to indicate whether if an IECArray has one element or zero elements
        /// the UI should show it as an array (default is to show just the single element as if it were a scaler element (w/o array elements) )
        /// </summary>
        public static IECInstance CreateArrayBehaviorAttribute (bool showOneElementAsArray, bool showEmptyArray)
            {
            IECInstance attr = ArrayBehaviorClass.CreateInstance ();

            if (showOneElementAsArray)
                attr["OneElementAsArray"].NativeValue = true;

            if (showEmptyArray)
                attr["ShowEmpty"].NativeValue = true;

            return attr;
            }
        #endregion

        #region FilePicker Attributes

        /// <summary>
        /// Set attributes for calling a File Save or Open dialog to select or name a file on the property.  Use GetFilePickerInfo to retrieve what was set.
        /// </summary>
        /// <param name="targetProperty">The target ECProperty for the file name or location</param>
        /// <param name="dialogTitle">The title of the dialog.</param>
        /// <param name="filterList">An array of strings that specifcy the file dialog types filter.  See the OpenFileDialog.Filter and SaveFileDialog.Filter
        /// properties in .Net help for details.</param>
        /// <param name="defaultFilterIndex">The index into the filter list for the default filter (Note: index zero has special behavior to allow all files to be viewed)</param>
        /// <param name="initialDirectory">The initial directory of the dialog.</param>
        /// <param name="multiSelect">Whether the file dialog should allow multiple file selections (valid only when useSaveFile is false)</param>
        /// <param name="useSaveFile">Whether a save file dialog should be used instead of an open file dialog.</param>
        /// <param name="createPrompt">Whether the user should be prompted to create a new file via the dialog's MessageBox if they specify a file that does not exist.  The option
        /// is only available when useSaveFile is true.</param>
        /// <param name="overwritePrompt">Whether the user should be prompted to overwrite an existing file via the dialog's MessageBox if they specify a file that already exists
        /// when they click the OK button.  Valid only when useSaveFile is true.</param>
        public static void SetFilePickerInfo
            (
            IECProperty targetProperty,
            string dialogTitle,
            string[] filterList,
            int defaultFilterIndex,
            string initialDirectory,
            bool multiSelect,
            bool useSaveFile,
            bool createPrompt,
            bool overwritePrompt
            )
            {
            IECClass attrClass = EditorCustomAttributesSchema.GetClass (FILEPICKER_INFO_CLASSNAME);
            IECInstance attr = attrClass.CreateInstance ();

            if (null != dialogTitle)
                attr["Title"].NativeValue = dialogTitle;

            // The index is 1-based (to support ACAD's MDL system
            attr["FilterIndex"].IntValue = defaultFilterIndex + 1;

            if (null != initialDirectory)
                attr["InitialDirectory"].NativeValue = initialDirectory;

            // Multi-select is forced off for save dialogs.
            attr ["MultiSelect"].NativeValue = (multiSelect && !useSaveFile);
            attr ["UseSaveFile"].NativeValue = useSaveFile;
            attr ["CreatePrompt"].NativeValue = createPrompt;
            attr ["OverwritePrompt"].NativeValue = overwritePrompt;

            // Filters are joined with '|'. Example: {"Text|*.txt", "All|*.*"} becomes
            // "Text|*.txt|All|*.*". A null list stores an empty string.
            string concatenatedList = string.Empty;
            if (null != filterList)
                {
                bool first = true;
                foreach (string filter in filterList)
                    {
                    if (first)
                        {
                        concatenatedList = filter;
                        first = false;
                        }
                    else
                        concatenatedList = string.Format ("{0}|{1}", concatenatedList, filter);
                    }
                }

            attr["FilterList"].NativeValue = concatenatedList;

            targetProperty.SetCustomAttribute (attr);
            }

        /// <summary>
        /// Get the information required to create a OpenFileDialog or a SaveFileDialog.
        /// </summary>
        /// <param name="sourceProperty">The source ECProperty to retrieve the file dialog arguments as a custom attribute from.</param>
        /// <param name="dialogTitle">out the dialog title for the custom file dialog.</param>
        /// <param name="concatenatedFilterList">attribute holding a concatenated FilterList string created with | characters as was created by SetFilePickerInfo.
        /// CAUTION:  You must break the concatenatedFilterList into strings to set OpenFileDialog.Filter or SaveFileDialog.Filter</param>
        /// <param name="defaultFilterIndex">out the default filter index.</param>
        /// <param name="initialDirectory">out the initial directory.</param>
        /// <param name="multiSelect">out whether the user will be able to select multiple files</param>
        /// <param name="useSaveFile">out whether the user should set OpenFileDialog.UseSaveFileMode to true</param>
        /// <param name="createPrompt">out whether the user should set OpenFileDialog.CreatePrompt to true</param>
        /// <param name="overwritePrompt">out whether the user should set OverwritePrompt to true</param>
        public static void GetFilePickerInfo
            (
            IECProperty sourceProperty,
            out string dialogTitle,
            out string concatenatedFilterList,
            out int defaultFilterIndex,
            out string initialDirectory,
            out bool multiSelect,
            out bool useSaveFile,
            out bool createPrompt,
            out bool overwritePrompt
            )
            {
            dialogTitle = null;
            concatenatedFilterList = null;
            defaultFilterIndex = 0;
            initialDirectory = null;
            multiSelect = false;
            useSaveFile = false;
            createPrompt = false;
            overwritePrompt = false;

            IECInstance attr;
            if (null == (attr = sourceProperty.GetCustomAttributes (FILEPICKER_INFO_CLASSNAME)))
                return;

            if (false == attr["Title"].IsNull)
                dialogTitle = attr["Title"].StringValue;

            if (false == attr["FilterList"].IsNull)
                concatenatedFilterList = attr["FilterList"].StringValue;

            // FilterIndex is read without a null check, and the four booleans are cast directly.
            // Together they assume an attribute written by SetFilePickerInfo.
            defaultFilterIndex = attr["FilterIndex"].IntValue;

            if (false == attr["InitialDirectory"].IsNull)
                initialDirectory = attr["InitialDirectory"].StringValue;

            multiSelect = (bool)attr["MultiSelect"].NativeValue;
            useSaveFile = (bool)attr["UseSaveFile"].NativeValue;
            createPrompt = (bool)attr["CreatePrompt"].NativeValue;
            overwritePrompt = (bool)attr["OverwritePrompt"].NativeValue;
            }
        #endregion


        #region StrikeThrough
        /// <summary>
        /// Sets the name of the bool property so that all instances of this class that have it set to true will
        /// be displayed with a StrikeThrough font
        /// </summary>
        /// <param name="ecClass">The class to set on</param>
        /// <param name="propertyName">The name of the bool property to use to determine strike-thru display</param>
        public static void SetStrikeThroughPropertyName(IECClass ecClass, string propertyName)
            {
            if (null == ecClass)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("ecClass"));
                }
            IECProperty ecProp = ecClass[propertyName];
            if (null == ecProp)
                {
                throw ThrowingPolicy.Apply (new ECObjectsException.PropertyNotFound (ecClass, propertyName));
                }
            IECPrimitiveType pt = ecProp.Type as IECPrimitiveType;
            if (null == pt || typeof (bool) != pt.NativeCLRType)
                {
                throw ThrowingPolicy.Apply (new ECObjectsException.CantConvert(ecProp.Type.Name, pt.Name));
                }

            // An existing StrikethroughSpecification is reused, so only the property name changes.
            IECInstance customAttr = ecClass.GetCustomAttributes(STRIKE_THRU_CLASSNAME);
            if (null == customAttr)
                {
                IECClass attrClass = EditorCustomAttributesSchema.GetClass (STRIKE_THRU_CLASSNAME);
                customAttr = attrClass.CreateInstance ();
                }
            customAttr["StrikethroughECProperty"].StringValue = propertyName;

            ecClass.SetCustomAttribute(customAttr);
            }

        /// <summary>
        /// Determines if this instance should show up as a strike through
        /// </summary>
        /// <param name="instance">The instance to test</param>
        /// <returns>True if strike through should occur in the UI</returns>
        public static bool IsInstanceStrikeThrough(IECInstance instance)
            {
            if (null == instance)
                {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("instance"));
                }

            IECInstance customAttr = instance.ClassDefinition.GetCustomAttributes(STRIKE_THRU_CLASSNAME);
            if (null == customAttr)
                {
                return false;
                }

            IECPropertyValue pv = customAttr.GetPropertyValue("StrikethroughECProperty");
            if (null == pv || pv.IsNull)
                {
                return false;
                }

            string propName = pv.StringValue;
            IECPropertyValue isStrikeThru = instance.GetPropertyValue(propName);
            // Only a real bool value enables strikethrough. A missing property or a null value
            // means no strikethrough.
            if (null != isStrikeThru && isStrikeThru.NativeValue is bool)
                {
                return (bool)isStrikeThru.NativeValue;
                }
            return false;
            }
        #endregion
        }
    }
