using System;
using System.Collections.Generic;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// Custom Attribute that has options to indicate how classes and properties should be traversed in a search.
    /// </summary>
    /// <remarks>
    /// Options are available to add additional options, these options will be searched for by name and type on the
    /// custom attribute class, optional classes are set by <see cref="SetOptionalClassAccessor"/>.
    /// </remarks>
    public class SearchOptions : EncapsulatedECCustomAttribute<IExtensibleMetadata, SearchOptions>
        {

        /// <summary>
        /// These names must match properties on the SearchOptions attribute class and are also the
        /// map keys.
        /// </summary>
        private const string SHOW_WHEN_DERIVED_CLASS_IS_SHOWN = "ShowWhenDerivedClassIsShown";
        private const string SEARCH_POLYMORPHICALLY = "SearchPolymorphically";
        private const string HIDDEN = "Hidden";

        private bool m_showWhenDerivedClassIsShown;
        private bool m_searchPolymorphically;
        private bool m_hidden;

        /// <summary>
        /// Construct a default SearchOptions, defaults all options to false
        /// </summary>
        public SearchOptions()
            : this(false, false, false, null)
            {
            }
        /// <summary>
        /// Construct a SearchOptions 
        /// </summary>
        /// <param name="showWhenDerivedClassIsShown"></param>
        /// <remarks>
        /// Options are available to add additional options, these options will be searched for by name and type on the
        /// custom attribute class, optional classes are set by <see cref="SetOptionalClassAccessor"/>.
        /// </remarks>
        public SearchOptions(bool showWhenDerivedClassIsShown, bool searchPolymorphically, bool hidden)
            : this(showWhenDerivedClassIsShown, searchPolymorphically, hidden, null)
            {
            }

        /// <summary>
        /// Holds the string of every option, written into the attribute instance and returned by
        /// GetSpecifiedSearchOption.
        /// </summary>
        private IDictionary<string, string> m_searchOptions = new Dictionary<string, string>();
        /// <summary>
        /// Construct a SearchOptions 
        /// </summary>
        /// <param name="showWhenDerivedClassIsShown"></param>
        /// <param name="otherSearchOptions"></param>
        public SearchOptions(bool showWhenDerivedClassIsShown, bool searchPolymorphically, bool hidden, IDictionary<string, string> otherSearchOptions)
            {
            m_showWhenDerivedClassIsShown = showWhenDerivedClassIsShown;
            m_searchPolymorphically = searchPolymorphically;
            m_hidden = hidden;

            // The three flags are stored as bool.ToString strings, for example True, which
            // bool.TryParse reads back.
            m_searchOptions[SHOW_WHEN_DERIVED_CLASS_IS_SHOWN] = showWhenDerivedClassIsShown.ToString();
            m_searchOptions[SEARCH_POLYMORPHICALLY] = searchPolymorphically.ToString();
            m_searchOptions[HIDDEN] = hidden.ToString();

            if (otherSearchOptions == null)
                return;

            // Extras are copied last, so a key equal to one of the three flag names replaces the
            // stored string but not the typed field.
            foreach (string key in otherSearchOptions.Keys)
                {
                m_searchOptions[key] = otherSearchOptions[key];
                }

            }


        /// <summary>
        /// Set the values of the properties in the custom attribute instance
        /// </summary>
        /// <param name="customAttributeInstance"></param>
        protected override void SetValueOfECCustomAttribute(IECInstance customAttributeInstance)
            {
            IECProperty prop;
            // Each key must be a local property of the attribute class; an unknown name throws
            // after any earlier keys were already set.
            foreach (string name in m_searchOptions.Keys)
                {
                prop = customAttributeInstance.ClassDefinition.FindLocalProperty(name);
                if (prop != null)
                    {
                    customAttributeInstance.SetAsString(name, m_searchOptions [name]);
                    }
                else
                    {
                    throw ThrowingPolicy.Apply(new ProgrammerException("Search option (" + name + ") does not exist in SearchOptions ECClass"));
                    }
                }
            }

        /// <summary>
        /// Internal constructor from custom attribute
        /// </summary>
        /// <param name="customAttributeHolder">Custom attribute holder</param>
        /// <param name="customAttributeInstance">Custom attribute instance</param>
        protected override void PopulateFromECCustomAttribute(IExtensibleMetadata customAttributeHolder, IECInstance customAttributeInstance)
            {
            string propertyName;
            foreach (IECPropertyValue propertyValue in customAttributeInstance)
                {
                propertyName = propertyValue.Property.Name;
                switch (propertyName)
                    {
                    case SHOW_WHEN_DERIVED_CLASS_IS_SHOWN:
                        // A null value leaves the field unchanged, unlike the other attributes,
                        // which reset to false. An unparsable non-null string gives false.
                        if (!propertyValue.IsNull && (!bool.TryParse(propertyValue.StringValue, out m_showWhenDerivedClassIsShown)))
                            m_showWhenDerivedClassIsShown = false;
                        break;

                    case SEARCH_POLYMORPHICALLY:
                        if (!propertyValue.IsNull && (!bool.TryParse(propertyValue.StringValue, out m_searchPolymorphically)))
                            m_searchPolymorphically = false;
                        break;

                    case HIDDEN:
                        if (!propertyValue.IsNull && (!bool.TryParse(propertyValue.StringValue, out m_hidden)))
                            m_hidden = false;
                        break;

                    }

                // Every property's string, including null ones, is recorded in the map.
                m_searchOptions[propertyName] = propertyValue.StringValue;
                }
            }

        /// <summary>
        /// Get whether the class should be displayed when the derived class should be shown
        /// </summary>
        public bool ShowWhenDerivedClassIsShown
            {
            get { return m_showWhenDerivedClassIsShown; }
            }

        /// <summary>
        /// Get whether the search should search polymorphically.
        /// </summary>
        public bool SearchPolymorphically
            {
            get { return m_searchPolymorphically; }
            }

        /// <summary>
        /// Get whether the property should be hidden in searches
        /// </summary>
        public bool Hidden
            {
            get { return m_hidden; }
            }

        /// <summary>
        /// Get an option for which options were included in custom attribute, returns <code>null</code> if they are not defined.
        /// </summary>
        /// <param name="searchOptionName">Name of option to return</param>
        /// <returns></returns>
        public string GetSpecifiedSearchOption(string searchOptionName)
            {
            string value = null;
            // Returns null when the option is absent.
            if (!m_searchOptions.TryGetValue(searchOptionName, out value))
                return null;

            return value;
            }
        }
    }
