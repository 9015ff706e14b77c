/*
 * Models a query's WHERE clause as a tree. WhereCriteria keeps an ordered list of child criteria
 * with a logical operator between each neighbouring pair. RelatedCriterion applies nested
 * WhereCriteria to instances reached through a relationship. Neighbouring entries share one
 * operator holder object, and every list edit shown here relinks these holders so the operator
 * after entry i and the one before entry i+1 stay the same value. Both types render themselves to
 * text and to ECSql by recursing into their children, and both read and write XML: WhereCriteria
 * interleaves criterion elements with LogicalOperator elements, and RelatedCriterion wraps its two
 * criteria lists in named elements.
 */
using System;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.Exceptions;
using Bentley.Serialization;
using Bentley.ECObjects.Schema;
using System.Xml.Serialization;
using System.Xml;

namespace Bentley.EC.Persistence.Query
{
    /*****************************************************************************************
    * A list of WhereCriterion objects joined by logical operators
    +===============+===============+===============+===============+===============+======*/
    public class WhereCriteria : WhereCriterion
    {
        /// <summary>
        /// One list entry. prevOp is null for the first entry and nextOp is null for the last.
        /// Otherwise an entry's nextOp is the same LogicalOperatorHolder object as the following
        /// entry's prevOp, so one assignment changes the operator seen from both sides.
        /// </summary>
        private class CriterionHolder
        {
            public WhereCriterion criterion;
            public LogicalOperatorHolder prevOp;
            public LogicalOperatorHolder nextOp;
        }

        /// <summary>
        /// Name of the element WriteXml opens and ReadXml expects, in the ECQuery 1.0 namespace.
        /// </summary>
        static String XmlElementName = "WhereCriteria";

        /// <summary>
        /// Boxes the operator in a reference type so two neighbouring CriterionHolders can point at
        /// one shared, mutable value.
        /// </summary>
        private class LogicalOperatorHolder
        {
            public LogicalOperator logicalOp;
        }

        private List<CriterionHolder> m_criteria = new List<CriterionHolder>();

        public WhereCriteria()
            : base()
        {
        }

        /// <summary>
        /// Starts the list with a single criterion linked by no operator; a null argument is
        /// rejected here before Add is reached.
        /// </summary>
        public WhereCriteria(WhereCriterion whereCriterion)
        {
            if (whereCriterion == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("whereCriterion"));
            Add(whereCriterion);
        }


        public Int32 Count
        {
            get { return m_criteria.Count; }
        }

        /// <summary>
        /// Setting an entry replaces only its criterion. The operators on either side are kept,
        /// because they live in the holder's prevOp and nextOp rather than in the criterion.
        /// </summary>
        public WhereCriterion this[Int32 i]
        {
            get
            {
                if (i < 0 || i >= Count)
                    throw ThrowingPolicy.Apply(new IndexOutOfRangeException());
                return m_criteria[i].criterion;
            }
            set
            {
                if (i < 0 || i >= Count)
                    throw ThrowingPolicy.Apply(new IndexOutOfRangeException());
                if (value == null)
                    throw ThrowingPolicy.Apply(new ArgumentNullException("value"));
                m_criteria[i].criterion = value;
            }
        }

        /// <summary>
        /// The setter pushes the flag down to every current child, and Add and Insert copy the
        /// current flag into each new child. Nested WhereCriteria pass it further down through this
        /// same override.
        /// </summary>
        public override bool IsCaseSensitive
        {
            get
            {
                return base.IsCaseSensitive;
            }
            internal set
            {
                base.IsCaseSensitive = value;
                foreach (CriterionHolder theParam in m_criteria)
                {
                    theParam.criterion.IsCaseSensitive = value;
                }
            }
        }

