using System;
using System.Xml;
using Bentley.Collections;
using Bentley.Serialization;

namespace Bentley.Geometry.Common
{
    /// <summary>
    /// Lets DynamicXmlSerializer write and read common geometry (CommonGeometryBinarySerializer
    /// relies on it): an IGeometry is written as a CommonGeometry element carrying the type
    /// attribute and holding the geometry's CG XML (CGToXml in the default namespace); reading
    /// hands the content to XmlToCG.
    /// </summary>
    public static class DynamicSerializer
    {
        const string ElementName = "CommonGeometry";
        static bool s_registered;

        /// <summary>
        /// Adds the geometry handler to DynamicXmlSerializer.CustomSerializationHandlers once; a
        /// null factory reads through Factory.DefaultFactory.
        /// </summary>
        public static void RegisterHandler (AbstractFactory factory)
        {
            if (s_registered)
                return;
            s_registered = true;
            DynamicXmlSerializer.CustomSerializationHandlers.Add (new GeometryHandler (factory));
        }

        class GeometryHandler : SerializationHandler
        {
            AbstractFactory mFactory;
            public GeometryHandler (AbstractFactory factory) { mFactory = factory; }

            public override bool CanSerialize (object obj, IExtendedParameters parameters) { return obj is IGeometry; }
            public override bool CanDeserialize (Type type, IExtendedParameters parameters) { return typeof (IGeometry).IsAssignableFrom (type); }

            public override void Serialize (XmlWriter writer, object obj, IExtendedParameters parameters)
            {
                writer.WriteStartElement (ElementName);
                DynamicXmlSerializer.WriteTypeAttribute (writer, obj);
                new CGToXml (writer, "__cgdefault").Serialize ((IGeometry)obj, parameters, writer);
                writer.WriteEndElement ();
            }

            /// <summary>
            /// Null for an empty element or content XmlToCG cannot read.
            /// </summary>
            public override object Deserialize (XmlReader reader, Type type, IExtendedParameters parameters)
            {
                if (reader.IsEmptyElement)
                {
                    reader.Read ();
                    return null;
                }
                reader.ReadStartElement ();
                IGeometry geometry = new XmlToCG (mFactory).Deserialize (type, reader, parameters);
                reader.MoveToContent ();
                reader.ReadEndElement ();
                return geometry;
            }
        }
    }
}
