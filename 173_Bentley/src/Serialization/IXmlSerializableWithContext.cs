using System.Xml;
using Bentley.Collections;

namespace Bentley.Serialization
    {
    /// <summary>
    /// An object that writes and reads its own XML element, with extended parameters passed along.
    /// WriteXml writes one element carrying DynamicXmlSerializer.WriteTypeAttribute, so that
    /// DynamicXmlSerializer.Deserialize can create the object (parameterless constructor) and hand the
    /// reader, positioned on that element, to ReadXml, which consumes the whole element.
    /// </summary>
    public interface IXmlSerializableWithContext
        {
        void WriteXml (XmlWriter writer, IExtendedParameters parameters);
        void ReadXml (XmlReader reader, IExtendedParameters parameters);
        }
    }