        /*-----------------------------------------------------------------------------**//**
        * @param    index = the index of the WhereCriterion for which the LogicalOperator before it is returned. 
        * @return the LogicalOperator before the WhereCriterion with index = index.
        +===============+===============+===============+===============+===============+======*/
        public LogicalOperator GetLogicalOperatorBefore(int index)
        {
            // Valid indexes run from 1 to Count - 1, because the first entry has no operator
            // before it; with three entries, indexes 1 and 2 are accepted. The value is read from
            // the same shared holder as GetLogicalOperatorAfter(index - 1).
            if (index <= 0 || index >= Count)
                throw ThrowingPolicy.Apply(new IndexOutOfRangeException());
            return m_criteria[index].prevOp.logicalOp;
        }


        /*-----------------------------------------------------------------------------**//**
        * @param    index = the index of the WhereCriterion for which the LogicalOperator after it is returned. 
        * @return the LogicalOperator after the WhereCriterion with index = index.
        +===============+===============+===============+===============+===============+======*/
        public LogicalOperator GetLogicalOperatorAfter(int index)
        {
            // Valid indexes run from 0 to Count - 2, because the last entry has no operator after
            // it; with a single entry no index is accepted.
            if (index < 0 || index >= Count - 1)
                throw ThrowingPolicy.Apply(new IndexOutOfRangeException());
            return m_criteria[index].nextOp.logicalOp;
        }

        /*-----------------------------------------------------------------------------**//**
        * @param    index - index of the WhereCriterion for which the LogicalOperator is to be set
        * @param    logicalOp - value that should be set for the LogicalOperator
        +===============+===============+===============+===============+===============+======*/
        public void SetLogicalOperatorBefore(int index, LogicalOperator logicalOp)
        {
            if (index <= 0 || index >= Count)
                throw ThrowingPolicy.Apply(new IndexOutOfRangeException());
            // Writes into the shared holder, so this also changes what
            // GetLogicalOperatorAfter(index - 1) returns.
            m_criteria[index].prevOp.logicalOp = logicalOp;
        }

        /*-----------------------------------------------------------------------------**//**
        * @param    index - index of the WhereCriterion for which the LogicalOperator is to be set
        * @param    logicalOp - value that should be set for the LogicalOperator
        +===============+===============+===============+===============+===============+======*/
        public void SetLogicalOperatorAfter(int index, LogicalOperator logicalOp)
        {
            if (index < 0 || index >= Count - 1)
                throw ThrowingPolicy.Apply(new IndexOutOfRangeException());
            // Writes into the shared holder, so this also changes what
            // GetLogicalOperatorBefore(index + 1) returns.
            m_criteria[index].nextOp.logicalOp = logicalOp;
        }

        /// <summary>
        /// Appends at the end and returns the new index. When the list is not empty, a new AND
        /// holder becomes both the old last entry's nextOp and the new entry's prevOp; the first
        /// entry added gets no operator at all.
        /// </summary>
        public Int32 Add(WhereCriterion criterion)
        {
            if (criterion == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("criterion"));
            CriterionHolder holder = new CriterionHolder();
            holder.criterion = criterion;
            holder.criterion.IsCaseSensitive = IsCaseSensitive;
            if (Count > 0)
            {
                LogicalOperatorHolder logicalOp = new LogicalOperatorHolder();
                logicalOp.logicalOp = LogicalOperator.AND;
                holder.prevOp = logicalOp;
                m_criteria[Count - 1].nextOp = logicalOp;
            }
            m_criteria.Add(holder);
            return m_criteria.Count - 1;
        }

