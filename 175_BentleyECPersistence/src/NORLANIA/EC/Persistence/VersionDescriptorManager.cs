using System;

using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;

namespace NORLANIA.EC.Persistence
    {
    // We have some spare singleton accessor code for VersionDescriptor for backwards compatibility.
    public class VersionDescriptorAccessor : Bentley.Collections.NamedValueAccessor
            <VersionDescriptor, VersionDescriptor>
        { }

    /// <summary>
    /// Provides IDescribedByVersion its Description/Descriptor.
    /// </summary>
    [Serializable]
    public class VersionDescriptor
        {
        // Backing Store for Properties.
        private string m_versionString;
        /// <summary>
        /// The version number is kept as a string, so no numeric format or ordering is enforced
        /// here.
        /// </summary>
        private string m_versionNumber;
        /// <summary>
        /// This is stored as given. Nothing here checks that it matches an existing instance.
        /// </summary>
        private string m_parentInstanceId;

        /// <summary>
        /// Initializes a new instance of the <see cref="VersionDescriptor"/> class.
        /// </summary>
        public VersionDescriptor()
            {
            }

        /// <summary>
        /// Gets or sets the version string property.
        /// </summary>
        /// <value>The version string.</value>
        public string VersionString
            {
            get
                {
                return m_versionString;
                }
            set
                {
                m_versionString = value;
                }
            }

        /// <summary>
        /// Gets or sets the version number property.
        /// </summary>
        /// <value>The version number.</value>
        public string VersionNumber
            {
            get
                {
                return m_versionNumber;
                }
            set
                {
                m_versionNumber = value;
                }
            }

        /// <summary>
        /// Gets or sets the identifier for the parent instance.
        /// </summary>
        /// <value>A string representing an Instance ID.</value>
        public string ParentInstanceId
            {
            get
                {
                return m_parentInstanceId;
                }
            set
                {
                m_parentInstanceId = value;
                }
            }
        }
    }
