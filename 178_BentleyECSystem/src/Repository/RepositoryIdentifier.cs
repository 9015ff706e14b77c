/*
 * Identifies a repository by a plugin id and a location, both required and non-null, plus an
 * optional display label, description and image moniker. The Name on each DataMember defines the
 * serialized form, so changing the C# field name keeps that form and changing a Name value changes
 * it. Extended data is not a data member, so it is not serialized; it is attached only through the
 * six-argument constructor or through ExtendedDataValueSetter.
 */
using System;
using System.Runtime.Serialization;

using Bentley.Collections;
using Bentley.Exceptions;

namespace Bentley.ECSystem.Repository
    {
    #region RepositoryIdentifier Class

    [DataContractAttribute]
    public class RepositoryIdentifier : IExtendable
        {
        [DataMember (Name = "PluginID")] private string m_pluginID;


        [DataMember (Name = "Location")] private string m_location;

        /// <summary>
        /// With EmitDefaultValue false these members are left out when null, so after
        /// deserialization any that were never set are null again.
        /// </summary>
        [DataMember (Name = "DisplayLabel", EmitDefaultValue = false)] private string m_displayLabel;

        [DataMember (Name = "Description", EmitDefaultValue = false)] private string m_description;


        [DataMember (Name = "ImageMoniker", EmitDefaultValue = false)] private string m_imageMoniker;

        private OptimizedDictionary<object>        m_extendedData;

        /// <summary>
        /// Null checks run in the chained five-argument constructor before extendedData is stored,
        /// so a null plugin id or location throws first; extendedData itself may be null.
        /// </summary>
        public RepositoryIdentifier (string pluginID, string location, string displayLabel, string description, string imageMoniker,
                                     OptimizedDictionary<object> extendedData) : this (pluginID, location, displayLabel, description, imageMoniker)
            {
            m_extendedData = extendedData;
            }

        /// <exception cref="UserFriendlyException">thrown if pluginID or location are null</exception>
        public RepositoryIdentifier (string pluginID, string location, string displayLabel, string description, string imageMoniker)
            {
            if (pluginID == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("pluginID"));

            if (location == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("location"));

            m_pluginID = pluginID;
            m_location = location;
            m_displayLabel = displayLabel;
            m_description = description;
            m_imageMoniker = imageMoniker;
            }

        public string ECPluginID
            {
            get
                {
                return m_pluginID;
                }
            }

        public string Location
            {
            get
                {
                return m_location;
                }
            }

        /// <summary>
        /// Gets localized name of the repository correlated with the Location.
        /// </summary>
        public string DisplayLabel
            {
            get
                {
                // Only null falls back to the location: with no label and location Repo1 the label
                // is Repo1, while an empty-string label is returned as it is.
                if (m_displayLabel != null)
                    return m_displayLabel;

                return Location;
                }
            }

        public string Description
            {
            get
                {
                return m_description;
                }
            }

        public string ImageMoniker
            {
            get
                {
                return m_imageMoniker;
                }
            }

        /// <summary>
        /// Tool to allow extended data to be included with a session & as such, anyone can interact
        /// with the current instance based on a "need to know" basis
        /// </summary>
        public IAddAndSetNamedValues<Object> ExtendedDataValueSetter
            {
            [System.Diagnostics.DebuggerStepThrough]
            get
                {
                // The field is passed by ref so the helper can assign it, which the ExtendedData
                // getter below does not allow.
                return OptimizedDictionary<object>.GetToAddAndSetNamedValues (ref m_extendedData);
                }
            }

        /// <summary>
        /// Tool to allow extended data to be read from the repository connection.
        /// </summary>
        public IReadAndRemoveNamedValues<Object> ExtendedData
            {
            [System.Diagnostics.DebuggerStepThrough]
            get
                {
                // Passed by value, so reading never replaces m_extendedData; when no extended data
                // was ever attached, the helper receives null.
                return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues (m_extendedData);
                }
            }
        }

    #endregion
    }