        /*-----------------------------------------------------------------------------**//**
        * @param inserts a WhereCriterion at the position denoted by index. The Operator after it
        *        takes the value of the Operator before it, or AND if it is inserted at index position 0.
        +===============+===============+===============+===============+===============+======*/
        public void Insert(Int32 index, WhereCriterion criterion)
        {
            if (criterion == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("criterion"));
            // Only existing positions 0 to Count - 1 are accepted, so inserting into an empty list
            // or appending at the end has to go through Add.
            if (index < 0 || index >= Count)
                throw ThrowingPolicy.Apply(new IndexOutOfRangeException());
            CriterionHolder holder = new CriterionHolder();
            holder.criterion = criterion;
            holder.criterion.IsCaseSensitive = IsCaseSensitive;
            LogicalOperatorHolder logicalOp = new LogicalOperatorHolder();
            logicalOp.logicalOp = LogicalOperator.AND;
            // Example: with entries A OR B, Insert(1, C) gives C the existing OR holder after A as
            // its prevOp. A new holder, copied to OR, becomes C's nextOp and B's prevOp, giving A
            // OR C OR B. At index 0, C gets no prevOp and an AND towards the old first entry.
            if (index > 0)
            {
                holder.prevOp = m_criteria[index - 1].nextOp;
                logicalOp.logicalOp = holder.prevOp.logicalOp;
            }
            holder.nextOp = logicalOp;
            // The holders are relinked before the list insert, so m_criteria[index] still refers
            // to the entry that is about to move one place to the right.
            m_criteria[index].prevOp = logicalOp;
            m_criteria.Insert(index, holder);
        }

        public void RemoveAt(Int32 index)
        {
            // Without a handler, when a middle entry is removed, the operator before it always
            // survives.
            RemoveAt(index, (ResolveOperatorConflictHandler)null);
        }

        public void Remove(WhereCriterion whereCriterion)
        {
            // IndexOf compares references and returns -1 for an absent criterion. That -1 fails
            // the range check in RemoveAt, so removing a criterion that is not in the list throws
            // rather than doing nothing.
            RemoveAt(IndexOf(whereCriterion), (ResolveOperatorConflictHandler)null);
        }

        /*-----------------------------------------------------------------------------**//**
        * @param resolves logicalOp conflict that might occur while removing a WhereCriterion
        * by using callback method.
        +===============+===============+===============+===============+===============+======*/
        public void RemoveAt(Int32 index, ResolveOperatorConflictHandler resolveConflictHandler)
        {
            if (index < 0 || index >= Count)
                throw ThrowingPolicy.Apply(new IndexOutOfRangeException());
            // With one entry there are no operators to relink.
            if (Count > 1)
            {
                if (index == 0)
                {
                    // Removing the first entry drops the operator after it, so the new first entry
                    // has no prevOp.
                    m_criteria[index + 1].prevOp = null;
                }
                else if (index == Count - 1)
                {
                    // Removing the last entry drops the operator before it, so the new last entry
                    // has no nextOp.
                    m_criteria[index - 1].nextOp = null;
                }
                else
                {
                    // A middle entry has an operator on each side, and only one can survive. The
                    // holder before it is kept and relinked as the next entry's prevOp. Example:
                    // for A OR B AND C, RemoveAt(1) with no handler gives A OR C. A handler is
                    // asked only when the two operators differ, and its answer is written into the
                    // kept holder.
                    LogicalOperatorHolder prevOp = m_criteria[index - 1].nextOp;
                    LogicalOperator prevLogicalOp = prevOp.logicalOp;
                    LogicalOperator nextLogicalOp = m_criteria[index + 1].prevOp.logicalOp;
                    if (prevLogicalOp != nextLogicalOp && resolveConflictHandler != null)
                    {
                        prevOp.logicalOp = resolveConflictHandler(this, index, prevLogicalOp, nextLogicalOp);
                    }
                    m_criteria[index + 1].prevOp = prevOp;
                }
            }
            m_criteria.RemoveAt(index);
        }

        /*-----------------------------------------------------------------------------**//**
        * @returns the index of the WhereCriterion in the WhereCriteria
        +===============+===============+===============+===============+===============+======*/
        public int IndexOf(WhereCriterion criterion)
        {
            if (criterion == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("criterion"));
            for (int i = 0; i < m_criteria.Count; ++i)
            {
                // Casting both sides to object forces a reference comparison, so an equal but
                // distinct criterion is not found and any overloaded == on the criterion types is
                // bypassed.
                if ((object)m_criteria[i].criterion == (object)criterion)
                    return i;
            }
            return -1;
        }

        public void Clear()
        {
            // The operator holders are dropped along with their entries, so no relinking is
            // needed.
            m_criteria.Clear();
        }

