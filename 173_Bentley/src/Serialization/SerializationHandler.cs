using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Bentley.Collections;

namespace Bentley.Serialization
    {
    /// <summary>
    /// Writes and reads the objects of the types it accepts for DynamicXmlSerializer. Serialize
    /// writes one element that carries DynamicXmlSerializer.WriteTypeAttribute; Deserialize gets the
    /// reader on that element and consumes it. Handlers added to
    /// DynamicXmlSerializer.CustomSerializationHandlers are asked before the built-in one.
    /// </summary>
    public abstract class SerializationHandler
        {
        public abstract bool CanSerialize (object obj, IExtendedParameters parameters);
        public abstract bool CanDeserialize (Type type, IExtendedParameters parameters);
        public abstract void Serialize (XmlWriter writer, object obj, IExtendedParameters parameters);
        public abstract object Deserialize (XmlReader reader, Type type, IExtendedParameters parameters);
        }

    /// <summary>
    /// Handler that writes the object with a DataContractSerializer inside a DataContractObject
    /// element. Members without a data contract (and members declared as object) go through
    /// DynamicTypeSurrogate, so they are written by DynamicXmlSerializer with their own type.
    /// </summary>
    public abstract class DataContractSerializationHandler : SerializationHandler
        {
        const string XmlElementDataContractObject = "DataContractObject";

        public override bool CanDeserialize (Type type, IExtendedParameters parameters)
            {
            return type.IsSerializable || typeof (IXmlSerializable).IsAssignableFrom (type);
            }

        /// <summary>
        /// Reads the xsi:type names of values in members declared as object without a list of known
        /// types: a data contract type is looked up by its default contract name among the loaded
        /// assemblies, and any other name stands for a value the surrogate wrote through DynamicType.
        /// </summary>
        private class DynamicTypeResolver : DataContractResolver
            {
            const string DataContractNamespace = "http://schemas.datacontract.org/2004/07/";

            public override bool TryResolveType (Type type, Type declaredType, DataContractResolver knownTypeResolver, out XmlDictionaryString typeName, out XmlDictionaryString typeNamespace)
                {
                return knownTypeResolver.TryResolveType (type, declaredType, null, out typeName, out typeNamespace);
                }

            public override Type ResolveName (string typeName, string typeNamespace, Type declaredType, DataContractResolver knownTypeResolver)
                {
                Type type = knownTypeResolver.ResolveName (typeName, typeNamespace, declaredType, null);
                if (null == type && typeNamespace.StartsWith (DataContractNamespace, StringComparison.Ordinal))
                    {
                    string clrNamespace = typeNamespace.Substring (DataContractNamespace.Length);
                    string fullName = (clrNamespace.Length == 0 ? "" : clrNamespace + ".") + typeName.Replace ('.', '+');
                    foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies ())
                        {
                        type = assembly.GetType (fullName, false);
                        if (null != type && type.IsDefined (typeof (DataContractAttribute), false))
                            return type;
                        }
                    }
                return type ?? typeof (DynamicType);
                }
            }

        private static DataContractSerializer CreateSerializer (Type type)
            {
            // The root type itself is not surrogated, or it would be wrapped in DynamicType again.
            return new DataContractSerializer (type, new Type[] { typeof (DynamicType) }, int.MaxValue, false, false, new DynamicTypeSurrogate (type), new DynamicTypeResolver ());
            }

        public override void Serialize (XmlWriter writer, object obj, IExtendedParameters parameters)
            {
            writer.WriteStartElement (XmlElementDataContractObject);
            DynamicXmlSerializer.WriteTypeAttribute (writer, obj);
            using (new SerializationExtendedParametersContext (parameters))
                CreateSerializer (obj.GetType ()).WriteObject (writer, obj);
            writer.WriteEndElement ();
            }

        public override object Deserialize (XmlReader reader, Type type, IExtendedParameters parameters)
            {
            object obj;
            reader.ReadStartElement (XmlElementDataContractObject);
            reader.MoveToContent ();
            using (new SerializationExtendedParametersContext (parameters))
                obj = CreateSerializer (type).ReadObject (reader);
            reader.MoveToContent ();
            reader.ReadEndElement ();
            return obj;
            }
        }
    }
