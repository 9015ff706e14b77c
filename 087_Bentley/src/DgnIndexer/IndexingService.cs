/*
 * Defines the WCF data contracts for the indexer's configuration and status, and the service class
 * that returns the configuration. DirectoryMapEntry describes one directory: a local path, a UNC
 * name and a recursion flag. DgnIndexerConfig bundles a connection string, a location, a version,
 * an array of those entries and a list of extensions, while DgnIndexerStatus carries a queue
 * length. DgnIndexingService.GetConfig asks DgnIndexWindowsService.GetShareConfig for the
 * configuration on first use and then returns the cached instance on later calls.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Bentley.DgnIndexer {
    /// <summary>
    /// Defines the config fields.
    /// </summary>
    [DataContract]
    public class DirectoryMapEntry : IExtensibleDataObject {

        /// <summary>
        /// Holds any members received that this contract does not declare, so they are written back
        /// out when the object is serialized again.
        /// </summary>
        private ExtensionDataObject m_extensionDataObject;
        private string   m_localDirectory;
        private string   m_uncName;
        private bool     m_isRecursive;
        /// <summary>
        /// Data members are declared on the properties, so the serialized names are LocalDirectory,
        /// UncName and IsRecursive rather than the field names.
        /// </summary>
        [DataMember]
        public virtual string LocalDirectory {
            get { return m_localDirectory; }
            set { m_localDirectory = value; }
        }

        [DataMember]
        public virtual string UncName {
            get { return m_uncName; }
            set { m_uncName = value; }
        }

        [DataMember]
        public virtual bool IsRecursive {
            get { return m_isRecursive; }
            set { m_isRecursive = value; }
        }

        #region IExtensibleDataObject Members

        public virtual ExtensionDataObject ExtensionData {
            get { return m_extensionDataObject; }
            set { m_extensionDataObject = value; }
        }

        #endregion
    }

    /// <summary>
    /// Defines the config fields.
    /// </summary>
    [DataContract]
    public class DgnIndexerConfig : IExtensibleDataObject {

        private ExtensionDataObject m_extensionDataObject;
        private string  m_connectionString;
        private int     m_version;
        private DirectoryMapEntry []m_directoryMap;
        private string  m_location;
        private string  []m_extensionList;

        [DataMember]
        public virtual string ConnectionString {
            get { return m_connectionString; }
            set { m_connectionString = value; }
        }


        [DataMember]
        public virtual string Location {
            get { return m_location; }
            set { m_location = value; }
        }

        [DataMember]
        public virtual int Version {
            get { return m_version; }
            set { m_version = value; }
        }

        #region IExtensibleDataObject Members

        public virtual ExtensionDataObject ExtensionData {
            get { return m_extensionDataObject; }
            set { m_extensionDataObject = value; }
        }

        #endregion
        [DataMember]
        public virtual DirectoryMapEntry[] DirectoryMap {
            get { return m_directoryMap; }
            set { m_directoryMap = value; }
        }

        [DataMember]
        public virtual string[] ExtensionList {
            get { return m_extensionList; }
            set { m_extensionList = value; }
        }
    }

    /// <summary>
    /// Defines the status fields.
    /// </summary>
    [DataContract]
    public class DgnIndexerStatus : IExtensibleDataObject {

        private ExtensionDataObject m_extensionDataObject;
        private int m_queueLength;
        private int m_indexSize;

        #region IExtensibleDataObject Members

        public virtual ExtensionDataObject ExtensionData {
            get { return m_extensionDataObject; }
            set { m_extensionDataObject = value; }
        }

        #endregion
        /// <summary>
        /// QueueLength is the only member of this contract marked for serialization.
        /// </summary>
        [DataMember]
        public virtual int QueueLength {
            get { return m_queueLength; }
            set { m_queueLength = value; }
        }
    }

    public partial class DgnIndexingService : IDgnIndexHarvestQueryService {
        /// <summary>
        /// Stays null until a lookup succeeds, so only a successful result is cached.
        /// </summary>
        private DgnIndexerConfig m_config;

        /// <summary>
        /// Constructor.
        /// </summary>
        public DgnIndexingService() {
            m_config = null;
        }

        /// <summary>
        /// Get the config TFS#22042.
        /// </summary>
        /// <returns>Null if the config cannot be obtained from the indexing
        /// service.</returns>

        public virtual DgnIndexerConfig GetConfig() {
            // We're a server, lets cache the config so we don't have
            // to do KA lookups every time.
            DgnIndexerConfig config = m_config;
            // The field is read once into a local, so the null check and the returned value use
            // the same reference.
            if (null != config) {
                return config;
            }

            // If not, call a shared function to get the config and cache it.
            DgnIndexerConfig    sharedConfig = null;
            // When the shared lookup fails, null is returned and nothing is cached, so the next
            // call tries the lookup again.
            if (!DgnIndexWindowsService.GetShareConfig (ref sharedConfig)) {
                return null;
            }

            m_config = sharedConfig;
            return sharedConfig;
        }
    }
}
