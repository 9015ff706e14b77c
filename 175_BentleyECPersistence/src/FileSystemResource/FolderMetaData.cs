/*
 * Holds a folder's record for the file-system resource: name, typed key, provider id and a bag of
 * extended values reached through IExtendable, with each property a plain get/set over its own
 * field.
 */
using Bentley.Collections;
using Bentley.ECSystem;

namespace Bentley.EC.Persistence.FileSystemResource
{
    public class FolderMetaData : IExtendable
    {
        private string m_folderName;
        private ECTypedKey m_key;
        private string m_providerId;
        private OptimizedDictionary<object> m_extendedData;

        public FolderMetaData()
        {
        }

        public string FolderName
        {
            get { return m_folderName; }
            set { m_folderName = value; }
        }

        public ECTypedKey Key
        {
            get { return m_key; }
            set { m_key = value; }
        }

        public string ProviderId
        {
            get { return m_providerId; }
            set { m_providerId = value; }
        }

        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
        {
            // The field is passed by ref so the helper can store a dictionary into it, whereas
            // ExtendedData passes it by value and cannot replace it.
            get { return OptimizedDictionary<object>.GetToAddAndSetNamedValues(ref m_extendedData); }
        }

        public IReadAndRemoveNamedValues<object> ExtendedData
        {
            get { return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues(m_extendedData); }
        }
    }
}
