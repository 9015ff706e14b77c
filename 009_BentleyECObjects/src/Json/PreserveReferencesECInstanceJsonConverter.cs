/*
 * Extends the ECInstance JSON converter so an instance written more than once appears in full only
 * the first time, tagged with "$id", and afterwards as a stub holding only "$ref" to that
 * identifier. Writing and reading both record identifiers in an ECJsonConversionContext, which
 * must be shared across a document for repeats and references to be matched; a fresh context is
 * made when none is passed. On reading, a "$id" object is built and registered before its
 * properties are read. Relationship instances, and objects with neither key, go to the base
 * converter.
 */
namespace Bentley.ECObjects.Json
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Bentley.Collections;
    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects.Schema;
    using Bentley.GeometryNET.Common;
    using Bentley.Exceptions;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;


    public class PreserveReferencesECInstanceJsonConverter : ECInstanceJsonConverter
        {
        private const string ID = "$id";
        private const string REF = "$ref";

        public PreserveReferencesECInstanceJsonConverter
        (
        AbstractFactory geometryFactory = null,
        IECSchema defaultSchema         = null,
        object schemaContext            = null
        ) : base(geometryFactory, defaultSchema, schemaContext)
            {
            }

        protected override void WriteInstance
        (
        JsonWriter writer,
        IECInstance instance,
        ICollection<IECInstance> writtenRelationshipInstances,
        ECJsonConversionContext conversionContext
        )
            {
            // A context made here lasts only for this call, so repeats across separate top-level
            // calls are not detected.
            if (conversionContext == null)
                {
                conversionContext = new ECJsonConversionContext();
                }

            /*
             * Always call the base class for relationship instances because relationships have no identifiers
             */
            if (instance is IECRelationshipInstance)
                {
                base.WriteInstance(writer, instance, writtenRelationshipInstances, conversionContext);
                return;
                }

            writer.WriteStartObject();

            // Lookup uses the dictionary's default equality for the instance; a repeat writes an
            // object holding only "$ref" plus whatever OnInstanceSerialized adds.
            if (conversionContext.WrittenInstances.ContainsKey(instance))
                {
                       
                String instanceId = conversionContext.WrittenInstances[instance];
                WriteProperty(writer, PreserveReferencesECInstanceJsonConverter.REF, instanceId);
                }
            else
                {
                // Registered before the properties and relationships are written, so any later
                // write of the same instance with this context, including one nested in this call,
                // produces a "$ref".
                int nextId                          = conversionContext.NextId;
                conversionContext.WrittenInstances.Add(instance, nextId.ToString(CultureInfo.InvariantCulture));

                // With a fresh context the first instance gets "$id": "1", the second "2", and a
                // repeat of the first writes "$ref": "1".
                WriteProperty(writer, PreserveReferencesECInstanceJsonConverter.ID, nextId.ToString(CultureInfo.InvariantCulture));
                this.WriteCommonProperties(writer, instance);
                base.WriteInstanceProperties(writer, instance);
                this.WriteRelationshipInstances(writer, instance, writtenRelationshipInstances, conversionContext);
                }

            // Called for full objects and "$ref" stubs alike, while the object is still open.
            OnInstanceSerialized(instance, writer);

            writer.WriteEndObject();
            }

        /// <summary>
        /// Values are written as JSON strings, so identifiers appear quoted.
        /// </summary>
        private static void WriteProperty(JsonWriter writer, string propertyName, string propertyValue)
            {
            writer.WritePropertyName(propertyName);
            writer.WriteValue(propertyValue);
            }

        public override IECInstance ReadInstance(JObject instanceObject, bool isRoot, ECJsonConversionContext conversionContext = null)
            {
            if (instanceObject == null)
                {
                return null;
                }

            if (conversionContext == null)
                {
                conversionContext = new ECJsonConversionContext();
                }

            JToken idToken, refToken;

            // Keys match case-insensitively, and "$id" is checked first, so an object carrying
            // both keys is read as a definition and its "$ref" is ignored.
            if (instanceObject.TryGetValue(PreserveReferencesECInstanceJsonConverter.ID, StringComparison.OrdinalIgnoreCase, out idToken))
                {
                String objectId = (String)idToken;
                // A repeated identifier within one context raises InvalidInputException instead of
                // replacing the earlier instance.
                if (conversionContext.ReadInstances.ContainsKey(objectId))
                    {
                    throw new InvalidInputException(string.Format(CultureInfo.InvariantCulture, LocalizableStrings.Json_ObjectIdDuplicated, objectId));
                    }

                IECInstance instance = this.CreateInstanceFromJObject(instanceObject, isRoot);
                // Added before the properties are read, so the map already holds this instance
                // during that read.
                conversionContext.ReadInstances.Add(objectId, instance);

                base.ReadInstanceProperties(instance, instanceObject, conversionContext);
                base.OnInstanceDeserialized(instance, instanceObject);

                return instance;
                }
            else if (instanceObject.TryGetValue(PreserveReferencesECInstanceJsonConverter.REF, StringComparison.OrdinalIgnoreCase, out refToken))
                { 
                // A "$ref" must name an identifier already read with this context, so definitions
                // must come before their references; otherwise InvalidInputException is thrown.
                if (!conversionContext.ReadInstances.ContainsKey((String)refToken))
                    {
                    throw new InvalidInputException(string.Format(CultureInfo.InvariantCulture, LocalizableStrings.Json_ReferencedInstanceNotFound, (String)refToken));
                    }

                return conversionContext.ReadInstances[(String)refToken];
                }

            // Objects with neither key are read by the base converter and are not added to
            // ReadInstances, so no "$ref" can point to them.
            return base.ReadInstance(instanceObject, isRoot, conversionContext);
            }
        }
    }
