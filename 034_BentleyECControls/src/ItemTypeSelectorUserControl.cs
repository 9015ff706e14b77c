/*
 * Builds a grouped, searchable picker of EC classes inside a GroupComboBox, where each schema
 * becomes a group node and its classes become child entries. Input arrives as a repository
 * connection, a set of schemas, a set of classes or ready-made display items. Connections are
 * turned into schemas, schemas are filtered into classes, and classes go through
 * InitializeItemTypeSelector, which builds the nodes and assigns them through the Items setter.
 * The stored connection is also passed to ImageHelper whenever a class icon is fetched. Selection
 * changes in the inner combo box are raised again as this control's SelectionChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence;
using Bentley.Exceptions;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// A user control that provides item type selection on top of a <see cref="GroupComboBox"/> control
    /// </summary>
    public partial class ItemTypeSelectorUserControl : UserControl
    {
        /// <summary>
        /// Set by the connection constructor, the RepositoryConnection setter and the two-argument
        /// Initialize overloads, and it may be null. A null connection makes the schema load yield
        /// an empty list. The field is also read for every class image lookup.
        /// </summary>
        RepositoryConnection m_connection;


        /// <summary>
        /// Constructor. Initializes a new instance of the ItemTypeSelectorUserControl class.
        /// </summary>
        public ItemTypeSelectorUserControl()
        {
            InitializeComponent();

            // Subscribed only here, and each other constructor chains to this one, so every
            // instance forwards combo box selection changes exactly once.
            m_iconGroupComboBox.SelectionChanged += IconGroupComboBox_SelectionChanged;
        }

        /// <summary>
        /// Constructor. Initializes a new instance of the ItemTypeSelectorUserControl class.
        /// </summary>
        /// <param name="connection">Repository connection</param>
        public ItemTypeSelectorUserControl(RepositoryConnection connection)
            : this()
        {
            if (connection == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            }

            m_connection = connection;
            // Fills the list at once from the schemas the persistence service reports for this
            // connection.
            LoadClassesFromConnection();
        }


        /// <summary>
        /// Constructor. Initializes a new instance of the ItemTypeSelectorUserControl class.
        /// </summary>
        /// <param name="itemTypeLibraries">Item Type Libraries from which to fetch the item types</param>
        public ItemTypeSelectorUserControl(ICollection<IECSchema> itemTypeLibraries)
            : this()
        {
            if (itemTypeLibraries == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("itemTypeLibraries"));
            }

            // Schemas must pass the opt-in check before their classes are listed; see
            // CanShowInItemTypeSelector.
            LoadClassesFromSchemas(itemTypeLibraries);
        }

        /// <summary>
        /// Constructor. Initializes a new instance of the ItemTypeSelectorUserControl class.
        /// </summary>
        /// <param name="itemTypes">Item types</param>
        public ItemTypeSelectorUserControl(ICollection<IECClass> itemTypes)
            : this()
        {
            if (itemTypes == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("itemTypes"));
            }

            // Passing true makes each supplied class go through the Hidden check on its own,
            // because these classes have not been filtered yet.
            InitializeItemTypeSelector(itemTypes, true);
        }

        /// <summary>
        /// Gets the selected <see cref="ItemTypeSelectorDisplayItem"/>.
        /// </summary>
        public ItemTypeSelectorDisplayItem SelectedDisplayItem 
        {
            get
            {
                return m_iconGroupComboBox.SelectedDisplayItem as ItemTypeSelectorDisplayItem;
            }
        }

        /// <summary>
        /// Gets the selected item type.
        /// </summary>
        public IECClass SelectedItemType
        {
            get
            {
                // Returns null both when nothing is selected and when the selection is a schema
                // group, because a group node's Tag is an IECSchema and the cast fails.
                if (m_iconGroupComboBox.SelectedDisplayItem == null)
                {
                    return null;
                }

                return m_iconGroupComboBox.SelectedDisplayItem.Tag as IECClass;
            }
        }

        /// <summary>
        /// Gets the selected item types.
        /// </summary>
        public IECClass[] SelectedItemTypes
        {
            get
            {
                if (m_iconGroupComboBox.SelectedDisplayItem == null)
                {
                    return null;
                }

                // Only a schema group yields a result; selecting a single class returns null. The
                // array comes straight from GetClasses, so CanShowInItemTypeSelector does not
                // limit it to the classes shown under the group.
                IECSchema schema = m_iconGroupComboBox.SelectedDisplayItem.Tag as IECSchema;
                if (schema == null)
                {
                    return null;
                }
                return schema.GetClasses();
            }
        }

        /// <summary>
        /// Gets the text of the selected item.
        /// </summary>
        public string SelectedItemText
        {
            get
            {
                // This is the combo box's own text, not read from SelectedDisplayItem, so it need
                // not match a selected node.
                return m_iconGroupComboBox.Text;
            }
        }


        /// <summary>
        /// Gets or sets the repository connection.
        /// </summary>
        public RepositoryConnection RepositoryConnection
        {
            get
            {
                return m_connection;
            }

            set
            {
                m_connection = value;
                // Any assignment reloads the list. Assigning null clears it, because no schemas
                // are fetched and the empty class list only resets the combo box.
                LoadClassesFromConnection();
            }
        }

        /// <summary>
        /// Gets or sets the items to be shown in the item type selector.
        /// </summary>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public ICollection<ItemTypeSelectorDisplayItem> Items
        {
            get
            {
                List<ItemTypeSelectorDisplayItem> items = new List<ItemTypeSelectorDisplayItem>();
                // The result is a new list, so changing it leaves the combo box untouched. Any
                // entry that is not an ItemTypeSelectorDisplayItem appears as null because of the
                // as cast.
                foreach (GroupDisplayItem itemType in m_iconGroupComboBox.DropDownItems)
                {
                    items.Add(itemType as ItemTypeSelectorDisplayItem);
                }

                return items;
            }

            set
            {
                // A null or empty collection resets the whole combo box instead of only clearing
                // its drop-down items.
                if (value == null || value.Count == 0)
                {
                    m_iconGroupComboBox.ResetComboBox();
                }
                else
                {
                    // The current items are cleared first, so an assignment replaces the contents
                    // rather than appending to them.
                    m_iconGroupComboBox.DropDownItems.Clear();
                    List<GroupDisplayItem> items = new List<GroupDisplayItem>();
                    foreach (ItemTypeSelectorDisplayItem item in value)
                    {
                        items.Add(item);
                    }

                    m_iconGroupComboBox.DropDownItems.AddRange(items);
                }
            }
        }

        /// <summary>
        /// Initializes the item type selector with a local item type libraries
        /// </summary>
        /// <param name="itemTypeLibraries">Item Type Libraries from which to fetch the item types</param> 
        public void Initialize(ICollection<IECSchema> itemTypeLibraries)
        {
            if (itemTypeLibraries == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("itemTypeLibraries"));
            }

            // Replaces any earlier contents, because LoadClassesFromSchemas ends in
            // InitializeItemTypeSelector, which resets the combo box first.
            LoadClassesFromSchemas(itemTypeLibraries);
        }

        /// <summary>
        /// Initializes the item type selector with a local item types
        /// </summary>
        /// <param name="itemTypes">Item Types</param> 
        public void Initialize(ICollection<IECClass> itemTypes)
        {
            if (itemTypes == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("itemTypes"));
            }

            InitializeItemTypeSelector(itemTypes, true);
        }


        /// <summary>
        /// Initializes the item type selector with the given connection and item types
        /// </summary>
        /// <param name="connection">Repository connection</param>
        /// <param name="itemTypes">Item types</param>
        public void Initialize(RepositoryConnection connection, ICollection<IECClass> itemTypes)
        {
            if (itemTypes == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("itemTypes"));
            }

            // The connection is stored without loading anything from it; it only affects the
            // images fetched for the given classes. Null is accepted here.
            m_connection = connection;
            InitializeItemTypeSelector(itemTypes, true);
        }


        /// <summary>
        /// Initializes the item type selector with the given connection and items
        /// </summary>
        /// <param name="connection">Repository connection</param>
        /// <param name="items">Items to be displayed in the item type selector</param>
        public void Initialize(RepositoryConnection connection, ICollection<ItemTypeSelectorDisplayItem> items)
        {
            if (items == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("items"));
            }

            // The items are shown exactly as given, with no Hidden check and no schema grouping;
            // the connection is only stored.
            m_connection = connection;

            Items = items;
        }


        /// <summary>
        /// Clears the control
        /// </summary>
        public void Clear()
        {
            // Resets the combo box but keeps m_connection, so a later reload still uses the same
            // connection.
            m_iconGroupComboBox.ResetComboBox();
        }

        #region EventHandlers

        private void IconGroupComboBox_SelectionChanged(object sender, EventArgs e)
        {
            // Raised again with this control as sender and EventArgs.Empty, so subscribers never
            // see the inner combo box or its event arguments.
            if (SelectionChanged != null)
            {
                SelectionChanged(this, EventArgs.Empty);
            }
        }


        /// <summary>
        /// Handler called when the selection in the item type combobox changes
        /// </summary>
        public EventHandler SelectionChanged;

        #endregion

        #region Helper Methods

        /// <summary>
        /// Gets the connection's schemas from the persistence service and passes them to
        /// LoadClassesFromSchemas. With no connection it passes null, which produces an empty list.
        /// </summary>
        private void LoadClassesFromConnection()
        {
            IList<IECSchema> schemas = null;
            if (m_connection != null)
            {
                PersistenceService service = PersistenceServiceFactory.GetService();
                schemas = service.GetConnectionSchemas(m_connection, false);
            }

            LoadClassesFromSchemas(schemas);
        }


        /// <summary>
        /// Collects the classes that pass CanShowInItemTypeSelector from each schema that also
        /// passes it. It then builds the display with checkHidden false, because every class here
        /// has already been filtered.
        /// </summary>
        private void LoadClassesFromSchemas(ICollection<IECSchema> schemas)
        {
            List<IECClass> classes = new List<IECClass>();
            if (schemas != null && schemas.Count > 0)
            {
                foreach (IECSchema schema in schemas)
                {
                    if (CanShowInItemTypeSelector(schema))
                    {
                        IECClass[] classList = schema.GetClasses();
                        foreach (IECClass cls in classList)
                        {
                            if (CanShowInItemTypeSelector(cls))
                            {
                                classes.Add(cls);
                            }
                        }
                    }
                }
            }

            InitializeItemTypeSelector(classes, false);
        }

        /// <summary>
        /// Applies the ItemTypeSelectorOptIn custom attribute to schemas and classes alike. A
        /// schema is listed only if it carries the attribute, while a class without it is listed.
        /// When the attribute is present, its Hidden property decides: if missing or null the item
        /// is shown; otherwise its string is parsed as a bool and the result is inverted.
        /// </summary>
        private static bool CanShowInItemTypeSelector(IExtensibleMetadata customAttributeContainer)
        {
            if (customAttributeContainer == null)
            {
                return false;
            }

            IECSchema ecSchema = customAttributeContainer as IECSchema;
            IECInstance customAttribute = customAttributeContainer.GetCustomAttributes("ItemTypeSelectorOptIn");
            if (customAttribute == null)
            {
                // Opt-in is required only for schemas; classes are shown by default.
                if (ecSchema != null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            
            IECPropertyValue hiddenPropeprtyValue = customAttribute.GetPropertyValue("Hidden");
            if (hiddenPropeprtyValue == null || hiddenPropeprtyValue.IsNull)
            {
                return true;
            }

            bool hidden = true;
            // For example, "True" parses to true and hides the item, and "false" shows it. A
            // string that does not parse leaves hidden false, because bool.TryParse writes false
            // on failure, so the item is shown.
            bool.TryParse(hiddenPropeprtyValue.StringValue, out hidden); 
            return !hidden;
        }

        /// <summary>
        /// Builds the display tree. Classes with a schema are gathered under one group node per
        /// schema, classes without a schema stay at top level, and the schema groups are appended
        /// after those top-level entries. For example, classes A and B in schema S plus class C
        /// with no schema produce C followed by a group S holding A and B. Group nodes get no
        /// image.
        /// </summary>
        private void InitializeItemTypeSelector(ICollection<IECClass> classes, bool checkHidden)
        {
            // Resetting first means a null or empty class list leaves the selector empty rather
            // than keeping earlier contents.
            m_iconGroupComboBox.ResetComboBox();
            if (classes != null && classes.Count > 0)
            {
                Dictionary<IECSchema, ItemTypeSelectorDisplayItem> schemaItemMap = new Dictionary<IECSchema,ItemTypeSelectorDisplayItem>();
                List<ItemTypeSelectorDisplayItem> itemTypes = new List<ItemTypeSelectorDisplayItem>();
                foreach (IECClass cls in classes)
                {
                    if (!checkHidden || CanShowInItemTypeSelector(cls))
                    {
                        Image image = ImageHelper.GetSmallImage(m_connection, cls);
                        IECSchema schema = cls.Schema;

                        ItemTypeSelectorDisplayItem schemaItemTypesEntry = null;
                        if (schema != null)
                        {
                            if (schemaItemMap.ContainsKey(schema))
                            {
                                schemaItemTypesEntry = schemaItemMap[schema];
                            }
                            else
                            {
                                // The new group is not in the map yet; it is registered further
                                // down, after its first class has been added.
                                schemaItemTypesEntry = new ItemTypeSelectorDisplayItem(schema, null);
                            }
                        }

                        ItemTypeSelectorDisplayItem itemType = new ItemTypeSelectorDisplayItem(cls, image);
                        if (schemaItemTypesEntry != null)
                        {
                            schemaItemTypesEntry.Items.Add(itemType);
                            if (!schemaItemMap.ContainsKey(schema))
                            {
                                // Comparing against the map's existing groups before inserting
                                // keeps the new group from being compared with itself, which would
                                // always flag a conflict.
                                CheckAndMarkConflicts(schemaItemMap.Values, schemaItemTypesEntry);
                                schemaItemMap.Add(schema, schemaItemTypesEntry);
                            }
                        }
                        else
                        {
                            itemTypes.Add(itemType);
                        }
                    }
                }

                // Schema groups come after the schema-less classes.
                itemTypes.AddRange(schemaItemMap.Values);

                // Assigning through Items clears the combo box's drop-down items and adds these.
                // If no class passed the filter, itemTypes is empty and the setter resets the
                // combo box.
                Items = itemTypes;
            }
        }

        /// <summary>
        /// Marks both the candidate and each existing node whose Text equals the candidate's. For
        /// schema groups, Text is the schema's DisplayLabel, so two schemas with the same label are
        /// both flagged, and each keeps its schema's FullName as ConflictDisplayText.
        /// </summary>
        private static void CheckAndMarkConflicts(ICollection<ItemTypeSelectorDisplayItem> items, ItemTypeSelectorDisplayItem candidate)
        {
            foreach (GroupDisplayItem item in items)
            {
                if (item.Text == candidate.Text)
                {
                    item.HasConflicts = true;
                    candidate.HasConflicts = true;
                }
            }
        }

        #endregion
    }
}
