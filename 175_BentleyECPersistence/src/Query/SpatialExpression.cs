using System;
using System.Xml;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Geometry.Common;
using System.Xml.Serialization;
using Bentley.Exceptions;

namespace Bentley.EC.Persistence.Query
    {
    public class SpatialExpression : PropertyExpression
        {
        // Double dispatch to the evaluator's and visitor's own handler for this criterion.
        public override TResult AcceptEvaluator<TResult> (IWhereCriterionEvaluator<TResult> evaluator)
            {
            Bentley.Exceptions.ArgumentChecker.ThrowIfNull (evaluator, "evaluator");
            return evaluator.EvaluateSpatialExpression (this);
            }

        public override void AcceptVisitor (IWhereCriterionVisitor visitor)
            {
            Bentley.Exceptions.ArgumentChecker.ThrowIfNull (visitor, "visitor");
            visitor.VisitSpatialExpression (this);
            }

        private SpatialOperator m_spatialOp;
        #region XML Serialization
        private const string XmlElementName = "SpatialExpression";
        /// <summary>
        /// Gets the name of the XML element associated with this instance.
        /// </summary>
        protected override string ExpressionElementName
            {
            get { return XmlElementName; }
            }

        /// <summary>
        /// Gets the name of the XML element used to denote the relational operator of this instance.
        /// </summary>
        protected override string OperatorName
            {
            get
                {
                return "SpatialOperator";
                }
            }
        #endregion

        protected SpatialExpression()
            {
            }

        /// <summary>
        /// Constructs a new SpatialExpression.
        /// </summary>
        /// <param name="rhs">The right side property name operand of the expression.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="rhs"/> is <see langword="null"/>.</exception>
        /// <param name="spatialOperator">The relational operator of the expression.</param>
        public SpatialExpression(SpatialOperator spatialOperator, IGeometry rhs)
            {
            Operator = spatialOperator;
            LeftSide = null;
            if (null == rhs)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("rhs"));
                }
            RightSide = rhs;
            }


        /// <summary>
        /// Constructs a new SpatialExpression.
        /// </summary>
        /// <param name="spatialOperator">The relational operator of the expression.</param>
        /// <param name="lhsProperty">The left side property name operand of the expression.</param>
        /// <param name="rhs">The right side property name operand of the expression.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="lhsProperty"/> is <see langword="null"/>.</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="rhs"/> is <see langword="null"/>.</exception>
        public SpatialExpression(SpatialOperator spatialOperator, Object lhsProperty, IGeometry rhs)
            {
            Operator = spatialOperator;
            if (null == lhsProperty)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("lhsProperty"));
                }

            LeftSide = lhsProperty;
            if (null == rhs)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("rhs"));
                }

            RightSide = rhs;
            }

        public override string LeftSideString
            {
            get
                {
                if (null == LeftSideProperty)
                    {
                    return String.Empty;
                    }
                return LeftSideProperty.Name;
                }
            }

        public override string RightSideString
            {
            get
                {
                if (null == RightSide)
                    {
                    return String.Empty;
                    }
                return RightSide.ToString();
                }
            }

        public override string OperatorString
            {
            get
                {
                return Operator.ToString();
                }
            }

        public override object LeftSide
            {
            get { return m_lhs; }
            protected set { m_lhs = value; }
            }

        public SpatialOperator Operator
            {
            get { return m_spatialOp; }
            protected set { m_spatialOp = value; }
            }

        #region Xml Serialization

        /// <summary>
        /// Writes the relational operator as an XML format fragment.
        /// </summary>
        /// <param name="writer">The XML writer to write into.</param>
        /// <param name="parameters">The serialization parameter collection to be used in the serialization.</param>
        protected override void WriteOperatorAsXml(XmlWriter writer, IExtendedParameters parameters)
            {
            XmlSerializer ser = new XmlSerializer(m_spatialOp.GetType());
            ser.Serialize(writer, m_spatialOp);
            }

        /// <summary>
        /// Reads the relational operator from an XML format fragment.
        /// </summary>
        /// <param name="reader">The XML reader to read from.</param>
        /// <param name="parameters">The serialization parameter collection to be used in the serialization.</param>

        protected override void ReadOperatorAsXml(XmlReader reader, IExtendedParameters parameters)
            {
            XmlSerializer ser = new XmlSerializer(m_spatialOp.GetType());
            m_spatialOp = (SpatialOperator)ser.Deserialize(reader);
            }
        #endregion
        }
    }
