using System.Linq;
using System.Xml;


namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Signature for a function that can deserialize an object from an XmlReader.
    /// </summary>
    public delegate object D_DeserializeFromXmlReader (XmlReader reader);
    }