        /*-----------------------------------------------------------------------------**//**
        * @returns a string representation of the WhereCriteria
        +===============+===============+===============+===============+===============+======*/
        public override string ToString()
        {
            System.Text.StringBuilder retVal = new System.Text.StringBuilder();
            retVal.Append("(");
            // Each child's text is followed by the operator after it and a space; the last child
            // has none. Nested WhereCriteria add their own parentheses.
            for (int i = 0; i < Count; i++)
            {
                retVal.Append(this[i]);
                if (i < Count - 1)
                    retVal.Append(GetLogicalOperatorAfter(i).ToString() + " ");
            }
            retVal.Append(")");
            return retVal.ToString();
        }

        /*-----------------------------------------------------------------------------**//**
        * @returns the ECSql representation of the WhereCriteria Object
        +===============+===============+===============+===============+===============+======*/
        public override String ToECSql(Bentley.ECObjects.Schema.IECClass ecClass, Dictionary<String, String> classToAliasMap)
        {
            // An empty list yields null rather than an empty string. Otherwise each non-null child
            // SQL is wrapped in parentheses; for children a = 1 and b = 2 joined by OR, the result
            // is (a = 1) OR (b = 2) with a trailing space.
            if (Count == 0)
                return null;
            System.Text.StringBuilder retVal = new System.Text.StringBuilder();
            for (int i = 0; i < Count; i++)
            {
                String childSql = this[i].ToECSql(ecClass, classToAliasMap);
                // A child that returns null contributes no text of its own, since appending a null
                // string to a StringBuilder adds nothing.
                if (childSql != null)
                    childSql = "(" + childSql + ") ";
                retVal.Append(childSql);
                if (i < Count - 1)
                    retVal.Append(GetLogicalOperatorAfter(i).ToString() + " ");
            }

            return retVal.ToString();
        }

        #region WriteXml ReadXml
        public override void WriteXml(XmlWriter writer, Bentley.Collections.IExtendedParameters parameters)
        {
            if (null == writer)
                throw ThrowingPolicy.Apply(new ArgumentNullException("writer"));

            // Writes this element, its type attribute and the base content, then each criterion in
            // order. Operators end up between criteria in document order, for example C0, OR, C1,
            // AND, C2.
            writer.WriteStartElement(XmlElementName, ECQuery.XmlNamespace_1_0);

            DynamicXmlSerializer.WriteTypeAttribute(writer, this);
            base.WriteXml(writer, parameters);

            foreach (var criterionHolder in m_criteria)
            {
                DynamicXmlSerializer.Serialize(writer, parameters, criterionHolder.criterion);
                // nextOp is null only on the last entry, so no operator element follows the final
                // criterion.
                if (criterionHolder.nextOp != null)
                {
                    var logicalOperatoSerializer = new XmlSerializer(typeof(LogicalOperator), ECQuery.XmlNamespace_1_0);
                    logicalOperatoSerializer.Serialize(writer, criterionHolder.nextOp.logicalOp);
                }
            }

            writer.WriteEndElement();
        }

