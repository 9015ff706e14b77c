using System.Collections.Generic;

using Bentley.Serialization;

namespace Bentley.Geometry.Common
{
/// <summary>
/// Parsing callbacks
/// </summary>
internal delegate bool D_RecursiveDeserializer(XmlToCG xmlToCG, out IGeometry result);

/// <summary>
/// Dictionary of parser object constructors.
/// </summary>
internal class ParseDictionary : Dictionary<string, D_RecursiveDeserializer>
    {
    /// <summary>
    /// This class holds the element-name-to-parser map; entries are keyed by element name, and
    /// adding a name that is already present throws.
    /// </summary>
    public ParseDictionary () { }
    }
}
