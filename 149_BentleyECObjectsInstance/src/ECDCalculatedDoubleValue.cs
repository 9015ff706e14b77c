using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// A Concrete <see cref="IECDoubleValue"/> that overrides the <see cref="IECDoubleValue.DoubleValue"/> getter and
    /// uses the <see cref="CalculatedECPropertyEvaluator"/> for its <see cref="ECDDoubleValue"/> to determine whether
    /// to recalculate the value or to just update the <see cref="IECDoubleValue.DoubleValue"/> when the setter is
    /// called. This is the Concrete type the Managed Runtime returns an <see cref="IECDoubleValue"/> that was
    /// instantiated under a <see cref="ECDDoubleProperty"/> and <see cref="IECInstance.IsReadOnly"/> is
    /// <see langword="false" />. Note that value for a null INSTANCE may change, but once it has been selected to be a 
    /// non null value it does not switch back to being the null instance. 
    /// </summary>
    internal partial class ECDCalculatedDoubleValue : ECDDoubleValue, IECCalculatedPropertyValue
        {
        // See IECPropertyValue.CalculationState for a description
        CalculatedPropertyState m_state;

        bool m_calculating;

        /// <summary>
        /// Get the <see cref="CalculatedECPropertyEvaluator"/> from the associated property.
        /// </summary>
        protected CalculatedECPropertyEvaluator Evaluator
            {
            get { return CalculatedECPropertyEvaluator.GetFromProperty(this.Property); }
            }

        protected void EnsureCalculated()
            {
            // Re-entrancy guard against an expression that reads this same value during its own
            // calculation.
            if (m_calculating)
                return;

            if (CalculatedPropertyState.Internal == State)
                return;

            CalculatedECPropertyEvaluator evaluator = CalculatedECPropertyEvaluator.GetFromProperty(this.Property);
            if (CalculatedPropertyState.Default != State && evaluator.Specification.IsDefaultValueOnly)
                return;

            m_calculating = true;
            try { Calculate(evaluator); }
            finally { m_calculating = false; }
            }

        #region IECCalculatedDoubleValue Implementation

        /// <summary>
        /// Gets and sets the <see cref="CalculatedPropertyState"/> for this <see cref="IECCalculatedDoubleValue"/>
        /// </summary>
        public virtual CalculatedPropertyState State
            {
            get 
                {
                // A default-only value that already holds non-null data is treated as Calculated,
                // so stored data is not recalculated.
                if (CalculatedPropertyState.Default == m_state 
                    && CalculatedECPropertyEvaluator.GetFromProperty(this.Property).Specification.IsDefaultValueOnly 
                    && !ECDValueContainer.IsNullProperty(this))   // If null don't change state.
                    {
                    m_state = CalculatedPropertyState.Calculated;
                    }
                return m_state; 
                }
            set { m_state = value; }
            }

        #endregion

        #region IECDoubleValue Implementation
        /// <summary>
        /// <see cref="IECPropertyValue.IsReadOnly"/>
        /// </summary>
        public override bool IsReadOnly
            {
            get 
                {
                return (base.IsReadOnly || CalculatedECPropertyEvaluator.GetFromProperty(Property).Specification.IsReadOnly);
                }
            }

        /// <summary>
        /// <see cref="IECPropertyValue.IsNull"/> 
        /// </summary>
        public override bool IsNull
            {
            get
                {
                // The value is calculated first, so a value that is null only because it has not
                // been computed yet is not reported as null.
                EnsureCalculated();
                return base.IsNull;
                }
            }

        /// <summary>
        /// Do some manual setting of our value based on our family of serialized properties.
        /// </summary>
        public virtual bool Calculate (CalculatedECPropertyEvaluator evaluator)
            {
            double? value = new double?();
            bool retVal = evaluator.TryCalculateExpressionValue(this, ref value);

            // If we are in a fail state, we have UseLastValidValueOnFailure and we have a non null value, then do
            // nothing since we keep the new last good value. Otherwise sets to either the new good value or the
            // default value.
            if (!retVal && evaluator.Specification.UseLastValidValueOnFailure && !ECDValueContainer.IsNullProperty(this))
                {
                }
            else
                {
                // A failed evaluation that still produces a value is stored with retVal false; no
                // value at all makes the property null.
                if (value.HasValue)
                    // Note: if we are calculated we should be saved in the InstanceValueCache. For instance struct impl.
                    SetCalculatedValue(value.Value, retVal);
                else
                    SetToNull();
                }
            return retVal;
            }

        /// <summary>
        /// <see cref="IECDoubleValue.DoubleValue"/>
        /// </summary>
        public override double DoubleValue
            {
            get
                { 
                EnsureCalculated();
                return this.InternalValue; 
                }
            set
                {
                // Writing the same non-null value is a no-op; NaN never equals itself, so writing
                // NaN always goes through.
                if (!ECDValueContainer.IsNullProperty(this) && value == InternalValue) return;

                CheckReadOnly();
                this.Validate(value);

                // Note: if we are calculated we should be saved in the InstanceValueCache. For instance struct impl.
                SetCalculatedValue(value, true);
                }
            }

        #endregion
        }
    }
