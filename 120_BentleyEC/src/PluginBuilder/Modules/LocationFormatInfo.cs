using Bentley.ECSystem.Repository;
using System;

namespace Bentley.EC.PluginBuilder.Modules
    {
    /// <summary>
    /// Represents an object, which provides extra information about the format of the connection location.
    /// </summary>
    public class LocationFormatInfo
        {
        /// <summary>
        /// Gets or sets the location browsing type.
        /// </summary>
        /// <value>The location browsing type.</value>
        public ConnectionFormatInfo.LocationBrowsingType? BrowsingType
            {
            // A null value means the browsing type is left unspecified.
            get;
            set;
            }

        /// <summary>
        /// Gets or sets the filter string containing all possible location file extensions,
        /// if the location format browsing type is file browsing.
        /// </summary>
        /// <value>The file filter.</value>
        public string FileFilter
            {
            // This filter is meaningful only when the browsing type is file browsing.
            get;
            set;
            }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is read only.
        /// </summary>
        /// <value><c>true</c> if this instance is read only; otherwise, <c>false</c>.</value>
        public Boolean? IsReadOnly
            {
            // Nullable, so leaving it unset can be told apart from an explicit false.
            get;
            set;
            }

        /// <summary>
        /// Gets or sets the default location.
        /// </summary>
        /// <value>The default location.</value>
        public string DefaultLocation
            {
            get;
            set;
            }
        }
    }