        public override void ReadXml(XmlReader reader, Bentley.Collections.IExtendedParameters parameters)
        {
            if (null == reader)
                throw ThrowingPolicy.Apply(new ArgumentNullException("reader"));

            XmlHelper.MoveToExpectedElement(reader, XmlElementName);

            // If this is an empty element, there is nothing left to do.
            if (reader.IsEmptyElement)
            {
                reader.Skip();
                return;
            }

            // When the helper reports that the element has already ended, no base content or
            // children are read.
            if (XmlHelper.ReadStartElementAndCheckForEnd(reader, XmlElementName))
                return;

            base.ReadXml(reader, parameters);

            // Holds the most recently read LogicalOperator element. It is applied to each
            // criterion read after it, replacing the AND that Add puts in.
            LogicalOperator? logicalOperator = new LogicalOperator?();
            while (reader.IsStartElement())
            {
                // A LogicalOperator element is recognised by its local name matching the enum
                // type's name; every other child must deserialize to a WhereCriterion.
                if (reader.LocalName == typeof(LogicalOperator).Name)
                {
                    var logicalOperatoSerializer = new XmlSerializer(typeof(LogicalOperator), ECQuery.XmlNamespace_1_0);
                    logicalOperator = (LogicalOperator)logicalOperatoSerializer.Deserialize(reader);
                }
                else
                {
                    WhereCriterion whereCriterion = DynamicXmlSerializer.Deserialize(reader, parameters) as WhereCriterion;
                    if (null == whereCriterion)
                    {
                        throw ThrowingPolicy.Apply(new XmlFormatError("A non WhereCriterion type was encountered while deserializing WhereCriteria", reader));
                    }

                    // Criteria are appended to whatever the list already holds. For C0, OR, C1,
                    // the loop adds C0, stores OR, adds C1 linked with AND, then sets the operator
                    // before C1 to OR.
                    this.Add(whereCriterion);
                    if (logicalOperator.HasValue)
                    {
                        this.SetLogicalOperatorBefore(this.Count - 1, logicalOperator.Value);
                    }
                }
                // Moves past whitespace and comments so the next IsStartElement check sees either
                // the next child element or the closing tag.
                reader.MoveToContent();
            }

            XmlHelper.ReadEndElement(reader, XmlElementName);
        }

        #endregion
    }

    /*=================================================================================**//**
    * A WhereCriterion on instances related through a relationship
    +===============+===============+===============+===============+===============+======*/
    public class RelatedCriterion : WhereCriterion
    {
        /// <summary>
        /// The two criteria lists may stay null; their properties create empty lists on first read.
        /// WriteXml checks these fields rather than the properties to decide which wrapper elements
        /// to write.
        /// </summary>
        private QueryRelatedClassSpecifier m_relationshipSpecifier;
        private WhereCriteria m_relatedWhereCriteria;
        private WhereCriteria m_relationshipWhereCriteria;

        /// <summary>
        /// Leaves every field null, including the specifier that the public constructors require;
        /// only code inside this class can call it.
        /// </summary>
        private RelatedCriterion()
        {
        }

        /*-----------------------------------------------------------------------------**//**
        * @param relationshipSpecifier specifies the QueryRelatedClassSpecifier for the RelatedCriterion
        +===============+===============+===============+===============+===============+======*/
        public RelatedCriterion(QueryRelatedClassSpecifier relationshipSpecifier)
        {
            // The private setter rejects a null specifier, so each public constructor fails on a
            // null specifier before checking its other arguments.
            RelatedClassSpecifier = relationshipSpecifier;
        }

        /*-----------------------------------------------------------------------------**//**
        * @param relationshipSpecifier specifies the QueryRelatedClassSpecifier for the RelatedCriterion
        * @param relatedWhereCriteria specifies the WhereCriteria for the related class
        +===============+===============+===============+===============+===============+======*/
        public RelatedCriterion(QueryRelatedClassSpecifier relationshipSpecifier, WhereCriteria relatedWhereCriteria)
        {
            RelatedClassSpecifier = relationshipSpecifier;

            if (relatedWhereCriteria == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("relatedWhereCriteria"));

            m_relatedWhereCriteria = relatedWhereCriteria;
        }

        /*-----------------------------------------------------------------------------**//**
        * @param relationshipSpecifier specifies the QueryRelatedClassSpecifier for the RelatedCriterion
        * @param relatedWhereCriteria specifies the WhereCriteria for the related class
        * @param relationshipWhereCriteria specifies the WhereCriteria for the relationship class
        +===============+===============+===============+===============+===============+======*/
        public RelatedCriterion(QueryRelatedClassSpecifier relationshipSpecifier, WhereCriteria relatedWhereCriteria, WhereCriteria relationshipWhereCriteria)
        {
            RelatedClassSpecifier = relationshipSpecifier;

            if (relatedWhereCriteria == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("relatedWhereCriteria"));
            if (relationshipWhereCriteria == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("relationshipWhereCriteria"));
            m_relatedWhereCriteria = relatedWhereCriteria;
            m_relationshipWhereCriteria = relationshipWhereCriteria;
        }

