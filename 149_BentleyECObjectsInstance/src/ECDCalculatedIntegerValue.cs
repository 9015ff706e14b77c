using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// A Concrete <see cref="IECIntegerValue"/> that overrides the <see cref="IECIntegerValue.IntValue"/> getter and
    /// uses the <see cref="CalculatedECPropertyEvaluator"/> for its <see cref="ECDIntegerValue"/> to determine whether
    /// to recalculate the value or to just update the <see cref="IECIntegerValue.IntValue"/> when the setter is
    /// called. This is the Concrete type the Managed Runtime returns an <see cref="IECIntegerValue"/> that was
    /// instantiated under a <see cref="ECDIntegerProperty"/> and <see cref="IECInstance.IsReadOnly"/> is
    /// <see langword="false" />. Note that value for a null INSTANCE may change, but once it has been selected to be a 
    /// non null value it does not switch back to being the null instance. 
    /// </summary>
    internal partial class ECDCalculatedIntegerValue : ECDIntegerValue, IECCalculatedPropertyValue
        {
        // See IECPropertyValue.CalculationState for a description
        CalculatedPropertyState m_state;

        /// <summary>
        /// Re-entrancy guard: an expression evaluated by Calculate may read this value again, and
        /// the guard makes that nested read return the stored value instead of recursing.
        /// </summary>
        bool m_calculating;

        void EnsureCalculated()
            {
            if (m_calculating)
                return;

            // Internal state means the value is managed directly and is never recalculated.
            if (CalculatedPropertyState.Internal == State)
                return;

            CalculatedECPropertyEvaluator evaluator = CalculatedECPropertyEvaluator.GetFromProperty(this.Property);
            // A default-only value is calculated only while its state is still Default; other
            // specifications recalculate on every read.
            if (CalculatedPropertyState.Default != State && evaluator.Specification.IsDefaultValueOnly)
                return;

            m_calculating = true;
            try { Calculate(evaluator); }
            finally { m_calculating = false; }
            }

        /// <summary>
        /// Get the <see cref="CalculatedECPropertyEvaluator"/> from the associated property.
        /// </summary>
        protected CalculatedECPropertyEvaluator Evaluator
            {
            get { return CalculatedECPropertyEvaluator.GetFromProperty(this.Property); }
            }

        #region IECCalculatedIntegerValue Implementation

        /// <summary>
        /// Gets and sets the <see cref="CalculatedPropertyState"/> for this <see cref="IECCalculatedIntegerValue"/>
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


        #region IECIntegerValue implementation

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
            int? value = new int?();
            bool hasValue = evaluator.TryCalculateExpressionValue(this, ref value);

            // If we are in a fail state, we have UseLastValidValueOnFailure and we have a non null value, then do
            // nothing since we keep the new last good value. Otherwise sets to either the new good value or the
            // default value.
            if (!hasValue && evaluator.Specification.UseLastValidValueOnFailure && !ECDValueContainer.IsNullProperty(this))
                return false;

            if (hasValue)
                {
                SetInternalIntegerValue(value.Value, true);
                return true;
                }
            
            // A failed evaluation may still supply a value, such as a failure value, which is
            // stored with the flag false instead of true.
            if (value.HasValue)
                {
                // calculation has failed and failure value is valid
                SetInternalIntegerValue(value.Value, false);
                }
            else
                {
                // calculation has failed and there is no valid failure value
                SetToNull();
                }

            return false;
            }


        /// <summary>
        /// <see cref="IECIntegerValue.IntValue"/>
        /// </summary>
        public override int IntValue
            {
            get 
                {
                EnsureCalculated();
                return this.InternalValue; 
                }
            set
                {
                // Writing the same non-null value is a no-op, so no read-only exception and no
                // notification occur; writing to a null value always proceeds.
                if (!ECDValueContainer.IsNullProperty(this) && value == InternalValue) return;

                CheckReadOnly();
                this.Validate(value);
                SetInternalIntegerValue(value, true);
                }
            }
        #endregion 
        }
    }
