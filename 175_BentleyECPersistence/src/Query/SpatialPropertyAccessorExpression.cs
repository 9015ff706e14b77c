using System;
using System.Xml;
using System.Xml.Serialization;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using Bentley.Geometry.Common;
using Bentley.Geometry.XmlConversion;
using Bentley.Serialization;

namespace Bentley.EC.Persistence.Query
{
    /// <summary>
    /// Represents a spatial expression, used when construction expression involving spatial operations.
    /// </summary>
    public class SpatialPropertyAccessorExpression : Expression
    {
        private const string XmlElementName = "SpatialPropertyAccessorExpression";
        private SpatialOperator m_spatialOp;

        /// <summary>
        /// Gets the name of the expression element.
        /// </summary>
        protected override string ExpressionElementName
        {
            get { return XmlElementName; }
        }

        /// <summary>
        /// Gets the name of the operator.
        /// </summary>
        protected override string OperatorName
        {
            // The operator name is the enum type name, not the chosen operator; use OperatorString
            // for the value itself.
            get { return typeof(SpatialOperator).Name; }
        }

        /// <summary>
        /// Constructor used to initialize a spatial expression.
        /// </summary>
        protected SpatialPropertyAccessorExpression()
        {
        }

        /// <summary>
        /// Constructor used to initialize a spatial expression.
        /// </summary>
        /// <param name="spatialOperator"> The spatial operator used in construction of the spatial expression </param>
        /// <param name="lhsPropertyAccessor"> The spatial property in the ECClass on which the expression is to be performed </param>
        /// <param name="rightHandSide"> The geometry object on which the expression is operating upon </param>
        public SpatialPropertyAccessorExpression(SpatialOperator spatialOperator, string lhsPropertyAccessor, IGeometry rightHandSide)
        {
            // The operator is stored before the null checks, so a failed check still leaves the
            // operator set on a partly built object.
            this.Operator = spatialOperator;

            if (lhsPropertyAccessor == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("lhsPropertyAccessor"));
            this.LeftSide = lhsPropertyAccessor;

            if (rightHandSide == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("rightHandSide"));
            this.RightSide = rightHandSide;
        }

        /// <summary>
        /// The spatial operation used in the expression
        /// </summary>
        public override string OperatorString
        {
            get { return Operator.ToString(); }
        }

        /// <summary>
        /// The spatial operation used in the expression
        /// </summary>
        public SpatialOperator Operator
        {
            get { return m_spatialOp; }
            protected set { m_spatialOp = value; }
        }

        /// <summary>
        /// Returns the spatial operation used in the spatial expression
        /// </summary>
        /// <param name="writer"> The specified XmlWriter to which the xml representation is written to</param>
        /// <param name="parameters"> The extended parameters to through along to xml construction</param>
        protected override void WriteOperatorAsXml(XmlWriter writer, IExtendedParameters parameters)
        {
            // The operator is written as its own XML element through XmlSerializer rather than as
            // an attribute, so the reader must consume exactly that element.
            XmlSerializer xs = new XmlSerializer(m_spatialOp.GetType());
            xs.Serialize(writer, m_spatialOp);
        }
        /// <summary>
        /// Sets the spatial operation used in the spatial expression from Xml
        /// </summary>
        /// <param name="reader"> The specified XmlReader to read from </param>
        /// <param name="parameters"> The extended parameters to through along to xml construction</param>
        protected override void ReadOperatorAsXml(XmlReader reader, IExtendedParameters parameters)
        {
            // The serializer is built from the runtime type of the current operator value, which
            // is always the SpatialOperator enum, so reading does not depend on what was written
            // before.
            XmlSerializer xs = new XmlSerializer(m_spatialOp.GetType());
            m_spatialOp = (SpatialOperator)xs.Deserialize(reader);
        }
    }
}
