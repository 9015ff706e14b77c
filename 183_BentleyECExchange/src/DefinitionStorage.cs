/*
 * DefinitionStorage keeps a set of Definition objects in memory, indexed both by Guid and by name,
 * and persists them as one XML file. The constructor resolves which file to use and loads any
 * definitions in it; SaveChanges writes the whole set back, but only after Add, Remove or Update
 * has changed something. Definitions are cloned on the way in (Add) and on the way out (indexers,
 * enumerator), so callers never hold the stored instances. Every change must update both
 * dictionaries together. While loading, definitions that fail to deserialize and repeated ids are
 * dropped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using Bentley.Exceptions;
using Bentley.ECSystem.Configuration;
using Bentley.ECObjects;

namespace Bentley.ECExchange
{
    internal class DefinitionStorage : IEnumerable
    {
        /// <summary>
        /// Used when no usable path is supplied; it is looked up through
        /// ConfigurationRoot.ResolvePath.
        /// </summary>
        private const string DEFAULT_DEFINITION_STORAGE_FILE = "ExchangeDefinitions.xml";
        /// <summary>
        /// Root element name that WriteXml writes and ReadXml requires before it reads any
        /// definition.
        /// </summary>
        private const string csDefinitions = "ExchangeDefinitions";

        /// <summary>
        /// Assigned once by Initialize and used as the SaveChanges target; the file need not exist
        /// yet.
        /// </summary>
        private string m_definitionFileName = null;

        /// <summary>
        /// Holds the same instances as m_definitionGuids, so every insert or removal must touch
        /// both dictionaries.
        /// </summary>
        private Dictionary<string, Definition> m_definitionNames = new Dictionary<string, Definition>();
        private Dictionary<Guid, Definition> m_definitionGuids = new Dictionary<Guid, Definition>();

        /// <summary>
        /// Set by Add and Remove, and so by Update. SaveChanges leaves it set, so every later call
        /// rewrites the file.
        /// </summary>
        private bool m_isModified = false;

        #region Construction
        /// <summary>
        /// A null path makes ResolveConfigPath fall back to the default storage file.
        /// </summary>
        internal DefinitionStorage() : this(null)
        {
        }

        internal DefinitionStorage(string definitionFileName)
        {
            // The resolved path may name a file that does not exist, in which case storage starts
            // empty.
            string resolvedDefaultConfigPath = ResolveConfigPath(definitionFileName);
            Initialize(resolvedDefaultConfigPath);
        }
        #endregion

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            // Enumerates the Guid index, so each definition appears once, in that dictionary's
            // order.
            return new CloningEnumerator(this.m_definitionGuids.Values.GetEnumerator());
        }

        /// <summary>
        /// An enumerator that returns copies of objects rather than instances of them. Useful
        /// for safely returning a set of objects for query without getting back references to
        /// the underlying data structures.
        /// </summary>
        private class CloningEnumerator : IEnumerator
        {
            private IEnumerator innerEnumerator;
            /// <summary>
            /// Clone of the inner enumerator's current item, made on first read of Current and
            /// reused until MoveNext.
            /// </summary>
            private Object m_current;

            public CloningEnumerator(IEnumerator enumerator)
            {
                innerEnumerator = enumerator;
            }

            public void Reset()
            {
                innerEnumerator.Reset();
            }

            public Object Current
            {
                get
                {
                    if (m_current == null)
                    {
                        // Repeated reads of Current return the same clone. Items that are not
                        // ICloneable throw InvalidCastException here.
                        m_current = ((ICloneable)innerEnumerator.Current).Clone();
                    }

                    return m_current;
                }
            }

            public bool MoveNext()
            {
                m_current = null; //Mark the current object dirty so the clone gets reset on the next call.

                return innerEnumerator.MoveNext();
            }
        }
        #endregion

        #region Public Properties/Methods
        internal int Count
        {
            get
            {
                // Counted from the Guid index; the name index holds the same entries.
                return m_definitionGuids.Values.Count;
            }
        }

        internal void Add(Definition definition)
        {
            // The id is checked before the name, so a definition clashing on both reports the id
            // clash.
            if (Contains(definition.Id))
            {
                throw ThrowingPolicy.Apply(new ECExchangeDefinitionAlreadyExistsException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.SessionWithID0AlreadyExists, definition.Id)));
            }
            if (Contains(definition.Name))
            {
                throw ThrowingPolicy.Apply(new ECExchangeDefinitionAlreadyExistsException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.SessionWithName0AlreadyExists, definition.Name)));
            }

            // A clone is stored, so later edits to the caller's object do not reach the stored
            // definition.
            Definition newDefinition = (Definition)definition.Clone();
            this.m_definitionGuids.Add(newDefinition.Id, newDefinition);
            this.m_definitionNames.Add(newDefinition.Name, newDefinition);
            m_isModified = true;
        }

        internal void Remove(Guid id)
        {
            Definition dd;
            // An unknown id does nothing and leaves m_isModified unchanged.
            this.m_definitionGuids.TryGetValue(id, out dd);
            if (dd != null) 
            {
                // The name is taken from the stored entry, which keeps the two indexes in step.
                m_definitionNames.Remove(dd.Name);
                m_definitionGuids.Remove(dd.Id);

                m_isModified = true;
            }
        }

        /// <summary>
        /// Replaces by id, and adds when the id is absent. A name clash with another definition
        /// throws before the old entry is removed.
        /// </summary>
        internal void Update(Definition definition)
        {
            Definition named;
            // A name already held by the same id is allowed. For example, updating id A while
            // keeping its name "X" passes, but giving id B the name "X" while A holds it throws.
            if (m_definitionNames.TryGetValue(definition.Name, out named) && named.Id != definition.Id)
            {
                throw ThrowingPolicy.Apply(new ECExchangeDefinitionAlreadyExistsException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.SessionWithName0AlreadyExists, definition.Name)));
            }
            if (m_definitionGuids.ContainsKey(definition.Id)) 
            {
                // The old entry is removed first so Add's id and name checks pass. Add then stores
                // a fresh clone and sets m_isModified.
                this.Remove(definition.Id);
            }
            this.Add(definition);
        }

        internal Definition this[Guid id]
        {
            get
            {
                Definition dd;
                this.m_definitionGuids.TryGetValue(id, out dd);
                if (null == dd)
                {
                    // A missing id throws ArgumentException rather than returning null.
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.ThereIsNoStoredDefinitionWithId0, id), "definition");
                }

                // A copy is returned, so changes to it require Update to take effect.
                return dd.Clone() as Definition;
            }
        }

        internal Definition this[string name]
        {
            get
            {
                Definition dd;
                this.m_definitionNames.TryGetValue(name, out dd);
                if (null == dd)
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.ThereIsNoStoredDefinitionWithName0, name), "definition");
                }

                return dd.Clone() as Definition;
            }
        }

        internal bool Contains(Guid id)
        {
            return this.m_definitionGuids.ContainsKey(id);
        }

        internal bool Contains(string definitionName)
        {
            return this.m_definitionNames.ContainsKey(definitionName);
        }

        internal void SaveChanges()
        {
            // Without pending changes the file is not touched, even if it was never created.
            if (!m_isModified)
            {
                return;
            }

            // FileMode.Create truncates an existing file, so the file always holds the full
            // current set.
            using (var stream = new FileStream(this.m_definitionFileName, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                try
                {
                    // Both catch blocks only trace the error and rethrow. The inner finally closes
                    // the writer before the stream is disposed.
                    var xmlWriter = new XmlTextWriter(stream, Encoding.UTF8);
                    xmlWriter.Formatting = Formatting.Indented;

                    try
                    {
                        xmlWriter.WriteStartDocument();
                        this.WriteXml(xmlWriter);
                        xmlWriter.WriteEndDocument();
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                        Trace.WriteLine(ex.StackTrace);
                        throw;
                    }
                    finally
                    {
                        xmlWriter.Close();
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                    Trace.WriteLine(ex.StackTrace);
                    throw;
                }
            }
        }

        /// <summary>
        /// The path falls back to the default when it is null, empty, or names a missing file that
        /// cannot be created. An existing file is used as given.
        /// </summary>
        private static string ResolveConfigPath(string storagePath)
        {
            string resolvedConfigPath = null;
            if (string.IsNullOrEmpty(storagePath))
            {
                Trace.WriteLine(LocalizedStrings.ExchangeDefinitionStorageFileNotSpecified);
                // resolvedConfigPath is null
            }
            else if (!File.Exists(storagePath))
            {
                try
                {
                    // Creating and deleting a probe file tests that the location is writable
                    // without leaving an empty file behind.
                    var tempStream = File.Create(storagePath);
                    tempStream.Close();
                    File.Delete(storagePath);

                    resolvedConfigPath = storagePath;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.ExchangeDefinitionStorageFile0DoesnTExistsAndCannotBeCreatedError1, storagePath, ex.Message));
                }
            }
            else
            {
                resolvedConfigPath = storagePath;
            }

            if (null == resolvedConfigPath)
            {
                Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.LookingForDefaultExchangeDefinitionStorageFile0, DEFAULT_DEFINITION_STORAGE_FILE));
                resolvedConfigPath = ConfigurationRoot.ResolvePath(DEFAULT_DEFINITION_STORAGE_FILE);
            }

            // The returned path is used even when no file exists yet; the first save that follows
            // a change creates it.
            if (!File.Exists(resolvedConfigPath))
            {
                Trace.WriteLine(LocalizedStrings.ExchangeDefinitionStorageDoesNotExist + "\n" + resolvedConfigPath);
                Trace.WriteLine(LocalizedStrings.EmptyStorageWillBeCreated);
                return resolvedConfigPath;
            }

            Trace.WriteLine(LocalizedStrings.FoundExchangeDefinitionStorageFile + "\n" + resolvedConfigPath);
            return resolvedConfigPath;
        }

        private void Initialize(string definitionFileName)
        {
            this.m_definitionFileName = definitionFileName;

            // With no file, the storage stays empty and m_isModified stays false.
            if (!File.Exists(m_definitionFileName))
            {
                return;
            }

            using (var stream = File.Open(m_definitionFileName, FileMode.OpenOrCreate, FileAccess.Read, FileShare.Read))
            {
                var reader = new XmlTextReader(stream);
                // A null XmlResolver stops the reader from fetching external DTDs or entities.
                reader.XmlResolver = null;
                reader.WhitespaceHandling = WhitespaceHandling.None;
                try
                {
                    // Both settings are applied before ReadXml; the reader is closed in finally
                    // even if reading throws.
                    reader.WhitespaceHandling = WhitespaceHandling.None;
                    this.ReadXml(reader);
                }
                finally
                {
                    reader.Close();
                }
            }
        }
        #endregion

        #region Xml Persistence
        private void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(csDefinitions);

            foreach (Definition definition in m_definitionGuids.Values)
            {
                // Each definition is serialized as its own child element under the root.
                var serializer = new XmlSerializer(typeof(Definition));
                serializer.Serialize(writer, definition);
            }

            writer.WriteEndElement();
        }

        private void ReadXml(System.Xml.XmlReader reader)
        {
            try
            {
                // An empty or unreadable file loads no definitions, and the exception is
                // swallowed.
                if (!reader.Read())
                {
                    return;
                }
            }
            catch (Exception)
            {
                return;
            }

            // Skips the XML declaration, comments and whitespace to reach the root element.
            reader.MoveToContent();

            // Read the definitions .. one by one
            if (csDefinitions == reader.LocalName && !reader.IsEmptyElement)
            {
                reader.Read();

                while (true)
                {
                    reader.MoveToContent();
                    // The input ended without a closing root element, so reading stops and
                    // ReadEndElement is skipped.
                    if (reader.NodeType == XmlNodeType.None)
                    {
                        return;
                    }
                    // The closing root element ends the loop.
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }

                    var ser = new XmlSerializer(typeof (Definition));
                    Definition newDefinition = null;
                    string definitionXml = null;

                    try
                    {
                        // The whole element is read first, so a definition that fails to
                        // deserialize is skipped as a whole.
                        definitionXml = reader.ReadOuterXml();
                        // The element is deserialized from its captured text, so a failure here
                        // does not move the reader.
                        newDefinition = ser.Deserialize(new StringReader(definitionXml)) as Definition;
                    }
                    catch (Exception)
                    {
                        // if this definition cannot be deserialized it is dropped
                        if (string.IsNullOrEmpty(definitionXml))
                        {
                            // ReadOuterXml failed before returning any text, so one node is
                            // consumed to keep the loop moving.
                            reader.Read();
                        }
                    }

                    if (newDefinition != null)
                    {
                        // The first definition with a given id wins; later ones with the same id
                        // are ignored.
                        if (!m_definitionGuids.ContainsKey(newDefinition.Id))
                        {
                            m_definitionGuids.Add(newDefinition.Id, newDefinition);
                            m_definitionNames.Add(newDefinition.Name, newDefinition);
                        }
                    }
                }
                // Consumes the closing root element.
                reader.ReadEndElement();
            }
        }
        #endregion
    }
}
