using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using System.CodeDom;
using System.Reflection;
using System.Runtime.Serialization;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using Bentley.Collections;
using System.Xml;
using System.Xml.Serialization;


namespace Bentley.Serialization
    {
    /// <summary>
    /// Serializable type that serializes the object correctly using an IXmlSerializable
    /// </summary>
    public class DynamicType : IXmlSerializable
        {
        /// <summary>
        /// Stays null when an empty or content-less element is read, so InnerObject can be null
        /// after deserialization.
        /// </summary>
        private object m_wrappedInstance;

        public DynamicType () { }

        public DynamicType (object wrappedInstance)
            {
            m_wrappedInstance = wrappedInstance;
            }

        /// <summary>
        /// Accessor for the wrapled instance held be this class
        /// </summary>
        public object InnerObject
            {
            get
                {
                return m_wrappedInstance;
                }
            }

        #region Custom Serialization

        public System.Xml.Schema.XmlSchema GetSchema ()
            {
            return null;
            }

        public void ReadXml (XmlReader reader)
            {
            // First read the element wrapping the type.
            if (reader.IsEmptyElement)
                {
                // Skip consumes the empty element, which leaves the reader past this node as
                // IXmlSerializable readers must.
                reader.Skip ();
                return;
                }

            reader.ReadStartElement ();

            // Move to the wrapped object.
            reader.MoveToContent ();

            // If nothing returned then serlializer should return null.
            if (reader.NodeType == XmlNodeType.EndElement)
                {
                // Consumes the wrapper's end tag so the caller continues after this element, and
                // the wrapped instance stays null.
                reader.ReadEndElement ();
                reader.MoveToContent ();
                return;
                }

            // Uses the parameters on top of this thread's context stack. These are null when no
            // SerializationExtendedParametersContext is open on the thread.
            m_wrappedInstance = DynamicXmlSerializer.Deserialize (reader, SerializationExtendedParametersContext.ExtendedParameters);

            // Consumes the wrapper's end tag so the caller continues after this element.
            reader.MoveToContent ();
            reader.ReadEndElement ();
            }

        public void WriteXml (XmlWriter writer)
            {
            DynamicXmlSerializer.Serialize (writer, SerializationExtendedParametersContext.ExtendedParameters, m_wrappedInstance);
            }
        #endregion
        }

    /// <summary>
    /// Provides a holder for extended parameters so they can be shared with DynamicXmlSerializer
    /// during recursive operations.  This holder is threadsafe due to the threadstatic attribute or
    /// the managed storage variable.
    /// </summary>
    internal class SerializationExtendedParametersContext : IDisposable
        {
        /// <summary>
        /// ThreadStatic gives each thread its own stack. A field initializer would only run for the
        /// first thread, so the stack is created lazily in the constructor instead.
        /// </summary>
        [ThreadStatic]
        static Stack<IExtendedParameters> m_extendedParametersStack;

        /// <summary>
        /// Get the extended parameters stored
        /// </summary>
        public static IExtendedParameters ExtendedParameters
            {
            get
                {
                // Null on a thread that never opened a context or whose contexts have all been
                // disposed.
                if (null == m_extendedParametersStack || 0 == m_extendedParametersStack.Count)
                    return null;
                return m_extendedParametersStack.Peek ();
                }
            }

        /// <summary>
        /// Push extended parameters onto the stack
        /// </summary>
        /// <param name="extendedParameters"></param>
        public SerializationExtendedParametersContext (IExtendedParameters extendedParameters)
            {
            if (null == m_extendedParametersStack)
                m_extendedParametersStack = new Stack<IExtendedParameters> ();
            // Nested contexts stack up, and the innermost parameters are visible until its Dispose
            // pops them. Contexts should be disposed once each, innermost first, as using blocks
            // do.
            m_extendedParametersStack.Push (extendedParameters);
            }

        public void Dispose ()
            {
            Dispose (true);
            GC.SuppressFinalize (this);
            }

        /// <summary>
        /// Pop stack
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose (bool disposing)
            {
            if (disposing && null != m_extendedParametersStack)
                m_extendedParametersStack.Pop ();
            }
        }

    /// <summary>
    /// Data contract Surrogate for allowing deserialization of objects containing ExtendedParmaeters 
    /// properties.  This only includes non serialized parameters at the moment, however custom behaviors can
    /// be codded onto this structure in the future to enable bi directional datacontractserializer streams
    /// with dynamic content.
    /// </summary>
    public class DynamicTypeSurrogate : IDataContractSurrogate
        {
        /// <summary>
        /// Null when the parameterless constructor is used, so then only DynamicType itself is
        /// excluded.
        /// </summary>
        private Type m_ignoreType;

        public DynamicTypeSurrogate () { }

        /// <summary>
        /// Initialize this option with a certain type that shouldn't be DynamicTypes
        /// However it may be DynamicType descendants, so those types are ignored.
        /// </summary>
        /// <param name="ignoreType"></param>
        public DynamicTypeSurrogate (Type ignoreType)
            {
            m_ignoreType = ignoreType;
            }
 
        /// <summary>
        /// Sets this class as the default on all Operations in this contract description
        /// </summary>
        /// <param name="contractDescription"></param>
        public static void SetSurrogateOnAllOperations (ContractDescription contractDescription)
            {
            // A single surrogate instance is shared by every operation and has no ignore type.
            // Assigning it replaces any surrogate already set on each behavior.
            DynamicTypeSurrogate surrogate = new DynamicTypeSurrogate ();
            foreach (OperationDescription operation in contractDescription.Operations)
                {
                DataContractSerializerOperationBehavior behavior = operation.Behaviors.Find<DataContractSerializerOperationBehavior>() as DataContractSerializerOperationBehavior;
                behavior.DataContractSurrogate = surrogate;
                }
            }

        #region IDataContractSurrogate Members

        public object GetCustomDataToExport (System.Type clrType, System.Type dataContractType)
            {
            return null;
            }

        public object GetCustomDataToExport (System.Reflection.MemberInfo memberInfo, System.Type dataContractType)
            {
            return null;
            }

        /// <summary>
        /// Surrogate all classes that contain parameters that contain properties marked
        /// neard 'SerializeExtendedData' and all classes renamed to be data contracts that don't have
        /// deserialiation constructors.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private bool RequiresDynamicTypeSurrogate (System.Type type)
            {
            // Don't recursively go back onto the self or types that should bypass to their
            // proper serializers.
            if (typeof (DynamicType) == type || type == m_ignoreType)
                return false;

            // Route anything that is an extendable that supports SerializeExtendableData
            if ((typeof (IExtendable).IsAssignableFrom (type) && type.IsDefined (typeof(SerializeExtendedDataAttribute), true)))
                {
                return true;
                }

            // Anything else that doesn't have a data contract which can't be serialized properly should
            // be surrogated.
            if (!type.IsDefined (typeof (DataContractAttribute), true))
                return true;

            return false;
            }

        public System.Type GetDataContractType (System.Type type)
            {
            // The serializer then treats the member as DynamicType and writes it through its
            // IXmlSerializable methods.
            if (RequiresDynamicTypeSurrogate (type))
                return typeof (DynamicType);
            return type;
            }

        public object GetDeserializedObject (object obj, System.Type targetType)
            {
            // Unwraps DynamicType. Any other object goes to SurrogateInstance unchanged.
            DynamicType dynamicType = obj as DynamicType;
            if (null != dynamicType)
                obj = dynamicType.InnerObject;

            return DynamicXmlSerializer.SurrogateInstance (obj, targetType);
            }

        public void GetKnownCustomDataTypes (System.Collections.ObjectModel.Collection<System.Type> customDataTypes)
            {
            }

        public object GetObjectToSerialize (object obj, System.Type targetType)
            {
            // Members declared as Object are also wrapped, because their declared type carries no
            // contract. The plain type comparisons are tested before the attribute checks.
            if (typeof (DynamicType) == targetType ||
                typeof (Object) == targetType ||
                RequiresDynamicTypeSurrogate (targetType))
                {
                return new DynamicType (obj);
                }
            return obj;
            }

        public Type GetReferencedTypeOnImport (string typeName, string typeNamespace, object customData)
            {
            return null;
            }

        public CodeTypeDeclaration ProcessImportedType (CodeTypeDeclaration typeDeclaration, CodeCompileUnit compileUnit)
            {
            return typeDeclaration;
            }

        #endregion
        }
    }
