using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;

using Bentley.ECExchange;
using Bentley.Exceptions;
using Bentley.Serialization;


namespace Bentley.ECExchange
    {
    /// <summary>
    /// Maps properties and class names between ECClasses.
    /// </summary>
    public class SchemaMapClass : IXmlSerializable
        {
        const string TAG_SOURCE                 = "source";
        const string TAG_TARGET                 = "target";
        
        string m_sourceClassName;
        string m_targetClassName;
        
        //Properties can be mapped into multiple values
        Dictionary<string, List<PropertyMapper>> m_propertyMap;

        /// <summary>
        /// Gets/Sets the Source class name
        /// </summary>
        public string SourceClassName
            {
            get { return m_sourceClassName; }
            set { m_sourceClassName = value; }
            }

        /// <summary>
        /// Gets/Sets the Target class name
        /// </summary>
        public string TargetClassName
            {
            get { return m_targetClassName; }
            set { m_targetClassName = value; }
            }

        /// <summary>
        /// Number of properties mapped
        /// </summary>
        public int NumProperties
            {
            // Counts distinct source properties, not the number of mappers.
            get { return m_propertyMap.Count; }
            }

        /// <summary>
        /// The constructor for serializable classes without a static constructor.
        /// </summary>
        public SchemaMapClass()
            {
            m_propertyMap = new Dictionary<string, List<PropertyMapper>>();
            }

        /// <summary>
        /// Maps two properties
        /// </summary>
        /// <param name="sourceProperty">Source Property name</param>
        /// <param name="targetProperty">Target Property name</param>
        public void AddPropertyMap(string sourceProperty, string targetProperty)
            {
            if (null == sourceProperty)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourceProperty"));
                }

            if (null == targetProperty)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("targetProperty"));
                }

            //PropertyMapper taps into source value and creates a target value using the pattern and the split index
            PropertyMapper mapper = new PropertyMapper(sourceProperty, targetProperty);

            // Repeated calls with the same source append further targets instead of replacing the
            // earlier ones.
            if(!m_propertyMap.ContainsKey(sourceProperty))
                {
                m_propertyMap[sourceProperty] = new List<PropertyMapper>();
                }

            m_propertyMap[sourceProperty].Add(mapper);
            }

        /// <summary>
        /// Maps two properties
        /// </summary>
        /// <param name="sourceProperty">Source Property name</param>
        /// <param name="targetProperty">Target Property name</param>
        /// <param name="pattern">Pattern to populate new values</param>
        /// <param name="splitIndex">Index to save part of the source value</param>
        public void AddPropertyMap(string sourceProperty, string targetProperty, string pattern, int splitIndex)
            {
            if (null == sourceProperty)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourceProperty"));
                }

            if (null == targetProperty)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("targetProperty"));
                }

            //PropertyMapper taps into source value and creates a target value using the pattern and the split index
            PropertyMapper mapper = new PropertyMapper(sourceProperty, targetProperty, pattern, splitIndex);

            if(!m_propertyMap.ContainsKey(sourceProperty))
                {
                m_propertyMap[sourceProperty] = new List<PropertyMapper>();
                }

            m_propertyMap[sourceProperty].Add(mapper);
            }

        /// <summary>
        /// Retrieves the property names mapped to a specific ECProperty in the source class
        /// </summary>
        /// <param name="sourceProperty">Source property name</param>
        /// <returns>List of target property names mapped to the source propertyName. Null if no mapping exists.</returns>
        public List<string> GetMappedPropertyNames(string sourceProperty)
            {
            if (null == sourceProperty)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourceProperty"));
                }

            if(!m_propertyMap.ContainsKey(sourceProperty))
                {
                return null;
                }

            List<string> properties = new List<string>();
            foreach (PropertyMapper mapper in m_propertyMap[sourceProperty])
                {
                properties.Add(mapper.TargetPropertyName);
                }

            return properties;
            }

        /// <summary>
        /// Retrieve Target Value pair based on the source property and inputValue
        /// </summary>
        /// <param name="sourceProperty">Source property name</param>
        /// <param name="inputValue">Input value</param>
        /// <returns>Dictionary of target property and mapped value from the inputValue</returns>
        public Dictionary<string, object> GetMappedPropertyValues(string sourceProperty, object inputValue)
            {
            if (null == sourceProperty)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourceProperty"));
                }

            if (null == inputValue)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("inputValue"));
                }

            if (!m_propertyMap.ContainsKey(sourceProperty))
                {
                return null;
                }

            Dictionary<string, object> propertyValueMap = new Dictionary<string, object>();
            foreach (PropertyMapper mapper in m_propertyMap[sourceProperty])
                {
                // Add throws if two mappers of one source share a target name.
                propertyValueMap.Add(mapper.TargetPropertyName, mapper.GetTargetValue(inputValue));
                }

            return propertyValueMap;
            }
        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
            {
            throw new Exception("The method or operation is not implemented.");
            }

        public void ReadXml(System.Xml.XmlReader reader)
            {
            m_sourceClassName = reader.GetAttribute(TAG_SOURCE);

            if (null == m_sourceClassName)
                {
                throw ThrowingPolicy.Apply(new XmlFormatError(String.Format(CultureInfo.InvariantCulture, LocalizedStrings.Missing0Attribute, TAG_SOURCE), reader));
                }

            m_targetClassName = reader.GetAttribute(TAG_TARGET);

            // An empty target is rejected, but an empty source is allowed; only a missing source
            // is an error.
            if (String.IsNullOrEmpty(m_targetClassName))
                {
                throw ThrowingPolicy.Apply(new XmlFormatError(String.Format(CultureInfo.InvariantCulture, LocalizedStrings.Missing0Attribute, TAG_TARGET), reader));
                }

            // If we are empty, there are no propertyMappers... This is ok
            if (reader.NodeType != XmlNodeType.EndElement && !reader.IsEmptyElement)
                {
                while (true)
                    {
                    // Advances into the element first, then past each mapper once the serializer
                    // has consumed it. Because there is no MoveToContent, whitespace nodes are not
                    // skipped, and the manager's loader turns them off.
                    reader.Read();

                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;

                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(PropertyMapper));
                    PropertyMapper mapper = serializer.Deserialize(reader) as PropertyMapper;
                    if (null != mapper)
                        {
                        if(!m_propertyMap.ContainsKey(mapper.SourcePropertyName))
                            {
                            m_propertyMap[mapper.SourcePropertyName] = new List<PropertyMapper>();
                            }

                        m_propertyMap[mapper.SourcePropertyName].Add(mapper);
                        }
                    }
                }
            // Consumes the end tag, or the self-closing element, so the enclosing reader resumes
            // at the next SchemaMapClass.
            if (reader.NodeType == XmlNodeType.EndElement)
                reader.ReadEndElement();
            else reader.Read();
            }
            

        public void WriteXml(System.Xml.XmlWriter writer)
            {
            writer.WriteAttributeString(SchemaMapClass.TAG_SOURCE, this.m_sourceClassName);
            writer.WriteAttributeString(SchemaMapClass.TAG_TARGET, this.m_targetClassName);

            // Mappers are written flat; ReadXml groups them again by source property.
            foreach(List<PropertyMapper> mapperList in m_propertyMap.Values)
                {
                foreach(PropertyMapper mapper in mapperList)
                    {
                    writer.WriteStartElement("PropertyMapper");
                    mapper.WriteXml(writer);
                    writer.WriteEndElement();
                    }
                }
            }
        #endregion
        }
    }
