using System;
using System.Globalization;
using System.Xml;
using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence.Query.Resources;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects;
using Bentley.Exceptions;
using Bentley.Serialization;
using Bentley.Geometry.Common;
using System.Xml.Serialization;
using System.Text;
using System.Collections.Generic;

namespace Bentley.EC.Persistence.Query
    {
    /// <summary>
    /// Represents an expression in an ECQuery.
    /// </summary>
    /// <remarks>
    /// An expression is the foundation for conditions used in ECQueries.  It consists of a left side, a right side, and a relational operator which specifies how the left and right side will be compared.
    /// </remarks>
    public class Expression : WhereCriterion
        {
        // Double dispatch to the evaluator's and visitor's own handler for this criterion.
        public override TResult AcceptEvaluator<TResult> (IWhereCriterionEvaluator<TResult> evaluator)
            {
            Bentley.Exceptions.ArgumentChecker.ThrowIfNull (evaluator, "evaluator");
            return evaluator.EvaluateExpression (this);
            }

        public override void AcceptVisitor (IWhereCriterionVisitor visitor)
            {
            Bentley.Exceptions.ArgumentChecker.ThrowIfNull (visitor, "visitor");
            visitor.VisitExpression (this);
            }

        #region XML Serialization
        private static string XmlElementName = "Expression";
        /// <summary>
        /// Gets the name of the XML element associated with this instance.
        /// </summary>
        protected virtual string ExpressionElementName
            {
            get { return XmlElementName; }
            }

        /// <summary>
        /// Gets the name of the XML element used to denote the relational operator of this instance.
        /// </summary>
        protected virtual string OperatorName
            {
            get { return "RelationalOperator"; }
            }
        #endregion

        RelationalOperator m_relOp;
        /// <summary>
        /// The left side of the expression.
        /// </summary>
        protected object m_lhs;
        /// <summary>
        /// The right side of the expression.
        /// </summary>
        protected object m_rhs;
        /// <summary>
        /// Indicates whether the left side holds the expected value.
        /// </summary>
        protected bool m_leftSideIsExpectedValue;

        /// <summary>
        /// Index of the right side values, built on first lookup.
        /// </summary>
        protected Dictionary<Object, Object> m_rhsIndex = null;

        /// <summary>
        /// Default constructor.
        /// </summary>
        protected Expression()
            {
            }

        /// <summary>
        /// Constructs a new Expression.
        /// </summary>
        /// <param name="relOperator">The relational operator of the expression.</param>
        /// <param name="lhs">The left side property name operand of the expression.</param>
        /// <param name="rhs">The right side property name operand of the expression.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="lhs"/> is <see langword="null"/>.</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="rhs"/> is <see langword="null"/>.</exception>
        public Expression(RelationalOperator relOperator, string lhs, string rhs)
            {
            if (lhs == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("lhs"));
                }
            if (rhs == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("rhs"));
                }
            m_relOp = relOperator;
            m_lhs = lhs;
            m_rhs = rhs;

            }

        /// <summary>
        /// Constructs a new Expression
        /// </summary>
        /// <exception cref="System.ArgumentNullException"><paramref name="lhs"/> is <see langword="null"/>.</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="rhs"/> is <see langword="null"/>.</exception>
        public Expression(RelationalOperator relationalOperator, bool leftSideIsExpectedValue, Object lhs, Object rhs)
            {
            if (lhs == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("lhs"));
                }
            if (rhs == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("rhs"));
                }
            if (leftSideIsExpectedValue && RelationalOperator.IN != relationalOperator)
                {
                throw ThrowingPolicy.Apply(new ProgrammerException("Only the IN relational operator is supported when the left hand side is the expected value."));
                }
            m_relOp = relationalOperator;
            m_leftSideIsExpectedValue = leftSideIsExpectedValue;
            m_lhs = lhs;
            m_rhs = rhs;

            }

        /// <summary>
        /// Constructs a new Expression.
        /// </summary>
        /// <param name="relOperator">The relational operator of the expression.</param>
        /// <param name="lhs">The left side property name operand of the expression.</param>
        /// <param name="rhs">The right side property name operand of the expression.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="lhs"/> is <see langword="null"/>.</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="rhs"/> is <see langword="null"/>.</exception>
        public Expression(RelationalOperator relOperator, string lhs, object rhs)
            {
            if (lhs == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("lhs"));
                }
            if (rhs == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("rhs"));
                }
            m_relOp = relOperator;
            m_lhs = lhs;
            m_rhs = rhs;
            }

        /// <summary>
        /// Constructs a new Expression.
        /// </summary>
        /// <param name="lhs">The left side property name operand of the expression.</param>
        /// <param name="rhs">The right side values of the expression.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="lhs"/> is <see langword="null"/>.</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="rhs"/> is <see langword="null"/>.</exception>
        public Expression(string lhs, object[] rhs)
        : this(RelationalOperator.IN, lhs, rhs)
            {
            }

        /// <summary>
        /// Constructs a new Expression.
        /// </summary>
        /// <param name="relationalOperator">The relational operator of the expression.</param>
        /// <param name="lhs">The left side property name operand of the expression.</param>
        /// <param name="rhs">The right side values of the expression.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="lhs"/> is <see langword="null"/>.</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="rhs"/> is <see langword="null"/>.</exception>
        public Expression(RelationalOperator relationalOperator, string lhs, object[] rhs)
            {
            if (RelationalOperator.IN != relationalOperator && RelationalOperator.NOTIN != relationalOperator)
                {
                throw ThrowingPolicy.Apply(new ArgumentException(LocalizedStrings.GetString("ExpressionConstructor_ArgumentError", CultureInfo.CurrentCulture)));
                }
            if (lhs == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("lhs"));
                }
            if (rhs == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("rhs"));
                }
            m_relOp = relationalOperator;
            m_lhs = lhs;
            m_rhs = rhs;
            }


        /// <summary>
        /// Returns a true if the value passed in is contained in the right side.
        /// </summary>
        public virtual bool RightSideContains(object obj)
            {
            if (null == m_rhsIndex)
                {
                lock (this)
                    {
                    if (null == m_rhsIndex)
                        {
                        Dictionary<object, object> index = new Dictionary<object, object>();

                        if (m_rhs.GetType().IsArray)
                            {
                            Array array = m_rhs as Array;
                            if (null != array)
                                {
                                object value = null;
                                for (int i = 0; i < array.Length; i++)
                                    {
                                    value = array.GetValue(i);
                                    if (null == value)
                                        {
                                        value = "$NullValueToken$";
                                        }
                                    if (!index.ContainsKey(value))
                                        {
                                        index.Add(value, value);
                                        }
                                    }
                                }
                            }
                        m_rhsIndex = index;
                        }
                    }
                }
            if (null == obj)
                {
                obj = "$NullValueToken$";
                }

            return m_rhsIndex.ContainsKey(obj);
            }

        /// <summary>
        /// Returns a true if the instance's property value matches this expression.
        /// </summary>
        public virtual bool RightSideContains(IECInstance instance, object expectedValue)
            {
            IECPropertyValue instanceValue = instance.GetPropertyValue(RightSideString);

            IECArrayValue arrayValue = instanceValue as IECArrayValue;
            if (null == arrayValue)
                {
                return Compare(expectedValue, instanceValue);
                }
            else
                {
                for (int i = 0; i < arrayValue.Count; i++)
                    {
                    if (Compare(expectedValue, arrayValue[i]))
                        {
                        return true;
                        }
                    }
                }
            return false;
            }

        /// <summary>
        /// Returns a value indicating whether to index value matches the expected expression value.
        /// </summary>
        private static bool Compare(object expectedValue, IECPropertyValue value)
            {
            if (null == value)
                {
                return false;
                }
            else
                {
                if (value.IsNull && null == expectedValue)
                    {
                    return true;
                    }

                if (null != value.NativeValue && value.NativeValue.Equals(expectedValue))
                    {
                    return true;
                    }
                }
            return false;
            }

        #region Properties

        /// <summary>
        /// Returns the left hand side as the resolved property name.
        /// </summary>
        public virtual string LeftSideString
            {
            get
                {
                return m_lhs.ToString();
                }
            }

        /// <summary>
        /// Returns the left hand side as the resolved property name for ECSql
        /// </summary>
        public virtual string LeftSideStringECSql
            {
            get
                {
                return LeftSideString;
                }
            }
        /// <summary>
        /// Returns the right hand side value as a string
        /// </summary>
        public virtual string RightSideString
            {
            get
                {
                if (!m_rhs.GetType().IsArray)
                    {
                    return m_rhs.ToString();
                    }

                StringBuilder rtn = new StringBuilder();
                Array array = m_rhs as Array;
                for (int i = 0; i < array.Length; i++)
                    {
                    rtn.Append(((i > 0) ? @"," : "") + ((array.GetValue(i) == null) ? @"null" : array.GetValue(i).ToString()));
                    }
                return rtn.ToString();
                }
            }

        /// <summary>
        /// Returns the right hand side string as it would be represented in ECSql
        /// </summary>
        public virtual string RightSideStringECSql
            {
            get
                {
                if (!m_rhs.GetType().IsArray)
                    {
                    IECProperty prop = m_lhs as IECProperty;
                    if (null != prop)
                        {
                        if(prop.Type == ECObjects.ECObjects.StringType)
                            return @"'" + EscapeECSqlString(m_rhs.ToString()) + "'";
                        if (prop.Type == ECObjects.ECObjects.DateTimeType)
                            return @"TIMESTAMP '" + ((DateTime)m_rhs).ToString(@"yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
                        }
                    else
                        {
                        if (m_rhs is String)
                            {
                            return @"'" + EscapeECSqlString(m_rhs.ToString()) + "'";
                            }
                        else if (m_rhs is DateTime)
                            {
                            return @"TIMESTAMP '" + ((DateTime)m_rhs).ToString(@"yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
                            }
                        }
                    return m_rhs.ToString();
                    }

                StringBuilder rtn = new StringBuilder();
                Array array = m_rhs as Array;
                string format = "{0}";
                bool quoted = false;
                IECProperty ecProperty = m_lhs as IECProperty;
                if ((null != ecProperty && ecProperty.Type == ECObjects.ECObjects.StringType) || this is ECInstanceIdExpression)
                    {
                    format = "'{0}'";
                    quoted = true;
                    }
                ECKeyExpression ecKeyExpression = this as ECKeyExpression;
                if (null != ecKeyExpression)
                    {
                    ECKey schemaClassKey = ecKeyExpression.ECKeySet[0];
                    for (int i = 0; i < ecKeyExpression.ECKeySet.Length; i++)
                        {
                        ECKey key = ecKeyExpression.ECKeySet[i];
                        if (i > 0 && (key.ClassName != schemaClassKey.ClassName || key.SchemaName != schemaClassKey.SchemaName))
                            {
                            continue;
                            }

                        rtn.Append(((i > 0) ? @"," : "") + string.Format(CultureInfo.InstalledUICulture, @"'{0}'", EscapeECSqlString(Convert.ToString(key.InstanceId, CultureInfo.InstalledUICulture))));
                        }

                    }
                else
                    {
                    for (int i = 0; i < array.Length; i++)
                        {
                        rtn.Append(((i > 0) ? @"," : "") + ((array.GetValue(i) == null) ? @"null" : string.Format(CultureInfo.InvariantCulture, format, quoted ? EscapeECSqlString(array.GetValue(i).ToString()) : array.GetValue(i).ToString())));
                        }
                    }
                return rtn.ToString();
                }
            }

        /// <summary>
        /// Doubles single quotes so the value can be placed inside an ECSql string literal.
        /// </summary>
        private static string EscapeECSqlString(string value)
            {
            return null == value ? value : value.Replace("'", "''");
            }
        /// <summary>
        /// Gets or sets the operator for this expression.
        /// </summary>
        public RelationalOperator Operator
            {
            get { return m_relOp; }
            protected set { m_relOp = value; }
            }

        /// <summary>
        /// The left side value of the expression.
        /// </summary>
        /// <exception cref="System.ArgumentNullException"><paramref name="value"/> is <see langword="null"/>.</exception>
        public virtual object LeftSide
            {
            get { return m_lhs; }
            protected set
                {
                if (null == value)
                    {
                    throw ThrowingPolicy.Apply(new ArgumentNullException("value"));
                    }
                m_lhs = value;
                }
            }

        /// <summary>
        /// Indicates whether the left side holds the expected value.
        /// </summary>
        public bool LeftSideIsExpectedValue
            {
            get { return m_leftSideIsExpectedValue; }
            protected set { m_leftSideIsExpectedValue = value; }
            }

        /// <summary>
        /// The right side value of the expression.
        /// </summary>
        /// <exception cref="System.ArgumentNullException"><paramref name="value"/> is <see langword="null"/>.</exception>
        public object RightSide
            {
            get { return m_rhs; }
            protected set
                {
                if (null == value)
                    {
                    throw ThrowingPolicy.Apply(new ArgumentNullException("value"));
                    }
                m_rhs = value;
                m_rhsIndex = null;
                }
            }
        #endregion

        /// <summary>
        /// Returns a string representation of the expression.
        /// </summary>
        public override string ToString()
            {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0} ", LeftSideString);
            sb.AppendFormat("{0} ", OperatorString);
            if (RightSide is IECPropertyValue && ((IECPropertyValue)RightSide).IsNull)
                {
                sb.Append(@"(null)");
                }
            else
                {
                sb.AppendFormat("{0} ", RightSideString);
                }
            return sb.ToString();
            }

        public override string ToECSql(IECClass ecClass, Dictionary<String, String> classToAliasMap)
            {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0}.{1} ",classToAliasMap[ecClass.Schema.Name + "." + ecClass.Name], LeftSideStringECSql);
            Array arr = m_rhs as Array;
            if (RelationalOperator.IN == m_relOp && null != arr && 1 == arr.Length)
                {
                sb.Append("=");
                }
            else
                {
                sb.AppendFormat("{0} ", OperatorStringECSql);
                }
            if (RelationalOperator.IN == m_relOp || RelationalOperator.NOTIN == m_relOp)
                {
                sb.Append(@"(");
                }
            if (RelationalOperator.ISNULL != m_relOp && RelationalOperator.ISNOTNULL != m_relOp)
                {
                sb.AppendFormat("{0} ", RightSideStringECSql);
                }
            if (RelationalOperator.IN == m_relOp || RelationalOperator.NOTIN == m_relOp)
                {
                sb.Append(@")");
                }
            return sb.ToString();
            }

        /// <summary>
        /// Nicely formatted representation of the current operator.
        /// Used for debug messages.
        /// </summary>
        public virtual string OperatorString
            {
            get
                {
                switch (m_relOp)
                    {
                    case RelationalOperator.EQ: return "=";
                    case RelationalOperator.NE: return "!=";
                    case RelationalOperator.GT: return ">";
                    case RelationalOperator.GTEQ: return ">=";
                    case RelationalOperator.IN: return "IN";
                    case RelationalOperator.LIKE: return "LIKE";
                    case RelationalOperator.NOTLIKE: return "NOTLIKE";
                    case RelationalOperator.NOTIN: return "NOTIN";
                    case RelationalOperator.LT: return "<";
                    case RelationalOperator.LTEQ: return "<=";
                    case RelationalOperator.X: return "X";
                    case RelationalOperator.ISNULL: return "ISNULL";
                    case RelationalOperator.ISNOTNULL: return "ISNOTNULL";
                    }
                return "NO_OPERATOR";
                }
            }

        /// <summary>
        /// Nicely formatted representation of the current operator for ECSql
        /// </summary>
        public virtual string OperatorStringECSql
            {
            get
                {
                switch (m_relOp)
                    {
                    case RelationalOperator.EQ: return "=";
                    case RelationalOperator.NE: return "!=";
                    case RelationalOperator.GT: return ">";
                    case RelationalOperator.GTEQ: return ">=";
                    case RelationalOperator.IN: return "IN";
                    case RelationalOperator.LIKE: return "LIKE";
                    case RelationalOperator.NOTLIKE: return "NOT LIKE";
                    case RelationalOperator.NOTIN: return "NOT IN";
                    case RelationalOperator.LT: return "<";
                    case RelationalOperator.LTEQ: return "<=";
                    case RelationalOperator.X: return "X";
                    case RelationalOperator.ISNULL: return "IS NULL";
                    case RelationalOperator.ISNOTNULL: return "IS NOT NULL";
                    }
                return "NO_OPERATOR";
                }
            }
        #region Xml Serialization

        /// <summary>
        /// Writes the contents of the instance as an XML format fragment.
        /// </summary>
        protected virtual void WriteSideAsXml(XmlWriter writer, IExtendedParameters parameters, object o)
            {
            DynamicXmlSerializer.Serialize(writer, parameters, o);
            }

        protected virtual object ReadSideAsXml(XmlReader reader, IExtendedParameters parameters)
            {
            return DynamicXmlSerializer.Deserialize(reader, parameters);
            }

        /// <summary>
        /// Returns an XML format fragment representing the current instance.
        /// </summary>
        public override void WriteXml(XmlWriter writer, IExtendedParameters parameters)
            {
            if (null == writer)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("writer"));
                }
            //Start element          
            writer.WriteStartElement(ExpressionElementName, ECQuery.XmlNamespace_1_0);

            //Write the .NET Type
            DynamicXmlSerializer.WriteTypeAttribute(writer, this);

            // Write WhereCriterion members
            base.WriteXml(writer, parameters);

            WriteLeftSideObjectAsXml(writer, parameters);

            WriteOperatorAsXml(writer, parameters);

            WriteRightSideObjectAsXml(writer, parameters);

            //End Expression Element
            writer.WriteEndElement();
            }

        /// <summary>
        /// Writes the left side value as an XML format fragment.
        /// </summary>
        /// <param name="writer">The XML writer to write into.</param>
        /// <param name="parameters">The serialization parameter collection to be used in the serialization.</param>
        protected virtual void WriteLeftSideObjectAsXml(XmlWriter writer, IExtendedParameters parameters)
            {
            writer.WriteStartElement("LeftSideObject", ECQuery.XmlNamespace_1_0);
            WriteSideAsXml(writer, parameters, m_lhs);
            writer.WriteEndElement();
            }

        /// <summary>
        /// Writes the relational operator as an XML format fragment.
        /// </summary>
        /// <param name="writer">The XML writer to write into.</param>
        /// <param name="parameters">The serialization parameter collection to be used in the serialization.</param>
        protected virtual void WriteOperatorAsXml(XmlWriter writer, IExtendedParameters parameters)
            {
            XmlSerializer ser = new XmlSerializer(m_relOp.GetType());
            ser.Serialize(writer, m_relOp);
            }

        /// <summary>
        /// Writes the right side value as an XML format fragment.
        /// </summary>
        /// <param name="writer">The XML writer to write into.</param>
        /// <param name="parameters">The serialization parameter collection to be used in the serialization.</param>
        protected virtual void WriteRightSideObjectAsXml(XmlWriter writer, IExtendedParameters parameters)
            {
            writer.WriteStartElement("RightSideObject", ECQuery.XmlNamespace_1_0);
            WriteSideAsXml(writer, parameters, m_rhs);
            writer.WriteEndElement();
            }


        /// <summary>
        /// Reads the instance from the provided XML format.
        /// </summary>
        public override void ReadXml(XmlReader reader, IExtendedParameters parameters)
            {
            //Move to Expression Element
            XmlHelper.MoveToExpectedElement(reader, ExpressionElementName);
            if (reader.IsEmptyElement)
                {
                throw ThrowingPolicy.Apply(new Bentley.Serialization.XmlFormatError("<" + ExpressionElementName + "> element should never be empty.", reader));
                }
            XmlHelper.ReadStartElement(reader);

            // Read WhereCriterion members
            base.ReadXml(reader, parameters);

            while (reader.IsStartElement())
                {
                if (OperatorName == reader.LocalName)
                    {
                    ReadOperatorAsXml(reader, parameters);
                    }
                else if ("LeftSideObject" == reader.LocalName)
                    {
                    ReadLeftSideObjectAsXml(reader, parameters);
                    }
                else if ("RightSideObject" == reader.LocalName)
                    {
                    ReadRightSideObjectAsXml(reader, parameters);
                    }
                else
                    {
                    reader.Skip();
                    }

                reader.MoveToContent();
                }
            XmlHelper.ReadEndElement(reader, ExpressionElementName);
            }

        /// <summary>
        /// Reads the relational operator from an XML format fragment.
        /// </summary>
        /// <param name="reader">The XML reader to read from.</param>
        /// <param name="parameters">The serialization parameter collection to be used in the serialization.</param>
        protected virtual void ReadOperatorAsXml(XmlReader reader, IExtendedParameters parameters)
            {
            XmlSerializer ser = new XmlSerializer(m_relOp.GetType());
            m_relOp = (RelationalOperator)ser.Deserialize(reader);
            }


        /// <summary>
        /// Reads the right side value from an XML format fragment.
        /// </summary>
        /// <param name="reader">The XML reader to read from.</param>
        /// <param name="parameters">The serialization parameter collection to be used in the serialization.</param>
        protected virtual void ReadRightSideObjectAsXml(XmlReader reader, IExtendedParameters parameters)
            {
            XmlHelper.ReadStartElement(reader);
            m_rhs = ReadSideAsXml(reader, parameters);
            reader.MoveToContent();
            reader.ReadEndElement();
            }

        /// <summary>
        /// Reads the left side value from an XML format fragment.
        /// </summary>
        /// <param name="reader">The XML reader to read from.</param>
        /// <param name="parameters">The serialization parameter collection to be used in the serialization.</param>
        protected virtual void ReadLeftSideObjectAsXml(XmlReader reader, IExtendedParameters parameters)
            {
            XmlHelper.ReadStartElement(reader);

            m_lhs = ReadSideAsXml(reader, parameters);
            reader.MoveToContent();
            reader.ReadEndElement();
            }

        #endregion
        }
    }
