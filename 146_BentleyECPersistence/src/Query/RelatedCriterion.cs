/*
 * Models a query condition that follows a relationship. A required QueryRelatedClassSpecifier
 * names the relationship and the related class, and two optional WhereCriteria filter the related
 * class and the relationship class. The constructors and the private setter reject a null
 * specifier, and the criteria getters create an empty WhereCriteria on first access. WriteXml
 * writes the specifier and each non-null criteria inside an Expression element, switching the
 * serialization class context so nested criteria are written against the right class. ReadXml
 * reads those children back in any order, and ToString and ToECSql render only the related-class
 * criteria.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Bentley.Serialization;
using Bentley.Collections;
using Bentley.Exceptions;
using Bentley.ECObjects.Schema;

namespace Bentley.EC.Persistence.Query
    {
    /// <summary>
    /// RelatedClassWhereCriterion represents a list of relational operations between
    /// properties of a related class. 
    /// </summary>
    public class RelatedCriterion : WhereCriterion
        {
        /// <summary>
        /// Element name shared by ReadXml and WriteXml; changing it stops XML written under the old
        /// name from being read.
        /// </summary>
        private static string XmlElementName = "Expression";

        /// <summary>
        /// Required: every public constructor routes it through the RelatedClassSpecifier setter,
        /// which throws on null.
        /// </summary>
        private QueryRelatedClassSpecifier     m_relationshipSpecifier;
        /// <summary>
        /// Both criteria fields stay null until a constructor, ReadXml or a getter sets them.
        /// WriteXml tests the fields, not the getters, so just reading RelatedWhereCriteria (as
        /// ToString and ToECSql do) makes a later WriteXml emit an empty RelatedWhereCriteria
        /// element.
        /// </summary>
        private WhereCriteria                  m_relatedWhereCriteria;
        private WhereCriteria                  m_relationshipWhereCriteria;

        /// <summary>
        /// Leaves every field null, including the specifier, which then stays null unless ReadXml
        /// finds one.
        /// </summary>
        private RelatedCriterion() 
            {
            }

        public RelatedCriterion(QueryRelatedClassSpecifier relationshipSpecifier)
            {
            this.RelatedClassSpecifier = relationshipSpecifier;
            }
            
        public RelatedCriterion(QueryRelatedClassSpecifier relationshipSpecifier, WhereCriteria relatedWhereCriteria)
            {
            this.RelatedClassSpecifier = relationshipSpecifier;
            
            if (null == relatedWhereCriteria)
                throw new ArgumentNullException ("relatedWhereCriteria");
            
            m_relatedWhereCriteria = relatedWhereCriteria;
            }

        /// <summary>
        /// Unlike the two-argument overload, this one requires both criteria; pass an empty
        /// WhereCriteria instead of null to leave one side unfiltered.
        /// </summary>
        public RelatedCriterion(QueryRelatedClassSpecifier relationshipSpecifier, WhereCriteria relatedWhereCriteria, WhereCriteria relationshipWhereCriteria)
            {
            this.RelatedClassSpecifier = relationshipSpecifier;
            
            if (null == relatedWhereCriteria)
                throw new ArgumentNullException ("relatedWhereCriteria");

            if (null == relationshipWhereCriteria)
                throw new ArgumentNullException ("relationshipWhereCriteria");

            m_relatedWhereCriteria = relatedWhereCriteria;
            m_relationshipWhereCriteria = relationshipWhereCriteria;
            }
            
        /// <summary>
        /// Gets a WhereCriteria for the related class.
        /// </summary>
        public WhereCriteria RelatedWhereCriteria
            {
            get 
                {
                // Because of this lazy creation the getter never returns null, but it also makes
                // the criteria count as present for WriteXml.
                if (null == m_relatedWhereCriteria)
                    m_relatedWhereCriteria = new WhereCriteria();
                
                return m_relatedWhereCriteria;
                }
            }
                 
        /// <summary>
        /// Gets a WhereCriteria for the relationship class.
        /// </summary>
        public WhereCriteria RelationshipWhereCriteria
            {
            get 
                {
                if (null == m_relationshipWhereCriteria)
                    m_relationshipWhereCriteria = new WhereCriteria();
        
                return m_relationshipWhereCriteria;
                }
            }

        /// <summary>
        /// The relationship by which the related class is being queried.
        /// </summary>        
        public QueryRelatedClassSpecifier RelatedClassSpecifier
            {
            get {return m_relationshipSpecifier;}
            // Private, so the specifier cannot be replaced from outside after construction;
            // ReadXml changes it by writing the field directly.
            private set 
                {
                if (null == value)
                    throw new ArgumentNullException ("value");

                m_relationshipSpecifier = value;
                }
            }

        /// <summary>
        /// Overriden to deserialize RelatedCriterion from XML
        /// </summary>
        public override void ReadXml (XmlReader reader, IExtendedParameters parameters)
            {
            if (reader == null)
                throw new ArgumentNullException ("reader");

            // Positions on the Expression element before the emptiness check; an empty element is
            // skipped and leaves every field unchanged.
            XmlHelper.MoveToExpectedElement (reader, XmlElementName);
                    
            // check if we have an empty element
            if (reader.IsEmptyElement)
                {
                reader.Skip ();
                return;
                }
                
            // Consumes the start tag so that base.ReadXml and the loop below see the child
            // elements.
            XmlHelper.ReadStartElement (reader);
            
            // Deserialize the base properties that all WhereCriterion expressions have            
            base.ReadXml (reader, parameters);

            while (reader.IsStartElement ())
                {
                // Children are matched by name, so their order in the XML does not matter; a
                // repeated element overwrites what was read before it.
                if (reader.IsStartElement ("RelatedWhereCriteria"))
                    {
                    XmlHelper.ReadStartElement (reader);

                    m_relatedWhereCriteria = (WhereCriteria)DynamicXmlSerializer.Deserialize (reader, parameters);

                    XmlHelper.ReadEndElement (reader, "RelatedWhereCriteria");
                    }
                else if (reader.IsStartElement ("RelationshipWhereCriteria"))
                    {
                    XmlHelper.ReadStartElement (reader);

                    m_relationshipWhereCriteria = (WhereCriteria)DynamicXmlSerializer.Deserialize (reader, parameters);

                    XmlHelper.ReadEndElement (reader, "RelationshipWhereCriteria");
                    }
                else
                    {
                    // Any other child is deserialized from its type attribute; a result that is
                    // not a QueryRelatedClassSpecifier is dropped and the current specifier kept.
                    QueryRelatedClassSpecifier relatedClassSpecifier = DynamicXmlSerializer.Deserialize (reader, parameters) as QueryRelatedClassSpecifier;

                    if (null != relatedClassSpecifier)
                        m_relationshipSpecifier = relatedClassSpecifier;
                    }
                
                // Skips whitespace and comments so IsStartElement tests the next real element; the
                // loop ends at the closing tag.
                reader.MoveToContent ();
                }

            XmlHelper.ReadEndElement (reader, XmlElementName);
            }

        /// <summary>
        /// Overriden to serialize RelatedCriterion to XML
        /// </summary>
        /// <param name="writer">XmlWriter used that is writing XML</param>
        public override void WriteXml (XmlWriter writer, IExtendedParameters parameters)
            {
            if (writer == null)
                throw new ArgumentNullException ("writer");

            writer.WriteStartElement(XmlElementName, ECQuery.XmlNamespace_1_0);

            // Records the concrete type so DynamicXmlSerializer can recreate a RelatedCriterion
            // when reading.
            DynamicXmlSerializer.WriteTypeAttribute (writer, this);
            
            // Serialize the base properties that all WhereCriterion expressions have            
            base.WriteXml (writer, parameters);

            // Write Relationship Specifier            
            if (null != m_relationshipSpecifier)
                DynamicXmlSerializer.Serialize (writer, parameters, m_relationshipSpecifier);

            IECClass clazz = null;
            // Remembers any class context the caller set, because the blocks below overwrite it.
            bool hasCurrentClass = NamedValueAccessor<QuerySerializationClassContext, IECClass>.TryGetFrom (parameters, out clazz);           

            // Serialize the where criteria
            
            if (null != m_relatedWhereCriteria)
                {
                // Nested criteria refer to properties of the related class, so that class becomes
                // the context while they are written.
                NamedValueAccessor<QuerySerializationClassContext, IECClass>.SetIn (parameters, this.RelatedClassSpecifier.RelatedClass);
                writer.WriteStartElement("RelatedWhereCriteria", ECQuery.XmlNamespace_1_0);           
                DynamicXmlSerializer.Serialize (writer, parameters, this.RelatedWhereCriteria);
                writer.WriteEndElement();
                }

            if (null != m_relationshipWhereCriteria)
                {
                // Relationship criteria refer to properties of the relationship class instead.
                NamedValueAccessor<QuerySerializationClassContext, IECClass>.SetIn (parameters, this.RelatedClassSpecifier.RelationshipClass);
                writer.WriteStartElement("RelationshipWhereCriteria", ECQuery.XmlNamespace_1_0);
                DynamicXmlSerializer.Serialize (writer, parameters, this.RelationshipWhereCriteria);     
                writer.WriteEndElement();
                }

            // Put the old class back in
            if (hasCurrentClass)
                NamedValueAccessor<QuerySerializationClassContext, IECClass>.SetIn (parameters, clazz);

            // The caller's context has been restored if it had one; otherwise the class set last
            // above stays in parameters after this returns.
            writer.WriteEndElement();
            }

        /// <summary>
        /// Returns a string representation of the WhereCriteria clause.        
        /// </summary>
        /// <returns>A string that represents the current WhereCriteria clause.</returns>
        public override String ToString ()
            {
            StringBuilder sb = new StringBuilder();
            
            // Relationship Specifier
            sb.Append (RelatedClassSpecifier.ToString() + "(");
            // With a specifier rendering as S and one criterion C the result is S((C)), since
            // WhereCriteria.ToString adds its own parentheses; RelationshipWhereCriteria is not
            // rendered.
            sb.Append (RelatedWhereCriteria.ToString ());            
            sb.Append (")");
            
            return sb.ToString();
            }

        public override string ToECSql (IECClass ecClass, Dictionary<string, string> classToAliasMap)
            {
            // Ignores the ecClass argument and renders against the related class.
            // WhereCriteria.ToECSql returns null when it holds no criterion, and the relationship
            // criteria are left out.
            return RelatedWhereCriteria.ToECSql (this.RelatedClassSpecifier.RelatedClass, classToAliasMap);
            }

        /// <see cref="WhereCriterion.AcceptEvaluator">   
        /// </see>
        public override TResult AcceptEvaluator<TResult>(IWhereCriterionEvaluator<TResult> evaluator)
            {
            ArgumentChecker.ThrowIfNull (evaluator, "evaluator");

            // Double dispatch: the evaluator runs its RelatedCriterion handling and its result is
            // returned.
            return evaluator.EvaluateRelatedCriterion (this);
            }

        /// <see cref="WhereCriterion.AcceptVisitor">   
        /// </see>
        public override void AcceptVisitor(IWhereCriterionVisitor visitor)
            {
            ArgumentChecker.ThrowIfNull (visitor, (string)null);

            // Double dispatch to the visitor's RelatedCriterion handling.
            visitor.VisitRelatedCriterion (this);
            }
        }
    }
