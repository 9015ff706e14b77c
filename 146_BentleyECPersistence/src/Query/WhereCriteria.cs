using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Serialization;
using Bentley.Collections;
using Bentley.Exceptions;

namespace Bentley.EC.Persistence.Query
    {
    /// <summary>
    /// WhereCriteria represents a list of relational operations between a class property and a value
    /// or properties of a related class. WhereCriteria contains individual WhereCriterion relational operations which
    /// are combined with the and/or logical operator. Furthermore a WhereCriterion can be further broken down
    /// into a list of WhereCriteria expressions of any length.
    /// </summary>
    public class WhereCriteria : WhereCriterion
        {
        private static string XmlElementName = "WhereCriteria";

        /// <summary>
        /// Adjacent holders share one LogicalOperatorHolder: item i's nextOp and item i+1's prevOp
        /// are the same object, so setting either changes both.
        /// </summary>
        private class CriterionHolder
            {
            public WhereCriterion criterion;
            public LogicalOperatorHolder prevOp;
            public LogicalOperatorHolder nextOp;
            }

        private class LogicalOperatorHolder
            {
            public LogicalOperator logicalOp;
            }

        /// <summary>
        /// The first item's prevOp and the last item's nextOp stay null; the operator between i and
        /// i+1 exists only for 0 &lt;= i &lt; Count-1.
        /// </summary>
        List <CriterionHolder>  m_criteria  = new List <CriterionHolder> ();

        public  WhereCriteria ()
            {           
            }

        public WhereCriteria (WhereCriterion whereCriterion)
            {
            if (null == whereCriterion)
                throw new ArgumentNullException ("whereCriterion");
                
            Add (whereCriterion);
            }

        #region        
        /// <summary>
        /// Default is CaseInsensitive but if one specifies this WhereCriteria as case sensitive then all the children will also
        /// be set case sensitive.
        /// </summary>
        public override bool IsCaseSensitive 
            { 
            get { return base.IsCaseSensitive; }
            
            // Propagates to the current children only; Add and Insert apply the flag to later
            // children themselves.
            internal set 
                {
                base.IsCaseSensitive = value; 
                
                foreach (CriterionHolder ch in m_criteria)
                    ch.criterion.IsCaseSensitive = value;
                }
            }

        /// <summary>
        /// Gets the number of WhereCriterion expressions contained in the list.
        /// </summary>
        public int Count
            {
            get {return m_criteria.Count;}
            }

        /// <summary>
        /// Gets the WhereCriterion at the specified index.
        /// </summary>
        /// <param name="i">The index of the expression to get</param>
        /// <returns></returns>
        public WhereCriterion this[int i] 
            {
            get 
                {
                if(i < 0 || i >= Count)
                    throw new IndexOutOfRangeException();

                return m_criteria[i].criterion;
                }

            set
                {
                if(i < 0 || i >= Count)
                    throw new IndexOutOfRangeException();

                if (value == null)
                    throw new ArgumentNullException ("value");
                    
                m_criteria[i].criterion = value;
                }
            }

        /// <summary>
        /// Gets the logical operator prior to the specified index by finding the operator
        /// that comes before the index.
        /// </summary>
        /// <param name="index">The index before the operator is to be retrieved</param>
        /// <returns></returns>
        public LogicalOperator GetLogicalOperatorBefore (int index)
            {
            // Index 0 has no operator before it, so the valid range is 1..Count-1.
            if (index <= 0 || index >= Count)
                throw new IndexOutOfRangeException();
                    
            return m_criteria[index].prevOp.logicalOp;
            }

        /// <summary>
        /// Gets the logical operator after the specified index
        /// by finding the operator that comes after the index.
        /// </summary>
        /// <param name="index">The index after the operator is to be retrieved</param>
        /// <returns></returns>
        public LogicalOperator GetLogicalOperatorAfter (int index)
            {
            // The last item has no operator after it, so the valid range is 0..Count-2.
            if (index < 0 || index >= (Count - 1))
                throw new IndexOutOfRangeException();
                
            return m_criteria[index].nextOp.logicalOp;
            }
            
        /// <summary>
        /// Sets the logical operator before the specified index.
        /// </summary>
        /// <param name="index">The index before the operator is to be set</param>
        /// <param name="logicalOp">The operator to be inserted before the index</param>
        public void SetLogicalOperatorBefore (int index, LogicalOperator logicalOp)
            {
            if (index <= 0 || index >= Count)
                throw new IndexOutOfRangeException();

            m_criteria[index].prevOp.logicalOp = logicalOp;
            }

        /// <summary>
        /// Sets the logical operator after the specified index.
        /// </summary>
        /// <param name="index">The index after the operator is to be set</param>
        /// <param name="logicalOp">The operator to be inserted after the index</param>
        public void SetLogicalOperatorAfter (int index, LogicalOperator logicalOp)
            {
            if (index < 0 || index >= (Count - 1))
                throw new IndexOutOfRangeException();
                
            m_criteria[index].nextOp.logicalOp = logicalOp;
            }

        /// <summary>
        /// Adds a WhereCriterion expression to the list. The operator between the WhereCriterion and
        /// the previous index is by default an and. It is possible to add a WhereCriteria with 0 WhereCriterion in it. 
        /// That case is treated the same as adding a null.
        /// </summary>
        /// <param name="criterion">The WhereCriterion to add to the list.</param>
        /// <returns>The index of the added WhereCriterion in the list.</returns>
        public int Add(WhereCriterion criterion)
            {
            if (null == criterion)
                throw new ArgumentNullException ("criterion");

            CriterionHolder ch = new CriterionHolder();
            ch.criterion = criterion;
            // Overwrites the added criterion's own case setting so it matches this list.
            ch.criterion.IsCaseSensitive = IsCaseSensitive;

            // Hook up the completing logical operator
            if(Count > 0)
                {
                LogicalOperatorHolder  loh = new LogicalOperatorHolder();
                // With items A and B, adding C creates one shared AND holder and links it as
                // B.nextOp and C.prevOp.
                loh.logicalOp = LogicalOperator.AND;
                ch.prevOp = loh;
                m_criteria[Count - 1].nextOp = loh;
                }

            m_criteria.Add (ch);

            return m_criteria.Count - 1;
            }
            
        /// <summary>
        /// Inserts a WhereCriterion expression into the list at the given index. The operator between the WhereCriterion and
        /// the previous index is by default an and. 
        /// </summary>
        /// <param name="index">The index to insert at in the list.</param>
        /// <param name="criterion">The WhereCriterion expression to add to the list.</param>
        public void Insert (int index, WhereCriterion criterion)
            {
            if (null == criterion)
                throw new ArgumentNullException ("criterion");
            
            // index == Count is rejected, so Insert cannot append and fails on an empty list; use
            // Add for those.
            if (index < 0 || index >= Count)
                throw new IndexOutOfRangeException();
                
            CriterionHolder ch = new CriterionHolder();
            ch.criterion = criterion;
            ch.criterion.IsCaseSensitive = IsCaseSensitive;

            // Hook up the completing logical operator
            LogicalOperatorHolder loh = new LogicalOperatorHolder();
            loh.logicalOp = LogicalOperator.AND; // Default to and
            if(index > 0)
                {
                // The new item takes over the existing operator to its left, and a fresh holder
                // that copies that operator links it to the item that was at index.
                ch.prevOp = m_criteria[index - 1].nextOp;
                loh.logicalOp = ch.prevOp.logicalOp;
                }
                
            ch.nextOp = loh;
            m_criteria[index].prevOp = loh;
            
            m_criteria.Insert(index, ch);
            }

        /// <summary>
        /// Removes the WhereCriterion that comes after the specified index and before the logical operator stored
        /// at the index.
        /// </summary>
        /// <param name="index">The index to remove at</param>
        public void RemoveAt (int index)
            {
            RemoveAt (index, null);
            }

        /// <summary>
        /// Removes the given WhereCriterion if it exists in the WhereCriteria.
        /// </summary>
        /// <param name="whereCriterion">The criterion to remove</param>
        public void Remove (WhereCriterion whereCriterion)
            {
            // IndexOf returns -1 for a criterion that is not present, and RemoveAt then throws
            // IndexOutOfRangeException.
            RemoveAt (IndexOf (whereCriterion), null);
            }

        /// <summary>
        /// Removes the WhereCriterion that comes after the specified index and before the logical operator stored
        /// at the index.
        /// </summary>
        /// <param name="index">The index to remove at</param>
        /// <param name="resolveConflictHandler">The handler to use to resolve a logical conflict if one exists.</param>
        public void RemoveAt (int index, ResolveOperatorConflictHandler resolveConflictHandler)
            {
            if(index < 0 || index >= Count)
                throw new IndexOutOfRangeException();
                
            // Operators are relinked before the list removal, because the neighbour indexes are
            // still valid at this point.
            if(Count > 1)
                {
                if(index == 0)
                    {
                    // Removing the first WhereCriterion, the next operator is retained but no WhereCriterion is attached
                    m_criteria[index + 1].prevOp = null;
                    }
                else if(index == Count -1)
                    {
                    // Removing the last WhereCriterion, the previous operator is retained but no WhereCriterion is attached                                        
                    m_criteria[index - 1].nextOp = null;
                    }
                else
                    {
                    // Removing a WhereCriterion between two others.                    
                    LogicalOperatorHolder loh = m_criteria[index - 1].nextOp;
                    LogicalOperator prevOp = loh.logicalOp;
                    LogicalOperator nextOp = m_criteria[index + 1].prevOp.logicalOp;
                    
                    // Check for a conflict between the surrounding operators.
                    if (prevOp != nextOp && resolveConflictHandler != null)
                        loh.logicalOp = resolveConflictHandler(this, index, prevOp, nextOp);

                    // The middle case keeps the left operator; without a handler, a conflicting
                    // right operator is dropped silently.
                    m_criteria[index + 1].prevOp = loh;                    
                    }
                }

            m_criteria.RemoveAt (index);
            }

        /// <summary>
        /// Returns the zero-based index of the first occurrence of the given WhereCriterion within the entire
        /// WhereCriteria.
        /// </summary>
        /// <param name="criterion">The WhereCriterion to locate</param>
        /// <returns>The zero-based index of the first occurrence of the given WhereCriterion within the entire WhereCriteria, if found; otherwise, -1.</returns>            
        public int IndexOf (WhereCriterion criterion)
            {
            if (null == criterion)
                throw new ArgumentNullException ("criterion");
            
            for (int i = 0; i < m_criteria.Count; i++)
                {
                // Reference comparison, so an equal but separate criterion is not found.
                if ((object)m_criteria[i].criterion == (object)criterion)
                    return i;
                }
                
            return -1;
            }

        /// <summary>
        /// Removes all criteria.
        /// </summary>
        public void Clear ()
            {
            m_criteria.Clear();
            }
        #endregion

        #region Override Methods
        /// <summary>
        /// "(" +  this[0][0] <sub>op</sub> this[0][1].. this[1][0] <sub>op</sub> this[1][1]... this[n][0] <sub>op</sub> this[n][1]  +")"
        /// </summary>
        /// <returns>IECSql string version of the criteria</returns>
        public override string ToString ()
            {
            StringBuilder sb = new StringBuilder();
            
            sb.Append("(");
            for(int i = 0; i < Count; i++)
                {
                sb.Append (this[i]);
                   
                // Append the next operator if there is one
                if(i < Count - 1)
                    sb.Append (GetLogicalOperatorAfter(i).ToString() + " ");
                }
            sb.Append(")");
            
            return sb.ToString();
            }

        /// <summary>
        /// Converts the WhereCriteria to a string that can be used in TSQL.
        /// </summary>
        /// <param name="ecClass">the schema of the class to which this WhereCriteria refers.</param>
        /// <param name="classToAliasMap">a map of class name to alias used in the ECSql that is being built.</param>
        /// <returns>A string that represents the WhereCriteria c lause in ECSql.</returns>
        public override string ToECSql (IECClass ecClass, Dictionary<string, string> classToAliasMap)
            {
            // Returns null, not an empty string, for an empty list; callers must check for null.
            if(Count == 0)             
                return null;
                
            StringBuilder sb = new StringBuilder();
            for(int i = 0; i < Count; i++)
                {
                string childSql = this[i].ToECSql (ecClass, classToAliasMap);
                if (string.IsNullOrEmpty (childSql))
                    continue;

                // Append the operator before this child if an earlier child was appended
                if(sb.Length > 0)
                    sb.Append (GetLogicalOperatorBefore(i).ToString() + " ");

                sb.Append ("(" + childSql + ") ");
                }
            
            return sb.Length == 0 ? null : sb.ToString();
            }

        /// <summary>
        /// Overriden to serialize WhereCriteria to XML
        /// </summary>
        /// <param name="writer">XmlWriter used that is writing XML</param>
        public override void WriteXml (XmlWriter writer, IExtendedParameters parameters)
            {
            if (writer == null)
                throw new ArgumentNullException ("writer");
                
            // Operators are written between criteria, never before the first; ReadXml depends on
            // that order.
            writer.WriteStartElement(WhereCriteria.XmlElementName, ECQuery.XmlNamespace_1_0);

            DynamicXmlSerializer.WriteTypeAttribute (writer, this);
            
            // Serialize the base properties that all WhereCriterion expressions have            
            base.WriteXml (writer, parameters);

            // Serialize all criteria            
            foreach (CriterionHolder ch in m_criteria)
                {
                DynamicXmlSerializer.Serialize (writer, parameters, ch.criterion);

                // Serialize the logical operator between criteria
                if(ch.nextOp != null)
                    new XmlSerializer (typeof(LogicalOperator), ECQuery.XmlNamespace_1_0).Serialize(writer, ch.nextOp.logicalOp);
                }

            writer.WriteEndElement();
            }

        /// <summary>
        /// Overriden to deserialize WhereCriteria from XML
        /// </summary>
        public override void ReadXml (XmlReader reader, IExtendedParameters parameters)
            {
            if (reader == null)
                throw new ArgumentNullException ("reader");

            XmlHelper.MoveToExpectedElement (reader, XmlElementName);
                    
            // check if we have an empty element
            if (reader.IsEmptyElement)
                {
                reader.Skip ();
                return;
                }
                
            // An element holding nothing else ends here, before base.ReadXml runs.
            if (XmlHelper.ReadStartElementAndCheckForEnd (reader, XmlElementName))
                return;
            
            // Deserialize the base properties that all WhereCriterion expressions have
            base.ReadXml(reader, parameters);

            LogicalOperator?    logicalOp   = null;

            // A pending operator is applied before the next criterion. logicalOp is never reset,
            // so it also applies to any later criterion that has no operator of its own.
            while (reader.IsStartElement ())
                {
                // The deserializer does not keep track of where the last critierion was, 
                // so if we encounter a LogicalOperator get that but after we have completed
                // deserializing the next WhereCriterion set the LogicalOperator on it.
                if (reader.LocalName == typeof(LogicalOperator).Name)
                    {
                    XmlSerializer ser = new XmlSerializer (typeof(LogicalOperator), ECQuery.XmlNamespace_1_0);
                    
                    logicalOp = (LogicalOperator) ser.Deserialize(reader);
                    } 
                else 
                    {
                    WhereCriterion criterion = DynamicXmlSerializer.Deserialize (reader, parameters) as WhereCriterion;
                    
                    if (null == criterion)
                        throw new XmlFormatError ("A non WhereCriterion type was encountered while deserializing WhereCriteria", reader);
                        
                    Add (criterion);
                    
                    // The first criterion has no previous operator, so applying one at index 0
                    // would throw; only an operator that comes before the first criterion reaches
                    // this.
                    if (logicalOp.HasValue)
                        SetLogicalOperatorBefore (Count - 1, logicalOp.Value);
                    }
                
                reader.MoveToContent ();
                }

            XmlHelper.ReadEndElement (reader, XmlElementName);                
            }

        /// <see cref="WhereCriterion.AcceptEvaluator">   
        /// </see>
        public override TResult AcceptEvaluator<TResult>(IWhereCriterionEvaluator<TResult> evaluator)
            {
            ArgumentChecker.ThrowIfNull (evaluator, "evaluator");

            return evaluator.EvaluateWhereCriteria (this);
            }

        /// <see cref="WhereCriterion.AcceptVisitor">   
        /// </see>
        public override void AcceptVisitor(IWhereCriterionVisitor visitor)
            {
            ArgumentChecker.ThrowIfNull (visitor, (string)null);

            visitor.VisitWhereCriteria (this);
            }

        #endregion
        }
    }
