using System;
using System.Xml;
using System.Xml.Serialization;

using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using Bentley.GeometryNET.Common;

namespace Bentley.EC.Persistence.Query
    {
    public class SpatialPropertyAccessorExpression : Expression
        {
        private const string XmlElementName = "SpatialPropertyAccessorExpression";
        private SpatialOperator m_spatialOp;

        protected override string ExpressionElementName {get { return XmlElementName; }}
        /// <summary>
        /// Uses the operator type's name rather than a fixed string, so it follows any rename of
        /// SpatialOperator.
        /// </summary>
        protected override string OperatorName { get { return typeof (SpatialOperator).Name; } }

        /// <summary>
        /// Reserved for Serialization.  Developers should not call this constructor
        /// </summary>
        protected SpatialPropertyAccessorExpression() {}

        /// <summary>
        /// Constructs a new SpatialExpression.
        /// </summary>
        /// <param name="spatialOperator">Indicates the relational operator to use in a where criterion.</param>
        /// <param name="lhsPropertyAccessor">
        /// Class alias and property name whose value will be evaluated (left-hand of the where criterion)
        /// in the form of "&lt;class alias&gt;.&lt;property name&gt;"
        /// </param>
        /// <param name="rightHandSide">
        /// GeometryNET.Common.IGeometry instance which wil be evaluated against the specified property accessor (right-hand of the where criterion)
        /// </param>
        public SpatialPropertyAccessorExpression(SpatialOperator spatialOperator, String lhsPropertyAccessor, IGeometry rightHandSide)
            {
            Operator = spatialOperator;

            // Both sides are checked here so evaluators and visitors never receive a null accessor
            // or geometry.
            if (lhsPropertyAccessor == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("lhsPropertyAccessor"));
            // Stored as given. Nothing here checks the "alias.property" shape, so a malformed
            // accessor only fails later, if at all.
            LeftSide = lhsPropertyAccessor;

            if (rightHandSide == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("rightHandSide"));
            RightSide = rightHandSide;
            }

        public override string OperatorString { get { return Operator.ToString(); } }
        /// <summary>
        /// Setter is protected so that only construction and deserialization change the operator.
        /// </summary>
        public SpatialOperator Operator { get { return m_spatialOp; } protected set { m_spatialOp = value; } }

        #region IXmlSerializable members
        protected override void WriteOperatorAsXml(XmlWriter writer, IExtendedParameters parameters)
            {
            // The operator goes through the serializer for its own runtime type, which must match
            // the type ReadOperatorAsXml asks for when reading it back.
            SerializerHelper.GetSerializerByType(m_spatialOp.GetType()).Serialize(writer, m_spatialOp);
            }
        protected override void ReadOperatorAsXml(XmlReader reader, IExtendedParameters parameters)
            {
            // Works before any value is read because SpatialOperator is a value type, so the field
            // always holds a default to call GetType on.
            m_spatialOp = (SpatialOperator)SerializerHelper.GetSerializerByType(m_spatialOp.GetType()).Deserialize(reader);
            }
        #endregion // IXmlSerializable

        /// <summary>
        /// Double dispatch: the evaluator picks its spatial-specific handler, so each evaluator
        /// needs an EvaluateSpatialPropertyAccessorExpression.
        /// </summary>
        public override TResult AcceptEvaluator<TResult>(IWhereCriterionEvaluator<TResult> evaluator)
            {
            ArgumentChecker.ThrowIfNull (evaluator, "evaluator");
            return evaluator.EvaluateSpatialPropertyAccessorExpression(this);
            }
        public override void AcceptVisitor(IWhereCriterionVisitor visitor)
            {
            ArgumentChecker.ThrowIfNull (visitor, null);
            visitor.VisitSpatialPropertyAccessorExpression(this);
            }
        }
    }
