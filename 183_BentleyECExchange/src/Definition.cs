/*
 * Holds one exchange setup (source and target repository connections, an optional schema name,
 * options and a list of EC queries) and converts it to and from XML through IXmlSerializable.
 * XmlSerializer calls ReadXml and WriteXml both for Open/Save and for the stored definition list.
 * ReadXml expects the elements in exactly the order WriteXml emits them. Validate first checks
 * connection details and query count without touching any repository, throwing all collected
 * messages together, and only then compares source and target capability policies with the
 * options. Clone keeps the id, while Clone(name) and CopyDefinition assign a fresh id and name.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Globalization;
using System.Text;
using Bentley.Exceptions;
using Bentley.EC.Persistence;
using Bentley.ECSystem.Configuration;
using Bentley.ECSystem.Repository;

namespace Bentley.ECExchange
{
    /// <summary>
    /// Definition of an exchange.
    /// </summary>
    public class Definition : IXmlSerializable, ICloneable
    {
        // predefined tags
        private const string m_csName = "name";
        private const string m_csID = "id";

        private const string m_csSchema = "Schema";

        /// <summary>
        /// ReadXml matches these names against reader.LocalName and attribute lookups, so WriteXml
        /// and ReadXml must use the same constants for a written definition to be readable.
        /// </summary>
        private const string m_csQueries = "Queries";
        private const string m_csQuery = "Query";
        private const string m_csDescription = "description";

        private const string m_csSource = "Source";
        private const string m_csTarget = "Target";

        private const string m_csOptions = "Options";

        /// <summary>
        /// The Relationship element carries a query's link to another query only as attributes, so
        /// WriteXml emits it as an empty element and ReadXml steps past it with a single Read.
        /// </summary>
        private const string m_csRelatedNode = "Relationship";
        private const string m_csRelatedToQuery = "relatedToQuery";
        private const string m_csRelationship = "relationshipClass";
        private const string m_csRelationSchema = "ecSchema";
        private const string m_csDirection = "direction";
        private const string m_csTargetClass = "targetClass";
        private const string m_csRecursionMaxLevel = "maxLevel";

        /// <summary>
        /// Shared by every Definition and used by GetPolicy whenever the caller passes no
        /// persistence service of its own.
        /// </summary>
        private static PersistenceService m_pServ = PersistenceServiceFactory.GetService();

        // fields
        private string m_name;
        /// <summary>
        /// Each new definition gets a fresh id; ReadXml overwrites it with the stored id, or with
        /// Guid.Empty when the id attribute is absent.
        /// </summary>
        private Guid m_id = Guid.NewGuid();

        private string m_fullSchemaName;

        /// <summary>
        /// Replaced wholesale by the second constructor, ReadXml and Clone; these defaults only
        /// stand until then.
        /// </summary>
        private RepositoryConnectionInfo m_sourceRepositoryConnectionInfo = new RepositoryConnectionInfo();
        private CreatableRepositoryConnectionInfo m_targetRepositoryConnectionInfo = new CreatableRepositoryConnectionInfo();

        private QueryCollection m_queries;

        private Options m_options = new Options();

        /// <summary>
        /// Standard constructor
        /// </summary>
        public Definition()
        {
            // The collection is given this definition as its owner. Clone relies on this
            // constructor so that each copy gets its own collection instead of sharing the
            // original's.
            m_queries = new QueryCollection(this);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public Definition(string name, string fullSchemaName, RepositoryConnectionInfo sourceRepositoryConnectionInfo, CreatableRepositoryConnectionInfo targetRepositoryConnectionInfo)
            : this()
        {
            // Name must be non-empty and both connection infos non-null; fullSchemaName is the
            // only argument allowed to be null or empty.
            if (string.IsNullOrEmpty(name))
            {
                throw ThrowingPolicy.Apply(new ArgumentException("", m_csName));
            }
            if (null == sourceRepositoryConnectionInfo)
            {
                throw ThrowingPolicy.Apply(new ArgumentException("", "sourceRepositoryConnectionInfo"));
            }
            if (null == targetRepositoryConnectionInfo)
            {
                throw ThrowingPolicy.Apply(new ArgumentException("", "targetRepositoryConnectionInfo"));
            }

            m_name = name;
            m_fullSchemaName = fullSchemaName;
            m_sourceRepositoryConnectionInfo = sourceRepositoryConnectionInfo;
            m_targetRepositoryConnectionInfo = targetRepositoryConnectionInfo;
        }

        #region Public Properties
        /// <summary>
        /// Get Exchange Definition Guid ID
        /// </summary>
        public Guid Id
        {
            get { return m_id; }
        }

        /// <summary>
        /// Exchange definition name.
        /// </summary>
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>
        /// Options for exchange.
        /// </summary>
        public Options Options
        {
            get { return m_options; }
            set 
            {
                // Assigning null resets to Options.Default instead of storing null, because
                // WriteXml, CheckPolicy and Clone dereference m_options without checking it.
                if (null == value)
                {
                    m_options = Options.Default;
                    return;
                }
                m_options = value;
            }
        }

        /// <summary>
        /// Collection of queries for exchange.
        /// </summary>
        public QueryCollection Queries
        {
            get { return m_queries; }
        }

        /// <summary>
        /// Full schema name including schema version used to define the query for exchange, can be null 
        /// </summary>
        public string SchemaName
        {
            get { return m_fullSchemaName; }
            set { m_fullSchemaName = value; }
        }

        /// <summary>
        /// RepositoryConnectionInfo for source for exchange.
        /// </summary>
        public RepositoryConnectionInfo Source
        {
            get { return m_sourceRepositoryConnectionInfo; }
        }

        /// <summary>
        /// RepositoryConnectionInfo for target for exchange.
        /// </summary>
        public CreatableRepositoryConnectionInfo Target
        {
            get { return m_targetRepositoryConnectionInfo; }
        }
        #endregion

        /// <summary>
        /// Validates the exchange.  Error messages are specific to the configuration problem.
        /// </summary>
        /// <exception cref="Bentley.ECExchange.ECExchangeDefinitionValidationException">Thrown if Exchange is invalid</exception>
        public void Validate()
        {
            // With no live connections, both connection infos are checked and provider-level
            // policies are looked up by plugin id.
            Validate(null, null, null, null, true);
        }

        /// <summary>
        /// Validates the exchange. The connection is only used to verify that the query can be executed.  Error messages are specific to the configuration problem.
        /// </summary>
        /// <param name="sourceConnection">Source repository connection to validate the exchange against</param>
        /// <param name="targetConnection">Target repository connection to validate the exchange against</param>
        /// <exception cref="Bentley.ECExchange.ECExchangeDefinitionValidationException">Thrown if Exchange is invalid.</exception>
        public void Validate(RepositoryConnection sourceConnection, RepositoryConnection targetConnection)
        {
            Validate(null, null, sourceConnection, targetConnection, true);
        }

        /// <summary>
        /// Validates the exchange. The connection is only used to verify that the query can be executed.  Error messages are specific to the configuration problem.
        /// </summary>
        /// <param name="sourceConnection">Source repository connection to validate the exchange against.</param>
        /// <param name="targetConnection">Target repository connection to validate the exchange against.</param>
        /// <param name="validateQueries">Indicates if validation should ensure the source queries are valid.</param>
        /// <exception cref="Bentley.ECExchange.ECExchangeDefinitionValidationException">Thrown if Exchange is invalid.</exception>
        public void Validate(RepositoryConnection sourceConnection, RepositoryConnection targetConnection, bool validateQueries)
        {
            Validate(null, null, sourceConnection, targetConnection, validateQueries);
        }

        /// <summary>
        /// Validates the exchange. The connection is only used to verify that the query can be executed.  Error messages are specific to the configuration problem.
        /// </summary>
        /// <param name="sourcePersistenceService">Source PersistenceService to use for validation</param>
        /// <param name="targetPersistenceService">Target PersistenceService to use for validation</param>
        /// <param name="sourceConnection">Source repository connection to validate the exchange against</param>
        /// <param name="targetConnection">Target repository connection to validate the exchange against</param>
        /// <param name="validateQueries">Indicates if validation should ensure the source queries are valid.</param>
        /// <exception cref="Bentley.ECExchange.ECExchangeDefinitionValidationException">Thrown if Exchange is invalid.</exception>
        internal void Validate(PersistenceService sourcePersistenceService, PersistenceService targetPersistenceService, RepositoryConnection sourceConnection, RepositoryConnection targetConnection, bool validateQueries)
        {
            List<string> messages = new List<string>();
            string errorMessage;
            // With no live connection, the stored connection info is all the later policy lookup
            // can go by, so it must name a plugin and say how to connect. A live connection skips
            // this check.
            if (null == sourceConnection)
            {
                errorMessage = ValidateRepositoryConnectionInfo(m_sourceRepositoryConnectionInfo, LocalizedStrings.Source);
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    messages.Add(errorMessage);
                }
            }
            if (null == targetConnection)
            {
                errorMessage = ValidateRepositoryConnectionInfo(m_targetRepositoryConnectionInfo, LocalizedStrings.Target);
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    messages.Add(errorMessage);
                }
            }
            // Here validateQueries only requires at least one query; the query text itself is not
            // examined.
            if (validateQueries && Queries.Count == 0)
            {
                messages.Add(LocalizedStrings.NoOneQueryDefined);
            }

            // Throwing before GetPolicy matters: without a connection GetPolicy reads
            // RepositoryIdentifier.ECPluginID, which ValidateRepositoryConnectionInfo has by now
            // confirmed is present.
            if (messages.Count > 0)
            {
                throw new ECExchangeDefinitionValidationException(this, messages);
            }

            // get the repository policies
            PersistenceServicePolicy sourcePolicy = GetPolicy(sourcePersistenceService, sourceConnection, Source);
            PersistenceServicePolicy targetPolicy = GetPolicy(targetPersistenceService, targetConnection, Target);

            // messages is replaced, not appended to, since the first list had to be empty to reach
            // this point.
            messages = CheckPolicy(sourcePolicy, targetPolicy);
            if (messages.Count > 0)
            {
                throw new ECExchangeDefinitionValidationException(this, messages);
            }
        }

        /// <summary>
        /// Returns an empty string when the info is usable, otherwise the first problem found, in
        /// this order: a missing plugin id; for a target marked CreateOnExchange, a provider
        /// without creation support or no creation properties; otherwise, when Location is empty,
        /// no connection fields. A target marked CreateOnExchange takes the creation branch and so
        /// is never checked for fields.
        /// </summary>
        private static string ValidateRepositoryConnectionInfo(RepositoryConnectionInfo connectionInfo, string repositoryRole)
        {
            if (!IsECPluginDefined(connectionInfo))
            {
                return string.Format(CultureInfo.InvariantCulture, LocalizedStrings._0IsNotDefined, repositoryRole);
            }

            // Only a CreatableRepositoryConnectionInfo can request creation; for a plain info the
            // cast yields null and the location branch runs instead.
            CreatableRepositoryConnectionInfo creatableInfo = connectionInfo as CreatableRepositoryConnectionInfo;
            if (creatableInfo != null && creatableInfo.CreationInfo != null && creatableInfo.CreationInfo.CreateOnExchange)
            {
                // Creation support comes from the provider policy of the repository connection
                // service, not from the persistence service that GetPolicy uses.
                RepositoryConnectionServicePolicy policy = RepositoryConnectionServiceFactory.GetService().GetProviderPolicy(connectionInfo.RepositoryIdentifier.ECPluginID, null);
                if (!policy.Creatable.Supported)
                {
                    return string.Format(CultureInfo.InvariantCulture, LocalizedStrings._0ECRepository1DoesNotSupportCreation, LocalizedStrings.Target, connectionInfo.RepositoryIdentifier.DisplayLabel);
                }

                if (0 == creatableInfo.CreationInfo.Properties.Count)
                {
                    return LocalizedStrings.NoOneCreationPropertyDefinedForTarget;
                }
            }
            else if (string.IsNullOrEmpty(connectionInfo.RepositoryIdentifier.Location))
            {
                if (null == connectionInfo.ConnectionInfo.Fields || 0 == connectionInfo.ConnectionInfo.Fields.Length)
                {
                    return string.Format(CultureInfo.InvariantCulture, LocalizedStrings.NoConnectionInformationDefinedFor0, repositoryRole.ToLower(CultureInfo.InvariantCulture));
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Collects every unmet requirement rather than stopping at the first. For example, with
        /// CommitOnlyDifferences and AllowDeletion on, a target that supports insert and update but
        /// neither select nor delete yields two messages, one for select and one for delete. A
        /// source that cannot be read adds a third.
        /// </summary>
        private List<string> CheckPolicy(PersistenceServicePolicy src, PersistenceServicePolicy trgt)
        {
            List<string> messages = new List<string>();

            // source validation.
            if (!src.Selectable.Supported)
            {
                messages.Add(LocalizedStrings.SourceDoesntSupportReading);
            }

            // target validation
            if (!trgt.Insertable.Supported)
            {
                messages.Add(LocalizedStrings.TargetDoesntSupportInsert);
            }

            // Under CommitOnlyDifferences the target needs select and update, and it needs delete
            // only when AllowDeletion is also set.
            if (Options.CommitOnlyDifferences)
            {
                if (!trgt.Selectable.Supported)
                {
                    messages.Add(LocalizedStrings.CommitOnlyDiffOptionRequiresTargetToBeSelectableButItIsNot);
                }

                if (!trgt.Deleteable.Supported && Options.AllowDeletion)
                {
                    messages.Add(LocalizedStrings.CommitOnlyDiffWithDeletionOptionRequiresTargetToBeDeleteableButItIsNot);
                }

                if (!trgt.Updateable.Supported)
                {
                    messages.Add(LocalizedStrings.TargetDoesntSupportUpdateForDifferencing);
                }
            }

            // ApplySyncID needs update on the target whether or not differencing is on, so with
            // both options set a target without update yields two update messages.
            if (Options.ApplySyncID && !trgt.Updateable.Supported)
            {
                messages.Add(LocalizedStrings.TargetDoesntSupportUpdateForSync);
            }

            // File, folder and query resources must be supported on both ends. Each unsupported
            // side adds its own message naming Source or Target.
            if (Options.PassFiles)
            {
                if (!src.FileBackable.Supported)
                {
                    messages.Add(string.Format(CultureInfo.InvariantCulture, LocalizedStrings._0DoesntSupportFileResources, LocalizedStrings.Source));
                }

                if (!trgt.FileBackable.Supported)
                {
                    messages.Add(string.Format(CultureInfo.InvariantCulture, LocalizedStrings._0DoesntSupportFileResources, LocalizedStrings.Target));
                }
            }

            if (Options.PassFolders)
            {
                if (!src.FolderBackable.Supported)
                {
                    messages.Add(string.Format(CultureInfo.InvariantCulture, LocalizedStrings._0DoesntSupportFolderResources, LocalizedStrings.Source));
                }

                if (!trgt.FolderBackable.Supported)
                {
                    messages.Add(string.Format(CultureInfo.InvariantCulture, LocalizedStrings._0DoesntSupportFolderResources, LocalizedStrings.Target));
                }
            }

            if (Options.PassQueries)
            {
                if (!src.ECQueryBackable.Supported)
                {
                    messages.Add(string.Format(CultureInfo.InvariantCulture, LocalizedStrings._0DoesntSupportQueryResources, LocalizedStrings.Source));
                }

                if (!trgt.ECQueryBackable.Supported)
                {
                    messages.Add(string.Format(CultureInfo.InvariantCulture, LocalizedStrings._0DoesntSupportQueryResources, LocalizedStrings.Target));
                }
            }

            if (Options.ImportSchemas && !trgt.SchemaImport.Supported)
            {
                messages.Add(LocalizedStrings.SchemaImportIsTurnedOnButTargetDoesnTSupportIt);
            }

            return messages;
        }

        /// <summary>
        /// True only when a RepositoryIdentifier exists and carries a non-empty plugin id. The null
        /// check on the identifier lets ValidateRepositoryConnectionInfo dereference it afterwards,
        /// because it returns early otherwise.
        /// </summary>
        private static bool IsECPluginDefined(RepositoryConnectionInfo connectionInfo)
        {
            return (null != connectionInfo.RepositoryIdentifier && !string.IsNullOrEmpty(connectionInfo.RepositoryIdentifier.ECPluginID));
        }

        /// <summary>
        /// A live connection gives that connection's own policy; without one, the provider-wide
        /// policy for the plugin id is used. A null service falls back to the shared m_pServ.
        /// </summary>
        private static PersistenceServicePolicy GetPolicy(PersistenceService persistenceService, RepositoryConnection connection, RepositoryConnectionInfo connectionInfo)
        {
            PersistenceService pService = (null == persistenceService ? m_pServ : persistenceService);
            if (null != connection)
            {
                return pService.GetRepositoryConnectionPolicy(connection, null);
            }
            else
            {
                return pService.GetProviderPolicy(connectionInfo.RepositoryIdentifier.ECPluginID, null);
            }
        }

        #region IXmlSerializable Members
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            // No XML schema is supplied; the element layout is defined solely by WriteXml and
            // ReadXml.
            return null;
        }

        /// <summary>
        /// Writes the current exchange definition to the specified XmlWriter.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            WriteXml(writer, null);
        }

        /// <summary>
        /// Writes the current exchange definition to the specified XmlWriter. Also allows a users to pass in application specific data.
        /// </summary>
        /// <param name="contextData">application specific data</param>
        public void WriteXml(XmlWriter writer, Hashtable contextData)
        {
            // write the name, id
            writer.WriteAttributeString(m_csName, m_name);
            // A Guid.Empty id is left out, and ReadXml turns a missing id back into Guid.Empty, so
            // such an id survives a round trip.
            if (m_id != Guid.Empty)
            {
                writer.WriteAttributeString(m_csID, m_id.ToString());
            }

            // Schema is written only when it has content; ReadXml reads it only when it is not an
            // empty element.
            if (!string.IsNullOrEmpty(m_fullSchemaName))
            {
                writer.WriteElementString(m_csSchema, m_fullSchemaName);
            }

            // write exchange options
            writer.WriteStartElement(m_csOptions);
            m_options.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteStartElement(m_csQueries);

            foreach (Query query in Queries)
            {
                writer.WriteStartElement(m_csQuery);

                if (!string.IsNullOrEmpty(query.Name))
                {
                    writer.WriteAttributeString(m_csName, query.Name);
                }

                if (!string.IsNullOrEmpty(query.Description))
                {
                    writer.WriteAttributeString(m_csDescription, query.Description);
                }

                // Once RelatedToQuery is set, all relationship attributes are written; maxLevel is
                // written only for recursive queries, and ReadXml reads its absence as 0.
                if (query.RelatedToQuery != null)
                {
                    writer.WriteStartElement(m_csRelatedNode);
                    writer.WriteAttributeString(m_csRelatedToQuery, query.RelatedToQuery);                   
                    writer.WriteAttributeString(m_csDirection, query.RelatedQueryDirectionAsString);
                    writer.WriteAttributeString(m_csRelationship, query.RelatedQueryRelationship);
                    writer.WriteAttributeString(m_csTargetClass, query.RelatedQueryTargetClass);
                    writer.WriteAttributeString(m_csRelationSchema, query.RelatedQuerySchema);
                    if (query.IsRecursive)
                    {
                        writer.WriteAttributeString(m_csRecursionMaxLevel, query.MaxRecursionLevel.ToString(CultureInfo.InvariantCulture));
                    }

                    writer.WriteEndElement();
                }

                //write the query itself
                writer.WriteRaw(query.ECQueryString);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            // write source
            writer.WriteStartElement(m_csSource);
            m_sourceRepositoryConnectionInfo.WriteXml(writer);
            writer.WriteEndElement();

            // write target
            writer.WriteStartElement(m_csTarget);
            m_targetRepositoryConnectionInfo.WriteXml(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads XML representing an exchange definition from the XmlReader and initializes the object's properties accordingly.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            ReadXml(reader, new Hashtable());
        }

        /// <summary>
        /// Reads XML representing an exchange definition from the XmlReader and initializes the object's properties accordingly. Also allows a user to pass in application specified data.
        /// </summary>
        /// <param name="contextData">application specific data</param>
        public void ReadXml(XmlReader reader, Hashtable contextData)
        {
            // The reader starts on the definition's own element, the one XmlSerializer wraps
            // around WriteXml's output. Name and id are therefore read as its attributes before
            // Read moves inside.
            m_name = reader.GetAttribute(m_csName);
            string idString = reader.GetAttribute(m_csID);
            if (null == idString)
            {
                m_id = Guid.Empty;
            }
            else
            {
                // new Guid throws FormatException when the attribute is not a valid GUID string.
                m_id = new Guid(idString);
            }
            reader.Read();

            // read full schema name
            reader.MoveToContent();
            // Schema is optional. When it is present with content, Read steps to its text,
            // ReadString takes the text and ReadEndElement closes the element.
            if (m_csSchema == reader.LocalName && !reader.IsEmptyElement)
            {
                reader.Read();
                m_fullSchemaName = reader.ReadString();
                reader.ReadEndElement();
            }

            // read exchange options
            reader.MoveToContent();
            // Options is mandatory, and a single Read follows Options.ReadXml before the Queries
            // check.
            if (m_csOptions == reader.LocalName)
            {
                m_options.ReadXml(reader);
                reader.Read();
            }
            else
            {
                throw ThrowingPolicy.Apply(new ExchangeFailedException(LocalizedStrings.ErrorReadingExchangeDefinitionOptions));
            }

            reader.MoveToContent();
            // Queries must be present but may be empty; an empty Queries element is passed over
            // with the one Read in the else branch.
            if (m_csQueries != reader.LocalName)
            {
                throw ThrowingPolicy.Apply(new ExchangeFailedException(LocalizedStrings.ErrorReadingQueryFromFile));
            }

            if (!reader.IsEmptyElement)
            {
                reader.Read();
                // Each pass handles one Query element and stops on the Queries end tag.
                // MoveToContent skips comments and processing instructions between queries.
                while (true)
                {
                    reader.MoveToContent();
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }

                    // Attributes are read while the reader is still on the Query start tag; Read
                    // then moves to its first child.
                    string name = reader.GetAttribute(m_csName);
                    string description = reader.GetAttribute(m_csDescription);

                    reader.Read();

                    // currently there can be only one relationship defined
                    bool isRecursive = false;
                    string relatedToQuery = null;
                    string direction = null;
                    string relatedSchema = null;
                    string relationship = null;
                    string targetClass = null;
                    uint maxLevel = 0;
                    // Only the first child is tested for Relationship, with no MoveToContent, so
                    // this relies on whitespace nodes being dropped by the reader. Its presence
                    // alone sets isRecursive.
                    if (m_csRelatedNode == reader.LocalName)
                    {
                        isRecursive = true;
                        
                        relatedToQuery = reader.GetAttribute(m_csRelatedToQuery);
                        direction = reader.GetAttribute(m_csDirection);
                        relationship = reader.GetAttribute(m_csRelationship);
                        targetClass = reader.GetAttribute(m_csTargetClass);
                        relatedSchema = reader.GetAttribute(m_csRelationSchema);
                        // A missing maxLevel attribute gives 0, since Convert.ToUInt32 returns 0
                        // for a null string; a non-numeric value throws FormatException.
                        maxLevel = Convert.ToUInt32(reader.GetAttribute(m_csRecursionMaxLevel), CultureInfo.InvariantCulture);

                        reader.Read();
                    }

                    // ReadOuterXml returns the query element's full markup and leaves the reader
                    // after it. It returns an empty string when the reader is not on an element,
                    // for example when a Query holds only a Relationship.
                    string queryString = reader.ReadOuterXml();
                    if (string.IsNullOrEmpty(queryString))
                    {
                        throw ThrowingPolicy.Apply(new ExchangeFailedException(LocalizedStrings.ErrorReadingQueryFromFile));
                    }

                    Query query = new Query(name, description, queryString);

                    if (isRecursive)
                    {
                        // direction must name a RelatedInstanceDirection member; Enum.Parse throws
                        // for a missing or unknown value.
                        query.AddRelationship(relatedToQuery, relationship, relatedSchema, (Bentley.ECObjects.Instance.RelatedInstanceDirection)Enum.Parse(typeof(Bentley.ECObjects.Instance.RelatedInstanceDirection), direction), targetClass, maxLevel);
                    }
                    // Queries are appended, so reading into a definition that already has queries
                    // keeps the existing ones.
                    Queries.Add(query);

                    // Closes the Query element after the query markup.
                    reader.ReadEndElement();
                }
                reader.ReadEndElement();
            }
            else
            {
                reader.Read();
            }

            reader.MoveToContent();
            if (m_csSource != reader.LocalName)
            {
                throw ThrowingPolicy.Apply(new ExchangeFailedException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.ErrorReading0RepositoryFromFile, LocalizedStrings.Source)));
            }

            // Fresh infos are created before reading, so nothing from the defaults or from an
            // earlier read carries over.
            m_sourceRepositoryConnectionInfo = new RepositoryConnectionInfo();
            m_sourceRepositoryConnectionInfo.ReadXml(reader);
            reader.ReadEndElement();

            reader.MoveToContent();
            if (m_csTarget != reader.LocalName)
            {
                throw ThrowingPolicy.Apply(new ExchangeFailedException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.ErrorReading0RepositoryFromFile, LocalizedStrings.Target)));
            }

            m_targetRepositoryConnectionInfo = new CreatableRepositoryConnectionInfo();
            m_targetRepositoryConnectionInfo.ReadXml(reader);
            reader.ReadEndElement();

            // Consumes the definition's own end tag, leaving the reader after the whole
            // definition. XmlSerializer and DefinitionStorage's read loop both continue from
            // there.
            reader.ReadEndElement();
        }
        #endregion

        public object Clone()
        {
            // The parameterless constructor gives the copy its own QueryCollection. Its random id
            // is then overwritten, so the clone keys the same as the original in
            // DefinitionStorage.
            Definition clone = new Definition();
            clone.m_id = m_id;
            clone.m_name = m_name;
            clone.m_fullSchemaName = m_fullSchemaName;
            clone.m_options = (Options)m_options.Clone();
            // Queries, options and connection infos are copied through their own Clone methods
            // rather than shared by reference.
            foreach (Query query in Queries)
            {
                Query cloneQuery = (Query)query.Clone();
                clone.Queries.Add(cloneQuery);
            }
            clone.m_sourceRepositoryConnectionInfo = (RepositoryConnectionInfo)m_sourceRepositoryConnectionInfo.Clone();
            clone.m_targetRepositoryConnectionInfo = (CreatableRepositoryConnectionInfo)m_targetRepositoryConnectionInfo.Clone();

            return clone;
        }

        /// <summary>
        /// A new id and name let the copy be added to DefinitionStorage alongside the original,
        /// since storage rejects duplicate ids and names.
        /// </summary>
        public object Clone(string name)
        {
            Definition newDefinition = (Definition)Clone();
            newDefinition.m_name =  name;
            newDefinition.m_id = Guid.NewGuid();

            return newDefinition;
        }

        /// <summary>
        /// Same result as Clone(name), typed as Definition.
        /// </summary>
        public Definition CopyDefinition(string name)
        {
            Definition newDefinition = (Definition)Clone(name);
            return newDefinition;
        }

        /// <summary>
        /// XmlSerializer creates an instance with the parameterless constructor and calls its
        /// ReadXml on the root element. XmlResolver is null so external references are not
        /// resolved. Whitespace nodes are dropped because ReadXml tests LocalName right after Read
        /// without MoveToContent, as in the Relationship check.
        /// </summary>
        public static Definition Open(string fileName)
        {
            using (FileStream stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                XmlTextReader reader = new XmlTextReader(stream);
                reader.XmlResolver = null;
                reader.WhitespaceHandling = WhitespaceHandling.None;
                reader.MoveToContent();
                XmlSerializer serializer = new XmlSerializer(typeof(Definition));

                return (Definition)serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// FileMode.Create overwrites an existing file. XmlSerializer writes the wrapping root
        /// element and calls WriteXml for its contents, which Open reads back.
        /// </summary>
        public void Save(string fileName)
        {
            using (FileStream stream = File.Open(fileName, FileMode.Create, FileAccess.Write, FileShare.Write))
            {
                XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument();
                XmlSerializer serializer = new XmlSerializer(this.GetType());
                serializer.Serialize(writer, this);
                writer.WriteEndDocument();
                writer.Flush();
            }
        }
    }
}
