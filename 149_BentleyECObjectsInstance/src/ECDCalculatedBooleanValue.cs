using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    ///***************************************************************************************
    /// Wrapper around an ECPropertyValue that is known to be an ECBoolean
    ///***************************************************************************************
    internal partial class ECDCalculatedBooleanValue : ECDBooleanValue, IECCalculatedPropertyValue
        {
        internal ECDCalculatedBooleanValue (ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue)
            : base (instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
            {
            }

        /// <summary>
        /// Keeps the calculation state between reads, so a value with a valid calculated result is
        /// not evaluated again.
        /// </summary>
        private CalculatedPropertyState m_state;
        /// <summary>
        /// Guards against re-entry: the evaluator may read this same value while it is calculating,
        /// and this stops that read from starting another calculation.
        /// </summary>
        private bool m_calculating;

        protected CalculatedECPropertyEvaluator Evaluator
            {
            get { return CalculatedECPropertyEvaluator.GetFromProperty(Property); }
            }

        protected void EnsureCalculated ()
            {
            // A read made during calculation gets the stored value as it stands.
            if (m_calculating)
                return;

            if (CalculatedPropertyState.Calculated == State)
                return;

            CalculatedECPropertyEvaluator evaluator = CalculatedECPropertyEvaluator.GetFromProperty(Property);
            // For a default-only specification, the calculation runs only once, from
            // NotCalculated; otherwise it runs on every read until a valid calculated value
            // exists.
            if ((CalculatedPropertyState.NotCalculatedYet == State) || !evaluator.Specification.IsDefaultValueOnly)
                {
                m_calculating = true;
                try { Calculate(evaluator); }
                finally { m_calculating = false; }
                }
            }

        public virtual CalculatedPropertyState State
            {
            get
                {
                // For a default-only specification, a value that is already stored counts as the
                // assigned default, so no calculation is run for it.
                if ((CalculatedPropertyState.NotCalculatedYet == m_state) && CalculatedECPropertyEvaluator.GetFromProperty(Property).Specification.IsDefaultValueOnly && (!ECDValueContainer.IsNullProperty(this)))
                    m_state = CalculatedPropertyState.Calculated;

                return m_state;
                }
            set
                {
                m_state = value;
                }
            }

        public override bool IsReadOnly
            {
            // The value is read-only if either the base value or the calculation specification
            // says so.
            get { return (base.IsReadOnly || CalculatedECPropertyEvaluator.GetFromProperty(Property).Specification.IsReadOnly) ? true : false; }
            }

        public override bool IsNull
            {
            get
                {
                // Calculating before the null test means a value that has not been evaluated yet
                // is not reported as null only because nothing has been stored.
                EnsureCalculated();
                return base.IsNull;
                }
            }

        /// <summary>
        /// Gets or sets the Bool value of this property.
        /// </summary>
        /// <value>The Bool value of this property.</value>
        public override bool BooleanValue
            {
            get
                { 
                EnsureCalculated();
                return InternalValue;
                }
            set
                {
                // An assignment of the same value is skipped, so it is not checked for read-only
                // and raises no change. A null property always takes the assignment, even when the
                // new value equals the default false.
                if (ECDValueContainer.IsNullProperty (this) || (value != InternalValue))
                    {
                    CheckReadOnly();
                    Validate(value);
                    SetCalculatedValue(value, true);
                    }
                }
            }

        /// <summary>
        /// Perform the calculation.
        /// </summary>
        /// <remarks>
        /// This method calculates the value and sets the state of this IECPropertyValue based on the calculation.
        /// The value calculated or the state set may depend on the <see cref="IECCalculatedPropertyValue.State">state</see>
        /// of this property value upon entry or whether the calculation succeeds :
        /// <list>
        /// <item><c>CalculatedPropertyState.NotCalculated</c>: Can still be set to <c>CalculatedPropertyState.CalculatedDefaultValueAssigned</c></item>
        /// <item><c>CalculatedPropertyState.CalculatedDefaultValueAssigned</c>: Can still be set to <c>CalculatedPropertyState.CalculatedDefaultValueAssigned</c> or <c>CalculatedPropertyState.HadValidCalculatedValue</c>, can still have its value overwritten.</item>
        /// <item><c>CalculatedPropertyState.HadValidCalculatedValue</c>: Will always be set to <c>CalculatedPropertyState.HadValidCalculatedValue</c>, can not have its value overwritten.</item>
        /// </list>
        /// <para>
        /// An attempt to assign a value using an ECProperty setter (for example, ECSubValue.Int3Value) will cause the value to calculated, if it hasn't been already and, if the state
        /// is not <c>CalculatedPropertyState.HadValidCalculatedValue</c>, the new value will be replaced by the newly calculated value.
        /// </para>
        /// </remarks>
        /// <param name="evaluator">The evaluator provided with the calculation expression.</param>
        /// <returns>True if the calculation succeeds.</returns>
        public virtual bool Calculate (CalculatedECPropertyEvaluator evaluator)
            {
            bool? calculatedValue = null;
            bool successfullyCalculatedValue = evaluator.TryCalculateExpressionValue (this, ref calculatedValue);

            // if the value wasn't computed successfully, either set to null (if the schema indicates that is the correct behavior) or keep the last computed value (or default if it still had no real value)
            if (successfullyCalculatedValue || !evaluator.Specification.UseLastValidValueOnFailure || ECDValueContainer.IsNullProperty(this))
                {
                if (calculatedValue.HasValue)
                    SetCalculatedValue(calculatedValue.Value, successfullyCalculatedValue);
                else
                    SetToNull ();
                }

            // On failure, the property may still have received a fallback value or been set to
            // null.
            return successfullyCalculatedValue;
            }

        } // ECDCalculatedBooleanValue
    }
