using System;

using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

using Bentley.Exceptions;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Identifies an instance by its schema name, class name and instance id.
    /// </summary>
    [Serializable()]
    public class ECKey : IECKey, IXmlSerializable
        {
        public ECKey ()
            {
            }
        /// <summary>
        /// Contructor
        /// </summary>
        public ECKey (string className, string instanceId)
            : this ((string)null, className, instanceId)
            {
            // The chained constructor already sets these fields, so these two assignments repeat
            // it and leave the schema name null.
            m_className  = className;
            m_instanceId = instanceId;
            }
        /// <summary>
        /// Constructor
        /// </summary>
        public ECKey (string schemaName, string className, string instanceId)
            {
            m_className = className;
            m_schemaName = schemaName;
            m_instanceId = instanceId;
            }
        /// <summary>
        /// Constructor that builds the key for the instance.
        /// </summary>
        public ECKey (IECInstance instance)
            : this (instance.ClassDefinition.Schema.Name, instance.ClassDefinition.Name, instance.InstanceId)
            {
            }
        /// <summary>
        /// The Class Name part of the key.
        /// </summary>
        public string ClassName 
            {
            get {return m_className;}
            }
        /// <summary>
        /// The Schema Name part of the key.  This may be null.
        /// </summary>
        public string SchemaName
            {
            get { return m_schemaName; }
            }
        /// <summary>
        /// The instance id part of the key.
        /// </summary>
        public string InstanceId
            {
            get {return m_instanceId;}
            }
        /// <summary>
        /// Test for equals.
        /// </summary>
        public override bool Equals(Object obj)
            {
            ECKey instanceKey = obj as ECKey;
            if (instanceKey == null)
                return false;
            else
                return (SchemaName == instanceKey.SchemaName) && (ClassName == instanceKey.ClassName) && (InstanceId == instanceKey.InstanceId);
            }

        /// <summary>
        /// Get a hash code for the object
        /// </summary>
        public override int GetHashCode()
            {
            // Joins the parts with no separator, so keys whose parts only split differently, such
            // as "ab"+"c" and "a"+"bc", share a hash code; Equals still tells them apart.
            string s = SchemaName + ClassName + InstanceId;
            return s.GetHashCode();
            }
        /// <summary>
        /// Method that compares two keys for a match
        /// </summary>
        public bool Compare(IECKey compareKey)
            {
            // Only another ECKey can match; any other IECKey implementation returns false even
            // with equal parts.
            ECKey ecKey = compareKey as ECKey;
            if (ecKey == null)
                return false;
            // Instance id is compared first, since it is the part most likely to differ, so a
            // mismatch can return early.
            if (InstanceId != ecKey.InstanceId)
                return false;
            if (ClassName != ecKey.ClassName)
                return false;
            if (SchemaName != ecKey.SchemaName)
                return false;

            return true;
            }

        /// <summary>
        /// Method that compares an instance with the key.
        /// </summary>
        public bool IsKeyForInstance(IECInstance instance)
            {
            // Null is an argument error here, while Compare simply returns false for a null key.
            if (instance == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));
            if (InstanceId != instance.InstanceId)
                return false;
            if (ClassName != instance.ClassDefinition.Name)
                return false;
            if (SchemaName != instance.ClassDefinition.Schema.Name)
                return false;

            return true;
            }

        #region IXmlSerializable Members

        public virtual XmlSchema GetSchema()
            {
            return null;
            }
        public virtual void WriteXml(XmlWriter writer)
            {
            // Null parts are left out as attributes, so after ReadXml they come back as null
            // rather than as empty strings.
            if (null != m_className)
                    writer.WriteAttributeString("className", m_className);
            if (null != m_instanceId)
                writer.WriteAttributeString("instanceId", m_instanceId);
            if (null != m_schemaName)
                writer.WriteAttributeString("schemaName", m_schemaName);
            }
        public virtual void ReadXml(XmlReader reader)
            {
            m_className        = reader.GetAttribute ("className");
            m_instanceId       = reader.GetAttribute ("instanceId");
            m_schemaName       = reader.GetAttribute ("schemaName");
            // Moves past the key element so the caller's reader is left positioned after it.
            reader.Read();
            }
        #endregion

        private static string NonNullString(string s)
            {
            return s != null ? s : "[null]";
            }

        /// <summary>
        /// Returns a string representation of this key in the form "ECKey{schemaName:className:instanceId}".
        /// </summary>
        public override string ToString()
            {
            // Null parts print as "[null]", so a null part and an empty part look different in the
            // output.
            return "ECKey" + "{" + NonNullString(SchemaName) + ":" + NonNullString(ClassName) + ":" + NonNullString(InstanceId) + "}";
            }

        private string          m_className;
        private string          m_instanceId;
        private string          m_schemaName;
        }
    }
