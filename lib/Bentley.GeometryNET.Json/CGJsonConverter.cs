using System.IO;
using System.Text;
using System.Xml;
using Bentley.Geometry.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Bentley.GeometryNET.Json
    {
    /// <summary>
    /// Writes common geometry into JSON and reads it back. A geometry is carried as a JSON string holding its
    /// common-geometry XML, so everything the XML serializer knows round-trips through JSON.
    /// </summary>
    public static class CGJsonConverter
        {
        /// <summary>
        /// Writes the geometry as one JSON value (null for no geometry).
        /// </summary>
        public static void CGToJWriter (JsonWriter writer, IGeometry geometry)
            {
            if (null == geometry)
                {
                writer.WriteNull ();
                return;
                }

            StringBuilder xml = new StringBuilder ();
            using (XmlWriter xmlWriter = XmlWriter.Create (xml, new XmlWriterSettings { OmitXmlDeclaration = true }))
                new CGToXml ().Serialize (geometry, xmlWriter);
            writer.WriteValue (xml.ToString ());
            }

        /// <summary>
        /// Reads a geometry written by <see cref="CGToJWriter"/>, building it with factory (the default factory when null).
        /// Returns null for a token that holds no geometry.
        /// </summary>
        public static IGeometry JTokenToCG (JToken token, AbstractFactory factory)
            {
            if (null == token || JTokenType.String != token.Type || string.IsNullOrEmpty ((string) token))
                return null;

            using (XmlReader reader = XmlReader.Create (new StringReader ((string) token)))
                {
                reader.MoveToContent ();
                return new XmlToCG (factory).Deserialize (reader);
                }
            }
        }
    }
