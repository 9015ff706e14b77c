/*
 * Data contracts for indexer settings. A configuration holds a connection string, a location, a
 * version number and an array of directory map entries. Each entry pairs a local directory with a
 * UNC name and a recursion flag. Both types implement IExtensibleDataObject, so when
 * DataContractSerializer reads members these classes don't declare, it keeps them in ExtensionData
 * and writes them back out.
 */
using System;
using System.Runtime.Serialization;

namespace Bentley.DgnIndexer
    {
    [DataContract]
    public class DirectoryMapEntry : IExtensibleDataObject
        {
        /// <summary>
        /// Filled by the serializer with undeclared members from the incoming data, so that
        /// re-serializing keeps them.
        /// </summary>
        private ExtensionDataObject m_extensionDataObject;

        private string m_localDirectory;
        [DataMember]
        public string LocalDirectory
            {
            get { return this.m_localDirectory; }
            set { this.m_localDirectory = value; }
            }

        private string m_uncName;
        [DataMember]
        public string UncName
            {
            get { return this.m_uncName; }
            set { this.m_uncName = value; }
            }

        private bool m_isRecursive;
        [DataMember]
        public bool IsRecursive
            {
            get { return this.m_isRecursive; }
            set { this.m_isRecursive = value; }
            }

        public ExtensionDataObject ExtensionData
            {
            get
                {
                return this.m_extensionDataObject;
                }
            set
                {
                this.m_extensionDataObject = value;
                }
            }
        }

    [DataContract]
    public class DgnIndexerConfig : IExtensibleDataObject
        {
        private ExtensionDataObject m_extensionDataObject;

        private string m_connectionString;
        [DataMember]
        public string ConnectionString
            {
            get { return this.m_connectionString; }
            set { this.m_connectionString = value; }
            }

        private int m_version;
        /// <summary>
        /// Private, yet marked DataMember, so the serializer reads and writes it while other code
        /// cannot reach it.
        /// </summary>
        [DataMember]
        private int Version
            {
            get { return this.m_version; }
            set { this.m_version = value; }
            }

        private DirectoryMapEntry[] m_directoryMap;
        /// <summary>
        /// Private like Version: the array travels through serialization but has no public
        /// accessor.
        /// </summary>
        [DataMember]
        private DirectoryMapEntry[] DirectoryMap
            {
            get { return this.m_directoryMap; }
            set { this.m_directoryMap = value; }
            }

        private string m_location;
        [DataMember]
        public string Location
            {
            get { return this.m_location; }
            set { this.m_location = value; }
            }

        /// <summary>
        /// Explicit interface implementation, so ExtensionData is reachable only through an
        /// IExtensibleDataObject reference, unlike the public property on DirectoryMapEntry.
        /// </summary>
        ExtensionDataObject IExtensibleDataObject.ExtensionData
            {
            get
                {
                return this.m_extensionDataObject;
                }
            set
                {
                this.m_extensionDataObject = value;
                }
            }
        }
    }