        /*-----------------------------------------------------------------------------**//**
        * @returns the related where criteria
        +===============+===============+===============+===============+===============+======*/
        public WhereCriteria RelatedWhereCriteria
        {
            // Reading this property creates and keeps an empty list. After any read, including
            // through ToString or ToECSql, WriteXml will emit a RelatedWhereCriteria element even
            // if nothing was added to it.
            get
            {
                if (m_relatedWhereCriteria == null)
                    m_relatedWhereCriteria = new WhereCriteria();
                return m_relatedWhereCriteria;
            }
        }

        /*-----------------------------------------------------------------------------**//**
        * @returns the relationship where criteria
        +===============+===============+===============+===============+===============+======*/
        public WhereCriteria RelationshipWhereCriteria
        {
            // Like RelatedWhereCriteria, the first read stores an empty list, which WriteXml then
            // writes out as a RelationshipWhereCriteria element.
            get
            {
                if (m_relationshipWhereCriteria == null)
                    m_relationshipWhereCriteria = new WhereCriteria();
                return m_relationshipWhereCriteria;
            }
        }

        /*-----------------------------------------------------------------------------**//**
        * @returns the specifier of the relationship and related class
        +===============+===============+===============+===============+===============+======*/
        public QueryRelatedClassSpecifier RelatedClassSpecifier
        {
            get { return m_relationshipSpecifier; }
            private set
            {
                // Casting to object makes the null test a reference check, unaffected by any
                // overloaded == on the specifier type.
                if ((object)value == null)
                    throw ThrowingPolicy.Apply(new ArgumentNullException("value"));
                m_relationshipSpecifier = value;
            }
        }

        #region ReadXml
        /*-----------------------------------------------------------------------------**//**
        * Deserializes a RelatedCriterion from its XML representation
        +===============+===============+===============+===============+===============+======*/
        public override void ReadXml(XmlReader reader, Bentley.Collections.IExtendedParameters parameters)
        {
            if (null == reader)
                throw ThrowingPolicy.Apply(new ArgumentNullException("reader"));

            // Expects the element named by this class's XmlElementName, which is Expression rather
            // than the name WhereCriteria uses.
            XmlHelper.MoveToExpectedElement(reader, XmlElementName);

            // If this is an empty element, there is nothing left to do.
            if (reader.IsEmptyElement)
            {
                reader.Skip();
                return;
            }
            XmlHelper.ReadStartElement(reader);

            base.ReadXml(reader, parameters);
            // Children may come in any order. Each of the two named wrappers holds one serialized
            // WhereCriteria, and any other element is deserialized and kept only if it is a
            // QueryRelatedClassSpecifier.
            while (reader.IsStartElement())
            {
                if (reader.IsStartElement("RelatedWhereCriteria"))
                {
                    XmlHelper.ReadStartElement(reader);
                    // The cast throws InvalidCastException if the wrapper holds something other
                    // than a WhereCriteria.
                    m_relatedWhereCriteria = (WhereCriteria)DynamicXmlSerializer.Deserialize(reader, parameters);
                    XmlHelper.ReadEndElement(reader, "RelatedWhereCriteria");
                }
                else if (reader.IsStartElement("RelationshipWhereCriteria"))
                {
                    XmlHelper.ReadStartElement(reader);
                    m_relationshipWhereCriteria = (WhereCriteria)DynamicXmlSerializer.Deserialize(reader, parameters);
                    XmlHelper.ReadEndElement(reader, "RelationshipWhereCriteria");
                }
                else
                {
                    QueryRelatedClassSpecifier relatedClassSpecifier = DynamicXmlSerializer.Deserialize(reader, parameters) as QueryRelatedClassSpecifier;
                    if (null != (object)relatedClassSpecifier)
                    {
                        // Assigned to the field directly, since the null case is already excluded;
                        // a later specifier element replaces an earlier one.
                        m_relationshipSpecifier = relatedClassSpecifier;
                    }

                }
                reader.MoveToContent();
            }
            XmlHelper.ReadEndElement(reader, XmlElementName);
        }
        #endregion

