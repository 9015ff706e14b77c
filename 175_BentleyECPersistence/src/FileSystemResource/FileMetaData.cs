/*
 * Holds one file's record for the file-system resource: typed key, provider id, file name,
 * synchronization time, checksum and hash name, plus a bag of extended values reached through
 * IExtendable. Each property is a plain get/set over its own field, and only the constructor sets
 * a starting value.
 */
using System;
using Bentley.Collections;
using Bentley.ECSystem;

namespace Bentley.EC.Persistence.FileSystemResource
{
    public class FileMetaData : IExtendable
    {
        private ECTypedKey m_key;
        private string m_providerId;
        private string m_phsyicalFileName;
        private DateTime m_lastUpdateTimeAtSynchronization;
        private string m_checksum;
        private string m_hashName;
        private OptimizedDictionary<object> m_extendedData;

        public FileMetaData()
        {
            // The timestamp starts one day past DateTime.MinValue instead of at the default.
            m_lastUpdateTimeAtSynchronization = m_lastUpdateTimeAtSynchronization.AddDays(1);
        }

        public ECTypedKey Key
        {
            get { return m_key; }
            set { m_key = value; }
        }

        public string PluginID
        {
            get { return m_providerId; }
            set { m_providerId = value; }
        }

        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
        {
            // The field is passed by ref so the helper can store a dictionary into it, while
            // ExtendedData passes it by value and cannot replace it.
            get { return OptimizedDictionary<object>.GetToAddAndSetNamedValues(ref m_extendedData); }
        }

        public IReadAndRemoveNamedValues<object> ExtendedData
        {
            get { return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues(m_extendedData); }
        }

        public string FileName
        {
            get { return m_phsyicalFileName; }
            set { m_phsyicalFileName = value; }
        }

        public DateTime LastUpdateTimeAtSynchronization
        {
            get { return m_lastUpdateTimeAtSynchronization; }
            set { m_lastUpdateTimeAtSynchronization = value; }
        }

        public string Checksum
        {
            get { return m_checksum; }
            set { m_checksum = value; }
        }

        public string HashName
        {
            get { return m_hashName; }
            set { m_hashName = value; }
        }
    }
}
