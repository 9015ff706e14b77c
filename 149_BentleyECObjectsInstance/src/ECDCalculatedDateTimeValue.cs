using System;

using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    ///***************************************************************************************
    /// Wrapper around an ECPropertyValue that is known to be an ECDateTime
    ///***************************************************************************************
    internal partial class ECDCalculatedDateTimeValue : ECDDateTimeValue, IECCalculatedPropertyValue
        {
        internal ECDCalculatedDateTimeValue (ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue)
            : base (instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
            {
            }

        /// <summary>
        /// Keeps the calculation state between reads, so a value with a valid calculated result is
        /// not evaluated again.
        /// </summary>
        private CalculatedPropertyState m_state;
        /// <summary>
        /// Guards against re-entry when the evaluator reads this value during its own calculation.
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
            // NotCalculated; otherwise it runs on every read until a valid result exists.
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
                // For a default-only specification, a value that is already stored is treated as
                // the assigned default.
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
                // Evaluating first means a value that has not been calculated yet is not reported
                // as null too early.
                EnsureCalculated();
                return base.IsNull;
                }
            }

        /// <summary>
        /// Gets or sets the DateTime value of this property.
        /// </summary>
        /// <value>The DateTime value of this property.</value>
        public override DateTime DateTimeValue
            {
            get
                { 
                EnsureCalculated();
                return InternalValue;
                }
            set
                {
                // An equal non-null value is ignored, with no read-only check and no change
                // raised. A null property always takes the assignment.
                if (!ECDValueContainer.IsNullProperty (this) && (value == InternalValue))
                    return;

                CheckReadOnly();
                Validate(value);
                SetCalculatedValue(value, true);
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
            DateTime? calculatedValue = null;
            bool successfullyCalculatedValue = evaluator.TryCalculateExpressionValue (this, ref calculatedValue);

            // if the value wasn't computed successfully, either set to null (if the schema indicates that is the correct behavior) or keep the last computed value (or default if it still had no real value)
            if (successfullyCalculatedValue || !evaluator.Specification.UseLastValidValueOnFailure || ECDValueContainer.IsNullProperty(this))
                {
                if (calculatedValue.HasValue)
                    SetCalculatedValue(calculatedValue.Value, successfullyCalculatedValue);
                else
                    SetToNull ();
                }

            return successfullyCalculatedValue;
            }
        } // ECDCalculatedDateTimeValue
    }
