using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Xml;
using Bentley.Collections;
using Bentley.Exceptions;

namespace Bentley.Serialization
    {
    /// <summary>
    /// Writes any object to XML together with its type, and reads it back without the caller knowing
    /// the type. An IXmlSerializableWithContext object writes its own element; any other object is
    /// written by the first serialization handler that accepts it. The element carries the partially
    /// qualified type name (type and assembly names without version) in its type attribute; old
    /// assembly and namespace names in that attribute can be mapped to current ones.
    /// </summary>
    public static class DynamicXmlSerializer
        {
        /// <summary>
        /// Name of the attribute that holds the partially qualified type name.
        /// </summary>
        public const string TypeAttributeName = "dynamicType";

        private static readonly Dictionary<string, string> s_assemblyConversions = new Dictionary<string, string> ();
        private static readonly Dictionary<string, string> s_namespaceConversions = new Dictionary<string, string> ();
        private static readonly SerializationHandler s_generalHandler = new GeneralSerializationHandler ();
        private static readonly List<SerializationHandler> s_customHandlers = new List<SerializationHandler> ();
        private static readonly List<ObjectSurrogate> s_objectSurrogates = new List<ObjectSurrogate> ();

        public static event EventHandler<BeforeSerializationEventArgs> BeforeSerializationEvent;
        public static event EventHandler<AfterSerializationEventArgs> AfterSerializationEvent;
        public static event EventHandler<BeforeDeserializationEventArgs> BeforeDeserializationEvent;
        public static event EventHandler<AfterDeserializationEventArgs> AfterDeserializationEvent;

        /// <summary>
        /// Handlers asked, in order, before the built-in data contract handler.
        /// </summary>
        public static List<SerializationHandler> CustomSerializationHandlers { get { return s_customHandlers; } }

        /// <summary>
        /// Surrogates that may replace each deserialized object (see SurrogateInstance).
        /// </summary>
        public static List<ObjectSurrogate> ObjectSurrogateList { get { return s_objectSurrogates; } }

        /// <summary>
        /// Reads types recorded under the assembly oldName from the assembly newName.
        /// </summary>
        public static void AddAssemblyConversion (string oldName, string newName)
            {
            lock (s_assemblyConversions)
                s_assemblyConversions[oldName] = newName;
            }

        /// <summary>
        /// Reads types recorded in the namespace oldNamespace (or below it) from newNamespace.
        /// </summary>
        public static void AddNamespaceConversion (string oldNamespace, string newNamespace)
            {
            lock (s_namespaceConversions)
                s_namespaceConversions[oldNamespace] = newNamespace;
            }

        #region Type names

        /// <summary>
        /// Returns the type name with the simple assembly name and no version, culture or key, also
        /// for generic arguments, e.g. "System.Collections.Generic.List`1[[System.String, mscorlib]], mscorlib".
        /// </summary>
        public static string GetPartiallyQualifiedTypeName (Type type)
            {
            if (null == type)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("type"));
            return GetTypeName (type) + ", " + type.Assembly.GetName ().Name;
            }

        private static string GetTypeName (Type type)
            {
            if (type.IsArray)
                return GetTypeName (type.GetElementType ()) + "[" + new string (',', type.GetArrayRank () - 1) + "]";
            if (!type.IsGenericType || type.IsGenericTypeDefinition)
                return type.FullName;

            StringBuilder name = new StringBuilder (type.GetGenericTypeDefinition ().FullName).Append ('[');
            Type[] arguments = type.GetGenericArguments ();
            for (int i = 0; i < arguments.Length; i++)
                name.Append (i == 0 ? "[" : ",[").Append (GetPartiallyQualifiedTypeName (arguments[i])).Append (']');
            return name.Append (']').ToString ();
            }

        private static Assembly ResolveAssembly (AssemblyName assemblyName)
            {
            string name = assemblyName.Name;
            lock (s_assemblyConversions)
                {
                string newName;
                if (s_assemblyConversions.TryGetValue (name, out newName))
                    name = newName;
                }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies ())
                {
                if (assembly.GetName ().Name == name)
                    return assembly;
                }
            try
                {
                return Assembly.Load (name);
                }
            catch (Exception)
                {
                return null;
                }
            }

        private static Type ResolveType (Assembly assembly, string typeName, bool ignoreCase)
            {
            lock (s_namespaceConversions)
                {
                foreach (KeyValuePair<string, string> conversion in s_namespaceConversions)
                    {
                    if (typeName.StartsWith (conversion.Key + ".", StringComparison.Ordinal))
                        {
                        typeName = conversion.Value + typeName.Substring (conversion.Key.Length);
                        break;
                        }
                    }
                }
            if (null != assembly)
                return assembly.GetType (typeName, false, ignoreCase);
            return Type.GetType (typeName, false, ignoreCase);
            }

        /// <summary>
        /// Resolves a partially qualified type name, applying the assembly and namespace conversions;
        /// returns null when the type cannot be found.
        /// </summary>
        private static Type GetType (string typeString)
            {
            try
                {
                return Type.GetType (typeString, ResolveAssembly, ResolveType, false);
                }
            catch (Exception)
                {
                return null;
                }
            }

        /// <summary>
        /// Writes the type attribute of obj on the element the writer has just started.
        /// </summary>
        public static void WriteTypeAttribute (XmlWriter writer, object obj)
            {
            if (null == writer)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("writer"));
            if (null == obj)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("obj"));
            writer.WriteAttributeString (TypeAttributeName, GetPartiallyQualifiedTypeName (obj.GetType ()));
            }

        #endregion

        #region Serialize

        public static void Serialize (XmlWriter writer, object obj)
            {
            Serialize (writer, null, obj);
            }

        /// <summary>
        /// Writes obj as one element; a null obj writes nothing.
        /// </summary>
        public static void Serialize (XmlWriter writer, IExtendedParameters parameters, object obj)
            {
            if (null == writer)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("writer"));
            if (null == obj)
                return;

            EventHandler<BeforeSerializationEventArgs> before = BeforeSerializationEvent;
            if (null != before)
                before (null, new BeforeSerializationEventArgs (obj, parameters));

            IXmlSerializableWithContext contextSerializable = obj as IXmlSerializableWithContext;
            if (null != contextSerializable)
                contextSerializable.WriteXml (writer, parameters);
            else
                {
                SerializationHandler handler = null;
                foreach (SerializationHandler candidate in CustomSerializationHandlers)
                    {
                    if (candidate.CanSerialize (obj, parameters))
                        {
                        handler = candidate;
                        break;
                        }
                    }
                if (null == handler && s_generalHandler.CanSerialize (obj, parameters))
                    handler = s_generalHandler;
                if (null == handler)
                    throw ThrowingPolicy.Apply (new ProgrammerException ("DynamicXmlSerializer cannot serialize objects of type " + obj.GetType ().FullName + "."));
                handler.Serialize (writer, obj, parameters);
                }

            EventHandler<AfterSerializationEventArgs> after = AfterSerializationEvent;
            if (null != after)
                after (null, new AfterSerializationEventArgs (obj, parameters));
            }

        #endregion

        #region Deserialize

        public static object Deserialize (XmlReader reader)
            {
            return Deserialize (reader, null);
            }

        /// <summary>
        /// Reads the object of the element the reader is on (or moves to) and leaves the reader after
        /// that element. When SecureSerialization is set in the parameters, only types marked with
        /// EnableDynamicXmlSerializationAttribute (and primitives and strings) are created.
        /// </summary>
        public static object Deserialize (XmlReader reader, IExtendedParameters parameters)
            {
            if (null == reader)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("reader"));
            // Listeners of BeforeDeserializationEvent may store values, so there is always a collection.
            if (null == parameters)
                parameters = ExtendedParameters.Create ();

            if (XmlNodeType.Element != reader.MoveToContent ())
                throw ThrowingPolicy.Apply (new XmlFormatError ("DynamicXmlSerializer expected an element.", reader));
            string typeString = reader.GetAttribute (TypeAttributeName);
            if (string.IsNullOrEmpty (typeString))
                throw ThrowingPolicy.Apply (new XmlFormatError ("The element has no " + TypeAttributeName + " attribute.", reader));
            Type type = GetType (typeString);
            if (null == type)
                throw ThrowingPolicy.Apply (new XmlFormatError ("The type '" + typeString + "' could not be found.", reader));
            if (SecureSerialization.IsSetAndTrue (parameters) && !type.IsPrimitive && typeof (string) != type &&
                !type.IsDefined (typeof (EnableDynamicXmlSerializationAttribute), true))
                throw ThrowingPolicy.Apply (new XmlFormatError ("The type '" + typeString + "' is not enabled for dynamic XML serialization.", reader));

            EventHandler<BeforeDeserializationEventArgs> before = BeforeDeserializationEvent;
            if (null != before)
                before (null, new BeforeDeserializationEventArgs (reader, typeString, type, parameters));

            object obj;
            if (typeof (IXmlSerializableWithContext).IsAssignableFrom (type))
                {
                IXmlSerializableWithContext contextSerializable = (IXmlSerializableWithContext) Activator.CreateInstance (type, true);
                contextSerializable.ReadXml (reader, parameters);
                obj = contextSerializable;
                }
            else
                {
                SerializationHandler handler = null;
                foreach (SerializationHandler candidate in CustomSerializationHandlers)
                    {
                    if (candidate.CanDeserialize (type, parameters))
                        {
                        handler = candidate;
                        break;
                        }
                    }
                if (null == handler && s_generalHandler.CanDeserialize (type, parameters))
                    handler = s_generalHandler;
                if (null == handler)
                    throw ThrowingPolicy.Apply (new XmlFormatError ("No serialization handler can read the type '" + typeString + "'.", reader));
                obj = handler.Deserialize (reader, type, parameters);
                }

            obj = SurrogateInstance (obj, type);

            EventHandler<AfterDeserializationEventArgs> after = AfterDeserializationEvent;
            if (null != after)
                after (null, new AfterDeserializationEventArgs (typeString, type, obj, parameters));
            return obj;
            }

        /// <summary>
        /// Passes a deserialized object through every surrogate of ObjectSurrogateList in turn, so a
        /// surrogate can replace it (for example with a live instance of the same identity).
        /// </summary>
        public static object SurrogateInstance (object obj, Type targetType)
            {
            if (null == obj)
                return null;
            foreach (ObjectSurrogate surrogate in ObjectSurrogateList)
                obj = surrogate.GetObject (obj, targetType);
            return obj;
            }

        #endregion
        }
    }
