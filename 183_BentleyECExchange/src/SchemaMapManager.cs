/*
 * Keeps SchemaMapping objects in a two-level dictionary keyed first by source schema name and then
 * by target schema name, and loads or saves them as an XML file. The file constructor checks the
 * path, then reads a root mappings element whose children are each deserialized into a
 * SchemaMapping by XmlSerializer; SaveMapping writes that same layout back. AddMapping and
 * GetMapping work only on the in-memory map.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Globalization;

using Bentley.Exceptions;
using Bentley.ECSystem.Logging;
using Bentley.Serialization;


namespace Bentley.ECExchange
    {
    /// <summary>
    /// Container class for all ECClass and ECRelationshipClass mappings
    /// </summary>
    public class SchemaMapManager
        {
        /// <summary>
        /// One source schema can map to several target schemas, one SchemaMapping per pair.
        /// </summary>
        Dictionary<string /*SourceClassName*/, Dictionary<string /* TargetClassName */, SchemaMapping>> m_schemaMap;
        static Bentley.Logging.ILogger s_log = LoggerManager.CreateLogger("Bentley.ECExchange");

        /// <summary>
        /// Returns the number of schemas being tracked.
        /// </summary>
        /// <returns>integer indicating the schema count.</returns>
        public int Count
            {
            // Counts distinct source schemas, not mappings: pairs A to B and A to C give 1.
            get { return m_schemaMap.Count; }
            }

        /// <summary>
        /// Init Schema mapping
        /// </summary>
        public SchemaMapManager()
            {
            m_schemaMap = new Dictionary<string /*SourceClassName*/, Dictionary<string /* TargetClassName */, SchemaMapping>>();
            }

        /// <summary>
        /// Init Schema mapping using mapping file
        /// </summary>
        public SchemaMapManager(string mappingFile)
            {
            // Both checks run before the map exists, so a bad path leaves no partly built object.
            if (null == mappingFile)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("mappingFile"));
                }

            if(!File.Exists(mappingFile))
                {
                throw ThrowingPolicy.Apply(new FileNotFoundException(LocalizedStrings.MappingFileNotFound, mappingFile));
                }
            
            m_schemaMap = new Dictionary<string /*SourceClassName*/, Dictionary<string /* TargetClassName */, SchemaMapping>>();

            Initialize(mappingFile);
            }

        /// <summary>
        /// Save mapping information to a file
        /// </summary>
        /// <param name="mappingFile">full path of file to write</param>
        public void SaveMapping(string mappingFile)
            {
            if (null == mappingFile)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("mappingFile"));
                }

            FileStream fs = null;

            try
                {
                // FileMode.Create empties an existing file, and FileShare.None keeps others from
                // opening it while writing.
                fs = File.Open(mappingFile, FileMode.Create, FileAccess.Write, FileShare.None);

                XmlTextWriter xml = new XmlTextWriter(fs, System.Text.Encoding.UTF8);
                xml.Formatting = Formatting.Indented;

                xml.WriteStartDocument();

                WriteXml(xml);

                xml.WriteEndDocument();
                // Flush pushes the writer's buffered output into the stream before the finally
                // block closes the stream; the writer itself is never closed.
                xml.Flush();
                }
            catch (Exception ex)
                {
                // The failure is logged with its message, then rethrown with its original stack
                // trace.
                s_log.error(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.CannotSaveMappingFile0, ex.Message));
                throw;
                }
            finally
                {
                if (null != fs)
                    fs.Close();
                }
            }

        /// <summary>
        /// Maps Source and Target ECSchema's.
        /// </summary>
        /// <param name="sourceSchemaName">Source schema name</param>
        /// <param name="targetSchemaName">Target schema name</param>
        /// <returns>created SchemaMapping</returns>
        public SchemaMapping AddMapping(string sourceSchemaName, string targetSchemaName)
            {
            if (null == sourceSchemaName)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourceSchemaName"));
                }

            if (null == targetSchemaName)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("targetSchemaName"));
                }

            // An existing inner dictionary is reused, so other targets mapped from the same
            // source schema are kept.
            Dictionary<string, SchemaMapping> mapping;
            if (!m_schemaMap.TryGetValue(sourceSchemaName, out mapping))
                {
                mapping = new Dictionary<string, SchemaMapping>();
                }
            // Adding an existing pair again replaces its mapping with a new, empty one, dropping
            // its class and relationship maps.
            mapping[targetSchemaName] = new SchemaMapping(sourceSchemaName, targetSchemaName);

            // Storing back is needed when the inner dictionary was just created; for an existing
            // one it is the same object.
            m_schemaMap[sourceSchemaName] = mapping;
            
            return mapping[targetSchemaName];
            }

        /// <summary>
        /// Retrieves a mapping between two ECSchemas
        /// </summary>
        /// <param name="sourceSchemaName">Source schema name</param>
        /// <param name="targetSchemaName">Target schema name</param>
        /// <returns>mapping between the two schemas. Null if no mapping exists.</returns>
        public SchemaMapping GetMapping(string sourceSchemaName, string targetSchemaName)
            {
            if (null == sourceSchemaName)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourceSchemaName"));
                }

            if (null == targetSchemaName)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("targetSchemaName"));
                }

            // Null is returned when either the source or the target level has no entry.
            if(!m_schemaMap.ContainsKey(sourceSchemaName))
                {
                return null;
                }

            Dictionary<string, SchemaMapping> mapping = m_schemaMap[sourceSchemaName];
            return mapping.ContainsKey(targetSchemaName) ? mapping[targetSchemaName] : null;
            }

        private void Initialize(string mappingFile)
            {
            // Retrieve mapping file
            FileStream fs = File.Open(mappingFile, FileMode.Open, FileAccess.Read, FileShare.Read);

            try
                {
                XmlTextReader xml = new XmlTextReader(fs);

                try
                    {
                    // With no resolver the reader fetches no external resources that the file
                    // refers to.
                    xml.XmlResolver = null;
                    // Whitespace nodes are dropped so the reader moves straight between elements.
                    xml.WhitespaceHandling = WhitespaceHandling.None;

                    ReadXml(xml);
                    }
                finally
                    {
                    // The reader is closed before the stream it reads from, each in its own
                    // finally so both close on failure.
                    xml.Close();
                    }
                }
            finally
                {
                if (null != fs)
                    fs.Close();
                }
            }

        private void WriteXml(XmlWriter writer)
            {
            writer.WriteStartElement("mappings");

            foreach (Dictionary<string, SchemaMapping> list in m_schemaMap.Values)
                {
                foreach (SchemaMapping mapping in list.Values)
                    {
                    // The serializer wraps each mapping in an element named after its type and
                    // calls its WriteXml; ReadXml's Deserialize expects exactly that element.
                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(SchemaMapping));
                    serializer.Serialize(writer, mapping);
                    }
                }
            writer.WriteEndElement();
            }

        private void ReadXml(XmlReader reader)
            {
            try
                {
                // An empty or unreadable start of file leaves the manager empty without any error,
                // since a false Read or an exception there simply returns.
                if (!reader.Read())
                    {
                    return;
                    }
                }
            catch (Exception)
                {
                return;
                }            

            reader.MoveToContent();
            // Only a non-empty root named mappings is read; any other root loads nothing.
            if (reader.LocalName == "mappings" && !reader.IsEmptyElement)
                {
                reader.Read();
                while (true)
                    {
                    reader.MoveToContent();
                    // Each Deserialize call consumes one child element; the loop ends on the
                    // mappings end tag.
                    if (reader.NodeType == XmlNodeType.EndElement)
                        {
                        break;
                        }
                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(SchemaMapping));

                    SchemaMapping mapping = null;
                    try
                        {
                        mapping = serializer.Deserialize(reader) as SchemaMapping;
                        }
                    catch (Exception ex)
                        {
                        // The error is logged and rethrown, so the constructor fails even though
                        // earlier mappings were already added.
                        s_log.error(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.CannotDeserializeMapping0, ex.Message), ex.StackTrace);
                        throw;
                        }

                    if (null != mapping)
                        {
                        if (!m_schemaMap.ContainsKey(mapping.SourceSchemaName))
                            {
                            Dictionary<string, SchemaMapping> list = new Dictionary<string, SchemaMapping>();
                            // Unlike AddMapping, Add throws when the file holds the same source
                            // and target pair twice.
                            list.Add(mapping.TargetSchemaName, mapping);
                            m_schemaMap.Add(mapping.SourceSchemaName, list);
                            }
                        else
                            {
                            Dictionary<string, SchemaMapping> list = m_schemaMap[mapping.SourceSchemaName];
                            list.Add(mapping.TargetSchemaName, mapping);
                            }
                        }
                    else
                        {
                        // A null result is only logged at debug level and skipped.
                        s_log.debug(LocalizedStrings.DeserializedSchemaMappingIsNull);
                        }
                    }
                }
            }
        }
    }
