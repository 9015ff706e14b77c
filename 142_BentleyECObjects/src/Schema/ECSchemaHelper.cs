/*
 * Utilities for schemas: a deep copy made by serializing a schema to XML in memory and reading it
 * back, and builders for primary and supplemental schemas that carry their role as a metadata
 * custom attribute. It also has queries that collect relationship classes from a set of schemas
 * for given classes, either all of them or only those every class can use, and an equality test
 * that compares full names.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using Bentley.Serialization;
using Bentley.Collections;

namespace Bentley.ECObjects.Schema
    {
    public static class ECSchemaHelper
        {
        /// <summary>
        /// Creates a deep copy of the schema.
        /// <para>
        /// Will throw an exception if something goes wrong.
        /// </para>
        /// </summary>
        /// <param name="extendedParameters">used to determine what extenders are necessary to successfully copy the schema.</param>
        static internal IECSchema CopySchema( IECSchema originalSchema, IExtendedParameters extendedParameters)
            {
            IECSchema copySchema = null;
            if (originalSchema == null)
                return copySchema;

            // The copy is made in memory: serialize, flush, rewind, then deserialize from the same
            // stream.
            using (Stream stream = new MemoryStream())
            {
                XmlTextWriter xmlTextWriter = null;
                XmlTextReader xmlTextReader = null;
                try
                    {
                    xmlTextWriter = new XmlTextWriter(stream, Encoding.UTF8);
                    DynamicXmlSerializer.Serialize(xmlTextWriter, extendedParameters, originalSchema);
                    // Flushing pushes the writer's buffered output into the stream; without it the
                    // reader could see truncated XML.
                    xmlTextWriter.Flush();

                    // Rewinding is required because writing leaves the position at the end, where
                    // the reader would find nothing.
                    stream.Seek(0, SeekOrigin.Begin);
                    xmlTextReader = new XmlTextReader(stream);

                    // The "as" cast gives null instead of throwing if the deserialized object is
                    // not a schema; serializer errors propagate to the caller.
                    copySchema = DynamicXmlSerializer.Deserialize(xmlTextReader, extendedParameters) as IECSchema;
                    }

                finally
                    {
                    if (null != xmlTextWriter)
                        xmlTextWriter.Close();
                    if (null != xmlTextReader)
                        xmlTextReader.Close();
                    }
                }
            return copySchema;
            }


        /// <summary>
        /// Constructs a ECSchema that can be used as a primary ECSchema.
        /// </summary>
        /// <param name="containsUnits">Determines whether an ECChema needs to be associated with a units schema.</param>
        public static IECSchema ConstructPrimarySchema( string schemaName,
                                                        int versionMajor, int versionMinor,
                                                        string namespacePrefix, bool containsUnits)
            {
            IECSchema schema = new ECSchema(schemaName, versionMajor, versionMinor, namespacePrefix);
            // The custom attribute records whether the schema is tied to a units schema.
            PrimarySchemaMetaData schemaMetaData = new PrimarySchemaMetaData(containsUnits);
            schema.SetCustomAttribute(schemaMetaData.CreateCustomAttribute());
            return schema;
            }


        /// <summary>
        /// The name of a supplemental schema of the given purpose for a primary schema: "Primary_Supplemental_Purpose",
        /// the form the schema file locaters look for.
        /// </summary>
        public static string ConstructSupplementalSchemaName(string primarySchemaName, string purpose)
            {
            // For example, ("Building", "Units") gives "Building_Supplemental_Units".
            return primarySchemaName + "_Supplemental_" + purpose;
            }

        /// <summary>
        /// Constructs a ECSchema that can be used as a supplemental ECSchema.
        /// </summary>
        public static IECSchema ConstructSupplementalSchema(string supplementalSchemaName,
                                                            int supplementalVersionMajor, int supplementalVersionMinor,
                                                            string supplementalNamespacePrefix,
                                                            int supplementalSchemaPrecedence, string supplementalSchemaPurpose,
                                                            bool supplementalSchemaIsUserSpecific,
                                                            IECSchema primarySchema)
            {
            // Copies the primary schema's name and major and minor versions into the supplemental
            // metadata; primarySchema must not be null, because its members are read directly.
            return ConstructSupplementalSchema(supplementalSchemaName,
                                                supplementalVersionMajor, supplementalVersionMinor,
                                                supplementalNamespacePrefix,
                                                supplementalSchemaPrecedence, supplementalSchemaPurpose,
                                                supplementalSchemaIsUserSpecific,
                                                primarySchema.Name, primarySchema.VersionMajor, primarySchema.VersionMinor);
            }


        /// <summary>
        /// Constructs a ECSchema that can be used as a supplemental ECSchema based on indivudual elements describing the primary schema and not a schema instance.
        /// </summary>
        public static IECSchema ConstructSupplementalSchema(string supplementalSchemaName,
                                                            int supplementalVersionMajor, int supplementalVersionMinor,
                                                            string supplementalNamespacePrefix,
                                                            int supplementalSchemaPrecedence, string supplementalSchemaPurpose,
                                                            bool supplementalSchemaIsUserSpecific,
                                                            string primarySchemaName, int primarySchemaVersionMajor, int primarySchemaVersionMinor)
            {
            IECSchema schema = new ECSchema(supplementalSchemaName, supplementalVersionMajor, supplementalVersionMinor, supplementalNamespacePrefix);
            // The metadata links this schema to its primary by name and version and records its
            // precedence, purpose and whether it is user specific.
            SupplementalSchemaMetaData schemaMetaData = new SupplementalSchemaMetaData(primarySchemaName, primarySchemaVersionMajor, primarySchemaVersionMinor,
                                                                                       supplementalSchemaPrecedence, supplementalSchemaPurpose,
                                                                                       supplementalSchemaIsUserSpecific);
            schema.SetCustomAttribute(schemaMetaData.CreateCustomAttribute());
            return schema;
            }



        /// <summary>
        /// Returns each relationship class from any of the schemas that involves any of the classes
        /// at the given endpoint, with no duplicates and in first-found order. A null class list
        /// throws ArgumentNullException, while an empty one gives an empty list.
        /// </summary>
        public static IList<IECRelationshipClass> GetRelationships(IEnumerable<IECSchema> schemas, IEnumerable<IECClass> classes, RelationshipEndpoint endPoint)
            {
            if (classes == null)
                {
                throw new ArgumentNullException("classes");
                }

            List<IECRelationshipClass> relationships = new List<IECRelationshipClass>();
            IECRelationshipClass[] relClasses;
            foreach (IECClass entityClass in classes)
                {
                foreach (IECSchema schema in schemas)
                    {
                    relClasses = schema.GetRelationshipClasses(entityClass, endPoint, null, null);
                    foreach (IECRelationshipClass relationship in relClasses)
                        {
                        // Duplicate removal uses the list's Contains, so a relationship reachable
                        // through several classes or schemas appears once.
                        if (false == relationships.Contains(relationship))
                            {
                            relationships.Add(relationship);
                            }
                        }
                    }
                }

            return relationships;
            }


        /// <summary>
        /// Convenience form taking the classes as params; calling it with no classes gives an empty
        /// array and therefore an empty result.
        /// </summary>
        public static IList<IECRelationshipClass> GetRelationships(IEnumerable<IECSchema> schemas, RelationshipEndpoint endPoint, params IECClass[] classes)
            {
            return GetRelationships(schemas, classes, endPoint);
            }


        /// <summary>
        /// First gathers the relationships touching any class at either end. It then returns those
        /// that support every class as target, followed by those that support every class as
        /// source. A relationship that supports every class at both ends appears once in each half.
        /// </summary>
        public static IList<IECRelationshipClass> GetCommonRelationships(IEnumerable<IECSchema> schemas, IEnumerable<IECClass> classes)
            {
            if (classes == null)
                {
                throw new ArgumentNullException("classes");
                }

            IList<IECRelationshipClass> relationships = GetRelationships(schemas, classes, RelationshipEndpoint.Either);
            List<IECRelationshipClass> commonRelationships = new List<IECRelationshipClass>();

            commonRelationships.AddRange(GetCommonRelationships(relationships, classes, RelationshipEndpoint.Target));
            commonRelationships.AddRange(GetCommonRelationships(relationships, classes, RelationshipEndpoint.Source));

            return commonRelationships;
            }


        public static IList<IECRelationshipClass> GetCommonRelationships(IEnumerable<IECSchema> schemas, params IECClass[] classes)
            {
            // The cast makes the call pick the IEnumerable overload. Passing the array directly
            // would bind back to this params overload and call itself.
            return GetCommonRelationships(schemas, (IEnumerable<IECClass>)classes);
            }

        /// <summary>
        /// The same reference, including two nulls, is equal; a single null is unequal. Otherwise
        /// equality is an exact, case-sensitive match of FullName, so two separately loaded
        /// instances with the same full name are equal.
        /// </summary>
        public static bool AreEqual(IECSchema schemaA, IECSchema schemaB)
            {
            if (Object.ReferenceEquals(schemaA, schemaB))
                {
                return true;
                }

            if (schemaA == null || schemaB == null)
                {
                return false;
                }

            if (schemaA.FullName == schemaB.FullName)
                {
                return true;
                }

            return false;

            }

        /// <summary>
        /// Keeps each relationship for which every class passes IsClassSupported at the given
        /// endpoint, stopping at the first class that fails. With an empty class list, every
        /// relationship is kept.
        /// </summary>
        private static IList<IECRelationshipClass> GetCommonRelationships(IEnumerable<IECRelationshipClass> relationships, IEnumerable<IECClass> classes, RelationshipEndpoint endPoint)
            {
            List<IECRelationshipClass> retRelationships = new List<IECRelationshipClass>();
            bool bisSupported;

            foreach (IECRelationshipClass relationship in relationships)
                {
                bisSupported = true;
                foreach (IECClass entityClass in classes)
                    {
                    if (false == ECClassHelper.IsClassSupported(entityClass, relationship, endPoint))
                        {
                        bisSupported = false;
                        // One unsupported class is enough to exclude the relationship, so the
                        // remaining classes are not checked.
                        break;
                        }
                    }
                if (bisSupported)
                    {
                    retRelationships.Add(relationship);
                    }
                }

            return retRelationships;
            }
        }
    }
