using System;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Persistence.Query.Resources;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using System.Xml;
using System.Globalization;
using static Bentley.ECObjects.ECObjectsException;
using System.Runtime.Serialization;
using Bentley.Serialization;
using Bentley.Collections;

namespace Bentley.EC.Persistence.Query
    {
    /// <summary>
    /// Represents an expression based on properties.  Can test for properties on a value or values.
    /// </summary>
    public class PropertyExpression : Expression
        {
        /// <summary>
        /// Constructor for deserialization purposes.  Prevents a deserialization exception due to the private constructors.  For more information about deserialization constructors see SerializationInfo.
        /// </summary>
        /// <seealso cref="System.Runtime.Serialization.SerializationInfo"/>
        protected PropertyExpression()
            {
            }

        #region Public Constructors and Methods
        /// <summary>
        /// Constructs a new PropertyExpression.
        /// </summary>
        /// <param name="relOperator">The relational operator of the expression.</param>
        /// <param name="lhsProperty">The left side property name operand of the expression.</param>
        /// <param name="rhs">The right side property name operand of the expression.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="lhsProperty"/> is <see langword="null"/>.</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="rhs"/> is <see langword="null"/>.</exception>
        public PropertyExpression(RelationalOperator relOperator, IECProperty lhsProperty, string rhs)
            {
            Operator = relOperator;
            if (null == lhsProperty)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("lhsProperty"));
                }
            LeftSide = lhsProperty;
            if (rhs == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("rhs"));
                }
            RightSide = rhs;
            }


        /// <summary>
        /// Constructs a new PropertyExpression.
        /// </summary>
        /// <param name="relOperator">The relational operator of the expression.</param>
        /// <param name="lhsProperty">The left side property name operand of the expression.</param>
        /// <param name="rhs">The right side property name operand of the expression.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="lhsProperty"/> is <see langword="null"/>.</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="rhs"/> is <see langword="null"/>.</exception>
        public PropertyExpression(RelationalOperator relOperator, IECProperty lhsProperty, object rhs)
            {
            Operator = relOperator;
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

        /// <summary>
        /// Constructs a new PropertyExpression.
        /// </summary>
        /// <param name="lhsProperty">The left side property name operand of the expression.</param>
        /// <param name="rhsProperty">The right side property name operand of the expression.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="lhsProperty"/> is <see langword="null"/>.</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="rhsProperty"/> is <see langword="null"/>.</exception>
        /// <param name="relOperator">The relational operator of the expression.</param>
        public PropertyExpression(RelationalOperator relOperator, IECProperty lhsProperty, IECProperty rhsProperty)
            {
            Operator = relOperator;
            if (null == lhsProperty)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("lhsProperty"));
                }

            LeftSide = lhsProperty;
            if (null == rhsProperty)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("rhsProperty"));
                }

            RightSide = rhsProperty;
            }
        /// <summary>
        /// Constructs a new PropertyExpression.
        /// </summary>
        /// <param name="relOperator">The relational operator of the expression.</param>
        /// <param name="lhsProperty">The left side property name operand of the expression.</param>
        /// <param name="rhsPropertyValue">The right side property value operand of the expression.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="lhsProperty"/> is <see langword="null"/>.</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="rhsPropertyValue"/> is <see langword="null"/>.</exception>
        public PropertyExpression(RelationalOperator relOperator, IECProperty lhsProperty, IECPropertyValue rhsPropertyValue)
            {
            Operator = relOperator;
            if (null == lhsProperty)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("lhsProperty"));
                }

            LeftSide = lhsProperty;
            if (null == rhsPropertyValue)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("rhsPropertyValue"));
                }

            RightSide = rhsPropertyValue;
            }

        /// <summary>
        /// Constructs a new PropertyExpression.  Defaults to RelationalOperator.IN.
        /// </summary>
        /// <param name="lhsProperty">The left side property name operand of the expression.</param>
        /// <param name="rhs">The right side property values of the expression.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="lhsProperty"/> is <see langword="null"/>.</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="rhs"/> is <see langword="null"/>.</exception>
        public PropertyExpression(IECProperty lhsProperty, object[] rhs)
        : this(RelationalOperator.IN, lhsProperty, rhs)
            {
            }

        /// <summary>
        /// Whether LIKE and NOTLIKE match the property's display string, as the UI shows it, instead of its native string value.
        /// </summary>
        public bool UseDisplayValue { get; set; }

        /// <summary>
        /// Constructs a new PropertyExpression.
        /// </summary>
        /// <param name="relationalOperator">The relational operator of the expression.</param>
        /// <param name="lhsProperty">The left side property name operand of the expression.</param>
        /// <param name="rhs">The right side property values of the expression.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="lhsProperty"/> is <see langword="null"/>.</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="rhs"/> is <see langword="null"/>.</exception>
        public PropertyExpression(RelationalOperator relationalOperator, IECProperty lhsProperty, object[] rhs)
            {
            if ((RelationalOperator.IN != relationalOperator) && (RelationalOperator.NOTIN != relationalOperator))
                {
                throw ThrowingPolicy.Apply(new ArgumentException(LocalizedStrings.GetString("ExpressionConstructor_ArgumentError", CultureInfo.CurrentCulture)));
                }
            Operator = relationalOperator;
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

        #endregion

        public override string LeftSideString
            {
            get
                {
                return LeftSideProperty.Name;
                }
            }

        public override string LeftSideStringECSql
            {
            get
                {
                return @"[" + LeftSideString + "]";
                }
            }

        public IECProperty LeftSideProperty
            {
            get { return (IECProperty)LeftSide; }
            }


        public override string RightSideString
            {
            get
                {
                if (RightSide is IECProperty)
                    {
                    return ((IECProperty)RightSide).Name;
                    }
                else if (RightSide is IECPropertyValue)
                    {
                    return ((IECPropertyValue)RightSide).StringValue;
                    }
                else
                    {
                    return base.RightSideString;
                    }
                }
            }

        protected override void WriteSideAsXml(System.Xml.XmlWriter writer, IExtendedParameters parameters, object o)
            {
            IECProperty prop = o as IECProperty;

            if (null == prop)
                {
                base.WriteSideAsXml(writer, parameters, o);
                return;
                }

            IECClass ecClass = NamedValueAccessor<QuerySerializationClassContext, IECClass>.GetFrom(parameters);
            if (null == ecClass)
                {
                throw ThrowingPolicy.Apply(new SerializationException("PropertyExcpression can not be serialized without QuerySerializationClassContext in the context data"));
                }

            writer.WriteStartElement("ECPropertyReference");
            writer.WriteAttributeString("ecSchema", ecClass.Schema.FullName);
            writer.WriteAttributeString("ecClass", ecClass.Name);
            writer.WriteAttributeString("ecProperty", prop.Name);

            writer.WriteEndElement();
            }

        /// <summary>
        /// Reads contents of a XmlReader and returns an IECProperty.  If the expected element does not exist the base class version of this function will be called to read a normal property.
        /// </summary>
        /// <param name="reader">The XmlReader to read from.</param>
        /// <param name="parameters">Dictionary of serialization paramters.  If the value QuerySchemaContext exists it will be used to lookup schemas.</param>
        /// <returns>Returns the deserialized value.</returns>
        protected override object ReadSideAsXml(XmlReader reader, IExtendedParameters parameters)
            {
            if (!XmlHelper.IsElement(reader, "ECPropertyReference"))
                {
                return base.ReadSideAsXml(reader, parameters);
                }

            object schemaContext = QueryDeserializationSchemaContext.ResolveSchemaContext(parameters);
            string schemaName = reader.GetAttribute("ecSchema");
            string className = reader.GetAttribute("ecClass");
            string propertyName = reader.GetAttribute("ecProperty");

            IECSchema schema = ECObjects.ECObjects.LocateSchema(schemaName, SchemaMatchType.Exact, null, schemaContext);
            if (null == schema)
                {
                throw ThrowingPolicy.Apply(new SchemaNotFound(schemaName));
                }

            IECClass ecClass = schema.GetClass(className);
            if (null == ecClass)
                {
                throw ThrowingPolicy.Apply(new ClassNotFound(className));
                }

            IECProperty result = ecClass[propertyName];

            if (null == result)
                {
                throw ThrowingPolicy.Apply(new PropertyNotFound(propertyName));
                }

            reader.Skip();

            return result;
            }
        }
    }
