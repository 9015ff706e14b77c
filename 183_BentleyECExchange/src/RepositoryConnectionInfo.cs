/*
 * Holds a repository identifier plus a set of connection fields and converts them to and from XML
 * by hand through IXmlSerializable. WriteXml puts the identifier's five values as attributes on
 * the current element, then a ConnectionInfo child with one Field child per field. ReadXml walks
 * the same layout back. Field values for which SecurityManager asks encryption, keyed by plugin ID
 * and field ID, are encrypted on write and decrypted on read. The derived class appends a Creation
 * child that RepositoryCreationInfo reads and writes. ToString renders the object through
 * XmlSerializer, and Equals and GetHashCode compare that text.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Globalization;

using Bentley.Exceptions;
using Bentley.ECSystem.Logging;
using Bentley.ECSystem.Repository;

namespace Bentley.ECExchange
    {
    /// <summary>
    /// Repository Connection information which can be serialized to and from XML.
    /// </summary>
    public class RepositoryConnectionInfo : IXmlSerializable, ICloneable
        {

        /// <summary>
        /// Attribute and element names shared by WriteXml and ReadXml; renaming one breaks reading
        /// of XML written under the old name.
        /// </summary>
        private const string m_csProviderID = "providerID";
        private const string m_csLocation = "location";
        private const string m_csImageMoniker = "imageMoniker";
        private const string m_csDisplayLabel = "displayLabel";
        private const string m_csDescription = "description";
        private const string m_csConnectionInfo = "ConnectionInfo";
        private const string m_csField = "Field";
        private const string m_csName = "name";

        /// <summary>
        /// Either field may be null: WriteXml and ReadXml cope with a missing identifier, and the
        /// ConnectionInfo getter fills in a missing connection info.
        /// </summary>
        private RepositoryIdentifier m_repositoryIdentifier;
        private ConnectionInfo m_connectionInfo;

        /// <summary>
        /// The constructor.
        /// </summary>
        public RepositoryConnectionInfo()
            {
            }

        /// <summary>
        /// The constructor.
        /// </summary>
        public RepositoryConnectionInfo(RepositoryIdentifier repositoryIdentifier, ConnectionInfo connectionInfo)
            {
            m_repositoryIdentifier = repositoryIdentifier;
            m_connectionInfo = connectionInfo;
            }

        /// <summary>
        /// The RepositoryIdentifier.
        /// </summary>
        public RepositoryIdentifier RepositoryIdentifier
            {
            get { return m_repositoryIdentifier; }
            set { m_repositoryIdentifier = value; }
            }

        /// <summary>
        /// The ConnectionInfo
        /// </summary>
        public ConnectionInfo ConnectionInfo
            {
            get
                {
                // The getter never returns null; a missing value is replaced by a new
                // ConnectionInfo(0) and stored, so later calls and WriteXml see that same object.
                if (null == m_connectionInfo)
                    m_connectionInfo = new ConnectionInfo(0);

                return m_connectionInfo;
                }
            set { m_connectionInfo = value; }
            }

        /// <summary>
        /// Implements the IXmlSerialization WriteXml
        /// </summary>
        /// <param name="writer"></param>
        public virtual void WriteXml(XmlWriter writer)
            {
            // Attributes must be written before any child element, so the identifier goes first;
            // with no identifier no attributes are written and ReadXml will build none.
            if (null != m_repositoryIdentifier)
                {
                writer.WriteAttributeString(m_csProviderID, m_repositoryIdentifier.ECPluginID);
                writer.WriteAttributeString(m_csLocation, m_repositoryIdentifier.Location);
                writer.WriteAttributeString(m_csImageMoniker, m_repositoryIdentifier.ImageMoniker);
                writer.WriteAttributeString(m_csDisplayLabel, m_repositoryIdentifier.DisplayLabel);
                writer.WriteAttributeString(m_csDescription, m_repositoryIdentifier.Description);
                }

            // The ConnectionInfo element is written even with no fields, so ReadXml always finds
            // it in the expected place; with no fields it closes as an empty element and ReadXml
            // takes its else branch.
            writer.WriteStartElement(m_csConnectionInfo);
            if (null != m_connectionInfo && null != m_connectionInfo.Fields)
                {
                foreach (ConnectionFieldInfo fieldInfo in m_connectionInfo.Fields)
                    {
                    writer.WriteStartElement(m_csField);
                    // The field ID becomes the name attribute and the value becomes the element's
                    // text.
                    writer.WriteAttributeString(m_csName, fieldInfo.ID);

                    // The encryption decision uses the plugin ID of the identifier; when no
                    // identifier is set the value is written as is. ReadXml makes the same decision by
                    // the same key, and the two must match or the value will not round-trip.
                    if (null != m_repositoryIdentifier && SecurityManager.IsFieldEncryptionNeeded(m_repositoryIdentifier.ECPluginID, fieldInfo.ID))
                        {
                        // The same second argument is passed to Decrypt in ReadXml; the two must
                        // stay identical for the value to round-trip.
                        writer.WriteString(SecurityManager.Encrypt(fieldInfo.Value, "ECObject"));
                        }
                    else
                        {
                        writer.WriteString(fieldInfo.Value);
                        }

                    writer.WriteEndElement();
                    }
                }
            writer.WriteEndElement();
            }

        /// <summary>
        /// Implements the IXmlSerialization GetSchema
        /// </summary>
        /// <returns></returns>
        public XmlSchema GetSchema()
            {
            // Returning null is how IXmlSerializable types say they supply no schema.
            return null;
            }

        /// <summary>
        /// Implements the IXmlSerialization ReadXml
        /// </summary>
        /// <param name="reader"></param>
        public virtual void ReadXml(XmlReader reader)
            {
            // Read the Connection Identifier
            string providerID = reader.GetAttribute(m_csProviderID);
            // All attributes are read while the reader is still on the outer element, before any
            // Read moves it away.
            string location = reader.GetAttribute(m_csLocation);
            string imageMoniker = reader.GetAttribute(m_csImageMoniker);
            string displayLabel = reader.GetAttribute(m_csDisplayLabel);
            string description = reader.GetAttribute(m_csDescription);

            // Only location is defaulted; a missing label, description or image moniker is passed
            // on as null.
            if (location == null)
                {
                location = string.Empty;
                }

            // Without a provider ID no identifier is built, and the fields below are then read
            // as is, as WriteXml wrote them.
            if (!string.IsNullOrEmpty(providerID))
                {
                // The argument order here is plugin ID, location, display label, description,
                // image moniker, which Clone repeats.
                m_repositoryIdentifier = new RepositoryIdentifier(providerID,
                                                               location,
                                                               displayLabel,
                                                               description,
                                                               imageMoniker);
                }
            // Move to Connection Info
            reader.Read();
            // Read leaves the outer start tag and MoveToContent skips whitespace, landing on the
            // ConnectionInfo start tag in the layout WriteXml produces.
            reader.MoveToContent();

            // if Connection Info exists
            if (reader.LocalName == m_csConnectionInfo && !reader.IsEmptyElement)
                {
                // Read all the fields
                reader.Read();
                // Fields are gathered in a list and turned into an array once the count is known.
                List<ConnectionFieldInfo> fieldInfoList = new List<ConnectionFieldInfo>();
                // The loop stops at the first node not named Field, which in written output is the
                // ConnectionInfo end tag.
                while (!reader.EOF)
                    {
                    reader.MoveToContent();
                    if (reader.LocalName != m_csField)
                        break;

                    ConnectionFieldInfo fieldInfo = new ConnectionFieldInfo();
                    // The ID is taken before ReadString moves the reader off the element and its
                    // attributes.
                    fieldInfo.ID = reader.GetAttribute(m_csName);
                    if (null != m_repositoryIdentifier && SecurityManager.IsFieldEncryptionNeeded(m_repositoryIdentifier.ECPluginID, fieldInfo.ID))
                        {
                        // Decryption mirrors the encryption test in WriteXml, so a field is
                        // decrypted only under the same plugin ID and field ID rule.
                        fieldInfo.Value = SecurityManager.Decrypt(reader.ReadString(), "ECObject");
                        }
                    else
                        {
                        fieldInfo.Value = reader.ReadString();
                        }

                    fieldInfoList.Add(fieldInfo);
                    // A non-empty value leaves the reader on the Field end tag, which
                    // ReadEndElement consumes; for an empty value a plain Read is used to step
                    // past the element instead.
                    if(!string.IsNullOrEmpty(fieldInfo.Value))
                        {
                        reader.ReadEndElement();
                        }
                    else
                        {
                        reader.Read();
                        }
                    }
                // Replaces any connection info held before, built from the fields in document
                // order.
                m_connectionInfo = new ConnectionInfo();
                m_connectionInfo.Fields = fieldInfoList.ToArray();
                // Consumes the ConnectionInfo end tag so the reader stands on whatever follows,
                // such as a Creation element in the derived class.
                reader.ReadEndElement();
                }
            // If we have no ConnectionInfo, move on to the next element.
            else
                {
                // For an empty ConnectionInfo element this single Read steps past it, and
                // m_connectionInfo keeps whatever value it already had.
                reader.Read();
                }
            }

        /// <summary>
        /// Renders the object out to a string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
            {
            // XmlSerializer on the runtime type calls WriteXml, so the text includes attributes,
            // fields and, for the derived class, the Creation element; encrypted values appear in
            // their written form.
            XmlSerializer ser = new XmlSerializer(this.GetType());
            TextWriter writer = new StringWriter(CultureInfo.InvariantCulture);
            ser.Serialize(writer, this);
            return writer.ToString();
            }

        public override int GetHashCode()
            {
            // Hashing the same text Equals compares keeps equal objects hashing alike; every call
            // serializes the whole object.
            return this.ToString().GetHashCode();
            }

        public override bool Equals(Object obj)
            {
            // Two objects are equal only if their runtime types match and their XML text is
            // identical, so field order and every attribute value count.
            return (GetType().Equals(obj.GetType())) &&
                     (ToString().Equals(obj.ToString()));
            }

        public virtual Object Clone()
            {
            // The identifier is rebuilt from its five values rather than shared.
            RepositoryIdentifier ri = null;
            if (null != m_repositoryIdentifier)
                {
                string pluginId = m_repositoryIdentifier.ECPluginID;
                string location = m_repositoryIdentifier.Location;
                string imageMoniker = m_repositoryIdentifier.ImageMoniker;
                string displayLabel = m_repositoryIdentifier.DisplayLabel;
                string description = m_repositoryIdentifier.Description;
                ri = new RepositoryIdentifier(pluginId, location, displayLabel, description, imageMoniker);
                }

            ConnectionInfo ci = null;
            // The field is read directly, so a null connection info stays null here instead of
            // being filled in by the getter.
            if (null != m_connectionInfo)
                {
                ci = new ConnectionInfo();
                if (null == m_connectionInfo.Fields)
                    {
                    ci.Fields = null;
                    }
                else
                    {
                    // Each field is copied into a new ConnectionFieldInfo; null entries and a null
                    // Fields array are kept as null.
                    ci.Fields = new ConnectionFieldInfo[m_connectionInfo.Fields.Length];
                    for (int i = 0; i < m_connectionInfo.Fields.Length; i++)
                        {
                        if (null == m_connectionInfo.Fields[i])
                            ci.Fields[i] = null;
                        else
                            ci.Fields[i] = new ConnectionFieldInfo(m_connectionInfo.Fields[i].ID,
                                                                   m_connectionInfo.Fields[i].Value);
                        }
                    }
                }
            // The clone shares no identifier, connection info or field objects with this instance.
            return new RepositoryConnectionInfo(ri, ci);
            }
        }


    /// <summary>
    /// Repository ConnectionInfo created as part of ECSchema Import or Export.
    /// </summary>
    public class CreatableRepositoryConnectionInfo : RepositoryConnectionInfo
        {
        /// <summary>
        /// Name of the child element written after ConnectionInfo and expected by ReadXml.
        /// </summary>
        private const string m_csCreation = "Creation";
        /// <summary>
        /// May be null; then WriteXml writes no Creation element.
        /// </summary>
        private RepositoryCreationInfo m_creationProperties;

        /// <summary>
        /// The constructor.
        /// </summary>
        public CreatableRepositoryConnectionInfo()
            {
            }

        /// <summary>
        /// The constructor.
        /// </summary>
        public CreatableRepositoryConnectionInfo(RepositoryIdentifier repositoryIdentifier,
                                                 ConnectionInfo connectionInfo) : this(repositoryIdentifier, connectionInfo, null)
            {
            }

        /// <summary>
        /// The constructor.
        /// </summary>
        public CreatableRepositoryConnectionInfo(RepositoryIdentifier repositoryIdentifier,
                                                 ConnectionInfo connectionInfo, RepositoryCreationInfo creationProperties)
            : base(repositoryIdentifier, connectionInfo)
            {
            m_creationProperties = creationProperties;
            }

        /// <summary>
        /// The Creation Info.
        /// </summary>
        public RepositoryCreationInfo CreationInfo
            {
            get { return m_creationProperties; }
            set { m_creationProperties = value; }
            }

        /// <summary>
        /// Implements the IXmlSerialization WriteXml
        /// </summary>
        /// <param name="writer"></param>
        public override void WriteXml(XmlWriter writer)
            {
            // The base call must come first because it writes the attributes, which have to
            // precede any child element; Creation then follows ConnectionInfo.
            base.WriteXml(writer);

            if (null != m_creationProperties)
                {
                writer.WriteStartElement(m_csCreation);
                // The creation info writes its create attribute onto the Creation element just
                // started, then its Property children.
                m_creationProperties.WriteXml(writer);
                writer.WriteEndElement();
                }
            }

        /// <summary>
        /// Implements the IXmlSerialization ReadXml
        /// </summary>
        /// <param name="reader"></param>
        public override void ReadXml(XmlReader reader)
            {
            // The base leaves the reader just past the ConnectionInfo element.
            base.ReadXml(reader);

            // If there is no ConnectionInfo and there is no creation info the reader will be on the next EndTag.
            if (reader.NodeType == XmlNodeType.EndElement)
                return;

            reader.MoveToContent();
            // Any element other than Creation at this point is rejected with a localized message
            // naming the expected and found names.
            if (reader.LocalName != m_csCreation)
                {
                throw ThrowingPolicy.Apply(new Exception(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.IncorrectNodeExpected0Found1, m_csCreation, reader.LocalName)));
                }
            m_creationProperties = new RepositoryCreationInfo();
            // The creation info consumes the whole Creation element, end tag included.
            m_creationProperties.ReadXml(reader);
            }

        public override Object Clone()
            {
            // The base clone is a base-class object; its parts are reused in a new derived
            // instance. Going through the ConnectionInfo property means a null connection info
            // comes back as a new ConnectionInfo(0).
            RepositoryConnectionInfo rci = (RepositoryConnectionInfo) base.Clone();

            RepositoryCreationInfo rcInfo = null;
            if (null != m_creationProperties)
                {
                // The creation info is copied rather than shared.
                rcInfo = (RepositoryCreationInfo) m_creationProperties.Clone();
                }

            CreatableRepositoryConnectionInfo crci = new CreatableRepositoryConnectionInfo(rci.RepositoryIdentifier,
                                                                                           rci.ConnectionInfo,
                                                                                           rcInfo);
            return crci;
            }
        }

    /// <summary>
    /// Repository Creation Info.
    /// </summary>
    public class RepositoryCreationInfo : IXmlSerializable, ICloneable
        {
        /// <summary>
        /// Attribute and element names used by this class's ReadXml and WriteXml.
        /// </summary>
        private const string m_csCreate = "create";
        private const string m_csProperty = "Property";
        private const string m_csName = "name";

        /// <summary>
        /// Initialized so Properties is never null on a new object; ReadXml swaps in a fresh
        /// dictionary.
        /// </summary>
        private Dictionary<string, string> m_properties = new Dictionary<string, string>();
        private bool m_createOnExchange;

        /// <summary>
        /// The constructor for serializable classes without a static constructor.
        /// </summary>
        public RepositoryCreationInfo()
            {
            }

        /// <summary>
        /// Defines if we should attempt to Create the Imported/Exported Schema.
        /// </summary>
        public bool CreateOnExchange
            {
            get { return m_createOnExchange; }
            set { m_createOnExchange = value; }
            }

        /// <summary>
        /// The Reposited Creation Info Properties.
        /// </summary>
        public Dictionary<string, string> Properties
            {
            get { return m_properties; }
            }


        /// <summary>
        /// Implements the IXmlSerialization GetSchema
        /// </summary>
        /// <returns></returns>
        public XmlSchema GetSchema()
            {
            return null;
            }

        /// <summary>
        /// Implements the IXmlSerialization ReadXml
        /// </summary>
        /// <param name="reader"></param>
        public void ReadXml(XmlReader reader)
            {
            // A fresh dictionary means reading discards any properties held before.
            m_properties = new Dictionary<string, string>();

            // See if we have been asked to create the schema if it doesn't exist.
            string createOnExchangeString = reader.GetAttribute(m_csCreate);
            if (null != createOnExchangeString)
                {
                // bool.Parse accepts the "True" and "False" that WriteXml writes, in any case, and
                // throws FormatException on other text; a missing attribute gives true.
                m_createOnExchange = bool.Parse(createOnExchangeString);
                }
            else
                {
                m_createOnExchange = true;
                }

            // If we are empty, there are no properties... This is ok
            if (!reader.IsEmptyElement)
                {
                // Read all the fields
                reader.Read();
                // The loop ends at the first node not named Property, normally the Creation end
                // tag.
                reader.MoveToContent();
                while (!reader.EOF)
                    {
                    reader.MoveToContent();
                    if (reader.LocalName != m_csProperty)
                        break;

                    string propertyName = reader.GetAttribute(m_csName);
                    string value = reader.ReadString();

                    // Add throws on a duplicate property name in the XML, and on a missing name
                    // attribute since the key is then null.
                    m_properties.Add(propertyName, value);

                    // After ReadString the reader is on the Property end tag; this Read moves past
                    // it.
                    reader.Read();
                    }
                }
            // Moves past the Creation end tag, or past the Creation element itself when it is
            // empty.
            reader.Read();
            }

        /// <summary>
        /// Implements the IXmlSerialization WriteXml
        /// </summary>
        /// <param name="writer"></param>
        public void WriteXml(XmlWriter writer)
            {
            // bool.ToString writes "True" or "False", which ReadXml parses back.
            writer.WriteAttributeString(m_csCreate, m_createOnExchange.ToString());

            foreach (KeyValuePair<string, string> keyValuePair in m_properties)
                {
                writer.WriteStartElement(m_csProperty);
                writer.WriteAttributeString(m_csName, keyValuePair.Key);
                writer.WriteString(keyValuePair.Value);
                writer.WriteEndElement();
                }
            }

        public Object Clone()
            {
            RepositoryCreationInfo rci = new RepositoryCreationInfo();

            rci.CreateOnExchange = this.m_createOnExchange;

            // Each key and value is copied into the clone's own dictionary, so later changes to
            // one side don't reach the other.
            if (null == this.m_properties)
                {
                rci.m_properties = null;
                }
            else
                {
                foreach (string s in this.m_properties.Keys)
                    {
                    string uri = this.m_properties[s];
                    rci.Properties.Add(s, uri);
                    }
                }
            return rci;
            }
        }
    }
