using System;
using System.Collections.Generic;

using Bentley;
using Bentley.Ustn;
using Bentley.ECObjects.Schema;

using ECClass = Bentley.ECObjects.Schema.ECClass;
using ElementReference = Bentley.IElementRef;

namespace Bentley.ECXAttributes
{
    /// <summary>
    /// Arguments that will be passed in from the callback function from the MDL code.  
    /// </summary>
    internal unsafe struct ScanFileForInstanceCallbackArg
    {
        /// <summary>
        /// Full schema name that the file scan for instances works against.
        /// </summary>
        public string schemaFullName;
        /// <summary>
        /// Carried to the native callback along with the other scan settings.
        /// </summary>
        public bool reportOnly;
        /// <summary>
        /// Running int total of scanned elements, kept across callbacks for the same scan.
        /// </summary>
        public int totalElementScaned;
        /// <summary>
        /// Raw native pointer. The struct is unsafe, so it may only be used inside unsafe code
        /// while the model ref is valid.
        /// </summary>
        public DgnModelRef* modelRef;
        /// <summary>
        /// Both dictionaries map a string key to an int and live for the whole scan.
        /// </summary>
        public Dictionary<string, int> processedClasses;
        public Dictionary<string, int> extSchemaClasses;
    }
}

/// <summary>
/// Arguments that will be passed in from the callback function from the MDL code.  
/// </summary>
internal unsafe struct ScanFileForSchemaCallbackArg
{
    /// <summary>
    /// Schema name
    /// </summary>
    public string m_schemaName;
    /// <summary>
    /// Major version
    /// </summary>
    public int m_major;
    /// <summary>
    /// Minor version
    /// </summary>
    public int m_minor;
    /// <summary>
    /// How match is done
    /// </summary>
    public SchemaMatchType m_matchType;

    /// <summary>
    /// Found Element
    /// </summary>
    public ElementReference* m_foundElement;
}

/// <summary>
/// Hide Schema callback argument
/// </summary>
internal unsafe struct RemoveCallbackArg
{
    /// <summary>
    /// Schema
    /// </summary>
    public IECSchema m_schema;
    /// <summary>
    /// Class
    /// </summary>
    public ECClass m_class;
    /// <summary>
    /// Index
    /// </summary>
    public int m_index;
    /// <summary>
    /// Where Query string
    /// </summary>
    public String m_where;
    /// <summary>
    /// If is removed
    /// </summary>
    public Boolean m_removed;
}
