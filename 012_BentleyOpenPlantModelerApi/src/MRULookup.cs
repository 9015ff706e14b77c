/*
 * Keeps one remembered value string per property name and moves that map to and from XML. Read
 * consumes LookupItem elements up to the closing MRULookup tag, passing each PropertyName
 * attribute and Value child text to AddProperty. Because AddProperty overwrites, a name repeated
 * in the XML keeps its last value. Write emits the same LookupItem/Value shape that Read parses.
 */
using System.Collections.Generic;
using System.Xml;

namespace Bentley.OpenPlant.Modeler.Api
    {
    /// <summary>
    /// MRU lookup values for ECInstances of a given class
    /// </summary>
    class MRULookup
        {
        /// <summary>
        /// Keyed by property name, with one value per name.
        /// </summary>
        Dictionary<string, string> _properties;
        #region PUBLIC METHODS FOR MRULookup
        public MRULookup
            (
            )
            {
            _properties = new Dictionary<string, string>();
            }

        public void Read
            (
            XmlTextReader xmlReader
            )
            {
            // Reading continues from wherever the caller left the reader and stops at the first
            // MRULookup end tag, or at end of input if there is none.
            while (xmlReader.Read())
                {
                switch (xmlReader.NodeType)
                    {
                    case XmlNodeType.EndElement:
                        if ("MRULookup" == xmlReader.Name)
                            {
                            return;
                            }
                        break;
                    case XmlNodeType.Element:
                        if ("LookupItem" == xmlReader.Name)
                            {
                            string propertyName = xmlReader.GetAttribute("PropertyName");
                            string value = "";
                            // An XmlException while reading the value does not abort the loop: the
                            // item is still added, with an empty value.
                            try
                                {
                                xmlReader.MoveToContent();
                                // ReadToDescendant searches only inside the current LookupItem, so
                                // an item without a Value child keeps the empty default.
                                if (xmlReader.ReadToDescendant("Value"))
                                    {
                                    value = xmlReader.ReadElementString();
                                    }
                                }
                            catch (XmlException )
                                {
                                value = "";
                                }
                            AddProperty(propertyName, value);
                            }
                        break;

                    }
                }
            }
        public void Write
            (
            XmlTextWriter xmlWriter
            )
            {
            // Items are written in the dictionary's enumeration order.
            foreach (KeyValuePair<string, string> pair in _properties)
                {
                string name = (string)pair.Key;
                string value = (string)pair.Value;

                xmlWriter.WriteStartElement("LookupItem");
                xmlWriter.WriteAttributeString("PropertyName", name);
                xmlWriter.WriteElementString("Value", value);
                xmlWriter.WriteEndElement();
                }
            }

        public string GetPropertyValue
            (
            string propertyName
            )
            {
            if (_properties.ContainsKey(propertyName))
                {
                return _properties[propertyName];
                }
            else
                {
                // Null lets callers tell an unknown name apart from a stored empty value.
                return null;
                }
            }

        public List<string> GetProperties
            (
            )
            {
            // The names go into a new list, so changing that list does not change the lookup.
            List<string> returnList = new List<string>();
            foreach (KeyValuePair<string, string> pair in _properties)
                {
                returnList.Add((string)pair.Key);
                }
            return returnList;
            }

        public int AddProperty
            (
            string propertyName,
            string valueString
            )
            {
            if (!_properties.ContainsKey(propertyName))
                {
                _properties.Add(propertyName, valueString);
                }
            else
                {
                _properties[propertyName] = valueString;
                }
            // The result is always 0, whether the name was added or its value replaced.
            return 0;
            }

        #endregion
        }
    }
