using System.Linq;

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Signature for member function to be invoked from the parser during parsing of xml.
    /// </summary>
    internal delegate bool D_RecursiveDeserializeFromXmlReader (XmlReaderToCG xmlToCG, out IGeometry result);
    }
