using Bentley.Exceptions;
using Bentley.ECObjects.Schema;

namespace Bentley.ECXAttributes
    {
// Argument passed to the callback used to scan a file to determine whether it contains a specific schema.
    internal struct ScanFileForSchemaCallbackArg
        {
        public string m_schemaName;
        public int m_major;
        public int m_minor;
        public SchemaMatchType m_matchType;
        /// <summary>
        /// Unmanaged pointer, so the struct is usable only in unsafe code; it holds the element
        /// where the schema was found.
        /// </summary>
        public unsafe IElementRef* m_foundElement;
        };
    }
