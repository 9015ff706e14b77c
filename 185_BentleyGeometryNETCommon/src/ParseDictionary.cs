using System;
using System.Collections.Generic;

namespace Bentley.GeometryNET.Common
    {
    // Nested in XmlToCG: the XmlReaderToCG reader has its own ParseDictionary in this namespace.
    public partial class XmlToCG {
    /// <summary>
    /// Dictionary for the CG XML parsing.
    /// Just overrides the key type with a string and the value with a delegate to another class.
    /// Keys are compared case-insensitively.
    /// </summary>
    internal class ParseDictionary : Dictionary<string, D_RecursiveDeserializer>
        {
        /// <summary>
        /// OrdinalIgnoreCase makes "Point" and "POINT" the same key, so adding names that differ
        /// only in case throws a duplicate-key error.
        /// </summary>
        internal ParseDictionary () : base (StringComparer.OrdinalIgnoreCase)
            {
            }
        }
    }
    }
