using System.Collections.Generic;
using System.Xml;
using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using Bentley.Serialization;

namespace Bentley.EC.Persistence.Query
    {
    /// <summary>
    /// Provides a parent class for all classes with support for Where functionality in a query.
    /// </summary>
    public abstract class WhereCriterion : IXmlSerializableWithContext, IExtendable 
        {
        private bool m_isCaseSensitive = true;
        private static string XmlElementName = "WhereCriterion";

        OptimizedDictionary<object> m_extendedData;
        
        /// <summary>
        /// Gets an object to set ExtendedData values.
        /// </summary>
        /// <value>
        /// A Bentley.Collections.IAddAndSetNamedValues interface.
        /// </value>
        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
            {
            // The dictionary is created on first write through the ref, so criteria that never use
            // extended data keep this field null.
            get { return OptimizedDictionary<object>.GetToAddAndSetNamedValues (ref m_extendedData); }
            }

        /// <summary>
        /// Gets extended data and an object to read them.
        /// </summary>
        /// <value>
        /// A Bentley.Collections.IReadAndRemoveNamedValues interface.
        /// </value>
        public IReadAndRemoveNamedValues<object> ExtendedData
            {
            get { return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues (m_extendedData); }
            }

        /// <summary>
        /// Gets or sets a value indicating whether the IsCaseSensitive field is set.
        /// </summary>
        /// <value>
        /// True if the criterion is case sensitive; otherwise false.
        /// </value>
        public virtual bool IsCaseSensitive 
            {
            get { return m_isCaseSensitive; }
            internal set { m_isCaseSensitive = value; }
            }

        /// <summary>
        /// Deserializes from XML.
        /// </summary>
        /// <param name="reader">The XmlReader to deserialize from.</param>
        /// <param name="parameters">Extra serialization parameters.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if input is null.</exception>
        public virtual void ReadXml (XmlReader reader, IExtendedParameters parameters)
            {
            if (null == reader)
                throw ThrowingPolicy.Apply (new System.ArgumentNullException ("reader"));

            // The element must be named WhereCriterion; subclasses that override this read the
            // same wrapper, so the name here and in WriteXml must stay identical.
            XmlHelper.MoveToExpectedElement (reader, XmlElementName);
            // A self-closing element has no extended data and no end tag, so it is skipped whole
            // rather than read as a start and end pair.
            if (reader.IsEmptyElement)
                {
                reader.Skip ();
                return;
                }

            // An element with a start tag but no children ends here, which leaves any extended
            // data already held in place.
            if (XmlHelper.ReadStartElementAndCheckForEnd (reader, XmlElementName))
                return;
            
            // Only an OptimizedDictionary payload is kept; any other deserialized object is
            // dropped and the existing extended data stays as it was.
            object obj = DynamicXmlSerializer.Deserialize (reader, parameters);
            OptimizedDictionary<object> ext = obj as OptimizedDictionary<object>;
            if (null != ext)
                m_extendedData = ext;

            // The end element is read in every case, so the reader is left just past this
            // criterion for the caller.
            XmlHelper.ReadEndElement (reader, XmlElementName);
            return;
            }

        /// <summary>
        /// Serializes to XML.
        /// </summary>
        /// <param name="writer">The XmlWriter to serialize to.</param>
        /// <param name="parameters">Extra serialization parameters.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if input is null.</exception>
        public virtual void WriteXml (XmlWriter writer, IExtendedParameters parameters)
            {
            if (null == writer)
                throw ThrowingPolicy.Apply (new System.ArgumentNullException ("writer"));

            // The type attribute written next lets the dynamic serializer rebuild the concrete
            // subclass when reading back.
            writer.WriteStartElement (XmlElementName, ECQuery.XmlNamespace_1_0);
            DynamicXmlSerializer.WriteTypeAttribute (writer, this);

            // Extended data is written only when some exists, which yields an element with no
            // children that ReadXml treats as empty.
            if (null != m_extendedData)
                {
                DynamicXmlSerializer.Serialize (writer, parameters, (object) m_extendedData);
                }

            writer.WriteEndElement ();
            }

        /// <summary>
        /// Get the ECSql representation of this WhereCritera.
        /// </summary>
        /// <param name="ecClass">Class this expression is against</param>
        /// <param name="classToAliasMap">Map of needed classes to aliases</param>
        /// <returns>String representation of ECSql</returns>
        public virtual string ToECSql (IECClass ecClass, Dictionary <string, string> classToAliasMap)
            {
            // Subclasses without their own ECSql form fall back to ToString, so that text must
            // already be valid ECSql for them.
            return ToString();
            }

        public virtual TResult AcceptEvaluator<TResult> (IWhereCriterionEvaluator<TResult> evaluator)
            {
            ArgumentChecker.ThrowIfNull (evaluator, "evaluator");
            // The base type sends itself to CatchUnknown; subclasses known to evaluators override
            // this to call their specific method.
            return evaluator.CatchUnknown (this);
            }

        public virtual void AcceptVisitor (IWhereCriterionVisitor visitor)
            {
            ArgumentChecker.ThrowIfNull (visitor, "visitor");
            visitor.CatchUnknown (this);
            }

        }
    }
