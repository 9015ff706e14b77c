/*
 * Data contract that reports indexer status through one member, a queue length. Like the config
 * types, it keeps unknown serialized members in ExtensionData so that round trips don't drop them.
 */
using System.Runtime.Serialization;

namespace Bentley.DgnIndexer
    {
    [DataContract]
    public class DgnIndexerStatus : IExtensibleDataObject
        {
        private ExtensionDataObject m_extensionDataObject;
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

        private int m_queueLength;
        [DataMember]
        public int QueueLength
            {
            get { return this.m_queueLength; }
            set { this.m_queueLength = value; }
            }
        }
    }