        /// <summary>
        /// Used by both ReadXml and WriteXml, so the two methods agree on the element name
        /// Expression.
        /// </summary>
        private static String XmlElementName = "Expression";

        #region WriteXml
        public override void WriteXml(XmlWriter writer, Bentley.Collections.IExtendedParameters parameters)
        {
            if (null == writer)
                throw ThrowingPolicy.Apply(new ArgumentNullException("writer"));

            writer.WriteStartElement(XmlElementName, ECQuery.XmlNamespace_1_0);

            DynamicXmlSerializer.WriteTypeAttribute(writer, this);
            base.WriteXml(writer, parameters);
            // Skipped when the specifier is null, which only the private constructor can leave.
            if ((object)m_relationshipSpecifier != null)
            {
                DynamicXmlSerializer.Serialize(writer, parameters, m_relationshipSpecifier);
            }

            IECClass currentECClass = null;
            // TryGetFrom reports whether parameters already held a class context. The saved value
            // is put back at the end only when one was found.
            Boolean ecClassChanged = NamedValueAccessor<QuerySerializationClassContext, IECClass>.TryGetFrom(parameters, out currentECClass);
            if (m_relatedWhereCriteria != null)
            {
                // Each nested list is serialized with the class it applies to set as the context:
                // the related class for RelatedWhereCriteria, and the relationship class for
                // RelationshipWhereCriteria.
                NamedValueAccessor<QuerySerializationClassContext, IECClass>.SetIn(parameters, this.RelatedClassSpecifier.RelatedClass);
                writer.WriteStartElement("RelatedWhereCriteria", ECQuery.XmlNamespace_1_0);
                DynamicXmlSerializer.Serialize(writer, parameters, this.RelatedWhereCriteria);
                writer.WriteEndElement();
            }
            if (m_relationshipWhereCriteria != null)
            {
                NamedValueAccessor<QuerySerializationClassContext, IECClass>.SetIn(parameters, (IECClass)this.RelatedClassSpecifier.RelationshipClass);
                writer.WriteStartElement("RelationshipWhereCriteria", ECQuery.XmlNamespace_1_0);
                DynamicXmlSerializer.Serialize(writer, parameters, this.RelationshipWhereCriteria);
                writer.WriteEndElement();
            }
            // Restores the caller's context, so criteria written after this one are serialized
            // against the outer class again.
            if (ecClassChanged)
            {
                NamedValueAccessor<QuerySerializationClassContext, IECClass>.SetIn(parameters, currentECClass);
            }

            writer.WriteEndElement();
        }
        #endregion

        /*-----------------------------------------------------------------------------**//**
        * @returns string representation of a RelatedCriterion
        +===============+===============+===============+===============+===============+======*/
        public override string ToString()
        {

            System.Text.StringBuilder retVal = new System.Text.StringBuilder();
            // Produces the specifier text followed by the related criteria in a second pair of
            // parentheses, since WhereCriteria.ToString adds its own. Relationship criteria are
            // not shown.
            retVal.Append(RelatedClassSpecifier.ToString() + "(");
            retVal.Append(RelatedWhereCriteria.ToString());
            retVal.Append(")");
            return retVal.ToString();
        }

        /*-----------------------------------------------------------------------------**//**
        * @returns the ECSql representation of the RelatedCriterion Object
        +===============+===============+===============+===============+===============+======*/
        public override String ToECSql(Bentley.ECObjects.Schema.IECClass ecClass, Dictionary<String, String> classToAliasMap)
        {
            // Renders only the related criteria, against the related class rather than the ecClass
            // argument. Relationship criteria are not included, and an empty related list gives
            // null.
            return RelatedWhereCriteria.ToECSql(RelatedClassSpecifier.RelatedClass, classToAliasMap);
        }
    }
}
