using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// An IECCalculatedPropertyValue that is a 4-byte integer
    /// </summary>
    public class CalculatedECIntegerValue : ECIntegerValue, IECCalculatedPropertyValue
        {
        /// <summary>
        /// Reads, writes, state and read-only status all go through this calculator. The base-class
        /// field only holds the last result.
        /// </summary>
        private PrimitiveValueCalculator<int> m_calculator;

        /// <summary>
        /// Initializes an instance of CalculatedECIntegerValue
        /// </summary>
        public CalculatedECIntegerValue(Schema.IECProperty property, IECValueContainer container, int arrayIndex)
            : 
            base(property, container, arrayIndex) 
            {
            // Adapts the evaluator's typed TryCalculateExpressionValue to the calculator's
            // delegate. pv is this value itself.
            m_calculator = new PrimitiveValueCalculator<int>(this, (CalculatedECPropertyEvaluator evaluator, IECPropertyValue pv, out int? v) =>
                {
                return evaluator.TryCalculateExpressionValue(pv, out v);
                });
            }

        #region IECCalculatedPropertyValue Members

        /// <summary>
        /// Gets or sets the <see cref="CalculatedPropertyState"/> for this property
        /// </summary>
        public CalculatedPropertyState State
            {
            get { return m_calculator.State; }
            set { m_calculator.State = value; }
            }


        /// <summary>
        /// Calculates the value of this property
        /// </summary>
        public bool Calculate(CalculatedECPropertyEvaluator evaluator)
            {
            // True only when a new value was calculated. It is false both when the old value was
            // kept and on failure.
            bool didCalculate = m_calculator.Calculate(evaluator);
            return didCalculate;
            }

        #endregion

        /// <summary>
        /// The value of this property as a 32-bit signed integer.
        /// </summary>
        public override int IntValue
            {
            get
                {
                // Each read may run the expression, following the rules in CalculatedValue.
                return m_calculator.CalculatedValue;
                }
            set
                {
                // Setting the value it already has is ignored. Any other value requires a
                // specification that can be set.
                m_calculator.CalculatedValue = value;
                }
            }

        internal override int InternalValue
            {
            get
                {
                // Because of this override, base-class members that read InternalValue, such as
                // NativeValue and TryGetNativeValue, also trigger calculation.
                return m_calculator.CalculatedValue;
                }
            set
                {
                // Internal writes skip the CanBeSet check but still pass the read-only and
                // validation checks.
                m_calculator.InternalValue = value;
                }
            }

        #region IsReadOnly is handled Dynamically based on whether Setter exists

        /// <summary>
        /// Indicates whether this property is read only.
        /// </summary>
        public override bool IsReadOnly
            {
            get
                {
                // Read-only if the base value says so, or if the specification is not explicitly
                // writable.
                return base.IsReadOnly || m_calculator.IsReadOnly;
                }
            }
        #endregion

        /// <summary>
        /// Gets or sets whether the property value is null
        /// </summary>
        /// <remarks>
        /// This is a performance tradeoff to force computation and therefor sets a member field within the framework itself.  Clients should only perform this check if they know that it is actually required.
        /// </remarks>
        public override bool IsNull
            {
            get
                {
                // The string is discarded. The read exists only to run the calculation, which may
                // set the value to null, so IsNull reflects the latest result.
                this.IntValue.ToString();
                return base.IsNull;
                }
            }

        /// <summary>
        /// Creates a clone of this object.
        /// </summary>
        public override IECPropertyValue Clone(IECValueContainer container)
            {
            // Reading this.InternalValue may run the source's calculation first. The write on the
            // clone goes through its calculator's checks.
            return new CalculatedECIntegerValue(Property, container, ArrayIndex) {State = this.State, InternalValue = this.InternalValue};
            }
        }


    /// <summary>
    /// An IECCalculatedPropertyValue that is an 8-byte integer (Long)
    /// </summary>
    public class CalculatedECLongValue : ECLongValue, IECCalculatedPropertyValue
        {
        /// <summary>
        /// Same rules as the integer value: all value access goes through the calculator.
        /// </summary>
        private PrimitiveValueCalculator<long> m_calculator;

        /// <summary>
        /// Initializes an instance of CalculatedECLongValue
        /// </summary>
        public CalculatedECLongValue(Schema.IECProperty property, IECValueContainer container, int arrayIndex)
            : 
            base(property, container, arrayIndex)
            {
            m_calculator = new PrimitiveValueCalculator<long>(this, (CalculatedECPropertyEvaluator evaluator, IECPropertyValue pv, out long? v) =>
            {
                // pv is this value itself. The evaluator's result is typed as long.
                return evaluator.TryCalculateExpressionValue(pv, out v);
            });
            }

        internal override long InternalValue
            {
            get
                {
                // Reading may run the expression, including reads from base-class members such as
                // NativeValue.
                return m_calculator.CalculatedValue;
                }
            set
                {
                m_calculator.InternalValue = value;
                }
            }

        #region IECCalculatedPropertyValue Members

        /// <summary>
        /// Gets or sets the <see cref="CalculatedPropertyState"/> for this property
        /// </summary>
        public CalculatedPropertyState State
            {
            get { return m_calculator.State; }
            set { m_calculator.State = value; }
            }

        /// <summary>
        /// Calculates the value of this property
        /// </summary>
        public bool Calculate(CalculatedECPropertyEvaluator evaluator)
            {
            return m_calculator.Calculate(evaluator);
            }

        #endregion

        /// <summary>
        /// The value of this property as a 64-bit signed integer.
        /// </summary>
        public override long LongValue
            {
            get
                {
                return m_calculator.CalculatedValue;
                }
            set
                {
                // A value equal to the current one is ignored. A different value requires a
                // specification that can be set.
                m_calculator.CalculatedValue = value;
                }
            }



        #region IsReadOnly is handled Dynamically based on whether Setter exists

        /// <summary>
        /// Indicates whether this property is read only.
        /// </summary>
        public override bool IsReadOnly
            {
            get
                {
                // Read-only unless both the base value and the specification allow writing.
                return base.IsReadOnly || m_calculator.IsReadOnly;
                }
            }
        #endregion

        /// <summary>
        /// Gets or sets whether the property value is null
        /// </summary>
        /// <remarks>
        /// This is a performance tradeoff to force computation and therefore sets a member field within the framework itself.  Clients should only perform this check if they know that it is actually required.
        /// </remarks>
        public override bool IsNull
            {
            get
                {
                // The discarded string only forces calculation so that IsNull sees the current
                // result.
                this.LongValue.ToString();
                return base.IsNull;
                }
            }

        /// <summary>
        /// Creates a clone of this object.
        /// </summary>
        public override IECPropertyValue Clone(IECValueContainer container)
            {
            // Reading the source's InternalValue may run its calculation before the copy.
            return new CalculatedECLongValue(Property, container, ArrayIndex){State = this.State, InternalValue = this.InternalValue};
            }
        }

    /// <summary>
    /// An IECCalculatedPropertyValue that is an 8-byte floating point number.
    /// </summary>
    public class CalculatedECDoubleValue : ECDoubleValue, IECCalculatedPropertyValue
        {
        /// <summary>
        /// Same rules as the integer value: all value access goes through the calculator.
        /// </summary>
        private PrimitiveValueCalculator<double> m_calculator;

        /// <summary>
        /// Initializes an instance of CalculatedECDoubleValue
        /// </summary>
        public CalculatedECDoubleValue(Schema.IECProperty property, IECValueContainer container, int arrayIndex)
            : 
            base(property, container, arrayIndex)
            {
            m_calculator = new PrimitiveValueCalculator<double>(this, (CalculatedECPropertyEvaluator evaluator, IECPropertyValue pv, out double? v) =>
            {
                return evaluator.TryCalculateExpressionValue(pv, out v);
            });
            }

        internal override double InternalValue
            {
            get
                {
                // Reading may run the expression, including reads from base-class members such as
                // NativeValue.
                return m_calculator.CalculatedValue;
                }
            set
                {
                m_calculator.InternalValue = value;
                }
            }

        #region IECCalculatedPropertyValue Members

        /// <summary>
        /// Gets or sets the <see cref="CalculatedPropertyState"/> for this property
        /// </summary>
        public CalculatedPropertyState State
            {
            get { return m_calculator.State; }
            set { m_calculator.State = value; }
            }

        /// <summary>
        /// Calculates the value of this property
        /// </summary>
        public bool Calculate(CalculatedECPropertyEvaluator evaluator)
            {
            return m_calculator.Calculate(evaluator);
            }

        #endregion

        /// <summary>
        /// The value of this property as a floating-point number with double precision.
        /// </summary>
        public override double DoubleValue
            {
            get
                {
                return m_calculator.CalculatedValue;
                }
            set
                {
                // A value equal to the current one is ignored. The check is an exact equality test
                // on the double.
                m_calculator.CalculatedValue = value;
                }
            }

        #region IsReadOnly is handled Dynamically based on whether Setter exists

        /// <summary>
        /// Indicates whether this property is read only.
        /// </summary>
        public override bool IsReadOnly
            {
            get
                {
                // Read-only unless both the base value and the specification allow writing.
                return base.IsReadOnly || m_calculator.IsReadOnly;
                }
            }
        #endregion

        /// <summary>
        /// Gets or sets whether the property value is null
        /// </summary>
        /// <remarks>
        /// This is a performance tradeoff to force computation and therefore sets a member field within the framework itself.  Clients should only perform this check if they know that it is actually required.
        /// </remarks>
        public override bool IsNull
            {
            get
                {
                // Formatting is irrelevant since the string is discarded. The read only forces
                // calculation so IsNull is current.
                this.DoubleValue.ToString();
                return base.IsNull;
                }
            }

        /// <summary>
        /// Creates a clone of this object.
        /// </summary>
        public override IECPropertyValue Clone(IECValueContainer container)
            {
            // Reading the source's InternalValue may run its calculation before the copy.
            return new CalculatedECDoubleValue(Property, container, ArrayIndex){State = this.State, InternalValue = this.InternalValue};
            }
        }


    /// <summary>
    /// An IECCalculatedPropertyValue that is a boolean.
    /// </summary>
    public class CalculatedECBooleanValue : ECBooleanValue, IECCalculatedPropertyValue
        {
        /// <summary>
        /// Same rules as the integer value: all value access goes through the calculator.
        /// </summary>
        private PrimitiveValueCalculator<bool> m_calculator;

        /// <summary>
        /// Initializes an instance of CalculatedECBooleanValue
        /// </summary>
        public CalculatedECBooleanValue(Schema.IECProperty property, IECValueContainer container, int arrayIndex)
            : 
            base(property, container, arrayIndex)
            {
            m_calculator = new PrimitiveValueCalculator<bool>(this, (CalculatedECPropertyEvaluator evaluator, IECPropertyValue pv, out bool? v) =>
            {
                return evaluator.TryCalculateExpressionValue(pv, out v);
            });
            }

        internal override bool InternalValue
            {
            get
                {
                // Reading may run the expression. A null result reads as false.
                return m_calculator.CalculatedValue;
                }
            set
                {
                m_calculator.InternalValue = value;
                }
            }

        #region IECCalculatedPropertyValue Members

        /// <summary>
        /// Gets or sets the <see cref="CalculatedPropertyState"/> for this property
        /// </summary>
        public CalculatedPropertyState State
            {
            get { return m_calculator.State; }
            set { m_calculator.State = value; }
            }


        /// <summary>
        /// Calculates the value of this property
        /// </summary>
        public bool Calculate(CalculatedECPropertyEvaluator evaluator)
            {
            return m_calculator.Calculate(evaluator);
            }

        #endregion

        /// <summary>
        /// The value of this property as a boolean.
        /// </summary>
        public override bool BooleanValue
            {
            get
                {
                return m_calculator.CalculatedValue;
                }
            set
                {
                // A value equal to the current one is ignored. A different value requires a
                // specification that can be set.
                m_calculator.CalculatedValue = value;
                }
            }



        #region IsReadOnly is handled Dynamically based on whether Setter exists

        /// <summary>
        /// Indicates whether this property is read only.
        /// </summary>
        public override bool IsReadOnly
            {
            get
                {
                // Read-only unless both the base value and the specification allow writing.
                return base.IsReadOnly || m_calculator.IsReadOnly;
                }
            }
        #endregion

        /// <summary>
        /// Gets or sets whether the property value is null
        /// </summary>
        /// <remarks>
        /// This is a performance tradeoff to force computation and therefore sets a member field within the framework itself.  Clients should only perform this check if they know that it is actually required.
        /// </remarks>
        public override bool IsNull
            {
            get
                {
                // The discarded string only forces calculation so that IsNull sees the current
                // result.
                this.BooleanValue.ToString();
                return base.IsNull;
                }
            }

        /// <summary>
        /// Creates a clone of this object.
        /// </summary>
        public override IECPropertyValue Clone(IECValueContainer container)
            {
            // Reading the source's InternalValue may run its calculation before the copy.
            return new CalculatedECBooleanValue(Property, container, ArrayIndex){State = this.State, InternalValue = this.InternalValue};
            }
        }
    }
