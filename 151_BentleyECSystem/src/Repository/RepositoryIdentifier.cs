using System;

using Bentley.Exceptions;
using System.Runtime.Serialization;

namespace Bentley.ECSystem.Repository
    {
    /// <summary>
    /// Contains information about the repository.
    /// </summary>
    [DataContract]
    public class RepositoryIdentifier : Bentley.Collections.IExtendable
        {
        /// <summary>
        /// PluginID and Location are always written when serialized, even when null; the other
        /// strings are left out when they are null.
        /// </summary>
        [DataMember(Name = "PluginID")]
        private string m_pluginID;
        [DataMember(Name = "Location")]
        private string m_location;
        [DataMember(Name = "DisplayLabel", EmitDefaultValue = false)]
        private string m_displayLabel;
        [DataMember(Name = "Description", EmitDefaultValue = false)]
        private string m_description;
        [DataMember(Name = "ImageMoniker", EmitDefaultValue = false)]
        private string m_imageMoniker;
        private Collections.OptimizedDictionary<object> m_extendedData;

        /// <summary>
        /// Constructor. Supplies the necessary information about a repository.
        /// </summary>
        /// <param name="pluginID">ID of the repository plugin implementation that can connect to the repository.</param>
        /// <param name="location">Required. Location of the repository as the plugin expects it.</param>
        /// <param name="displayLabel">Suggested display name for the repository.</param>
        /// <param name="description">More friendly and descriptive name of the repository.</param>
        /// <param name="imageMoniker">Optional. Name of an image file to represenent the repository (may not be necessary if plugin has its own image).</param>
        /// <param name="extendedData">Extended data to store as part of the RepositoryIdentifier.</param>
        /// <exception cref="ArgumentNullException">pluginID is null.</exception>
        /// <exception cref="ArgumentNullException">location is null.</exception>
        public RepositoryIdentifier(string pluginID, string location, string displayLabel, string description, string imageMoniker, Collections.OptimizedDictionary<object> extendedData)
            : this(pluginID, location, displayLabel, description, imageMoniker)
            {
            // The dictionary is stored as passed in; extended data added through
            // ExtendedDataValueSetter then goes into the caller's instance.
            m_extendedData = extendedData;
            }

        /// <summary>
        /// Constructor. Supplies the necessary information about a repository.
        /// </summary>
        /// <param name="pluginID">ID of the repository plugin implementation that can connect to the repository.</param>
        /// <param name="location">Required. Location of the repository as the plugin expects it.</param>
        /// <param name="displayLabel">Suggested display name for the repository.</param>
        /// <param name="description">More friendly and descriptive name of the repository.</param>
        /// <param name="imageMoniker">Optional. Name of an image file to represenent the repository (may not be necessary if plugin has its own image).</param>
        /// <exception cref="ArgumentNullException">pluginID is null.</exception>
        /// <exception cref="ArgumentNullException">location is null.</exception>
        public RepositoryIdentifier(string pluginID, string location, string displayLabel, string description, string imageMoniker)
            {
            // Only pluginID and location are required. The display label, description and image
            // moniker may be null.
            if (pluginID == null) throw ThrowingPolicy.Apply(new ArgumentNullException("pluginID"));
            if (location == null) throw ThrowingPolicy.Apply(new ArgumentNullException("location"));

            m_pluginID = pluginID; m_location = location; m_displayLabel = displayLabel;
            m_description = description; m_imageMoniker = imageMoniker;
            }

        /// <summary>
        /// ID of the plugin that deals with repositories like this one (used for both
        /// Repository APIs and dll plugins).
        /// </summary>
        public string ECPluginID
            {
            get { return m_pluginID; }
            }

        /// <summary>
        /// Location of the repository as the plugin expects it.
        /// </summary>
        public string Location
            {
            get { return m_location; }
            }

        /// <summary>
        /// Suggested display label for the repository.
        /// </summary>
        /// <remarks>
        /// If this property contains a null reference it will default to.
        /// the location of the repository.
        /// </remarks>
        public string DisplayLabel
            {
            get
                {
                // Only null falls back to the location. An empty label is returned as it is, so
                // DisplayLabel can be an empty string.
                if (m_displayLabel != null)
                    return m_displayLabel;

                return Location;
                }
            }

        /// <summary>
        /// Detailed information about the repository.  This will give the user more
        /// information than the display label does.
        /// </summary>
        public string Description
            {
            get { return m_description; }
            }

        /// <summary>
        /// Image name to render for the repository (name of image file or known image).
        /// </summary>
        public string ImageMoniker
            {
            get { return m_imageMoniker; }
            }

        /// <summary>
        /// Gets the value setter interface for the extended data
        /// </summary>
        /// <remarks>
        /// This is used if you want to create <see cref="RepositoryIdentifier"/> with extended data.
        /// </remarks>
        /// <seealso cref="ExtendedData"/>
        public Collections.IAddAndSetNamedValues<object> ExtendedDataValueSetter
            { [System.Diagnostics.DebuggerStepThrough] get { return Collections.OptimizedDictionary<object>.GetToAddAndSetNamedValues(ref m_extendedData); } }
        /// <summary>
        /// Gets the extended data as a read only name/value object list.
        /// </summary>
        public Collections.IReadAndRemoveNamedValues<object> ExtendedData
            { [System.Diagnostics.DebuggerStepThrough] get { return Collections.OptimizedDictionary<object>.GetToReadAndRemoveNamedValues(m_extendedData); } }
        }
    }
