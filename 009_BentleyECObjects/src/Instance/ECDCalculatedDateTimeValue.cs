using System;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Concrete DateTime IECPropertyValue
    /// </summary>
    internal class ECDCalculatedDateTimeValue : ECDDateTimeValue, IECCalculatedPropertyValue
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
            // The m_calculating flag prevents infinite recursion when the expression reads this
            // same property.
            if (!m_calculating && CalculatedPropertyState.DoNotCalculate != State)
                {
                CalculatedECPropertyEvaluator evaluator = this.Evaluator;

                // A default-value-only specification runs only while the state is
                // NotCalculatedYet. Any other specification recalculates on every read.
                if (CalculatedPropertyState.NotCalculatedYet == this.State || !evaluator.Specification.IsDefaultValueOnly)
                    {
                    m_calculating = true;
                    try { Calculate (evaluator); }
                    finally { m_calculating = false; }
                    }
                }
            }

        internal void SetCalculatedValue (DateTime calculatedValue, bool successfullyCalculated)
            {
            // This function is called by the CalculatedECPropertyEvaluator to set the value
            State = successfullyCalculated ? CalculatedPropertyState.Calculated : CalculatedPropertyState.Unable;
            // Values are compared by Ticks, so two DateTimes that differ only in Kind count as
            // equal and no write or event happens.
            if (!ECDValueContainer.IsNullProperty (this) && calculatedValue.Ticks == this.InternalValue.Ticks)
                {
                return;
                }

            // This is reached when the property was null or the ticks differ. Leaving null always
            // writes, even for DateTime.MinValue.
            InternalValue = calculatedValue;
            if (null != this.Instance)
                this.Instance.OnECPropertyValueChanged (this);
            }

        /// <summary>
        /// Is this Calculated property's value up to date or has it been calculated yet?
        /// </summary>
        public virtual CalculatedPropertyState State
            { 
            get 
                { 
                // A default-value-only property that already holds a stored value counts as
                // calculated, so it is not replaced by the default.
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
            get { return (base.IsReadOnly || CalculatedECPropertyEvaluator.GetFromProperty (Property).Specification.IsReadOnly) ? true : false; }
            }

        /// <summary>
        /// Gets a value indicating whether this value is Null.
        /// </summary>
        public override bool IsNull
            {
            get 
                { 
                EnsureCalculated(); 
                return base.IsNull; 
                }
            }
        
        /// <summary>
        /// Gets or sets the value of the DateTime
        /// </summary>
        public override DateTime DateTimeValue
            {
            get { EnsureCalculated(); return InternalValue; }
            set 
                {
                // An unchanged non-null value returns before the read-only check, so assigning the
                // current value never throws.
                if (!ECDValueContainer.IsNullProperty (this))
                    {
                    if (value.Ticks == InternalValue.Ticks)
                        return;
                    }

                CheckReadOnly();
                Validate (value);
                // A direct assignment marks the state as Calculated, the same as a successful
                // evaluation.
                SetCalculatedValue (value, true);
                }
            }

        /// <summary>
        /// This function runs a calculation using the passed in evaluator.
        /// </summary>
        public virtual bool Calculate (CalculatedECPropertyEvaluator evaluator)
            {
            bool success;
            DateTime? calculatedValue = null;

            success = evaluator.TryCalculateExpressionValue (this, out calculatedValue);

            // When UseLastValidValueOnFailure is set and a calculation fails, a non-null stored
            // value is kept. Only a null property takes the result.
            if (success || !evaluator.Specification.UseLastValidValueOnFailure || ECDValueContainer.IsNullProperty (this))
                {
                if (calculatedValue.HasValue)
                    {
                    DateTime dt = calculatedValue.Value;
                    SetCalculatedValue (dt, success);
                    }
                else
                    {
                    // Nulling here leaves State untouched, so a failed calculation with no result
                    // keeps its previous state.
                    SetToNull();
                    }
                }

            return success;
            }
        }
    }
