#pragma warning disable 1591

namespace Bentley.ECObjects.Schema.Localization
    {
    /// <summary>
    /// This struct represents a single locale resource item from the LocaleSet.
    /// </summary>
    internal struct ResourceItem
        {
        /// <summary>
        /// Unique identifier of the EC element affected.
        /// </summary>
        public string Key;
        /// <summary>
        /// Locale value.
        /// </summary>
        public string Value;
        /// <summary>
        /// Allow duplicate entries?
        /// </summary>
        public bool AllowDuplicate;
        }
    }
