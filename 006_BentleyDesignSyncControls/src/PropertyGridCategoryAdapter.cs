/*
 * Groups EC properties into named property-grid categories, reading "Category" and
 * "PropertyPriority" custom attributes from the property itself or, failing that, from its class.
 * GetCategory with createIfNotFound goes through CategorizeProperty, which works out the category
 * name, reuses a stored category with that name or builds one with CreateCategory, and then caches
 * which category the property belongs to. Two dictionaries hold the shared state: one keyed by
 * category name, which backs the read-only dictionary and enumeration members, and one keyed by
 * property name. Standard categories get fixed names, display labels, expansion defaults and
 * priorities from switch tables.
 */
using System.Collections.Generic;
using System.Linq;
using Bentley.DesignSync.Controls.Differencing;
using Bentley.DesignSync.Support;
using Bentley.ECExchange;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;
using PropertyCategory = Bentley.ECObjects.UI.ECPropertyPane.PropertyCategory;

namespace Bentley.DesignSync.Controls
    {
    //! Adapter class for property grid category default behavior
    internal class PropertyGridCategoryAdapter : Support.IReadOnlyDictionary<string, CategoryTypeAdapter>, IEnumerable<KeyValuePair<string, CategoryTypeAdapter>>
        {
        // Property Pane take this value from the XML
        internal const string PROPERTY_PRIORITY_CLASSNAME = "PropertyPriority";    // PropertyPriority
        internal const string PRIORITY_NAME = "Priority";                           // Priority
        internal const string EDITOR_SCHEMA_NAME = "EditorCustomAttributes";        // EditorCustomAttributes
        internal const string CATEGORY_CLASSNAME = "Category";                      // Category

        /// <summary>
        /// Cache from property name to its resolved category, keyed by name alone, so a later
        /// property with an already cached name gets the first one's category.
        /// </summary>
        private Dictionary<string, CategoryTypeAdapter> m_propertyCategoryMap;
        /// <summary>
        /// Categories keyed by category name; every read-only dictionary and enumerator member
        /// below reads this map.
        /// </summary>
        private Dictionary<string, CategoryTypeAdapter> m_propertyCategories;

        //! Constructor
        public PropertyGridCategoryAdapter()
            {
            m_propertyCategories = new Dictionary<string, CategoryTypeAdapter>();
            m_propertyCategoryMap = new Dictionary<string, CategoryTypeAdapter>();
            }

        //! Core method to get Priority
        public static int GetPropertyPriority(IECProperty property)
            {
            // Property Priority
            IECInstance instance = property.GetCustomAttributes(PROPERTY_PRIORITY_CLASSNAME);
            // A property without the PropertyPriority attribute, or with a null Priority value,
            // falls through to priority 0.
            if (null != instance)
                {
                if (!instance[PRIORITY_NAME].IsNull)
                    {
                    return instance[PRIORITY_NAME].IntValue;
                    }
                }

            return 0;
            }

        //! Core method to get isHidden Attribute
        public static bool GetPropertyIsHidden(IECProperty property)
            {
            // Hidden state comes from ECPropertyPane's own rule.
            return ECPropertyPane.IsHidden(property);
            }

        //! Add Category
        //! Cannot add two Category with same name
        public bool AddCategory(CategoryTypeAdapter category)
            {
            if (null == m_propertyCategories)
                return false;

            // A duplicate name is rejected with false rather than an exception, and the first
            // category stored under that name is kept.
            if (m_propertyCategories.ContainsKey(category.Name))
                return false;

            m_propertyCategories.Add(category.Name, category);

            return true;
            }

        //! Get Category
        public CategoryTypeAdapter GetCategory(IECProperty property, bool createIfNotFound)
            {
            CategoryTypeAdapter category = null;

            // Only the cache keyed by property name is checked here; without createIfNotFound an
            // uncached property yields null.
            if (!m_propertyCategoryMap.TryGetValue(property.Name, out category))
                {
                if (createIfNotFound)
                    {
                    category = CategorizeProperty(property);
                    }
                }

            return category;
            }

        //! Get Category
        public CategoryTypeAdapter GetCategory(string name)
            {
            CategoryTypeAdapter category = null;
            // Returns null for an unknown name, unlike the indexer, which throws.
            m_propertyCategories.TryGetValue(name, out category);

            return category;
            }

        //! Core method for properties site to get grouped properties
        private CategoryTypeAdapter CategorizeProperty(IECProperty property)
            {
            if (null == property)
                return null;

            // GetCategory only calls this for uncached names, so this branch guards other callers
            // from adding the same key twice.
            if (m_propertyCategoryMap.ContainsKey(property.Name))
                return null;

            // This name must match the Name that CreateCategory later produces, because the lookup
            // uses this value while the insert uses category.Name.
            string name = GetCategoryName(property);
            if (string.IsNullOrEmpty(name))
                return null;

            CategoryTypeAdapter category = null;

            // When a category with this name already exists, it is reused unchanged, so the first
            // property to create a category fixes its label, description, priority and expansion
            // for all later properties.
            if (!m_propertyCategories.TryGetValue(name, out category))
                {
                category = CreateCategory(property);
                if (null != category)
                    {
                    m_propertyCategories.Add(category.Name, category);
                    }
                }

            m_propertyCategoryMap.Add(property.Name, category);

            return category;
            }

        //! Create category
        static CategoryTypeAdapter CreateCategory(IECProperty property)
            {
            string name = null;
            string displayLabel = null;
            string description = null;
            int priority = 0;
            bool expand = false;

            IECClass ecClass = property.ClassDefinition;

            IECInstance customAttributes;
            // The property's own Category attribute wins; the class attribute is read only when
            // the property has none, and a null ClassDefinition skips the class check.
            if ((null != (customAttributes = property.GetCustomAttributes(CATEGORY_CLASSNAME)))
                || (null != ecClass && null != (customAttributes = ecClass.GetCustomAttributes(CATEGORY_CLASSNAME))))
                {
                if (!customAttributes["Name"].IsNull)
                    name = customAttributes["Name"].StringValue;
                if (!customAttributes["DisplayLabel"].IsNull)
                    displayLabel = customAttributes["DisplayLabel"].StringValue;
                // A Description blocks the Standard lookup, so in that case the name can only come
                // from the Name value.
                if (!customAttributes["Description"].IsNull)
                    description = customAttributes["Description"].StringValue;
                else if (!customAttributes["Standard"].IsNull)
                    {
                    // The Standard integer is cast to PropertyCategory, and the switch tables give
                    // name, expansion, label and priority; any value outside their cases gets the
                    // default branch of each table.
                    PropertyCategory category = (PropertyCategory)customAttributes["Standard"].IntValue;
                    name = GetCategoryName(category);
                    expand = GetCategoryDefaultExpand(category);
                    displayLabel = GetCategoryDisplayLabel(category);
                    priority = GetCategoryPriority(category);
                    }

                // An explicit Priority overrides the standard table priority, whichever was set
                // first.
                if (!customAttributes[PRIORITY_NAME].IsNull)
                    {
                    priority = customAttributes[PRIORITY_NAME].IntValue;
                    }

                if (!customAttributes["Expand"].IsNull)
                    {
                    // NativeValue must hold a boxed bool, otherwise this cast throws.
                    expand = (bool)customAttributes["Expand"].NativeValue;
                    }
                }

            // Set default value
            if (null == name)
                {
                name = GetCategoryName(default(PropertyCategory));
                // When no property of the class has a Category attribute, the class's own display
                // label is used instead of the standard fallback label.
                if (null != ecClass &&
                    ContainsOnlyUncategorizedProperties(ecClass))
                    {
                    displayLabel = ecClass.DisplayLabel;
                    // 400000 for General plus 1000 gives 401000, which is numerically above every
                    // standard priority in the table.
                    priority = GetCategoryPriority(PropertyCategory.General) + 1000;
                    expand = true;
                    }
                else
                    displayLabel = GetCategoryDisplayLabel(default(PropertyCategory));
                }

            return new CategoryTypeAdapter(name, displayLabel, description, priority, expand);
            }

        //! Get category name
        static string GetCategoryName(IECProperty property)
            {
            // Resolves only the name, using the same attribute order and
            // Description-before-Standard rule as CreateCategory so both give the same key.
            IECClass ecClass = property.ClassDefinition;

            string name = null;

            IECInstance customAttributes;
            if ((null != (customAttributes = property.GetCustomAttributes(CATEGORY_CLASSNAME)))
                || (null != ecClass && null != (customAttributes = ecClass.GetCustomAttributes(CATEGORY_CLASSNAME))))
                {
                if (!customAttributes["Name"].IsNull)
                    name = customAttributes["Name"].StringValue;
                // Standard replaces any Name value here, but only when Description is null,
                // matching the else-if in CreateCategory.
                if (customAttributes["Description"].IsNull && !customAttributes["Standard"].IsNull)
                    name = GetCategoryName((PropertyCategory)customAttributes["Standard"].IntValue);
                }

            // A null name, from a missing attribute or null values, becomes the default category
            // name, so this never returns null.
            if (null == name)
                name = GetCategoryName(default(PropertyCategory));

            return name;
            }

        //! Determines if a class contains all uncategorized properties
        static bool ContainsOnlyUncategorizedProperties(IECClass ecClass)
            {
            // A class with no properties also counts as containing only uncategorized properties
            // and returns true.
            foreach (IECProperty ecProperty in ecClass)
                {
                if (null != ecProperty.GetCustomAttributes(CATEGORY_CLASSNAME))
                    return false;
                }

            return true;
            }

        //! Hardcode Category values
        internal static string GetCategoryName(PropertyCategory category)
            {
            // These strings serve as dictionary keys, so they must stay unique per category and in
            // step with the names that attributes supply.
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

        //! Hardcode Category default expand values
        static bool GetCategoryDefaultExpand(PropertyCategory category)
            {
            // Only General starts expanded; every other standard category starts collapsed unless
            // an Expand value overrides it.
            switch (category)
                {
                case PropertyCategory.General:
                    return true;
                default:
                    return false;
                }
            }

        //! Hardcode Category DisplayLabel
        static string GetCategoryDisplayLabel(PropertyCategory category)
            {
            // Labels come from DiffResources, unlike the fixed names used as keys.
            switch (category)
                {
                case PropertyCategory.General:
                    return DiffResources.GENERAL_STRING;
                case PropertyCategory.Extended:
                    return DiffResources.EXTENDED_STRING;
                case PropertyCategory.RawData:
                    return DiffResources.RAWDATA_STRING;
                case PropertyCategory.Geometry:
                    return DiffResources.GEOMETRY_STRING;
                case PropertyCategory.Groups:
                    return DiffResources.GROUPS_STRING;
                case PropertyCategory.Material:
                    return DiffResources.MATERIAL_STRING;
                case PropertyCategory.Relationships:
                    return DiffResources.RELATIONSHIPS_STRING;
                default:
                    return DiffResources.MISCELLANEOUS_STRING;
                }
            }

        //! Hardcode Category Priority
        static int GetCategoryPriority(PropertyCategory category)
            {
            // Fixed priorities for the standard categories; for example, Groups at 202000 lies
            // between Extended at 200000 and Geometry at 300000, and RawData gets 0.
            switch (category)
                {
                case PropertyCategory.General:
                    return 400000;
                case PropertyCategory.Extended:
                    return 200000;
                case PropertyCategory.RawData:
                    return 0;
                case PropertyCategory.Geometry:
                    return 300000;
                case PropertyCategory.Groups:
                    return 202000;
                case PropertyCategory.Material:
                    return 201000;
                case PropertyCategory.Relationships:
                    return 199000;
                default:
                    return 1000;
                }
            }

        #region IReadOnlyDictionary<string, CategoryTypeAdapter> Members

        public bool Contains(KeyValuePair<string, CategoryTypeAdapter> keyValuePair)
            {
            // Matches both key and value against the category-name map.
            return m_propertyCategories.Contains(keyValuePair);
            }

        public bool ContainsKey(string key)
            {
            return m_propertyCategories.ContainsKey(key);
            }

        public int Count
            {
            get { return m_propertyCategories.Count; }
            }

        public ICollection<string> Keys
            {
            // Returns the dictionary's own key collection, which reflects later additions.
            get { return m_propertyCategories.Keys; }
            }

        public bool TryGetValue(string key, out CategoryTypeAdapter value)
            {
            return m_propertyCategories.TryGetValue(key, out value);
            }

        public ICollection<CategoryTypeAdapter> Values
            {
            // Returns the dictionary's own value collection, which reflects later additions.
            get { return m_propertyCategories.Values; }
            }

        public CategoryTypeAdapter this[string key]
            {
            get
                {
                // Throws KeyNotFoundException for an unknown name; use TryGetValue or
                // GetCategory(string) to get null or false instead.
                return m_propertyCategories[key];
                }
            }
        #endregion

        #region IEnumerable<KeyValuePair<string, CategoryTypeAdapter>> Members

        public IEnumerator<KeyValuePair<string, CategoryTypeAdapter>> GetEnumerator()
            {
            // Enumerates categories by name only; the property-name cache is never exposed.
            return m_propertyCategories.GetEnumerator();
            }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
            // The non-generic enumerator walks the same category-name map.
            return m_propertyCategories.GetEnumerator();
            }

        #endregion
        }
    }
