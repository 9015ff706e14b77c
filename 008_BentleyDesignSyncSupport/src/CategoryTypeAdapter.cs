using System;

namespace Bentley.DesignSync.Support
    {
    /// <summary>
    /// Holds a category's identity, UI label, description, sort order and default expansion state;
    /// every value except Name can be changed after construction.
    /// </summary>
    public class CategoryTypeAdapter
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryTypeAdapter"/> class.
        /// </summary>
        /// <param name="name">Value representing the category name.</param>
        /// <param name="displayLabel">Value representing the category display label.</param>
        /// <param name="description">Value describing the contents of the category.</param>
        /// <param name="sortPriority">Value representing the sort priority of the category</param>
        /// <param name="defaultExpand">Value indicating whether the category should be expanded by default.</param>
        public CategoryTypeAdapter(string name, string displayLabel, string description, int sortPriority, bool defaultExpand)
            {
            Name = name;
            DisplayLabel = displayLabel;
            Description = description;
            SortPriority = sortPriority;
            DefaultExpand = defaultExpand;
            }

        /// <summary>
        /// Gets the category name.
        /// </summary>
        public string Name { get; private set; }

        private string m_displayLabel;
        /// <summary>
        /// Gets/sets the label used to identify the category in the UI.
        /// If DisplayLabel is empty, Name is used.
        /// </summary>
        public string DisplayLabel
            {
            get
                {
                // A null or empty label falls back to Name, so this getter returns null only when
                // Name is null too.
                if (String.IsNullOrEmpty(m_displayLabel))
                    return Name;
                return m_displayLabel;
                }

            set
                {
                // The raw value is stored, so assigning an empty string restores the Name fallback
                // rather than showing a blank label.
                m_displayLabel = value;
                }
            }

        /// <summary>
        /// Gets/sets the description of the category.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets/sets the sort priority order.
        /// </summary>
        public int SortPriority { get; set; }

        /// <summary>
        /// Gets/sets whether the category should be expaned by default.
        /// </summary>
        public bool DefaultExpand { get; set; }
        }
    }
