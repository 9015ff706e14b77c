using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using System.Globalization;

using Bentley.Exceptions;

namespace Bentley.ECExchange
    {
    /// <summary>
    /// Map one source property to one target property.
    /// </summary>
    public class PropertyMapper : IXmlSerializable
        {
        private const string TAG_SOURCE = "source";
        private const string TAG_TARGET = "target";
        private const string TAG_REGEX = "regex";
        private const string TAG_SPLIT = "split";

        private string m_targetPropertyName;
        private string m_sourcePropertyName;
        private string m_pattern;
        /// <summary>
        /// -1 marks "no split index": only the four-argument constructor or a "split" attribute
        /// sets it, and WriteXml leaves the attribute out while it is still -1.
        /// </summary>
        private int m_splitIndex = -1;

        /// <summary>
        /// The name of target property.
        /// </summary>
        public string TargetPropertyName
            {
            get { return m_targetPropertyName; }
            set { m_targetPropertyName = value; }
            }

        /// <summary>
        /// The name of source property.
        /// </summary>
        public string SourcePropertyName
            {
            get { return m_sourcePropertyName; }
            set { m_sourcePropertyName = value; }
            }

        /// <summary>
        /// Only the pattern decides whether splitting happens; a mapper read from XML with a
        /// "regex" attribute and no "split" attribute keeps index -1 and so maps every value to
        /// null.
        /// </summary>
        internal bool HasRegex
            {
            get { return m_pattern != null; }
            }

        /// <summary>
        /// Creates an instance of PropertyMapper.
        /// </summary>
        public PropertyMapper()
            {
            }

        /// <summary>
        /// Creates an instance of PropertyMapper with source and target property names. 
        /// In transfer from source to target, the source property will be mapped to target as is.
        /// </summary>
        /// <param name="sourcePropertyName">Name of the source property.</param>
        /// <param name="targetPropertyName">Name of the target property.</param>
        public PropertyMapper(string sourcePropertyName, string targetPropertyName)
            {
            if (sourcePropertyName == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourcePropertyName"));
                }

            if (targetPropertyName == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("targetPropertyName"));
                }

            this.m_sourcePropertyName = sourcePropertyName;
            this.m_targetPropertyName = targetPropertyName;
            }

        /// <summary>
        /// Creates an instance of PropertyMapper with source and target property name, regular expression and split index. 
        /// In the transfer from source to target, the value of source property will first be splitted into parts using the regular expression.
        /// The part specified by 'splitIndex' will be the value of the target property. If the the splitIndex is greater or equal to
        /// number of parts, the target value is NULL.
        /// </summary>
        /// <param name="sourcePropertyName">Name of the source property.</param>
        /// <param name="targetPropertyName">Name of the target property.</param>
        /// <param name="pattern">The regular expression pattern.</param>
        /// <param name="splitIndex">The split index.</param>
        public PropertyMapper(string sourcePropertyName, string targetPropertyName, string pattern, int splitIndex)
            {
            if (sourcePropertyName == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourcePropertyName"));
                }

            if (targetPropertyName == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("targetPropertyName"));
                }

            // Zero is the first part; an index past the last part is allowed here and simply
            // yields null at transfer time.
            if (splitIndex < 0)
                {
                throw ThrowingPolicy.Apply(new ArgumentOutOfRangeException("splitIndex"));
                }

            this.m_sourcePropertyName = sourcePropertyName;
            this.m_targetPropertyName = targetPropertyName;
            // A null pattern is accepted, which turns this mapper into a plain copy even though a
            // split index was given.
            this.m_pattern = pattern;
            this.m_splitIndex = splitIndex;
            }

        /// <summary>
        /// Returns the source value unchanged when there is no pattern; otherwise returns one split
        /// part or null. For example, pattern "-" on "A-B-C" gives parts A, B, C, so index 1 yields
        /// "B" and index 3 yields null.
        /// </summary>
        internal object GetTargetValue(object inputValue)
            {
            // Without a pattern, null and non-string values pass straight through; the null check
            // below applies only to the split path.
            if (!HasRegex)
                {
                return inputValue;
                }

            if (inputValue == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("inputValue"));
                }

            // A non-string input is converted to its invariant-culture text before it reaches
            // Regex.Split.
            string sourceValue = inputValue as string ?? Convert.ToString(inputValue, CultureInfo.InvariantCulture);
            // The pattern is compiled on every call, so an invalid pattern only shows up here, at
            // transfer time, not in the constructor or ReadXml.
            Regex regex = new Regex(m_pattern);
            string[] parts = regex.Split(sourceValue);
            // The negative test covers the -1 default left by ReadXml when no split attribute was
            // present.
            if (m_splitIndex >= parts.Length || m_splitIndex < 0)
                {
                return null;
                }
            else
                {
                return parts[m_splitIndex];
                }
            }

        #region IXmlSerializable Members
        /// <summary>
        /// Not used.
        /// </summary>
        /// <returns>throws exception when invoking</returns>
        public XmlSchema GetSchema()
            {
            throw new Exception(LocalizedStrings.TheMethodOrOperationIsNotImplemented);
            }

        /// <summary>
        /// Initializes this instance from an Xml node.
        /// </summary>
        /// <param name="reader"></param>
        public void ReadXml(XmlReader reader)
            {
            // Missing attributes come back as null, so a mapper read from XML may have null names
            // even though the constructors reject them.
            m_sourcePropertyName = reader.GetAttribute(TAG_SOURCE);
            m_targetPropertyName = reader.GetAttribute(TAG_TARGET);
            m_pattern = reader.GetAttribute(TAG_REGEX);
            string splitIndex = reader.GetAttribute(TAG_SPLIT);
            if (splitIndex != null)
                {
                // Parsed with the invariant culture to match WriteXml; a non-numeric value throws
                // here.
                m_splitIndex = int.Parse(splitIndex, CultureInfo.InvariantCulture);
                }
            }

        /// <summary>
        /// Saves this instance to XML writer.
        /// </summary>
        /// <param name="writer">The XML writer.</param>
        public void WriteXml(XmlWriter writer)
            {
            writer.WriteAttributeString(TAG_SOURCE, m_sourcePropertyName);
            writer.WriteAttributeString(TAG_TARGET, m_targetPropertyName);
            if (m_pattern != null)
                {
                writer.WriteAttributeString(TAG_REGEX, m_pattern);
                }

            // Writing only when the index is not -1 lets a plain mapper round-trip without a split
            // attribute.
            if (-1 != m_splitIndex)
                {
                writer.WriteAttributeString(TAG_SPLIT, m_splitIndex.ToString(CultureInfo.InvariantCulture));
                }
            }
        #endregion
        }
    }
