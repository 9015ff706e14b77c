using System;
using System.Linq;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Bentley.ECObjects.Json
    {
    /// <summary>
    /// Arguments for the event fired after any object is serialized as part of the whole yearning process
    /// </summary>
    public sealed class JsonInstanceSerializedEventArgs : EventArgs
        {
        private readonly IECInstance m_instance;
        private readonly JsonWriter m_jsonWriter;

        internal JsonInstanceSerializedEventArgs (IECInstance instance, JsonWriter writer)
            {
            m_instance = instance;
            m_jsonWriter = writer;
            }

        /// <summary>
        /// Gets the IECInstance that we're serializing.
        /// </summary>
        public IECInstance Instance
            {
            get { return m_instance; }
            }

        /// <summary>
        /// Gets the JsonWriter associated with the currently serializing of the IECInstance.
        /// </summary>
        public JsonWriter JsonWriter
            {
            get { return m_jsonWriter; }
            }
        }


    /// <summary>
    /// Arguments for the event fired when an IECInstance is deserialized from a JSON object source.
    /// </summary>
    public sealed class JsonInstanceDeserializedEventArgs : EventArgs
        {
        private readonly IECInstance m_Instance;
        private readonly JObject m_jsonObject;

        internal JsonInstanceDeserializedEventArgs (IECInstance instance, JObject jsonObject)
            {
            m_Instance = instance;
            m_jsonObject = jsonObject;
            }

        /// <summary>
        /// Gets the IECInstance that we're deserializing.
        /// </summary>
        public IECInstance Instance
            {
            get { return m_Instance; }
            }

        /// <summary>
        /// Gets the JObject that was used as a source for deserializing the IECInstance.
        /// </summary>
        public JObject JsonObject
            {
            get { return m_jsonObject; }
            }
        }

    /// <summary>
    /// Arguments for event fired when we're trying to locate a class that we need to read a JObject that represents a single or multiple IECInstance.
    /// </summary>
    /// <remarks>
    /// <para>The JsonObjectDeserializer will optionally add property JObject that contains a $namespace and $schema property. These properties are not stored in
    /// the JObject as a ECSchema will typically know the namespace prefix and schema name from its source.</para>
    /// 
    /// <para>As such, the JsonObjectSerializer will always output the $namespace and $schema information for the root object associated with a serialization,
    /// but from there they will be optional depending on if the serialized instance is of the the same ECClass/ECSchema as the ECInstance or the
    /// instance was a newly created class and not consistent with the original ECSchema that describes its definition.</para>
    /// </remarks>
    public sealed class ResolvingClassEventArgs : EventArgs
        {
        private readonly string m_schemaName;
        private readonly string m_className;
        private readonly bool m_isRoot;
        private readonly bool m_isRelationshipClass;
        private readonly bool m_isForwardDirection;

        private IECClass m_result;

        /// <summary>
        /// IsForwardDirection only matters when isRelationshipClass is true.
        /// </summary>
        internal ResolvingClassEventArgs (string schemaName, string className, bool isRoot, bool isRelationshipClass, bool isForwardDirection)
            {
            m_schemaName = schemaName;
            m_className = className;
            m_isRoot = isRoot;
            m_isRelationshipClass = isRelationshipClass;
            m_isForwardDirection = isForwardDirection;
            }

        /// <summary>
        /// Gets the namespace of the schema that the JObject is defined within.
        /// </summary>
        /// <remarks>
        /// This is typically the expected schema name of the ECClass that is expected to be read. If the ECClass happens to be dynamically created, you may
        /// wish to create a ECClass that references a custom ECSchema associated with dynamically created classes.
        /// </remarks>
        public string SchemaName
            {
            get { return m_schemaName; }
            }

        /// <summary>
        /// Gets the name of the ECClass that we expect to read.
        /// </summary>
        /// <remarks>
        /// In most cases, this will be the same as the "$className", however the event handler may wish to locate a child class. i.e.
        /// Subclass might be the expected class name, however if there's a "Subclass1" that is derived from Subclass, this event handler
        /// might prefer to return Subclass1 instead.
        /// </remarks>
        public string ClassName
            {
            get { return m_className; }
            }

        /// <summary>
        /// Gets whether the specified ECClass is associated with the root of the yearned object stack.
        /// </summary>
        public bool IsRoot
            {
            get { return m_isRoot; }
            }

        /// <summary>
        /// Gets whether the class is a relationship class.
        /// </summary>
        /// <remarks>
        /// Please ensure that you inspect this property as a true value can impact the type of class objects
        /// you are expected to return.
        /// </remarks>
        public bool IsRelationshipClass
            {
            get { return m_isRelationshipClass; }
            }

        /// <summary>
        /// Gets whether we are currently stepping in a forward direction from source to target or from target to source for the relationship instance.
        /// </summary>
        public bool IsForwardDirection
            {
            get { return m_isForwardDirection; }
            }

        /// <summary>
        /// Gets or sets the resolved ClassDefinition for the requested class name associated with the class definition.
        /// </summary>
        /// <remarks>
        /// Derived ECClasses are expected which allows this event handler to define new class derivations with instances
        /// whose properties are a superset of the ECSchema defined class definition.
        /// </remarks>
        public IECClass Result
            {
            get { return m_result; }
            set { m_result = value; }
            }
        }
    }
