/*
 * Converts EC instances to and from Json.NET JSON objects, together with their property values and
 * the relationship instances attached to them. Each object uses the keys instanceId, schemaName,
 * className, properties and relationshipInstances. Reading resolves each class through FindClass,
 * which tries ResolvingClass handlers, then DefaultSchema, then a schema lookup. It then creates
 * the instance, fills its properties recursively in ApplyPropertyValues and builds each related
 * instance and its relationship in ReadRelationshipInstance. Writing walks the same shape
 * depth-first and shares one list of written relationship instances, so a relationship reached
 * from both ends is emitted once. Events let callers resolve classes and read or append extra JSON
 * for each instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Bentley.Exceptions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.GeometryNET.Json;
using Bentley.Geometry.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Bentley.ECObjects.Json
    {
    /// <summary>
    /// Allows <see cref="IECInstance"/> objects to be serialized to and deserialized from JSON.
    /// </summary>
    public class ECInstanceJsonConverter : JsonConverter
        {
        #region Constants

        /// <summary>
        /// Key names of the JSON shape. Reading looks them up ignoring case, so "ClassName" also
        /// matches, while writing emits these exact spellings.
        /// </summary>
        private const string INSTANCEID = "instanceId";
        private const string CLASS = "className";
        private const string SCHEMA = "schemaName";
        private const string PROPERTIES = "properties";
        private const string RELATIONSHIP_INSTANCES = "relationshipInstances";
        private const string RELATED_INSTANCE = "relatedInstance";
        private const string DIRECTION = "direction";
        /// <summary>
        /// Values of the direction key. "forward" means the instance holding the relationship is
        /// its source, and "backward" means it is its target.
        /// </summary>
        private const string DIRECTION_FORWARD = "forward";
        private const string DIRECTION_BACKWARD = "backward";

        #endregion

        #region Data members

        /// <summary>
        /// Used by FindClass when a JSON object has no schemaName, or has one equal to this
        /// schema's name ignoring case.
        /// </summary>
        private IECSchema m_defaultSchema;
        /// <summary>
        /// Passed to the schema lookup in FindClass; when it is null, the converter itself is
        /// passed instead.
        /// </summary>
        private Object m_schemaContext;
        /// <summary>
        /// May stay null until the GeometryFactory getter first reads it and fills in the default
        /// factory.
        /// </summary>
        private AbstractFactory m_geometryFactory;

        #endregion

        #region Properties

        /// <summary>
        /// The default ECSchema that will be searched when resolving an ECClass name without a specificied ECSchema name.
        /// </summary>
        public IECSchema DefaultSchema
            {
            get
                {
                return m_defaultSchema;
                }

            set
                {
                m_defaultSchema = value;
                }
            }

        /// <summary>
        /// The SchemaContext to use when locating ECSchemaReferences.
        /// </summary>
        public Object SchemaContext
            {
            get
                {
                return m_schemaContext;
                }

            set
                {
                m_schemaContext = value;
                }
            }

        /// <summary>
        /// Use this flag when the source JSON has properties that do not belong to the ECClass being decerialized.
        /// </summary>
        public bool SkipUnknownProperties { get; set; }

        /// <summary>
        /// The factory used to create geometry read from JSON. If none is set, the default factory is used.
        /// </summary>
        public AbstractFactory GeometryFactory
            {
            get
                {
                // A null field, whether never set or set to null later, is replaced by
                // Factory.DefaultFactory on the next read.
                if (null == m_geometryFactory)
                    {
                    m_geometryFactory = Factory.DefaultFactory;
                    }

                return m_geometryFactory;
                }

            set
                {
                m_geometryFactory = value;
                }
            }

        #endregion

        #region Events

        /// <summary>
        /// Triggered after a single instance has been serialized. Use the <see cref="JsonInstanceSerializedEventArgs"/> to
        /// append additional data to the serialized JSON.
        /// </summary>
        public event EventHandler<JsonInstanceSerializedEventArgs> InstanceSerialized;

        /// <summary>
        /// Triggered after a single instance has been deserialized, and successfully added to its parent. If no parent is
        /// found for the instance, this event will not be raised. Use the <see cref="JsonInstanceDeserializedEventArgs"/> to
        /// read additional data from the serialized JSON.
        /// </summary>
        public event EventHandler<JsonInstanceDeserializedEventArgs> InstanceDeserialized;

        /// <summary>
        /// Triggered when the deserializer needs to find an ECClass by name and schema name to use during deserialization.
        /// </summary>
        public event EventHandler<ResolvingClassEventArgs> ResolvingClass;

        /// <summary>
        /// Events must be raised from a protected or virtual method.
        /// </summary>
        protected virtual void OnInstanceSerialized(IECInstance instance, JsonWriter writer)
            {
            // Called while the instance's JSON object is still open (before WriteEndObject in both
            // writers), so handlers can write extra properties into it.
            if (null != InstanceSerialized)
                {
                InstanceSerialized(this, new JsonInstanceSerializedEventArgs(instance, writer));
                }
            }

        /// <summary>
        /// Events must be raised from a protected or virtual method.
        /// </summary>
        protected virtual void OnInstanceDeserialized(IECInstance instance, JObject jsonObject)
            {
            // Called once an object is fully built. For a nested graph the related instance is
            // reported first, then its relationship, and both before the root that holds them.
            if (null != InstanceDeserialized)
                {
                InstanceDeserialized(this, new JsonInstanceDeserializedEventArgs(instance, jsonObject));
                }
            }

        /// <summary>
        /// events must be raised from a protected or virtual method.
        /// </summary>
        protected virtual IECClass OnResolvingClass(String schemaName, String className, Boolean isRoot, Boolean isRelationshipClass, Boolean isForwardDirection)
            {
            // With no subscribers, FindClass falls back to its own lookup.
            if (null == ResolvingClass)
                {
                return null;
                }

            // All subscribers share this one args object, so the Result left after the last
            // handler has run is what FindClass receives. A non-null result replaces the default
            // lookup entirely.
            ResolvingClassEventArgs e = new ResolvingClassEventArgs(schemaName, className, isRoot, isRelationshipClass, isForwardDirection);
            ResolvingClass(this, e);
            return e.Result;
            }
        #endregion

        #region Constructors

        /// <summary>
        /// Allows <see cref="IECInstance"/> objects to be serialized to and deserialized from JSON.
        /// </summary>
        /// <param name="geometryFactory">Choose the type of geometry that will be serialized/deserialized. If null, = use 3D geometry.</param>
        /// <param name="defaultSchema">The default ECSchema that will be returned when resolving an ECClass name without a specified schema name.</param>
        /// <param name="schemaContext">The schemaContext to use when locating ECSchemaReferences.</param>
        public
        ECInstanceJsonConverter
        (
        AbstractFactory geometryFactory = null,
        IECSchema defaultSchema = null,
        Object schemaContext = null
        )
            {
            // Stored as given; a null geometry factory is resolved later by the GeometryFactory
            // getter.
            m_geometryFactory = geometryFactory;
            m_defaultSchema = defaultSchema;
            m_schemaContext = schemaContext;
            }
        #endregion

        #region JsonConverter Overrides

        public override bool CanConvert(Type objectType)
            {
            // True for IECInstance itself and for any type that implements it.
            return typeof(IECInstance).IsAssignableFrom(objectType);
            }

        public override Object ReadJson(JsonReader reader, Type objectType, Object existingValue, JsonSerializer serializer)
            {
            ArgumentChecker.ThrowIfNull(reader, "reader");
            if (false == CanConvert(objectType))
                {
                throw ThrowingPolicy.Apply(new ArgumentException("The ECInstanceJsonConverter can only convert into type IECInstance."));
                }

            // existingValue and serializer are not used. The whole token is loaded, and a token
            // that is not a JSON object fails the cast below and is reported by the catch.
            try
                {
                JToken jToken = JToken.Load(reader);
                JObject jObject = (JObject) jToken;
                return ReadInstance(jObject, true);
                }
            catch (System.Exception ex)
                {
                // UserFriendlyException and ECObjectsException pass through unchanged. Any other
                // failure, such as an InvalidCastException from a wrongly shaped token or a
                // Json.NET read error, is rethrown as InvalidInputException with the original
                // message and exception.
                if (ex is UserFriendlyException || ex is ECObjectsException)
                    {
                    throw;
                    }

                throw ThrowingPolicy.Apply(new InvalidInputException(ex.Message, ex));
                }
            }

        /// <summary>
        /// Public, and also used for nested objects: ReadRelationshipInstance calls it with isRoot
        /// false for each related instance, so a JSON graph of any depth is rebuilt recursively.
        /// Unlike ReadJson it does not wrap exceptions. A null object yields null.
        /// </summary>
        public IECInstance ReadInstance(JObject instanceObject, bool isRoot)
            {
            if (null == instanceObject)
                {
                return null;
                }

            // Missing keys give null strings. A null or empty className makes FindClass return
            // null unless a ResolvingClass handler supplies a class, and that ends in
            // ClassNotFound.
            String className = (String) instanceObject.GetValue(CLASS, StringComparison.OrdinalIgnoreCase);
            String schemaName = (String) instanceObject.GetValue(SCHEMA, StringComparison.OrdinalIgnoreCase);
            IECClass ecClass = FindClass(schemaName, className, isRoot, false, false);
            if (null == ecClass)
                {
                throw ThrowingPolicy.Apply(new ECObjectsException.ClassNotFound(className, schemaName));
                }

            String instanceId = (String) instanceObject.GetValue(INSTANCEID, StringComparison.OrdinalIgnoreCase);
            JObject propertiesObject = (JObject) instanceObject.GetValue(PROPERTIES, StringComparison.OrdinalIgnoreCase);

            IECInstance result = ecClass.CreateInstance();
            // An absent or empty instanceId keeps whatever id CreateInstance assigned.
            if (false == String.IsNullOrEmpty(instanceId))
            {
                result.InstanceId = instanceId;
            }

            // A missing properties key is allowed: ApplyPropertyValues returns at once and the
            // instance keeps its created values.
            ApplyPropertyValues(result, propertiesObject);

            // Each entry in this array must be a JSON object; any other token fails the cast in
            // the foreach.
            JArray relationshipInstancesArray = (JArray) instanceObject.GetValue(RELATIONSHIP_INSTANCES, StringComparison.OrdinalIgnoreCase);
            if (null != relationshipInstancesArray)
                {
                foreach (JObject item in relationshipInstancesArray)
                    {
                    ReadRelationshipInstance(item, result);
                    }
                }

            OnInstanceDeserialized(result, instanceObject);
            return result;
            }

        public override void WriteJson(JsonWriter writer, Object value, JsonSerializer serializer)
            {
            // A null value casts to null and is written as JSON null. A value that is not an
            // IECInstance fails this cast before the try, so it is not wrapped in
            // InvalidInputException.
            IECInstance instance = (IECInstance)value;

            try
                {
                WriteInstance(writer, instance);
                }
            catch (System.Exception ex)
                {
                if (ex is UserFriendlyException || ex is ECObjectsException)
                    {
                    throw;
                    }

                throw ThrowingPolicy.Apply(new InvalidInputException(ex.Message, ex));
                }
            }

        public void WriteInstance(JsonWriter writer, IECInstance instance)
            {
            ArgumentChecker.ThrowIfNull(writer, "writer");

            if (null == instance)
                {
                writer.WriteNull();
                return;
                }

            // Each top-level call starts a fresh list, so the duplicate check on relationship
            // instances covers one written graph, not successive calls.
            WriteInstance(writer, instance, new List<IECInstance>());
            }
        #endregion

        #region Non-PublicApi
        private static void ValidateRelatedClassSupport(IECClass relatedClass, IECRelationshipClass relationshipClass, RelationshipEndpoint endpoint)
            {
            // ECClassHelper.IsClassSupported decides whether the class may sit at this end of the
            // relationship; the error names the class, the endpoint and the relationship.
            if (!ECClassHelper.IsClassSupported(relatedClass, relationshipClass, endpoint))
                {
                throw ThrowingPolicy.Apply(new InvalidInputException(
                    String.Format(CultureInfo.CurrentCulture, LocalizableStrings.Json_RelationshipDirectionNotSupported,
                        relatedClass.Name, endpoint, relationshipClass.Name)
                    ));
                }
            }

        /// <summary>
        /// Fills a container (an instance, a relationship instance or a struct value) from one JSON
        /// object, key by key, recursing into structs and struct arrays. A null object does
        /// nothing. Keys are trimmed and matched to properties ignoring case. With
        /// SkipUnknownProperties set, blank or unmatched keys are skipped; otherwise they throw.
        /// </summary>
        private void ApplyPropertyValues(IECNamedValueContainer container, JObject containerJson)
            {
            if (null == containerJson)
                {
                return;
                }

            IECClass containerClass = container.ClassDefinition;
            foreach (KeyValuePair<String, JToken> propertyEntry in containerJson)
                {
                String propertyName = propertyEntry.Key;

                // Blank keys such as "" or "  " name no property at all.
                if (string.IsNullOrWhiteSpace(propertyName))
                    {
                    if (!SkipUnknownProperties)
                        {
                        throw ThrowingPolicy.Apply(new InvalidInputException
                            (string.Format(CultureInfo.CurrentCulture, LocalizableStrings.Json_EmptyPropertyName, container.ClassDefinition.Name)));
                        }
                    continue;
                    }

                // Trimming lets a key " Length " match the property Length.
                propertyName = propertyName.Trim();

                JToken propertyValueJson = propertyEntry.Value;

                IECProperty ecProperty = FindPropertyInvariant(containerClass, propertyName);
                if (ecProperty == null)
                    {
                    if (SkipUnknownProperties)
                        {
                        continue;
                        }

                    throw ThrowingPolicy.Apply(new ECObjectsException.PropertyNotFound(containerClass, propertyName));
                    }

                // The property's declared name is used here, not the JSON spelling, so a key
                // "length" has already been resolved to Length by FindPropertyInvariant.
                IECPropertyValue propertyValue = container.FindPropertyValue(ecProperty.Name, true, true, true);

                // An explicit JSON null clears the value instead of leaving it untouched.
                if (propertyValueJson == null || propertyValueJson.Type == JTokenType.Null)
                    {
                    propertyValue.SetToNull();
                    continue;
                    }

                try
                    {
                    if (propertyValue.IsPrimitive)
                        {
                        IECPrimitiveType primitiveType = (IECPrimitiveType) propertyValue.Type;
                        ApplyPrimitivePropertyValue(propertyValueJson, propertyValue, primitiveType);
                        continue;
                        }

                    // Struct values must be JSON objects and their members go back through this
                    // method. A conversion failure inside a struct is first caught by the nested
                    // call, so the message names the member.
                    if (propertyValue.IsStruct)
                        {
                        VerifyJTokenType(propertyValueJson, propertyValue.Property, JTokenType.Object);
                        ApplyPropertyValues((IECStructValue) propertyValue.ContainedValues, (JObject) propertyValueJson);
                        continue;
                        }

                    // A value that is neither primitive, struct nor array cannot be filled from
                    // JSON.
                    if (!propertyValue.IsArray)
                        {
                        throw new InvalidInputException(
                            string.Format(CultureInfo.CurrentCulture, LocalizableStrings.Json_UnknownPropertyValue, propertyName)
                            );
                        }

                    IECArrayValue arrayValue        = (IECArrayValue) propertyValue.ContainedValues;
                    IECArrayType  arrayType         = (IECArrayType)  arrayValue.Property.Type;

                    VerifyJTokenType(propertyValueJson, propertyValue.Property, JTokenType.Array);
                    JArray          arrayValueJson  = (JArray)        propertyValueJson;

                    // The element type decides the path: primitive elements reuse the scalar
                    // conversion, and any other element type is handled as a struct class.
                    IECPrimitiveType primitiveArrayMemberType = arrayType.ElementType as IECPrimitiveType;
                    // Primitive array
                    if (null != primitiveArrayMemberType)
                        {
                        ApplyPrimitiveArrayPropertyValue(arrayValueJson, arrayValue, primitiveArrayMemberType);
                        continue;
                        }

                    // Struct array
                    IECClass structArrayMemberType = arrayType.ElementType as IECClass;
                    ApplyStructArrayPropertyValue(arrayValueJson, (IECStructArrayValue)propertyValue, structArrayMemberType);
                    }
                catch (FormatException ex)
                    {
                    throw new InvalidInputException(
                        String.Format(CultureInfo.CurrentCulture, LocalizableStrings.Json_NumberFormatError, propertyName, ex.Message)
                        , ex);
                    }
                catch (OverflowException ex)
                    {
                    throw new InvalidInputException(
                        String.Format(CultureInfo.CurrentCulture, LocalizableStrings.Json_OverflowError, propertyName, ex.Message)
                        , ex);
                    }
                }
            }

        private void ApplyPrimitiveArrayPropertyValue(JArray arrayValueJson, IECArrayValue arrayContainer, IECPrimitiveType primitiveArrayMemberType)
            {
            // One element is appended per JSON item, so positions are kept: [1, null, 3] gives
            // three elements with the middle one null.
            foreach (JToken item in arrayValueJson)
                {
                IECPropertyValue arrayElementValue = arrayContainer.Add();
                if (null == item || item.Type == JTokenType.Null)
                    {
                    arrayElementValue.SetToNull();
                    continue;
                    }
                ApplyPrimitivePropertyValue(item, arrayElementValue, primitiveArrayMemberType);
                }
            }

        /// <summary>
        /// Dispatches on the EC primitive type. Each branch first checks the token type with
        /// VerifyJTokenType, then converts through Json.NET's explicit JToken casts. A primitive
        /// type matched by no branch leaves the value unchanged.
        /// </summary>
        private void ApplyPrimitivePropertyValue(JToken propertyValueJson, IECPropertyValue propertyValue, IECPrimitiveType primitiveType)
            {
            if (primitiveType == ECObjects.StringType)
                {
                // Only a JSON string is accepted; a number such as 5 is rejected rather than
                // converted.
                VerifyJTokenType(propertyValueJson, propertyValue.Property, JTokenType.String);
                propertyValue.StringValue = (String)propertyValueJson;
                return;
                }

            if (primitiveType == ECObjects.BooleanType)
                {
                // Only true and false tokens are accepted; the string "true" is rejected.
                VerifyJTokenType(propertyValueJson, propertyValue.Property, JTokenType.Boolean);
                propertyValue.NativeValue = (Boolean)propertyValueJson;
                return;
                }

            if (primitiveType == ECObjects.DoubleType)
                {
                // Integer tokens are accepted too, so 5 is stored as 5.0.
                VerifyJTokenType(propertyValueJson, propertyValue.Property, JTokenType.Float, JTokenType.Integer);
                propertyValue.DoubleValue = (Double)propertyValueJson;
                return;
                }

            if (primitiveType == ECObjects.IntegerType)
                {
                // Integer tokens only, so 2.5 is rejected. Values outside the Int32 range throw
                // OverflowException in the cast.
                VerifyJTokenType(propertyValueJson, propertyValue.Property, JTokenType.Integer);
                propertyValue.IntValue = (Int32)propertyValueJson;
                return;
                }

            if (primitiveType == ECObjects.LongType)
                {
                // Accepts integer or string tokens, matching WritePropertyValue, which writes
                // longs as strings; "42" and 42 both store 42.
                VerifyJTokenType(propertyValueJson, propertyValue.Property, JTokenType.Integer, JTokenType.String);
                propertyValue.NativeValue = (Int64)propertyValueJson;
                return;
                }

            if (primitiveType == ECObjects.BinaryType)
                {
                // Accepts either a bytes token or a Base64 string, which is decoded here.
                VerifyJTokenType(propertyValueJson, propertyValue.Property, JTokenType.Bytes, JTokenType.String);
                if (propertyValueJson.Type == JTokenType.String)
                    {
                    propertyValue.NativeValue = Convert.FromBase64String((String)propertyValueJson);
                    return;
                    }

                propertyValue.NativeValue = (Byte[])propertyValueJson;
                return;
                }

            if (primitiveType == ECObjects.DateTimeType)
                {
                // Strings and the other listed token kinds are parsed by the DateTime cast. Local
                // times are converted to UTC, while UTC and unspecified kinds are kept, as on
                // output. The value object must be an ECDateTimeValue for the assignment below.
                VerifyJTokenType(propertyValueJson, propertyValue.Property, JTokenType.Date, JTokenType.String, JTokenType.Comment, JTokenType.Raw);

                DateTime propertyValueTime = (DateTime)propertyValueJson;
                if (propertyValueTime.Kind == DateTimeKind.Local)
                    {
                    propertyValueTime = propertyValueTime.ToUniversalTime();
                    }

                ((ECDateTimeValue)propertyValue).DateTimeValue = propertyValueTime;
                return;
                }

            // The token goes to CGJsonConverter with GeometryFactory, with no token type check
            // here. A null result clears the property instead of failing.
            if (ECTypeHelper.IsCommonGeometry(primitiveType))
                {
                IGeometry geom = CGJsonConverter.JTokenToCG(propertyValueJson, GeometryFactory);
                if (null != geom)
                    {
                    propertyValue.NativeValue = geom;
                    return;
                    }

                propertyValue.SetToNull();
                return;
                }

            if (primitiveType == ECObjects.PointType)
                {
                // Expects an object whose keys are x, y or z in any case. Missing coordinates
                // default to 0, so {"x":1} gives (1, 0, 0), and any other key throws.
                VerifyJTokenType(propertyValueJson, propertyValue.Property, JTokenType.Object);
                JObject point = (JObject)propertyValueJson;
                Double x = 0, y = 0, z = 0;
                foreach (JProperty jProp in point.Properties())
                    {
                    if (String.Equals(jProp.Name, "x", StringComparison.OrdinalIgnoreCase))
                        x = (Double)jProp.Value;
                    else if (String.Equals(jProp.Name, "y", StringComparison.OrdinalIgnoreCase))
                        y = (Double)jProp.Value;
                    else if (String.Equals(jProp.Name, "z", StringComparison.OrdinalIgnoreCase))
                        z = (Double)jProp.Value;
                    else
                        throw ThrowingPolicy.Apply(new InvalidInputException(String.Format(CultureInfo.CurrentCulture, LocalizableStrings.Json_ReadPoint_InvalidProperty, jProp.Name)));
                    }
                propertyValue.NativeValue = new Bentley.Geometry.DPoint3d(x, y, z);
                return;
                }

            if (primitiveType == ECObjects.Point2dType)
                {
                // Same rules with x and y only, so a "z" key is rejected.
                VerifyJTokenType(propertyValueJson, propertyValue.Property, JTokenType.Object);
                JObject point = (JObject)propertyValueJson;
                Double x = 0, y = 0;
                foreach (JProperty jProp in point.Properties())
                    {
                    if (String.Equals(jProp.Name, "x", StringComparison.OrdinalIgnoreCase))
                        x = (Double)jProp.Value;
                    else if (String.Equals(jProp.Name, "y", StringComparison.OrdinalIgnoreCase))
                        y = (Double)jProp.Value;
                    else
                        throw ThrowingPolicy.Apply(new InvalidInputException(String.Format(CultureInfo.CurrentCulture, LocalizableStrings.Json_ReadPoint_InvalidProperty, jProp.Name)));
                    }
                propertyValue.NativeValue = new Bentley.Geometry.DPoint2d(x, y);
                }
            }

        /// <summary>
        /// Passes when the token's type is one of the allowed types. Otherwise the error names the
        /// actual type, the property and the allowed list joined with commas, e.g. "Integer,
        /// String".
        /// </summary>
        private static void VerifyJTokenType(JToken propertyValueJson, IECProperty property, params JTokenType[] allowedTokenTypes)
            {
            if (allowedTokenTypes.Any(allowedTokenType => allowedTokenType == propertyValueJson.Type))
                {
                return;
                }

            String types = String.Join(", ", allowedTokenTypes);
            throw ThrowingPolicy.Apply(new InvalidInputException(
                String.Format(CultureInfo.CurrentCulture, LocalizableStrings.Json_ValidateJTokenType_InvalidType,
                    propertyValueJson.Type, property.Name, types)
                ));
            }

        /// <summary>
        /// Each JSON item appends one struct of the member class. Null items become null structs in
        /// their position; other items must be objects and are filled by ApplyPropertyValues.
        /// </summary>
        private void ApplyStructArrayPropertyValue(JArray jArray, IECStructArrayValue propertyValue, IECClass arrayMemberType)
            {
            foreach (JToken item in jArray)
                {
                IECStructValue structArrayBooze = propertyValue.Add(arrayMemberType);

                if (null == item || item.Type == JTokenType.Null)
                    {
                    structArrayBooze.SetToNull();
                    continue;
                    }

                JObject itemObject = (JObject)item;
                ApplyPropertyValues(structArrayBooze, itemObject);
                }
            }

        /// <summary>
        /// Tries the class indexer for an exact match first, then takes the first property whose
        /// name matches ignoring case. A class with both "Name" and "NAME" answers "name" with
        /// whichever comes first in enumeration. Blank names never get here because
        /// ApplyPropertyValues handles them first.
        /// </summary>
        private static IECProperty FindPropertyInvariant(IECClass ecClass, String propertyName)
            {
            ArgumentChecker.ThrowIfNull(ecClass, "ecClass");
            ArgumentChecker.ThrowIfNullOrEmpty(propertyName, "propertyName");

            IECProperty ecProperty = ecClass[propertyName];
            if (null != ecProperty)
                return ecProperty;

            ecProperty = ecClass.FirstOrDefault(property => String.Equals(property.Name, propertyName, StringComparison.OrdinalIgnoreCase));
            return ecProperty;
            }

        /// <summary>
        /// Builds one relationship between parent and the instance under relatedInstance. The steps
        /// are: parse the direction, resolve and check the relationship class, read the related
        /// instance (recursively, with its own relationships), orient source and target, validate
        /// both ends, create the relationship, then apply its id and properties and raise the
        /// event.
        /// </summary>
        private void ReadRelationshipInstance(JObject instanceObject, IECInstance parent)
            {
            if (null == instanceObject)
                {
                return;
                }

            String className = (String) instanceObject.GetValue(CLASS, StringComparison.OrdinalIgnoreCase);
            String schemaName = (String) instanceObject.GetValue(SCHEMA, StringComparison.OrdinalIgnoreCase);
            String directionText = (String) instanceObject.GetValue(DIRECTION, StringComparison.OrdinalIgnoreCase);
            // Direction is required; only "forward" or "backward", ignoring case, are accepted.
            if (String.IsNullOrWhiteSpace(directionText))
                {
                throw ThrowingPolicy.Apply(new InvalidInputException(
                    String.Format(CultureInfo.CurrentCulture, LocalizableStrings.Json_RelationshipMissingDirection, className)
                    ));
                }

            Boolean isForwardDirection;
            if (String.Equals(DIRECTION_FORWARD, directionText, StringComparison.OrdinalIgnoreCase))
                {
                isForwardDirection = true;
                }
            else if (String.Equals(DIRECTION_BACKWARD, directionText, StringComparison.OrdinalIgnoreCase))
                {
                isForwardDirection = false;
                }
            else
                {
                throw ThrowingPolicy.Apply(new InvalidInputException(
                    String.Format(CultureInfo.CurrentCulture, LocalizableStrings.Json_InvalidRelationshipDirection, directionText)
                    ));
                }

            // isRelationshipClass and the direction are passed so a ResolvingClass handler can
            // pick a class knowing this context.
            IECClass relClass = FindClass(schemaName, className, false, true, isForwardDirection);
            if (null == relClass)
                {
                throw ThrowingPolicy.Apply(new ECObjectsException.ClassNotFound(className, schemaName));
                }

            // A class that resolves but is not a relationship class is rejected, not used.
            IECRelationshipClass relationshipClass = relClass as IECRelationshipClass;
            if (null == relationshipClass)
                {
                throw ThrowingPolicy.Apply(new InvalidInputException(String.Format(CultureInfo.CurrentCulture, LocalizableStrings.Json_ClassNotRelationshipClass, relClass.Name)));
                }

            String instanceId = (String) instanceObject.GetValue(INSTANCEID, StringComparison.OrdinalIgnoreCase);
            JObject propertiesObject = (JObject) instanceObject.GetValue(PROPERTIES, StringComparison.OrdinalIgnoreCase);

            JObject relatedInstanceObject = (JObject) instanceObject.GetValue(RELATED_INSTANCE, StringComparison.OrdinalIgnoreCase);
            // isRoot false marks a nested object for FindClass. A missing relatedInstance key
            // gives null and the error below.
            IECInstance relatedInstance = ReadInstance(relatedInstanceObject, false);
            if (null == relatedInstance)
                {
                throw ThrowingPolicy.Apply(new InvalidInputException(
                    String.Format(CultureInfo.CurrentCulture, LocalizableStrings.Json_RelatedInstanceMissing, relClass.Name)
                    ));
                }

            IECInstance source = parent;
            IECInstance target = relatedInstance;
            // Forward keeps parent as source and the related instance as target; backward swaps
            // them. WriteRelationshipInstance emits direction by the same rule, so a written graph
            // reads back with the same ends.
            if (false == isForwardDirection)
                {
                source = target;
                target = parent;
                }

            ValidateRelatedClassSupport(source.ClassDefinition, relationshipClass, RelationshipEndpoint.Source);
            ValidateRelatedClassSupport(target.ClassDefinition, relationshipClass, RelationshipEndpoint.Target);

            IECRelationshipInstance relationshipInstance = relationshipClass.CreateRelationship(source, target);
            if (false == String.IsNullOrEmpty(instanceId))
                {
                relationshipInstance.InstanceId = instanceId;
                }

            // A missing properties key leaves the relationship with its created values.
            ApplyPropertyValues(relationshipInstance, propertiesObject);
            OnInstanceDeserialized(relationshipInstance, instanceObject);
            }

        private void WriteInstance(JsonWriter writer, IECInstance instance, ICollection<IECInstance> writtenRelationshipInstances)
            {
            // Writes one instance object: the common keys, then properties, then any relationships
            // not yet written (recursing into related instances), then the serialized event while
            // the object is still open.
            writer.WriteStartObject();

            // Instance Id, Schema, Class
            WriteCommonProperties (writer, instance);

            // InstanceProperties
            WriteInstanceProperties(writer, instance);

            // RelationshipInstances
            WriteRelationshipInstances(writer, instance, writtenRelationshipInstances);

            OnInstanceSerialized(instance, writer);

            // End of Instance
            writer.WriteEndObject();
            }

        private static void WriteInstanceProperties(JsonWriter writer, IECInstance instance)
            {
            // Each property value the instance enumerates is written under its property name, null
            // ones as JSON null. The properties object is written even when it is empty.
            writer.WritePropertyName(PROPERTIES);
            writer.WriteStartObject();

            foreach (IECPropertyValue propertyValue in instance)
                {
                writer.WritePropertyName(propertyValue.Property.Name);
                WritePropertyValue(writer, propertyValue);
                }

            writer.WriteEndObject();
            }

        private static void WritePropertyValue(JsonWriter writer, IECPropertyValue propertyValue)
            {
            // Chooses the JSON form by the kind of value, checked in this order: null, struct,
            // array, geometry, long, date-time, 2D point, 3D point, and finally a plain JValue of
            // the native value.
            if (propertyValue.IsNull)
                {
                writer.WriteNull();
                return;
                }

            IECStructValue structValue = propertyValue as IECStructValue;
            if (null != structValue)
                {
                // Structs become nested objects keyed by member names and read back through the
                // struct branch of ApplyPropertyValues.
                writer.WriteStartObject();
                foreach (IECPropertyValue item in structValue)
                    {
                    writer.WritePropertyName(item.Property.Name);
                    WritePropertyValue(writer, item);
                    }
                writer.WriteEndObject();
                return;
                }

            IECArrayValue arrayValue = propertyValue as IECArrayValue;
            if (null != arrayValue)
                {
                // Array elements keep their order; null elements are written as null by the
                // recursive call.
                writer.WriteStartArray();
                foreach (IECPropertyValue item in arrayValue)
                    {
                    WritePropertyValue(writer, item);
                    }
                writer.WriteEndArray();
                return;
                }

            IECGeometryValue geometryValue = propertyValue as IECGeometryValue;
            if (null != geometryValue)
                {
                CGJsonConverter.CGToJWriter(writer, geometryValue.GeometryValue);
                return;
                }

            ECLongValue longValue = propertyValue as ECLongValue;
            if (null != longValue)
                {
                // Longs are written as invariant-culture strings, e.g. 9007199254740993 becomes
                // "9007199254740993". The reader's long branch accepts strings, so the value reads
                // back unchanged.
                Int64 value = longValue.LongValue;
                writer.WriteValue(value.ToString(CultureInfo.InvariantCulture));
                return;
                }

            ECDateTimeValue dateTimeValue = propertyValue as ECDateTimeValue;
            if (null != dateTimeValue)
                {
                DateTime value = dateTimeValue.DateTimeValue;
                // Local times are converted to UTC before writing, as the reader does. The date's
                // text format is left to the writer's settings.
                if (DateTimeKind.Local == value.Kind)
                    {
                    value = value.ToUniversalTime();
                    }

                writer.WriteValue(value);
                return;
                }

            ECDPoint2dValue tempDPoint2dVal = propertyValue as ECDPoint2dValue;
            if (null != tempDPoint2dVal)
                {
                Bentley.Geometry.DPoint2d dPoint2d = tempDPoint2dVal.DPoint2dValue;
                // Points use lowercase x, y (and z) keys, the only keys
                // ApplyPrimitivePropertyValue accepts for points.
                writer.WriteStartObject();
                writer.WritePropertyName("x");
                writer.WriteValue(dPoint2d.X);
                writer.WritePropertyName("y");
                writer.WriteValue(dPoint2d.Y);
                writer.WriteEndObject();
                return;
                }

            ECDPoint3dValue tempDPoint3dVal = propertyValue as ECDPoint3dValue;
              if (null != tempDPoint3dVal)
                {
                Bentley.Geometry.DPoint3d dPoint3d = tempDPoint3dVal.DPoint3dValue;
                writer.WriteStartObject();
                writer.WritePropertyName("x");
                writer.WriteValue(dPoint3d.X);
                writer.WritePropertyName("y");
                writer.WriteValue(dPoint3d.Y);
                writer.WritePropertyName("z");
                writer.WriteValue(dPoint3d.Z);
                writer.WriteEndObject();
                return;
                }

            try
                {
                JValue jValue = new JValue(propertyValue.NativeValue);
                jValue.WriteTo(writer);
                }
            catch (ArgumentException)   // Can't convert the value of this NativeValue to JToken; therefore just write "undefined"
                {
                writer.WriteUndefined();
                }
            }

        private void WriteRelationshipInstances(JsonWriter writer, IECInstance instance, ICollection<IECInstance> writtenRelationshipInstances)
            {
            // Writes the relationshipInstances array only when the instance has relationships not
            // yet written; otherwise the key is left out. Example: if A is linked to B by R,
            // writing A lists R and nests B under it. If B also reports R, R is filtered out here
            // and B gets no relationshipInstances key.
            IEnumerable<IECRelationshipInstance> allRelationshipInstances = instance.GetRelationshipInstances();
            if (null == allRelationshipInstances)
                return;

            // Only write IECRelationshipInstances that have not already been written (end up with duplicate objects in both directions).
            IECRelationshipInstance[] uniqueRelInstances = allRelationshipInstances.Where(relInst => !writtenRelationshipInstances.Contains(relInst)).ToArray();
            if (0 == uniqueRelInstances.Count())
                return;

            writer.WritePropertyName(RELATIONSHIP_INSTANCES);
            writer.WriteStartArray();

            // The filter ran before this loop, so a relationship written during an earlier
            // iteration's recursion can still be in the array. WriteRelationshipInstance checks
            // the list again and skips it.
            foreach (IECRelationshipInstance relationshipInstance in uniqueRelInstances)
                {
                WriteRelationshipInstance(writer, relationshipInstance, instance, writtenRelationshipInstances);
                }

            writer.WriteEndArray();
            }

        private void WriteRelationshipInstance(JsonWriter writer, IECRelationshipInstance relationshipInstance, IECInstance instance, ICollection<IECInstance> instanceStack)
            {
            if (instanceStack.Contains(relationshipInstance))
                {
                return;
                }

            // The relationship is listed before its related instance is written, and that stops
            // recursion through cycles. Take a relationship whose source and target are both the
            // instance being written: it counts as forward and nests that same instance again. The
            // nested copy finds this relationship already listed and does not write it again.
            instanceStack.Add(relationshipInstance);
            writer.WriteStartObject();

            WriteCommonProperties(writer, relationshipInstance);

            // Forward means the instance whose array holds this relationship is its source. The
            // related instance written below is then the target; otherwise it is the source.
            Boolean isForwardDirection = (relationshipInstance.Source == instance);
            writer.WritePropertyName(DIRECTION);
            writer.WriteValue(isForwardDirection ? DIRECTION_FORWARD : DIRECTION_BACKWARD);

            WriteInstanceProperties(writer, relationshipInstance);

            writer.WritePropertyName(RELATED_INSTANCE);

            IECInstance relatedInstance = isForwardDirection ? relationshipInstance.Target : relationshipInstance.Source;
            // A missing end is written as null, and ReadRelationshipInstance fails when reading
            // such an entry back.
            if (null == relatedInstance)
                {
                writer.WriteNull();
                }
            else
                {
                WriteInstance(writer, relatedInstance, instanceStack);
                }

            OnInstanceSerialized(relationshipInstance, writer);
            writer.WriteEndObject();
            }

        private static void WriteCommonProperties(JsonWriter writer, IECInstance instance)
            {
            // instanceId is written even when null. schemaName is null for a class without a
            // schema, and the reader then resolves the class through DefaultSchema.
            writer.WritePropertyName(INSTANCEID);
            writer.WriteValue(instance.InstanceId);

            writer.WritePropertyName(SCHEMA);
            IECSchema schema = instance.ClassDefinition.Schema;
            if (null == schema)
                {
                writer.WriteNull();
                }
            else
                {
                writer.WriteValue(schema.Name);
                }

            writer.WritePropertyName(CLASS);
            writer.WriteValue(instance.ClassDefinition.Name);
            }
        #endregion



        /// <summary>
        /// Resolution order: a non-null result from a ResolvingClass handler wins. Otherwise an
        /// empty className gives null, and an empty schemaName uses DefaultSchema, or gives null if
        /// there is none. A schema name equal to DefaultSchema's name, ignoring case, also uses it;
        /// any other name goes to ECObjects.LocateSchema. Class names match exactly first, then
        /// ignoring case.
        /// </summary>
        protected virtual IECClass FindClass(String schemaName, String className, Boolean isRoot, Boolean isRelationshipClass, Boolean isForwardDirection)
            {
            IECClass e = OnResolvingClass(schemaName, className, isRoot, isRelationshipClass, isForwardDirection);
            if (e != null) return e;

            if (string.IsNullOrEmpty (className)) return null;

            if (string.IsNullOrEmpty(schemaName))
                {
                if (null == this.DefaultSchema) return null;
                return FindClassInvariant(DefaultSchema, className);
                }

            if (null != DefaultSchema && string.Equals(schemaName, DefaultSchema.Name, StringComparison.OrdinalIgnoreCase))
                return FindClassInvariant (DefaultSchema, className);

            // SchemaContext is passed as the lookup context, or this converter when none is set.
            // An unknown schema yields null, and the caller then throws ClassNotFound.
            IECSchema ecSchema = ECObjects.LocateSchema(schemaName, 0, 0, SchemaMatchType.Latest, null, this.SchemaContext != null ? this.SchemaContext : this);
            if (null == ecSchema)
                return null;

            return FindClassInvariant(ecSchema, className);
            }

        private static IECClass FindClassInvariant(IECSchema schema, String className)
            {
            // Matches the same way as FindPropertyInvariant: the indexer first, then the first
            // class whose name matches ignoring case. For example, "pipe" finds "Pipe" when no
            // class is named exactly "pipe".
            IECClass ecClass = schema[className];
            if (null != ecClass)
                {
                return ecClass;
                }

            ecClass = schema.FirstOrDefault(ecclass => String.Equals(ecclass.Name, className, StringComparison.OrdinalIgnoreCase));
            return ecClass;
            }
        }
    }
