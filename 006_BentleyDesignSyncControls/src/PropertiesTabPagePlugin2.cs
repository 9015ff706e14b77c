using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Bentley.DesignSync.Interfaces;
using Bentley.DesignSync.Support;
using Bentley.ECExchange.Differencing;
using Bentley.ECExchange.Synchronization;
using System.Xml;
using PropertyDiffStatus=Bentley.ECExchange.Differencing.DiffStatus;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.DesignSync.Controls.Differencing;
using BECK=Bentley.ECObjects.Instance.ECKey;
using IECKey=Bentley.ECObjects.Instance.IECKey;
using Bentley.ECObjects.Units;
using Bentley.Units.Core;
using Bentley.Logging;
using Bentley.ECSystem.Logging;

namespace Bentley.DesignSync.Controls
    {
    /// <summary>
    /// Implementation of the TabPagePlugin interface 
    /// This class creates a winform page containing a property grid control to display all 
    /// the properties selected in a tree or list control on the main differencing form.  
    /// </summary>
    /// <remarks>
    /// <para>List of implemented functionalities.</para>
    /// <list type="number">
    /// <item><description>Display properties referred to by passed in "differenced items" which have a value of 
    /// EC differences in at least one instance.</description></item>
    /// <item><description>Allow the user to change accepted state for any one property for any number of passed in object instances.</description></item>
    /// <item><description>Display relationships as property rows, broken out per related instance where required.</description></item>
    /// <item><description>Mark rows as read-only where host rules or the differencing state prevent changing the 
    /// accepted value.</description></item>
    /// </list>   
    /// </remarks>
    /// <seealso cref="PropertyGridCategoryAdapter"/>
    public class PropertiesTabPagePlugin2 : ITabPagePlugin, IDisposable
        {
        private static ILogger s_logger = LoggerManager.CreateLogger("Bentley.DesignSync.Controls.PropertiesTabPagePlugin");
        private IHostAppDifferencingControl m_hostApplication;
        private const string PROPERTY_SELECTED_COLUMNNAME = "PropertySelected";
        private const string PROPERTY_ACCEPTED_COLUMNNAME = "PropertyAccepted";
        private const string PROPERTY_ACCEPTEDTEXT_COLUMNNAME = "PropertyAcceptedText";
        private const string PROPERTY_OLDVALUE_COLUMNNAME = "PropertyOldValue";
        private const string PROPERTY_NEWVALUE_COLUMNNAME = "PropertyNewValue";
        private const int MAX_CELL_STRING_LENGTH = 120;
        private TabPage m_propertyTabPage;
        private IDifferencingControlBase m_differencingControl;
        private PropertiesTabPageControl2 m_propertyTabPageControl;

        private enum ValueVersion
            {
            New = 0,
            Old = 1,
            }

        /// <summary>
        /// Either is Forward | Backward, which equals 3.
        /// </summary>
        private enum DirectionOfRelatedInstance
            {
            Forward = 1,
            Backward = 2,
            Either = Forward | Backward
            }

        /// <summary>
        /// Each bit marks a column whose value differs between the selected items.
        /// </summary>
        [Flags]
        private enum WhatVaries
            {
            None = 0, 
            OldValue = 1,
            NewValue = 2,
            Status = 4,
            AcceptedState = 8,
            DisplayName = 16
            }

        /// <summary>
        /// One bit per status, so mixed statuses across items can be held together.
        /// </summary>
        [Flags]
        private enum DiffStatusStates
            {
            None = 0,
            Equal = 1,
            Modified = 2,
            New = 4,
            Deleted = 8,
            NonExisting = 16
            }
        
        private ISourceObjectSet m_sourceObjectSet;
        private Dictionary<PropertyDiffStatus, DiffStatusStates> m_diffStatusToDiffStatusStatesMap;
        private Dictionary<DiffStatusStates, PropertyDiffStatus> m_diffStatusStatesToDiffstatusMap;
        private IList<IObjectStatus> m_diffItems;
        private List<IECKey> m_selectedECKeys;
        private string m_syncIDPropertyName = "";
        private DifferencingControlDisplayMode m_displayMode;
        private string m_defaultNullValueString;
        private PropertyGridDataItemList m_propertyGridDataItemList;
        private Nullable<Color> m_rowHighlightColor = null;
        private bool m_showSearchRow = false;
        private bool m_showSearchRowButton = true;
        private bool m_showGroupByCategoryButton = false;
        private bool m_hierarchicalView = false;

        /// <summary>
        /// Validating event to allow the user cancel out of a set of rows being updated
        /// </summary>
        /// <remarks>
        /// The changed property participates in the Validating event to allow the user cancel
        /// out of a set of rows being updated.
        /// <para>
        /// This event is triggered when the user changes the value in the combo box in
        /// the 'Accepted' column of the rows in the grid.
        /// </para>
        /// </remarks>
        public event EventHandler<PropertyAcceptedStateValidatingEventArgs> PropertyAcceptStateValidating;

        public event EventHandler<PropertyRowAddingEventArgs> PropertyRowAdding;

        public event EventHandler<UserRowAddingEventArgs> UserPropertyRowsAdding;

        public event EventHandler<PopulateUserPropertiesFromPropertyValueEventArgs> PopulateUserPropertiesFromPropertyValue;

        /// <summary>
        /// Constructor
        /// </summary>
        public PropertiesTabPagePlugin2()
            {
            m_propertyGridDataItemList = new PropertyGridDataItemList();

            // DiffStatusStates is a flag form of DiffStatus, so the statuses of several items can
            // be ORed into one value.
            m_diffStatusToDiffStatusStatesMap = new Dictionary<PropertyDiffStatus, DiffStatusStates>();
            m_diffStatusToDiffStatusStatesMap.Add(PropertyDiffStatus.Deleted, DiffStatusStates.Deleted);
            m_diffStatusToDiffStatusStatesMap.Add(PropertyDiffStatus.Equal, DiffStatusStates.Equal);
            m_diffStatusToDiffStatusStatesMap.Add(PropertyDiffStatus.Modified, DiffStatusStates.Modified);
            m_diffStatusToDiffStatusStatesMap.Add(PropertyDiffStatus.New, DiffStatusStates.New);
            m_diffStatusToDiffStatusStatesMap.Add(PropertyDiffStatus.NonExisting, DiffStatusStates.NonExisting);

            //reverse lookup for DiffStatus from enum created to track mixed states
            m_diffStatusStatesToDiffstatusMap = new Dictionary<DiffStatusStates, PropertyDiffStatus>();
            // The reverse map holds single flags only; a combined value is not a key.
            m_diffStatusStatesToDiffstatusMap.Add(DiffStatusStates.Deleted, DiffStatus.Deleted);
            m_diffStatusStatesToDiffstatusMap.Add(DiffStatusStates.Equal, PropertyDiffStatus.Equal);
            m_diffStatusStatesToDiffstatusMap.Add(DiffStatusStates.Modified, PropertyDiffStatus.Modified);
            m_diffStatusStatesToDiffstatusMap.Add(DiffStatusStates.New, PropertyDiffStatus.New);
            m_diffStatusStatesToDiffstatusMap.Add(DiffStatusStates.NonExisting, PropertyDiffStatus.NonExisting);
            }
        #region IDisposable Members

        /// <summary>
        /// You should call Dispose() when you are done using Dispose. This method invokes
        /// the protected Dispose(Boolean) method with the disposing parameter set to true
        /// </summary>
        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }
        #endregion



        #region ITabPagePlugin Members
        /// <summary>
        /// Manadatory implementation of the TabPagePlugin interface method
        /// </summary>
        /// <returns>a list of tab pages to add to the main differencing form</returns>
        public IList<TabPage> TabPages
            {
            get
                {
                // Each read builds a new page and control, and the fields keep only the latest.
                // Initialize must have run first because the host application is used here.
                // Settings stored on this plugin are copied into the new control.
                List<TabPage> tabPages = new List<TabPage>();

                m_propertyTabPage = new TabPage();
                m_propertyTabPage.Text = DiffResources.PROPERTIES_STRING;

                m_propertyTabPageControl = new PropertiesTabPageControl2(this,m_hostApplication);
                m_propertyTabPageControl.SourceObjectSet = m_sourceObjectSet;
                m_propertyTabPageControl.Dock = DockStyle.Fill;
                m_propertyTabPageControl.RowHighlightColor = m_rowHighlightColor;
                m_propertyTabPageControl.ShowSearchRow = m_showSearchRow;
                m_propertyTabPageControl.ShowSearchRowButton = m_showSearchRowButton;
                m_propertyTabPageControl.ShowGroupByCategoryButton = m_showGroupByCategoryButton;

                m_propertyTabPage.Controls.Add(m_propertyTabPageControl);
                tabPages.Add(m_propertyTabPage);

                if (!m_hostApplication.UndecideOptionEnabled())
                    {
                    m_propertyTabPageControl.ToolStripButtonUndecideProperty.Visible = false;
                    }

                // The row builders test for a category adapter to decide whether to fill category
                // names; null means no grouping.
                if (GroupPropertiesByECCategory)
                    m_propertyTabPageControl.CategoryAdapter = new PropertyGridCategoryAdapter();
                else
                    m_propertyTabPageControl.CategoryAdapter = null;

                return tabPages;
                }
            }

        public Nullable<Color> RowHighlightColor
            {
            get
                {
                // The value is read from the control when it exists so that a change made on the
                // control is seen. Otherwise the stored value is returned, and it is copied into
                // the control when the control is created.
                if (null != m_propertyTabPageControl)
                    m_rowHighlightColor = m_propertyTabPageControl.RowHighlightColor;   
                
                return m_rowHighlightColor;
                }

            set
                {
                m_rowHighlightColor = value;
                if (null != m_propertyTabPageControl)
                    m_propertyTabPageControl.RowHighlightColor = m_rowHighlightColor;
                }
            }

        public bool ShowSearchRow
            {
            get
                {
                // The same pass-through pattern as RowHighlightColor.
                if (null != m_propertyTabPageControl)
                    m_showSearchRow = m_propertyTabPageControl.ShowSearchRow;
                
                return m_showSearchRow;
                }
            set
                {
                m_showSearchRow = value;
                if (null != m_propertyTabPageControl)
                    m_propertyTabPageControl.ShowSearchRow = m_showSearchRow;
                }
            }

        public bool ShowSearchRowButton
            {
            get
                {
                if (null != m_propertyTabPageControl)
                    m_showSearchRowButton = m_propertyTabPageControl.ShowSearchRowButton;

                return m_showSearchRowButton;
                }
            set
                {
                m_showSearchRowButton = value;
                if (null != m_propertyTabPageControl)
                    m_propertyTabPageControl.ShowSearchRowButton = m_showSearchRowButton;
                }
            }

        public bool ShowGroupByCategoryButton
            {
            get
                {
                if (null != m_propertyTabPageControl)
                    m_showGroupByCategoryButton = m_propertyTabPageControl.ShowGroupByCategoryButton;

                return m_showGroupByCategoryButton;
                }
            set
                {
                m_showGroupByCategoryButton = value;
                if (null != m_propertyTabPageControl)
                    m_propertyTabPageControl.ShowGroupByCategoryButton = m_showGroupByCategoryButton;
                }
            }
        
        /// <summary>
        /// Manadatory implementation of the TabPagePlugin interface method. Not implemented in this 
        /// version.
        /// </summary>
        public TabPage SettingsFormTabPage
            {
            get
                {
                return null;
                }
            }

        public void SettingsForm_SaveChanges()
            {
            }

        public void SettingsForm_CancelChanges()
            {
            }

        /// <summary>
        /// Mandatory implementation of the TabPagePlugin interface method
        /// </summary>
        /// <param name="differencingControl">differencing control that this tab page is created on</param>
        public void Initialize(IDifferencingControlBase differencingControl)
            {
            Console.WriteLine("Properties Tab Page Initialize method");
            m_hostApplication = differencingControl.HostAppDifferencingControl;
            m_sourceObjectSet = differencingControl.SourceObjectSet;
            m_displayMode = differencingControl.DisplayMode;
            m_differencingControl = differencingControl;
            // The host's null string is used; when the host gives null, the resource default is
            // used instead.
            m_defaultNullValueString = m_hostApplication.GetDefaultNullValueDisplayString();
            if (null == m_defaultNullValueString)
                m_defaultNullValueString = DiffResources.NULL_VALUE_STRING;
            }

        /// <summary>
        /// Mandatory implementation of the TabPagePlugin interface method
        /// </summary>
        public void AcceptChanges()
            {
            Console.WriteLine("Properties Tab Page AcceptChanges method");
            }

        /// <summary>
        /// Mandatory implementation of the TabPagePlugin interface method
        /// </summary>
        public void RejectChanges()
            {
            Console.WriteLine("Properties Tab Page RejectChanges method");
            }

        /// <summary>
        /// Mandatory implementation of the TabPagePlugin interface method
        /// </summary>
        public void Close()
            {
            Console.WriteLine("Properties Tab Page Close method");
            }
        
        /// <summary>
        /// Mandatory implementation of the TabPagePlugin interface method
        /// </summary>
        /// <param name="diffItems">enumerable collection of diff items selected in the main 
        /// differencing session form </param>
        public void SelectionChanged(IList<IObjectStatus> diffItems)
            {
            // Cleared first so that a null selection leaves no stale keys.
            m_selectedECKeys = null;
            if (null == diffItems)
                {
                return;
                }

            // Until TabPages has created the control, a selection is ignored and m_diffItems keeps
            // its previous value.
            if (null == m_propertyTabPageControl)
                {
                // the number of property tab pages can be zero.
                return;
                }

            // Stored so that accept-state changes and refreshes act on this selection.
            m_diffItems = diffItems;
            PopulatePropertiesGridView(diffItems);
            }
       
        /// <summary>
        /// Get a reference to the differencing control which invoked the constructor of this class.
        /// </summary>
        internal IDifferencingControlBase differencingControl
            {
            get
                {
                return m_differencingControl;
                }
            }

        /// <summary>
        /// Get the display mode for the differencing form
        /// </summary>
        internal DifferencingControlDisplayMode DisplayMode
            {
            get
                {
                return m_displayMode;
                }
            }
        
        /// <summary>
        /// Called whenever Accepted state for a ECRelationship property changes.
        /// </summary>
        /// <param name="relationshipKeys">IECKey objects for a single relationship class name</param>
        /// <param name="newValue">new accepted state</param>
        /// <returns>false if the accepted state of any relationship could not be set</returns>
        internal bool RelationshipInstanceAcceptStateChange(HashSet<IECKey> relationshipKeys, AcceptState newValue)
            {
            bool returnVal = true;

            if (null == m_diffItems)
                {
                return returnVal;
                }

            if (null == relationshipKeys)
                {
                return returnVal;
                }

            //Control of the accepted state value of related instances. 
            if (relationshipKeys.Count < 1)
                {
                return returnVal;
                }

            List<IECRelationshipInstance> relInstances = new List<IECRelationshipInstance>();
            foreach (IECKey relKey in relationshipKeys)
                {
                // The state goes through the differencing control first. Only relationships it
                // accepts are mirrored into the property statuses. Any refusal makes the result
                // false, while the others still change.
                bool result = m_differencingControl.SetObjectAcceptedState(relKey, newValue, true);
                if (result)
                    {
                    IECRelationshipInstance relInstance = m_sourceObjectSet.GetInstance(relKey) as IECRelationshipInstance;
                    if (null != relInstance)
                        {
                        relInstances.Add(relInstance);
                        }
                    }
                else
                    {
                    returnVal = false;
               
                    }
                }

            if (relInstances.Count < 1)
                {
                return returnVal;
                }

            IPropertyStatus propStatus;
            foreach (IObjectStatus entry in m_diffItems)
                {
                // A status for several relationships is keyed by the relationship class name, and
                // a status for one relationship by its sync key text. The combined key is tried
                // first, then each single key when there is more than one relationship.
                String relationshipKeyValue = GetRelatedItemKeyForPropertyCollection(relInstances);
                if (entry.TryGetValue(relationshipKeyValue, out propStatus))
                    {
                    //The Update method will refresh the value in the property grid.
                    propStatus.SetAcceptedState(newValue, true);
                    }
                else if (relInstances.Count > 1)
                    {
                    // Handle a multiple instance case 
                    foreach (IECRelationshipInstance relInst in relInstances)
                        {
                        relationshipKeyValue = GetRelatedItemKeyForPropertyCollection(relInst);
                        if (entry.TryGetValue(relationshipKeyValue, out propStatus))
                            {
                            propStatus.SetAcceptedState(newValue, true);
                            }
                        }
                    }
                }

            return returnVal;
            }

        /// <summary>
        /// Called whenever accepted state for a ECProperty value changes
        /// </summary>
        ///<remarks>
        /// Raises the PropertyAcceptStateValidating event so a handler can cancel the change, then
        /// sets the property accepted state in each selected diff item that holds this property.
        ///</remarks>
        ///<param name="propertyName">name of the attribute whose accepted state changed in the property grid</param>
        ///<param name="newValue">new accepted state of this property</param>
        ///<param name="oldValue">old accepted state of this property</param>
        internal bool PropertyAcceptedStateChange(string propertyName, AcceptState newValue, AcceptState oldValue)
            {
            if (null != m_diffItems)
                {
                // Raised before anything changes. A cancel returns false and leaves every item
                // untouched.
                if (null != PropertyAcceptStateValidating)
                    {
                    // the user wants to know what is about to change and may 
                    // want to cancel the event
                    ReadOnlyCollection<IECKey> readOnlySelected = new ReadOnlyCollection<IECKey>(m_selectedECKeys ?? new List<IECKey>());
                    PropertyAcceptedStateValidatingEventArgs eventArgs = new PropertyAcceptedStateValidatingEventArgs(readOnlySelected, propertyName, newValue, oldValue);
                    PropertyAcceptStateValidating(this, eventArgs);
                    if (eventArgs.Cancel)
                        {
                            return false;
                        }
                    }
                IPropertyStatus propStatus;
                // Items that have no status entry for this property yet are skipped.
                foreach (IObjectStatus diffItem in m_diffItems)
                    {
                    // Set the accepted state of the property directly in the differencing
                    // system objects so if this tab page, or another tab page temporarily
                    // closes then reopens we have the right value for the property accepted state.
                    if (diffItem.TryGetValue(propertyName, out propStatus))
                        {
                        //Set accepted state for cached value in the property status
                        //object - save this, calling any host app rule overrides
                        propStatus.SetAcceptedState(newValue, true);
                        }
                    }
                }

            // Also returns true when there is no selection.
            return true; ;
            }

        /// <summary>
        /// Repopulates the property grid from the current selection.
        /// </summary>
        internal void RefreshPropertiesGridView()
            {
            if (null == m_propertyTabPageControl)
                {
                return;
                }

            try
                {
                // Rebuilds from the last stored selection.
                if (null != m_diffItems)
                    {
                    PopulatePropertiesGridView(m_diffItems);
                    }
                }
            catch (Exception e)
                {
                Console.WriteLine(e.Message);
                throw;
                }
            }
        
        internal bool DisplayRelationshipsAsProperties
            {
            get
                {
                return Utilities.GetDisplayRelationshipsAsProperties (m_hostApplication);
                }
            }

        private bool DisplayNullPropertiesAsAddedDeleted
            {
            get
                {
                return Utilities.GetDisplayNullPropertiesAsAddedDeleted (m_hostApplication);
                }
            }
                   
        private bool HideNullPropertiesThatAreEqual
            {
            get
                {
                return Utilities.GetHideNullEqualProperties(m_hostApplication);
                }
            }

        private bool GroupPropertiesByECCategory
            {
            get
                {
                return Utilities.GetGroupPropertiesByECCategory(m_hostApplication);
                }
            }

        /// <summary>
        /// Internal method to clear the grid and then populate it with one row for each displayable
        /// non-identical EC property.
        /// </summary>
        private void PopulatePropertiesGridView(IList<IObjectStatus> diffItems)
            {
            // The search text is taken out before unbinding and put back after the new list is
            // bound, so it applies to the rebuilt rows. It is put back only when non-empty.
            string searchCriateria = m_propertyTabPageControl.SearchCriteria;
            m_propertyTabPageControl.SearchCriteria = "";

            // Unbind before clearing the list the grid is bound to.
            m_propertyTabPageControl.DataSource = null;
            m_propertyGridDataItemList.Clear();
            // Reset here. AddRelatedItemRow sets it when it adds break-out rows, and it must reach
            // the control before DataSource is bound.
            m_hierarchicalView = false;

            // The selected keys must be filled before any row is built, because the
            // PropertyRowAdding args and the accept-state validation read m_selectedECKeys.
            try
            {
                // Get the list of ECKeys which has a 1 to 1 relationship with the diff items.  Used inside the
                // relationship class name methods to get the common relationship classes.
                PopulateSelectedECKeysList(diffItems);
                // An empty selection leaves the grid unbound and empty.
                if (diffItems.Count == 0)
                    {
                    if (!string.IsNullOrEmpty(searchCriateria))
                        m_propertyTabPageControl.SearchCriteria = searchCriateria;
                    return;
                    }

                // Source and Target rows come first, and only for a single selected relationship
                // instance.
                GenerateRowsForRelationshipView(diffItems);

                    Dictionary<string, List<IObjectStatus>> groupedByClasses = GroupSelectedItemsByClassType(diffItems);

                    IEnumerable<IECProperty> propertyCollection = null;
                    // With several classes, only properties whose names every class shares are
                    // listed. With one class, the first item's class definition supplies them.
                    if (groupedByClasses.Count > 1)
                        {
                        propertyCollection = GetCommonPropertySet(groupedByClasses);
                        }
                    else
                        {
                        // drill down to the instance to get the property names
                        IECInstance instance = m_sourceObjectSet.GetInstance(diffItems[0].ECKey);
                        if (null != instance)
                            propertyCollection = instance.ClassDefinition;
                        }

                    AddPropertyRows(propertyCollection, diffItems);
                    
                    // Use the common set of class names in forward or backward direction to query the relationship collection for a
                    // related item.
                    if (DisplayRelationshipsAsProperties)
                        {
                        IEnumerable<IECRelationshipClass> relationshipClassCollection = GetCommonRelationshipClassNamesSet(groupedByClasses);
                        AddRelatedItemsRows(relationshipClassCollection, diffItems);
                        }
                // User rows are added last, after the property and relationship rows.
                AddUserPropertyRows(propertyCollection, diffItems);
                m_propertyTabPageControl.HierarchicalView = m_hierarchicalView;
                m_propertyTabPageControl.DataSource = m_propertyGridDataItemList;
                if (!string.IsNullOrEmpty(searchCriateria))
                    m_propertyTabPageControl.SearchCriteria = searchCriateria;

                // Groups exist only when category grouping is on, and they are expanded after
                // binding.
                if (GroupPropertiesByECCategory)
                    m_propertyTabPageControl.ExpandGroups();
                }
            catch (Exception e)
                {
                s_logger.error(e.Message);
                throw;
                }
            }

        /// <summary>
        /// Both handlers must be attached: UserPropertyRowsAdding lists the user rows as XML, and
        /// PopulateUserPropertiesFromPropertyValue splits property values into user properties. If
        /// either is missing, no user rows are added.
        /// </summary>
        private void AddUserPropertyRows(IEnumerable<IECProperty> propertyCollection, IList<IObjectStatus> diffItems)
            {
            #region UserPropertyRowsAdding
            //If there are no event handlers, we don't need to process this
            if (UserPropertyRowsAdding == null || PopulateUserPropertiesFromPropertyValue == null)
                return;
            
            UserRowAddingEventArgs eventArgs = new UserRowAddingEventArgs(string.Empty);
            UserPropertyRowsAdding(this, eventArgs);

            // A null or empty InnerXml from the handler means there are no user rows.
            if (string.IsNullOrEmpty(eventArgs.InnerXml))
                return;

            try
                {
                // The expected shape is a UserRows root holding ECInstances, then ECInstance
                // elements with ClassName, InstanceId, SchemaName and PropertyAccessor attributes.
                const string xpath = "/UserRows/ECInstances/ECInstance";
                const string accessor = "PropertyAccessor";

                string propertyName = string.Empty;

                XmlDocument xmlDOM = new XmlDocument();
                // With no resolver, external DTDs and entities named in the host's XML are not
                // fetched.
                xmlDOM.XmlResolver = null;
                xmlDOM.LoadXml(eventArgs.InnerXml);

                XmlNodeList xmlNodeList = xmlDOM.SelectNodes(xpath);
                HashSet<IECProperty> uniqueProperties = new HashSet<IECProperty>();

                foreach (XmlNode xmlNode in xmlNodeList)
                    {
                    string ecInstanceClass = xmlNode.Attributes["ClassName"] != null ? xmlNode.Attributes["ClassName"].Value : string.Empty;
                    if (!string.IsNullOrEmpty(ecInstanceClass))
                        {
                        string ecInstanceId = xmlNode.Attributes["InstanceId"] != null ? xmlNode.Attributes["InstanceId"].Value : string.Empty;
                        if (!string.IsNullOrEmpty(ecInstanceId))
                            {
                            string ecSchemaName = xmlNode.Attributes["SchemaName"] != null ? xmlNode.Attributes["SchemaName"].Value : string.Empty;
                            if (!string.IsNullOrEmpty(ecSchemaName))
                                {
                                // An element counts only when all three key parts match one
                                // selected item. An element with any missing or empty attribute is
                                // skipped.
                                var ecInstance = diffItems.FirstOrDefault(p => p.ECKey.ClassName == ecInstanceClass 
                                                                   && p.ECKey.InstanceId == ecInstanceId
                                                                   && p.ECKey.SchemaName == ecSchemaName);
                                
                                if (null != ecInstance)
                                    {
                                    propertyName  = xmlNode.Attributes[accessor] != null ? xmlNode.Attributes[accessor].Value : string.Empty;
                                    if (!string.IsNullOrEmpty(propertyName))
                                        {
                                        // The accessor must name a property already in the
                                        // displayed property set. The hash set removes accessors
                                        // repeated across several instances.
                                        IECProperty ecProperty = propertyCollection.FirstOrDefault(p => p.Name == propertyName);                                       
                                        if (null != ecProperty)
                                            {
                                            uniqueProperties.Add(ecProperty);
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }

                AddUserRows(uniqueProperties, diffItems);
                }
            catch (XmlException e)
                {
                // Only malformed XML is logged and swallowed here; any other exception propagates.
                s_logger.error(e.Message);
                }
            #endregion
            }

        /// <summary>
        /// Adds rows for the user properties produced from the values of the passed in EC properties.
        /// </summary>
        /// <param name="propertyCollection">EC properties named by the user rows</param>
        /// <param name="diffItems">the collection of selected item objects</param>
        private void AddUserRows(IEnumerable<IECProperty> propertyCollection, IList<IObjectStatus> diffItems)
            {
            if (null == propertyCollection || null == diffItems)
                {
                return;
                }

            foreach (IECProperty ecProperty in propertyCollection)
                {
                string oldValue = string.Empty;
                string newValue = string.Empty;
                PropertyDiffStatus diffStatus = PropertyDiffStatus.NonExisting;
                DiffStatusStates diffStatusStates = DiffStatusStates.None;
                AcceptState acceptedState = AcceptState.None;
                bool gridRowIsReadOnly = false;
                WhatVaries varies = WhatVaries.None;
                bool allRowsFiltered = true;
                int whatVariesCounter = 0;
                bool hostAppOverride = false;

                foreach (IObjectStatus diffItem in diffItems)
                    {
                    ECKey ecKeyObj = (ECKey)diffItem.ECKey;
                    bool oldValueIsNull = false;
                    bool newValueIsNull = false;
                    bool rowFiltered = false;

                    PropertyDiffStatus tempDiffStatus = GetPropertyDiffStatus(ecKeyObj, ecProperty.Name);
                    if (FilterOnDiffStatus(tempDiffStatus))
                        rowFiltered = true;

                    // As in AddPropertyRows, this must come before GetPropertyStatus for the same
                    // item so that the sync ID rule sees this item's status and not the previous
                    // item's.
                    SetSyncIDPropertyName(diffItem, tempDiffStatus);

                    if (tempDiffStatus != diffStatus || 0 == whatVariesCounter)
                        {
                        if (0 != whatVariesCounter)
                            varies |= WhatVaries.Status;
                        else
                            diffStatus = tempDiffStatus;

                        diffStatusStates = diffStatusStates | m_diffStatusToDiffStatusStatesMap[tempDiffStatus];
                        }

                    if (WhatVaries.NewValue != (varies & WhatVaries.NewValue))
                        {
                        DisplayValue newDisplayValue = GetPropertyDisplayValue(ecKeyObj, ecProperty.Name, PropertyValueVersion.Source, tempDiffStatus);
                        newValueIsNull = newDisplayValue.IsNull;
                        if (newDisplayValue.HostAppOverride)
                            hostAppOverride = true;

                        if (0 == whatVariesCounter)
                            newValue = newDisplayValue.Value;
                        else if (newValue != newDisplayValue.Value)
                            varies |= WhatVaries.NewValue;
                        }

                    if (WhatVaries.OldValue != (varies & WhatVaries.OldValue))
                        {
                        DisplayValue oldDisplayValue = GetPropertyDisplayValue(ecKeyObj, ecProperty.Name, PropertyValueVersion.Target, tempDiffStatus);
                        oldValueIsNull = oldDisplayValue.IsNull;
                        if (oldDisplayValue.HostAppOverride)
                            hostAppOverride = true;

                        if (0 == whatVariesCounter)
                            oldValue = oldDisplayValue.Value;
                        else if (oldValue != oldDisplayValue.Value)
                            varies |= WhatVaries.OldValue;
                        }

                    if (HideNullPropertiesThatAreEqual && newValueIsNull && oldValueIsNull)
                        rowFiltered = true;

                    IPropertyStatus propStatus = GetPropertyStatus(diffItem, ecProperty.Name, tempDiffStatus);
                    AcceptState tempAcceptedState = propStatus.AcceptedState;
                    if (tempAcceptedState != acceptedState)
                        {
                        if (0 != whatVariesCounter)
                            {
                            varies |= WhatVaries.AcceptedState;
                            gridRowIsReadOnly = true;
                            }
                        else
                            {
                            acceptedState = tempAcceptedState;
                            }
                        }

                    if (propStatus.IsReadOnly)
                        gridRowIsReadOnly = true;

                    if (!rowFiltered)
                        allRowsFiltered = false;

                    whatVariesCounter++;
                    // The same 5000-item cut-off applies as in AddPropertyRows. Items after the
                    // break get no property status entry and are not counted for filtering.
                    if (whatVariesCounter > 5000 && SomethingChanged(varies))
                        break;
                    }

                bool oldValueVaries = WhatVaries.OldValue == (varies & WhatVaries.OldValue);
                bool newValueVaries = WhatVaries.NewValue == (varies & WhatVaries.NewValue);
                bool noValueVaries = !oldValueVaries && !newValueVaries;
                // When only one side varies, the other side shows the UNCHANGED_STRING text rather
                // than its own value. For example, old values "A","A" and new values "B","C" give
                // old UNCHANGED_STRING and new VARIES_STRING.
                string oldDisplayString = oldValueVaries ? DiffResources.VARIES_STRING : (!noValueVaries ? DiffResources.UNCHANGED_STRING : oldValue);
                string newDisplayString = newValueVaries ? DiffResources.VARIES_STRING : (!noValueVaries ? DiffResources.UNCHANGED_STRING : newValue);

                // When no value varies, the row is made even if every item was filtered. It only
                // serves as the pattern for the user rows, and those rows are filtered by their
                // own status in AddUserRows.
                if (!allRowsFiltered || noValueVaries)
                    {
                    bool rowSelected = !gridRowIsReadOnly && GetRowSelected(diffStatusStates, gridRowIsReadOnly);
                    PropertyGridDataItem propertyGridDataItem = m_propertyGridDataItemList.CreatePropertyGridDataItem(GetPropertyDisplayName(ecProperty));
                    propertyGridDataItem.ECProperty = ecProperty;
                    if (m_propertyTabPageControl.CategoryAdapter != null)
                        {
                        CategoryTypeAdapter category = m_propertyTabPageControl.CategoryAdapter.GetCategory(ecProperty, true);
                        if (null != category)
                            {
                            propertyGridDataItem.CategoryName = category.Name;
                            propertyGridDataItem.CategorySortPriority = category.SortPriority;
                            propertyGridDataItem.SortPriority = PropertyGridCategoryAdapter.GetPropertyPriority(ecProperty);
                            }
                        }

                    propertyGridDataItem.MultipleInstances = diffItems.Count > 1;
                    propertyGridDataItem.IsReadOnly = gridRowIsReadOnly;
                    propertyGridDataItem.Selected = rowSelected;

                    // Value cells are filled only when something varies. A pattern row never needs
                    // them because it is removed once its user rows exist.
                    if (!noValueVaries)
                        {
                        HandleValueColForECProps(propertyGridDataItem, diffItems[0].ECKey, oldDisplayString, ecProperty.Name, PropertyValueVersion.Target, hostAppOverride);
                        HandleValueColForECProps(propertyGridDataItem, diffItems[0].ECKey, newDisplayString, ecProperty.Name, PropertyValueVersion.Source, hostAppOverride);
                        }

                    if (WhatVaries.Status == (varies & WhatVaries.Status))
                        propertyGridDataItem.DiffStatusConflict = true;
                    else
                        propertyGridDataItem.DifferencingStatus = diffStatus;

                    if (WhatVaries.AcceptedState == (varies & WhatVaries.AcceptedState)
                        || (ChangeTypeValueContains(diffStatusStates, DiffStatusStates.Deleted)
                            && ChangeTypeValueContains(diffStatusStates, DiffStatusStates.Equal)))
                        propertyGridDataItem.AcceptStateConflict = true;
                    else
                        propertyGridDataItem.AcceptedState = acceptedState;

                    // AddUserRows, called just below, copies this row's settings into the user
                    // rows. After that the pattern row is removed, so a property whose values
                    // agree appears only as its user rows.
                    if (noValueVaries)
                        {
                        // The property row is only a pattern for the user rows built from its values.
                        AddUserRows(propertyGridDataItem, oldValue, newValue);
                        m_propertyGridDataItemList.Remove(propertyGridDataItem);
                        }
                    }
                }
            }

        /// <summary>
        /// Asks the host for the user properties held in the old and new property values and adds a row
        /// for each added, common and removed user property.
        /// </summary>
        /// <param name="gridItemPattern">row whose settings are copied to the user rows</param>
        /// <param name="oldValue">old value of the property</param>
        /// <param name="newValue">new value of the property</param>
        private void AddUserRows(PropertyGridDataItem gridItemPattern, string oldValue, string newValue)
            {
            if (null == PopulateUserPropertiesFromPropertyValue)
                return;

            // The host is asked about the new value first and then the old one. Each call gets
            // fresh event args, so the two dictionaries stay separate.
            PopulateUserPropertiesFromPropertyValueEventArgs eventArgs = new PopulateUserPropertiesFromPropertyValueEventArgs(newValue, gridItemPattern.ECProperty);
            PopulateUserPropertiesFromPropertyValue(this, eventArgs);
            Dictionary<string, string> newUserProperties = eventArgs.UserProperties;

            eventArgs = new PopulateUserPropertiesFromPropertyValueEventArgs(oldValue, gridItemPattern.ECProperty);
            PopulateUserPropertiesFromPropertyValue(this, eventArgs);
            Dictionary<string, string> oldUserProperties = eventArgs.UserProperties;

            // user properties only in the new value
            foreach (string propName in newUserProperties.Keys.Except(oldUserProperties.Keys))
                {
                // Names found only in the new value become New rows with an empty old cell. They
                // are skipped when the filter hides New.
                if (FilterOnDiffStatus(PropertyDiffStatus.New))
                    continue;

                string propValue;
                newUserProperties.TryGetValue(propName, out propValue);
                PropertyGridDataItem dataItem = CreateGridItemByPattern(gridItemPattern, propName, propValue, string.Empty);
                dataItem.DifferencingStatus = PropertyDiffStatus.New;
                }

            // user properties in both values
            foreach (string propName in newUserProperties.Keys.Intersect(oldUserProperties.Keys))
                {
                // For names found in both values, equal values become Equal rows and unequal ones
                // keep the pattern's status and are filtered by it. For example, with a Modified
                // pattern, new {W:10, H:5} and old {W:10, H:4} give W as Equal and H as Modified.
                string newPropValue;
                string oldPropValue;
                newUserProperties.TryGetValue(propName, out newPropValue);
                oldUserProperties.TryGetValue(propName, out oldPropValue);
                bool valuesEqual = string.Equals(newPropValue, oldPropValue);

                if (valuesEqual && FilterOnDiffStatus(PropertyDiffStatus.Equal))
                    continue;
                if (!valuesEqual && FilterOnDiffStatus(gridItemPattern.DifferencingStatus))
                    continue;

                PropertyGridDataItem dataItem = CreateGridItemByPattern(gridItemPattern, propName, newPropValue, oldPropValue);
                if (valuesEqual)
                    dataItem.DifferencingStatus = PropertyDiffStatus.Equal;
                }

            // user properties only in the old value
            foreach (string propName in oldUserProperties.Keys.Except(newUserProperties.Keys))
                {
                // Names found only in the old value become Deleted rows with an empty new cell.
                // They are skipped when the filter hides Deleted.
                if (FilterOnDiffStatus(PropertyDiffStatus.Deleted))
                    continue;

                string propValue;
                oldUserProperties.TryGetValue(propName, out propValue);
                PropertyGridDataItem dataItem = CreateGridItemByPattern(gridItemPattern, propName, string.Empty, propValue);
                dataItem.DifferencingStatus = PropertyDiffStatus.Deleted;
                }
            }

        private PropertyGridDataItem CreateGridItemByPattern(PropertyGridDataItem pattern, string propName, string newPropValue, string oldPropValue)
            {
            // Status, both conflict flags, accepted state, category name and the
            // multiple-instances flag are copied from the pattern. ECProperty, Selected,
            // IsReadOnly and the sort priorities are not copied.
            PropertyGridDataItem dataItem = m_propertyGridDataItemList.CreatePropertyGridDataItem(propName);
            dataItem.MultipleInstances = pattern.MultipleInstances;
            dataItem.AcceptedState = pattern.AcceptedState;
            dataItem.DiffStatusConflict = pattern.DiffStatusConflict;
            dataItem.DifferencingStatus = pattern.DifferencingStatus;
            dataItem.AcceptStateConflict = pattern.AcceptStateConflict;
            dataItem.CategoryName = pattern.CategoryName;
            // Each user row built from the pattern leaves the pattern unselected and read-only.
            pattern.Selected = false;
            pattern.IsReadOnly = true;
            dataItem.NewPropertyValue.DisplayValue = newPropValue;
            dataItem.OldPropertyValue.DisplayValue = oldPropValue;
            return dataItem;
            }

        /// <summary>
        /// Returns the EC properties whose names are shared by all the selected classes.
        /// </summary>
        private IEnumerable<IECProperty> GetCommonPropertySet(Dictionary<string, List<IObjectStatus>> groupedByClasses)
            {
            Dictionary<string, int> propertyNameCounter = new Dictionary<string, int>();
            List<IECProperty> commonProperties = new List<IECProperty>();
            IECInstance lastInstance = null;

            foreach (KeyValuePair<string, List<IObjectStatus>> sameClassGroup in groupedByClasses)
                {
                // Only the first item of each class group is read, and its class definition stands
                // for the whole group.
                IECInstance instance = m_sourceObjectSet.GetInstance(sameClassGroup.Value[0].ECKey);
                if (null == instance)
                    {
                    continue;
                    }

                lastInstance = instance;
                foreach (IECProperty ecProperty in instance.ClassDefinition)
                    {
                    if (!propertyNameCounter.ContainsKey(ecProperty.Name))
                        {
                        propertyNameCounter.Add(ecProperty.Name, 0);
                        }
                    propertyNameCounter[ecProperty.Name]++;
                    }
                }

            // A name is common when it appears in every group; for example, Wall and Door groups
            // that both have Height count Height 2 of 2. A group whose first instance cannot be
            // found adds to no counter, so then no name reaches the count and the result is empty.
            int count = groupedByClasses.Count;
            foreach (KeyValuePair<string, int> keyValuePair in propertyNameCounter)
                {
                if (count == keyValuePair.Value)
                    {
                    // The property object comes from the last group read, so per-class details
                    // such as the display label follow that class.
                    commonProperties.Add(lastInstance.ClassDefinition[keyValuePair.Key]);
                    }
                }

            return commonProperties;
            }

        /// <summary>
        /// Internal method to add a row in the property grid for each displayable EC Property in the collection of properties.
        /// </summary>
        /// <remarks>
        /// <para>
        /// DiffStatus, AcceptedState and whether the row is read-only are all reflected in the row.
        /// Values that differ between the selected items are shown as 'Varies'.
        /// </para>
        /// <para>
        /// Rows whose differences are all hidden by the filter buttons are not added.
        /// </para> 
        /// </remarks>
        /// <param name="propertyCollection">IEnumerable type of collection of EC properties.</param>
        /// <param name="diffItems">the collection of selected item objects as they get passed in to the method @ref SelectionChanged.</param>
        private void AddPropertyRows(IEnumerable<IECProperty> propertyCollection, IList<IObjectStatus> diffItems)
            {
            if (null == propertyCollection || null == diffItems)
                {
                return;
                }

            ReadOnlyCollection<IECKey> readOnlySelected = null;
            foreach (IECProperty ecProperty in propertyCollection)
                {
                string oldValue = string.Empty;
                string newValue = string.Empty;
                PropertyDiffStatus diffStatus = PropertyDiffStatus.NonExisting;
                DiffStatusStates diffStatusStates = DiffStatusStates.None;
                AcceptState acceptedState = AcceptState.None;
                bool gridRowIsReadOnly = false;
                WhatVaries varies = WhatVaries.None;
                bool allRowsFiltered = true;
                int whatVariesCounter = 0;
                bool hostAppOverride = false;

                // PropertyRowAdding is raised once per property, before any item is read. Cancel
                // drops the row. SetReadOnly only adds to the read-only rules applied below and
                // cannot clear them.
                if (null != PropertyRowAdding)
                    {
                    // The read-only view of the selected keys is built once per call and shared by
                    // every raise of PropertyRowAdding.
                    if (null == readOnlySelected)
                        readOnlySelected = new ReadOnlyCollection<IECKey>(m_selectedECKeys);

                    PropertyRowAddingEventArgs eventArgs = new PropertyRowAddingEventArgs(ecProperty.Name, readOnlySelected);
                    PropertyRowAdding(this, eventArgs);
                    if (eventArgs.Cancel)
                        {
                        continue;
                        }

                    if (eventArgs.SetReadOnly)
                        {
                        gridRowIsReadOnly = true;
                        }
                    }

                foreach (IObjectStatus diffItem in diffItems)
                    {
                    ECKey ecKeyObj = (ECKey)diffItem.ECKey;
                    bool rowFiltered = false;
                    bool oldValueIsNull = false;
                    bool newValueIsNull = false;

                    PropertyDiffStatus tempDiffStatus = GetPropertyDiffStatus(ecKeyObj, ecProperty.Name);
                    if (FilterOnDiffStatus(tempDiffStatus))
                        {
                        rowFiltered = true;
                        }

                    // This must run before GetPropertyStatus for the same item. The read-only rule
                    // in GetPropertyRowReadOnly reads m_syncIDPropertyName, which is reset for
                    // every item and set only when this item's status is New.
                    SetSyncIDPropertyName(diffItem, tempDiffStatus);

                    if (tempDiffStatus != diffStatus || 0 == whatVariesCounter)
                        {
                        if (0 != whatVariesCounter)
                            {
                            varies |= WhatVaries.Status;
                            }
                        else
                            {
                            diffStatus = tempDiffStatus;
                            }

                        // Each distinct status adds its flag. For example, a first item that is
                        // Modified and a second that is New give Modified | New, while diffStatus
                        // keeps Modified from the first item and the Status flag marks the row as
                        // conflicting.
                        diffStatusStates = diffStatusStates | m_diffStatusToDiffStatusStatesMap[tempDiffStatus];
                        }

                    // Once the new value varies it is no longer read. For later items
                    // newValueIsNull then stays false, so the hide-equal-nulls test below cannot
                    // match them. hostAppOverride likewise comes only from values that were read.
                    if (WhatVaries.NewValue != (varies & WhatVaries.NewValue))
                        {
                        DisplayValue newDisplayValue = GetPropertyDisplayValue(ecKeyObj, ecProperty.Name, PropertyValueVersion.Source, tempDiffStatus);
                        newValueIsNull = newDisplayValue.IsNull;
                        if (newDisplayValue.HostAppOverride)
                            hostAppOverride = true;

                        if (0 == whatVariesCounter)
                            newValue = newDisplayValue.Value;
                        else if (newValue != newDisplayValue.Value)
                            varies |= WhatVaries.NewValue;
                        }

                    if (WhatVaries.OldValue != (varies & WhatVaries.OldValue))
                        {
                        DisplayValue oldDisplayValue = GetPropertyDisplayValue(ecKeyObj, ecProperty.Name, PropertyValueVersion.Target, tempDiffStatus);
                        oldValueIsNull = oldDisplayValue.IsNull;
                        if (oldDisplayValue.HostAppOverride)
                            hostAppOverride = true;

                        if (0 == whatVariesCounter)
                            oldValue = oldDisplayValue.Value;
                        else if (oldValue != oldDisplayValue.Value)
                            varies |= WhatVaries.OldValue;
                        }

                    // A row counts as filtered for this item when both sides are null and the host
                    // asks to hide equal nulls. A side that cannot exist for the status, such as
                    // the new side of Deleted or the old side of New, also reports null.
                    if (HideNullPropertiesThatAreEqual && newValueIsNull && oldValueIsNull)
                        {
                        rowFiltered = true;
                        }

                    // Building the row changes the diff item. The first time a property is
                    // visited, GetPropertyStatus adds a status entry to the item with its
                    // read-only flag and initial accepted state. Later visits, including later
                    // refreshes, get that stored entry back unchanged.
                    IPropertyStatus propStatus = GetPropertyStatus(diffItem, ecProperty.Name, tempDiffStatus);
                    AcceptState tempAcceptedState = propStatus.AcceptedState;
                    if (tempAcceptedState != acceptedState)
                        {
                        if (0 != whatVariesCounter)
                            {
                            varies |= WhatVaries.AcceptedState;
                            gridRowIsReadOnly = true;
                            }
                        else
                            {
                            acceptedState = tempAcceptedState;
                            }
                        }

                    if (propStatus.IsReadOnly)
                        {
                        gridRowIsReadOnly = true;
                        }

                    if (!rowFiltered)
                        {
                        allRowsFiltered = false;
                        }

                    whatVariesCounter++;
                    // With more than 5000 items the loop stops at the first item after which any
                    // flag has varied. Items after it are not checked for filtering or read-only,
                    // and they get no property status entry. DisplayName is not part of
                    // SomethingChanged.
                    if (whatVariesCounter > 5000 && SomethingChanged(varies))
                        {
                        break;
                        }
                    }

                // A row is added only if at least one item's status passes the filter buttons and
                // is not hidden as an equal pair of nulls.
                if (allRowsFiltered)
                    {
                    continue;
                    }

                // Read-only rows start unselected, and so does any row where at least one item's
                // status is Equal.
                bool rowSelected = GetRowSelected(diffStatusStates, gridRowIsReadOnly);
                PropertyGridDataItem propertyGridDataItem = m_propertyGridDataItemList.CreatePropertyGridDataItem(GetPropertyDisplayName(ecProperty));
                propertyGridDataItem.ECProperty = ecProperty;
                if (m_propertyTabPageControl.CategoryAdapter != null)
                    {
                    CategoryTypeAdapter category = m_propertyTabPageControl.CategoryAdapter.GetCategory(ecProperty, true);
                    if (null != category)
                        {
                        propertyGridDataItem.CategoryName = category.Name;
                        propertyGridDataItem.CategorySortPriority = category.SortPriority;
                        propertyGridDataItem.SortPriority = PropertyGridCategoryAdapter.GetPropertyPriority(ecProperty);
                        }
                    }

                if (diffItems.Count > 1)
                    {
                    propertyGridDataItem.MultipleInstances = true;
                    }
                propertyGridDataItem.IsReadOnly = gridRowIsReadOnly;
                if (gridRowIsReadOnly)
                    {
                    rowSelected = false;
                    }
                propertyGridDataItem.Selected = rowSelected;

                // For "Varies" no key is passed, so the cell gets no ECPropertyValue and no array
                // or unit formatting. Otherwise the value object comes from the first item, whose
                // display text matches every item that was read.
                if (WhatVaries.OldValue == (varies & WhatVaries.OldValue))
                    HandleValueColForECProps(propertyGridDataItem, null, DiffResources.VARIES_STRING, ecProperty.Name, PropertyValueVersion.Target, hostAppOverride);
                else
                    HandleValueColForECProps(propertyGridDataItem, diffItems[0].ECKey, oldValue, ecProperty.Name, PropertyValueVersion.Target, hostAppOverride);

                if (WhatVaries.NewValue == (varies & WhatVaries.NewValue))
                    HandleValueColForECProps(propertyGridDataItem, null, DiffResources.VARIES_STRING, ecProperty.Name, PropertyValueVersion.Source, hostAppOverride);
                else
                    HandleValueColForECProps(propertyGridDataItem, diffItems[0].ECKey, newValue, ecProperty.Name, PropertyValueVersion.Source, hostAppOverride);

                if (WhatVaries.Status == (varies & WhatVaries.Status))
                    propertyGridDataItem.DiffStatusConflict = true;
                else
                    propertyGridDataItem.DifferencingStatus = diffStatus;

                // Items that mix Deleted and Equal show an accept-state conflict even when their
                // accepted states agree.
                if (WhatVaries.AcceptedState == (varies & WhatVaries.AcceptedState)
                    || (ChangeTypeValueContains(diffStatusStates, DiffStatusStates.Deleted)
                        && ChangeTypeValueContains(diffStatusStates, DiffStatusStates.Equal)))
                    propertyGridDataItem.AcceptStateConflict = true;
                else
                    propertyGridDataItem.AcceptedState = acceptedState;
                }
            }

        private static bool ChangeTypeValueContains(DiffStatusStates changeTypeValues, DiffStatusStates diffStatus)
            {
                // True only when every bit of the second argument is set. Callers pass single
                // flags; None would always match.
                return ((changeTypeValues & diffStatus) == diffStatus);
            }

        private static bool SomethingChanged(WhatVaries varies)
            {
            // DisplayName is not considered here.
            if ((WhatVaries.AcceptedState == (varies & WhatVaries.AcceptedState)))
                return true;
            if ((WhatVaries.NewValue == (varies & WhatVaries.NewValue)))
                return true;
            if ((WhatVaries.OldValue == (varies & WhatVaries.OldValue)))
                return true;
            if ((WhatVaries.Status == (varies & WhatVaries.Status)))
                return true;
            return false;
            }

        private static Dictionary<string, List<IObjectStatus>> GroupSelectedItemsByClassType(IList<IObjectStatus> diffItems)
            {
            Dictionary<string, List<IObjectStatus>> itemsGroupedByClassType = new Dictionary<string, List<IObjectStatus>>();
            foreach(IObjectStatus entry in diffItems)
                {
                // Groups are keyed by class name alone.
                string className = entry.ECKey.ClassName;
                List<IObjectStatus> diffItemList;
                itemsGroupedByClassType.TryGetValue(className, out diffItemList);
                if (null == diffItemList)
                    {
                    diffItemList = new List<IObjectStatus>();
                    itemsGroupedByClassType.Add(className, diffItemList);
                    }

                diffItemList.Add(entry);
                }
            return itemsGroupedByClassType;
            }
        /// <summary>
        /// Mandatory implementation of the TabPagePlugin interface method
        /// </summary>
        public void SelectionCleared()
            {
            Console.WriteLine("Properties Tab Page SelectionCleared method");

            try
                {
                ClearPropertiesGridView();
                }
            catch (Exception e)
                {
                Console.WriteLine(e.Message);
                throw;
                }
            }

        #endregion

        /// <summary>
        /// Releases the tab page and its control.
        /// </summary>
        /// <param name="disposing">true when called from Dispose()</param>
        protected virtual void Dispose(bool disposing)
            {
            if (disposing)
                {
                if (null != m_propertyTabPage)
                    {
                    m_propertyTabPage.Dispose();
                    }
                if (null != m_propertyTabPageControl)
                    {
                    m_propertyTabPageControl.Dispose();
                    }
                }
            }

        /// <summary>
        /// Adds Source and Target rows when a single relationship instance is selected.
        /// </summary>
        private void GenerateRowsForRelationshipView(IList<IObjectStatus> diffItems)
            {
            // Only a single selection gets Source and Target rows, and only when that selection is
            // a relationship instance.
            if (null == diffItems || diffItems.Count != 1)
                {
                return;
                }

            IObjectStatus diffItem = diffItems[0];
            BECK diffKey = (BECK)diffItem.ECKey;
            
            PropertyDiffStatus diffStatus = m_sourceObjectSet.GetStatus(diffItem.ECKey);
            IECRelationshipInstance relInstance = m_sourceObjectSet.GetInstance(diffKey) as IECRelationshipInstance;
            if (null == relInstance)
                return;

            CreatePropertyGridDataItemForRelationship(diffKey, diffStatus, relInstance.Source, ECRelationshipEnd.Source, DiffResources.SOURCE_STRING);
            CreatePropertyGridDataItemForRelationship(diffKey, diffStatus, relInstance.Target, ECRelationshipEnd.Target, DiffResources.TARGET_STRING);
            }

        private PropertyGridDataItem CreatePropertyGridDataItemForRelationship(BECK ecKeyObj, PropertyDiffStatus diffStatus, IECInstance relatedECInstance, ECRelationshipEnd relationshipEnd, string propertyDisplayName)
            {
            PropertyGridDataItem dataItem = m_propertyGridDataItemList.CreatePropertyGridDataItem(propertyDisplayName);
            dataItem.DifferencingStatus = diffStatus;

            // These rows are always selected and read-only.
            dataItem.Selected = true;   // set by default
            dataItem.IsReadOnly = true; // don't allow editing of this row.

            switch (diffStatus)
                {
                // A deleted relationship shows its endpoint in the old column; an equal or new one
                // shows it in the new column.
                case PropertyDiffStatus.Deleted:
                    IECKey deletedECKey = Bentley.ECExchange.Differencing.Utility.GetSyncKey(relatedECInstance, true, true);
                    dataItem.OldPropertyValue.DisplayValue = m_hostApplication.GetObjectLabel(relatedECInstance);
                    AddReleatedECKey(dataItem.OldPropertyValue, deletedECKey);
                    break;
                case PropertyDiffStatus.Equal:
                case PropertyDiffStatus.New:
                    IECKey newECKey = Bentley.ECExchange.Differencing.Utility.GetSyncKey(relatedECInstance, true, true);
                    dataItem.NewPropertyValue.DisplayValue = m_hostApplication.GetObjectLabel(relatedECInstance);
                    AddReleatedECKey(dataItem.NewPropertyValue, newECKey);
                    break;
                case PropertyDiffStatus.Modified:
                    IECInstance newEndpoint = m_sourceObjectSet.GetRelationshipEndPoint(ecKeyObj, relationshipEnd, PropertyValueVersion.Source);
                    dataItem.NewPropertyValue.DisplayValue = newEndpoint == null ? "" : m_hostApplication.GetObjectLabel(newEndpoint);
                    if (null != newEndpoint)
                        {
                        IECKey newKey = Bentley.ECExchange.Differencing.Utility.GetSyncKey(newEndpoint, true, true);
                        AddReleatedECKey(dataItem.NewPropertyValue, newKey);
                        }

                    IECInstance oldEndpoint = m_sourceObjectSet.GetRelationshipEndPoint(ecKeyObj, relationshipEnd, PropertyValueVersion.Target);
                    dataItem.OldPropertyValue.DisplayValue = oldEndpoint == null ? "" : m_hostApplication.GetObjectLabel(oldEndpoint);
                    if (null != oldEndpoint)
                        {
                        IECKey oldKey = Bentley.ECExchange.Differencing.Utility.GetSyncKey(oldEndpoint, true, true);
                        AddReleatedECKey(dataItem.OldPropertyValue, oldKey);
                        }
                    break;
                }

            return dataItem;
            }

        private static void AddReleatedECKey(PropertyValue propertyValue, IECKey ecKey)
            {
            if (null == propertyValue)
                return;
            if (null == ecKey)
                return;

            // The key set is created on first use.
            if (null == propertyValue.RelatedECKeys)
                propertyValue.RelatedECKeys = new HashSet<IECKey>();
            propertyValue.RelatedECKeys.Add(ecKey);
            }

        /// <summary>
        /// Internal method to clear the grid 
        /// </summary>
        private void ClearPropertiesGridView()
            {
            try
                {
                m_propertyTabPageControl.DataSource = null;
                }
            catch (Exception e)
                {
                Console.WriteLine(e.Message);
                throw;
                }
            }

        /// <summary>
        /// Called by the add property row method to update the data cell for the property grid.
        /// </summary>
        /// <param name="propertyGridDataItem">Grid row</param>
        /// <param name="ecKey">IECKey object from the selected difference diagram ECClass</param>
        /// <param name="valueString">the values in string format</param>
        /// <param name="propertyName">the property accessor</param>
        /// <param name="valueVersion">enumerator to control update of new or old value in the row</param>
        /// <param name="hostAppdefinedValue">controls formatting of the value cell. Custom true will leave inviolated. False will update formatting with regular plugin rules.</param>
        private void HandleValueColForECProps(PropertyGridDataItem propertyGridDataItem, 
                                            IECKey ecKey, 
                                            string valueString, 
                                            string propertyName, 
                                            PropertyValueVersion valueVersion, 
                                            bool hostAppdefinedValue)
            {
            PropertyValue gridValue = GetPropertyValue(propertyGridDataItem, valueVersion);
            
            // Always set the exact string value. If further processing is ok, it will be modified.
            gridValue.DisplayValue = valueString;

            IECPropertyValue ecPropertyValue = null;
            // Without a key the cell keeps only its text.
            if (null != ecKey)      // can be null if the values are varying
                ecPropertyValue = m_sourceObjectSet.GetECPropertyValue(ecKey, propertyName, valueVersion);
            if (null != ecPropertyValue)
                gridValue.ECPropertyValue = ecPropertyValue;

            // If the host app has defined the value don't change it in anyway.
            if (hostAppdefinedValue || valueString == DiffResources.VARIES_STRING)
                return;

            // Host-supplied text and VARIES_STRING return above unchanged. Primitive arrays are
            // reformatted element by element, and everything else gets unit formatting.
            if (null != ecPropertyValue && ECObjects.Schema.ECTypeHelper.IsPrimitiveArray(ecPropertyValue.Type))
            {
                gridValue.DisplayValue = GetDisplayStringForArray(ecPropertyValue);
                return;
            }

            ApplyUnitSpec(gridValue);
            }

        private static string GetDisplayStringForArray(IECPropertyValue propArray)
            {
            if (null == propArray)
                return string.Empty;

            if (!ECTypeHelper.IsPrimitiveArray(propArray.Type))
                return propArray.ToString();

            IECArrayValue arrayValue = propArray as IECArrayValue;
            if (null == arrayValue)
                return propArray.ToString();

            try
                {
                Unit currentUnit = StandardUnits.NONE;
                bool useDisplayUnit = false;
                UnitSpecification storeSpec = Utilities.GetUnitSpec(propArray);
                DisplayUnitSpecification displaySpec = null;
                if (null != storeSpec)
                    {
                    currentUnit = storeSpec.Unit;

                    displaySpec = UnitDisplayPreferences.Current.GetDisplayUnitSpecification(propArray, storeSpec, System.Globalization.CultureInfo.CurrentCulture);
                    // Display units are used only when the preference has a unit convertible from
                    // the stored one. Otherwise values stay in storage units and the storage
                    // unit's label is appended.
                    if (null != displaySpec.DisplayUnit && displaySpec.DisplayUnit.CanConvertBetween(storeSpec.Unit))
                        {
                        useDisplayUnit = true;
                        currentUnit = displaySpec.DisplayUnit;
                        }
                    }

                StringBuilder builder = new StringBuilder();
                // Each element is bracketed. Null elements are skipped, and null-valued elements
                // give empty brackets. Without conversion, values 1, a null value and 3 with unit
                // label "m" give "[1][][3] m".
                for (int xx = 0; xx < arrayValue.Count; xx++)
                    {
                    IECPropertyValue prop = arrayValue[xx];
                    if (null != prop)
                        {
                        string valueString = string.Empty;
                        if (null != prop && !prop.IsNull)
                            {
                            if (useDisplayUnit)
                                valueString = Utilities.ConvertFromStorageToDisplayUnits(storeSpec, displaySpec, prop);
                            else
                                valueString = prop.StringValue;
                            }
                        builder.Append("[" + valueString + "]");
                        }
                    }

                // No label is added when the value is unitless or the label is empty.
                if (StandardUnits.NONE != currentUnit && !string.IsNullOrEmpty(currentUnit.ShortLabel))
                    builder.Append(" " + currentUnit.ShortLabel);

                return builder.ToString();
                }
            catch (Exception e)
                {
                s_logger.error(e.Message);
                throw;
                }
            }

        private static PropertyValue GetPropertyValue(PropertyGridDataItem propertyGridDataItem, PropertyValueVersion valueVersion)
            {
            if (null == propertyGridDataItem)
                return null;

            PropertyValue gridValue = propertyGridDataItem.NewPropertyValue;
            if (valueVersion == PropertyValueVersion.Target)
                gridValue = propertyGridDataItem.OldPropertyValue;
            return gridValue;
            }

        /// <summary>
        /// Use the propertName passed in to lookup an entry in the property accepted state cache.  
        /// </summary>
        /// <param name="parentObjectStatus">selected object status from the tree</param>
        /// <param name="propertyName">name of the property to see whether a propstatus pair 
        /// already exists</param>
        /// <param name="propertyDiffStatus">Diff status of the property - controls calling the host 
        /// application for a rule override in the initial SetInitialPropertyStatus method.</param>
        private IPropertyStatus GetPropertyStatus(IObjectStatus parentObjectStatus, 
                                                       string propertyName, 
                                                       PropertyDiffStatus propertyDiffStatus)
            {
            // If the property r elated item already exists return it otherwise we process the changes here.
            IPropertyStatus propStatus = null;
            // An entry is created once. Later calls return the stored entry as it is, even if the
            // read-only rules or the filters have changed since.
            if (!parentObjectStatus.TryGetValue(propertyName, out propStatus))
                {
                // get the property grid set read only value.
                bool gridRowReadOnly = GetPropertyRowReadOnly(parentObjectStatus, propertyName, propertyDiffStatus);
                // set the accepted state - initial values.
                AcceptState initialAcceptState = SetInitialPropertyStatus(parentObjectStatus, propertyDiffStatus, gridRowReadOnly);
                bool hostRuleOverride = false;
                // Only an editable Undecided start is checked against the null-value default. When
                // that default applies, the entry starts as Rejected and is flagged as a host rule
                // override.
                if (initialAcceptState == AcceptState.Undecided && !gridRowReadOnly)
                    {
                    hostRuleOverride = DefaultNullPropertyToRejected(propertyName, parentObjectStatus.ECKey);
                    if (hostRuleOverride)
                        {
                        // applies to the next call, but treat it like a host rule override so don't enable the default setting.
                        initialAcceptState = AcceptState.Rejected; 
                        }
                    }

                // Set the property accepted state for the passed in object status at this property
                parentObjectStatus.Add(propertyName, gridRowReadOnly, initialAcceptState, hostRuleOverride);
                // Retreive the propStatus we just added.
                propStatus = parentObjectStatus[propertyName];
                }

            return propStatus;
            }

        /// <summary>
        /// Controls the accepted state returned to the property grid.  Apply any policy this plugin class wants to the
        /// initial accepted state of a property.  
        /// </summary>
        private AcceptState SetInitialPropertyStatus(IObjectStatus currentSelection, 
                                                      PropertyDiffStatus propertyDiffStatus, 
                                                      bool gridRowReadOnly)
            {
            // Get the diff status on the whole instance.
            PropertyDiffStatus objectDiffStatus = m_sourceObjectSet.GetStatus(currentSelection.ECKey);
            // Order matters: a Deleted object gives None before the property status is looked at.
            if (objectDiffStatus == PropertyDiffStatus.Deleted)
                {
                // an object overall status of deleted controls the return value.
                return AcceptState.None;
                }

            if (propertyDiffStatus == PropertyDiffStatus.Equal)
                {
                // a property status of Equal controls the return value
                return AcceptState.None;
                }

            // Get the accepted state.
            AcceptState acceptedState = currentSelection.AcceptedState;
            // An object state of Inherited starts its properties as Undecided.
            if (currentSelection.AcceptedState == AcceptState.Partial)
                {
                // this plugin doesn't understand Inherit state for properties so change it to undecided.
                acceptedState = AcceptState.Undecided;
                }

            // A read only row of a changed property is accepted.
            if (gridRowReadOnly)
                {
                // Equal has already returned None, so this turns only changed read-only rows into
                // Accepted.
                if (PropertyDiffStatus.Modified == propertyDiffStatus 
                    || PropertyDiffStatus.New == propertyDiffStatus
                    || PropertyDiffStatus.Deleted == propertyDiffStatus)
                        acceptedState = AcceptState.Accepted;
                }

            return acceptedState;
            }

        /// <summary>
        /// Find out if a null property value should default to Rejected.
        /// </summary>
        private bool DefaultNullPropertyToRejected(string propertyName, IECKey ecKeyObj)
            {
            if (!m_sourceObjectSet.IgnoreNullValuesDefault)
                {
                // This option must be set to true.
                return false;
                }
            // Default checks here.
            IECPropertyValue instancePropVal = m_sourceObjectSet.GetECPropertyValue(ecKeyObj, propertyName, PropertyValueVersion.Source);
            // Only the new value is tested, and a missing value counts as null.
            if (instancePropVal == null 
                || instancePropVal.IsNull)
                {
                return true;
                }

            return false;
            }

        /// <summary>
        /// Helper method to get property grid row read-only status IECKey object or IECRelationshipInstance.
        /// </summary>
        private bool GetPropertyRowReadOnly(IObjectStatus parentObjectStatus, string propertyName, PropertyDiffStatus propertyDiffStatus)
            {
            bool setReadOnly = false;
            PropertyDiffStatus objectDiffStatus = m_sourceObjectSet.GetStatus(parentObjectStatus.ECKey);
            // Rules are checked in order: an Equal property, then a Deleted object, then the sync
            // ID name.
            if (propertyDiffStatus == PropertyDiffStatus.Equal)
                {
                // never allow changing an equal property
                setReadOnly = true;
                }
            else if (objectDiffStatus == PropertyDiffStatus.Deleted)
                {
                // never allow changing any property of a Deleted object.
                setReadOnly = true;
                }
            else if (IsSyncID(propertyName))
                {
                // never allow changing the value of a SyncID column.
                setReadOnly = true;
                }

            return setReadOnly;
            }

        private static bool GetRowSelected(DiffStatusStates propertyDiffStatusStates, bool gridRowIsReadOnly)
            {
            if (gridRowIsReadOnly)
                {
                return false;
                }

            // Any item with Equal status unselects the row, even when it is mixed with changed
            // items.
            if ((propertyDiffStatusStates & DiffStatusStates.Equal) == (DiffStatusStates.Equal))
                {
                return false;
                }

            return true;
            }

        private bool IsSyncID(string propertyName)
            {
            bool isSyncIDProperty = false;
            // An empty name never matches.
            if ((0 != m_syncIDPropertyName.Length) && (m_syncIDPropertyName == propertyName))
                {
                isSyncIDProperty = true;
                }
            return isSyncIDProperty;
            }

        /// <summary>
        /// Helper method to compute the property diff status from a single IECKey or IECRelationshipInstance.
        /// </summary>
        private PropertyDiffStatus GetPropertyDiffStatus(IECKey ecKey, string propertyName)
            {
            PropertyDiffStatus parentDiffStatus = m_sourceObjectSet.GetStatus(ecKey);
            // A new or deleted object gives each of its properties the same status without looking
            // at the values.
            if (parentDiffStatus == PropertyDiffStatus.Deleted || parentDiffStatus == PropertyDiffStatus.New)
                {
                return parentDiffStatus;
                }

            ECKey ecKeyObj = (ECKey)ecKey;
            if (!m_sourceObjectSet.IsPropertyModified(ecKeyObj, propertyName))
                {
                return PropertyDiffStatus.Equal;
                }

            // Define null as added or removed independent of the instance.
            if (!DisplayNullPropertiesAsAddedDeleted)
                {
                return PropertyDiffStatus.Modified;
                }

            // Pretend the property was added or deleted.
            PropertyDiffStatus diffStatus = PropertyDiffStatus.Modified;

            // Test for null from old values
            IECPropertyValue oldPropVal = m_sourceObjectSet.GetECPropertyValue(ecKey, propertyName, PropertyValueVersion.Target);
            // With null-as-added display on, an old null gives New, otherwise a new null gives
            // Deleted, otherwise Modified. For example, old null and new "5" give New.
            if (oldPropVal == null || oldPropVal.IsNull)
                {
                diffStatus = PropertyDiffStatus.New;
                }
            else
                {
                // Test for null from new values
                IECPropertyValue newInstPropVal = m_sourceObjectSet.GetECPropertyValue(ecKey, propertyName, PropertyValueVersion.Source);
                if (newInstPropVal == null || newInstPropVal.IsNull)
                    {
                    diffStatus = PropertyDiffStatus.Deleted;
                    }
                }

            return diffStatus;
            }

        /// <summary>
        /// Adds a row for each relationship class in the collection so the user can view changes
        /// in relationships as properties.
        /// </summary>
        /// <param name="relationshipClassCollection">collection of unique relationship classes</param>
        /// <param name="diffItems">parent diff items</param>
        private void AddRelatedItemsRows(IEnumerable<IECRelationshipClass> relationshipClassCollection, 
                                          IList<IObjectStatus> diffItems)
            {
            // Only runs when the host displays relationships as property rows.
            if (!DisplayRelationshipsAsProperties)
                {
                return;
                }

            foreach (IECRelationshipClass relClass in relationshipClassCollection)
                {
                List<IObjectStatus> entriesToRemove;

                // Either uses the target end for objects that are on both ends and the source end
                // for the rest. If any object is on both ends, a second Forward pass builds
                // another row. That pass runs over all items, so every object with a source-end
                // relationship of this class takes part in it.
                entriesToRemove = AddRelatedItemRow(relClass, diffItems, DirectionOfRelatedInstance.Either);
                if (entriesToRemove.Count > 0)
                    {
                    // Some objects are on both ends of this relationship class - add a row for the forward direction too.
                    AddRelatedItemRow(relClass, diffItems, DirectionOfRelatedInstance.Forward);
                    }
                }
            }

        /// <summary>
        /// Internal method to AddPropertyRows to the grid after detecting that the passed in relationship holds
        /// a relationship instance(s) which matches to the passed in diff items.
        /// </summary>
        /// <param name="relClass">relationship class</param>
        /// <param name="diffItems">parent diff items</param>
        /// <param name="dirOfRelatedInstance">end of the relationship to search the diff items on.</param>
        /// <returns>collection of diff items which are on both ends of relationships of this class</returns>
        private List<IObjectStatus> AddRelatedItemRow(IECRelationshipClass relClass,
                                                                                      IList<IObjectStatus> diffItems,
                                                                                      DirectionOfRelatedInstance dirOfRelatedInstance)
            {
            string displayName = string.Empty;
            PropertyDiffStatus diffStatus = PropertyDiffStatus.NonExisting;
            DiffStatusStates diffStatusStates = DiffStatusStates.None;
            HashSet<IECKey> newRelatedECKeys = new HashSet<IECKey>();
            HashSet<IECKey> oldRelatedECKeys = new HashSet<IECKey>();
            HashSet<IECKey> insertECKeys = new HashSet<IECKey>();
            HashSet<IECKey> deleteECKeys = new HashSet<IECKey>();
            HashSet<IECKey> intersection = new HashSet<IECKey>();
            Dictionary<IECKey, HashSet<IECKey>> instToRelationshipMap = new Dictionary<IECKey, HashSet<IECKey>>();
            AcceptState acceptedState = AcceptState.None;
            bool gridRowIsReadOnly = false;
            WhatVaries varies = WhatVaries.None;
            bool allRowEqualTest = true;
            int whatVariesCounter = 0;
            bool allRowsFiltered = true;
            
            // Diff items which are on both ends of a relationship of this class.
            List<IObjectStatus> entriesToRemove = new List<IObjectStatus>();

            foreach (IObjectStatus ecKeyEntry in diffItems)
                {
                List<IECRelationshipInstance> relCollection = null;
                switch (dirOfRelatedInstance)
                    {
                    case DirectionOfRelatedInstance.Forward:
                        relCollection = GetRelationshipsInvolvingObject(ecKeyEntry.ECKey, relClass, RelatedInstanceDirection.Forward);
                        break;
                    case DirectionOfRelatedInstance.Backward:
                        relCollection = GetRelationshipsInvolvingObject(ecKeyEntry.ECKey, relClass, RelatedInstanceDirection.Backward);
                        break;
                    case DirectionOfRelatedInstance.Either:
                        List<IECRelationshipInstance> sourceRels = GetRelationshipsInvolvingObject(ecKeyEntry.ECKey, relClass, RelatedInstanceDirection.Forward);
                        List<IECRelationshipInstance> targetRels = GetRelationshipsInvolvingObject(ecKeyEntry.ECKey, relClass, RelatedInstanceDirection.Backward);
                        // For an object on both ends, only its target-end relationships count in
                        // this row. The object is returned so that the caller can add a Forward
                        // row for it.
                        if (sourceRels.Count > 0 && targetRels.Count > 0)
                            {
                            entriesToRemove.Add (ecKeyEntry);
                            sourceRels.Clear ();
                            }

                        if (sourceRels.Count > 0)
                            relCollection = sourceRels;
                        else
                            relCollection = targetRels;
                        break;
                    }

                // Continue the processing here on the next parent object - don't add a related item property
                // row for this object because it has no related instances.
                if (null == relCollection || relCollection.Count == 0)
                    {
                    // Items with no relationship of this class are skipped and do not raise
                    // whatVariesCounter. Their presence still rules out break-out rows.
                    allRowEqualTest = false;
                    continue;
                    }

                // allRowEqualTest decides whether break-out rows are built. It turns false when
                // any item lacks relationships of this class, does not need a break-out, or has an
                // Equal relationship status.
                if (allRowEqualTest && !IsRelatedItemsBreakOutRequired(ecKeyEntry, relCollection))
                    {
                    allRowEqualTest = false;
                    }

                string label = Utilities.GetRelationshipAsPropertyTypeLabel(m_hostApplication,
                                                                relCollection[0],
                                                                m_sourceObjectSet.GetInstance(ecKeyEntry.ECKey));
            
                // The label is compared item by item. If any label differs, DisplayName varies and
                // the row name becomes VARIES_STRING.
                if (displayName != label)
                    {
                    if (0 != whatVariesCounter)
                        {
                        // The label with the name of the related IECInstance target or source
                        // next to it must be fully homogeneous.  Otherwise display 'Varies'
                        varies |= WhatVaries.DisplayName ;
                        }
                    else
                        {
                        displayName = label;
                        }
                    }
            
                bool not_MatchesFilter = false;

                PropertyDiffStatus tempDiffStatus = GetRelationshipDiffStatus(ecKeyEntry.ECKey, relCollection);
                if (FilterOnDiffStatus(tempDiffStatus))
                    {
                    not_MatchesFilter = true;
                    }

                // Counter whatVariesCounter zero then this is the first pass thru the loop so update all the
                // variables at all the scopes in the method.  Otherwise on following passes test against the
                // initial conditions and determine homogeneity based on results.
                if (tempDiffStatus != diffStatus || 0 == whatVariesCounter)
                    {
                    if (0 != whatVariesCounter)
                        {
                            varies |= WhatVaries.Status;
                        }
                    else
                        {
                        diffStatus = tempDiffStatus;
                        }

                    diffStatusStates = diffStatusStates | m_diffStatusToDiffStatusStatesMap[tempDiffStatus];
                    }

                // When the relationship is equal no break out rows are shown.
                if (tempDiffStatus == PropertyDiffStatus.Equal)
                    {
                    allRowEqualTest = false;
                    }

                HashSet<IECKey> newECKeys = GetRelatedECKeys(ecKeyEntry.ECKey, relCollection, PropertyValueVersion.Source, tempDiffStatus);
                // Related keys are merged even when they differ, so a "Varies" cell still carries
                // every related key. For example, {A} on the first item and {B} on the second give
                // {A, B}.
                if (!newRelatedECKeys.SetEquals(newECKeys))
                    {
                    if (0 != whatVariesCounter)
                        {
                        // New - display Varies if on this diff items the IECKeys aren't exactly equal
                        varies |= WhatVaries.NewValue ;
                        newRelatedECKeys.UnionWith(newECKeys);
                        }
                    else
                        {
                        // the first pass creates the collection of IECKeys
                        newRelatedECKeys.UnionWith(newECKeys);
                        }
                    }

                HashSet<IECKey> oldECKeys = GetRelatedECKeys(ecKeyEntry.ECKey, relCollection, PropertyValueVersion.Target, tempDiffStatus);
                if (!oldRelatedECKeys.SetEquals(oldECKeys))
                    {
                    if (0 != whatVariesCounter)
                        {
                        // Old - display Varies if on this diff items the IECKeys aren't exactly equal
                        varies |= WhatVaries.OldValue ;
                        oldRelatedECKeys.UnionWith(oldECKeys);
                        }
                    else
                        {
                        // the first pass creates the collection of IECKeys
                        oldRelatedECKeys.UnionWith(oldECKeys);
                        }
                    }

                // Accepted state of the relationships of this object; Equal and Deleted objects keep the default.
                AcceptState accpetedState = AcceptState.None;
                // Equal and Deleted objects contribute None, which is then compared against the
                // states of the other items.
                PropertyDiffStatus diffObjectStatus = m_differencingControl.GetDiffStatusForDisplay(ecKeyEntry.ECKey);
                switch (diffObjectStatus)
                {
                    case PropertyDiffStatus.Equal:
                    case PropertyDiffStatus.Deleted:
                        break;
                    default:
                        accpetedState = GetRelationshipAcceptState(relCollection);
                        break;
                    }

                if (accpetedState != acceptedState)
                    {
                    if (0 != whatVariesCounter)
                        {
                        varies |= WhatVaries.AcceptedState ;
                        }
                    else
                        {
                        acceptedState = accpetedState;
                        }
                    }

                // Control of the grid row only.  When read-only add to the property list, but mark
                // the row as read-only so that the user can't change it at all.
                bool relationshipRowReadOnly = GetRelationshipRowReadOnly(ecKeyEntry.ECKey, relCollection, diffStatusStates);
                // Any read-only item makes the whole row read-only. For an editable item, building
                // the row writes the relationship accepted state into that item's property
                // statuses.
                if (relationshipRowReadOnly)
                    {
                    // If any object has a read-only relationship row the whole row is read-only.
                    gridRowIsReadOnly = true;
                    }
                else
                    {
                    // Update the containing diff items accepted state for this relationship.
                    UpdateRelationshipPropertyStatus(ecKeyEntry, relCollection, accpetedState);
                    }

                // Select the appropriate collection to add to the differed status intersection collection.
                if (allRowEqualTest)
                    {
                    // The first counted item seeds the insert and delete sets by union, and each
                    // later item intersects with them. Only related instances added or removed on
                    // every item remain. For example, item 1 adding {A, B} and item 2 adding {B,
                    // C} leave {B}.
                    if (0 != whatVariesCounter)
                        {
                        // Create a collection of diff statuses for intersection comparisons.
                        if (PropertyDiffStatus.New == tempDiffStatus)
                            {
                            insertECKeys.IntersectWith(newECKeys);
                            }
                        else if (PropertyDiffStatus.Deleted == tempDiffStatus)
                            {
                            deleteECKeys.IntersectWith(oldECKeys);
                            }
                        // Below sets are used to display the whats varies value into one or more sub rows of the related property item row.
                        else if (PropertyDiffStatus.Modified == tempDiffStatus)
                            {
                            insertECKeys.IntersectWith(Utilities.GetAddedKeys(newECKeys, oldECKeys));
                            deleteECKeys.IntersectWith(Utilities.GetRemovedKeys(newECKeys, oldECKeys));
                            }
                        }
                    else
                        {
                        // Create a collection of diff statuses for intersection comparisons.
                        if (PropertyDiffStatus.New == tempDiffStatus)
                            {
                            insertECKeys.UnionWith(newECKeys);
                            }
                        else if (PropertyDiffStatus.Deleted == tempDiffStatus)
                            {
                            deleteECKeys.UnionWith(oldECKeys);
                            }
                        // Below sets are used to display the whats varies value into one or more sub rows of the related property item row.
                        else if (PropertyDiffStatus.Modified == tempDiffStatus)
                            {
                            insertECKeys.UnionWith(Utilities.GetAddedKeys(newECKeys, oldECKeys));
                            deleteECKeys.UnionWith(Utilities.GetRemovedKeys(newECKeys, oldECKeys));
                            }
                        }
                
                    HashSet<IECKey> intersectionOfRelatedECKeys = new HashSet<IECKey>(insertECKeys);
                    intersectionOfRelatedECKeys.UnionWith (deleteECKeys);
                
                    // The map keeps only the related instances still in the sets, each with the
                    // relationship keys that reach it from this item's relationships.
                    UpdateBreakOutDisplayKeyMap (instToRelationshipMap, intersectionOfRelatedECKeys, relCollection);
                    }

                // Collects the sync key of every relationship of every counted item. This set
                // becomes the row's RelationshipKeys.
                foreach(IECRelationshipInstance entry in relCollection)
                    {
                    intersection.Add((IECKey)Utilities.GetSyncKey (entry));
                    }
                
                if (!not_MatchesFilter)
                    allRowsFiltered = false;

                whatVariesCounter++;

                // Break out of loop if all variables have the value 'Varies'
                if (whatVariesCounter > 5000 && SomethingChanged (varies))
                    {
                    // The main idea here is that for most cases the number of instances involved in this code
                    // shouldn't exceed 2 and never exceed about 20.  When whatVariesCounter exceeds this the 
                    // value reported is probably irrelevant.
                    break;
                    }
                }

            // Now that we have all the entries here output them as grid rows.
            if (!allRowsFiltered)
                {
                // A row that may break out starts unselected.
                bool rowSelected = GetRowSelected(diffStatusStates, gridRowIsReadOnly);
                if (allRowEqualTest)
                    rowSelected = false;
                
                PropertyGridDataItem parentDataItem = AddRelatedItemRowToGrid(diffItems, intersection, displayName, diffStatusStates, newRelatedECKeys, oldRelatedECKeys,
                    acceptedState, gridRowIsReadOnly, varies, rowSelected);

                // When break-out rows are made, the parent row becomes a read-only header and the
                // grid is switched to a hierarchical view.
                if (null != parentDataItem && allRowEqualTest && AddBrokenOutRelatedItemsRows (parentDataItem, displayName, instToRelationshipMap, varies, diffItems))
                    {
                    parentDataItem.Selected = false;
                    parentDataItem.IsReadOnly = true;
                    m_hierarchicalView = true;
                    }
                }

            return entriesToRemove;
            }

        /// <summary>
        /// No break-out is made when there are fewer than two related instances and the parent is
        /// editable. A read-only parent breaks out even with a single one. A varying status also
        /// prevents break-out. The method returns true even if every child row was then filtered
        /// out or cancelled.
        /// </summary>
        private bool AddBrokenOutRelatedItemsRows(PropertyGridDataItem parentDataItem,
                                                  string relClassDisplayName,
                                                  Dictionary<IECKey, HashSet<IECKey>> breakOutDisplayKeyMap,
                                                  WhatVaries owningRowWhatVaries,
                                                  IList<IObjectStatus> diffItems)
            {
            // Small cheap test to rule out additional bursting of nodes.
            if (breakOutDisplayKeyMap.Count < 2 && !parentDataItem.IsReadOnly)
                return false;

            // If the status of the owning row is varying then no break out rows are needed.
            if (WhatVaries.Status == (owningRowWhatVaries & WhatVaries.Status))
                return false;

            foreach (IECKey relatedInstancekey in breakOutDisplayKeyMap.Keys)
                {
                HashSet<IECKey> relationshipKeys = breakOutDisplayKeyMap[relatedInstancekey];
                HashSet<IECKey> insertECKeys = new HashSet<IECKey>();
                HashSet<IECKey> deleteECKeys = new HashSet<IECKey>();

                // Relationship keys are split by their own status. Equal or Modified relationships
                // go into neither set, so they get no child row.
                foreach (IECKey relKey in relationshipKeys)
                    {
                    PropertyDiffStatus diffStatus = m_sourceObjectSet.GetStatus(relKey);
                    if (PropertyDiffStatus.New == diffStatus)
                        {
                        insertECKeys.Add(relKey);
                        }
                    else if (PropertyDiffStatus.Deleted == diffStatus)
                        {
                        deleteECKeys.Add(relKey);
                        }
                    }

                AddBrokenOutRelatedItemRowsForKey(parentDataItem,
                                                    relatedInstancekey,
                                                    insertECKeys,
                                                    relClassDisplayName,
                                                    diffItems);

                AddBrokenOutRelatedItemRowsForKey(parentDataItem,
                                                    relatedInstancekey,
                                                    deleteECKeys,
                                                    relClassDisplayName,
                                                    diffItems);


                }

            return true;
            }

        private void AddBrokenOutRelatedItemRowsForKey(PropertyGridDataItem parentDataItem,
                                                        IECKey relatedInstancekey,
                                                        HashSet<IECKey> relationshipKeys,
                                                        string relClassDisplayName,
                                                        IList<IObjectStatus> diffItems)
            {
            // Create a row entry for each broken out relationship instance item so the user can
            // see the separate related items here.  Changing the accepted state on them also keeps
            // all the other rows accepted status value in sync.
            if (null == relatedInstancekey || null == relationshipKeys)
                return;

            WhatVaries varies = WhatVaries.None;
            PropertyDiffStatus diffStatus = PropertyDiffStatus.NonExisting;
            DiffStatusStates diffStatusStates = DiffStatusStates.None;
            AcceptState acceptedState = AcceptState.None;
            bool gridRowIsReadOnly = false;
            int counter = 0;
            bool allRowEqualTest = true; 
            
            foreach (IECKey relKey in relationshipKeys)
                {
                IObjectStatus objStatus = m_differencingControl.GetObjectStatusInstance(relKey);
                PropertyDiffStatus tempDiffStatus = m_sourceObjectSet.GetStatus(relKey);

                // Filtered relationships do not count at all, not even for counter. Status and
                // accepted state therefore come only from the relationships that stay visible.
                if (FilterOnDiffStatus(tempDiffStatus))
                    {
                        // If filter on then don't add the row and swallow the effect of this iteration.
                        continue;
                    }
                
                if (tempDiffStatus != diffStatus || 0 == counter)
                    {
                    if (0 != counter)
                        {
                        varies |= WhatVaries.Status;
                        }
                    else
                        {
                        diffStatus = tempDiffStatus;
                        }
                    diffStatusStates = diffStatusStates | m_diffStatusToDiffStatusStatesMap[tempDiffStatus];
                    }

                AcceptState break_out_accpetedState = objStatus.AcceptedState;
                if (break_out_accpetedState != acceptedState)
                    {
                    if (0 != counter)
                        {
                        varies |= WhatVaries.AcceptedState;
                        }
                    else
                        {
                        acceptedState = break_out_accpetedState;
                        }
                    }

                bool breakout_ReadOnly = objStatus.IsReadOnly;
                if (breakout_ReadOnly)
                    {
                    gridRowIsReadOnly = true;
                    }

                // An editable relationship writes its accepted state into every selected item that
                // takes part in it.
                if (!breakout_ReadOnly)
                    {
                    // Update the containing diff items accepted state for this relationship.
                    IECRelationshipInstance relClassInstance = m_sourceObjectSet.GetInstance(relKey) as IECRelationshipInstance;
                    if (null != relClassInstance)
                        {
                        List<IECRelationshipInstance> relationshipInstances = new List<IECRelationshipInstance>();
                        relationshipInstances.Add(relClassInstance);
                        foreach (IObjectStatus entry in diffItems)
                            {
                            UpdateRelationshipPropertyStatus(entry, relationshipInstances, break_out_accpetedState);
                            }

                        }
                    }

                allRowEqualTest = false;
                counter++ ;
                }

            // Now that we have all the entries here output them as grid rows.
            if (!allRowEqualTest)
                {
                // This point is reached only when at least one relationship passed the filter. The
                // related instance goes into the new column when New is present and into the old
                // column when Deleted is present; New is checked first.
                HashSet<IECKey> insertECKeys = new HashSet<IECKey>();
                HashSet<IECKey> deleteECKeys = new HashSet<IECKey>();

                if ((DiffStatusStates.New & diffStatusStates) == DiffStatusStates.New)
                    {
                    insertECKeys.Add(relatedInstancekey);
                    }

                else if ((DiffStatusStates.Deleted & diffStatusStates) == DiffStatusStates.Deleted)
                    {
                    deleteECKeys.Add(relatedInstancekey);
                    }
                
                bool rowSelected = GetRowSelected(diffStatusStates, gridRowIsReadOnly);

                PropertyGridDataItem childDataItem = AddRelatedItemRowToGrid (diffItems, 
                                                                               relationshipKeys,
                                                                               relClassDisplayName, 
                                                                               diffStatusStates,
                                                                               insertECKeys, 
                                                                               deleteECKeys, 
                                                                               acceptedState, 
                                                                               gridRowIsReadOnly, 
                                                                               varies, 
                                                                               rowSelected);
                // ParentIndex links the child row under its header row.
                if (null != childDataItem)
                    childDataItem.ParentIndex = parentDataItem.Index;
                }
            }
        private PropertyGridDataItem AddRelatedItemRowToGrid(IList<IObjectStatus> diffItems,
                                               HashSet<IECKey> relationshipsKeys,
                                               string relClassDisplayName,
                                               DiffStatusStates changeTypeValues,
                                               HashSet<IECKey> newRelatedECKeys,
                                               HashSet<IECKey> oldRelatedECKeys,
                                               AcceptState acceptedVal,
                                               bool gridRowIsReadOnly,
                                               WhatVaries varies,
                                               bool rowSelected)
            {
            if (null != PropertyRowAdding)
                {
                ReadOnlyCollection<IECKey> readOnlySelected = new ReadOnlyCollection<IECKey>(m_selectedECKeys);
                
                // The accessor passed to PropertyRowAdding is the class name of the first
                // relationship, or an empty string when there is none.
                string accessor = "";
                if (0 < relationshipsKeys.Count)
                    {
                    IECRelationshipInstance relInst = m_sourceObjectSet.GetInstance(relationshipsKeys.First()) as IECRelationshipInstance;
                    if (null != relInst)
                        {
                        accessor = relInst.ClassDefinition.Name;
                        }
                    }
                    
                RelatedItemsAsPropertyRowAddingEventArgs eventArgs = new RelatedItemsAsPropertyRowAddingEventArgs(accessor, readOnlySelected);
            
                PropertyRowAdding(this, eventArgs);
                if (eventArgs.Cancel)
                    {
                    return null;
                    }

                // SetReadOnly affects only this row; the caller's flag is not changed.
                if (eventArgs.SetReadOnly)
                    {
                    gridRowIsReadOnly = true;
                    }
                }

            string nameValue = "";
            if (WhatVaries.DisplayName == (varies & WhatVaries.DisplayName))
                nameValue = DiffResources.VARIES_STRING;
            else
                nameValue = relClassDisplayName;
                
            PropertyGridDataItem propertyGridDataItem = m_propertyGridDataItemList.CreatePropertyGridDataItem(nameValue);
            propertyGridDataItem.RelationshipKeys = relationshipsKeys;
            if (diffItems.Count > 1)
                {
                    // We know this is multiple property grid row that connects to a single IObjectStatus instance.
                propertyGridDataItem.MultipleInstances = true;
                }
            propertyGridDataItem.IsReadOnly = gridRowIsReadOnly;
            if (gridRowIsReadOnly)
                {
                rowSelected = false;
                }
            // set whether row is selectable.
            propertyGridDataItem.Selected = rowSelected;

            // NewValue and set it as a single value or a "Varies" value
            if (WhatVaries.NewValue == (varies & WhatVaries.NewValue))
                {
                HandleValueColumnForRelatedInstances(propertyGridDataItem, newRelatedECKeys, DiffResources.VARIES_STRING, PropertyValueVersion.Source);
                }
            else
                {
                string lbl = GetLabelForRelatedInstances(newRelatedECKeys);
                HandleValueColumnForRelatedInstances(propertyGridDataItem, newRelatedECKeys, lbl, PropertyValueVersion.Source);
                }

            // OldValue and set it as a single value or a "Varies" value
            if (WhatVaries.OldValue == (varies & WhatVaries.OldValue))
                {
                HandleValueColumnForRelatedInstances(propertyGridDataItem, oldRelatedECKeys, DiffResources.VARIES_STRING, PropertyValueVersion.Target);
                }
            else
                {
                string lbl = GetLabelForRelatedInstances(oldRelatedECKeys);
                HandleValueColumnForRelatedInstances(propertyGridDataItem, oldRelatedECKeys, lbl, PropertyValueVersion.Target);
                }

            // Set and display the whats varies template in the DiffStatusIconTemplateColumn.
            if (WhatVaries.Status == (varies & WhatVaries.Status))
                {
                propertyGridDataItem.DiffStatusConflict = true;
                }
            else
                {
                // Status does not vary on this path, so every counted relationship had one status
                // and changeTypeValues holds a single flag. Only single flags are keys of the
                // reverse map; a combined value such as New | Modified is never looked up here
                // because it always comes with the Status flag.
                propertyGridDataItem.DifferencingStatus = m_diffStatusStatesToDiffstatusMap[changeTypeValues];
                }

            // Set and display the whats varies template in the AcceptedStateIconTemplateColumn.
            if (WhatVaries.AcceptedState == (varies & WhatVaries.AcceptedState) 
                || (ChangeTypeValueContains(changeTypeValues, DiffStatusStates.Deleted) 
                    && ChangeTypeValueContains(changeTypeValues, DiffStatusStates.Equal)))
                {
                // Conflicting accept states make the row read-only, unlike property rows, which
                // stay editable in that case.
                propertyGridDataItem.AcceptStateConflict = true;
                propertyGridDataItem.IsReadOnly = true;
                }
            else
                {
                // None leaves the row's accepted state at its default.
                if (AcceptState.None != acceptedVal)
                    {
                    propertyGridDataItem.AcceptedState = acceptedVal;
                    }
                }

            if (m_propertyTabPageControl.CategoryAdapter != null)
                {
                CategoryTypeAdapter catAdapter = GetCategoryTypeAdapterForRelatedItemRow (relationshipsKeys);

                if (null != catAdapter)
                    {
                    propertyGridDataItem.CategoryName = catAdapter.Name;
                    }
                }
            
            return propertyGridDataItem;
            }

        private CategoryTypeAdapter GetCategoryTypeAdapterForRelatedItemRow (HashSet<IECKey> relationshipsKeys)
            {
            if (null == relationshipsKeys)
                {
                    return null;
                }
            if (relationshipsKeys.Count < 1)
                {
                    return null;
                }

            IECKey entry = relationshipsKeys.First ();
            IECRelationshipInstance relInstance = m_sourceObjectSet.GetInstance (entry) as IECRelationshipInstance;
            if (null == relInstance)
                {
                    return null;
                }

            Bentley.DesignSync.Support.IReadOnlyDictionary <string, CategoryTypeAdapter > categories = m_propertyTabPageControl.CategoryAdapter;
            IECRelationshipClass relClass = relInstance.ClassDefinition as IECRelationshipClass;
            if (null == categories || null == relClass)
                {
                    return null;
                }

            // The host picks the category. A category the adapter does not know yet is added so
            // that later rows and grouping can find it.
            CategoryTypeAdapter category = m_hostApplication.GetRelatedObjectAsPropertyCategory (relClass, categories);
            if (!m_propertyTabPageControl.CategoryAdapter.ContainsKey (category.Name))
                {
                m_propertyTabPageControl.CategoryAdapter.AddCategory (category);
                }

            return category;
            }
        
        private static void UpdateBreakOutDisplayKeyMap (Dictionary <IECKey, System.Collections.Generic.HashSet<IECKey>> instToRelationshipMap, 
            System.Collections.Generic.HashSet<IECKey> intersectionOfRelatedECKeys, 
            List<IECRelationshipInstance> relationships)
            {
            // For example, with map keys {A, B} and a set {B, C}: A is dropped, B's relationship
            // keys are merged, and C is added.
            List<IECKey> removalKeys = new List<IECKey>();
            foreach(IECKey key in instToRelationshipMap.Keys)
                {
                if (!intersectionOfRelatedECKeys.Contains(key))
                    {
                    removalKeys.Add(key);
                    }
                }

            foreach(IECKey removalKey in removalKeys)
                {
                instToRelationshipMap.Remove(removalKey);
                }

            foreach (IECKey key in intersectionOfRelatedECKeys)
                {
                List<IECKey> keys = GetRelationshipKeysInvolvingObject(key, relationships);
                HashSet<IECKey> existingKeys;
                if (instToRelationshipMap.TryGetValue(key, out existingKeys))
                    existingKeys.UnionWith(keys);
                else
                    instToRelationshipMap.Add(key, new HashSet<IECKey>(keys));
                }
            }

        private bool IsRelatedItemsBreakOutRequired(IObjectStatus entry, List<IECRelationshipInstance> relInstances)
            {
            if (relInstances.Count < 2)
                {
                return false;
                }

            PropertyDiffStatus objDiffStatus = m_differencingControl.GetDiffStatusForDisplay(entry.ECKey);
            if (objDiffStatus != PropertyDiffStatus.New && objDiffStatus != PropertyDiffStatus.Modified)
                {
                // Break out connections only on objects which are New or Modified parents to relationship treeNodes.
                return false;
                }

            // No break out when all the relationships are read-only.
            bool allReadOnly = true; 
            // Break-out is needed as soon as one relationship is either editable from this end or
            // has an object status that is not read-only.
            foreach (IECRelationshipInstance relInst in relInstances)
                {
                if (!Utilities.RelationshipAcceptStateReadOnlyFromThisEnd(entry.ECKey, relInst, m_hostApplication))
                    allReadOnly = false;
                IObjectStatus relStatus = m_differencingControl.GetObjectStatusInstance(Utilities.GetSyncKey(relInst));
                if (!relStatus.IsReadOnly)
                    allReadOnly = false;
                if (!allReadOnly)
                    break;
                }
            if (allReadOnly)
                return false;

            return true;
            }

        private List<IECRelationshipInstance> GetRelationshipsInvolvingObject(IECKey ecKey, 
                                            IECRelationshipClass relClass, 
                                            RelatedInstanceDirection relatedInstDirection)
            {
            List<IECRelationshipInstance> relResult = new List<IECRelationshipInstance>();
            if (null == ecKey)
            {
                return relResult;
            }

            ICollection<IECKey> relationshipKeys = null;
                
            relationshipKeys = m_sourceObjectSet.TryGetCachedMapForInstanceKey(ecKey).ConvertAll<IECKey>(k => k);
            if (null == relationshipKeys)
            {
                return relResult;
            }

            RelationshipEndpoint endPoint = GetEndPointFromDirection(relatedInstDirection);

            foreach (ECKey relationshipKey in relationshipKeys)
                {
                IECRelationshipInstance relationshipInst = Utilities.GetRelationshipInstance(relationshipKey, m_sourceObjectSet);
                if (null != relationshipInst)
                    {
                        // Add a related instance check that ensures that the related instance is on the
                        // correct end of the relationship instance.
                        if (KeyExistsOnRelationshipEnd(ecKey, relationshipInst, endPoint)
                            && m_hostApplication.DisplayRelatedInstanceForRelationship(ecKey, relationshipInst, relClass))
                        {
                        // The object must be on the requested end. The host decides whether the
                        // relationship is shown for relClass; that is the only place the class is
                        // checked.
                        relResult.Add(relationshipInst);
                        }
                    }
                }

            return relResult;
            }

        private static RelationshipEndpoint GetEndPointFromDirection(RelatedInstanceDirection direction)
            {
            RelationshipEndpoint endPoint = RelationshipEndpoint.Both;

            switch (direction)
                {
                case RelatedInstanceDirection.Backward:
                    endPoint = RelationshipEndpoint.Target;
                    break;
                case RelatedInstanceDirection.Forward:
                    endPoint = RelationshipEndpoint.Source;
                    break;
                default:
                    endPoint = RelationshipEndpoint.Both;
                    break;
                }
            return endPoint;
            }

        private static bool KeyExistsOnRelationshipEnd(IECKey ecKey, IECRelationshipInstance relInst, RelationshipEndpoint endpoint)
            {
            if (null == relInst || null == ecKey)
                {
                return false;
                }

            bool result = false;
            if (endpoint == RelationshipEndpoint.Source || endpoint == RelationshipEndpoint.Both)
                {
                // Keys are compared by their ToString text. For Both, the source end is checked
                // first and then the target end.
                result = (string.Compare(Utilities.GetSyncKey(relInst.Source).ToString(), ecKey.ToString()) == 0);
                }

            if (result)
                return true;

            if (endpoint == RelationshipEndpoint.Target || endpoint == RelationshipEndpoint.Both)
                {
                result = (string.Compare(Utilities.GetSyncKey(relInst.Target).ToString(), ecKey.ToString()) == 0);
                }

            return result;
            }

        private static List<IECKey> GetRelationshipKeysInvolvingObject(IECKey ecKey, List<IECRelationshipInstance> rels)
            {
            List<IECKey> relResult = new List<IECKey>();
            foreach (IECRelationshipInstance rel in rels)
                {
                // Ignore the direction of the key passed in
                if (KeyExistsOnRelationshipEnd(ecKey, rel, RelationshipEndpoint.Both))
                    relResult.Add((IECKey)Utilities.GetSyncKey(rel));
                }
            return relResult;
            }


        /// <summary>
        /// Returns the relationship classes shared by all the selected classes.
        /// </summary>
        private IEnumerable<IECRelationshipClass> GetCommonRelationshipClassNamesSet(Dictionary<string, List<IObjectStatus>> groupedByClasses)
            {
            Dictionary<string, IECRelationshipClass> relationshipKeys = new Dictionary<string, IECRelationshipClass>();
            Dictionary<string, int> forwardRelationshipClassCounter = new Dictionary<string, int>();
            Dictionary<string, int> backwardRelationshipClassCounter = new Dictionary<string, int>();
            IECSchema schema = null;

            if (groupedByClasses.Count == 0)
                {
                return relationshipKeys.Values;
                }

            foreach(KeyValuePair<string, List<IObjectStatus>> sameClassGroup in groupedByClasses)
                {
                // Drill down in only one single instance and get all the property names.
                IECInstance instance = m_sourceObjectSet.GetInstance(sameClassGroup.Value[0].ECKey);
                // Only the first item of each class group is read. The schema of the first
                // instance found is then used for every class lookup.
                if (null == instance)
                    {
                    continue;
                    }

                if (null == schema)
                    {
                    schema = instance.ClassDefinition.Schema;
                    }

                if (instance is IECRelationshipClass)
                    {
                    continue;
                    }

                IEnumerable<IECRelationshipClass> forwardCollection = schema.GetRelationshipClasses(instance.ClassDefinition, 
                                        RelationshipEndpoint.Source, null, null);
                IEnumerable<IECRelationshipClass> backwardCollection = schema.GetRelationshipClasses(instance.ClassDefinition, 
                                        RelationshipEndpoint.Target, null, null);

                // Update the forward class names counter.
                foreach (IECRelationshipClass relClass in forwardCollection)
                    {
                    if (!forwardRelationshipClassCounter.ContainsKey(relClass.Name))
                        {
                        forwardRelationshipClassCounter.Add(relClass.Name, 0);
                        }
                    forwardRelationshipClassCounter[relClass.Name]++;
                    }

                // Update the backward class names counter
                foreach (IECRelationshipClass relClass in backwardCollection)
                    {
                    if (!backwardRelationshipClassCounter.ContainsKey(relClass.Name))
                        {
                        backwardRelationshipClassCounter.Add(relClass.Name, 0);
                        }
                    backwardRelationshipClassCounter[relClass.Name]++;
                    }
                }

            // Compare the counter with the number of times each name has been added, and add the names with matching counts.
            int count = groupedByClasses.Count;
            // Forward and backward uses are counted separately, so a class must sit on the same
            // end for every group. A class shared on both ends is added once, by name. For
            // example, with two groups, a class counted 2 times as source is kept, while one
            // counted once as source and once as target is not.
            foreach (KeyValuePair<string, int> keyValuePair in forwardRelationshipClassCounter)
                {
                if (count == keyValuePair.Value)
                    {
                    if (!relationshipKeys.ContainsKey(keyValuePair.Key))
                        {
                        relationshipKeys.Add(keyValuePair.Key, (IECRelationshipClass)schema.GetClass(keyValuePair.Key));
                        }
                    }
                }

            foreach (KeyValuePair<string, int> keyValuePair in backwardRelationshipClassCounter)
                {
                if (count == keyValuePair.Value)
                    {
                    if (!relationshipKeys.ContainsKey(keyValuePair.Key))
                        {
                        relationshipKeys.Add(keyValuePair.Key, (IECRelationshipClass)schema.GetClass(keyValuePair.Key));
                        }
                    }
                }

            return relationshipKeys.Values;
            }

        private HashSet<IECKey> GetRelatedECKeys(IECKey ecKey, 
                                                                List<IECRelationshipInstance> relCollection, 
                                                                PropertyValueVersion propVersion, 
                                                                PropertyDiffStatus relationshipDiffStatus)
            {
            // The new side of a Deleted relationship and the old side of a New one are empty. The
            // new side of New, the old side of Deleted, and either side of Equal give all related
            // keys. Modified gives the unchanged relationships plus the New ones on the new side
            // or the Deleted ones on the old side. Any other status gives an empty set. For
            // example, with r1 Equal, r2 New and r3 Deleted, the new side holds r1 and r2 and the
            // old side holds r1 and r3.
            HashSet<IECKey> ecKeys = new HashSet<IECKey>();

            // if relationship diff status Deleted/New & property version new/old then skip
            if (propVersion == PropertyValueVersion.Source && relationshipDiffStatus == PropertyDiffStatus.Deleted)
                {
                return ecKeys;
                }

            if (propVersion == PropertyValueVersion.Target && relationshipDiffStatus == PropertyDiffStatus.New)
                {
                return ecKeys;
                }

            // if relationship is equal
            // or
            // if property version is new/old when relationship is New/Deleted
            // return all the related properties matching the passed in value version ...
            if ((propVersion == PropertyValueVersion.Source && relationshipDiffStatus == PropertyDiffStatus.New ||
                propVersion == PropertyValueVersion.Target && relationshipDiffStatus == PropertyDiffStatus.Deleted) ||
                relationshipDiffStatus == PropertyDiffStatus.Equal)
                {
                return GetRelatedInstanceKeys(relCollection, ecKey);
                }


            if (PropertyDiffStatus.Modified == relationshipDiffStatus)
                {
                List<IECRelationshipInstance> skipList = new List<IECRelationshipInstance>();
                List<IECRelationshipInstance> insertList = new List<IECRelationshipInstance>();
                List<IECRelationshipInstance> deleteList = new List<IECRelationshipInstance>();

                // Iterate the related instances collection and add them to the insert, delete or unchanged collections.
                foreach (IECRelationshipInstance instance in relCollection)
                    {
                    PropertyDiffStatus instDiffObject = m_sourceObjectSet.GetStatus(Utilities.GetSyncKey(instance));
                    switch(instDiffObject)
                        {
                        case PropertyDiffStatus.New:
                            insertList.Add(instance);
                            break;
                        case PropertyDiffStatus.Deleted :
                            deleteList.Add(instance);
                            break;
                        default:
                            skipList.Add(instance);
                            break;
                        }
                    }

                ecKeys.UnionWith(GetRelatedInstanceKeys(skipList, ecKey));
                if (PropertyValueVersion.Source == propVersion)
                    {
                    ecKeys.UnionWith (GetRelatedInstanceKeys(insertList, ecKey));
                    }
                else if (PropertyValueVersion.Target == propVersion)
                    {
                    ecKeys.UnionWith(GetRelatedInstanceKeys(deleteList, ecKey));
                    }
                }
            return ecKeys;
            }

        /// <summary>
        /// Internal method to add related instances and return a related collection.
        /// </summary>
        /// <param name="relCollection">relationship instances which involve the passed in ECKey</param>
        /// <param name="ecKey">IECKey object which is used to get the IECInstance to compare against in Utilities.GetRelatedInstance.</param>
        /// <returns>collection of IECKeys of the related instances</returns>
        private HashSet<IECKey> GetRelatedInstanceKeys(List<IECRelationshipInstance> relCollection, IECKey ecKey)
            {
            HashSet<IECKey> relatedInstKeys = new HashSet<IECKey>();
            
            foreach (IECRelationshipInstance relationshipInst in relCollection)
                {
                IECKey relatedInsKey = GetRelatedInstanceKey(relationshipInst, ecKey);
                if (null != relatedInsKey)
                    {
                    relatedInstKeys.Add(relatedInsKey);
                    }
                }
            return relatedInstKeys;
            }

        private IECKey GetRelatedInstanceKey(IECRelationshipInstance relationshipInst, IECKey ecKey)
            {
            if (ecKey == null || relationshipInst == null)
                {
                return null;
                }

            IECInstance relatedInstance = null;
            IECInstance instance = m_sourceObjectSet.GetInstance(ecKey);
            relatedInstance = Utilities.GetRelatedInstance(relationshipInst, instance);
            
            if (relatedInstance == null)
            {
                return null;
            }

            return Bentley.ECExchange.Differencing.Utility.GetSyncKey(relatedInstance, true, true);
            }

        /// <summary>
        /// Internal method to get the accepted state of a collection of relationships
        /// </summary>
        /// <param name="relCollection">list of relationships which match those the relationship class passed in at
        /// pass thru the diff items</param>
        /// <returns>common accepted state of the relationships, or undecided when they differ</returns>
        private AcceptState GetRelationshipAcceptState(List<IECRelationshipInstance> relCollection)
            {
            AcceptState acceptedState = AcceptState.None;
            if (relCollection == null || relCollection.Count == 0)
                return acceptedState;

            int totalRelationshipsDiscovered = 0;
            foreach (IECRelationshipInstance instance in relCollection)
                {
                IECKey key = Utilities.GetSyncKey(instance);
                PropertyDiffStatus diffStatus = m_sourceObjectSet.GetStatus(key);
                AcceptState tempAccpetedState = AcceptState.None;
                // Equal relationships count as None. Any disagreement stops the loop with
                // Undecided; for example, Accepted together with an Equal relationship gives
                // Undecided.
                if (diffStatus != PropertyDiffStatus.Equal)
                    {
                    IObjectStatus status = m_differencingControl.GetObjectStatusInstance(key);
                    tempAccpetedState = status.AcceptedState;
                    }

                if (totalRelationshipsDiscovered == 0)
                    {
                    acceptedState = tempAccpetedState;
                    }
                else if (acceptedState != tempAccpetedState)
                    {
                    acceptedState = AcceptState.Undecided;
                    break;
                    }
                totalRelationshipsDiscovered++;
                }

            return acceptedState;
            }

        /// <summary>
        /// Helper method to set the accepted state of the relationships of a single diff item.
        /// </summary>
        /// <param name="currentSelection">diff item holding the relationship accepted state</param>
        /// <param name="relCollection">relationship instances</param>
        /// <param name="relationshipAcceptState">accepted state to set</param>
        private void UpdateRelationshipPropertyStatus(IObjectStatus currentSelection, 
                                                       List<IECRelationshipInstance> relCollection, 
                                                       AcceptState relationshipAcceptState)
            {
            if (null == currentSelection || null == currentSelection.ECKey)
                {
                return;
                }

            if (relCollection.Count < 1)
                {
                return;
                }

            PropertyDiffStatus objectDiffStatus = m_differencingControl.GetDiffStatusForDisplay(currentSelection.ECKey);
            if (currentSelection.IsReadOnly || 
                objectDiffStatus == PropertyDiffStatus.Deleted  || 
                objectDiffStatus == PropertyDiffStatus.Equal)
                {
                return;
                }

            // Select only the relationship instances which match the passed in ECKey and not
            // the other parent classes keys in the collection relCollection.
            List<IECRelationshipInstance> relInstances = new List<IECRelationshipInstance>();
            // Only relationships this item takes part in are kept. The others in relCollection
            // belong to other selected items.
            foreach (IECRelationshipInstance relInstance in relCollection)
                {
                if (Utilities.IsInstanceInvolvedInRelationship(currentSelection.ECKey, relInstance))
                    {
                    relInstances.Add (relInstance);
                    }
                }

            if (relInstances.Count < 1)
                {
                return;
                }

            if (Utilities.RelationshipAcceptStateReadOnlyFromThisEnd(currentSelection.ECKey, relInstances[0], m_hostApplication))
                {
                return;
                }
            
            // The read-only case was handled above.
            bool readOnlyFromThisEnd = false; 
            IPropertyStatus propStatus;
            // The relationship status shares the item's dictionary with property names, so a class
            // name used as a key and a property of the same name refer to the same entry.
            String relationshipKeyValue = GetRelatedItemKeyForPropertyCollection(relInstances);
            if (!currentSelection.TryGetValue(relationshipKeyValue, out propStatus))
                {
                // A new entry is created editable and without a host rule override.
                currentSelection.Add(relationshipKeyValue, readOnlyFromThisEnd, relationshipAcceptState, false);
                }
            else
                {
                //The Update method will refresh the value in the property grid.
                propStatus.SetAcceptedState(relationshipAcceptState, true);
                }
            }

        private static String GetRelatedItemKeyForPropertyCollection(List<IECRelationshipInstance> relationships)
            {
            string relationshipKeyValue = "";
            // The list must not be empty; every caller checks this. One relationship gives its
            // sync key text, and several give their class name; for example, two relationships of
            // class X use the key "X".
            if (relationships.Count == 1)
                relationshipKeyValue = GetRelatedItemKeyForPropertyCollection(relationships[0]);
            else
                relationshipKeyValue = relationships[0].ClassDefinition.Name;
            return relationshipKeyValue;
            }

        private static String GetRelatedItemKeyForPropertyCollection(IECRelationshipInstance relationship)
            {
            if (relationship == null)
                return "";

            string relationshipKeyValue = "";
            IECKey relKey = Utilities.GetSyncKey(relationship);
            relationshipKeyValue = relKey.ToString();
            return relationshipKeyValue;
            }

        /// <summary>
        /// Method to set the grid row read-only if any part of a homogenous relationship is disallowed from
        /// having its accepted state and relationship instance changed.  Also used to disallow changes in relationships
        /// that are Equal.
        /// </summary>
        /// <param name="syncKey">IECKey of the passed in differenced item</param>
        /// <param name="relCollection">collection of relationship instances</param>
        /// <param name="diffStatusStates">diff statuses gathered so far for the row</param>
        /// <returns>true if any part has rules which disallow changing accepted state of this relationship</returns>
        private bool GetRelationshipRowReadOnly(IECKey syncKey, List<IECRelationshipInstance> relCollection, DiffStatusStates diffStatusStates)
            {
            if (null == syncKey || null == relCollection)
                {
                return false;
                }

            if (relCollection.Count < 1)
                {
                return false;
                }

            // Disallow any changing of relationships and accepted state where an N:N class has more
            // than one relationship instance.
            IECRelationshipClass relClass = relCollection[0].ClassDefinition as IECRelationshipClass;
            // For a class that is unbounded on both ends, more than one relationship instance
            // makes the row read-only.
            if (null != relClass
                && Bentley.DesignSync.Support.Utility.RelationshipCardinalityUnboundedOnBothEnds(relClass))
                {
                    if (relCollection.Count > 1)
                        return true;
                }
            
            PropertyDiffStatus objectDiffStatus = m_differencingControl.GetDiffStatusForDisplay(syncKey);
            if (objectDiffStatus == PropertyDiffStatus.Deleted || objectDiffStatus == PropertyDiffStatus.Equal)
                {
                return true;
                }

            // The row becomes read-only once any Equal status has been gathered so far, including
            // from earlier items.
            if ((diffStatusStates & DiffStatusStates.Equal) == (DiffStatusStates.Equal))
                {
                return true;
                }

            // If any of the relationship instances is read-only the row is read-only.
            bool objectReadonly = false;
            foreach(IECRelationshipInstance relInstance in relCollection)
                {
                IObjectStatus objectStatus = m_differencingControl.GetObjectStatusInstance(Utilities.GetSyncKey(relInstance));
                if (objectStatus.IsReadOnly)
                    {
                    objectReadonly = true;
                    break;
                    }
                }

            if (objectReadonly)
                {
                return objectReadonly;
                }

            // After the object and relationship checks, the host's rule for this end decides.
            return Utilities.RelationshipAcceptStateReadOnlyFromThisEnd(syncKey, relCollection[0], m_hostApplication);
            }


        /// <summary>
        /// Loop thru a collection of relationship instances and create a diff status out of them
        /// </summary>
        private PropertyDiffStatus GetRelationshipDiffStatus(IECKey ecKey, List<IECRelationshipInstance> relCollection)
            {
            if (null == relCollection || 0 == relCollection.Count)
                return PropertyDiffStatus.Equal;
            
            PropertyDiffStatus diffStatus = m_sourceObjectSet.GetStatus(ecKey);
            if (PropertyDiffStatus.Deleted == diffStatus || PropertyDiffStatus.New == diffStatus)
                return diffStatus;
            
            int statusNew = 0;
            int statusDeleted = 0;
            int notNewOrDeleted = 0;
            foreach (IECRelationshipInstance entry in relCollection)
                {
                PropertyDiffStatus testStatus = m_sourceObjectSet.GetStatus(Bentley.ECExchange.Differencing.Utility.GetSyncKey(entry,true,true));
                if (PropertyDiffStatus.Deleted == testStatus)
                    {
                    statusDeleted++;
                    }
                else if (PropertyDiffStatus.New == testStatus)
                    {
                    statusNew++;
                    }
                else
                    {
                    notNewOrDeleted++;
                    }
                }

            PropertyDiffStatus objDiffStatus = m_differencingControl.GetDiffStatusForDisplay(ecKey);
            // This case is only logged; the status is still computed below.
            if (PropertyDiffStatus.Equal == objDiffStatus && relCollection.Count != notNewOrDeleted)
                {
                s_logger.error("Object with Equal status has relationship modifications!");
                }

            
            // Relationships that are neither New nor Deleted do not count as changes. For example,
            // 3 relationships that are 2 New and 1 Equal give Modified. With all 3 New, the result
            // is New when null-as-added display is on and Modified otherwise.
            if (relCollection.Count == notNewOrDeleted)
                return PropertyDiffStatus.Equal;

            if (DisplayNullPropertiesAsAddedDeleted )
                    {
                    // Pretend the property was added or deleted.
                    PropertyDiffStatus pretendDiffStatus = PropertyDiffStatus.Modified;

                    if (relCollection.Count == statusDeleted)
                        pretendDiffStatus = PropertyDiffStatus.Deleted;
                    else if (relCollection.Count == statusNew)
                        pretendDiffStatus = PropertyDiffStatus.New;

                    return pretendDiffStatus ;
                    }
            else
                return PropertyDiffStatus.Modified;
            }

        /// <summary>
        /// Internal method to return a string which lists all the instance Labels and wraps them in '[]'.
        /// </summary>
        /// <param name="relatedEcKeys">collection of instance keys</param>
        /// <returns>result of wrapping instance names in [], or null when there are no keys.</returns>
        private string GetLabelForRelatedInstances(HashSet<IECKey> relatedEcKeys)
            {
            if (relatedEcKeys.Count == 0)
                return null;

            StringBuilder relatedLabels = new StringBuilder();

            foreach (IECKey ecKey in relatedEcKeys)
                {
                string instanceLabel = string.Empty;
                IECInstance relatedInstance = null;

                relatedInstance = m_sourceObjectSet.GetInstance(ecKey);
                if (null != relatedInstance)
                    {
                    instanceLabel = Utilities.GetRelatedObjectAsPropertyLabel(m_hostApplication, relatedInstance);
                    
                    // Several labels are each wrapped and then wrapped again as a whole, giving
                    // for example "[[A][B]]". A single label gives "[A]".
                    if(relatedEcKeys.Count > 1)
                        {
                        relatedLabels.Append ("[" + instanceLabel + "]");
                        }
                    else
                        {
                        relatedLabels.Append(instanceLabel);
                        }

                    // Truncate the string at some preferred length.
                    if(relatedLabels.Length > MAX_CELL_STRING_LENGTH)
                        {
                        // The length is checked after each label is appended, so the result can
                        // exceed MAX_CELL_STRING_LENGTH by one label plus "...". Instances that
                        // are not found add nothing; if all are missing the result is "" rather
                        // than null.
                        relatedLabels.Append("...");
                        break;
                        }

                    }
                }
            if (relatedLabels.Length > 0)
                {
                relatedLabels.Insert(0, "[");
                relatedLabels.Append("]");
                }
            return relatedLabels.ToString();
            }

        private void HandleValueColumnForRelatedInstances(PropertyGridDataItem propertyGridDataItem, 
                                                          HashSet<IECKey> relatedEcKeys, 
                                                          string value, 
                                                          PropertyValueVersion valueVersion)
            {
            PropertyValue gridValue = GetPropertyValue(propertyGridDataItem, valueVersion);
            
             // if value to write into the cell is null use the value set in this differencing control instances null string
            // representation.
            if (null == value)
                {
                // A null value, which GetLabelForRelatedInstances returns for an empty set, shows
                // the host's null string.
                gridValue.DisplayValue = m_defaultNullValueString;
                }
            else
                {
                gridValue.DisplayValue = value;
                }

            // An empty key set leaves RelatedECKeys as it was.
            if (relatedEcKeys.Count < 1)
                {
                return;
                }

            gridValue.RelatedECKeys = relatedEcKeys;
            }

        /// <summary>
        /// Helper which formats a value with a unit specification in the user's display units and appends the unit label.
        /// </summary>
        /// <param name="gridValue"></param>
        private static void ApplyUnitSpec(PropertyValue gridValue)
            {
            IECPropertyValue propValue = gridValue.ECPropertyValue;
            if (null == propValue)
                return;

            if (propValue.IsNull)
                {
                return;
                }

            UnitSpecification storeSpec = Utilities.GetUnitSpec(propValue);
            if (null == storeSpec)
                {
                return;
                }

            // ConvertFromStorageToDisplayUnits may switch currentUnit to the display unit, and the
            // label appended below is the one the value is now in. Only doubles whose cell text
            // still equals the stored text are converted; other values keep their text and only
            // get the label.
            Unit currentUnit = storeSpec.Unit;

            // Only convert values whose display string has not been changed.
            if (propValue.StringValue == gridValue.DisplayValue && ECTypeHelper.IsDouble(propValue.Type))
                {
                gridValue.DisplayValue = Utilities.ConvertFromStorageToDisplayUnits(storeSpec, propValue, ref currentUnit);
                }

            if (StandardUnits.NONE == currentUnit)
                {
                return;
                }

            string unitsLabel = currentUnit.ShortLabel;
            if (!string.IsNullOrEmpty(unitsLabel))
                {
                gridValue.DisplayValue = gridValue.DisplayValue + " " + unitsLabel;
                }
            }

        /// <summary>
        /// Returns true when rows of the passed in diff status are hidden by the filter buttons.
        /// </summary>
        /// <param name="diffStatus"></param>
        private bool FilterOnDiffStatus(PropertyDiffStatus diffStatus)
            {
            // Returns true, meaning hidden, unless the Show button for that status is checked.
            // NonExisting has no button and is always hidden. For example, Modified with
            // ShowModified unchecked returns true.
            bool notFilted = true;
            if (DiffStatus.Deleted == diffStatus && m_propertyTabPageControl.ShowDeletedToolStripButton.Checked ||
                    (diffStatus == DiffStatus.Equal && m_propertyTabPageControl.ShowEqualToolStripButton.Checked) ||
                    (DiffStatus.Modified == diffStatus && m_propertyTabPageControl.ShowModifiedToolStripButton.Checked) ||
                    (DiffStatus.New == diffStatus && m_propertyTabPageControl.ShowNewtoolStripButton.Checked)
                    )
                {
                notFilted = false;
                }

            return notFilted;
            }

        private string GetPropertyDisplayName(IECProperty ecProperty)
            {
            // The host's name is used first, then DisplayLabel, then Name.
            string propertyDisplayName = m_hostApplication.GetPropertyObjectName(ecProperty);
            if(propertyDisplayName != null)
                {
                return propertyDisplayName;
                }

            // try to get the names from attributes
            propertyDisplayName = ecProperty.DisplayLabel ?? ecProperty.Name;

            return propertyDisplayName;
            }

        private DisplayValue GetPropertyDisplayValue(IECKey ecKey, string propertyName, PropertyValueVersion propVersion,  PropertyDiffStatus propertyDiffStatus)
            {
            DisplayValue result = new DisplayValue();
            result.Value = string.Empty;
            result.IsNull = false;
            IECPropertyValue instancePropVal;
            // The side that cannot exist for the status is null with empty text, not the default
            // null string, and the host is not asked about it.
            if (propVersion == PropertyValueVersion.Source && propertyDiffStatus == PropertyDiffStatus.Deleted ||
                propVersion == PropertyValueVersion.Target && propertyDiffStatus == PropertyDiffStatus.New)
                {
                result.IsNull = true;
                return result;
                }

            instancePropVal = m_sourceObjectSet.GetECPropertyValue(ecKey, propertyName, propVersion);

            // The host is asked before the null check, so a host string is used even for a null
            // value, and such a result is never marked null.
            string hostAppPropertyValue = m_hostApplication.GetPropertyObjectValue(instancePropVal);
            if(hostAppPropertyValue != null)
                {
                result.Value = hostAppPropertyValue;
                result.HostAppOverride = true;
                return result;
                }

            if (instancePropVal == null || instancePropVal.IsNull)
                {
                result.IsNull = true;
                result.Value = m_defaultNullValueString;
                }
            else
                {
                result.Value = instancePropVal.StringValue;
                }

            return result;
            }

        /// <summary>
        /// HostAppOverride marks text that later formatting must leave alone.
        /// </summary>
        private struct DisplayValue
        {
            public string Value;
            public bool IsNull;
            public bool HostAppOverride;
        }
        
        private string GetSyncIDPropertyName(IECKey ecKey)
            {
            string syncIDPropertyName = null;
            IECInstance instance = m_sourceObjectSet.GetInstance(ecKey);
            if (null != instance)
                {
                syncIDPropertyName = SyncIDAccessor.GetSyncIDProperty(instance.ClassDefinition);
                }

            return syncIDPropertyName;
            }

        /// <summary>
        /// Check if the diffStatus parameter is the ecInstance status, if it is, we should treat "Sync ID" property
        /// as modified.  
        /// </summary>
        /// <param name="diffItem"></param>
        /// <param name="diffStatus"></param>
        private void SetSyncIDPropertyName(IObjectStatus diffItem, PropertyDiffStatus diffStatus)
            {
            // Reset for every item so one item's sync ID name never carries over to the next. Only
            // a New status sets it, so only a new item's sync ID property becomes read-only.
            m_syncIDPropertyName = "";
            if (diffStatus == PropertyDiffStatus.New && GetSyncIDPropertyName(diffItem.ECKey) != null)
                {
                m_syncIDPropertyName = GetSyncIDPropertyName(diffItem.ECKey);
                }
            }
        
        private void PopulateSelectedECKeysList(IList<IObjectStatus> objectStatusList)
        {
            m_selectedECKeys = new List<IECKey>();
            foreach (IObjectStatus item in objectStatusList)
            {
                m_selectedECKeys.Add(item.ECKey);
            }
        }

        }
    }
