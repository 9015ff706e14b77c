using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Concrete bool IECPropertyValue
    /// </summary>
    internal class ECDCalculatedBooleanValue : ECDBooleanValue, IECCalculatedPropertyValue
        {
        private CalculatedPropertyState m_state;
        private bool m_calculating;

        /// <summary>
        /// Gets the evaluator, if any, associated with this value
        /// </summary>
        protected CalculatedECPropertyEvaluator Evaluator
            {
            get { return CalculatedECPropertyEvaluator.GetFromProperty (Property); }
            }

        /// <summary>
        /// Call this function at the start of any function which accesses member variables or calls CalculatedECPropertyEvaluator.EvaluatePropertyValue.
        /// </summary>
        protected void EnsureCalculated ()
            {
            // The m_calculating flag stops reentry: if the expression reads this same value, the
            // nested call returns the stored value instead of recursing without end.
            if (!m_calculating && CalculatedPropertyState.DoNotCalculate != State)
                {
                CalculatedECPropertyEvaluator evaluator = this.Evaluator;

                // A default-value-only specification is evaluated once, while the state is still
                // NotCalculatedYet. Any other specification is recalculated on every access.
                if (CalculatedPropertyState.NotCalculatedYet == this.State || !evaluator.Specification.IsDefaultValueOnly)
                    {
                    m_calculating = true;
                    try { Calculate (evaluator); }
                    finally { m_calculating = false; }
                    }
                }
            }

        internal void SetCalculatedValue (bool calculatedValue, bool successfullyCalculated)
            {
            // This function is called by the CalculatedECPropertyEvaluator to set the value
            State = successfullyCalculated ? CalculatedPropertyState.Calculated : CalculatedPropertyState.Unable;
            // Leaving a null property always writes the value, even when it equals the container's
            // default. Otherwise the write happens only on a real change, so equal results raise
            // no event.
            if (ECDValueContainer.IsNullProperty (this) || calculatedValue != this.InternalValue)
                {
                // This goes through InternalValue, which itself runs the read-only check and
                // notifies on success, so a change may be reported twice.
                InternalValue = calculatedValue;
                if (null != this.Instance)
                    this.Instance.OnECPropertyValueChanged (this);
                }
            }

        /// <summary>
        /// Is this Calculated property's value up to date or has it been calculated yet?
        /// </summary>
        public virtual CalculatedPropertyState State
            { 
            get 
                { 
                // A default-value-only property that already holds a value is treated as
                // calculated, so EnsureCalculated does not overwrite a stored value with the
                // default.
                if (CalculatedPropertyState.NotCalculatedYet == m_state
                    && CalculatedECPropertyEvaluator.GetFromProperty (Property).Specification.IsDefaultValueOnly
                    && !ECDValueContainer.IsNullProperty (this))
                    {
                    m_state = CalculatedPropertyState.Calculated;
                    }

                return m_state; 
                }
            set{ m_state = value;}
            }


        /// <summary>
        /// Gets a value indicating whether this value may be changed.  (Output properties with Materialize defined may *always* be changed)
        /// </summary>
        public override bool IsReadOnly
            {
            // Either the container or the calculated specification can make the value read-only,
            // and the specification is consulted on every call.
            get { return (base.IsReadOnly || CalculatedECPropertyEvaluator.GetFromProperty (Property).Specification.IsReadOnly) ? true : false; }
            }

        /// <summary>
        /// Gets a value indicating whether this value is Null.
        /// </summary>
        public override bool IsNull
            {
            get { EnsureCalculated(); return base.IsNull; }
            }

        /// <summary>
        /// Gets or sets the value of the Bool
        /// </summary>
        public override bool BooleanValue
            {
            get { EnsureCalculated(); return this.InternalValue; }
            set 
                { 
                // Assigning an equal non-null value is a no-op that skips the read-only check, so
                // assigning the current value never throws.
                if (ECDValueContainer.IsNullProperty (this) || value != this.InternalValue)
                    {
                    CheckReadOnly();
                    Validate (value);
                    // A value assigned directly is recorded as successfully calculated, so later
                    // reads report the Calculated state.
                    SetCalculatedValue (value, true);
                    }
                }
            }

        /// <summary>
        /// This function runs a calculation using the passed in evaluator.
        /// </summary>
        public virtual bool Calculate (CalculatedECPropertyEvaluator evaluator)
            {
            bool success;
            bool? calculatedValue = null;

            success = evaluator.TryCalculateExpressionValue (this, out calculatedValue);

            // On failure with UseLastValidValueOnFailure, a non-null stored value is kept as is. A
            // null property still takes whatever the evaluator produced, or stays null.
            if (success || !evaluator.Specification.UseLastValidValueOnFailure || ECDValueContainer.IsNullProperty (this))
                {
                // The state is updated only when a value was produced. The SetToNull branch leaves
                // State as it was.
                if (calculatedValue.HasValue)
                    SetCalculatedValue (calculatedValue.Value, success);
                else
                    SetToNull();
                }

            return success;
            }

        }
    }
